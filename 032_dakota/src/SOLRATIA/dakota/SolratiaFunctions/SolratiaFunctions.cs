using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.SolratiaFunctions
{
    /// <summary>
    /// Allgemeine Hilfsfunktionen, die in diversen Assemblys genutzt werden
    /// </summary>
    public static class SolratiaFunctions
    {
        /// <summary>
        /// Gibt die Beschreibung (Description) des übergebenen Enum zurück.
        /// </summary>
        /// <param name="en">Enum-Wert, dessen Description zurückgegeben werden soll</param>
        /// <returns>Die Description bzw. der Name des Enum-Werts</returns>
        public static string GetEnumDescription(this Enum en)
        {
            if (en == null) return string.Empty;
            Type type = en.GetType();

            // A combined flags value or an undefined numeric value matches no member and falls
            // through to ToString().
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }

            return en.ToString();
        }

        /// <summary>
        /// Prüft, ob ein Enum-Wert veraltet ist.
        /// </summary>
        /// <param name="value">Der zu prüfende Enum-Wert.</param>
        /// <returns>true, wenn der Enum-Wert mit [Obsolete] markiert ist.</returns>
        public static bool IsObsolete(this Enum value)
        {
            // For a defined member, ToString() returns the member name, which GetField resolves to
            // the enum's public static field. The value must therefore be a defined member.
            var fieldInfo = value.GetType().GetField(value.ToString());

            // Any Obsolete marking counts, whatever its message or error flag.
            var attributes = (ObsoleteAttribute[])fieldInfo.GetCustomAttributes(typeof(ObsoleteAttribute), false);
            return attributes != null && attributes.Length > 0;
        }

        /// <summary>
        /// Liest die Beschreibung (AssemblyDescription) der Assembly aus.
        /// </summary>
        /// <param name="assembly">Die Assembly</param>
        /// <returns>Die Beschreibung bzw. der Name der Assembly, wenn keine Beschreibung vorhanden ist</returns>
        public static string GetAssemblyDescription(this Assembly assembly)
        {
            // A missing attribute or a blank description falls back to the assembly's simple name.
            var attribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            var description = attribute?.Description;
            return string.IsNullOrEmpty(description) ? assembly.GetName().Name : description;
        }

        /// <summary>
        /// Liest die Version der Assembly aus.
        /// </summary>
        /// <param name="assembly">Die Assembly</param>
        /// <returns>Die Assemblyversion</returns>
        public static Version? GetAssemblyVersion(this Assembly assembly)
        {
            return assembly.GetName().Version;
        }

        /// <summary>
        /// Erzeugt einen UTC-Datumswert ohne "Sonderzeichen" für die Verwendung in Dateinamen
        /// </summary>
        /// <param name="datum">Datum</param>
        /// <returns>Datum als String für die Nutzung in Dateinamen, bei null ein leerer String</returns>
        public static string GetUtcDateForFileName(this DateTime? datum)
        {
            if (datum == null)
            {
                return string.Empty;
            }

            // The round-trip format of the UTC time contains ':', which is replaced to give a valid
            // file name. Example: "2020-01-02T03_04_05.0000000Z".
            return string.Format(CultureInfo.InvariantCulture, "{0:o}", datum.Value.ToUniversalTime()).Replace(':', '_');
        }

        /// <summary>
        /// Prüft, ob der übergebene Pfad gültig ist.
        /// </summary>
        /// <param name="path">Der zu prüfenden Pfad</param>
        /// <returns>True, wenn der Pfad gültig ist.</returns>
        public static bool IsPathValid(this string? path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            try
            {
                // A double backslash is allowed only once and only at the start, as a UNC prefix.
                var regExStart = new Regex(Regex.Escape(@"\\")).Matches(path).Count;
                if ((regExStart == 1 && !path.StartsWith(@"\\", StringComparison.Ordinal)) || regExStart > 1)
                {
                    return false;
                }

                // A relative path (e.g. a bare file name) is checked in its full form.
                var fullPath = Path.GetFullPath(path);

                // Unix (Mono): every path without invalid characters is valid
                if (Path.DirectorySeparatorChar != '\\')
                {
                    return fullPath.IndexOfAny(Path.GetInvalidPathChars()) < 0;
                }

                // Accepts a drive letter or a leading backslash, followed by either a lone
                // backslash or segments that contain none of / : * ? < > " |.
                var regEx = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                return regEx.IsMatch(fullPath);
            }
            catch (Exception)
            {
                // Nicht geeigneter Pfad
                return false;
            }
        }

        /// <summary>
        /// Liefert die letzten Ebenen eines Pfades (z.B. "Verzeichnis\Datei.txt" bei 2 Ebenen).
        /// </summary>
        /// <param name="path">Der Pfad</param>
        /// <param name="pathLevels">Die Anzahl der Ebenen einschließlich des Dateinamens</param>
        /// <returns>Die letzten Ebenen des Pfades</returns>
        public static string GetPathLevel(string path, int pathLevels)
        {
            // The root (drive, UNC server or "/") is never part of the result.
            var ebenen = path.Substring(Path.GetPathRoot(path)?.Length ?? 0)
                             .Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            var anzahl = Math.Min(pathLevels, ebenen.Length);

            return string.Join(Path.DirectorySeparatorChar.ToString(), ebenen, ebenen.Length - anzahl, anzahl);
        }

        /// <summary>
        /// Wandelt einen String in einen SecureString.
        /// </summary>
        /// <param name="input">Der String</param>
        /// <returns>Der SecureString; der Aufrufer ist für das Freigeben verantwortlich</returns>
        public static SecureString GetSecureString(this string input)
        {
            SecureString secureString = new SecureString();

            // The SecureString is filled one character at a time and is not made read-only.
            foreach (char ch in input.ToCharArray())
            {
                secureString.AppendChar(ch);
            }
            return secureString;
        }

        /// <summary>
        /// Prüft, ob die Protokollierung auf Debug-Ebene (oder feiner) eingeschaltet ist.
        /// </summary>
        /// <param name="logger">Der Logger</param>
        /// <returns>true, wenn Debug-Meldungen protokolliert werden</returns>
        public static bool IsDebugEnabled(ILogger logger)
        {
            // Trace lies below Debug, so a Trace level setting also counts as debug enabled.
            return logger.IsEnabled(LogLevel.Debug);
        }
    }
}
