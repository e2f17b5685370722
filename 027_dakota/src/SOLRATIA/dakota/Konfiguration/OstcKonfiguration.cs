/*
 * Loads the connection settings for the AntragSenden, AntragBestaetigen, ZertifikatAbholen and
 * AnnahmestellenAbholen services from the PARAM_OSTC section of a variant-specific configuration
 * file, together with the error texts from the OSTCERR file next to it. GetOstc must run first. It
 * fixes the file name, fills the properties in a fixed order and finally fills the error list that
 * ErmittleFehlerBescheibung searches. Reading and error formatting go through the shared
 * Konfiguration object, and the base class's SetConfigurationFile chooses the file. The first
 * failed read stops loading with false and a message, and properties read before it stay set.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.Collections.Generic;
using System.IO;
using Datentypen;
using Extensions;
using Variante;

public class OstcKonfiguration : KonfigurationBase
{
    /// <summary>
    /// Shared reader for every value; also supplies the variant and SystemVerzeichnis that
    /// determine the default file name.
    /// </summary>
    private readonly Konfiguration konfiguration;
    /// <summary>
    /// Empty until GetOstc resolves a file; afterwards it holds the chosen name, so later reads and
    /// the error-file lookup use that same file.
    /// </summary>
    private string konfigurationsdatei;

    /// <summary>
    /// Creates the two VerschlWort holders and the error list up front, because their properties
    /// have no setter and GetOstc only writes into them. A null konfiguration throws
    /// ArgumentNullException.
    /// </summary>
    public OstcKonfiguration(Konfiguration konfiguration)
    {
        this.konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
        this.Benutzername = new VerschlWort();
        this.Kennwort = new VerschlWort();
        this.OstcFehlerMeldungen = new List<OstcFehlerMeldung>();
    }

    public VerschlWort Benutzername { get; }

    public VerschlWort Kennwort { get; }

    public int PortAnnahmestellenAbholen { get; private set; }

    public int PortAntragBestaetigen { get; private set; }

    public int PortAntragSenden { get; private set; }

    public int PortZertifikatAbholen { get; private set; }

    public string RegistrationId { get; private set; }

    public bool SslAnnahmestellenAbholen { get; private set; }

    public bool SslAntragBestaetigen { get; private set; }

    public bool SslAntragSenden { get; private set; }

    public bool SslZertifikatAbholen { get; private set; }

    public int Timeout { get; private set; }

    public string TrustCenterId { get; private set; }

    public string TrustCenterName { get; private set; }

    public string UrlAnnahmestellenAbholen { get; private set; }

    public string UrlAntragBestaetigen { get; private set; }

    public string UrlAntragSenden { get; private set; }

    public string UrlZertifikatAbholen { get; private set; }

    /// <summary>
    /// Returns the stored name once one is set, otherwise the variant default from
    /// GetConfigFileName; a whitespace-only stored name also counts as unset.
    /// </summary>
    private string Konfigurationsdatei
    {
        get =>
            !string.IsNullOrWhiteSpace(this.konfigurationsdatei)
                ? this.konfigurationsdatei
                : this.GetConfigFileName();

        set => this.konfigurationsdatei = value;
    }

    /// <summary>
    /// Filled only by LeseOstcFehlerMeldungen and only appended to, so a second successful GetOstc
    /// adds every message again; lookups still return the first match.
    /// </summary>
    private List<OstcFehlerMeldung> OstcFehlerMeldungen { get; }

    /// <summary>
    /// Searches the loaded messages in list order for the first whose Nummer equals fehlerNummer
    /// ignoring case, so "e01" matches "E01". If no messages are loaded yet or the number is
    /// unknown, it returns the fixed "unknown description" text quoting the number.
    /// </summary>
    public string ErmittleFehlerBescheibung(string fehlerNummer, DakotaVariante dakotaVariante)
    {
        foreach (var ostcFehlerMeldung in this.OstcFehlerMeldungen)
        {
            if (string.Equals(ostcFehlerMeldung.Nummer, fehlerNummer, StringComparison.OrdinalIgnoreCase))
            {
                // Fills two placeholders in the stored text: $BNIK gets the variant's name with a
                // capitalized article, and $ID gets a variant-dependent phrase built from "Ihre"
                // or "Ihr" and the variant's designation.
                return ostcFehlerMeldung.Text
                    .Replace(
                        "$BNIK",
                        Variante.GetNameMitArtikelGrossDerId(dakotaVariante)
                    )
                    .Replace("$ID", dakotaVariante == DakotaVariante.KV ? "Ihre" : "Ihr" + Variante.GetBezeichnungDerId(dakotaVariante));
            }
        }

        return $@"Die Beschreibung zu Fehlernummer ""{fehlerNummer}"" ist unbekannt!";
    }

    /// <summary>
    /// Resolves the file, then reads the PARAM_OSTC keys one after another; each URL is followed by
    /// its port and SSL flag. Every error goes through GetErr with the file name before returning.
    /// The result of the last step, loading the error texts, becomes the return value, so true
    /// means both settings and messages were read.
    /// </summary>
    public bool GetOstc(string datei, out string err)
    {
        // SetConfigurationFile chooses between datei and the current Konfigurationsdatei and
        // returns the chosen name in file; on failure its err is passed on unchanged.
        if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var file, out err))
        {
            return false;
        }

        // Stored before the reads so that every LeseWert call and the error directory below use
        // the resolved file rather than the default pattern.
        this.Konfigurationsdatei = file;
        this.TrustCenterId = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "TCBNIK", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.TrustCenterName = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "NAME", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.Timeout = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "TIMEOUT", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.Benutzername.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "UID", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.Kennwort.Verschluesselt = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "PWD", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.RegistrationId = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "REGISTRATIONID", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.UrlAntragSenden = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANTRAG_SENDEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.PortAntragSenden = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANTRAG_SENDEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        // The SSL key is first read as plain text only to find out whether it is filled; the
        // boolean is read afterwards.
        string ssl = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        // An empty or whitespace SSL value takes the flag from the port: PORT_ANTRAG_SENDEN 443
        // gives true and 8080 gives false. A filled value is parsed by LeseWertBool, and a parse
        // error aborts like any other read.
        if (string.IsNullOrWhiteSpace(ssl))
        {
            this.SslAntragSenden = this.PortAntragSenden == 443;
        }
        else
        {
            this.SslAntragSenden = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_SENDEN", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }
        }

        this.UrlAntragBestaetigen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANTRAG_BESTAETIGEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.PortAntragBestaetigen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANTRAG_BESTAETIGEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        ssl = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        // Same rule as for AntragSenden using PortAntragBestaetigen, so the port has to be read
        // before this check.
        if (string.IsNullOrWhiteSpace(ssl))
        {
            this.SslAntragBestaetigen = this.PortAntragBestaetigen == 443;
        }
        else
        {
            this.SslAntragBestaetigen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANTRAG_BESTAETIGEN", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }
        }

        this.UrlZertifikatAbholen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ZERTIFIKAT_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.PortZertifikatAbholen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ZERTIFIKAT_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        ssl = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        // Same port-443 fallback, here for the ZertifikatAbholen port.
        if (string.IsNullOrWhiteSpace(ssl))
        {
            this.SslZertifikatAbholen = this.PortZertifikatAbholen == 443;
        }
        else
        {
            this.SslZertifikatAbholen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ZERTIFIKAT_ABHOLEN", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }
        }

        this.UrlAnnahmestellenAbholen = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "URL_ANNAHMESTELLEN_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        this.PortAnnahmestellenAbholen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "PARAM_OSTC", "PORT_ANNAHMESTELLEN_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        ssl = this.konfiguration.LeseWert(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
            return false;
        }

        // Same port-443 fallback for AnnahmestellenAbholen.
        if (string.IsNullOrWhiteSpace(ssl))
        {
            this.SslAnnahmestellenAbholen = this.PortAnnahmestellenAbholen == 443;
        }
        else
        {
            this.SslAnnahmestellenAbholen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "PARAM_OSTC", "SSL_ANNAHMESTELLEN_ABHOLEN", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }
        }

        // The error file is looked up in the directory of the resolved configuration file, not in
        // SystemVerzeichnis.
        return this.LeseOstcFehlerMeldungen(Path.GetDirectoryName(this.Konfigurationsdatei), out err);
    }

    /// <summary>
    /// KV uses the OSTCAG pattern and every other variant the OSTCLE pattern, both inside
    /// SystemVerzeichnis; the ??? suffix is passed on as written.
    /// </summary>
    private string GetConfigFileName()
    {
        if (this.konfiguration.DakotaVariante == DakotaVariante.KV)
        {
            return Path.Combine(this.konfiguration.SystemVerzeichnis, "OSTCAG.???");
        }

        return Path.Combine(this.konfiguration.SystemVerzeichnis, "OSTCLE.???");
    }

    /// <summary>
    /// Reads the ERR section: each child key name becomes a Nummer and its value the Text. A
    /// missing or unreadable file fails with its own message and without GetErr; a failed value
    /// read stops with the entries read so far already in the list.
    /// </summary>
    private bool LeseOstcFehlerMeldungen(string path, out string err)
    {
        string datei = Path.Combine(path, "OSTCERR.???");
        // The name is passed by ref, so the existence check can replace it; the message and all
        // later reads use the name as the call leaves it.
        if (!this.konfiguration.KonfigurationsdateiExistiert(ref datei, Konfiguration.AccessType.Lesen))
        {
            err = $@"Die Konfigurationsdatei ""{datei}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
            return false;
        }

        var fehlermeldungen = this.konfiguration.GetAllChildrenFromParent(datei, "ERR", out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(datei, err);
            return false;
        }

        foreach (string fehlermeldung in fehlermeldungen)
        {
            string text = this.konfiguration.LeseWert(datei, "ERR", fehlermeldung, out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(datei, err);
                return false;
            }

            OstcFehlerMeldung ostcFehlerMeldung = new () { Nummer = fehlermeldung, Text = text };
            this.OstcFehlerMeldungen.Add(ostcFehlerMeldung);
        }

        return true;
    }
}
