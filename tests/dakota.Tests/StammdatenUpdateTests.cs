/*
 * Tests how StammdatenUpdateCore validates a zipped master-data file for variant LE. Dienst
 * assembles a service provider from the test system directory, the LE variant and the zip, crypt,
 * encryption and configuration modules, then resolves the core from it. Stammdatendatei writes a
 * zip holding a version file with two levels, an LE partner list and one key file. The two test
 * files differ only in their extension: the .due file is accepted and the .dua file is refused.
 */
using System.IO;
using System.IO.Compression;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.StammdatenUpdateCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;

namespace dakota.Tests;

public class StammdatenUpdateTests
{
    private static StammdatenUpdateCore Dienst(string systemVerzeichnis)
    {
        var services = new ServiceCollection().AddLogging()
            .AddSingleton<SOLRATIA.dakota.Helper.Helper>()
            .AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(systemVerzeichnis, DakotaVariante.LE))
            .AddSingleton(new Variante(new DakotaVariantenContext(DakotaVariante.LE)))
            .AddSingleton<StammdatenUpdateCore>();
        // Each module adds its registrations to the same collection before it is built, so
        // StammdatenUpdateCore can resolve all of its dependencies from one provider.
        new ZipDiModule().RegisterServices(services, null);
        new CryptHelperDiModule().RegisterServices(services, null);
        new EncryptionDiModule().RegisterServices(services, null);
        new CryptServicesDiModule().RegisterServices(services, null);
        new KonfigurationServiceDiModule().RegisterServices(services, null);
        return services.BuildServiceProvider().GetRequiredService<StammdatenUpdateCore>();
    }

    private static string Stammdatendatei(TestVerzeichnis verzeichnis, string name)
    {
        var datei = Path.Combine(verzeichnis.Path, name);
        using var zip = ZipFile.Open(datei, ZipArchiveMode.Create);
        void Eintrag(string eintrag, string inhalt)
        {
            using var schreiber = new StreamWriter(zip.CreateEntry(eintrag).Open());
            schreiber.Write(inhalt);
        }
        // Sections Stand1 and Stand2 each name a data version; GetVersionDerStammdatenDatei joins
        // them with a semicolon, giving "2024.1;2024.2".
        Eintrag("Version.ini", "[Stand1]\r\nDakotaMindestVersion=1.0\r\nStammdatenVersion=2024.1\r\nURL=\r\n[Stand2]\r\nDakotaMindestVersion=1.0\r\nStammdatenVersion=2024.2\r\nURL=\r\n");
        Eintrag("dkleup.txt", "Annahmestellen");
        Eintrag("123456789.key", "Schluessel");
        return datei;
    }

    [Fact]
    public void StammdatendateiDerVarianteWirdAngenommen()
    {
        using var verzeichnis = new TestVerzeichnis();
        var update = Dienst(verzeichnis.Path);
        var datei = Stammdatendatei(verzeichnis, "Stammdaten.due");

        // On success the file is unpacked into the directory returned in entpackt. Its entries are
        // sorted into the partner list, the version file and a list of key files, where this file
        // yields exactly one key. The test deletes that directory itself afterwards.
        Assert.True(update.StammdatenUpdateiDateiZulaessig(datei, false, out var entpackt, out var dateien, out var zertifikate, out var annahmestellen, out var version, out var err), err);
        Assert.Equal("dkleup.txt", Path.GetFileName(annahmestellen));
        Assert.Equal("Version.ini", Path.GetFileName(version));
        Assert.Equal("123456789.key", Path.GetFileName(Assert.Single(zertifikate)));
        Assert.Equal("2024.1;2024.2", update.GetVersionDerStammdatenDatei(datei, out err));
        Directory.Delete(entpackt, true);
    }

    [Fact]
    public void StammdatendateiDerAnderenVarianteWirdAbgelehnt()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = Stammdatendatei(verzeichnis, "Stammdaten.dua");
        // This overload takes the variant as an argument. The .dua file checked under LE fails,
        // and err contains "keine Stammdatendatei".
        Assert.False(Dienst(verzeichnis.Path).StammdatenUpdateiDateiZulaessig(new Variante(new DakotaVariantenContext(DakotaVariante.LE)), datei, false, out var err));
        Assert.Contains("keine Stammdatendatei", err);
    }
}
