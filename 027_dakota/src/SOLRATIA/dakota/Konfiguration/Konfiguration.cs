/*
 * Reads, writes and deletes single values in INI and XML configuration files, and lists their
 * sections and keys. Each public entry point first checks the path. It then decides the format
 * from the extension or, for a name ending in the placeholder extension ".???", from the
 * konfigurationsDateien table, and rewrites the path's extension to .ini or .xml. INI work goes
 * through IniSharp, with its exceptions caught and turned into error text. XML work is handed to
 * GetSetValueXml. Failures come back through the out parameter err, and the typed readers and
 * writers convert through the string-based LeseWert and SchreibeWert, so a value written by one
 * overload reads back in the matching reader.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.IniFile;
using SOLRATIA.dakota.Konstanten;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Adds file-format dispatch on top of KonfigurationCore; the base constructor receives the
    /// service provider, directory lookup and crypt services, and the variant is assigned
    /// afterwards.
    /// </summary>
    public class Konfiguration : KonfigurationCore
    {
        public Konfiguration(
            IServiceProvider serviceProvider,
            IGetSystemVerzeichnis getSystemVerzeichnis,
            ICryptService cryptService,
            CryptHelper cryptHelper,
            DakotaVariante dakotaVariante) :
            base(serviceProvider, getSystemVerzeichnis, cryptService, cryptHelper)
        {
            DakotaVariante = dakotaVariante;
        }

        /// <summary>
        /// Returns the key names of section parent, for INI through IniSharp.GetKeys and for XML
        /// through GetSetValueXml.GetAllChilddrenFromParent. An invalid path or an unknown format
        /// yields an empty list with err set, so callers must check err to tell a failure from a
        /// section without keys.
        /// </summary>
        public List<string> GetAllChildrenFromParent(string file, string parent, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
            {
                return new List<string>();
            }

            // The format is decided from the bare file name, while the path conversion below works
            // on the full path.
            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            string filePath;
            List<string> result;
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        // String.Replace swaps every occurrence of the extension text in the path,
                        // e.g. Konfig.??? becomes Konfig.ini.
                        filePath = file.Replace(Path.GetExtension(file), ".ini");
                        try
                        {
                            result = new IniSharp(filePath).GetKeys(parent);
                        }
                        catch (Exception ex)
                        {
                            // A read failure keeps the exception text in err and yields an empty
                            // list instead of throwing.
                            err = $"Die Abschnitte der Datei \"{filePath}\" können nicht gelesen werden! {ex}";
                            result = new List<string>();
                        }

                        break;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".xml");
                        var getSetValueXml = new GetSetValueXml();
                        // The XML reader sets err itself, and its list is returned unchanged.
                        return getSetValueXml.GetAllChilddrenFromParent(filePath, parent, out err);
                    }
                default:
                    {
                        err = $"Der Children-Reader für >{file}<, >{parent}< ist nicht implementiert!";
                        return new List<string>();
                    }
            }

            // Only the INI branch reaches this point; the other branches return directly.
            return result;
        }

        /// <summary>
        /// Lists the section names of the file, with the same validation, format dispatch and error
        /// handling as GetAllChildrenFromParent.
        /// </summary>
        public List<string> GetAllParents(string file, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
            {
                return new List<string>();
            }

            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            string filePath;
            List<string> result;
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".ini");
                        try
                        {
                            result = new IniSharp(filePath).GetSections();
                        }
                        catch (Exception ex)
                        {
                            err = $"Die Abschnitte der Datei \"{filePath}\" können nicht gelesen werden! {ex}";
                            result = new List<string>();
                        }

                        break;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".xml");
                        var getSetValueXml = new GetSetValueXml();
                        return getSetValueXml.GetAllParents(filePath, out err);
                    }
                default:
                    {
                        err = $"Der Parent-Reader für >{file}< ist nicht implementiert!";
                        return new List<string>();
                    }
            }

            return result;
        }

        /// <summary>
        /// Rewrites file in place to the .ini or .xml path of its detected format, leaving unknown
        /// formats unchanged, and reports whether the file can be used. For write access it returns
        /// true without touching the disk; for any other access the converted path must exist. file
        /// is updated even when the result is false.
        /// </summary>
        public bool KonfigurationsdateiExistiert(ref string file, AccessType zugriff)
        {
            // Unlike the other methods, the type is decided from the full path, and
            // Path.ChangeExtension swaps only the last extension.
            var validateConfigFile = ErmittleKonfigurationsTyp(file);
            string filePath;
            switch (validateConfigFile)
            {
                case KonfigurationsTyp.Ini:
                    filePath = Path.ChangeExtension(file, ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    filePath = Path.ChangeExtension(file, ".xml");
                    break;
                default:
                    filePath = file;
                    break;
            }

            file = filePath;

            return zugriff == AccessType.Schreiben || File.Exists(file);
        }

        /// <summary>
        /// Returns the value of key in section as text, or an empty string when IniSharp returns
        /// null, the path is invalid, the format is unknown or reading fails; only err tells these
        /// cases apart.
        /// </summary>
        public string LeseWert(string file, string section, string key, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
            {
                return string.Empty;
            }

            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            string filePath;
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".ini");
                        string result;
                        try
                        {
                            // A null result becomes an empty string, and surrounding whitespace is
                            // trimmed, so a stored "  5 " reads as "5".
                            result = new IniSharp(filePath).GetValue(section, key, null)?.Trim() ?? string.Empty;
                        }
                        catch (Exception ex)
                        {
                            err =
                                $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{filePath}\" kann nicht gelesen werden! {ex}";
                            result = string.Empty;
                        }

                        return result;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".xml");
                        var getSetValueXml = new GetSetValueXml();
                        var result = getSetValueXml.GetValue(filePath, section, key, out err);
                        // The XML error is prefixed with key, section and path, so the caller sees
                        // where reading failed; unlike INI values, the XML result is not trimmed.
                        if (!err.IsEmpty())
                        {
                            err =
                                $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{filePath}\" kann nicht gelesen werden! {err}";
                        }

                        return result;
                    }
                default:
                    {
                        err = $"Der Value-Reader für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Reads the value as text and converts it with the string overload. A read error returns
        /// false with the read error left as it is, while a conversion error gets key, section and
        /// file prepended. A missing key and a stored "false" both give false with an empty err.
        /// </summary>
        public bool LeseWertBool(string file, string section, string key, out string err)
        {
            var result = LeseWert(file, section, key, out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            var flag = LeseWertBool(result, out err);
            if (!err.IsEmpty())
            {
                err =
                    $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
            }

            return flag;
        }

        /// <summary>
        /// Accepts "true", "1" and "-1" as true, and "false", "0", null, empty or whitespace as
        /// false, all compared case-insensitively. Anything else goes to bool.TryParse, which also
        /// accepts true or false with surrounding whitespace, e.g. " True " yields true; a value
        /// such as "yes" yields false with err set.
        /// </summary>
        public bool LeseWertBool(string s, out string err)
        {
            err = string.Empty;
            bool result;
            if (string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(s, "1", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(s, "-1", StringComparison.OrdinalIgnoreCase))
            {
                result = true;
            }
            else if (string.IsNullOrWhiteSpace(s) ||
                     string.Equals(s, "false", StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(s, "0", StringComparison.OrdinalIgnoreCase))
            {
                result = false;
            }
            else
            {
                if (bool.TryParse(s, out var value))
                {
                    return value;
                }

                err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
                return false;
            }

            return result;
        }

        /// <summary>
        /// Returns null both when the value is empty or missing, with err empty, and when reading
        /// or parsing fails, with err set, so only err tells the two apart. A value in the short
        /// form dd.MM.yyyy is read as midnight of that day.
        /// </summary>
        public DateTime? LeseWertDateTime(string file, string section, string key, out string err)
        {
            var result1 = LeseWert(file, section, key, out err);
            if (!err.IsEmpty())
            {
                return null;
            }

            if (result1.IsEmpty())
            {
                return null;
            }

            // DateTimeStyles.None allows no surrounding whitespace; INI values are already trimmed
            // by LeseWert, XML values are not.
            if (DateTime.TryParseExact(result1, new[] { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy" },
                DakotaConstant.FormatProvider, DateTimeStyles.None, out var result2))
            {
                return result2;
            }

            err =
                $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! Der Wert \"{result1}\" kann nicht konvertiert werden!";
            return null;
        }

        /// <summary>
        /// Uses the same read-then-convert pattern as LeseWertBool; a missing or empty value gives
        /// 0 with no error, the same result as a stored 0.
        /// </summary>
        public int LeseWertInt(string file, string section, string key, out string err)
        {
            var result = LeseWert(file, section, key, out err);
            if (!err.IsEmpty())
            {
                return 0;
            }

            var result1 = LeseWertInt(result, out err);
            if (!err.IsEmpty())
            {
                err =
                    $"Der Wert aus Schlüssel \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {err}";
            }

            return result1;
        }

        /// <summary>
        /// int.TryParse uses the current culture and rejects values outside the Int32 range, so
        /// "2147483648" or "12a" gives 0 with err set.
        /// </summary>
        public int LeseWertInt(string s, out string err)
        {
            err = string.Empty;
            if (s.IsEmpty())
            {
                return 0;
            }

            if (int.TryParse(s, out var result))
            {
                return result;
            }

            err = $"Der Wert \"{s}\" kann nicht konvertiert werden!";
            return 0;
        }

        /// <summary>
        /// Removes key from section. The result is true when IniSharp.DeleteKey did not throw, or
        /// whatever GetSetValueXml.DelValue returns for XML; path and format errors return false
        /// with err set.
        /// </summary>
        public bool LoescheWert(string file, string section, string key, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
            {
                return false;
            }

            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            bool returnValue;
            string filePath;
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".ini");
                        try
                        {
                            new IniSharp(filePath).DeleteKey(section, key);
                            returnValue = true;
                        }
                        catch (Exception ex)
                        {
                            err =
                                $"Der Wert des Schlüssel \"{key}\" aus Abschnitt \"{section}\" der Datei \"{filePath}\" kann nicht gelöscht werden! {ex}";
                            returnValue = false;
                        }

                        break;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        filePath = file.Replace(Path.GetExtension(file), ".xml");
                        var getSetValueXml = new GetSetValueXml();
                        return getSetValueXml.DelValue(filePath, section, key, out err);
                    }
                default:
                    {
                        err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return false;
                    }
            }

            return returnValue;
        }

        /// <summary>
        /// Stores value as text in the converted .ini or .xml file, with the same path validation
        /// and format dispatch as LeseWert.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, string value, out string err)
        {
            if (!PfadnamenDerKonfigurationsdateiZulaessig(file, out var fileName, out err))
            {
                return false;
            }

            // The extension is taken once from the full path and is replaced in both branches to
            // build the target path.
            var extension = Path.GetExtension(file);

            var konfigurationsTyp = ErmittleKonfigurationsTyp(fileName);

            string filePath;
            bool returnValue;
            switch (konfigurationsTyp)
            {
                case KonfigurationsTyp.Ini:
                    {
                        filePath = file.Replace(extension, ".ini");
                        // Helper.LoescheSchreibschutz runs on the converted path before any write,
                        // and its failure ends the call with its err.
                        if (!Helper.Helper.LoescheSchreibschutz(filePath, out err))
                        {
                            return false;
                        }

                        try
                        {
                            // A null value is stored as an empty string for INI; the XML branch
                            // passes value on as given.
                            new IniSharp(filePath).SetValue(section, key, value ?? string.Empty);
                            returnValue = true;
                        }
                        catch (Exception ex)
                        {
                            err =
                                $"Der Wert des Schlüssels \"{key}\" aus Abschnitt \"{section}\" der Datei \"{filePath}\" kann nicht geschrieben werden! {ex}";
                            returnValue = false;
                        }

                        break;
                    }
                case KonfigurationsTyp.Xml:
                    {
                        filePath = file.Replace(extension, ".xml");
                        if (!Helper.Helper.LoescheSchreibschutz(filePath, out err))
                        {
                            return false;
                        }

                        var getSetValueXml = new GetSetValueXml();
                        return getSetValueXml.SetValue(filePath, section, key, value, out err);
                    }
                default:
                    {
                        err = $"Der Value-Writer für >{file}<, >{section}<, >{key}< ist nicht implementiert!";
                        return false;
                    }
            }

            return returnValue;
        }

        /// <summary>
        /// Writes "True" or "False", which LeseWertBool reads back through its case-insensitive
        /// comparison.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, bool value, out string err)
        {
            return SchreibeWert(file, section, key, value ? "True" : "False", out err);
        }

        public bool SchreibeWert(string file, string section, string key, int value, out string err)
        {
            // The interpolation formats with the current culture, and LeseWertInt parses with the
            // current culture as well.
            return SchreibeWert(file, section, key, $"{value}", out err);
        }

        /// <summary>
        /// A value is written as dd.MM.yyyy HH:mm:ss, the first format LeseWertDateTime accepts,
        /// and null as an empty string, which LeseWertDateTime reads back as null. Writing formats
        /// with the current culture, while reading uses DakotaConstant.FormatProvider.
        /// </summary>
        public bool SchreibeWert(string file, string section, string key, DateTime? value, out string err)
        {
            return SchreibeWert(file, section, key,
                value.HasValue ? $"{value:dd.MM.yyyy HH:mm:ss}" : string.Empty, out err);
        }

        /// <summary>
        /// Builds the read-failure message around the path as it would look after conversion to
        /// .ini or .xml; any other format shows the path unchanged.
        /// </summary>
        internal string GetErr(string datei, string err)
        {
            var fileName = datei;
            var extension = Path.GetExtension(fileName);
            switch (ErmittleKonfigurationsTyp(datei))
            {
                case KonfigurationsTyp.Ini:
                    fileName = datei.Replace(extension, ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    fileName = datei.Replace(extension, ".xml");
                    break;
            }

            return $"Das Lesen der Konfigurationsdatei \"{fileName}\" ist fehlgeschlagen! {err}";
        }

        /// <summary>
        /// Maps a server text to an ExtraServerType. A trailing ",q" in any case is removed first,
        /// so "ab,q" is looked up as "ab". Every valid server is compared by its internal short
        /// code before any is compared by its external one, so an internal match wins. No match
        /// returns ExtraServerType.Unbekannt with err set.
        /// </summary>
        internal ExtraServerType GetExtraServerValue(string extraServer, out string err)
        {
            err = string.Empty;

            var sValue = extraServer;
            if (!string.IsNullOrWhiteSpace(sValue) && sValue.EndsWith(",q", StringComparison.CurrentCultureIgnoreCase))
            {
                sValue = sValue.Substring(0, sValue.Length - ",q".Length);
            }

            foreach (var server in Extra.GetValidExtraServer())
            {
                if (string.Equals(Extra.GetExtraServerKuerzel(server), sValue, StringComparison.CurrentCultureIgnoreCase))
                {
                    return server;
                }
            }

            foreach (var server in Extra.GetValidExtraServer())
            {
                if (string.Equals(Extra.GetExtraServerKuerzelExtern(server), sValue,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    return server;
                }
            }

            err = $"Der Wert \"{sValue}\" für einen Kommunikationsserver ist unbekannt!";
            return ExtraServerType.Unbekannt;
        }

        /// <summary>
        /// Counterpart of GetErr for write failures, with the same path conversion.
        /// </summary>
        internal string SetErr(string datei, string err)
        {
            var fileName = datei;
            var extension = Path.GetExtension(fileName);
            switch (ErmittleKonfigurationsTyp(datei))
            {
                case KonfigurationsTyp.Ini:
                    fileName = datei.Replace(extension, ".ini");
                    break;
                case KonfigurationsTyp.Xml:
                    fileName = datei.Replace(extension, ".xml");
                    break;
            }

            return $"Die Konfigurationsdatei \"{fileName}\" kann nicht gespeichert werden! {err}";
        }

        /// <summary>
        /// Rejects null, blank and paths shorter than five characters, so "a.in" fails while
        /// "a.ini" passes the length check. fileName receives the name part; a path ending in a
        /// directory separator has no name and fails with its own message.
        /// </summary>
        private static bool PfadnamenDerKonfigurationsdateiZulaessig(string file, out string fileName, out string err)
        {
            fileName = string.Empty;
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(file) || file.Length < 5)
            {
                err = "Die Konfigurationsdatei wurde nicht angegeben!";
                return false;
            }

            fileName = Path.GetFileName(file);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                return true;
            }

            err = "Die Konfigurationsdatei enthält keinen Dateinamen!";

            return false;
        }

        /// <summary>
        /// Known configuration names with the placeholder extension ".???" and the format each one
        /// uses. ErmittleKonfigurationsTyp matches them by suffix and takes the first hit in this
        /// order, so a longer name ending in the same text also matches, e.g. Lauf.??? matches
        /// Auf.???.
        /// </summary>
        private readonly List<KonfigurationsDatei> konfigurationsDateien = new List<KonfigurationsDatei>
            {
                new KonfigurationsDatei("Annahmest.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Auf.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("ClientSetup.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("DavEncoding.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Default.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("DSRVExtra.xml", KonfigurationsTyp.Xml),
                new KonfigurationsDatei("Email.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("euBPSetting.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("eXTra.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Konfig.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("GKVCode.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("KuServerAg.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("KuServerLe.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Lizenz.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("OSTCAG.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("OSTCErr.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("OSTCLE.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Provider.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Sicherung.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Synchron.xml", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("SPRLSTAG.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("SPRLSTLE.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("SystemClient.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Stamm.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("UpdateServer.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Verfahren.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("VerfahrenEncoding.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Zert.???", KonfigurationsTyp.Ini),
                new KonfigurationsDatei("Zertifikat.???", KonfigurationsTyp.Ini)
            };

        /// <summary>
        /// Pairs a name pattern with its configuration format.
        /// </summary>
        private class KonfigurationsDatei
        {
            public KonfigurationsDatei(string datei, KonfigurationsTyp source)
            {
                Source = source;
                Datei = datei;
            }

            public string Datei { get; }

            public KonfigurationsTyp Source { get; }
        }

        /// <summary>
        /// Access mode for KonfigurationsdateiExistiert: Schreiben skips the existence check, and
        /// every other value requires the file to exist.
        /// </summary>
        public enum AccessType
        {
            Unbekannt = 0,
            Lesen = 1,
            Schreiben = 2
        }

        /// <summary>
        /// Maps .ini and .xml in any case directly to their types. For ".???" the name is looked up
        /// in konfigurationsDateien by suffix, so Konfig.??? yields Ini. Any other extension, or a
        /// placeholder name missing from the table, yields Unbekannt.
        /// </summary>
        private KonfigurationsTyp ErmittleKonfigurationsTyp(string fileName)
        {
            var extension = Path.GetExtension(fileName);

            var konfigurationsTyp = KonfigurationsTyp.Unbekannt;

            if (string.Equals(extension, ".ini", StringComparison.OrdinalIgnoreCase))
            {
                konfigurationsTyp = KonfigurationsTyp.Ini;
            }
            else if (string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase))
            {
                konfigurationsTyp = KonfigurationsTyp.Xml;
            }

            if (konfigurationsTyp != KonfigurationsTyp.Unbekannt)
            {
                return konfigurationsTyp;
            }

            var data =
                konfigurationsDateien
                    .Where(konfigurationsDatei => string.Equals(extension, ".???", StringComparison.OrdinalIgnoreCase))
                    .Where(konfigurationsDatei =>
                        fileName.EndsWith(konfigurationsDatei.Datei, StringComparison.OrdinalIgnoreCase)).ToList();

            // When several entries match, the first one in table order decides.
            if (data.Count > 0)
            {
                konfigurationsTyp = data[0].Source;
            }

            return konfigurationsTyp;
        }
    }
}
