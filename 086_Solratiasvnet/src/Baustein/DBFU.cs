namespace Solratia.svnet.Baustein
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Solratia.svnet.BausteinSub;
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBFU
    /// </summary>
    public class DBFU : BausteinGemeinsam
    {
        /// <summary>
        /// Maximale Länge Nr in QM-Datenbank: 7
        /// </summary>
        private const int MAX_NR_LENGTH = 7;

        /// <summary>
        /// Maximale Länge der Fehlertextmeldung: 64.
        /// </summary>
        private const int MAX_TEXT_LENGTH = 64;

        /// <summary>
        /// Maximale Anzahl von DBFUFUs: 9.
        /// </summary>
        private const int MAX_ANZAHL_DBFUFU = 9;

        /// <summary>
        /// Liste der Fehlersatzbausteine (DBFUFU).
        /// </summary>
        public List<DBFUFU> FuDaten;

        /// <summary>
        /// Initializes a new instance of the <see cref="DBFU"/> class.
        /// </summary>
        public DBFU()
        {
            // The parameterless constructor is for building a block to write: it leaves Laenge,
            // Anzahl and MaxAnzahl unset and only fills the list that Add appends to.
            this.SteinTyp = BauSteinTyp.DBFU;
            this.FuDaten = new List<DBFUFU>();
        }

        /// <summary>
        /// Konstruktor DBFU
        /// </summary>
        /// <param name="zeile">Datensatzzeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Wird geworfen, falls etwas falsch ist.</exception>
        public DBFU(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBFU;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 0;
            this.LaengeFu = 0;
            this.Zeile = zeile;
            // The 20 characters are the fixed head only; the DBFUFU entries follow it, and their
            // total length is collected in LaengeFu, not in Laenge.
            this.Laenge = 20; // Länge DBFU ohne Fehlersatzbausteine (DBFUFU)
            this.FuDaten = new List<DBFUFU>();
            CFeld cFeld = this.SetFelder();
            // The length check runs after SetFelder because SetFelder needs Zeile and OffSet, but
            // before any setter reads the buffer.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Länge nochmals prüfen
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            this.CFeldHelper = cFeld;

            // The fields are read in table order, so KE is read first; once the identifier is
            // found wrong, the remaining fields are left unread.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    break;
                }
            }

            // AnzahlFu comes from the single ANFU digit, so at most nine entries are read. A wrong
            // identifier stops the loop before any entry is read.
            for (int anzahlFu = 0; anzahlFu < this.AnzahlFu && this.KennungKorrekt; anzahlFu++)
            {
                // Every entry is given the same start position, right after the head, plus its own
                // index; DBFUFU is expected to work out where entry n begins from that index.
                DBFUFU dBFUFU = new DBFUFU(this.Zeile, this.OffSet + this.Laenge, anzahlFu);
                this.FuDaten.Add(dBFUFU);
                this.LaengeFu += dBFUFU.Laenge;
                this.Anzahl++;
            }
        }

        /// <summary>
        /// Feldvariable werden gesetzt
        /// </summary>
        /// <returns>Feldbeschreibung</returns>
        private CFeld SetFelder()
        {
            CFeld cFeld = new CFeld(this.Zeile, this.OffSet);

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));

            // 5. Stelle => ANFU (Anzahl Fehlersatzbausteine DBFUFU)
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANFU", new CFeld.Feld.SetValue(this.SetAnzahlFu), this.AnzahlFu, BauSteinTyp.Ohne));

            // 6. - 20. Stelle  =>  'RESERVE'
            cFeld.Add(new CFeld.Feld(6, 20, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new CFeld.Feld.SetValue(this.SetReserve), this.Reserve, BauSteinTyp.Ohne));

            return cFeld;
        }

        /// <summary>
        /// Setter für die Anzahl Fehlsatzbausteine.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetAnzahlFu(string name, int index)
        {
            this.AnzahlFu = this.CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setter für das Feld Reserve.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetReserve(string name, int index)
        {
            this.Reserve = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets anzahl fu.
        /// </summary>
        public int AnzahlFu { get; set; }

        /// <summary>
        /// Gets or sets laenge fu.
        /// </summary>
        public int LaengeFu { get; set; }

        /// <summary>
        /// Gets or sets reserve.
        /// </summary>
        public string Reserve { get; set; }

        /// <summary>
        /// Fügt der bestehenden Liste der DBFUFU-Bausteine einen zusätzlichen DBFUFU-Baustein hinzu.
        /// </summary>
        /// <param name="nr">Nummer des Fehlers.</param>
        /// <param name="text">The text.</param>
        /// <param name="isQmDatenbank">True wird gesetzt, wenn die QM-Datenbank beliefert werden soll, sonst false.</param>
        /// <exception cref="T:ArgumentOutOfRangeException">Nummer darf nicht leer sein.</exception>
        /// <exception cref="T:ArgumentOutOfRangeException">Die Nummer darf nicht länger als {7} Zeichen sein.</exception>
        /// <exception cref="T:ArgumentOutOfRangeException">Der Text darf nicht länger als {64} Zeichen sein.</exception>
        /// <exception cref="T:ArgumentOutOfRangeException">Es dürfen maximal {9} Fehlerbausteine angehängt werden.</exception>
        public void Add(string nr, string text, bool isQmDatenbank)
        {
            if (string.IsNullOrWhiteSpace(nr))
            {
                throw new ArgumentOutOfRangeException(nr, "Die Nummer darf nicht leer sein.");
            }

            // The seven-character limit matters because the number is padded into a fixed
            // seven-column slot before the text.
            if (nr.Length > DBFU.MAX_NR_LENGTH)
            {
                throw new ArgumentOutOfRangeException(nr, string.Format("Die Nummer darf nicht länger als {0} Zeichen sein.", DBFU.MAX_NR_LENGTH));
            }

            // A null text is not checked here and fails on the Length call rather than with this
            // message.
            if (text.Length > DBFU.MAX_TEXT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(text, string.Format("Der Text darf nicht länger als {0} Zeichen sein.", DBFU.MAX_TEXT_LENGTH));
            }

            // The check uses the number of entries already in FuDaten, whichever constructor
            // built the block.
            if (this.FuDaten.Count >= DBFU.MAX_ANZAHL_DBFUFU)
            {
                throw new ArgumentOutOfRangeException(string.Format("Es dürfen maximal {0} Fehlerbausteine angehängt werden.", DBFU.MAX_ANZAHL_DBFUFU));
            }

            DBFUFU dBFUFU = new DBFUFU();

            // The inner Format builds the pattern "{0,-7} {1,-64}", so nr is left-aligned in 7
            // columns, then a blank, then text in 64 columns. Example: "A1" and "Text" give "A1"
            // plus five blanks, a blank, then "Text" plus 60 blanks, 72 characters in all.
            dBFUFU.StammdatenFehler = string.Format(string.Format("{{0,-{0}}} {{1,-{1}}}", DBFU.MAX_NR_LENGTH, DBFU.MAX_TEXT_LENGTH), nr, text);
            if (isQmDatenbank)
            {
                dBFUFU.QmDatenbank = "1";
            }
            else
            {
                dBFUFU.QmDatenbank = "0";
            }

            this.FuDaten.Add(dBFUFU);
            // AnzahlFu is written to ANFU by ToString, so it must keep pace with FuDaten or the
            // count and the entries that follow it disagree.
            this.AnzahlFu++;
        }

        /// <summary>
        /// Ausgabe des Bausteins als String im TK1-Format.
        /// </summary>
        /// <returns>DBFU mit den angehängten DBFUFU-Bausteinen</returns>
        public override string ToString()
        {
            // Setze Kennung auf DBFU
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // The field table is built again here so that it picks up the current property values,
            // including the Kennung just set, rather than the values at parse time.
            var cFeld = this.SetFelder();
            StringBuilder dbfu = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                dbfu.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // The entries are appended in list order directly after the 20-character head, which
            // matches the order in which the constructor reads them back.
            foreach (DBFUFU item in this.FuDaten)
            {
                dbfu.Append(item.ToString());
            }

            return dbfu.ToString();
        }
    }
}
