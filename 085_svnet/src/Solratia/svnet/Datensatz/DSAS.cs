using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Abfragesatz (DSAS).
    /// </summary>
    public class DSAS : DatensatzGemeinsam
    {
        /// <summary>
        /// Baustein Fehlerergebnis Eingabe.
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Baustein Fehlerergebnis Unrichtigkeit.
        /// </summary>
        public DBFU DBFU;

        /// <summary>
        /// Baustein Abfragepflicht.
        /// </summary>
        public DBAP DBAP;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile"></param>
        public DSAS(string zeile)
        {
            // The record type is set first because both error messages below build their text from
            // GetSatzTyp(SatzTyp).
            SatzTyp = CDatensatz.DatenSatzTyp.DSAS;

            // Maximale Versionsnummer
            MaxVersionNr = "01";

            // Wenn kein Pufferinhalt vorhanden ist, darf die Klasse nicht instanziert werden
            if (string.IsNullOrEmpty(zeile))
            {
                // A null or empty line is rejected before any length check, so the Length access
                // below cannot fail on null.
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
            }

            // Satzstruktur Mindestlänge
            MinSatzLaenge = 463;

            // Prüfung ob die Mindestlänge gegeben ist
            if (zeile.Length < MinSatzLaenge)
            {
                // Lines shorter than the fixed part are rejected outright. Longer lines are
                // accepted, and the characters beyond column 463 are treated as attached blocks.
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
            }

            // Zeile must be set before the field loop, because both the field reader and DBAP
            // construction in SetHasDBAP read from it.
            Zeile = zeile;
            // Field positions are 1-based and inclusive, and the length equals end minus start
            // plus one. For example, columns 1 to 4 give a length of 4. The second argument is the
            // starting offset within the line.
            var felder = new CFeld(Zeile, 0);
            felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung)); // Kennung
            felder.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal)); // Verfahrensmerkmal
            felder.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender)); // BBNR Absender
            felder.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger)); // BBNR Empfaenger
            felder.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr)); // Versionsnummer
            CFeldHelper = felder;
            // The VERNR setter runs right after its field is added. CFeldHelper has to be assigned
            // on the line before, because every setter reads through it. The version number is
            // then available before the remaining fields are defined, and the loop below sets it a
            // second time.
            felder.Felder[felder.Felder.Count - 1].Setter("VERNR", 0);
            felder.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NEVERNR", SetNebenVersionsNr)); // Nebenversionsnummer
            felder.Add(new CFeld.Feld(44, 45, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VERNRAS", SetVersionKernPr)); // Versionsnummer AS
            // The creation date is read as a 20-digit numeric field. It is kept as a string
            // through its setter rather than converted to a date here.
            felder.Add(new CFeld.Feld(46, 65, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung)); // Erstellungsdatum
            // The trailing block type links this indicator to the DBFU block. Its value is read as
            // a boolean by SetHasDBFU and decides below whether DBFU is parsed.
            felder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMFU", SetHasDBFU    , BausteinGemeinsam.BauSteinTyp.DBFU)); // Meldeindikator Unrichtigkeit
            // FEKZ and FEAN are one numeric digit each, so FehlerAnzahl can hold only the values 0
            // to 9.
            felder.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen)); // Fehlerkennzeichen
            felder.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl)); // Anzahl Fehler
            felder.Add(new CFeld.Feld(69, 168, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1)); // Reserve
            // PROD-ID and MOD-ID are marked as required only under conditions, unlike the plain
            // mandatory fields around them.
            felder.Add(new CFeld.Feld(169, 175, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId)); // Produkt-Id
            felder.Add(new CFeld.Feld(176, 183, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId)); // Modifikations-Id
            felder.Add(new CFeld.Feld(184, 215, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATENSATZ-ID", SetDatensatzId)); // Datensatz-Id
            felder.Add(new CFeld.Feld(216, 247, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VO-ID", SetVorgangsId)); // Vorgangs-Id
            felder.Add(new CFeld.Feld(248, 248, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung)); // Kennzeichen Stornierung
            felder.Add(new CFeld.Feld(249, 280, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2)); // Reserve
            felder.Add(new CFeld.Feld(281, 281, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUEB", SetUebermittlung)); // Übermittlungsweg
            felder.Add(new CFeld.Feld(282, 381, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3)); // Reserve
            felder.Add(new CFeld.Feld(382, 396, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", SetBbnrUvTraeger)); // BBNR UV-Träger
            felder.Add(new CFeld.Feld(397, 416, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MNR", SetMitgliedsNr)); // Mitgliednummer
            felder.Add(new CFeld.Feld(417, 421, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PIN", SetPin)); // PIN
            felder.Add(new CFeld.Feld(422, 424, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDNR", SetLfdNr)); // Lfd.Nr.
            felder.Add(new CFeld.Feld(425, 428, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "JAHR", SetMeldeJahr)); // Ausgabejahr/Meldejahr
            felder.Add(new CFeld.Feld(429, 443, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRLB", SetBbnrLohnBetrieb)); // BBNR Lohnbetrieb
            felder.Add(new CFeld.Feld(444, 458, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAS", SetBbnrAbrechnungsStelle)); // BBNR Abrechnungsstelle
            // The DBAP block is parsed while the fields are being read, not in the block section
            // further down. SetHasDBAP therefore depends on Zeile and MinSatzLaenge having been
            // set before the loop. The DBAP field sits just ahead of the last fixed field, and the
            // parsed block is only measured later.
            felder.Add(new CFeld.Feld(459, 459, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMDBAP", SetHasDBAP, BausteinGemeinsam.BauSteinTyp.DBAP)); // Merkmal für vorhandene Abfragepflichten
            felder.Add(new CFeld.Feld(460, 463, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AFGRUND", SetAbfragegrund)); // Abfragegrund
            // This guards against the field table and MinSatzLaenge drifting apart. The last field
            // ends at column 460 + 4 - 1 = 463, which must equal the minimum length. A field added
            // or resized without updating 463 fails here, when the object is constructed.
            if (MinSatzLaenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {felder.Felder[felder.Felder.Count - 1].StelleBis})");
            }

            // This assigns the same CFeldHelper object again, now with the table complete, so the
            // setters in the loop can find every field by name.
            CFeldHelper = felder;

            // Alle Feldwerte aus der Zeile übernehmen
            foreach (var feld in felder.Felder)
            {
                // Each field occurs only once in this record, so index 0 is always passed. The
                // setters run in table order, so SetHasDBAP runs near the end, after all fields
                // before it have been read.
                feld.Setter(feld.Name, 0);
            }

            // Weitere Längen ermitteln
            var laengeWeitereStructuren = 0;

            // Prüfung ob noch weitere Bausteine im Record sind
            if (zeile.Length > MinSatzLaenge)
            {
                // Prüfung ob DBAP vorhanden ist
                if (HasDBAP)
                {
                    // DBAP was already built by SetHasDBAP during the field loop. Here only its
                    // length is counted, so that DBFU starts after it. The attached blocks keep
                    // the order DBAP, DBFU, DBFE, and changing the order would shift every later
                    // offset.
                    laengeWeitereStructuren += DBAP.Laenge;
                }

                // Ist DBFU vorhanden und korrekt geparsed worden?
                if (HasDBFU)
                {
                    // DBFU starts after the fixed part and any DBAP. For example, with a
                    // DBAP.Laenge of 50, the block is read from offset 463 + 50 = 513.
                    DBFU = new DBFU(Zeile, MinSatzLaenge + laengeWeitereStructuren);
                    // As with DBAP, the indicator is replaced by the result of the identifier
                    // check on the parsed block.
                    HasDBFU = DBFU.KennungKorrekt;
                    // The DBFU block has a fixed part, Laenge, followed by a variable part,
                    // LaengeFu. Both are counted so that the DBFE data starts after the complete
                    // DBFU block.
                    laengeWeitereStructuren += DBFU.Laenge + DBFU.LaengeFu;
                }

                // Setzen des DBFE Puffers
                if (Zeile.Length >= MinSatzLaenge + laengeWeitereStructuren)
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + laengeWeitereStructuren);
                }
            }

            // DBFE parsen
            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Methode setzt den DBFE Wert.
        /// </summary>
        /// <param name="dbfeZeile"></param>
        private void SetDBFE(string dbfeZeile)
        {
            // The DBFE block receives everything after DBAP and DBFU, and may receive an empty
            // string. How an empty or unset input is handled is up to the DBFE constructor.
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Fehlerkennzeichen.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        /// <summary>
        /// Anzahl Fehler.
        /// </summary>
        public int FehlerAnzahl { get; private set; }

        /// <summary>
        /// Nebenversionsnummer.
        /// </summary>
        public string NebenVersionsNr { get; private set; }

        /// <summary>
        /// Versionsnummer AS.
        /// </summary>
        public string VersionKernPr { get; private set; }

        /// <summary>
        /// Meldeindikator Unrichtigkeit.
        /// </summary>
        public bool HasDBFU { get; private set; }

        /// <summary>
        /// Reserve1.
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Produkt-Id.
        /// </summary>
        public string ProduktId { get; private set; }

        /// <summary>
        /// Modifikations-Id.
        /// </summary>
        public string ModifikationsId { get; private set; }

        /// <summary>
        /// Datensatz-Id.
        /// </summary>
        public string DatensatzId { get; private set; }

        /// <summary>
        /// Vorgangs-Id.
        /// </summary>
        public string VorgangsId { get; private set; }

        /// <summary>
        /// Kennzeichen Stornierung.
        /// </summary>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Reserve2.
        /// </summary>
        public string Reserve2 { get; private set; }

        /// <summary>
        /// Reserve3.
        /// </summary>
        public string Reserve3 { get; private set; }

        /// <summary>
        /// Übermittlungsweg.
        /// </summary>
        public string Uebermittlung { get; set; }

        /// <summary>
        /// BBNR UV-Träger.
        /// </summary>
        public string BbnrUvTraeger { get; private set; }

        /// <summary>
        /// Mitgliedsnummer.
        /// </summary>
        public string MitgliedsNr { get; private set; }

        /// <summary>
        /// Pin.
        /// </summary>
        public string Pin { get; private set; }

        /// <summary>
        /// Lfd. Nr.
        /// </summary>
        public string LfdNr { get; private set; }

        /// <summary>
        /// Ausgabejahr/Meldejahr.
        /// </summary>
        public string MeldeJahr { get; private set; }

        /// <summary>
        /// BBNR Lohnbetrieb.
        /// </summary>
        public string BbnrLohnBetrieb { get; private set; }

        /// <summary>
        /// BBNR Abrechnungsstelle.
        /// </summary>
        public string BbnrAbrechnungsStelle { get; private set; }

        /// <summary>
        /// Merkmal Abfragepflichten vorhanden.
        /// </summary>
        public bool HasDBAP { get; private set; }

        /// <summary>
        /// Abfragegrund.
        /// </summary>
        public string Abfragegrund { get; private set; }

        /// <summary>
        /// Function for setting the field Nebenversionsnummer.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetNebenVersionsNr(string name, int index) => NebenVersionsNr = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Versionsnummer AS.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetVersionKernPr(string name, int index) => VersionKernPr = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Meldeindikator Unrichtigkeit.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetHasDBFU(string name, int index) => HasDBFU = CFeldHelper.GetFieldValueToBool(name, index);
        
        /// <summary>
        /// Function for setting the field FehlerKennzeichen.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetFehlerKennzeichen(string name, int index) => FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);

        /// <summary>
        /// Function for setting the field FehlerAnzahl.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetFehlerAnzahl(string name, int index) => FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);

        /// <summary>
        /// Function for setting the field Reserve1.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetReserve1(string name, int index) => Reserve1 = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Produkt-Id.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetProduktId(string name, int index) => ProduktId = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Modifikations-Id.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetModifikationsId(string name, int index) => ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Datensatz-Id.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetDatensatzId(string name, int index) => DatensatzId = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Vorgangs-Id.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetVorgangsId(string name, int index) => VorgangsId = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Stornierung.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetStornierung(string name, int index) => Stornierung = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Reserve2.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetReserve2(string name, int index) => Reserve2 = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Übermittlungsweg.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetUebermittlung(string name, int index) => Uebermittlung = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Reserve3.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetReserve3(string name, int index) => Reserve3 = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field BBNR UV-Träger.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetBbnrUvTraeger(string name, int index) => BbnrUvTraeger = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Mitgliedsnummer.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetMitgliedsNr(string name, int index) => MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Pin.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetPin(string name, int index) => Pin = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Lfd. Nr.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetLfdNr(string name, int index) => LfdNr = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field Ausgabejahr/Meldejahr.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetMeldeJahr(string name, int index) => MeldeJahr = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field BBNR Lohnbetrieb.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetBbnrLohnBetrieb(string name, int index) => BbnrLohnBetrieb = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field BBNR Abrechnungsstelle.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetBbnrAbrechnungsStelle(string name, int index) => BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);

        /// <summary>
        /// Function for setting the field HasDBAP.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetHasDBAP(string name, int index)
        {
            // HasDBAP first holds the raw indicator from column 459. It is then replaced by
            // DBAP.KennungKorrekt, so a set indicator whose block does not carry the expected
            // identifier ends up false. In that case the block's length is also left out of the
            // offset sum in the constructor.
            HasDBAP = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAP)
            {
                // The DBAP block always starts directly after the fixed part, at offset 463 from
                // zero. This holds no matter what other blocks the record contains, which is why
                // the DBFU offset must add DBAP.Laenge first.
                var pos = MinSatzLaenge;
                DBAP = new DBAP(Zeile, pos);
                HasDBAP = DBAP.KennungKorrekt;
            }
        }

        /// <summary>
        /// Function for setting the field Abfragegrund.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="index">Array index (not used here).</param>
        private void SetAbfragegrund(string name, int index) => Abfragegrund = CFeldHelper.GetFieldValueToString(name, index);
    }
}
