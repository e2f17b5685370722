/*
 * Reads the ENCODING section of VerfahrenEncoding.ini into a map from key to CharacterEncoding.
 * Keys with empty values are skipped. A missing file, a read error or an invalid value ends the
 * read with false.
 */
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Stammdaten;

public class VerfahrenEncoding(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : KonfigurationBase.KonfigurationBase(getSystemVerzeichnis, helper)
{
    public Dictionary<string, CharacterEncoding> EncodingList { get; private set; } = [];

    public bool GetConfiguration(string file, out string err)
    {
        // The path is passed by ref and may be replaced, so later reads and messages use the
        // resolved file.
        if (!KonfigurationsdateiExistiert(ref file, AccessType.ReadOnly))
        {
            err = $"Die Konfigurationsdatei \"{file}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
            return false;
        }

        var entries = GetAllChildrenFromParent(file, "ENCODING", out err);

        if (!err.IsEmpty())
        {
            return FailWithConfigError(file, ref err, AccessType.ReadOnly);
        }

        foreach (var kuerzel in entries)
        {
            var raw = LeseWert(file, "ENCODING", kuerzel, out err);
            if (!err.IsEmpty())
            {
                return FailWithConfigError(file, ref err, AccessType.ReadOnly);
            }

            if (!raw.IsEmpty())
            {
                // TryParse also accepts numeric text such as "99", so IsDefined rejects numbers
                // outside the enum; names must match case exactly.
                if (!Enum.TryParse<CharacterEncoding>(raw, out var encoding) ||
                    !Enum.IsDefined(typeof(CharacterEncoding), encoding))
                {
                    err = $"Ungültiger Wert für ENCODING: \"{raw}\"";
                    return false;
                }

                // Dictionary.Add throws if a key appears twice, and nothing in this method catches
                // it.
                this.EncodingList.Add(kuerzel, encoding);
            }
        }


        return true;
    }

    protected override string GetDefaultConfigFileName()
    {
        return Path.Combine(this.SystemVerzeichnis, "VerfahrenEncoding.ini");
    }
}
