/*
 * Parses and rebuilds one fixed-width DBAW block of a text line. The parsing constructor checks
 * the buffer and lets SetFelder pick one of two column layouts from the version string. It then
 * calls each field's setter delegate, which fills Beginn, Ende and Tage from the line. Every
 * setter reads through CFeldHelper, so CFeldHelper must be assigned before that loop.
 * ToString(versionsNr) goes the other way: it rebuilds the same layout from the current property
 * values and joins the formatted fields.
 */
namespace Solratia.svnet.Baustein
{
    using System;

    public class DBAW : BausteinGemeinsam
    {
        public DBAW()
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAW;
        }

        /// <summary>
        /// Parses the block that starts at offset in zeile, using the layout chosen by dslwVersion.
        /// Throws ArgumentException in three cases: the buffer is null or empty, zeile is shorter
        /// than the layout, or the layout's last column does not end at Laenge.
        /// </summary>
        public DBAW(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAW;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            // SetFelder also sets Laenge, so the length check below must come after this call.
            // With version "08" the required length is 10; with any version outside "07" to "11"
            // it is 58.
            Solratia.svnet.Feld.CFeld fields = this.SetFelder(dslwVersion);
            // Only the total length of zeile is compared with Laenge; OffSet does not enter this
            // check.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            // Checks the layout itself: the last field must end exactly at Laenge. TG3 ends at
            // column 58 (0x3a) and TAGE-3 at column 10.
            if (this.Laenge != fields.Felder[fields.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }
            // The setter delegates read through CFeldHelper, so it has to hold this layout before
            // the loop starts.
            this.CFeldHelper = fields;
            // Calls each field's setter in layout order with index 0, starting with KE. The
            // constructor returns as soon as KennungKorrekt is false, and the later properties
            // keep their default null.
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in fields.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Setter delegate for BG1. It stores the raw text of the named field at the given index,
        /// read through CFeldHelper.
        /// </summary>
        private void SetBeginn1(string name, int index)
        {
            this.Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Builds the column layout over the current Zeile and OffSet and sets Laenge to match it.
        /// Each field gets its start and end column (inclusive, as KE's 1..4 with width 4 shows),
        /// width, data type, requirement kind, name, setter and the property's current value. That
        /// value is read when this method is called. During parsing it is the property's default,
        /// while in ToString it is the text to be written.
        /// </summary>
        private Solratia.svnet.Feld.CFeld SetFelder(string dslwVersion)
        {
            Solratia.svnet.Feld.CFeld feld = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            // Only the five strings "07", "08", "09", "10" and "11" select the short 10-character
            // layout, which holds just the three day counts. Any other string, null included, gets
            // the 58-character layout.
            if (((dslwVersion == "11") || (dslwVersion == "10")) || ((dslwVersion == "09") || (dslwVersion == "08")) || (dslwVersion == "07"))
            {
                this.Laenge = 10;
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 6, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TAGE-1", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage1), this.Tage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(7, 8, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TAGE-2", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage2), this.Tage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(9, 10, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TAGE-3", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage3), this.Tage3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // 0x3a is 58. KE takes columns 1-4, then come three groups of begin (8), end (8)
                // and day count (2). Each group is 18 wide, so 4 + 3 × 18 = 58.
                this.Laenge = 0x3a;
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BG1", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetBeginn1), this.Beginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "EN1", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetEnde1), this.Ende1, BausteinGemeinsam.BauSteinTyp.Ohne));
                // TG1 uses the same setter as TAGE-1 in the short layout, so Tage1 is filled under
                // either field name.
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x15, 0x16, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TG1", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage1), this.Tage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x17, 30, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BG2", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetBeginn2), this.Beginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x1f, 0x26, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "EN2", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetEnde2), this.Ende2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x27, 40, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TG2", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage2), this.Tage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x29, 0x30, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BG3", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetBeginn3), this.Beginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x31, 0x38, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "EN3", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetEnde3), this.Ende3, BausteinGemeinsam.BauSteinTyp.Ohne));
                feld.Add(new Solratia.svnet.Feld.CFeld.Feld(0x39, 0x3a, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "TG3", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetTage3), this.Tage3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            return feld;
        }

        /// <summary>
        /// Setter delegates for the EN fields, read through CFeldHelper like the Beginn setters.
        /// </summary>
        private void SetEnde1(string name, int index)
        {
            this.Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde2(string name, int index)
        {
            this.Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde3(string name, int index)
        {
            this.Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The Tage setters serve both layouts.
        /// </summary>
        private void SetTage1(string name, int index)
        {
            this.Tage1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage2(string name, int index)
        {
            this.Tage2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage3(string name, int index)
        {
            this.Tage3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// All nine properties hold the raw field text from GetFieldValueToString; no numeric
        /// conversion is done here, although the columns are typed Numerisch.
        /// </summary>
        public string Beginn1 { get; set; }

        public string Beginn2 { get; set; }

        public string Beginn3 { get; set; }

        public string Ende1 { get; set; }

        public string Ende2 { get; set; }

        public string Ende3 { get; set; }

        public string Tage1 { get; set; }

        public string Tage2 { get; set; }

        public string Tage3 { get; set; }

        /// <summary>
        /// Overloads ToString rather than overriding it, so the version decides which layout is
        /// written. It sets Kennung to the block's type code, rebuilds the layout from the current
        /// properties and appends each field as formatted by GetFieldValue. Rebuilding also
        /// overwrites Laenge with the length of the chosen layout.
        /// </summary>
        public string ToString(string versionsNr)
        {
            this.Kennung = GetSteinTyp(this.SteinTyp);
            Solratia.svnet.Feld.CFeld feld = this.SetFelder(versionsNr);
            System.Text.StringBuilder builder = new System.Text.StringBuilder(string.Empty);
            foreach (Solratia.svnet.Feld.CFeld.Feld feld2 in feld.Felder)
            {
                builder.Append(feld.GetFieldValue(feld2.Name, feld2.FieldValue));
            }
            return builder.ToString();
        }
    }
}
