namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse enthält die Einstellungen, wie ver- und enschlüsselt werden soll
    /// </summary>
    public class DeEncryptSettings
    {
        /// <summary>
        /// der Ordner wo die Verschlüsselung den temporären Ordner findet
        /// </summary>
        public string TempDirectory { get; set; }

        /// <summary>
        /// der Ordner der Zertifikate
        /// </summary>
        public string CertificateDirectory { get; set; }

        /// <summary>
        /// der Unterzeichner
        /// </summary>
        public string Signer { get; set; }

        /// <summary>
        /// das Kennwort plus encoding
        /// </summary>
        public StringEncoding Password { get; set; }

        /// <summary>
        /// die vergebene DateUid
        /// </summary>
        public string DataUid { get; set; }
    }
}
