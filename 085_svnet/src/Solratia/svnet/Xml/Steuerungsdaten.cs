/*
 * Maps a control record to string properties for XmlSerializer. Unlike DxarSteuerungsdaten, its
 * elements set no namespace of their own. The creation date and all IDs are kept as the raw text
 * sent, so their format is not checked here.
 */
using System;
using Solratia.svnet.Xml;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class Steuerungsdaten
    {
        [XmlElement("Absendernummer")]
        public string Absendernummer { get; set; }

        [XmlElement("Empfaengernummer")]
        public string Empfaengernummer { get; set; }

        [XmlElement("Datum_Erstellung")]
        public string DatumErstellung { get; set; }

        [XmlElement("Stornokennzeichen")]
        public string Stornokennzeichen { get; set; }

        [XmlElement("Prod_ID")]
        public string ProduktId { get; set; }

        [XmlElement("Mod_ID")]
        public string ModulId { get; set; }

        [XmlElement("Aktenzeichen_Verursacher")]
        public string AktenzeichenVerursacher { get; set; }

        [XmlElement("Datensatz_ID")]
        public string DatensatzId { get; set; }

        [XmlElement("Vorgangs_ID")]
        public string VorgangsId { get; set; }
    }
}
