/*
 * Message body with procedure-specific content and the processing result, from which SVTOAG reads
 * its sequence number and error count.
 */
using System;
using Solratia.svnet.Xml;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class SendungsBody
    {
        [XmlElement("Verfahren")]
        public Verfahren Verfahren { get; set; }

        [XmlElement("Verarbeitungsergebnis")]
        public Verarbeitungsergebnis Verarbeitungsergebnis { get; set; }
    }
}
