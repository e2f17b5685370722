/*
 * Parses one fixed-width DSAB text line into header properties and a chain of optional building
 * blocks, and can turn those objects back into a line. The parsing constructor reads the version
 * number first and picks one of three field layouts through SetFelder. It then calls every field's
 * setter in layout order. The setters for the presence flags and counts construct the blocks at
 * running offsets, so each one depends on the flags and lengths set before it. Whatever text is
 * left after the header and all blocks becomes the DBFE block. ToString(versionsNr) rebuilds the
 * flags and counts from the objects, writes the header in the requested layout and appends the
 * blocks in the same order the parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Header state such as Zeile, VersionsNr, MinSatzLaenge, CFeldHelper, Kennung and
    /// DbfeContainer lives in the DatensatzGemeinsam base, and the setter methods here write the
    /// DSAB-specific properties declared below.
    /// </summary>
    public class DSAB : DatensatzGemeinsam
    {
        #region Felder
        // Teilsatz
        public DBFE DBFE;
        /// <summary>
        /// Each single block is set only when its presence flag reads true. It stays null
        /// otherwise, and in the parsing constructor it also stays null for a layout that has no
        /// flag for it.
        /// </summary>
        public DBNA DBNA;
        public DBAN DBAN;
        public DBAG DBAG;
        public DBAB DBAB;
        /// <summary>
        /// In the parsing constructor, a block list is created only when its count is above zero.
        /// Otherwise it stays null, which is why every length sum guards on the count rather than
        /// on the list.
        /// </summary>
        public List<DBSE> DBSE;
        public DBSA DBSA;
        public List<DBSB> DBSB;
        /// <summary>
        /// Only the default layout has a count field (MMSV) for these blocks, so lines in versions
        /// 02 and 03 never fill this list.
        /// </summary>
        public List<DBSVALG> DBSVALG;
        public List<DBAZ> DBAZ;
        public List<DBEN> DBEN;
        public List<DBFZ> DBFZ;
        public DBHA DBHA;
        public DBKE DBKE;
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Builds an empty record for assembling output. It sets the record type and gives every
        /// repeating block an empty list, so callers can Add to them before calling ToString.
        /// </summary>
        public DSAB()
        {
            InitDatensatz();

            DBSE = new List<DBSE>();
            DBSB = new List<DBSB>();
            DBSVALG = new List<DBSVALG>();
            DBAZ = new List<DBAZ>();
            DBEN = new List<DBEN>();
            DBFZ = new List<DBFZ>();
        }

        /// <summary>
        /// Parses a complete line. The header fields must be in place before the blocks are read,
        /// because block offsets depend on the header's flag and count fields.
        /// </summary>
        public DSAB(string zeile)
        {
            // InitDatensatz runs before the empty check so that SatzTyp is already set for the
            // exception message.
            InitDatensatz();

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            Zeile = zeile;
            // Lines that start with the DSABALG marker use the default layout, where the version
            // sits in positions 25–26. All other lines are read as the newer layout with the
            // version in positions 5–6. Any value other than 02 or 03 falls through to the default
            // layout in SetFelder.
            VersionsNr = zeile.StartsWith("DSABALG") ? GetVersionsNr(zeile, 25, 26) : GetVersionsNr(zeile, 5, 6);
            // SetFelder also sets MinSatzLaenge to 177 or 174 as a side effect, and the steps
            // below rely on that.
            CFeld cFeldHelper = SetFelder(VersionsNr);

            // The last field's end position equals the header length (177 or 174), so a line
            // shorter than the whole header is rejected before any field is read.
            AssertMinSatzLaenge(cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis);

            // FeldHelper speichern
            CFeldHelper = cFeldHelper;

            // Die Felderinhalte mit Leerstrings initialisieren. 
            // Das ist notwendig um zu vermeiden, dass Null-Pointer Ausnahmen fliegen.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // Each setter reads its field from Zeile through CFeldHelper, so CFeldHelper must
                // be assigned first. The setters run in layout order, and the flag and count
                // setters read HasDBNA, AnzahlDBSE and the like set by earlier fields to find
                // their start offset.
                feld.Setter(feld.Name, 0);
            }

            // When the line is no longer than the header, no blocks can follow. DbfeContainer then
            // keeps its inherited value and is still passed to SetDBFE.
            if (zeile.Length > MinSatzLaenge)
            {
                // Adds up the lengths of all blocks in the order the parser reads them, giving the
                // offset where the trailing DBFE text starts.
                int len = 0;

                if (HasDBNA) { len += DBNA.Laenge; }
                if (HasDBAN) { len += DBAN.Laenge; }
                if (HasDBAG) { len += DBAG.Laenge; }
                if (HasDBAB) { len += DBAB.Laenge; }

                // Blocks whose flag was cleared because their identifier check failed are no
                // longer counted here, even though the block object was created.
                if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
                if (HasDBSA) { len += DBSA.Laenge; }
                if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
                if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }
                if (AnzahlDBAZ > 0) { len += DBAZ.Sum(dbaz => dbaz.Laenge); }
                if (AnzahlDBEN > 0) { len += DBEN.Sum(dben => dben.Laenge); }
                if (AnzahlDBFZ > 0) { len += DBFZ.Sum(dbfz => dbfz.Laenge); }
                if (HasDBHA) { len += DBHA.Laenge; }
                if (HasDBKE) { len += DBKE.Laenge; }

                // Example: with a header of 177 and blocks totalling 100, a line of 300 characters
                // gives the 23 characters from index 277 to DBFE. A line of exactly 277 characters
                // gives no trailing text.
                if (Zeile.Length > MinSatzLaenge + len)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + len);
                }
            }

            // Always runs, so DBFE is constructed even when no trailing text was found.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Builds the field table for one version. Each entry gives its 1-based inclusive start and
        /// end, its length, its data and requirement types, its name, a setter used during parsing,
        /// the current property value used when writing, and the block type it announces. Because
        /// property values are captured here, ToString must set the properties before calling this
        /// method.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // The helper is bound to Zeile, which is null for a record built with the
            // parameterless constructor. ToString only uses the field list and GetFieldValue from
            // it.
            CFeld cFeldHelper = new CFeld(Zeile, 0);

            switch (versionsNr)
            {
                // Version 03 splits positions 111–150 into a 32-character DSID and an 8-character
                // RESERVE1. It also has MMSA/MMSB flags and a RESERVE2 where the default layout
                // has MMSV.
                case "03":
                    MinSatzLaenge = 177;

                    // Feldinhalte verteilen
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZVU", SetAktenzeichenVerursacher, AktenzeichenVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(111, 142, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, DatensatzId, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(143, 150, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEG", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis, BauSteinTyp.Ohne));
                    // From here on, each field is a presence flag or a count. Its setter also
                    // parses the matching block or blocks right behind the header and any blocks
                    // before it.
                    cFeldHelper.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BauSteinTyp.DBNA));
                    cFeldHelper.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BauSteinTyp.DBAN));
                    cFeldHelper.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BauSteinTyp.DBAG));
                    cFeldHelper.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BauSteinTyp.DBAB));
                    cFeldHelper.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSE", SetAnzahlDBSE, AnzahlDBSE, BauSteinTyp.DBSE));
                    // RESERVE2 takes positions 165–166, the slot used for the MMSV count in the
                    // default layout, so versions 02 and 03 leave AnzahlDBSV at its default.
                    cFeldHelper.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BauSteinTyp.DBSA));
                    cFeldHelper.Add(new CFeld.Feld(168, 169, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSB", SetAnzahlDBSB, AnzahlDBSB, BauSteinTyp.DBSB));
                    cFeldHelper.Add(new CFeld.Feld(170, 171, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAZ", SetAnzahlDBAZ, AnzahlDBAZ, BauSteinTyp.DBAZ));
                    cFeldHelper.Add(new CFeld.Feld(172, 173, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEN", SetAnzahlDBEN, AnzahlDBEN, BauSteinTyp.DBEN));
                    cFeldHelper.Add(new CFeld.Feld(174, 175, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BauSteinTyp.DBFZ));
                    cFeldHelper.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHA", SetHasDBHA, HasDBHA, BauSteinTyp.DBHA));
                    cFeldHelper.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKE", SetHasDBKE, HasDBKE, BauSteinTyp.DBKE));
                    break;
                // Version 02 matches 03 except that DSID covers all 40 positions 111–150 and there
                // is no RESERVE1.
                case "02":
                    MinSatzLaenge = 177;

                    // Feldinhalte verteilen
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZVU", SetAktenzeichenVerursacher, AktenzeichenVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, DatensatzId, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEG", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BauSteinTyp.DBNA));
                    cFeldHelper.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BauSteinTyp.DBAN));
                    cFeldHelper.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BauSteinTyp.DBAG));
                    cFeldHelper.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BauSteinTyp.DBAB));
                    cFeldHelper.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSE", SetAnzahlDBSE, AnzahlDBSE, BauSteinTyp.DBSE));
                    cFeldHelper.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BauSteinTyp.DBSA));
                    cFeldHelper.Add(new CFeld.Feld(168, 169, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSB", SetAnzahlDBSB, AnzahlDBSB, BauSteinTyp.DBSB));
                    cFeldHelper.Add(new CFeld.Feld(170, 171, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAZ", SetAnzahlDBAZ, AnzahlDBAZ, BauSteinTyp.DBAZ));
                    cFeldHelper.Add(new CFeld.Feld(172, 173, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEN", SetAnzahlDBEN, AnzahlDBEN, BauSteinTyp.DBEN));
                    cFeldHelper.Add(new CFeld.Feld(174, 175, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BauSteinTyp.DBFZ));
                    cFeldHelper.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHA", SetHasDBHA, HasDBHA, BauSteinTyp.DBHA));
                    cFeldHelper.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKE", SetHasDBKE, HasDBKE, BauSteinTyp.DBKE));
                    break;

                // The default layout is 174 characters long. VF and BBNRAB come before VERNR,
                // which sits at 25–26. It has no reserve fields and no MMSA or MMSB fields, so
                // DBSA and DBSB are never parsed for it.
                default:
                    MinSatzLaenge = 174;

                    // Feldinhalte verteilen
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(25, 26, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZVU", SetAktenzeichenVerursacher, AktenzeichenVerursacher, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, DatensatzId, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEG", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BauSteinTyp.DBNA));
                    cFeldHelper.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BauSteinTyp.DBAN));
                    cFeldHelper.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BauSteinTyp.DBAG));
                    cFeldHelper.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BauSteinTyp.DBAB));
                    cFeldHelper.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSE", SetAnzahlDBSE, AnzahlDBSE, BauSteinTyp.DBSE));
                    // MMSV exists only in this layout. Its count drives SetAnzahlDBSV, which
                    // places the DBSVALG blocks after the DBSB blocks.
                    cFeldHelper.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSV, AnzahlDBSV, BauSteinTyp.DBSVALG));
                    cFeldHelper.Add(new CFeld.Feld(167, 168, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAZ", SetAnzahlDBAZ, AnzahlDBAZ, BauSteinTyp.DBAZ));
                    cFeldHelper.Add(new CFeld.Feld(169, 170, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEN", SetAnzahlDBEN, AnzahlDBEN, BauSteinTyp.DBEN));
                    cFeldHelper.Add(new CFeld.Feld(171, 172, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BauSteinTyp.DBFZ));
                    cFeldHelper.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHA", SetHasDBHA, HasDBHA, BauSteinTyp.DBHA));
                    cFeldHelper.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKE", SetHasDBKE, HasDBKE, BauSteinTyp.DBKE));
                    break;
            }

            // The caller decides whether to store the helper. The parsing constructor stores it in
            // CFeldHelper, while ToString uses it only to format the header.
            return cFeldHelper;
        }

        /// <summary>
        /// Both constructors and ToString call this so the record type and the highest supported
        /// version ("03") are always set.
        /// </summary>
        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.DSAB;
            MaxVersionNr = "03";
        }

        /// <summary>
        /// Builds the trailing block from the leftover text. The argument can be the inherited
        /// DbfeContainer value when no leftover text was found.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Each setter has the delegate signature stored in CFeld.Feld. It ignores everything but
        /// the field name and index, and converts the text through CFeldHelper into the property's
        /// type.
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
        /// This field is marked Pflichtangabe while the neighbouring reference fields are
        /// Kannangabe. The setter itself reads the value the same way in both cases.
        /// </summary>
        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// AVBEG is declared Numerisch in the layout but kept as a string, so leading zeros and the
        /// original width survive.
        /// </summary>
        private void SetBeginnArbeitsverhaeltnis(string name, int index)
        {
            BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBNA is the first block after the header, so it starts at offset MinSatzLaenge, the
        /// 0-based index just past the header (177 or 174).
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBNA)
            {
                DBNA = new DBNA(Zeile, MinSatzLaenge);
                // If the block at that offset does not carry the expected identifier, the flag is
                // cleared. Every later offset calculation then skips this block's length.
                if (!DBNA.KennungKorrekt)
                {
                    HasDBNA = false;
                }
            }
        }

        /// <summary>
        /// DBAN starts right after the header plus DBNA when DBNA was accepted. Example: a header
        /// of 177 with a DBNA of length 40 gives index 217.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBAN)
            {
                int indexAuftrag = MinSatzLaenge;
                if (HasDBNA)
                {
                    indexAuftrag += DBNA.Laenge;
                }

                DBAN = new DBAN(Zeile, indexAuftrag);
                if (!DBAN.KennungKorrekt)
                {
                    HasDBAN = false;
                }
            }
        }

        /// <summary>
        /// The offset for each block is rebuilt from the header length plus the lengths of all
        /// accepted blocks before it, in the fixed order NA, AN, AG, AB.
        /// </summary>
        private void SetHasDBAG(string name, int index)
        {
            HasDBAG = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBAG)
            {
                int indexAuftraggeber = MinSatzLaenge;
                if (HasDBNA)
                {
                    indexAuftraggeber += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    indexAuftraggeber += DBAN.Laenge;
                }

                DBAG = new DBAG(Zeile, indexAuftraggeber);
                if (!DBAG.KennungKorrekt)
                {
                    HasDBAG = false;
                }
            }
        }

        /// <summary>
        /// Same scheme as the earlier single blocks, with the accepted NA, AN and AG lengths added
        /// to reach this block's start.
        /// </summary>
        private void SetHasDBAB(string name, int index)
        {
            HasDBAB = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBAB)
            {
                int indexAbrechnungsStelle = MinSatzLaenge;
                if (HasDBNA)
                {
                    indexAbrechnungsStelle += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    indexAbrechnungsStelle += DBAN.Laenge;
                }

                if (HasDBAG)
                {
                    indexAbrechnungsStelle += DBAG.Laenge;
                }

                DBAB = new DBAB(Zeile, indexAbrechnungsStelle);
                if (!DBAB.KennungKorrekt)
                {
                    HasDBAB = false;
                }
            }
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reads the DBSE count and parses that many consecutive blocks directly after the single
        /// NA–AB blocks. Each block's own Laenge moves the offset to the next one.
        /// </summary>
        private void SetAnzahlDBSE(string name, int index)
        {
            AnzahlDBSE = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0)
            {
                // Replaces any existing list. With a count of 0 the field keeps its previous
                // value, which is null in the parsing constructor.
                DBSE = new List<DBSE>();
                for (int i = 0; i < AnzahlDBSE; i++)
                {
                    // The version number is passed through because the DBSE block's own layout
                    // depends on it.
                    DBSE.Add(new DBSE(Zeile, len, VersionsNr));
                    len += DBSE[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBSA sits after the full run of DBSE blocks, so their lengths are summed from the list
        /// built by SetAnzahlDBSE, which runs first.
        /// </summary>
        private void SetHasDBSA(string name, int index)
        {
            HasDBSA = CFeldHelper.GetFieldValueToBool(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }

            if (HasDBSA)
            {
                DBSA = new DBSA(Zeile, len);
                // A failed identifier check clears the flag, so the DBSB blocks that follow are
                // placed as if no DBSA were present.
                if (!DBSA.KennungKorrekt) { HasDBSA = false; }
            }
        }

        /// <summary>
        /// DBSB blocks follow DBSA. Only layouts 02 and 03 have a count field for them, so this
        /// setter never runs for the default layout.
        /// </summary>
        private void SetAnzahlDBSB(string name, int index)
        {
            AnzahlDBSB = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
            if (HasDBSA) { len += DBSA.Laenge; }

            if (AnzahlDBSB > 0)
            {
                // The list is created with the announced count as its initial capacity.
                DBSB = new List<DBSB>(AnzahlDBSB);
                for (int i = 0; i < AnzahlDBSB; i++)
                {
                    DBSB.Add(new DBSB(Zeile, len));
                    len += DBSB[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBSVALG blocks follow the DBSB blocks. They are reached only through the default
        /// layout's MMSV field.
        /// </summary>
        private void SetAnzahlDBSV(string name, int index)
        {
            AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
            if (HasDBSA) { len += DBSA.Laenge; }
            if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }

            if (AnzahlDBSV > 0)
            {
                DBSVALG = new List<DBSVALG>();
                for (int i = 0; i < AnzahlDBSV; i++)
                {
                    DBSVALG.Add(new DBSVALG(Zeile, len));
                    len += DBSVALG[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBAZ blocks start after every block type read before them. Each running sum repeats the
        /// full chain from the header, so changing the block order means changing every setter and
        /// the constructor's trailing sum.
        /// </summary>
        private void SetAnzahlDBAZ(string name, int index)
        {
            AnzahlDBAZ = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
            if (HasDBSA) { len += DBSA.Laenge; }
            if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
            if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }

            if (AnzahlDBAZ > 0)
            {
                DBAZ = new List<DBAZ>(AnzahlDBAZ);
                for (int i = 0; i < AnzahlDBAZ; i++)
                {
                    DBAZ.Add(new DBAZ(Zeile, len));
                    len += DBAZ[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBEN blocks come after the DBAZ blocks and receive the version number for their own
        /// layout.
        /// </summary>
        private void SetAnzahlDBEN(string name, int index)
        {
            AnzahlDBEN = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
            if (HasDBSA) { len += DBSA.Laenge; }
            if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
            if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }
            if (AnzahlDBAZ > 0) { len += DBAZ.Sum(dbaz => dbaz.Laenge); }

            if (AnzahlDBEN > 0)
            {
                DBEN = new List<DBEN>();
                for (int i = 0; i < AnzahlDBEN; i++)
                {
                    DBEN.Add(new DBEN(Zeile, len, VersionsNr));
                    len += DBEN[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBFZ blocks are the last repeating group. Only DBHA, DBKE and the trailing DBFE text
        /// come after them.
        /// </summary>
        private void SetAnzahlDBFZ(string name, int index)
        {
            AnzahlDBFZ = CFeldHelper.GetFieldValueToInt(name, index);

            int len = MinSatzLaenge;
            if (HasDBNA) { len += DBNA.Laenge; }
            if (HasDBAN) { len += DBAN.Laenge; }
            if (HasDBAG) { len += DBAG.Laenge; }
            if (HasDBAB) { len += DBAB.Laenge; }

            if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
            if (HasDBSA) { len += DBSA.Laenge; }
            if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
            if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }
            if (AnzahlDBAZ > 0) { len += DBAZ.Sum(dbaz => dbaz.Laenge); }
            if (AnzahlDBEN > 0) { len += DBEN.Sum(dben => dben.Laenge); }

            if (AnzahlDBFZ > 0)
            {
                DBFZ = new List<DBFZ>();
                for (int i = 0; i < AnzahlDBFZ; i++)
                {
                    DBFZ.Add(new DBFZ(Zeile, len));
                    len += DBFZ[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBHA comes after all repeating groups. Its offset is built only when the flag is set,
        /// since nothing else is constructed otherwise.
        /// </summary>
        private void SetHasDBHA(string name, int index)
        {
            HasDBHA = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBHA)
            {
                int len = MinSatzLaenge;
                if (HasDBNA) { len += DBNA.Laenge; }
                if (HasDBAN) { len += DBAN.Laenge; }
                if (HasDBAG) { len += DBAG.Laenge; }
                if (HasDBAB) { len += DBAB.Laenge; }

                if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
                if (HasDBSA) { len += DBSA.Laenge; }
                if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
                if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }
                if (AnzahlDBAZ > 0) { len += DBAZ.Sum(dbaz => dbaz.Laenge); }
                if (AnzahlDBEN > 0) { len += DBEN.Sum(dben => dben.Laenge); }
                if (AnzahlDBFZ > 0) { len += DBFZ.Sum(dbfz => dbfz.Laenge); }

                DBHA = new DBHA(Zeile, len);
                if (!DBHA.KennungKorrekt) { HasDBHA = false; }
            }
        }

        /// <summary>
        /// DBKE is the last block before the trailing DBFE text. Its offset therefore also includes
        /// DBHA when that block was accepted.
        /// </summary>
        private void SetHasDBKE(string name, int index)
        {
            HasDBKE = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBKE)
            {
                int len = MinSatzLaenge;
                if (HasDBNA) { len += DBNA.Laenge; }
                if (HasDBAN) { len += DBAN.Laenge; }
                if (HasDBAG) { len += DBAG.Laenge; }
                if (HasDBAB) { len += DBAB.Laenge; }

                if (AnzahlDBSE > 0) { len += DBSE.Sum(dbse => dbse.Laenge); }
                if (HasDBSA) { len += DBSA.Laenge; }
                if (AnzahlDBSB > 0) { len += DBSB.Sum(dbsb => dbsb.Laenge); }
                if (AnzahlDBSV > 0) { len += DBSVALG.Sum(dbsv => dbsv.Laenge); }
                if (AnzahlDBAZ > 0) { len += DBAZ.Sum(dbaz => dbaz.Laenge); }
                if (AnzahlDBEN > 0) { len += DBEN.Sum(dben => dben.Laenge); }
                if (AnzahlDBFZ > 0) { len += DBFZ.Sum(dbfz => dbfz.Laenge); }

                if (HasDBHA) { len += DBHA.Laenge; }

                // Like DBSE and DBEN, DBKE takes the version number because its layout varies by
                // version.
                DBKE = new DBKE(Zeile, len, VersionsNr);
                if (!DBKE.KennungKorrekt) { HasDBKE = false; }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Numeric header values are parsed through GetFieldValueToInt. A malformed value is
        /// handled by that helper, not here.
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        public int FehlerAnzahl { get; set; }

        public string Versicherungsnummer { get; set; }

        public string BbnrVerursacher { get; set; }

        public string BbnrAbrechnungsStelle { get; set; }

        public string AktenzeichenVerursacher { get; set; }

        public string DatensatzId { get; set; }

        public string BeginnArbeitsverhaeltnis { get; set; }

        /// <summary>
        /// During parsing these flags end up true only when the flag character read as true and the
        /// block passed its identifier check. ToString recomputes them from whether the block
        /// object is non-null.
        /// </summary>
        public bool HasDBNA { get; set; }

        public bool HasDBAN { get; set; }

        public bool HasDBAG { get; set; }

        public bool HasDBAB { get; set; }

        /// <summary>
        /// The counts come from the line during parsing and are read by later setters to skip
        /// earlier groups. ToString overwrites them with the list sizes.
        /// </summary>
        public int AnzahlDBSE { get; set; }

        /// <summary>
        /// Stays 0 for versions 02 and 03, because those layouts have no MMSV field.
        /// </summary>
        public int AnzahlDBSV { get; set; }

        public int AnzahlDBAZ { get; set; }

        public int AnzahlDBEN { get; set; }

        public int AnzahlDBFZ { get; set; }

        public bool HasDBHA { get; set; }

        public bool HasDBKE { get; set; }

        public bool HasDBSA { get; set; }

        public int AnzahlDBSB { get; set; }

        /// <summary>
        /// Filled only for version 03, where RESERVE1 exists. In other versions it keeps its
        /// default value.
        /// </summary>
        public string Reserve1 { get; set; }

        public string Reserve2 { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the record in the layout of versionsNr, which may differ from the version it was
        /// parsed with. The header comes first, then each block in parse order, then DBFE.
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Restores the record type so the Kennung written into the header is always the DSAB
            // type, whatever state the object is in.
            InitDatensatz();

            // Ausgabe aus Properties erstellen.
            Kennung = GetSatzTyp(SatzTyp);
            // Set before SetFelder so the VERNR field captures the requested version rather than
            // the parsed one.
            VersionsNr = versionsNr;

            // The flags and counts are derived from the actual objects so the header always
            // describes the blocks appended below. This must happen before SetFelder captures the
            // property values.
            HasDBNA = DBNA != null;
            HasDBAN = DBAN != null;
            HasDBAG = DBAG != null;
            HasDBAB = DBAB != null;
            // A null list makes the lifted comparison false, so the count becomes 0. For example,
            // a null DBSE gives 0 and a list of 3 gives 3.
            AnzahlDBSE = DBSE?.Count > 0 ? DBSE.Count : 0;
            HasDBSA = DBSA != null;
            HasDBSA = DBSA != null;
            AnzahlDBSB = DBSB?.Count > 0 ? DBSB.Count : 0;
            AnzahlDBSV = DBSVALG?.Count > 0 ? DBSVALG.Count : 0;
            AnzahlDBAZ = DBAZ?.Count > 0 ? DBAZ.Count : 0;
            AnzahlDBEN = DBEN?.Count > 0 ? DBEN.Count : 0;
            AnzahlDBFZ = DBFZ?.Count > 0 ? DBFZ.Count : 0;
            HasDBHA = DBHA != null;
            HasDBKE = DBKE != null;

            // Rebuilding the field table here snapshots the properties just set. It also resets
            // MinSatzLaenge to the header length of versionsNr.
            CFeld cFeld = SetFelder(versionsNr);
            StringBuilder sb = new StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each header field is formatted by GetFieldValue from its captured value, in
                // layout order, so the header length matches that layout.
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Blocks are appended in the same order the parsing setters read them, so a line
            // written here can be parsed again at the same offsets.
            if (DBNA != null) { sb.Append(DBNA.ToString()); }
            if (DBAN != null) { sb.Append(DBAN.ToString()); }
            if (DBAG != null) { sb.Append(DBAG.ToString()); }
            if (DBAB != null) { sb.Append(DBAB.ToString()); }

            // DBSE and DBEN take the output version because their own layouts depend on it. The
            // other repeating blocks use their plain ToString.
            if (DBSE != null)
            {
                foreach (DBSE dbse in DBSE)
                {
                    sb.Append(dbse.ToString(versionsNr));
                }
            }

            if (DBSA != null) { sb.Append(DBSA.ToString()); }

            if (DBSB != null)
            {
                foreach (DBSB dbsb in DBSB)
                {
                    sb.Append(dbsb.ToString());
                }
            }

            // DBSVALG blocks are written only for layouts other than 02 and 03, because those
            // header layouts carry no MMSV count to announce them.
            if (DBSVALG != null && versionsNr != "02" && versionsNr != "03")
            {
                foreach (DBSVALG dbsv in DBSVALG)
                {
                    sb.Append(dbsv.ToString());
                }
            }

            if (DBAZ != null)
            {
                foreach (DBAZ dbaz in DBAZ)
                {
                    sb.Append(dbaz.ToString());
                }
            }

            if (DBEN != null)
            {
                foreach (DBEN dben in DBEN)
                {
                    sb.Append(dben.ToString(versionsNr));
                }
            }

            if (DBFZ != null)
            {
                foreach (DBFZ dbfz in DBFZ)
                {
                    sb.Append(dbfz.ToString());
                }
            }

            if (DBHA != null) { sb.Append(DBHA.ToString()); }
            // DBKE also gets the version, matching how it was parsed with VersionsNr.
            if (DBKE != null) { sb.Append(DBKE.ToString(versionsNr)); }

            // The null-conditional call turns a missing DBFE into a null string, and
            // StringBuilder.Append then adds nothing.
            sb.Append(DBFE?.ToString());

            return sb.ToString();
        }
        #endregion
    }
}
