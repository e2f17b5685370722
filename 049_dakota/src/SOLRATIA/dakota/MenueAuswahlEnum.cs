namespace Solratia.dakota
{
    /// <summary>
    /// Auswahlenumeration um eine Menüauswahl für den Menüpunkt "Datenverarbeiten" auszuführen.
    /// </summary>
    public enum MenueAuswahlEnum
    {
        /// <summary>
        ///  Es wurde keine bzw eine unbekannte Eigabe getätigt.
        /// </summary>
        Unbekannt = 0,
        /// <summary>
        /// Startseite wurde ausgewählt.
        /// </summary>
        Startseite=1,
        /// <summary>
        /// Stammdaten wurde ausgewählt.
        /// </summary>
        Stammdaten = 2,
        /// <summary>
        /// Journal wurde ausgewählt.
        /// </summary>
        Journal = 3,
        /// <summary>
        /// Zertifikate anzeigen wurde ausgewählt.
        /// </summary>
        ZertifikateAnzeigen = 4,
        /// <summary>
        /// Hilfe wurde ausgewählt.
        /// </summary>
        Hilfe = 5,
        /// <summary>
        /// DatenVerarbeiten wurde ausgewählt.
        /// </summary>
        DatenVerarbeiten = 6,
        /// <summary>
        /// Kurzprotokoll anzeigen wurde ausgewählt.
        /// </summary>
        KurzprotokollAnzeigen = 7,
        /// <summary>
        /// Beenden wurde ausgewählt.
        /// </summary>
        Beenden = 8,
        /// <summary>
        /// Statusabfrage wurde ausgewählt.
        /// </summary>
        Statusabfrage = 9,
        /// <summary>
        /// Programminformationen wurden ausgewählt.
        /// </summary>
        ProgrammInformation = 10,
        /// <summary>
        /// Datensicherung erstellen wurde ausgewählt.
        /// </summary>
        SicherungErstellen = 11,
        /// <summary>
        /// Datensicherung importieren wurde ausgewählt.
        /// </summary>
        SicherungImportieren = 12,
        /// <summary>
        /// Versandart ändern wurde ausgewählt.
        /// </summary>
        VersandArtAendern = 13,

        /// <summary>
        /// Annahmestellen anzeigen wurde ausgewählt.
        /// </summary>
        AnnahmeStellenAnzeigen = 14,
        /// <summary>
        /// Einstellungen Übersicht wurde ausgewählt.
        /// </summary>
        EinstellungenUebersicht = 15,
        /// <summary>
        /// Einstellungen wurde ausgewählt.
        /// </summary>
        Einstellungen = 16,
        /// <summary>
        /// Annahmestellen einlesen wurde ausgewählt.
        /// </summary>
        AnnahmeStellenEinlesen = 17,
        /// <summary>
        /// Annahmestelle hinzufügen wurde ausgewählt.
        /// </summary>
        AnnahmeStellenHinzufuegen = 18,
        /// <summary>
        /// Versicherungsnummern anzeigen wurde ausgewählt.
        /// </summary>
        VersicherungsNummernAnzeigen = 19,
        /// <summary>
        /// Rückmeldungen anzeigen wurde ausgewählt.
        /// </summary>
        RueckmeldungeAnzeigen = 20,

        /// <summary>
        /// Zertifikat beantragen wurde ausgewählt.
        /// </summary>
        ZertifikatBeantragen = 21,

        /// <summary>
        /// Ergebnisdateien anzeigen wurde ausgewählt.
        /// </summary>
        ErgebnisdateienAnzeigen= 22,

        /// <summary>
        /// Löschaufträge anzeigen wurde ausgewählt.
        /// </summary>
        LoeschauftraegeAnzeigen = 23,

        /// <summary>
        /// Sendearchiv anzeigen wurde ausgewählt.
        /// </summary>
        SendearchivAnzeigen = 24
    }
}
