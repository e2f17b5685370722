using System.IO;
using Microsoft.Extensions.Configuration;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.ProgArg;

namespace dakota.Tests;

/// <summary>"Annahmestellen anzeigen" wie DakotaGui.RefreshAnnahmeStellenData: Zertifikatsdaten an die Annahmestellen, dann Annahmest.ini neu lesen.</summary>
[Collection("FunktionenCore")]
public class AnnahmestellenTests
{
    [Fact]
    public void AnzeigenLaesstEineLesbareAnnahmestIniOhneAnnahmestelle()
    {
        using var v = new Installation(annahmestellen: "; keine Annahmestelle", dienste: d => new DakotaGuiDiModule().RegisterServices(d, new ConfigurationBuilder().Build()));
        // The certificate store below is opened from the active certificate's directory, so a
        // certificate must exist before the start.
        v.Zertifikat(DateTime.UtcNow.AddYears(3));
        v.Starte(ProgramKind.Dakota);
        var annahmestellen = FunktionenCore.KonfigurationGesamt.Annahmestellen;
        var speicher = v.Dienst<CryptServices>().CryptService.GetCertificateStore(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat!.ZertifikatsVerzeichnis, out var err);

        Assert.True(v.Dienst<AnnahmeStellen>().SetzeZertifikatsDaten(annahmestellen, speicher, out err), err);
        Assert.True(File.Exists(Path.Combine(v.Path, "Annahmest.ini")));
        // Annahmest.ini holds only a comment line, so after SetzeZertifikatsDaten it must still be
        // readable with no Annahmestelle in it.
        Assert.True(annahmestellen.GetAnnahmestellen(string.Empty, out err), err);
    }
}
