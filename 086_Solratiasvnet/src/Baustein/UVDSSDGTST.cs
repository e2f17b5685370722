namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Klasse der Nutzdaten der DSSD Gefahrtarif-Stelle
    /// </summary>
    public class UVDSSDGTST : BausteinGemeinsam
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UVDSSDGTST"/> class.
        /// </summary>
        public UVDSSDGTST()
        {
            // SteinTyp is set so that GetSteinTyp can name the block in error messages.
            SteinTyp = BauSteinTyp.UVGTST;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UVDSSDGTST"/> class.
        /// </summary>
        /// <param name="zeile">Datenpuffer</param>
        /// <param name="offset">OffSet (Kennung Datensatz und SubCode = 4 Stellen)</param>
        /// <param name="index">Index des DSSD GTST</param>
        public UVDSSDGTST(string zeile, int offset, int index)
        {
            SteinTyp = BauSteinTyp.UVGTST;

            OffSet = offset;
            // Laenge is 89: 15 + 8 + 50 + 8 + 8 characters, with the last field ending at 89. The
            // layout check below fails if the field list and this value drift apart.
            Laenge = 89;
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            // The layout does not depend on a version. It is built before the checks so that the
            // end of its last field can be compared with Laenge.
            CFeld feldHelper = SetFelder();

            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper has to be set before the setters, which read their values through it.
            CFeldHelper = feldHelper;

            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        /// <summary>
        /// Gefahrtarifstelle des DSSD GTST.
        /// </summary>
        public string BnrGtSt { get; set; }

        /// <summary>
        /// Gefahrtarifschlüssel.
        /// </summary>
        public string GefahrtarifStelle { get; set; }

        /// <summary>
        /// GtatrifstelleName.
        /// </summary>
        public string GtStName { get; set; }

        /// <summary>
        /// Gültigkeitszeitraum von .
        /// </summary>
        public string GueltigVon { get; set; }

        /// <summary>
        /// Gültigkeitszeitraum bis .
        /// </summary>
        public string GueltigBis { get; set; }

        /// <summary>
        /// Gibt den DSSD GTST als String zurück .
        /// </summary>
        /// <returns>die Zeile als string zurück .</returns>
        public override string ToString()
        {
            // The field values are taken from the current properties, so changes made after
            // construction show up in the output.
            CFeld feldHelper = this.SetFelder();

            StringBuilder ausgabe = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                ausgabe.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabe.ToString();
        }

        /// <summary>
        /// Gibt die einzelnen Felder für den DSSD zurück.
        /// </summary>
        /// <returns>alle Felder für den DSER als Liste .</returns>
        private CFeld SetFelder()
        {
            CFeld feldHelper = new CFeld(Zeile, OffSet);
            feldHelper.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRGTnn", SetBnrGtSt, this.BnrGtSt, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTnn", SetGefahrtarifStelle, this.GefahrtarifStelle, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(24, 73, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTNAMEnn", SetGtStName, this.GtStName, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(74, 81, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTVONnn", SetGueltigVon, this.GueltigVon, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(82, 89, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTBISnn", SetGueltigBis, this.GueltigBis, BauSteinTyp.Ohne));

            return feldHelper;
        }

        /// <summary>
        /// Setze die Variable für BnrGtSt
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetBnrGtSt(string name, int index)
        {
            this.BnrGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für GefahrtarifStelle
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetGefahrtarifStelle(string name, int index)
        {
            this.GefahrtarifStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für GtStName
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetGtStName(string name, int index)
        {
            this.GtStName = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für GueltigVon
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetGueltigVon(string name, int index)
        {
            this.GueltigVon = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für GueltigBis
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetGueltigBis(string name, int index)
        {
            this.GueltigBis = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
