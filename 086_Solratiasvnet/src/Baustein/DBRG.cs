/*
 * Reads and writes a fixed 208-character block, followed by a variable number of DBRGRG
 * sub-blocks, in a line string. The constructor builds a field table with SetFelder and checks the
 * buffer and the table length. It then runs each field's setter, and every setter pulls its slice
 * through CFeldHelper into a property. The two-digit ANRG count read last decides how many
 * sub-blocks are parsed directly after the 208 characters. ToString uses the same table in
 * reverse: it writes the properties back in field order and then appends every sub-block.
 */
using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;
using System;
using System.Collections.Generic;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Abgeltungsdatensatz Rentenversicherung
    /// </summary>
    public class DBRG : BausteinGemeinsam
    {
        /// <summary>
        /// Liste der RG-Felder
        /// </summary>
        public List<DBRGRG> RgDaten;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DBRG()
        {
            // Only the type and an empty list are set here, so a record built this way gets its
            // content from the properties the caller fills before ToString.
            SteinTyp = BauSteinTyp.DBRG;

            // The list exists even when no sub-blocks are added, so the loop in ToString can run
            // over it without a null check.
            RgDaten = new List<DBRGRG>();
        }

        /// <summary>
        /// Konstruktor, der den Daten-Substring erzeugt.
        /// </summary>
        /// <param name="zeile">string, der den NB gefolgt von den DB's (in Form eines Strings) enthält</param>
        public DBRG(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBRG;

            // Null or empty input is rejected before any offset, length or line is stored.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // 208 must equal StelleBis of the last field (ANRG, positions 207 to 208); the check
            // below enforces this.
            Laenge = 208;                   // fix
            OffSet = offset;                // Beginn des Bausteins 
            MaxAnzahl = 1;                  // wird immer nur einmal verwendet
            Anzahl = 1;                     // darf immer stehen
            // This starts at zero and grows only while sub-blocks are parsed, so it stays zero
            // when the identifier check fails or ANRG is 0.
            LaengeRg = 0;

            Zeile = zeile;

            RgDaten = new List<DBRGRG>();

            // Felder definieren
            CFeld cFeld = SetFelder();

            // The whole line's length is compared with Laenge; OffSet is not subtracted here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Die ermittelte Länge muß mit der definierten Länge übereinstimmen
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // Thrown when the field table and the fixed length disagree, for example if a
                // field is widened without changing 208.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Ist zum Rückrechnen der Feldlängen etc.
            CFeldHelper = cFeld;

            // Aufruf der Setter (Bezeichnung, Index)
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter finds its slice by field name in CFeldHelper, which is why
                // CFeldHelper is assigned before this loop; index 0 is passed because the block
                // occurs once.
                feld.Setter(feld.Name, 0);

                // KennungKorrekt is checked after every setter, so once it is false the remaining
                // fields, including ANRG, are not read; AnzahlRg then keeps its default of 0.
                if (!KennungKorrekt)
                {
                    // Kennung stimmt nicht, mehr brauchen wir hier nicht machen
                    break;
                }
            }

            // RG-Daten
            for (int rgIndex = 0; rgIndex < AnzahlRg && KennungKorrekt; rgIndex++)
            {
                // Every sub-block receives the same start position, OffSet + 208 (208 when offset
                // is 0), and differs only in rgIndex. The loop also stops if KennungKorrekt is
                // false.
                DBRGRG dBrgRg = new DBRGRG(Zeile, OffSet + Laenge, rgIndex);
                RgDaten.Add(dBrgRg);
                // This is the total of all sub-block lengths and is kept apart from the fixed 208
                // in Laenge.
                LaengeRg += dBrgRg.Laenge;
            }
        }

        /// <summary>
        /// Die Felder werden gefüllt
        /// </summary>
        private CFeld SetFelder()
        {
            // Feld-Collection erstellen
            CFeld cFeld = new CFeld(Zeile, OffSet);

            // The arguments are start and end position (1-based, inclusive), width, data type,
            // required flag, name, setter and current value, with width = end − start + 1 (for
            // example 5..12 gives 8). The current value is taken when SetFelder runs, which is why
            // ToString assigns Kennung before calling it.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));           // Kennung
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, ZeitraumEnde, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(21, 23, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", SetPersonenGruppe, PersonenGruppe, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(24, 25, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetAnzahlDerTage, AnzahlDerTage, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(26, 26, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, Waehrung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(27, 32, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, Entgelt, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(33, 36, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsgruppe, Beitragsgruppe, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(37, 51, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber, BbnrArbeitgeber, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(52, 66, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse, BbnrKrankenkasse, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(67, 94, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE1", SetName1, Name1, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(95, 122, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE2", SetName2, Name2, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(123, 150, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "STR", SetStrasse, Strasse, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(151, 155, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPostleitzahl, Postleitzahl, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(156, 187, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "OT", SetOrt, Ort, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(188, 206, 19, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PZB", SetPzb, Pzb, BauSteinTyp.Ohne));
            // ANRG has two numeric positions, so the count fits 0 to 99. It is the only field
            // whose setter converts to int.
            cFeld.Add(new CFeld.Feld(207, 208, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANRG", SetAnzahlRg, AnzahlRg, BauSteinTyp.Ohne));

            // A new table is built on every call. When parsing, its positions count from OffSet
            // within Zeile.
            return cFeld;
        }

        #region Setter   

        /// <summary>
        /// All setters follow one pattern: read the value stored under the field name at the given
        /// index from CFeldHelper and assign it to the matching property. They are only usable
        /// after CFeldHelper is set.
        /// </summary>
        private void SetZeitraumBeginn(string name, int index)
        { 
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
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

        private void SetAnzahlRg(string name, int index)
        {
            // This count drives the sub-block loop in the constructor. A value that cannot be read
            // as a number depends on GetFieldValueToInt's handling.
            AnzahlRg = CFeldHelper.GetFieldValueToInt(name, index);
        }

        #endregion

        /// <summary>
        /// Zeitraum-Beginn
        /// </summary>
        public string ZeitraumBeginn { get; set; }

        /// <summary>
        /// Zeitraum-Ende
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
        /// Beitragsgruppe
        /// </summary>
        public string Beitragsgruppe { get; set; }

        /// <summary>
        /// BBNR-Arbeitgeber
        /// </summary>
        public string BbnrArbeitgeber { get; set; }

        /// <summary>
        /// BBNR-Krankenkasse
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
        /// Straße
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// PLZ
        /// </summary>
        public string Postleitzahl { get; set; }

        /// <summary>
        /// Ort
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Postfachangaben/Bundeslandkennzeichen
        /// </summary>
        public string Pzb { get; set; }

        /// <summary>
        /// Anzahl der RG
        /// </summary>
        public int AnzahlRg { get; set; }

        /// <summary>
        /// Die Länge der ReferengDaten (RG)
        /// </summary>
        public int LaengeRg { get; set; }
        /// <summary>
        /// Ausgabe des Bausteins als String
        /// </summary>
        /// <returns>ausgabepuffer</returns>
        public override string ToString()
        {
            // Baustein-Kennung wird gefüllt
            Kennung = GetSteinTyp(SteinTyp);

            // Der Baustein wird anhand der Felder gefüllt (umgekehrte Richtung)
            CFeld cFeld = SetFelder();

            // The output is the fields in table order (positions 1 to 208) followed by the
            // sub-blocks in list order. ANRG is written from AnzahlRg, not from RgDaten.Count, so
            // callers building a record must keep the two equal.
            StringBuilder ausgabePuffer = new StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each value is formatted by GetFieldValue using the field's definition, so width
                // and type come from the table and not from the property itself.
                ausgabePuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            foreach (DBRGRG rg in RgDaten)
            {
                // Each sub-block serialises itself; their order in RgDaten is the order in the
                // output.
                ausgabePuffer.Append(rg.ToString());
            }

            return ausgabePuffer.ToString();
        }
    }
}
