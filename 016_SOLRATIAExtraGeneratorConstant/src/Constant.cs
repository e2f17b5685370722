/*
 * Supplies shared constants, text encodings, a German culture for number and date formatting, and
 * XML reader and writer settings. The reader settings getter and the writer settings method build
 * a new object on every call, so a caller can change its copy without affecting other callers.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;


namespace SOLRATIA.ExtraGenerator.Constant {
    /// <summary>
    ///     Definiert und stellt die globalen Konstanten für das Framework bereit
    /// </summary>
    public class Constant {
        
        #region Constants

        public const            string HttpDebugText               = "http_Debug";
        public const            string HttpSessionText             = "http_Session";
        public const            int    DateifolgeNummerLength      = 6;
        public const            int    MinimumFileLengthInDatacontainer = 5;
        public const            int    ProcedureLength             = 3;
        public const            string RequestText                 = "Request";
        public const            string ResponseText                = "Response";
        /// <summary>
        /// The format keeps whole seconds only and carries no time zone offset.
        /// </summary>
        public static readonly  string DateTimeFormat              = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// Passing false means this encoding writes no byte order mark.
        /// </summary>
        public static readonly  Encoding Utf8Encoding              = new UTF8Encoding(false);
        #endregion
        #region Public Properties

        public static XmlReaderSettings DefaultXmlReaderSettings {
            get {
                // CloseInput = false leaves the underlying stream open when the reader is
                // disposed, so the caller still owns and closes it.
                return new XmlReaderSettings() {
                    IgnoreComments   = true
                    ,IgnoreWhitespace = true
                    ,CloseInput       = false
                };
            }
        }
        /// <summary>
        /// Formats with a comma as the decimal separator, so 1.5 becomes "1,5".
        /// </summary>
        public static IFormatProvider FormatProvider
            => CultureInfo.GetCultureInfo("de-DE");

        public static string Manufacturer
            => "SOLRATIA GmbH";

        /// <summary>
        /// Single-byte Latin-1 encoding, which cannot represent characters outside that set.
        /// </summary>
        public static System.Text.Encoding StandardEncoding
            => System.Text.Encoding.GetEncoding("ISO-8859-1");

        #endregion

        /// <summary>
        /// The caller picks the encoding, for example Utf8Encoding to write no byte order mark.
        /// </summary>
        public static XmlWriterSettings DefaultXmlWriterSettings(Encoding enc) {
            return new XmlWriterSettings() {
                Encoding           = enc
                ,Indent             = true
                ,IndentChars        = "  "
                ,NewLineOnAttributes = false
            };
        }
    }
}
