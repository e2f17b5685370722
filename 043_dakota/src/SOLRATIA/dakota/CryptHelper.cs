/*
 * Backs up, restores and deletes data files and certificate directories, detects whether a file is
 * encrypted, and reads certificate files to check each certificate's issuer, procedure OU and
 * signature algorithm. The certificate readers share one path: ReadCertficateFile loads the whole
 * file as text, Split cuts it at blank lines, GetX509Certificate parses each block, and then the
 * issuer, OU and algorithm checks run. ValidateCertificateIssuer is fixed in the constructor and
 * decides both whether issuers are checked and how GetSignaturalgorithmus picks an algorithm. Each
 * backup method has a restore or delete counterpart that finds the copy by a fixed suffix (.SICH,
 * .SICH.AUF, .bak) or by the returned backup directory.
 */
namespace Solratia.dakota
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography.X509Certificates;
  using System.Text;
  using de.fideaAS.health.modular;

  public class CryptHelper
  {
    /// <summary>
    /// Raised by LeseZertifikatsDatei with a percentage from 0 to 100: once at the start, then once
    /// after each certificate block is handled.
    /// </summary>
    public event ProgressChangedEventHandler ProgressChanged;

    /// <summary>
    /// Checked before each certificate in LeseZertifikatsDatei. That method resets it to false when
    /// it starts, so it only takes effect if it is set while the read is running.
    /// </summary>
    public bool CancelReadZertifikatsDatei { get; set; }

    /// <summary>
    /// When true, issuers must contain an entry of Crypt.ZulaessigeAussteller and the algorithm
    /// comes from the certificate's signature algorithm name. When false, issuers are not checked
    /// and the algorithm is inferred from the public key size.
    /// </summary>
    private bool ValidateCertificateIssuer { get; set; }

    private void OnProgressChanged(int progress)
    {
        // The null-conditional call makes raising the event harmless when nobody has subscribed;
        // no user state is passed.
        this.ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progress, null));
    }

    public CryptHelper(bool validateCertificateIssuer)
    {
        this.ValidateCertificateIssuer = validateCertificateIssuer;
    }

    /// <summary>
    /// Returns true with nothing done when the source is missing. The target is deleted first only
    /// when overwriting is requested and both files exist, because File.Move does not replace an
    /// existing target.
    /// </summary>
    public bool VerschiebeDatei(string quellDateiname, string zielDateiname, bool ueberschreiben, out string err)
    {
      err = string.Empty;

      // If the delete fails, the move is not attempted, so the source stays where it was.
      if (ueberschreiben && File.Exists(quellDateiname) && File.Exists(zielDateiname))
      {
        try
        {
          File.Delete(zielDateiname);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", zielDateiname, ex.Message);
          return false;
        }
      }

      // A missing source is not treated as an error; the method still returns true.
      if (File.Exists(quellDateiname))
      {
        try
        {
          File.Move(quellDateiname, zielDateiname);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", quellDateiname, zielDateiname, ex.Message);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Copies datei to datei.SICH, overwriting any earlier backup. If the companion file datei.AUF
    /// exists, it is copied to datei.SICH.AUF as well. If the second copy fails, the .SICH copy
    /// already written stays and false is returned.
    /// </summary>
    public bool ErstelleSicherungsKopie(string datei, out string err)
    {
      err = string.Empty;

      var sicherungsKopie = datei + ".SICH";
      try
      {
        File.Copy(datei, sicherungsKopie, true);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei, sicherungsKopie, ex.Message);
        return false;
      }

      // The companion file is optional; without it only the .SICH copy is made.
      if (File.Exists(datei + ".AUF"))
      {
        sicherungsKopie = datei + ".SICH.AUF";
        try
        {
          File.Copy(datei + ".AUF", sicherungsKopie, true);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei + ".AUF", sicherungsKopie, ex.Message);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Reverses ErstelleSicherungsKopie by copying .SICH back to datei and .SICH.AUF back to
    /// datei.AUF, overwriting both. Each backup is optional, so the result is true even when
    /// neither exists. The backups are not deleted here; LoescheSicherungsKopie does that.
    /// </summary>
    public bool SicherungsKopieWiederherstellen(string datei, out string err)
    {
      err = string.Empty;

      var sicherungsKopie = datei + ".SICH";
      if (File.Exists(sicherungsKopie))
      {
        try
        {
          File.Copy(sicherungsKopie, datei, true);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", sicherungsKopie, datei, ex.Message);
          return false;
        }
      }

      sicherungsKopie = datei + ".SICH.AUF";
      if (File.Exists(sicherungsKopie))
      {
        try
        {
          File.Copy(sicherungsKopie, datei + ".AUF", true);
        }
        catch (Exception ex)
        {
          err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", sicherungsKopie, datei + ".AUF", ex.Message);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// An empty name returns true with nothing done. Otherwise both backup files are deleted if
    /// present, and the method stops at the first delete that fails.
    /// </summary>
    public bool LoescheSicherungsKopie(string datei, out string err)
    {
      err = string.Empty;

      if (!datei.IsEmpty())
      {
        var sicherungsKopie = datei + ".SICH";
        if (File.Exists(sicherungsKopie))
        {
          try
          {
            File.Delete(sicherungsKopie);
          }
          catch (Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", sicherungsKopie, ex.Message);
            return false;
          }
        }

        sicherungsKopie = datei + ".SICH.AUF";
        if (File.Exists(sicherungsKopie))
        {
          try
          {
            File.Delete(sicherungsKopie);
          }
          catch (Exception ex)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", sicherungsKopie, ex.Message);
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// The backup is a randomly named subdirectory inside zertifikatsVerzeichnis itself. It holds
    /// copies of the four subfolders CertReqs, CertRpls, CertStor and UserKeys. The returned
    /// verzeichnisDerSicherung is what StelleSicherungskopieDesZertifikatsWiederHer needs later to
    /// copy the data back and remove the backup.
    /// </summary>
    public bool ErstelleSicherungsKopieDesZertifikats(string zertifikatsVerzeichnis, out string verzeichnisDerSicherung, out string err)
    {
      verzeichnisDerSicherung = string.Empty;

      try
      {
        verzeichnisDerSicherung = Path.Combine(zertifikatsVerzeichnis, Helper.GetRandomTempFileName());
      }
      catch (Exception ex)
      {
        err = "Das Verzeichnis für die Zertifikatssicherung kann nicht ermittelt werden! " + ex.Message;
        return false;
      }

      // If the directory cannot be created, any partial result is removed before returning false.
      if (!Helper.CreateDirectory(verzeichnisDerSicherung, out err))
      {
        Helper.DeleteDirectory(verzeichnisDerSicherung, true);
        return false;
      }

      try
      {
        // Each target subfolder is created before copying into it, so the backup has all four
        // folders.
        foreach (var verzeichnis in new[] { "CertReqs", "CertRpls", "CertStor", "UserKeys" })
        {
          if (!Helper.CreateDirectory(Path.Combine(verzeichnisDerSicherung, verzeichnis), out err))
          {
            return false;
          }

          if (!Helper.CopyDirectory(Path.Combine(zertifikatsVerzeichnis, verzeichnis), Path.Combine(verzeichnisDerSicherung, verzeichnis), true, null, null, out err))
          {
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        err = "Das Zertifikat kann nicht gesichert werden! " + ex.Message;
        Helper.DeleteDirectory(verzeichnisDerSicherung, true);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Static, so it needs no instance. Deletes Smile.cst from CertStor and UserKeys, and every
    /// *.pwd file, but only those in UserKeys. Directory.GetFiles lists only the top level, so
    /// subfolders are not touched. A missing CertStor or UserKeys folder throws, which is reported
    /// as false.
    /// </summary>
    public static bool InitialisiereZertifkatsverzeichnis(string zertifikatsVerzeichnis, out string err)
    {
      err = string.Empty;

      try
      {
        // Example: UserKeys\a.pwd and CertStor\Smile.cst are deleted, while CertStor\a.pwd is kept
        // because the .pwd rule is tied to the UserKeys folder. Names are compared
        // case-insensitively.
        foreach (var sicherungsDatei in new[] { "CertStor", "UserKeys" }
          .SelectMany(verzeichnis => Directory.GetFiles(Path.Combine(zertifikatsVerzeichnis, verzeichnis)), (verzeichnis, file) => new { verzeichnis, file })
          .Select(t => new { t, dateiName = Path.GetFileName(t.file) })
          .Where(t => t.dateiName != null)
          .Where(t => string.Compare(t.dateiName, "Smile.cst", StringComparison.OrdinalIgnoreCase) == 0 || (string.Compare(t.t.verzeichnis, "UserKeys", StringComparison.OrdinalIgnoreCase) == 0 && t.dateiName.EndsWith(".pwd", StringComparison.OrdinalIgnoreCase)))
          .Select(t => t.t.file))
        {
          File.Delete(sicherungsDatei);
        }
      }
      catch (Exception ex)
      {
        err = "Das Zertifikatsverzeichnis kann nicht initialisiert werden! " + ex.Message;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Copies the four subfolders from the backup back into the certificate directory, creating any
    /// that are missing.
    /// </summary>
    public bool StelleSicherungskopieDesZertifikatsWiederHer(string zertifikatsVerzeichnis, string verzeichnisDerSicherung, out string err)
    {
      err = string.Empty;

      try
      {
        foreach (var verzeichnis in new[] { "CertReqs", "CertRpls", "CertStor", "UserKeys" })
        {
          if (!Helper.CreateDirectory(Path.Combine(zertifikatsVerzeichnis, verzeichnis), out err))
          {
            return false;
          }

          if (!Helper.CopyDirectory(Path.Combine(verzeichnisDerSicherung, verzeichnis), Path.Combine(zertifikatsVerzeichnis, verzeichnis), true, null, null, out err))
          {
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        err = "Das Zertifikat kann nicht rückgesichert werden! " + ex.Message;
        return false;
      }

      // The backup directory is deleted only after every folder was copied back. On any failure
      // above, it stays so the restore can be retried.
      Helper.DeleteDirectory(verzeichnisDerSicherung, true);

      return true;
    }

    /// <summary>
    /// A result of false means either "not encrypted" or "could not be checked"; only err tells
    /// these apart. A missing or empty file yields false before anything is read. For a zero
    /// length, err is whatever Helper.GetFileLength set.
    /// </summary>
    public bool FileIsEncrypted(string verschluesselteDatei, out string err)
    {
        if (!File.Exists(verschluesselteDatei))
        {
            err = string.Format(DakotaConstant.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht existiert!", verschluesselteDatei);
            return false;
        }

        if (Helper.GetFileLength(verschluesselteDatei, out err) == 0)
        {
            return false;
        }

        FileStream fileReader = null;
        try
        {
            fileReader = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read);
            // Only a sample is analysed. Math.Min caps it at 32767 bytes, which also keeps the
            // Convert.ToInt32 call in range; a 100000-byte file gives 32767, a 500-byte file gives
            // 500.
            var sampleLength = Convert.ToInt32(Math.Min(32767L, fileReader.Length));

            var inputBytes = new byte[sampleLength];
            var actualRead = fileReader.Read(inputBytes, 0, sampleLength);
            // A single Read may return fewer bytes than asked for, so the array is trimmed to
            // avoid passing trailing zero bytes to the analyzer.
            if (actualRead < sampleLength)
            {
                Array.Resize(ref inputBytes, actualRead);
            }

            // A null result from the analyzer counts as not encrypted.
            var analyzerInfo = new HealthAnalyzer().analyze(inputBytes);
            return analyzerInfo != null && analyzerInfo.isEncrypted();
        }
        catch (Exception ex)
        {
            err = string.Format(DakotaConstant.FormatProvider, "Es kann nicht ermittelt werden, ob die Datei \"{0}\" verschlüsselt ist, da die Datei nicht gelesen werden kann! {1}", verschluesselteDatei, ex.Message);
            return false;
        }
        finally
        {
            fileReader?.Close();
            fileReader?.Dispose();
        }
    }

    /// <summary>
    /// Maps the file to one of three types: a missing file gives Unbekannt; anything
    /// FileIsEncrypted reports as false gives Unverschluesselt; everything else is taken to be
    /// PKCS7. A read failure inside FileIsEncrypted therefore also gives Unverschluesselt, with err
    /// set.
    /// </summary>
    public Crypt.EncryptionType ErmittleVerschluesselungsverfahrenDerDatei(string verschluesselteDatei, out string err)
    {
      if (!File.Exists(verschluesselteDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht existiert!", verschluesselteDatei);
        return Crypt.EncryptionType.Unbekannt;
      }

      if (!this.FileIsEncrypted(verschluesselteDatei, out err))
      {
          return Crypt.EncryptionType.Unverschluesselt;
      }

      return Crypt.EncryptionType.PKCS7;
    }

    /// <summary>
    /// Copies CertStor\Smile.cst to Smile.cst.bak in the same folder, overwriting any earlier .bak.
    /// The returned name is the input StelleSicherungsKopieDesZertifikatsSpeichersWiederHer
    /// expects.
    /// </summary>
    public bool ErstelleSicherungsKopieDesZertifikatsSpeichers(string zertifikatsVerzeichnis, out string dateinameDerSicherungsKopie, out string err)
    {
      err = string.Empty;
      dateinameDerSicherungsKopie = string.Empty;

      try
      {
        var dateiname = Path.Combine(zertifikatsVerzeichnis, "CertStor");
        dateiname = Path.Combine(dateiname, "Smile.cst");
        dateinameDerSicherungsKopie = dateiname + ".bak";
        File.Copy(dateiname, dateinameDerSicherungsKopie, true);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}", zertifikatsVerzeichnis, ex.Message);
        return false;
      }

      return true;
    }

    public bool LegeZertifikatsSpeicherNeuAn(string zertifikatsVerzeichnis, out string err)
    {
      err = string.Empty;

      try
      {
        var dateiname = Path.Combine(Path.Combine(zertifikatsVerzeichnis, "CertStor"), "Smile.cst");
        var zertifikatsSpeicher = new FileInfo(dateiname);
        // FileInfo.Create creates Smile.cst or truncates it to zero length. The stream is disposed
        // at once so the handle is released. The CertStor folder must already exist.
        zertifikatsSpeicher.Create().Dispose();
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsspeicher unter \"{0}\" kann nicht initialisiert werden! {1}", zertifikatsVerzeichnis, ex.Message);
        return false;
      }

      return true;
    }

    public bool StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(string zertifikatsVerzeichnis, string dateinameDerSicherungsKopie, out string err)
    {
      err = string.Empty;
      // Replace removes every ".bak" in the path, not only the suffix. The path must therefore
      // contain ".bak" only as the suffix added when the backup was made; for example
      // ...\CertStor\Smile.cst.bak becomes ...\CertStor\Smile.cst.
      var dateiname = dateinameDerSicherungsKopie.Replace(".bak", string.Empty);

      try
      {
        File.Copy(dateinameDerSicherungsKopie, dateiname, true);
        // The backup is deleted only after the copy succeeded, so it can be restored once.
        File.Delete(dateinameDerSicherungsKopie);
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht wiederhergestellt werden! {1}", zertifikatsVerzeichnis, ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Without issuer validation the key size decides: 2048 bits gives Sha256, 4096 gives
    /// RSASSA_PSS, and any other size, such as 3072, gives Unbekannt. With validation, only the
    /// friendly names sha1RSA, sha256RSA and RSASSA-PSS are recognised, compared without regard to
    /// case.
    /// </summary>
    private Crypt.SignatureAlgorithm GetSignaturalgorithmus(X509Certificate2 x509Certificate)
    {
      if (!this.ValidateCertificateIssuer)
      {
        if (x509Certificate.PublicKey.Key.KeySize == 2048)
        {
          return Crypt.SignatureAlgorithm.Sha256;
        }

        if (x509Certificate.PublicKey.Key.KeySize == 4096)
        {
          return Crypt.SignatureAlgorithm.RSASSA_PSS;
        }
      }
      else
      {
          if (string.Compare(x509Certificate.SignatureAlgorithm.FriendlyName, "sha1RSA", StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return Crypt.SignatureAlgorithm.Sha1;
        }

        if (string.Compare(x509Certificate.SignatureAlgorithm.FriendlyName, "sha256RSA", StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return Crypt.SignatureAlgorithm.Sha256;
        }

        if (string.Compare(x509Certificate.SignatureAlgorithm.FriendlyName, "RSASSA-PSS", StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return Crypt.SignatureAlgorithm.RSASSA_PSS;
        }
      }

      return Crypt.SignatureAlgorithm.Unbekannt;
    }

    /// <summary>
    /// Returns the algorithm of the first certificate whose subject contains "OU=". Certificates
    /// before it that have no OU must still parse and, when validation is on, pass the issuer
    /// check. The "OU=" + prefix test uses the enum's name and a substring match.
    /// </summary>
    public Crypt.SignatureAlgorithm GetSignaturalgorithmusDerZertifikatsdatei(string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, out string err)
    {
      if (!File.Exists(zertfikatsDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
        return Crypt.SignatureAlgorithm.Unbekannt;
      }

      string buffer;
      if (!ReadCertficateFile(zertfikatsDatei, out buffer, out err))
      {
        return Crypt.SignatureAlgorithm.Unbekannt;
      }

      string[] zertifikate;
      try
      {
        // Certificate blocks in the file are separated by an empty line, that is, CRLF twice.
        zertifikate = this.Split(ref buffer, "\r\n\r\n");
      }
      catch (Exception ex)
      {
        err = "Die Zertifikate können nicht aus der Datei \"" + zertfikatsDatei + "\" extrahiert werden! " + ex.Message;
        return Crypt.SignatureAlgorithm.Unbekannt;
      }

      foreach (string zertifikat in zertifikate)
      {
        if (!GetX509Certificate(zertifikat, out var uebergabeCertificate, out err))
        {
          return Crypt.SignatureAlgorithm.Unbekannt;
        }

        if (this.ValidateCertificateIssuer)
        {
          if (!Crypt.ZulaessigeAussteller.Any(aussteller => uebergabeCertificate.Issuer.IndexOf(aussteller, StringComparison.OrdinalIgnoreCase) >= 0))
          {
            err = string.Format(DakotaConstant.FormatProvider, "Der Aussteller \"{0}\" ist nicht zulässig!", uebergabeCertificate.Issuer);
            return Crypt.SignatureAlgorithm.Unbekannt;
          }
        }

        if (uebergabeCertificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (uebergabeCertificate.Subject.IndexOf("OU=" + verfahrensPraefix, StringComparison.OrdinalIgnoreCase) < 0)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für dieses Verfahren nicht zulässig!", zertfikatsDatei);
            return Crypt.SignatureAlgorithm.Unbekannt;
          }

          return this.GetSignaturalgorithmus(uebergabeCertificate);
        }
      }

      // Reached when the list is empty or no certificate has an OU in its subject.
      err = "Die Datei \"" + zertfikatsDatei + "\" enthält keine Zertifikate oder ausschließlich Root-Zertifikate!";
      return Crypt.SignatureAlgorithm.Unbekannt;
    }

    /// <summary>
    /// Checks every certificate in the file, unlike GetSignaturalgorithmusDerZertifikatsdatei,
    /// which stops at the first one with an OU. Certificates without an OU only need to parse and
    /// pass the issuer check. A file with no certificate blocks returns Ok.
    /// </summary>
    public Crypt.UpdateCertificateStoreResult ZertifikatsdateiZulaessig(string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, Crypt.SignatureAlgorithm signaturAlgorithmusZugelassen, out string err)
    {
      if (!File.Exists(zertfikatsDatei))
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
        return Crypt.UpdateCertificateStoreResult.ParameterNichtGueltig;
      }

      string buffer;
      if (!ReadCertficateFile(zertfikatsDatei, out buffer, out err))
      {
        return Crypt.UpdateCertificateStoreResult.FehlerAufgetreten;
      }

      string[] zertifikate;
      try
      {
        zertifikate = this.Split(ref buffer, "\r\n\r\n");
      }
      catch (Exception ex)
      {
        err = "Die Zertifikate können nicht aus der Datei \"" + zertfikatsDatei + "\" extrahiert werden! " + ex.Message;
        return Crypt.UpdateCertificateStoreResult.FehlerAufgetreten;
      }

      foreach (string zertifikat in zertifikate)
      {
        if (!GetX509Certificate(zertifikat, out var uebergabeCertificate, out err))
        {
          // A block that cannot be parsed is reported as Beschaedigt, which stops the check of the
          // whole file.
          return Crypt.UpdateCertificateStoreResult.Beschaedigt;
        }

        if (this.ValidateCertificateIssuer)
        {
          if (!Crypt.ZulaessigeAussteller.Any(aussteller => uebergabeCertificate.Issuer.IndexOf(aussteller, StringComparison.OrdinalIgnoreCase) >= 0))
          {
            err = string.Format(DakotaConstant.FormatProvider, "Der Aussteller \"{0}\" ist nicht zulässig!", uebergabeCertificate.Issuer);
            return Crypt.UpdateCertificateStoreResult.NichtZulaessig;
          }
        }

        if (uebergabeCertificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          if (uebergabeCertificate.Subject.IndexOf("OU=" + verfahrensPraefix, StringComparison.OrdinalIgnoreCase) < 0)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für dieses Verfahren nicht zulässig!", zertfikatsDatei);
            return Crypt.UpdateCertificateStoreResult.NichtZulaessig;
          }

          var algorithmus = this.GetSignaturalgorithmus(uebergabeCertificate);
          // There is no shortcut for Unbekannt here, unlike IsSignaturValid. Passing Unbekannt
          // means every OU certificate must itself yield Unbekannt.
          if (algorithmus != signaturAlgorithmusZugelassen)
          {
            err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht zulässig, da der Signaturalgorithmus {1} und nicht {2} ist!", zertfikatsDatei, algorithmus, signaturAlgorithmusZugelassen);
            return Crypt.UpdateCertificateStoreResult.SignaturAlgorithmusNichtZulaessig;
          }
        }
      }

      return Crypt.UpdateCertificateStoreResult.Ok;
    }

    /// <summary>
    /// Walks the buffer with IndexOf and adds each non-empty piece between separators, so runs of
    /// separators produce no empty entries. Only the text after the last separator has trailing
    /// CR/LF removed. Example: "A\r\n\r\nB\r\n" gives ["A", "B"]. The loop ends when no further
    /// separator is found or the end of the buffer is reached.
    /// </summary>
    private string[] Split(ref string buffer, string separator)
    {
      var splittedBuffer = new List<string>();
      var zeigerSatz = 0;
      var zeigerSatzEnde = 0;

      while (zeigerSatz < buffer.Length && zeigerSatzEnde >= 0)
      {
        zeigerSatzEnde = buffer.IndexOf(separator, zeigerSatz, StringComparison.InvariantCulture);
        if (zeigerSatzEnde >= 0)
        {
          if (!buffer.Substring(zeigerSatz, zeigerSatzEnde - zeigerSatz).IsEmpty())
          {
            splittedBuffer.Add(buffer.Substring(zeigerSatz, zeigerSatzEnde - zeigerSatz));
          }

          zeigerSatz = zeigerSatzEnde + separator.Length;
        }
      }

      if (zeigerSatz < buffer.Length && !buffer.Substring(zeigerSatz, buffer.Length - zeigerSatz).IsEmpty())
      {
        splittedBuffer.Add(buffer.Substring(zeigerSatz, buffer.Length - zeigerSatz).TrimEnd('\r', '\n'));
      }

      return splittedBuffer.ToArray();
    }

    /// <summary>
    /// Returns the details of every certificate that parses and passes the OU and algorithm checks.
    /// Failing certificates are skipped, and their messages are not returned; err only carries
    /// file-level failures. On cancel, the certificates collected so far are returned without an
    /// error.
    /// </summary>
    public List<Crypt.ZertifikatsDetails> LeseZertifikatsDatei(string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, Crypt.SignatureAlgorithm signaturAlgorithmusZugelassen, out string err)
    {
      this.CancelReadZertifikatsDatei = false;

      var zertifikatsDetails = new List<Crypt.ZertifikatsDetails>();

      if (!File.Exists(zertfikatsDatei))
      {
        err = "Die Datei \"" + zertfikatsDatei + "\" mit den Zertifikaten existiert nicht!";
        return zertifikatsDetails;
      }

      this.OnProgressChanged(0);

      string buffer;
      if (!ReadCertficateFile(zertfikatsDatei, out buffer, out err))
      {
        return zertifikatsDetails;
      }

      string[] zertifikate;
      try
      {
        zertifikate = this.Split(ref buffer, "\r\n\r\n");
      }
      catch (Exception ex)
      {
        err = "Die Zertifikate können nicht aus der Datei \"" + zertfikatsDatei + "\" extrahiert werden! " + ex.Message;
        return zertifikatsDetails;
      }

      // An empty file gives count 0; the loop then never runs, so the division below is never
      // reached with zero.
      var count = zertifikate.Length;
      long counter = 0;
      foreach (string zertifikat in zertifikate)
      {
        if (this.CancelReadZertifikatsDatei)
        {
          break;
        }

        // buffer is reused to receive the per-certificate message, which is not passed on.
        if (!GetX509Certificate(zertifikat, out var uebergabeCertificate, out buffer))
        {
          counter++;
          this.OnProgressChanged((int)((double)counter / count * 100));
          continue;
        }

        // IsCertificateValid and IsSignaturValid increment counter themselves when they reject, so
        // each certificate advances the counter exactly once. With 4 certificates the reports are
        // 25, 50, 75 and 100.
        if (!this.IsCertificateValid(uebergabeCertificate, verfahrensPraefix, zertfikatsDatei, ref counter, out buffer))
        {
          this.OnProgressChanged((int)((double)counter / count * 100));
          continue;
        }

        if (!this.IsSignaturValid(uebergabeCertificate, signaturAlgorithmusZugelassen, zertfikatsDatei, ref counter, out buffer))
        {
          this.OnProgressChanged((int)((double)counter / count * 100));
          continue;
        }

        zertifikatsDetails.Add(this.GetCertificateDetails(uebergabeCertificate, zertifikat, verfahrensPraefix));

        counter++;
        this.OnProgressChanged((int)((double)counter / count * 100));
      }

      return zertifikatsDetails;
    }

    /// <summary>
    /// Splits the subject at commas and scans each part. A part starting with "OU=" plus the prefix
    /// yields an ID candidate, which must pass IdNummer.IsValid with length 9, or 8 for BN; for
    /// example OU=BN12345678 gives the candidate 12345678. Otherwise the first OU= part becomes the
    /// institution with quotes stripped, and the first CN= part becomes the contact. A prefix OU
    /// that fails the ID check can therefore become the institution.
    /// </summary>
    private Crypt.ZertifikatsDetails GetCertificateDetails(X509Certificate x509Certificate, string zertifikat, Crypt.ProcedurePrefix verfahrensPraefix)
    {
      string id = string.Empty;
      string institution = string.Empty;
      string ansprechpartner = string.Empty;
      var names = x509Certificate.Subject.Split(',');

      foreach (var temp in names)
      {
        var name = temp.Trim();
        var wert = string.Empty;

        int idLength = 9;

        if (verfahrensPraefix == Crypt.ProcedurePrefix.BN)
        {
          idLength = 8;
        }

        if (name.StartsWith("OU=" + verfahrensPraefix, StringComparison.CurrentCultureIgnoreCase))
        {
          wert = name.Replace("OU=" + verfahrensPraefix, string.Empty);
        }

        if (IdNummer.IsValid(wert, idLength))
        {
          id = wert;
        }
        else
        {
          if (institution.IsEmpty() && name.StartsWith("OU=", StringComparison.CurrentCultureIgnoreCase))
          {
            institution = name.Replace("OU=", string.Empty);
            institution = institution.TrimStart('"');
            institution = institution.TrimEnd('"');
            institution = institution.Trim();
          }
          else
          {
            if (ansprechpartner.IsEmpty() && name.StartsWith("CN=", StringComparison.CurrentCultureIgnoreCase))
            {
              ansprechpartner = name.Replace("CN=", string.Empty);
            }
          }
        }
      }

      return new Crypt.ZertifikatsDetails
      {
        CertificateData = zertifikat,
        Id = id,
        Ansprechpartner = ansprechpartner,
        SerienNummer = x509Certificate.GetSerialNumberString(),
        Institution = institution,
        GueltigVon = DateTime.Parse(x509Certificate.GetEffectiveDateString()),
        GueltigBis = DateTime.Parse(x509Certificate.GetExpirationDateString())
      };
    }

    private bool IsSignaturValid(X509Certificate2 x509Certificate, Crypt.SignatureAlgorithm signaturAlgorithmusZugelassen, string zertfikatsDatei, ref long count, out string err)
    {
      err = string.Empty;

      // Unbekannt means no restriction on the algorithm.
      if (signaturAlgorithmusZugelassen == Crypt.SignatureAlgorithm.Unbekannt)
        return true;

      var algorithmus = this.GetSignaturalgorithmus(x509Certificate);
      if (algorithmus != signaturAlgorithmusZugelassen)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht zulässig, da der Signaturalgorithmus {1} und nicht {2} ist!", zertfikatsDatei, algorithmus, signaturAlgorithmusZugelassen);
        // The counter is raised here on rejection so that the progress in LeseZertifikatsDatei
        // counts this certificate.
        count++;
        return false;
      }

      return true;
    }

    private bool IsCertificateValid(X509Certificate2 x509Certificate, Crypt.ProcedurePrefix verfahrensPraefix, string zertfikatsDatei, ref long count, out string err)
    {
      err = string.Empty;

      // An Unbekannt prefix skips all checks, including the issuer check.
      if (verfahrensPraefix == Crypt.ProcedurePrefix.Unbekannt)
        return true;

      if (this.ValidateCertificateIssuer)
      {
        if (!Crypt.ZulaessigeAussteller.Any(aussteller => x509Certificate.Issuer.IndexOf(aussteller, StringComparison.OrdinalIgnoreCase) >= 0))
        {
          err = string.Format(DakotaConstant.FormatProvider, "Der Aussteller \"{0}\" ist nicht zulässig!", x509Certificate.Issuer);
          count++;
          return false;
        }
      }

      // Certificates without any OU, such as root certificates, are rejected without a message.
      if (x509Certificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) < 0)
      {
        count++;
        return false;
      }

      if (x509Certificate.Subject.IndexOf("OU=" + verfahrensPraefix, StringComparison.OrdinalIgnoreCase) < 0)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für dieses Verfahren nicht zulässig!", zertfikatsDatei);
        count++;
        return false;
      }

      return true;
    }

    private static bool ReadCertficateFile(string zertfikatsDatei, out string buffer, out string err)
    {
      err = string.Empty;
      buffer = string.Empty;
      try
      {
        // The whole file is read at once using DakotaConstant.StandardEncoding. FileShare.Read
        // lets other readers open the file at the same time.
        using (var reader = new StreamReader(new FileStream(zertfikatsDatei, FileMode.Open, FileAccess.Read, FileShare.Read), DakotaConstant.StandardEncoding))
        {
          buffer = reader.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", zertfikatsDatei, ex.Message);
        return false;
      }

      return true;
    }

    private static bool GetX509Certificate(string zertifikat, out X509Certificate2 x509Certificate, out string err)
    {
      err = string.Empty;

      x509Certificate = null;
      try
      {
        // Encoding.ASCII turns characters outside ASCII into '?', so a block is expected to be
        // plain ASCII text that the X509Certificate2 byte-array constructor can load.
        x509Certificate = new X509Certificate2(Encoding.ASCII.GetBytes(zertifikat));
        return true;
      }
      catch (Exception ex)
      {
        err = string.Format(DakotaConstant.FormatProvider, "Das Zertifikat kann nicht geladen werden! {0}", ex.Message);
        return false;
      }
    }
  }
}
