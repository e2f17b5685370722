namespace Solratia.svnet.Baustein
{
    using Feld;

    /// <summary>
    /// Klasse des Zusatzdatenbausteins für den geprüften Datensatz
    /// </summary>
    public class DBZU : BausteinGemeinsam
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBZU"/> class.
        /// </summary>
        public DBZU()
        {
            SteinTyp = BauSteinTyp.DBZU;
        }

        /// <summary>
        /// Setzen der Setter und Getter für den <see cref="DBZU"/>
        /// </summary>
        /// <param name="zeile">Aktuelle datensatzzeile des Bausteinübergangsdatensatzes</param>
        /// <param name="offset">vorausgegangene Puffer des Bausteinübergangsdatensatzes</param>
        /// <param name="dserVersion">die Version des Datensatzes (im Baustein DBEIGENX.SUBDEIGENX.TEIL4.FELD2 steht welche Version draus ist)</param>
        public DBZU(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBZU;

            // A null or empty buffer is rejected before any field layout is built, so the length
            // checks below never see a null string.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // The field list must be built before the length checks, because building it is what
            // sets Laenge for this version: 191 for versions 04, 05 and 06, 91 for every other
            // version and for null.
            CFeld feldHelper = SetFelder(dserVersion);

            // The buffer has to hold at least Laenge characters, for example 191 for version 05,
            // before any field is read out of it.
            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // The last field's end position must equal Laenge. Without the RESERVE1 field the
            // layout ends at 91, so Laenge and the field list have to be changed together.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper has to be assigned before the setters run, because every Set method
            // reads its value through CFeldHelper.
            CFeldHelper = feldHelper;

            // DBZU reads only one occurrence, so every setter gets index 0. Reading stops at the
            // first field after which KennungKorrekt is false, and the fields after it are left
            // unset.
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (KennungKorrekt == false)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Gets or sets KennzVerarbeitung
        /// </summary>
        public string KennzVerarbeitung { get; set; }

        /// <summary>
        /// Gets or sets ErstZeitrVom
        /// </summary>
        public string ErstZeitrVom { get; set; }

        /// <summary>
        /// Gets or sets ErstZeitrBis
        /// </summary>
        public string ErstZeitrBis { get; set; }

        /// <summary>
        /// Gets or sets ArtAbrechnung
        /// </summary>
        public string ArtAbrechnung { get; set; }

        /// <summary>
        /// Gets or sets SchutzfristVon
        /// </summary>
        public string SchutzfristVon { get; set; }

        /// <summary>
        /// Gets or sets SchutzfristBis
        /// </summary>
        public string SchutzfristBis { get; set; }

        /// <summary>
        /// Gets or sets BruttoMonatlich
        /// </summary>
        public string BruttoMonatlich { get; set; }

        /// <summary>
        /// Gets or sets NettoTaeglich
        /// </summary>
        public string NettoTaeglich { get; set; }

        /// <summary>
        /// Gets or sets NettoMonatlich
        /// </summary>
        public string NettoMonatlich { get; set; }

        /// <summary>
        /// Gets or sets ZuschussZumMug
        /// </summary>
        public string ZuschussZumMug { get; set; }

        /// <summary>
        /// Gets or sets NettoEntgeltAndereBeschaeftigung
        /// </summary>
        public string NettoEntgeltAndereBeschaeftigung { get; set; }

        /// <summary>
        /// Gets or sets MutmasslicherEntbindungstag
        /// </summary>
        public string MutmasslicherEntbindungstag { get; set; }

        /// <summary>
        /// Gets or sets Reserve1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// Gets or sets Reserve2
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// Gib die Zeile DBZU als eine gefüllte ToString() Methode zurück 
        /// </summary>
        /// <param name="versionsNr">die Versionsnummer des DSER Datensatzes</param>
        /// <returns>die Zeile als string zurück</returns>
        public string ToString(string versionsNr)
        {
            // Kennung is refreshed from SteinTyp before the layout is built, so the KE field is
            // written with the block's own type code.
            this.Kennung = GetSteinTyp(this.SteinTyp);
            // The layout is rebuilt from versionsNr, not from the version used when reading, so
            // serializing with another version changes position 22 and whether the 100-character
            // reserve is written.
            CFeld feldHelper = this.SetFelder(versionsNr);

            System.Text.StringBuilder ausgabe = new System.Text.StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                ausgabe.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabe.ToString();
        }

        /// <summary>
        /// Gibt die einzelnen Felder für den DBZU Baustein als Liste zurück
        /// </summary>
        /// <param name="dserVersion">die in DBEIGENX.SUBDEIGENX.TEIL4.FELD2 angegebene Version (es gibt hier nämlich Unterschiede, wenn die Version 04, 05 oder 06 ist)</param>
        /// <returns>alle Felder für den DBZU als Liste</returns>
        private CFeld SetFelder(string dserVersion)
        {
            CFeld feldHelper = new CFeld(Zeile, OffSet)
            {
                new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung, BauSteinTyp.Ohne),
                new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZV", this.SetKennzVerarbeitung, this.KennzVerarbeitung, BauSteinTyp.Ohne),
                new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", this.SetErstZeitrVom, this.ErstZeitrVom, BauSteinTyp.Ohne),
                new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", this.SetErstZeitrBis, this.ErstZeitrBis, BauSteinTyp.Ohne)
            };

            // In version 06, position 22 holds an alphanumeric reserve instead of the numeric
            // ArtAbrechnung, so ArtAbrechnung is neither read nor written in that version.
            if (dserVersion != null && dserVersion == "06")
            {
                feldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, this.Reserve2, BauSteinTyp.Ohne));
            }
            else
            {
                feldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung, this.ArtAbrechnung, BauSteinTyp.Ohne));
            }

            feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFRIST-VOM", SetSchutzfristVon, this.SchutzfristVon, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFRIST-BIS", SetSchutzfristBis, this.SchutzfristBis, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(39, 47, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTMON", SetBruttoMonatlich, this.BruttoMonatlich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(48, 56, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTG", SetNettoTaeglich, this.NettoTaeglich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(57, 65, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETMON", SetNettoMonatlich, this.NettoMonatlich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(66, 74, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZUMUG", SetZuschussZumMug, this.ZuschussZumMug, BauSteinTyp.Ohne));

            // NETBESCH and MUTEN are marked Pflichtangabe, while the fields before them are
            // Mussangabe.
            feldHelper.Add(new CFeld.Feld(75, 83, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NETBESCH", SetNettoEntgeltAndereBeschaeftigung, this.NettoEntgeltAndereBeschaeftigung, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag, this.MutmasslicherEntbindungstag, BauSteinTyp.Ohne));

            // Only versions 04, 05 and 06 add the 100-character RESERVE1 at positions 92 to 191.
            // All other versions, and null, end the block at position 91.
            if (dserVersion != null && (dserVersion == "06" || dserVersion == "05" || dserVersion == "04"))
            {
                // Laenge is set here as a side effect, so both the constructor and ToString depend
                // on this method to fix the block length.
                this.Laenge = 191;
                feldHelper.Add(new CFeld.Feld(92, 191, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, this.Reserve1, BauSteinTyp.Ohne));
            }
            else
            {
                this.Laenge = 91;
            }

            return feldHelper;
        }

        /// <summary>
        /// Setzt die Kennzeichen Verarbeitung im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetKennzVerarbeitung(string name, int index)
        {
            this.KennzVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für ErstZeitrVom im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetErstZeitrVom(string name, int index)
        {
            this.ErstZeitrVom = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für ErstZeitrBis im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetErstZeitrBis(string name, int index)
        {
            this.ErstZeitrBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für ArtAbrechnung im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetArtAbrechnung(string name, int index)
        {
            this.ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für SchutzfristVon im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetSchutzfristVon(string name, int index)
        {
            this.SchutzfristVon = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für SchutzfristBis im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetSchutzfristBis(string name, int index)
        {
            this.SchutzfristBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für BruttoMonatlich im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetBruttoMonatlich(string name, int index)
        {
            this.BruttoMonatlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für NettoTaeglich im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetNettoTaeglich(string name, int index)
        {
            this.NettoTaeglich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für NettoMonatlich im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetNettoMonatlich(string name, int index)
        {
            this.NettoMonatlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für ZuschussZumMug im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetZuschussZumMug(string name, int index)
        {
            this.ZuschussZumMug = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für NettoEntgeltAndereBeschaeftigung im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetNettoEntgeltAndereBeschaeftigung(string name, int index)
        {
            this.NettoEntgeltAndereBeschaeftigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für MutmasslicherEntbindungstag im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetMutmasslicherEntbindungstag(string name, int index)
        {
            this.MutmasslicherEntbindungstag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für Reserve1 im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Variable für Reserve2 im <see cref="DBZU"/> 
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des Datensatzes</param>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
