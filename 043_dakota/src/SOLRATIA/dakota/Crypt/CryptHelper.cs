/*
 * Manages certificate files and licence data on disk. It splits a certificate file into
 * blank-line-separated blocks, loads each block as an X509Certificate2, filters the results by
 * issuer, subject prefix, CA status and signature algorithm, and reports progress through
 * ProgressChanged. It also backs up, restores and deletes a file together with its .AUF companion,
 * backs up and restores the four certificate subdirectories, and reads and writes the record-based
 * licence file mf.dat. Most methods report failure as a false or empty result plus an out message
 * instead of throwing. The injected Helper does the directory work, and CancelReadZertifikatsDatei
 * is the only state a caller shares with a running read.
 */
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using IOFile = System.IO.File;
using IOPath = System.IO.Path;

namespace SOLRATIA.dakota.Crypt
{
  public class CryptHelper
  {
    public CryptHelper(Helper.Helper helper)
    {
      // A null Helper throws here at construction, so every later Helper call can rely on an
      // instance.
      ArgumentNullException.ThrowIfNull(helper);

      Helper = helper;
    }

    /// <summary>
    /// Raised with a percentage from 0 to 100 while LeseZertifikatsDatei works through the blocks;
    /// handlers run directly on the reading thread.
    /// </summary>
    public event ProgressChangedEventHandler? ProgressChanged;

    /// <summary>
    /// Checked before each block in LeseZertifikatsDatei; setting it to true stops the loop, and
    /// the certificates gathered so far are returned. LeseZertifikatsDatei resets it to false when
    /// it starts, so it only takes effect once the read has begun, for example from a
    /// ProgressChanged handler.
    /// </summary>
    public bool CancelReadZertifikatsDatei { get; set; } = false;

    private Helper.Helper Helper { get; }

    /// <summary>
    /// Deletes the .SICH and .SICH.AUF copies made by ErstelleSicherungsKopie and skips a copy that
    /// does not exist. A blank path counts as success with nothing done, and the first failed
    /// delete stops the loop and returns false.
    /// </summary>
    public bool DeleteBackup(string datei,
      out string err)
    {
      err = String.Empty;

      if (String.IsNullOrWhiteSpace(datei))
      {
        return true;
      }

      string[] files =
      [
        datei + ".SICH",
        datei + ".SICH.AUF",
      ];

      foreach (string file in files)
      {
        if (IOFile.Exists(file))
        {
          try
          {
            IOFile.Delete(file);
          }
          catch (Exception ex)
          {
            err = $"Die Datei \"{file}\" konnte nicht gelöscht werden: {ex.Message}";
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Copies the file to file.SICH, overwriting an older copy, and copies file.AUF to
    /// file.SICH.AUF when it exists; for example, daten.xml gives daten.xml.SICH and
    /// daten.xml.SICH.AUF. A missing source makes File.Copy throw, which returns false, and if the
    /// second copy fails the first stays in place.
    /// </summary>
    public bool ErstelleSicherungsKopie(string datei,
      out string err)
    {
      err = String.Empty;

      string sicherungsKopie = datei + ".SICH";

      try
      {
        IOFile.Copy(datei, sicherungsKopie, true);
      }
      catch (Exception ex)
      {
        err = $"Die Datei \"{datei}\" kann nicht nach \"{sicherungsKopie}\" kopiert werden! {ex.Message}";
        return false;
      }

      if (IOFile.Exists(datei + ".AUF"))
      {
        sicherungsKopie = datei + ".SICH.AUF";

        try
        {
          IOFile.Copy(datei + ".AUF", sicherungsKopie, true);
        }
        catch (Exception ex)
        {
          err = $"Die Datei \"{datei}.AUF\" kann nicht nach \"{sicherungsKopie}\" kopiert werden! {ex.Message}";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Backs up CertReqs, CertRpls, CertStor and UserKeys into a new directory inside the
    /// certificate directory, named by Helper.GetRandomTempFileName. That path is handed out for
    /// StelleSicherungskopieDesZertifikatsWiederHer.
    /// </summary>
    public bool ErstelleSicherungsKopieDesZertifikats(string zertifikatsVerzeichnis,
      out string verzeichnisDerSicherung,
      out string err)
    {
      verzeichnisDerSicherung = String.Empty;

      try
      {
        verzeichnisDerSicherung = IOPath.Combine(zertifikatsVerzeichnis, Helper.GetRandomTempFileName());
      }
      catch (Exception ex)
      {
        err = $"Das Verzeichnis für die Zertifikatssicherung kann nicht ermittelt werden! {ex.Message}";
        return false;
      }

      // If the backup directory cannot be created, whatever was created is removed before
      // returning.
      if (!Helper.CreateDirectory(verzeichnisDerSicherung, out err))
      {
        Helper.DeleteDirectory(verzeichnisDerSicherung, true);
        return false;
      }

      try
      {
        // Each subdirectory is created in the backup before its content is copied. A false result
        // from Helper returns at once with the backup directory left in place, while an exception
        // also removes the backup directory.
        foreach (string verzeichnis in ZertifikatsUnterverzeichnisse)
        {
          if (!Helper.CreateDirectory(IOPath.Combine(verzeichnisDerSicherung, verzeichnis), out err))
          {
            return false;
          }

          if (!Helper.CopyDirectory(IOPath.Combine(zertifikatsVerzeichnis, verzeichnis), IOPath.Combine(verzeichnisDerSicherung, verzeichnis), true, null, null, out err))
          {
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        err = $"Das Zertifikat kann nicht gesichert werden! {ex.Message}";
        Helper.DeleteDirectory(verzeichnisDerSicherung, true);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Takes the first valid non-CA certificate in the file and maps it to a SignatureAlgorithm;
    /// any failure gives Unbekannt with the reason in err.
    /// </summary>
    public SignatureAlgorithm GetSignaturalgorithmusDerZertifikatsdatei(string zertifikatsDatei,
      ProcedurePrefix verfahrensPraefix,
      bool validateCertificateIssuer,
      out string err)
    {
      if (!TryGetErstesGueltigesNichtRootZertifikat(zertifikatsDatei, verfahrensPraefix, validateCertificateIssuer,
        out X509Certificate2? x509Certificate, out err) || x509Certificate == null)
      {
        x509Certificate?.Dispose();
        return SignatureAlgorithm.Unbekannt;
      }

      // After a successful Try call the certificate belongs to this method, so it is disposed
      // here.
      using (x509Certificate)
      {
        return GetSignaturalgorithmus(x509Certificate);
      }
    }

    /// <summary>
    /// DakotaVariante.AG selects BN; every other variant selects IK.
    /// </summary>
    public ProcedurePrefix GetVerfahrenPrefix(DakotaVariante dakotaVariante)
    {
      return dakotaVariante == DakotaVariante.AG
        ? ProcedurePrefix.BN
        : ProcedurePrefix.IK;
    }

    /// <summary>
    /// Loads one block from a certificate file. Convert.FromBase64String ignores the line breaks
    /// the block splitter keeps. Bad Base64 or bad certificate data gives null, with the exception
    /// message in err.
    /// </summary>
    public X509Certificate2? GetX509Certificate(string zertifikat,
      out string err)
    {
      err = String.Empty;

      try
      {
        // X509CertificateLoader calls crypt32.dll, which Mono lacks. Mono reads DER and PEM only, so a block of a key list (bare Base64) is decoded first.
        return new X509Certificate2(zertifikat.TrimStart().StartsWith("-----", StringComparison.Ordinal) ? Encoding.ASCII.GetBytes(zertifikat) : Convert.FromBase64String(zertifikat));
      }
      catch (Exception ex)
      {
        err = $"Das Zertifikat kann nicht geladen werden! {ex.Message}";
        return null;
      }
    }

    /// <summary>
    /// Same result rules as the string overload, for certificate bytes that are already in memory.
    /// </summary>
    public X509Certificate2? GetX509Certificate(byte[] zertifikat,
      out string err)
    {
      err = String.Empty;

      try
      {
        return new X509Certificate2(zertifikat);
      }
      catch (Exception ex)
      {
        err = $"Das Zertifikat kann nicht geladen werden! {ex.Message}";
        return null;
      }
    }

    /// <summary>
    /// Löscht den Zertifikatsspeicher (Smile.cst) und die Kennwortdateien (*.pwd) im Zertifikatsverzeichnis.
    /// </summary>
    public static bool InitialisiereZertifikatsverzeichnis(string zertifikatsVerzeichnis,
      out string err)
    {
      err = String.Empty;

      try
      {
        // Smile.cst is deleted from both CertStor and UserKeys, and .pwd files only from UserKeys,
        // with names matched case-insensitively. A missing subdirectory makes Directory.GetFiles
        // throw, which returns false, and files deleted before that stay deleted.
        foreach (string verzeichnis in new[] { "CertStor", "UserKeys" })
        {
          foreach (string datei in System.IO.Directory.GetFiles(IOPath.Combine(zertifikatsVerzeichnis, verzeichnis)))
          {
            string dateiName = IOPath.GetFileName(datei);

            if (String.Equals(dateiName, "Smile.cst", StringComparison.OrdinalIgnoreCase)
                || (String.Equals(verzeichnis, "UserKeys", StringComparison.OrdinalIgnoreCase) && dateiName.EndsWith(".pwd", StringComparison.OrdinalIgnoreCase)))
            {
              IOFile.Delete(datei);
            }
          }
        }
      }
      catch (Exception ex)
      {
        err = $"Das Zertifikatsverzeichnis kann nicht initialisiert werden! {ex.Message}";
        return false;
      }

      return true;
    }

    /// <summary>
    /// A certificate counts as root when its first basic-constraints extension sets the CA flag, so
    /// an intermediate CA counts too. Null, or a certificate without that extension, gives false.
    /// </summary>
    public bool IsRootCertificate(X509Certificate2? x509Certificate)
    {
      if (x509Certificate != null)
      {
        foreach (X509Extension extension in x509Certificate.Extensions)
        {
          if (extension is X509BasicConstraintsExtension constraints)
          {
            return constraints.CertificateAuthority;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Liest die Zertifikate aus der (Verschlüsselungs)Datei.
    /// </summary>
    /// <param name="zertifikatsDatei">Pfad auf die Datei, die die (Verschlüsselungs)Zertifikate enthalten soll.</param>
    /// <param name="verfahrensPraefix">Verfahrens-Präfix des gewünschten Zertifikates</param>
    /// <param name="err">Enthält eine Fehlermeldung, falls die Zertifikat-Datei nicht gelesen werden kann.</param>
    /// <returns>Liste der Zertifikate</returns>
    public List<ZertifikatsDetails> LeseZertifikatsDatei(string zertifikatsDatei,
      ProcedurePrefix verfahrensPraefix,
      SignatureAlgorithm signaturAlgorithmusZugelassen,
      out string err)
    {
      // Reset here so that a cancel left over from an earlier read does not stop this one.
      CancelReadZertifikatsDatei = false;
      List<ZertifikatsDetails> zertifikate = [];

      if (!IOFile.Exists(zertifikatsDatei))
      {
        err = $"Die Datei \"{zertifikatsDatei}\" mit den Zertifikaten existiert nicht!";
        return zertifikate;
      }

      OnProgressChanged(0);

      // This first split only checks that the file can be read and holds at least one block. An
      // empty file returns an empty list with err empty.
      List<string>? certificates = GetCertificatesFromFile(zertifikatsDatei, out err);

      if (certificates == null || certificates.Count == 0 || !String.IsNullOrEmpty(err))
      {
        return zertifikate;
      }

      try
      {
        // The file is split again into blocks by the same blank-line rule that
        // GetCertificatesFromFile uses.
        certificates = [];

        using (StreamReader reader = new StreamReader(zertifikatsDatei, DakotaConstant.StandardEncoding))
        {
          StringBuilder certificateBuilder = new StringBuilder();

          string? line;
          while ((line = reader.ReadLine()) != null)
          {
            if (String.IsNullOrWhiteSpace(line))
            {
              if (certificateBuilder.Length > 0)
              {
                certificates.Add(certificateBuilder.ToString());
                certificateBuilder.Length = 0;
              }
            }
            else
            {
              certificateBuilder.AppendLine(line);
            }
          }

          if (certificateBuilder.Length > 0)
          {
            certificates.Add(certificateBuilder.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        err = $"Die Zertifikate können nicht aus der Datei \"{zertifikatsDatei}\" extrahiert werden! {ex.Message}";
        return zertifikate;
      }

      // Progress is handled blocks divided by total blocks; with 4 blocks, the second handled
      // block reports 2 / 4 * 100 = 50.
      long zaehlerIterationen = certificates.LongCount();
      long zaehlerAlt = 0;
      X509Certificate2? x509Certificate = null;

      try
      {
        foreach (string cert in certificates)
        {
          if (CancelReadZertifikatsDatei)
          {
            break;
          }

          try
          {
            // err is overwritten for each block, so after the loop it holds the message of the
            // last block parsed, or empty if that block loaded.
            x509Certificate = GetX509Certificate(cert, out err);

            // A block that cannot be parsed is counted and skipped without ending the read.
            if (x509Certificate == null)
            {
              zaehlerAlt++;
              OnProgressChanged((int)((double)zaehlerAlt / zaehlerIterationen * 100));
              continue;
            }

            string eMsg;

            // Issuer and subject prefix are always checked here. IsCertificateValid and
            // IsSignaturValid increment the counter themselves when they reject, so this loop
            // increments only after a null parse or an accepted certificate.
            if (!IsCertificateValid(x509Certificate, verfahrensPraefix, zertifikatsDatei, validateCertificateIssuer: true, ref zaehlerAlt, out eMsg))
            {
              OnProgressChanged((int)((double)zaehlerAlt / zaehlerIterationen * 100));
              continue;
            }

            if (!IsSignaturValid(x509Certificate, signaturAlgorithmusZugelassen, zertifikatsDatei, ref zaehlerAlt, out eMsg))
            {
              OnProgressChanged((int)((double)zaehlerAlt / zaehlerIterationen * 100));
              continue;
            }

            // CA certificates are not filtered out here; ZertifikatsDetails.IsRootCertificate
            // marks them.
            zertifikate.Add(GetCertificateDetails(x509Certificate, cert, verfahrensPraefix));
            zaehlerAlt++;
            OnProgressChanged((int)((double)zaehlerAlt / zaehlerIterationen * 100));
          }
          finally
          {
            x509Certificate?.Dispose();
          }
        }
      }
      finally
      {
        x509Certificate?.Dispose();
      }

      return zertifikate;
    }

    /// <summary>
    /// German-named alias of DeleteBackup.
    /// </summary>
    public bool LoescheSicherungsKopie(string datei,
      out string err)
    {
      return DeleteBackup(datei, out err);
    }

    /// <summary>
    /// Liest die Lizenzdatei "mf.dat".
    /// </summary>
    /// <param name="lizenzDatei">Pfad auf die Datei, die den Lizenzschlüssel enthält</param>
    /// <param name="securityNummer">Die in der Datei enthaltene Nummer zur Sicherheitsstufe (unverschlüsselt)</param>
    /// <param name="err">Enthält eine Fehlermeldung, falls kein Lizenzschlüssel gefunden wurde</param>
    /// <returns>Der Lizenzschlüssel</returns>
    public string ReadMfDat(string lizenzDatei,
      out int securityNummer,
      out string err)
    {
      err = String.Empty;
      securityNummer = 0;

      if (!IOFile.Exists(lizenzDatei))
      {
        err = $"Die Datei \"{lizenzDatei}\" ist nicht vorhanden!";
        return String.Empty;
      }

      // The write protection is removed first, and its error text is discarded.
      Helper.LoescheSchreibschutz(lizenzDatei, out _);

      FileStream? fs = null;

      try
      {
        fs = new FileStream(lizenzDatei, FileMode.Open, FileAccess.Read, FileShare.Read);

        if (fs.Length < 344) // 43 Datensätze zu je 8 Bytes (zwei 32-Bit-Werte) = 344 Bytes
        {
          err = $"Die Datei \"{lizenzDatei}\" ist keine gültige Lizenzdatei!";
          fs.Dispose();
          return String.Empty;
        }

        using (BinaryReader br = new BinaryReader(fs))
        {
          // The BinaryReader now owns the stream, so fs is cleared to keep the outer finally from
          // disposing it a second time.
          fs = null;

          try
          {
            string result = String.Empty;

            // Records are read in order, but only record 41 (the key plus 4711) and record 42 (the
            // security number) are used. Example: a stored value of 12350389 gives
            // Math.Abs(12350389 - 4711) = 12345678, formatted as "12345678", and 9422 gives
            // "00004711".
            for (int i = 0; i < 43; i++)
            {
              LicenseRecord mf = new LicenseRecord
              {
                position = br.ReadInt32(),
                wert = br.ReadInt32()
              };

              if (i == 41)
              {
                result = $"{Math.Abs(mf.wert - 4711):00000000}";
              }

              if (i == 42)
              {
                securityNummer = mf.wert;
              }
            }

            br.Close();
            return result;
          }
          catch (Exception ex)
          {
            err = $"Die Datei \"{lizenzDatei}\" kann nicht gelesen werden! {ex.Message}";
            return String.Empty;
          }
        }
      }
      catch (Exception ex)
      {
        err = $"Die Datei \"{lizenzDatei}\" kann nicht geöffnet werden! {ex.Message}";
        return String.Empty;
      }
      finally
      {
        fs?.Dispose();
      }
    }

    /// <summary>
    /// Copies file.SICH back over the file and file.SICH.AUF over file.AUF, skipping any backup
    /// that does not exist. The backups are kept, so DeleteBackup is a separate step. The first
    /// failed copy returns false, and the second copy is not attempted.
    /// </summary>
    public bool RestoreBackup(string datei,
      out string err)
    {
      err = String.Empty;

      (string source, string destination)[] files =
      [
        (datei + ".SICH", datei),
        (datei + ".SICH.AUF", datei + ".AUF"),
      ];

      foreach ((string source, string destination) in files)
      {
        if (IOFile.Exists(source))
        {
          try
          {
            IOFile.Copy(source, destination, overwrite: true);
          }
          catch (Exception ex)
          {
            err = $"Die Datei \"{source}\" konnte nicht nach \"{destination}\" kopiert werden: {ex.Message}";
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Schreibt den Lizenzschlüssel in die Datei "mf.dat"
    /// </summary>
    /// <param name="lizenzNummer">Die Lizenzummer, die geschrieben werden soll</param>
    /// <param name="lizenzDatei">Pfad auf die Datei, wo der Lizenzschlüssel hineingeschrieben werden soll.</param>
    /// <param name="err">Enthält eine Fehlermeldung, falls der Lizenzschlüssel nicht geschrieben werden kann.</param>
    /// <returns>True bei Erfolg, sonst false.</returns>
    public bool SchreibeLizenzSchluessel(string lizenzNummer,
      string lizenzDatei,
      out string err)
    {
      // The key is validated before the file is opened, so an invalid key leaves mf.dat unchanged.
      if (!IsValidLicenecKey(lizenzNummer, out err))
      {
        return false;
      }

      FileStream? fs = null;

      try
      {
        // FileMode.Open requires an existing file; a missing one throws and is reported by the
        // catch below. FileShare.None keeps other handles out while the file is written.
        fs = new FileStream(lizenzDatei, FileMode.Open, FileAccess.ReadWrite, FileShare.None);

        if (fs.Length < 344) // 43 Datensätze zu je 8 Bytes (zwei 32-Bit-Werte) = 344 Bytes
        {
          err = $"Die Datei \"{lizenzDatei}\" ist keine gültige Lizenzdatei!";
          fs.Dispose();
          return false;
        }

        LicenseRecord[] mfDat = SetMfDat(lizenzNummer);

        using (BinaryWriter bw = new BinaryWriter(fs))
        {
          // Cleared because the BinaryWriter now owns and disposes the stream.
          fs = null;

          // Writes 50 records of 8 bytes, 400 bytes in all, from the start of the file; this
          // overwrites the first 400 bytes or extends a shorter file, and ReadMfDat reads only the
          // first 43 records.
          for (int i = 0; i < 50; i++)
          {
            bw.Write(mfDat[i].position);
            bw.Write(mfDat[i].wert);
          }

          bw.Flush();
          bw.Close();
          return true;
        }
      }
      catch (Exception ex)
      {
        err = $"Die Datei \"{lizenzDatei}\" kann nicht geschrieben werden! {ex.Message}";
        return false;
      }
      finally
      {
        fs?.Dispose();
      }
    }

    /// <summary>
    /// German-named alias of RestoreBackup.
    /// </summary>
    public bool SicherungsKopieWiederherstellen(string datei,
      out string err)
    {
      return RestoreBackup(datei, out err);
    }

    /// <summary>
    /// Copies each subdirectory from a backup made by ErstelleSicherungsKopieDesZertifikats back
    /// into the certificate directory, creating the target subdirectory first. The backup directory
    /// is deleted only after all four copies succeed.
    /// </summary>
    public bool StelleSicherungskopieDesZertifikatsWiederHer(string zertifikatsVerzeichnis,
      string verzeichnisDerSicherung,
      out string err)
    {
      err = String.Empty;

      try
      {
        foreach (string verzeichnis in ZertifikatsUnterverzeichnisse)
        {
          if (!Helper.CreateDirectory(IOPath.Combine(zertifikatsVerzeichnis, verzeichnis), out err))
          {
            return false;
          }

          if (!Helper.CopyDirectory(IOPath.Combine(verzeichnisDerSicherung, verzeichnis), IOPath.Combine(zertifikatsVerzeichnis, verzeichnis), true, null, null, out err))
          {
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        err = $"Das Zertifikat kann nicht rückgesichert werden! {ex.Message}";
        return false;
      }

      Helper.DeleteDirectory(verzeichnisDerSicherung, true);

      return true;
    }

    /// <summary>
    /// When overwriting is requested and both files exist, the target is deleted first, because the
    /// two-argument File.Move throws if the target exists. Without overwrite, an existing target
    /// makes File.Move throw and returns false. A missing source is not an error: nothing is moved
    /// and true is returned.
    /// </summary>
    public bool VerschiebeDatei(string quellDateiname,
      string zielDateiname,
      bool ueberschreiben,
      out string err)
    {
      err = String.Empty;

      if (ueberschreiben && IOFile.Exists(quellDateiname) && IOFile.Exists(zielDateiname))
      {
        try
        {
          IOFile.Delete(zielDateiname);
        }
        catch (Exception ex)
        {
          err = $"Die Datei \"{zielDateiname}\" kann nicht gelöscht werden! {ex.Message}";
          return false;
        }
      }

      if (IOFile.Exists(quellDateiname))
      {
        try
        {
          IOFile.Move(quellDateiname, zielDateiname);
        }
        catch (Exception ex)
        {
          err = $"Die Datei \"{quellDateiname}\" kann nicht in \"{zielDateiname}\" umbenannt werden! {ex.Message}";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft ob die übergebene Datei als Entschlüsselungszertifikat verwendet werden kann.
    /// </summary>
    /// <param name="zertifikatsDatei">Pfad auf die zu prüfende Zertifikatsdatei</param>
    /// <param name="verfahrensPraefix">Verfahrens-Präfix des gewünschten Zertifikates</param>
    /// <returns>True, wenn die Datei als Verschlüsselungsschlüsseldatei verwendet werden kann, andernfalls False.</returns>
    public bool ZertifikatsdateiZulaessig(string zertifikatsDatei,
      ProcedurePrefix verfahrensPraefix,
      SignatureAlgorithm? erlaubterSignaturAlgorithmus,
      bool validateCertificateIssuer,
      out string err)
    {
      if (!TryGetErstesGueltigesNichtRootZertifikat(zertifikatsDatei, verfahrensPraefix, validateCertificateIssuer,
        out X509Certificate2? x509Certificate, out err) || x509Certificate == null)
      {
        x509Certificate?.Dispose();
        return false;
      }

      using (x509Certificate)
      {
        SignatureAlgorithm zertifikatssignaturAlgorithmus = GetSignaturalgorithmus(x509Certificate);

        // A null allowed algorithm never equals the computed value, so passing null rejects every
        // file.
        if (zertifikatssignaturAlgorithmus != erlaubterSignaturAlgorithmus)
        {
          err = $"Die Datei \"{zertifikatsDatei}\" ist nicht zulässig, da der Signaturalgorithmus {zertifikatssignaturAlgorithmus} und nicht {erlaubterSignaturAlgorithmus} ist!";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// RandomNumberGenerator.GetInt32 excludes max, so (0, int.MaxValue) yields 0 through
    /// int.MaxValue - 1. If min is not below max, ArgumentException is thrown.
    /// </summary>
    private int GenerateRandomNumber(int min,
      int max)
    {
      if (min >= max)
      {
        throw new ArgumentException("min muss kleiner als max sein");
      }

      return RandomNumberGenerator.GetInt32(min, max);
    }

    /// <summary>
    /// Splits the file into blocks at blank or whitespace-only lines. Each block keeps its lines
    /// with line breaks, and a run of blank lines never produces an empty block; for example, lines
    /// A, B, blank, blank, C give two blocks, A plus B and C. An empty file yields an empty list,
    /// and a read error yields null with err set.
    /// </summary>
    private List<string>? GetCertificatesFromFile(string zertifikatsDatei,
      out string err)
    {
      err = String.Empty;

      try
      {
        List<string> certificates = [];

        using (StreamReader reader = new StreamReader(zertifikatsDatei, DakotaConstant.StandardEncoding))
        {
          StringBuilder certificateBuilder = new StringBuilder();

          string? line;
          while ((line = reader.ReadLine()) != null)
          {
            if (String.IsNullOrWhiteSpace(line))
            {
              if (certificateBuilder.Length > 0)
              {
                certificates.Add(certificateBuilder.ToString());
                certificateBuilder.Length = 0;
              }
            }
            else
            {
              certificateBuilder.AppendLine(line);
            }
          }

          if (certificateBuilder.Length > 0)
          {
            certificates.Add(certificateBuilder.ToString());
          }
        }

        return certificates;
      }
      catch (Exception ex)
      {
        err = $"Die Zertifikate können nicht aus der Datei \"{zertifikatsDatei}\" extrahiert werden! {ex.Message}";
        return null;
      }
    }

    /// <summary>
    /// Fills ZertifikatsDetails from the comma-split Subject. An OU part that starts with the
    /// procedure prefix has the prefix removed and is passed to IdNummer.IsValid with length 8 for
    /// BN or 9 for IK; an accepted value becomes Id. Otherwise the first OU part becomes the
    /// institution with its quotes removed, and the first CN part becomes the contact. Example:
    /// with IK, OU=IK123456789 is checked as 123456789 with length 9.
    /// </summary>
    private ZertifikatsDetails GetCertificateDetails(X509Certificate2 x509Certificate,
      string zertifikat,
      ProcedurePrefix verfahrensPraefix)
    {
      string id = String.Empty;
      string institution = String.Empty;
      string ansprechpartner = String.Empty;
      string[] teile = x509Certificate.Subject.Split(',');

      foreach (string t in teile)
      {
        string teil = t.Trim();
        string ouTeil = String.Empty;
        int laenge = verfahrensPraefix == ProcedurePrefix.BN ? 8 : 9;

        if (teil.StartsWith($"OU={verfahrensPraefix}", StringComparison.CurrentCultureIgnoreCase))
        {
          ouTeil = teil.Replace($"OU={verfahrensPraefix}", String.Empty);
        }

        if (IdNummer.IsValid(ouTeil, laenge))
        {
          id = ouTeil;
        }
        else if (institution.IsEmpty() && teil.StartsWith("OU=", StringComparison.CurrentCultureIgnoreCase))
        {
          institution = teil.Replace("OU=", String.Empty);
          institution = institution.TrimStart('"');
          institution = institution.TrimEnd('"');
          institution = institution.Trim();
        }
        else if (ansprechpartner.IsEmpty() && teil.StartsWith("CN=", StringComparison.CurrentCultureIgnoreCase))
        {
          ansprechpartner = teil.Replace("CN=", String.Empty);
        }
      }

      return new ZertifikatsDetails
      {
        CertificateData = zertifikat,
        Id = id,
        Ansprechpartner = ansprechpartner,
        SerienNummer = x509Certificate.GetSerialNumberString(),
        Institution = institution,
        GueltigVon = DateTime.Parse(x509Certificate.GetEffectiveDateString()),
        GueltigBis = DateTime.Parse(x509Certificate.GetExpirationDateString()),
        IsRootCertificate = IsRootCertificate(x509Certificate)
      };
    }

    /// <summary>
    /// Maps key size and signature name to an algorithm. A 2048-bit RSA key with sha1RSA gives
    /// Sha1, and with sha256RSA gives Sha256. A 4096-bit RSA key gives RSASSA_PSS whatever its
    /// signature name. Anything else, including a non-RSA key (size 0), gives Unbekannt.
    /// </summary>
    private SignatureAlgorithm GetSignaturalgorithmus(X509Certificate2 x509Certificate)
    {
      int keyLength = x509Certificate.GetRSAPublicKey()?.KeySize ?? 0;

      if (keyLength == 2048)
      {
        if (String.Equals(x509Certificate.SignatureAlgorithm.FriendlyName, "sha1RSA", StringComparison.InvariantCultureIgnoreCase))
        {
          return SignatureAlgorithm.Sha1;
        }

        if (String.Equals(x509Certificate.SignatureAlgorithm.FriendlyName, "sha256RSA", StringComparison.InvariantCultureIgnoreCase))
        {
          return SignatureAlgorithm.Sha256;
        }
      }

      return keyLength == 4096 ? SignatureAlgorithm.RSASSA_PSS : SignatureAlgorithm.Unbekannt;
    }

    /// <summary>
    /// Unbekannt as the prefix accepts every certificate. Otherwise, when validateCertificateIssuer
    /// is set, the issuer must contain one of ZulaessigeAussteller. The subject must always contain
    /// an OU= part, and with validateCertificateIssuer it must contain OU= followed by BN or IK.
    /// Each rejection increments count for the caller's progress, and a subject without OU= returns
    /// false with err left empty.
    /// </summary>
    private bool IsCertificateValid(X509Certificate2 x509Certificate,
      ProcedurePrefix verfahrensPraefix,
      string zertifikatsDatei,
      bool validateCertificateIssuer,
      ref long count,
      out string err)
    {
      err = String.Empty;

      if (verfahrensPraefix == ProcedurePrefix.Unbekannt)
      {
        return true;
      }

      if (validateCertificateIssuer
          && !ZulaessigeAussteller.Any(aussteller => x509Certificate.Issuer.Contains(aussteller, StringComparison.OrdinalIgnoreCase)))
      {
        err = $"Der Aussteller \"{x509Certificate.Issuer}\" ist nicht zulässig!";
        count++;
        return false;
      }

      // ID nummer
      if (x509Certificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) < 0)
      {
        count++;
        return false;
      }

      if (validateCertificateIssuer)
      {
        // prüfen des Kostenträger-Kennzeichen (BN oder IK)
        if (x509Certificate.Subject.IndexOf($"OU={verfahrensPraefix}", StringComparison.OrdinalIgnoreCase) < 0)
        {
          err = $"Die Datei \"{zertifikatsDatei}\" ist für dieses Verfahren nicht zulässig!";
          count++;
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Unbekannt as the allowed algorithm accepts every certificate. Otherwise the computed
    /// algorithm must match exactly, and a mismatch increments count.
    /// </summary>
    private bool IsSignaturValid(X509Certificate2 x509Certificate,
      SignatureAlgorithm signaturAlgorithmusZugelassen,
      string zertifikatsDatei,
      ref long count,
      out string err)
    {
      err = String.Empty;

      if (signaturAlgorithmusZugelassen == SignatureAlgorithm.Unbekannt)
      {
        return true;
      }

      SignatureAlgorithm zertifikatssignaturAlgorithmus = GetSignaturalgorithmus(x509Certificate);

      if (zertifikatssignaturAlgorithmus != signaturAlgorithmusZugelassen)
      {
        err = $"Die Datei \"{zertifikatsDatei}\" ist nicht zulässig, da der Signaturalgorithmus {zertifikatssignaturAlgorithmus} und nicht {signaturAlgorithmusZugelassen} ist!";
        count++;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Accepts exactly eight characters that parse as a long of at least 4711. Example: "00004711"
    /// passes, "00004710" fails on the minimum, and "1234567" fails on length.
    /// </summary>
    private bool IsValidLicenecKey(string lizenzNummer,
      out string err)
    {
      err = String.Empty;

      if (lizenzNummer.Length != 8)
      {
        err = "Die Lizenummer muss 8-stellig sein!";
        return false;
      }

      if (!long.TryParse(lizenzNummer, out long lizenzNummerNumerisch))
      {
        err = "Die Lizenummer muss numerisch sein!";
        return false;
      }

      if (lizenzNummerNumerisch < 4711)
      {
        err = "Die Lizenummer muss größer als oder gleich 4711 sein!";
        return false;
      }

      if (lizenzNummerNumerisch > 1000004710)
      {
        err = $"Die Lizenummer muss kleiner als {999995288} sein!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Values above 100 are capped at 100. The handler is copied to a local first, so an
    /// unsubscribe between the null check and the call cannot cause a NullReferenceException.
    /// </summary>
    private void OnProgressChanged(int progress)
    {
      if (progress > 100)
      {
        progress = 100;
      }

      var handler = ProgressChanged;

      if (handler != null)
      {
        try
        {
          handler(this, new ProgressChangedEventArgs(progress, null));
        }
        catch (InvalidOperationException)
        {
          // No synchronization context assigned to our test!
        }
      }
    }

    /// <summary>
    /// Builds 50 records: records 2, 5 and 13 stay zero, and every other record gets a random
    /// position and value. Then record 41 stores the key plus 4711, and record 42 stores 0 for key
    /// 4711 and 9 for any other key; record 42 is the security number that ReadMfDat returns.
    /// Example: key 12345678 stores 12350389.
    /// </summary>
    private LicenseRecord[] SetMfDat(string lizenzNummer)
    {
      LicenseRecord[] mfDat = new LicenseRecord[50];

      for (int i = 0; i < 50; i++)
      {
        mfDat[i] = new LicenseRecord
        {
          position = 0,
          wert = 0
        };

        switch (i)
        {
          case 2:
          case 5:
          case 13:
            //'Doppelwerte unterbinden
            continue;
        }

        mfDat[i].position = GenerateRandomNumber(0, int.MaxValue);
        mfDat[i].wert = GenerateRandomNumber(0, int.MaxValue);

        if (i == 41)
        {
          mfDat[i].wert = Convert.ToInt32(lizenzNummer) + 4711;
        }

        if (i == 42)
        {
          mfDat[i].wert = Convert.ToInt32(lizenzNummer) == 4711 ? 0 : 9;
        }
      }

      return mfDat;
    }

    /// <summary>
    ///   Liefert das erste Zertifikat aus einer Zertifikatsdatei im PEM-Format, welches kein Root-Zertifikat ist.
    ///   Das RootZertifikat ist in der Regel das letzte Zertifikat in der Datei, da man die Zertifikate aufsteigend anordnen soll.
    /// </summary>
    /// <param name="zertifikatsDatei">Pfad auf die Datei mit den RSA-Zertifikaten im PEM-Format</param>
    /// <param name="verfahrensPraefix">Verfahrens-Präfix des gewünschten Zertifikates</param>
    /// <param name="zertifikat">(OUT) x509Certificate2-Zertifikat, wenn gefunden. Bitte zur Vermeidung von Memory-Leaks freigeben.</param>
    /// <param name="err">Fehlertext falls nicht erfolgreich.</param>
    /// <returns>True bei Erfolg, sonst false.</returns>
    private bool TryGetErstesGueltigesNichtRootZertifikat(string zertifikatsDatei,
      ProcedurePrefix verfahrensPraefix,
      bool validateCertificateIssuer,
      out X509Certificate2? zertifikat,
      out string err)
    {
      zertifikat = null;

      if (!IOFile.Exists(zertifikatsDatei))
      {
        err = $"Die Datei \"{zertifikatsDatei}\" mit den Zertifikaten existiert nicht!";
        return false;
      }

      List<string>? certificates = GetCertificatesFromFile(zertifikatsDatei, out err);

      if (certificates == null || certificates.Count == 0 || !String.IsNullOrEmpty(err))
      {
        return false;
      }

      // Blocks are tried in file order. An unparsable block, or an invalid non-CA certificate,
      // ends the search with false. A CA certificate is disposed and skipped whether it is valid
      // or not. The first valid non-CA certificate is handed to the caller, who must dispose it.
      foreach (string cert in certificates)
      {
        X509Certificate2? x509Certificate = GetX509Certificate(cert, out err);

        if (x509Certificate == null)
        {
          return false;
        }

        // A fresh counter for each block; only LeseZertifikatsDatei uses the count, for its
        // progress.
        long zaehlerAlt = 0;

        if (!IsCertificateValid(x509Certificate, verfahrensPraefix, zertifikatsDatei, validateCertificateIssuer, ref zaehlerAlt, out err))
        {
          if (IsRootCertificate(x509Certificate))
          {
            x509Certificate.Dispose();
            continue;
          }

          x509Certificate.Dispose();
          return false;
        }

        if (IsRootCertificate(x509Certificate))
        {
          x509Certificate.Dispose();
        }
        else
        {
          zertifikat = x509Certificate;
          return true;
        }
      }

      err = $"Die Datei \"{zertifikatsDatei}\" enthält keine Zertifikate oder ausschließlich Root-Zertifikate!";
      return false;
    }

    /// <summary>
    /// One mf.dat record, written and read as two 32-bit integers with the position first, 8 bytes
    /// in all.
    /// </summary>
    private class LicenseRecord
    {
      public int position;
      public int wert;
    }

    /// <summary>
    /// The subdirectories copied by the certificate backup and restore methods.
    /// </summary>
    private static readonly string[] ZertifikatsUnterverzeichnisse = ["CertReqs", "CertRpls", "CertStor", "UserKeys"];

    /// <summary>
    /// Matched as case-insensitive substrings of the issuer name in IsCertificateValid.
    /// </summary>
    internal static List<string> ZulaessigeAussteller =
    [
      "Datenaustausch im Gesundheits- und Sozialwesen",
      "SOLRATIA TrustCenter fuer Arbeitgeber",
      "SOLRATIA TrustCenter fuer sonstige Leistungserbringer",
      "DKTIG TrustCenter fuer Krankenhaeuser und Leistungserbringer PKC"
    ];
  }
}
