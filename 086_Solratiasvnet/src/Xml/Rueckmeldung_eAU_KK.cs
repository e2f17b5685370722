/*
 * A single eAU response entry as listed in Verfahren.eAURueckmeldungen, combining Steuerungsdaten,
 * BnrVerursacher, a contact and AngabenPerson.
 */
namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class Rueckmeldung_eAU_KK
    {

        public Steuerungsdaten Steuerungsdaten { get; set; }

        public string BnrVerursacher { get; set; }

        public Ansprechpartner Ansprechpartner { get; set; }

        public AngabenPerson AngabenPerson { get; set; }
    }

    /// <summary>
    /// Contact name, phone, fax, mail and postal address, all kept as unvalidated strings.
    /// </summary>
    [System.Serializable()]
    public class Ansprechpartner
    {
        public string Geschlecht { get; set; }

        public string Name { get; set; }

        public string Telefon { get; set; }

        public string Fax { get; set; }

        public string E_Mail { get; set; }
        public string Name_1 { get; set; }
        public string Name_2 { get; set; }
        public string Name_3 { get; set; }
        public string Plz { get; set; }
        public string Ort { get; set; }
        public string Strasse { get; set; }
        public string Hausnummer { get; set; }
    }
}
