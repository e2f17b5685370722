/*
 * Splits a text holding up to nine error entries, each starting with the marker DBFE in any case,
 * into separate strings. HasNCSZH10 is set when the first seven characters of any entry equal
 * NCSZH10. FehlerNr, FehlerText and FehlerSatz read an entry by position and return an empty
 * string for unused or too-short entries.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein {
    public class DBFE : BausteinGemeinsam {
        public readonly bool HasNCSZH10;

        public DBFE(string dbfeContainer) {
            SteinTyp    = BauSteinTyp.DBFE;
            Laenge      = 76;
            OffSet      = 0;
            MaxAnzahl   = 9;
            Anzahl      = 0;
            Zeile       = dbfeContainer;
            // Slots are filled with empty strings, so the accessors see empty rather than null for
            // entries that were never found.
            for (var i = 0; i < MaxAnzahl; i++)
                _fehler[i] = string.Empty;

            HasNCSZH10      = false;

            if (!string.IsNullOrEmpty(dbfeContainer)) {
                int index;
                int next = 0;
                // Each pass takes the text from just after a marker up to the next marker, e.g.
                // "DBFEa DBFEb" gives "a " and "b"; the last entry runs to the end of the text.
                while ((index = dbfeContainer.IndexOf("DBFE", next, StringComparison.InvariantCultureIgnoreCase)) >= 0) {
                    Anzahl ++;
                    // The tenth marker throws before anything is stored for it.
                    if (Anzahl > MaxAnzahl)
                        throw new ArgumentOutOfRangeException($"Der Datensatz enthält mehr als {MaxAnzahl} {GetSteinTyp(SteinTyp)}-Bausteine");

                    next = dbfeContainer.IndexOf("DBFE", index + 1, StringComparison.InvariantCultureIgnoreCase);
                    if (next > index) {
                        _fehler[Anzahl - 1] = dbfeContainer.Substring(index + "DBFE".Length, next - index - "DBFE".Length);
                    }
                    else {
                        _fehler[Anzahl - 1] = dbfeContainer.Substring(index + "DBFE".Length);
                        break;
                    }
                }
            }

            for (var i = 0; i < Anzahl && !HasNCSZH10; i++) {
                HasNCSZH10 = string.Compare(FehlerNr(i), "NCSZH10", StringComparison.InvariantCultureIgnoreCase) == 0;
            }
        }

        public string FehlerNr(int index) {
            if (index < _fehler?.Length && !string.IsNullOrEmpty(_fehler[index]) && _fehler[index].Length >= 7)
                return _fehler[index].Substring(0, 7);
            return string.Empty;
        }

        /// <summary>
        /// Skips the character that follows the seven-character number, so "ABC1234 Text" yields
        /// "Text".
        /// </summary>
        public string FehlerText(int index) {
            if (index < _fehler.Length && !string.IsNullOrEmpty(_fehler[index]) && _fehler[index].Length > 7)
                return _fehler[index].Substring(8);
            return string.Empty;
        }

        public string FehlerSatz(int index) {
             if (index < _fehler.Length && !string.IsNullOrEmpty(_fehler[index]))
                return _fehler[index];
            return string.Empty;
        }

        private readonly string[] _fehler = new string[9];
    }
}
