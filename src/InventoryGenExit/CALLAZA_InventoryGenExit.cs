/*
 * Builds SAP Business One goods-issue documents through the DI API. CALLAZA_InventoryGenExit holds
 * header values and a list of CALLAZA_InventoryGenExitLine objects added through
 * CALLAZA_m_InventoryGenExitLineAdd. CALLAZA_m_InventoryGenExitAdd then creates an
 * oInventoryGenExit business object on the stored Company, copies header fields from the instance
 * passed in and lines from this instance, and adds the document. A failed add reports the DI API's
 * last error both through the out parameter and as an exception, and the COM object is released
 * afterwards. Lines stay in the list after an add until CALLAZA_m_InventoryGenExitLinesClear is
 * called.
 */
using System;
using System.Collections;
using SAPbobsCOM;

namespace CALLAZA.Base.InventoryGenExit
{
    public class CALLAZA_InventoryGenExit
    {
        /// <summary>
        /// The company connection used both to create the business object and to read the last
        /// error.
        /// </summary>
        private Company callaza_i_sboCompany;
        /// <summary>
        /// Holds line objects in the order they were added. Null entries are skipped when the
        /// document is built.
        /// </summary>
        private ArrayList callaza_i_alInventoryGenExitLines;

        private String callaza_i_sReference1 = "";
        private String callaza_i_sReference2 = "";
        private String callaza_i_sProject = "";
        private String callaza_i_sJournalMemo = "";
        private String callaza_i_sComments = "";
        private String callaza_i_sManualNumber = "";

        /// <summary>
        /// Both dates default to the moment this object was constructed, not the moment the
        /// document is added.
        /// </summary>
        private DateTime callaza_i_dtmDocDate = DateTime.Now;
        private DateTime callaza_i_dtmTaxDate = DateTime.Now;

        public CALLAZA_InventoryGenExit(Company callaza_a_sboCompany)
        {
            this.callaza_i_sboCompany = callaza_a_sboCompany;
            this.callaza_i_alInventoryGenExitLines = new ArrayList();
        }


        public String CALLAZA_p_Reference1
        {
            get
            {
                return callaza_i_sReference1;
            }
            set
            {
                callaza_i_sReference1 = value;
            }
        }

        public String CALLAZA_p_Reference2
        {
            get
            {
                return callaza_i_sReference2;
            }
            set
            {
                callaza_i_sReference2 = value;
            }
        }

        public String CALLAZA_p_ManualNumber
        {
            get
            {
                return callaza_i_sManualNumber;
            }
            set
            {
                callaza_i_sManualNumber = value;
            }
        }

        public String CALLAZA_p_Project
        {
            get
            {
                return callaza_i_sProject;
            }
            set
            {
                callaza_i_sProject = value;
            }
        }

        public String CALLAZA_p_JournalMemo
        {
            get
            {
                return callaza_i_sJournalMemo;
            }
            set
            {
                callaza_i_sJournalMemo = value;
            }
        }

        public String CALLAZA_p_Comments
        {
            get
            {
                return callaza_i_sComments;
            }
            set
            {
                callaza_i_sComments = value;
            }
        }

        public DateTime CALLAZA_p_DocDate
        {
            get
            {
                return callaza_i_dtmDocDate;
            }
            set
            {
                callaza_i_dtmDocDate = value;
            }
        }

        public DateTime CALLAZA_p_TaxDate
        {
            get
            {
                return callaza_i_dtmTaxDate;
            }
            set
            {
                callaza_i_dtmTaxDate = value;
            }
        }

        /// <summary>
        /// Header values come from the argument, which may be this same instance, while lines
        /// always come from this instance's list.
        /// </summary>
        public void CALLAZA_m_InventoryGenExitAdd(CALLAZA_InventoryGenExit callaza_a_clsInventoryGenExit, out String callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            Documents boInventoryGenExit = null;
            try
            {
                boInventoryGenExit = (Documents)callaza_i_sboCompany.GetBusinessObject(BoObjectTypes.oInventoryGenExit);

                boInventoryGenExit.DocDate = callaza_a_clsInventoryGenExit.CALLAZA_p_DocDate;
                boInventoryGenExit.TaxDate = callaza_a_clsInventoryGenExit.CALLAZA_p_TaxDate;

                boInventoryGenExit.Reference1 = callaza_a_clsInventoryGenExit.CALLAZA_p_Reference1;
                boInventoryGenExit.Reference2 = callaza_a_clsInventoryGenExit.CALLAZA_p_Reference2;

                boInventoryGenExit.ManualNumber = callaza_a_clsInventoryGenExit.CALLAZA_p_ManualNumber;
                boInventoryGenExit.Project = callaza_a_clsInventoryGenExit.CALLAZA_p_Project;

                boInventoryGenExit.JournalMemo = callaza_a_clsInventoryGenExit.CALLAZA_p_JournalMemo;
                boInventoryGenExit.Comments = callaza_a_clsInventoryGenExit.CALLAZA_p_Comments;

                foreach (CALLAZA_InventoryGenExitLine callaza_l_clsILine in callaza_i_alInventoryGenExitLines)
                {
                    if (callaza_l_clsILine != null)
                    {
                        // For each line, the fields of the current document line are set, then
                        // Lines.Add appends a new line that the next loop pass fills.
                        boInventoryGenExit.Lines.ItemCode = callaza_l_clsILine.CALLAZA_p_ItemCode;
                        boInventoryGenExit.Lines.ItemDescription = callaza_l_clsILine.CALLAZA_p_ItemDescription;
                        boInventoryGenExit.Lines.Quantity = callaza_l_clsILine.CALLAZA_p_Quantity;
                        boInventoryGenExit.Lines.Price = callaza_l_clsILine.CALLAZA_p_Price;
                        boInventoryGenExit.Lines.UnitPrice = callaza_l_clsILine.CALLAZA_p_UnitPrice;
                        boInventoryGenExit.Lines.AccountCode = callaza_l_clsILine.CALLAZA_p_AccountCode;
                        boInventoryGenExit.Lines.CostingCode = callaza_l_clsILine.CALLAZA_p_CostingCode;
                        boInventoryGenExit.Lines.ProjectCode = callaza_l_clsILine.CALLAZA_p_ProjectCode;
                        boInventoryGenExit.Lines.Add();
                    }
                }

                // Add returns 0 on success. Any other value is a failure: with error code -10 and
                // description X, the out parameter gets X and the exception carries ErrorCode:
                // -10; Description: X.
                if (boInventoryGenExit.Add() != 0)
                {
                    callaza_a_sErrorMessage = this.CALLAZA_m_CompanyGetLastErrorPureMessage();
                    throw new Exception(this.CALLAZA_m_CompanyGetLastErrorMessage());
                }
            }
            catch (Exception ex)
            {
                // Every failure, including one thrown while setting fields, is rethrown as a new
                // exception with the class prefix. Only the message text is kept.
                throw new Exception("CALLAZA_InventoryGenExit :: " + ex.Message);
            }
            finally
            {
                // Releases the COM object even on failure; there is none to release when
                // GetBusinessObject threw (null) or the document is not a COM object.
                if (boInventoryGenExit != null && System.Runtime.InteropServices.Marshal.IsComObject(boInventoryGenExit))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(boInventoryGenExit);
                boInventoryGenExit = null;
            }
        }

        public void CALLAZA_m_InventoryGenExitLineAdd(CALLAZA_InventoryGenExitLine callaza_a_clsInventoryGenExitLine)
        {
            // Null is accepted here and is skipped when the document is built.
            this.callaza_i_alInventoryGenExitLines.Add(callaza_a_clsInventoryGenExitLine);
        }

        public void CALLAZA_m_InventoryGenExitLinesClear()
        {
            // Needed between documents, because adding a document does not empty the list.
            this.callaza_i_alInventoryGenExitLines.Clear();
        }

        /// <summary>
        /// Formats the company's last DI API error as ErrorCode: n; Description: text.
        /// </summary>
        public String CALLAZA_m_CompanyGetLastErrorMessage()
        {
            String callaza_l_sErrMsg = "";
            try
            {
                int callaza_l_iCode;
                String callaza_l_sMsg;
                callaza_i_sboCompany.GetLastError(out callaza_l_iCode, out callaza_l_sMsg);
                callaza_l_sErrMsg = "ErrorCode: " + callaza_l_iCode.ToString() + "; Description: " + callaza_l_sMsg;
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_InventoryGenExit :: CompanyGetLastErrorMessage :: " + ex.Message);
            }
            return callaza_l_sErrMsg;
        }

        /// <summary>
        /// Returns only the description text of the company's last DI API error, without the code.
        /// </summary>
        public String CALLAZA_m_CompanyGetLastErrorPureMessage()
        {
            try
            {
                int callaza_l_iCode;
                String callaza_l_sMsg;
                callaza_i_sboCompany.GetLastError(out callaza_l_iCode, out callaza_l_sMsg);
                return callaza_l_sMsg;
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_InventoryGenExit :: CompanyGetLastErrorMessage :: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Data holder for one goods-issue line. Strings default to empty and numbers to zero.
    /// </summary>
    public class CALLAZA_InventoryGenExitLine
    {
        private double callaza_i_dQuantity;
        private double callaza_i_dPrice;
        private double callaza_i_dUnitPrice;
        private double callaza_i_dLineTotal;
        private String callaza_i_sItemCode = "";
        private String callaza_i_sItemDescription = "";
        private String callaza_i_sAccountCode = "";
        private String callaza_i_sCostingCode = "";
        private String callaza_i_sProjectCode = "";

        public CALLAZA_InventoryGenExitLine()
        {
        }

        public String CALLAZA_p_ItemCode
        {
            get
            {
                return callaza_i_sItemCode;
            }
            set
            {
                callaza_i_sItemCode = value;
            }
        }

        public String CALLAZA_p_ItemDescription
        {
            get
            {
                return callaza_i_sItemDescription;
            }
            set
            {
                callaza_i_sItemDescription = value;
            }
        }

        public double CALLAZA_p_Quantity
        {
            get
            {
                return callaza_i_dQuantity;
            }
            set
            {
                callaza_i_dQuantity = value;
            }
        }

        public double CALLAZA_p_Price
        {
            get
            {
                return callaza_i_dPrice;
            }
            set
            {
                callaza_i_dPrice = value;
            }
        }

        public double CALLAZA_p_UnitPrice
        {
            get
            {
                return callaza_i_dUnitPrice;
            }
            set
            {
                callaza_i_dUnitPrice = value;
            }
        }

        public double CALLAZA_p_LineTotal
        {
            get
            {
                return callaza_i_dLineTotal;
            }
            set
            {
                callaza_i_dLineTotal = value;
            }
        }

        public String CALLAZA_p_AccountCode
        {
            get
            {
                return callaza_i_sAccountCode;
            }
            set
            {
                callaza_i_sAccountCode = value;
            }
        }

        public String CALLAZA_p_CostingCode
        {
            get
            {
                return callaza_i_sCostingCode;
            }
            set
            {
                callaza_i_sCostingCode = value;
            }
        }

        public string CALLAZA_p_ProjectCode
        {
            get
            {
                return callaza_i_sProjectCode;
            }
            set
            {
                callaza_i_sProjectCode = value;
            }
        }
    }
}
