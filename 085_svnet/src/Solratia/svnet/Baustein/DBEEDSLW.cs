/*
 * Parses the 30-character DBEEDSLW block into four strings: two begin dates, an end date and an
 * end-reason code. The constructor defines the fields on a CFeld helper, checks the layout, then
 * calls each field's setter. Each setter reads the value back through CFeldHelper by name and
 * index and stores it in a property. Reading stops at the first setter after which KennungKorrekt
 * is false.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unterstrukturen eines Bausteines ohne ein eigenes Kennung; hier: DBEEDSLW
    /// Baustein DBEEDSLW:Daten zu einer weiteren EEL-Art
    /// </summary>
    public class DBEEDSLW : BausteinGemeinsam
    {
        public DBEEDSLW(string zeile, int offset)
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBEEDSLW;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // 30 is 4 characters for KE, plus three 8-digit dates, plus a 2-digit reason. It
            // matches the end of EEL-ENDEGRUND at positions 29 to 30.
            Laenge = 30;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // die Kennung muss in jeden Baustein
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "KE"
                , SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Eigene EEL
            // Feld: beginn
            // Datentyp UVVVTTMMMM vom Typ: Datum in Textform (YYYYMMDD) Min: 01.01.1924 (19240101) 
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "EEL-ABAG"
                , SetBeginnEelArbeitgeber, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: beginnSvTrager
            // Datentyp UVVVTTMMMM vom Typ: Datum in Textform (YYYYMMDD) Min: 01.01.1924 (19240101) 
            cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "EEL-ABSV"
                , SetBeginnEelSvTraeger, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: ende
            // Datentyp UVVVTTMMMM vom Typ: Datum in Textform (YYYYMMDD) Min: 01.01.1924 (19240101) 
            cFeld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen
                , "EEL-ENDE"
                , SetEndeEel, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: EEL-ENDEGRUND
            cFeld.Add(new CFeld.Feld(29, 30, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "EEL-ENDEGRUND"
                , SetGrundEndeEel, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Pruefung
            if (this.Zeile.Length < this.Laenge)
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            // Fails construction if the field table and Laenge disagree. The check before it only
            // compares the total line length with Laenge.
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");

            // Setters read through CFeldHelper, so it must be assigned before the loop.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Index 0 is used because this block occurs once.
                feld.Setter(feld.Name, 0);
                if (KennungKorrekt == false) return;
            }
        }

        private void SetBeginnEelArbeitgeber(string name, int index)
        {
            // The dates stay as the raw eight-character YYYYMMDD text even though the field is
            // declared Numerisch. No conversion to a date happens here.
            BeginnEelArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string BeginnEelArbeitgeber { get; private set; }
        private void SetBeginnEelSvTraeger(string name, int index)
        {
            BeginnEelSvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string BeginnEelSvTraeger { get; private set; }
        private void SetEndeEel(string name, int index)
        {
            // EEL-ENDE is the only field here marked MussangabeBedingungen. Its setter stores the
            // text the same way as the others.
            EndeEel = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string EndeEel { get; private set; }
        private void SetGrundEndeEel(string name, int index)
        {
            // The two-digit reason code is stored as a string rather than parsed into a number.
            GrundEndeEel = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string GrundEndeEel { get; private set; }

    }
}
