/*
 * Holds the procedure-specific part of a message body. Each property is bound to its own
 * namespace, so only an element matching both name and namespace fills it, and absent ones stay
 * null.
 */
using System;
using Solratia.svnet.Xml;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class Verfahren
    {
        [XmlElement("Rueckmeldungen_Nummernvergabe", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/Steuerungssatz_Nummernvergabe")]
        public RueckmeldungenNummernvergabe RueckmeldungenNummernvergabe { get; set; }

        [XmlElement("Rueckmeldungen", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/Steuerungssatz_A1")]
        public A1Rueckmeldung A1Rueckmeldung { get; set; }

        [XmlElement(ElementName = "Rvbea_RVTOAG", Namespace = "http://www.rvbea.de/XMLSchema/Steuerungssatz_RVBEA")]
        public Rvbea_RVTOAG Rvbea_RVTOAG { get; set; }
    }
}
