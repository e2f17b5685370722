using System;
using System.Linq;

using Solratia.Common.Properties;

namespace Solratia.Common
{
    /// <summary>
    /// Verwaltung der E-Mail-Adresse.
    /// </summary>
    public class EmailAddress
    {
        /// <summary>
        /// Beispiel einer Adresse.
        /// </summary>
        public const string EMAIL_ADDRESS_PATTERN = "lokal@domaene.de";

        /// <summary>
        /// Hilfetext mit einem Beispiel einer zulässigen Adresse.
        /// </summary>
        private static string NotificationAllowed
        {
            get
            {
                return String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_NotificationAllowed, EMAIL_ADDRESS_PATTERN);
            }
        }

        /// <summary>
        /// Wert Intialisiert.
        /// </summary>
        public EmailAddress()
        {
            // Starts empty rather than null.
            this.Value = string.Empty;
        }

        /// <summary>
        /// Konstruktor mit Adresse.
        /// </summary>
        public EmailAddress(string value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Die Mailadresse.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Anmerkung zur Überprüfung.
        /// </summary>
        public string VerifyNotification { get; private set; }

        /// <summary>
        /// Prüfung auf Formatierung.
        /// </summary>
        public EmailAddress.VerifyResult IsValid(string value)
        {
            // Value is not consulted: only the string passed in is checked. VerifyNotification
            // then holds the reason for an Invalid result. The checks here return only Invalid or
            // Valid, never None or NotVerified.
            return VerifyEmailAddress(value);
        }

        /// <summary>
        /// Überprüft die Mailadresse
        /// </summary>
        /// <returns>Ergebnis der Prüfung</returns>
        private EmailAddress.VerifyResult VerifyEmailAddress(string value)
        {
            // stets zurücksetzen
            VerifyNotification = string.Empty;

            // Checked before Trim, so Trim never runs on null. Whitespace-only input counts as
            // empty.
            if (string.IsNullOrWhiteSpace(value))
            {
                // 'Die E-Mail-Adresse ist leer!'
                VerifyNotification = Properties.EmailAddress.Default.EmailAddress_ValueEmpty;
                return EmailAddress.VerifyResult.Invalid;
            }
            string emailAddress = value.Trim();

            #region Überprüfung ob Trennzeichen (@) fehlt
            // This must run before the split. It guarantees exactly one '@' with text on both
            // sides, so the split yields two parts and indexes 0 and 1 exist.
            if (ValidateAttSign(emailAddress) == VerifyResult.Invalid)
            {
                return EmailAddress.VerifyResult.Invalid;
            }
            #endregion

            string[] chunkedEmailAddress = emailAddress.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
            string userPart = chunkedEmailAddress[0];
            string domainPart = chunkedEmailAddress[1];

            #region Überprüfung über der Domänenteil der Mailadresse
            // The domain is checked before the local part, so when both are faulty only the domain
            // message is reported. For example, ".a@b" reports the missing dot in the domain.
            if (ValidateDomainPart(domainPart) == VerifyResult.Invalid)
            {
                return EmailAddress.VerifyResult.Invalid;
            }
            #endregion

            #region Überprüfung ob der Lokalteil der Mailadresse vorhanden ist und validiert ist
            if (ValidateLocalPart(userPart) == VerifyResult.Invalid)
            {
                return EmailAddress.VerifyResult.Invalid;
            }
            #endregion
            return EmailAddress.VerifyResult.Valid;
        }

        /// <summary>
        /// Überprüft ob das Trennzeichen vorhanden und zulässig ist.
        /// </summary>
        private EmailAddress.VerifyResult ValidateAttSign(string value)
        {
            // Position of the first '@'. The later checks rely on it.
            int atSignIndex = value.IndexOf('@');

            if (atSignIndex < 0)
            {
                // 'Die E-Mail-Adresse enthält kein @-Zeichen!'
                VerifyNotification = Properties.EmailAddress.Default.EmailAddress_AtMiss;
                return EmailAddress.VerifyResult.Invalid;
            }
            // An '@' at position 0 leaves nothing before it, so "@b.de" fails here.
            if (atSignIndex < 1)
            {
                // 'Die E-Mail-Adresse enthält kein Lokalteil (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_LocalPartMiss, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            // An '@' as the last character leaves no domain. For "a@", the length is 2 and the
            // index is 1, and 2 - 1 <= 1.
            if ((value.Length - 1) <= atSignIndex)
            {
                // 'Die E-Mail-Adresse enthält kein Domänenteil (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_DomainPartMiss, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            if (value.Count(x => x == '@') > 1)
            {
                // 'Die E-Mail-Adresse enthält mehr als ein @-Zeichen (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_MultipleAt, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }

            return EmailAddress.VerifyResult.Valid;
        }

        /// <summary>
        /// Überprüft, ob der Domänenteil (.) vorhanden ist und zulässig ist.
        /// </summary>
        private EmailAddress.VerifyResult ValidateDomainPart(string value)
        {
            // The domain needs at least one dot, so "a@localhost" is invalid.
            if (value.IndexOf('.') < 0)
            {
                // 'Die E-Mail-Adresse enthält kein Punkt im Domänenteil (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_PointInDomainPartMiss, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            // Two dots in a row anywhere in the domain fail, e.g. "a@b..de". Ignoring case has no
            // effect on dots.
            if (value.IndexOf("..", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // 'Die E-Mail-Adresse enthält zwei Punkt im Domänenteil (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_MultiplePointInDomainPart, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            // "a@.b.de" fails here.
            if (value.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                // 'Der Domänenteil der E-Mail-Adresse darf nicht mit einem Punkt beginnen (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_DomainPartStartsWithPoint, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            if (value.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                // 'Der Domänenteil der E-Mail-Adresse darf nicht mit einem Punkt enden (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_DomainPartEndsWithPoint, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            return EmailAddress.VerifyResult.Valid;
        }

        /// <summary>
        /// Überprüft ob der Lokalteil der Mailadresse zulässig ist.
        /// </summary>
        private EmailAddress.VerifyResult ValidateLocalPart(string value)
        {
            if (value.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                // 'Der Lokalteil der E-Mail-Adresse darf nicht mit einem Punkt beginnen (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_LocalPartStartsWithPoint, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            if (value.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                // 'Der Lokalteil der E-Mail-Adresse darf nicht mit einem Punkt enden (Beispiel für eine zulässige E-Mail-Adresse: lokal@domaene.de)!'
                VerifyNotification = String.Format(Constant.FormatProvider, Properties.EmailAddress.Default.EmailAddress_LocalPartEndsWithPoint, NotificationAllowed);
                return EmailAddress.VerifyResult.Invalid;
            }
            return EmailAddress.VerifyResult.Valid;
        }

        /// <summary>
        /// Status der Prüfung.
        /// </summary>
        public enum VerifyResult
        {
            /// <summary>
            /// Nicht festgelegt.
            /// </summary>
            None = 0,

            /// <summary>
            /// Nicht überprüft.
            /// </summary>
            NotVerified = 1,

            /// <summary>
            /// Nicht gültig.
            /// </summary>
            Invalid = 2,

            /// <summary>
            /// Gültig.
            /// </summary>
            Valid = 3
        }
    }
}
