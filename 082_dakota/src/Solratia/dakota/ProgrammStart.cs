using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.C1Win7Pack;

using NLog;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse mit den Funktionen für den Programmstart von DAKOTA
    /// </summary>
    public class ProgrammStart
    {
        #region Private Felder
        /// <summary>
        /// DAKOTA-Variante
        /// </summary>
        private readonly Variante.DakotaVariante _dakotaVariante = null;
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Konstruktor für <see cref="ProgrammStart"/>
        /// </summary>
        /// <param name="dakotaVariante">Eine der <see cref="Variante.DakotaVariante" />n von DAKOTA.</param>
        /// <param name="programmAssembly">Die <see cref="Assembly" />, in der sich das aufrufende Programm befindet.</param>
        public ProgrammStart(Variante.DakotaVariante dakotaVariante, Assembly programmAssembly)
        {
            // The assembly is stored statically before the logger exists. Later calls to
            // ErmittleProgrammBeschreibungUndVersion and the ProgrammCore constructor read it from
            // FunktionenCore.
            FunktionenCore.ProgrammAssembly = programmAssembly;
            _dakotaVariante = dakotaVariante;
        }
        #endregion

        #region Public Funktionen
        /// <summary>
        /// Ausführen eines DAKOTA-Programms mit Parameterübergabe
        /// </summary>
        /// <param name="args">Die Übergabeparameter für das Programm.</param>
        /// <param name="programTyp">Die <see cref="ProgArg.ProgramKind">Programmart</see> die der Programmstart unterstützt.</param>
        /// <param name="getSystemVerzeichnis">Die Schnittstelle, um auf Systemverzeichnisse zugreifen zu können.</param>
        /// <param name="kundenServer">Die Schnittstelle, um auf den Kundenserver zugreifen zu können.</param>
        /// <returns>Den <seealso cref="System.Environment.ExitCode"/> für das Beenden des Programms</returns>
        public int Start(string[] args, ProgArg.ProgramKind programTyp, IGetSystemVerzeichnis getSystemVerzeichnis, IKundenServer kundenServer)
        {
            // Generierung des Loggers
            FunktionenCore.ProgrammLogger = Logger.Instance;
            Logger.LogFilename = Path.Combine(Helper.GetTempPathDir(), "dakota.log");
            FunktionenCore.ProgrammLogger.Trace("");

            // prüfen ob das Systemverzeichnis gefüllt ist
            if (getSystemVerzeichnis == null)
            {
                throw new ArgumentNullException("getSystemVerzeichnis", "Die Schnittstelle für das Systemverzeichnis wurde nicht angegeben.");
            }
            FunktionenCore.GetSystemVerzeichnis = getSystemVerzeichnis;

            // prüfen ob der KundenServer gefüllt ist
            if (kundenServer == null)
            {
                throw new ArgumentNullException("kundenServer", "Die Schnittstelle für den Kundenserver wurde nicht angegeben.");
            }
            FunktionenCore.KundenServer = kundenServer;
            // The customer server writes into the same logger as the program. For this reason the
            // logger must be created before this assignment.
            FunktionenCore.KundenServer.Logger = FunktionenCore.ProgrammLogger;

            Konfiguration konfiguration = new Konfiguration(FunktionenCore.ProgrammLogger, FunktionenCore.GetSystemVerzeichnis, FunktionenCore.GetSystemVerzeichnis.Variante)
                                          {AlleKonfigurationsdatenLesen = false};
            Verzeichnis verzeichnis = new Verzeichnis(konfiguration)
                                      {VerzeichnisseBeimLesenPruefen = false};
            // die Verzeichniseinstellungen auf Plausibilität prüfen
            verzeichnis.GetVerzeichnis(out var result);
            if (!string.IsNullOrWhiteSpace(result))
            {
                // Exit code 16 stands for invalid directory settings. Logging is not moved to the
                // protocol directory yet, so this error still goes to the temp log.
                Environment.ExitCode = 16;
                // The dialog appears only when args is non-null and empty. When arguments are
                // given, or args is null, the error is only logged, so a caller without a user
                // sees just exit code 16.
                if (args != null && args.Length == 0)
                {
                    MsgBox.Show(result, FunktionenCore.ProgrammTitel, icon: TaskDialogCommonIcon.Error, title: "Verzeichniseinstellungen nicht zulässig", mainInstruction: result);
                }
                FunktionenCore.ProgrammLogger.Error(result);
                Application.Exit();
                return Environment.ExitCode;
            }
            // kürzen der Protokolldateien 
            FunktionenCore.KuerzeProtokollDateien(verzeichnis.Protokoll);
            // wenn möglich das Protokoll in das Log-Verzeichnis legen
            Helper.LoescheDatei(Logger.LogFilename);
            // From here on the log goes to the protocol directory, or back to the temp directory
            // if none is configured. Lines logged so far went to the temp file, which was deleted
            // just before this switch.
            Logger.LogFilename = Path.Combine(string.IsNullOrWhiteSpace(verzeichnis.Protokoll) ? Helper.GetTempPathDir() : verzeichnis.Protokoll, "dakota.log");

            var argumente = string.Empty;
            // die übergebenen Programmargumente werden zusammengefasst
            if (args != null)
            {
                // Each argument is wrapped as ">arg< " so that empty arguments and spaces inside
                // arguments stay visible in the log. For example, { "a", "" } gives ">a< >< ", and
                // after TrimEnd this becomes ">a< ><".
                argumente = System.Linq.Enumerable.Aggregate(args, string.Empty, (current, s) => current + ">" + s + "< ");
            }
            // das letzte Leerzeichen weg
            argumente = argumente.TrimEnd();

            // Erzeugen eines Objects der Programm-Argumente
            FunktionenCore.ProgrammArgumente = new ProgArg(_dakotaVariante);

            // den InstallationsTyp an Konfiguration weitergeben
            konfiguration.InstallationsTyp = getSystemVerzeichnis.InstallationsTyp();
            FunktionenCore.ProgrammLogger.Info("*** {0} {1}wird gestartet ({2}, SID={3})", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger),
                                               argumente.Length > 0 ? string.Format(DakotaConstant.FormatProvider, "({0}) ", argumente) : string.Empty, konfiguration.InstallationsTyp, Helper.GetSidAktuellerBenutzer());

            // Exitcode initialisieren (0: für okay)
            Environment.ExitCode = 0;

            // Programmargumente parsen
            ProgArg.ProgramFunction programmArgsErgebnis = FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(programTyp, args);

            // prüfen ob das Programm schon ausgeführt wird
            if (ProgrammWirdBereitsAusgefuehrt(konfiguration.InstallationsTyp))
            {
                // On this path ExitCode has already been set inside
                // ProgrammWirdBereitsAusgefuehrt: 18 for a running instance, 16 when the user SID
                // could not be determined.
                FunktionenCore.ProgrammLogger.Info("*** {0} wurde mit dem Exitcode {1} beendet", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger), Environment.ExitCode);
                Application.Exit();
                return Environment.ExitCode;
            }

            // falls Parameterfehler auftreten, gleich zurückspringen
            if ((int) programmArgsErgebnis == 0 || (int) programmArgsErgebnis == 1)
            {
                Environment.ExitCode = FunktionenCore.ProgrammArgumente.ExitCode;
                FunktionenCore.ProgrammLogger.Warn(FunktionenCore.ProgrammArgumente.Fehlermeldung);
            }
            else
            {
                // Programmcore-Verarbeitung-Aufruf
                ProgrammCore core = new ProgrammCore(FunktionenCore.ProgrammArgumente, FunktionenCore.ProgrammLogger, FunktionenCore.GetSystemVerzeichnis, FunktionenCore.ProgrammAssembly);
                Environment.ExitCode = core.Start();
                // Exit code 14 from ProgrammCore is logged as a start with invalid arguments. The
                // code itself is passed through to the caller unchanged.
                if (Environment.ExitCode == 14)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "{0} wurde mit ungültigen Argumenten gestartet",
                                                                     FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger)));
                }
            }
            FunktionenCore.ProgrammLogger.Info("*** {0} wurde mit dem Exitcode {1} beendet", FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger), Environment.ExitCode);
            Application.Exit();
            return Environment.ExitCode;
        }

        /// <summary>
        /// Prüft ob das Programm bereits ausgeführt wird. 
        /// </summary>
        /// <param name="installationsTyp">Der aktuell gültige <see cref="KonfigurationCore.InstallationType"/></param>
        /// <returns><c>true</c> wenn das Programm bereits von einem Benutzer ausgeführt wird, ansonsten <c>false</c></returns>
        private static bool ProgrammWirdBereitsAusgefuehrt(KonfigurationCore.InstallationType installationsTyp)
        {
            string prozessname;
            string benutzer = "Unbekannt";
            // All six process names block each other. A running instance of any one of them stops
            // the start of every other one.
            string[] prozesse = { "assistent", "dakota20", "zertprofile", "assistentle", "dakota30", "zertprofilele" };
            bool prozessExistiert;
            string fehlermeldung;
            if (installationsTyp == KonfigurationCore.InstallationType.Produktiv)
            {
                // A productive installation checks all processes regardless of the user. Every
                // other installation type checks only the processes of the current user,
                // identified by SID.
                prozessExistiert = Prozess.WirdProgrammAusgefuehrt(prozesse, out prozessname);
            }
            else
            {
                string fehler;
                benutzer = Helper.GetSidAktuellerBenutzer(out fehler);

                // If the SID cannot be determined, the method reports "already running" and sets
                // exit code 16. The start is therefore refused instead of skipping the check.
                if (!string.IsNullOrWhiteSpace(fehler))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehler);
                    Environment.ExitCode = 16;
                    return true;
                }
                // Prüfung für die lokale Installation
                prozessExistiert = Prozess.WirdProgrammVonBenutzerAusgefuehrt(prozesse, benutzer, out prozessname);
            }

            if (!prozessExistiert)
            {
                return false;
            }

            Environment.ExitCode = 18;
            if (installationsTyp == KonfigurationCore.InstallationType.Produktiv)
            {
                fehlermeldung = string.Format(DakotaConstant.FormatProvider, "{0} wird bereits ausgeführt! {1} wird jetzt beendet!", prozessname, FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger));
            }
            else
            {
                // The user part has the form DOMAIN\name (SID). Here benutzer holds the SID
                // obtained above, not a user name.
                fehlermeldung = string.Format(DakotaConstant.FormatProvider, "{0} wird bereits von {1} ausgeführt! {2} wird jetzt beendet!", prozessname, string.Format(DakotaConstant.FormatProvider, @"{0}\{1} ({2})", Environment.UserDomainName, Environment.UserName, benutzer), FunktionenCore.ErmittleProgrammBeschreibungUndVersion(FunktionenCore.ProgrammLogger));
            }

            // The warning is shown only in dialog or OLE mode. In every other mode it is written
            // to the log alone.
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
            {
                MsgBox.Show(fehlermeldung, FunktionenCore.ProgrammTitel, icon: TaskDialogCommonIcon.Warning, title: "Ein Programm wird bereits ausgeführt", mainInstruction: fehlermeldung);
            }
            FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
            return true;
        }
        #endregion
    }
}
