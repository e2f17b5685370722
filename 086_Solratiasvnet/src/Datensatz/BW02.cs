using System;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Beschreibung : enthält alle Eigenschaften des BW02 Datensatz
    ///</summary>
    // ReSharper disable once InconsistentNaming
    public class BW02 : DatensatzGemeinsam
    {
        #region Member

        public Baustein.DBFE DBFE;
        #endregion

        #region Eigenschaften

        public int FehlerKennzeichen { get; set; }
        public int FehlerAnzahl { get; set; }
        public string DatensatzId { get; set; }
        public string AktenzeichenKrankenkasse { get; set; }
        public string ArtBeitragsnachweis { get; set; }
        public string EintrittInsolvenz { get; set; }
        public string BbnrArbeitgeber { get; set; }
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
        public string ZusatzFreiwilligKv { get; set; }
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
        public string Reserve6 { get; set; }
        public string Reserve7 { get; set; }
        public string Reserve8 { get; set; }
        public string Reserve9 { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Leerer Konstruktor
        /// </summary>
        public BW02()
        {
            InitDatensatz();
        }

        /// <summary>
        /// Konstruktor mit Datenzeile
        /// </summary>
        public BW02(string zeile)
        {
            // The type and maximum version have to be set first, so that the error message and
            // GetVersionsNr can use them.
            InitDatensatz();
            // Gibt es den übergebenen String
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line is rejected before any parsing. The message names the
                // record type that InitDatensatz has already set.
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // Die Zeile an die Basisklasse weitergeben
            // ---> Versionsnummer abfragen
            Zeile = zeile;
            // The version must be read from columns 40-41 before SetFelder runs, because the field
            // layout is chosen from it.
            VersionsNr = GetVersionsNr(zeile, 40, 41);

            // ---> Puffergröße prüfen
            var felder = SetFelder(VersionsNr);
            // The minimum length is taken from the end of the last field in the layout, 678 for
            // every version shown. A shorter line is rejected before any field is read.
            AssertMinSatzLaenge(felder.Felder[felder.Felder.Count - 1].StelleBis);

            // CFeldHelper must be assigned before the setters run, because every Set method reads
            // its value through it.
            CFeldHelper = felder;

            foreach (var feld in felder.Felder)
            {
                // Each field's setter is called with index 0 and pulls its own slice from the line
                // held by CFeldHelper. A field with no setter for the chosen version stays at its
                // previous value.
                feld.Setter(feld.Name, 0);
            }

            // DBFE Setzen
            if (zeile.Length > MinSatzLaenge)
            {
                DbfeContainer = Zeile.Substring(MinSatzLaenge);
            }

            // SetDBFE is called even when the line carries no error block. In that case it
            // receives whatever DbfeContainer already held.
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Felder für den Datensatz setzen
        /// </summary>
        /// <param name="versionsNr">Versionsnummer</param>
        private CFeld SetFelder(string versionsNr)
        {
            // ---> Felder setzen
            MinSatzLaenge = 678;
            // Field positions are 1-based and inclusive, as (start, end, length). For example,
            // 40-41 has length 2. End minus start plus 1 must equal the length.
            var felder = new CFeld(Zeile, 0);

            // The header fields at 1-63 are the same in every version.
            felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
            felder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
            felder.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
            felder.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger));
            felder.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
            felder.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
            // FehlerKennzeichen and FehlerAnzahl are single digits that are parsed to int.
            // Everything else in this record is kept as a string.
            felder.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
            felder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
            // Only version "12" puts the Reserve9 field at 64-83; every other version, including
            // "11", keeps the DatensatzId there. In version "12" the DatensatzId moves to 414-445,
            // so the same property is read from a different place depending on the version.
            if (versionsNr != null && versionsNr == "12")
            {
                felder.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE9", SetReserve9, Reserve9));
            }
            else
            {
                felder.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, DatensatzId));
            }
            felder.Add(new CFeld.Feld(84, 103, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZ_KK", SetAktenzeichenKrankenkasse, AktenzeichenKrankenkasse));
            felder.Add(new CFeld.Feld(104, 104, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEART", SetArtBeitragsnachweis, ArtBeitragsnachweis));
            // Position 105 holds EintrittInsolvenz as a numeric field only in version "12". Other
            // versions treat the same column as the alphanumeric Reserve1, so the property that
            // gets filled depends on the version.
            if (versionsNr != null && versionsNr == "12")
            {
                felder.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEINSBN", SetEintrittInsolvenz, EintrittInsolvenz));
            }
            else
            {
                felder.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
            }
            felder.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE2", SetReserve2, Reserve2));
            felder.Add(new CFeld.Feld(107, 121, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber, BbnrArbeitgeber));
            felder.Add(new CFeld.Feld(122, 129, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBEG", SetZeitraumBeginn, ZeitraumBeginn));
            felder.Add(new CFeld.Feld(130, 137, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREND", SetZeitraumEnde, ZeitraumEnde));
            // Each amount is stored as a one-character sign field followed by an 11-digit value,
            // for example 138 and 139-149. The pairs repeat in steps of 12 columns.
            felder.Add(new CFeld.Feld(138, 138, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV1", SetVorzKvBeitrag1000, VorzKvBeitrag1000));
            felder.Add(new CFeld.Feld(139, 149, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR1", SetKvBeitrag1000, KvBeitrag1000));
            felder.Add(new CFeld.Feld(150, 150, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV2", SetVorzKvBeitrag2000, VorzKvBeitrag2000));
            felder.Add(new CFeld.Feld(151, 161, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR2", SetKvBeitrag2000, KvBeitrag2000));
            felder.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV3", SetVorzKvBeitrag3000, VorzKvBeitrag3000));
            felder.Add(new CFeld.Feld(163, 173, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR3", SetKvBeitrag3000, KvBeitrag3000));
            felder.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPV", SetVorzPvBeitrag, VorzPvBeitrag));
            felder.Add(new CFeld.Feld(175, 185, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITR", SetPvBeitrag, PvBeitrag));
            felder.Add(new CFeld.Feld(186, 186, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV1", SetVorzRvBeitrag, VorzRvBeitrag));
            felder.Add(new CFeld.Feld(187, 197, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR1", SetRvBeitrag, RvBeitrag));
            felder.Add(new CFeld.Feld(198, 198, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN1", SetVorzeichen1, Vorzeichen1));
            // Versions "11" and "12" both use 199-209 for ZusatzPflichtBeitrag. Any other version
            // string, including a null one, reads the same span into Reserve3 instead.
            if (versionsNr != null && (versionsNr == "11" || versionsNr == "12"))
            {
                felder.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSPFLICHT", SetZusatzPflichtBeitrag, ZusatzPflichtBeitrag));
            }
            else
            {
                felder.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3, Reserve3));
            }
            felder.Add(new CFeld.Feld(210, 210, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV1", SetVorzAvBeitrag, VorzAvBeitrag));
            felder.Add(new CFeld.Feld(211, 221, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR1", SetAvBeitrag, AvBeitrag));
            felder.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV3", SetVorzRvBeitrag0300, VorzRvBeitrag0300));
            felder.Add(new CFeld.Feld(223, 233, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR3", SetRvBeitrag0300, RvBeitrag0300));
            felder.Add(new CFeld.Feld(234, 234, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZINSG", SetVorzInsolvenzUmlage, VorzInsolvenzUmlage));
            felder.Add(new CFeld.Feld(235, 245, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "INSGU", SetInsolvenzUmlage, InsolvenzUmlage));
            felder.Add(new CFeld.Feld(246, 246, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV2", SetVorzAbBeitrag0020, VorzAbBeitrag0020));
            felder.Add(new CFeld.Feld(247, 257, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR2", SetAbBeitrag0020, AbBeitrag0020));
            felder.Add(new CFeld.Feld(258, 258, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU1", SetVorzU1Umlage, VorzU1Umlage));
            felder.Add(new CFeld.Feld(259, 269, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U1", SetU1Umlage, U1Umlage));
            felder.Add(new CFeld.Feld(270, 270, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU2", SetVorzU2Umlage, VorzU2Umlage));
            felder.Add(new CFeld.Feld(271, 281, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U2", SetU2Umlage, U2Umlage));
            felder.Add(new CFeld.Feld(282, 282, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV6", SetVorzKvBeitrag6000, VorzKvBeitrag6000));
            felder.Add(new CFeld.Feld(283, 293, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR6", SetKvBeitrag6000, KvBeitrag6000));
            felder.Add(new CFeld.Feld(294, 294, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV5", SetVorzRvBeitrag0500, VorzRvBeitrag0500));
            felder.Add(new CFeld.Feld(295, 305, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR5", SetRvBeitrag0500, RvBeitrag0500));
            felder.Add(new CFeld.Feld(306, 306, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN2", SetVorzeichen2, Vorzeichen2));
            // Reserve4 stays in the record in all versions and keeps the sign-and-amount rhythm in
            // place.
            felder.Add(new CFeld.Feld(307, 317, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4, Reserve4));
            felder.Add(new CFeld.Feld(318, 318, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZZWS", SetVorzZwischensumme, VorzZwischensumme));
            felder.Add(new CFeld.Feld(319, 329, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZWS", SetZwischensumme, Zwischensumme));
            felder.Add(new CFeld.Feld(330, 330, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKVF", SetVorzKvBeitragFreiwillig, VorzKvBeitragFreiwillig));
            felder.Add(new CFeld.Feld(331, 341, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITRF", SetKvBeitragFreiwillig, KvBeitragFreiwillig));
            felder.Add(new CFeld.Feld(342, 342, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPVF", SetVorzPvBeitragFreiwillig, VorzPvBeitragFreiwillig));
            felder.Add(new CFeld.Feld(343, 353, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITRF", SetPvBeitragFreiwillig, PvBeitragFreiwillig));
            felder.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZERSTU1", SetVorzAagErstattung, VorzAagErstattung));
            felder.Add(new CFeld.Feld(355, 365, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ERSTAAG", SetAagErstattung, AagErstattung));
            felder.Add(new CFeld.Feld(366, 366, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN3", SetVorzeichen3, Vorzeichen3));
            // Same split as at 199-209: versions "11" and "12" read ZusatzFreiwilligKv here, and
            // all others read Reserve5.
            if (versionsNr != null && (versionsNr == "11" || versionsNr == "12"))
            {
                felder.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSFREIWKV", SetZusatzFreiwilligKv, ZusatzFreiwilligKv));
            }
            else
            {
                felder.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5, Reserve5));
            }
            felder.Add(new CFeld.Feld(378, 378, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR2", SetVorzSeemannAG, VorzSeemannAG));
            felder.Add(new CFeld.Feld(379, 389, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR2", SetSeemannAG, SeemannAG));
            felder.Add(new CFeld.Feld(390, 390, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR3", SetVorzSeemannAN, VorzSeemannAN));
            felder.Add(new CFeld.Feld(391, 401, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR3", SetSeemannAN, SeemannAN));
            felder.Add(new CFeld.Feld(402, 402, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSUM", SetVorzSumme, VorzSumme));
            felder.Add(new CFeld.Feld(403, 413, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SUM", SetSumme, Summe));
            if (versionsNr != null && versionsNr == "12")
            {
                // Version "12" uses 414-449 for a 32-character DatensatzId plus a 4-character
                // Reserve6. That is 36 characters, the same span the other versions fill with
                // three sign and amount pairs (3 × (1 + 11) = 36). So NAME1 and every later field
                // keep their positions in all versions.
                felder.Add(new CFeld.Feld(414, 445, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId, DatensatzId));
                felder.Add(new CFeld.Feld(446, 449, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6));
            }
            else
            {
                // Versions other than "12" keep three sign and amount pairs here, 414-449. Only
                // their Reserve6 is 11 characters long, against 4 in version "12".
                felder.Add(new CFeld.Feld(414, 414, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN4", SetVorzeichen4, Vorzeichen4));
                felder.Add(new CFeld.Feld(415, 425, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6, Reserve6));
                felder.Add(new CFeld.Feld(426, 426, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN5", SetVorzeichen5, Vorzeichen5));
                felder.Add(new CFeld.Feld(427, 437, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7, Reserve7));
                felder.Add(new CFeld.Feld(438, 438, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN6", SetVorzeichen6, Vorzeichen6));
                felder.Add(new CFeld.Feld(439, 449, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8, Reserve8));
            }
            // From here to 678 the address, rate and tax fields are laid out the same way for
            // every version.
            felder.Add(new CFeld.Feld(450, 479, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetNameAg1, NameAg1));
            felder.Add(new CFeld.Feld(480, 509, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetNameAg2, NameAg2));
            felder.Add(new CFeld.Feld(510, 539, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseAg, StrasseAg));
            felder.Add(new CFeld.Feld(540, 542, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "LDKZ", SetLaenderkennzeichen, Laenderkennzeichen));
            felder.Add(new CFeld.Feld(543, 552, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzAg, PlzAg));
            felder.Add(new CFeld.Feld(553, 577, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtAg, OrtAg));
            felder.Add(new CFeld.Feld(578, 592, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN1", SetAbrechnungstelle1, Abrechnungstelle1));
            felder.Add(new CFeld.Feld(593, 607, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN2", SetAbrechnungstelle2, Abrechnungstelle2));
            felder.Add(new CFeld.Feld(608, 627, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ORDN", SetOrdnungsmerkmal, Ordnungsmerkmal));
            felder.Add(new CFeld.Feld(628, 628, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VAMM", SetVerarbeitungsmerkmal, Verarbeitungsmerkmal));
            // Each of the three rates occupies 4 numeric characters.
            felder.Add(new CFeld.Feld(629, 632, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSA", SetBeitragssatzAllgemein, BeitragssatzAllgemein));
            felder.Add(new CFeld.Feld(633, 636, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSE", SetBeitragssatzErhoeht, BeitragssatzErhoeht));
            felder.Add(new CFeld.Feld(637, 640, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSH", SetBeitragssatzErmaessigt, BeitragssatzErmaessigt));
            felder.Add(new CFeld.Feld(641, 641, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, Rechtskreis));
            felder.Add(new CFeld.Feld(642, 642, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZUML", SetUmlage, Umlage));
            felder.Add(new CFeld.Feld(643, 645, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", SetLfdNr, LfdNr));
            felder.Add(new CFeld.Feld(646, 646, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, Waehrung));
            felder.Add(new CFeld.Feld(647, 647, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR", SetVorzPauschSteuer, VorzPauschSteuer));
            felder.Add(new CFeld.Feld(648, 658, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR", SetPauschSteuer, PauschSteuer));
            felder.Add(new CFeld.Feld(659, 678, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ST_NR", SetSteuernummer, Steuernummer));

            // The order in which fields are added is the order they are written by ToString. It
            // must follow the column positions, since output is built by simple concatenation.
            return felder;
        }

        /// <summary>
        /// Datensatz initialisieren
        /// </summary>
        void InitDatensatz()
        {
            // This runs both on construction and before output, so the record type and the highest
            // known version are always reset to the BW02 values.
            SatzTyp = CDatensatz.DatenSatzTyp.BW02;
            // Version "12" is the newest layout known to SetFelder; other strings fall back to the
            // older branches.
            MaxVersionNr = "12";
        }


        #endregion

        #region IDatensatzTyp Member
        /// <summary>
        /// Ausgabe eines Meldedatensatzes, enthaltend alle Bausteine
        /// </summary>
        /// <returns>Datensatz als String</returns>
        public string ToString(string versionsNr)
        {
            // Datensatz initialisieren
            InitDatensatz();
            // The record identifier is always regenerated from the type rather than taken from a
            // parsed line.
            Kennung = GetSatzTyp(SatzTyp);
            // The caller's version overwrites the stored one, so a record read in one version can
            // be written out in another layout.
            this.VersionsNr = versionsNr;
            // The field list is rebuilt here, so each Feld takes the current property values at
            // the moment of output.
            var felder = SetFelder(versionsNr);
            StringBuilder sb = new StringBuilder(string.Empty);

            // ---> Felder abarbeiten
            foreach (var t in felder.Felder)
            {
                // Each field value is formatted to its fixed width by CFeld before being appended.
                // The result therefore has exactly 678 characters before any error block.
                sb.Append(felder.GetFieldValue(t.Name, t.FieldValue));
            }
            #region DBFE
            // The error block is appended only when one is set. Otherwise the output ends at
            // column 678.
            sb.Append(DBFE != null ? DBFE.ToString() : null);
            #endregion
            return sb.ToString();
        }
        #endregion

        #region Funktionen
        /// <summary>
        /// Setzen DBFE
        /// </summary>
        /// <param name="dbfeZeile">Zeile des DBFE-Bausteins</param>
        public void SetDBFE(string dbfeZeile)
        {
            // This replaces any previous error block; it does not merge with it.
            DBFE = new Baustein.DBFE(dbfeZeile);
        }

        /// <summary>
        /// Setzen FehlerKennzeichen
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // The error flag is a single numeric column (62) converted to int.
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzen FehlerAnzahl
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // The error count is a single numeric column (63), so it can express at most 9.
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzen DatensatzId
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetDatensatzId(string name, int index)
        {
            // Depending on the version, this reads either 20 characters at 64-83 or 32 characters
            // at 414-445.
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen AktenzeichenKrankenkasse
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen ArtBeitragsnachweis
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetArtBeitragsnachweis(string name, int index)
        {
            ArtBeitragsnachweis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen EintrittInsolvenz
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetEintrittInsolvenz(string name, int index)
        {
            // This is filled only for version "12"; in other versions it keeps its previous value.
            EintrittInsolvenz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen BbnrArbeitgeber
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetBbnrArbeitgeber(string name, int index)
        {
            BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen ZeitraumBeginn
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen ZeitraumEnde
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag1000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag1000(string name, int index)
        {
            VorzKvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag1000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag1000(string name, int index)
        {
            KvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag2000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag2000(string name, int index)
        {
            VorzKvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag2000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag2000(string name, int index)
        {
            KvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag3000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag3000(string name, int index)
        {
            VorzKvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag3000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag3000(string name, int index)
        {
            KvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzPvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzPvBeitrag(string name, int index)
        {
            VorzPvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen PvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetPvBeitrag(string name, int index)
        {
            PvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzRvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzRvBeitrag(string name, int index)
        {
            VorzRvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen RvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetRvBeitrag(string name, int index)
        {
            RvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen1
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen1(string name, int index)
        {
            Vorzeichen1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen ZusatzPflichtBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetZusatzPflichtBeitrag(string name, int index)
        {
            // This is filled only for versions "11" and "12".
            ZusatzPflichtBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzAvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzAvBeitrag(string name, int index)
        {
            VorzAvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen AvBeitrag
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAvBeitrag(string name, int index)
        {
            AvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzRvBeitrag0300
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzRvBeitrag0300(string name, int index)
        {
            VorzRvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen RvBeitrag0300
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetRvBeitrag0300(string name, int index)
        {
            RvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzInsolvenzUmlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzInsolvenzUmlage(string name, int index)
        {
            VorzInsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen InsolvenzUmlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetInsolvenzUmlage(string name, int index)
        {
            InsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzAbBeitrag0020
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzAbBeitrag0020(string name, int index)
        {
            VorzAbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen AbBeitrag0020
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAbBeitrag0020(string name, int index)
        {
            AbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzU1Umlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzU1Umlage(string name, int index)
        {
            VorzU1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen U1Umlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetU1Umlage(string name, int index)
        {
            U1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzU2Umlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzU2Umlage(string name, int index)
        {
            VorzU2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen U2Umlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetU2Umlage(string name, int index)
        {
            U2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag6000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag6000(string name, int index)
        {
            VorzKvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag6000
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag6000(string name, int index)
        {
            KvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzRvBeitrag0500
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzRvBeitrag0500(string name, int index)
        {
            VorzRvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen RvBeitrag0500
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetRvBeitrag0500(string name, int index)
        {
            RvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen2
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen2(string name, int index)
        {
            Vorzeichen2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzZwischensumme
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzZwischensumme(string name, int index)
        {
            VorzZwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Zwischensumme
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetZwischensumme(string name, int index)
        {
            Zwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitragFreiwillig
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitragFreiwillig(string name, int index)
        {
            VorzKvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitragFreiwillig
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitragFreiwillig(string name, int index)
        {
            KvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzPvBeitragFreiwillig
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzPvBeitragFreiwillig(string name, int index)
        {
            VorzPvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen PvBeitragFreiwillig
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetPvBeitragFreiwillig(string name, int index)
        {
            PvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzAagErstattung
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzAagErstattung(string name, int index)
        {
            VorzAagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen AagErstattung
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAagErstattung(string name, int index)
        {
            AagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen3
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen3(string name, int index)
        {
            Vorzeichen3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen4
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen4(string name, int index)
        {
            // The sign fields Vorzeichen4 to Vorzeichen6 exist only outside version "12".
            Vorzeichen4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen5
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen5(string name, int index)
        {
            Vorzeichen5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Vorzeichen6
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzeichen6(string name, int index)
        {
            Vorzeichen6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen ZusatzFreiwilligKv
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetZusatzFreiwilligKv(string name, int index)
        {
            // This is filled only for versions "11" and "12".
            ZusatzFreiwilligKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzSeemannAG
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzSeemannAG(string name, int index)
        {
            VorzSeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen SeemannAG
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetSeemannAG(string name, int index)
        {
            SeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzSeemannAN
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzSeemannAN(string name, int index)
        {
            VorzSeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen SeemannAN
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetSeemannAN(string name, int index)
        {
            SeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzSumme
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzSumme(string name, int index)
        {
            VorzSumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Summe
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetSumme(string name, int index)
        {
            Summe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag1000OhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag1000OhneSoza(string name, int index)
        {
            VorzKvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag1000OhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag1000OhneSoza(string name, int index)
        {
            KvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitrag3000OhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitrag3000OhneSoza(string name, int index)
        {
            VorzKvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitrag3000OhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitrag3000OhneSoza(string name, int index)
        {
            KvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzKvBeitragFreiwilligOhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            VorzKvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen KvBeitragFreiwilligOhneSoza
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            KvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen NameAg1
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetNameAg1(string name, int index)
        {
            NameAg1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen NameAg2
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetNameAg2(string name, int index)
        {
            NameAg2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen StrasseAg
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetStrasseAg(string name, int index)
        {
            StrasseAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Laenderkennzeichen
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetLaenderkennzeichen(string name, int index)
        {
            Laenderkennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen PlzAg
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetPlzAg(string name, int index)
        {
            PlzAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen OrtAg
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetOrtAg(string name, int index)
        {
            OrtAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Abrechnungstelle1
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAbrechnungstelle1(string name, int index)
        {
            Abrechnungstelle1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Abrechnungstelle2
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetAbrechnungstelle2(string name, int index)
        {
            Abrechnungstelle2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Ordnungsmerkmal
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetOrdnungsmerkmal(string name, int index)
        {
            Ordnungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Verarbeitungsmerkmal
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVerarbeitungsmerkmal(string name, int index)
        {
            Verarbeitungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen BeitragssatzAllgemein
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetBeitragssatzAllgemein(string name, int index)
        {
            BeitragssatzAllgemein = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen BeitragssatzErhoeht
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetBeitragssatzErhoeht(string name, int index)
        {
            BeitragssatzErhoeht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen BeitragssatzErmaessigt
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetBeitragssatzErmaessigt(string name, int index)
        {
            BeitragssatzErmaessigt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Rechtskreis
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Umlage
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetUmlage(string name, int index)
        {
            Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen LfdNr
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetLfdNr(string name, int index)
        {
            LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Waehrung
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetWaehrung(string name, int index)
        {
            Waehrung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen VorzPauschSteuer
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetVorzPauschSteuer(string name, int index)
        {
            VorzPauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen PauschSteuer
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetPauschSteuer(string name, int index)
        {
            PauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Steuernummer
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetSteuernummer(string name, int index)
        {
            Steuernummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve1
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve1(string name, int index)
        {
            // This is filled only for versions other than "12", at column 105.
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve2
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve3
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve4
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve5
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve5(string name, int index)
        {
            Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve6
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve6(string name, int index)
        {
            // The length differs by version: 4 characters in "12", 11 in the others.
            Reserve6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve7
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve7(string name, int index)
        {
            Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve8
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve8(string name, int index)
        {
            Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzen Reserve9
        /// </summary>
        /// <param name="name">Name des Wertes</param>
        /// <param name="index">Index im Datenarray</param>
        private void SetReserve9(string name, int index)
        {
            // This is filled only for version "12", at 64-83.
            Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
    }
}
