/*
 * Assembles a KonfigurationGesamt from the system directory. It first decrypts the license number
 * from mf.dat, then reads the general parameters, and then reads each further section in a fixed
 * order, each as its own object built from the same Konfiguration. Each section reader reports a
 * bool plus an error text. GetConfiguration stops at the first failure and turns any exception
 * into a German error text that carries the exception's ToString output. Later sections rely on
 * the general parameters being read first for directories and options, and the Konfiguration's
 * AlleKonfigurationsdatenLesen flag decides whether most sections are read or only created.
 */
using System;
using System.IO;
using System.Linq;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Variante;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Konfiguration
{
	/// <summary>
	/// Base for the configuration loaders; the constructor is protected, so only derived types
	/// create it, and they set DakotaVariante, which selects the ArztGeraet directory setup and the
	/// euBP section.
	/// </summary>
	public class KonfigurationCore
	{
		/// <summary>
		/// All four dependencies are required and null throws ArgumentNullException; the logger is
		/// resolved from the provider, so a provider without ILogger&lt;KonfigurationCore&gt;
		/// registered makes GetRequiredService throw.
		/// </summary>
		protected KonfigurationCore(
			IServiceProvider serviceProvider,
			IGetSystemVerzeichnis getSystemVerzeichnis,
			ICryptService cryptService,
			CryptHelper cryptHelper)
		{
			ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
			GetSystemVerzeichnis = getSystemVerzeichnis ?? throw new ArgumentNullException(nameof(getSystemVerzeichnis));
			CryptService = cryptService ?? throw new ArgumentNullException(nameof(cryptService));
			CryptHelper = cryptHelper ?? throw new ArgumentNullException(nameof(cryptHelper));
			Logger = serviceProvider.GetRequiredService<ILogger<KonfigurationCore>>();
			AlleKonfigurationsdatenLesen = true;
			// Generell wird beim Lesen die Existenz der definierten Verzeichnisse geprüft
			VerzeichnisseBeimLesenPruefen = true;
		}

		public bool AlleKonfigurationsdatenLesen { private get ; set ; }
		public DakotaVariante DakotaVariante { get; protected set; }
		public bool IstDakotaInstalliert { get; private set; }

		public string SystemVerzeichnis
		{
			get
			{
				// Every read queries the path again and, as a side effect, refreshes
				// IstDakotaInstalliert, where a null or blank path marks the installation as
				// missing; GetConfiguration reads this for each section file, so the flag reflects
				// the last access.
				IstDakotaInstalliert = !string.IsNullOrWhiteSpace(GetSystemVerzeichnis.Path);
				return GetSystemVerzeichnis.Path;
			}
		}

		/// <summary>
		/// Copied into Allgemein at the start of GetConfiguration, before its file is read.
		/// </summary>
		public bool VerzeichnisseBeimLesenPruefen { private get; set; }

		private CryptHelper CryptHelper { get; }
		private ICryptService CryptService { get; }
		private IGetSystemVerzeichnis GetSystemVerzeichnis { get; }
		private ILogger<KonfigurationCore> Logger { get; }
		private IServiceProvider ServiceProvider { get; }

		/// <summary>
		/// Returns false with err set at the first failing section; konfigurationGesamt is assigned
		/// even then and holds the sections read up to that point, and from application only
		/// Product and Manufacturer are used.
		/// </summary>
		public bool GetConfiguration(Konfiguration konfiguration, DakotaApplication application, out KonfigurationGesamt konfigurationGesamt, out string err)
		{
			konfigurationGesamt = new KonfigurationGesamt
			{
				Allgemein = new Allgemein(ServiceProvider.GetRequiredService<ILogger<Allgemein>>(), konfiguration),
			};

			konfigurationGesamt.Allgemein.VerzeichnisseBeimLesenPruefen = VerzeichnisseBeimLesenPruefen;

			bool ret;

			#region Entschlüsselung Lizenznummer

			try
			{
				// The license key is read first because IstEntwicklerVersion is derived from it; a
				// non-empty err from the reader counts as failure whatever value was returned, and
				// the reader's second out value is discarded.
				var mfDatFileName = Path.Combine(SystemVerzeichnis, "mf.dat");
				konfigurationGesamt.Lizenznummer = CryptHelper.LeseLizenzSchluessel(mfDatFileName, out var _, out err);

				if (!err.IsEmpty())
				{
					err = "Die Lizenznummer kann nicht ermittelt werden! " + err;
					return false;
				}
			}
			catch (Exception ex)
			{
				err = $"Die Lizenznummer kann nicht ermittelt werden! {ex}";
				return false;
			}

			// Compared case-insensitively against one fixed license number.
			konfigurationGesamt.IstEntwicklerVersion = string.Equals(konfigurationGesamt.Lizenznummer, "00004711", StringComparison.OrdinalIgnoreCase);

			#endregion

			#region allgemeine Parameter

			try
			{
				// Allgemein has to be read before the later steps, because the Annahmestelle
				// folders, Extra and Zertifikate take their directories and options from it.
				ret = konfigurationGesamt.Allgemein.GetConfiguration(Path.Combine(SystemVerzeichnis, "Konfig.???"), out err);
			}
			catch (Exception ex)
			{
				err = $"Die allgemeinen Parameter können nicht gelesen werden! {ex}";
				return false;
			}

			if (!ret)
			{
				return false;
			}

			#endregion

			#region Annahmestellen

			// Always created so the result carries the object, but filled from storage only when
			// the Konfiguration's flag is set; the same pattern holds for DefaultWerte, Email,
			// Provider, SperrListe, Verfahren, VerfahrenEncoding and DavEncoding.
			konfigurationGesamt.Annahmestellen = new Annahmestellen(ServiceProvider.GetRequiredService<ILogger<Annahmestellen>>(), konfiguration, CryptHelper);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err);
				}
				catch (Exception ex)
				{
					err = $"Die Annahmestellen können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			if (DakotaVariante == DakotaVariante.ArztGeraet)
			{
				// For ArztGeraet, a subfolder named after the first eight characters of each
				// non-blank Id is created under both Daten and Versand, e.g. Id "12345678AB" gives
				// Daten\12345678; failures are only logged as warnings, while an Id shorter than
				// eight characters makes Substring throw out of GetConfiguration.
				foreach (var annahmestelle in konfigurationGesamt.Annahmestellen.AnnahmestellenListe.Where(annahmestelle => !string.IsNullOrWhiteSpace(annahmestelle.Id)))
				{
					if (!Helper.Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Daten, annahmestelle.Id.Substring(0, 8)), out var error))
					{
						Logger.LogWarning("{Meldung}", error);
					}

					if (!Helper.Helper.CreateDirectory(Path.Combine(konfigurationGesamt.Allgemein.Verzeichnis.Versand, annahmestelle.Id.Substring(0, 8)), out error))
					{
						Logger.LogWarning("{Meldung}", error);
					}
				}
			}

			#endregion

			#region Dakota Application

			// Only Product and Manufacturer are copied into a new instance, so the result does not
			// share the caller's object.
			konfigurationGesamt.DakotaApplication = new DakotaApplication
			{
				Product = application.Product,
				Manufacturer = application.Manufacturer,
			};

			#endregion

			#region Default-Werte

			konfigurationGesamt.DefaultWerte = new DefaultWerte(konfiguration, CryptHelper);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.DefaultWerte.GetConfiguration(Path.Combine(SystemVerzeichnis, "Default.???"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Standardwerte können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Email

			konfigurationGesamt.Email = new Email(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.Email.GetConfiguration(string.Empty, out err);
				}
				catch (Exception ex)
				{
					err = $"Die nicht unterstützten E-Mail-Programme können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region eXTra

			// Extra, Synchron, DsrvExtraSetting and OstcKonfiguration are only created when the
			// flag is set; otherwise these properties are not assigned here.
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				// Extra receives the KV264 option from the Allgemein parameters read above.
				konfigurationGesamt.Extra = new Extra(konfiguration, konfigurationGesamt.Allgemein.Optionen.IsKV264Enabled);
				try
				{
					ret = konfigurationGesamt.Extra.GetConfiguration(Path.Combine(SystemVerzeichnis, "eXTra.???"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die eXTra-Parameter können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Synchron

			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				konfigurationGesamt.Synchron = new Synchron(konfiguration);
				try
				{
					ret = konfigurationGesamt.Synchron.GetSynchron(Path.Combine(SystemVerzeichnis, "Synchron.xml"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Synchron-Parameter können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region KomServer

			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				konfigurationGesamt.DsrvExtraSetting = new DsrvExtraSetting(konfiguration);
				try
				{
					ret = konfigurationGesamt.DsrvExtraSetting.GetConfiguration(Path.Combine(SystemVerzeichnis, "DSRVExtra.xml"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Einstellung für den DSRV-Kommunikationsserver können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region OSTC

			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				konfigurationGesamt.OstcKonfiguration = new OstcKonfiguration(konfiguration);
				try
				{
					ret = konfigurationGesamt.OstcKonfiguration.GetOstc(string.Empty, out err);
				}
				catch (Exception ex)
				{
					err = $"Die OSTC-Parameter können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Provider

			konfigurationGesamt.Provider = new Provider(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.Provider.GetProvider(string.Empty, out err);
				}
				catch (Exception ex)
				{
					err = $"Die Provider-Voreinstellungen können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Sperrliste

			konfigurationGesamt.SperrListe = new SperrListe(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.SperrListe.GetSperrliste(out err);
				}
				catch (Exception ex)
				{
					err = $"Die Sperrliste kann nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Verfahren

			konfigurationGesamt.Verfahren = new Verfahren(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.Verfahren.GetConfiguration(Path.Combine(SystemVerzeichnis, "Verfahren.???"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Verfahren können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Verfahren-Encoding

			konfigurationGesamt.VerfahrenEncoding = new VerfahrenEncoding(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.VerfahrenEncoding.GetConfiguration(Path.Combine(SystemVerzeichnis, "VerfahrenEncoding.???"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Verfahren-Encodings können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region DAV-Encoding

			konfigurationGesamt.DavEncoding = new DavEncoding(konfiguration);
			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					ret = konfigurationGesamt.DavEncoding.GetConfiguration(Path.Combine(SystemVerzeichnis, "DavEncoding.???"), out err);
				}
				catch (Exception ex)
				{
					err = $"Die Datenannahmestellen-Encodings können nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Vorbelegung Auftragssatz

			if (konfiguration.AlleKonfigurationsdatenLesen)
			{
				try
				{
					var vorbelegungAuftragssatzFileName = Path.Combine(SystemVerzeichnis, "Auf.???");
					// The name is passed by ref and may be replaced, and the possibly changed name
					// is what gets read; the file is optional, and when it is absent ret still
					// holds true from the DavEncoding step, so the check below passes.
					konfigurationGesamt.VorbelegungAuftragssatzVorhanden = konfiguration.KonfigurationsdateiExistiert(ref vorbelegungAuftragssatzFileName, Konfiguration.AccessType.Lesen);
					if (konfigurationGesamt.VorbelegungAuftragssatzVorhanden)
					{
						konfigurationGesamt.VorbelegungAuftragssatz = new VorbelegungAuftragssatz(konfiguration);
						ret = konfigurationGesamt.VorbelegungAuftragssatz.GetConfiguration(vorbelegungAuftragssatzFileName, out err);
					}
				}
				catch (Exception ex)
				{
					err = $"Die Vorbelgung für die Auftragssatzdatei kann nicht gelesen werden! {ex}";
					return false;
				}

				if (!ret)
				{
					return false;
				}
			}

			#endregion

			#region Zertifikate

			konfigurationGesamt.Zertifikate = new Zertifikate(ServiceProvider, konfiguration, CryptService, CryptHelper);
			try
			{
				// The protocol directory must be set before GetAlleZertifikate; Zertifikate,
				// KuServer, Lizenz and UpdateServer are read whatever the flag says.
				konfigurationGesamt.Zertifikate.ProtokollVerzeichnis = konfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
				ret = konfigurationGesamt.Zertifikate.GetAlleZertifikate(out err);
			}
			catch (Exception ex)
			{
				err = $"Die Zertifikate können nicht gelesen werden! {ex}";
				return false;
			}

			if (!ret)
			{
				return false;
			}

			#endregion

			#region KuServer

			konfigurationGesamt.KuServer = new KuServer(konfiguration);
			try
			{
				ret = konfigurationGesamt.KuServer.GetConfiguration(string.Empty, out err);
			}
			catch (Exception ex)
			{
				err = $"Die Kundenserverdaten können nicht gelesen werden! {ex}";
				return false;
			}

			if (!ret)
			{
				return false;
			}

			#endregion

			#region Lizenz

			konfigurationGesamt.Lizenz = new Lizenz(konfiguration);
			try
			{
				ret = konfigurationGesamt.Lizenz.GetLizenz(string.Empty, out err);
			}
			catch (Exception ex)
			{
				err = $"Die Lizenzdaten können nicht gelesen werden! {ex}";
				return false;
			}

			if (!ret)
			{
				return false;
			}

			#endregion

			#region UpdateServer

			konfigurationGesamt.UpdateServer = new UpdateServer(konfiguration);
			try
			{
				ret = konfigurationGesamt.UpdateServer.GetUpdateServer(string.Empty, out err);
			}
			catch (Exception ex)
			{
				err = $"Die Zusatzeinstellungen für den Stammdatenserver können nicht gelesen werden! {ex}";
				return false;
			}

			if (!ret)
			{
				return false;
			}

			#endregion

			#region euBP

			// euBP settings exist only for the Arzt variant; for every other variant euBPSetting
			// is not assigned here.
			if (DakotaVariante == DakotaVariante.Arzt)
			{
				konfigurationGesamt.euBPSetting = new EubpSetting(konfiguration);

				if (konfiguration.AlleKonfigurationsdatenLesen)
				{
					try
					{
						ret = konfigurationGesamt.euBPSetting.GetConfiguration(Path.Combine(SystemVerzeichnis, "euBPSetting.???"), out err);
					}
					catch (Exception ex)
					{
						err = $"Die euBP-Einstellungen können nicht gelesen werden! {ex}";
						return false;
					}

					if (!ret)
					{
						return false;
					}
				}
			}

			#endregion

			// Reached only after every active section reported success.
			return true;
		}
	}
}
