namespace SOLRATIA.Crypt.CertStore.KeyList
{
    /// <summary>
    /// Names shared between the provider and the folder layout it writes to.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The name (also identifier) of the certificate store
        /// </summary>
        public const string KeyListCertStoreName = "KeyList";

        /// <summary>
        /// Name of the sub folder in the working directory containing the certificates
        /// </summary>
        public const string CertFilesSubDirectory = "Certificates";
    }
}
