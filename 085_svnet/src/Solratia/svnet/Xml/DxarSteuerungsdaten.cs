/*
 * Maps a control-data element to string properties for XmlSerializer. Every element is bound to
 * the same RVBEA base-types namespace, so an element with a matching name in another namespace is
 * not read and its property stays null. Values are kept as raw strings with no parsing or checks.
 */
using System;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class DxarSteuerungsdaten
    {
        /// <summary>
        /// The XML element names differ from the property names; renaming a property keeps the XML
        /// format, changing an element name or namespace does not.
        /// </summary>
        [XmlElement("Ds_Id", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string DatensatzId { get; set; }

        [XmlElement("Bbnras", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string Absendernummer { get; set; }

        [XmlElement("Bbnrvu", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string VerursacherNummer { get; set; }

        [XmlElement("Bezugs_Id", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string BezugDatensatzId { get; set; }

        [XmlElement("Vsnr", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string VersicherungsNummer { get; set; }

        [XmlElement("Azvu", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string AktenzeichenVerursacher { get; set; }

        [XmlElement("Anfgr", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string AnforderungsGrund { get; set; }

        [XmlElement("Anfgr_Vers", Namespace = "http://www.rvbea.de/XMLSchema/RVBEA_Basistypen_Complex_V1_0_0")]
        public string VersionAnforderung { get; set; }
    }
}
