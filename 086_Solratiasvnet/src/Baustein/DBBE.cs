/*
 * Parses and rebuilds a 28-character DBBE block: KE plus three eight-character fields,
 * ZAHL-BEGINN, BEITRPFLBRUTTO and BEITRPFLNETTO. Parsing runs in the same order as the other
 * blocks: buffer check, layout, length checks, CFeldHelper assignment, then the setter delegates.
 * ToString writes the fields back from the properties.
 */
namespace Solratia.svnet.Baustein
{
    using System;

    public class DBBE : BausteinGemeinsam
    {
        public DBBE()
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBBE;
        }

        /// <summary>
        /// Throws ArgumentException for an empty buffer, for fewer than 28 (0x1c) characters in
        /// zeile, or for a layout whose last field does not end at column 28.
        /// </summary>
        public DBBE(string zeile, int offset)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBBE;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            this.Laenge = 0x1c;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;
            Solratia.svnet.Feld.CFeld fields = this.SetFelder();
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            if (this.Laenge != fields.Felder[fields.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }
            // Must be set before the loop, because every setter reads its text through
            // CFeldHelper.
            this.CFeldHelper = fields;
            // Setters run with index 0 in layout order. Once KennungKorrekt is false, the
            // constructor returns and the remaining properties stay null.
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
        /// Every field is AlphaNumerisch and Mussangabe, so all three values are held as text.
        /// After KE they take columns 5-12, 13-20 and 21-28 (0x15-0x1c), 8 characters each.
        /// </summary>
        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            Solratia.svnet.Feld.CFeld feld2 = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZAHL-BEGINN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetZahlBeginn), this.ZahlBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BEITRPFLBRUTTO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetBeitrPflBrutto), this.BeitrPflBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(0x15, 0x1c, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "BEITRPFLNETTO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetBeitrPflNetto), this.BeitrPflNetto, BausteinGemeinsam.BauSteinTyp.Ohne));
            return feld2;
        }

        /// <summary>
        /// Each setter copies the raw field text into its property; the three are bound to their
        /// fields only through SetFelder.
        /// </summary>
        private void SetBeitrPflBrutto(string name, int index)
        {
            this.BeitrPflBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrPflNetto(string name, int index)
        {
            this.BeitrPflNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZahlBeginn(string name, int index)
        {
            this.ZahlBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string BeitrPflBrutto { get; set; }

        public string BeitrPflNetto { get; set; }

        public string ZahlBeginn { get; set; }

        /// <summary>
        /// Writes KE from the block type, not from the parsed Kennung, then the three fields in
        /// column order.
        /// </summary>
        public override string ToString()
        {
            this.Kennung = GetSteinTyp(this.SteinTyp);
            Solratia.svnet.Feld.CFeld feld = this.SetFelder();
            System.Text.StringBuilder builder = new System.Text.StringBuilder(string.Empty);
            foreach (Solratia.svnet.Feld.CFeld.Feld feld2 in feld.Felder)
            {
                builder.Append(feld.GetFieldValue(feld2.Name, feld2.FieldValue));
            }
            return builder.ToString();
        }
    }
}
