/*
 * Tests how Kennungen loads the semicolon-separated Kennungen.txt and admits file identifiers
 * according to the variant column.
 */
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class StammdatenTests
{
    [Theory]
    [InlineData(DakotaVariante.AG, true, false, "DEUEV")]
    [InlineData(DakotaVariante.LE, false, true, "")]
    public void DateinameBrauchtEineKennungDerVariante(DakotaVariante variante, bool deuev, bool david, string verfahren)
    {
        using var verzeichnis = new TestVerzeichnis();
        // A header line is followed by two rows whose third column gives a different variant
        // value. Under AG only the DEUEV pattern admits a name, and under LE only the DAVID
        // pattern does.
        verzeichnis.Datei("Kennungen.txt", "Verfahren;Kennung;Variante\r\nDEUEV;DEUEV*;10\r\nDAVID;DAVID*;30\r\n");
        var kennungen = new Kennungen(new TestSystemVerzeichnis(verzeichnis.Path, variante), new SOLRATIA.dakota.Helper.Helper());

        Assert.True(kennungen.GetConfiguration(null, out var err), err);
        Assert.Equal(deuev, kennungen.DateiKennungZulaessig("DEUEV001", false));
        Assert.Equal(david, kennungen.DateiKennungZulaessig("DAVID001", false));
        // Under AG the lower-case name with the .auf extension still resolves to DEUEV. Under LE
        // the result is empty, because that row does not apply to LE.
        Assert.Equal(verfahren, kennungen.ErmittleVerfahrensKennung("deuev001.auf"));
    }

    [Fact]
    public void AlleKennungenZugelassenWirdGeladen()
    {
        using var verzeichnis = new TestVerzeichnis();
        // A single row with asterisks in all three columns admits any identifier, here DEUEV001
        // under AG.
        verzeichnis.Datei("Kennungen.txt", "Verfahren;Kennung;Variante\r\n*;*;*\r\n");
        var kennungen = new Kennungen(new TestSystemVerzeichnis(verzeichnis.Path, DakotaVariante.AG), new SOLRATIA.dakota.Helper.Helper());

        Assert.True(kennungen.GetConfiguration(null, out var err), err);
        Assert.True(kennungen.DateiKennungZulaessig("DEUEV001", false));
    }
}
