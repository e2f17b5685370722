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

        Assert.True(xml.LeseQuittung(datei, "EDUA0001", "guid-1", out var quittung, Variante.DakotaAG, "12345678", out var err), err);
        Assert.Equal("RESP-1", quittung.PackageResponseID);
        Assert.Equal("000042", quittung.FileNumberDav);
    }
}
