/*
 * Reads one fixed-width record of 73 characters into two string properties: a 72-character
 * alphanumeric field and a one-digit numeric field. The constructor registers both field
 * definitions with a CFeld helper, checks the line length and the layout end, stores the helper,
 * and then calls each field's setter, which reads its value back through the helper by name and
 * index.
 */
using System;
using Solratia.svnet.Baustein.BausteinGemeinsam;
using Solratia.svnet.Feld;

namespace Solratia.svnet.BausteinSub
{
    public class DBFUFU : UnterBauStein
    {
        public string StammdatenFehler { get; private set; }
        public string QmDatenbank { get; private set; }

        public DBFUFU(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBFU;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) +
                                            "\" darf nicht leer sein!");
            }

            OffSet = offset;
            // MaxAnzahl is one more than the index passed in, so index 0 gives MaxAnzahl 1.
            MaxAnzahl = index + 1;
            Anzahl = 1;

            Zeile = zeile;
            Laenge = 73;

            var cFeldHelper = new CFeld(Zeile, OffSet);
            cFeldHelper.Add(new CFeld.Feld(1, 72, 72, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                            CFeld.Feld.ArtTyp.Mussangabe,
                                            "FU",
                                            SetStammdatenFehler,
                                            BauSteinTyp.Ohne));

            cFeldHelper.Add(new CFeld.Feld(73, 73, 1, CFeld.Feld.DatenTyp.Numerisch,
                                            CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                            "QMDB",
                                            SetQmDatenbank,
                                            BauSteinTyp.Ohne));

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }
            // The last registered field must end exactly at Laenge; here the second field ends at
            // 73, so the check passes, while moving a field end without changing Laenge makes the
            // constructor throw.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // The helper must be stored before the setter loop, because every setter reads its
            // value through CFeldHelper.
            CFeldHelper = cFeldHelper;
            foreach (var field in cFeldHelper.Felder)
            {
                field.Setter(field.Name, index);
            }
        }

        private void SetStammdatenFehler(string name, int index)
        {
            StammdatenFehler = CFeldHelper.GetFieldValueToString(name, index);
            // Anzahl starts at 1 in the constructor and becomes 2 when the value read for the
            // first field is non-empty; a value that comes back empty leaves it at 1.
            if (!string.IsNullOrEmpty(StammdatenFehler))
            {
                Anzahl++;
            }
        }

        private void SetQmDatenbank(string name, int index)
        {
            QmDatenbank = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
