namespace Solratia.svnet.Baustein
{
    using System;
    using Feld;

    /// <summary>
    /// Fixed-width data block DBZK with pension payment data. It is 91 characters long, or 92 under
    /// version "04", where the field ART VB is appended at position 92.
    /// </summary>
    public class DBZK : BausteinGemeinsam
    {
        public DBZK()
        {
            this.SteinTyp = BauSteinTyp.DBZK;
        }

        /// <summary>
        /// Erstellt einen Daten-Baustein "DBZK" aus einem String.
        /// </summary>
        /// <param name="zeile">String aus dem der Baustein aufgebaut wird.</param>
        /// <param name="offset">Offset im PDU.</param>
        /// <param name="dsvzVersion">Präfix der Versionsnummer als Zweicharakter.</param>
        public DBZK(string zeile, int offset, string dsvzVersion)
        {
            this.SteinTyp = BauSteinTyp.DBZK;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Laenge is chosen here and again indirectly through SetFelder. The two version tests
            // must stay identical, or the end-position check below will throw.
            if (dsvzVersion != null && dsvzVersion == "04") // Version 04
            {
                this.Laenge = 92;
            }
            else 
            {
                // Null, and any version other than "04", gives the 91-character layout.
                this.Laenge = 91;
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            // The field table is built from Zeile, so Zeile has to be assigned before this call.
            CFeld felder = this.SetFelder(dsvzVersion);

            // The buffer only needs to be at least Laenge characters long, so text after the block
            // is allowed and ignored. With version "04", a buffer of 91 characters is rejected.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // This makes sure the field table ends exactly at Laenge. For version "04" the last
            // field is ART VB at 92 to 92, and otherwise it is BEITRPV at 84 to 91.
            if (this.Laenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            this.CFeldHelper = felder;
            // Setters run in table order, so KE is read and checked before any content field.
            foreach (CFeld.Feld feld in felder.Felder)
            {
                feld.Setter(feld.Name, 0);
                // When the identifier is wrong, parsing stops without an exception and all later
                // properties stay unset; callers must check KennungKorrekt.
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Setzt die Felder des Bausteins.
        /// </summary>
        /// <param name="dsvzVersion">Präfix der Versionsnummer als Zweicharakter.</param>
        /// <returns>Ein Feldcontainer der die Felder des Bausteins enthält.</returns>
        private CFeld SetFelder(string dsvzVersion)
        {
            // Positions are 1-based and inclusive, and each width equals StelleBis minus StelleVon
            // plus 1, for example 64 to 75 is 12. The fields follow each other with no gaps from 1
            // to 91.
            CFeld felder = new CFeld(this.Zeile, this.OffSet);
            felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZBEIH", this.SetBeihilfe, this.Beihilfe, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBBG", this.SetVersorgungsBezugBeginn, this.VersorgungsBezugBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBEN", this.SetVersorgungsBezugEnde, this.VersorgungsBezugEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(24, 31, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBAEN", this.SetVersorgungsBezugAenderung, this.VersorgungsBezugAenderung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VBBETR, KAPBETR, BEITRKV and BEITRPV are declared alphanumeric, not numeric, so
            // their content is passed through as text rather than treated as digits.
            felder.Add(new CFeld.Feld(32, 39, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBBETR", this.SetVersorgungsBezugHoehe, this.VersorgungsBezugHoehe, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPAUSBG", this.SetKapitalleistungZeitpunkt, this.KapitalleistungZeitpunkt, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPZRBG", this.SetKapitalleistungBeginn, this.KapitalleistungBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPZREN", this.SetKapitalleistungEnde, this.KapitalleistungEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPBETR", this.SetKapitalleistungHoehe, this.KapitalleistungHoehe, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRKV", this.SetBeitragKv, this.BeitragKv, BausteinGemeinsam.BauSteinTyp.Ohne));
            felder.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRPV", this.SetBeitragPv, this.BeitragPv, BausteinGemeinsam.BauSteinTyp.Ohne));

            // This test must match the one in the constructor. Only the exact string "04" adds the
            // 92nd character.
            if (dsvzVersion != null && dsvzVersion == "04") // Version 04
            {
                // The field name contains a space. Lookups by name through CFeldHelper have to use
                // exactly "ART VB".
                felder.Add(new CFeld.Feld(92, 92, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ART VB", this.SetArtVersorgungsbezug, this.ArtVersorgungsbezug, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            
            return felder;
        }

        /// <summary>
        /// Setzt Stornierung.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt Abgabegrund.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt Beihilfe.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetBeihilfe(string name, int index)
        {
            this.Beihilfe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt VersorgungsBezugBeginn.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetVersorgungsBezugBeginn(string name, int index)
        {
            this.VersorgungsBezugBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt VersorgungsBezugEnde.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetVersorgungsBezugEnde(string name, int index)
        {
            this.VersorgungsBezugEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt VersorgungsBezugAenderung.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetVersorgungsBezugAenderung(string name, int index)
        {
            this.VersorgungsBezugAenderung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt VersorgungsBezugHoehe.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetVersorgungsBezugHoehe(string name, int index)
        {
            this.VersorgungsBezugHoehe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt KapitalleistungZeitpunkt.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetKapitalleistungZeitpunkt(string name, int index)
        {
            this.KapitalleistungZeitpunkt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt KapitalleistungBeginn.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetKapitalleistungBeginn(string name, int index)
        {
            this.KapitalleistungBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt KapitalleistungEnde.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetKapitalleistungEnde(string name, int index)
        {
            this.KapitalleistungEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt KapitalleistungHoehe.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetKapitalleistungHoehe(string name, int index)
        {
            this.KapitalleistungHoehe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt BeitragKv.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetBeitragKv(string name, int index)
        {
            this.BeitragKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt BeitragPv.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetBeitragPv(string name, int index)
        {
            this.BeitragPv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt ArtVersorgungsbezug.
        /// </summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Index des Feldes im PDU.</param>
        private void SetArtVersorgungsbezug(string name, int index)
        {
            this.ArtVersorgungsbezug = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Feld KENNZST.
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Feld GD.
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// Feld KENNZBEIH.
        /// </summary>
        public string Beihilfe { get; set; }

        /// <summary>
        /// Feld VBBG: Versorgungsbezug Beginn.
        /// </summary>
        public string VersorgungsBezugBeginn { get; set; }

        /// <summary>
        /// Feld VBEN: Versorgungsbezug Ende.
        /// </summary>
        public string VersorgungsBezugEnde { get; set; }

        /// <summary>
        /// Feld VBAEN: Versorgungsbezug Änderung.
        /// </summary>
        public string VersorgungsBezugAenderung { get; set; }

        /// <summary>
        /// Feld VBBETR: Versorgungsbezug Höhe.
        /// </summary>
        public string VersorgungsBezugHoehe { get; set; }

        /// <summary>
        /// Feld KAPAUSBG: Kapitalleistung Zeitpunkt.
        /// </summary>
        public string KapitalleistungZeitpunkt { get; set; }

        /// <summary>
        /// Feld KAPZRBG: Kapitalleistung Zeitraum Beginn.
        /// </summary>
        public string KapitalleistungBeginn { get; set; }

        /// <summary>
        /// Feld KAPZREN: Kapitalleistung Zeitraum Ende.
        /// </summary>
        public string KapitalleistungEnde { get; set; }

        /// <summary>
        /// Feld KAPBETR: Kapitalleistung Höhe.
        /// </summary>
        public string KapitalleistungHoehe { get; set; }

        /// <summary>
        /// Feld BEITRKV: Beitrag KV.
        /// </summary>
        public string BeitragKv { get; set; }

        /// <summary>
        /// Feld BEITRPV: Beitrag PV.
        /// </summary>
        public string BeitragPv { get; set; }

        /// <summary>
        /// Feld ART VB: Art Versorgungsbezug.
        /// </summary>
        public string ArtVersorgungsbezug { get; set; }

        // Serialisiert das Objekt
        public string ToString(string versionsNr)
        {
            // Forces the correct block identifier into the output, whatever Kennung held before.
            this.Kennung = GetSteinTyp(this.SteinTyp);
            // Only the layout and the captured property values are used from this table.
            // CFeldHelper still refers to the table from parsing.
            CFeld felder = this.SetFelder(versionsNr);

            System.Text.StringBuilder stb = new System.Text.StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in felder.Felder)
            {
                // Each field is padded or formatted to its fixed width, so the result has exactly
                // the layout's length when the field formatting keeps to those widths.
                stb.Append(felder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return stb.ToString();
        }
    }
}
