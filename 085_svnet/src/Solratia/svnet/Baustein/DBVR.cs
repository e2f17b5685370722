/*
 * Reads a 20-character DEÜV reference block from a line at a given offset into three string
 * properties. The constructor checks the input, describes each fixed-width field in a CFeld table,
 * then calls each field's setter in table order. The setters read their value back through the
 * CFeldHelper that the constructor stores, so that table must be stored before any setter runs.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DEÜV-Blockvorspann Referenzdaten Offsetzeiten
    /// </summary>
    public class DBVR : BausteinGemeinsam
    {
        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; private set; }
        /// <summary>
        /// Bereichsnummer
        /// </summary>
        public string Bereichsnummer { get; private set; }
        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        public string Versicherungsnummer { get; private set; }

        /// <summary>
        /// Konstrukor
        /// </summary>
        /// <param name="zeile">die zu prüfende Zeile</param>
		/// <param name="offset">Zeilen-Offset Wert</param>
        public DBVR(string zeile, int offset) : base()
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBVR;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }
            Laenge = 20;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            this.Zeile = zeile;


            // The field table reads Zeile starting at OffSet; the positions below count from 1
            // within the block.
            CFeld cf = new CFeld(Zeile, OffSet);

            // Each Feld gives its from-position, to-position and width, both ends included:
            // positions 1–4 are 4 characters, 9–20 are 12.
            cf.Add(new CFeld.Feld(0x0001, 0x0004, 0x0004, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(0x0005, 0x0006, 0x0002, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GDMQ", SetAbgabegrund, BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(0x0007, 0x0008, 0x0002, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRNR", SetBereichsnummer, BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(9, 20, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VSNRZH", SetVersicherungsnummer, BauSteinTyp.Ohne));


            // This compares the whole line with the 20-character block length, whatever the
            // offset.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // The last field must end at position 20, so the field table and Laenge agree;
            // changing one means changing the other.
            if (Laenge != cf.Felder[cf.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // This must come before the setter loop, because every setter reads its value through
            // CFeldHelper.
            this.CFeldHelper = cf;

            foreach (CFeld.Feld f in cf.Felder)
            {
                f.Setter(f.Name, 0);
                // Once KennungKorrekt is false, the remaining setters are skipped and their
                // properties stay null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Abgabegrund
        /// </summary>
        /// <param name="name">FeldName</param>
        /// <param name="index">Index (default = 0)</param>
        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Bereichsnummmer
        /// </summary>
        /// <param name="name">FeldName</param>
        /// <param name="index">Index (default = 0)</param>
        private void SetBereichsnummer(string name, int index)
        {
            this.Bereichsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        /// <param name="name">FeldName</param>
        /// <param name="index">Index (default = 0)</param>
        private void SetVersicherungsnummer(string name, int index)
        {
            this.Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
