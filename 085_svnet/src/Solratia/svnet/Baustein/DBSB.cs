using System;
using Solratia.svnet.Feld;

// Alle Klassen, die zum Nutzdaten-Dll gehören, liegen im Solratia.svnet.Baustein-Namespace
// um eine funktionale Trennung von SOLRATIA-svnet BasisDll und SOLRATIA-svnet Nutzdaten zu erhalten.
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Satzart 10.1 - Datenbaustein Soll (DBSB)
    /// </summary>
    public class DBSB : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">One-Zeile, die für diesen Satzart relevant ist.</param>
        /// <param name="offset">Offset der Stellenangaben.</param>
        public DBSB(string zeile, int offset)
        {
            // SteinTyp is set before the null check because the exception message is built from
            // GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBSB;

            // Prüfung der Zeile, ob sie NULL, empty ist
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Inhalt der Zeile übergeben, Länge und Offset sind immer
            // gleich groß
            Laenge = 19;
            // Field positions are counted from this offset. The same value is handed to CFeld, so
            // the parser and the block agree on where position 1 starts.
            OffSet = offset;
            // This block may occur up to 99 times, unlike the other blocks with MaxAnzahl 1. Each
            // instance still holds a single occurrence, so Anzahl is 1 and the setters read index
            // 0.
            MaxAnzahl = 99;
            Anzahl = 1;
            Zeile = zeile;

            // Feldparser anwenden
            CFeld feldParser = new CFeld(Zeile, OffSet);

            // Felder erfassen
            feldParser.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            // Positions are 1-based and inclusive, and the third argument is the width: 5 to 12
            // gives 12 - 5 + 1 = 8. If a bound changes, the width must change with it.
            feldParser.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSBYGRBEG", SetAenderungBeginn));
            // The four one-character contribution keys sit at 13, 14, 15 and 16. They are optional
            // fields, so a blank key is allowed here.
            feldParser.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KV B", SetBeitrGrpKv));
            feldParser.Add(new CFeld.Feld(14, 14, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RV B", SetBeitrGrpRv));
            feldParser.Add(new CFeld.Feld(15, 15, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ALV B", SetBeitrGrpAv));
            feldParser.Add(new CFeld.Feld(16, 16, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PV B", SetBeitrGrpPv));
            // This must stay the last field added. Its end (19) is compared with Laenge below, and
            // a mismatch throws.
            feldParser.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Personengruppe B", SetPersonenGruppe));

            // A line shorter than 19 characters is rejected. A longer line is accepted, and
            // characters after position 19 are read by no field.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp),
                    Laenge));
            }

            // Keeps Laenge and the field table from drifting apart. This relies on fields being
            // added in ascending position, so the last entry ends the block.
            if (Laenge != feldParser.Felder[feldParser.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Datenvalidierung
            CFeldHelper = feldParser;

            // Validierung der Felder und ihrer Inhalte erfassen
            foreach (CFeld.Feld feld in feldParser.Felder)
            {
                // The setters read through CFeldHelper, so it must be assigned before this loop.
                // Index 0 because each instance holds one occurrence.
                feld.Setter(feld.Name, 0);

                // Kennung passt nicht, schleife abbrechen, die Prüfung des Bausteins wird hier abgebrochen
                if (!KennungKorrekt)
                {
                    // KennungKorrekt is checked after every field. Once it is false the loop
                    // stops, and the remaining properties keep their default null, so callers must
                    // check KennungKorrekt before reading them.
                    return;
                }
            }
        }

        /// <summary>
        /// Bestimmung des Property AenderungBeginn
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAenderungBeginn(string name, int index)
        {
            AenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BeitrGrpKv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitrGrpKv(string name, int index)
        {
            BeitrGrpKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property BeitrGrpRv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitrGrpRv(string name, int index)
        {
            BeitrGrpRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung der Property BeitrGrpAv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitrGrpAv(string name, int index)
        {
            BeitrGrpAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung der Property BeitrGrpPv
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitrGrpPv(string name, int index)
        {
            BeitrGrpPv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmung des Property PersonenGruppe
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Änderung - Beginn
        /// </summary>
        public string AenderungBeginn
        {
            get;
            private set;
        }

        /// <summary>
        /// Beitragsgruppenschlüssel zur Krankenversicherung
        /// </summary>
        public string BeitrGrpKv
        {
            get;
            private set;
        }

        /// <summary>
        /// Beitragsgruppenschlüssel zur Rentenversicherung
        /// </summary>
        public string BeitrGrpRv
        {
            get;
            private set;
        }

        /// <summary>
        /// Beitragsgruppenschlüssel zur Arbeitslosenversicherung
        /// </summary>
        public string BeitrGrpAv
        {
            get;
            private set;
        }

        /// <summary>
        /// Beitragsgruppenschlüssel zur Pflegeversicherung
        /// </summary>
        public string BeitrGrpPv
        {
            get;
            private set;
        }

        /// <summary>
        /// Personengruppenschlüssel
        /// </summary>
        public string PersonenGruppe
        {
            get;
            private set;
        }
    }
}
