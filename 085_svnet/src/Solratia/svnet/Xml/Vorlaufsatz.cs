/*
 * Maps the lead record of the message header as raw strings; SVTOAG exposes AbsenderBnr and
 * Dateifolgenummer, returning an empty string when either is missing or empty.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class Vorlaufsatz
    {
        [XmlElement("Verfahrensmerkmal")]
        public string VerfahrensMerkmal { get; set; }

        [XmlElement("Absendernummer")]
        public string AbsenderBnr { get; set; }

        [XmlElement("Empfaengernummer")]
        public string EmpfaengerBnr { get; set; }

        [XmlElement("Datum_Erstellung")]
        public string Erstellungsdatum { get; set; }

        [XmlElement("Dateifolgenummer")]
        public string Dateifolgenummer { get; set; }
    }
}
