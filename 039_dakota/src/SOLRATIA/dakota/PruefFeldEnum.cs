namespace SOLRATIA.dakota
{
    /// <summary>
    /// Enthält alle für die Prüfung der Firmendaten nötigen Prüffelder.
    /// </summary>
    public enum PruefFeldFirmaEnum
    {
        /// <summary>
        /// Das Prüffeld ist unbekannt
        /// </summary>
        Unbekannt,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Institution
        /// </summary>
        Institution,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Strasse
        /// </summary>
        Strasse,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Hausnummer
        /// </summary>
        HausNummer,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Land
        /// </summary>
        Land,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Postleitzahl
        /// </summary>
        Postleitzahl,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Ort
        /// </summary>
        Ort,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Telefon
        /// </summary>
        Telefon,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für Telefax
        /// </summary>
        Telefax
    }

    /// <summary>
    /// Enthält alle für die Prüfung der Ansprechpartnerdaten nötigen Prüffelder.
    /// </summary>
    public enum PruefFeldAnsprechPartnerEnum
    {
        /// <summary>
        /// Das Prüffeld ist unbekannt
        /// </summary>
        Unbekannt,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für AnredeAnsprechPartner
        /// </summary>
        AnredeAnsprechPartner,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für VornameAnsprechPartner
        /// </summary>
        VornameAnsprechPartner,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für NachnameAnsprechPartner
        /// </summary>
        NachnameAnsprechPartner,
        /// <summary>
        /// Prüffeld enthält einen ungültigen Wert für EmailAdresse
        /// </summary>
        EmailAdresse,
    }
}
