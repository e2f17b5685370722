using System.IO;
using System.Text;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Liest den gesamten Inhalt aus einem Stream und gibt ein Byte[] zurück.
        /// </summary>
        /// <param name="inStream">Zu lesender Stream</param>
        /// <returns></returns>
        public static byte[] ReadAllBytes(this Stream inStream)
        {
            // ToArray copies the whole buffer regardless of Position. Other streams are read only
            // from their current position.
            if (inStream is MemoryStream ms) return ms.ToArray();
            using (var outStream = new MemoryStream()) {
                inStream.CopyTo(outStream);
                return outStream.ToArray();
            }
        }

        /// <summary>
        /// Liest aus dem Stream den Inhalt und gibt diesen als neues Array zurück.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="maxLen"></param>
        /// <returns></returns>
        public static byte[] ReadBytes(this Stream stream, long maxLen = -1L)
        {
            byte[] ret;
            // A null or unreadable stream yields an empty array, never null.
            if (stream == null || stream.CanRead == false) return new byte[0];
            // Seekable streams are always read from the start, whatever their current position.
            stream.SeekToStart();
            if (stream.CanSeek) {
                // leaveOpen is true, so disposing the reader leaves the caller's stream open.
                using (var br = new BinaryReader(stream, Encoding.Default, true)) {
                    // -1 means the whole stream. A shorter stream yields fewer bytes than maxLen.
                    if (maxLen == -1L) maxLen = (int)stream.Length;
                    ret = br.ReadBytes((int)maxLen);
                }
            } else {
                // A non-seekable stream is buffered from its current position. The recursive call
                // then takes the seekable path.
                using (var mem = new MemoryStream()) {
                    stream.CopyTo(mem);
                    mem.SeekToStart();
                    ret = mem.ReadBytes(maxLen);
                }
            }
            return ret;
        }

        /// <summary>
        /// Setzt den Stream an seinen Anfang. Bei Streams ohne CanSeek wird nichts gemacht, außer forceFlag wird angegeben.
        /// In diesem Fall wird eine Exception geworfen, da der Stream den Start-Wunsch nicht erfüllen kann.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="forceFlag"></param>
        public static void SeekToStart(this Stream stream, bool forceFlag = false)
        {
            if (stream == null) return;
            if (stream.CanSeek) {
                // Position is only assigned when it differs from 0.
                if (stream.Position != 0) stream.Position = 0;
            } else if (forceFlag) {
                throw new System.NotSupportedException("SeekToStart auf einem Stream ohne \'CanSeek\'!");
            }
        }
    }
}
