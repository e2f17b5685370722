/*
 * Builds a complete throwaway installation for tests. The constructor writes directories and ini
 * files into a TestVerzeichnis, encrypts the block list, and builds a service provider from the
 * program's DI modules. Starte then fills the static FunktionenCore state from the program
 * arguments and calls LeseKonfiguration, which runs the private load steps of KonfigurationService
 * and Zertifikat by reflection. Zertifikat(DateTime) creates ZERT1 with a signed certificate and
 * its Zert.ini. It must run before Starte or LeseKonfiguration, because only ZERT directories that
 * contain a Zert.ini are loaded. Dispose releases the provider and then the directory.
 */
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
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

/// <summary>Ein Systemverzeichnis der Variante AG mit den Einstellungsdateien (nach 027_dakota/System), die Dienste wie
/// ProgramBase.RegisterServices ohne die GUI-Module und FunktionenCore wie ProgrammStart. Es gibt keine Lizenzdatei (mf.dat):
/// <see cref="LeseKonfiguration"/> beginnt hinter der Lizenzprüfung.</summary>
public sealed class Installation : IDisposable
{
    /// <summary>
    /// Bn is the ID used for the certificate request and in Zert.ini. Kennwort is the SecureString
    /// used both to create the key and to import the reply.
    /// </summary>
    public const string Bn = "12345678";
    public static readonly SecureString Kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;
    private readonly TestVerzeichnis verzeichnis = new();

    /// <param name="port">Port der eXTra-Server auf 127.0.0.1.</param>
    /// <param name="annahmestellen">Inhalt von Annahmest.ini.</param>
    /// <param name="verfahrenDua">Zeilen "Empfänger=Server" des Abschnitts VERFAHREN_DUA in eXTra.ini.</param>
    public Installation(int port = 1, string annahmestellen = "", string verfahrenDua = "", Action<IServiceCollection>? dienste = null)
    {
        // Each listed directory is created under Path and also written with its full path into the
        // [VERZEICHNIS] section of Konfig.ini, so every configured path exists.
        var verzeichnisse = new[] { "DATEN", "VERSAND", "ENCIN", "ENCOUT", "EXTRA", "PROTO", "BACKUP" };
        foreach (var name in verzeichnisse) Directory.CreateDirectory(System.IO.Path.Combine(Path, name));
        // Server builds one eXTra.ini section per server abbreviation: BNIK, followed by URL,
        // PORT, SSL and envelope encoding entries for each of MELDUNG, ANFRAGE and QUITTUNG. For
        // example, GKV yields a URL_MELDUNG whose path ends in /extra/GKV/meldung, all pointing to
        // the port given to the constructor.
        string Server(string kuerzel, string bnik) => $"[PARAM_{kuerzel}]\r\nBNIK={bnik}\r\n" + string.Concat(new[] { "MELDUNG", "ANFRAGE", "QUITTUNG" }.Select(teil =>
            $"URL_{teil}=http://127.0.0.1:{port}/extra/{kuerzel}/{teil.ToLowerInvariant()}\r\nPORT_{teil}={port}\r\nSSL_{teil}=False\r\nEXTRA_ENVELOPE_ENCODING_{teil}=U8\r\n"));
        Datei("Konfig.ini", "[VERZEICHNIS]\r\n" + string.Concat(verzeichnisse.Select(s => $"{s}={System.IO.Path.Combine(Path, s)}\r\n")) +
            "[OPTIONEN]\r\nWARNTAGE=30\r\nBACKUPINTERVALL=0\r\nSTAMMCONFIG=-1\r\nSTAMMDATENVERSION=2023.1\r\nDATEIEN_ARCHIVIEREN=True\r\nSOURCE_FILE_ENCODING=I1\r\n[EXTRA_GKV]\r\nTIMEOUT=30\r\n");
        // Each remaining settings file is written with a trailing CRLF, so a file given an empty
        // string contains just that line break.
        foreach (var (datei, inhalt) in new[] { ("Default.ini", "[OPTIONEN]"), ("Email.ini", "[NOTSUPPORTED]"), ("OSTCAG.ini", "[PARAM_OSTC]\r\nTIMEOUT=60"), ("OSTCErr.ini", "[ERR]"),
            ("Provider.ini", "[LOKAL]\r\nIP=127.0.0.1"), ("Verfahren.ini", "[VERFAHREN]\r\nDEUEV=Meldungen zur Sozialversicherung"), ("VerfahrenEncoding.ini", "[ENCODING]"),
            ("DavEncoding.ini", "[ENCODING]"), ("KuServerAg.ini", "[SETTING]\r\nUrl=http://127.0.0.1:1\r\nPort=1"), ("euBPSetting.ini", ""), ("Sperrliste.txt", ""),
            ("UpdateServer.ini", "[OPTIONEN]\r\nREGISTRIERUNG_ERFORDERLICH=0"), ("Kennungen.txt", "Verfahrenskennung;Dateimuster;Variante\r\nEDUA0;EDUA0*;10"),
            ("Annahmest.ini", annahmestellen), ("eXTra.ini", Server("GKV", "99999901") + Server("DSRV", "99999902") + "[VERFAHREN_DUA]\r\n" + verfahrenDua),
            ("GKVCode.ini", "[TECHNISCHE_FEHLER]\r\n[FACHLICHE_FEHLER]"), ("Zertifikat.ini", "[ZERTIFIKAT]") })
            Datei(datei, inhalt + "\r\n");
        // SPRLSTAG.ini is produced by encrypting the empty Sperrliste.txt with AesCrypt, so the
        // block list also exists in encrypted form under that name.
        Assert.True(new SOLRATIA.dakota.AesCrypt.AesCrypt().VerschluessleDatei(System.IO.Path.Combine(Path, "Sperrliste.txt"), System.IO.Path.Combine(Path, "SPRLSTAG.ini"), out var err), err);

        var configuration = new ConfigurationBuilder().Build();
        var services = new ServiceCollection().AddLogging();
        // The system directory is pinned to this installation's Path and the AG variant.
        services.AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(Path, DakotaVariante.AG));
        services.AddSingleton<SOLRATIA.dakota.Backup.Backup>();
        services.AddTransient<IDateiVersand, DateiVersand>();
        services.AddSingleton<SOLRATIA.dakota.Helper.Helper>();
        services.AddSingleton<KonfigHelper>();
        services.AddSingleton<VerarbeitenService>();
        services.AddSingleton<SOLRATIA.dakota.Helper.VerEntSchluesseln>();
        services.AddSingleton<Variante>();
        services.AddSingleton<IDakotaVariantenContext>(new DakotaVariantenContext(DakotaVariante.AG));
        services.AddTransient<IExtraRequestBuilderService, ExtraRequestBuilderService>();
        new ExtraGeneratorServiceDiModule().RegisterServices(services, configuration);
        new OstcDiModule().RegisterServices(services, configuration);
        new FunktionenCoreDiModule().RegisterServices(services, configuration);
        new ZertifikatDiModule().RegisterServices(services, configuration);
        new CryptHelperDiModule().RegisterServices(services, configuration);
        new EncryptionDiModule().RegisterServices(services, configuration);
        new CryptServicesDiModule().RegisterServices(services, configuration);
        new KonfigurationServiceDiModule().RegisterServices(services, configuration);
        new ZipDiModule().RegisterServices(services, configuration);
        // The optional dienste hook runs after every module, so a test can add or replace
        // registrations before the provider is built.
        dienste?.Invoke(services);
        Dienste = services.BuildServiceProvider();
    }

    public ServiceProvider Dienste { get; }

    public string Path => verzeichnis.Path;

    public T Dienst<T>() => Dienste.GetRequiredService<T>();

    public string Datei(string name, string inhalt) => verzeichnis.Datei(name, inhalt);

    /// <summary>Wie ProgrammStart: FunktionenCore initialisieren, Argumente auswerten, Konfiguration lesen.</summary>
    public void Starte(ProgramKind art, params string[] args)
    {
        var helper = Dienst<SOLRATIA.dakota.Helper.Helper>();
        var systemVerzeichnis = Dienst<IGetSystemVerzeichnis>();
        // These services are stored statically in FunktionenCore, so each Starte overwrites
        // whatever an earlier installation set.
        FunktionenCore.InitializeServices(Dienste, systemVerzeichnis, Dienst<ILoggerFactory>(), helper, Dienst<CryptServices>(), Dienst<KonfigurationService>());
        FunktionenCore.ProgrammAssembly = typeof(Installation).Assembly;
        FunktionenCore.ProgrammArgumente = new ProgArg(helper, systemVerzeichnis.Variante);
        // Arguments are parsed before the configuration is read, so the switches are already
        // visible in ProgrammArgumente when LeseKonfiguration runs.
        FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(art, args);
        LeseKonfiguration();
    }

    /// <summary>FunktionenCore.LeseKonfiguration hinter der Lizenzprüfung: die Ladeschritte von KonfigurationService.GetConfiguration
    /// nach LoadLizenznummer in ihrer Reihenfolge, dann wird das neueste Zertifikat das aktive. Die Lizenznummer bleibt leer.
    /// Die Zertifikate werden wie von Zertifikat.GetZertifikat gelesen, aber ab dem Schritt nach InitialisiereKonfig, das
    /// die Lizenznummern der Lizenzdateien vergleicht.</summary>
    public void LeseKonfiguration()
    {
        var systemVerzeichnis = Dienst<IGetSystemVerzeichnis>();
        var helper = Dienst<SOLRATIA.dakota.Helper.Helper>();
        // A new KonfigurationGesamt is built and installed on every call, so a re-read replaces
        // the previous state rather than merging into it.
        var konfiguration = new KonfigurationGesamt(Dienste, systemVerzeichnis, helper)
        {
            DakotaApplication = new DakotaApplication { Product = "dakota Test" }
        };
        FunktionenCore.InitializeKonfiguration(konfiguration, true);
        var service = Dienst<KonfigurationService>();
        // Lade calls each named private KonfigurationService method with the configuration and an
        // out error. Reflection writes that out value into slot 1 of the argument array, which
        // becomes the assertion message whenever a step returns false.
        void Lade(params string[] schritte)
        {
            foreach (var schritt in schritte)
            {
                var argumente = new object?[] { konfiguration, null };
                Assert.True((bool)Schritt(service, schritt, argumente)!, (string?)argumente[1]);
            }
        }

        Lade("LoadAllgemein", "LoadKennungen", "LoadAnnahmestellen", "LoadDefaultWerte", "LoadEmail", "LoadExtra", "LoadSynchron", "LoadDsrvExtraSetting",
            "LoadOstcKonfiguration", "LoadProvider", "LoadSperrliste", "LoadVerfahren", "LoadVerfahrenEncoding", "LoadDavEncoding", "LoadVorbelegungAuftragssatz");
        // Certificates are read between the two groups of steps, so the second group runs with
        // ZertifikatsListe already filled.
        LeseZertifikate(konfiguration);
        Lade("LoadKuServer", "LoadLizenz", "LoadUpdateServer", "LoadEubpSetting", "CreateTP5Directories");

        var zertifikate = new Zertifikate(Dienste, systemVerzeichnis, helper, Dienst<CryptServices>(), konfiguration.DefaultWerte);
        // Both a true result and an empty err are required, so any returned message also fails the
        // assertion.
        Assert.True(zertifikate.SetzeNeuestesZertifikat(konfiguration.Zertifikate.ZertifikatsListe, out var err) && string.IsNullOrEmpty(err), err);
    }

    private void LeseZertifikate(KonfigurationGesamt konfiguration)
    {
        var systemVerzeichnis = Dienst<IGetSystemVerzeichnis>();
        var helper = Dienst<SOLRATIA.dakota.Helper.Helper>();
        konfiguration.Zertifikate = new Zertifikate(Dienste, systemVerzeichnis, helper, Dienst<CryptServices>(), konfiguration.DefaultWerte)
        {
            ProtokollVerzeichnis = konfiguration.Allgemein.Verzeichnis.Protokoll
        };
        // Only subdirectories whose names start with ZERT, ignoring case, and that contain a
        // Zert.ini are loaded; any other ZERT directory is skipped.
        foreach (var verzeichnis in Directory.GetDirectories(Path).Where(d => System.IO.Path.GetFileName(d).StartsWith("ZERT", StringComparison.OrdinalIgnoreCase) && File.Exists(System.IO.Path.Combine(d, "Zert.ini"))))
        {
            var zertifikat = new Zertifikat(Dienste, systemVerzeichnis, helper, Dienst<CryptServices>(), konfiguration.DefaultWerte)
            {
                VerzeichnisName = System.IO.Path.GetFileName(verzeichnis),
                ProtokollVerzeichnis = konfiguration.Allgemein.Verzeichnis.Protokoll,
                Konfigurationsdatei = System.IO.Path.Combine(verzeichnis, "Zert.ini"),
                ZertifikatsVerzeichnis = verzeichnis,
                ZertifikatsNummer = helper.GetZertifikatsNummerVonPfadName(verzeichnis, out _),
            };
            // These steps are called without arguments and their return values are ignored. Only
            // an exception, rethrown unwrapped by Schritt, stops the loading.
            foreach (var schritt in new[] { "LoadZertifikatsInfos", "LoadSicherheitsfragen", "LoadDefaults", "LoadWeitereKonfigurationen", "Nacharbeiten" })
                Schritt(zertifikat, schritt);
            konfiguration.Zertifikate.ZertifikatsListe.Add(zertifikat);
            // AnzahlZertifikate is incremented by hand next to the Add, keeping the count equal to
            // the list length.
            konfiguration.Zertifikate.AnzahlZertifikate++;
        }
    }

    /// <summary>Ruft die private Methode name auf; eine Ausnahme darin wird unverpackt weitergegeben.</summary>
    private static object? Schritt(object ziel, string name, params object?[] argumente)
    {
        try
        {
            // Only non-public instance methods are searched. For an unknown name, GetMethod
            // returns null and the null-forgiving call then throws a NullReferenceException.
            return ziel.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(ziel, argumente);
        }
        catch (TargetInvocationException ex)
        {
            // ExceptionDispatchInfo rethrows the inner exception with its original stack trace, so
            // assertions report the real cause instead of TargetInvocationException. The plain
            // throw after it is never reached at run time but lets the method end without a
            // return.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
            throw;
        }
    }

    /// <summary>Zertifikat ZERT1 für <see cref="Bn"/>, gültig bis gueltigBis, fertig konfiguriert, aktiv und Standard.</summary>
    public void Zertifikat(DateTime gueltigBis)
    {
        var zert1 = System.IO.Path.Combine(Path, "ZERT1");
        Zertifikat(zert1, Bn, gueltigBis);
        // Zert.ini receives a VERSAND and a TCANTRAG section; PWD holds the password in the form
        // VerschlWort encrypts it, not as plain text.
        File.WriteAllText(System.IO.Path.Combine(zert1, "Zert.ini"), "[VERSAND]\r\nART=4\r\nSMTPLOGONTYPE=None\r\nEXTRAKONTAKT=max@127.0.0.1\r\n" +
            $"[TCANTRAG]\r\nENCART=PKCS\r\nBN={Bn}\r\nFIRMA=Muster GmbH\r\nAPEMAIL=max@127.0.0.1\r\nPWD={new VerschlWort { Unverschluesselt = "geheim1" }.Verschluesselt}\r\n");
        // This overwrites the constructor's empty Zertifikat.ini and names ZERT1 as both selected
        // and standard.
        Datei("Zertifikat.ini", "[ZERTIFIKAT]\r\nZERT1=Muster GmbH\r\nSELECTED=ZERT1\r\nSTANDARD=ZERT1\r\n");
    }

    /// <summary>Antrag mit 047 stellen, von der Test-CA beantworten lassen und die Antwort einlesen.</summary>
    public static X509Certificate Zertifikat(string verzeichnis, string id, DateTime? gueltigBis = null)
    {
        Directory.CreateDirectory(verzeichnis);
        var encryption = new Encryption();
        // The key size is 2048, and the request returned in antrag is handed on to be answered.
        Assert.True(encryption.CreateCertRequest(verzeichnis, id, "Muster GmbH", "Max Mustermann", Kennwort, out var err, out var antrag, 2048), err);
        var p7c = System.IO.Path.Combine(verzeichnis, id + ".p7c");
        // SchreibeAntwort writes the answer to the .p7c file and returns the certificate; a null
        // gueltigBis is passed through unchanged.
        var zertifikat = ZertifizierungTests.SchreibeAntwort(antrag.CertRequest, p7c, gueltigBis);
        // The reply is imported from the .p7c with the same Kennwort used to create the request.
        Assert.True(encryption.ImportCertificateReply(verzeichnis, id, null, p7c, Kennwort, out err), err);
        return zertifikat;
    }

    public void Dispose()
    {
        // The provider is disposed before the directory it was configured with.
        Dienste.Dispose();
        verzeichnis.Dispose();
    }
}
