using System;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Wraps one item of a form.
    /// </summary>
    public class CALLAZA_Item
    {
        private SAPbouiCOM.Item callaza_i_sboItem;

        public CALLAZA_Item(SAPbouiCOM.Item callaza_a_sboItem)
        {
            this.callaza_i_sboItem = callaza_a_sboItem;
        }

        /// <summary>
        /// The value of the item's edit text.
        /// </summary>
        public string CALLAZA_p_ValueConverted
        {
            get { return ((SAPbouiCOM.EditText)this.callaza_i_sboItem.Specific).Value; }
            set { ((SAPbouiCOM.EditText)this.callaza_i_sboItem.Specific).Value = value; }
        }
    }
}
