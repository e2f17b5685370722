/*
 * Splits a 27-character fixed-width block into an identifier, a three-digit numeric field and a
 * 20-character field, and stores the last two as string properties. The fields are registered in a
 * CFeld helper, and then each field's setter runs in order until KennungKorrekt reads false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein {
    public class DBEU : BausteinGemeinsam {
        public DBEU(string zeile, int offset) {
            SteinTyp = BauSteinTyp.DBEU;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            Laenge = 27;
            OffSet = offset;
            // MaxAnzahl allows up to 99 of this block, while each instance parses exactly one, so
            // Anzahl starts at 1.
            MaxAnzahl = 99;
            Anzahl = 1;
            Zeile = zeile;

            CFeld helper = new CFeld(Zeile, OffSet);
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",            SetKennung,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch,      CFeld.Feld.ArtTyp.Mussangabe, "GBLD",          SetGeburtsLand,
                                    BauSteinTyp.Ohne));
            // The last field spans positions 8 to 27, which is 20 characters, and it must end at
            // Laenge or the check below throws.
            helper.Add(new CFeld.Feld(8, Laenge, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EUVSNR", SetEUVsNr,
                                    BauSteinTyp.Ohne));

            if (Zeile.Length < Laenge)
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // Assigned before the loop, because SetGeburtsLand and SetEUVsNr read through
            // CFeldHelper.
            CFeldHelper = helper;
            foreach (var feld in helper.Felder) {
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }

        private void SetGeburtsLand(string name, int index) {
            GeburtsLand = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEUVsNr(string name, int index) {
            EUVsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string GeburtsLand { get; set; }
        public string EUVsNr      { get; set; }
    }
}
