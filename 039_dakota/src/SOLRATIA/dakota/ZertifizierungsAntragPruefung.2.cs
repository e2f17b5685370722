/*
 * Validates a ZertifizierungsAntrag in two separate passes: one for company and address data, one
 * for contact person data. Each pass checks its fields in a fixed order and stops at the first
 * failure. It then returns false, with the failing field in pruefFeld and a German user message in
 * info; on success both out values keep their neutral start values. Messages that contain a limit
 * are formatted with StringHelper.FormatProvider. PruefeAnsprechpartner reads Institution.Length
 * without a null check, so it relies on PruefeFirma having succeeded first.
 */
using System;
using System.Text.RegularExpressions;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stellt Methoden zum Prüfen von ZertifizierungsAntrag-Objekten bereit.
    /// </summary>
    public class ZertifizierungsAntragPruefung
    {
        #region Oeffentliche Methoden

        /// <summary>
        /// Prüft, ob die Daten zur Firma gültig sind.
        /// </summary>
        /// <param name="zertifizierungsAntrag">Zu prüfender ZertifizierungsAntrag</param>
        /// <param name="pruefFeld">Erstes Prüffeld mit ungültigem Wert</param>
        /// <param name="info">Infotext, warum die Daten ungültig sind</param>
        /// <returns>Ergebnis der Prüfung</returns>
        public bool PruefeFirma(ZertifizierungsAntrag zertifizierungsAntrag, out PruefFeldFirmaEnum pruefFeld, out string info)
        {
            // Both out values are set before any check, so every return path has them assigned; a
            // passing result leaves info empty and pruefFeld at Unbekannt.
            info = string.Empty;
            pruefFeld = PruefFeldFirmaEnum.Unbekannt;

            // Each field is tested for null or empty before its length or pattern, so the later
            // Length and IsMatch calls never see null.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Institution))
            {
                info = "Geben Sie den Namen der Institution (Firma) an!";
                pruefFeld = PruefFeldFirmaEnum.Institution;
                return false;
            }
            // The limit is inclusive: exactly 80 characters passes, 81 fails.
            if (zertifizierungsAntrag.Institution.Length > 80)
            {
                info = string.Format(StringHelper.FormatProvider, "Der Name der Institution (Firma) darf nicht länger als {0} Zeichen sein!", 80);
                pruefFeld = PruefFeldFirmaEnum.Institution;
                return false;
            }
            // The pattern allows ASCII letters, digits, slash, space and hyphen only, so
            // "Meier-Bau 2/3" passes but "Müller GmbH" or "A&B" fails. An empty string would also
            // match, but the empty check above has already rejected it. The Regex is created anew
            // on every call.
            Regex regexID = new Regex("^[0-9a-zA-Z/ \\-]*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!regexID.IsMatch(zertifizierungsAntrag.Institution))
            {
                info = string.Format(StringHelper.FormatProvider, "Der Name der Institution (Firma) darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = PruefFeldFirmaEnum.Institution;
                return false;
            }
            // Street and house number are checked separately, and both report the Strasse field,
            // including the two house number cases below.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Strasse))
            {
                info = "Geben Sie die Straße an!";
                pruefFeld = PruefFeldFirmaEnum.Strasse;
                return false;
            }
            if (zertifizierungsAntrag.Strasse.Length > 50)
            {
                info = string.Format(StringHelper.FormatProvider, "Der Name der Straße darf nicht länger als {0} Zeichen sein!", 50);
                pruefFeld = PruefFeldFirmaEnum.Strasse;
                return false;
            }
            // The house number counts as part of the street for reporting, so the caller sees
            // PruefFeldFirmaEnum.Strasse here, not HausNummer.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.HausNummer))
            {
                info = "Geben Sie die Hausnummer an!";
                pruefFeld = PruefFeldFirmaEnum.Strasse;
                return false;
            }
            if (zertifizierungsAntrag.HausNummer.Length > 10)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Hausnummer darf nicht länger als {0} Zeichen sein!", 10);
                pruefFeld = PruefFeldFirmaEnum.Strasse;
                return false;
            }
            // The constructor of ZertifizierungsAntrag sets Land to "D", so this check fails only
            // if a caller cleared it.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Land))
            {
                info = "Geben Sie das Land an!";
                pruefFeld = PruefFeldFirmaEnum.Land;
                return false;
            }
            if (zertifizierungsAntrag.Land.Length > 3)
            {
                info = string.Format(StringHelper.FormatProvider, "Das Land darf nicht länger als {0} Zeichen sein!", 3);
                pruefFeld = PruefFeldFirmaEnum.Land;
                return false;
            }
            // The Land checks must come before the postal code rules, because the 5-digit rule
            // below depends on Land being set.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Postleitzahl))
            {
                info = "Geben Sie die Postleitzahl an!";
                pruefFeld = PruefFeldFirmaEnum.Postleitzahl;
                return false;
            }
            // For Germany, matched case-insensitively, so "D" or "d", the postal code must have
            // exactly 5 characters: Land "d" with "1234" fails, while Land "AT" with "1010"
            // passes. Because this test comes first, a German code of 11 characters gets the
            // 5-digit message rather than the general limit.
            if (string.Compare(zertifizierungsAntrag.Land, "D", StringComparison.OrdinalIgnoreCase) == 0 && zertifizierungsAntrag.Postleitzahl.Length != 5)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Postleitzahl in Deutschland muss {0}-stellig angegeben werden!", 5);
                pruefFeld = PruefFeldFirmaEnum.Postleitzahl;
                return false;
            }
            // This general limit of 10 characters applies to every country, including codes that
            // passed the German rule.
            if (zertifizierungsAntrag.Postleitzahl.Length > 10)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Postleitzahl darf nicht länger als {0} Zeichen sein!", 10);
                pruefFeld = PruefFeldFirmaEnum.Postleitzahl;
                return false;
            }
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Ort))
            {
                info = "Geben Sie den Ort an!";
                pruefFeld = PruefFeldFirmaEnum.Ort;
                return false;
            }
            if (zertifizierungsAntrag.Ort.Length > 40)
            {
                info = string.Format(StringHelper.FormatProvider, "Der Ort darf nicht länger als {0} Zeichen sein!", 40);
                pruefFeld = PruefFeldFirmaEnum.Ort;
                return false;
            }
            // Telefon is a TeleKommNr object created in the base constructor; only its Nummer text
            // is checked, and it is required.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.Telefon.Nummer))
            {
                info = "Geben Sie die Telefonnummer an!";
                pruefFeld = PruefFeldFirmaEnum.Telefon;
                return false;
            }
            if (zertifizierungsAntrag.Telefon.Nummer.Length > 25)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Telefonnummer darf nicht länger als {0} Zeichen sein!", 25);
                pruefFeld = PruefFeldFirmaEnum.Telefon;
                return false;
            }
            // Telefax is optional: an empty number is not rejected, only one longer than 25
            // characters.
            if (zertifizierungsAntrag.Telefax.Nummer.Length > 25)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Telefaxnummer darf nicht länger als {0} Zeichen sein!", 25);
                pruefFeld = PruefFeldFirmaEnum.Telefax;
                return false;
            }
            // Reached only when every company field passed, with info still empty and pruefFeld
            // still Unbekannt.
            return true;
        }

        /// <summary>
        /// Prüft, ob die Daten zum Ansprechpartner gültig sind.
        /// </summary>
        /// <param name="zertifizierungsAntrag">Zu prüfender ZertifizierungsAntrag</param>
        /// <param name="pruefFeld">Erstes Prüffeld mit ungültigem Wert</param>
        /// <param name="info">Infotext, warum die Daten ungültig sind</param>
        /// <returns>Ergebnis der Prüfung</returns>
        public bool PruefeAnsprechpartner(ZertifizierungsAntrag zertifizierungsAntrag, out PruefFeldAnsprechPartnerEnum pruefFeld, out string info)
        {
            // As in PruefeFirma, the out values start neutral and are overwritten only by the
            // first failing check.
            info = string.Empty;
            pruefFeld = PruefFeldAnsprechPartnerEnum.Unbekannt;

            // The salutation is required and is checked before first and last name, so a missing
            // salutation is reported even if the names are also missing.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.AnredeAnsprechPartner))
            {
                info = "Geben Sie die Anrede des Ansprechpartners an oder wählen Sie eine aus!";
                pruefFeld = PruefFeldAnsprechPartnerEnum.AnredeAnsprechPartner;
                return false;
            }
            if (zertifizierungsAntrag.AnredeAnsprechPartner.Length > 10)
            {
                info = string.Format(StringHelper.FormatProvider, "Die Anrede des Ansprechpartners darf nicht länger als {0} Zeichen sein!", 10);
                pruefFeld = PruefFeldAnsprechPartnerEnum.AnredeAnsprechPartner;
                return false;
            }
            // Salutation and both names use the same pattern as the institution but without
            // digits: letters, slash, space and hyphen. A name such as "Jörg" fails on "ö". A
            // separate Regex with the same pattern is created for each of the three fields.
            Regex regexBuchstaben = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!regexBuchstaben.IsMatch(zertifizierungsAntrag.AnredeAnsprechPartner))
            {
                info = string.Format(StringHelper.FormatProvider, "Die Anrede des Ansprechpartners darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = PruefFeldAnsprechPartnerEnum.AnredeAnsprechPartner;
                return false;
            }
            if (string.IsNullOrEmpty(zertifizierungsAntrag.VornameAnsprechPartner))
            {
                info = "Geben Sie den Vornamen des Ansprechpartners an!";
                pruefFeld = PruefFeldAnsprechPartnerEnum.VornameAnsprechPartner;
                return false;
            }
            if (zertifizierungsAntrag.VornameAnsprechPartner.Length > 30)
            {
                info = string.Format(StringHelper.FormatProvider, "Der Vorname des Ansprechpartners darf nicht länger als {0} Zeichen sein!", 30);
                pruefFeld = PruefFeldAnsprechPartnerEnum.VornameAnsprechPartner;
                return false;
            }
            Regex regex = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!regex.IsMatch(zertifizierungsAntrag.VornameAnsprechPartner))
            {
                info = string.Format(StringHelper.FormatProvider, "Der Vorname des Ansprechpartners darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = PruefFeldAnsprechPartnerEnum.VornameAnsprechPartner;
                return false;
            }
            if (string.IsNullOrEmpty(zertifizierungsAntrag.NachnameAnsprechPartner))
            {
                info = "Geben Sie den Nachnamen des Ansprechpartners an!";
                pruefFeld = PruefFeldAnsprechPartnerEnum.NachnameAnsprechPartner;
                return false;
            }
            if (zertifizierungsAntrag.NachnameAnsprechPartner.Length > 100)
            {
                info = string.Format(StringHelper.FormatProvider, "Der Nachname des Ansprechpartners darf nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = PruefFeldAnsprechPartnerEnum.NachnameAnsprechPartner;
                return false;
            }
            Regex regexId = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!regexId.IsMatch(zertifizierungsAntrag.NachnameAnsprechPartner))
            {
                info = string.Format(StringHelper.FormatProvider, "Der Nachname des Ansprechpartners darf keine Sonderzeichen enthalten! Es sind nur die Zeichen {0} zugelassen.", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
                pruefFeld = PruefFeldAnsprechPartnerEnum.NachnameAnsprechPartner;
                return false;
            }
            // EmailAdresse is created in the base constructor; the address text is required.
            if (string.IsNullOrEmpty(zertifizierungsAntrag.EmailAdresse.Adresse))
            {
                info = "Geben Sie die E-Mail-Adresse des Ansprechpartners an!";
                pruefFeld = PruefFeldAnsprechPartnerEnum.EmailAdresse;
                return false;
            }
            // The length is checked against 321 characters, while the limit shown in the message
            // is formatted separately.
            if (zertifizierungsAntrag.EmailAdresse.Adresse.Length > 321)
            {
                info = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse des Ansprechpartners darf nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = PruefFeldAnsprechPartnerEnum.EmailAdresse;
                return false;
            }
            // Only the result UngueltigInternAdresse is rejected here; any other result of
            // IstGueltig lets the check pass. The PruefHinweis text of the EmailAdresse object is
            // appended to the message.
            if (zertifizierungsAntrag.EmailAdresse.IstGueltig == EmailAdresse.PruefErgebnisEnum.UngueltigInternAdresse)
            {
                info = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse des Ansprechpartners ist ungültig! {0}", zertifizierungsAntrag.EmailAdresse.PruefHinweis);
                pruefFeld = PruefFeldAnsprechPartnerEnum.EmailAdresse;
                return false;
            }
            // Prüfen der Länge von: Institution, Anrede, Vorname, Nachname
            if (zertifizierungsAntrag.AnredeAnsprechPartner.Length +
                zertifizierungsAntrag.VornameAnsprechPartner.Length +
                zertifizierungsAntrag.NachnameAnsprechPartner.Length +
                zertifizierungsAntrag.Institution.Length > 88)
            {
                // The total of salutation, first name, last name and institution may be at most 88
                // characters. For example, "Herr" (4) + first name 30 + last name 40 + institution
                // 15 = 89 fails, while an institution of 14 gives 88 and passes. The failure is
                // reported on the first name field, and the limit in the message is formatted
                // separately from 88.
                info = string.Format(StringHelper.FormatProvider, "Der Name der Institution (Firma), die Anrede, der Vorname und der Nachname des Ansprechpartners dürfen nicht länger als {0} Zeichen sein!", 100);
                pruefFeld = PruefFeldAnsprechPartnerEnum.VornameAnsprechPartner;
                return false;
            }
            // Reached only when every contact person check and the combined length check passed.
            return true;
        }

        #endregion
    }
}
