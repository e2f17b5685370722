/*
 * Header element of an SVTOAG message; it only wraps the Vorlaufsatz.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class SendungHeaderAgToSv
    {
        [XmlElement("Vorlaufsatz")]
        public Vorlaufsatz Vorlaufsatz { get; set; }
    }
}
