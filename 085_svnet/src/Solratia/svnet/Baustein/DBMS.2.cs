/*
 * Parses a 22-character fixed-width record from a buffer at a given offset. The record holds KE,
 * two one-character flags and two 8-digit period fields. The fields are registered with a CFeld
 * helper, the total length is checked, and the setters are called in field order. This ends early
 * once KennungKorrekt is false, leaving the later properties null.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBMS : BausteinGemeinsam
    {
        public DBMS(string zeile, int offset)
        {
            // Set first so the error messages can name the record type.
            this.SteinTyp = BauSteinTyp.DBMS;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", this.GetSteinTyp(this.SteinTyp)));
            }
            // The widths 4 + 1 + 1 + 8 + 8 add up to this length of 22.
            this.Laenge = 22;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;
            var helper = new CFeld(this.Zeile, this.OffSet);
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            // This one-character flag is declared Numerisch, unlike the two-column flag slot at
            // the same position in the other 22-character layout.
            helper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSOZA", this.SetSozialausgleich, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
           
            // Compares the whole buffer length with 22. For example, a 21-character buffer is
            // rejected.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // ZREN must end at column 22, so the table and Laenge stay consistent.
            if (this.Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", this.GetSteinTyp(this.SteinTyp)));
            }

           

            // Assigned before the loop because every setter reads through this.CFeldHelper.
            this.CFeldHelper = helper;
            // Setters run in added order, KE first. Returning on a false KennungKorrekt leaves the
            // properties after that field null.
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
        /// Each setter stores the helper's string for its field name and the occurrence index
        /// passed in, which is always 0 here.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSozialausgleich(string name, int index)
        {
            this.Sozialausgleich = this.CFeldHelper.GetFieldValueToString(name, index);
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

        public string Sozialausgleich { get; private set; }

        public string ZeitraumBeginn { get; private set; }

        public string ZeitraumEnde { get; private set; }
    }
}
