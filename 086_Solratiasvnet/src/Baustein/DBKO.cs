/*
 * Parses and rebuilds a fixed-width text block of 202 characters holding a name and address record
 * with a validity date, a postal code, a town, a street, a PO box, a country code and a
 * one-character flag. The parsing constructor validates the buffer and builds the field layout
 * over it. It then calls each field's setter, which reads that slice back through CFeldHelper into
 * the matching property. ToString goes the other way: it rebuilds the same layout from the current
 * property values and concatenates the formatted fields in layout order.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Both the parsed and the serialised form follow the single layout defined in SetFelder.
    /// </summary>
    public class DBKO : BausteinGemeinsam
    {
        public DBKO()
        {
            SteinTyp = BauSteinTyp.DBKO;
        }

        /// <summary>
        /// Parses one occurrence of the block from zeile, starting at offset, and fills every
        /// property from its fixed columns.
        /// </summary>
        public DBKO(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKO;
            // A null or empty buffer is rejected before any layout is built, so SetFelder never
            // runs on a missing line.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            // 202 must equal the end column of the last field in SetFelder, which is checked
            // below.
            Laenge = 202;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // The layout is built before the length check; it only captures Zeile and OffSet here,
            // and no field is read yet.
            CFeld cFeld = SetFelder();
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // Guards the layout against drift. The last field ends at 202, so the check passes.
            // Adding a field after column 202 without raising Laenge would throw here.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // CFeldHelper must be set before the loop, because every Set* method reads its value
            // through it.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Index 0 is used because the block occurs only once (MaxAnzahl and Anzahl are 1).
                feld.Setter(feld.Name, 0);
                // After each setter call the loop checks KennungKorrekt and stops at the first
                // false, so later fields stay unset.
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// Each Feld takes a start column, an end column and a length; for example, 13 to 42 is 30
        /// characters. It also takes a type, an obligation kind, a name, the setter, and the
        /// current property value used when writing.
        /// </summary>
        private CFeld SetFelder()
        {
            CFeld cFeld = new CFeld(Zeile, OffSet);

            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                SetKennung, Kennung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DTGA",
                SetGueltigAb, GueltigAb, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 42, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1",
                SetName1, Name1, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(43, 72, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "NAME2", SetName2, Name2, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(73, 102, 30, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAME3", SetName3, Name3, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(103, 112, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ",
                SetPlz, Plz, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(113, 146, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT",
                SetOrt, Ort, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(147, 179, 33, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "STR", SetStrasse, Strasse, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(180, 188, 9, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "HNR", SetHausNr, HausNr, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(189, 198, 10, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "POSTFACH", SetPostfach, Postfach, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(199, 201, 3, CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "LDKZ", SetLaenderKennzeichen, LaenderKennzeichen, BauSteinTyp.Ohne));
            // This is the last field, and its end column of 202 is the value the constructor
            // compares with Laenge.
            cFeld.Add(new CFeld.Feld(202, 202, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KENNZL", SetKorrespondenzAnschriftLoeschen, KorrespondenzAnschriftLoeschen, BauSteinTyp.Ohne));
            return cFeld;
        }

        /// <summary>
        /// All setters below follow one pattern: they fetch the named field's text at the given
        /// occurrence index and store it in the property.
        /// </summary>
        private void SetGueltigAb(string name, int index)
        {
            GueltigAb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostfach(string name, int index)
        {
            Postfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaenderKennzeichen(string name, int index)
        {
            LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKorrespondenzAnschriftLoeschen(string name, int index)
        {
            KorrespondenzAnschriftLoeschen = CFeldHelper.GetFieldValueToString(name, index);
        }

        // Gültig ab Datum
        public string GueltigAb { get; set; }

        public string Name1 { get; set; }

        public string Name2 { get; set; }

        public string Name3 { get; set; }

        public string Plz { get; set; }

        public string Ort { get; set; }

        public string Strasse { get; set; }

        public string HausNr { get; set; }

        public string Postfach { get; set; }

        public string LaenderKennzeichen { get; set; }

        public string KorrespondenzAnschriftLoeschen { get; set; }

        /// <summary>
        /// Serialises the properties back into the fixed-width format.
        /// </summary>
        public override string ToString()
        {
            // The KE field is written from the block type, not from whatever identifier was
            // parsed.
            Kennung = GetSteinTyp(SteinTyp);
            // The layout is rebuilt so that it captures the property values as they stand now, not
            // the values they held when the object was parsed.
            CFeld cFeld = SetFelder();
            StringBuilder nutzdaten = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each value is formatted to its field by GetFieldValue, and the order of the Add
                // calls in SetFelder fixes the output order.
                nutzdaten.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return nutzdaten.ToString();
        }
    }
}
