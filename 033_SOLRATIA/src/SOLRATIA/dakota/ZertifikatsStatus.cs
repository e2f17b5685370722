/*
 * Reads the configured active certificate's status and turns it into a numeric process exit code.
 * The public exit-code method picks a base code from that status and passes it to
 * PruefeRegistrierStatus. That method checks license registration. For a normal certificate it
 * also adds hint codes for updates, backups and expiring certificates, and may query the
 * master-data server. All methods read the shared configuration in FunktionenCore;
 * ZertifikatInDerWarnzeit instead changes Environment.ExitCode directly and logs warnings.
 */
using Solratia.dakota.Crypt;
using Solratia.dakota.Konfiguration;
using Solratia.StammdatenServer;
using NLog;
using System;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
	public class ZertifikatsStatus
	{
		/// <summary>
		/// ermittelt den aktuellen Zertifikatsstatus der Konfiguration
		/// </summary>
		/// <returns>der aktuelle Zertifikatsstatus</returns>
		public CertificateStatus ZertifikatsStatusDerKonfiguration()
		{
			// An empty list or no active certificate counts as unreadable; otherwise the active
			// certificate's request status is returned unchanged.
			if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
			{ return CertificateStatus.Nichtlesbar; }

			if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
			{ return CertificateStatus.Nichtlesbar; }

			return FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus;
		}

		/// <summary>
		/// ermittelt den ExitCode zum aktuellen Zertifikatsstatus der Konfiguration
		/// </summary>
		/// <returns>ExitCode zum aktuelle Zertifikatsstatus</returns>
		public int ExitCodeZumZertifikatsStatusDerKonfiguration()
		{
			// Missing certificates map to base code 10 with status Unbenutzt, which the
			// registration check handles like the other non-normal statuses.
			if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
			{ return PruefeRegistrierStatus(10, CertificateStatus.Unbenutzt); }

			if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
			{ return PruefeRegistrierStatus(10, CertificateStatus.Unbenutzt); }

			// Base codes are 0 for Normal, 9 for Expiring, and 10 for the unreadable, expired,
			// unchecked and revoked statuses and any other value; the registration check may still
			// replace them.
			switch (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus)
			{
				case CertificateStatus.Normal:
					return PruefeRegistrierStatus(0, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);

				case CertificateStatus.Nichtlesbar:
				case CertificateStatus.Expired:
				case CertificateStatus.Unchecked:
				case CertificateStatus.Revoked:
					return PruefeRegistrierStatus(10, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);

				case CertificateStatus.Expiring:
					return PruefeRegistrierStatus(9, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);

				default:
					return PruefeRegistrierStatus(10, CertificateStatus.Unbenutzt);
			}
		}

		/// <summary>
		/// Prüft die Registrierung der Aktuellen Lizenz und bewertet das CertificateStatus Ergebnis
		/// </summary>
		/// <param name="exitCode">Rückgabeexitcode, wenn keine weitere Prüfung greift</param>
		/// <param name="certificateStatus">Status des Zertifikats</param>
		/// <returns>ExitCode zum aktuelle Zertifikatsstatus</returns>
		private static int PruefeRegistrierStatus(int exitCode, CertificateStatus certificateStatus)
		{
			// When registration is required, a missing registration file decides the result alone
			// (code 30), before the certificate status is looked at.
			string filePath = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
			int exitCode2 = exitCode;

			RegisterRequest registerRequest;

			if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
			{
				if (!File.Exists(filePath))
				{
					// Wenn es die Datei nicht gibt - ist die Lizenz noch nicht registriert
					FunktionenCore.ProgrammLogger.Info("Die Lizenz ist nicht registriert.");
					return 30;
				}

				// The error text from decryption is not checked here.
				new VerEntSchluesseln().Entschluesseln(filePath, typeof(RegisterRequest), out object entschluesselt, out string err);
				registerRequest = (RegisterRequest)entschluesselt;
			}
			else
			{
				// Without required registration a request dated now is built, so the RegistriertAm
				// null checks below cannot yield 21 in that mode.
				registerRequest = new RegisterRequest
				{
					RegistriertAm = DateTime.Now,
					LizenzPruefung = LicenceValidationResult.Ok
				};
			}

			switch (certificateStatus)
			{
				case CertificateStatus.Unbenutzt:
				case CertificateStatus.Nichtlesbar:
				case CertificateStatus.Expired:
				case CertificateStatus.Expiring:
				case CertificateStatus.Unchecked:
				case CertificateStatus.Revoked:
					// For non-normal statuses an unregistered request gives 21; otherwise the
					// caller's base code is returned, e.g. 9 for Expiring.
					if (registerRequest.RegistriertAm == null)
					{
						return 21;
					}

					// die Lizenz ist registriert
					return exitCode2;
				case CertificateStatus.Normal:
					// A normal certificate ignores the passed base code and builds the result from
					// separate summands.
					exitCode2 = 0;

					// Paketupdates prüfen
					StammdatenUpdate stammdatenUpdate = new StammdatenUpdate();
					int exitCodeForUpdate = stammdatenUpdate.InformAboutUpdate() ? 100 : 0;

					// Backup prüfen
					Sicherung sicherung = new Sicherung();
					int exitCodeForBackup = sicherung.MussHinweisAufDatenSicherungAngezeigtWerden() ? 200 : 0;

					// 90 is added when any certificate in the list, not just the active one, is
					// expiring, and it then drops the update summand of 100.
					int exitCodeAdnUpdate = FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any(zertifikat => zertifikat.Antrag.CertificateStatus == CertificateStatus.Expiring) ? 90 : 0;

					if (exitCodeAdnUpdate > 0)
					{
						// vordranging im Meldungsmodus
						exitCodeForUpdate = 0;
					}

					// ist ein Zertifkat in der Warnzeit ?
					if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis is DateTime gueltigBis)
					{
						// A past end date returns 10 (or 21 if unregistered) at once, discarding
						// all summands; a date within the configured warning days sets the base
						// summand to 1. Without an end date this check is skipped.
						TimeSpan delta = gueltigBis - DateTime.Now;
						if (delta.TotalDays < 0)
						{
							// abgelaufen
							return registerRequest.RegistriertAm == null ? 21 : 10;
						}
						else if (delta.TotalDays <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
						{
							//Info über das  bald ablaufende Zertifikat
							exitCode2 = 1;
						}
					}

					StammdatenServerResponse response;

					// Anfrage an StammdatenServer stellen
					if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
					{
						StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung
						{
							ServerAnbindungIstNotwendig = true
						};
						// On a failed server request the error is logged. If the connection state
						// forbids asking again, the result is 40, 41 or 50; otherwise it is 6,
						// which is also written to Environment.ExitCode.
						if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, filePath, out response, out bool darfNichtNachMeldungFragen, out string err))
						{
							if (!string.IsNullOrWhiteSpace(err))
							{
								FunktionenCore.ProgrammLogger.Warn(err);
							}
							// darf nach Verbindungsfehler wiederholt werden ?
							if (darfNichtNachMeldungFragen)
							{
								return GetExitcodeServerNichtErreichbar(stammdatenServerAnbindung);
							}
							System.Environment.ExitCode = 6;
							return System.Environment.ExitCode;
						}

						// A successful request can still end in the connection-state codes when
						// this flag is set.
						if (darfNichtNachMeldungFragen)
						{
							return GetExitcodeServerNichtErreichbar(stammdatenServerAnbindung);
						}
						// Example: warning period 1 + backup hint 200 + expiring certificate 90,
						// with the update hint dropped, gives 291.
						return exitCode2 + exitCodeForBackup + exitCodeForUpdate + exitCodeAdnUpdate;
					}

					// keine Registrierung erforderlich
					response = new StammdatenServerResponse
					{
						LizenzPruefung = LicenceValidationResult.Ok
					};

					if (response.LizenzPruefung == LicenceValidationResult.Ok || response.LizenzPruefung == LicenceValidationResult.Offline)
					{
						return exitCode2 + exitCodeForBackup + exitCodeForUpdate + exitCodeAdnUpdate;
					}
					else
					{
						return 30;
					}

				default:
					if (registerRequest.RegistriertAm == null)
					{
						return 21;
					}

					// die Lizenz ist registriert
					return exitCode2;
			}
		}

		/// <summary>
		/// An exceeded connection deadline gives 50; otherwise an earlier impossible connection or
		/// a failed attempt today gives 41; else 40.
		/// </summary>
		private static int GetExitcodeServerNichtErreichbar(StammdatenServerAnbindung stammdatenServerAnbindung) => 
			stammdatenServerAnbindung.VerbindungsfristUeberschritten
				? 50
				: stammdatenServerAnbindung.VerbindungVorherNichtMoeglich || stammdatenServerAnbindung.LetzterFehlVersuchHeute
				? 41
				: 40;

		/// <summary>
		/// prüft ob das aktive Zertifikat bald zu Ende läuft
		/// </summary>
		public static void ZertifikatInDerWarnzeit()
		{
			// Acts only when the certificates, the active certificate, its request and an end date
			// all exist; otherwise the exit code stays untouched.
			if ((FunktionenCore.KonfigurationGesamt.Zertifikate != null) && (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null) && (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag != null) && (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis is DateTime gueltigBis))
			{
				TimeSpan delta = gueltigBis - DateTime.Now;
				// An expired certificate sets the exit code to 10 only in execute mode; outside
				// it, the negative day count goes on to the next test.
				if ((delta.TotalDays < 0) && FunktionenCore.ProgrammArgumente.ExecuteModus)
				{
					System.Environment.ExitCode = 10;
					FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "das Zertifikat von {0} unter \"{1}\" ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, gueltigBis));
				}
				else if (delta.TotalDays <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
				{
					// The exit code is incremented rather than set, e.g. 0 becomes 1, so it
					// combines with codes set earlier.
					System.Environment.ExitCode++;
					FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "das Zertifikat von {0} unter \"{1}\" läuft am {2:dd.MM.yyyy HH:mm:ss} ab", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, gueltigBis));
				}
			}
		}
	}
}
