/*
 * Parses one repetition of the DBBF sub-segment, a single 72-character alphanumeric field, from a
 * line at a given offset and exposes it as BestandsFehler. The constructor checks its input and
 * defines the field on a CFeld helper sized by the repetition index. It then stores the helper and
 * runs the setter for that index.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    public class DBBFBF : UnterBauStein
    {
        public DBBFBF(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBBF;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            OffSet = offset;
            // This is one past the requested repetition, e.g. index 2 gives 3, and it is passed to
            // the CFeld helper.
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet, MaxAnzahl);

            #region Fachliche Prüfungen

            Laenge = 72;

            cFeldHelper.Add(new CFeld.Feld(1, 72, 72, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BF", SetBestandsFehler));

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = cFeldHelper;

            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // The setter reads through CFeldHelper, so this loop must stay after the
                // assignment above.
                feld.Setter(feld.Name, index);
            }

            #endregion
        }

        private void SetBestandsFehler(string name, int index)
        {
            BestandsFehler = CFeldHelper.GetFieldValueToString(name, index);

            // Anzahl starts at 1, so a non-empty value leaves it at 2 and an empty one leaves it
            // at 1.
            if (!String.IsNullOrEmpty(BestandsFehler))
            {
                Anzahl++;
            }
        }

        #region Public Methoden

        public string BestandsFehler
        {
            get; private set;
        }

        #endregion
    }
}
