/*
 * Parses one fixed-width DSKK record line into typed properties and, when flag characters in the
 * record say so, into block objects that follow the 190-character base record. The constructor
 * builds a list of field descriptors, each pairing a 1-based character range with a private
 * setter, then invokes every setter in list order. The setters read their values through
 * CFeldHelper, so it must already hold the descriptor list when they run. The version number is
 * read before the rest of the layout is built, because versions "01" and "02" put different fields
 * at the same positions. The block-flag setters work out each block's start offset from the blocks
 * already confirmed, and the text after the base record and those blocks is passed to a DBFE
 * block.
 */
using System;
using SOLRATIA.svnet.Baustein;
using SOLRATIA.svnet.Feld;
using static SOLRATIA.svnet.Baustein.BausteinGemeinsam;
using static SOLRATIA.svnet.Datensatz.CDatensatz;

namespace SOLRATIA.svnet.Datensatz
{
    /// <summary>
    /// Parsed values are exposed through properties with private setters, assigned only during
    /// construction. A block field stays null when its flag reads false; when the flag is set but
    /// the block fails its identifier check, the object exists but the matching Has flag is false.
    /// </summary>
    public class DSKK : DatensatzGemeinsam
    {
        #region Eigene Felder

        /// <summary>
        /// Read as an int from the single character at position 62.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        /// <summary>
        /// Read from the single character at position 63, so only one digit is available for the
        /// count.
        /// </summary>
        public int FehlerAnzahl { get; private set; }           
        /// <summary>
        /// Positions 64-75 (12 characters).
        /// </summary>
        public string Versicherungsnummer { get; private set; } 
        /// <summary>
        /// Filled only in version "01", from positions 76-77. In version "02" those positions go to
        /// Reserve1 and this stays null.
        /// </summary>
        public string Meldegrund { get; private set; }          
        public string AktenzeichenKrankenkasse { get; private set; }
        public string BbnrArbeitgeber { get; private set; }     
        public string AktenzeichenVerursacher { get; private set; }
        public string BbnrAbrechnungsStelle { get; private set; }
        public string Abgabegrund { get; private set; }

        /// <summary>
        /// True only if the flag at position 171 reads true and the DBMM built at offset
        /// MinSatzLaenge confirms its identifier.
        /// </summary>
        public bool HasDBMM { get; private set; }
        /// <summary>
        /// Evaluated only in version "01". In "02" it keeps its default false, so DBMS never adds
        /// to any later offset.
        /// </summary>
        public bool HasDBMS { get; private set; }
        /// <summary>
        /// Evaluated only in version "01", from position 173.
        /// </summary>
        public bool HasDBGZ { get; private set; }
        /// <summary>
        /// Evaluated in both versions, from position 174.
        /// </summary>
        public bool HasDBBG { get; private set; }
        /// <summary>
        /// Evaluated in both versions, from position 175.
        /// </summary>
        public bool HasDBNA { get; private set; }
        /// <summary>
        /// Evaluated only in version "01", from position 176.
        /// </summary>
        public bool HasDBGB { get; private set; }
        /// <summary>
        /// Evaluated only in version "01", from position 177.
        /// </summary>
        public bool HasDBAN { get; private set; }

        // Reservefelder
        public string Reserve1 { get; private set; }
        /// <summary>
        /// Reserve1 is filled only in version "02"; Reserve2 (positions 78-92) and Reserve3,
        /// Reserve4 and Reserve9 are read in both versions.
        /// </summary>
        public string Reserve2 { get; private set; }
        public string Reserve3 { get; private set; }
        public string Reserve4 { get; private set; }
        /// <summary>
        /// Reserve5 to Reserve8 are filled only in version "02", from positions 172, 173, 176 and
        /// 177, which hold block flags in version "01". Otherwise they stay null.
        /// </summary>
        public string Reserve5 { get; private set; }
        public string Reserve6 { get; private set; }
        public string Reserve7 { get; private set; }
        public string Reserve8 { get; private set; }
        /// <summary>
        /// Positions 178-190. As the last descriptor, its end position must equal MinSatzLaenge.
        /// </summary>
        public string Reserve9 { get; private set; }

        #endregion

        #region Bausteine

        /// <summary>
        /// Always assigned at the end of the constructor, even when the line carries nothing beyond
        /// the base record and blocks.
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// Block fields. Each is created by its flag setter at an offset computed from the blocks
        /// before it.
        /// </summary>
        public DBMM DBMM;
        public DBMS DBMS;
        public DBGZ DBGZ;
        public DBBG DBBG;
        public DBNA DBNA;
        public DBGB DBGB;
        public DBAN DBAN;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Verarbeitet einen übergebenen Eingabepuffer
        /// </summary>
        /// <param name="zeile">Ein Eingabepuffer mit den Daten</param>
        public DSKK(string zeile) : base()
        {
            // Set first so the empty-buffer message below can name the record type.
            SatzTyp = DatenSatzTyp.DSKK;
            // A null or empty line is rejected before any field is built.
            if (string.IsNullOrEmpty(zeile)) { throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!"); }

            // Must equal the end position of the last descriptor; the check after the descriptor
            // list enforces this.
            MinSatzLaenge = 190;
            Zeile = zeile;

            var helperFelder = new CFeld(Zeile, 0);

            // Felder DS 

            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "KE", SetKennung, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "VF", SetVerfahrensmerkmal, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "BBNRAB", SetBbnrAbsender, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "BBNREP", SetBbnrEmpfaenger, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "VERNR", SetVersionsNr, BauSteinTyp.Ohne));
            // Assigning the helper now lets the VERNR setter read its value before the remaining
            // descriptors exist.
            CFeldHelper = helperFelder;
            // Runs the version setter early so that the version switches below can read
            // VersionsNr.
            helperFelder.Felder[helperFelder.Felder.Count - 1].Setter("VERNR", 0);
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "ED", SetDatumErstellung, BauSteinTyp.Ohne));

            // (Bit) - 0= korrekt 1= fehlerhaft
            helperFelder.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "FEKZ", SetFehlerKennzeichen, BauSteinTyp.Ohne));
            // Position 63 holds the error count next to the error flag at 62.
            helperFelder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                             "FEAN", SetFehlerAnzahl, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                             "VSNR", SetVersicherungsnummer, BauSteinTyp.Ohne));



            // Only "01" and "02" are accepted. Any other version throws here, so the later
            // switches without a default never meet another value.
            switch (VersionsNr)
            {
                case "01":
                    // Version "01" reads positions 76-77 as a numeric Meldegrund.
                    helperFelder.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                     "MG", SetMeldegrund, BauSteinTyp.Ohne));
                    break;
                case "02":
                    // Version "02" keeps the same range but reads it as alphanumeric reserve text.
                    helperFelder.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                     "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
                    break;
                default:
                    throw new ArgumentException($"Die Version \"{VersionsNr}\" für den DSKK ist nicht zulässig!");
            }

            // From here on the layout is the same in both versions, except for four of the block
            // flags.
            helperFelder.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "RESERVE2", SetReserve2, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                            "AZ-KK", SetAktenzeichenKrankenkasse, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(113, 127, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "BBNRAG", SetBbnrArbeitgeber, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(128, 147, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                            "AZ-AG", SetAktenzeichenVerursacher, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(148, 162, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                                            "BBNRAS", SetBbnrAbrechnungsStelle, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(163, 165, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "RESERVE3", SetReserve3, BauSteinTyp.Ohne));
            // Pflichtfeld
            helperFelder.Add(new CFeld.Feld(166, 167, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "GD", SetAbgabegrund, BauSteinTyp.Ohne));
            helperFelder.Add(new CFeld.Feld(168, 170, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "RESERVE4", SetReserve4, BauSteinTyp.Ohne));


            // The block flags at 171-177 are added in the order MM, MS, GZ, BG, NA, GB, AN. Each
            // flag setter sums the lengths of the blocks earlier in this order, so the descriptors
            // must run in this sequence or the offsets would be wrong.
            helperFelder.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "MMMM", SetHasDBMM, BauSteinTyp.DBMM));
            // In version "02" position 172 becomes reserve text and HasDBMS stays false.
            switch (VersionsNr)
            {
                case "01":
                    helperFelder.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "MMMS", SetHasDBMS, BauSteinTyp.DBMS));
                    break;
                case "02":
                    helperFelder.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "RESERVE5", SetReserve5, BauSteinTyp.Ohne));
                    break;
            }
            // In version "02" position 173 becomes reserve text and HasDBGZ stays false.
            switch (VersionsNr)
            {
                case "01":
                    helperFelder.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "MMGZ", SetHasDBGZ, BauSteinTyp.DBGZ));
                    break;
                case "02":
                    helperFelder.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "RESERVE6", SetReserve6, BauSteinTyp.Ohne));
                    break;
            }
            helperFelder.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "MMBG", SetHasDBBG, BauSteinTyp.DBBG));
            helperFelder.Add(new CFeld.Feld(175, 175, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                            "MMNA", SetHasDBNA, BauSteinTyp.DBNA));
            // In version "02" position 176 becomes reserve text and HasDBGB stays false.
            switch (VersionsNr)
            {
                case "01":
                    helperFelder.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "MMGB", SetHasDBGB, BauSteinTyp.DBGB));
                    break;
                case "02":
                    helperFelder.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "RESERVE7", SetReserve7, BauSteinTyp.Ohne));
                    break;
            }
            // In version "02" position 177 becomes reserve text and HasDBAN stays false.
            switch (VersionsNr)
            {
                case "01":
                    helperFelder.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "MMAN", SetHasDBAN, BauSteinTyp.DBAN));
                    break;
                case "02":
                    helperFelder.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                                                    "RESERVE8", SetReserve8, BauSteinTyp.Ohne));
                    break;
            }
            // Ends at 190, matching MinSatzLaenge.
            helperFelder.Add(new CFeld.Feld(178, 190, 13, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "RESERVE9", SetReserve9, BauSteinTyp.Ohne));

            // A 189-character line throws here. Longer lines are accepted, and the characters past
            // 190 are read as blocks and DBFE data.
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
            }
            // Consistency check between the constant and the layout: with Reserve9 ending at 190,
            // 190 equals 190 and parsing continues.
            if (MinSatzLaenge != helperFelder.Felder[helperFelder.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {helperFelder.Felder[helperFelder.Felder.Count - 1].StelleBis})");
            }

            // Felder füllen!
            CFeldHelper = helperFelder;
            // Every setter is invoked in list order with index 0, so the VERNR setter runs a
            // second time here. Block setters rely on the flags of earlier blocks already being
            // final.
            foreach (var feld in helperFelder.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
            }

            // Puffer ist länger - es gibt Bausteine!
            if (zeile.Length > MinSatzLaenge)
            {
                // Only blocks whose flags survived the identifier check are counted. For example,
                // a version "01" line with DBMM and DBBG confirmed, and with lengths 10 and 20,
                // gives 30. The DBFE text then starts at index 220.
                int bausteinLaenge = 0;
                if (HasDBMM) bausteinLaenge += DBMM.Laenge;
                if (HasDBMS) bausteinLaenge += DBMS.Laenge;
                if (HasDBGZ) bausteinLaenge += DBGZ.Laenge;
                if (HasDBBG) bausteinLaenge += DBBG.Laenge;
                if (HasDBNA) bausteinLaenge += DBNA.Laenge;
                if (HasDBGB) bausteinLaenge += DBGB.Laenge;
                if (HasDBAN) bausteinLaenge += DBAN.Laenge;

                // If the line is shorter than base plus blocks, DbfeContainer is not assigned
                // here. If it is exactly that long, Substring yields an empty string.
                if (Zeile.Length >= MinSatzLaenge + bausteinLaenge)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + bausteinLaenge);
                }
            }
            // Called even for a line of exactly 190 characters, so DBFE is always created by the
            // constructor.
            SetDBFE(DbfeContainer);
        }

        #endregion

        #region Baustein Setter

        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        #endregion

        #region Feld Setter

        /// <summary>
        /// Setters share the signature (name, index) used as the descriptor callback. The name
        /// selects which field's text the helper converts, and this file always passes index 0.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// The value is kept as the helper's string, with no further checking here.
        /// </summary>
        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only in version "01", because only that version adds the MG descriptor.
        /// </summary>
        private void SetMeldegrund(string name, int index)
        {
            Meldegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Kept as a string although the descriptor marks it numeric.
        /// </summary>
        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBMM starts directly after the base record, at MinSatzLaenge. The flag is then replaced
        /// by KennungKorrekt, so a set flag whose block has the wrong identifier ends up false and
        /// its length is skipped by all later offsets.
        /// </summary>
        private void SetHasDBMM(string name, int index)
        {
            HasDBMM = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBMM)
            {
                DBMM = new DBMM(Zeile, MinSatzLaenge);
                HasDBMM = DBMM.KennungKorrekt;
            }
        }

        /// <summary>
        /// Offset is 190 plus DBMM.Laenge when DBMM is confirmed, otherwise 190.
        /// </summary>
        private void SetHasDBMS(string name, int index)
        {
            HasDBMS = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBMS)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                DBMS = new DBMS(Zeile, helperInt);
                HasDBMS = DBMS.KennungKorrekt;
            }
        }

        /// <summary>
        /// Offset adds the lengths of the confirmed DBMM and DBMS, in that order.
        /// </summary>
        private void SetHasDBGZ(string name, int index)
        {
            HasDBGZ = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBGZ)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                if (HasDBMS) { helperInt += DBMS.Laenge; }
                DBGZ = new DBGZ(Zeile, helperInt);
                HasDBGZ = DBGZ.KennungKorrekt;
            }
        }

        /// <summary>
        /// In version "02" HasDBMS and HasDBGZ are false, so this offset counts only DBMM.
        /// </summary>
        private void SetHasDBBG(string name, int index)
        {
            HasDBBG = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBG)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                if (HasDBMS) { helperInt += DBMS.Laenge; }
                if (HasDBGZ) { helperInt += DBGZ.Laenge; }
                DBBG = new DBBG(Zeile, helperInt);
                HasDBBG = DBBG.KennungKorrekt;
            }
        }

        /// <summary>
        /// Offset adds the lengths of every confirmed block from DBMM through DBBG.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                if (HasDBMS) { helperInt += DBMS.Laenge; }
                if (HasDBGZ) { helperInt += DBGZ.Laenge; }
                if (HasDBBG) { helperInt += DBBG.Laenge; }
                DBNA = new DBNA(Zeile, helperInt);
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Runs only in version "01". Offset adds the confirmed blocks from DBMM through DBNA.
        /// </summary>
        private void SetHasDBGB(string name, int index)
        {
            HasDBGB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBGB)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                if (HasDBMS) { helperInt += DBMS.Laenge; }
                if (HasDBGZ) { helperInt += DBGZ.Laenge; }
                if (HasDBBG) { helperInt += DBBG.Laenge; }
                if (HasDBNA) { helperInt += DBNA.Laenge; }
                DBGB = new DBGB(Zeile, helperInt);
                HasDBGB = DBGB.KennungKorrekt;
            }
        }

        /// <summary>
        /// The last block: its offset adds the lengths of all six confirmed blocks before it. For
        /// example, with only DBMM confirmed and its length 10, DBAN starts at 200.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                var helperInt = MinSatzLaenge;
                if (HasDBMM) { helperInt += DBMM.Laenge; }
                if (HasDBMS) { helperInt += DBMS.Laenge; }
                if (HasDBGZ) { helperInt += DBGZ.Laenge; }
                if (HasDBBG) { helperInt += DBBG.Laenge; }
                if (HasDBNA) { helperInt += DBNA.Laenge; }
                if (HasDBGB) { helperInt += DBGB.Laenge; }
                DBAN = new DBAN(Zeile, helperInt);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        #endregion

        #region Reserve Setter

        /// <summary>
        /// Reserve setters store the raw field text as returned by the helper.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve5(string name, int index)
        {
            Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve6(string name, int index)
        {
            Reserve6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve7(string name, int index)
        {
            Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve8(string name, int index)
        {
            Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reads positions 178-190, the last field of the base record.
        /// </summary>
        private void SetReserve9(string name, int index)
        {
            Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
    }
}
