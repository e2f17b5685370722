namespace Solratia.svnet.Baustein
{
    using Solratia.svnet.Feld;
    using System;
    using System.Text;

    /// <summary>
    /// Stellt den Baustein DBEU (Geburtsland und Europäische Versicherungsnummer) dar.
    /// </summary>
    /// <seealso cref="BausteinGemeinsam"/>
    public class DBEU : BausteinGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBEU"/>-Klasse.
        /// </summary>
        public DBEU()
        {
            // Only the block type is set here, so this instance holds no buffer and no field
            // layout until properties are assigned and ToString builds the text.
            this.SteinTyp = BauSteinTyp.DBEU;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBEU"/>-Klasse.
        /// </summary>
        /// <param name="zeile">Der Bausteintext-Puffer des übergeordneten Datensatzes, der sich bereits an der korrekten Leseposition befindet.</param>
        /// <param name="offset">Die 0-basierte Position in <paramref name="zeile"/>, aus der der Baustein zu lesen ist.</param>
        public DBEU(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBEU;
            // A null or empty buffer is rejected before any field layout is built from it.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // 27 is the sum of the field widths 4 + 3 + 20 and must equal StelleBis of the last
            // field, which is checked below.
            this.Laenge = 27;
            this.OffSet = offset;
            this.MaxAnzahl = 99;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // The layout is built from Zeile and OffSet, so both must be set before this call.
            CFeld cFeldHelper = this.SetFelder();

            // This only checks the buffer length against the block length, not offset plus length,
            // so a nonzero offset near the end of the buffer is not caught here.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Guards the field table: the last field's end position (27) has to match Laenge,
            // otherwise the table is inconsistent.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper must be assigned before the setters run, because each setter reads its
            // value through it.
            this.CFeldHelper = cFeldHelper;

            // Fields are read in table order, starting with the identifier, so a wrong identifier
            // stops the loop before the other fields are read.
            foreach (CFeld.Feld cFeld in cFeldHelper.Felder)
            {
                cFeld.Setter(cFeld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    break;
                }
            }
        }
        #endregion

        #region private Methoden

        /// <summary>
        /// Erstellt eine CFeld-Objekt zur Abbildung des Bausteins
        /// </summary>
        private CFeld SetFelder()
        {
            // A new layout is built on every call, and it reads from the current Zeile and OffSet.
            CFeld cFeld = new CFeld(this.Zeile, this.OffSet);
            // Positions are 1-based and inclusive within the block, so start 1, end 4 gives width
            // 4.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBLD", this.SetGeburtsLand, this.GeburtsLand, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(8, 27, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EUVSNR", this.SetEUVsNr, this.EUVsNr, BauSteinTyp.Ohne));

            return cFeld;
        }

        #endregion

        #region CFeld - Set - Methoden

        /// <summary>
        /// Wertzuweisung für das Feld (Geburtsland).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetGeburtsLand(string name, int index)
        {
            this.GeburtsLand = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Wertzuweisung für das Feld (EUVsNr).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetEUVsNr(string name, int index)
        {
            this.EUVsNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Public-Properties

        /// <summary>
        /// Geburtsstaat gemäß Verschlüsselungsverzeichnis.
        /// </summary>
        public string GeburtsLand { get; set; }

        /// <summary>
        /// Europäische Versicherungsnummer (EUVSNR).
        /// </summary>
        public string EUVsNr { get; set; }
        #endregion

        #region ToString

        /// <summary>
        /// Liefert eine Stringrepräsentation des Bausteins.
        /// </summary>
        /// <returns>
        /// Eine Stringrepräsentation der aktuellen Instanz.
        /// </returns>
        public override string ToString()
        {
            // Sicherstellen des richtigen Satzarten-Kennzeichens für den Elternsatz
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // The layout is rebuilt here because the parsing constructor is not the only way to
            // fill the properties; the default constructor leaves CFeldHelper unset.
            CFeld cFeld = this.SetFelder();
            StringBuilder sb = new StringBuilder(string.Empty);
            foreach (CFeld.Feld fld in cFeld.Felder)
            {
                // Each field is formatted to its fixed width and appended in table order, so the
                // output is 27 characters long.
                sb.Append(cFeld.GetFieldValue(fld.Name, fld.FieldValue));
            }

            return sb.ToString();
        }
        #endregion
    }
}
