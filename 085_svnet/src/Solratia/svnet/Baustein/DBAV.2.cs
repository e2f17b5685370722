/*
 * Parses the short 13-character DBAV record into GrundAnforderung and BeginnAu, using the same
 * construct, validate and run-setters sequence as the other blocks. The layout is the identifier
 * at 1 to 4, a one-character numeric GRAV at 5, and an eight-character numeric AUAB at 6 to 13.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBAV : BausteinGemeinsam
    {
        public string GrundAnforderung { get; private set; }
        public string BeginnAu { get; private set; }

        public DBAV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAV;
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            Laenge = 13;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            var feldHelper = new CFeld(Zeile, OffSet);
            feldHelper.Add(new CFeld.Feld(1,4,4,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"KE",SetKennung,BauSteinTyp.Ohne)); 
            feldHelper.Add(new CFeld.Feld(5,5,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"GRAV",SetGrundAnforderung)); 
            feldHelper.Add(new CFeld.Feld(6,13,8,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"AUAB",SetBeginnAu)); 

            // A buffer shorter than 13 characters throws. So does any field list whose last end
            // position differs from 13.
            if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            // Must be assigned before the loop, because both setters read their values through
            // CFeldHelper.
            CFeldHelper = feldHelper;
            foreach (var feld in feldHelper.Felder) 
            { 
                // If KennungKorrekt is false after the KE setter runs, the constructor returns and
                // both properties stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }

        private void SetGrundAnforderung(string name, int index)
        {
            GrundAnforderung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBeginnAu(string name, int index)
        {
            BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
