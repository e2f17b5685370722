namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    /// <summary>
    /// Basisstein DBFE (Fehlerstein)
    /// </summary>
    /// <seealso cref="BausteinGemeinsam"/>.
    public class DBFE : BausteinGemeinsam
    {
        #region Constants

        /// <summary>
        /// Maximale Länge der Fehlernummer
        /// </summary>
        private const int MAX_NR_LENGTH = 7;

        /// <summary>
        /// Maximale Länge des Fehlertextes
        /// </summary>
        private const int MAX_TEXT_LENGTH = 64;

        /// <summary>
        /// Maximale Anzahl der Bausteine in einem DBFE-Block
        /// </summary>
        private const int MAX_ANZAHL = 9;
        #endregion

        #region Fields

        /// <summary>
        /// Fehlerbausteine
        /// </summary>
        private readonly string[] _fehler = new string[MAX_ANZAHL];
        #endregion

        #region Properties

        /// <summary>
        /// Prüft, ob der Fehlercode NCSZH10 gemeldet wurde.
        /// </summary>
        public bool HasNCSZH10
        {
            // Only the first Anzahl entries are checked, and the comparison ignores case.
            get
            {
                bool result = false;
                // The loop stops as soon as a match is found.
                for (int i = 0; (i < this.Anzahl) && !result; i++)
                {
                    if (string.Compare(this.FehlerNr(i), "NCSZH10", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        result = true;
                    }
                }

                return result;
            }
        }
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFE" />-Klasse.
        /// </summary>
        public DBFE()
        {
            // Basis-Daten
            this.SteinTyp = BauSteinTyp.DBFE;

            // ausgewählte Datensätze und Anzahl der Bausteine
            this._fehler = new string[MAX_ANZAHL];
            // Anzahl counts the entries filled so far. Add uses it as the next slot index.
            this.Anzahl = 0;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFE" />-Klasse.
        /// </summary>
        /// <param name="dbfeContainer">Der Container, der alle Fehlerbausteine im Block enthält (Wird aus der Datei ausgelesen und alle DBFE-Bausteine hintereinander weggeschrieben).</param>
        public DBFE(string dbfeContainer)
        {
            this._fehler = new string[MAX_ANZAHL];

            // Basis-Daten
            this.SteinTyp = BauSteinTyp.DBFE;

            // 4 + 7 + 1 + 64 = 76: the marker, the number, one separator and the text.
            this.Laenge = "DBFE".Length + MAX_NR_LENGTH + 1 + MAX_TEXT_LENGTH; // 76 Zeichen
            this.OffSet = 0;

            // Daten für diese Instanz
            this.MaxAnzahl = MAX_ANZAHL; // max 9
            this.Anzahl = 0;
            // The whole container is kept as Zeile. Entries are split out below rather than
            // through a field table.
            this.Zeile = dbfeContainer;

            // die Fehlermeldungen reseten
            for (int i = 0; i < MAX_ANZAHL; i++)
            {
                // Every slot starts as an empty string, so FehlerNr, FehlerText and FehlerSatz
                // return empty for slots that were never filled.
                this._fehler[i] = string.Empty;
            }

            // Check, ob überhaupt etwas im Puffer steht
            if (!string.IsNullOrEmpty(dbfeContainer))
            {
                // Each entry runs from the character after a "DBFE" marker up to the next marker,
                // or up to the end of the container.
                int start;
                int end = 0;

                // so lange noch Fehlersätze in der Zeile
                while ((start = dbfeContainer.IndexOf("DBFE", end, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                {
                    // Anzahl erhöhen
                    this.Anzahl++;
                    // A tenth marker throws, so the buffer is never written past its nine slots.
                    if (this.Anzahl > this.MaxAnzahl)
                    {
                        throw new ArgumentOutOfRangeException(string.Format("Der Datensatz enthält mehr als {0} {1}-Bausteine", this.MaxAnzahl, GetSteinTyp(this.SteinTyp)));
                    }

                    // den nächsten Start feststellen
                    end = dbfeContainer.IndexOf("DBFE", start + 1, StringComparison.InvariantCultureIgnoreCase);

                    // Noch nicht am Ende der Zeile?
                    if (end > start)
                    {
                        // Fehlersatz merken
                        this._fehler[this.Anzahl - 1] = dbfeContainer.Substring(start + "DBFE".Length, end - start - "DBFE".Length);
                    }
                    else
                    {
                        // Fehlersatz merken
                        this._fehler[this.Anzahl - 1] = dbfeContainer.Substring(start + "DBFE".Length);

                        // Raus hier
                        break;
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets die Fehlernummer.
        /// </summary>
        /// <param name="index">Der Index der Fehlernummer.</param>
        public string FehlerNr(int index)
        {
            // A negative index is not caught here and throws from the array access. Entries
            // shorter than 7 characters give an empty number.
            if ((index < this._fehler?.Length) && !string.IsNullOrEmpty(this._fehler[index]) && (this._fehler[index].Length >= MAX_NR_LENGTH))
            {
                return this._fehler[index].Substring(0, MAX_NR_LENGTH);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets den Fehlertext.
        /// </summary>
        /// <param name="index">Der Index, des zu holenden Fehlertextes.</param>
        public string FehlerText(int index)
        {
            // The text starts after the 7-character number and the one separator character. An
            // entry of exactly 8 characters gives an empty text.
            if ((index < this._fehler.Length) && !string.IsNullOrEmpty(this._fehler[index]) && (this._fehler[index].Length > MAX_NR_LENGTH))
            {
                // For an entry written by Add, this returns the text padded to 64 characters.
                return this._fehler[index].Substring(MAX_NR_LENGTH + 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets den Fehlersatz.
        /// </summary>
        /// <param name="index">Der Index des zu holenden Fehlersatzes.</param>
        public string FehlerSatz(int index)
        {
            if ((index < this._fehler.Length) && !string.IsNullOrEmpty(this._fehler[index]))
            {
                return this._fehler[index];
            }

            return string.Empty;
        }

        /// <summary>
        /// Setzt den Fehlerbaustein.
        /// </summary>
        /// <param name="nr">Die Fehlernummer (max. 7 Stellen).</param>
        /// <param name="text">Der Fehlertext (max. 64 Stellen).</param>
        public void Add(string nr, string text)
        {
            // The null and whitespace check applies to nr only. A null text throws a
            // NullReferenceException at the length check.
            if (string.IsNullOrWhiteSpace(nr))
            {
                throw new ArgumentOutOfRangeException(nr, "Die Nummer darf nicht leer sein.");
            }

            if (nr.Length > MAX_NR_LENGTH)
            {
                throw new ArgumentOutOfRangeException(nr, string.Format("Die Nummer darf nicht länger als {0} Zeichen sein.", MAX_NR_LENGTH));
            }

            if (text.Length > MAX_TEXT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(text, string.Format("Der Text darf nicht länger als {0} Zeichen sein.", MAX_TEXT_LENGTH));
            }

            if (this.Anzahl >= MAX_ANZAHL)
            {
                throw new ArgumentOutOfRangeException(string.Format("Es dürfen maximal {0} Fehlerbausteine angehängt werden.", MAX_ANZAHL));
            }

            // Builds the format "{0,-7} {1,-64}", so every entry is 72 characters: the number
            // padded to 7, a space, and the text padded to 64.
            this._fehler[this.Anzahl] = string.Format(string.Format("{{0,-{0}}} {{1,-{1}}}", MAX_NR_LENGTH, MAX_TEXT_LENGTH), nr, text);
            // Anzahl is increased only after the entry is stored, so a failed check leaves the
            // count unchanged.
            this.Anzahl++;
        }

        /// <summary>
        /// Liefert eine Stringrepräsentation des <see cref="DBFE"/>-Bausteins.
        /// </summary>
        /// <returns>
        /// Eine Stringrepräsentation der aktuellen Instanz.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            for (int i = 0; i < this.Anzahl; i++)
            {
                // Each entry is written back behind its own "DBFE" marker. Entries made by Add
                // give 76 characters each.
                sb.Append(GetSteinTyp(BauSteinTyp.DBFE));
                sb.Append(this.FehlerSatz(i));
            }

            return sb.ToString();
        }
        #endregion
    }
}
