using System.IO;
using SOLRATIA.dakota;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.ProgArg;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace dakota.Tests;

/// <summary>Sicherung (-save), Wiederherstellung (-restoreu) und Zertifikatsstatus als Exitcode (-s) wie der Programmstart.</summary>
[Collection("FunktionenCore")]
public class FunktionenCoreTests
{
    [Fact]
    public void SicherungWirdInNeuerInstallationWiederhergestellt()
    {
        using var alt = new Installation();
        alt.Zertifikat(DateTime.UtcNow.AddYears(1));
        alt.Starte(ProgramKind.Dakota, "-save");
        var backupVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
        Assert.True(alt.Dienst<Sicherung>().ErstelleSicherung(null!, backupVerzeichnis, string.Empty, true, null, out var err), err);
        var sicherung = Assert.Single(Directory.GetFiles(backupVerzeichnis, "Sicherung_dakotaag_*.dag"));

        using var neu = new Installation();
        neu.Starte(ProgramKind.Assistent, "-restoreu:" + sicherung);
        var restore = new Restore(neu.Dienste, FunktionenCore.GetSystemVerzeichnis, neu.Dienst<CryptServices>(), neu.Dienst<SOLRATIA.dakota.Helper.Helper>(), neu.Dienst<KonfigHelper>());
        Assert.True(restore.BackupDateiGueltig(FunktionenCore.ProgrammArgumente.BackupDatei, out err), err);
        var ziel = restore.ErmittleZielVerzeichnis(sicherung, out err);
        Assert.True(string.IsNullOrEmpty(err), err);
        Assert.Equal(RestorePruefErgebnis.Ok, restore.PruefeZielverzeichnis(neu.Path, sicherung, ziel, out err));
        Assert.Equal(0, restore.SicherungWiederherstellen(sicherung, ziel, restore.Bezeichnung, string.Empty, out err));

        neu.LeseKonfiguration();
        var zertifikat = Assert.Single(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe);
        Assert.Equal(Installation.Bn, zertifikat.Antrag.Id);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, zertifikat.Antrag.CertificateStatus);
    }

    [Theory]
    [InlineData(365, 0)]
    [InlineData(10, 1)]
    [InlineData(-1, 9)]
    public void ZertifikatsstatusWirdZumExitcode(int tageGueltig, int exitCode)
    {
        using var installation = new Installation();
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(CertificateStatus.KeinPrivaterSchluessel, installation.Dienst<IZertifikatsStatus>().ZertifikatsStatusDerKonfiguration());

        installation.Zertifikat(DateTime.UtcNow.AddDays(tageGueltig));
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(ProgramFunction.ZertifikatsstatusAbfragen, FunktionenCore.ProgrammArgumente.Programmfunktion);
        Assert.Equal(exitCode, installation.Dienst<IZertifikatsStatus>().ExitCodeZumZertifikatsStatusDerKonfiguration());
    }
}
