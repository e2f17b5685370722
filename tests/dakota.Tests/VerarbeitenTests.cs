/*
 * Runs the "-x" and "-e" processing the way the program start does, against a local HTTP listener
 * that stands in for the eXTra server GKV. Each test uses Einrichten to set up an Installation
 * whose ZERT1 holds the receiving station's key. It then puts input into DATEN, ENCIN or the
 * server's Ablage and runs Verarbeite, which starts the installation and calls VerarbeiteDateien.
 * The results are checked on disk: ENCOUT, the archive, VERSAND, the protocol and the quittung
 * files. The tests sit in the "FunktionenCore" collection so that they do not run in parallel over
 * static state such as FunktionenCore.ProgrammArgumente.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using ExtraServer;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace dakota.Tests;

/// <summary>"Daten verarbeiten" (-x) wie der Programmstart.</summary>
[Collection("FunktionenCore")]
public class VerarbeitenTests
{
    /// <summary>
    /// The installation's own BN. It is the sender in the VOSZ record and the id of the own
    /// certificate in ZERT1.
    /// </summary>
    private const string Absender = Installation.Bn;
    /// <summary>
    /// BN of the receiving station. It serves as the certificate id, the PKCSBN1 entry and the key
    /// mapped to the GKV server.
    /// </summary>
    private const string Empfaenger = "87654321";

    /// <summary>Installation mit aktivem Zertifikat ZERT1, der Annahmestelle und deren Schlüssel; die Meldungen gehen an den eXTra-Server GKV auf dem Port.</summary>
    private static Installation Einrichten(int port, X509Certificate empfaenger)
    {
        var installation = new Installation(port, $"[PKCSBN1]\r\nBN={Empfaenger}\r\nKASSENART=AOK\r\nNAME=Test-Annahmestelle", $"{Empfaenger}=GKV");
        installation.Zertifikat(DateTime.UtcNow.AddYears(3));
        // The key list is the base64 of the DER certificate followed by a blank line, the same
        // layout as the .agv entry in the update test.
        var schluesselliste = installation.Datei("annahme.key", Convert.ToBase64String(empfaenger.GetEncoded()) + "\r\n\r\n");
        // Without this import, FileEncrypt in ZERT1 finds no key for Empfaenger.
        Assert.True(new Encryption().ImportKeyFile(Path.Combine(installation.Path, "ZERT1"), schluesselliste, out var err), err);
        return installation;
    }

    /// <summary>Start wie ProgrammStart für "-x" (oder "-e"): Argumente, Konfiguration, dann VerarbeiteDateien.</summary>
    private static int Verarbeite(Installation installation, out string err, string funktion = "-x")
    {
        // ProgrammArgumente is read on the next lines, so Starte must run first.
        installation.Starte(ProgramKind.Dakota, funktion);
        var verarbeiten = installation.Dienst<Verarbeiten>();
        // Copies the progress-dialog flag from the parsed arguments, as the program start does.
        verarbeiten.DateiVersand.ZeigeFortschrittsFormularAn = FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen;
        // The return code is 0 on success. A file with a rejected name gives 4.
        return verarbeiten.VerarbeiteDateien(FunktionenCore.ProgrammArgumente.Programmfunktion, out err);
    }

    /// <summary>DEÜV-Datei: Vorlaufsatz VOSZ mit Absender, Empfänger und Dateifolgenummer.</summary>
    private static string Nutzdaten() =>
        "VOSZDEUEV" + Absender.PadRight(15) + Empfaenger.PadRight(15) + "20240101" + "000001" + new string(' ', 50) + "\r\n" +
        "DSKO04" + new string(' ', 100) + "\r\n" + "NCSZ" + new string(' ', 100) + "\r\n";

    /// <summary>Eine Datei, die die Annahmestelle für das Zertifikat ZERT1 verschlüsselt und signiert hat.</summary>
    private static byte[] VonDerAnnahmestelle(Installation installation, string annahmestelle)
    {
        // The own certificate from ZERT1 goes into the station's store so the station can encrypt
        // to the installation.
        var eigenes = new Encryption().GetCertificateDetailsFromId(Path.Combine(installation.Path, "ZERT1"), Absender, out var err);
        Assert.True(new Encryption().ImportKeyFile(annahmestelle, installation.Datei("eigen.key", eigenes.CertificateData + "\r\n\r\n"), out err), err);
        var verschluesselt = Path.Combine(installation.Path, "annahmestelle.p7m");
        // The roles are swapped compared to sending. The station's store encrypts with Absender
        // and Empfaenger passed in reverse order to the send direction.
        Assert.True(new Encryption().FileEncrypt(annahmestelle, installation.Datei("klartext", Nutzdaten()), verschluesselt, Absender, Empfaenger, out err), err);
        return File.ReadAllBytes(verschluesselt);
    }

    private static HttpListener Lausche(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        // Started before Verarbeite runs, so the request does not find a closed port.
        listener.Start();
        return listener;
    }

    /// <summary>eXTra-Empfänger auf 127.0.0.1: der eXTra-Server aus stubs/ExtraServer beantwortet eine Anfrage und legt die Nutzdaten in seiner Ablage ab.</summary>
    private static Task Empfange(HttpListener listener, string ablage) => Task.Run(() => new ExtraDienst(new Ablage(ablage)).Bearbeite(listener.GetContext()));

    [Fact]
    public async Task DatenWerdenVerschluesseltGesendetUndImVersandarchivAbgelegt()
    {
        using var v = new TestVerzeichnis();
        var empfaengerVerzeichnis = Path.Combine(v.Path, "Empfaenger");
        var port = TestVerzeichnis.FreierPort();
        // The station's certificate and key live in a separate directory that acts as the
        // station's own store.
        using var installation = Einrichten(port, Installation.Zertifikat(empfaengerVerzeichnis, Empfaenger));
        // The name EDUA0001 passes the naming rules, unlike XYZA0001 in the rejection test.
        File.WriteAllText(Path.Combine(installation.Path, "DATEN", "EDUA0001"), Nutzdaten());
        using var listener = Lausche(port);
        var ablage = Path.Combine(v.Path, "Ablage");
        // Started before processing. It blocks in GetContext and serves exactly one request.
        var empfangen = Empfange(listener, ablage);

        var rc = Verarbeite(installation, out var err);
        Assert.True(rc == 0, $"{rc}: {err}");
        // The 30-second delay keeps a missing request from hanging the test. Assert.Same confirms
        // the server task finished first.
        Assert.Same(empfangen, await Task.WhenAny(empfangen, Task.Delay(30000)));
        // Awaiting rethrows any exception from the server side.
        await empfangen;
        // The single .bin file in the Ablage holds the payload exactly as sent, still encrypted.
        var nutzdaten = File.ReadAllBytes(Assert.Single(Directory.GetFiles(ablage, "*.bin", SearchOption.AllDirectories)));

        var verschluesselt = Path.Combine(installation.Path, "empfangen.p7m");
        File.WriteAllBytes(verschluesselt, nutzdaten);
        var klartext = Path.Combine(installation.Path, "klartext");
        // Decrypting with the station's store shows the data was encrypted for Empfaenger.
        Assert.True(new Encryption().FileDecrypt(empfaengerVerzeichnis, verschluesselt, klartext, null, out err), err);
        Assert.Equal(Nutzdaten(), File.ReadAllText(klartext));
        var archiv = Path.Combine(installation.Path, "ZERT1", "Archiv", "AOK");
        // The archive sits under the KASSENART AOK. The .AUF file beside it is excluded, and the
        // archived copy must match the sent bytes.
        Assert.Equal(nutzdaten, File.ReadAllBytes(Assert.Single(Directory.GetFiles(archiv, "EDUA0001_*"), d => !d.EndsWith(".AUF"))));
        // After a successful send, both VERSAND and DATEN are left empty.
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "DATEN")));
    }

    [Fact]
    public void DateiOhneZugelasseneKennungWirdAbgewiesen()
    {
        using var v = new TestVerzeichnis();
        var port = TestVerzeichnis.FreierPort();
        using var installation = Einrichten(port, Installation.Zertifikat(Path.Combine(v.Path, "Empfaenger"), Empfaenger));
        File.WriteAllText(Path.Combine(installation.Path, "DATEN", "XYZA0001"), Nutzdaten());
        using var listener = Lausche(port);
        // This request has no callback. It is only used to see whether any request arrived.
        var anfrage = listener.BeginGetContext(null, null);

        // A return code of 4 means the file was rejected by its name.
        Assert.Equal(4, Verarbeite(installation, out _));
        Assert.False(anfrage.IsCompleted, "Die Datei wurde gesendet.");
        Assert.True(File.Exists(Path.Combine(installation.Path, "DATEN", "XYZA0001")));
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        // The rejection is recorded in ZERT1's Protokoll.xml, not only in the return code.
        Assert.Contains("Namenskonvention", File.ReadAllText(Path.Combine(installation.Path, "ZERT1", "Protokoll.xml")));
    }

    [Fact]
    public void EmpfangeneDateiWirdEntschluesselt()
    {
        using var v = new TestVerzeichnis();
        var annahmestelle = Path.Combine(v.Path, "Empfaenger");
        using var installation = Einrichten(TestVerzeichnis.FreierPort(), Installation.Zertifikat(annahmestelle, Empfaenger));
        // Files in ENCIN are input for "-e". Their decrypted content is expected in ENCOUT under
        // the same name.
        File.WriteAllBytes(Path.Combine(installation.Path, "ENCIN", "EDUA0002"), VonDerAnnahmestelle(installation, annahmestelle));

        var rc = Verarbeite(installation, out var err, "-e");
        Assert.True(rc == 0, $"{rc}: {err}");
        Assert.Equal(Nutzdaten(), File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(installation.Path, "ENCOUT"), "EDUA0002", SearchOption.AllDirectories))));
        // ENCIN must be empty afterwards, so the input file is consumed.
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "ENCIN"), "*", SearchOption.AllDirectories));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StatusabfrageDesDialogsHoltBereitgestellteDateiAb(bool verschluesselt)
    {
        using var v = new TestVerzeichnis();
        var annahmestelle = Path.Combine(v.Path, "Empfaenger");
        var port = TestVerzeichnis.FreierPort();
        using var installation = Einrichten(port, Installation.Zertifikat(annahmestelle, Empfaenger));
        var ablage = Path.Combine(v.Path, "Ablage");
        // Places a file from Empfaenger to Absender in the server's GKV storage, either
        // PKCS7-encrypted or plain depending on the parameter.
        new Ablage(ablage).Speichere("GKV", new AblageEintrag
        {
            ResponseId = "R1", RequestId = "Q1", Absender = Empfaenger, Empfaenger = Absender, Verfahren = "DUA", DateifolgeNummer = 1, Eingang = DateTime.Now,
            DataContainer = new DataContainer { DateiName = "EDUA0002" }, DataTransforms = new DataTransforms { EnryptionAlg = verschluesselt ? EnryptionAlg.PKCS7 : EnryptionAlg.NONE, CompressionAlg = CompressionAlg.NONE }
        }, verschluesselt ? VonDerAnnahmestelle(installation, annahmestelle) : System.Text.Encoding.ASCII.GetBytes(Nutzdaten()));
        // wie StatusAbfrageForm.Speichern mit "Alle Server", "Alle Datenannahmestellen", "Alle Verfahren (E*)"
        var statusabfrage = Path.Combine(installation.Path, "DATEN", "Statusabfrage.xml");
        // Writes the status request file into DATEN, where processing picks it up.
        Assert.True(new XmlHelper(installation.Dienst<SOLRATIA.dakota.Helper.Helper>()).WriteFile(statusabfrage, typeof(StatusabfrageFile),
            new StatusabfrageFile { Server = "*", Datenannahmestelle = "*", Verfahren = "E*" }, out var err), err);
        // This value is static and outlives each test, so it is reset to its lowest value before
        // this run.
        FunktionenCore.LetzteQuittungsUebertragung = DateTime.MinValue;
        using var listener = Lausche(port);
        var empfangen = Empfange(listener, ablage);

        var rc = Verarbeite(installation, out err);
        Assert.True(rc == 0, $"{rc}: {err}");
        Assert.True(empfangen.Wait(30000), "Der eXTra-Server wurde nicht angefragt.");
        // The status request file is consumed by the run.
        Assert.False(File.Exists(statusabfrage));
        // The fetched file lands in ENCOUT as plain payload in both cases. The .xml files beside
        // it are skipped.
        Assert.Equal(Nutzdaten(), File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(installation.Path, "ENCOUT"), "EDUA*", SearchOption.AllDirectories), d => !d.EndsWith(".xml"))));
        // Exactly one quittung file is written somewhere below the installation.
        Assert.Single(Directory.GetFiles(installation.Path, "*.qit.xml", SearchOption.AllDirectories));
    }

    [Fact]
    public void QuittungWirdAngenommen()
    {
        using var v = new TestVerzeichnis();
        var port = TestVerzeichnis.FreierPort();
        using var installation = Einrichten(port, Installation.Zertifikat(Path.Combine(v.Path, "Empfaenger"), Empfaenger));
        var ablage = Path.Combine(v.Path, "Ablage");
        // Stores entry R1 with one byte of data, so the quittung has something on the server to
        // refer to.
        new Ablage(ablage).Speichere("GKV", new AblageEintrag { ResponseId = "R1", Absender = Empfaenger, Empfaenger = Absender, Eingang = DateTime.Now }, new byte[1]);
        // die Quittung zum Paket der Antwort auf eine Statusabfrage, wie Verarbeiten sie schreibt
        var paket = new ExtraData { SenderId = Empfaenger, ReceiverId = Absender, TrackingNummer = "R1", DateifolgeNummer = 1, DataContainer = new DataContainer { DateiName = "EDUA0002" } };
        // Writes the quittung for tracking number R1 into DATEN, as Verarbeiten would after a
        // status answer.
        new DakotaXml(installation.Dienst<Microsoft.Extensions.Logging.ILogger<DakotaXml>>(), installation.Dienst<SOLRATIA.dakota.Helper.Helper>())
            .SchreibeQuittung("EDUA0002", paket, false, ExtraProfilType.Standard, "000001", Path.Combine(installation.Path, "DATEN"));
        using var listener = Lausche(port);
        var empfangen = Empfange(listener, ablage);

        var rc = Verarbeite(installation, out var err);
        Assert.True(rc == 0, $"{rc}: {err}");
        Assert.True(empfangen.Wait(30000), "Der eXTra-Server wurde nicht angefragt.");
        // The server moves R1 under GKV/Absender/quittiert once it accepts the quittung.
        Assert.True(File.Exists(Path.Combine(ablage, "GKV", Absender, "quittiert", "R1.xml")));
        // DATEN must be empty afterwards, so the quittung file is consumed.
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "DATEN")));
    }

    [Fact]
    public void UnverschluesseltesPaketDerSendeantwortWirdAbgelegt()
    {
        using var v = new TestVerzeichnis();
        using var installation = Einrichten(TestVerzeichnis.FreierPort(), Installation.Zertifikat(Path.Combine(v.Path, "Empfaenger"), Empfaenger));
        // Only Starte runs here, without VerarbeiteDateien, so that the configuration is loaded
        // for the direct call below.
        installation.Starte(ProgramKind.Dakota, "-x");
        var paket = new ExtraData
        {
            SenderId = Empfaenger, ReceiverId = Absender, DateifolgeNummer = 1, DataContainer = new DataContainer { DateiName = "EDUA0002" },
            DataTransforms = new DataTransforms { EnryptionAlg = EnryptionAlg.NONE, CompressionAlg = CompressionAlg.NONE }, Base64Stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(Nutzdaten()))
        };
        // Arguments in order: server type, a response with one plain package, transport type, URL
        // and a null last argument.
        var argumente = new object?[] { SOLRATIA.dakota.Konstanten.DakotaConstant.Extra.ExtraServerType.GKV, new ExtraData { Packages = new List<ExtraData> { paket } },
            SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType.Http, "http://127.0.0.1/", null };

        // The non-public method is called by name through reflection. Renaming it breaks this test
        // only at run time.
        Assert.True((bool)typeof(Verarbeiten).GetMethod("SendenResponseVerarbeiten", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.Invoke(installation.Dienst<Verarbeiten>(), argumente)!);
        // The plain package is written to ENCOUT with its data unchanged.
        Assert.Equal(Nutzdaten(), File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(installation.Path, "ENCOUT"), "EDUA0002*", SearchOption.AllDirectories))));
    }
}
