/*
 * Checks KonfigHelper's ini handling: a written value reads back without disturbing other sections
 * or comments, a missing file fails in both error styles, and a ".???" placeholder extension
 * resolves to the existing file. Each test builds a fresh helper for variant AG with a
 * registry-based system directory lookup.
 */
using System.IO;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class KonfigurationBaseTests
{
    private static KonfigHelper Konfig() =>
        new(new GetSystemVerzeichnisRegistry(new Variante(new DakotaVariantenContext(DakotaVariante.AG))), new SOLRATIA.dakota.Helper.Helper());

    [Fact]
    public void WertWirdInDieIniGeschriebenUndGelesenOhneAndereZeilenZuAendern()
    {
        using var verzeichnis = new TestVerzeichnis();
        // The leading comment and the second section are there so the test can confirm that only
        // PROTO changes.
        var datei = verzeichnis.Datei("Konfig.ini", "; Kommentar\r\n[VERZEICHNIS]\r\nPROTO=alt\r\n[OPTIONEN]\r\nX=1\r\n");
        var konfig = Konfig();

        Assert.True(konfig.SchreibeWert(datei, "VERZEICHNIS", "PROTO", "/x/Proto", out var err), err);
        Assert.Equal("/x/Proto", konfig.ReadValueOrThrow<string>(datei, "VERZEICHNIS", "PROTO"));
        Assert.Equal(1, konfig.ReadValueOrThrow<int>(datei, "OPTIONEN", "X"));
        Assert.StartsWith("; Kommentar", File.ReadAllText(datei));
    }

    [Fact]
    public void FehlendeDateiGibtDenEigenenFehler()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = Path.Combine(verzeichnis.Path, "fehlt.ini");
        var konfig = Konfig();

        // ReadValueOrThrow throws ConfigReadException, while LeseWert returns an empty string and
        // puts the message in err instead.
        Assert.Throws<ConfigReadException>(() => konfig.ReadValueOrThrow<string>(datei, "A", "B"));
        Assert.Equal(string.Empty, konfig.LeseWert(datei, "A", "B", out var err));
        Assert.Contains("existiert nicht", err);
    }

    [Fact]
    public void PlatzhalterEndungWirdZurVorhandenenIniAufgeloest()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = verzeichnis.Datei("Konfig.ini", "[A]\r\nB=1\r\n");
        // The path is passed by ref, and on success KonfigurationsdateiExistiert replaces the
        // ".???" placeholder with the real Konfig.ini path.
        var platzhalter = Path.ChangeExtension(datei, ".???");

        Assert.True(Konfig().KonfigurationsdateiExistiert(ref platzhalter, AccessType.Read));
        Assert.Equal(datei, platzhalter);
    }
}
