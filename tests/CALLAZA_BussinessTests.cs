/*
 * Tests CALLAZA_Bussiness against the stubs: the matrix-to-company field mapping with conversions,
 * the masked password input, SMTP defaults, the caller's assembly attribute, reading a Unicode
 * text file, the SQL helpers, and the user reference taken from the registry or the machine name.
 * xUnit builds the class once per test, so each test gets a new Company and a new
 * CALLAZA_Bussiness.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.Form;
using Xunit;

namespace CALLAZA.Base.Tests
{
    public class CALLAZA_BussinessTests
    {
        /// <summary>
        /// The default ":memory:" data source gives each test its own empty database, which lasts
        /// as long as this company's connection.
        /// </summary>
        private readonly SAPbobsCOM.Company company = new SAPbobsCOM.Company();
        private readonly CALLAZA_Bussiness bussiness;

        public CALLAZA_BussinessTests()
        {
            bussiness = new CALLAZA_Bussiness(new CALLAZA_AddOn(new SAPbouiCOM.Application(), company));
        }

        [Fact]
        public void MappingStoresValuesInSqlFormUpdatesInPlaceAndClears()
        {
            SAPbobsCOM.AdminInfo adminInfo = company.GetCompanyService().GetAdminInfo();
            adminInfo.DateTemplate = SAPbobsCOM.BoDateTemplate.dt_DDMMCCYY;
            adminInfo.DateSeparator = ".";
            adminInfo.ThousandsSeparator = " ";
            adminInfo.DecimalSeparator = ",";
            CALLAZA_MatrixCompanyMapping mapping = new CALLAZA_MatrixCompanyMapping(bussiness);
            mapping.CALLAZA_m_AddMappingValuesPK("colCode", "U_Code");
            mapping.CALLAZA_m_AddMappingValues("colDate", "U_Date", "13.12.2026", CALLAZA_Bussiness.callaza_enum_MatrixValueType.Date);
            mapping.CALLAZA_m_AddMappingValues("colQty", "U_Qty", "1 234,50", CALLAZA_Bussiness.callaza_enum_MatrixValueType.Numeric);
            mapping.CALLAZA_m_AddMappingValues("colText", "U_Text", "a 1,5", CALLAZA_Bussiness.callaza_enum_MatrixValueType.String);
            // The key column's value is "", the date and number come out in SQL form, and the
            // String value "a 1,5" stays as given, commas included.
            Assert.Equal(new object[] { "", "20261213", "1234.50", "a 1,5" }, mapping.CALLAZA_p_AdditiveValues.ToArray());
            Assert.Equal("colCode", mapping.CALLAZA_p_PrimaryKey);

            adminInfo.DateTemplate = SAPbobsCOM.BoDateTemplate.dt_MMDDYY;
            adminInfo.DateSeparator = "/";
            // Adding "colDate" again replaces its entry in place at index 1, so the count stays 4.
            // Under dt_MMDDYY with "/", "12/13/26" gives the same 20261213.
            mapping.CALLAZA_m_AddMappingValues("colDate", "U_Date2", "12/13/26", CALLAZA_Bussiness.callaza_enum_MatrixValueType.Date);
            Assert.Equal(4, mapping.CALLAZA_p_MatrixColumnNames.Count);
            Assert.Equal("U_Date2", mapping.CALLAZA_p_CompanyFieldsNames[1]);
            Assert.Equal("20261213", mapping.CALLAZA_p_AdditiveValues[1]);

            mapping.CALLAZA_m_ClearMapping();
            Assert.Empty(mapping.CALLAZA_p_MatrixColumnNames);
            Assert.Empty(mapping.CALLAZA_p_CompanyFieldsNames);
            Assert.Empty(mapping.CALLAZA_p_AdditiveValues);
            Assert.Equal("", mapping.CALLAZA_p_PrimaryKey);
        }

        [Fact]
        public void MaskedPasswordKeepsTypedCharactersAndBackspaceClears()
        {
            CALLAZA_Item item = new CALLAZA_Item(new SAPbouiCOM.Item());
            string value = "";
            bussiness.CALLAZA_m_CitajHeslo('a', SAPbouiCOM.BoModifiersEnum.mt_None, item, ref value);
            bussiness.CALLAZA_m_CitajHeslo('$', SAPbouiCOM.BoModifiersEnum.mt_SHIFT, item, ref value);
            Assert.Equal("a$", value);
            Assert.Equal("**", item.CALLAZA_p_ValueConverted);
            // Key 9 is tab and key 8 is backspace. Tab changes nothing, while one backspace
            // empties both the kept value and the field, not just one character.
            bussiness.CALLAZA_m_CitajHeslo(9, SAPbouiCOM.BoModifiersEnum.mt_None, item, ref value);
            Assert.Equal("a$", value);
            Assert.Equal("**", item.CALLAZA_p_ValueConverted);
            bussiness.CALLAZA_m_CitajHeslo(8, SAPbouiCOM.BoModifiersEnum.mt_None, item, ref value);
            Assert.Equal("", value);
            Assert.Equal("", item.CALLAZA_p_ValueConverted);
        }

        [Fact]
        public void SmtpWithoutSettingsGivesDefaultsAndMessage()
        {
            Hashtable smtp = null;
            string message;
            Assert.True(bussiness.CALLAZA_m_GetSmtp(ref smtp, out message));
            Assert.Equal("mail.example", smtp["Host"]);
            // The port comes back as the int 25, not as text.
            Assert.Equal(25, smtp["Port"]);
            Assert.Equal(CALLAZA.Base.Function.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_Bussiness", "CALLAZA_m_GetSmtp_02"), message);
            Assert.NotEqual("", message);
        }

        [Fact]
        public void AssemblyAttributeOfTheCaller()
        {
            Assert.Equal("CALLAZA.Base.Tests", bussiness.CALLAZA_m_GetAssemblyAttribute("AssemblyName"));
            // An attribute name that is not recognised gives "".
            Assert.Equal("", bussiness.CALLAZA_m_GetAssemblyAttribute("Version"));
        }

        [Fact]
        public void TextFileWithByteOrderMarkIsReadBack()
        {
            string path = Path.GetTempFileName();
            try
            {
                // This overload writes UTF-16 with a byte order mark, which the read-back must
                // handle to return the same text.
                File.WriteAllText(path, "Čítaj ďalej", Encoding.Unicode);
                Assert.Equal("Čítaj ďalej", bussiness.CALLAZA_m_GetTextFileContent(path, true, "G"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SqlHelpersRunOnTheCompanyDatabase()
        {
            bussiness.CALLAZA_m_ExecSQLCommand("CREATE TABLE T (Code TEXT, Qty INTEGER)");
            bussiness.CALLAZA_m_ExecSQLCommand("INSERT INTO T VALUES ('A', 1), ('B', 2)");
            DataTable table = bussiness.CALLAZA_m_GetDataTable("SELECT Code, Qty FROM T ORDER BY Code");
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("B", table.Rows[1]["Code"]);
            // SQLite returns INTEGER columns as Int64, hence 2L, while
            // CALLAZA_m_GetFirstValueFromRecord gives the text "2".
            Assert.Equal(2L, table.Rows[1]["Qty"]);
            Assert.Equal("2", bussiness.CALLAZA_m_GetFirstValueFromRecord("SELECT Qty FROM T WHERE Code = 'B'"));
            Assert.Equal("", bussiness.CALLAZA_m_GetFirstValueFromRecord("SELECT Qty FROM T WHERE Code = 'C'"));
        }

        [Fact]
        public void UserReferenceFromClientOrMachineName()
        {
            const string key = "Volatile Environment";
            // This takes the last five characters of the lowercased machine name: "BUILD-SERVER"
            // pads to "00000000build-server", and Substring(15) gives "erver".
            string machine = Environment.MachineName.ToLower().PadLeft(20, '0').Substring(15);
            // The key is removed before and after, so the first check runs with no client name at
            // all.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            try
            {
                string userRef = bussiness.CALLAZA_m_GetUserRef(20);
                Assert.Equal(20, userRef.Length);
                Assert.Equal(machine, userRef.Substring(0, 5));

                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key);
                Assert.Equal(machine, bussiness.CALLAZA_m_GetUserRef(20).Substring(0, 5));
                regKey.SetValue("CLIENTNAME", "Remote-PC07");
                // A client name is used in lowercase, so its last five characters "-pc07" lead the
                // reference, while "CONSOLE" falls back to the machine name.
                Assert.Equal("-pc07", bussiness.CALLAZA_m_GetUserRef(20).Substring(0, 5));
                regKey.SetValue("CLIENTNAME", "CONSOLE");
                Assert.Equal(machine, bussiness.CALLAZA_m_GetUserRef(20).Substring(0, 5));
                regKey.Close();
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
