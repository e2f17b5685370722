/*
 * Declares encryption operations: encrypting and decrypting message objects, decrypting a CMS file
 * into another file, and loading certificates from Sperrliste URLs.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.DatenTypen.Beschreibung;
using SOLRATIA.dakota.KundenServer;

namespace SOLRATIA.dakota.NorneNia
{
    public partial interface IEncryption
    {
        message EncryptMessage(message message, CertificateType certificateType);
        DecryptMessageRS DecrytMessage(DecryptMessageRQ decryptMessageWS);
        bool DecrytFile(string cmsFileName, string decryptedFileFileName);

        /// <summary>
        /// The nullable return means callers must handle a null list.
        /// </summary>
        List<X509Certificate2>? LoadSperrliste(string[] sperrlisteUrls);
    }
}
