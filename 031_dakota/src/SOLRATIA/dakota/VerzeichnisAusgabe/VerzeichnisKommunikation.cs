namespace SOLRATIA.dakota.VerzeichnisAusgabe
{
    using System.Collections.Generic;

    /// <summary>
    /// Input for one copy run: the subfolder, the source files and the information file with its
    /// text.
    /// </summary>
    [System.Serializable]
    public class VerzeichnisKommunikation : System.ICloneable
    {
        /// <summary>
        /// Das Unterverzeichnis im Zielverzeichnis;
        /// wenn nicht vorhanden muss das Verzeichnis angelegt werden,
        /// in ein solche Unterverzeichnis soll dann die zu kopierende Datei gelegt werden
        /// </summary>
        public string UnterVerzeichnis { get; set; } = string.Empty;

        /// <summary>
        /// zu kopierende(n) Datei(en)
        /// </summary>
        public List<string> Dateien { get; set; } = new List<string>();

        /// <summary>
        /// der Text der in der Informationsdatei im Zielverzeichnis landet
        /// </summary>
        public string InformationsText { get; set; } = string.Empty;

        /// <summary>
        /// der Dateiname für die Informationsdatei im Zielverzeichnis
        /// </summary>
        public string InformationsDatei { get; set; } = string.Empty;

        /// <summary>
        /// Gibt das geklonte Objekt zurück
        /// </summary>
        /// <returns>Das geklonte Objekt</returns>
        public object Clone()
        {
            // This is a shallow copy. The clone and the original share the same Dateien list, so
            // adding or removing a file in one changes the other.
            return this.MemberwiseClone();
        }
    }
}
