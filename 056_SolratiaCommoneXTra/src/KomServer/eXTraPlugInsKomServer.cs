namespace Solratia.Common.eXTra.KomServer
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Enthält Sender und Empfänger-PlugIns.
    /// </summary>
    [Serializable]
    public class eXTraPlugInsKomServer
    {
        /// <summary>Beschreibung siehe eXTra-Standard</summary>
        [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraContacts Contacts { get; set; }

        /// <summary>Beschreibung siehe eXTra-Standard</summary>
        [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
        public eXTraDataTransformsKomServer DataTransforms { get; set; }
    }
}
