namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;

    /// <summary>
    /// Fixed-width DBHN block with a KE tag and two numeric date fields, issue and delivery of home
    /// work. Its total width depends on the version passed in.
    /// </summary>
    public class DBHN : BausteinGemeinsam
    {
        #region Constructor
        /// <summary>
        /// Leerer Konstruktor
        /// </summary>
        public DBHN()
        {
            this.SteinTyp = BauSteinTyp.DBHN;
        }

        /// <summary>
        /// constructor - base.MaxAnzahl muss bereits der Konstruktor des Basisbausteins gesetzt sein!
        /// </summary>
        /// <param name="zeile">Der Puffer des Foliensatzes</param>
        /// <param name="offset">Der Versatz der Daten (nur der Nutzdaten)</param>
        /// <param name="versionsNrAlg">Wenn der Baustein einem Algorithmus Baustein zugeordnet ist, muss die Version übergeben werden</param>
        public DBHN(string zeile, int offset, string versionsNrAlg)
        {
            // SteinTyp is set before the buffer check because the exception message is built from
            // it.
            this.SteinTyp = BauSteinTyp.DBHN;

            // Eingangsparameter gueltig?
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // The field positions below are counted from this offset, so the same block can be
            // parsed out of a longer record buffer.
            this.OffSet = offset;  // offset von den Nutzdatefolien = 11
            this.MaxAnzahl = 1;    // Maximal 1 Bausteine pro Nutzdaten
            this.Anzahl = 1;       // Anzahl der vorhandenen Bausteine = 1

            // Daten an den Konstruktor von CFolie und CFelder richten
            this.Zeile = zeile;

            // Felder der Bausteine setzen
            Feld.CFeld objCFeld = this.SetFelder(versionsNrAlg);

            // Laenge is only known after SetFelder has chosen the version layout, so this check
            // has to follow that call. It compares the whole buffer, not OffSet plus Laenge,
            // against the block width.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Guards the layout tables: the last field must end exactly at Laenge. With version
            // "03", the date field ends at 20, which matches Laenge 20.
            if (this.Laenge != objCFeld.Felder[objCFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // The setter delegates read through CFeldHelper, so it must be assigned before the
            // loop below calls them.
            this.CFeldHelper = objCFeld;

            // Lese jedes Feld aus
            // ggf. ermittelt der Lesevorgang für den Baustein neue Werte für das Feld Anzahl
            foreach (Feld.CFeld.Feld objFeld in objCFeld.Felder)
            {
                // Index 0 is passed because MaxAnzahl is 1, so only one occurrence of each field
                // exists.
                objFeld.Setter(objFeld.Name, 0);

                // Reading stops after the first field whose setter leaves KennungKorrekt false.
                // The later properties then stay null.
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Set der Felder
        /// </summary>
        /// <param name="versionsNrAlg">Wenn der Baustein einem Algorithmus Baustein zugeordnet ist, muss die Version übergeben werden</param>
        /// <returns>Liste Felder</returns>
        private Feld.CFeld SetFelder(string versionsNrAlg)
        {
            Feld.CFeld felder = new Feld.CFeld(this.Zeile, this.OffSet);

            // Achtung die SetMethode muss immer vor der GetMethode aufgerufen werden, da ansonsten die LadenResetInvoker Eigenschaft noch falsch gesetzt ist

            if (versionsNrAlg == "03" || versionsNrAlg == "02")
            {
                // Versions "02" and "03" use 8-character dates. KE (4) plus 8 plus 8 gives 20.
                this.Laenge = 20;
                felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
                felder.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", new Feld.CFeld.Feld.SetValue(this.SetTagDerAusgabe), this.TagDerAusgabe, BauSteinTyp.Ohne));
                felder.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", new Feld.CFeld.Feld.SetValue(this.SetTagDerAblieferung), this.TagDerAblieferung, BauSteinTyp.Ohne));
            }
            else
            {
                // Every other version, including null, uses 40-character fields. KE (4) plus 40
                // plus 40 gives 84.
                this.Laenge = 84;
                felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));
                felder.Add(new Feld.CFeld.Feld(5, 44, 40, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", new Feld.CFeld.Feld.SetValue(this.SetTagDerAusgabe), this.TagDerAusgabe, BauSteinTyp.Ohne));
                felder.Add(new Feld.CFeld.Feld(45, 84, 40, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", new Feld.CFeld.Feld.SetValue(this.SetTagDerAblieferung), this.TagDerAblieferung, BauSteinTyp.Ohne));
            }

            return felder;
        }
        #endregion

        #region Set-Methoden

        
        /// <summary>
        /// Setzt das Tag der Ausgabe
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetTagDerAusgabe(string name, int index)
        {
            this.TagDerAusgabe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Tag der Ablieferung
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Indes</param>
        private void SetTagDerAblieferung(string name, int index)
        {
            this.TagDerAblieferung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt oder setzt TagDerAusgabe
        /// </summary>
        public string TagDerAusgabe { get; set; }

        /// <summary>
        /// Gibt oder setzt das Tag der Ablieferung
        /// </summary>
        public string TagDerAblieferung { get; set; }

        #endregion

        /// <summary>
        /// Gibt diesen Baustein als OPk1 String aus
        /// </summary>
        /// <param name="versionsNr">Bei einem Algorithmus entscheidend die Versionsnummer angeben</param>
        /// <returns>Der ausgebene String entspricht dem String der nach OPK1 gewandelt wird</returns>
        public string ToString(string versionsNr)
        {
            // The identifier is rebuilt from SteinTyp before writing, so any value that was read
            // or assigned to Kennung is replaced.
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Felder erzeugen
            Feld.CFeld objCFeld = this.SetFelder(versionsNr);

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
