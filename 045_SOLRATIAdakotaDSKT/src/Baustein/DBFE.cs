/*
 * Holds up to nine error entries, each stored without its four-letter marker. The constructor
 * splits a raw tail at every case-insensitive occurrence of "DBFE". Add appends an entry built
 * from a number and a text. The accessors cut an entry into its seven-character number and the
 * text after the separating blank. ToString puts the upper-case marker back in front of each of
 * the first Anzahl entries, so parsed and added entries are written out the same way; Anzahl is
 * the count that every reader and Add depend on.
 */
using System.Text;

namespace SOLRATIA.dakota.DSKT.Baustein
{
    /// <summary>
    /// Bausteintyp DBFE - "Bausteinsfehler Meldung"
    /// </summary>
    public class DBFE : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor DBFE
        /// </summary>
        public DBFE(string dbfeContainer)
        {
            // With null, the object keeps Anzahl 0 and the entry slots stay null; every accessor
            // then returns an empty string and ToString returns an empty string.
            if (dbfeContainer == null)
            {
                return;
            }

            SteinTyp = BauSteinTyp.DBFE;
            // 76 is the four-character marker plus one entry as Add formats it: 7 characters for
            // the number, 1 blank and 64 for the text.
            Laenge = 76;
            OffSet = 0;
            MaxAnzahl = MAX_ANZAHL;
            Anzahl = 0;
            Zeile = dbfeContainer;

            for (var idx = 0; idx < MaxAnzahl; idx++)
            {
                _fehler[idx] = string.Empty;
            }

            // A blank container yields zero entries, with all slots set to empty strings.
            if (string.IsNullOrWhiteSpace(dbfeContainer))
            {
                return;
            }

            int start;
            var end = 0;

            // Each pass starts at the previous end, which is the position of the next marker, so
            // text before the first marker is ignored. Example: "DBFEabcDBFExyz" gives start 0 and
            // end 7 and stores "abc"; the next pass finds start 7 and no further marker, stores
            // "xyz" and stops with Anzahl 2.
            while ((start = dbfeContainer.IndexOf("DBFE", end, StringComparison.InvariantCultureIgnoreCase)) >= 0)
            {
                Anzahl++;

                // A tenth marker throws, since _fehler has only MAX_ANZAHL slots.
                if (Anzahl > MaxAnzahl)
                {
                    throw new ArgumentOutOfRangeException($"Der Datensatz enthält mehr als {MaxAnzahl} {GetSteinTyp(SteinTyp)}-Bausteine");
                }

                end = dbfeContainer.IndexOf("DBFE", start + 1, StringComparison.InvariantCultureIgnoreCase);

                // end is -1 when there is no later marker; the entry then runs to the end of the
                // container and the loop ends.
                if (end > start)
                {
                    _fehler[Anzahl - 1] = dbfeContainer.Substring(start + "DBFE".Length, end - start - "DBFE".Length);
                }
                else
                {
                    _fehler[Anzahl - 1] = dbfeContainer.Substring(start + "DBFE".Length);
                    break;
                }
            }
        }

        /// <summary>
        /// Gibt Auskunft, ob der Sender bereits einen DBFE "NCSZH10" erstellt hat, bzw. der Empfänger einen erstellen würde, wenn er diese Numerierung verwenden würde.
        /// </summary>
        public bool HasNCSZH10
        {
            // Compares the number part of each of the first Anzahl entries, ignoring case, and
            // stops at the first match.
            get
            {
                var hasNCSZH10 = false;

                for (var idx = 0; idx < Anzahl && !hasNCSZH10; idx++)
                {
                    if (string.Compare(FehlerNr(idx), "NCSZH10", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        hasNCSZH10 = true;
                    }
                }

                return hasNCSZH10;
            }
        }

        #region Fields

        private const int MAX_ANZAHL = 9;

        /// <summary>
        /// Fixed slot array; only indexes below Anzahl hold parsed or added entries.
        /// </summary>
        private readonly string[] _fehler = new string[MAX_ANZAHL];

        private const int MAX_NR_LENGTH = 7;
        private const int MAX_TEXT_LENGTH = 64;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Builds an entry of exactly 72 characters: the number left-aligned in 7, a blank, then
        /// the text left-aligned in 64. For example, "X1" is followed by five blanks before the
        /// separator. text must not be null.
        /// </summary>
        public void Add(string nr, string text)
        {
            if (string.IsNullOrWhiteSpace(nr))
            {
                throw new ArgumentOutOfRangeException(nr, "Die Nummer darf nicht leer sein.");
            }

            if (nr.Length > MAX_NR_LENGTH)
            {
                throw new ArgumentOutOfRangeException(nr, $"Die Nummer darf nicht mehr als {MAX_NR_LENGTH} Zeichen enthalten.");
            }

            if (text.Length > MAX_TEXT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(text, $"Der Text darf nicht mehr als {MAX_TEXT_LENGTH} Zeichen enthalten.");
            }

            if (Anzahl >= MAX_ANZAHL)
            {
                throw new ArgumentOutOfRangeException($"Es dürfen maximal {MAX_ANZAHL} Fehlerbausteine angehängt werden.");
            }

            _fehler[Anzahl] = $"{nr,-MAX_NR_LENGTH} {text,-MAX_TEXT_LENGTH}";
            Anzahl++;
        }

        /// <summary>
        /// Fehlernummer auslesen
        /// </summary>
        public string FehlerNr(int index)
        {
            // The number is the first seven characters, so an entry shorter than seven yields an
            // empty string.
            if (index < _fehler?.Length && !string.IsNullOrWhiteSpace(_fehler[index]) && _fehler[index].Length >= MAX_NR_LENGTH)
            {
                return _fehler[index][..MAX_NR_LENGTH];
            }

            return string.Empty;
        }

        /// <summary>
        /// gerenderter Fehlersatz auslesen
        /// </summary>
        public string FehlerSatz(int index)
        {
            if (index < _fehler.Length && !string.IsNullOrWhiteSpace(_fehler[index]))
            {
                return _fehler[index];
            }

            return string.Empty;
        }

        /// <summary>
        /// Fehlertext auslesen
        /// </summary>
        public string FehlerText(int index)
        {
            // Skips the seven-character number and the blank at index 7; trailing padding stays in
            // the result.
            if (index < _fehler.Length && !string.IsNullOrWhiteSpace(_fehler[index]) && _fehler[index].Length > MAX_NR_LENGTH)
            {
                return _fehler[index][(MAX_NR_LENGTH + 1)..];
            }

            return string.Empty;
        }

        /// <summary>
        /// Fehlersatz auf string "DBFE"
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("");

            for (var i = 0; i < Anzahl; i++)
            {
                // GetSteinTyp returns "DBFE", restoring the marker that the constructor stripped.
                builder.Append(GetSteinTyp(BauSteinTyp.DBFE));
                builder.Append(FehlerSatz(i));
            }

            return builder.ToString();
        }

        #endregion Public Methods
    }
}
