namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    /// <summary>
    /// Fixed-width DBID block of 44 characters with a KE tag and two 20-character file references,
    /// one for the insurer (AKSZ) and one for the causing party (AKVU).
    /// </summary>
    public class DBID : BausteinGemeinsam
    {
        #region Constructor

        /// <summary>
        /// Leerer Konstruktor
        /// </summary>
        public DBID()
        {
            this.SteinTyp = BauSteinTyp.DBID;
        }

        /// <summary>
        /// constructor - base.MaxAnzahl muss bereits der Konstruktor des Basisbausteins gesetzt sein!
        /// </summary>
        /// <param name="zeile">Der Puffer des Foliensatzes</param>
        /// <param name="offset">Der Versatz der Daten (nur der Nutzdaten)</param>
        public DBID(string zeile, int offset)
        {
            // SteinTyp is set first because the exception messages are built from it.
            this.SteinTyp = BauSteinTyp.DBID;

            // Eingangsparameter gueltig?
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.Laenge = 44;
            this.OffSet = offset;  // offset von den Nutzdatefolien = 11
            this.MaxAnzahl = 1;    // Maximal 1 Bausteine pro Nutzdaten
            this.Anzahl = 1;       // Anzahl der vorhandenen Bausteine = 1

            // Daten an den Konstruktor von CFolie und CFelder richten
            this.Zeile = zeile;

            // Felder der Bausteine setzen
            Feld.CFeld objCFeld = this.SetFelder();

            // This checks the whole buffer length against Laenge and ignores OffSet. A buffer of
            // exactly 44 characters with a non-zero offset passes this check.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // The last field, AKVU, ends at 44, which has to equal Laenge. If a field is added,
            // Laenge must be changed with it.
            if (this.Laenge != objCFeld.Felder[objCFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the loop, because every SetXxx delegate reads through
            // CFeldHelper.
            this.CFeldHelper = objCFeld;

            // Lese jedes Feld aus
            // ggf. ermittelt der Lesevorgang für den Baustein neue Werte für das Feld Anzahl
            foreach (Feld.CFeld.Feld objFeld in objCFeld.Felder)
            {
                objFeld.Setter(objFeld.Name, 0);
                
                // Reading stops once KennungKorrekt is false, and the remaining properties are
                // left unset.
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Set der Felder
        /// </summary>
        /// <returns>Liste Felder</returns>
        private Feld.CFeld SetFelder()
        {
            Feld.CFeld felder = new Feld.CFeld(this.Zeile, this.OffSet);

            // Achtung die SetMethode muss immer vor der GetMethode aufgerufen werden, da ansonsten die LadenResetInvoker Eigenschaft noch falsch gesetzt ist
            felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
            // Both references are MussangabeBedingungen, so whether they are required depends on
            // conditions handled in the field logic.
            felder.Add(new Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AKSZ", new Feld.CFeld.Feld.SetValue(this.SetAktenzeichenSv), this.AktenzeichenSv, BauSteinTyp.Ohne));
            felder.Add(new Feld.CFeld.Feld(25, 44, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AKVU", new Feld.CFeld.Feld.SetValue(this.SetAktenzeichenVerursacher), this.AktenzeichenVerursacher, BauSteinTyp.Ohne));

            return felder;
        }
        #endregion

        #region Set-Methoden
        /// <summary>
        /// Setzt AktenzeichenSv
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetAktenzeichenSv(string name, int index)
        {
            this.AktenzeichenSv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt AktenzeichenVerursacher
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt oder setzt AktenzeichenSv
        /// </summary>
        public string AktenzeichenSv { get; set; }

        /// <summary>
        /// Gibt oder setzt AktenzeichenVerursacher
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }
        #endregion

        /// <summary>
        /// Gibt diesen Baustein als OPk1 String aus
        /// </summary>
        /// <returns>Der ausgebene String entspricht dem String der nach OPK1 gewandelt wird</returns>
        public override string ToString()
        {
            // Kennung always comes from SteinTyp when writing, whatever was parsed into it.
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
