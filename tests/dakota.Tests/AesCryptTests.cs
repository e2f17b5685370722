/*
 * Tests that AesCrypt encrypts a file and decrypts it back to the same Latin-1 text, and that a
 * missing source file is reported as a failure with a message.
 */
using System.IO;
using SOLRATIA.dakota.AesCrypt;

namespace dakota.Tests;

public class AesCryptTests
{
    [Fact]
    public void VerschluesselteDateiWirdGleichZurueckgelesen()
    {
        using var verzeichnis = new TestVerzeichnis();
        // The umlauts and the ampersand make the final comparison fail if any byte outside ASCII
        // is lost or changed on the way through.
        const string inhalt = "<Registrierung><Lizenz>12345678</Lizenz><Firma>Müller & Söhne</Firma></Registrierung>";
        var latin1 = System.Text.Encoding.GetEncoding("ISO-8859-1");
        var quelle = Path.Combine(verzeichnis.Path, "klar.xml");
        File.WriteAllText(quelle, inhalt, latin1);
        var verschluesselt = Path.Combine(verzeichnis.Path, "verschluesselt.dat");
        var zurueck = Path.Combine(verzeichnis.Path, "zurueck.xml");
        var aes = new AesCrypt();

        Assert.True(aes.VerschluessleDatei(quelle, verschluesselt, out var err), err);
        // Reading the cipher file as text is only a coarse check that the plaintext element name
        // no longer appears.
        Assert.DoesNotContain("Registrierung", File.ReadAllText(verschluesselt));
        Assert.True(aes.EntschluessleDatei(verschluesselt, zurueck, out err), err);
        Assert.Equal(inhalt, File.ReadAllText(zurueck, latin1));
    }

    [Fact]
    public void FehlendeDateiWirdGemeldet()
    {
        using var verzeichnis = new TestVerzeichnis();
        Assert.False(new AesCrypt().VerschluessleDatei(Path.Combine(verzeichnis.Path, "fehlt"), Path.Combine(verzeichnis.Path, "ziel"), out var err));
        Assert.Contains("existiert nicht", err);
    }
}
