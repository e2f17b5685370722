using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    ///<summary>
    /// Klasse zum Bearbeiten von XML-Dateien
    ///</summary>
    public static class Xml
    {
        /// <summary>
        /// Collects the unknown-content messages raised by the serializer events during
        /// XmlDateiLesen. It is static and shared, so every public method resets it to empty before
        /// it does any work.
        /// </summary>
        private static string _xmlFehler;

        ///<summary>
        /// Liefert alle geschachtelten Fehlermeldungen (also inklusive der berüchtigten "weitere Informationen finden Sie ...").
        ///</summary>
        ///<param name="ex">Exception</param>
        ///<returns>Alle geschachtelten Fehlermeldungen (Mehrfachvorkommen werden nicht rausgefiltert).</returns>
        private static string GetExceptionMessage(Exception ex)
        {
            // Walks the whole InnerException chain and joins the messages with single spaces. An
            // outer message "A" with an inner message "B" gives "A B"; repeated texts are kept.
            StringBuilder ret = new StringBuilder();
            ret.Append(ex.Message);
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                ret.Append(" ");
                ret.Append(ex.Message);
            }
            return ret.ToString();
        }

        ///<summary>
        /// Schreibt ein Objekt in eine XML-Datei.
        ///</summary>
        ///<param name="xmlDatei">XML-Datei</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<returns>true, wenn die Datei geschrieben werden konnte.</returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, Object xmlObjekt, out string err)
        {
            // Passes null for namespaces and overrides, which the full overload treats as "use the
            // defaults".
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, null, null);
        }

        ///<summary>
        /// Schreibt ein Objekt in eine XML-Datei.
        ///</summary>
        ///<param name="xmlDatei">XML-Datei</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="namespaces">Namensräume</param>
        ///<returns>true, wenn die Datei geschrieben werden konnte.</returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, Object xmlObjekt, out string err, XmlSerializerNamespaces namespaces)
        {
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, namespaces, null);
        }

        ///<summary>
        /// Schreibt ein Objekt in eine XML-Datei.
        ///</summary>
        ///<param name="xmlDatei">XML-Datei</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="overrides">XmlAttributeOverrides</param>
        ///<returns>true, wenn die Datei geschrieben werden konnte.</returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, Object xmlObjekt, out string err, XmlAttributeOverrides overrides)
        {
            return XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err, null, overrides);
        }

        ///<summary>
        /// Schreibt ein Objekt in eine XML-Datei.
        ///</summary>
        ///<param name="xmlDatei">XML-Datei</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="namespaces">Namensräume</param>
        ///<param name="overrides">XmlAttributeOverrides</param>
        ///<returns>true, wenn die Datei geschrieben werden konnte.</returns>
        public static bool XmlDateiSchreiben(string xmlDatei, Type type, Object xmlObjekt, out string err, XmlSerializerNamespaces namespaces, XmlAttributeOverrides overrides)
        {
            // Variablen uninitialisieren
            _xmlFehler = string.Empty;
            // err is empty whenever the method returns true.
            err = string.Empty;

            // Erstellt eine neue XmlSerializer-Instanz für den Typ des Objektes
            XmlSerializer xmlSerializer;
            try
            {
                // Without overrides the plain constructor is used, so the type's own XML
                // attributes alone decide the layout.
                if (overrides != null)
                {
                    xmlSerializer = new XmlSerializer(type, overrides);
                }
                else
                {
                    xmlSerializer = new XmlSerializer(type);
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht erzeugt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            // Erstellt eine neue XmlTextWriter-Instanz, die die XML-Daten in eine Datei schreibt
            XmlTextWriter myXmlTextWriter;
            try
            {
                // The file is created or overwritten with StringHelper.StandardEncoding, and that
                // encoding is also named in the XML declaration.
                myXmlTextWriter = new XmlTextWriter(xmlDatei, StringHelper.StandardEncoding);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht erzeugt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            // Disposing the base stream releases the file handle even when Serialize throws and
            // the method returns early from the catch block.
            using (myXmlTextWriter.BaseStream)
            {
                // Einstellungen des XmlTextWriter vornehmen zur Formatierung der zu schreibenden XML-Daten
                myXmlTextWriter.Formatting = Formatting.Indented;
                // Indents each nesting level with one tab character.
                myXmlTextWriter.IndentChar = '\t';
                myXmlTextWriter.Indentation = 1;

                // Serialisiert das Objekt in die XML-Datei
                try
                {
                    // When no namespaces are given, the serializer's default namespace
                    // declarations are written.
                    if (namespaces != null)
                    {
                        xmlSerializer.Serialize(myXmlTextWriter, xmlObjekt, namespaces);
                    }
                    else
                    {
                        xmlSerializer.Serialize(myXmlTextWriter, xmlObjekt);
                    }
                    // Closing the writer pushes its buffered output into the file before the using
                    // block disposes the stream. Without this call the end of the document may
                    // never be written.
                    myXmlTextWriter.Close();
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht erzeugt werden! {1}", xmlDatei, GetExceptionMessage(ex));
                    return false;
                }

            } // using()

            return true;
        }

        ///<summary>
        /// Liest alle Objekte des Types type aus einer XML-Datei.
        /// Damit die XML-Datei von einem XmlSerializer gelesen werden kann, muss die Struktur der XML-Datei der Klasse entsprechen.
        ///</summary>
        ///<param name="xmlDatei">XML-Datei</param>
        ///<param name="type">Type des zu lesenden Objekts.</param>
        ///<param name="xmlObjekt">Zu lesendes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<returns>true, wenn die Datei gelesen werden konnte.</returns>
        public static bool XmlDateiLesen(string xmlDatei, Type type, out Object xmlObjekt, out string err)
        {
            // Variablen uninitialisieren
            _xmlFehler = string.Empty;
            // xmlObjekt stays null on every early exit before deserialization.
            xmlObjekt = null;
            
            // prüfen, ob die Datei existiert
            if (!File.Exists(xmlDatei))
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" existiert nicht!", xmlDatei);
                return false;
            }

            // prüfen, ob die Datei leer ist
            long dateigroesse = Helper.Helper.GetFileLength(xmlDatei, out err);
            // GetFileLength reports failure through err, not through its return value. So any
            // non-empty err ends the method before the length is looked at.
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            // An empty file is rejected here, before the serializer is built, and gets its own
            // message.
            if (dateigroesse == 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" ist leer!", xmlDatei);
                return false;
            }

            // Erstellt eine neue XmlSerializer-Instanz für den Typ des Objektes
            XmlSerializer xmlSerializer;
            try
            {
                xmlSerializer = new XmlSerializer(type);
                // The unknown-content handlers are attached only when reading, so only
                // XmlDateiLesen can fill _xmlFehler.
                xmlSerializer.UnknownAttribute += new XmlAttributeEventHandler(SerializerUnknownAttribute);
                xmlSerializer.UnknownElement += new XmlElementEventHandler(SerializerUnknownElement);
                xmlSerializer.UnknownNode += new XmlNodeEventHandler(SerializerUnknownNode);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, GetExceptionMessage(ex));
                return false;
            }

            // Erstellt eine neue XmlTextReader-Instanz, die die XML-Datei lesen wird
            try
            {
                using (XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.FileStream(xmlDatei, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read)))
                {
                    // With no resolver, external DTDs and entities named in the file are not
                    // fetched while reading.
                    reader.XmlResolver = null;

                    // Deserialisieren
                    try
                    {
                        // CanDeserialize only checks that the root element matches what the
                        // serializer expects for type. A file with a different root element gets
                        // the "unerwarteten Aufbau" message and never reaches Deserialize.
                        if (xmlSerializer.CanDeserialize(reader))
                        {
                            xmlObjekt = xmlSerializer.Deserialize(reader);
                        }
                        else
                        {
                            // Returning inside the using block still disposes the reader and its
                            // file stream.
                            err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden, da sie einen unerwarteten Aufbau hat!", xmlDatei);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, GetExceptionMessage(ex));
                        return false;
                    }
                
                }
            }
            catch (Exception ex)
            {
                // Catches failures to open the file, such as a lock or missing rights. Unlike the
                // other branches, it reports only the outermost exception message.
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, ex.Message);
                return false;
            }

            // Deserialize does not fail on unknown attributes, elements or nodes; it raises the
            // events, and the handlers append to _xmlFehler. So xmlObjekt can already be set here,
            // but the file still counts as invalid and false is returned.
            if (string.IsNullOrEmpty(_xmlFehler))
            {
                return true;
            }
            else
            {
                err = string.Format(StringHelper.FormatProvider, "Die XML-Datei \"{0}\" ist nicht gültig! {1}", xmlDatei, _xmlFehler);
                return false;
            }
        }

        private static void SerializerUnknownAttribute(object sender, System.Xml.Serialization.XmlAttributeEventArgs e)
        {
            // The first message is added without a leading space and later ones are joined by one
            // space, e.g. "Das Attribut ... unbekannt. Das Element ... unbekannt."
            _xmlFehler += (string.IsNullOrEmpty(_xmlFehler) ? "" : " ") + string.Format(StringHelper.FormatProvider, "Das Attribut \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", e.Attr.Name, e.Attr.InnerXml, e.LineNumber, e.LinePosition);
        }

        private static void SerializerUnknownElement(object sender, System.Xml.Serialization.XmlElementEventArgs e)
        {
            _xmlFehler += (string.IsNullOrEmpty(_xmlFehler) ? "" : " ") + string.Format(StringHelper.FormatProvider, "Das Element \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", e.Element.Name, e.Element.InnerXml, e.LineNumber, e.LinePosition);
        }

        private static void SerializerUnknownNode(object sender, System.Xml.Serialization.XmlNodeEventArgs e)
        {
            _xmlFehler += (string.IsNullOrEmpty(_xmlFehler) ? "" : " ") + string.Format(StringHelper.FormatProvider, "Der Knoten \"{0}\" in Zeile {1} Spalte {2} ist unbekannt.", e.Name, e.LineNumber, e.LinePosition);
        }

        ///<summary>
        /// Schreibt ein Objekt in einen XML-String.
        ///</summary>
        ///<param name="xml">XML-String.</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<returns>true, wenn der String geschrieben werden konnte.</returns>
        public static bool XmlStringSchreiben(out string xml, Type type, Object xmlObjekt, out string err)
        {
            // Same defaults as the file overloads: null namespaces and null overrides.
            return XmlStringSchreiben(out xml, type, xmlObjekt, out err, null, null);
        }

        ///<summary>
        /// Schreibt ein Objekt in einen XML-String.
        ///</summary>
        ///<param name="xml">XML-String.</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="namespaces">Namensräume</param>
        ///<returns>true, wenn der String geschrieben werden konnte.</returns>
        public static bool XmlStringSchreiben(out string xml, Type type, Object xmlObjekt, out string err, XmlSerializerNamespaces namespaces)
        {
            return XmlStringSchreiben(out xml, type, xmlObjekt, out err, namespaces, null);
        }

        ///<summary>
        /// Schreibt ein Objekt in einen XML-String.
        ///</summary>
        ///<param name="xml">XML-String.</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="overrides">XmlAttributeOverrides</param>
        ///<returns>true, wenn der String geschrieben werden konnte.</returns>
        public static bool XmlStringSchreiben(out string xml, Type type, Object xmlObjekt, out string err, XmlAttributeOverrides overrides)
        {
            return XmlStringSchreiben(out xml, type, xmlObjekt, out err, null, overrides);
        }

        ///<summary>
        /// Schreibt ein Objekt in einen XML-String.
        ///</summary>
        ///<param name="xml">XML-String.</param>
        ///<param name="type">Type des zu speichernden Objekts.</param>
        ///<param name="xmlObjekt">Zu speicherndes Objekt.</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<param name="namespaces">Namensräume</param>
        ///<param name="overrides">XmlAttributeOverrides</param>
        ///<returns>true, wenn der String geschrieben werden konnte.</returns>
        public static bool XmlStringSchreiben(out string xml, Type type, Object xmlObjekt, out string err, XmlSerializerNamespaces namespaces, XmlAttributeOverrides overrides)
        {
            // Variablen uninitialisieren
            _xmlFehler = string.Empty;
            // xml stays empty on every failure path, because it is only assigned after
            // serialization succeeds.
            xml = string.Empty;
            err = string.Empty;

            // Erstellt eine neue XmlSerializer-Instanz für den Typ des Objektes
            XmlSerializer xmlSerializer;
            try
            {
                if (overrides != null)
                {
                    xmlSerializer = new XmlSerializer(type, overrides);
                }
                else
                {
                    xmlSerializer = new XmlSerializer(type);
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Der XML-String kann nicht erzeugt werden! {0}", GetExceptionMessage(ex));
                return false;
            }

            // Erstellt einen neuen XmlTextWriter im MemoryStream
            MemoryStream memoryStream = new MemoryStream();
            XmlTextWriter myXmlTextWriter;
            try
            {
                // The writer writes into memoryStream, which is then decoded at the end.
                myXmlTextWriter = new XmlTextWriter(memoryStream, StringHelper.StandardEncoding);
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Der XML-String kann nicht erzeugt werden! {0}", GetExceptionMessage(ex));
                return false;
            }

            using (myXmlTextWriter.BaseStream)
            {
                // Einstellungen des XmlTextWriter vornehmen zur Formatierung der zu schreibenden XML-Daten
                myXmlTextWriter.Formatting = Formatting.Indented;
                myXmlTextWriter.IndentChar = '\t';
                myXmlTextWriter.Indentation = 1;

                // Serialisiert das Objekt in XML-String
                try
                {
                    if (namespaces != null)
                    {
                        xmlSerializer.Serialize(myXmlTextWriter, xmlObjekt, namespaces);
                    }
                    else
                    {
                        xmlSerializer.Serialize(myXmlTextWriter, xmlObjekt);
                    }
                    // GetBuffer returns the whole internal buffer, including unused capacity. Only
                    // memoryStream.Length bytes are decoded, so with a capacity of 256 and 180
                    // bytes written, just 180 bytes become the string. This must run before the
                    // finally block closes the stream.
                    xml = System.Text.Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der XML-String kann nicht erzeugt werden! {0}", GetExceptionMessage(ex));
                    return false;
                }
                finally
                {
                    // Runs after xml has been read from the buffer, on success and on failure
                    // alike. The using block then disposes the same stream a second time.
                    myXmlTextWriter.Close();
                    memoryStream.Close();
                }

            } // using()

            return true;
        }

        ///<summary>
        /// prüft, ob die Datei ein Fehlerbericht ist.
        ///</summary>
        ///<param name="datei">Zu lesende Datei</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<returns>true, wenn die Datei ein Fehlerbericht ist.</returns>
        public static bool ResponseIstEinFehlerbericht(string datei, out string err)
        {
            // Variablen uninitialisieren
            err = string.Empty;

            try
            {
                using (XmlReader reader = XmlReader.Create(datei))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Compares the qualified name including the prefix, ignoring case. The
                            // same element written with a different prefix does not match. The
                            // first matching element ends the scan.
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
            catch (Exception ex)
            {
                // A missing file or malformed XML also returns false. Callers must check err to
                // tell "no error report" apart from "file could not be read".
                err = string.Format("Die Datei \"{0}\" wird nicht erkannt! {1}", datei, ex.Message);
                return false;
            }
            // Reached only after the whole document has been read without finding either error
            // element.
            return false;
        }

        ///<summary>
        /// prüft, ob ein TransformedData in der Datei enthalten ist.
        ///</summary>
        ///<param name="datei">Zu lesende Datei</param>
        ///<param name="err">Fehlerausgabe.</param>
        ///<returns>true, wenn ein TransformedData in der Datei enthalten ist.</returns>
        public static bool ResponseEnthaeltTransformedData(string datei, out string err)
        {
            // Variablen uninitialisieren
            err = string.Empty;

            try
            {
                using (XmlReader reader = XmlReader.Create(datei))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Like the error check, this matches the prefixed name
                            // "xcpt:TransformedData" ignoring case and stops at the first hit.
                            if (string.Compare(reader.Name, "xcpt:TransformedData", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // False together with a non-empty err means the file could not be read, not that
                // TransformedData is absent.
                err = string.Format("Die Datei \"{0}\" wird nicht erkannt! {1}", datei, ex.Message);
                return false;
            }
            return false;
        }
        
    }   // Klasse Xml
} // Namensraum
