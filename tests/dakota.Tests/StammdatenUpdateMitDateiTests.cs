using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;
using SOLRATIA.ExtraGenerator.Generator;

namespace dakota.Tests;

/// <summary>Stammdatenupdate mit Datei (Assistent -sdu &lt;datei&gt;.dua) wie der Programmstart: Dienste wie ProgramBase.RegisterServices (ohne GUI),
/// Argumente, Konfiguration lesen, dann StammdatenServices.StammdatenUpdate.VerarbeiteStammdatenDatei.</summary>
[Collection("FunktionenCore")]
public class StammdatenUpdateMitDateiTests
{
    private const string Bn = "12345678";
    private const string Annahmestelle = "87654321";
    private static readonly SecureString Kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;

    /// <summary>Hält die Meldungen fest, die der OLE-Modus sonst als Meldungsfenster zeigt.</summary>
    private sealed class Meldungen : IMessageBoxService
    {
        public List<string> Texte { get; } = new();
        public string Caption { get; set; } = string.Empty;
        public DialogResult Show(string msgBoxText) { Texte.Add(msgBoxText); return DialogResult.OK; }
        public DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, string msgBoxText) => Show(msgBoxText);
    }

    private static ServiceProvider Dienste(string systemVerzeichnis, Meldungen meldungen)
    {
        var configuration = new ConfigurationBuilder().Build();
        var services = new ServiceCollection().AddLogging();
        services.AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(systemVerzeichnis, DakotaVariante.AG));
        services.AddSingleton<SOLRATIA.dakota.Helper.Helper>();
        services.AddSingleton<KonfigHelper>();
        services.AddSingleton<SOLRATIA.dakota.Helper.VerEntSchluesseln>();
        services.AddSingleton<Variante>();
        services.AddSingleton<IDakotaVariantenContext>(new DakotaVariantenContext(DakotaVariante.AG));
        new ExtraGeneratorServiceDiModule().RegisterServices(services, configuration);
        new OstcDiModule().RegisterServices(services, configuration);
        new FunktionenCoreDiModule().RegisterServices(services, configuration);
        new ZertifikatDiModule().RegisterServices(services, configuration);
        new CryptHelperDiModule().RegisterServices(services, configuration);
        new EncryptionDiModule().RegisterServices(services, configuration);
        new CryptServicesDiModule().RegisterServices(services, configuration);
        new KonfigurationServiceDiModule().RegisterServices(services, configuration);
        new ZipDiModule().RegisterServices(services, configuration);
        services.AddSingleton<IMessageBoxService>(meldungen);
        return services.BuildServiceProvider();
    }

    private static void SchreibeMfDat(string datei)
    {
        using var w = new BinaryWriter(File.Create(datei));
        for (var i = 0; i < 43; i++)
        {
            w.Write(i);
            w.Write(i == 41 ? 12345678 + 4711 : 0);
        }
    }

    /// <summary>Antrag mit 047 stellen, von einer Test-CA des TrustCenters für Arbeitgeber (SHA256, 2048 Bit) beantworten und einlesen.</summary>
    private static X509Certificate Zertifikat(string verzeichnis, string id)
    {
        Directory.CreateDirectory(verzeichnis);
        SchreibeMfDat(Path.Combine(verzeichnis, "mf.dat"));
        var encryption = new Encryption();
        Assert.True(encryption.CreateCertRequest(verzeichnis, id, "Muster GmbH", "Max Mustermann", Kennwort, out var err, out var antrag, 2048), err);
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        var ca = generator.GenerateKeyPair();
        var csr = new Pkcs10CertificationRequest(antrag.CertRequest);
        var builder = new X509V3CertificateGenerator();
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber"));
        builder.SetSubjectDN(csr.GetCertificationRequestInfo().Subject);
        builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(DateTime.UtcNow.AddYears(3));
        builder.SetPublicKey(csr.GetPublicKey());
        var zertifikat = builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", ca.Private));
        var cms = new CmsSignedDataGenerator();
        cms.AddCertificates(CollectionUtilities.CreateStore(new[] { zertifikat }));
        var p7c = Path.Combine(verzeichnis, id + ".p7c");
        File.WriteAllBytes(p7c, cms.Generate(new CmsProcessableByteArray(Array.Empty<byte>()), false).GetEncoded());
        Assert.True(encryption.ImportCertificateReply(verzeichnis, id, null, p7c, Kennwort, out err), err);
        return zertifikat;
    }

    private static string Server(string kuerzel, string bnik) => $"[PARAM_{kuerzel}]\r\nBNIK={bnik}\r\n" + string.Concat(new[] { "MELDUNG", "ANFRAGE", "QUITTUNG" }
        .Select(teil => $"URL_{teil}=http://127.0.0.1:1/extra/{kuerzel}/{teil.ToLowerInvariant()}\r\nPORT_{teil}=1\r\nSSL_{teil}=False\r\nEXTRA_ENVELOPE_ENCODING_{teil}=U8\r\n"));

    /// <summary>Systemverzeichnis (nach 027_dakota/System) mit dem fertig konfigurierten, aktiven Zertifikat ZERT1.</summary>
    private static void Systemverzeichnis(TestVerzeichnis v)
    {
        string Pfad(string name) => Path.Combine(v.Path, name);
        var verzeichnisse = new[] { "DATEN", "VERSAND", "ENCIN", "ENCOUT", "EXTRA", "PROTO", "BACKUP" };
        foreach (var name in verzeichnisse) Directory.CreateDirectory(Pfad(name));
        v.Datei("Konfig.ini", "[VERZEICHNIS]\r\n" + string.Concat(verzeichnisse.Select(s => $"{s}={Pfad(s)}\r\n")) +
            "[OPTIONEN]\r\nWARNTAGE=30\r\nBACKUPINTERVALL=0\r\nSTAMMCONFIG=-1\r\nSTAMMDATENVERSION=2023.1\r\n");
        foreach (var (datei, inhalt) in new[] { ("Default.ini", "[OPTIONEN]"), ("Email.ini", "[NOTSUPPORTED]"), ("OSTCAG.ini", "[PARAM_OSTC]\r\nTIMEOUT=60"), ("OSTCErr.ini", "[ERR]"),
            ("Provider.ini", "[LOKAL]\r\nIP=127.0.0.1"), ("Verfahren.ini", "[VERFAHREN]\r\nDEUEV=Meldungen zur Sozialversicherung"), ("VerfahrenEncoding.ini", "[ENCODING]"),
            ("DavEncoding.ini", "[ENCODING]"), ("KuServerAg.ini", "[SETTING]\r\nUrl=http://127.0.0.1:1\r\nPort=1"), ("euBPSetting.ini", ""), ("Sperrliste.txt", ""),
            ("UpdateServer.ini", "[OPTIONEN]\r\nREGISTRIERUNG_ERFORDERLICH=0"), ("Kennungen.txt", "Verfahrenskennung;Dateimuster;Variante\r\nEDUA0;EDUA0*;10"), ("Annahmest.ini", ""),
            ("eXTra.ini", Server("GKV", "99999901") + Server("DSRV", "99999902")), ("GKVCode.ini", "[TECHNISCHE_FEHLER]\r\n[FACHLICHE_FEHLER]"), ("Zertifikat.ini", "[ZERTIFIKAT]\r\nZERT1=Muster GmbH\r\nSELECTED=ZERT1\r\nSTANDARD=ZERT1") })
            v.Datei(datei, inhalt + "\r\n");
        Assert.True(new SOLRATIA.dakota.AesCrypt.AesCrypt().VerschluessleDatei(Pfad("Sperrliste.txt"), Pfad("SPRLSTAG.ini"), out var err), err);
        SchreibeMfDat(Pfad("mf.dat"));
        var zert1 = Pfad("ZERT1");
        Zertifikat(zert1, Bn);
        File.WriteAllText(Path.Combine(zert1, "Zert.ini"), "[VERSAND]\r\nART=4\r\nEXTRAKONTAKT=max@127.0.0.1\r\n" +
            $"[TCANTRAG]\r\nENCART=PKCS\r\nBN={Bn}\r\nFIRMA=Muster GmbH\r\nAPEMAIL=max@127.0.0.1\r\nPWD={new VerschlWort { Unverschluesselt = "geheim1" }.Verschluesselt}\r\n");
    }

    /// <summary>Stammdatendatei der Variante AG: Versionsdatei, Stammdaten der Annahmestellen (dkagup.txt) und deren Schlüsselliste (.agv).</summary>
    private static string Stammdatendatei(TestVerzeichnis v, X509Certificate annahmestelle)
    {
        var datei = Path.Combine(v.Path, "Stammdaten.dua");
        using var zip = ZipFile.Open(datei, ZipArchiveMode.Create);
        void Eintrag(string eintrag, string inhalt)
        {
            using var schreiber = new StreamWriter(zip.CreateEntry(eintrag).Open());
            schreiber.Write(inhalt);
        }
        Eintrag("Version.ini", "[Stand1]\r\nDakotaMindestVersion=0.0\r\nStammdatenVersion=2024.2\r\nURL=\r\n");
        Eintrag("dkagup.txt", $"{Annahmestelle};AOK;Test-Annahmestelle;Frau Muster;Hauptstr. 1;12345;Musterstadt\r\n");
        Eintrag("annahme.agv", "-----BEGIN CERTIFICATE-----\r\n" + Convert.ToBase64String(annahmestelle.GetEncoded(), Base64FormattingOptions.InsertLineBreaks) +
            "\r\n-----END CERTIFICATE-----\r\n\r\n");
        return datei;
    }

    [Fact]
    public void StammdatendateiWirdEingelesenUndStammdatenversionGespeichert()
    {
        using var v = new TestVerzeichnis();
        Systemverzeichnis(v);
        var datei = Stammdatendatei(v, Zertifikat(Path.Combine(v.Path, "Annahmestelle"), Annahmestelle));
        var meldungen = new Meldungen();
        using var dienste = Dienste(v.Path, meldungen);

        var helper = dienste.GetRequiredService<SOLRATIA.dakota.Helper.Helper>();
        var systemVerzeichnis = dienste.GetRequiredService<IGetSystemVerzeichnis>();
        FunktionenCore.InitializeServices(dienste, systemVerzeichnis, dienste.GetRequiredService<ILoggerFactory>(), helper,
            dienste.GetRequiredService<CryptServices>(), dienste.GetRequiredService<KonfigurationService>());
        FunktionenCore.ProgrammAssembly = typeof(StammdatenUpdateMitDateiTests).Assembly;
        FunktionenCore.ProgrammArgumente = new ProgArg(helper, systemVerzeichnis.Variante);
        FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(ProgramKind.Assistent, ["-sdu", datei]);
        Assert.Equal(ProgramFunction.StammdatenupdateMitDatei, FunktionenCore.ProgrammArgumente.Programmfunktion);
        Assert.True(FunktionenCore.LeseKonfiguration(out var err), err);

        // Die Programmversion stammt aus dakota20.exe im Programmverzeichnis, ersatzweise TestDakota.dll daneben.
        var testDakota = Path.Combine(FunktionenCore.ProgrammPfad(systemVerzeichnis.Variante, out err), "TestDakota.dll");
        var testDakotaAngelegt = !File.Exists(testDakota);
        if (testDakotaAngelegt) File.Copy(typeof(FunktionenCore).Assembly.Location, testDakota);
        try
        {
            var update = dienste.GetRequiredService<StammdatenServices>().StammdatenUpdate;
            Assert.True(update.VerarbeiteStammdatenDatei(null, FunktionenCore.ProgrammArgumente.StammdatenDatei, true, out err), err);
        }
        finally
        {
            if (testDakotaAngelegt) File.Delete(testDakota);
        }

        Assert.Equal(0, Environment.ExitCode);
        Assert.Equal("2024.2", FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion);
        Assert.Contains("STAMMDATENVERSION=2024.2", File.ReadAllText(Path.Combine(v.Path, "Konfig.ini")));
        Assert.Contains(FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle, a => a.Id == Annahmestelle);
        Assert.Contains(meldungen.Texte, t => t.Contains("Version 2024.2 wurde erfolgreich eingelesen"));
    }
}
