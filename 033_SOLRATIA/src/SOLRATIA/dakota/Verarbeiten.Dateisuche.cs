/*
 * Scans the configured input directories, builds one GefundeneDatei entry per file, and classifies
 * and validates each entry before it is processed. SucheDateienInVerzeichnissen walks every
 * directory type and hands each directory to TrageDateienInDieListeEin. That method picks a
 * handler by file name and directory type: status query, receipt, order record (.AUF), payload
 * file or encrypted file. Handlers do not throw per-file problems; they set IgnoriereDatei and
 * PruefFehler on the entry and log a warning, and every entry is still added to the list. Backup
 * copies (.SICH/.sich) are restored here when found, and the two SicherungsKopie methods delete or
 * restore them later.
 */
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.dakota.Zip;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace SOLRATIA.dakota;

/// <summary>
///  Klasse zum durchsuchen von Unterverzeichnisse nach Dateien und zum Verarbeiten
/// </summary>
public partial class Verarbeiten
{
  /// <summary>
  /// Classifies an order-record file by its directory. In the data directory it first restores a
  /// ".sich.auf" backup name, then requires the matching payload file and, for the LE variant, an
  /// exact record size. In the encrypted-input directory it requires the payload file and then
  /// copies header fields from the matching encrypted entry.
  /// </summary>
  private void SetzeWerteFuerAuftragsSatzDatei(GefundeneDatei gefundeneDatei, List<GefundeneDatei> gefundeneDateien, out string err)
  {
    err = string.Empty;
    if (gefundeneDatei.VerzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
    {
      gefundeneDatei.DateiTyp = DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei;
      // Name rebuild example: "ABC.SICH.AUF" keeps everything before the last 9 characters ("ABC")
      // and appends the last 4 characters (".AUF"). The result is "ABC.AUF", and the extension
      // keeps its original casing.
      if (gefundeneDatei.Dateiname.EndsWith(".sich.auf", StringComparison.OrdinalIgnoreCase))
      {
        // Datei wiederhergestellen (.sich.auf -> .auf)
        string dateiname = $"{gefundeneDatei.Dateiname[..^$".sich.auf".Length]}{gefundeneDatei.Dateiname[^$".auf".Length..]}";
        string dateipfad = $"{gefundeneDatei.Dateipfad[..^$".sich.auf".Length]}{gefundeneDatei.Dateipfad[^$".auf".Length..]}";
        // If the restored name already exists, nothing is moved. The entry is switched to that
        // existing file below only if its payload file is present.
        if (!File.Exists(dateipfad))
        {
          try
          {
            File.Move(gefundeneDatei.Dateipfad, dateipfad);
            gefundeneDatei.Dateipfad = dateipfad;
            gefundeneDatei.Dateiname = dateiname;
          }
          catch (Exception ex)
          {
            // On a failed rename the entry keeps its backup name and is marked ignored; the later
            // payload and size checks are skipped.
            err = $"Die Datei \"{gefundeneDatei.Dateiname}\" kann nicht umbenannt werden. {ex.Message}";
            gefundeneDatei.IgnoriereDatei = true;
            gefundeneDatei.PruefFehler = err;
            Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
            return;
          }
        }
        // This runs whether the file was moved or the target already existed. Without a payload
        // file for the restored path, the entry keeps its current path, and the check below then
        // looks up the payload for that path.
        if (File.Exists(Helper.GetNutzdatenDatei(dateipfad, out _)))
        {
          gefundeneDatei.Dateipfad = dateipfad;
          gefundeneDatei.Dateiname = dateiname;
        }
      }
      // A non-empty err means the payload name could not be derived, so the record is kept and
      // only reported. An empty err means the payload is simply missing, so the order record is
      // also deleted from disk.
      if (!File.Exists(Helper.GetNutzdatenDatei(gefundeneDatei.Dateipfad, out err)))
      {
        gefundeneDatei.DateiTyp = DakotaConstant.FileType.AuftragsSatzDateiOhneNutzdatenDatei;
        string warning;
        if (!err.IsEmpty())
        {
          warning = $"Die Nutzdatendatei zu der Auftragssatzdatei \"{gefundeneDatei.Dateipfad}\" kann nicht bestimmt werden!";
        }
        else
        {
          warning = $"Die Nutzdatendatei zu der Auftragssatzdatei \"{gefundeneDatei.Dateipfad}\" fehlt! Die Auftragssatzdatei wird nicht verarbeitet und gelöscht.";
          if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
          {
            Logger.LogWarning("{Warning}", err);
          }
        }
        gefundeneDatei.IgnoriereDatei = true;
        gefundeneDatei.PruefFehler = warning;
        Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
        return;
      }
      // Only the LE variant enforces the fixed record size. A read error from GetFileLength is
      // reported as is, and it takes precedence over the size mismatch message.
      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.LE)
      {
        if (Helper.GetFileLength(gefundeneDatei.Dateipfad, out err) != AuftragsSatz.Length)
        {
          if (!err.IsEmpty())
          {
            gefundeneDatei.IgnoriereDatei = true;
            gefundeneDatei.PruefFehler = err;
            Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
            return;
          }
          string meldung = $"Die Auftragssatzdatei \"{gefundeneDatei.Dateipfad + ".AUF"}\" hat nicht die vorgeschriebene Größe von {AuftragsSatz.Length} Byte! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!";
          gefundeneDatei.IgnoriereDatei = true;
          gefundeneDatei.PruefFehler = meldung;
          Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
          return;
        }
      }
    }
    else if (gefundeneDatei.VerzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien)
    {
      // The type is set before the payload check so the copy step in
      // SetzeWerteFuerVerschluesselteDatei takes its order-record branch.
      gefundeneDatei.DateiTyp = DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei;
      if (!File.Exists(Helper.GetNutzdatenDatei(gefundeneDatei.Dateipfad, out err)))
      {
        gefundeneDatei.DateiTyp = DakotaConstant.FileType.AuftragsSatzDateiOhneNutzdatenDatei;
        string warning;
        if (!err.IsEmpty())
        {
          warning = $"Die Nutzdatendatei zu der Auftragssatzdatei \"{gefundeneDatei.Dateipfad}\" kann nicht bestimmt werden!";
        }
        else
        {
          warning = $"Die Nutzdatendatei zu der Auftragssatzdatei \"{gefundeneDatei.Dateipfad}\" fehlt! Die Auftragssatzdatei wird nicht verarbeitet und gelöscht.";
          if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
          {
            Logger.LogWarning("{Warning}", err);
          }
        }
        gefundeneDatei.IgnoriereDatei = true;
        gefundeneDatei.PruefFehler = warning;
        Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
        return;
      }
      // Only entries already in gefundeneDateien are searched, so the header fields are filled
      // only when the encrypted file was listed before its .AUF record.
      SetzeWerteFuerVerschluesselteDatei(gefundeneDatei, gefundeneDateien);
    }
  }

  /// <summary>
  /// Validates a payload file in stages, and the first failure marks the entry ignored and returns.
  /// The stages are: the name is an allowed identifier (restoring a ".sich" backup if that makes it
  /// allowed), LE order-record presence and size, then extraction and checking of the file
  /// information.
  /// </summary>
  private void SetzeWerteFuerNutzdatenDatei(GefundeneDatei gefundeneDatei)
  {
    if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.NutzdatenDatei)
    {
      return;
    }
    #region DateiZugelassen prüfen
    // Prüfung auf Kennung, Dateiname auf Gültigkeit prüfen und entsprechend des IgnoriereKennungen-Flags die Datei verarbeiten
    gefundeneDatei.DateiZugelassen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.DateiKennungZulaessig(gefundeneDatei.Dateiname,
      FunktionenCore.FunktionenCore.ProgrammArgumente.IgnoriereVerfahrensKennungen || FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IgnoriereVerfahrensKennungen);
    // The ignore-identifier flag is true if either the command-line argument or the configured
    // option is set.
    if (!gefundeneDatei.DateiZugelassen)
    {
      bool istSichWiederhergestellt = false;
      if (gefundeneDatei.Dateiname.EndsWith(".sich", StringComparison.OrdinalIgnoreCase))
      {
        // Example: "X.sich" becomes "X". The backup is restored only if "X" passes the identifier
        // check and no file "X" exists yet; otherwise the naming-convention error below is raised.
        string dateiname = gefundeneDatei.Dateiname[..^".sich".Length];
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.DateiKennungZulaessig(dateiname,
          FunktionenCore.FunktionenCore.ProgrammArgumente.IgnoriereVerfahrensKennungen || FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IgnoriereVerfahrensKennungen))
        {
          string dateipfad = gefundeneDatei.Dateipfad[..^".sich".Length];
          if (!File.Exists(dateipfad))
          {
            bool aufUmbenannt = false;
            try
            {
              // For LE the companion "X.sich.AUF" is renamed to "X.AUF" first, so the payload and
              // its order record keep matching names.
              if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.LE)
              {
                // AUF-Datei mit umbenennen
                if (File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
                {
                  File.Move(gefundeneDatei.Dateipfad + ".AUF", dateipfad + ".AUF");
                  aufUmbenannt = true;
                }
              }

              // If this rename fails after the order record was already moved, the record is
              // renamed back to its backup name.
              File.Move(gefundeneDatei.Dateipfad, dateipfad);
              gefundeneDatei.Dateipfad = dateipfad;
              gefundeneDatei.Dateiname = dateiname;
              istSichWiederhergestellt = true;
            }
            catch (Exception ex)
            {
              string meldung = $"Die Datei \"{gefundeneDatei.Dateiname}\" kann nicht umbenannt werden. {ex.Message}";
              // The flag records whether the companion rename already happened, so a rollback is
              // attempted only when there is something to undo. A failed rollback is only logged.
              if (aufUmbenannt)
              {
                try
                {
                  File.Move(dateipfad + ".AUF", gefundeneDatei.Dateipfad + ".AUF");
                }
                catch (Exception exAuf)
                {
                  Logger.LogWarning("{Warning}", exAuf.Message);
                }
              }
              gefundeneDatei.IgnoriereDatei = true;
              gefundeneDatei.PruefFehler = meldung;
              Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
              return;
            }
          }
        }
      }
      // Reached when the name is not allowed and no backup was restored, including the case where
      // the restored target already exists.
      if (!istSichWiederhergestellt)
      {
        string meldung = $"Die Datei \"{gefundeneDatei.Dateiname}\" entspricht nicht der Namenskonvention (z.B. {(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "EDUA0xxx" : "ESOL0xxx")})! Führen Sie ggf. ein Stammdatenupdate aus.";
        gefundeneDatei.IgnoriereDatei = true;
        gefundeneDatei.PruefFehler = meldung;
        Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
        return;
      }
    }
    #endregion
    // For LE, a missing .AUF is tolerated in two cases: all identifiers are allowed and a default
    // order record is configured, or encryption for a specific recipient is requested with a
    // non-blank recipient id.
    if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.LE && !File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
    {
      if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen || FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz == null)
      {
        if (!FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger || string.IsNullOrWhiteSpace(FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId))
        {
          gefundeneDatei.DateiTyp = DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei;
          gefundeneDatei.PruefFehler = $"Die Auftragssatzdatei \"{gefundeneDatei.Dateipfad}.AUF\" ist nicht vorhanden! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!";
          gefundeneDatei.IgnoriereDatei = true;
          Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
          return;
        }
      }
    }
    // The size check runs only when the .AUF exists. The err declared here is reused by the two
    // processing steps below.
    if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.LE && File.Exists(gefundeneDatei.Dateipfad + ".AUF") && (Helper.GetFileLength(gefundeneDatei.Dateipfad + ".AUF", out string err) != AuftragsSatz.Length))
    {
      if (!err.IsEmpty())
      {
        Logger.LogWarning("{Warning}", err);
        gefundeneDatei.IgnoriereDatei = true;
        gefundeneDatei.PruefFehler = err;
        Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
        return;
      }
      string meldung = $"Die Auftragssatzdatei \"{gefundeneDatei.Dateipfad}\" hat nicht die vorgeschriebene Größe von {AuftragsSatz.Length} Byte! Bitte setzen Sie sich mit dem Lieferanten des Abrechnungsprogramms in Verbindung!";
      gefundeneDatei.IgnoriereDatei = true;
      gefundeneDatei.PruefFehler = meldung;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
      return;
    }
    #region Verarbeitung
    // Extraction must succeed before the check runs, because the check works on the information
    // that extraction stores on the entry.
    if (!ErmittleDateiInformationenDerUnverschluesseltenNutzdatenDatei(gefundeneDatei, out err))
    {
      gefundeneDatei.IgnoriereDatei = true;
      gefundeneDatei.PruefFehler = err;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
      return;
    }
    if (!PruefeDateiInformationenDerUnverschluesseltenNutzdatenDatei(gefundeneDatei, out err))
    {
      gefundeneDatei.IgnoriereDatei = true;
      gefundeneDatei.PruefFehler = err;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
      return;
    }
    #endregion
  }

  /// <summary>
  /// Reads an eXTra receipt file and attaches a cloned receipt item with server, URL and transport
  /// header procedure. The item is attached before the sender check, so a receipt for another id
  /// still carries it but is marked ignored.
  /// </summary>
  private void SetzeWerteFuerQuittung(GefundeneDatei gefundeneDatei, out string err)
  {
    err = string.Empty;
    gefundeneDatei.UebertragungsArt = TransmissionType.Http;
    gefundeneDatei.DateiTyp = DakotaConstant.FileType.ExtraQuittung;
    Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
    // The active certificate is required even on the non-AG path below; without one this method
    // throws instead of recording an entry error.
    Konfiguration.Zertifikat cert = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ?? throw new InvalidOperationException("aktivesZertifikat ist null.");
    // Only the AG variant processes receipts. Any other variant deletes the file and marks the
    // entry ignored.
    if (variante.VarianteTyp is not DakotaVariante.AG)
    {
      string warning = $"Die Datei \"{gefundeneDatei.Dateipfad}\" wird mit {variante.Name} nicht verarbeitet und gelöscht!";
      gefundeneDatei.IgnoriereDatei = true;
      gefundeneDatei.PruefFehler = warning;
      Logger.LogWarning("{Meldung}", warning);
      if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
      {
        Logger.LogWarning("{Warning}", err);
      }
      return;
    }
    // Only the part of the name before the first underscore is passed to LeseQuittung. A name
    // without an underscore passes the whole name.
    string[] dateiname = gefundeneDatei.Dateiname.Split('_');
    if (dateiname.Length < 1)
    {
      gefundeneDatei.PruefFehler = $"Die Quittung \"{gefundeneDatei.Dateiname}\" wird nicht verarbeitet, da der Dateiname nicht zulässig ist!";
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
      return;
    }
    var extraCore = new DakotaXml(ServiceProvider.GetRequiredService<ILogger<DakotaXml>>(), Helper);
    if (!extraCore.LeseQuittung(gefundeneDatei.Dateipfad, dateiname[0], gefundeneDatei.Guid, out var dakotaQuittung, variante, cert.Antrag.Id, out err) ||
        dakotaQuittung == null)
    {
      // A false result can arrive without an error text, so a fallback message ensures PruefFehler
      // is never blank.
      if (string.IsNullOrWhiteSpace(err))
      {
        err = $"Die Quittung \"{gefundeneDatei.Dateiname}\" wird nicht verarbeitet, da dakotaQuittung null ist!";
      }
      gefundeneDatei.PruefFehler = err;
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Warning}", err);
      return;
    }
    // The first character of the procedure code is dropped before the configuration lookups, so
    // Verfahren must be at least one character long or the range throws.
    string verfahren = dakotaQuittung.Verfahren[1..];
    if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.QuittungViaExtra(verfahren, dakotaQuittung.PackageReceiverID))
    {
      gefundeneDatei.PruefFehler = $"Die Quittung \"{gefundeneDatei.Dateiname}\" wird nicht verarbeitet, da das Verfahren \"{verfahren}\" oder die Datenannahmestelle \"{dakotaQuittung.PackageReceiverID}\" über keinen Kommunikationsserver quittiert wird!";
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
      return;
    }
    // Server and URL are set on the original item before it is cloned, so the clone carries them.
    // TransportHeaderProcedure is set on the clone only.
    dakotaQuittung.ExtraServer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(verfahren, dakotaQuittung.PackageReceiverID);
    dakotaQuittung.Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(dakotaQuittung.ExtraServer);
    gefundeneDatei.DakotaQuittung = (QuittungItem?)dakotaQuittung.Clone();
    gefundeneDatei.DakotaQuittung.TransportHeaderProcedure = FunktionenCore.FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(gefundeneDatei.DakotaQuittung.Verfahren, gefundeneDatei.DateiTyp);
    // The sender id is compared case-insensitively with the id of the active certificate's
    // request.
    if (!string.Equals(cert.Antrag.Id, dakotaQuittung.PackageSenderID, StringComparison.OrdinalIgnoreCase))
    {
      gefundeneDatei.PruefFehler = $"Die Quittung \"{gefundeneDatei.Dateiname}\" wird nicht verarbeitet, da sie nicht zur {variante.IdBezeichnung} \"{cert.Antrag.Id}\" des aktuellen Zertifikats, sondern zur {variante.IdBezeichnung} \"{dakotaQuittung.PackageSenderID}\" gehört!";
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Meldung}", gefundeneDatei.PruefFehler);
    }
  }

  /// <summary>
  /// Reads an eXTra status query file, checks that all required data is present, and stores a clone
  /// on the entry. Unlike receipts, the HTTP transmission type is set only after the variant check,
  /// so a deleted non-AG file keeps its default transmission type.
  /// </summary>
  private void SetzeWerteFuerStatusabfrage(GefundeneDatei gefundeneDatei, out string err)
  {
    err = string.Empty;
    gefundeneDatei.DateiTyp = DakotaConstant.FileType.ExtraStatusabfrage;

    Variante.Variante variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
    if(variante.VarianteTyp is not DakotaVariante.AG)
    {
      string warning = $"Die Datei \"{gefundeneDatei.Dateipfad}\" wird mit {variante.Name} nicht verarbeitet und gelöscht!";
      gefundeneDatei.IgnoriereDatei = true;
      gefundeneDatei.PruefFehler = warning;
      Logger.LogWarning("{Meldung}", warning);
      // Datei löschen
      if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
      {
        Logger.LogWarning("{Warning}", err);
      }
      return;
    }
    gefundeneDatei.UebertragungsArt = TransmissionType.Http;
    var extraCore = new DakotaXml(ServiceProvider.GetRequiredService<ILogger<DakotaXml>>(), Helper);
    // Failure and a null result are treated the same. PruefFehler takes whatever err the reader
    // returned.
    if (!extraCore.LeseStatusabfrage(gefundeneDatei.Dateipfad, out var dakotaStatusabfrage, variante, out err) ||
        dakotaStatusabfrage == null)
    {
      gefundeneDatei.PruefFehler = err;
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Warning}", err);
      return;
    }
    // Sind alle Daten zur Statusabfrage vorhanden?
    if (!DakotaStatusabfrageGueltig(dakotaStatusabfrage, out err))
    {
      gefundeneDatei.PruefFehler = err;
      gefundeneDatei.IgnoriereDatei = true;
      Logger.LogWarning("{Warning}", err);
      return;
    }

    gefundeneDatei.DakotaStatusabfrage = (StatusabfrageFile?)dakotaStatusabfrage.Clone();
  }

  /// <summary>
  /// Fills sender, receiver and procedure fields of an encrypted file or its order record. Entries
  /// of other types pass through unchanged.
  /// </summary>
  private void SetzeWerteFuerVerschluesselteDatei(GefundeneDatei gefundeneDatei, IEnumerable<GefundeneDatei> gefundeneDateien)
  {
    switch (gefundeneDatei.DateiTyp)
    {
      case DakotaConstant.FileType.VerschluesselteDatei:
        // These defaults are derived without a sender and stay in place when no readable .AUF
        // exists.
        gefundeneDatei.AbsenderEigner = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(null, GetVerschluesselungsVerfahren(), FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
        gefundeneDatei.EmpfaengerNutzer = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(null, GetVerschluesselungsVerfahren(), FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
        if (File.Exists(gefundeneDatei.Dateipfad + ".AUF"))
        {
          var auftragsSatz = new AuftragsSatz();
          if (auftragsSatz.Read(gefundeneDatei.Dateipfad + ".AUF", out _))
          {
            gefundeneDatei.AbsenderEigner = auftragsSatz.AbsenderEigner.Trim();
            gefundeneDatei.AbsenderPhysikalisch = auftragsSatz.AbsenderPhysikalisch.Trim();
            gefundeneDatei.EmpfaengerNutzer = auftragsSatz.EmpfaengerNutzer.Trim();
            gefundeneDatei.EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim();
            // Characters at indexes 1 to 3 are taken and trimmed. For example, "X123..." gives
            // "123". The field must be at least four characters long.
            gefundeneDatei.VerfahrenKennung = auftragsSatz.VerfahrenKennung[1..4].Trim();
          }
        }
        // The cash type is derived again from the sender, which is either the .AUF value or the
        // default set above.
        gefundeneDatei.KassenArt = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.AbsenderEigner, GetVerschluesselungsVerfahren(), FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
        // Local time to the second in yyyyMMdd_HHmmss form, so encrypted files handled in the same
        // second get the same value.
        gefundeneDatei.VerzeichnisMitZeitStempel = $"{DateTime.Now:yyyyMMdd_HHmmss}";
        break;
      case DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei:
        // Dropping the last four characters turns "X.AUF" into "X", the path of the encrypted file
        // this record belongs to. The path match ignores case.
        string dateipfad = gefundeneDatei.Dateipfad[0..^4];
        foreach (GefundeneDatei datei in gefundeneDateien)
        {
          if (datei.DateiTyp is DakotaConstant.FileType.VerschluesselteDatei && string.Equals(datei.Dateipfad, dateipfad, StringComparison.OrdinalIgnoreCase))
          {
            gefundeneDatei.AbsenderEigner = datei.AbsenderEigner;
            gefundeneDatei.AbsenderPhysikalisch = datei.AbsenderPhysikalisch;
            gefundeneDatei.EmpfaengerNutzer = datei.EmpfaengerNutzer;
            gefundeneDatei.EmpfaengerPhysikalisch = datei.EmpfaengerPhysikalisch;
            gefundeneDatei.VerfahrenKennung = datei.VerfahrenKennung;
            gefundeneDatei.KassenArt = datei.KassenArt;
            gefundeneDatei.VerzeichnisMitZeitStempel = datei.VerzeichnisMitZeitStempel;
            break;
          }
        }
        break;
    }
  }

  /// <summary>
  /// Removes the backups of a processed file: "X.SICH", "X.SICH.AUF" and, for archives, the order
  /// record. It stops and reports at the first removal that fails, so later files may remain.
  /// </summary>
  private bool SicherungsKopieLoeschen(GefundeneDatei datei, out string err)
  {
    if (!EntferneDatei($"{datei.Dateipfad}.SICH", out err))
    {
      return false;
    }
    if (!EntferneDatei($"{datei.Dateipfad}.SICH.AUF", out err))
    {
      return false;
    }
    if (datei.Dateipfad.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
    {
      // Example: "A.zip" becomes "A.auf", the lowercase order-record name next to the archive.
      string dateipfad = datei.Dateipfad[..^4]; // xxx.zip -> xxx
      dateipfad += ".auf"; // xxx.auf
      if (!EntferneDatei(dateipfad, out err))
      {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Copies "X.SICH" back over "X" and, only if present, "X.SICH.AUF" over "X.AUF". The first step
  /// has no existence check, so a missing main backup is reported by KopiereDatei.
  /// </summary>
  private bool SicherungsKopieWiederHerstellen(GefundeneDatei datei, out string err)
  {
    if (!KopiereDatei($"{datei.Dateipfad}.SICH", datei.Dateipfad, out err))
    {
      return false;
    }
    string dateipfad = $"{datei.Dateipfad}.SICH.AUF";
    if (File.Exists(dateipfad))
    {
      if (!KopiereDatei(dateipfad, $"{datei.Dateipfad}.AUF", out err))
      {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Sucht alle Dateien in den Verzeichnis-Unterverzeichnissen und trägt sie in eine Liste
  /// </summary>
  /// <param name="gefundeneDateien"></param>
  /// <param name="err"></param>
  /// <returns>Die Liste der gefundenen Dateien</returns>
  private bool SucheDateienInVerzeichnissen(out List<GefundeneDatei> gefundeneDateien, out string err)
  {
    // Any directory error aborts the whole search and returns false; entries collected before that
    // point stay in the out list.
    Logger.LogInformation("suche nach Dateien");

    err = string.Empty;
    gefundeneDateien = [];

    foreach (VerzeichnisTypEnum verzeichnisTyp in Enum.GetValues(typeof(VerzeichnisTypEnum)))
    {
      string[] unterverzeichnisse = [];
      // The search directory is resolved before the decryption check, so it is looked up even for
      // types that are skipped.
      string suchVerzeichnis = GetSuchVerzeichnis(verzeichnisTyp);
      if (IsEntschluesseln(verzeichnisTyp))
      {
        continue;
      }
      Logger.LogInformation("Durchsuche Verzeichnis \"{SuchVerzeichnis}\"", suchVerzeichnis);
      // Das Eingangsverzeichnis für verschlüsselte Dateien hat keine UVs
      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.LE && verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
      {
        try
        {
          unterverzeichnisse = Directory.GetDirectories(suchVerzeichnis);
        }
        catch (Exception ex)
        {
          err = $"Das Verzeichnis \"{suchVerzeichnis}\" kann nicht durchsucht werden! {ex.Message}";
          Logger.LogWarning("{Warning}", err);
          return false;
        }
      }

      foreach (string unterverzeichnis in unterverzeichnisse)
      {
        List<GefundeneDatei> gefundeneDateienImEingang;
        // Dateien in den UVs
        if (!TrageDateienInDieListeEin(unterverzeichnis, verzeichnisTyp, out gefundeneDateienImEingang, out err))
        {
          return false;
        }
        gefundeneDateien.AddRange(gefundeneDateienImEingang);
      }

      // Dateien im Hauptverzeichnis

      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp is DakotaVariante.AG || verzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien)
      {

        if (!TrageDateienInDieListeEin(suchVerzeichnis, verzeichnisTyp, out var gefundeneDateienImEingang, out err))
        {
          return false;
        }
        gefundeneDateien.AddRange(gefundeneDateienImEingang);
      }
    }
    // Prüfe, ob echte und Test-Datenem gemischt sind
    if (EchtUndTestDatenGemischt(gefundeneDateien))
    {
      err = "Test- und Echtdaten dürfen nicht gleichzeitig verarbeitet werden!";
      return false;
    }

    return true;
  }

  /// <summary>
  /// Trägt die gefundenen Dateien in die Liste ein.
  /// </summary>
  /// <param name="verzeichnis"></param>
  /// <param name="verzeichnisTyp"></param>
  /// <param name="gefundeneDateien"></param>
  /// <param name="err"></param>
  /// <returns></returns>
  private bool TrageDateienInDieListeEin(string verzeichnis, VerzeichnisTypEnum verzeichnisTyp, out List<GefundeneDatei> gefundeneDateien, out string err)
  {
    err = string.Empty;
    gefundeneDateien = [];
    // Kürze die Dateinamen bei der Verarbeitung vom Datenverzeichnis
    if (verzeichnisTyp is VerzeichnisTypEnum.Datenverzeichnis && !KuerzeDateinamen(verzeichnis, out err))
    {
      return false;
    }
    string[] dateien;
    try
    {
      dateien = Directory.GetFiles(verzeichnis);
    }
    catch (Exception ex)
    {
      err = $"Das Verzeichnis \"{verzeichnis}\" kann nicht durchsucht werden! {ex.Message}";
      return false;
    }
    Logger.LogInformation("{Anzahl} Datei(en) unter \"{Verzeichnis}\" gefunden", dateien.Length, verzeichnis);
    foreach (string dateipfad in dateien)
    {
      GefundeneDatei gefundeneDatei = CreateGefundeneDatei(dateipfad, verzeichnisTyp, verzeichnis);
      // Matching order: the exact name "Statusabfrage.xml" first, then ".qit.xml", then ".AUF",
      // all ignoring case. A file like "X.sich.AUF" is therefore treated as an order record, and
      // "X.sich" as a payload file.
      if (string.Equals(gefundeneDatei.Dateiname, "Statusabfrage.xml", StringComparison.OrdinalIgnoreCase))
      {
        // The counters rise when a file is matched, before its handler runs, so they include files
        // the handler later ignores or deletes.
        AnzahlExtraStatusabfragen++;
        SetzeWerteFuerStatusabfrage(gefundeneDatei, out err);
      }
      else if (gefundeneDatei.Dateiname.EndsWith(".qit.xml", StringComparison.OrdinalIgnoreCase))
      {
        AnzahlExtraQuittungen++;
        SetzeWerteFuerQuittung(gefundeneDatei, out err);
      }
      else if (gefundeneDatei.Dateiname.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase))
      {
        // The per-directory list is passed so an encrypted file's order record can copy the fields
        // of an encrypted entry listed earlier.
        SetzeWerteFuerAuftragsSatzDatei(gefundeneDatei, gefundeneDateien, out err);
      }
      else
      {
        // For any other directory type, no DateiTyp is set here and the entry is added unchanged.
        switch (gefundeneDatei.VerzeichnisTyp)
        {
          case VerzeichnisTypEnum.Datenverzeichnis:
            AnzahlNutzdatenDateien++;
            gefundeneDatei.DateiTyp = DakotaConstant.FileType.NutzdatenDatei;
            // The source encoding is set before validation so the file information extracted in
            // SetzeWerteFuerNutzdatenDatei can use it.
            gefundeneDatei.SourceFileEncoding = VerarbeitenService.GetSourceFileEncoding();
            SetzeWerteFuerNutzdatenDatei(gefundeneDatei);
            break;
          case VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien:
            AnzahlVerschluesselteDateien++;
            gefundeneDatei.DateiTyp = DakotaConstant.FileType.VerschluesselteDatei;
            SetzeWerteFuerVerschluesselteDatei(gefundeneDatei, gefundeneDateien);
            break;
        }
      }
      // This runs for every entry, ignored ones included, and each entry is added even when a
      // handler marked it ignored or deleted its file.
      VerifyKontaktEmailAdresse(gefundeneDatei);
      gefundeneDateien.Add(gefundeneDatei);
    }
    return true;
  }
}
