/*
 * Control data used by Ablehnung, Bewilligung and Rueckmeldung_eAU_KK. All ten values, including
 * the date, are kept as unparsed strings and are null until assigned.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [System.Serializable()]
    public class Steuerungsdaten
    {

        public string Absendernummer { get; set; }

        public string Empfaengernummer { get; set; }

        public string DatumErstellung { get; set; }

        public string DatensatzId { get; set; }

        public string VorgangsId { get; set; }

        public string Stornokennzeichen { get; set; }

        public string ProduktId { get; set; }

        public string ModulId { get; set; }

        public string AktenzeichenVerursacher { get; set; }

        public string DatensatzIdUrsprungsMeldung { get; set; }

    }
}
