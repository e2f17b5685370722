namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Dateitype der Konfigurationsdatei.
    /// </summary>
    public enum KonfigurationsTyp
    {
        /// <summary>
        /// Unbekannt is 0, the default value of the field when nothing was set.
        /// </summary>
        Unbekannt = 0,
        Ini = 1,
        Xml = 2
    }

}
