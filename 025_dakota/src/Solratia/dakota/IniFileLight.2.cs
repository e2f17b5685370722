using System;
using System.Collections.Generic;
using System.Text;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Basis-Klasse für das Arbeiten mit INI-Dateien.
    /// </summary>
    public class IniFileLight
    {
        private const char EqualitySign = '=';
        private const char SectionOpenBracket = '[';

        private const char SectionCloseBracket = ']';

        private const char CommentStart1 = ';';
        private const char CommentStart2 = '#';

        /// <summary>
        /// Speichert die Sektionen der INI-Datei.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Sections { get; private set; } = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Speichert die Kommentare der INI-Datei.
        /// </summary>
        public Dictionary<string, string> Comments { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initialisiert die Instanz der Klasse IniFileLight gemäß dem angegebenen Dateipfad.
        /// </summary>
        /// <param name="path">Beschreibt den Dateiname der INI-Datei.</param>
        public IniFileLight(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new System.IO.FileNotFoundException("Der Dateiname der INI-Datei wurde nicht angegeben!", path);

            // A missing file gives an empty instance instead of an exception, so a later Speichern
            // can create the file.
            if (!System.IO.File.Exists(path))
                return;

            // Encoding.Default is the system ANSI code page here. Speichern(string) writes with
            // the same encoding so the text round-trips.
            System.IO.StreamReader sr = new System.IO.StreamReader(path, Encoding.Default);
            Laden(sr);
            sr.Close();
        }

        /// <summary>
        /// Initialisiert die Instanz der Klasse IniFileLight gemäß dem angegebenen Datenstrom.
        /// </summary>
        /// <param name="stream">Der Datenstrom aus dem die INI-Einstellungen gelesen werden sollen.</param>
        public IniFileLight(System.IO.Stream stream)
        {
            // The reader is not closed, so the caller's stream stays open and the caller still
            // owns it.
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            Laden(sr);
        }

        /// <summary>
        /// Initialisiert die Instanz der Klasse IniFileLight. Die Einstellungen werden manuell geladen.
        /// </summary>
        public IniFileLight()
        {
        }

        /// <summary>
        /// Lädt die Sektionen und Kommentare einer INI-Datei.
        /// </summary>
        /// <param name="reader">Stellt den INI-Datei-Stream bereit.</param>
        public void Laden(System.IO.StreamReader reader)
        {
            if (reader == null)
                return;

            string sections = null;
            string commentGlobal = null;
            // ReadLine returns null once the stream is exhausted.
            while (true) // bis zum Ende des Datenstroms lesen
            {
                var line = reader.ReadLine();
                if (line == null)
                    break;
                line = line.Trim();
                if (line.Length <= 0)
                    continue; // blank line Continue
                // Only the text after the marker is kept; consecutive comment lines are joined
                // with line breaks until the next key or section claims them. A bare ";" or "#"
                // does not change a pending comment.
                if (line[0] == CommentStart1 || line[0] == CommentStart2)
                {
                    if (line.Length > 1)
                        commentGlobal = commentGlobal == null ? line.Substring(1) : commentGlobal + Environment.NewLine + line.Substring(1);
                    continue;
                }

                // Key lines count only after a section header. Before that, "a=b" falls through to
                // the header check and is dropped.
                if (sections != null)
                {
                    int position = line.IndexOf(EqualitySign);
                    // position > 0 rejects lines with no '=' and lines starting with '='. Such
                    // lines inside a section may still be read as a header below.
                    if (position > 0 && position <= (line.Length - 1))
                    {
                        var keyname = line.Substring(0, position).TrimEnd();
                        // The split happens at the first '=', so "a = b=c" gives key "a" and value
                        // "b=c". "a=" gives an empty value.
                        var value = (position < line.Length - 1) ? line.Substring(position + 1, line.Length - position - 1).TrimStart() : string.Empty;
                        if (commentGlobal != null)
                        {
                            // Key comments are stored under "section.key", the same form Speichern
                            // looks up.
                            var commentName = sections + "." + keyname;
                            if (Comments.ContainsKey(commentName))
                                Comments[commentName] = commentGlobal;
                            else
                                Comments.Add(commentName, commentGlobal);
                            commentGlobal = null;
                        }
                        // On a repeated key the last value wins. Key matching ignores case.
                        if (Sections[sections].ContainsKey(keyname))
                            Sections[sections][keyname] = value;
                        else
                            Sections[sections].Add(keyname, value);
                        continue;
                    }
                }

                // Length > 2 means "[]" is not taken as a header. "[x]" is the shortest one.
                if (line.Length > 2 && line[0] == SectionOpenBracket && line[line.Length - 1] == SectionCloseBracket)
                { // section
                    // A repeated header switches back to the existing section, so its keys are
                    // merged.
                    sections = (line.Substring(1, line.Length - 2)).Trim();
                    if (commentGlobal != null)
                    {
                        var commentName = sections;
                        if (Comments.ContainsKey(commentName))
                            Comments[commentName] = commentGlobal;
                        else
                            Comments.Add(commentName, commentGlobal);
                        commentGlobal = null;
                    }

                    // The first spelling of a section name is kept, because lookups ignore case.
                    if (!Sections.ContainsKey(sections))
                        Sections.Add(sections, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                }
            }

            // ggf. noch den globalen Kommentar speichern
            if ((commentGlobal != null) && !Comments.ContainsKey(""))
                Comments.Add("", commentGlobal);
        }

        /// <summary>
        /// Speichert die Sektionen und Kommentare einer INI-Datei.
        /// </summary>
        /// <param name="writer">Stellt den INI-Datei-Stream bereit.</param>
        public void Speichern(System.IO.StreamWriter writer)
        {
            // This lock only keeps out other code that also locks Sections. Laden does not take
            // it.
            lock (Sections)
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> kvp in Sections)
                {
                    // Kommentar bevor Sektion schreiben
                    if (Comments.ContainsKey(kvp.Key))
                        writer.WriteLine(CommentStart1 + Comments[kvp.Key].Replace(Environment.NewLine, Environment.NewLine + CommentStart1));

                    // Adding a char to a string yields a string, e.g. '[' + "Main" + ']' gives
                    // "[Main]".
                    writer.WriteLine(SectionOpenBracket + kvp.Key + SectionCloseBracket); // Sektion schreiben

                    // einzelne Werte schreiben
                    foreach (var item in kvp.Value)
                    {
                        // Kommentar bevor die Zeile geschrieben wird
                        if (Comments.ContainsKey(kvp.Key + "." + item.Key))
                            writer.WriteLine(CommentStart1 + Comments[kvp.Key + "." + item.Key].Replace(Environment.NewLine, Environment.NewLine + CommentStart1));

                        // Eintrag schreiben
                        writer.WriteLine(item.Key + EqualitySign + item.Value); // Eintrag schreiben
                    }
                }

                // ggf. globalen Kommentar am Ende schreiben
                if (Comments.ContainsKey(""))
                    writer.WriteLine(CommentStart1 + Comments[""].Replace(Environment.NewLine, Environment.NewLine + CommentStart1));
            }
        }

        /// <summary>
        /// Speichert die Sektionen und Kommentare der aktuellen INI-Datei.
        /// </summary>
        /// <param name="path">Der Dateipfad der INI-Datei.</param>
        public void Speichern(String path)
        {
            if (string.IsNullOrEmpty(path))
                throw new System.IO.FileNotFoundException("Der Dateiname der INI-Datei wurde nicht angegeben!", path);

            // false truncates any existing file instead of appending.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false, Encoding.Default);
            Speichern(sw);
            sw.Close();
        }

        /// <summary>
        /// Speichert die Sektionen und Kommentare der aktuellen INI-Datei.
        /// </summary>
        /// <param name="stream">Der Datenstrom zum Schreiben in die INI-Datei.</param>
        public void Speichern(System.IO.Stream stream)
        {
            // The writer is only flushed, not closed, so the caller's stream stays open for
            // further use.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
            Speichern(writer);
            writer.Flush();
        }
    }
}
