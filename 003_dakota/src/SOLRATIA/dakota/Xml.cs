using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Solratia.dakota
{
    #region Xml
    /// <summary>
    /// Xml-Klasse.
    /// </summary>
    public static class Xml
    {
        /// <summary>
        /// Hilfsvariable für das Ermitteln der Fehler beim Lesen der Schema-Konformität einer XML-Datei.
        /// </summary>
        private static string xmlFehler;

        #region GetExceptionMessage
        /// <summary>
        /// Ruft nach Auftreten einer Exception die Fehlermeldung (einschließlich Inner Exceptions) ab.
        /// </summary>
        /// <param name="ex">Exception.</param>
        /// <returns>Exceptionmeldung.</returns>
        private static string GetExceptionMessage(Exception ex)
        {
            // Joins the outer message and every inner message with single spaces. For example, "A"
            // wrapping "B" wrapping "C" gives "A B C".
            var message = new StringBuilder();
            message.Append(ex.Message);

            // Each step appends the message of the next inner exception, so the outer message
            // appears only once.
            for (var fatherEx = ex; fatherEx.InnerException != null; fatherEx = fatherEx.InnerException)
            {
                message.Append(" ");
                message.Append(fatherEx.InnerException.Message);
            }

            return message.ToString();
        }
        #endregion

        #region XmlDateiSchreiben (Überladene Methoden)

        /// <summary>
        /// Schreibt die im Parameter "xmlObjekt" angegebene Instanz der Klasse "type" in die im Parameter "XmlDatei"
        /// angegebene XmlDatei mit dem Xml-Decodig "Encoding" aus der Konstante.
        /// </summary>
        /// <param name="xmlDatei">XML-Datei.</param>
        /// <param name="type">Klasse.</param>
        /// <param name="xmlObjekt">XML-Objekt.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <returns>TRUE, wenn das Schreiben der XML-Datei ohne Fehler durchgeführt werden kann.</returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, object xmlObjekt, out string err)
        {
            // Defaults are no namespaces, no attribute overrides and the project's standard
            // encoding.
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, null, null, DakotaConstant.StandardEncoding);
        }

        /// <summary>
        /// Schreibt die im Parameter "xmlObjekt" angegebene Instanz der Klasse "type" in die im Parameter "XmlDatei"
        /// angegebene XmlDatei mit dem Xml-Decodig "Encoding" aus der Konstante.
        /// </summary>
        /// <param name="xmlDatei">XML-Datei.</param>
        /// <param name="type">Klasse.</param>
        /// <param name="xmlObjekt">XML-Objekt.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <param name="namespaces">XmlNamespaces</param>
        /// <param name="encoding">Zu verwendende Encoding des XML-Files.</param>
        /// <returns></returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, object xmlObjekt, out string err, XmlSerializerNamespaces namespaces, Encoding encoding)
        {
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, namespaces, null, encoding);
        }

        /// <summary>
        /// Schreibt die im Parameter "xmlObjekt" angegebene Instanz der Klasse "type" in die im Parameter "XmlDatei"
        /// angegebene XmlDatei mit dem Xml-Decodig "Encoding" aus der Konstante.
        /// </summary>
        /// <param name="xmlDatei">XML-Datei.</param>
        /// <param name="type">Klasse.</param>
        /// <param name="xmlObjekt">XML-Objekt.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <param name="namespaces">XmlNamespaces</param>
        /// <returns></returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, object xmlObjekt, out string err, XmlSerializerNamespaces namespaces)
        {
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, namespaces, null, DakotaConstant.StandardEncoding);
        }


        /// <summary>
        /// Schreibt die im Parameter "xmlObjekt" angegebene Instanz der Klasse "type" in die im Parameter "XmlDatei"
        /// angegebene XmlDatei mit dem Xml-Decodig "Encoding" aus der Konstante.
        /// </summary>
        /// <param name="xmlDatei">XML-Datei.</param>
        /// <param name="type">Klasse.</param>
        /// <param name="xmlObjekt">XML-Objekt.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <param name="namespaces">XmlNamespaces</param>
        /// <param name="overrides">Überschreibungen durch programmatische Attribute</param>
        /// <param name="encoding">Zu verwendende Encoding des XML-Files.</param>
        /// <returns></returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, object xmlObjekt, out string err, 
            XmlSerializerNamespaces namespaces, XmlAttributeOverrides overrides, Encoding encoding)
        {
            xmlFehler = string.Empty;
            err = string.Empty;
            XmlSerializer serializer;
            XmlTextWriter writer;

            try
            {
                // Serializer construction and file creation share one error message. XmlTextWriter
                // creates the file, or overwrites an existing one, at this point.
                serializer = overrides != null ? new XmlSerializer(type, overrides) : new XmlSerializer(type);
                writer = new XmlTextWriter(xmlDatei, encoding);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" kann nicht erzeugt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            // Disposing the base stream closes the file even when serialization throws. In that
            // case a partially written file is left behind.
            using (writer.BaseStream)
            {
                // Indents with one tab per nesting level.
                writer.Formatting = Formatting.Indented;
                writer.IndentChar = '\t';
                writer.Indentation = 1;

                try
                {
                    if (namespaces != null)
                    {
                        serializer.Serialize(writer, xmlObjekt, namespaces);
                    }
                    else
                    {
                        serializer.Serialize(writer, xmlObjekt);
                    }
                    // Close flushes the writer's buffer before the base stream is disposed.
                    // Otherwise buffered content could be lost.
                    writer.Close();
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" kann nicht erzeugt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region XmlDateiLesen
        /// <summary>
        /// Liest die im Parameter "XmlDatei" angegebene XML-Datei.
        /// </summary>
        /// <param name="xmlDatei">XML-Datei die gelsesen werden soll.</param>
        /// <param name="type">Klassenname der XML-Datei.</param>
        /// <param name="xmlObjekt">Instanz aus der XML-Datei.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <returns>True, wenn XML-Datei ohne Fehler eingelesen werden konnte.</returns>
        public static bool XmlDateiLesen(string xmlDatei, Type type, out object xmlObjekt, out string err)
        {
            // Reset so that messages from an earlier read do not count against this file.
            xmlFehler = string.Empty;
            xmlObjekt = null;

            if (!File.Exists(xmlDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" existiert nicht!", xmlDatei);
                return false;
            }

            // GetFileLength reports failures through err. Any non-empty text ends the read.
            var xmlDateigroesse = Helper.GetFileLength(xmlDatei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            if (xmlDateigroesse == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" ist leer!", xmlDatei);
                return false;
            }

            Encoding encoding;
            try
            {
                // The file is opened separately to read its declared encoding. The StreamReader
                // below then decodes with that encoding.
                encoding = GetXmlEncoding(xmlDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Encoding der XML-Datei \"{0}\" kann nicht bestimmt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            XmlSerializer serializer;

            try
            {
                // Für die Schema Prüfung des XML-Files ist zusätzlich das Serializer Object zu instanzieren
                serializer = new XmlSerializer(type);
                // The serializer otherwise skips unknown attributes, elements and nodes silently.
                // These handlers collect them in xmlFehler, which turns such deviations into
                // errors.
                serializer.UnknownAttribute += SerializerUnknownAttribute;
                serializer.UnknownElement += SerializerUnknownElement;
                serializer.UnknownNode += SerializerUnknownNode;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            // Comments and whitespace are ignored so that they stay out of the unknown-node check.
            var readerSettings = new XmlReaderSettings {IgnoreComments = true, IgnoreWhitespace = true};

            using (var streamReader = new StreamReader(xmlDatei, encoding))
            {
                using (var reader = XmlReader.Create(streamReader, readerSettings))
                {
                    try
                    {
                        // Deserialize can succeed while the handlers still record deviations. In
                        // that case xmlObjekt is set even though false is returned.
                        xmlObjekt = serializer.Deserialize(reader);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, GetExceptionMessage(ex));
                        return false;
                    }
                }
            }

            // An empty xmlFehler means no unknown attribute, element or node was found.
            if (string.IsNullOrWhiteSpace(xmlFehler))
            {
                return true;
            }

            err = string.Format(DakotaConstant.FormatProvider, "Die XML-Datei \"{0}\" ist nicht gültig! {1}", xmlDatei, xmlFehler);
            return false;
        }
        #endregion

        #region GetXmlEncoding

        /// <summary>
        /// Get the encoding of a given XML file.
        /// </summary>
        /// <param name="file">Path of the file to be examined.</param>
        /// <returns>The encoding of the file.</returns>
        public static Encoding GetXmlEncoding(string file)
        {
            FileStream fileStream = null;
            try
            {
                // The file is opened for reading only, so a read-only file can be examined.
                fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                return GetXmlEncoding(fileStream, file);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Get the encoding of a given XML file, provided as a stream.
        /// </summary>
        /// <param name="stream">Stream of the file to be examined.</param>
        /// <param name="file">path of the file to be examined.</param>
        /// <returns>The encoding of the file.</returns>
        public static Encoding GetXmlEncoding(Stream stream, string file)
        {
            XmlTextReader xmlReader = null;
            try
            {
                xmlReader = new XmlTextReader(stream);
                // MoveToContent reads past the XML declaration, so Encoding reflects the
                // declaration or the byte order mark. Malformed content at the start throws.
                xmlReader.MoveToContent();
                return xmlReader.Encoding;
            }
            finally
            {
                if (xmlReader != null)
                {
                    xmlReader.Close();
                    xmlReader.Dispose();
                }
            }
        }

        #endregion

        #region Eventhandler für Serializer

        private static void SerializerUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            // Messages are separated by a single space, so several deviations form one line of
            // text for err.
            xmlFehler += (string.IsNullOrWhiteSpace(xmlFehler) ? "" : " ") + string.Format(DakotaConstant.FormatProvider, "Das Attribut \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", e.Attr.Name, e.Attr.InnerXml, e.LineNumber, e.LinePosition);
        }

        private static void SerializerUnknownElement(object sender, XmlElementEventArgs e)
        {
            xmlFehler += (string.IsNullOrWhiteSpace(xmlFehler) ? "" : " ") + string.Format(DakotaConstant.FormatProvider, "Das Element \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", e.Element.Name, e.Element.InnerXml, e.LineNumber, e.LinePosition);
        }

        private static void SerializerUnknownNode(object sender, XmlNodeEventArgs e)
        {
            xmlFehler += (string.IsNullOrWhiteSpace(xmlFehler) ? "" : " ") + string.Format(DakotaConstant.FormatProvider, "Der Knoten \"{0}\" in Zeile {1} Spalte {2} ist unbekannt.", e.Name, e.LineNumber, e.LinePosition);
        }

        #endregion

        #region ResponseIstEinFehlerbericht
        /// <summary>
        /// Prüft, ob eine übergebene Response eine valide Rückmeldung ist oder ein Fehlerbericht.
        /// </summary>
        /// <param name="datei">XML-Datei die gelsesen werden soll.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <returns>True, wenn Response ein Fehlerbericht ist.</returns>
        public static bool ResponseIstEinFehlerbericht(string datei, out string err)
        {
            // Scans element by element and stops at the first error element. On a parse failure it
            // returns false with err set, so callers must check err to tell an unreadable file
            // from a valid response.
            err = string.Empty;

            try
            {
                using (var reader = XmlReader.Create(datei))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Matching uses the prefixed name, not the namespace URI. The same
                            // element under a different prefix is not recognised.
                            if (String.Compare(reader.Name, "xsrv:ExtraError", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                return true;
                            }
                            if (String.Compare(reader.Name, "xerr:XMLError", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = "Die Datei \"" + datei + "\" wird nicht erkannt! " + ex.Message;
                return false;
            }

            return false;
        }
        #endregion

        #region ResponseEnthaeltTransformedData

        /// <summary>
        /// Stellt fest, ob eine Response transformierte Daten (TransformedData) enthält.
        /// </summary>
        /// <param name="datei">Pfad/Name der Response.</param>
        /// <param name="err">Fehler bei der Verarbeitung.</param>
        /// <returns>True, wenn die Response TransformedData enthält, sonst false.</returns>
        public static bool ResponseEnthaeltTransformedData(string datei, out string err)
        {
            err = string.Empty;

            try
            {
                using (var reader = XmlReader.Create(datei))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Matching uses the prefixed name, not the namespace URI, as in
                            // ResponseIstEinFehlerbericht.
                            if (String.Compare(reader.Name, "xcpt:TransformedData", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = "Die Datei \"" + datei + "\" wird nicht erkannt! " + ex.Message;
                return false;
            }

            return false;
        }
        #endregion
    }
    #endregion
}
