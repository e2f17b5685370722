namespace Solratia.svnet.BausteinSub
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;
    using static Solratia.svnet.Baustein.BausteinGemeinsam;

    /// <summary>
    /// Klasse des Unterbausteins Bestandsfehler
    /// </summary>
    public class DBBFBF : UnterBauStein
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBBFBF"/> class.
        /// </summary>
        public DBBFBF()
        {
            SteinTyp = UnterBauSteinTyp.DBBF;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBBFBF"/> class.
        /// </summary>
        /// <param name="zeile">aktuelle Fehlerdatensatzzeile</param>
        /// <param name="offset">letze datensatzzeile des Fehlerdatensatzes</param>
        /// <param name="index">Anzahl der Fehlersätze</param>
        public DBBFBF(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBBF;

            // Null or empty input is rejected first, so the length check can use Zeile.Length
            // safely.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            OffSet = offset;
            Laenge = 72;
            // MaxAnzahl is index + 1 and is also passed to the CFeld constructor in SetFelder, so
            // the requested occurrence is within the helper's count.
            MaxAnzahl = index + 1;
            // Anzahl starts at 1 and SetBestandsFehler raises it again when the error text is not
            // empty, so a filled entry leaves Anzahl at 2.
            Anzahl = 1;
            Zeile = zeile;

            CFeld feldHelper = SetFelder();

            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = feldHelper;

            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        /// <summary>
        /// Gets or sets BestandsFehler
        /// </summary>
        public string BestandsFehler { get; set; }

        /// <summary>
        /// Gibt den DBBF als String zurück
        /// </summary>
        /// <returns>Der DBBF als String</returns>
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
        /// Gibt die einzelnen Felder für den DBBF zurück
        /// </summary>
        /// <returns>alle Felder für den DBBF als Liste</returns>
        private CFeld SetFelder()
        {
            // This helper gets MaxAnzahl, so it is built for multiple occurrences of the
            // 72-character error field.
            CFeld feldHelper = new CFeld(Zeile, OffSet, MaxAnzahl)
            {
                new CFeld.Feld(1, 72, 72, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BF", SetBestandsFehler, this.BestandsFehler, BauSteinTyp.Ohne)
            };

            return feldHelper;
        }

        /// <summary>
        /// Reads the error text and counts it in Anzahl only when it is not null or empty.
        /// </summary>
        private void SetBestandsFehler(string name, int index)
        {
            this.BestandsFehler = CFeldHelper.GetFieldValueToString(name, index);
            if (!string.IsNullOrEmpty(this.BestandsFehler))
            {
                this.Anzahl++;
            }
        }
    }
}
