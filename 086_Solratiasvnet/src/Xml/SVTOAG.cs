/*
 * Root of one SV-to-AG transmission: a header with the Vorlaufsatz and a body with the procedure
 * data and the processing result. The extra read-only properties walk the optional chain with
 * null-conditional access. They return an empty string or zero instead of throwing when any level
 * is missing.
 */
using System;

namespace Solratia.svnet.Xml
{
    [System.Serializable()]
    public class SVTOAG
    {
        /// <summary>
        /// Sendungsheader
        /// </summary>
        public SendungHeaderAgToSv Header { get; set; }

        /// <summary>
        /// Sendungsbody
        /// </summary>
        public SendungsBody Body { get; set; }


        #region Addional Properties

        /// <summary>
        /// Dateifolgenummer aus dem Vorlaufsatz
        /// </summary>
        public string DateifolgeNrDav
        {
            // Empty rather than null when the header, the Vorlaufsatz or the number is missing, so
            // callers can compare the result without null checks.
            get
            {
                if (!string.IsNullOrEmpty(this.Header?.Vorlaufsatz?.Dateifolgenummer))
                {
                    return this.Header.Vorlaufsatz.Dateifolgenummer;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Dateifolgenummer aus dem Body
        /// </summary>
        public string DateifolgeNrAg
        {
            // Reads the original file sequence number from the forwarding confirmation; empty if
            // any level is absent.
            get
            {
                if (!string.IsNullOrEmpty(this.Body?.Verarbeitungsergebnis?.WeiterleitungsBestaetigung?.DateifolgenummerOriginal))
                {
                    return this.Body.Verarbeitungsergebnis.WeiterleitungsBestaetigung.DateifolgenummerOriginal;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Absender BBNR
        /// </summary>
        public string BbnrAbsender
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Header?.Vorlaufsatz?.AbsenderBnr))
                {
                    return this.Header.Vorlaufsatz.AbsenderBnr;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Total error codes over all rejected records: two Kernpruefung entries with 2 and 3 codes
        /// give 5. Null entries and null code lists add nothing.
        /// </summary>
        public int DBFECnt
        {
            get
            {
                int count = 0;
                if (this.Body?.Verarbeitungsergebnis?.Fehlermeldungen?.Datensatzabweisung?.Kernpruefung != null)
                {
                    foreach (var kernpruefungen in this.Body.Verarbeitungsergebnis.Fehlermeldungen.Datensatzabweisung.Kernpruefung)
                    {
                        if (kernpruefungen?.Fehlercodes?.Count > 0)
                        {
                            count += kernpruefungen.Fehlercodes.Count;
                        }
                    }
                }
                return count;
            }
        }
        #endregion
    }
}
