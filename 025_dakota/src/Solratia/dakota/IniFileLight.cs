using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Solratia.dakota
{
    /// <summary>
    /// Ermöglicht das Lesen und Schreiben von Dateien im Dateiformat INI.
    /// Lesen und Schreiben unter Verwendung von Strings, Streams & StreamReader & StreamWriter.
    /// 
    /// Kommentare:
    /// Jede Zeile beginnend mit Semikolon (;) - exklusive Leerzeichen am Anfang - wird als Kommentar behandelt
    /// 
    /// Speicherung der jeweiligen Kommentare:
    /// Datei-Header
    /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
    /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
    /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
    /// Es wird ein (HashKey) geführt. 
    /// => Section       = Sectionname
    /// => Section-Value = Sectionname
    /// => Schlüssel     = Sectionname + "." + Schlüsselname
    /// </summary>
    public class IniFileLight
    {
        #region private fields
        /// <summary>
        /// Gleichheitszeichen: "="
        /// </summary>
        private const char EqualitySign = '=';

        /// <summary>
        /// Öffnendes eckiges Klammer: "["
        /// </summary>
        private const char SectionOpenBracket = '[';

        /// <summary>
        /// Schließendes eckiges Klammer: "]"
        /// </summary>
        private const char SectionCloseBracket = ']';

        /// <summary>
        /// Kommentar startet mit dem Semikolon: ";"
        /// </summary>
        private const char CommentStart1 = ';';

        /// <summary>
        /// Kommentar startet mit der Raute: "#"
        /// </summary>
        private const char CommentStart2 = '#';
        #endregion private fields

        #region properties
        /// <summary>
        /// Hält die Informationen von den einzelnen Sections.
        /// Innerhalb der Section werden die jeweiligen Schlüssel mit deren Wert geführt.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Sections { get; } = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Hält die jeweiligen Kommentare mit der Section / Schlüsseln -> Kommentaren.
        /// 
        /// Speicherung der jeweiligen Kommentare:
        /// Datei-Header
        /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
        /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
        /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
        /// Es wird ein (HashKey) geführt. 
        /// => Section       = Sectionname
        /// => Section-Value = Sectionname
        /// => Schlüssel     = Sectionname + "." + Schlüsselname
        /// </summary>
        public Dictionary<string, string> Comments { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        #endregion properties

        #region hidden methods
        #endregion hidden methods

        #region protected methods
        #endregion protected methods

        #region public methods
        /// <summary>
        /// Konstruktor mit Übergabedaten aus einem Dateinamen.
        /// Die Datei im INI-Format wird eingelesen.
        /// </summary>
        /// <param name="path">Vollständiger Datei- und Verzeichnisname</param>
        public IniFileLight(string path)
        {
            // eigene Klassenstruktur füllen
            if ((path == null) || (string.IsNullOrWhiteSpace(path)))
            {
                // A null or blank path throws, while a path to a missing file (next check) yields
                // an empty object. Callers can load a file that does not exist yet and save to it
                // later.
                throw new FileNotFoundException("Der Dateiname der INI-Datei wurde nicht angegeben!", path);
            }

            // Existenz mit Lesen
            if (!File.Exists(path))
            {
                // Nothing is read, so Sections and Comments stay empty.
                return;
            }

            // einlesen, schließen, zuweisen
            var reader = new StreamReader(path, Encoding.Default);
            // Encoding.Default is the system ANSI code page, so the same encoding must be used
            // when writing or non-ASCII text may change.
            this.Laden(reader);
            // Close is not in a finally block, so if Laden throws, the file handle stays open
            // until finalization.
            reader.Close();
        }

        /// <summary>
        /// Konstruktor mit Übergabedaten aus einem Stream.
        /// Der Stream im INI-Format wird eingelesen.
        /// </summary>
        /// <param name="stream">Stream mit dem Inhalt der Datei im INI-Format</param>
        public IniFileLight(Stream stream)
        {
            // einlesen, zuweisen
            var reader = new StreamReader(stream);
            // The reader is not disposed, so the caller's stream stays open and the caller keeps
            // ownership.
            this.Laden(reader);
        }

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public IniFileLight() : base()
        {
            // für eigene Listen
        }

        /// <summary>
        /// Liest die in einem Stream befindlichen Informationen im INI-Format ein.
        /// 
        /// Kommentare:
        /// Jede Zeile beginnend mit Semikolon (;) - exklusive Leerzeichen am Anfang - wird als Kommentar behandelt
        /// 
        /// Speicherung der jeweiligen Kommentare:
        /// Datei-Header
        /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
        /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
        /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
        /// Es wird ein (HashKey) geführt. 
        /// => Section       = Sectionname
        /// => Section-Value = Sectionname
        /// => Schlüssel     = Sectionname + "." + Schlüsselname
        /// </summary>
        /// <param name="reader">StreamReader zum Lesen des Inhaltes</param>
        public void Laden(StreamReader reader)
        {
            // A null reader does nothing, leaving Sections and Comments as they were. Laden merges
            // into the current data and clears nothing.
            if (reader == null)
            {
                return;
            }

            // eingelesene Zeile
            string zeile;

            // aktuelle Section
            string actSection = null;

            // zwischengespeicherte Kommentare
            string cachedComment = string.Empty;

            // ReadLine returns null only at end of input, so every line is read once. Blank lines
            // are skipped without clearing cachedComment, so a comment still attaches across them.
            string tmpZeile;
            while ((tmpZeile = reader.ReadLine()) != null)
            {
                if (!(tmpZeile is null))
                {
                    zeile = tmpZeile.Trim();
                    if (zeile.Length > 0)        // Leerzeile nicht speichern
                    {
                        // Kommentar "konservieren"
                        if ((zeile[0] == CommentStart1) || (zeile[0] == CommentStart2))
                        {
                            if (zeile.Length > 1)
                            {
                                // Consecutive comment lines are joined with line breaks. A bare ";"
                                // or "#" leaves the previous cached text unchanged.
                                cachedComment = cachedComment.Length == 0
                                    ? zeile.Substring(1)
                                    : cachedComment + Environment.NewLine + zeile.Substring(1);
                            }
                            continue;
                        }
                        // Schlüssel
                        if (actSection != null)
                        {
                            // Only the first '=' splits, so "a=b=c" gives key "a" and value "b=c".
                            int posEqualitySign = zeile.IndexOf(EqualitySign);
                            // posEqualitySign > 0 rejects both a missing '=' (-1) and a line
                            // starting with '=' (0), which would give an empty key name. The upper
                            // bound is always true once IndexOf found a position, so "key=" passes
                            // and gets an empty value.
                            if (posEqualitySign > 0 && posEqualitySign <= zeile.Length - 1)
                            {
                                //Schlüsselname
                                string schluesselname = zeile.Substring(0, posEqualitySign).TrimEnd();

                                // Schlüsselwert
                                string schluesselwert = (posEqualitySign >= (zeile.Length - 1))
                                    ? string.Empty
                                    : zeile.Substring(posEqualitySign + 1, zeile.Length - posEqualitySign - 1).TrimStart();

                                // Kommentare am Schlüssel?
                                if (!string.IsNullOrWhiteSpace(cachedComment))
                                {
                                    // Persistieren
                                    var hashkey = $"{actSection}.{schluesselname}";
                                    // Comments are keyed "Section.Key", e.g. section "Net" and key
                                    // "Port" give "Net.Port". Lookups ignore case, so a later
                                    // comment on "port" replaces the one on "Port".
                                    if (this.Comments.ContainsKey(hashkey))
                                    {
                                        Comments[hashkey] = cachedComment;
                                    }
                                    else
                                    {
                                        Comments.Add(hashkey, cachedComment);
                                    }

                                    // zurücksetzen
                                    cachedComment = string.Empty;
                                }

                                // Schlüssel-Wert-Paar speichern
                                if (!Sections[actSection].ContainsKey(schluesselname))
                                {
                                    // A repeated key in the same section keeps its first spelling
                                    // and takes the last value, e.g. "A=1" then "a=2" stores A=2.
                                    Sections[actSection].Add(schluesselname, schluesselwert);
                                }
                                else
                                {
                                    Sections[actSection][schluesselname] = schluesselwert;
                                }
                                continue;
                            }
                        }
                        // A line reaches this check only when no section is open yet or it has no
                        // usable '=', so "key=value" lines before the first section and "=value"
                        // lines are dropped. Length > 2 rejects "[]", which would give an empty
                        // section name.
                        if (zeile[0] == SectionOpenBracket && zeile[zeile.Length - 1] == SectionCloseBracket && zeile.Length > 2)
                        {
                            // The name is trimmed inside the brackets, so "[ Net ]" and "[net]"
                            // select the same section, and the first spelling seen is kept.
                            actSection = zeile.Substring(1, zeile.Length - 2).Trim();

                            // Erst Kommentare an der Section die nun aktuell ist?
                            if (!string.IsNullOrWhiteSpace(cachedComment))
                            {
                                // Persistieren
                                var hashkey = actSection;
                                // A section comment shares the key space with key comments. A
                                // section named "A.B" collides with key "B" in section "A".
                                if (this.Comments.ContainsKey(hashkey))
                                {
                                    Comments[hashkey] = cachedComment;
                                }
                                else
                                {
                                    Comments.Add(hashkey, cachedComment);
                                }

                                // zurücksetzen
                                cachedComment = string.Empty;
                            }

                            // Reopening an existing section adds to its keys instead of replacing
                            // them.
                            if (!Sections.ContainsKey(actSection))
                            {
                                Sections.Add(actSection, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                            }
                        }
                    }
                }
            }

            // zwischengespeicherte Kommentare als "Header" eintragen
            if (!string.IsNullOrWhiteSpace(cachedComment) && !Comments.ContainsKey(""))
            {
                // A comment left over at end of input becomes the entry under "". Speichern writes
                // this entry after all sections, so it returns as a trailing comment on the next
                // load. An existing "" entry is never overwritten.
                Comments.Add("", cachedComment);
            }
        }

        /// <summary>
        /// Speichert die vorhandenen Informationen im Datenmodell im INI-Format im StreamWriter.
        /// 
        /// Kommentare:
        /// Jede Zeile beginnend mit Semikolon (;) - exklusive Leerzeichen am Anfang - wird als Kommentar behandelt
        /// 
        /// Speicherung der jeweiligen Kommentare:
        /// Datei-Header
        /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
        /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
        /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
        /// Es wird ein (HashKey) geführt. 
        /// => Section       = Sectionname
        /// => Section-Value = Sectionname
        /// => Schlüssel     = Sectionname + "." + Schlüsselname
        /// </summary>
        /// <param name="writer">StreamWriter zur Ausgabe des gerenderten Inhaltes</param>
        public void Speichern(StreamWriter writer)
        {
            // The lock on Sections only excludes code that also locks Sections. Laden does not
            // lock, so loading while saving on another thread is not prevented.
            lock (Sections)
            {
                foreach (var section in Sections)
                {
                    // Kommentar an Section ausgeben (immer vorher einfügen!)
                    if (Comments.ContainsKey(section.Key))
                    {
                        // Comments are always written with ';', so a '#' comment read in comes
                        // back as ';' after a round trip.
                        writer.WriteLine($"{CommentStart1}{Comments[section.Key].Replace(Environment.NewLine, Environment.NewLine + CommentStart1)}");
                    }

                    // Section selber ausgeben
                    writer.WriteLine($"{SectionOpenBracket}{section.Key}{SectionCloseBracket}");

                    // Schlüssel ausgeben
                    foreach (var schluessel in section.Value)
                    {
                        // Kommentar vor Schlüssel ausgeben
                        if (Comments.ContainsKey($"{section.Key}.{schluessel.Key}"))
                        {
                            // Only comments whose key matches an existing section or key are
                            // written. Entries without a match in Comments are dropped from the
                            // output.
                            writer.WriteLine($"{CommentStart1}{Comments[section.Key + "." + schluessel.Key].Replace(Environment.NewLine, Environment.NewLine + CommentStart1)}");
                        }

                        // Schlüssel-Wert ausgeben
                        writer.WriteLine($"{schluessel.Key}{EqualitySign}{schluessel.Value}");
                    }
                }

                //restliche Kommentare
                if (Comments.ContainsKey(""))
                {
                    // restliche Kommentare am Ende ausgeben
                    writer.WriteLine($"{CommentStart1}{Comments[""].Replace(Environment.NewLine, Environment.NewLine + CommentStart1)}");
                }
            }
        }

        /// <summary>
        /// Speichert die vorhandenen Informationen im Datenmodell im INI-Format in eine Datei.
        /// 
        /// Kommentare:
        /// Jede Zeile beginnend mit Semikolon (;) - exklusive Leerzeichen am Anfang - wird als Kommentar behandelt
        /// 
        /// Speicherung der jeweiligen Kommentare:
        /// Datei-Header
        /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
        /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
        /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
        /// Es wird ein (HashKey) geführt. 
        /// => Section       = Sectionname
        /// => Section-Value = Sectionname
        /// => Schlüssel     = Sectionname + "." + Schlüsselname
        /// </summary>
        /// <param name="path">Name der zu speichernden Datei</param>
        public void Speichern(string path)
        {
            // Inhalt in Datei schreiben (eine vorhandene Datei wird überschrieben)
            if ((path == null) || (string.IsNullOrWhiteSpace(path)))
            {
                // The message matches the constructor so both report a missing name the same way.
                throw new FileNotFoundException("Der Dateiname der INI-Datei wurde nicht angegeben!", path);
            }

            // schreiben, schließen
            var writer = new StreamWriter(path, false, Encoding.Default);
            // Saving with Encoding.Default matches the file constructor, so text written here
            // reads back unchanged on the same machine.
            this.Speichern(writer);
            // The writer is not closed if Speichern throws, so the file may stay locked and be
            // partly written.
            writer.Close();
        }

        /// <summary>
        /// Speichert die vorhandenen Informationen im Datenmodell im INI-Format in einen Stream.
        /// 
        /// Kommentare:
        /// Jede Zeile beginnend mit Semikolon (;) - exklusive Leerzeichen am Anfang - wird als Kommentar behandelt
        /// 
        /// Speicherung der jeweiligen Kommentare:
        /// Datei-Header
        /// Jede mit einem Semikolon (;) beginnende Zeile wird als Kommentar behandelt
        /// Zwischen Semikolon (;) und dem Beginn des Kommentars darf kein Leerzeichen liegen
        /// Kommentare stehen vor der Section, vor dem Section-Wert und vor einem Schlüssel
        /// Es wird ein (HashKey) geführt. 
        /// => Section       = Sectionname
        /// => Section-Value = Sectionname
        /// => Schlüssel     = Sectionname + "." + Schlüsselname
        /// </summary>
        /// <param name="stream">Datenstrom zum Speichern des Inhaltes</param>
        public void Speichern(Stream stream)
        {
            // schreiben, Puffer leeren
            var writer = new StreamWriter(stream);
            this.Speichern(writer);
            // Flush pushes the buffered text into the stream without closing it. Disposing this
            // writer would also close the caller's stream.
            writer.Flush();
        }
        #endregion public methods

        #region public events
        #endregion public events
    }
}
