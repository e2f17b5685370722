using System;
using System.Linq;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBMI Satzart
    /// </summary>
    public class DBMI : BausteinGemeinsam
    {

        /// <summary>
        /// Standardconstructor
        /// </summary>
        public DBMI()
        {
            // Only sets the block type, so Kennung is filled in later by ToString from SteinTyp
            // before the fields are written.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBMI;
        }

        /// <summary>
        /// Baustein für die DBMI Satzart
        /// </summary>
        /// <param name="zeile">Puffer der geparst werden soll</param>
        /// <param name="offset">Position ab der im Puffer ausgewertet werden soll</param>
        public DBMI(string zeile, int offset)
        {
            // SteinTyp is set before the null check because the error message names the block
            // through GetSteinTyp(SteinTyp).
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBMI;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }


            // 153 must equal StelleBis of the last field in SetFelder, or the constructor throws
            // below.
            Laenge = 153;
            OffSet = offset;
            // A DBMI occurs once per record, so parsing always uses index 0.
            MaxAnzahl = 1;
            Anzahl = 1;

            // The buffer must hold the whole block from the offset on, for example 10 + 153 = 163
            // characters when offset is 10; a shorter buffer throws instead of failing mid-parse.
            if (zeile.Length < this.OffSet + this.Laenge) // Laenge des Bausteins
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge)
                );
            }

            // Zeile has to be assigned before SetFelder, which hands Zeile and OffSet to the CFeld
            // it builds.
            Zeile = zeile;

            // CFeldHelper als member, um die Bausteinlänge zu überprüfen
            Solratia.svnet.Feld.CFeld CFeldHelper = this.SetFelder();

            // Checks the field table against Laenge, so a field added or resized in SetFelder
            // without updating Laenge is caught at once.
            if (this.Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper wird in mehreren Berechnungen verwendet
            this.CFeldHelper = CFeldHelper;

            // Setters run in table order, so KE is read first and a wrong block identifier stops
            // parsing before any other field is touched.
            foreach (Solratia.svnet.Feld.CFeld.Feld curItem in CFeldHelper.Felder)
            {
                // Index 0 because MaxAnzahl is 1.
                curItem.Setter(curItem.Name, 0);
                // Wenn die KEIntern nicht ok ist bekommen wir es
                // ja nicht mit darum hier beenden wir die
                // recours.
                if (!this.KennungKorrekt)
                {
                    // Returns early with the remaining properties left unset; callers must check
                    // KennungKorrekt before using them.
                    return;
                }

            }

        }

        /// <summary>
        /// Initialisieren/Überschreiben der CFeld.Felder
        /// </summary>
        /// <returns>Solratia.svnet.Feld.CFeld</returns>
        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            // The same layout serves parsing and writing: each field takes a setter for reading
            // and the current property value for ToString.
            var CFeldHelper = new Solratia.svnet.Feld.CFeld(Zeile, OffSet, MaxAnzahl);

            // Länge 153
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));
            // Positions are 1-based and inclusive, so length is StelleBis - StelleVon + 1, for
            // example 24 - 5 + 1 = 20; the fields must be contiguous and end at 153.
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 24, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KEAN", this.SetKennungArbnehmer, this.KennungArbnehmer));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 54, 30, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "FMNA", this.SetFamilienName, this.FamilienName));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(55, 84, 30, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VONA", this.SetVorName, this.VorName));
            // VOSA, NAZU and TITEL are Pflichtangabe while the name fields are Mussangabe, so they
            // may be validated differently by CFeld.
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(85, 104, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "VOSA", this.SetVorsatz, this.Vorsatz));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(105, 124, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "NAZU", this.SetZusatz, this.Zusatz));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(125, 144, 20, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "TITEL", this.SetTitel, this.Titel));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(145, 145, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GE", this.SetGeschlecht, this.Geschlecht));
            // The birth date is a numeric 8-character field kept as a string, not parsed into a
            // date.
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(146, 153, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GBDT", this.SetGeburtsdatum, this.Geburtsdatum));

            return CFeldHelper;
        }

        /// <summary>
        /// Kennung Arbeitnehmer
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetKennungArbnehmer(string name, int index)
        {
            KennungArbnehmer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Familienname
        /// </summary>
        /// <param name="name">Feldbezeichnung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetFamilienName(string name, int index)
        {
            FamilienName = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vorname
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetVorName(string name, int index)
        {
            VorName = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vorsatz
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetVorsatz(string name, int index)
        {
            Vorsatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Zusatz
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetZusatz(string name, int index)
        {
            Zusatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Titel
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetTitel(string name, int index)
        {
            Titel = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Geschlecht
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetGeschlecht(string name, int index)
        {
            Geschlecht = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Geburtsdatum
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetGeburtsdatum(string name, int index)
        {
            Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Kennung Arbeitnehmer
        /// </summary>
        public string KennungArbnehmer { get; set; }
        
        /// <summary>
        /// Familienname
        /// </summary>
        public string FamilienName { get; set; }

        /// <summary>
        /// Vorname
        /// </summary>
        public string VorName { get; set; }
        
        /// <summary>
        /// Vorsatz
        /// </summary>
        public string Vorsatz { get; set; }

        /// <summary>
        /// Zusatz
        /// </summary>
        public string Zusatz { get; set; }

        /// <summary>
        /// Titel
        /// </summary>
        public string Titel { get; set; }

        /// <summary>
        /// Geschlecht
        /// </summary>
        public string Geschlecht { get; set; }

        /// <summary>
        /// Geburtsdatum
        /// </summary>
        public string Geburtsdatum { get; set; }

        /// <summary>
        /// Gibt den gesamten Baustein als string zurück
        /// </summary>
        /// <returns>kompletter Baustein</returns>
        public override string ToString()
        {
            // Kennung is derived from SteinTyp so a block built with the default constructor still
            // writes the right identifier.
            Kennung = GetSteinTyp(SteinTyp);
            // The field table is rebuilt because its values are captured when SetFelder runs; the
            // stored CFeldHelper would hold the parsed values, not the current properties.
            Solratia.svnet.Feld.CFeld CFeldHelper = this.SetFelder();
            StringBuilder SB = new StringBuilder(string.Empty);

            foreach (Feld.CFeld.Feld Curitem in CFeldHelper.Felder)
            {
                // Each value is formatted to its fixed width by GetFieldValue, so the output is as
                // long as the field table defines.
                SB.Append(CFeldHelper.GetFieldValue(Curitem.Name, Curitem.FieldValue));
            }
            return SB.ToString();
        }
    }
}
