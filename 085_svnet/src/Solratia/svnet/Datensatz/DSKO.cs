using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Klasse zum Datensatz "DSKO".
    /// 
    /// HINWEIS:
    /// - Zur Verwendung der Funktionalitäten dieser Klasse lesen Sie bitte auch die Datei "Liesmich.txt" im Unterverzeichnis "Doc" dieses Projekts.
    /// </summary>
    public class DSKO : DatensatzGemeinsam
    {

        #region Felder

        /// <summary>
        /// Datenbausatz-KoerperNachricht.
        /// </summary>
        public Baustein.DBFE DBFE;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        /// <param name="zeile">Der fuer diesen Datensatz zu verarbeitende Inhalt.</param>
        /// <exception cref="ArgumentException">Wenn der uebergebene Zeilen-Inhalt NULL oder nicht der Mindest-Satz-Laenge von 415 Zeichen entspricht werden die Constraints der Klasse nicht erfuellt und es wird eine ArgumentException geworfen. Gleiches gilt wenn die Definition nicht mit der Mindestsatzlaenge uebereinstimmt.</exception>
        public DSKO(string zeile)
        {

            // Set default Values
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSKO;
            // "04" is the highest record version this class declares. The switch below gives
            // version "04" its own tail layout at positions 411 to 415.
            this.MaxVersionNr = "04";

            // Sonderpruefung: Uebergebenen Inhalt pruefen
            if (string.IsNullOrEmpty(zeile))
            {
                // An empty or null line is rejected before any field is defined, so nothing below
                // ever works on an empty buffer.
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");
            }
            // This value is checked twice further down: against the actual line length, and
            // against the end position of the last defined field. Both tail layouts end at 415, so
            // any new or widened field must keep this number in step.
            this.MinSatzLaenge = 415;

            // Zeile im Objekt sichern
            this.Zeile = zeile;

            // Define Fields
            CFeld oFeld = new CFeld(this.Zeile, 0);

            // Fields (1-5)
            oFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BausteinGemeinsam.BauSteinTyp.Ohne));
            // Positions are 1-based and inclusive, and the width is StelleBis - StelleVon + 1
            // (here 9 - 5 + 1 = 5). Each field starts one position after the previous one ends, so
            // the fields cover 1 to 415 without gaps.
            oFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VFMM", new CFeld.Feld.SetValue(SetVerfahrensmerkmal), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", new CFeld.Feld.SetValue(SetBbnrAbsender), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", new CFeld.Feld.SetValue(SetBbnrEmpfaenger), BausteinGemeinsam.BauSteinTyp.Ohne));

            // Fields 6 (Version Number)
            oFeld.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue(SetVersionsNr), BausteinGemeinsam.BauSteinTyp.Ohne));

            // Remember field controller for getting version nr
            CFeldHelper = oFeld;
            // The version number is read at once, before the remaining fields are defined, because
            // the switch below picks the tail layout from VersionsNr. CFeldHelper is assigned just
            // before this because the setter reads its value through CFeldHelper.
            oFeld.Felder[oFeld.Felder.Count - 1].Setter("VERNR", 0);

            // Fields 6 (Creation Date)
            oFeld.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue(SetDatumErstellung), BausteinGemeinsam.BauSteinTyp.Ohne));

            // Fields 7
            oFeld.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue(SetFehlerKennzeichen), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue(SetFehlerAnzahl), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(64, 78, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRER", new CFeld.Feld.SetValue(SetBbnrErsteller), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(79, 85, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PROD-ID", new CFeld.Feld.SetValue(SetProduktId), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MOD-ID", new CFeld.Feld.SetValue(SetModifikationsId), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(94, 123, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", new CFeld.Feld.SetValue(SetName1Absender), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(124, 153, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", new CFeld.Feld.SetValue(SetName2Absender), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(154, 183, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME3", new CFeld.Feld.SetValue(SetName3Absender), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(184, 193, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", new CFeld.Feld.SetValue(SetPlzBetrieb), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(194, 227, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", new CFeld.Feld.SetValue(SetOrtBetrieb), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(228, 260, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", new CFeld.Feld.SetValue(SetStrasseBetrieb), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(261, 269, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NR", new CFeld.Feld.SetValue(SetHausNrBetrieb), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(270, 270, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANR-AP", new CFeld.Feld.SetValue(SetAnredeAnsprechPartner), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(271, 300, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME-AP", new CFeld.Feld.SetValue(SetNameAnsprechPartner), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(301, 320, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-AP", new CFeld.Feld.SetValue(SetTelefonAnsprechPartner), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(321, 340, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAX-AP", new CFeld.Feld.SetValue(SetFaxAnsprechPartner), BausteinGemeinsam.BauSteinTyp.Ohne));
            oFeld.Add(new CFeld.Feld(341, 410, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "EMAIL-AP", new CFeld.Feld.SetValue(SetEmailAnsprechPartner), BausteinGemeinsam.BauSteinTyp.Ohne));

            // Fields (Differs by Version)
            switch (this.VersionsNr)
            {
                // Version "04" reads positions 411 and 412 as RESERVE1 and RESERVE2. Every other
                // version, including an unknown one, reads the same positions as VERBEST and
                // FERUECK. Both branches end with RESERVE3 at 413 to 415.
                case "04":
                    // For version "04" the setter for this field still stores its character in
                    // VerarbBestaetigung.
                    oFeld.Add(new CFeld.Feld(411, 411, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(SetReserve1), BausteinGemeinsam.BauSteinTyp.Ohne));
                    // For version "04" the setter for this field still stores its character in
                    // KennzFehlrueck.
                    oFeld.Add(new CFeld.Feld(412, 412, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(SetReserve2), BausteinGemeinsam.BauSteinTyp.Ohne));
                    oFeld.Add(new CFeld.Feld(413, 415, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(SetReserve3), BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                default:
                    oFeld.Add(new CFeld.Feld(411, 411, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERBEST", new CFeld.Feld.SetValue(SetVerarbBestaetigung), BausteinGemeinsam.BauSteinTyp.Ohne));
                    oFeld.Add(new CFeld.Feld(412, 412, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FERUECK", new CFeld.Feld.SetValue(SetKennzFehlrueck), BausteinGemeinsam.BauSteinTyp.Ohne));
                    oFeld.Add(new CFeld.Feld(413, 415, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(SetReserve3), BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }

            // Felder pruefen
            if (zeile.Length < this.MinSatzLaenge)
            {
                // A line that is too short is rejected here, after all fields are defined but
                // before any field except VERNR is set.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(this.SatzTyp), this.MinSatzLaenge));
            }
            // This guards against a field list that does not end at MinSatzLaenge. The last added
            // field is RESERVE3 in both branches, and its StelleBis must be 415, otherwise an
            // ArgumentException is thrown.
            if (this.MinSatzLaenge != oFeld.Felder[oFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(this.SatzTyp), this.MinSatzLaenge, oFeld.Felder[oFeld.Felder.Count - 1].StelleBis));
            }

            // Remember field controller
            CFeldHelper = oFeld;

            // Felder abarbeiten -> setze alle Werte
            foreach (CFeld.Feld oField in oFeld.Felder)
            {
                // Every field is set in the order it was added, VERNR included, so VersionsNr is
                // written a second time from the same positions. Each setter receives its field
                // name and index 0, because this record has no repeated fields.
                oField.Setter(oField.Name, 0);
            }

            // Indicate if further segmets were detected
            if (zeile.Length > this.MinSatzLaenge)
            {
                // DBFE - Container in Puffer des Objekts übernehmen
                this.DbfeContainer = this.Zeile.Substring(this.MinSatzLaenge);
            }

            // DBFE - Objekt umsetzen
            this.SetDBFE(this.DbfeContainer);
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Methode zum Umsetzen des Inhalts "des Daten-Bausatz-Fachlicher Inhalt" in das Objekt DBFE.
        /// </summary>
        /// <param name="dbfeZeile">Zeile mit dem Daten-Bausatz-Fachlicher Inhalt.</param>
        private void SetDBFE(string dbfeZeile)
        {

            // Setze DBFE
            this.DBFE = new Solratia.svnet.Baustein.DBFE(dbfeZeile);

        }

        /// <summary>
        /// Setzt das Feld "FehlerKennzeichen".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetFehlerKennzeichen(string name, int index)
        {
            // FEKZ is a one-digit numeric field, so the value is a single digit from 0 to 9.
            this.FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzt das Feld "FehlerAnzahl".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetFehlerAnzahl(string name, int index)
        {
            // FEAN is a one-digit numeric field, so the count is at most 9.
            this.FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Setzt das Feld "BbnrErsteller".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetBbnrErsteller(string name, int index)
        {
            // BBNRER spans positions 64 to 78, which is 15 characters.
            this.BbnrErsteller = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "ProduktId".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetProduktId(string name, int index)
        {
            // PROD-ID spans positions 79 to 85, which is 7 characters.
            this.ProduktId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "ModifikationsId".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetModifikationsId(string name, int index)
        {
            // MOD-ID spans positions 86 to 93, which is 8 characters.
            this.ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Name1Absender".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetName1Absender(string name, int index)
        {
            // NAME1 is defined as a Mussangabe, unlike NAME2 and NAME3, which are Pflichtangabe.
            this.Name1Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Name2Absender".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetName2Absender(string name, int index)
        {
            this.Name2Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Name3Absender".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetName3Absender(string name, int index)
        {
            this.Name3Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "PlzBetrieb".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetPlzBetrieb(string name, int index)
        {
            // The postal code is kept as text because the field is defined as alphanumeric with 10
            // positions.
            this.PlzBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "OrtBetrieb".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetOrtBetrieb(string name, int index)
        {
            // ORT spans positions 194 to 227, which is 34 characters.
            this.OrtBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "StrasseBetrieb".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetStrasseBetrieb(string name, int index)
        {
            // STR spans positions 228 to 260, which is 33 characters, and is defined as a
            // Pflichtangabe.
            this.StrasseBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "HausNrBetrieb".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetHausNrBetrieb(string name, int index)
        {
            // NR spans positions 261 to 269, which is 9 characters, and is defined as a
            // Pflichtangabe.
            this.HausNrBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "AnredeAnsprechPartner".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetAnredeAnsprechPartner(string name, int index)
        {
            // ANR-AP is a single alphanumeric character at position 270.
            this.AnredeAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "NameAnsprechPartner".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetNameAnsprechPartner(string name, int index)
        {
            this.NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "TelefonAnsprechPartner".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetTelefonAnsprechPartner(string name, int index)
        {
            // TEL-AP spans positions 301 to 320, which is 20 characters.
            this.TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "FaxAnsprechPartner".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetFaxAnsprechPartner(string name, int index)
        {
            // FAX-AP spans positions 321 to 340, which is 20 characters, and is defined as a
            // Pflichtangabe.
            this.FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "EmailAnsprechPartner".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetEmailAnsprechPartner(string name, int index)
        {
            // EMAIL-AP spans positions 341 to 410, which is 70 characters. It is the last field
            // shared by all versions.
            this.EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Reserve1".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetReserve1(string name, int index)
        {
            // This setter is registered for RESERVE1 in version "04", and it writes to the same
            // property as SetVerarbBestaetigung. In every version, position 411 therefore ends up
            // in VerarbBestaetigung.
            this.VerarbBestaetigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "VerarbBestaetigung".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetVerarbBestaetigung(string name, int index)
        {
            // This setter is used for every version other than "04".
            this.VerarbBestaetigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Reserve2".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetReserve2(string name, int index)
        {
            // This setter is registered for RESERVE2 in version "04", and it writes to the same
            // property as SetKennzFehlrueck. In every version, position 412 therefore ends up in
            // KennzFehlrueck.
            this.KennzFehlrueck = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "KennzFehlrueck".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetKennzFehlrueck(string name, int index)
        {
            // This setter is used for every version other than "04".
            this.KennzFehlrueck = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Feld "Reserve3".
        /// </summary>
        /// <param name="name">Der Name des Feldes.</param>
        /// <param name="index">Optionaler Indes fuer Arrays.</param>
        private void SetReserve3(string name, int index)
        {
            // RESERVE3 spans positions 413 to 415 in both layouts. Its StelleBis of 415 is the
            // value compared against MinSatzLaenge.
            this.Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Fehler-Kennzeichen.
        /// 
        /// Einstellige Ziffer im Bereich 0-9.
        /// </summary>
        public int FehlerKennzeichen
        {
            get;
            // The property is set only through the field setters during construction.
            private set;
        }

        /// <summary>
        /// Fehler-Anzahl.
        /// 
        /// Einstellige Ziffer im Bereich 0-9.
        /// </summary>
        public int FehlerAnzahl
        {
            get;
            private set;
        }

        /// <summary>
        /// BBNR-Ersteller.
        /// 
        /// Der Ersteller (generierender Rechenzentrumsbetreiber) der DEK gemäß 9-Stellige Betriebsstättennr. + 6-Stellige Versionsnr. (300000+DEK-Versionsnr.).
        /// </summary>
        public string BbnrErsteller
        {
            get;
            private set;
        }

        /// <summary>
        /// Produkt-ID.
        /// 
        /// Identifiziert das eingesetzte Produkt in der DEK (anfertigendes Rechenzertum, Verfahrensname und Version).
        /// </summary>
        public string ProduktId
        {
            get;
            private set;
        }

        /// <summary>
        /// Modifikations-ID.
        /// 
        /// Systemseitige Kennung zur Überprüfung, ob die Software aktuell ist.
        /// </summary>
        public string ModifikationsId
        {
            get;
            private set;
        }

        /// <summary>
        /// Name 1 des Absenders.
        /// 
        /// Anschrift des Absenders: Name.
        /// </summary>
        public string Name1Absender
        {
            get;
            private set;
        }
        /// <summary>
        /// Name 2 des Absenders.
        /// 
        /// Anschrift des Absenders: Name.
        /// </summary>
        public string Name2Absender
        {
            get;
            private set;
        }
        /// <summary>
        /// Name 3 des Absenders.
        /// 
        /// Anschrift des Absenders: Name.
        /// </summary>
        public string Name3Absender
        {
            get;
            private set;
        }
        /// <summary>
        /// Plz des Betriebs.
        /// 
        /// Anschrift des Absenders: Postleitzahl.
        /// </summary>
        public string PlzBetrieb
        {
            get;
            private set;
        }
        /// <summary>
        /// Ort des Betriebs.
        /// 
        /// Anschrift des Absenders: Ort.
        /// </summary>
        public string OrtBetrieb
        {
            get;
            private set;
        }
        /// <summary>
        /// Straße des Betriebs.
        /// 
        /// Anschrift des Absenders: Strasse.
        /// </summary>
        public string StrasseBetrieb
        {
            get;
            private set;
        }
        /// <summary>
        /// Hausnummer des Betriebs.
        /// 
        /// Anschrift des Absenders: Hausnummer.
        /// </summary>
        public string HausNrBetrieb
        {
            get;
            private set;
        }
        /// <summary>
        /// Anrede des AP.
        /// 
        /// Anrede des Ansprechpersons beim Absender.
        /// </summary>
        public string AnredeAnsprechPartner
        {
            get;
            private set;
        }
        /// <summary>
        /// Name des AP.
        /// 
        /// Name des Ansprechpersons beim Absender.
        /// </summary>
        public string NameAnsprechPartner
        {
            get;
            private set;
        }
        /// <summary>
        /// Telefon des AP.
        /// 
        /// Telefonnummer des Ansprechpersons beim Absender.
        /// </summary>
        public string TelefonAnsprechPartner
        {
            get;
            private set;
        }
        /// <summary>
        /// Fax des AP.
        /// 
        /// Faxnummer des Ansprechpersons beim Absender.
        /// </summary>
        public string FaxAnsprechPartner
        {
            get;
            private set;
        }
        /// <summary>
        /// E-Mail des AP.
        /// 
        /// E-Mail-Adresse des Ansprechpersons beim Absender.
        /// </summary>
        public string EmailAnsprechPartner
        {
            get;
            private set;
        }
        /// <summary>
        /// Verarbeitungs-Bestaetigung.
        /// 
        /// Die in der DEÜ vom Absender für den Empfänger aufzunehmende Bestätigung "mit/ ohne Ausdruck Verarbeitungsbestätigung".
        /// </summary>
        public string VerarbBestaetigung
        {
            // The value is filled from position 411 whatever the version.
            get;
            private set;
        }
        /// <summary>
        /// Kennzeichen Fehlerrueckmeldung.
        /// 
        /// Kennzeichen, ob im Fehlerfall die Rückmeldung mittels Ausdruck erfolgen soll.
        /// </summary>
        public string KennzFehlrueck
        {
            // The value is filled from position 412 whatever the version.
            get;
            private set;
        }
        /// <summary>
        /// Reserve.
        /// </summary>
        public string Reserve3
        {
            get;
            private set;
        }

        #endregion

    }
}
