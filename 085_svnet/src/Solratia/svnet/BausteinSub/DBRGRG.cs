using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Die Klasse beschreibt ein DEÜV-BausteinSub für den Meldesatz 10, 20, 30 und 40
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class DBRGRG : UnterBauStein
    {
        /// <summary>
        /// Zeitraum des Entgeltanspruchs
        /// </summary>
        public string ZeitraumBeginn { get; private set; }

        /// <summary>
        /// Zeitraum des Entgeltanspruchs
        /// </summary>
        public string ZeitraumEnde { get; private set; }

        /// <summary>
        /// Personengruppenschlüssel
        /// </summary>
        public string PersonenGruppe { get; private set; }

        /// <summary>
        /// Anzahl der Tage
        /// </summary>
        public string AnzahlDerTage { get; private set; }

        /// <summary>
        /// Währungsschlüssel
        /// </summary>
        public string Waehrung { get; private set; }

        /// <summary>
        /// Entgelt
        /// </summary>
        public string Entgelt { get; private set; }

        /// <summary>
        /// Beitragsgruppe zur Krankenversicherung
        /// </summary>
        public string Beitragsgruppe { get; private set; }

        /// <summary>
        /// Betriebsnummer des Arbeitgebers
        /// </summary>
        public string BbnrArbeitgeber { get; private set; }

        /// <summary>
        /// Hinweis auf Änderungen ohne Abgabe einer Anmeldung
        /// </summary>
        public string Hinweis { get; private set; }

        /// <summary>
        /// Betriebsnummer der Krankenkasse
        /// </summary>
        public string BbnrKrankenkasse { get; private set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name1 { get; private set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name2 { get; private set; }

        /// <summary>
        /// Str.
        /// </summary>
        public string Strasse { get; private set; }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        public string Postleitzahl { get; private set; }

        /// <summary>
        /// Ort
        /// </summary>
        public string Ort { get; private set; }

        /// <summary>
        /// PZB
        /// </summary>
        public string Pzb { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Ein Pufferbereich</param>
        /// <param name="offset">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="index">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer leer ist</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer die Mindestlänge unterschreitet</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn die Länge des Satze falsch definiert wurde</exception>
        public DBRGRG(string zeile, int offset, int index)
        {
            // Sätze---------------------------------------------Muss---------Kann
            // Zeitraum des Entgeltanspruchs (ZRBG)             DBRG           R                 
            // Zeitraum des Entgeltanspruchs (ZREN)             DBRG           R                
            // Personengruppenschlüssel                         DBRG           R             
            // Anzahl der Tage                                  DBRG           R                
            // Währungsschlüssel                                DBRG           R                 
            // Entgelt                                          DBRG           R                 
            // Beitragsgruppe zur Krankenversicherung           DBRG           R                 
            // Betriebsnummer des Arbeitgebers                  DBRG           R                 
            // Hinweis auf Änderungen ohne Abgabe einer Anmel-
            // dung                                             DBRG           A             
            // Betriebsnummer der Krankenkasse                  DBRG           R                 
            // Name                                             DBRG           R                 
            // Name                                             DBRG           R                 
            // Str.                                             DBRG           R                 
            // PLZ                                              DBRG           R                 
            // Ort                                              DBRG           R                 
            // PZB                                              DBRG           R                 

            // Typ
            this.SteinTyp = UnterBauSteinTyp.DBRG;

            // Prüfungen
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Länge des Bausteines
            this.Laenge = 206;

            // Anzahl der Sätze
            this.OffSet = offset;
            // The index is zero-based; index 0 allows one record, index 3 allows four.
            this.MaxAnzahl = index + 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            var cFeld = new CFeld(this.Zeile, this.OffSet, this.MaxAnzahl);

            // Fields are listed in buffer order; the length check relies on the last one, PZB,
            // ending at 206.
            cFeld.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", this.SetPersonenGruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(20, 21, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", this.SetAnzahlDerTage, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", this.SetWaehrung, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(23, 28, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", this.SetEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(29, 32, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", this.SetBeitragsgruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", this.SetBbnrArbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(48, 62, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", this.SetBbnrKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            // The only field of this block marked as conditionally mandatory.
            cFeld.Add(new CFeld.Feld(63, 66, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "HW", this.SetHinweis, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(67, 94, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE1", this.SetName1, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(95, 122, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE2", this.SetName2, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(123, 150, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "STR", this.SetStrasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(151, 155, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", this.SetPostleitzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(156, 187, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "OT", this.SetOrt, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(188, 206, 19, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PZB", this.SetPzb, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Prüfung
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Prüfung, ob die Länge des Satze falsch definiert wurde
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Set before the setters run, since each one reads through CFeldHelper.
            this.CFeldHelper = cFeld;

            // SetzeFelder aufrufen
            foreach (var feld in cFeld.Felder)
            {
                // The order of setters follows the field list, so the period start is read first.
                feld.Setter(feld.Name, index);
            }
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            this.ZeitraumBeginn = this.CFeldHelper.GetFieldValueToString(name, index);

            // Only the period start counts a record; the other fields do not change Anzahl.
            if (!string.IsNullOrEmpty(this.ZeitraumBeginn))
            {
                this.Anzahl++;
            }
        }

        private void SetZeitraumEnde(string name, int index)
        {
            this.ZeitraumEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppe(string name, int index)
        {
            this.PersonenGruppe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlDerTage(string name, int index)
        {
            this.AnzahlDerTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrung(string name, int index)
        {
            this.Waehrung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            this.Entgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsgruppe(string name, int index)
        {
            this.Beitragsgruppe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            this.BbnrArbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            this.BbnrKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHinweis(string name, int index)
        {
            this.Hinweis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            this.Name1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            this.Name2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            this.Strasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostleitzahl(string name, int index)
        {
            this.Postleitzahl = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            this.Ort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPzb(string name, int index)
        {
            this.Pzb = this.CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
