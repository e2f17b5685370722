/*
 * Values are implicit and count from zero, so Unbekannt is 0, which is the value of an
 * uninitialized MenueSelection, and SendearchivAnzeigen is 24. Inserting or reordering members
 * renumbers every later entry.
 */
namespace Solratia.dakota
{
    public enum MenueSelection
    {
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
        SendearchivAnzeigen,
    }
}
