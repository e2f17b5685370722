/*
 * Loads XSD schemas and validates XML files or streams against all of them, collecting messages
 * instead of stopping at the first problem. AddSchema and IsValid both replace the shared Errors
 * and Warnings lists, and the single ValidationEventHandler fills them, so those lists reflect
 * only the most recent call. A schema is kept only when reading it produced no errors or warnings,
 * and IsValid uses whatever schemas were added before it is called. Missing or blank paths are
 * logged and thrown as ArgumentOutOfRangeException.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;


namespace SOLRATIA.ExtraGenerator.Functions
{
    /// <summary>
    /// Klasse, die XML-Files auf gültige XSD-Strukturen prüft.
    /// </summary>
    public class XsdValidator
    {
        /// <summary>
        /// Errors and Warnings stay null until the first AddSchema or IsValid call creates them.
        /// </summary>
        public XsdValidator(ILogger<XsdValidator> logger)
        {
            Schemas = new List<XmlSchema>();
            Logger = logger;
        }

        /// <summary>
        /// Liste der Validierungs-Fehler.
        /// </summary>
        public List<string> Errors { get; private set; }

        /// <summary>
        /// Enthält die fehlerfrei geladenen Schemas.
        /// </summary>
        public List<XmlSchema> Schemas { get; private set; }

        /// <summary>
        /// Liste der Validierungs-Warnungen.
        /// </summary>
        public List<string> Warnings { get; private set; }

        private ILogger<XsdValidator> Logger { get; }

        /// <summary>
        /// Fügt eine XSD-Datei zum Validieren hinzu.
        /// </summary>
        /// <param name="file">XSD-Datei</param>
        public bool AddSchema(string file)
        {
            if (string.IsNullOrWhiteSpace(file)) {
                Logger.LogError("Die Schemadatei wurde nicht angegeben!");
                throw new ArgumentOutOfRangeException("file", "Die Schemadatei wurde nicht angegeben!");
            }
            if (!File.Exists(file)) {
                Logger.LogError("Die Schemadatei {Schemadatei} existiert nicht!", file);
                throw new ArgumentOutOfRangeException("file", "Die Schemadatei " + file + " existiert nicht!");
            }

            // Fresh lists are created before reading, so the event handler records only this
            // schema's messages.
            Errors = new List<string>();
            Warnings = new List<string>();

            XmlSchema schema;
            using (var reader = XmlReader.Create(file)) {
                schema = XmlSchema.Read(reader, ValidationEventHandler);
            }

            // A warning alone is enough to reject the schema, unlike IsValid, which ignores
            // warnings.
            var ret = Errors.Count == 0 && Warnings.Count == 0;
            if (ret) {
                Schemas.Add(schema);
            }
            Logger.LogDebug("{Meldung}", $"Schemadatei {file} wurde geladen und ist {(ret ? string.Empty : "nicht ")}gültig.");
            return ret;
        }

        /// <summary>
        /// Prüft eine Datei auf gültige (im Objekt geladene) XSD-Struktur.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool IsValid(string file)
        {
            Logger.LogDebug("Überprüfe XML-Datei {Datei} auf Gültigkeit.", file);
            if (string.IsNullOrWhiteSpace(file)) {
                Logger.LogError("Die XML-Datei wurde nicht angegeben!");
                throw new ArgumentOutOfRangeException("file", "Die XML-Datei wurde nicht angegeben!");
            }
            if (!File.Exists(file)) {
                Logger.LogError("Die XML-Datei {file} existiert nicht!", file);
                throw new ArgumentOutOfRangeException("file", "Die XML-Datei " + file + " existiert nicht!");
            }
            using (var fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                return IsValid(fs);
            }
        }

        /// <summary>
        /// Prüft einen Stream auf gültige (im Objekt geladene) XSD-Struktur.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public bool IsValid(Stream stream)
        {
            Logger.LogDebug("Überprüfe XML-Stream auf Gültigkeit.");
            // Validation starts from the stream's beginning when it is seekable; a non-seekable
            // stream is read from its current position.
            stream.SeekToStart();

            Errors = new List<string>();
            Warnings = new List<string>();

            var settings = new XmlReaderSettings {
                ValidationType = ValidationType.Schema,
                IgnoreComments = true,
                IgnoreWhitespace = true
            };
            // Without this flag warnings are not reported, and the Warnings list would stay empty.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
            // The resolver lets the schema set load imported or included schemas by URI.
            settings.Schemas.XmlResolver = new XmlUrlResolver();

            foreach (var schema in Schemas) {
                Logger.LogDebug("Füge Schema {Schema} zur Validierung hinzu.", schema.SourceUri);
                settings.Schemas.Add(schema);
            }

            try {
                Logger.LogDebug("Starte Validierung des XML-Streams.");
                using (var reader = XmlReader.Create(stream, settings)) {
                    // Reading every node is what drives validation; each problem reaches the
                    // handler as an event.
                    while (reader.Read()) { }
                }
            } catch (Exception ex) {
                // Exceptions such as malformed XML are recorded as an error, so the method returns
                // false instead of throwing.
                Logger.LogError("Fehler beim Validieren des XML-Streams. {Exception}", ex);
                Errors.Add(ex.ToString());
            }
            Logger.LogDebug("{Meldung}", $"XML-Stream ist {(Errors.Count == 0 ? string.Empty : "nicht ")}gültig.");
            // Warnings never affect the result; only errors make the stream invalid.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Sorts each validation message into Errors or Warnings by severity; both lists must
        /// already exist when it runs.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs eventArgs)
        {
            switch (eventArgs.Severity) {
                case XmlSeverityType.Error:
                    Errors.Add(eventArgs.Message);
                    break;
                case XmlSeverityType.Warning:
                    Warnings.Add(eventArgs.Message);
                    break;
                default:
                    break;
            }

        }
    }
}
