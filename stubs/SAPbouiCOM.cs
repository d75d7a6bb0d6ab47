// Stand-in for SAP Business One's UI API (SAPbouiCOM), a COM server of the Windows client that is
// not to be had here. Only the members that CALLAZA.Base calls.
using System;

namespace SAPbouiCOM
{
    public enum BoModifiersEnum { mt_None = 0, mt_SHIFT = 1 }

    public class Application
    {
        /// <summary>Writes the text to the console and answers with the default button.</summary>
        public int MessageBox(string Text, int DefaultBtn, string Btn1Caption, string Btn2Caption, string Btn3Caption)
        {
            Console.WriteLine(Text);
            return DefaultBtn;
        }
    }

    public class Item
    {
        /// <summary>The item's EditText.</summary>
        public object Specific { get; } = new EditText();
    }

    public class EditText
    {
        public string Value { get; set; } = "";
    }
}
