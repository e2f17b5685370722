using System.Xml.Serialization;

namespace Solratia.Common.Einstellungen
{
    /// <summary>
    /// Abbildung für Einstellungen mit Wertebereich.
    /// </summary>
    /// <typeparam name="T">Typisierung des Wertes</typeparam>
    public class RangeSetting<T>
    {
        /// <summary>
        /// Minimaler Wert
        /// </summary>
        [XmlAttribute("min")]
        public T Min { get; set; }

        /// <summary>
        /// Maximaler Wert
        /// </summary>
        [XmlAttribute("max")]
        public T Max { get; set; }

        /// <summary>
        /// Effektiver Wert
        /// </summary>
        [XmlText]
        public T Value { get; set; }
    }
}
