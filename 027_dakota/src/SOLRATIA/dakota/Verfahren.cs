/*
 * Reads the procedure list for the AS variant from a configuration file whose sections are
 * categories and whose keys are procedure abbreviations, each with its description as the value.
 * GetVerfahren resolves the file, rebuilds VerfahrensListe from all sections and sorts it with the
 * nested comparer. The sort goes by abbreviation and then by description. Other variants return
 * success without touching the list.
 */
using Solratia.dakota.Datentypen;
using System;
using System.Collections.Generic;

namespace Solratia.dakota
{
    /// <summary>
    /// Verfahren
    /// </summary>
    public class Verfahren : KonfigurationBase
    {
        private readonly Konfiguration konfiguration;

        public Verfahren(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            VerfahrensListe = new List<VerfahrenEintrag>();
        }

        /// <summary>
        /// Null until the first successful GetVerfahren, then the resolved path, which is offered
        /// as the default on later calls.
        /// </summary>
        private string Konfigurationsdatei { get; set; }

        public List<VerfahrenEintrag> VerfahrensListe { get; }

        /// <summary>
        /// Erstellt die Verfahrensliste
        /// </summary>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        public bool GetVerfahren(string datei, out string err)
        {
            err = string.Empty;

            // Alle Verfahren können nur in der AS-Variante administriert werden.
            // In der LE-Varianten werden diese vom AS Dakota vorgegeben
            if(konfiguration.DakotaVariante != Variante.DakotaVariante.AS)
            {
                // Other variants get success, an empty err and an unchanged list.
                return true;
            }

            // Standard-Konfigurationsdatei setzen
            string configFile;
            if(!base.SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return false;
            }

            // All later reads use this stored path; at this point it equals configFile.
            Konfigurationsdatei = configFile;

            // Alle Verfahren einlesen
            var allVerfahren = konfiguration.GetAllParents(Konfigurationsdatei, out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Prüfen ob die Konfig-Datei ungültig ist
            if(allVerfahren == null || allVerfahren.Length == 0)
            {
                err = String.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" ist ungültig!", configFile);
                return false;
            }

            // Cleared only after the file has proved readable and non-empty, so an early failure
            // keeps the previous list, while a failure inside the loop leaves it partly rebuilt.
            VerfahrensListe.Clear();
            foreach(string verfahrensKategorie in allVerfahren)
            {
                var verfahrenKuerzel = konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, verfahrensKategorie, out err);

                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // Every key of a category becomes one entry, and the category itself is not kept,
                // so the same abbreviation under two categories gives two separate entries.
                foreach(string child in verfahrenKuerzel)
                {
                    var verfahren = new VerfahrenEintrag
                    {
                        Kuerzel = child,
                        Beschreibung = konfiguration.LeseWert(Konfigurationsdatei, verfahrensKategorie, child, out err)
                    };

                    if(!String.IsNullOrWhiteSpace(err))
                    {
                        return false;
                    }
                    VerfahrensListe.Add(verfahren);
                }
            }

            // Sortieren
            if(VerfahrensListe != null)
            {
                var comperer = new VerfahrensComparer();
                // Sorting spans all categories, so the final order no longer follows the file.
                VerfahrensListe.Sort(comperer);
            }
            return true;
        }

        /// <summary>
        /// Puts null before any entry, then orders by Kuerzel and, for equal Kuerzel, by
        /// Beschreibung, both ordinal and case-insensitive; for example, (ab, x) comes before (AB,
        /// y), which comes before (ac, a).
        /// </summary>
        private class VerfahrensComparer : IComparer<VerfahrenEintrag>
        {
            public int Compare(VerfahrenEintrag x, VerfahrenEintrag y)
            {
                if(x == null && y == null)
                    return 0;

                if(x == null)
                    return -1;

                if(y == null)
                    return 1;

                int compare = String.Compare(x.Kuerzel, y.Kuerzel, StringComparison.OrdinalIgnoreCase);

                // bei kuerzel gleich, nach name prüfen
                if(compare != 0)
                    return compare;

                return String.Compare(x.Beschreibung, y.Beschreibung, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
