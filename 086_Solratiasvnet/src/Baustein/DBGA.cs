namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBGA: Geburtsdatum und Geschlecht.
    /// </summary>
    public class DBGA : BausteinGemeinsam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DBGA"/> class.
        /// </summary>
        public DBGA()
        {
            this.SteinTyp = BauSteinTyp.DBGA;
        }

        /// <summary>
        /// Konstruktor DBGA
        /// </summary>
        /// <param name="zeile">Datensatzzeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Wird geworfen, falls etwas falsch ist.</exception>
        public DBGA(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBGA;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // 13 = KE 4 + birth date 8 + sex 1.
            this.Laenge = 13;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            CFeld cFeld = this.SetFelder();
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

            // The birth date is read as an unchecked 8-character string, not as a date, so any
            // content is kept as it stands.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    break;
                }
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
            // The birth date is declared alphanumeric although it is an 8-character date; how it
            // is padded on output depends on this type.
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBDT", new CFeld.Feld.SetValue(this.SetGeburtsdatum), this.Geburtsdatum, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GE", new CFeld.Feld.SetValue(this.SetGeschlecht), this.Geschlecht, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// Setter für Datum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeburtsdatum(string name, int index)
        {
            this.Geburtsdatum = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Geschlecht.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeschlecht(string name, int index)
        {
            this.Geschlecht = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets geburtsdatum.
        /// </summary>
        public string Geburtsdatum { get; set; }

        /// <summary>
        /// Gets or sets geschlecht.
        /// </summary>
        public string Geschlecht { get; set; }

        /// <summary>
        /// Ausgabe des Bausteins als String im TK1-Format.
        /// </summary>
        /// <returns>DBGA</returns>
        public override string ToString()
        {
            // Setze Kennung auf DBGA
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Kennung is set before the table is built because SetFelder copies the current
            // Kennung value into the KE field.
            var cFeld = this.SetFelder();
            StringBuilder dbga = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                dbga.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return dbga.ToString();
        }
    }
}
