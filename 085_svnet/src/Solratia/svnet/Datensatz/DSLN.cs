using System;
using System.Collections.Generic;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using static Solratia.svnet.Feld.CFeld.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Beschreibt den DSLN (LÖRAT Neue Version)
    /// </summary>
    public class DSLN : DatensatzGemeinsam
    {
        #region PROPERTIES

        /// <summary>
        /// Das Fehlerkennzeichen Stelle 87 | 1 | Ziffernfolge 0 – n
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        /// <summary>
        /// Die Fehleranzahl Stelle 88 | 1 | Ziffernfolge 0 – n
        /// </summary>
        public int FehlerAnzahl { get; private set; }

        /// <summary>
        /// Die Nebenversionsnummer Stelle 42 - 43
        /// </summary>
        public string NebenVersionsNr { get; private set; }

        /// <summary>
        /// Die Kernversionsnummer
        /// </summary>
        public string VersionKernPr { get; private set; }

        /// <summary>
        /// Interne Daten der Krankenkasse
        /// </summary>
        public string Intern { get; set; }

        /// <summary>
        /// Besteht ein RTV? wird in Stelle 86 abgelegt.
        /// </summary>
        public bool HasDBFU { get; private set; }

        /// <summary>
        /// Reserve Stelle 89 - 188
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Die Produkt-ID Stelle 189 – 195
        /// </summary>
        public string ProduktId { get; private set; }

        /// <summary>
        /// Die Modifikations-ID Stelle 196 - 203
        /// </summary>
        public string ModifikationsId { get; private set; }

        /// <summary>
        /// Die Datensätze-ID Stelle 204 – 235
        /// </summary>
        public string DatensatzId { get; private set; }

        /// <summary>
        /// Die Vorgangs-ID Stelle 236 - 267
        /// </summary>
        public string VorgangsId { get; private set; }

        /// <summary>
        /// Die Kennzeichen Stornierung/Stornobuchung Stelle 268
        /// </summary>
        ///  |Kennzahl   | Bedeutung               | Regelung  | Bausteinversion
        ///  | 0         | positive Buchung        | KK/ UV    | 0,1
        ///  | 1         | Storno-/ Negativbuchung | KK/ UV    | 0,1
        ///  | D         | Datenlieferung          | Aktualis. | 1
        /// </summary>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Reserve Stelle 269–300
        /// </summary>
        public string Reserve2 { get; private set; }

        /// <summary>
        /// Übermittlungskennung Stelle 301
        /// </summary>
        /// <para>1  Datenträger </para>
        public string Uebermittlung { get; set; }

        /// <summary>
        /// Reserve Stelle 302 – 401
        /// </summary>
        public string Reserve3 { get; private set; }

        /// <summary>
        /// Eindeutige Nummer UV-Träger (BuBus Nr) 402 – 416
        /// </summary>
        public string BbnrUvTraeger { get; private set; }

        /// <summary>
        /// Eindeutige Mitgliedsnummer der KK beim UV-Träger Stelle | 417 – 436
        /// </summary>
        public string MitgliedsNr { get; private set; }

        /// <summary>
        /// Die PIN Stelle 437 - 441
        /// </summary>
        public string Pin { get; private set; }

        /// <summary>
        /// Die laufende Nummer pro Zugang - Jahr Stelle 442 - 444
        /// </summary>;
        public string LfdNr { get; private set; }

        /// <summary>
        /// Die Meldejahr Stelle 445 – 448
        /// </summary>
        public string MeldeJahr { get; private set; }

        /// <summary>
        /// Die Betriebsnummer LOHNBETRIEB Stelle 449 - 463
        /// </summary>
        public string BbnrLohnBetrieb { get; private set; }

        /// <summary>
        /// Existiert ein DBAP das zu bewerten ist? Werte 0 | 1
        /// </summary>
        public bool HasDBAP { get; private set; }

        /// <summary>
        /// Die Betriebsnummer ABRECHNUNGST Stelle 464 - 478
        /// </summary>
        public string BbnrAbrechnungsStelle { get; private set; }

        /// <summary>
        /// Der Meldegrund Stelle 480 -483
        /// </summary>
        public string Meldegrund { get; private set; }

        /// <summary>
        /// Der UV-Beitragsgrundlage Stelle 484 – 486
        /// </summary>
        public string UvBeitragsgrundlage { get; private set; }

        /// <summary>
        /// Gesamtanzahl der enthaltenden Versicherten Stelle 487 - 492
        /// </summary>
        public string AnzahlVersicherte { get; private set; }

        /// <summary>
        /// Die Anzahl aller möglichen UV-Daten (ANUV) Stelle 493 - 494
        /// </summary>
        public int AnzahlUv { get; private set; }

        /// <summary>
        /// Die vorhandenen UV Daten
        /// </summary>
        public List<UVDSLNGTST> UvDaten;

        /// <summary>
        /// Der DBFE Baustein
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Die Länge der insgesamt enthaltenen uv Daten
        /// </summary>
        public int LaengeUv { get; private set; }

        /// <summary>
        /// Der RTB (Frei Uv) Baustein
        /// </summary>
        public DBFU DBFU;

        /// <summary>
        /// Der DBAP Baustein
        /// </summary>
        public DBAP DBAP;

        #endregion

        #region METHODS

        /// <summary>
        /// Konstruktor der DSLN Klasse
        /// </summary>
        /// <param name="zeile">Der einzulesende Datensatz</param>
        public DSLN(string zeile) : base()
        {
            // The record type is set before any check, because both error messages read it through
            // GetSatzTyp.
            SatzTyp = CDatensatz.DatenSatzTyp.DSLN;
            MaxVersionNr = "01";
            // Null and empty input are both rejected here, before the length check, so a null line
            // never reaches the Length access below.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }
            
            // Assign minimum length
            MinSatzLaenge = 494;

            // Init collections
            UvDaten = new List<UVDSLNGTST>();

            // A line shorter than the fixed part (494 characters) is rejected. Longer lines are
            // allowed, because the UV entries and the optional DBAP, DBFU and DBFE blocks follow
            // position 494.
            if (zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
            }
            Zeile = zeile;

            #region Felder

            CFeld felderLns = new CFeld(Zeile, 0);
            // 1-4 (4)
            felderLns.Add(new CFeld.Feld(1, 4, 4, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KE", SetKennung));
            // 5 - 9 (5)
            felderLns.Add(new CFeld.Feld(5, 9, 5, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal));
            // 10 - 24 (15)
            felderLns.Add(new CFeld.Feld(10, 24, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
            // 25 - 39 (15)
            felderLns.Add(new CFeld.Feld(25, 39, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
            // 40 - 41 (2)
            felderLns.Add(new CFeld.Feld(40, 41, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "VERNR", SetVersionsNr));
            // The helper is assigned before the version field's setter runs, because the setters
            // read their values through CFeldHelper. The version number is read once here, with
            // index 0, before the remaining fields are added to the list.
            CFeldHelper = felderLns;
            // temp stern zum initialsieren
            felderLns.Felder[felderLns.Felder.Count - 1].Setter?.Invoke("VERNR", 0); 
            // 42 - 43 (2)
            felderLns.Add(new CFeld.Feld(42, 43, 2, DatenTyp.Numerisch, ArtTyp.Pflichtangabe, "NEVERNR", SetNebenVersionsNr));
            // 44 - 45 (2)
            felderLns.Add(new CFeld.Feld(44, 45, 2, DatenTyp.Numerisch, ArtTyp.Pflichtangabe, "VERNRDSLN", SetVersionKernPr));
            // 46 - 65 (20)
            felderLns.Add(new CFeld.Feld(46, 65, 20, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ED", SetDatumErstellung));
            // 66 - 85 (20)
            felderLns.Add(new CFeld.Feld(66, 85, 20, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "INTERN", SetIntern));
            // 86 - 86 (1)
            felderLns.Add(new CFeld.Feld(86, 86, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMFU", SetHasDBFU, BausteinGemeinsam.BauSteinTyp.DBFU));
            // 87 - 87 (1)
            felderLns.Add(new CFeld.Feld(87, 87, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen));
            // 88 - 88 (1)
            felderLns.Add(new CFeld.Feld(88, 88, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl));
            // 89 - 188 (100)
            felderLns.Add(new CFeld.Feld(89, 188, 100, DatenTyp.AlphaNumerisch, ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1));
            // 189 - 195 (7)
            felderLns.Add(new CFeld.Feld(189, 195, 7, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId));
            // 196 - 203 (8)
            felderLns.Add(new CFeld.Feld(196, 203, 8, DatenTyp.AlphaNumerisch, ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId));
            // 204 - 235 (32)
            felderLns.Add(new CFeld.Feld(204, 235, 32, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "DATENSATZ-ID", SetDatensatzId));
            // 236 - 267 (32)
            felderLns.Add(new CFeld.Feld(236, 267, 32, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "VO-ID", SetVorgangsId));
            // 268 - 268 (1)
            felderLns.Add(new CFeld.Feld(268, 268, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "KENNZST", SetStornierung));
            // 269 - 300 (32)
            felderLns.Add(new CFeld.Feld(269, 300, 32, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
            // 301 - 301 (1)
            felderLns.Add(new CFeld.Feld(301, 301, 1, DatenTyp.Numerisch, ArtTyp.Mussangabe, "MMUEB", SetUebermittlung));
            // 302 - 401 (100)
            felderLns.Add(new CFeld.Feld(302, 401, 100, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
            // 402 - 416 (15)
            felderLns.Add(new CFeld.Feld(402, 416, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRUV", SetBbnrUvTraeger));
            // 417 - 436 (20)
            felderLns.Add(new CFeld.Feld(417, 436, 20, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MNR", SetMitgliedsNr));
            // 437 - 441 (5)
            felderLns.Add(new CFeld.Feld(437, 441, 5, DatenTyp.Numerisch, ArtTyp.Mussangabe, "PIN", SetPin));
            // 442 - 444 (3)
            felderLns.Add(new CFeld.Feld(442, 444, 3, DatenTyp.Numerisch, ArtTyp.Mussangabe, "LFDNR", SetLfdNr));
            // 445 - 448 (4)
            felderLns.Add(new CFeld.Feld(445, 448, 4, DatenTyp.Numerisch, ArtTyp.Mussangabe, "JAHR", SetMeldeJahr));
            // 449 - 463 (15)
            felderLns.Add(new CFeld.Feld(449, 463, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRLB", SetBbnrLohnBetrieb));
            // 464 - 478 (15)
            felderLns.Add(new CFeld.Feld(464, 478, 15, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "BBNRAS", SetBbnrAbrechnungsStelle));
            // 479 - 479 (1)
            felderLns.Add(new CFeld.Feld(479, 479, 1, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MMDBAP", SetHasDBAP, BausteinGemeinsam.BauSteinTyp.DBAP));
            // 480 - 483 (4)
            felderLns.Add(new CFeld.Feld(480, 483, 4, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "MDGRUND", SetMeldegrund));
            // 484 - 486 (3)
            felderLns.Add(new CFeld.Feld(484, 486, 3, DatenTyp.AlphaNumerisch, ArtTyp.Mussangabe, "UVGRUND", SetUvBeitragsgrundlage));
            // 487 - 492 (6)
            felderLns.Add(new CFeld.Feld(487, 492, 6, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ANZVERS", SetAnzahlVersicherte));
            // 493 - 494 (2)
            felderLns.Add(new CFeld.Feld(493, 494, 2, DatenTyp.Numerisch, ArtTyp.Mussangabe, "ANUV", SetAnzahlUv));

            // This is a consistency check of the field table. The end position of the last field
            // (ANUV, 494) must equal MinSatzLaenge. If a field is added, removed or resized
            // without updating MinSatzLaenge, construction fails here instead of reading shifted
            // values.
            if (MinSatzLaenge != felderLns.Felder[felderLns.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, felderLns.Felder[felderLns.Felder.Count - 1].StelleBis));
            }
            // CFeldHelper is assigned again now that the list is complete. It is the same object
            // assigned above.
            CFeldHelper = felderLns;
            // setze alle Felder
            foreach (CFeld.Feld feld in felderLns.Felder)
            {
                // The setters run in list order, so the version field's setter runs a second time
                // here. This loop sets HasDBFU (position 86), HasDBAP (position 479) and AnzahlUv
                // (positions 493 to 494). All of them must be set before the code below, which
                // decides from them how the rest of the line is read.
                feld.Setter?.Invoke(feld.Name, 0);
            }
            #endregion

            // UV setzten
            Int32 tmplength = 0;
            // AnzahlUv comes from a two-digit field, so at most 99 entries are read. A value of 0
            // reads no entries and leaves LaengeUv at 0.
            for (Int32 index = 0; index < AnzahlUv; index++)
            {
                UVDSLNGTST uv = new UVDSLNGTST(Zeile, MinSatzLaenge + tmplength, index);
                UvDaten.Add(uv);
                // LaengeUv is the total length of all UV entries, and the optional blocks start
                // after it. For example, two entries of 100 characters each give LaengeUv = 200,
                // so the next block starts at offset 494 + 200 = 694.
                LaengeUv = LaengeUv + uv.Laenge;
            }

            // The optional blocks are only looked for when characters remain after the fixed part
            // and the UV entries. Otherwise DbfeContainer keeps whatever value it already has, and
            // SetDBFE below still runs with it.
            if (zeile.Length > MinSatzLaenge + LaengeUv)
            {
                // DBAP & DBFU

                if (HasDBAP)
                {
                    // setze DBAP
                    DBAP = new DBAP(Zeile, MinSatzLaenge + LaengeUv + tmplength);
                    // The flag from position 479 is replaced by whether the block's identifier
                    // actually matched. Afterwards HasDBAP is true only when a DBAP block was
                    // found at this offset.
                    HasDBAP = DBAP.KennungKorrekt;
                    // DBAP comes before DBFU. Its length moves the offset, so the DBFU block is
                    // read directly after the DBAP block, and directly after the UV entries when
                    // there is no DBAP block.
                    tmplength += DBAP.Laenge;
                }

                // HasDBFU comes from position 86 and is handled the same way: read only when
                // flagged, then replaced by whether the identifier matched.
                if (HasDBFU)
                {
                    // setze DBFU
                    DBFU = new DBFU(Zeile, MinSatzLaenge + LaengeUv + tmplength);
                    HasDBFU = DBFU.KennungKorrekt;
                    // The DBFU block takes up its own length plus LaengeFu. Both are added so that
                    // any text after it starts at the right offset.
                    tmplength += DBFU.Laenge + DBFU.LaengeFu;
                }

                // ggf. im secret-Teil text
                if (Zeile.Length >= (MinSatzLaenge + LaengeUv + tmplength))
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + LaengeUv + tmplength);
                }
            }
            // This runs on every path, so DBFE is always created, even when no characters followed
            // the fixed part.
            SetDBFE(DbfeContainer);
        }

        #region SPECIAL SETTER

        /// <summary>
        /// Setter für das DBFE
        /// </summary>
        /// <param name="dbfeZeile">Der DBFE String</param>
        private void SetDBFE(string dbfeZeile)
        {
            // Each call replaces the DBFE instance with one built from the given text.
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Setter für NebenVersionsNr (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetNebenVersionsNr(string name, Int32 index)
        {
            // The value is stored as the text read from positions 42 to 43, not converted to a
            // number.
            NebenVersionsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für VersionKernPr (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetVersionKernPr(string name, Int32 index)
        {
            VersionKernPr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für HasDBFU (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetHasDBFU(string name, Int32 index)
        {
            // The one-character flag at position 86 is read as a bool. It only records the
            // announcement; the constructor later overwrites it with the result of the identifier
            // check.
            HasDBFU = CFeldHelper.GetFieldValueToBool(name, index);
        }
        /// <summary>
        /// Setter für Intern (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetIntern(string name, Int32 index)
        {
            Intern = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für FehlerKennzeichen (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetFehlerKennzeichen(string name, Int32 index)
        {
            // This is read as an int from a single digit, so the range is 0 to 9.
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setter für FehlerAnzahl (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetFehlerAnzahl(string name, Int32 index)
        {
            // This is read as an int from a single digit, so the range is 0 to 9.
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setter für Reserve1 (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetReserve1(string name, Int32 index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für ProduktId (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetProduktId(string name, Int32 index)
        {
            ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für ModifikationsId (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetModifikationsId(string name, Int32 index)
        {
            ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für DatensatzId (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetDatensatzId(string name, Int32 index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für VorgangsId (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetVorgangsId(string name, Int32 index)
        {
            VorgangsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Stornierung (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetStornierung(string name, Int32 index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Reserve2 (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetReserve2(string name, Int32 index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Uebermittlung (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetUebermittlung(string name, Int32 index)
        {
            Uebermittlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Reserve3 (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetReserve3(string name, Int32 index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für BbnrUvTraeger (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetBbnrUvTraeger(string name, Int32 index)
        {
            BbnrUvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für MitgliedsNr (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetMitgliedsNr(string name, Int32 index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Pin (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetPin(string name, Int32 index)
        {
            // The PIN is kept as a string even though the field is numeric, so any leading zeros
            // stay as read.
            Pin = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für LfdNr (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetLfdNr(string name, Int32 index)
        {
            // This is kept as a three-character string, so any leading zeros stay as read.
            LfdNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für JAHR (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetMeldeJahr(string name, Int32 index)
        {
            MeldeJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für BbnrLohnBetrieb (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetBbnrLohnBetrieb(string name, Int32 index)
        {
            BbnrLohnBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für HasDBAP (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetHasDBAP(string name, Int32 index)
        {
            // The one-character flag at position 479 is read as a bool. It decides whether a DBAP
            // block is looked for after the UV entries.
            HasDBAP = CFeldHelper.GetFieldValueToBool(name, index);
        }

        /// <summary>
        /// Setter für BbnrAbrechnungsStelle (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetBbnrAbrechnungsStelle(string name, Int32 index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für Meldegrund (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetMeldegrund(string name, Int32 index)
        {
            Meldegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für UvBeitragsgrundlage (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetUvBeitragsgrundlage(string name, Int32 index)
        {
            UvBeitragsgrundlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für AnzahlVersicherte (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetAnzahlVersicherte(string name, Int32 index)
        {
            // The six-digit count is kept as a string. No numeric value is derived from it, and it
            // is not compared with AnzahlUv.
            AnzahlVersicherte = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setter für AnzahlUv (#551)
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Der Index</param>
        private void SetAnzahlUv(string name, Int32 index)
        {
            // This is read as an int because it controls how many UV entries the constructor
            // reads. Two digits limit it to 0 to 99.
            AnzahlUv = CFeldHelper.GetFieldValueToInt(name, index);
        }

        #endregion  
        #endregion
    }
}
