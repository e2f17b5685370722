/*
 * Decides whether a file name belongs to a known procedure code, and extracts that code, by
 * comparing the name's leading characters with the Kennung entries of the requested
 * DakotaVariante. The prefix length L comes from AuftragsSatz.GetElementLength for the Verfahren
 * element: the check compares L−1 characters, the extraction compares L.
 * AlleDateiKennungenSindZugelassen relaxes both methods, accepting names without a match and then
 * taking the code from the name itself. Kennungen must be set before either method runs, because
 * both iterate it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Solratia.dakota.Variante;

namespace Solratia.dakota
{
    /// <summary>
    /// Standarddatei liegt im config-Verzeichnis
    /// 1076-IT-Datenaustausch-Dateikennungen-2.0.xml
    /// 
    /// eigene Datei muss so heißen: FileKeys-2.0.xml
    /// eigene Datei muss so aufgebaut sein:
    /// &lt;FileKeys&gt;
    ///   &lt;Description&gt;Anwendungsbeschreibung&lt;/Description&gt;
    ///     &lt;FileKey&gt;
    ///     &lt;Filekey&gt;Ten Ziffern&lt;/Filekey&gt;
    ///     &lt;DateRange&gt;&lt;From&gt;2009-06-01&lt;/From&gt;&lt;To&gt;2022-12-31&lt;/To&gt;&lt;/DateRange&gt;
    ///     &lt;ProcedureKey&gt;Ein Byte&lt;/ProcedureKey&gt;
    ///     &lt;ProcedureKeyDescription&gt;Verfahrensbeschreibung&lt;/ProcedureKeyDescription&gt;
    ///   &lt;/FileKey&gt;
    /// &lt;/FileKeys&gt;
    /// </summary>
    public class DateiKennung
    {
        public string Kennungsdatei { get; set; }

        public bool AlleDateiKennungenSindZugelassen { get; set; }

        public List<Kennung> Kennungen { get; set; }

        /// <summary>
        /// Ermittelt, ob der Dateiname zulässig ist
        /// </summary>
        /// <param name="dateiName">Dateiname</param>
        /// <param name="verfahrensKennungenIgnorieren">Verfahrenskennunge ist unwichtig = zulässig</param>
        /// <param name="dakotaVariante">Dakota Variante</param>
        /// <returns>true, wenn Dateiname zulässig ist</returns>
        public bool DateiKennungZulaessig(string dateiName, bool verfahrensKennungenIgnorieren, DakotaVariante dakotaVariante)
        {
            if (string.IsNullOrWhiteSpace(dateiName))
            {
                return false;
            }
            if (dateiName.EndsWith(".SICH", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // In permissive mode ok starts true, so the loop can only confirm a name, never reject
            // it.
            bool ok = this.AlleDateiKennungenSindZugelassen || verfahrensKennungenIgnorieren;
            // The name is upper-cased and cut to at most 8 characters; only its prefix is
            // compared.
            string name8 = dateiName.ToUpper(CultureInfo.InvariantCulture);
            if (name8.Length > 8)
            {
                name8 = name8.Substring(0, 8);
            }
            AuftragsSatz auftragsSatz = new AuftragsSatz();
            foreach (var kennung in this.Kennungen)
            {
                if (kennung.DakotaVariante == dakotaVariante)
                {
                    // An entry matches when its code has at least L−1 characters, the name is at
                    // least as long as the full code, and the first L−1 characters agree ignoring
                    // case. The length test also keeps both Substring calls in range.
                    if (kennung.VerfahrensKennung.Length >= auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.Verfahren) - 1
                        && name8.Length >= kennung.VerfahrensKennung.Length
                        && string.Compare(name8.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.Verfahren) - 1), kennung.VerfahrensKennung.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.Verfahren) - 1), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ok = true;
                        break;
                    }
                }
            }

            // In strict mode, a matching name still fails unless it had at least 8 characters,
            // since name8 was cut to 8.
            if (ok && !this.AlleDateiKennungenSindZugelassen && !verfahrensKennungenIgnorieren)
            {
                // Verfahrenskennung ist immer 8-stellig!!!
                if (name8.Length != 8)
                {
                    return false;
                }
            }
            return ok;
        }

        /// <summary>
        /// Ermittelt die Verfahrenskennung
        /// </summary>
        /// <param name="dateiName">Dateiname</param>
        /// <param name="dakotaVariante">Dakota Variante</param>
        /// <returns>Verfahrenskennung</returns>
        public string ErmittleVerfahrensKennung(string dateiName, DakotaVariante dakotaVariante)
        {
            string verfahrensKennung = string.Empty;
            if (string.IsNullOrWhiteSpace(dateiName))
            {
                return verfahrensKennung;
            }

            bool ok = this.AlleDateiKennungenSindZugelassen;
            AuftragsSatz auftragsSatz = new AuftragsSatz();

            string name8 = dateiName.ToUpper(CultureInfo.InvariantCulture);
            int vkLen = auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.Verfahren);
            foreach (var kennung in this.Kennungen)
            {
                if (kennung.DakotaVariante == dakotaVariante)
                {
                    // This comparison uses the full element length L, one character more than
                    // DateiKennungZulaessig, and the entry's whole code is returned.
                    if (kennung.VerfahrensKennung.Length >= vkLen && name8.Length >= kennung.VerfahrensKennung.Length && string.Compare(name8.Substring(0, vkLen), kennung.VerfahrensKennung.Substring(0, vkLen), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ok = true;
                        verfahrensKennung = kennung.VerfahrensKennung;
                        break;
                    }
                }
            }

            // A found code is returned directly. Without a match, strict mode returns an empty
            // string, while permissive mode falls through and derives the code from the first L
            // characters of the upper-cased name, or returns empty if the name is shorter.
            if (!ok || this.AlleDateiKennungenSindZugelassen || !string.IsNullOrWhiteSpace(verfahrensKennung))
            {
                if (!this.AlleDateiKennungenSindZugelassen || !string.IsNullOrWhiteSpace(verfahrensKennung))
                {
                    return verfahrensKennung;
                }
            }

            if (name8.Length >= vkLen)
            {
                verfahrensKennung = name8.Substring(0, vkLen).ToUpper(CultureInfo.InvariantCulture);
            }
            return verfahrensKennung;
        }
    }

}
