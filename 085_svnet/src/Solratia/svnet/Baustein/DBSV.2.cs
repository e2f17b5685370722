namespace SOLRATIA.svnet.Baustein
{
    using System;
    using Feld;

    /// <summary>
    /// Datenbaustein SV-Ausweis Umlagemerker
    /// </summary>
    public class DBSV : BausteinGemeinsam
    {
        /// <summary>
        /// Datenbauistein SV-Ausweis Umlagemerker
        /// </summary>
        /// <param name="zeile">Wert des "DBSV"-Strings gesamt</param>
        /// <param name="offset">Abstand zum vorherigen Block ("DBSO")</param>
        public DBSV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBSV;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            // The segment is only the 4-character identifier plus a single flag character at
            // position 5.
            Laenge = 5;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var cZeile = new CFeld(Zeile, OffSet);
            cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            // KENNZSVA is parsed as alphanumeric, not numeric.
            cZeile.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSVA", SetSvAusweisErstellen));

            // At least 5 characters are required. Longer buffers are accepted.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This rejects a field table whose last field does not end at position 5.
            if (Laenge != cZeile.Felder[cZeile.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            CFeldHelper = cZeile;
            foreach (var fr in cZeile.Felder)
            {
                // If the identifier check fails, SvAusweisErstellen stays null.
                fr.Setter(fr.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// SV-Ausweis soll erstellt werden
        /// </summary>
        /// <value>The sv ausweis erstellen.</value>
        public string SvAusweisErstellen { get; private set; }

        /// <summary>
        /// Setzt sv ausweis erstellen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetSvAusweisErstellen(string name, int index)
        {
            SvAusweisErstellen = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
