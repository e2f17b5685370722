/*
 * Tests the Backup service, built through the same DI modules as the application, with a test
 * system directory. One test writes six random files in nested folders, backs them up and restores
 * them byte for byte. The other checks that a backup from a missing source fails and leaves the
 * earlier backup file unchanged.
 */
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Backup;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;

namespace dakota.Tests;

public class BackupTests
{
    /// <summary>
    /// Registers logging, Helper, the system directory for the AG variant and Backup. The zip,
    /// crypt helper, encryption and crypt service modules then add their services, so Backup can be
    /// resolved with every dependency it needs.
    /// </summary>
    private static Backup Dienst(string systemVerzeichnis)
    {
        var services = new ServiceCollection().AddLogging()
            .AddSingleton<SOLRATIA.dakota.Helper.Helper>()
            .AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(systemVerzeichnis, DakotaVariante.AG))
            .AddSingleton<Backup>();
        new ZipDiModule().RegisterServices(services, null);
        new CryptHelperDiModule().RegisterServices(services, null);
        new EncryptionDiModule().RegisterServices(services, null);
        new CryptServicesDiModule().RegisterServices(services, null);
        return services.BuildServiceProvider().GetRequiredService<Backup>();
    }

    [Fact]
    public void SicherungStelltDieselbenDateienWiederHer()
    {
        using var verzeichnis = new TestVerzeichnis();
        var quelle = Path.Combine(verzeichnis.Path, "quelle");
        var dateien = new[] { "Konfig.ini", "Zert.ini", "Protokoll.xml", Path.Combine("CertReqs", "ABCDEFGH.p10"), Path.Combine("UserKeys", "ABCDEFGH1234.p12"), Path.Combine("Archiv", "2024", "gesendet.dat") };
        // Seed 7 keeps the 500 random bytes per file the same on every run.
        var zufall = new Random(7);
        foreach (var datei in dateien)
        {
            var pfad = Path.Combine(quelle, datei);
            Directory.CreateDirectory(Path.GetDirectoryName(pfad));
            var inhalt = new byte[500];
            zufall.NextBytes(inhalt);
            File.WriteAllBytes(pfad, inhalt);
        }

        var backup = Dienst(verzeichnis.Path);
        // The same value as the .p12 file name under UserKeys in the source tree.
        backup.Id = "ABCDEFGH1234";
        backup.BackupQuellVerzeichnis = quelle;
        backup.BackupBeschreibungsDatei = verzeichnis.Datei("Beschreibung.txt", "Sicherung");
        backup.BackupDatei = Path.Combine(verzeichnis.Path, "sicherung.dag");
        Assert.True(backup.BackupErstellen(), backup.Fehlermeldung);

        var ziel = Path.Combine(verzeichnis.Path, "ziel");
        backup.RestoreZielVerzeichnis = ziel;
        // With RestorMitArchiv set, the Archiv\2024 file is among the files expected back.
        backup.RestorMitArchiv = true;
        Assert.True(backup.Restore(), backup.Fehlermeldung);
        foreach (var datei in dateien)
            Assert.Equal(File.ReadAllBytes(Path.Combine(quelle, datei)), File.ReadAllBytes(Path.Combine(ziel, "Zert", datei)));
    }

    [Fact]
    public void FehlendesQuellverzeichnisLaesstDieVorigeSicherungStehen()
    {
        using var verzeichnis = new TestVerzeichnis();
        var vorige = verzeichnis.Datei("sicherung.dag", "vorige Sicherung");
        var backup = Dienst(verzeichnis.Path);
        backup.Id = "ABCDEFGH1234";
        backup.BackupQuellVerzeichnis = Path.Combine(verzeichnis.Path, "fehlt");
        backup.BackupBeschreibungsDatei = verzeichnis.Datei("Beschreibung.txt", "Sicherung");
        // BackupDatei points at the existing file, so the failed run must leave its content
        // "vorige Sicherung" in place.
        backup.BackupDatei = vorige;
        Assert.False(backup.BackupErstellen());
        Assert.Equal("vorige Sicherung", File.ReadAllText(vorige));
    }
}
