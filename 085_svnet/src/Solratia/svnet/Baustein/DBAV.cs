/*
 * Parses the 13-character DBAV block from a fixed-width record string: a 4-character identifier, a
 * one-digit field and an 8-digit field. As in the other blocks, fields are registered with their
 * positions and the buffer and layout are checked against Laenge. Each setter then copies its
 * field text into a property via CFeldHelper.
 */
using System;
using Solratia.svnet.enums.svnet;
using Solratia.svnet.Feld;


namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Der Baustein DBAV im SV-Meldesystem.
    /// </summary>
    public class DBAV : BausteinGemeinsam
    {
        ///<param name="zeile">Der BausteinString wird in der Datenaufbereitung gefüllt.</param>
        ///<param name="offset">Gibt die Startstelle im String beim Lesen des Bausteins an (z.B. in einem Messages-Satz)</param>
        public DBAV(string zeile, int offset)
        {
            this.SteinTyp = BauSteinTyp.DBAV;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // 13 equals the end of AUAB, which runs from 6 to 13; the layout check below fails if
            // these drift apart.
            this.Laenge   = 13;
            this.OffSet   = offset;

            MaxAnzahl = 1;
            Anzahl = 1;

            this.Zeile = zeile;


            // vorhandene Zeile parsen ...
            CFeld parsing = new CFeld(this.Zeile, this.OffSet);
            // DBAV-Kennung  = Syntax-Check
            parsing.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
          
            parsing.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GRAV", SetGrundAnforderung, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUAB", SetBeginnAu, BauSteinTyp.Ohne));

            // Shorter buffers throw before any field is read.
            if (Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            if (this.Laenge != parsing.Felder[parsing.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

           // Set before the loop since SetGrundAnforderung and SetBeginnAu read through it.
           this.CFeldHelper = parsing;
            
            /*Syntax-Prüfungen*/
            foreach (CFeld.Feld feld in parsing.Felder)
            {
                // Index 0 is used because MaxAnzahl is one. The loop stops once KennungKorrekt is
                // false after a setter, so GrundAnforderung and BeginnAu may stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }

           
        }






        private void SetGrundAnforderung(string name, int index)
        {
            this.GrundAnforderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnAu(string name, int index)
        {
            this.BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
        }


        //Properties für Baustein DBAV
        public string GrundAnforderung { get; private set; }
        /// <summary>
        /// Both values stay as strings although their fields are registered as numeric.
        /// </summary>
        public string BeginnAu { get; private set; }
    }
}
