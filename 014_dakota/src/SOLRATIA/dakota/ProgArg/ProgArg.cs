/*
 * Turns command-line arguments into a ProgramFunction, mode flags, file paths and certificate
 * numbers for one of three program kinds, and later adjusts that result to the current certificate
 * status. ParseProgrammArgumente resets all state, then ErmittleProgrammFunktion strips quotes and
 * hands the arguments to a parser for the program kind. Each parser first rewrites the arguments
 * with NormalizeArguments and then feeds them to a Mono.Options OptionSet. Its callbacks call
 * small ParseProgArg* helpers that validate values, check files and store paths on the instance.
 * Every parser ends with SetExitCode, so a failed parse carries a nonzero exit code and usually a
 * German message in Fehlermeldung. ModifiziereProgrammFunktion is a separate second step: given a
 * parsed instance and a CertificateStatus, it returns that instance, a newly built replacement, or
 * null with an error text.
 */
using System.Diagnostics.CodeAnalysis;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Datentypen;
using Mono.Options;
using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.ProgArg;

/// <summary>
/// Holds the parse result as mutable properties. One instance can be parsed repeatedly because
/// every parse starts with Initialisierung. The same instance also builds the replacement instances
/// returned by ModifiziereProgrammFunktion and hands its own Helper to each of them.
/// </summary>
public class ProgArg
{
    //-----------------------------ctor-----------------------------------------------------

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="helper">Helper</param>
    /// <param name="variante">Variante</param>
    public ProgArg([NotNull] Helper.Helper helper, [NotNull] Variante.Variante variante)
    {
        // Both dependencies are required up front. Helper is passed on to every replacement
        // instance, and Variante decides which file extensions and ID formats are accepted.
        ArgumentNullException.ThrowIfNull(helper, nameof(helper));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));
        Helper = helper;
        Variante = variante;

        // Gives a new instance the same reset state as a fresh parse: Programmfunktion and
        // Programmtyp are Ungueltig and the exit code is 0. Object initializers on replacement
        // instances then override only the properties they name.
        Initialisierung();
    }

    //-----------------------------properties-----------------------------------------------------

    private Helper.Helper Helper { get; }
    /// <summary>
    /// Stays 0 on success. SetExitCode writes 14 for an invalid result only if nothing set a code
    /// before, for example 20 for a missing backup file. Replacement instances from the Modifiziere
    /// methods carry 0, 6, 10 or 20.
    /// </summary>
    public int ExitCode { get; set; } // Rückgabewert für parallele Anwendung
    public bool FolgezertifikatBeantragen { get; private set; } // Folgeantrag stellen
    public bool FortschrittsDialogFuerExtraAnzeigen { get; private set; } // soll modaler Fortschrittsdialog Extra angezeigt werden?
    public bool IgnoriereVerfahrensKennungen { get; private set; } // sollen Verfahrenskennungen ignoriert werden?
    public bool InternerAufruf { get; private set; } // handelt es sich um einen internen Aufruf?
    public bool IsDialogModus { get; set; } // Programmstart im Dialogmodus?
    /// <summary>
    /// Execute mode alone does not make this true; only the dialog or OLE flag counts.
    /// </summary>
    public bool IsDialogOrOleMode => IsDialogModus || IsOleModus;
    public bool IsExecuteModus { get; set; } // Programmaktion im "Fire and Forget"-Modus?
    public bool IsOleModus { get; set; } // Programmaktion mit OLE-Job?
    public int KopiereVonZertifikatsNummer { get; private set; } // Nummer des Zertifikats, von dem kopiert werden soll
    public ProgramFunction OriginalProgrammfunktion { get; set; }
    /// <summary>
    /// Ungueltig means that no function has been chosen yet; handlers test for it to detect a
    /// second function argument. UngueltigesArgument means that an argument was rejected.
    /// SetExitCode and ParseProgrammArgumente treat both values as failure.
    /// </summary>
    public ProgramFunction Programmfunktion { get; set; }
    public ProgramKind Programmtyp { get; set; }
    public bool SendePerEmailWennExtraFehlschlaegt { get; set; } // alternativer Versand per E-Mail, wenn Extra fehlschlägt
    public Variante.Variante Variante { get; set; }
    public bool VerschluesselnFuerBestimmtenEmpfaenger { get; set; } // Verschlüsseln für einen bestimmten Empfänger
    public string AnnahmestellenDatei { get; private set; } = string.Empty; // Name der einzulesenden Datei mit Annahmestellen
    public string AnwenderDatDatei { get; private set; } = string.Empty; // Pfad der Datei "anwender.dat"
    public string BackupDatei { get; private set; } = string.Empty; // Name der wiederherzustellenden Sicherungsdatei
    public string BackupErgebnisDatei { get; private set; } = string.Empty; // Name der gesicherten Datei
    public string BackupVerzeichnis { get; private set; } = string.Empty; // Pfad des Verzeichnisses, in welches gesichert werden soll
    public string Fehlermeldung { get; private set; } = string.Empty; // Rückgabestring mit der Fehlermeldung
    public string IdStandardZertifikat { get; private set; } = string.Empty; // IK/BN des neuen Standardzertifikats
    public string NeuerSchluesselDatei { get; private set; } = string.Empty; // Name der Datei mit dem neuen Schlüssel
    public string PrivaterSchluesselDatei { get; private set; } = string.Empty; // Datei des privaten Schlüssels, der verarbeitet werden muss
    public string RestoreVerzeichnis { get; private set; } = string.Empty; // Pfad des Verzeichnisses, in welches wiederhergestellt werden soll
    public string StammdatenDatei { get; private set; } = string.Empty; // Pfad einer Stammdatendatei für ein Stammdatenupdate
    /// <summary>
    /// Filled only by the main program's -crypt handler. An empty value after that handler has run
    /// marks the argument as rejected.
    /// </summary>
    public string VerschluesselnFuerId { get; set; } = string.Empty; // IK/BN des Empfängers
    public string VerschluesselteDatei { get; private set; } = string.Empty; // Name der zu entschlüsselnden Datei
    /// <summary>
    /// Set from -zert in the assistant. 0 stands for both "not given" and "invalid", because
    /// ParseProgArgNummer accepts only numbers above zero.
    /// </summary>
    public int ZertifikatsNummer { get; private set; } // Nummer des zu bearbeitenden Zertifikats

    //-----------------------------public functions-----------------------------------------------------

    /// <summary>
    /// Hauptfunktion zum Parsen der übergebenen Parameter.
    /// </summary>
    /// <param name="programTyp">Set-up/Dakota/Zertifikatsverwaltung</param>
    /// <param name="args">Argumente von der Kommandozeile</param>
    /// <returns>ermittelte Programmfunktion</returns>
    public ProgramFunction ParseProgrammArgumente(ProgramKind programTyp, string[] args)
    {
        // Aufgrund der Argumente wird ermittelt, ob die "Anwendung ein normales Programm (evtl. im Dialog)",
        // ein "Execute-Programm" (egal ob mit Dialog oder nicht) oder ein "Execute-Programm im OLE-Betrieb" ist.
        // Intern wird als Programmfunktion fast immer der ursprüngliche Wert gepeichert; lediglich,
        // wenn das Programm mit falschen Argumenten (oder ohne Argumente) aufgerufen wird, wird allgemein
        // Ungueltig gespeichert.
        // Bei Programmfunktion==Ungueltig wird also angezeigt, dass das Programm (mit der aktuellen Variante)
        // mit falschen (oder keinen) Parametern aufgerufen wurde.

        Initialisierung();
        // Programmtyp must be set before ErmittleProgrammFunktion runs, because that method
        // chooses the parser by it; Initialisierung has just reset it to Ungueltig.
        Programmtyp = programTyp;
        Programmfunktion = ErmittleProgrammFunktion(args);

        // When the main program fails to parse and no mode flag is set, it is still started in
        // dialog mode. The function stays invalid and Fehlermeldung keeps its text. Other program
        // kinds get no mode in this case.
        if (Programmfunktion == ProgramFunction.Ungueltig || Programmfunktion == ProgramFunction.UngueltigesArgument)
        {
            if (programTyp == ProgramKind.Dakota && !IsDialogModus && !IsExecuteModus && !IsOleModus)
            {
                IsDialogModus = true; // es wurde ein unerkanntes Argument übergeben
            }
        }
        else
        {
            // A successful parse is kept only if some handler also chose dialog, execute or OLE
            // mode. Otherwise it is downgraded to Ungueltig with a message; this step changes only
            // Fehlermeldung and Programmfunktion.
            if (!IsDialogModus && !IsExecuteModus && !IsOleModus)
            {
                Fehlermeldung = "Das Programm wurde mit ungültigen oder nicht vollständigen Parametern gestartet!";
                Programmfunktion = ProgramFunction.Ungueltig;
            }
        }

        return Programmfunktion;
    }

    //-----------------------------private functions-----------------------------------------------------

    private static List<string> NormalizeArguments(IEnumerable<string> args)
    {
        // Rewrites raw arguments into the single-token form that the option sets match. Option
        // names are lowercased, and a value given as the next token is glued on with ':' or '='.
        // Values written directly after a known prefix get a ':' inserted. Blank tokens are
        // dropped, and tokens not starting with '-' pass through unchanged, so a plain file path
        // reaches the main program's leftover-token handling.
        var normalized = new List<string>();
        // Uses the caller's array directly when one was passed, so the look-ahead by index below
        // works on it.
        var argArray = args as string[] ?? new List<string>(args).ToArray();

        for (var i = 0; i < argArray.Length; i++)
        {
            var currentArg = argArray[i];
            if (string.IsNullOrWhiteSpace(currentArg))
            {
                continue;
            }

            // -restoree may take two following tokens: a backup file and an optional target
            // directory. Both are packed into one value separated by '|'. For example, '-restoree
            // C:\b.dag C:\ziel' becomes '-restoree:C:\b.dag|C:\ziel', which the assistant's
            // restoree handler splits again. A token starting with '-' ends the look-ahead.
            if (currentArg.Equals("-restoree", StringComparison.OrdinalIgnoreCase))
            {
                string? source = null;
                string? target = null;

                if (i + 1 < argArray.Length && !string.IsNullOrWhiteSpace(argArray[i + 1]) && !argArray[i + 1].StartsWith("-"))
                {
                    source = argArray[++i];
                    if (i + 1 < argArray.Length && !string.IsNullOrWhiteSpace(argArray[i + 1]) && !argArray[i + 1].StartsWith("-"))
                    {
                        target = argArray[++i];
                    }
                }

                // Without a following value the token falls through and is lowercased as a bare
                // option, so the restoree handler receives a null value.
                if (source != null)
                {
                    normalized.Add("-restoree:" + source + (target != null ? "|" + target : string.Empty));
                    continue;
                }
            }

            // These options take their value from the next token. The pair is merged only if that
            // token exists, is not blank and does not start with '-'. Otherwise the option falls
            // through to the generic branch and stays bare.
            if (currentArg.Equals("-daten", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-backupd", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-backupu", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-restoreu", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-work", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-sdu", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-u", StringComparison.OrdinalIgnoreCase)
                || currentArg.Equals("-z", StringComparison.OrdinalIgnoreCase))
            {
                if (i + 1 < argArray.Length)
                {
                    var nextArg = argArray[i + 1];
                    if (!string.IsNullOrWhiteSpace(nextArg) && !nextArg.StartsWith("-"))
                    {
                        // The two backup options and restoreu get ':', all others '='. For
                        // example, '-DATEN C:\a\anwender.dat' becomes '-daten=C:\a\anwender.dat'
                        // and '-backupu D:\s' becomes '-backupu:D:\s'. Mono.Options accepts either
                        // character between an option name and its value.
                        var separator = (currentArg.Equals("-backupd", StringComparison.OrdinalIgnoreCase)
                                         || currentArg.Equals("-backupu", StringComparison.OrdinalIgnoreCase)
                                         || currentArg.Equals("-restoreu", StringComparison.OrdinalIgnoreCase))
                            ? ':'
                            : '=';

                        normalized.Add(currentArg.ToLowerInvariant() + separator + nextArg);
                        // Skips the consumed value token so it is not processed again as an
                        // argument of its own.
                        i++;
                        continue;
                    }
                }
            }

            // A value written directly after the option name gets a ':' inserted: '-zert3' becomes
            // '-zert:3' and '-n2' becomes '-n:2'. The test on the character after the prefix
            // leaves '-zert:3' and '-zert=3' to the generic branch. Matching is by prefix only, so
            // any longer token starting with these letters is split the same way. The value part
            // keeps its case.
            if (currentArg.StartsWith("-zert", StringComparison.OrdinalIgnoreCase) && currentArg.Length > 5 && currentArg[5] != ':' && currentArg[5] != '=')
            {
                normalized.Add("-zert:" + currentArg.Substring(5));
                continue;
            }
            else if (currentArg.StartsWith("-copy", StringComparison.OrdinalIgnoreCase) && currentArg.Length > 5 && currentArg[5] != ':' && currentArg[5] != '=')
            {
                normalized.Add("-copy:" + currentArg.Substring(5));
                continue;
            }
            else if (currentArg.StartsWith("-start", StringComparison.OrdinalIgnoreCase) && currentArg.Length > 6 && currentArg[6] != ':' && currentArg[6] != '=')
            {
                normalized.Add("-start:" + currentArg.Substring(6));
                continue;
            }
            else if (currentArg.StartsWith("-n", StringComparison.OrdinalIgnoreCase) && currentArg.Length > 2 && currentArg[2] != ':' && currentArg[2] != '=')
            {
                normalized.Add("-n:" + currentArg.Substring(2));
                continue;
            }
            else if (currentArg.StartsWith("-crypt", StringComparison.OrdinalIgnoreCase) && currentArg.Length > 6 && currentArg[6] != ':' && currentArg[6] != '=')
            {
                normalized.Add("-crypt:" + currentArg.Substring(6));
                continue;
            }
            else if (currentArg.StartsWith("-"))
            {
                // Schlüssel in Kleinbuchstaben, Wert unverändert
                int separatorIndex = currentArg.IndexOfAny(new[] { ':', '=' });
                // Only the name before the first ':' or '=' is lowercased. For example,
                // '-Daten:C:\X\anwender.dat' becomes '-daten:C:\X\anwender.dat', so the path keeps
                // its case.
                if (separatorIndex > 0)
                {
                    string key = currentArg.Substring(0, separatorIndex).ToLowerInvariant();
                    string value = currentArg.Substring(separatorIndex);
                    normalized.Add(key + value);
                    continue;
                }
                else
                {
                    // A bare option is lowercased in full so that it matches the lowercase names
                    // registered in the option sets.
                    normalized.Add(currentArg.ToLowerInvariant());
                    continue;
                }
            }

            // Default: unveraendert anhaengen
            normalized.Add(currentArg);
        }

        return normalized;
    }

    /// <summary>
    /// Handles the case of no arguments for each program kind and otherwise passes the arguments to
    /// the parser for that kind. Without arguments, the assistant and certificate management fail
    /// with a message and exit code 14. The main program instead starts as a plain Programm in
    /// dialog mode.
    /// </summary>
    [SuppressMessage("Architecture", "S1541:Methods and properties should not be too complex", Justification = "<Ausstehend>")]
    private ProgramFunction ErmittleProgrammFunktion(string[] args)
    {
        if (args == null || args.Length == 0)
        {
            switch (Programmtyp)
            {
                case ProgramKind.Assistent:
                    // Hauptprogramm (Assistent) ohne Argumente gestartet
                    Fehlermeldung = "Der Konfigurationsassistent wurde ohne Argumente gestartet!";
                    // Programmfunktion is still Ungueltig from Initialisierung at this point, so
                    // SetExitCode writes 14 before the invalid value is returned.
                    SetExitCode();
                    return ProgramFunction.Ungueltig;

                case ProgramKind.Zertifikatsverwaltung:
                    // Hauptprogramm (Zertifikatsverwaltung) ohne Argumente gestartet
                    Fehlermeldung = "Die Zertifikatsverwaltung wurde ohne Argumente gestartet!";
                    SetExitCode();
                    return ProgramFunction.Ungueltig;

                // Every other kind, including Dakota, takes this path. Returning Programm with
                // IsDialogModus set also passes the mode check in ParseProgrammArgumente.
                default:
                    // Hauptprogramm (Dakota) ohne Argumente gestartet
                    IsDialogModus = true;
                    Programmfunktion = ProgramFunction.Programm;
                    return Programmfunktion;
            }
        }

        // Removes double quotes only at the start and end of each token, so '"C:\a b\x.dag"'
        // becomes 'C:\a b\x.dag'. Quotes inside a token remain; the helpers remove those later
        // with Replace.
        args = args.Select(a => a.Trim('"')).ToArray();

        // For an unknown program kind, Programmfunktion keeps its reset value Ungueltig.
        return Programmtyp switch
        {
            ProgramKind.Assistent => ParseProgArgAssistent(args),
            ProgramKind.Dakota => ParseProgrammArgumenteVonDakota(args),
            ProgramKind.Zertifikatsverwaltung => ParseProgrammArgumenteDerZertifikatsverwaltung(args),
            _ => Programmfunktion
        };
    }

    /// <summary>
    /// Resets every parse result to its default, so a second ParseProgrammArgumente call on the
    /// same instance inherits no flags, paths or numbers from the first. Helper and Variante are
    /// not touched.
    /// </summary>
    private void Initialisierung()
    {
        ExitCode = 0; // default (success)
        Programmtyp = ProgramKind.Ungueltig;
        Programmfunktion = ProgramFunction.Ungueltig;
        IsDialogModus = false;
        IsExecuteModus = false;
        IsOleModus = false;
        Fehlermeldung = string.Empty;
        InternerAufruf = false;
        IgnoriereVerfahrensKennungen = false;
        FortschrittsDialogFuerExtraAnzeigen = false;
        SendePerEmailWennExtraFehlschlaegt = false;
        VerschluesselnFuerBestimmtenEmpfaenger = false;
        VerschluesselnFuerId = string.Empty;
        IdStandardZertifikat = string.Empty;
        BackupErgebnisDatei = string.Empty;
        VerschluesselteDatei = string.Empty;
        BackupDatei = string.Empty;
        RestoreVerzeichnis = string.Empty;
        BackupVerzeichnis = string.Empty;
        StammdatenDatei = string.Empty;
        AnnahmestellenDatei = string.Empty;
        PrivaterSchluesselDatei = string.Empty;
        ZertifikatsNummer = 0;
        KopiereVonZertifikatsNummer = 0;
        FolgezertifikatBeantragen = false;
        AnwenderDatDatei = string.Empty;
    }

    /// <summary>
    /// Zerlegt die Parameter des Konfigurationsassistenten und versieht die Properties mit entsprechenden Werten.
    /// </summary>
    /// <param name="args">vom Aufrufer übergebene Parameter</param>
    private ProgramFunction ParseProgArgAssistent(string[] args)
    {
        // Starts from Ungueltig, because every handler that chooses a function treats any other
        // value as a second function argument.
        Programmfunktion = ProgramFunction.Ungueltig;
        // fehler records that some handler rejected an argument. fehlerText, when set, replaces
        // Fehlermeldung at the end; helpers that write Fehlermeldung directly keep their text
        // while fehlerText stays null. stopParsing only suppresses the final leftover-token error,
        // and Mono.Options still runs the handlers of later arguments.
        var fehler = false;
        string? fehlerText = null;
        var stopParsing = false;

        // Must run before parsing, because the option set matches only lowercase names with their
        // values in the same token.
        var argsList = NormalizeArguments(args);

        // Argument folgt auf eine bereits ermittelte Programmfunktion
        void ArgumentUngueltig(string argument)
        {
            // Used when a second function argument appears. The function chosen first is replaced
            // by UngueltigesArgument, so for example '-backup -restore' fails as a whole.
            fehler = true;
            fehlerText = $"Das Argument \"-{argument}\" ist ungültig!";
            Programmfunktion = ProgramFunction.UngueltigesArgument;
        }

        // Programmfunktion ohne weitere Werte setzen
        void SetzeProgrammfunktion(string argument, ProgramFunction funktion, bool dialog)
        {
            // The dialog parameter chooses between dialog and execute mode; this helper never sets
            // OLE mode.
            if (Programmfunktion != ProgramFunction.Ungueltig)
            {
                ArgumentUngueltig(argument);
                return;
            }

            if (dialog)
            {
                IsDialogModus = true;
            }
            else
            {
                IsExecuteModus = true;
            }

            Programmfunktion = funktion;
        }

        // Programmfunktion aus einem Argument mit Wert ermitteln, danach keine weitere Auswertung
        void SetzeMitWert(string argument, Func<ProgramFunction> ermittle)
        {
            // The factory runs only while no function is set. Its side effects, such as setting a
            // mode flag or a path, therefore happen at most for the first function argument.
            if (Programmfunktion != ProgramFunction.Ungueltig)
            {
                ArgumentUngueltig(argument);
                return;
            }

            Programmfunktion = ermittle();
            stopParsing = true;
        }

        // The prototype suffixes follow Mono.Options: '=' requires a value, ':' makes the value
        // optional and passes null when it is absent, and no suffix means a plain flag. The flag
        // handlers ignore their argument.
        var opt = new Mono.Options.OptionSet
        {
            {
                "start=", v =>
                {
                    // Turns '-start:N' into a function through
                    // ParseProgrammArgumenteDesAssistenten. Dialog mode is chosen before N is
                    // checked, so it stays set even when N is rejected.
                    if (Programmfunktion == ProgramFunction.Ungueltig)
                    {
                        IsDialogModus = true;
                        Programmfunktion = ParseProgrammArgumenteDesAssistenten("-start:" + v);
                    }
                    else
                    {
                        ArgumentUngueltig("start");
                    }
                }
            },
            // anwender.dat
            {
                "daten=", v =>
                {
                    // Only marks the failure. The helpers have already written the message to
                    // Fehlermeldung, and fehlerText stays untouched, so that message survives.
                    // -daten chooses no function.
                    if (!ProcessAnwenderDatDatei("-daten:" + v))
                    {
                        fehler = true;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            {
                "zert:", v =>
                {
                    // The handler receives the value without its prefix, so the prefix is added
                    // back for ParseProgArgZert. A null value gives just '-zert', which yields 0
                    // and counts as an error. -zert chooses no function and can be combined with
                    // one.
                    ZertifikatsNummer = ParseProgArgZert("-zert" + v);
                    if (ZertifikatsNummer == 0)
                    {
                        fehler = true;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            {
                "copy:", v =>
                {
                    // Same pattern as -zert. '-copy5' is normalized to '-copy:5', arrives here as
                    // '5' and is rebuilt as '-copy5' for the helper.
                    KopiereVonZertifikatsNummer = ParseProgArgCopy("-copy" + v);
                    if (KopiereVonZertifikatsNummer == 0)
                    {
                        fehler = true;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            { "recert", _ => FolgezertifikatBeantragen = true },
            { "intern", _ => InternerAufruf = true },
            { "backup", _ => SetzeProgrammfunktion("backup", ProgramFunction.SicherungErstellen, true) },
            { "backupa", _ => SetzeProgrammfunktion("backupa", ProgramFunction.SicherungErstellen, true) },
            { "save", _ => SetzeProgrammfunktion("save", ProgramFunction.SicherungErstellen, true) },
            {
                "backupd:", v => SetzeMitWert("backupd", () =>
                {
                    // Dialog mode is set before the helper runs. ParseProgArgBackupD cannot fail;
                    // it only leaves BackupErgebnisDatei empty when the path is missing or
                    // invalid.
                    IsDialogModus = true;
                    var backupArgs = v != null
                        ? new List<string> { "-backupd", v }
                        : new List<string> { "-backupd" };
                    return ParseProgArgBackupD(backupArgs, 0);
                })
            },
            {
                "backupu:", v => SetzeMitWert("backupu", () =>
                {
                    // Execute mode. Without a value the backup has no chosen target directory; an
                    // invalid directory turns the result into UngueltigesArgument.
                    IsExecuteModus = true;
                    return ParseProgArgBackupU(v == null ? new[] { "-backupu" } : new[] { "-backupu", v }, 0);
                })
            },
            { "backupx", _ => SetzeProgrammfunktion("backupx", ProgramFunction.SicherungErstellen, false) },
            { "restore", _ => SetzeProgrammfunktion("restore", ProgramFunction.SicherungWiederherstellen, true) },
            {
                "restoreu:", v => SetzeMitWert("restoreu", () =>
                {
                    // Execute mode. The helper needs an existing backup file of the current
                    // variant and sets exit code 20 if the file is missing.
                    IsExecuteModus = true;
                    return ParseProgArgRestoreU(v == null ? new[] { "-restoreu" } : new[] { "-restoreu", v }, 0);
                })
            },
            {
                "restoree:", v => SetzeMitWert("restoree", () =>
                {
                    // Undoes the packing done by NormalizeArguments. The value is split at the
                    // first '|' into backup file and target directory, and blank parts are left
                    // out, so ParseProgArgRestoreE receives one to three elements.
                    IsExecuteModus = true;
                    var restoreArgs = new List<string> { "-restoree" };
                    if (!string.IsNullOrWhiteSpace(v))
                    {
                        // Sicherungsdatei und optionales Zielverzeichnis sind durch "|" getrennt
                        var teile = v.Split('|', 2);
                        if (teile.Length > 0 && !string.IsNullOrWhiteSpace(teile[0]))
                        {
                            restoreArgs.Add(teile[0]);
                        }

                        if (teile.Length > 1 && !string.IsNullOrWhiteSpace(teile[1]))
                        {
                            restoreArgs.Add(teile[1]);
                        }
                    }

                    return ParseProgArgRestoreE(restoreArgs.ToArray(), 0);
                })
            },
            {
                "work:", v => SetzeMitWert("work", () =>
                {
                    // OLE mode is set exactly when a file value is present. Without one,
                    // ParseProgArgWork receives only '-work' and reports the missing argument.
                    IsOleModus = !string.IsNullOrWhiteSpace(v);
                    return ParseProgArgWork(IsOleModus ? new[] { "-work", v } : new[] { "-work" }, 0);
                })
            },
            {
                "sdu:", v => SetzeMitWert("sdu", () =>
                {
                    // Same rule as -work: OLE mode only with a value, and the helper then demands
                    // the variant's master-data file.
                    IsOleModus = !string.IsNullOrWhiteSpace(v);
                    return ParseProgArgSdu(IsOleModus ? new[] { "-sdu", v } : new[] { "-sdu" }, 0);
                })
            },
            {
                "u:", v => SetzeMitWert("u", () =>
                {
                    // Unlike -work and -sdu, OLE mode is set even when the value is missing; the
                    // helper then fails on the missing file argument.
                    IsOleModus = true;
                    return ParseProgArgU(string.IsNullOrWhiteSpace(v) ? new[] { "-u" } : new[] { "-u", v }, 0);
                })
            },
            { "stamm_update_auto", _ => SetzeProgrammfunktion("stamm_update_auto", ProgramFunction.StammdatenUpdateAutomatisch, false) },
            { "staup", _ => SetzeProgrammfunktion("staup", ProgramFunction.StammdatenUpdateAutomatisch, false) }
        };

        List<string> unknown;
        try
        {
            // Parse returns the tokens that matched no option. An OptionException, for example for
            // a missing required value, becomes an ordinary argument error carrying the library's
            // message.
            unknown = opt.Parse(argsList);
        }
        catch (OptionException ex)
        {
            fehler = true;
            fehlerText = ex.Message;
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            unknown = [];
        }

        // In the assistant, leftover tokens are an error only while no function has been chosen;
        // once a function is set, extra unknown tokens are ignored.
        if (!fehler && !stopParsing && Programmfunktion == ProgramFunction.Ungueltig && unknown.Count > 0)
        {
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            fehler = true;
            fehlerText = $"Das Argument \"{string.Join(" ", unknown)}\" ist ungültig!";
        }

        // Only a handler-level fehlerText overwrites Fehlermeldung; otherwise the message a helper
        // wrote directly is kept.
        if (fehler && !string.IsNullOrWhiteSpace(fehlerText))
        {
            Fehlermeldung = fehlerText;
        }

        SetExitCode();

        return Programmfunktion;
    }

    /// <summary>
    /// Übernimmt die anwender.dat aus dem -daten-Parameter.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <returns>true, wenn die Datei vorhanden ist</returns>
    private bool ProcessAnwenderDatDatei(string s)
    {
        // ParseProgArgDaten requires an existing path ending in anwender.dat. On any failure it
        // returns an empty string and writes its own message. A non-empty result is checked for
        // existence once more before it is accepted.
        AnwenderDatDatei = ParseProgArgDaten(s);
        if (string.IsNullOrWhiteSpace(AnwenderDatDatei))
        {
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            return false;
        }

        if (!File.Exists(AnwenderDatDatei))
        {
            Fehlermeldung = "Die Datei \"" + AnwenderDatDatei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ermittelt die Programmfunktion des Assistenten aus dem -start-Parameter.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <returns>Programmfunktion</returns>
    private ProgramFunction ParseProgrammArgumenteDesAssistenten(string s)
    {
        // Maps the number after '-start:' to a function; for example '-start:10' gives
        // StammdatenUpdate. Only 0, 1, 2, 3, 4, 10 and 20 are accepted. Any other number, or text
        // such as '-start:x', falls through to the error at the end.
        const string praefix = "-start:";

        if (!s.StartsWith(praefix, StringComparison.OrdinalIgnoreCase))
        {
            Fehlermeldung = "Das Argument beginnt nicht mit \"-start:\"!";
            return ProgramFunction.UngueltigesArgument;
        }

        // '-start:' with nothing after it is rejected before any number is parsed.
        if (s.Length <= praefix.Length)
        {
            Fehlermeldung = "Das Argument \"" + s + "\" benötigt weitere Argumente!";
            return ProgramFunction.UngueltigesArgument;
        }

        // Surrounding whitespace is trimmed, so '-start: 3' maps like '-start:3'.
        var wert = s[praefix.Length..].Trim();
        if (int.TryParse(wert, out var nummer))
        {
            switch (nummer)
            {
                case 0:
                    return ProgramFunction.ZertifikatAntragErster;
                case 1:
                    return ProgramFunction.VersandartAendern;
                case 2:
                    return ProgramFunction.ZertifikatsAntragVonKopie;
                case 3:
                    return ProgramFunction.ZertifizierungsantwortEinlesen;
                case 4:
                    return ProgramFunction.AnnahmestellenEinlesen;
                case 10:
                    return ProgramFunction.StammdatenUpdate;
                case 20:
                    return ProgramFunction.ZertifikatsAntragFolge;
            }
        }

        Fehlermeldung = $"Das Argument \"{wert}\" bei \"{s}\" ist ungültig!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt anhand der Dateiendung, welche Datei beim -work-Parameter verarbeitet werden soll.
    /// </summary>
    private ProgramFunction ParseProgArgWork(string[] args, int startAt)
    {
        // args holds the option name at startAt and the file at startAt+1. The file must exist
        // before its extension decides the function. The checks run in this order: .agv/.key, the
        // variant's backup extension, .p7c, .imp, then .crp, which is refused with the variant
        // name.
        if (startAt + 1 >= args.Length)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt weitere Argumente!";
            return ProgramFunction.UngueltigesArgument;
        }

        var datei = args[startAt + 1].Replace("\"", string.Empty).Trim();
        if (!File.Exists(datei))
        {
            Fehlermeldung = "Die Datei \"" + datei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
            return ProgramFunction.UngueltigesArgument;
        }

        // Annahmestellen files are checked against the variant in ParseProgArgAgvKey, which
        // receives the index of the file itself rather than of the option.
        if (IsAgvKeyFile(datei))
        {
            return ParseProgArgAgvKey(args, startAt + 1);
        }

        // A .dag file under LE, or a .dle file under AG, is not treated as a backup here. It falls
        // through the remaining checks to the generic error.
        if (IsBackupFile(datei))
        {
            BackupDatei = datei;
            return ProgramFunction.SicherungWiederherstellen;
        }

        if (datei.EndsWith(".p7c", StringComparison.OrdinalIgnoreCase))
        {
            PrivaterSchluesselDatei = datei;
            return ProgramFunction.PrivatenSchluesselVerarbeiten;
        }

        if (datei.EndsWith(".imp", StringComparison.OrdinalIgnoreCase))
        {
            NeuerSchluesselDatei = datei;
            return ProgramFunction.ImportNeuerSchluessel;
        }

        if (datei.EndsWith(".crp", StringComparison.OrdinalIgnoreCase))
        {
            Fehlermeldung = $"Die Datei \"{datei}\" kann nicht mehr mit {Variante.Name} verarbeitet werden!";
            return ProgramFunction.UngueltigesArgument;
        }

        Fehlermeldung = $"Die Datei \"{datei}\" ist für das Argument \"{args[startAt]}\" nicht zulässig!";
        return ProgramFunction.UngueltigesArgument;
    }

    private static bool IsAgvKeyFile(string datei)
    {
        // Accepts both extensions whatever the variant; ParseProgArgAgvKey checks which one fits
        // the variant.
        return datei.EndsWith(".agv", StringComparison.OrdinalIgnoreCase)
               || datei.EndsWith(".key", StringComparison.OrdinalIgnoreCase);
    }

    private bool IsBackupFile(string datei)
    {
        // Each variant has its own backup extension: .dag only for AG and .dle only for LE. Any
        // other variant accepts neither.
        return (datei.EndsWith(".dag", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.AG)
               || (datei.EndsWith(".dle", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.LE);
    }

    /// <summary>
    /// Zerlegt die Parameter des Hauptprogramms und versieht die Properties mit entsprechenden Werten.
    /// </summary>
    /// <param name="args">vom Aufrufer übergebene Parameter</param>
    private ProgramFunction ParseProgrammArgumenteVonDakota(string[] args)
    {
        // Like the assistant parser, starts from Ungueltig, so the first function argument is
        // taken and any later one makes the whole parse fail.
        Programmfunktion = ProgramFunction.Ungueltig;
        var fehler = false;
        string? fehlerText = null;
        var stopParsing = false;

        var argsList = NormalizeArguments(args);

        // Argument folgt auf eine bereits ermittelte Programmfunktion
        void ArgumentUngueltig(string argument)
        {
            fehler = true;
            fehlerText = $"Das Argument \"-{argument}\" ist ungültig!";
            Programmfunktion = ProgramFunction.UngueltigesArgument;
        }

        // Programmfunktion ohne weitere Werte setzen
        void SetzeProgrammfunktion(string argument, ProgramFunction funktion, bool dialog)
        {
            if (Programmfunktion != ProgramFunction.Ungueltig)
            {
                ArgumentUngueltig(argument);
                return;
            }

            if (dialog)
            {
                IsDialogModus = true;
            }
            else
            {
                IsExecuteModus = true;
            }

            Programmfunktion = funktion;
        }

        // Programmfunktion, die nur in der Arbeitgeber-Variante zulässig ist
        void SetzeVariantenFunktion(string argument, ProgramFunction funktion)
        {
            // Dialog mode is set even when the variant refuses the option, so the failed parse
            // still carries dialog mode along with UngueltigesArgument. Only AG accepts these
            // functions.
            if (Programmfunktion != ProgramFunction.Ungueltig)
            {
                ArgumentUngueltig(argument);
                return;
            }

            IsDialogModus = true;
            if (Variante.VarianteTyp == DakotaVariante.AG)
            {
                Programmfunktion = funktion;
                return;
            }

            Programmfunktion = ProgramFunction.UngueltigesArgument;
            fehler = true;
            fehlerText = $"Das Argument \"-{argument}\" ist in {Variante.Name} ungültig!";
        }

        // Argument, das nicht mehr unterstützt wird
        void NichtMehrUnterstuetzt(string argument)
        {
            // -p and -v are refused but still set dialog mode, like the options that only AG
            // accepts.
            if (Programmfunktion != ProgramFunction.Ungueltig)
            {
                ArgumentUngueltig(argument);
                return;
            }

            IsDialogModus = true;
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            fehler = true;
            fehlerText = $"Das Argument \"-{argument}\" wird nicht mehr untersützt!";
        }

        // Argument zum Setzen des Verschlüsselungsverfahrens, das nicht mehr unterstützt wird
        void VerfahrenNichtMehrUnterstuetzt(string argument)
        {
            // Unlike the other helpers, this one neither checks for an earlier function nor sets a
            // mode. It fails the parse whatever came before.
            fehler = true;
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            fehlerText = $"Das Argument \"-{argument}\" zum Setzen des Verschlüsselungsverfahrens wird nicht mehr untersützt!";
        }

        var opt = new Mono.Options.OptionSet
        {
            { "a", _ => SetzeProgrammfunktion("a", ProgramFunction.Assistent, true) },
            {
                "backupd:", v =>
                {
                    // Same effect as the assistant's backupd handler, written inline here instead
                    // of through SetzeMitWert.
                    if (Programmfunktion != ProgramFunction.Ungueltig)
                    {
                        ArgumentUngueltig("backupd");
                        return;
                    }

                    IsDialogModus = true;
                    var backupArgs = v != null
                        ? new List<string> { "-backupd", v }
                        : new List<string> { "-backupd" };
                    Programmfunktion = ParseProgArgBackupD(backupArgs, 0);
                    stopParsing = true;
                }
            },
            { "e", _ => SetzeProgrammfunktion("e", ProgramFunction.Entschluesseln, false) },
            { "es", _ => SetzeVariantenFunktion("es", ProgramFunction.StatusabfrageKomServerErstellen) },
            { "k", _ => SetzeProgrammfunktion("k", ProgramFunction.KurzprotokollAnzeigen, true) },
            { "o", _ => SetzeProgrammfunktion("o", ProgramFunction.OptionenAnzeigen, true) },
            { "p", _ => NichtMehrUnterstuetzt("p") },
            { "v", _ => NichtMehrUnterstuetzt("v") },
            { "ru", _ => SetzeVariantenFunktion("ru", ProgramFunction.RueckmeldungenVerwalten) },
            { "rv", _ => SetzeVariantenFunktion("rv", ProgramFunction.VersicherungsnummernAnzeigen) },
            { "s", _ => SetzeProgrammfunktion("s", ProgramFunction.ZertifikatsstatusAbfragen, false) },
            { "save", _ => SetzeProgrammfunktion("save", ProgramFunction.SicherungErstellen, true) },
            { "x", _ => SetzeProgrammfunktion("x", ProgramFunction.Verarbeiten, false) },
            {
                "z:", v =>
                {
                    // '-z' alone opens certificate selection in dialog mode. With a value,
                    // ParseProgArgZ requires the variant's prefix and sets execute mode. In both
                    // cases stopParsing suppresses complaints about later unknown tokens.
                    if (Programmfunktion != ProgramFunction.Ungueltig)
                    {
                        ArgumentUngueltig("z");
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(v))
                    {
                        IsDialogModus = true;
                        Programmfunktion = ProgramFunction.ZertifikatAuswaehlen;
                    }
                    else
                    {
                        Programmfunktion = ParseProgArgZ(new[] { "-z", v }, 0);
                    }

                    stopParsing = true;
                }
            },
            { "staup", _ => SetzeProgrammfunktion("staup", ProgramFunction.StammdatenUpdateAutomatisch, false) },
            { "ignken", _ => IgnoriereVerfahrensKennungen = true },
            { "progress", _ => FortschrittsDialogFuerExtraAnzeigen = true },
            { "send_alternativ", _ => SendePerEmailWennExtraFehlschlaegt = true },
            { "pkcs", _ => VerfahrenNichtMehrUnterstuetzt("pkcs") },
            { "pkcs#7", _ => VerfahrenNichtMehrUnterstuetzt("pkcs#7") },
            { "pkcs7", _ => VerfahrenNichtMehrUnterstuetzt("pkcs7") },
            { "pem", _ => VerfahrenNichtMehrUnterstuetzt("pem") },
            {
                "crypt=", v =>
                {
                    // -crypt chooses no function; it only records a recipient ID. For example,
                    // '-crypt12345678' is normalized to '-crypt:12345678' and arrives here as
                    // '12345678'. An empty result means that ParseProgArgCrypt refused the ID and
                    // has already written Fehlermeldung.
                    VerschluesselnFuerId = ParseProgArgCrypt("-crypt" + v);
                    if (string.IsNullOrWhiteSpace(VerschluesselnFuerId))
                    {
                        fehler = true;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            }
        };

        List<string> unknown;
        try
        {
            unknown = opt.Parse(argsList);
        }
        catch (OptionException ex)
        {
            fehler = true;
            fehlerText = ex.Message;
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            unknown = [];
        }

        // Without a function, only the first leftover token is examined. If it is a valid,
        // existing path, that file is decrypted in OLE mode; for example, a single argument
        // 'C:\in\daten' gives DateiEntschluesseln. Any further leftover tokens are then ignored.
        if (!fehler && !stopParsing)
        {
            if (Programmfunktion == ProgramFunction.Ungueltig)
            {
                // ein einzelnes unbekanntes Argument wird als zu entschlüsselnde Datei behandelt
                if (unknown.Count > 0)
                {
                    var argument = unknown[0];
                    var datei = argument.Replace("\"", string.Empty).Trim();
                    // A token that fails IsPathValid gets the generic invalid-argument message. A
                    // well-formed path that does not exist gets the missing-file message instead.
                    if (!string.IsNullOrWhiteSpace(datei) && SolratiaFunctions.SolratiaFunctions.IsPathValid(datei))
                    {
                        if (File.Exists(datei))
                        {
                            IsOleModus = true;
                            VerschluesselteDatei = datei;
                            Programmfunktion = ProgramFunction.DateiEntschluesseln;
                        }
                        else
                        {
                            Programmfunktion = ProgramFunction.UngueltigesArgument;
                            fehler = true;
                            fehlerText = "Die verschlüsselte Datei \"" + datei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
                        }
                    }
                    else
                    {
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                        fehler = true;
                        fehlerText = "Das Argument \"" + argument + "\" ist ungültig!";
                    }
                }
            }
            else if (unknown.Count > 0)
            {
                // In the main program, once a function has been chosen, any leftover token makes
                // the whole parse fail. The assistant parser behaves differently here.
                fehler = true;
                fehlerText = $"Das Argument \"{string.Join(" ", unknown)}\" ist ungültig!";
                Programmfunktion = ProgramFunction.UngueltigesArgument;
            }
        }

        if (fehler && !string.IsNullOrWhiteSpace(fehlerText))
        {
            Fehlermeldung = fehlerText;
        }

        SetExitCode();

        return Programmfunktion;
    }

    /// <summary>
    /// Prüft, ob die Datei mit Annahmestellen zur aktuellen Variante passt.
    /// </summary>
    private ProgramFunction ParseProgArgAgvKey(string[] args, int startAt)
    {
        // Quotes are removed again in case the token still contains any. .agv is accepted only
        // under AG and .key only under LE, so for example 'stellen.key' under AG is refused with
        // the variant name.
        var datei = args[startAt].Replace("\"", string.Empty).Trim();

        if ((datei.EndsWith(".agv", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.AG)
            || (datei.EndsWith(".key", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.LE))
        {
            AnnahmestellenDatei = datei;
            return ProgramFunction.AnnahmestellenEinlesen;
        }

        Fehlermeldung = $"Die Datei \"{datei}\" kann mit \"{Variante.Name}\" nicht verarbeitet werden!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt die Ergebnisdatei für die Sicherung beim Deinstallieren.
    /// </summary>
    private ProgramFunction ParseProgArgBackupD(IList<string> args, int startAt)
    {
        // Cannot fail: a missing or invalid path only leaves BackupErgebnisDatei empty, and the
        // function is always the uninstall backup.
        if (startAt + 1 < args.Count)
        {
            var datei = args[startAt + 1].Replace("\"", string.Empty).Trim();
            if (SolratiaFunctions.SolratiaFunctions.IsPathValid(datei))
            {
                BackupErgebnisDatei = datei;
                return ProgramFunction.SicherungErstellenBeimDeinstallieren;
            }
        }

        BackupErgebnisDatei = string.Empty;
        return ProgramFunction.SicherungErstellenBeimDeinstallieren;
    }

    /// <summary>
    /// Ermittelt das optionale Zielverzeichnis für eine unbeaufsichtigte Sicherung.
    /// </summary>
    private ProgramFunction ParseProgArgBackupU(string[] args, int startAt)
    {
        // No value means a backup without a chosen directory. A given value must pass IsPathValid;
        // otherwise the argument is rejected and BackupVerzeichnis stays empty.
        if (startAt + 1 >= args.Length)
        {
            return ProgramFunction.SicherungErstellen;
        }

        var verzeichnis = args[startAt + 1].Replace("\"", string.Empty).Trim();
        if (SolratiaFunctions.SolratiaFunctions.IsPathValid(verzeichnis))
        {
            BackupVerzeichnis = verzeichnis;
            return ProgramFunction.SicherungErstellen;
        }

        Fehlermeldung = "Das Zielverzeichnis \"" + verzeichnis + "\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
        return ProgramFunction.UngueltigesArgument;
    }

    private int ParseProgArgCopy(string s)
    {
        // Thin wrappers that fix the prefix; ParseProgArgNummer applies the rules.
        return ParseProgArgNummer(s, "-copy");
    }

    private int ParseProgArgZert(string s)
    {
        return ParseProgArgNummer(s, "-zert");
    }

    /// <summary>
    /// Liest die positive Ganzzahl hinter dem Präfix eines Arguments.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <param name="praefix">erwartetes Präfix</param>
    /// <returns>Zahl oder 0 im Fehlerfall</returns>
    private int ParseProgArgNummer(string s, string praefix)
    {
        // s must start with the prefix, ignoring case. The rest, trimmed, must parse as an int
        // above zero: '-copy7' gives 7. '-copy', '-copy0', '-copy-3', '-copyx' and numbers beyond
        // the int range all give 0 with a message, so 0 means failure to every caller.
        if (!s.StartsWith(praefix, StringComparison.OrdinalIgnoreCase))
        {
            Fehlermeldung = $"Das Argument beginnt nicht mit \"{praefix}\"!";
            return 0;
        }

        if (s.Length > praefix.Length && int.TryParse(s[praefix.Length..].Trim(), out var nummer) && nummer > 0)
        {
            return nummer;
        }

        Fehlermeldung = "Nach dem Argument \"" + s + "\" muss eine positive Ganzzahl folgen!";
        return 0;
    }

    /// <summary>
    /// Ermittelt die Kennung des Empfängers aus dem -crypt-Parameter.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <returns>Kennung oder leerer String im Fehlerfall</returns>
    private string ParseProgArgCrypt(string s)
    {
        // Checks the ID against the variant: AG expects an 8-digit Arbeitgebernummer, every other
        // variant a 9-digit Institutionskennzeichen. The ID passes if either the specific
        // validator or IdNummer.IsValid with that length and label accepts it. Only then is the
        // recipient flag set.
        const string praefix = "-crypt";

        if (!s.StartsWith(praefix, StringComparison.OrdinalIgnoreCase))
        {
            Fehlermeldung = "Das Argument beginnt nicht mit \"-crypt\"!";
            return string.Empty;
        }

        var kennung = s[praefix.Length..].Trim();
        if (string.IsNullOrWhiteSpace(kennung))
        {
            Fehlermeldung = "Das Argument \"-crypt\" muss eine Kennung enthalten!";
            return string.Empty;
        }

        var istArbeitgeber = Variante.VarianteTyp == DakotaVariante.AG;
        var laenge = istArbeitgeber ? 8 : 9;
        var bezeichnung = istArbeitgeber ? "Arbeitgebernummer" : "Institutionskennzeichen";
        var gueltig = istArbeitgeber
            ? ArbeitgeberNummer.IsValid(kennung)
            : InstitutionsKennzeichen.IsValid(kennung);

        if (gueltig || IdNummer.IsValid(kennung, laenge, bezeichnung, out _))
        {
            VerschluesselnFuerBestimmtenEmpfaenger = true;
            return kennung;
        }

        // The message uses 'ein' before the AG term and 'eine' otherwise, and states the expected
        // length.
        Fehlermeldung = $"Das Argument \"{praefix}\" muss ein{(istArbeitgeber ? "" : "e")} {laenge}-stellige {bezeichnung} enthalten!";
        return string.Empty;
    }

    /// <summary>
    /// Zerlegt den -daten-Parameter und gibt dessen Werte an die entsprechenden Property-Methoden weiter.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <returns>Name- und Pfad der anwender.dat</returns>
    private string ParseProgArgDaten(string s)
    {
        // Accepts only '-daten:' followed by a path that, after quotes are removed, ends in
        // 'anwender.dat' in any case and exists. For example, '-daten:"C:\x\Anwender.DAT"' yields
        // 'C:\x\Anwender.DAT'. Each failure writes its own message and returns an empty string.
        if (s.StartsWith("-daten:", StringComparison.OrdinalIgnoreCase))
        {
            if (s.Length > "-daten:".Length)
            {
                var datendatei = s["-daten:".Length..].Trim();
                // Anführungszeichen entfernen, falls vorhanden
                datendatei = datendatei.Replace("\"", string.Empty).Trim();
                if (datendatei.EndsWith("anwender.dat", StringComparison.OrdinalIgnoreCase))
                {
                    if (File.Exists(datendatei))
                    {
                        return datendatei;
                    }
                    else
                    {
                        Fehlermeldung = "Die Datei \"" + datendatei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
                        return string.Empty;
                    }
                }
                else
                {
                    Fehlermeldung = "Die Datei \"" + datendatei + "\" ist als Argument nicht zulässig!";
                }
            }
            else
            {
                Fehlermeldung = "Das Argument \"" + s + "\" benötigt den Pfadnamen der \"anwender.dat\"!";
            }
        }
        else
        {
            Fehlermeldung = "Das Argument beginnt nicht mit \"-daten:\"!";
        }
        return string.Empty;
    }

    /// <summary>
    /// Ermittelt die Programmfunktion der Zertifikatsverwaltung aus dem -n-Parameter.
    /// </summary>
    /// <param name="s">Argument</param>
    /// <returns>Programmfunktion</returns>
    private ProgramFunction ParseProgArgN(string s)
    {
        // Certificate management accepts only 0, 2 and 20. For example, '-n:1', which the
        // assistant's -start would accept, is refused here.
        const string praefix = "-n:";

        if (!s.StartsWith(praefix, StringComparison.OrdinalIgnoreCase))
        {
            Fehlermeldung = "Das Argument beginnt nicht mit \"-n:\"!";
            return ProgramFunction.UngueltigesArgument;
        }

        if (s.Length <= praefix.Length)
        {
            Fehlermeldung = "Das Argument \"" + s + "\" benötigt weitere Argumente!";
            return ProgramFunction.UngueltigesArgument;
        }

        var wert = s[praefix.Length..].Trim();
        if (int.TryParse(wert, out var nummer))
        {
            switch (nummer)
            {
                case 0:
                    return ProgramFunction.ZertifikatAntragErster;
                case 2:
                    return ProgramFunction.ZertifikatsAntragVonKopie;
                case 20:
                    return ProgramFunction.ZertifikatsAntragFolge;
            }
        }

        Fehlermeldung = $"Das Argument \"{wert}\" bei \"{s}\" ist ungültig!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt Sicherungsdatei und optionales Zielverzeichnis für die Wiederherstellung.
    /// </summary>
    private ProgramFunction ParseProgArgRestoreE(string[] args, int startAt)
    {
        // args[startAt] is the option name. The following elements are taken in order: the first
        // non-blank one is the backup file, the next non-blank one the target directory, and any
        // further ones are ignored.
        if (startAt + 1 >= args.Length)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt den Pfadnamen der Sicherungsdatei und optional ein Zielverzeichnis für die Sicherung!";
            return ProgramFunction.UngueltigesArgument;
        }

        var sicherungsDatei = string.Empty;
        var zielVerzeichnis = string.Empty;
        for (var i = startAt + 1; i < args.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(sicherungsDatei))
            {
                sicherungsDatei = args[i];
            }
            else if (string.IsNullOrWhiteSpace(zielVerzeichnis))
            {
                zielVerzeichnis = args[i];
            }
        }

        // The extension is searched anywhere in the string, not only at its end. A match at index
        // 0 also fails, so the name needs at least one character before '.dag' or '.dle'. The
        // variant is not checked until IsBackupFile runs after the existence check.
        var endung = sicherungsDatei.IndexOf(".dag", StringComparison.OrdinalIgnoreCase);
        if (endung < 0)
        {
            endung = sicherungsDatei.IndexOf(".dle", StringComparison.OrdinalIgnoreCase);
        }

        if (endung <= 0)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt den Pfadnamen der Sicherungsdatei!";
            return ProgramFunction.UngueltigesArgument;
        }

        sicherungsDatei = sicherungsDatei.Replace("\"", string.Empty);
        zielVerzeichnis = zielVerzeichnis.Replace("\"", string.Empty);

        // A missing file sets exit code 20 here, which SetExitCode keeps. An existing file of the
        // wrong variant leaves the code at 0, so it later becomes 14.
        if (File.Exists(sicherungsDatei))
        {
            if (IsBackupFile(sicherungsDatei))
            {
                BackupDatei = sicherungsDatei;
                // This writes the instance's Programmfunktion, which SetzeMitWert has ensured is
                // still Ungueltig. The check below reads it back to decide whether to continue.
                Programmfunktion = ProgramFunction.SicherungWiederherstellen;
            }
            else
            {
                Programmfunktion = ProgramFunction.UngueltigesArgument;
                Fehlermeldung = $"Die Datei \"{sicherungsDatei}\" ist für das Wiederherstellen einer Sicherung mit {Variante.Name} nicht geeignet!";
            }
        }
        else
        {
            ExitCode = 20;
            Fehlermeldung = "Die Sicherungsdatei \"" + sicherungsDatei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
        }

        if (Programmfunktion != ProgramFunction.SicherungWiederherstellen)
        {
            return ProgramFunction.UngueltigesArgument;
        }

        // An invalid target directory turns an otherwise valid restore into an error. A blank one
        // leaves RestoreVerzeichnis empty.
        if (!string.IsNullOrWhiteSpace(zielVerzeichnis))
        {
            if (SolratiaFunctions.SolratiaFunctions.IsPathValid(zielVerzeichnis))
            {
                RestoreVerzeichnis = zielVerzeichnis;
            }
            else
            {
                Programmfunktion = ProgramFunction.UngueltigesArgument;
                Fehlermeldung = "Das Zielverzeichnis \"" + zielVerzeichnis + "\" enthält keinen gültigen Verzeichnisnamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
            }
        }

        return Programmfunktion;
    }

    /// <summary>
    /// Ermittelt die Sicherungsdatei für eine unbeaufsichtigte Wiederherstellung.
    /// </summary>
    private ProgramFunction ParseProgArgRestoreU(string[] args, int startAt)
    {
        // Only the file after the option is read; ParseProgArgRestoreE is the variant that also
        // takes a target directory.
        if (startAt + 1 >= args.Length)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt den Pfadnamen der Sicherungsdatei!";
            return ProgramFunction.UngueltigesArgument;
        }

        var datei = args[startAt + 1].Replace("\"", string.Empty).Trim();
        if (!File.Exists(datei))
        {
            // Only a missing file gets exit code 20; a file of the wrong variant ends with the 14
            // from SetExitCode.
            ExitCode = 20;
            Fehlermeldung = "Die Sicherungsdatei \"" + datei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
            return ProgramFunction.UngueltigesArgument;
        }

        if (IsBackupFile(datei))
        {
            BackupDatei = datei;
            return ProgramFunction.SicherungWiederherstellen;
        }

        Fehlermeldung = $"Die Datei \"{datei}\" ist für das Wiederherstellen einer Sicherung mit {Variante.Name} nicht geeignet!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt die Stammdatendatei für ein Stammdatenupdate.
    /// </summary>
    private ProgramFunction ParseProgArgSdu(string[] args, int startAt)
    {
        // The file must exist and have the variant's master-data extension: .dua for AG, .due for
        // LE.
        if (startAt + 1 >= args.Length)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt weitere Argumente!";
            return ProgramFunction.UngueltigesArgument;
        }

        var datei = args[startAt + 1].Replace("\"", string.Empty).Trim();
        if (!File.Exists(datei))
        {
            Fehlermeldung = "Die Datei \"" + datei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
            return ProgramFunction.UngueltigesArgument;
        }

        if ((datei.EndsWith(".dua", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.AG)
            || (datei.EndsWith(".due", StringComparison.OrdinalIgnoreCase) && Variante.VarianteTyp == DakotaVariante.LE))
        {
            StammdatenDatei = datei;
            return ProgramFunction.StammdatenupdateMitDatei;
        }

        Fehlermeldung = $"Die Datei \"{datei}\" ist für das Argument \"{args[startAt]}\" nicht zulässig!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt die Datei mit Annahmestellen beim -u-Parameter.
    /// </summary>
    private ProgramFunction ParseProgArgU(string[] args, int startAt)
    {
        // Unlike -work, only Annahmestellen files are allowed. Existence is checked first, so a
        // missing .agv file gets the missing-file message rather than the variant message.
        if (startAt + 1 >= args.Length)
        {
            Fehlermeldung = "Das Argument \"" + args[startAt] + "\" benötigt weitere Argumente!";
            return ProgramFunction.UngueltigesArgument;
        }

        var datei = args[startAt + 1].Replace("\"", string.Empty).Trim();
        if (!File.Exists(datei))
        {
            Fehlermeldung = "Die Datei \"" + datei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
            return ProgramFunction.UngueltigesArgument;
        }

        if (IsAgvKeyFile(datei))
        {
            return ParseProgArgAgvKey(args, startAt + 1);
        }

        Fehlermeldung = $"Die Datei \"{datei}\" ist für das Argument \"{args[startAt]}\" nicht zulässig!";
        return ProgramFunction.UngueltigesArgument;
    }

    /// <summary>
    /// Ermittelt die ID des neuen Standardzertifikats aus dem -z-Parameter.
    /// </summary>
    private ProgramFunction ParseProgArgZ(string[] args, int startAt)
    {
        // With only the option name present, falls back to certificate selection in dialog mode.
        // With an ID, execute mode is set before the ID is checked, so a rejected ID still leaves
        // execute mode on.
        if (startAt + 1 >= args.Length)
        {
            IsDialogModus = true;
            return ProgramFunction.ZertifikatAuswaehlen;
        }

        IsExecuteModus = true;
        var istArbeitgeber = Variante.VarianteTyp == DakotaVariante.AG;
        var istLeistungserbringer = Variante.VarianteTyp == DakotaVariante.LE;
        var praefix = istArbeitgeber ? "BN" : "IK";
        var id = args[startAt + 1].Trim();

        // The ID must begin with 'BN' under AG or 'IK' under LE, ignoring case, and the rest must
        // pass the matching validator. For example, 'bn12345678' leaves '12345678' for
        // ArbeitgeberNummer.IsValid. Under any other variant neither test matches and the 'IK'
        // message is given.
        if ((istArbeitgeber && id.StartsWith("BN", StringComparison.OrdinalIgnoreCase))
            || (istLeistungserbringer && id.StartsWith("IK", StringComparison.OrdinalIgnoreCase)))
        {
            id = id.Substring(2).Trim();
        }
        else
        {
            Fehlermeldung = $"Das Argument nach \"{args[startAt]}\" muss mit \"{praefix}\" beginnen!";
            return ProgramFunction.UngueltigesArgument;
        }

        if ((istArbeitgeber && ArbeitgeberNummer.IsValid(id))
            || (istLeistungserbringer && InstitutionsKennzeichen.IsValid(id)))
        {
            IdStandardZertifikat = id;
            return ProgramFunction.StandardZertifikatSetzen;
        }

        Fehlermeldung = $"Das Argument \"{args[startAt + 1]}\" muss nach \"{praefix}\" eine {(istArbeitgeber ? 8 : 9)}-stellige ID (Betriebsnummer, Absendernummer, Zahlstellennummer oder Institutionskennzeichen) enthalten!";
        return ProgramFunction.UngueltigesArgument;
    }

    private void SetExitCode()
    {
        // A code already set by a helper, such as 20 for a missing backup file, takes precedence.
        // 14 is written only while the code is still 0 and the function is one of the two invalid
        // values; valid functions never change the code here.
        if (ExitCode == 0)
        {
            switch (Programmfunktion)
            {
                case ProgramFunction.Ungueltig:
                case ProgramFunction.UngueltigesArgument:
                    ExitCode = 14; // defaultmaessiger ungueltiger Exit-Code (fuer parallele Anwendung)
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Anpassung der Programmfunktion ("Programmstart-bezogene Pre-Flight-Checks").
    /// </summary>
    /// <param name="progArgOriginal">ProgArg mit Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="certificateStatus">Der gerade ermittelte CertificateStatus</param>
    /// <param name="zertifikate">Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Modifizierte ProgArg</returns>
    [SuppressMessage("Major Code Smell", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = "<Pending>")]
    public ProgArg? ModifiziereProgrammFunktion(ProgArg progArgOriginal, CertificateStatus certificateStatus,
        Konfiguration.Zertifikate? zertifikate, out string err)
    {
        // Chooses by the kind stored in the given instance, not in this one, and passes
        // zertifikate only to the two branches that read it. For an unknown kind, both outcomes of
        // the conditional are null, so its only effect is assigning err.
        return progArgOriginal.Programmtyp switch
        {
            ProgramKind.Assistent => ModifiziereProgrammFunktionAssistent(progArgOriginal, certificateStatus, zertifikate, out err),
            ProgramKind.Dakota => ModifiziereProgrammFunktionDakota(progArgOriginal, certificateStatus, zertifikate, out err),
            ProgramKind.Zertifikatsverwaltung => ModifiziereProgrammFunktionZertProfile(progArgOriginal, certificateStatus, out err),
            _ => string.IsNullOrWhiteSpace(err =
                $"Der Programmtyp enthält den ungültigen Wert \"{progArgOriginal.Programmtyp}\"")
                ? null
                : null
        };
    }

    /// <summary>
    /// Anpassung der Programmfunktion für den Assistenten ("Programmstart-bezogene Pre-Flight-Checks").
    /// </summary>
    /// <param name="progArgOriginal">ProgArg mit Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="certificateStatus">Der gerade ermittelte CertificateStatus</param>
    /// <param name="zertifikate">Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Modifizierte ProgArg</returns>
    [SuppressMessage("Major Code Smell", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = "<Pending>")]
    private ProgArg? ModifiziereProgrammFunktionAssistent(ProgArg progArgOriginal, CertificateStatus certificateStatus,
        Konfiguration.Zertifikate? zertifikate, out string err)
    {
        // Returns the original instance, a new invalid instance with an exit code and the original
        // mode flags, or null with err for combinations not listed. New instances start from
        // Initialisierung, so their paths, numbers and Programmtyp are reset.
        err = string.Empty;

        switch (progArgOriginal.Programmfunktion)
        {
            case ProgramFunction.AnnahmestellenEinlesen:
            case ProgramFunction.ImportNeuerSchluessel:
                // Reading Annahmestellen or importing a key is allowed once setup is complete or
                // certificates are merely too few. A missing setup or an expired one gives exit
                // code 20, a pending request 6.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.ZuWenigZertifikate:
                        return progArgOriginal;

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.Abgelaufen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 20,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 6,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            case ProgramFunction.PrivatenSchluesselVerarbeiten:
            case ProgramFunction.ZertifizierungsantwortEinlesen:
                // Starts from the overall status but switches to
                // ZertifizierungsAntwortNichtEingelesen as soon as any listed certificate has a
                // request in that state. One pending answer therefore allows these functions even
                // when the overall status would refuse them. zertifikate must not be null on this
                // path.
                var checkCert = certificateStatus;
                foreach (var zert in zertifikate!.ZertifikatsListe)
                {
                    if (zert.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen)
                    {
                        // The cast with the null-forgiving operator is safe to rely on, because
                        // the comparison just above already guarantees ZertifizierungsAntwortNichtEingelesen.
                        checkCert = (CertificateStatus)zert.Antrag.CertificateStatus!;
                        break;
                    }
                }

                switch (checkCert)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZuWenigZertifikate:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return progArgOriginal;

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.Abgelaufen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 20,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            case ProgramFunction.SicherungErstellen:
            case ProgramFunction.SicherungErstellenBeimDeinstallieren:
                // An ordinary backup needs at least one certificate and otherwise yields exit code
                // 20; the uninstall backup passes even with none. zertifikate must not be null on
                // this path.
                if (zertifikate!.AnzahlZertifikate == 0 &&
                    progArgOriginal.Programmfunktion == ProgramFunction.SicherungErstellen)
                {
                    return new ProgArg(Helper, progArgOriginal.Variante)
                    {
                        Programmfunktion = ProgramFunction.Ungueltig,
                        ExitCode = 20,
                        IsDialogModus = progArgOriginal.IsDialogModus,
                        IsExecuteModus = progArgOriginal.IsExecuteModus,
                        IsOleModus = progArgOriginal.IsOleModus
                    };
                }

                return progArgOriginal;

            case ProgramFunction.SicherungWiederherstellen:
            case ProgramFunction.ZertifikatAntragErster:
                return progArgOriginal;

            // Master-data updates run only when setup is complete or expired. Otherwise the exit
            // code is 6 for an unread certification answer and 20 for every other status.
            case ProgramFunction.StammdatenUpdate:
            case ProgramFunction.StammdatenUpdateAutomatisch:
            case ProgramFunction.StammdatenupdateMitDatei:
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Abgelaufen:
                        return progArgOriginal;

                    default:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = (certificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen ? 6 : 20),
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };
                }

            // Follow-up and copied requests need a complete or expired configuration; any other
            // status gives 20.
            case ProgramFunction.ZertifikatsAntragFolge:
            case ProgramFunction.ZertifikatsAntragVonKopie:
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Abgelaufen:
                        return progArgOriginal;

                    default:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 20,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };
                }

            // Changing the delivery method is refused with 20 only when no request exists, the
            // status is unknown or the private key is missing; every other status keeps the
            // original.
            case ProgramFunction.VersandartAendern:
                switch (certificateStatus)
                {
                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 20,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        return progArgOriginal;
                }

            // Any function not listed above yields null with err.
            default:
                err = $"Die Programmfunktion enthält den ungültigen Wert \"{progArgOriginal.Programmfunktion}\"";
                return null;
        }
    }

    /// <summary>
    /// Modifizieren der Programmfunktion für das Hauptprogramm ("Programmstart-bezogene Pre-Flight-Checks").
    /// </summary>
    /// <param name="progArgOriginal">ProgArg mit Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="certificateStatus">Der gerade ermittelte CertificateStatus</param>
    /// <param name="zertifikate">Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Modifizierte ProgArg</returns>
    [SuppressMessage("Major Code Smell", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = "<Pending>")]
    private ProgArg? ModifiziereProgrammFunktionDakota(ProgArg progArgOriginal, CertificateStatus certificateStatus,
        Konfiguration.Zertifikate? zertifikate, out string err)
    {
        // Functions that need a finished setup are refused here through Unkonfiguriert with exit
        // code 10. Unlike in the assistant, -a and a plain start are redirected to another
        // function instead of becoming invalid.
        err = string.Empty;

        switch (progArgOriginal.Programmfunktion)
        {
            case ProgramFunction.Assistent:
                // For -a, the status decides what actually runs. A finished setup ends the
                // program, too few certificates lead to reading Annahmestellen, and a missing or
                // expired setup leads to a first request. A pending request leads to reading the
                // answer with kind Assistent. All of these use exit code 0.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Beenden,
                            ExitCode = 0,  // success
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.ZuWenigZertifikate:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.AnnahmestellenEinlesen,
                            ExitCode = 0,  // success
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.Abgelaufen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.ZertifikatAntragErster,
                            ExitCode = 0,  // success
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.ZertifizierungsantwortEinlesen,
                            Programmtyp = ProgramKind.Assistent,  // interner Aufruf im Assistenten-Modus
                            ExitCode = 0,  // success
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            case ProgramFunction.DateiEntschluesseln:
            case ProgramFunction.Entschluesseln:
            case ProgramFunction.Verarbeiten:
                // Processing and decryption need a complete configuration; any other status ends
                // the program through Unkonfiguriert.
                if (certificateStatus == CertificateStatus.FertigKonfiguriert)
                {
                    return progArgOriginal;
                }
                else
                {
                    return Unkonfiguriert(progArgOriginal);
                }

            // The functions that only AG accepts follow the same rule.
            case ProgramFunction.RueckmeldungenVerwalten:
            case ProgramFunction.StatusabfrageKomServerErstellen:
            case ProgramFunction.VersicherungsnummernAnzeigen:
                if (certificateStatus == CertificateStatus.FertigKonfiguriert)
                {
                    return progArgOriginal;
                }
                else
                {
                    return Unkonfiguriert(progArgOriginal);
                }

            case ProgramFunction.KurzprotokollAnzeigen:
                // The short log may also be shown while a request is pending.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return progArgOriginal;

                    default:
                        return Unkonfiguriert(progArgOriginal);
                }

            // Options and the status query run in any certificate state.
            case ProgramFunction.OptionenAnzeigen:
            case ProgramFunction.ZertifikatsstatusAbfragen:
                return progArgOriginal;

            case ProgramFunction.Programm:
                // A plain program start is redirected according to the status. Every replacement
                // uses exit code 0 in dialog mode and 10 otherwise.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                        return progArgOriginal;

                    // An expired setup always switches to a copied request with kind Assistent and
                    // dialog mode, dropping execute and OLE mode. The other replacements keep the
                    // original modes.
                    case CertificateStatus.Abgelaufen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmtyp = ProgramKind.Assistent,   // interner Aufruf im Assistenten-Modus
                            Programmfunktion = ProgramFunction.ZertifikatsAntragVonKopie,
                            IsDialogModus = true,
                            IsExecuteModus = false,
                            IsOleModus = false,
                            ExitCode = progArgOriginal.IsDialogModus ? 0 : 10  // success
                        };

                    case CertificateStatus.ZuWenigZertifikate:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.AnnahmestellenEinlesen,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus,
                            ExitCode = progArgOriginal.IsDialogModus ? 0 : 10  // success
                        };

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.ZertifikatAntragErster,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus,
                            ExitCode = progArgOriginal.IsDialogModus ? 0 : 10  // success
                        };

                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.ZertifizierungsantwortEinlesen,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus,
                            ExitCode = progArgOriginal.IsDialogModus ? 0 : 10  // success
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            case ProgramFunction.SicherungErstellen:
            case ProgramFunction.SicherungErstellenBeimDeinstallieren:
                if (zertifikate!.AnzahlZertifikate == 0 &&
                    progArgOriginal.Programmfunktion == ProgramFunction.SicherungErstellen)
                {
                    return new ProgArg(Helper, progArgOriginal.Variante)
                    {
                        Programmfunktion = ProgramFunction.Ungueltig,
                        ExitCode = 20,
                        IsDialogModus = progArgOriginal.IsDialogModus,
                        IsExecuteModus = progArgOriginal.IsExecuteModus,
                        IsOleModus = progArgOriginal.IsOleModus
                    };
                }

                return progArgOriginal;

            case ProgramFunction.StandardZertifikatSetzen:
            case ProgramFunction.ZertifikatAuswaehlen:
                // Setting or choosing the standard certificate needs a complete or expired
                // configuration; both refusal groups give the same exit code 10.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Abgelaufen:
                        return progArgOriginal;

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.ZuWenigZertifikate:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 10,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 10,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            // Same rule as the assistant's master-data case: 6 for an unread answer, 20 for every
            // other refusal.
            case ProgramFunction.StammdatenUpdateAutomatisch:
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Abgelaufen:
                        return progArgOriginal;

                    default:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = (certificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen ? 6 : 20),
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };
                }

            default:
                err = $"Die Programmfunktion enthält den ungültigen Wert \"{progArgOriginal.Programmfunktion}\"";
                return null;
        }
    }

    /// <summary>
    /// Anpassung der Programmfunktion für den Zertifikatsprofileditor ("Programmstart-bezogene Pre-Flight-Checks").
    /// </summary>
    /// <param name="progArgOriginal">ProgArg mit Zertifikate für Key-Fingerprint-Prüfung</param>
    /// <param name="certificateStatus">Der gerade ermittelte CertificateStatus</param>
    /// <param name="err">Fehlermeldung</param>
    /// <returns>Modifizierte ProgArg</returns>
    private ProgArg? ModifiziereProgrammFunktionZertProfile(ProgArg progArgOriginal, CertificateStatus certificateStatus, out string err)
    {
        // For certificate management, the original instance is returned, replaced, or null is
        // returned with err, following the same pattern as the other two kinds.
        err = string.Empty;

        switch (progArgOriginal.Programmfunktion)
        {
            case ProgramFunction.StandardZertifikatSetzen:
            case ProgramFunction.ZertifikatAuswaehlen:
            case ProgramFunction.Zertifikatsverwaltung:
                // Complete or expired passes; every listed refusal gives 10 with the original
                // modes.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                    case CertificateStatus.Abgelaufen:
                        return progArgOriginal;

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.ZuWenigZertifikate:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 10,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 10,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            // A first request is allowed in any status.
            case ProgramFunction.ZertifikatAntragErster:
                return progArgOriginal;

            case ProgramFunction.ZertifikatsAntragFolge:
            case ProgramFunction.ZertifikatsAntragVonKopie:
                // Follow-up and copied requests need a complete configuration. A missing, unknown,
                // pending or expired one turns the request into a first request in dialog mode,
                // with exit code 0 from Initialisierung and without the original modes. A missing
                // private key or too few certificates give 10.
                switch (certificateStatus)
                {
                    case CertificateStatus.FertigKonfiguriert:
                        return progArgOriginal;

                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.Beantragt:
                    case CertificateStatus.Abgelaufen:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.ZertifikatAntragErster,
                            IsDialogModus = true,
                            IsExecuteModus = false,
                            IsOleModus = false
                        };

                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.ZuWenigZertifikate:
                        return new ProgArg(Helper, progArgOriginal.Variante)
                        {
                            Programmfunktion = ProgramFunction.Ungueltig,
                            ExitCode = 10,
                            IsDialogModus = progArgOriginal.IsDialogModus,
                            IsExecuteModus = progArgOriginal.IsExecuteModus,
                            IsOleModus = progArgOriginal.IsOleModus
                        };

                    default:
                        err = $"Der Zertifikatsstatus \"{certificateStatus}\" wird bei der Programmfunktion " +
                              $"\"{progArgOriginal.Programmfunktion}\" nicht berücksichtigt!";
                        return null;
                }

            default:
                err = $"Die Programmfunktion enthält den ungültigen Wert \"{progArgOriginal.Programmfunktion}\"";
                return null;
        }
    }

    private ProgArg Unkonfiguriert(ProgArg progArgOriginal)
    {
        // Shared replacement for functions that need a configured installation: the program ends
        // with exit code 10 and keeps the original modes.
        return new ProgArg(Helper, progArgOriginal.Variante)
        {
            Programmfunktion = ProgramFunction.Beenden,
            ExitCode = 10,  // komponentenspezifischer ExitCode
            IsDialogModus = progArgOriginal.IsDialogModus,
            IsExecuteModus = progArgOriginal.IsExecuteModus,
            IsOleModus = progArgOriginal.IsOleModus
        };
    }

    /// <summary>
    /// Zerlegt die von der Kommandozeile übergebenen Parameter und versieht die Properties mit entsprechenden Werten.
    /// </summary>
    /// <param name="args">vom Aufrufer übergebene Parameter</param>
    private ProgramFunction ParseProgrammArgumenteDerZertifikatsverwaltung(IEnumerable<string> args)
    {
        // Aufgrund der Argumente wird ermittelt, ob die "Anwendung ein normales Programm (evtl. im Dialog)",
        // ein "Execute-Programm" (egal ob mit Dialog oder nicht) oder ein "Execute-Programm im OLE-Betrieb" ist.
        // Intern wird als Programmfunktion fast immer der ursprüngliche Wert gepeichert; lediglich,
        // wenn das Programm mit falschen Argumenten (oder ohne Argumente) aufgerufen wird, wird allgemein
        // Ungueltig gespeichert.
        // Bei Programmfunktion==Ungueltig wird also angezeigt, dass das Programm (mit der aktuellen Variante)
        // mit falschen (oder keinen) Parametern aufgerufen wurde.

        Programmfunktion = ProgramFunction.Ungueltig;
        // There is no stopParsing here, so any leftover token is an error whether or not a
        // function was chosen.
        var fehler = false;
        string? fehlerText = null;

        // Argumente vorab normalisieren
        var argsList = NormalizeArguments(args);

        var opt = new Mono.Options.OptionSet
        {
            // Fehlermeldung und Abbruch bei falschen Argumenten

            // Eindeutiger Funktionscode
            {
                "n=", v =>
                {
                    // The first -n chooses the function in dialog mode. A second -n fails the
                    // parse and names its value; for example, '-n:0 -n:2' reports '-n:2'.
                    // Exceptions from the helpers are turned into argument errors inside the
                    // handler.
                    try
                    {
                        if (Programmfunktion != ProgramFunction.Ungueltig)
                        {
                            fehler = true;
                            fehlerText = $"Das Argument \"-n:{v}\" ist ungültig!";
                            Programmfunktion = ProgramFunction.UngueltigesArgument;
                        }
                        else
                        {
                            IsDialogModus = true;
                            Programmfunktion = ParseProgArgN("-n:" + v);
                        }
                    }
                    catch (Exception ex)
                    {
                        fehler = true;
                        fehlerText = ex.Message;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            // Zertifikat soll kopiert werden
            {
                "copy:", v =>
                {
                    try
                    {
                        // A null value becomes the bare '-copy', which ParseProgArgNummer turns
                        // into 0 and thus an error. fehlerText then replaces the helper's message.
                        var arg = v == null ? "-copy" : "-copy" + v;
                        KopiereVonZertifikatsNummer = ParseProgArgCopy(arg);

                        if (KopiereVonZertifikatsNummer == 0)
                        {
                            fehler = true;
                            fehlerText = "Die Zertifikatsnummer für '-copy' fehlt oder ist ungültig!";
                            Programmfunktion = ProgramFunction.UngueltigesArgument;
                        }
                    }
                    catch (Exception ex)
                    {
                        fehler = true;
                        fehlerText = ex.Message;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            // anwender.dat
            {
                "daten=", v =>
                {
                    try
                    {
                        // Unlike the assistant's handler, this one sets fehlerText. An empty
                        // result, whatever its cause, is therefore reported at the end as a
                        // missing value, replacing the helper's more specific message.
                        AnwenderDatDatei = ParseProgArgDaten("-daten:" + v);
                        if (string.IsNullOrWhiteSpace(AnwenderDatDatei))
                        {
                            fehler = true;
                            fehlerText = "Der Wert für '-daten' fehlt oder ist leer!";
                            Programmfunktion = ProgramFunction.UngueltigesArgument;
                        }
                        else if (!File.Exists(AnwenderDatDatei))
                        {
                            Fehlermeldung = "Die Datei \"" + AnwenderDatDatei + "\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!";
                            fehler = true;
                            fehlerText = Fehlermeldung;
                            Programmfunktion = ProgramFunction.UngueltigesArgument;
                        }
                    }
                    catch (Exception ex)
                    {
                        fehler = true;
                        fehlerText = ex.Message;
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },

            // restliche Parameter
            {
                "a|p", v =>
                {
                    // Zertifikatsübersicht anzeigen
                    if (Programmfunktion == ProgramFunction.Ungueltig)
                    {
                        // -a and -p are aliases for the certificate overview. Like -v, they choose
                        // a function only if none was chosen before.
                        IsDialogModus = true;
                        Programmfunktion = ProgramFunction.ZertifikatAuswaehlen;
                    }
                    else
                    {
                        fehler = true;
                        fehlerText = $"Das Argument \"-{(v == null ? "a|p" : v)}\" ist ungültig!";
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            {
                "v", v =>
                {
                    // Zertifikatsverwaltung starten
                    if (Programmfunktion == ProgramFunction.Ungueltig)
                    {
                        IsDialogModus = true;
                        Programmfunktion = ProgramFunction.Zertifikatsverwaltung;
                    }
                    else
                    {
                        fehler = true;
                        fehlerText = "Das Argument \"-v\" ist ungültig!";
                        Programmfunktion = ProgramFunction.UngueltigesArgument;
                    }
                }
            },
            {
                "intern", _ =>
                {
                    // interner Aufruf durch die Zertifikatsverwaltung
                    InternerAufruf = true;
                }
            },
            {
                "recert", _ =>
                {
                    // Folgeantrag
                    FolgezertifikatBeantragen = true;
                }
            }
        };

        List<string> unknown;
        try
        {
            unknown = opt.Parse(argsList);
        }
        catch (OptionException ex)
        {
            fehler = true;
            fehlerText = ex.Message;
            Programmfunktion = ProgramFunction.UngueltigesArgument;
            unknown = [];
        }

        // Any leftover token fails the parse, whether or not a function was chosen.
        if (!fehler && unknown.Count > 0)
        {
            fehler = true;
            fehlerText = $"Das Argument \"{string.Join(" ", unknown)}\" ist ungültig!";
            Programmfunktion = ProgramFunction.UngueltigesArgument;
        }

        // Antrag auf Kopie ohne Nummer des zu kopierenden Zertifikats
        if (!fehler && Programmfunktion == ProgramFunction.ZertifikatsAntragVonKopie && KopiereVonZertifikatsNummer == 0)
        {
            // This check runs after all handlers, so -copy may come before or after '-n:2'. '-n:2
            // -copy:5' keeps ZertifikatsAntragVonKopie with number 5, while '-n:2' alone fails.
            fehler = true;
            fehlerText = "Das Argument \"-n:2\" benötigt die Nummer des Zertifikats, dessen Einstellungen kopiert werden sollen!";
            Programmfunktion = ProgramFunction.UngueltigesArgument;
        }

        if (fehler && !string.IsNullOrWhiteSpace(fehlerText))
        {
            Fehlermeldung = fehlerText;
        }

        SetExitCode();

        return Programmfunktion;
    }
}
