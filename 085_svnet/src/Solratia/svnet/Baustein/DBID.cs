/*
 * Parses the 44-character DBID block into two 20-character reference strings. The constructor
 * defines the fields on a CFeld helper, checks the layout, then runs each field's setter. Each
 * setter reads the value through CFeldHelper and stores it in a property. The constructor returns
 * early when KennungKorrekt becomes false.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unterstrukturen eines Bausteines ohne ein eigenes Kennung; hier: DBID
    /// Baustein DBID: Identifikationsmerkmale der SvNr
    /// </summary>
    public class DBID : BausteinGemeinsam
    {
        public DBID(string zeile, int offset)
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBID;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // 44 is 4 characters for KE plus two 20-character fields. It must equal the end of
            // AKVU at positions 25 to 44.
            Laenge = 44;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // die Kennung muss in jeden Baustein
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "KE"
                , SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Aktenzeichen der SV beim Übermittler
            cFeld.Add(new CFeld.Feld(5, 24, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "AKSZ",
                SetAktenzeichenSv, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Aktenzeichen des Verursachers der Schwerbehinderung oder Pflegebedürftigkeit 
            cFeld.Add(new CFeld.Feld(25, 44, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "AKVU",
                SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Pruefung
            if (this.Zeile.Length < this.Laenge)
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            // Throws if Laenge and the last field's end position differ, so a resized field cannot
            // go unnoticed. The preceding check compares the whole line length with Laenge and
            // does not add OffSet.
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");

            // Assigned before the loop because each setter reads through it.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                // An early return here leaves AktenzeichenSv and AktenzeichenVerursacher null.
                if (KennungKorrekt == false) return;
            }
        }


        private void SetAktenzeichenSv(string name, int index)
        {
            // Both fields are Pflichtangabe. The setter stores whatever text CFeldHelper returns,
            // with no further checks.
            AktenzeichenSv = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string AktenzeichenSv { get; private set; }
        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string AktenzeichenVerursacher { get; private set; }

    }
}
