/*
 * Parses one fixed-width RA record line into typed properties and its optional attached blocks.
 * The constructor checks the line and registers each field with a CFeld helper, giving its 1-based
 * start, end and length and a private setter. It then runs every setter so that each one reads its
 * slice of the line. The version number is read early because it decides whether positions 149 to
 * 248 hold a record id plus a reserve or a single reserve. The flags at positions 249 to 251 make
 * their setters build DBRA, DBAP and DBNA blocks placed one after another behind the 351-character
 * fixed part, and the text left after them goes to DBFE.
 */
using System;
using Solratia.svnet.Baustein;

namespace Solratia.svnet.Datensatz
{
    // ############################################################################################################
    // Datensatz RA (Anzeigedatensatz -> Rückmeldung -> ZGRM)
    // ############################################################################################################
    public class DSRA : DatensatzGemeinsam
    {
        #region " öffentliche Variablen "
        /// <summary>
        /// Always assigned at the end of the constructor, from the text that follows the fixed part
        /// and any present blocks.
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// These three blocks are created only when their flag character is set; otherwise they
        /// stay unassigned, so check HasDBRA, HasDBAP or HasDBNA before using them.
        /// </summary>
        public DBRA DBRA;
        public DBAP DBAP;
        public DBNA DBNA;
        #endregion
        #region " öffentliche Methoden "
        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than 351
        /// characters, and when the field table does not end exactly at MinSatzLaenge.
        /// </summary>
        public DSRA(string zeile)
        {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSRA;
            this.MaxVersionNr = "02";
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Concat("Der Puffer für den \"", GetSatzTyp(SatzTyp),
                                                          "\" darf nicht leer sein!"));
            }
            // 351 is the end position of RESERVE2, the last fixed field; the check after the field
            // table enforces that the two agree.
            this.MinSatzLaenge = 351;
            if (zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSatzTyp(SatzTyp), MinSatzLaenge));
            }
            this.Zeile = zeile;
            // Positions in each Feld are 1-based and inclusive, so start 5 and end 9 cover 5
            // characters, matching the length argument.
            var f = new Feld.CFeld(this.Zeile, 0);
            f.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "KE", this.SetKennung));
            f.Add(new Feld.CFeld.Feld(5, 9, 5, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "VF", this.SetVerfahrensmerkmal));
            f.Add(new Feld.CFeld.Feld(10, 24, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "BBNRAB", this.SetBbnrAbsender));
            f.Add(new Feld.CFeld.Feld(25, 39, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "BBNREP", this.SetBbnrEmpfaenger));
            f.Add(new Feld.CFeld.Feld(40, 41, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "VERNR", this.SetVersionsNr));
            // The helper must be assigned before any setter runs, because every setter reads its
            // value through CFeldHelper.
            this.CFeldHelper = f;
            // Only VERNR is set here, so that VersionsNr is known before the switch below picks
            // the layout for positions 149 to 248.
            f.Felder[f.Felder.Count - 1].Setter("VERNR", 0);
            f.Add(new Feld.CFeld.Feld(42, 61, 20, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "ED", this.SetDatumErstellung));
            f.Add(new Feld.CFeld.Feld(62, 62, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "FEKZ", this.SetFehlerKennzeichen));
            f.Add(new Feld.CFeld.Feld(63, 63, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "FEAN", this.SetFehlerAnzahl));
            f.Add(new Feld.CFeld.Feld(64, 75, 12, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                                      "VSNR", this.SetVersicherungsnummer));
            f.Add(new Feld.CFeld.Feld(76, 95, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe,
                                      "AZ-KK", this.SetAktenzeichenKrankenkasse));
            f.Add(new Feld.CFeld.Feld(96, 110, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "BBNRAG", this.SetBbnrAg));
            f.Add(new Feld.CFeld.Feld(111, 130, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe,
                                      "AZ-AG", this.SetAktenzeichenAg));
            f.Add(new Feld.CFeld.Feld(131, 145, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe,
                                      "BBNRAS", this.SetBbnrAbrechnungsStelle));
            f.Add(new Feld.CFeld.Feld(146, 147, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "GD", this.SetAbgabegrund));
            f.Add(new Feld.CFeld.Feld(148, 148, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "KENNZST", this.SetStornierung));
            // Both layouts end at position 248, so the flag and reserve positions that follow are
            // the same for every version.
            switch (this.VersionsNr)
            {
                case "02":
                    f.Add(new Feld.CFeld.Feld(149, 180, 32, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "DS-ID", this.SetDatensatzId));
                    f.Add(new Feld.CFeld.Feld(181, 248, 68, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "RESERVE1", this.SetReserve1));
                    break;
                // Any version other than "02" has no record id, and DatensatzId is left unset.
                default:
                    f.Add(new Feld.CFeld.Feld(149, 248, 100, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                              "RESERVE1", this.SetReserve1));
                    break;
            }
            // The extra block type argument ties each flag field to the block it announces; its
            // setter creates that block as soon as the flag reads true.
            f.Add(new Feld.CFeld.Feld(249, 249, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMRA", this.SetHasDBRA, Baustein.BausteinGemeinsam.BauSteinTyp.DBRA));
            f.Add(new Feld.CFeld.Feld(250, 250, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMAP", this.SetHasDBAP, Baustein.BausteinGemeinsam.BauSteinTyp.DBAP));
            f.Add(new Feld.CFeld.Feld(251, 251, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));
            f.Add(new Feld.CFeld.Feld(252, 351, 100, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,
                                      "RESERVE2", this.SetReserve2));
            // Guards against a field table whose last end position differs from MinSatzLaenge,
            // e.g. after a field length is changed without moving the later fields.
            if (this.MinSatzLaenge != f.Felder[f.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})",
                    GetSatzTyp(SatzTyp), this.MinSatzLaenge, f.Felder[f.Felder.Count - 1].StelleBis));
            }
            // Felder setzen
            this.CFeldHelper = f;
            // Setters run in the order the fields were added, so MMRA is handled before MMAP and
            // MMAP before MMNA; the later block offsets depend on HasDBRA and HasDBAP already
            // being final. VERNR is read a second time here.
            foreach (Feld.CFeld.Feld t in f.Felder)
            {
                t.Setter(t.Name, 0);
            }
            // jetzt die Bausteine lesen und zuweisen
            if (zeile.Length > MinSatzLaenge)
            {
                // Sums the lengths of the blocks that were accepted. For example, with only DBRA
                // present and a DBRA length of 50, the DBFE text starts at index 401.
                int i = 0;
                if (this.HasDBRA)
                {
                    i += this.DBRA.Laenge;
                }
                if (this.HasDBAP)
                {
                    i += this.DBAP.Laenge;
                }
                if (this.HasDBNA)
                {
                    i += this.DBNA.Laenge;
                }
                // Substring is taken only when the line reaches at least the end of the blocks; a
                // line of exactly that length yields an empty container.
                if (this.Zeile.Length >= MinSatzLaenge + i)
                {
                    this.DbfeContainer = this.Zeile.Substring(MinSatzLaenge + i);
                }
            }
            // Called even when no trailing text was cut off, in which case DBFE receives whatever
            // DbfeContainer already held.
            this.SetDBFE(this.DbfeContainer);
        }
        #endregion
        #region " private Methoden "
        // ------------------------------------------------------------
        // DBFE
        // ------------------------------------------------------------
        private void SetDBFE(string dbfeZeile)
        {
            this.DBFE = new DBFE(dbfeZeile);
        }
        private void SetFehlerKennzeichen(string name, int index)
        {
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }
        private void SetVersicherungsnummer(string name, int index)
        {
            this.Versicherungsnummer = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKk = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBbnrAg(string name, int index)
        {
            this.BbnrAg = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAktenzeichenAg(string name, int index)
        {
            this.AktenzeichenAg = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetHasDBRA(string name, int index)
        {
            // The flag character is converted to bool by the helper; the block is then parsed from
            // the full line starting at index 351.
            this.HasDBRA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if(this.HasDBRA)
            {
                this.DBRA = new DBRA(this.Zeile, this.MinSatzLaenge, this.VersionsNr);
                // The flag is downgraded to false when the block's own identifier does not match,
                // so a wrongly set flag does not shift the offsets of later blocks.
                this.HasDBRA = this.DBRA.KennungKorrekt;
            }
        }
        private void SetHasDBAP(string name, int index)
        {
            this.HasDBAP = this.CFeldHelper.GetFieldValueToBool(name, index);
            if(this.HasDBAP)
            {
                // DBAP follows the fixed part directly, or follows DBRA when DBRA was accepted.
                int i = this.MinSatzLaenge;
                if (this.HasDBRA)
                {
                    i += this.DBRA.Laenge;
                }
                this.DBAP = new DBAP(this.Zeile, i);
                // As with DBRA, an identifier mismatch clears HasDBAP while DBAP keeps the object
                // that was built.
                this.HasDBAP = this.DBAP.KennungKorrekt;
            }
        }
        private void SetHasDBNA(string name, int index)
        {
            this.HasDBNA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if(this.HasDBNA)
            {
                // DBNA comes after the fixed part and after every block accepted before it. For
                // example, with DBRA of length 50 and DBAP of length 30, it starts at 351 + 50 +
                // 30 = 431.
                int i = this.MinSatzLaenge;
                if (this.HasDBRA)
                {
                    i += this.DBRA.Laenge;
                }
                if (this.HasDBAP)
                {
                    i += this.DBAP.Laenge;
                }
                this.DBNA = new DBNA(this.Zeile, i);
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
        #region " Eigenschaften "
        /// <summary>
        /// Read from the single numeric character at position 62, so it ranges from 0 to 9;
        /// FehlerAnzahl comes the same way from position 63.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        public int FehlerAnzahl { get; private set; }
        public string Versicherungsnummer { get; private set; }
        public string AktenzeichenKk { get; private set; }
        public string BbnrAg { get; set; }
        public string AktenzeichenAg { get; set; }
        public string BbnrAbrechnungsStelle { get; private set; }
        public string Abgabegrund { get; private set; }
        public string Stornierung { get; private set; }
        public string DatensatzId { get; private set; }
        public string Reserve1 { get; private set; }
        /// <summary>
        /// These flags are true only when the flag character was set and the block's identifier
        /// checked out.
        /// </summary>
        public bool HasDBRA { get; private set; }
        public bool HasDBAP { get; private set; }
        public bool HasDBNA { get; private set; }
        public string Reserve2 { get; private set; }
        #endregion
    }
}
