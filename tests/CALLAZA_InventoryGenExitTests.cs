/*
 * xUnit tests that post stock issue documents through CALLAZA_InventoryGenExit and check the
 * result. The first test adds two lines, posts them with an empty message, and reads them back by
 * joining IGE1 to OIGE on the document reference. The second test adds a line with an empty item
 * code and expects posting to throw. In that case the out message must equal the company's last
 * error text and close the exception message.
 */
using System;
using System.Data;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.InventoryGenExit;
using Xunit;

namespace CALLAZA.Base.Tests
{
    public class CALLAZA_InventoryGenExitTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own Company
        /// object.
        /// </summary>
        private readonly SAPbobsCOM.Company company = new SAPbobsCOM.Company();

        private static CALLAZA_InventoryGenExitLine Line(string itemCode, double quantity)
        {
            return new CALLAZA_InventoryGenExitLine { CALLAZA_p_ItemCode = itemCode, CALLAZA_p_Quantity = quantity };
        }

        [Fact]
        public void StockIssueIsPostedWithItsLines()
        {
            CALLAZA_InventoryGenExit issue = new CALLAZA_InventoryGenExit(company) { CALLAZA_p_Reference2 = "R-1", CALLAZA_p_Comments = "test" };
            issue.CALLAZA_m_InventoryGenExitLineAdd(Line("A100", 2));
            issue.CALLAZA_m_InventoryGenExitLineAdd(Line("B200", 3.5));
            string message;
            issue.CALLAZA_m_InventoryGenExitAdd(issue, out message);
            Assert.Equal("", message);

            CALLAZA_Bussiness bussiness = new CALLAZA_Bussiness(new CALLAZA_AddOn(new SAPbouiCOM.Application(), company));
            // The filter uses the Reference2 value set above, and ordering by LineNum lets the row
            // indexes below line up with the order the lines were added.
            DataTable lines = bussiness.CALLAZA_m_GetDataTable("SELECT ItemCode, Quantity FROM IGE1 JOIN OIGE USING (DocEntry) WHERE Reference2 = 'R-1' ORDER BY LineNum");
            Assert.Equal(2, lines.Rows.Count);
            Assert.Equal("A100", lines.Rows[0]["ItemCode"]);
            Assert.Equal(2.0, lines.Rows[0]["Quantity"]);
            Assert.Equal("B200", lines.Rows[1]["ItemCode"]);
            Assert.Equal(3.5, lines.Rows[1]["Quantity"]);
        }

        [Fact]
        public void StockIssueWithoutItemCodeIsRejected()
        {
            CALLAZA_InventoryGenExit issue = new CALLAZA_InventoryGenExit(company);
            issue.CALLAZA_m_InventoryGenExitLineAdd(Line("A100", 1));
            issue.CALLAZA_m_InventoryGenExitLineAdd(Line("", 1));
            // Set to null because the compiler cannot prove the lambda ran, and the variable is
            // read after Assert.Throws.
            string message = null;
            Exception ex = Assert.Throws<Exception>(() => issue.CALLAZA_m_InventoryGenExitAdd(issue, out message));
            Assert.Equal(issue.CALLAZA_m_CompanyGetLastErrorPureMessage(), message);
            Assert.NotEqual("", message);
            Assert.StartsWith("CALLAZA_InventoryGenExit :: ErrorCode: ", ex.Message);
            Assert.EndsWith("; Description: " + message, ex.Message);
        }
    }
}
