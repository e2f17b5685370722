using System;
using System.Text.RegularExpressions;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.ZertifizierungsAntrag
{
    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, so a caller only ever gets one
    /// field and one German message back at a time.
    /// </summary>
    public class ZertifizierungsAntragPruefung
    {
        private static readonly Regex InstitutionRegex = new Regex(@"^[a-zA-Z0-9 ()\-./]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Validates the provided field against constraints such as emptiness, maximum length and an optional regular expression.
        /// </summary>
        /// <param name="value">The string value of the field to validate.</param>
        /// <param name="maxLength">The maximum allowed length for the string.</param>
        /// <param name="regex">An optional regular expression that the value must match.</param>
        /// <param name="feldName">The name of the field (used for constructing error messages).</param>
        /// <param name="feldEnum">An enum value representing the field being validated.</param>
        /// <param name="outFeld">When this method returns, contains the `feldEnum` passed in, typically used to identify the field that caused an error.</param>
        /// <param name="info">When this method returns, contains a message detailing the validation error, if any.</param>
        /// <param name="optional">Indicates whether an empty value is accepted.</param>
        /// <returns>True if the field passes all validation checks; otherwise, false.</returns>
        private bool ValidateField<TField>(string value, int maxLength, Regex regex, string feldName, TField feldEnum, out TField outFeld, out string info, bool optional = false)
        {
            // The field is reported even on success, so callers must read the return value rather
            // than the field to know whether a check failed.
            outFeld = feldEnum;
            info = string.Empty;

            // An optional field that is null, empty or only whitespace passes without the length
            // or character checks running.
            if (optional && string.IsNullOrWhiteSpace(value))
                return true;

            if (string.IsNullOrWhiteSpace(value))
            {
                info = $@"Geben Sie {feldName} an!";
                return false;
            }

            // Length is checked before the pattern, so an overlong value with forbidden characters
            // is reported as too long.
            if (value.Length > maxLength)
            {
                info = $@"{feldName} darf nicht mehr als {maxLength} Zeichen enthalten!";
                return false;
            }

            // A null pattern skips the character check; every failure here gets the same "no
            // special characters" message whatever the pattern was.
            if (regex != null && !regex.IsMatch(value))
            {
                info = $@"{feldName} darf keine Sonderzeichen enthalten!";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Validates the fields of a `ZertifizierungsAntrag` instance related to the "Firma" (Company).
        /// </summary>
        /// <param name="antrag">The `ZertifizierungsAntrag` instance containing the company information to validate.</param>
        /// <param name="verifyAllFields">If `true`, all company fields are validated; otherwise, only the company name field is checked.</param>
        /// <param name="pruefFeld">When this method returns, contains the `FieldCompany` enum value indicating the field that failed validation.</param>
        /// <param name="info">When this method returns, contains an informational message describing the validation error, if any, or an empty string if validation succeeded.</param>
        /// <returns>`true` if all specified company fields are valid; otherwise, `false`.</returns>
        public bool IsFirmaValid(ZertifizierungsAntrag antrag, bool verifyAllFields, out FieldCompany pruefFeld, out string info)
        {
            info = string.Empty;
            pruefFeld = FieldCompany.Unknown;

            // A null name becomes empty so it fails as a missing field instead of throwing.
            string firma = antrag.Institution ?? string.Empty;

            if (!ValidateField(firma, DakotaConstant.MaximalLaengen.Institution, InstitutionRegex, "Institution (Firma)", FieldCompany.Institution,
                    out pruefFeld, out info))
                return false;

            // Without the full check only the company name is validated, which lets a partly
            // filled form pass.
            if (!verifyAllFields) return true;

            if (!ValidateField(antrag.Strasse, DakotaConstant.MaximalLaengen.Strasse, null, "Straße", FieldCompany.Strasse,
                    out pruefFeld, out info))
                return false;

            if (!ValidateField(antrag.HausNummer, DakotaConstant.MaximalLaengen.HausNummer, null, "Hausnummer", FieldCompany.HausNummer,
                    out pruefFeld, out info))
                return false;

            if (!ValidateField(antrag.Land, DakotaConstant.MaximalLaengen.Land, null, "Land", FieldCompany.Land,
                    out pruefFeld, out info))
                return false;

            if (!ValidateField(antrag.Postleitzahl, DakotaConstant.MaximalLaengen.Postleitzahl, null, "Postleitzahl", FieldCompany.Postleitzahl,
                    out pruefFeld, out info))
                return false;

            if (!ValidateField(antrag.Ort, DakotaConstant.MaximalLaengen.Ort, null, "Ort", FieldCompany.Ort,
                    out pruefFeld, out info))
                return false;

            // This runs after the postcode passed its 10-character check, so that check has
            // already caught a missing postcode. "D" matches in either case, so "d" with "1234"
            // fails here.
            if (string.Equals(antrag.Land, "D", StringComparison.OrdinalIgnoreCase) &&
                antrag.Postleitzahl.Length != DakotaConstant.MindestLaengen.PostleitzahlDeutschland)
            {
                const int plzGermany = DakotaConstant.MindestLaengen.PostleitzahlDeutschland;
                info = $@"Die Postleitzahl in Deutschland muss {plzGermany}-stellig angegeben werden!";
                pruefFeld = FieldCompany.Postleitzahl;
                return false;
            }

            // The phone number is checked by hand because it sits on a nested object that may be
            // null; a missing object is treated like an empty number.
            string telefon = antrag.Telefon?.Nummer;
            if (string.IsNullOrWhiteSpace(telefon))
            {
                info = "Geben Sie die Telefonnummer an!";
                pruefFeld = FieldCompany.Telefon;
                return false;
            }
                        
            const int maxLength = DakotaConstant.MaximalLaengen.Telefon;
            if (telefon.Length > maxLength)
            {
                info = $@"Die Telefonnummer darf nicht mehr als {maxLength} Zeichen enthalten!";
                pruefFeld = FieldCompany.Telefon;
                return false;
            }

            return true;
        }
        /// <summary>
        /// The pattern allows letters, spaces, slashes and hyphens only, so names with umlauts or
        /// apostrophes are rejected.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(@"^[a-zA-Z/ \ -]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Validates the contact person information within a <see cref="ZertifizierungsAntrag"/>.
        /// </summary>
        /// <param name="antrag">The <see cref="ZertifizierungsAntrag"/> instance containing the contact person information.</param>
        /// <param name="verifyAllFields">If true, all contact person fields will be validated.</param>
        /// <param name="pruefFeld">When this method returns, contains the <see cref="FieldContactPerson"/> enum value for which validation failed.</param>
        /// <param name="info">When this method returns, contains an informational message detailing the validation failure, or an empty string if validation passed.</param>
        /// <returns>True if the contact person information is valid; otherwise, false.</returns>
        public bool IsAnsprechpartnerValid(ZertifizierungsAntrag antrag, bool verifyAllFields,
            out FieldContactPerson pruefFeld, out string info)
        {
            info = string.Empty;
            pruefFeld = FieldContactPerson.Unknown;

            // Null names and e-mail become empty so the checks below report them as missing
            // instead of throwing.
            string vorname = antrag.VornameAnsprechPartner ??string.Empty;
            string nachname = antrag.NachnameAnsprechPartner ?? string.Empty;
            string email = antrag.EmailAdresse?.Adresse ?? string.Empty;

            // The first name is optional, but if one is given it must still meet the length and
            // character rules.
            if (!ValidateField(vorname, DakotaConstant.MaximalLaengen.Vorname, NameRegex, "Vorname der Kontaktperson", FieldContactPerson.VornameAnsprechPartner,
                    out pruefFeld, out info, true))
                return false;

            if (!ValidateField(nachname, DakotaConstant.MaximalLaengen.Nachname, NameRegex, "Nachname der Kontaktperson", FieldContactPerson.NachnameAnsprechPartner,
                    out pruefFeld, out info)) return false;

            // The e-mail address is only checked when all fields are requested.
            if (!verifyAllFields) return true;

            if (string.IsNullOrWhiteSpace(email))
            {
                info = "Geben Sie die E-Mail-Adresse der Kontaktperson an!";
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            const int maxLength = DakotaConstant.MaximalLaengen.EmailAdresse;
            if (email.Length > maxLength)
            {
                info = $@"Die E-Mail-Adresse der Kontaktperson darf nicht mehr als {maxLength} Zeichen enthalten!";
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            // Only an explicit INVALID result is rejected, so any other verification result
            // passes. The hint from that result is added to the message.
            if (antrag.EmailAdresse?.IsValid == EmailAdresse.VerifyResult.Invalid)
            {
                info = @"Die E-Mail-Adresse der Kontaktperson ist ungültig! " + antrag.EmailAdresse.VerifyHint;
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            return true;
        }
    }
}
