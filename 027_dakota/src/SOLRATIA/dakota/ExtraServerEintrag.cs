namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse steht für einen eXTra-Server und seine einstellbaren Werte
    /// </summary>
    public class ExtraServerEintrag
    {
        /// <summary>
        /// Gibt den eXTra Server zurück bzw. setzt diesen
        /// </summary>
        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

        /// <summary>
        /// Gibt den Timeout des eXTra Servers zurück bzw. setzt diesen
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Gibt an, ob eine Quittungsabfrage automatisch durchgeführt wird bzw. setzt den Zustand
        /// </summary>
        public bool QuittiereAutomatisch { get; set; }

        /// <summary>
        /// Maximale Anzahl abzurufender Datenanlieferungen je Anfrage
        /// </summary>
        public int MaximaleAnzahlAbzurufenderPackages { get; set; } = 100;

        /// <summary>
        /// Maximale Größe abzurufender Datenanlieferungen je Anfrage
        /// </summary>
        public string MaximaleGroesseAbzurufenderPackages { get; set; } = "20M";
    }
}
