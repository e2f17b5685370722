/*
 * Parses and rebuilds one fixed-width iteration of the wage-certificate sub-block, whose 16 fields
 * span characters 1 to 206. The parsing constructor stores the buffer, offset and iteration on the
 * base class and builds the field table. It then checks the buffer length and that the last field
 * ends at Laenge, and assigns the table to CFeldHelper before running each field's setter, because
 * every setter reads its value through CFeldHelper. ToString works in the other direction: it
 * rebuilds the table from the current property values and concatenates each field's formatted
 * value in position order.
 */
using System;
using System.Text;

using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;


namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    ///     Lohn- und Gehaltsbescheinigung
    /// </summary>
    public class DBRGRG : UnterBauStein
    {

        /// <summary>
        ///     Standardkonstruktor. <br />
        /// </summary>
        public DBRGRG()
        {
            // Only the block type is set; Zeile and CFeldHelper are not prepared, and every string
            // property stays null until a caller assigns it, which is what ToString would then
            // format.
            SteinTyp = UnterBauSteinTyp.DBRG;

        }

        /// <summary>
        ///     Vorbelegter Konstruktor. <br />
        /// </summary>
        /// <param name="zeile">Puffer mit einer Iteration des "Data, Buchungsangaben" UnterBaustein.</param>
        /// <param name="offset">Byte-Offset</param>
        /// <param name="index">Aktuelle Iteration dieses UnterBausteins</param>
        public DBRGRG(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBRG;

            // A null or empty buffer is rejected before any other state is set; SteinTyp is
            // assigned first because the message needs the block name from GetSteinTyp.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Fixed record width for this layout; it must equal the StelleBis of the last field
            // (PZB, 188 to 206), otherwise the consistency check below throws.
            Laenge = 206;
            OffSet = offset;
            // The iteration index is zero-based, so index 0 gives MaxAnzahl 1 and index 2 gives
            // MaxAnzahl 3; the value is handed to CFeld together with the offset.
            MaxAnzahl = index + 1;
            // Starts at 1; SetZeitraumBeginn adds one when ZRBG reads as a non-empty string, so
            // such a record ends with Anzahl 2, while one whose ZRBG reads empty keeps 1.
            Anzahl = 1;
            Zeile = zeile;

            // The table is built while the properties are still unset, so the value captured in
            // each Feld is whatever the property held then; for parsing, the positions, names and
            // setter delegates are what get used.
            CFeld c = SetFelder();


            // Longer buffers are accepted; only a buffer shorter than 206 characters fails here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Keeps the field table and Laenge in step: the end position of the last entry must
            // equal the declared record width.
            if (Laenge != c.Felder[c.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the loop below, because every setter calls
            // CFeldHelper.GetFieldValueToString.
            CFeldHelper = c;

            // Setter aufrufen
            foreach (CFeld.Feld field in c.Felder)
            {
                // Runs in table order with ZRBG first, so the Anzahl increment happens before the
                // remaining fields are read; the constructor's index is passed unchanged to every
                // setter.
                field.Setter(field.Name, index);
            }
        }

        /// <summary>
        /// Describes the layout one entry per field in ascending position order, each with
        /// StelleVon, StelleBis, length, data type, requirement kind, name, setter and current
        /// property value. Each length equals StelleBis minus StelleVon plus one; for example 188
        /// to 206 gives 19. Because a string argument passes the property's value at call time,
        /// each call captures fresh values, which is why ToString rebuilds the table instead of
        /// reusing CFeldHelper.
        /// </summary>
        private CFeld SetFelder()
        {
            // The buffer, offset and MaxAnzahl go into CFeld, which the setters later query by
            // field name and index.
            CFeld c = new CFeld(Zeile, OffSet, MaxAnzahl);

            // ZRBG, Zeitraum Beginn	nn	JJJJMMTT	M	1	8
            c.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ZREN, Zeitraum Ende		nn	JJJJMMTT	M	9	16
            c.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            // PERSGR, Personengruppe		n	100	M	17	19
            c.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", SetPersonenGruppe, PersonenGruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
            // ZLTG, Anzahl der Tage		n	31	M	20	21
            c.Add(new CFeld.Feld(20, 21, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetAnzahlDerTage, AnzahlDerTage, BausteinGemeinsam.BauSteinTyp.Ohne));
            // WG, Währung			a	DEV	M	22	22
            c.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, Waehrung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // EG, Entgelt	125	n	99.999.999,99	M	23	28
            c.Add(new CFeld.Feld(23, 28, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
            // BYGR, Beitragsgruppenschlüssel		n	9999	M	29	32
            c.Add(new CFeld.Feld(29, 32, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsgruppe, Beitragsgruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
            // BBNRAG, Betriebsnummer Arbeitgeber (BBNR-Arbeitgeber)		a	nnnnnnnn0000000	M	33	47
            c.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber, BbnrArbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));
            // BBNRKK, Betriebsnummer Krankenkasse		a	nnnnnnnnxxxxxxx	M	48	62
            c.Add(new CFeld.Feld(48, 62, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse, BbnrKrankenkasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            // HW, Hinweis		a	'nn99'	C	63	66
            c.Add(new CFeld.Feld(63, 66, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "HW", SetHinweis, Hinweis, BausteinGemeinsam.BauSteinTyp.Ohne));
            // NABE1, Name 1 (linksbündig)		a	Name 1	M	67	94
            c.Add(new CFeld.Feld(67, 94, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE1", SetName1, Name1, BausteinGemeinsam.BauSteinTyp.Ohne));
            // NABE2, Name 2 (linksbündig)	 	a	Name 2	M	95	122
            c.Add(new CFeld.Feld(95, 122, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE2", SetName2, Name2, BausteinGemeinsam.BauSteinTyp.Ohne));
            // STR, Strasse (linksbündig)		a	Strasse	M	123	150
            c.Add(new CFeld.Feld(123, 150, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "STR", SetStrasse, Strasse, BausteinGemeinsam.BauSteinTyp.Ohne));
            // PLZ, Postleitzahl		a	nnnnn	M	151	155
            c.Add(new CFeld.Feld(151, 155, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPostleitzahl, Postleitzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
            // OT, Ort (linksbündig)		a	Ort	M	156	187
            c.Add(new CFeld.Feld(156, 187, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "OT", SetOrt, Ort, BausteinGemeinsam.BauSteinTyp.Ohne));
            // PZB, Personenzuordnungsbegriff		a	Personenzuordnungsbegriff (linksbündig)	M	188	206
            c.Add(new CFeld.Feld(188, 206, 19, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PZB", SetPzb, Pzb, BausteinGemeinsam.BauSteinTyp.Ohne));

            // The caller decides what to do with the table: the constructor stores it in
            // CFeldHelper, while ToString only formats it.
            return c;
        }
        #region ### Setter ###
        /// <summary>
        /// The only setter with a side effect: a non-empty start date counts toward Anzahl.
        /// </summary>
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
            if (!string.IsNullOrEmpty(ZeitraumBeginn))
            {
                Anzahl += 1;
            }
        }

        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlDerTage(string name, int index)
        {
            AnzahlDerTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrung(string name, int index)
        {
            Waehrung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsgruppe(string name, int index)
        {
            Beitragsgruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrArbeitgeber(string name, int index)
        {
            BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasse(string name, int index)
        {
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHinweis(string name, int index)
        {
            Hinweis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostleitzahl(string name, int index)
        {
            Postleitzahl = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPzb(string name, int index)
        {
            Pzb = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region ### Getter/Setter ###
        /// <summary>
        /// Zeitraum Beginn
        /// </summary>
        public string ZeitraumBeginn { get; set; }
        /// <summary>
        /// Zeitraum Ende
        /// </summary>
        public string ZeitraumEnde { get; set; }
        /// <summary>
        /// Personengruppe
        /// </summary>
        public string PersonenGruppe { get; set; }
        /// <summary>
        /// Anzahl der Tage
        /// </summary>
        public string AnzahlDerTage { get; set; }
        /// <summary>
        /// Währung
        /// </summary>
        public string Waehrung { get; set; }
        /// <summary>
        /// Entgelt
        /// </summary>
        public string Entgelt { get; set; }
        /// <summary>
        /// Beitragsgruppenschlüssel
        /// </summary>
        public string Beitragsgruppe { get; set; }
        /// <summary>
        /// Betriebsnummer Arbeitgeber
        /// </summary>
        public string BbnrArbeitgeber { get; set; }
        /// <summary>
        /// Hinweis
        /// </summary>
        public string Hinweis { get; set; }
        /// <summary>
        /// Betriebsnummer Krankenkasse
        /// </summary>
        public string BbnrKrankenkasse { get; set; }
        /// <summary>
        /// Name 1 
        /// </summary>
        public string Name1 { get; set; }
        /// <summary>
        /// Name 2
        /// </summary>
        public string Name2 { get; set; }
        /// <summary>
        /// Strasse
        /// </summary>
        public string Strasse { get; set; }
        /// <summary>
        /// Postleitzahl
        /// </summary>
        public string Postleitzahl { get; set; }
        /// <summary>
        /// Ort
        /// </summary>
        public string Ort { get; set; }
        /// <summary>
        /// Personenzuordnungsbegriff
        /// </summary>
        public string Pzb { get; set; }
        #endregion

        #region ### override ToString()
        /// <summary>
        ///     ToString-Überschreibung für evtl. Protokollierungsausgaben etc.. <br />
        /// </summary>
        /// <returns>Alle Felder zusammengesetzt als String</returns>
        public override string ToString()
        {
            // Felder initialisieren
            CFeld c = SetFelder();
            // String-Builder initialisieren
            StringBuilder s = new StringBuilder(string.Empty);

            // The table is in ascending position order, so the output lays the fields out in the
            // same sequence as positions 1 to 206.
            foreach (CFeld.Feld field in c.Felder)
            {
                // Each value comes from the table built just above, so it reflects the properties
                // as they are now, not as they were parsed.
                s.Append(c.GetFieldValue(field.Name, field.FieldValue));
            }
            return s.ToString();
        }
        #endregion

    }
}
