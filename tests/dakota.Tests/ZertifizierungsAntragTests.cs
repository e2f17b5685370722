using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace dakota.Tests;

public class ZertifizierungsAntragTests
{
    private static ZertifizierungsAntrag Antrag() => new()
    {
        Institution = "Muster GmbH", Strasse = "Hauptstraße", HausNummer = "1", Land = "D", Postleitzahl = "12345", Ort = "Musterstadt",
        Telefon = { Nummer = "0301234567" },
    };

    [Fact]
    public void AntragMitLeeremPflichtfeldWirdAbgelehnt()
    {
        var antrag = Antrag();
        Assert.True(new ZertifizierungsAntragPruefung().IsFirmaValid(antrag, true, out _, out var info), info);

        antrag.Institution = "";
        Assert.False(new ZertifizierungsAntragPruefung().IsFirmaValid(antrag, true, out var feld, out info));
        Assert.Equal(FieldCompany.Institution, feld);
        Assert.Equal("Geben Sie Institution (Firma) an!", info);
    }
}
