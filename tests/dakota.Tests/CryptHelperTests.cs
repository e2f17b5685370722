/*
 * Tests CryptHelper's backup copies. A single file and its .AUF companion are copied, changed,
 * restored, and then the copy is deleted. A certificate directory is copied, initialised and then
 * restored from the copy.
 */
using System.IO;
using SOLRATIA.dakota.Crypt;

namespace dakota.Tests;

public class CryptHelperTests
{
    [Fact]
    public void SicherungskopieStelltDieDateiWiederHer()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = verzeichnis.Datei("x.dat", "A");
        // The .AUF companion exists so the test can check that it is restored together with the
        // main file.
        verzeichnis.Datei("x.dat.AUF", "B");
        var crypt = new CryptHelper(new SOLRATIA.dakota.Helper.Helper());

        Assert.True(crypt.ErstelleSicherungsKopie(datei, out var err), err);
        File.WriteAllText(datei, "geändert");
        File.WriteAllText(datei + ".AUF", "geändert");
        Assert.True(crypt.SicherungsKopieWiederherstellen(datei, out err), err);
        Assert.Equal("A", File.ReadAllText(datei));
        Assert.Equal("B", File.ReadAllText(datei + ".AUF"));
        Assert.True(crypt.LoescheSicherungsKopie(datei, out err), err);
        // After deletion, no x.dat.SICH may remain.
        Assert.False(File.Exists(datei + ".SICH"));
    }

    [Fact]
    public void ZertifikatsverzeichnisWirdGesichertInitialisiertUndWiederhergestellt()
    {
        using var verzeichnis = new TestVerzeichnis();
        foreach (var unter in new[] { "CertReqs", "CertRpls", "CertStor", "UserKeys" })
            Directory.CreateDirectory(Path.Combine(verzeichnis.Path, unter));
        verzeichnis.Datei(Path.Combine("CertStor", "Smile.cst"), "s");
        verzeichnis.Datei(Path.Combine("UserKeys", "k.pwd"), "p");
        verzeichnis.Datei(Path.Combine("UserKeys", "k.key"), "k");
        var crypt = new CryptHelper(new SOLRATIA.dakota.Helper.Helper());

        Assert.True(crypt.ErstelleSicherungsKopieDesZertifikats(verzeichnis.Path, out var sicherung, out var err), err);
        // Initialisation is expected to remove the .pwd file but keep the other UserKeys files,
        // such as k.key.
        Assert.True(CryptHelper.InitialisiereZertifikatsverzeichnis(verzeichnis.Path, out err), err);
        Assert.False(File.Exists(Path.Combine(verzeichnis.Path, "UserKeys", "k.pwd")));
        Assert.True(File.Exists(Path.Combine(verzeichnis.Path, "UserKeys", "k.key")));

        Assert.True(crypt.StelleSicherungskopieDesZertifikatsWiederHer(verzeichnis.Path, sicherung, out err), err);
        Assert.True(File.Exists(Path.Combine(verzeichnis.Path, "CertStor", "Smile.cst")));
        Assert.True(File.Exists(Path.Combine(verzeichnis.Path, "UserKeys", "k.pwd")));
        // Restoring uses up the backup, so its directory must be gone afterwards.
        Assert.False(Directory.Exists(sicherung));
    }
}
