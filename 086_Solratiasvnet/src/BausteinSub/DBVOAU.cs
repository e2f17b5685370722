using Solratia.svnet.Feld;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.BausteinSub
{
    public class DBVOAU : UnterBauStein
    {
        /// <summary>Standard Konstruktor.</summary>
        public DBVOAU()
        {
            SteinTyp = UnterBauSteinTyp.DBVO;
        }

        #region Konstruktoren

        /// <summary>Konstruktor für den Datenbaustein VO.</summary>
        /// <param name="zeile">Der Datenpuffer.</param>
        /// <param name="offset">Der Offset im Datenpuffer.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        /// <param name="dslwVersion">Die Version.</param>
        /// <exception cref="ArgumentException">Fehler in den übergebenen Daten.</exception>
        [ExcludeFromCodeCoverage]
        public DBVOAU(string zeile, int offset, int index, string dslwVersion)
        {
            SteinTyp = UnterBauSteinTyp.DBVO;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            // Versions 11, 10 and 09 add three fields at positions 34 to 50, so the block is 50
            // characters long; every other version, including null, uses the 33-character layout.
            Laenge = dslwVersion is "11" or "10" or "09" ? 50 : 33; // AU 11
            OffSet = offset;
            // MaxAnzahl is one more than the zero-based index, so index 0 gives 1, which passes
            // the field table enough repetitions to reach this occurrence.
            MaxAnzahl = index + 1;
            // Starts at 0; SetBeginnAu raises it by one for every non-empty start date that
            // is read.
            Anzahl = 0;
            Zeile = zeile;

            // Felder setzen
            CFeld cFld = SetFelder(dslwVersion);

            // A buffer shorter than the block length fails here, before any field is read out of
            // it.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // Die Gesamt größe des Bauteil muss mit der Feldern übereinstimmen
            if (Laenge != cFld.Felder[^1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // Must be assigned before the setters run, since every setter reads through
            // CFeldHelper.
            CFeldHelper = cFld;

            // Jedes Felder einzeln belegen
            foreach (CFeld.Feld feld in cFld.Felder)
            {
                // Each field's setter pulls its value by field name for the given index, in the
                // order the fields were added.
                feld.Setter(feld.Name, index);
            }
        }

        #endregion

        #region private Funktionen

        /// <summary>Die Felder unserer Bausteine in einem FTFeldHelper eintragen.</summary>
        private CFeld SetFelder(string dslwVersion)
        {
            #region Variablen

            // Builds a fresh field table on each call; ToString uses this to lay out the current
            // property values under the requested version.
            CFeld cFld = new(Zeile, OffSet, MaxAnzahl);

            #endregion

            #region Felder eintragen

            // Der Schlüssel des Bausteins
            cFld.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-AU", SetBeginnAu, BeginnAu, BauSteinTyp.Ohne));
            cFld.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-AU", SetEndeAu, EndeAu, BauSteinTyp.Ohne));
            cFld.Add(new CFeld.Feld(17, 17, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZ-NACHWEIS", SetArbeitsUnfaehigkeit, ArbeitsUnfaehigkeit, BauSteinTyp.Ohne));
            cFld.Add(new CFeld.Feld(18, 25, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEIL-NACHWEISAU-BEGINN", SetTeilBeginn, TeilBeginn, BauSteinTyp.Ohne));
            cFld.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEIL-NACHWEISAU-ENDE", SetTeilEnde, TeilEnde, BauSteinTyp.Ohne));

            // AU 11
            if (dslwVersion is "11" or "10" or "09")
            {
                cFld.Add(new CFeld.Feld(34, 34, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZ-AU-nn", SetKennzAu, KennzAu, BauSteinTyp.Ohne));
                cFld.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TEIL-ANR-AUBEGINN-nn", SetTeilAuBeginn, TeilAuBeginn, BauSteinTyp.Ohne));
                cFld.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TEIL-ANR-AUENDE-nn", SetTeilAuEnde, TeilAuEnde, BauSteinTyp.Ohne));
            }

            #endregion

            return cFld;
        }
        #endregion

        /// <summary>Beginn AU</summary>
        public string BeginnAu { get; set; }

        /// <summary>Ende AU</summary>
        public string EndeAu { get; set; }

        /// <summary>Arbeitsunfähigkeit</summary>
        public string ArbeitsUnfaehigkeit { get; set; }

        /// <summary>Beginn des Arbeitsunfähigkeitsnachweises</summary>
        public string TeilBeginn { get; set; }

        /// <summary>Ende des Arbeitsunfähigkeitsnachweises</summary>
        public string TeilEnde { get; set; }

        /// <summary>AU</summary>
        public string KennzAu { get; set; }

        /// <summary>Teil-einer-ANR-AUBEGINN</summary>
        public string TeilAuBeginn { get; set; }

        /// <summary>Teil-einer-ANR-AUENDE</summary>
        public string TeilAuEnde { get; set; }

        /// <summary>Setzt die Felder, die sich auf DBVOBeginnAU beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetBeginnAu(string name, int index)
        {
            BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
            // Only a non-empty start date counts as an occurrence; null or empty leaves Anzahl
            // unchanged.
            if (!string.IsNullOrEmpty(BeginnAu))
            {
                Anzahl++;
            }
        }

        /// <summary>Setzt die Felder, die sich auf DBVOEndeAU beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetEndeAu(string name, int index)
        {
            EndeAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOArbeitsUnfaehigkeit beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetArbeitsUnfaehigkeit(string name, int index)
        {
            ArbeitsUnfaehigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOTeilBeginn beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetTeilBeginn(string name, int index)
        {
            TeilBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOTeilEnde beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetTeilEnde(string name, int index)
        {
            TeilEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOKennzAU beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetKennzAu(string name, int index)
        {
            KennzAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOTeilAuBeginn beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetTeilAuBeginn(string name, int index)
        {
            TeilAuBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Setzt die Felder, die sich auf DBVOTeilAuEnde beziehen.</summary>
        /// <param name="name">Name des Feldes.</param>
        /// <param name="index">Der Index im Datenpuffer.</param>
        private void SetTeilAuEnde(string name, int index)
        {
            TeilAuEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>Wandelt unsere Bausteine im einen Puffer zurück.</summary>
        /// <param name="versionsNr">Die Versionsnummer bestimmt welches Layout der Baustein hat.</param>
        /// <returns>Normalen Puffer.</returns>
        /// <exception cref="ArgumentException">Fehler in den übergebenen Daten.</exception>
        public string ToString(string versionsNr)
        {
            #region Variablen

            // The layout follows versionsNr rather than the version given at construction, so one
            // object can be written in either layout; with a short-layout version the three
            // long-layout fields are left out.
            CFeld cFld = SetFelder(versionsNr);
            StringBuilder buf = new(string.Empty);

            #endregion

            foreach (CFeld.Feld feld in cFld.Felder)
            {
                // Concatenates the formatted fields in table order; as the positions leave no
                // gaps, the output length equals the sum of the field widths.
                buf.Append(cFld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return buf.ToString();
        }
    }
}
