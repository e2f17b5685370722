/*
 * Starts an installation with the GUI module and the -ru switch and places one file under
 * ENCOUT/AOK/<timestamp>. It then calls the private LiesRueckmeldungsEintraege of Rueckmeldungen
 * by reflection and expects exactly one entry, whose Kasse equals the AOK directory name.
 */
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.ProgArg;

namespace dakota.Tests;

/// <summary>Rückmeldungen (-ru): die entschlüsselten Dateien, wie die Entschlüsselung sie unter ENCOUT/Kassenart/Zeitstempel ablegt.</summary>
[Collection("FunktionenCore")]
public class JournalTests
{
    [Fact]
    public void RueckmeldungStehtMitIhrerKasseInDerListe()
    {
        // The GUI DI module is added through the dienste hook so that Rueckmeldungen can be
        // resolved from the provider.
        using var v = new Installation(dienste: d => new DakotaGuiDiModule().RegisterServices(d, new ConfigurationBuilder().Build()));
        v.Starte(ProgramKind.Dakota, "-ru");
        var verzeichnis = Directory.CreateDirectory(Path.Combine(v.Path, "ENCOUT", "AOK", "20240101_120000")).FullName;
        File.WriteAllText(Path.Combine(verzeichnis, "EDUA0001"), "Rückmeldung");

        // Slot 0 receives the entry list and slot 1 the error text from the method's two out
        // parameters.
        var argumente = new object?[] { null, null };
        Assert.True((bool)typeof(Rueckmeldungen).GetMethod("LiesRueckmeldungsEintraege", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(v.Dienst<Rueckmeldungen>(), argumente)!, (string?)argumente[1]);
        var eintrag = Assert.Single((IEnumerable<object>)argumente[0]!);
        // Kasse is read by reflection from the entry's runtime type.
        Assert.Equal("AOK", eintrag.GetType().GetProperty("Kasse")!.GetValue(eintrag));
    }
}
