/*
 * Parses one DBEU block from a fixed-width line of 27 characters made up of KE, a 3-digit GBLD and
 * a 20-character EUVSNR. It validates and fills the block the same way the single-layout blocks
 * do, with the setters run in order and an early stop once KennungKorrekt is false.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBEU : BausteinGemeinsam
    {
        #region DBEU

        public DBEU(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBEU;

            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            Laenge = 27;
            OffSet = offset;
            // MaxAnzahl is 99 here, while Anzahl still starts at 1.
            MaxAnzahl = 99;
            Anzahl = 1;

            Zeile = zeile;

            CFeld cField = new CFeld(Zeile, OffSet);

            cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cField.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBLD", SetGeburtsLand));
            cField.Add(new CFeld.Feld(8, 27, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EUVSNR", SetEUVsNr));

            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // EUVSNR ends at 27, which matches Laenge.
            if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));


            CFeldHelper = cField;

            foreach (CFeld.Feld f in cField.Felder)
            {
                f.Setter(f.Name, 0);

                if (!KennungKorrekt)
                    return;
            }
        }

        #endregion DBEU
        void SetGeburtsLand(string name, int index) { GeburtsLand = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetEUVsNr(string name, int index) { EUVsNr = this.CFeldHelper.GetFieldValueToString(name, index); }

        /// <summary>
        /// Unlike the read-only properties of the other blocks, these have public setters, so
        /// callers can replace the parsed values.
        /// </summary>
        public string GeburtsLand { get; set; }
        public string EUVsNr { get; set; }
    }
}
