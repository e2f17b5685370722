/*
 * Reads one-line DSKO records through CNutzDaten and checks that a supported version is accepted,
 * that an umlaut survives ISO-8859-1 and that an unsupported version is rejected with a
 * line-specific message.
 */
using System.IO;
using System.Text;
using SOLRATIA.dakota.DSKT;
using SOLRATIA.dakota.DSKT.Datensatz;

namespace dakota.Tests;

public class DsktTests
{
    private static CNutzDaten Lese(string version, string name1 = "", Encoding? encoding = null)
    {
        encoding ??= Encoding.ASCII;
        // The prefix is 4+5+15+15 = 39 characters, and the version takes it to 41. Padding to 93
        // puts name1 at offset 93, which the umlaut test reads back with Substring(93, 30). The
        // line is then padded to 415 and ended with CRLF.
        var zeile = (("DSKO" + "AGDEV".PadRight(5) + "12345678".PadRight(15) + "87654321".PadRight(15) + version).PadRight(93) + name1).PadRight(415);
        return new CNutzDaten(new MemoryStream(encoding.GetBytes(zeile + "\r\n")), encoding);
    }

    [Fact]
    public void DatensatzMitUnterstuetzterVersionWirdGelesen()
    {
        var daten = Lese("04");
        var satz = Assert.Single(daten.DatenSaetze);
        Assert.Equal("04", satz.DSKO.VersionsNr);
    }

    [Fact]
    public void UmlautBleibtImDatensatzBeiIso88591Erhalten()
    {
        var satz = Assert.Single(Lese("04", "Müller", Encoding.GetEncoding("ISO-8859-1")).DatenSaetze);
        Assert.Equal("Müller", satz.Datensatz.Substring(93, 30).TrimEnd());
    }

    [Fact]
    public void FeldAusserhalbSeinerRegelWirdGemeldet()
    {
        var fehler = Assert.ThrowsAny<Exception>(() => Lese("05"));
        Assert.Contains("Zeile 1", fehler.Message);
        Assert.Contains("Die Version 05 des \"DSKO\" wird nicht unterstützt", fehler.Message);
    }
}
