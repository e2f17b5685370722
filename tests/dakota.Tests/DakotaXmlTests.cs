/*
 * Exercises DakotaXml against files in a throwaway TestVerzeichnis. One test reads a receipt XML
 * and checks the response ID and file number taken from it. The other writes the same result data
 * twice into one directory and expects two separate .erg.xml files. Each test builds its own
 * DakotaXml with a null logger, so the tests share no state.
 */
using Microsoft.Extensions.Logging.Abstractions;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class DakotaXmlTests
{
    [Fact]
    public void QuittungWirdGelesen()
    {
        using var verzeichnis = new TestVerzeichnis();
        var datei = verzeichnis.Datei("EDUA0001.qit.xml",
            "<Quittung><PackageSenderID>12345678</PackageSenderID><PackageReceiverID>87654321</PackageReceiverID>" +
            "<PackageResponseID>RESP-1</PackageResponseID><Verfahren>EDUA</Verfahren><FileNumberDAV>000042</FileNumberDAV></Quittung>");
        var xml = new DakotaXml(NullLogger<DakotaXml>.Instance, new SOLRATIA.dakota.Helper.Helper());

        // The err text is the assertion message, so a failed read shows the reason DakotaXml
        // reported.
        Assert.True(xml.LeseQuittung(datei, "EDUA0001", "guid-1", out var quittung, Variante.DakotaAG, "12345678", out var err), err);
        Assert.Equal("RESP-1", quittung.PackageResponseID);
        Assert.Equal("000042", quittung.FileNumberDav);
    }

    [Fact]
    public void ZweiteErgebnisdateiUeberschreibtDieErsteNicht()
    {
        using var verzeichnis = new TestVerzeichnis();
        var paket = new SOLRATIA.ExtraGenerator.Datentypen.ExtraData { SenderId = "12345678", ReceiverId = "87654321", DateifolgeNummer = 1, Report = new("C00", "ok") };
        paket.DataContainer.DateiName = "EDUA0001";
        var antwort = new SOLRATIA.ExtraGenerator.Datentypen.ExtraData { Report = new("C00", "ok"), Packages = [paket] };
        var xml = new DakotaXml(NullLogger<DakotaXml>.Instance, new SOLRATIA.dakota.Helper.Helper());

        xml.SchreibeErgebnisdatei(antwort, verzeichnis.Path);
        // Writing the identical answer a second time must create a second file. The count of 2
        // below fails if the second call reuses the first file name.
        xml.SchreibeErgebnisdatei(antwort, verzeichnis.Path);

        Assert.Equal(2, System.IO.Directory.GetFiles(verzeichnis.Path, "*.erg.xml").Length);
    }
}
