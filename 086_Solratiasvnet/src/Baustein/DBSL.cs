/*
 * Parses and rebuilds one fixed-width DBSL record of 247 characters with a single layout that does
 * not depend on any version. The parsing constructor fixes Laenge, stores the line and offset,
 * builds the field table in SetFelder, checks the buffer length and the table's end position, and
 * then fills the string properties through each field's setter and CFeldHelper. The parameterless
 * ToString override rebuilds the table from the current property values and concatenates the
 * formatted fields in layout order.
 */
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Definition des Baustein "Service-Center/Lohnsteueramt-Bankverbindung"
    /// </summary>
    public class DBSL : BausteinGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Standardkonstruktor 
        /// </summary>
        public DBSL()
        {
            // Only the block type is set here. Every field property starts as null.
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSL;
        }

        /// <summary>
        ///  Kosntruktor 
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBSL(string zeile, int offset)
        {
            // den aktuellen Steintyp setzen
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSL;

            // A null or empty line is refused before Laenge, OffSet or Zeile are assigned.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // With only one layout, Laenge is fixed before SetFelder runs, not inside it. It must
            // equal the end of RESERVE1, which is 247.
            this.Laenge = 247;
            this.OffSet = offset;
            // Only one occurrence is allowed for this block type.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // Zeile and OffSet have to be stored before this call, because the new CFeld is built
            // over them.
            Solratia.svnet.Feld.CFeld cFeld = SetFelder();

            // Only a minimum is checked: a line of 246 characters throws, and one of 300 passes.
            if (this.Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), Laenge));
            }

            // Prüfen der Länge
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // Thrown when the last field of the table does not end at 247.
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Wert setzen
            this.CFeldHelper = cFeld;
            // CFeldHelper must be set before this loop, because every setter reads through it.
            // Each field is read with index 0 in table order.
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // hier die entsprechenden Werte setzen
                feld.Setter(feld.Name, 0);

                // wenn die Kennung nicht Korrekt ist, aus der Schleife raus
                if (this.KennungKorrekt == false)
                {
                    // KE is added first, so a wrong identifier stops the loop before any address
                    // or bank property is filled.
                    break;
                }

            }
        }

        /// <summary>
        /// Die Felder setzen
        /// </summary>
        /// <returns></returns>
        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            // A new CFeld is created on every call and filled with the current property values.
            // This lets ToString reuse this method to serialise.
            Solratia.svnet.Feld.CFeld cFeld = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);

            // Widths 4+8+35+30+33+9+10+34+34+50 add up to 247. Each field starts one position
            // after the previous one ends.
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "DTGA", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetGueltigAb), this.GueltigAb, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 47, 35, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GLID", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetGlaeubigerId), this.GlaeubigerId, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(48, 77, 30, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KTIH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKontoinhaber), this.Kontoinhaber, BausteinGemeinsam.BauSteinTyp.Ohne));
            // STR and NR are marked MussangabeBedingungen, while every other field is Mussangabe.
            // How CFeld treats this distinction is decided there.
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(78, 110, 33, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "STR", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetStrasse), this.Strasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(111, 119, 9, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NR", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetHausNr), this.HausNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            // PLZ is alphanumeric and ten characters wide (120 to 129).
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(120, 129, 10, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "PLZ", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetPlz), this.Plz, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(130, 163, 34, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ORT", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetOrt), this.Ort, BausteinGemeinsam.BauSteinTyp.Ohne));
            // IBAN occupies 34 characters (164 to 197) and is stored as text without further
            // checks in this class.
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(164, 197, 34, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "IBAN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetIban), this.Iban, BausteinGemeinsam.BauSteinTyp.Ohne));
            // RESERVE1 spans 198 to 247, or 50 characters. Its end position is what the
            // constructor compares with Laenge.
            cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(198, 247, 50, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,  Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetReserve1), this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));

            return cFeld;
        }
     
        /// <summary>
        /// Das Feld GueltigAb setzen
        /// </summary>
        private void SetGueltigAb(string name, int index)
        {
            // Reads the "DTGA" field through CFeldHelper. The name must match the one used in
            // SetFelder.
            this.GueltigAb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld GlaeubigerId setzen
        /// </summary>
        private void SetGlaeubigerId(string name, int index)
        {
            // Reads the 35-character "GLID" field at the given index.
            this.GlaeubigerId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Kontoinhaber setzen
        /// </summary>
        private void SetKontoinhaber(string name, int index)
        {
            this.Kontoinhaber = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Strasse setzen
        /// </summary>
        private void SetStrasse(string name, int index)
        {
            this.Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld HausNr setzen
        /// </summary>
        private void SetHausNr(string name, int index)
        {
            this.HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Plz setzen
        /// </summary>
        private void SetPlz(string name, int index)
        {
            this.Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Ort setzen
        /// </summary>
        private void SetOrt(string name, int index)
        {
            this.Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Iban setzen
        /// </summary>
        private void SetIban(string name, int index)
        {
            this.Iban = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Reserve1 setzen
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            // Reads the reserve field, so it is kept on parse and written back by ToString.
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Felder

        /// <summary>Wert des Feldes GueltigAb</summary>
        public string GueltigAb { set; get; }

        /// <summary>Wert des Feldes GlaeubigerId</summary>
        public string GlaeubigerId { set; get; }

        /// <summary>Wert des Feldes Kontoinhaber</summary>
        public string Kontoinhaber { set; get; }

        /// <summary>Wert des Feldes Strasse</summary>
        public string Strasse { set; get; }

        /// <summary>Wert des Feldes HausNr</summary>
        public string HausNr { set; get; }

        /// <summary>Wert des Feldes Plz</summary>
        public string Plz { set; get; }

        /// <summary>Wert des Feldes Ort</summary>
        public string Ort { set; get; }

        /// <summary>Wert des Feldes Iban</summary>
        public string Iban { set; get; }

        /// <summary>Wert des Feldes Reserve1</summary>
        public string Reserve1 { set; get; }

        #endregion

        #region Methode
        /// <summary>
        /// Overrides object.ToString. Unlike the version-dependent blocks, it takes no version,
        /// because the layout is fixed.
        /// </summary>
        public override string ToString()
        {
            // The identifier is taken from the block type and has to be set before SetFelder so
            // that the KE field captures it.
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Neu aufbauen
            Solratia.svnet.Feld.CFeld cFeld = this.SetFelder();

            System.Text.StringBuilder sbPuffer = new System.Text.StringBuilder(string.Empty);
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // Fields are formatted by CFeld from name and captured value and appended in the
                // order of SetFelder, which fixes the output layout.
                sbPuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return sbPuffer.ToString();
        }
        #endregion

    }
}
