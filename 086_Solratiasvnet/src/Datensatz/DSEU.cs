/*
 * Parses and writes one fixed-width DSEU record line. The line holds a header of fields at set
 * positions, then optional Bausteine placed end to end, then a trailing DBFE part. SetFelder picks
 * the header layout for the version number, and each field carries a setter that the string
 * constructor runs in list order. Flags and counts read earlier in the header therefore decide
 * where each later Baustein starts in Zeile. The setters read through CFeldHelper and Zeile, so
 * the constructor sets both before running them. ToString(versionsNr) works the other way: it
 * derives the flags and counts from the Bausteine present, rebuilds the layout and joins the
 * header and the Bausteine in parse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Klasse DSEU 13.2.25.2
    /// </summary>

    public class DSEU: DatensatzGemeinsam
    {
        #region Decl

        /// <summary>
        /// Baustein DBFE
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Baustein DBNA
        /// </summary>
        public DBNA DBNA;

        /// <summary>
        /// Baustein DBAN
        /// </summary>
        public DBAN DBAN;

        /// <summary>
        /// Baustein DBAG
        /// </summary>
        public DBAG DBAG;

        /// <summary>
        /// Baustein DBAB
        /// </summary>
        public DBAB DBAB;

        /// <summary>
        /// Baustein DBSE
        /// </summary>
        public List<DBSE> DBSE;

        /// <summary>
        /// Baustein DBSA
        /// </summary>
        public DBSA DBSA;

        /// <summary>
        /// Baustein DBSB
        /// </summary>
        public List<DBSB> DBSB;

        /// <summary>
        /// Baustein DBSVALG
        /// </summary>
        public List<DBSVALG> DBSVALG;

        /// <summary>
        /// Baustein DBEZ
        /// </summary>
        public List<DBEZ> DBEZ;

        /// <summary>
        /// Baustein DBEE
        /// </summary>
        public List<DBEE> DBEE;

        /// <summary>
        /// Baustein DBFZ
        /// </summary>
        public List<DBFZ> DBFZ;

        /// <summary>
        /// Baustein DBKU
        /// </summary>
        public DBKU DBKU;

        #endregion
        
        #region Konstrktr

        /// <summary>
        /// Konstrktr
        /// </summary>
        public DSEU()
        {
            // The parameterless constructor sets the record type and starts every Baustein list
            // empty, so a record built in code can be filled with Add calls and then written by
            // ToString. The single Bausteine stay null, and ToString reads null as absent.
            InitDatensatz();
            DBSE = new List<DBSE>();
            DBSB = new List<DBSB>();
            DBSVALG = new List<DBSVALG>();
            DBEZ = new List<DBEZ>();
            DBEE = new List<DBEE>();
            DBFZ = new List<DBFZ>();
        }

        /// <summary>
        /// KOnstruktr mit string
        /// </summary>
        /// <param name="zeile"></param>
        public DSEU(string zeile)
        {
            // InitDatensatz has to run first because the error message below formats SatzTyp, and
            // InitDatensatz is what sets it.
            InitDatensatz();

            // A null or empty line is rejected before any position is read.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(@"Der Puffer für den """ + GetSatzTyp(SatzTyp) + @""" darf nicht leer sein!");
            }


            // Zeile has to be stored before SetFelder runs. SetFelder hands Zeile to the new
            // CFeld, and the Baustein setters cut their parts out of Zeile.
            Zeile = zeile;

            // The version sits at different positions depending on the layout. The default layout
            // puts VERNR at 25–26, while the "02" and "03" layouts put it at 5–6. Lines with this
            // prefix are read at the default positions and all other lines at the positions of the
            // newer layouts.
            if (Zeile.StartsWith("DSEUALG"))
            {
                VersionsNr = GetVersionsNr(zeile, 25, 26);
            }
            else
            {
                VersionsNr = GetVersionsNr(zeile, 5, 6);
            }

            // SetFelder also sets MinSatzLaenge (176 for "02" and "03", 171 otherwise). It must
            // therefore run before the length check and before any setter computes an offset.
            var cFeldHelper = SetFelder(VersionsNr);
            // The end position of the last field is passed here. It is 176 or 171, the same value
            // MinSatzLaenge holds for that layout.
            AssertMinSatzLaenge(cFeldHelper.Felder.Last().StelleBis);
            // CFeldHelper must be assigned before the loop below, because each setter of this
            // class reads its value through it by field name.
            CFeldHelper = cFeldHelper;

            // Set default values than can be override with SetValues handle below
            foreach (var feld in cFeldHelper.Felder)
            {
                // Setters run in the order the fields were added. A Baustein setter sums the
                // lengths of the Bausteine whose flags or counts earlier setters have already set,
                // so reordering the Add calls in SetFelder would shift every later offset. The
                // index argument is 0 here, and the setters of this class ignore it.
                feld.Setter.Invoke(feld.Name, 0);
            }


            // Only a line longer than the header can hold Bausteine or a DBFE part. If the line is
            // not longer, DbfeContainer is not assigned here and is passed on with whatever value
            // it already had.
            if (zeile.Length > MinSatzLaenge)
            {
                //Check if there is a container DBFE
                var startZeile = 0;

                // startZeile adds up the lengths of the Bausteine in the same order they sit in
                // the line. The flags have already been overwritten with KennungKorrekt by their
                // setters, so a Baustein that reported false adds nothing.
                if (HasDBNA)
                {
                    startZeile += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    startZeile += DBAN.Laenge;
                }

                if (HasDBAG)
                {
                    startZeile += DBAG.Laenge;
                }

                if (HasDBAB)
                {
                    startZeile += DBAB.Laenge;
                }

                // Counts are tested here, not lists. A list is only built by its setter when its
                // count is above 0, and after this constructor a list whose count is 0 is still
                // null.
                if (AnzahlDBSE > 0)
                {
                    startZeile += DBSE.Sum(dbse => dbse.Laenge);
                }

                if (HasDBSA)
                {
                    startZeile += DBSA.Laenge;
                }

                if (AnzahlDBSB > 0)
                {
                    startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
                }

                // AnzahlDBSV is set only in the default layout, and the DBSE, DBSA and DBSB values
                // only in the "02" and "03" layouts. The terms the current layout does not fill
                // stay 0 or false and add nothing.
                if (AnzahlDBSV > 0)
                {
                    startZeile += DBSVALG.Sum(dbsv => dbsv.Laenge);
                }

                if (AnzahlDBEZ > 0)
                {
                    startZeile += DBEZ.Sum(dbez => dbez.Laenge);
                }

                if (AnzahlDBEE > 0)
                {
                    startZeile += DBEE.Sum(dbee => dbee.Laenge);
                }
                
                if (AnzahlDBFZ > 0)
                {
                    startZeile += DBFZ.Sum(dbfz => dbfz.Laenge);
                }

                // DBKU is the last Baustein, so after this step startZeile is the total length of
                // everything between the header and the DBFE part.
                if (HasDBKU)
                {
                    startZeile += DBKU.Laenge;
                }

                // Example: a header of 176 plus one DBNA of length 100 gives startZeile 100. A
                // 300-character line then yields the last 24 characters, from index 276, and a
                // line of exactly 276 yields an empty string. A line shorter than 276 leaves
                // DbfeContainer unassigned.
                if (zeile.Length >= MinSatzLaenge + startZeile)
                {
                    // MinSatzLaenge is used here as a zero-based index. That index is the first
                    // character after the header, whose last field ends at 1-based position
                    // MinSatzLaenge.
                    DbfeContainer = zeile.Substring(MinSatzLaenge + startZeile);
                }
            }

            // Init DBFE
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Erstellt die Liste der Felder
        /// </summary>
        /// <param name="versionsNr"></param>
        /// <returns></returns>
        private CFeld SetFelder(string versionsNr)
        {
            // The layout is built on the current Zeile. Each Feld gets its 1-based inclusive start
            // and end, width, data type, requirement, name, setter and the property's value at the
            // moment of the Add call, which is why ToString sets flags and counts before calling
            // this method.
            var cFeld = new CFeld(Zeile);

            // Only "03" and "02" have their own layouts. Any other value, null included, falls to
            // the default layout.
            switch (versionsNr)
            {
                // This layout matches "02" except at positions 111–150, which are split into a
                // 32-character DSID and an 8-character RESERVE1. No other layout fills Reserve1.
                case "03":
                    //Die MinSatzLaenge 3.5 ist 176
                    MinSatzLaenge = 176;
                    //hier werden erstmal die Felder der Coronalösung abgedeckt. Das sind die Meldeverfahren Lohnausfall und Kurzarbeit.
                    //Keine Korrekturverfahren (KUG/ELStAM) 

                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    // Both newer layouts put VERNR directly after the 4-character KE at 5–6, which
                    // is where the constructor reads the version for lines without the prefix.
                    cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
                    cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
                    cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
                    cFeld.Add(new CFeld.Feld(111, 142, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, DatensatzId));
                    cFeld.Add(new CFeld.Feld(143, 150, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
                    // From here on the fields are Baustein flags and counts, each tagged with its
                    // Baustein type. Their setters build the Bausteine, so these fields must stay
                    // in the order the Bausteine appear in the line.
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    // In this layout MMSV feeds the DBSE count. In the default layout the same
                    // name feeds the DBSVALG count.
                    cFeld.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSE, AnzahlDBSE, BausteinGemeinsam.BauSteinTyp.DBSE));
                    // RESERVE2 sits between the DBSE count and the DBSA flag. Its setter therefore
                    // runs between theirs and does not affect any offset.
                    cFeld.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
                    cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
                    cFeld.Add(new CFeld.Feld(168, 169, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSB", SetAnzahlDBSB, AnzahlDBSB, BausteinGemeinsam.BauSteinTyp.DBSB));
                    cFeld.Add(new CFeld.Feld(170, 171, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEZ", SetAnzahlDBEZ, AnzahlDBEZ, BausteinGemeinsam.BauSteinTyp.DBEZ));
                    cFeld.Add(new CFeld.Feld(172, 173, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEE", SetAnzahlDBEE, AnzahlDBEE, BausteinGemeinsam.BauSteinTyp.DBEE));
                    cFeld.Add(new CFeld.Feld(174, 175, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BausteinGemeinsam.BauSteinTyp.DBFZ));
                    // MMKU ends at 176, the same as MinSatzLaenge, so the first Baustein starts
                    // right after this flag.
                    cFeld.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKU", SetHasDBKU, HasDBKU, BausteinGemeinsam.BauSteinTyp.DBKU));

                    break;
                // Compared with "03", this layout has a single 40-character DATENSATZ-ID at
                // 111–150, so Reserve1 is not set when this layout is used.
                case "02":
                   //Die MinSatzLaenge ist 176
                    MinSatzLaenge = 176;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
                    cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
                    cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
                    // SetDatensatzId serves both this field and the DSID of "03". It reads by the
                    // name it is called with, and the name given here is the one CFeldHelper looks
                    // up.
                    cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    cFeld.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSE, AnzahlDBSE, BausteinGemeinsam.BauSteinTyp.DBSE));
                    cFeld.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
                    cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
                    cFeld.Add(new CFeld.Feld(168, 169, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSB", SetAnzahlDBSB, AnzahlDBSB, BausteinGemeinsam.BauSteinTyp.DBSB));
                    cFeld.Add(new CFeld.Feld(170, 171, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEZ", SetAnzahlDBEZ, AnzahlDBEZ, BausteinGemeinsam.BauSteinTyp.DBEZ));
                    cFeld.Add(new CFeld.Feld(172, 173, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEE", SetAnzahlDBEE, AnzahlDBEE, BausteinGemeinsam.BauSteinTyp.DBEE));
                    cFeld.Add(new CFeld.Feld(174, 175, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BausteinGemeinsam.BauSteinTyp.DBFZ));
                    cFeld.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKU", SetHasDBKU, HasDBKU, BausteinGemeinsam.BauSteinTyp.DBKU));

                    break;
                // In this layout VF and BBNRAB come before VERNR at 25–26. There are no DBSE,
                // DBSA, DBSB or RESERVE2 fields, and the header is five characters shorter.
                default:
                    //Die alten Eingabe aus 3.2
                    //Die MinSatzLaenge ist 171
                    MinSatzLaenge = 171;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
                    cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
                    cFeld.Add(new CFeld.Feld(25, 26, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
                    cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    // Here MMSV counts DBSVALG Bausteine. No setter for DBSE, DBSA or DBSB is
                    // registered in this layout.
                    cFeld.Add(new CFeld.Feld(163, 164, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSV, AnzahlDBSV, BausteinGemeinsam.BauSteinTyp.DBSVALG));
                    cFeld.Add(new CFeld.Feld(165, 166, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEZ", SetAnzahlDBEZ, AnzahlDBEZ, BausteinGemeinsam.BauSteinTyp.DBEZ));
                    cFeld.Add(new CFeld.Feld(167, 168, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEE", SetAnzahlDBEE, AnzahlDBEE, BausteinGemeinsam.BauSteinTyp.DBEE));
                    cFeld.Add(new CFeld.Feld(169, 170, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFZ", SetAnzahlDBFZ, AnzahlDBFZ, BausteinGemeinsam.BauSteinTyp.DBFZ));
                    // MMKU ends at 171, matching the MinSatzLaenge of this layout.
                    cFeld.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKU", SetHasDBKU, HasDBKU, BausteinGemeinsam.BauSteinTyp.DBKU));

                    break;
            }

            // The same CFeld serves the constructor for parsing and ToString for writing.
            return cFeld;
        }

        /// <summary>
        /// InitDatensatz
        /// </summary>
        private void InitDatensatz()
        {
            // Both the string constructor and ToString call this, so the record type and the
            // maximum version are the same on both paths.
            SatzTyp = CDatensatz.DatenSatzTyp.DSEU;
            // "03" is the newest version that SetFelder gives its own layout.
            MaxVersionNr = "03";
        }

        /// <summary>
        /// Setzt den Baustein DBFE
        /// </summary>
        /// <param name="dbfeZeile"></param>
        private void SetDBFE(string dbfeZeile)
        {
            // DBFE is created on every call, also when DbfeContainer was never cut from the line.
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// Fehleranzahl
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        public string Versicherungsnummer { get; set; }

        /// <summary>
        /// BbnrVerursacher
        /// </summary>
        public string BbnrVerursacher { get; set; }

        /// <summary>
        /// AktenzeichenVerursacher
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// BbnrAbrechnungsStelle
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// DatensatzId
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// Reserve1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Beginn Arbeitsverhältnis
        /// </summary>
        public string BeginnArbeitsverhaeltnis { get; set; }

        /// <summary>
        /// HasDBNA
        /// </summary>
        public bool HasDBNA { get; set; }

        /// <summary>
        /// HasDBAN
        /// </summary>
        public bool HasDBAN { get; set; }

        /// <summary>
        /// HasDBAG
        /// </summary>
        public bool HasDBAG { get; set; }

        /// <summary>
        /// HasDBAB
        /// </summary>
        public bool HasDBAB { get; set; }

        /// <summary>
        /// AnzahlDBSE
        /// </summary>
        public int AnzahlDBSE { get; set; }

        /// <summary>
        ///  AnzahlDBSV
        /// </summary>
        public int AnzahlDBSV { get; set; }

        /// <summary>
        /// AnzahlDBEZ
        /// </summary>
        public int AnzahlDBEZ { get; set; }

        /// <summary>
        ///  AnzahlDBEE
        /// </summary>
        public int AnzahlDBEE { get; set; }

        /// <summary>
        /// AnzahlDBFZ
        /// </summary>
        public int AnzahlDBFZ { get; set; }

        /// <summary>
        /// HasDBKU
        /// </summary>
        public bool HasDBKU { get; set; }

        /// <summary>
        /// HasDBSA
        /// </summary>
        public bool HasDBSA { get; set; }

        /// <summary>
        /// AnzahlDBSB
        /// </summary>
        public int AnzahlDBSB { get; set; }

        /// <summary>
        /// Reserve2
        /// </summary>
        public string Reserve2 { get; set; }

        #endregion

        #region Setter

        /// <summary>
        /// Fehlerkennzeichen
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // The simple setters look up their field by the name given in SetFelder, here FEKZ,
            // and convert the value as required.
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name);
        }

        /// <summary>
        /// Fehleranzahl
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            // FEAN is a 1-digit numeric field read as int.
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name);
        }

        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        private void SetVersicherungsnummer(string name, int index)
        {
            // The 12-character VSNR is kept as text.
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// BbnrVerursacher
        /// </summary>
        private void SetBbnrVerursacher(string name, int index)
        {
            // BBNRVU is an optional field and is read as text like the mandatory ones.
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// AktenzeichenVerursacher
        /// </summary>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            // AZ-VU is 20 characters wide in every layout.
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// BbnrAbrechnungsStelle
        /// </summary>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            // BBNRAS covers positions 96–110 in every layout.
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// DatensatzId
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            // The width follows from the field the name points to: 32 for DSID, 40 for
            // DATENSATZ-ID.
            DatensatzId = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// Reserve1
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            // Only the "03" layout registers this setter, so in other layouts Reserve1 is not set
            // during parsing.
            Reserve1 = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// Beginn Arbeitsverhältnis
        /// </summary>
        private void SetBeginnArbeitsverhaeltnis(string name, int index)
        {
            // The 8-digit start date is kept as a string.
            BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// HasDBNA
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            // DBNA is the first Baustein, so it starts right at MinSatzLaenge and no lengths need
            // to be added.
            HasDBNA = CFeldHelper.GetFieldValueToBool(name);

            if (HasDBNA)
            {
                DBNA = new DBNA(Zeile, MinSatzLaenge);
                // The flag is overwritten with KennungKorrekt. A flag that was set but whose
                // Baustein reports false then counts as absent in every later offset sum and in
                // the DBFE start.
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// HasDBAN
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name);

            if (HasDBAN)
            {
                // DBAN follows DBNA, so DBNA's length is added only when DBNA was accepted.
                // Example: MinSatzLaenge 176 and a DBNA of length 100 give a start of 276.
                var startZeile = MinSatzLaenge;

                if (HasDBNA)
                {
                    startZeile += DBNA.Laenge;
                }

                DBAN = new DBAN(Zeile, startZeile);
                // Same rule as for DBNA: the accepted state replaces the value read from MMAN.
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// HasDBAG
        /// </summary>
        private void SetHasDBAG(string name, int index)
        {
            HasDBAG = CFeldHelper.GetFieldValueToBool(name);

            if (HasDBAG)
            {
                // Each later setter repeats the same sum over every Baustein before it. A Baustein
                // type inserted between two existing ones would need its length added in each
                // later setter and in the constructor.
                var startZeile = MinSatzLaenge;

                if (HasDBNA)
                {
                    startZeile += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    startZeile += DBAN.Laenge;
                }

                DBAG = new DBAG(Zeile, startZeile);
                // A DBAG that reports false leaves HasDBAG false, so DBAB and all later Bausteine
                // start where DBAG began.
                HasDBAG = DBAG.KennungKorrekt;

            }
        }

        /// <summary>
        /// HasDBAB
        /// </summary>
        private void SetHasDBAB(string name, int index)
        {
            HasDBAB = CFeldHelper.GetFieldValueToBool(name);

            if (HasDBAB)
            {
                // DBAB follows DBNA, DBAN and DBAG, and each adds its length only when accepted.
                var startZeile = MinSatzLaenge;

                if (HasDBNA)
                {
                    startZeile += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    startZeile += DBAN.Laenge;
                }

                if (HasDBAG)
                {
                    startZeile += DBAG.Laenge;
                }

                DBAB = new DBAB(Zeile, startZeile);
                HasDBAB = DBAB.KennungKorrekt;

            }
        }

        /// <summary>
        /// AnzahlDBSE
        /// </summary>
        private void SetAnzahlDBSE(string name, int index)
        {
            // Unlike the flag setters, this one computes the start offset even when the count is
            // 0.
            AnzahlDBSE = CFeldHelper.GetFieldValueToInt(name);


            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                // The list is replaced only when the count is above 0. With a count of 0 the list
                // is left as it was.
                DBSE = new List<DBSE>();
                // Each DBSE starts where the previous one ended. With a start of 176 and two DBSE
                // of lengths 50 and 60, they begin at 176 and 226, and the next Baustein begins at
                // 286.
                for (var i = 0; i < AnzahlDBSE; i++)
                {
                    // DBSE, DBEZ and DBKU are the only Bausteine here constructed with VersionsNr.
                    DBSE.Add(new DBSE(Zeile, startZeile, VersionsNr));
                    startZeile += DBSE[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBSE[i].KennungKorrekt;
                }

            }

        }

        /// <summary>
        /// Reserve2
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name);
        }

        /// <summary>
        /// HasDBSA
        /// </summary>
        private void SetHasDBSA(string name, int index)
        {
            // The start is computed before the flag is checked. The DBSE term relies on AnzahlDBSE
            // having been set earlier by the MMSV setter, which comes first in the layout.
            HasDBSA = CFeldHelper.GetFieldValueToBool(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                DBSA = new DBSA(Zeile, startZeile);
                // A DBSA that reports false is not counted by the DBSB, DBEZ, DBEE, DBFZ and DBKU
                // setters or by the constructor's DBFE start.
                HasDBSA = DBSA.KennungKorrekt;

            }

        }

        /// <summary>
        /// AnzahlDBSB
        /// </summary>
        private void SetAnzahlDBSB(string name, int index)
        {
            // In the "02" and "03" layouts this runs after the DBSA setter, so HasDBSA already
            // holds its accepted state here.
            AnzahlDBSB = CFeldHelper.GetFieldValueToInt(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                startZeile += DBSA.Laenge;
            }

            if (AnzahlDBSB > 0)
            {
                // The list is created with the count as its capacity. Each DBSB is placed after
                // the previous one, as with DBSE.
                DBSB = new List<DBSB>(AnzahlDBSB);
                for (var i = 0; i < AnzahlDBSB; i++)
                {
                    DBSB.Add(new DBSB(Zeile, startZeile));
                    startZeile += DBSB[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBSB[i].KennungKorrekt;
                }
            }
        }

        /// <summary>
        /// AnzahlDBSV
        /// </summary>
        private void SetAnzahlDBSV(string name, int index)
        {
            // Only the default layout registers this setter. In that case the DBSE, DBSA and DBSB
            // terms below are 0 or false and add nothing.
            AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                startZeile += DBSA.Laenge;
            }

            if (AnzahlDBSB > 0)
            {
                startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
            }

            if (AnzahlDBSV > 0)
            {
                // The entries are chained: each one begins at the sum of the start and the lengths
                // of the entries before it.
                DBSVALG = new List<DBSVALG>();
                for (var i = 0; i < AnzahlDBSV; i++)
                {
                    DBSVALG.Add(new DBSVALG(Zeile, startZeile));
                    startZeile += DBSVALG[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBSVALG[i].KennungKorrekt;
                }
            }


        }

        /// <summary>
        /// AnzahlDBEZ
        /// </summary>
        private void SetAnzahlDBEZ(string name, int index)
        {
            // In the "02" and "03" layouts AnzahlDBSV stays 0 here, and in the default layout the
            // DBSE, DBSA and DBSB terms do. The sum therefore covers only the Bausteine of the
            // current layout.
            AnzahlDBEZ = CFeldHelper.GetFieldValueToInt(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                startZeile += DBSA.Laenge;
            }

            if (AnzahlDBSB > 0)
            {
                startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
            }

            if (AnzahlDBSV > 0)
            {
                startZeile += DBSVALG.Sum(dbsv => dbsv.Laenge);
            }

            if (AnzahlDBEZ > 0)
            {
                DBEZ = new List<DBEZ>();
                for (var i = 0; i < AnzahlDBEZ; i++)
                {
                    // DBEZ receives the version number, as DBSE does.
                    DBEZ.Add(new DBEZ(Zeile, startZeile, VersionsNr));
                    startZeile += DBEZ[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBEZ[i].KennungKorrekt;
                }
            }

        }

        /// <summary>
        /// AnzahlDBEE
        /// </summary>
        private void SetAnzahlDBEE(string name, int index)
        {
            // The DBEE start adds every Baustein up to and including the DBEZ entries.
            AnzahlDBEE = CFeldHelper.GetFieldValueToInt(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                startZeile += DBSA.Laenge;
            }

            if (AnzahlDBSB > 0)
            {
                startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
            }

            if (AnzahlDBSV > 0)
            {
                startZeile += DBSVALG.Sum(dbsv => dbsv.Laenge);
            }

            if (AnzahlDBEZ > 0)
            {
                startZeile += DBEZ.Sum(dbez => dbez.Laenge);
            }

            if (AnzahlDBEE > 0)
            {
                // The list is rebuilt only when the count is above 0, as for the other lists.
                DBEE = new List<DBEE>();
                for (var i = 0; i < AnzahlDBEE; i++)
                {
                    DBEE.Add(new DBEE(Zeile, startZeile));
                    startZeile += DBEE[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBEE[i].KennungKorrekt;
                }
            }

        }

        /// <summary>
        /// AnzahlDBFZ
        /// </summary>
        private void SetAnzahlDBFZ(string name, int index)
        {
            // The DBFZ start adds every Baustein up to and including the DBEE entries.
            AnzahlDBFZ = CFeldHelper.GetFieldValueToInt(name);

            var startZeile = MinSatzLaenge;

            if (HasDBNA)
            {
                startZeile += DBNA.Laenge;
            }

            if (HasDBAN)
            {
                startZeile += DBAN.Laenge;
            }

            if (HasDBAG)
            {
                startZeile += DBAG.Laenge;
            }

            if (HasDBAB)
            {
                startZeile += DBAB.Laenge;
            }

            if (AnzahlDBSE > 0)
            {
                startZeile += DBSE.Sum(dbse => dbse.Laenge);
            }

            if (HasDBSA)
            {
                startZeile += DBSA.Laenge;
            }

            if (AnzahlDBSB > 0)
            {
                startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
            }

            if (AnzahlDBSV > 0)
            {
                startZeile += DBSVALG.Sum(dbsv => dbsv.Laenge);
            }

            if (AnzahlDBEZ > 0)
            {
                startZeile += DBEZ.Sum(dbez => dbez.Laenge);
            }

            if (AnzahlDBEE > 0)
            {
                startZeile += DBEE.Sum(dbee => dbee.Laenge);
            }

            if (AnzahlDBFZ > 0)
            {
                DBFZ = new List<DBFZ>();
                for (var i = 0; i < AnzahlDBFZ; i++)
                {
                    DBFZ.Add(new DBFZ(Zeile, startZeile));
                    startZeile += DBFZ[i].Laenge;
                    // ReSharper disable once RedundantAssignment
                    var tmp = DBFZ[i].KennungKorrekt;
                }
            }

        }

        /// <summary>
        /// HasDBKU
        /// </summary>
        private void SetHasDBKU(string name, int index)
        {
            // DBKU is the last Baustein. Its start is the sum of all earlier lengths, and the
            // constructor's DBFE start is that same sum plus DBKU's length.
            HasDBKU = CFeldHelper.GetFieldValueToBool(name);

            if (HasDBKU)
            {
                var startZeile = MinSatzLaenge;

                if (HasDBNA)
                {
                    startZeile += DBNA.Laenge;
                }

                if (HasDBAN)
                {
                    startZeile += DBAN.Laenge;
                }

                if (HasDBAG)
                {
                    startZeile += DBAG.Laenge;
                }

                if (HasDBAB)
                {
                    startZeile += DBAB.Laenge;
                }

                if (AnzahlDBSE > 0)
                {
                    startZeile += DBSE.Sum(dbse => dbse.Laenge);
                }

                if (HasDBSA)
                {
                    startZeile += DBSA.Laenge;
                }

                if (AnzahlDBSB > 0)
                {
                    startZeile += DBSB.Sum(dbsb => dbsb.Laenge);
                }

                if (AnzahlDBSV > 0)
                {
                    startZeile += DBSVALG.Sum(dbsv => dbsv.Laenge);
                }

                if (AnzahlDBEZ > 0)
                {
                    startZeile += DBEZ.Sum(dbez => dbez.Laenge);
                }

                if (AnzahlDBEE > 0)
                {
                    startZeile += DBEE.Sum(dbee => dbee.Laenge);
                }

                if (AnzahlDBFZ > 0)
                {
                    startZeile += DBFZ.Sum(dbfz => dbfz.Laenge);
                }

                // DBKU is built with the version number like DBSE and DBEZ, and its flag is
                // replaced by KennungKorrekt like the other flags.
                DBKU = new DBKU(Zeile, startZeile, VersionsNr);
                HasDBKU = DBKU.KennungKorrekt;

            }
        }
        #endregion

        #region public
        
        /// <summary>
        /// ToString
        /// </summary>
        /// <param name="versionsNr"></param>
        /// <returns></returns>
        public string ToString(string versionsNr)
        {
            // Kennung is overwritten from SatzTyp, so any Kennung read from a parsed line is
            // replaced on output.
            InitDatensatz();
            Kennung = GetSatzTyp(SatzTyp);
            // The version given here decides the layout and is also written into VERNR, replacing
            // the version the record was parsed with.
            VersionsNr = versionsNr;

            // Flags and counts are derived from the Bausteine actually present, and this must
            // happen before SetFelder. Each Feld is given the property value when it is added, so
            // setting them afterwards would write the old values.
            HasDBNA = DBNA != null;
            HasDBAN = DBAN != null;
            HasDBAG = DBAG != null;
            HasDBAB = DBAB != null;

            // A null list and an empty list both give 0. For null, DBSE?.Count is null, and the
            // lifted comparison with 0 is false.
            AnzahlDBSE = DBSE?.Count > 0 ? DBSE.Count : 0;
            HasDBSA = DBSA != null;
            AnzahlDBSB = DBSB?.Count > 0 ? DBSB.Count : 0;
            AnzahlDBSV = DBSVALG?.Count > 0 ? DBSVALG.Count : 0;
            AnzahlDBEZ = DBEZ?.Count > 0 ? DBEZ.Count : 0;
            AnzahlDBEE = DBEE?.Count > 0 ? DBEE.Count : 0;
            AnzahlDBFZ = DBFZ?.Count > 0 ? DBFZ.Count : 0;
            HasDBKU = DBKU != null;

            // SetFelder also resets MinSatzLaenge to the width of the chosen layout.
            var cFeld = SetFelder(versionsNr);
            var sb = new StringBuilder(string.Empty);

            // Header fields are written in layout order. Each is formatted by CFeld from its name
            // and the value captured when it was added.
            foreach (var feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Bausteine are appended in the same order as the parse offsets add them up, from DBNA
            // through DBKU.
            if (DBNA != null)
            {
                sb.Append(DBNA.ToString());
            }

            if (DBAN != null)
            {
                sb.Append(DBAN.ToString());
            }

            if (DBAG != null)
            {
                sb.Append(DBAG.ToString());
            }

            if (DBAB != null)
            {
                sb.Append(DBAB.ToString());
            }

            // A list is written whenever it is not null, and an empty list adds nothing.
            if (DBSE != null)
            {
                foreach (var dbse in DBSE)
                {
                    // DBSE, DBEZ and DBKU are written with the version number, the rest without.
                    sb.Append(dbse.ToString(versionsNr));
                }
            }

            if (DBSA != null)
            {
                sb.Append(DBSA.ToString());
            }

            if (DBSB != null)
            {
                foreach (var item in DBSB)
                {
                    sb.Append(item.ToString());
                }
            }

            if (DBSVALG != null)
            {
                foreach (var item in DBSVALG)
                {
                    sb.Append(item.ToString());
                }
            }

            if (DBEZ != null)
            {
                foreach (var item in DBEZ)
                {
                    sb.Append(item.ToString( versionsNr));
                }
            }

            if (DBEE != null)
            {
                foreach (var item in DBEE)
                {
                    sb.Append(item.ToString());
                }
            }

            if (DBFZ != null)
            {
                foreach (var item in DBFZ)
                {
                    sb.Append(item.ToString());
                }
            }

            if (DBKU != null)
            {
                sb.Append(DBKU.ToString(versionsNr));
            }

            // DBFE comes last. When it is null the null-conditional yields null and Append adds
            // nothing.
            sb.Append(DBFE?.ToString());

            return sb.ToString();
        }

        #endregion
    }
}
