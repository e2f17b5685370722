using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;
using System.Security.Cryptography.X509Certificates;

namespace Solratia.dakota {
	/// <summary>
	/// Klasse für die zulässigen Programmargumente in Abhängigkeit von der jeweiligen
	/// Programmvariante
	/// </summary>
	public class ProgArg
    {
        #region Konstruktor

        /// <summary>
        /// Konstruktor der Klasse ProgArg
        /// </summary>
        public ProgArg(Variante.DakotaVariante dakotaVariante)
        {
            // DakotaVariante must be set first; the parsers use it to choose the file extensions
            // and ID types allowed.
            DakotaVariante  = dakotaVariante;
            Initialisierung();
        }

        #endregion


        #region Parameter

        /// <summary>
        /// Gibt die Dakotavariante an
        /// </summary>
        public Variante.DakotaVariante DakotaVariante { get; set; }


        /// <summary>
        /// Exitcodes für dakotaassi und Ipc-Plugin:
        /// 0 = Programm wurde ohne Fehler beendet
        /// 1 = Fehler beim Setzen des Standardeintrags in der Zertifikatsverwaltung
        /// 2 = Fehler beim Einlesen der Rückmeldungen mit Freigaben oder Zertifikat(en) gesperrt
        /// 3 = Fehler beim Import neuer Annahmestellenschlüssel bzw. AnnahmestellenEinlesen
        /// 4 = Fehler beim Einlesen der Rückmeldungen ohne Freigaben bzw. AnnahmestellenEinlesen
        /// 5 = Fehler beim Anstoßen des Zertifizierungsantrags beim Zertifizierungsserver
        /// 6 = Fehler beim Abschluss der Erstzertifizierung des dakota bzw. Zertifizierungsantwort einlesen
        /// 7 = Fehler bei der Compact- oder Vollsicherung des aktuellen Zertifikats
        /// 8 = Fehler beim Abruf des Fragenkatalogs
        /// 9 = kein Zertifikat konfiguriert und Neukonfiguration vom Anwender abgebrochen
        /// 10 = Zertifikat gültig, aber nicht konfiguriert
        /// 11 = fehlerhafte Programmargumente für Programm nach ipcplugin bzw. ASSI nach dakota
        /// 12 = Fehler bei der Wiederherstellung einer Compact- oder Vollsicherung *.DAG/*.DLE
        /// 13 = Nicht vorgesehene .NET-Exception Fehler im Programm
        /// 14 = Generischer Fehler (Fehler ohne genauere Spezifikation)
        /// 15 = Verschlüsselung fehlgeschlagen (nur dakota)
        /// 16 = Entschlüsselung fehlgeschlagen (nur dakota)
        /// 17 = Das Importieren des neuen Schlüssels der Betriebsnummer oder des privaten Schlüssels wurde abgebrochen.
        /// 18 = Fehler beim Setzen des Standardzertifikats wegen ungültiger Betriebsnummer in den Programmargumenten.
        /// 19 = Das Entfernen des alten Schlüssels aus dem Vertrauensstore wurde abgebrochen.
        /// 20 = Die Programmaktion wird bei dem Zertifikatsstatus nicht unterstützt
        /// 21 = Unzureichende Berechtigungen (UnauthorizeAccessException, Security.SecurityException)
        /// 
        /// Gültige Programmfunktionen
        /// ZertifikatAntragErster
        /// ZertifikatsAntragFolge
        /// ZertifikatsAntragVonKopie
        /// SicherungErstellen
        /// SicherungErstellenBeimDeinstallieren
        /// StammdatenupdateMitDatei
        /// VersandartAendern
        /// AnnahmestellenEinlesen
        /// ImportNeuerSchluessel
        /// PrivatenSchluesselVerarbeiten
        /// StammdatenUpdate
        /// ZertifizierungsantwortEinlesen
        /// SicherungWiederherstellen
        /// DateiEntschluesseln
        /// Entschluesseln
        /// KurzprotokollAnzeigen
        /// OptionenAnzeigen
        /// RueckmeldungenVerwalten
        /// StandardZertifikatSetzen
        /// StatusabfrageKomServerErstellen
        /// Verarbeiten
        /// VersicherungsnummernAnzeigen
        /// ZertifikatsstatusAbfragen
        /// ZertifikatAuswaehlen
        /// </summary>
		public int ExitCode { get; set; }


        /// <summary> 
        /// Gibt an, ob das Programm als dakota, dakotazf oder dakotaassi gestartet wird
        /// </summary>
        public ProgramKind Programmtyp { get; set; }


        /// <summary>
        /// Gibt an, welche Programm-Aktion ausgeführt werden soll
        /// </summary>
        public ProgramFunction OriginalProgrammfunktion { get; set; }


        /// <summary>
        /// Zulässige Programm-Aktionen
        /// </summary>
        public ProgramFunction Programmfunktion { get; set; }


        /// <summary> 
        /// Führt ein Programm automatisch ohne Benutzereingaben aus
        /// ProgArg.ExecuteModus = true
        /// </summary>
        public bool ExecuteModus { get; set; }


        /// <summary> 
        /// Wechselt in den Dialogmodus. Bei Assistent ExecuteModus = false und OleModus = false
        /// ProgArg.DialogModus = true
        /// </summary>
        public bool DialogModus { get; set; }


        /// <summary> 
        /// Wechselt in den OLE-Modus = bisher nur ein dokumentiertes Argument in Dakota
        /// ProgArg.OleModus = true
        /// </summary>
        public bool OleModus { get; set; }


        /// <summary>
        /// Gibt an, ob die Verfahrenskennungen im Ordner Senden/Extra ignoriert werden sollen
        /// </summary>
        public bool VerfahrensKennungenIgnorieren { get; private set; }


        /// <summary>
        /// Gibt an, ob der Fortschrittsdialog bei Sendevorgängen des Extrazertifikats angezeigt werden soll
        /// </summary>
        public bool FortschrittsDialogFuerExtraAnzeigen { get; private set; }


        /// <summary>
        /// Gibt an, ob im Falle des Versendens an Extra und Fehlschlagen der Fehlermeldung die
        /// Datendatei an die Zertifikatsverwaltung gesendet werden soll.
        /// </summary>
        public bool SendePerEmailWennExtraFehlschlaegt { get; set; }


        /// <summary>
        /// Gibt an, ob im Verschlüsselungsmodus entweder für einen bestimmten Empfänger oder für das Standardzertifikat
        /// ver- oder entschlüsselt wird.
        /// </summary>
        public bool VerschluesselnFuerBestimmtenEmpfaenger { get; set; }


        /// <summary>
        /// Empfängerbetriebsnummer oder Zahlstellennummer für den Verschlüsselungsmodus
        /// </summary>
        public string VerschluesselnFuerId { get; set; }


        /// <summary>
        /// ID des neuen Standardzertifikats für die Programmaktion "StandardZertifikatSetzen"
        /// </summary>
        public string IdStandardZertifikat { get; private set; }

        /// <summary>
        /// Pfadname der neuen Backup-Datei bei der Programmaktion "SicherungErstellen"
        /// </summary>
        public string BackupErgebnisDatei { get; private set; }


        /// <summary>
        /// Pfadname einer zu entschlüsselnden Datei bei der Programmaktion "Entschluesseln"
        /// oder einer zu verschlüsselnden Datei bei der Progarmmaktion "Verschluesseln"
        /// </summary>
        public string VerschluesselteDatei { get; private set; }


        /// <summary>
        /// Pfadname der zurückzuspeichernden Datei bei der Progarmmaktion "SicherungWiederherstellen"
        /// </summary>
        public string BackupDatei { get; private set; }


        /// <summary>
        /// Verzeichnis für die Wiederherstellung bei der Progarmmaktion "SicherungWiederherstellen"
        /// </summary>
        public string RestoreVerzeichnis { get; private set; }


        /// <summary>
        /// Verzeichnis für die Sicherung bei der Progarmmaktion "SicherungErstellen"
        /// und SicherungErstellenBeimDeinstallieren
        /// </summary>
        public string BackupVerzeichnis { get; private set; }


        /// <summary>
        /// Pfadname der Datendatei für die Progarmmaktion "StammdatenupdateMitDatei"
        /// </summary>
        public string StammdatenDatei { get; private set; }


        /// <summary>
        /// Pfadname des Annahemestellenschlüssels für die Progarmmaktion "AnnahmestellenEinlesen"
        /// </summary>
        public string AnnahmestellenDatei { get; private set; }


        /// <summary>
        /// Pfadname des privaten Schlüssels für die Progarmmaktion "PrivatenSchluesselVerarbeiten"
        /// </summary>
        public string PrivaterSchluesselDatei { get; private set; }


        /// <summary>
        /// Pfadname des neuen öffentlichen Schlüssels für die Progarmmaktion "ImportNeuerSchluessel"
        /// </summary>
        public string NeuerSchluesselDatei {get; private set;}


        /// <summary>
        /// Nummer des Zertifikats für die Programmaktion "ZertifikatAuswaehlen"
        /// </summary>
        public int ZertifikatsNummer { get; private set; }


        /// <summary>
        /// Quelle für die Programmaktion "ZertifikatsAntragVonKopie"
        /// </summary>
        public int KopiereVonZertifikatsNummer { get; private set; }


        /// <summary>
        /// Folgezertifikat beantragen
        /// </summary>
        public bool FolgezertifikatBeantragen { get; private set; }


        /// <summary>
        /// Name der Konfigurationsdatei
        /// </summary>
        public string AnwenderDatDatei { get; private set; }

        /// <summary>
        /// Fehlermeldung bei falschen Programmargumenten
        /// </summary>
        public string Fehlermeldung { get; private set; }


        /// <summary>
        /// Vom internen Aufruf beim Zertifikatsverwaltungslauf?
        /// </summary>
        public bool InternerAufruf { get; private set; }

        #endregion



        #region Public Methoden

        /// <summary>
        /// Initialisierung der Programmargumente
        /// </summary>
        private void Initialisierung() {
            ExitCode                            = 0;
            Programmtyp                         = ProgramKind.Ungueltig;
            Programmfunktion                    = ProgramFunction.Ungueltig;
            DialogModus						    = false;
            ExecuteModus                        = false;
            OleModus                            = false;
            Fehlermeldung                       = string.Empty;
            InternerAufruf                      = false;

            // neu
            VerfahrensKennungenIgnorieren       = false;
            FortschrittsDialogFuerExtraAnzeigen = false;
            SendePerEmailWennExtraFehlschlaegt  = false;
            VerschluesselnFuerBestimmtenEmpfaenger = false;
            VerschluesselnFuerId                = string.Empty;
            IdStandardZertifikat                = string.Empty;
            BackupErgebnisDatei                 = string.Empty;
            VerschluesselteDatei                = string.Empty;
            BackupDatei                         = string.Empty;
            RestoreVerzeichnis                  = string.Empty;
            BackupVerzeichnis                   = string.Empty;
            StammdatenDatei                     = string.Empty;
            AnnahmestellenDatei                 = string.Empty;
            PrivaterSchluesselDatei             = string.Empty;
            ZertifikatsNummer                   = 0;
            KopiereVonZertifikatsNummer         = 0;
            FolgezertifikatBeantragen           = false;
            AnwenderDatDatei                    = string.Empty;
        }


        /// <summary>
        ///	Programmargumente auslesen und Programmaktionen festlegen 
        /// </summary>
        public ProgramFunction ParseProgrammArgumente(ProgramKind programTyp, string[] args) {
            // Initialisierung resets every field, including ExitCode and Fehlermeldung, so one
            // instance can parse several times without keeping results from an earlier call.
            Initialisierung();
            this.Programmtyp = programTyp;

            // ErmittleProgrammFunktion may set DialogModus, ExecuteModus or OleModus as a side
            // effect; the mode check below reads those flags, so it must run after this call and
            // never before.
            this.Programmfunktion = ErmittleProgrammFunktion(args);

            // Eine gültige Programmfunktion ohne Dialog-, Execute- oder OLE-Modus ist unvollständig
            if ((Programmfunktion == ProgramFunction.Ungueltig || Programmfunktion == ProgramFunction.UngueltigesArgument) == false) {
                // A recognised function with no mode flag set counts as incomplete and is
                // downgraded to Ungueltig. In the Assistent, -recert, -intern, -zert and -copy set
                // no mode, so a call made only of those flags ends up here. ExitCode is not set
                // again at this point, so it keeps whatever the parser left.
                if (DialogModus == false && ExecuteModus == false && OleModus == false) {
                    this.Fehlermeldung = "Das Programm wurde mit ungültigen oder nicht vollständigen Parametern gestartet!";
                    Programmfunktion = ProgramFunction.Ungueltig;
                }

            } else if (programTyp == ProgramKind.Dakota && DialogModus == false && ExecuteModus == false && OleModus == false) {
                this.DialogModus = true;
            }

            return this.Programmfunktion;
        }
        #endregion



        #region private Methoden
        private ProgramFunction ErmittleProgrammFunktion(string[] args) {
            // With null or empty args, Dakota starts the status dialog (Programm) and the other
            // two kinds fail with exit code 14. Here SetExitCode reads Programmfunktion, which is
            // still Ungueltig from Initialisierung; that is why it yields 14.
            if (args == null || args.Length == 0) {
                switch (Programmtyp) {
                    case ProgramKind.Assistent: {
                            this.Fehlermeldung = "Der Konfigurationsassistent wurde ohne Argumente gestartet!";
                            this.SetExitCode();
                            return ProgramFunction.Ungueltig;
                        }
                    case ProgramKind.Zertifikatsverwaltung: {
                            this.Fehlermeldung = "Die Zertifikatsverwaltung wurde ohne Argumente gestartet!";
                            this.SetExitCode();
                            return ProgramFunction.Ungueltig;
                        }
                    default: {
                            this.DialogModus = true;
                            Programmfunktion = ProgramFunction.Programm;
                            return this.Programmfunktion;
                        }
                }

            }

            switch (Programmtyp) {
                case ProgramKind.Assistent:
                    return this.ParseProgArgAssistent(args);

                case ProgramKind.Dakota:
                    return this.ParseProgrammArgumenteVonDakota(args);

                case ProgramKind.Zertifikatsverwaltung:
                    return this.ParseProgrammArgumenteDerZertifikatsverwaltung(args);

                // For ProgramKind.Ungueltig nothing is parsed; the value returned is the Ungueltig
                // set by Initialisierung, and no error text or exit code is set.
                default:
                    return this.Programmfunktion;
            }

        }
        

        /// <summary>
        /// Sets the generic exit code 14 for Ungueltig and UngueltigesArgument, but only while
        /// ExitCode is still 0. A more specific code set earlier, such as 20 for a missing backup
        /// file, is therefore kept, and a call must come after any such assignment.
        /// </summary>
        private void SetExitCode() {
            if (this.ExitCode == 0) {
                switch (this.Programmfunktion) {
                    case ProgramFunction.Ungueltig: {
                            this.ExitCode = 14;
                            break;
                        }
                    case ProgramFunction.UngueltigesArgument: {
                            this.ExitCode = 14;
                            break;
                        }
                }
            }
        }

        /// <summary>
        ///	Argumente für die Backuperstellung für die Deinstallation auswerten
        /// </summary>
        private ProgramFunction ParseProgArgBackupD(IList<string> args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Count) {
                // Quotes are removed everywhere, not only at the ends, and the value is trimmed;
                // for example "\"C:\\x y.dag\"" becomes C:\x y.dag.
                string backupErgebnisDatei = args[startAt + 1].Replace("\"", "").Trim();

                // Ist der Pfad gültig?
                if (Helper.PathValid(backupErgebnisDatei)) {
                    this.BackupErgebnisDatei = backupErgebnisDatei;
                    return ProgramFunction.SicherungErstellenBeimDeinstallieren;
                }
            }
            this.BackupErgebnisDatei = string.Empty;
            return ProgramFunction.SicherungErstellenBeimDeinstallieren;
        }

        /// <summary>
        ///	Argumente für die Backuperstellung für den unüberwachten Automatikmodus auswerten
        /// </summary>
        private ProgramFunction ParseProgArgBackupU(string[] args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Length) {
                string backupVerzeichnis = args[startAt + 1].Replace("\"", "").Trim();
                if (Helper.PathValid(backupVerzeichnis)) {
                    this.BackupVerzeichnis = backupVerzeichnis;
                    return ProgramFunction.SicherungErstellen;

                } else {
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", backupVerzeichnis);
                    return ProgramFunction.UngueltigesArgument;
                }
            } else {
                return ProgramFunction.SicherungErstellen;
            }
        }
        /// <summary>
        ///	Argumente für die Backupwiederherstellung für die interaktiven Modus auswerten
        /// </summary>
        private ProgramFunction ParseProgArgRestoreU(string[] args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Length) {
                string backupDatei = args[startAt + 1].Replace("\"", "").Trim();

                // existiert die Datei?
                if (File.Exists(backupDatei)) {
                    if (backupDatei.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota) {
                        this.BackupDatei = backupDatei;
                        return ProgramFunction.SicherungWiederherstellen;

                    } else if (backupDatei.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike) {
                        this.BackupDatei = backupDatei;
                        return ProgramFunction.SicherungWiederherstellen;

                    } else {
                        // Die gewünschte Datei ist keine gültige Sicherungsdatei
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Wiederherstellen einer Sicherung mit {1} nicht geeignet!", backupDatei, Variante.GetName(DakotaVariante));
                        return ProgramFunction.UngueltigesArgument;
                    }

                } else {
                    // A missing file sets exit code 20 before SetExitCode runs, so the caller
                    // reports 20 here rather than the generic 14.
                    this.ExitCode = 20;
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Sicherungsdatei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", backupDatei);
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei!", args[startAt]);
            }
            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        ///	Argumente für die Backupwiederherstellung für den Einzelprogrammaufruf auswerten
        /// </summary>
        private ProgramFunction ParseProgArgRestoreE(string[] args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Length) {
                string backupDatei = string.Empty;
                string restoreVerzeichnis = string.Empty;
                // das erste übergebene Argument wird als backupDatei, das zweite als restoreVerzeichnis gewertet
                for (int i = startAt + 1; i < args.Length; i++) {
                    if (string.IsNullOrWhiteSpace(backupDatei)) {
                        backupDatei = args[i];
                    } else if (string.IsNullOrWhiteSpace(restoreVerzeichnis)) {
                        restoreVerzeichnis = args[i];
                    }
                }

                // enthält das erste übergebene Argument eine Sicherungsdateiendung?
                int bPos = backupDatei.IndexOf(".dag", StringComparison.OrdinalIgnoreCase);
                if (bPos < 0) {
                    bPos = backupDatei.IndexOf(".dle", StringComparison.OrdinalIgnoreCase);
                }
                if (bPos > 0) {
                    // die Übergabeargumente von Anführungszeichen befreien
                    if (string.IsNullOrWhiteSpace(backupDatei) == false) {
                        backupDatei = backupDatei.Replace("\"", string.Empty);
                    }
                    if (string.IsNullOrWhiteSpace(restoreVerzeichnis) == false) {
                        restoreVerzeichnis = restoreVerzeichnis.Replace("\"", string.Empty);
                    }

                    // existiert die Datei?
                    if (File.Exists(backupDatei)) {
                        if ((backupDatei.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota) ||
                            (backupDatei.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike)) {
                            this.BackupDatei = backupDatei;
                            this.Programmfunktion = ProgramFunction.SicherungWiederherstellen;
                        } else {
                            this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Wiederherstellen einer Sicherung mit {1} nicht geeignet!", backupDatei, Variante.GetName(DakotaVariante));
                        }

                    } else {
                        // This branch sets no Programmfunktion. With ExitCode 20 it falls through
                        // to the final UngueltigesArgument return, unless the restore check below
                        // reads a stale SicherungWiederherstellen.
                        this.ExitCode = 20;
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Sicherungsdatei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", backupDatei);
                    }

                    // existiert das Verzeichnis?
                    if (this.Programmfunktion == ProgramFunction.SicherungWiederherstellen) {
                        // The restore directory is optional. If it is blank, RestoreVerzeichnis
                        // stays empty and the restore is still accepted. Only a directory that is
                        // given but invalid causes rejection.
                        if (string.IsNullOrWhiteSpace(restoreVerzeichnis) == false && Helper.PathValid(restoreVerzeichnis)) {
                            this.RestoreVerzeichnis = restoreVerzeichnis;

                            // das Verzeichnis ist nicht vorhanden oder der Zugriff nicht möglich
                        } else if (string.IsNullOrWhiteSpace(restoreVerzeichnis) == false) {
                            this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", restoreVerzeichnis);
                        }
                        return this.Programmfunktion;
                    }
                } else {
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei!", args[startAt]);
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei und optional ein Zielverzeichnis für die Sicherung!", args[startAt]);
            }
            return ProgramFunction.UngueltigesArgument;
        }
        

        /// <summary>
        ///	Sonderfall gesonderte Datei für Update der Annahmestellenschlüssel verarbeiten
        /// wird durch ein gesonderte Argument aufgerufen, um keine Seiteneffekte zu haben
        /// </summary>
        private ProgramFunction ParseProgArgAgvKey(string[] args, int startAt) {
            // Called with the index of the file argument itself, not of the switch. The existence
            // check belongs to the caller; this method only matches the extension to the variant.
            string annahmestellenDatei = args[startAt].Replace("\"", "").Trim();

            // es soll eine gültige Datei mit Annahmestellenschlüsseln mit der korrekten Dateiendung agv (dakota::variante) oder key (dakike::variante)
            if (annahmestellenDatei.EndsWith(".agv", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota) {
                this.AnnahmestellenDatei = annahmestellenDatei;
                return ProgramFunction.AnnahmestellenEinlesen;

            } else if (annahmestellenDatei.EndsWith(".key", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike) {
                this.AnnahmestellenDatei = annahmestellenDatei;
                return ProgramFunction.AnnahmestellenEinlesen;
            }

            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann mit \"{1}\" nicht verarbeitet werden!", annahmestellenDatei, Variante.GetName(DakotaVariante));
            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        ///	Argumente für die unüberwachte Ausführung des Stammdatenupdates mit Stammdatendatei verarbeiten
        /// </summary>
        private ProgramFunction ParseProgArgSdu(string[] args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Length) {
                string stammdatenDatei = args[startAt + 1].Replace("\"", "").Trim();

                // existiert die Datei?
                if (File.Exists(stammdatenDatei)) {
                    // es soll eine gültige Stammdatendatei mit der korrekten Dateiendung dua (dakota::variante) oder due (dakike::variante)
                    if (stammdatenDatei.EndsWith(".dua", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota) {
                        this.StammdatenDatei = stammdatenDatei;
                        return ProgramFunction.StammdatenupdateMitDatei;

                    } else if (stammdatenDatei.EndsWith(".due", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike) {
                        this.StammdatenDatei = stammdatenDatei;
                        return ProgramFunction.StammdatenupdateMitDatei;
                    }
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", stammdatenDatei, args[startAt]);

                } else {
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", stammdatenDatei);
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }
            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        /// Argumente für den unüberwachten Modus auswerten und einlesen
        /// </summary>
        private ProgramFunction ParseProgArgU(string[] args, int startAt) {
            //	Steht ein weiteres Argument zur Verfügung?
            if (startAt + 1 < args.Length) {
                string annahmestellenDatei = args[startAt + 1].Replace("\"", "").Trim();

                // existiert die Datei?
                if (File.Exists(annahmestellenDatei)) {
                    // es soll eine gültige Datei mit Annahmestellenschlüsseln mit der korrekten Dateiendung agv (dakota::variante) oder key (dakike::variante)
                    if (IsAgvKeyFile(annahmestellenDatei)) {
                        return ParseProgArgAgvKey(args, startAt + 1);

                        // ist keine gültige Datei 
                    } else { 
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", annahmestellenDatei, args[startAt]);
                    }

                    // ist die Datei nicht vorhanden?
                } else {
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", annahmestellenDatei);
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }
            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        /// Argumente für die unüberwachte Ausführung des Zertifikatsabgleichs verarbeiten
        /// </summary>
        private ProgramFunction ParseProgArgZ(string[] args, int startAt) {
            if (startAt + 1 < args.Length) {
                this.ExecuteModus = true;
                string betriebsnummer = args[startAt + 1].Trim();
                // The prefix must match the variant: BN for Dakota and IK for Dakike, compared
                // case-insensitively. The ID is the rest after two characters, trimmed; for
                // example "BN 12345678" gives 12345678.
                if ((betriebsnummer.StartsWith("BN", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota)
                    || (betriebsnummer.StartsWith("IK", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike)) {
                    betriebsnummer = betriebsnummer.Substring(2).Trim();

                } else {
                    this.Fehlermeldung = String.Format(DakotaConstant.FormatProvider, "Das Argument nach \"{0}\" muss mit \"{1}\" beginnen!", args[startAt], DakotaVariante == Variante.DakotaVariante.Dakota ? "BN" : "IK");
                    return ProgramFunction.UngueltigesArgument;
                }
                if ((DakotaVariante == Variante.DakotaVariante.Dakota && Solratia.Common.ArbeitgeberNummer.IsValid(betriebsnummer))
                    || (DakotaVariante == Variante.DakotaVariante.Dakike && Solratia.Common.InstitutionsKennzeichen.IsValid(betriebsnummer))) {
                    this.IdStandardZertifikat = betriebsnummer;
                    return ProgramFunction.StandardZertifikatSetzen;

                } else {
                    // The message names 8 digits for Dakota and 9 for Dakike, which matches the
                    // lengths passed to IdNummer.IsValid in ParseProgArgCrypt.
                    this.Fehlermeldung = String.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" muss nach \"{1}\" eine {2}-stellige ID (Betriebsnummer, Absendernummer, Zahlstellennummer oder Institutionskennzeichen) enthalten!", args[startAt + 1], DakotaVariante == Variante.DakotaVariante.Dakota ? "BN" : "IK", DakotaVariante == Variante.DakotaVariante.Dakota ? 8 : 9);
                    return ProgramFunction.UngueltigesArgument;
                }

            } else {
                this.DialogModus = true;
                return ProgramFunction.ZertifikatAuswaehlen;
            }

        }

        /// <summary>
        /// Argumente für -crypt auswerten
        /// </summary>
        private string ParseProgArgCrypt(string s) {
            // The ID follows directly after -crypt in the same argument, for example
            // -crypt12345678. Any of the three validity checks is enough to accept it. An empty
            // return signals failure, and the caller relies on that.
            if (s.StartsWith("-crypt", StringComparison.OrdinalIgnoreCase)) {
                if (s.Length > "-crypt".Length) {
                    string id = s.Substring("-crypt".Length).Trim();
                    string meldung;
                    if ((DakotaVariante == Variante.DakotaVariante.Dakota && Solratia.Common.ArbeitgeberNummer.IsValid(id))
                        || (DakotaVariante == Variante.DakotaVariante.Dakike && Solratia.Common.InstitutionsKennzeichen.IsValid(id))
                        || IdNummer.IsValid(id, DakotaVariante == Variante.DakotaVariante.Dakota ? 8 : 9, DakotaVariante == Variante.DakotaVariante.Dakota ? "Arbeitgebernummer" : "Institutionskennzeichen", out meldung)) {
                        this.VerschluesselnFuerBestimmtenEmpfaenger = true;
                        return id;
                    }
                }
                // The format arguments build the German article and the noun for each variant:
                // "ein 8-stellige Arbeitgebernummer" for Dakota and "eine 9-stellige
                // Institutionskennzeichen" for Dakike.
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" muss ein{1} {2}-stellige {3} enthalten!", "-crypt"
                                                                                                                                  , DakotaVariante == Variante.DakotaVariante.Dakota ? string.Empty : "e"
                                                                                                                                  , DakotaVariante == Variante.DakotaVariante.Dakota ? 8 : 9
                                                                                                                                  , DakotaVariante == Variante.DakotaVariante.Dakota ? "Arbeitgebernummer" : "Institutionskennzeichen"
                                                                                                                                  );
                return string.Empty;
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-crypt");
                return string.Empty;
            }
        }


        /// <summary>
        /// Argumente für die Fälle mit "-n:" verarbeiten
        /// </summary>
        private ProgramFunction ParseProgArgN(string s)
        {
            // Das Argument beginnt  mit "-n:"
            if (s.StartsWith("-n:", StringComparison.OrdinalIgnoreCase))
            {
                // Ist nach -n: ein weiteres Argument gefolgt?
                if (s.Length > 3)
                {
                    string value = s.Substring(3).Trim();
                    int    iValue;
                    if (int.TryParse(value, out iValue))
                    {
                        // Only 0, 2 and 20 are valid after -n:, and they match the -start: codes
                        // of the Assistent for the same actions.
                        switch (iValue)
                        {
                            case 0: return ProgramFunction.ZertifikatAntragErster;
                            case 2: return ProgramFunction.ZertifikatsAntragVonKopie;
                            case 20:return ProgramFunction.ZertifikatsAntragFolge;
                            default:{ Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", value, s); break;}
                        }
                    }else{ Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", value, s);}

                    // Es wurde kein Argument nach -n: gefunden
                } else { Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", s); }
                // Das Argument beginnt nicht mit -n:
            } else  { Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-n:");}
            
            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        /// Argumente für die Fälle mit "-daten:" verarbeiten
        /// </summary>
        private string ParseProgArgDaten(string s)	{
            // Das Argument  beginnt mit "-daten:"
			if (s.StartsWith("-daten:", StringComparison.OrdinalIgnoreCase))	{
                // Ist nach -daten: ein weiteres Argument gefolgt?
			    if (s.Length > 7)			{
				    // 7 is the length of "-daten:", so this cuts off the prefix. The file name
				    // must end in anwender.dat, case-insensitively, and the file must exist.
				    string datei = s.Substring(7).Trim();
							datei = datei.Replace("\"", "").Trim();
                    // Ist das Argument eine gültige Datei?
                    if (datei.EndsWith("anwender.dat", StringComparison.OrdinalIgnoreCase)) {
                        // Ist die Datei vorhanden?
                        if (File.Exists(datei)) { 
                            return datei;
                        } 
                        // Die Datei ist nicht vorhanden
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", datei);

                    // Das Argument stellt keine gültige Datei dar?
                    } else {      
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist als Argument nicht zulässig!", datei);
                    }


                    // Es wurde kein Argument nach -daten: gefunden
			    }else{ this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der \"anwender.dat\"!", s); }
                // Das Argument beginnt nicht mit -daten:
            } else { this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-daten:");}

            return string.Empty;
        }

        /// <summary>
        /// Argumente für die Fälle mit "-zert" verarbeiten
        /// </summary>
        private int ParseProgArgZert(string s) {
            // Das Argument beginnt  mit "-zert"
            if (s.StartsWith("-zert", StringComparison.OrdinalIgnoreCase)) {
                // Ist nach -zert eine Ganzzahl gefolgt?
                int zertifikatNummer;
                // 5 is the length of both "-zert" and "-copy". Only a positive integer is
                // accepted, because 0 is the return value for failure and callers test for it.
                if (s.Length > 5 && int.TryParse(s.Substring(5).Trim(), out zertifikatNummer) && zertifikatNummer > 0) {
                    return zertifikatNummer;
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-zert");
                return 0;
            }
            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Nach dem Argument \"{0}\" muss eine positive Ganzzahl folgen!", s);
            return 0;
        }


        /// <summary>
        /// Argumente für die Fälle mit "-copy" verarbeiten
        /// </summary>
        private int ParseProgArgCopy(string s) {
            // Das Argument beginnt  mit "-copy"
            if (s.StartsWith("-copy", StringComparison.OrdinalIgnoreCase)) {
                // Ist nach -copy eine Ganzzahl gefolgt?
                int kopiereVonZertifikatsNummer;
                if (s.Length > 5 && int.TryParse(s.Substring(5).Trim(), out kopiereVonZertifikatsNummer) && kopiereVonZertifikatsNummer > 0) {
                    return kopiereVonZertifikatsNummer;
                }
            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-copy");
                return 0;
            }
            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Nach dem Argument \"{0}\" muss eine positive Ganzzahl folgen!", s);
            return 0;
        }


        // Hilfsfunktionen für die Programmargumentauswertung

        #region Programmargumentauswertung im Assistenten
        /// <summary>
        ///	Programmargumente für den Verwaltungsassistenten auswerten
        /// -start:0 = Erstzertifizierung
        /// -start:1 = Abfrage der Versandart
        /// -start:2 = Erstzertifizierung mit Kopie der Einstellungen des Standardzertifikats
        /// -start:3 = Einlesen der Zertifizierungsantwort
        /// -start:4 = Einlesen der Annahmestellenschlüssel- oder -zertifikate
        /// -start:10 = Stammdatenupdate
        /// -start:20 = Folgezertifizierung
        /// </summary>
        private ProgramFunction ParseProgArgAssistent(string[] args) {		
			// Only the first action-setting argument counts, since each branch is guarded by
			// Programmfunktion == Ungueltig. Flag arguments such as -daten, -zert, -copy, -recert
			// and -intern are accepted in any position.
			this.Programmfunktion = ProgramFunction.Ungueltig;
			//	die folgenden Programmargumente zulässig
			for (int i = 0; i < args.Length; i++) {
                // Steuerung des Assistenten "-start:"
                if (this.Programmfunktion == ProgramFunction.Ungueltig && args[i].StartsWith("-start:", StringComparison.OrdinalIgnoreCase)) {
                    this.DialogModus = true;
                    this.Programmfunktion = ParseProgrammArgumenteDesAssistenten(args[i]);

                // Anwenderdaten "-daten:"
				}else if(args[i].StartsWith("-daten:",StringComparison.OrdinalIgnoreCase) == true){
                    if (ProcessAnwenderDatDatei(args[i])) {
                        continue;
                    } else {
						this.Programmfunktion = ProgramFunction.UngueltigesArgument;								
						break;
					}

                // Zertifikatsnummer "-zert"
                } else if (args[i].StartsWith("-zert", StringComparison.OrdinalIgnoreCase)) {
                    this.ZertifikatsNummer = this.ParseProgArgZert(args[i]);
                    if (this.ZertifikatsNummer != 0) {
                        continue;

                    } else {
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        break;
                    }

                // Kopie der Einstellungen "-copy"
                } else if (args[i].StartsWith("-copy", StringComparison.OrdinalIgnoreCase)) {
                    this.KopiereVonZertifikatsNummer = this.ParseProgArgCopy(args[i]);
                    if (this.KopiereVonZertifikatsNummer != 0) {
                        continue;

                    } else {
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        break;
                    }


                // Folgezertifikat beantragen -recert
                } else if (string.Compare(args[i], "-recert", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.FolgezertifikatBeantragen = true;
				
				// Internen Aufruf Kennzeichnen
				} else if (string.Compare(args[i], "-intern", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.InternerAufruf = true;

                // Programmaktionen festlegen
                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && IsCreateBackup(args[i])) {
					this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.SicherungErstellen;
					
                // Achtung: args[i] muss bei -restore durch args[i+1] verschoben werden
                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && (IsProcessBackup(args, i) || this.IsProcessRestore(args, i))) {
					break;
				
				// Ausführung im OLE-Modus
                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-work", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.OleModus = true;
                    this.Programmfunktion = ParseProgArgWork(args, i);
					break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-sdu", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.OleModus = true;
                    this.Programmfunktion = this.ParseProgArgSdu(args, i);
					break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-u", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.OleModus = true;
                    this.Programmfunktion = this.ParseProgArgU(args, i);
					break;
					
				} else if (this.Programmfunktion == ProgramFunction.Ungueltig && ProgArg.IsStammdatenUpdateAutomatisch(args[i])) {
					this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunction.StammdatenUpdateAutomatisch;
					
				} else if (this.Programmfunktion == ProgramFunction.Ungueltig) {					
                    this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
					break;
				}
			}

            // Must come last, after the loop has settled Programmfunktion, so that 14 is set only
            // for a final invalid state.
            SetExitCode();
            return this.Programmfunktion;
		}


        /// <summary>
        /// -restore only marks the action and opens the dialog with no file. -restoreu and
        /// -restoree parse the following path arguments and run without user input.
        /// </summary>
        private bool IsProcessRestore(string[] args, int i) {
            if (string.Compare(args[i], "-restore", StringComparison.OrdinalIgnoreCase) == 0) {
                this.DialogModus = true;
                this.Programmfunktion = ProgramFunction.SicherungWiederherstellen;
                return true;

            } else if (string.Compare(args[i], "-restoreu", StringComparison.OrdinalIgnoreCase) == 0) {
                this.ExecuteModus = true;
                this.Programmfunktion = this.ParseProgArgRestoreU(args, i);
                return true;

            } else if (string.Compare(args[i], "-restoree", StringComparison.OrdinalIgnoreCase) == 0) {
                this.ExecuteModus = true;
                this.Programmfunktion = this.ParseProgArgRestoreE(args, i);
                return true;
            }
            return false;
        }

        private bool IsProcessBackup(string[] args, int i) {
            if (string.Compare(args[i], "-backupd", StringComparison.OrdinalIgnoreCase) == 0) {
                this.DialogModus = true;
                this.Programmfunktion = this.ParseProgArgBackupD(args, i);
                return true;

            } else if (string.Compare(args[i], "-backupu", StringComparison.OrdinalIgnoreCase) == 0) {
                this.ExecuteModus = true;
                this.Programmfunktion = this.ParseProgArgBackupU(args, i);
                return true;

            } else if (string.Compare(args[i], "-backupx", StringComparison.OrdinalIgnoreCase) == 0) {
                this.ExecuteModus = true;
                this.Programmfunktion = ProgramFunction.SicherungErstellen;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The existence check repeats the one in ParseProgArgDaten. A non-empty result from there
        /// already means the file was found.
        /// </summary>
        private bool ProcessAnwenderDatDatei(string s) {
            this.AnwenderDatDatei = this.ParseProgArgDaten(s);

            if (string.IsNullOrWhiteSpace(this.AnwenderDatDatei)) {
                this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                return false;
            }
            if (!File.Exists(this.AnwenderDatDatei)) {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", this.AnwenderDatDatei);
                this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                return false;
            }
            return true;  
        }

        private static bool IsStammdatenUpdateAutomatisch(string s) {
            return string.Compare(s, "-stamm_update_auto", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-staup", StringComparison.OrdinalIgnoreCase) == 0;
        }

        private static bool IsCreateBackup(string s) {
            return string.Compare(s, "-backup", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-backupa", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-save", StringComparison.OrdinalIgnoreCase) == 0;
        }

        #region "-start:..."
        /// <summary>
        ///	"-start:" Programmargumente für den Konfigurationsassistenten auswerten
        /// -start:0 = Erstzertifizierung
		/// -start:1 = Abfrage der Versandart
		/// -start:2 = Erstzertifizierung mit Kopie der Einstellungen des Standardzertifikats 
		/// -start:3 = Einlesen der Zertifizierungsantwort
		/// -start:4 = Einlesen der Annahmestellenschlüssel- bzw. Zertifikate
		/// -start:10 = Stammdatenupdate
		/// -start:20 = Folgezertifizierung
        /// </summary>
        private ProgramFunction ParseProgrammArgumenteDesAssistenten(string s) {
			// Das gefundene Argument beginnt mit "-start:"
			if (s.StartsWith("-start:", StringComparison.OrdinalIgnoreCase)) {
				// ist nach -start: ein weiteres Argument gefolgt?
				if (s.Length > 7) {
					string value = s.Substring(7).Trim();
					int iValue;
					if (int.TryParse(value, out iValue)) {
						switch (iValue) {
							case 0:  { return ProgramFunction.ZertifikatAntragErster; }
							case 1:  { return ProgramFunction.VersandartAendern;}
							case 2:  { return ProgramFunction.ZertifikatsAntragVonKopie;}
							case 3:  { return ProgramFunction.ZertifizierungsantwortEinlesen;}
							case 4:  { return ProgramFunction.AnnahmestellenEinlesen;}
							case 10: { return ProgramFunction.StammdatenUpdate;}
							case 20: { return ProgramFunction.ZertifikatsAntragFolge;}
							default: { this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", value, s); break;}
						}
					}else{ this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", value, s);} 

				// Das nächste Argument wurde nicht gefunden?
				}else{ this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", s);}
			// Das Argument beginnt nicht mit -start:
			}else{ this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-start:");}
			
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            return Programmfunktion;
		}
        #endregion
        #endregion


        #region Programmargumentauswertung in Dakika / Dakota
        /// <summary>
        ///	 Argumente von Dakota auswerten
        ///	    -a               = Konfigurationsassistent
	    ///	    -backupd <Datei> = Sicherung vor der Deinstallation in angegebene Datei
	    ///	    -e               = Entschlüsselung des eigenen Verzeichnisses
	    ///	    -es              = Statusabfrage für den Kommunikationsserver erstellen (nur dakota)
	    ///	    -k               = Kurzprotokoll anzeigen
	    ///	    -o               = Optionen anzeigen
	    ///	    -ru              = Rückmeldungen verwalten (nur dakota)
	    ///	    -rv              = Versicherungsnummern anzeigen (nur dakota)
	    ///	    -s               = Status des aktuellen Zertifikats abfragen
	    ///	    -save            = Sicherung erstellen im interaktiven Modus
	    ///	    -staup           = Stammdatenupdate im Automatikmodus
	    ///	    -x               = Verarbeitung im Automatikmodus
	    ///	    -z [BN|IK]<ID>   = Standardzertifikat setzen bzw. ohne ID Zertifikat auswählen
	    ///	    -crypt<ID>       = Ver- oder Entschlüsselung für einen bestimmten Empfänger
	    ///	    <Datei>          = verschlüsselte Datei entschlüsseln
        /// </summary>
        private ProgramFunction ParseProgrammArgumenteVonDakota(string[] args) {
            // A precedence rule applies as in the Assistent: the first action argument wins. After
            // that, only the flags -ignken, -progress, -send_alternativ and -crypt are still
            // honoured; any other argument is an error.
            this.Programmfunktion = ProgramFunction.Ungueltig;
            for (int i = 0; i < args.Length; i++) {
                // Comparisons are exact and case-insensitive, so "-es" does not match "-e". The -z
                // branch, by contrast, uses StartsWith.
                if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-a", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.Assistent;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-backupd", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.DialogModus = true;
                    this.Programmfunktion = this.ParseProgArgBackupD(args, i);
                    break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-e", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunction.Entschluesseln;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-es", StringComparison.OrdinalIgnoreCase) == 0) {
                    if (DakotaVariante == Variante.DakotaVariante.Dakota) {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.StatusabfrageKomServerErstellen;

                    } else {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-k", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.KurzprotokollAnzeigen;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-o", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.OptionenAnzeigen;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && (string.Compare(args[i], "-p", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(args[i], "-v", StringComparison.OrdinalIgnoreCase) == 0)) {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" wird nicht mehr untersützt!", args[i]);
                    break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-ru", StringComparison.OrdinalIgnoreCase) == 0) {
                    if (DakotaVariante == Variante.DakotaVariante.Dakota) {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.RueckmeldungenVerwalten;
                    } else {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-rv", StringComparison.OrdinalIgnoreCase) == 0) {
                    if (DakotaVariante == Variante.DakotaVariante.Dakota) {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.VersicherungsnummernAnzeigen;
                    } else {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-s", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunction.ZertifikatsstatusAbfragen;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-save", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunction.SicherungErstellen;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-x", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunction.Verarbeiten;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && args[i].StartsWith("-z", StringComparison.OrdinalIgnoreCase)) {
                    this.Programmfunktion = ParseProgArgZ(args, i);
                    break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(args[i], "-staup", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunction.StammdatenUpdateAutomatisch;

                } else if (string.Compare(args[i], "-ignken", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.VerfahrensKennungenIgnorieren = true;

                } else if (string.Compare(args[i], "-progress", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.FortschrittsDialogFuerExtraAnzeigen = true;

                } else if (string.Compare(args[i], "-send_alternativ", StringComparison.OrdinalIgnoreCase) == 0) {
                    this.SendePerEmailWennExtraFehlschlaegt = true;

                } else if (IsSetCryptMethod(args[i])) {
                    this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" zum Setzen des Verschlüsselungsverfahrens wird nicht mehr untersützt!", args[i]);
                    break;

                } else if (args[i].StartsWith("-crypt", StringComparison.OrdinalIgnoreCase)) {
                    this.VerschluesselnFuerId = this.ParseProgArgCrypt(args[i]);
                    if (!string.IsNullOrWhiteSpace(this.VerschluesselnFuerId)) {
                        continue;
                    }
                    this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                    break;

                } else if (this.Programmfunktion == ProgramFunction.Ungueltig) {
                    string datei = args[i].Replace("\"", "").Trim();
                    if (!string.IsNullOrWhiteSpace(datei) && Helper.PathValid(datei)) {
                        if (File.Exists(datei)) {
                            this.OleModus = true;
                            this.VerschluesselteDatei = datei;
                            this.Programmfunktion = ProgramFunction.DateiEntschluesseln;
                            break;

                        } else {
                            this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                            this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die verschlüsselte Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", datei);
                            break;
                        }

                    } else {
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
                        break;
                    }

                } else {
                    this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
                    break;
                }
            }
            // SetExitCode keeps any specific exit code already set. Here none is set, so an error
            // always results in 14.
            this.SetExitCode();
            return this.Programmfunktion;
        }

        private bool IsSetCryptMethod(string s) {
            return string.Compare(s, "-pkcs", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-pkcs#7", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-pkcs7", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(s, "-pem", StringComparison.OrdinalIgnoreCase) == 0;
        }

        #region "-work..." Aufruf aus Ikarus oder Dakota
        /// <summary>
        /// "-work..." Programmargumente der Verwaltungssoftware für die Ausführung der Zertifikatsoperationen auswerten
        /// </summary>
        private ProgramFunction ParseProgArgWork(string[] args, int startAt) {
            // The action depends only on the file extension: .agv/.key, a backup for the variant,
            // .p7c or .imp. .crp is rejected explicitly, and any other file is refused.
            if (startAt + 1 < args.Length) {
                string datei = args[startAt + 1].Replace("\"", "").Trim();
                // existiert die Datei?
                if (File.Exists(datei)) {
                    if (IsAgvKeyFile(datei)) {
                        return this.ParseProgArgAgvKey(args, startAt + 1);

                    } else if (this.IsBackupFile(datei)) {
                        this.BackupDatei = datei;
                        return ProgramFunction.SicherungWiederherstellen;

                    } else if (datei.EndsWith(".p7c", StringComparison.OrdinalIgnoreCase)) {
                        this.PrivaterSchluesselDatei = datei;
                        return ProgramFunction.PrivatenSchluesselVerarbeiten;

                    } else if (datei.EndsWith(".imp", StringComparison.OrdinalIgnoreCase)) {
                        this.NeuerSchluesselDatei = datei;
                        return ProgramFunction.ImportNeuerSchluessel;

                    } else if (datei.EndsWith(".crp", StringComparison.OrdinalIgnoreCase)) {
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht mehr mit {1} verarbeitet werden!", datei, Variante.GetName(DakotaVariante));

                    } else {
                        this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", datei, args[startAt]);
                    }

                } else {
                    this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", datei);
                }

            } else {
                this.Fehlermeldung = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }

            return ProgramFunction.UngueltigesArgument;
        }

        /// <summary>
        /// Prüft, ob die gegebene Datei auf ".agv" (dakota::variante) oder ".key" (dakike::variante) endet
        /// </summary>
        /// <param name="file">Zu untersuchende Datei</param>
        /// <returns>True - wenn die Datei .agv (dakota) oder .key (dakike) Datei ist</returns>
        private static bool IsAgvKeyFile(string file) {
            return file.EndsWith(".agv", StringComparison.OrdinalIgnoreCase)
                || file.EndsWith(".key", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unlike IsAgvKeyFile, this check depends on the variant: .dag only with Dakota and .dle
        /// only with Dakike.
        /// </summary>
        private bool IsBackupFile(string file) {
            if (file.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakota) {
                return true;
            }
            if (file.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVariante.Dakike) {
                return true;
            }
            return false;
        }
        #endregion
        #endregion


        #region Programmargumentauswertung der Zertifikatsverwaltung
        /// <summary>
        /// Programmargumente der Zertifikatsverwaltung auswerten
        /// -a, -p = Auswahl des Zertifikats über Eingabeaufforderung
        /// -copy<#> = Erstzertifikatsbeantragung mit Kopie der Einstellungen des Zertifikats # 
        /// -daten: <Datei> = Die Zertifikatsverwaltung wird mit den Daten der Datendatei Datei gestartet
        /// -n:0 = Erstzertifizierung
        /// -n:2 = Erstzertifizierung mit Kopie der Einstellungen eines zu wählenden Zertifikats
        /// -n:20 = Folgezertifizierung
        /// -recert = Mit gefundenem Zertifikat eine Folgezertifizierung anstoßen
        /// -intern = Interner Aufruf
        /// -v = Die öffentlichen Zertifikate in der Vertrauensstellung verwalten
        /// </summary>
        private ProgramFunction ParseProgrammArgumenteDerZertifikatsverwaltung(IEnumerable<string> args) {
			//	Initialisieren
			this.Programmfunktion = ProgramFunction.Ungueltig;
			//	Argumente werden auf die zulässigen Werte überprüft
                foreach (string arg in args) {
                    // -n:<Zahl>
                    if (this.Programmfunktion == ProgramFunction.Ungueltig && arg.StartsWith("-n:", StringComparison.OrdinalIgnoreCase)) {
                        // -n: is honoured only while no action is set. A later -a, -p or -v after
                        // it falls to the final else and fails as an invalid argument.
                        this.DialogModus = true;
                        this.Programmfunktion = ParseProgArgN(arg);

						// -copy
					}else if(arg.StartsWith("-copy",StringComparison.OrdinalIgnoreCase) == true){
                        this.KopiereVonZertifikatsNummer = ParseProgArgCopy(arg);
						if(this.KopiereVonZertifikatsNummer != 0){
							continue;
						}else{
							this.Programmfunktion = ProgramFunction.UngueltigesArgument;
							break;
						}
						
                        // -daten
                    } else if(arg.StartsWith("-daten:",StringComparison.OrdinalIgnoreCase) == true){
						this.AnwenderDatDatei = this.ParseProgArgDaten(arg);

                        if (string.IsNullOrWhiteSpace(this.AnwenderDatDatei)) {
                            this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                            break;

                        } else if (File.Exists(this.AnwenderDatDatei)) {
							// Die Datei ist vorhanden
							continue;
						} else {
							// Die Datei ist nicht vorhanden
							this.Fehlermeldung    = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", this.AnwenderDatDatei);
							this.Programmfunktion = ProgramFunction.UngueltigesArgument;
							break;
						}

                        // Zertifikatsauswahl "-a"
                    } else if (this.Programmfunktion == ProgramFunction.Ungueltig && (string.Compare(arg, "-a", StringComparison.OrdinalIgnoreCase) == 0
                        || string.Compare(arg, "-p", StringComparison.OrdinalIgnoreCase) == 0)) {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.ZertifikatAuswaehlen;
                        // The continue is redundant, because no code follows the if-chain in the
                        // loop body.
                        continue;

                        // Das Zertifkiat in die Vertrauensstellung installieren
                    } else if (this.Programmfunktion == ProgramFunction.Ungueltig && string.Compare(arg, "-v", StringComparison.OrdinalIgnoreCase) == 0) {
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunction.Zertifikatsverwaltung;

                        // Folgezertifikat beantragen Kennzeichenargument -recert
                    } else if (string.Compare(arg, "-recert", StringComparison.OrdinalIgnoreCase) == 0) {
                        this.FolgezertifikatBeantragen = true;
						
						// Internen Aufruf Kennzeichnen
						} else if (string.Compare(arg, "-intern", StringComparison.OrdinalIgnoreCase) == 0) {
						this.InternerAufruf            = true;

                        // unzulässiges Programmargument
                    } else {
                        this.Programmfunktion = ProgramFunction.UngueltigesArgument;
                        this.Fehlermeldung    = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" ist ungültig!", arg);
                        break;
                    }
                }
				// Für den Erstantrag mit Kopie ist die Nummer des zu kopierenden Zertifikats erforderlich
				if(this.Programmfunktion  == ProgramFunction.ZertifikatsAntragVonKopie && this.KopiereVonZertifikatsNummer == 0){
					this.Programmfunktion = ProgramFunction.UngueltigesArgument;
					this.Fehlermeldung    = string.Format(DakotaConstant.FormatProvider, "Das Argument \"{0}\" benötigt die Nummer des Zertifikats, dessen Einstellungen kopiert werden sollen!", "-n:2");
				}
            SetExitCode();
            return this.Programmfunktion;
		}
        #endregion
        #endregion


        #region Programmaktionen erläutern
		//	1.Beenden - das Programm wird immer beendet, ohne Dialog gezeigt zu haben. 
		//		Das entspricht einem Programmaufruf durch den Kommandodialog oder einem Aufruf mit falschen Argumenten
		//	2.Programm - es startet der Dialog über den zertifikatsbezogenen Status des Programms. 
		//		Das könnte der Konfigurationsassistent oder die Ausführung der Operationen mit den gültigen Zertifikaten sein 
		//	3.KonfigurationsTool - der Konfigurationsassistent wird gestartet
		//	4.AnnahmeanstellenEinlesen - Verarbeitung eines erhaltenen Annahmestellenschlüssels (CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden)
		//	5.PrivatenSchluesselVerarbeiten - Verarbeitung eines erhaltenen privaten Schlüssels
		//	6.StammdatenUpdate - Stammdatenupdate
		//	7.ZertifizierungsantwortEinlesen - Zertifizierungsantwort einlesen (CertificateStatus.ZertifizierungsantwortVorhanden)
		//	8.Assistent - der Konfigurationsassistent
		//	9.DateiEntschluesseln - mit der Datei, wie vom OLE-Modul angeliefert, arbeiten
		//	10.Entschluesseln - automatische Entschlüsselung des eigenen Verzeichnisses
		//	11.KurzprotokollAnzeigen - das Kurzprotokoll im interaktiven Modus anzeigen
		//	12.OptionenAnzeigen - nur die Optionen im interaktiven Modus anzeigen
		//	13.RueckmeldungenVerwalten - nur für dakota
		//	14.StandardZertifikatSetzen - in der Zertifikatsverwaltung dieses Zertifikat als neue Standard wählen
		//	15.StatusabfrageKomServerErstellen - nur für dakota - eine Statusabfrage für den Kommunikationsserver bereitstellen
		//	16.Verarbeiten - Verarbeitung im Automatikmodus
		//	17.VersicherungsnummernAnzeigen - nur für dakota - die Versicherungsnummern anzeigen
		//	18.ZertifikatsstatusAbfragen - den Status des aktuellen Zertifikats abfragen
		//	19.ZertifikatAuswaehlen - die Zertifikatsauswahl bzw. die Zertifikatsverwaltung anzeigen
		//	20.Zertifikatsverwaltung - die öffentlichen Zertifikate in der Vertrauensstellung verwalten
		//	21.ZertifikatAntragErster - der Programmaufruf erfordert die Ausführung des Zertifikatsassistenten,
		//	  um ein Erstantrag zu stellen
		//	22.ZertifikatAntragFolge - der Programmaufruf erfordert die Ausführung des Zertifikatsassistenten,
		//	  um den Folgeantrag mit bestehendem Zertifikat zu stellen
        //	23.ZertifikatsAntragVonKopie - der Programmaufruf erfordert die Ausführung des Zertifikatsassistenten,
		//	  um mit den Einstellungen eines bestehenden Zertifikats einen Antrag zu stellen
		#endregion
		public enum ProgramFunction
        {
			/// <summary>
			/// Ungueltig must stay 0, because it is the default that parsers use to mean no action
			/// chosen yet.
			/// </summary>
			Ungueltig = 0,
            UngueltigesArgument,
            Beenden,
			Programm,
            KonfigurationsTool,
            AnnahmestellenEinlesen,
            PrivatenSchluesselVerarbeiten,
            ImportNeuerSchluessel,
            SicherungErstellen,
            SicherungErstellenBeimDeinstallieren,
            SicherungWiederherstellen,
			StammdatenUpdate,
            StammdatenUpdateAutomatisch,
            StammdatenupdateMitDatei,
            VersandartAendern,
            ZertifikatAntragErster,
            ZertifikatsAntragFolge,
            ZertifikatsAntragVonKopie,
            ZertifizierungsantwortEinlesen,
            Assistent,
            DateiEntschluesseln,
            Entschluesseln,
            KurzprotokollAnzeigen,
            OptionenAnzeigen,
            RueckmeldungenVerwalten,
            StandardZertifikatSetzen,
            StatusabfrageKomServerErstellen,
            Verarbeiten,
            VersicherungsnummernAnzeigen,
            ZertifikatsstatusAbfragen,
            ZertifikatAuswaehlen,
            Zertifikatsverwaltung
        }


		
		
		
		#region Aufzählungs-Enumerationen
		/// <summary>
		/// Parametertypen in Bezug ob Assistent oder Durchführungsprogramm gestartet wird
		/// </summary>
		public enum ProgramKind {
			Ungueltig = 0,
			Assistent,
			Dakota,
			Zertifikatsverwaltung
		}


		#endregion


        #region Modifiziere Programmfunktion

        /// <summary>
        /// liefert eine angepaßte Progarg-Instanz anhand der übergebenen Programmfunktion und des zwischenzeitlich
        /// festgestellten Zertifikatsstatus.
        /// Der Beginn des Programmstarts liefert die (kommandozeilen-) Programmfunktion.
        /// Nach der Ermittlung des Zertifikatsstatus kann es sein, daß die Programmfunktion durch gewisse Kombinationen umgesteuert wird.
        /// Diese Methode liefert diese Umsteuerung.
        /// </summary>
        /// <param name="progArgOriginal"></param>
        /// <param name="certificateStatus"></param>
        /// <param name="zertifikate"></param>
        /// <param name="err"></param>
        /// <returns>Neue Progarg falls Programmfunktion geändert wurde. Ansonsten die übergebene Progarg.
        /// </returns>
        public ProgArg ModifiziereProgrammFunktion(ProgArg progArgOriginal,
            Crypt.CertificateStatus certificateStatus, Zertifikate zertifikate , out string err)
        {
            // Returns null with err set when the program kind cannot be handled. Callers must
            // check for null before using the result.
            ProgArg progArgGeaendert = null;
            switch (progArgOriginal.Programmtyp)
            {
                case ProgramKind.Assistent: { progArgGeaendert = ModifiziereProgrammFunktionAssistent(progArgOriginal, certificateStatus, zertifikate, out err); break; }
                case ProgramKind.Dakota: { progArgGeaendert = ModifiziereProgrammFunktionDakota(progArgOriginal, certificateStatus, zertifikate,out err); break; }
                // The certificate-management path does not need the certificate list, so
                // zertifikate is not passed on.
                case ProgramKind.Zertifikatsverwaltung: { progArgGeaendert = ModifiziereProgrammFunktionZertProfile(progArgOriginal, certificateStatus, out err); break; }
                default: { err = string.Format(DakotaConstant.FormatProvider, "Der Programmtyp enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmtyp); return null;}
            }

            return progArgGeaendert;

        }



        /// <summary>
        /// modfiziert die ProgramFunktion für Konfigurationsassistent DakotaAssi
        /// </summary>
        /// <param name="progArgOriginal"></param>
        /// <param name="certificateStatus"></param>
        /// <param name="zertifikate"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static ProgArg ModifiziereProgrammFunktionAssistent(ProgArg progArgOriginal, Crypt.CertificateStatus certificateStatus, Zertifikate zertifikate, out string err)
        {
            err = string.Empty;
            Crypt.CertificateStatus ceritificateStatusNeu;

            switch (progArgOriginal.Programmfunktion)
            {

                case ProgramFunction.AnnahmestellenEinlesen:
                case ProgramFunction.ImportNeuerSchluessel:
                    {
                        switch (certificateStatus)
                        {
                            // Es darf nichts weiter unternommen werden!
                            case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                            case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:
                                { return progArgOriginal; }

                            // Bei diesen Zertifikatszuständen wird die Programmaktion nicht unterstützt.
                            case Crypt.CertificateStatus.ZertifikatFehlt:
                            case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
                            case Crypt.CertificateStatus.CspVorhanden:
                            case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
                                { return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus}; }

                            // Die Zertifizierungsantwort wurde noch nicht eingelesen.
                            case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:
                            { return new ProgArg(progArgOriginal.DakotaVariante) { Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 6,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus }; }

                            // Fehlerfall der Programmierung. Diese Fälle dürfen eigentlich nicht eintreten.
                            default:
                                { err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion); return null;}
                        }

                    }

                
                // Liegt bei einem Zertifikat eine Zertifizierungsantwort vor, ist diese maßgeblich
                case ProgramFunction.PrivatenSchluesselVerarbeiten:
                case ProgramFunction.ZertifizierungsantwortEinlesen:
                    {
                        ceritificateStatusNeu = certificateStatus;
                        // If any certificate has a pending certification response, that status is
                        // used instead of the overall one. Every Antrag is cast to
                        // ZertifikatsDaten, so another type would throw.
                        foreach (Zertifikat zert in zertifikate.ZertifikatsListe) {
                            if (((ZertifikatsDaten)zert.Antrag).CertificateStatus == Crypt.CertificateStatus.ZertifizierungsantwortVorhanden) {
                                ceritificateStatusNeu = ((ZertifikatsDaten)zert.Antrag).CertificateStatus;
                                break;
                            }
                        }
                        switch (ceritificateStatusNeu)
                        {
                            // Es darf nichts weiter unternommen werden!
                            case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                            case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:
                            case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:
                                { return progArgOriginal; }


                            // Bei diesen Zertifikatszuständen wird die Programmaktion nicht unterstützt.
                            case Crypt.CertificateStatus.ZertifikatFehlt:
                            case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
                            case Crypt.CertificateStatus.CspVorhanden:
                            case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
                                { return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus}; }


                            // Fehlerfall der Programmierung.
                            default:
                                { err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion); return null;}
                        }
                            
                    }


                // Sicherungen
                case ProgramFunction.SicherungErstellen:
                case ProgramFunction.SicherungErstellenBeimDeinstallieren:
                    {
                        // Making a backup with no certificates is refused, but the backup made
                        // before uninstall is allowed anyway.
                        if (zertifikate.AnzahlZertifikate == 0 && progArgOriginal.Programmfunktion == ProgramFunction.SicherungErstellen)
                            {
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                                }
                        return progArgOriginal;   
                    }
                // Rücksichern einer Sicherungsdatei
                case ProgramFunction.SicherungWiederherstellen:
                // Ersterfassung eines ZertAntrags stellen.
                case ProgramFunction.ZertifikatAntragErster:
                    { return progArgOriginal; }

                // Stammdatenupdate
                case ProgramFunction.StammdatenUpdate:
                case ProgramFunction.StammdatenUpdateAutomatisch:
                case ProgramFunction.StammdatenupdateMitDatei:
                {
                    switch (certificateStatus)
                        {
                            // Zugelassene Erstellungen von Stammdatenupdates
                            case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                            case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
                                { return progArgOriginal; }

                            default:
                                {
                                    return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig,
                                        ExitCode = (certificateStatus == Crypt.CertificateStatus.ZertifizierungsantwortVorhanden ? 6 : 20),
                                        DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                                }
                        }

                    }

                // Zertifikatsantrag mit Folgezertifikat oder Neuerstellung
                case ProgramFunction.ZertifikatsAntragFolge:
                case ProgramFunction.ZertifikatsAntragVonKopie:
                {
                    switch (certificateStatus)
                    {
                        // Neuer Antrag zugelässig!
                        case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                        case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
                            { return progArgOriginal; }

                        default:
                            {
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                            }

                    }

                }

                    // Versandart der Zertifikatsnachrichten ändern
        			case ProgramFunction.VersandartAendern:
                    {
						switch(certificateStatus){

						// Ohne gültiges Zertifikat ist keine Änderung der Versandart möglich.
						case Crypt.CertificateStatus.ZertifikatFehlt:
						case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
						case Crypt.CertificateStatus.CspVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                                DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
						}
                        }
                        return progArgOriginal;
                    }
					default:{
                        err = string.Format(DakotaConstant.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
						return null;
               }

            }   // Ende Switch
        }


        /// <summary>
        /// Liefert eine modifizierte ProgArg-Instanz für den Dakota
        /// Die Daten der Programmfunktion werden ggf angepasst.
        /// </summary>
        /// <param name="progArgOriginal"></param>
        /// <param name="certificateStatus"></param>
        /// <param name="zertifikate"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static ProgArg ModifiziereProgrammFunktionDakota(ProgArg progArgOriginal, Crypt.CertificateStatus certificateStatus, Zertifikate zertifikate, out string err) {
            err = string.Empty;
			switch(progArgOriginal.Programmfunktion){
				case ProgramFunction.Assistent:{
					switch(certificateStatus){
						// gültiges Zertifikat --> Assistent beenden
						case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig: {
							// If the certificate is already valid, the Assistent is not started
							// and the program ends with exit code 0.
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.Beenden, ExitCode = 0, DialogModus = progArgOriginal.DialogModus,
                                            ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus };
						}
						// Annahmestellenschlüssel noch nicht eingelesen --> Einlesen
						case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.AnnahmestellenEinlesen, ExitCode = 0,
                                            DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus };
						}
						// kein Zertifikat oder Zertifikat nicht gültig --> Erstzertifikat beantragen
						case Crypt.CertificateStatus.ZertifikatFehlt:
						case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
						case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
						case Crypt.CertificateStatus.CspVorhanden: {
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.ZertifikatAntragErster, ExitCode = 0, DialogModus = progArgOriginal.DialogModus,
                                            ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus };
						}
						// Zertifizierungsantwort vorhanden und Antrag erfasst --> Zertifizierungsantwort einlesen
						case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:{
							// Only this case switches the program kind to Assistent. The other
							// replacements keep the ProgramKind.Ungueltig default set by the
							// constructor.
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.ZertifizierungsantwortEinlesen, Programmtyp = ProgArg.ProgramKind.Assistent, ExitCode = 0,
                                         DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus };
						}
                        // Zertifikatsspeicher kann nicht geöffnet werden.
                        case Crypt.CertificateStatus.ZertifikatOeffnenNichtMoeglich:
                        default:
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion);
                            return null;
                        }

                    }

				}
				// Diese liefern nur dann das gewünschte Ergebnis, wenn ein gültiges Zertifikat vorliegt.
				case ProgramFunction.DateiEntschluesseln:
				case ProgramFunction.Entschluesseln:
				case ProgramFunction.Verarbeiten:{
					// Ok, wenn gültiges Zertifikat vorhanden
					if(certificateStatus == Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig){
                        return progArgOriginal;
					// nicht gültig --> Konfigurieren im Dakota
					}else{
						// Unkonfiguriert ends the program with exit code 10 ("certificate valid
						// but not configured") for every status other than valid.
						return ProgArg.Unkonfiguriert(progArgOriginal);
					}
				}
				case ProgramFunction.RueckmeldungenVerwalten:
				case ProgramFunction.StatusabfrageKomServerErstellen:
				case ProgramFunction.VersicherungsnummernAnzeigen:{
                    // Ok, wenn gültiges Zertifikat vorhanden
					if (certificateStatus == Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig){
						return progArgOriginal;
						// nicht gültig --> Konfigurieren im Dakota
					}else{
						return ProgArg.Unkonfiguriert(progArgOriginal);
					}
				}
				case ProgramFunction.KurzprotokollAnzeigen: {
					// Ok, wenn gültiges Zertifikat oder Zertifizierungsantwort vorhanden
					if (certificateStatus == Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig || 							
                        certificateStatus == Crypt.CertificateStatus.ZertifizierungsantwortVorhanden )
                    {
						return progArgOriginal;
					}
					// Rest sollte Neukonfiguration im Dakota anstossen
					return ProgArg.Unkonfiguriert(progArgOriginal);	
                }
				// Die folgenden Argumente sind immer erlaubt
				case ProgramFunction.OptionenAnzeigen:
				case ProgramFunction.ZertifikatsstatusAbfragen:{
					return progArgOriginal;
                }
				// Das folgende Argument initiiert eine Neukonfiguration (Assistenten-Programm)
				// wenn das Zertifikat nicht vorhanden oder nicht gültig ist. 
				case ProgramFunction.Programm:{
					switch(certificateStatus){
						// alles okay --> unverändert zurückliefern
						case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig: { return progArgOriginal; }
						// Vorbereitungsmodus --> Antrag mit Kopie der Einstellungen im Assistenten
						case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:{
							// Preparation mode always forces the dialog. Exit code 10 is returned
							// when the original call did not run in dialog mode, so an automated
							// caller learns that configuration is needed.
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmtyp = ProgArg.ProgramKind.Assistent, Programmfunktion = ProgramFunction.ZertifikatsAntragVonKopie, DialogModus=true, ExecuteModus = false, OleModus = false, ExitCode = ((progArgOriginal.DialogModus) ? 0 : 10) };
						}
						// Das Einlesen des neuen Annahmestellenschlüssels ist noch nicht erfolgt.
						case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.AnnahmestellenEinlesen,DialogModus = progArgOriginal.DialogModus,
                                        ExecuteModus = progArgOriginal.ExecuteModus,OleModus = progArgOriginal.OleModus,ExitCode = ((progArgOriginal.DialogModus) ? 0 : 10)};
						}
						case Crypt.CertificateStatus.ZertifikatFehlt:
						case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
						case Crypt.CertificateStatus.CspVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.ZertifikatAntragErster, DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus, 
								ExitCode = ((progArgOriginal.DialogModus) ? 0 : 10)};
						}
						case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.ZertifizierungsantwortEinlesen, DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus, 
								ExitCode = ((progArgOriginal.DialogModus) ? 0 : 10)};
						}
                        // Zertifikatsspeicher kann nicht geöffnet werden.
                        case Crypt.CertificateStatus.ZertifikatOeffnenNichtMoeglich:
                        default:
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion);
                            return null;
                        }
                    }
				}
                // Sicherung ohne vorhandene Zertifikate wird nicht unterstützt
                case ProgramFunction.SicherungErstellen:
                case ProgramFunction.SicherungErstellenBeimDeinstallieren: {
                    if (zertifikate.AnzahlZertifikate == 0 && progArgOriginal.Programmfunktion == ProgramFunction.SicherungErstellen) {
                        return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 20,
                            DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                     }
                     return progArgOriginal;
                }
                case ProgramFunction.StandardZertifikatSetzen:
                case ProgramFunction.ZertifikatAuswaehlen:
                {
					switch(certificateStatus){
						// Standardzertifikatswechsel zulässig
						case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
						case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:{
							return progArgOriginal;
						}
						// Konfiguration wird vorausgesetzt.
						case Crypt.CertificateStatus.ZertifikatFehlt:
						case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
						case Crypt.CertificateStatus.CspVorhanden:
						case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:{
							return new ProgArg(progArgOriginal.DakotaVariante){ Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 10, DialogModus = progArgOriginal.DialogModus, 
                                ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
						}
						// Bei diesen Programmaktionen wird die Zertifikatskonfiguration (Bestätigung des Zertifizierungsdienstes) vorausgesetzt.
						case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:
						{
							return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 10, DialogModus = progArgOriginal.DialogModus,
                                ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
						}
                        // Zertifikatsspeicher kann nicht geöffnet werden.
                        case Crypt.CertificateStatus.ZertifikatOeffnenNichtMoeglich:
                        default:{
                            err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion);
                            return null;
                        }
                    }
				}
                // nur im fehlerfreien Zustand zulässig
			    case ProgramFunction.StammdatenUpdateAutomatisch:{
					switch(certificateStatus){
						// gültiges Zertifikat und Vorbereitungsmodus ist zulässig
						case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
						case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:{
							return progArgOriginal;
                        }
                    }
                            // Every status other than valid or preparation mode ends up here. A
                            // pending certification response gives 6; all others give 20.
                            return new ProgArg(progArgOriginal.DakotaVariante) {Programmfunktion=ProgramFunction.Ungueltig,
                                ExitCode= (certificateStatus == Crypt.CertificateStatus.ZertifizierungsantwortVorhanden ? 6 : 20),
                                DialogModus  = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus =  progArgOriginal.OleModus};
			    }
                
                default:
					err = string.Format(DakotaConstant.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
					return null;
			}

		}

        /// <summary>
        /// liefert PG für den unkonfigurierten Zustand
        /// </summary>
        /// <param name="progArgOriginal"></param>
        /// <returns></returns>
        private static ProgArg Unkonfiguriert(ProgArg progArgOriginal)
        {

            // The constructor resets everything else, so paths, IDs and flags of the original are
            // not carried over into the new instance.
            return new ProgArg(progArgOriginal.DakotaVariante)
            {  Programmfunktion = ProgramFunction.Beenden, ExitCode = 10, DialogModus = progArgOriginal.DialogModus,
                ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus
            };
        }

        /// <summary>
        /// modifiziert die Programmfunktion für die Zertifikatsverwaltung
        /// </summary>
        /// <param name="progArgOriginal"></param>
        /// <param name="certificateStatus"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private static ProgArg ModifiziereProgrammFunktionZertProfile(ProgArg progArgOriginal, Crypt.CertificateStatus certificateStatus, out string err)
        {
            err = string.Empty;
            switch (progArgOriginal.Programmfunktion)
            {


                // Standardwechsel, Zertifikatsauswahl und Zertifikatsverwaltung.
                case ProgramFunction.StandardZertifikatSetzen:
                case ProgramFunction.ZertifikatAuswaehlen:
                case ProgramFunction.Zertifikatsverwaltung:
                    {

                        switch (certificateStatus)
                        {
                            // Zertifikat vorhanden, unabhängig ob im Vorbereitungsmodus oder nicht.
                            case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                            case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus:
                                {
                                   return progArgOriginal;
                                }


                            // Konfiguration wird vorausgesetzt.
                            case Crypt.CertificateStatus.ZertifikatFehlt:
                            case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
                            case Crypt.CertificateStatus.CspVorhanden:
                            case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:
                            {
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 10,
                                 DialogModus = progArgOriginal.DialogModus,  ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                            }

                            // Zertifizierungsantwort noch nicht eingelesen
                            case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:
                            {
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 10,
                                 DialogModus = progArgOriginal.DialogModus,  ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                            }

                            default:
                                {err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion); return null;}
                        }
                    }

                // Zertifikatserstellungsoperationen
                case ProgramFunction.ZertifikatAntragErster:
                    {
                        return progArgOriginal;
                    }


                case ProgramFunction.ZertifikatsAntragFolge:
                case ProgramFunction.ZertifikatsAntragVonKopie:
                    {
                        switch (certificateStatus)
                        {
                            // gültige Verschlüsselung liegt vor. Neuer Antrag könnte abgeschlossen werden
                            case Crypt.CertificateStatus.ZertifikatVorhandenUndGueltig:
                            { 
                                return progArgOriginal; 
                            }

                            case Crypt.CertificateStatus.ZertifikatFehlt:
                            case Crypt.CertificateStatus.ZertifikatVorhandenNichtGueltig:
                            case Crypt.CertificateStatus.ZertifizierungsantwortVorhanden:
                            case Crypt.CertificateStatus.ZertifikatVorhandenVorbereitungsmodus: 
                            { 
                                // In these states a follow-up or copy application falls back to a
                                // first application, always in dialog mode. ExitCode remains at
                                // the constructor's 0.
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.ZertifikatAntragErster, DialogModus = true,
                                    ExecuteModus = false, OleModus = false}; 
                            }

                            case Crypt.CertificateStatus.CspVorhanden:
                            case Crypt.CertificateStatus.NeuerAnnahmestellenSchluesselVorhanden:
                            {
                                // Exit code 10 with Ungueltig, keeping the original mode flags.
                                return new ProgArg(progArgOriginal.DakotaVariante){Programmfunktion = ProgramFunction.Ungueltig, ExitCode = 10,
                                    DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                            }

                            default:
                            {
                                err = string.Format(DakotaConstant.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", certificateStatus, progArgOriginal.Programmfunktion);
                                return null;
                            }
                        }   // Ende switch cert
                        
                    }   // Ende case der Folge/Kopie-Antrag

                default:
                    err = string.Format(DakotaConstant.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
                    return null;
            }        
        }
#endregion
    }
}
