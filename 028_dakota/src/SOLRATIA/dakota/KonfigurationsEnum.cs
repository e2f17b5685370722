namespace Solratia.dakota
{
    /// <summary>
    /// gibt die aktuelle Konfiguration der client software an
    /// </summary>
    public enum KonfigurationsEnum
    {
        /// <summary>
        /// Es exisitert keine Datei, die die Konfiguration angibt (= leere <see cref="DakotaKonfiguration"/>
        /// </summary>
        KeinDateiVorhanden,
        /// <summary>
        /// Es ist kein Zertifikat angegeben.
        /// </summary>
        Unkonfiguriert,
        /// <summary>
        /// Ein Zertifizierungssantrag ist gestellt und wartet auf Antwort.
        /// </summary>
        ZertifikatBeantragt,
        /// <summary>
        /// Die Zertifizierungsantwort wurde eingelesen und konvertert (=dakotaclient voll konfiguriert)
        /// </summary>
        ZertifizierungsAntwortEingelesen,
    };
}
