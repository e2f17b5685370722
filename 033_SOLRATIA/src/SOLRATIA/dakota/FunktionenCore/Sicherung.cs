/*
 * Backs up certificate directories into one archive file per certificate and decides when a
 * reminder to back up is due. ErstelleSicherung calls BackupErstellen, which checks its
 * parameters, selects the certificates, and for each one writes a temporary INI description, sets
 * up a Backup service with excluded and extra files, runs it, and for some program functions
 * copies the result into the user's documents folder. BackupErstellen returns 0 on success and 20
 * on failure. ErstelleSicherung then stamps the backup and reminder times in the shared
 * configuration, reports through a message box or the log depending on mode and thread, and sets
 * the process exit code in OLE or execute mode. Program arguments, configuration and the system
 * directory are read from static FunktionenCore state, and progress is raised through two events.
 */
using SOLRATIA.dakota.Backup;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.IniFile;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace SOLRATIA.dakota.FunktionenCore
{
    /// <summary>
    /// Callers subscribe to the progress events before calling ErstelleSicherung, because
    /// BackupErstellen reads ProgressChangedZertifikat when it wires up each Backup instance.
    /// </summary>
    public class Sicherung
    {
        private Helper.Helper Helper { get; }
        /// <summary>
        /// Used to resolve a fresh Backup.Backup for each certificate inside the backup loop.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }
        private ILogger<Sicherung> Logger;
        private readonly IMessageBoxService MessageBoxService;

        /// <summary>
        /// All four dependencies are required; a null argument throws ArgumentNullException before
        /// any field is set.
        /// </summary>
        public Sicherung(IServiceProvider serviceProvider, ILogger<Sicherung> logger, Helper.Helper helper, IMessageBoxService messageBoxService)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(logger);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(messageBoxService);

            ServiceProvider = serviceProvider;
            Logger = logger;
            Helper = helper;
            MessageBoxService = messageBoxService;
        }

        /// <summary>
        /// Reports overall progress across all selected certificates as a percentage from 0 to 100,
        /// raised through OnProgressGesamtChanged.
        /// </summary>
        public event ProgressChangedEventHandler? ProgressChangedGesamt;

        /// <summary>
        /// Per-certificate progress; its handlers are attached to each Backup instance only for the
        /// duration of that certificate's backup.
        /// </summary>
        public event ProgressChangedEventHandler? ProgressChangedZertifikat;

        /// <summary>
        /// Returns true only when the backup and the update of the stored options both succeed.
        /// With aufrufAusThread set, no message box is shown and the method returns before the
        /// result display and the exit code step, so thread callers must report the outcome
        /// themselves.
        /// </summary>
        public bool ErstelleSicherung(Form owner, string sicherungsVerzeichnis, string sicherungsErgebnisDatei, bool aufrufAusThread, Zertifikat? zuSicherndesZertifikat, out string err)
        {
            #region Backup erstellen

            // The variant, program function and configuration come from the shared FunktionenCore
            // state, not from parameters, so they must be initialised before this call.
            int ergebnis = BackupErstellen(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, FunktionenCore.ProgrammArgumente.Programmfunktion, FunktionenCore.KonfigurationGesamt, sicherungsVerzeichnis, sicherungsErgebnisDatei, zuSicherndesZertifikat, out err);

            #endregion

            if (ergebnis != 0)
            {
                #region Fehlermeldung ausgeben

                // A message box needs a UI owner and a dialog or OLE run; thread calls and other
                // modes only log the error.
                if (!aufrufAusThread && FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    string informationstext = "Die Sicherung konnte nicht erstellt werden!" + Environment.NewLine + Environment.NewLine + err;

                    MessageBoxService.Show(owner, informationstext);
                }
                else
                {
                    Logger.LogWarning("{Warning}", err);
                }

                #endregion

                #region OLE Ergebnis setzen

                // In OLE and execute modes the failure code (20) becomes the process exit code, so
                // external callers can detect it.
                if (FunktionenCore.ProgrammArgumente.IsOleModus || FunktionenCore.ProgrammArgumente.IsExecuteModus)
                {
                    Environment.ExitCode = ergebnis;
                }

                #endregion

                return false;
            }

            #region konfigurationGesamt aktualisieren

            // Both timestamps get the same instant, so a successful backup also restarts the
            // reminder interval checked by MussHinweisAufDatenSicherungAngezeigtWerden.
            DateTime jetzt = DateTime.Now;
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupZuletztAusgefuehrtAm = jetzt;
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm = jetzt;

            // If the updated options cannot be stored, the backup files already exist, but the run
            // is still reported as failed with code 20.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(String.Empty, out err))
            {
                if (!aufrufAusThread && FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    string informationstext = "Die Sicherung konnte nicht erstellt werden!" + Environment.NewLine + Environment.NewLine + err;

                    MessageBoxService.Show(owner, informationstext);
                }
                else
                {
                    Logger.LogWarning("{Warning}", err);
                }

                ergebnis = 20;
            }

            #endregion

            if (aufrufAusThread)
            {
                return ergebnis == 0;
            }

            #region Ergebnis je nach Programmaufruf anzeigen

            // At this point err holds only the result of SetAllgemein, because a failed backup has
            // already returned above.
            if (err.IsEmpty())
            {
                if (FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    // No success message is shown for a backup on uninstall without certificates, or
                    // for a copy application.
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.SicherungErstellenBeimDeinstallieren || FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate > 0)
                    {
                        // A copy application gets no success box, even though its backup was made.
                        if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.ZertifikatsAntragVonKopie)
                        {
                            string informationstext = "Die Sicherung wurde erfolgreich erstellt!";

                            MessageBoxService.Show(owner, informationstext);
                        }
                    }
                }
            }
            else
            {
                if (FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
                {
                    string informationstext = "Die Sicherung konnte nicht erstellt werden!" + Environment.NewLine + Environment.NewLine + err;

                    MessageBoxService.Show(owner, informationstext);
                }
                else
                {
                    Logger.LogWarning("Die Sicherung konnte nicht erstellt werden! {Warning}", err);
                }
            }

            #endregion

            #region OLE Ergebnis setzen

            // On success this sets exit code 0; after a failed SetAllgemein it sets 20.
            if (FunktionenCore.ProgrammArgumente.IsOleModus || FunktionenCore.ProgrammArgumente.IsExecuteModus)
            {
                Environment.ExitCode = ergebnis;
            }

            #endregion

            return ergebnis == 0;
        }

        /// <summary>
        /// Returns true only for the Dakota program type with reminders enabled, when the last
        /// reminder is at least BackupIntervallInTagen days old. Without a stored reminder date the
        /// span equals the interval exactly, so the reminder is due. Example: an interval of 7 with
        /// the last reminder 3 days ago gives 3 &gt;= 7, so it is false; 8 days ago gives true.
        /// </summary>
        public bool MussHinweisAufDatenSicherungAngezeigtWerden()
        {
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
            {
                return false;
            }

            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert)
            {
                return false;
            }

            DateTime heute = DateTime.Now;
            // Subtracting the interval and taking the difference again yields a span of exactly
            // BackupIntervallInTagen days, the fallback used when no reminder date is stored.
            DateTime zuLange = heute.AddDays(-FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
            TimeSpan zeitraum = heute - zuLange;

            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm != null)
            {
                zeitraum = DateTime.Now - (DateTime)FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm;
            }

            return (zeitraum.TotalDays >= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
        }

        /// <summary>
        /// Writes the uninstall report: a header naming the variant and the current time, then the
        /// full content of dakota.log from the log directory. A blank path is a silent no-op with
        /// err empty. Any I/O exception is returned in err, never thrown.
        /// </summary>
        public void SchreibeSicherungsErgebnisDatei(string sicherungsErgebnisDatei, out string err)
        {
            #region Ergebnisdatei schreiben

            err = string.Empty;

            if (string.IsNullOrWhiteSpace(sicherungsErgebnisDatei))
            {
                #region keine Sicherungsergebnisdatei angegeben

                return;

                #endregion
            }

            try
            {
                using StreamWriter sw = new(sicherungsErgebnisDatei, false, DakotaConstant.StandardEncoding);
                // The {2}{2} placeholders add two line breaks after the header, on top of the one
                // WriteLine adds itself.
                sw.WriteLine("{0} wurde am {1:dd.MM.yyyy HH:mm:ss} deinstalliert{2}{2}", FunktionenCore.GetSystemVerzeichnis.Variante.Name, DateTime.Now, Environment.NewLine);
                sw.WriteLine("dakota.log:{0}{0}", Environment.NewLine);
                using StreamReader sr = new(Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "dakota.log"), DakotaConstant.StandardEncoding);
                sw.Write(sr.ReadToEnd());
                sr.Close();
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                err = "Die Sicherungsergebnisdatei kann nicht erstellt werden! " + ex.Message;
            }

            #endregion
        }

        /// <summary>
        /// This checks CertificateStatus, while BackupErstellen selects by deletion flag and
        /// ZertifikatGueltigBis, so the two can disagree about which certificates count.
        /// </summary>
        public bool SicherungNotwendig()
        {
            // True when at least one certificate is not expired. Deleted
            // certificates are not excluded here.
            return FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any(zertifikat =>
                zertifikat.Antrag.CertificateStatus != CertificateStatus.Abgelaufen);
        }

        /// <summary>
        /// Returns 0 or 20 and passes the reason back in err. Every certificate is backed up in
        /// turn, and the first failure stops the loop, so earlier archives stay on disk. Overall
        /// progress runs from 0 up to 100 after the last certificate.
        /// </summary>
        private int BackupErstellen(DakotaVariante dakotaVariante, ProgramFunction programmfunktion, KonfigurationGesamt konfigurationGesamt, string sicherungsVerzeichnis, string sicherungsErgebnisDatei, Zertifikat? zuSicherndesZertifikat, out string err)
        {
            int ergebnis;

            #region Initialisierung

            #region Übergabeparameter prüfen

            err = string.Empty;

            // Apart from checking, this also creates the backup directory.
            if (!ParameterFuerBackupErstellenGueltig(dakotaVariante, konfigurationGesamt, sicherungsVerzeichnis, out err))
            {
                Logger.LogWarning("{Warning}", err);
                return 20;
            }

            #endregion

            #endregion

            #region Backup erstellen

            OnProgressGesamtChanged(0);

            #region STEP 1: Zertifikate ermitteln

            var zertifikateQuery = konfigurationGesamt.Zertifikate.ZertifikatsListe.AsEnumerable();

            // A given certificate with a positive number selects only that certificate, even if it
            // is deleted or expired. A null certificate or a number of zero or less selects all
            // non-deleted certificates whose validity date is missing or still in the future.
            int? nummer = zuSicherndesZertifikat?.ZertifikatsNummer;

            if (nummer is > 0)
            {
                zertifikateQuery = zertifikateQuery.Where(z => z.ZertifikatsNummer == nummer);
            }
            else
            {
                zertifikateQuery = zertifikateQuery.Where(z =>
                        !z.IstGeloescht &&
                        (z.Antrag?.ZertifikatGueltigBis == null || z.Antrag.ZertifikatGueltigBis > DateTime.Now)
                        );
            }

            // The query is materialised once, so the count used for logging and progress matches
            // the list the loop walks.
            var zuSichernderZertifikate = zertifikateQuery.ToList();
            int anzahlSicherung = zuSichernderZertifikate.Count;

            #endregion

            #region STEP 2: Sicherung durchführen

            // err still holds the message from ParameterFuerBackupErstellenGueltig at this point.
            if (!err.IsEmpty())
            {
                Logger.LogWarning("{Warning}", err);
                return 20;
            }

            Logger.LogInformation("{Meldung}", $"{anzahlSicherung} {Helper.GetSingularPlural(anzahlSicherung, "Zertifikat", "Zertifikate")} {Helper.GetSingularPlural(anzahlSicherung, "wird", "werden")} gesichert");

            // With nothing to back up, only ProgramFunction.SicherungErstellenBeimDeinstallieren counts as success. It still
            // writes the uninstall report, so that run gets its report even when there are no
            // certificates.
            if (anzahlSicherung == 0)
            {
                if (programmfunktion != ProgramFunction.SicherungErstellenBeimDeinstallieren)
                {
                    err = "Es sind keine zu sichernden Zertifikate vorhanden!";
                    return 20;
                }

                SchreibeSicherungsErgebnisDatei(sicherungsErgebnisDatei, out string schreibeSicherungsErgebnisDateiFehler);

                if (!schreibeSicherungsErgebnisDateiFehler.IsEmpty())
                {
                    Logger.LogWarning("{Warning}", schreibeSicherungsErgebnisDateiFehler);
                }

                return 0;
            }

            // i counts finished certificates for the progress percentage. xDateTime is taken once,
            // so every archive from one run shares the same timestamp in its name.
            var i = 0;
            var xDateTime = DateTime.Now;

            foreach (Zertifikat zertifikat in zuSichernderZertifikate)
            {
                #region Backup-Beschreibungsdatei anlegen

                Logger.LogInformation("sichere \"{ZertifikatsVerzeichnis}\"", zertifikat.ZertifikatsVerzeichnis);

                // The description file is written again for each certificate at the same temp
                // path, so each Backup gets the current certificate's data.
                if (!ErstelleBeschreibungsDatei(zertifikat, out string beschreibungsDatei, out err))
                {
                    Logger.LogWarning("{Warning}", err);
                    // On failures before the backup call, the temp description file is removed
                    // before returning.
                    Helper.FileDelete(beschreibungsDatei);
                    return 20;
                }

                #endregion


                #region Sicherungsverzeichnis anlegen

                // The directory is created again for every certificate, in case it was removed
                // after validation.
                if (!Helper.CreateDirectory(sicherungsVerzeichnis, out string helpermeldung))
                {
                    err = "Das Verzeichnis \"" + sicherungsVerzeichnis + "\" kann nicht angelegt werden! " + helpermeldung;
                    Logger.LogWarning("{Warning}", err);
                    Helper.FileDelete(beschreibungsDatei);
                    return 20;
                }

                #endregion


                #region Sicherungsdateiname ermitteln

                string sicherungsDatei;

                try
                {
                    // For example, for an AG variant with SicherungsKuerzel X and Antrag.Id 42,
                    // this gives Sicherung_dakotaag_X_BN42_<yyyyMMdd_HHmmss>.dag. Every other
                    // variant uses the dakotale prefix, IK before the Id and the .dle extension.
                    sicherungsDatei = dakotaVariante == DakotaVariante.AG
                        ? $"Sicherung_dakotaag_{zertifikat.SicherungsKuerzel}_BN{zertifikat.Antrag.Id}_{xDateTime:yyyyMMdd_HHmmss}.dag"
                        : $"Sicherung_dakotale_{zertifikat.SicherungsKuerzel}_IK{zertifikat.Antrag.Id}_{xDateTime:yyyyMMdd_HHmmss}.dle";

                    sicherungsDatei = Path.Combine(sicherungsVerzeichnis, sicherungsDatei);
                }
                catch (Exception ex)
                {
                    err = "Der Dateiname der Sicherungsdatei kann nicht bestimmt werden! " + ex.Message;
                    Logger.LogWarning("{Warning}", err);
                    Helper.FileDelete(beschreibungsDatei);
                    return 20;
                }

                Logger.LogInformation("in \"{SicherungsDatei}\"", sicherungsDatei);

                #endregion

                #region Backup aufrufen

                // A Backup instance is requested for each certificate, so its settings and
                // exclusion lists start from whatever the container supplies for each request.
                Backup.Backup backup = ServiceProvider.GetRequiredService<Backup.Backup>();

                try
                {
                    backup.ArchivSichern = konfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                    backup.BackupDatei = sicherungsDatei;
                    backup.BackupBeschreibungsDatei = beschreibungsDatei;
                    backup.BackupQuellVerzeichnis = zertifikat.ZertifikatsVerzeichnis;
                    backup.Id = zertifikat.Antrag.Id;
                    backup.IsDavVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;

                    // This adds the delegate currently held by ProgressChangedZertifikat. Handlers
                    // subscribed to this class later are not forwarded to this backup, and a null
                    // event adds nothing.
                    backup.ProgressChanged += ProgressChangedZertifikat;

                    // The dakota20.mdb file in the certificate directory is always excluded from
                    // the archive.
                    backup.NichtZuSicherndeDateien.Add(Path.Combine(zertifikat.ZertifikatsVerzeichnis, "dakota20.mdb"));
                    // An exception from the filtering step is not caught here. It passes through
                    // the finally, which still detaches the handler, and leaves BackupErstellen
                    // and ErstelleSicherung.
                    FügeNichtZuSicherndeDateienHinzu(zertifikat, backup);
                    FügeDavZusatzDateienHinzu(backup);

                    if (!backup.BackupErstellen())
                    {
                        err = backup.Fehlermeldung;
                        Logger.LogWarning("{Meldung}", backup.Fehlermeldung);
                        return 20;
                    }
                }
                finally
                {
                    // Detaching in finally removes the subscription after a failure or an
                    // exception too.
                    backup.ProgressChanged -= ProgressChangedZertifikat;
                }

                Logger.LogInformation("gesichert...");

                #endregion

                #region Backup nach eigene Dateien kopieren

                if (SollBackupNachEigeneDateien(programmfunktion))
                {
                    // Only the file name is kept, because the copy step joins it with both the
                    // source and the target directory.
                    var sicherungsverzeichnisDokumentePfad = Path.GetFileName(sicherungsDatei);

                    if (!BackupNachEigeneDateien(sicherungsVerzeichnis, sicherungsverzeichnisDokumentePfad, out err))
                    {
                        Logger.LogWarning("{Warning}", err);
                        return 20;
                    }
                }

                #endregion

                i++;
                // Example: with 3 certificates the overall progress goes 33, 66, 100, because
                // (int) truncates 66.67 to 66.
                OnProgressGesamtChanged((int)((double)i / anzahlSicherung * 100));
            }

            // The uninstall report is written only for ProgramFunction.SicherungErstellenBeimDeinstallieren. Failures while
            // writing it are logged and never turn a successful backup into a failure.
            if (programmfunktion == ProgramFunction.SicherungErstellenBeimDeinstallieren)
            {
                SchreibeSicherungsErgebnisDatei(sicherungsErgebnisDatei, out string schreibeSicherungsErgebnisDateiFehler);

                if (!schreibeSicherungsErgebnisDateiFehler.IsEmpty())
                {
                    Logger.LogWarning("{Warning}", schreibeSicherungsErgebnisDateiFehler);
                }
            }

            Logger.LogInformation("Sicherung erfolgreich erstellt");

            return 0;

            #endregion

            #endregion
        }

        /// <summary>
        /// The backup directory is passed as the source and the variant's folder under MyDocuments
        /// as the target: dakota_s for AG and dakota_le for any other variant. An exception while
        /// resolving that path becomes false with a message in err.
        /// </summary>
        private bool BackupNachEigeneDateien(string verzeichnis, string dateiname, out string err)
        {
            try
            {
                string quellVerzeichnis = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "dakota_s" : "dakota_le");
                return KopierBackupDateiNachVerzeichnis(verzeichnis, quellVerzeichnis, dateiname, out err);
            }
            catch (Exception ex)
            {
                err = $"Das Verzeichnis für die Backupkopie kann nicht bestimmt werden! {ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// Creates Sicherung.ini in the temp directory, after first deleting any old copy. It
        /// stores the certificate name, directory name, current time and Windows user under BACKUP,
        /// and the Verschluesselt values of the security question and answer under SECURE. If
        /// deleting the old file fails, this returns false with Helper's message in err.
        /// </summary>
        private bool ErstelleBeschreibungsDatei(Zertifikat zertifikat, out string beschreibungsDatei, out string err)
        {
            #region voreinstellungen

            beschreibungsDatei = string.Empty;

            #endregion

            #region Name ermitteln

            try
            {
                beschreibungsDatei = Path.Combine(Path.GetTempPath(), "Sicherung.ini");
            }
            catch (Exception ex)
            {
                err = "Der Dateiname der Beschreibungsdatei kann nicht ermittelt werden! " + ex.Message;
                return false;
            }

            #endregion

            #region Sicherungsdatei löschen

            if (!Helper.LoescheDatei(beschreibungsDatei, out err))
            {
                return false;
            }

            #endregion

            #region Beschreibungsdatei anlegen

            try
            {
                // If the Windows identity cannot be read, the user is recorded as "unbekannt" and
                // backup creation goes on.
                string user = "unbekannt";

                try
                {
                    user = WindowsIdentity.GetCurrent().Name;
                }
                catch
                {
                }

                var ini = new IniSharp(beschreibungsDatei);
                ini.SetValue("BACKUP", "NAME", zertifikat.Bezeichnung);
                ini.SetValue("BACKUP", "ZERTIFIKAT", zertifikat.VerzeichnisName);
                ini.SetValue("BACKUP", "DATUM", $"{DateTime.Now:dd.MM.yyyy HH:mm:ss}");
                ini.SetValue("BACKUP", "USER", user);
                ini.SetValue("SECURE", "QUESTION", zertifikat.Sicherheitsfrage.Verschluesselt);
                ini.SetValue("SECURE", "ANSWER", zertifikat.Sicherheitsantwort.Verschluesselt);
                return true;
            }
            catch (Exception ex)
            {
                err = "Die Beschreibungsdatei kann nicht erstellt werden! " + ex.Message;
                // A half-written INI is removed before the failure is returned.
                Helper.FileDelete(beschreibungsDatei);
                return false;
            }

            #endregion
        }

        /// <summary>
        /// Only DAV versions add these files. Zusatz.agv for AG or Zusatz.key for LE, and
        /// AnnahmestZusatz.ini for any variant, are added from the program directory when they
        /// exist there. Missing files are skipped, not treated as errors.
        /// </summary>
        private void FügeDavZusatzDateienHinzu(Backup.Backup backup)
        {
            #region Prüfung verlassen, wenn es sich hier nicht um die DAV-Version handelt

            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                return;
            }

            #endregion

            #region Prüfung

            string programmVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path;

            if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            {
                if (File.Exists(Path.Combine(programmVerzeichnis, "Zusatz.agv")))
                {
                    backup.AdditionalFiles.Add(Path.Combine(programmVerzeichnis, "Zusatz.agv"));
                }
            }
            else
            {
                if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                {
                    if (File.Exists(Path.Combine(programmVerzeichnis, "Zusatz.key")))
                    {
                        backup.AdditionalFiles.Add(Path.Combine(programmVerzeichnis, "Zusatz.key"));
                    }
                }
            }

            string annahmestellendateiPfad = Path.Combine(programmVerzeichnis, "AnnahmestZusatz.ini");

            if (File.Exists(annahmestellendateiPfad))
            {
                backup.AdditionalFiles.Add(annahmestellendateiPfad);
            }

            #endregion
        }

        /// <summary>
        /// Excludes every *.agv and *.key file in the certificate directory except Zusatz.agv and
        /// Zusatz.key, which are compared without regard to case and stay in the archive. Errors
        /// from listing the directory are rethrown wrapped in a new Exception with the original as
        /// its inner exception.
        /// </summary>
        private void FügeNichtZuSicherndeDateienHinzu(Zertifikat zertifikat, Backup.Backup backup)
        {
            #region Filterung der Annahmestellendateien

            try
            {
                foreach (var filter in new[] { "*.agv", "*.key" })
                {
                    foreach (var f in Directory.GetFiles(zertifikat.ZertifikatsVerzeichnis, filter))
                    {
                        if (!Path.GetFileName(f).Equals("Zusatz.agv", StringComparison.InvariantCultureIgnoreCase)
                            && !Path.GetFileName(f).Equals("Zusatz.key", StringComparison.InvariantCultureIgnoreCase))
                        {
                            backup.NichtZuSicherndeDateien.Add(f);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Die Annahmestellendateien können nicht gefiltert werden: " + ex.Message, ex);
            }

            #endregion
        }

        /// <summary>
        /// Makes sure the target directory exists, then copies the file, overwriting any existing
        /// copy. If Helper reports both directories as identical, the copy is skipped and the
        /// result is success. A false comparison with a non-empty err is treated as an error; a
        /// false comparison with an empty err means the directories differ and the copy goes ahead.
        /// </summary>
        private bool KopierBackupDateiNachVerzeichnis(string quellVerzeichnis, string zielVerzeichnis, string dateiName, out string err)
        {
            Logger.LogInformation("Kopiere Datei von \"{QuellPfad}\" nach \"{ZielPfad}\"", Path.Combine(quellVerzeichnis, dateiName), Path.Combine(zielVerzeichnis, dateiName));

            #region Backupzielverzeichnis anlegen

            // Helper's message is put after the directory text, so err then holds both parts.
            if (!Helper.CreateDirectory(zielVerzeichnis, out err))
            {
                err = $"Das Verzeichnis \"{zielVerzeichnis}\" kann nicht angelegt werden! {err}";
                return false;
            }

            #endregion

            #region quell- und zielverzeichnis vergleichen

            if (!Helper.AreDirectoriesIdentical(quellVerzeichnis, zielVerzeichnis, ref err))
            {
                if (!err.IsEmpty())
                {
                    return false;
                }
            }
            else
            {
                Logger.LogInformation("Quell- und Zielverzeichnis sind identisch");
                return true;
            }

            #endregion

            #region sichern der sicherung

            try
            {
                File.Copy(Path.Combine(quellVerzeichnis, dateiName), Path.Combine(zielVerzeichnis, dateiName), true);
            }
            catch (Exception ex)
            {
                err = $"Die Datei \"{Path.Combine(quellVerzeichnis, dateiName)}\" kann nicht nach \"{Path.Combine(zielVerzeichnis, dateiName)}\" kopiert werden! {ex.Message}";
                return false;
            }

            #endregion

            Logger.LogInformation("kopiert...");

            return true;
        }

        /// <summary>
        /// Does nothing without subscribers. Otherwise it raises the event and then blocks the
        /// calling thread, for 125 ms per step and 1000 ms at 100 percent, so the progress display
        /// can be seen.
        /// </summary>
        private void OnProgressGesamtChanged(int progress)
        {
            if (ProgressChangedGesamt == null)
            {
                return;
            }

            ProgressChangedGesamt.Invoke(this, new ProgressChangedEventArgs(progress, null));
            Thread.Sleep(progress == 100 ? 1000 : 125);
        }

        /// <summary>
        /// Only the AG and LE variants are accepted, and any other value fails with a message. For
        /// these variants the configuration must not be null, and the path must pass IsPathValid.
        /// Then the result comes from creating the directory, and err holds Helper's message.
        /// </summary>
        private bool ParameterFuerBackupErstellenGueltig(DakotaVariante dakotaVariante, KonfigurationGesamt konfigurationGesamt, string sicherungsVerzeichnis, out string err)
        {
            switch (dakotaVariante)
            {
                case DakotaVariante.AG:
                case DakotaVariante.LE:

                    if (konfigurationGesamt == null)
                    {
                        err = "Die Konfiguration wurde nicht angegeben!";
                        return false;
                    }

                    if (SolratiaFunctions.SolratiaFunctions.IsPathValid(sicherungsVerzeichnis))
                    {
                        return Helper.CreateDirectory(sicherungsVerzeichnis, out err);
                    }

                    err = "Das Sicherungsverzeichnis \"" + sicherungsVerzeichnis + "\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
                    return false;
                default:
                    err = "Die dakota-Variante ist nicht festgelegt!";
                    return false;
            }
        }

        /// <summary>
        /// Only the follow-up and copy certificate-application functions also get a copy of each
        /// archive in the documents folder.
        /// </summary>
        private bool SollBackupNachEigeneDateien(ProgramFunction funktion)
        {
            return funktion is ProgramFunction.ZertifikatsAntragFolge or ProgramFunction.ZertifikatsAntragVonKopie;
        }
    }
}
