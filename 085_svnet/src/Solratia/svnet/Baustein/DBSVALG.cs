/*
 * Parses a fixed-width 27-character block from a text line into four string properties:
 * contribution group, person group and the start dates of their changes. The constructor builds a
 * CFeld with five contiguous ranges at the given offset and rejects a buffer shorter than 27
 * characters. It also rejects a layout whose last field does not end at 27. It then calls each
 * setter in order through CFeldHelper, stopping once KennungKorrekt is false.
 */
using Solratia.svnet.Feld;
using static Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Beschreibung siehe DEÜV-Satzbeschreibung am Ende der jeweiligen Ifd Nr. Datei
    /// </summary>
    public class DBSVALG : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor zum Erstellen des DBSVALG-Steins
        /// </summary>
        public DBSVALG(string zeile, int offset)
        {
            #region Grunddaten-Arbeitgeber

            SteinTyp = BauSteinTyp.DBSVALG;

            // mit prüfen, wenn null übergeben wird.
            if (string.IsNullOrEmpty(zeile))
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // 27 matches the end of PERSONENGRUPPE AENDERUNG BEGINN (20 to 27). The layout check
            // throws if the two differ.
            Laenge = 27;
            OffSet = offset;
            // MaxAnzahl is 99, but this constructor reads only occurrence index 0.
            MaxAnzahl = 99;
            Anzahl = 1;

            Zeile = zeile;

            CFeld feldBeschreibung = new CFeld(Zeile, OffSet);
            feldBeschreibung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            // All fields after KE are declared Numerisch, yet each setter uses
            // GetFieldValueToString. The properties therefore hold the raw text, leading zeros
            // included.
            feldBeschreibung.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEITRAGSGRUPPE", SetBeitragsGruppe, BauSteinTyp.Ohne));
            // The two 8-character change-date fields (9 to 16 and 20 to 27) each follow the group
            // they belong to.
            feldBeschreibung.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEITRAGSGRUPPE AENDERUNG BEGINN", SetBeitragsGruppeAenderung, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "PERSONENGRUPPE", SetPersonenGruppe, BauSteinTyp.Ohne));
            feldBeschreibung.Add(new CFeld.Feld(20, 27, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "PERSONENGRUPPE AENDERUNG BEGINN", SetPersonenGruppeAenderung, BauSteinTyp.Ohne));

            #region Prüfungen

            if (Zeile.Length < Laenge)
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            if (Laenge != feldBeschreibung.Felder[feldBeschreibung.Felder.Count - 1].StelleBis)
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // This must be set before the loop, because each setter reads its value from
            // CFeldHelper.
            CFeldHelper = feldBeschreibung;

            foreach (CFeld.Feld klasse in feldBeschreibung.Felder)
            {
                klasse.Setter(klasse.Name, 0);

                // A false KennungKorrekt after any setter ends the constructor, and the properties
                // not reached yet stay null.
                if (!KennungKorrekt)
                    return;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// The property is assigned from the text that CFeldHelper returns for the field name and
        /// index passed by the loop.
        /// </summary>
        private void SetBeitragsGruppe(string name, int index)
        {
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsGruppeAenderung(string name, int index)
        {
            BeitragsGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPersonenGruppeAenderung(string name, int index)
        {
            PersonenGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string BeitragsGruppe { get; private set; }

        public string BeitragsGruppeAenderung { get; private set; }

        public string PersonenGruppe { get; private set; }

        public string PersonenGruppeAenderung { get; private set; }
    }
}
