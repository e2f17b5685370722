/*
 * Drives one program run from start to exit code. The constructor puts the arguments, logger,
 * system-directory provider and assembly into static FunktionenCore members, and every later
 * method reads them from there. Start runs a fixed sequence: Windows Forms setup, splash screen,
 * configuration read, icon and font probe, version data, archive cleanup, registration and license
 * check, then a replacement program function chosen from the certificate status, status-query
 * files and the automatic master-data update. After that come the dispatch in ProgramAktionStarten
 * and the exit-code adjustment. Results travel through Environment.ExitCode, which many steps set
 * and later steps read, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Views;
using Solratia.StammdatenServer;
using NLog;
using static Solratia.dakota.Views.DatenSicherungImportFortschrittForm;

namespace Solratia.dakota
{
    /// <summary>
    /// Die Klasse beschreibt den Start eines Programms
    /// </summary>
    public class ProgrammCore
    {

        #region private delegates

        /// <summary>
        /// informiert den Anwender anhand einer Infomeldung in der Anwendung
        /// </summary>
        /// <param name="info">Information an den Anwender</param>
        /// <param name="warteZeit">Zeit in Millisekunden, die die Informeldung am Bildschirm stehen bleibt</param>
        private delegate void ZeigeAnwenderInformation(string info, int warteZeit);

        #endregion private delegates

        #region private properties

        /// <summary>
        /// Startformular der Anwendung 
        /// </summary>
        private SplashForm SplashFormular { get; set; }

        /// <summary>
        /// meldet, ob ein eventueller Layout-Stil aktiviert wurde
        /// </summary>
        private bool WindowsFormsAktiviert { get; set; }

        #endregion private properties

        #region Konstruktoren...

        /// <summary>
        /// Übergabe aller Parameter, log.Logger und weiterer Funktionen an das Programm
        /// </summary>
        /// <param name="progArg">Konfiguration des Programms</param>
        /// <param name="logger">Logger der in diesem Programm verwendet wird (NLog)</param>
        /// <param name="getSystemVerzeichnis">Klasse zur Ermittlung des Systemverzeichnisses (Programmpfad oder Benutzerpfad bzw. Anwendungspfad)</param>
        /// <param name="programmAssembly">Programmassembly des aufrufenden Programms</param>
        public ProgrammCore(ProgArg progArg, Logger logger,
                            IGetSystemVerzeichnis getSystemVerzeichnis, Assembly programmAssembly)
        {
            // alle Parameter setzen
            FunktionenCore.ProgrammArgumente = progArg;
            // These are static members, so the constructor must run before Start. Creating a
            // second ProgrammCore replaces the settings of the first for all code that reads
            // FunktionenCore.
            FunktionenCore.ProgrammLogger = logger;
            FunktionenCore.GetSystemVerzeichnis = getSystemVerzeichnis;
            FunktionenCore.ProgrammAssembly = programmAssembly;

            // Exit-Code zurücksetzen
            Environment.ExitCode = 0;
        }

        #endregion Konstruktoren...

        #region private functions

        /// <summary>
        /// Erzeugt die Datei Statusabfrage.xml im Daten-Verzeichnis in der Variante DakotaLe und im Programmtyp Dakota sowie Konfiguration-Optionen
        /// </summary>
        private static void ErzeugeStatusabfrageDateiImDatenVerzeichnis()
        {
            // Three guards must all pass: the DAKOTAle variant, program kind Dakota, and the
            // configuration option ErzeugeExtraStatusAbfrageBeimProgrammstart. Each failing guard
            // returns without a log entry. For example, program kind Assistent returns at the
            // second check, before the configuration is read.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DAKOTAle)
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota)
            {
                return;
            }

            // Konfiguration-Option ausgeschaltet
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart)
            {
                return;
            }

            // Die Datei ist bereits vorhanden, dann müssen wir nichts machen
            var dateiPfad = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "Statusabfrage.xml");
            // An existing file is never overwritten, so its contents stay as they are across
            // restarts. Only a missing file is created.
            if (File.Exists(dateiPfad))
            {
                return;
            }

            // The query is filled with fixed filter values.
            // ErzeugeStatusabfrageDateiImSystemverzeichnis uses the same three values, so any
            // change here should be made in both methods.
            var statusabfrage = new DakotaXml.Statusabfrage
                                {
                                    Server = "*",
                                    Datenannahmestelle = "*",
                                    Verfahren = "E*"
                                };

            // Datei löschen
            if (!Helper.LoescheDatei(dateiPfad, out var fehlermeldung))
            {
                // A failed delete is only logged as a warning, and the write below still runs.
                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
            }

            // Statusabfrageobjekt schreiben bzw. Fehlermeldung bei Problemen ausgeben
            if (!Xml.XmlDateiSchreiben(dateiPfad, typeof(DakotaXml.Statusabfrage), statusabfrage, out fehlermeldung))
            {
                // A failed write is logged and the method returns early, so the debug entry below
                // appears only when the file was really written.
                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                return;
            }

            FunktionenCore.ProgrammLogger.Debug($"Datei \"{dateiPfad}\" erzeugt");
        }

        /// <summary>
        /// Erzeugt die Datei Statusabfrage.xml im Systemverzeichnis, wobei die Konfiguration-Optionen ignoriert werden
        /// </summary>
        private static void ErzeugeStatusabfrageDateiImSystemverzeichnis()
        {
            // The variant and program-kind guards match the data-directory method, but there is no
            // configuration-option check. Under DAKOTAle with kind Dakota, this file is therefore
            // created even when ErzeugeExtraStatusAbfrageBeimProgrammstart is off.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DAKOTAle)
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota)
            {
                return;
            }

            // Die Datei ist bereits vorhanden, dann müssen wir nichts machen
            var dateiPfad = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Statusabfrage.xml");
            // The path comes from the IGetSystemVerzeichnis given to the constructor, not from the
            // configured data directory. An existing file is left untouched.
            if (File.Exists(dateiPfad))
            {
                return;
            }

            var statusabfrage = new DakotaXml.Statusabfrage
                                {
                                    Server = "*",
                                    Datenannahmestelle = "*",
                                    Verfahren = "E*"
                                };

            // Datei löschen
            if (!Helper.LoescheDatei(dateiPfad, out var fehlermeldung))
            {
                // As in the data-directory method, a failed delete is only logged and the write
                // still runs.
                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
            }

            // Statusabfrageobjekt schreiben bzw. Fehlermeldung bei Problemen ausgeben
            if (!Xml.XmlDateiSchreiben(dateiPfad, typeof(DakotaXml.Statusabfrage), statusabfrage, out fehlermeldung))
            {
                // A write failure is logged and ends the method before the debug entry. Start
                // ignores the outcome either way.
                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                return;
            }

            FunktionenCore.ProgrammLogger.Debug($"Datei \"{dateiPfad}\" erzeugt");
        }

        /// <summary>
        /// automatisches Stammdatenupdate beim Programmstart
        /// </summary>
        /// <param name="zeigeAnwenderInformation"></param>
        private static void AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformation zeigeAnwenderInformation)
        {
            // Runs only for kind Dakota, function Start and the configuration option.
            // Programmfunktion has already been replaced by ModifiziereProgrammFunktion in Start
            // at this point. A start that the certificate status redirected to another function
            // therefore skips this update.
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota)
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Start)
            {
                return;
            }

            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart)
            {
                return;
            }

            // Shows the progress text on the splash screen and pauses 10 ms. Without a splash
            // screen the delegate returns at once.
            zeigeAnwenderInformation("automatisches Stammdatenupdate...", 10);

            // A separate StammdatenUpdate instance is used, independent of the one the
            // StammdatenUpdateAuto case in ProgramAktionStarten would create.
            var stammdatenUpdate = new StammdatenUpdate();

            // bisherigen Exitcode merken
            var exitCode = Environment.ExitCode;

            // das Update läuft immer ohne Dialog- und OLE-Modus
            var dialogModus = FunktionenCore.ProgrammArgumente.DialogModus;
            // The current dialog and OLE flags are saved so they can be restored after the update.
            // Both are then forced off, so the update runs as if started without a user interface.
            var oleModus = FunktionenCore.ProgrammArgumente.OleModus;
            FunktionenCore.ProgrammArgumente.DialogModus = false;
            FunktionenCore.ProgrammArgumente.OleModus = false;

            // wenn das automatische Stammdatenupdate nicht erfolgreich war, dann Meldung loggen
            if (stammdatenUpdate.AutomatischesStammdatenUpdate(out var fehlerMeldung) != 0)
            {
                // Any non-zero return counts as failure. It is only logged, and the exit code from
                // before the update is put back below, so a failed update does not change the
                // program's result.
                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
            }

            // der bisherige Exitcode bleibt erhalten
            Environment.ExitCode = exitCode;

            // Restoring both flags here matters: later steps such as ProgramAktionStarten branch
            // on DialogModus and OleModus and would otherwise see them as false.
            FunktionenCore.ProgrammArgumente.DialogModus = dialogModus;
            FunktionenCore.ProgrammArgumente.OleModus = oleModus;
        }

        /// <summary>
        /// Setzt die Programmversionen im Konfigurationsobjekt
        /// </summary>
        private static void SetzeVersionenInKonfiguration()
        {
            // die Versionen werden erst nachträglich in der Konfiguration gesetzt
            var versionsInformation = new VersionsInformation
                                      {
                                          Assistent = FunktionenCore.ErmittleProgrammVersion(ProgArg.ProgramKind.Assistent, out var assistentVersion, out var _)
                                                          ? assistentVersion
                                                          : "?",

                                          Dakota = FunktionenCore.ErmittleProgrammVersion(ProgArg.ProgramKind.Dakota, out var dakotaVersion, out var _)
                                                       ? dakotaVersion
                                                       : "?",

                                          Zertifikatsverwaltung = FunktionenCore.ErmittleProgrammVersion(ProgArg.ProgramKind.Zertifikate, out var zertifikatsverwaltungVersion, out var _)
                                                                      ? zertifikatsverwaltungVersion
                                                                      : "?",

                                          Build = FunktionenCore.ProgrammTitel
                                      };

            // Each version falls back to "?" when ErmittleProgrammVersion returns false, so all
            // three fields always hold a value. Build takes the program title. If SetVersion
            // fails, the failure is only logged and Start carries on.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetVersion("", versionsInformation, out var fehlerMeldung))
            {
                FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);
            }
        }

        /// <summary>
        /// Startet die eigentliche Arbeit der Dakota-Programme, dabei hängt die Aktion von der Programmfunktion, dem Programmtyp sowie von Programm- und Anwenderparametern ab
        /// </summary>
        private void ProgramAktionStarten()
        {
            // Switches on the function after Start has replaced it, while OriginalProgrammfunktion
            // still holds the requested one. This method is private and called only from Start,
            // which returns earlier for Unbekannt and UnbekanntMitKonfigurationsError. Each case
            // either overwrites Environment.ExitCode or leaves the value set by earlier steps.
            switch (FunktionenCore.ProgrammArgumente.Programmfunktion)
            {
                // Of the two labels here, only UnbekanntMitFehler actually reaches this case from
                // Start. It applies the exit code and error text stored on the program arguments.
                case ProgArg.ProgramFunction.Unbekannt:
                case ProgArg.ProgramFunction.UnbekanntMitFehler:
                    // es kann keine Aktion gefunden oder festgelegt werden
                    Environment.ExitCode = FunktionenCore.ProgrammArgumente.ExitCode;
                    FunktionenCore.ProgrammLogger.Warn(FunktionenCore.ProgrammArgumente.Fehlermeldung);
                    break;

                case ProgArg.ProgramFunction.SicherungVasen:
                    {
                        // A backup-directory argument takes priority, and the configured backup
                        // directory is the fallback. Only the dialog-free branch below uses this
                        // value; the dialog branch opens the backup window without it.
                        var backupVerzeichnis = FunktionenCore.ProgrammArgumente.BackupVerzeichnis;

                        // wenn das Backup-Verzeichnis nicht als Argument angegeben wurde, dann aus der Konfiguration verwenden
                        if (string.IsNullOrWhiteSpace(backupVerzeichnis))
                        {
                            backupVerzeichnis = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                        }

                        // es wird die Sicherung im Dialogmodus durchgeführt
                        if (FunktionenCore.ProgrammArgumente.DialogModus)
                        {
                            // Every DakotaGui created in this switch receives the negated
                            // WindowsFormsAktiviert flag. That value depends on whether
                            // WindowsFormsAktivieren or the certificate-management case has
                            // already set the flag.
                            new DakotaGui(!WindowsFormsAktiviert).DatenSichernExtern();
                        }
                        // sonst wird die Sicherung ohne Dialog durchgeführt
                        else
                        {
                            // The result of ErstelleSicherung is discarded, and no exit code is
                            // set here. The result file given as an argument is passed on for the
                            // backup to fill.
                            new Sicherung().ErstelleSicherung(null, backupVerzeichnis, FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, false, null, out _);
                        }
                    }
                    break;

                // The short path needs two things: no backup is due and a result-file path was
                // given. Otherwise control falls through to the backup dialog below. For example,
                // if no backup is due but the result-file argument is empty, the dialog still
                // opens.
                case ProgArg.ProgramFunction.SicherungPrüfen:
                    // prüfen ob eine Sicherung notwendig ist
                    if (!Sicherung.SicherungNotwendig() && !string.IsNullOrWhiteSpace(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei))
                    {
                        // Nein, es ist keine Sicherung notwendig, wir schreiben eine Ergebnisdatei zurück
                        Sicherung.SchreibeSicherungsErgebnisDatei(FunktionenCore.ProgrammArgumente.BackupErgebnisDatei, out var fehlermeldung);

                        // A failure of the result-file writer shows up only as a non-empty
                        // message. It is logged, and the exit code is still forced to 0.
                        if (!string.IsNullOrWhiteSpace(fehlermeldung))
                        {
                            FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                        }

                        Environment.ExitCode = 0;
                        break;
                    }

                    // Reached when a backup is due or no result file was given. This path uses the
                    // GUI regardless of DialogModus.
                    new DakotaGui(!WindowsFormsAktiviert).DatenSichernExtern();
                    break;

                case ProgArg.ProgramFunction.Zertifizieren:
                    // Both arguments are null, so the request is made without an existing
                    // certificate. The method's return value becomes the exit code.
                    Environment.ExitCode = new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(null, null);
                    break;

                // The main window opens instead of a renewal request only when three things hold:
                // kind Dakota, an active certificate exists, and its request is
                // READY_FOR_ACTIVATION. The null check must come first, because the status test
                // dereferences AktivesZertifikat.Antrag.
                case ProgArg.ProgramFunction.Aktualisieren:
                    // wenn das aktive Zertifikat noch nicht einsatzbereit ist, wird kein Zertifikatsantrag für die Aktualisierung genutzt
                    if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramKind.Dakota
                        && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
                        && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == Crypt.CertificateStatus.READY_FOR_ACTIVATION)
                    {
                        // The instance is discarded and Start is static. This pattern, repeated in
                        // several cases below, depends on the constructor's side effects taking
                        // place before the static Start is called.
                        _ = new DakotaGui(!WindowsFormsAktiviert);
                        Environment.ExitCode = DakotaGui.Start(MenueSelection.Start);
                        break;
                    }

                    // All other Aktualisieren cases make a request with the active certificate.
                    // That certificate may be null here if none is active.
                    Environment.ExitCode = new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(null, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgArg.ProgramFunction.Verlaengern:
                    // Same call as the Aktualisieren fallback, with no status condition.
                    Environment.ExitCode = new DakotaGui.ZertifizierungsAntrag(!WindowsFormsAktiviert).ZertifizierungsAntragStellen(null, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgArg.ProgramFunction.ZertifikatsStatusAnzeigen:
                    // The exit code comes straight from the certificate status of the
                    // configuration. ModfiziereExitcode leaves this function's code unchanged
                    // afterwards.
                    Environment.ExitCode = new ZertifikatsStatus().ExitCodeZumZertifikatsStatusDerKonfiguration();
                    break;

                case ProgArg.ProgramFunction.StatusabfrageErstellen:
                    // die Statusabfrage wird im WinForms-Modus erstellt
                    WindowsFormsAktivieren();

                    // erzeuge die Statusabfrage im DialogModus
                    var form = new StatusAbfrageForm
                               {
                                   Text = $"{FunktionenCore.ProgrammTitel} - Statusabfrage erstellen",
                                   ShowInTaskbar = true,
                                   StartPosition = FormStartPosition.CenterScreen,
                                   cmdAbbrechen = { Visible = true }
                               };

                    // die Statusabfrage wurde nicht erstellt
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        // Any dialog result other than OK, including closing the window, ends the
                        // case with exit code 6.
                        Environment.ExitCode = 6;
                        break;
                    }

                    if (Environment.ExitCode == 0)
                    {
                        Environment.ExitCode = 6;
                    }
                    break;

                case ProgArg.ProgramFunction.Konfigurieren:
                    // Opens the main window on the configuration menu entry, and the returned
                    // value becomes the exit code.
                    _ = new DakotaGui(!WindowsFormsAktiviert);
                    Environment.ExitCode = DakotaGui.Start(MenueSelection.Konfiguration);
                    break;

                case ProgArg.ProgramFunction.EinstellungenAnzeigen:
                    // Unlike the menu cases, this instance method sets no exit code here.
                    new DakotaGui(!WindowsFormsAktiviert).EinstellungenAnzeigenExtern();
                    break;

                case ProgArg.ProgramFunction.ZertifikateAnzeigen:
                    _ = new DakotaGui(!WindowsFormsAktiviert);
                    // Same pattern as Konfigurieren, with the certificate-management menu entry.
                    Environment.ExitCode = DakotaGui.Start(MenueSelection.ZertifikateVerwalten);
                    break;

                case ProgArg.ProgramFunction.ProtokollAnzeigen:
                    _ = new DakotaGui(!WindowsFormsAktiviert);
                    // Same pattern again, with the protocol menu entry.
                    Environment.ExitCode = DakotaGui.Start(MenueSelection.Protokoll);
                    break;

                case ProgArg.ProgramFunction.Abholen:
                case ProgArg.ProgramFunction.FristUeberpruefen:
                    // Das Verarbeiten der Dateien starten
                    Environment.ExitCode = new Verarbeiten(new DateiVersand { ZeigeFortschrittsFormularAn = FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen })
                        .VerarbeiteDateien(FunktionenCore.ProgrammArgumente.Programmfunktion, out var verarbeitenFehler);

                    // eventuelle Fehlermeldung an den Logger weiterreichen
                    if (!string.IsNullOrWhiteSpace(verarbeitenFehler))
                    {
                        // The exit code set above stays in effect, and any error text is only
                        // logged.
                        FunktionenCore.ProgrammLogger.Warn(verarbeitenFehler);
                    }
                    break;

                case ProgArg.ProgramFunction.AnnahmestellenEinlesen:
                    // im Execute- oder OLE-Modus wird ohne Assistent eingelesen
                    if (FunktionenCore.ProgrammArgumente.ExecuteModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        // Annahmestellendatei herunterladen und einlesen
                        var stammdaten = new StammdatenUpdate();

                        // der temporäre Pfad
                        var pfad = Helper.GetTempDirectory();

                        // die Zertifikatsdateiliste
                        var zertifikatsDateiListe = new List<string>
                                                           { FunktionenCore.ProgrammArgumente.AnnahmestellenDatei };

                        // The list starts with the single file named by the argument. It is passed
                        // by ref, so the download step can replace the list that is processed
                        // next.
                        StammdatenUpdate.LadeZertifikatsDateiHerunter(ref zertifikatsDateiListe);

                        // Processes the files against the active certificate in a fresh temporary
                        // directory. A false return means failure and provides the message.
                        if (!stammdaten.VerarbeiteZertifikatsDatei(zertifikatsDateiListe, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                                                                   string.Empty, pfad, out var fehlerMeldung))
                        {
                            // ohne OLE-Modus wird der Vorgang ohne Meldung beendet
                            if (!FunktionenCore.ProgrammArgumente.OleModus)
                            {
                                // In execute mode without OLE, a failure ends the case without a
                                // message, a log entry or a change to the exit code.
                                break;
                            }

                            // In OLE mode the failure is shown in a warning box and also logged.
                            MsgBox.Show(fehlerMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Annahmestellen einlesen", fehlerMeldung);
                            FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);

                            // beim Programmstart wird der Exitcode nicht gesetzt
                            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Start)
                            {
                                break;
                            }

                            // A failed read in OLE mode ends with exit code 6.
                            Environment.ExitCode = 6;
                            break;
                        }

                        // nur im OLE-Modus eine Meldung zeigen
                        if (!FunktionenCore.ProgrammArgumente.OleModus)
                        {
                            break;
                        }

                        // On success the error variable is reused as the text of the information
                        // box. This box is shown only in OLE mode.
                        fehlerMeldung = "Die Annahmestellendatei wurde erfolgreich eingelesen!";
                        MsgBox.Show(fehlerMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Annahmestellen einlesen", fehlerMeldung);

                        // beim Programmstart wird der Exitcode nicht gesetzt
                        if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Start)
                        {
                            break;
                        }

                        // A successful read in OLE mode ends with exit code 0.
                        Environment.ExitCode = 0;
                        break;
                    }
                    // im GUI-Modus wird der Assistent gestartet
                    var annahmestellenAssistent = new DakotaGui.AnnahmeStellen();
                    var assistentForm = new AnnahmeStellenAssistentForm();

                    // In neither execute nor OLE mode, the GUI assistant opens with a new form.
                    // This path leaves the exit code unchanged.
                    annahmestellenAssistent.Einlesen(assistentForm, false);
                    break;

                case ProgArg.ProgramFunction.ZertifizierungsantwortAuswerten:
                case ProgArg.ProgramFunction.AutomatischeZertifizierungsantwortAuswertung:

                    // im Execute- oder OLE-Modus wird die Antwort direkt eingelesen
                    if (FunktionenCore.ProgrammArgumente.ExecuteModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        // die Windows-Form Elemente setzen
                        WindowsFormsAktivieren();

                        // Both values start empty, so if a Path call throws, the .p7c search below
                        // is skipped. Despite its name, ohneP7cErweiterung receives the extension
                        // including its dot, and namenteilDelimiter receives the file name without
                        // the extension.
                        var ohneP7cErweiterung = string.Empty;
                        var namenteilDelimiter = string.Empty;

                        try
                        {
                            // wir ermitteln die Dateierweiterung der Privaten-Schlüsseldatei
                            ohneP7cErweiterung = Path.GetExtension(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);

                            // wir ermitteln den Dateinamen der Privaten-Schlüsseldatei
                            namenteilDelimiter = Path.GetFileNameWithoutExtension(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei);
                        }
                        catch
                        {
                            // ignorieren
                        }

                        // geben wir zuerst kein Zertifikat vor
                        Zertifikat zertifizierung = null;

                        // bei einer .p7c-Datei wird das passende Zertifikat über den Dateinamen gesucht
                        if (!string.IsNullOrWhiteSpace(ohneP7cErweiterung) && string.Compare(ohneP7cErweiterung, ".p7c", StringComparison.OrdinalIgnoreCase) == 0
                            && !string.IsNullOrWhiteSpace(namenteilDelimiter))
                        {
                            // durchsuche die Zertifikatsliste
                            foreach (var cert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                            {
                                // der Dateiname muss mit den ersten acht Zeichen der Antrags-Id beginnen
                                if (cert.Antrag.CertificateStatus != Crypt.CertificateStatus.WAITING_FOR_CERTIFICATE
                                    || !namenteilDelimiter.StartsWith(cert.Antrag.Id.Substring(0, 8), StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only certificates WAITING_FOR_CERTIFICATE whose request Id's
                                    // first eight characters begin the file name match, compared
                                    // without case. For example, the file "ab12cd34_x.p7c" matches
                                    // Id "AB12CD34…". Each Id must have at least eight characters,
                                    // because Substring(0, 8) throws otherwise.
                                    continue;
                                }

                                // wir haben das passende Zertifikat gefunden
                                zertifizierung = cert;
                                // The first match in list order wins, and later certificates are
                                // not checked.
                                break;
                            }
                        }

                        // sonst das aktive Zertifikat verwenden
                        if (zertifizierung == null)
                        {
                            // Used for non-.p7c files or when no certificate matched. It may still
                            // be null if no certificate is active.
                            zertifizierung = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
                        }

                        // Zertifikatsantwort einlesen
                        var zertifikatsAntwort = new DakotaGui.ZertifizierungsAntwortEinlesen(!WindowsFormsAktiviert)
                                                 {
                                                     AktivesZertifikat = zertifizierung
                                                 };

                        if (!zertifikatsAntwort.Einlesen(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei,
                                                         zertifizierung))
                        {
                            // A failed read sets exit code 16 and skips the backup.
                            Environment.ExitCode = 16;
                            break;
                        }
                        // wenn die Zertifizierung erfolgreich war, dann Sicherung durchführen

                        new Sicherung().ErstelleSicherung(null, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup, string.Empty, false,
                                                          zertifizierung, out _);
                        // After a successful read, a backup of the configured directory is made
                        // for that certificate with an empty result-file name. Its result is
                        // discarded.
                        break;
                    }

                    // im GUI-Modus den Hinweis anzeigen
                    if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramKind.Dakota)
                    {
                        var dakotaGui = new DakotaGui(!WindowsFormsAktiviert);
                        // GUI path for kind Dakota: it shows a hint before anything else.
                        dakotaGui.ZeigeHinweisAufZertifizierungsantwortEinlesenAnExtern();

                        // wenn die Zertifizierung z.B. abgebrochen wurde, dann ist der Exit-Code != 0
                        if (Environment.ExitCode != 0 || FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion == ProgArg.ProgramFunction.ZertifizierungsantwortAuswertenVorhandenen)
                        {
                            // The main window opens only if the exit code is still 0 and the
                            // original request was not ZertifizierungsantwortAuswertenVorhandenen.
                            // This check needs OriginalProgrammfunktion because Start has already
                            // replaced Programmfunktion.
                            break;
                        }

                        Environment.ExitCode = DakotaGui.Start(MenueSelection.Start);
                        break;
                    }

                    // sonst alle Zertifikate auf eine einzulesende Antwort prüfen

                    foreach (var cert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        // For other kinds, deleted certificates and those not
                        // WAITING_FOR_CERTIFICATE are skipped.
                        if (cert.IstGeloescht || cert.Antrag.CertificateStatus != Crypt.CertificateStatus.WAITING_FOR_CERTIFICATE)
                        {
                            continue;
                        }

                        // Zertifikatsantwort einlesen

                        var zertifikatsAntwort = new DakotaGui.ZertifizierungsAntwortEinlesen(!WindowsFormsAktiviert);

                        // The return value of Einlesen is ignored, and success is judged by
                        // Environment.ExitCode afterwards.
                        zertifikatsAntwort.Einlesen(FunktionenCore.ProgrammArgumente.PrivaterSchluesselDatei, cert);

                        // wenn die Zertifizierung erfolgreich war, dann Schleife verlassen
                        if (Environment.ExitCode == 0)
                        {
                            // The first processed certificate always ends the loop. It either
                            // keeps exit code 0 or sets 6. For example, with three waiting
                            // certificates where the first read fails, the result is 6 and the
                            // other two are never tried.
                            break;
                        }

                        Environment.ExitCode = 6;
                        break;
                    }
                    break;

                case ProgArg.ProgramFunction.DatenWiederherstellen:
                    // wenn es im DialogMode ausgeführt wird, dann gibt es Informationen im Anwenderbildschirm
                    if (FunktionenCore.ProgrammArgumente.DialogModus)
                    {
                        var dakotaGui = new DakotaGui(!WindowsFormsAktiviert);
                        // In dialog mode the restore runs through the GUI, and this case sets no
                        // exit code itself.
                        dakotaGui.DatenWiederherstellenExtern();
                        break;
                    }

                    // The restore works on FunktionenCore.Konfiguration, not on
                    // KonfigurationGesamt, which the other cases use.
                    var restore = new Restore(FunktionenCore.Konfiguration);

                    // die Sicherungsdatei prüfen
                    if (!restore.BackupDateiGueltig(FunktionenCore.ProgrammArgumente.BackupDatei, out var fehlerMeldungRestore))
                    {
                        // An invalid backup file is logged, shown only in OLE mode, and ends with
                        // exit code 14.
                        FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRestore);

                        // nur im OLE-Modus eine Meldung zeigen
                        if (FunktionenCore.ProgrammArgumente.OleModus)
                        {
                            MsgBox.Show(fehlerMeldungRestore, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung importieren", fehlerMeldungRestore);
                        }

                        Environment.ExitCode = 14;
                        break;
                    }

                    // das Zielverzeichnis, kann durch Parameterübergabe verändert werden
                    var zielVerzeichnis = FunktionenCore.ProgrammArgumente.RestoreVerzeichnis;

                    // wurde der Parameterwert nicht verwendet, dann wird das Zielverzeichnis aus der Backup-Datei ermittelt
                    if (string.IsNullOrWhiteSpace(zielVerzeichnis))
                    {
                        // With no target-directory argument, OLE mode runs the check step in a
                        // progress form. That form supplies the target directory, the message and
                        // the result flag.
                        if (FunktionenCore.ProgrammArgumente.OleModus)
                        {
                            var restoreFortschrittForm = new DatenSicherungImportFortschrittForm
                                                         {
                                                             Funktion = EnmFunktion.Pruefung,
                                                             BackupDatei = FunktionenCore.ProgrammArgumente.BackupDatei,
                                                             ShowInTaskbar = true,
                                                             Text = $"{FunktionenCore.ProgrammTitel} Sicherung importieren"
                                                         };

                            // ShowDialog blocks until the check form closes. Its properties are
                            // read only after that point.
                            restoreFortschrittForm.ShowDialog();
                            fehlerMeldungRestore = restoreFortschrittForm.FehlerMeldung;
                            zielVerzeichnis = restoreFortschrittForm.ZielVerzeichnis;

                            if (!restoreFortschrittForm.Ergebnis)
                            {
                                FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRestore);

                                // nur im OLE-Modus eine Meldung zeigen
                                if (FunktionenCore.ProgrammArgumente.OleModus)
                                {
                                    MsgBox.Show(fehlerMeldungRestore, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung importieren", fehlerMeldungRestore);
                                }

                                Environment.ExitCode = 14;
                                // This break sits inside nested ifs but leaves the switch case, so
                                // the restore below is skipped with exit code 14.
                                break;
                            }
                        }
                        else
                        {
                            // Without OLE the target directory is derived directly. Failure is
                            // detected by a non-empty message, not by the returned path.
                            zielVerzeichnis = restore.ErmittleZielVerzeichnis(FunktionenCore.ProgrammArgumente.BackupDatei, out fehlerMeldungRestore);

                            if (!string.IsNullOrWhiteSpace(fehlerMeldungRestore))
                            {
                                FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRestore);
                                Environment.ExitCode = 14;
                                break;
                            }
                        }
                    }

                    // Both values come from the same Restore instance that BackupDateiGueltig
                    // examined above.
                    var bezeichnung = restore.Bezeichnung;
                    var idSicherung = restore.IdSicherung;

                    // ist keine Bezeichnung vorhanden, dann wird die ID der Sicherung verwendet
                    if (string.IsNullOrWhiteSpace(bezeichnung))
                    {
                        // An empty label falls back to the backup Id. For example, Bezeichnung ""
                        // and IdSicherung "7" give the label "7".
                        bezeichnung = idSicherung;
                    }

                    int exitCodeRestore;

                    // je nach Modus wird der Restore gestartet
                    if (FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        // OLE mode runs the actual restore in a progress form, which supplies the
                        // exit code and reports success or failure in a box.
                        var restoreFortschrittForm = new DatenSicherungImportFortschrittForm
                                                     {
                                                         Funktion = EnmFunktion.Verarbeiten,
                                                         BackupDatei = FunktionenCore.ProgrammArgumente.BackupDatei,
                                                         ZielVerzeichnis = zielVerzeichnis,
                                                         Bezeichnung = bezeichnung,
                                                         ShowInTaskbar = true,
                                                         Text = $"{FunktionenCore.ProgrammTitel} Sicherung importieren"
                                                     };

                        restoreFortschrittForm.ShowDialog();
                        fehlerMeldungRestore = restoreFortschrittForm.FehlerMeldung;
                        exitCodeRestore = restoreFortschrittForm.ExitCode;

                        if (restoreFortschrittForm.Ergebnis)
                        {
                            var message = "Die Sicherung wurde erfolgreich importiert!";
                            MsgBox.Show(message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", message);
                        }
                        else
                        {
                            MsgBox.Show(fehlerMeldungRestore, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Sicherung importieren", fehlerMeldungRestore);
                        }
                    }
                    else
                    {
                        // Without OLE the restore runs directly with the logger. Its message is
                        // neither shown nor logged here, and the registration step below may
                        // overwrite it.
                        exitCodeRestore = restore.SicherungWiederherstellen(FunktionenCore.ProgrammLogger, FunktionenCore.ProgrammArgumente.BackupDatei, zielVerzeichnis,
                                                                            bezeichnung, out fehlerMeldungRestore);
                    }

                    // Konfiguration neu lesen und ggf. die Registrierung aktualisieren
                    if (FunktionenCore.LeseKonfiguration(out _)
                        && FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                    {
                        // The configuration is read again first, so the registration check uses
                        // the restored data. If that read fails, registration is skipped silently.
                        // The first step updates the registration file from the certificate list
                        // and license number and returns its path.
                        new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                            {
                                Logger = FunktionenCore.ProgrammLogger,
                                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
                                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
                            }.AktualisiereRegistrierDaten(out var registrierungsDatei, out _, out fehlerMeldungRestore);

                        // jetzt wird der Registrierungsstatus im In-Memory-Objekt aktualisiert
                        var registrierung = new Registrierung();

                        // Short-circuit evaluation: if the first step left a message, the
                        // in-memory update is not called, and that message is logged.
                        if (!string.IsNullOrWhiteSpace(fehlerMeldungRestore) || !registrierung.AktualisiereRegistrierDaten(out var registrierDatum, out fehlerMeldungRestore))
                        {
                            FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRestore);
                        }
                        else
                        {
                            // The registration date is stored first. The master-data server is
                            // then queried with the file from the first step.
                            FunktionenCore.RegistrierDatum = registrierDatum;

                            // jetzt wird der Stammdatenserver angefragt
                            if (new StammdatenServerAnbindung().SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, registrierungsDatei, out var stammdatenServerResponse, out _, out fehlerMeldungRestore))
                            {
                                if (stammdatenServerResponse != null)
                                {
                                    // A successful call that returns a null response keeps the
                                    // previous StammdatenServerResponse.
                                    FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
                                }
                            }
                            else
                            {
                                FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRestore);
                            }
                        }
                    }
                    // The restore's own result decides the exit code, whatever happened in the
                    // registration step.
                    Environment.ExitCode = exitCodeRestore;
                    break;

                case ProgArg.ProgramFunction.StammdatenUpdate:
                    // GUI update; the exit code is left as it was.
                    new DakotaGui(!WindowsFormsAktiviert).StammdatenUpdateExtern();
                    break;

                case ProgArg.ProgramFunction.StammdatenUpdateAuto:
                    var stammdatenUpdateAuto = new StammdatenUpdate();
                    // The numeric result becomes the exit code, and the message is discarded.
                    Environment.ExitCode = stammdatenUpdateAuto.AutomatischesStammdatenUpdate(out _);
                    break;

                case ProgArg.ProgramFunction.StammdatenDateiVerarbeiten:
                    var stammdatenDatei = new StammdatenUpdate();
                    // The file given as an argument is tried first. If that fails, the automatic
                    // update is tried, and the warning appears only when both fail. The out
                    // parameter is overwritten, so fehlerText then holds the automatic update's
                    // message.
                    if (!stammdatenDatei.VerarbeiteStammdatenDatei(null, FunktionenCore.ProgrammArgumente.StammdatenDatei,
                                                                       out var fehlerText)
                        // schlägt das Verarbeiten fehl, wird das automatische Stammdatenupdate versucht
                        && !(FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.StammdatenDateiVerarbeiten
                             && stammdatenDatei.AutomatischesStammdatenUpdate(out fehlerText) == 0))
                    {
                        var message = $"Die Stammdatendatei kann nicht verarbeitet werden!{Environment.NewLine}{Environment.NewLine}{fehlerText}";

                        // The box is shown regardless of dialog or OLE mode, and the exit code is
                        // not changed in this case.
                        MsgBox.Show(null, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Stammdatenupdate", message);

                        FunktionenCore.ProgrammLogger.Warn(message);
                    }
                    break;

                case ProgArg.ProgramFunction.VersandartAendern:
                    // Opens the dispatch-type change for the active certificate and sets no exit
                    // code.
                    var dakotaGuiVersandart = new DakotaGui(!WindowsFormsAktiviert);
                    dakotaGuiVersandart.VersandArtAendern(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    break;

                case ProgArg.ProgramFunction.StandardzertifikatWechseln:
                    // The certificate Id from the arguments selects the new default certificate,
                    // and the result becomes the exit code.
                    Environment.ExitCode = new DakotaGui.ZertifikateVerwalten().StandardZertifikatSetzen(FunktionenCore.ProgrammArgumente.IdStandardZertifikat);
                    break;

                case ProgArg.ProgramFunction.ZertifikateVerwalten:
                case ProgArg.ProgramFunction.ZertifikateVerwaltenBeimProgrammstart:
                    // in dieser Funktion wird die Zertifikatsverwaltung IMMER mit WindowsForms aufgerufen
                    if (!WindowsFormsAktiviert)
                    {
                        // Unlike WindowsFormsAktivieren, this ignores the dialog and OLE flags, so
                        // certificate management always gets visual styles. Setting the flag here
                        // also changes the value later DakotaGui constructors receive.
                        WindowsFormsAktiviert = true;
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                    }

                    var zertifikateVerwalten = new DakotaGui.ZertifikateVerwalten();
                    // Shows the certificate list, and the exit code stays as before.
                    zertifikateVerwalten.ZertifikateAnzeigen();
                    break;

                case ProgArg.ProgramFunction.Start:
                    switch (FunktionenCore.ProgrammArgumente.Programmtyp)
                    {
                        case ProgArg.ProgramKind.Dakota:
                            _ = new DakotaGui(!WindowsFormsAktiviert);
                            // A normal start of kind Dakota opens the main window on the start
                            // menu entry.
                            Environment.ExitCode = DakotaGui.Start(MenueSelection.Start);
                            break;

                        case ProgArg.ProgramKind.Zertifikate:
                            // Kind Zertifikate does nothing on Start and keeps the current exit
                            // code.
                            break;

                        default:
                            FunktionenCore.ProgrammLogger.Warn($"Funktion nicht implementiert! Programm: {FunktionenCore.ProgrammArgumente.Programmtyp}, Funktion {FunktionenCore.ProgrammArgumente.Programmfunktion}");
                            // Start for any other kind is logged and ends with 16.
                            // ModfiziereExitcode recognises that code and leaves it unchanged.
                            Environment.ExitCode = 16;
                            break;
                    }
                    break;

                case ProgArg.ProgramFunction.VerarbeitenDakotaApp:
                    // This function does nothing here and leaves the exit code unchanged.
                    break;

                default:
                    FunktionenCore.ProgrammLogger.Warn($"Funktion nicht implementiert! Programm: {FunktionenCore.ProgrammArgumente.Programmtyp}, Funktion {FunktionenCore.ProgrammArgumente.Programmfunktion}");
                    // Any function without its own case is logged and set to 16.
                    Environment.ExitCode = 16;
                    break;
            }
        }

        /// <summary>
        /// Das Programm wird erzeugt und gestartet
        /// </summary>
        /// <returns>Exitcode des Programms</returns>
        public int Start()
        {
            // die Windows-Form Elemente setzen
            WindowsFormsAktivieren();

            // -------------------------------------------------------------------
            // Start
            // -------------------------------------------------------------------

            ZeigeStartbildschirmAn();
            // Progress messages appear only when ZeigeStartbildschirmAn created a splash screen.
            // That depends on the function requested before any modification.
            ZeigeAnwenderInformationAn("lese Konfiguration...", 10);

            // lese die Konfiguration ein
            if (!FunktionenCore.LeseKonfiguration(out var meldungKonfiguration))
            {
                // nur im Dialog- oder OLE-Modus eine Meldung zeigen
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    // The warning is shown only in dialog or OLE mode. The return passes on
                    // Environment.ExitCode as it stands, because nothing in this method sets it on
                    // this path.
                    MsgBox.Show(MessageBoxIcon.Warning, $"Die Konfiguration konnte nicht gelesen werden!{Environment.NewLine}{meldungKonfiguration}",
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration lesen", meldungKonfiguration);
                }

                return Environment.ExitCode;
            }

            // Versuche das Dakota-Icon zu laden, bei Problemen wird kein Icon gesetzt
            try
            {
                // die Standard-Resource-Datei laden
                var dakotaResourceManager = new ResourceManager("Solratia.dakota.Properties.Resources", typeof(DakotaGui).Assembly);
                // The icon resource comes from the assembly containing DakotaGui, and the variant
                // picks the key. A missing resource gives null through the cast without an
                // exception. A wrong resource type throws, which the catch logs before clearing
                // the icon.
                var provider = System.Globalization.CultureInfo.CurrentCulture;

                // je nach Variante den Icon laden
                FunktionenCore.DakotaIcon = (Icon)(FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DAKOTAle
                                                       // AG
                                                       ? dakotaResourceManager.GetObject("solratia_ag_icon", provider)
                                                       // LE
                                                       : dakotaResourceManager.GetObject("solratia_le_icon", provider));
            }
            catch (Exception exception)
            {
                FunktionenCore.ProgrammLogger.Warn($"Das Icon kann nicht gesetzt werden. {exception.Message}");
                FunktionenCore.DakotaIcon = null;
            }

            try
            {
                // The empty using block only checks that the font can be constructed. A failure is
                // logged and startup continues.
                using (var unused = new Font("Times New Roman", 12f, FontStyle.Regular))
                {
                    // ist der Zeichensatz vorhanden?
                }
            }
            catch (Exception exception)
            {
                FunktionenCore.ProgrammLogger.Warn($"Der Zeichensatz \"Times New Roman (Standard)\" ist auf dem System nicht installiert. {exception.Message}");
            }

            // Programmversionsdetails in die Konfiguration schreiben
            SetzeVersionenInKonfiguration();

            // archivierte Dateien löschen
            FunktionenCore.LoescheArchivierteDateien();

            // die Anzeige des Zertifikatsstatus braucht keine Registrierung / Lizenz
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ZertifikatsStatusAnzeigen)
            {
                // -------------------------------------------------------------------
                // registrieren
                // -------------------------------------------------------------------
                if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                {
                    // The whole registration and license block is skipped for
                    // ZertifikatsStatusAnzeigen. Inside it, the splash text appears only when
                    // registration is required. RegistriereDakota is called in every case, because
                    // it handles the not-required case itself.
                    ZeigeAnwenderInformationAn("prüfe Registrierung...", 10);
                }

                // registriere DAKOTA
                if (!RegistriereDakota(FunktionenCore.KundenServer, out var datenUebertragen))
                {
                    // Every false return from RegistriereDakota leaves a non-zero exit code,
                    // either set there or already set, and Start returns it without closing the
                    // splash screen.
                    return Environment.ExitCode;
                }

                // bei manchen Funktionen wird keine Lizenzprüfung durchgeführt
                if (!datenUebertragen && !FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                {
                    // -------------------------------------------------------------------
                    // prüfe Lizenz
                    // -------------------------------------------------------------------
                    ZeigeAnwenderInformationAn("prüfe Lizenz...", 10);

                    // When registration is not required, RegistriereDakota reports
                    // datenUebertragen as true, so no license check runs. Ignored functions skip
                    // it as well.
                    if (!PruefeLizenz())
                    {
                        return Environment.ExitCode;
                    }
                }
            }

            ZeigeAnwenderInformationAn("prüfe Konfiguration...", 10);

            // die Programmfunktion wird anhand des Zertifikatsstatus der Konfiguration angepasst
            var zertifikatsStatus = new ZertifikatsStatus();
            // The function is replaced based on the certificate status and the certificate
            // configuration. A null result or any error text ends startup with the current exit
            // code.
            var neuesProgrammArgument = FunktionenCore.ProgrammArgumente.ModifiziereProgrammFunktion(FunktionenCore.ProgrammArgumente,
                                                                                                                     zertifikatsStatus.ZertifikatsStatusDerKonfiguration(),
                                                                                                                     FunktionenCore.KonfigurationGesamt.Zertifikate, out var fehlerModifyProgrammfunktion);

            // die Programmfunktion konnte nicht modifiziert werden
            if (neuesProgrammArgument == null || !string.IsNullOrWhiteSpace(fehlerModifyProgrammfunktion))
            {
                // ist im Dialog-Modus => Fehlermeldung anzeigen
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    var message = $"Die Programmfunktion kann nicht ermittelt werden!{Environment.NewLine}{fehlerModifyProgrammfunktion}";

                    MsgBox.Show(MessageBoxIcon.Warning, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Ermitteln der Programmfunktion", message);
                }

                return Environment.ExitCode;
            }

            // Originalfunktion merken und angepasste Programmfunktion sowie Exitcode übernehmen
            FunktionenCore.ProgrammArgumente.OriginalProgrammfunktion = FunktionenCore.ProgrammArgumente.Programmfunktion;
            // The requested function is kept before it is overwritten. The certificate-answer case
            // in ProgramAktionStarten compares against it.
            FunktionenCore.ProgrammArgumente.Programmfunktion = neuesProgrammArgument.Programmfunktion;
            FunktionenCore.ProgrammArgumente.ExitCode = neuesProgrammArgument.ExitCode;

            // Both unknown variants return their stored exit code without dispatch.
            // UnbekanntMitFehler is not caught here and goes on to ProgramAktionStarten.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.UnbekanntMitKonfigurationsError)
            {
                return FunktionenCore.ProgrammArgumente.ExitCode;
            }

            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Unbekannt)
            {
                return FunktionenCore.ProgrammArgumente.ExitCode;
            }

            // Erzeugen der Statusabfrage im Datenverzeichnis
            ErzeugeStatusabfrageDateiImDatenVerzeichnis();

            // Erzeugen der Statusabfrage im Systemverzeichnis
            ErzeugeStatusabfrageDateiImSystemverzeichnis();

            // automatisches Stammdatenupdate bei der Konfiguration-Option
            AktualisiereStammDatenAutomatisch(ZeigeAnwenderInformationAn);

            // The status files and master-data update run before the splash screen closes, so
            // their messages still appear on it.
            ZeigeAnwenderInformationAn("bereit...", 10);

            // -------------------------------------------------------------------
            // Programmstart
            // -------------------------------------------------------------------

            SchliesseStartbildschirm();

            // ModfiziereExitcode runs after every dispatch. For an unknown program kind it throws
            // InvalidDataException, which propagates out of Start.
            ProgramAktionStarten();

            // exit-Code ggf. modifizieren
            ModfiziereExitcode();

            return Environment.ExitCode;
        }

        /// <summary>
        /// prüft die Lizenz
        /// </summary>
        /// <returns></returns>
        private bool PruefeLizenz()
        {
            // wenn keine Registrierung notwendig ist, dann gibt es auch keine Lizenzprüfung
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                // No registration means no license check. StammdatenServerResponse is then left
                // untouched and true is returned.
                return true;
            }

            // This file path is sent as the request to the master-data server and is also offered
            // in the answer-file dialog.
            var anforderungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

            // ------------------------------------------------------------------------
            // Lizenzprüfung
            // ------------------------------------------------------------------------
            var stammdatenServerAnbindung = new StammdatenServerAnbindung();

            // Becomes true only when the answer-file dialog reports that an answer was read. It
            // then suppresses the connection-error warning at the end.
            var antwortDateiEingelesen = false;

            // The call returns the server response, a connection-error flag and an error text. The
            // variable name fehlerModifyProgrammfunktion is reused here for that text.
            if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, anforderungsDatei,
                                                                              out var stammdatenServerResponse, out var verbindungsFehler,
                                                                              out var fehlerModifyProgrammfunktion))
            {
                if (!string.IsNullOrWhiteSpace(fehlerModifyProgrammfunktion))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlerModifyProgrammfunktion);
                }

                // im Dialog- oder OLE-Modus wird der Anwender informiert
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    // die Lizenz ist noch nicht freigeschaltet
                    if (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.LIZENZ_NOCH_NICHT_FREIGESCHALTET)
                    {
                        // In dialog or OLE mode, a license that is not yet unlocked opens the
                        // answer-file form. If an answer is read, execution continues to the end
                        // and returns true.
                        var antwortDateiForm = new AntwortDateiForm
                                               {
                                                   RegistrierungsDatei = anforderungsDatei,
                                                   Text = "Lizenz noch nicht freigeschaltet",
                                                   lblInfo1 = { Text = $"Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die" },
                                                   lblDatei = { Text = "Registrierungsdatei" },
                                                   lblInfo2 = { Text = $"per E-Mail an Ihr Softwarehaus, um { Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} freischalten zu lassen.{Environment.NewLine}Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung."}
                                               };

                        // ist beim Aufruf kein Form verfügbar, dann muss für den "ShowDialog()"-Aufruf NULL übergeben werden!
                        Form owner = null;

                        // wenn wir ein SplashFormular haben, dann machen wir daraus den "Besitzer"
                        if (SplashFormular != null)
                        {
                            // The splash screen, if present, becomes the owner of the modal form.
                            // Otherwise null is passed.
                            owner = SplashFormular;
                        }

                        antwortDateiForm.ShowDialog(owner);

                        antwortDateiEingelesen = antwortDateiForm.AntwortDateiEingelesen;

                        // Abgebrochen?
                        if (!antwortDateiEingelesen)
                        {
                            // Closing the answer-file form without reading an answer ends the
                            // license check with exit code 6.
                            Environment.ExitCode = 6;
                            return false;
                        }
                    }
                    else
                    {
                        // die Verbindungsfrist zum Stammdatenserver ist überschritten
                        if (stammdatenServerAnbindung.VerbindungsfristUeberschritten)
                        {
                            // Once the connection deadline is exceeded, the warning form offers
                            // proxy settings, and the check then ends with exit code 50.
                            FunktionenCore.ProgrammLogger.Warn("Die Verbindung zum Stammdaten-Server konnte seit mehr als 10 Tagen nicht hergestellt werden");

                            // ist im Dialog-Modus oder OLE-Modus => Fehlermeldung anzeigen
                            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                            {
                                var registrierungNichtMoeglich = new RegistrierungNichtMoeglichForm
                                                                 {
                                                                     lblInfo =
                                                                     {
                                                                         Text = $"<b>Die Verbindung zum Stammdaten-Server konnte seit mehr als 10 Tagen nicht hergestellt werden!</b><br>" +
                                                                                $"< br >Führen Sie folgende Schritte zur Lösung des Problems aus:< br >" +
                                                                                $"< br >< ol >" +
                                                                                $"< li >Stellen Sie eine Verbindung mit dem Internet her.</ li >" +
                                                                                $"< li >Stellen Sie sicher, dass der Zugriff auf die URL \"{FunktionenCore.KonfigurationGesamt.KuServer.StandardVerbindung.Url}\" nicht durch eine Sicherheitssoftware blockiert wird.</ li >" +
                                                                                $"< li >Starten Sie { Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} erneut, um die geänderten Einstellungen zu prüfen.</ li ></ ol >" +
                                                                                $"< br >< br >< br >{ Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} wird jetzt beendet."
                                                                     }
                                                                 };

                                // The handler captures the warning form and fills the proxy
                                // settings into it. In this branch the DialogModus value it passes
                                // is always true.
                                registrierungNichtMoeglich.cmdProxy.Click += (sender, e) =>
                                                                              {
                                                new ProxyEinstellung
                                                {
                                                    DialogModus = FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus
                                                }.FuelleProxyFormular(registrierungNichtMoeglich);
                                                                              };

                                // ist beim Aufruf kein Form verfügbar, dann muss für den "ShowDialog()"-Aufruf NULL übergeben werden!
                                Form owner = null;

                                // wenn wir ein SplashFormular haben, dann machen wir daraus den "Besitzer"
                                if (SplashFormular != null)
                                {
                                    owner = SplashFormular;
                                }

                                registrierungNichtMoeglich.ShowDialog(owner);
                            }

                            Environment.ExitCode = 50;
                            return false;
                        }

                        // Every other server failure in dialog or OLE mode shows the error text
                        // and ends with exit code 6.
                        MsgBox.Show(fehlerModifyProgrammfunktion, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Lizenzprüfung", fehlerModifyProgrammfunktion);
                        Environment.ExitCode = 6;
                        return false;
                    }
                }
                // ohne Dialog- und OLE-Modus
                else
                {
                    // Without dialog or OLE mode, a license that is not yet unlocked does not
                    // abort, and the check goes on. An exceeded deadline aborts with 50 only for
                    // FristUeberpruefen and Abholen. For example, Start with an exceeded deadline
                    // only logs and returns true, while other failures end with 6.
                    if (stammdatenServerResponse == null || stammdatenServerResponse.LizenzPruefung != LicenceValidationResult.LIZENZ_NOCH_NICHT_FREIGESCHALTET)
                    {
                        if (stammdatenServerAnbindung.VerbindungsfristUeberschritten)
                        {
                            var message = "Die Verbindung zum Stammdaten-Server konnte seit mehr als 10 Tagen nicht hergestellt werden.";

                            FunktionenCore.ProgrammLogger.Warn(message);

                            // bei diesen Funktionen kommt es zum Abbruch
                            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.FristUeberpruefen ||
                                FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Abholen)
                            {
                                Environment.ExitCode = 50;
                                return false;
                            }
                        }
                        else
                        {
                            Environment.ExitCode = 6;
                            return false;
                        }
                    }
                }
            }

            // die Verbindung zum Stammdatenserver war nicht möglich und es wurde keine Antwortdatei eingelesen
            if (verbindungsFehler && !antwortDateiEingelesen)
            {
                // Reached on success and on every failure path above that did not return. A
                // connection error without an answer file produces only a warning, and true is
                // still returned.
                var meldung = "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden!";
                FunktionenCore.ProgrammLogger.Warn(meldung);

                // ist im Dialog-Modus => Fehlermeldung anzeigen
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Lizenzprüfung", meldung);
                }
            }

            // The response is stored even when it is null or came from a failed call. Later
            // readers such as RegistriereDakota's final check see exactly this value.
            FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;

            return true;
        }

        /// <summary>
        /// Registriert Dakota
        /// </summary>
        /// <param name="kundenServer">Kundenserver der verwendet werden soll</param>
        /// <param name="datenUebertragen">gibt an, ob Daten an den Server übertragen wurden</param>
        /// <returns>True wenn keine Registrierung erforderlich ist oder die Registrierung erfolgreich war</returns>
        private bool RegistriereDakota(IKundenServer kundenServer, out bool datenUebertragen)
        {
            // Set up front so that each early return below reports false unless a branch changes
            // it.
            datenUebertragen = false;

            Registrierung registrierung;
            StammdatenServerAnbindung serverAnbindung;
            ProxyEinstellung proxyEinstellung;
            ServerResponseResult serverResponseLiteral;

            // ist keine Registrierung erforderlich, wird eine Dummy-Registrierung erzeugt
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                // When registration is not required, only a dummy registration is created, and a
                // failure there is merely logged. datenUebertragen is then set to true, which
                // makes Start skip the license check.
                registrierung = new Registrierung();

                if (!registrierung.ErzeugeDummyRegistrierung(out var fehlerMeldungRegistrierung))
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldungRegistrierung);
                }

                datenUebertragen = true;
                return true;
            }

            // in einigen Fällen ist keine Registrierung notwendig
            if ((FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Assistent
                 && FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Dakota
                 && FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Zertifikate)
                || FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
            {
                // Kinds other than the three listed, and functions exempt from registration,
                // return true with datenUebertragen false. For such a kind with a non-exempt
                // function, Start still runs PruefeLizenz afterwards.
                return true;
            }

            serverAnbindung = new StammdatenServerAnbindung();

            registrierung = new Registrierung();

            // wenn eine Serveranbindung nicht erforderlich ist
            if (!serverAnbindung.ServerAnbindungErneutVersuchen())
            {
                // The retry check comes before the registration check. When no server connection
                // is due, even an unregistered installation returns true here.
                return true;
            }

            // bereits registriert
            if (registrierung.IstRegistriert())
            {
                return true;
            }

            // A temporary HTTP log in the protocol directory serves only the reachability probe
            // and is deleted after the loop.
            var logFile = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, "httpRegistriereDakota.log");

            // prüfe die Erreichbarkeit des Webservers
            do
            {
                // The server is probed again as long as it is unreachable and
                // StammdatenserverNichtErreichbar returns true. A reachable server ends the loop
                // without calling that method. A false return ends it too, even when the server is
                // still unreachable, and registration is attempted anyway.
                serverResponseLiteral = kundenServer.StammdatenServerErreichbar(FunktionenCore.KonfigurationGesamt.KuServer,
                                                                                    FunktionenCore.KonfigurationGesamt.ProxyKonfiguration,
                                                                                    logFile, out _);

                // A new ProxyEinstellung is created on every pass. Its dialog flag combines the
                // dialog and OLE modes.
                proxyEinstellung = new ProxyEinstellung
                                   {
                                       DialogModus = FunktionenCore.ProgrammArgumente.DialogModus ||
                                                     FunktionenCore.ProgrammArgumente.OleModus
                                   };
            } while (serverResponseLiteral != ServerResponseResult.SERVER_ERREICHBAR &&
                     proxyEinstellung.StammdatenserverNichtErreichbar(SplashFormular, serverResponseLiteral));

            // die Log-Datei wird wieder gelöscht
            Helper.LoescheDatei(logFile);

            // die eigentliche Registrierung
            if (registrierung.RegistriereDakota(SplashFormular, kundenServer, out datenUebertragen))
            {
                // gab es bisher noch keine erfolgreiche Verbindung, dann ist die Registrierung nicht möglich
                if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0
                    && serverAnbindung.LetzterVerbindungsVersuch != null && serverAnbindung.LetzterErfolgreicherVerbindungsVersuch == null)
                {
                    // A successful registration call still fails when there are no certificates
                    // and a connection attempt was recorded but none ever succeeded. The
                    // connection file in the system directory is then deleted, and the result is
                    // exit code 10.
                    Helper.LoescheDatei(Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Serveranbindung.xml"));

                    Environment.ExitCode = 10;

                    // nur im Dialog- oder OLE-Modus eine Meldung zeigen
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        MsgBox.Show(SplashFormular, MessageBoxIcon.Error, "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
                                    FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Error, "Kommunikation mit dem Stammdaten-Server", "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
                                    MessageBoxButtons.OK);
                    }

                    return false;
                }
                // Registration succeeded with certificates present, or with at least one earlier
                // successful connection.
                return true;
            }

            // gab es bisher noch keine erfolgreiche Verbindung, dann ist die Registrierung nicht möglich
            if (!datenUebertragen && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0
                && serverAnbindung.LetzterVerbindungsVersuch != null && serverAnbindung.LetzterErfolgreicherVerbindungsVersuch == null)
            {
                // The same no-connection rule applies to a failed registration call, but only when
                // no data was transmitted. It also deletes the file and sets exit code 10.
                Helper.LoescheDatei(Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Serveranbindung.xml"));

                Environment.ExitCode = 10;

                // nur im Dialog- oder OLE-Modus eine Meldung zeigen
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(SplashFormular, MessageBoxIcon.Error, "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
                                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Error, "Kommunikation mit dem Stammdaten-Server", "Der Stammdaten-Server konnte nicht erreicht werden. Die Registrierung ist nicht möglich.",
                                MessageBoxButtons.OK);
                }
                return false;
            }

            // die Registrierung wurde nicht vorgenommen
            if (Environment.ExitCode != 0)
            {
                // A failed registration that already set a non-zero exit code keeps it and returns
                // false.
                return false;
            }

            // ------------------------------------------------------------
            // bei der Anzeige des Zertifikatsstatus wird der Exitcode auf den Status des Standardzertifikats gesetzt
            // ------------------------------------------------------------
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifikatsStatusAnzeigen)
            {
                Environment.ExitCode = new ZertifikatsStatus().ExitCodeZumZertifikatsStatusDerKonfiguration();
                return false;
            }

            // When the registration call failed and the exit code is 0, true is returned only in
            // one case. No retry is due, no connection is needed, the deadline is not exceeded,
            // and the stored response is missing or not ERFOLGREICH. Start calls PruefeLizenz,
            // which assigns that response, only after this method.
            if (!serverAnbindung.ServerAnbindungErneutVersuchen() && !serverAnbindung.ServerAnbindungIstNotwendig && !serverAnbindung.VerbindungsfristUeberschritten)
            {
                if (FunktionenCore.StammdatenServerResponse == null || FunktionenCore.StammdatenServerResponse.LizenzPruefung != LicenceValidationResult.ERFOLGREICH)
                {
                    return true;
                }
            }

            // die Registrierung ist nicht möglich
            Environment.ExitCode = 10;
            // Every remaining case counts as a failed registration and ends with exit code 10.
            return false;
        }

        /// <summary>
        /// Der Exitcode muss gegebenfalls modifiziert werden
        /// </summary>
        private static void ModfiziereExitcode()
        {
            // Only kind Dakota can change the exit code. Assistent and Zertifikate keep it, and
            // any other kind throws.
            switch (FunktionenCore.ProgrammArgumente.Programmtyp)
            {
                // kein Änderungsbedarf
                case ProgArg.ProgramKind.Assistent:
                case ProgArg.ProgramKind.Zertifikate:
                    break;

                case ProgArg.ProgramKind.Dakota:
                    // bei diesen Programmfunktionen wird der Exitcode nicht verändert
                    if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifizierungsantwortAuswerten
                        || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.AutomatischeZertifizierungsantwortAuswertung
                        || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.EinstellungenAnzeigen
                        || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifikatsStatusAnzeigen
                        || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.StandardzertifikatWechseln)
                    {
                        // The certificate-answer, settings, status and default-certificate
                        // functions keep their exit code as it is.
                        break;
                    }

                    if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.StatusabfrageErstellen)
                    {
                        // die Programmfunktion ist nicht implementiert
                        if (Environment.ExitCode == 16)
                        {
                            break;
                        }

                        // StatusabfrageErstellen calls ZertifikatInDerWarnzeit unless the code is
                        // 16. This method does not assign any result from that call.
                        ZertifikatsStatus.ZertifikatInDerWarnzeit();
                    }
                    else
                    {
                        // die Programmfunktion ist nicht implementiert
                        if (Environment.ExitCode == 16)
                        {
                            break;
                        }

                        // die Registrierung ist nicht möglich
                        if (Environment.ExitCode == 10)
                        {
                            break;
                        }

                        if (Environment.ExitCode == 18)
                        {
                            break;
                        }

                        if (Environment.ExitCode == 14)
                        {
                            break;
                        }

                        // Every other function calls ZertifikatInDerWarnzeit unless the code is
                        // 16, 10, 18 or 14. For example, Abholen ending with 14 keeps 14, while
                        // Abholen ending with 0 goes through the warning-period check.
                        ZertifikatsStatus.ZertifikatInDerWarnzeit();
                    }
                    break;

                default:
                    // An unknown program kind throws here, and nothing in Start catches the
                    // exception.
                    throw new InvalidDataException($"Der Programmtyp {FunktionenCore.ProgrammArgumente.Programmtyp} ist unbekannt.");
            }
        }

        #region Startbildschirm und InfoLabel

        /// <summary>
        /// zeigt das Spashform an
        /// </summary>
        private void ZeigeStartbildschirmAn()
        {
            // der Startbildschirm wird nur bei der Programmfunktion Start angezeigt
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Start)
            {
                // Checked before Start replaces the function, so the splash screen appears only
                // when Start was requested.
                return;
            }

            // The label starts with non-empty text, so the first progress message already takes
            // the move branch in ZeigeAnwenderInformationAn.
            SplashFormular = new SplashForm
                             {
                                 Text = FunktionenCore.ProgrammTitel,
                                 lblInfo = { Text = $"starte {FunktionenCore.ProgrammTitel}", Visible = true }
                             };

            // anzeigen und ganz nach oben
            SplashFormular.Show();
            // Update paints the form right away. The startup steps run on the same thread without
            // a message loop in this method, so Show alone does not ensure the form is painted.
            SplashFormular.Update();
            SplashFormular.BringToFront();
        }

        /// <summary>
        /// Informiert den Anwender über den aktuelle Stand im Startbildschirm
        /// </summary>
        /// <param name="info">Information an den Anwender</param>
        /// <param name="warteZeit">Zeit in Millisekunden, die die Informeldung am Bildschirm stehen bleibt</param>
        private void ZeigeAnwenderInformationAn(string info, int warteZeit)
        {
            if (SplashFormular == null)
            {
                // Without a splash screen, no text is set and the sleep is skipped as well.
                return;
            }

            // wenn es schon mal eine Meldung gegeben hat
            if (!string.IsNullOrWhiteSpace(SplashFormular.lblInfo.Text))
            {
                // The previous text moves to lblInfoMove before the new one is set. For example,
                // "prüfe Lizenz..." replaces "prüfe Registrierung...", which moves to the second
                // label. An empty previous text skips this step, and the new text is not shown.
                SplashFormular.lblInfoMove.Text = SplashFormular.lblInfo.Text;
                SplashFormular.lblInfo.Text = info;
                SplashFormular.BringToFront();
                SplashFormular.MoveLabel();
            }

            SplashFormular.Update();
            // Blocks the calling thread for warteZeit milliseconds; every call in Start passes 10.
            System.Threading.Thread.Sleep(warteZeit);
        }

        /// <summary>
        /// schließt den Startbildschirm
        /// </summary>
        private void SchliesseStartbildschirm()
        {
            if (SplashFormular == null)
            {
                return;
            }

            // The property still refers to the disposed form afterwards. No splash-dependent call
            // may follow this one, and it must not run twice.
            SplashFormular.Close();
            SplashFormular.Dispose();
        }

        /// <summary>
        /// aktiviert die WindowsForms-Variante
        /// </summary>
        private void WindowsFormsAktivieren()
        {
            // Does nothing if already active, or if neither dialog nor OLE mode is on. Execute
            // runs therefore get no visual styles, except from the certificate-management case.
            if (WindowsFormsAktiviert || (!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus))
            {
                return;
            }

            Application.EnableVisualStyles();

            try
            {
                // SetCompatibleTextRenderingDefault throws once a window exists. Later calls from
                // the status-query or certificate-answer cases could hit that, and the catch lets
                // the flag still be set.
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch
            {
                // keine Fehlermeldung
            }

            // Set last, so a repeated call becomes a no-op only after visual styles are enabled.
            WindowsFormsAktiviert = true;
        }

        #endregion Startbildschirm und InfoLabel

        #endregion private functions
    }
}
