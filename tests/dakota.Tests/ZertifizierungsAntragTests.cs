/*
 * Tests for the certification-application checks: each builds a valid application, asserts that it
 * passes, then breaks one field and asserts rejection names that field.
 */
using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace dakota.Tests;

public class ZertifizierungsAntragTests
{
    /// <summary>
    /// Returns a fresh application each call, so a test can change fields without affecting other
    /// tests.
    /// </summary>
    private static ZertifizierungsAntrag Antrag() => new()
    {
        Institution = "Muster GmbH", Strasse = "Hauptstraße", HausNummer = "1", Land = "D", Postleitzahl = "12345", Ort = "Musterstadt",
        Telefon = { Nummer = "0301234567" },
    };

    [Fact]
    public void AntragMitLeeremPflichtfeldWirdAbgelehnt()
    {
        var antrag = Antrag();
        // The out text is passed as the assertion message, so a failing baseline shows why it was
        // rejected.
        Assert.True(new ZertifizierungsAntragPruefung().IsFirmaValid(antrag, true, out _, out var info), info);

        antrag.Institution = "";
        Assert.False(new ZertifizierungsAntragPruefung().IsFirmaValid(antrag, true, out var feld, out info));
        Assert.Equal(FieldCompany.Institution, feld);
        Assert.Equal("Geben Sie Institution (Firma) an!", info);
    }

    [Fact]
    public void EmailAdresseMitDoppeltemAtWirdAbgelehnt()
    {
        var antrag = Antrag();
        antrag.NachnameAnsprechPartner = "Muster";
        antrag.EmailAdresse = new SOLRATIA.dakota.Kommunikation.EmailAdresse("max@firma.de");
        Assert.True(new ZertifizierungsAntragPruefung().IsAnsprechpartnerValid(antrag, true, out _, out var info), info);

        // Only the address changes from the passing baseline, so the rejection must point at
        // EmailAdresse.
        antrag.EmailAdresse = new SOLRATIA.dakota.Kommunikation.EmailAdresse("max@@firma.de");
        Assert.False(new ZertifizierungsAntragPruefung().IsAnsprechpartnerValid(antrag, true, out var feld, out info));
        Assert.Equal(FieldContactPerson.EmailAdresse, feld);
    }
}
