namespace SOLRATIA.svnet.Baustein
{
    using System;
    using Feld;

    /// <summary>
    /// Datenbaustein Ratenzahlung
    /// </summary>
    public class DBRA : BausteinGemeinsam
    {
        /// <summary>
        /// Datenbaustein Ratenzahlung
        /// </summary>
        /// <param name="zeile">Kompletter Datenstring</param>
        /// <param name="offset">Position in der Datenzeile</param>
        public DBRA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBRA;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            // The last field, RESERVE1, spans positions 41–140, so the total is 40 + 100 = 140. It
            // is a mandatory field, so the whole reserve area must be present in the buffer.
            Laenge = 140;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var cZeile = new CFeld(Zeile, OffSet);

            cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cZeile.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetBeginnErstattZeitraum));
            cZeile.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetEndeErstattZeitraum));
            cZeile.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEB-U", SetBeantrErstattBetrag));
            cZeile.Add(new CFeld.Feld(30, 38, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEB-U", SetFestgestErstattBetrag));
            cZeile.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAB", SetGrundAbweichung));
            // The reserve field fills the segment up to its defined length. Shortening it means
            // Laenge must change too, or the end-position check will throw.
            cZeile.Add(new CFeld.Feld(41, 140, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));

            // The buffer must hold at least 140 characters. Any extra characters are ignored.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This rejects a field table whose last field does not end at Laenge.
            if (Laenge != cZeile.Felder[cZeile.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // This must be assigned before the setters run, because they read their values through
            // it.
            CFeldHelper = cZeile;
            foreach (var fr in cZeile.Felder)
            {
                // A wrong identifier in KE stops the loop, and all later properties remain null.
                // Unlike the other segments, these properties have public setters, so callers can
                // overwrite them after parsing.
                fr.Setter(fr.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Beginn Erstattungszeitraum
        /// </summary>
        /// <value>The beginn erstatt zeitraum.</value>
        public string BeginnErstattZeitraum { get; set; }

        /// <summary>
        /// Setzt beginn erstatt zeitraum
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeginnErstattZeitraum(string name, int index)
        {
            BeginnErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ende Erstattungszeitraum
        /// </summary>
        /// <value>The ende erstatt zeitraum.</value>
        public string EndeErstattZeitraum { get; set; }

        /// <summary>
        /// Setzt ende erstatt zeitraum
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetEndeErstattZeitraum(string name, int index)
        {
            EndeErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beantragter Erstattungsbetrag
        /// </summary>
        /// <value>The beantr erstatt betrag.</value>
        public string BeantrErstattBetrag { get; set; }

        /// <summary>
        /// Setzt beantr erstatt betrag
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeantrErstattBetrag(string name, int index)
        {
            BeantrErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Festgestellter Erstattungsbetrag
        /// </summary>
        /// <value>The festgest erstatt betrag.</value>
        public string FestgestErstattBetrag { get; set; }

        /// <summary>
        /// Setzt festgest erstatt betrag
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetFestgestErstattBetrag(string name, int index)
        {
            FestgestErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Grund Abweichung
        /// </summary>
        /// <value>The grund abweichung.</value>
        public string GrundAbweichung { get; set; }

        /// <summary>
        /// Setzt grund abweichung
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetGrundAbweichung(string name, int index)
        {
            GrundAbweichung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reserve
        /// </summary>
        /// <value>The reserve1.</value>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Setzt reserve1
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
