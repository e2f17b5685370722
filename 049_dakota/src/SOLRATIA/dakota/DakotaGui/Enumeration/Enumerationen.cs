/*
 * Enumerations for the GUI: the menu entries, the editing state of a form, and the ordered steps
 * of the certificate request.
 */
namespace SOLRATIA.dakota.DakotaGui.Enumeration;

public enum MenueSelection
{
    /// <summary>
    /// Unbekannt is the first member, so it has the value 0 and is what an uninitialised
    /// MenueSelection holds.
    /// </summary>
    Unbekannt,
    Startseite,
    Stammdaten,
    Journal,
    ZertifikateAnzeigen,
    Hilfe,
    DatenVerarbeiten,
    KurzprotokollAnzeigen,
    Beenden,
    Statusabfrage,
    ProgrammInformation,
    SicherungErstellen,
    SicherungImportieren,
    VersandArtAendern,
    AnnahmeStellenAnzeigen,
    EinstellungenUebersicht,
    Einstellungen,
    AnnahmeStellenEinlesen,
    AnnahmeStellenHinzufuegen,
    VersicherungsNummernAnzeigen,
    RueckmeldungeAnzeigen,
    ZertifikatBeantragen,
    ErgebnisdateienAnzeigen,
    LoeschauftraegeAnzeigen,
    SendearchivAnzeigen
}

internal enum FormularStatus
{
    InBearbeitung = 0,
    Ok = 1
}
public enum RequestSection
{
    /// <summary>
    /// Each step has an explicit number from 0 to 15, so its numeric value does not change if the
    /// members are reordered.
    /// </summary>
    Intro = 0,
    VersandArtAuswaehlen = 1,
    VersandArtKonfigurieren = 2,
    ErsatzVerfahrenKonfigurieren = 3,
    RegistrierungPortal = 4,
    RegistrierungVorgang = 5,
    Firma = 6,
    AnsprechPartner = 7,
    Kennwort = 8,
    ZusammenFassung = 9,
    Schluessel = 10,
    OstcVersenden = 11,
    VersandErfolgreich = 12,
    Sicherung = 13,
    OstcBestaetigen = 14,
    Fertig = 15
}
