/*
 * Parses a fixed-width 51-character block from a text line into three string properties: country
 * code, postal code and place of employment. The constructor checks the buffer and builds a CFeld
 * list of four contiguous field ranges read from the given offset. It then calls each field's
 * setter delegate in order. Each private setter reads its slice through CFeldHelper by field name,
 * so CFeldHelper has to be assigned before the setters run.
 */
using Solratia.svnet.Feld;
using static Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Beschreibung siehe DEÜV-Satzbeschreibung am Ende der jeweiligen Ifd Nr. Datei
    /// </summary>
    public class DBAB : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor zum Erstellen des DBAB-Steins
        /// </summary>
        public DBAB(string zeile, int offset)
        {
            #region Grunddaten-Arbeitgeber

            SteinTyp = BauSteinTyp.DBAB;

            // mit prüfen, wenn null übergeben wird.
            if (string.IsNullOrEmpty(zeile))
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // Laenge has to equal the last field's StelleBis (51), or the constructor throws;
            // widening or adding a field means changing this value too.
            Laenge = 51;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            CFeld feldBeschreibung = new CFeld(Zeile, OffSet);
            // Each Feld takes a 1-based start, an end and a length, so end minus start plus one is
            // the length: 18 to 51 gives 34.
            feldBeschreibung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "LAENDERKENNZ BESCHAEFTIGUNGSORT", SetLaenderKennz, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(8, 17, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PLZ BESCHAEFTIGUNGSORT", SetPlz, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(18, 51, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BESCHAEFTIGUNGSORT", SetOrt, BauSteinTyp.Ohne));

            #region Prüfungen

            // This compares the full length of zeile with Laenge.
            if (Zeile.Length < Laenge)
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            if (Laenge != feldBeschreibung.Felder[feldBeschreibung.Felder.Count - 1].StelleBis)
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            CFeldHelper = feldBeschreibung;

            // Index 0 is passed because this block holds a single occurrence. After each setter
            // KennungKorrekt is read, and once it is false the constructor returns, so the
            // remaining properties stay null.
            foreach (CFeld.Feld klasse in feldBeschreibung.Felder)
            {
                klasse.Setter(klasse.Name, 0);

                if (!KennungKorrekt)
                    return;
            }

            #endregion

            #endregion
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

        public string LaenderKennz { get; private set; }

        public string Plz { get; private set; }

        public string Ort { get; private set; }
    }
}
