/*
 * Exercises two paths of AnnahmeStellen. One writes certificate data from the active certificate's
 * store into the acceptance points and then reads them back. The other checks, through reflection,
 * that a DAV-version installation hands its extra file on to a stammdaten update. Each test
 * registers the GUI DI module against an empty configuration, starts an Installation as Dakota and
 * reads the static FunktionenCore.KonfigurationGesamt, which is why the class sits in the shared
 * "FunktionenCore" collection. The Update double records what AddZertifikatsDatei receives and
 * throws for anything else.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using SOLRATIA.dakota.Konfiguration;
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
        // The acceptance-point content is only a comment line, so this installation defines no
        // acceptance point at all.
        using var v = new Installation(annahmestellen: "; keine Annahmestelle", dienste: d => new DakotaGuiDiModule().RegisterServices(d, new ConfigurationBuilder().Build()));
        v.Zertifikat(DateTime.UtcNow.AddYears(3));
        v.Starte(ProgramKind.Dakota);
        var annahmestellen = FunktionenCore.KonfigurationGesamt.Annahmestellen;
        // The `!` relies on v.Zertifikat having made a certificate active. Its err is overwritten
        // by the next call without being checked.
        var speicher = v.Dienst<CryptServices>().CryptService.GetCertificateStore(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat!.ZertifikatsVerzeichnis, out var err);

        // err is the assertion message, so a failure shows the text SetzeZertifikatsDaten
        // reported.
        Assert.True(v.Dienst<AnnahmeStellen>().SetzeZertifikatsDaten(annahmestellen, speicher, out err), err);
        Assert.True(File.Exists(Path.Combine(v.Path, "Annahmest.ini")));
        Assert.True(annahmestellen.GetAnnahmestellen(string.Empty, out err), err);
    }

    [Fact]
    public void DavVersionReichtDieZusatzdateiDesSystemverzeichnissesWeiter()
    {
        using var v = new Installation(dienste: d => new DakotaGuiDiModule().RegisterServices(d, new ConfigurationBuilder().Build()));
        v.Zertifikat(DateTime.UtcNow.AddYears(3));
        v.Starte(ProgramKind.Dakota);
        // DAV mode is switched on in the loaded configuration before the non-public method is
        // called.
        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion = true;
        var zusatz = v.Datei("Zusatz.agv", "Schluessel");
        var update = new Update();

        // ProcessAdditionalFile is non-public, so it is invoked by reflection with null, the
        // recording Update and the installation path. The boxed result is cast to bool.
        Assert.True((bool)typeof(AnnahmeStellen).GetMethod("ProcessAdditionalFile", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(v.Dienst<AnnahmeStellen>(), [null, update, v.Path])!);
        // Assert.Single requires exactly one file passed on, and it must be the path v.Datei
        // returned.
        Assert.Equal(zusatz, Assert.Single(update.Dateien));
    }

    /// <summary>Nimmt die Dateien an, die AddZertifikatsDatei bekommt.</summary>
    private sealed class Update : IStammdatenUpdate
    {
        /// <summary>
        /// Every list given to AddZertifikatsDatei is appended here in call order.
        /// </summary>
        public List<string> Dateien { get; } = [];
        public bool ZertifizierungsAntwortWirdEingelesen { set { } }
        public event ProgressChangedEventHandler? ProgressChangedVerarbeiteStammdatenDatei { add { } remove { } }
        public bool AddZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat? aktivesZertifikat, string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, out string err)
        {
            Dateien.AddRange(zertifikatsDateien);
            err = string.Empty;
            return true;
        }
        /// <summary>
        /// Members the test doesn't expect throw NotSupportedException, so any unexpected call
        /// fails the test.
        /// </summary>
        public int AutomatischesStammdatenUpdate(out string err) => throw new NotSupportedException();
        public bool IsStammdatenUpdateAvailable() => throw new NotSupportedException();
        public void LadeZertifikatsDateiHerunter(ref List<string> zertifikatsDateien) => throw new NotSupportedException();
        public bool VerarbeiteStammdatenDatei(System.Windows.Forms.Form? owner, string stammdatenDatei, bool validateCertificateIssuer, out string err) => throw new NotSupportedException();
        public bool VerarbeiteZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat? aktivesZertifikat, string? annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, bool validateCertificateIssuer, out string err) => throw new NotSupportedException();
    }
}
