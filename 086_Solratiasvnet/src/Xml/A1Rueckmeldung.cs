/*
 * Plain data model for an A1 response: a list of rejections and a list of approvals. Each carries
 * Steuerungsdaten, the person, and employer or self-employed details. None of the classes holds
 * logic or initialises its members, so every nested object and list stays null until assigned, and
 * readers must check each level. AngabenPerson and Steuerungsdaten are also used by other response
 * types in this namespace.
 */
using System.Collections.Generic;

namespace Solratia.svnet.Xml
{
    [System.Serializable()]
    public class A1Rueckmeldung
    {
        public List<Ablehnung> Ablehnung { get; set; }

        public List<Bewilligung> Bewilligung { get; set; }
    }

    /// <summary>
    /// Rejection: the reasons sit in GruendeAblehnungA1, plus separate plain strings for the
    /// Absender and Zahlstellen numbers; PDFs come as a list of strings.
    /// </summary>
    [System.Serializable()]
    public class Ablehnung
    {

        public Steuerungsdaten Steuerungsdaten { get; set; }

        public AngabenPerson AngabenPerson { get; set; }

        public AngabenArbeitgeber AngabenArbeitgeber { get; set; }

        public AngabenSelbststaendige AngabenSelbststaendige { get; set; }

        public GruendeAblehnungA1 GruendeAblehnungA1 { get; set; }

        public string GruendeAblehnungAbsenderNummer { get; set; }

        public string GruendeAblehnungZahlstellenNummer { get; set; }

        public List<string> BescheinigungPdf { get; set; }
    }

    [System.Serializable()]
    public class AngabenArbeitgeber
    {

        public string DatensatzIdUrsprungsMeldung { get; set; }

        public string AktenzeichenVerursacherUrsprungsmeldung { get; set; }

        public string BnrVerursacher { get; set; }
    }

    [System.Serializable()]
    public class AngabenSelbststaendige
    {

        public string DatensatzIdUrsprungsMeldung { get; set; }

        public string AktenzeichenVerursacherUrsprungsmeldung { get; set; }
    }

    [System.Serializable()]
    public class GruendeAblehnungA1
    {

        public string Ablehnungsgrund { get; set; }

        public string Fehlertext { get; set; }

        public string Hinweistext { get; set; }
    }

    /// <summary>
    /// Also used by Rueckmeldung_eAU_KK; AngabenAu nests StationaererAufenthalt and
    /// Bescheinigungsart.
    /// </summary>
    [System.Serializable()]
    public class AngabenPerson
    {

        public GrundangabeName GrundangabeName { get; set; }
        public string VersicherungsNummer { get; set; }

        public AngabenAu AngabenAu { get; set; }
    }
    [System.Serializable()]
    public class GrundangabeName
    {
        public string Geschlecht { get; set; }
        public string Vorname { get; set; }
        public string FamilienName { get; set; }
        public string VorsatzWort { get; set; }
        public string NamensZusatz { get; set; }
        public string NamensTitel { get; set; }
    }

    /// <summary>
    /// All dates and flags are kept as raw strings; no parsing or validation happens here.
    /// </summary>
    [System.Serializable()]
    public class AngabenAu
    {

        public string AuAbAg { get; set; }

        public string AuSeit { get; set; }

        public string AuVoraussichtlichBis { get; set; }

        public string AuFestgestelltAm { get; set; }

        public string KennzeichenAktuelleAu { get; set; }

        public string Arbeitsunfall { get; set; }

        public string DArztZugewiesen { get; set; }

        public string SonstigerUnfall { get; set; }

        public StationaererAufenthalt StationaererAufenthalt { get; set; }

        public Bescheinigungsart Bescheinigungsart { get; set; }
    }

    [System.Serializable()]
    public class StationaererAufenthalt
    {
        public string Aufnahmetag { get; set; }

        public string VoraussichtlicheDauer { get; set; }
    }

    [System.Serializable()]
    public class Bescheinigungsart
    {
        public string Erstbescheinigung { get; set; }

        public string Folgebescheinigung { get; set; }
    }

    /// <summary>
    /// Approval: unlike Ablehnung, the Absender and Zahlstellen numbers are BewilligungNummer
    /// objects. Each has its own employer data and a single PDF string, alongside the list-valued
    /// BescheinigungPdf.
    /// </summary>
    [System.Serializable()]
    public class Bewilligung
    {

        public Steuerungsdaten Steuerungsdaten { get; set; }

        public AngabenPerson AngabenPerson { get; set; }

        public AngabenArbeitgeber AngabenArbeitgeber { get; set; }

        public AngabenSelbststaendige AngabenSelbststaendige { get; set; }

        public BewilligungNummer BewilligungAbsendernummer { get; set; }

        public BewilligungNummer BewilligungZahlstellennummer { get; set; }

        public string Hinweistext { get; set; }

        public List<string> BescheinigungPdf { get; set; }
    }

    [System.Serializable()]
    public class BewilligungNummer
    {
        public AngabenArbeitgeber AngabenArbeitgeber { get; set; }

        public string BescheinigungPdf { get; set; }
    }
}
