/*
 * Parses and rebuilds one fixed-width record line whose layout depends on a two-character version
 * read at positions 40 to 41, accepting versions 01, 02 and 03. The parsing constructor builds a
 * version-specific field list with SetFelder, checks the line length against that layout's last
 * end position, and then calls every field setter in position order. The flag setters also parse
 * the optional blocks that follow the fixed part. Each block's start is derived from the lengths
 * of the verified blocks before it, and whatever text remains after the fixed part and blocks goes
 * to DBFE. ToString(versionsNr) rebuilds the line from the current property values and blocks.
 */
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// DSKK
    /// </summary>
    public class DSKK : DatensatzGemeinsam
    {
        /// <summary>
        /// DBFE
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// DBMM
        /// </summary>
        public DBMM DBMM;
        /// <summary>
        /// DBMB
        /// </summary>
        public DBMB DBMB;
        /// <summary>
        /// DBAM
        /// </summary>
        public DBAM DBAM;
        /// <summary>
        /// DBMS
        /// </summary>
        public DBMS DBMS;
        /// <summary>
        /// DBGZ
        /// </summary>
        public DBGZ DBGZ;
        /// <summary>
        /// DBBG
        /// </summary>
        public DBBG DBBG;
        /// <summary>
        /// DBNA
        /// </summary>
        public DBNA DBNA;
        /// <summary>
        /// DBKB
        /// </summary>
        public DBKB DBKB;
        /// <summary>
        /// DBGB
        /// </summary>
        public DBGB DBGB;
        /// <summary>
        /// DBAN
        /// </summary>
        public DBAN DBAN;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DSKK()
        {
            // No line is parsed here, so every block reference stays null and every string
            // property keeps its default; ToString will then emit only the fixed fields, plus
            // whatever blocks and DBFE the caller assigns afterwards.
            this.InitDatensatz();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der csv-Datensatz als String</param>
        public DSKK(string zeile)
        {
            // Must run first: SatzTyp is read by GetSatzTyp in the error message below, and
            // MaxVersionNr is set before any version handling.
            this.InitDatensatz();

            // A null or empty line is rejected with an ArgumentException before anything is
            // assigned; a non-empty but too short line is caught later by AssertMinSatzLaenge.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + this.GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }

            // Zeile verwenden
            this.Zeile = zeile;

            // Versionsnummer aus der Zeile lesen
            this.VersionsNr = this.GetVersionsNr(zeile, 40, 41);

            // Felder festlegen, da diese versionsabhängig sind
            CFeld feld = this.SetFelder(this.VersionsNr);

            // Die Länge des DSKK ist je nach Version unterschiedlich
            this.AssertMinSatzLaenge(feld.Felder[feld.Felder.Count - 1].StelleBis);
            // The length check uses the end position of the last field in the list, which is 190
            // for versions 01 and 02 and 286 for version 03, so a short line fails before any
            // field is read. CFeldHelper must be assigned before the loop below, because every
            // setter reads its value through this.CFeldHelper.
            this.CFeldHelper = feld;

            // Felder initialisieren
            foreach (CFeld.Feld f in feld.Felder)
            {
                // The fields were added in ascending position order, so the setters run left to
                // right, and the order matters. Each block setter computes its start from the Has
                // flags of the blocks before it, so those flags must already be read and verified.
                // Index 0 is passed for every field.
                f.Setter.Invoke(f.Name, 0);
            }

            // Falls die Zeile die min. Satzlänge + Bausteine + DBFE enthält, DBFE bestücken
            // Entweder MinSatzlänge oder MinSatzlänge + Bausteine müssen dazu in Zeile vorhanden sein
            if (zeile.Length > this.MinSatzLaenge)
            {
                // Adds up the lengths of the blocks whose flags survived verification. A flag that
                // was set in the line but whose block identifier did not match was reset to false,
                // so that block adds nothing here. Flags absent from this version's layout stay
                // false and add nothing either.
                int bausteinLaenge = 0;
                if (this.HasDBMM)
                {
                    bausteinLaenge += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    bausteinLaenge += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    bausteinLaenge += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    bausteinLaenge += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    bausteinLaenge += this.DBGZ.Laenge;
                }
                if (this.HasDBBG)
                {
                    bausteinLaenge += this.DBBG.Laenge;
                }
                if (this.HasDBNA)
                {
                    bausteinLaenge += this.DBNA.Laenge;
                }
                if (this.HasDBKB)
                {
                    bausteinLaenge += this.DBKB.Laenge;
                }
                if (this.HasDBGB)
                {
                    bausteinLaenge += this.DBGB.Laenge;
                }
                if (this.HasDBAN)
                {
                    bausteinLaenge += this.DBAN.Laenge;
                }

                // For example, a version 01 line with no blocks gives a start of 190, and
                // Substring's zero-based index 190 is the 191st character, right after the 1-based
                // fixed part ending at 190. If the line is exactly as long as the fixed part plus
                // the blocks, Substring returns an empty string.
                if (this.Zeile.Length >= this.MinSatzLaenge + bausteinLaenge)
                {
                    this.DbfeContainer = this.Zeile.Substring(this.MinSatzLaenge + bausteinLaenge);
                }
            }
            // Runs even when the branch above did not assign DbfeContainer, because the line was
            // not longer than MinSatzLaenge or was shorter than the fixed part plus the blocks. In
            // that case the DbfeContainer value held before this constructor ran is passed on
            // unchanged.
            this.SetDBFE(this.DbfeContainer);
        }

        /// <summary>
        /// Shared by both constructors and ToString, so the record type and the highest accepted
        /// version are reset to the same values each time.
        /// </summary>
        private void InitDatensatz()
        {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSKK;
            this.MaxVersionNr = "03";
        }

        /// <summary>
        /// Builds the field list for one version and, as a side effect, sets MinSatzLaenge, which
        /// the block setters use as the start of the first block. Each Feld receives the current
        /// property value as an argument when it is added. ToString relies on this by setting its
        /// properties before calling here. An unsupported version throws in the first switch.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // This is the default for versions 01 and 02 and equals the end of RESERVE8 at
            // position 190. Version 03 raises it to 286 below.
            this.MinSatzLaenge = 190;

            // The field list reads from this.Zeile, which the parsing constructor sets before
            // calling here; ToString reuses whatever Zeile the instance holds.
            CFeld feld = new CFeld(this.Zeile, 0);
            // Positions are 1-based and inclusive, and the length is end minus start plus one. For
            // example, ABSN spans 10 to 24, which gives 15 characters; the positions run gap-free
            // from 1 upward.
            feld.Add(new CFeld.Feld(1, 04, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(5, 09, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", this.SetVerfahrensmerkmal, this.Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABSN", this.SetBbnrAbsender, this.BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "EPNR", this.SetBbnrEmpfaenger, this.BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            // These are the same positions the constructor passes to GetVersionsNr, so the parsed
            // version and the written VERNR field occupy the same two characters.
            feld.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", this.SetVersionsNr, this.VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", this.SetDatumErstellung, this.ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", this.SetFehlerKennzeichen, this.FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", this.SetFehlerAnzahl, this.FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", this.SetVersicherungsnummer, this.Versicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Only this switch has a default branch, so an unknown version throws here and the
            // later switches need none. Positions 76 to 92 are one 17-character reserve in version
            // 03, and a 2-character field plus a 15-character reserve in versions 01 and 02.
            switch (versionsNr)
            {
                case "03":
                    // 286 equals the end of RESERVE9, the last version 03 field added at the end
                    // of this method, so MinSatzLaenge again matches the layout's last position.
                    this.MinSatzLaenge = 286;
                    feld.Add(new CFeld.Feld(76, 92, 17, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "02":
                    feld.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", this.SetReserve1, this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "01":
                    feld.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MG", this.SetMeldegrund, this.Meldegrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", this.SetReserve2, this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    // Both callers assign VersionsNr to the same value before calling here, so the
                    // message shows the rejected version.
                    throw new System.ArgumentException("Die Version \"" + this.VersionsNr + "\" für den DSKK ist nicht zulässig!");
            }

            // Positions 93 to 170 are the same in every version.
            feld.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", this.SetAktenzeichenKrankenkasse, this.AktenzeichenKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(113, 127, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", this.SetBbnrArbeitgeber, this.BbnrArbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(128, 147, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-AG", this.SetAktenzeichenVerursacher, this.AktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(148, 162, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", this.SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(163, 165, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", this.SetReserve3, this.Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(166, 167, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", this.SetAbgabegrund, this.Abgabegrund, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld.Add(new CFeld.Feld(168, 170, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", this.SetReserve4, this.Reserve4, BausteinGemeinsam.BauSteinTyp.Ohne));
            // Positions 171 to 177 are one-character flags whose meaning varies by version. A flag
            // carrying a block type other than Ohne has a setter that also parses that block, so
            // these entries must stay in position order.
            feld.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMM", this.SetHasDBMM, this.HasDBMM, BausteinGemeinsam.BauSteinTyp.DBMM));

            // Position 172 holds the MMMB flag in version 03, a reserve in version 02 and the MMMS
            // flag in version 01.
            switch (versionsNr)
            {
                case "03":
                    feld.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMB", this.SetHasDBMB, this.HasDBMB, BausteinGemeinsam.BauSteinTyp.DBMB));
                    feld.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAM", this.SetHasDBAM, this.HasDBAM, BausteinGemeinsam.BauSteinTyp.DBAM));
                    break;
                case "02":
                    feld.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", this.SetReserve5, this.Reserve5, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "01":
                    feld.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMS", this.SetHasDBMS, this.HasDBMS, BausteinGemeinsam.BauSteinTyp.DBMS));
                    break;
            }

            // Version 03's position 173 (MMAM) was already added in the previous switch, so this
            // switch has no case for it. Across the switches, each of positions 172 to 177 is
            // filled exactly once per version.
            switch (versionsNr)
            {
                case "02":
                    feld.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", this.SetReserve6, this.Reserve6, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "01":
                    feld.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGZ", this.SetHasDBGZ, this.HasDBGZ, BausteinGemeinsam.BauSteinTyp.DBGZ));
                    break;
            }

            feld.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBG", this.SetHasDBBG, this.HasDBBG, BausteinGemeinsam.BauSteinTyp.DBBG));
            feld.Add(new CFeld.Feld(175, 175, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", this.SetHasDBNA, this.HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));

            // In version 02 a single 2-character reserve covers 176 to 177, so the next switch has
            // nothing to add for 02. Version 03 puts RESERVE7 at 177 here.
            switch (versionsNr)
            {
                case "03":
                    feld.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKB", this.SetHasDBKB, this.HasDBKB, BausteinGemeinsam.BauSteinTyp.DBKB));
                    feld.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", this.SetReserve7, this.Reserve7, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "02":
                    feld.Add(new CFeld.Feld(176, 177, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", this.SetReserve7, this.Reserve7, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "01":
                    feld.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGB", this.SetHasDBGB, this.HasDBGB, BausteinGemeinsam.BauSteinTyp.DBGB));
                    break;
            }

            // Only version 01 has a flag at 177.
            switch (versionsNr)
            {
                case "01":
                    feld.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", this.SetHasDBAN, this.HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    break;
            }

            // Every version ends its common part with this reserve at 178 to 190.
            feld.Add(new CFeld.Feld(178, 190, 13, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", this.SetReserve8, this.Reserve8, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Only version 03 extends the fixed part, with three 32-character fields from 191 to
            // 286. The field named RESERVE9 is read into and written from VorgangsId.
            switch (versionsNr)
            {
                case "03":
                    feld.Add(new CFeld.Feld(191, 222, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", this.SetDatensatzId, this.DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(223, 254, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "DSID_UR", this.SetDatensatzIdUrsprung, this.DatensatzIdUrsprung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    feld.Add(new CFeld.Feld(255, 286, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE9", this.SetVorgangsId, this.VorgangsId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }

            // The caller must store the result in CFeldHelper before invoking any setter, because
            // the setters read through that property rather than through this local list.
            return feld;
        }

        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any previous DBFE with one built from the given text.
            this.DBFE = new DBFE(dbfeZeile);
        }

        #region "CFeld.SetFieldValue" Methoden

        /// <summary>
        /// Every setter in this region receives the field name and index from the field loop and
        /// reads the value through CFeldHelper. This one and SetFehlerAnzahl convert to int, and
        /// the others either keep the string or convert to bool.
        /// </summary>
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

        /// <summary>
        /// The MG field exists only in the version 01 layout. For other versions this setter is
        /// never called, and Meldegrund keeps its current value.
        /// </summary>
        private void SetMeldegrund(string name, int index)
        {
            this.Meldegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            this.BbnrArbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBMM is always the first block, so it starts directly at MinSatzLaenge, which SetFelder
        /// has already set. The flag is then replaced by the block's KennungKorrekt, so a block
        /// whose identifier does not match is not counted in any later offset or in the DBFE start.
        /// </summary>
        private void SetHasDBMM(string name, int index)
        {
            this.HasDBMM = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBMM)
            {
                this.DBMM = new DBMM(this.Zeile, this.MinSatzLaenge);
                this.HasDBMM = this.DBMM.KennungKorrekt;
            }
        }

        /// <summary>
        /// Present only in version 03. DBMB follows DBMM, so its start is MinSatzLaenge plus DBMM's
        /// length if DBMM was verified.
        /// </summary>
        private void SetHasDBMB(string name, int index)
        {
            this.HasDBMB = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBMB)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                this.DBMB = new DBMB(this.Zeile, pos);
                this.HasDBMB = this.DBMB.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBAM follows DBMM and DBMB. For example, with MinSatzLaenge 286 and hypothetical lengths
        /// of 50 for DBMM and 30 for DBMB, it would start at 366.
        /// </summary>
        private void SetHasDBAM(string name, int index)
        {
            this.HasDBAM = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAM)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                this.DBAM = new DBAM(this.Zeile, pos);
                this.HasDBAM = this.DBAM.KennungKorrekt;
            }
        }

        /// <summary>
        /// Present only in version 01, where the DBMB and DBAM flags are not part of the layout, so
        /// DBMM is the only block that can come before DBMS.
        /// </summary>
        private void SetHasDBMS(string name, int index)
        {
            this.HasDBMS = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBMS)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                this.DBMS = new DBMS(this.Zeile, pos);
                this.HasDBMS = this.DBMS.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBGZ exists only in version 01 and comes after DBMM and DBMS in that layout.
        /// </summary>
        private void SetHasDBGZ(string name, int index)
        {
            this.HasDBGZ = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBGZ)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                this.DBGZ = new DBGZ(this.Zeile, pos);
                this.HasDBGZ = this.DBGZ.KennungKorrekt;
            }
        }

        /// <summary>
        /// The DBBG flag exists in every version, so this adds every block that can come before it.
        /// Flags not in the current layout are false and add nothing. For example, in version 01
        /// with DBMM and DBMS verified at hypothetical lengths 40 and 60, DBBG starts at 190 + 40 +
        /// 60 = 290.
        /// </summary>
        private void SetHasDBBG(string name, int index)
        {
            this.HasDBBG = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBBG)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    pos += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    pos += this.DBGZ.Laenge;
                }
                this.DBBG = new DBBG(this.Zeile, pos);
                this.HasDBBG = this.DBBG.KennungKorrekt;
            }
        }

        /// <summary>
        /// Same summation as for DBBG, plus DBBG itself, since DBNA follows it in every version.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            this.HasDBNA = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBNA)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    pos += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    pos += this.DBGZ.Laenge;
                }
                if (this.HasDBBG)
                {
                    pos += this.DBBG.Laenge;
                }
                this.DBNA = new DBNA(this.Zeile, pos);
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBKB exists only in version 03. Its start includes DBNA, the block just before it at
        /// flag position 175.
        /// </summary>
        private void SetHasDBKB(string name, int index)
        {
            this.HasDBKB = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBKB)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    pos += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    pos += this.DBGZ.Laenge;
                }
                if (this.HasDBBG)
                {
                    pos += this.DBBG.Laenge;
                }
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                this.DBKB = new DBKB(this.Zeile, pos);
                this.HasDBKB = this.DBKB.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBGB exists only in version 01. Unlike the other blocks, its constructor also receives
        /// the record's VersionsNr, and ToString likewise passes the version to DBGB's own
        /// ToString.
        /// </summary>
        private void SetHasDBGB(string name, int index)
        {
            this.HasDBGB = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBGB)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    pos += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    pos += this.DBGZ.Laenge;
                }
                if (this.HasDBBG)
                {
                    pos += this.DBBG.Laenge;
                }
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                this.DBGB = new DBGB(this.Zeile, pos, null, this.VersionsNr, null);
                this.HasDBGB = this.DBGB.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBAN exists only in version 01 and is the last block in that layout, so its start
        /// includes the verified DBGB.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            this.HasDBAN = this.CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBAN)
            {
                int pos = this.MinSatzLaenge;
                if (this.HasDBMM)
                {
                    pos += this.DBMM.Laenge;
                }
                if (this.HasDBMB)
                {
                    pos += this.DBMB.Laenge;
                }
                if (this.HasDBAM)
                {
                    pos += this.DBAM.Laenge;
                }
                if (this.HasDBMS)
                {
                    pos += this.DBMS.Laenge;
                }
                if (this.HasDBGZ)
                {
                    pos += this.DBGZ.Laenge;
                }
                if (this.HasDBBG)
                {
                    pos += this.DBBG.Laenge;
                }
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBGB)
                {
                    pos += this.DBGB.Laenge;
                }
                this.DBAN = new DBAN(this.Zeile, pos);
                this.HasDBAN = this.DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// The reserve setters keep the raw text. Which reserves are filled depends on the version:
        /// for example, Reserve5 and Reserve6 are filled only in version 02, and Reserve1 spans 17
        /// characters in version 03 but 2 in the others.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            this.Reserve4 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve5(string name, int index)
        {
            this.Reserve5 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve6(string name, int index)
        {
            this.Reserve6 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve7(string name, int index)
        {
            this.Reserve7 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve8(string name, int index)
        {
            this.Reserve8 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DatensatzId, DatensatzIdUrsprung and VorgangsId are filled only from version 03 lines.
        /// Otherwise they keep their current values.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzIdUrsprung(string name, int index)
        {
            this.DatensatzIdUrsprung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorgangsId(string name, int index)
        {
            this.VorgangsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// FEKZ
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// FEAN
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// VSNR
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// MG
        /// </summary>
        public string Meldegrund { get; set; }

        /// <summary>
        ///  AZ-KK
        /// </summary>
        public string AktenzeichenKrankenkasse { get; set; }

        /// <summary>
        /// BBNRAG
        /// </summary>
        public string BbnrArbeitgeber { get; set; }

        /// <summary>
        ///  AZ-AG
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// BBNRAS
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        ///  GD
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// MMMM
        /// </summary>
        public bool HasDBMM { get; set; }

        /// <summary>
        /// MMMB
        /// </summary>
        public bool HasDBMB { get; set; }

        /// <summary>
        /// MMAM
        /// </summary>
        public bool HasDBAM { get; set; }

        /// <summary>
        /// MMMS
        /// </summary>
        public bool HasDBMS { get; set; }

        /// <summary>
        /// MMGZ
        /// </summary>
        public bool HasDBGZ { get; set; }

        /// <summary>
        /// MMBG
        /// </summary>
        public bool HasDBBG { get; set; }

        /// <summary>
        /// MMNA
        /// </summary>
        public bool HasDBNA { get; set; }

        /// <summary>
        /// MMKB
        /// </summary>
        public bool HasDBKB { get; set; }

        /// <summary>
        /// MMGB
        /// </summary>
        public bool HasDBGB { get; set; }

        /// <summary>
        /// MMAN
        /// </summary>
        public bool HasDBAN { get; set; }

        /// <summary>
        /// RESERVE1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// RESERVE2
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// RESERVE3
        /// </summary>
        public string Reserve3 { get; set; }

        /// <summary>
        /// RESERVE4
        /// </summary>
        public string Reserve4 { get; set; }

        /// <summary>
        /// RESERVE5
        /// </summary>
        public string Reserve5 { get; set; }

        /// <summary>
        /// RESERVE6
        /// </summary>
        public string Reserve6 { get; set; }

        /// <summary>
        /// RESERVE7
        /// </summary>
        public string Reserve7 { get; set; }

        /// <summary>
        /// RESERVE8
        /// </summary>
        public string Reserve8 { get; set; }

        /// <summary>
        /// DS-ID
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// DSID_UR
        /// </summary>
        public string DatensatzIdUrsprung { get; set; }

        /// <summary>
        /// RESERVE9
        /// </summary>
        public string VorgangsId { get; set; }
        #endregion

        #region "ToString"

        /// <summary>
        /// Gibt die aktuelle Datensatzzeile zurück
        /// </summary>
        /// <param name="versionsNr">Die Versionsnummer des Datensatzes</param>
        public string ToString(string versionsNr)
        {
            // Restores SatzTyp, so the Kennung written at positions 1 to 4 comes from the record
            // type rather than from any value parsed earlier.
            this.InitDatensatz();

            // evtl. aktuelle Werte über Property setzen
            this.Kennung = this.GetSatzTyp(this.SatzTyp);

            // The requested version, not the one parsed, decides the layout and the VERNR field,
            // so a parsed record can be written out in another supported version.
            this.VersionsNr = versionsNr;

            // Die "HasDB.."-Flags setzen, je nachdem, ob die Bausteine befüllt sind
            this.HasDBMM = this.DBMM != null;
            // Each flag is rebuilt from whether its block object is assigned, which overrides the
            // flags read during parsing. For example, a caller that sets DBBG to null gets a DBBG
            // flag of false and no DBBG text.
            this.HasDBMB = this.DBMB != null;
            this.HasDBAM = this.DBAM != null;
            this.HasDBMS = this.DBMS != null;
            this.HasDBGZ = this.DBGZ != null;
            this.HasDBBG = this.DBBG != null;
            this.HasDBNA = this.DBNA != null;
            this.HasDBKB = this.DBKB != null;
            this.HasDBGB = this.DBGB != null;
            this.HasDBAN = this.DBAN != null;

            // The flags and other properties must be set before this call, because each Feld takes
            // its value when it is added. The call also resets MinSatzLaenge and throws for a
            // version other than 01, 02 or 03.
            CFeld feld = this.SetFelder(versionsNr);

            var datensatz = new StringBuilder(string.Empty);

            // Fields are appended in position order, each formatted by CFeld from the value it
            // captured in SetFelder.
            foreach (CFeld.Feld f in feld.Felder)
            {
                datensatz.Append(feld.GetFieldValue(f.Name, f.FieldValue));
            }
            // Blocks are appended in the order the parsing constructor expects when it computes
            // their offsets. Each one is written whenever its reference is non-null.
            if (this.DBMM != null)
            {
                datensatz.Append(this.DBMM.ToString());
            }
            if (this.DBMB != null)
            {
                datensatz.Append(this.DBMB.ToString());
            }
            if (this.DBAM != null)
            {
                datensatz.Append(this.DBAM.ToString());
            }
            if (this.DBMS != null)
            {
                datensatz.Append(this.DBMS.ToString());
            }
            if (this.DBGZ != null)
            {
                datensatz.Append(this.DBGZ.ToString());
            }
            if (this.DBBG != null)
            {
                datensatz.Append(this.DBBG.ToString());
            }
            if (this.DBNA != null)
            {
                datensatz.Append(this.DBNA.ToString());
            }
            if (this.DBKB != null)
            {
                datensatz.Append(this.DBKB.ToString());
            }
            if (this.DBGB != null)
            {
                // DBGB is the only block serialized with the version, matching the version
                // argument it receives when parsed.
                datensatz.Append(this.DBGB.ToString(string.Empty, versionsNr, string.Empty));
            }
            if (this.DBAN != null)
            {
                datensatz.Append(this.DBAN.ToString());
            }
            // DBFE always comes last. If it is null, the null-conditional yields a null string,
            // and StringBuilder.Append(string) adds nothing for null, so the line ends after the
            // blocks.
            datensatz.Append(this.DBFE?.ToString());

            // The result's length follows from the chosen layout plus each block's text and the
            // DBFE text.
            return datensatz.ToString();
        }
        #endregion
    }
}
