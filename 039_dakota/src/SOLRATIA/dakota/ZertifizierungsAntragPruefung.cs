/*
 * Validates a certification request in two separate steps, company data and contact person. Each
 * step returns false at the first failing check, putting a German user message into info and the
 * failing field into pruefFeld. Checks run in a fixed order per field: presence, maximum length,
 * then allowed characters. When verifyAllFields is false, each method stops after the checks
 * needed for the certificate itself (institution name, contact names) and skips the address, phone
 * and e-mail checks. The request is only read, never changed.
 */
using System;
using System.Text.RegularExpressions;

namespace Solratia.dakota
{
    /// <summary>
    /// Prüft die Daten eines Zertifizierungsantrages.
    /// </summary>
    public class ZertifizierungsAntragPruefung
    {
        /// <summary>
        /// Prüft alle Felder auf Gültigkeit für das Zertifikat
        /// </summary>
        /// <param name="zertifizierungsAntrag">Zertifikat-Daten</param>
        /// <param name="verifyAllFields">true, wenn alle Felder zu prüfen sind. false -> nur Felder, die Zertifikat-relevant sind.</param>
        /// <param name="pruefFeld">Lieferung des entsprechenden Feldes der Firmendatn, in welchem die Prüfung fehlschlug</param>
        /// <param name="info">Liefert über den Parameter info Informationen / Meldungen mit im Fehlerfall</param>
        /// <returns>true, die OT ist gültig</returns>
        public bool PruefeFirma(ZertifizierungsAntrag zertifizierungsAntrag, bool verifyAllFields, out FieldCompany pruefFeld, out string info)
        {
            // These defaults are what a caller sees whenever the method returns true.
            info = string.Empty;
            pruefFeld = FieldCompany.Unbekannt;

            // Pflichtfelder
            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Institution))
            {
                info = "Geben Sie den Namen der Institution (Firma) an!";
                pruefFeld = FieldCompany.Institution;
                return false;
            }

            // Presence is checked first, so a null or blank Institution never reaches the Length
            // call.
            if (zertifizierungsAntrag.Institution.Length > 80)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Name der Institution (Firma) darf nicht länger als {0} Zeichen sein!", 80);
                pruefFeld = FieldCompany.Institution;
                return false;
            }

            // The pattern is anchored at both ends, so the whole string may hold only ASCII
            // letters, digits, "/", space and "-". For example, "Müller GmbH" fails on "ü" and
            // "A&B" fails on "&". An empty string would match, but it is already rejected above.
            Regex pruefungInstitution = new Regex("^[0-9a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (pruefungInstitution.IsMatch(zertifizierungsAntrag.Institution) == false)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Name der Institution (Firma) darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = FieldCompany.Institution;
                return false;
            }

            // With verifyAllFields false, only the institution name is checked and the method
            // returns success here.
            if (!verifyAllFields)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Strasse))
            {
                info = "Geben Sie die Straße an!";
                pruefFeld = FieldCompany.Strasse;
                return false;
            }

            if (zertifizierungsAntrag.Strasse.Length > 50)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Name der Straße darf nicht länger als {0} Zeichen sein!", 50);
                pruefFeld = FieldCompany.Strasse;
                return false;
            }

            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.HausNummer))
            {
                info = "Geben Sie die Hausnummer an!";
                pruefFeld = FieldCompany.Strasse;
                return false;
            }

            if (zertifizierungsAntrag.HausNummer.Length > 10)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Die Hausnummer darf nicht länger als {0} Zeichen sein!", 10);
                pruefFeld = FieldCompany.Strasse;
                return false;
            }

            // Land is checked before the postal code because the postal-code rule below depends on
            // it.
            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Land))
            {
                info = "Geben Sie das Land an!";
                pruefFeld = FieldCompany.Land;
                return false;
            }

            if (zertifizierungsAntrag.Land.Length > 3)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Das Land darf nicht länger als {0} Zeichen sein!", 3);
                pruefFeld = FieldCompany.Land;
                return false;
            }

            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Postleitzahl))
            {
                info = "Geben Sie die Postleitzahl an!";
                pruefFeld = FieldCompany.Postleitzahl;
                return false;
            }

            // Wenn Deutschland dann muss es 5 Digits sein.
            if (string.Compare(zertifizierungsAntrag.Land, "D", StringComparison.OrdinalIgnoreCase) == 0 && zertifizierungsAntrag.Postleitzahl.Length != 5)
            {
                // The country comparison ignores case, so "d" counts as Germany too. Only the
                // length is checked: "1234" fails, while "ABCDE" passes this rule.
                info = string.Format(DakotaConstant.FormatProvider, "Die Postleitzahl in Deutschland muss {0}-stellig angegeben werden!", 5);
                pruefFeld = FieldCompany.Postleitzahl;
                return false;
            }

            // For countries other than Germany, up to 10 characters are accepted. A German code
            // that passed the five-character rule always passes this one.
            if (zertifizierungsAntrag.Postleitzahl.Length > 10)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Die Postleitzahl darf nicht länger als {0} Zeichen sein!", 10);
                pruefFeld = FieldCompany.Postleitzahl;
                return false;
            }

            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Ort))
            {
                info = "Geben Sie den Ort an!";
                pruefFeld = FieldCompany.Ort;
                return false;
            }

            if (zertifizierungsAntrag.Ort.Length > 40)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Ort darf nicht länger als {0} Zeichen sein!", 40);
                pruefFeld = FieldCompany.Ort;
                return false;
            }

            // The number is read through the TeleKommNr object that the base-class constructor
            // creates.
            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.Telefon.Nummer))
            {
                info = "Geben Sie die Telefonnummer an!";
                pruefFeld = FieldCompany.Telefon;
                return false;
            }

            if (zertifizierungsAntrag.Telefon.Nummer.Length > 25)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Die Telefonnummer darf nicht länger als {0} Zeichen sein!", 25);
                pruefFeld = FieldCompany.Telefon;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft alle Felder der Kontaktperson auf Gültigkeit für das Zertifikat
        /// </summary>
        /// <param name="verifyAllFields">true, wenn alle Felder zu prüfen sind. false -> nur Felder, die Zertifikat-relevant sind.</param>
        public bool PruefeAnsprechpartner(ZertifizierungsAntrag zertifizierungsAntrag, bool verifyAllFields, out FieldContactPerson pruefFeld, out string info)
        {
            // These defaults are what a caller sees whenever the method returns true.
            info = string.Empty;
            pruefFeld = FieldContactPerson.Unbekannt;

            // The first name is optional. Its length and characters are checked only when it is
            // not blank.
            if (!string.IsNullOrWhiteSpace(zertifizierungsAntrag.VornameAnsprechPartner))
            {
                if (zertifizierungsAntrag.VornameAnsprechPartner.Length > 30)
                {
                    info = string.Format(DakotaConstant.FormatProvider, "Der Vorname der Kontaktperson darf nicht länger als {0} Zeichen sein!", 30);
                    pruefFeld = FieldContactPerson.VornameAnsprechPartner;
                    return false;
                }

                // Same character set as for the institution, but without digits, so "Jan2" fails.
                Regex pruefungVornameAnsprechpartner = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                if (pruefungVornameAnsprechpartner.IsMatch(zertifizierungsAntrag.VornameAnsprechPartner) == false)
                {
                    info = string.Format(DakotaConstant.FormatProvider, "Der Vorname der Kontaktperson darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
                    pruefFeld = FieldContactPerson.VornameAnsprechPartner;
                    return false;
                }
            }

            // The last name is required whether or not verifyAllFields is set.
            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.NachnameAnsprechPartner)) // Pflichtfeld Geschäftszertifikat
            {
                info = "Geben Sie den Nachnamen der Kontaktperson an!";
                pruefFeld = FieldContactPerson.NachnameAnsprechPartner;
                return false;
            }

            if (zertifizierungsAntrag.NachnameAnsprechPartner.Length > 100)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Nachname der Kontaktperson darf nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = FieldContactPerson.NachnameAnsprechPartner;
                return false;
            }

            Regex pruefungNachnameAnsprechpartner = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (pruefungNachnameAnsprechpartner.IsMatch(zertifizierungsAntrag.NachnameAnsprechPartner) == false)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Nachname der Kontaktperson darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = FieldContactPerson.NachnameAnsprechPartner;
                return false;
            }
            

            // With verifyAllFields false, only the name checks above apply, and e-mail and
            // combined length are skipped.
            if (!verifyAllFields)
            {
                return true;
            }

            // The address is read from the EmailAdresse object that the base-class constructor
            // creates.
            if (string.IsNullOrWhiteSpace(zertifizierungsAntrag.EmailAdresse.Adresse)) // Pflichtfeld Geschäftszertifikat
            {
                info = "Geben Sie die E-Mail-Adresse der Kontaktperson an!";
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            if (zertifizierungsAntrag.EmailAdresse.Adresse.Length > 255)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse der Kontaktperson darf nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            // Only the Ungueltig result is rejected, so any other PruefErgebnis value passes. The
            // object's PruefHinweis text is appended to the message.
            if (zertifizierungsAntrag.EmailAdresse.IstGueltig == EmailAdresse.PruefErgebnis.Ungueltig)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse der Kontaktperson ist ungültig! {0}", zertifizierungsAntrag.EmailAdresse.PruefHinweis);
                pruefFeld = FieldContactPerson.EmailAdresse;
                return false;
            }

            // The sum of first name, last name and institution lengths must not exceed 88. For
            // example, 30 + 30 + 29 = 89 fails, while 0 + 40 + 48 = 88 passes. A failure is
            // reported under the first-name field.
            if ((zertifizierungsAntrag.VornameAnsprechPartner.Length + zertifizierungsAntrag.NachnameAnsprechPartner.Length + zertifizierungsAntrag.Institution.Length) > 88)
            {
                info = string.Format(DakotaConstant.FormatProvider, "Der Name der Institution (Firma), der Vorname und der Nachname der Kontaktperson dürfen nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = FieldContactPerson.VornameAnsprechPartner;
                return false;
            }

            return true;
        }     

    }

    /// <summary>
    /// Identifies the company field on which PruefeFirma failed. Unbekannt (0) is returned with a
    /// successful check.
    /// </summary>
    public enum FieldCompany : int
    {
        Unbekannt = 0,
        Institution,
        Strasse,
        HausNummer,
        Land,
        Postleitzahl,
        Ort,
        Telefon,
        EmailRechnung,
    } //enum

    /// <summary>
    /// Identifies the contact-person field on which PruefeAnsprechpartner failed. Unbekannt (0) is
    /// returned with a successful check.
    /// </summary>
    public enum FieldContactPerson : int
    {
        Unbekannt = 0,
        VornameAnsprechPartner,
        NachnameAnsprechPartner,
        EmailAdresse,      
    } //enum
}
