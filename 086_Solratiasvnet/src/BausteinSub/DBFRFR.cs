namespace Solratia.svnet.BausteinSub
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;
    using static Solratia.svnet.Baustein.BausteinGemeinsam;

    /// <summary>
    /// Klasse des Unterbausteins Freistellungsfehler
    /// </summary>
    public class DBFRFR : UnterBauStein
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFRFR"/> class.
        /// </summary>
        public DBFRFR()
        {
            SteinTyp = UnterBauSteinTyp.DBFR;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFRFR"/> class.
        /// </summary>
        /// <param name="zeile">aktuelle Fehlerdatensatzzeile</param>
        /// <param name="offset">letze datensatzzeile des Fehlerdatensatzes</param>
        /// <param name="index">Anzahl der Fehlersätze</param>
        public DBFRFR(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBFR;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            // Laenge is 8, one 8-digit TAG-nn field. Here the layout end is checked before the
            // buffer length, the reverse of the other blocks, but both checks run before any field
            // is read.
            this.Laenge = 8;
            OffSet = offset;
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld feldHelper = SetFelder();

            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            CFeldHelper = feldHelper;

            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        /// <summary>
        /// Gets or sets Freistellung
        /// </summary>
        public string Freistellung { get; set; }

        /// <summary>
        /// Gibt den DBFR als String zurück
        /// </summary>
        /// <returns>Der DBFR als String</returns>
        public override string ToString()
        {
            CFeld feldHelper = this.SetFelder();

            StringBuilder ausgabe = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                ausgabe.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabe.ToString();
        }

        /// <summary>
        /// Gibt die einzelnen Felder für den DBFR zurück
        /// </summary>
        /// <returns>alle Felder für den DBFR als Liste</returns>
        private CFeld SetFelder()
        {
            // This helper gets MaxAnzahl, so it covers all occurrences up to index.
            CFeld feldHelper = new CFeld(Zeile, OffSet, MaxAnzahl)
            {
                new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAG-nn", SetFreistellung, this.Freistellung, BauSteinTyp.Ohne)
            };

            return feldHelper;
        }

        /// <summary>
        /// Reads the date and counts it in Anzahl only when it is not null or empty. An empty value
        /// leaves Anzahl at its starting value of 1.
        /// </summary>
        private void SetFreistellung(string name, int index)
        {
            this.Freistellung = CFeldHelper.GetFieldValueToString(name, index);
            if (!string.IsNullOrEmpty(this.Freistellung))
            {
                this.Anzahl++;
            }
        }
    }
}
