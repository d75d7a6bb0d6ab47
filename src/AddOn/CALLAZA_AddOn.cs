using System;

namespace CALLAZA.Base.AddOn
{
    /// <summary>
    /// What the add-on hands the library: its connected UI application and DI company, and its
    /// own code, settings table and security switch.
    /// </summary>
    public class CALLAZA_AddOn
    {
        private SAPbouiCOM.Application callaza_i_sboApplication;
        private SAPbobsCOM.Company callaza_i_sboCompany;
        private string callaza_i_sAddOnCode = "";
        private string callaza_i_sTableNAS = "";
        private bool callaza_i_bSec;

        public CALLAZA_AddOn(SAPbouiCOM.Application callaza_a_sboApplication, SAPbobsCOM.Company callaza_a_sboCompany)
        {
            this.callaza_i_sboApplication = callaza_a_sboApplication;
            this.callaza_i_sboCompany = callaza_a_sboCompany;
        }

        public SAPbouiCOM.Application CALLAZA_p_SboApplication
        {
            get { return this.callaza_i_sboApplication; }
        }

        public SAPbobsCOM.Company CALLAZA_p_SboCompany
        {
            get { return this.callaza_i_sboCompany; }
        }

        public string CALLAZA_p_AddOnCode
        {
            get { return this.callaza_i_sAddOnCode; }
            set { this.callaza_i_sAddOnCode = value; }
        }

        /// <summary>
        /// The name of the add-on's settings table.
        /// </summary>
        public string CALLAZA_p_TableNAS
        {
            get { return this.callaza_i_sTableNAS; }
            set { this.callaza_i_sTableNAS = value; }
        }

        public bool CALLAZA_p_Sec
        {
            get { return this.callaza_i_bSec; }
            set { this.callaza_i_bSec = value; }
        }
    }
}
