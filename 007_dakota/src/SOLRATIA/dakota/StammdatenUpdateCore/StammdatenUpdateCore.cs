/*
 * Checks and reads master-data update archives. Each public call first stores the result of
 * GetTempDirectory in the shared static TempVerzeichnis. It then unpacks the archive there through
 * the Zip service and examines the unpacked files. GetVersionDerStammdatenDatei reads the Version
 * file and returns its version strings joined by semicolons, deleting the directory on each return
 * path. StammdatenUpdateiDateiZulaessig checks the archive extension for the variant and that the
 * file is non-empty, sorts the unpacked files into certificate, acceptance-station and version
 * files, and passes each file to the handler registered for its base name in _dateiHandler. The
 * full overload leaves the unpacked directory for its caller, while the short overload deletes it
 * afterwards.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;
using Microsoft.Extensions.DependencyInjection;

namespace SOLRATIA.dakota.StammdatenUpdateCore;

public class StammdatenUpdateCore
{
    /// <summary>
    /// Takes the full path of one unpacked file and returns false, with a message in err, to reject
    /// it.
    /// </summary>
    private delegate bool DateiHandler(string configFile, out string err);

    /// <summary>
    /// Pairs a file name with the variant it belongs to; both values are fixed at construction.
    /// </summary>
    private class StammdatenDatei(string dateiName, DakotaVariante dakotaVariante)
    {
        internal DakotaVariante DakotaVariante { get; } = dakotaVariante;
        internal string DateiName { get; } = dateiName;
    }

    /// <summary>
    /// Path reads the static TempVerzeichnis, so it reflects whatever the most recent call stored
    /// there; ErrorText stays empty.
    /// </summary>
    private class SystemDummy : IGetSystemVerzeichnis
    {
        public string ErrorText { get; private set; } = string.Empty;

        public SystemDummy(Variante.Variante variante)
        {
            Variante = variante;
        }

        public string Path => TempVerzeichnis;
        public Variante.Variante Variante { get; }
    }

    /// <summary>
    /// Maps a file name without extension, compared case-insensitively, to its check. It is built
    /// once in the constructor, so any handler objects created there are shared by all later calls.
    /// </summary>
    private readonly Dictionary<string, DateiHandler> _dateiHandler;

    /// <summary>
    /// Any null argument throws ArgumentNullException before anything is stored. The handler table
    /// is built last because ErstelleDateiHandler reads KonfigurationService, which must already be
    /// set.
    /// </summary>
    public StammdatenUpdateCore(IServiceProvider serviceProvider, Variante.Variante variante, Konfiguration.KonfigurationService konfigurationService, CryptServices.CryptServices cryptServices)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(variante);
        ArgumentNullException.ThrowIfNull(konfigurationService);
        ArgumentNullException.ThrowIfNull(cryptServices);

        ServiceProvider = serviceProvider;
        Variante = variante;
        KonfigurationService = konfigurationService;
        CryptServices = cryptServices;
        _dateiHandler = ErstelleDateiHandler();
    }
    
    private CryptServices.CryptServices CryptServices { get; }
    /// <summary>
    /// The eXTra handler reads this property each time it runs, not when the table is built, so the
    /// value set by the latest full StammdatenUpdateiDateiZulaessig call applies.
    /// </summary>
    private bool IsKV264Enabled { get; set; }
    private Konfiguration.KonfigurationService KonfigurationService { get; }
    private IServiceProvider ServiceProvider { get; }
    private Variante.Variante Variante { get; }
    /// <summary>
    /// Static, so all instances share it; each public method overwrites it before unpacking, and
    /// the unpack and delete steps use the value stored at that time.
    /// </summary>
    private static string TempVerzeichnis { get; set; } = string.Empty;

    public string GetVersionDerStammdatenDatei(string file,
                                               out string err)
    {
        err = string.Empty;
        TempVerzeichnis = KonfigurationService.Helper.GetTempDirectory();
        var _ = new SystemDummy(Variante);


        var verzeichnis = TempVerzeichnis;
        var zip = ServiceProvider.GetRequiredService<Zip.Zip>();
        // On an unpack failure the directory is removed and the Zip service's message becomes err.
        if (!zip.ArchivEntpacken(file, verzeichnis))
        {
            KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
            err = zip.Fehlermeldung;
            return string.Empty;
        }

        var dateien = Directory.GetFiles(verzeichnis);
        if (dateien.Length < 1)
        {
            err = $"Die Stammdatendatei \"{file}\" enthält keine Dateien oder der Zugriff auf das Verzeichnis \"{verzeichnis}\" ist nicht möglich!";
            KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
            return string.Empty;
        }

        // Only a file whose name without extension is Version, in any case and with any extension,
        // is read. The method returns at the first such file, so later ones are ignored. If there
        // is none, the result is empty and err stays empty.
        foreach (var datei in dateien)
        {
            string fileNameWithoutExtension;
            try
            {
                // A failure here aborts the whole read and removes the directory.
                fileNameWithoutExtension = Path.GetFileNameWithoutExtension(datei);
            }
            catch (Exception ex)
            {
                err = $"Der Dateiname der Datei \"{datei}\" kann nicht ermittelt werden! {ex.Message}";
                KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
                return string.Empty;
            }

            if (!string.Equals(fileNameWithoutExtension, "Version", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            var versionsDatei = new Konfiguration.VersionStammdaten(Variante.VarianteTyp, KonfigurationService.GetSystemVerzeichnis, KonfigurationService.Helper, CryptServices);
            if (!versionsDatei.GetStammdatenVersion(datei, out err))
            {
                KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
                return string.Empty;
            }

            if ((versionsDatei.Versionen == null) || versionsDatei.Versionen.Count == 0)
            {
                err = $"Die Versionsdatei enthält keine Einträge!";
                KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
                return string.Empty;
            }

            var result = new System.Text.StringBuilder(string.Empty);
            // Blank entries are skipped and the rest are joined with ';': versions "2.1", " ",
            // "2.2" give "2.1;2.2". If every entry is blank, the result is empty.
            foreach (var version in versionsDatei.Versionen.Where(version => !string.IsNullOrWhiteSpace(version.Version)))
            {
                if (result.Length != 0)
                {
                    result.Append(';');
                }

                result.Append(version.Version);
            }
            KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
            return result.ToString();
        }

        KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
        return string.Empty;
    }

    /// <summary>
    /// Discards all collected paths and deletes the unpacked directory afterwards, whether the
    /// check passed or not. The variante argument only reaches the SystemDummy; the extension check
    /// and messages use the Variante given to the constructor.
    /// </summary>
    public bool StammdatenUpdateiDateiZulaessig(Variante.Variante variante,
                                                string stammdatenDatei,
                                                bool isKV264Enabled,
                                                out string err)
    {
        TempVerzeichnis = KonfigurationService.Helper.GetTempDirectory();
        _ = new SystemDummy(variante);
        var returnValue = StammdatenUpdateiDateiZulaessig(stammdatenDatei,
                                                          isKV264Enabled,
                                                          out var verzeichnis,
                                                          out var _,
                                                          out var _,
                                                          out var _,
                                                          out var _,
                                                          out err);
        // verzeichnis is still empty here when the extension or size check rejected the file
        // before unpacking.
        KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
        return returnValue;
    }

    /// <summary>
    /// On success the outputs point into the unpacked temporary directory, which is left in place,
    /// so the caller must delete it. On failure the outputs keep whatever was set before the
    /// failing step.
    /// </summary>
    public bool StammdatenUpdateiDateiZulaessig(string stammdatenDatei,
                                                bool isKV264Enabled,
                                                out string verzeichnis,
                                                out string[] dateien,
                                                out List<string> zertifikatsDateien,
                                                out string annahmeStellenStammdatenDatei,
                                                out string versionsDatei,
                                                out string err)
    {
        TempVerzeichnis = KonfigurationService.Helper.GetTempDirectory();
        IsKV264Enabled = isKV264Enabled;
        verzeichnis = string.Empty;
        dateien = null;
        zertifikatsDateien = new List<string>();
        annahmeStellenStammdatenDatei = string.Empty;
        versionsDatei = string.Empty;
        // AG archives must end in .DUA and all other variants in .DUE. Case is ignored.
        var dateiSuffix = Variante.VarianteTyp == DakotaVariante.AG ? ".DUA" : ".DUE";
        if (!string.Equals(Path.GetExtension(stammdatenDatei),
                           dateiSuffix,
                           StringComparison.OrdinalIgnoreCase))
        {
            err = $"Dies ist keine Stammdatendatei von {Variante.Name}!";
            return false;
        }

        try
        {
            // FileInfo.Length throws when the file does not exist, so a missing file ends in the
            // catch below rather than with the empty-file message.
            var file = new FileInfo(stammdatenDatei);
            if (file.Length == 0)
            {
                err = $"Die Stammdatendatei \"{stammdatenDatei}\" ist nicht zulässig, da sie leer ist!";
                return false;
            }
        }
        catch (Exception ex)
        {
            err = $"Die Dateiinformation der Stammdatendatei \"{stammdatenDatei}\" kann nicht ermittelt werden! {ex.Message}";
            return false;
        }

        return DateienDerStammdatenUpdateDateiZulaessig(stammdatenDatei, out verzeichnis, out dateien, out zertifikatsDateien, out annahmeStellenStammdatenDatei, out versionsDatei, out err);
    }

    /// <summary>
    /// Unpacks into TempVerzeichnis and walks every file. The switch only records certain files in
    /// the out parameters, while every file, recorded or not, is also passed to ValidateConfigFile.
    /// </summary>
    private bool DateienDerStammdatenUpdateDateiZulaessig(string stammdatenDatei,
                                                          out string verzeichnis,
                                                          out string[] dateien,
                                                          out List<string> zertifikatsDateien,
                                                          out string annahmeStellenStammdatenDatei,
                                                          out string versionsDatei,
                                                          out string err)
    {
        verzeichnis = TempVerzeichnis;
        dateien = [];
        zertifikatsDateien = [];
        annahmeStellenStammdatenDatei = string.Empty;
        versionsDatei = string.Empty;
        err = string.Empty;

        var zip = ServiceProvider.GetRequiredService<Zip.Zip>();
        // Only an unpack failure removes the directory here; later failures leave it for the
        // caller to delete.
        if (!zip.ArchivEntpacken(stammdatenDatei, verzeichnis))
        {
            KonfigurationService.Helper.DeleteDirectory(verzeichnis, true);
            err = zip.Fehlermeldung;
            return false;
        }

        if (!Directory.Exists(verzeichnis))
        {
            err = $"Die Stammdatendatei \"{stammdatenDatei}\" ist kein gültiges Archiv!";
            return false;
        }

        dateien = Directory.GetFiles(verzeichnis);
        if (dateien.Length == 0)
        {
            err = $"Die Stammdatendatei \"{stammdatenDatei}\" enthält keine Dateien oder der Zugriff auf \"{verzeichnis}\" ist nicht möglich!";
            return false;
        }

        foreach (var datei in dateien)
        {
            var extension = Path.GetExtension(datei);
            var dateiName = Path.GetFileName(datei);
            var nameOhneExt = Path.GetFileNameWithoutExtension(datei);
            // The cases are tried in order and the first match wins, and a file matching none is
            // still validated. For example, KuServerAg.key is listed as a certificate and is still
            // checked by the KuServer handler. If several acceptance-station or Version files
            // exist, the last one seen is kept.
            switch (extension)
            {
                case not null when extension.Equals(".AGV", StringComparison.OrdinalIgnoreCase) ||
                                   extension.Equals(".KEY", StringComparison.OrdinalIgnoreCase):
                {
                    zertifikatsDateien.Add(datei);
                    break;
                }

                case not null when dateiName.Equals("dkleup.txt", StringComparison.OrdinalIgnoreCase) ||
                                   dateiName.Equals("dkagup.txt", StringComparison.OrdinalIgnoreCase):
                {
                    annahmeStellenStammdatenDatei = datei;
                    break;
                }

                case not null when nameOhneExt.Equals("Version", StringComparison.OrdinalIgnoreCase):
                {
                    versionsDatei = datei;
                    break;
                }
            }

            // The loop stops at the first rejected file, so later files are neither classified nor
            // checked. The handler's message is appended to a text naming the file.
            if (!ValidateConfigFile(datei, nameOhneExt, out var _err))
            {
                err = $"Die Datei \"{dateiName}\" ist für das Stammdatenupdate von {Variante.Name} nicht zulässig! {_err}";
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The KuServer, OSTC and SperrListe objects are created once and shared by their AG and LE
    /// keys. The other handlers build a new object on every call, and eXTra passes the current
    /// IsKV264Enabled each time.
    /// </summary>
    private Dictionary<string, DateiHandler> ErstelleDateiHandler()
    {
        var systemVerzeichnis = KonfigurationService.GetSystemVerzeichnis;
        var helper = KonfigurationService.Helper;

        var kuServer = new KuServer(systemVerzeichnis, helper);
        var ostc = new OstcKonfiguration(systemVerzeichnis, helper);
        var sperrListe = new SperrListe(systemVerzeichnis, helper);
        
        return new Dictionary<string, DateiHandler>(StringComparer.OrdinalIgnoreCase)
        {
            ["DavEncoding"] = (string configFile, out string err) => new DavEncoding(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["default"] = (string configFile, out string err) => new DefaultWerte(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["Email"] = (string configFile, out string err) => new Email(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["Kennungen"] = (string configFile, out string err) => new Kennungen(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["KuServerAg"] = (string configFile, out string err) => kuServer.GetConfiguration(configFile, out err),
            ["KuServerLe"] = (string configFile, out string err) => kuServer.GetConfiguration(configFile, out err),
            ["OSTCAG"] = (string configFile, out string err) => ostc.GetOstc(configFile, out err),
            ["OSTCLE"] = (string configFile, out string err) => ostc.GetOstc(configFile, out err),
            ["Provider"] = (string configFile, out string err) => new Provider(systemVerzeichnis, helper).GetProvider(configFile, out err),
            ["SPRLSTAG"] = (string configFile, out string err) => sperrListe.GetSperrliste(configFile, out err),
            ["SPRLSTLE"] = (string configFile, out string err) => sperrListe.GetSperrliste(configFile, out err),
            ["Verfahren"] = (string configFile, out string err) => new Verfahren(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["VerfahrenEncoding"] = (string configFile, out string err) => new VerfahrenEncoding(systemVerzeichnis, helper).GetConfiguration(configFile, out err),
            ["eXTra"] = (string configFile, out string err) => new Extra(systemVerzeichnis, helper, IsKV264Enabled).GetConfiguration(configFile, out err)
        };
    }

    /// <summary>
    /// Looks up the file's base name: "OSTCLE.xml" gives "OSTCLE", which runs ostc.GetOstc. A name
    /// with no entry, such as Version or dkleup, is accepted and err stays empty.
    /// </summary>
    private bool ValidateConfigFile(string configFile, string nameOhneExt, out string err)
    {
        err = string.Empty;
        if (_dateiHandler.TryGetValue(nameOhneExt, out var validate))
        {
            return validate(configFile, out err);
        }

        return true;
    }
}
