using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.IniFile
{
    /// <summary>
    /// Liest und schreibt eine Datei im Windows-INI-Format ([Abschnitt], Schlüssel=Wert, Kommentare mit ; oder #).
    /// Abschnitte und Schlüssel werden ohne Beachtung der Groß-/Kleinschreibung gesucht, Werte ohne umgebende
    /// Leerzeichen geliefert. Beim Schreiben bleiben alle übrigen Zeilen (auch Kommentare) unverändert.
    /// Ohne BOM wird die Datei in DakotaConstant.StandardEncoding gelesen und geschrieben.
    /// </summary>
    public class IniSharp
    {
        private readonly string path;

        public IniSharp(string path)
        {
            ArgumentNullException.ThrowIfNull(path, nameof(path));
            this.path = path;
        }

        #region Lesen

        /// <summary>
        /// Liefert den Wert des Schlüssels im Abschnitt, defaultValue wenn Datei, Abschnitt oder Schlüssel fehlen.
        /// </summary>
        public string GetValue(string section, string key, string defaultValue = null)
        {
            var lines = Lesen(out _);
            int index = FindeSchluessel(lines, section, key);
            return index < 0 ? defaultValue : WertDerZeile(lines[index]);
        }

        /// <summary>
        /// Liefert die Schlüssel des Abschnitts in der Reihenfolge der Datei.
        /// </summary>
        public List<string> GetKeys(string section)
        {
            var lines = Lesen(out _);
            var keys = new List<string>();
            int start = FindeAbschnitt(lines, section);
            if (start < 0) return keys;

            for (int i = start + 1; i < lines.Count && AbschnittsName(lines[i]) == null; i++)
            {
                string key = SchluesselDerZeile(lines[i]);
                if (key != null) keys.Add(key);
            }

            return keys;
        }

        /// <summary>
        /// Liefert die Namen aller Abschnitte in der Reihenfolge der Datei, jeden nur einmal.
        /// </summary>
        public List<string> GetSections()
        {
            return Lesen(out _).Select(AbschnittsName).Where(name => name != null)
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        #endregion

        #region Schreiben

        /// <summary>
        /// Setzt den Wert; fehlen Abschnitt oder Schlüssel, werden sie angelegt (die Datei ebenfalls).
        /// </summary>
        public void SetValue(string section, string key, string value)
        {
            var lines = Lesen(out var encoding);
            string zeile = key.Trim() + "=" + (value ?? string.Empty);

            int index = FindeSchluessel(lines, section, key);
            if (index >= 0)
            {
                // Der Schlüssel behält seine Schreibweise in der Datei
                lines[index] = SchluesselDerZeile(lines[index]) + "=" + (value ?? string.Empty);
            }
            else
            {
                int start = FindeAbschnitt(lines, section);
                if (start < 0)
                {
                    // Neuer Abschnitt am Dateiende, durch eine Leerzeile abgesetzt
                    if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0) lines.Add(string.Empty);
                    lines.Add("[" + section.Trim() + "]");
                    lines.Add(zeile);
                }
                else
                {
                    // Hinter dem letzten Schlüssel des Abschnitts einfügen (Leer- und Kommentarzeilen davor bleiben beim nächsten Abschnitt)
                    int last = start;
                    for (int i = start + 1; i < lines.Count && AbschnittsName(lines[i]) == null; i++)
                        if (SchluesselDerZeile(lines[i]) != null) last = i;
                    lines.Insert(last + 1, zeile);
                }
            }

            Schreiben(lines, encoding);
        }

        /// <summary>
        /// Entfernt den Schlüssel aus dem Abschnitt; fehlt er, bleibt die Datei unverändert.
        /// </summary>
        public void DeleteKey(string section, string key)
        {
            var lines = Lesen(out var encoding);
            int index = FindeSchluessel(lines, section, key);
            if (index < 0) return;

            lines.RemoveAt(index);
            Schreiben(lines, encoding);
        }

        #endregion

        #region Helfer

        private List<string> Lesen(out Encoding encoding)
        {
            encoding = DakotaConstant.StandardEncoding;
            var lines = new List<string>();
            if (!File.Exists(path)) return lines;

            using (var reader = new StreamReader(path, encoding, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null) lines.Add(line);
                // Eine Datei mit BOM (UTF-8/UTF-16) wird in ihrer Kodierung zurückgeschrieben
                encoding = reader.CurrentEncoding;
            }

            return lines;
        }

        private void Schreiben(List<string> lines, Encoding encoding)
        {
            using (var writer = new StreamWriter(path, false, encoding))
            {
                writer.NewLine = "\r\n";
                foreach (string line in lines) writer.WriteLine(line);
            }
        }

        private static int FindeAbschnitt(List<string> lines, string section)
        {
            return lines.FindIndex(line => string.Equals(AbschnittsName(line), section?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private static int FindeSchluessel(List<string> lines, string section, string key)
        {
            int start = FindeAbschnitt(lines, section);
            if (start < 0) return -1;

            for (int i = start + 1; i < lines.Count && AbschnittsName(lines[i]) == null; i++)
                if (string.Equals(SchluesselDerZeile(lines[i]), key?.Trim(), StringComparison.OrdinalIgnoreCase)) return i;

            return -1;
        }

        private static string AbschnittsName(string line)
        {
            string s = line.Trim();
            int ende = s.IndexOf(']');
            return s.StartsWith("[") && ende > 0 ? s.Substring(1, ende - 1).Trim() : null;
        }

        private static string SchluesselDerZeile(string line)
        {
            string s = line.TrimStart();
            if (s.StartsWith(";") || s.StartsWith("#") || s.StartsWith("[")) return null;

            int gleich = s.IndexOf('=');
            return gleich > 0 ? s.Substring(0, gleich).Trim() : null;
        }

        private static string WertDerZeile(string line)
        {
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        #endregion
    }
}
