using System;
using System.IO;
using System.IO.Compression;

namespace SOLRATIA.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// Dekomprimiert eine Datei mit GZIP.
        /// </summary>
        /// <param name="file">zu dekomprimierende Datei.</param>
        /// <param name="filePath">Pfad als Datei.</param>
        /// <param name="destinationPath">Zielverzeichnis.</param>
        /// <param name="err">err Fehler.</param>
        /// <returns>True bei Erfolg.</returns>
        private bool UnGzip(string file, string filePath, string destinationPath, out string err)
        {
            err = string.Empty;

            try
            {
                // The target file is created or overwritten before decompressing. If decompression
                // fails, a partial or empty file is left behind.
                using var dest = new FileStream(Path.Combine(destinationPath, file), FileMode.Create);
                // The whole compressed file is read into memory first, so memory use grows with
                // the file size.
                using var ziptest = new GZipStream(new MemoryStream(File.ReadAllBytes(filePath)), CompressionMode.Decompress);

                int buffersize = 4096; // define buffer size
                var buffer = new byte[buffersize];
                int read = 0;

                do
                {
                    read = ziptest.Read(buffer, 0, buffersize); // read zip, use buffer
                    if (read > 0) // if buffer has something, write to destination
                    {
                        dest.Write(buffer, 0, read);
                    }
                }
                while (read > 0);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file or corrupt GZIP data, returns false with
                // the message in err.
                err = "Die Datei " + filePath + " kann nicht mit GZIP entpackt werden! " + ex.Message;
            }

            return false;
        }
    }
}
