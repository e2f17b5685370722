using System.IO;
using System.Xml;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class XmlExtensions
    {

        /// <summary>
        /// Liest aus einem XmlReader bei einem bestimmten Element den gewünschten Attribut.
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="elementName"></param>
        /// <param name="attrName"></param>
        /// <param name="doReadElement"></param>
        /// <returns></returns>
        public static string GetAttributeX(this XmlReader rd, string elementName, string attrName,
            bool doReadElement = false)
        {
            // A name mismatch yields string.Empty. A missing attribute on the matching element
            // yields null.
            if (rd == null || rd.LocalName != elementName) return string.Empty;
            var ret = rd.GetAttribute(attrName);
            if (rd.NodeType == XmlNodeType.Element && doReadElement) {
                // Must be read before ReadStartElement, which moves the reader to the next node.
                var isEmptyElement = rd.IsEmptyElement;
                rd.ReadStartElement();
                if (!isEmptyElement) {
                    // Expects the end tag directly after the start tag; child content makes this
                    // call throw.
                    rd.ReadEndElement();
                }
            }
            return ret;
        }

        /// <summary>
        /// Gibt Binary-Daten mit base64 dekodiert auf das Schreibstream aus.
        /// </summary>
        /// <param name="rd">XmlReader - muss auf Node zeigen</param>
        /// <param name="stream">Stream, auf den ausgegeben wird.</param>
        public static void ReadContentAsBase64ToStream(this XmlReader rd, Stream stream)
        {
            // The reader must already be on the content node. On the start tag, nothing is
            // written.
            if (rd == null || rd.NodeType == XmlNodeType.Element) return;
            var buffer = new byte[4096];
            while (true) {
                // Returns 0 once the content is exhausted, which ends the loop.
                var bytesRead = rd.ReadContentAsBase64(buffer, 0, buffer.Length);
                if (bytesRead == 0)
                    break;
                stream.Write(buffer, 0, bytesRead);
            }
            stream.Flush();
        }

       
        /// <summary>
        /// Liest den Inhalt eines XML-Elements als String.
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReadElementContentAsStringX(this XmlReader rd, string name)
        {
            if (rd == null || rd.LocalName != name) return string.Empty;
            // Consumes the element including its end tag.
            return rd.ReadElementContentAsString();
        }

        public static bool ReadStartElementX(this XmlReader rd, string name)
        {
            // Returns true only when content follows the start tag. The caller then has to consume
            // the matching end tag itself.
            if (rd == null || rd.LocalName != name) return false;
            var isEmptyElement = rd.IsEmptyElement;
            rd.ReadStartElement();
            return !isEmptyElement;
        }

 
        /// <summary>
        /// Schreibt eine gesamte Datei in base64-Code.
        /// Current-Position in der Datei und im XML ist hinter dem </base64>-String
        /// </summary>
        /// <param name="wr"></param>
        /// <param name="file"></param>
        public static void WriteBase64ByFile(this XmlWriter wr, string file)
        {
            if (wr == null || string.IsNullOrWhiteSpace(file)) return;

            // FileShare.ReadWrite allows the file to be written by others while it is encoded. The
            // StreamReader only supplies its BaseStream; no text decoding takes place.
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs, false)) {
                WriteBase64ByStream(wr, sr.BaseStream);
            }
        }

        /// <summary>
        /// Schreibt einen Stream in base64-Code.
        /// Current-Position im Stream ist am Ende, im XML hinter dem </base64>-String
        /// </summary>
        /// <param name="wr">XmlWriter, auf den geschrieben wird</param>
        /// <param name="stream">Stream, aus dem gelesen wird</param>
        public static void WriteBase64ByStream(this XmlWriter wr, Stream stream)
        {
            if (wr == null || stream == null) return;
            // Seekable streams are encoded from the start. Non-seekable ones only from their
            // current position.
            stream.SeekToStart();
            var buffer = new byte[4096];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0) {
                wr.WriteBase64(buffer, 0, read);
            }
        }
    }
}
