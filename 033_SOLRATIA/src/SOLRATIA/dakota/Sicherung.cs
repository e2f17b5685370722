/*
 * Creates backup files for the certificates of a dakota installation and reports the result.
 * ErstelleSicherung is the public entry point: it calls BackupErstellen, then stores the backup
 * time in the general configuration and reports success or failure by message box or log,
 * depending on mode. BackupErstellen checks the parameters and counts the certificates to save,
 * including client certificates found on a server installation. For each certificate it then
 * writes a temporary description file, picks an unused timestamped file name, runs a Backup and
 * copies the result into extra folders. Overall progress goes through ProgressChangedGesamt and
 * per-certificate progress through ProgressChangedZertifikat, while SicherungNotwendig and
 * MussHinweisAufDatenSicherungAngezeigtWerden decide whether a backup or a reminder is due.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using System.Security.Principal;
using System.Windows.Forms;

using NLog;
using C1.Win.C1Win7Pack;

namespace SOLRATIA.dakota
{
	/// <summary>
	///  Objekt zum sichern bzw. mit der Backup Datei etwas zu tun haben
	/// </summary>
	///
	public sealed class Sicherung
	{
		#region public +  Events und Methoden +

		/// <summary>
		/// Raised by OnProgressGesamtChanged with the percentage of certificates finished: 0 before
		/// the loop in BackupErstellen, then once after each saved certificate.
		/// </summary>
		public event ProgressChangedEventHandler ProgressChangedGesamt;
		/// <summary>
		/// Never raised by this class itself; its handlers are attached to the ProgressChanged
		/// event of every Backup object that BackupErstellen creates, so subscribers get the
		/// progress of the certificate currently being saved.
		/// </summary>
		public event ProgressChangedEventHandler ProgressChangedZertifikat;

		/// <summary>
		/// Erstellt eine Sicherung einer dakota-Installation spezifiziert durch die Argumente
		/// </summary>
		/// <param name="owner">Eltern-Fenster</param>
		/// <param name="sicherungsVerzeichnis">Sicherungsverzeichnis fuer die erstellte Sicherung</param>
		/// <param name="sicherungsErgebnisDatei">Die Sicherungsergebnisdatei</param>
		/// <param name="aufrufAusThread">Flag zum kennzeichnen, ob der Aufruf aus einem eigenen Programmthread heraus erfolgt</param>
        /// <param name="zuSicherndesZertifikat">Zertifikat das gesichert werden soll</param>
        /// <param name="err">Fehlermeldung die vom Sichern gemeldet werden</param>
        /// <returns>true, wenn die Sicherung erstellt werden konnte, false wenn nicht</returns>
		public bool ErstelleSicherung(Form owner, string sicherungsVerzeichnis, string sicherungsErgebnisDatei, bool aufrufAusThread, Zertifikat zuSicherndesZertifikat, out string err)
		{
			// BackupErstellen returns 0 on success and 20 on every failure, and err carries the
			// failure text; all inputs except the three parameters come from the global
			// FunktionenCore state.
			var returnCode = this.BackupErstellen(FunktionenCore.ProgrammArgumente.DakotaVariante, FunktionenCore.ProgrammArgumente.Programmfunktion,FunktionenCore.KonfigurationGesamt, FunktionenCore.ProgrammLogger, sicherungsVerzeichnis, sicherungsErgebnisDatei, zuSicherndesZertifikat, out err);
			if (returnCode != 0)
			{
				// A message box is shown only when the call is not from a worker thread and the
				// program runs in dialog or OLE mode; every other case only writes the warning to
				// the log.
				if (!aufrufAusThread && (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus))
				{
					var message = string.Format(StringHelper.FormatProvider, "Die Sicherung konnte nicht erstellt werden!{0}{0}{1}", Environment.NewLine, err);
						MsgBox.Show(owner, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung erstellen", message);
				}
				else
				{
                    FunktionenCore.ProgrammLogger.Warn(err);
				}

				// In OLE or execute mode the failure code 20 becomes the process exit code before
				// the method returns false.
				if (FunktionenCore.ProgrammArgumente.OleModus || FunktionenCore.ProgrammArgumente.ExecuteModus)
				{
					Environment.ExitCode = returnCode;
				}

				return false;
			}

			// The same timestamp goes into both options, so the reminder interval checked in
			// MussHinweisAufDatenSicherungAngezeigtWerden starts again from this backup.
			var backupZuletztAusgefuehrtAm = DateTime.Now;
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupZuletztAusgefuehrtAm = backupZuletztAusgefuehrtAm;
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm = backupZuletztAusgefuehrtAm;

			// The options are only saved here; if saving fails, the backup files already exist,
			// but the result is still turned into code 20 and reported as a failure.
			if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out err))
			{
				if (!aufrufAusThread && (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus))
				{
				    var message = string.Format(StringHelper.FormatProvider, "Die Sicherung konnte nicht erstellt werden!{0}{0}{1}", Environment.NewLine, err);
						MsgBox.Show(owner, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung erstellen", message);
				}
				else
				{
                    FunktionenCore.ProgrammLogger.Warn(err);
				}

				returnCode = 20;
			}

			// Callers on a worker thread get only the boolean: no success message and no exit code
			// are set for them.
			if (aufrufAusThread)
			{
				return returnCode == 0;
			}

			// Text left in err at this point is reported as a failure even though the result is
			// decided by returnCode alone.
			if (!string.IsNullOrEmpty(err))
			{
				if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
				{
                    var message = string.Format(StringHelper.FormatProvider, "Die Sicherung konnte nicht erstellt werden!{0}{0}{1}", Environment.NewLine, err);
					MsgBox.Show(owner, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung erstellen", message);
				}
				else
				{
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Sicherung konnte nicht erstellt werden! {0}", err));
				}
			}
            else if ((FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus ))
            {
                // The success message is left out for the expired-certificate and renewal
                // functions, and for uninstallation when no certificates are configured, where
                // BackupErstellen succeeded without saving anything.
                if ((FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.DeInstallieren || (FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate > 0))
                    && FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ExpiredZertifikat
                    && FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.ZertifikatRenewal)
                    MsgBox.Show(owner, "Die Sicherung wurde erfolgreich erstellt!", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung erstellen", "Die Sicherung wurde erfolgreich erstellt!");
            }

			// Sets exit code 0 or 20 here, so OLE and execute callers can read the outcome from
			// the process.
			if (FunktionenCore.ProgrammArgumente.OleModus || FunktionenCore.ProgrammArgumente.ExecuteModus)
			{
				Environment.ExitCode = returnCode;
			}

			return returnCode == 0;
		}
		#endregion

		#region private Sicherung + OnProgressGesamtChanged +

		/// <summary>
		/// Does nothing without a subscriber; otherwise it raises the event and then blocks the
		/// calling thread, so every progress step costs at least half a second and the final 100
		/// percent costs a full second.
		/// </summary>
		private void OnProgressGesamtChanged(int progress)
		{
			if (ProgressChangedGesamt == null)
			{
				return;
			}

			ProgressChangedGesamt(this, new ProgressChangedEventArgs(progress, null));
			
			// Auf \"System.ComponentModel.ProgressChangedEventArgs\" aktualisiert eine GUI-Form mit Standardrückrufmethoden.
			// Abhängig von der Faktoren wie zB. CPU speed, im Backup-Prozess kommt einige nachfolgenden Änderungen am progress von 100 (%) in kürzerer als die Verzögerungen, wie in der \"System.ComponentModel.ProgressChangedEventArgs\" definiert.
			// Dies führt in einer nicht abgeschlossene Backup-Prozess von 99%, wenn Form, abhängig von ein user-interaction geschlossen wird. Das Programm vermittelt dann, dass das Backup erfolgreich erstellt wird, obwohl das nicht zutreffend ist.
			// Vor der Schließung des Formulars, gibt eine sleep-Vorschrift einige time im Programm, für alle Änderungen am progress des Backup-Prozesses erledigt werden.
			System.Threading.Thread.Sleep(progress == 100 ? 1000 : 500);
		}
		#endregion

		#region  + BackupErstellen() +
		/// <summary>
		/// Returns 0 on success or 20 on the first failure and stops there; err and the log carry
		/// the reason. Earlier certificates that were already saved stay on disk.
		/// </summary>
		private int BackupErstellen(Variante.DakotaVarianteEnum dakotaVariante, ProgArg.ProgramFunctionEnum programmfunktion, KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Logger logger, string sicherungsVerzeichnis, string sicherungsErgebnisDatei, Zertifikat zuSicherndesZertifikat, out string err)
		{

            // The check also creates the backup directory, so a directory that cannot be created
            // fails here before any counting.
            if (!ParameterFuerBackupErstellenGueltig(dakotaVariante, konfigurationGesamt, logger, sicherungsVerzeichnis, out err))
            {
                logger.Warn(err);

				return 20;
			}

			// Reports 0 percent before counting, so a progress display starts from empty.
			OnProgressGesamtChanged(0);

			// Arbeite mit ZertifikatsListe und mit ClientListe, ZertifikatsListe = Zertifikate, ClientListe = Client Zertifikate 
			// Von der ClientListe, unter Verwendung des SID als Name für das Zertifikat, wählen Sie enthaltene Zertifikate
			// Kombiniere die Zertifikate von zwei Listen in einer Backup Sfzx Gesichert Datei.

			// Besorgen der Anzahl zu sichernden nicht abgelaufenen Zertifikate
			var gesamtAnzahl = konfigurationGesamt.Zertifikate.ZertifikatsListe.Where((zertifikat) => !zertifikat.IstGeloescht).Count(zertifikat => (zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis == null || zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis > DateTime.Now) && (zuSicherndesZertifikat == null ||  zertifikat.ZertifikatsNummer == zuSicherndesZertifikat.ZertifikatsNummer));
			// Holen Sie sich die Anzahl der Client-Zertifikate
			gesamtAnzahl += ErmittleAnzahlDerClientZertifikate(out var clientZertifikate, out err);
			// The client count includes every non-deleted client certificate, regardless of expiry
			// date or of zuSicherndesZertifikat.
			if (!string.IsNullOrEmpty(err))
			{
				logger.Warn(err);

				return 20;
			}

			logger.Info(string.Format(StringHelper.FormatProvider, "{0} {1} {2} gesichert", gesamtAnzahl, gesamtAnzahl == 1 ? "Zertifikat" : "Zertifikate", gesamtAnzahl == 1 ? "wird" : "werden"));
			// With nothing to save, every function except uninstallation fails with a message;
			// uninstallation must not fail, so it writes the result file and returns 0.
			if (gesamtAnzahl == 0)
			{
				if (programmfunktion != ProgArg.ProgramFunctionEnum.DeInstallieren)
				{
					err = "Es sind keine zu sichernden Zertifikate vorhanden!";

					return 20;
				}

				// Falls wir aus Deinstallation kommen, darf das Backup nicht fehlschlagen
				SchreibeSicherungsErgebnisDatei(sicherungsErgebnisDatei, out string fehler);
				if (!string.IsNullOrEmpty(fehler))
				{
					logger.Warn(fehler);
				}

				return 0;
			}

			var aktuelleAnzahl = 0;
			
			// Kombiniere die Zertifikate von zwei Listen in einer Backup Sfzx datei erstellen
			var gesamtZertifikatsListe = new List<Zertifikat>();
			// The list still holds deleted and expired certificates; the filter and the expiry
			// check in the loop remove them.
			gesamtZertifikatsListe.AddRange(konfigurationGesamt.Zertifikate.ZertifikatsListe);
			if (clientZertifikate != null && clientZertifikate.Count > 0)
			{
				gesamtZertifikatsListe.AddRange(clientZertifikate);
			}

			// Client certificates pass this filter even when a single certificate was requested,
			// so they are saved in every run on a server installation.
			foreach (var zertifikat in gesamtZertifikatsListe.Where((zertifikat) => !zertifikat.IstGeloescht).Where(zertifikat => zuSicherndesZertifikat == null || zertifikat.ZertifikatsNummer == zuSicherndesZertifikat.ZertifikatsNummer || zertifikat.IstClientZertifikat))
			{
				// A missing expiry date counts as valid; only a date at or before now skips the
				// certificate, the same rule the count above used.
				if (zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis != null)
				{
					if (zertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis <= DateTime.Now)
					{
						continue;
					}
				}

			    var sicherungsBeschreibungsDatei = string.Empty;
                logger.Info(string.Format(StringHelper.FormatProvider, "sichere \"{0}\"", zertifikat.ZertifikatsVerzeichnis));
                // Writes the description to a fixed Sicherung.ini in the temp folder; every
                // certificate reuses this path, and the file is replaced before each write.
                if (!ErstelleBeschreibungsDatei(zertifikat, out sicherungsBeschreibungsDatei, out err))
				{
					logger.Warn(err);
					Helper.LoescheDatei(sicherungsBeschreibungsDatei);

					return 20;
				}

				var sicherungsVerzeichnisNeu = sicherungsVerzeichnis;
				var sicherungsDateiNameVollstaendig = string.Empty;
				// Client certificates are not saved to the given directory but to
				// CommonApplicationData\SOLRATIA\dakotaag or dakotale\User\<Sid>. Because this
				// block runs only for client certificates, the condition below always takes the
				// Sid branch.
				if (zertifikat.IstClientZertifikat)
				{
					// Besorgen Sie sich nur das Verzeichnis
					try
					{
						sicherungsVerzeichnisNeu = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						sicherungsVerzeichnisNeu = Path.Combine(sicherungsVerzeichnisNeu, "SOLRATIA");
						sicherungsVerzeichnisNeu = Path.Combine(sicherungsVerzeichnisNeu, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ag ? "dakotaag" : "dakotale");
						sicherungsVerzeichnisNeu = Path.Combine(sicherungsVerzeichnisNeu, "User");
						sicherungsVerzeichnisNeu = Path.Combine(sicherungsVerzeichnisNeu, zertifikat.IstClientZertifikat ? string.Format(StringHelper.FormatProvider, "{0}", zertifikat.Sid) : string.Format(StringHelper.FormatProvider, "{0}", Helper.GetSidAktuellerBenutzer()));
					}
					catch (Exception ex)
					{
						err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für das Client-Backup kann nicht ermittelt werden! {0}", ex.Message);
						logger.Warn(err);
						Helper.LoescheDatei(sicherungsBeschreibungsDatei);

						return 20;
					}
				}


				// The name contains the time to the second, so if a file with that name already
				// exists the loop builds the name again until the clock reaches a second with no
				// such file.
				do
				{
					var sicherungsZeitpunkt = DateTime.Now;
					try
					{
						// Certificates still in the requested status get the Icrypt object of the
						// configuration before their name is built.
						if (zertifikat.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Beantragt)
						{
							zertifikat.Icrypt = konfigurationGesamt.Zertifikate.Icrypt;
						}

						// The ag variant produces
						// Sicherung_dakotaag_<SicherungsKuerzel>_BN<Id>_<yyyyMMdd_HHmmss>.dag;
						// every other variant produces the dakotale form with IK and the .dle
						// extension.
						sicherungsDateiNameVollstaendig = dakotaVariante == Variante.DakotaVarianteEnum.ag ? string.Format(StringHelper.FormatProvider, "Sicherung_dakotaag_{0}_BN{1}_{2:yyyyMMdd_HHmmss}.dag", zertifikat.SicherungsKuerzel, zertifikat.ZertifizierungsAntrag.Id, sicherungsZeitpunkt) : string.Format(StringHelper.FormatProvider, "Sicherung_dakotale_{0}_IK{1}_{2:yyyyMMdd_HHmmss}.dle", zertifikat.SicherungsKuerzel, zertifikat.ZertifizierungsAntrag.Id, sicherungsZeitpunkt);
					}
					catch (Exception ex)
					{
						err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Sicherungsdatei kann nicht bestimmt werden! {0}", ex.Message);
						logger.Warn(err);
						Helper.LoescheDatei(sicherungsBeschreibungsDatei);

						return 20;
					}

				}
				while (File.Exists(Path.Combine(sicherungsVerzeichnisNeu, sicherungsDateiNameVollstaendig)));

				logger.Info(string.Format(StringHelper.FormatProvider, "in \"{0}\"", Path.Combine(sicherungsVerzeichnisNeu, sicherungsDateiNameVollstaendig)));
				// Needed for client certificates, whose per-SID folder may not exist yet; for the
				// given directory the check above already created it.
				if (!Helper.CreateDirectory(sicherungsVerzeichnisNeu, out err))
				{
					err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht angelegt werden! {1}", sicherungsVerzeichnisNeu, err);
					logger.Warn(err);
					Helper.LoescheDatei(sicherungsBeschreibungsDatei);

					return 20;
				}

				// The Backup reads from the certificate directory, adds the description file, and
				// includes the archive when the BackupMitArchiv option is set.
				var backup = new Backup(logger)
				{
				    ArchivSichern = konfigurationGesamt.Allgemein.Optionen.BackupMitArchiv,
					BackupDatei = Path.Combine(sicherungsVerzeichnisNeu, sicherungsDateiNameVollstaendig),
					BackupBeschreibungsDatei = sicherungsBeschreibungsDatei,
					BackupQuellVerzeichnis = zertifikat.ZertifikatsVerzeichnis,
					Id = zertifikat.ZertifizierungsAntrag.Id,
				};
				// Forwards the Backup progress straight to the subscribers of
				// ProgressChangedZertifikat for this certificate.
				backup.ProgressChanged += ProgressChangedZertifikat;

				// Leaves dakota20.mdb and every .agv and .key file in the certificate directory
				// out of the backup; GetFiles searches only the top level, so such files in
				// subfolders are not added here.
				backup.NichtZuSicherndeDateien.Add(Path.Combine(zertifikat.ZertifikatsVerzeichnis, "dakota20.mdb"));
				try
				{
					foreach (string sfzx in Directory.GetFiles(zertifikat.ZertifikatsVerzeichnis, "*.agv"))
					{
						backup.NichtZuSicherndeDateien.Add(sfzx);
					}

					foreach (string key in Directory.GetFiles(zertifikat.ZertifikatsVerzeichnis, "*.key"))
					{
						backup.NichtZuSicherndeDateien.Add(key);
					}
				}
				catch (Exception ex)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Annahmestellendatei kann nicht gefiltert werden! {0}", ex.Message);
					logger.Warn(err);
					Helper.LoescheDatei(sicherungsBeschreibungsDatei);

					return 20;
				}

				// On failure only the message from Backup is logged; err is not set from it.
				if (!backup.BackupErstellen())
				{
					logger.Warn(backup.Fehlermeldung);

					return 20;
				}

				logger.Info("gesichert...");

				// Only non-client certificates, and only for installation, renewal, follow-up and
				// expired-certificate runs, get an extra copy in the user's documents folder under
				// dakota_s or dakota_le. The check reads the global program function, not the
				// parameter.
				if (!(zertifikat.IstClientZertifikat))
				{
					if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Installieren || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ErneuerungZertifikat || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.FolgeZertifikat || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ExpiredZertifikat)
					{
						string backupKopieUserProfilVerzeichnis;
						try
						{
							backupKopieUserProfilVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
							backupKopieUserProfilVerzeichnis = Path.Combine(backupKopieUserProfilVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ag ? "dakota_s" : "dakota_le");
						}
						catch (Exception ex)
						{
							err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für die Backupkopie kann nicht bestimmt werden! {0}", ex.Message);
							logger.Warn(err);

							return 20;
						}

						if (!KopierBackupDateiNachVerzeichnis(logger, sicherungsVerzeichnisNeu, backupKopieUserProfilVerzeichnis, sicherungsDateiNameVollstaendig, out err))
						{
							logger.Warn(err);

							return 20;
						}
					}
				}

				// On a client installation every backup is also copied into the per-SID folder
				// under CommonApplicationData, using the current user's SID for normal
				// certificates. For client certificates this is the folder the file was written
				// to, and the copy step then finds the paths identical and skips the copy.
				if (FunktionenCore.Konfiguration.InstallationsTyp == KonfigurationCore.InstallationsTypEnum.Client)
				{
					string backupKopieComputerVerzeichnis;
					try
					{
						backupKopieComputerVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						backupKopieComputerVerzeichnis = Path.Combine(backupKopieComputerVerzeichnis, "SOLRATIA");
						backupKopieComputerVerzeichnis = Path.Combine(backupKopieComputerVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ag ? "dakotaag" : "dakotale");
						backupKopieComputerVerzeichnis = Path.Combine(backupKopieComputerVerzeichnis, "User");
						backupKopieComputerVerzeichnis = Path.Combine(backupKopieComputerVerzeichnis, zertifikat.IstClientZertifikat ? string.Format(StringHelper.FormatProvider, "{0}", zertifikat.Sid) : string.Format(StringHelper.FormatProvider, "{0}", Helper.GetSidAktuellerBenutzer()));
					}
					catch (Exception ex)
					{
						err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis für die Backupkopie kann nicht bestimmt werden! {0}", ex.Message);
						logger.Warn(err);
						return 20;
					}

					if (!KopierBackupDateiNachVerzeichnis(logger, sicherungsVerzeichnisNeu, backupKopieComputerVerzeichnis, sicherungsDateiNameVollstaendig, out err))
					{
						logger.Warn(err);
						return 20;
					}
				}

				// Progress is the share of the counted total; for example, 3 of 4 certificates
				// gives (int)(0.75 * 100) = 75.
				aktuelleAnzahl++;
				OnProgressGesamtChanged((int)((aktuelleAnzahl / (double)gesamtAnzahl) * 100));
			}

			// After an uninstallation backup the result file is written; a failure there is only
			// logged and does not change the result.
			if (programmfunktion == ProgArg.ProgramFunctionEnum.DeInstallieren)
			{
				SchreibeSicherungsErgebnisDatei(sicherungsErgebnisDatei, out string fehler);
				if (!string.IsNullOrEmpty(fehler))
				{
					logger.Warn(fehler);
				}
			}

			logger.Info("Sicherung erfolgreich erstellt");

			return 0;
		}
		#endregion

		/// <summary>
		/// Kopiert die erstellte Backupdatei in das angegebene Zielverzeichnis
		/// </summary>
        /// <param name="logger">Logger</param>
		/// <param name="quellVerzeichnis">Quellverzeichnis</param>
		/// <param name="zielVerzeichnis">Zielverzeichnis</param>
		/// <param name="dateiName">Dateiname</param>
		/// <param name="err">Fehlermeldung</param>
		/// <returns>true falls alles in Ordnung ist</returns>
		private static bool KopierBackupDateiNachVerzeichnis(Logger logger, string quellVerzeichnis, string zielVerzeichnis, string dateiName, out string err)
		{
			// Creates the target folder, returns true without copying when source and target are
			// the same folder, and otherwise copies the file and overwrites one of the same name.
			logger.Info(string.Format(StringHelper.FormatProvider, "kopiere \"{0}\" nach \"{1}\"", Path.Combine(quellVerzeichnis, dateiName), Path.Combine(zielVerzeichnis, dateiName)));

			if (!Helper.CreateDirectory(zielVerzeichnis, out err))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht angelegt werden! {1}", zielVerzeichnis, err);

				return false;
			}

			// A false result with an empty err means the folders differ and the copy goes ahead; a
			// false result with text means the comparison failed.
			if (!Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
			{
				if (!string.IsNullOrEmpty(err))
				{
					return false;
				}
			}
			else
			{
				// Quelle und Ziel sind identisch
				logger.Info("Quell- und Zielverzeichnis sind identisch");
				return true;
			}

			try
			{
				// Overwrite is allowed, so a file with the same name in the target is replaced.
				File.Copy(Path.Combine(quellVerzeichnis, dateiName), Path.Combine(zielVerzeichnis, dateiName), true);
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", Path.Combine(quellVerzeichnis, dateiName), Path.Combine(zielVerzeichnis, dateiName), ex.Message);

				return false;
			}

			logger.Info("kopiert...");

			return true;
		}

		#region  private Static ErmittleAnzahlDerClientZertifikate +
		/// <summary>
		/// Only server installations look for client certificates; any other type returns 0 with an
		/// empty list. The return value counts non-deleted certificates, while the list also keeps
		/// deleted ones for the filter in BackupErstellen.
		/// </summary>
		private static int ErmittleAnzahlDerClientZertifikate(out List<Zertifikat> zertifikate, out string err)
		{
			var returnValue = 0;

			zertifikate = new List<Zertifikat>();
			err = string.Empty;

			if (FunktionenCore.Konfiguration.InstallationsTyp != KonfigurationCore.InstallationsTypEnum.Server)
			{
				return 0;
			}

			// The same CommonApplicationData\SOLRATIA\<variant>\User root that holds the per-SID
			// client folders used in BackupErstellen.
			var clientArbeitsverzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			clientArbeitsverzeichnis = Path.Combine(clientArbeitsverzeichnis, "SOLRATIA");
			clientArbeitsverzeichnis = Path.Combine(clientArbeitsverzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ag ? "dakotaag" : "dakotale");
			clientArbeitsverzeichnis = Path.Combine(clientArbeitsverzeichnis, "User");

			// A missing root is not an error and returns 0.
			if (!Directory.Exists(clientArbeitsverzeichnis))
			{
				return returnValue;
			}

			string[] clientVerzeichnisse;
			try
			{
				// The search covers all levels, so nested folders are also checked as possible
				// client folders.
				clientVerzeichnisse = Directory.GetDirectories(clientArbeitsverzeichnis, "*.*", SearchOption.AllDirectories);
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Verzeichnisse unter \"{0}\" können nicht ermittelt werden! {1}", clientArbeitsverzeichnis, ex.Message);

				return returnValue;
			}

			foreach (var clientVerzeichnis in clientVerzeichnisse)
			{
				var systemClient = new SystemClient(FunktionenCore.Konfiguration);
                // Folders that SystemClient does not recognise, or whose SystemClient.ini gives no
                // system directory, are skipped.
                if (systemClient.IstEsEinDakotaClientVerzeichnis(clientVerzeichnis))
				{
					var clientSystemVerzeichnis = systemClient.ErmittleSystemVerzeichnisDesClient(Path.Combine(clientVerzeichnis, "SystemClient.ini"));
					if (!string.IsNullOrEmpty(clientSystemVerzeichnis))
					{
						var clientKonfiguration = new Konfiguration(FunktionenCore.ProgrammLogger, FunktionenCore.GetSystemVerzeichnis, FunktionenCore.ProgrammArgumente.DakotaVariante)
						{
							ClientSystemVerzeichnis =  clientSystemVerzeichnis,
						};
						var clientApp = new DakotaApplication
						{
							Product = Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + " " + FunktionenCore.ErmittleProgrammVersion(FunktionenCore.ProgrammLogger),
							Manufacturer = Helper.AssemblyCompany,
						};

						// The client configuration is read as a client without checking its
						// folders, so folders that do not exist on this machine do not stop the
						// read.
						clientKonfiguration.InstallationsTyp = KonfigurationCore.InstallationsTypEnum.Client;
						clientKonfiguration.VerzeichnisseBeimLesenPruefen = false;
						// A failed read returns 0 with err set, and BackupErstellen then stops
						// with code 20; certificates already collected are not counted.
						if (!clientKonfiguration.LeseKonfiguration(clientKonfiguration, clientApp, out var clientKonfigurationGesamt, out err))
						{
							return 0;
						}


						foreach (var zertifikat in clientKonfigurationGesamt.Zertifikate.ZertifikatsListe)
						{
							zertifikat.IstClientZertifikat = true;
							try
							{
							    // The client folder's name becomes the Sid, which BackupErstellen
							    // uses to rebuild the client's backup folder.
							    zertifikat.Sid = new DirectoryInfo(clientVerzeichnis).Name;
							}
							catch (Exception ex)
							{
								err = string.Format(StringHelper.FormatProvider, "Die Verzeichnisinformation von \"{0}\" kann nicht ermittelt werden! {1}", clientVerzeichnis, ex.Message);

								return returnValue;
							}
						}

						zertifikate.AddRange(clientKonfigurationGesamt.Zertifikate.ZertifikatsListe);
						// Adds only non-deleted certificates of this client to the count.
						returnValue += clientKonfigurationGesamt.Zertifikate.ZertifikatsListe.Where((zertifikat) => !zertifikat.IstGeloescht).Count();
					}
				}
			}

			return returnValue;
		}
		#endregion

		/// <summary>
		/// Accepts only the ag and le variants; it checks the configuration, the logger and the
		/// path, and last creates the backup directory, whose result and err it returns.
		/// </summary>
		private static bool ParameterFuerBackupErstellenGueltig(Variante.DakotaVarianteEnum dakotaVariante,  KonfigurationCore.KonfigurationGesamt konfigurationGesamt, Logger logger, string sicherungsVerzeichnis, out string err)
		{
			switch (dakotaVariante)
			{
				case Variante.DakotaVarianteEnum.ag:
				case Variante.DakotaVarianteEnum.le:
					if (konfigurationGesamt == null)
					{
						err = "Die Konfiguration wurde nicht angegeben!";
						return false;
					}

					if (logger == null)
					{
						err = "Der Logger wurde nicht angegeben!";
						return false;
					}

					if (!Helper.PathValid(sicherungsVerzeichnis))
					{
						err = string.Format(StringHelper.FormatProvider, "Das Sicherungsverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", sicherungsVerzeichnis);
						return false;
					}

					return Helper.CreateDirectory(sicherungsVerzeichnis, out err);

				default:
					err = "Die dakota-Variante ist nicht festgelegt!";
					return false;
			}
			
		}

		#region + SchreibeSicherungsErgebnisDatei +


		/// <summary>
		/// An empty path does nothing and leaves err empty. Otherwise the file is overwritten with
		/// a line naming the variant and the uninstall time, followed by the full content of
		/// dakota.log from the log directory; any exception only sets err.
		/// </summary>
		public static void SchreibeSicherungsErgebnisDatei(string sicherungsErgebnisDatei, out string err)
		{
			err = string.Empty;
			if (string.IsNullOrEmpty(sicherungsErgebnisDatei))
			{
				return;
			}

			try
			{
				using (var sw = new StreamWriter(sicherungsErgebnisDatei, false, StringHelper.StandardEncoding))
				{
					sw.WriteLine("{0} wurde am {1:dd.MM.yyyy HH:mm:ss} deinstalliert{2}{2}", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), DateTime.Now, Environment.NewLine);
					sw.WriteLine("dakota.log:{0}{0}", Environment.NewLine);
					using (var sr = new StreamReader(Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "dakota.log"), StringHelper.StandardEncoding))
					{
						sw.Write(sr.ReadToEnd());
						sr.Close();
					}

					sw.Flush();
					sw.Close();
				}
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Sicherungsergebnisdatei kann nicht erstellt werden! {0}", ex.Message);
			}
		}
		#endregion +SchreibeSicherungsErgebnisDatei + 
        
		#region + private Static ErstelleBeschreibungsDatei(Zertifikat zertifikat, out string beschreibungsDatei, out string err) +
		/// <summary>
		/// Builds the INI that goes into the backup with a BACKUP section (name, directory name,
		/// time, Windows user) and a SECURE section holding the security question and answer in
		/// their Verschluesselt form.
		/// </summary>
		private static bool ErstelleBeschreibungsDatei(Zertifikat zertifikat, out string beschreibungsDatei, out string err)
		{
			beschreibungsDatei = string.Empty;

			try
			{
				beschreibungsDatei = Path.Combine(Path.GetTempPath(), "Sicherung.ini");
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Beschreibungsdatei kann nicht ermittelt werden! {0}", ex.Message);

				return false;
			}

			// An old Sicherung.ini from an earlier certificate or run is deleted first; if it
			// cannot be deleted, the method fails with that error.
			if (!Helper.LoescheDatei(beschreibungsDatei, out err))
			{
				return false;
			}

			try
			{
				var beschreibungsDateiInhalt = new IniFileLight();
				beschreibungsDateiInhalt.Sections.Add("BACKUP", new Dictionary<string, string>());
				beschreibungsDateiInhalt.Sections["BACKUP"].Add("NAME", zertifikat.Bezeichnung);
				beschreibungsDateiInhalt.Sections["BACKUP"].Add("ZERTIFIKAT", zertifikat.VerzeichnisName);
				beschreibungsDateiInhalt.Sections["BACKUP"].Add("DATUM", string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", DateTime.Now));
				// If the Windows identity cannot be read, the user is written as "unbekannt" and
				// the file is still created.
				var user = "unbekannt";
				try
				{
					var windowsIdentity = WindowsIdentity.GetCurrent();
					if (windowsIdentity != null)
					{
						user = windowsIdentity.Name;
					}
				}
				catch
				{
					// nichts tun
				}

				beschreibungsDateiInhalt.Sections["BACKUP"].Add("USER", user);
				beschreibungsDateiInhalt.Sections.Add("SECURE", new Dictionary<string, string>());
				beschreibungsDateiInhalt.Sections["SECURE"].Add("QUESTION", zertifikat.Sicherheitsfrage.Verschluesselt);
				beschreibungsDateiInhalt.Sections["SECURE"].Add("ANSWER", zertifikat.Sicherheitsantwort.Verschluesselt);
				beschreibungsDateiInhalt.Speichern(beschreibungsDatei);

				return true;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Beschreibungsdatei kann nicht erstellt werden! {0}", ex.Message);
				// A partly written file is deleted so no incomplete description is left in the
				// temp folder.
				Helper.LoescheDatei(beschreibungsDatei);

				return false;
			}
		}
		#endregion

        /// <summary>
        /// Prüft ob eine Sicherung notwendig ist
        /// Eine Sicherung ist notwendig wenn ein Zertifikat keinen der drei Status hat:
        /// - Mahnung
        /// - Beendet
        /// - Expired
        /// </summary>
        /// <returns>true, wenn eine Sicherung notwendig ist</returns>
        public static bool SicherungNotwendig()
        {
            // True as soon as one certificate has a status other than Mahnung, Beendet and
            // Expired; deleted certificates are included, and an empty list gives false.
            bool istZertifikatMahnung = FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                .Where(zertifikat => zertifikat.ZertifizierungsAntrag.ZertifikatsStatus != Crypt.ZertifikatsStatusEnum.Mahnung)
                .Where(zertifikat => zertifikat.ZertifizierungsAntrag.ZertifikatsStatus != Crypt.ZertifikatsStatusEnum.Beendet)
                .Where(zertifikat => zertifikat.ZertifizierungsAntrag.ZertifikatsStatus != Crypt.ZertifikatsStatusEnum.Expired)
                .Any();

            return istZertifikatMahnung;
		}

		#region + public MussHinweisAufDatenSicherungAngezeigtWerden +

		/// <summary>
		/// A reminder is due only for the eXTra program type and only when reminders are not turned
		/// off.
		/// </summary>
		public bool MussHinweisAufDatenSicherungAngezeigtWerden()
		{
			if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.eXTra)
			{
				// Hinweis nur für eXTra
				return false;
			}

			if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert)
			{
				return false;
			}

			// Without a date of the last reminder, ts equals the interval, so the comparison is
			// true and the reminder shows.
			var ts = TimeSpan.FromDays(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
			if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm.HasValue)
			{
                // Example: with an interval of 7 days and the last reminder 3 days ago, 3 >= 7 is
                // false and no reminder shows; after 7 or more days it does.
                ts = DateTime.Now - FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm.Value;

			}

			return ts.TotalDays >= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen;
		}
		#endregion
	}
}
