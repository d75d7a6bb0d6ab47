using System;
using System.Collections.Generic;

namespace CALLAZA.Base.Function
{
    /// <summary>
    /// The library's messages, filed by form name and message code.
    /// </summary>
    public static class CALLAZA_Lang
    {
        private static readonly Dictionary<string, string> callaza_i_dicErrMsgBaseBusiness = new Dictionary<string, string>
        {
            { "CALLAZA_Bussiness.CALLAZA_m_GetSmtp_01", "The SMTP settings could not be read." },
            { "CALLAZA_Bussiness.CALLAZA_m_GetSmtp_02", "No SMTP server is set; the default settings are used." },
        };

        /// <summary>
        /// The text of that message of that form, or an empty string when there is none.
        /// </summary>
        public static string CALLAZA_m_GetErrMsgBaseBusiness(string callaza_a_sFormName, string callaza_a_sCode)
        {
            string callaza_l_sMsg;
            return callaza_i_dicErrMsgBaseBusiness.TryGetValue(callaza_a_sFormName + "." + callaza_a_sCode, out callaza_l_sMsg) ? callaza_l_sMsg : "";
        }
    }
}
