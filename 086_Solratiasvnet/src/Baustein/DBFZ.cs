namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    using Solratia.svnet.Feld;

    /// <summary>
    /// DBFZ: Datenbaustein Fehlzeiten
    /// </summary>
    public class DBFZ : BausteinGemeinsam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DBFZ"/> class.
        /// </summary>
        public DBFZ()
        {
            this.SteinTyp = BauSteinTyp.DBFZ;
        }

        /// <summary>
        /// Konstruktor DBFZ
        /// </summary>
        /// <param name="zeile">Datensatzzeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Wird geworfen, falls etwas falsch ist.</exception>
        public DBFZ(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBFZ;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // DBFZ has a fixed length of 22: KE 4, start date 8, kind of absence 2, end date 8.
            this.Laenge = 22;
            this.OffSet = offset;
            // Up to 99 of these blocks may occur; this instance always counts itself as one.
            this.MaxAnzahl = 99;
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

            // Only KE is checked for correctness; the date and kind fields are taken as strings
            // without checking their contents.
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

            // 1. - 4. Stelle  =>  'KE'
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
            // The 8-digit start field at positions 5 to 12 directly follows KE; the field table
            // must stay gap-free so that the last StelleBis equals 22.
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN FEHLZEIT", new CFeld.Feld.SetValue(this.SetBeginnFehlZeit), this.BeginnFehlZeit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 14, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ART DER FEHLZEIT", new CFeld.Feld.SetValue(this.SetArtDerFehlZeit), this.ArtDerFehlZeit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE FEHLZEIT", new CFeld.Feld.SetValue(this.SetEndeFehlZeit), this.EndeFehlZeit, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// Setter für den Beginn der Fehlzeit.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetBeginnFehlZeit(string name, int index)
        {
            this.BeginnFehlZeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für die Art der Fehlzeit.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetArtDerFehlZeit(string name, int index)
        {
            this.ArtDerFehlZeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für das Ende der Fehlzeit.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetEndeFehlZeit(string name, int index)
        {
            this.EndeFehlZeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets beginn fehl zeit.
        /// </summary>
        public string BeginnFehlZeit { get; set; }

        /// <summary>
        /// Gets or sets art der fehlzeit.
        /// </summary>
        public string ArtDerFehlZeit { get; set; }

        /// <summary>
        /// Gets or sets ende fehl zeit.
        /// </summary>
        public string EndeFehlZeit { get; set; }

        /// <summary>
        /// Ausgabe des Bausteins als String im TK1-Format.
        /// </summary>
        /// <returns>DBFZ</returns>
        public override string ToString()
        {
            // Setze Kennung auf DBFZ
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Rebuilding the table takes the current property values, so changes made after
            // parsing are written out.
            var cFeld = this.SetFelder();
            StringBuilder dbfz = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                dbfz.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return dbfz.ToString();
        }
    }
}
