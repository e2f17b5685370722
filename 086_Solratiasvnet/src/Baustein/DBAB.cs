/*
 * Parses and writes the DBAB block, a 51-character section with the country code, postal code and
 * place name of the workplace. It follows the same sequence as DBAA: build the field list, check
 * the length and the layout, install the list as CFeldHelper, then run the setters with the
 * identifier first. For output it rebuilds the list from the current properties.
 */
using System;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Die Datenbausteinklasse DBAB ist für die Beschaeftigungsbetriebsstätte zuständig.
    /// </summary>
    public class DBAB : BausteinGemeinsam
    {
        public DBAB()
        {
            SteinTyp = BauSteinTyp.DBAB;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than 51
        /// characters, or for an identifier other than DBAB.
        /// </summary>
        public DBAB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAB;
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(@"Der Puffer für den """ + GetSteinTyp(SteinTyp) + @""" darf nicht leer sein!");
            Laenge = 51;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            Feld.CFeld f = SetFelder();

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // BESCHAEFTIGUNGSORT, the last field, spans 18 to 51, so its end must equal Laenge of
            // 51.
            if (Laenge != f.Felder[f.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(@"Die Länge des """ + GetSteinTyp(SteinTyp) + @""" ist falsch definiert");
            }

            // Installed before the loop because the setters read through CFeldHelper.
            CFeldHelper = f;

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                // Wenn die Kennung nicht DBAB ist ' KennungKorrekt = false' wird der SetWert nicht ausgeführt. 
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// The fields are contiguous, 1-based and inclusive: 1–4 identifier, 5–7 country code, 8–17
        /// postal code, 18–51 place name. Each length is end minus start plus one, e.g. 18 to 51
        /// gives 34.
        /// </summary>
        private Feld.CFeld SetFelder()
        {
            Feld.CFeld f = new Feld.CFeld(Zeile, OffSet);
            // Kennung
            f.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            // Ländercode der Betriebsstätte 
            f.Add(new Feld.CFeld.Feld(5, 7, 3, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "LAENDERKENNZ BESCHAEFTIGUNGSORT", SetLaenderKennz , LaenderKennz, BauSteinTyp.Ohne));
            // PLZ der Betriebsstätte
            f.Add(new Feld.CFeld.Feld(8, 17, 10, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "PLZ BESCHAEFTIGUNGSORT", SetPlz, Plz, BauSteinTyp.Ohne));
            // Ortsname der Betriebsstätte
            f.Add(new Feld.CFeld.Feld(18, 51, 34, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "BESCHAEFTIGUNGSORT", SetOrt, Ort, BauSteinTyp.Ohne));
            return f;
        }

     
        private void SetLaenderKennz(string name, int index)
        {
            LaenderKennz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Inhalt Laenderkennzeichen der Beschaeftigungsbetriebsstätte
        /// </summary>
        public string LaenderKennz { get; set; }

      
        /// <summary>
        /// Inhalt PLZ.
        /// </summary>
        public string Plz { get; set; }

        /// <summary>
        /// Inhalt Ort.
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Kennung is reset to DBAB first, because the rebuilt list copies each property's value
        /// when it is built.
        /// </summary>
        public override string ToString()
        {
            Kennung = GetSteinTyp(SteinTyp);
            Feld.CFeld f = SetFelder();

            StringBuilder s = new StringBuilder(string.Empty);

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                s.Append(f.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return s.ToString();
        }
    }
}
