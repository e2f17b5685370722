/*
 * Reads SMTP provider entries from a provider file, by default the Provider pattern in
 * SystemVerzeichnis. GetProvider treats each top-level section as one provider. It reads the
 * section's name, server, mail domain, user, password and port, derives the logon type through
 * GetLogonType and appends a ProviderEintrag. Errors from Konfiguration are returned as they come,
 * without GetErr.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.Collections.Generic;
using System.IO;
using Datentypen;
using Extensions;
using Smtp;

public class Provider : KonfigurationBase
{
    public Provider(Konfiguration konfiguration)
    {
        this.Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
        this.ProviderListe = new List<ProviderEintrag>();
    }

    public List<ProviderEintrag> ProviderListe { get; }

    private Konfiguration Konfiguration { get; }

    /// <summary>
    /// Computed on every access and never stored, so GetProvider always hands the same default to
    /// SetConfigurationFile.
    /// </summary>
    private string Konfigurationsdatei =>
        Path.Combine(
            this.Konfiguration.SystemVerzeichnis,
            "Provider.???"
        );

    public bool GetProvider(string datei, out string err)
    {
        if (!this.SetConfigurationFile(this.Konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var file, out err))
        {
            return false;
        }

        var provider = this.Konfiguration.GetAllParents(file, out err);
        if (!err.IsEmpty())
        {
            return false;
        }

        // A null or empty section list is reported as an invalid file.
        if (provider == null || provider.Count == 0)
        {
            err = $@"Die Konfigurationsdatei ""{file}"" ist ungültig!";
            return false;
        }

        // Entries are appended one at a time, so a failed read in a later section leaves the
        // earlier entries in ProviderListe.
        foreach (var prov in provider)
        {
            ProviderEintrag p = new ()
            {
                Bezeichnung = this.Konfiguration.LeseWert(file, prov, "Bezeichnung", out err)
            };
            if (!err.IsEmpty())
            {
                return false;
            }

            p.Server = this.Konfiguration.LeseWert(file, prov, "IP", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            p.Domaene = this.Konfiguration.LeseWert(file, prov, "E-Mail-Erweiterung", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            // Deletes the Serverauthentifizierung key from the section during reading; its err is
            // overwritten by the following Benutzer read.
            this.Konfiguration.LoescheWert(file, prov, "Serverauthentifizierung", out err);

            p.AnmeldeInformation = new LogonData
            {
                User = this.Konfiguration.LeseWert(file, prov, "Benutzer", out err)
            };
            if (!err.IsEmpty())
            {
                return false;
            }

            p.AnmeldeInformation.Password.Unverschluesselt = this.Konfiguration.LeseWert(file, prov, "Passwort", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            p.Port = this.Konfiguration.LeseWertInt(file, prov, "Portadresse", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            // This err is checked before adding the entry. An invalid SMTPLOGONTYPE stops reading
            // and returns false.
            p.LogonType = this.GetLogonType(file, prov, out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            this.ProviderListe.Add(p);
        }

        return true;
    }

    /// <summary>
    /// An empty SMTPLOGONTYPE is derived instead: a non-empty Benutzer gives Login, otherwise None.
    /// The text is then parsed with Enum.TryParse, which is case-sensitive in this overload, so
    /// "Login" parses while "login" fails with an error naming the value.
    /// </summary>
    private LogonType GetLogonType(string file, string parent, out string err)
    {
        string logonType = this.Konfiguration.LeseWert(file, parent, "SMTPLOGONTYPE", out err);
        if (!err.IsEmpty())
        {
            return default;
        }

        if (string.IsNullOrWhiteSpace(logonType))
        {
            if (!this.Konfiguration.LeseWert(file, parent, "Benutzer", out _).IsEmpty())
            {
                logonType = LogonType.Login.ToString();
            }
            else
            {
                logonType = LogonType.None.ToString();
            }
        }

        if (!Enum.TryParse(logonType, out LogonType lt))
        {
            err = "Ungültiger Wert für SMTPLOGONTYPE: \"" + logonType + "\"";
            return default;
        }

        return lt;
    }
}

/// <summary>
/// Plain holder for one provider section; GetProvider sets each of its properties.
/// </summary>
public class ProviderEintrag
{
    public string Bezeichnung { get; set; }

    public string Server { get; set; }

    public string Domaene { get; set; }

    public LogonData AnmeldeInformation { get; set; }

    public int Port { get; set; }

    public LogonType LogonType { get; set; }
}
