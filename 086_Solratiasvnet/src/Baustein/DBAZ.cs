/*
 * Parses and rebuilds a 22-character DBAZ block. The block holds KE plus the optional numeric
 * fields ArbeitszeitWoechentlich, ArbeitszeitVergleich, GrundArbeitszeitAenderung and
 * ArbeitszeitAenderungBeginn. The constructor checks the buffer, builds the layout and assigns
 * CFeldHelper. It then runs each field's setter delegate, stopping once KennungKorrekt is false.
 * ToString writes the same layout back from the current property values.
 */
namespace Solratia.svnet.Baustein
{
    using System;

    public class DBAZ : BausteinGemeinsam
    {
        public DBAZ()
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAZ;
        }

        /// <summary>
        /// Throws ArgumentException for an empty buffer, for a zeile shorter than 22 characters, or
        /// for a layout that does not end at column 22.
        /// </summary>
        public DBAZ(string zeile, int offset)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAZ;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            // Unlike DBAW, Laenge is fixed at 0x16 (22) before SetFelder runs, and no version is
            // involved.
            this.Laenge = 0x16;
            this.OffSet = offset;
            // MaxAnzahl is 0x63 (99) here, against 1 in DBAW and DBBE; Anzahl starts at 1.
            this.MaxAnzahl = 0x63;
            this.Anzahl = 1;
            this.Zeile = zeile;
            Solratia.svnet.Feld.CFeld fields = this.SetFelder();
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            // The last field, ARBEITSZEITAENDERUNG BEGINN, spans columns 15 to 22 (0x16), which
            // matches Laenge.
            if (this.Laenge != fields.Felder[fields.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }
            this.CFeldHelper = fields;
            // Same setter loop as in DBAW: index 0, layout order, and an early return when the KE
            // check fails.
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
        /// Every field after KE is a Kannangabe, unlike the Mussangabe fields of DBAW and DBBE.
        /// Widths add up as 4 + 4 + 4 + 2 + 8 = 22.
        /// </summary>
        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            Solratia.svnet.Feld.CFeld feld2 = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 8, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetArbeitszeitWoechentlich), this.ArbeitszeitWoechentlich, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(9, 12, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT VERGLEICH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetArbeitszeitVergleich), this.ArbeitszeitVergleich, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 14, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetGrundArbeitszeitAenderung), this.GrundArbeitszeitAenderung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(15, 0x16, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetArbeitszeitAenderungBeginn), this.ArbeitszeitAenderungBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            return feld2;
        }

        /// <summary>
        /// Each setter stores the raw text of its field through CFeldHelper. These private setters
        /// are reached only through the delegates registered in SetFelder.
        /// </summary>
        private void SetArbeitszeitAenderungBeginn(string name, int index)
        {
            this.ArbeitszeitAenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitszeitVergleich(string name, int index)
        {
            this.ArbeitszeitVergleich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            this.ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundArbeitszeitAenderung(string name, int index)
        {
            this.GrundArbeitszeitAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string ArbeitszeitAenderungBeginn { get; set; }

        public string ArbeitszeitVergleich { get; set; }

        public string ArbeitszeitWoechentlich { get; set; }

        public string GrundArbeitszeitAenderung { get; set; }

        /// <summary>
        /// Sets Kennung to the type code first so the KE column carries it. It then rebuilds the
        /// layout from the current properties and joins the formatted fields in column order.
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
