/*
 * Reads the ENCODING section of a configuration file into a map from each key to a
 * CharacterEncoding value. GetConfiguration checks that the file can be read, lists the section's
 * keys, reads each value and parses it by enum name, adding only non-empty values.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;
using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota.Konfiguration
{
    public class VerfahrenEncoding
    {
        #region Ctor

        public VerfahrenEncoding(Konfiguration konfiguration)
        {
            this.Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            this.EncodingList = new Dictionary<String, CharacterEncoding>();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Keys are the ENCODING keys, and entries accumulate across calls; Add throws for a key
        /// that is already present.
        /// </summary>
        public Dictionary<string, CharacterEncoding> EncodingList { get; private set; }

        /// <summary>
        /// Referenz auf Konfiguration.
        /// </summary>
        private Konfiguration Konfiguration { get; }

        /// <summary>
        /// Hier wird der Pfad der Kondfigurationsdatei hinterlegt.
        /// </summary>
        private String Konfigurationsdatei { get; set; }

        #endregion

        #region 

        public bool GetConfiguration(String file, out String err)
        {
            // The file name is passed by ref, so any path adjusted by the existence check is the
            // one the later reads use.
            if (!this.Konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.AccessType.Lesen))
            {
                err = $"Die Konfigurationsdatei \"{file}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

                // Before returning false, a lookup error is passed through Konfiguration.GetErr
                // together with the file name.
                List<string> allValues = this.Konfiguration.GetAllChildrenFromParent(file, "ENCODING", out err);
                if (!err.IsEmpty())
                {
                err = this.Konfiguration.GetErr(file, err);
                return false;
                }
                // eine Scheife von Values in Parent
                foreach (var value in allValues)
                {
                    CharacterEncoding encoding = CharacterEncoding.Unbekannt;
                    var text = this.Konfiguration.LeseWert(file, "ENCODING", value, out err);
                    if (!err.IsEmpty())
                    {
                    err = this.Konfiguration.GetErr(file, err);
                    return false;
                }
                    // An empty value adds no entry, so that key stays absent from EncodingList.
                    if (!text.IsEmpty())
                    {
                        // Enum.TryParse matches names case-sensitively and also accepts numeric
                        // strings; any other text stops the load with false.
                        if (!Enum.TryParse<CharacterEncoding>(text, out var enumValue))
                        {
                            err = $"Ungültiger Wert für ENCODING: \"{text}\"";
                            return false;
                        }
                        encoding = enumValue;
                        this.EncodingList.Add(value, encoding);
                    }
                }
            return true;
        }


        #endregion

    }
}
