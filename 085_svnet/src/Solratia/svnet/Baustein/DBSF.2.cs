namespace SOLRATIA.svnet.Baustein
{
    using System;
    using Feld;

    /// <summary>
    /// DBSF
    /// Folgesatz zur Erstmeldung/Abmeldung
    /// </summary>
    public class DBSF : BausteinGemeinsam
    {
        /// <summary>
        /// DBSF
        /// Folgesatz zur Erstmeldung/Abmeldung
        /// Es wurden noch keine Bausteine evaluiert
        /// Es werden alle Bausteine aus dem String lt. interner Definition Eingelesen
        /// </summary>
        /// <param name="zeile">Wert des "DBSF"-Strings gesamt</param>
        /// <param name="offset">Abstand ("DBSV", usw.)</param>
        /// <param name="dslwVersion">Dslw version.</param>
        /// <returns>DBSF</returns>
        public DBSF(string zeile, int offset, string dslwVersion)
        {
            // SteinTyp is set before the empty-buffer check so that the exception text can name
            // this segment type through GetSteinTyp.
            SteinTyp = BauSteinTyp.DBSF;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var cZeile = new CFeld(Zeile, OffSet);
            // Only DSLW versions "07" and "08" use the older 58-character layout. Every other
            // version string, null included, falls through to the 61-character layout.
            if (dslwVersion == "07" || dslwVersion == "08")
            {
                // The last field, HEU-NETTO, ends at position 58, which matches this length. The
                // consistency check further down depends on that match.
                Laenge = 58;
                cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                cZeile.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AU-BORD", SetAuBord));
                cZeile.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AU-INLAND", SetAuInland));
                cZeile.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "U-ANSPRUCH", SetUrlaubsAnspruch));
                cZeile.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERLAENG-VON", SetVerlaengerungBeginn));
                cZeile.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERLAENG-BIS", SetVerlaengerungEnde));
                cZeile.Add(new CFeld.Feld(39, 42, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZDHEU", SetKennzahlDurchschnittsheuer));
                cZeile.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DHEU", SetDurchschnittsHeuer));
                cZeile.Add(new CFeld.Feld(51, 58, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "HEU-NETTO", SetNettoheuer));
            }
            else
            {
                // The newer layout inserts UTAG (2 characters) and GRAB (1 character) after
                // VEBG/VEEN. That shifts the last three fields by 3 positions, so the total is 58
                // + 3 = 61.
                Laenge = 61;
                cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                cZeile.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUBO", SetAuBord));
                cZeile.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUIL", SetAuInland));
                cZeile.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UANS", SetUrlaubsAnspruch));
                cZeile.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VEBG", SetVerlaengerungBeginn));
                cZeile.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VEEN", SetVerlaengerungEnde));
                // These fields exist only in the newer layout. With versions "07" and "08" their
                // setters never run, so AbgegolteneTage and AbgeltungGrund stay null.
                cZeile.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UTAG", SetAbgegolteneTage));
                cZeile.Add(new CFeld.Feld(41, 41, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GRAB", SetAbgeltungGrund));
                cZeile.Add(new CFeld.Feld(42, 45, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZDH", SetKennzahlDurchschnittsheuer));
                cZeile.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DHEU", SetDurchschnittsHeuer));
                cZeile.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "HEU-NETTO", SetNettoheuer));
            }

            // The buffer only has to be at least this long, so any characters beyond it are
            // tolerated. The length is compared against the whole string, and the offset is not
            // subtracted.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This guards the field table against edits. The last field's end position must equal
            // Laenge. After you add or resize a field, update Laenge, or construction will always
            // throw.
            if (Laenge != cZeile.Felder[cZeile.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // CFeldHelper has to be assigned before any setter runs, because every setter reads
            // its value through it.
            CFeldHelper = cZeile;
            foreach (var fr in cZeile.Felder)
            {
                // Fields are filled in order, with index 0 in every case. The check after the
                // first field, KE, ends parsing when the identifier is wrong. The object is still
                // returned, with the remaining properties left null.
                fr.Setter(fr.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the au bord.
        /// </summary>
        /// <value>The au bord.</value>
        public string AuBord { get; private set; }

        /// <summary>
        /// Setzt au bord
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetAuBord(string name, int index)
        {
            AuBord = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the au inland.
        /// </summary>
        /// <value>The au inland.</value>
        public string AuInland { get; private set; }

        /// <summary>
        /// Setzt au inland
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetAuInland(string name, int index)
        {
            AuInland = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the urlaubs anspruch.
        /// </summary>
        /// <value>The urlaubs anspruch.</value>
        public string UrlaubsAnspruch { get; private set; }

        /// <summary>
        /// Setzt urlaubs anspruch
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetUrlaubsAnspruch(string name, int index)
        {
            UrlaubsAnspruch = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the verlaengerung beginn.
        /// </summary>
        /// <value>The verlaengerung beginn.</value>
        public string VerlaengerungBeginn { get; private set; }

        /// <summary>
        /// Setzt verlaengerung beginn
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetVerlaengerungBeginn(string name, int index)
        {
            VerlaengerungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the verlaengerung ende.
        /// </summary>
        /// <value>The verlaengerung ende.</value>
        public string VerlaengerungEnde { get; private set; }

        /// <summary>
        /// Setzt verlaengerung ende
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetVerlaengerungEnde(string name, int index)
        {
            VerlaengerungEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the abgegoltene tage.
        /// </summary>
        /// <value>The abgegoltene tage.</value>
        public string AbgegolteneTage { get; private set; }

        /// <summary>
        /// Setzt abgegoltene tage
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetAbgegolteneTage(string name, int index)
        {
            AbgegolteneTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the abgeltung grund.
        /// </summary>
        /// <value>The abgeltung grund.</value>
        public string AbgeltungGrund { get; private set; }

        /// <summary>
        /// Setzt abgeltung grund
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetAbgeltungGrund(string name, int index)
        {
            AbgeltungGrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the kennzahl durchschnittsheuer.
        /// </summary>
        /// <value>The kennzahl durchschnittsheuer.</value>
        public string KennzahlDurchschnittsheuer { get; private set; }

        /// <summary>
        /// Setzt kennzahl durchschnittsheuer
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetKennzahlDurchschnittsheuer(string name, int index)
        {
            KennzahlDurchschnittsheuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the durchschnitts heuer.
        /// </summary>
        /// <value>The durchschnitts heuer.</value>
        public string DurchschnittsHeuer { get; private set; }

        /// <summary>
        /// Setzt durchschnitts heuer
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetDurchschnittsHeuer(string name, int index)
        {
            DurchschnittsHeuer = CFeldHelper.GetFieldValueToString(name, index);
        }


        /// <summary>
        /// Gets the nettoheuer.
        /// </summary>
        /// <value>The nettoheuer.</value>
        public string Nettoheuer { get; private set; }

        /// <summary>
        /// Setzt nettoheuer
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetNettoheuer(string name, int index)
        {
            Nettoheuer = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
