using System;
using System.IO;

namespace CALLAZA.Base.Function
{
    /// <summary>
    /// Decrypts the library's encrypted resources and files. Decrypting is not part of this
    /// source, so the encrypted base SQL resource and encrypted files are not read.
    /// </summary>
    public class CALLAZA_GlobalCrypting
    {
        public string CALLAZA_m_DecryptDataG(string callaza_a_sMode, Stream callaza_a_strStream)
        {
            throw new NotSupportedException("Decrypting is not part of this source.");
        }
    }
}
