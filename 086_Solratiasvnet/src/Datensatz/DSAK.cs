using System;
using System.Text;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Datensatz "AK"
    /// </summary>
    public class DSAK : DatensatzGemeinsam
    {
        #region Properties im/extern

        /// <summary>Fehlerkennzeichen
        /// 0 .. Datensatz wird abgewiesen 
        /// 1 .. Datensatz wird noch geprüft 
        /// 2 .. Datensatz ist fehlerfrei 
        /// </summary>
        public int FehlerKennzeichen { get; set; }
        /// <summary>
        /// Anzahl der Fehler im gesamten Lauf 
        /// </summary>
        public int FehlerAnzahl { get; set; }
        /// <summary>
        /// für NICHT !!! angelegte bzw. noch zu prüfende VFG 
        /// Verarbeitungsmerkmal S... Storno-Verarbeitung 
        /// N .. Initialisierung (nur intern) 
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Für jedes im Ihnalt des Paketes verwendete Verfahren wird nur ein AK-Datensatz mit der FINANZ-Verfahrensnummer geführt! 
        /// </summary>
        public string ProduktId { get; set; }
        /// <summary>
        /// Für jedes im Inhalt des Paketes bearbeitete Modul wird nur ein AK-Datensatz mit der FINANZ-Modulnummer geführt! 
        /// </summary>
        public string ModifikationsId { get; set; }

        /// <summary>
        /// BBNR beim Verursacher 
        /// </summary>
        public string BbnrVerursacher { get; set; }
        /// <summary>
        /// Aktenzeichen (bzw. eine andere eindeutige Ordnungsnummer Ihres Akten- bzw. Abgabensystems) beim       Verursacher 
        /// </summary>
        public string AktenzeichenVerursacher { get; set; }
        /// <summary>
        /// BBNR Abrechnungsstelle 
        /// </summary>
        public string BbnrAbrechnungsStelle { get; set; }

        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; set; }

        /// <summary>
        /// Flag DBGD vorhanden
        /// </summary>
        public bool HasDBGD {get;set;}
        /// <summary>
        /// Flag DBKO vorhanden
        /// </summary>
        public bool HasDBKO {get;set;}
        /// <summary>
        /// Flag DBDL vorhanden
        /// </summary>
        public bool HasDBDL {get;set;}
        /// <summary>
        /// Flag DBWU vorhanden
        /// </summary>
        public bool HasDBWU {get;set;}
        /// <summary>
        /// Flag DBSL vorhanden
        /// </summary>
        public bool HasDBSL {get;set;}

        /// <summary>
        /// Für zukünftige Entwicklungen 
        /// </summary>
        public string Reserve1 {get;set;}
        /// <summary>
        /// Für zukünftige Entwicklungen 
        /// </summary>
        public string Reserve2 {get;set;}

        /// <summary>
        /// Es könne einer oder mehr "Fehlerbausteine" vorhanden sein.
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Datenbaustein DBGD
        /// </summary>
        public DBGD DBGD;
        /// <summary>
        /// Datenbaustein DBKO
        /// </summary>
        public DBKO DBKO;
        /// <summary>
        /// Datenbaustein DBDL
        /// </summary>
        public DBDL DBDL;
        /// <summary>
        /// Datenbaustein DBWU
        /// </summary>
        public DBWU DBWU;
        /// <summary>
        /// Datenbaustein DBSL
        /// </summary>
        public DBSL DBSL;
        /// <summary>
        /// DatensatzId kommt (nur) bei AK-DS 
        /// im 1. Datensatz eines neuen Vorgangs hier erzeugt der eingelieferte Datensatz die Eindeutigkeit 
        /// </summary>
        public string DatensatzId { get; set; }
        /// <summary>
        /// DatensatzIdUrsprung kommt (nur) bei AK-DS 
        /// im 1. Datensatz eines neuen Vorgangs: hier steht immer blank 
        /// </summary>
        public string DatensatzIdUrsprung { get; set; }
        /// <summary>
        /// VorgangsId
        /// </summary>
        public string VorgangsId { get; set; }
       
        #endregion

        #region Konstruktoren


        /// <summary>
        /// Konstruktor für einen leeren Datensatz.
        /// Setzt den Datensatz-Typ
        /// </summary>
        public DSAK()
        {
            // Only the record type and maximum version are set here. All field properties stay at
            // their defaults until they are assigned.
            InitDatensatz();
        }

        /// <summary>
        /// Konstruktor mit Parameter.
        /// Setzt den Datensatz-Typ und liest die Felder aus der Zeile
        /// </summary>
        /// <param name="zeile">Parameter</param>
        public DSAK(string zeile)
        {
            // InitDatensatz runs before the empty check so that the message can name the record
            // type.
            InitDatensatz();
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
            }

            // Zeile must be set before SetFelder, because the CFeld instance is built from it.
            Zeile = zeile;

            // Die Versionsnummer an VERNR Position 41-42 ermitteln.
            VersionsNr = GetVersionsNr(zeile, 40, 41);

            // SetFelder also sets MinSatzLaenge to 400, so the length check and the block offsets
            // below depend on this call.
            CFeld pFelder = SetFelder(VersionsNr);

            // The last field, RESERVE2, ends at column 400. A line shorter than the fixed part is
            // checked here, before any field is read.
            AssertMinSatzLaenge(pFelder.Felder[pFelder.Felder.Count - 1].StelleBis);

            // Benötigt für Funktion lokal
            CFeldHelper = pFelder;

            // Felder aus Zeile lesen
            foreach (CFeld.Feld feld in pFelder.Felder)
                feld.Setter(feld.Name, 0);

            // Sonderfall füe die DBFE. Kann mit oder ohne DBxx Bausteine kommen
            // daher muss zu den tatsächlichen geschriebenen Bausteinen einlesen und dahinter
            // dann die Anzahl FE Bausteine auflösen
            if (zeile.Length > this.MinSatzLaenge)
            {
                // The error blocks start after the fixed 400 columns and every data block whose
                // flag is still true. For example, with one present block of length 100, DBFE text
                // begins at index 500.
                int laenge = 0;
                // Wenn bereits Fehlerkennzeichen dann musss die Größe der 
                // Bausteine im Satz bestimmt werden.
                if (HasDBGD) laenge += DBGD.Laenge;
                if (HasDBKO) laenge += DBKO.Laenge;
                if (HasDBDL) laenge += DBDL.Laenge;
                if (HasDBWU) laenge += DBWU.Laenge;
                if (HasDBSL) laenge += DBSL.Laenge;

                // Die Daten sind im Satz ab Minimal länge + länge Bausteine
                if (Zeile.Length >= MinSatzLaenge + laenge)
                {
                    // Substring with a start index equal to the line length returns an empty
                    // string, so a line that ends exactly after the data blocks yields no error
                    // text.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + laenge);
                }
            }

            //Einen oder mehrere "Bausteine" vorhanden ?
            SetDBFE(DbfeContainer);
        }
        #endregion

        #region Init
        /// <summary>
        /// Stellt Typ-Spezifische Eigenschaften innerhalb des Datensatzes ein.
        /// </summary>
        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.DSAK;
            MaxVersionNr = "01";
        }

        /// <summary>
        /// Fügt alle Felder in die CFeld Klasse ein.
        /// </summary>
        /// <param name="versionsNr">Die aktuelle Versionsnummer für den Datensatz</param>
        /// <returns>Liste aller DSxy Felder in der CFeld Hilfsklasse</returns>
        private CFeld SetFelder(string versionsNr)
        {
            // 400 is the sum of all field widths below, that is, the end of RESERVE2. Data blocks
            // and error blocks follow after it.
            MinSatzLaenge = 400;
            // Each entry lists its start and end column and its width. For example, columns 11 to
            // 25 give 15 characters. Start and end must agree with the width, or fields overlap.
            CFeld pFelder = new CFeld(Zeile, 0);
            pFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, this.Verfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(10, 10, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, this.Stornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(11, 25, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABSN", SetBbnrAbsender, this.BbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(26, 40, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "EPNR", SetBbnrEmpfaenger, this.BbnrEmpfaenger, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(41, 42, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, this.VersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(43, 62, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, this.ErstellDatum, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(63, 69, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId, this.ProduktId, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId, this.ModifikationsId, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(78, 109, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", SetDatensatzId, this.DatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(110, 141, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DSID_UR", SetDatensatzIdUrsprung, this.DatensatzIdUrsprung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // FEKZ is a single digit. The documented values are 0, 1 and 2.
            pFelder.Add(new CFeld.Feld(142, 142, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, this.FehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
            // FEAN is a single digit, so only error counts from 0 to 9 fit into this field.
            pFelder.Add(new CFeld.Feld(143, 143, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, this.FehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(144, 158, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, this.BbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(159, 178, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZVU", SetAktenzeichenVerursacher, this.AktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(179, 193, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRAS", SetBbnrAbrechnungsStelle, this.BbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(194, 195, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund, this.Abgabegrund, BausteinGemeinsam.BauSteinTyp.Ohne));
            pFelder.Add(new CFeld.Feld(196, 295, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The five MMxx marker fields must stay in this order, GD, KO, DL, WU, SL, at the end
            // of the field list. Their setters run in list order, and each one reads the flags and
            // lengths of the blocks before it to find its own offset.
            pFelder.Add(new CFeld.Feld(296, 296, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGD", SetHasDBGD, HasDBGD, BausteinGemeinsam.BauSteinTyp.DBGD));
            pFelder.Add(new CFeld.Feld(297, 297, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKO", SetHasDBKO, HasDBKO, BausteinGemeinsam.BauSteinTyp.DBKO));
            pFelder.Add(new CFeld.Feld(298, 298, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDL", SetHasDBDL, HasDBDL, BausteinGemeinsam.BauSteinTyp.DBDL));
            pFelder.Add(new CFeld.Feld(299, 299, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMWA", SetHasDBWU, HasDBWU, BausteinGemeinsam.BauSteinTyp.DBWU));
            pFelder.Add(new CFeld.Feld(300, 300, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSL", SetHasDBSL, HasDBSL, BausteinGemeinsam.BauSteinTyp.DBSL));
            pFelder.Add(new CFeld.Feld(301, 400, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
            return pFelder;
        }

        /// <summary>
        /// Bausteine hinzufügen
        /// </summary>
        /// <param name="dbfeZeile"></param>
        private void SetDBFE(string dbfeZeile)
        {
            // A new DBFE replaces any earlier one each time this is called.
            this.DBFE = new DBFE(dbfeZeile);
        }
        #endregion

        #region "SetFelder"
        /// <summary>
        /// Initialisiert das FehlerKennzeichen aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // FehlerKennzeichen is an int, so the column is converted through GetFieldValueToInt
            // rather than kept as text.
            this.FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Initialisiert das FehlerAnzahl aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Initialisiert das Stronieung aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das ProduktId aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetProduktId(string name, int index)
        {
            this.ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das ModifikationsId aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetModifikationsId(string name, int index)
        {
            this.ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das DatensatzId aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das DatensatzIdUrsprung aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetDatensatzIdUrsprung(string name, int index)
        {
            this.DatensatzIdUrsprung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das BbnrVerursacher aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetBbnrVerursacher(string name, int index)
        {
            this.BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das AktenzeichenVerursacher aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            this.AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das BbnrAbrechnungsStelle aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das Abgabegrund aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das HasDBGD aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetHasDBGD(string name, int index)
        {
            // The marker column is read as a bool. Only a true value leads to parsing the block.
            this.HasDBGD = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBGD)
            {
                // DBGD is the first optional block, so it always starts right after the fixed
                // part, at index MinSatzLaenge (400).
                this.DBGD = new DBGD(Zeile, MinSatzLaenge);
                // Nach dem Konstruktor prüfen, ob die Kennung, laut MinSatzLänge auch einem korrekten
                // Datenbaustein DBGD entspricht.
                this.HasDBGD = this.DBGD.KennungKorrekt;
            }
        }

        private void SetHasDBKO(string name, int index)
        {
            this.HasDBKO = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBKO)
            {
                // DBKO starts after the fixed part plus DBGD, if DBGD is present. For example,
                // with a DBGD length of 100, DBKO would be read from index 500. This relies on
                // SetHasDBGD having already run.
                int laenge = MinSatzLaenge;
                // Wenn bereits Daten-Baustein DBGD dann musss die Größe des 
                // DBGD im Satz bestimmt werden.
                if (HasDBGD) laenge += DBGD.Laenge;

                this.DBKO = new DBKO(Zeile, laenge);

                // Nach dem Konstruktor prüfen, ob die Kennung, laut MinSatzLänge + ggfls DBGD.Länge auch einem korrekten
                // Datenbaustein DBKO entspricht.
                this.HasDBKO = this.DBKO.KennungKorrekt;
            }
        }

        private void SetHasDBDL(string name, int index)
        {
            this.HasDBDL = CFeldHelper.GetFieldValueToBool(name, index);

            if (this.HasDBDL)
            {
                // DBDL starts after the fixed part plus any present DBGD and DBKO. The flags used
                // here are the ones already corrected by KennungKorrekt.
                int laenge = MinSatzLaenge;
                // Wenn bereits Daten-Baustein DBGD dann musss die Größe des 
                // DBGD im Satz bestimmt werden.
                if (HasDBGD) laenge += DBGD.Laenge;
                if (HasDBKO) laenge += DBKO.Laenge;

                this.DBDL = new DBDL(Zeile, laenge);

                // Nach dem Konstruktor prüfen, ob die Kennung, laut MinSatzLänge + ggfls DBGD/DBKO.Länge auch einem korrekten
                // Datenbaustein DBDL entspricht.
                this.HasDBDL = this.DBDL.KennungKorrekt;
            }
        }

        private void SetHasDBWU(string name, int index)
        {
            this.HasDBWU = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBWU)
            {
                // DBWU starts after the fixed part plus any present DBGD, DBKO and DBDL, each
                // counted only if its identifier was confirmed.
                int laenge = MinSatzLaenge;
                // Wenn bereits Daten-Baustein DBGD dann musss die Größe des 
                // DBGD im Satz bestimmt werden.
                if (HasDBGD) laenge += DBGD.Laenge;
                if (HasDBKO) laenge += DBKO.Laenge;
                if (HasDBDL) laenge += DBDL.Laenge;

                this.DBWU = new DBWU(Zeile, laenge);

                // Nach dem Konstruktor prüfen, ob die Kennung, laut MinSatzLänge + ggfls DBGD/KO/DL.Länge auch einem korrekten
                // Datenbaustein DBWU entspricht.
                this.HasDBWU = this.DBWU.KennungKorrekt;
            }
        }

        private void SetHasDBSL(string name, int index)
        {
            this.HasDBSL = CFeldHelper.GetFieldValueToBool(name, index);
            if (this.HasDBSL)
            {
                // DBSL is the last data block. Its offset is 400 plus the lengths of all confirmed
                // blocks before it.
                int laenge = MinSatzLaenge;
                // Wenn bereits Daten-Baustein DBGD dann musss die Größe des 
                // DBGD im Satz bestimmt werden.
                if (HasDBGD) laenge += DBGD.Laenge;
                if (HasDBKO) laenge += DBKO.Laenge;
                if (HasDBDL) laenge += DBDL.Laenge;
                if (HasDBWU) laenge += DBWU.Laenge;

                this.DBSL = new DBSL(Zeile, laenge);

                // Nach dem Konstruktor prüfen, ob die Kennung, laut MinSatzLänge + ggfls DBGD/KO/DL/WU.Länge auch einem korrekten
                // Datenbaustein DBSL entspricht.
                this.HasDBSL = this.DBSL.KennungKorrekt;
            }
        }

        /// <summary>
        /// Initialisiert das Reserve aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Initialisiert das Reserve aus der Zeile/Datensatz oder String.Empty
        /// </summary>
        /// <param name="name">String FELDNAME</param>
        /// <param name="index">Integer Startposition in der Zeichenfolge</param>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region "Methoden"
        /// <summary>
        /// Erzeugt einen Datensatz aus allen aktuell verfüghbaren Eigenschaften (get;set;).
        /// </summary>
        /// <param name="versionsNr">Die Version des Datensatz in der erfolgen soll.</param>
        /// <returns>Den formatierten Datensatz für die Übergabe im SOLRATIA-Format</returns>
        public string ToString(string versionsNr)
        {
            // InitDatensatz runs again so that SatzTyp and MaxVersionNr are set even on an
            // instance built with the empty constructor. Kennung is then taken from SatzTyp, so
            // the two must be set in this order.
            InitDatensatz();
            Kennung = this.GetSatzTyp(this.SatzTyp);
            this.VersionsNr = versionsNr;

            // The five flags are derived from whether each block object exists, so the MMxx marker
            // columns always agree with the blocks appended below. This has to happen before
            // SetFelder, because SetFelder captures the current property values as FieldValue.
            this.HasDBGD = this.DBGD != null;
            this.HasDBKO = this.DBKO != null;
            this.HasDBDL = this.DBDL != null;
            this.HasDBWU = this.DBWU != null;
            this.HasDBSL = this.DBSL != null;

            // SetFelder captures each property's value at this moment. Anything that changes after
            // this call is not written into the line.
            CFeld pFelder = SetFelder(versionsNr);
            StringBuilder sb = new StringBuilder(string.Empty);

            // Alle DS-Felder
            foreach (CFeld.Feld feld in pFelder.Felder)
            {
                sb.Append(pFelder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Bausteine
            if (DBGD != null) sb.Append(DBGD.ToString());
            if (DBKO != null) sb.Append(DBKO.ToString());
            if (DBDL != null) sb.Append(DBDL.ToString());
            if (DBWU != null) sb.Append(DBWU.ToString());
            if (DBSL != null) sb.Append(DBSL.ToString());

            // Fehlerbausteine
            sb.Append(this.DBFE?.ToString());

            return sb.ToString();
        }
        #endregion

    }
}
