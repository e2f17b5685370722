/*
 * Parses and rebuilds a fixed-width record of 30 characters. The parsing constructor checks the
 * buffer, builds a table of five positioned fields through SetFelder, stores that table in
 * CFeldHelper and calls each field's setter delegate, which copies the field text into a string
 * property. ToString runs SetFelder again, so the table picks up the current property values, and
 * joins each field's formatted value into one string. SetFelder is the one place where positions,
 * lengths and types are defined, so parsing and output share a single layout.
 */
namespace Solratia.svnet.Baustein
{
    using Solratia.svnet.Feld;

    /// <summary>
    /// DBEE-Beschäftigungsdaten aus DSLW
    /// </summary>
    public class DBEEDSLW : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktionsfunktion für die Klasse
        /// </summary>
        public DBEEDSLW()
        {
            // Only SteinTyp is set here. ToString builds its own field table and does not use
            // CFeldHelper.
            SteinTyp = BauSteinTyp.DBEEDSLW;
        }

        /// <summary>
        /// Konstruktionsfunktion für die Klasse
        /// </summary>
        public DBEEDSLW(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBEEDSLW;
            // Null or empty input is rejected before any state other than SteinTyp is set.
            if (string.IsNullOrEmpty(zeile)) throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            Laenge = 30;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            // Zeile and OffSet are assigned before SetFelder, because SetFelder creates the CFeld
            // from them.
            Zeile = zeile;
            var helper = SetFelder();

            // The whole line length is compared, not the part after OffSet. A 29-character line
            // throws, and 30 or more passes.
            if (Zeile.Length < Laenge)
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            // The last field ends at position 30 (29 to 30), and that must equal Laenge. Changing
            // a field width without adjusting Laenge throws here.
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // CFeldHelper is assigned before the loop because every setter reads its value through
            // it.
            CFeldHelper = helper;
            foreach (var feld in helper.Felder)
            {
                // Index 0 selects the single occurrence, matching MaxAnzahl 1. Once KennungKorrekt
                // is false after a setter, the loop stops and the remaining properties are left
                // unset.
                feld.Setter(feld.Name, 0);
                if (KennungKorrekt == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Definition der Felder dieser Klasse
        /// </summary>
        /// <returns></returns>
        private CFeld SetFelder()
        {
            var helper = new CFeld(Zeile, OffSet);
            // Positions are 1-based and inclusive, so length is end minus start plus one: 5 to 12
            // gives 8. The property passed after each setter is read at the moment SetFelder runs.
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "EEL-ABAG", SetBeginnEelArbeitgeber, BeginnEelArbeitgeber, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "EEL-ABSV", SetBeginnEelSvTraeger, BeginnEelSvTraeger, BauSteinTyp.Ohne));
            // The end field is the only one marked MussangabeBedingungen; the other four are
            // Mussangabe.
            helper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "EEL-ENDE", SetEndeEel, EndeEel, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(29, 30, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "EEL-ENDEGRUND", SetGrundEndeEel, GrundEndeEel, BauSteinTyp.Ohne));
            return helper;
        }

        #region Unterprogramme

        private void SetBeginnEelArbeitgeber(string name, int index)
        {
            BeginnEelArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnEelSvTraeger(string name, int index)
        {
            BeginnEelSvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEndeEel(string name, int index)
        {
            EndeEel = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundEndeEel(string name, int index)
        {
            GrundEndeEel = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// EEL Beginn des Arbeitgebers
        /// </summary>
        public string BeginnEelArbeitgeber { get; set; }

        /// <summary>
        /// EEL Beginn des Pflichtversicherungsverhältnisses Versicherungspflicht bei einem Sozialversicherungsträger
        /// </summary>
        public string BeginnEelSvTraeger { get; set; }

        /// <summary>
        /// EEL Ende
        /// </summary>
        public string EndeEel { get; set; }

        /// <summary>
        /// Grund für das Ende der EEL
        /// </summary>
        public string GrundEndeEel { get; set; }

        #endregion Eigenschaften

        #region ToString

        /// <summary>
        /// überschriebene Funktion ToString
        /// </summary>
        /// <returns>String mit den Felderlängen der jeweiligen Kennung</returns>
        public override string ToString()
        {
            // The identifier is written before SetFelder so that the KE field carries it, even on
            // an instance built with the parameterless constructor.
            Kennung = @"DBEE";
            var helper = SetFelder();
            var buffer = new System.Text.StringBuilder(string.Empty);
            // Fields are appended in the order SetFelder added them, which is ascending position,
            // so the parts join in record order.
            foreach (var feld in helper.Felder)
            {
                buffer.Append(helper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return buffer.ToString();
        }

        #endregion ToString
    }
}
