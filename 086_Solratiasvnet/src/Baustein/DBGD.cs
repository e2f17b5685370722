namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBGD - Krankenkasse/Einzugsstelle
    /// </summary>
    public class DBGD : BausteinGemeinsam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DBGD"/> class.
        /// </summary>
        public DBGD()
        {
            this.SteinTyp = BauSteinTyp.DBGD;
        }

        /// <summary>
        /// Konstruktor DBGD
        /// </summary>
        /// <param name="zeile">Datensatzzeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Wird geworfen, falls etwas falsch ist.</exception>
        public DBGD(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBGD;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // 308 is the end position of NR, the last field; any change to the fields must keep
            // this total in step, or the constructor rejects every buffer.
            this.Laenge = 308;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            CFeld cFeld = this.SetFelder();
            // Only the total length of the buffer is compared with 308, not the length remaining
            // after OffSet.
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

            // All eleven fields after KE are read as plain strings; their required-field kinds are
            // only declared here and are not enforced in this class.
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
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));

            // 5. - 12. Stelle          =>  'DTGA'
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DTGA", new CFeld.Feld.SetValue(this.SetGueltigAb), this.GueltigAb, BauSteinTyp.Ohne));

            // 13. - 42. Stelle         =>  'NAME-AP'
            cFeld.Add(new CFeld.Feld(13, 42, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME-AP", new CFeld.Feld.SetValue(this.SetNameAnsprechPartner), this.NameAnsprechPartner, BauSteinTyp.Ohne));

            // 43. - 62. Stelle         =>  'TEL-AP'
            cFeld.Add(new CFeld.Feld(43, 62, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TEL-AP", new CFeld.Feld.SetValue(this.SetTelefonAnsprechPartner), this.TelefonAnsprechPartner, BauSteinTyp.Ohne));

            // 63. - 132. Stelle         =>  'EMAIL-AP'
            cFeld.Add(new CFeld.Feld(63, 132, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EMAIL-AP", new CFeld.Feld.SetValue(this.SetEmailAnsprechPartner), this.EmailAnsprechPartner, BauSteinTyp.Ohne));

            // 133. - 162. Stelle       =>  'NAME1'
            cFeld.Add(new CFeld.Feld(133, 162, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", new CFeld.Feld.SetValue(this.SetName1), this.Name1, BauSteinTyp.Ohne));

            // 163. - 192. Stelle       =>  'NAME2'
            cFeld.Add(new CFeld.Feld(163, 192, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME2", new CFeld.Feld.SetValue(this.SetName2), this.Name2, BauSteinTyp.Ohne));

            // 193. - 222. Stelle       =>  'NAME3'
            cFeld.Add(new CFeld.Feld(193, 222, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME3", new CFeld.Feld.SetValue(this.SetName3), this.Name3, BauSteinTyp.Ohne));

            // 223. - 232. Stelle       =>  'PLZ'
            cFeld.Add(new CFeld.Feld(223, 232, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", new CFeld.Feld.SetValue(this.SetPlz), this.Plz, BauSteinTyp.Ohne));

            // 233. - 266. Stelle       =>  'ORT'
            cFeld.Add(new CFeld.Feld(233, 266, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", new CFeld.Feld.SetValue(this.SetOrt), this.Ort, BauSteinTyp.Ohne));

            // 267. - 299. Stelle       =>  'STR'
            cFeld.Add(new CFeld.Feld(267, 299, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "STR", new CFeld.Feld.SetValue(this.SetStrasse), this.Strasse, BauSteinTyp.Ohne));

            // 300. - 308. Stelle       =>  'NR'
            cFeld.Add(new CFeld.Feld(300, 308, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NR", new CFeld.Feld.SetValue(this.SetHausNr), this.HausNr, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// Setter für Gueltig ab.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGueltigAb(string name, int index)
        {
            this.GueltigAb = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Name des Ansprechpartners.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetNameAnsprechPartner(string name, int index)
        {
            this.NameAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für TelefonAnsprechpartner.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetTelefonAnsprechPartner(string name, int index)
        {
            this.TelefonAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für EmailAnsprechpartner.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetEmailAnsprechPartner(string name, int index)
        {
            this.EmailAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Name1.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetName1(string name, int index)
        {
            this.Name1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Name2.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetName2(string name, int index)
        {
            this.Name2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Name3.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetName3(string name, int index)
        {
            this.Name3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für PLZ.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetPlz(string name, int index)
        {
            this.Plz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Ort.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetOrt(string name, int index)
        {
            this.Ort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Strasse.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetStrasse(string name, int index)
        {
            this.Strasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für HausNr.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetHausNr(string name, int index)
        {
            this.HausNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets gueltigAb.
        /// </summary>
        public string GueltigAb { get; set; }

        /// <summary>
        /// Gets or sets nameAnsprechPartner.
        /// </summary>
        public string NameAnsprechPartner { get; set; }

        /// <summary>
        /// Gets or sets telefonAnsprechPartner.
        /// </summary>
        public string TelefonAnsprechPartner { get; set; }

        /// <summary>
        /// Gets or sets emailAnsprechPartner.
        /// </summary>
        public string EmailAnsprechPartner { get; set; }

        /// <summary>
        /// Gets or sets name1.
        /// </summary>
        public string Name1 { get; set; }

        /// <summary>
        /// Gets or sets name2.
        /// </summary>
        public string Name2 { get; set; }

        /// <summary>
        /// Gets or sets name3.
        /// </summary>
        public string Name3 { get; set; }

        /// <summary>
        /// Gets or sets plz.
        /// </summary>
        public string Plz { get; set; }

        /// <summary>
        /// Gets or sets ort.
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Gets or sets strasse.
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// Gets or sets hausNr.
        /// </summary>
        public string HausNr { get; set; }

        /// <summary>
        /// Ausgabe des Bausteins als String im TK1-Format.
        /// </summary>
        /// <returns>DBGD</returns>
        public override string ToString()
        {
            // Setze Kennung auf DBGD
            this.Kennung = GetSteinTyp(this.SteinTyp);
            // Kennung is set just before so that the rebuilt table writes the correct identifier;
            // writing does not rely on the value read at parse time.
            var cFeld = this.SetFelder();
            StringBuilder dbgd = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                dbgd.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return dbgd.ToString();
        }
    }
}
