using System;
using System.Xml.Serialization;

namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Allgemeine Entsprechung der Entität "Report"
    /// </summary>
    [Serializable]
    public class eXTraReport
    {
        /// <summary>
        /// <para>Code des ersten Report-Flags (API XML Object "Code")</para>
        /// </summary>
        [XmlIgnore]
        public string Code
        {
            // Only the first flag's code is exposed; further flags stay reachable through
            // ReportFlags. With no flags, or a null array, the result is an empty string, never
            // null.
            get
            {
                if (ReportFlags == null || ReportFlags.Length < 1)
                {
                    return string.Empty;
                }

                // Index 0 is the first Flag element in document order, since XmlSerializer fills
                // the array in reading order.
                return ReportFlags[0].Code;
            }
        }


        /// <summary>
        /// <para>Höchste Wertigkeit der Meldungen (API XML Object "highestWeight")</para>
        /// </summary>
        [XmlAttribute("highestWeight")]
        public string HighestWeight { get; set; }

        /// <summary>
        /// <para>Die Report-Flag Einträge (API XML Object "Flag")</para>
        /// </summary>
        [XmlElement(Namespace = @"http://www.extra-standard.de/namespace/components/1",ElementName = "Flag")]
        public eXTraReportFlag[] ReportFlags { get; set; }
    }
}
