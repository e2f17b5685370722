/*
 * Runs the startup sequence of a DAKOTA variant and returns its exit code. Start logs first to a
 * temporary file in the temp folder, then reads the directories, moves logging to the protocol
 * folder and parses the program arguments. It then stops if another instance is already running.
 * Otherwise it hands control to ProgrammCore. State is shared through the static FunktionenCore
 * members, so ProgrammWirdBereitsAusgefuehrt depends on Start having set ProgrammLogger and
 * ProgrammArgumente before it is called.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SOLRATIA.dakota.Core.Logger;

using Application = System.Windows.Forms.Application;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Each instance carries one variant and passes it on to the configuration, the argument parser
    /// and the installation-type lookup.
    /// </summary>
    public class ProgrammStart
    {
        /// <summary>
        /// DAKOTA-Variante (DakotaBasis, DakotaAssistent)
        /// </summary>
        private readonly Variante.DakotaVarianteEnum _dakotaVariante;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProgrammStart"/>.
        /// </summary>
        /// <param name="dakotaVariante">DAKOTA-Vriante (DakotaBasis, DakotaAssistent)</param>
        /// <param name="programmAssembly">Die Programm-Assembly.</param>
        public ProgrammStart(Variante.DakotaVarianteEnum dakotaVariante, Assembly programmAssembly)
        {
            // Stored in static shared state rather than on the instance, so every later
            // FunktionenCore user sees this assembly.
            FunktionenCore.ProgrammAssembly = programmAssembly;

            // Kept for Start, which passes it to Konfiguration, ProgArg and InstallationsTyp.
            _dakotaVariante = dakotaVariante;
        }

        /// <summary>
        /// Startet das Programm.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="programTyp">Programmtyp.</param>
        /// <param name="getSystemVerzeichnis">Schnittstelle für das Systemverzeichnis.</param>
        /// <param name="kundenServer">Schnittstelle für den Kundenserver.</param>
        /// <returns>Exitcode des Programms.</returns>
        public int Start(string[]                                  args, 
                         ProgArg.ProgramTypEnum                    programTyp,
                         IGetSystemVerzeichnis                     getSystemVerzeichnis,
                         IKundenServer                             kundenServer)
        {
            // Programm-Logger erstellen 
            FunktionenCore.ProgrammLogger = Logger.Instance;

            // Temporäre Protokolldatei anlegen
            Logger.LogFilename = Path.Combine(Path.GetTempPath(), "dakota.log");

            // Writes an empty trace line to the temporary log before any other step runs.
            FunktionenCore.ProgrammLogger.Trace("");

            // Verzeichnis-Schnittstelle
            if (getSystemVerzeichnis == null)
            {
                // The logger is already set and pointing at the temp file when this throws; the
                // exception leaves Start without an exit code.
                throw new ArgumentNullException("getSystemVerzeichnis", "Die Schnittstelle für das Systemverzeichnis wurde nicht angegeben.");
            }
            FunktionenCore.GetSystemVerzeichnis = getSystemVerzeichnis;

            // Kundenserver-Schnittstelle
            if (kundenServer == null)
            {
                throw new ArgumentNullException("kundenServer", "Die Schnittstelle für den Kundenserver wurde nicht angegeben.");
            }
            FunktionenCore.KundenServer = kundenServer;
            // Lets the customer-server interface write into the same program log.
            FunktionenCore.KundenServer.Logger = FunktionenCore.ProgrammLogger;

            // Initialisieren der Koonfiguration 
            var konfiguration = new Konfiguration(FunktionenCore.ProgrammLogger, FunktionenCore.GetSystemVerzeichnis, _dakotaVariante);
            // Achtung: Nur das Verzeichnis (z.B. Protokoll) im voraus initialisieren, nicht die gesamte Konfiguration, weil dafür noch das InstallationsTyp benötigt wird.
            konfiguration.AlleKonfigurationsdatenLesen = false; 

            // Verzeichnisse lesen
            string fehlermeldungVerzeichnis;
            // Directory existence is not checked here, so only read errors reported through
            // fehlermeldungVerzeichnis stop the start.
            var verzeichnis = new Verzeichnis(konfiguration) {VerzeichnisseBeimLesenPruefen = false};
            verzeichnis.GetVerzeichnis(out fehlermeldungVerzeichnis);
            if ( ! string.IsNullOrEmpty(fehlermeldungVerzeichnis))
            { 
                // Exit code 16 marks a directory error; it is logged and shown before the early
                // return.
                Environment.ExitCode = 16;
                FunktionenCore.ProgrammLogger.Error(fehlermeldungVerzeichnis);
                MessageBox.Show(fehlermeldungVerzeichnis, FunktionenCore.ProgrammTitel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Application.Exit();
                return Environment.ExitCode;
            }

            // Runs on the protocol folder just read, before the log file is moved there.
            FunktionenCore.KuerzeProtokollDateien(verzeichnis.Protokoll);

            // Temporäre Protokolldatei löschen
            Helper.LoescheDatei(Logger.LogFilename);
            // Falls back to the temp folder when no protocol folder is configured, so logging
            // always has a target.
            Logger.LogFilename = Path.Combine( ! string.IsNullOrEmpty(verzeichnis.Protokoll) ? verzeichnis.Protokoll : Path.GetTempPath(), "dakota.log");

            // Programmargumente aufbereiten
            var programmArgumenteZusammengefasst = string.Empty;
            if (args != null)
            {
                // Wraps each argument in angle brackets followed by a space, e.g. {"a","b"} gives
                // ">a< >b< ".
                programmArgumenteZusammengefasst = args.Aggregate(string.Empty, (current, s) => current + ">" + s + "< ");
            }
            // Removes the trailing space, so the example becomes ">a< >b<"; with no or null args
            // the string stays empty and the log line omits the argument part.
            programmArgumenteZusammengefasst = programmArgumenteZusammengefasst.TrimEnd();

            // Programmargumente parsen
            FunktionenCore.ProgrammArgumente = new ProgArg
                                        {
                                            DakotaVariante = _dakotaVariante
                                        };
            // Set only now, after the directories were read without the full configuration.
            konfiguration.InstallationsTyp = getSystemVerzeichnis.InstallationsTyp(_dakotaVariante);

            // Protokollieren
            FunktionenCore.ProgrammLogger.Info("*** {0} {1}wird gestartet ({2}, SID={3})",
                                          FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger),
                                          programmArgumenteZusammengefasst.Length > 0 ? string.Format(StringHelper.StringHelper.FormatProvider, "({0}) ", programmArgumenteZusammengefasst) : string.Empty,
                                          konfiguration.InstallationsTyp,
                                          Helper.GetSidAktuellerBenutzer());

            // Reset before parsing because ParseProgrammArgumente may set a nonzero code that
            // later branches read.
            Environment.ExitCode = 0;
            // Parsing must come before the single-instance check, which reads DialogModus and
            // OleModus from these arguments.
            var programmFunction = FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(FunktionenCore.ProgrammArgumente.DakotaVariante, programTyp, args); // ExitCode kann währenddessen auf !0 gesetzt werden

            // The check sets ExitCode itself: 18 for a running instance and 16 when the user's SID
            // cannot be found.
            if (ProgrammWirdBereitsAusgefuehrt(konfiguration.InstallationsTyp))
            { 
                // Protokollieren
                FunktionenCore.ProgrammLogger.Info("*** {0} wurde mit dem Exitcode {1} beendet", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger), Environment.ExitCode);
                // Skips ProgrammCore entirely and returns the code set by the check.
                Application.Exit();
                return Environment.ExitCode;               
            }

            // End and help requests do not start the program; the exit code and message come from
            // the argument parser.
            if (programmFunction == ProgArg.ProgramFunctionEnum.Beenden || programmFunction == ProgArg.ProgramFunctionEnum.Hilfe)
            {
                Environment.ExitCode = FunktionenCore.ProgrammArgumente.ExitCode;
                FunktionenCore.ProgrammLogger.Warn(FunktionenCore.ProgrammArgumente.Fehlermeldung);
            }
            else
            {
                // Receives the same shared logger, directory interface and assembly that were set
                // up above.
                var programm = new ProgrammCore(FunktionenCore.ProgrammArgumente,
                                            FunktionenCore.ProgrammLogger,
                                            FunktionenCore.GetSystemVerzeichnis,  
                                            FunktionenCore.ProgrammAssembly);
                // ProgrammCore's result becomes the process exit code.
                Environment.ExitCode = programm.Start();

                // Exit code 14 from ProgrammCore is logged as a start with invalid arguments.
                if (Environment.ExitCode == 14)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.StringHelper.FormatProvider, "{0} wurde mit ungültigen Argumenten gestartet", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger)));
                }
            }

            // Protokollieren
            FunktionenCore.ProgrammLogger.Info("*** {0} wurde mit dem Exitcode {1} beendet", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger), Environment.ExitCode);

            // Both the normal path and the early returns call Application.Exit before returning
            // the code.
            Application.Exit();
            return Environment.ExitCode;
        }

        /// <summary>
        /// Prüft ob das Programm bereits ausgeführt wird
        /// </summary>
        /// <returns>True falls das Programm bereits läuft - False falls das Programm nicht oder mehrfach ausgeführt wird</returns>
        private static bool ProgrammWirdBereitsAusgefuehrt(KonfigurationCore.InstallationsTypEnum installationsTyp)
        {
            //Benutzerkonto mit Fehlermeldung
            string         fehlermeldung;
            // Stays "Unbekannt" on the local check path, where the user is not looked up.
            var            aktuellerBenutzer = "Unbekannt";
            // Any running process matching one of these names counts as an already running
            // program.
            var            programmNamen     = new[] {"assistent",   "dakota20",  "zertprofile",
                                                      "assistentle", "dakota30",  "zertprofilele"};
            bool           istBereitsGestartet;
 
            // Prüfung auf allen Systemen
            if (installationsTyp == KonfigurationCore.InstallationsTypEnum.LokalePruefung)
            {
                // Local check: looks for the names across the whole system regardless of the user.
                istBereitsGestartet = Prozess.WirdProgrammAusgefuehrt(programmNamen, out fehlermeldung);
            }
            else
            {
                string      fehlermeldungSID;
                // Otherwise only processes of the current user are matched, identified by SID.
                aktuellerBenutzer = Helper.GetSidAktuellerBenutzer(out fehlermeldungSID); // Sichersten Benutzer ermitteln, wegen SID auch bei Gruppenmitgliedschaft
                if ( ! string.IsNullOrEmpty(fehlermeldungSID))
                {
                    // A failed SID lookup is treated as "already running": it logs, sets exit code
                    // 16 and returns true, so Start ends early.
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldungSID);
                    Environment.ExitCode = 16;
                    return true;
                }
                istBereitsGestartet = Prozess.WirdProgrammVonBenutzerAusgefuehrt(programmNamen, aktuellerBenutzer, out fehlermeldung);
            }

            if ( ! istBereitsGestartet)
            {
                // No exit code is set when nothing is running, so Start keeps the code left by
                // argument parsing.
                return false;
            }

            // Exit code 18 marks that the program is already running.
            Environment.ExitCode = 18;

            // Benutzer-Information ausgeben
            string fehlermeldungBenutzer;
            if (installationsTyp == KonfigurationCore.InstallationsTypEnum.LokalePruefung)
            {
                // fehlermeldung from the process check names the running program; the local
                // message leaves out the user.
                fehlermeldungBenutzer = string.Format(StringHelper.StringHelper.FormatProvider, "{0} wird bereits ausgeführt! {1} wird jetzt beendet!",
                                                fehlermeldung,
                                                FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger));
            }
            else
            {
                fehlermeldungBenutzer = string.Format(StringHelper.StringHelper.FormatProvider, "{0} wird bereits von {1} ausgeführt! {2} wird jetzt beendet!",
                                                fehlermeldung,
                                                string.Format(StringHelper.StringHelper.FormatProvider, "{0}\\{1} ({2})", Environment.UserDomainName, Environment.UserName, aktuellerBenutzer),
                                                FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger));
            }
            // The dialog is shown only in dialog or OLE mode, while the warning is always logged.
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
            {
                MsgBox.Show(fehlermeldungBenutzer, 
                            FunktionenCore.ProgrammTitel, 
                            C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, 
                            "Ein Programm wird bereits ausgeführt", 
                            fehlermeldungBenutzer);
            }

            // Protokollieren
            FunktionenCore.ProgrammLogger.Warn(fehlermeldungBenutzer);
            // Start then returns the 18 set above.
            return true;
        }
    }
}
