using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;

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
        // A second Protokoll on the same directory does the reading, so the entry has to come back
        // from what was written there and not from the writing instance.
        Assert.Equal(ProcessingResult.Erfolgreich, new Protokoll(new SOLRATIA.dakota.Helper.Helper(), verzeichnis.Path).TryGetLogEntry(out var gelesen, guid, out err));
        Assert.Equal("EDUA0000001", gelesen.Dateiname);
        // One written entry with one Aktion yields exactly one item in AktionsListe.
        Assert.Equal(DakotaConstant.ActionType.DateiGeprueft, Assert.Single(gelesen.AktionsListe).Aktion);
    }

    [Fact]
    public void EintragOhneAktionWirdNichtGeschrieben()
    {
        using var verzeichnis = new TestVerzeichnis();
        // No Aktion is set, and that alone is enough for TryWriteLogEntry to refuse the entry.
        var eintrag = new ProtokollItem { Guid = Guid.NewGuid().ToString(), Zeitpunkt = DateTime.Now, Dateiname = "x" };
        Assert.NotEqual(ProcessingResult.Erfolgreich, new Protokoll(new SOLRATIA.dakota.Helper.Helper(), verzeichnis.Path).TryWriteLogEntry(eintrag, out _));
    }
}
