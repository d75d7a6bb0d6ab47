/*
 * Holds the add-on context and loads twelve SQL selects by number from an embedded XML resource
 * when it is built. All SQL helpers go through CALLAZA_m_DoQuery, which asks the add-on's company
 * for a new Recordset on every call. The parse and convert helpers turn text into ints and dates,
 * and read the company's AdminInfo to change dates and numbers from their displayed form into SQL
 * form: yyyyMMdd, no thousands separator, and "." for decimals.
 */
using System;
using System.Data;
using System.Globalization;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Function;

namespace CALLAZA.Base.Bussiness
{
    public partial class CALLAZA_Bussiness
    {
        private const string callaza_i_sBaseSqlResourceName = "CALLAZA.Base.Resources.BaseSql.xml";

        private CALLAZA_AddOn callaza_i_clsAddOn;
        private CALLAZA_GlobalCrypting callaza_i_clsGlobalCrypting;
        /// <summary>
        /// Matches the "CALLAZA_Bussiness." prefix of the message keys in CALLAZA_Lang.
        /// </summary>
        private string callaza_i_sBaseFormName = "CALLAZA_Bussiness";

        /// <summary>
        /// Each select below takes the number it is loaded under in the constructor, from 1 for the
        /// user reference up to 12.
        /// </summary>
        private string callaza_i_sSelectUserRef = "";
        private string callaza_i_sSelectVER_2007 = "";
        private string callaza_i_sSelectVER_2004 = "";
        private string callaza_i_sSelectExistAddonSP = "";
        private string callaza_i_sSelectNastavenia = "";
        private string callaza_i_sSelectNastaveniaDF = "";
        private string callaza_i_sSelectExistLic = "";
        private string callaza_i_sSelectUpdateLic = "";
        private string callaza_i_sSelectHistoriaLic = "";
        private string callaza_i_sSelectHistLic = "";
        private string callaza_i_sSelectVVItem = "";
        private string callaza_i_sSelectVVColumn = "";

        /// <summary>
        /// Loads the selects from the base SQL resource; without that resource they stay empty.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.callaza_i_clsGlobalCrypting = new CALLAZA_GlobalCrypting();
            try
            {
                DataSet callaza_l_dsBaseSql = CALLAZA_m_GetBaseResourceDataset(callaza_i_sBaseSqlResourceName);
                // When there is no dataset, every select keeps its empty default.
                if (callaza_l_dsBaseSql != null)
                {
                    callaza_i_sSelectUserRef = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 1);
                    callaza_i_sSelectVER_2007 = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 2);
                    callaza_i_sSelectVER_2004 = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 3);
                    callaza_i_sSelectExistAddonSP = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 4);
                    callaza_i_sSelectNastavenia = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 5);
                    callaza_i_sSelectNastaveniaDF = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 6);
                    callaza_i_sSelectExistLic = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 7);
                    callaza_i_sSelectUpdateLic = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 8);
                    callaza_i_sSelectHistoriaLic = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 9);
                    callaza_i_sSelectHistLic = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 10);
                    callaza_i_sSelectVVItem = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 11);
                    callaza_i_sSelectVVColumn = CALLAZA_m_GetSelectFromXml(callaza_l_dsBaseSql, 12);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_GlobalCrypting CALLAZA_p_GlobalCrypting
        {
            get { return this.callaza_i_clsGlobalCrypting; }
        }

        #region SQL

        /// <summary>
        /// Each call gets its own Recordset, so a later query does not disturb rows that an earlier
        /// caller still holds.
        /// </summary>
        private SAPbobsCOM.Recordset CALLAZA_m_DoQuery(string callaza_a_sSql)
        {
            SAPbobsCOM.Recordset callaza_l_sboRecordset = (SAPbobsCOM.Recordset)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_l_sboRecordset.DoQuery(callaza_a_sSql);
            return callaza_l_sboRecordset;
        }

        /// <summary>
        /// The first field of the first row as text, or an empty string when there is no row.
        /// </summary>
        public string CALLAZA_m_GetFirstValueFromRecord(string callaza_a_sSql)
        {
            string sRet = "";
            try
            {
                SAPbobsCOM.Recordset callaza_l_sboRecordset = CALLAZA_m_DoQuery(callaza_a_sSql);
                // An empty result gives "" rather than throwing; Convert.ToString also turns a
                // null or DBNull value into "".
                if (!callaza_l_sboRecordset.EoF)
                    sRet = Convert.ToString(callaza_l_sboRecordset.Fields.Item(0).Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sRet;
        }

        /// <summary>
        /// One column a field, by its name, and one row a record.
        /// </summary>
        public DataTable CALLAZA_m_GetDataTable(string callaza_a_sSql)
        {
            DataTable dtTemp = new DataTable();
            try
            {
                SAPbobsCOM.Recordset callaza_l_sboRecordset = CALLAZA_m_DoQuery(callaza_a_sSql);
                // The columns are typed as object, so values keep the provider's types: for
                // example, an SQLite INTEGER arrives as a long. Two fields with the same name make
                // Columns.Add throw.
                int callaza_l_iCount = callaza_l_sboRecordset.Fields.Count;
                for (int i = 0; i < callaza_l_iCount; i++)
                    dtTemp.Columns.Add(callaza_l_sboRecordset.Fields.Item(i).Name, typeof(object));
                while (!callaza_l_sboRecordset.EoF)
                {
                    DataRow callaza_l_drRow = dtTemp.NewRow();
                    for (int i = 0; i < callaza_l_iCount; i++)
                        callaza_l_drRow[i] = callaza_l_sboRecordset.Fields.Item(i).Value;
                    dtTemp.Rows.Add(callaza_l_drRow);
                    // MoveNext comes after the row is copied; without it, EoF never turns true and
                    // the loop never ends.
                    callaza_l_sboRecordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtTemp;
        }

        public void CALLAZA_m_ExecSQLCommand(string callaza_a_sSql)
        {
            try
            {
                // The recordset is dropped, so this suits statements whose rows are not needed.
                CALLAZA_m_DoQuery(callaza_a_sSql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Parse and convert

        /// <summary>
        /// The number, or 0 where the text is none.
        /// </summary>
        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            int callaza_l_iValue;
            // Null, empty or non-numeric text, decimals such as "12.5", and values outside the int
            // range all give 0.
            return int.TryParse(callaza_a_sValue, out callaza_l_iValue) ? callaza_l_iValue : 0;
        }

        /// <summary>
        /// The date in the current culture.
        /// </summary>
        public DateTime CALLAZA_m_ParseDateTime(string callaza_a_sValue)
        {
            // Unlike CALLAZA_m_ParseInt, this throws on text it cannot read: FormatException for
            // bad text, ArgumentNullException for null.
            return DateTime.Parse(callaza_a_sValue, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// SQL form yyyyMMdd to the date's text in the current culture.
        /// </summary>
        public string CALLAZA_m_ConvertDateSqlToDateTime_orig(string callaza_a_sValue)
        {
            // For example, "20261213" becomes "12/13/2026" under en-US; text not in exactly
            // yyyyMMdd form throws FormatException.
            return DateTime.ParseExact(callaza_a_sValue, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A date to SQL form yyyyMMdd. With callaza_a_bDisplayFormat the text is as the company
        /// displays dates; without it the text is already the field's value form yyyyMMdd.
        /// </summary>
        public string CALLAZA_m_ConvertDateSapToSql(string callaza_a_sValue, bool callaza_a_bDisplayFormat, SAPbobsCOM.Company callaza_a_sboCompany)
        {
            // Null or empty input comes back unchanged, as does any input when
            // callaza_a_bDisplayFormat is false.
            if (string.IsNullOrEmpty(callaza_a_sValue) || !callaza_a_bDisplayFormat)
                return callaza_a_sValue;
            // This reads the settings of the company passed in, whereas
            // CALLAZA_m_ConvertNumberSapToSql uses the add-on's company.
            SAPbobsCOM.AdminInfo callaza_l_sboAdminInfo = callaza_a_sboCompany.GetCompanyService().GetAdminInfo();
            string[] callaza_l_asParts;
            switch (callaza_l_sboAdminInfo.DateTemplate)
            {
                case SAPbobsCOM.BoDateTemplate.dt_DDMMYY: callaza_l_asParts = new string[] { "dd", "MM", "yy" }; break;
                case SAPbobsCOM.BoDateTemplate.dt_DDMMCCYY: callaza_l_asParts = new string[] { "dd", "MM", "yyyy" }; break;
                case SAPbobsCOM.BoDateTemplate.dt_MMDDYY: callaza_l_asParts = new string[] { "MM", "dd", "yy" }; break;
                case SAPbobsCOM.BoDateTemplate.dt_MMDDCCYY: callaza_l_asParts = new string[] { "MM", "dd", "yyyy" }; break;
                case SAPbobsCOM.BoDateTemplate.dt_CCYYMMDD: callaza_l_asParts = new string[] { "yyyy", "MM", "dd" }; break;
                // The default arm covers dt_DDMonthYYYY and any other template: full month names,
                // read in the invariant culture and so in English.
                default: callaza_l_asParts = new string[] { "dd", "MMMM", "yyyy" }; break;
            }
            // The separator is quoted so it is taken literally; "/" unquoted would be the
            // culture's date separator. For "/" and dt_MMDDYY, the format is MM'/'dd'/'yy.
            string callaza_l_sFormat = string.Join("'" + callaza_l_sboAdminInfo.DateSeparator + "'", callaza_l_asParts);
            // Text must match the format exactly or FormatException is thrown. Two-digit years use
            // the invariant calendar's window, so "12/13/26" becomes 20261213.
            return DateTime.ParseExact(callaza_a_sValue, callaza_l_sFormat, CultureInfo.InvariantCulture).ToString("yyyyMMdd");
        }

        /// <summary>
        /// A number as the company displays it to SQL form: no thousands separator, "." for decimals.
        /// </summary>
        public string CALLAZA_m_ConvertNumberSapToSql(string callaza_a_sValue)
        {
            if (string.IsNullOrEmpty(callaza_a_sValue))
                return callaza_a_sValue;
            SAPbobsCOM.AdminInfo callaza_l_sboAdminInfo = CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetCompanyService().GetAdminInfo();
            string callaza_l_sValue = callaza_a_sValue;
            // An empty separator is skipped because Replace throws on an empty old value.
            if (!string.IsNullOrEmpty(callaza_l_sboAdminInfo.ThousandsSeparator))
                callaza_l_sValue = callaza_l_sValue.Replace(callaza_l_sboAdminInfo.ThousandsSeparator, "");
            // The order matters: with "." for thousands and "," for decimals, "1.234,50" becomes
            // "1234,50" and then "1234.50". Replacing "," first would give "1.234.50", and then
            // "123450".
            return callaza_l_sValue.Replace(callaza_l_sboAdminInfo.DecimalSeparator, ".");
        }

        #endregion
    }
}
