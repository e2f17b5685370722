/*
 * Parses one repetition of the DBVO sub-segment, 33 characters in five fields, from a line at a
 * given offset. After checking the buffer and the layout, the constructor stores the CFeld helper
 * and runs each field's setter for the repetition index, filling the public string properties.
 * Unlike the other sub-segments it starts Anzahl at 0, and only BeginnAu can raise it.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    public class DBVOAU : UnterBauStein
    {
        public DBVOAU(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBVO;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            Laenge = 33;

            OffSet = offset;
            MaxAnzahl = index + 1;
            // Because this starts at 0, Anzahl is 1 after construction when BeginnAu is non-empty
            // and 0 otherwise.
            Anzahl = 0;
            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet, MaxAnzahl);

            // The two leading 8-column fields are alphanumeric and marked MussangabeBedingungen,
            // while KENNAU and the two trailing 8-column fields are numeric Mussangabe. The
            // columns run from 1 to 33 without gaps: 8 + 8 + 1 + 8 + 8 = 33.
            cFeldHelper.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINNAU", SetBeginnAu));
            cFeldHelper.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDEAU", SetEndeAu));
            cFeldHelper.Add(new CFeld.Feld(17, 17, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNAU", SetArbeitsUnfaehigkeit));
            cFeldHelper.Add(new CFeld.Feld(18, 25, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEILBEGIAU", SetBeginnN));
            cFeldHelper.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEILENDEAU", SetEndeN));

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This compares Laenge, 33, with the end column of the last field, TEILENDEAU, which
            // is also 33.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

           CFeldHelper = cFeldHelper;

            // This loop must follow the CFeldHelper assignment, because every setter reads from
            // that property.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
            } 
        }

        private void SetBeginnAu(string name, int index)
        {
            BeginnAu = CFeldHelper.GetFieldValueToString(name, index);

            // This is the only place Anzahl changes after the constructor sets it.
            if (!String.IsNullOrEmpty(BeginnAu))
            {
                Anzahl++;
            }
        }

        private void SetEndeAu(string name, int index)
        {
            EndeAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsUnfaehigkeit(string name, int index)
        {
            ArbeitsUnfaehigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnN(string name, int index)
        {
            BeginnN = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEndeN(string name, int index)
        {
            EndeN = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Public Methoden

        public string BeginnAu { get; private set; }

        public string EndeAu { get; private set; }

        public string ArbeitsUnfaehigkeit { get; private set; }

        public string BeginnN { get; private set; }

        public string EndeN { get; private set; }

        #endregion
    }
}
