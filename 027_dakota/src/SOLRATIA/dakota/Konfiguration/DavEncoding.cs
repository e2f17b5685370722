/*
 * Reads the ENCODING section of a configuration file into EncodingList, mapping each key name in
 * that section to a CharacterEncoding parsed from its value.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.IniFile;
using System;
using System.Collections.Generic;


namespace SOLRATIA.dakota.Konfiguration
{
    public class DavEncoding
    {
        public Dictionary<string, CharacterEncoding> EncodingList { get; private set; }

        private Konfiguration Konfiguration { get; }
        private string Konfigurationsdatei { get; set; }

        public DavEncoding(Konfiguration konfiguration)
        {
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));

            EncodingList = new Dictionary<string, CharacterEncoding>();
        }

        /// <summary>
        /// Lese die Kodierung aus der Konfigurationsdatei ein.
        /// Namenskonvention: [Verzeichnises]ENCODING oder [Verzeichnises]ENCODING\n
        /// </summary>
        /// <param name="file">Konfigurationsdateinane</param>
        /// <param name="err">ung. num. Fehler oder Fehlermeldung</param>
        /// <returns>true - Information wurde eingelesen, sonst false</returns>
        public bool GetConfiguration(string file, out string err)
        {
            // file is passed by ref, so the error text and all later reads use the path this call
            // leaves in it.
            if (!Konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.AccessType.Lesen))
            {
                err = $"Die Konfigurationsdatei \"{file}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

            // Each returned name is a key inside the ENCODING section, and its value is read in
            // the loop below.
            var parents = Konfiguration.GetAllChildrenFromParent(file, "ENCODING", out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(file, err);

                return false;
            }

            foreach (var parent in parents)
            {
                CharacterEncoding characterEncoding = default;

                var val = Konfiguration.LeseWert(file, "ENCODING", parent, out err);
                if (!err.IsEmpty())
                {
                    err = Konfiguration.GetErr(file, err);
                    return false;
                }

                // Keys with an empty value are skipped and not added to the list.
                if (!val.IsEmpty())
                {
                    // Enum.TryParse with this overload is case-sensitive and also accepts numeric
                    // strings; any other unknown text stops the whole read with an error, leaving
                    // entries added so far in the list.
                    if (!Enum.TryParse(val, out characterEncoding))
                    {
                        err = $"Ungültiger Wert für ENCODING: \"{val}\"";
                        return false;
                    }

                    // EncodingList is never cleared, so a key already present, for example from a
                    // second call on the same instance, makes Dictionary.Add throw.
                    EncodingList.Add(parent, characterEncoding);
                }

            }
            return true;
        }
    }
}
