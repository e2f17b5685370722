/*
 * Runs the whole program start and turns the chosen program function into a process exit code. The
 * constructor copies its arguments into static FunktionenCore members, and every other method
 * reads and writes shared state there. Start drives a fixed order: read the configuration, write
 * versions, register and check the licence, rewrite the program function, create status query
 * files, run the automatic master data update, close the splash screen, run the function in
 * ProgramAktionStarten and adjust the code in ModfiziereExitcode. Most steps report through
 * System.Environment.ExitCode, which later steps test and overwrite, and Start returns that value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using DakotaXml;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.StammdatenServer;
using NLog;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Holds only the splash form and the visual-styles flag as instance state. All other data
	/// lives in static FunktionenCore members, which the constructor fills before Start runs.
	/// </summary>
	public class ProgrammCore
	{
		#region private Eigenschaften

		/// <summary>
		/// Created only when the program function is Standard, so it stays null in every other mode
		/// and the splash helpers do nothing. SchliesseStartbildschirm disposes it but does not
		/// reset it to null.
		/// </summary>
		private SplashForm SplashFormular { get; set; }

		/// <summary>
		/// Set once visual styles are enabled, so WindowsFormsAktivieren runs its body at most
		/// once. Every DakotaGui and dialog helper receives the negated value.
		/// </summary>
		private bool WindowsFormsAktiviert { get; set; }

		#endregion

		/// <summary>
		/// Lets the static AktualisiereStammDatenAutomatisch report progress through the instance
		/// method ZeigeAnwenderInformationAn without needing access to the splash form.
		/// </summary>
		private delegate void ZeigeAnwenderInformation(string info, int warteZeit);

		#region Konstruktoren

		/// <summary>
		/// Konstruktor 
		/// </summary>
		/// <param name="progArg">ProgrammArgumente</param>
		/// <param name="logger">NLog.Logger - z.B. LogManager.GetLogger("*")</param>
		/// <param name="getSystemVerzeichnis">IGetSystemVerzeichnis</param>
		/// <param name="programmAssembly">Programmassembly</param>
		public ProgrammCore(ProgArg progArg, Logger logger, IGetSystemVerzeichnis getSystemVerzeichnis, Assembly programmAssembly)
		{
			// These static assignments must happen before Start, because every method below reads
			// the arguments, logger, system directory source and assembly through FunktionenCore.
			FunktionenCore.ProgrammArgumente = progArg;
			FunktionenCore.ProgrammLogger = logger;
			FunktionenCore.GetSystemVerzeichnis = getSystemVerzeichnis;
			FunktionenCore.ProgrammAssembly = programmAssembly;
			// Starts from 0 because later steps treat 0 as "no error so far" and compare against
			// it before overwriting.
			System.Environment.ExitCode = 0;
		}

		#endregion
		
		/// <summary>
		/// Starten der Programmlogik
		/// </summary>
		/// <returns>System.Environment.ExitCode</returns>
		public int Start()
		{
			// Must run before the splash form is created so visual styles apply to it. It does
			// nothing unless dialog or OLE mode is set.
			WindowsFormsAktivieren();

			ZeigeStartbildschirmAn();
			ZeigeAnwenderInformationAn("lese Konfiguration...", 10);

			// ---Konfiguration einlesen, ProgrammTitel ermitteln

			string fehlermeldung;
			// On failure the method returns whatever exit code is current, and it shows the reason
			// in a message box only in dialog or OLE mode. In silent mode only the exit code is
			// left.
			if (!FunktionenCore.LeseKonfiguration(out fehlermeldung))
			{
				if (FunktionenCore.ProgrammArgumente.DialogModus ||
				    FunktionenCore.ProgrammArgumente.OleModus)
				{
					MsgBox.Show(
						MessageBoxIcon.Warning,
						"Die Konfiguration konnte nicht gelesen werden!" + System.Environment.NewLine + fehlermeldung,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning,
						"Konfiguration lesen",
						fehlermeldung);
				}

				return System.Environment.ExitCode;
			}
			try
			{
				// The font object serves only as a probe. Any exception is logged as a warning and
				// startup continues.
				new Font("Times New Roman", 12, FontStyle.Regular);
			}
			catch (Exception ex)
			{
				FunktionenCore.ProgrammLogger.Warn(
					string.Format(
						StringHelper.FormatProvider,
						"Der Zeichensatz \"Times New Roman (Standard)\" ist auf dem System nicht installiert. {0}",
						ex.Message));
			}

			// Runs after the configuration is read, because the version data is written into the
			// loaded KonfigurationGesamt.
			SetzeVersionenInKonfiguration();

			FunktionenCore.LoescheArchivierteDateien();

			// ---Registrierung prüfen
			// wird für die Programmfunktion Zertifikatsstatus-Abfrage nicht benötigt!

			if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ZertifikatsStatusAbfragen)
			{
				// The splash text appears only when registration is required, but
				// RegistriereDakota is called in both cases. With no registration required it
				// creates a dummy registration and reports data as transferred.
				if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
				{
					ZeigeAnwenderInformationAn("prüfe Registrierung...", 10);
				}
				bool datenUebertragen;
				// A false result ends the start with the exit code that RegistriereDakota set, for
				// example 10 when the master data server was never reached.
				if (!RegistriereDakota(FunktionenCore.KundenServer, out datenUebertragen))
				{ 
					// Fehler beim Registrieren bzw. konnte nicht durchgeführt werden
					return System.Environment.ExitCode;
				}
				// The licence check runs only when registration sent nothing, and only for
				// functions that do not ignore registration. When data was sent, the check is
				// skipped for this run.
				if (!datenUebertragen && !FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
				{
					ZeigeAnwenderInformationAn("prüfe Lizenz...", 10);
					if (!PruefeLizenz())
					{
						// Datenübertragung nicht durchgeführt => Lizenzprüfung
						return System.Environment.ExitCode;
					}
				}
			}

			// ---Programmfunktion aktualisieren
			// bzw. durch den Assistenten ersetzen

			ZeigeAnwenderInformationAn("prüfe Konfiguration...", 10);

			var zertifikatsStatus = new ZertifikatsStatus();

			// Returns the effective program function and its exit code for the current certificate
			// status. A null result or any non-empty error message aborts the start below.
			var modPf = FunktionenCore.ProgrammArgumente.ModifiziereProgrammFunktion(
				FunktionenCore.ProgrammArgumente,
				zertifikatsStatus.ZertifikatsStatusDerKonfiguration(),
				FunktionenCore.KonfigurationGesamt.Zertifikate,
				out fehlermeldung);

			if (modPf == null || !string.IsNullOrEmpty(fehlermeldung))
			{
				var meldung = "Die Programmfunktion kann nicht ermittelt werden!" + System.Environment.NewLine + fehlermeldung;
				if (FunktionenCore.ProgrammArgumente.DialogModus ||
				    FunktionenCore.ProgrammArgumente.OleModus)
				{
					MsgBox.Show(
						MessageBoxIcon.Warning,
						meldung,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning,
						"Ermitteln der Programmfunktion",
						meldung);
				}

				return System.Environment.ExitCode;
			}

			// The requested function is kept here because the certificate answer branch in
			// ProgramAktionStarten compares it with ZertifAntwortMitAssi after the function has
			// been replaced.
			FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion =
				FunktionenCore.ProgrammArgumente.Programmfunktion;
			FunktionenCore.ProgrammArgumente.Programmfunktion = modPf.Programmfunktion;
			FunktionenCore.ProgrammArgumente.ExitCode = modPf.ExitCode;

			// These two functions stop here and return the exit code chosen by
			// ModifiziereProgrammFunktion, not System.Environment.ExitCode. No further step,
			// including the splash close, runs for them.
			if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ProgramminformationenAnzeigen)
			{
				return FunktionenCore.ProgrammArgumente.ExitCode;
			}

			if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ManuellerNeustart)
			{
				return FunktionenCore.ProgrammArgumente.ExitCode;
			}

			// Both status files depend on the final program function and variant, so they are
			// created only after the function is rewritten. Each helper returns early when its
			// file already exists.
			ErzeugeStatusabfrageDateiImDatenVerzeichnis();
			ErzeugeStatusabfrageDateiImSystemverzeichnis();

			// ---> automatisches Stammdatenupdate
			AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformationAn);

			ZeigeAnwenderInformationAn("bereit...", 10);

			// ---Startbildschirm schliessen
			SchliesseStartbildschirm();

			// Runs after the splash form is closed, so the dialogs opened by the function are not
			// covered by it.
			ProgramAktionStarten();

			// Runs after the function has set its exit code, because it decides from that code
			// whether the certificate warning check still runs.
			ModfiziereExitcode();

			// Returns the process-wide exit code, which the function handlers and
			// ModfiziereExitcode have possibly overwritten.
			return System.Environment.ExitCode;
		}

		/// <summary>
		/// Zertifikats-Status-Datei Statusabfrage.xml mit  Attributen anlegen, wenn
		/// a) der Programmtyp DAKOTA ist; und
		/// b) die DakotaVariante eXTra ist; und
		/// c) die Option für das Erzeugen der Statusabfrage beim Programmstart gesetzt ist; und
		/// d) Statusabfrage.xml nicht im Data-Verzeichnis vorhanden ist
		/// </summary>
		private static void ErzeugeStatusabfrageDateiImDatenVerzeichnis()
		{
			// The checks run from cheapest to costliest: variant, program type, option, and then
			// the file system. All three settings must match before any file is touched.
			if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.eXTra)
			{
				return;
			}

			if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota)
			{
				return;
			}

			if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart)
			{
				return;
			}

			// The file goes into the configured data directory, unlike the sibling method, which
			// writes into the system directory of the variant.
			var statusAbfrageDatei = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
			if (File.Exists(statusAbfrageDatei))
			{
				return;
			}

			string fehlerMeldung;
			// All four attributes receive fixed literal values, so every file created here has the
			// same content.
			Statusabfrage statusAbfrageMitAttribut = new Statusabfrage
				{
					Server = "*",
					Datenannahmestelle = "*",
					Verfahren = "E*",
					ResponseID = "*"
				};

			// A failed delete is only logged. The write below is still attempted and reports its
			// own error.
			if (!Helper.LoescheDatei(statusAbfrageDatei, out fehlerMeldung))
			{
				FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
			}

			// When the XML write fails, the warning is logged and the method returns before the
			// debug message, so that message appears only for a file that was written.
			if (!Xml.XmlDateiSchreiben(statusAbfrageDatei, typeof(Statusabfrage), statusAbfrageMitAttribut, out fehlerMeldung))
			{
				FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
				return;
			}

			FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "Datei \"{0}\" erzeugt", statusAbfrageDatei ));
		}

		/// <summary>
		/// Zertifikats-Status-Datei Statusabfrage.xml mit  Attributen anlegen, wenn
		/// a) der Programmtyp DAKOTA ist; und
		/// b) die DakotaVariante eXTra ist; und
		/// c) Statusabfrage.xml nicht im System-Verzeichnis vorhanden ist
		/// </summary>
		private static void ErzeugeStatusabfrageDateiImSystemverzeichnis()
		{
			// Unlike the data-directory version, this method does not depend on the start option.
			// An eXTra variant of type Dakota always gets the file in its system directory when it
			// is missing.
			if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.eXTra)
			{
				return;
			}

			if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota)
			{
				return;
			}

			// The directory comes from GetSystemVerzeichnis for the current variant, the same
			// source PruefeLizenz and RegistriereDakota use for their files.
			var statusAbfrageDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Statusabfrage.xml");
			if (File.Exists(statusAbfrageDatei))
			{
				return;
			}

			string fehlerMeldung;
			Statusabfrage statusAbfrageMitAttribut = new Statusabfrage
				{
					Server = "*",
					Datenannahmestelle = "*",
					Verfahren = "E*",
					ResponseID = "*"
				};

			if (!Helper.LoescheDatei(statusAbfrageDatei, out fehlerMeldung))
			{
				FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
			}

			if (!Xml.XmlDateiSchreiben(statusAbfrageDatei, typeof(Statusabfrage), statusAbfrageMitAttribut, out fehlerMeldung))
			{
				FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
				return;
			}

			FunktionenCore.ProgrammLogger.Debug(string.Format(StringHelper.FormatProvider, "Datei \"{0}\" erzeugt", statusAbfrageDatei));
		}

		/// <summary>
		/// wird ein automatisches Stammdatenupdate benötigt, dann wird es hier durchgeführt
		/// </summary>
		private static void AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformation zeigeAnwenderInformation)
		{
			// Runs only for program type Dakota, function Standard, and the start option set. All
			// other starts skip the update without a message.
			if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota)
			{
				return;
			}

			if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Standard)
			{
				return;
			}

			if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart)
			{
				return;
			}

			zeigeAnwenderInformation("automatisches Stammdatenupdate...", 10);
			var stammdatenUpdate = new StammdatenUpdate();
			string meldung;
			// The exit code and both mode flags are saved here because the update may change them.
			// They are restored below, so the update never changes the result of Start.
			int tempEx = System.Environment.ExitCode;

			bool tempDB = FunktionenCore.ProgrammArgumente.DialogModus;
			bool tempOM = FunktionenCore.ProgrammArgumente.OleModus;
			// With both flags false, the update code sees neither dialog nor OLE mode during this
			// run.
			FunktionenCore.ProgrammArgumente.DialogModus = false;
			FunktionenCore.ProgrammArgumente.OleModus = false;

			// A non-zero result is only logged as a warning and does not stop the start.
			if (stammdatenUpdate.AutomatischesStammdatenUpdate(out meldung) != 0)
			{
				FunktionenCore.ProgrammLogger.Warn(meldung);
			}

			// This restores the saved state. It runs after the update returns normally, not on an
			// exception.
			System.Environment.ExitCode = tempEx;
			FunktionenCore.ProgrammArgumente.DialogModus = tempDB;
			FunktionenCore.ProgrammArgumente.OleModus = tempOM;
		}

		/// <summary>
		/// Setzt die Programmversionen in der Konfigurationsdatei
		/// </summary>
		private static void SetzeVersionenInKonfiguration()
		{
			// daVersion and sonstigesMsg are reused by all three lookups. Each property takes the
			// value right after its own call, or "?" when that lookup fails. For example, if the
			// Setup lookup fails, Assistent becomes "?" while Dakota still receives its version.
			string daVersion, sonstigesMsg;
			var versionsInfo = new VersionsInformation
			{
				Assistent = !FunktionenCore.ErmittleProgrammVersion(
					ProgArg.ProgramTypEnum.Setup, out daVersion, out sonstigesMsg) ? "?" : daVersion,
				Dakota = !FunktionenCore.ErmittleProgrammVersion(
					ProgArg.ProgramTypEnum.Dakota, out daVersion, out sonstigesMsg) ? "?" : daVersion,
				Zertifikatsverwaltung = !FunktionenCore.ErmittleProgrammVersion(
					ProgArg.ProgramTypEnum.Zertifikatsverwalter, out daVersion, out sonstigesMsg) ? "?" : daVersion,
				Build = FunktionenCore.ProgrammTitel
			};

			// A failed write is logged and does not end the start.
			if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetVersion(string.Empty, versionsInfo, out sonstigesMsg))
			{
				FunktionenCore.ProgrammLogger.Warn(sonstigesMsg);
			}
		}

		/// <summary>
		/// nach getroffener Auswahl für die Programmfunktion, wird diese hier aufgrufen  
		/// </summary>
		private void ProgramAktionStarten()
		{
			string meldung;
			// Each case reads its inputs from FunktionenCore.ProgrammArgumente and reports through
			// System.Environment.ExitCode. Cases that open a GUI without assigning a code leave
			// the current value, which is normally the 0 from the constructor.
			switch (FunktionenCore.ProgrammArgumente.Programmfunktion)
			{
				// For these functions the exit code chosen by ModifiziereProgrammFunktion becomes
				// the process code, and the stored error text is logged. ManuellerNeustart only
				// arrives here when Start did not return early.
				case ProgArg.ProgramFunctionEnum.ManuellerNeustart:
				case ProgArg.ProgramFunctionEnum.Rueckmeldung:
					System.Environment.ExitCode = FunktionenCore.ProgrammArgumente.ExitCode;
					FunktionenCore.ProgrammLogger.Warn(FunktionenCore.ProgrammArgumente.Fehlermeldung);
					break;
				case ProgArg.ProgramFunctionEnum.DatenSichern:
				{
					// The argument-supplied directory wins, and the configured backup directory
					// applies only when it is null or empty. Only the non-dialog branch uses the
					// result, because the dialog chooses its own target.
					string zielVerzeichnis = FunktionenCore.ProgrammArgumente.BackupVerzeichnis;
					if (string.IsNullOrEmpty(zielVerzeichnis))
					{
						zielVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
					}

					if (FunktionenCore.ProgrammArgumente.DialogModus)
					{
						var gui = new DakotaGui(!WindowsFormsAktiviert);
						gui.DatenSichernExtern();
					}
					else
					{
						var sicherung = new Sicherung();

						// The silent backup writes its result to BackupErgebnisDatei. Its message
						// is not evaluated, so the exit code stays as it was.
						sicherung.ErstelleSicherung(
							null,
							zielVerzeichnis,
							FunktionenCore.ProgrammArgumente.BackupErgebnisDatei,
							false,
							null,
							out meldung);
					}
				}
					break;
				case ProgArg.ProgramFunctionEnum.DatenSichernVorStart:
				{
					// The GUI is skipped only when no backup is needed and a result file was
					// named. In that case an empty result file is written and the code is forced
					// to 0. A missing result file path opens the dialog even when no backup is
					// needed.
					if (Sicherung.SicherungNotwendig() == false &&
					    !string.IsNullOrEmpty(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei))
					{
						Sicherung.SchreibeSicherungsErgebnisDatei(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, out meldung);
						if (!string.IsNullOrEmpty(meldung))
						{
							FunktionenCore.ProgrammLogger.Warn(meldung);
						}
						System.Environment.ExitCode = 0;
					}
					else
					{
						var gui = new DakotaGui(!WindowsFormsAktiviert);
						gui.DatenSichernExtern();
					}
				}
					break;
				case ProgArg.ProgramFunctionEnum.ZertifizierungsantragAIStellen:
					System.Environment.ExitCode =
						new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(null, null, true);
					break;
				case ProgArg.ProgramFunctionEnum.AntragsdateiNeuerstellen:
					// A fresh start frame is shown only for Dakota with an active certificate
					// whose request is still unassigned. All other cases file a new request for
					// the active certificate, which may be null here.
					if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.Dakota && 
						FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null &&
						FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Unzugeordnet)
					{
						var gui = new DakotaGui(!WindowsFormsAktiviert);
						System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.StartFrame);   
					}
					else
					{
						System.Environment.ExitCode =
							new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(
								null,
								FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
								true);
					}
					break;
				case ProgArg.ProgramFunctionEnum.Verlaengerungsantrag:
					// Same request path as above, but with false as the last argument. The exit
					// code comes from the request dialog.
					System.Environment.ExitCode =
						new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(
							null,
							FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
							false);
					break;
				case ProgArg.ProgramFunctionEnum.ZertifikatsStatusAbfragen:
					// The exit code comes directly from the certificate status of the
					// configuration.
					System.Environment.ExitCode = new ZertifikatsStatus().ExitCodeZumZertifikatsStatusDerKonfiguration();
					break;
				case ProgArg.ProgramFunctionEnum.StatusAnfordern:
				{
					// This call also covers OLE and dialog starts where Start's first call already
					// ran. The flag makes the repeat a no-op.
					WindowsFormsAktivieren();
					var statusAbfrage = new StatusAbfrageForm
					{
						Text = FunktionenCore.ProgrammTitel + " - Statusabfrage erstellen",
						ShowInTaskbar = true,
						StartPosition = FormStartPosition.CenterScreen,
						cmdAbbrechen = {Visible = true}
					};

					// Cancel yields 6. After OK, a code still at 0 is also turned into 6, so only
					// a non-zero code set during the dialog survives.
					var result = statusAbfrage.ShowDialog();
					if (result != DialogResult.OK)
					{
						System.Environment.ExitCode = 6;
						return;
					}

					if (System.Environment.ExitCode == 0)
					{
						System.Environment.ExitCode = 6;
						return;
					}

					break;
				}
				case ProgArg.ProgramFunctionEnum.ExtraRuecknahmeExtern:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.ExtraRuecknahmeExtern);
				}
					break;
				case ProgArg.ProgramFunctionEnum.IhContactEinstellungen:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					gui.EinstellungenAnzeigenExtern();
				}
					break;
				case ProgArg.ProgramFunctionEnum.DatenAnnahmeStelleExtern:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.DatenAnnahmeStelle);
				}
					break;
				case ProgArg.ProgramFunctionEnum.RuecksetzSelektionAnzeigen:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.RuecksetzSelektionAnzeigen);
				}
					break;
				case ProgArg.ProgramFunctionEnum.ExtraVersandExtern:
				case ProgArg.ProgramFunctionEnum.MituVersandExtern:
					// The progress form is shown only when the arguments ask for it. The same
					// pipeline handles both send functions and receives the function to tell them
					// apart.
					var extRV = new eXTra(FunktionenCore.ProgrammLogger)
					{
						ZeigeFortschrittsFormularAn = FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen
					};
					var leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
					var dateiVersand = new DateiVersand();
					var verarbeiten = new Verarbeiten(extRV, leseExtraReponse, dateiVersand);

					// The exit code comes from the processing pipeline. Any message is logged but
					// does not change that code.
					System.Environment.ExitCode = verarbeiten.VerarbeiteDateien(FunktionenCore.ProgrammArgumente.Programmfunktion, out meldung);
					if (!string.IsNullOrEmpty(meldung))
					{
						FunktionenCore.ProgrammLogger.Warn(meldung);
					}

					break;
				case ProgArg.ProgramFunctionEnum.ZertifizierungsantragSchluesselerstellung:
				{
					// Without a GUI mode the interactive assistant reads the file instead. Execute
					// and OLE modes process the named file directly.
					if (FunktionenCore.ProgrammArgumente.ExecuteModus || FunktionenCore.ProgrammArgumente.OleModus)
					{
						var stammdatenUpdate = new StammdatenUpdate();
						var tempVerz = Helper.GetTempDirectory();
						// The list starts with the file named in the arguments.
						// LadeZertifikatsDateiHerunter gets it by ref and may replace or extend it
						// before processing.
						var ds = new List<string>
						{
							FunktionenCore.ProgrammArgumente.AnnahmestellenDatei
						};

						StammdatenUpdate.LadeZertifikatsDateiHerunter(ref ds);

						// The files are processed against the active certificate into a temporary
						// directory. A failure is reported only in OLE mode, and in Execute mode
						// it passes silently.
						if (!stammdatenUpdate.VerarbeiteZertifikatsDatei(
							ds,
							FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
							string.Empty,
							tempVerz,
							out meldung))
						{
							if (FunktionenCore.ProgrammArgumente.OleModus)
							{
								MsgBox.Show(
									meldung,
									FunktionenCore.ProgrammTitel,
									TaskDialogCommonIcon.Warning,
									"Annahmestellen einlesen",
									meldung);
								FunktionenCore.ProgrammLogger.Warn(meldung);

								// Inside this case the function check decides whether the failure
								// ends here with 6. Otherwise processing falls through to the
								// break.
								if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Standard)
								{
									System.Environment.ExitCode = 6;
									return;
								}
							}
						}
						else if (FunktionenCore.ProgrammArgumente.OleModus)
						{
							string erg =
								"Die Annahmestellendatei wurde erfolgreich eingelesen!";

							MsgBox.Show(
								erg,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Information,
								"Annahmestellen einlesen",
								erg);
							// The success message also appears only in OLE mode, and the code is
							// set to 0 under the same function check.
							if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Standard)
							{
								System.Environment.ExitCode = 0;
								return;
							}
						}
					}
					else
					{
						var antrag = new DakotaGui.AnnahmeStellen();
						var form = new AnnahmeStellenAssistentForm();
						antrag.Einlesen(form);
					}
				}
					break;
				case ProgArg.ProgramFunctionEnum.ZertifJetztConfGeh:
				case ProgArg.ProgramFunctionEnum.ZertifJetztOhneConfGeh:
				{
					// ---ZertifizierungsAntwort einlesen

					if (FunktionenCore.ProgrammArgumente.ExecuteModus || FunktionenCore.ProgrammArgumente.OleModus)
					{
						WindowsFormsAktivieren();

						// ---bei mehr als einen Zertifizierungsantrag

						string fileExt = string.Empty;
						string fileName = string.Empty;
						try
						{
							// Path methods can throw on invalid path characters. The empty catch
							// leaves both values empty, which simply skips the key search below.
							fileExt = Path.GetExtension(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);
							fileName = Path.GetFileNameWithoutExtension(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);
						}
						catch
						{}

						Zertifikat sZert = null;
						// prüfen, ob die ZertifizierungsantwortDatei ein selbst generierter Schlüssel aus Dakota-Assistent ist
						if (!String.IsNullOrEmpty(fileExt) && (String.Compare(fileExt, ".p7c", StringComparison.OrdinalIgnoreCase) == 0) &&
							!String.IsNullOrEmpty(fileName) )
						{
							foreach (Zertifikat currZert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
							{
								// nur bei beantragten Zertifikaten den selbst generierten Schlüssel einlesen
								if (currZert.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Beantragt && 
									fileName.StartsWith(currZert.ZertifizierungsAntrag.Id.Substring(0,8), StringComparison.OrdinalIgnoreCase))
								{
									sZert = currZert;
									break;
								}
							}
						}

						// kein selbst generierter Schlüssel => aktuelles Zertifikat verwenden
						if (sZert == null)
							sZert = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

						// The chosen certificate is passed both as a property and as an argument
						// to Einlesen. A failed read ends the case with 16 and skips the backup.
						var zzAntwEins = new DakotaGui.ZertifizierungsAntwortEinlesen(!WindowsFormsAktiviert)
						{
							AktivesZertifikat = sZert
						};

						if (
							!zzAntwEins.Einlesen(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei, sZert))
						{
							System.Environment.ExitCode = 16;
							return;
						}

						// ---nach automatisch gesetztem Zertifikat eine Sicherung machen

						var sicherung = new Sicherung();
						// After an answer has been read, a backup tied to the chosen certificate
						// is written to the configured backup directory. Its message is not
						// evaluated.
						sicherung.ErstelleSicherung(null,
							FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup,
							string.Empty,
							false,
							sZert,
							out meldung);
					}
					else
					{
						if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.Dakota)
						{
							var gui = new DakotaGui(!WindowsFormsAktiviert);
							gui.ZeigeHinweisAufZertifizierungsantwortEinlesenAnExtern();
							// The start frame opens only when the hint dialog left 0 and the
							// function was not originally ZertifAntwortMitAssi, which Start saved
							// before rewriting the function.
							if (System.Environment.ExitCode == 0 &&
								FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion !=
								ProgArg.ProgramFunctionEnum.ZertifAntwortMitAssi)
							{
								System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.StartFrame);
							}
						}
						else
						{
							// Because success breaks and failure returns, Einlesen runs at most
							// once, namely for the first non-deleted requested certificate. When
							// no certificate matches, nothing is read and the code stays
							// unchanged.
							foreach (var currZert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
							{
								if (!currZert.IstGeloescht && (
									currZert.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Beantragt) )
									{
									var antwort = new DakotaGui.ZertifizierungsAntwortEinlesen(!WindowsFormsAktiviert);
									antwort.Einlesen(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei, currZert);

									if (System.Environment.ExitCode == 0)
									{
										break;
									}
									else{
										System.Environment.ExitCode = 6;
										return;
									}
								}
							}
						}
					}
				}
					break;
				case ProgArg.ProgramFunctionEnum.DatenWiederherstellen:
				{
					if (FunktionenCore.ProgrammArgumente.DialogModus)
					{
						var gui = new DakotaGui(!WindowsFormsAktiviert);
						gui.DatenWiederherstellenExtern();
					}
					else
					{
						// The restore works on the loaded configuration. An invalid backup file is
						// logged, shown in OLE mode, and ends the case with 14.
						var restore = new Restore(FunktionenCore.Konfiguration);

						if (!restore.BackupDateiGueltig(FunktionenCore.ProgrammArgumente.BackupDatei, out meldung))
						{
							FunktionenCore.ProgrammLogger.Warn(meldung);
							if (FunktionenCore.ProgrammArgumente.OleModus)
							{
								MsgBox.Show(
									meldung,
									FunktionenCore.ProgrammTitel,
									TaskDialogCommonIcon.Warning,
									"Sicherung importieren",
									meldung);
							}
							System.Environment.ExitCode = 14;
							return;
						}

						// The target directory comes from the arguments first. When it is empty,
						// OLE mode asks a progress form for it and other modes call
						// ErmittleZielVerzeichnis. A failed form or any returned message ends with
						// 14.
						string zielVerzeichnis = FunktionenCore.ProgrammArgumente.RestoreVerzeichnis;
						if (string.IsNullOrEmpty(zielVerzeichnis))
						{
							if (FunktionenCore.ProgrammArgumente.OleModus)
							{
								var restoreForm = new DatenSicherungImportFortschrittForm
								{
									Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.ZielVerzeichnisErmitteln,
									BackupDatei = FunktionenCore.ProgrammArgumente.BackupDatei,
									ShowInTaskbar = true,
									Text = FunktionenCore.ProgrammTitel + " Sicherung importieren"
								};
								restoreForm.ShowDialog();
								meldung = restoreForm.FehlerMeldung;
								zielVerzeichnis = restoreForm.ZielVerzeichnis;
								if (!restoreForm.Ergebnis)
								{
									FunktionenCore.ProgrammLogger.Warn(meldung);
									if (FunktionenCore.ProgrammArgumente.OleModus)
									{
										MsgBox.Show(
											meldung,
											FunktionenCore.ProgrammTitel,
											TaskDialogCommonIcon.Warning,
											"Sicherung importieren",
											meldung);
									}
									System.Environment.ExitCode = 14;
									return;
								}
							}
							else
							{
								zielVerzeichnis = restore.ErmittleZielVerzeichnis(FunktionenCore.ProgrammArgumente.BackupDatei, out meldung);

								if (!string.IsNullOrEmpty(meldung))
								{
									FunktionenCore.ProgrammLogger.Warn(meldung);
									System.Environment.ExitCode = 14;
									return;
								}
							}
						}

						// The backup's Bezeichnung is used as the label, and IdSicherung replaces
						// it when it is null or empty.
						var sBez = restore.Bezeichnung;
						var idSicher = restore.IdSicherung;
						if (String.IsNullOrEmpty(sBez))
							sBez = idSicher;

						int ex;
						// OLE mode runs the import in a progress form and reports the outcome in a
						// message box. Other modes restore directly. Both paths keep their code in
						// ex until the end of the case.
						if (FunktionenCore.ProgrammArgumente.OleModus)
						{
							var restoreForm = new DatenSicherungImportFortschrittForm
							{
								Funktion = DatenSicherungImportFortschrittForm.EnmFunktion.Sicherung,
								BackupDatei = FunktionenCore.ProgrammArgumente.BackupDatei,
								ZielVerzeichnis = zielVerzeichnis,
								Bezeichnung = sBez,
								ShowInTaskbar = true,
								Text = FunktionenCore.ProgrammTitel + " Sicherung importieren"
							};
							restoreForm.ShowDialog();
							meldung = restoreForm.FehlerMeldung;
							ex = restoreForm.ExitCode;
							if (restoreForm.Ergebnis)
							{
								string erg =
									"Die Sicherung wurde erfolgreich importiert!";

								MsgBox.Show(
									erg,
									FunktionenCore.ProgrammTitel,
									TaskDialogCommonIcon.Information,
									"Sicherung importieren",
									erg);
							}
							else
							{
								MsgBox.Show(
									meldung, 
									FunktionenCore.ProgrammTitel, 
									TaskDialogCommonIcon.Warning, 
									"Sicherung importieren", 
									meldung);
							}
						}
						else
						{
							ex = restore.SicherungWiederherstellen(FunktionenCore.ProgrammLogger, FunktionenCore.ProgrammArgumente.BackupDatei, zielVerzeichnis, sBez, out meldung);
						}

						// ggf. die Registrierung in der Registrierung.xml anpassen
						string fehler;
						// The configuration is read again because the restore may have replaced
						// it. The registration update runs only when that read succeeds and
						// registration is required.
						if (FunktionenCore.LeseKonfiguration(out fehler) &&
							FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich )
						{
							DateTime? dtLR;
							string registrierTestAntwortDatei;
							var rk = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
							{
								Logger = FunktionenCore.ProgrammLogger,
								SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
								Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
							};
							rk.AktualisiereRegistrierDaten(out registrierTestAntwortDatei, out dtLR, out meldung);
							var reg = new Registrierung();
							// When RegistrierungCore already returned a message, the second update
							// is skipped by short-circuit evaluation and that message is logged
							// instead.
							if (!String.IsNullOrEmpty(meldung) ||
								!reg.AktualisiereRegistrierDaten(out dtLR, out meldung) )
							{
								FunktionenCore.ProgrammLogger.Warn(meldung);
							}
							else
							{
								// für die Prüfung der Lizenz, das Registrierdatum in Core setzen
								FunktionenCore.RegistrierDatum = dtLR;
								
								bool istNeuProduziert;
								StammdatenServerResponse sdSr = null;
								var serverSDanfrage = new StammdatenServerAnbindung();
								// The new registration date is stored first, so a later licence
								// check uses it. The master data server is then queried with the
								// returned test answer file, and a response is kept only when it
								// is not null.
								if (!serverSDanfrage.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierTestAntwortDatei, out sdSr, out istNeuProduziert, out meldung))
								{
									FunktionenCore.ProgrammLogger.Warn(meldung);
								}
								else if (sdSr != null)
								{
									FunktionenCore.StammdatenServerResponse = sdSr;
								}
							}
						}
						// The restore result becomes the exit code. Failures in the registration
						// follow-up above are only logged and never change it.
						System.Environment.ExitCode = ex;
					}
				}
					break;
				case ProgArg.ProgramFunctionEnum.StammdatenUpdaten:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					gui.StammdatenUpdateExtern();
				}
					break;
				case ProgArg.ProgramFunctionEnum.AutomatischesStammdatenUpdate:
				{
					var stammdatenUpdate = new StammdatenUpdate();
					// The exit code is the update's own return value, unlike the start-time
					// update, which restores the previous code.
					System.Environment.ExitCode = stammdatenUpdate.AutomatischesStammdatenUpdate(out meldung);
				}
					break;
				case ProgArg.ProgramFunctionEnum.FestlegenStammdatenUrl:
				{
					var stammdatenUpdate = new StammdatenUpdate();
					// When processing the file fails, a full automatic update is tried as a
					// fallback. The warning is shown and logged only when that fallback also
					// returns non-zero or the function check fails. The text puts two line breaks
					// between the headline and the message.
					if (!stammdatenUpdate.VerarbeiteStammdatenDatei(
							null, 
							FunktionenCore.ProgrammArgumente.StammdatenDatei, 
							out meldung))
					{
						if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.FestlegenStammdatenUrl ||
							stammdatenUpdate.AutomatischesStammdatenUpdate(out meldung) != 0)
						{
							string erg =
								string.Format(StringHelper.FormatProvider, "Die Stammdatendatei kann nicht verarbeitet werden!{0}{0}{1}",
											  Environment.NewLine, meldung);

							MsgBox.Show(
								null,
								erg,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Warning,
								"Stammdatenupdate",
								erg);
							FunktionenCore.ProgrammLogger.Warn(erg);
							return;
						}
					}

				}
					break;
				case ProgArg.ProgramFunctionEnum.ExtraUmstellung:
				{
					var gui = new DakotaGui(!WindowsFormsAktiviert);
					gui.VersandArtAendern(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
				}
					break;
				case ProgArg.ProgramFunctionEnum.StandardSetzen:
				{
					var verw = new DakotaGui.ZertifikateVerwalten();
					System.Environment.ExitCode = verw.StandardZertifikatSetzen(FunktionenCore.ProgrammArgumente.IdStandardZertifikat);
				}
					break;
				case ProgArg.ProgramFunctionEnum.ZertifIDAnzeigen:
				case ProgArg.ProgramFunctionEnum.ZertifVerwaltungExt:
				{
					// Unlike WindowsFormsAktivieren, this enables visual styles regardless of
					// dialog or OLE mode, because certificate management always shows a window.
					if (!WindowsFormsAktiviert)
					{
						WindowsFormsAktiviert = true;
						Application.EnableVisualStyles();
						Application.SetCompatibleTextRenderingDefault(false);
					}
					var zertV = new DakotaGui.ZertifikateVerwalten();
					zertV.ZertifikateAnzeigen();
				}
					break;
				case ProgArg.ProgramFunctionEnum.Standard:
					{
						// Under Standard, Dakota opens its start frame and Zertifikatsverwalter
						// does nothing here. Any other program type is logged and gets 16.
						switch (FunktionenCore.ProgrammArgumente.Programmtyp)
						{
							case ProgArg.ProgramTypEnum.Dakota:
							{
								var gui = new DakotaGui(!WindowsFormsAktiviert);
								System.Environment.ExitCode = gui.Start(MenueAuswahlEnum.StartFrame);
							}
								break;
							case ProgArg.ProgramTypEnum.Zertifikatsverwalter:
								break;
							default:
								FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Funktion nicht implementiert! Programm: {0}, Funktion {1}", FunktionenCore.ProgrammArgumente.Programmtyp, FunktionenCore.ProgrammArgumente.Programmfunktion));
								System.Environment.ExitCode = 16;
								break;
						}
					}
					break;
				// Every function without a case is logged with program type and function and ends
				// with 16.
				default:
					FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Funktion nicht implementiert! Programm: {0}, Funktion {1}", FunktionenCore.ProgrammArgumente.Programmtyp, FunktionenCore.ProgrammArgumente.Programmfunktion));
					System.Environment.ExitCode = 16;
					break;
			}
		}

		/// <summary>
		/// prüft, ob die aktuell ausgelieferten Testdaten noch gültig sind; 
		/// bei Ungültigkeit wird kein Anmeldung am Kundenserver gemacht, (Meldung am Anwender) und wird mit einer entsprechendem Exitcode das Programm beendet 
		/// </summary>
		private bool PruefeLizenz()
		{

			// Without required registration the licence counts as valid, and no server query or
			// response update takes place.
			if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
			{
				return true;
			}

			string meldung;
			// The registration file in the variant's system directory is sent to the master data
			// server and is also offered to the user in the licence dialog.
			var daten = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
			StammdatenServerResponse sdS;
			var stammServAnfr = new StammdatenServerAnbindung();

			bool datenAufServerGesendet;
			bool registrTestAntworDateiEingelesen = false;
			if (!stammServAnfr.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, daten, out sdS, out datenAufServerGesendet, out meldung))
			{
				if (!string.IsNullOrEmpty(meldung))
				{
					FunktionenCore.ProgrammLogger.Warn(meldung);
				}

				// On a failed query, dialog and OLE modes always end with false unless the user
				// reads in an answer file for a licence that is not yet released. The codes are 6
				// for a rejected answer file or a general failure, and 50 when the connection
				// period was exceeded.
				if (FunktionenCore.ProgrammArgumente.DialogModus || 
					FunktionenCore.ProgrammArgumente.OleModus)
				{
					if (sdS != null && sdS.LizenzPruefung == LizenzPruefungsErgebnisEnum.LicenseNotReady)
					{
						var antwDat = new AntwortDateiForm();
						antwDat.RegistrierungsDatei = daten;
						antwDat.Text = "Lizenz noch nicht freigeschaltet";
						antwDat.lblInfo1.Text = "Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die";
						antwDat.lblDatei.Text =  "Registrierungsdatei";
						antwDat.lblInfo2.Text  = "per E-Mail an Ihr Softwarehaus, um " + 
												Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
												" freischalten zu lassen." + Environment.NewLine + "Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";

						// The dialog is owned by the splash form when one exists, so it stays on
						// top of it during the start.
						Control splashF = null;
						if (SplashFormular != null)
							splashF = SplashFormular;

						antwDat.ShowDialog(splashF);

						registrTestAntworDateiEingelesen = antwDat.AntwortDateiEingelesen;

						if (!registrTestAntworDateiEingelesen)
						{
							System.Environment.ExitCode = 6;
							return false;
						}
					}
					else
					{
						if (stammServAnfr.VerbindungsfristUeberschritten)
						{
							// Both the log line and the message box use a fixed period of 10 days
							// as their first placeholder. The box adds the configured server URL
							// and the variant name.
							FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Verbindung zum Stammdaten-Server konnte seit mehr als {0} Tagen nicht hergestellt werden",
																			 10));

							string erg2 =
								string.Format(StringHelper.FormatProvider, 
								"Die Verbindung zum Stammdaten-Server konnte seit mehr als {0} Tagen nicht hergestellt werden!" +
								"{1}{1}" +
								"Führen Sie folgende Schritte zur Lösung des Problems aus:" + 
								"{1}" +
								"{1}" +
								"1. Stellen Sie eine Verbindung mit dem Internet her." +
								"{1}" +
								"{1}" +
								"2. Stellen Sie sicher, dass der Zugriff auf die URL \"{2}\" nicht durch eine Sicherheitssoftware blockiert wird." + 
								"{1}" +
								"{1}" +
								"3. Starten Sie {3} erneut, um die geänderten Einstellungen zu prüfen." +
								"{1}" +
								"{1}" +
								"{3} wird jetzt beendet.",
								  10,
								  Environment.NewLine,
								  FunktionenCore.KonfigurationGesamt.KuServer.StandardVerbindung.Url,
								  Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));

							MsgBox.Show(
								erg2,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Warning,
								"Lizenzprüfung",
								erg2);

							System.Environment.ExitCode = 50;
							return false;
						}
						else
						{
							MsgBox.Show(
								meldung,
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Warning,
								"Lizenzprüfung",
								meldung);
							System.Environment.ExitCode = 6;
							return false;
						}

					}
				}
				else if (sdS == null || sdS.LizenzPruefung != LizenzPruefungsErgebnisEnum.LicenseNotReady)
				{
					if (stammServAnfr.VerbindungsfristUeberschritten)
					{
						string erg2 =
							string.Format(StringHelper.FormatProvider, "Die Verbindung zum Stammdaten-Server konnte seit mehr als {0} Tagen nicht hergestellt werden.",
										  10);
						FunktionenCore.ProgrammLogger.Warn(erg2);
						if (FunktionenCore.ProgrammArgumente.Programmfunktion ==
							ProgArg.ProgramFunctionEnum.MituVersandExtern ||
							FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ExtraVersandExtern)
						{
							System.Environment.ExitCode = 50;
							return false;
						}
					}
					else
					{
						System.Environment.ExitCode = 6;
						return false;
					}
				}
			}

			// This warning does not depend on whether the query succeeded. It appears whenever
			// data was reported as sent and no answer file was read in the dialog above.
			if (datenAufServerGesendet && !registrTestAntworDateiEingelesen)
			{
				string erg =
					string.Format(StringHelper.FormatProvider, "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden!");
				FunktionenCore.ProgrammLogger.Warn(erg);
				if (FunktionenCore.ProgrammArgumente.DialogModus ||
					FunktionenCore.ProgrammArgumente.OleModus)
				{
					MsgBox.Show(
						erg,
						FunktionenCore.ProgrammTitel,
						TaskDialogCommonIcon.Warning,
						"Lizenzprüfung",
						erg);
				}
			}

			// The response is stored even when it is null, so
			// FunktionenCore.StammdatenServerResponse always reflects this check.
			FunktionenCore.StammdatenServerResponse = sdS;

			return true;
		}

		/// <summary>
		/// wenn erforderlich wird Dakota bzw. Dakota eXTra registriert
		/// </summary>
		/// <param name="kundenServer">IKundenServer</param>
		/// <param name="datenUebertragen">datenUebertragen</param>
		/// <returns>Bei Erfolg true</returns>
		private bool RegistriereDakota(IKundenServer kundenServer, out bool datenUebertragen)
		{
			// True in datenUebertragen sagt aus, dass die Daten an den Server gesendet wurden, 
			// lässt sich aber nicht auf eine erfolgreiche Übertragung schließen,
			// False sagt aus, dass die Daten nicht an den Server gesendet wurden, es sind auch
			// keine Fehler aufgetreten

			datenUebertragen = false;

			// When no registration is needed, a dummy registration is written and data counts as
			// transferred. This lets Start skip the licence check.
			if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
			{
				var anw = new Registrierung();
				string erg;
				if (!anw.ErzeugeDummyRegistrierung(out erg))
				{
					FunktionenCore.ProgrammLogger.Warn(erg);
				}
				datenUebertragen = true;
				return true;
			}

			// Each early return below counts as success and leaves datenUebertragen false. That
			// covers other program types, ignored functions, no retry needed, and an existing
			// registration.
			if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Dakota &&
				FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Zertifikatsverwalter &&
				FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Setup)
			{
				return true;
			}

			if (FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
			{
				return true;
			}
		
			var stammServerAnw = new StammdatenServerAnbindung();
			var reg = new Registrierung();

			// ServerVerbindung muss erneut versucht werden ?
			if (!stammServerAnw.ServerAnbindungErneutVersuchen())
			{
				return true;
			}

			// keine erneute Registrierung bei bereits vorhandener Registrierung notwendig
			if( reg.IstRegistriert())
			{
				return true;
			}

			AnfrageErgebnisEnum anfrageErgebnis;
			ProxyEinstellung proxyEinstellung;
			// The reachability query repeats as long as it does not report Success and
			// StammdatenserverNichtErreichbar returns true. The proxy dialog runs only for a
			// failed query and is set to dialog mode in dialog or OLE starts.
			do
			{
				string statusInfoUrl;
				anfrageErgebnis = kundenServer.StammdatenServerErreichbar(
                    FunktionenCore.KonfigurationGesamt.KuServer,
                    FunktionenCore.KonfigurationGesamt.ProxyKonfiguration,
					null, 
					out statusInfoUrl);
				proxyEinstellung = new ProxyEinstellung
				{
					DialogModus = FunktionenCore.ProgrammArgumente.DialogModus ||
					              FunktionenCore.ProgrammArgumente.OleModus 
				};
			} while (anfrageErgebnis != AnfrageErgebnisEnum.Success &&
			         proxyEinstellung.StammdatenserverNichtErreichbar(SplashFormular, anfrageErgebnis));

			// Even a successful registration fails when no certificate exists and the server has
			// been tried but never reached. Serveranbindung.xml is then deleted and the code set
			// to 10.
			if (reg.RegistriereDakota(SplashFormular, kundenServer, out datenUebertragen))
			{ 
				// falls kein Zertifikat vorhanden ist, darf es nur nach der Serverfrist weiter gehen
				// sonst kann keine Registrierungsanfrage an den Server gesendet werden
				// (zu diesem Zeitpunkt ist nicht bekannt, ob im Laufe des Programmablaufs ein Zertifikat beantragt wird)
				if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
				{
					if(stammServerAnw.LetzterVerbindungsVersuch != null &&
					   stammServerAnw.LetzterErfolgreicherVerbindungsVersuch == null)
					{
						Helper.LoescheDatei(Path.Combine(
							FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
							"Serveranbindung.xml"));

						System.Environment.ExitCode = 10;
						if (FunktionenCore.ProgrammArgumente.DialogModus ||
							FunktionenCore.ProgrammArgumente.OleModus)
						{
							MsgBox.Show(
								SplashFormular,
								MessageBoxIcon.Error,
								"Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
								FunktionenCore.ProgrammTitel,
								TaskDialogCommonIcon.Error,
								"Kommunikation mit dem Stammdaten-Server",
								"Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
								MessageBoxButtons.OK);
						}
						return false;
					}
				}
				return true;
			}
			// A failed registration that sent nothing, with no certificate and a server never
			// reached, gets the same handling as above: file deleted, code 10, message in dialog
			// or OLE mode.
			if (datenUebertragen == false && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
			{
				if (stammServerAnw.LetzterVerbindungsVersuch != null &&
				    stammServerAnw.LetzterErfolgreicherVerbindungsVersuch == null)
				{
					Helper.LoescheDatei(Path.Combine(
						FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
						"Serveranbindung.xml"));

					System.Environment.ExitCode = 10;
					if (FunktionenCore.ProgrammArgumente.DialogModus ||
					    FunktionenCore.ProgrammArgumente.OleModus)
					{
						MsgBox.Show(SplashFormular,
							MessageBoxIcon.Error,
							"Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
							FunktionenCore.ProgrammTitel,
							TaskDialogCommonIcon.Error,
							"Kommunikation mit dem Stammdaten-Server",
							"Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
							MessageBoxButtons.OK);
					} 
					return false;
				}
			}

			// When the code is already non-zero, the method returns false with that code. The code
			// is 0 here only when no earlier step set one.
			if (System.Environment.ExitCode == 0)
			{
				if (FunktionenCore.ProgrammArgumente.Programmfunktion ==
				    ProgArg.ProgramFunctionEnum.ZertifikatsStatusAbfragen)
				{
					System.Environment.ExitCode = new ZertifikatsStatus().ExitCodeZumZertifikatsStatusDerKonfiguration();
				}
				else
				{
					// true is returned only when no retry is due, no connection is necessary, the
					// period is not exceeded, and the stored response is missing or has a result
					// other than Unknown. Every other combination falls through to 10.
					if (!stammServerAnw.ServerAnbindungErneutVersuchen() &&
					    !stammServerAnw.ServerAnbindungIstNotwendig &&
						!stammServerAnw.VerbindungsfristUeberschritten)
						if (FunktionenCore.StammdatenServerResponse == null ||
							FunktionenCore.StammdatenServerResponse.LizenzPruefung !=
							LizenzPruefungsErgebnisEnum.Unknown)
							return true;
					System.Environment.ExitCode = 10;
				}
			}
			return false;
		}

		/// <summary>
		/// nach getroffener Auswahl für die Programmfunktion, prüft diese Funktion anhand der vorhandenen Zertifikate die Warnzeiten
		/// um entsprechend diese Fristen zu berücksichtigen 
		/// </summary>
		private static void ModfiziereExitcode()
		{
			// Setup and Zertifikatsverwalter never reach the warning check. Dakota skips it for
			// the listed functions and for certain error codes. Any other program type throws
			// ArgumentOutOfRangeException.
			switch (FunktionenCore.ProgrammArgumente.Programmtyp)
			{
				case ProgArg.ProgramTypEnum.Setup:
				case ProgArg.ProgramTypEnum.Zertifikatsverwalter:
					return;
				case ProgArg.ProgramTypEnum.Dakota:
					if (FunktionenCore.ProgrammArgumente.Programmfunktion ==
						ProgArg.ProgramFunctionEnum.ZertifJetztConfGeh ||
						FunktionenCore.ProgrammArgumente.Programmfunktion ==
						ProgArg.ProgramFunctionEnum.ZertifJetztOhneConfGeh ||
						FunktionenCore.ProgrammArgumente.Programmfunktion ==
						ProgArg.ProgramFunctionEnum.IhContactEinstellungen ||
						FunktionenCore.ProgrammArgumente.Programmfunktion ==
						ProgArg.ProgramFunctionEnum.ZertifikatsStatusAbfragen ||
						FunktionenCore.ProgrammArgumente.Programmfunktion ==
						ProgArg.ProgramFunctionEnum.StandardSetzen)
					{
						return;
					}

					// For StatusAnfordern only 16 skips the check. Codes 14, 18 and 10 therefore
					// still run it, as does the 6 that an aborted status dialog sets.
					if (FunktionenCore.ProgrammArgumente.Programmfunktion !=
						ProgArg.ProgramFunctionEnum.StatusAnfordern)
					{
						// bei Fehler wird weitere Abfrage der Exit-Codes übersprungen
						if (System.Environment.ExitCode == 16)
						{
							return;
						}

						if (System.Environment.ExitCode == 14)
						{
							return;
						}

						if (System.Environment.ExitCode == 18)
						{
							return;
						}
						
						if (System.Environment.ExitCode == 10)
						{
							return;
						}
					}
					else
					{
						if (System.Environment.ExitCode == 16)
						{
							return;
						}
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Prüfung der Zertifikate nach den aktuellen Fristen

			ZertifikatsStatus.ZertifikatInDerWarnzeit();

		}

		/// <summary>
		/// zeigt beim Standardstart den Startbildschirm an
		/// </summary>
		private void ZeigeStartbildschirmAn()
		{
			// The splash is shown only for a Standard start, so scripted functions run without a
			// window.
			if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Standard)
			{
				return;
			}

			SplashFormular = new SplashForm
			{
				Text = FunktionenCore.ProgrammTitel,
				lblInfo = {Text = "starte " + FunktionenCore.ProgrammTitel, Visible = true}
			};
			// The start runs on the UI thread before any message loop, so Update forces the form
			// to paint now instead of waiting for queued paint messages.
			SplashFormular.Show();
			SplashFormular.Update();
			SplashFormular.BringToFront();
		}

		/// <summary>
		/// zeigt eine Information auf dem Startbildschirm an
		/// </summary>
		/// <param name="info">anzuzeigende Information</param>
		/// <param name="warteZeit">Wartezeit in Millisekunden</param>
		private void ZeigeAnwenderInformationAn(string info, int warteZeit)
		{
			if (SplashFormular == null)
			{
				return;
			}

			// The new text is shown only when the label already holds text. The old text moves to
			// the second label for the MoveLabel animation. Update and the sleep run in every
			// case.
			if (!string.IsNullOrEmpty(SplashFormular.lblInfo.Text))
			{
				SplashFormular.lblInfoMove.Text = SplashFormular.lblInfo.Text;
				SplashFormular.lblInfo.Text = info;
				SplashFormular.BringToFront();
				SplashFormular.MoveLabel();
			}

			SplashFormular.Update();
			// The sleep blocks the calling thread for warteZeit milliseconds. Every call here
			// passes 10.
			System.Threading.Thread.Sleep(warteZeit);
		}

		/// <summary>
		/// schliesst den Startbildschirm
		/// </summary>
		private void SchliesseStartbildschirm()
		{
			if (SplashFormular == null)
			{
				return;
			}

			// Close and Dispose release the form, but the property still refers to the disposed
			// object afterwards.
			SplashFormular.Close();
			SplashFormular.Dispose();
		}

		/// <summary>
		/// aktiviert im Dialog- bzw. OLE-Modus die visuellen Stile von Windows Forms
		/// </summary>
		private void WindowsFormsAktivieren()
		{
			if (WindowsFormsAktiviert)
			{
				return;
			}

			if (!FunktionenCore.ProgrammArgumente.DialogModus &&
			    !FunktionenCore.ProgrammArgumente.OleModus)
			{
				return;
			}

			// SetCompatibleTextRenderingDefault throws when a window has already been created. The
			// empty catch lets this method run even after a form exists, and the flag is still
			// set.
			Application.EnableVisualStyles();
			try
			{
				Application.SetCompatibleTextRenderingDefault(false);
			}
			catch
			{}

			WindowsFormsAktiviert = true;
		}
	}
}
