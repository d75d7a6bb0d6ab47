/*
 * Runs the library end to end on the SQLite-backed company: it posts a two-line stock issue and
 * reads its lines back from IGE1, then tries an issue with a line that has no item code. After
 * that it sets the company's date and number display settings and converts a displayed date and
 * number to SQL form. It also prints the user reference, the calling assembly's name, a temp text
 * file read back, a password typed key by key into a masked field, and the SMTP settings. Every
 * call goes through the one Company, so all steps share its database and its AdminInfo.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.Form;
using CALLAZA.Base.InventoryGenExit;

namespace CALLAZA.Base.Example
{
    /// <summary>
    /// Uses the library as an add-on does, on the stand-ins of SAP Business One's DI and UI APIs.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The database file is deleted first, so each run starts with empty tables and the
            // read-back below lists only this run's lines; File.Delete does not throw when the
            // file is missing.
            string callaza_l_sDbPath = Path.Combine(Path.GetTempPath(), "callaza-example.db");
            File.Delete(callaza_l_sDbPath);
            // In the stub, CompanyDB is an SQLite data source, and the connection opens on first
            // use.
            SAPbobsCOM.Company callaza_l_sboCompany = new SAPbobsCOM.Company { CompanyDB = callaza_l_sDbPath };
            CALLAZA_AddOn callaza_l_clsAddOn = new CALLAZA_AddOn(new SAPbouiCOM.Application(), callaza_l_sboCompany);
            CALLAZA_Bussiness callaza_l_clsBussiness = new CALLAZA_Bussiness(callaza_l_clsAddOn);
            string callaza_l_sMsg;

            CALLAZA_InventoryGenExit callaza_l_clsIssue = new CALLAZA_InventoryGenExit(callaza_l_sboCompany) { CALLAZA_p_Reference2 = "EX-1" };
            callaza_l_clsIssue.CALLAZA_m_InventoryGenExitLineAdd(new CALLAZA_InventoryGenExitLine { CALLAZA_p_ItemCode = "A100", CALLAZA_p_Quantity = 2 });
            callaza_l_clsIssue.CALLAZA_m_InventoryGenExitLineAdd(new CALLAZA_InventoryGenExitLine { CALLAZA_p_ItemCode = "B200", CALLAZA_p_Quantity = 3.5 });
            callaza_l_clsIssue.CALLAZA_m_InventoryGenExitAdd(callaza_l_clsIssue, out callaza_l_sMsg);
            Console.WriteLine("Stock issue posted, lines read back:");
            foreach (DataRow callaza_l_drLine in callaza_l_clsBussiness.CALLAZA_m_GetDataTable("SELECT LineNum, ItemCode, Quantity FROM IGE1 ORDER BY LineNum").Rows)
                Console.WriteLine("  line " + callaza_l_drLine["LineNum"] + ": " + callaza_l_drLine["ItemCode"] + " x " + callaza_l_drLine["Quantity"]);

            callaza_l_clsIssue.CALLAZA_m_InventoryGenExitLinesClear();
            callaza_l_clsIssue.CALLAZA_m_InventoryGenExitLineAdd(new CALLAZA_InventoryGenExitLine { CALLAZA_p_Quantity = 1 });
            try
            {
                callaza_l_clsIssue.CALLAZA_m_InventoryGenExitAdd(callaza_l_clsIssue, out callaza_l_sMsg);
            }
            catch (Exception ex)
            {
                // callaza_l_sMsg is printed next to the exception's own message.
                Console.WriteLine("Stock issue without item code rejected: " + callaza_l_sMsg + " (" + ex.Message + ")");
            }

            // The stub hands out the same AdminInfo on every call, so these four settings are what
            // the conversions below read.
            SAPbobsCOM.AdminInfo callaza_l_sboAdminInfo = callaza_l_sboCompany.GetCompanyService().GetAdminInfo();
            callaza_l_sboAdminInfo.DateTemplate = SAPbobsCOM.BoDateTemplate.dt_DDMMCCYY;
            callaza_l_sboAdminInfo.DateSeparator = ".";
            callaza_l_sboAdminInfo.ThousandsSeparator = " ";
            callaza_l_sboAdminInfo.DecimalSeparator = ",";
            // With dt_DDMMCCYY and ".", the format becomes dd'.'MM'.'yyyy, so "13.12.2026" prints
            // as 20261213.
            Console.WriteLine("Displayed date 13.12.2026 in SQL form: " + callaza_l_clsBussiness.CALLAZA_m_ConvertDateSapToSql("13.12.2026", true, callaza_l_sboCompany));
            // " " is removed first, giving "1234,50", and then "," becomes ".", so this prints
            // 1234.50.
            Console.WriteLine("Displayed number 1 234,50 in SQL form: " + callaza_l_clsBussiness.CALLAZA_m_ConvertNumberSapToSql("1 234,50"));

            Console.WriteLine("User reference: " + callaza_l_clsBussiness.CALLAZA_m_GetUserRef(20));
            Console.WriteLine("Calling assembly: " + callaza_l_clsBussiness.CALLAZA_m_GetAssemblyAttribute("AssemblyName"));

            string callaza_l_sFilePath = Path.Combine(Path.GetTempPath(), "callaza-example.txt");
            File.WriteAllText(callaza_l_sFilePath, "Text written by the example.");
            Console.WriteLine("Text file read back: " + callaza_l_clsBussiness.CALLAZA_m_GetTextFileContent(callaza_l_sFilePath, false, ""));

            CALLAZA_Item callaza_l_clsItem = new CALLAZA_Item(new SAPbouiCOM.Item());
            string callaza_l_sPassword = "";
            // Each character goes in as one key press, with no modifier.
            foreach (char callaza_l_chKey in "s3cret")
                callaza_l_clsBussiness.CALLAZA_m_CitajHeslo(callaza_l_chKey, SAPbouiCOM.BoModifiersEnum.mt_None, callaza_l_clsItem, ref callaza_l_sPassword);
            Console.WriteLine("Password field shows " + callaza_l_clsItem.CALLAZA_p_ValueConverted + ", keeps " + callaza_l_sPassword);

            Hashtable callaza_l_htSmtp = null;
            // The hashtable starts as null and is passed by ref, so the method fills it; the test
            // expects defaults and a message when no settings exist.
            callaza_l_clsBussiness.CALLAZA_m_GetSmtp(ref callaza_l_htSmtp, out callaza_l_sMsg);
            Console.WriteLine("SMTP: " + callaza_l_htSmtp["Host"] + ":" + callaza_l_htSmtp["Port"] + ", SSL " + callaza_l_htSmtp["SSL"] + ", user " + callaza_l_htSmtp["User"] + " (" + callaza_l_sMsg + ")");
        }
    }
}
