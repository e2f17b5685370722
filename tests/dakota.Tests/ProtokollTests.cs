/*
 * ProtokollTests writes a log entry with Protokoll into a temporary directory and reads it back by
 * its Guid. It also checks that an entry without an action is not written.
 * KurzProtokollFilterTests builds the main window and sets the short log's non-public Gui and
 * DatenFiltern by reflection. It then fills the acceptance points and asks the private
 * EintragGefiltert whether a bare entry is hidden. Because it starts an Installation that uses
 * shared static configuration, it runs in the "FunktionenCore" collection.
 */
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.DakotaGui;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class ProtokollTests
{
    [Fact]
    public void ProtokolleintragWirdGeschriebenUndGelesen()
    {
        using var verzeichnis = new TestVerzeichnis();
        var protokoll = new Protokoll(new SOLRATIA.dakota.Helper.Helper(), verzeichnis.Path);
        var guid = Guid.NewGuid().ToString();
        var eintrag = new ProtokollItem
        {
            Guid = guid, Zeitpunkt = DateTime.Now, Dateiname = "EDUA0000001",
            DateiTyp = DakotaConstant.FileType.NutzdatenDatei, Aktion = DakotaConstant.ActionType.DateiGeprueft, AktionErfolgreichAusgefuehrt = true,
        };

        Assert.Equal(ProcessingResult.Erfolgreich, protokoll.TryWriteLogEntry(eintrag, out var err));
        // A second Protokoll on the same directory does the read, so the round trip doesn't rest
        // on the writing instance.
        Assert.Equal(ProcessingResult.Erfolgreich, new Protokoll(new SOLRATIA.dakota.Helper.Helper(), verzeichnis.Path).TryGetLogEntry(out var gelesen, guid, out err));
        Assert.Equal("EDUA0000001", gelesen.Dateiname);
        // The single Aktion set on the item must come back as the only entry of AktionsListe.
        Assert.Equal(DakotaConstant.ActionType.DateiGeprueft, Assert.Single(gelesen.AktionsListe).Aktion);
    }

    [Fact]
    public void EintragOhneAktionWirdNichtGeschrieben()
    {
        using var verzeichnis = new TestVerzeichnis();
        // Only Guid, Zeitpunkt and Dateiname are set, so with no Aktion the write must not report
        // Erfolgreich.
        var eintrag = new ProtokollItem { Guid = Guid.NewGuid().ToString(), Zeitpunkt = DateTime.Now, Dateiname = "x" };
        Assert.NotEqual(ProcessingResult.Erfolgreich, new Protokoll(new SOLRATIA.dakota.Helper.Helper(), verzeichnis.Path).TryWriteLogEntry(eintrag, out _));
    }
}

/// <summary>Der Filter des Kurzprotokolls (KurzProtokoll.EintragGefiltert) mit dem Hauptfenster, wie KurzProtoFilternClick ihn einschaltet.</summary>
[Collection("FunktionenCore")]
public class KurzProtokollFilterTests
{
    [Fact]
    public void EintragOhneZeitpunktUndAktionBleibtSichtbar()
    {
        using var v = new Installation(dienste: d => new DakotaGuiDiModule().RegisterServices(d, new ConfigurationBuilder().Build()));
        v.Starte(ProgramKind.Dakota);
        var gui = v.Dienst<DakotaGui>();
        using var hauptformular = new MainForm(v.Dienst<ILogger<MainForm>>(), v.Dienst<IMessageBoxService>(), gui, v.Dienst<FormularHelper>(), v.Dienst<Variante>());
        // Hauptformular is assigned through reflection, which works even when its setter isn't
        // accessible from the test.
        typeof(DakotaGui).GetProperty(nameof(DakotaGui.Hauptformular))!.SetValue(gui, hauptformular);
        var kurzProtokoll = v.Dienst<KurzProtokoll>();
        // Gui and DatenFiltern are set before FuelleAnnahmeStellenInKurzprotokoll runs, so the
        // fill sees the GUI and the active filter.
        typeof(KurzProtokoll).GetProperty("Gui", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(kurzProtokoll, gui);
        typeof(KurzProtokoll).GetProperty("DatenFiltern", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(kurzProtokoll, true);
        typeof(KurzProtokoll).GetMethod("FuelleAnnahmeStellenInKurzprotokoll", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(kurzProtokoll, null);

        // The entry carries only a Guid and a file name, with no time and no action.
        var eintrag = new ProtokollItem { Guid = Guid.NewGuid().ToString(), Dateiname = "EDUA0000001" };
        // false means EintragGefiltert keeps the entry visible.
        Assert.False((bool)typeof(KurzProtokoll).GetMethod("EintragGefiltert", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(kurzProtokoll, [eintrag])!);
    }
}
