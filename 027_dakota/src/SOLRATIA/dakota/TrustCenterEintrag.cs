using Solratia.dakota.Crypt;

namespace Solratia.dakota
{
    /// <summary>
    /// Eintrag eines TrustCenter in der Trust.cfg
    /// </summary>
    public class TrustCenterEintrag
    {
        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        /// <param name="verschluesselungsart">VerschlüsselungsArt</param>
        /// <param name="trustCenterName">Der TrustCenterName</param>
        public TrustCenterEintrag(EncryptionType verschluesselungsart, string trustCenterName)
        {
            // Both values are fixed at construction. Only the flag for the certification request
            // can be changed later.
            Verschluesselungsart = verschluesselungsart;
            TrustCenterName = trustCenterName;
        }

        /// <summary>
        /// Gibt an ob es sich um einen TrustCenterNamen für Verschlüsselungsart.pse oder eine.zert handelt
        /// </summary>
        public EncryptionType Verschluesselungsart { get; }

        /// <summary>
        /// Der TrustCenterName
        /// </summary>
        public string TrustCenterName { get; }

        /// <summary>
        /// Gibt an, ob später für das ErzeugeZertifizierungsAntrag.xml dieser Name verwendet werden soll.
        /// </summary>
        public bool TrustCenterNameFuerZertifizierungAntrag { get; set; }
    }
}
