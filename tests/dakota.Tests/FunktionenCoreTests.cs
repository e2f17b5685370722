/*
 * FunktionenCore keeps its configuration and program arguments in static members. Every Starte and
 * LeseKonfiguration call replaces them, and when two installations appear in one test, the one
 * started last defines that state. The collection attribute prevents these tests from running in
 * parallel with other classes in the same collection, which touch the same static state.
 */
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.ProgArg;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace dakota.Tests;

/// <summary>Sicherung vor dem Deinstallieren (-backupd) mit Ergebnisdatei, Wiederherstellung über das vorhandene Zertifikat und in eine neue Installation (-restoreu), Zertifikatsstatus als Exitcode (-s) wie der Programmstart.</summary>
[Collection("FunktionenCore")]
public class FunktionenCoreTests
{
    [Fact]
    public void SicherungWirdInNeuerInstallationWiederhergestellt()
    {
        // Only this installation registers FormularHelper, through the dienste hook that runs
        // before the provider is built.
        using var alt = new Installation(dienste: d => d.AddSingleton<SOLRATIA.dakota.Helper.FormularHelper>());
        alt.Zertifikat(DateTime.UtcNow.AddYears(1));
        var ergebnisDatei = Path.Combine(alt.Path, "Ergebnis.txt");
        alt.Starte(ProgramKind.Dakota, "-backupd", ergebnisDatei);
        using (var fortschritt = new DatenSicherungFortschrittForm(alt.Dienste, alt.Dienst<SOLRATIA.dakota.Helper.Helper>(), FunktionenCore.ProgrammArgumente.Variante))
        {
            // ShowDialog returns only when the dialog closes, so Ergebnis and FehlerMeldung are
            // final when they are checked.
            fortschritt.ShowDialog();
            Assert.True(fortschritt.Ergebnis, fortschritt.FehlerMeldung);
        }
        Assert.Contains("deinstalliert", File.ReadAllText(ergebnisDatei));
        // Exactly one file matching the backup name pattern must exist in the configured backup
        // directory.
        var sicherung = Assert.Single(Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup, "Sicherung_dakotaag_*.dag"));

        // Über das vorhandene Zertifikatsverzeichnis ZERT1 derselben Nummer.
        var restore = new Restore(alt.Dienste, FunktionenCore.GetSystemVerzeichnis, alt.Dienst<CryptServices>(), alt.Dienst<SOLRATIA.dakota.Helper.Helper>(), alt.Dienst<KonfigHelper>());
        var ziel = restore.ErmittleZielVerzeichnis(sicherung, out var err);
        // The target must resolve to the existing ZERT1 directory for the same number rather than
        // to a new directory.
        Assert.Equal(Path.Combine(alt.Path, "ZERT1"), ziel);
        Assert.Equal(0, restore.SicherungWiederherstellen(sicherung, ziel, restore.Bezeichnung, string.Empty, out err));
        // The configuration is re-read so that the static KonfigurationGesamt reflects the
        // restored certificate.
        alt.LeseKonfiguration();
        Assert.Equal(CertificateStatus.FertigKonfiguriert, Assert.Single(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe).Antrag.CertificateStatus);

        using var neu = new Installation();
        // The fresh installation has no certificate. The -restoreu: switch carries the backup
        // path, which BackupDateiGueltig then reads from ProgrammArgumente.BackupDatei.
        neu.Starte(ProgramKind.Assistent, "-restoreu:" + sicherung);
        restore = new Restore(neu.Dienste, FunktionenCore.GetSystemVerzeichnis, neu.Dienst<CryptServices>(), neu.Dienst<SOLRATIA.dakota.Helper.Helper>(), neu.Dienst<KonfigHelper>());
        Assert.True(restore.BackupDateiGueltig(FunktionenCore.ProgrammArgumente.BackupDatei, out err), err);
        ziel = restore.ErmittleZielVerzeichnis(sicherung, out err);
        Assert.True(string.IsNullOrEmpty(err), err);
        Assert.Equal(RestorePruefErgebnis.Ok, restore.PruefeZielverzeichnis(neu.Path, sicherung, ziel, out err));
        // On success, SicherungWiederherstellen must return 0 in both the existing and the new
        // installation.
        Assert.Equal(0, restore.SicherungWiederherstellen(sicherung, ziel, restore.Bezeichnung, string.Empty, out err));

        neu.LeseKonfiguration();
        var zertifikat = Assert.Single(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe);
        // The restored certificate carries Bn as its ID, which shows it came from the backup.
        Assert.Equal(Installation.Bn, zertifikat.Antrag.Id);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, zertifikat.Antrag.CertificateStatus);
    }

    [Fact]
    public void BeschaedigteSicherungLaesstVorhandenesZertifikatStehen()
    {
        using var installation = new Installation();
        installation.Zertifikat(DateTime.UtcNow.AddYears(1));
        installation.Starte(ProgramKind.Dakota);
        // The file has the backup name pattern but contains plain text instead of a backup.
        var sicherung = installation.Datei("Sicherung_dakotaag_1.dag", "keine Sicherung");
        var ziel = Path.Combine(installation.Path, "ZERT1");

        var restore = new Restore(installation.Dienste, FunktionenCore.GetSystemVerzeichnis, installation.Dienst<CryptServices>(), installation.Dienst<SOLRATIA.dakota.Helper.Helper>(), installation.Dienst<KonfigHelper>());
        // Restoring the invalid file must return 20, and ZERT1's Zert.ini must still exist
        // afterwards. A failed restore therefore leaves the certificate it would have replaced in
        // place.
        Assert.Equal(20, restore.SicherungWiederherstellen(sicherung, ziel, string.Empty, string.Empty, out _));
        Assert.True(File.Exists(Path.Combine(ziel, "Zert.ini")));
    }

    [Theory]
    [InlineData(365, 0)]
    [InlineData(10, 1)]
    [InlineData(-1, 9)]
    public void ZertifikatsstatusWirdZumExitcode(int tageGueltig, int exitCode)
    {
        using var installation = new Installation();
        // The first start happens before any certificate exists, so the status must be
        // KeinPrivaterSchluessel.
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(CertificateStatus.KeinPrivaterSchluessel, installation.Dienst<IZertifikatsStatus>().ZertifikatsStatusDerKonfiguration());

        // The certificate is valid for tageGueltig days from now; -1 makes it already expired.
        // Starting again re-reads the configuration so the new ZERT1 is loaded.
        installation.Zertifikat(DateTime.UtcNow.AddDays(tageGueltig));
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(ProgramFunction.ZertifikatsstatusAbfragen, FunktionenCore.ProgrammArgumente.Programmfunktion);
        // Traced cases: 365 days gives exit code 0, 10 days gives 1, and an expired certificate
        // gives 9.
        Assert.Equal(exitCode, installation.Dienst<IZertifikatsStatus>().ExitCodeZumZertifikatsStatusDerKonfiguration());
    }
}
