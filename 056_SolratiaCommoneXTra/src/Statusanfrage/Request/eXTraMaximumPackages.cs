using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra.Statusanfrage.Request
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "MaximumPackages"
    /// </summary>
    [Serializable]
    public class eXTraMaximumPackages
    {
        /// <summary>
        /// <para>Enthält die Maximale Anzahl von Paketen in der abfrage</para>
        /// </summary>
        [XmlElement(ElementName = "MaximumPackages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public string Value { get; set; }
    }
}
