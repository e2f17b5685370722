/*
 * Tests when RegistrierungCore.LeseRegistrierDaten succeeds and what it reports about the
 * registration file. The system directory is a temporary test directory, and each case sets its
 * own license number.
 */
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Registrierung;

namespace dakota.Tests;

public class RegistrierungTests
{
    /// <summary>
    /// SystemVerzeichnis and Lizenznummer are set through the object initializer after
    /// construction, so they are only used once LeseRegistrierDaten runs.
    /// </summary>
    private static RegistrierungCore Core(string systemVerzeichnis, string lizenznummer) =>
        new(new ServiceCollection().AddLogging().BuildServiceProvider(), new SOLRATIA.dakota.Helper.Helper(), new List<Zertifikat>())
        {
            SystemVerzeichnis = systemVerzeichnis,
            Lizenznummer = lizenznummer,
        };

    [Fact]
    public void OhneLizenznummerWirdNichtGelesen()
    {
        using var verzeichnis = new TestVerzeichnis();
        // An empty license number makes the read fail, and the error text names Lizenznummer.
        Assert.False(Core(verzeichnis.Path, "").LeseRegistrierDaten(out _, out _, out _, out _, out var err));
        Assert.Contains("Lizenznummer", err);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("<RegisterRequest><Lizenznummer>12345678</Lizenznummer><LizenzPruefung>LizenzFreigeschaltet</LizenzPruefung></RegisterRequest>")]
    public void FehlendeOderUnverschluesselteRegistrierungGiltNichtAlsRegistriert(string inhalt)
    {
        using var verzeichnis = new TestVerzeichnis();
        if (inhalt != null)
            verzeichnis.Datei("Registrierung.xml", inhalt);

        // The read succeeds both when Registrierung.xml is missing and when it holds plain XML. In
        // both cases it reports the file as not present and not identical, with no date, so an
        // unencrypted file counts the same as no file.
        Assert.True(Core(verzeichnis.Path, "12345678").LeseRegistrierDaten(out _, out var identisch, out var vorhanden, out var datum, out _));
        Assert.False(vorhanden);
        Assert.False(identisch);
        Assert.Null(datum);
    }
}
