namespace Solratia.svnet.Baustein
{
    using Solratia.svnet.Feld;
    using System;
    using System.Text;

    /// <summary>
    /// Stellt den Baustein DBEZ (Angaben zur Arbeitszeit) dar.
    /// </summary>
    /// <seealso cref="BausteinGemeinsam"/>
    public class DBEZ : BausteinGemeinsam
    {
        #region Konstruktoren
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBEZ"/>-Klasse.
        /// </summary>
        public DBEZ()
        {
            // Laenge is only set through SetFelder, so an instance made by this constructor has no
            // length until ToString(versionsNr) runs.
            this.SteinTyp = BauSteinTyp.DBEZ;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBEZ"/>-Klasse.
        /// </summary>
        /// <param name="zeile">Der Bausteintext-Puffer des übergeordneten Datensatzes, der sich bereits an der korrekten Leseposition befindet.</param>
        /// <param name="offset">Die 0-basierte Position in <paramref name="zeile"/>, aus der der Baustein zu lesen ist.</param>
        /// <param name="versionsNrAlg">Die Versionsnummer, nach der der Aufbau des Bausteins bestimmt wird.</param>
        public DBEZ(string zeile, int offset, string versionsNrAlg)
        {
            // The block type is set before the null check because the error message uses it.
            this.SteinTyp = BauSteinTyp.DBEZ;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Laenge is not set here. SetFelder below chooses it from the version, so the length
            // checks have to come after that call.
            this.OffSet = offset;
            this.MaxAnzahl = 99;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // Picks the layout (25 or 23 characters) from versionsNrAlg. Any value other than "02"
            // or "03", including null, gets the 23-character layout.
            CFeld cFeldHelper = this.SetFelder(versionsNrAlg);

            // This only checks the buffer length against the block length, not offset plus length.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // The last field's end position must match the Laenge chosen for the version: 25 for
            // "02"/"03" and 23 otherwise.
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
        private CFeld SetFelder(string versionsNrAlg)
        {
            CFeld cFeld = new CFeld(this.Zeile, this.OffSet);
            // The two layouts are the same up to position 22. Only the last field differs: 3
            // characters (23–25) for "02"/"03" and 1 character (23) otherwise.
            switch (versionsNrAlg)
            {
                case "03":
                case "02":
                    // Laenge is set as a side effect of building the layout, so every caller that
                    // needs the length must call SetFelder first.
                    this.Laenge = 25;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", this.SetGrundArbeitszeitAenderung, this.GrundArbeitszeitAenderung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(11, 18, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", this.SetArbeitszeitAenderungBeginn, this.ArbeitszeitAenderungBeginn, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(19, 22, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", this.SetArbeitszeitDurchschnittlWoechentl, this.ArbeitszeitDurchschnittlWoechentl, BauSteinTyp.Ohne));
                    // 23 + 3 − 1 = 25, which matches Laenge.
                    cFeld.Add(new CFeld.Feld(23, 25, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", this.SetArbeitstageDurchschnittlWoche, this.ArbeitstageDurchschnittlWoche, BauSteinTyp.Ohne));
                    break;
                default:
                    // Fallback layout for every version other than "02" or "03".
                    this.Laenge = 23;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", this.SetGrundArbeitszeitAenderung, this.GrundArbeitszeitAenderung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(11, 18, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", this.SetArbeitszeitAenderungBeginn, this.ArbeitszeitAenderungBeginn, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(19, 22, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", this.SetArbeitszeitDurchschnittlWoechentl, this.ArbeitszeitDurchschnittlWoechentl, BauSteinTyp.Ohne));
                    // The single-character field ends at 23, which matches Laenge.
                    cFeld.Add(new CFeld.Feld(23, 23, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", this.SetArbeitstageDurchschnittlWoche, this.ArbeitstageDurchschnittlWoche, BauSteinTyp.Ohne));
                    break;
            }

            return cFeld;
        }
        #endregion

        #region CFeld - Set - Methoden

        /// <summary>
        /// Wertzuweisung für das Feld (Arbeitszeit wöchentlich).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            this.ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Wertzuweisung für das Feld (Grund Arbeitszeitänderung).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetGrundArbeitszeitAenderung(string name, int index)
        {
            this.GrundArbeitszeitAenderung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Wertzuweisung für das Feld (Arbeitszeitänderung Beginn).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetArbeitszeitAenderungBeginn(string name, int index)
        {
            this.ArbeitszeitAenderungBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Wertzuweisung für das Feld (Arbeitszeit durchschnittlich wöchentlich).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetArbeitszeitDurchschnittlWoechentl(string name, int index)
        {
            this.ArbeitszeitDurchschnittlWoechentl = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Wertzuweisung für das Feld (Arbeitstage durchschnittlich Woche).
        /// </summary>
        /// <param name="name">Der Programmteil-interne Name des Feldes.</param>
        /// <param name="index">Der Index des Feldes.</param>
        private void SetArbeitstageDurchschnittlWoche(string name, int index)
        {
            this.ArbeitstageDurchschnittlWoche = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Public-Properties

        /// <summary>
        /// Durchschnittliche wöchentlichen Arbeitszeit des Arbeitnehmers zuzüglich Überstunden, auf volle Stunden abgerundet.
        /// </summary>
        public string ArbeitszeitWoechentlich { get; set; }

        /// <summary>
        /// Grund, der zu einer Änderung der Arbeitszeit geführt hat. 
        /// </summary>
        public string GrundArbeitszeitAenderung { get; set; }

        /// <summary>
        /// Datum, ab wann sich die Arbeitszeit geändert hat.
        /// </summary>
        public string ArbeitszeitAenderungBeginn { get; set; }

        /// <summary>
        /// Wöchentliche Arbeitszeit, die auch im Falle der Abwesenheit gezahlt wird
        /// (z.B. Krankheit, Mutterschutz)
        /// </summary>
        public string ArbeitszeitDurchschnittlWoechentl { get; set; }

        /// <summary>
        /// Anzahl der normalen wöchentlichen Arbeitstage.
        /// </summary>
        public string ArbeitstageDurchschnittlWoche { get; set; }
        #endregion

        #region ToString
        /// <summary>
        /// Liefert eine Stringrepräsentation des <see cref="DBEZ"/>-Bausteins.
        /// </summary>
        /// <param name="versionsNr">Die Versionsnummer, nach der der Aufbau des Bausteins bestimmt wird.</param>
        /// <returns>
        /// Eine Stringrepräsentation der aktuellen Instanz.
        /// </returns>
        public string ToString(string versionsNr)
        {
            // Sicherstellen des richtigen Satzarten-Kennzeichens für den Elternsatz
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // The version passed here chooses the output layout and width, and it can differ from
            // the version used to parse the block.
            CFeld cFeld = this.SetFelder(versionsNr);
            StringBuilder sb = new StringBuilder(string.Empty);
            foreach (CFeld.Feld fld in cFeld.Felder)
            {
                // Fields are written in table order at their fixed widths, giving 25 or 23
                // characters depending on the version.
                sb.Append(cFeld.GetFieldValue(fld.Name, fld.FieldValue));
            }

            return sb.ToString();
        }
        #endregion
    }
}
