/*
 * Reads and writes the general settings of a configuration file as sections and keys: program
 * options, EXTRA server settings, the Stammdaten server debug flag and version information.
 * GetConfiguration resolves the file through the base class and hands it to the owned Verzeichnis
 * object. It then reads directories, options, EXTRA server settings and Stammdaten server settings
 * in that order, stopping at the first failure. SetAllgemein writes the option groups in a fixed
 * order, and SetVersion writes the VERSION section. Failures come back as a false return plus an
 * out error text, and caught read and write exceptions are turned into that text. Some reads also
 * write: they correct Kurzprotokoll and archive values and delete obsolete keys.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Extra = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

/// <summary>
/// Klasse, um auf die allgemeinen Einstellungen in der Konfigurationsdatei zugreifen zu können.
/// </summary>
public class Allgemein : KonfigurationBase
{
    #region Members

    /// <summary>
    /// Separators for the TRANSMISSION_DIRECTORY value in GetOptionenAllgemein. Both a comma and a
    /// semicolon split entries, so "AAAA,BBBB;CCCC" yields three entries.
    /// </summary>
    private static readonly char[] kommaSemikolonSeparator = [',', ';'];
    /// <summary>
    /// Backing field for VerzeichnisseBeimLesenPruefen. The property setter also copies the value
    /// into Verzeichnis, so this class and its Verzeichnis object hold the same flag.
    /// </summary>
    private bool verzeichnisseBeimLesenPruefen;

    /// <summary>
    /// Backing field for VerzeichnisseBeimSchreibenPruefen. The setter mirrors it into Verzeichnis
    /// in the same way as the read flag.
    /// </summary>
    private bool verzeichnisseBeimSchreibenPruefen;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="logger">Logger</param>
    /// <param name="getSystemVerzeichnis">System-Verzeichnis-Interface</param>
    /// <param name="helper">Helper</param>
    public Allgemein(ILogger<Allgemein> logger, IGetSystemVerzeichnis getSystemVerzeichnis, Helper helper) : base(getSystemVerzeichnis, helper)
    {
        // The logger is checked at once. Several catch blocks log through it, and a null logger
        // would otherwise fail only when an error is being reported.
        ArgumentNullException.ThrowIfNull(logger);

        Logger = logger;

        // Verzeichnis must exist before the two flag setters run at the end of the constructor.
        // Those setters write through to this.Verzeichnis, so moving this line below them would
        // throw a NullReferenceException.
        this.Verzeichnis = new Verzeichnis(getSystemVerzeichnis, helper);
        
        // Defaults in place before any file is read: ten warning days for certificate expiry, and
        // empty lists so that code which adds to BccReceiver or TransmissionVerzeichnisAusgabe
        // works even before GetConfiguration has run.
        this.Optionen = new EinstellungenOptionen
                        {
                            TageVorAblaufDesZertifikatsHinweisen = 10,
                            BccReceiver = [],
                            TransmissionVerzeichnisAusgabe = [],
                        };

        // The property has no setter. Reads and writes therefore change the entries of this one
        // ExtraServer list in place, found by index.
        this.ExtraServerEinstellungen = new ExtraEinstellungen();

        // Both checks start enabled. They are set through the properties, not the fields, so the
        // Verzeichnis object starts with the same values.
        VerzeichnisseBeimLesenPruefen = true;
        VerzeichnisseBeimSchreibenPruefen = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Einstellungen für die EXTRA-Server.
    /// </summary>
    public ExtraEinstellungen ExtraServerEinstellungen { get; }

    /// <summary>
    /// Programm-Optionen.
    /// </summary>
    public EinstellungenOptionen Optionen { get; set; }

    /// <summary>
    /// Debug für den Zugriff auf die <see cref="Stammdaten.Stammdaten_Server"/>.
    /// </summary>
    public bool StammdatenServerDebug { get; private set; }

    /// <summary>
    /// Informationen zu den konfigurierten Verzeichnissen.
    /// </summary>
    public Verzeichnis Verzeichnis { get; set; }

    /// <summary>
    /// Gibt an, ob das Verzeichnis beim Lesen geprüft werden soll.
    /// </summary>
    public bool VerzeichnisseBeimLesenPruefen
    {
        // The getter is private, so only this class reads the flag. GetConfiguration reads it to
        // pass the value on to Verzeichnis.
        private get => this.verzeichnisseBeimLesenPruefen;
        set
        {
            this.verzeichnisseBeimLesenPruefen = value;
            // Write-through keeps the current Verzeichnis object in step. If Verzeichnis is later
            // replaced through its public setter, the new object gets the flag only when
            // GetConfiguration copies it again.
            this.Verzeichnis.VerzeichnisseBeimLesenPruefen = value;
        }
    }

    /// <summary>
    /// Gibt an, ob das Verzeichnis beim Schreiben geprüft werden soll.
    /// </summary>
    public bool VerzeichnisseBeimSchreibenPruefen
    {
        // Private getter, used only by GetConfiguration to hand the flag to Verzeichnis.
        private get => this.verzeichnisseBeimSchreibenPruefen;
        set
        {
            this.verzeichnisseBeimSchreibenPruefen = value;
            // Same write-through as for the read flag.
            this.Verzeichnis.VerzeichnisseBeimSchreibenPruefen = value;
        }
    }

    /// <summary>
    /// Gibt an, ob das Zertifikatskennwort bereits abgefragt wurde.
    /// </summary>
    public bool ZertifikatsKenwortAbgefragt { get; set; }

    /// <summary>
    /// Used only in some catch blocks: SetVersion, CorrectOptionKurzProtokoll,
    /// GetOptionenArchivieren and GetSourceFileEncoding. The other error paths only fill err.
    /// </summary>
    private ILogger<Allgemein> Logger { get; }

    #endregion

    #region Public methods

    /// <summary>
    /// Liest die Einstellungen aus der passenden Unterklasse (z.B. die Optionen) aus der Konfigurationsdatei heraus.
    /// </summary>
    /// <param name="datei">Falls die Klasse abweichend von der Standard-Datei genutzt werden soll.</param>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns></returns>
    public bool GetConfiguration(string datei, out string err)
    {
        // The base class chooses the file to read from datei and the current file. If it fails,
        // err comes from the base class, nothing is read, and Konfigurationsdatei stays unchanged.
        if (!base.SetConfigurationFile(file: datei,
                                       currentFile: base.Konfigurationsdatei,
                                       accessType: AccessType.Read,
                                       newFile: out var fileJson,
                                       err: out err))
        {
            return false;
        }

        // All following reads, and the FailWithConfigError calls, use this resolved file.
        base.Konfigurationsdatei = fileJson;

        // Verzeichnis gets the same file and both check flags before GetVerzeichnis runs. The
        // flags are copied again because Verzeichnis can have been replaced through its public
        // setter since construction.
        this.Verzeichnis.Konfigurationsdatei = base.Konfigurationsdatei;
        this.Verzeichnis.VerzeichnisseBeimLesenPruefen = this.VerzeichnisseBeimLesenPruefen;
        this.Verzeichnis.VerzeichnisseBeimSchreibenPruefen = this.VerzeichnisseBeimSchreibenPruefen;

        // A directory failure returns Verzeichnis's own err directly. The later steps route their
        // errors through FailWithConfigError.
        if (!this.Verzeichnis.GetVerzeichnis(out err))
        {
            return false;
        }

        // Options must be read before the EXTRA server settings. The KV264 filter in
        // GetExtraServerEinstellungen depends on Optionen.IsKV264Enabled, which
        // GetOptionenAllgemein sets.
        if (!GetOptionen(out err))
        {
            // err is passed by ref, so FailWithConfigError can change the message. Its return
            // value becomes the result of GetConfiguration.
            return base.FailWithConfigError(konfigurationsdatei: base.Konfigurationsdatei,
                                            error: ref err,
                                            accessType: AccessType.Read);
        }

        // Only ConfigReadException is caught inside this reader. Any other exception from it, or
        // from the package helpers it calls, leaves GetConfiguration uncaught.
        if (!GetExtraServerEinstellungen(out err))
        {
            return base.FailWithConfigError(konfigurationsdatei: base.Konfigurationsdatei,
                                            error: ref err,
                                            accessType: AccessType.Read);
        }

        // The || short-circuits, so FailWithConfigError runs only when the Stammdaten server read
        // fails. Otherwise the result is true.
        return GetStammdatenServerEinstellungen(out err) ||
               base.FailWithConfigError(konfigurationsdatei: base.Konfigurationsdatei,
                                        error: ref err,
                                        accessType: AccessType.Read);
    }

    /// <summary>
    /// Setzt alle Einstellungen, die mit Allgemein markiert sind.
    /// </summary>
    /// <param name="datei">Falls die Klasse abweichend von der Standard-Datei genutzt werden soll.</param>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns></returns>
    public bool SetAllgemein(string datei, out string err)
    {
        // Resolves the target file for writing. On failure nothing is written, and err carries the
        // base class message.
        if (!base.SetConfigurationFile(file: datei,
                                       currentFile: base.Konfigurationsdatei,
                                       accessType: AccessType.Write,
                                       newFile: out var fileJson,
                                       err: out err))
        {
            return false;
        }

        // Every writer below uses this file through base.Konfigurationsdatei.
        base.Konfigurationsdatei = fileJson;

        // The groups are written in a fixed order, and the first failure ends the method. Groups
        // already written before the failure are not undone here.
        if (!SetAllgemeinOther(out err))
        {
            return false;
        }

        // This step also writes UPDATEINFO, which GetOptionenAllgemein reads.
        if (!SetAllgemeinStammdaten(out err))
        {
            return false;
        }

        // A disabled backup hint is stored as interval 0 here. That matches how GetOptionenBackup
        // reads it back.
        if (!SetAllgemeinBackup(out err))
        {
            return false;
        }

        // An empty or null BCC list writes an empty BCCEMAIL value.
        if (!SetAllgemeinEmail(out err))
        {
            return false;
        }

        // For a variant other than AG this step writes nothing and returns true.
        if (!SetAllgemeinExtra(out err))
        {
            return false;
        }

        // Kurzprotokoll values are written as they are in memory. Range correction happens only
        // when they are read back.
        if (!SetAllgemeinProtokoll(out err))
        {
            return false;
        }

        // Archive settings go last. The delete flag is forced off in memory when archiving is
        // disabled.
        if (!SetAllgemeinArchiv(out err))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Schreibt die angegebenen Versionsinformation in die Konfigurationsdatei.
    /// </summary>
    /// <param name="datei">Falls die Klasse abweichend von der Standard-Datei genutzt werden soll.</param>
    /// <param name="versionsInformation">Versionsinformation</param>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    public bool SetVersion(string datei, VersionsInformation versionsInformation, out string err)
    {
        // The file is resolved and stored before the arguments are checked. A null or incomplete
        // versionsInformation therefore still changes Konfigurationsdatei, even though nothing is
        // written.
        if (!base.SetConfigurationFile(file: datei,
                                       currentFile: base.Konfigurationsdatei,
                                       accessType: AccessType.Write,
                                       newFile: out var fileJson,
                                       err: out err))
        {
            return false;
        }

        base.Konfigurationsdatei = fileJson;

        // Each of the four fields is checked for null, empty or whitespace before any write. A
        // blank field fails the call without touching the VERSION section.
        if (versionsInformation == null)
        {
            err = "Die Versionsinformationen sind leer!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(versionsInformation.Assistent))
        {
            err = "Die Versionsinformation des Assistenten ist leer!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(versionsInformation.Dakota))
        {
            err = "Die Versionsinformation von dakota ist leer!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(versionsInformation.Zertifikatsverwaltung))
        {
            err = "Die Versionsinformation der Zertifikatsverwaltung ist leer!";
            return false;
        }

        if (string.IsNullOrWhiteSpace(versionsInformation.Build))
        {
            err = "Die Build-Information ist leer!";
            return false;
        }

        try
        {
            // Four keys in section VERSION, written one after another. If the third write throws,
            // the first two stay written and the method returns false.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "VERSION",
                                   "ASSISTENT",
                                   versionsInformation.Assistent,
                                   AccessType.Write);
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "VERSION",
                                   "DAKOTA",
                                   versionsInformation.Dakota,
                                   AccessType.Write);
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "VERSION",
                                   "ZERTPROFILE",
                                   versionsInformation.Zertifikatsverwaltung,
                                   AccessType.Write);
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "VERSION",
                                   "BUILD",
                                   versionsInformation.Build,
                                   AccessType.Write);
        }
        catch (ConfigWriteException e)
        {
            // The ConfigWriteException branch and the general branch log and build the same
            // message. The specific type is caught first only to keep the two paths apart.
            Logger.LogError(e, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }

        return true;
    }
    #endregion

    #region Methods

    /// <inheritdoc />
    protected override string GetDefaultConfigFileName()
    {
        // The default file is Konfig.ini inside the system directory from the base class. The base
        // class uses it when no other file is given.
        return Path.Combine(path1: base.SystemVerzeichnis, path2: "Konfig.ini");
    }

    /// <summary>
    /// Clamps the Kurzprotokoll limits and writes every corrected value back at once.
    /// KurzprotokollMaximaleAnzahl is kept within 500 to 5250. KurzprotokollRestAnzahl is kept
    /// within 250 to the maximum minus 250. Example: maximum 6000 and rest 5900 become 5250 and
    /// 5000. Maximum 100 and rest 100 become 500 and 250.
    /// </summary>
    private bool CorrectOptionKurzProtokoll(out string err)
    {
        err = string.Empty;
        try
        {
            // The upper bound is checked before the lower one. Both bounds are constants and 500 <
            // 5250, so at most one of the two branches changes the maximum.
            if (Optionen.KurzprotokollMaximaleAnzahl > 5250)
            {
                Optionen.KurzprotokollMaximaleAnzahl = 5250;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "KURZPROTOKOLL_MAXANZAHL",
                                       Optionen.KurzprotokollMaximaleAnzahl,
                                       AccessType.Write);
            }

            if (Optionen.KurzprotokollMaximaleAnzahl < 500)
            {
                Optionen.KurzprotokollMaximaleAnzahl = 500;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "KURZPROTOKOLL_MAXANZAHL",
                                       Optionen.KurzprotokollMaximaleAnzahl,
                                       AccessType.Write);
            }

            // The lower rest bound is applied before the upper one. Because the maximum is at
            // least 500 by now, the upper bound is at least 250, and the two rest bounds never
            // conflict.
            var restanzahlUntergrenze = 250;
            if (Optionen.KurzprotokollRestAnzahl < restanzahlUntergrenze)
            {
                Optionen.KurzprotokollRestAnzahl = restanzahlUntergrenze;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "KURZPROTOKOLL_RESTANZAHL",
                                       Optionen.KurzprotokollRestAnzahl,
                                       AccessType.Write);
            }

            // The upper rest bound uses the already corrected maximum. Example: a stored maximum
            // of 300 becomes 500, so the rest is capped at 250, not at 50.
            var restanzahlObergrenze = Optionen.KurzprotokollMaximaleAnzahl - 250;
            if (Optionen.KurzprotokollRestAnzahl > restanzahlObergrenze)
            {
                Optionen.KurzprotokollRestAnzahl = restanzahlObergrenze;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "KURZPROTOKOLL_RESTANZAHL",
                                       Optionen.KurzprotokollRestAnzahl,
                                       AccessType.Write);
            }

            // Returns true when nothing needed correcting as well. In that case no value is
            // written.
            return true;
        }
        catch (ConfigWriteException e)
        {
            // The values already clamped in Optionen stay changed even when a write back fails.
            // Only the file may be left behind.
            Logger.LogError(e, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest die EXTRA-Server-Einstellungen aus der Konfigurationsdatei heraus.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetExtraServerEinstellungen(out string err)
    {
        // Reads the shared EXTRA debug flag first, then the settings of each server type. A
        // ConfigReadException from any read ends the whole method with false.
        try
        {
            err = string.Empty;

            // Debug.
            ExtraServerEinstellungen.Debug = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                         section: "EXTRA_DEBUG",
                                                                         key: "DEBUGMODE");

            // EMAIL_TRANSFER never gets settings here. KV264 is read only when
            // Optionen.IsKV264Enabled is true, which GetOptionenAllgemein sets for variant AG.
            foreach (var serverType in Extra.GetValidExtraServer()
                                            .Where(s => s != Extra.ExtraServerType.EMAIL_TRANSFER)
                                            .Where(s => s != Extra.ExtraServerType.KV264 || Optionen.IsKV264Enabled))
            {
                // The section name is "EXTRA_" followed by the server's Kuerzel from
                // Extra.GetExtraServerKuerzel.
                var sectionKonfigurationsdatei = "EXTRA_" + Extra.GetExtraServerKuerzel(serverType);
                // GetIndex maps the server type to a position in ExtraServer. The check below
                // makes sure the entry there really belongs to this type.
                var index = ExtraServerEinstellungen.GetIndex(serverType);

                // If the entry at the index has another type, this server is skipped without an
                // error. For KV264, QuittiereAutomatisch is always false: the && short-circuits,
                // so the AUTOQUITT key is not even read.
                if (ExtraServerEinstellungen.ExtraServer[index].ExtraServer == serverType)
                {
                    // Timeout.
                    ExtraServerEinstellungen.ExtraServer[index].Timeout = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                                      section: sectionKonfigurationsdatei,
                                                                                                      key: "TIMEOUT");

                    // A timeout below 1, such as 0 or -5, becomes 180. This correction stays in
                    // memory only and is not written back.
                    if (ExtraServerEinstellungen.ExtraServer[index].Timeout < 1)
                    {
                        ExtraServerEinstellungen.ExtraServer[index].Timeout = 180;
                    }

                    // AUTOQUITT.
                    ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch = serverType != Extra.ExtraServerType.KV264 &&
                                                                                       base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                                                   section: sectionKonfigurationsdatei,
                                                                                                                   key: "AUTOQUITT");

                    // MaximumPackages.
                    if (!GetMaximaleAnzahlAbzurufenderPackages(key: sectionKonfigurationsdatei,
                                                               i: index,
                                                               err: out err))
                    {
                        // A failing package read stops the loop, so later server types keep their
                        // earlier settings.
                        return false;
                    }

                    // MaximumSize.
                    if (!GetMaximaleGroessePackages(key: sectionKonfigurationsdatei,
                                                    i: index,
                                                    err: out err))
                    {
                        // Same rule for the size value. In both helpers, an unreadable but present
                        // value is not an error, only an exception is.
                        return false;
                    }
                }
            }

            // Only ConfigReadException is caught below. Other exceptions from this method go to
            // the caller of GetConfiguration.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest den Abruf-Wert für die maximal anzahl abzurufender Pakes aus der Konfiguration.
    /// </summary>
    /// <param name="key">Der zu lesende Wert.</param>
    /// <param name="i">Der Index des Extra-Servers.</param>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    private bool GetMaximaleAnzahlAbzurufenderPackages(string key, int i, out string err)
    {
        // Reads MaximumPackages as text and takes it only if it is a positive integer. Example:
        // "50" sets 50. A missing value, "0", "-3" or "abc" leaves the earlier value in place.
        err = string.Empty;

        try
        {
            // The key name is the same for every server. Only the section, passed in as key,
            // differs.
            const string maximaleAnzahl = "MaximumPackages";

            var s = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                  section: key,
                                                  key: maximaleAnzahl);

            // The blank check comes first, so TryParse never sees an empty or whitespace-only
            // text.
            if (!string.IsNullOrWhiteSpace(s) && int.TryParse(s, out var n) && n > 0)
            {
                // i is the index computed by the caller for this server type.
                ExtraServerEinstellungen.ExtraServer[i].MaximaleAnzahlAbzurufenderPackages = n;
            }

            // An invalid value still counts as success. Only exceptions turn into false.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest den Abruf-Wert für die maximal Gröse abzurufender Pakes aus der Konfiguration.
    /// </summary>
    /// <param name="key">Der zu lesende Wert.</param>
    /// <param name="i">Der Index des Extra-Servers.</param>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    private bool GetMaximaleGroessePackages(string key, int i, out string err)
    {
        // Reads MaximumSize and keeps it as text. It must end in one of the upper-case letters B,
        // K, M or G, and the part before that must be a positive integer. Example: "10M" is stored
        // as "10M". "10m", "M", "0K" and "10" are ignored.
        err = string.Empty;

        try
        {
            const string maximaleGroesse = "MaximumSize";

            var s = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                  section: key,
                                                  key: maximaleGroesse);

            // The blank check guarantees at least one character, so the last-character access
            // below cannot fail on an empty text.
            if (!string.IsNullOrWhiteSpace(s))
            {
                var c = s[s.Length - 1];
                // string.Contains(char) compares ordinally, so lower-case units fail. For a
                // one-character value such as "K", s[..^1] is empty and TryParse fails.
                if ("BKMG".Contains(c) && int.TryParse(s[..^1], out var n) && n > 0)
                {
                    // The original text, unit included, is stored and not the number. Later code
                    // sees for example "512K".
                    ExtraServerEinstellungen.ExtraServer[i].MaximaleGroesseAbzurufenderPackages = s;
                }
            }

            // Ignored values do not cause an error, as in the package count reader.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Lädt die Optionen aus der Konfigurationsdatei
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionen(out string err)
    {
        // The obsolete REIHENFOLGE key is deleted before the options are read. Its old value is
        // thrown away.
        base.LoescheWert(konfigurationsdatei: base.Konfigurationsdatei,
                         section: "OPTIONEN",
                         key: "REIHENFOLGE",
                         readValue: out _);

        // GetOptionenAllgemein must run first. It sets IsKV264Enabled, which
        // GetExtraServerEinstellungen needs later, and it reads the encoding.
        if (!GetOptionenAllgemein(err: out err))
        {
            return false;
        }

        // Each sub-reader fills err on failure. The first failure stops the chain, and later
        // groups keep their earlier values.
        if (!GetOptionenVerarbeiten(err: out err))
        {
            return false;
        }

        // The Stammdaten reader can also fail on content, for an interval below -1, not only on
        // read errors.
        if (!GetOptionenStammdatenUpdate(err: out err))
        {
            return false;
        }

        // The backup reader derives HinweisAufBackupDeaktiviert from the interval it reads.
        if (!GetOptionenBackup(err: out err))
        {
            return false;
        }

        // The email reader rebuilds the BCC list and deletes SHOWMAILPROG.
        if (!GetOptionenEmail(err: out err))
        {
            return false;
        }

        // This reader and the status reader below skip all their keys for variants other than AG.
        if (!GetOptionenVersicherungsNummer(err: out err))
        {
            return false;
        }

        // Skipped for variants other than AG as well.
        if (!GetOptionenStatusAbfrage(err: out err))
        {
            return false;
        }

        // This read can write corrected values back to the file through
        // CorrectOptionKurzProtokoll.
        if (!GetOptionenKurzProtokoll(err: out err))
        {
            return false;
        }

        // The archive reader can also write corrections, so it catches write exceptions too.
        if (!GetOptionenArchivieren(err: out err))
        {
            return false;
        }

        // All nine groups succeeded.
        return true;
    }

    /// <summary>
    /// Liest die allgemeinen Optionen aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei gelesen werden konnte, sonst false.</returns>
    private bool GetOptionenAllgemein(out string err)
    {
        try
        {
            // err starts empty so that callers see no stale text on success.
            err = string.Empty;

            // Warnung über auslaufendes Zertifikat.
            Optionen.TageVorAblaufDesZertifikatsHinweisen =
                base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                           section: "OPTIONEN",
                                           key: "WARNTAGE");

            // Programmupdate.
            Optionen.HinweisAufProgrammupdateZuletztAm = base.ReadValueOrThrow<DateTime?>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                          section: "OPTIONEN",
                                                                                          key: "UPDATEINFO");

            // Encoding.
            base.LoescheWert(konfigurationsdatei: base.Konfigurationsdatei,
                             section: "OPTIONEN",
                             key: "ZEICHENSATZ",
                             readValue: out _);
            // The obsolete ZEICHENSATZ key has just been deleted. Failure is detected through err
            // and not through the returned value, because on error GetSourceFileEncoding returns
            // default(CharacterEncoding).
            Optionen.SourceFileEncoding = GetSourceFileEncoding(out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            // Boolean keys read through ReadValueOrThrow<bool> have no local default here. Their
            // result depends only on the base class read.
            Optionen.RueckmeldungenVerwaltenImMenueAnzeigen =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "SHOW_VERWRUECK_MENU");

            Optionen.OstcDebug = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                             section: "OSTC_DEBUG",
                                                             key: "DEBUGMODE");

            Optionen.IsDavVersion = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                section: "OPTIONEN",
                                                                key: "DAV_VERSION");

            Optionen.EubpSchnittstellenVersion = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                section: "EUBP",
                                                                                key: "DSVERSION");
            // A blank DSVERSION falls back to "2.1.0" in memory. The file is not changed.
            if (string.IsNullOrWhiteSpace(Optionen.EubpSchnittstellenVersion))
            {
                Optionen.EubpSchnittstellenVersion = "2.1.0";
            }

            // The list is rebuilt on every read, so repeated calls to GetConfiguration do not pile
            // up entries.
            Optionen.TransmissionVerzeichnisAusgabe = [];

            var tEin = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                     section: "OPTIONEN",
                                                     key: "TRANSMISSION_DIRECTORY");

            // Entries shorter than four characters are dropped, and surrounding spaces are not
            // trimmed. Example: "ABCD, X;EFGH" keeps "ABCD" and "EFGH" and drops " X", which is
            // two characters long.
            foreach (var tStrEin in tEin.Split(separator: kommaSemikolonSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrWhiteSpace(tStrEin) && tStrEin.Length >= 4)
                {
                    Optionen.TransmissionVerzeichnisAusgabe.Add(tStrEin);
                }
            }

            // EIMG and TIMG are always present afterwards, and the comparison ignores case.
            // Example: an empty value gives [EIMG, TIMG]. "eimg" in the file counts as present and
            // is not added again.
            if (!Optionen.TransmissionVerzeichnisAusgabe.Any(s => string.Equals(s,
                                                                                 "EIMG",
                                                                                 StringComparison.InvariantCultureIgnoreCase)))
            {
                Optionen.TransmissionVerzeichnisAusgabe.Add("EIMG");
            }

            if (!Optionen.TransmissionVerzeichnisAusgabe.Any(s => string.Equals(s,
                                                                                "TIMG",
                                                                                StringComparison.InvariantCultureIgnoreCase)))
            {
                Optionen.TransmissionVerzeichnisAusgabe.Add("TIMG");
            }

            // Issuer checking starts enabled. Only a text that bool.TryParse accepts can switch
            // it, so "false" disables it while "no" or a blank value keeps true.
            Optionen.ValidateCertificateIssuer = true;
            var validateIssuerValue = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                    section: "OPTIONEN",
                                                                    key: "ZERTIFIKAT_AUSSTELLER_PRUEFEN");
            if (!string.IsNullOrWhiteSpace(validateIssuerValue) && bool.TryParse(validateIssuerValue, out var validateIssuer))
            {
                Optionen.ValidateCertificateIssuer = validateIssuer;
            }

            // The remaining settings exist only for variant AG. For other variants they keep their
            // earlier values.
            if (base.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            {
                Optionen.MaximaleDateiGroesseBeiExtra =
                    base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                               section: "OPTIONEN",
                                               key: "MAXIMALEDATEIGROESSEEXTRA");
                // Zero or a negative value becomes 20, in memory only.
                if (Optionen.MaximaleDateiGroesseBeiExtra <= 0)
                {
                    Optionen.MaximaleDateiGroesseBeiExtra = 20;
                }

                Optionen.MaximaleDateiGroesseBeiMtom =
                    base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                               section: "OPTIONEN",
                                               key: "MAXIMALEDATEIGROESSEMTOM");
                // Zero or a negative value becomes 60, in memory only.
                if (Optionen.MaximaleDateiGroesseBeiMtom <= 0)
                {
                    Optionen.MaximaleDateiGroesseBeiMtom = 60;
                }

                var anValue = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                            section: "OPTIONEN",
                                                            key: "A_NUMBER_ALLOWED");
                // Only a parseable true gives true. A missing, blank or unparseable value gives
                // false.
                Optionen.IsANumberAllowed = !string.IsNullOrWhiteSpace(anValue) && bool.TryParse(anValue, out var isA) && isA;

                var hnValue = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                            section: "OPTIONEN",
                                                            key: "H_NUMBER_ALLOWED");
                // Same rule as for the A number flag.
                Optionen.IsHNumberAllowed = !string.IsNullOrWhiteSpace(hnValue) && bool.TryParse(hnValue, out var isH) && isH;

                var kv264Value = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                               section: "OPTIONEN",
                                                               key: "KV264_ENABLED");
                // This flag controls whether KV264 is included when GetExtraServerEinstellungen
                // reads the servers.
                Optionen.IsKV264Enabled = !string.IsNullOrWhiteSpace(kv264Value) && bool.TryParse(kv264Value, out var enabledKv264) && enabledKv264;
            }

            // Only ConfigReadException is caught. Other exceptions from these reads, or from the
            // split of TRANSMISSION_DIRECTORY, reach the caller.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest die allgemeinen Optionen zur Archivierung aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei gelesen werden konnte, sonst false.</returns>
    private bool GetOptionenArchivieren(out string err)
    {
        try
        {
            err = string.Empty;

            // The three archive values are read first. The two corrections below then rely on
            // them.
            Optionen.DateienArchivieren = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                      section: "OPTIONEN",
                                                                      key: "DATEIEN_ARCHIVIEREN");

            // This flag may be overwritten just below when archiving is disabled.
            Optionen.ArchivierteDateienLoeschen = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                               section: "OPTIONEN",
                                                                               key: "ARCHIVIERTE_DATEIEN_LOESCHEN");

            // Read as an int. Values below 1 are corrected below.
            Optionen.ArchivierteDateienLoeschenNach = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                 section: "OPTIONEN",
                                                                                 key: "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH");

            // Deleting archived files requires archiving. When archiving is off, the delete flag
            // is forced to false both in memory and in the file.
            if (!Optionen.DateienArchivieren)
            {
                //Wenn nicht archiviert wird, dann AUTOLOESCHEN immer auf falsch setzen
                Optionen.ArchivierteDateienLoeschen = false;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "ARCHIVIERTE_DATEIEN_LOESCHEN",
                                       Optionen.ArchivierteDateienLoeschen,
                                       AccessType.Write);
            }

            // A retention below 1, such as 0, becomes 30 and is written back. The next read then
            // finds a valid value.
            if (Optionen.ArchivierteDateienLoeschenNach < 1)
            {
                Optionen.ArchivierteDateienLoeschenNach = 30;
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH",
                                       Optionen.ArchivierteDateienLoeschenNach,
                                       AccessType.Write);
            }

            // Corrections that succeeded stay written even if a later step in GetOptionen fails.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            // Only this branch logs. The two specific branches just fill err.
            Logger.LogError(e, "Fehler beim Schreiben der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Lädt die Optionen für den Backup aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionenBackup(out string err)
    {
        try
        {
            // The four backup values are read in order. A ConfigReadException on any of them ends
            // the method.
            err = string.Empty;

            // Backup mit Archiv.
            Optionen.BackupMitArchiv = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                   section: "OPTIONEN",
                                                                   key: "BACKUP_MIT_ARCHIV");

            // "Letztebackup"
            Optionen.BackupZuletztAusgefuehrtAm = base.ReadValueOrThrow<DateTime?>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                   section: "OPTIONEN",
                                                                                   key: "LETZTESBACKUP");

            // "Hinweisaufbackup"
            Optionen.HinweisAufBackupZuletztAm = base.ReadValueOrThrow<DateTime?>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                  section: "OPTIONEN",
                                                                                  key: "HINWEISAUFBACKUP");

            // "Backupintervall"
            Optionen.BackupIntervallInTagen = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                         section: "OPTIONEN",
                                                                         key: "BACKUPINTERVALL");

            // An interval of 0 means the backup hint is disabled. SetAllgemeinBackup writes 0 when
            // the flag is set, so the meaning survives a round trip.
            Optionen.HinweisAufBackupDeaktiviert = Optionen.BackupIntervallInTagen == 0;

            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Lädt die Optionen zur Email-Verwendung aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionenEmail(out string err)
    {
        try
        {
            // Resets err before any read, so callers see no text left over from an earlier step.
            err = string.Empty;

            // BCCSEND
            Optionen.SendBlindCopy = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                 section: "OPTIONEN",
                                                                 key: "BCCSEND");

            // BCCEMAIL
            var rEmailBccReceiver = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                  section: "OPTIONEN",
                                                                  key: "BCCEMAIL");
            // Addresses are split on DakotaConstant.SemikolonSeparator, and empty parts are
            // skipped. Each part becomes an EmailAdresse without further checks here.
            // The list is rebuilt on every read, so earlier entries are not kept.
            Optionen.BccReceiver = [];
            // An empty BCCEMAIL value yields no entries, because empty parts are removed.
            foreach (var emailBccReceiver in rEmailBccReceiver.Split(separator: DakotaConstant.SemikolonSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each part becomes an EmailAdresse just as it appears in the file.
                var emailAdresse = new EmailAdresse(emailBccReceiver);
                Optionen.BccReceiver.Add(emailAdresse);
            }

            // SHOWTXTDATEI
            Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                        section: "OPTIONEN",
                                                                                        key: "SHOWTXTDATEI");

            // SHOWMAILPROG
            base.LoescheWert(konfigurationsdatei: base.Konfigurationsdatei,
                             section: "OPTIONEN",
                             key: "SHOWMAILPROG",
                             readValue: out _);

            // SHOWMAILPROG has been deleted and is not kept in Optionen.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Lädt die Optionen für die Statusabfrage aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionenStatusAbfrage(out string err)
    {
        try
        {
            err = string.Empty;

            // For variants other than AG nothing is read, and these options keep their current
            // values in Optionen.
            if (base.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
            {
                return true;
            }

            // Whether an EXTRA status query is created at program start, read as a bool.
            Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "GEN_STATUSABFRAGE");

            // EVPT_STATUSABFRAGE
            Optionen.eVPtStatusAbfrage =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "EVPT_STATUSABFRAGE");

            // FILE_PROOF and FILE_PROOF_DAYS belong together. SetAllgemeinExtra writes both back
            // for variant AG.
            Optionen.PruefeRueckgemeldeteDateien = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                section: "OPTIONEN",
                                                                                key: "FILE_PROOF");

            // The day count is taken as read. No range is enforced here.
            Optionen.RueckgemeldeteDateienAelterAls = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                 section: "OPTIONEN",
                                                                                 key: "FILE_PROOF_DAYS");

            // The menu flag is read here, but SetAllgemeinOther writes it back.
            Optionen.StatusabfrageErstellenImMenueAnzeigen =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "SHOW_STATAB_MENU");

            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Lädt die Optionen für die Versicherungsnummern aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionenVersicherungsNummer(out string err)
    {
        try
        {
            err = string.Empty;

            // For variants other than AG both keys are skipped, and SetAllgemeinOther also skips
            // writing them.
            if (base.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
            {
                return true;
            }

            // Both values are read as bool with no local default.
            Optionen.ErzeugeVersicherungsnummerDatei = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                   section: "OPTIONEN",
                                                                                   key: "GENVSNRFILE");

            Optionen.ZeigeVersicherungsnummerDialogAn = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                    section: "OPTIONEN",
                                                                                    key: "SHOWVSNRDIALOG");

            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Reads the four Kurzprotokoll keys and then applies the range correction. The stored file can
    /// therefore change during a read.
    /// </summary>
    private bool GetOptionenKurzProtokoll(out string err)
    {
        try
        {
            err = string.Empty;

            // KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN
            Optionen.KurzprotokollSchreibenDeaktivieren = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                       section: "OPTIONEN",
                                                                                       key: "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN");

            // KURZPROTOKOLL_BEGRENZEN
            Optionen.KurzprotokollBegrenzen = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                          section: "OPTIONEN",
                                                                          key: "KURZPROTOKOLL_BEGRENZEN");

            // KURZPROTOKOLL_MAXANZAHL
            Optionen.KurzprotokollMaximaleAnzahl = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                              section: "OPTIONEN",
                                                                              key: "KURZPROTOKOLL_MAXANZAHL");

            // KURZPROTOKOLL_RESTANZAHL
            Optionen.KurzprotokollRestAnzahl = base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                          section: "OPTIONEN",
                                                                          key: "KURZPROTOKOLL_RESTANZAHL");

            // Any write error from the correction arrives here as err, and the read fails as a
            // whole.
            if (!CorrectOptionKurzProtokoll(out err))
            {
                return false;
            }

            // Reached only after all four values are read and clamped.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest die Optionen für die Stammdaten-Updates aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    /// <remarks>
    /// +-------+------------------------+
    /// | Wert  | Bedeutung              |
    /// +-------+------------------------+
    /// | -1    | Hinweis deaktiviert    |
    /// |  0    | bei jedem Programmstart|
    /// | >0    | X Tage zwischen Updates|
    /// +-------+------------------------+
    /// </remarks>
    private bool GetOptionenStammdatenUpdate(out string err)
    {
        try
        {
            err = string.Empty;

            // Stammdaten. -1 = keine Prüfung, 0 = bei jedem Programmstart, >0 = Tage zwischen dem Hinweis
            var hinweisIntervallUpdateKonfig =
                base.ReadValueOrThrow<int>(konfigurationsdatei: base.Konfigurationsdatei,
                                           section: "OPTIONEN",
                                           key: "STAMMCONFIG");

            // Both flags are reset before the switch. A value from an earlier read cannot survive
            // when the interval changes.
            Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
            Optionen.StammdatenupdateBeimProgrammstart = false;
            switch (hinweisIntervallUpdateKonfig)
            {
                case -1:
                    // Both flags are reset before the switch, so only the matching one is true.
                    Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                    // For -1 the raw value is also kept in HinweisAufStammdatenupdateAlleTage.
                    Optionen.HinweisAufStammdatenupdateAlleTage = hinweisIntervallUpdateKonfig;
                    break;
                case 0:
                    // For 0 the update runs at every program start, and the interval field holds
                    // 0.
                    Optionen.StammdatenupdateBeimProgrammstart = true;
                    Optionen.HinweisAufStammdatenupdateAlleTage = hinweisIntervallUpdateKonfig;
                    break;
                default:
                    // Every negative value other than -1 is rejected. Example: -5 gives an error,
                    // and STAMMINFO, STAMMUPDATE and STAMMDATENVERSION are not read.
                    if (hinweisIntervallUpdateKonfig < 0)
                    {
                        err = $"Der Wert \"{hinweisIntervallUpdateKonfig}\" für den Hinweis auf das Stammdatenupdate ist ungültig";
                        return false;
                    }

                    // A positive value such as 7 becomes the interval in days, and both flags stay
                    // false.
                    Optionen.HinweisAufStammdatenupdateAlleTage = hinweisIntervallUpdateKonfig;
                    break;
            }

            // These dates are read only when the interval was valid.
            Optionen.HinweisAufStammdatenupdateZuletztAm = base.ReadValueOrThrow<DateTime?>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                                            section: "OPTIONEN",
                                                                                            key: "STAMMINFO");

            Optionen.StammdatenupdateZuletztAusgefuehrtAm =
                base.ReadValueOrThrow<DateTime?>(konfigurationsdatei: base.Konfigurationsdatei,
                                                 section: "OPTIONEN",
                                                 key: "STAMMUPDATE");

            // The version text is kept as read. SetAllgemeinStammdaten writes it back unchanged.
            Optionen.StammdatenVersion = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                       section: "OPTIONEN",
                                                                       key: "STAMMDATENVERSION");

            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest die Optionen für die Nachrichtenverarbeitung aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetOptionenVerarbeiten(out string err)
    {
        try
        {
            err = string.Empty;

            // The obsolete CRYPTAPI key is deleted before the remaining keys are read.
            base.LoescheWert(konfigurationsdatei: base.Konfigurationsdatei,
                             section: "OPTIONEN",
                             key: "CRYPTAPI",
                             readValue: out _);

            // KEYPROOF
            Optionen.PruefeIdAufGueltigkeit = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                          section: "OPTIONEN",
                                                                          key: "KEYPROOF");

            // IGNOREKENNUNGEN
            Optionen.IgnoriereVerfahrensKennungen =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "IGNOREKENNUNGEN");

            // VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI
            Optionen.VerzeichnisAusgabeMitNutzdatenDatei =
                base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                            section: "OPTIONEN",
                                            key: "VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI");

            // Sender checking starts enabled. Only a parseable text can change it, so a missing
            // key keeps true.
            Optionen.AbsenderPruefen = true;
            var absenderPruefen = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                section: "OPTIONEN",
                                                                key: "ABSENDER_PRUEFEN");
            if (!string.IsNullOrWhiteSpace(absenderPruefen) && bool.TryParse(absenderPruefen, out var hasAbsenderPruefen))
            {
                Optionen.AbsenderPruefen = hasAbsenderPruefen;
            }

            // Shortening file names also starts enabled and follows the same rule.
            Optionen.DateinameKuerzen = true;
            var dateinameKuerzen = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                 section: "OPTIONEN",
                                                                 key: "CUT_FILE_NAME");
            if (!string.IsNullOrWhiteSpace(dateinameKuerzen) && bool.TryParse(dateinameKuerzen, out var isDateinameKuerzen))
            {
                Optionen.DateinameKuerzen = isDateinameKuerzen;
            }

            // None of these values is written back in SetAllgemein except KEYPROOF and
            // IGNOREKENNUNGEN, which SetAllgemeinOther writes.
            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Liest die aktuelle Zeichentabelle aus der Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>Die Zeichentabelle.</returns>
    private CharacterEncoding GetSourceFileEncoding(out string err)
    {
        // err is set first so that the success path returns with an empty message.
        err = string.Empty;

        try
        {
            var value = base.ReadValueOrThrow<string>(konfigurationsdatei: base.Konfigurationsdatei,
                                                      section: "OPTIONEN",
                                                      key: "SOURCE_FILE_ENCODING");
            // A blank value falls back to the name of CharacterEncoding.I1. It is then parsed like
            // any other value.
            if (string.IsNullOrWhiteSpace(value))
            {
                value = CharacterEncoding.I1.ToString();
            }

            // Enum.TryParse also accepts numeric text, so "99" parses even if no member has that
            // value. IsDefined rejects such values. Matching on names ignores case.
            if (!Enum.TryParse(value, ignoreCase: true, out CharacterEncoding encoding) ||
                !Enum.IsDefined(typeof(CharacterEncoding), encoding))
            {
                err = $"Ungültiger Wert für SOURCE_FILE_ENCODING: \"{value}\"";
                // On failure the caller relies on err, because default is a real enum value.
                return default;
            }

            return encoding;
        }
        catch (ConfigReadException e)
        {
            // Read errors are logged here and also returned in err.
            Logger.LogError(e, "Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"", base.Konfigurationsdatei);
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return default;
        }
    }

    /// <summary>
    /// Liest die allgemeinen Stammdaten-Server-Einstellungen aus der Konfigurationsdatei heraus.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool GetStammdatenServerEinstellungen(out string err)
    {
        try
        {
            // Resets err before the single read.
            err = string.Empty;

            // The only Stammdaten server setting read here. A read error fails GetConfiguration
            // through FailWithConfigError.
            StammdatenServerDebug = base.ReadValueOrThrow<bool>(konfigurationsdatei: base.Konfigurationsdatei,
                                                                section: "STAMMDATENSERVER",
                                                                key: "DEBUGMODE");

            return true;
        }
        catch (ConfigReadException e)
        {
            err = $"Fehler beim Lesen der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt allgemeine Optionen zur Archivierung in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinArchiv(out string err)
    {
        // Resets err before the first write.
        err = string.Empty;

        try
        {
            // DATEIEN_ARCHIVIEREN is written first. The rule below depends on the same in-memory
            // flag.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "DATEIEN_ARCHIVIEREN",
                                   Optionen.DateienArchivieren,
                                   AccessType.Write);

            // The same rule as on reading: without archiving, the delete flag is false. The flag
            // is also changed in Optionen, not only in the file.
            if (!Optionen.DateienArchivieren)
            {
                Optionen.ArchivierteDateienLoeschen = false;
            }

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "ARCHIVIERTE_DATEIEN_LOESCHEN",
                                   Optionen.ArchivierteDateienLoeschen,
                                   AccessType.Write);

            // The retention is written as it is. A value below 1 is corrected to 30 only at the
            // next read.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH",
                                   Optionen.ArchivierteDateienLoeschenNach,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt allgemeine Optionen für die Backup-Erstellung in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinBackup(out string err)
    {
        // Resets err before the backup writes.
        err = string.Empty;

        try
        {
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "BACKUP_MIT_ARCHIV",
                                   Optionen.BackupMitArchiv,
                                   AccessType.Write);

            // Nullable dates are passed straight to WriteValueOrThrow. How a null value is stored
            // is up to the base class.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "LETZTESBACKUP",
                                   Optionen.BackupZuletztAusgefuehrtAm,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "HINWEISAUFBACKUP",
                                   Optionen.HinweisAufBackupZuletztAm,
                                   AccessType.Write);

            // A disabled hint is stored as interval 0, and BackupIntervallInTagen in memory is set
            // to 0 as well. GetOptionenBackup turns 0 back into the disabled flag.
            if (Optionen.HinweisAufBackupDeaktiviert)
            {
                Optionen.BackupIntervallInTagen = 0;
            }

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "BACKUPINTERVALL",
                                   Optionen.BackupIntervallInTagen,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt die allgemeinen Infos zur Email-Verwendung in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinEmail(out string err)
    {
        // Resets err before the email writes.
        err = string.Empty;

        try
        {
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "BCCSEND",
                                   Optionen.SendBlindCopy,
                                   AccessType.Write);

            // A null list and an empty list both write an empty BCCEMAIL value. That reads back as
            // an empty list.
            if (Optionen.BccReceiver != null && Optionen.BccReceiver.Count > 0)
            {
                // The Adresse values are joined with ";". Example: two entries A and B are written
                // as "A;B".
                var value = string.Join(";", Optionen.BccReceiver.Select(addr => addr.Adresse));
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "BCCEMAIL",
                                       value,
                                       AccessType.Write);
            }
            else
            {
                base.WriteValueOrThrow(base.Konfigurationsdatei,
                                       "OPTIONEN",
                                       "BCCEMAIL",
                                       string.Empty,
                                       AccessType.Write);
            }

            // SHOWMAILPROG is not written, matching its deletion on read.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "SHOWTXTDATEI",
                                   Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt EXTRA relevante Werte in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinExtra(out string err)
    {
        err = string.Empty;

        // For variants other than AG, none of the EXTRA keys or server settings below are written.
        if (base.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
        {
            return true;
        }

        try
        {
            // These four option keys are written before the per-server values. A failure in
            // SetExtraServerEinstellungen leaves them written.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "GEN_STATUSABFRAGE",
                                   Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "FILE_PROOF",
                                   Optionen.PruefeRueckgemeldeteDateien,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "FILE_PROOF_DAYS",
                                   Optionen.RueckgemeldeteDateienAelterAls,
                                   AccessType.Write);

            // MAXIMALEDATEIGROESSEMTOM is read but not written here. Only the EXTRA size is
            // written.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "MAXIMALEDATEIGROESSEEXTRA",
                                   Optionen.MaximaleDateiGroesseBeiExtra,
                                   AccessType.Write);

            // The per-server writes return errors through err instead of throwing.
            if (!SetExtraServerEinstellungen(err: out err))
            {
                return false;
            }

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt allgemeine Infos in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>true, wenn alles funktioniert hat, sonst false.</returns>
    private bool SetAllgemeinOther(out string err)
    {
        // Resets err before the writes.
        err = string.Empty;

        try
        {
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "WARNTAGE",
                                   Optionen.TageVorAblaufDesZertifikatsHinweisen,
                                   AccessType.Write);

            // SOURCE_FILE_ENCODING.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "SOURCE_FILE_ENCODING",
                                   Optionen.SourceFileEncoding.ToString(),
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "KEYPROOF",
                                   Optionen.PruefeIdAufGueltigkeit,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "SHOW_VERWRUECK_MENU",
                                   Optionen.RueckmeldungenVerwaltenImMenueAnzeigen,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "IGNOREKENNUNGEN",
                                   Optionen.IgnoriereVerfahrensKennungen,
                                   AccessType.Write);

            // The five keys above are written for every variant. The rest only for AG, where a
            // non-AG call still returns true.
            if (base.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
            {
                return true;
            }

            // These three values are written only for AG, matching the variant checks of the
            // readers.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "GENVSNRFILE",
                                   Optionen.ErzeugeVersicherungsnummerDatei,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "SHOWVSNRDIALOG",
                                   Optionen.ZeigeVersicherungsnummerDialogAn,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "SHOW_STATAB_MENU",
                                   Optionen.StatusabfrageErstellenImMenueAnzeigen,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt allgemeine Infos zur Protokollerstellung in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinProtokoll(out string err)
    {
        // Resets err before the writes.
        err = string.Empty;

        try
        {
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN",
                                   Optionen.KurzprotokollSchreibenDeaktivieren,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "KURZPROTOKOLL_BEGRENZEN",
                                   Optionen.KurzprotokollBegrenzen,
                                   AccessType.Write);

            // The values are written without clamping. If they lie outside the allowed ranges, the
            // next read corrects them and writes them again.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "KURZPROTOKOLL_MAXANZAHL",
                                   Optionen.KurzprotokollMaximaleAnzahl,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "KURZPROTOKOLL_RESTANZAHL",
                                   Optionen.KurzprotokollRestAnzahl,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Schreibt allgemeine Infos zur Stammdatenaktualisierung in die Konfigurationsdatei.
    /// </summary>
    /// <param name="err">Enthält ggf. den Fehlertext.</param>
    /// <returns>True, falls alles fehlerfrei geschrieben werden konnte, sonst false.</returns>
    private bool SetAllgemeinStammdaten(out string err)
    {
        /*  +-------+------------------------+
            | Wert  | Bedeutung              |
            +-------+------------------------+
            |  -1   | Hinweis deaktiviert    |
            |   0   | bei jedem Programmstart|
            |  >0   | X Tage zwischen Updates|
            +-------+------------------------+
            */
        int hinweisIntervallUpdateKonfig;

        // The disabled flag takes precedence over start-time updates. Example: both flags true
        // write -1. Both false write HinweisAufStammdatenupdateAlleTage, such as 7.
        if (Optionen.HinweisAufStammdatenupdateDeaktiviert)
        {
            hinweisIntervallUpdateKonfig = -1;
        }
        else if (Optionen.StammdatenupdateBeimProgrammstart)
        {
            hinweisIntervallUpdateKonfig = 0;
        }
        else
        {
            // In this case no range check is made. A value below -1 here would make the next
            // GetOptionenStammdatenUpdate fail.
            hinweisIntervallUpdateKonfig = Optionen.HinweisAufStammdatenupdateAlleTage;
        }

        // err is set after the interval is chosen, because that step cannot fail.
        err = string.Empty;

        try
        {
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "STAMMCONFIG",
                                   hinweisIntervallUpdateKonfig,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "STAMMINFO",
                                   Optionen.HinweisAufStammdatenupdateZuletztAm,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "STAMMUPDATE",
                                   Optionen.StammdatenupdateZuletztAusgefuehrtAm,
                                   AccessType.Write);

            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "STAMMDATENVERSION",
                                   Optionen.StammdatenVersion,
                                   AccessType.Write);

            // UPDATEINFO is written with the Stammdaten keys even though GetOptionenAllgemein
            // reads it.
            base.WriteValueOrThrow(base.Konfigurationsdatei,
                                   "OPTIONEN",
                                   "UPDATEINFO",
                                   Optionen.HinweisAufProgrammupdateZuletztAm,
                                   AccessType.Write);

            return true;
        }
        catch (ConfigWriteException e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
        catch (Exception e)
        {
            err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
            return false;
        }
    }

    /// <summary>
    /// Writes TIMEOUT and AUTOQUITT for every matching server entry. KV264 is included whatever
    /// IsKV264Enabled says. MaximumPackages and MaximumSize are read but never written here.
    /// </summary>
    private bool SetExtraServerEinstellungen(out string err)
    {
        // Repeats the variant check of SetAllgemeinExtra, so a direct call for a variant other
        // than AG writes nothing.
        if (base.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
        {
            err = string.Empty;
            return true;
        }

        err = string.Empty;

        // Only EMAIL_TRANSFER is filtered out. Unlike the reader, there is no KV264 filter.
        foreach (var serverType in Extra.GetValidExtraServer().Where(serverType => serverType != Extra.ExtraServerType.EMAIL_TRANSFER))
        {
            // Every entry of the matching type is written, not only the one GetIndex would find.
            // Several entries of one type all write to the same section.
            for (var i = 0; i < ExtraServerEinstellungen.ExtraServer.Count; i++)
            {
                if (ExtraServerEinstellungen.ExtraServer[i].ExtraServer != serverType)
                {
                    continue;
                }

                // Despite its name, index holds the section name, for example "EXTRA_" followed by
                // the Kuerzel.
                var index = $"EXTRA_{Extra.GetExtraServerKuerzel(serverType)}";

                try
                {
                    base.WriteValueOrThrow(base.Konfigurationsdatei,
                                           index,
                                           "TIMEOUT",
                                           ExtraServerEinstellungen.ExtraServer[i].Timeout,
                                           AccessType.Write);

                    // QuittiereAutomatisch is written as it is in memory. For KV264 it was forced
                    // to false on read.
                    base.WriteValueOrThrow(base.Konfigurationsdatei,
                                           index,
                                           "AUTOQUITT",
                                           ExtraServerEinstellungen.ExtraServer[i].QuittiereAutomatisch,
                                           AccessType.Write);
                }
                catch (ConfigWriteException e)
                {
                    // The first failing entry ends the whole method. Entries written before it
                    // stay written.
                    err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
                    return false;
                }
                catch (Exception e)
                {
                    err = $"Fehler beim Schreiben der Konfigurationsdatei \"{base.Konfigurationsdatei}\"! {e}";
                    return false;
                }
            }
        }

        // Reached when all matching entries were written, or when no entry matched any type.
        return true;
    }

    #endregion
}
