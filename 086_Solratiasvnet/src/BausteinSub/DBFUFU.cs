namespace Solratia.svnet.BausteinSub
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;
    using static Solratia.svnet.Baustein.BausteinGemeinsam;

    /// <summary>
    /// Klasse des Unterbausteins Stammdatenfehler
    /// </summary>
    public class DBFUFU : UnterBauStein
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFUFU"/> class.
        /// </summary>
        public DBFUFU()
        {
            SteinTyp = UnterBauSteinTyp.DBFU;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBFUFU"/> class.
        /// </summary>
        /// <param name="zeile">aktuelle Fehlerdatensatzzeile</param>
        /// <param name="offset">letze datensatzzeile des Fehlerdatensatzes</param>
        /// <param name="index">Anzahl der Fehlersätze</param>
        public DBFUFU(string zeile, int offset, int index)
        {
            SteinTyp = UnterBauSteinTyp.DBFU;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;
            // Laenge is 73: the 72-character error text plus the one-digit QMDB flag at position
            // 73.
            Laenge = 73;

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
        /// Gets or sets StammdatenFehler
        /// </summary>
        public string StammdatenFehler { get; set; }

        /// <summary>
        /// Gets or sets QmDatenbank
        /// </summary>
        public string QmDatenbank { get; set; }

        /// <summary>
        /// Gibt den DBFU als String zurück
        /// </summary>
        /// <returns>Der DBFU als String</returns>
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
        /// Gibt die einzelnen Felder für den DBFU zurück
        /// </summary>
        /// <returns>alle Felder für den DBFU als Liste</returns>
        private CFeld SetFelder()
        {
            // Unlike DBBFBF and DBFRFR, this helper is built without MaxAnzahl, even though the
            // setters are called with the passed index.
            CFeld feldHelper = new CFeld(Zeile, OffSet)
            {
                new CFeld.Feld(1, 72, 72, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FU", SetStammdatenFehler, this.StammdatenFehler, BauSteinTyp.Ohne),
                new CFeld.Feld(73, 73, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "QMDB", SetQmDatenbank, this.QmDatenbank, BauSteinTyp.Ohne)
            };

            return feldHelper;
        }

        /// <summary>
        /// Only a non-empty error text raises Anzahl. QMDB never changes the count.
        /// </summary>
        private void SetStammdatenFehler(string name, int index)
        {
            this.StammdatenFehler = CFeldHelper.GetFieldValueToString(name, index);
            if (!string.IsNullOrEmpty(this.StammdatenFehler))
            {
                this.Anzahl++;
            }
        }

        private void SetQmDatenbank(string name, int index)
        {
            this.QmDatenbank = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
