/*
 * Builds a sorted list of VerfahrenEintrag from a configuration file, where every key of every
 * section becomes one entry with the key as Kuerzel and its value as Beschreibung. Only the
 * eXTraAPersonal variant reads the file, and the private comparer orders the result.
 */
using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    public class Verfahren
    {
        private readonly Konfiguration _konfiguration;

        public Verfahren(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;

            VerfahrensListe = new List<VerfahrenEintrag>();
        }

        private string Konfigurationsdatei { get; set; }

        public List<VerfahrenEintrag> VerfahrensListe { get; }

        public bool GetVerfahren(string file, out string err)
        {
            err = string.Empty;

            // Other variants succeed at once with an empty err and leave the list untouched.
            if (_konfiguration.DakotaVariante != Variante.DakotaVarianteEnum.eXTraAPersonal)
                return true;

            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            Konfigurationsdatei = file;

            var parents = _konfiguration.GetAllParents(Konfigurationsdatei, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // A file with no sections is rejected as invalid.
            if (parents == null || parents.Length == 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" ist ungültig!", file);
                return false;
            }

            foreach (var parent in parents)
            {
                var children = _konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, parent, out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                // Section names are not kept, so entries from different sections with the same key
                // both end up in the list.
                foreach (var child in children)
                {
                    var verfahren = new VerfahrenEintrag { Kuerzel = child };
                    verfahren.Beschreibung = _konfiguration.LeseWert(Konfigurationsdatei, parent, child, out err);
                    if (!string.IsNullOrEmpty(err))
                        return false;
                    VerfahrensListe.Add(verfahren);
                }
            }

            if (VerfahrensListe != null)
            {
                var verfahrensComparer = new VerfahrensComparer();
                // Sorting runs over the whole list, including entries from earlier calls.
                VerfahrensListe.Sort(verfahrensComparer);
            }

            return true;
        }

        private class VerfahrensComparer : IComparer<VerfahrenEintrag>
        {
            /// <summary>
            /// Null entries sort first, then by Kuerzel ignoring case, then by Beschreibung
            /// ignoring case, e.g. ("abc", "X") and ("ABC", "a") tie on Kuerzel and the second
            /// comes first because "a" precedes "X" when case is ignored.
            /// </summary>
            public int Compare(VerfahrenEintrag a, VerfahrenEintrag b)
            {
                if (a == null && b == null)
                    return 0;
                if (a == null)
                    return -1;
                if (b == null)
                    return 1;

                if (string.Compare(a.Kuerzel, b.Kuerzel, StringComparison.OrdinalIgnoreCase) != 0)
                    return string.Compare(a.Kuerzel, b.Kuerzel, StringComparison.OrdinalIgnoreCase);

                return string.Compare(a.Beschreibung, b.Beschreibung, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
