/*
 * Maps the processing result of a message body: a response ID, an optional forwarding confirmation
 * and optional error reports in three groups. SVTOAG reads DateifolgenummerOriginal from the
 * confirmation and counts the error codes under Datensatzabweisung.
 */
using System;
using Solratia.svnet.Xml;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class Fehlermeldungen
    {
        [XmlElement("Parser_Fehler")]
        public ParserFehler ParserFehler { get; set; }

        [XmlElement("Datensatzabweisung")]
        public Datensatzabweisung Datensatzabweisung { get; set; }

        [XmlElement("Dateifehler")]
        public Dateifehler Dateifehler { get; set; }
    }

    [Serializable]
    public class WeiterleitungsBestaetigung
    {
        [XmlElement("Dateifolgenummer_Original")]
        public string DateifolgenummerOriginal { get; set; }
    }

    [Serializable]
    public class Verarbeitungsergebnis
    {
        [XmlElement("Response_ID")]
        public string ResponseID { get; set; }

        [XmlElement("Weiterleitungsbestaetigung")]
        public WeiterleitungsBestaetigung WeiterleitungsBestaetigung { get; set; }

        [XmlElement("Fehlermeldungen")]
        public Fehlermeldungen Fehlermeldungen { get; set; }
    }
}
