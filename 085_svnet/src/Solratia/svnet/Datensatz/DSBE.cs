/*
 * Parses one fixed-width DSBE line into typed properties and the optional building blocks that
 * follow it. The constructor reads the two-digit version at positions 5–6 and registers that
 * version's field layout in CFeldHelper. It then checks the line length and runs every field's
 * setter in registration order. Each setter reads its slice through CFeldHelper; the MMBF, MMMI
 * and MMHB setters build DBBF, DBMI and DBHB from the line at offsets worked out from the blocks
 * found before them. Whatever follows the fixed part and the recognised blocks goes to DBFE, so
 * the same offset sum appears in SetHasDBMI, SetHasDBHB and the constructor's tail and must stay
 * in step.
 */
using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// DSBE - OK Leseprogramm 2021 | Prozedur I, III, VII IAST/DRV-I Abrechnung
    /// </summary>
    public class DSBE : DatensatzGemeinsam
    {
        #region Attribute

        /// <summary>
        /// Building blocks attached to the line. DBFE is assigned at the end of every constructor
        /// run that does not throw. DBBF, DBMI and DBHB are only created when their marker field
        /// (MMBF, MMMI, MMHB) reads as true, so otherwise they stay null. A block whose
        /// KennungKorrekt turns out false is still kept here, although its Has flag is reset to
        /// false.
        /// </summary>
        public DBFE DBFE;
        public DBBF DBBF;
        public DBMI DBMI;
        public DBHB DBHB;

        #endregion Attribute

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Eingelesene Zeile aus der Position-Datei</param>
        public DSBE(string zeile) : base()
        {
            // The type is set before any validation so that GetSatzTyp(SatzTyp) can name the
            // record in the exception messages below. "04" is the highest version the layout
            // switch handles.
            SatzTyp = CDatensatz.DatenSatzTyp.DSBE;
            MaxVersionNr = "04";

            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line is rejected before any parsing, so the check just below
                // always sees a non-empty string.
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }
            if (!string.IsNullOrEmpty(zeile))
            {
                //Versionsnr (im Puffer und Recordlänge) muss stimmen..nur Versionsnr feststellen
                if (zeile.Length > 6 && int.TryParse(zeile.Substring(4, 2), out int _))
                {
                    // Substring(4, 2) is 0-based, so it reads the 1-based positions 5 and 6, where
                    // the 02–04 layouts keep VERNR (field 5–6); a line starting "DSBE04" gives
                    // "04". If the line has six or fewer characters, or those two characters are
                    // not an integer, VersionsNr is not assigned here, and unless it already holds
                    // 02–04 the switch falls to the default layout.
                    VersionsNr = zeile.Substring(4, 2);
                }
            }
            // Zeile must be set before CFeldHelper is built and before any setter runs, because
            // the DBBF, DBMI and DBHB constructors read from Zeile.
            Zeile = zeile;

            // Every field added below is registered on this helper and later read from it by name.
            CFeldHelper = new CFeld(Zeile, 0);

            // Chooses between two layouts. "02", "03" and "04" share a 447-character layout; any
            // other value, including a version that could not be read, uses the 377-character
            // default layout.
            switch (VersionsNr)
            {
                case "02":
                case "03":
                case "04":
                    {
                        // This must equal the StelleBis of the last field registered (RESERVE2,
                        // 446–447), which is checked after the switch. Adding or moving a field at
                        // the end means changing this value as well.
                        MinSatzLaenge = 447;
                        // Each Feld takes 1-based start and end positions and a length equal to
                        // end − start + 1 (here 4 − 1 + 1 = 4). It also takes the data type, the
                        // kind of requirement, the name passed back to the setter, the setter
                        // delegate and the building block the field announces (Ohne for plain
                        // fields).
                        CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // Runs the setter of the VERNR field just added, before the remaining
                        // fields are registered. The loop after the switch runs it again together
                        // with all other fields.
                        CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Setter("VERNR", 0);
                        // Positions 7–8 are NEVERNR only in version 02. In 03 and 04 the same
                        // digits are RESERVE1, so NebenversionsNr stays null there, and Reserve1
                        // stays null in 02.
                        if (VersionsNr == "02")
                        {
                            //FELD NEVERNR
                            CFeldHelper.Add(new CFeld.Feld(7, 8, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NEVERNR", SetNebenversionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                        }
                        else
                        {
                            //FELD RESERVE1
                            CFeldHelper.Add(new CFeld.Feld(7, 8, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
                        }
                        CFeldHelper.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNRKP", SetVersionsNrKernPruefProgr, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(11, 15, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(16, 30, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(31, 45, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(46, 65, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // Position 68 changes meaning by version. In 04 it is RESERVE3 and no DBBF
                        // is ever looked for, so HasDBBF stays false. In 02 and 03 it is MMBF, and
                        // its setter may build a DBBF.
                        switch (VersionsNr)
                        {
                            case "04":
                                {
                                    //FELD RESERVE3 (statt MMBF, ist ab Version 04 nur noch Reserve)
                                    CFeldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, BausteinGemeinsam.BauSteinTyp.Ohne));
                                    break;
                                }
                            // Only 02 and 03 reach this branch, since the outer case admits just
                            // 02–04.
                            default:
                                {
                                    //FELD MMBF
                                    CFeldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBF", SetHasDBBF, BausteinGemeinsam.BauSteinTyp.DBBF));
                                    break;
                                }
                        }
                        // PROD-ID, MOD-ID, DATENSATZ-ID and DATUM-VERARBEITUNG are registered only
                        // in this layout. With the default layout their setters never run, and the
                        // matching properties remain null.
                        CFeldHelper.Add(new CFeld.Feld(69, 75, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(84, 115, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(116, 135, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATUM-VERARBEITUNG", SetDatumVerarbeitung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // From NAME1 onward the fields match the default layout shifted by 70
                        // positions: NAME1 starts at 136 here and at 66 there, and PB ends at 443
                        // here and at 373 there. The same 70 is the difference between the minimum
                        // lengths 447 and 377.
                        CFeldHelper.Add(new CFeld.Feld(136, 165, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetName1Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(166, 195, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetName2Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(196, 225, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME3", SetName3Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(226, 258, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(259, 267, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NR", SetHausNrBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(268, 272, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(273, 306, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(307, 326, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(327, 341, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRVU", SetBbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(342, 356, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(357, 371, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRBV", SetBbnrVersorgungsEinrichtung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(372, 388, 17, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNRBV", SetMitgliedsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(389, 394, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABMO", SetAbgerechnungsMonat, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(395, 400, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VEMO", SetVerarbeitungsMonat, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(401, 401, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MEVO", SetMeldevorgang, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(402, 402, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSVTG", SetVorzSozialversTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(403, 404, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTG", SetSozialversTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(405, 405, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZLGA", SetVorzLfdEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(406, 413, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LGA", SetLfdEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(414, 414, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "IK", SetInternkennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(415, 415, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZEGA", SetVorzEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(416, 424, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGA", SetEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(425, 425, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZEGAB", SetVorzBemGrLageEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(426, 433, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGAB", SetBemGrLageEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(434, 434, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BZ", SetKennzBeitragsZahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(435, 435, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPB", SetVorzPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(436, 443, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PB", SetPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        //FELD MMMI
                        CFeldHelper.Add(new CFeld.Feld(444, 444, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMI", SetHasDBMI, BausteinGemeinsam.BauSteinTyp.DBMI));
                        //FELD MMHB
                        CFeldHelper.Add(new CFeld.Feld(445, 445, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHB", SetHasDBHB, BausteinGemeinsam.BauSteinTyp.DBHB));
                        //FELD RESERVE2
                        CFeldHelper.Add(new CFeld.Feld(446, 447, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    }
                default:
                    {
                        // Default layout. It has no NEVERNR/RESERVE1, no MMBF/RESERVE3 and no
                        // product or processing-date fields, so HasDBBF stays false and only DBMI
                        // and DBHB can follow the fixed part. RESERVE2 ends at 377, matching this
                        // value.
                        MinSatzLaenge = 377;
                        CFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // Here VERNR sits at positions 40–41. Positions 5–6, checked before the
                        // switch, lie inside VF in this layout.
                        CFeldHelper.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // Runs the VERNR setter at once, just as in the 02–04 branch; the loop
                        // after the switch runs it again.
                        CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Setter("VERNR", 0);
                        CFeldHelper.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNRKP", SetVersionsNrKernPruefProgr, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(44, 63, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(64, 64, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(65, 65, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(66, 95, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetName1Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(96, 125, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetName2Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(126, 155, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME3", SetName3Arbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(156, 188, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(189, 197, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NR", SetHausNrBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(198, 202, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(203, 236, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtBetrieb, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(237, 256, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(257, 271, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRVU", SetBbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(272, 286, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(287, 301, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRBV", SetBbnrVersorgungsEinrichtung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(302, 318, 17, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNRBV", SetMitgliedsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(319, 324, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABMO", SetAbgerechnungsMonat, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(325, 330, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VEMO", SetVerarbeitungsMonat, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(331, 331, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MEVO", SetMeldevorgang, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(332, 332, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSVTG", SetVorzSozialversTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(333, 334, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTG", SetSozialversTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(335, 335, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZLGA", SetVorzLfdEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(336, 343, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LGA", SetLfdEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(344, 344, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "IK", SetInternkennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(345, 345, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZEGA", SetVorzEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(346, 354, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGA", SetEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(355, 355, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VZEGAB", SetVorzBemGrLageEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(356, 363, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGAB", SetBemGrLageEinmalzahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(364, 364, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BZ", SetKennzBeitragsZahlung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(365, 365, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPB", SetVorzPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        CFeldHelper.Add(new CFeld.Feld(366, 373, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PB", SetPflichtBeitrag, BausteinGemeinsam.BauSteinTyp.Ohne));
                        //FELD MMMI
                        CFeldHelper.Add(new CFeld.Feld(374, 374, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMI", SetHasDBMI, BausteinGemeinsam.BauSteinTyp.DBMI));
                        //FELD MMHB
                        CFeldHelper.Add(new CFeld.Feld(375, 375, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHB", SetHasDBHB, BausteinGemeinsam.BauSteinTyp.DBHB));
                        //FELD RESERVE2
                        CFeldHelper.Add(new CFeld.Feld(376, 377, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    }
            }

            // The length check comes after the layout is chosen, because the minimum depends on
            // it. A 400-character line passes with the default layout (377) but throws with 02–04
            // (447).
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
            }

            // Guards the layout definition itself. The last registered field must end exactly at
            // MinSatzLaenge, so a mistyped position or length constant fails on the first line
            // parsed.
            if (MinSatzLaenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis));
            }

            // Every setter runs in registration order with index 0. The order matters: MMBF (68)
            // runs before MMMI (444), which runs before MMHB (445). That way SetHasDBMI and
            // SetHasDBHB see the final HasDBBF and HasDBMI values when computing where their block
            // starts.
            foreach (CFeld.Feld feld in CFeldHelper.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // Only a line longer than the fixed part can carry DBFE text. test adds up the lengths
            // of the blocks actually recognised, in the order they sit in the line: DBBF (Laenge +
            // LaengeBf), then DBMI, then DBHB.
            if (zeile.Length > MinSatzLaenge)
            {
                int test = 0;
                if (HasDBBF)
                {
                    test += DBBF.Laenge + DBBF.LaengeBf;
                }
                if (HasDBMI)
                {
                    test += DBMI.Laenge;
                }
                if (HasDBHB)
                {
                    test += DBHB.Laenge;
                }
                // Example for version 04 with only DBMI recognised: the DBFE text starts at
                // 0-based index 447 + DBMI.Laenge, right after the DBMI. A line of exactly that
                // length yields an empty string. A shorter line leaves DbfeContainer unassigned
                // here, so it keeps whatever value it already had.
                if (Zeile.Length >= MinSatzLaenge + test)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + test);
                }
            }
            // Runs on every path, including lines no longer than the fixed part, so DBFE always
            // holds an object after construction. It receives DbfeContainer whether or not that
            // was assigned above.
            SetDBFE(DbfeContainer);
        }

        #region Methoden

        /// <summary>
        /// Builds the DBFE block from the leftover text; how empty or null text is handled is up to
        /// the DBFE constructor.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
            => DBFE = new DBFE(dbfeZeile);

        /// <summary>
        /// These setters are the delegates registered with the fields. Each receives its field name
        /// and index 0 and reads the value back through CFeldHelper under that name, so a setter
        /// only works for the name it was registered with.
        /// </summary>
        private void SetNebenversionsNr(string name, int index) => NebenversionsNr = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVersionsNrKernPruefProgr(string name, int index) => VersionsNrKernPruefProgr = CFeldHelper.GetFieldValueToString(name, index);
        /// <summary>
        /// FEKZ and FEAN are the only fields read as integers; every other plain field is stored as
        /// text.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index) => FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        private void SetFehlerAnzahl(string name, int index) => FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);

        //ab 04 RESERVE3, bis VU 03 MMBF
        private void SetHasDBBF(string name, int index)
        {
            // Registered only in the 02 and 03 layouts. The DBBF starts right after the fixed
            // part, at 0-based index MinSatzLaenge (447). The flag stays true only when the
            // block's own KennungKorrekt confirms it; otherwise HasDBBF becomes false and the DBBF
            // is left out of every later offset.
            HasDBBF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBF)
            {
                DBBF = new DBBF(Zeile, MinSatzLaenge);
                HasDBBF = DBBF.KennungKorrekt;
            }
        }
        /// <summary>
        /// These three and SetDatumVerarbeitung are reached only through the 02–04 layout.
        /// </summary>
        private void SetProduktId(string name, int index) => ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        private void SetModifikationsId(string name, int index) => ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        private void SetDatensatzId(string name, int index) => DatensatzId = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Kept as text, although the field is declared numeric.
        /// </summary>
        private void SetDatumVerarbeitung(string name, int index) => DatumVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        public string DatumVerarbeitung { get; set; }
        private void SetName1Arbeitgeber(string name, int index) => Name1Arbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        private void SetName2Arbeitgeber(string name, int index) => Name2Arbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        private void SetName3Arbeitgeber(string name, int index) => Name3Arbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        private void SetStrasseBetrieb(string name, int index) => StrasseBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        private void SetHausNrBetrieb(string name, int index) => HausNrBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        private void SetPlzBetrieb(string name, int index) => PlzBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        private void SetOrtBetrieb(string name, int index) => OrtBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        private void SetAktenzeichenVerursacher(string name, int index) => AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        private void SetBbnrVerursacher(string name, int index) => BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        private void SetBbnrAbrechnungsStelle(string name, int index) => BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        private void SetBbnrVersorgungsEinrichtung(string name, int index) => BbnrVersorgungsEinrichtung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetMitgliedsnummer(string name, int index) => Mitgliedsnummer = CFeldHelper.GetFieldValueToString(name, index);
        /// <summary>
        /// Months, days, amounts and their Vorz… companions are stored exactly as CFeldHelper
        /// returns them. Any numeric conversion is left to the caller.
        /// </summary>
        private void SetAbgerechnungsMonat(string name, int index) => AbgerechnungsMonat = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVerarbeitungsMonat(string name, int index) => VerarbeitungsMonat = CFeldHelper.GetFieldValueToString(name, index);
        private void SetMeldevorgang(string name, int index) => Meldevorgang = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVorzSozialversTage(string name, int index) => VorzSozialversTage = CFeldHelper.GetFieldValueToString(name, index);
        private void SetSozialversTage(string name, int index) => SozialversTage = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVorzLfdEntgelt(string name, int index) => VorzLfdEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        private void SetLfdEntgelt(string name, int index) => LfdEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        private void SetInternkennung(string name, int index) => Internkennung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVorzEinmalzahlung(string name, int index) => VorzEinmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetEinmalzahlung(string name, int index) => Einmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVorzBemGrLageEinmalzahlung(string name, int index) => VorzBemGrLageEinmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetBemGrLageEinmalzahlung(string name, int index) => BemGrLageEinmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetKennzBeitragsZahlung(string name, int index) => KennzBeitragsZahlung = CFeldHelper.GetFieldValueToString(name, index);
        private void SetVorzPflichtBeitrag(string name, int index) => VorzPflichtBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        private void SetPflichtBeitrag(string name, int index) => PflichtBeitrag = CFeldHelper.GetFieldValueToString(name, index);

        private void SetHasDBMI(string name, int index)
        {
            // Runs only after MMBF's setter in the 02/03 layout, so HasDBBF is already final here.
            HasDBMI = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBMI)
            {
                // The DBMI follows the fixed part and, if one was recognised, the DBBF. In 02/03
                // with a DBBF it starts at 447 + DBBF.Laenge + DBBF.LaengeBf; otherwise it starts
                // at MinSatzLaenge itself.
                int test = MinSatzLaenge;
                if (HasDBBF)
                {
                    test += DBBF.Laenge + DBBF.LaengeBf;
                }
                DBMI = new DBMI(Zeile, test);
                HasDBMI = DBMI.KennungKorrekt;
            }
        }
        private void SetHasDBHB(string name, int index)
        {
            // MMHB is the last marker registered, so both HasDBBF and HasDBMI are final when this
            // runs.
            HasDBHB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBHB)
            {
                // The DBHB follows the fixed part, then the DBBF and DBMI when recognised. For
                // example, with only DBMI in version 04 it starts at 447 + DBMI.Laenge. This sum
                // must match the one in the constructor's tail, or the DBFE text will be cut at
                // the wrong place.
                int test = MinSatzLaenge;
                if (HasDBBF)
                {
                    test += DBBF.Laenge + DBBF.LaengeBf;
                }
                if (HasDBMI)
                {
                    test += DBMI.Laenge;
                }
                DBHB = new DBHB(Zeile, test);
                HasDBHB = DBHB.KennungKorrekt;
            }
        }
        /// <summary>
        /// RESERVE1 exists only in 03 and 04, RESERVE3 only in 04, and RESERVE2 in every layout.
        /// </summary>
        private void SetReserve1(string name, int index) => Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        private void SetReserve2(string name, int index) => Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        private void SetReserve3(string name, int index) => Reserve3 = CFeldHelper.GetFieldValueToString(name, index);

        #endregion Methoden

        #region Properties

        /// <summary>
        /// Unlike the other properties this one has a public setter. Parsing fills it only for
        /// version 02.
        /// </summary>
        public string NebenversionsNr { get; set; }
        /// <summary>
        /// Read from positions 9–10 in the 02–04 layout and from 42–43 in the default layout.
        /// </summary>
        public string VersionsNrKernPruefProgr { get; private set; }
        /// <summary>
        /// Fehlerkennzeichen:
        /// 0:Keine Fehler im Datenbestand 
        ///   vorhanden oder Datenbestand nicht 
        ///   von OK-PROGRAMM 03 geprüft.   
        ///   (0 und Fehleranzahl 0 ist beim    
        ///   vom Programm aufbereiteten        
        ///   Datenbestand)                     
        /// 1:Fehler im Datenbestand vorhanden  
        ///   (siehe dazu Pkt. 6.3.6)           
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        /// <summary>
        /// Fehleranzahl:
        ///  0:Keine Fehler vorhanden oder     
        ///    Datenbestand nicht vorhanden bzw
        ///    nicht von OK-PROGRAMM 03 geprüft.
        ///    (0 und Fehleranzahl 0 ist beim   
        ///    vom Programm aufbereiteten       
        ///    Datenbestand)                    
        ///  1:nur 1 Fehler vorhanden           
        ///  2:mehr als 1 Fehler vorhanden      
        /// </summary>
        public int FehlerAnzahl { get; private set; }
        public string Name1Arbeitgeber { get; private set; }
        public string Name2Arbeitgeber { get; private set; }
        public string Name3Arbeitgeber { get; private set; }
        public string PlzBetrieb { get; private set; }
        public string OrtBetrieb { get; private set; }
        public string AktenzeichenVerursacher { get; private set; }
        public string BbnrVerursacher { get; private set; }
        public string StrasseBetrieb { get; private set; }
        public string HausNrBetrieb { get; private set; }
        public string BbnrAbrechnungsStelle { get; private set; }
        public string BbnrVersorgungsEinrichtung { get; private set; }
        public string Mitgliedsnummer { get; private set; }
        /// <summary>
        /// Both months come from six-digit numeric fields but are kept as strings.
        /// </summary>
        public string AbgerechnungsMonat { get; private set; }
        public string VerarbeitungsMonat { get; private set; }
        public string Meldevorgang { get; private set; }
        public string VorzSozialversTage { get; private set; }
        public string SozialversTage { get; private set; }
        public string VorzLfdEntgelt { get; private set; }
        public string LfdEntgelt { get; private set; }
        public string Internkennung { get; private set; }
        public string VorzEinmalzahlung { get; private set; }
        public string Einmalzahlung { get; private set; }
        public string VorzBemGrLageEinmalzahlung { get; private set; }
        public string BemGrLageEinmalzahlung { get; private set; }
        public string KennzBeitragsZahlung { get; private set; }
        public string VorzPflichtBeitrag { get; private set; }
        public string PflichtBeitrag { get; private set; }

        /// <summary>
        /// Kennung für DBBF ab 04 RESERVE3, bis VU 03 MMBF
        /// </summary>
        public bool HasDBBF { get; private set; }
        /// <summary>
        /// Remain null when the default layout was used, because their fields are not registered
        /// there.
        /// </summary>
        public string ProduktId { get; private set; }
        public string ModifikationsId { get; private set; }
        public string DatensatzId { get; private set; }

        /// <summary>
        /// True only when MMMI reads as true and the DBMI built from the line reports
        /// KennungKorrekt.
        /// </summary>
        public bool HasDBMI { get; private set; }

        /// <summary>
        /// True only when MMHB reads as true and the DBHB built at the computed offset reports
        /// KennungKorrekt.
        /// </summary>
        public bool HasDBHB { get; private set; }
        /// <summary>
        /// Each stays null in any layout that does not register its field.
        /// </summary>
        public string Reserve1 { get; private set; }
        public string Reserve2 { get; private set; }
        public string Reserve3 { get; private set; }

        #endregion Properties
    }
}
