/*
 * Turns a command-line argument array into one chosen ProgramFunctionEnum value, stored on a
 * ProgArg instance together with mode flags, file paths and numbers, and then checks that choice
 * against the status of the main certificate. ParseProgrammArgumente resets the instance and
 * records the variant and program type. ErmittleProgrammFunktion then hands the arguments to one
 * of three loop parsers, one per program type, and these call small helpers for switches that read
 * a following argument or an embedded value. All parsers write into the same properties, so
 * Fehlermeldung holds the last message written, and SetExitCode fills ExitCode only when nothing
 * set it first. The caller then passes the parsed instance to ModifiziereProgrammFunktion, which
 * picks a status table by program type and returns the same instance, a new reduced ProgArg, or
 * null with an error text.
 */
namespace SOLRATIA.dakota
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds the result of one parse. ParseProgrammArgumente calls Initialisierung first, so each
    /// call overwrites every property. Instances built with object initializers in the Modifiziere
    /// methods keep the Initialisierung defaults for everything they do not list, such as empty
    /// paths, zero numbers and Programmtyp Ungueltig.
    /// </summary>
    public class ProgArg
    {
        #region Enumerationsdefinitionen

        /// <summary>
        /// Values are compared and switched on by name only. When a value is put into an error text
        /// with String.Format it appears as its member name, so renaming a member changes those
        /// messages.
        /// </summary>
        public enum ProgramFunctionEnum
        {
            /// <summary>
            /// Die Programmfunktion wurde nicht ermittelt.
            /// </summary>
            Ungueltig,

            /// <summary>
            /// Die Programmfunktion  entspricht keinem gültigen Argument.
            /// </summary>
            UngueltigesArgument,

            /// <summary>
            /// Die Ausführung soll beendet werden.
            /// </summary>
            Beenden,

            /// <summary>
            /// Die Ausführung aller Funktionen 
            /// </summary>
            Programm,

            KonfigurationsTool,

            /// <summary>
            /// Die in der Datei angegebenen Empfangseinrichtungen werden eingelesen.
            /// </summary>
            AnnahmestellenEinlesen,

            /// <summary>
            /// Der in der Zertifizierungsantwort enthaltene private Schlüssels 
            /// wird entschlüsselt und verschlüsselt gespeichert.
            /// </summary>
            PrivatenSchluesselVerarbeiten,
            /// <summary>
            /// Produced by -backup, -backupa, -save, -backupx and an accepted -backupu in the
            /// assistant parser, and by -save in the main parser. The Modifiziere methods replace
            /// it with Ungueltig and exit code 20 when no certificate exists.
            /// </summary>
            SicherungErstellen,

            /// <summary>
            ///  Der Backup wird beim Deinstallieren erstellt.
            /// </summary>
            SicherungErstellenBeimDeinstallieren,

            /// <summary>
            /// Die Wiederherstellung wird aus einer Sicherungsdatei ausgeführt.
            /// </summary>
            SicherungWiederherstellen,

            /// <summary>
            /// Es wurde ein Update der Stammdaten des Zertifikats angefordert.
            /// </summary>
            StammdatenUpdate,

            /// <summary>
            /// Es wird ein automatischer Stammdatenupdate direct gestartet. Ohne Dialog auszugeben
            /// </summary>
            StammdatenUpdateAutomatisch,

            ///<summary>
            /// Es wird ein Stammdatenupdate mit Hilfe einer Datei gestartet 
            /// </summary>
            StammdatenupdateMitDatei,

            /// <summary>
            /// Die Versandart soll geändert werden.
            /// </summary>
            VersandartAendern,

            /// <summary>
            /// Es wird ein Erstzertifikat beantragt.
            /// </summary>
            ZertifikatAntragErster,

            /// <summary>
            /// Es wird ein Folgezertifikat beantragt.
            /// </summary>
            ZertifikatsAntragFolge,

            /// <summary>
            /// Es wird ein Zertifikat mit den kopierten Einstellungen eines vorhandenen Zertifikats beantragt.
            /// </summary>
            ZertifikatsAntragVonKopie,

            /// <summary>
            /// Die Zertifizierungsantwort wird eingelesen.
            /// </summary>
            ZertifizierungsantwortEinlesen,
            /// <summary>
            /// Produced only by -a in the main parser. ModifiziereProgrammFunktionDakota never
            /// returns it unchanged; it turns it into Beenden, AnnahmestellenEinlesen,
            /// ZertifikatAntragErster or ZertifizierungsantwortEinlesen, depending on the
            /// certificate status.
            /// </summary>
            Assistent,

            /// <summary>
            /// Eine verschlüsselte Datei wird entschlüsselt.
            /// </summary>
            DateiEntschluesseln,

            /// <summary>
            /// Set by -e together with ExecuteModus. The main-type status table keeps it only when
            /// the status is ZertifikatVorhanden.
            /// </summary>
            Entschluesseln,
            /// <summary>
            /// Set by -k with DialogModus. Unlike the decryption functions, it is also kept while a
            /// certificate request has been sent.
            /// </summary>
            KurzprotokollAnzeigen,
            /// <summary>
            /// Set by -o and passed through the main-type status table for every status.
            /// </summary>
            OptionenAnzeigen,
            /// <summary>
            /// Set by -ru. It is accepted only in the CommsvcOnline variant.
            /// </summary>
            RueckmeldungenVerwalten,
            /// <summary>
            /// Set when -z is followed by a prefixed identifier that passes the digit check. The
            /// identifier without its prefix is stored in IdStandardZertifikat.
            /// </summary>
            StandardZertifikatSetzen,
            /// <summary>
            /// Set by -es. It is accepted only in the CommsvcOnline variant.
            /// </summary>
            StatusabfrageKomServerErstellen,

            /// <summary>
            /// Set by -x together with ExecuteModus. It needs ZertifikatVorhanden in the status
            /// table.
            /// </summary>
            Verarbeiten,
            /// <summary>
            /// Set by -rv. It is accepted only in the CommsvcOnline variant.
            /// </summary>
            VersicherungsnummernAnzeigen,
            /// <summary>
            /// Set by -s with ExecuteModus and passed through the status table unchanged.
            /// </summary>
            ZertifikatsstatusAbfragen,
            /// <summary>
            /// Set by -z without a following argument in the main parser, or by -a or -p in the
            /// certificate-management parser. Both paths set DialogModus.
            /// </summary>
            ZertifikatAuswaehlen,
            /// <summary>
            /// Set only by -v in the certificate-management parser.
            /// </summary>
            Zertifikatsverwaltung
        }

        /// <summary>
        /// Chooses both the parser used by ErmittleProgrammFunktion and the status table used by
        /// ModifiziereProgrammFunktion.
        /// </summary>
        public enum ProgramTypEnum
        {
            /// <summary>
            /// With no arguments this value is handled like Dakota and yields Programm. With
            /// arguments nothing is parsed, and the result stays Ungueltig.
            /// </summary>
            Ungueltig,
            Assistent,
            Dakota,
            Zertifikatsverwaltung
        }

        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Initialisierung must run before the variant and type are stored, because it resets both
        /// to their invalid defaults. Programmtyp must be set before ErmittleProgrammFunktion,
        /// which switches on it. The result is also kept in Programmfunktion, which the parsers
        /// read and may overwrite while they run.
        /// </summary>
        public ProgramFunctionEnum ParseProgrammArgumente(Variante.DakotaVarianteEnum dakotaVariante, ProgramTypEnum programTyp, String[] args)
        {
            this.Initialisierung();
            this.DakotaVariante = dakotaVariante;
            this.Programmtyp = programTyp;
            this.Programmfunktion = this.ErmittleProgrammFunktion(args);

            // A failed parse in the main program type with no mode flag gets DialogModus here, so
            // the caller receives a mode even for an error. For example, the single argument
            // -crypt12345678 in the CommsvcOnline variant sets no function: the result stays
            // Ungueltig with ExitCode 14 and gets DialogModus true at this point.
            if (this.Programmfunktion == ProgramFunctionEnum.Ungueltig || this.Programmfunktion == ProgramFunctionEnum.UngueltigesArgument)
            {
                if (programTyp == ProgramTypEnum.Dakota && !this.DialogModus && !this.ExecuteModus && !this.OleModus)
                {
                    DialogModus = true;
                }
            }
            else
            {
                // A successful parse must have set at least one of the three mode flags. In the
                // shown parsers, each branch that picks a function also sets one. If none is set,
                // the result is turned into Ungueltig with a generic message.
                if (!this.DialogModus && !this.ExecuteModus && !this.OleModus)
                {
                    this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Programm wurde mit ungültigen oder nicht vollständigen Parametern gestartet!");
                    this.Programmfunktion = ProgramFunctionEnum.Ungueltig;
                }
            }
            return this.Programmfunktion;
        }

        /// <summary>
        /// Walks the arguments once, left to right. Function switches are tested only while
        /// Programmfunktion is still Ungueltig, so the first one wins; a later function switch or
        /// an unknown argument after it is passed over without an error. Modifier switches -daten:,
        /// -zert, -copy, -recert and -intern are accepted anywhere. Most function switches,
        /// including every one that reads the next argument, break out of the loop, so nothing
        /// after them is read.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgAssistent(String[] args)
        {
            Programmfunktion = ProgramFunctionEnum.Ungueltig;
            for (int i = 0; i < args.Length; ++i)
            {
                // An invalid -start: value sets UngueltigesArgument but does not break. Because
                // Programmfunktion is no longer Ungueltig, every later function switch and unknown
                // argument is then passed over. The message from
                // ParseProgrammArgumenteDesAssistenten stays in Fehlermeldung unless a later
                // modifier such as a bad -zert writes a new one.
                if (Programmfunktion == ProgramFunctionEnum.Ungueltig && args[i].StartsWith("-start:", StringComparison.OrdinalIgnoreCase))
                {
                    DialogModus = true;
                    this.Programmfunktion = ParseProgrammArgumenteDesAssistenten(args[i]);
                }
                else if (args[i].StartsWith("-daten:", StringComparison.OrdinalIgnoreCase))
                {
                    // ParseProgArgDaten already checks the suffix and that the file exists. It
                    // returns an empty string on any failure and writes its own message, so an
                    // empty result alone ends the loop as UngueltigesArgument.
                    this.AnwenderDatDatei = this.ParseProgArgDaten(args[i]);
                    if (String.IsNullOrEmpty(this.AnwenderDatDatei))
                    {
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                    if (!System.IO.File.Exists(AnwenderDatDatei))
                    {
                        Fehlermeldung = String.Format(StringHelper.FormatProvider,
                                              "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!",
                                              AnwenderDatDatei);
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                }
                else if (args[i].StartsWith("-zert", StringComparison.OrdinalIgnoreCase))
                {
                    // -zert is matched as a prefix and its number is read from the same argument,
                    // so -zert12 gives ZertifikatsNummer 12. A missing, non-numeric, zero or
                    // negative number returns 0 and ends the loop.
                    this.ZertifikatsNummer = this.ParseProgArgZert(args[i]);
                    if (this.ZertifikatsNummer == 0)
                    {
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                }
                else if (args[i].StartsWith("-copy", StringComparison.OrdinalIgnoreCase))
                {
                    // -copy follows the same rule: -copy3 sets KopiereVonZertifikatsNummer to 3,
                    // while a bare -copy or -copy0 ends the loop as UngueltigesArgument.
                    this.KopiereVonZertifikatsNummer = this.ParseProgArgCopy(args[i]);
                    if (this.KopiereVonZertifikatsNummer == 0)
                    {
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                }
                else if (String.Compare(args[i], "-recert", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.FolgezertifikatBeantragen = true;
                }
                else if (String.Compare(args[i], "-intern", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.InternerAufruf = true;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && 
                    (String.Compare(args[i], "-backup", StringComparison.OrdinalIgnoreCase) == 0 ||
                     String.Compare(args[i], "-backupa", StringComparison.OrdinalIgnoreCase) == 0 ||
                     String.Compare(args[i], "-save", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // -backup, -backupa and -save do not break, so modifiers after them are still
                    // read. An unknown argument after them is passed over, because a function is
                    // already set.
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.SicherungErstellen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-backupd", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // ParseProgArgBackupD never fails. A following argument that PathValid accepts
                    // becomes BackupErgebnisDatei; anything else leaves that property empty.
                    DialogModus = true;
                    this.Programmfunktion = this.ParseProgArgBackupD(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-backupu", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // -backupu and -backupx both set ExecuteModus. -backupu takes an optional
                    // target directory as the next argument and fails only when one is given and
                    // PathValid rejects it.
                    ExecuteModus= true;
                    this.Programmfunktion = this.ParseProgArgBackupU(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-backupx", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.SicherungErstellen;
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-restore", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // -restore opens the dialog without a file. The two switches below read the
                    // backup file from the following argument instead.
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.SicherungWiederherstellen;
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-restoreu", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    // A missing backup file here sets ExitCode 20 before returning. SetExitCode at
                    // the end keeps that value, because it only fills an ExitCode that is still 0.
                    this.Programmfunktion = this.ParseProgArgRestoreU(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-restoree", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    // -restoree reads the backup file and an optional restore directory from the
                    // next two arguments.
                    this.Programmfunktion = this.ParseProgArgRestoreE(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-work", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OleModus = true;
                    // The file after -work decides the function by its extension. For example, a
                    // .p7c file gives PrivatenSchluesselVerarbeiten, and a .agv or .key file gives
                    // AnnahmestellenEinlesen.
                    this.Programmfunktion = this.ParseProgArgWork(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-sdu", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OleModus = true;
                    // -sdu needs an existing .dua or .due file that fits the variant and yields
                    // StammdatenupdateMitDatei.
                    this.Programmfunktion = this.ParseProgArgSdu(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-u", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OleModus = true;
                    // -u accepts only .agv or .key files. ParseProgArgAgvKey then checks the
                    // extension against the variant.
                    this.Programmfunktion = this.ParseProgArgU(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-stamm_update_auto", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    // Unlike the other ExecuteModus switches this one does not break, so the
                    // arguments after it are still scanned.
                    this.Programmfunktion = ProgramFunctionEnum.StammdatenUpdateAutomatisch;
                }
                else if(Programmfunktion == ProgramFunctionEnum.Ungueltig)
                {
                    // Only an unknown argument seen before any function is chosen is reported. The
                    // same argument after a function switch falls through every branch and is
                    // ignored.
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
                    break;
                }
            }
            // Runs on every exit from the loop, breaks included. A failed result gets ExitCode 14
            // unless a helper already set a non-zero code.
            SetExitCode();
            return this.Programmfunktion;
        }

        /// <summary>
        /// Maps the number after -start: to a function: 0 ZertifikatAntragErster, 1
        /// VersandartAendern, 2 ZertifikatsAntragVonKopie, 3 ZertifizierungsantwortEinlesen, 4
        /// AnnahmestellenEinlesen, 10 StammdatenUpdate, 20 ZertifikatsAntragFolge. Every other path
        /// writes a message and ends at UngueltigesArgument.
        /// </summary>
        private ProgramFunctionEnum ParseProgrammArgumenteDesAssistenten(String s)
        {
            if (s.StartsWith("-start:", StringComparison.OrdinalIgnoreCase))
            {
                if (s.Length > "-start:".Length)
                {
                    // The text after the prefix is trimmed before Int32.TryParse, so "-start: 3"
                    // passed as one argument gives 3. -start:5 parses but has no case and lands in
                    // the default message, while -start:x fails to parse and gets the same text.
                    String substr = s.Substring("-start:".Length).Trim();
                    int value;
                    if (Int32.TryParse(substr, out value))
                    {
                        switch (value)
                        {
                            case 0: return ProgramFunctionEnum.ZertifikatAntragErster;
                            case 1: return ProgramFunctionEnum.VersandartAendern;
                            case 2: return ProgramFunctionEnum.ZertifikatsAntragVonKopie;
                            case 3: return ProgramFunctionEnum.ZertifizierungsantwortEinlesen;
                            case 4: return ProgramFunctionEnum.AnnahmestellenEinlesen;
                            case 10: return ProgramFunctionEnum.StammdatenUpdate;
                            case 20: return ProgramFunctionEnum.ZertifikatsAntragFolge;
                            default:
                                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", substr, s);
                                break;
                        }
                    }
                    else
                    {
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", substr, s);
                    }
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", s);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-start:");
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        private ProgramFunctionEnum ParseProgArgWork(String[] args, int startAt)
        {
            // The file name is the next array element with all double quotes removed and then
            // trimmed. Without a next element, the switch is reported as needing more arguments.
            if (startAt + 1 < args.Length)
            {
                String file = args[startAt + 1].Replace("\"", "").Trim();
                // Existence is checked before the extension, so a missing file of any type gets
                // the not-found message, a .crp file included.
                if (System.IO.File.Exists(file))
                {
                    if (file.EndsWith(".agv", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".key", StringComparison.OrdinalIgnoreCase))
                    {
                        // ParseProgArgAgvKey reads the same element again and also checks the
                        // variant: .agv needs CommsvcOnline and .key needs CommsvcLokal.
                        return this.ParseProgArgAgvKey(args, startAt + 1);
                    }
                    else if (file.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        // Backup files must match the variant: .dag with CommsvcOnline and .dle
                        // with CommsvcLokal. A .dag file under CommsvcLokal skips both branches
                        // and reaches the generic not-allowed message below.
                        BackupDatei = file;
                        return ProgramFunctionEnum.SicherungWiederherstellen;
                    }
                    else if (file.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
                    {
                        BackupDatei = file;
                        return ProgramFunctionEnum.SicherungWiederherstellen;
                    }
                    else if (file.EndsWith(".p7c", StringComparison.OrdinalIgnoreCase))
                    {
                        // A .p7c file is accepted in every variant and stored in
                        // PrivaterSchluesselDatei.
                        PrivaterSchluesselDatei = file;
                        return ProgramFunctionEnum.PrivatenSchluesselVerarbeiten;
                    }
                    else if (file.EndsWith(".crp", StringComparison.OrdinalIgnoreCase))
                    {
                        // An existing .crp file is recognised but always refused, with the variant
                        // name in the message.
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht mehr mit {1} verarbeitet werden!", file, Variante.GetName(DakotaVariante));
                        return ProgramFunctionEnum.UngueltigesArgument;
                    }
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", file, args[startAt]);
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", file);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Parser for the main program type. As in the assistant parser, function switches count
        /// only while Programmfunktion is Ungueltig. Here, however, an argument that matches
        /// nothing after a function is set reaches the last else and fails, so -k -o is rejected on
        /// -o. The modifiers -ignken, -progress, -send_alternativ and -crypt are accepted before or
        /// after the function switch.
        /// </summary>
        private ProgramFunctionEnum ParseProgrammArgumenteVonDakota(String[] args)
        {
            this.Programmfunktion = ProgramFunctionEnum.Ungueltig;

            for (int i = 0; i < args.Length; ++i)
            {
                if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-a", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // -a does not break. The real function behind Assistent is chosen later by
                    // ModifiziereProgrammFunktionDakota from the certificate status.
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.Assistent;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-backupd", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DialogModus = true;
                    this.Programmfunktion = this.ParseProgArgBackupD(args, i);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-e", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.ExecuteModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.Entschluesseln;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-es", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // -es, -ru and -rv are valid only in the CommsvcOnline variant. In any other
                    // variant they still set DialogModus, record a message naming the variant and
                    // stop the loop.
                    if (DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.StatusabfrageKomServerErstellen;
                    }
                    else
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-k", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.KurzprotokollAnzeigen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-o", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.OptionenAnzeigen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig &&
                    (String.Compare(args[i], "-p", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(args[i], "-v", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    DialogModus = true;
                    // -p and -v are recognised only so they can be rejected with their own
                    // message.
                    this.Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" wird nicht mehr untersützt!", args[i]);
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-ru", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.RueckmeldungenVerwalten;
                    }
                    else
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-rv", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.VersicherungsnummernAnzeigen;
                    }
                    else
                    {
                        DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist in {1} ungültig!", args[i], Variante.GetName(DakotaVariante));
                        break;
                    }
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-s", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.ZertifikatsstatusAbfragen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-save", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.SicherungErstellen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && String.Compare(args[i], "-x", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ExecuteModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.Verarbeiten;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && args[i].StartsWith("-z", StringComparison.OrdinalIgnoreCase))
                {
                    // -z is matched as a prefix and always ends the loop, whether or not
                    // ParseProgArgZ used the next argument, so nothing after -z is read.
                    this.Programmfunktion = this.ParseProgArgZ(args, i);
                    break;
                }
                else if (String.Compare(args[i], "-ignken", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    VerfahrensKennungenIgnorieren = true;
                }
                else if (String.Compare(args[i], "-progress", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    FortschrittsDialogFuerExtraAnzeigen = true;
                }
                else if (String.Compare(args[i], "-send_alternativ", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SendePerEmailWennExtraFehlschlaegt = true;
                }
                else if (String.Compare(args[i], "-pkcs", StringComparison.OrdinalIgnoreCase) == 0 ||
                         String.Compare(args[i], "-pkcs#7", StringComparison.OrdinalIgnoreCase) == 0 ||
                         String.Compare(args[i], "-pkcs7", StringComparison.OrdinalIgnoreCase) == 0 ||
                         String.Compare(args[i], "-pem", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The four encryption-method switches are rejected whether or not a function
                    // is already set.
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" zum Setzen des Verschlüsselungsverfahrens wird nicht mehr untersützt!", args[i]);
                    break;
                }
                else if (args[i].StartsWith("-crypt", StringComparison.OrdinalIgnoreCase))
                {
                    // The recipient identifier follows -crypt in the same argument, for example
                    // -crypt12345678 in CommsvcOnline (8 digits) or a 9-digit value otherwise. An
                    // empty result means ParseProgArgCrypt rejected it and has already written the
                    // message.
                    VerschluesselnFuerId = this.ParseProgArgCrypt(args[i]);
                    if (!string.IsNullOrEmpty(VerschluesselnFuerId))
                    {
                        continue;
                    }
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    break;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig)
                {
                    // Any other argument seen before a function is treated as the path of an
                    // encrypted file: quotes are removed and the text is trimmed. An existing file
                    // that PathValid accepts selects DateiEntschluesseln with OleModus and stops
                    // the loop. A valid but missing path, or text that PathValid rejects, ends the
                    // loop as UngueltigesArgument.
                    string fileName = args[i].Replace("\"", "").Trim();
                    if (!string.IsNullOrEmpty(fileName) && SOLRATIA.dakota.Helper.PathValid(fileName))
                    {
                        if (System.IO.File.Exists(fileName))
                        {
                            OleModus = true;
                            VerschluesselteDatei = fileName;
                            this.Programmfunktion = ProgramFunctionEnum.DateiEntschluesseln;
                        }
                        else
                        {
                            Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                            Fehlermeldung = String.Format(StringHelper.FormatProvider,
                                                  "Die verschlüsselte Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!",
                                                  fileName);

                        }
                        break;
                    }
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
                    break;
                }
                else
                {
                    // Reached by an unknown argument after a function has been chosen, such as a
                    // second function switch or a file path.
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist ungültig!", args[i]);
                    break;
                }
            }

            // As in the assistant parser, a failed result gets ExitCode 14 only when nothing set a
            // code before.
            SetExitCode();
            return this.Programmfunktion;
        }

        /// <summary>
        /// Die Programmfunktion wird anhand des Status des Hauptzertifikats modifiziert.
        /// </summary>
        /// <param name="progArgOriginal">ermittelte Programmfunktion</param>
        /// <param name="zertifikatsStatus">Status des Hauptzertifikats</param>
        /// <returns>Programmfunktion, die gestartet wird; null bei ungültiger Programmfunktion</returns>
        public ProgArg ModifiziereProgrammFunktion(ProgArg progArgOriginal, Crypt.ZertifikatsStatusEnum zertifikatsStatus, Zertifikate zertifikate, out string err)
        {
            // Dispatches on the Programmtyp of the passed instance, not on this one, and reads
            // only its arguments. The result is progArgOriginal itself, a new ProgArg carrying
            // only the function, the exit code and the three mode flags, or null. err is empty
            // whenever an instance is returned and holds a message whenever the result is null.
            switch (progArgOriginal.Programmtyp)
            {
                case ProgramTypEnum.Assistent:
                    return ModifiziereProgrammFunktionAssistent(progArgOriginal, zertifikatsStatus, zertifikate, out err);

                case ProgramTypEnum.Dakota:
                    return ModifiziereProgrammFunktionDakota(progArgOriginal, zertifikatsStatus, zertifikate, out err);

                case ProgramTypEnum.Zertifikatsverwaltung:
                    // The certificate-management table does not use the certificate list, so
                    // zertifikate is not passed on.
                    return ModifiziereProgrammFunktionZertProfile(progArgOriginal, zertifikatsStatus, out err);

                case ProgramTypEnum.Ungueltig:
                default:
                    err = String.Format(StringHelper.FormatProvider, "Der Programmtyp enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmtyp);
                    break;
            }
            return null;
        }

        #endregion

        #region Interne statische Methoden

        /// <summary>
        /// Die Programmfunktion des Assistenten wird anhand des Status des Hauptzertifikats modifiziert.
        /// </summary>
        /// <param name="progArgOriginal">ermittelte Programmfunktion</param>
        /// <param name="zertifikatsStatus">Status des Hauptzertifikats</param>
        /// <returns>Programmfunktion, die gestartet wird; null bei ungültiger Programmfunktion</returns>
        private static ProgArg ModifiziereProgrammFunktionAssistent(ProgArg progArgOriginal, Crypt.ZertifikatsStatusEnum zertifikatsStatus, Zertifikate zertifikate, out string err)
        {
            // err starts empty, so every return of an instance leaves it empty. Only the branches
            // that return null write a message.
            err = String.Empty;
            switch (progArgOriginal.Programmfunktion)
            {
                // AnnahmestellenEinlesen needs ZertifikatPruefen or ZertifikatVorhanden. Missing,
                // blocked, invalid or expired certificates give Ungueltig with exit code 20, a
                // sent request gives exit code 6, and FehlerCryptoKarte or an unlisted status
                // gives null.
                case ProgramFunctionEnum.AnnahmestellenEinlesen:
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                            return progArgOriginal;

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            // Replacement instances copy only the three mode flags from the
                            // original. Paths, numbers and Programmtyp come from the constructor
                            // defaults.
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 6,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.FehlerCryptoKarte:
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;

                case ProgramFunctionEnum.PrivatenSchluesselVerarbeiten:
                case ProgramFunctionEnum.ZertifizierungsantwortEinlesen:
                    // Im Assistent muss ggf. nach einem Zertifizierungsantwort gesucht werden.
                    // Ist kein Zertifikatsantrag im Status 4 vorhanden ist, die Schleife damit unverändert endet,
                    // wird die ursprüngliche Programmfunktion ermittelt und zurückgegeben.
                    foreach (var item in zertifikate.ZertifikatsListe)
                    {
                        if (item.ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet)
                        {
                            // One entry in ZertifikatsListe with a sent request replaces any
                            // incoming status, even ZertifikatFehlt or ZertifikatAbgelaufen. For
                            // example, status ZertifikatFehlt plus one such entry returns the
                            // original instance unchanged through the switch below.
                            zertifikatsStatus = item.ZertifizierungsAntrag.ZertifikatsStatus;
                            break;
                        }
                    }

                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                            return progArgOriginal;

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.FehlerCryptoKarte:
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;
                
                case ProgramFunctionEnum.SicherungErstellen:
                case ProgramFunctionEnum.SicherungErstellenBeimDeinstallieren:
                {
                    // Only SicherungErstellen needs at least one certificate.
                    // SicherungErstellenBeimDeinstallieren passes even when AnzahlZertifikate is
                    // 0, and neither function looks at the status.
                    if (zertifikate.AnzahlZertifikate == 0 && progArgOriginal.Programmfunktion == ProgramFunctionEnum.SicherungErstellen)
                    {
                        return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                             DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                    }
                    return progArgOriginal;
                }

                // These two functions are passed through for every status.
                case ProgramFunctionEnum.SicherungWiederherstellen:
                case ProgramFunctionEnum.ZertifikatAntragErster:
                    return progArgOriginal;
               
                case ProgramFunctionEnum.StammdatenUpdate:
                case ProgramFunctionEnum.StammdatenUpdateAutomatisch:
                case ProgramFunctionEnum.StammdatenupdateMitDatei:
                    // The three StammdatenUpdate functions run only with ZertifikatVorhanden or
                    // ZertifikatAbgelaufen. Any other status, FehlerCryptoKarte included, gives
                    // Ungueltig: exit code 6 for a sent request and 20 otherwise.
                    switch (zertifikatsStatus)
                    {
                    case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                    case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                        return progArgOriginal;
                    default:
                        return new ProgArg 
                        {
                            Programmfunktion = ProgramFunctionEnum.Ungueltig,
                            ExitCode = zertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet ? 6 : 20,
                            DialogModus = progArgOriginal.DialogModus,
                            ExecuteModus = progArgOriginal.ExecuteModus,
                            OleModus = progArgOriginal.OleModus
                        };
                    }

                case ProgramFunctionEnum.ZertifikatsAntragFolge:
                case ProgramFunctionEnum.ZertifikatsAntragVonKopie:
                    // ZertifikatsAntragFolge and ZertifikatsAntragVonKopie also require
                    // ZertifikatVorhanden or ZertifikatAbgelaufen. Every other status gives
                    // Ungueltig with exit code 20 and never null.
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return progArgOriginal;

                        default:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                    }

                case ProgramFunctionEnum.VersandartAendern:
                    // VersandartAendern is the one case here where unlisted statuses pass. Only
                    // ZertifikatFehlt, ZertifikatUngueltig and ZertifikatGesperrt block it, so
                    // ZertifikatAbgelaufen or FehlerCryptoKarte return the original.
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                    }
                    return progArgOriginal;
                // Any other value, including Ungueltig and UngueltigesArgument from a failed
                // parse, gives null with a message.
                default:
                    err = String.Format(StringHelper.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
                    break;
            }
            return null;
        }

        private static ProgArg ModifiziereProgrammFunktionDakota(ProgArg progArgOriginal, Crypt.ZertifikatsStatusEnum zertifikatsStatus, Zertifikate zertifikate, out string err)
        {
            err = String.Empty;
            switch (progArgOriginal.Programmfunktion)
            {
                // For Assistent, the status picks the next function, each time with exit code 0:
                // ZertifikatVorhanden gives Beenden, and ZertifikatPruefen gives
                // AnnahmestellenEinlesen. Missing, blocked, invalid or expired certificates give
                // ZertifikatAntragErster, and a sent request gives ZertifizierungsantwortEinlesen.
                case ProgramFunctionEnum.Assistent:
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Beenden, ExitCode = 0,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.AnnahmestellenEinlesen, ExitCode = 0,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.ZertifikatAntragErster, ExitCode = 0,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                            // Within this switch, only this replacement sets Programmtyp to
                            // Assistent. The others keep the constructor default Ungueltig.
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.ZertifizierungsantwortEinlesen, Programmtyp = ProgramTypEnum.Assistent, ExitCode = 0,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.FehlerCryptoKarte:
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;

                case ProgramFunctionEnum.DateiEntschluesseln:
                case ProgramFunctionEnum.Entschluesseln:
                case ProgramFunctionEnum.Verarbeiten:
                    // Decryption and processing require ZertifikatVorhanden. Any other status goes
                    // to Unkonfiguriert, which gives Beenden with exit code 10 and keeps the mode
                    // flags.
                    if (zertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden)
                    {
                        return progArgOriginal;
                    }
                    return Unkonfiguriert(progArgOriginal);

                case ProgramFunctionEnum.RueckmeldungenVerwalten:
                case ProgramFunctionEnum.StatusabfrageKomServerErstellen:
                case ProgramFunctionEnum.VersicherungsnummernAnzeigen:
                    if (zertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden)
                    {
                        return progArgOriginal;
                    }
                    return Unkonfiguriert(progArgOriginal);

                case ProgramFunctionEnum.KurzprotokollAnzeigen:
                    // KurzprotokollAnzeigen also tolerates a sent request. Every other
                    // non-existing status goes to Unkonfiguriert.
                    if (zertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden ||
                        zertifikatsStatus == Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet)
                    {
                        return progArgOriginal;
                    }
                    return Unkonfiguriert(progArgOriginal);

                case ProgramFunctionEnum.OptionenAnzeigen:
                case ProgramFunctionEnum.ZertifikatsstatusAbfragen:
                    // OptionenAnzeigen and ZertifikatsstatusAbfragen are passed through for every
                    // status, FehlerCryptoKarte included.
                    return progArgOriginal;

                case ProgramFunctionEnum.Programm:
                    // Programm is what an empty argument array yields. Every replacement here
                    // takes exit code 0 when the original ran in DialogModus and 10 otherwise. An
                    // empty array sets DialogModus, so an expired certificate then yields
                    // ZertifikatsAntragVonKopie with exit code 0.
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                            return progArgOriginal;

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            // An expired certificate switches to the assistant type and forces
                            // DialogModus on and the other two modes off, however the program was
                            // started.
                            return new ProgArg {
                                Programmtyp = ProgramTypEnum.Assistent,
                                Programmfunktion = ProgramFunctionEnum.ZertifikatsAntragVonKopie,
                                DialogModus = true,
                                ExecuteModus = false,
                                OleModus = false,
                                ExitCode = progArgOriginal.DialogModus ? 0 : 10 };

                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                            return new ProgArg {
                                Programmfunktion = ProgramFunctionEnum.AnnahmestellenEinlesen,
                                DialogModus = progArgOriginal.DialogModus,
                                ExecuteModus = progArgOriginal.ExecuteModus,
                                OleModus = progArgOriginal.OleModus,
                                ExitCode = progArgOriginal.DialogModus ? 0 : 10 };

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                            return new ProgArg {
                                Programmfunktion = ProgramFunctionEnum.ZertifikatAntragErster,
                                DialogModus =progArgOriginal.DialogModus,
                                ExecuteModus = progArgOriginal.ExecuteModus,
                                OleModus = progArgOriginal.OleModus,
                                ExitCode = progArgOriginal.DialogModus ? 0 : 10 };

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                            return new ProgArg {
                                Programmfunktion = ProgramFunctionEnum.ZertifizierungsantwortEinlesen,
                                DialogModus = progArgOriginal.DialogModus,
                                ExecuteModus = progArgOriginal.ExecuteModus,
                                OleModus = progArgOriginal.OleModus,
                                ExitCode = progArgOriginal.DialogModus ? 0 : 10};
                        // FehlerCryptoKarte and any unlisted status reach this default and give
                        // null.
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;
                    
                case ProgramFunctionEnum.SicherungErstellen:
                case ProgramFunctionEnum.SicherungErstellenBeimDeinstallieren:
                {
                    // Same rule as in the assistant table: only SicherungErstellen needs
                    // AnzahlZertifikate above 0, and then fails with exit code 20.
                    if (zertifikate.AnzahlZertifikate == 0 && progArgOriginal.Programmfunktion == ProgramFunctionEnum.SicherungErstellen)
                    {
                        return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 20,
                                             DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                    }
                    return progArgOriginal;
                }

                case ProgramFunctionEnum.StandardZertifikatSetzen:
                case ProgramFunctionEnum.ZertifikatAuswaehlen:
                    // StandardZertifikatSetzen and ZertifikatAuswaehlen need ZertifikatVorhanden
                    // or ZertifikatAbgelaufen. The other listed statuses, a sent request included,
                    // give Ungueltig with exit code 10, and FehlerCryptoKarte gives null.
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return progArgOriginal;

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 10,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 10,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.FehlerCryptoKarte:
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;
                // Functions without a case here, such as SicherungWiederherstellen, Ungueltig or
                // UngueltigesArgument, end as null with a message.
                default:
                    err = String.Format(StringHelper.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Builds the shared result for functions that need an existing certificate: Beenden with
        /// exit code 10 and the caller's three mode flags. Everything else keeps the constructor
        /// defaults.
        /// </summary>
        private static ProgArg Unkonfiguriert(ProgArg progArgOriginal)
        {
            return new ProgArg {
                Programmfunktion = ProgramFunctionEnum.Beenden,
                ExitCode = 10,
                DialogModus = progArgOriginal.DialogModus,
                ExecuteModus = progArgOriginal.ExecuteModus,
                OleModus = progArgOriginal.OleModus
            };
        }
        /// <summary>
        /// Die Programmfunktion der Zertifikatsverwaltung wird anhand des Status des Hauptzertifikats modifiziert.
        /// </summary>
        /// <param name="progArgOriginal">ermittelte Programmfunktion</param>
        /// <param name="zertifikatsStatus">Status des Hauptzertifikats</param>
        /// <returns>Programmfunktion, die gestartet wird; null bei ungültiger Programmfunktion</returns>
        private static ProgArg ModifiziereProgrammFunktionZertProfile(ProgArg progArgOriginal, Crypt.ZertifikatsStatusEnum zertifikatsStatus, out string err)
        {
            // Only the function and the status are read. The certificate list plays no part in
            // this table.
            err = String.Empty;
            switch (progArgOriginal.Programmfunktion)
            {
                // A first request is allowed for every status.
                case ProgramFunctionEnum.ZertifikatAntragErster:
                    return progArgOriginal;

                case ProgramFunctionEnum.ZertifikatsAntragFolge:
                case ProgramFunctionEnum.ZertifikatsAntragVonKopie:
                    switch (zertifikatsStatus)
                    {
                        // For ZertifikatsAntragFolge and ZertifikatsAntragVonKopie, a missing,
                        // invalid, expired or sent-request status falls back to a new
                        // ZertifikatAntragErster in DialogModus, and that instance keeps ExitCode
                        // 0 from the constructor. ZertifikatPruefen and ZertifikatGesperrt give
                        // Ungueltig with exit code 10, and FehlerCryptoKarte gives null.
                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.ZertifikatAntragErster,
                                                 DialogModus = true, ExecuteModus = false, OleModus = false };
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                            return progArgOriginal;
                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 10,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;

                case ProgramFunctionEnum.StandardZertifikatSetzen:
                case ProgramFunctionEnum.ZertifikatAuswaehlen:
                case ProgramFunctionEnum.Zertifikatsverwaltung:
                    // Uses the same rule as the main-type table for StandardZertifikatSetzen and
                    // ZertifikatAuswaehlen, and applies it to Zertifikatsverwaltung as well.
                    switch (zertifikatsStatus)
                    {
                        case Crypt.ZertifikatsStatusEnum.ZertifikatVorhanden:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatAbgelaufen:
                            return progArgOriginal;

                        case Crypt.ZertifikatsStatusEnum.ZertifikatFehlt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatGesperrt:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatUngueltig:
                        case Crypt.ZertifikatsStatusEnum.ZertifikatPruefen:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 10, 
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.ZertifikatAntragGesendet:
                            return new ProgArg { Programmfunktion = ProgramFunctionEnum.Ungueltig, ExitCode = 10,
                                                 DialogModus = progArgOriginal.DialogModus, ExecuteModus = progArgOriginal.ExecuteModus, OleModus = progArgOriginal.OleModus};

                        case Crypt.ZertifikatsStatusEnum.FehlerCryptoKarte:
                        default:
                            err = String.Format(StringHelper.FormatProvider, "Der Zertifikatsstatus \"{0}\" wird bei der Programmfunktion \"{1}\" nicht berücksichtigt!", zertifikatsStatus, progArgOriginal.Programmfunktion);
                            break;
                    }
                    return null;
                default:
                    err = String.Format(StringHelper.FormatProvider, "Die Programmfunktion enthält den ungültigen Wert \"{0}\"", progArgOriginal.Programmfunktion);
                    break;
            }
            return null;
        }

        #endregion

        #region Konstruktor und Destruktor

        /// <summary>
        /// Because Initialisierung runs here, every new instance starts with empty strings, zero
        /// numbers, false flags and Ungueltig enums instead of nulls. That includes the instances
        /// built with object initializers in the Modifiziere methods.
        /// </summary>
        public ProgArg()
        {
            this.Initialisierung();
        }

        #endregion

        #region Interne Methoden

        /// <summary>
        /// Fills ExitCode only while it is still 0, so a code chosen earlier wins. A missing backup
        /// file for -restoreu sets 20 and keeps it, while an unknown argument with no earlier code
        /// gets 14. A valid function leaves ExitCode untouched.
        /// </summary>
        private void SetExitCode()
        {
            if (this.ExitCode == 0)
            {
                switch (Programmfunktion)
                {
                    case ProgramFunctionEnum.Ungueltig:
                    case ProgramFunctionEnum.UngueltigesArgument:
                        this.ExitCode = 14;
                        break;
                }
            }
        }

        #endregion

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Set by ParseProgrammArgumente before parsing. The helpers compare it with CommsvcOnline
        /// and CommsvcLokal to accept variant-specific extensions, prefixes and identifier lengths.
        /// Unbestimmt, the value after Initialisierung, matches neither.
        /// </summary>
        public Variante.DakotaVarianteEnum DakotaVariante { get; set; }

        /// <summary>
        /// 0 after Initialisierung. The parsers set 14 or 20, and the Modifiziere results carry 0,
        /// 6, 10 or 20.
        /// </summary>
        public int ExitCode { get; set; }

        /// <summary>
        /// Decides both the parser and, in ModifiziereProgrammFunktion, the status table.
        /// Replacement instances keep Ungueltig unless they set it explicitly.
        /// </summary>
        public ProgramTypEnum Programmtyp { get; set; }

        public ProgramFunctionEnum OriginalProgrammfunktion { get; set; }

        /// <summary>
        /// Written by the parsers while they loop, and tested there to decide whether a function
        /// switch may still be taken. ParseProgArgRestoreE also writes it directly.
        /// </summary>
        public ProgramFunctionEnum Programmfunktion { get; set; }

        /// <summary>
        /// ExecuteModus, DialogModus and OleModus are set by the branch that picks a function.
        /// ParseProgrammArgumente requires at least one of them for a valid result, and the
        /// Modifiziere methods copy them into replacement instances.
        /// </summary>
        public bool ExecuteModus { get; set; }

        public bool DialogModus { get; set; }

        public bool OleModus { get; set; }

        /// <summary>
        /// Set by -ignken in the main parser, in any position.
        /// </summary>
        public bool VerfahrensKennungenIgnorieren { get; private set; }

        /// <summary>
        /// Set by -progress in the main parser, in any position.
        /// </summary>
        public bool FortschrittsDialogFuerExtraAnzeigen { get; private set; }

        /// <summary>
        /// Set by -send_alternativ in the main parser, in any position.
        /// </summary>
        public bool SendePerEmailWennExtraFehlschlaegt { get; set; }

        /// <summary>
        /// Set only by ParseProgArgCrypt, and only together with a non-empty VerschluesselnFuerId.
        /// </summary>
        public bool VerschluesselnFuerBestimmtenEmpfaenger { get; set; }

        /// <summary>
        /// Digits from -crypt: 8 for CommsvcOnline and 9 otherwise. It is empty when -crypt is
        /// absent or rejected.
        /// </summary>
        public String VerschluesselnFuerId { get; set; }

        /// <summary>
        /// The digits after the BN or IK prefix of the argument that follows -z.
        /// </summary>
        public String IdStandardZertifikat { get; private set; }

        /// <summary>
            /// Sollte eine Sicherung bei der Deinstallation durchgfeühtr werden empfangen wir hier den Ergebnis-Pfad-Name
            /// </summary>
        public String BackupErgebnisDatei { get; private set; }
        /// <summary>
        /// Path of the existing file that was given as a bare argument to the main parser.
        /// </summary>
        public String VerschluesselteDatei { get; private set; }
        /// <summary>
        /// Existing backup file from -work, -restoreu or -restoree, with its extension matched to
        /// the variant.
        /// </summary>
        public String BackupDatei { get; private set; }
        /// <summary>
        /// Optional second argument after -restoreee the backup file; it must pass PathValid when
        /// given.
        /// </summary>
        public String RestoreVerzeichnis { get; private set; }
        /// <summary>
        /// Directory after -backupu. It stays empty when -backupu is the last argument.
        /// </summary>
        public String BackupVerzeichnis { get; private set; }

        /// <summary>
        /// The .dua or .due file from -sdu.
        /// </summary>
        public String StammdatenDatei { get; private set; }

        /// <summary>
        /// The .agv or .key file from -work or -u, accepted only for the variant it fits.
        /// </summary>
        public String AnnahmestellenDatei { get; private set; }

        /// <summary>
        /// The .p7c file from -work.
        /// </summary>
        public String PrivaterSchluesselDatei { get; private set; }

        /// <summary>
        /// Positive number from -zert, or 0 when it is absent.
        /// </summary>
        public int ZertifikatsNummer { get; private set; }

        /// <summary>
        /// Positive number from -copy. The certificate-management parser requires it when -n:2 is
        /// given.
        /// </summary>
        public int KopiereVonZertifikatsNummer { get; private set; }

        /// <summary>
        /// Set by -recert in the assistant and certificate-management parsers.
        /// </summary>
        public bool FolgezertifikatBeantragen { get; private set; }

        /// <summary>
        /// Path from -daten:, which ends with anwender.dat and existed when parsed.
        /// </summary>
        public string AnwenderDatDatei { get; private set; }

        /// <summary>
        /// Holds the last message written during parsing, because later helpers overwrite earlier
        /// text. It is empty after Initialisierung.
        /// </summary>
        public string Fehlermeldung { get; private set; }

        /// <summary>
        /// Set by -intern in the assistant and certificate-management parsers.
        /// </summary>
        public bool InternerAufruf { get; private set; }

        #endregion

        #region Private Methoden

        /// <summary>
        /// Resets the properties listed here, setting strings to String.Empty rather than null.
        /// Both the constructor and ParseProgrammArgumente call it, so a second parse starts from
        /// the same state as a new instance.
        /// </summary>
        private void Initialisierung()
        {
            this.ExitCode = 0;
            this.Programmtyp = ProgramTypEnum.Ungueltig;
            this.Programmfunktion = ProgramFunctionEnum.Ungueltig;
            this.DakotaVariante = Variante.DakotaVarianteEnum.Unbestimmt;
            this.DialogModus = false;
            this.ExecuteModus = false;
            this.OleModus = false;
            this.Fehlermeldung = String.Empty;

            this.InternerAufruf = false;

            this.VerfahrensKennungenIgnorieren = false;
            this.FortschrittsDialogFuerExtraAnzeigen = false;
            this.SendePerEmailWennExtraFehlschlaegt = false;

            this.VerschluesselnFuerBestimmtenEmpfaenger = false;
            this.VerschluesselnFuerId = String.Empty;

            this.IdStandardZertifikat = String.Empty;
            this.BackupErgebnisDatei = String.Empty;
            this.VerschluesselteDatei = String.Empty;
            this.BackupDatei = String.Empty;
            this.RestoreVerzeichnis = String.Empty;
            this.BackupVerzeichnis = String.Empty;
            this.StammdatenDatei = String.Empty;
            this.AnnahmestellenDatei = String.Empty;
            this.PrivaterSchluesselDatei = String.Empty;
            this.ZertifikatsNummer = 0;
            this.KopiereVonZertifikatsNummer = 0;
            this.FolgezertifikatBeantragen = false;
            this.AnwenderDatDatei = String.Empty;
        }

        /// <summary>
        /// A null or empty array is handled before dispatch. The assistant and
        /// certificate-management types fail with a message and ExitCode 14, while the main type
        /// and Ungueltig start Programm in DialogModus without touching ExitCode.
        /// </summary>
        private ProgramFunctionEnum ErmittleProgrammFunktion(String[] args)
        {
            if (args == null || args.Length == 0)
            {
                switch (this.Programmtyp)
                {
                    case ProgramTypEnum.Assistent:
                        this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Der Konfigurationsassistent wurde ohne Argumente gestartet!");
                        SetExitCode();
                        return ProgramFunctionEnum.Ungueltig;

                    case ProgramTypEnum.Zertifikatsverwaltung:
                        this.Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Zertifikatsverwaltung wurde ohne Argumente gestartet!");
                        SetExitCode();
                        return ProgramFunctionEnum.Ungueltig;

                    case ProgramTypEnum.Dakota:
                    default:
                        this.DialogModus = true;
                        this.Programmfunktion = ProgramFunctionEnum.Programm;
                        return this.Programmfunktion;
                }
            }

            // A non-empty array goes to the parser for the program type. For Ungueltig nothing is
            // parsed, and the Ungueltig set by Initialisierung is returned.
            switch (Programmtyp)
            {
                case ProgramTypEnum.Assistent:
                    return this.ParseProgArgAssistent(args);

                case ProgramTypEnum.Dakota:
                    return this.ParseProgrammArgumenteVonDakota(args);

                case ProgramTypEnum.Zertifikatsverwaltung:
                    return this.ParseProgrammArgumenteDerZertifikatsverwaltung(args);

                case ProgramTypEnum.Ungueltig:
                default:
                    break;
            }
            return this.Programmfunktion;
        }

        /// <summary>
        /// Takes IList, so the string array is passed in directly. The argument after -backupd is
        /// optional; quotes are removed and the text is trimmed, and only a value that PathValid
        /// accepts is kept as BackupErgebnisDatei. The result is
        /// SicherungErstellenBeimDeinstallieren in every case.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgBackupD(IList<String> args, int startAt)
        {
            if (startAt + 1 < args.Count)
            {
                String parm = args[startAt + 1].Replace("\"", "").Trim();
                if (SOLRATIA.dakota.Helper.PathValid(parm))
                {
                    BackupErgebnisDatei = parm;
                    return ProgramFunctionEnum.SicherungErstellenBeimDeinstallieren;
                }
            }
            BackupErgebnisDatei = String.Empty;
            return ProgramFunctionEnum.SicherungErstellenBeimDeinstallieren;
        }

        /// <summary>
        /// With -backupu as the last argument, the result is SicherungErstellen with an empty
        /// BackupVerzeichnis. Otherwise the next argument, with quotes removed and trimmed, must
        /// pass PathValid; if it does not, the result is UngueltigesArgument with a message.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgBackupU(String[] args, int startAt)
        {
            if (startAt + 1 >= args.Length)
            {
                return ProgramFunctionEnum.SicherungErstellen;
            }
            String dir = args[startAt + 1].Replace("\"", "").Trim();
            

            if (SOLRATIA.dakota.Helper.PathValid(dir))
            {
                BackupVerzeichnis = dir;
                return ProgramFunctionEnum.SicherungErstellen;
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", dir);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Needs an existing backup file as the next argument, with an extension that fits the
        /// variant: .dag for CommsvcOnline, .dle for CommsvcLokal. A missing file also sets
        /// ExitCode 20, which SetExitCode later keeps; a wrong extension leaves the code to become
        /// 14.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgRestoreU(String[] args, int startAt)
        {
            if (startAt + 1 < args.Length)
            {
                String file = args[startAt + 1].Replace("\"", "").Trim();
                if (System.IO.File.Exists(file))
                {
                    if (file.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        BackupDatei = file;
                        return ProgramFunctionEnum.SicherungWiederherstellen;
                    }
                    else if (file.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
                    {
                        BackupDatei = file;
                        return ProgramFunctionEnum.SicherungWiederherstellen;
                    }
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Wiederherstellen einer Sicherung mit {1} nicht geeignet!", file, Variante.GetName(DakotaVariante));
                }
                else
                {
                    this.ExitCode = 20;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Sicherungsdatei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", file);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei!", args[startAt]);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Reads up to two following arguments: the backup file and an optional restore directory.
        /// Any further arguments are ignored.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgRestoreE(String[] args, int startAt)
        {
            if (startAt + 1 < args.Length)
            {
                String file = String.Empty;
                String fileDire = String.Empty;
                // The first non-empty element becomes file and the next non-empty one becomes
                // fileDire, so an empty string element between them is skipped rather than taken.
                for (int pos = startAt + 1; pos < args.Length; ++pos)
                {
                    if (String.IsNullOrEmpty(file))
                    {
                        file = args[pos];
                    }
                    else if (String.IsNullOrEmpty(fileDire))
                    {
                        fileDire = args[pos];
                    }
                }
                // This extension test searches anywhere in the raw text, before quotes are
                // removed, and an index of 0 counts as not found. For example, the quoted argument
                // "a.dag" finds .dag at index 2 and goes on. The EndsWith check after the quotes
                // are removed then decides the variant match.
                int exlIndex = file.IndexOf(".dag", StringComparison.OrdinalIgnoreCase);
                if(exlIndex < 0)
                {
                    exlIndex = file.IndexOf(".dle", StringComparison.OrdinalIgnoreCase);
                }
                if (exlIndex > 0)
                {
                    if (!String.IsNullOrEmpty(file))
                    {
                        // Unlike the other helpers, quotes are removed here without a following
                        // Trim.
                        file = file.Replace("\"", string.Empty);
                    }
                    if (!String.IsNullOrEmpty(fileDire))
                    {
                        fileDire = fileDire.Replace("\"", string.Empty);
                    }
                    if (System.IO.File.Exists(file))
                    {
                        // && binds tighter than ||, so the condition reads as .dag with
                        // CommsvcOnline, or .dle with CommsvcLokal.
                        if((file.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline) ||
                            file.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
                        {
                            BackupDatei = file;
                            Programmfunktion = ProgramFunctionEnum.SicherungWiederherstellen;
                        }
                        else
                        {
                            Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Wiederherstellen einer Sicherung mit {1} nicht geeignet!", file, Variante.GetName(DakotaVariante));
                        }
                    }
                    else
                    {
                        // A missing file sets ExitCode 20 and leaves Programmfunktion at
                        // Ungueltig. The directory check below is then skipped, and
                        // UngueltigesArgument is returned.
                        this.ExitCode = 20;
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Sicherungsdatei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", file);
                    }


                    // Only a matching existing file reaches this point with
                    // SicherungWiederherstellen. The directory is optional, but when given it must
                    // pass PathValid; otherwise the whole result becomes UngueltigesArgument.
                    if (this.Programmfunktion == ProgramFunctionEnum.SicherungWiederherstellen)
                    {
                        if (!String.IsNullOrEmpty(fileDire) && SOLRATIA.dakota.Helper.PathValid(fileDire))
                        {
                            RestoreVerzeichnis = fileDire;
                        }
                        else if (!String.IsNullOrEmpty(fileDire))
                        {
                            Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                            Fehlermeldung = string.Format(StringHelper.FormatProvider, "Das Zielverzeichnis \"{0}\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", fileDire);
                        }
                        return this.Programmfunktion;
                    }
                    
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei!", args[startAt]);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der Sicherungsdatei und optional ein Zielverzeichnis für die Sicherung!", args[startAt]);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Works on the element at startAt itself, which is the file argument, not the switch. .agv
        /// files need CommsvcOnline and .key files need CommsvcLokal; both fill
        /// AnnahmestellenDatei. The callers check existence, not this method.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgAgvKey(String[] args, int startAt)
        {
            String file = args[startAt].Replace("\"", "").Trim();
            if (file.EndsWith(".agv", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
            {
                this.AnnahmestellenDatei = file;
                return ProgramFunctionEnum.AnnahmestellenEinlesen;
            }
            if (file.EndsWith(".key", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
            {
                this.AnnahmestellenDatei = file;
                return ProgramFunctionEnum.AnnahmestellenEinlesen;
            }
            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann mit \"{1}\" nicht verarbeitet werden!", file, Variante.GetName(DakotaVariante));
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// The next argument must name an existing .dua file for CommsvcOnline or a .due file for
        /// CommsvcLokal, which then becomes StammdatenDatei. Anything else writes a message and
        /// returns UngueltigesArgument.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgSdu(String[] args, int startAt)
        {
            if (startAt + 1 < args.Length)
            {
                String file = args[startAt + 1].Replace("\"", "").Trim();
                if (System.IO.File.Exists(file))
                {
                    if (file.EndsWith(".dua", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline)
                    {
                        StammdatenDatei = file;
                        return ProgramFunctionEnum.StammdatenupdateMitDatei;
                    }
                    else if (file.EndsWith(".due", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
                    {
                        StammdatenDatei = file;
                        return ProgramFunctionEnum.StammdatenupdateMitDatei;
                    }
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", file, args[startAt]);
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", file);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Works like -work restricted to .agv and .key. After the existence check, the file goes
        /// to ParseProgArgAgvKey, which still rejects the extension that does not fit the variant.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgU(String[] args, int startAt)
        {
            if (startAt + 1 < args.Length)
            {
                String file = args[startAt + 1].Replace("\"", "").Trim();
                if (System.IO.File.Exists(file))
                {
                    if (file.EndsWith(".agv", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".key", StringComparison.OrdinalIgnoreCase))
                    {
                        return this.ParseProgArgAgvKey(args, startAt + 1);
                    }
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Argument \"{1}\" nicht zulässig!", file, args[startAt]);
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", file);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", args[startAt]);
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Das Standardzertifikat wird anhand der folgenden Kennung gesetzt
        /// oder, ohne weitere Argumente, im Dialog ausgewählt.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgZ(String[] args, int startAt)
        {
            // With a following argument, ExecuteModus is set before validation, so a rejected
            // identifier still leaves ExecuteModus set. Without one, the certificate is chosen in
            // the dialog.
            if (startAt + 1 < args.Length)
            {
                this.ExecuteModus = true;
                
                // The identifier is trimmed, but quotes are not removed.
                String id = args[startAt + 1].Trim();
                // CommsvcOnline needs the prefix BN and CommsvcLokal the prefix IK, both
                // case-insensitive. Any other variant fails here, and its message names IK.
                if (id.StartsWith("BN", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline
                    || id.StartsWith("IK", StringComparison.OrdinalIgnoreCase) && DakotaVariante == Variante.DakotaVarianteEnum.CommsvcLokal)
                {
                    id = id.Substring(2).Trim();
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument nach \"{0}\" muss mit \"{1}\"!", args[startAt], DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? "BN" : "IK");
                    return ProgramFunctionEnum.UngueltigesArgument;
                }
                // The rest must have 8 digits for CommsvcOnline and 9 otherwise, and be greater
                // than zero. "BN 12345678" as one argument stores 12345678 after Trim, BN1234567
                // fails on length, and BN00000000 fails the zero test.
                if (id.Length == (DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? 8 : 9) && id.All(char.IsDigit) && Int64.Parse(id) > 0)
                {
                    IdStandardZertifikat = id;
                    return ProgramFunctionEnum.StandardZertifikatSetzen;
                }
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" muss nach \"{1}\" eine {2}-stellige, positive Ganzzahl enthalten!",
                                      args[startAt + 1], DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? "BN" : "IK", DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? 8 : 9);
                return ProgramFunctionEnum.UngueltigesArgument;
            }
            else
            {
                this.DialogModus = true;
                return ProgramFunctionEnum.ZertifikatAuswaehlen;
            }
        }

        /// <summary>
        /// Die Kennung des Empfängers, für den verschlüsselt werden soll, wird ermittelt.
        /// </summary>
        /// <param name="s"></param>
        /// <returns>Kennung des Empfängers; leer bei ungültigem Argument</returns>
        private String ParseProgArgCrypt(String s)
        {
            if (s.StartsWith("-crypt", StringComparison.OrdinalIgnoreCase))
            {
                if (s.Length > "-crypt".Length)
                {
                    // The identifier follows -crypt in the same argument and is trimmed, so
                    // "-crypt 12345678" passed as one quoted argument also works. It must have 8
                    // digits for CommsvcOnline and 9 otherwise, and be positive.
                    string childId = s.Substring("-crypt".Length).Trim();
                    if (childId.Length == (DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? 8 : 9) && childId.All(char.IsDigit) &&
                        Int64.Parse(childId) > 0)
                    {
                        // Only a valid identifier sets this flag. A rejected -crypt leaves it as
                        // it was.
                        this.VerschluesselnFuerBestimmtenEmpfaenger = true;
                        return childId;
                    }
                }
                // A bare -crypt and a bad identifier both end here, with the same message and an
                // empty result that the caller treats as failure.
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" muss eine {1}-stellige, positive Ganzzahl enthalten!",
                                      "-crypt", DakotaVariante == Variante.DakotaVarianteEnum.CommsvcOnline ? 8 : 9);
                return String.Empty;
            }
            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-crypt");
            return String.Empty;
        }

        /// <summary>
        /// Maps the number after -n: the same way as -start:, but allows only 0
        /// ZertifikatAntragErster, 2 ZertifikatsAntragVonKopie and 20 ZertifikatsAntragFolge. -n:1
        /// or -n:x write a message and give UngueltigesArgument.
        /// </summary>
        private ProgramFunctionEnum ParseProgArgN(String s)
        {
            if (s.StartsWith("-n:", StringComparison.OrdinalIgnoreCase))
            {
                if (s.Length > "-n:".Length)
                {
                    String substr = s.Substring("-n:".Length).Trim();
                    int value;
                    if (Int32.TryParse(substr, out value))
                    {
                        switch (value)
                        {
                            case 0: return ProgramFunctionEnum.ZertifikatAntragErster;
                            case 2: return ProgramFunctionEnum.ZertifikatsAntragVonKopie;
                            case 20: return ProgramFunctionEnum.ZertifikatsAntragFolge;
                            default:
                                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", substr, s);
                                break;
                        }
                    }
                    else
                    {
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" bei \"{1}\" ist ungültig!", substr, s);
                    }
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt weitere Argumente!", s);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-n:");
            }
            return ProgramFunctionEnum.UngueltigesArgument;
        }

        /// <summary>
        /// Returns the path after -daten: with surrounding spaces and all quotes removed, but only
        /// if it ends with anwender.dat (case-insensitive) and exists. For example,
        /// -daten:"D:\a\anwender.dat" yields D:\a\anwender.dat when that file exists. Every failure
        /// writes Fehlermeldung and returns an empty string, which the callers use as the failure
        /// signal.
        /// </summary>
        private String ParseProgArgDaten(String s)
        {
            if (s.StartsWith("-daten:", StringComparison.OrdinalIgnoreCase))
            {
                if (s.Length > "-daten:".Length)
                {
                    string substr = s.Substring("-daten:".Length).Trim();
                    substr = substr.Replace("\"", "").Trim();
                    if (substr.EndsWith("anwender.dat", StringComparison.OrdinalIgnoreCase))
                    {
                        if (System.IO.File.Exists(substr))
                        {
                            return substr;
                        }
                        else
                        {
                            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", substr);
                        }
                        return string.Empty;
                    }
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist als Argument nicht zulässig!", substr);
                }
                else
                {
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt den Pfadnamen der \"anwender.dat\"!", s);
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-daten:");
            }
            return String.Empty;
        }

        /// <summary>
        /// Parses the positive number attached to -zert, with 0 as the failure value. -zert0,
        /// -zert-3, -zertabc, a bare -zert and numbers beyond Int32 all return 0 with a message.
        /// "-zert 7" inside one argument gives 7 after Trim.
        /// </summary>
        private int ParseProgArgZert(String s)
        {
            if (s.StartsWith("-zert", StringComparison.OrdinalIgnoreCase))
            {
                int number;
                if (s.Length > "-zert".Length && Int32.TryParse(s.Substring("-zert".Length).Trim(), out number) && number > 0)
                {
                    return number;
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-zert");
                return 0;
            }
            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Nach dem Argument \"{0}\" muss eine positive Ganzzahl folgen!", s);
            return 0;
        }


        /// <summary>
        /// Follows the same rules as ParseProgArgZert for the -copy prefix: -copy3 gives 3, and a
        /// missing, non-numeric or non-positive number gives 0 with a message.
        /// </summary>
        private int ParseProgArgCopy(String s)
        {
            if (s.StartsWith("-copy", StringComparison.OrdinalIgnoreCase))
            {
                int number;
                if (s.Length > "-copy".Length && Int32.TryParse(s.Substring("-copy".Length).Trim(), out number) && number > 0)
                {
                    return number;
                }
            }
            else
            {
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument beginnt nicht mit \"{0}\"!", "-copy");
                return 0;
            }
            Fehlermeldung = String.Format(StringHelper.FormatProvider, "Nach dem Argument \"{0}\" muss eine positive Ganzzahl folgen!", s);
            return 0;
        }

        /// <summary>
        /// Parser for the certificate-management type. The function switches -n:, -a, -p and -v
        /// count only while no function is set, and the modifiers -copy, -daten:, -intern and
        /// -recert are accepted anywhere. Any other argument, a second function switch included,
        /// ends the loop as UngueltigesArgument.
        /// </summary>
        private ProgramFunctionEnum ParseProgrammArgumenteDerZertifikatsverwaltung(IEnumerable<String> args)
        {
            Programmfunktion = ProgramFunctionEnum.Ungueltig;

            foreach (String arg in args)
            {
                // A bad -n: value gives UngueltigesArgument without breaking. Later modifiers are
                // still parsed, and a later unknown argument replaces the message.
                if (Programmfunktion == ProgramFunctionEnum.Ungueltig && arg.StartsWith("-n:", StringComparison.OrdinalIgnoreCase))
                {
                    this.DialogModus = true;
                    this.Programmfunktion = this.ParseProgArgN(arg);
                }
                else if (arg.StartsWith("-copy", StringComparison.OrdinalIgnoreCase))
                {
                    this.KopiereVonZertifikatsNummer = this.ParseProgArgCopy(arg);
                    if (this.KopiereVonZertifikatsNummer == 0)
                    {
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                }
                else if (arg.StartsWith("-daten:", StringComparison.OrdinalIgnoreCase))
                {
                    this.AnwenderDatDatei = this.ParseProgArgDaten(arg);
                    if (String.IsNullOrEmpty(this.AnwenderDatDatei))
                    {
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                    if (!System.IO.File.Exists(AnwenderDatDatei))
                    {
                        Fehlermeldung = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", AnwenderDatDatei);
                        Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                        break;
                    }
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && (string.Compare(arg, "-a", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(arg, "-p", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // -a and -p both select ZertifikatAuswaehlen.
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.ZertifikatAuswaehlen;
                }
                else if (Programmfunktion == ProgramFunctionEnum.Ungueltig && string.Compare(arg, "-v", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.DialogModus = true;
                    this.Programmfunktion = ProgramFunctionEnum.Zertifikatsverwaltung;
                }
                else if (String.Compare(arg, "-intern", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    InternerAufruf = true;
                }
                else if (String.Compare(arg, "-recert", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    FolgezertifikatBeantragen = true;
                }
                else
                {
                    Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                    Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" ist ungültig!", arg);
                    break;
                }
            }

            // After the loop, a copy request needs a -copy number from anywhere in the arguments:
            // -n:2 -copy3 and -copy3 -n:2 both pass, while -n:2 alone fails here. A -copy with a
            // bad number has already ended the loop.
            if (Programmfunktion == ProgramFunctionEnum.ZertifikatsAntragVonKopie && this.KopiereVonZertifikatsNummer == 0)
            {
                Programmfunktion = ProgramFunctionEnum.UngueltigesArgument;
                Fehlermeldung = String.Format(StringHelper.FormatProvider, "Das Argument \"{0}\" benötigt die Nummer des Zertifikats, dessen Einstellungen kopiert werden sollen!", "-n:2");
            }
            // Any failed result gets ExitCode 14, since nothing in this parser sets a code before
            // this point.
            SetExitCode();
            return Programmfunktion;
        }

        #endregion
    }
}
