namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Abschnitte und Schlüssel der Zertifikatsverwaltung (Zertifikat.ini im Systemverzeichnis und
    /// Zert.ini im Verzeichnis des einzelnen Zertifikats).
    /// </summary>
    internal static class Constant
    {
        internal static class Section
        {
            internal const string ZERTIFIKAT = "ZERTIFIKAT";
            internal const string SECURE = "SECURE";
            internal const string INFO = "INFO";
        }

        internal static class Key
        {
            internal const string SELECTED = "SELECTED";
            internal const string STANDARD = "STANDARD";
            internal const string BEZEICHNUNG = "BEZEICHNUNG";
            internal const string QUESTION = "QUESTION";
            internal const string ANSWER = "ANSWER";
        }
    }
}
