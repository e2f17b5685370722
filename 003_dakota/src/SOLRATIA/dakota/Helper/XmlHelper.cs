using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Keeps the messages of the current read in a field. One instance must therefore not run
    /// ReadFile or WriteFile concurrently.
    /// </summary>
    public class XmlHelper(Helper helper)
    {
        /// <summary>
        /// Filled by the serializer event handlers during ReadFile. It is reset at the start of
        /// every read and write.
        /// </summary>
        private string xmlFehler = string.Empty;
        private Helper Helper { get; } = helper ?? throw new ArgumentNullException(nameof(helper));

        /// <summary>
        /// Für Aufrufer ohne eingesetzte Helper-Instanz (z.B. new XmlHelper().ReadFile(...)).
        /// </summary>
        public XmlHelper() : this(new Helper())
        {
        }

        /// <summary>
        /// Liefert das Encoding der übergebenen Datei.
        /// </summary>
        /// <param name="file">Der Name der Datei deren Encoding ermittelt werden soll.</param>
        /// <returns>Das Encoding der Datei.</returns>
        public Encoding GetEncoding(string file)
        {
            // Open the file
            FileStream? fileStream = null;
            try
            {
                // The file is opened only to read its XML declaration and is closed before
                // ReadFile opens it again. FileMode.Open throws if the file does not exist.
                fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
#pragma warning disable ERP021
                return GetEncoding(fileStream);
#pragma warning restore ERP021
            }
            finally
            {
                fileStream?.Close();
                fileStream?.Dispose();
            }
        }

        /// <summary>
        /// Liefert die Info zu dem Encoding des übergebenen Streams.
        /// </summary>
        /// <param name="stream">Der Stream dessen Encoding ermittelt werden soll.</param>
        /// <returns>Die Info zu dem Encoding des Streams.</returns>
        public Encoding GetEncoding(Stream stream)
        {
            // Read the BOM
            XmlTextReader? tr = null;
            try
            {
                // Closing this reader also closes the given stream, so the stream cannot be used
                // afterwards.
                tr = new XmlTextReader(stream);
                // With no resolver, no DTD or external entity is fetched while probing.
                tr.XmlResolver = null;
                // MoveToContent reads past the XML declaration, which sets Encoding. UTF-8 is used
                // when the reader reports none.
                tr.MoveToContent();
                return tr.Encoding ?? Encoding.UTF8;
            }
            finally
            {
                tr?.Close();
                tr?.Dispose();
            }
        }

        /// <summary>
        /// Liest die übergebene XML-Datei in ein XMLObjekt vom übergebenen Type ein.
        /// </summary>
        /// <param name="path">Der Pfad der XML-Datei, die eingelesen werden soll.</param>
        /// <param name="type">Der Type des in das Objekt einzulesen ist.</param>
        /// <param name="xmlObjekt">Ausgabe des eingelesenen XML-Objekts.</param>
        /// <param name="err">Der Fehlertext.</param>
        /// <returns>True bei Erfolg, ansonsten False.</returns>
        public bool ReadFile(string path, Type type, out object? xmlObjekt, out string err)
        {
            // Reset here because the event handlers append to this field during Deserialize.
            xmlFehler = string.Empty;
            xmlObjekt = null;
            XmlSerializer serializer;

            if (!File.Exists(path))
            {
                err = "Die XML-Datei \"" + path + "\" existiert nicht!";
                return false;
            }

            // GetFileLength reports failure through err, not through the length, so err is checked
            // before len.
            var len = Helper.GetFileLength(path, out err);
            if (!err.IsEmpty())
            {
                // Die Fehlermeldung wird in GetFileLength() gesetzt
                return false;
            }
            else if (len == 0L)
            {
                // An empty file is rejected here before the serializer sees it.
                err = "Die XML-Datei \"" + path + "\" ist leer!";
                return false;
            }

            Encoding encoding;
            try
            {
                // The detected encoding is handed to the StreamReader, so the text is decoded as
                // the file declares it.
                encoding = GetEncoding(path);
            }
            catch (Exception e)
            {
                err = "Das Encoding der XML-Datei \"" + path + "\" kann nicht bestimmt werden! " + GetExceptionMessage(e);
                return false;
            }

            try
            {
                // Constructing an XmlSerializer throws for types it cannot map, so it has its own
                // catch.
                serializer = new XmlSerializer(type);
                serializer.UnknownAttribute += SerializerUnknownAttribute;
                serializer.UnknownElement += SerializerUnknownElement;
                serializer.UnknownNode += SerializerUnknownNode;
            }
            catch (Exception e)
            {
                err = "Die XML-Datei \"" + path + "\" kann nicht gelesen werden! " + GetExceptionMessage(e);
                return false;
            }

            XmlReaderSettings settings = new()
            {
                IgnoreComments = true,   // Avoid reading comments in the document.
                IgnoreWhitespace = true  // Avoid reading whitespace in the document.
            };

            using (StreamReader tr = new(path, encoding))
            using (XmlReader reader = XmlReader.Create(tr, settings))
            {
                try
                {
                    // On failure xmlObjekt stays null.
                    xmlObjekt = serializer.Deserialize(reader);
                }
                catch (Exception e)
                {
                    err = "Die XML-Datei \"" + path + "\" kann nicht gelesen werden! " + GetExceptionMessage(e);
                    return false;
                }
            }

            // Collected unknown-node messages turn the result into false even after a successful
            // Deserialize. xmlObjekt is still set in that case.
            if (string.IsNullOrWhiteSpace(xmlFehler))
            {
                return true;
            }
            err = "Die XML-Datei \"" + path + "\" ist nicht gültig! " + xmlFehler;
            return false;
        }

        /// <summary>
        /// Looks for an element whose literal qualified name is "xcpt:TransformedData", ignoring
        /// case. The prefix is part of the match. Returns true at the first hit without reading
        /// further. False with an empty err means not found; false with err set means parsing
        /// failed before a hit.
        /// </summary>
        public bool ResponseEnthaeltTransformedData(string datei, out string err)
        {
            err = string.Empty;
            try
            {
                using (var reader = XmlReader.Create(datei))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "xcpt:TransformedData", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                err = "Die Datei \"" + datei + "\" wird nicht erkannt! " + e.Message;
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same scan as above, for the two error-report element names.
        /// </summary>
        public bool ResponseIstEinFehlerbericht(string datei, out string err)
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
                            if (string.Equals(reader.Name, "xsrv:ExtraError", StringComparison.InvariantCultureIgnoreCase) ||
                                string.Equals(reader.Name, "xerr:XMLError", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                err = "Die Datei \"" + datei + "\" wird nicht erkannt! " + e.Message;
                return false;
            }

            return false;
        }

        /// <summary>
        /// Schreibt das übergebene XML-Objekt vom übergebenen Type in die übergebene Datei.
        /// </summary>
        /// <param name="path">Der Name der Datei in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="type">Der Type mit dem in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="xmlObjekt">Das XML-Objekt, welches in die Datei geschrieben werden soll.</param>
        /// <param name="err">Der Fehlertext.</param>
        /// <returns>True bei Erfolg, ansonsten False; in err ist die Fehlermeldung enthalten.</returns>
        public bool WriteFile(string path, Type type, object xmlObjekt, out string err)
            => WriteFile(path, type, xmlObjekt, out err, null, null, DakotaConstant.StandardEncoding);

        /// <summary>
        /// Schreibt das übergebene XML-Objekt vom übergebenen Type in die übergebene Datei.
        /// </summary>
        /// <param name="path">Der Name der Datei in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="type">Der Type mit dem in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="xmlObjekt">Das XML-Objekt, welches in die Datei geschrieben werden soll.</param>
        /// <param name="err">Der Fehlertext.</param>
        /// <param name="namespaces">Die XML-Namespaces der Datei.</param>
        /// <param name="encoding">Das XML-Encoding, das verwendet werden soll.</param>
        /// <returns>True bei Erfolg, ansonsten False; in err ist die Fehlermeldung enthalten.</returns>
        public bool WriteFile(string path, Type type, object xmlObjekt, out string err, XmlSerializerNamespaces? namespaces, Encoding? encoding)
            => WriteFile(path, type, xmlObjekt, out err, namespaces, null, encoding);

        /// <summary>
        /// Schreibt das übergebene XML-Objekt vom übergebenen Type in die übergebene Datei.
        /// </summary>
        /// <param name="path">Der Name der Datei in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="type">Der Type mit dem in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="xmlObjekt">Das XML-Objekt, welches in die Datei geschrieben werden soll.</param>
        /// <param name="err">Der Fehlertext.</param>
        /// <param name="namespaces">Die XML-Namespaces der Datei.</param>
        /// <returns>True bei Erfolg, ansonsten False; in err ist die Fehlermeldung enthalten.</returns>
        public bool WriteFile(string path, Type type, object xmlObjekt, out string err, XmlSerializerNamespaces? namespaces)
            => WriteFile(path, type, xmlObjekt, out err, namespaces, null, DakotaConstant.StandardEncoding);

        /// <summary>
        /// Schreibt das übergebene XML-Objekt vom übergebenen Type in die übergebene Datei.
        /// </summary>
        /// <param name="path">Der Name der Datei in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="type">Der Type mit dem in die das XML-Objekt geschrieben werden soll.</param>
        /// <param name="xmlObjekt">Das XML-Objekt, welches in die Datei geschrieben werden soll.</param>
        /// <param name="err">Der Fehlertext.</param>
        /// <param name="namespaces">Die XML-Namespaces der Datei.</param>
        /// <param name="overrides">Die XmlAttributeOverrides.</param>
        /// <param name="encoding">Das XML-Encoding, das verwendet werden soll.</param>
        /// <returns>True bei Erfolg, ansonsten False; in err ist die Fehlermeldung enthalten.</returns>
        public bool WriteFile(string path, Type type, object xmlObjekt, out string err, XmlSerializerNamespaces? namespaces, XmlAttributeOverrides? overrides, Encoding? encoding)
        {
            xmlFehler = string.Empty;
            err = string.Empty;
            XmlSerializer xmlSerializer;

            XmlTextWriter? textWriter = null;
            try
            {
#pragma warning disable ERP024
                // The constructor creates or overwrites the target at once, before the serializer
                // exists. A later failure therefore leaves it truncated or partly written. With a
                // null encoding, XmlTextWriter writes UTF-8 and omits the encoding attribute.
                textWriter = new XmlTextWriter(path, encoding);
#pragma warning restore ERP024

                try
                {
                    xmlSerializer = overrides != null
                        ? new XmlSerializer(type, overrides)
                        : new XmlSerializer(type);
                }
                catch (Exception e)
                {
                    err = "Die XML-Datei \"" + path + "\" kann nicht erzeugt werden! " + GetExceptionMessage(e);
                    return false;
                }

                using (textWriter.BaseStream)
                {
                    // Indented with one tab per nesting level.
                    textWriter.Formatting = Formatting.Indented;
                    textWriter.IndentChar = '\t';
                    textWriter.Indentation = 1;

                    try
                    {
                        if (namespaces != null)
                        {
                            // With namespaces, the caller's prefixes are written. Without them,
                            // the serializer adds its default xsi and xsd declarations.
                            xmlSerializer.Serialize(textWriter, xmlObjekt, namespaces);
                        }
                        else
                        {
                            xmlSerializer.Serialize(textWriter, xmlObjekt);
                        }

                        textWriter.Close();
                    }
                    catch (Exception e)
                    {
                        err = "Die XML-Datei \"" + path + "\" kann nicht erzeugt werden! " + GetExceptionMessage(e);
                        return false;
                    }
                }
            }
            finally
            {
                textWriter?.Close();
            }

            return true;
        }

        /// <summary>
        /// Joins the ToString of the exception and of each inner exception with spaces, so the text
        /// includes the stack traces.
        /// </summary>
        private string GetExceptionMessage(Exception ex)
        {
            StringBuilder sb = new();
            sb.Append(ex.ToString());
            var e = ex;
            while (e.InnerException != null)
            {
                sb.Append(' ');
                sb.Append(e.InnerException.ToString());
                e = e.InnerException;
            }

            return sb.ToString();
        }

        private void SerializerUnknownAttribute(object? sender, XmlAttributeEventArgs e)
        {
            // Jeder Fehler wird an die Meldung angehängt.
            xmlFehler += $" Das Attribut \"{e.Attr.Name}\" \"{e.Attr.InnerXml}\" in Zeile {e.LineNumber} Spalte {e.LinePosition} ist unbekannt.";
        }

        private void SerializerUnknownElement(object? sender, XmlElementEventArgs e)
        {
            // Jeder Fehler wird an die Meldung angehängt.
            xmlFehler += $" Das Element \"{e.Element.Name}\" \"{e.Element.InnerXml}\" in Zeile {e.LineNumber} Spalte {e.LinePosition} ist unbekannt.";
        }

        private void SerializerUnknownNode(object? sender, XmlNodeEventArgs e)
        {
            // Jeder Fehler wird an die Meldung angehängt.
            xmlFehler += $" Der Knoten \"{e.Name}\" in Zeile {e.LineNumber} Spalte {e.LinePosition} ist unbekannt.";
        }
    }
}
