/*
 * Writes a Konfig.ini containing the directory section and the short-protocol limits, loads it
 * into Allgemein, and checks the round trip. A changed maximum is written back by SetAllgemein and
 * read again by a fresh instance. A maximum of 9999 is lowered to 5250 on load and is also stored
 * in the file that way.
 */
using System.IO;
using Microsoft.Extensions.Logging.Abstractions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class KonfigurationTests
{
    /// <summary>
    /// Lade returns the loaded Allgemein together with the ini path, so a test can write back to
    /// the same file.
    /// </summary>
    private static (Allgemein allgemein, string ini) Lade(TestVerzeichnis verzeichnis, int maxAnzahl)
    {
        var ini = verzeichnis.Datei("Konfig.ini",
            "[VERZEICHNIS]\r\n" + string.Concat(new[] { "DATEN", "PROTO", "VERSAND", "BACKUP", "ENCIN", "ENCOUT", "EXTRA" }
                .Select(s => $"{s}={Path.Combine(verzeichnis.Path, s)}\r\n")) +
            $"[OPTIONEN]\r\nKURZPROTOKOLL_MAXANZAHL={maxAnzahl}\r\nKURZPROTOKOLL_RESTANZAHL=300\r\n");
        var allgemein = new Allgemein(NullLogger<Allgemein>.Instance, new TestSystemVerzeichnis(verzeichnis.Path, DakotaVariante.AG), new SOLRATIA.dakota.Helper.Helper());
        Assert.True(allgemein.GetConfiguration(ini, out var err), err);
        return (allgemein, ini);
    }

    [Fact]
    public void EinstellungWirdGelesenUndGeaendertZurueckgeschrieben()
    {
        using var verzeichnis = new TestVerzeichnis();
        var (allgemein, ini) = Lade(verzeichnis, 1000);
        Assert.Equal(1000, allgemein.Optionen.KurzprotokollMaximaleAnzahl);

        allgemein.Optionen.KurzprotokollMaximaleAnzahl = 2000;
        Assert.True(allgemein.SetAllgemein(ini, out var err), err);
        Assert.Contains("KURZPROTOKOLL_MAXANZAHL=2000", File.ReadAllText(ini));
        // A separate Allgemein instance shows that 2000 came from the file, not from the first
        // object's memory.
        var neu = new Allgemein(NullLogger<Allgemein>.Instance, new TestSystemVerzeichnis(verzeichnis.Path, DakotaVariante.AG), new SOLRATIA.dakota.Helper.Helper());
        Assert.True(neu.GetConfiguration(ini, out err), err);
        Assert.Equal(2000, neu.Optionen.KurzprotokollMaximaleAnzahl);
    }

    [Fact]
    public void ZuGrosseObergrenzeWirdBegrenztUndGespeichert()
    {
        using var verzeichnis = new TestVerzeichnis();
        var (allgemein, ini) = Lade(verzeichnis, 9999);
        Assert.Equal(5250, allgemein.Optionen.KurzprotokollMaximaleAnzahl);
        // The capped value is already in the file right after loading, without any SetAllgemein
        // call.
        Assert.Contains("KURZPROTOKOLL_MAXANZAHL=5250", File.ReadAllText(ini));
    }
}
