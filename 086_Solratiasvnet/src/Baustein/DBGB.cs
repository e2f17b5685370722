namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBGB: Geburtsangaben
    /// </summary>
    public class DBGB : BausteinGemeinsam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DBGB"/> class.
        /// </summary>
        public DBGB()
        {
            this.SteinTyp = BauSteinTyp.DBGB;
        }

        /// <summary>
        /// Konstruktor DBGB
        /// </summary>
        /// <param name="zeile">Datensatzzeile</param>
        /// <param name="offset">Offset</param>
        /// <param name="dsmeVersion">Version des DSME</param>
        /// <param name="dskkVersion">Version des DSKK</param>
        /// <param name="dsvvVersion">Version des DSVV</param>
        /// <exception cref="ArgumentException">Wird geworfen, falls etwas falsch ist.</exception>
        public DBGB(string zeile, int offset, string dsmeVersion, string dskkVersion, string dsvvVersion)
        {
            this.SteinTyp = BauSteinTyp.DBGB;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            // Laenge is not set before this call; SetFelder sets it to 117 or 120 according to the
            // versions, so the length check below must come after this call.
            var cFeld = this.SetFelder(dsmeVersion, dskkVersion, dsvvVersion);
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

            // Setters run in field order, so GBLD is only read when the version chose the
            // 120-character layout; otherwise Geburtsland keeps its earlier value.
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
        /// <param name="dsmeVersion">Version des DSME</param>
        /// <param name="dskkVersion">Version des DSKK</param>
        /// <param name="dsvvVersion">Version des DSVV</param>
        /// <returns>Feldbeschreibung</returns>
        private CFeld SetFelder(string dsmeVersion, string dskkVersion, string dsvvVersion)
        {
            CFeld cFeld = new CFeld(this.Zeile, this.OffSet);
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BauSteinTyp.Ohne));

            // 5. - 34. Stelle          =>  'GBNA'
            cFeld.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GBNA", new CFeld.Feld.SetValue(this.SetGeburtsname), this.Geburtsname, BauSteinTyp.Ohne));

            // 35. - 54. Stelle         =>  'GBVOSA'
            cFeld.Add(new CFeld.Feld(35, 54, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GBVOSA", new CFeld.Feld.SetValue(this.SetVorsatz), this.Vorsatz, BauSteinTyp.Ohne));

            // 55. - 74. Stelle         =>  'GBNAZU'
            cFeld.Add(new CFeld.Feld(55, 74, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GBNAZU", new CFeld.Feld.SetValue(this.SetZusatz), this.Zusatz, BauSteinTyp.Ohne));

            // 75. - 82. Stelle         =>  'GBDT'
            cFeld.Add(new CFeld.Feld(75, 82, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBDT", new CFeld.Feld.SetValue(this.SetGeburtsdatum), this.Geburtsdatum, BauSteinTyp.Ohne));

            // 83. Stelle               =>  'GE'
            cFeld.Add(new CFeld.Feld(83, 83, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GE", new CFeld.Feld.SetValue(this.SetGeschlecht), this.Geschlecht, BauSteinTyp.Ohne));

            // 84. - 117.Stelle         =>  'GBOT'
            cFeld.Add(new CFeld.Feld(84, 117, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GBOT", new CFeld.Feld.SetValue(this.SetGeburtsort), this.Geburtsort, BauSteinTyp.Ohne));

            // The birth country field GBLD exists only if DSME is "07" or "08", DSKK is "03" or
            // DSVV is "02". Exact ordinal equality is used, so "7" or " 07" does not match, and a
            // null version simply fails to match.
            if (string.Compare(dsmeVersion, "07", StringComparison.Ordinal) == 0 || string.Compare(dsmeVersion, "08", StringComparison.Ordinal) == 0 || string.Compare(dskkVersion, "03", StringComparison.Ordinal) == 0 || string.Compare(dsvvVersion, "02", StringComparison.Ordinal) == 0)
            {
                // 120 = 117 + the three characters of GBLD at positions 118 to 120.
                this.Laenge = 120;

                // 118. - 120. Stelle       =>  'GBLD'
                cFeld.Add(new CFeld.Feld(118, 120, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBLD", new CFeld.Feld.SetValue(this.SetGeburtsland), this.Geburtsland, BauSteinTyp.Ohne));
            }
            else
            {
                // Without GBLD, the block ends with GBOT at position 117.
                this.Laenge = 117;
            }

            return cFeld;
        }

        /// <summary>
        /// Setter für Geburtsname.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeburtsname(string name, int index)
        {
            this.Geburtsname = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Vorsatz.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetVorsatz(string name, int index)
        {
            this.Vorsatz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Zusatz.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetZusatz(string name, int index)
        {
            this.Zusatz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Geburtsdatum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeburtsdatum(string name, int index)
        {
            this.Geburtsdatum = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Geschlecht.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeschlecht(string name, int index)
        {
            this.Geschlecht = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Geburtsort.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeburtsort(string name, int index)
        {
            this.Geburtsort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Geburtsland.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feldindex</param>
        private void SetGeburtsland(string name, int index)
        {
            this.Geburtsland = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets geburtsname.
        /// </summary>
        public string Geburtsname { get; set; }

        /// <summary>
        /// Gets or sets vorsatz.
        /// </summary>
        public string Vorsatz { get; set; }

        /// <summary>
        /// Gets or sets zusatz.
        /// </summary>
        public string Zusatz { get; set; }

        /// <summary>
        /// Gets or sets geburtsdatum.
        /// </summary>
        public string Geburtsdatum { get; set; }

        /// <summary>
        /// Gets or sets geschlecht.
        /// </summary>
        public string Geschlecht { get; set; }

        /// <summary>
        /// Gets or sets geburtsort.
        /// </summary>
        public string Geburtsort { get; set; }

        /// <summary>
        /// Gets or sets geburtsland.
        /// </summary>
        public string Geburtsland { get; set; }

        /// <summary>
        /// Ausgabe des Bausteins als String im TK1-Format.<br />
        /// Varianten
        /// </summary>
        /// <param name="dsmeVersion">Version des DSME</param>
        /// <param name="dskkVersion">Version des DSKK</param>
        /// <param name="dsvvVersion">Version des DSVV</param>
        /// <returns>DBGB</returns>
        public string ToString(string dsmeVersion, string dskkVersion, string dsvvVersion)
        {
            // Setze Kennung auf DBGB
            this.Kennung = GetSteinTyp(this.SteinTyp);
            // The same version strings must be given here as when reading, or the written block is
            // 117 characters long where 120 are expected, or the other way round.
            var cFeld = this.SetFelder(dsmeVersion, dskkVersion, dsvvVersion);
            StringBuilder dbgb = new StringBuilder(string.Empty);

            foreach (var feld in cFeld.Felder)
            {
                dbgb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return dbgb.ToString();
        }
    }
}
