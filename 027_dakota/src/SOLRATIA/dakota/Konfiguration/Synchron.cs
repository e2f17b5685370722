/*
 * Maps Synchron.xml onto serializable types and turns it into procedure and server settings for
 * the KV variant. GetSynchron deserializes the file into SynchronData. GetVerfahren then converts
 * each Procedure into a VerfahrensEinstellung, and GetKommunikationsdaten converts each Server
 * into an ExtraKommunikation. The lookup methods search those two lists. For other variants, or
 * when the file is absent, nothing is loaded and the lookups return their not-found values.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Extensions;
using Helper;
using Konstanten;

[XmlRoot(ElementName = "Synchron")]
public class SynchronData
{
    /// <summary>
    /// XmlElement on a list makes XmlSerializer expect repeated Procedure elements directly under
    /// the Synchron root, with no wrapping element; the same holds for Server.
    /// </summary>
    [XmlElement(ElementName = "Procedure")]
    public List<Procedure> Procedures { get; set; }

    [XmlElement(ElementName = "Server")]
    public List<Server> Servers { get; set; }
}

public class Procedure
{
    [XmlElement(ElementName = "Identifier")]
    public string Identifier { get; set; }

    [XmlElement(ElementName = "Server")]
    public string Server { get; set; }

    [XmlElement(ElementName = "Id")]
    public string Id { get; set; }

    [XmlElement(ElementName = "ValuePath")]
    public string ValuePath { get; set; }

    [XmlElement(ElementName = "RecordIdentifier")]
    public RecordIdentifier RecordIdentifier { get; set; }
}

public class RecordIdentifier
{
    /// <summary>
    /// Repeated NodeName elements directly inside RecordIdentifier, each becoming one string.
    /// </summary>
    [XmlElement(ElementName = "NodeName")]
    public List<string> NodeNames { get; set; }
}

public class Server
{
    [XmlElement(ElementName = "Type")]
    public string Type { get; set; }

    [XmlElement(ElementName = "Receiver")]
    public string Receiver { get; set; }

    /// <summary>
    /// An absent or zero value is later replaced by 180 in GetKommunikationsdaten.
    /// </summary>
    [XmlElement(ElementName = "TimeOut")]
    public int TimeOut { get; set; }

    [XmlElement(ElementName = "Url")]
    public string Url { get; set; }

    [XmlElement(ElementName = "Port")]
    public int Port { get; set; }

    [XmlElement(ElementName = "SSL")]
    public bool Ssl { get; set; }
}

public class Synchron : KonfigurationBase
{
    private readonly Konfiguration konfiguration;
    private string konfigurationsdatei;

    /// <summary>
    /// GetSynchron sets this to the deserialized file; it stays null for non-KV variants or when
    /// the file is absent.
    /// </summary>
    public SynchronData Data { get; set; }

    public Synchron(Konfiguration konfiguration)
    {
        this.konfiguration = konfiguration;
        this.Verfahren = new List<VerfahrensEinstellung>();
        this.KommunikationsEinstellungen = new List<ExtraKommunikation>();
        ExtraCodes = new List<eXTraCodes>();
    }

    public List<VerfahrensEinstellung> Verfahren { get; }

    public List<ExtraKommunikation> KommunikationsEinstellungen { get; }

    public List<eXTraCodes> ExtraCodes { get; }

    private string Konfigurationsdatei
    {
        get =>
            !string.IsNullOrWhiteSpace(this.konfigurationsdatei)
                ? this.konfigurationsdatei
                : Path.Combine(this.konfiguration.SystemVerzeichnis, "Synchron.xml");

        set => this.konfigurationsdatei = value;
    }

    /// <summary>
    /// Returns the first settings entry for the given server or, if there is none, a new entry
    /// marked UNBEKANNT, so callers never receive null.
    /// </summary>
    public ExtraKommunikation GetKommunikationsDaten(DakotaConstant.Extra.ExtraServerType extraServer)
    {
        var kommunikationsdaten = this.KommunikationsEinstellungen.FirstOrDefault(kommunikation => kommunikation.ExtraServer == extraServer);
        if (kommunikationsdaten == null)
        {
            kommunikationsdaten = new ExtraKommunikation { ExtraServer = DakotaConstant.Extra.ExtraServerType.UNBEKANNT };
        }

        return kommunikationsdaten;
    }

    /// <summary>
    /// Returns true without loading anything for variants other than KV. If SetConfigurationFile
    /// fails, a missing or unnamed file counts as optional and also returns true with an empty err;
    /// other failures return false. After reading, errors from both conversion steps go through
    /// GetErr with the file name.
    /// </summary>
    public bool GetSynchron(string datei, out string err)
    {
        err = string.Empty;

        if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.KV)
        {
            return true;
        }

        if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var file, out err))
        {
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
            {
                // optionale Datei, die existieren kann, muss aber nicht
                err = string.Empty;
                return true;
            }

            return false;
        }

        this.Konfigurationsdatei = file;

        XmlHelper xmlHelper = new ();
        object result = default;
        // XmlHelper returns the deserialized object through a ref parameter; it is cast to
        // SynchronData below.
        if (!xmlHelper.ReadFile(this.Konfigurationsdatei, typeof(SynchronData), ref result, ref err))
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.Data = (SynchronData)result;

        if (!this.GetVerfahren(out err))
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        if (!this.GetKommunikationsdaten(out err))
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        return true;
    }

    private bool GetVerfahren(out string err)
    {
        err = string.Empty;

        // Every procedure starts with Senden true and Statusabfrage and Quittung false; only the
        // server comes from the file, via GetExtraServerValue. An error there stops the loop with
        // earlier entries already added.
        foreach (var procedure in this.Data.Procedures)
        {
            VerfahrensEinstellung verfahren = new ()
            {
                Id = procedure.Id,
                VerfahrensKuerzel = procedure.Identifier,
                Senden = true,
                Statusabfrage = false,
                Quittung = false
            };

            verfahren.ExtraServer = this.konfiguration.GetExtraServerValue(procedure.Server, out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            this.Verfahren.Add(verfahren);
        }

        if (this.Verfahren != null)
        {
            VerfahrensEinstellung.VerfahrensComparer comparer = new ();
            // Sorted with VerfahrensComparer after loading; the lookups return the first match, so
            // this order decides which of several matching entries wins.
            this.Verfahren.Sort(comparer);
        }

        return true;
    }

    private bool GetKommunikationsdaten(out string err)
    {
        err = string.Empty;

        foreach (var server in this.Data.Servers)
        {
            // The nested Meldung initializer has no new, so it sets properties on the Meldung
            // object the ExtraKommunikation already holds instead of creating one.
            ExtraKommunikation kommunikation = new ()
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

            // Id muss eingetragen sein
            if (string.IsNullOrWhiteSpace(kommunikation.Id))
            {
                err = $@"Die Id des Kommunikationsservers ""{server.Type}"" ist nicht eingetragen!";
                return false;
            }

            // A TimeOut below 1, for example 0 from a missing TimeOut element, becomes 180.
            if (kommunikation.Meldung.TimeOut < 1)
            {
                kommunikation.Meldung.TimeOut = 180;
            }

            if (string.IsNullOrWhiteSpace(kommunikation.Meldung.URI))
            {
                err = $@"Die URL des Kommunikationsservers ""{server.Type}"" für das Melden ist nicht eingetragen!";
                return false;
            }

            this.KommunikationsEinstellungen.Add(kommunikation);
        }

        return true;
    }

    /// <summary>
    /// Returns Senden of the first entry whose Kuerzel and Id match ignoring case, and false if
    /// none matches. Entries built by GetVerfahren carry Senden true, so for them the result tells
    /// whether such an entry exists.
    /// </summary>
    public bool SendSynchron(string verfahrensKuerzel, string krankenKasse)
    {
        return this.Verfahren
            .Where(verfahrensEinstellung => string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) &&
                                            string.Equals(verfahrensEinstellung.Id, krankenKasse, StringComparison.OrdinalIgnoreCase))
            .Select(verfahrensEinstellung => verfahrensEinstellung.Senden)
            .FirstOrDefault();
    }

    /// <summary>
    /// Uses the same case-insensitive match as SendSynchron; no match gives UNBEKANNT.
    /// </summary>
    public DakotaConstant.Extra.ExtraServerType GetExtraServer(string verfahrensKuerzel, string krankenKasse)
    {
        foreach (var verfahrensEinstellung in this.Verfahren)
        {
            if (string.Equals(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(verfahrensEinstellung.Id, krankenKasse, StringComparison.OrdinalIgnoreCase))
            {
                return verfahrensEinstellung.ExtraServer;
            }
        }

        return DakotaConstant.Extra.ExtraServerType.UNBEKANNT;
    }

    /// <summary>
    /// Returns the reporting URI of the first entry for that server, or an empty string if there is
    /// none.
    /// </summary>
    public string GetExtraServerUrlMeldung(DakotaConstant.Extra.ExtraServerType extraServer)
    {
        foreach (var extraKommunikation in this.KommunikationsEinstellungen)
        {
            if (extraKommunikation.ExtraServer == extraServer)
            {
                return extraKommunikation.Meldung.URI;
            }
        }

        return string.Empty;
    }
}
