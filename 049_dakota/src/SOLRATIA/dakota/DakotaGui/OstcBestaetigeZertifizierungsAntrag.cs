/*
 * Confirms a pending certification request with the trust center through OSTC. SendeRequest stamps
 * the confirmation time and builds order and transport data from the active certificate's request
 * and from the global configuration. It then writes the request XML with its own Ostc instance and
 * shows a modal OstcVersandForm, which transmits the request and reports the outcome. Every path
 * that returns false resets the confirmation time to null. Once the request file has been written,
 * request and response files are either deleted or, in OSTC debug mode, copied to the protocol
 * directory.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.SolratiaFunctions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
	public class OstcBestaetigeZertifizierungsAntrag
	{
		private CryptServices.CryptServices CryptServices { get; }
		private FormularHelper FormularHelper { get; }
		private Helper.Helper Helper { get; }
		private ILogger<OstcBestaetigeZertifizierungsAntrag> Logger { get; }
		private IMessageBoxService MessageBoxService { get; }
		/// <summary>
		/// This injected instance is handed to the send form, while SendeRequest creates a separate
		/// Ostc for writing the request file.
		/// </summary>
		private Ostc.Ostc Ostc { get; }
		private IServiceProvider ServiceProvider { get; }

		#region Konstruktoren

		/// <summary>
		/// Konstruktor
		/// </summary>
		public OstcBestaetigeZertifizierungsAntrag(IServiceProvider serviceProvider, Helper.Helper helper)
		{
			ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
			ArgumentNullException.ThrowIfNull(helper, nameof(helper));

			ServiceProvider = serviceProvider;
			Helper = helper;
			Logger = ServiceProvider.GetRequiredService<ILogger<OstcBestaetigeZertifizierungsAntrag>>();
			MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
			FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
			CryptServices = ServiceProvider.GetRequiredService<CryptServices.CryptServices>();
			Ostc = ServiceProvider.GetRequiredService<Ostc.Ostc>();
		}

		#endregion

		/// <summary>
		/// Called after a failed request build and after the send dialog closes. In debug mode the
		/// files are copied and left in place instead of deleted.
		/// </summary>
		public void LoescheRequestUndResponseDatei(string requestDatei, string responseDatei)
		{
			if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.OstcDebug)
			{
				KopiereWennVorhanden(requestDatei);
				KopiereWennVorhanden(responseDatei);
			}
			else
			{
				Helper.FileDelete(requestDatei);
				Helper.FileDelete(responseDatei);
			}
		}

		public bool SendeRequest(IWin32Window owner, Zertifikat aktivesZertifikat, out string err)
		{
			// Set first, so only a successful transmission keeps this timestamp.
			aktivesZertifikat.Antrag.AntragBestaetigtAm = DateTime.Now;

			var ostc = new Ostc.Ostc(ServiceProvider.GetRequiredService<ILogger<Ostc.Ostc>>(), Helper, CryptServices, ServiceProvider.GetRequiredService<IOstcConfigProvider>());

			// A null order number becomes "" and a null reporting-office flag becomes false.
			var auftragsDaten = new AuftragsDaten
			{
				Auftragsnummer = aktivesZertifikat.Antrag.AuftragsNummer ?? "",
				Id = aktivesZertifikat.Antrag.Id,
				Hashcode = aktivesZertifikat.Antrag.HashCode,
				HasMeldestellenStatus = aktivesZertifikat.Antrag.HasMeldestellenStatus ?? false
			};

			var transportDaten = new TransportDaten
			{
				Sender = new Sender
				{
					Id = aktivesZertifikat.Antrag.Id,
					Name = aktivesZertifikat.Antrag.Institution
				},
				Receiver = new Receiver
				{
					Id = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId
				},
				Application = new Ostc.Extra.Application
				{
					Product = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
					Manufacturer = FunktionenCore.FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
					RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId
				}
			};
			string requestDatei;
			string responseDatei;
			// Building the paths can throw, for example from the directory or the date formatting.
			// No file has been written at that point, so this path does not clean up.
			try
			{
				// Request and response names share the request id and the UTC request date, e.g.
				// OstcBestaetigenRequest_<Id>_<date>.xml and
				// OstcBestaetigenResponse_<Id>_<date>.xml.
				requestDatei = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, $"OstcBestaetigenRequest_{aktivesZertifikat.Antrag.Id}_{aktivesZertifikat.Antrag.AntragGestelltAm.GetUtcDateForFileName()}.xml");
				responseDatei = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, $"OstcBestaetigenResponse_{aktivesZertifikat.Antrag.Id}_{aktivesZertifikat.Antrag.AntragGestelltAm.GetUtcDateForFileName()}.xml");
			}
			catch (Exception ex)
			{
				Logger.LogWarning(ex, "Die Zertifizierungsanfrage kann nicht bestätigt werden");
				err = $"Die Zertifizierungsanfrage kann nicht bestätigt werden! {ex.Message}";
				aktivesZertifikat.Antrag.AntragBestaetigtAm = null;
				return false;
			}

			Procedure procedure;
			// The AG variant uses the employer procedure; the LE variant the service-provider procedure.
			if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
			{
				procedure = Procedure.Arbeitgeberverfahren;
			}
			else
			{
				procedure = Procedure.Leistungserbringerverfahren;
			}

			// The procedure depends on the variant. On failure the message from AuftragErzeugen is
			// prefixed, and both files are cleaned up before returning.
			if (!ostc.AuftragErzeugen(requestDatei, procedure, auftragsDaten, transportDaten, out err))
			{
				err = $"Die Zertifizierungsanfrage kann nicht bestätigt werden! {err}";
				Logger.LogWarning("{Warning}", err);
				aktivesZertifikat.Antrag.AntragBestaetigtAm = null;
				LoescheRequestUndResponseDatei(requestDatei, responseDatei);
				return false;
			}

			var formular = new OstcVersandForm(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, MessageBoxService, FormularHelper, Ostc)
			{
				Text = "Zertifizierungsanfrage bestätigen",
				OstcFunction = OstcFunction.AntragBestaetigen,
				Url = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragBestaetigen,
				Port = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortAntragBestaetigen,
				Ssl = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslAntragBestaetigen,
				RegistrationId = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
				Benutzername = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
				Kennwort = FunktionenCore.FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
				RequestDatei = requestDatei,
				ResponseDatei = responseDatei
			};
			try
			{
				// ShowDialog blocks until the form closes. The files are removed whatever the
				// outcome, before the result is checked.
				formular.ShowDialog(owner);
				LoescheRequestUndResponseDatei(requestDatei, responseDatei);
				if (!formular.UebertragungErfolgreich)
				{
					// The form's error text is both logged and returned to the caller.
					err = formular.FehlerMeldung;
					Logger.LogWarning("{Warning}", formular.FehlerMeldung);
					aktivesZertifikat.Antrag.AntragBestaetigtAm = null;
					return false;
				}
				return true;
			}
			finally
			{
				// Disposes the form even when the dialog or the cleanup throws.
				formular.Dispose();
			}
		}

		private void KopiereWennVorhanden(string datei)
		{
			// A null or blank path is skipped silently.
			if (string.IsNullOrWhiteSpace(datei))
			{
				return;
			}
			try
			{
				// Keeps the file name and overwrites an existing copy in the protocol directory.
				// Any copy error is swallowed, so debug logging can never fail the send.
				var zieldatei = Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, Path.GetFileName(datei));
				File.Copy(datei, zieldatei, true);
			}
			catch
			{
			}
		}
	}
}
