/*
 * Keeps a folder of X.509 certificates taken from a key list and looks them up by identifier or by
 * serial. ImportCertificateList copies a local list or downloads it over HTTP(S) into a temporary
 * file. It splits the list into Base64 blocks separated by blank lines and writes each certificate
 * that is valid now into the Certificates sub folder as a file named identifier_serial, then
 * rebuilds the in-memory maps. Initialize builds both maps only from the file names in that
 * folder, and both lookups call it first. Lookups read the bytes from disk on every call and skip
 * paths whose files are gone.
 */
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace SOLRATIA.Crypt.CertStore.KeyList
{
    /// <summary>
    /// The maps are rebuilt from the folder whenever _initialized is false, so they reflect the
    /// files present at the last Initialize plus anything an import added since.
    /// </summary>
    public class KeyListProvider : IPublicCertStore
    {
        #region Private Properties

        /// <summary>
        /// Cleared by ImportCertificateList to force a rescan, and set only as the last step of
        /// Initialize.
        /// </summary>
        private bool _initialized = false;
        private readonly string _directory;
        /// <summary>
        /// The key is the identifier type name followed by the identifier (e.g. IK123456789), the
        /// same prefix the file names carry, and one identifier can own several certificate files.
        /// </summary>
        private Dictionary<string, List<string>> _identifierPaths = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a serial to the full path of its certificate file, one path per serial.
        /// </summary>
        private Dictionary<string, string> _serialPaths = new Dictionary<string, string>();
        /// <summary>
        /// Guards Initialize so that concurrent first lookups scan the folder only once.
        /// </summary>
        private object _initLock = new object();
        private ILogger? _logger;
        #endregion

        #region Constructors

        /// <summary>
        /// Uses the provided current location (e.g. <see cref="AppContext.BaseDirectory"/>) to build the working directory for the file storage of the certificates
        /// </summary>
        /// <param name="workingDirectory"></param>
        public KeyListProvider(string workingDirectory)
        {
            // For example, "/app" becomes "/app/Certificates". The folder is created only by an
            // import or by Initialize, not here.
            _directory = Path.Combine(workingDirectory, Constants.CertFilesSubDirectory);
        }

        /// <summary>
        /// Uses the provided current location (e.g. <see cref="AppContext.BaseDirectory"/>) to build the working directory for the file storage of the certificates
        /// </summary>
        /// <param name="workingDirectory"></param>
        /// <param name="logger"></param>
        public KeyListProvider(string workingDirectory, ILogger logger)
        {
            _directory = Path.Combine(workingDirectory, Constants.CertFilesSubDirectory);
            _logger = logger;
        }
        #endregion

        #region Publica Methods

        /// <inheritdoc/>
        public string CertStoreName => Constants.KeyListCertStoreName;

        /// <summary>
        /// Determines if the provided url is a local file path / uri.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal bool IsUrlAFile(string url)
        {
            var uri = new Uri(url);
            return uri.IsFile;
        }

        /// <summary>
        /// Imports the certificate list from the provided url
        /// </summary>
        /// <param name="url">URL to the key list (either HTTP/HTTPS or local file path / uri)</param>
        /// <param name="clientHandler"></param>
        /// <returns></returns>
        public Response ImportCertificateList(string url, HttpClientHandler? clientHandler = null)
        {
            // Used only for the total duration in the final debug message.
            var startTime = DateTime.Now;

            #region Prepare working folder

            // Check if folder exists
            if (!Directory.Exists(_directory))
            {
                _logger?.LogDebug($"Zertifikatsverzeichnis nicht vorhanden - versuche es zu erstellen: {_directory}");
                // Created before fetching so that the certificate writes further down have a
                // target folder.
                Directory.CreateDirectory(_directory);
            }
            #endregion

            #region Get key list to temporary file

            string filepath;
            try
            {
                // Either branch returns a temporary file that the finally block below deletes.
                filepath = IsUrlAFile(url) ? CopyToTempFile(url) : DownloadToTempFile(url, clientHandler);
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex, $"Zertifikatsabruf - Fehler: {ex.Message}");
                return new()
                {
                    Success = false,
                    Error = $"Fehler beim Abrufen der Schlüsselliste von {url}: {ex.Message}"
                };
            }
            #endregion

            #region Walk though all Base64 certificates

            // Walk though all certificates
            string cert = String.Empty;
            // Counts every block that parsed as a certificate, including expired and duplicate
            // ones, not only those stored.
            int extractedCount = 0;
            try
            {
                using var file = new StreamReader(filepath);
                _logger?.LogDebug("Zertifikatsabruf - Starte Extraktion der Zertifikate");
                string? line;
                // ReadLine returns null at the end of the file. If a block of more than 100
                // characters is still pending, one empty string is substituted so that the last
                // certificate is flushed like one followed by a blank line. After the flush cert
                // is empty, so the next null ends the loop.
                while ((line = file.ReadLine() ?? (cert.Length > 100 ? string.Empty : null)) != null)
                {
                    // A blank line closes a block only after more than 100 characters have
                    // gathered. Shorter content keeps joining with the lines that follow.
                    if (line == string.Empty && cert.Length > 100) // empty line -> new cert
                    {
                        CertificateObject certInfo;
                        X509Certificate2 xCert;
                        try
                        {
                            xCert = new(Convert.FromBase64String(cert));
                            certInfo = xCert.ExtractCertificateInfo();
                        }
                        catch
                        {
                            // Blocks that are not valid Base64 or not a certificate are dropped
                            // silently and not counted.
                            cert = string.Empty;
                            continue;
                        }

                        var serial = certInfo.Serial;
                        // For example, type name IK with identifier 123456789 gives IK123456789,
                        // the form GetCertificatesByIdentifier rebuilds from a 9-digit input.
                        var identifier = certInfo.IdentifierType.ToString() + certInfo.Identifier;

                        extractedCount++;

                        // Progress message after every 10,000 parsed certificates.
                        if (extractedCount % 10000 == 0) _logger?.LogDebug($"Zertifikatsabruf - {extractedCount} Zertifikate extrahiert");

                        // check if cert already exists 
                        if (certInfo.IsValidNow == true)
                        {
                            // cert not existing and valid yet
                            if (_serialPaths.ContainsKey(serial))
                            {
                                // A serial already known, from the folder or from earlier in this
                                // list, gets no second file.
                                cert = string.Empty;
                                continue;
                            }
                            // For example, "IK123456789_0A1B". Initialize later splits such names
                            // at '_' and uses the first two parts as identifier and serial.
                            var filename = identifier + "_" + serial;
                            // Path of cert file
                            var path = Path.Combine(_directory, filename);

                            // A file left by an earlier import is kept unchanged, not overwritten.
                            if (File.Exists(path))
                            {
                                cert = string.Empty;
                                continue;
                            }

                            // save file
                            File.WriteAllBytes(path, xCert.RawData);

                            // adding cert to storage model
                            _serialPaths.Add(xCert.SerialNumber, path);

                            if (_identifierPaths.ContainsKey(identifier))
                            {
                                _identifierPaths[identifier].Add(path);
                            }
                            else
                            {
                                List<string> certIdent = new List<string>() { path };
                                _identifierPaths.Add(identifier, certIdent);
                            }
                        }
                        // Reached for certificates that are not valid now as well, so the next
                        // block always starts empty.
                        cert = string.Empty;
                    }
                    // Joins the lines of a wrapped Base64 block into one string for decoding.
                    cert += line.Replace("\r\n", string.Empty);
                }
                _logger?.LogDebug($"Zertifikatsabruf - abgeschlossen - {extractedCount} Zertifikate extrahiert - Gesamtdauer: {DateTime.Now.Subtract(startTime).TotalSeconds} Sekunden");

                // signal cert store has to be new loaded if requested by consumer
                this._initialized = false;
                // Rebuilds the maps from the whole folder, so they also include files from earlier
                // imports.
                Initialize();
                return new()
                {
                    Success = true
                };
            }
            catch (Exception ex)
            {
                // Files written before the failure stay in the folder and in the maps.
                return new()
                {
                    Success = false,
                    Error = $"Fehler beim Import der Schlüsselliste: {ex.Message}"
                };
            }
            finally
            {
                // clean up temporary file
                try
                {
                    // filepath is always assigned here because a failed fetch already returned.
                    // The temporary list is removed on success and on failure.
                    if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }
                }
                catch
                {
                }
            }

            #endregion
        }

        private string CopyToTempFile(string url)
        {
            // A random name in the system temp folder, so concurrent imports do not share a file.
            var filepath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            _logger?.LogDebug($"Zertifikatsabruf - TempPath: {filepath}");
            // File.Delete does not throw for a missing file. It clears any same-named file because
            // File.Copy below does not overwrite.
            File.Delete(filepath);
            _logger?.LogDebug("Zertifikatsabruf - Starte Abruf: " + url);

            try
            {
                File.Copy(url, filepath);
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex, $"Zertifikatsabruf - Fehler: {ex.Message}");
                // Removes a partial copy before rethrowing. ImportCertificateList turns the
                // exception into a failed Response.
                TryDeleteTempFile(filepath);
                throw new Exception($"Fehler beim Lesen der Schlüsselliste von {url}: {ex.Message}", ex);
            }

            return filepath;
        }

        private string DownloadToTempFile(string url, HttpClientHandler? clientHandler)
        {
            var filepath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            _logger?.LogDebug($"Zertifikatsabruf - TempPath: {filepath}");
            File.Delete(filepath);
            _logger?.LogDebug("Zertifikatsabruf - Starte Download: " + url);

            try
            {
                // A caller-supplied handler carries the caller's connection settings into the
                // request.
                var httpClient = clientHandler != null ? new HttpClient(clientHandler) : new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                // Blocks until the whole list is in memory, then writes it out in one piece.
                var bytes = httpClient.GetByteArrayAsync(url).Result;
                // CreateNew throws if the file exists, which is why the earlier delete is needed.
                using (var stream = new FileStream(filepath, FileMode.CreateNew))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                _logger?.LogDebug("Zertifikatsabruf - Download durchgeführt");
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex, $"Zertifikatsabruf - Fehler: {ex.Message}");
                TryDeleteTempFile(filepath);
                throw new Exception($"Fehler beim Download der Schlüsselliste von {url}: {ex.Message}", ex);
            }

            return filepath;
        }

        /// <summary>
        /// Best effort: any error while deleting is swallowed so that the original exception stays
        /// the one reported.
        /// </summary>
        private static void TryDeleteTempFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns all certificates with a matching identifier (8 digits: company number, 9 digits: IK)
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public List<byte[]>? GetCertificatesByIdentifier(string identifier)
        {
            // Loads the maps from the folder on first use or after an import.
            Initialize();
            // prefix the identifier with its type: 8 digits -> "BN", 9 digits -> "IK"
            switch (identifier?.Length)
            {
                // For example, "12345678" becomes "BN12345678" and "123456789" becomes
                // "IK123456789".
                case 8:
                    {
                        identifier = "BN" + identifier;
                        break;
                    }
                case 9:
                    {
                        identifier = "IK" + identifier;
                        break;
                    }
                default:
                    {
                        // Null and every other length return null without a lookup.
                        return null;
                    }
            }

            List<byte[]> certs = new List<byte[]>();
            // An unknown identifier gives null, while a known one whose files were all deleted
            // gives an empty list.
            if (!_identifierPaths.ContainsKey(identifier))
            {
                return null;
            }

            foreach (string path in _identifierPaths[identifier])
            {
                if (File.Exists(path))
                {
                    certs.Add(File.ReadAllBytes(path));
                }
            }
            return certs;
        }

        /// <inheritdoc/>
        public byte[]? GetCertificateBySerial(string serial)
        {
            Initialize();
            if (!_serialPaths.ContainsKey(serial))
            {
                return null;
            }
            var path = _serialPaths[serial];
            // The serial is known but its file was removed since the last scan, so null is
            // returned.
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            return null;
        }

        /// <summary>
        /// Method initializes all certificates from the certificate store
        /// </summary>
        void Initialize()
        {
            // Fast path that skips the lock once the maps are built.
            if (_initialized)
            {
                return;
            }
            lock (_initLock)
            {
                // Checked again under the lock because another thread may have finished Initialize
                // while this one waited.
                if (_initialized)
                {
                    return;
                }

                if (!Directory.Exists(_directory))
                {
                    Directory.CreateDirectory(_directory);
                }

                // New dictionaries drop every entry from before, including those added by an
                // import, so the folder becomes the only source.
                _identifierPaths = new Dictionary<string, List<string>>();
                _serialPaths = new Dictionary<string, string>();

                var files = Directory.GetFiles(_directory);
                // An empty folder leaves both maps empty, but the store still counts as
                // initialized.
                if (files.Length != 0)
                {
                    foreach (string path in files)
                    {
                        string filename = Path.GetFileName(path);
                        // only process certificate files 
                        if (filename.Contains("_"))
                        {
                            string[] certSpecs = filename.Split('_');
                            // If two files share the same serial part, the later one replaces the
                            // earlier entry in the serial map.
                            _serialPaths[certSpecs[1]] = path;

                            if (_identifierPaths.ContainsKey(certSpecs[0]))
                            {
                                _identifierPaths[certSpecs[0]].Add(path);
                            }
                            else
                            {
                                List<string> certIdent = new List<string>() { path };
                                _identifierPaths.Add(certSpecs[0], certIdent);
                            }
                        }
                    }
                }
                // Set last so that the lock-free check above never sees half-built maps as ready.
                _initialized = true;
            }
        }
        #endregion
    }
}
