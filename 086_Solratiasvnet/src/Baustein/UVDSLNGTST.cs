namespace Solratia.svnet.Baustein
{
    using System;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Klasse der Nutzdaten der DSLN Gefahrtarif-Stelle
    /// </summary>
    public class UVDSLNGTST : BausteinGemeinsam
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UVDSLNGTST"/> class.
        /// </summary>
        public UVDSLNGTST()
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="UVDSLNGTST"/> class.
        /// </summary>
        /// <param name="zeile">Datenpuffer</param>
        /// <param name="offset">OffSet (Kennung Datensatz und SubCode = 4 Stellen)</param>
        /// <param name="index">Index des DSLN GTST</param>
        /// <param name="dslnVersion">DSLN Versionsnummer .</param>
        public UVDSLNGTST(string zeile, int offset, int index, string dslnVersion)
        {
            // Laenge is fixed at 59 whatever the version. Unlike the other blocks, this
            // constructor does not check the buffer length or the layout end against it.
            OffSet = offset;
            Laenge = 59;
            // MaxAnzahl is index + 1, so occurrence index is still within the count the field
            // helper is given.
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld feldHelper = SetFelder(dslnVersion);

            CFeldHelper = feldHelper;

            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                // Every field is read at the given occurrence index, so one instance holds exactly
                // one tariff entry.
                feld.Setter(feld.Name, index);
            }
        }

        /// <summary>
        /// Gefahrtarifstelle des DSLN GTST.
        /// </summary>
        public string BnrGtSt { get; set; }

        /// <summary>
        /// Gefahrtarifschlüssel.
        /// </summary>
        public string GefahrtarifStelle { get; set; }

        /// <summary>
        /// Summe beitragspflichtige gesamte Brutto Monatsentgelte .
        /// </summary>
        public string SummeEntgelteGtSt { get; set; }

        /// <summary>
        /// Summe beitragspflichtige Arbeits-Verdienst-Stunden .
        /// </summary>
        public string SummeArbStdGtSt { get; set; }

        /// <summary>
        /// Anzahl versicherte Personen .
        /// </summary>
        public string AnzahlVersicherteGtSt { get; set; }

        /// <summary>
        /// Gibt den DSLN GTST als String zurück .
        /// </summary>
        /// <param name="versionsNr">die Versionsnummer des DSER Datensatzes .</param>
        /// <returns>die Zeile als string zurück .</returns>
        public string ToString(string versionsNr)
        {
            CFeld feldHelper = this.SetFelder(versionsNr);

            StringBuilder ausgabe = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                ausgabe.Append(feldHelper.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return ausgabe.ToString();
        }

        /// <summary>
        /// Gibt die einzelnen Felder für den DSLN zurück.
        /// </summary>
        /// <param name="versionsNr">die in DBEIGENX.SUBDEIGENX.TEIL4.FELD8 angegebene Version .</param>
        /// <returns>alle Felder für den DSER als Liste .</returns>
        private CFeld SetFelder(string versionsNr)
        {
            CFeld feldHelper = new CFeld(Zeile, OffSet);
            feldHelper.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRGTnn", SetBnrGtSt, this.BnrGtSt, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTnn", SetGefahrtarifStelle, this.GefahrtarifStelle, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(24, 38, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEGSUMMnn", SetSummeEntgelteGtSt, this.SummeEntgelteGtSt, BauSteinTyp.Ohne));

            // Positions 39 to 53 (ARBSTDSUMMnn) exist only for versions 01 and 02. In 01 the field
            // is Pflichtangabe and in 02 it is Mussangabe. For any other version or null the field
            // is left out, and positions 39 to 53 are neither read nor written.
            if (versionsNr != null)
            {
                switch (versionsNr)
                {
                    case "02":
                        feldHelper.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBSTDSUMMnn", SetSummeArbStdGtSt, this.SummeArbStdGtSt, BauSteinTyp.Ohne));
                        break;
                    case "01":
                        feldHelper.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ARBSTDSUMMnn", SetSummeArbStdGtSt, this.SummeArbStdGtSt, BauSteinTyp.Ohne));
                        break;
                }
            }

            // ANZVERSGTSTnn always ends at 59, the same as Laenge, even when the hours field
            // before it is missing.
            feldHelper.Add(new CFeld.Feld(54, 59, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZVERSGTSTnn", SetAnzahlVersicherteGtSt, this.AnzahlVersicherteGtSt, BauSteinTyp.Ohne));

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
        /// Setze die Variable für SummeEntgelteGtSt
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetSummeEntgelteGtSt(string name, int index)
        {
            this.SummeEntgelteGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für SummeArbStdGtSt
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetSummeArbStdGtSt(string name, int index)
        {
            this.SummeArbStdGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setze die Variable für AnzahlVersicherteGtSt
        /// </summary>
        /// <param name="name">der Name des Feldes im CFeldHelper</param>
        /// <param name="index">der Index des GTST</param>
        private void SetAnzahlVersicherteGtSt(string name, int index)
        {
            this.AnzahlVersicherteGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
