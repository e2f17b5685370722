/*
 * Wraps the health modular library behind ICryptCore to manage one participant's certificate
 * directory and to encrypt and decrypt files with PKCS#7. The directory work covers creating a key
 * and a certificate request, loading a certificate reply, adding certificates to the store, and
 * reading or deleting store entries. Most public operations follow one pattern: check the inputs,
 * build a fresh HealthModularConnector on the certificate directory, take either an administrator
 * or a data processor from it, do the work, and release everything through DisposeHealthModular.
 * The three library objects and certificatePath are instance fields, so each call replaces
 * whatever a previous step left behind. Steps that need the private key first import
 * UserKeys/<id>.p12, unless UserKeys/<id>.pwd already exists. Operations that change files back up
 * the certificate directory or the source file first and restore it on failure; results come back
 * as enum values plus a German message in err.
 */
namespace Solratia.dakota
{
    using de.fideaAS.health.modular;
    using Solratia.dakota.Crypt;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// EDAKOTA Version 6.0:
    /// Wechsel von der OpenSSL-Library zur fideAS.health.modular.
    /// </summary>
    public class CryptasHealth50 : ICryptCore, IDisposable
    {
        /// <summary>
        /// Appears only in the error messages written when encryptFile or decryptFile throws.
        /// </summary>
        private const string SchnittstellenName = "fideAS health modular Version 5.3.0.0";
        /// <summary>
        /// Root library object for the current call, opened on the certificate directory by
        /// InitialisiereHealthModularConnector; the administrator and the data processor are both
        /// obtained from it and must be released before it.
        /// </summary>
        private HealthModularConnector healthConnector;
        /// <summary>
        /// At most one of healthAdministrator and healthDataProcessor is live at a time, because
        /// each initialiser disposes both before creating its own object. Code that reads one of
        /// them must therefore run right after the matching Initialisiere call.
        /// </summary>
        private HealthAdministrator healthAdministrator;
        private HealthDataProcessor healthDataProcessor;
        /// <summary>
        /// Shared helper for backups, file moves and certificate-file checks. It is built once in
        /// the constructor, while the backup steps of the store updates create their own
        /// CryptHelper from the current ValidateCertificateIssuer value.
        /// </summary>
        private readonly CryptHelper cryptHelper;
        /// <summary>
        /// Remembers the directory last passed to InitialisiereHealthModularConnector so that
        /// DisposeHealthModular knows where to delete healthAdmin.prot.
        /// </summary>
        private string certificatePath;
        /// <summary>
        /// Set by Dispose(true) so that a second Dispose call does nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Result of the last importUserKey call.
        /// ImportierePrivatenSchluesselUndErzeugeKennwortdatei sets it to ERR_NO_PRIVATE_KEY_EXIST
        /// before the import, so an import that throws or never runs is never mistaken for success.
        /// </summary>
        private EnumHealthConnectorErrors PrivateKeyStatus { get; set; }

        /// <summary>
        /// Status found while importing the private key: reset to Unbekannt at the start of each
        /// import and set to KeineDaten when the .p12 file is missing. ErmittleZertifikatsStatus
        /// returns it when the connector setup fails.
        /// </summary>
        private CertificateStatus CertificateStatusBeimImportDesPrivatenSchluessels { get; set; }
        /// <summary>
        /// Lower bound for every id checked by IsIdValid, and also the length to which
        /// ErstelleZertifizierungsAnfrageDatei shortens the request file name.
        /// </summary>
        private const int MIN_ID_LENGTH = 8;

    /// <summary>
    /// Import des Zertifizierungsantwort, erzeuge Kennworddatei+User-Key wenn nicht vorhanden.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Kennwort des privaten Schüssels</param>
    /// <param name="zertifzierungsAnwortDatei">Zertifizierungsanwort (P7C)</param>
    /// <param name="zertifizierungsantwortInfo">Zertifizierungsantwort eingelesen, Zertifikat bald gültig, falscher Schlüssel?</param>
    /// <param name="err">Fehlermeldung</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <returns>true=erfolg</returns>
    public bool ZertifizierungsantwortEinlesen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
        string zertifzierungsAnwortDatei, out CertificateResponse zertifizierungsantwortInfo, ICryptProtokollierung protokollierung, out string err)
    {
      // Stays Unbekannt on every early failure and on success; it is changed only when loadReply
      // reports an error.
      zertifizierungsantwortInfo = CertificateResponse.Unbekannt;
      if (!CryptasHealth50.ParameterFuerZertifizierungsantwortEinlesenGueltig(zertifikatsVerzeichnis, id, zertifzierungsAnwortDatei, out err))
      {
        return false;
      }
      // For id "12345678" the reply is copied to <dir>/CertRpls/12345678.p7c, which is where
      // loadReply reads it from later.
      string replyFile = Path.Combine(zertifikatsVerzeichnis, "CertRpls");
      replyFile = Path.Combine(replyFile, string.Format(DakotaConstant.FormatProvider, "{0}.p7c", id));
      EnumHealthConnectorErrors result;
      string message;
      try
      {
        // Overwrites an earlier reply file for the same id, so loading the same reply again simply
        // replaces the copy.
        File.Copy(zertifzierungsAnwortDatei, replyFile, true);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}",
            zertifzierungsAnwortDatei, replyFile, ex.Message);
        return false;
      }
      // The connector must exist before the key import, because the import takes its administrator
      // from it.
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // Loads the user key with the plain password unless the .pwd file already exists; loadReply
      // below needs this key in place.
      if (!this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // Eintragen!
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // The administrator is created again after the import so that loadReply runs on a fresh
      // object. The library text for the status is read before disposal, because getErrorText
      // needs the connector.
      result = this.healthAdministrator.PrivateUserKeys.loadReply(replyFile);
      message = this.healthConnector.getErrorText(result);
      this.DisposeHealthModular();
      // ERR_STORING_REPLY is accepted as success just like ERR_NO_ERROR, so the copied reply file
      // is kept in both cases.
      if ((result == EnumHealthConnectorErrors.ERR_NO_ERROR) || (result == EnumHealthConnectorErrors.ERR_STORING_REPLY))
      {
        return true;
      }
      else
      {
        // On any other status the copied .p7c is deleted again, so a failed reply does not stay in
        // CertRpls.
        CryptasHealth50.ZertifizierungsantwortEinlesenCleanup(replyFile);
        // These two codes mean the reply does not belong to the stored private key; the caller can
        // tell this case from other errors through FalscherPrivaterSchluessel.
        if ((result == EnumHealthConnectorErrors.ERR_WRONG_KEY) || (result == EnumHealthConnectorErrors.ERR_KEYFILE_ID_MISSMATCH))
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht eingelesen werden (Fehlercode {1})! Die Datei passt nicht zu Ihrem privaten Schlüssel.",
              zertifzierungsAnwortDatei, result);
          zertifizierungsantwortInfo = CertificateResponse.FalscherPrivaterSchluessel;
          return false;
        }
        else
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht eingelesen werden (Fehlercode {1})! {2}.",
            zertifzierungsAnwortDatei, result, message);
          zertifizierungsantwortInfo = CertificateResponse.UnbekannterFehler;
          return false;
        }
      }
    }

    /// <summary>
    /// Checks run in this order: the directory exists, the id is valid, the extension is .p7c in
    /// any letter case, and then the file exists. The first failure writes err and returns false.
    /// </summary>
    private static bool ParameterFuerZertifizierungsantwortEinlesenGueltig(string zertifikatsVerzeichnis, string id, string zertifzierungsAnwortDatei, out string err)
    {
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return false;
      }
      if (!CryptasHealth50.IsIdValid(id, out err))
      {
        return false;
      }
      try
      {
        // Compares the extension without regard to case, so "reply.P7C" and "reply.p7c" both pass,
        // while "reply.p7b" or a name without an extension fails.
        if (string.Compare(Path.GetExtension(zertifzierungsAnwortDatei), ".P7C", StringComparison.OrdinalIgnoreCase) != 0)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist kein P7C-Datei!", zertifzierungsAnwortDatei);
          return false;
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}",
            zertifzierungsAnwortDatei, ex.Message);
        return false;
      }
      if (!File.Exists(zertifzierungsAnwortDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", zertifzierungsAnwortDatei);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Best-effort removal; any exception from File.Delete is ignored, so a failed cleanup never
    /// changes the result of the caller.
    /// </summary>
    private static void ZertifizierungsantwortEinlesenCleanup(string file)
    {
      try
      {
        File.Delete(file);
      }
      catch
      {
        //Nicht weiter betrachten
      }
    }

    /// <summary>
    /// Erstellen einer CSR
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="trustCenter">TrustCenter-Name</param>
    /// <param name="laenderCode">TrustCenter Ländercode</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="verfahrensPraefix">
    /// Verfahrensprefix:
    /// CryptPraefix.CID=Prüfung der Id mittels CID
    /// CryptPraefix.IK=Prüfung der Id mittels IK
    /// </param>
    /// <param name="institution">Institution</param>
    /// <param name="ansprechPartner">Person</param>
    /// <param name="zertifzierungsAnfrageDatei">Die Datei in dem in dem die Zertifizierungsanfrage gespeichert wurde</param>
    /// <param name="err">Farhlermeldung</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <returns>True=erfolg</returns>
    public bool ZertifizierungsanfrageErstellen(string zertifikatsVerzeichnis, string trustCenter, string laenderCode, string id, VerschlWort kennwort,
        ProcedurePrefix verfahrensPraefix, string institution, string ansprechPartner, SignatureAlgorithm signaturalgorithmus, out string zertifzierungsAnfrageDatei, ICryptProtokollierung protokollierung, out string err)
    {
      // Stays empty unless the request file was created or renamed successfully.
      zertifzierungsAnfrageDatei = string.Empty;
      // Besides checking the inputs, this step clears and prepares the directory and replaces
      // trustCenter by the alias of the matching trust-center entry through ref; createUserKey
      // below receives that alias.
      if (!this.VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(zertifikatsVerzeichnis, protokollierung, ref trustCenter, laenderCode, id, verfahrensPraefix, institution, ansprechPartner, signaturalgorithmus, out err))
      {
        return false;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // Creates the user key under the trust-center alias with the plain password; the library
      // writes the request file that ErstelleZertifizierungsAnfrageDatei then locates.
      if (!this.ErstellePrivatenSchluessel(trustCenter, id, kennwort, institution, ansprechPartner, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // Only resolves the file name and may rename the file; the library objects are released in
      // every branch afterwards.
      if (!CryptasHealth50.ErstelleZertifizierungsAnfrageDatei(zertifikatsVerzeichnis, id, out zertifzierungsAnfrageDatei, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      this.DisposeHealthModular();
      return true;
    }

    /// <summary>
    /// Has side effects before any parameter check: subdirectories of an existing certificate
    /// directory are removed, or the directory is created. A later parameter error still returns
    /// false after that has happened.
    /// </summary>
    private bool VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, ref string trustCenter, string laenderCode, string id,
        ProcedurePrefix verfahrensPraefix, string institution, string ansprechPartner, SignatureAlgorithm signaturalgorithmus, out string err)
    {
      // Runs before the name and id checks, so even a call with, say, an empty trust-center name
      // clears the subdirectories first.
      if (Directory.Exists(zertifikatsVerzeichnis) && !Helper.DeleteSubDirectories(zertifikatsVerzeichnis, out err))
      {
        return false;
      }
      if (!Directory.Exists(zertifikatsVerzeichnis) && !Helper.CreateDirectory(zertifikatsVerzeichnis, out err))
      {
        return false;
      }
      if (trustCenter.IsEmpty())
      {
        err = "Der Name des TrustCenters wurde nicht übergeben!";
        return false;
      }
      if (laenderCode.IsEmpty())
      {
        err = "Der Ländercode wurde nicht übergeben!";
        return false;
      }
      if (!CryptasHealth50.IsIdValid(id, out err))
      {
        return false;
      }
      if ((verfahrensPraefix != ProcedurePrefix.CID) && (verfahrensPraefix != ProcedurePrefix.IK))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Präfix \"{0}\" ist nicht zulässig!", verfahrensPraefix);
        return false;
      }
      if (institution.IsEmpty())
      {
        err = "Die Institution wurde nicht übergeben!";
        return false;
      }
      if (ansprechPartner.IsEmpty())
      {
        err = "Der Name der Kontaktperson wurde nicht übergeben!";
        return false;
      }

      // Opens its own connector on the directory and leaves it open on success; the caller's
      // InitialisiereHealthModularConnector disposes it before building a new one.
      string alias = this.ErmittleTrustCenter(zertifikatsVerzeichnis, protokollierung, trustCenter, verfahrensPraefix, laenderCode, signaturalgorithmus, out err);

      if (!err.IsEmpty())
      {
        return false;
      }

      if (alias.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Zum Trustcenter \"{0}\" Präfix \"{1}\", Länderkode \"{2}\" und Signaturalgorithmus \"{3}\" kann kein Alias-Eintrag ermittelt werden!",
            trustCenter, verfahrensPraefix, laenderCode, signaturalgorithmus);
        return false;
      }
      // From here on, trustCenter holds the library's alias name instead of the caller's display
      // name.
      trustCenter = alias;

      return true;
    }

    /// <summary>
    /// createUserKey must return ERR_NO_ERROR; any other status is reported with a fixed message,
    /// without the library's error text.
    /// </summary>
    private bool ErstellePrivatenSchluessel(string trustCenter, string id, VerschlWort kennwort, string institution, string ansprechPartner, out string err)
    {
      err = string.Empty;
      if (this.healthAdministrator.PrivateUserKeys.createUserKey(trustCenter, id, institution, ansprechPartner, kennwort.Unverschluesselt) != EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        err = "Der private Schlüssel kann nicht erzeugt werden!";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Example: id "123456789" gives CertReqs/123456789.p10, which is moved to
    /// CertReqs/12345678.p10 because the id is longer than eight characters. An id of exactly eight
    /// characters keeps its file name.
    /// </summary>
    private static bool ErstelleZertifizierungsAnfrageDatei(string zertifikatsVerzeichnis, string id, out string zertifzierungsAnfrageDatei, out string err)
    {
      err = string.Empty;
      zertifzierungsAnfrageDatei = string.Empty;
      string tmpFile = Path.Combine(zertifikatsVerzeichnis, "CertReqs");
      tmpFile = Path.Combine(tmpFile, string.Format(DakotaConstant.FormatProvider, "{0}.p10", id));
      if (id.Length > CryptasHealth50.MIN_ID_LENGTH)
      {
        string file = Path.Combine(zertifikatsVerzeichnis, "CertReqs");
        file = Path.Combine(file, string.Format(DakotaConstant.FormatProvider, "{0}.p10", id.Substring(0, CryptasHealth50.MIN_ID_LENGTH)));
        try
        {
          // File.Move fails if the shortened target name already exists; the catch then deletes
          // the unshortened file and reports the rename error.
          File.Move(tmpFile, file);
          zertifzierungsAnfrageDatei = file;
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", tmpFile, file, ex.Message);
          try
          {
            File.Delete(tmpFile);
          }
          catch
          {
            //Nicht weiter betrachten
          }
          return false;
        }
      }
      else
      {
        // Ids of eight characters or fewer reach this branch; ids shorter than eight never get
        // here, because IsIdValid rejects them.
        zertifzierungsAnfrageDatei = tmpFile;
      }
      return true;
    }

    /// <summary>
    /// Returns the Name of the first trust center that passes all three filters, in the order
    /// getTrustCenters yields them. If none matches, it returns an empty string and sets err.
    /// </summary>
    private string ErmittleTrustCenter(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, string trustCenterName, ProcedurePrefix verfahrensPraefix,
        string laenderCode, SignatureAlgorithm signaturalgorithmus, out string err)
    {
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return string.Empty;
      }

      string alias = string.Empty;
      // The three tests are combined with &&, so IsSignaturalgorithmus and IsTrustCenter run only
      // for entries whose number prefix already fits.
      foreach (HealthTrustCenter healthTrustCenter in this.healthConnector.getTrustCenters())
      {
        if (this.IsVerfahrensPraefix(healthTrustCenter, verfahrensPraefix) && this.IsSignaturalgorithmus(healthTrustCenter, signaturalgorithmus) && this.IsTrustCenter(healthTrustCenter, laenderCode, trustCenterName))
        {
          alias = healthTrustCenter.Name;
          break;
        }
      }

      if (alias.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Zum Trustcenter \"{0}\" Präfix \"{1}\", Länderkode \"{2}\" und Signaturalgorithmus \"{3}\" kann kein Alias-Eintrag ermittelt werden!",
            trustCenterName, verfahrensPraefix, laenderCode, signaturalgorithmus);
      }
      return alias;
    }

    /// <summary>
    /// CID requires the NumberPrefix "BN" and IK requires "IK", compared without regard to case.
    /// Any other procedure value accepts every prefix; the callers allow only CID and IK.
    /// </summary>
    private bool IsVerfahrensPraefix(HealthTrustCenter healthTrustCenter, ProcedurePrefix verfahrensPraefix)
    {
      if ((verfahrensPraefix == ProcedurePrefix.CID) && (string.Compare(healthTrustCenter.NumberPrefix, "BN", StringComparison.OrdinalIgnoreCase) != 0))
      {
        return false;
      }
      if ((verfahrensPraefix == ProcedurePrefix.IK) && (string.Compare(healthTrustCenter.NumberPrefix, "IK", StringComparison.OrdinalIgnoreCase) != 0))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Example: Sha256_RSA_2048 accepts SHA256 entries of any key length except 4096,
    /// Sha256_RSA_4096 accepts only SHA256 with 4096, and Sha1_RSA_2048 accepts any SHA1 entry
    /// whatever its key length. Other algorithm values pass every entry.
    /// </summary>
    private bool IsSignaturalgorithmus(HealthTrustCenter healthTrustCenter, SignatureAlgorithm signaturalgorithmus)
    {
      //Sha256, RSA2048
      if ((signaturalgorithmus == SignatureAlgorithm.Sha256_RSA_2048) && ((healthTrustCenter.KeyBitLength == 4096) || (healthTrustCenter.HashAlg != EnumHealthHashAlg.SHA256)))
      {
        return false;
      }

      //Sha256, RSA4096
      if ((signaturalgorithmus == SignatureAlgorithm.Sha256_RSA_4096) && ((healthTrustCenter.KeyBitLength != 4096) || (healthTrustCenter.HashAlg != EnumHealthHashAlg.SHA256)))
      {
        return false;
      }

      //Sha1, RSA2048
      if ((signaturalgorithmus == SignatureAlgorithm.Sha1_RSA_2048) && (healthTrustCenter.HashAlg != EnumHealthHashAlg.SHA1))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Builds the expected DistName and compares it without regard to case. For country "AB" and
    /// name "Example" this gives "C=AB; O=Example", and a DistName without the space after the
    /// semicolon does not match.
    /// </summary>
    private bool IsTrustCenter(HealthTrustCenter healthTrustCenter, string laenderCode, string trustCenterName)
    {
      //Die Strukturelemente müssen per Leerzeichen getrennt sein!
      if (string.Compare(healthTrustCenter.DistName, string.Format(DakotaConstant.FormatProvider, "C={0}; {1}={2}", laenderCode, "O", trustCenterName), StringComparison.OrdinalIgnoreCase) != 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Den Zertifikatsspeicher aktualisieren und initialisieren
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="zertfikatsDatei">Die Datei mit den Zertifikaten des BSI, des TrustCenters und der DAKOTA</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>
    /// enSpeicherAktualisierungsResult.ERFOLG=Zertifikatsspeicher aktualisiert
    /// enSpeicherAktualisierungsResult.FEHLER_PARAMETER=Fehlerhafte Parameter
    /// enSpeicherAktualisierungsResult.FEHLER_SICHERUNG=Sicherung des Zertifikatspeichers fehlerhaft
    /// </returns>
    public UpdateCertificateStoreResult AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
        string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
    {
      // Same update as AktualisiereZertifikatsSpeicher, except that the certificate directory is
      // also re-initialised after the backup and before the certificates are added.
      return this.ZertifikatsSpeicherAktualisieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, true /*InitialisiereZertifikatsSpeicher*/, out err);
    }

    /// <summary>
    /// Den Zertifikatsspeicher aktualisieren
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="zertfikatsDatei">Die Datei mit den Zertifikaten des BSI, des TrustCenters und der DAKOTA</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>
    /// enSpeicherAktualisierungsResult.ERFOLG=Zertifikatsspeicher aktualisiert
    /// enSpeicherAktualisierungsResult.FEHLER_PARAMETER=Fehlerhafte Parameter
    /// enSpeicherAktualisierungsResult.FEHLER_SICHERUNG=Sicherung des Zertifikatspeichers fehlerhaft
    /// </returns>
    public UpdateCertificateStoreResult AktualisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, 
        ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
    {
      // Adds the certificate list to the existing store without re-initialising the directory
      // first.
      return this.ZertifikatsSpeicherAktualisieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, false /*InitialisiereZertifikatsSpeicher*/, out err);
    }

    /// <summary>
    /// Order: check the inputs, find the participant's signature algorithm, check that the
    /// certificate file suits it, back up the directory, optionally re-initialise it, add the list,
    /// and import the private key. Each failure after the backup restores it; the backup is deleted
    /// only on success.
    /// </summary>
    private UpdateCertificateStoreResult ZertifikatsSpeicherAktualisieren(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei,
        ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool initialisiereZertifikatsSpeicher, out string err)
    {
      string backupDir;
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
        return UpdateCertificateStoreResult.Parameterfehler;
      }
      if (!File.Exists(zertfikatsDatei))
      {
        err = "Die Datei \"" + zertfikatsDatei + "\" mit den Zertifikaten existiert nicht!";
        return UpdateCertificateStoreResult.Parameterfehler;
      }
      // This call opens and closes its own connector and imports the private key. A missing key,
      // or an algorithm outside the three known values, stops the update before anything is backed
      // up.
      SignatureAlgorithm signaturAlgorithmusZugelassen = this.ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);
      if (((signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha1_RSA_2048) &&
        (signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha256_RSA_2048) &&
        (signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha256_RSA_4096)) || !err.IsEmpty())
      {
        return UpdateCertificateStoreResult.SignaturalgorithmusUnbekannt;
      }

      // Delegates to cryptHelper, which compares the certificate file with the procedure prefix
      // and the algorithm just found; any result other than Erfolg is passed straight back.
      UpdateCertificateStoreResult ergebnis = this.ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, signaturAlgorithmusZugelassen, out err);
      if (ergebnis != UpdateCertificateStoreResult.Erfolg)
      {
        return ergebnis;
      }
      // The backup helper is created with the current ValidateCertificateIssuer value. backupDir
      // is deleted even when the backup fails, so a partly written copy does not stay behind.
      if (!new CryptHelper(this.ValidateCertificateIssuer).ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out backupDir, out err))
      {
        Helper.DeleteDirectory(backupDir, true);
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      string errRestore;
      // With initialisiereZertifikatsSpeicher false, the && skips this step completely.
      if (initialisiereZertifikatsSpeicher && !CryptHelper.InitialisiereZertifkatsverzeichnis(zertifikatsVerzeichnis, out err))
      {
        errRestore = err;
        // The original error is kept in errRestore. If the restore succeeds, err is just that
        // error; otherwise the restore message is appended after a space.
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      // Adds every certificate in the file to the store; a failure is described with the library's
      // error text, which must be read before DisposeHealthModular.
      EnumHealthConnectorErrors result = this.healthAdministrator.CertificatesStore.addCertificatesList(zertfikatsDatei);
      if (result != EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        err = "Die Datei \"" + zertfikatsDatei + "\" mit den Zertifikaten kann nicht eingelesen werden! " + this.healthConnector.getErrorText(result);
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      // The key import comes after the certificates were added, and a failure here also rolls the
      // directory back from the backup.
      if (!this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      this.DisposeHealthModular();
      // The backup is removed only after every step has succeeded.
      Helper.DeleteDirectory(backupDir, true);
      return UpdateCertificateStoreResult.Erfolg;
    }

    /// <summary>
    /// Zertifikat dem Zertifikatsspeicher hinzufügen.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="zertfikatsDatei">Die Datei mit den Zertifikaten des BSI, des TrustCenters und der DAKOTA</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns></returns>
    public UpdateCertificateStoreResult ZertifikatHinzufuegen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
        string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
    {
      // Same flow as ZertifikatsSpeicherAktualisieren without the optional re-initialisation, and
      // it adds one certificate through addCertificate instead of a list.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
        return UpdateCertificateStoreResult.Parameterfehler;
      }
      if (!File.Exists(zertfikatsDatei))
      {
        err = "Die Datei \"" + zertfikatsDatei + "\" mit dem Zertifikat existiert nicht!";
        return UpdateCertificateStoreResult.Parameterfehler;
      }
      SignatureAlgorithm signaturAlgorithmusZugelassen = this.ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);
      if (((signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha1_RSA_2048) &&
        (signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha256_RSA_2048) &&
        (signaturAlgorithmusZugelassen != SignatureAlgorithm.Sha256_RSA_4096)) || !err.IsEmpty())
      {
        return UpdateCertificateStoreResult.SignaturalgorithmusUnbekannt;
      }

      UpdateCertificateStoreResult ergebnis = this.ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, signaturAlgorithmusZugelassen, out err);
      if (ergebnis != UpdateCertificateStoreResult.Erfolg)
      {
        return ergebnis;
      }

      string backupDir;
      if (!new CryptHelper(this.ValidateCertificateIssuer).ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out backupDir, out err))
      {
        Helper.DeleteDirectory(backupDir, true);
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      string errRestore;
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      // addCertificate reads a single certificate file; the store itself is restored from the
      // backup if this fails.
      EnumHealthConnectorErrors result = this.healthAdministrator.CertificatesStore.addCertificate(zertfikatsDatei);
      if (result != EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        err = "Die Datei \"" + zertfikatsDatei + "\" mit dem Zertifikat kann nicht eingelesen werden! " + this.healthConnector.getErrorText(result);
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      if (!this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
      {
        this.DisposeHealthModular();
        errRestore = err;
        err = this.cryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, backupDir, out err) ? errRestore : errRestore + " " + err;
        return UpdateCertificateStoreResult.FehlerSicherung;
      }
      this.DisposeHealthModular();
      Helper.DeleteDirectory(backupDir, true);
      return UpdateCertificateStoreResult.Erfolg;
    }

    /// <summary>
    /// Prüft ob die Zertifizierungsanwortdatei desTrustCenter
    /// die erwartete Zielarchitektur unterstust.
    /// Die Prüfung erfolgt auf Verschlüsselungsmethode * Signaturalgorithmus.
    /// Also auf PKCS7-SHA1 bzw. PKCS7-SHA256.
    /// </summary>
    /// <param name="zertfikatsDatei">Pfad zur Datei</param>
    /// <param name="verfahrensPraefix"></param>
    /// <param name="signaturAlgorithmusZugelassen">Der Signaturalgorithmus des Teilnehmers</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>True, wenn die Zertifizierungsanwortdatei akzeptiert wird</returns>
    public UpdateCertificateStoreResult ZertifikatsdateiZulaessig(string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, SignatureAlgorithm signaturAlgorithmusZugelassen, out string err)
    {
      // Pure pass-through to the shared cryptHelper; no library objects are opened.
      return this.cryptHelper.ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, signaturAlgorithmusZugelassen, out err);
    }

    /// <summary>
    /// Ermittelt den Signaturalgorithmus anhand des Private-Key
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>SHA1 oder SHA256</returns>
    public SignatureAlgorithm ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
    {
      // Result path: open a connector, import the key, select key 0 for the id, look up its trust
      // center by name, and map that trust center's hash algorithm to a SignatureAlgorithm. Every
      // failure returns Unbekannt.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return SignatureAlgorithm.Unbekannt;
      }

      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return SignatureAlgorithm.Unbekannt;
      }

      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return SignatureAlgorithm.Unbekannt;
      }
      
      // Without a successful import there is no key to select, so the method stops here.
      if (!this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
      {
        this.DisposeHealthModular();
        return SignatureAlgorithm.Unbekannt;
      }

      SignatureAlgorithm signatureAlgorithm = SignatureAlgorithm.Unbekannt;
      // Index 0 picks the first key stored for the id; a null key, or one without a trust-center
      // name, leaves the result at Unbekannt.
      HealthPrivateUserKey privateUserKey = this.healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);

      if (!string.IsNullOrWhiteSpace(privateUserKey?.TrustCenterName))
      {
        EnumHealthHashAlg? hashAlg = this.healthConnector.getTrustCenters().getTrustCenterByName(privateUserKey.TrustCenterName)?.HashAlg;

        if (hashAlg.HasValue)
        {
          // SHA1 always maps to Sha1_RSA_2048. SHA256 maps by the key's own length: 4096 gives
          // Sha256_RSA_4096 and any other length, for example 2048, gives Sha256_RSA_2048.
          switch (hashAlg)
          {
            case EnumHealthHashAlg.SHA1:
              signatureAlgorithm = SignatureAlgorithm.Sha1_RSA_2048;
              break;
            case EnumHealthHashAlg.SHA256:
              signatureAlgorithm = privateUserKey.KeyBitLength == 4096 ? SignatureAlgorithm.Sha256_RSA_4096 : SignatureAlgorithm.Sha256_RSA_2048;
              break;
            default:
              signatureAlgorithm = SignatureAlgorithm.Unbekannt;
              break;
          }
        }
        else
        {
          signatureAlgorithm = SignatureAlgorithm.Unbekannt;
        }
      }

      // The key collection is released before DisposeHealthModular closes the administrator and
      // the connector.
      this.healthAdministrator.PrivateUserKeys.Dispose();
      this.DisposeHealthModular();

      // err is written only for Unbekannt, so callers can check both the returned value and err.
      if (signatureAlgorithm == SignatureAlgorithm.Unbekannt)
      {
        err = "Der Signatur-Algorithmus des Zertifikats kannn nicht bestimmt werden!";
      }

      return signatureAlgorithm;
    }

    /// <summary>
    /// Alle Zertifikatsinformationen der Teilnehmer ermitteln
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Farhlermeldung</param>
    /// <returns>Die Liste oder Null</returns>
    public List<ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung,
        out string err)
    {
      // The verfahrensPraefix argument is not used; all certificates in the store are read without
      // an id filter.
      return this.LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, out err);
    }

    /// <summary>
    /// Details des gültigen Zertifikats ermitteln.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Die Informationen des Zertifikats. Im Fehlerfall wird ith null initialisiert.</returns>
    public ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
    {
      // An empty ZertifikatsDetails, not null, is returned when nothing is found or an error
      // occurs.
      ZertifikatsDetails zertifikatsDetails = new ZertifikatsDetails();
      List<ZertifikatsDetails> zertifikatsInformationen = this.LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, id, out err);
      if (zertifikatsInformationen == null || zertifikatsInformationen.Count <= 0)
      {
        return zertifikatsDetails;
      }

      //Bestimmung des Zertifikats bei denen GueltigBis-Datum am weitesten in der Zukunft liegt
      DateTime? gueltigBis = zertifikatsInformationen[0].GueltigBis;
      // The scan starts with the first entry and replaces it only with an entry whose end date is
      // strictly later.
      zertifikatsDetails = zertifikatsInformationen[0];

      for (int i = 1; i < zertifikatsInformationen.Count; i++)
      {
        ZertifikatsDetails aktuellesInfo = zertifikatsInformationen[i];
        // DateTime.Compare returns -1 only when the current best ends before the candidate, so
        // entries with equal end dates keep the earlier one. An entry with no end date is skipped.
        if (!gueltigBis.HasValue || !aktuellesInfo.GueltigBis.HasValue ||
            !DateTime.Compare(gueltigBis.Value, aktuellesInfo.GueltigBis.Value).Equals(-1)) continue;
        gueltigBis = aktuellesInfo.GueltigBis;
        zertifikatsDetails = aktuellesInfo;
      }
      return zertifikatsDetails;
    }

    /// <summary>
    /// Das Löschen eines Zertifikats im Zertifikatsspeicher des Teilnehmers.
    /// Löscht die Schlüsselinformationen des Trustcenters!
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="serienNummerDesZuLoeschendenZertifikats">Die Seriennummer des zu löschenden Zertifikats</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Ergebnis des Löschvorgangs</returns>
    public DeleteCertificateResult LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats, out string err)
    {
      // Flow: open a connector and an administrator for the id, refuse an empty store, and remove
      // every certificate whose serial number matches without regard to case.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return DeleteCertificateResult.UeberschreibenFehlerhaft;
      }
      
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return DeleteCertificateResult.LoeschenFehlerhaft;
      }

      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return DeleteCertificateResult.LoeschenFehlerhaft;
      }

      HealthCertificatesStore zertifikatsspeicher = this.healthAdministrator.CertificatesStore;
      // An empty store is reported as KeineSchluessel with its own message.
      if (zertifikatsspeicher.getCountOfCertificates() == 0)
      {
        this.DisposeHealthModular();
        err = "Der Zertifikatsspeicher ist leer!";
        return DeleteCertificateResult.KeineSchluessel;
      }
      // Null entries are filtered out, and the list is built before any removal, so the loop below
      // runs over this fixed snapshot.
      List<HealthCertificate> zertifikate = zertifikatsspeicher.getCertificatesFor(null).Cast<HealthCertificate>().Where(healthCertificate => healthCertificate != null).ToList();
      // This non-success start value makes the method return KeineSchluessel when no serial number
      // matches; with several matches only the result of the last removal counts.
      EnumHealthConnectorErrors result = EnumHealthConnectorErrors.ERR_IMPORTING_PRIVATE_KEY;
      foreach (HealthCertificate healthCertificate in zertifikate.Where(healthCertificate => string.Compare(healthCertificate.SerialNr, serienNummerDesZuLoeschendenZertifikats, StringComparison.OrdinalIgnoreCase) == 0))
      {
        result = this.healthAdministrator.CertificatesStore.removeCertificate(healthCertificate);
      }
      this.DisposeHealthModular();

      // Any status other than ERR_NO_ERROR, including "no match", maps to KeineSchluessel.
      if (result != EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        return DeleteCertificateResult.KeineSchluessel;
      }
      return DeleteCertificateResult.Erfolgreich;
    }

    /// <summary>
    /// Bestimmt die Bitlänge des öffentlichen Teilnehmerschlüssels.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Index[0] = Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Die Bitlänge des Schlüssels oder 0</returns>
    public int GetKeyBitLength(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
    {
      // Returns the key length of key 0 for the id after importing the private key, or 0 when the
      // directory, the connector, the administrator or the import fails.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return 0;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return 0;
      }

      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return 0;
      }
      if (!this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
      {
        this.DisposeHealthModular();
        return 0;
      }

      // The key is selected without a null check, so it relies on the import just having
      // succeeded.
      int keyBitLength = this.healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0).KeyBitLength;
      this.healthAdministrator.PrivateUserKeys.Dispose();
      this.DisposeHealthModular();
      return keyBitLength;
    }

    /// <summary>
    /// Zertifikatsinformationen der Teilnehmer ermitteln
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Farhlermeldung</param>
    /// <returns>Die Liste oder Null</returns>
    private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
    {
      // An empty nurVonId means no id filter: every certificate in the store is listed.
      return this.LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, string.Empty, out err);
    }

    /// <summary>
    /// Zertifikatsinformationen der Teilnehmer ermitteln
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="nurVonId">Nur Informationen des Teilnehmers mit dieser Id ermitteln, wenn nicht leer</param>
    /// <param name="err">Farhlermeldung</param>
    /// <returns>Die Liste oder Null</returns>
    private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, string nurVonId, out string err)
    {
      // Every failure returns an empty list instead of null, with the reason in err.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return new List<ZertifikatsDetails>();
      }

      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return new List<ZertifikatsDetails>();
      }

      // The filter id is also the id for which the administrator is opened; string.Empty opens it
      // without a specific participant.
      if (!this.InitialisiereHealthModularAdministrator(nurVonId, out err))
      {
        this.DisposeHealthModular();
        return new List<ZertifikatsDetails>();
      }

      HealthCertificatesStore zertifikatsStore = this.healthAdministrator.CertificatesStore;
      // When the store reports no certificates, the method falls back to looking at the store file
      // CertStor/Smile.cst directly.
      if (zertifikatsStore.getCountOfCertificates() == 0)
      {
        this.DisposeHealthModular();
        return this.GetCertificatesFromCertStor(zertifikatsVerzeichnis, nurVonId, out err);
      }

      List<ZertifikatsDetails> liste = new List<ZertifikatsDetails>();
      // Certificates are matched on Alias without regard to case; null entries are always skipped.
      foreach (HealthCertificate healthCertificate in zertifikatsStore.getCertificatesFor(null))
      {
        if (healthCertificate == null || 
          (!nurVonId.IsEmpty() && string.Compare(healthCertificate.Alias, nurVonId, StringComparison.OrdinalIgnoreCase) != 0))
        {
          continue;
        }

        ZertifikatsDetails zertifikatsDetails = this.GetZertifikatsDetails(healthCertificate);
        liste.Add(zertifikatsDetails);
      }

      this.DisposeHealthModular();
      return liste;
    }

    /// <summary>
    /// Copies the certificate fields into ZertifikatsDetails and parses both validity dates from
    /// day-month-year text. A date that DateTime.TryParse cannot read becomes null instead of
    /// throwing.
    /// </summary>
    private ZertifikatsDetails GetZertifikatsDetails(HealthCertificate healthCertificate)
    {
      DateTime datum;
      ZertifikatsDetails zertifikatsDetail = new ZertifikatsDetails
      {
        Ansprechpartner = healthCertificate.Responsible,
        GueltigVon  = DateTime.TryParse(healthCertificate.getNotBefore(EnumHealthDateTimeFormat.DD_MM_YYYY__24h), out datum) ? datum : default(DateTime?), 
        GueltigBis = DateTime.TryParse(healthCertificate.getNotAfter(EnumHealthDateTimeFormat.DD_MM_YYYY__24h), out datum) ? datum : default(DateTime?),                                     
        Id = healthCertificate.Alias,
        Institution = healthCertificate.Company,
        SerienNummer = healthCertificate.SerialNr,                                     
        KeyBitLength = healthCertificate.KeyBitLength
      };

      // Same mapping as in ErmittleSignaturAlgorithmusDesZertifikats, but based on the
      // certificate's own hash algorithm and key length.
      switch (healthCertificate.HashAlg)
      {
        case EnumHealthHashAlg.SHA1:
          zertifikatsDetail.Signaturalgorithmus = SignatureAlgorithm.Sha1_RSA_2048;
          break;
        case EnumHealthHashAlg.SHA256:
          zertifikatsDetail.Signaturalgorithmus = zertifikatsDetail.KeyBitLength == 4096 ? SignatureAlgorithm.Sha256_RSA_4096 : SignatureAlgorithm.Sha256_RSA_2048;
          break;
        default:
          zertifikatsDetail.Signaturalgorithmus = SignatureAlgorithm.Unbekannt;
          break;
      }

      return zertifikatsDetail;
    }

    /// <summary>
    /// Builds &lt;dir&gt;/CertStor/Smile.cst and reads only whether it exists and has content; no
    /// certificate data is parsed from it.
    /// </summary>
    private List<ZertifikatsDetails> GetCertificatesFromCertStor(string zertifikatsVerzeichnis, string nurVonId, out string err)
    {
      string searchFile;
      try
      {
        searchFile = Path.Combine(zertifikatsVerzeichnis, "CertStor");
        searchFile = Path.Combine(searchFile, "Smile.cst");
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex.Message);
        return new List<ZertifikatsDetails>();
      }

      List<ZertifikatsDetails> liste = new List<ZertifikatsDetails>();

      // An err set by the file check wins over any result and empties the list.
      ZertifikatsDetails zertifikatsDetails = CryptasHealth50.GetZertifikatsDetails(searchFile, out err);
      if (!err.IsEmpty())
      {
        return new List<ZertifikatsDetails>();
      }

      // The placeholder entry carries no Id, so with a non-empty nurVonId it is not added and the
      // list comes back empty without an error message.
      if (zertifikatsDetails != null)
      {
        if (nurVonId.IsEmpty() || string.Compare(zertifikatsDetails.Id, nurVonId, StringComparison.OrdinalIgnoreCase) == 0)
        {
          liste.Add(zertifikatsDetails);
        }

        return liste;
      }
      err = "Der Zertifikatsspeicher ist leer!";
      return new List<ZertifikatsDetails>();
    }

    /// <summary>
    /// A missing file and a non-empty file both yield a placeholder entry with KeineDaten; only an
    /// existing zero-length file yields null, which the caller reports as an empty store.
    /// </summary>
    private static ZertifikatsDetails GetZertifikatsDetails(string datei, out string err)
    {
      err = string.Empty;
      ZertifikatsDetails zertifikatsDetails = null;
      if (!File.Exists(datei))
      {
        zertifikatsDetails = new ZertifikatsDetails
        {
          CertificateStatus = CertificateStatus.KeineDaten
        };
      }
      else
      {
        try
        {
          FileInfo fileInfo = new FileInfo(datei);

          // A length of 0 leaves zertifikatsDetails null.
          if (fileInfo.Length > 0)
          {
            zertifikatsDetails = new ZertifikatsDetails
            {
              CertificateStatus = CertificateStatus.KeineDaten
            };
          }
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex.Message);
          return null;
        }
      }
      return zertifikatsDetails;
    }

    /// <summary>
    /// Needs a live connector from the caller, because it only re-creates the administrator. It
    /// returns true even when no certificate matches, leaving id empty; false means the
    /// administrator failed or the store is empty.
    /// </summary>
    private bool SucheSeriennummerImZertifikatsSpeicher(string serienNummer, out string id, out string err)
    {
      id = string.Empty;
      // Creating the administrator disposes any administrator or data processor the caller still
      // held.
      if (!this.InitialisiereHealthModularAdministrator(string.Empty, out err))
      {
        return false;
      }

      if (this.healthAdministrator.CertificatesStore.getCountOfCertificates() == 0)
      {
        err = "Der Zertifikatsspeicher ist leer!";
        return false;
      }

      // The first certificate whose serial number matches without regard to case supplies the
      // Alias.
      foreach (HealthCertificate healthCertificate in this.healthAdministrator.CertificatesStore.getCertificatesFor(null))
      {
        if (healthCertificate != null && string.Compare(healthCertificate.SerialNr, serienNummer, StringComparison.OrdinalIgnoreCase) == 0)
        {
          id = healthCertificate.Alias;
          break;
        }
      }

      return true;
    }

    /// <summary>
    /// Ermittelt den konkreten Zertifikatsstatus des Teilnehmers
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="id">Die Id des Teilnehmers</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Das Ergebnis</returns>
    public CertificateStatus ErmittleZertifikatsStatus(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
    {
      // InitConnector checks the directory and the id, opens the connector, and imports the
      // private key with the plain password.
      if (!this.InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
      {
        // If the import found no .p12 file this gives KeineDaten; other setup failures give
        // Unbekannt.
        return CertificateStatusBeimImportDesPrivatenSchluessels.Equals(CertificateStatus.Unbekannt) ? CertificateStatus.Unbekannt : CertificateStatusBeimImportDesPrivatenSchluessels;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return CertificateStatus.Unbekannt;
      }
      // The status is read before disposal; after it only the local enum value is used.
      EnumHealthPrivateKeyStatus status = this.healthAdministrator.PrivateUserKeys.getPrivateKeyStatusFor(id);
      this.DisposeHealthModular();
      // UNKNOWN maps to KeineDaten, HAS_REPLY to NichtVerfuegbar, HAS_NO_REPLY to WartetAufAntwort
      // and HAS_VALID_KEY to Hinterlegt; any other value falls back to KeineDaten.
      switch (status)
      {
        case EnumHealthPrivateKeyStatus.UNKNOWN:
          return CertificateStatus.KeineDaten;
        case EnumHealthPrivateKeyStatus.HAS_REPLY:
          return CertificateStatus.NichtVerfuegbar;
        case EnumHealthPrivateKeyStatus.HAS_NO_REPLY:
          return CertificateStatus.WartetAufAntwort;
        case EnumHealthPrivateKeyStatus.HAS_VALID_KEY:
          return CertificateStatus.Hinterlegt;
        default:
          return CertificateStatus.KeineDaten;
      }
    }

    /// <summary>
    /// Ermittelt die Seriennummer des Zertifikats mit der angefragen Id
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Die Id des Teilnehmers</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Die gesuchte Seriennummer des Teilnehemrs</returns>
    public string ErmittleSerienNummerDesZertifikats(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, out string err)
    {
      // A null password makes InitConnector skip the private-key import, because only the
      // certificate store is read here.
      if (!this.InitConnector(zertifikatsVerzeichnis, id, protokollierung, null, out err))
      {
        return string.Empty;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return string.Empty;
      }
      string serienNummer = string.Empty;
      // Takes the serial number of the first certificate whose Alias equals the id without regard
      // to case.
      foreach (HealthCertificate healthCertificate in this.healthAdministrator.CertificatesStore.getCertificatesFor(null))
      {
        if (string.Compare(healthCertificate.Alias, id, StringComparison.OrdinalIgnoreCase) == 0)
        {
          serienNummer = healthCertificate.SerialNr;
          break;
        }
      }
      this.DisposeHealthModular();
      if (serienNummer.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Seriennummer des Zertifikats von Id \"{0}\" konnte nicht ermittelt werden!", id);
      }
      return serienNummer;
    }

    /// <summary>
    /// Ermittelt den Hashwert des öffentlichen Schlüssels für den Teilnehmer
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Der berechnete Wert</returns>
    public string ErmittleHashWertDesOeffentlichenSchluessels(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
    {
      // Result path: import the key, select key 0, look up its trust center, and hash the public
      // key with that trust center's algorithm. Any missing piece leaves the hash empty and sets
      // err.
      if (!this.InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
      {
        return string.Empty;
      }
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        this.DisposeHealthModular();
        return string.Empty;
      }
      string hash = string.Empty;
      HealthPrivateUserKey privateUserKey = this.healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);
      if (!string.IsNullOrWhiteSpace(privateUserKey?.TrustCenterName))
      {
        HealthTrustCenter healthTrustCenter = this.healthConnector.getTrustCenters().getTrustCenterByName(privateUserKey.TrustCenterName);
        if (healthTrustCenter != null)
        {
          // A trust center with HashAlg None produces no hash.
          EnumHealthHashAlg enumHealthHashAlg = healthTrustCenter.HashAlg;
          if (enumHealthHashAlg != EnumHealthHashAlg.None)
          {
            hash = privateUserKey.getPublicKeyHash(enumHealthHashAlg, false);
          }
        }
      }
      this.DisposeHealthModular();
      if (hash.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Hashwert des Zertifikats von Id \"{0}\" konnte nicht ermittelt werden!", id);
      }
      return hash;
    }

    /// <summary>
    /// Feststellen des Empfängers einer verschlüsseliten Datei
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="serienNummerdesZertifikats">Die angefragte Serienummer</param>
    /// <param name="verschluesselteDatei">Die verschlüsselte Datei</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="erwarteteEmpfaengerId">Die Id des erwarteten Empfängers. Ist nicht empfaenger leer, so wird diese als validationskriterium verwendet.</param>
    /// <param name="err">err = "" oder Fehlermeldung</param>
    /// <returns>"" oder senderId</returns>
    public string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string serienNummerdesZertifikats, string verschluesselteDatei, ICryptProtokollierung protokollierung,
        string erwarteteEmpfaengerId, out string err)
    {
      // Reads up to 32767 bytes of the file, checks that the data is encrypted, and walks its
      // recipient entries looking for the given serial number. An id is returned only if the store
      // maps that serial number to the expected id.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return string.Empty;
      }
      if (!File.Exists(verschluesselteDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", verschluesselteDatei);
        return string.Empty;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return string.Empty;
      }

      try
      {
        using (FileStream fileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          // FileToBuffer reads at most 32767 bytes in one Read call, so only the start of a larger
          // file reaches the analyzer.
          if (!this.FileToBuffer(fileStream, out byte[] buffer, out err))
          {
            err += string.Format(DakotaConstant.FormatProvider, "Der Empfänger der Datei \"{0}\" kann nicht ermittelt werden! {1}", verschluesselteDatei, err);
            this.DisposeHealthModular();
            return string.Empty;
          }
          // GetAnalyzerInfo already disposes the library objects on failure; the second dispose
          // call here finds null fields and only deletes healthAdmin.prot again.
          if (!this.GetAnalyzerInfo(buffer, out HealthAnalyzerInfo analyzerInfo, out err))
          {
            err = string.Format(DakotaConstant.FormatProvider, "Der Empfänger der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! {1}", verschluesselteDatei, err);
            this.DisposeHealthModular();
            return string.Empty;
          }
          // Must run before DisposeHealthModular, because the store lookup inside GetIdFromFile
          // needs the open connector.
          string empfaengerId = this.GetIdFromFile(analyzerInfo, serienNummerdesZertifikats, erwarteteEmpfaengerId, out err);
          this.DisposeHealthModular();
          if (!string.IsNullOrEmpty(err))
          {
            return string.Empty;
          }
          if (!empfaengerId.IsEmpty())
          {
            return empfaengerId;
          }
          err = string.Format(DakotaConstant.FormatProvider, "Der Empfänger der Datei \"{0}\" kann nicht ermittelt werden, da er nicht im Zertifikatsspeicher eingetragen ist!", verschluesselteDatei);
          return string.Empty;
        }
      }
      catch (Exception ex)
      {
        this.DisposeHealthModular();
        err = string.Format(DakotaConstant.FormatProvider, "Der Empfänger der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}", verschluesselteDatei, ex.Message);
        return string.Empty;
      }
    }

    /// <summary>
    /// Each recipient entry is split at ':' and its second part is taken as the serial number. A
    /// match must also be found in the store and its Alias must equal erwarteteEmpfaengerId without
    /// regard to case; otherwise the walk continues.
    /// </summary>
    private string GetIdFromFile(HealthAnalyzerInfo analyzerInfo, string serienNummerdesZertifikats, string erwarteteEmpfaengerId, out string err)
    {
      err = string.Empty;
      string recipientInfoWithSerial = analyzerInfo.getFirstRecipientInfo();
      while (!recipientInfoWithSerial.IsEmpty())
      {
        // Empty parts are dropped, so "x:0A1B" gives ["x","0A1B"], while "x:" gives a single part
        // and the entry is skipped.
        string[] splitInfo = recipientInfoWithSerial.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if ((splitInfo.Length <= 1) || (string.Compare(splitInfo[1], serienNummerdesZertifikats, StringComparison.OrdinalIgnoreCase) != 0))
        {
          recipientInfoWithSerial = analyzerInfo.getNextRecipientInfo();
          continue;
        }
        // A store failure ends the walk at once with err set; a serial number that is simply not
        // in the store yields an empty id and the walk continues.
        if (!this.SucheSeriennummerImZertifikatsSpeicher(splitInfo[1], out string empfaengerId, out err))
        {
          return string.Empty;
        }
        // With an empty erwarteteEmpfaengerId, a non-empty store id never compares equal, so the
        // entry is skipped.
        if (empfaengerId.IsEmpty() || (string.Compare(empfaengerId, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase) != 0))
        {
          recipientInfoWithSerial = analyzerInfo.getNextRecipientInfo();
          continue;
        }
        return empfaengerId;
      }
      return string.Empty;
    }

    /// <summary>
    /// Runs the analyzer on the byte buffer and accepts only encrypted content. An exception, a
    /// null result or unencrypted data disposes the library objects and returns false with a
    /// message.
    /// </summary>
    private bool GetAnalyzerInfo(byte[] buffer, out HealthAnalyzerInfo analyzerInfo, out string err)
    {
      err = string.Empty;
      analyzerInfo = null;
      HealthAnalyzer healthAnalyzer = new HealthAnalyzer();
      try
      {
        analyzerInfo = healthAnalyzer.analyze(buffer);
      }
      catch (Exception ex)
      {
        err = ex.Message;
        this.DisposeHealthModular();
        return false;
      }
      if (analyzerInfo == null)
      {
        err = "Die Datei kann nicht analysiert werden !";
        this.DisposeHealthModular();
        return false;
      }
      if (!analyzerInfo.isEncrypted())
      {
        err = "Die Datei ist nicht verschlüsselt !";
        this.DisposeHealthModular();
        return false;
      }
      return true;
    }

    /// <summary>
    /// Die Seriennummer des Zertifikats aus der Datei entschlüsseln.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="verschluesselteDatei">verschluesselte Datei</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="err">Die Fehllermeldung</param>
    /// <returns>Die Seriennummer des Empfängerzertifikats</returns>
    public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err)
    {
      // An empty expected id turns off the store lookup, so the serial number of the first
      // well-formed recipient entry is returned.
      return this.ErmittleSerienNummerDerVerschluesseltenDatei(zertifikatsVerzeichnis, verschluesselteDatei, protokollierung, string.Empty/* kein validation*/, out err);
    }

    /// <summary>
    /// Die Seriennummer des Zertifikats aus der Datei entschlüsseln.
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="verschluesselteDatei">verschluesselte Datei</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="erwarteteEmpfaengerId">Die Id des erwarteten Empfängers. Ist diese Parameter nicht leer, wird diese als validationskriterium verwendet.</param>
    /// <param name="err">Die Fehllermeldung</param>
    /// <returns>Die Seriennummer des Empfängerzertifikats</returns>
    public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung,
        string erwarteteEmpfaengerId, out string err)
    {
      // Same file reading and analysis as ErmittleEmpfaengerDerVerschluesseltenDatei, but the
      // result is a serial number taken from the file instead of an id taken from the store.
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return string.Empty;
      }
      if (!File.Exists(verschluesselteDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", verschluesselteDatei);
        return string.Empty;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return string.Empty;
      }

      try
      {
        using (FileStream fileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          if (!this.FileToBuffer(fileStream, out byte[] buffer, out err))
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Seriennummer des Empfängerzertifikats der Datei \"{0}\" kann nicht ermittelt werden! {1}",
                verschluesselteDatei, err);
            return string.Empty;
          }
          if (!this.GetAnalyzerInfo(buffer, out HealthAnalyzerInfo analyzerInfo, out err))
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Seriennummer des Empfängerzertifikats der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! {1}",
                verschluesselteDatei, err);
            this.DisposeHealthModular();
            return string.Empty;
          }
          // Also needs the open connector when an expected id is given, so disposal follows it.
          string serienNummer = this.GetSerialNumberFromFile(analyzerInfo, erwarteteEmpfaengerId, out err);
          this.DisposeHealthModular();
          if (!string.IsNullOrEmpty(err))
          {
            return string.Empty;
          }
          if (!serienNummer.IsEmpty())
          {
            return serienNummer;
          }
          err = string.Format(DakotaConstant.FormatProvider, "Die Seriennummer des Empfängerzertifikats der Datei \"{0}\" kann nicht ermittelt werden, da sie nicht im Zertifikatsspeicher eingetragen ist!", verschluesselteDatei);
          return string.Empty;
        }
      }
      catch (Exception ex)
      {
        this.DisposeHealthModular();
        err = string.Format(DakotaConstant.FormatProvider, "Die Seriennummer des Empfängerzertifikats der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}", 
            verschluesselteDatei, ex.Message);
        return string.Empty;
      }
    }

    /// <summary>
    /// Without an expected id, the first entry with at least two ':' parts wins. With an expected
    /// id, an entry wins only if its serial number maps to that Alias in the store.
    /// </summary>
    private string GetSerialNumberFromFile(HealthAnalyzerInfo analyzerInfo, string erwarteteEmpfaengerId, out string err)
    {
      err = string.Empty;
      string recipientInfoWithSerial = analyzerInfo.getFirstRecipientInfo();
      while (!recipientInfoWithSerial.IsEmpty())
      {
        string[] splitInfo = recipientInfoWithSerial.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (splitInfo.Length <= 1)
        {
          recipientInfoWithSerial = analyzerInfo.getNextRecipientInfo();
          continue;
        }
        // The store lookup runs only when the caller gave an expected recipient id.
        if (!erwarteteEmpfaengerId.IsEmpty())
        {
          if (!this.SucheSeriennummerImZertifikatsSpeicher(splitInfo[1], out string empfaengerId, out err))
          {
            return string.Empty;
          }
          if (empfaengerId.IsEmpty() || (string.Compare(empfaengerId, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase) != 0))
          {
            recipientInfoWithSerial = analyzerInfo.getNextRecipientInfo();
            continue;
          }
        }
        return splitInfo[1];
      }
      return string.Empty;
    }

    /// <summary>
    /// Verschlüsselt eine Datei mit Hilfe des PKCS#7 Algorhytmus
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="verfahrensPraefix">Verfahrensprefix</param>
    /// <param name="quellDatei">Die zu verschlüsselnde Datei</param>
    /// <param name="zielDatei">Die Zieldatei</param>
    /// <param name="empfaenger">Die Serienummer des Empfängers</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="dataId">Die Guid (Lfd)</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>True=ok</returns>
    public EncryptionResult VerschluesseleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix,
        string quellDatei, string zielDatei, string empfaenger, ICryptProtokollierung protokollierung, string dataId, out string err)
    {
      // Overall order: check the inputs and paths, check the recipient certificate and open the
      // library (InitializeEncrypt), rename the source to a standard name, encrypt, map the
      // result, then put the result files in place (ValidEncryptedFile).
      if (!CryptasHealth50.VoraussetzungenFuerVerschluesselnErfuellt(zertifikatsVerzeichnis, id, kennwort, verfahrensPraefix, quellDatei, zielDatei, empfaenger,
          out string quellVerzeichnis, out string zielVerzeichnis, out bool zielVerzeichnisIstTemporaer, out err))
      {
        return EncryptionResult.Parameterfehler;
      }

      // Also creates the backup of the source file that every later cleanup restores from.
      EncryptionResult result = this.InitializeEncrypt(id, kennwort, zertifikatsVerzeichnis, quellDatei, protokollierung, 
        empfaenger, zielVerzeichnis, zielVerzeichnisIstTemporaer, out err);

      if (result != EncryptionResult.Ok)
      {
        return result;
      }

      // The library encrypts the renamed file, so the source must keep that standard name until
      // ValidEncryptedFile deletes it.
      if (!CryptasHealth50.BenenneQuelldateiInStandardDateinamenUm(quellDatei, quellVerzeichnis, out string standardDateiPfad, out string standardDateiName, out err))
      {
        this.DisposeHealthModular();
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      HealthProcessingInfo encryptResult;
      try
      {
        // An empty dataId is replaced by a new GUID from Helper.GetGuid; the sender is id and the
        // recipient is empfaenger.
        encryptResult = this.healthDataProcessor.encryptFile(id, empfaenger, dataId.IsEmpty() ? Helper.GetGuid() : dataId, standardDateiPfad, zielDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verschlüsseln mit {0} ist nicht möglich! {1}", CryptasHealth50.SchnittstellenName, ex.Message);
        this.VerschluesselnCleanup(quellDatei, string.Empty, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // The result is mapped before DisposeHealthModular, because the default branch asks the
      // connector for the error text.
      EncryptionResult verschluesselungsErgebnis = this.GetVerschluesselungsErgebnis(quellDatei, encryptResult, out err);
      this.DisposeHealthModular();

      if (verschluesselungsErgebnis != EncryptionResult.Ok)
      {
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return verschluesselungsErgebnis;
      }

      // Returns Ok only after all the file moves succeeded; each failed move runs the cleanup.
      return this.ValidEncryptedFile(quellDatei, zielDatei, standardDateiPfad, standardDateiName, zielVerzeichnis, zielVerzeichnisIstTemporaer, out err);
    }

    /// <summary>
    /// After the standard-named source is deleted, the .AUF produced in the target directory is
    /// moved onto &lt;zielDatei&gt;.AUF and then deleted. The source's own companion .AUF, renamed
    /// earlier, is then moved to &lt;zielDatei&gt;.AUF, and a temporary target directory is
    /// removed.
    /// </summary>
    private EncryptionResult ValidEncryptedFile(string quellDatei, string zielDatei, string standardDateiPfad, string standardDateiName, string zielVerzeichnis, bool zielVerzeichnisIstTemporaer, out string err)
    {
      if (!Helper.LoescheDatei(standardDateiPfad, out err))
      {
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Moves <zielVerzeichnis>/<standardName>.AUF to <zielDatei>.AUF with true passed to
      // VerschiebeDatei.
      if (!this.cryptHelper.VerschiebeDatei(Path.Combine(zielVerzeichnis, standardDateiName + ".AUF"), zielDatei + ".AUF", true, out err))
      {
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Removes the .AUF just moved, so the next move can place the source's companion file under
      // the same name.
      if (!Helper.LoescheDatei(zielDatei + ".AUF", out err))
      {
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // The source's companion was renamed to <standardDateiPfad>.AUF by
      // BenenneQuelldateiInStandardDateinamenUm.
      if (!this.cryptHelper.VerschiebeDatei(standardDateiPfad + ".AUF", zielDatei + ".AUF", true, out err))
      {
        this.VerschluesselnCleanup(quellDatei, standardDateiPfad, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Only a directory that SetDestinationPath created as temporary is deleted; a real target
      // directory is kept.
      if (!zielVerzeichnis.IsEmpty() && zielVerzeichnisIstTemporaer && Directory.Exists(zielVerzeichnis))
      {
        Helper.DeleteDirectory(zielVerzeichnis, true, out string _);
      }

      return EncryptionResult.Ok;
    }

    /// <summary>
    /// Returns an empty path unless the target directory is temporary, so the cleanup can never
    /// delete a caller's real target directory.
    /// </summary>
    private string GetZielVerzeichnis(bool zielVerzeichnisIstTemporaer, string zielVerzeichnis)
    {
      return !zielVerzeichnisIstTemporaer ? string.Empty : zielVerzeichnis;
    }

    /// <summary>
    /// Checks the recipient first: err from the lookup means Fehler, while no certificate or no
    /// certificate still valid now means EmpfaengerMitFalschemZertifikat. Then it backs up the
    /// source, checks the sender's algorithm, imports the sender key and opens the data processor.
    /// </summary>
    private EncryptionResult InitializeEncrypt(string id, VerschlWort kennwort, string zertifikatsVerzeichnis, string quellDatei, ICryptProtokollierung protokollierung, 
      string empfaenger, string zielVerzeichnis, bool zielVerzeichnisIstTemporaer, out string err)
    {
      err = string.Empty;
      string quellDateiName;
      try
      {
        quellDateiName = Path.GetFileName(quellDatei);
      }
      catch
      {
        quellDateiName = quellDatei;
      }
      // The recipient is passed as the alias filter, so only certificates of that recipient are
      // read.
      List<ZertifikatsDetails> zertifikatsInformationen = this.LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, empfaenger, out err);
      if (!err.IsEmpty())
      {
        return EncryptionResult.Fehler;
      }
      if (zertifikatsInformationen.Count < 1)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden, da der Empfänger \"{1}\" über kein Zertifikat verfügt!", quellDateiName, empfaenger);
        return EncryptionResult.EmpfaengerMitFalschemZertifikat;
      }
      // A certificate counts as valid when GueltigBis is set and not earlier than DateTime.Now;
      // one such certificate is enough.
      if (!zertifikatsInformationen.Any(zertifikat => zertifikat.GueltigBis != null && zertifikat.GueltigBis >= DateTime.Now))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden, da der Empfänger \"{1}\" über kein gültiges Zertifikat verfügt!", quellDateiName, empfaenger);
        return EncryptionResult.EmpfaengerMitFalschemZertifikat;
      }
      // Later failures restore from this backup; the cleanup in the recipient checks above is not
      // needed, because nothing has been changed yet.
      if (!this.cryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
      {
        this.VerschluesselnCleanup(quellDatei, string.Empty, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Opens and closes its own connector; the sender key must yield one of the three known
      // algorithms.
      SignatureAlgorithm signatureAlgorithm = this.ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);
      if ((signatureAlgorithm != SignatureAlgorithm.Sha1_RSA_2048 && signatureAlgorithm != SignatureAlgorithm.Sha256_RSA_2048 && signatureAlgorithm != SignatureAlgorithm.Sha256_RSA_4096) || !err.IsEmpty())
      {
        this.VerschluesselnCleanup(quellDatei, string.Empty, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Imports the sender's private key with the plain password before the data processor is
      // requested.
      if (!this.InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
      {
        this.VerschluesselnCleanup(quellDatei, string.Empty, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      // Opening the data processor disposes the administrator left over from the key import.
      if (!this.InitialisiereHealthModularDataProcessor(id, out err))
      {
        this.DisposeHealthModular();
        this.VerschluesselnCleanup(quellDatei, string.Empty, this.GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out string cleanupErr);
        return EncryptionResult.Fehler;
      }

      return EncryptionResult.Ok;
    }

    /// <summary>
    /// Checks in order: certificate directory, id, non-empty password, known prefix, a writable
    /// source and source .AUF, a valid target path and a non-empty recipient. It then works out the
    /// source and target directories.
    /// </summary>
    private static bool VoraussetzungenFuerVerschluesselnErfuellt(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
        ProcedurePrefix verfahrensPraefix, string quellDatei, string zielDatei, string empfaenger, out string quellVerzeichnis, out string zielVerzeichnis,
        out bool zielVerzeichnisIstTemporaer, out string err)
    {
      quellVerzeichnis = string.Empty;
      zielVerzeichnis = string.Empty;
      zielVerzeichnisIstTemporaer = false;
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return false;
      }
      if (!CryptasHealth50.IsIdValid(id, out err))
      {
        return false;
      }
      if (kennwort.Unverschluesselt.IsEmpty())
      {
        err = "Das Kennwort wurde nicht angegeben!";
        return false;
      }
      if (verfahrensPraefix == ProcedurePrefix.Unbekannt)
      {
        err = "Das Präfix des Verfahrens wurde nicht angegeben!";
        return false;
      }
      if (!CryptasHealth50.IsSourceFileValid(quellDatei, out err))
      {
        return false;
      }
      if (zielDatei.IsEmpty())
      {
        err = "Die Zieldatei wurde nicht angegeben!";
        return false;
      }
      if (!Helper.PathValid(zielDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Zieldatei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielDatei);
        return false;
      }
      if (empfaenger.IsEmpty())
      {
        err = "Der Empfänger wurde nicht angegeben!";
        return false;
      }
      // May switch the target directory to a new temporary one and creates it if missing, so this
      // check has a side effect on disk.
      if (!CryptasHealth50.SetDestinationPath(quellDatei, zielDatei, out quellVerzeichnis, out zielVerzeichnis, out zielVerzeichnisIstTemporaer, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// If source and target share the directory and the file name (case-insensitive),
    /// zielVerzeichnis becomes a random subdirectory of the temp path and is flagged temporary. In
    /// every case the resulting directory is created if it does not exist.
    /// </summary>
    private static bool SetDestinationPath(string quellDatei, string zielDatei, out string quellVerzeichnis, out string zielVerzeichnis, out bool zielVerzeichnisIstTemporaer, out string err)
    {
      zielVerzeichnis = string.Empty;
      zielVerzeichnisIstTemporaer = false;

      if (!Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
      {
        return false;
      }

      try
      {
        zielVerzeichnis = Path.GetDirectoryName(zielDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden! {1}", zielDatei, ex.Message);
        return false;
      }
      if (zielVerzeichnis.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden!", zielDatei);
        return false;
      }
      // VerzeichnisPfadeIdentisch may return true together with an error text; that case is
      // treated as a failure.
      if (Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
      {
        if (!err.IsEmpty())
        {
          return false;
        }

        // Example: C:\a\x.dat to C:\a\X.DAT counts as the same file, and only then is a temporary
        // directory used; different names in the same directory keep that directory.
        if (string.Compare(Path.GetFileName(quellDatei), Path.GetFileName(zielDatei), StringComparison.OrdinalIgnoreCase) == 0)
        {
          try
          {
            zielVerzeichnis = Path.Combine(Helper.GetTempPathDir(), Helper.GetRandomTempFileName());
            zielVerzeichnisIstTemporaer = true;
          }
          catch (Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex.Message);
            return false;
          }
        }
      }
      // Creates whichever directory was chosen, the real one or the temporary one.
      if (!Directory.Exists(zielVerzeichnis) && !Helper.CreateDirectory(zielVerzeichnis, out err))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// The source file must exist and be writable, and an existing &lt;source&gt;.AUF companion
    /// must be writable too, because both are renamed and later deleted.
    /// </summary>
    private static bool IsSourceFileValid(string quellDatei, out string err)
    {
      err = string.Empty;
      if (!File.Exists(quellDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", quellDatei);
        return false;
      }

      try
      {
        FileInfo fileInfo = new FileInfo(quellDatei);
        if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz der Datei \"{0}\" muss entfernt werden!", quellDatei);
          return false;
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex.Message);
        return false;
      }
      // The companion file is optional; it is only checked when it exists.
      if (File.Exists(quellDatei + ".AUF"))
      {
        try
        {
          FileInfo fileInfo = new FileInfo(quellDatei + ".AUF");
          if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz der Datei \"{0}\" muss entfernt werden!", quellDatei + ".AUF");
            return false;
          }
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei + ".AUF", ex.Message);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Renames the source into the same directory under the first free name from XXXX0001 to
    /// XXXX0999, and renames a &lt;source&gt;.AUF companion to match.
    /// </summary>
    private static bool BenenneQuelldateiInStandardDateinamenUm(string quellDatei, string quellVerzeichnis, out string standardDateiPfad, out string standardDateiName, out string err)
    {
      err = string.Empty;
      int containerCounter = 0;
      // Counter 1 gives "XXXX0001". If that file exists the loop tries "XXXX0002", and so on. When
      // the counter reaches 1000 the method gives up with an error instead of testing that name.
      do
      {
        containerCounter++;
        standardDateiName = string.Format(DakotaConstant.FormatProvider, "XXXX0{0:000}", containerCounter);
        standardDateiPfad = Path.Combine(quellVerzeichnis, standardDateiName);
        if (containerCounter <= 999)
        {
          continue;
        }
        err = "Der standardisierte Dateinamen kann nicht ermittelt werden!";
        return false;
      }
      while (File.Exists(standardDateiPfad));

      try
      {
        File.Move(quellDatei, standardDateiPfad);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", quellDatei, standardDateiPfad, ex.Message);
        return false;
      }
      // If the companion rename fails, the main file already has the standard name; the caller's
      // cleanup deletes it, and the backup supplies the original source again.
      if (File.Exists(quellDatei + ".AUF"))
      {
        try
        {
          File.Move(quellDatei + ".AUF", standardDateiPfad + ".AUF");
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", quellDatei + ".AUF", standardDateiPfad + ".AUF", ex.Message);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Maps the library status to EncryptionResult. Unknown recipient and missing recipient
    /// certificate become EmpfaengerMitFalschemZertifikat, so callers can tell recipient problems
    /// from other failures, which all become Fehler.
    /// </summary>
    private EncryptionResult GetVerschluesselungsErgebnis(string datei, HealthProcessingInfo ergebnis, out string err)
    {
      err = string.Empty;
      string dateiNameOhnePfad;
      try
      {
        dateiNameOhnePfad = Path.GetFileName(datei);
      }
      catch 
      {
        dateiNameOhnePfad = datei;
      }
      EnumHealthConnectorErrors enumHealthConnectorErrors;
      try
      {
        enumHealthConnectorErrors = ergebnis.getResult();
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1} ", dateiNameOhnePfad, ex.Message);
        return EncryptionResult.Fehler;
      }

      // Handled before the switch, so the switch only sees error codes.
      if (enumHealthConnectorErrors == EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        return EncryptionResult.Ok;
      }
      // Each named code gets a fixed message with the code; any other code falls back to the
      // library's own error text.
      switch (enumHealthConnectorErrors)
      {
        case EnumHealthConnectorErrors.ERR_EN_DECRYPTING_FILE:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1})!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return EncryptionResult.Fehler;
        case EnumHealthConnectorErrors.ERR_EN_UNKNOWN_RECIPENT:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da der Empfänger unbekannt ist!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return EncryptionResult.EmpfaengerMitFalschemZertifikat;
        case EnumHealthConnectorErrors.ERR_EN_UNKNOWN_SENDER:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da der Absender unbekannt ist!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return EncryptionResult.Fehler;
        case EnumHealthConnectorErrors.ERR_EN_NO_RECIPENT_CERTIFICATE:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Empfänger kein gültiges Zertifikat gefunden wurde!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return EncryptionResult.EmpfaengerMitFalschemZertifikat;
        case EnumHealthConnectorErrors.ERR_EN_NO_SENDER_CERTIFICATE:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Absender kein gültiges Zertifikat gefunden wurde!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return EncryptionResult.Fehler;
        default:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1} ", dateiNameOhnePfad, this.healthConnector.getErrorText(enumHealthConnectorErrors));
          return EncryptionResult.Fehler;
      }
    }

    /// <summary>
    /// Restores the source from its backup first. If that fails, the combined message is returned
    /// and nothing else is touched, so the standard-named file and the temp directory may remain.
    /// </summary>
    private void VerschluesselnCleanup(string quellDatei, string standardDatei, string zielVerzeichnis, string err, out string cleanUpErr)
    {
      // cleanUpErr receives the helper's message; on failure it is prefixed with the original
      // error.
      if (!this.cryptHelper.SicherungsKopieWiederherstellen(quellDatei, out cleanUpErr))
      {
        cleanUpErr = err + " " + cleanUpErr;
        return;
      }
      this.cryptHelper.LoescheSicherungsKopie(quellDatei, out _);
      // Deleting the standard-named copy is safe at this point, because the restored backup holds
      // the original source again.
      if (!standardDatei.IsEmpty() && File.Exists(standardDatei))
      {
        try
        {
          File.Delete(standardDatei);
        }
        catch
        {
          //Nicht weiter betrachten
        }
      }
      if (!standardDatei.IsEmpty() && File.Exists(standardDatei + ".AUF"))
      {
        try
        {
          File.Delete(standardDatei + ".AUF");
        }
        catch
        {
          //Nicht weiter betrachten
        }
      }
      // zielVerzeichnis is non-empty only for temporary directories, as GetZielVerzeichnis
      // provides it.
      if (!zielVerzeichnis.IsEmpty() && Directory.Exists(zielVerzeichnis))
      {
        Helper.DeleteDirectory(zielVerzeichnis, true, out _);
      }
      // On a successful cleanup cleanUpErr simply repeats the original error.
      cleanUpErr = err;
    }

    //
    // Zusammenfassung:
    //     always PKCS7
    public string VerschluesselungsVerfahrenFuereXtra
    {
      get
      {
        // Fixed text independent of instance state.
        return "PKCS7";
      }
    }

    /// <summary>
    /// Zu verwendender Wert des Signaturalgorithmus
    /// = 03.
    /// </summary>
    public string ElektronischeUnterschrift
    {
      get
      {
        // Fixed code value independent of instance state.
        return "03";
      }
    }

    /// <summary>
    /// Zu verwendender Wert der Verschlüsselungsart
    /// = 03.
    /// </summary>
    public string Verschluesselungsart
    {
      get
      {
        return "03";
      }
    }

    /// <summary>
    /// Zu verwendender Wert des Verschlüsselungsverfahrens
    /// 1 = ALT
    /// 2 = PKCS7.
    /// </summary>
    public EncryptionType VerschluesselungsVerfahren
    {
      get
      {
        return EncryptionType.Pkcs7;
      }
    }

    /// <summary>
    /// True, wenn das Vertrauenswürdigkeis des Herausgeberzerfifikats in Liste der
    /// zurzeit als vertrauenswüriog-geführten Herausgeberzertifikate
    /// Prüfung ist nur dann wirksam wenn prüfeZertifikat auch auf true gesetzt ist.
    /// </summary>
    public bool ValidateCertificateIssuer { get; set; }

    /// <summary>
    /// Erstellen der Instanz.
    /// </summary>
    public CryptasHealth50()
    {
      // The shared helper receives the property's value at construction time, which for a new
      // instance is the default false; setting the property later affects only the CryptHelper
      // objects created in the backup steps.
      this.cryptHelper = new CryptHelper(this.ValidateCertificateIssuer);
    }

    /// <summary>
    /// Destruktor des Objekts
    /// </summary>
    ~CryptasHealth50()
    {
      // Dispose(false) releases nothing, so library objects are freed only through an explicit
      // Dispose call.
      this.Dispose(false);
    }

    /// <summary>
    /// Releases the administrator and the data processor before the connector they came from, nulls
    /// each field, and deletes healthAdmin.prot in the last certificate directory. Calling it again
    /// is harmless, because the null checks skip objects already released.
    /// </summary>
    private void DisposeHealthModular()
    {
      this.healthAdministrator?.Dispose();
      this.healthAdministrator = null;
      this.healthDataProcessor?.Dispose();
      this.healthDataProcessor = null;
      this.healthConnector?.Dispose();
      this.healthConnector = null;
      // certificatePath is set by each connector initialisation; before the first one no protocol
      // file is deleted.
      if (!this.certificatePath.IsEmpty())
      {
        Helper.LoescheDatei(Path.Combine(this.certificatePath, "healthAdmin.prot"));
      }
    }

    /// <summary>
    /// Every call replaces all three library objects and starts with a new protocol file: log
    /// redirection, removal of healthAdmin.prot, then a new connector on the directory.
    /// </summary>
    private bool InitialisiereHealthModularConnector(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
    {
      this.certificatePath = zertifikatsVerzeichnis;
      // Disposal runs child objects first, connector last, so nothing uses a connector that is
      // already released.
      this.healthAdministrator?.Dispose();
      this.healthAdministrator = null;
      this.healthDataProcessor?.Dispose();
      this.healthDataProcessor = null;
      this.healthConnector?.Dispose();
      this.healthConnector = null;
      CryptasHealth50.SetzeLoggingAngaben(protokollierung);
      // Removed before the connector is created, so the protocol file of an earlier call does not
      // carry over.
      Helper.LoescheDatei(Path.Combine(zertifikatsVerzeichnis, "healthAdmin.prot"));
      err = string.Empty;
      try
      {
        this.healthConnector = new HealthModularConnector(zertifikatsVerzeichnis);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der fideAS-Health-Konnektor kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Redirects the library log to the file named by protokollierung, split into directory and
    /// file name. A null logger or a blank name leaves the log untouched, and errors are ignored.
    /// </summary>
    private static void SetzeLoggingAngaben(ICryptProtokollierung protokollierung)
    {
      if (string.IsNullOrWhiteSpace(protokollierung?.CryptLogFileName()))
      {
        return;
      }
      try
      {
        HealthLogConfigurator healthLogConfigurator = new HealthLogConfigurator();
        healthLogConfigurator.redirectLogFile(Path.GetDirectoryName(protokollierung.CryptLogFileName()), Path.GetFileName(protokollierung.CryptLogFileName()));
        healthLogConfigurator.Dispose();
      }
      catch
      {
        // nicht behandeln
      }
    }

    /// <summary>
    /// Requires an open connector and replaces any administrator or data processor. It fails with a
    /// message if the connector is missing, returns null or throws.
    /// </summary>
    private bool InitialisiereHealthModularAdministrator(string id, out string err)
    {
      this.healthAdministrator?.Dispose();
      this.healthAdministrator = null;
      this.healthDataProcessor?.Dispose();
      this.healthDataProcessor = null;
      err = string.Empty;
      if (this.healthConnector == null)
      {
        err = "Der fideAS-Health-Administrator kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
        return false;
      }
      try
      {
        // Ids may be empty here; the store lookups pass string.Empty to open the administrator
        // without a participant.
        this.healthAdministrator = this.healthConnector.getAdministrator(id, true);
        if (this.healthAdministrator == null)
        {
          err = "Der fideAS-Health-Administrator kann nicht initialisiert werden!";
          return false;
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der fideAS-Health-Administrator kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Mirrors the administrator setup but yields the processor used by encryptFile and
    /// decryptFile; the administrator is disposed as well, so only the processor stays open.
    /// </summary>
    private bool InitialisiereHealthModularDataProcessor(string id, out string err)
    {
      this.healthAdministrator?.Dispose();
      this.healthAdministrator = null;
      this.healthDataProcessor?.Dispose();
      this.healthDataProcessor = null;
      err = string.Empty;
      if (this.healthConnector == null)
      {
        err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
        return false;
      }
      try
      {
        // The processor is bound to the id, which is the sender for encryption and the recipient
        // for decryption.
        this.healthDataProcessor = this.healthConnector.getDataProcessor(id);
        if (this.healthDataProcessor == null)
        {
          err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden!";
          return false;
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der fideAS-Health-DataProcessor kann nicht initialisiert werden! {0} ({1})", ex.Message, ex.Source);
        return false;
      }
      return true;
    }

    /// <summary>
    /// An existing UserKeys/&lt;id&gt;.pwd counts as "already imported" and returns true without
    /// touching the key. Otherwise the .p12 is moved aside to .tmp, imported from that copy, and
    /// restored if the import fails.
    /// </summary>
    private bool ImportierePrivatenSchluesselUndErzeugeKennwortdatei(string zertifikatsVerzeichnis, string id, string kennwort, out string err)
    {
      this.CertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.Unbekannt;
      if (!this.InitialisiereHealthModularAdministrator(id, out err))
      {
        return false;
      }
      string pwdFile = Path.Combine(zertifikatsVerzeichnis, "UserKeys");
      pwdFile = Path.Combine(pwdFile, string.Format(DakotaConstant.FormatProvider, "{0}.pwd", id));
      // This early return skips the import, so PrivateKeyStatus keeps the value of an earlier
      // call.
      if (File.Exists(pwdFile))
      {
        return true;
      }
      // Fails with CertificateStatus KeineDaten when UserKeys/<id>.p12 does not exist.
      if (!this.InitializePrivateKeyFile(id, pwdFile, zertifikatsVerzeichnis, out string privaterSchluessel, out string kopiePrivaterSchluessel, out err))
      {
        return false;
      }
      // Preset to a failure code, so that success can only come from an actual ERR_NO_ERROR
      // returned by importUserKey.
      this.PrivateKeyStatus = EnumHealthConnectorErrors.ERR_NO_PRIVATE_KEY_EXIST;
      if (!this.ImportPrivateKey(id, kennwort, privaterSchluessel, kopiePrivaterSchluessel, out err))
      {
        return false;
      }
      // ImportPrivateKey returns false only when the buffer cannot be built; every other outcome
      // is decided here from the status of the import.
      return this.PrivateKeyStatus == EnumHealthConnectorErrors.ERR_NO_ERROR;
    }

    /// <summary>
    /// Deletes the password file, then copies &lt;id&gt;.p12 to &lt;id&gt;.p12.tmp and deletes the
    /// original. If that delete fails, the .tmp copy is removed again, so the .p12 stays in place.
    /// </summary>
    private bool InitializePrivateKeyFile(string id, string kennwortDatei, string zertifikatsVerzeichnis, out string privaterSchluessel, out string kopiePrivaterSchluessel, out string err)
    {
      err = string.Empty;
      kopiePrivaterSchluessel = string.Empty;
      privaterSchluessel = string.Empty;
      try
      {
        File.Delete(kennwortDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden!{1}", kennwortDatei, ex.Message);
        return false;
      }
      // For id "12345678" this is <dir>/UserKeys/12345678.p12, and the working copy is
      // <dir>/UserKeys/12345678.p12.tmp.
      privaterSchluessel = Path.Combine(zertifikatsVerzeichnis, "UserKeys");
      privaterSchluessel = Path.Combine(privaterSchluessel, string.Format(DakotaConstant.FormatProvider, "{0}.p12", id));
      kopiePrivaterSchluessel = privaterSchluessel + ".tmp";
      if (!File.Exists(privaterSchluessel))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" existiert nicht!", privaterSchluessel);
        this.CertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.KeineDaten;
        return false;
      }
      try
      {
        // true overwrites a .tmp file left from an earlier run.
        File.Copy(privaterSchluessel, kopiePrivaterSchluessel, true);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht kopiert werden! {1}", privaterSchluessel, ex.Message);
        return false;
      }
      // The original is only deleted after the copy exists, so the key is never without a file on
      // disk.
      try
      {
        File.Delete(privaterSchluessel);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht gelöscht werden! {1}", privaterSchluessel, ex.Message);
        try
        {
          File.Delete(kopiePrivaterSchluessel);
        }
        catch
        {
          // no more information
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads the .tmp copy into a buffer and passes it to importUserKey. When the status is not
    /// ERR_NO_ERROR the .tmp is moved back to .p12; otherwise the .tmp is deleted. The method
    /// returns true on these paths, and the caller judges by PrivateKeyStatus.
    /// </summary>
    private bool ImportPrivateKey(string id, string kennwort, string privaterSchluessel, string kopiePrivaterSchluessel, out string err)
    {
      err = string.Empty;
      try
      {
        // FileShare.Read lets others read the copy while it is open, but prevents writing to it.
        using (FileStream fileStream = new FileStream(kopiePrivaterSchluessel, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          if (!this.FileToBuffer(fileStream, out byte[] buffer, out err))
          {
            err += string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht importiert werden! {1}", privaterSchluessel, err);
            this.RestoreBackup(privaterSchluessel, kopiePrivaterSchluessel, out string errBackup);
            err = (err + " " + errBackup).Trim();
            return false;
          }
          try
          {
            // An exception here leaves PrivateKeyStatus at its preset failure code, so the restore
            // below runs.
            this.PrivateKeyStatus = this.healthAdministrator.PrivateUserKeys.importUserKey(id, buffer, kennwort);
          }
          catch (Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht importiert werden! {1}", privaterSchluessel, ex.Message);
          }
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", privaterSchluessel, ex.Message);
      }

      // Adds the library's text for the status only when no exception message was recorded.
      if (err.IsEmpty() && (this.PrivateKeyStatus != EnumHealthConnectorErrors.ERR_NO_ERROR))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht importiert werden! {1}.", privaterSchluessel, this.healthConnector.getErrorText(this.PrivateKeyStatus));
      }

      // The .tmp copy is moved back onto the .p12 name; a failure of that move is appended to err.
      if (this.PrivateKeyStatus != EnumHealthConnectorErrors.ERR_NO_ERROR)
      {
        this.RestoreBackup(privaterSchluessel, kopiePrivaterSchluessel, out string errBackup);
        err = (err + " " + errBackup).Trim();
      }
      // After a successful restore the .tmp no longer exists, and the method returns here.
      if (!File.Exists(kopiePrivaterSchluessel))
      {
        return true;
      }

      try
      {
        File.Delete(kopiePrivaterSchluessel);
      }
      catch
      {
        //Nicht weiter betrachten
      }
      return true;
    }

    /// <summary>
    /// Reads at most 32767 bytes in a single Read and shrinks the array if Read returns fewer. A
    /// 100-byte file gives a 100-byte buffer, a 50000-byte file gives 32767 bytes, and an empty
    /// file gives an empty array.
    /// </summary>
    internal bool FileToBuffer(Stream fileStream, out byte[] buffer, out string err)
    {
      err = string.Empty;
      // Math.Min on the long length keeps the cast to int within range.
      int count = (int)Math.Min(32767, fileStream.Length);
      buffer = new byte[count];
      int bufferSize = fileStream.Read(buffer, 0, count);
      if (bufferSize < count)
      {
        try
        {
          Array.Resize(ref buffer, bufferSize);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Puffergröße kann nicht angepasst werden kann! {0}", ex.Message);
          fileStream.Close();
          fileStream.Dispose();
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Moves the .tmp copy back to the .p12 name; a failure is reported in err and not thrown.
    /// </summary>
    private void RestoreBackup(string privaterSchluessel, string kopiePrivaterSchluessel, out string err)
    {
      err = string.Empty;
      try
      {
        File.Move(kopiePrivaterSchluessel, privaterSchluessel);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der private Schlüssel \"{0}\" kann nicht umbenannt werden! {1}", kopiePrivaterSchluessel, ex.Message);
      }
    }

    /// <summary>
    /// Dispose aufrufen.
    /// </summary>
    public void Dispose()
    {
      // Releases the library objects and removes the object from finalization, because the
      // finalizer has nothing left to do.
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Freigabe der von der Klasse belegten Speicherbreiche
    /// Auch die ableitenden Klassen dispose aufrufen.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // Only a Dispose(true) that has not run yet releases the library objects.
      if (!this.disposed & disposing)
      {
        this.DisposeHealthModular();
        this.disposed = true;
      }
    }

    /// <summary>
    /// Checks the directory and the id, opens the connector and, when a password is given, imports
    /// the private key. A null password skips the import for read-only lookups; any failure
    /// disposes the library objects.
    /// </summary>
    private bool InitConnector(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string kennwort, out string err)
    {
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return false;
      }
      if (!CryptasHealth50.IsIdValid(id, out err))
      {
        return false;
      }
      if (!this.InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      // The check uses != null, so an empty but non-null password still attempts the import.
      if (kennwort != null && !this.ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort, out err))
      {
        this.DisposeHealthModular();
        return false;
      }
      return true;
    }

    /// <summary>
    /// Accepts any id with at least eight characters. Example: "1234567" fails and "12345678"
    /// passes.
    /// </summary>
    private static bool IsIdValid(string id, out string err)
    {
      err = string.Empty;
      if (id.IsEmpty() || (id.Length < CryptasHealth50.MIN_ID_LENGTH))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Id \"{0}\" ist nicht zulässig!", id);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Entschlüsselt die Datei 
    /// </summary>
    /// <param name="zertifikatsVerzeichnis">Pfad des Zertifikatsverzeichnis</param>
    /// <param name="id">Id(Teilnehmernummer)</param>
    /// <param name="kennwort">Verschlüsseltes Kennwort des privaten Schüssels</param>
    /// <param name="quellDatei">Die zu entschlüsselnde PKCS#7 Datei</param>
    /// <param name="zielDatei">Die entschlüsselte PKCS#7-Datei</param>
    /// <param name="protokollierung">Die Komponente, die das Protokollieren steuert.</param>
    /// <param name="dataId">Die gesetzte DataID (Lfd. Nummer)</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>True=Entschlüsselung ok</returns>
    public DecryptionResult EntschluessleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string quellDatei, string zielDatei, ICryptProtokollierung protokollierung, 
      string dataId, out string err)
    {
      // Overall order: check the inputs, choose where the plain text is written, back up the
      // source and open the processor, decrypt, map the result, delete the encrypted source and
      // move its .AUF, then move a temporary result onto the target.
      if (!CryptasHealth50.VoraussetzungenFuerEntschluesselnErfuellt(zertifikatsVerzeichnis, id, kennwort, quellDatei, zielDatei,
          out string quellVerzeichnis, out string zielVerzeichnis, out string quellDateiName, out string zielDateiName, out err))
      {
        return DecryptionResult.Parameterfehler;
      }
      // When source and target are the same path, the library writes to a temporary file in the
      // source directory, which is moved to the target at the end.
      string entschluesselteDatei = zielDatei;
      if (Helper.DateiPfadeIdentisch(quellDatei, zielDatei, out _))
      {
        entschluesselteDatei = Path.Combine(quellVerzeichnis, Helper.GetRandomTempFileName());
      }
      // Imports the recipient's private key and creates the backup of the encrypted source that
      // every later cleanup restores from.
      if (!this.InitializeDecrypt(id, kennwort.Unverschluesselt, quellDatei, zielDatei, zertifikatsVerzeichnis, protokollierung, out err))
      {
        return DecryptionResult.Fehler;
      }

      HealthProcessingInfo decryptResult;
      try
      {
        // An empty dataId is replaced by a new GUID, as in encryption.
        decryptResult = this.healthDataProcessor.decryptFile(dataId.IsEmpty() ? Helper.GetGuid() : dataId, quellDatei, entschluesselteDatei);
      }
      catch (Exception ex)
      {
        this.DisposeHealthModular();
        err = string.Format(DakotaConstant.FormatProvider, "Das Entschlüsseln mit {0} ist nicht möglich! {1}", CryptasHealth50.SchnittstellenName, ex.Message);
        if (!this.EntschluesselnCleanup(quellDatei, entschluesselteDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return DecryptionResult.Fehler;
      }

      // Mapped before disposal, because the default branch asks the connector for the error text.
      DecryptionResult tmp = this.GetEntschluesselungsErgebnis(quellDatei, decryptResult, out err);
      this.DisposeHealthModular();

      if (tmp != DecryptionResult.Ok)
      {
        if (!this.EntschluesselnCleanup(quellDatei, entschluesselteDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return tmp;
      }

      // Deletes the encrypted source, so from here on only the backup holds it.
      tmp = this.ValidDecryptedFile(quellDatei, entschluesselteDatei, out err);
      if (tmp != DecryptionResult.Ok)
      {
        return tmp;
      }
      // True only when source and target were the same path; the temporary file and its .AUF are
      // then moved onto the target name.
      if (entschluesselteDatei != zielDatei)
      {
        if (!this.cryptHelper.VerschiebeDatei(entschluesselteDatei, zielDatei, true, out err) ||
            (File.Exists(entschluesselteDatei + ".AUF") && !this.cryptHelper.VerschiebeDatei(entschluesselteDatei + ".AUF", zielDatei + ".AUF", true, out err)))
        {
          if (!this.EntschluesselnCleanup(quellDatei, entschluesselteDatei, out string cleanupErr))
          {
            err += " " + cleanupErr;
          }
          return DecryptionResult.Fehler;
        }
      }
      // The successful decryption is logged only when a logger was passed.
      protokollierung?.ProtokolliereEntschluesseln(DateTime.Now, zielDatei);

      return DecryptionResult.Ok;
    }

    /// <summary>
    /// Backup first, then the connector with the key import, then the data processor. Each failure
    /// runs the cleanup, which also deletes a file at the target path and restores the source.
    /// </summary>
    private bool InitializeDecrypt(string id, string kennwort, string quellDatei, string zielDatei, string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
    {
      // Without a backup there is nothing to restore, yet the cleanup still runs and can delete an
      // existing target file.
      if (!this.cryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
      {
        if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return false;
      }
      if (!this.InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort, out err))
      {
        if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return false;
      }
      if (!this.InitialisiereHealthModularDataProcessor(id, out err))
      {
        this.DisposeHealthModular();
        if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Checks in order: certificate directory, id, non-empty password, a readable and writable
    /// source, a valid target name, the source directory, and the target directory (created if
    /// missing).
    /// </summary>
    private static bool VoraussetzungenFuerEntschluesselnErfuellt(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
        string quellDatei, string zielDatei, out string quellVerzeichnis, out string zielVerzeichnis, out string quellDateiName, out string zielDateiName, out string err)
    {
      quellVerzeichnis = string.Empty;
      zielVerzeichnis = string.Empty;
      quellDateiName = string.Empty;
      zielDateiName = string.Empty;
      if (!Directory.Exists(zertifikatsVerzeichnis))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" ist nicht vorhanden!", zertifikatsVerzeichnis);
        return false;
      }
      if (!CryptasHealth50.IsIdValid(id, out err))
      {
        return false;
      }
      if (kennwort.Unverschluesselt.IsEmpty())
      {
        err = "Das Kennwort wurde nicht angegeben!";
        return false;
      }
      if (!CryptasHealth50.IsEncryptedSourceFileValid(quellDatei, out quellDateiName, out err))
      {
        return false;
      }
      if (!CryptasHealth50.IsDestinationFileValid(zielDatei, out zielDateiName, out err))
      {
        return false;
      }
      if (!Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
      {
        return false;
      }
      if (!CryptasHealth50.IsDestinationPathValid(zielDatei, quellDateiName, zielDateiName, quellVerzeichnis, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The encrypted source must exist and not be read-only, because it is deleted after a
    /// successful decryption.
    /// </summary>
    private static bool IsEncryptedSourceFileValid(string quellDatei, out string quellDateiName, out string err)
    {
      err = string.Empty;
      quellDateiName = string.Empty;
      if (!File.Exists(quellDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", quellDatei);
        return false;
      }
      try
      {
        FileInfo fileInfo = new FileInfo(quellDatei);
        if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz der Datei \"{0}\" muss entfernt werden!", quellDatei);
          return false;
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex.Message);
        return false;
      }
      try
      {
        quellDateiName = Path.GetFileName(quellDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// The target needs a non-empty, valid path and a file name that Path.GetFileName can extract.
    /// </summary>
    private static bool IsDestinationFileValid(string zielDatei, out string zielDateiName, out string err)
    {
      err = string.Empty;
      zielDateiName = string.Empty;
      if (zielDatei.IsEmpty())
      {
        err = "Die Zieldatei wurde nicht angegeben!";
        return false;
      }
      if (!Helper.PathValid(zielDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Zieldatei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", zielDatei);
        return false;
      }

      try
      {
        zielDateiName = Path.GetFileName(zielDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", zielDatei, ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Ensures the target's directory exists. When source and target share the directory and the
    /// file name, a random temp subdirectory is created instead; that path is not passed back.
    /// </summary>
    private static bool IsDestinationPathValid(string zielDatei, string quellDateiName, string zielDateiName, string quellVerzeichnis, out string err)
    {
      string zielVerzeichnis;
      try
      {
        zielVerzeichnis = Path.GetDirectoryName(zielDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden! {1}", zielDatei, ex.Message);
        return false;
      }

      if (zielVerzeichnis.IsEmpty())
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden!", zielDatei);
        return false;
      }
      // A true result with a non-empty err counts as a failure, as in SetDestinationPath.
      if (Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
      {
        if (!err.IsEmpty())
        {
          return false;
        }

        if (string.Compare(quellDateiName, zielDateiName, StringComparison.OrdinalIgnoreCase) == 0)
        {
          try
          {
            zielVerzeichnis = Path.Combine(Helper.GetTempPathDir(), Helper.GetRandomTempFileName());
          }
          catch (Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex.Message);
            return false;
          }
        }
      }
      if (!Directory.Exists(zielVerzeichnis) && !Helper.CreateDirectory(zielVerzeichnis, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Maps the library status to DecryptionResult. Only ERR_DE_BROKEN_CONTENTS becomes
    /// InhaltFehlerhaft; a null result, an exception and every other code become Fehler, each with
    /// a message naming the file.
    /// </summary>
    private DecryptionResult GetEntschluesselungsErgebnis(string datei, HealthProcessingInfo ergebnis, out string err)
    {
      err = string.Empty;
      string dateiNameOhnePfad;

      try
      {
        dateiNameOhnePfad = Path.GetFileName(datei);
      }
      catch
      {
        dateiNameOhnePfad = datei;
      }

      if (ergebnis == null)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden! Das Entschlüsselungsergebnis ist leer!", dateiNameOhnePfad);
        return DecryptionResult.Fehler;
      }

      EnumHealthConnectorErrors enumHealthConnectorErrors;
      try
      {
        enumHealthConnectorErrors = ergebnis.getResult();
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden! {1} ", dateiNameOhnePfad, ex.Message);
        return DecryptionResult.Fehler;
      }

      switch (enumHealthConnectorErrors)
      {
        // ERR_NO_ERROR is the only success path.
        case EnumHealthConnectorErrors.ERR_NO_ERROR:
          return DecryptionResult.Ok;
        case EnumHealthConnectorErrors.ERR_DE_DECRYPTING_FILE:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1})!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return DecryptionResult.Fehler;
        case EnumHealthConnectorErrors.ERR_DE_BROKEN_CONTENTS:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da der Inhalt der Daten fehlerhaft ist!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return DecryptionResult.InhaltFehlerhaft;
        case EnumHealthConnectorErrors.ERR_DE_WRONG_RECIPENT:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie für einen anderen Empfänger verschlüsselt wurde!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return DecryptionResult.Fehler;
        case EnumHealthConnectorErrors.ERR_DE_UNKNOWN_SENDER:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie von einem unbekannten Absender verschlüsselt wurde!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return DecryptionResult.Fehler;
        case EnumHealthConnectorErrors.ERR_DE_SELF_SIGNED_CERTIFICATE:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie mit einem selbst unterzeichneten Zertifikat unterschrieben wurde!", dateiNameOhnePfad, enumHealthConnectorErrors);
          return DecryptionResult.Fehler;
        default:
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden! {1} ", dateiNameOhnePfad, this.healthConnector.getErrorText(enumHealthConnectorErrors));
          return DecryptionResult.Fehler;
      }
    }

    /// <summary>
    /// Deletes the encrypted source, moves the source's .AUF to the target's .AUF when the paths
    /// differ, and requires the decrypted file to exist; a missing file is reported as
    /// InhaltFehlerhaft.
    /// </summary>
    private DecryptionResult ValidDecryptedFile(string quellDatei, string zielDatei, out string err)
    {
      // If the delete fails, the cleanup removes the decrypted file and restores the source from
      // the backup.
      if (!Helper.LoescheDatei(quellDatei, out err))
      {
        if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return DecryptionResult.Fehler;
      }

      // When both .AUF paths are the same file there is nothing to move.
      if (!Helper.DateiPfadeIdentisch(quellDatei + ".AUF", zielDatei + ".AUF", out err))
      {
        if (!this.cryptHelper.VerschiebeDatei(quellDatei + ".AUF", zielDatei + ".AUF", true, out err))
        {
          if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
          {
            err += " " + cleanupErr;
          }
          return DecryptionResult.Fehler;
        }
      }

      // A success status from the library is not trusted alone; the output file must exist as
      // well.
      if (!File.Exists(zielDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden!", quellDatei);
        if (!this.EntschluesselnCleanup(quellDatei, zielDatei, out string cleanupErr))
        {
          err += " " + cleanupErr;
        }
        return DecryptionResult.InhaltFehlerhaft;
      }

      return DecryptionResult.Ok;
    }

    /// <summary>
    /// Deletes the target file if present and ignores any error, then restores the source from its
    /// backup. The backup is deleted only when that restore succeeds; false means the restore
    /// failed and err holds its message.
    /// </summary>
    private bool EntschluesselnCleanup(string quellDatei, string zielDatei, out string err)
    {
      // Deletes whatever file exists at the given path, including one that was there before the
      // call.
      if (File.Exists(zielDatei))
      {
        try
        {
          File.Delete(zielDatei);
        }
        catch
        {
          // no more information
        }
      }

      // The restore comes after the delete, so the source is back even when the target could not
      // be removed.
      if (!this.cryptHelper.SicherungsKopieWiederherstellen(quellDatei, out err))
      {
        return false;
      }
      this.cryptHelper.LoescheSicherungsKopie(quellDatei, out _);
      return true;
    }
  }
}
