/*
 * Parses one fixed-width DBAN record from a text buffer into six string properties. The
 * constructor first validates the buffer and then registers seven fields with their character
 * positions in a CFeld helper. It checks the declared record length against the last field's end
 * and then runs each field's setter in registration order. Each private setter fetches its value
 * by field name from CFeldHelper, so CFeldHelper must be assigned before any setter runs.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBAN : BausteinGemeinsam
    {
        public string LaenderKennzeichen { get; private set; }
        public string Plz { get; private set; }
        public string Ort { get; private set; }
        public string Strasse { get; private set; }
        public string HausNr { get; private set; }
        public string AdrZusatz { get; private set; }

        public DBAN(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAN;

            // A null or empty buffer is rejected before any other state is set.
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            Laenge = 133;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            var feldHelper = new CFeld(Zeile, OffSet);
            // In each field the first three numbers fit start, end and length, since length equals
            // end minus start plus one; for example, PLZ at 8 to 17 gives 10. The fields run
            // without gaps from 1 to 133.
            feldHelper.Add(new CFeld.Feld(1,4,4,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"KE",SetKennung,BauSteinTyp.Ohne)); 
            feldHelper.Add(new CFeld.Feld(5,7,3,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.MussangabeBedingungen,"LDKZ",SetLaenderKennzeichen)); 
            feldHelper.Add(new CFeld.Feld(8,17,10,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.MussangabeBedingungen   ,"PLZ",SetPlz)); 
            feldHelper.Add(new CFeld.Feld(18,51,34,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"ORT",SetOrt));
            feldHelper.Add(new CFeld.Feld(52,84,33,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"STR",SetStrasse));
            feldHelper.Add(new CFeld.Feld(85,93,9,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"NR",SetHausNr));
            feldHelper.Add(new CFeld.Feld(94,133,40,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"ADRZU",SetAdrZusatz));

            // Both checks run only after all fields are added. The buffer needs at least 133
            // characters, and the last field must end at Laenge, so adding a field after ADRZU or
            // changing Laenge on its own makes construction throw.
            if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            CFeldHelper = feldHelper;
            foreach (var feld in feldHelper.Felder) 
            { 
                // Setters run in list order with index 0. Once KennungKorrekt reads false the
                // constructor returns, and the remaining properties stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }

        private void SetLaenderKennzeichen(string name, int index)
        {
            LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAdrZusatz(string name, int index)
        {
            AdrZusatz = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
