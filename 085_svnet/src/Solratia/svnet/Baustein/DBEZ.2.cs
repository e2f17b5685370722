/*
 * Parses a DBE-Z record whose layout depends on versionsNrAlg: "02" or "03" give six fields over
 * 25 characters, and any other value gives six fields over 23. The constructor picks the layout
 * and checks the buffer length and that the last field ends at Laenge. It then stores the CFeld
 * table in CFeldHelper and runs each field's setter in table order. Each private setter copies one
 * field's text into a property, and the loop stops once KennungKorrekt is false after a setter.
 */
using SOLRATIA.svnet.Feld;
using System;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// DBE-Z (Arbeitszeit)
    /// </summary>
    public class DBEZ : BausteinGemeinsam
    {
        /// <summary>
        /// All properties hold raw field text and remain null for any field the setter loop never
        /// reached.
        /// </summary>
        public string ArbeitszeitWoechentlich { get; private set; }
        public string GrundArbeitszeitAenderung { get; private set; }
        public string ArbeitszeitAenderungBeginn { get; private set; }     
        public string ArbeitszeitDurchschnittlWoechentl { get; private set; }     
        public string ArbeitstageDurchschnittlWoche { get; private set; }
        
        public DBEZ(string zeile, int offset, string versionsNrAlg)
        {
            // Set before validation so the error messages below can name the record type.
            SteinTyp = BauSteinTyp.DBEZ;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            // Laenge is not set here because it depends on the layout chosen below.
            OffSet = offset;
            MaxAnzahl = 99;
            Anzahl = 1;

            Zeile = zeile;

            CFeld cFeldHelper = new CFeld(Zeile, OffSet);
            // Only exactly "02" or "03" selects the long layout; any other value, null included,
            // falls to the 23-character branch.
            if (versionsNrAlg == "02" || versionsNrAlg == "03")
            {
                // In the long layout the first five fields are identical to the short one, and
                // only the last field differs.
                Laenge = 25;

                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", new CFeld.Feld.SetValue(SetArbeitszeitWoechentlich), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", new CFeld.Feld.SetValue(SetGrundArbeitszeitAenderung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(11, 18, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", new CFeld.Feld.SetValue(SetArbeitszeitAenderungBeginn), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(19, 22, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", new CFeld.Feld.SetValue(SetArbeitszeitDurchschnittlWoechentl), BauSteinTyp.Ohne));
                // Here the last field is three digits wide (23 to 25), which is why Laenge is 25.
                cFeldHelper.Add(new CFeld.Feld(23, 25, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", new CFeld.Feld.SetValue(SetArbeitstageDurchschnittlWoche), BauSteinTyp.Ohne));
            }
            else
            {
                // The short layout ends after a single digit at position 23.
                Laenge = 23;

                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", new CFeld.Feld.SetValue(SetArbeitszeitWoechentlich), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", new CFeld.Feld.SetValue(SetGrundArbeitszeitAenderung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(11, 18, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", new CFeld.Feld.SetValue(SetArbeitszeitAenderungBeginn), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(19, 22, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", new CFeld.Feld.SetValue(SetArbeitszeitDurchschnittlWoechentl), BauSteinTyp.Ohne));
                // Positions 23 to 23 give width 1 and make StelleBis 23, matching Laenge.
                cFeldHelper.Add(new CFeld.Feld(23, 23, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", new CFeld.Feld.SetValue(SetArbeitstageDurchschnittlWoche), BauSteinTyp.Ohne));
            }

            // This uses the Laenge of the chosen branch, so a 24-character buffer passes for the
            // short layout but throws for versions "02" and "03".
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Catches a branch whose Laenge and last field disagree: for example, Laenge 25 paired
            // with the one-digit last field would throw here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            // CFeldHelper has to be set before the loop because every setter reads through it.
            CFeldHelper = cFeldHelper;
            foreach (CFeld.Feld field in cFeldHelper.Felder)
            {
                field.Setter(field.Name, 0);
                // If the flag is false after the first (KE) field, the five data fields are never
                // read.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each setter matches the SetValue delegate shape and only copies the looked-up field text
        /// into its property.
        /// </summary>
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetGrundArbeitszeitAenderung(string name, int index)
        {
            GrundArbeitszeitAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitAenderungBeginn(string name, int index)
        {
            ArbeitszeitAenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitDurchschnittlWoechentl(string name, int index)
        {
            ArbeitszeitDurchschnittlWoechentl = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitstageDurchschnittlWoche(string name, int index)
        {
            ArbeitstageDurchschnittlWoche = CFeldHelper.GetFieldValueToString(name, index);
        }

    }
}
