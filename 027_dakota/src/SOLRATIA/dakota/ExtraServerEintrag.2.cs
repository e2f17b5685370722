namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse für die Einstellungen der Extra-Server.
    /// </summary>
    public class ExtraServerEintrag
    {
        /// <summary>
        /// Gets or sets Definition, welcher Server eingestellt wird.
        /// </summary>
        public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }

        /// <summary>
        /// Gets or sets Timeout
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets QuittiereAutomatisch
        /// </summary>
        public bool QuittiereAutomatisch { get; set; }

        /// <summary>
        /// Gets or sets MaximaleAnzahlAbzurufenderPackages
        /// </summary>
        public int MaximaleAnzahlAbzurufenderPackages { get; set; }
    }
}
