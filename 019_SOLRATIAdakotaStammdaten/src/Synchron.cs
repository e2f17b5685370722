/*
 * Loads Synchron.xml for the AG variant and turns it into lookup lists. GetSynchron chooses the
 * file and deserializes it into SynchronData. It then fills Verfahren from the procedures and
 * KommunikationsEinstellungen from the servers. The lookup methods give meaningful answers only
 * after that call has succeeded. They match the abbreviation and Id case-insensitively and take
 * the first hit, falling back to zero, false, an empty string or an Unbekannt object.
 */
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Stammdaten;

public class Synchron(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : KonfigurationBase.KonfigurationBase(getSystemVerzeichnis, helper)
{
    /// <summary>
    /// Replaced by the deserialized document on a successful read; the empty default keeps
    /// Procedures and Servers enumerable before any read.
    /// </summary>
    public SynchronData Data { get; private set; } = new();

    public List<eXTraCodes> ExtraCodes { get; } = [];

    public List<ExtraKommunikation> KommunikationsEinstellungen { get; } = [];

    public List<VerfahrensEinstellung> Verfahren { get; } = [];


    protected override string GetDefaultConfigFileName()
    {
        return Path.Combine(this.SystemVerzeichnis, "Synchron.xml");
    }

    public DakotaConstant.Extra.ExtraServerType GetExtraServer(string verfahrensKuerzel, string krankenKasse)
    {
        // A miss yields enum value 0, not the Unbekannt object that GetKommunikationsDaten builds.
        return this.Verfahren.FirstOrDefault(v => string.Equals(v.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) && string.Equals(v.Id, krankenKasse, StringComparison.OrdinalIgnoreCase))?.ExtraServer ?? 0;
    }

    public string GetExtraServerUrlMeldung(DakotaConstant.Extra.ExtraServerType extraServer)
    {
        // Gives only the reporting URI of the first matching server; an unlisted server yields an
        // empty string.
        return KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer)?.Meldung.URI ?? string.Empty;
    }

    public ExtraKommunikation GetKommunikationsDaten(DakotaConstant.Extra.ExtraServerType extraServer)
    {
        var ret = KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);
        // Never returns null. A miss gives a fresh object marked Unbekannt, so callers can test
        // ExtraServer instead of checking for null.
        if (ret == null)
        {
            ret = new ExtraKommunikation();
            ret.ExtraServer = DakotaConstant.Extra.ExtraServerType.Unbekannt;
        }

        return ret;
    }

    public bool ShouldSendSynchron(string verfahrensKuerzel, string krankenKasse)
    {
        // GetVerfahren sets Senden to true on every entry it builds, so with freshly loaded data
        // this is false only when no entry matches both arguments.
        var ret = this.Verfahren.FirstOrDefault(
            v => string.Equals(v.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) &&
                 string.Equals(v.Id, krankenKasse, StringComparison.OrdinalIgnoreCase))?.Senden ?? false;
        return ret;
    }

    public bool GetSynchron(string datei, out string err)
    {
        err = string.Empty;

        // Only the AG variant reads a file; other variants report success and leave all lists
        // empty.
        if (this.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
        {
            return true;
        }

        //Anpassung Konfigurationsdateien
        if (!this.SetConfigurationFile(datei, this.Konfigurationsdatei, KonfigurationBase.AccessType.ReadOnly, out var newConfigFile, out err))
        {
            // A missing or unnamed replacement file counts as success with no data. Any other
            // failure keeps err and returns false.
            if (string.IsNullOrWhiteSpace(newConfigFile) || !File.Exists(newConfigFile))
            {
                err = string.Empty;
                return true;
            }
            return false;
        }

        //neue Konfigurationsdatei ist erforderlich
        this.Konfigurationsdatei = newConfigFile;
        //End: Anpassung Konfigurationsdateien

        var helper = new XmlHelper(this.Helper);
        object? xmlObject = null;

        try
        {
            // A read that reports success but gives no object still fails, with a fallback message
            // so err is not left empty.
            if (!helper.ReadFile(this.Konfigurationsdatei, typeof(SynchronData), out xmlObject, out err) || xmlObject == null)
            {
                if (string.IsNullOrWhiteSpace(err))
                {
                    err = "xmlObject ist NULL!";
                }
                return FailWithConfigError(Konfigurationsdatei, ref err, KonfigurationBase.AccessType.ReadOnly);
            }

            this.Data = (SynchronData)xmlObject;
        

            // Procedures are built before servers; if either step fails, the entries already added
            // stay in their lists.
            if (!this.GetVerfahren(out err))
            {
                return FailWithConfigError(Konfigurationsdatei, ref err, KonfigurationBase.AccessType.ReadOnly);
            }

            if (!this.GetKommunikationsdaten(out err))
            {
                return FailWithConfigError(Konfigurationsdatei, ref err, KonfigurationBase.AccessType.ReadOnly);
            }

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions from deserialization or either builder end here as false, with the
            // exception message prefixed.
            err = "Fehler beim Einlesen der Synchron-Konfiguration: " + ex.Message;
            return false;
        }
    }


    private bool GetVerfahren(out string err)
    {
        err = string.Empty;
        string? serverFehler = null;

        try
        {
            // Each procedure becomes one setting that sends, with status query and receipt
            // switched off; the server value is translated by GetExtraServerValue.
            foreach (var procedure in this.Data.Procedures)
            {
                var verfahrensEinstellung = new VerfahrensEinstellung
                {
                    Id = procedure.Id,
                    VerfahrensKuerzel = procedure.Identifier,
                    Senden = true,
                    Statusabfrage = false,
                    Quittung = false,
                    ExtraServer = this.GetExtraServerValue(procedure.Server, out serverFehler)
                };

                this.Verfahren.Add(verfahrensEinstellung);
            }

            // Orders by abbreviation, then Id, both ignoring case.
            this.Verfahren.Sort(new VerfahrensEinstellung.VerfahrensComparer());

            return true;
        }
        catch (Exception ex)
        {
            err = "Fehler beim Einlesen der Verfahrens-Einstellungen: " + ex.Message;

            return false;
        }
    }


    private bool GetKommunikationsdaten(out string err)
    {
        err = string.Empty;

        foreach (var server in this.Data.Servers)
        {
            // Meldung = { ... } is a nested initializer. It sets properties on the Meldung object
            // that ExtraKommunikation already holds instead of creating a new one.
            var kommunikation = new ExtraKommunikation()
            {
                ExtraServer = DakotaConstant.Extra.GetExtraServerKuerzel(server.Type),
                Id = server.Receiver,
                Meldung =
                {
                    URI = server.Url,
                    Port = server.Port,
                    SSL = server.Ssl,
                    TimeOut = server.TimeOut
                }
            };

            // Validation stops at the first invalid server; servers earlier in the document have
            // already been added.
            if (string.IsNullOrWhiteSpace(kommunikation.Id))
            {
                err = $"Die Id des Kommunikationsservers \"{server.Type}\" ist nicht eingetragen!";
                return false;
            }

            // Zero or negative timeouts fall back to 180; for example, TimeOut 0 becomes 180 while
            // 30 stays 30.
            if (kommunikation.Meldung.TimeOut < 1)
            {
                kommunikation.Meldung.TimeOut = 180;
            }

            if (string.IsNullOrWhiteSpace(kommunikation.Meldung.URI))
            {
                err = $"Die URL des Kommunikationsservers \"{server.Type}\" für das Melden ist nicht eingetragen!";
                return false;
            }

            this.KommunikationsEinstellungen.Add(kommunikation);
        }

        return true;
    }
}
