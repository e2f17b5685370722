/*
 * Reads one repetition of the DBFR sub-segment, a single 8-character numeric field, from a line at
 * a given offset into Freistellung. It follows the same flow as the other sub-segments: check the
 * input, define the field on a CFeld helper, compare lengths, store the helper and run the setter
 * for the given index.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    public class DBFRFR : UnterBauStein
    {
        public DBFRFR(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBFR;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            // This must match the end column of the last field defined below, here 8.
            Laenge = 8;
            OffSet = offset;
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet, MaxAnzahl);

            cFeldHelper.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAG-nn", SetFreistellung));

            // Here the layout check runs before the buffer-length check, so a wrongly defined
            // layout is reported even when the buffer is also too short.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // The setter below reads from this property, so this assignment must come before the
            // loop.
            CFeldHelper = cFeldHelper;

            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        private void SetFreistellung(string name, int index)
        {
            Freistellung = CFeldHelper.GetFieldValueToString(name, index);

            // Anzahl goes from 1 to 2 when the field is non-empty; an empty value leaves it at 1.
            if (!String.IsNullOrEmpty(Freistellung))
            {
                Anzahl++;
            }
        }

        #region Public Methoden

        public string Freistellung
        {
            get;
            private set;
        }

        #endregion
    }
}
