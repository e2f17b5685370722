/*
 * Renders a Kurzprotokoll built from a chosen number of ProtokollItem rows in two ways. One test
 * draws a single page onto a FakeGraphics and inspects the printed text. The other draws page by
 * page onto bitmap-backed PrintPageEventArgs to check that a long list breaks across several
 * pages.
 */
using System.Drawing;
using System.Drawing.Printing;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class DruckenTests
{
    /// <summary>
    /// Item i gets EDUA plus i as two digits and a six-digit sequence number; for example, i = 7
    /// gives EDUA07 and 000007.
    /// </summary>
    private static Kurzprotokoll Protokoll(int anzahl) => new()
    {
        DakotaVersion = "dakota 9.9",
        Variante = Variante.DakotaAG,
        ProtokollEintraege = Enumerable.Range(1, anzahl).Select(i => new ProtokollItem
        {
            Dateiname = $"EDUA{i:00}", DateiTyp = DakotaConstant.FileType.NutzdatenDatei, KassenArt = "AOK", DateifolgeNummerAg = $"{i:000000}",
        }).ToList(),
    };

    [Fact]
    public void KurzprotokollDrucktKopfZeilenUndFuss()
    {
        var grafik = new FakeGraphics();
        // Two rows fit on one page, so HasMorePages must be false after the first call.
        Assert.False(Protokoll(2).Print(grafik, new Rectangle(39, 39, 1022, 772)).HasMorePages);
        var text = grafik.GetPrintedText();
        Assert.StartsWith("Kurzprotokoll", text);
        Assert.Contains("EDUA01", text);
        Assert.Contains("EDUA02", text);
        Assert.Contains("Seite: 1", text);
    }

    [Fact]
    public void LangesKurzprotokollWirdAufMehrereSeitenUmgebrochen()
    {
        var protokoll = Protokoll(60);
        var seiten = 0;
        PrintPageEventArgs seite;
        do
        {
            using var bild = new Bitmap(1100, 850);
            using var grafik = Graphics.FromImage(bild);
            seite = new PrintPageEventArgs(grafik, new Rectangle(78, 39, 983, 772), new Rectangle(0, 0, 1100, 850), new PageSettings());
            protokoll.Print(null, seite);
            seiten++;
        } while (seite.HasMorePages && seiten < 20);
        Assert.InRange(seiten, 2, 19);
    }
}
