/*
 * Business helpers for an SAP Business One add-on. Most methods fill placeholders in SQL
 * templates, held in fields of this partial class, with the add-on code, a settings table name or
 * caller values. They then run the query through shared helpers and return its first value, a
 * DataTable or nothing. Settings are read in two steps: a first query yields SQL text, which is
 * then executed; the SMTP settings and licence checks are built on top of that. Other members
 * build a user reference from elapsed ticks and the session's client or machine name, mask
 * password typing in a form item, and load encrypted embedded resources as XML datasets. Most
 * methods pass failures on to the caller, while the assembly-attribute reader and the DataTable
 * release swallow them.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using CALLAZA.Base.Function;

namespace CALLAZA.Base.Bussiness
{
    public partial class CALLAZA_Bussiness
    {
        /// <summary>
        /// Builds a reference from two parts: the last 5 characters of a zero-padded, lowercased
        /// user name, followed by the last 15 digits of the ticks elapsed since the start of 2000.
        /// The length of the intermediate strings is fixed at 20 by iLength.
        /// </summary>
        public string CALLAZA_m_GetUserRef(int callaza_a_iLength)
        {
            int iLength = 20;
            string sRet = "";
            // Ticks count 100-nanosecond steps, so calls made at different moments by the same
            // user get different digit suffixes.
            TimeSpan ts = DateTime.Now - CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig("20000101"));
            string sCas = ts.Ticks.ToString();
            // Example: ticks 789012345678901234 (18 digits) pad to 00789012345678901234, the first
            // 20 characters keep all of it, and Substring(5) leaves the 15 digits 012345678901234.
            sCas = sCas.PadLeft(iLength, '0');
            sCas = sCas.Substring(0, iLength);
            sCas = sCas.Substring(iLength - 15);

            string sComputerName = System.Environment.MachineName;
            sComputerName = sComputerName.ToUpper();

            // In a remote session "Volatile Environment" holds CLIENTNAME, either directly or
            // under a per-session subkey. A missing key (regKey null) means no CLIENTNAME.
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Volatile Environment");
            string sClientName = "";
            string[] valueNames;
            // With subkeys, each one is searched in turn, stopping at the first that holds
            // CLIENTNAME. Without subkeys, the values of the key itself are searched.
            if (regKey != null && regKey.SubKeyCount > 0)
            {
                string[] registryKeyNames = regKey.GetSubKeyNames();
                Microsoft.Win32.RegistryKey curKey = null;
                foreach (string curKeyName in registryKeyNames)
                {
                    curKey = regKey.OpenSubKey(curKeyName, true);
                    valueNames = curKey.GetValueNames();
                    foreach (string curValueName in valueNames)
                    {
                        
                        if (curValueName == "CLIENTNAME")
                        {
                            sClientName = curKey.GetValue("CLIENTNAME").ToString();
                            break;
                        }
                    }
                    curKey.Close();
                    if (sClientName != "")
                        break;
                }

            }
            else if (regKey != null)
            {
                valueNames = regKey.GetValueNames();
                foreach (string curValueName in valueNames)
                {

                    if (curValueName == "CLIENTNAME")
                    {
                        sClientName = regKey.GetValue("CLIENTNAME").ToString();
                        break;
                    }
                }
            }
            if (regKey != null)
                regKey.Close();

            // An empty or CONSOLE client name falls back to the machine name. Either way the name
            // is trimmed and lowercased.
            string sUserID = (sClientName == "" || sClientName.ToUpper() == "CONSOLE" ? sComputerName.Trim().ToLower() : sClientName.Trim().ToLower());
            // Example: pc01 pads to sixteen zeros plus pc01, giving 0pc01 as the last 5. The
            // 22-character workstation-accounting is cut to its first 20 characters, giving ounti.
            sUserID = sUserID.PadLeft(iLength, '0');
            sUserID = sUserID.Substring(0, iLength);
            sUserID = sUserID.Substring(iLength-5);

            // The result always has 20 characters: 5 from the name and 15 from the ticks.
            sRet = sUserID + sCas;
            return sRet;
        }

        /// <summary>
        /// Returns the first value of the record produced by the query held in
        /// callaza_i_sSelectUserRef.
        /// </summary>
        public string CALLAZA_m_GetUserRef()
        {
            string sRet = "";
            try
            {
                sRet = CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectUserRef);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }


        /// <summary>
        /// Reads from the assembly that called this method, not from this one. The key Company
        /// gives the AssemblyCompanyAttribute text and AssemblyName gives the simple name. Any
        /// other key, or any failure, returns an empty string because the catch is empty.
        /// </summary>
        public string CALLAZA_m_GetAssemblyAttribute(string callaza_a_sKey)
        {
            string sRes = "";
            try
            {
                Assembly curAsm = Assembly.GetCallingAssembly();
                if (curAsm != null)
                {
                    object[] att;
                    switch (callaza_a_sKey)
                    {
                        case "Company":
                            // If the calling assembly has no company attribute, the array is
                            // empty, so att[0] throws and the result stays empty.
                            att = curAsm.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                            if (att != null)
                                sRes = (att[0] as AssemblyCompanyAttribute).Company;
                            break;
                        case "AssemblyName":
                            AssemblyName assemblyName = curAsm.GetName();
                            sRes = assemblyName.Name;
                            break;
                    }
                }
            }
            catch
            {
            }
            return sRes;
        }

        /// <summary>
        /// The mode picks the template: 2007 or 2004. Any other mode leaves the template empty. The
        /// placeholders then take the version table, the add-on code and the key, in that order.
        /// </summary>
        public string CALLAZA_m_GetVerAttribute(string callaza_a_sMode, string callaza_a_sVersionTable, string callaza_a_sKey)
        {
            string sRes = "";
            try
            {
                string sSelect = "";
                switch (callaza_a_sMode)
                {
                    case "2007":
                        sSelect = callaza_i_sSelectVER_2007;
                        break;
                    case "2004":
                        sSelect = callaza_i_sSelectVER_2004;
                        break;
                }
                sSelect = sSelect.Replace("callaza_parameter1", callaza_a_sVersionTable);
                sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSelect = sSelect.Replace("callaza_parameter3", callaza_a_sKey);

                sRes = CALLAZA_m_GetFirstValueFromRecord(sSelect);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRes;
        }


        /// <summary>
        /// True when the count returned by the existence query for this add-on's code is above
        /// zero.
        /// </summary>
        public bool CALLAZA_m_ExistAddonSP()
        {
            bool bRet = false;
            try
            {
                string sSelect = callaza_i_sSelectExistAddonSP.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                bRet = CALLAZA_m_ParseInt(CALLAZA_m_GetFirstValueFromRecord(sSelect)) > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bRet;
        }

        /// <summary>
        /// Reads one setting by column name from the first row of the settings table. No rows, or
        /// no column of that name, gives an empty string.
        /// </summary>
        public string CALLAZA_m_GetNastavenia(string callaza_a_sCode)
        {
            string sRet = "";
            try
            {
                DataTable dtTemp = CALLAZA_m_GetNastavenia();
                if (dtTemp.Rows.Count > 0)
                    if (dtTemp.Columns.Contains(callaza_a_sCode))
                    {
                        sRet = dtTemp.Rows[0][callaza_a_sCode].ToString();
                    }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }

        /// <summary>
        /// Two-step lookup. The template, with the settings table name filled in, is run, and its
        /// first value is itself used as the SQL text whose result is returned.
        /// </summary>
        public DataTable CALLAZA_m_GetNastavenia()
        {
            DataTable dtTemp = new DataTable();
            try
            {
                string sSql = callaza_i_sSelectNastavenia.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                // An empty template skips both queries and returns the new, empty table.
                if (sSql != "")
                {
                    sSql = CALLAZA_m_GetFirstValueFromRecord(sSql);
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtTemp;
        }

        /// <summary>
        /// Same as the settings reader above, but reads from the DF settings table.
        /// </summary>
        public string CALLAZA_m_GetNastaveniaDF(string callaza_a_sCode)
        {
            string sRet = "";
            try
            {
                DataTable dtTemp = CALLAZA_m_GetNastaveniaDF();
                if (dtTemp.Rows.Count > 0)
                    if (dtTemp.Columns.Contains(callaza_a_sCode))
                    {
                        sRet = dtTemp.Rows[0][callaza_a_sCode].ToString();
                    }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }

        /// <summary>
        /// Same two-step lookup as CALLAZA_m_GetNastavenia, with a template that takes no
        /// parameter.
        /// </summary>
        public DataTable CALLAZA_m_GetNastaveniaDF()
        {
            DataTable dtTemp = new DataTable();
            try
            {
                string sSql = callaza_i_sSelectNastaveniaDF;
                if (sSql != "")
                {
                    sSql = CALLAZA_m_GetFirstValueFromRecord(sSql);
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtTemp;
        }

        /// <summary>
        /// Checks with the settings table name and a column name, true when the count is above
        /// zero. CALLAZA_m_GetHistLicences uses it to test for the CALLAZA_LIC column.
        /// </summary>
        public bool CALLAZA_m_ExistLic(string callaza_a_sColumn)
        {
            bool bRet = false;
            try
            {
                string sSelect = callaza_i_sSelectExistLic.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sColumn);
                bRet = CALLAZA_m_ParseInt(CALLAZA_m_GetFirstValueFromRecord(sSelect)) > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bRet;
        }

        public void CALLAZA_m_UpdateLic(string callaza_a_sLicence, string callaza_a_sColumn)
        {
            try
            {
                string sSelect = callaza_i_sSelectUpdateLic.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sColumn);
                // Apostrophes are doubled so the licence fits inside a SQL literal, for example
                // ab'c becomes ab''c. A null licence becomes an empty string.
                sSelect = sSelect.Replace("callaza_parameter3", (callaza_a_sLicence ?? "").Replace("'", "''"));
                CALLAZA_m_ExecSQLCommand(sSelect);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decrypts only when the caller asks and the add-on's CALLAZA_p_Sec switch is also on.
        /// Otherwise the file is read as plain text, taking the encoding from a byte-order mark
        /// when one is present.
        /// </summary>
        public string CALLAZA_m_GetTextFileContent(string callaza_a_sFilePath, bool callaza_a_bCrypted, string callaza_a_sMode)
        {
            string sRet = "";
            try
            {
                if (callaza_a_bCrypted && CALLAZA_p_AddOn.CALLAZA_p_Sec)
                {
                    // The stream is closed even when decryption throws.
                    using (FileStream fsStream = new FileStream(callaza_a_sFilePath, FileMode.Open, FileAccess.Read))
                    {
                        sRet = CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG(callaza_a_sMode, fsStream);
                    }
                }
                else
                {
                    StreamReader SReader = new StreamReader(callaza_a_sFilePath, true);
                    sRet = SReader.ReadToEnd();
                    SReader.Close();
                    SReader.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }

        /// <summary>
        /// Runs the licence history statement with the settings table name and the add-on code.
        /// </summary>
        public void CALLAZA_m_BackupOldLicence()
        {
            try
            {
                string sSelect = callaza_i_sSelectHistoriaLic.Replace("callaza_parameter0", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSelect = sSelect.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                CALLAZA_m_ExecSQLCommand(sSelect);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns null, not an empty table, when the CALLAZA_LIC column check is false.
        /// </summary>
        public DataTable CALLAZA_m_GetHistLicences()
        {
            DataTable dtTemp = null;
            try
            {
                if (CALLAZA_m_ExistLic("CALLAZA_LIC"))
                {
                    string sSelect = callaza_i_sSelectHistLic.Replace("callaza_parameter0", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                    sSelect = sSelect.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    dtTemp = CALLAZA_m_GetDataTable(sSelect);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtTemp;
        }
        
        /// <summary>
        /// Keeps the real password in callaza_a_sValue while the item shows only asterisks.
        /// Backspace (8), or key 36 with no modifier, clears both.
        /// </summary>
        public void CALLAZA_m_CitajHeslo(int callaza_a_iCharPressed, SAPbouiCOM.BoModifiersEnum callaza_a_sboModifiers, Form.CALLAZA_Item callaza_a_clsItem, ref string callaza_a_sValue)
        {
            // Works on a copy, so the ref argument is written only once, at the end.
            string sTemp = callaza_a_sValue;
            // Length limit for the stored value. At 30 characters, further printable keys only
            // redraw the mask.
            int iMax = 30;

            char chStar = '*';
            char chPress = Convert.ToChar(callaza_a_iCharPressed);
            if (callaza_a_iCharPressed == 8 || 
                (callaza_a_iCharPressed == 36 
                  && callaza_a_sboModifiers == SAPbouiCOM.BoModifiersEnum.mt_None))
            {
                sTemp = "";
                callaza_a_clsItem.CALLAZA_p_ValueConverted = "";
            }
            else if (callaza_a_iCharPressed >= 32 && sTemp.Length < iMax)
            {
                // A printable key (code 32 or above) under the limit is added to the stored value,
                // and one asterisk is added to the shown text.
                sTemp += chPress;
                callaza_a_clsItem.CALLAZA_p_ValueConverted = callaza_a_clsItem.CALLAZA_p_ValueConverted + "*";
            }
            else
            {
                // Any other key, such as a control code or a printable key at the limit, redraws
                // the mask as one asterisk per stored character. For example, 5 stored characters
                // give *****.
                callaza_a_clsItem.CALLAZA_p_ValueConverted = "".PadLeft(sTemp.Length, chStar);
            }
            callaza_a_sValue = sTemp;
        }

        /// <summary>
        /// Maps a template name to its SQL text. Unknown names return an empty string.
        /// </summary>
        public string CALLAZA_m_GetSelect(string callaza_a_sSelect)
        {
            string sRet = "";
            switch (callaza_a_sSelect)
            {
                case "SelectVVItem":
                    sRet = callaza_i_sSelectVVItem;
                    break;
                case "SelectVVColumn":
                    sRet = callaza_i_sSelectVVColumn;
                    break;
            }
            return sRet;
        }

        public enum callaza_enum_MatrixOperation
        {
            Add, Update, Remove
        }

        /// <summary>
        /// Chooses how CALLAZA_MatrixCompanyMapping converts an additive value before storing it.
        /// </summary>
        public enum callaza_enum_MatrixValueType
        {
            Date, Numeric, String
        }

        public enum callaza_enum_Parse
        {
            Int, DateTime, Decimal, Double, Float
        }

        #region ReleaseComObject

        /// <summary>
        /// Disposes the table and ignores any error. Setting the parameter to null changes only
        /// this method's copy, so the caller's variable still refers to the disposed table.
        /// </summary>
        public void CALLAZA_m_ReleaseDataTable(DataTable callaza_a_dtTemp)
        {
            try
            {
                if (callaza_a_dtTemp != null)
                {
                    callaza_a_dtTemp.Dispose();
                    callaza_a_dtTemp = null;
                }
            }
            catch { }
        }

        #endregion


        /// <summary>
        /// Fills a new Hashtable with SMTP settings: defaults first, then values from the first row
        /// of the DF settings. Returns true once settings are gathered, even when a_sErrMsg carries
        /// a message. Returns false only after an exception, whose text is appended to the message.
        /// </summary>
        public bool CALLAZA_m_GetSmtp(ref Hashtable a_htSmtp, out String a_sErrMsg)
        {
            bool bRet = false;
            // Any table passed in is replaced. The caller always gets a fresh table with the seven
            // keys Host, Port, SSL, Auth, User, Password and Domain.
            a_htSmtp = new System.Collections.Hashtable();
            a_sErrMsg = "";
            DataTable dtData = null;

            try
            {
                a_htSmtp.Add("Host", "");
                a_htSmtp.Add("Port", 25);
                a_htSmtp.Add("SSL", "N");
                a_htSmtp.Add("Auth", "Y");
                a_htSmtp.Add("User", "");
                a_htSmtp.Add("Password", "");
                a_htSmtp.Add("Domain", "");

                dtData = CALLAZA_m_GetNastaveniaDF();

                if (dtData != null && dtData.Rows.Count > 0)
                {
                    a_htSmtp["Host"] = dtData.Rows[0]["U_CALLAZA_SMHOST"];
                    // A blank or 0 port column keeps 25; any other text is parsed, so 587 gives
                    // 587.
                    a_htSmtp["Port"] = (dtData.Rows[0]["U_CALLAZA_SMPORT"].ToString() == "" ||
                        dtData.Rows[0]["U_CALLAZA_SMPORT"].ToString() == "0") ? 25 : CALLAZA_m_ParseInt(dtData.Rows[0]["U_CALLAZA_SMPORT"].ToString());
                    // A blank SSL column keeps N.
                    a_htSmtp["SSL"] = dtData.Rows[0]["U_CALLAZA_SMSSL"].ToString() == ""
                      ? "N" : dtData.Rows[0]["U_CALLAZA_SMSSL"];
                    a_htSmtp["Auth"] = dtData.Rows[0]["U_CALLAZA_SMAUTH"].ToString() == ""
                      ? "Y" : dtData.Rows[0]["U_CALLAZA_SMAUTH"];
                    a_htSmtp["Auth"] = dtData.Rows[0]["U_CALLAZA_SMUSER"].ToString() == ""
                      ? "N" : dtData.Rows[0]["U_CALLAZA_SMAUTH"];
                    a_htSmtp["User"] = dtData.Rows[0]["U_CALLAZA_SMUSER"];
                    a_htSmtp["Password"] = dtData.Rows[0]["U_CALLAZA_SMPWD"];
                    a_htSmtp["Domain"] = dtData.Rows[0]["U_CALLAZA_SMDOMAIN"];
                }

                // An empty host, whether there is no settings row or the column is blank, sets the
                // message and overwrites every entry with fixed fallback values.
                if (a_htSmtp["Host"].ToString() == "")
                {
                    a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "CALLAZA_m_GetSmtp_02");
                    a_htSmtp["Host"] = "mail.example";
                    a_htSmtp["Port"] = 25;
                    a_htSmtp["SSL"] = "N";
                    a_htSmtp["Auth"] = "Y";
                    a_htSmtp["User"] = "smtp_user";
                    a_htSmtp["Password"] = "<SMTP_PASSWORD>";
                    a_htSmtp["Domain"] = "";
                }

                bRet = true;
            }

            catch (Exception ex)
            {
                a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "CALLAZA_m_GetSmtp_01");
                a_sErrMsg = a_sErrMsg + "\r\n" + ex.Message;
            }
            finally
            {
                // Disposes the settings table after both success and failure.
                CALLAZA_m_ReleaseDataTable(dtData);
            }


            return bRet;
        }

        /// <summary>
        /// Loads an embedded resource of this assembly by name, decrypts it in mode G into XML text
        /// and reads that into a new DataSet. Returns null when no resource has that name.
        /// </summary>
        private DataSet CALLAZA_m_GetBaseResourceDataset(String callaza_a_sResourceName)
        {
            DataSet dsTemp = null;
            Stream strStream = null;
            Assembly curAsm = null;
            try
            {
                curAsm = Assembly.GetExecutingAssembly();
                strStream = curAsm.GetManifestResourceStream(callaza_a_sResourceName);

                if (strStream != null)
                {
                    String sData = CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G", strStream);
                    strStream.Close();
                    StringReader srTemp = new StringReader(sData);

                    dsTemp = new System.Data.DataSet();
                    dsTemp.ReadXml(srTemp, XmlReadMode.Auto);
                    srTemp.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                curAsm = null;
            }
            return dsTemp;
        }

        private String CALLAZA_m_GetSelectFromXml(DataSet callaza_a_dsBaseSqlResource, int callaza_a_iIndex)
        {
            string sRet = "";
            try
            {

                // Finds the rows of the select table whose uid equals the index; index 12 gives
                // the filter uid='12'. The content column of the first match is returned.
                DataRow[] drTemp = callaza_a_dsBaseSqlResource.Tables["select"].Select("uid='" + callaza_a_iIndex + "'");
                if (drTemp.Length > 0)
                {
                    sRet = drTemp[0]["content"].ToString();
                }
                else
                {
                    // A missing index shows a message box in the client and returns an empty
                    // string.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Invalid Base SELECT index [" + callaza_a_iIndex + "] !", 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }
    }
}
