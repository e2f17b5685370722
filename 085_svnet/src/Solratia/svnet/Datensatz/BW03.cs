using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Satzart: Datensatz für Beitragsnachweis Typ 3
    /// </summary>
    public class BW03 : DatensatzGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Initialisiert die Instanz mit den gesetzten Werten
        /// - setzt SatzTyp, MinSatzLaenge, FehlerKennzeichen, FehlerAnz, DatensatzId, AktenzeichenKrankenkasse u.a.
        /// </summary>
        /// <param name="zeile">Der BW-Puffer mit mindestens MinSatzLaenge Zeichen</param>
        /// <exception cref="ArgumentException">wird ausgelöst, wenn die gesetzten Werte und die Felddefinitionen sich widersprechen</exception>
        public BW03(string zeile)
        {
            this.SatzTyp = Datensatz.CDatensatz.DatenSatzTyp.BW03;

            #region Feldinformationen festlegen
            // This is the highest version the layout switches below distinguish explicitly; any
            // other version takes the default branches.
            MaxVersionNr = "12";

            // prüfen ob der Parameter richtig gesetzt ist
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + DatensatzGemeinsam.GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            // wir setzen einen Min-Wert
            MinSatzLaenge = 678;

            // Daten setzen
            this.Zeile = zeile;

            // neues Objekt erstellen und Felder definieren
            CFeld fh = new CFeld(Zeile);

            // The positions are 1-based and inclusive, and the length equals end minus start plus
            // 1. For example, 10 to 24 gives 15 characters.
            fh.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            fh.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal));
            fh.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
            fh.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
            fh.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr));
            this.CFeldHelper = fh;

            // The version field is read immediately, before the remaining fields are added,
            // because the switches below choose the layout from VersionsNr; CFeldHelper must
            // already be assigned so the setter can read through it.
            fh.Felder[fh.Felder.Count - 1].Setter("VERNR", 0);

            // The fields from here on depend on the version, or follow fields that do, so they are
            // added only after VersionsNr has been set.
            fh.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung));
            fh.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen));
            fh.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl));

            // Version 12 puts a 20-character reserve at positions 64 to 83, while every other
            // version reads the record id there; version 12 reads the record id later, at 414 to
            // 445.
            switch (VersionsNr)
            {
                case "12":
                    // die neue RESERVE-07
                    fh.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE7", SetReserve7));
                    break;
                default:
                    fh.Add(new CFeld.Feld(64, 83, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId));
                    break;
            }

            // This field is marked Pflichtangabe, in contrast to the Mussangabe fields around it;
            // the field helper handles that distinction.
            fh.Add(new CFeld.Feld(84, 103, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZ_KK", SetAktenzeichenKrankenkasse));
            fh.Add(new CFeld.Feld(104, 104, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEART", SetArtBeitragsnachweis));
            fh.Add(new CFeld.Feld(105, 105, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
            fh.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
            fh.Add(new CFeld.Feld(107, 121, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRZA", SetBbnrZahlstelle));
            fh.Add(new CFeld.Feld(122, 129, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBEG", SetZeitraumBeginn));
            fh.Add(new CFeld.Feld(130, 137, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREND", SetZeitraumEnde));
            // From here on, amounts come in pairs: a 1-character sign followed by an 11-character
            // numeric amount. Each pair therefore spans 12 positions, for example 138 to 149.
            fh.Add(new CFeld.Feld(138, 138, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV1", SetVorzKvBeitrag1000));
            fh.Add(new CFeld.Feld(139, 149, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR1", SetKvBeitrag1000));
            fh.Add(new CFeld.Feld(150, 150, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV2", SetVorzKvBeitrag2000));
            fh.Add(new CFeld.Feld(151, 161, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR2", SetKvBeitrag2000));
            fh.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV3", SetVorzKvBeitrag3000));
            fh.Add(new CFeld.Feld(163, 173, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR3", SetKvBeitrag3000));
            fh.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPV", SetVorzPvBeitrag));
            fh.Add(new CFeld.Feld(175, 185, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITR", SetPvBeitrag));
            fh.Add(new CFeld.Feld(186, 186, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV1", SetVorzRvBeitrag));
            fh.Add(new CFeld.Feld(187, 197, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR1", SetRvBeitrag));
            fh.Add(new CFeld.Feld(198, 198, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN1", SetVorzeichen1));

            // Versions 11 and 12 read positions 199 to 209 as the additional mandatory
            // contribution, while older versions keep them as reserve 3. ZusatzPflichtBeitrag
            // therefore stays unset for older records, and Reserve3 stays unset for newer ones.
            switch (VersionsNr)
            {
                case "12":
                case "11":
                    // das neue Feld wurde in die RESERVE-03 verlegt
                    fh.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUSPFLICHT", SetZusatzPflichtBeitrag));
                    break;
                default:
                    fh.Add(new CFeld.Feld(199, 209, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
                    break;
            }

            fh.Add(new CFeld.Feld(210, 210, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV1", SetVorzAvBeitrag));
            fh.Add(new CFeld.Feld(211, 221, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR1", SetAvBeitrag));
            fh.Add(new CFeld.Feld(222, 222, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZRV3", SetVorzRvBeitrag0300));
            fh.Add(new CFeld.Feld(223, 233, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR3", SetRvBeitrag0300));
            fh.Add(new CFeld.Feld(234, 234, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZINSG", SetVorzInsolvenzUmlage));
            fh.Add(new CFeld.Feld(235, 245, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "INSGU", SetInsolvenzUmlage));
            fh.Add(new CFeld.Feld(246, 246, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZAV2", SetVorzAbBeitrag0020));
            fh.Add(new CFeld.Feld(247, 257, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AVBEITR2", SetAbBeitrag0020));
            fh.Add(new CFeld.Feld(258, 258, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU1", SetVorzU1Umlage));
            fh.Add(new CFeld.Feld(259, 269, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U1", SetU1Umlage));
            fh.Add(new CFeld.Feld(270, 270, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZU2", SetVorzU2Umlage));
            fh.Add(new CFeld.Feld(271, 281, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U2", SetU2Umlage));
            fh.Add(new CFeld.Feld(282, 282, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV6", SetVorzKvBeitrag6000));
            fh.Add(new CFeld.Feld(283, 293, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITR6", SetKvBeitrag6000));
            // This pair carries the name VZKV5 but fills the pension-insurance sign and amount for
            // group 0500.
            fh.Add(new CFeld.Feld(294, 294, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKV5", SetVorzRvBeitrag0500));
            fh.Add(new CFeld.Feld(295, 305, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RVBEITR5", SetRvBeitrag0500));
            fh.Add(new CFeld.Feld(306, 306, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN2", SetVorzeichen2));
            fh.Add(new CFeld.Feld(307, 317, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
            fh.Add(new CFeld.Feld(318, 318, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZZWS", SetVorzZwischensumme));
            fh.Add(new CFeld.Feld(319, 329, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZWS", SetZwischensumme));
            fh.Add(new CFeld.Feld(330, 330, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZKVF", SetVorzKvBeitragFreiwillig));
            fh.Add(new CFeld.Feld(331, 341, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVBEITRF", SetKvBeitragFreiwillig));
            fh.Add(new CFeld.Feld(342, 342, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZPVF", SetVorzPvBeitragFreiwillig));
            fh.Add(new CFeld.Feld(343, 353, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PVBEITRF", SetPvBeitragFreiwillig));
            fh.Add(new CFeld.Feld(354, 354, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZERSTU1", SetVorzAagErstattung));
            fh.Add(new CFeld.Feld(355, 365, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ERSTAAG", SetAagErstattung));
            fh.Add(new CFeld.Feld(366, 366, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN3", SetVorzeichen3));
            fh.Add(new CFeld.Feld(367, 377, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5));
            fh.Add(new CFeld.Feld(378, 378, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR2", SetVorzSeemannAG));
            fh.Add(new CFeld.Feld(379, 389, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR2", SetSeemannAG));
            fh.Add(new CFeld.Feld(390, 390, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR3", SetVorzSeemannAN));
            fh.Add(new CFeld.Feld(391, 401, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR3", SetSeemannAN));
            fh.Add(new CFeld.Feld(402, 402, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZSUM", SetVorzSumme));
            fh.Add(new CFeld.Feld(403, 413, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SUM", SetSumme));

            // Both branches cover exactly positions 414 to 449, so the fields from NAME1 onward
            // keep the same positions in every version. Version 12 uses a 32-character record id
            // plus a 4-character reserve: 32 + 4 = 36 = 449 - 414 + 1. Older versions use three
            // sign and amount pairs of 1 + 11 characters each: 3 × 12 = 36.
            switch (VersionsNr)
            {
                case "12":
                    fh.Add(new CFeld.Feld(414, 445, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DS_ID", SetDatensatzId));
                    fh.Add(new CFeld.Feld(446, 449, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6));
                    break;
                default:
                    fh.Add(new CFeld.Feld(414, 414, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN4", SetVorzeichen4));
                    fh.Add(new CFeld.Feld(415, 425, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6));
                    fh.Add(new CFeld.Feld(426, 426, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN5", SetVorzeichen5));
                    fh.Add(new CFeld.Feld(427, 437, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7));
                    fh.Add(new CFeld.Feld(438, 438, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORZEICHEN6", SetVorzeichen6));
                    fh.Add(new CFeld.Feld(439, 449, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8));
                    break;
            }

            // The employer address block starts at position 450 in all versions because the
            // version branch above always ends at 449.
            fh.Add(new CFeld.Feld(450, 479, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetNameAg1));
            fh.Add(new CFeld.Feld(480, 509, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetNameAg2));
            fh.Add(new CFeld.Feld(510, 539, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseAg));
            fh.Add(new CFeld.Feld(540, 542, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "LDKZ", SetLaenderkennzeichen));
            fh.Add(new CFeld.Feld(543, 552, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzAg));
            fh.Add(new CFeld.Feld(553, 577, 25, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtAg));
            fh.Add(new CFeld.Feld(578, 592, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN1", SetAbrechnungstelle1));
            fh.Add(new CFeld.Feld(593, 607, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABRECHN2", SetAbrechnungstelle2));
            fh.Add(new CFeld.Feld(608, 627, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ORDN", SetOrdnungsmerkmal));
            fh.Add(new CFeld.Feld(628, 628, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VAMM", SetVerarbeitungsmerkmal));
            fh.Add(new CFeld.Feld(629, 632, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSA", SetBeitragssatzAllgemein));
            fh.Add(new CFeld.Feld(633, 636, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSE", SetBeitragssatzErhoeht));
            fh.Add(new CFeld.Feld(637, 640, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRSH", SetBeitragssatzErmaessigt));
            fh.Add(new CFeld.Feld(641, 641, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis));
            fh.Add(new CFeld.Feld(642, 642, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZUML", SetUmlage));
            fh.Add(new CFeld.Feld(643, 645, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", SetLfdNr));
            fh.Add(new CFeld.Feld(646, 646, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung));
            fh.Add(new CFeld.Feld(647, 647, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VZBEITR", SetVorzPauschSteuer));
            fh.Add(new CFeld.Feld(648, 658, 11, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITR", SetPauschSteuer));
            // This is the last field of the fixed part, and its end position must match
            // MinSatzLaenge.
            fh.Add(new CFeld.Feld(659, 678, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ST_NR", SetSteuernummer));

            // prüfen ob alles richtig initialisiert worde
            if (Zeile.Length < MinSatzLaenge)
            {
                // The message reports the required minimum length so that a truncated line can be
                // recognised.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", DatensatzGemeinsam.GetSatzTyp(SatzTyp), MinSatzLaenge));
            }

            // This guards the field table against typos: if the last field does not end exactly at
            // MinSatzLaenge, the layout is inconsistent and the trailing container would be cut at
            // the wrong position.
            if (MinSatzLaenge != fh.Felder[fh.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", DatensatzGemeinsam.GetSatzTyp(SatzTyp),
                                                          MinSatzLaenge, fh.Felder[fh.Felder.Count - 1].StelleBis));
            }
            #endregion

            // den String an unsere Klasse übergeben
            CFeldHelper = fh;

            // das Datenfeld setzen
            foreach (CFeld.Feld feld in fh.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // den DBFE-Container suchen
            if (zeile.Length > MinSatzLaenge)
            {
                this.DbfeContainer = this.Zeile.Substring(MinSatzLaenge);
            }

            // die DatenBausteinFehlerErkennung setzen
            this.SetDBFE(this.DbfeContainer);
        }

        #endregion Konstruktoren

        #region Bausteine

        /// <summary>
        /// Der Datenbaustein Fehlererkennung
        /// </summary>
        public DBFE DBFE;

        #endregion Bausteine

        #region Properties

        /// <summary>
        /// Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        /// <summary>
        /// Fehleranzeige
        /// </summary>
        public int FehlerAnzahl { get; private set; }

        /// <summary>
        /// DatensatzID
        /// </summary>
        public string DatensatzId { get; private set; }

        /// <summary>
        /// Aktenzeichen der Krankenkasse in einem Beitragsnachweis
        /// </summary>
        public string AktenzeichenKrankenkasse { get; private set; }

        /// <summary>
        /// Art des Beitragsnachweises
        /// </summary>
        public string ArtBeitragsnachweis { get; private set; }

        /// <summary>
        /// Bankbetriebsnummer Zahlstelle
        /// </summary>
        public string BbnrZahlstelle { get; private set; }

        /// <summary>
        /// Beginn des Beitragszeitraumes
        /// </summary>
        public string ZeitraumBeginn { get; private set; }

        /// <summary>
        /// Ende des Beitragszeitraumes
        /// </summary>
        public string ZeitraumEnde { get; private set; }

        /// <summary>
        /// Vorzeichen: Beitrag der Beschäftigungsart (Gruppe 1000)
        /// </summary>
        public string VorzKvBeitrag1000 { get; private set; }

        /// <summary>
        /// Beitrag der Beschäftigungsart (Gruppe 1000)
        /// </summary>
        public string KvBeitrag1000 { get; private set; }

        /// <summary>
        /// Vorzeichen: Beitrag der Beschäftigungsart (Gruppe 2000)
        /// </summary>
        public string VorzKvBeitrag2000 { get; private set; }

        /// <summary>
        /// Beitrag der Beschäftigungsart (Gruppe 2000)
        /// </summary>
        public string KvBeitrag2000 { get; private set; }

        /// <summary>
        /// Vorzeichen: 6% Beitrag der Beschäftigungsart (Gruppe 3000)
        /// </summary>
        public string VorzKvBeitrag3000 { get; private set; }

        /// <summary>
        /// 6% Beitrag der Beschäftigungsart (Gruppe 3000)
        /// </summary>
        public string KvBeitrag3000 { get; private set; }

        /// <summary>
        /// Vorzeichen: 6% Beitrag der Pflegeversicherung (Gruppe 3000)
        /// </summary>
        public string VorzPvBeitrag { get; private set; }

        /// <summary>
        /// 6% Beitrag der Pflegeversicherung (Gruppe 3000)
        /// </summary>
        public string PvBeitrag { get; private set; }

        /// <summary>
        /// Vorzeichen: Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 1000)
        /// </summary>
        public string VorzRvBeitrag { get; private set; }

        /// <summary>
        /// Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 1000)
        /// </summary>
        public string RvBeitrag { get; private set; }

        /// <summary>
        /// Vorzeichen Resevezeichen
        /// </summary>
        public string Vorzeichen1 { get; private set; }

        /// <summary>
        /// Zusätzlicher Pflichtbeitrag
        /// </summary>
        public string ZusatzPflichtBeitrag { get; private set; }

        /// <summary>
        /// Vorzeichen Beitrag zur gesetzlichen Arbeitslosenversicherung (Gruppe 3000)
        /// </summary>
        public string VorzAvBeitrag { get; private set; }

        /// <summary>
        /// Beitrag zur Arbeitslosenversicherung (Gruppe 3000)
        /// </summary>
        public string AvBeitrag { get; private set; }

        /// <summary>
        /// Vorzeichen Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 0300)
        /// </summary>
        public string VorzRvBeitrag0300 { get; private set; }

        /// <summary>
        /// Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 0300)
        /// </summary>
        public string RvBeitrag0300 { get; private set; }

        /// <summary>
        /// Vorzeichen Umlage für Insolvenzgeld
        /// </summary>
        public string VorzInsolvenzUmlage { get; private set; }

        /// <summary>
        /// Umlage für Insolvenzgeld
        /// </summary>
        public string InsolvenzUmlage { get; private set; }

        /// <summary>
        /// Vorzeichen Beitrag zur gesetzlichen Arbeitslosenversicherung (Gruppe 0020)
        /// </summary>
        public string VorzAbBeitrag0020 { get; private set; }

        /// <summary>
        /// Beitrag zur Arbeitslosenversicherung (Gruppe 0020)
        /// </summary>
        public string AbBeitrag0020 { get; private set; }

        /// <summary>
        /// Vorzeichen Umlage U1
        /// </summary>
        public string VorzU1Umlage { get; private set; }

        /// <summary>
        /// Umlage U1
        /// </summary>
        public string U1Umlage { get; private set; }

        /// <summary>
        /// Vorzeichen Umlage U2
        /// </summary>
        public string VorzU2Umlage { get; private set; }

        /// <summary>
        /// Umlage U2
        /// </summary>
        public string U2Umlage { get; private set; }

        /// <summary>
        /// Vorzeichen Beitrag zur Krankenversicherung (Gruppe 6000)
        /// </summary>
        public string VorzKvBeitrag6000 { get; private set; }

        /// <summary>
        /// Beitrag zur Krankenversicherung (Gruppe 6000)
        /// </summary>
        public string KvBeitrag6000 { get; private set; }

        /// <summary>
        /// Vorzeichen Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 0500)
        /// </summary>
        public string VorzRvBeitrag0500 { get; private set; }

        /// <summary>
        /// Pflichtbeitrag zur gesetzlichen Rentenversicherung (Gruppe 0500)
        /// </summary>
        public string RvBeitrag0500 { get; private set; }

        /// <summary>
        /// Vorzeichen Reservezeichen
        /// </summary>
        public string Vorzeichen2 { get; private set; }

        /// <summary>
        /// Vorzeichen Beitragssumme vor Kürzung
        /// </summary>
        public string VorzZwischensumme { get; private set; }

        /// <summary>
        /// Beitragssumme vor Kürzung
        /// </summary>
        public string Zwischensumme { get; private set; }

        /// <summary>
        /// Vorzeichen Freiwilliger Beitrag zur Krankenversicherung (Gruppe 7000)
        /// </summary>
        public string VorzKvBeitragFreiwillig { get; private set; }

        /// <summary>
        /// Freiwilliger Beitrag zur Krankenversicherung (Gruppe 7000)
        /// </summary>
        public string KvBeitragFreiwillig { get; private set; }

        /// <summary>
        /// Vorzeichen Freiwilliger Beitrag zur Pflegeversicherung (Gruppe 7000)
        /// </summary>
        public string VorzPvBeitragFreiwillig { get; private set; }

        /// <summary>
        /// Freiwilliger Beitrag zur Pflegeversicherung (Gruppe 7000)
        /// </summary>
        public string PvBeitragFreiwillig { get; private set; }

        /// <summary>
        /// Vorzeichen Aufwendungsausgleich
        /// </summary>
        public string VorzAagErstattung { get; private set; }

        /// <summary>
        /// Aufwendungsausgleich
        /// </summary>
        public string AagErstattung { get; private set; }

        /// <summary>
        /// Vorzeichen Reservezeichen
        /// </summary>
        public string Vorzeichen3 { get; private set; }

        /// <summary>
        /// Vorzeichen Reservezeichen Beitrag Arbeitgeber Seemannskasse
        /// </summary>
        public string Vorzeichen4 { get; private set; }

        /// <summary>
        /// Vorzeichen Reservezeichen Beitrag Arbeitnehmer Seemannskasse
        /// </summary>
        public string Vorzeichen5 { get; private set; }

        /// <summary>
        /// Vorzeichen Reservezeichen Summe
        /// </summary>
        public string Vorzeichen6 { get; private set; }

        /// <summary>
        /// Vorzeichen Beitrag AG Seemannskasse
        /// </summary>
        public string VorzSeemannAG { get; private set; }

        /// <summary>
        /// Beitrag AG Seemannskasse
        /// </summary>
        public string SeemannAG { get; private set; }

        /// <summary>
        /// Vorzeichen Beitrag AN Seemannskasse
        /// </summary>
        public string VorzSeemannAN { get; private set; }

        /// <summary>
        /// Beitrag AN Seemannskasse
        /// </summary>
        public string SeemannAN { get; private set; }

        /// <summary>
        /// Vorzeichen Summe
        /// </summary>
        public string VorzSumme { get; private set; }

        /// <summary>
        /// Summe
        /// </summary>
        public string Summe { get; private set; }

        /// <summary>
        /// Vorzeichen 6% Beitrag der Beschäftigungsart, nachrichtlich
        /// </summary>
        public string VorzKvBeitrag1000OhneSoza { get; private set; }

        /// <summary>
        /// 6% Beitrag der Beschäftigungsart, nachrichtlich
        /// </summary>
        public string KvBeitrag1000OhneSoza { get; private set; }

        /// <summary>
        /// Vorzeichen 6% Beitrag der Beschäftigungsart, nachrichtlich
        /// </summary>
        public string VorzKvBeitrag3000OhneSoza { get; private set; }

        /// <summary>
        /// 6% Beitrag der Beschäftigungsart, nachrichtlich
        /// </summary>
        public string KvBeitrag3000OhneSoza { get; private set; }

        /// <summary>
        /// Vorzeichen 6% Beitrag der freiwilligen Mitgliedschaft, nachrichtlich
        /// </summary>
        public string VorzKvBeitragFreiwilligOhneSoza { get; private set; }

        /// <summary>
        /// 6% Beitrag der freiwilligen Mitgliedschaft, nachrichtlich
        /// </summary>
        public string KvBeitragFreiwilligOhneSoza { get; private set; }

        /// <summary>
        /// Name, Vorname
        /// </summary>
        public string NameAg1 { get; private set; }

        /// <summary>
        /// Betriebsbezeichnung
        /// </summary>
        public string NameAg2 { get; private set; }

        /// <summary>
        /// Straße, Postfach
        /// </summary>
        public string StrasseAg { get; private set; }

        /// <summary>
        /// Ländekennung (ITU-Code)
        /// </summary>
        public string Laenderkennzeichen { get; private set; }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        public string PlzAg { get; private set; }

        /// <summary>
        /// Ort
        /// </summary>
        public string OrtAg { get; private set; }

        /// <summary>
        /// Abrechnungstellenschlüssel zwischen ARGE/AA und optierender KK/PKV in Kurzform (max. 15 numerisch)
        /// </summary>
        public string Abrechnungstelle1 { get; private set; }

        /// <summary>
        /// Abrechnungstellenschlüssel zwischen ARGE/AA und AG in Kurzform (max. 15 numerisch)
        /// </summary>
        public string Abrechnungstelle2 { get; private set; }

        /// <summary>
        /// Ordnungsmerkmal
        /// </summary>
        public string Ordnungsmerkmal { get; private set; }

        /// <summary>
        /// Verarbeitungsmerkmal
        /// </summary>
        public string Verarbeitungsmerkmal { get; private set; }

        /// <summary>
        /// Beitragssatz Krankenversicherung (allgemeiner Beitragssatz)
        /// </summary>
        public string BeitragssatzAllgemein { get; private set; }

        /// <summary>
        /// Beitragssatz Krankenversicherung (erhöhter Beitragssatz)
        /// </summary>
        public string BeitragssatzErhoeht { get; private set; }

        /// <summary>
        /// Beitragssatz Krankenversicherung (ermäßiger Beitragssatz)
        /// </summary>
        public string BeitragssatzErmaessigt { get; private set; }

        /// <summary>
        /// Rechtskreis
        /// - 1 = nur SGB II
        /// - 2 = nur SGB III
        /// - 3 = SGB II und SGB III
        /// </summary>
        public string Rechtskreis { get; private set; }

        /// <summary>
        /// 0 = ohne Berücksichtigung der Umlage
        /// 1 = mit Berücksichtigung der Umlage
        /// </summary>
        public string Umlage { get; private set; }

        /// <summary>
        /// Fortlaufende Nummer
        /// </summary>
        public string LfdNr { get; private set; }

        /// <summary>
        /// Währung des Beitragsnachweises (ITU-Code)
        /// </summary>
        public string Waehrung { get; private set; }

        /// <summary>
        /// Vorzeichen Pauschalsteuer
        /// </summary>
        public string VorzPauschSteuer { get; private set; }

        /// <summary>
        /// Pauschalsteuer
        /// </summary>
        public string PauschSteuer { get; private set; }

        /// <summary>
        /// Steuernummer
        /// </summary>
        public string Steuernummer { get; private set; }

        /// <summary>
        /// Reserve1
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Reserve2
        /// </summary>
        public string Reserve2 { get; private set; }

        /// <summary>
        /// Reserve3
        /// </summary>
        public string Reserve3 { get; private set; }

        /// <summary>
        /// Reserve4
        /// </summary>
        public string Reserve4 { get; private set; }

        /// <summary>
        /// Reserve5
        /// </summary>
        public string Reserve5 { get; private set; }

        /// <summary>
        /// Reserve6
        /// </summary>
        public string Reserve6 { get; private set; }

        /// <summary>
        /// Reserve7
        /// </summary>
        public string Reserve7 { get; private set; }

        /// <summary>
        /// Reserve8
        /// </summary>
        public string Reserve8 { get; private set; }

        #endregion Properties

        #region Setter

        /// <summary>
        /// setzt das Feld FehlerKennzeichen aus der Klasse CFeld
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            this.FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// setzt das Feld FehlerAnzahl aus der Klasse CFeld
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// setzt das Feld DatensatzId aus der Klasse CFeld
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld AktenzeichenKrankenkasse aus der Klasse CFeld
        /// </summary>
        private void SetAktenzeichenKrankenkasse(string name, int index)
        {
            this.AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld ArtBeitragsnachweis aus der Klasse CFeld
        /// </summary>
        private void SetArtBeitragsnachweis(string name, int index)
        {
            this.ArtBeitragsnachweis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld BbnrZahlstelle aus der Klasse CFeld
        /// </summary>
        private void SetBbnrZahlstelle(string name, int index)
        {
            this.BbnrZahlstelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld ZeitraumBeginn aus der Klasse CFeld
        /// </summary>
        private void SetZeitraumBeginn(string name, int index)
        {
            this.ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld ZeitraumEnde aus der Klasse CFeld
        /// </summary>
        private void SetZeitraumEnde(string name, int index)
        {
            this.ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag1000 aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag1000(string name, int index)
        {
            this.VorzKvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag1000 aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag1000(string name, int index)
        {
            this.KvBeitrag1000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag2000 aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag2000(string name, int index)
        {
            this.VorzKvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag2000 aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag2000(string name, int index)
        {
            this.KvBeitrag2000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag3000 aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag3000(string name, int index)
        {
            this.VorzKvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag3000 aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag3000(string name, int index)
        {
            this.KvBeitrag3000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzPvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetVorzPvBeitrag(string name, int index)
        {
            this.VorzPvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld PvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetPvBeitrag(string name, int index)
        {
            this.PvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzRvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetVorzRvBeitrag(string name, int index)
        {
            this.VorzRvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld RvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetRvBeitrag(string name, int index)
        {
            this.RvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen1 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen1(string name, int index)
        {
            this.Vorzeichen1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld ZusatzPflichtBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetZusatzPflichtBeitrag(string name, int index)
        {
            this.ZusatzPflichtBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzAvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetVorzAvBeitrag(string name, int index)
        {
            this.VorzAvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld AvBeitrag aus der Klasse CFeld
        /// </summary>
        private void SetAvBeitrag(string name, int index)
        {
            this.AvBeitrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzRvBeitrag0300 aus der Klasse CFeld
        /// </summary>
        private void SetVorzRvBeitrag0300(string name, int index)
        {
            this.VorzRvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld RvBeitrag0300 aus der Klasse CFeld
        /// </summary>
        private void SetRvBeitrag0300(string name, int index)
        {
            this.RvBeitrag0300 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzInsolvenzUmlage aus der Klasse CFeld
        /// </summary>
        private void SetVorzInsolvenzUmlage(string name, int index)
        {
            this.VorzInsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld InsolvenzUmlage aus der Klasse CFeld
        /// </summary>
        private void SetInsolvenzUmlage(string name, int index)
        {
            this.InsolvenzUmlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzAbBeitrag0020 aus der Klasse CFeld
        /// </summary>
        private void SetVorzAbBeitrag0020(string name, int index)
        {
            this.VorzAbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld AbBeitrag0020 aus der Klasse CFeld
        /// </summary>
        private void SetAbBeitrag0020(string name, int index)
        {
            this.AbBeitrag0020 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzU1Umlage aus der Klasse CFeld
        /// </summary>
        private void SetVorzU1Umlage(string name, int index)
        {
            this.VorzU1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld U1Umlage aus der Klasse CFeld
        /// </summary>
        private void SetU1Umlage(string name, int index)
        {
            this.U1Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzU2Umlage aus der Klasse CFeld
        /// </summary>
        private void SetVorzU2Umlage(string name, int index)
        {
            this.VorzU2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld U2Umlage aus der Klasse CFeld
        /// </summary>
        private void SetU2Umlage(string name, int index)
        {
            this.U2Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag6000 aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag6000(string name, int index)
        {
            this.VorzKvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag6000 aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag6000(string name, int index)
        {
            this.KvBeitrag6000 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzRvBeitrag0500 aus der Klasse CFeld
        /// </summary>
        private void SetVorzRvBeitrag0500(string name, int index)
        {
            this.VorzRvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld RvBeitrag0500 aus der Klasse CFeld
        /// </summary>
        private void SetRvBeitrag0500(string name, int index)
        {
            this.RvBeitrag0500 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen2 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen2(string name, int index)
        {
            this.Vorzeichen2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzZwischensumme aus der Klasse CFeld
        /// </summary>
        private void SetVorzZwischensumme(string name, int index)
        {
            this.VorzZwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Zwischensumme aus der Klasse CFeld
        /// </summary>
        private void SetZwischensumme(string name, int index)
        {
            this.Zwischensumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitragFreiwillig aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitragFreiwillig(string name, int index)
        {
            this.VorzKvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitragFreiwillig aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitragFreiwillig(string name, int index)
        {
            this.KvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzPvBeitragFreiwillig aus der Klasse CFeld
        /// </summary>
        private void SetVorzPvBeitragFreiwillig(string name, int index)
        {
            this.VorzPvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld PvBeitragFreiwillig aus der Klasse CFeld
        /// </summary>
        private void SetPvBeitragFreiwillig(string name, int index)
        {
            this.PvBeitragFreiwillig = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzAagErstattung aus der Klasse CFeld
        /// </summary>
        private void SetVorzAagErstattung(string name, int index)
        {
            this.VorzAagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld AagErstattung aus der Klasse CFeld
        /// </summary>
        private void SetAagErstattung(string name, int index)
        {
            this.AagErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen3 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen3(string name, int index)
        {
            this.Vorzeichen3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen4 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen4(string name, int index)
        {
            this.Vorzeichen4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen5 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen5(string name, int index)
        {
            this.Vorzeichen5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Vorzeichen6 aus der Klasse CFeld
        /// </summary>
        private void SetVorzeichen6(string name, int index)
        {
            this.Vorzeichen6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzSeemannAG aus der Klasse CFeld
        /// </summary>
        private void SetVorzSeemannAG(string name, int index)
        {
            this.VorzSeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld SeemannAG aus der Klasse CFeld
        /// </summary>
        private void SetSeemannAG(string name, int index)
        {
            this.SeemannAG = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzSeemannAN aus der Klasse CFeld
        /// </summary>
        private void SetVorzSeemannAN(string name, int index)
        {
            this.VorzSeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld SeemannAN aus der Klasse CFeld
        /// </summary>
        private void SetSeemannAN(string name, int index)
        {
            this.SeemannAN = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzSumme aus der Klasse CFeld
        /// </summary>
        private void SetVorzSumme(string name, int index)
        {
            this.VorzSumme = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Summe aus der Klasse CFeld
        /// </summary>
        private void SetSumme(string name, int index)
        {
            this.Summe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag1000OhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag1000OhneSoza(string name, int index)
        {
            this.VorzKvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag1000OhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag1000OhneSoza(string name, int index)
        {
            this.KvBeitrag1000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitrag3000OhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitrag3000OhneSoza(string name, int index)
        {
            this.VorzKvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitrag3000OhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitrag3000OhneSoza(string name, int index)
        {
            this.KvBeitrag3000OhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzKvBeitragFreiwilligOhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetVorzKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            this.VorzKvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld KvBeitragFreiwilligOhneSoza aus der Klasse CFeld
        /// </summary>
        private void SetKvBeitragFreiwilligOhneSoza(string name, int index)
        {
            this.KvBeitragFreiwilligOhneSoza = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld NameAg1 aus der Klasse CFeld
        /// </summary>
        private void SetNameAg1(string name, int index)
        {
            this.NameAg1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld NameAg2 aus der Klasse CFeld
        /// </summary>
        private void SetNameAg2(string name, int index)
        {
            this.NameAg2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld StrasseAg aus der Klasse CFeld
        /// </summary>
        private void SetStrasseAg(string name, int index)
        {
            this.StrasseAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Laenderkennzeichen aus der Klasse CFeld
        /// </summary>
        private void SetLaenderkennzeichen(string name, int index)
        {
            this.Laenderkennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld PlzAg aus der Klasse CFeld
        /// </summary>
        private void SetPlzAg(string name, int index)
        {
            this.PlzAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld OrtAg aus der Klasse CFeld
        /// </summary>
        private void SetOrtAg(string name, int index)
        {
            this.OrtAg = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Abrechnungstelle1 aus der Klasse CFeld
        /// </summary>
        private void SetAbrechnungstelle1(string name, int index)
        {
            this.Abrechnungstelle1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Abrechnungstelle2 aus der Klasse CFeld
        /// </summary>
        private void SetAbrechnungstelle2(string name, int index)
        {
            this.Abrechnungstelle2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Ordnungsmerkmal aus der Klasse CFeld
        /// </summary>
        private void SetOrdnungsmerkmal(string name, int index)
        {
            this.Ordnungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Verarbeitungsmerkmal aus der Klasse CFeld
        /// </summary>
        private void SetVerarbeitungsmerkmal(string name, int index)
        {
            this.Verarbeitungsmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld BeitragssatzAllgemein aus der Klasse CFeld
        /// </summary>
        private void SetBeitragssatzAllgemein(string name, int index)
        {
            this.BeitragssatzAllgemein = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld BeitragssatzErhoeht aus der Klasse CFeld
        /// </summary>
        private void SetBeitragssatzErhoeht(string name, int index)
        {
            this.BeitragssatzErhoeht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld BeitragssatzErmaessigt aus der Klasse CFeld
        /// </summary>
        private void SetBeitragssatzErmaessigt(string name, int index)
        {
            this.BeitragssatzErmaessigt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Rechtskreis aus der Klasse CFeld
        /// </summary>
        private void SetRechtskreis(string name, int index)
        {
            this.Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Umlage aus der Klasse CFeld
        /// </summary>
        private void SetUmlage(string name, int index)
        {
            this.Umlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld LfdNr aus der Klasse CFeld
        /// </summary>
        private void SetLfdNr(string name, int index)
        {
            this.LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Waehrung aus der Klasse CFeld
        /// </summary>
        private void SetWaehrung(string name, int index)
        {
            this.Waehrung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld VorzPauschSteuer aus der Klasse CFeld
        /// </summary>
        private void SetVorzPauschSteuer(string name, int index)
        {
            this.VorzPauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld PauschSteuer aus der Klasse CFeld
        /// </summary>
        private void SetPauschSteuer(string name, int index)
        {
            this.PauschSteuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Steuernummer aus der Klasse CFeld
        /// </summary>
        private void SetSteuernummer(string name, int index)
        {
            this.Steuernummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve1 aus der Klasse CFeld
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve2 aus der Klasse CFeld
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve3 aus der Klasse CFeld
        /// </summary>
        private void SetReserve3(string name, int index)
        {
            this.Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve4 aus der Klasse CFeld
        /// </summary>
        private void SetReserve4(string name, int index)
        {
            this.Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve5 aus der Klasse CFeld
        /// </summary>
        private void SetReserve5(string name, int index)
        {
            this.Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve6 aus der Klasse CFeld
        /// </summary>
        private void SetReserve6(string name, int index)
        {
            this.Reserve6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve7 aus der Klasse CFeld
        /// </summary>
        private void SetReserve7(string name, int index)
        {
            this.Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// setzt das Feld Reserve8 aus der Klasse CFeld
        /// </summary>
        private void SetReserve8(string name, int index)
        {
            this.Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Setter

        #region private Methoden

        /// <summary>
        /// The constructor calls this method last, after DbfeContainer has been determined.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            this.DBFE = new DBFE(dbfeZeile);
        }

        #endregion private Methoden
    }
}
