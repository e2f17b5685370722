/*
 * Reads, writes and deletes single values in configuration files in INI or XML format, choosing
 * the format from the last four characters of the name. A name ending in the placeholder ".???" is
 * resolved through a fixed list of known file names, and the placeholder is then replaced by
 * ".ini" or ".xml" in the path. INI files are loaded once into a per-instance cache keyed by
 * resolved path and are written back in full after each change. XML access goes through a new
 * GetSetValueXml object on every call. The typed read and write overloads convert values and
 * delegate to the string methods, and the value methods report their errors through an out text.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using System.Globalization;

// NLog Logging Framework
using NLog;

namespace SOLRATIA.dakota
{
    /// <summary>
    ///  Liest und schreibt Werte der Konfigurationsdateien (INI/XML)
    /// </summary>
    public class Konfiguration : KonfigurationCore
    {
        #region Private Fields

        /// <summary>
        /// Known file names with the ".???" placeholder, each mapped to INI.
        /// ErmittleKonfigurationsTyp takes the first entry whose name ends the given file name, so
        /// a ".???" name that is not listed here stays of unknown type and the value methods reject
        /// it.
        /// </summary>
        private readonly List<KonfigurationsDatei> _konfigurationsDateien = new List<KonfigurationsDatei>
        {
            new KonfigurationsDatei("Annahmest.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Auf.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("ClientSetup.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Default.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("DSVVCode.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Email.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("euBPCode.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("eXTra.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Konfig.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("KoSerCode.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("KuServerAg.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("KuServerLe.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Lizenz.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("OSTCAG.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("OSTCErr.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("OSTCLE.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Provider.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Proxy.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Sicherung.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("SofortCode.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("SPRLSTAG.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("SPRLSTLE.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("SystemClient.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Stamm.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("UpdateServer.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Verfahren.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Zert.???", KonfigurationsTyp.Ini),
            new KonfigurationsDatei("Zertifikat.???", KonfigurationsTyp.Ini),
        };

        /// <summary>
        /// Cache of parsed INI files keyed by resolved path, compared case-insensitively and
        /// created on first use. A file is read from disk only the first time this instance uses
        /// it; later calls see the cached content, so changes made to the file by other means are
        /// not picked up.
        /// </summary>
        private Dictionary<string, IniFileLight> _dateien;

        #endregion

        #region Public enums

        /// <summary>
        /// Art des Zugriffs auf eine Konfigurationsdatei
        /// </summary>
        public enum ZugriffEnum { Unbekannt, Lesen, Schreiben };

        #endregion


        #region KLASSE: KonfigurationsDatei
        /// <summary>
        /// KonfigurationsDatei
        /// </summary>
        private class KonfigurationsDatei
        {
            /// <summary>
            /// KonfigurationsDatei
            /// </summary>
            /// <param name="datei">Dateiname</param>
            /// <param name="source">Typ der Konfigurationsdatei</param>
            public KonfigurationsDatei(string datei, KonfigurationsTyp source)
            {
                Source = source;
                Datei = datei;
            }

            /// <summary>
            /// Typ der Konfigurationsdatei
            /// </summary>
            public KonfigurationsTyp Source { get; }

            /// <summary>
            /// Dateiname
            /// </summary>
            public string Datei { get; }
        }
        #endregion

        #region KonfigurationsdateiExistiert

        /// <summary>
        /// KonfigurationsdateiExistiert
        /// </summary>
        /// <param name="file"></param>
        /// <param name="zugriff"></param>
        /// <returns>bool</returns>
        public bool KonfigurationsdateiExistiert(ref string file, ZugriffEnum zugriff)
        {
            // The type is taken from the whole path. For a known type the last four characters are
            // replaced, e.g. "C:\cfg\Proxy.???" becomes "C:\cfg\Proxy.ini", and the caller's
            // variable receives that name through ref; the path must have at least four
            // characters.
            var konfigurationsTyp = ErmittleKonfigurationsTyp(file);
            var backupFile = file;          //#150253

            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    backupFile = file.Substring(0, file.Length - 4) + ".ini";
                    file = backupFile;  // Hier darf ggfs. ??? durch ini ersetzt werden,
                                        // da sonst im Client Setup bei Profil Export und XML Konfig die Config neu geschrieben wird
                    break;
                case KonfigurationsTyp.Xml:
                    backupFile = file.Substring(0, file.Length - 4) + ".xml";
                    file = backupFile;  
                    break;
            }

            // With write access the result is true even for a missing file, so a write may go
            // ahead for a file that does not exist yet; for an unknown type the unchanged name is
            // checked.
            return File.Exists(backupFile) || zugriff == ZugriffEnum.Schreiben;
        }

        #endregion

        #region Konstruktor

        /// <summary>
        ///     Erzeugt eine Instanz
        /// </summary>
        /// <param name="getSystemVerzeichnis">Referenz auf den System-Service</param>
        public Konfiguration(Logger logger, IGetSystemVerzeichnis getSystemVerzeichnis, Variante.DakotaVarianteEnum dakotaVariante) 
            : base(getSystemVerzeichnis)
        {
            DakotaVariante = dakotaVariante;
            // DakotaVariante is assigned first because the installation type is looked up for it.
            InstallationsTyp = getSystemVerzeichnis.InstallationsTyp(DakotaVariante);
            Logger = logger;
        }


        /// <summary>
        /// Checks only the form of the path, not whether the file exists, and hands back the bare
        /// file name that callers use to determine the type. Fewer than five characters are
        /// rejected as missing; five is the length of the shortest name with a four-character
        /// extension, such as "a.ini".
        /// </summary>
        private static bool PfadnamenDerKonfigurationsdateiZulaessig(string file, out string fileName, out string err)
        {
            fileName = string.Empty;
            err = string.Empty;
            if (string.IsNullOrEmpty(file) || file.Length < 5)
            {
                err = "Die Konfigurationsdatei wurde nicht angegeben!";
                return false;
            }

            fileName = Path.GetFileName(file);
            // A path ending in a directory separator, e.g. "C:\cfg\", passes the length check but
            // yields no file name.
            if (string.IsNullOrEmpty(fileName))
            {
                err = "Die Konfigurationsdatei enthält keinen Dateinamen!";
                return false;
            }

            return true;
        }

        #endregion


        #region Schreibe Wert

        /// <summary>
        /// Writes one string value. It validates the path, removes write protection, resolves the
        /// placeholder, and then either updates the cached INI content and saves the whole file, or
        /// hands the write to the XML helper. Each failure returns false with err set.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, string value, out string err)
        {
            //...............................................................
            // 1. Prüfung

            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
                return false;

            // A failure here stops the write before any file is loaded or changed.
            if (!Helper.LoescheSchreibschutz(file, out err))
                return false;


            //...............................................................
            // 2. Write

            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            // The type comes from the bare file name, so directory names do not affect it.
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        // Replace changes every ".???" in the path, not only the extension.
                        file = file.Replace(".???", ".ini");
                        if (_dateien == null)
                            _dateien = new Dictionary<string, IniFileLight>(StringComparer.OrdinalIgnoreCase);
                        // Loading happens once per resolved path; if the constructor throws,
                        // nothing is cached and the next call tries again.
                        if (!_dateien.ContainsKey(file))
                        {
                            try
                            {
                                _dateien.Add(file, new IniFileLight(file));
                            }
                            catch (Exception ex)
                            {
                                err = $"Der Wert des Schlüssels \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht geschrieben werden! {ex.Message}";
                                return false;
                            }
                        }

                        // Missing sections are created on the fly, with keys compared
                        // case-insensitively.
                        if (!_dateien[file].Sections.ContainsKey(section))
                            _dateien[file].Sections.Add(section, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));

                        if (!_dateien[file].Sections[section].ContainsKey(key))
                            _dateien[file].Sections[section].Add(key, value?.Trim());
                        // The value is stored trimmed; a null value stays null, and LeseWert later
                        // returns it as an empty string.
                        _dateien[file].Sections[section][key] = value?.Trim();

                        try
                        {
                            // Speichern writes the complete cached file. If it fails, the cache
                            // still holds the new value, so later reads in this instance return
                            // that value even though saving failed.
                            _dateien[file].Speichern(file);
                        }
                        catch (Exception ex)
                        {
                            err = $"Der Wert des Schlüssels \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht geschrieben werden! {ex.Message}";
                            return false;
                        }
                        return true;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        file = file.Replace(".???", ".xml");
                        // XML values bypass the cache; a new helper is created for each call, and
                        // its result and error text are passed through unchanged.
                        var getsetvalue = new GetSetValueXml();
                        return getsetvalue.SetValue(file, section, key, value, out err);
                    }
                default:
                    {
                        // Reached for extensions other than ".ini", ".xml" or a listed ".???"
                        // name.
                        err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return false;
                    }
            }
        }
        #endregion


        #region Schreibe Wert

        /// <summary>
        /// Stores booleans as "True" or "False", which LeseWertBool reads back case-insensitively.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, bool value, out string err)
        {
            return SchreibeWert(file, section, key, value ? "True" : "False", out err);
        }

        #endregion

        #region Schreibe Wert

        /// <summary>
        /// Formats with StringHelper.FormatProvider, while LeseWertInt parses with int.TryParse
        /// under the current culture.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, int value, out string err)
        {
            return SchreibeWert(file, section, key, string.Format(StringHelper.FormatProvider, "{0}", value), out err);
        }

        #endregion

        #region Schreibe Wert

        /// <summary>
        /// A null date is written as an empty string, which LeseWertDateTime returns as null. Other
        /// dates use the day.month.year hour:minute:second layout with the same format provider
        /// that LeseWertDateTime tries first.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, DateTime? value, out string err)
        {
            return SchreibeWert(file, section, key, value == null ? string.Empty : string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", value), out err);
        }

        #endregion

        #region Lösche Wert

        /// <summary>
        /// Removes one key and saves the file only when the key was present. A missing section or
        /// key counts as success with no error.
        /// </summary>
        public bool LoescheWert(string file, string section, string key, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
                return false;
            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        file = file.Replace(".???", ".ini");
                        if (_dateien == null)
                            _dateien = new Dictionary<string, IniFileLight>(StringComparer.OrdinalIgnoreCase);
                        if (!_dateien.ContainsKey(file))
                        {
                            try
                            {
                                _dateien.Add(file, new IniFileLight(file));
                            }
                            catch (Exception ex)
                            {
                                err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelöscht werden! {ex.Message}";
                                return false;
                            }
                        }

                        if (_dateien.ContainsKey(file) && _dateien[file].Sections.ContainsKey(section) && _dateien[file].Sections[section].ContainsKey(key))
                        {
                            // Only the key is removed; the section entry stays even when it has no
                            // keys left.
                            _dateien[file].Sections[section].Remove(key);
                            try
                            {
                                _dateien[file].Speichern(file);
                            }
                            catch (Exception ex)
                            {
                                err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelöscht werden! {ex.Message}";
                                return false;
                            }
                        }
                        return true;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        file = file.Replace(".???", ".xml");
                        var getsetvalue = new GetSetValueXml();
                        return getsetvalue.DelValue(file, section, key, out err);
                    }
            }
            // Reached for unknown types, since this switch has no default branch.
            err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
            return false;
        }

        #endregion

        #region LeseWert string

        /// <summary>
        /// Returns the trimmed value, or an empty string on any failure or absence; only the error
        /// text tells a failure apart from a missing value.
        /// </summary>
        public string LeseWert(string file, string section, string key, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out string fileName, out err))
                return string.Empty;
            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        file = file.Replace(".???", ".ini");
                        if (_dateien == null)
                            _dateien = new Dictionary<string, IniFileLight>(StringComparer.OrdinalIgnoreCase);
                        if (!_dateien.ContainsKey(file))
                        {
                            try
                            {
                                _dateien.Add(file, new IniFileLight(file));
                            }
                            catch (Exception ex)
                            {
                                err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{file}\" kann nicht geschrieben werden! {ex.Message}";
                                return string.Empty;
                            }
                        }

                        string value;
                        // A missing section, a missing key and an empty value all give an empty
                        // string with no error, so the result alone cannot tell them apart.
                        if (_dateien.ContainsKey(file) && _dateien[file].Sections.ContainsKey(section) && _dateien[file].Sections[section].ContainsKey(key) && !string.IsNullOrEmpty(_dateien[file].Sections[section][key]))
                            value = _dateien[file].Sections[section][key].Trim();
                        else
                            value = string.Empty;
                        return value;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        file = file.Replace(".???", ".xml");
                        var getsetvalue = new GetSetValueXml();
                        var value = getsetvalue.GetValue(file, section, key, out err);
                        // The helper's error is wrapped with key, section and file so the caller
                        // sees where reading failed.
                        if (!string.IsNullOrEmpty(err))
                            err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
                        return value;
                    }
                default:
                    {
                        err = $"Der Value-Reader für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return string.Empty;
                    }
            }
        }
        #endregion

        #region LeseWert Int

        /// <summary>
        /// Reads the text with LeseWert and converts it. A read error gives 0 and keeps LeseWert's
        /// error text; a conversion error gives 0 and adds key, section and file to the text.
        /// </summary>
        public int LeseWertInt(string file, string section, string key, out string err)
        {
            var value = LeseWert(file, section, key, out err);
            if (!string.IsNullOrEmpty(err))
                return 0;

            var result = LeseWertInt(value, out err);
            if (!string.IsNullOrEmpty(err))
                err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
            return result;
        }


        /// <summary>
        /// Null or empty text gives 0 without an error, so a missing key and a stored 0 look the
        /// same. Other text goes through int.TryParse: "42" gives 42, while "4.2" or "abc" give 0
        /// with an error.
        /// </summary>
        public int LeseWertInt(string s, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrEmpty(s))
                return 0;

            var result = 0;
            if (int.TryParse(s, out result))
                return result;

            err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
            return 0;
        }
        #endregion

        #region LeseWert Bool

        /// <summary>
        /// A read error gives false with LeseWert's text; an unconvertible value gives false with
        /// key, section and file added.
        /// </summary>
        public bool LeseWertBool(string file, string section, string key, out string err)
        {
            var value = LeseWert(file, section, key, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            var result = LeseWertBool(value, out err);
            if (!string.IsNullOrEmpty(err))
                err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
            return result;
        }


        /// <summary>
        /// Accepts "true", "1" and "-1" as true, and null, empty, "false" and "0" as false,
        /// ignoring case. Anything else goes to bool.TryParse, which also accepts a value padded
        /// with blanks such as " True "; text such as "yes" or "2" returns false and sets err.
        /// </summary>
        public bool LeseWertBool(string s, out string err)
        {
            err = string.Empty;
            bool result;

            if (string.Compare(s, "true", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(s, "1", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(s, "-1", StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = true;
            }
            else
            if (string.IsNullOrEmpty(s) ||
                string.Compare(s, "false", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(s, "0", StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = false;
            }
            else
            if (bool.TryParse(s, out result))
                return result;
            else
            {
                err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
                return false;
            }
            return result;
        }
        #endregion

        #region LeseWert DateTime

        /// <summary>
        /// An empty value gives null without an error, as does a null date written by SchreibeWert.
        /// </summary>
        public DateTime? LeseWertDateTime(string file, string section, string key, out string err)
        {
            var value = LeseWert(file, section, key, out err);
            if (!string.IsNullOrEmpty(err))
                return null;

            if (string.IsNullOrEmpty(value))
                return null;

            DateTime result;
            // The layout written by SchreibeWert is read first with the same format provider;
            // other values are still parsed with the current culture.
            if (DateTime.TryParseExact(value, "dd.MM.yyyy HH:mm:ss", StringHelper.FormatProvider, DateTimeStyles.None, out result))
                return result;
            // This fallback depends on the current culture, so the same text may parse differently
            // on other machines.
            if (DateTime.TryParse(value, out result))
                return result;
            err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! Der Wert \"{value}\" kann nicht konvertiert werden!";
            return null;
        }
        #endregion

        #region GetAllChildrenFromParent //38775

        /// <summary>
        /// Liefert alle Schlüssel eines Abschnitts
        /// </summary>
        /// <returns>IEnumerable string[]</returns>
        public IEnumerable<string> GetAllChildrenFromParent(string file, string parent, out string err)
        {
            // Error paths return a one-element array whose only entry is null, not an empty
            // sequence, so callers must check err before using the result.
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return new string[1];
            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        file = file.Replace(".???", ".ini");
                        if (_dateien == null)
                            _dateien = new Dictionary<string, IniFileLight>(StringComparer.OrdinalIgnoreCase);
                        if (!_dateien.ContainsKey(file))
                        {
                            try
                            {
                                _dateien.Add(file, new IniFileLight(file));
                            }
                            catch (Exception ex)
                            {
                                err = $"Die Abschnitte der Datei \"{file}\" können nicht gelesen werden! {ex.Message}";
                                return new string[1];
                            }
                        }

                        // For INI the section's live key collection is returned, not a copy.
                        // Writing or deleting keys in that section changes it, and doing so during
                        // a running enumeration makes the enumeration throw.
                        if (_dateien.ContainsKey(file) && _dateien[file].Sections.ContainsKey(parent))
                        {
                            // liefert alle Keys vom Abschnitt
                            return _dateien[file].Sections[parent].Keys;
                        }
                        // A missing section gives an empty list without an error.
                        return new List<string>();
                    }
                case KonfigurationsTyp.Xml:
                    {
                        file = file.Replace(".???", ".xml");
                        var getsetvalue = new GetSetValueXml();
                        return getsetvalue.GetAllChilddrenFromParent(file, parent, out err);
                    }
                default:
                    {
                        err = $"Der Children-Reader für >{file}<, >{parent}< ist nicht implementiert!";
                        return new string[1];
                    }
            }
        }
        #endregion

        #region GetAllParents //38775

        /// <summary>
        /// Liefert alle Abschnitte der Datei
        /// </summary>
        /// <returns>string[]</returns>
        public string[] GetAllParents(string file, out string err)
        {
            // Returns the section names of the file. On errors it returns the same one-element
            // array with a null entry as GetAllChildrenFromParent.
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return new string[1];
            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        file = file.Replace(".???", ".ini");
                        if (_dateien == null)
                            _dateien = new Dictionary<string, IniFileLight>(StringComparer.OrdinalIgnoreCase);
                        if (!_dateien.ContainsKey(file))
                        {
                            try
                            {
                                _dateien.Add(file, new IniFileLight(file));
                            }
                            catch (Exception ex)
                            {
                                err = $"Die Abschnitte der Datei \"{file}\" können nicht gelesen werden! {ex.Message}";
                                return new string[1];
                            }
                        }

                        // ToArray makes a copy, so later changes to the cache do not affect the
                        // returned names.
                        if (_dateien.ContainsKey(file))
                            return _dateien[file].Sections.Keys.ToArray();
                        else
                            return new List<string>().ToArray();
                    }
                case KonfigurationsTyp.Xml:
                    {
                        file = file.Replace(".???", ".xml");
                        var getsetvalue = new GetSetValueXml();
                        return getsetvalue.GetAllParents(file, out err);
                    }
                default:
                    {
                        err = $"Der Parent-Reader für >{file}< ist nicht implementiert!";
                        return new string[1];
                    }
            }
        }
        #endregion

        #region GetErr

        /// <summary>
        /// Builds a read-failure message that names the file with the placeholder already resolved;
        /// for an unknown type the name is shown unchanged.
        /// </summary>
        internal string GetErr(string datei, string err)
        {
            var konfigurationsTyp = ErmittleKonfigurationsTyp(datei);
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    datei = datei.Replace(".???", ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    datei = datei.Replace(".???", ".xml");
                    break;
            }
            return $"Das Lesen der Konfigurationsdatei \"{datei}\" ist fehlgeschlagen! {err}";
        }


        /// <summary>
        /// Counterpart of GetErr for failed saves, resolving the file name the same way.
        /// </summary>
        internal string SetErr(string datei, string err)
        {
            var konfigurationsTyp = ErmittleKonfigurationsTyp(datei);
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    datei = datei.Replace(".???", ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    datei = datei.Replace(".???", ".xml");
                    break;
            }
            return $"Die Konfigurationsdatei \"{datei}\" kann nicht gespeichert werden! {err}";
        }
        #endregion

        /// <summary>
        /// Determines the format from the last four characters, so the name must have at least four
        /// characters or Substring throws. ".ini" and ".xml" are recognised directly, ignoring
        /// case.
        /// </summary>
        private KonfigurationsTyp ErmittleKonfigurationsTyp(string fileName)
        {
            var ext = fileName.Substring(fileName.Length - 4);

            var konfigurationsTyp = KonfigurationsTyp.Unbekannt;

            if (string.Compare(ext, ".ini", StringComparison.OrdinalIgnoreCase) == 0)
                konfigurationsTyp = KonfigurationsTyp.Ini;
            else
            if (string.Compare(ext, ".xml", StringComparison.OrdinalIgnoreCase) == 0)
                konfigurationsTyp = KonfigurationsTyp.Xml;

            // Only a name with the ".???" placeholder reaches the list search below, because the
            // first Where tests the extension and not the entry.
            if (konfigurationsTyp != KonfigurationsTyp.Unbekannt)
                return konfigurationsTyp;


            // 44607: Der Mischbetrieb (Konfigurationsdateien XML/INI)

            foreach (var konfigurationsDatei in _konfigurationsDateien.Where(konfigurationsDatei => string.Compare(ext, ".???", StringComparison.OrdinalIgnoreCase) == 0).Where(konfigurationsDatei => fileName.EndsWith(konfigurationsDatei.Datei, StringComparison.OrdinalIgnoreCase)))
            {
                // The first matching entry wins. "C:\cfg\Stamm.???" finds the Stamm entry and
                // gives Ini, and any longer name ending in a listed name matches as well, e.g.
                // "Kauf.???" matches "Auf.???".
                konfigurationsTyp = konfigurationsDatei.Source;
                break;
            }

            // Stays Unbekannt when no entry matches.
            return konfigurationsTyp;
        }


        /// <summary>
        /// Maps a communication server abbreviation to its enum value. A trailing ",q" in any case
        /// is cut off first, so "X,q" is looked up as "X". Internal abbreviations are tried before
        /// external ones, and within each pass the first match in Enum.GetValues order wins.
        /// </summary>
        internal Konstanten.eXTra.eXTraServerTyp GetExtraServerValue(string extraServer, out string err)
        {
            err = string.Empty;
            var newExtraServer = extraServer;

            if (!string.IsNullOrEmpty(newExtraServer) && newExtraServer.EndsWith(",q", StringComparison.CurrentCultureIgnoreCase))
                newExtraServer = newExtraServer.Substring(0, newExtraServer.Length - 2);

            var type = typeof(Konstanten.eXTra.eXTraServerTyp);

            // Intern
            foreach (var extraServerTyp in Enum.GetValues(type).Cast<Konstanten.eXTra.eXTraServerTyp>().Where(item => string.Compare(Konstanten.eXTra.GetExtraServerKuerzel(item), newExtraServer, StringComparison.CurrentCultureIgnoreCase) == 0))
                return extraServerTyp;

            // Extern

            foreach (var extraServerTyp in Enum.GetValues(type).Cast<Konstanten.eXTra.eXTraServerTyp>().Where(item => string.Compare(Konstanten.eXTra.GetExtraServerKuerzelExtern(item), newExtraServer, StringComparison.CurrentCultureIgnoreCase) == 0))
                return extraServerTyp;

            // Without a match, err is set and the enum's default, its zero value, is returned, so
            // callers must check err rather than the result.
            err = $"Der Wert \"{newExtraServer}\" für einen Kommunikationsserver ist unbekannt!";
            return default(Konstanten.eXTra.eXTraServerTyp);
        }
    }
}
