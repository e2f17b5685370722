/*
 * Checks an e-mail address string against a fixed series of structural and character rules. It
 * reports the outcome as a VerifyResult plus a German hint text. The VerifyHint and IsValid
 * getters both rerun the same private check, and that check trims Adresse in place before testing
 * it. The checks run in a fixed order, and the first one that fails decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRATIA.dakota.Kommunikation
{
    [Serializable()]
    public class EmailAdresse : ICloneable
    {
        /// <summary>
        /// The check never returns NotChecked; its only outcomes are Invalid, Valid and
        /// ValidWithUmlauts.
        /// </summary>
        public enum VerifyResult
        {
            NotChecked,
            Invalid,
            Valid,
            ValidWithUmlauts
        }
        public EmailAdresse() { }
        public EmailAdresse(string address)
        {
            Adresse = address;
        }

        public string Adresse { get; set; }

        /// <summary>
        /// Returns the hint from a fresh check; the hint is empty when the address passes or is
        /// blank.
        /// </summary>
        public string VerifyHint
        {
            get
            {
                string hint;
                VerifyEmailAddress(out hint);
                return hint;
            }
        }

        /// <summary>
        /// Each read reruns the whole check, so it also trims Adresse.
        /// </summary>
        public VerifyResult IsValid
        {
            get
            {
                return VerifyEmailAddress(out _);
            }
        }

        /// <summary>
        /// Returns at the first failing rule, so hinweis describes only that one problem.
        /// </summary>
        private VerifyResult VerifyEmailAddress(out string hinweis)
        {
            //E-Mail-Adresse muss gültigen Aufbau besitzen
            //lokal@domaene.de
            //Für den lokalen Teil sind nachfolgende Zeichen zulässig: a-z A-Z 0-9 . ! ? # $ & % * + - / = ~ ^ _ ` ' | { }
            //Der Domänenteil darf nur a-z A-Z 0-9 - . ä ö ü ß Ä Ö Ü enthalten!
            // Führender und nachfolgender Punkt sind untersagt. 
            // Ausgeschlossen: ".." im Domänenteil, "." vor und nach @ der E-Mail-Adresse. 
            hinweis = String.Empty;
            // Writes the trimmed value back, so reading IsValid or VerifyHint changes Adresse; a
            // null address stays null.
            this.Adresse = this.Adresse?.Trim();
            // A null, empty or whitespace-only address counts as Valid and gets no hint.
            if (string.IsNullOrWhiteSpace(this.Adresse)) return VerifyResult.Valid;

            int posAfK = this.Adresse.IndexOf('@');
            if (posAfK < 0)
            {
                hinweis = "Die E-Mail-Adresse enthält kein @-Zeichen!";
                return VerifyResult.Invalid;
            }
            // Reached only when an '@' exists; index 0 means the local part is empty, for example
            // "@x.de".
            if (posAfK < 1)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Lokalteil (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }
            // An '@' as the last character leaves no domain: for "a@", Length 2 - 1 = 1 <= posAfK
            // 1.
            if ((this.Adresse.Length - 1) <= posAfK)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Domänenteil (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            string[] lokalUndDomainenTeil = this.Adresse.Split(new char[] { '@' }, StringSplitOptions.None);
            if (lokalUndDomainenTeil.Length != 2)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Lokal- oder Domänenteil (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            string lk = lokalUndDomainenTeil[0];
            string domain = lokalUndDomainenTeil[1];
            if (domain.IndexOf('.') < 0)
            {
                hinweis = "Die E-Mail-Adresse enthält kein Punkt im Domänenteil (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            if (domain.IndexOf("..", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                hinweis = "Die E-Mail-Adresse enthält zwei Punkte im Domänenteil (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            if (lk.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = @"Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            if (lk.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = @"Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt enden (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            if (domain.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = @"Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            if (domain.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                hinweis = @"Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt enden (lokal@domaene.de)!";
                return VerifyResult.Invalid;
            }

            //Lokal a-z A-Z 0-9 . ! ? # $ & % * + - / = ~ ^ _ ` ' | {}
            string zulaessigeZeichen = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789.!?#$&%*+-/=~^_`'|{}";
            // Walks the local part character by character and stops at the first character missing
            // from the allowed set, for example a space or an umlaut.
            foreach (char c in lk)
            {
                if (zulaessigeZeichen.IndexOf(c) < 0)
                {
                    hinweis = $"Der Lokalteil der E-Mail-Adresse enthält das ungültige Zeichen \"{c}\"!";
                    return VerifyResult.Invalid;
                }
            }

            //Domain a-z A-Z 0-9 - . ü ö ä ß Ü Ö Ä
            zulaessigeZeichen = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-.üöäßÜÖÄ";
            // Collects every disallowed domain character, but only the first one goes into the
            // hint.
            List<char> unzulChars = domain.Where(c => zulaessigeZeichen.IndexOf(c) < 0).ToList();
            if (unzulChars.Count > 0)
            {
                hinweis = $"Der Domänenteil der E-Mail-Adresse enthält das ungültige Zeichen \"{unzulChars[0]}\"!";
                return VerifyResult.Invalid;
            }

            if (domain.IndexOfAny(new char[] { 'Ä', 'Ö', 'Ü', 'ä', 'ö', 'ü' }) < 0) return VerifyResult.Valid;
            else return VerifyResult.ValidWithUmlauts;
        }

        /// <summary>
        /// Shallow copy; Adresse is the only field, so the copy refers to the same immutable
        /// string.
        /// </summary>
        public object Clone() => this.MemberwiseClone();



    }




}
