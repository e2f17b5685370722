/*
 * Wraps an external health connector library behind ICryptCore to create certification requests,
 * read certification replies, maintain a certificate store directory, and encrypt or decrypt
 * files. Each public operation opens a connector on the certificate directory, then opens either
 * an administrator or a data processor from it. Many operations also re-import the user's private
 * key from UserKeys/{id}.p12, do their work, and release everything through DisposeHealthModular.
 * The three library objects live in fields shared by all methods, so a connector must exist before
 * the administrator or data processor is made, and making either one disposes both. Operations
 * that change files take a backup first and restore it when a later step fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Crypt;

#pragma warning disable 168
#pragma warning disable 219

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Each operation replaces the library handles held in the instance fields, so calls on one
    /// instance share that state. Every public method starts by rebuilding the handles it needs
    /// rather than relying on earlier ones.
    /// </summary>
    public class CryptasHealth50 : ICryptCore
    {
        #region private Constants
        /// <summary>
        /// Interface name inserted into the messages built when the library throws during
        /// encryption or decryption.
        /// </summary>
        private const string SchnittstellenName = "fideAS health modular Version 5.0";
        #endregion

        #region private Properties
        /// <summary>
        /// Connector opened on the certificate directory. The administrator and data processor are
        /// obtained from it, so it is created first and disposed last.
        /// </summary>
        private de.fideaAS.health.modular.HealthModularConnector _healthConnector;
        /// <summary>
        /// Administrator used for key and certificate-store work. It is opened per id and replaced
        /// each time an administrator or data processor is initialised.
        /// </summary>
        private de.fideaAS.health.modular.HealthAdministrator _healthAdministrator;
        /// <summary>
        /// Data processor used for encryptFile and decryptFile. It never coexists with the
        /// administrator, because each initialiser disposes both before creating its own object.
        /// </summary>
        private de.fideaAS.health.modular.HealthDataProcessor _healthDataProcessor;
        /// <summary>
        /// Result of the last importUserKey call. It is preset to a failure value before the
        /// import, so any exception leaves it unequal to STATUS_KEYSTORE_ERZEUGT and the .p12 file
        /// gets restored.
        /// </summary>
        private de.fideaAS.health.modular.EnumHealthConnectorErrors PrivateKeyStatus { get; set; }
        /// <summary>
        /// Status recorded by the last private-key import attempt. It is reset to Unbekannt at the
        /// start of each import and set to Kein_zur_Id_passendes_Zertifikat_vorhanden when the .p12
        /// file is missing. ErmittleZertifikatsStatus reports this value after a failed import.
        /// </summary>
        private ZertifikatsStatusEnum ZertifikatsStatusBeimImportDesPrivatenSchluessels { get; set; }
        /// <summary>
        /// Helper for source-file backups, file moves and certificate-file checks, created once in
        /// the constructor and kept for the lifetime of the instance.
        /// </summary>
        private readonly Crypt.CryptHelper _cryptHelper;
        /// <summary>
        /// Directory of the most recent connector initialisation. DisposeHealthModular deletes the
        /// healthAdmin.prot file inside it.
        /// </summary>
        private string _zertifikatsVerzeichnis;
        #endregion

        #region Implementierung ICryptCore
        #region Zertifizierung
        /// <summary>
        /// Installs a certification reply. After the parameter checks it copies the reply to
        /// CertRpls/{id}.p7c, overwriting any earlier copy, then opens the connector, imports the
        /// private key, opens an administrator and calls loadReply on the copy. Two statuses count
        /// as success, one of them meaning the store is already current. Any other status deletes
        /// the copy and sets the out info to either a key mismatch or another error. For id
        /// 12345678 and directory D the copy is D/CertRpls/12345678.p7c.
        /// </summary>
        public bool ZertifizierungsantwortEinlesen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertifzierungsAnwortDatei, out ZertifizierungsantwortInfoEnum zertifizierungsantwortInfo, ICryptProtokollierung protokollierung, out string err)
        {
            // Zero is the value reported on success and on every early failure. Only a failed
            // loadReply sets a named reason.
            zertifizierungsantwortInfo = 0;
            if (!ParameterFuerZertifizierungsantwortEinlesenGueltig(zertifikatsVerzeichnis, id, zertifzierungsAnwortDatei, out err))
            {
                return false;
            }

            // The reply is copied rather than moved, so the caller's file stays where it is. If
            // the CertRpls subdirectory does not exist, File.Copy throws and the catch below
            // reports the copy error.
            var targetFile = Path.Combine(zertifikatsVerzeichnis, @"CertRpls");
            targetFile = Path.Combine(targetFile, string.Format(StringHelper.FormatProvider, "{0}.p7c", id));
            try
            {
                File.Copy(zertifzierungsAnwortDatei, targetFile, true);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht nach ""{1}"" kopiert werden! {2}", zertifzierungsAnwortDatei, targetFile, ex.Message);
                return false;
            }

            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return false;
            }

            // The key import runs before the administrator is opened here. The import opens its
            // own administrator, and the next call replaces it with a fresh one for the same id.
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();
                return false;
            }

            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return false;
            }

            // loadReply reads the copied file in CertRpls, not the caller's original.
            var status = _healthAdministrator.PrivateUserKeys.loadReply(targetFile);
            // The error text is fetched before DisposeHealthModular because getErrorText is called
            // on the connector, which is released on the next line.
            string text = _healthConnector.getErrorText(status);
            DisposeHealthModular();

            // The first switch only decides between success and cleanup. Every status that is not
            // a success falls through to the second switch, which builds the message and the info
            // value.
            switch (status)
            {
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_LISTE_BEARBEITET:
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_AKTUELLER_ZERTIFIKATSSPEICHER_IST_SCHON_AKTUELL:
                    // Zertifizierungsantwort korrekt erstellt
                    return true;

                default:
                    // Aufräumen
                    ZertifizierungsantwortEinlesenCleanup(targetFile);
                    break;
            }

            // The two statuses listed first are reported as a reply that does not belong to the
            // private key. Every other status carries the library's own error text.
            switch (status)
            {
                // Die Antwort passt nicht zum privaten Schlüssel
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_STATUS_LISTE_UNGUELTIG:
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_KEIN_PASSENDER_EINTRAG_IN_ZERTIFIKATSANTWORT_GEFUNDEN:
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht eingelesen werden (Fehlercode {1})! Die Datei passt nicht zu Ihrem privaten Schlüssel.", zertifzierungsAnwortDatei, status);
                    zertifizierungsantwortInfo = ZertifizierungsantwortInfoEnum.Die_Antwort_passt_nicht_zum_privaten_Schluessel;
                    break;

                default:
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht eingelesen werden (Fehlercode {1})! {2}.", zertifzierungsAnwortDatei, status, text);
                    zertifizierungsantwortInfo = ZertifizierungsantwortInfoEnum.Sonstiger_Fehler;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Checks, in this order, that the directory exists, that the id has at least 8 characters,
        /// that the reply file name ends in .p7c in any letter case, and that the file exists. It
        /// stops at the first failure with a message in err. For example "reply.P7C" passes the
        /// extension test, while "reply.p7m" or a name without extension fails it.
        /// </summary>
        private static bool ParameterFuerZertifizierungsantwortEinlesenGueltig(string zertifikatsVerzeichnis,
            string id,
            string zertifzierungsAnwortDatei,
            out string err)
        {
            err = string.Empty;

            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return false;
            }

            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return false;
            }

            // Prüfen, ob der Dateiname eine Datei mit einer Dateinamenserweiterung .P7C angibt
            try
            {
                // Any exception from Path.GetExtension is turned into an error message by the
                // catch below instead of leaving the method.
                if (string.Compare(Path.GetExtension(zertifzierungsAnwortDatei), ".P7C", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist kein P7C-Datei!", zertifzierungsAnwortDatei);
                    return false;
                }

            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Dateinamenserweiterung der Datei ""{0}"" kann nicht ermittelt werden! {1}", zertifzierungsAnwortDatei, ex.Message);
                return false;
            }

            if (!File.Exists(zertifzierungsAnwortDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist nicht vorhanden!", zertifzierungsAnwortDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Best-effort removal of the copied reply. Failures are swallowed, so the load error built
        /// afterwards stays the one reported.
        /// </summary>
        private static void ZertifizierungsantwortEinlesenCleanup(string file)
        {
            // Aufräumen
            try
            {
                File.Delete(file);
            }
            catch
            {

            }
        }
		
        /// <summary>
        /// Creates a new private key and certification request. Validation clears or creates the
        /// directory and resolves the trust center alias. Then a fresh connector and administrator
        /// are opened, createUserKey generates the key, and the request file path is returned
        /// through zertifzierungsAnfrageDatei. Every failure after validation disposes the library
        /// objects before returning false, and the out path then stays empty.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity",
            Justification = "Die C#-Referenz zu fideAS ist auf den Stand 2014 zu aktualisieren. Der Aufwand zum jetzigen Zeitpunkt ist zu hoch.")]
        public bool ZertifizierungsanfrageErstellen(string zertifikatsVerzeichnis,
            string trustCenter, string laenderCode,
            string id, VerschlWort kennwort,
            VerfahrensPraefixEnum verfahrensPraefix,
            string institution, string ansprechPartner,
            SignaturalgorithmusEnum signaturalgorithmus,
            out string zertifzierungsAnfrageDatei,
            ICryptProtokollierung protokollierung,
            out string err)
        {
            zertifzierungsAnfrageDatei = string.Empty;

            // trustCenter is passed by ref and comes back as the library's internal trust center
            // name, which is the form createUserKey receives below.
            if (!VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(
                zertifikatsVerzeichnis, protokollierung,
                ref trustCenter, laenderCode, id,
                verfahrensPraefix, institution, ansprechPartner,
                signaturalgorithmus,
                out err))
            {
                return false;
            }

            // Validation already opened a connector to look up the trust center and left it open.
            // This call disposes it and opens a new one on the same directory.
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return false;
            }

            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return false;
            }

            if (!ErstellePrivatenSchluessel(trustCenter, id, kennwort, institution,
                ansprechPartner, out err))
            {
                DisposeHealthModular();
                return false;
            }

            if (!ErstelleZertifizierungsAnfrageDatei(zertifikatsVerzeichnis, id, out zertifzierungsAnfrageDatei, out err))
            {
                DisposeHealthModular();
                return false;
            }
            
            DisposeHealthModular();
            return true;
        }

        /// <summary>
        /// Prepares the directory and checks the request parameters. The directory changes come
        /// first: an existing directory loses its subdirectories, and a missing one is created. So
        /// even a call that later fails on, say, an empty institution has already changed the disk.
        /// The trust center is then resolved via ErmittleTrustCenter and written back through the
        /// ref parameter. Only after that are the country code, id, prefix, institution and contact
        /// checked.
        /// </summary>
        private bool VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(string zertifikatsVerzeichnis,
            ICryptProtokollierung protokollierung,
            ref string trustCenter, string laenderCode,
            string id, VerfahrensPraefixEnum verfahrensPraefix,
            string institution, string ansprechPartner,
            SignaturalgorithmusEnum signaturalgorithmus,
            out string err)
        {
            // Zertifikatsverzeichnis
            if (Directory.Exists(zertifikatsVerzeichnis))
            {
                // Das Zertifikatsverzeichnis muss noch leer sein
                if (!Helper.DeleteSubDirectories(zertifikatsVerzeichnis, out err))
                {
                    return false;
                }
            }

            // Zertifikatsverzeichnis erstellen
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                if (!Helper.CreateDirectory(zertifikatsVerzeichnis, out err))
                {
                    return false;
                }
            }

            // TrustCenter
            if (string.IsNullOrEmpty(trustCenter))
            {
                err = "Der Name des TrustCenters wurde nicht übergeben!";
                return false;
            }

            // ErmittleTrustCenter leaves its connector open on success. It sets err whenever it
            // could not open the connector or found no matching entry.
            var trustCenterInternerName = ErmittleTrustCenter(
                zertifikatsVerzeichnis, protokollierung,
                trustCenter, verfahrensPraefix,
                laenderCode, signaturalgorithmus, out err);

            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            if (string.IsNullOrEmpty(trustCenterInternerName))
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Zum Trustcenter ""{0}"" Präfix ""{1}"", Länderkode ""{2}"" und Signaturalgorithmus ""{3}"" kann kein Alias-Eintrag ermittelt werden!",
                    trustCenter, verfahrensPraefix, laenderCode, signaturalgorithmus);
                return false;
            }
            // From here on the caller holds the library's internal trust center name instead of
            // the display name it passed in.
            trustCenter = trustCenterInternerName;

            // Ländercode
            if (string.IsNullOrEmpty(laenderCode))
            {
                err = "Der Ländercode wurde nicht übergeben!";
                return false;
            }

            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return false;
            }

            // Prüfen, ob das Präfix gesetzt ist
            if (verfahrensPraefix != VerfahrensPraefixEnum.BetriebsNummer_BN &&
                verfahrensPraefix != VerfahrensPraefixEnum.InstitutionsKennzeichen_IK)
            {
                // Only the BN and IK prefixes are accepted, the same two values that
                // ErmittleTrustCenter filters on.
                err = string.Format(StringHelper.FormatProvider, @"Das Präfix ""{0}"" ist nicht zulässig!", verfahrensPraefix);
                return false;
            }

            // Prüfen, ob die Institution beschrieben ist
            if (string.IsNullOrEmpty(institution))
            {
                err = "Die Institution wurde nicht übergeben!";
                return false;
            }

            // Prüfen, ob der Ansprechpartner beschrieben ist
            if (string.IsNullOrEmpty(ansprechPartner))
            {
                err = "Der Name des Ansprechpartners wurde nicht übergeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the open administrator to generate the user key for the resolved trust center, with
        /// the id, institution, contact and plain-text password. Any status other than
        /// STATUS_SCHLUESSEL_ERZEUGT yields false with a generic message. The administrator must
        /// already have been opened by the caller.
        /// </summary>
        private bool ErstellePrivatenSchluessel(string trustCenter, string id, VerschlWort kennwort,
            string institution, string ansprechPartner,
            out string err)
        {
            err = string.Empty;
            // Importieren des privaten Schlüssels
            if (_healthAdministrator.PrivateUserKeys.createUserKey(
                trustCenter, id,
                institution, ansprechPartner, kennwort.Unverschluesselt) !=
                de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_SCHLUESSEL_ERZEUGT)
            {
                err = "Der private Schlüssel kann nicht erzeugt werden!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Locates the request file CertReqs/{id}.p10 left by key creation. For ids longer than 8
        /// characters it renames the file to the first 8 characters: for id 1234567890,
        /// 1234567890.p10 becomes 12345678.p10. A missing or locked file shows up as a failed
        /// File.Move, after which the source file is deleted and false is returned.
        /// </summary>
        private static bool ErstelleZertifizierungsAnfrageDatei(string zertifikatsVerzeichnis,
            string id, out string zertifzierungsAnfrageDatei, out string err)
        {
            err = string.Empty;
            zertifzierungsAnfrageDatei = string.Empty;
            var tempFile = Path.Combine(zertifikatsVerzeichnis, @"CertReqs");
            tempFile = Path.Combine(tempFile, string.Format(StringHelper.FormatProvider, "{0}.p10", id));

            // umbenennen
            if (id.Length > 8)
            {
                var targetFile = Path.Combine(zertifikatsVerzeichnis, @"CertReqs");
                targetFile = Path.Combine(targetFile, string.Format(StringHelper.FormatProvider, "{0}.p10", id.Substring(0, 8)));

                try
                {
                    File.Move(tempFile, targetFile);
                    zertifzierungsAnfrageDatei = targetFile;
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht in ""{1}"" umbenannt werden! {2}", tempFile, targetFile, ex.Message);

                    // Aufräumen
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }

                    return false;
                }
            }
            else
            {
                // The only caller rejects ids under 8 characters during validation, so this branch
                // handles ids of exactly 8 characters, which keep their file name.
                zertifzierungsAnfrageDatei = tempFile;
            }
            return true;
        }
	
        /// <summary>
        /// Opens a connector on the directory and scans its trust center list for the first entry
        /// that passes three tests. Its number prefix must match the procedure prefix, its hash
        /// algorithm must match the requested SHA1 or SHA256 RSA signature, and its DistName must
        /// equal "C={country}; O={name}" ignoring case. For country XX and name Example the
        /// compared string is "C=XX; O=Example". The entry's Name is returned. With no match the
        /// result is empty and err is set.
        /// </summary>
        private string ErmittleTrustCenter(string zertifikatsVerzeichnis,
            ICryptProtokollierung protokollierung,
            string trustCenterName,
            VerfahrensPraefixEnum verfahrensPraefix,
            string laenderCode,
            SignaturalgorithmusEnum signaturalgorithmus,
            out string err)
        {
            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }

            // Trust Center ermitteln
            var listTrustCenter = _healthConnector.getTrustCenters();
            var trustCenterInternerName = string.Empty;
            // A prefix other than BN or IK, or a signature algorithm other than the two RSA
            // values, skips the matching filter entirely. In that case only the remaining tests,
            // in the end just the DistName comparison, decide the match.
            foreach (de.fideaAS.health.modular.HealthTrustCenter trustCenter in listTrustCenter)
            {
                // Alias
                if (verfahrensPraefix == VerfahrensPraefixEnum.BetriebsNummer_BN &&
                    string.Compare(trustCenter.NumberPrefix, "BN", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }
                if (verfahrensPraefix == VerfahrensPraefixEnum.InstitutionsKennzeichen_IK &&
                    string.Compare(trustCenter.NumberPrefix, "IK", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                // Signaturalgorithmus
                if (signaturalgorithmus == SignaturalgorithmusEnum.SHA256_RSAVerschluesselung &&
                    trustCenter.HashAlg != de.fideaAS.health.modular.EnumHealthHashAlg.SHA256)
                {
                    continue;
                }
                if (signaturalgorithmus == SignaturalgorithmusEnum.SHA1_RSAVerschluesselung &&
                    trustCenter.HashAlg != de.fideaAS.health.modular.EnumHealthHashAlg.SHA1)
                {
                    continue;
                }

                // Trust Center
                if (string.Compare(trustCenter.DistName, string.Format(StringHelper.FormatProvider, "C={0}; O={1}", laenderCode, trustCenterName), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    trustCenterInternerName = trustCenter.Name;
                    break;
                }
            }
            if (string.IsNullOrEmpty(trustCenterInternerName))
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Zum Trustcenter ""{0}"" Präfix ""{1}"", Länderkode ""{2}"" und Signaturalgorithmus ""{3}"" kann kein Alias-Eintrag ermittelt werden!",
                    trustCenterName, verfahrensPraefix, laenderCode, signaturalgorithmus);
            }

            return trustCenterInternerName;
        }
        #endregion

        #region Zertifikatsverzeichnis
        /// <summary>
        /// Imports a certificate list into the existing store without reinitialising the directory
        /// first.
        /// </summary>
        public AktualisiereZertifikatsspeicherErgebnis AktualisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix,
            ICryptProtokollierung protokollierung, out string err)
        {
            return ZertifikatsSpeicherAktualsieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, false, out err);
        }

        /// <summary>
        /// Same as AktualisiereZertifikatsSpeicher, except that the certificate directory is
        /// reinitialised through CryptHelper after the backup and before the import.
        /// </summary>
        public AktualisiereZertifikatsspeicherErgebnis AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix,
            ICryptProtokollierung protokollierung, out string err)
        {
            return ZertifikatsSpeicherAktualsieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, true, out err);
        }

        /// <summary>
        /// Shared body of both update entries. After the existence checks it reads the algorithm of
        /// the user's own key, which disposes every library object, and rejects unknown or
        /// RSASSA-PSS results. It then validates the certificate file against prefix and algorithm
        /// and backs up the directory. Next it optionally reinitialises the directory, opens the
        /// connector and administrator, calls addCertificatesList and re-imports the private key.
        /// Any failure after the backup restores it, and success deletes it.
        /// </summary>
        private AktualisiereZertifikatsspeicherErgebnis ZertifikatsSpeicherAktualsieren(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix,
            ICryptProtokollierung protokollierung, bool initialisiereZertifikatsSpeicher, out string err)
        {
            // Prüfen, ob das Verzeichnis und die Datei mit den Zertifikaten vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(@"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return AktualisiereZertifikatsspeicherErgebnis.Verzeichnis_oder_Datei_nicht_vorhanden;
            }

            if (!File.Exists(zertfikatsDatei))
            {
                err = string.Format(@"Die Datei ""{0}"" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
                return AktualisiereZertifikatsspeicherErgebnis.Verzeichnis_oder_Datei_nicht_vorhanden;
            }

            // Signaturalgorithmus des Zertifikats ermitteln
            var signaturalgorithmus = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id,
                kennwort, protokollierung, out err);
            // The algorithm lookup runs before any backup or store change, so an unreadable or
            // unsupported own key stops the update with nothing touched. A non-empty err also
            // rejects the call, even when an algorithm value came back.
            if (signaturalgorithmus == SignaturalgorithmusEnum.Unbekannt ||
                signaturalgorithmus == SignaturalgorithmusEnum.SHA256_RSASSA_PSS ||
                !string.IsNullOrEmpty(err))
            {
                return AktualisiereZertifikatsspeicherErgebnis.Signaturalgorithmus_nicht_zugelassen;
            }

            // Zertifikatsdatei prüfen
            var prfZertifikatsDatei = ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix,
                 signaturalgorithmus, out err);
            if (prfZertifikatsDatei != AktualisiereZertifikatsspeicherErgebnis.OK)
            {
                return prfZertifikatsDatei;
            }

            // Sicherheitskopie erstellen
            var helper = new Crypt.CryptHelper();
            // A local CryptHelper creates the directory backup, and this same instance restores it
            // on every later failure. If the backup cannot be made, the possibly partial backup
            // directory is deleted and the method returns Fehler.
            string directoryBackup;
            if (!helper.ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out directoryBackup, out err))
            {
                // Aufräumen
                Helper.DeleteDirectory(directoryBackup, true);
                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // ZertifikatsVerzeichnis initialisieren
            var message = string.Empty;
            if (initialisiereZertifikatsSpeicher && !Crypt.CryptHelper.InitialisiereZertifkatsverzeichnis(zertifikatsVerzeichnis, out err))
            {
                // Restore pattern used on every later failure. The original message is saved, the
                // restore writes its own error into err, and the final err is the original message
                // alone if the restore worked. If the restore failed, both messages are joined by
                // a space: for "A" and a restore error "B" the result is "A B".
                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // Zertifikat importieren
            var status = _healthAdministrator.CertificatesStore.addCertificatesList(zertfikatsDatei);
            if (status != de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_ZERTIFIKATE_EINGELESEN)
            {
                err = string.Format(@"Die Datei ""{0}"" mit den Zertifikaten kann nicht eingelesen werden! {1}", zertfikatsDatei, _healthConnector.getErrorText(status));

                DisposeHealthModular();

                // Sicherheitskopie wiederherstellen
                message = err;
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // Neuer privater Schlüsselimport
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis,
                id, kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // The backup directory is deleted only after the whole sequence succeeded and the
            // library objects are released.
            DisposeHealthModular();
            Helper.DeleteDirectory(directoryBackup, true);

            return AktualisiereZertifikatsspeicherErgebnis.OK;
        }

        /// <summary>
        /// Adds a single certificate file to the store. The steps match the update path without the
        /// reinitialisation option: algorithm check of the own key, file validation, backup,
        /// connector and administrator, addCertificate, and private key re-import. Any failure
        /// after the backup restores it.
        /// </summary>
        public AktualisiereZertifikatsspeicherErgebnis ZertifikatHinzufuegen(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix,
            ICryptProtokollierung protokollierung, out string err)
        {
            // Prüfen, ob das Verzeichnis und die Datei mit den Zertifikaten vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(@"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return AktualisiereZertifikatsspeicherErgebnis.Verzeichnis_oder_Datei_nicht_vorhanden;
            }

            if (!File.Exists(zertfikatsDatei))
            {
                err = string.Format(@"Die Datei ""{0}"" mit dem Zertifikat existiert nicht!", zertfikatsDatei);
                return AktualisiereZertifikatsspeicherErgebnis.Verzeichnis_oder_Datei_nicht_vorhanden;
            }

            // Signaturalgorithmus des Zertifikats ermitteln
            var signaturalgorithmus = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id,
                kennwort, protokollierung, out err);
            if (signaturalgorithmus == SignaturalgorithmusEnum.Unbekannt ||
                signaturalgorithmus == SignaturalgorithmusEnum.SHA256_RSASSA_PSS ||
                !string.IsNullOrEmpty(err))
            {
                return AktualisiereZertifikatsspeicherErgebnis.Signaturalgorithmus_nicht_zugelassen;
            }

            // Zertifikatsdatei prüfen
            var prfZertifikatsDatei = ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix,
                 signaturalgorithmus, out err);
            if (prfZertifikatsDatei != AktualisiereZertifikatsspeicherErgebnis.OK)
            {
                return prfZertifikatsDatei;
            }

            // Sicherheitskopie erstellen
            var helper = new Crypt.CryptHelper();
            string directoryBackup;
            if (!helper.ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out directoryBackup, out err))
            {
                // Aufräumen
                Helper.DeleteDirectory(directoryBackup, true);
                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            var message = string.Empty;

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // Zertifikat importieren
            var status = _healthAdministrator.CertificatesStore.addCertificate(zertfikatsDatei);
            if (status != de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_ZERTIFIKAT_EINGELESEN)
            {
                err = string.Format(@"Die Datei ""{0}"" mit dem Zertifikat kann nicht eingelesen werden! {1}", zertfikatsDatei, _healthConnector.getErrorText(status));

                DisposeHealthModular();

                // Sicherheitskopie wiederherstellen
                message = err;
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            // Neuer privater Schlüsselimport
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis,
                id, kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();

                message = err;

                // Sicherheitskopie wiederherstellen
                err = !helper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, directoryBackup, out err) ?
                    string.Format("{0} {1}", message, err) : message;

                return AktualisiereZertifikatsspeicherErgebnis.Fehler;
            }

            DisposeHealthModular();
            Helper.DeleteDirectory(directoryBackup, true);

            return AktualisiereZertifikatsspeicherErgebnis.OK;
        }

        /// <summary>
        /// Delegates unchanged to the CryptHelper field. No library object is opened, so it can be
        /// called before or after a session.
        /// </summary>
        public AktualisiereZertifikatsspeicherErgebnis ZertifikatsdateiZulaessig(string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix,
            SignaturalgorithmusEnum signaturAlgorithmusZugelassen, out string err)
        {
            return _cryptHelper.ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix,
                signaturAlgorithmusZugelassen, out err);
        }

        /// <summary>
        /// Determines the hash algorithm of the user's private key. It opens the connector and
        /// administrator, imports the key, selects key index 0 for the id, looks up its trust
        /// center by name and maps SHA1 or SHA256 to the RSA signature values. Any other algorithm,
        /// a missing key or a setup failure gives Unbekannt, and err is set whenever the result is
        /// Unbekannt. All library objects are disposed before returning, so callers must open new
        /// ones afterwards.
        /// </summary>
        public SignaturalgorithmusEnum ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
        {
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return SignaturalgorithmusEnum.Unbekannt;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return SignaturalgorithmusEnum.Unbekannt;
            }
            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return SignaturalgorithmusEnum.Unbekannt;
            }
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id,
                kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();
                return SignaturalgorithmusEnum.Unbekannt;
            }

            var helther = SignaturalgorithmusEnum.Unbekannt;
            // A null key leaves the result at Unbekannt, which the end of the method turns into an
            // error message.
            var status = _healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);
            if (status != null)
            {
                switch (_healthConnector.getTrustCenters().getTrustCenterByName(status.TrustCenterName).HashAlg)
                {
                    case de.fideaAS.health.modular.EnumHealthHashAlg.SHA1:
                        helther = SignaturalgorithmusEnum.SHA1_RSAVerschluesselung;
                        break;
                    case de.fideaAS.health.modular.EnumHealthHashAlg.SHA256:
                        helther = SignaturalgorithmusEnum.SHA256_RSAVerschluesselung;
                        break;
                    default:
                        helther = SignaturalgorithmusEnum.Unbekannt;
                        break;
                }
            }

            // PrivateUserKeys is disposed explicitly before the administrator that owns it is
            // released by DisposeHealthModular.
            _healthAdministrator.PrivateUserKeys.Dispose();
            DisposeHealthModular();

            if (helther == SignaturalgorithmusEnum.Unbekannt)
            {
                err = @"Der Signatur-Algorithmus des Zertifikats kannn nicht bestimmt werden!";
            }

            return helther;
        }

        /// <summary>
        /// Returns details for every certificate in the store by calling the reader without an id
        /// filter. The null and placeholder rules of LeseZertifikatsInformationen apply.
        /// </summary>
        public List<ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, VerfahrensPraefixEnum verfahrensPraefix,
            ICryptProtokollierung protokollierung, out string err)
        {
            return LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, out err);
        }

        /// <summary>
        /// Reads the certificates whose alias equals id and returns the one with the latest
        /// GueltigBis. An empty or null list yields a new, empty ZertifikatsDetails rather than
        /// null, so callers always get an object.
        /// </summary>
        public ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id,
            VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
        {
            var helper = new ZertifikatsDetails();
            var details = LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, id, out err);
            if (details == null || details.Count <= 0)
            {
                return helper;
            }

            // Das Zeritifikat mit dem größten Datum für GueltigBis wählen
            var date = details[0].GueltigBis;
            helper = details[0];
            for (var i = 1; i < details.Count; i++)
            {
                var detail = details[i];
                if (date.HasValue && detail.GueltigBis.HasValue)
                {
                    if (DateTime.Compare(date.Value, detail.GueltigBis.Value) < 0)
                    {
                        date = detail.GueltigBis;
                        helper = detail;
                    }
                }
            }

            return helper;
        }

        /// <summary>
        /// Removes every certificate whose serial number matches the given one, ignoring case, and
        /// returns OK even when none matched. An empty store is reported separately as
        /// Zertifikatsspeicher_leer. On the OK path err keeps the empty value left by the
        /// successful initialisation.
        /// </summary>
        public LoescheZertifikatErgebnis LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis,
            string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats,
            out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return LoescheZertifikatErgebnis.Verzeichnisnamen_unbekannt;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return LoescheZertifikatErgebnis.Fehler;
            }
            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return LoescheZertifikatErgebnis.Fehler;
            }

            var certificatesStore = _healthAdministrator.CertificatesStore;
            // The count is checked first, so an empty store gets its own result instead of an OK
            // that removed nothing.
            if (certificatesStore.getCountOfCertificates() == 0)
            {
                DisposeHealthModular();
                err = "Der Zertifikatsspeicher ist leer!";
                return LoescheZertifikatErgebnis.Zertifikatsspeicher_leer;
            }

            // Zu löschende Zertifikate ermitteln und löschen
            var certificates = certificatesStore.getCertificatesFor(null).Cast<de.fideaAS.health.modular.HealthCertificate>();
            var zuLoeschendeZertifikate = certificates.Where((healthCertificate) => healthCertificate != null);
            // Null entries are filtered out and the rest copied into a list, so removeCertificate
            // runs while iterating the list rather than the store's own enumeration.
            var zuLoeschendeZertifikateListe = zuLoeschendeZertifikate.ToList();
            var zuLoeschenZertifikat = zuLoeschendeZertifikateListe.Where((healthCertificate) =>
                string.Compare(healthCertificate.SerialNr, serienNummerDesZuLoeschendenZertifikats,
                    StringComparison.OrdinalIgnoreCase) == 0);
            foreach (var healthCertificate in zuLoeschenZertifikat)
            {
                _healthAdministrator.CertificatesStore.removeCertificate(healthCertificate);
            }

            DisposeHealthModular();

            return LoescheZertifikatErgebnis.OK;
        }
		
        /// <summary>
        /// Overload without an id filter. It passes an empty id, which opens the administrator with
        /// an empty id and lets every certificate through the alias test.
        /// </summary>
        private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis,
            ICryptProtokollierung protokollierung, out string err)
        {
            return LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, string.Empty, out err);
        }

        /// <summary>
        /// Opens the connector and an administrator for nurVonId. It converts each non-null
        /// certificate whose alias matches, or every one when nurVonId is empty, into
        /// ZertifikatsDetails with contact, validity, id, company, serial number and signature
        /// algorithm. Null is returned only together with a non-empty err, which callers rely on.
        /// </summary>
        private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis,
            ICryptProtokollierung protokollierung, string nurVonId, out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return null;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return null;
            }
            if (!InitialisiereHealthModularAdministrator(nurVonId, out err))
            {
                DisposeHealthModular();
                return null;
            }

            var certificatesStore = _healthAdministrator.CertificatesStore;

            // Empty store. A missing store file, or one with content, yields a single placeholder
            // entry with status Kein_zur_Id_passendes_Zertifikat_vorhanden. An existing
            // zero-length file is reported as an empty store and returns null. The placeholder has
            // no Id, so with a non-empty nurVonId it fails the comparison and an empty list is
            // returned. Without a filter the list holds the one placeholder.
            if (certificatesStore.getCountOfCertificates() == 0)
            {
                // The library objects are released before the file checks, so every return in this
                // branch leaves them disposed.
                DisposeHealthModular();

                // Prüfen auf ciritcal error
                string csCertificate;
                try
                {
                    csCertificate = Path.Combine(zertifikatsVerzeichnis, @"CertStor");
                    csCertificate = Path.Combine(csCertificate, "Smile.cst");
                }
                catch (Exception ex)
                {
                    // Zertifikatsspeicher kann nicht gelesen werden
                    err = string.Format(StringHelper.FormatProvider,
                        "Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex.Message);

                    return null;
                }

                var details = new List<ZertifikatsDetails>();
                ZertifikatsDetails detail = null;
                if (!File.Exists(csCertificate))
                {
                    detail = new ZertifikatsDetails
                    {
                        ZertifikatsStatus = ZertifikatsStatusEnum.Kein_zur_Id_passendes_Zertifikat_vorhanden
                    };
                }
                else
                {
                    try
                    {
                        var objFileInfo = new FileInfo(csCertificate);
                        if (objFileInfo.Length > 0)
                        {
                            detail = new ZertifikatsDetails
                            {
                                ZertifikatsStatus = ZertifikatsStatusEnum.Kein_zur_Id_passendes_Zertifikat_vorhanden
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Zertifikatsspeicher kann nicht gelesen werden
                        err = string.Format(StringHelper.FormatProvider,
                            "Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex.Message);

                        return null;
                    }
                }

                if (detail != null)
                {
                    if (string.IsNullOrEmpty(nurVonId) || string.Compare(detail.Id, nurVonId, StringComparison.OrdinalIgnoreCase) == 0)
                        details.Add(detail);
                    return details;
                }

                err = "Der Zertifikatsspeicher ist leer!";

                return null;
            }

            var details1 = new List<ZertifikatsDetails>();
            foreach (de.fideaAS.health.modular.HealthCertificate healthCertificate in certificatesStore.getCertificatesFor(null))
            {
                if (healthCertificate == null)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(nurVonId) || string.Compare(healthCertificate.Alias, nurVonId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var detail = new ZertifikatsDetails
                    {
                        Ansprechpartner = healthCertificate.Responsible,
                        GueltigVon = null
                    };

                    DateTime dt;
                    // The validity dates are requested in the library's year-month-day format and
                    // parsed with DateTime.TryParse. An unparsable value leaves the date null, and
                    // LeseZertifikatDetails and the encryption check then ignore it.
                    if (DateTime.TryParse(healthCertificate.getNotBefore(de.fideaAS.health.modular.EnumHealthDateTimeFormat.YYYY_MM_DD_hh_mm_ss), out dt))
                    {
                        detail.GueltigVon = dt;
                    }

                    detail.GueltigBis = null;
                    if (DateTime.TryParse(healthCertificate.getNotAfter(de.fideaAS.health.modular.EnumHealthDateTimeFormat.YYYY_MM_DD_hh_mm_ss), out dt))
                    {
                        detail.GueltigBis = dt;
                    }

                    detail.Id = healthCertificate.Alias;
                    detail.Institution = healthCertificate.Company;
                    detail.SerienNummer = healthCertificate.SerialNr;
                    // Same hash-to-signature mapping as in
                    // ErmittleSignaturAlgorithmusDesZertifikats. Any other algorithm becomes
                    // Unbekannt.
                    switch (healthCertificate.HashAlg)
                    {
                        case de.fideaAS.health.modular.EnumHealthHashAlg.SHA1:
                            detail.Signaturalgorithmus = SignaturalgorithmusEnum.SHA1_RSAVerschluesselung;
                            break;
                        case de.fideaAS.health.modular.EnumHealthHashAlg.SHA256:
                            detail.Signaturalgorithmus = SignaturalgorithmusEnum.SHA256_RSAVerschluesselung;
                            break;
                        default:
                            detail.Signaturalgorithmus = SignaturalgorithmusEnum.Unbekannt;
                            break;
                    }

                    details1.Add(detail);
                }
            }
            DisposeHealthModular();
            return details1;
        }

        /// <summary>
        /// Finds the alias of the first certificate whose serial number equals serienNummer,
        /// ignoring case. It reuses the open connector, replaces the administrator with one opened
        /// for an empty id (which also disposes any data processor), and releases nothing itself.
        /// It returns true with an empty id when nothing matches; false means the administrator
        /// failed or the store is empty.
        /// </summary>
        private bool SucheSeriennummerImZertifikatsSpeicher(string serienNummer, out string id, out string err)
        {
            id = string.Empty;

            if (!InitialisiereHealthModularAdministrator(string.Empty, out err))
            {
                return false;
            }

            var certificatesStore = _healthAdministrator.CertificatesStore;
            if (certificatesStore.getCountOfCertificates() == 0)
            {
                err = "Der Zertifikatsspeicher ist leer!";
                return false;
            }

            var certificates = certificatesStore.getCertificatesFor(null).Cast<de.fideaAS.health.modular.HealthCertificate>();
            foreach (var healthCertificate in certificates)
            {
                if (healthCertificate == null || string.Compare(healthCertificate.SerialNr, serienNummer, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }
                id = healthCertificate.Alias;
                break;
            }

            return true;
        }
        #endregion

        #region Zertifikat
        #region Aktuelle Zertifikat
        /// <summary>
        /// Maps the key status of the id to ZertifikatsStatusEnum. If the key import fails, it
        /// returns the status the import recorded, for example
        /// Kein_zur_Id_passendes_Zertifikat_vorhanden when UserKeys/{id}.p12 is missing, or
        /// Unbekannt. After a successful import a new administrator reads getPrivateKeyStatusFor
        /// before everything is disposed. Statuses not listed map to
        /// Kein_zur_Id_passendes_Zertifikat_vorhanden.
        /// </summary>
        public ZertifikatsStatusEnum ErmittleZertifikatsStatus(string zertifikatsVerzeichnis,
            string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return ZertifikatsStatusEnum.Unbekannt;
            }

            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return ZertifikatsStatusEnum.Unbekannt;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return ZertifikatsStatusEnum.Unbekannt;
            }
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id,
                kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();
                // DisposeHealthModular does not touch this property, so the value set by the
                // failed import is still available here.
                if (ZertifikatsStatusBeimImportDesPrivatenSchluessels == ZertifikatsStatusEnum.Unbekannt)
                {
                    return ZertifikatsStatusEnum.Unbekannt;
                }
                return ZertifikatsStatusBeimImportDesPrivatenSchluessels;
            }
            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return ZertifikatsStatusEnum.Unbekannt;
            }

            var status = _healthAdministrator.PrivateUserKeys.getPrivateKeyStatusFor(id);

            DisposeHealthModular();

            switch (status)
            {
                case de.fideaAS.health.modular.EnumHealthPrivateKeyStatus.KEIN_AKTUELLER_SCHLUESSEL_VORHANDEN:
                    return ZertifikatsStatusEnum.Kein_zur_Id_passendes_Zertifikat_vorhanden;
                // An empty password store is reported to the caller as an invalid password.
                case de.fideaAS.health.modular.EnumHealthPrivateKeyStatus.LEERER_KENNWORTSPEICHER:
                    return ZertifikatsStatusEnum.Ungueltiges_Kennwort;
                case de.fideaAS.health.modular.EnumHealthPrivateKeyStatus.SCHLUESSEL_VOR_ABLAUF:
                    return ZertifikatsStatusEnum.Fast_abgelaufen;
                case de.fideaAS.health.modular.EnumHealthPrivateKeyStatus.SCHLUESSEL_VORHANDEN:
                    return ZertifikatsStatusEnum.Gueltig;
                default:
                    return ZertifikatsStatusEnum.Kein_zur_Id_passendes_Zertifikat_vorhanden;
            }
        }

        /// <summary>
        /// Returns the serial number of the first store certificate whose alias equals id, ignoring
        /// case, or an empty string with err set. No key import or password is needed because only
        /// the certificate store is read.
        /// </summary>
        public string ErmittleSerienNummerDesZertifikats(string zertifikatsVerzeichnis,
            string id, ICryptProtokollierung protokollierung, out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return string.Empty;
            }

            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return string.Empty;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }
            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }

            // The search stops at the first alias match, so if the store holds several
            // certificates for the id, the one enumerated first supplies the serial number.
            var certificates =
                _healthAdministrator.CertificatesStore.getCertificatesFor(null).Cast<de.fideaAS.health.modular.HealthCertificate>();
            var helper = string.Empty;
            foreach (var healthCertificate in certificates)
            {
                if (string.Compare(healthCertificate.Alias, id, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }
                helper = healthCertificate.SerialNr;
                break;
            }

            DisposeHealthModular();

            if (string.IsNullOrEmpty(helper))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Seriennummer des Zertifikats von Id ""{0}"" konnte nicht ermittelt werden!", id);
            }

            return helper;
        }

        /// <summary>
        /// Computes the public key hash of the user's key with the hash algorithm of its trust
        /// center. The key is imported first, then a fresh administrator selects key index 0. A
        /// NONE algorithm or a missing key leaves the result empty and sets err after the library
        /// objects are released.
        /// </summary>
        public string ErmittleHashWertDesOeffentlichenSchluessels(string zertifikatsVerzeichnis,
            string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return string.Empty;
            }

            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return string.Empty;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id,
                kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }
            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }

            var helper = string.Empty;
            var healthPrivateUserKey = _healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);
            if (healthPrivateUserKey != null)
            {
                var hashAlg = _healthConnector.getTrustCenters().getTrustCenterByName(healthPrivateUserKey.TrustCenterName).HashAlg;
                if (hashAlg != de.fideaAS.health.modular.EnumHealthHashAlg.NONE)
                {
                    helper = healthPrivateUserKey.getPublicKeyHash(hashAlg, false);
                }
            }

            DisposeHealthModular();

            if (string.IsNullOrEmpty(helper))
            {
                err = string.Format(StringHelper.FormatProvider, @"Der Hashwert des Zertifikats von Id ""{0}"" konnte nicht ermittelt werden!", id);
            }

            return helper;
        }
        #endregion

        #region Verschluesselung
        /// <summary>
        /// Finds which store entry an encrypted file was addressed to. It reads at most the first
        /// 32767 bytes, lets HealthAnalyzer parse them and walks the recipient infos. A recipient
        /// counts only if its second colon-separated part equals serienNummerdesZertifikats,
        /// ignoring case, and the store maps that serial to an alias equal to
        /// erwarteteEmpfaengerId. The alias is returned. An empty expected id never matches, so the
        /// result is then empty with err set.
        /// </summary>
        public string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis,
            string serienNummerdesZertifikats,
            string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err)
        {
            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return string.Empty;
            }

            // Prüfen ob die Datei existiert
            if (!File.Exists(verschluesselteDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist nicht vorhanden!", verschluesselteDatei);
                return string.Empty;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }

            try
            {
                // FileShare.Read lets other readers keep the file open while it is analysed. Every
                // exit inside the using block disposes the library objects before returning.
                using (var objFileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Die Datei in den Puffer lesen
                    var intBufferSize = (int)Math.Min((long)short.MaxValue, objFileStream.Length);
                    // The buffer is capped at short.MaxValue bytes: a 100000-byte file is read as
                    // 32767 bytes, a 500-byte file as 500. Only the head of the file reaches the
                    // analyzer.
                    var bytData = new byte[intBufferSize];
                    var rd = objFileStream.Read(bytData, 0, intBufferSize);
                    // Stream.Read may return fewer bytes than requested. The buffer is shrunk to
                    // the count actually read, so the analyzer sees no trailing zero bytes.
                    if (rd < intBufferSize)
                    {
                        // Puffer muss angepasst werden
                        try
                        {
                            Array.Resize(ref bytData, rd);
                        }
                        catch (Exception ex)
                        {
                            DisposeHealthModular();
                            err = string.Format(StringHelper.FormatProvider,
                                @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da die Puffergröße nicht angepasst werden kann! {1}",
                                verschluesselteDatei, ex.Message);
                            return string.Empty;
                        }
                    }
                    var objHealthAnalyzer = new de.fideaAS.health.modular.HealthAnalyzer();
                    de.fideaAS.health.modular.HealthAnalyzerInfo healthInfo;
                    try
                    {
                        healthInfo = objHealthAnalyzer.analyze(bytData);
                    }
                    catch (Exception ex)
                    {
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider,
                            @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! {1}",
                            verschluesselteDatei, ex.Message);
                        return string.Empty;
                    }

                    if (healthInfo == null)
                    {
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider,
                            @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann!",
                            verschluesselteDatei);
                        return string.Empty;
                    }

                    // An unencrypted file has no recipients to inspect, so the search ends early
                    // with its own message.
                    if (!healthInfo.isEncrypted())
                    {
                        // Datei ist nicht verschlüsselt
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider,
                            @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht verschlüsselt ist!",
                            verschluesselteDatei);
                        return string.Empty;
                    }

                    // Prüfen ob die Zertifikatsnummer im Zertifikatspeicher eingetragen ist
                    var empfaenger = string.Empty;
                    var recipientInfo = healthInfo.getFirstRecipientInfo();
                    while (!string.IsNullOrEmpty(recipientInfo))
                    {
                        // RemoveEmptyEntries drops empty segments, so "A::123" splits into "A" and
                        // "123" and parts[1] is "123". Entries with fewer than two parts are
                        // skipped and the next recipient is read.
                        var parts = recipientInfo.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length <= 1)
                        {
                            recipientInfo = healthInfo.getNextRecipientInfo();
                            continue;
                        }

                        if (string.Compare(parts[1], serienNummerdesZertifikats, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            recipientInfo = healthInfo.getNextRecipientInfo();
                            continue;
                        }

                        // Id im Zertifikatsspeicher ermitteln
                        string id;
                        // The store lookup reuses the open connector and swaps in an
                        // administrator. If the lookup fails, the search ends and the lookup's
                        // message is appended to the file name message.
                        if (!SucheSeriennummerImZertifikatsSpeicher(parts[1], out id, out err))
                        {
                            DisposeHealthModular();
                            err = string.Format(@"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                                verschluesselteDatei, err);
                            return string.Empty;
                        }

                        if (string.IsNullOrEmpty(id) || string.Compare(id, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            recipientInfo = healthInfo.getNextRecipientInfo();
                            continue;
                        }

                        empfaenger = id;
                        break;
                    }

                    // fideAS health schließen
                    DisposeHealthModular();

                    if (!string.IsNullOrEmpty(empfaenger))
                    {
                        // Empfänger ermittelt
                        return empfaenger;
                    }

                    // Fehler
                    err = string.Format(StringHelper.FormatProvider,
                        @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da er nicht im Zertifikatsspeicher eingetragen ist!",
                        verschluesselteDatei);

                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from opening or reading the file and any other exception
                // thrown inside the using block. The library objects are released before the
                // message is built.
                DisposeHealthModular();
                err = string.Format(StringHelper.FormatProvider,
                    @"Der Empfänger der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}",
                     verschluesselteDatei, ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Overload without an expected recipient. It returns the serial part of the first
        /// recipient info that has at least two colon-separated parts.
        /// </summary>
        public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis,
            string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err)
        {
            return ErmittleSerienNummerDerVerschluesseltenDatei(zertifikatsVerzeichnis, verschluesselteDatei, protokollierung,
                string.Empty, out err);
        }

        /// <summary>
        /// Returns the serial part of a recipient info in the encrypted file. Without
        /// erwarteteEmpfaengerId, the first recipient with at least two colon-separated parts wins.
        /// With it, the serial must also map in the store to an alias equal to the expected id.
        /// Reading and analysis follow ErmittleEmpfaengerDerVerschluesseltenDatei, including the
        /// 32767-byte cap.
        /// </summary>
        public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis,
            string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId,
            out string err)
        {
            var helper = string.Empty;

            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return string.Empty;
            }

            // Prüfen ob die Datei existiert
            if (!File.Exists(verschluesselteDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist nicht vorhanden!", verschluesselteDatei);
                return string.Empty;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                return string.Empty;
            }

            try
            {
                using (var objFileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Die Datei in den Puffer lesen
                    var intBufferSize = (int)Math.Min((long)short.MaxValue, objFileStream.Length);
                    // Same capped read as in ErmittleEmpfaengerDerVerschluesseltenDatei: at most
                    // short.MaxValue bytes from the start of the file.
                    var bytData = new byte[intBufferSize];
                    var rd = objFileStream.Read(bytData, 0, intBufferSize);
                    if (rd < intBufferSize)
                    {
                        // Puffer muss angepasst werden
                        try
                        {
                            Array.Resize(ref bytData, rd);
                        }
                        catch (Exception ex)
                        {
                            DisposeHealthModular();
                            err = string.Format(StringHelper.FormatProvider, @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da die Puffergröße nicht angepasst werden kann! {1}",
                                verschluesselteDatei, ex.Message);
                            return string.Empty;
                        }
                    }
                    var objHealthAnalyzer = new de.fideaAS.health.modular.HealthAnalyzer();
                    de.fideaAS.health.modular.HealthAnalyzerInfo healthInfo;
                    try
                    {
                        healthInfo = objHealthAnalyzer.analyze(bytData);
                    }
                    catch (Exception ex)
                    {
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider, @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! {1}",
                            verschluesselteDatei, ex.Message);
                        return string.Empty;
                    }

                    if (healthInfo == null)
                    {
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider, @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann!",
                            verschluesselteDatei);
                        return string.Empty;
                    }

                    if (!healthInfo.isEncrypted())
                    {
                        // Datei ist nicht verschlüsselt
                        DisposeHealthModular();
                        err = string.Format(StringHelper.FormatProvider,
                            @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht verschlüsselt ist!",
                            verschluesselteDatei);
                        return string.Empty;
                    }

                    var recipientInfo = healthInfo.getFirstRecipientInfo();
                    while (!string.IsNullOrEmpty(recipientInfo))
                    {
                        var parts = recipientInfo.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length <= 1)
                        {
                            recipientInfo = healthInfo.getNextRecipientInfo();
                            continue;
                        }

                        // The store lookup only runs when a recipient is expected, so the overload
                        // without one never swaps the administrator.
                        if (!string.IsNullOrEmpty(erwarteteEmpfaengerId))
                        {
                            // Prüfen ob die Zertifikatsnummer im Zertifikatspeicher eingetragen ist
                            string id;
                            if (!SucheSeriennummerImZertifikatsSpeicher(parts[1], out id, out err))
                            {
                                DisposeHealthModular();
                                err = string.Format(@"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                                    verschluesselteDatei, err);
                                return string.Empty;
                            }

                            if (string.IsNullOrEmpty(id) || string.Compare(id, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                recipientInfo = healthInfo.getNextRecipientInfo();
                                continue;
                            }
                        }

                        helper = parts[1];
                        break;
                    }

                    // fideAS health schließen
                    DisposeHealthModular();

                    if (!string.IsNullOrEmpty(helper))
                    {
                        // Seriennummer ermittelt
                        return helper;
                    }

                    // Fehler
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da sie nicht im Zertifikatsspeicher eingetragen ist!",
                        verschluesselteDatei);

                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                DisposeHealthModular();
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Seriennummer des Empfängerzertifikats der Datei ""{0}"" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}",
                    verschluesselteDatei, ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Encrypts quellDatei for empfaenger into zielDatei. It checks the parameters, looks up
        /// the recipient's certificates and requires one still valid now, backs up the source, and
        /// checks that the sender key uses SHA1 or SHA256 RSA. It then opens the connector, imports
        /// the key, opens the data processor, renames the source to a numbered standard name,
        /// encrypts and maps the result. Every failure after the parameter checks calls
        /// VerschluesselnCleanup, which restores the source from the backup and deletes a temporary
        /// target directory.
        /// </summary>
        public VerschluesselungsErgebnis VerschluesseleDatei(string zertifikatsVerzeichnis,
            string id, VerschlWort kennwort, VerfahrensPraefixEnum verfahrensPraefix,
            string quellDatei, string zielDatei, string empfaenger, ICryptProtokollierung protokollierung,
            string dataId, out string err)
        {
            string quellVerzeichnis;
            string zielVerzeichnis;
            string standardDateiName;
            bool zielVerzeichnisIstTemporaer;

            // Voraussetzungen prüfen
            if (!VoraussetzungenFuerVerschluesselnErfuellt(
                zertifikatsVerzeichnis, id, kennwort, verfahrensPraefix,
                quellDatei, zielDatei, empfaenger,
                out quellVerzeichnis, out zielVerzeichnis, out zielVerzeichnisIstTemporaer,
                out err))
            {
                return VerschluesselungsErgebnis.Fehler_gegebene_Parmeter_unzureichend;
            }

            // Quelldatei
            string quellDateiName;
            // The file name is only used in messages. If Path.GetFileName throws, the full path is
            // shown instead.
            try
            {
                quellDateiName = Path.GetFileName(quellDatei);
            }
            catch
            {
                quellDateiName = quellDatei;
            }

            // Zertifikat ermitteln
            var zertifikat = LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, empfaenger, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Zertifikat prüfen
            if (zertifikat.Count < 1)
            {
                // With an id filter, an empty store yields an empty list, which is reported here
                // as an unknown recipient.
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht verschlüsselt werden, da der Empfänger ""{1}"" über kein Zertifikat verfügt!", quellDateiName, empfaenger);
                return VerschluesselungsErgebnis.Empfaenger_unbekannt;
            }

            // At least one certificate must have a known end date no earlier than the current
            // local time. Certificates without GueltigBis do not count.
            if (!zertifikat.Any(zertifikat1 =>
            {
                var dateTime = zertifikat1.GueltigBis;
                var dateTime1 = DateTime.Now;
                return dateTime.HasValue && dateTime.GetValueOrDefault() >= dateTime1;
            }
                ))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht verschlüsselt werden, da der Empfänger ""{1}"" über kein gültiges Zertifikat verfügt!", quellDateiName, empfaenger);
                return VerschluesselungsErgebnis.Empfaenger_unbekannt;
            }

            // Quelldatei sichern
            if (!_cryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
            {
                // Even when the backup fails, cleanup still tries to restore from it and removes a
                // temporary target directory if one was set up.
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Signaturalgorithmus des Zertifikats ermitteln
            var signaturalgorithmus = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis,
                id, kennwort, protokollierung, out err);
            // The sender key check disposes all library objects, so the connector is opened only
            // after it. The RSASSA-PSS value and Unbekannt are both rejected here.
            if ((signaturalgorithmus != SignaturalgorithmusEnum.SHA1_RSAVerschluesselung &&
                signaturalgorithmus != SignaturalgorithmusEnum.SHA256_RSAVerschluesselung) ||
                !string.IsNullOrEmpty(err))
            {
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis,
                id, kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }
            // Opening the data processor disposes the administrator left open by the key import.
            // Encryption needs only the processor.
            if (!InitialisiereHealthModularDataProcessor(id, out err))
            {
                DisposeHealthModular();
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Dateinamen standardisieren
            string standardDateiPfad;
            // The source is renamed inside its own directory before encryption, so the library
            // sees the standard name. From here on, failures pass standardDateiPfad to cleanup, so
            // the renamed copy is deleted after the backup is restored.
            if (!BenenneQuelldateiInStandardDateinamenUm(quellDatei, quellVerzeichnis,
                    out standardDateiPfad, out standardDateiName, out err))
            {
                DisposeHealthModular();
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Datei verschlüsseln
            de.fideaAS.health.modular.HealthProcessingInfo healthProcessingInfo;
            try
            {
                // An empty dataId is replaced by a new GUID string from Helper.GetGuid.
                healthProcessingInfo = _healthDataProcessor.encryptFile(id, empfaenger,
                    string.IsNullOrEmpty(dataId) ? Helper.GetGuid() : dataId,
                    standardDateiPfad, zielDatei);
            }
            catch (Exception ex)
            {
                DisposeHealthModular();

                err = string.Format(StringHelper.FormatProvider, @"Das Verschlüsseln mit {0} ist nicht möglich! {1}", SchnittstellenName, ex.Message);

                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, string.Empty,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }

                return VerschluesselungsErgebnis.Fehler_allgemein;
            }
            // The result is mapped before DisposeHealthModular because the default case needs the
            // connector for getErrorText.
            var rtn = GetVerschluesselungsErgebnis(quellDatei, healthProcessingInfo, out err);
            DisposeHealthModular();

            // After a successful encryption, the standard-named source is deleted. The .AUF file
            // named after the standard name in the target directory is moved onto zielDatei.AUF
            // and deleted. Then the source's renamed .AUF is moved to zielDatei.AUF. Each step
            // that fails runs the same cleanup with standardDateiPfad.
            if (rtn != VerschluesselungsErgebnis.OK)
            {
                // Aufräumen
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return rtn;
            }

            // Quelldatei löschen
            if (!Helper.LoescheDatei(standardDateiPfad, out err))
            {
                // Aufräumen
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Signatur verschieben
            if (!_cryptHelper.VerschiebeDatei(Path.Combine(zielVerzeichnis, standardDateiName + ".AUF"),
                zielDatei + ".AUF", true, out err))
            {
                // Aufräumen
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }
            // überflüssige Quelldatei löschen
            if (!Helper.LoescheDatei(zielDatei + ".AUF", out err))
            {
                // Aufräumen
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Datei verschieben
            if (!_cryptHelper.VerschiebeDatei(standardDateiPfad + ".AUF", zielDatei + ".AUF", true, out err))
            {
                // Aufräumen
                string errCleanup;
                if (!VerschluesselnCleanup(quellDatei, standardDateiPfad,
                        zielVerzeichnisIstTemporaer ? zielVerzeichnis : string.Empty, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }

            // Verzeichnis löschen
            if (!string.IsNullOrEmpty(zielVerzeichnis) && zielVerzeichnisIstTemporaer && Directory.Exists(zielVerzeichnis))
            {
                // The temporary target directory is removed only on success. Errors from the
                // removal are ignored and do not change the OK result.
                string errHelper;
                Helper.DeleteDirectory(zielVerzeichnis, true, out errHelper);
            }

            return VerschluesselungsErgebnis.OK;
        }

        /// <summary>
        /// Validates an encryption request and derives the directories. Besides presence checks it
        /// rejects a read-only source or read-only source.AUF, an invalid target path and an empty
        /// recipient. When source and target share both directory and file name, ignoring case,
        /// zielVerzeichnis becomes a random folder under the system temp path and
        /// zielVerzeichnisIstTemporaer is set. The resulting directory is created if missing, so
        /// this check already writes to disk.
        /// </summary>
        private static bool VoraussetzungenFuerVerschluesselnErfuellt(string zertifikatsVerzeichnis,
           string id, VerschlWort kennwort, VerfahrensPraefixEnum verfahrensPraefix,
           string quellDatei, string zielDatei, string empfaenger,
           out string quellVerzeichnis, out string zielVerzeichnis, out bool zielVerzeichnisIstTemporaer,
           out string err)
        {
            // Werte initialiseren
            quellVerzeichnis = string.Empty;
            zielVerzeichnis = string.Empty;
            zielVerzeichnisIstTemporaer = false;

            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return false;
            }
            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return false;
            }
            // Prüfen ob das Kennwort gesetzt ist
            if (string.IsNullOrEmpty(kennwort.Unverschluesselt))
            {
                err = "Das Kennwort wurde nicht angegeben!";
                return false;
            }
            // Prüfen, ob das Präfix gesetzt ist
            if (verfahrensPraefix == VerfahrensPraefixEnum.Unbekannt)
            {
                // Only Unbekannt is rejected. Any other prefix value passes and is not checked
                // further here.
                err = "Das Präfix des Verfahrens wurde nicht angegeben!";
                return false;
            }

            // Prüfen, ob die Quelldatei vorhanden ist
            if (!File.Exists(quellDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist nicht vorhanden!", quellDatei);
                return false;
            }

            try
            {
                var fileInfo = new FileInfo(quellDatei);
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    err = string.Format(StringHelper.FormatProvider, @"Der Schreibschutz der Datei ""{0}"" muss entfernt werden!", quellDatei);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Dateiinformation der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                    quellDatei, ex.Message);
                return false;
            }

            if (File.Exists(quellDatei + ".AUF"))
            {
                try
                {
                    var fileInfo = new FileInfo(quellDatei + ".AUF");
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        err = string.Format(StringHelper.FormatProvider, @"Der Schreibschutz der Datei ""{0}"" muss entfernt werden!", quellDatei + ".AUF");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, @"Die Dateiinformation der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                        quellDatei + ".AUF", ex.Message);
                    return false;
                }
            }

            // Prüfen, ob die Zieldatei gesetzt ist
            if (string.IsNullOrEmpty(zielDatei))
            {

                err = @"Die Zieldatei wurde nicht angegeben!";
                return false;
            }

            // Prüfen, ob die Datei gültig ist
            if (!Helper.PathValid(zielDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Zieldatei ""{0}"" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielDatei);
                return false;
            }

            // Prüfen, ob der Empfänger gesetzt ist
            if (string.IsNullOrEmpty(empfaenger))
            {
                err = @"Der Empfänger wurde nicht angegeben!";
                return false;
            }

            // Verzeichnis der Quelldatei
            if (!Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
            {
                return false;
            }

            // Verzeichnis der Zieldatei
            try
            {
                zielVerzeichnis = Path.GetDirectoryName(zielDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Verzeichnisinformationen zu dem Pfad ""{0}"" können nicht ermittelt werden! {1}",
                    zielDatei, ex.Message);
                return false;
            }
            if (string.IsNullOrEmpty(zielVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Verzeichnisinformationen zu dem Pfad ""{0}"" können nicht ermittelt werden!", zielDatei);
                return false;
            }

            // Wenn die Quelldatei im Zielverzeichnis gespeichert werden soll ist ggf. noch ein temporäres Zielverzeichnis zu erstellen
            if (Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
            {
                // A comparison that returns true but reports an error in err aborts the validation
                // with that message. A true result with an empty err continues to the file name
                // test.
                if (string.IsNullOrEmpty(err))
                {
                    // Prüfen, ob die Dateinamen identisch sind
                    if (string.Compare(Path.GetFileName(quellDatei), Path.GetFileName(zielDatei), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Temporäres Zielverzeichnis erstellen
                        try
                        {
                            // The random name only yields a path. The directory itself is created
                            // by the existence check at the end of the method.
                            zielVerzeichnis = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                            zielVerzeichnisIstTemporaer = true;
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider,
                                @"Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex.Message);
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // Zielverzeichnis erstellen
            if (!Directory.Exists(zielVerzeichnis))
            {
                if (!Helper.CreateDirectory(zielVerzeichnis, out err))
                {
                    return false;
                }
            }

            return true;
        }
		
        /// <summary>
        /// Picks the first unused name from XXXX0001 to XXXX0999 in the source directory. It moves
        /// the source there, and its .AUF companion too if present. If XXXX0001 and XXXX0002 exist,
        /// the file becomes XXXX0003. The out paths are set even on failure, so the caller's
        /// cleanup can delete a file that was already moved.
        /// </summary>
        private bool BenenneQuelldateiInStandardDateinamenUm(string quellDatei, string quellVerzeichnis,
            out string standardDateiPfad, out string standardDateiName, out string err)
        {
            err = string.Empty;

            {
                // Standardisierten Namen der Datei ermitteln und prüfen ob die Datei vorhanden ist
                var i = 0;
                do
                {
                    ++i;
                    standardDateiName = string.Format(StringHelper.FormatProvider, "XXXX0{0:000}", i);
                    standardDateiPfad = Path.Combine(quellVerzeichnis, standardDateiName);
                    // The limit is tested after the name is built, so the search fails when i
                    // reaches 1000, after all 999 names were found taken.
                    if (i > 999)
                    {
                        err = @"Der standardisierte Dateinamen kann nicht ermittelt werden!";
                        return false;
                    }
                } while (File.Exists(standardDateiPfad));
            }

            // Quelldatei umbenennen
            try
            {
                File.Move(quellDatei, standardDateiPfad);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Datei ""{0}"" kann nicht in ""{1}"" umbenannt werden! {2}", quellDatei, standardDateiPfad, ex.Message);
                return false;
            }
            // Signatur der Quelldatei umbenennen
            if (File.Exists(quellDatei + ".AUF"))
            {
                // If this move fails, the data file already sits under the standard name. The
                // caller's cleanup restores the source from the backup and then deletes the
                // standard-named file.
                try
                {
                    File.Move(quellDatei + ".AUF", standardDateiPfad + ".AUF");
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht in ""{1}"" umbenannt werden! {2}", quellDatei + ".AUF", standardDateiPfad + ".AUF", ex.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps the library's encryption status to VerschluesselungsErgebnis.
        /// STATUS_DATEI_VERSCHLUESSELT is OK, and recipient certificate errors become
        /// Empfaenger_unbekannt. Sender and unspecified errors become Fehler_allgemein with the
        /// status name in the message. Any other status uses the library's error text, so the
        /// connector must still be open. A null result makes getResult throw, which the catch
        /// reports as Fehler_allgemein.
        /// </summary>
        private VerschluesselungsErgebnis GetVerschluesselungsErgebnis(string datei,
            de.fideaAS.health.modular.HealthProcessingInfo ergebnis, out string err)
        {
            err = string.Empty;

            string quellDateiName;
            try
            {
                quellDateiName = Path.GetFileName(datei);
            }
            catch
            {
                quellDateiName = datei;
            }

            de.fideaAS.health.modular.EnumHealthConnectorErrors verschluesselungsErgebnis;
            try
            {
                verschluesselungsErgebnis = ergebnis.getResult();
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht verschlüsselt werden! {1} ", quellDateiName, ex.Message);
                return VerschluesselungsErgebnis.Fehler_allgemein;
            }


            if (verschluesselungsErgebnis == de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_DATEI_VERSCHLUESSELT)
            {
                return VerschluesselungsErgebnis.OK;
            }
            switch (verschluesselungsErgebnis)
            {
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_NICHT_SPEZIFIZIERTER_FEHLER:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht verschlüsselt werden (Fehlercode {1})!", quellDateiName, verschluesselungsErgebnis);
                    return VerschluesselungsErgebnis.Fehler_allgemein;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_EMPFAENGER_ZERTIFIKAT_NICHT_GEFUNDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht verschlüsselt werden (Fehlercode {1}), da der Empfänger unbekannt ist!", quellDateiName, verschluesselungsErgebnis);
                    return VerschluesselungsErgebnis.Empfaenger_unbekannt;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_ABSENDER_ZERTIFIKAT_NICHT_GEFUNDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht verschlüsselt werden (Fehlercode {1}), da der Absender unbekannt ist!", quellDateiName, verschluesselungsErgebnis);
                    return VerschluesselungsErgebnis.Fehler_allgemein;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_KEIN_GUELTIGES_EMPFAENGER_ZERTIFIKAT_GEFUNDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Empfänger kein gültiges Zertifikat gefunden wurde!", quellDateiName, verschluesselungsErgebnis);
                    return VerschluesselungsErgebnis.Empfaenger_unbekannt;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_KEIN_GUELTIGES_ABSENDER_ZERTIFIKAT_GEFUNDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Absender kein gültiges Zertifikat gefunden wurde!", quellDateiName, verschluesselungsErgebnis);
                    return VerschluesselungsErgebnis.Fehler_allgemein;
                default:
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht verschlüsselt werden! {1} ", quellDateiName, _healthConnector.getErrorText(verschluesselungsErgebnis));
                    return VerschluesselungsErgebnis.Fehler_allgemein;
            }
        }
		
		
        /// <summary>
        /// Reverses an encryption attempt. It restores the source from the backup and, only if that
        /// works, deletes the backup, the standard-named file and its .AUF, and the temporary
        /// target directory. The deletions are best effort; only a failed restore returns false
        /// with its message.
        /// </summary>
        private bool VerschluesselnCleanup(string quellDatei, string standardDatei,
            string zielVerzeichnis, out string err)
        {
            if (!_cryptHelper.SicherungsKopieWiederherstellen(quellDatei, out err))
            {
                return false;
            }

            string helper;
            _cryptHelper.LoescheSicherungsKopie(quellDatei, out helper);

            if (!string.IsNullOrEmpty(standardDatei) && File.Exists(standardDatei))
            {
                try
                {
                    File.Delete(standardDatei);
                }
                catch { }
            }

            if (!string.IsNullOrEmpty(standardDatei) && File.Exists(standardDatei + ".AUF"))
            {
                // Quell-Signatur löschen
                try
                {
                    File.Delete(standardDatei + ".AUF");
                }
                catch { }
            }

            if (!string.IsNullOrEmpty(zielVerzeichnis) && Directory.Exists(zielVerzeichnis))
            {
                // Verzeichnis löschen
                Helper.DeleteDirectory(zielVerzeichnis, true, out helper);
            }

            return true;
        }
        #endregion

        #endregion

        #region Infos

        #region Eigenschaften
        /// <summary>
        /// Fixed descriptor values of this implementation, returned regardless of any session or
        /// directory state.
        /// </summary>
        public string VerschluesselungsVerfahrenFuereXtra
        {
            get
            {
                return "PKCS7";
            }
        }
        public string ElektronischeUnterschrift
        {
            get
            {
                return "03";
            }
        }
        public string Verschluesselungsart
        {
            get
            {
                return "03";
            }
        }
        public VerschluesselungsverfahrenEnum VerschluesselungsVerfahren
        {
            get
            {
                return VerschluesselungsverfahrenEnum.PKCS7;
            }
        }
        #endregion



        #endregion
        #endregion

        #region Ver/-Entschluesseln
        /// <summary>
        /// Decrypts quellDatei into zielDatei. It checks the parameters, backs up the source, opens
        /// the connector, imports the key, opens the data processor and calls decryptFile with
        /// dataId or a new GUID. After mapping the status it deletes the source, moves source.AUF
        /// to zielDatei.AUF unless both paths are the same, checks that zielDatei exists and logs.
        /// Each failure after the checks runs EntschluesselnCleanup.
        /// </summary>
        public EntschluesselungsErgebnis EntschluessleDatei(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string quellDatei,
            string zielDatei,
            ICryptProtokollierung protokollierung, string dataId, out string err)
        {
            string quellVerzeichnis;
            string zielVerzeichnis;
            string quellDateiName;
            string zielDateiName;

            // Voraussetzungen prüfen
            if (!VoraussetzungenFuerEntschluesselnErfuellt(zertifikatsVerzeichnis, id, kennwort,
                quellDatei, zielDatei, out quellVerzeichnis, out zielVerzeichnis,
                out quellDateiName, out zielDateiName, out err))
            {
                return EntschluesselungsErgebnis.Fehler_gegebene_Parmeter_unzureichend;
            }

            // Quelldatei sichern
            if (!_cryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
            {
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }

            // fideAS health initialisieren
            if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
            {
                DisposeHealthModular();

                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }
            if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
            {
                DisposeHealthModular();

                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }
            if (!InitialisiereHealthModularDataProcessor(id, out err))
            {
                DisposeHealthModular();

                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }

            // Datei entschlüsseln
            de.fideaAS.health.modular.HealthProcessingInfo healthProcessingInfo;
            try
            {
                // An empty dataId is replaced by a new GUID string. The library reads quellDatei
                // and writes zielDatei directly.
                healthProcessingInfo = _healthDataProcessor.decryptFile(string.IsNullOrEmpty(dataId) ? Helper.GetGuid() : dataId, quellDatei, zielDatei);
            }
            catch (Exception ex)
            {
                DisposeHealthModular();

                err = string.Format(StringHelper.FormatProvider, @"Das Entschlüsseln mit {0} ist nicht möglich! {1}", SchnittstellenName, ex.Message);

                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }

                return EntschluesselungsErgebnis.Fehler_allgemein;
            }
            // The status is mapped before disposal because unknown statuses need getErrorText on
            // the live connector.
            var helper = GetEntschluesselungsErgebnis(quellDatei, healthProcessingInfo, out err);
            DisposeHealthModular();

            if (helper != EntschluesselungsErgebnis.OK)
            {
                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return helper;
            }

            // Quelldatei löschen
            if (!Helper.LoescheDatei(quellDatei, out err))
            {
                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }

            // Signatur verschieben
            if (!Helper.DateiPfadeIdentisch(quellDatei + ".AUF", zielDatei + ".AUF", out err))
            {
                // This move runs only when quellDatei.AUF and zielDatei.AUF resolve to different
                // paths.
                if (!_cryptHelper.VerschiebeDatei(quellDatei + ".AUF", zielDatei + ".AUF", true, out err))
                {
                    // Aufräumen
                    string errCleanup;
                    if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                    {
                        err = err + @" " + errCleanup;
                    }
                    return EntschluesselungsErgebnis.Fehler_allgemein;
                }
            }

            // A success status alone is not enough: if the target file is absent, the result is
            // Datei_konnte_nicht_entschluesselt_werden.
            if (!File.Exists(zielDatei))
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Datei ""{0}"" kann nicht entschlüsselt werden!", quellDatei);

                // Aufräumen
                string errCleanup;
                if (!EntschluesselnCleanup(quellDatei, zielDatei, out errCleanup))
                {
                    err = err + @" " + errCleanup;
                }
                return EntschluesselungsErgebnis.Datei_konnte_nicht_entschluesselt_werden;
            }

            // Protokollieren
            if (protokollierung != null)
            {
                // Logging happens only after every step succeeded, and only when a log object was
                // passed.
                protokollierung.ProtokolliereEntschluesseln(DateTime.Now, zielDatei);
            }

            return EntschluesselungsErgebnis.OK;
        }

        /// <summary>
        /// Validates a decryption request like the encryption check but without the prefix and
        /// recipient checks, and it also returns the source and target file names. When source and
        /// target share directory and name, zielVerzeichnis is replaced by a random temp folder.
        /// The final step creates the resulting directory if missing.
        /// </summary>
        private static bool VoraussetzungenFuerEntschluesselnErfuellt(string zertifikatsVerzeichnis, string id,
            VerschlWort kennwort, string quellDatei,
            string zielDatei,
            out string quellVerzeichnis, out string zielVerzeichnis, out string quellDateiName, out string zielDateiName,
            out string err)
        {
            // Werte initialiseren
            quellVerzeichnis = string.Empty;
            zielVerzeichnis = string.Empty;
            quellDateiName = string.Empty;
            zielDateiName = string.Empty;

            // Prüfen ob der Pfad vorhanden ist
            if (!Directory.Exists(zertifikatsVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider, @"Das Verzeichnis ""{0}"" ist nicht vorhanden!", zertifikatsVerzeichnis);
                return false;
            }
            // Prüfen, ob die ID beschrieben ist
            if (string.IsNullOrEmpty(id) || id.Length < 8)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Id ""{0}"" ist nicht zulässig!", id);
                return false;
            }
            // Prüfen ob das Kennwort gesetzt ist
            if (string.IsNullOrEmpty(kennwort.Unverschluesselt))
            {
                err = "Das Kennwort wurde nicht angegeben!";
                return false;
            }

            // Prüfen, ob die Quelldatei vorhanden ist
            if (!File.Exists(quellDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" ist nicht vorhanden!", quellDatei);
                return false;
            }

            try
            {
                var fileInfo = new FileInfo(quellDatei);
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    err = string.Format(StringHelper.FormatProvider, @"Der Schreibschutz der Datei ""{0}"" muss entfernt werden!", quellDatei);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Dateiinformation der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                    quellDatei, ex.Message);
                return false;
            }

            try
            {
                quellDateiName = Path.GetFileName(quellDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Der Dateiname der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                    quellDatei, ex.Message);
                return false;
            }

            // Prüfen, ob die Zieldatei gesetzt ist
            if (string.IsNullOrEmpty(zielDatei))
            {
                err = @"Die Zieldatei wurde nicht angegeben!";
                return false;
            }
            // Prüfen, ob die Datei gültig ist
            if (!Helper.PathValid(zielDatei))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Zieldatei ""{0}"" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielDatei);
                return false;
            }
            // Zieldatei-Namen ermitteln
            try
            {
                zielDateiName = Path.GetFileName(zielDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Der Dateiname der Datei ""{0}"" kann nicht ermittelt werden! {1}",
                    zielDatei, ex.Message);
                return false;
            }

            // Verzeichnis der Quelldatei
            if (!Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
            {
                return false;
            }

            // Verzeichnis der Zieldatei
            try
            {
                zielVerzeichnis = Path.GetDirectoryName(zielDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Verzeichnisinformationen zu dem Pfad ""{0}"" können nicht ermittelt werden! {1}",
                    zielDatei, ex.Message);
                return false;
            }
            if (string.IsNullOrEmpty(zielVerzeichnis))
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Die Verzeichnisinformationen zu dem Pfad ""{0}"" können nicht ermittelt werden!", zielDatei);
                return false;
            }

            // Wenn die Quelldatei im Zielverzeichnis gespeichert werden soll ist ggf. noch ein temporäres Zielverzeichnis zu erstellen
            if (Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
            {
                if (string.IsNullOrEmpty(err))
                {
                    // Prüfen, ob die Dateinamen identisch sind
                    if (string.Compare(Path.GetFileName(quellDatei), Path.GetFileName(zielDatei), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Temporäres Zielverzeichnis erstellen
                        try
                        {
                            zielVerzeichnis = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, @"Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex.Message);
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // Zielverzeichnis erstellen
            if (!Directory.Exists(zielVerzeichnis))
            {
                if (!Helper.CreateDirectory(zielVerzeichnis, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the decryption status and checks for a null result before calling getResult.
        /// Integrity failure becomes Datei_konnte_nicht_entschluesselt_werden. Wrong recipient,
        /// unknown sender, self-signed sender and unspecified errors become Fehler_allgemein. Other
        /// statuses use the library's error text, which needs the open connector.
        /// </summary>
        private EntschluesselungsErgebnis GetEntschluesselungsErgebnis(string datei,
            de.fideaAS.health.modular.HealthProcessingInfo ergebnis, out string err)
        {
            err = string.Empty;

            string quellDateiName;
            try
            {
                quellDateiName = Path.GetFileName(datei);
            }
            catch
            {
                quellDateiName = datei;
            }

            if (ergebnis == null)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht entschlüsselt werden! Das Entschlüsselungsergebnis ist leer!", quellDateiName);
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }

            de.fideaAS.health.modular.EnumHealthConnectorErrors entschluesselungsErgebnis;
            try
            {
                entschluesselungsErgebnis = ergebnis.getResult();
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht entschlüsselt werden! {1} ", quellDateiName, ex.Message);
                return EntschluesselungsErgebnis.Fehler_allgemein;
            }

            if (entschluesselungsErgebnis == de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_DATEI_ENTSCHLUESSELT)
            {
                return EntschluesselungsErgebnis.OK;
            }

            switch (entschluesselungsErgebnis)
            {
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_NICHT_SPEZIFIZIERTER_FEHLER:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden (Fehlercode {1})!", quellDateiName, entschluesselungsErgebnis);
                    return EntschluesselungsErgebnis.Fehler_allgemein;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.E_INTEGRITAET_DER_DATEN_VERLETZT:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden (Fehlercode {1}), da der Inhalt der Daten fehlerhaft ist!", quellDateiName, entschluesselungsErgebnis);
                    return EntschluesselungsErgebnis.Datei_konnte_nicht_entschluesselt_werden;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.W_KEIN_EMPFAENGER_FUER_EIN_ZERTIFIKAT_VORHANDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden (Fehlercode {1}), da sie für einen anderen Empfänger verschlüsselt wurde!", quellDateiName, entschluesselungsErgebnis);
                    return EntschluesselungsErgebnis.Fehler_allgemein;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.W_KEIN_ABSENDER_FUER_EIN_ZERTIFIKAT_VORHANDEN:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden (Fehlercode {1}), da sie von einem unbekannten Absender verschlüsselt wurde!", quellDateiName, entschluesselungsErgebnis);
                    return EntschluesselungsErgebnis.Fehler_allgemein;
                case de.fideaAS.health.modular.EnumHealthConnectorErrors.W_NUR_SELF_SIGNED_ABSENDER_ZERTIFIKATE_VERFUEGBAR:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden (Fehlercode {1}), da sie mit einem selbst unterzeichneten Zertifikat unterschrieben wurde!", quellDateiName, entschluesselungsErgebnis);
                    return EntschluesselungsErgebnis.Fehler_allgemein;
                default:
                    err = string.Format(StringHelper.FormatProvider,
                        @"Die Datei ""{0}"" kann nicht entschlüsselt werden! {1} ", quellDateiName, _healthConnector.getErrorText(entschluesselungsErgebnis));
                    return EntschluesselungsErgebnis.Fehler_allgemein;
            }
        }
        /// <summary>
        /// Deletes any target file first, then restores the source from its backup and removes the
        /// backup. The target is deleted even when the restore then fails and false is returned.
        /// </summary>
        private bool EntschluesselnCleanup(string quellDatei, string zielDatei, out string err)
        {
            // Zielverzeichnis löschen
            if (File.Exists(zielDatei))
            {
                try
                {
                    File.Delete(zielDatei);
                }
                catch { }
            }
            if (!_cryptHelper.SicherungsKopieWiederherstellen(quellDatei, out err))
            {
                return false;
            }

            string helper;
            _cryptHelper.LoescheSicherungsKopie(quellDatei, out helper);

            return true;
        }
        #endregion


        #region initialisieren / freigeben / installieren / deinstallieren
        #region Konstruktoren
        /// <summary>
        /// Only the CryptHelper is created here. The library objects are opened per call by the
        /// initialisers.
        /// </summary>
        public CryptasHealth50()
        {
            _cryptHelper = new Crypt.CryptHelper();
        }
        #endregion

        #region Destruktoren
        /// <summary>
        /// Finalizer that releases any library objects still held. Exceptions are swallowed, since
        /// nothing could handle them during finalisation.
        /// </summary>
        ~CryptasHealth50()
        {
            try
            {
                DisposeHealthModular();
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Releases the administrator and data processor before the connector they came from, and
        /// sets each field to null, so a second call only repeats the log-file deletion. The
        /// healthAdmin.prot file is deleted from the directory of the last connector
        /// initialisation.
        /// </summary>
        private void DisposeHealthModular()
        {
            if (_healthAdministrator != null)
            {
                _healthAdministrator.Dispose();
                _healthAdministrator = null;
            }
            if (_healthDataProcessor != null)
            {
                _healthDataProcessor.Dispose();
                _healthDataProcessor = null;
            }
            if (_healthConnector != null)
            {
                _healthConnector.Dispose();
                _healthConnector = null;
            }

            // Ggf temporäres Logfile löschen
            if (!string.IsNullOrEmpty(_zertifikatsVerzeichnis))
            {
                Helper.LoescheDatei(Path.Combine(_zertifikatsVerzeichnis, @"healthAdmin.prot"));
            }
        }

        /// <summary>
        /// Starts a fresh session. It remembers the directory for the later log-file deletion,
        /// disposes all library objects, redirects the library log if a log file is configured,
        /// deletes a leftover healthAdmin.prot and constructs the connector. err is empty on
        /// success, which several callers rely on when they test err afterwards.
        /// </summary>
        private bool InitialisiereHealthModularConnector(string zertifikatsVerzeichnis,
            ICryptProtokollierung protokollierung, out string err)
        {
            _zertifikatsVerzeichnis = zertifikatsVerzeichnis;

            if (_healthAdministrator != null)
            {
                _healthAdministrator.Dispose();
                _healthAdministrator = null;
            }
            if (_healthDataProcessor != null)
            {
                _healthDataProcessor.Dispose();
                _healthDataProcessor = null;
            }
            if (_healthConnector != null)
            {
                _healthConnector.Dispose();
                _healthConnector = null;
            }

            SetzeLoggingAngaben(protokollierung);

            // Ggf temporäres Logfile löschen
            Helper.LoescheDatei(Path.Combine(zertifikatsVerzeichnis, @"healthAdmin.prot"));


            err = string.Empty;
            try
            {
                _healthConnector = new de.fideaAS.health.modular.HealthModularConnector(zertifikatsVerzeichnis);
                if (_healthConnector == null)
                {
                    err = @"Der fideAS-Health-Konnektor kann nicht initialisiert werden!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Der fideAS-Health-Konnektor kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Redirects the library log to the directory and file name returned by
        /// protokollierung.CryptLogFileName(). A null protokollierung or an empty name leaves
        /// logging unchanged, and any exception during redirection is ignored.
        /// </summary>
        private static void SetzeLoggingAngaben(ICryptProtokollierung protokollierung)
        {
            if (string.IsNullOrEmpty(protokollierung == null ? null : protokollierung.CryptLogFileName()))
            {
                return;
            }

            try
            {
                var objHealthLogConfigurator = new de.fideaAS.health.modular.HealthLogConfigurator();
                objHealthLogConfigurator.redirectLogFile(Path.GetDirectoryName(protokollierung.CryptLogFileName()),
                    Path.GetFileName(protokollierung.CryptLogFileName()));
                objHealthLogConfigurator.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Replaces the administrator with one for id from the open connector, disposing the old
        /// administrator and any data processor first. It fails with a message when no connector is
        /// open, or when the library returns null or throws.
        /// </summary>
        private bool InitialisiereHealthModularAdministrator(string id, out string err)
        {
            if (_healthAdministrator != null)
            {
                _healthAdministrator.Dispose();
                _healthAdministrator = null;
            }
            if (_healthDataProcessor != null)
            {
                _healthDataProcessor.Dispose();
                _healthDataProcessor = null;
            }

            err = string.Empty;
            if (_healthConnector == null)
            {
                err = "Der fideAS-Health-Administrator kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
                return false;
            }

            try
            {
                _healthAdministrator = _healthConnector.getAdministrator(id, true);
                if (_healthAdministrator == null)
                {
                    err = "Der fideAS-Health-Administrator kann nicht initialisiert werden!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Der fideAS-Health-Administrator kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same pattern as the administrator initialiser, but creates a data processor for id. The
        /// administrator is disposed as well, so at most one of the two exists at a time.
        /// </summary>
        private bool InitialisiereHealthModularDataProcessor(string id, out string err)
        {
            if (_healthAdministrator != null)
            {
                _healthAdministrator.Dispose();
                _healthAdministrator = null;
            }
            if (_healthDataProcessor != null)
            {
                _healthDataProcessor.Dispose();
                _healthDataProcessor = null;
            }

            err = string.Empty;
            if (_healthConnector == null)
            {
                err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
                return false;
            }

            try
            {
                _healthDataProcessor = _healthConnector.getDataProcessor(id);
                if (_healthDataProcessor == null)
                {
                    err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Der fideAS-Health-DataProcessor kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes sure the private key of id is imported. It first opens an administrator, and an
        /// existing UserKeys/{id}.pwd counts as an earlier import, returning true at once.
        /// Otherwise it copies UserKeys/{id}.p12 to .p12.tmp, deletes the original, reads the copy
        /// completely and passes it to importUserKey with the plain password. Only
        /// STATUS_KEYSTORE_ERZEUGT returns true. On any other outcome the .tmp is moved back to
        /// .p12.
        /// </summary>
        private bool ImportierePrivatenSchluesselUndErzeugeKennwortdatei(string zertifikatsVerzeichnis,
            string id, string kennwort, out string err)
        {
            ZertifikatsStatusBeimImportDesPrivatenSchluessels = ZertifikatsStatusEnum.Unbekannt;

            if (!InitialisiereHealthModularAdministrator(id, out err))
            {
                return false;
            }

            // Über Passwort-Datei prüfen, ob der private Schlüssel bereits importiert wurde
            var passwordFile = Path.Combine(zertifikatsVerzeichnis, @"UserKeys");
            passwordFile = Path.Combine(passwordFile, string.Format(StringHelper.FormatProvider, "{0}.pwd", id));
            if (File.Exists(passwordFile))
            {
                return true;
            }

            // Passwortdatei löschen
            {
                try
                {
                    File.Delete(passwordFile);
                }
                catch (Exception ex)
                {
                    // Datie kann nicht gelöscht werden
                    err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht gelöscht werden!{1}", passwordFile, ex.Message);
                    return false;
                }
            }

            // Prüfen, ob P12-Datei vorhanden ist
            var p12File = Path.Combine(zertifikatsVerzeichnis, @"UserKeys");
            p12File = Path.Combine(p12File, string.Format(StringHelper.FormatProvider, "{0}.p12", id));
            var p12FileTmp = p12File + ".tmp";
            // A missing .p12 is the one case that records a specific status, which
            // ErmittleZertifikatsStatus returns to its caller.
            if (!File.Exists(p12File))
            {
                err = string.Format(StringHelper.FormatProvider, @"Der private Schlüssel ""{0}"" existiert nicht!", p12File);
                ZertifikatsStatusBeimImportDesPrivatenSchluessels = ZertifikatsStatusEnum.Kein_zur_Id_passendes_Zertifikat_vorhanden;
                return false;
            }

            // Datei für den Import verschieben
            try
            {
                // The key is copied and then the original deleted, instead of moved, so that if
                // the delete fails the original stays and only the copy is removed.
                File.Copy(p12File, p12FileTmp, true);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Der private Schlüssel ""{0}"" kann nicht kopiert werden! {1}", p12File, ex.Message);
                return false;
            }
            try
            {
                File.Delete(p12File);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider,
                    @"Der private Schlüssel ""{0}"" kann nicht gelöscht werden! {1}", p12File, ex.Message);

                // Aufräumen
                try
                {
                    File.Delete(p12FileTmp);
                }
                catch { }

                return false;
            }

            // Datei importieren
            PrivateKeyStatus = de.fideaAS.health.modular.EnumHealthConnectorErrors.E_FEHLER_IM_SCHLUESSELBUND;
            // The status was preset to a failure value just above, so any exception below leaves a
            // status that triggers restoring the .p12 file.
            try
            {
                using (var objFileStream = new FileStream(p12FileTmp, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Die Datei in den Puffer lesen
                    var intBufferSize = (int)objFileStream.Length;
                    // The whole key file is read at once, with its length cast to int, unlike the
                    // capped reads of encrypted files.
                    var bytData = new byte[intBufferSize];
                    var rd = objFileStream.Read(bytData, 0, intBufferSize);
                    if (rd < intBufferSize)
                    {
                        // Puffer muss angepasst werden
                        try
                        {
                            Array.Resize(ref bytData, rd);
                        }
                        catch (Exception ex)
                        {
                            //Private-Schlüssel kann nicht importiert werden
                            err = string.Format(StringHelper.FormatProvider, @"Der private Schlüssel ""{0}"" kann nicht importiert werden, da die Puffergröße nicht angepasst werden kann! {1}", p12File, ex.Message);

                            // The stream holding the .tmp file is closed before File.Move tries to
                            // rename that same file back to .p12.
                            objFileStream.Close();
                            objFileStream.Dispose();

                            // P12-Datei wieder herstellen
                            try
                            {
                                File.Move(p12FileTmp, p12File);
                            }
                            catch (Exception ex1)
                            {
                                err = string.Format(StringHelper.FormatProvider,
                                    @"Der private Schlüssel ""{0}"" kann nicht umbenannt werden! {1}", p12FileTmp, ex1.Message);
                            }
                            return false;
                        }
                    }

                    try
                    {
                        PrivateKeyStatus = _healthAdministrator.PrivateUserKeys.importUserKey(id, bytData, kennwort);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, @"Der private Schlüssel ""{0}"" kann nicht importiert werden! {1}", p12File, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Datei ""{0}"" kann nicht gelesen werden! {1}", p12File, ex.Message);
            }

            // The library's error text is used only when err is still empty. err holds a message
            // at this point only if reading the file or the import threw.
            if (string.IsNullOrEmpty(err) && PrivateKeyStatus != de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_KEYSTORE_ERZEUGT)
            {
                // Private-Schlüssel kann nicht importiert werden
                err = string.Format(StringHelper.FormatProvider, @"Der private Schlüssel ""{0}"" kann nicht importiert werden! {1}.", p12File, _healthConnector.getErrorText(PrivateKeyStatus));
            }

            // P12-Datei wieder herstellen
            if (PrivateKeyStatus != de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_KEYSTORE_ERZEUGT)
            {
                try
                {
                    File.Move(p12FileTmp, p12File);
                }
                catch (Exception ex)
                {
                    // A failed restore appends its message to any earlier one rather than
                    // replacing it.
                    err = err + string.Format(StringHelper.FormatProvider,
                        @" Der private Schlüssel ""{0}"" kann nicht umbenannt werden! {1}", p12FileTmp, ex.Message);
                }
            }

            // Aufräumen
            if (File.Exists(p12FileTmp))
            {
                // After a successful import the .tmp copy is still present and is deleted here.
                // After a successful restore it no longer exists.
                try
                {
                    File.Delete(p12FileTmp);
                }
                catch { }
            }

            return PrivateKeyStatus == de.fideaAS.health.modular.EnumHealthConnectorErrors.STATUS_KEYSTORE_ERZEUGT;
        }
        #endregion
    }
}
