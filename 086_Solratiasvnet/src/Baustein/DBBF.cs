/*
 * Parses and rebuilds a DBBF block. A 20-character header (KE, the one-character count ANBF and a
 * 15-character RESERVE) is followed by AnzahlBf DBBFBF sub-blocks held in Daten. The constructor
 * reads the header first, because the count it yields decides how many sub-blocks are built, and
 * sums their lengths into LaengeBf. ToString writes the header and then each sub-block in list
 * order.
 */
namespace Solratia.svnet.Baustein
{
    using Solratia.svnet;
    using Solratia.svnet.BausteinSub;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class DBBF : BausteinGemeinsam
    {
        /// <summary>
        /// Sub-blocks in the order they were parsed or added; the default constructor starts with
        /// an empty list.
        /// </summary>
        public List<Solratia.svnet.BausteinSub.DBBFBF> Daten;

        public DBBF()
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBBF;
            this.Daten = new List<Solratia.svnet.BausteinSub.DBBFBF>();
        }

        public DBBF(string zeile, int offset)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBBF;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.LaengeBf = 0;
            this.Zeile = zeile;
            // 20 covers only the header: 4 + 1 + 15. Sub-block lengths are counted separately in
            // LaengeBf.
            this.Laenge = 20;
            this.Daten = new List<Solratia.svnet.BausteinSub.DBBFBF>();
            Solratia.svnet.Feld.CFeld fields = this.SetFelder();
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            if (this.Laenge != fields.Felder[fields.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }
            this.CFeldHelper = fields;
            // Uses break rather than return, so control reaches the sub-block loop, which itself
            // runs only while KennungKorrekt holds.
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in fields.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    break;
                }
            }
            // Every sub-block gets the same start position, OffSet + Laenge (just after the
            // header), plus its index i. With offset 0 and AnzahlBf 2, two DBBFBF objects are
            // built from position 20 with indexes 0 and 1. LaengeBf then becomes the sum of their
            // Laenge.
            for (int i = 0; i < this.AnzahlBf && this.KennungKorrekt; i++)
            {
                Solratia.svnet.BausteinSub.DBBFBF item = new Solratia.svnet.BausteinSub.DBBFBF(this.Zeile, this.OffSet + this.Laenge, i);
                this.Daten.Add(item);
                this.LaengeBf += item.Laenge;
            }
        }

        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            Solratia.svnet.Feld.CFeld feld2 = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANBF", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetAnzahlBf), this.AnzahlBf, BausteinGemeinsam.BauSteinTyp.Ohne));
            feld2.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 0x14, 15, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(this.SetReserve), this.Reserve, BausteinGemeinsam.BauSteinTyp.Ohne));
            return feld2;
        }

        /// <summary>
        /// Converts ANBF to int; this value bounds the sub-block loop in the constructor.
        /// </summary>
        private void SetAnzahlBf(string name, int index)
        {
            this.AnzahlBf = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetReserve(string name, int index)
        {
            this.Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        public int AnzahlBf { get; set; }

        /// <summary>
        /// Get-only, so it can be added to only in the constructor; after the default constructor
        /// it stays 0.
        /// </summary>
        public int LaengeBf { get; }

        public string Reserve { get; set; }

        /// <summary>
        /// The ANBF column is written from AnzahlBf, not from Daten.Count. Keep the two equal when
        /// Daten changes, so that the header count matches the sub-blocks appended after it.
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
            foreach (Solratia.svnet.BausteinSub.DBBFBF dbbfbf in this.Daten)
            {
                builder.Append(dbbfbf.ToString());
            }
            return builder.ToString();
        }
    }
}
