namespace Solratia.dakota.Enumeration
{
    /// <summary>
    /// Enumeration für die Schritte in einem Zertifizierungsantrag.
    /// </summary>
    public enum AntragsFormularEnum
    {
        /// <summary>
        /// Einführung
        /// </summary>
        Intro,
        /// <summary>
        /// Art der Versandart auswählen
        /// </summary>
        VersandArtAuswaehlen,
        /// <summary>
        /// Die auswählbaren Versandarten konfigurieren
        /// </summary>
        VersandArtKonfigurieren,
        /// <summary>
        /// das "Ersatz" Verfahren konfigurieren
        /// </summary>
        ErsatzVerfahrenKonfigurieren,
        /// <summary>
        /// Firmendaten
        /// </summary>
        Firma,
        /// <summary>
        /// Ansprechpartnerdaten
        /// </summary>
        AnsprechPartner,
        /// <summary>
        /// Kennwörter
        /// </summary>
        Kennwort,
        /// <summary>
        /// Zusammenfassung der Eingaben
        /// </summary>
        ZusammenFassung,
        /// <summary>
        /// Schlüssel erzeugen
        /// </summary>
        Schluessel,
        /// <summary>
        /// Zertifikatanfrage verschicken
        /// </summary>
        OstcVersenden,
        /// <summary>
        /// Versand erfolgreich
        /// </summary>
        VersandErfolgreich,
        /// <summary>
        /// Sicherung erfolgreich
        /// </summary>
        Sicherung,
        /// <summary>
        /// Zertifizierungsanfrage  erfolgreich bestätigen
        /// </summary>
        OstcBestaetigen,
        /// <summary>
        /// Fertig
        /// </summary>
        Fertig
    }
}
