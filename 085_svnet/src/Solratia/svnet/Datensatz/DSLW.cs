/*
 * Parses one fixed-width DSLW record line into header properties and a chain of optional building
 * blocks. The constructor first lists the header fields by 1-based inclusive position and reads
 * the version number early. It then picks one of four layouts from position 99 on by VersionsNr,
 * checks the line length against that layout, and runs each field's setter in list order. The
 * marker setters read one-character flags and build each marked block at an offset past the header
 * and all earlier valid blocks. Whatever text follows the header and the valid blocks is handed to
 * DBFE.
 */
using Solratia.svnet.Baustein;
using System;

namespace Solratia.svnet.Datensatz
{
    using Solratia.svnet.Feld;
    using static Solratia.svnet.Baustein.BausteinGemeinsam;
    using static Solratia.svnet.Feld.CFeld;
    using static Solratia.svnet.Feld.CFeld.Feld;

    /// <summary>
    /// An instance holds one parsed line and is filled entirely inside the constructor. A block
    /// field stays null when its marker is absent or missing from the chosen layout. A block field
    /// can also hold an object while its Has property is false, when the block's KennungKorrekt
    /// came back false. Callers should therefore test the Has property rather than the field for
    /// null.
    /// </summary>
    public class DSLW : DatensatzGemeinsam
    {
        /// <summary>
        /// Assigned on every successful construction by SetDBFE, from whatever DbfeContainer holds
        /// at the end of the constructor, even when no text remains after the blocks.
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// First block after the fixed header; when marked and valid it always starts exactly at
        /// MinSatzLaenge, since no other block can precede it.
        /// </summary>
        public DBNA DBNA;

        public DBAN DBAN;

        public DBAL DBAL;

        public DBAE DBAE;

        public DBZA DBZA;

        /// <summary>
        /// Typed DBEEDSLW rather than a plain block type, and marked by MMEE only in the layouts
        /// for versions 10, 09 and 08.
        /// </summary>
        public DBEEDSLW DBEE;

        /// <summary>
        /// Marked by MMZE only in the version 07 and default layouts, which never mark DBEE, so the
        /// two never both take space in one line.
        /// </summary>
        public DBZE DBZE;

        public DBAW DBAW;

        /// <summary>
        /// Its size for every later offset is Laenge plus LaengeFr, not Laenge alone.
        /// </summary>
        public DBFR DBFR;

        public DBUN DBUN;

        public DBMU DBMU;

        /// <summary>
        /// Only the default layout has an MMAV marker, so this stays null for versions 07 to 10.
        /// </summary>
        public DBAV DBAV;

        /// <summary>
        /// Its size for every later offset is Laenge plus LaengeAu, not Laenge alone.
        /// </summary>
        public DBVO DBVO;

        public DBHE DBHE;

        public DBBE DBBE;

        public DBLT DBLT;

        public DBSF DBSF;

        public DBTK DBTK;

        /// <summary>
        /// Marked by MMAP only in the layouts for versions 07 to 10; the default layout never sets
        /// it.
        /// </summary>
        public DBAP DBAP;

        /// <summary>
        /// Marked by the field named MMIP, only in the layouts for versions 07 to 10, and always
        /// the last block when present.
        /// </summary>
        public DBID DBID;

        /// <summary>
        /// Throws ArgumentException when the line is null or empty, when it is shorter than the
        /// chosen layout, or when a layout's last field does not end at MinSatzLaenge. Otherwise
        /// every header field is read, each marked block is parsed, and DBFE is built from the
        /// trailing text.
        /// </summary>
        public DSLW(string zeile)
        {
            // Set first because every error message below names the record type through
            // GetSatzTyp(SatzTyp).
            SatzTyp = CDatensatz.DatenSatzTyp.DSLW;
            MaxVersionNr = "10";

            // string.IsNullOrEmpty covers both null and a zero-length line, so neither reaches
            // CFeld or any setter.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // Stored before any field is read, because CFeld reads from it and every block
            // constructor in the marker setters is handed Zeile.
            Zeile = zeile;

            // Each Feld gives start, end and length as 1-based inclusive positions, so length
            // equals end minus start plus one; for example, BBNRAB at 10..24 is 15 characters.
            // Positions 1 to 98 are the same in every layout.
            var feldAuswahl = new CFeld(Zeile, 0);
            feldAuswahl.Add(new Feld(1, 4, 4, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KE", SetKennung));

            feldAuswahl.Add(new Feld(5, 9, 5, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal));

            feldAuswahl.Add(new Feld(10, 24, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));

            feldAuswahl.Add(new Feld(25, 39, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));

            // VERNR at 40..41 must come before anything that depends on the version, because the
            // switch below reads VersionsNr.
            feldAuswahl.Add(new Feld(40, 41, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "VERNR", SetVersionsNr));
            // CFeldHelper has to point at this list before any Setter runs, because every setter
            // in this class reads its value through CFeldHelper.
            CFeldHelper = feldAuswahl;
            // Runs only the VERNR setter, the field just added, ahead of the main loop, so
            // VersionsNr is known when the switch chooses the layout. The loop at the end calls
            // this setter again along with all the others.
            feldAuswahl.Felder[feldAuswahl.Felder.Count - 1].Setter("VERNR", 0);

            // The remaining common header fields are only registered here; their setters run in
            // the loop after the layout is complete and the length is checked.
            feldAuswahl.Add(new Feld(42, 61, 20, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ED", SetDatumErstellung));

            // FEKZ and FEAN each occupy a single numeric position, 62 and 63, so each value holds
            // at most one digit.
            feldAuswahl.Add(new Feld(62, 62, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen));

            feldAuswahl.Add(new Feld(63, 63, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl));

            feldAuswahl.Add(new Feld(64, 75, 12, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer));

            feldAuswahl.Add(new Feld(76, 83, 8, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GBDT", SetGeburtsdatum));

            // BBNRVU ends at 98, the last position shared by all layouts; everything from 99 on
            // depends on VersionsNr.
            feldAuswahl.Add(new Feld(84, 98, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRVU", SetBbnrVerursacher));

            // Any value other than "10", "09", "08" or "07" falls to default, which has the widest
            // layout, ending at 292. An unexpected version number therefore still gets a layout
            // here instead of an error, and is then held to the 292-character minimum.
            switch (VersionsNr)
            {
                // Versions 10 and 09 share one layout. It has IDs and a processing date at
                // 99..165, a two-character RESERVE1, the party numbers and status fields up to
                // 201, and one marker per block at 202..219.
                case "10":
                case "09":
                    // Must equal the end position of the last field added in this branch, MMIP at
                    // 219; the check after the switch enforces this.
                    MinSatzLaenge = 219;

                    // DATENSATZ-ID is 32 characters here (99..130), compared with 55 in version 07
                    // and 20 in the default layout, so DatensatzId differs in width by version.
                    feldAuswahl.Add(new Feld(99, 130, 32, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));

                    // PROD-ID and MOD-ID are MussangabeBedingungen, unlike the plain Mussangabe
                    // fields around them; only versions 08 to 10 read them.
                    feldAuswahl.Add(new Feld(131, 137, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId));

                    feldAuswahl.Add(new Feld(138, 145, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId));

                    // Kept as a 20-position numeric field, like ED at 42..61; DatumVerarbeitung
                    // stores it as text.
                    feldAuswahl.Add(new Feld(146, 165, 20, DatenTyp.Numerisch, ArtTyp.Kannangabe, "DATUM-VERARBEITUNG", SetDatumVerarbeitung));

                    // In versions 10 and 09 positions 166..167 are RESERVE1; version 08 reads the
                    // same two positions as the numeric NEBENVERSIONS-NR instead.
                    feldAuswahl.Add(new Feld(166, 167, 2, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE1", SetReserve1));

                    feldAuswahl.Add(new Feld(168, 182, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));

                    feldAuswahl.Add(new Feld(183, 197, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));

                    feldAuswahl.Add(new Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", SetRueckmeldung));

                    feldAuswahl.Add(new Feld(199, 200, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", SetAbgabegrund));

                    feldAuswahl.Add(new Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", SetStornierung));

                    // Marker fields pass a BauSteinTyp as an extra argument. Their setters read
                    // the character as a bool and, when it is set, parse the block directly after
                    // all earlier valid blocks. The markers must stay in this order, because each
                    // setter adds up the lengths of the blocks whose setters already ran.
                    feldAuswahl.Add(new Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BauSteinTyp.DBNA));

                    feldAuswahl.Add(new Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BauSteinTyp.DBAN));

                    feldAuswahl.Add(new Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", SetHasDBAL, BauSteinTyp.DBAL));

                    feldAuswahl.Add(new Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", SetHasDBAE, BauSteinTyp.DBAE));

                    feldAuswahl.Add(new Feld(206, 206, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", SetHasDBZA, BauSteinTyp.DBZA));

                    // This layout marks DBEE at 207 and has no MMZE or MMAV marker, so HasDBZE and
                    // HasDBAV stay false and add nothing to later offsets.
                    feldAuswahl.Add(new Feld(207, 207, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMEE", SetHasDBEE, BauSteinTyp.DBEEDSLW));

                    feldAuswahl.Add(new Feld(208, 208, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", SetHasDBAW, BauSteinTyp.DBAW));

                    feldAuswahl.Add(new Feld(209, 209, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", SetHasDBFR, BauSteinTyp.DBFR));

                    feldAuswahl.Add(new Feld(210, 210, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", SetHasDBUN, BauSteinTyp.DBUN));

                    feldAuswahl.Add(new Feld(211, 211, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", SetHasDBMU, BauSteinTyp.DBMU));

                    feldAuswahl.Add(new Feld(212, 212, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", SetHasDBVO, BauSteinTyp.DBVO));

                    feldAuswahl.Add(new Feld(213, 213, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", SetHasDBHE, BauSteinTyp.DBHE));

                    feldAuswahl.Add(new Feld(214, 214, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", SetHasDBBE, BauSteinTyp.DBBE));

                    feldAuswahl.Add(new Feld(215, 215, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", SetHasDBLT, BauSteinTyp.DBLT));

                    feldAuswahl.Add(new Feld(216, 216, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", SetHasDBSF, BauSteinTyp.DBSF));

                    feldAuswahl.Add(new Feld(217, 217, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", SetHasDBTK, BauSteinTyp.DBTK));

                    feldAuswahl.Add(new Feld(218, 218, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", SetHasDBAP, BauSteinTyp.DBAP));

                    // The field named MMIP drives SetHasDBID; at 219 it ends the layout, matching
                    // MinSatzLaenge.
                    feldAuswahl.Add(new Feld(219, 219, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", SetHasDBID, BauSteinTyp.DBID));

                    break;

                // Version 08 matches versions 10 and 09 field for field, except at 166..167.
                case "08":
                    MinSatzLaenge = 219;

                    feldAuswahl.Add(new Feld(99, 130, 32, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));

                    feldAuswahl.Add(new Feld(131, 137, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId));

                    feldAuswahl.Add(new Feld(138, 145, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId));

                    feldAuswahl.Add(new Feld(146, 165, 20, DatenTyp.Numerisch, ArtTyp.Kannangabe, "DATUM-VERARBEITUNG", SetDatumVerarbeitung));

                    // The only layout that reads NEBENVERSIONS-NR; for every other version
                    // NebenversionsNr stays null unless it is set through its public setter.
                    feldAuswahl.Add(new Feld(166, 167, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "NEBENVERSIONS-NR", SetNebenversionsNr));

                    feldAuswahl.Add(new Feld(168, 182, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));

                    feldAuswahl.Add(new Feld(183, 197, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));

                    feldAuswahl.Add(new Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", SetRueckmeldung));

                    feldAuswahl.Add(new Feld(199, 200, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", SetAbgabegrund));

                    feldAuswahl.Add(new Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", SetStornierung));

                    feldAuswahl.Add(new Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BauSteinTyp.DBNA));

                    feldAuswahl.Add(new Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BauSteinTyp.DBAN));

                    feldAuswahl.Add(new Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", SetHasDBAL, BauSteinTyp.DBAL));

                    feldAuswahl.Add(new Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", SetHasDBAE, BauSteinTyp.DBAE));

                    feldAuswahl.Add(new Feld(206, 206, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", SetHasDBZA, BauSteinTyp.DBZA));

                    feldAuswahl.Add(new Feld(207, 207, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMEE", SetHasDBEE, BauSteinTyp.DBEEDSLW));

                    feldAuswahl.Add(new Feld(208, 208, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", SetHasDBAW, BauSteinTyp.DBAW));

                    feldAuswahl.Add(new Feld(209, 209, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", SetHasDBFR, BauSteinTyp.DBFR));

                    feldAuswahl.Add(new Feld(210, 210, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", SetHasDBUN, BauSteinTyp.DBUN));

                    feldAuswahl.Add(new Feld(211, 211, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", SetHasDBMU, BauSteinTyp.DBMU));

                    feldAuswahl.Add(new Feld(212, 212, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", SetHasDBVO, BauSteinTyp.DBVO));

                    feldAuswahl.Add(new Feld(213, 213, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", SetHasDBHE, BauSteinTyp.DBHE));

                    feldAuswahl.Add(new Feld(214, 214, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", SetHasDBBE, BauSteinTyp.DBBE));

                    feldAuswahl.Add(new Feld(215, 215, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", SetHasDBLT, BauSteinTyp.DBLT));

                    feldAuswahl.Add(new Feld(216, 216, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", SetHasDBSF, BauSteinTyp.DBSF));

                    feldAuswahl.Add(new Feld(217, 217, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", SetHasDBTK, BauSteinTyp.DBTK));

                    feldAuswahl.Add(new Feld(218, 218, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", SetHasDBAP, BauSteinTyp.DBAP));

                    feldAuswahl.Add(new Feld(219, 219, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", SetHasDBID, BauSteinTyp.DBID));

                    break;

                // Version 07 has a 55-character DATENSATZ-ID at 99..153 and no PROD-ID, MOD-ID or
                // processing date. Every later field sits 14 positions earlier than in version 10
                // (BBNRKK at 154 instead of 168), so MinSatzLaenge is 219 minus 14, which is 205.
                case "07":
                    // Equals the end of the last field in this branch, MMIP at 205.
                    MinSatzLaenge = 205;

                    feldAuswahl.Add(new Feld(99, 153, 55, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));

                    feldAuswahl.Add(new Feld(154, 168, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));

                    feldAuswahl.Add(new Feld(169, 183, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));

                    feldAuswahl.Add(new Feld(184, 184, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", SetRueckmeldung));

                    feldAuswahl.Add(new Feld(185, 186, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", SetAbgabegrund));

                    feldAuswahl.Add(new Feld(187, 187, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", SetStornierung));

                    feldAuswahl.Add(new Feld(188, 188, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BauSteinTyp.DBNA));

                    feldAuswahl.Add(new Feld(189, 189, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BauSteinTyp.DBAN));

                    feldAuswahl.Add(new Feld(190, 190, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", SetHasDBAL, BauSteinTyp.DBAL));

                    feldAuswahl.Add(new Feld(191, 191, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", SetHasDBAE, BauSteinTyp.DBAE));

                    feldAuswahl.Add(new Feld(192, 192, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", SetHasDBZA, BauSteinTyp.DBZA));

                    // Version 07 marks DBZE at 193, where versions 08 to 10 mark DBEE, so HasDBEE
                    // stays false in this layout.
                    feldAuswahl.Add(new Feld(193, 193, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZE", SetHasDBZE, BauSteinTyp.DBZE));

                    feldAuswahl.Add(new Feld(194, 194, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", SetHasDBAW, BauSteinTyp.DBAW));

                    feldAuswahl.Add(new Feld(195, 195, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", SetHasDBFR, BauSteinTyp.DBFR));

                    feldAuswahl.Add(new Feld(196, 196, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", SetHasDBUN, BauSteinTyp.DBUN));

                    feldAuswahl.Add(new Feld(197, 197, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", SetHasDBMU, BauSteinTyp.DBMU));

                    feldAuswahl.Add(new Feld(198, 198, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", SetHasDBVO, BauSteinTyp.DBVO));

                    feldAuswahl.Add(new Feld(199, 199, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", SetHasDBHE, BauSteinTyp.DBHE));

                    feldAuswahl.Add(new Feld(200, 200, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", SetHasDBBE, BauSteinTyp.DBBE));

                    feldAuswahl.Add(new Feld(201, 201, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", SetHasDBLT, BauSteinTyp.DBLT));

                    feldAuswahl.Add(new Feld(202, 202, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", SetHasDBSF, BauSteinTyp.DBSF));

                    feldAuswahl.Add(new Feld(203, 203, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", SetHasDBTK, BauSteinTyp.DBTK));

                    feldAuswahl.Add(new Feld(204, 204, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAP", SetHasDBAP, BauSteinTyp.DBAP));

                    feldAuswahl.Add(new Feld(205, 205, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMIP", SetHasDBID, BauSteinTyp.DBID));

                    break;

                // The default layout adds AZ-VU, AZ-KK, an 11-character RESERVE1, four
                // contact-person fields and RESERVE2, none of which the numbered layouts read. Its
                // markers run from 276 to 292 and include MMZE and MMAV but neither MMEE, MMAP nor
                // MMIP.
                default:
                    // 292 is the end of MMTK, the last field added in this branch.
                    MinSatzLaenge = 292;

                    // AZ-VU at 99..118 pushes DATENSATZ-ID to 119..138, 20 characters wide.
                    feldAuswahl.Add(new Feld(99, 118, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher));

                    feldAuswahl.Add(new Feld(119, 138, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));

                    feldAuswahl.Add(new Feld(139, 153, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));

                    feldAuswahl.Add(new Feld(154, 173, 20, DatenTyp.AlphaNumerisch, ArtTyp.Kannangabe, "AZ-KK", SetAktenzeichenKrankenkasse));

                    feldAuswahl.Add(new Feld(174, 188, 15, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));

                    // RESERVE1 here spans 11 characters (189..199), not 2 as in versions 10 and
                    // 09.
                    feldAuswahl.Add(new Feld(189, 199, 11, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE1", SetReserve1));

                    feldAuswahl.Add(new Feld(200, 200, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "ANR-AP", SetGeschlechtAnsprechPartner));

                    feldAuswahl.Add(new Feld(201, 230, 30, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "NAME-AP", SetNameAnsprechPartner));

                    feldAuswahl.Add(new Feld(231, 250, 20, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "TEL-AP", SetTelefonAnsprechPartner));

                    feldAuswahl.Add(new Feld(251, 270, 20, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "FAX-AP", SetFaxAnsprechPartner));

                    feldAuswahl.Add(new Feld(271, 271, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RM", SetRueckmeldung));

                    feldAuswahl.Add(new Feld(272, 272, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE2", SetReserve2));

                    feldAuswahl.Add(new Feld(273, 274, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "GD", SetAbgabegrund));

                    feldAuswahl.Add(new Feld(275, 275, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", SetStornierung));

                    feldAuswahl.Add(new Feld(276, 276, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BauSteinTyp.DBNA));

                    feldAuswahl.Add(new Feld(277, 277, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BauSteinTyp.DBAN));

                    feldAuswahl.Add(new Feld(278, 278, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAL", SetHasDBAL, BauSteinTyp.DBAL));

                    feldAuswahl.Add(new Feld(279, 279, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAE", SetHasDBAE, BauSteinTyp.DBAE));

                    feldAuswahl.Add(new Feld(280, 280, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZA", SetHasDBZA, BauSteinTyp.DBZA));

                    feldAuswahl.Add(new Feld(281, 281, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMZE", SetHasDBZE, BauSteinTyp.DBZE));

                    feldAuswahl.Add(new Feld(282, 282, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAW", SetHasDBAW, BauSteinTyp.DBAW));

                    feldAuswahl.Add(new Feld(283, 283, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFR", SetHasDBFR, BauSteinTyp.DBFR));

                    feldAuswahl.Add(new Feld(284, 284, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMUN", SetHasDBUN, BauSteinTyp.DBUN));

                    feldAuswahl.Add(new Feld(285, 285, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMMU", SetHasDBMU, BauSteinTyp.DBMU));

                    // The only layout with an MMAV marker, so SetHasDBAV runs only for versions
                    // that fall into default.
                    feldAuswahl.Add(new Feld(286, 286, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMAV", SetHasDBAV, BauSteinTyp.DBAV));

                    feldAuswahl.Add(new Feld(287, 287, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMVO", SetHasDBVO, BauSteinTyp.DBVO));

                    feldAuswahl.Add(new Feld(288, 288, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMHE", SetHasDBHE, BauSteinTyp.DBHE));

                    feldAuswahl.Add(new Feld(289, 289, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMBE", SetHasDBBE, BauSteinTyp.DBBE));

                    feldAuswahl.Add(new Feld(290, 290, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMLT", SetHasDBLT, BauSteinTyp.DBLT));

                    feldAuswahl.Add(new Feld(291, 291, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMSF", SetHasDBSF, BauSteinTyp.DBSF));

                    // No MMAP or MMIP marker follows, so HasDBAP and HasDBID stay false and DBAP
                    // and DBID stay null for this layout.
                    feldAuswahl.Add(new Feld(292, 292, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMTK", SetHasDBTK, BauSteinTyp.DBTK));

                    break;
            }

            // Checked only after the switch, because MinSatzLaenge depends on the version read
            // above. For example, a version 07 line of 204 characters throws, while one of 205
            // passes.
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
            }

            // Guards the tables above. If a field is added, removed or moved without MinSatzLaenge
            // being updated, every line of that version throws here rather than reading blocks
            // from the wrong offset.
            if (MinSatzLaenge != feldAuswahl.Felder[feldAuswahl.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, feldAuswahl.Felder[feldAuswahl.Felder.Count - 1].StelleBis));
            }

            // The setters in the loop read through CFeldHelper, which refers to this list now
            // holding every field of the chosen layout.
            CFeldHelper = feldAuswahl;

            // Runs every setter in the order the fields were added, reading all header values and,
            // for markers, building the blocks. A marker setter's start offset uses the Has flags
            // and lengths left by earlier marker setters, so reordering the Add calls would shift
            // every later block.
            foreach (var feld in feldAuswahl.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // Only a line longer than the header can carry blocks or DBFE text. At exactly
            // MinSatzLaenge this whole section is skipped and DbfeContainer is left as it was.
            if (zeile.Length > MinSatzLaenge)
            {
                // Sums the lengths of the blocks that ended up valid, in the same order and with
                // the same extra parts (LaengeFr, LaengeAu) the marker setters use. The result is
                // where the last valid block ends, relative to MinSatzLaenge.
                int bausteinLaenge = 0;

                // Only Has flags that survived the KennungKorrekt check count, so a marked but
                // invalid block adds no length here, just as it adds none to later block offsets.
                if (HasDBNA)
                {
                    bausteinLaenge += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bausteinLaenge += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bausteinLaenge += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bausteinLaenge += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bausteinLaenge += DBZA.Laenge;
                }

                // HasDBEE and HasDBZE are never both true in one layout, so at most one of the two
                // adds length.
                if (HasDBEE)
                {
                    bausteinLaenge += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bausteinLaenge += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bausteinLaenge += DBAW.Laenge;
                }

                // DBFR counts Laenge plus LaengeFr, as in the marker setters; dropping LaengeFr
                // here would start the DBFE text inside DBFR's tail.
                if (HasDBFR)
                {
                    bausteinLaenge += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bausteinLaenge += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bausteinLaenge += DBMU.Laenge;
                }

                // HasDBAV can only be true in the default layout; otherwise this adds nothing.
                if (HasDBAV)
                {
                    bausteinLaenge += DBAV.Laenge;
                }

                // DBVO likewise counts Laenge plus LaengeAu.
                if (HasDBVO)
                {
                    bausteinLaenge += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bausteinLaenge += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bausteinLaenge += DBBE.Laenge;
                }

                if (HasDBLT)
                {
                    bausteinLaenge += DBLT.Laenge;
                }

                if (HasDBSF)
                {
                    bausteinLaenge += DBSF.Laenge;
                }

                if (HasDBTK)
                {
                    bausteinLaenge += DBTK.Laenge;
                }

                // HasDBAP and HasDBID are always false in the default layout, so these two add
                // length only for versions 07 to 10.
                if (HasDBAP)
                {
                    bausteinLaenge += DBAP.Laenge;
                }

                if (HasDBID)
                {
                    bausteinLaenge += DBID.Laenge;
                }

                // Example: a version 10 line of 330 characters whose valid blocks total 100. The
                // header ends at 219 and the blocks at 319, and Substring(319) yields the last 11
                // characters as DBFE text. A line of exactly 319 characters fails this condition,
                // so DbfeContainer is not assigned here.
                if (Zeile.Length > (MinSatzLaenge + bausteinLaenge))
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + bausteinLaenge);
                }
            }

            // Called on every path, including when no trailing text was found, so DBFE is built
            // from whatever DbfeContainer holds at this point.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// The only place DBFE is assigned; it wraps the given text in a new DBFE.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Like every value setter here, it has the (name, index) shape that Feld calls back with
        /// and reads through CFeldHelper, so CFeldHelper must be set before any Setter runs. FEKZ
        /// is read as an int from position 62.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// FEAN is read as an int from the single position 63.
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// VSNR at 64..75 is a Pflichtangabe, read in every layout and stored as text.
        /// </summary>
        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// GBDT occupies eight numeric positions (76..83) but is stored as text, not parsed into a
        /// date.
        /// </summary>
        private void SetGeburtsdatum(string name, int index)
        {
            Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// BBNRVU at 84..98 is the last field common to all layouts.
        /// </summary>
        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only in the default layout, where AZ-VU is at 99..118; for versions 07 to 10
        /// AktenzeichenVerursacher stays null.
        /// </summary>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs in every layout, but the width read differs: 32 characters for versions 08 to 10,
        /// 55 for version 07 and 20 in the default layout.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only for versions 08 to 10 (131..137); for version 07 and the default layout
        /// ProduktId stays null.
        /// </summary>
        private void SetProduktId(string name, int index)
        {
            ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only for versions 08 to 10 (138..145); otherwise ModifikationsId stays null.
        /// </summary>
        private void SetModifikationsId(string name, int index)
        {
            ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only for versions 08 to 10 and stores the 20-position numeric field as text.
        /// </summary>
        private void SetDatumVerarbeitung(string name, int index)
        {
            DatumVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only for version 08 and stores the two numeric positions 166..167 as text.
        /// </summary>
        private void SetNebenversionsNr(string name, int index)
        {
            NebenversionsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs in every layout, at 168 for versions 08 to 10, 154 for version 07 and 139 in the
        /// default layout.
        /// </summary>
        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only in the default layout, reading AZ-KK at 154..173.
        /// </summary>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs in every layout; BBNRAS is a Pflichtangabe at 183, 169 or 174 depending on the
        /// layout.
        /// </summary>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Filled from two characters for versions 10 and 09 and from eleven in the default layout;
        /// versions 08 and 07 never call it, so Reserve1 stays null there.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This and the three contact setters after it run only in the default layout, reading
        /// ANR-AP at 200, NAME-AP at 201..230, TEL-AP at 231..250 and FAX-AP at 251..270.
        /// </summary>
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartner(string name, int index)
        {
            NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartner(string name, int index)
        {
            TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFaxAnsprechPartner(string name, int index)
        {
            FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RM is a single character read in every layout, at 198, 184 or 271.
        /// </summary>
        private void SetRueckmeldung(string name, int index)
        {
            Rueckmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Runs only in the default layout, reading position 272.
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// GD spans two numeric positions but is kept as text, so leading zeros survive.
        /// </summary>
        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// KENNZST is a single character read in every layout, at 201, 187 or 275.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Every layout lists MMNA first among the markers, so DBNA starts at MinSatzLaenge with
        /// nothing to skip.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                DBNA = new DBNA(Zeile, MinSatzLaenge);
                // The marker's value is replaced by the block's own KennungKorrekt. A set marker
                // whose block fails that check leaves HasDBNA false and keeps DBNA's length out of
                // every later offset, while DBNA still holds the object.
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Uses the same pattern as every marker setter below: read the flag, start at
        /// MinSatzLaenge, add the lengths of earlier valid blocks, build the block there, then
        /// overwrite the flag with KennungKorrekt.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                // Example for version 10: with DBNA valid and a Laenge of 40, DBAN is parsed from
                // offset 259; with DBNA absent or invalid, from 219.
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                DBAN = new DBAN(Zeile, bStart);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips over valid DBNA and DBAN. Unlike those two, DBAL's constructor also receives
        /// VersionsNr.
        /// </summary>
        private void SetHasDBAL(string name, int index)
        {
            HasDBAL = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAL)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                DBAL = new DBAL(Zeile, bStart, VersionsNr);
                HasDBAL = DBAL.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips valid DBNA, DBAN and DBAL, in that order, before building DBAE with VersionsNr.
        /// </summary>
        private void SetHasDBAE(string name, int index)
        {
            HasDBAE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAE)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                DBAE = new DBAE(Zeile, bStart, VersionsNr);
                HasDBAE = DBAE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips the four blocks before it; DBZA also receives VersionsNr.
        /// </summary>
        private void SetHasDBZA(string name, int index)
        {
            HasDBZA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBZA)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                DBZA = new DBZA(Zeile, bStart, VersionsNr);
                HasDBZA = DBZA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Only versions 08 to 10 call this setter. Its offset skips the five blocks DBNA to DBZA,
        /// and the block is a DBEEDSLW built without VersionsNr.
        /// </summary>
        private void SetHasDBEE(string name, int index)
        {
            HasDBEE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBEE)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                DBEE = new DBEEDSLW(Zeile, bStart);
                HasDBEE = DBEE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Only version 07 and the default layout call this setter. It skips the same five blocks
        /// as DBEE but not DBEE itself, because HasDBEE is always false in the layouts that mark
        /// DBZE.
        /// </summary>
        private void SetHasDBZE(string name, int index)
        {
            HasDBZE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBZE)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                DBZE = new DBZE(Zeile, bStart, VersionsNr);
                HasDBZE = DBZE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips both DBEE and DBZE; in any one layout at most one of them can be true, so only the
        /// block actually present shifts DBAW.
        /// </summary>
        private void SetHasDBAW(string name, int index)
        {
            HasDBAW = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAW)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                DBAW = new DBAW(Zeile, bStart, VersionsNr);
                HasDBAW = DBAW.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block from DBNA through DBAW. DBFR's own size, for later setters and for the
        /// DBFE split, is Laenge plus LaengeFr.
        /// </summary>
        private void SetHasDBFR(string name, int index)
        {
            HasDBFR = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBFR)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                DBFR = new DBFR(Zeile, bStart, VersionsNr);
                HasDBFR = DBFR.KennungKorrekt;
            }
        }

        /// <summary>
        /// The first setter to step over DBFR, counting both Laenge and LaengeFr; counting only
        /// Laenge would start DBUN inside DBFR's tail.
        /// </summary>
        private void SetHasDBUN(string name, int index)
        {
            HasDBUN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBUN)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                DBUN = new DBUN(Zeile, bStart, VersionsNr);
                HasDBUN = DBUN.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block through DBUN, with DBFR again counted with LaengeFr.
        /// </summary>
        private void SetHasDBMU(string name, int index)
        {
            HasDBMU = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBMU)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                DBMU = new DBMU(Zeile, bStart, VersionsNr);
                HasDBMU = DBMU.KennungKorrekt;
            }
        }

        /// <summary>
        /// Runs only in the default layout. It skips DBNA through DBMU and builds DBAV without
        /// VersionsNr.
        /// </summary>
        private void SetHasDBAV(string name, int index)
        {
            HasDBAV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAV)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                DBAV = new DBAV(Zeile, bStart);
                HasDBAV = DBAV.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block through DBAV. DBVO's own size for later offsets is Laenge plus
        /// LaengeAu.
        /// </summary>
        private void SetHasDBVO(string name, int index)
        {
            HasDBVO = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBVO)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                DBVO = new DBVO(Zeile, bStart, VersionsNr);
                HasDBVO = DBVO.KennungKorrekt;
            }
        }

        /// <summary>
        /// The first setter to step over DBVO, counting LaengeAu as well as Laenge.
        /// </summary>
        private void SetHasDBHE(string name, int index)
        {
            HasDBHE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBHE)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                DBHE = new DBHE(Zeile, bStart, VersionsNr);
                HasDBHE = DBHE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block through DBHE; DBBE is built without VersionsNr.
        /// </summary>
        private void SetHasDBBE(string name, int index)
        {
            HasDBBE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBE)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                DBBE = new DBBE(Zeile, bStart);
                HasDBBE = DBBE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block through DBBE, with DBFR and DBVO each counted including their extra
        /// lengths.
        /// </summary>
        private void SetHasDBLT(string name, int index)
        {
            HasDBLT = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBLT)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bStart += DBBE.Laenge;
                }

                DBLT = new DBLT(Zeile, bStart, VersionsNr);
                HasDBLT = DBLT.KennungKorrekt;
            }
        }

        /// <summary>
        /// Skips every block through DBLT before building DBSF with VersionsNr.
        /// </summary>
        private void SetHasDBSF(string name, int index)
        {
            HasDBSF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBSF)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bStart += DBBE.Laenge;
                }

                if (HasDBLT)
                {
                    bStart += DBLT.Laenge;
                }

                DBSF = new DBSF(Zeile, bStart, VersionsNr);
                HasDBSF = DBSF.KennungKorrekt;
            }
        }

        /// <summary>
        /// In the default layout MMTK at 292 is the last marker, so DBTK is the last block there
        /// and the DBFE text follows it.
        /// </summary>
        private void SetHasDBTK(string name, int index)
        {
            HasDBTK = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBTK)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bStart += DBBE.Laenge;
                }

                if (HasDBLT)
                {
                    bStart += DBLT.Laenge;
                }

                if (HasDBSF)
                {
                    bStart += DBSF.Laenge;
                }

                DBTK = new DBTK(Zeile, bStart, VersionsNr);
                HasDBTK = DBTK.KennungKorrekt;
            }
        }

        /// <summary>
        /// Only versions 07 to 10 call this setter. It skips every block through DBTK and builds
        /// DBAP without VersionsNr.
        /// </summary>
        private void SetHasDBAP(string name, int index)
        {
            HasDBAP = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAP)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bStart += DBBE.Laenge;
                }

                if (HasDBLT)
                {
                    bStart += DBLT.Laenge;
                }

                if (HasDBSF)
                {
                    bStart += DBSF.Laenge;
                }

                if (HasDBTK)
                {
                    bStart += DBTK.Laenge;
                }

                DBAP = new DBAP(Zeile, bStart);
                HasDBAP = DBAP.KennungKorrekt;
            }
        }

        /// <summary>
        /// The last block in the layouts for versions 07 to 10. Its offset can skip all nineteen
        /// other blocks, and DBID is built without VersionsNr.
        /// </summary>
        private void SetHasDBID(string name, int index)
        {
            HasDBID = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBID)
            {
                int bStart = MinSatzLaenge;
                if (HasDBNA)
                {
                    bStart += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    bStart += DBAN.Laenge;
                }

                if (HasDBAL)
                {
                    bStart += DBAL.Laenge;
                }

                if (HasDBAE)
                {
                    bStart += DBAE.Laenge;
                }

                if (HasDBZA)
                {
                    bStart += DBZA.Laenge;
                }

                if (HasDBEE)
                {
                    bStart += DBEE.Laenge;
                }

                if (HasDBZE)
                {
                    bStart += DBZE.Laenge;
                }

                if (HasDBAW)
                {
                    bStart += DBAW.Laenge;
                }

                if (HasDBFR)
                {
                    bStart += DBFR.Laenge + DBFR.LaengeFr;
                }

                if (HasDBUN)
                {
                    bStart += DBUN.Laenge;
                }

                if (HasDBMU)
                {
                    bStart += DBMU.Laenge;
                }

                if (HasDBAV)
                {
                    bStart += DBAV.Laenge;
                }

                if (HasDBVO)
                {
                    bStart += DBVO.Laenge + DBVO.LaengeAu;
                }

                if (HasDBHE)
                {
                    bStart += DBHE.Laenge;
                }

                if (HasDBBE)
                {
                    bStart += DBBE.Laenge;
                }

                if (HasDBLT)
                {
                    bStart += DBLT.Laenge;
                }

                if (HasDBSF)
                {
                    bStart += DBSF.Laenge;
                }

                if (HasDBTK)
                {
                    bStart += DBTK.Laenge;
                }

                if (HasDBAP)
                {
                    bStart += DBAP.Laenge;
                }

                DBID = new DBID(Zeile, bStart);
                HasDBID = DBID.KennungKorrekt;
            }
        }

        /// <summary>
        /// Read as an int from FEKZ; FehlerAnzahl below comes from FEAN the same way.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        public int FehlerAnzahl { get; private set; }

        public string Versicherungsnummer { get; private set; }

        public string Geburtsdatum { get; private set; }

        public string BbnrVerursacher { get; private set; }

        public string AktenzeichenVerursacher { get; private set; }

        public string DatensatzId { get; private set; }

        public string ProduktId { get; private set; }

        public string ModifikationsId { get; private set; }

        /// <summary>
        /// Unlike most properties here, its setter is public, so code outside the class can change
        /// it after parsing; parsing fills it only for versions 08 to 10.
        /// </summary>
        public string DatumVerarbeitung { get; set; }

        /// <summary>
        /// Also publicly settable; parsing fills it only for version 08.
        /// </summary>
        public string NebenversionsNr { get; set; }

        public string BbnrKrankenkasse { get; private set; }

        public string AktenzeichenKrankenkasse { get; private set; }

        public string BbnrAbrechnungsStelle { get; private set; }

        public string Reserve1 { get; private set; }

        /// <summary>
        /// This and the three contact properties after it are filled only by the default layout and
        /// stay null for versions 07 to 10.
        /// </summary>
        public string GeschlechtAnsprechPartner { get; private set; }

        public string NameAnsprechPartner { get; private set; }

        public string TelefonAnsprechPartner { get; private set; }

        public string FaxAnsprechPartner { get; private set; }

        public string Rueckmeldung { get; private set; }

        public string Reserve2 { get; private set; }

        public string Abgabegrund { get; private set; }

        public string Stornierung { get; private set; }

        /// <summary>
        /// Each Has property is true only when its marker was set and the parsed block passed its
        /// KennungKorrekt check. Later marker setters and the DBFE split both rely on these flags
        /// to skip over the block.
        /// </summary>
        public bool HasDBNA { get; private set; }

        public bool HasDBAN { get; private set; }

        public bool HasDBAL { get; private set; }

        public bool HasDBAE { get; private set; }

        public bool HasDBZA { get; private set; }

        /// <summary>
        /// Can become true only for versions 08 to 10, the only layouts with an MMEE marker.
        /// </summary>
        public bool HasDBEE { get; private set; }

        /// <summary>
        /// Can become true only for version 07 and the default layout.
        /// </summary>
        public bool HasDBZE { get; private set; }

        public bool HasDBAW { get; private set; }

        public bool HasDBFR { get; private set; }

        public bool HasDBUN { get; private set; }

        public bool HasDBMU { get; private set; }

        /// <summary>
        /// Can become true only in the default layout.
        /// </summary>
        public bool HasDBAV { get; private set; }

        public bool HasDBVO { get; private set; }

        public bool HasDBHE { get; private set; }

        public bool HasDBBE { get; private set; }

        public bool HasDBLT { get; private set; }

        public bool HasDBSF { get; private set; }

        public bool HasDBTK { get; private set; }

        /// <summary>
        /// Always false in the default layout, which has no MMAP marker.
        /// </summary>
        public bool HasDBAP { get; private set; }

        /// <summary>
        /// Set by the marker named MMIP; always false in the default layout.
        /// </summary>
        public bool HasDBID { get; private set; }
    }
}
