/*
 * Builds the Ostc service from the crypto and OSTC DI modules and writes application XML files
 * from an Erstantrag. One test reads chosen elements back by local name and compares them with the
 * input. The other expects a license number of the wrong length to be rejected with an error text
 * that names the required length. The service and the request are rebuilt for each test.
 */
using System.IO;
using System.Xml.Linq;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ostc.Extra;

namespace dakota.Tests;

public class OstcTests
{
    private static Ostc Dienst()
    {
        var services = new ServiceCollection().AddLogging().AddSingleton<SOLRATIA.dakota.Helper.Helper>();
        new CryptHelperDiModule().RegisterServices(services, null);
        new EncryptionDiModule().RegisterServices(services, null);
        new CryptServicesDiModule().RegisterServices(services, null);
        new OstcDiModule().RegisterServices(services, null);
        return services.BuildServiceProvider().GetRequiredService<Ostc>();
    }

    /// <summary>
    /// The nested Antrag, Antragsteller and Antragsinfo objects are filled through initializers on
    /// existing instances; only the license number differs between tests.
    /// </summary>
    private static Erstantrag Antrag(string lizenz) => new()
    {
        Antrag =
        {
            Antragsteller = { Id = "12345678", Firma = "Muster GmbH", Vorname = "Max", Nachname = "Mustermann" },
            Antragsinfo = { VorgangsnummerGuid = "guid-1", Datum = "05.03.2025", Uhrzeit = "14:30:15", RequestSchluessel = "R1", Softwarehaus = "SH", Fachanwendung = "dakota", Dakota_Lizenz = lizenz },
        },
    };

    [Fact]
    public void AntragsdateiEnthaeltDieAngegebenenFelder()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = Path.Combine(verzeichnis.Path, "antrag.xml");
        Assert.True(Dienst().ErzeugeAntragsDatei(datei, Procedure.Arbeitgeberverfahren, Antrag("13572468"), out var err), err);

        var xml = XDocument.Load(datei);
        // Wert matches by local name, so element namespaces do not matter, and it takes the first
        // match; a missing element makes First throw.
        string Wert(string name) => xml.Descendants().First(e => e.Name.LocalName == name).Value;
        // The ID goes in without a prefix and must come back with BN in front.
        Assert.Equal("BN12345678", Wert("IK_BN"));
        Assert.Equal("Muster GmbH", Wert("Firma"));
        Assert.Equal("Mustermann", Wert("Nachname"));
        Assert.Equal("05.03.2025", Wert("Datum"));
        Assert.Equal("13572468", Wert("Dakota_Lizenz"));
    }

    [Fact]
    public void AntragMitFalscherLizenznummerWirdAbgelehnt()
    {
        using var verzeichnis = new TestVerzeichnis();
        // With a four-character license, ErzeugeAntragsDatei returns false, and err must mention
        // the 8-character length.
        Assert.False(Dienst().ErzeugeAntragsDatei(Path.Combine(verzeichnis.Path, "antrag.xml"), Procedure.Arbeitgeberverfahren, Antrag("1357"), out var err));
        Assert.Contains("8 Zeichen", err);
    }
}
