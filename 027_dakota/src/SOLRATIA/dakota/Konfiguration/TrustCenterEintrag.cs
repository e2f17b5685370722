using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota.Konfiguration
{


    /// <summary>
    /// Daten für Eintrag für einen TrustCenter mit der benutzten Verschlüsselung und dem TC_Namen in der Datei TrustCenter.ini.
    /// </summary>
    public class TrustCenterEintrag
    {

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="verschluesselungsart">Wodurch wird TC dargestellt.</param>
        /// <param name="trustCenterName"></param>
        public TrustCenterEintrag(EncryptionType verschluesselungsart, string trustCenterName)
        {
            // Both values are fixed at construction; only TrustCenterNameFuerZertifizierungAntrag
            // can be changed afterwards.
            this.Verschluesselungsart = verschluesselungsart;
            // The name is stored as given, without a null or empty check.
            this.TrustCenterName = trustCenterName;
        }

        /// <summary>
        /// TC-Zertifikat, Ra ID , ZK
        /// </summary>
        public EncryptionType Verschluesselungsart { get; }

        /// <summary>
        /// TC_Name in der Trustcenter.ini Datei.
        /// </summary>
        public string TrustCenterName { get; }

        /// <summary>
        /// Benutze TrustCenterName in Zertifizierung_Antrag
        /// </summary>
        public bool TrustCenterNameFuerZertifizierungAntrag { get; set; }

    }
}
