/*
 * Parses and rebuilds one fixed-width record of the DBSE building block, whose layout depends on a
 * version string. The parsing constructor stores the raw line and offset and lets SetFelder choose
 * the layout and assign Laenge. It then checks the buffer and the layout against Laenge and calls
 * each field's setter delegate, which copies that field's text into a string property through
 * CFeldHelper. ToString(string) works the other way: it rebuilds the layout from the current
 * property values and concatenates the formatted fields. Versions "02" and "03" use a 20-character
 * layout; null and every other value use 19 characters.
 */
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Definition des Bausteine "Steverelevante Einmalbezuege"
    /// </summary>
    public class DBSE : BausteinGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Standardkonstruktor 
        /// </summary>
        public DBSE()
        {
            // Only the block type is set here. Zeile, OffSet, Laenge and the field properties are
            // left unassigned, so any output comes from properties set afterwards.
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSE;
        }

        /// <summary>
        ///  Kosntruktor 
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBSE(string zeile, int offset, string versionsNrAlg)
        {
            // den aktuellen Steintyp setzen
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSE;

            // A null or empty line is rejected before OffSet, Zeile or the field layout are
            // touched.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            // Up to 99 occurrences are allowed for this block type, and Anzahl starts at 1.
            this.MaxAnzahl = 99;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // SetFelder has to run before the length checks because it is the step that assigns
            // Laenge for the given version. It also reads Zeile and OffSet, which is why those are
            // stored first.
            Solratia.svnet.Feld.CFeld cFeld = SetFelder(versionsNrAlg);

            // Only a minimum length is enforced, so a longer buffer passes. Example: for version
            // "02" Laenge is 20, so a 19-character line throws and a 25-character line is
            // accepted.
            if (this.Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), Laenge));
            }

            // Prüfen der Länge
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // Reached when the last field of the layout does not end at Laenge, meaning the
                // field table and the declared length disagree. For version "02" the last field
                // ends at 20, which matches Laenge 20.
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Wert setzen
            this.CFeldHelper = cFeld;
            // CFeldHelper is assigned just above because every setter reads through it. Fields are
            // read in the order they were added, each with index 0.
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // hier die entsprechenden Werte setzen
                feld.Setter(feld.Name, 0);

                // wenn die Kennung nicht Korrekt ist, aus der Schleife raus
                if (this.KennungKorrekt == false)
                {
                    // KE is the first field added. If its setter leaves KennungKorrekt false, the
                    // loop ends at once and the remaining properties stay unset.
                    break;
                }

            }
        }

        /// <summary>
        /// Die Felder setzen
        /// </summary>
        /// <returns></returns>
        private Solratia.svnet.Feld.CFeld SetFelder(string versionsNrAlg)
        {
            // A new CFeld is created on every call. Each call therefore yields a fresh table built
            // over the current Zeile and OffSet and the current property values.
            Solratia.svnet.Feld.CFeld cFeld = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            // A null version takes the else branch, which defines the same 19-character layout as
            // the default case.
            if (versionsNrAlg != null)
            {
                switch (versionsNrAlg)
                {
                    case "03":
                    case "02":
                        // With "02" or "03", KINDER-FREIBETRAG is three characters wide (10 to 12)
                        // instead of two. That moves the last field to 13 to 20, and the widths
                        // 4+1+4+3+8 add up to 20.
                        this.Laenge = 20;
                        // Each field receives the current property value (here Kennung) along with
                        // its setter, which is why ToString assigns Kennung before calling
                        // SetFelder.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "STEUERKLASSE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetSteuerklasse), this.Steuerklasse, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 9, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "FAKTOR", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetFaktor), this.Faktor, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(10, 12, 3, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "KINDER-FREIBETRAG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKinderFreibetrag), this.KinderFreibetrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "AENDERUNGEN STEUERECKDATEN BEGINN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetBeginnAenderungSteuereckdaten), this.BeginnAenderungSteuereckdaten, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    default:
                        // Any version other than "02" or "03" lands here. The widths 4+1+4+2+8 add
                        // up to 19, and the last field ends at 19.
                        this.Laenge = 19;
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "STEUERKLASSE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetSteuerklasse), this.Steuerklasse, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 9, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "FAKTOR", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetFaktor), this.Faktor, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(10, 11, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "KINDER-FREIBETRAG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKinderFreibetrag), this.KinderFreibetrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(12, 19, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "AENDERUNGEN STEUERECKDATEN BEGINN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetBeginnAenderungSteuereckdaten), this.BeginnAenderungSteuereckdaten, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                }
            }
            else
            {
                this.Laenge = 19;
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "STEUERKLASSE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetSteuerklasse), this.Steuerklasse, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 9, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "FAKTOR", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetFaktor), this.Faktor, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(10, 11, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "KINDER-FREIBETRAG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKinderFreibetrag), this.KinderFreibetrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(12, 19, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "AENDERUNGEN STEUERECKDATEN BEGINN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetBeginnAenderungSteuereckdaten), this.BeginnAenderungSteuereckdaten, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // Laenge has already been set as a side effect. Only the parsing constructor compares
            // it with the last field's end position.
            return cFeld;
        }

        /// <summary>
        /// Das Feld Steuerklasse setzen
        /// </summary>
        private void SetSteuerklasse(string name, int index)
        {
            // Reads the text of the field named in the layout entry, here "STEUERKLASSE", at the
            // given index from CFeldHelper. The name must match the one passed to the Feld
            // constructor.
            this.Steuerklasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Faktor setzen
        /// </summary>
        private void SetFaktor(string name, int index)
        {
            this.Faktor = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld KinderFreibetrag setzen
        /// </summary>
        private void SetKinderFreibetrag(string name, int index)
        {
            this.KinderFreibetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld BeginnAenderungSteuereckdaten setzen
        /// </summary>
        private void SetBeginnAenderungSteuereckdaten(string name, int index)
        {
            // Same pattern as the other setters. The eight-character field starts at 13 or 12,
            // depending on the layout chosen.
            this.BeginnAenderungSteuereckdaten = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Felder

        /// <summary>Wert des Feldes Steuerklasse</summary>
        public string Steuerklasse { set; get; }

        /// <summary>Wert des Feldes Faktor</summary>
        public string Faktor { set; get; }

        /// <summary>Wert des Feldes KinderFreibetrag</summary>
        public string KinderFreibetrag { set; get; }

        /// <summary>Wert des Feldes BeginnAenderungSteuereckdaten</summary>
        public string BeginnAenderungSteuereckdaten { set; get; }

        #endregion

        #region Methode
        /// <summary>
        /// Serialises the block with the layout for versionsNr, which need not be the version used
        /// for parsing. "02" or "03" selects the 20-character layout; any other value selects the
        /// 19-character one, however the instance was read.
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Kennung is derived from the block type, not taken from parsed text. It must be
            // assigned before SetFelder so that the KE field picks up this value.
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Neu aufbauen
            Solratia.svnet.Feld.CFeld cFeld = this.SetFelder(versionsNr);

            System.Text.StringBuilder sbPuffer = new System.Text.StringBuilder(string.Empty);
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // CFeld formats each field from its name and the value captured when SetFelder
                // ran, and the results are appended in layout order. The order of the Add calls in
                // SetFelder is therefore the output order.
                sbPuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return sbPuffer.ToString();
        }
        #endregion
    }
}
