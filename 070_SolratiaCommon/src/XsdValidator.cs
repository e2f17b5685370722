namespace Solratia.Common;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using Fehlercodes;

/// <summary>
/// Stellt die Xsd-Schemds bereit, um später die diversen xml-Dateien zu validieren.
/// </summary>
public class XsdValidator
{
    private readonly IFileSystem fileSystem;

    /// <summary>
    /// </summary>
    public List<XmlSchema> Schemas { get; private set; }

    /// <summary>
    /// </summary>
    public List<string> Errors { get; private set; }

    /// <summary>
    /// </summary>
    public List<string> Warnings { get; private set; }

    /// <summary>
    /// </summary>
    /// <param name="fileSystem">IFileSystem Instanz</param>
    public XsdValidator(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
        this.Schemas = new List<XmlSchema>();
    }

    /// <summary>
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public bool AddSchema(string file)
    {
        if (string.IsNullOrWhiteSpace(file))
        {
            throw new SolratiaException(
                                    new SystemMessage(ErrorCodesSolratiaCommon.XsdXsdFileEmpty));
        }

        if (!this.fileSystem.FileExists(file))
        {
            throw new SolratiaException(
                                    new SystemMessage(
                                                      ErrorCodesSolratiaCommon.XsdXsdFileNotExist,
                                                      file));
        }

        // Errors and warnings are reset for each schema, so they only describe the most recent
        // AddSchema or IsValid call.
        this.Errors = new List<string>();
        this.Warnings = new List<string>();

        XmlSchema schema;

        using (XmlReader reader = XmlReader.Create(file))
        {
            // Schema problems are reported through the handler. A schema with any error or warning
            // is not added, and false is returned.
            schema =
                XmlSchema.Read(reader, this.ValidationEventHandler);
        }

        bool noErrors = !this.Errors.Any() && !this.Warnings.Any();

        if (noErrors)
        {
            this.Schemas.Add(schema);
        }

        return noErrors;
    }


    /// <summary>
    ///     soll der Inhalt der Datei entsprechenden XSD-Regeln genügen?
    /// </summary>
    /// <param name="file">Die zu überprüfende Datei.</param>
    /// <returns>Ergebnis des Tests</returns>
    public bool IsValid(string file)
    {
        if (string.IsNullOrWhiteSpace(file))
        {
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.XsdXmlFileEmpty));
        }

        if (!this.fileSystem.FileExists(file))
        {
            throw new SolratiaException(
                                    new SystemMessage(
                                                      ErrorCodesSolratiaCommon.XsdXmlFileNotExist,
                                                      file));
        }

        // The file is opened with read sharing, so other readers can keep it open during
        // validation.
        using (FileStream stream = this.fileSystem.FileOpen(file, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            return this.IsValid(stream);
        }
    }

    /// <summary>
    ///     soll der Inhalt des Stream(s) entsprechenden XSD-Regeln genügen?
    /// </summary>
    /// <param name="stream">Der Stream mit dem Inhalt</param>
    /// <returns>Ergebnis des Tests</returns>
    private bool IsValid(Stream stream)
    {
        this.Errors = new List<string>();
        this.Warnings = new List<string>();

        XmlReaderSettings settings =
            new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema,
                IgnoreComments = true,
                IgnoreWhitespace = true
            };
        // Warnings are reported as well, and IsValid treats any warning as a failure just like an
        // error.
        settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
        settings.ValidationEventHandler += this.ValidationEventHandler;

        foreach (XmlSchema schema in this.Schemas)
        {
            // All accepted schemas are used together. A document whose namespace has no schema
            // produces a warning, so it fails.
            settings.Schemas.Add(schema);
        }

        try
        {
            // The reader is never disposed, so the stream stays owned by the caller.
            XmlReader reader = XmlReader.Create(stream, settings);

            // do {} while, da wir den result nicht brauchen
            do
            {
            } while (reader.Read());
        }
        catch (Exception e)
        {
            // Well-formedness errors throw instead of raising events. They are recorded as errors
            // so that the result becomes false.
            this.Errors.Add(e.Message);
        }

        return !this.Errors.Any() && !this.Warnings.Any();
    }

    /// <summary>
    /// Internal valdation event handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">The arguments</param>
    private void ValidationEventHandler(object sender, ValidationEventArgs e)
    {
        // Only Error and Warning exist as severities, so every event lands in one of the two
        // lists.
        switch (e.Severity)
        {
            case XmlSeverityType.Error:
                this.Errors.Add(e.Message);
                break;
            case XmlSeverityType.Warning:
                this.Warnings.Add(e.Message);
                break;
        }
    }
}
