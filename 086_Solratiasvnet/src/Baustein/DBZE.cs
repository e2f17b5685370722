/*
 * Reads and writes the fixed-width DBZE block, whose layout depends on a two-character version.
 * "07" selects a 16-character layout with seven fields, and any other value, null included,
 * selects a 64-character layout with fourteen fields. SetFelder builds the field list and sets
 * Laenge to match. The parsing constructor checks the string against that list, points CFeldHelper
 * at it and calls each field's setter, which copies the field text into a string property.
 * ToString(versionsNr) runs the same layout the other way, feeding the current property values
 * back through the field list to build the line.
 */
namespace Solratia.svnet.Baustein
{
    using Feld;

    public class DBZE : BausteinGemeinsam
    {
        public DBZE()
        {
            this.SteinTyp = BauSteinTyp.DBZE;
        }

        /// <summary>
        /// Parses a single occurrence (MaxAnzahl and Anzahl are both 1) from zeile at offset. It
        /// throws ArgumentException for an empty string, for a string shorter than the layout, or
        /// for a layout whose last field does not end at Laenge.
        /// </summary>
        public DBZE(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BauSteinTyp.DBZE;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            // Laenge is only set inside SetFelder, so the length check below must come after this
            // call.
            CFeld felder = this.SetFelder(dslwVersion);

            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Guards the hard-coded tables: the last field ends at 16 in the "07" layout and at 64
            // in the other, matching the Laenge set beside each table.
            if (this.Laenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Every setter reads through CFeldHelper, so it has to hold this field list before the
            // loop calls any of them.
            this.CFeldHelper = felder;
            foreach (CFeld.Feld feld in felder.Felder)
            {
                // Index 0 because the block holds one occurrence. KE comes first in both layouts.
                // If KennungKorrekt is false after a setter, the remaining fields are not read and
                // their properties keep their previous values.
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the field list over Zeile and OffSet and sets Laenge to match. Each Feld takes a
        /// start and end position, counted from 1 and inclusive, then width, data type, kind, name,
        /// setter and current property value. For example, Z1B spans 8 to 15, so its width is 15 -
        /// 8 + 1 = 8. The value argument is read when the list is built, which is why ToString sets
        /// Kennung first.
        /// </summary>
        private CFeld SetFelder(string dslwVersion)
        {
            CFeld felder = new CFeld(this.Zeile, this.OffSet);
            
            // Only the exact string "07" selects the short layout. It has no period fields, no
            // ANZT1 and no ANZAT, but it adds KUERZFAKTOR at 13 to 16.
            if (dslwVersion != null && dslwVersion == "07") 
            {
                this.Laenge = 16;

                felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRAEN", this.SetBruttoArbEntgelt, this.BruttoArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(6, 7, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZT", this.SetAnzTage, this.AnzTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(8, 9, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT2", this.SetAnzahlArbTage2, this.AnzahlArbTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(10, 11, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT3", this.SetAnzahlArbTage3, this.AnzahlArbTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(12, 12, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KUERZAE", this.SetKuerzArbEntgelt, this.KuerzArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(13, 16, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUERZFAKTOR", this.SetKuerzFaktor, this.KuerzFaktor, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Any other version uses this layout. It has three periods, each made of an 8-wide
                // Z?B, an 8-wide Z?E and a 2-wide ANZT? count, filling positions 8 to 61.
                this.Laenge = 64;

                felder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRAEN", SetBruttoArbEntgelt, this.BruttoArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(6, 7, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZT", SetAnzTage, this.AnzTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z1B", SetBeginn1, this.Beginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z1E", SetEnde1, this.Ende1, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(24, 25, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT1", SetAnzahlArbTage1, this.AnzahlArbTage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z2B", SetBeginn2, this.Beginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(34, 41, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z2E", SetEnde2, this.Ende2, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT2", SetAnzahlArbTage2, this.AnzahlArbTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(44, 51, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z3B", SetBeginn3, this.Beginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z3E", SetEnde3, this.Ende3, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(60, 61, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT3", SetAnzahlArbTage3, this.AnzahlArbTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
                // SetKuerzArbEntgelt is registered under the name KAE here but under KUERZAE in
                // the short layout, so field names used for lookups differ by version.
                felder.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAE", SetKuerzArbEntgelt, this.KuerzArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                felder.Add(new CFeld.Feld(63, 64, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZAT", SetArbTageFreistellung, this.ArbTageFreistellung, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            
            return felder;
        }

        /// <summary>
        /// Each setter in this group copies the text of the named field, at the given occurrence
        /// index, from CFeldHelper into its property.
        /// </summary>
        private void SetBruttoArbEntgelt(string name, int index)
        {
            this.BruttoArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzTage(string name, int index)
        {
            this.AnzTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn1(string name, int index)
        {
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde1(string name, int index)
        {
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlArbTage1(string name, int index)
        {
            this.AnzahlArbTage1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde2(string name, int index)
        {
            this.Ende2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlArbTage2(string name, int index)
        {
            this.AnzahlArbTage2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde3(string name, int index)
        {
            this.Ende3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAnzahlArbTage3(string name, int index)
        {
            this.AnzahlArbTage3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuerzArbEntgelt(string name, int index)
        {
            this.KuerzArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbTageFreistellung(string name, int index)
        {
            this.ArbTageFreistellung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuerzFaktor(string name, int index)
        {
            this.KuerzFaktor = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        public string BruttoArbEntgelt { get; set; }

        public string AnzTage { get; set; }

        /// <summary>
        /// Beginn1 through Ende3 and AnzahlArbTage1 are only filled when parsing the 64-character
        /// layout. After a "07" parse they keep whatever they held before.
        /// </summary>
        public string Beginn1 { get; set; }

        public string Ende1 { get; set; }

        public string AnzahlArbTage1 { get; set; }

        public string Beginn2 { get; set; }

        public string Ende2 { get; set; }

        public string AnzahlArbTage2 { get; set; }

        public string Beginn3 { get; set; }

        public string Ende3 { get; set; }

        public string AnzahlArbTage3 { get; set; }

        public string KuerzArbEntgelt { get; set; }

        public string ArbTageFreistellung { get; set; }

        /// <summary>
        /// KuerzFaktor is part of the "07" layout only, so serialising with any other version
        /// leaves it out of the output.
        /// </summary>
        public string KuerzFaktor { get; set; }

        /// <summary>
        /// Serialises with the layout chosen by versionsNr, which need not be the version used for
        /// parsing. This is an overload, not an override of object.ToString. Kennung is set to the
        /// block type before SetFelder so that the KE field captures it.
        /// </summary>
        public string ToString(string versionsNr)
        {
            this.Kennung = GetSteinTyp(this.SteinTyp);
            CFeld felder = this.SetFelder(versionsNr);

            System.Text.StringBuilder stb = new System.Text.StringBuilder(string.Empty);

            foreach (CFeld.Feld feld in felder.Felder)
            {
                // GetFieldValue turns each field's captured value into output text. Appending in
                // list order rebuilds the fields in the left-to-right order of their positions.
                stb.Append(felder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return stb.ToString();
        }
    }
}
