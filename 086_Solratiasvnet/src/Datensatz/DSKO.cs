using Solratia.svnet.Baustein;
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Der Datensatz Kommunikationsanmeldung SVNET
    /// </summary>
    public class DSKO : DatensatzGemeinsam
    {
        /// <summary>
        /// Der Baustein DBFE des DSKO
        /// </summary>
        public Baustein.DBFE DBFE;

        /// <summary>
        /// Das Fehlerkennzeichen
        /// </summary>
        public int FehlerKennzeichen { get; set; }

        /// <summary>
        /// Die Anzahl der Fehler
        /// </summary>
        public int FehlerAnzahl { get; set; }

        /// <summary>
        /// Die BBNR des Erstellers
        /// </summary>
        public string BbnrErsteller { get; set; }

        /// <summary>
        /// Die ID des Produkts (z.B. EDV-EASY)
        /// </summary>
        public string ProduktId { get; set; }

        /// <summary>
        /// Mit welcher Modifikation wurde das Produkt geliefert
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// Der Name 1 des Datenübergebers (Absender) 
        /// </summary>
        public string Name1Absender { get; set; }

        /// <summary>
        /// Der Name 2 des Datenübergebers (Absender) 
        /// </summary>
        public string Name2Absender { get; set; }

        /// <summary>
        /// Der Name 3 des Datenübergebers (Absender) 
        /// </summary>
        public string Name3Absender { get; set; }

        /// <summary>
        /// Postleitzahl des Datenübergebers
        /// </summary>
        public string PlzBetrieb { get; set; }

        /// <summary>
        /// Ort des Datenübergebers
        /// </summary>
        public string OrtBetrieb { get; set; }

        /// <summary>
        /// Straße des Datenübergebers
        /// </summary>
        public string StrasseBetrieb { get; set; }

        /// <summary>
        /// Hausummer des Datenübergebers
        /// </summary>
        public string HausNrBetrieb { get; set; }
        
        /// <summary>
        /// Anrede des Datenübergeber-Ansprechpartners
        /// </summary>
        public string AnredeAnsprechPartner { get; set; }

        /// <summary>
        /// Name des Datenübergeber-Ansprechpartners
        /// </summary>
        public string NameAnsprechPartner { get; set; }

        /// <summary>
        /// Telefon des Datenübergeber-Ansprechpartners
        /// </summary>
        public string TelefonAnsprechPartner { get; set; }

        /// <summary>
        /// Fax des Datenübergeber-Ansprechpartners
        /// </summary>
        public string FaxAnsprechPartner { get; set; }

        /// <summary>
        /// Email des Datenübergeber-Ansprechpartners
        /// </summary>
        public string EmailAnsprechPartner { get; set; }

        /// <summary>
        /// Quittungsart
        /// </summary>
        public string VerarbBestaetigung { get; set; }

        /// <summary>
        /// Rückweisung bei Fehlern
        /// </summary>
        public string KennzFehlrueck { get; set; }

        /// <summary>
        /// Reserve (3)
        /// </summary>
        public string Reserve3 { get; set; }


        /// <summary>
        /// Der Konstruktor 
        /// </summary>
        public DSKO()
        {
            // The parameterless constructor sets only the record type and highest version. Zeile
            // and DBFE stay unassigned until a caller fills the properties for ToString.
            InitDatensatz();
        }

        /// <summary>
        /// Der Konstruktor zum erstellen aus einer Zeichenkette 
        /// </summary>
        /// <param name="zeile">
        /// Zu verarbeitende Satz als Zeichenkette 
        /// </param>
        public DSKO(string zeile) : base()
        {
            // InitDatensatz runs before the empty-line check so that SatzTyp is already DSKO when
            // the error message below names the record type.
            InitDatensatz();

            // Null and empty lines are rejected. A non-empty line shorter than the last field end
            // is left to AssertMinSatzLaenge.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }

            Zeile = zeile;
            // The version has to be read from positions 40 to 41 before the field table is built,
            // because SetFelder picks its layout for positions 411 to 412 from this value.
            this.VersionsNr = GetVersionsNr(zeile, 40, 41);

            Feld.CFeld felder = this.SetFelder(this.VersionsNr);

            // The end of the last field added is taken as the minimum line length. This holds only
            // while fields are added in ascending position order and the last one ends at 415,
            // matching MinSatzLaenge. Appending a field out of order would shorten or lengthen the
            // required line.
            AssertMinSatzLaenge(felder.Felder[felder.Felder.Count - 1].StelleBis);

            // CFeldHelper must be assigned before the setter loop, because every Set... method
            // reads its value through CFeldHelper.
            this.CFeldHelper = felder;
            foreach (Feld.CFeld.Feld feld in felder.Felder)
            {
                // Each setter receives the field name and 0 as its index, matching the 0 passed to
                // the CFeld constructor in SetFelder. The setters run in table order, so a later
                // field overwrites any property an earlier one set.
                feld.Setter(feld.Name, 0);
            }

            // der Dynamische Teil des Datensatzes (falls vorhanden)
            if (zeile.Length > this.MinSatzLaenge)
            {
                // This runs only when characters follow the fixed part. For a line of exactly 415
                // characters, DbfeContainer keeps whatever value it already had. Zeile was
                // assigned from zeile above, so both hold the same text here.
                this.DbfeContainer = Zeile.Substring(this.MinSatzLaenge);
            }
            // SetDBFE is called whether or not a dynamic part was found, so after this constructor
            // DBFE is always a new instance.
            this.SetDBFE(this.DbfeContainer);
        }


        /// <summary>
        /// Stellt den Datensatz als eine Zeichenkette mit dem Inhalt des gesetzten „VersNr“ dar 
        /// </summary>
        public string ToString(string versionsNr)
        {
            // BELEGE den Datensatz mit den Inhalten
            InitDatensatz();
            // Kennung and VersionsNr are set before SetFelder because each field captures its
            // value when it is constructed (getter: this.Kennung and so on). A property
            // assigned after SetFelder returns would not appear in the output.
            this.Kennung = GetSatzTyp(this.SatzTyp);
            this.VersionsNr = versionsNr;

            // SetFelder builds its CFeld over Zeile, which is null when the instance came from the
            // parameterless constructor. Only the captured field values are used for output here.
            Feld.CFeld felder = this.SetFelder(versionsNr);

            StringBuilder puffer = new StringBuilder(String.Empty);

            foreach (Feld.CFeld.Feld f in felder.Felder)
            {
                // The output is the concatenation of every field in table order, formatted by
                // GetFieldValue. Field order in SetFelder therefore fixes the character layout of
                // the line.
                puffer.Append(felder.GetFieldValue(f.Name, f.FieldValue));
            }
            // For an instance built with the parameterless constructor, DBFE is never assigned, so
            // nothing is appended and the result ends at the fixed part.
            puffer.Append(DBFE?.ToString());

            // gebe den Datensatz zurück
            return puffer.ToString();
        }

        #region private


        /// <summary>
        /// Setzt die einzelnen Felder des Datensatz Inhalt
        /// </summary>
        /// <param name="versionsNr">die zu verwendende Versionsnummer</param>
        /// <returns>die geladenen Felder als Baustein</returns>
        private Feld.CFeld SetFelder(string versionsNr)
        {
            // This is the end position of the last fixed field (RESERVE3 ends at 415). The
            // constructor treats every character past it as the dynamic DBFE part, so this value
            // must move together with the field table.
            this.MinSatzLaenge = 415;
            // Field positions below are 1-based and inclusive, so each length equals end minus
            // start plus one. For example, 10 to 24 gives 15 characters.
            Feld.CFeld felder = new Feld.CFeld(Zeile, 0);

            #region Verfahrensdaten

            // Kennung
            felder.Add(new Feld.CFeld.Feld(
                stelleVon: 1, // 1
                stelleBis: 4, // 4
                anzahlZeichen: 4,
                datenTyp: Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                artTyp: Feld.CFeld.Feld.ArtTyp.Mussangabe,
                name: "KE",
                setter: SetKennung,
                getter: this.Kennung,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // Verfahrensmerkmal
            felder.Add(new Feld.CFeld.Feld(5, 9, 5,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "VFMM",
                 SetVerfahrensmerkmal,
                this.Verfahrensmerkmal,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // BBNR Absender
            felder.Add(new Feld.CFeld.Feld(10, 24, 15,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB",
                SetBbnrAbsender,
                this.BbnrAbsender,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // BBNR Empfaenger
            felder.Add(new Feld.CFeld.Feld(25, 39, 15,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNREP",
                SetBbnrEmpfaenger,
                this.BbnrEmpfaenger,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // VersNr
            felder.Add(new Feld.CFeld.Feld(stelleVon: 40,
                stelleBis: 41,
                anzahlZeichen: 2,
                datenTyp: Feld.CFeld.Feld.DatenTyp.Numerisch,
                artTyp: Feld.CFeld.Feld.ArtTyp.Mussangabe,
                name: "VERNR",
                setter: SetVersionsNr,
                getter: this.VersionsNr,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            #endregion

            // ED
            felder.Add(new Feld.CFeld.Feld(42, 61, 20,
                Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "ED",
                SetDatumErstellung,
                this.ErstellDatum,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // FEHT und FEAN
            felder.Add(new Feld.CFeld.Feld(62, 62, 1,
                Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "FEKZ",
                SetFehlerKennzeichen, this.FehlerKennzeichen,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // FEKZ and FEAN each occupy a single numeric position, 62 and 63, so each can carry
            // only one digit.
            felder.Add(new Feld.CFeld.Feld(63, 63, 1,
                Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "FEAN",
                SetFehlerAnzahl, this.FehlerAnzahl,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // BBNR
            felder.Add(new Feld.CFeld.Feld(64, 78, 15,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRER",
                SetBbnrErsteller,
                this.BbnrErsteller,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // PROD-ID
            felder.Add(new Feld.CFeld.Feld(79, 85, 7,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "PROD-ID",
                SetProduktId, this.ProduktId,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // MOD-ID
            felder.Add(new Feld.CFeld.Feld(86, 93, 8,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "MOD-ID",
                SetModifikationsId, this.ModifikationsId,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // NAME1
            felder.Add(new Feld.CFeld.Feld(94, 123, 30,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "NAME1",
                SetName1Absender,
                this.Name1Absender,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // NAME2
            felder.Add(new Feld.CFeld.Feld(124, 153, 30,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                "NAME2",
                SetName2Absender,
                this.Name2Absender,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // NAME3
            felder.Add(new Feld.CFeld.Feld(154, 183, 30,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                "NAME3",
                SetName3Absender,
                this.Name3Absender,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // PLZ
            felder.Add(new Feld.CFeld.Feld(184, 193, 10,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "PLZ",
                SetPlzBetrieb,
                this.PlzBetrieb,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // ORT
            felder.Add(new Feld.CFeld.Feld(194, 227, 34,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "ORT",
                SetOrtBetrieb,
                this.OrtBetrieb,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // STR
            felder.Add(new Feld.CFeld.Feld(228, 260, 33,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                "STR",
                SetStrasseBetrieb,
                this.StrasseBetrieb,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // NR
            felder.Add(new Feld.CFeld.Feld(261, 269, 9,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                "NR",
                SetHausNrBetrieb,
                this.HausNrBetrieb,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // ANR-AP
            felder.Add(new Feld.CFeld.Feld(270, 270, 1,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "ANR-AP",
                SetAnredeAnsprechPartner,
                 AnredeAnsprechPartner,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // NAME-AP
            felder.Add(new Feld.CFeld.Feld(271, 300, 30,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "NAME-AP",
                SetNameAnsprechPartner,
                this.NameAnsprechPartner,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // TEL-AP
            felder.Add(new Feld.CFeld.Feld(301, 320, 20,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "TEL-AP",
                SetTelefonAnsprechPartner,
                this.TelefonAnsprechPartner,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // FAX-AP
            felder.Add(new Feld.CFeld.Feld(321, 340, 20,
                Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe,
                "FAX-AP",
                SetFaxAnsprechPartner,
                this.FaxAnsprechPartner,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // EMAIL-AP
            felder.Add(new Feld.CFeld.Feld(341, 410, 70
                , Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe,
                "EMAIL-AP",
                SetEmailAnsprechPartner,
                this.EmailAnsprechPartner,
                Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

            // Only the exact version "04" takes this branch; null and every other version use the
            // else branch. Both branches cover the same positions 411 to 415, so the record length
            // stays 415 either way. Here the fields are named RESERVE1 and RESERVE2 and are read
            // through SetReserve1 and SetReserve2. Those setters still fill VerarbBestaetigung and
            // KennzFehlrueck, and those same properties are written back, so reading and writing
            // round-trip to the same members as in the else branch.
            if (versionsNr != null && versionsNr == "04")
            {
                felder.Add(new Feld.CFeld.Feld(411, 411, 1,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE1",
                    SetReserve1,
                    this.VerarbBestaetigung,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                felder.Add(new Feld.CFeld.Feld(412, 412, 1,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE2",
                    SetReserve2,
                    this.KennzFehlrueck,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                felder.Add(new Feld.CFeld.Feld(413, 415, 3,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE3",
                    SetReserve3,
                    this.Reserve3,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // VERBEST
                felder.Add(new Feld.CFeld.Feld(411, 411, 1,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "VERBEST",
                    SetVerarbBestaetigung,
                    this.VerarbBestaetigung,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                // FERUECK
                felder.Add(new Feld.CFeld.Feld(412, 412, 1,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "FERUECK",
                    SetKennzFehlrueck,
                    this.KennzFehlrueck,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

                // RESERVE3
                felder.Add(new Feld.CFeld.Feld(413, 415, 3,
                    Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                    Feld.CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE3",
                    SetReserve3,
                    this.Reserve3,
                    Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            return felder;
        }

        /// <summary>
        /// Die Initialisierung für alle zu verarbeitenden Werte
        /// </summary>
        private void InitDatensatz()
        {
            // These two values are set again by every constructor and by ToString, so the record
            // type and highest version cannot drift from DSKO and "04".
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSKO;
            // This is the highest version this record declares, and it is the same value that
            // selects the RESERVE1 and RESERVE2 layout in SetFelder.
            this.MaxVersionNr = "04";
        }
        

        /// <summary>
        /// Setzt das DBFE innerhalb der Zeile
        /// </summary>
        /// <param name="dbfeZeile">
        /// Der DBFE für den SATZ
        /// </param>
        private void SetDBFE(string dbfeZeile)
        {
            // A new DBFE is created from the given text each time this is called, replacing any
            // previous one, even when the text is null or empty.
            this.DBFE = new Baustein.DBFE(dbfeZeile);
        }


        /// <summary>
        /// Setzt die Fehlerkennzeichen wenn die Meldung nicht fehlerfrei erstellt wurde     
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // The value is parsed as an integer through CFeldHelper, unlike the string fields
            // below, because FEKZ is declared numeric.
            this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
        }
        /// <summary>
        /// Setzt die Anzahl der Fehler    
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // FehlerAnzahl is parsed as an integer in the same way as FehlerKennzeichen.
            this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
        }
        /// <summary>
        /// Die BBNR des Erstellers      
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetBbnrErsteller(string name, int index)
        {
            this.BbnrErsteller = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Die ID des Produkts (z.B. EDV-EASY)        
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetProduktId(string name, int index)
        {
            this.ProduktId = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Mit welcher Modifikation wurde das Produkt geliefert       
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Der Name 1 des Datenübergebers (Absender).
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetName1Absender(string name, int index)
        {
            this.Name1Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Der Name 2 des Datenübergebers (Absender) 
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetName2Absender(string name, int index)
        {
            this.Name2Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Der Name 3 des Datenübergebers (Absender)        
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetName3Absender(string name, int index)
        {
            this.Name3Absender = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Postleitzahl des Datenübergebers      
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetPlzBetrieb(string name, int index)
        {
            this.PlzBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ort des Datenübergebers
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetOrtBetrieb(string name, int index)
        {
            this.OrtBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Straße des Datenübergebers
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetStrasseBetrieb(string name, int index)
        {
            this.StrasseBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Hausummer des Datenübergebers     
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetHausNrBetrieb(string name, int index)
        {
            this.HausNrBetrieb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Anrede des Datenübergeber-Ansprechpartners        
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetAnredeAnsprechPartner(string name, int index)
        {
            this.AnredeAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Name des Datenübergeber-Ansprechpartners       
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetNameAnsprechPartner(string name, int index)
        {
            this.NameAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Telefon des Datenübergeber-Ansprechpartners         
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetTelefonAnsprechPartner(string name, int index)
        {
            this.TelefonAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Fax des Datenübergeber-Ansprechpartners         
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetFaxAnsprechPartner(string name, int index)
        {
            this.FaxAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Email des Datenübergeber-Ansprechpartners       
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetEmailAnsprechPartner(string name, int index)
        {
            this.EmailAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Quittungsart      
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetReserve1(string name, int index)
        {
            // This setter is reached only through the "04" layout. It fills VerarbBestaetigung,
            // the same property that SetVerarbBestaetigung fills in the other layout.
            this.VerarbBestaetigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Die Quittungsart      
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetVerarbBestaetigung(string name, int index)
        {
            // This setter is reached only when the version is not "04".
            this.VerarbBestaetigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Reserve (2)
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetReserve2(string name, int index)
        {
            // This setter is reached only through the "04" layout. It fills KennzFehlrueck, the
            // same property that SetKennzFehlrueck fills in the other layout.
            this.KennzFehlrueck = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt die Rückweisung bei Fehler      
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetKennzFehlrueck(string name, int index)
        {
            // This setter is reached only when the version is not "04".
            this.KennzFehlrueck = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reserve (3)       
        /// <para>
        ///     WICHTIG: Diese Methode wird dynamischs über das <see cref="CSatzBeschreibung"/>-Objekt per Reflection aufgerufen, und darf weder umbenannt, noch verschoben, noch abgeändert werden!
        /// </para>
        /// </summary>
        /// <param name="name">Der Feldname</param>
        /// <param name="index">Stelle von bis</param>
        private void SetReserve3(string name, int index)
        {
            // This setter is shared by both layouts, since RESERVE3 occupies positions 413 to 415
            // in each.
            this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
    }
}
