using System.IO;
using System.Net;
using System.Security;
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
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;
using SOLRATIA.ExtraGenerator.Generator;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;

namespace dakota.Tests;

/// <summary>Sicherung (-save), Wiederherstellung (-restoreu) und Zertifikatsstatus als Exitcode (-s) wie der Programmstart:
/// Dienste wie ProgramBase.RegisterServices (ohne GUI-Module), FunktionenCore wie ProgrammStart, Konfiguration lesen.</summary>
[Collection("FunktionenCore")]
public class FunktionenCoreTests
{
    private const string Bn = "12345678";
    private static readonly SecureString Kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;

    /// <summary>Ein Systemverzeichnis mit den Einstellungsdateien und die Dienste des Programms dazu.</summary>
    private sealed class Installation : IDisposable
    {
        private readonly TestVerzeichnis verzeichnis = new();

        public Installation()
        {
            var verzeichnisse = new[] { "DATEN", "VERSAND", "ENCIN", "ENCOUT", "EXTRA", "PROTO", "BACKUP" };
            Datei("Konfig.ini", "[VERZEICHNIS]\r\n" + string.Concat(verzeichnisse.Select(s => $"{s}={System.IO.Path.Combine(Path, s)}\r\n")) +
                "[OPTIONEN]\r\nWARNTAGE=30\r\nBACKUPINTERVALL=0\r\nSTAMMCONFIG=-1\r\n");
            Datei("UpdateServer.ini", "[OPTIONEN]\r\nREGISTRIERUNG_ERFORDERLICH=0");
            foreach (var (datei, inhalt) in new[] { ("Default.ini", "[OPTIONEN]"), ("Email.ini", "[NOTSUPPORTED]"), ("OSTCAG.ini", "[PARAM_OSTC]\r\nTIMEOUT=60"), ("OSTCErr.ini", "[ERR]"),
                ("Provider.ini", "[LOKAL]\r\nIP=127.0.0.1"), ("Verfahren.ini", "[VERFAHREN]\r\nDEUEV=Meldungen zur Sozialversicherung"), ("VerfahrenEncoding.ini", "[ENCODING]"),
                ("DavEncoding.ini", "[ENCODING]"), ("KuServerAg.ini", "[SETTING]\r\nUrl=http://127.0.0.1:1\r\nPort=1"), ("euBPSetting.ini", ""), ("Sperrliste.txt", ""),
                ("Kennungen.txt", "Verfahrenskennung;Dateimuster;Variante\r\nEDUA0;EDUA0*;10"), ("Annahmest.ini", ""), ("eXTra.ini", Server("GKV", "99999901") + Server("DSRV", "99999902")),
                ("GKVCode.ini", "[TECHNISCHE_FEHLER]\r\n[FACHLICHE_FEHLER]"), ("Zertifikat.ini", "[ZERTIFIKAT]") })
                Datei(datei, inhalt + "\r\n");
            Assert.True(new SOLRATIA.dakota.AesCrypt.AesCrypt().VerschluessleDatei(System.IO.Path.Combine(Path, "Sperrliste.txt"), System.IO.Path.Combine(Path, "SPRLSTAG.ini"), out var err), err);
            SchreibeMfDat(Path);
            Dienste = ErzeugeDienste(Path);
        }

        public ServiceProvider Dienste { get; }

        private static string Server(string kuerzel, string bnik) => $"[PARAM_{kuerzel}]\r\nBNIK={bnik}\r\n" + string.Concat(new[] { "MELDUNG", "ANFRAGE", "QUITTUNG" }
            .Select(teil => $"URL_{teil}=http://127.0.0.1:1/extra/{kuerzel}/{teil.ToLowerInvariant()}\r\nPORT_{teil}=1\r\nSSL_{teil}=False\r\nEXTRA_ENVELOPE_ENCODING_{teil}=U8\r\n"));

        public string Path => verzeichnis.Path;

        public T Dienst<T>() => Dienste.GetRequiredService<T>();

        public void Datei(string name, string inhalt) => verzeichnis.Datei(name, inhalt);

        /// <summary>Wie ProgrammStart: FunktionenCore initialisieren, Argumente auswerten, Konfiguration lesen.</summary>
        public void Starte(ProgramKind art, params string[] args)
        {
            var helper = Dienst<SOLRATIA.dakota.Helper.Helper>();
            var systemVerzeichnis = Dienst<IGetSystemVerzeichnis>();
            FunktionenCore.InitializeServices(Dienste, systemVerzeichnis, Dienst<ILoggerFactory>(), helper, Dienst<CryptServices>(), Dienst<KonfigurationService>());
            FunktionenCore.ProgrammAssembly = typeof(FunktionenCoreTests).Assembly;
            FunktionenCore.ProgrammArgumente = new ProgArg(helper, systemVerzeichnis.Variante);
            FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(art, args);
            Assert.True(FunktionenCore.LeseKonfiguration(out var err), err);
        }

        public void Dispose()
        {
            Dienste.Dispose();
            verzeichnis.Dispose();
        }
    }

    private static ServiceProvider ErzeugeDienste(string systemVerzeichnis)
    {
        var configuration = new ConfigurationBuilder().Build();
        var services = new ServiceCollection().AddLogging();
        services.AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(systemVerzeichnis, DakotaVariante.AG));
        services.AddSingleton<SOLRATIA.dakota.Backup.Backup>();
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
        return services.BuildServiceProvider();
    }

    private static void SchreibeMfDat(string verzeichnis)
    {
        using var w = new BinaryWriter(File.Create(Path.Combine(verzeichnis, "mf.dat")));
        for (var i = 0; i < 43; i++)
        {
            w.Write(i);
            w.Write(i == 41 ? 12345678 + 4711 : 0);
        }
    }

    /// <summary>Zertifikat ZERT1: Antrag mit dem Encryption-Dienst des Programms, Antwort einer Test-CA mit der Gültigkeit bis gueltigBis einlesen.</summary>
    private static void Zertifikat(Installation installation, DateTime gueltigBis)
    {
        var zert1 = Path.Combine(installation.Path, "ZERT1");
        Directory.CreateDirectory(zert1);
        SchreibeMfDat(zert1);
        var encryption = installation.Dienst<IEncryption>();
        Assert.True(encryption.CreateCertRequest(zert1, Bn, "Muster GmbH", "Max Mustermann", Kennwort, out var err, out var antrag, 2048), err);

        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        var ca = generator.GenerateKeyPair();
        var csr = new Pkcs10CertificationRequest(antrag.CertRequest);
        var builder = new X509V3CertificateGenerator();
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber"));
        builder.SetSubjectDN(csr.GetCertificationRequestInfo().Subject);
        builder.SetNotBefore(gueltigBis.AddYears(-1));
        builder.SetNotAfter(gueltigBis);
        builder.SetPublicKey(csr.GetPublicKey());
        var cms = new CmsSignedDataGenerator();
        cms.AddCertificates(CollectionUtilities.CreateStore(new[] { builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", ca.Private)) }));
        var p7c = Path.Combine(installation.Path, Bn + ".p7c");
        File.WriteAllBytes(p7c, cms.Generate(new CmsProcessableByteArray(Array.Empty<byte>()), false).GetEncoded());
        Assert.True(encryption.ImportCertificateReply(zert1, Bn, null, p7c, Kennwort, out err), err);

        File.WriteAllText(Path.Combine(zert1, "Zert.ini"), "[VERSAND]\r\nART=4\r\nEXTRAKONTAKT=max@127.0.0.1\r\n" +
            $"[TCANTRAG]\r\nENCART=PKCS\r\nBN={Bn}\r\nFIRMA=Muster GmbH\r\nAPEMAIL=max@127.0.0.1\r\nPWD={new VerschlWort { Unverschluesselt = "geheim1" }.Verschluesselt}\r\n");
        installation.Datei("Zertifikat.ini", "[ZERTIFIKAT]\r\nZERT1=Muster GmbH\r\nSELECTED=ZERT1\r\nSTANDARD=ZERT1\r\n");
    }

    [Fact]
    public void SicherungWirdInNeuerInstallationWiederhergestellt()
    {
        using var alt = new Installation();
        Zertifikat(alt, DateTime.UtcNow.AddYears(1));
        alt.Starte(ProgramKind.Dakota, "-save");
        var backupVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
        Assert.True(alt.Dienst<Sicherung>().ErstelleSicherung(null!, backupVerzeichnis, string.Empty, true, null, out var err), err);
        var sicherung = Assert.Single(Directory.GetFiles(backupVerzeichnis, "Sicherung_dakotaag_*.dag"));

        using var neu = new Installation();
        neu.Starte(ProgramKind.Assistent, "-restoreu:" + sicherung);
        var restore = new Restore(neu.Dienste, FunktionenCore.GetSystemVerzeichnis, neu.Dienst<CryptServices>(), neu.Dienst<SOLRATIA.dakota.Helper.Helper>(), neu.Dienst<KonfigHelper>());
        Assert.True(restore.BackupDateiGueltig(FunktionenCore.ProgrammArgumente.BackupDatei, out err), err);
        var ziel = restore.ErmittleZielVerzeichnis(sicherung, out err);
        Assert.True(string.IsNullOrEmpty(err), err);
        Assert.Equal(RestorePruefErgebnis.Ok, restore.PruefeZielverzeichnis(neu.Path, sicherung, ziel, out err));
        Assert.Equal(0, restore.SicherungWiederherstellen(sicherung, ziel, restore.Bezeichnung, string.Empty, out err));

        Assert.True(FunktionenCore.LeseKonfiguration(out err), err);
        var zertifikat = Assert.Single(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe);
        Assert.Equal(Bn, zertifikat.Antrag.Id);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, zertifikat.Antrag.CertificateStatus);
    }

    [Theory]
    [InlineData(365, 0)]
    [InlineData(10, 1)]
    [InlineData(-1, 9)]
    public void ZertifikatsstatusWirdZumExitcode(int tageGueltig, int exitCode)
    {
        using var installation = new Installation();
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(CertificateStatus.KeinPrivaterSchluessel, installation.Dienst<IZertifikatsStatus>().ZertifikatsStatusDerKonfiguration());

        Zertifikat(installation, DateTime.UtcNow.AddDays(tageGueltig));
        installation.Starte(ProgramKind.Dakota, "-s");
        Assert.Equal(ProgramFunction.ZertifikatsstatusAbfragen, FunktionenCore.ProgrammArgumente.Programmfunktion);
        Assert.Equal(exitCode, installation.Dienst<IZertifikatsStatus>().ExitCodeZumZertifikatsStatusDerKonfiguration());
    }
}
