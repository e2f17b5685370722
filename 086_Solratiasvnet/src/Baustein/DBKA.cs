namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    /// <summary>
    /// Fixed-width DBKA block of 208 characters holding the sender's three name lines, the
    /// company's postal address, a PO box and 8 reserve characters.
    /// </summary>
    public class DBKA : BausteinGemeinsam
    {
        #region Constructor

        /// <summary>
        /// Leerer Konstruktor
        /// </summary>
        public DBKA()
        {
            this.SteinTyp = BauSteinTyp.DBKA;
        }

        /// <summary>
        /// constructor - base.MaxAnzahl muss bereits der Konstruktor des Basisbausteins gesetzt sein!
        /// </summary>
        /// <param name="zeile">Der Puffer des Foliensatzes</param>
        /// <param name="offset">Der Versatz der Daten (nur der Nutzdaten)</param>
        public DBKA(string zeile, int offset)
        {
            // SteinTyp is set before validation because the error messages need the block name.
            this.SteinTyp = BauSteinTyp.DBKA;

            // Eingangsparameter gueltig?
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.Laenge = 208;
            this.OffSet = offset;  // offset von den Nutzdatefolien = 11
            this.MaxAnzahl = 1;    // Maximal 1 Bausteine pro Nutzdaten
            this.Anzahl = 1;       // Anzahl der vorhandenen Bausteine = 1

            // Unlike the sibling blocks, this check includes the offset. With offset 11 the buffer
            // needs at least 219 characters, but the message only reports 208.
            if (zeile.Length < this.OffSet + this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Daten an den Konstruktor von CFolie und CFelder richten
            this.Zeile = zeile;

            // Felder der Bausteine setzen
            Feld.CFeld objCFeld = this.SetFelder();

            // Field widths add up to 4+30+30+30+10+34+33+9+10+10+8 = 208, which the last field's
            // end position must match.
            if (this.Laenge != objCFeld.Felder[objCFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // The setters read values through CFeldHelper, so it has to be set before the read
            // loop.
            this.CFeldHelper = objCFeld;

            // Lese jedes Feld aus
            foreach (Feld.CFeld.Feld objFeld in objCFeld.Felder)
            {
                objFeld.Setter(objFeld.Name, 0);

                // Parsing ends at the first field after which KennungKorrekt is false, so the
                // address fields can stay null.
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }
        #endregion

        #region Felder
        /// <summary>
        /// Set der Felder
        /// </summary>
        /// <returns>Liste Felder</returns>
        private Feld.CFeld SetFelder()
        {
            // This is the only block here that passes MaxAnzahl to CFeld. MaxAnzahl is already 1
            // when the constructor calls this.
            Feld.CFeld felder = new Feld.CFeld(this.Zeile, this.OffSet, this.MaxAnzahl);

            // Achtung die Setzen Methode muss immer vor dem getter aufgerufen werden, da ansonsten die LadenResetInvoker Eigenschaft noch falsch gesetzt ist!
            felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
            // Positions are 1-based and inclusive. NAME1 covers 5 to 34, which is 30 characters.
            felder.Add(new Feld.CFeld.Feld(5, 34, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAME1", new Feld.CFeld.Feld.SetValue(this.SetName1Absender), this.Name1Absender, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(35, 64, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAME2", new Feld.CFeld.Feld.SetValue(this.SetName2Absender), this.Name2Absender, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(65, 94, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAME3", new Feld.CFeld.Feld.SetValue(this.SetName3Absender), this.Name3Absender, BauSteinTyp.Ohne));
            // PLZZU, ORT and STR are Pflichtangabe, while the other fields are Mussangabe. This
            // distinction is applied inside the field logic.
            felder.Add(new Feld.CFeld.Feld(95, 104, 10, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "PLZZU", new Feld.CFeld.Feld.SetValue(this.SetPlzBetrieb), this.PlzBetrieb, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(105, 138, 34, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "ORT", new Feld.CFeld.Feld.SetValue(this.SetOrtBetrieb), this.OrtBetrieb, BauSteinTyp.Ohne));
            // The street field is 33 characters wide and the house number after it is 9, 42
            // together. Changing one moves every later position.
            felder.Add(new Feld.CFeld.Feld(139, 171, 33, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "STR", new Feld.CFeld.Feld.SetValue(this.SetStrasseBetrieb), this.StrasseBetrieb, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(172, 180, 9, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "HNR", new Feld.CFeld.Feld.SetValue(this.SetHausNrBetrieb), this.HausNrBetrieb, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(181, 190, 10, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "PLZPO", new Feld.CFeld.Feld.SetValue(this.SetPlzPostfach), this.PlzPostfach, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(191, 200, 10, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "POSTFACH", new Feld.CFeld.Feld.SetValue(this.SetPostfach), this.Postfach, BauSteinTyp.Ohne));
            // The reserve ends at 208 and closes the block. A new field would have to take its
            // place or move Laenge.
            felder.Add(new Feld.CFeld.Feld(201, 208, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", new Feld.CFeld.Feld.SetValue(this.SetReserve), this.Reserve, BauSteinTyp.Ohne));

            return felder;
        }
        #endregion

        #region Set-Methoden

        /// <summary>
        /// Setzt den Name1Absender
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetName1Absender(string name, int index)
        {
            this.Name1Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Name2Absender
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetName2Absender(string name, int index)
        {
            this.Name2Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Name3Absender
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetName3Absender(string name, int index)
        {
            this.Name3Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt PlzBetrieb
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetPlzBetrieb(string name, int index)
        {
            this.PlzBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Ort
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetOrtBetrieb(string name, int index)
        {
            this.OrtBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den StrasseBetrieb
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetStrasseBetrieb(string name, int index)
        {
            this.StrasseBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        
        /// <summary>
        /// Setzt den HausNrBetrieb
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetHausNrBetrieb(string name, int index)
        {
            this.HausNrBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt PlzPostfach
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetPlzPostfach(string name, int index)
        {
            this.PlzPostfach = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Postfach
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetPostfach(string name, int index)
        {
            this.Postfach = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        
        /// <summary>
        /// Setzt die Reserve
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetReserve(string name, int index)
        {
            this.Reserve = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt diesen Name1Absender
        /// </summary>
        public string Name1Absender { get; set; }

        /// <summary>
        /// Gibt oder setzt Name2Absender
        /// </summary>
        public string Name2Absender { get; set; }
        
        /// <summary>
        /// Gibt oder setzt Name3Absender
        /// </summary>
        public string Name3Absender { get; set; }
        
        /// <summary>
        /// Gibt oder setzt die PlzBetrieb
        /// </summary>
        public string PlzBetrieb { get; set; }

        /// <summary>
        /// Gibt oder setzt OrtBetrieb
        /// </summary>
        public string OrtBetrieb { get; set; }

        /// <summary>
        /// Gibt die StrasseBetrieb
        /// </summary>
        public string StrasseBetrieb { get; set; }
        
        /// <summary>
        /// Gibt die HausNrBetrieb
        /// </summary>
        public string HausNrBetrieb { get; set; }
        
        /// <summary>
        /// Gibt oder setzt PlzPostfach
        /// </summary>
        public string PlzPostfach { get; set; }

        /// <summary>
        /// Gibt das Postfach
        /// </summary>
        public string Postfach { get; set; }
      
        /// <summary>
        /// Gibt die Reserve
        /// </summary>
        public string Reserve { get; set; }
        #endregion

        /// <summary>
        /// Gibt diesen Baustein als OPk1 String aus
        /// </summary>
        /// <returns>Der ausgebene String entspricht dem String der nach OPK1 gewandelt wird</returns>
        public override string ToString()
        {
            // Kennung is always regenerated from SteinTyp before output.
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Felder erzeugen
            Feld.CFeld objCFeld = this.SetFelder();

            StringBuilder gesamtString = new StringBuilder(string.Empty);
            foreach (Feld.CFeld.Feld objFeld in objCFeld.Felder)
            {
                // Den Wert aus den Eigenschaften ermitteln
                gesamtString.Append(objCFeld.GetFieldValue(objFeld.Name, objFeld.FieldValue));
            }

            return gesamtString.ToString();
        }
    }
}
