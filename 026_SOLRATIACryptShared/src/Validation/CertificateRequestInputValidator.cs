using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOLRATIA.Crypt.Shared.Validation
{
    /// <summary>
    /// Validator for Certificate Request input fields
    /// </summary>
    public static class CertificateRequestInputValidator
    {
        // Regex patterns according to specification
        private static readonly Regex AllowedCharactersForNamesRegex = new Regex(@"^[A-Za-z0-9/\-. ()]+$");
        private static readonly Regex OrganisationRegex = new Regex(@"^[A-Za-z0-9/\-. ()]{1,80}$");
        private static readonly Regex FirstNameRegex = new Regex(@"^[A-Za-z/\-. ()]{1,30}$");
        private static readonly Regex LastNameRegex = new Regex(@"^[A-Za-z/\-. ()]{1,100}$");
        
        // BN validation: 8 digits or (A or H) + 7 digits, with optional BN prefix
        private static readonly Regex BnWithoutPrefixRegex = new Regex(@"^(\d{8}|[AH]\d{7})$");
        private static readonly Regex IkWithoutPrefixRegex = new Regex(@"^\d{9}$");
        private static readonly Regex BnWithPrefixRegex = new Regex(@"^BN(\d{8}|[AH]\d{7})$");
        private static readonly Regex IkWithPrefixRegex = new Regex(@"^IK\d{9}$");

        /// <summary>
        /// Validates the Identifikator (BN or IK) field
        /// </summary>
        /// <param name="identifier">The identifier to validate</param>
        /// <param name="errorMessage">Error message if validation fails</param>
        /// <returns>True if valid, false otherwise</returns>
        public static bool ValidateIdentifier(string identifier, out string errorMessage)
        {
            errorMessage = null;

            // 1. Mussfeld
            if (string.IsNullOrWhiteSpace(identifier))
            {
                errorMessage = "Identifikator (BN/IK) darf nicht leer sein.";
                return false;
            }

            // Length and pattern checks run on the trimmed, upper-cased value, so " bn12345678 "
            // is accepted as "BN12345678". Case and surrounding spaces never cause a rejection.
            identifier = identifier.Trim().ToUpper();

            // 2. Zeichenanzahl (min. 8, max. 11)
            if (identifier.Length < 8 || identifier.Length > 11)
            {
                errorMessage = "Identifikator (BN/IK) muss zwischen 8 und 11 Zeichen lang sein.";
                return false;
            }

            // 3. Prüfung gegen gültige regulärer Ausdrücke
            bool isValid = false;
            
            // BN ohne Prefix: 8 Ziffern oder A/H + 7 Ziffern
            if (identifier.Length == 8 && BnWithoutPrefixRegex.IsMatch(identifier))
            {
                isValid = true;
            }
            // IK ohne Prefix: 9 Ziffern
            else if (identifier.Length == 9 && IkWithoutPrefixRegex.IsMatch(identifier))
            {
                isValid = true;
            }
            // BN mit Prefix: BN + 8 Zeichen (10 Zeichen total)
            else if (identifier.Length == 10 && BnWithPrefixRegex.IsMatch(identifier))
            {
                isValid = true;
            }
            // IK mit Prefix: IK + 9 Ziffern (11 Zeichen total)
            else if (identifier.Length == 11 && IkWithPrefixRegex.IsMatch(identifier))
            {
                isValid = true;
            }

            // A length between 8 and 11 with no matching pattern ends here. Such lengths are not
            // caught by the length check above.
            if (!isValid)
            {
                errorMessage = "Identifikator (BN/IK) hat ein ungültiges Format. Gültige Formate:\n" +
                               "- BN: 8 Ziffern (z.B. 12345678) oder A/H gefolgt von 7 Ziffern (z.B. A1234567)\n" +
                               "- IK: 9 Ziffern (z.B. 123456789)\n" +
                               "- Optional mit Präfix: BN12345678, BNA1234567, IK123456789";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the Organisation field
        /// </summary>
        /// <param name="organisation">The organisation to validate</param>
        /// <param name="errorMessage">Error message if validation fails</param>
        /// <returns>True if valid, false otherwise</returns>
        public static bool ValidateOrganisation(string organisation, out string errorMessage)
        {
            errorMessage = null;

            // 1. Mussfeld
            if (string.IsNullOrWhiteSpace(organisation))
            {
                errorMessage = "Organisation/Firmenname darf nicht leer sein.";
                return false;
            }

            // The length limit is checked after trimming, so leading and trailing spaces do not
            // count toward the 80 characters.
            organisation = organisation.Trim();

            // 2. Zeichenanzahl (min. 1, max. 80)
            if (organisation.Length > 80)
            {
                errorMessage = "Organisation/Firmenname darf maximal 80 Zeichen lang sein.";
                return false;
            }

            // 3. Prüfung gegen gültige Zeichen
            if (!AllowedCharactersForNamesRegex.IsMatch(organisation))
            {
                errorMessage = "Organisation/Firmenname enthält ungültige Zeichen. Erlaubt sind: A-Z, a-z, 0-9, /, -, ., ( ), Leerzeichen. Umlaute sind nicht erlaubt.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the Verantwortliche Person field (concatenated Vorname + " " + Name)
        /// </summary>
        /// <param name="responsiblePerson">The responsible person to validate</param>
        /// <param name="errorMessage">Error message if validation fails</param>
        /// <returns>True if valid, false otherwise</returns>
        public static bool ValidateResponsiblePerson(string responsiblePerson, out string errorMessage)
        {
            errorMessage = null;

            // 1. Mussfeld
            if (string.IsNullOrWhiteSpace(responsiblePerson))
            {
                errorMessage = "Verantwortliche Person darf nicht leer sein.";
                return false;
            }

            // The field is first name, a space, and last name. The trimmed form is what gets
            // measured.
            responsiblePerson = responsiblePerson.Trim();

            // 2. Zeichenanzahl (min. 1, max. 131)
            if (responsiblePerson.Length > 131)
            {
                errorMessage = "Verantwortliche Person darf maximal 131 Zeichen lang sein.";
                return false;
            }

            // 3. Prüfung gegen gültige Zeichen
            if (!AllowedCharactersForNamesRegex.IsMatch(responsiblePerson))
            {
                errorMessage = "Verantwortliche Person enthält ungültige Zeichen. Erlaubt sind: A-Z, a-z, 0-9, /, -, ., ( ), Leerzeichen. Umlaute sind nicht erlaubt.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates all input fields at once
        /// </summary>
        /// <param name="identifier">Identifier (BN/IK) to validate</param>
        /// <param name="organisation">Organisation to validate</param>
        /// <param name="responsiblePerson">Responsible person (Vorname + Name) to validate</param>
        /// <param name="errorMessages">Dictionary with field names as keys and error messages as values</param>
        /// <returns>True if all fields are valid, false otherwise</returns>
        public static bool ValidateAll(
            string identifier,
            string organisation,
            string responsiblePerson,
            out Dictionary<string, string> errorMessages)
        {
            // The dictionary is always created, so callers never receive null. It stays empty when
            // every field is valid.
            errorMessages = new Dictionary<string, string>();
            bool isValid = true;

            // All three checks run even after a failure, so each invalid field gets its own entry
            // under a fixed key rather than only the first error being reported.
            if (!ValidateIdentifier(identifier, out string identifierError))
            {
                errorMessages["Identifier"] = identifierError;
                isValid = false;
            }

            if (!ValidateOrganisation(organisation, out string organisationError))
            {
                errorMessages["Organisation"] = organisationError;
                isValid = false;
            }

            if (!ValidateResponsiblePerson(responsiblePerson, out string responsibleError))
            {
                errorMessages["ResponsiblePerson"] = responsibleError;
                isValid = false;
            }

            return isValid;
        }
    }
}
