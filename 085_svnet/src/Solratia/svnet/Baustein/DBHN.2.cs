/*
 * Parses one fixed-width DBHN segment from a text line, starting at a given offset, and picks one
 * of two layouts by the algorithm version number. The constructor checks the buffer and registers
 * three field definitions on a CFeld helper. It then verifies that the buffer and the layout
 * lengths agree. Finally it calls each field's setter, which reads the value back through the
 * helper into a public string property. The helper must be stored in CFeldHelper before the
 * setters run, because they read from that property.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBHN : BausteinGemeinsam
    {
        public DBHN(string zeile, int offset, string versionsNrAlg)
        {
            SteinTyp = BauSteinTyp.DBHN;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet);

            #region Fachliche Prüfungen

            // Versions "02" and "03" use 8-character fields for a total of 20 characters. Any
            // other value, including null, takes the 84-character layout with 40-character fields.
            if (versionsNrAlg == "02" || versionsNrAlg == "03")
            {
                Laenge = 20;

                // Field arguments are start column, end column and width, where width equals end
                // minus start plus one, e.g. 5 to 12 gives 8.
                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", SetTagDerAusgabe));
                cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", SetTagDerAblieferung));
            }

            else
            {
                Laenge = 84;

                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                cFeldHelper.Add(new CFeld.Feld(5, 44, 40, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", SetTagDerAusgabe));
                cFeldHelper.Add(new CFeld.Feld(45, 84, 40, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", SetTagDerAblieferung));
            }

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // This checks the layout itself: the last field must end exactly at Laenge, here 20 or
            // 84, so a mistyped end column is reported instead of read.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = cFeldHelper;

            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // DBHN holds a single occurrence, so every setter reads index 0.
                feld.Setter(feld.Name, 0);

                // This is checked after each setter. As soon as KennungKorrekt is false the loop
                // ends, and the later properties keep their default null.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
            #endregion
        }

        private void SetTagDerAusgabe(string name, int index)
        {
            TagDerAusgabe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTagDerAblieferung(string name, int index)
        {
            TagDerAblieferung = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Public Methoden

        public string TagDerAusgabe
        {
            get; private set;
        }

        public string TagDerAblieferung
        {
            get; private set;
        }

        #endregion
    }
}
