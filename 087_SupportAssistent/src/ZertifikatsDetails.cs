/*
 * Defines the directory and certificate records listed inside each Installation of the report,
 * mapped for XmlSerializer the same way as the other report classes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SupportAssistent
{
    /// <summary>
    /// Existiert and LaufwerksTyp are value-type attributes, so they are written even for a
    /// directory that was not found.
    /// </summary>
    public class Verzeichnis
    {
        [XmlAttribute("Bezeichnung")]
        public string Bezeichnung { get; set; }

        [XmlArray("Dateien")]
        [XmlArrayItem("Datei")]
        public List<Datei> Dateien { get; set; }

        [XmlAttribute("Existiert")]
        public bool Existiert { get; set; }

        [XmlAttribute("LaufwerksTyp")]
        public System.IO.DriveType LaufwerksTyp { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }

    public class Zertifikat
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("Konfiguriert")]
        public bool Konfiguriert { get; set; }

        [XmlAttribute("LizenzNummer")]
        public string LizenzNummer { get; set; }

        [XmlAttribute("Verzeichnis")]
        public string Verzeichnis { get; set; }

        /// <summary>
        /// Both validity dates are always written; unset ones appear as 0001-01-01T00:00:00.
        /// </summary>
        [XmlAttribute("GueltigBis")]
        public DateTime ZertifikatGueltigBis { get; set; }

        [XmlAttribute("GueltigVon")]
        public DateTime ZertifikatGueltigVon { get; set; }

        /// <summary>
        /// XmlSerializer must be able to map SOLRATIA.dakota.Crypt.ZertifikatsDetails too;
        /// otherwise creating the serializer for the root type fails.
        /// </summary>
        [XmlArray("ZertifikatsSpeicher")]
        [XmlArrayItem("Zertifikat")]
        public List<SOLRATIA.dakota.Crypt.ZertifikatsDetails> ZertifikatsSpeicher { get; set; }

        [XmlAttribute("ZertifikatsSpeicherInformation")]
        public string ZertifikatsSpeicherInformation { get; set; }

        [XmlArray("Dateien")]
        [XmlArrayItem("Datei")]
        public List<Datei> Dateien { get; set; }
    }
}
