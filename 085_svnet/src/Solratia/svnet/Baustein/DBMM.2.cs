/*
 * Parses a 22-character fixed-width record from a buffer at a given offset. The record holds KE,
 * two one-character flags and two 8-digit period fields. The fields are registered with a CFeld
 * helper, the lengths are checked, and then the setters are called in order. This stops as soon as
 * KennungKorrekt is false, leaving the later properties null.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBMM : BausteinGemeinsam
    {
        public DBMM(string zeile, int offset)
        {
            // Set first so the error messages can name the record type.
            this.SteinTyp = BauSteinTyp.DBMM;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", this.GetSteinTyp(this.SteinTyp)));
            }
            // The widths sum to the record length: 4 + 1 + 1 + 8 + 8 = 22.
            this.Laenge = 22;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;
            var helper = new CFeld(this.Zeile, this.OffSet);
            // Start and end columns are 1-based and inclusive, and the third number is the width.
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMOME", this.SetMonatsmeldung, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
           
            // Compares the whole buffer length with 22. For example, a 20-character buffer is
            // rejected.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // ZREN must end at column 22, the declared Laenge.
            if (this.Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", this.GetSteinTyp(this.SteinTyp)));
            }

            

            // Must come before the loop, since every setter reads through this.CFeldHelper.
            this.CFeldHelper = helper;
            // KE is processed first. A false KennungKorrekt after any setter returns early, so the
            // fields after it are never read.
            foreach (CFeld.Feld feld in helper.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Each setter stores the helper's string for its field name and occurrence index 0.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMonatsmeldung(string name, int index)
        {
            this.Monatsmeldung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            this.ZeitraumBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            this.ZeitraumEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// These properties are read-only outside the class and stay null when parsing stopped
        /// before their field.
        /// </summary>
        public string Stornierung { get; private set; }

        public string Monatsmeldung { get; private set; }

        public string ZeitraumBeginn { get; private set; }

        public string ZeitraumEnde { get; private set; }
    }
}
