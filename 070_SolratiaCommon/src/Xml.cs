/*
 * Converts objects to and from XML files and strings with XmlSerializer, and answers a few quick
 * questions about XML: a file's declared encoding, whether a file holds certain marker elements,
 * and whether a string starts as well-formed XML. Writing builds a serializer that also knows the
 * loaded subtypes of the given type, and keeps it in a static cache shared by all instances.
 * Reading builds a new serializer on each call. In the strict reads, three private handlers append
 * messages about unknown attributes, elements and nodes to one instance field. The read resets
 * that field first and checks it after deserializing, so a read that parsed can still throw.
 * Caught errors are rethrown as SolratiaException, with an error code and, where known, the file
 * name.
 */
namespace Solratia.Common;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Fehlercodes;

/// <summary>
/// </summary>
public class Xml
{
    /// <summary>
    /// Keyed by the assembly-qualified name of the root type, followed by those of the assignable
    /// types found, all joined with '|'. The field is static, so every Xml instance and thread
    /// shares these serializers. An XmlSerializer built with extra types is costly to create, and
    /// the cache means one is stored for each distinct type set.
    /// </summary>
    private static readonly ConcurrentDictionary<string, XmlSerializer> SerializerCache =
        new ConcurrentDictionary<string, XmlSerializer>();

    /// <summary>
    /// Used only by FileRead, for its existence and length checks; the other file methods open
    /// their files directly.
    /// </summary>
    private readonly IFileSystem fileSystem;
    /// <summary>
    /// Collects the unknown-content messages of the current strict read, one per line. FileWrite,
    /// FileRead and StringRead clear it at their start, and only the reads inspect it afterwards,
    /// so it reflects only the latest call on this instance.
    /// </summary>
    private string xmlFehler;

    /// <summary>
    /// </summary>
    /// <param name="fileSystem">IFileSystem Instanz</param>
    public Xml(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
    }

    /// <summary>
    ///     Schreibt xml Objekt in eine Datei
    /// </summary>
    /// <param name="file">Dateiname</param>
    /// <param name="type">Type des Objektes (typeof(TestClass)</param>
    /// <param name="xmlObjekt">Objekt, welches geschrieben wird</param>
    public void FileWrite(string file, Type type, object xmlObjekt)
    {
        // Uses the project's standard encoding and no explicit namespace set.
        this.FileWrite(file,
                       type,
                       xmlObjekt,
                       ConstantSolratiaCommon.StandardEncoding,
                       null);
    }

    /// <summary>
    ///     Schreibt xml Objekt in eine Datei
    /// </summary>
    /// <param name="file">Dateiname</param>
    /// <param name="type">Type des Objektes (typeof(TestClass)</param>
    /// <param name="xmlObjekt">Objekt, welches geschrieben wird</param>
    /// <param name="fileEncoding">Encoding</param>
    public void FileWrite(string file, Type type, object xmlObjekt, Encoding fileEncoding)
    {
        this.FileWrite(file,
                       type,
                       xmlObjekt,
                       fileEncoding,
                       null);
    }

    /// <summary>
    ///     Schreibt xml Objekt in eine Datei
    /// </summary>
    /// <param name="file">Dateiname</param>
    /// <param name="type">Type des Objektes (typeof(TestClass)</param>
    /// <param name="xmlObjekt">Objekt, welches geschrieben wird</param>
    /// <param name="fileEncoding">Encoding</param>
    /// <param name="namespaces"></param>
    public void FileWrite(string file, Type type, object xmlObjekt, Encoding fileEncoding,
                          XmlSerializerNamespaces namespaces)
    {
        this.xmlFehler = string.Empty;

        XmlSerializer serializer;

        // finde oder bastle eine liste mit DeclarationType(n).
        Type[] brutto = new Type[0];
        try
        {
            // Gathers every type from every loaded assembly that can be assigned to type, which
            // includes type itself, so the serializer can also write instances of derived classes.
            // Example: for a base class Animal with loaded subclasses Dog and Cat, brutto holds
            // Animal, Dog and Cat in assembly enumeration order. If an assembly's GetTypes throws,
            // the exception is caught and brutto stays empty.
            brutto = AppDomain.CurrentDomain
                              .GetAssemblies()
                              .SelectMany(lAssembly => lAssembly.GetTypes(),
                                          (lAssembly, lType) => new
                                          {
                                              lAssembly,
                                              lType
                                          })
                              .Where(a => type.IsAssignableFrom(a.lType))
                              .Select(a => a.lType)
                              .ToArray();
        }
        catch (Exception e)
        {
            // war es das, was zur exception geführt hat?
            if (e is ReflectionTypeLoadException exception)
            {
                StringBuilder message = new StringBuilder("");
                foreach (Exception exSub in exception.LoaderExceptions)
                {
                    if (message.Length > 0)
                    {
                        message.Append(Environment.NewLine);
                    }

                    string sMessage = exSub.Message;
                    Type t = exSub.GetType();
                    message.Append($"Message: {sMessage}, Type: {t}");
                }
            }
        }

        // When no type was found, for example after a failed scan or for a constructed generic or
        // array type that GetTypes does not list, the serializer is built from type alone and is
        // not cached.
        try
        {
            // gibt es ein DeclarationType?
            if (brutto.Length > 0)
            {
                // ja, mit Array!
                string cacheKey = type.AssemblyQualifiedName + "|"
                                  + string.Join("|", brutto.Select(x => x.AssemblyQualifiedName));
                // The key lists the found types, for example "Animal|Animal|Dog|Cat" in
                // assembly-qualified form. Loading another assembly with a further subtype
                // therefore changes the key and adds a new serializer, while an unchanged type set
                // reuses the cached one.
                serializer = SerializerCache.GetOrAdd(cacheKey, _ => new XmlSerializer(type, brutto));
            }
            else
            {
                // nur mit Declartion-Type.
                serializer = new XmlSerializer(type);
            }
        }
        catch (Exception e)
        {
            // A type that XmlSerializer cannot handle fails here and is reported as XmlWriteError
            // for the target file.
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XmlWriteError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }

        XmlTextWriter streamWriter = null;
        try
        {
            // XmlTextWriter creates or truncates the file at this point, before anything has been
            // serialized.
            streamWriter = new XmlTextWriter(file, fileEncoding);
        }
        catch (Exception e)
        {
            streamWriter?.Dispose();
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XmlWriteError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }

        // Disposing the base stream closes the file even when serialization throws; on success,
        // Close has already flushed and closed it.
        using (streamWriter.BaseStream)
        {
            // Output is indented with one tab per nesting level.
            streamWriter.Formatting = Formatting.Indented;
            streamWriter.IndentChar = '\t';
            streamWriter.Indentation = 1;

            try
            {
                // A supplied namespace set decides which xmlns declarations and prefixes are
                // written; without one, XmlSerializer adds its default xsi and xsd declarations.
                if (namespaces != null)
                {
                    serializer.Serialize(streamWriter, xmlObjekt, namespaces);
                }
                else
                {
                    serializer.Serialize(streamWriter, xmlObjekt);
                }

                // Close flushes the writer's buffered output. It has to run before the using block
                // disposes the base stream, or buffered content would not reach the file.
                streamWriter.Close();
            }
            catch (Exception e)
            {
                throw new SolratiaException(
                                        new SystemMessage(ErrorCodesSolratiaCommon.XmlWriteError,
                                                          file, SolratiaFunctions.GetExceptionMessage(e)));
            }
        }
    }

    /// <summary>
    ///     liest aus einer xml Datei mit type (typeof(Testclass)
    /// </summary>
    /// <param name="file">Dateiname</param>
    /// <param name="type">type das Objekt, welches ein Templatezugrunde liegt</param>
    /// <param name="encoding">Encoding, welches verwendet werden soll</param>
    /// <param name="ignoreUnknown">ignore Unknown Attribute, Elements und Nodes (XML Syntax passen muss)</param>
    /// <returns>xml Objekt (Cast erforderlich)</returns>
    public object FileRead(string file, Type type, Encoding encoding, bool ignoreUnknown)
    {
        this.xmlFehler = string.Empty;

        // Missing and zero-length files are rejected with their own error codes before any parsing
        // is attempted.
        if (!this.fileSystem.FileExists(file))
        {
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XmlReadNotExist,
                                                      file));
        }

        if (this.fileSystem.FileLength(file) == 0)
        {
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.XmlReadEmpty, file));
        }

        XmlSerializer serializer;
        try
        {
            // A new serializer is built on every call, and unlike the one in FileWrite it knows
            // only type, without its subtypes.
            serializer = new XmlSerializer(type);
            // With ignoreUnknown false, the handlers record each unknown attribute, element and
            // node, so the read can fail afterwards. With true, XmlSerializer skips such content
            // and the method returns whatever could be mapped.
            if (!ignoreUnknown)
            {
                serializer.UnknownAttribute += this.SerializerUnknownAttribute;
                serializer.UnknownElement += this.SerializerUnknownElement;
                serializer.UnknownNode += this.SerializerUnknownNode;
            }
        }
        catch (Exception e)
        {
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XmlReadError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }

        // Comments and whitespace-only nodes are skipped by the reader and so never reach the
        // serializer.
        XmlReaderSettings settings =
            new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

        object result;

        // StreamReader decodes with the given encoding unless the file starts with a byte order
        // mark, which then takes precedence. An I/O error while opening the file here is not
        // wrapped in SolratiaException.
        using (StreamReader streamReader = new StreamReader(file, encoding))
        {
            using (XmlReader reader = XmlReader.Create(streamReader, settings))
            {
                try
                {
                    // Malformed XML, or content that cannot be mapped onto type, ends here as
                    // XmlReadError.
                    result = serializer.Deserialize(reader);
                }
                catch (Exception e)
                {
                    throw new SolratiaException(
                                            new SystemMessage(ErrorCodesSolratiaCommon.XmlReadError,
                                                              file, SolratiaFunctions.GetExceptionMessage(e)));
                }
            }
        }

        return string.IsNullOrWhiteSpace(this.xmlFehler)
                   ? result
                   : throw new SolratiaException(
                                             new SystemMessage(
                                                               ErrorCodesSolratiaCommon.XmlReadInvalidError,
                                                               file,
                                                               this.xmlFehler));
    }

    /// <summary>
    ///     Handle UnknownAttribute-Events wähend des Parsens
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event parameters</param>
    private void SerializerUnknownAttribute(object sender, XmlAttributeEventArgs e)
    {
        // Reports the attribute's name, its value as inner XML, and the line and column the
        // serializer's reader gives for it.
        string fehlermeldung = string.Format(ConstantSolratiaCommon.FormatProvider,
                                             "Das Attribut \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.",
                                             e.Attr.Name, e.Attr.InnerXml, e.LineNumber, e.LinePosition);
        // The newline goes only between messages, so two unknown attributes leave two lines in
        // xmlFehler with no leading blank line.
        if (!string.IsNullOrWhiteSpace(this.xmlFehler))
        {
            this.xmlFehler += Environment.NewLine;
        }

        this.xmlFehler += fehlermeldung;
    }

    /// <summary>
    ///     Handle UnknownElement-Events wähend des Parsens
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event parameters</param>
    private void SerializerUnknownElement(object sender, XmlElementEventArgs e)
    {
        // Same pattern as the attribute handler, but it includes the element's whole inner XML, so
        // a large unknown element produces a long message.
        string fehlermeldung = string.Format(ConstantSolratiaCommon.FormatProvider,
                                             "Das Element \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.",
                                             e.Element.Name, e.Element.InnerXml, e.LineNumber, e.LinePosition);
        if (!string.IsNullOrWhiteSpace(this.xmlFehler))
        {
            this.xmlFehler += Environment.NewLine;
        }

        this.xmlFehler += fehlermeldung;
    }

    /// <summary>
    ///     Handle UnknownNode-Events wähend des Parsens
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Event parameters</param>
    private void SerializerUnknownNode(object sender, XmlNodeEventArgs e)
    {
        // Unknown nodes are reported only by name and position.
        string fehlermeldung = string.Format(ConstantSolratiaCommon.FormatProvider,
                                             "Der Knoten \"{0}\" in Zeile {1} Spalte {2} ist unbekannt.", e.Name,
                                             e.LineNumber, e.LinePosition);
        if (!string.IsNullOrWhiteSpace(this.xmlFehler))
        {
            this.xmlFehler += Environment.NewLine;
        }

        this.xmlFehler += fehlermeldung;
    }

    /// <summary>
    ///     Gets the encoding from a XML content given by a stream
    /// </summary>
    /// <param name="stream">The stream that contains the xml data</param>
    /// <param name="file">Content description </param>
    /// <returns>Returns the encoding specified in the xml file</returns>
    public Encoding GetXmlEncoding(Stream stream, string file)
    {
        XmlTextReader reader = null;
        try
        {
            // MoveToContent reads past the XML declaration to the first content node. By then the
            // reader has settled the encoding from the declaration, or from a byte order mark if
            // there is one.
            reader = new XmlTextReader(stream);
            reader.MoveToContent();
            return reader.Encoding;
        }
        catch (Exception e)
        {
            // Any read error, including malformed XML before the first content node, becomes
            // GetXmlEncodingError; file serves only as the label in the message.
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.GetXmlEncodingError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }
        finally
        {
            reader?.Close();
            reader?.Dispose();
        }
    }

    /// <summary>
    ///     Gets the encoding from a XML-file
    /// </summary>
    /// <param name="file">The path to the xml file</param>
    /// <returns>Returns the encoding specified in the xml file</returns>
    public Encoding GetXmlEncoding(string file)
    {
        FileStream stream = null;
        try
        {
            // The file is opened for reading only, so a read-only file can be examined.
            stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            return this.GetXmlEncoding(stream, file);
        }
        catch (Exception e)
        {
            // A SolratiaException from the stream overload is rethrown unchanged, so it is not
            // wrapped twice. Other errors, such as a missing file or denied access, are wrapped
            // here.
            if (e is SolratiaException)
            {
                throw;
            }

            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.GetXmlEncodingError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }
        finally
        {
            stream?.Close();
            stream?.Dispose();
        }
    }

    /// <summary>
    ///     Testet, ob die Datei einen Fehler enthält (verschiedene Varianten)
    /// </summary>
    /// <param name="file">xml-Datei</param>
    /// <returns>liegt ein Fehler vor</returns>
    public bool FileContainsExtraError(string file)
    {
        try
        {
            // Reads forward and stops at the first match, so well-formedness is checked only up to
            // that point; a parse error before it is thrown as XmlReadError.
            using (XmlReader reader = XmlReader.Create(file))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Compares the qualified name, prefix included, without regard to case. So
                        // xsrv:extraerror matches, but the same element under a different prefix
                        // does not.
                        if (string.Compare(reader.Name, "xsrv:ExtraError", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return true;
                        }
                        else if (string.Compare(reader.Name, "xerr:XMLError", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.XmlReadError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }

        return false;
    }

    /// <summary>
    ///     Testet, ob die Datei einen transformierten Inhalt enthält
    /// </summary>
    /// <param name="file">xml-Datei</param>
    /// <returns>liegt ein transformierter Inhalt vor</returns>
    public bool FileContainsTransformedData(string file)
    {
        try
        {
            using (XmlReader reader = XmlReader.Create(file))
            {
                while (reader.Read())
                {
                    // Same scan as FileContainsExtraError, for a single prefixed name. A file
                    // without it is read to the end, so a parse error anywhere in the file
                    // surfaces as XmlReadError.
                    if ((reader.NodeType == XmlNodeType.Element)
                        && (string.Compare(reader.Name, "xcpt:TransformedData", StringComparison.InvariantCultureIgnoreCase) == 0))
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.XmlReadError,
                                                      file, SolratiaFunctions.GetExceptionMessage(e)));
        }

        return false;
    }

    /// <summary>
    ///     prüft den XML Inhalt auf Korrektheit
    /// </summary>
    /// <param name="value">XML Inhalt</param>
    /// <returns>war der Inhalt gültiges XML oder nicht</returns>
    public static bool IsXml(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        try
        {
            using (StringReader sr = new StringReader(value))
            {
                using (XmlTextReader reader = new XmlTextReader(sr))
                {
                    // With namespace handling off, undeclared prefixes such as p:x do not make the
                    // text invalid.
                    reader.Namespaces = false;
                    // Read is evaluated before the bound, so up to six nodes are read, and only
                    // the start of value is checked; a text that breaks later still returns true.
                    // Example: "<a>" returns false, because the second Read reaches the end while
                    // a is still open and throws.
                    for (int i = 0;
                         reader.Read() && i < 5;
                         i++) { }
                }
            }

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    ///     liest aus einer xml Datei mit type (typeof(Testclass)
    /// </summary>
    /// <param name="value">xml Inhalt</param>
    /// <param name="type">type das Objekt, welches ein Templatezugrunde liegt</param>
    public object StringRead(string value, Type type)
    {
        this.xmlFehler = string.Empty;

        XmlSerializer serializer;
        try
        {
            // Unlike FileRead, unknown content is always reported here.
            serializer = new XmlSerializer(type);
            serializer.UnknownAttribute += this.SerializerUnknownAttribute;
            serializer.UnknownElement += this.SerializerUnknownElement;
            serializer.UnknownNode += this.SerializerUnknownNode;
        }
        catch (Exception e)
        {
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XmlReadError,
                                                      value, SolratiaFunctions.GetExceptionMessage(e)));
        }

        XmlReaderSettings settings =
            new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

        object result;

        // A null value makes StringReader throw ArgumentNullException, which is not wrapped.
        using (StringReader reader = new StringReader(value))
        {
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                try
                {
                    result = serializer.Deserialize(xmlReader);
                }
                catch (Exception e)
                {
                    // Parse and mapping errors become XmlDeserializeError, which carries only the
                    // exception message and not the input.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.XmlDeserializeError,
                                                              SolratiaFunctions.GetExceptionMessage(e)));
                }
            }
        }

        // Same rule as in FileRead: any recorded unknown content discards the result, here with
        // XmlIsInvalidError.
        return string.IsNullOrWhiteSpace(this.xmlFehler)
                   ? result
                   : throw new SolratiaException(
                                             new SystemMessage(
                                                               ErrorCodesSolratiaCommon.XmlIsInvalidError,
                                                               this.xmlFehler));
    }
}
