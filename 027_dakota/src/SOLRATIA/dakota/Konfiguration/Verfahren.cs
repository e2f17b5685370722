/*
 * Loads the QES procedures of a configuration file into a sorted list of short code and
 * description pairs. GetConfiguration does the work only for the normal variant: it resolves and
 * stores the file path, then walks every section and every key in it, reading each key's value as
 * the description. Any lookup error ends the load at once, returning false with the message in
 * err. Once every entry has been read, the list is sorted by short code and then by description,
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using static SOLRATIA.dakota.Konfiguration.Konfiguration;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Wird für Verfahren für die QES benutzt.
    /// </summary>
    public class Verfahren : KonfigurationBase
    {

        #region Ctor

        /// <summary>
        /// The Konfiguration instance is required because every read goes through it; passing null
        /// throws at construction.
        /// </summary>
        public Verfahren(Konfiguration konfiguration)
        {
            this.Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            this.VerfahrensListe = new List<VerfahrenEintrag>();
        }

        #endregion
        #region Eigentschaften

        /// <summary>
        /// Filled only by GetConfiguration and never cleared here, so a second successful call
        /// appends all entries again.
        /// </summary>
        public List<VerfahrenEintrag> VerfahrensListe { get; }

        /// <summary>
        /// Referenz auf Konfiguration.
        /// </summary>
        private Konfiguration Konfiguration { get; }

        /// <summary>
        /// Hier wird der Pfad der Kondfigurationsdatei hinterlegt.
        /// </summary>
        private String Konfigurationsdatei { get; set; }

        #endregion
        #region Methoden

        /// <summary>
        /// Konfigurationsdatei auslesen  des Verfahren.
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool GetConfiguration(String datei, out String err)
        {
            err = String.Empty;
            // Other variants skip loading and report success with an unchanged, possibly empty
            // list.
            if (Konfiguration.DakotaVariante != DakotaVariante.Normal)
            {
                return true;
            }
            // The previously stored path is passed in with the requested name; on failure the
            // stored path stays as it was.
            if (!this.SetConfigurationFile(this.Konfiguration, datei, this.Konfigurationsdatei, AccessType.Lesen, out var currentDatei, out err))
            {
                return false;
            }
            // Pfad setzen
            this.Konfigurationsdatei = currentDatei;
            List<string> allParents = Konfiguration.GetAllParents(this.Konfigurationsdatei, out err);
            if (!err.IsEmpty())
            {
                return false;
            }
            // A file without sections counts as invalid, even when no lookup error occurred.
            if (allParents == null || allParents.Count == 0)
            {
                err = $"Die Konfigurationsdatei \"{currentDatei}\" ist ungültig!";
                return false;
            }
            // eine Schleife von Parents
            foreach (var parent in allParents)
            {
                List<String> allValues = this.Konfiguration.GetAllChildrenFromParent(this.Konfigurationsdatei, parent, out err);
                if (!err.IsEmpty())
                {
                    return false;
                }
                // eine Scheife von Values in Parent
                foreach (var value in allValues)
                {
                    // The key becomes Kuerzel and its value in this section becomes Beschreibung;
                    // an error here returns without adding this entry but keeps those added before
                    // it.
                    var eintrag = new VerfahrenEintrag
                    {
                        Kuerzel = value,
                        Beschreibung = this.Konfiguration.LeseWert(this.Konfigurationsdatei, parent, value, out err)
                    };
                    if (!err.IsEmpty())
                    {
                        return false;
                    }
                    this.VerfahrensListe.Add(eintrag);
                }
            }
            if (VerfahrensListe != null)
            {
                var comparer = new VerfahrensComparer();
                VerfahrensListe.Sort(comparer);
            }
            return true;
        }

        /// <summary>
        /// Sortiert Liste nach Kuerzel und Beschreibung.
        /// </summary>
        private class VerfahrensComparer : IComparer<VerfahrenEintrag>
        {
            /// <summary>
            /// Null entries sort before any non-null entry, and two nulls compare equal.
            /// </summary>
            public int Compare(VerfahrenEintrag x, VerfahrenEintrag y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }
                // Short codes are compared ordinally, ignoring case, so "ab" and "AB" tie and the
                // descriptions decide the order.
                int kuerzelCompare = String.Compare(x.Kuerzel, y.Kuerzel, StringComparison.OrdinalIgnoreCase);
                if (kuerzelCompare != 0)
                {
                    return kuerzelCompare;
                }
                return String.Compare(x.Beschreibung, y.Beschreibung, StringComparison.OrdinalIgnoreCase);
            }

        }

        #endregion

    }





    public class VerfahrenEintrag
    {
        public string Kuerzel { get; set; }
        public string Beschreibung { get; set; }
    }

}
