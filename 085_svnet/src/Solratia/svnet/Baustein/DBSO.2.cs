namespace SOLRATIA.svnet.Baustein
{
    using System;
    using Feld;


    /// <summary>
    /// DBSO
    /// Datenbaustein Stornierung
    /// </summary>
    public class DBSO : BausteinGemeinsam
    {
        /// <summary>
        /// DBSO 
        /// Datenbaustein Stornierung
        /// </summary>
        /// <param name="zeile">Wert des "DBSO"-Strings gesamt</param>
        /// <param name="offset">Abstand ("DBSV", usw.)</param>
        /// <returns>DBSO</returns>
        public DBSO(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBSO;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            // The last field, ZRBGSO, ends at position 13, which matches this length. There is a
            // single layout, with no version split.
            Laenge = 13;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var cZeile = new CFeld(Zeile, OffSet);
            cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cZeile.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSTSO", SetStornierung));
            cZeile.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBGSO", SetZeitraumBeginn));

            // The buffer must be at least 13 characters long. A longer buffer is accepted.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This stops a field table whose last end position no longer matches Laenge.
            if (Laenge != cZeile.Felder[cZeile.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // This must be set before the setter loop, since each setter reads through
            // CFeldHelper.
            CFeldHelper = cZeile;
            foreach (var fr in cZeile.Felder)
            {
                // When the identifier check after KE fails, the loop stops. Stornierung and
                // ZeitraumBeginn then stay null.
                fr.Setter(fr.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the stornierung.
        /// </summary>
        /// <value>The stornierung.</value>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Setzt stornierung
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the zeitraum beginn.
        /// </summary>
        /// <value>The zeitraum beginn.</value>
        public string ZeitraumBeginn { get; private set; }

        /// <summary>
        /// Setzt zeitraum beginn
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
