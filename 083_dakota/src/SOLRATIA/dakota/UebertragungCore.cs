/*
 * Maps transfer kinds to long and short German display labels, and switches the current user's
 * Internet Settings ProxyEnable registry value off and back on. The constructor records once
 * whether the proxy was enabled when the object was created. ProxyAktivieren and ProxyDeaktivieren
 * change the registry only when that recorded flag is true, so a proxy the user had switched off
 * is never turned on. Example: with ProxyEnable = 1 at construction, ProxyDeaktivieren writes 0
 * and ProxyAktivieren later writes 1 back.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace SOLRATIA.dakota
{
  public class UebertragungCore
  {
    public enum UebertragungsArtEnum
    {
      Smtp,
      Mapi,
      VerzeichnisAusgabe,
      Ftp,
      Http,
      Unbekannt
    }

    [Serializable]
    public class Email
    {

      public Email()
      {
        Dateianlagen = new List<string>();
      }

      public string Betreff { get; set; }
      public string Nachrichtentext { get; set; }
      public List<string> Dateianlagen { get; set; }
    }

    [Serializable]
    public class Benutzer
    {

      public Benutzer()
      {
        Kennwort = new VerschlWort();
      }

      public string Benutzername { get; set; }
      public VerschlWort Kennwort { get; private set; }
    }

    /// <summary>
    /// Set only in the constructor; the two proxy methods rely on it never changing afterwards.
    /// </summary>
    private readonly bool _proxyIstStandardMaessigAktiviert;

    public UebertragungCore()
    {
      _proxyIstStandardMaessigAktiviert = false;

      // Any exception while opening or reading the key, including a value that is not an Int32, is
      // swallowed and leaves the flag false.
      try {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings")) {
          if (key?.GetValue("ProxyEnable") != null) {
            // The default of 1 is never used here, because the value was just checked to exist;
            // only exactly 1 counts as enabled.
            _proxyIstStandardMaessigAktiviert = (Int32)key.GetValue("ProxyEnable", 1) == 1;
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// The default branch covers Unbekannt and any undefined numeric enum value.
    /// </summary>
    public string UebertragungsartBezeichnung(UebertragungsArtEnum uebertragungsArt)
    {
      switch (uebertragungsArt) {
        case UebertragungsArtEnum.Smtp: {
            return "dakota E-Mail";
          }
        case UebertragungsArtEnum.Mapi: {
            return "E-Mail-Standardprogramm";
          }
        case UebertragungsArtEnum.VerzeichnisAusgabe: {
            return "Verzeichnisausgabe";
          }
        case UebertragungsArtEnum.Ftp: {
            return "FTP";
          }
        case UebertragungsArtEnum.Http: {
            return "Kommunikationsserver";
          }
        default: {
            return "Unbekannt";
          }
      }
    }

    public string UebertragungsartKurzBezeichnung(UebertragungsArtEnum uebertragungsArt)
    {
      switch (uebertragungsArt) {
        case UebertragungsArtEnum.Smtp: {
            return "SMTP";
          }
        case UebertragungsArtEnum.Mapi: {
            return "E-Mail";
          }
        case UebertragungsArtEnum.VerzeichnisAusgabe: {
            return "Verzeichnis";
          }
        case UebertragungsArtEnum.Ftp: {
            return "FTP";
          }
        case UebertragungsArtEnum.Http: {
            return "HTTPS";
          }
        default: {
            return "Unbekannt";
          }
      }
    }

    /// <summary>
    /// Reports failure only through err, which stays empty on success or when nothing is done.
    /// </summary>
    public void ProxyAktivieren(out string err)
    {
      err = string.Empty;

      if (!_proxyIstStandardMaessigAktiviert) {
        return;
      }

      try {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions)) {
          // Writes only when the value exists and differs from 1; it never creates a missing
          // value.
          if (key?.GetValue("ProxyEnable") != null && (Int32)key.GetValue("ProxyEnable", 1) != 1) {
            key.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
          }
        }
      }
      catch (Exception ex) {
        err = string.Format(StringHelper.FormatProvider, "Der Proxyserver kann nicht aktiviert werden! {0}", ex);
      }
    }

    /// <summary>
    /// Returns true when nothing needs doing or the value was found and is now 0.
    /// </summary>
    public bool ProxyDeaktivieren(out string err)
    {
      err = string.Empty;
      if (!_proxyIstStandardMaessigAktiviert) {
        return true;
      }

      try {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions)) {
          if (key?.GetValue("ProxyEnable") != null) {
            if ((Int32)key.GetValue("ProxyEnable", 0) != 0) {
              key.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
            }
            return true;
          }
        }
      }
      catch (Exception ex) {
        err = string.Format(StringHelper.FormatProvider, "Der Proxyserver kann nicht deaktiviert werden! {0}", ex);
      }

      // Reached when the key or value is missing or an exception occurred; only the exception case
      // fills err.
      return false;
    }
  }
}
