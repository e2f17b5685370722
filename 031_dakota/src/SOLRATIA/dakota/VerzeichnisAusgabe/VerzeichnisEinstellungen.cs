namespace SOLRATIA.dakota.VerzeichnisAusgabe
{
    /// <summary>
    /// Settings for the output folder. One instance can be cloned and given to several copy runs.
    /// </summary>
    [System.Serializable]
    public class VerzeichnisEinstellungen : System.ICloneable
    {
        /// <summary>
        /// Das Zielverzeichnis in welchem ein Unterverzeichnis vorhanden sein soll, wenn noch nicht muss das Verzeichnis angelegt werden,
        /// in ein solche Unterverzeichnis soll dann die zu kopierende Datei gelegt werden
        /// </summary>
        public string AusgabeVerzeichnis { get; set; } = string.Empty;

        /// <summary>
        /// Gibt das geklonte Objekt zurück
        /// </summary>
        /// <returns>Das geklonte Objekt</returns>
        public object Clone()
        {
            // This is a shallow copy. Strings are immutable, so the clone and the original cannot
            // change each other.
            return this.MemberwiseClone();
        }
    }
}
