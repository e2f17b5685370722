/*
 * Reads, writes and deletes configuration values in INI or XML files, chooses the format from the
 * extension of the file name, and hands the work to IniSharp or GetSetValueXml. The value and list
 * operations first check the path with PfadnamenDerKonfigurationsdateiZulaessig, and then
 * ErmittleKonfigurationsTyp picks the backend. Errors come back as an out string. The only
 * exceptions are the OrThrow wrappers, which turn a non-empty error into ConfigReadException,
 * ConfigWriteException or ConfigDeleteException. Typed reads parse the trimmed string from
 * LeseWert, and typed writes format a value and pass it to the string writer. A derived class
 * supplies the default file, and IGetSystemVerzeichnis supplies the system folder.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.IniFile;
using SOLRATIA.dakota.Konstanten;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.KonfigurationBase
{
    public abstract partial class KonfigurationBase
    {
        /// <summary>
        /// Backing field for Konfigurationsdatei. A blank value means the derived class's default
        /// file is used.
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Supplies the file used whenever Konfigurationsdatei is blank. It is called on every read
        /// of that property and is not cached.
        /// </summary>
        protected abstract string GetDefaultConfigFileName();

        #region Construction

        /// <summary>
        /// Both dependencies are required and are checked before anything is stored. The current
        /// file starts empty, so the default applies until a caller sets one.
        /// </summary>
        protected KonfigurationBase(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
        {
            ArgumentNullException.ThrowIfNull(getSystemVerzeichnis, nameof(getSystemVerzeichnis));
            ArgumentNullException.ThrowIfNull(helper, nameof(helper));
            
            GetSystemVerzeichnis = getSystemVerzeichnis;
            Helper = helper;
            konfigurationsdatei = string.Empty;
        }

        #endregion

        #region Interface

        public IGetSystemVerzeichnis GetSystemVerzeichnis { get; }
        public Helper.Helper Helper { get; }
        /// <summary>
        /// Updated only as a side effect of reading SystemVerzeichnis, so it stays false until that
        /// property has been read at least once.
        /// </summary>
        public bool IstDakotaInstalliert { get; private set; }

        /// <summary>
        /// Maps a server code to its ExtraServerType. After trimming, it compares the code,
        /// ignoring case, with both the internal and the external short code of each valid server.
        /// Example: " q1,Q " becomes "q1" and matches a server whose code is "Q1". Input that
        /// matches nothing yields Unbekannt, with err naming the value.
        /// </summary>
        public ExtraServerType GetExtraServerValue(string extraServer, out string err)
        {
            err = string.Empty;
            // Entferne eventuelles Postfix ",Q"
            string server = extraServer?.Trim();
            if (server?.EndsWith(",q", StringComparison.OrdinalIgnoreCase) ?? false)
                server = server[..^2];

            var result = GetValidExtraServer()
                .FirstOrDefault(item =>
                    string.Equals(GetExtraServerKuerzel(item), server, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(GetExtraServerKuerzelExtern(item), server, StringComparison.OrdinalIgnoreCase));

            // Relies on the Unbekannt member being the enum default, so a failed FirstOrDefault
            // falls through to the error.
            if (result != default) return result;

            err = "Der Wert \"" + server + "\" für einen Kommunikationsserver ist unbekannt!";
            return ExtraServerType.Unbekannt;
        }

        /// <summary>
        /// When no file has been set, or a blank one, the derived default is returned instead. That
        /// default may itself read SystemVerzeichnis and so query the registry.
        /// </summary>
        public string Konfigurationsdatei
        {
            get
            {
                return string.IsNullOrWhiteSpace(konfigurationsdatei)
                    ? GetDefaultConfigFileName()
                    : konfigurationsdatei;
            }
            set
            {
                konfigurationsdatei = value; 
            }
        }
        /// <summary>
        /// Each read asks IGetSystemVerzeichnis twice, once to update IstDakotaInstalliert and once
        /// for the value returned. With the registry implementation that means two lookups, and a
        /// blank path means not installed.
        /// </summary>
        public string SystemVerzeichnis
        {
            get
            {
                IstDakotaInstalliert = !string.IsNullOrWhiteSpace(GetSystemVerzeichnis.Path);
                return GetSystemVerzeichnis.Path;
            }
        }

        #endregion
        #region Implementation
        #region Fehlermeldungen anpassen
        /// <summary>
        /// Used through FailWithConfigError for every access other than Write. The returned text is
        /// err, with null turned into an empty string.
        /// </summary>
        internal string GetErr(string path, string err)
        {
            string ext= Path.GetExtension(path);

            switch (ErmittleKonfigurationsTyp(path))
            {
                case KonfigurationsTyp.Ini:
                    path.Replace(ext, ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    path.Replace(ext, ".xml");
                    break;
                default:

                    break;
            }

            return err ?? "";
        }

        /// <summary>
        /// Counterpart of GetErr for write failures. It likewise returns err, or an empty string
        /// for null.
        /// </summary>
        internal string SetErr(string datei, string err)
        {
            string ext= Path.GetExtension(datei);

            switch (ErmittleKonfigurationsTyp(datei))
            {
                case KonfigurationsTyp.Ini:
                    datei.Replace(ext, ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    datei.Replace(ext, ".xml");
                    break;
                default:
                    break;
            }


            return err ?? "";
        }

        /// <summary>
        /// Deletes one key and turns a failure into a ConfigDeleteException whose message names the
        /// section, key and file. The error text first passes through FailWithConfigError, where
        /// access selects the read or the write variant.
        /// </summary>
        protected void DeleteValueOrThrow(string file, string section, string key, AccessType access)
        {
            if (!LoescheWert(file, section, key, out string err))
            {
                FailWithConfigError(file, ref err, access);
                throw new Common.Exceptions.ConfigDeleteException($"Fehler beim Löschen von [{section}:{key}] in \"{file}\": {err}");
            }
        }


        /// <summary>
        /// Always returns false, so a caller can write return FailWithConfigError(...). Any access
        /// type other than Write, including Unknown, goes through GetErr.
        /// </summary>
        protected bool FailWithConfigError(string konfigurationsdatei, ref string error, AccessType accessType = AccessType.Read)
        {
            error = accessType == AccessType.Write ? SetErr(konfigurationsdatei,error) : GetErr(konfigurationsdatei,error);
            return false;
        }
        #endregion


        #region Lesen und Schreiben Konfiguration 

        /// <summary>
        /// Lists the keys of the section named parent. The type comes from the file name, and the
        /// path is switched to the matching extension before the backend is opened. A rejected
        /// path, an unsupported extension or any exception gives an empty list with err set. The
        /// INI branch keeps the empty err left by the path check.
        /// </summary>
        protected System.Collections.Generic.List<string> GetAllChildrenFromParent(string file, string parent, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return new System.Collections.Generic.List<string>();

            try
            {
                         
                switch (ErmittleKonfigurationsTyp(fileName))
                {
                    case KonfigurationsTyp.Ini:
                        
                        // Path.ChangeExtension also normalizes the case of the extension, so
                        // "a.INI" is opened as "a.ini".
                        return new IniSharp(Path.ChangeExtension(file,".ini")).GetKeys(parent);
                    case KonfigurationsTyp.Xml:
                        string path=Path.ChangeExtension(file,".xml");
                        GetSetValueXml gsxml= new GetSetValueXml();
                        return gsxml.GetAllChilddrenFromParent(path,parent,out err);
                    default:
                        err = $"Der Children-Reader für >{file}<, >{parent}< ist nicht implementiert!";
                        return new System.Collections.Generic.List<string>();
                }
            }
            catch (Exception e)
            {
                err = "Die Abschnitte der Datei \"" + file + "\" können nicht gelesen werden! " + e.Message;
                return new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>
        /// Lists the section names of the file, with the same path handling and error rules as
        /// GetAllChildrenFromParent.
        /// </summary>
        protected System.Collections.Generic.List<string> GetAllParents(string file, out string err)
        {
            err = string.Empty;
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return new System.Collections.Generic.List<string>();

            try
            {
                var typ= ErmittleKonfigurationsTyp(fileName);
                switch (typ)
                {
                    case KonfigurationsTyp.Ini:
                        return new IniSharp(Path.ChangeExtension(file,".ini")).GetSections();
                    case KonfigurationsTyp.Xml:
                        string path= Path.ChangeExtension(file,".xml");
                        GetSetValueXml gsxml= new GetSetValueXml();
                        return gsxml.GetAllParents(path,out err);
                    default:
                        err = "Der Parent-Reader für >" + file + "< ist nicht implementiert!";
                        return new System.Collections.Generic.List<string>();
                }
            }
            catch (Exception e)
            {
                err = "Die Abschnitte der Datei \"" + file + "\" können nicht gelesen werden! " + e.Message;
                return new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>
        /// Rewrites file in place to the path its type points to and reports whether that path can
        /// be used. Write access always returns true, because the file may still be created, while
        /// any other access needs the rewritten file to exist. Example: "C:\cfg\a.INI" becomes
        /// "C:\cfg\a.ini", and an unknown extension such as ".txt" is left as it is and only
        /// checked for existence.
        /// </summary>
        public bool KonfigurationsdateiExistiert(ref string file, AccessType zugriff)
        {
            KonfigurationsTyp typ= ErmittleKonfigurationsTyp(file);

            string retStr;

            switch (typ)
            {
                case KonfigurationsTyp.Ini:
                    retStr = Path.ChangeExtension(file,".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    retStr = Path.ChangeExtension(file, ".xml");
                    break;
                case KonfigurationsTyp.Unbekannt:
                default:
                    // The placeholder ".???" becomes the .ini file, or the .xml file if only that exists.
                    retStr = file == null || !file.EndsWith(".???") ? file
                        : !File.Exists(Path.ChangeExtension(file, ".ini")) && File.Exists(Path.ChangeExtension(file, ".xml")) ? Path.ChangeExtension(file, ".xml") : Path.ChangeExtension(file, ".ini");
                    break;
            }

            file = retStr;
            return zugriff == AccessType.Write || File.Exists(file);
        }

        /// <summary>
        /// Returns the trimmed value, or an empty string. A rejected path, a missing file, a
        /// backend error, an unsupported extension and an exception each set err. An empty result
        /// with empty err means the file was read but gave no value, which the typed readers treat
        /// as false, 0 or null.
        /// </summary>
        protected string LeseWert(string file, string section, string key, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return string.Empty;

            try
            {
                var typ= ErmittleKonfigurationsTyp(fileName);
                switch (typ)
                {
                    case KonfigurationsTyp.Ini:
                        var path= Path.ChangeExtension(file,".ini");
                        // A read needs the file to exist already. The check runs before IniSharp
                        // is created, so a missing file is reported as such.
                        if(!File.Exists(path))
                        {
                            err = "Die Datei \"" + path + "\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                            return string.Empty;
                        }

                        string iniVal= new IniSharp(path).GetValue(section, key);

                        return (iniVal ?? string.Empty).Trim();

                    case KonfigurationsTyp.Xml:
                        var strPath= Path.ChangeExtension(file,".xml");
                        if(!File.Exists(strPath))
                        {
                            err = "Die Datei \"" + strPath + "\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                            return string.Empty;
                        }
                        GetSetValueXml gsxml= new GetSetValueXml();
                        var xmlVal= gsxml.GetValue(strPath, section, key, out err);
                        // Only a non-blank backend error is wrapped with the key and section.
                        if(!string.IsNullOrWhiteSpace(err))
                            err = $"Der Wert für Schlüssel \"{key}\" im Abschnitt \"{section}\" " +
                              $"kann nicht gelesen werden! {err}";

                        return (xmlVal ?? string.Empty).Trim();

                    default:
                        err = $"Der Value-Reader für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return string.Empty;
                }
            }
            catch (Exception e)
            {
                err = $"Der Wert für Schlüssel \"{key}\" im Abschnitt \"{section}\" " +
                      $"kann nicht gelesen werden! {e.Message}";
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the string and converts it with the string overload. A read error is returned
        /// unchanged with false, while a conversion error is expanded to name the key, section and
        /// file.
        /// </summary>
        protected bool LeseWertBool(string file, string section, string key, out string err)
        {
            string s = LeseWert(file, section, key, out err);
            if (!err.IsEmpty()) return false;

            bool ret = LeseWertBool(s, out err);
            if (!err.IsEmpty())
                err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
            
            return ret;
        }

        /// <summary>
        /// Accepts true, 1 and -1 as true, and blank, false and 0 as false, ignoring case.
        /// bool.TryParse then gets one more try, which also accepts true or false with surrounding
        /// spaces. Example: "-1" returns true, while "yes" returns false with err set.
        /// </summary>
        protected bool LeseWertBool(string s, out string err)
        {
            err = string.Empty;
            if (string.Equals(s,"true",StringComparison.OrdinalIgnoreCase) ||
                string.Equals(s, "1", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(s, "-1", StringComparison.OrdinalIgnoreCase)) return true;

            if (string.IsNullOrWhiteSpace(s) ||
                string.Equals(s, "false", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(s, "0", StringComparison.OrdinalIgnoreCase)) return false;

            if (bool.TryParse(s, out var ret)) return ret;

            err = "Der Wert \"" + s + "\" kann nicht konvertiert werden!";
            return false;

        }

        /// <summary>
        /// Accepts only the day-first formats, with or without time, and a date alone yields
        /// midnight. A blank value is null without error, and any other text is null with err set.
        /// Parsing uses DakotaConstant.FormatProvider.
        /// </summary>
        protected DateTime? LeseWertDateTime(string file, string section, string key, out string err)
        {
            string s = LeseWert(file, section, key, out err);
            if (!err.IsEmpty()) return null;

            if (s.IsEmpty()) return null;

            if (DateTime.TryParseExact(s, ["dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy"],
                    DakotaConstant.FormatProvider, DateTimeStyles.None, out var ret)) return ret;

            err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! " +
                  $"Der Wert \"{s}\" kann nicht konvertiert werden!";
            return null;

        }

        

        /// <summary>
        /// Same pattern as LeseWertBool: read errors pass through with 0, and conversion errors are
        /// expanded with the key, section and file.
        /// </summary>
        protected int LeseWertInt(string file, string section, string key, out string err)
        {
            string s = LeseWert(file, section, key, out err);
            if (!err.IsEmpty()) return 0;

            int ret = LeseWertInt(s, out err);
            if (!err.IsEmpty())
                err = $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";

            return ret;

        }

        /// <summary>
        /// Empty input is 0 without error, so an empty entry cannot be told apart from a stored 0.
        /// Text that int.TryParse rejects, such as "12a" or a number beyond the int range, gives 0
        /// with err set.
        /// </summary>
        protected int LeseWertInt(string s, out string err)
        {
            err = string.Empty;
            if (s.IsEmpty()) return 0;

            if (int.TryParse(s, out var ret)) return ret;

            err = "Der Wert \"" + s + "\" kann nicht konvertiert werden!";
            return 0;
        }

        /// <summary>
        /// Removes one key, and readValue receives the error text. The INI branch reports success
        /// whenever IniSharp throws nothing, and the XML branch returns the backend's own result
        /// and message.
        /// </summary>
        protected bool LoescheWert(string konfigurationsdatei, string section, string key, out string readValue)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(konfigurationsdatei, out var fileName, out readValue))
                return false;

            var typ= ErmittleKonfigurationsTyp(fileName);
            string path;
            switch (typ)
            {
                case KonfigurationsTyp.Ini:
                    path= konfigurationsdatei.Replace(Path.GetExtension(konfigurationsdatei),".ini");

                    try
                    {
                        new IniSharp(path).DeleteKey(section, key);
                        return true;
                    }
                    catch (Exception e)
                    {
                        readValue = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{path}\" kann nicht gelöscht werden! {e.Message}";
                        return false;
                    }

                case KonfigurationsTyp.Xml:
                    path= konfigurationsdatei.Replace(Path.GetExtension(konfigurationsdatei),".xml");
                    GetSetValueXml gsxml= new GetSetValueXml();
                    return gsxml.DelValue(path, section, key, out readValue);
                default:
                    readValue = $"Der Value-Writer für >{konfigurationsdatei}<, >{section}<, >{key}< ist nicht implementiert!";
                    return false;
            }
        }

        /// <summary>
        /// Dispatches on T to the typed reader and throws ConfigReadException when the reader
        /// reports an error. Only bool, int, string, DateTime and DateTime? are supported, and any
        /// other T throws NotSupportedException before anything is read. A blank date entry comes
        /// back as null: for DateTime? the null is returned, while for DateTime it throws
        /// ConfigReadException.
        /// </summary>
        protected T ReadValueOrThrow<T>(string konfigurationsdatei, string section, string key)
        {
            string err;
            object value;
            var type = typeof(T);

            if (type == typeof(bool))
                value = LeseWertBool(konfigurationsdatei, section, key, out err);
            else if (type == typeof(DateTime) || type == typeof(DateTime?))
                value = LeseWertDateTime(konfigurationsdatei, section, key, out err);
            else if (type == typeof(int))
                value = LeseWertInt(konfigurationsdatei, section, key, out err);
            else if (type == typeof(string))
                value = LeseWert(konfigurationsdatei, section, key, out err);
            else
                throw new NotSupportedException($"Fehler beim Lesen von [{section}:{key}] in \"{konfigurationsdatei}\": Typ {typeof(T)} wird nicht unterstützt");

            if (!err.IsEmpty())
                throw new Common.Exceptions.ConfigReadException($"Fehler beim Lesen von [{section}:{key}] in \"{konfigurationsdatei}\": {err}");

            if (value == null)
            {
                // default(T) is null only for reference and nullable types, which among the
                // supported types means string and DateTime?.
                if (default(T) == null) return default!;
                throw new Common.Exceptions.ConfigReadException($"Fehler beim Lesen von [{section}:{key}] in \"{konfigurationsdatei}\": Rückgabewert ist null.");
            }

            return (T)value;
        }

        /// <summary>
        /// Writes the string, with null written as empty, after the path check. Unlike a read, a
        /// write does not require the file to exist. Before each write the helper's
        /// LoescheSchreibschutz must succeed on the target file, and if it fails its error is
        /// returned. The INI branch catches exceptions into err, and the XML branch returns the
        /// backend's result.
        /// </summary>
        protected bool SchreibeWert(string file, string section, string key, string value, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
                return false;

            string ext = Path.GetExtension(file);

            switch (ErmittleKonfigurationsTyp(fileName))
            {
                case KonfigurationsTyp.Ini:
                {
                    string filePath = file.Replace(ext, ".ini");
                    if (!Helper.LoescheSchreibschutz(filePath, ref err)) return false;

                    try
                    {
                        new IniSharp(filePath).SetValue(section, key, value ?? string.Empty);
                        return true;
                    }
                    catch (Exception e)
                    {
                        err = $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{filePath}\" kann nicht geschrieben werden! {e.Message}";
                        return false;
                    }
                }

                case KonfigurationsTyp.Xml:
                {
                    string filePath = file.Replace(ext, ".xml");
                    if (!Helper.LoescheSchreibschutz(filePath, ref err)) return false;

                    var gsxml = new GetSetValueXml();
                    return gsxml.SetValue(filePath, section, key, value, out err);
                }

                default:
                    err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                    return false;
            }
        }

        /// <summary>
        /// Writes True or False through the generic overload. TryWriteValues stores bools as 1 or 0
        /// instead, and LeseWertBool reads both forms.
        /// </summary>
        protected bool SchreibeWert(string file, string section, string key, bool value, out string err)
        {
            return SchreibeWert<bool>(file, section, key, value, out err);
        }

        /// <summary>
        /// bool is written as "True" or "False", everything else in the German format; LeseWertBool,
        /// LeseWertInt and LeseWertDateTime read these back.
        /// </summary>
        private bool SchreibeWert<T>(string file, string section, string key, T value, out string err)
        {
            string s = value is bool b ? (b ? bool.TrueString : bool.FalseString) : Convert.ToString(value, DakotaConstant.FormatProvider);
            return SchreibeWert(file, section, key, s, out err);
        }

        /// <summary>
        /// Formats the number through the generic overload with DakotaConstant.FormatProvider.
        /// </summary>
        protected bool SchreibeWert(string file, string section, string key, int value, out string err)
        {
            return SchreibeWert<int>(file, section, key, value, out err);
        }

        /// <summary>
        /// A null date writes an empty string, which LeseWertDateTime reads back as null without
        /// error. Any other date is written day-first with the time.
        /// </summary>
        protected bool SchreibeWert(string file, string section, string key, DateTime? value, out string err)
        {
            string s = string.Empty;
            if (value.HasValue)
                s = $"{value:dd.MM.yyyy HH:mm:ss}";
            return SchreibeWert<string>(file, section, key, s, out err);
        }

        /// <summary>
        /// An empty file falls back to currentFile. A name ending in ".???" is resolved to
        /// the .ini or .xml variant, and if none exists the default is used.
        /// </summary>
        protected bool SetConfigurationFile(string file, string currentFile, AccessType accessType, out string newFile, out string err)
        {
            err = string.Empty;

            newFile = string.IsNullOrWhiteSpace(file) ? currentFile : file;
            // Example: for file "C:\cfg\a.???" with only a.xml present, newFile becomes
            // "C:\cfg\a.xml". If neither file exists, read access falls back to currentFile, and
            // write access gives "C:\cfg\a.ini".
            if (!string.IsNullOrWhiteSpace(file) && file.EndsWith(".???"))
                if (!KonfigurationsdateiExistiert(ref newFile, accessType))
                    newFile = currentFile;

            // KonfigurationsdateiExistiert may rewrite newFile here, so the message shows the
            // normalized name.
            if (string.IsNullOrWhiteSpace(newFile) || (!KonfigurationsdateiExistiert(ref newFile, accessType) && !File.Exists(newFile)))
            {
                err = "Die Konfigurationsdatei \"" + newFile + "\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the keys in order and stops at the first failure, whose error is returned. Keys
        /// deleted before that failure stay deleted, and an empty sequence gives true with an empty
        /// err.
        /// </summary>
        protected bool TryDeleteKeys(string file, string section, IEnumerable<string> keys, out string err)
        {
            foreach (var key in keys)
            {
                if (!LoescheWert(file, section, key, out err))
                    return false;
            }

            err = string.Empty;
            return true;
        }

        /// <summary>
        /// Writes each pair in order, choosing the overload by the value's runtime type. It stops
        /// at the first failure, and writes made before it are kept. A null value is written as an
        /// empty string.
        /// </summary>
        protected bool TryWriteValues(string file, string section, IEnumerable<(string key, object value)> values, out string err)
        {
            foreach (var (key, value) in values)
            {
                switch (value)
                {
                    case bool b:
                        // A bool goes through the int overload, so it is stored as 1 or 0.
                        if (!SchreibeWert(file, section, key, b ? 1 : 0, out err))             
                            return false;
                        break;

                    case int i:
                        if (!SchreibeWert(file, section, key, i, out err))
                            return false;
                        break;

                    case DateTime dt:
                        if (!SchreibeWert(file, section, key, dt, out err))
                            return false;
                        break;

                    default:
                        if (!SchreibeWert(file, section, key, value as string ?? string.Empty, out err))
                            return false;
                        break;
                }
            }

            err = string.Empty;
            return true;
        }

        /// <summary>
        /// Dispatches on T to the matching SchreibeWert overload and throws ConfigWriteException on
        /// failure, after FailWithConfigError has adjusted the message. Unsupported types throw
        /// NotSupportedException before anything is written. A null string is written as empty, and
        /// DateTime goes through the nullable date overload.
        /// </summary>
        protected void WriteValueOrThrow<T>(string file, string section, string key, T value, AccessType access)
        {
            string err;
            var type = typeof(T);
            bool success;

            if (type == typeof(string))
                success = SchreibeWert(file, section, key, (value as string) ?? string.Empty, out err);
            else if (type == typeof(int))
                success = SchreibeWert(file, section, key, Convert.ToInt32(value!), out err);
            else if (type == typeof(bool))
                success = SchreibeWert(file, section, key, Convert.ToBoolean(value!), out err);
            else if (type == typeof(DateTime))
                success = SchreibeWert(file, section, key, value as DateTime? ?? default, out err);
            else if (type == typeof(DateTime?))
                success = SchreibeWert(file, section, key, value as DateTime?, out err);
            else
                throw new NotSupportedException($"Fehler beim Schreiben von [{section}:{key}] in \"{file}\": Typ {typeof(T)} wird nicht unterstützt.");

            if (!success)
            {
                FailWithConfigError(file, ref err, access);
                throw new Common.Exceptions.ConfigWriteException($"Fehler beim Schreiben von [{section}:{key}] in \"{file}\": {err}");
            }
        }

        #endregion

        #region Helfer

        /// <summary>
        /// Classifies by extension only, ignoring case. "a.XML" is Xml, while a blank name, a name
        /// without an extension or any other extension, such as ".???", is Unbekannt.
        /// </summary>
        private KonfigurationsTyp ErmittleKonfigurationsTyp(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) return KonfigurationsTyp.Unbekannt;


            string ext = Path.GetExtension(fileName).ToLowerInvariant();


            // Without an extension no type can be recognized
            if (string.IsNullOrWhiteSpace(ext)) return KonfigurationsTyp.Unbekannt;

            if (ext == ".ini") return KonfigurationsTyp.Ini;
            if (ext == ".xml") return KonfigurationsTyp.Xml;

            return KonfigurationsTyp.Unbekannt;
        }

        /// <summary>
        /// Rejects blank names and names shorter than five characters, so ".ini" fails but "a.ini"
        /// passes. It also rejects paths that end in a separator, since they have no file-name
        /// part. On success fileName holds only the name part used for the type check, and err is
        /// empty.
        /// </summary>
        private bool PfadnamenDerKonfigurationsdateiZulaessig(string file, out string fileName, out string err)
        {
            fileName = string.Empty;
            err = string.Empty;

            if (string.IsNullOrWhiteSpace(file) || file.Length < 5)
            {
                err = "Die Konfigurationsdatei wurde nicht angegeben!";
                return false;
            }

            fileName = Path.GetFileName(file);
            if (!string.IsNullOrWhiteSpace(fileName)) return true;

            err = "Die Konfigurationsdatei enthält keinen Dateinamen!";
            return false;
        }

        

        #endregion

        #endregion
    }

    /// <summary>
    /// In KonfigurationsdateiExistiert only Write lets a missing file pass, while Read and Unknown
    /// both require an existing file.
    /// </summary>
    public enum AccessType
    { 
        Unknown,
        Read,
        Write,
        // Other names the callers use for the same two kinds of access
        ReadOnly = Read,
        RO = Read,
        GlobalRead = Read,
        ReadWrite = Write,
        GlobalLock = Write
    }

    /// <summary>
    /// Unbekannt is the fallback whenever the extension is neither .ini nor .xml. The read, write,
    /// delete and list methods answer it with a not-implemented error.
    /// </summary>
    public enum KonfigurationsTyp
    {
        Unbekannt,
        Ini,
        Xml
    }

}
