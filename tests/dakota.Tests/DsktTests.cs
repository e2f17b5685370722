using System.IO;
using System.Text;
using SOLRATIA.dakota.DSKT;
using SOLRATIA.dakota.DSKT.Datensatz;

namespace dakota.Tests;

public class DsktTests
{
    private static CNutzDaten Lese(string version)
    {
        // Fixed-width record: 4-character record type, a 5-character field and two IDs padded to
        // 15, so the version sits at offsets 39 and 40. The line is padded to 415 characters.
        var zeile = ("DSKO" + "AGDEV".PadRight(5) + "12345678".PadRight(15) + "87654321".PadRight(15) + version).PadRight(415);
        return new CNutzDaten(new MemoryStream(Encoding.ASCII.GetBytes(zeile + "\r\n")), Encoding.ASCII);
    }

    [Fact]
    public void DatensatzMitUnterstuetzterVersionWirdGelesen()
    {
        var daten = Lese("04");
        var satz = Assert.Single(daten.DatenSaetze);
        Assert.Equal("04", satz.DSKO.VersionsNr);
    }

    [Fact]
    public void FeldAusserhalbSeinerRegelWirdGemeldet()
    {
        var fehler = Assert.ThrowsAny<Exception>(() => Lese("05"));
        Assert.Contains("Zeile 1", fehler.Message);
        Assert.Contains("Die Version 05 des \"DSKO\" wird nicht unterstützt", fehler.Message);
    }
}
