/*
 * Checks a stored e-mail address in stages and returns a PruefErgebnis together with a German hint
 * text. PruefHinweis and IstGueltig both rerun the same private check on every read, so no result
 * is cached. Each read also trims Adresse in place. The check stops at the first rule that fails:
 * the placement and count of '@', then dots in both parts, then the characters allowed in each
 * part, and finally whether the domain has umlauts. An empty or null address counts as valid.
 */
namespace Solratia.dakota
{
    using System;
    using System.Linq;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1510:Use ArgumentNullException throw helper", Justification = "Zur Vermeidung des Fehler S3881, der wiederum mit der hier verwendeten Sprachversion nicht zu vermeiden ist.")]
    [Serializable]
    public class EmailAdresse : ICloneable
    {
        #region Methoden
        public EmailAdresse()
        {
            // WICHTIG Konstruktor muss vorhanden sein !!!!
        }

        public EmailAdresse(string adresse)
        {
            this.Adresse = adresse;
        }
        #endregion

        #region Properties
        public string Adresse { get; set; }

        /// <summary>
        /// Reading this after IstGueltig runs the whole check again; the hint stays empty when the
        /// address passes.
        /// </summary>
        public string PruefHinweis { get { this.PruefeEmailAdresse(out string hinweisTxt); return hinweisTxt; } }

        public PruefErgebnis IstGueltig { get { return this.PruefeEmailAdresse(out string hinweisTxt); } }

        private PruefErgebnis PruefeEmailAdresse(out string hinweis)
        {
            hinweis = string.Empty;

            this.Adresse = this.Adresse?.Trim();

            if (string.IsNullOrWhiteSpace(this.Adresse)) { return PruefErgebnis.Gueltig; } // leere Mailadresse grundsätzlich immer gültig

            if (this.Adresse.IndexOf('@') < 0)
            {
                hinweis = "Die E-Mail-Adresse enthält kein @-Zeichen!";
                return PruefErgebnis.Ungueltig;
            }
            // This is reached only when an '@' exists, so < 1 means it sits at index 0, as in
            // "@b.de".
            if (this.Adresse.IndexOf('@') < 1)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Lokalteil (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            // This is true when the first '@' is the last character: for "a@" the length is 2, 2 -
            // 1 = 1 <= index 1.
            if (this.Adresse.Length - 1 <= this.Adresse.IndexOf('@'))
            {
                hinweis = "Die E-Mail-Adresse enthält kein Domänenteil (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            if (this.Adresse.Split(new[] { '@' }, StringSplitOptions.None).Length != 2)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Lokal- oder Domänenteil (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            // The earlier checks leave exactly one '@' with text on both sides, so
            // RemoveEmptyEntries yields exactly two entries and indices 0 and 1 exist.
            string lokalteil = this.Adresse.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries)[0];
            string domaenenteil = this.Adresse.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries)[1];

            // vorläufige Prüfung ob überhaupt der Domänenteil einen Punkt besitzt. 

            if (domaenenteil.IndexOf('.') < 0)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Punkt im Domänenteil (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }

            if (domaenenteil.IndexOf("..",StringComparison.OrdinalIgnoreCase) >= 0)
            {
                hinweis = "Die E-Mail-Adresse enthält zwei Punkte im Domänenteil (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }

            if (lokalteil.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = "Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            if (lokalteil.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = "Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt enden (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            if (domaenenteil.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = "Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }
            if (domaenenteil.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = "Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt enden (lokal@domaene.de)!";
                return PruefErgebnis.Ungueltig;
            }

            char[] zeichenUmlaute = new[] { 'Ä', 'Ö', 'Ü', 'ä', 'ö', 'ü' };
            string zulaessigeZeichen;

            // The local part may use ASCII letters, digits, the dot and the special characters
            // added below, but no umlauts.
            zulaessigeZeichen = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789."; // RFC 2181, Seite 11
            zulaessigeZeichen += "!?#$&%*+-/=~^_`'|{}"; // RFC 3696, Seite 3

            // Prüfung Lokalteil
            foreach (var zeichen in lokalteil)
            {
                if (zulaessigeZeichen.IndexOf(zeichen) < 0)
                {
                    hinweis = string.Format(DakotaConstant.FormatProvider, "Der Lokalteil der E-Mail-Adresse enthält das ungültige Zeichen \"{0}\"!", zeichen);
                    return PruefErgebnis.Ungueltig;
                }
            }

            // Prüfung Domänenteil
            zulaessigeZeichen = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-.üöäßÜÖÄ";

            // The domain set replaces the local set. It adds the hyphen, umlauts and ß but drops
            // the special characters. Every invalid character is collected, but only the first one
            // is reported.
            var ungueltigeDomainZeichen = domaenenteil.Where(c => zulaessigeZeichen.IndexOf(c) < 0).ToList();
            if (ungueltigeDomainZeichen.Count > 0)
            {
                hinweis = string.Format(DakotaConstant.FormatProvider, "Der Domänenteil der E-Mail-Adresse enthält das ungültige Zeichen \"{0}\"!", ungueltigeDomainZeichen[0]);
                return PruefErgebnis.Ungueltig;
            }

            // Only Ä, Ö, Ü, ä, ö and ü change the result, so a domain with ß and no umlaut stays
            // Gueltig.
            if (domaenenteil.IndexOfAny(zeichenUmlaute) >= 0)
            {
                return PruefErgebnis.GueltigMitUmlauten;
            }

            return PruefErgebnis.Gueltig;
        }

        public object Clone()
        {
            // The copy is shallow, but the only state is the Adresse string, so the clone's
            // Adresse can be reassigned without touching the original.
            return MemberwiseClone();
        }
        #endregion

        #region Enumerationen
        /// <summary>
        /// The check returns only the last three values; GueltigMitUmlauten gets the implicit value
        /// 3.
        /// </summary>
        public enum PruefErgebnis
        {
            NichtGeprueft = 0,
            Ungueltig = 1,
            Gueltig = 2,
            GueltigMitUmlauten
        }
        #endregion
    }
}
