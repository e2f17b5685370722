/*
 * Parses one fixed-width text line of record type BW03 into properties and writes those properties
 * back out as a line of the same layout. SetFelder is the core: it builds a CFeld list of
 * positioned fields, each tied to a private setter and to the current value of a property, and
 * three sections of that list change with the version number. Parsing reads the version straight
 * from positions 40–41, builds the layout, stores it in the inherited CFeldHelper, and only then
 * runs every setter, because each setter reads its value through CFeldHelper. Any text after
 * position 678 becomes a DBFE block. ToString(versionsNr) rebuilds the layout from the current
 * property values and joins the formatted fields, followed by the DBFE text.
 */
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// The constructors, SetFelder, the setters and ToString share state through inherited members
    /// such as Zeile, VersionsNr, MinSatzLaenge, CFeldHelper, DbfeContainer and Kennung. Calling
    /// SetFelder therefore changes MinSatzLaenge on the instance as well as returning a layout.
    /// </summary>
    public class BW03 : DatensatzGemeinsam
    {
        #region Public Felder

        /// <summary>
        /// Holds the part of the line that follows the fixed 678-character block, parsed by the
        /// DBFE type. The parsing constructor always assigns it. The parameterless constructor
        /// leaves it null, and ToString then appends nothing for it.
        /// </summary>
        public DBFE DBFE;

        #endregion Public Felder

        #region Constructors

        /// <summary>
        /// Sets only the record type and the highest version. All string properties stay null, the
        /// two int properties stay 0 and DBFE stays null until a caller fills them before calling
        /// ToString.
        /// </summary>
        public BW03()
        {
            InitDatensatz();
        }

        /// <summary>
        /// Decodes a complete line. The steps must run in this order: read the version, build the
        /// layout for it, store the layout in CFeldHelper, run the setters, then split off the
        /// trailing DBFE text.
        /// </summary>
        public BW03(string zeile)
        {
            // InitDatensatz runs before the empty check because the error message calls
            // GetSatzTyp(SatzTyp), and that needs SatzTyp to be set already.
            InitDatensatz();
            // Both null and "" are rejected here, so everything below can rely on zeile having at
            // least one character.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }
            // Zeile is stored first because SetFelder passes it into the CFeld instance it
            // creates. Without this assignment the layout would read from the previous or default
            // buffer.
            Zeile = zeile;
            // The version has to be known before the layout exists, because the layout depends on
            // it. It is therefore read directly from positions 40–41, the same span the VERNR
            // field occupies.
            VersionsNr = GetVersionsNr(zeile, 40, 41);
            // Builds the layout for the version just read. A version that is null or unrecognised
            // gets the non-"12" variant in each of the three version-dependent sections.
            CFeld c = SetFelder(VersionsNr);
            // The last field is always ST_NR ending at 678, so this passes 678 for every version.
            // That is the same value SetFelder has just written into MinSatzLaenge.
            AssertMinSatzLaenge(c.Felder[c.Felder.Count - 1].StelleBis);
            // The layout must be stored in CFeldHelper before the loop below, because every
            // private setter reads through CFeldHelper rather than through the local c.
            CFeldHelper = c;
            // Runs the fields in layout order. Each Setter delegate receives its own field name
            // and writes the extracted text into the matching property. For example, the setter
            // for the field "KE" is SetKennung, and SetVersionsNr overwrites VersionsNr with the
            // VERNR field's value.
            foreach (CFeld.Feld f in c.Felder)
            {
                // Index 0 is passed to every setter. All setters forward it unchanged to
                // CFeldHelper.GetFieldValueToString or GetFieldValueToInt.
                f.Setter(f.Name, 0);
            }
            // Substring takes a zero-based start, so index 678 is the first character after the
            // fixed block. For example, a 700-character line yields a 22-character DbfeContainer.
            // A line of exactly 678 characters leaves DbfeContainer unchanged.
            if (zeile.Length > MinSatzLaenge)
            {
                DbfeContainer = Zeile.Substring(MinSatzLaenge);
            }
            // DBFE is built even when no trailing text was present, from whatever DbfeContainer
            // holds at that point.
            SetDBFE(DbfeContainer);
        }

        #endregion Constructors

        #region Private Methoden

        /// <summary>
        /// Returns the ordered field list for the given version. Each entry takes a 1-based start,
        /// an end, a length, a data type, an obligation type, a short name, the setter used when
        /// parsing and the value used when writing. Each length equals end minus start plus one,
        /// for example BBNRAB 10–24 gives 15. The value argument is evaluated at the moment
        /// SetFelder runs, so in the constructor it holds the pre-parse defaults, and in ToString
        /// it holds the values to be written.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // The fixed block always ends at 678, because every variant below ends with ST_NR at
            // 659–678. The constructor uses this number to find where the DBFE text starts.
            MinSatzLaenge = 678;

            // The CFeld is created over the current Zeile. When ToString calls SetFelder, that is
            // the stored line or whatever Zeile currently holds, not the text being produced.
            CFeld c = new CFeld(Zeile, 0);
            #region Felder

            // Positions 1–63 are identical for every version. They form the common header:
            // identifier, procedure marker, sender and receiver numbers, version, creation date
            // and the two error fields.
            c.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            // This field covers the same positions that the constructor reads through
            // GetVersionsNr. When parsing, its setter stores the version again; when writing,
            // ToString has already set VersionsNr to the requested version.
            c.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            // FEKZ and FEAN are each one character long and are marked Numerisch. Their setters
            // use GetFieldValueToInt, unlike every other field in this class.
            c.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Positions 64–83 change meaning with the version. Under "12" they hold Reserve7;
            // otherwise they hold the record id DS_ID. Both variants are marked Kannangabe.
            if (versionsNr != null && versionsNr == "12")
            {
                c.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE7", SetReserve7, Reserve7, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // In the non-"12" layout DatensatzId comes from here. Under "12" it comes from
                // positions 414–445 instead, so the same property moves between versions.
                c.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // From position 84 the layout again matches across versions, up to the
            // ZUSPFLICHT/RESERVE3 choice at 199.
            c.Add(new CFeld.Feld(84, 103, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZ_KK", SetAktenzeichenKrankenkasse, AktenzeichenKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(104, 104, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEART", SetArtBeitragsnachweis, ArtBeitragsnachweis, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(107, 121, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRZA", SetBbnrZahlstelle, BbnrZahlstelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(122, 129, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBEG", SetZeitraumBeginn, ZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(130, 137, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREND", SetZeitraumEnde, ZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            // Each amount from here on is an 11-character numeric field preceded by a
            // one-character sign field. For example, VZKV1 sits at 138 and KVBEITR1 at 139–149.
            // Both are read as strings, and no numeric conversion happens in this class.
            c.Add(new CFeld.Feld(138, 138, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV1", SetVorzKvBeitrag1000, VorzKvBeitrag1000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(139, 149, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR1", SetKvBeitrag1000, KvBeitrag1000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(150, 150, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV2", SetVorzKvBeitrag2000, VorzKvBeitrag2000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(151, 161, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR2", SetKvBeitrag2000, KvBeitrag2000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV3", SetVorzKvBeitrag3000, VorzKvBeitrag3000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(163, 173, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR3", SetKvBeitrag3000, KvBeitrag3000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPV", SetVorzPvBeitrag, VorzPvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(175, 185, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITR", SetPvBeitrag, PvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(186, 186, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV1", SetVorzRvBeitrag, VorzRvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(187, 197, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR1", SetRvBeitrag, RvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(198, 198, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN1", SetVorzeichen1, Vorzeichen1, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Versions "11" and "12" read positions 199–209 into ZusatzPflichtBeitrag; every other
            // version reads them into Reserve3. Only one of the two properties is filled from a
            // given line, and only that one is written back.
            if (versionsNr != null && (versionsNr == "12" || versionsNr == "11"))
            {
                c.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSPFLICHT", SetZusatzPflichtBeitrag, ZusatzPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                c.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // The sign-plus-amount pairs continue without gaps: each pair takes 12 characters. For
            // example, VZAV1 is at 210 and AVBEITR1 at 211–221, so the next pair starts at 222.
            c.Add(new CFeld.Feld(210, 210, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV1", SetVorzAvBeitrag, VorzAvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(211, 221, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR1", SetAvBeitrag, AvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV3", SetVorzRvBeitrag0300, VorzRvBeitrag0300, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(223, 233, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR3", SetRvBeitrag0300, RvBeitrag0300, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(234, 234, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZINSG", SetVorzInsolvenzUmlage, VorzInsolvenzUmlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(235, 245, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "INSGU", SetInsolvenzUmlage, InsolvenzUmlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(246, 246, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV2", SetVorzAbBeitrag0020, VorzAbBeitrag0020, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(247, 257, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR2", SetAbBeitrag0020, AbBeitrag0020, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(258, 258, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU1", SetVorzU1Umlage, VorzU1Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(259, 269, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U1", SetU1Umlage, U1Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(270, 270, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU2", SetVorzU2Umlage, VorzU2Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(271, 281, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U2", SetU2Umlage, U2Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(282, 282, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV6", SetVorzKvBeitrag6000, VorzKvBeitrag6000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(283, 293, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR6", SetKvBeitrag6000, KvBeitrag6000, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(294, 294, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV5", SetVorzRvBeitrag0500, VorzRvBeitrag0500, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(295, 305, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR5", SetRvBeitrag0500, RvBeitrag0500, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(306, 306, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN2", SetVorzeichen2, Vorzeichen2, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(307, 317, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(318, 318, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZZWS", SetVorzZwischensumme, VorzZwischensumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(319, 329, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZWS", SetZwischensumme, Zwischensumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(330, 330, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKVF", SetVorzKvBeitragFreiwillig, VorzKvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(331, 341, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITRF", SetKvBeitragFreiwillig, KvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(342, 342, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPVF", SetVorzPvBeitragFreiwillig, VorzPvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(343, 353, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITRF", SetPvBeitragFreiwillig, PvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZERSTU1", SetVorzAagErstattung, VorzAagErstattung, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(355, 365, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ERSTAAG", SetAagErstattung, AagErstattung, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(366, 366, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN3", SetVorzeichen3, Vorzeichen3, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5, Reserve5, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(378, 378, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR2", SetVorzSeemannAG, VorzSeemannAG, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(379, 389, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR2", SetSeemannAG, SeemannAG, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(390, 390, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR3", SetVorzSeemannAN, VorzSeemannAN, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(391, 401, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR3", SetSeemannAN, SeemannAN, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(402, 402, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSUM", SetVorzSumme, VorzSumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(403, 413, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SUM", SetSumme, Summe, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Both branches cover exactly positions 414–449, 36 characters, so every later field
            // keeps its position. Under "12" that span is 32 + 4 characters; otherwise it is three
            // pairs of 1 + 11 characters.
            if (versionsNr != null && versionsNr == "12")
            {
                // Under "12" the 32-character DatensatzId lives here, and Reserve6 shrinks to 4
                // characters at 446–449.
                c.Add(new CFeld.Feld(414, 445, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(446, 449, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Outside "12" this span holds three sign fields, each followed by an 11-character
                // reserve. Reserve7 is read here instead of at 64–83, and Vorzeichen4–6 and
                // Reserve8 are filled only in this variant.
                c.Add(new CFeld.Feld(414, 414, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN4", SetVorzeichen4, Vorzeichen4, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(415, 425, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(426, 426, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN5", SetVorzeichen5, Vorzeichen5, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(427, 437, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7, Reserve7, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(438, 438, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN6", SetVorzeichen6, Vorzeichen6, BausteinGemeinsam.BauSteinTyp.Ohne));
                c.Add(new CFeld.Feld(439, 449, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8, Reserve8, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // Positions 450–678 are again the same for every version. They hold the employer's
            // name and address, settlement details, contribution rates, the various markers and
            // the tax data.
            c.Add(new CFeld.Feld(450, 479, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetNameAg1, NameAg1, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(480, 509, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetNameAg2, NameAg2, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(510, 539, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseAg, StrasseAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(540, 542, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "LDKZ", SetLaenderkennzeichen, Laenderkennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(543, 552, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzAg, PlzAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(553, 577, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtAg, OrtAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(578, 592, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN1", SetAbrechnungstelle1, Abrechnungstelle1, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(593, 607, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN2", SetAbrechnungstelle2, Abrechnungstelle2, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(608, 627, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ORDN", SetOrdnungsmerkmal, Ordnungsmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(628, 628, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VAMM", SetVerarbeitungsmerkmal, Verarbeitungsmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The three BEITRS fields are 4 characters long and marked Numerisch. Like the
            // amounts, they are stored as strings.
            c.Add(new CFeld.Feld(629, 632, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSA", SetBeitragssatzAllgemein, BeitragssatzAllgemein, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(633, 636, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSE", SetBeitragssatzErhoeht, BeitragssatzErhoeht, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(637, 640, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSH", SetBeitragssatzErmaessigt, BeitragssatzErmaessigt, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(641, 641, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, Rechtskreis, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(642, 642, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZUML", SetUmlage, Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(643, 645, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", SetLfdNr, LfdNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(646, 646, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, Waehrung, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(647, 647, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR", SetVorzPauschSteuer, VorzPauschSteuer, BausteinGemeinsam.BauSteinTyp.Ohne));
            c.Add(new CFeld.Feld(648, 658, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR", SetPauschSteuer, PauschSteuer, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ST_NR is the last field and ends at 678. That end position is what the constructor
            // checks against, and it is where the trailing DBFE text begins.
            c.Add(new CFeld.Feld(659, 678, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ST_NR", SetSteuernummer, Steuernummer, BausteinGemeinsam.BauSteinTyp.Ohne));
            #endregion Felder

            // The caller decides how to use the list: the constructor stores it in CFeldHelper,
            // while ToString only walks it and leaves CFeldHelper unchanged.
            return c;
        }

        /// <summary>
        /// Called by both constructors and by ToString. It resets the record type and the highest
        /// version, so ToString always writes the BW03 identifier no matter what SatzTyp held
        /// before.
        /// </summary>
        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.BW03;
            MaxVersionNr = "12";
        }

        /// <summary>
        /// Replaces any previous DBFE with a new instance parsed from the given text.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// The two error fields are the only ones converted to int. When writing, their int values
        /// are what SetFelder hands to the layout.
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
        /// Receives the text from positions 64–83 or from 414–445, depending on which layout was
        /// built for the version read.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// The remaining setters all follow the same pattern: they look up the named field in
        /// CFeldHelper and store its text in the property with the matching name. They work only
        /// after the constructor has assigned CFeldHelper.
        /// </summary>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtBeitragsnachweis(string name, int index)
        {
            ArtBeitragsnachweis = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBbnrZahlstelle(string name, int index)
        {
            BbnrZahlstelle = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitrag1000(string name, int index)
        {
            VorzKvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag1000(string name, int index)
        {
            KvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitrag2000(string name, int index)
        {
            VorzKvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag2000(string name, int index)
        {
            KvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitrag3000(string name, int index)
        {
            VorzKvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag3000(string name, int index)
        {
            KvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzPvBeitrag(string name, int index)
        {
            VorzPvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetPvBeitrag(string name, int index)
        {
            PvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzRvBeitrag(string name, int index)
        {
            VorzRvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetRvBeitrag(string name, int index)
        {
            RvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen1(string name, int index)
        {
            Vorzeichen1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetZusatzPflichtBeitrag(string name, int index)
        {
            ZusatzPflichtBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzAvBeitrag(string name, int index)
        {
            VorzAvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAvBeitrag(string name, int index)
        {
            AvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzRvBeitrag0300(string name, int index)
        {
            VorzRvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetRvBeitrag0300(string name, int index)
        {
            RvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzInsolvenzUmlage(string name, int index)
        {
            VorzInsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetInsolvenzUmlage(string name, int index)
        {
            InsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzAbBeitrag0020(string name, int index)
        {
            VorzAbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbBeitrag0020(string name, int index)
        {
            AbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzU1Umlage(string name, int index)
        {
            VorzU1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetU1Umlage(string name, int index)
        {
            U1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzU2Umlage(string name, int index)
        {
            VorzU2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetU2Umlage(string name, int index)
        {
            U2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitrag6000(string name, int index)
        {
            VorzKvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag6000(string name, int index)
        {
            KvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzRvBeitrag0500(string name, int index)
        {
            VorzRvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetRvBeitrag0500(string name, int index)
        {
            RvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen2(string name, int index)
        {
            Vorzeichen2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzZwischensumme(string name, int index)
        {
            VorzZwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetZwischensumme(string name, int index)
        {
            Zwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitragFreiwillig(string name, int index)
        {
            VorzKvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitragFreiwillig(string name, int index)
        {
            KvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzPvBeitragFreiwillig(string name, int index)
        {
            VorzPvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetPvBeitragFreiwillig(string name, int index)
        {
            PvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzAagErstattung(string name, int index)
        {
            VorzAagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAagErstattung(string name, int index)
        {
            AagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen3(string name, int index)
        {
            Vorzeichen3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen4(string name, int index)
        {
            Vorzeichen4 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen5(string name, int index)
        {
            Vorzeichen5 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzeichen6(string name, int index)
        {
            Vorzeichen6 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzSeemannAG(string name, int index)
        {
            VorzSeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSeemannAG(string name, int index)
        {
            SeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzSeemannAN(string name, int index)
        {
            VorzSeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSeemannAN(string name, int index)
        {
            SeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzSumme(string name, int index)
        {
            VorzSumme = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSumme(string name, int index)
        {
            Summe = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Six setters, from here through SetKvBeitragFreiwilligOhneSoza, are not referenced by the
        /// field list in SetFelder, so parsing never calls them.
        /// </summary>
        private void SetVorzKvBeitrag1000OhneSoza(string name, int index)
        {
            VorzKvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag1000OhneSoza(string name, int index)
        {
            KvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitrag3000OhneSoza(string name, int index)
        {
            VorzKvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitrag3000OhneSoza(string name, int index)
        {
            KvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            VorzKvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            KvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetNameAg1(string name, int index)
        {
            NameAg1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetNameAg2(string name, int index)
        {
            NameAg2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetStrasseAg(string name, int index)
        {
            StrasseAg = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetLaenderkennzeichen(string name, int index)
        {
            Laenderkennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetPlzAg(string name, int index)
        {
            PlzAg = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetOrtAg(string name, int index)
        {
            OrtAg = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbrechnungstelle1(string name, int index)
        {
            Abrechnungstelle1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbrechnungstelle2(string name, int index)
        {
            Abrechnungstelle2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetOrdnungsmerkmal(string name, int index)
        {
            Ordnungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVerarbeitungsmerkmal(string name, int index)
        {
            Verarbeitungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The contribution-rate setters store the four-character text as is, with no conversion to
        /// a number.
        /// </summary>
        private void SetBeitragssatzAllgemein(string name, int index)
        {
            BeitragssatzAllgemein = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBeitragssatzErhoeht(string name, int index)
        {
            BeitragssatzErhoeht = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBeitragssatzErmaessigt(string name, int index)
        {
            BeitragssatzErmaessigt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetUmlage(string name, int index)
        {
            Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetLfdNr(string name, int index)
        {
            LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetWaehrung(string name, int index)
        {
            Waehrung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetVorzPauschSteuer(string name, int index)
        {
            VorzPauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetPauschSteuer(string name, int index)
        {
            PauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSteuernummer(string name, int index)
        {
            Steuernummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reserve1–Reserve8 are filled only when their field exists in the active layout.
        /// Reserve3, Reserve6, Reserve7 and Reserve8 depend on the version, so the others stay at
        /// their previous value when absent.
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
        /// <summary>
        /// Reserve7 comes from positions 64–83 under "12" and from 427–437 otherwise, because both
        /// branches in SetFelder register this setter.
        /// </summary>
        private void SetReserve7(string name, int index)
        {
            Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve8(string name, int index)
        {
            Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Private Methoden

        #region Public Felder

        /// <summary>
        /// Parsed as an int, unlike the other record properties, and passed to the layout as an int
        /// when writing.
        /// </summary>
        public int FehlerKennzeichen { get; set; }
        public int FehlerAnzahl { get; set; }
        /// <summary>
        /// Its source position and width depend on the version: 20 characters at 64–83 outside
        /// "12", and 32 characters at 414–445 under "12".
        /// </summary>
        public string DatensatzId { get; set; }
        public string AktenzeichenKrankenkasse { get; set; }
        public string ArtBeitragsnachweis { get; set; }
        public string BbnrZahlstelle { get; set; }
        public string ZeitraumBeginn { get; set; }
        public string ZeitraumEnde { get; set; }
        public string VorzKvBeitrag1000 { get; set; }
        public string KvBeitrag1000 { get; set; }
        public string VorzKvBeitrag2000 { get; set; }
        public string KvBeitrag2000 { get; set; }
        public string VorzKvBeitrag3000 { get; set; }
        public string KvBeitrag3000 { get; set; }
        public string VorzPvBeitrag { get; set; }
        public string PvBeitrag { get; set; }
        public string VorzRvBeitrag { get; set; }
        public string RvBeitrag { get; set; }
        public string Vorzeichen1 { get; set; }
        /// <summary>
        /// Filled and written only for versions "11" and "12". Other versions use Reserve3 at the
        /// same positions.
        /// </summary>
        public string ZusatzPflichtBeitrag { get; set; }
        public string VorzAvBeitrag { get; set; }
        public string AvBeitrag { get; set; }
        public string VorzRvBeitrag0300 { get; set; }
        public string RvBeitrag0300 { get; set; }
        public string VorzInsolvenzUmlage { get; set; }
        public string InsolvenzUmlage { get; set; }
        public string VorzAbBeitrag0020 { get; set; }
        public string AbBeitrag0020 { get; set; }
        public string VorzU1Umlage { get; set; }
        public string U1Umlage { get; set; }
        public string VorzU2Umlage { get; set; }
        public string U2Umlage { get; set; }
        public string VorzKvBeitrag6000 { get; set; }
        public string KvBeitrag6000 { get; set; }
        public string VorzRvBeitrag0500 { get; set; }
        public string RvBeitrag0500 { get; set; }
        public string Vorzeichen2 { get; set; }
        public string VorzZwischensumme { get; set; }
        public string Zwischensumme { get; set; }
        public string VorzKvBeitragFreiwillig { get; set; }
        public string KvBeitragFreiwillig { get; set; }
        public string VorzPvBeitragFreiwillig { get; set; }
        public string PvBeitragFreiwillig { get; set; }
        public string VorzAagErstattung { get; set; }
        public string AagErstattung { get; set; }
        public string Vorzeichen3 { get; set; }
        public string Vorzeichen4 { get; set; }
        public string Vorzeichen5 { get; set; }
        public string Vorzeichen6 { get; set; }
        public string VorzSeemannAG { get; set; }
        public string SeemannAG { get; set; }
        public string VorzSeemannAN { get; set; }
        public string SeemannAN { get; set; }
        public string VorzSumme { get; set; }
        public string Summe { get; set; }
        public string VorzKvBeitrag1000OhneSoza { get; set; }
        public string KvBeitrag1000OhneSoza { get; set; }
        public string VorzKvBeitrag3000OhneSoza { get; set; }
        public string KvBeitrag3000OhneSoza { get; set; }
        public string VorzKvBeitragFreiwilligOhneSoza { get; set; }
        public string KvBeitragFreiwilligOhneSoza { get; set; }
        public string NameAg1 { get; set; }
        public string NameAg2 { get; set; }
        public string StrasseAg { get; set; }
        public string Laenderkennzeichen { get; set; }
        public string PlzAg { get; set; }
        public string OrtAg { get; set; }
        public string Abrechnungstelle1 { get; set; }
        public string Abrechnungstelle2 { get; set; }
        public string Ordnungsmerkmal { get; set; }
        public string Verarbeitungsmerkmal { get; set; }
        public string BeitragssatzAllgemein { get; set; }
        public string BeitragssatzErhoeht { get; set; }
        public string BeitragssatzErmaessigt { get; set; }
        public string Rechtskreis { get; set; }
        public string Umlage { get; set; }
        public string LfdNr { get; set; }
        public string Waehrung { get; set; }
        public string VorzPauschSteuer { get; set; }
        public string PauschSteuer { get; set; }
        public string Steuernummer { get; set; }
        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }
        public string Reserve4 { get; set; }
        public string Reserve5 { get; set; }
        /// <summary>
        /// Width depends on the version: 4 characters at 446–449 under "12", and 11 characters at
        /// 415–425 otherwise.
        /// </summary>
        public string Reserve6 { get; set; }
        public string Reserve7 { get; set; }
        public string Reserve8 { get; set; }

        #endregion

        #region Abgeleitet

        /// <summary>
        /// Serialises the properties using the layout of the given version, which may differ from
        /// the version the line was read with. For example, a record read as "11" and written with
        /// "12" moves DatensatzId from 64–83 to 414–445 and drops ZusatzPflichtBeitrag's
        /// counterpart Reserve3. As a side effect the call changes SatzTyp, Kennung, VersionsNr and
        /// MinSatzLaenge on the instance.
        /// </summary>
        public string ToString(string versionsNr)
        {
            // InitDatensatz runs first so that GetSatzTyp on the next line yields the BW03
            // identifier.
            InitDatensatz();
            // Kennung and VersionsNr must be assigned before SetFelder. The field list captures
            // property values when it is built, so assigning them afterwards would leave the old
            // values in the output.
            Kennung = GetSatzTyp(SatzTyp);
            VersionsNr = versionsNr;
            // The returned layout carries the current property values. The setter delegates in it
            // are not called here.
            CFeld c = SetFelder(versionsNr);
            StringBuilder s = new StringBuilder(string.Empty);
            // Fields are appended in the order they were added to the list, which is also
            // ascending position order. The fixed part of the output is therefore built in
            // position order.
            foreach (CFeld.Feld f in c.Felder)
            {
                // GetFieldValue receives the field name and its captured value and returns the
                // text that is appended for that field.
                s.Append(c.GetFieldValue(f.Name, f.FieldValue));
            }
            // The null-conditional operator passes null when no DBFE exists, and
            // StringBuilder.Append appends nothing for a null string. A record built with the
            // parameterless constructor therefore produces only the fixed fields.
            s.Append(DBFE?.ToString());
            // Returns only the built text. Zeile and CFeldHelper are left as they were.
            return s.ToString();
        }
        #endregion Abgeleitet

    }
}
