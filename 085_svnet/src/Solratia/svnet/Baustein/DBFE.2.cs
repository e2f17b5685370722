/*
 * Splits a record string at each case-insensitive "DBFE" marker into at most nine entries, each
 * the text between one marker and the next. The constructor fills the entries and then flags
 * whether any entry's seven-character code equals NCSZH10. The accessor methods read entries by
 * zero-based index and return an empty string for empty or too-short entries.
 */
using System;

namespace SOLRATIA.svnet.Baustein
{
    public class DBFE : BausteinGemeinsam
    {
        /// <summary>
        /// Holds the text after each marker. Unused slots stay empty strings, so the accessors
        /// never see null.
        /// </summary>
        private readonly string[] _fehler = new string[9];

        public readonly bool HasNCSZH10;

        public DBFE(string dbfeContainer)
        {
            SteinTyp = BauSteinTyp.DBFE;
            Laenge = 76;
            OffSet = 0;
            MaxAnzahl = 9;
            Anzahl = 0;
            Zeile = dbfeContainer;

            for (int i = 0; i < MaxAnzahl; i++)
            {
                _fehler[i] = string.Empty;
            }
           
            HasNCSZH10 = false;

            if (!string.IsNullOrEmpty(dbfeContainer))
            {
                int index;
                int startIndex = 0;
               
                // Each match counts one entry, and a tenth marker throws before anything is stored
                // for it.
                while ((index = dbfeContainer.IndexOf("DBFE", startIndex, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                {
                    Anzahl ++;
                    if (Anzahl > MaxAnzahl)
                    {
                        throw new ArgumentOutOfRangeException($"Der Datensatz enthält mehr als {MaxAnzahl} {GetSteinTyp(SteinTyp)}-Bausteine");
                    }

                    // Looks for the next marker after this one. A result of -1 means the current
                    // entry runs to the end of the string, so "DBFEA1DBFEB2" yields "A1" and then
                    // "B2".
                    startIndex = dbfeContainer.IndexOf("DBFE", index + 1, StringComparison.InvariantCultureIgnoreCase);
                    if (startIndex > index)
                    {
                        _fehler[Anzahl - 1] = dbfeContainer.Substring(index + "DBFE".Length, startIndex - index - "DBFE".Length);
                    }
                    else
                    {
                        _fehler[Anzahl - 1] = dbfeContainer.Substring(index + "DBFE".Length);
                        break;
                    }
                }
            }

            // Stops at the first entry whose code matches.
            for (int i = 0; (i < Anzahl) && !HasNCSZH10; i++)
            {
                HasNCSZH10 = string.Compare(FehlerNr(i), "NCSZH10", StringComparison.InvariantCultureIgnoreCase) == 0;
            }
        }

        public string FehlerNr(int index)
        {
            if ((index < _fehler?.Length) && !string.IsNullOrEmpty(_fehler[index]) && (_fehler[index].Length >= 7))
                return _fehler[index].Substring(0, 7);
            return string.Empty;
        }

        public string FehlerText(int index)
        {
            // Skips the seven-character code and the one character after it, so "ABC1234 text"
            // gives "text".
            if ((index < _fehler.Length) && !string.IsNullOrEmpty(_fehler[index]) && (_fehler[index].Length > 7))
                return _fehler[index].Substring(8);
            return string.Empty;
        }

        public string FehlerSatz(int index)
        {
            if ((index < _fehler.Length) && !string.IsNullOrEmpty(_fehler[index]))
                return _fehler[index];
            return string.Empty;
        }
    }
}
