/*
 * Parses one DBMI segment of a fixed-width record string into string properties such as names,
 * title, sex and birth date. The constructor checks the buffer length, builds a single CFeld table
 * of nine columns ending at 153, checks that end against Laenge, stores the table in CFeldHelper
 * and calls each column's setter in order. Each private setter reads its column back from
 * CFeldHelper by name. Parsing stops early if KennungKorrekt becomes false.
 */
using System;
using SolratiaFeld = Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    public class DBMI : BausteinGemeinsam
    {
        /// <summary>
        /// Like every property here, this stays null if the loop stops early after a wrong
        /// identifier.
        /// </summary>
        public string KennungArbnehmer { get; private set; }

        public string FamilienName { get; private set; }

        public string VorName { get; private set; }

        public string Vorsatz { get; private set; }

        public string Zusatz { get; private set; }

        public string Titel { get; private set; }

        public string Geschlecht { get; private set; }

        public string Geburtsdatum { get; private set; }

        /// <summary>
        /// Initialisiereung des DBMI Bausteines
        /// </summary>
        /// <param name="zeile">Feldinhalt CEXCH</param>
        /// <param name="offset">Position im Inhalt ab der gelesen werden soll</param>
        public DBMI(string zeile, int offset)
        {
            // Set first so that GetSteinTyp can name the segment in the error messages below.
            SteinTyp = BauSteinTyp.DBMI;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            //Länge des Bausteins ohne Kennung
            Laenge = 153;
            // The offset must be set before the length check, because the check uses it.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            // The buffer must reach past the offset by the full segment length. For example,
            // offset 10 needs at least 163 characters, although the message quotes only 153.
            if (zeile.Length < OffSet + Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge));
            }

            Zeile = zeile;

            // Unlike the DBME table, this one also receives MaxAnzahl, which is 1 here.
            SolratiaFeld cFeld = new SolratiaFeld(Zeile, OffSet, MaxAnzahl);
            cFeld.Add(new SolratiaFeld.Feld(1, 4,   4, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cFeld.Add(new SolratiaFeld.Feld(5, 24, 20, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "KEAN", SetKennungArbnehmer));
            cFeld.Add(new SolratiaFeld.Feld(25,54, 30, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "FMNA", SetFamilienName));
            cFeld.Add(new SolratiaFeld.Feld(55,84, 30, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "VONA", SetVorName));
            // Name prefix, name suffix and title use the Pflichtangabe kind, while the other
            // columns use Mussangabe.
            cFeld.Add(new SolratiaFeld.Feld(85,104,20, SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Pflichtangabe, "VOSA", SetVorsatz));
            cFeld.Add(new SolratiaFeld.Feld(105,124,20,SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Pflichtangabe, "NAZU", SetZusatz));
            cFeld.Add(new SolratiaFeld.Feld(125,144,20,SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Pflichtangabe, "TITEL", SetTitel));
            cFeld.Add(new SolratiaFeld.Feld(145,145, 1,SolratiaFeld.Feld.DatenTyp.AlphaNumerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "GE", SetGeschlecht));
            // Birth date is the only numeric column. Its end, 153, is the value the check below
            // compares with Laenge.
            cFeld.Add(new SolratiaFeld.Feld(146,153, 8,SolratiaFeld.Feld.DatenTyp.Numerisch, SolratiaFeld.Feld.ArtTyp.Mussangabe, "GBDT", SetGeburtsdatum));
            
            //Prüfen ob die Liste Felder korrekt ist
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            //Reihenfolge der Felder im CFeld enthalten
            CFeldHelper = cFeld;

            // Calls each setter in table order, starting with SetKennung for KE. The loop breaks
            // as soon as KennungKorrekt is false.
            foreach (var feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// All setters share one shape: they read the named column at the given index from
        /// CFeldHelper.
        /// </summary>
        private void SetKennungArbnehmer(string name, int index)
        {
            KennungArbnehmer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFamilienName(string name, int index)
        {
            FamilienName = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorName(string name, int index)
        {
            VorName = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorsatz(string name, int index)
        {
            Vorsatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZusatz(string name, int index)
        {
            Zusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTitel(string name, int index)
        {
            Titel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeschlecht(string name, int index)
        {
            Geschlecht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeburtsdatum(string name, int index)
        {
            Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
        }

    }
}
