/*
 * Gathers the program's configuration sections into one object and builds each section in the
 * constructor from the shared system-directory source and helper. Loggers and the crypt service
 * come from the service provider, so those registrations must exist before construction. A single
 * DefaultWerte instance is created first and handed to both the user-data section and the
 * certificate section. All properties can be replaced afterwards, except Kennungen, which only
 * this assembly can reassign. The pre-assignment record starts out absent.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace SOLRATIA.dakota.Konfiguration;
#pragma warning disable S101 // Klassennamen sollten PascalCase verwenden
#pragma warning disable CA1000 // Do not declare static members on generic types

public class KonfigurationGesamt
{
	#region Public Constructors

	public KonfigurationGesamt(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
	{
        // Fails fast with ArgumentNullException before any section is built, so a null argument
        // never leaves a partly filled object.
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(getSystemVerzeichnis);
        ArgumentNullException.ThrowIfNull(helper);

        // GetRequiredService throws InvalidOperationException if no logger of this type is
        // registered, which aborts construction.
        Allgemein = new Allgemein(serviceProvider.GetRequiredService<ILogger<Allgemein>>(), getSystemVerzeichnis, helper);
		Annahmestellen = new(serviceProvider.GetRequiredService<ILogger<SOLRATIA.dakota.Stammdaten.Annahmestellen>>(), getSystemVerzeichnis, helper);
		// Must run before AnwenderDaten and Zertifikate are built, because both receive this
		// instance; moving it later would pass them null.
		DefaultWerte = new DefaultWerte(getSystemVerzeichnis, helper);
		// Each GetRequiredService call for CryptServices returns an instance according to its
		// registered lifetime, so this section and Zertifikate may or may not share one.
		AnwenderDaten = new(serviceProvider, getSystemVerzeichnis, helper, serviceProvider.GetRequiredService<CryptServices.CryptServices>(), DefaultWerte);
		DakotaApplication = new();
		DavEncoding = new(getSystemVerzeichnis, helper);
		DsrvExtraSetting = new(getSystemVerzeichnis, helper);
		Email = new(getSystemVerzeichnis, helper);
		EuBPSetting = new(getSystemVerzeichnis, helper);
		Extra = new(getSystemVerzeichnis, helper, false);
		Kennungen = new(getSystemVerzeichnis, helper);
		KuServer = new(getSystemVerzeichnis, helper);
		Lizenz = new(getSystemVerzeichnis, helper);
		// Starts as an empty string; this constructor does not derive it from Lizenz.
		Lizenznummer = string.Empty;
		Provider = new(getSystemVerzeichnis, helper);
		OstcKonfiguration = new(getSystemVerzeichnis, helper);
		SperrListe = new(getSystemVerzeichnis, helper);
		Synchron = new(getSystemVerzeichnis, helper);
		UpdateServer = new(getSystemVerzeichnis, helper);
		Verfahren = new(getSystemVerzeichnis, helper);
		VerfahrenEncoding = new(getSystemVerzeichnis, helper);
		Zertifikate = new(serviceProvider, getSystemVerzeichnis, helper, serviceProvider.GetRequiredService<CryptServices.CryptServices>(), DefaultWerte);
		// Starts null while VorbelegungAuftragssatzVorhanden stays false; they are separate
		// properties, and nothing here keeps them in step.
		VorbelegungAuftragssatz = null;
	}
	#endregion
    #region Public Properties

    public Allgemein Allgemein { get; set; }

    public Annahmestellen Annahmestellen { get; set; }

    public AnwenderDat AnwenderDaten { get; set; }

    public DakotaApplication DakotaApplication { get; set; }

    public DavEncoding DavEncoding { get; set; }

    public DefaultWerte DefaultWerte { get; set; }

    public DsrvExtraSetting DsrvExtraSetting { get; set; }

    public Email Email { get; set; }

    public EubpSetting EuBPSetting { get; set; }

    public Extra Extra { get; set; }

    /// <summary>
    /// The constructor does not set it, so it is false until assigned.
    /// </summary>
    public bool IstEntwicklerVersion { get; set; }

    /// <summary>
    /// Other assemblies can read this section, but only code in this assembly can replace it.
    /// </summary>
    public Kennungen Kennungen { get; internal set; }

    public KuServer KuServer { get; set; }

    public Lizenz Lizenz { get; set; }

    public string Lizenznummer { get; set; }

    public OstcKonfiguration OstcKonfiguration { get; set; }

    public Provider Provider { get; set; }

    public SperrListe SperrListe { get; set; }

    public Synchron Synchron { get; set; }

    public UpdateServer UpdateServer { get; set; }

    public Verfahren Verfahren { get; set; }

    public VerfahrenEncoding VerfahrenEncoding { get; set; }

    public VorbelegungAuftragssatz? VorbelegungAuftragssatz { get; set; }

    public bool VorbelegungAuftragssatzVorhanden { get; set; }

    public Zertifikate Zertifikate { get; set; }
    #endregion
}
