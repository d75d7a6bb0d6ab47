/*
 * Collects a mapping from matrix column names to company user fields, each with an optional
 * additive value. The mapping is stored in three ArrayLists kept parallel by index. Every add goes
 * through CALLAZA_m_AddValues, which updates the existing entry for a column name instead of
 * adding a second one, so each column appears at most once. The typed overload first converts its
 * value with the owning CALLAZA_Bussiness instance. One column can be marked as primary key, and
 * CALLAZA_m_ClearMapping resets everything for reuse.
 */
using System;
using System.Collections;

namespace CALLAZA.Base.Bussiness
{
    public class CALLAZA_MatrixCompanyMapping
    {
        /// <summary>
        /// Index i in the three lists describes one mapping: the column name, its user field and
        /// its additive value.
        /// </summary>
        private ArrayList callaza_i_alMatrixColumns;
        private ArrayList callaza_i_alCompanyFields;
        private ArrayList callaza_i_alAdditiveValues;
        private string callaza_i_sPrimaryKey = "";
        private Bussiness.CALLAZA_Bussiness callaza_i_clsBussiness;

        public CALLAZA_MatrixCompanyMapping(Bussiness.CALLAZA_Bussiness callaza_a_clsBussiness)
        {
            this.callaza_i_clsBussiness = callaza_a_clsBussiness;
            this.callaza_i_alMatrixColumns = new ArrayList();
            this.callaza_i_alCompanyFields = new ArrayList();
            this.callaza_i_alAdditiveValues = new ArrayList();
        }

        /// <summary>
        /// These properties return the live lists, not copies. A change made through one list must
        /// be matched in the other two to keep the indices aligned.
        /// </summary>
        internal ArrayList CALLAZA_p_MatrixColumnNames
        {
            get { return this.callaza_i_alMatrixColumns; }
        }

        internal ArrayList CALLAZA_p_CompanyFieldsNames
        {
            get { return this.callaza_i_alCompanyFields; }
        }

        internal ArrayList CALLAZA_p_AdditiveValues
        {
            get { return this.callaza_i_alAdditiveValues; }
        }

        internal string CALLAZA_p_PrimaryKey
        {
            get { return this.callaza_i_sPrimaryKey; }
        }
       

        public void CALLAZA_m_AddMappingValues(string callaza_a_sMatrixColumnName, string callaza_a_sCompanyUserField)
        {
            CALLAZA_m_AddValues(callaza_a_sMatrixColumnName, callaza_a_sCompanyUserField, "");
        }

        /// <summary>
        /// Records the column name as primary key, and a later call replaces it. The column's
        /// additive value is set to empty, like in the plain overload.
        /// </summary>
        public void CALLAZA_m_AddMappingValuesPK(string callaza_a_sMatrixColumnName, string callaza_a_sCompanyUserField)
        {
            CALLAZA_m_AddValues(callaza_a_sMatrixColumnName, callaza_a_sCompanyUserField, "");
            this.callaza_i_sPrimaryKey = callaza_a_sMatrixColumnName;
        }

        /// <summary>
        /// Dates go through CALLAZA_m_ConvertDateSapToSql with the add-on's company, numbers
        /// through CALLAZA_m_ConvertNumberSapToSql, and strings are stored unchanged.
        /// </summary>
        public void CALLAZA_m_AddMappingValues(string callaza_a_sMatrixColumnName, string callaza_a_sCompanyUserField, String callaza_a_sAdditiveValue, Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType callaza_a_enumMatrixValueType)
        {
            string callaza_l_sDataValue = "";
            switch (callaza_a_enumMatrixValueType)
            {
                case Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.Date:
                    callaza_l_sDataValue = this.callaza_i_clsBussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sAdditiveValue, true, this.callaza_i_clsBussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                    break;
                case Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.Numeric:
                    callaza_l_sDataValue = this.callaza_i_clsBussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_a_sAdditiveValue);
                    break;
                case Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.String:
                    callaza_l_sDataValue = callaza_a_sAdditiveValue;
                    break;
            }
            CALLAZA_m_AddValues(callaza_a_sMatrixColumnName, callaza_a_sCompanyUserField, callaza_l_sDataValue);
        }

        /// <summary>
        /// Empties all three lists together with the primary key, so the same instance can describe
        /// a new mapping.
        /// </summary>
        public void CALLAZA_m_ClearMapping()
        {
            this.callaza_i_alMatrixColumns.Clear();
            this.callaza_i_alCompanyFields.Clear();
            this.callaza_i_alAdditiveValues.Clear();
            this.callaza_i_sPrimaryKey = "";
        }

        /// <summary>
        /// Example: adding Col1 with U_A and then Col1 with U_B leaves a single entry at index 0,
        /// holding U_B and the latest additive value.
        /// </summary>
        private void CALLAZA_m_AddValues(string callaza_a_sMatrixColumnName, string callaza_a_sCompanyUserField, string callaza_a_sAdditiveValue)
        {
            if (this.callaza_i_alMatrixColumns.Contains(callaza_a_sMatrixColumnName))
            {
                int callaza_l_iIndex = this.callaza_i_alMatrixColumns.IndexOf(callaza_a_sMatrixColumnName);
                this.callaza_i_alCompanyFields[callaza_l_iIndex] = callaza_a_sCompanyUserField;
                this.callaza_i_alAdditiveValues[callaza_l_iIndex] = callaza_a_sAdditiveValue;
            }
            else
            {
                this.callaza_i_alMatrixColumns.Add(callaza_a_sMatrixColumnName);
                this.callaza_i_alCompanyFields.Add(callaza_a_sCompanyUserField);
                this.callaza_i_alAdditiveValues.Add(callaza_a_sAdditiveValue);
            }
        }
    }
}
