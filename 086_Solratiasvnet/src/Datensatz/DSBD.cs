/*
 * Turns one fixed-width DSBD line into properties and back again. The line constructor reads the
 * version at positions 40–41 and lets SetFelder build that version's ordered field table. It then
 * invokes each entry's setter, which reads its value through CFeldHelper; the flag setters also
 * parse the DBKA, DBPA and DBTN blocks after position 541, and the text left after them goes to
 * DBFE. ToString(string) builds the table again for a chosen version from the current property
 * values and joins the fields, the blocks and the DBFE text. Table order matters: MMTN follows
 * MMKA or MMPA, so DBTN's offset can include their lengths.
 */
using System;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Klasse repräsentiert den Datensatz DSBD.
    /// </summary>
    public class DSBD : DatensatzGemeinsam
    {
        /// <summary>
        /// Baustein Fehler.
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Baustein DBKA.
        /// </summary>
        public DBKA DBKA;
        /// <summary>
        /// Baustein DBPA.
        /// </summary>
        public DBPA DBPA;
        /// <summary>
        /// Baustein DBTN.
        /// </summary>
        public DBTN DBTN;

        #region Felder
        /// <summary>
        /// FehlerKennzeichen.
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// FehlerAnzahl.
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// BbnrBetriebsStaette.
        /// </summary>
        public string BbnrBetriebsStaette { get; set; }

        /// <summary>
        /// DatumEreignis.
        /// </summary>
        public string DatumEreignis { get; set; }

        /// <summary>
        /// BbnrAbrechnungsStelle.
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// Abgabegrund.
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// Name1Absender.
        /// </summary>
        public string Name1Absender { get; set; }

        /// <summary>
        /// Name2Absender.
        /// </summary>
        public string Name2Absender { get; set; }

        /// <summary>
        /// Name3Absender.
        /// </summary>
        public string Name3Absender { get; set; }

        /// <summary>
        /// PlzBetrieb.
        /// </summary>
        public string PlzBetrieb { get; set; }

        /// <summary>
        /// OrtBetrieb.
        /// </summary>
        public string OrtBetrieb { get; set; }

        /// <summary>
        /// StrasseBetrieb.
        /// </summary>
        public string StrasseBetrieb { get; set; }

        /// <summary>
        /// HausNrBetrieb.
        /// </summary>
        public string HausNrBetrieb { get; set; }

        /// <summary>
        /// Rechtsform.
        /// </summary>
        public string Rechtsform { get; set; }

        /// <summary>
        /// RechtsformErgaenzung.
        /// </summary>
        public string RechtsformErgaenzung { get; set; }

        /// <summary>
        /// PlzPostfach.
        /// </summary>
        public string PlzPostfach { get; set; }

        /// <summary>
        /// Postfach.
        /// </summary>
        public string Postfach { get; set; }

        /// <summary>
        /// RuhendKennzeichen.
        /// </summary>
        public string RuhendKennzeichen { get; set; }

        /// <summary>
        /// BeendigungsKennzeichen.
        /// </summary>
        public string BeendigungsKennzeichen { get; set; }

        /// <summary>
        /// MeldendeStelle.
        /// </summary>
        public string MeldendeStelle { get; set; }

        /// <summary>
        /// GeschlechtAnsprechPartner.
        /// </summary>
        public string GeschlechtAnsprechPartner { get; set; }

        /// <summary>
        /// NameAnsprechPartner.
        /// </summary>
        public string NameAnsprechPartner { get; set; }

        /// <summary>
        /// TelefonAnsprechPartner.
        /// </summary>
        public string TelefonAnsprechPartner { get; set; }

        /// <summary>
        /// FaxAnsprechPartner.
        /// </summary>
        public string FaxAnsprechPartner { get; set; }

        /// <summary>
        /// EmailAnsprechPartner.
        /// </summary>
        public string EmailAnsprechPartner { get; set; }

        /// <summary>
        /// AktenzeichenVerursacher.
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }

        /// <summary>
        /// DatensatzId.
        /// </summary>
        public string DatensatzId { get; set; }

        /// <summary>
        /// AenderungName.
        /// </summary>
        public string AenderungName { get; set; }

        /// <summary>
        /// AenderungAnschrift.
        /// </summary>
        public string AenderungAnschrift { get; set; }

        /// <summary>
        /// AenderungAnsprechpartner.
        /// </summary>
        public string AenderungAnsprechpartner { get; set; }

        /// <summary>
        /// BbnrKrankenkasse.
        /// </summary>
        public string BbnrKrankenkasse { get; set; }

        /// <summary>
        /// ProduktId.
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// ModifikationsId.
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// HasDBKA.
        /// </summary>
        public bool HasDBKA { get; set; }
        /// <summary>
        /// HasDBPA.
        /// </summary>
        public bool HasDBPA { get; set; }
        /// <summary>
        /// HasDBTN.
        /// </summary>
        public bool HasDBTN { get; set; }

        /// <summary>
        /// Reserve1.
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Reserve2.
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// Reserve3.
        /// </summary>
        public string Reserve3 { get; set; }

        /// <summary>
        /// Reserve4.
        /// </summary>
        public string Reserve4 { get; set; }

        /// <summary>
        /// Reserve5.
        /// </summary>
        public string Reserve5 { get; set; }

        /// <summary>
        /// Reserve6.
        /// </summary>
        public string Reserve6 { get; set; }

        /// <summary>
        /// Reserve7.
        /// </summary>
        public string Reserve7 { get; set; }

        /// <summary>
        /// Reserve8.
        /// </summary>
        public string Reserve8 { get; set; }

        /// <summary>
        /// Reserve9.
        /// </summary>
        public string Reserve9 { get; set; }

        /// <summary>
        /// Reserve10.
        /// </summary>
        public string Reserve10 { get; set; }

        /// <summary>
        /// Reserve11.
        /// </summary>
        public string Reserve11 { get; set; }
        #endregion

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DSBD()
        {
            // Only the record type and MaxVersionNr are set here. Every other property keeps its
            // default, and Zeile, the blocks and DBFE are not assigned, so such an instance is
            // filled through its properties and written with ToString(string).
            InitDatensatz();
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="zeile">Datensatz als String.</param>
        /// <exception cref="System.ArgumentException">Über das Exception werden falsche Übergabewerte bzw. fehlende Parameter ausgeführt.</exception>
        public DSBD(string zeile)
        {
            // This must run before the empty check, because the exception text is built from
            // SatzTyp, which InitDatensatz sets.
            InitDatensatz();

            // Both null and empty lines are rejected here. A line that is present but shorter than
            // the layout gets past this check and meets AssertMinSatzLaenge further down.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) +
                                            "\" darf nicht leer sein!");
            // Zeile is stored before SetFelder runs, because SetFelder hands it to the CFeld table
            // and the block setters read their blocks from it.
            Zeile = zeile;
            // The version is read directly from positions 40 and 41 before any layout exists,
            // because SetFelder needs it to choose the layout. These positions match the VERNR
            // entry that every layout contains.
            VersionsNr = GetVersionsNr(zeile, 40, 41);

            // When the table is built here, the values it captures are still the property defaults
            // (null, 0, false). The setter loop below then assigns the real property values.
            CFeld cFeldHelper = SetFelder(VersionsNr);

            // Every layout SetFelder can return ends with an entry whose StelleBis is 541, the
            // same as MinSatzLaenge, so this always passes 541 whatever the version.
            AssertMinSatzLaenge(cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis);
            // This must be assigned before the setter loop, because every setter reads its value
            // through CFeldHelper rather than through the local table.
            CFeldHelper = cFeldHelper;

            //Feldinhalte setzen
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
                //Matchet Feldtype => Rufen Setter für Funktion auf
                feld.Setter.Invoke(feld.Name, 0);

            // Prüfung, ob noch was in Zeile steht => DBFE enthalten?
            if (zeile.Length > MinSatzLaenge)
            {
                int length = 0; //Wert bestimmt, wie weit das Trennzeichen nach MinSatzLaenge versetzt sein muss.
                // Only blocks whose flags survived the setters count toward the offset. If a flag
                // was set on the line but the block's KennungKorrekt came back false, the setter
                // cleared the flag, so that block's length is not skipped here.
                if (HasDBKA)
                    length += DBKA.Laenge;
                if (HasDBPA)
                    length += DBPA.Laenge;
                if (HasDBTN)
                    length += DBTN.Laenge;
                // alles was am Ende bleibt ist der Fehlerblock für den aktuell bearbeiteten Datensatz.
                if (Zeile.Length >= MinSatzLaenge + length)
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + length);
            }

            // This runs whether or not a remainder was found. If the line ends at or before the
            // end of the blocks, DbfeContainer is not assigned in this constructor, and DBFE is
            // built from whatever value it already holds.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Builds the fixed-width layout for one version as an ordered list. Each entry holds
        /// start, end, length, data type, requirement kind, name, setter and current property
        /// value, plus the block type for block flags. Every entry satisfies end − start + 1 =
        /// length, and each layout covers positions 1 to 541 without gaps. Versions other than
        /// "02", "03" and "04", including null, get a layout that differs from 02 only at 520–541.
        /// </summary>
        private CFeld SetFelder(string versionsNr)
        {
            // MinSatzLaenge is set here so that both the constructor and ToString use the same
            // value. It equals the end of the last entry in every layout, and DBKA and DBPA start
            // reading at this offset.
            MinSatzLaenge = 541;
            // Entries are added in line order. That order is what the parse loop and ToString
            // walk, so it decides both the order in which setters run and the order of the output.
            CFeld cFeld = new CFeld(Zeile, 0);

            // Positions 1 to 78 have the same entries in every version.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
            cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
            cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
            cFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger));
            cFeld.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
            cFeld.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
            // FEKZ and FEAN are one numeric character each and are converted to int, so each holds
            // a one-digit number.
            cFeld.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
            cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
            cFeld.Add(new CFeld.Feld(64, 78, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRBS", SetBbnrBetriebsStaette, BbnrBetriebsStaette));
            
            // In 03 and 04, positions 79–89 are split into an 8-character DTEREIGNIS and a
            // 3-character RESERVE1. Other versions keep 79–89 as one 11-character RESERVE1, so the
            // two conditions here and on the next pair must stay in step.
            if(versionsNr != null && (versionsNr == "04" || versionsNr == "03"))
                cFeld.Add(new CFeld.Feld(79, 86, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DTEREIGNIS", SetDatumEreignis, DatumEreignis));
            
            if(versionsNr != null && (versionsNr == "04" || versionsNr == "03"))
                cFeld.Add(new CFeld.Feld(87, 89, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
            else
                cFeld.Add(new CFeld.Feld(79, 89, 11, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
            
            // The positions are the same for every version; only the requirement kind differs,
            // MussangabeBedingungen in 04 and Pflichtangabe otherwise. NAME2, NAME3 and HNRBB
            // below follow the same pattern.
            if(versionsNr != null && versionsNr == "04")
                cFeld.Add(new CFeld.Feld(90, 104, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
            else
                cFeld.Add(new CFeld.Feld(90, 104, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
            // GD and RESERVE2 at 105–111 and NAME1 at 112–141 have a single definition for all
            // versions.
            cFeld.Add(new CFeld.Feld(105, 106, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund, Abgabegrund));
            cFeld.Add(new CFeld.Feld(107, 111, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "RESERVE2", SetReserve2, Reserve2));
            cFeld.Add(new CFeld.Feld(112, 141, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetName1Absender, Name1Absender));
            if(versionsNr != null && versionsNr == "04")
                cFeld.Add(new CFeld.Feld(142, 171, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME2", SetName2Absender, Name2Absender));
            else
                cFeld.Add(new CFeld.Feld(142, 171, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetName2Absender, Name2Absender));
            if(versionsNr != null && versionsNr == "04")
                cFeld.Add(new CFeld.Feld(172, 201, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME3", SetName3Absender, Name3Absender));
            else
                cFeld.Add(new CFeld.Feld(172, 201, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME3", SetName3Absender, Name3Absender));
            // Positions 202–278 (PLZ, ORT, STR) are defined once for all versions.
            cFeld.Add(new CFeld.Feld(202, 211, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzBetrieb, PlzBetrieb));
            cFeld.Add(new CFeld.Feld(212, 245, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtBetrieb, OrtBetrieb));
            cFeld.Add(new CFeld.Feld(246, 278, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseBetrieb, StrasseBetrieb));
            if(versionsNr != null && versionsNr == "04")
                cFeld.Add(new CFeld.Feld(279, 287, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "HNRBB", SetHausNrBetrieb, HausNrBetrieb));
            else
                cFeld.Add(new CFeld.Feld(279, 287, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "HNRBB", SetHausNrBetrieb, HausNrBetrieb));

            // From 288 on, 04 has its own layout. It has RF and RFEG instead of the post box
            // fields, reserves at 324 and 375 where older layouts have ANR-AP and FAX-AP, and MMPA
            // but no MMKA at 535.
            if (versionsNr != null && versionsNr == "04")
            {
                // RF and RFEG are declared numeric but read as strings. They appear only in 04, so
                // parsing any other version leaves Rechtsform and RechtsformErgaenzung unset.
                cFeld.Add(new CFeld.Feld(288, 290, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RF", SetRechtsform, Rechtsform));
                cFeld.Add(new CFeld.Feld(291, 292, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RFEG", SetRechtsformErgaenzung, RechtsformErgaenzung));
                cFeld.Add(new CFeld.Feld(293, 297, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6));
                cFeld.Add(new CFeld.Feld(298, 307, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7, Reserve7));
                // KENNZEND sits at 308 in both 03 and 04, while 02 and older layouts use that
                // position for RUHEND.
                cFeld.Add(new CFeld.Feld(308, 308, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEND", SetBeendigungsKennzeichen, BeendigungsKennzeichen));
                cFeld.Add(new CFeld.Feld(309, 323, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8, Reserve8));
                cFeld.Add(new CFeld.Feld(324, 324, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE9", SetReserve9, Reserve9));
                cFeld.Add(new CFeld.Feld(325, 354, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME-AP", SetNameAnsprechPartner, NameAnsprechPartner));
                cFeld.Add(new CFeld.Feld(355, 374, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TEL-AP", SetTelefonAnsprechPartner, TelefonAnsprechPartner));
                cFeld.Add(new CFeld.Feld(375, 394, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE10", SetReserve10, Reserve10));
                cFeld.Add(new CFeld.Feld(395, 464, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EMAIL-AP", SetEmailAnsprechPartner, EmailAnsprechPartner));
                cFeld.Add(new CFeld.Feld(465, 484, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
                // In 03 and 04, DATENSATZ-ID takes 32 characters up to 516, which leaves 517–519
                // for three one-character change markers. Older layouts use 485–504 for a
                // 20-character id and 505–519 for BBNRKK.
                cFeld.Add(new CFeld.Feld(485, 516, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
                cFeld.Add(new CFeld.Feld(517, 517, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZNAME", SetAenderungName, AenderungName));
                cFeld.Add(new CFeld.Feld(518, 518, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZANSCHRIFT", SetAenderungAnschrift, AenderungAnschrift));
                cFeld.Add(new CFeld.Feld(519, 519, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZANSPRECH", SetAenderungAnsprechpartner, AenderungAnsprechpartner));
                cFeld.Add(new CFeld.Feld(520, 526, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId, ProduktId));
                cFeld.Add(new CFeld.Feld(527, 534, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId, ModifikationsId));
                // This entry carries a block type, unlike plain fields, and SetHasDBPA parses the
                // DBPA block when the flag is true. Because 04 has no MMKA entry, SetHasDBKA never
                // runs for a 04 line and no DBKA block is read from it.
                cFeld.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMPA", SetHasDBPA, HasDBPA, BausteinGemeinsam.BauSteinTyp.DBPA));
                // MMTN comes after the MMPA or MMKA entry in every layout, because SetHasDBTN adds
                // the lengths of those blocks to find where DBTN starts.
                cFeld.Add(new CFeld.Feld(536, 536, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTN", SetHasDBTN, HasDBTN, BausteinGemeinsam.BauSteinTyp.DBTN));
                // RESERVE11 closes the 04 layout exactly at 541.
                cFeld.Add(new CFeld.Feld(537, 541, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE11", SetReserve11, Reserve11));
            }
            else
            {
                // The post box fields at 288–307 exist only in versions before 04.
                cFeld.Add(new CFeld.Feld(288, 297, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "PLZPO", SetPlzPostfach, PlzPostfach));
                cFeld.Add(new CFeld.Feld(298, 307, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "POSTFACH", SetPostfach, Postfach));
                // In 03, positions 308–323 hold KENNZEND and RESERVE3; in 02 and older they hold
                // RUHEND and BBNRME.
                if (versionsNr != null && versionsNr == "03")
                {
                    cFeld.Add(new CFeld.Feld(308, 308, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEND", SetBeendigungsKennzeichen, BeendigungsKennzeichen));
                    cFeld.Add(new CFeld.Feld(309, 323, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3));
                }
                else
                {
                    cFeld.Add(new CFeld.Feld(308, 308, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RUHEND", SetRuhendKennzeichen, RuhendKennzeichen));
                    cFeld.Add(new CFeld.Feld(309, 323, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRME", SetMeldendeStelle, MeldendeStelle));
                }
                // ANR-AP and FAX-AP exist only in the pre-04 layouts. Here AZ-VU is a Kannangabe,
                // while in 04 it is MussangabeBedingungen.
                cFeld.Add(new CFeld.Feld(324, 324, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ANR-AP", SetGeschlechtAnsprechPartner, GeschlechtAnsprechPartner));
                cFeld.Add(new CFeld.Feld(325, 354, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME-AP", SetNameAnsprechPartner, NameAnsprechPartner));
                cFeld.Add(new CFeld.Feld(355, 374, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TEL-AP", SetTelefonAnsprechPartner, TelefonAnsprechPartner));
                cFeld.Add(new CFeld.Feld(375, 394, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAX-AP", SetFaxAnsprechPartner, FaxAnsprechPartner));
                cFeld.Add(new CFeld.Feld(395, 464, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EMAIL-AP", SetEmailAnsprechPartner, EmailAnsprechPartner));
                cFeld.Add(new CFeld.Feld(465, 484, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
                if (versionsNr != null && versionsNr == "03")
                {
                    // In 03, DATENSATZ-ID is a Kannangabe and the three change markers are
                    // Pflichtangabe, whereas 04 marks all four as Mussangabe.
                    cFeld.Add(new CFeld.Feld(485, 516, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
                    cFeld.Add(new CFeld.Feld(517, 517, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZNAME", SetAenderungName, AenderungName));
                    cFeld.Add(new CFeld.Feld(518, 518, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZANSCHRIFT", SetAenderungAnschrift, AenderungAnschrift));
                    cFeld.Add(new CFeld.Feld(519, 519, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZANSPRECH", SetAenderungAnsprechpartner, AenderungAnsprechpartner));
                }
                else
                {
                    cFeld.Add(new CFeld.Feld(485, 504, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
                    cFeld.Add(new CFeld.Feld(505, 519, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRKK", SetBbnrKrankenkasse, BbnrKrankenkasse));
                }

                // PROD-ID and MOD-ID exist from 02 on. Between 02 and 03 the only difference in
                // this section is which block flag sits at 535.
                if (versionsNr != null && (versionsNr == "03" || versionsNr == "02"))
                {
                    cFeld.Add(new CFeld.Feld(520, 526, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PROD-ID", SetProduktId, ProduktId));
                    cFeld.Add(new CFeld.Feld(527, 534, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MOD-ID", SetModifikationsId, ModifikationsId));
                    // 03 reads MMPA and 02 reads MMKA at the same position 535. A 03 line can
                    // therefore carry DBPA but not DBKA, and a 02 line the reverse.
                    if (versionsNr != null && versionsNr == "03")
                        cFeld.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMPA", SetHasDBPA, HasDBPA, BausteinGemeinsam.BauSteinTyp.DBPA));
                    else if (versionsNr != null && versionsNr == "02")
                        cFeld.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKA", SetHasDBKA, HasDBKA, BausteinGemeinsam.BauSteinTyp.DBKA));
                    cFeld.Add(new CFeld.Feld(536, 536, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTN", SetHasDBTN, HasDBTN, BausteinGemeinsam.BauSteinTyp.DBTN));
                    cFeld.Add(new CFeld.Feld(537, 541, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4));
                }
                else
                {
                    // Versions before 02, and a null or unknown version, have a 15-character
                    // RESERVE4 at 520–534 and RESERVE5 at the end.
                    cFeld.Add(new CFeld.Feld(520, 534, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4));
                    cFeld.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKA", SetHasDBKA, HasDBKA, BausteinGemeinsam.BauSteinTyp.DBKA));
                    cFeld.Add(new CFeld.Feld(536, 536, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTN", SetHasDBTN, HasDBTN, BausteinGemeinsam.BauSteinTyp.DBTN));
                    cFeld.Add(new CFeld.Feld(537, 541, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5, Reserve5));
                }
            }
            // The table is not stored here. The constructor keeps it in CFeldHelper for the
            // setters, while ToString only uses it locally.
            return cFeld;
        }

        /// <summary>
        /// This is shared by both constructors and ToString. It sets SatzTyp and sets MaxVersionNr
        /// to "04", the newest version SetFelder distinguishes.
        /// </summary>
        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.DSBD;
            MaxVersionNr = "04";
        }

        private void SetDBFE(string dbfeZeile)
        {
            // A new DBFE replaces any earlier one on every call. The argument is whatever
            // DbfeContainer holds, even if the constructor found no remainder.
            DBFE = new DBFE(dbfeZeile);
        }

        #region Setter Felder
        /// <summary>
        /// Every setter has the (name, index) signature the field table expects, and the parse loop
        /// always passes index 0. This setter and SetFehlerAnzahl convert to int; all the others
        /// except the three block flags keep strings.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetBbnrBetriebsStaette(string name, int index)
        {
            BbnrBetriebsStaette = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumEreignis(string name, int index)
        {
            DatumEreignis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1Absender(string name, int index)
        {
            Name1Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2Absender(string name, int index)
        {
            Name2Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3Absender(string name, int index)
        {
            Name3Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlzBetrieb(string name, int index)
        {
            PlzBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrtBetrieb(string name, int index)
        {
            OrtBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasseBetrieb(string name, int index)
        {
            StrasseBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNrBetrieb(string name, int index)
        {
            HausNrBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RF is declared numeric in the table, but it is read with GetFieldValueToString rather
        /// than converted to int like FEKZ and FEAN.
        /// </summary>
        private void SetRechtsform(string name, int index)
        {
            Rechtsform = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtsformErgaenzung(string name, int index)
        {
            RechtsformErgaenzung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlzPostfach(string name, int index)
        {
            PlzPostfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostfach(string name, int index)
        {
            Postfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only layouts for 02 and older contain RUHEND and BBNRME, so a 03 or 04 line leaves
        /// RuhendKennzeichen and MeldendeStelle unset.
        /// </summary>
        private void SetRuhendKennzeichen(string name, int index)
        {
            RuhendKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeendigungsKennzeichen(string name, int index)
        {
            BeendigungsKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMeldendeStelle(string name, int index)
        {
            MeldendeStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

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

        private void SetEmailAnsprechPartner(string name, int index)
        {
            EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DATENSATZ-ID is 32 characters in 03 and 04 but 20 in older layouts. The same setter
        /// serves both because the width comes from the table entry.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAenderungName(string name, int index)
        {
            AenderungName = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAenderungAnschrift(string name, int index)
        {
            AenderungAnschrift = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAenderungAnsprechpartner(string name, int index)
        {
            AenderungAnsprechpartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// BBNRKK appears only in layouts before 03.
        /// </summary>
        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetProduktId(string name, int index)
        {
            ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetModifikationsId(string name, int index)
        {
            ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This runs only for layouts with MMKA, that is 02 and older. If DBKA reports a wrong
        /// identifier, the flag is cleared while the DBKA object stays assigned, so the
        /// constructor's DBFE offset and DBTN's start leave this block out.
        /// </summary>
        private void SetHasDBKA(string name, int index)
        {
            HasDBKA = CFeldHelper.GetFieldValueToBool(name, index);
            //Jetzt weiter mit Verarbeitung des Bausteins, wenn Kennzeichen = true!.
            if (HasDBKA)
            {
                // DBKA starts at MinSatzLaenge because it is the first block after the 541 fixed
                // characters.
                DBKA = new DBKA(Zeile, MinSatzLaenge);
                HasDBKA = DBKA.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBPA also starts at MinSatzLaenge. No layout has both MMKA and MMPA, so the two blocks
        /// never compete for that offset.
        /// </summary>
        private void SetHasDBPA(string name, int index)
        {
            HasDBPA = CFeldHelper.GetFieldValueToBool(name, index);
            //Jetzt weiter mit Verarbeitung des Bausteins, wenn Kennzeichen = true!.
            if (HasDBPA)
            {
                DBPA = new DBPA(Zeile, MinSatzLaenge);
                HasDBPA = DBPA.KennungKorrekt;
            }
        }

        private void SetHasDBTN(string name, int index)
        {
            HasDBTN = CFeldHelper.GetFieldValueToBool(name, index);
            //Jetzt weiter mit Verarbeitung des Bausteins, wenn Kennzeichen = true!.
            if (HasDBTN)
            {
                // Example: with DBPA present and its Laenge L, DBTN starts at 541 + L; with
                // neither DBKA nor DBPA, it starts at 541. This relies on the earlier flag setters
                // having already run, since they come first in the table.
                int length = MinSatzLaenge;
                if (HasDBKA)
                    length += DBKA.Laenge;
                if (HasDBPA)
                    length += DBPA.Laenge;
                DBTN = new DBTN(Zeile, length);
                // As with the other blocks, a wrong identifier clears HasDBTN, so the constructor
                // does not skip DBTN's length before taking the DBFE remainder.
                HasDBTN = DBTN.KennungKorrekt;
            }
        }

        /// <summary>
        /// RESERVE1 spans 3 characters in 03 and 04 and 11 characters otherwise. The same setter
        /// serves both widths.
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

        /// <summary>
        /// RESERVE4 is 5 characters at 537–541 in 02 and 03, but 15 characters at 520–534 in older
        /// layouts.
        /// </summary>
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

        private void SetReserve9(string name, int index)
        {
            Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve10(string name, int index)
        {
            Reserve10 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RESERVE11 is the last 04 field and ends at 541.
        /// </summary>
        private void SetReserve11(string name, int index)
        {
            Reserve11 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        /// <summary>
        /// Klassenmethode, die die Klasse in einen string formatiert.
        /// </summary>
        /// <returns>CDatensatz als String.</returns>
        public string ToString(string versionsNr)
        {
            // This reapplies SatzTyp and MaxVersionNr. ToString changes the instance itself:
            // Kennung, VersionsNr, MinSatzLaenge and the three Has flags are overwritten and keep
            // their new values after it returns.
            InitDatensatz();
            // Kennung is derived from SatzTyp, so the first field is written from the record type,
            // whatever value the property held before.
            Kennung = GetSatzTyp(SatzTyp);
            // The requested version overwrites VersionsNr, so the VERNR field in the output
            // carries this value, not the one read from a parsed line.
            VersionsNr = versionsNr;
            // The block flags are derived from the presence of block objects and from whether the
            // target layout has the flag (MMKA except in 03 and 04, MMPA only in 03 and 04). This
            // must happen before SetFelder, because the field values are taken from the properties
            // when the fields are built.
            HasDBKA = DBKA != null && versionsNr != "03" && versionsNr != "04";
            // Example: writing a parsed 02 record that holds a DBKA block as "04" sets HasDBKA to
            // false, so the block is not written, although the DBKA object itself is kept.
            HasDBPA = DBPA != null && (versionsNr == "03" || versionsNr == "04");
            // DBTN is written for any version, because every layout has MMTN at 536.
            HasDBTN = DBTN != null;
            // This also resets MinSatzLaenge to 541.
            CFeld cFeld = SetFelder(versionsNr);
            StringBuilder returnString = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Fields are formatted in table order from the values captured in SetFelder, so
                // each value lands at the positions of the layout for versionsNr.
                returnString.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Bausteine anhängen
            if (HasDBKA)
                returnString.Append(DBKA.ToString());
            // Blocks are appended in the order the constructor reads them: DBKA or DBPA first,
            // then DBTN. A line written here and read back therefore finds DBTN at 541 plus the
            // first block's length.
            if (HasDBPA)
                returnString.Append(DBPA.ToString());
            if (HasDBTN)
                returnString.Append(DBTN.ToString());
            // DBFE is null after the default constructor unless it has been assigned. In that case
            // the null-conditional passes null to Append, which adds nothing.
            returnString.Append(DBFE?.ToString());

            // No separator or line break is added, so the result is exactly the fixed fields
            // followed by the block texts and the error text.
            return returnString.ToString();
        }
    }
}
