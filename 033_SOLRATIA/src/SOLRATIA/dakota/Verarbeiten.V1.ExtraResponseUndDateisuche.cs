/*
 * Reads an eXTra download response into a found-file record and scans the configured input
 * directories to build the list of files for the run. ExtraResponseLesen copies the
 * transport-level data first. If there are no packages, the transport report alone decides
 * acceptance; otherwise each package is evaluated in turn. For synchronous transfers it asks
 * IsSynchronError, which matches report codes against configured code lists and sets the shared
 * flags IsSynchronousTechnicalError and IsSynchronousContentError. SucheDateienInVerzeichnissen
 * walks each directory type and calls TrageDateienInDieListeEin, which classifies each file by
 * name and fills it through a SetzeWerteFuer method. The whole set is then rejected if test and
 * live data are mixed.
 */
using Solratia.dakota.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SOLRATIA.ExtraGenerator.Datentypen;

using Solratia.Common.Datentypen;
using Solratia.Common.SolratiaFunctions;
using Solratia.dakota.Backup;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Konfiguration.Datentypen;
using Solratia.dakota.Protokoll;
using Solratia.dakota.ProgArg;
using Solratia.dakota.StammdatenUpdateCore;

namespace Solratia.dakota
{
	/// <summary>
	/// Die Klasse <see cref="Verarbeiten"></see> verarbeitet die eXTra-Dateien im Eingangsverzeichnis
	/// </summary>
	public partial class Verarbeiten
	{
		private readonly IDateiVersand dateiVersand;

		private readonly DakotaXml dakotaXml;

		#region extra

		/// <summary>
		/// liest die eXTra-Response in den Datensatz <see cref="ExtraData"/> ein
		/// </summary>
		/// <param name="extraServer">eXTra-Server</param>
		/// <param name="datei">Datensatz mit der GuId des Tasks zur Dateiübertragung</param>
		/// <param name="response">Response der eXTra-Download-Aktion</param>
		public void ExtraResponseLesen(DakotaConstant.Extra.ExtraServerType extraServer, ref GefundeneDatei datei, ExtraData response)
		{
			// The info object is created only when missing, so a file that already carries eXTra
			// data keeps its server and URL; a new one gets the receipt URL configured for the
			// given server.
			if (datei.ExtraInformation == null)
			{
				datei.ExtraInformation = new ExtraInformation
				{
					ExtraServer = extraServer,
					Url = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(extraServer)
				};
			}

			// The null-conditional access leaves code and text null when the response has no
			// transport report.
			datei.ExtraInformation.TransportReportCode = response.Report?.Code;
			datei.ExtraInformation.TransportReportText = response.Report?.Text;
			datei.ExtraInformation.TransportHeaderProcedure = response.Procedure;
			// These transport-level ids are overwritten per package below whenever the response
			// contains packages.
			datei.ExtraInformation.ResponseId = response.TrackingNummer;
			datei.ExtraInformation.RequestId = response.TrackingNummerRequest;
			// With no packages, only the transport report decides the outcome; if that report is
			// missing too, the method returns without touching AnnahmeBestaetigt.
			if (response.Packages == null || response.Packages.Count == 0)
			{
				if (response.Report != null)
				{
					var ok = true;
					var warning = false;

					if (response.Report.ReportKind == ReportKind.Warning)
					{
						warning = true;
						datei.Warnung = true;

						// Appends one message line, with a newline only if text is already
						// present. For example, existing text "A" plus a warning gives "A", a
						// newline, then the server designation followed by ": " plus code and
						// text.
						datei.UebertragungsFehler += string.Format(DakotaConstant.FormatProvider, "{0}{1}: {2} {3}", !string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? Environment.NewLine : string.Empty, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), datei.ExtraInformation.TransportReportCode, datei.ExtraInformation.TransportReportText);
					}
					else if (response.Report.ReportKind == ReportKind.Error)
					{
						ok = false;
						if (datei.UebertragungsArt == UebertragungCore.TransmissionType.Synchron)
						{
							// The boolean result is not used here because ok is already false; the
							// call sets the synchronous error flags and can overwrite ids and
							// report fields in ExtraInformation.
							IsSynchronError(extraServer, ref datei, response);
						}

						datei.UebertragungsFehler += string.Format(DakotaConstant.FormatProvider, "{0}{1}: {2} {3}", !string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? Environment.NewLine : string.Empty, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), datei.ExtraInformation.TransportReportCode, datei.ExtraInformation.TransportReportText);
					}

					// Acceptance is confirmed only when the report is neither warning nor error;
					// any other ReportKind leaves it true.
					datei.ExtraInformation.AnnahmeBestaetigt = ok && !warning;
				}

				return;
			}

			// Every package writes to the same fields, so after the loop the ids and
			// AnnahmeBestaetigt reflect the last package. Warnung and UebertragungsFehler
			// accumulate over all packages.
			foreach (var package in response.Packages)
			{
				datei.ExtraInformation.AbsenderId = package.SenderId;
				datei.ExtraInformation.EmpfaengerId = package.ReceiverId;
				datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
				datei.ExtraInformation.ResponseId = package.TrackingNummer;
				// Falls back to the package tracking number when BusinessProcess is null;
				// otherwise the Id goes through IfEmpty with the tracking number as the
				// alternative.
				datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
				datei.ExtraInformation.euBPResponseId = string.Empty;

				var ok = true;
				var warning = false;

				// Reset per package so a match from an earlier package does not carry over;
				// IsSynchronError resets them again when it runs.
				IsSynchronousTechnicalError = false;
				IsSynchronousContentError = false;

				// A package without a report keeps ok true and warning false, so it ends up with
				// AnnahmeBestaetigt set to true.
				if (package.Report != null)
				{
					datei.ExtraInformation.ReportCode = package.Report.Code;
					datei.ExtraInformation.ReportText = package.Report.Text;

					if (package.Report.ReportKind == ReportKind.Warning)
					{
						warning = true;
						datei.Warnung = true;

						datei.UebertragungsFehler += string.Format(DakotaConstant.FormatProvider, "{0}{1}: {2} {3}", !string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? Environment.NewLine : string.Empty, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), datei.ExtraInformation.ReportCode, datei.ExtraInformation.ReportText);
					}
					else if (package.Report.ReportKind == ReportKind.Error)
					{
						ok = false;
						if (datei.UebertragungsArt == UebertragungCore.TransmissionType.Synchron)
						{
							// The whole response is passed, not just this package, so the
							// transport report code and every package report are checked against
							// the configured codes.
							IsSynchronError(extraServer, ref datei, response);
						}

						datei.UebertragungsFehler += string.Format(DakotaConstant.FormatProvider, "{0}{1}: {2} {3}", !string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? Environment.NewLine : string.Empty, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), datei.ExtraInformation.ReportCode, datei.ExtraInformation.ReportText);
					}
					else if (datei.UebertragungsArt == UebertragungCore.TransmissionType.Synchron && this.IsSynchronError(extraServer, ref datei, response))
					{
						ok = false;
						datei.UebertragungsFehler += string.Format(DakotaConstant.FormatProvider, "{0}{1}: {2} {3}", !string.IsNullOrWhiteSpace(datei.UebertragungsFehler) ? Environment.NewLine : string.Empty, DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer), datei.ExtraInformation.ReportCode, datei.ExtraInformation.ReportText);
					}
				}

				datei.ExtraInformation.AnnahmeBestaetigt = ok && !warning;
			}
		}

		/// <summary>
		/// Goes through every configured code setting for this server and compares, ignoring case,
		/// the transport report code and each package report code with the technical and content
		/// code lists. Once a flag is true, its list is no longer searched. It returns true if
		/// either flag is set. As a side effect, each package comparison overwrites RequestId,
		/// ResponseId and BusinessProcessId, and under a file-type rule also ReportCode and
		/// ReportText.
		/// </summary>
		private bool IsSynchronError(DakotaConstant.Extra.ExtraServerType extraServer, ref GefundeneDatei datei, ExtraData response)
		{
			this.IsSynchronousTechnicalError = false;
			this.IsSynchronousContentError = false;

			foreach (var extraCodeSetting in FunktionenCore.KonfigurationGesamt.Extra.ExtraCodes.Where(extraCodes => extraCodes.ExtraServer == extraServer))
			{
				if (!IsSynchronousTechnicalError)
				{
					foreach (var reportCode in extraCodeSetting.TechnischeFehlerSynchron)
					{
						// The flag is reassigned on each comparison, so it holds the last result
						// until a match breaks the loop. A null report code never equals a
						// non-null configured code, so the flag stays false.
						IsSynchronousTechnicalError = string.Compare(response.Report?.Code, reportCode, StringComparison.OrdinalIgnoreCase) == 0;

						if (IsSynchronousTechnicalError)
							break;
					}
				}

				if (!IsSynchronousContentError)
				{
					foreach (var reportCode in extraCodeSetting.FachlicheFehlerSynchron)
					{
						IsSynchronousContentError = string.Compare(response.Report?.Code, reportCode, StringComparison.OrdinalIgnoreCase) == 0;

						if (IsSynchronousContentError)
							break;
					}
				}

				if (response.Packages != null)
				{
					// Only packages that have a report take part; packages without one leave
					// ExtraInformation unchanged here.
					foreach (var package in response.Packages.Where(p => p.Report != null))
					{
						if (!IsSynchronousTechnicalError)
						{
							foreach (var reportCode in extraCodeSetting.TechnischeFehlerSynchron)
							{
								IsSynchronousTechnicalError = string.Compare(package.Report.Code, reportCode, StringComparison.OrdinalIgnoreCase) == 0;
								// These ids are written on every comparison, match or not, so
								// ExtraInformation ends up with the values of the last package
								// compared.
								datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
								datei.ExtraInformation.ResponseId = package.TrackingNummer;
								datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
								datei.ExtraInformation.euBPResponseId = string.Empty;

								// For user data files (NutzDatenEXtra), a report code that is
								// already filled is kept; for all other file types, the package's
								// code replaces it.
								if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportCode) || datei.DateiTyp != DakotaConstant.FileType.NutzDatenEXtra)
								{
									datei.ExtraInformation.ReportCode = package.Report.Code;
								}

								if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportText) || datei.DateiTyp != DakotaConstant.FileType.NutzDatenEXtra)
								{
									datei.ExtraInformation.ReportText = package.Report.Text;
								}

								if (IsSynchronousTechnicalError)
									break;
							}
						}

						if (!IsSynchronousContentError)
						{
							foreach (var reportCode in extraCodeSetting.FachlicheFehlerSynchron)
							{
								IsSynchronousContentError = string.Compare(package.Report.Code, reportCode, StringComparison.OrdinalIgnoreCase) == 0;
								datei.ExtraInformation.RequestId = package.TrackingNummerRequest;
								datei.ExtraInformation.ResponseId = package.TrackingNummer;
								datei.ExtraInformation.BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer;
								datei.ExtraInformation.euBPResponseId = string.Empty;

								if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportCode) || datei.DateiTyp != DakotaConstant.FileType.NutzDatenEXtra)
								{
									datei.ExtraInformation.ReportCode = package.Report.Code;
								}

								if (string.IsNullOrWhiteSpace(datei.ExtraInformation.ReportText) || datei.DateiTyp != DakotaConstant.FileType.NutzDatenEXtra)
								{
									datei.ExtraInformation.ReportText = package.Report.Text;
								}

								if (IsSynchronousContentError)
									break;
							}
						}
					}
				}
			}

			// True when either a technical or a content code matched in any setting for this
			// server.
			return this.IsSynchronousTechnicalError || this.IsSynchronousContentError;
		}
		#endregion

		#region Privat (Suche nach Dateien, sonstiges)

		/// <summary>
		/// Returns false with err on the first directory that cannot be read or handled; files
		/// already collected stay in the out list. On success it also runs the test/live mix check
		/// over everything found.
		/// </summary>
		private bool SucheDateienInVerzeichnissen(out List<GefundeneDatei> gefundeneDateien, out string err)
		{
			FunktionenCore.ProgrammLogger.Info("suche nach Dateien");
			err = string.Empty;

			gefundeneDateien = new List<GefundeneDatei>();
			// Every enum value is visited; GetSuchVerzeichnis maps Datenverzeichnis to the data
			// directory and any other value to the encrypted input directory.
			foreach (VerzeichnisTypEnum verzeichnisTyp in Enum.GetValues(typeof(VerzeichnisTypEnum)))
			{
				var verzeichnisse = new string[0];
				var verzeichnis = GetSuchVerzeichnis(verzeichnisTyp);

				// In the decrypt and decrypt-check functions, the data directory is skipped
				// completely and only the other directory types are scanned.
				if (IsEntschluesseln(verzeichnisTyp))
				{
					continue;
				}

				FunktionenCore.ProgrammLogger.Info("durchsuche Verzeichnis \"" + verzeichnis + "\"");

				// Only the Le variant lists the immediate subdirectories of the data directory. In
				// all other cases verzeichnisse stays empty and the following loop does nothing.
				if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Le &&
					verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
				{
					try
					{
						verzeichnisse = Directory.GetDirectories(verzeichnis);
					}
					catch (Exception e)
					{
						err = "Das Verzeichnis \"" + verzeichnis + "\" kann nicht durchsucht werden! " + e.Message;
						FunktionenCore.ProgrammLogger.Warn(err);
						return false;
					}
				}

				// Each subdirectory is scanned on its own; the first failure stops the whole
				// search and its err is passed up.
				foreach (var unterverzeichnis in verzeichnisse)
				{
					if (!TrageDateienInDieListeEin(unterverzeichnis, verzeichnisTyp, out var gefundeneDateienImUnterverzeichnis, out err))
					{
						return false;
					}

					gefundeneDateien.AddRange(gefundeneDateienImUnterverzeichnis);
				}

				// The top level is scanned in the DsrvExtra variant, or for the encrypted input
				// directory in any variant. For example, in the Le variant only the subdirectories
				// of the data directory are searched, not the data directory itself.
				if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DsrvExtra ||
					verzeichnisTyp == VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien)
				{
					if (!TrageDateienInDieListeEin(verzeichnis, verzeichnisTyp, out var gefundeneDateienImUnterverzeichnis, out err))
					{
						return false;
					}

					gefundeneDateien.AddRange(gefundeneDateienImUnterverzeichnis);
				}
			}

			// Runs after all directories have been scanned, so the check sees files from every
			// location together.
			if (EchtUndTestDatenGemischt(gefundeneDateien))
			{
				err = "Test- und Echtdaten dürfen nicht gleichzeitig verarbeitet werden!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Applies only to the DsrvExtra variant. It considers files that are not ignored, have no
		/// check error yet and are not signature files. A leading T marks test data and a leading E
		/// marks live data; any other first letter counts as neither. If both are found, every
		/// matching candidate gets the mix error and the method returns true.
		/// </summary>
		private bool EchtUndTestDatenGemischt(IReadOnlyCollection<GefundeneDatei> gefundeneDateien)
		{
			if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DsrvExtra)
			{
				var echtdatenVorhanden = false;
				var testdatenVorhanden = false;

				// Test/Echt-Mix
				foreach (var gefundeneDatei in gefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
															   .Where(gefundeneDatei => string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler))
															   .Where(gefundeneDatei => gefundeneDatei.DateiTyp != DakotaConstant.FileType.SignDatenXml)
															   .Where(gefundeneDatei => gefundeneDatei.DateiTyp != DakotaConstant.FileType.SignDatenB64))
				{
					// For user data, index and receipt files, the first letter of the file name
					// decides. For example, "T001.xml" together with "E002.xml" is a mix.
					if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.NutzDatenEXtra || gefundeneDatei.DateiTyp == DakotaConstant.FileType.NutzDatenIdxExtra || gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraQuittung)
					{
						if (gefundeneDatei.Dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase))
						{
							testdatenVorhanden = true;
						}

						if (gefundeneDatei.Dateiname.StartsWith("E", StringComparison.OrdinalIgnoreCase))
						{
							echtdatenVorhanden = true;
						}
					}

					// For status queries, the first letter of the Verfahren read from the query
					// decides. The filters above leave only status queries that were parsed
					// successfully, so DakotaStatusabfrage is set.
					if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.Extra)
					{
						if (gefundeneDatei.DakotaStatusabfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
						{
							testdatenVorhanden = true;
						}

						if (gefundeneDatei.DakotaStatusabfrage.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase))
						{
							echtdatenVorhanden = true;
						}
					}

					// Stops the scan as soon as both kinds have been seen, since further files
					// cannot change the outcome.
					if (echtdatenVorhanden & testdatenVorhanden)
						break;
				}

				if (echtdatenVorhanden & testdatenVorhanden)
				{
					// Mix gefunden, korrigiere PruefFehler
					foreach (var gefundeneDatei in gefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
																   .Where(gefundeneDatei => string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler))
																   .Where(gefundeneDatei => gefundeneDatei.DateiTyp != DakotaConstant.FileType.SignDatenXml)
																   .Where(gefundeneDatei => gefundeneDatei.DateiTyp != DakotaConstant.FileType.SignDatenB64)
																   .Where(gefundeneDatei => gefundeneDatei.DateiTyp == DakotaConstant.FileType.NutzDatenEXtra || gefundeneDatei.DateiTyp == DakotaConstant.FileType.NutzDatenIdxExtra || gefundeneDatei.DateiTyp == DakotaConstant.FileType.ExtraQuittung || gefundeneDatei.DateiTyp == DakotaConstant.FileType.Extra))
					{
						// The check time is refreshed and the error is set on every affected file,
						// not just on those that caused the conflict. Files of other types are
						// left untouched.
						gefundeneDatei.PruefZeitpunkt = DateTime.Now;
						gefundeneDatei.PruefFehler = "Test- und Echtdaten dürfen nicht gleichzeitig verarbeitet werden!";
						FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
					}

					// A true result makes SucheDateienInVerzeichnissen fail with the same message.
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// True only for the data directory while the program runs one of the two decrypt
		/// functions; the search then skips that directory.
		/// </summary>
		private bool IsEntschluesseln(VerzeichnisTypEnum verzeichnisTyp)
		{
			return verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis
				   && (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Decrypt
					   || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.DecryptCheck);
		}

		/// <summary>
		/// Any directory type other than Datenverzeichnis resolves to the encrypted input
		/// directory.
		/// </summary>
		private string GetSuchVerzeichnis(VerzeichnisTypEnum verzeichnisTyp)
		{
			if (verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
			{
				return FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
			}

			return FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt;
		}

		/// <summary>
		/// Lists only the files directly in the given directory and adds every file to the out
		/// list, including ignored ones. Problems found by the per-file setters are stored in each
		/// file's PruefFehler and do not stop the loop. Only a failure to shorten names or to list
		/// the directory returns false.
		/// </summary>
		private bool TrageDateienInDieListeEin(string verzeichnis, VerzeichnisTypEnum verzeichnisTyp, out List<GefundeneDatei> gefundeneDateien, out string err)
		{
			err = string.Empty;
			gefundeneDateien = new List<GefundeneDatei>();

			if (verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
			{
				// Änderung #1194 für AP19 DSRV-Extra - 12.09.2018
				if (!KuerzeDateinamen(verzeichnis, out err))
				{
					return false;
				}
			}

			string[] dateien;
			try
			{
				// GetFiles does not recurse, so files in deeper subdirectories are not found here.
				dateien = Directory.GetFiles(verzeichnis);
			}
			catch (Exception e)
			{
				err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", verzeichnis, e.Message);
				return false;
			}

			FunktionenCore.ProgrammLogger.Info(string.Format("{0} Datei(en) unter \"{1}\" gefunden", dateien.Length, verzeichnis));

			foreach (var datei in dateien)
			{
				// The record gets its Guid, path, check time and, for the data directory, an
				// output path before it is classified.
				var gefundeneDatei = CreateGefundeneDatei(datei, verzeichnisTyp, verzeichnis);

				// Classification order matters: the exact name Statusabfrage.xml wins, then the
				// suffix .qit.xml, then .AUF, and only then the directory type.
				if (string.Compare(gefundeneDatei.Dateiname, "Statusabfrage.xml", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Anzahl Statusabfragen hochzählen
					AnzahlExtraStatusabfragen += 1;
					// The err from the setter is overwritten by the next file and does not change
					// this method's result.
					SetzeWerteFuerStatusabfrage(ref gefundeneDatei, out err);
				}
				else if (gefundeneDatei.Dateiname.EndsWith(".qit.xml", StringComparison.OrdinalIgnoreCase))
				{
					// Anzahl Quittungen hochzählen
					AnzahlExtraQuittungen += 1;
					SetzeWerteFuerQuittung(ref gefundeneDatei, out err);
				}
				else if (gefundeneDatei.Dateiname.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase))
				{
					// Änderung Trello-Ticket 3/346 - Backup der AUF-Datei
					SetzeWerteFuerAuftragsSatzDatei(ref gefundeneDatei, gefundeneDateien, out err);
				}
				else
				{
					// Only the two directory types are handled; any other value leaves DateiTyp
					// unset for a file with an ordinary name.
					switch (gefundeneDatei.VerzeichnisTyp)
					{
						case VerzeichnisTypEnum.Datenverzeichnis:
							AnzahlNutzdatenDateien += 1;
							gefundeneDatei.DateiTyp = DakotaConstant.FileType.NutzDatenEXtra;
							SetzeWerteFuerNutzdatenDatei(ref gefundeneDatei);
							break;

						case VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien:
							AnzahlVerschluesselteDateien += 1;
							gefundeneDatei.DateiTyp = DakotaConstant.FileType.SignDatenXml;
							// The list built so far is passed, so the setter can only see files
							// found earlier in this same directory.
							SetzeWerteFuerVerschluesselteDatei(ref gefundeneDatei, gefundeneDateien);
							break;
					}
				}

				// Must run after classification because it depends on the UebertragungsArt that
				// the setters assign.
				VerifyKontaktEmailAdresse(ref gefundeneDatei);

				gefundeneDateien.Add(gefundeneDatei);
			}

			return true;
		}

		/// <summary>
		/// For emergency, Towelchon and synchronous transfers, a missing contact e-mail in the
		/// active certificate marks the file as ignored and gives it a check error. Other transfer
		/// types are not checked.
		/// </summary>
		private void VerifyKontaktEmailAdresse(ref GefundeneDatei gefundeneDatei)
		{
			if (gefundeneDatei.UebertragungsArt == UebertragungCore.TransmissionType.Notfall ||
				gefundeneDatei.UebertragungsArt == UebertragungCore.TransmissionType.Towelchon ||
				gefundeneDatei.UebertragungsArt == UebertragungCore.TransmissionType.Synchron)
			{
				// Überprüfe, ob EMail-Adresse im Zertifikat gefüllt ist.
				if (string.IsNullOrWhiteSpace(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.KontaktEmailAdresse.Adresse))
				{
					gefundeneDatei.IgnoriereDatei = true;
					gefundeneDatei.PruefFehler = "Ihr Zertifikat enthält keine E-Mail-Adresse für Rückfragen durch den Kommunikationsserver! Erfassen Sie die E-Mail-Adresse über Konfiguration->Versandart ändern!";
					FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
				}
			}
		}

		/// <summary>
		/// Builds a new record with a fresh Guid and the file name taken from the full path. It
		/// sets the output path only for the data directory and stamps the check time with the
		/// current local time.
		/// </summary>
		private GefundeneDatei CreateGefundeneDatei(string datei, VerzeichnisTypEnum verzeichnisTyp, string verzeichnis)
		{
			var gefundeneDatei = new GefundeneDatei
			{
				Guid = Helper.GetGuid(),
				Dateipfad = datei,
				Dateiname = Path.GetFileName(datei),
				VerzeichnisTyp = verzeichnisTyp,
			};

			FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "\"{0}\" (Id = {1}) gefunden unter \"{2}\"", gefundeneDatei.Dateiname, gefundeneDatei.Guid, verzeichnis));

			if (gefundeneDatei.VerzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis)
			{
				gefundeneDatei.Ausgabepfad = ErmittleAusgabepfad();
			}

			gefundeneDatei.PruefZeitpunkt = DateTime.Now;

			return gefundeneDatei;
		}

		/// <summary>
		/// The file type and Notfall are set first, so even an ignored receipt carries them.
		/// Outside DsrvExtra, the receipt is marked ignored and deleted, and a failed delete is
		/// only logged. In DsrvExtra, it is parsed and checked step by step; each step runs only
		/// while the file is not yet ignored.
		/// </summary>
		private void SetzeWerteFuerQuittung(ref GefundeneDatei gefundeneDatei, out string err)
		{
			err = string.Empty;
			gefundeneDatei.UebertragungsArt = UebertragungCore.TransmissionType.Notfall;
			gefundeneDatei.DateiTyp = DakotaConstant.FileType.ExtraQuittung;

			if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DsrvExtra)
			{
				string quittungspruefFehler;
				if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DsrvExtra)
				{
					quittungspruefFehler = string.Format(DakotaConstant.FormatProvider,
														 "Die Datei \"{0}\" wird mit {1} nicht verarbeitet und gelöscht!",
														 gefundeneDatei.Dateipfad,
														 Variante.GetName(
																		  FunktionenCore.ProgrammArgumente
																		   .DakotaVariante));
				}
				else
				{
					var konfUeber = new UebertragungCore();
					quittungspruefFehler = string.Format(DakotaConstant.FormatProvider,
														 "Die Datei \"{0}\" wird mit der Übertragungsart \"{1}\" nicht verarbeitet und gelöscht!",
														 gefundeneDatei.Dateipfad,
														 konfUeber.UebertragungsartBezeichnung(
																							   FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat
																																		  .UebertragungsArt));
				}

				gefundeneDatei.IgnoriereDatei = true;
				gefundeneDatei.PruefFehler = quittungspruefFehler;
				FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);

				// Deletion happens right away during the search, so the file is gone even though
				// its record stays in the list.
				if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
				{
					FunktionenCore.ProgrammLogger.Warn(err);
				}
			}
			else
			{
				gefundeneDatei.UebertragungsArt = UebertragungCore.TransmissionType.Notfall;

				// The part before the first underscore is passed to LeseQuittung along with the
				// path and the Guid.
				var namensTeile = gefundeneDatei.Dateiname.Split(new[]
													   {
														   '_'
													   });
				if (namensTeile.Length < 1)
				{
					gefundeneDatei.PruefFehler = "Die Quittung \"" + gefundeneDatei.Dateiname + "\" wird nicht verarbeitet, da der Dateiname der Quittungsdatei nicht zulässig ist!";
					gefundeneDatei.IgnoriereDatei = true;
					FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
				}

				if (!gefundeneDatei.IgnoriereDatei)
				{
					var protokoll = new DakotaXml(FunktionenCore.ProgrammLogger);
					if (!protokoll.LeseQuittung(gefundeneDatei.Dateipfad, namensTeile[0], gefundeneDatei.Guid, out var dakotaQuittung,
												FunktionenCore.ProgrammArgumente.DakotaVariante, out err))
					{
						gefundeneDatei.PruefFehler = err;
						gefundeneDatei.IgnoriereDatei = true;
						FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
					}

					if (!gefundeneDatei.IgnoriereDatei)
					{
						// Verfahren without its first character, together with the receiver id,
						// decides whether the receipt goes through an eXTra server. For example,
						// Verfahren "XABC" is looked up as "ABC".
						if (!FunktionenCore.KonfigurationGesamt.Extra.QuittungViaExtra(dakotaQuittung.Verfahren.Substring(1), dakotaQuittung.PackageReceiverID))
						{
							gefundeneDatei.PruefFehler = string.Format(DakotaConstant.FormatProvider, "Die Quittung \"" + gefundeneDatei.Dateiname + "\" wird nicht verarbeitet, da das Verfahren \"" + dakotaQuittung.Verfahren.Substring(1) + "\" und/oder die Datenannahmestelle \"" + dakotaQuittung.PackageReceiverID + "\" über keinen Kommunikationsserver quittiert wird!");
							gefundeneDatei.IgnoriereDatei = true;
							FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
						}
					}

					if (!gefundeneDatei.IgnoriereDatei)
					{
						// Server and receipt URL are resolved with the same shortened Verfahren
						// and receiver id that passed the check above.
						dakotaQuittung.ExtraServer = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServer(dakotaQuittung.Verfahren.Substring(1), dakotaQuittung.PackageReceiverID);
						dakotaQuittung.Url = FunktionenCore.KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(dakotaQuittung.ExtraServer);

						// The Clone result is stored, and the transport header procedure is
						// derived from its full Verfahren and the ExtraQuittung file type.
						gefundeneDatei.DakotaQuittung = (DakotaXml.Quittung)dakotaQuittung.Clone();
						gefundeneDatei.DakotaQuittung.TransportHeaderProcedure = FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(gefundeneDatei.DakotaQuittung.Verfahren, gefundeneDatei.DateiTyp);
					}

					// sicherstellen, dass die Quittung zum aktuellen Zertifikat gehört
					if (!gefundeneDatei.IgnoriereDatei && string.Compare(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, dakotaQuittung.PackageSenderID, StringComparison.OrdinalIgnoreCase) != 0)
					{
						// The receipt's sender id must equal the application id of the active
						// certificate, ignoring case; otherwise the receipt is ignored, and the
						// message names both ids.
						gefundeneDatei.PruefFehler = string.Format(DakotaConstant.FormatProvider, "Die Quittung \"" + gefundeneDatei.Dateiname + "\" wird nicht verarbeitet, da sie nicht zur " + Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante) + " \"" + FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id + "\" des aktuellen Zertifikats, sondern zur " + Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante) + " \"" + dakotaQuittung.PackageSenderID + "\" gehört!");
						gefundeneDatei.IgnoriereDatei = true;
						FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
					}
				}
			}
		}

		/// <summary>
		/// Outside DsrvExtra, the status query is marked ignored and deleted. In DsrvExtra it is
		/// parsed, validated with DakotaStausabfrageGueltig and stored as a clone. A failed step
		/// makes the file ignored and skips the steps after it.
		/// </summary>
		private void SetzeWerteFuerStatusabfrage(ref GefundeneDatei gefundeneDatei, out string err)
		{
			// Set before the branch, so even an ignored or deleted query carries the Extra type.
			gefundeneDatei.DateiTyp = DakotaConstant.FileType.Extra;

			if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DsrvExtra)
			{
				string quittungspruefFehler;
				if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DsrvExtra)
				{
					quittungspruefFehler = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" wird mit {1} nicht verarbeitet und gelöscht!", gefundeneDatei.Dateipfad, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
				}
				else
				{
					var konfUeber = new UebertragungCore();
					quittungspruefFehler = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" wird mit der Übertragungsart \"{1}\" nicht verarbeitet und gelöscht!", gefundeneDatei.Dateipfad, konfUeber.UebertragungsartBezeichnung(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt));
				}

				gefundeneDatei.IgnoriereDatei = true;
				gefundeneDatei.PruefFehler = quittungspruefFehler;
				FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);

				if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out err))
				{
					FunktionenCore.ProgrammLogger.Warn(err);
				}
			}
			else
			{
				gefundeneDatei.UebertragungsArt = UebertragungCore.TransmissionType.Notfall;

				var protokoll = new DakotaXml(FunktionenCore.ProgrammLogger);
				if (!protokoll.LeseStatusabfrage(gefundeneDatei.Dateipfad, out var dakotaStatusabfrage, FunktionenCore.ProgrammArgumente.DakotaVariante, out err))
				{
					gefundeneDatei.PruefFehler = err;
					gefundeneDatei.IgnoriereDatei = true;
					FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
				}

				// The short-circuit keeps a query that failed to parse away from validation.
				if (!gefundeneDatei.IgnoriereDatei && !DakotaStausabfrageGueltig(dakotaStatusabfrage, out err))
				{
					gefundeneDatei.PruefFehler = err;
					gefundeneDatei.IgnoriereDatei = true;
					FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.PruefFehler);
				}

				if (!gefundeneDatei.IgnoriereDatei)
				{
					gefundeneDatei.DakotaStatusabfrage = (DakotaXml.Statusabfrage)dakotaStatusabfrage.Clone();
				}
			}
		}
		#endregion
	}
}
