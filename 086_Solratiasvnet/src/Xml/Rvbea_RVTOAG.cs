/*
 * Data model for a Rvbea_RVTOAG response, with a DXAR part and a Werteliste. DXAR has its own
 * Steuerungsdaten, a list of year/month pairs and a list of EbWert strings. Werteliste_AG and
 * WertelisteGruppe create their metadata and lists in the constructor, so these are non-null after
 * construction. The DXAR members and WertelisteGruppeDatensatz.Werte stay null until assigned.
 */
using System.Collections.Generic;

namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class Rvbea_RVTOAG
    {

        public DXAR DXAR { get; set; }

        public Werteliste_AG Werteliste { get; set; }
    }

    [System.Serializable()]
    public class DXAR
    {

        public DxarSteuerungsdaten Steuerungsdaten { get; set; }

        public List<DxarJahrMonat> JahrMonat { get; set; }

        public List<string> EbWert { get; set; }
    }

    /// <summary>
    /// Differs from the shared Steuerungsdaten: it adds VersicherungsNummer, AnforderungsGrund and
    /// VersionAnforderung and has no Empfaengernummer.
    /// </summary>
    [System.Serializable()]
    public class DxarSteuerungsdaten
    {

        public string DatensatzId { get; set; }

        public string Absendernummer { get; set; }

        public string VerursacherNummer { get; set; }

        public string BezugDatensatzId { get; set; }

        public string VersicherungsNummer { get; set; }

        public string AktenzeichenVerursacher { get; set; }

        public string AnforderungsGrund { get; set; }

        public string VersionAnforderung { get; set; }
    }

    [System.Serializable()]
    public class DxarJahrMonat
    {

        public string Jahr { get; set; }

        public string Monat { get; set; }
    }

    public class Werteliste_AG
    {
        public Werteliste_AG()
        {
            Metadaten = new WertelisteMetadaten();
            GruppenListe = new List<WertelisteGruppe>();
        }

        public WertelisteMetadaten Metadaten { get; set; }
        public List<WertelisteGruppe> GruppenListe { get; set; }
    }

    public class WertelisteMetadaten
    {
        public string Datentyp { get; set; }
        public string Datentyp_Version { get; set; }
        public string Ds_Id { get; set; }
        public string Datum_Weiterleitung { get; set; }
        public string Bezugs_Id { get; set; }
        public string Azvu_Ursprungsmeldung { get; set; }
        public string Datum_Erstellung_Ursprungsmeldung { get; set; }
        public string Vsnr { get; set; }
        public string Bbnrvu { get; set; }
    }

    public class WertelisteGruppe
    {
        public WertelisteGruppe()
        {
            Datensaetze = new List<WertelisteGruppeDatensatz>();
        }

        public List<WertelisteGruppeDatensatz> Datensaetze { get; set; }
    }

    /// <summary>
    /// Werte maps names to raw string values for one record; the caller must create the dictionary.
    /// </summary>
    public class WertelisteGruppeDatensatz
    {
        public Dictionary<string, string> Werte { get; set; }
    }
}
