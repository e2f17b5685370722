/*
 * Reads one DBAN block from a fixed-width record string into address properties. The constructor
 * first checks the buffer. It then registers each field with its 1-based start and end position,
 * its length and a setter. Next it checks that the buffer is long enough and that the last field
 * ends exactly at the block length. Finally it runs the setters in registration order. Each setter
 * pulls its field's text through CFeldHelper, so that helper must be assigned before the setters
 * run.
 */
using Solratia.svnet.enums.svnet;
using Solratia.svnet.Feld;
using Solratia.svnet.helper;
using Solratia.svnet.Messages;
using System;


namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Der Baustein DBAN (AnP Kassenadresse) im SV-Meldesystem.
    /// </summary>
    public class DBAN : BausteinGemeinsam
    {

        ///<param name="zeile">Der BausteinString wird in der Datenaufbereitung gefüllt.</param>
        ///<param name="offset">Gibt die Startstelle im String beim Lesen des Bausteins an (z.B. in einem Messages-Satz)</param>
        public DBAN(string zeile, int offset)
        {
            // The type is set first so the error messages below can name the block.
            this.SteinTyp = BauSteinTyp.DBAN;

            // A null or empty buffer is rejected with an ArgumentException before any field is
            // read.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

           

            // 133 is the end position of the last field, ADRZU, which runs from 94 to 133; the
            // layout check further down throws if the two ever disagree.
            this.Laenge   = 133;
            this.OffSet   = offset;
            
            MaxAnzahl = 1;
            Anzahl = 1;

            this.Zeile = zeile;


            // vorhandene Zeile parsen ...
            CFeld parsing = new CFeld(this.Zeile, this.OffSet);
            // DBAN-Kennung  = Syntax-Check
            parsing.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));

            // Each length is end minus start plus one; for example PLZ runs from 8 to 17, which is
            // 10 characters.
            parsing.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LDKZ", SetLaenderKennzeichen, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(8, 17, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PLZ", SetPlz, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(18, 51, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrt, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(52, 84, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasse, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(85, 93, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NR", SetHausNr, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(94, 133, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ADRZU", SetAdrZusatz, BauSteinTyp.Ohne));

            // A buffer shorter than 133 characters throws instead of being parsed.
            if (Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            // Guards the layout: adding or resizing a field without updating Laenge makes
            // construction fail here.
            if (this.Laenge != parsing.Felder[parsing.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            this.CFeldHelper = parsing;

            /* Syntax-Prüfungen */
            foreach (CFeld.Feld feld in parsing.Felder)
            {
                // Every field is read with index 0 because this block occurs once. After each
                // setter the loop stops as soon as KennungKorrekt is false, so the later
                // properties stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }






        private void SetLaenderKennzeichen(string name, int index)
        {
            this.LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            this.Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            this.Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            this.Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            this.HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAdrZusatz(string name, int index)
        {
            this.AdrZusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// These values are filled only by the setters during construction and hold whatever
        /// GetFieldValueToString returned for their field.
        /// </summary>
        public string LaenderKennzeichen { get; private set; }
        public string Plz { get; private set; }
        public string Ort { get; private set; }
        public string Strasse { get; private set; }
        public string HausNr { get; private set; }
        public string AdrZusatz { get; private set; }



    }
}
