namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    /// <summary>
    /// Fixed-width DBKB block of 20 characters with a KE tag, a one-digit short-term employment
    /// flag and 15 reserve characters.
    /// </summary>
    public class DBKB : BausteinGemeinsam
    {
        #region Constructor

        /// <summary>
        /// Leerer Konstruktor
        /// </summary>
        public DBKB()
        {
            this.SteinTyp = BauSteinTyp.DBKB;
        }

        /// <summary>
        /// constructor - base.MaxAnzahl muss bereits der Konstruktor des Basisbausteins gesetzt sein!
        /// </summary>
        /// <param name="zeile">Der Puffer des Foliensatzes</param>
        /// <param name="offset">Der Versatz der Daten (nur der Nutzdaten)</param>
        public DBKB(string zeile, int offset)
        {
            // SteinTyp is needed early because the exception texts include the block name.
            this.SteinTyp = BauSteinTyp.DBKB;

            // Eingangsparameter gueltig?
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.Laenge = 20;
            this.OffSet = offset;  // offset von den Nutzdatefolien = 11
            this.MaxAnzahl = 1;    // Maximal 1 Bausteine pro Nutzdaten
            this.Anzahl = 1;       // Anzahl der vorhandenen Bausteine = 1

            // Daten an den Konstruktor von CFolie und CFelder richten
            this.Zeile = zeile;

            // Felder der Bausteine setzen
            Feld.CFeld objCFeld = this.SetFelder();

            // Only the whole buffer is compared with Laenge 20. OffSet is not added, so an offset
            // buffer can pass and still be too short.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // 4+1+15 = 20, so the RESERVE field must end at 20.
            if (this.Laenge != objCFeld.Felder[objCFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Assigned before reading because SetKurzfrBeschaeft and SetReserve go through
            // CFeldHelper.
            this.CFeldHelper = objCFeld;

            // Lese jedes Feld aus
            foreach (Feld.CFeld.Feld objFeld in objCFeld.Felder)
            {
                objFeld.Setter(objFeld.Name, 0);

                // Reading stops when KennungKorrekt is false, which leaves the flag and the
                // reserve unset.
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
            Feld.CFeld felder = new Feld.CFeld(this.Zeile, this.OffSet);

            // Achtung die Setzen Methode muss immer vor dem getter aufgerufen werden, da ansonsten die LadenResetInvoker Eigenschaft noch falsch gesetzt ist!
            felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
            // A single numeric position at column 5. Values longer than one character do not fit
            // this layout.
            felder.Add(new Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZKB", new Feld.CFeld.Feld.SetValue(this.SetKurzfrBeschaeft), this.KurzfrBeschaeft, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(6, 20, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", new Feld.CFeld.Feld.SetValue(this.SetReserve), this.Reserve, BauSteinTyp.Ohne));

            return felder;
        }
        #endregion

        #region Set-Methoden

        /// <summary>
        /// Setzt den KurzfrBeschaeft
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetKurzfrBeschaeft(string name, int index)
        {
            this.KurzfrBeschaeft = this.CFeldHelper.GetFieldValueToString(name, index);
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
        /// Gibt diesen KurzfrBeschaeft
        /// </summary>
        public string KurzfrBeschaeft { get; set; }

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
            // The identifier is always taken from SteinTyp on output, not from the stored Kennung.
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
