/*
 * Checks that VerzeichnisAusgabe.KopiereDatei copies the listed files and an information file into
 * the output directory plus subdirectory, and that it does not overwrite them when run a second
 * time.
 */
using System.IO;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.VerzeichnisAusgabe;

namespace dakota.Tests;

public class VerzeichnisAusgabeTests
{
    [Fact]
    public void DateiWirdKopiertUndNichtUeberschrieben()
    {
        using var verzeichnis = new TestVerzeichnis();
        var ausgabe = new VerzeichnisAusgabe();
        // The output directory does not exist beforehand; the first copy creates aus and its
        // subdirectory sub.
        ausgabe.Einstellungen.AusgabeVerzeichnis = Path.Combine(verzeichnis.Path, "aus");
        ausgabe.Kommunikation.UnterVerzeichnis = "sub";
        ausgabe.Kommunikation.Dateien.Add(verzeichnis.Datei("a.txt", "eins"));
        ausgabe.Kommunikation.InformationsText = "x";
        ausgabe.Kommunikation.InformationsDatei = "info.txt";

        var ergebnis = ausgabe.KopiereDatei(false, out var err);
        Assert.True(ergebnis == KopierErgebnis.Kopiert, err);
        Assert.True(string.IsNullOrEmpty(err));
        Assert.True(File.Exists(Path.Combine(verzeichnis.Path, "aus", "sub", "a.txt")));
        Assert.True(File.Exists(Path.Combine(verzeichnis.Path, "aus", "sub", "info.txt")));

        // The source is changed and copied again with false. The call returns DateiExistiert,
        // names a.txt in err, and the earlier copy keeps its first content.
        File.WriteAllText(Path.Combine(verzeichnis.Path, "a.txt"), "zwei");
        Assert.Equal(KopierErgebnis.DateiExistiert, ausgabe.KopiereDatei(false, out err));
        Assert.Contains("a.txt", err);
        Assert.Equal("eins", File.ReadAllText(Path.Combine(verzeichnis.Path, "aus", "sub", "a.txt")));
    }
}
