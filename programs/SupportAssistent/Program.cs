/*
 * Gathers diagnostic data about this machine and both variants and writes it as XML. Main
 * optionally asks first, resolves each variant's system directory and passes both resolvers to
 * Schreibe, which builds the data once through Erzeuge and serializes that object into every
 * available directory. Erzeuge reads machine values directly and delegates the per-variant parts
 * to Registrierung and VarianteDaten, which use Verzeichnis, Zertifikat and Datei. All data is
 * gathered before the first file is opened, so an exception while collecting writes nothing.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.IniFile;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.NorneNia;

namespace SupportAssistent;

/// <summary>
/// Erzeugt die Analysedatei (HILFE → "Analysedatei erzeugen" startet "SupportAssistent.exe -ohneDialog" aus dem
/// Programmverzeichnis): die Daten dieses Rechners und der Installationen von dakota.ag und dakota.le, als
/// AnalyseDaten.xml in das Systemverzeichnis jeder Variante, deren Systemverzeichnis in der Registry steht.
/// Was nur Windows liefert (SID, Firewall, Systemhersteller und -modell, C-Runtimes, Sicherheitsprogramme), bleibt leer.
/// Ohne "-ohneDialog" wird vorher gefragt. Exit-Code 0, wenn eine Datei geschrieben wurde (oder nichts gewünscht war).
/// </summary>
public static class Program
{
    /// <summary>
    /// Used in every system directory; an existing file of this name is overwritten on each run.
    /// </summary>
    public const string DateiName = "AnalyseDaten.xml";

    [STAThread]
    private static int Main(string[] args)
    {
        // The flag is matched ignoring case; without it, any answer other than Yes returns 0 and
        // writes nothing.
        if (!args.Contains("-ohneDialog", StringComparer.OrdinalIgnoreCase) && MessageBox.Show("Möchten Sie die Analysedatei jetzt erzeugen?",
                "Analysedatei erzeugen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return 0;

        // Both resolvers are always created; a variant without a system directory contributes no
        // file and null per-variant data.
        var ag = new GetSystemVerzeichnisRegistry(SOLRATIA.dakota.Variante.Variante.DakotaAG);
        var le = new GetSystemVerzeichnisRegistry(SOLRATIA.dakota.Variante.Variante.DakotaLE);
        var dateien = Schreibe(ag, le);
        foreach (var datei in dateien) Console.WriteLine(datei);
        // One written file suffices: if only le.Path is set, one path is printed and 0 returned;
        // with none, the error texts are reported and 1 returned.
        if (dateien.Count > 0) return 0;

        Console.Error.WriteLine("Die Analysedatei kann nicht geschrieben werden! " + ag.ErrorText + " " + le.ErrorText);
        return 1;
    }

    /// <summary>Schreibt die Analysedatei in das Systemverzeichnis jeder Variante, die eines hat, und liefert die Dateien.</summary>
    public static List<string> Schreibe(IGetSystemVerzeichnis ag, IGetSystemVerzeichnis le)
    {
        // Built once and shared, so every written file has identical content, ErstellDatum
        // included.
        var daten = Erzeuge(ag, le);
        var dateien = new List<string>();
        // Null, empty or whitespace paths are skipped; if both variants return the same directory,
        // the file is written there twice and listed twice.
        foreach (var verzeichnis in new[] { ag.Path, le.Path }.Where(p => !string.IsNullOrWhiteSpace(p)))
        {
            var datei = Path.Combine(verzeichnis, DateiName);
            // The writer is disposed before the path is recorded, so a failing write throws out of
            // Schreibe without being listed.
            using (var writer = new StreamWriter(datei)) new XmlSerializer(typeof(AnalyseDatenAlle)).Serialize(writer, daten);
            dateien.Add(datei);
        }

        return dateien;
    }

    public static AnalyseDatenAlle Erzeuge(IGetSystemVerzeichnis ag, IGetSystemVerzeichnis le)
    {
        var speicher = new ComputerInfo();
        // Default printer name, compared by exact string equality with each installed printer to
        // set IstStandardDrucker.
        var standardDrucker = new PrinterSettings().PrinterName;
        // Screen-wide Graphics without a window, used only for its horizontal DPI and disposed
        // when Erzeuge returns.
        using var grafik = Graphics.FromHwnd(IntPtr.Zero);
        // Only drives reporting IsReady are listed, since size queries on an unready drive throw;
        // BelegterSpeicher is total minus free, e.g. 500000 and 120000 give 380000. Registry
        // entries of AG precede those of LE.
        return new AnalyseDatenAlle
        {
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
            ErstellDatum = DateTime.Now,
            ComputerName = Environment.MachineName,
            UserDomainName = Environment.UserDomainName,
            UserName = Environment.UserName,
            TerminalServerSession = SystemInformation.TerminalServerSession,
            Anzeige = new Anzeige
            {
                Dpi = grafik.DpiX.ToString(CultureInfo.InvariantCulture),
                Monitor = Screen.AllScreens.Select(s => new Monitor { Aufloesung = $"{s.Bounds.Width}x{s.Bounds.Height}", Typ = s.DeviceName }).ToList()
            },
            ArbeitsSpeicher = new ArbeitsSpeicher { Frei = Zahl(speicher.AvailablePhysicalMemory), Kapazitaet = Zahl(speicher.TotalPhysicalMemory) },
            Betriebssystem = new Betriebssystem
            {
                BenutzerSprache = CultureInfo.CurrentUICulture.Name,
                BetriebssytemSprache = CultureInfo.InstalledUICulture.Name,
                SystemVerzeichnis = Environment.SystemDirectory,
                TempVerzeichnis = Environment.GetEnvironmentVariable("TEMP"),
                TmpVerzeichnis = Environment.GetEnvironmentVariable("TMP"),
                Version = Environment.OSVersion.VersionString,
                WindowsVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.Windows)
            },
            Dotnet = [new Cruntime { Runtime = RuntimeInformation.FrameworkDescription, Version = Environment.Version.ToString(), Verzeichnis = RuntimeEnvironment.GetRuntimeDirectory() }],
            InstallierteDrucker = new InstallierteDrucker
            {
                Drucker = PrinterSettings.InstalledPrinters.Cast<string>().Select(n => new Drucker { Name = n, IstStandardDrucker = n == standardDrucker }).ToList()
            },
            Laufwerke = DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => new Laufwerk
            {
                Name = d.Name,
                Typ = d.DriveType,
                VolumeLabel = d.VolumeLabel,
                SpeicherKapazitaet = Zahl(d.TotalSize),
                FreierSpeicher = Zahl(d.TotalFreeSpace),
                VerfuegbarerSpeicher = Zahl(d.AvailableFreeSpace),
                BelegterSpeicher = Zahl(d.TotalSize - d.TotalFreeSpace)
            }).ToList(),
            Netzwerkkarten = NetworkInterface.GetAllNetworkInterfaces().Select(n => $"{n.Description} ({n.NetworkInterfaceType}, {n.OperationalStatus})").ToList(),
            Registrierdatenbank = [.. Registrierung(ag.Variante), .. Registrierung(le.Variante)],
            VarianteDatenAg = VarianteDaten(ag),
            VarianteDatenLe = VarianteDaten(le)
        };
    }

    /// <summary>
    /// Long sizes from DriveInfo and FileInfo are formatted with the invariant culture so the XML
    /// does not depend on regional settings; the ulong overload serves the ComputerInfo memory
    /// values.
    /// </summary>
    private static string Zahl(long wert) => wert.ToString(CultureInfo.InvariantCulture);

    private static string Zahl(ulong wert) => wert.ToString(CultureInfo.InvariantCulture);

    /// <summary>Die Werte des Schlüssels Software\SOLRATIA\dakota\&lt;Variante&gt; unter HKCU und HKLM (wie GetSystemVerzeichnisRegistry).</summary>
    private static IEnumerable<Registrierdatenbank> Registrierung(SOLRATIA.dakota.Variante.Variante variante)
    {
        var name = @"Software\SOLRATIA\dakota\" + variante.RegistryKey;
        // HKEY_CURRENT_USER is read before HKEY_LOCAL_MACHINE, and each entry records the full key
        // so both hives stay distinguishable.
        foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
        {
            // Opened read-only and null when absent under this hive; disposed when the iterator
            // moves on to the next hive.
            using var key = hive.OpenSubKey(name);
            var schluessel = hive.Name + @"\" + name;
            if (key == null)
            {
                // A missing key still yields one entry marked False so its absence is recorded.
                yield return new Registrierdatenbank { Schluessel = schluessel, Vorhanden = bool.FalseString };
                continue;
            }

            // One entry per value; an existing key without values yields no entry at all, unlike a
            // missing key.
            foreach (var wert in key.GetValueNames())
                yield return new Registrierdatenbank { Schluessel = schluessel, Schluesselname = wert, Vorhanden = bool.TrueString, Wert = Convert.ToString(key.GetValue(wert)) };
        }
    }

    /// <summary>Die Installation im Systemverzeichnis: Einstellungsdateien (*.ini, *.txt) mit Inhalt, die Verzeichnisse aus
    /// Konfig.ini, die Assemblies des Programmverzeichnisses und die Zertifikatsverzeichnisse ZERTn; null ohne Systemverzeichnis.</summary>
    private static VarianteDaten VarianteDaten(IGetSystemVerzeichnis systemVerzeichnis)
    {
        var pfad = systemVerzeichnis.Path;
        if (string.IsNullOrWhiteSpace(pfad)) return null;

        var konfig = new IniSharp(Path.Combine(pfad, "Konfig.ini"));
        // Key names of section ZERTIFIKAT; a ZERT directory counts as configured when its name
        // matches one, ignoring case.
        var konfiguriert = new IniSharp(Path.Combine(pfad, "Zertifikat.ini")).GetKeys("ZERTIFIKAT");
        var cryptHelper = new CryptHelper(new SOLRATIA.dakota.Helper.Helper());
        // The directory of this running program, not the system directory, so both variants list
        // the same assemblies.
        var programm = AppDomain.CurrentDomain.BaseDirectory;
        var assemblies = Directory.GetFiles(programm).Where(d => d.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || d.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            .Select(d => (Datei: d, Name: AssemblyNameVon(d))).ToList();
        // Simple names on disk, ignoring case: a reference Foo counts as present when Foo.dll or
        // Foo.exe lies there.
        var vorhanden = new HashSet<string>(assemblies.Select(a => Path.GetFileNameWithoutExtension(a.Datei)), StringComparer.OrdinalIgnoreCase);
        // FehlendeAssemblies checks only .NET files and groups the unresolved references by name,
        // so each appears once with its highest referenced version, e.g. references to 1.0 and 2.0
        // of one name give one entry 2.0. Configuration files carry their content; directory files
        // do not.
        return new VarianteDaten
        {
            InstallationsDaten =
            [
                new Installation
                {
                    SystemVerzeichnis = pfad,
                    LizenzNummer = cryptHelper.ReadMfDat(Path.Combine(pfad, "mf.dat"), out _, out _),
                    KonfigurationsDateien = Directory.GetFiles(pfad).Where(d => d.EndsWith(".ini", StringComparison.OrdinalIgnoreCase) || d.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                        .Select(d => Datei(d, true)).ToList(),
                    Verzeichnisse = konfig.GetKeys("VERZEICHNIS").Select(k => Verzeichnis(k, konfig.GetValue("VERZEICHNIS", k, string.Empty))).ToList(),
                    Assemblies = assemblies.Select(a => new MeinAssembly
                    {
                        Name = Path.GetFileName(a.Datei), Version = a.Name?.Version?.ToString(), DateiGroesse = Zahl(new FileInfo(a.Datei).Length), Verzeichnis = programm
                    }).ToList(),
                    // Verweise der Assemblies, die weder im Programmverzeichnis liegen noch sich (nach den Bindungsregeln) laden lassen
                    FehlendeAssemblies = assemblies.Where(a => a.Name != null).SelectMany(a => Assembly.ReflectionOnlyLoadFrom(a.Datei).GetReferencedAssemblies())
                        .Where(r => !vorhanden.Contains(r.Name) && !Ladbar(r)).GroupBy(r => r.Name)
                        .Select(g => new MeinAssembly { Name = g.Key, Version = g.Max(r => r.Version)?.ToString() }).ToList(),
                    Zertifikate = Directory.GetDirectories(pfad).Where(d => Path.GetFileName(d).StartsWith("ZERT", StringComparison.OrdinalIgnoreCase))
                        .Select(d => Zertifikat(d, konfiguriert, cryptHelper)).ToList()
                }
            ]
        };
    }

    /// <summary>
    /// Reads only the manifest; BadImageFormatException marks a native file and gives null, other
    /// exceptions propagate.
    /// </summary>
    private static AssemblyName AssemblyNameVon(string datei)
    {
        try
        {
            return AssemblyName.GetAssemblyName(datei);
        }
        catch (BadImageFormatException)
        {
            return null; // keine .NET-Assembly
        }
    }

    /// <summary>
    /// Version policy is applied to the full name first, so a redirected reference is tested in its
    /// redirected version; only FileNotFoundException means not loadable.
    /// </summary>
    private static bool Ladbar(AssemblyName name)
    {
        try
        {
            Assembly.ReflectionOnlyLoad(AppDomain.CurrentDomain.ApplyPolicy(name.FullName));
            return true;
        }
        catch (FileNotFoundException)
        {
            return false;
        }
    }

    /// <summary>
    /// Directory.Exists is false for an empty or missing name, leaving the drive type Unknown and
    /// Dateien null. A relative name is resolved against the current directory before its root is
    /// taken, e.g. D:\Daten\Import gives the type of D:\.
    /// </summary>
    private static Verzeichnis Verzeichnis(string bezeichnung, string name)
    {
        var existiert = Directory.Exists(name);
        return new Verzeichnis
        {
            Bezeichnung = bezeichnung,
            Name = name,
            Existiert = existiert,
            LaufwerksTyp = existiert ? new DriveInfo(Path.GetPathRoot(Path.GetFullPath(name))).DriveType : DriveType.Unknown,
            Dateien = existiert ? Directory.GetFiles(name).Select(d => Datei(d, false)).ToList() : null
        };
    }

    /// <summary>Ein Zertifikatsverzeichnis: Id und Lizenznummer, die Gültigkeit des eigenen Zertifikats, der Zertifikatsspeicher
    /// und die Dateien (ohne Inhalt); konfiguriert, wenn Zertifikat.ini es nennt.</summary>
    private static Zertifikat Zertifikat(string verzeichnis, List<string> konfiguriert, CryptHelper cryptHelper)
    {
        // Id is the BN value of section TCANTRAG in Zert.ini, empty when absent. When no
        // certificate details come back, both validity dates are DateTime.MinValue; an error text
        // from GetCertificateStore replaces the secure path. Files are listed recursively relative
        // to the directory, e.g. C:\Sys\ZERT1\sub\a.cer becomes sub\a.cer.
        var encryption = new Encryption();
        var id = new IniSharp(Path.Combine(verzeichnis, "Zert.ini")).GetValue("TCANTRAG", "BN", string.Empty);
        var eigenes = encryption.GetCertificateDetailsFromId(verzeichnis, id, out _);
        var speicher = encryption.GetCertificateStore(verzeichnis, out var fehler);
        return new Zertifikat
        {
            Id = id,
            Verzeichnis = verzeichnis,
            Konfiguriert = konfiguriert.Contains(Path.GetFileName(verzeichnis), StringComparer.OrdinalIgnoreCase),
            LizenzNummer = cryptHelper.ReadMfDat(Path.Combine(verzeichnis, "mf.dat"), out _, out _),
            ZertifikatGueltigVon = eigenes?.GueltigVon ?? DateTime.MinValue,
            ZertifikatGueltigBis = eigenes?.GueltigBis ?? DateTime.MinValue,
            ZertifikatsSpeicher = speicher,
            ZertifikatsSpeicherInformation = string.IsNullOrEmpty(fehler) ? encryption.GetSecurePath(verzeichnis) : fehler,
            Dateien = Directory.GetFiles(verzeichnis, "*", SearchOption.AllDirectories).Select(d => Datei(d, false, d.Substring(verzeichnis.Length + 1))).ToList()
        };
    }

    /// <summary>
    /// The name parameter overrides the plain file name; content is read only on request, with
    /// DakotaConstant.StandardEncoding.
    /// </summary>
    private static Datei Datei(string pfad, bool mitInhalt, string name = null)
    {
        var info = new FileInfo(pfad);
        return new Datei
        {
            Name = name ?? info.Name,
            DateiGroesse = info.Length,
            Erstellt = info.CreationTime,
            Geaendert = info.LastWriteTime,
            Inhalt = mitInhalt ? File.ReadAllText(pfad, DakotaConstant.StandardEncoding) : null
        };
    }
}
