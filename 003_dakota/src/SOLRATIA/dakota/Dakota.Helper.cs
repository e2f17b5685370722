namespace SOLRATIA.dakota.Helper
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Security.Principal;
    using System.Text;
    using System.Text.RegularExpressions;
    using SOLRATIA.dakota.Konstanten;
    using Process = System.Diagnostics.Process;

    /// <summary>
    ///     Klasse mit hilfreichen Routinen für DAK-Programme.
    /// </summary>
    /// <remarks>
    ///     Die Instanz wird per DI eingesetzt. Methoden, die auch ohne Instanz (Helper.Helper.X) aufgerufen
    ///     werden, bleiben statisch; Aufrufe über eine Instanz reichen HelperErweiterungen weiter.
    /// </remarks>
    public class Helper
    {

        /// <summary>
        ///     Name des Herausgebers
        /// </summary>
        public static string AssemblyCompany
        {
            get
            {
                object[] objCustomAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (objCustomAttributes.Length > 0)
                {
                    return ((AssemblyCompanyAttribute) objCustomAttributes[0]).Company;
                }

                return "";
            }
        }

        /// <summary>
        ///     FQDN des lokalen Computers
        /// </summary>
        public string FQDN
        {
            get
            {
                try
                {
                    // Returns an empty string when name resolution fails.
                    return Dns.GetHostEntry(Environment.MachineName).HostName;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        ///     Prüft, ob die Verzeichnisse den gleichen Pfad haben
        /// </summary>
        /// <param name="dir1">Verzeichnis 1</param>
        /// <param name="dir2">Verzeichnis 2</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>
        ///     true wenn beide Verzeichnisse den identischen Pfad haben oder ein Fehler aufgetreten ist
        ///     false wenn nicht oder eines der Verzeichnisse nicht existiert
        /// </returns>
        public bool AreDirectoriesIdentical(string dir1, string dir2, ref string err)
        {
            err = string.Empty;

            // Ein noch nicht vorhandenes Verzeichnis ist kein Fehler; die Aufrufer legen es später an.
            if (!Directory.Exists(dir1) || !Directory.Exists(dir2))
            {
                return false;
            }

            return VerzeichnisPfadeIdentisch(dir1, dir2, out err);
        }

        /// <summary>
        ///     Prüft, ob die Dateien den gleichen Pfad haben (siehe DateiPfadeIdentisch)
        /// </summary>
        /// <param name="datei1">Datei 1</param>
        /// <param name="datei2">Datei 2</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true wenn beide Dateien den identischen Pfad haben oder ein Fehler aufgetreten ist</returns>
        public static bool ArePathsIdentical(string datei1, string datei2, out string err)
        {
            return DateiPfadeIdentisch(datei1, datei2, out err);
        }

        /// <summary>
        ///     Erstellt aus einem Byte-Array die Datei
        /// </summary>
        /// <param name="datei">Zieldatei</param>
        /// <param name="encoding">verwendetes Encoding</param>
        /// <param name="base64">Base64-Byte-Array</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool ByteArrayToFile(string datei, Encoding encoding, byte[] base64, out string err)
        {
            err = string.Empty;

            try
            {
                File.WriteAllBytes(datei, Convert.FromBase64String(encoding.GetString(base64)));
            }
            catch (Exception ex)
            {
                // Errors come from an invalid base64 text or from failing to write. Any existing
                // file is overwritten.
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}", datei, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Schreibt ein Byte-Array unverändert in eine Datei
        /// </summary>
        /// <param name="bytes">Byte-Array</param>
        /// <param name="datei">Zieldatei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool ByteArrayToFile(byte[] bytes, string datei, ref string err)
        {
            err = string.Empty;

            try
            {
                File.WriteAllBytes(datei, bytes);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}", datei, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Kopiert ein Verzeichnis in ein anderes.
        /// </summary>
        /// <param name="sourceDir">Quellverzeichnis</param>
        /// <param name="destDir">Zielverzeichnis</param>
        /// <param name="withSubDirs">Pfadkennung zum Kopieren der Unterverzeichnisse</param>
        /// <param name="leapDirs">liste mit auszulassenden Verzeichnissen</param>
        /// <param name="leapFiles">liste mit auszulassenden Dateien</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool CopyDirectory(string sourceDir, string destDir, bool withSubDirs, List<string> leapDirs, List<string> leapFiles, out string err)
        {
            err = string.Empty;

            // The skip lists are compared with the full source path, ignoring case. The
            // subdirectories below use subdirectory.FullName, so the entries must be written in
            // that form.
            if (leapDirs != null && leapDirs.Count > 0 && leapDirs.Any(leapDir => string.Compare(leapDir, sourceDir, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }

            if (!Directory.Exists(sourceDir))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Quellverzeichnis \"{0}\" existiert nicht!", sourceDir);
                return false;
            }

            var dir = new DirectoryInfo(sourceDir);

            // The subdirectories are listed before destDir is created. If destDir lies inside
            // sourceDir, the new folder is not copied again.
            var dirs = dir.GetDirectories();

            // Verzeichnis erstellen 
            if (!CreateDirectory(destDir, out err))
            {
                return false;
            }

            // alle Dateien kopieren
            var files = dir.GetFiles();
            foreach (var file in files)
            {
                var tempPath = Path.Combine(destDir, file.Name);
                // File entries are matched against sourceDir + file name. A relative sourceDir
                // only matches entries given in the same relative form.
                if (leapFiles != null && leapFiles.Count > 0 && leapFiles.Any(leapFile => string.Compare(leapFile, Path.Combine(sourceDir, file.Name), StringComparison.OrdinalIgnoreCase) == 0))
                {
                    continue;
                }

                try
                {
                    // Existing target files are overwritten. The first failure stops the copy and
                    // leaves a partial copy behind.
                    file.CopyTo(tempPath, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", file.Name, destDir, ex.Message);
                    return false;
                }
            }

            // alle Unterverzeichnisse kopieren
            if (!withSubDirs)
            {
                return true;
            }

            foreach (var subdirectory in dirs)
            {
                var tempPath = Path.Combine(destDir, subdirectory.Name);
                // Deeper levels are always copied with subfolders, because withSubDirs only
                // matters at the top call.
                if (!CopyDirectory(subdirectory.FullName, tempPath, true, leapDirs, leapFiles, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Zielverzeichnis erstellen
        /// </summary>
        /// <param name="path">Zielverzeichnis</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool CreateDirectory(string path, out string err)
        {
            err = string.Empty;

            if (Directory.Exists(path))
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(path);

                // DirectoryExists muss true sein, sonst Fehler
                if (!Directory.Exists(path))
                {
                    throw new IOException();
                }

                return true;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht angelegt werden! {1}", path, ex.Message);
                return false;
            }
        }

        /// <summary>
        ///     Prüft, ob die Dateien den gleichen Inhalt haben
        /// </summary>
        /// <param name="datei1">Datei 1</param>
        /// <param name="datei2">Datei 2</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>
        ///     true wenn beide Dateien den identischen Inhalt haben oder ein Fehler aufgetreten ist
        ///     false wenn nicht
        /// </returns>
        public static bool DateiInhaltIdentisch(string datei1, string datei2, out string err)
        {
            // Every error here returns true, so "identical" is the result on failure as well.
            // Callers must check err to tell the two apart.
            err = string.Empty;
            if (!File.Exists(datei1))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei1);
                return true;
            }

            if (!File.Exists(datei2))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei2);
                return true;
            }

            long length1;
            try
            {
                var fileInfo = new FileInfo(datei1);
                length1 = fileInfo.Length;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei1, ex.Message);
                return true;
            }

            long length2;
            try
            {
                var fileInfo = new FileInfo(datei2);
                length2 = fileInfo.Length;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei2, ex.Message);
                return true;
            }

            // Test 1: wenn die Längen der Dateien differieren
            if (length1 != length2)
            {
                return false;
            }

            // Test 2: Datei auf Übereinstimmung vergleichen
            BinaryReader reader1 = null, reader2 = null;
            try
            {
                reader1 = new BinaryReader(File.OpenRead(datei1));
                reader2 = new BinaryReader(File.OpenRead(datei2));

                // The lengths are already known to be equal, so both readers reach the end
                // together and ReadByte does not run past it.
                for (var seek = 0; seek < length1; seek++)
                {
                    if (reader1.ReadByte() != reader2.ReadByte())
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Inhaltsvergleich der Dateien \"{0}\" und \"{1}\" ist nicht möglich! {2}", datei1, datei2, ex.Message);
                return true;
            }
            finally
            {
                reader1?.Close();

                reader2?.Close();
            }

            return true;
        }

        /// <summary>
        ///     Prüft, ob die Dateien den gleichen Pfad haben (wird immer FALSE zurückgegeben, wenn eine aus einem anderen
        ///     Dateisystem ist)
        /// </summary>
        /// <param name="datei1">Datei 1</param>
        /// <param name="datei2">Datei 2</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>
        ///     true wenn beide Dateien den identischen Pfad haben oder ein Fehler aufgetreten ist
        ///     false wenn nicht oder eine der Dateien nicht existiert
        /// </returns>
        public static bool DateiPfadeIdentisch(string datei1, string datei2, out string err)
        {
            err = string.Empty;

            // A missing file returns false and sets no err, which differs from the other error
            // paths here.
            if (!File.Exists(datei1) || !File.Exists(datei2))
            {
                return false;
            }

            // Dateien können nicht gleichzeitig exklusiv geöffnet werden. Deshalb wird nachfolgend versucht,
            // jede Datei exklusiv zu öffnen. Ist das für die zweite Datei nicht möglich, handelt es sich um
            // denselben Dateipfad und es wird true zurückgeliefert
            try
            {
                using (new FileStream(datei1, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    try
                    {
                        using (new FileStream(datei2, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            // Both exclusive opens succeeded, so the files are distinct.
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateipfadvergleich der Dateien \"{0}\" und \"{1}\" ist nicht möglich! {2}", datei1, datei2, ex.Message);
                return true;
            }
        }

        /// <summary>
        ///     Löscht ein Verzeichnis
        /// </summary>
        /// <param name="path">zu löschendes Verzeichnis</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool DeleteDirectory(string path, out string err)
        {
            return DeleteDirectory(path, false, out err);
        }

        /// <summary>
        ///     Löscht ein Verzeichnis ohne Fehlerauswertung und Sonderbehandlung
        ///     beim Löschen von Nicht-Hauptverzeichnissen
        /// </summary>
        /// <param name="path">zu löschendes Verzeichnis</param>
        /// <param name="loescheAlleUnterverzeichnisse">True,wenn alle Unterverzeichnisse gelöscht werden sollen</param>
        public static void DeleteDirectory(string path, bool loescheAlleUnterverzeichnisse)
        {
            string unused;
            DeleteDirectory(path, loescheAlleUnterverzeichnisse, out unused);
        }

        /// <summary>
        ///     Löscht ein Verzeichnis
        /// </summary>
        /// <param name="path">zu löschendes Verzeichnis</param>
        /// <param name="loescheAlleUnterverzeichnisse">True,wenn alle Unterverzeichnisse gelöscht werden sollen</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool DeleteDirectory(string path, bool loescheAlleUnterverzeichnisse, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(path))
            {
                return true;
            }

            if (!Directory.Exists(path))
            {
                return true;
            }

            // alle Unterordner löschen
            if (loescheAlleUnterverzeichnisse)
            {
                try
                {
                    // With the recursive option, read-only is cleared on every file first so the
                    // recursive delete does not fail on them. A file whose flag cannot be cleared
                    // is left, and the delete below reports it.
                    foreach (var filename in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
                    {
                        try
                        {
                            File.SetAttributes(filename, File.GetAttributes(filename) & ~FileAttributes.ReadOnly);
                        }
                        catch
                        {
                            // ignore
                        }
                    }

                    var directoryInfo = new DirectoryInfo(path);
                    directoryInfo.Delete(true);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelöscht werden! {1}", path, ex.Message);
                    return false;
                }

                return true;
            }

            // erst einmal alle Dateien löschen
            try
            {
                // Without the recursive option, only the top-level files are deleted.
                // Directory.Delete without recursion then fails if any subfolder remains.
                foreach (var file in Directory.GetFiles(path))
                {
                    try
                    {
                        // Setting IsReadOnly to false is needed before Delete, because read-only
                        // files cannot be deleted.
                        var fileInfo = new FileInfo(file) {IsReadOnly = false};
                        fileInfo.Delete();
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", file, ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelesen werden! {1}", path, ex.Message);
                return false;
            }

            // jetzt kann das Verzeichnis gelöscht werden
            try
            {
                var directoryInfo = new DirectoryInfo(path);
                directoryInfo.Delete();
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelöscht werden! {1}", path, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     löscht alle leeren Unterverzeichnisse
        /// </summary>
        /// <param name="path">Hauptverzeichnis</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool DeleteEmptyDirs(string path, out string err)
        {
            err = string.Empty;

            if (!Directory.Exists(path))
            {
                return true;
            }

            try
            {
                // Only subfolders are removed, never path itself.
                foreach (var directory in Directory.GetDirectories(path))
                {
                    // Rekursion für das aktuelle Unterverzeichnis
                    try
                    {
                        // Deletes empty folders depth first, so a parent left empty by its
                        // children is also removed in the same pass. Errors from the recursive
                        // call are only kept in err and do not stop the loop.
                        if (Directory.GetDirectories(directory).Length != 0)
                        {
                            DeleteEmptyDirs(directory, out err);
                        }

                        try
                        {
                            // The folder is checked again after the recursion, because its
                            // subfolders may just have been removed.
                            if (Directory.GetDirectories(directory).Length == 0 && Directory.GetFiles(directory).Length == 0)
                            {
                                Directory.Delete(directory);
                            }
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(DakotaConstant.FormatProvider, "Die Anzahl der Dateien unter \"{0}\" kann nicht ermittelt werden! {1}", directory, ex.Message);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisse unter \"{0}\" können nicht ermittelt werden! {1}", directory, ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisse unter \"{0}\" können nicht ermittelt werden! {1}", path, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     löscht alle Unterverzeichnisse einschließlich der vorhandenen Dateien
        /// </summary>
        /// <param name="path">Hauptverzeichnis</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool DeleteSubDirectories(string path, out string err)
        {
            err = string.Empty;

            if (!Directory.Exists(path))
            {
                return true;
            }

            try
            {
                // Unlike DeleteDirectory, read-only files are not unlocked first.
                foreach (var directory in Directory.GetDirectories(path))
                {
                    try
                    {
                        var di = new DirectoryInfo(directory);
                        di.Delete(true);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" unter \"{1}\" kann nicht gelöscht werden! {2}", directory, path, ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelesen werden! {1}", path, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     ermittelt den vollen Domain-Namen des angeforderten Servers
        /// </summary>
        /// <param name="domain">igendeine URL</param>
        /// <returns>Hostname</returns>
        public static string DNSLookup(string domain)
        {
            var erg = string.Empty;

            try
            {
                var address = Dns.GetHostEntry(domain);
                erg = address.HostName;
            }
            catch
            {
                return erg;
            }

            return erg;
        }

        /// <summary>
        ///     wandelt einen HTML-String in einen gefilterten Text um.
        /// </summary>
        /// <param name="zeichenKette">HTML-Text (Brief)</param>
        /// <returns>gefilterter HTML-Text (ohne HTML-Tags)</returns>
        public string EntferneHtmlTags(string zeichenKette)
        {
            // Null and whitespace-only input are returned unchanged, not as an empty string.
            if (string.IsNullOrWhiteSpace(zeichenKette))
            {
                return zeichenKette;
            }

            // The output can never be longer than the input, so one array of the input length is
            // enough.
            var result = new char[zeichenKette.Length];
            var resultLength = 0;
            var inside = false;

            foreach (var character in zeichenKette)
            {
                // Everything between '<' and '>' is dropped without reading HTML. A '>' inside an
                // attribute ends the tag early, and a '<' with no matching '>' drops the rest of
                // the text.
                if (character == '<')
                {
                    inside = true;
                    continue;
                }

                if (character == '>')
                {
                    inside = false;
                    continue;
                }

                if (inside)
                {
                    continue;
                }

                result[resultLength] = character;
                resultLength++;
            }

            return new string(result, 0, resultLength);
        }

        /// <summary>
        ///     Datei löschen (siehe LoescheDatei)
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool FileDelete(string file)
        {
            return LoescheDatei(file);
        }

        /// <summary>
        ///     Prüft Datei- oder Verzeichnisname auf gültige Zeichen
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>true bei gültigen Zeichen</returns>
        public static bool FileNameValid(string file)
        {
            try
            {
                // GetFullPath is only used to throw on malformed paths, which the catch turns into
                // false.
                Path.GetFullPath(file);
                // Separators and ':' are among the invalid file-name characters, so a full path
                // fails this check. Only a bare name is accepted.
                var r = new Regex("[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]");
                return !r.IsMatch(file);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Gibt die Dateigröße zurück oder -1 im Fehlerfall
        /// </summary>
        /// <param name="datei">zu prüfende Datei</param>
        /// <returns>Dateigröße in Byte oder -1 im Fehlerfall</returns>
        public static long FileSize(string datei)
        {
            try
            {
                var fileInfo = new FileInfo(datei);
                return fileInfo.Length;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        ///     Liest die Datei ein und gibt den Inhalt als Byte-Array zurück
        /// </summary>
        /// <param name="datei">Datei</param>
        /// <param name="bytes">Byte-Array</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool FileToByteArray(string datei, out byte[] bytes, out string err)
        {
            err = string.Empty;
            bytes = null;

            FileStream fs = null;

            try
            {
                fs = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.Read);
                // fs is set to null once the reader owns the stream, so finally does not dispose
                // it a second time. Before that point, finally closes the stream if the reader
                // cannot be built.
                using (var br = new BinaryReader(fs))
                {
                    var length = fs.Length;
                    fs = null;
                    // Files of 2 GB or more do not fit in int, so this cast overflows.
                    bytes = br.ReadBytes((int) length);
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
                return false;
            }
            finally
            {
                fs?.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Formats a nullable date with the composite format string given, e.g. "{0:dd.MM.yyyy}".
        /// Null becomes an empty string.
        /// </summary>
        public string FormatDate(string format, DateTime? datum)
        {
            if (datum != null)
            {
                // datum is passed as a boxed value, so the format string must reference it as {0}.
                return string.Format(DakotaConstant.FormatProvider, format, datum);
            }

            return string.Empty;
        }

        /// <summary>
        ///     Formatiert die Bytes in KB, MB,... aus
        /// </summary>
        /// <param name="bytes">Bytes</param>
        /// <returns>Bytes als Ausgabe</returns>
        public static string FormatiereBytes(long bytes)
        {
            double doubleBytes = bytes;
            // "{0,00}" is an alignment of width 0 and has no effect on the digits. The decimal
            // places come from the cutting below and from DakotaConstant.FormatProvider.
            string[] format =
            {
                "{0} bytes", "{0,00} KB", "{0,00} MB", "{0,00} GB", "{0,00} TB", "{0,00} PB", "{0,00} EB",
                "{0,00} ZB", "{0,00} YB"
            };
            var i = 0;
            // The loop stops below 1024 or at the last unit, so format[i] stays in range. The long
            // range ends in EB, so ZB and YB are never reached.
            while (i < format.Length && doubleBytes >= 1024)
            {
                // Divides by 1024 and cuts, not rounds, to two decimals. Example: 1536 bytes gives
                // 1.5 and "KB", and 1500 bytes gives 1.46.
                doubleBytes = (long) (100 * doubleBytes / 1024) / 100d;
                i++;
            }

            return string.Format(DakotaConstant.FormatProvider, format[i], doubleBytes);
        }

        /// <summary>
        ///     Gibt das Verzeichnis zum angegebenen Pfad als String zurück.
        /// </summary>
        /// <param name="path">Datei/Verzeichnispfad</param>
        /// <param name="directoryName">Verzeichnisname</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool GetDirecoryName(string path, out string directoryName, out string err)
        {
            err = string.Empty;

            directoryName = string.Empty;

            if (!File.Exists(path) && !Directory.Exists(path))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Pfad \"{0}\" existiert nicht!", path);
                return false;
            }

            FileAttributes fab;
            try
            {
                // FileInfo also reads the attributes of a folder, so the Directory flag below
                // tells a folder from a file.
                var fileInfo = new FileInfo(path);
                fab = fileInfo.Attributes;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation des Verzeichnisses \"{0}\" kann nicht ermittelt werden! {1}", path, ex.Message);
                return false;
            }

            if ((fab & FileAttributes.Directory) == FileAttributes.Directory)
            {
                directoryName = path;
            }
            else
            {
                try
                {
                    directoryName = Path.GetDirectoryName(path);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformation des Pfades \"{0}\" kann nicht ermittelt werden! {1}", path, ex.Message);
                    return false;
                }
            }

            // A root path such as "C:\" gives null from GetDirectoryName and ends here as an
            // error.
            if (!string.IsNullOrWhiteSpace(directoryName))
            {
                return true;
            }

            err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformation des Pfades \"{0}\" ist leer!", path);
            return false;
        }

        /// <summary>
        ///     Liefert die Erstellungszeit einer Datei
        /// </summary>
        /// <param name="fileName">Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>Erstellungszeit</returns>
        public DateTime? GetFileCreationTime(string fileName, out string err)
        {
            err = string.Empty;

            // A missing file returns null and sets no err.
            if (!File.Exists(fileName))
            {
                return null;
            }

            DateTime? creationTime;
            try
            {
                var fileInfo = new FileInfo(fileName);
                creationTime = fileInfo.CreationTime;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", fileName, ex.Message);
                creationTime = null;
            }

            return creationTime;
        }

        /// <summary>
        ///     Liefert die Dateigröße einer Datei
        /// </summary>
        /// <param name="fileName">Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>Dateigröße</returns>
        public static long GetFileLength(string fileName, out string err)
        {
            err = string.Empty;

            // A missing file and a read error both return 0, the same as an empty file. Only err
            // tells them apart.
            if (!File.Exists(fileName))
            {
                return 0;
            }

            try
            {
                var fileInfo = new FileInfo(fileName);
                return fileInfo.Length;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", fileName, ex.Message);
                return 0;
            }
        }

        /// <summary>
        ///     Ermittelt die Versionsinformation einer Datei
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>Versionsinformation der Datei</returns>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public FileVersionInfo GetFileVersionInfo(string file)
        {
            return FileVersionInfo.GetVersionInfo(file);
        }

        /// <summary>
        ///     neue GUID generieren
        /// </summary>
        /// <returns>neue GUID im Großbuchstaben-Format</returns>
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     liest einen MD5-Hash aus einer Datei
        /// </summary>
        /// <param name="file">Datei, aus der der MD5-Hash gelesen werden soll</param>
        /// <returns>ermittelter MD5-Hash als HEX-String</returns>
        public string GetHashFromFile(string file)
        {
            if (!File.Exists(file))
            {
                return string.Empty;
            }

            try
            {
                using (var fs = File.OpenRead(file))
                {
                    var sb = new StringBuilder();

                    // Result is 32 uppercase hex characters. MD5 is used here as a content
                    // checksum.
                    var md5 = MD5.Create();

                    foreach (var b in md5.ComputeHash(fs))
                    {
                        sb.Append(b.ToString("X2"));
                    }

                    return sb.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        ///     ermittelt den letzten Teil einer URL, also den Dateinamen
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>letzter Teil der URL</returns>
        public static string GetLastPartOfUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return "";
            }

            try
            {
                var uri = new Uri(url);
                // For a URL ending in '/', the last segment is "/". Text that is not an absolute
                // URI is returned unchanged.
                return uri.Segments.Last();
            }
            catch
            {
            }

            return url;
        }

        /// <summary>
        ///     ermittelt die Nutzdatendatei aus der Zertifikatsdatei
        /// </summary>
        /// <param name="pfad">Zertifikatsdatei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>Pfad zur Nutzdatendatei</returns>
        public string GetNutzdatenDatei(string pfad, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(pfad))
            {
                return string.Empty;
            }

            // The last four characters are taken as the extension. The payload file is first
            // looked for as the same path without them, e.g. "a.xml.sig" becomes "a.xml".
            if (pfad.Length < 4)
            {
                return string.Empty;
            }

            if (File.Exists(pfad.Substring(0, pfad.Length - 4)))
            {
                return pfad.Substring(0, pfad.Length - 4);
            }

            string fileName;
            try
            {
                fileName = Path.GetFileNameWithoutExtension(pfad);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht bestimmt und daher der Pfadname der Nutzdatendaqtei nicht ermittelt werden! {1}", pfad, ex.Message);
                return string.Empty;
            }

            string directoryName;
            try
            {
                directoryName = Path.GetDirectoryName(pfad);
                if (directoryName == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Datei \"{0}\" kann nicht bestimmt und daher der Pfadname der Nutzdatendaqtei nicht ermittelt werden!", pfad);
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Datei \"{0}\" kann nicht bestimmt und daher der Pfadname der Nutzdatendaqtei nicht ermittelt werden! {1}", pfad, ex.Message);
                return string.Empty;
            }

            // Fallback: the first file with the same base name whose extension is not ".auf". The
            // order of GetFiles is not guaranteed, and the certificate file itself can match.
            string[] files;
            try
            {
                files = Directory.GetFiles(directoryName, fileName + ".*");
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht gelesen werden und daher der Pfadname der Nutzdatendaqtei nicht ermittelt werden! {1}", directoryName, ex.Message);
                return string.Empty;
            }

            return (from file in files
                where string.Compare(Path.GetExtension(file), ".auf", StringComparison.OrdinalIgnoreCase) != 0
                select file).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        ///     ermittelt einen zufälligen Dateinamen mit der Endung .tmp
        /// </summary>
        /// <returns>gefüllter Dateiname</returns>
        public static string GetRandomTempFileName()
        {
            // The random name has its extension replaced, giving e.g. "abcd1234.tmp".
            return Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".tmp";
        }

        /// <summary>
        ///     Ermittelt die SID des aktuellen Nutzers
        /// </summary>
        /// <returns>SID</returns>
        public string GetSidAktuellerBenutzer()
        {
            string unused;
            return GetSidAktuellerBenutzer(out unused);
        }

        /// <summary>
        ///     Ermittelt die SID des aktuellen Nutzers
        /// </summary>
        /// <param name="err">Fehlertext</param>
        /// <returns>SID</returns>
        public string GetSidAktuellerBenutzer(out string err)
        {
            err = string.Empty;
            try
            {
                var wi = WindowsIdentity.GetCurrent();
                if (wi.User == null)
                {
                    err = "Der aktuelle Benutzer kann nicht ermittelt werden.";
                    return string.Empty;
                }

                return wi.User.ToString();
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der aktuelle Benutzer kann nicht ermittelt werden. {0}", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        ///     liefert je nach Anzahl die Einzahl oder die Mehrzahl
        /// </summary>
        /// <param name="anzahl">Anzahl</param>
        /// <param name="singular">Text für genau eins</param>
        /// <param name="plural">Text für alle anderen Anzahlen</param>
        /// <returns>singular bei der Anzahl 1, sonst plural</returns>
        public string GetSingularPlural(long anzahl, string singular, string plural)
        {
            return anzahl == 1 ? singular : plural;
        }

        /// <summary>
        ///     ermittelt ein zufälliges temporäres Verzeichnis
        /// </summary>
        /// <returns>gefüllter Verzeichnisname</returns>
        public string GetTempDirectory()
        {
            try
            {
                var path = Path.Combine(GetTempPathDir(), GetRandomTempFileName());
                // The new name is picked again until no folder with it exists. The folder itself
                // is not created here.
                while (Directory.Exists(path))
                {
                    path = Path.Combine(GetTempPathDir(), GetRandomTempFileName());
                }

                return path;
            }
            catch
            {
                // If the temp path cannot be read, the folder is placed under the user's documents
                // folder instead.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GetRandomTempFileName());
            }
        }

        /// <summary>
        ///     ermittelt das temporäre Verzeichnis des Systems
        /// </summary>
        /// <returns>Systempfad</returns>
        public static string GetTempPathDir()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        ///     ermittelt aus dem Dateinamen die Zertifikatsnummer z.B. c:\ZERT12345\Anh.b1\File1.txt
        /// </summary>
        /// <param name="path">Dateipfad</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>Zertifikatsnummer oder 0</returns>
        public int GetZertifikatsNummerVonPfadName(string path, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(path))
            {
                err = "Der Pfad wurde nicht angegeben!";
                return 0;
            }

            var nummer = "0";

            var nodes = path.Split('\\', '/');
            // Searched from the back, so the innermost ZERT or DEL_ZERT part wins. The first part,
            // such as the drive, is never checked.
            for (var i = nodes.Length - 1; i > 0; i--)
            {
                if (nodes[i].StartsWith("ZERT", StringComparison.OrdinalIgnoreCase) && string.Compare(nodes[i], "Zert.ini", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(nodes[i], "Zert.xml", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // A bare "ZERT" part is skipped and the search goes on upward. Example:
                    // "c:\ZERT12345\Anh.b1\File1.txt" gives 12345.
                    if (nodes[i].Length <= "ZERT".Length)
                    {
                        continue;
                    }

                    nummer = nodes[i].Substring("ZERT".Length);
                    break;
                }

                // A part starting with ZERT that is too short also falls through to this check,
                // which it fails, so the loop continues.
                if (!nodes[i].StartsWith("DEL_ZERT", StringComparison.OrdinalIgnoreCase) || nodes[i].Length <= "DEL_ZERT".Length)
                {
                    continue;
                }

                nummer = nodes[i].Substring("DEL_ZERT".Length);
                break;
            }

            int zert;
            // Text after the prefix that is not a number, such as "ZERTabc", stops the search and
            // returns 0 with an error.
            if (!int.TryParse(nummer, out zert))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Pfad \"{0}\" enthält keine gültige Zertifikatsnummer!", path);
                return 0;
            }

            if (zert < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Pfad \"{0}\" enthält keine gültige Zertifikatsnummer!", path);
                return 0;
            }

            return zert;
        }

        /// <summary>
        ///     prüft, ob ein E-Mail-Programm installiert und als Standard vorgesehen ist
        /// </summary>
        /// <returns>true, wenn ein E-Mail-Programm installiert und als Standard vorgesehen ist</returns>
        public bool IstEmailStandardProgrammInstalliert()
        {
            var ret = false;
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail", RegistryKeyPermissionCheck.ReadSubTree);
                // Counts as installed only if the Mail key has a default value and at least one
                // client subkey.
                if (rk?.GetValue(string.Empty) != null)
                {
                    try
                    {
                        ret = rk.GetSubKeyNames().Length != 0;
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
            catch
            {
                // ignore
            }
            finally
            {
                rk?.Close();
            }

            return ret;
        }

        /// <summary>
        ///     Datei löschen
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool LoescheDatei(string file)
        {
            if (string.IsNullOrWhiteSpace(file))
            {
                return true;
            }

            if (!File.Exists(file))
            {
                return true;
            }

            // The err here is dropped. This overload only returns success or failure.
            string err;
            if (!LoescheSchreibschutz(file, out err))
            {
                return false;
            }

            try
            {
                File.Delete(file);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Datei löschen
        /// </summary>
        /// <param name="file">Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool LoescheDatei(string file, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(file))
            {
                return true;
            }

            if (!File.Exists(file))
            {
                return true;
            }

            if (!LoescheSchreibschutz(file, out err))
            {
                return false;
            }

            try
            {
                File.Delete(file);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", file, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Schreibschutz entfernen
        /// </summary>
        /// <param name="path">Verzeichnis/Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool LoescheSchreibschutz(string path, out string err)
        {
            err = string.Empty;
            var entferne = false;

            string fullPath;
            FileAttributes faFlags;

            try
            {
                fullPath = Path.GetFullPath(path);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz von \"{0}\" kann nicht entfernt werden! {1}", path, ex.Message);
                return false;
            }

            // A path that does not exist is not an error.
            if (!File.Exists(fullPath) && !Directory.Exists(fullPath))
            {
                return true;
            }

            try
            {
                faFlags = File.GetAttributes(fullPath);
                if ((faFlags & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    faFlags &= ~FileAttributes.ReadOnly;
                    entferne = true;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz von \"{0}\" kann nicht entfernt werden! {1}", fullPath, ex.Message);
                return false;
            }

            // Without the read-only flag there is nothing to write, so SetAttributes is skipped.
            if (!entferne)
            {
                return true;
            }

            try
            {
                File.SetAttributes(fullPath, faFlags);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Schreibschutz {0} \"{1}\" kann nicht entfernt werden! {2}", (faFlags & FileAttributes.Directory) == FileAttributes.Directory ? "des Verzeichnisses" : "der Datei", fullPath, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Prüft Pfadnamen-Eigenschaften
        /// </summary>
        /// <param name="path">Pfad</param>
        /// <returns>true bei gültigem Pfadnamen</returns>
        public static bool PathValid(string path)
        {
            try
            {
                // case 91494

                // siehe auch Bezug zu http://support.microsoft.com/default.aspx/kb/179356/de

                // 1. der Pfadname darf nur einmal "\\" enthalten
                var rx = new Regex(Regex.Escape(@"\\"));
                var matches = rx.Matches(path);
                // The regex matches the literal text @"\\". It is allowed once, and only as a UNC
                // prefix at the start.
                if (matches.Count == 1 && !path.StartsWith(@"\\", StringComparison.Ordinal) || matches.Count > 1)
                {
                    return false;
                }

                // 2. der Pfadname darf nur mit "\\" beginnen
                if (path.StartsWith(@"\", StringComparison.Ordinal) && !path.StartsWith(@"\\", StringComparison.Ordinal))
                {
                    return false;
                }

                // 3. der Pfadname muss im normalisierten Zustand auf einen Doppelpunkt oder auf "\\" streengenommen auf "\" + "\"
                //    mit nachfolgendem Buchstaben beginnen dürfen.

                var fullPath = Path.GetFullPath(path);
                // Unix (Mono): the normalized path is rooted at "/", which the rule below cannot match.
                if (Path.DirectorySeparatorChar == '/')
                {
                    return Path.IsPathRooted(fullPath);
                }
                // After normalizing, the path must start with a drive letter and colon or with
                // "\\". Each later part must not start with a backslash and must not contain / : *
                // ? < > " |.
                var rx1 = new Regex("^(([a-zA-Z]\\:)|(\\\\))(\\\\{1}|((\\\\{1})[^\\\\]([^/:*?<>\"|]*))+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                return rx1.IsMatch(fullPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Kürzt eine Textdatei auf angegebene vorgegebene Größe
        /// </summary>
        /// <param name="datei">Datei</param>
        /// <param name="vonKb">max. Dateigröße in Kb</param>
        /// <param name="aufKb">Dateigröße in Kb</param>
        /// <param name="info">Info, wenn gekürzt</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool ShrinkTextFile(string datei, long vonKb, long aufKb, out string info, out string err)
        {
            err = string.Empty;
            info = string.Empty;

            if (!File.Exists(datei))
            {
                return true;
            }

            // vonKb must not be zero, and aufKb must be below vonKb. A negative aufKb is not
            // rejected.
            if (vonKb == 0)
            {
                err = "Der Wert für die max. Größe der Datei vor dem Kürzen ist ungültig!";
                return false;
            }

            if (aufKb >= vonKb)
            {
                err = "Der Wert für die max. Größe der Datei nach dem Kürzen ist ungültig!";
                return false;
            }

            var fileInfo = GetFileInfo(datei, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // Shrinking starts only at vonKb KB or more. Example: vonKb 500 means files under
            // 512000 bytes stay unchanged.
            if (fileInfo.Length < 1024 * vonKb)
            {
                return true;
            }

            var filesizeBytesVor = fileInfo.Length;

            // temporäre Datei erstellen

            string pfadNameTmp;

            try
            {
                pfadNameTmp = Path.GetTempFileName();
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Es kann keine temporäre Datei erstellt werden! {0}", ex.Message);
                return false;
            }

            // anhängen, falls exisitert
            StreamWriter streamTmp = null;
            StreamReader stream = null;
            try
            {
                // GetTempFileName has already created an empty file, so appending to it starts
                // writing at the beginning.
                streamTmp = new StreamWriter(pfadNameTmp, true, DakotaConstant.StandardEncoding);

                // Datei schrittweise einlesen.
                try
                {
                    stream = new StreamReader(datei, DakotaConstant.StandardEncoding);
                    try
                    {
                        string zeile;
                        var z = 0;

                        while ((zeile = stream.ReadLine()) != null)
                        {
                            if (zeile.Length < 1)
                            {
                                continue;
                            }

                            // Each counted line adds two bytes for CR LF. Empty lines are skipped
                            // and never counted, so files with LF endings or many blank lines are
                            // cut by an estimate, not exactly.
                            z = z + zeile.Length + 2; // inkl. CR LF

                            // Keeps only the tail of the file: a line is written once the bytes
                            // counted so far leave at most aufKb KB behind it. Example: a 300 KB
                            // file with aufKb 100 drops lines until about 200 KB have been
                            // counted.
                            if (filesizeBytesVor - z <= 1024 * aufKb)
                            {
                                streamTmp.WriteLine(zeile);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
                        LoescheDatei(pfadNameTmp);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", datei, ex.Message);
                    LoescheDatei(pfadNameTmp);
                    return false;
                }
                finally
                {
                    stream?.Close();
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", pfadNameTmp, ex.Message);
                LoescheDatei(pfadNameTmp);
                return false;
            }
            finally
            {
                streamTmp?.Close();
            }

            // The target is deleted first and the temporary file is then moved into its place. If
            // the move fails, the temporary file is deleted and the original is no longer there.
            if (!VerschiebeDatei(pfadNameTmp, datei, out err))
            {
                LoescheDatei(pfadNameTmp);
                return false;
            }

            fileInfo = GetFileInfo(datei, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            var filesizeBytesNach = fileInfo.Length;

            // Reports both sizes through FormatiereBytes, e.g. "von 600 KB auf 99,5 KB".
            info = string.Format(DakotaConstant.FormatProvider, "\"{0}\" von {1} auf {2} gekürzt.", datei, FormatiereBytes(filesizeBytesVor), FormatiereBytes(filesizeBytesNach));

            return true;
        }

        /// <summary>
        ///     konvertiert den übergebenen String in ein Nullable-Datum
        /// </summary>
        /// <param name="datum">zu konvertierendes Datum</param>
        /// <returns>Datum oder NULL</returns>
        public DateTime? Text2DateTime(string datum)
        {
            if (string.IsNullOrWhiteSpace(datum))
            {
                return null;
            }

            DateTime zielDatum;
            if (!DateTime.TryParse(datum, out zielDatum))
            {
                return null;
            }

            return zielDatum;
        }

        /// <summary>
        ///     verschiebt eine Datei (eine vorhandene Zieldatei wird vorher gelöscht)
        /// </summary>
        /// <param name="sourceFileName">Quelldatei</param>
        /// <param name="destFilename">Zieldatei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public bool VerschiebeDatei(string sourceFileName, string destFilename, out string err)
        {
            err = string.Empty;

            // A missing source or an empty name returns true without moving anything. Callers
            // cannot tell this apart from a real move.
            if (string.IsNullOrWhiteSpace(sourceFileName))
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(destFilename))
            {
                return true;
            }

            if (!File.Exists(sourceFileName))
            {
                return true;
            }

            // An existing target is deleted first, because File.Move does not overwrite.
            if (File.Exists(destFilename) && !LoescheDatei(destFilename, out err))
            {
                return false;
            }

            try
            {
                File.Move(sourceFileName, destFilename);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" verschoben werden! {2}", sourceFileName, destFilename, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Prüft, ob die Verzeichnisse den gleichen Pfad haben
        /// </summary>
        /// <param name="dir1">Verzeichnis 1</param>
        /// <param name="dir2">Verzeichnis 2</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>
        ///     true wenn beide Verzeichnisse den identischen Pfad haben oder ein Fehler aufgetreten ist
        ///     false wenn nicht
        /// </returns>
        public static bool VerzeichnisPfadeIdentisch(string dir1, string dir2, out string err)
        {
            var erg = false;
            err = string.Empty;

            // A random file is created in dir1 and looked for in dir2. If it shows up there, both
            // names lead to the same folder.
            var testDatei = GetRandomTempFileName();

            FileStream stream = null;
            try
            {
                var fileInfo = new FileInfo(Path.Combine(dir1, testDatei));
                stream = fileInfo.Create();
            }
            catch (Exception ex)
            {
                // As with the other path checks, an access error returns true and fills err.
                err = string.Format(DakotaConstant.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", dir1, ex.Message);
                return true;
            }
            finally
            {
                stream?.Dispose();
            }

            try
            {
                if (File.Exists(Path.Combine(dir2, testDatei)))
                {
                    erg = true;
                    // The test file found through dir2 is the same one created in dir1, so
                    // deleting it here removes it from both. The delete at the end then finds
                    // nothing.
                    LoescheDatei(Path.Combine(dir2, testDatei));
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zugriff auf das Verzeichnis \"{0}\" ist nicht möglich! {1}", dir2, ex.Message);
                LoescheDatei(Path.Combine(dir1, testDatei));
                return true;
            }

            LoescheDatei(Path.Combine(dir1, testDatei));

            return erg;
        }

        /// <summary>
        ///     prüft, ob ein Programm ausgeführt wird
        ///     der Programmname muss nicht mit der Dateierweiterung (.exe) angegeben werden
        ///     der zurückgegebene HWND wird für die Funktion SetForegroundWindow verwendet.
        /// </summary>
        /// <param name="programmName">Programmname</param>
        /// <param name="pid">PID zum ausgeführten Prozess, wenn Prozess gefunden wurde</param>
        /// <param name="mainWindowHandle">HWND zum ausgeführten Prozess, wenn Prozess gefunden wurde</param>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool WirdProgrammAusgefuehrt(string programmName, out long pid, out IntPtr mainWindowHandle)
        {
            pid = 0;
            mainWindowHandle = IntPtr.Zero;

            var pName = programmName;
            // ".exe" is removed anywhere in the name, and the name is made lowercase, because
            // process names are given without the extension.
            if (pName.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                pName = pName.ToLower(CultureInfo.InvariantCulture).Replace(".exe", string.Empty);
            }

            var i = pName.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
            if (i >= 0)
            {
                pName = pName.Substring(i + 1);
            }

            try
            {
                // Only the first match is returned when several processes share the name.
                // MainWindowHandle is zero for a process with no window.
                var processes = Process.GetProcessesByName(pName);
                if (processes.Length != 0)
                {
                    pid = processes[0].Id;
                    mainWindowHandle = processes[0].MainWindowHandle;

                    return true;
                }
            }
            catch
            {
                // do nothing, läuft nicht
            }

            return false;
        }

        /// <summary>
        ///     liest die Datei ein
        /// </summary>
        /// <param name="file">zu lesende Datei</param>
        /// <param name="err">Fehlertext</param>
        /// <returns>Dateiinformationsinstanz zur Datei</returns>
        private static FileInfo GetFileInfo(string file, out string err)
        {
            err = string.Empty;
            try
            {
                // new FileInfo does not touch the disk, so a missing file gives no error here.
                // Length then throws later.
                return new FileInfo(file);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", file, ex.Message);
                return null;
            }
        }
    }
}
