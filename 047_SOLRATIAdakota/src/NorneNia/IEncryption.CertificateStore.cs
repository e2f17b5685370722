/*
 * Declares, as part of a partial interface, the certificate-store and file-encryption operations:
 * creating certificate requests and private key files, importing replies, key files and
 * certificates, reading certificate details and status by id or serial, and encrypting, decrypting
 * and inspecting files. Most methods take the secure directory path as their first argument. Most
 * report failure through an out string err, and passwords are passed as SecureString.
 */
using SOLRATIA.Crypt.Api;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.SolratiaFunctions;
using System.Collections.Generic;
using System.Security;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;

namespace SOLRATIA.dakota.NorneNia
{
    public partial interface IEncryption
    {
        string ElektronischeUnterschrift { get; }
        EncryptionType EncryptionType { get; }
        string EncryptionTypeExtra { get; }
        string Verschluesselungsart { get; }

        /// <summary>
        /// Key length defaults to 4096 and the signature algorithm name to "RSAESPSS"; the bool
        /// result and err carry success, and the generated request comes back through certRequest.
        /// </summary>
        bool CreateCertRequest(string securePath, string identifier, string organisation, string responsiblePerson, SecureString password, out string err, out CertificateRequest certRequest, int keyLength = 4096, string sigAlg = "RSAESPSS");
        bool CreatePrivateKeyFile(string securePath, string serial, string identifier, SecureString password, out string err);
        /// <summary>
        /// Returns nothing, so err is the only channel that reports a failure.
        /// </summary>
        void DeleteCertificate(string securePath, string serial, out string err);
        /// <summary>
        /// The target path comes before the source file here, while FileEncrypt takes source then
        /// target, so callers must not swap the two.
        /// </summary>
        bool FileDecrypt(string securePath, string fileDecrypted, string file, ICryptProtokollierung cryptProtokollierung, out string err);
        bool FileEncrypt(string securePath, string file, string fileEncrypted, string receiver, string signer, out string err);
        ZertifikatsDetails GetCertificateDetailsFromId(string securePath, string id, out string err);
        ZertifikatsDetails GetCertificateDetailsFromSerial(string securePath, string serial, out string err);
        CertificateStatus GetCertificateStatusFromId(string securePath, string id, out string err);
        CertificateStatus GetCertificateStatusFromSerial(string securePath, string serial, out string err);
        List<ZertifikatsDetails> GetCertificateStore(string securePath, out string err);
        string GetCertReqsPath(string securePath);
        string GetCertRplsPath(string securePath);
        string GetNameCertReqsPath();
        string GetNameCertRplsPath();
        string GetNameSecurePath();
        string GetSecurePath(string basePath);
        string GetSenderIdFromFile(string securePath, string fileEncrypted, out string err);
        string GetSerialNumberFromFile(string securePath, string fileEncrypted, out string err);
        bool ImportCertificateReply(string securePath, string identifier, string serialCertRequest, string path, SecureString password, out string err);
        bool ImportFideasHealthCertificate(string certificatePath, string identifier, string keyFile, string pathP12, SecureString password, string pathP7c, out string err);
        bool ImportKeyFile(string securePath, string keyFile, out string err);
        bool IsEncrypted(string securePath, string path, out string err);
    }
}
