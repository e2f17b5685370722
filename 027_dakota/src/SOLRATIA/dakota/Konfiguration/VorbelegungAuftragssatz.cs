/*
 * Loads the values of the AUF section of an INI file into properties that only this class can set.
 * GetConfiguration first opens the file through the base class's SetConfigurationFile. It then
 * walks a table of key-to-handler delegates in order; each handler stores its value and returns
 * null, or returns an error message. The first failed read or message stops the walk and returns
 * false with the reason in err. Properties assigned before that point keep their new values. After
 * all keys are read, the procedure identifier is length-checked and the file sequence number is
 * normalised.
 */
using System.ComponentModel.DataAnnotations;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Stammdaten;

namespace SOLRATIA.dakota.Konfiguration;

public class VorbelegungAuftragssatz : KonfigurationBase.KonfigurationBase
{
    public VorbelegungAuftragssatz(IGetSystemVerzeichnis getSystemVerzeichnis, SOLRATIA.dakota.Helper.Helper helper) :
        base(getSystemVerzeichnis, helper)
    {
    }

    /// <summary>VORBELEGUNG - DATEI_BEZEICHNUNG</summary>
    public string DateiBezeichnung { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG - DATEIFOLGENUMMER</summary>
    public string DateifolgeNummer { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -DATEINAME_PHYSIKALISCH_ODER_EMAIL</summary>
    public string DateinamePhysikalischOderEmail { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -EMPFAENGER_NUTZER</summary>
    public string EmpfaengerNutzer { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -EMPFAENGER_PHYSIKALISCH</summary>
    public string EmpfaengerPhysikalisch { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -KOMPRIMIERUNG</summary>
    public string Komprimierung { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -TRANSFER_NUMMER</summary>
    public string TransferNummer { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG -VERFAHREN_KENNUNG</summary>
    public string VerfahrenKennung { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG - VERSION</summary>
    public string Version { get; private set; } = string.Empty;

    /// <summary>VORBELEGUNG - SOURCE_FILE_ENCODING</summary>
    public CharacterEncoding SourceFileEncoding { get; private set; }

    /// <summary>
    /// Returns true with all properties filled; on false, err holds the reason and the properties
    /// may be partly updated, because each key is assigned as soon as it is read.
    /// </summary>
    public bool GetConfiguration(string datei, out string err)
    {
        // The current Konfigurationsdatei is passed along with datei; on failure the method
        // returns before any property is touched.
        if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var iniFile, out err))
        {
            return false;
        }

        // Stores the opened file so the error messages below report it.
        Konfigurationsdatei = iniFile;
        // Reset first because an empty SOURCE_FILE_ENCODING value leaves the property alone;
        // without this reset, a value from an earlier call would survive.
        SourceFileEncoding = default;

        // Each entry is a key name and a handler; array order is read order, and a handler returns
        // null to continue or a message to stop.
        var configMappings = new[]
        {
            ("VERSION", new Func<string, string?>(val => { Version = val; return null; })),
            ("VERFAHREN_KENNUNG", new Func<string, string?>(val => { VerfahrenKennung = val; return null; })),
            ("TRANSFER_NUMMER", new Func<string, string?>(val => { TransferNummer = val; return null; })),
            ("EMPFAENGER_NUTZER", new Func<string, string?>(val => { EmpfaengerNutzer = val; return null; })),
            ("EMPFAENGER_PHYSIKALISCH", new Func<string, string?>(val => { EmpfaengerPhysikalisch = val; return null; })),
            ("SOURCE_FILE_ENCODING", new Func<string, string?>(val =>
            {
                // An empty value is accepted and keeps the default set by the reset above.
                if (val.IsEmpty()) return null;
                // Matching ignores case; Enum.TryParse also accepts numeric strings, so IsDefined
                // rejects numbers that are not declared members, e.g. "999" parses but is rejected
                // unless 999 is a declared value.
                if (!Enum.TryParse(val, true, out CharacterEncoding parsedEncoding) ||
                    !Enum.IsDefined(typeof(CharacterEncoding), parsedEncoding))
                {
                    return $"Ung\u00fcltiger Wert für SOURCE_FILE_ENCODING: \"{val}\"";
                }

                SourceFileEncoding = parsedEncoding;
                return null;
            })),
            ("KOMPRIMIERUNG", new Func<string, string?>(val => { Komprimierung = val; return null; })),
            ("DATEINAME_PHYSIKALISCH", new Func<string, string?>(val => { DateinamePhysikalischOderEmail = val; return null; })),
            ("DATEI_BEZEICHNUNG", new Func<string, string?>(val => { DateiBezeichnung = val; return null; })),
            ("DATEIFOLGENUMMER", new Func<string, string?>(val => { DateifolgeNummer = val; return null; }))
        };

        foreach (var mapping in configMappings)
        {
            try
            {
                // Every value comes from section AUF; any exception thrown here ends the method
                // through the catch blocks below.
                var value = ReadValueOrThrow<string>(iniFile, "AUF", mapping.Item1);
                var error = mapping.Item2(value);
                // A whitespace-only message counts as success, the same as null.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    err = error;
                    return false;
                }
            }
            catch (SOLRATIA.dakota.Common.Exceptions.ConfigReadException ex)
            {
                // The message embeds the exception's ToString output, so the stack trace is
                // included.
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
                return false;
            }
        }

        // Runs only after every key has been read; an empty value is allowed, otherwise at least
        // four characters are required, e.g. "123" fails and "1234" passes.
        if (!VerfahrenKennung.IsEmpty() && VerfahrenKennung.Length < 4)
        {
            err = "Die Verfahrenskennung muss mindestens 4-stellig angegeben werden!";
            return false;
        }

        // Reached only when all checks passed; how an empty value is handled is left to
        // FileNumber.GetFirstOrDefault.
        DateifolgeNummer = global::SOLRATIA.dakota.Datentypen.FileNumber.GetFirstOrDefault(DateifolgeNummer);

        return true;
    }

    protected override string GetDefaultConfigFileName()
    {
        // Overrides the base class's default name with Auf.ini inside SystemVerzeichnis, e.g. a
        // system directory of C:\Data gives C:\Data\Auf.ini on Windows.
        return Path.Combine(SystemVerzeichnis, "Auf.ini");
    }
}
