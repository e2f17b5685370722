/*
 * Turns one fixed-width text line of at least 678 characters into a set of read-only string and
 * int properties, plus a DBFE object for any text after position 678. The constructor describes
 * each field by its 1-based start and end position, width, data type, a kind marker and a setter,
 * and adds them in order to a CFeld helper. Fields at positions 64-83, 105, 199-209, 367-377 and
 * 414-449 are chosen by the version number in positions 40-41, so that field's setter runs as soon
 * as it is added. The constructor then checks the line length and the end of the layout against
 * MinSatzLaenge. Last, it runs every registered setter, and each one copies its field's text
 * through CFeldHelper into the matching property.
 */
using System;
using Solratia.svnet.Feld;
using Solratia.svnet.Baustein;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Record type whose properties are assigned only from within the class, through the private
    /// Set* methods that the constructor registers as field setters. A property whose setter is not
    /// registered for the line's version keeps its default (null for strings).
    /// </summary>
    public class BW02 : DatensatzGemeinsam
    {
        /// <summary>
        /// Der DBFE-Container für das Datensatz BW02
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than 678
        /// characters, or when the layout's last end position does not match MinSatzLaenge. On
        /// success every registered field's property holds its value and DBFE has been built.
        /// </summary>
        public BW02(string zeile)
        {
            // SatzTyp is set before the empty check so that GetSatzTyp(SatzTyp) in the exception
            // text already names this record type.
            SatzTyp = CDatensatz.DatenSatzTyp.BW02;
            // Stored as a string, like the cases in the version switches below, which compare
            // VersionsNr against string literals.
            MaxVersionNr = "12"; //hoechste VersionsNr des Datensatzes
            // IsNullOrEmpty rejects only null and "". A short or whitespace-only line gets past
            // this check and is rejected by the length check further down.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }
            // Must equal the StelleBis of the last field added (ST_NR ends at 678). The
            // consistency check after the layout enforces this.
            MinSatzLaenge = 678;
            Zeile = zeile;

            // Initialisiert die FeldListe mit den Daten.
            var h = new CFeld(Zeile, 0);
            // Each Feld gets start position, end position, width, data type, kind, field name,
            // setter and block type. Positions are 1-based and inclusive, so width = end - start +
            // 1, e.g. 10..24 gives 15 for BBNRAB. Each field starts one position after the
            // previous one ends, so the layout has no gaps or overlaps.
            h.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VERNR covers positions 40-41, two numeric characters. Its value drives the version
            // switches below, which compare VersionsNr against "11" and "12".
            h.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The setters in this class read through CFeldHelper, so it has to point at h before
            // the version setter is called on the next line.
            CFeldHelper = h;
            // At this moment the last element of Felder is the VERNR field just added, so this
            // runs only its setter. VersionsNr has to be set now because the switches below branch
            // on it, and they come before the loop that runs all setters.
            h.Felder[h.Felder.Count - 1].Setter(h.Felder[h.Felder.Count - 1].Name, 0); //setze default vernr
            // ED spans 42-61, 20 numeric characters.
            h.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // FEKZ and FEAN are single numeric characters that their setters convert to int.
            h.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Positions 64-83 (20 characters) hold RESERVE9 for version "12". Any other value,
            // including "11", gets DS_ID here instead. The span stays the same, so later positions
            // do not shift.
            switch (VersionsNr)
            {
                case "12":
                    h.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE9", SetReserve9, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    // DS_ID is registered with the same SetDatensatzId in both version layouts:
                    // here with 20 characters at 64-83, and for version "12" with 32 characters at
                    // 414-445.
                    h.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }
            // AZ_KK spans 84-103 and is the first field marked Pflichtangabe. The constructor only
            // records this marker; it does not act on it.
            h.Add(new CFeld.Feld(84, 103, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZ_KK", SetAktenzeichenKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(104, 104, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEART", SetArtBeitragsnachweis, BausteinGemeinsam.BauSteinTyp.Ohne));
            // Position 105 is read as numeric KEINSBN into EintrittInsolvenz for version "12",
            // otherwise as alphanumeric RESERVE1 into Reserve1. Only one of these two properties
            // is set per line.
            switch (VersionsNr)
            {
                case "12":
                    h.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEINSBN", SetEintrittInsolvenz, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    h.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }
            // RESERVE2 at 106 is present in every version.
            h.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(107, 121, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ZRBEG 122-129 and ZREND 130-137 are 8 numeric characters each. They are stored as
            // strings exactly as read, with no date conversion here.
            h.Add(new CFeld.Feld(122, 129, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBEG", SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(130, 137, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREND", SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            // From here on, most amounts are an 11-character numeric field preceded by a
            // one-character alphanumeric field. For example, VZKV1 is at 138 and KVBEITR1 at
            // 139-149, so each pair takes 12 positions.
            h.Add(new CFeld.Feld(138, 138, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV1", SetVorzKvBeitrag1000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(139, 149, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR1", SetKvBeitrag1000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(150, 150, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV2", SetVorzKvBeitrag2000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(151, 161, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR2", SetKvBeitrag2000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV3", SetVorzKvBeitrag3000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(163, 173, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR3", SetKvBeitrag3000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPV", SetVorzPvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(175, 185, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITR", SetPvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(186, 186, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV1", SetVorzRvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(187, 197, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR1", SetRvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VORZEICHEN1 at 198 is the one-character field in front of the version-dependent
            // amount at 199-209.
            h.Add(new CFeld.Feld(198, 198, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN1", SetVorzeichen1, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Versions "11" and "12" both read 199-209 as ZUSPFLICHT. Every other version reads
            // the same 11 characters as RESERVE3.
            switch (VersionsNr)
            {
                case "11":
                case "12":
                    h.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSPFLICHT", SetZusatzPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    h.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }

            // The fixed run of one-character plus 11-character pairs resumes at 210 and continues
            // in steps of 12 up to 365.
            h.Add(new CFeld.Feld(210, 210, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV1", SetVorzAvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(211, 221, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR1", SetAvBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV3", SetVorzRvBeitrag0300, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(223, 233, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR3", SetRvBeitrag0300, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(234, 234, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZINSG", SetVorzInsolvenzUmlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(235, 245, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "INSGU", SetInsolvenzUmlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(246, 246, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV2", SetVorzAbBeitrag0020, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(247, 257, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR2", SetAbBeitrag0020, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(258, 258, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU1", SetVorzU1Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(259, 269, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U1", SetU1Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(270, 270, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU2", SetVorzU2Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(271, 281, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U2", SetU2Umlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(282, 282, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV6", SetVorzKvBeitrag6000, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(283, 293, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR6", SetKvBeitrag6000, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VZKV5 at 294 is paired with RVBEITR5 at 295-305. Both are registered with the 0500
            // setters as written.
            h.Add(new CFeld.Feld(294, 294, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV5", SetVorzRvBeitrag0500, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(295, 305, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR5", SetRvBeitrag0500, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(306, 306, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN2", SetVorzeichen2, BausteinGemeinsam.BauSteinTyp.Ohne));
            // RESERVE4 is declared numeric, but its setter reads it as a string like the others.
            h.Add(new CFeld.Feld(307, 317, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ZWS at 319-329 is stored as read, with its one-character field at 318. No sum is
            // recomputed or checked against the other amounts.
            h.Add(new CFeld.Feld(318, 318, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZZWS", SetVorzZwischensumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(319, 329, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZWS", SetZwischensumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(330, 330, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKVF", SetVorzKvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(331, 341, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITRF", SetKvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(342, 342, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPVF", SetVorzPvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(343, 353, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITRF", SetPvBeitragFreiwillig, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZERSTU1", SetVorzAagErstattung, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(355, 365, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ERSTAAG", SetAagErstattung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VORZEICHEN3 at 366 precedes the version-dependent amount at 367-377.
            h.Add(new CFeld.Feld(366, 366, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN3", SetVorzeichen3, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Same version split as at 199-209: "11" and "12" give ZUSFREIWKV, and any other
            // version gives RESERVE5 at 367-377.
            switch (VersionsNr)
            {
                case "11":
                case "12":
                    h.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSFREIWKV", SetZusatzFreiwilligKv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    h.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }

            // VZBEITR2/BEITR2 (378-389) and VZBEITR3/BEITR3 (390-401) fill the SeemannAG and
            // SeemannAN properties.
            h.Add(new CFeld.Feld(378, 378, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR2", SetVorzSeemannAG, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(379, 389, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR2", SetSeemannAG, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(390, 390, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR3", SetVorzSeemannAN, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(391, 401, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR3", SetSeemannAN, BausteinGemeinsam.BauSteinTyp.Ohne));
            // SUM ends at 413, the last position before the 36-character version-dependent block.
            h.Add(new CFeld.Feld(402, 402, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSUM", SetVorzSumme, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(403, 413, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SUM", SetSumme, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Both branches cover exactly 414-449 (36 characters), so NAME1 always starts at 450.
            // Version "12" uses 32 + 4 characters, the other versions 3 x (1 + 11) characters.
            switch (VersionsNr)
            {
                case "12":
                    // For version "12", DS_ID moves here and widens to 32 characters. Positions
                    // 64-83 then hold RESERVE9.
                    h.Add(new CFeld.Feld(414, 445, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // RESERVE6 exists in both branches with different extents (446-449 here,
                    // 415-425 otherwise), and the same Reserve6 property receives either one.
                    h.Add(new CFeld.Feld(446, 449, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    // Outside version "12", three sign-plus-amount pairs fill the block.
                    // Vorzeichen4-6, Reserve7 and Reserve8 are set only on this path.
                    h.Add(new CFeld.Feld(414, 414, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN4", SetVorzeichen4, BausteinGemeinsam.BauSteinTyp.Ohne));
                    h.Add(new CFeld.Feld(415, 425, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, BausteinGemeinsam.BauSteinTyp.Ohne));
                    h.Add(new CFeld.Feld(426, 426, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN5", SetVorzeichen5, BausteinGemeinsam.BauSteinTyp.Ohne));
                    h.Add(new CFeld.Feld(427, 437, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7, BausteinGemeinsam.BauSteinTyp.Ohne));
                    h.Add(new CFeld.Feld(438, 438, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN6", SetVorzeichen6, BausteinGemeinsam.BauSteinTyp.Ohne));
                    h.Add(new CFeld.Feld(439, 449, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }

            // The address and sender fields from 450 to 628 are identical in all versions.
            h.Add(new CFeld.Feld(450, 479, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetNameAg1, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(480, 509, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetNameAg2, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(510, 539, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            // LDKZ is 3 characters (540-542), followed by a 10-character PLZ (543-552).
            h.Add(new CFeld.Feld(540, 542, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "LDKZ", SetLaenderkennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(543, 552, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(553, 577, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtAg, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(578, 592, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN1", SetAbrechnungstelle1, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(593, 607, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN2", SetAbrechnungstelle2, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(608, 627, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ORDN", SetOrdnungsmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(628, 628, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VAMM", SetVerarbeitungsmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            // BEITRSA, BEITRSE and BEITRSH are 4 numeric characters each (629-640). They are kept
            // as strings, and no decimal point is inserted here.
            h.Add(new CFeld.Feld(629, 632, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSA", SetBeitragssatzAllgemein, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(633, 636, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSE", SetBeitragssatzErhoeht, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(637, 640, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSH", SetBeitragssatzErmaessigt, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(641, 641, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(642, 642, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZUML", SetUmlage, BausteinGemeinsam.BauSteinTyp.Ohne));
            // LFDNR spans 643-645, three numeric characters kept as a string.
            h.Add(new CFeld.Feld(643, 645, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", SetLfdNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(646, 646, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VZBEITR at 647 and BEITR at 648-658 are the last sign-plus-amount pair and fill the
            // PauschSteuer properties.
            h.Add(new CFeld.Feld(647, 647, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR", SetVorzPauschSteuer, BausteinGemeinsam.BauSteinTyp.Ohne));
            h.Add(new CFeld.Feld(648, 658, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR", SetPauschSteuer, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ST_NR is the last field. Its end position 678 is what the consistency check below
            // compares against MinSatzLaenge.
            h.Add(new CFeld.Feld(659, 678, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ST_NR", SetSteuernummer, BausteinGemeinsam.BauSteinTyp.Ohne));

            // This runs after the layout is built but before the setter loop, so a too-short line
            // never has its field values copied into the properties. For example, a 677-character
            // line throws here.
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
            }

            // Guards the layout itself. If a field is added after ST_NR, or a width is changed,
            // without updating MinSatzLaenge, every construction throws here, whatever the line
            // contents.
            if (MinSatzLaenge != h.Felder[h.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, h.Felder[h.Felder.Count - 1].StelleBis));
            }

            // das gesammte Datensatz-Array wird initialisiert und danach an die Klasse CFeld übergeben.
            CFeldHelper = h;
            // Felder is walked in insertion order. Each property is filled in field order, and
            // VERNR's setter runs a second time.
            foreach (CFeld.Feld f in h.Felder)
            {
                // The field's own name is passed so that the setter can look up that field in
                // CFeldHelper. The index passed is always 0.
                f.Setter(f.Name, 0);
            }

            // DBFE holen
            if (zeile.Length > MinSatzLaenge)
            {
                // Substring takes a 0-based start index, so index 678 is the first character after
                // position 678. A 700-character line yields 22 characters for the DBFE part.
                DbfeContainer = Zeile.Substring(MinSatzLaenge);
            }
            // Runs on every successful construction, whether or not trailing text was found.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Replaces the DBFE field with a new instance built from the given text. In this class it
        /// is called only at the end of the constructor.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Converts the single numeric character at position 62 to int through CFeldHelper, unlike
        /// most setters here, which keep text.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Same int conversion as the previous setter, for the single character at position 63.
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Registered at 64-83 or at 414-445 depending on the version, so the length of the text
        /// read here is 20 or 32 characters.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// All string setters share this shape: the name and index from the Feld entry go to
        /// GetFieldValueToString, and the result is stored in the property with the matching role.
        /// </summary>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtBeitragsnachweis(string name, int index)
        {
            ArtBeitragsnachweis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only for version "12", at position 105. For other versions EintrittInsolvenz
        /// is never assigned.
        /// </summary>
        private void SetEintrittInsolvenz(string name, int index)
        {
            EintrittInsolvenz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Stores the 8-character text from 122-129 unchanged. Callers that need a date must parse
        /// it themselves.
        /// </summary>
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

        /// <summary>
        /// The amount is kept as text, so callers must combine it with VorzKvBeitrag1000 and
        /// convert it themselves.
        /// </summary>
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

        /// <summary>
        /// Registered only when VersionsNr is "11" or "12", at 199-209. Otherwise the same
        /// positions go to SetReserve3.
        /// </summary>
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

        /// <summary>
        /// Registered for the VZKV5 field at 294 and paired with SetRvBeitrag0500 for positions
        /// 295-305.
        /// </summary>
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

        /// <summary>
        /// SetVorzeichen4, SetVorzeichen5 and SetVorzeichen6 are registered only outside version
        /// "12", at positions 414, 426 and 438.
        /// </summary>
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

        /// <summary>
        /// Registered only for versions "11" and "12", at 367-377. Other versions route those
        /// positions to SetReserve5.
        /// </summary>
        private void SetZusatzFreiwilligKv(string name, int index)
        {
            ZusatzFreiwilligKv = CFeldHelper.GetFieldValueToString(name, index);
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

        /// <summary>
        /// Reads NAME1 at 450-479, the first field after the version-dependent block. Its offset is
        /// the same in every version.
        /// </summary>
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

        /// <summary>
        /// WG is a single alphanumeric character at 646.
        /// </summary>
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

        /// <summary>
        /// Reads ST_NR, the 20 characters at 659-678 that end the fixed part of the line.
        /// </summary>
        private void SetSteuernummer(string name, int index)
        {
            Steuernummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only outside version "12", for the alphanumeric character at position 105.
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

        /// <summary>
        /// Reached from both layouts of the 414-449 block, reading 4 characters for version "12"
        /// and 11 characters otherwise.
        /// </summary>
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
        /// Registered only for version "12", at 64-83, where other versions read DS_ID instead.
        /// </summary>
        private void SetReserve9(string name, int index)
        {
            Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Holds the int from the single character at position 62, filled by SetFehlerKennzeichen
        /// during the setter loop.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        /// <summary>
        /// Holds the int from the single character at position 63.
        /// </summary>
        public int FehlerAnzahl { get; private set; }

        /// <summary>
        /// Filled in every version, from 64-83 or from 414-445 depending on VersionsNr.
        /// </summary>
        public string DatensatzId { get; private set; }

        public string AktenzeichenKrankenkasse { get; private set; }

        public string ArtBeitragsnachweis { get; private set; }

        /// <summary>
        /// Stays null unless VersionsNr is "12".
        /// </summary>
        public string EintrittInsolvenz { get; private set; }

        public string BbnrArbeitgeber { get; private set; }

        public string ZeitraumBeginn { get; private set; }

        public string ZeitraumEnde { get; private set; }

        /// <summary>
        /// Each Vorz* property below holds the one-character field that precedes the amount
        /// property of the same name.
        /// </summary>
        public string VorzKvBeitrag1000 { get; private set; }

        public string KvBeitrag1000 { get; private set; }

        public string VorzKvBeitrag2000 { get; private set; }

        public string KvBeitrag2000 { get; private set; }

        public string VorzKvBeitrag3000 { get; private set; }

        public string KvBeitrag3000 { get; private set; }

        public string VorzPvBeitrag { get; private set; }

        public string PvBeitrag { get; private set; }

        public string VorzRvBeitrag { get; private set; }

        public string RvBeitrag { get; private set; }

        public string Vorzeichen1 { get; private set; }

        /// <summary>
        /// Set only for versions "11" and "12". For other versions Reserve3 holds the text of those
        /// positions instead.
        /// </summary>
        public string ZusatzPflichtBeitrag { get; private set; }

        public string VorzAvBeitrag { get; private set; }

        public string AvBeitrag { get; private set; }

        public string VorzRvBeitrag0300 { get; private set; }

        public string RvBeitrag0300 { get; private set; }

        public string VorzInsolvenzUmlage { get; private set; }

        public string InsolvenzUmlage { get; private set; }

        public string VorzAbBeitrag0020 { get; private set; }

        public string AbBeitrag0020 { get; private set; }

        public string VorzU1Umlage { get; private set; }

        public string U1Umlage { get; private set; }

        public string VorzU2Umlage { get; private set; }

        public string U2Umlage { get; private set; }

        public string VorzKvBeitrag6000 { get; private set; }

        public string KvBeitrag6000 { get; private set; }

        public string VorzRvBeitrag0500 { get; private set; }

        public string RvBeitrag0500 { get; private set; }

        public string Vorzeichen2 { get; private set; }

        public string VorzZwischensumme { get; private set; }

        public string Zwischensumme { get; private set; }

        public string VorzKvBeitragFreiwillig { get; private set; }

        public string KvBeitragFreiwillig { get; private set; }

        public string VorzPvBeitragFreiwillig { get; private set; }

        public string PvBeitragFreiwillig { get; private set; }

        public string VorzAagErstattung { get; private set; }

        public string AagErstattung { get; private set; }

        public string Vorzeichen3 { get; private set; }

        /// <summary>
        /// Vorzeichen4 through Vorzeichen6 stay null for version "12" lines.
        /// </summary>
        public string Vorzeichen4 { get; private set; }

        public string Vorzeichen5 { get; private set; }

        public string Vorzeichen6 { get; private set; }

        /// <summary>
        /// Set only for versions "11" and "12", from 367-377.
        /// </summary>
        public string ZusatzFreiwilligKv { get; private set; }

        public string VorzSeemannAG { get; private set; }

        public string SeemannAG { get; private set; }

        public string VorzSeemannAN { get; private set; }

        public string SeemannAN { get; private set; }

        public string VorzSumme { get; private set; }

        /// <summary>
        /// Holds the SUM text at 403-413 as read. It is not computed from the other amounts.
        /// </summary>
        public string Summe { get; private set; }

        public string VorzKvBeitrag1000OhneSoza { get; private set; }

        public string KvBeitrag1000OhneSoza { get; private set; }

        public string VorzKvBeitrag3000OhneSoza { get; private set; }

        public string KvBeitrag3000OhneSoza { get; private set; }

        public string VorzKvBeitragFreiwilligOhneSoza { get; private set; }

        public string KvBeitragFreiwilligOhneSoza { get; private set; }

        public string NameAg1 { get; private set; }

        public string NameAg2 { get; private set; }

        public string StrasseAg { get; private set; }

        public string Laenderkennzeichen { get; private set; }

        public string PlzAg { get; private set; }

        public string OrtAg { get; private set; }

        public string Abrechnungstelle1 { get; private set; }

        public string Abrechnungstelle2 { get; private set; }

        public string Ordnungsmerkmal { get; private set; }

        public string Verarbeitungsmerkmal { get; private set; }

        /// <summary>
        /// The three Beitragssatz properties hold 4-character numeric text each, unconverted.
        /// </summary>
        public string BeitragssatzAllgemein { get; private set; }

        public string BeitragssatzErhoeht { get; private set; }

        public string BeitragssatzErmaessigt { get; private set; }

        public string Rechtskreis { get; private set; }

        public string Umlage { get; private set; }

        public string LfdNr { get; private set; }

        public string Waehrung { get; private set; }

        public string VorzPauschSteuer { get; private set; }

        public string PauschSteuer { get; private set; }

        public string Steuernummer { get; private set; }

        /// <summary>
        /// Each ReserveN property receives only the raw text at its positions. Which ones are set
        /// depends on VersionsNr, as laid out in the constructor's switches.
        /// </summary>
        public string Reserve1 { get; private set; }

        public string Reserve2 { get; private set; }

        public string Reserve3 { get; private set; }

        public string Reserve4 { get; private set; }

        public string Reserve5 { get; private set; }

        public string Reserve6 { get; private set; }

        public string Reserve7 { get; private set; }

        public string Reserve8 { get; private set; }

        /// <summary>
        /// Set only for version "12" lines, from 64-83.
        /// </summary>
        public string Reserve9 { get; private set; }
    }
}
