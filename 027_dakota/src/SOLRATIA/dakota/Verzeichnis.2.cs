/*
 * Loads, validates and saves the program's working directories, which live as keys in the
 * "VERZEICHNIS" section of a configuration file accessed through a Konfiguration instance.
 * GetVerzeichnis reads every key, trims trailing backslashes, can replace an unusable backup path
 * and write it back, and then validates. SetVerzeichnis validates first and writes afterwards.
 * Validation runs VerzeichnisPruefen (drive type through LaufwerkGeeignet, directory creation, a
 * write probe, a location rule) on each directory and then VerzeichnisseVerschieden for pairwise
 * uniqueness. Two flags, both true after construction, switch these checks off, and every failure
 * is reported as false plus an out message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota
{
  public class Verzeichnis
  {
    #region ### Eigene Enums ###

    /// <summary>
    /// Eine Liste der möglichen internen Verzeichnis-Typen
    /// </summary>
    public enum VerzeichnisEnum
    {
      /// <summary>
      /// Each member has a display name in GetVerzeichnisName. AusgabeVerzeichnis has no matching
      /// property in this class and appears only in GetVerzeichnisName and LaufwerkGeeignet.
      /// </summary>
      Daten
      , Protokoll
      , Versand
      , Backup
      , EingangVerschluesselt
      , AusgangEntschluesselt
      , Extra
      , ExtraInfo
      , AusgabeVerzeichnis
    }

    #endregion Eigene Enums

    #region ### Eigene Klassen ###

    /// <summary>
    /// Pairs a directory type with its path so that VerzeichnisseVerschieden can name both types
    /// when two paths clash.
    /// </summary>
    public class VerzeichnisEintrag
    {
      #region ### Eigenschaften ###

      /// <summary>
      /// Ruft den Verzeichnis-Typ ab oder legt diesen fest.
      /// </summary>
      public VerzeichnisEnum VerzeichnisTyp
      {
        get;
        set;
      }

      /// <summary>
      /// Ruft die Pfadnamen ab oder legt diese fest.
      /// </summary>
      public string Pfadnamen
      {
        get;
        set;
      }

      #endregion Eigenschaften
    }

    #endregion Eigene Klasse

    #region ### Felder ###

    /// <summary>
    /// Supplies value reading and writing, error wrapping, the installation type, the program
    /// variant and the system directories used throughout the class.
    /// </summary>
    private readonly Konfiguration _konfiguration;
    /// <summary>
    /// Recomputed on every access. ClientSystemVerzeichnis is used when it is non-empty, otherwise
    /// SystemVerzeichnis, and the result is combined with the fixed file name pattern.
    /// </summary>
    private string _konfigurationsdatei
    {
      get
      {
        return Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "Konfig.???");
      }
    }

    #endregion Felder

    #region ### Konstruktoren ###

    public Verzeichnis(Konfiguration konfiguration)
    {
      _konfiguration = konfiguration;

      // Both flags start true, so a new instance validates fully: empty entries fail, missing
      // directories are created and write access is probed.
      VerzeichnisseBeimLesenPruefen = true;
      VerzeichnisseBeimSchreibenPruefen = true;
    }

    #endregion Konstruktoren

    #region ### Eigenschaften ###

    /// <summary>
    /// Legt fest, ob die Verzeichnisse für DAKOTA geprüft werden sollen
    /// </summary>
    public bool VerzeichnisseBeimLesenPruefen
    {
      // Callers can set this flag but not read it. When it is false, VerzeichnisPruefen and
      // VerzeichnisseVerschieden accept everything and GetVerzeichnis no longer replaces the
      // backup path, so it governs more than reading.
      private get;
      set;
    }

    /// <summary>
    /// Legt fest, ob die Verzeichnisse für DAKOTA geprüft werden sollen
    /// </summary>
    public bool VerzeichnisseBeimSchreibenPruefen
    {
      // Only has an effect while VerzeichnisseBeimLesenPruefen is true. True means full checks
      // with directory creation and a write probe; false means non-empty paths only need to pass
      // Helper.PathValid, and empty paths are accepted.
      private get;
      set;
    }

    /// <summary>
    /// Das Verzeichnis für die Daten
    /// </summary>
    public string Daten
    {
      get;
      set;
    }

    /// <summary>
    /// Das Verzeichnis für die Protokolldateien
    /// </summary>
    public string Protokoll
    {
      get;
      set;
    }

    /// <summary>
    /// Das Verzeichnis für die Versand-Verschlüsselungen
    /// </summary>
    public string Versand
    {
      get;
      set;
    }

    /// <summary>
    /// Das Verzeichnis für die Backup-Verschlüsselungen
    /// </summary>
    public string Backup
    {
      get;
      set;
    }

    public string EingangVerschluesselt
    {
      get;
      set;
    }

    public string AusgangEntschluesselt
    {
      get;
      set;
    }

    /// <summary>
    /// Ruft die Extra-Eigenschaft ab oder legt diese fest.
    /// </summary>
    public string Extra
    {
      get;
      set;
    }

    /// <summary>
    /// Ruft die ExtraInfo-Eigenschaft ab.
    /// </summary>
    public string ExtraInfo
    {
      // Filled only by GetVerzeichnis, from the KOMMAILFUNC key and only for the eXTra_SV variant.
      get;
      private set;
    }

    #endregion Eigenschaften

    #region ### Methoden ###

    /// <summary>
    /// Aktuelle Verzeichnisse auslesen
    /// </summary>
    /// <returns></returns>
    public bool GetVerzeichnis(out string err)
    {
      // An empty file name makes the two-argument overload use the default configuration file.
      return GetVerzeichnis(string.Empty, out err);
    }

    /// <summary>
    /// Aktuelle Verzeichnisse auslesen
    /// </summary>
    /// <param name="datei"></param>
    /// <returns></returns>
    public bool GetVerzeichnis(string datei, out string err)
    {
      string pfadUndDateiname;

      // With no explicit file, the default path is passed by ref to KonfigurationsdateiExistiert.
      // With an explicit file, the file must first exist on disk.
      if (string.IsNullOrEmpty(datei))
      {

        pfadUndDateiname = _konfigurationsdatei;
        if (!_konfiguration.KonfigurationsdateiExistiert(ref pfadUndDateiname, Konfiguration.ZugriffEnum.Lesen))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", pfadUndDateiname);
          return false;
        }
      }
      else
      {
        if (!File.Exists(datei))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
          return false;
        }

        pfadUndDateiname = datei;
      }

      // Runs on both branches, so an explicit file also passes the read-access check. Because
      // pfadUndDateiname is passed by ref, the path used by all reads below is whatever this call
      // leaves there.
      if (!_konfiguration.KonfigurationsdateiExistiert(ref pfadUndDateiname, Konfiguration.ZugriffEnum.Lesen))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", pfadUndDateiname);
        return false;
      }

      // Daten-Verzeichnis
      Daten = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "DATEN", out err);
      // LeseWert signals failure through a non-empty err, which GetErr combines with the file
      // path. Reading stops at the first failing key, and properties assigned earlier keep their
      // new values.
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }
      // The length guard keeps a drive root intact: "C:\" has length 3 and stays as it is, while
      // "D:\Daten\" has length 9 and becomes "D:\Daten". TrimEnd removes every trailing backslash,
      // not just one.
      if (!string.IsNullOrEmpty(Daten) && Daten.Length > 3)
        Daten = Daten.TrimEnd('\\');

      // Protokolldatei-Verzeichnis
      Protokoll = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "PROTO", out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }
      if (!string.IsNullOrEmpty(Protokoll) && Protokoll.Length > 3)
        Protokoll = Protokoll.TrimEnd('\\');

      // Versand-Verzeichnis
      Versand = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "VERSAND", out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }
      if (!string.IsNullOrEmpty(Versand) && Versand.Length > 3)
        Versand = Versand.TrimEnd('\\');

      // Backup-Verzeichnis
      Backup = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "BACKUP", out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }

      // Wenn der Backup-Pfad leer ist oder im Windows-Verzeichnis liegt: ersetzen!!!
      var ersetzeBackup = string.IsNullOrEmpty(Backup);
      if (!ersetzeBackup)
      {
        // WINDIR is read from the environment. When it is unset, empty, or reading it throws,
        // C:\Windows is used instead.
        var pfadWindir = string.Empty;
        try
        {
          pfadWindir = Environment.GetEnvironmentVariable("WINDIR");
          if (string.IsNullOrEmpty(pfadWindir))
            pfadWindir = @"C:\Windows";
        }
        catch
        {
          pfadWindir = @"C:\Windows";
        }
        // A case-insensitive prefix test. With WINDIR "C:\Windows", a backup path
        // "c:\windows\temp" is flagged for replacement.
        ersetzeBackup = Backup.StartsWith(pfadWindir, StringComparison.OrdinalIgnoreCase);
      }
      // Replacement happens only while reading checks are enabled. The base folder is
      // CommonApplicationData for a shared system directory and the user's Personal folder when
      // the system directory is per user.
      if (VerzeichnisseBeimLesenPruefen && ersetzeBackup)
      {
        Backup = Environment.GetFolderPath(!_konfiguration.GetSystemVerzeichnis.SystemVerzeichnisProBenutzer ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.Personal);
        // Only the shared location gets the extra "SOLRATIA" level. Combining with an empty string
        // leaves the path as it was.
        Backup = Path.Combine(Backup, !_konfiguration.GetSystemVerzeichnis.SystemVerzeichnisProBenutzer ? "SOLRATIA" : string.Empty);
        // The leaf folder depends on the variant. For example, a shared setup with eXTra_SV yields
        // CommonApplicationData\SOLRATIA\dakota_s, and a per-user setup with another variant
        // yields Personal\dakota_le.
        Backup = Path.Combine(Backup, _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.eXTra_SV ? "dakota_s" : "dakota_le");

        // The replacement is written to the file at once, so the next read finds it. A write
        // failure aborts loading, with the message wrapped by SetErr.
        if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "BACKUP", Backup, out err))
        {
          err = _konfiguration.SetErr(pfadUndDateiname, err);
          return false;
        }
      }
      // Trimming runs after any replacement, so a replaced path is normalised the same way as one
      // read from the file.
      if (!string.IsNullOrEmpty(Backup) && Backup.Length > 3)
        Backup = Backup.TrimEnd('\\');

      // Eingangsverzeichnis für verschlüsselte Dateien
      EingangVerschluesselt = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "ENCIN", out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }
      // Evtl. vorhandenen Backslash am ende entfernen
      if (!string.IsNullOrEmpty(EingangVerschluesselt) && EingangVerschluesselt.Length > 3)
        EingangVerschluesselt = EingangVerschluesselt.TrimEnd('\\');

      // Ausgangsverzeichnis für entschlüsselte Dateien
      AusgangEntschluesselt = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "ENCOUT", out err);
      if (!string.IsNullOrEmpty(err))
      {
        err = _konfiguration.GetErr(pfadUndDateiname, err);
        return false;
      }
      // Evtl. vorhandenen Backslash am ende entfernen
      if (!string.IsNullOrEmpty(AusgangEntschluesselt) && AusgangEntschluesselt.Length > 3)
        AusgangEntschluesselt = AusgangEntschluesselt.TrimEnd('\\');

      // Extra-Verzeichnis
      if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.eXTra_SV)
      {
        // Extra and ExtraInfo are read only for eXTra_SV. For other variants these properties are
        // not touched here and keep any value they already had.
        Extra = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "EXTRA", out err);
        if (!string.IsNullOrEmpty(err))
        {
          err = _konfiguration.GetErr(pfadUndDateiname, err);
          return false;
        }
        // Evtl. vorhandenen Backslash am ende entfernen
        if (!string.IsNullOrEmpty(Extra) && Extra.Length > 3)
          Extra = Extra.TrimEnd('\\');

        // Extra-Informationsverzeichnis
        ExtraInfo = _konfiguration.LeseWert(pfadUndDateiname, "VERZEICHNIS", "KOMMAILFUNC", out err);
        if (!string.IsNullOrEmpty(err))
        {
          err = _konfiguration.GetErr(pfadUndDateiname, err);
          return false;
        }
        // Evtl. vorhandenen Backslash am ende entfernen
        if (!string.IsNullOrEmpty(ExtraInfo) && ExtraInfo.Length > 3)
          ExtraInfo = ExtraInfo.TrimEnd('\\');
      }

      // Verzeichnisse auf gültigen Wert prüfen
      if (!VerzeichnisseZulaessig(out err))
      {
        // Validation runs last, once every property is assigned. With the flags set it can create
        // missing directories and probe-write files. Its message is returned without GetErr
        // wrapping.
        return false;
      }

      return true;    // alles 0.K.
    }

    /// <summary>
    /// Verzeichnisse schreiben
    /// </summary>
    /// <returns></returns>
    public bool SetVerzeichnis(out string err)
    {
      return SetVerzeichnis(string.Empty, out err);
    }

    /// <summary>
    /// Verzeichnisse schreiben
    /// </summary>
    /// <param name="datei"></param>
    /// <returns></returns>
    public bool SetVerzeichnis(string datei, out string err)
    {
      string pfadUndDateiname;

      // The default file is checked for write access. An explicit file is used as given, without
      // an existence check.
      if (string.IsNullOrEmpty(datei))
      {
        pfadUndDateiname = _konfigurationsdatei;
        if (!_konfiguration.KonfigurationsdateiExistiert(ref pfadUndDateiname, Konfiguration.ZugriffEnum.Schreiben))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", pfadUndDateiname);
          return false;
        }
      }
      else
      {
        pfadUndDateiname = datei;
      }

      // Verzeichnisse auf gültigen Wert prüfen
      if (!VerzeichnisseZulaessig(out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Daten-Verzeichnis
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "DATEN", Daten, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Protokolldatei-Verzeichnis
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "PROTO", Protokoll, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Versand-Verzeichnis
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "VERSAND", Versand, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Backup-Verzeichnis
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "BACKUP", Backup, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Eingangsverzeichnis für verschlüsselte Dateien
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "ENCIN", EingangVerschluesselt, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Ausgangsverzeichnis für entschlüsselte Dateien
      if (!_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "ENCOUT", AusgangEntschluesselt, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Extra-Verzeichnis
      if (!string.IsNullOrEmpty(Extra) && !_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "EXTRA", Extra, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      // Extra-Informationsverzeichnis
      if (!string.IsNullOrEmpty(ExtraInfo) && !_konfiguration.SchreibeWert(pfadUndDateiname, "VERZEICHNIS", "KOMMAILFUNC", ExtraInfo, out err))
      {
        err = _konfiguration.SetErr(pfadUndDateiname, err);
        return false;
      }

      return true;    // alles 0.K.
    }

    /// <summary>
    /// Auslesen des Namen des Verzeichnistyps
    /// </summary>
    /// <param name="verzeichnisTyp"></param>
    /// <returns></returns>
    public string GetVerzeichnisName(VerzeichnisEnum verzeichnisTyp)
    {
      // Every current member has a case, so the default branch only sees numeric values outside
      // the enum: (VerzeichnisEnum)42 gives "42-Verzeichnis".
      switch (verzeichnisTyp)
      {
        case VerzeichnisEnum.Daten:
          return "Datenverzeichnis";
        case VerzeichnisEnum.Protokoll:
          return "Protokollverzeichnis";
        case VerzeichnisEnum.Versand:
          return "Versandverzeichnis";
        case VerzeichnisEnum.Backup:
          return "Backupverzeichnis";
        case VerzeichnisEnum.EingangVerschluesselt:
          return "Eingangsverzeichnis verschlüsselter Dateien";
        case VerzeichnisEnum.AusgangEntschluesselt:
          return "Ausgangsverzeichnis entschlüsselter Dateien";
        case VerzeichnisEnum.Extra:
          return "eXTra-Verzeichnis";
        case VerzeichnisEnum.ExtraInfo:
          return "eXTra-Informationsverzeichnis";
        case VerzeichnisEnum.AusgabeVerzeichnis:
          return "Ausgabeverzeichnis";
        default:
          return string.Format(StringHelper.FormatProvider, "{0}-Verzeichnis", verzeichnisTyp);
      }
    }

    /// <summary>
    /// Prüft, ob die aktuellen Verzeichnisse zulässig sind
    /// </summary>
    /// <returns></returns>
    public bool VerzeichnisseZulaessig(out string err)
    {
      // Prüfe das Daten-Verzeichnis
      if (!VerzeichnisPruefen(Daten, VerzeichnisEnum.Daten, _konfiguration.InstallationsTyp, out err))
      {
        // Checks stop at the first invalid directory, and the detail from VerzeichnisPruefen is
        // prefixed with that directory's display name. Backup is not checked here; it only enters
        // the uniqueness test.
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.Daten), err);
        return false;
      }

      // Prüfe das Protokoll-Verzeichnis
      if (!VerzeichnisPruefen(Protokoll, VerzeichnisEnum.Protokoll, _konfiguration.InstallationsTyp, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.Protokoll), err);
        return false;
      }

      // Prüfe das Versand-Verzeichnis
      if (!VerzeichnisPruefen(Versand, VerzeichnisEnum.Versand, _konfiguration.InstallationsTyp, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.Versand), err);
        return false;
      }

      // Prüfe das Eingangsverzeichnis verschlüsselter Dateien
      if (!VerzeichnisPruefen(EingangVerschluesselt, VerzeichnisEnum.EingangVerschluesselt, _konfiguration.InstallationsTyp, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.EingangVerschluesselt), err);
        return false;
      }

      // Prüfe das Ausgangsverzeichnis entschlüsselter Dateien
      if (!VerzeichnisPruefen(AusgangEntschluesselt, VerzeichnisEnum.AusgangEntschluesselt, _konfiguration.InstallationsTyp, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.AusgangEntschluesselt), err);
        return false;
      }

      // Prüfe das eXTra-Verzeichnis
      if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.eXTra_SV && !VerzeichnisPruefen(Extra, VerzeichnisEnum.Extra, _konfiguration.InstallationsTyp, out err))
      {
        // Extra is checked only for eXTra_SV, and with write checks on an empty value fails.
        // ExtraInfo, below, is checked only when it is also non-empty.
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.Extra), err);
        return false;
      }

      // Prüfe das eXTra-Informationsverzeichnis
      if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.eXTra_SV && !string.IsNullOrEmpty(ExtraInfo) && !VerzeichnisPruefen(ExtraInfo, VerzeichnisEnum.ExtraInfo, _konfiguration.InstallationsTyp, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Wert für das {0} ist nicht zulässig! {1}", GetVerzeichnisName(VerzeichnisEnum.ExtraInfo), err);
        return false;
      }

      // Uniqueness is tested only after each directory passed on its own. Its message is passed
      // through unchanged.
      if (!VerzeichnisseVerschieden(out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüft, ob das angegebene Verzeichnis zulässig ist
    /// </summary>
    /// <param name="verzeichnis"></param>
    /// <param name="verzeichnisTyp"></param>
    /// <param name="installationsTyp"></param>
    /// <returns></returns>
    public bool VerzeichnisPruefen(string verzeichnis, VerzeichnisEnum verzeichnisTyp, KonfigurationCore.InstallationsTypEnum installationsTyp, out string err)
    {
      // Starting with an empty message means a true result always comes with an empty err.
      err = string.Empty;

      // Falls die Prüfung für das anlegen der Verzeichnisse deaktiviert ist, keine Überprüfung durchführen
      if (!VerzeichnisseBeimLesenPruefen)
      {
        return true;
      }

      // With write checks on, an empty entry is rejected before any drive or file-system work.
      if (VerzeichnisseBeimSchreibenPruefen && string.IsNullOrEmpty(verzeichnis))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Verzeichniseintrag ist leer!");
        return false;
      }

      if (!VerzeichnisseBeimSchreibenPruefen)
      {
        // Syntax-only mode: the directory need not exist and an empty value passes.
        if (!string.IsNullOrEmpty(verzeichnis) && !Helper.PathValid(verzeichnis))
        {
          err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen!", verzeichnis);
          return false;
        }
      }
      else
      {
        // Laufwerk geeignet?
        if (!LaufwerkGeeignet(verzeichnis, verzeichnisTyp, out err))
        {
          return false;
        }

        // Falls das Verzeichnis nicht existiert, versuche es anzulegen
        if (!Directory.Exists(verzeichnis))
        {
          // Helper.CreateDirectory reports its own failure text through err, which is returned as
          // it is.
          if (!Helper.CreateDirectory(verzeichnis, out err))
          {
            return false;
          }
        }

        // Auf Schreibzugriff prüfen
        if (VerzeichnisseBeimSchreibenPruefen)
        {
          // Write access is probed by creating a randomly named file, closing it at once and
          // deleting it. An exception in either step becomes an access error carrying the
          // exception message.
          string tmpPath = Path.GetRandomFileName();
          try
          {
            using (File.Create(Path.Combine(verzeichnis, tmpPath))) { }
          }
          catch(Exception ex)
          {
            err = string.Format(StringHelper.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", verzeichnis, ex.Message);
            return false;
          }
          try
          {
            if (File.Exists(Path.Combine(verzeichnis, tmpPath)))
              File.Delete(Path.Combine(verzeichnis, tmpPath));
          }
          catch (Exception ex)
          {
            err = string.Format(StringHelper.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", verzeichnis, ex.Message);
            return false;
          }
        }

        // Backup leaves after the drive, creation and write checks, so the location rule below
        // never applies to it.
        if (verzeichnisTyp == VerzeichnisEnum.Backup)
        {
          // Für BACKUPs gelten unterschiedliche Regeln als bei den anderen Verzeichnissen
          return true;
        }
        // Prüfe des Installationstypen (Client- oder Server-Installation)
        switch (installationsTyp)
        {
          // Client installations require the path to start with the user's Personal folder,
          // compared case-insensitively. Server installations, below, require
          // CommonApplicationData. Any other installation type has no location rule.
          case KonfigurationCore.InstallationsTypEnum.ClientInstallation:
            try
            {
              string pfad = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
              if (!verzeichnis.StartsWith(pfad, StringComparison.OrdinalIgnoreCase))
              {
                err = string.Format(StringHelper.FormatProvider, "Das {1} muss sich unter \"{0}\" befinden!", Win32.GetDisplayName(pfad), GetVerzeichnisName(verzeichnisTyp));
                return false;
              }
            }
            catch (Exception ex)
            {
              err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis der eigenen Dateien kann nicht bestimmt werden! {0}", ex.Message);
              return false;
            }
            break;
          case KonfigurationCore.InstallationsTypEnum.ServerInstallation:
            try
            {
              string pfad = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
              if (!verzeichnis.StartsWith(pfad, StringComparison.OrdinalIgnoreCase))
              {
                err = string.Format(StringHelper.FormatProvider, "Das {1} muss sich unter \"{0}\" befinden!", Win32.GetDisplayName(pfad), GetVerzeichnisName(verzeichnisTyp));
                return false;
              }
            }
            catch (Exception ex)
            {
              err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für programmspezifische Dateien kann nicht bestimmt werden! {0}", ex.Message);
              return false;
            }
            break;
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft, ob das eingegebene Verzeichnis zulässig ist.
    /// Für folgende Laufwerks-Typen soll eine Fehlermeldung angezeigt werden:
    /// - unknown
    /// - CD-Rom
    /// - Ramdisk
    /// - Wechselplatte für die Verzeichnisse DATEN, PROTO, VERSAND, eXTra, und INFO
    /// </summary>
    /// <param name="verzeichnis">Verzeichnis als Unterverzeichnis (ohne Laufwerksbuchstabe)</param>
    /// <param name="verzeichnisTyp">Verzeichnis-Typ</param>
    /// <returns></returns>
    private static bool LaufwerkGeeignet(string verzeichnis, VerzeichnisEnum verzeichnisTyp, out string err)
    {
      // Leaves err empty whenever the method returns true.
      err = string.Empty;

      DriveType driveType;
      // UNC paths starting with \\ are classed as network drives without a drive lookup.
      if (verzeichnis.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase))
      {
        driveType = DriveType.Network;
      }
      else
      {
        // Falls der Laufwerksbuchstabe ohne Trailing-Backslash angegeben wurde, muss der Backslash angehängt werden!
        if (verzeichnis.Length < 3 && !verzeichnis.EndsWith(@"\", StringComparison.Ordinal))
          verzeichnis += @"\";
        try
        {
          // Takes the first drive whose root name is a case-insensitive prefix of the path. A
          // relative path such as "Daten" matches no drive, becomes Unknown, and is rejected
          // below.
          DriveInfo drive = DriveInfo.GetDrives().FirstOrDefault(i => verzeichnis.StartsWith(i.Name, StringComparison.OrdinalIgnoreCase));
          driveType = drive != null ? drive.DriveType : DriveType.Unknown;
        }
        catch (Exception ex)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Laufwerksinformationen des Verzeichnisses \"{0}\" können nicht ermittelt werden! {1}", verzeichnis, ex.Message);
          return false;
        }
      }

      // Unknown, CD/DVD and RAM drives are rejected for every directory type. Network, fixed and
      // other types pass this stage.
      switch (driveType)
      {
        case DriveType.Unknown:
          err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem unbekannten Laufwerk befinden!", verzeichnis);
          return false;
        case DriveType.CDRom:
          err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem CD- oder DVD-Laufwerk befinden!", verzeichnis);
          return false;
        case DriveType.Ram:
          err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem Arbeitsspeicher-Laufwerk befinden!", verzeichnis);
          return false;
      }
      // Removable drives are rejected for every listed type. Backup is the only enum member not
      // listed, so only a backup directory may sit on removable media.
      switch (verzeichnisTyp)
      {
        case VerzeichnisEnum.Daten:
        case VerzeichnisEnum.Protokoll:
        case VerzeichnisEnum.Versand:
        case VerzeichnisEnum.EingangVerschluesselt:
        case VerzeichnisEnum.AusgangEntschluesselt:
        case VerzeichnisEnum.Extra:
        case VerzeichnisEnum.ExtraInfo:
        case VerzeichnisEnum.AusgabeVerzeichnis:
          if (driveType == DriveType.Removable)
          {
            err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" darf sich nicht auf einem Wechseldatenträger-Laufwerk befinden!", verzeichnis);
            return false;
          }
          break;
      }

      return true;
    }

    /// <summary>
    /// Prüfe, ob die Verzeichnisse verschieden sind
    /// </summary>
    /// <returns></returns>
    private bool VerzeichnisseVerschieden(out string err)
    {
      // Returns true with an empty message when reading checks are off.
      err = string.Empty;

      // Falls die Prüfung für das anlegen der Verzeichnisse deaktiviert ist, keine Überprüfung durchführen
      if (!VerzeichnisseBeimLesenPruefen)
      {
        return true;
      }

      // Holds all eight directories, Backup included, in a fixed order. Each pair is compared
      // once, with i < i2.
      var liste = new List<VerzeichnisEintrag>();

      err = string.Empty;

      var verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.Daten, Pfadnamen = Daten };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.Protokoll, Pfadnamen = Protokoll };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.Versand, Pfadnamen = Versand };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.Backup, Pfadnamen = Backup };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.EingangVerschluesselt, Pfadnamen = EingangVerschluesselt };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.AusgangEntschluesselt, Pfadnamen = AusgangEntschluesselt };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.Extra, Pfadnamen = Extra };
      liste.Add(verzeichnisEintrag);
      verzeichnisEintrag = new VerzeichnisEintrag { VerzeichnisTyp = VerzeichnisEnum.ExtraInfo, Pfadnamen = ExtraInfo };
      liste.Add(verzeichnisEintrag);

      for (var i = 0; i < liste.Count; i++)
      {
        // Empty paths are skipped on either side, so unset entries such as Extra never clash.
        if (!string.IsNullOrEmpty(liste[i].Pfadnamen))
        {
          for (var i2 = i + 1; i2 < liste.Count; i2++)
          {
            if (!string.IsNullOrEmpty(liste[i2].Pfadnamen))
            {
              // Ein noch nicht existierender Backup-Pfad kann nur als Text verglichen werden
              if ((liste[i].VerzeichnisTyp == VerzeichnisEnum.Backup && !Directory.Exists(liste[i].Pfadnamen)) ||
                  (liste[i2].VerzeichnisTyp == VerzeichnisEnum.Backup && !Directory.Exists(liste[i2].Pfadnamen)))
              {
                if (string.Compare(liste[i].Pfadnamen, liste[i2].Pfadnamen, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  err = string.Format(StringHelper.FormatProvider, "Die Verzeichnisse für das \"{0}\" und das \"{1}\" müssen verschieden sein!",
                      GetVerzeichnisName(liste[i].VerzeichnisTyp), GetVerzeichnisName(liste[i2].VerzeichnisTyp));
                  return false;
                }
              }
              else
                // Pfade auf Ähnlichkeit prüfen
                if (!Helper.VerzeichnisPfadeIdentisch(liste[i].Pfadnamen, liste[i2].Pfadnamen, out err))
                {
                  if (!string.IsNullOrEmpty(err))
                    return false;
                }
                else
                {
                  if (!string.IsNullOrEmpty(err))
                    return false;

                  err = string.Format(StringHelper.FormatProvider, "Die Verzeichnisse für das \"{0}\" und das \"{1}\" müssen verschieden sein!", GetVerzeichnisName(liste[i].VerzeichnisTyp),
                      GetVerzeichnisName(liste[i2].VerzeichnisTyp));
                  return false;
                }
            }
          }
        }
      }

      return true;
    }

    #endregion Methoden
  }
}
