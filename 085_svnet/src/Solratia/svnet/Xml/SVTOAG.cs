/*
 * Root of an SVTOAG message as read by XmlSerializer, holding a header and a body. The four extra
 * properties are marked XmlIgnore and computed from the parsed tree. Each walks the nested objects
 * with null-conditional access, so a missing element at any level yields an empty string or zero
 * instead of an exception.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Solratia.svnet.Xml
{
    [Serializable, XmlRoot("SVTOAG", Namespace = "http://www.gkv-datenaustausch.de/XMLSchema/SV_Header_SVTOAG/1.0")]
    public class SVTOAG
    {
        [XmlElement("SendungsHeaderSVTOAG")]
        public SendungHeaderAgToSv Header { get; set; }

        [XmlElement("Sendungs_Body")]
        public SendungsBody Body { get; set; }

        [XmlIgnore]
        public string DateifolgeNrDav
        {
            get
            {
                // An empty value is treated like a missing one, so callers only need to test for
                // string.Empty.
                if (!string.IsNullOrEmpty(Header?.Vorlaufsatz?.Dateifolgenummer))
                {
                    return Header.Vorlaufsatz.Dateifolgenummer;
                }

                return string.Empty;
            }
        }

        [XmlIgnore]
        public string DateifolgeNrAg
        {
            get
            {
                if (!string.IsNullOrEmpty(Body?.Verarbeitungsergebnis?.WeiterleitungsBestaetigung?.DateifolgenummerOriginal))
                {
                    return Body.Verarbeitungsergebnis.WeiterleitungsBestaetigung.DateifolgenummerOriginal;
                }

                return string.Empty;
            }
        }

        [XmlIgnore]
        public string BbnrAbsender
        {
            get
            {
                if (!string.IsNullOrEmpty(Header?.Vorlaufsatz?.AbsenderBnr))
                {
                    return Header.Vorlaufsatz.AbsenderBnr;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Total count of error codes across all Kernpruefung entries of the record rejection.
        /// </summary>
        [XmlIgnore]
        public int DBFECnt
        {
            get
            {
                int anzDBFE = 0;
                if (Body?.Verarbeitungsergebnis?.Fehlermeldungen?.Datensatzabweisung?.Kernpruefung != null)
                {
                    foreach (Kernpruefung kernpruefung in Body.Verarbeitungsergebnis.Fehlermeldungen.Datensatzabweisung.Kernpruefung)
                    {
                        // Null entries and entries with a null or empty code list add nothing;
                        // entries with 3 codes and with no codes give a total of 3.
                        if (kernpruefung?.Fehlercodes?.Count > 0)
                        {
                            anzDBFE = anzDBFE + kernpruefung.Fehlercodes.Count;
                        }
                    }
                }

                return anzDBFE;
            }
        }
    }
}
