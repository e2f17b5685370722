/*
 * Builds, sends and parses eXTra XML messages. CreateXml writes a Meldung, Statusanfrage, Quittung
 * or SyncMeldung into either a MemoryStream or a request file. SendExtraData hands that request
 * and any MTOM parts to the shared HttpTransfer, then reads the answer with Parse. Writing and
 * reading mirror each other: the Write* helpers produce the header, plugin and body elements that
 * ReadHeader, ReadPlugins, ReadPackage and ReadBodyData consume in the same order. GetXsdFile
 * serves both sides, because the schema path written into the root element is what DetectExtraType
 * later searches for in the first bytes of a response.
 */
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Datentypen.Exceptions;
using SOLRATIA.ExtraGenerator.Functions;
using SOLRATIA.ExtraGenerator.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using SOLRATIA.ExtraGenerator.Constant;
using System.Reflection;
using Microsoft.Extensions.Logging;


namespace SOLRATIA.ExtraGenerator.Generator
{
    public partial class ExtraGeneratorService
    {
        /// <summary>
        /// The logger, the transfer object and the correlation-ID provider come from the caller,
        /// while the EncodingMapper is created here for each service instance.
        /// </summary>
        public ExtraGeneratorService(ILogger<ExtraGeneratorService> logger, HttpTransfer httpTransfer, ICorrelationIdProvider correlationIdProvider)
        {
            Logger = logger;
            HttpTransfer = httpTransfer;
            CorrelationIdProvider = correlationIdProvider;
            EncodingMapper = new EncodingMapper();
        }

        /// <summary>
        /// Key under which SendExtraData puts the correlation ID into the logging scope, so that
        /// every log entry written during one send carries it.
        /// </summary>
        private readonly string CorrelationIdIdentifier = "ExtraGeneratorCorrelationId";

        /// <summary>
        /// SendExtraData stores each correlation ID here before it opens the logging scope, and
        /// reads it back from here. The Send overloads without an ID first set it to an empty
        /// string.
        /// </summary>
        private ICorrelationIdProvider CorrelationIdProvider { get; }

        private EncodingMapper EncodingMapper { get; }

        /// <summary>
        /// One HttpTransfer serves all sends of this instance. SendExtraData overwrites its
        /// ServerSettings on each call and afterwards reads the status code, byte counts and
        /// received MTOM files from it, so two sends running at once on the same instance share
        /// this state.
        /// </summary>
        private HttpTransfer HttpTransfer { get; }

        private ILogger<ExtraGeneratorService> Logger { get; }

        /// <summary>
        /// Schreibt die eXTra-Anfrage (Meldung, SyncMeldung, Statusanfrage oder Quittung) als XML.
        /// Mit UseStream landet sie in einem neuen RequestStream (auf Position 0), sonst in
        /// RequestFile, das zusammen mit ResponseFile im WorkingDirectory benannt wird. Das XML
        /// trägt den Zeichensatz von DataEncoding; MIME-Teile für MTOM kommen in data.MtomFiles.
        /// </summary>
        public void CreateXml(ExtraData data)
        {
            Logger.LogDebug("CreateXml: Start, ExtraType: {ExtraType}, UseStream: {UseStream}, UseMtom: {UseMtom}, ExtraProfil: {ExtraProfil}", data.ExtraType, data.UseStream, data.UseMtom, data.ExtraProfil);

            // stream is either the new RequestStream or a FileStream owned by this method; the
            // finally block below decides which of them gets disposed.
            Stream stream;
            if (data.UseStream)
            {
                data.RequestStream = new MemoryStream();
                stream = data.RequestStream;
            }
            else
            {
                // File mode needs RequestFile, and SendExtraData later needs ResponseFile, so both
                // names are fixed here from TrackingNummer, ExtraType and KomServerType before the
                // file is opened. FileMode.Create overwrites an existing request file of the same
                // name.
                this.SetRequestResponseFileName(data);
                stream = new FileStream(data.RequestFile, FileMode.Create, FileAccess.Write);
            }

            try
            {
                // The character set of the XML output comes from data.DataEncoding through
                // EncodingMapper; the remaining writer options come from
                // Constant.DefaultXmlWriterSettings.
                using (XmlWriter wr = XmlWriter.Create(stream, Constant.Constant.DefaultXmlWriterSettings(this.EncodingMapper.GetCharacterEncoding(data.DataEncoding))))
                {
                    wr.WriteStartDocument();
                    // With UseMtom this opens soapenv:Envelope, an empty Header, Body and then
                    // xreq:Transport; without it only xreq:Transport is opened. Both variants
                    // leave the opened elements for this method to close at its end.
                    this.WriteRootElementExtra(wr, ExtraNamespace.xreq, "Transport", data.ExtraType, data.ExtraVersion, data, ExtraNamespace.xcpt, ExtraNamespace.xplg, ExtraNamespace.xmsg);
                    {
                        wr.WriteStartElement("xreq", "TransportHeader", null);
                        // The transport header is written with writeApplication set, so Product
                        // and Manufacturer appear here but not in package headers. The report
                        // argument is null, so no ResponseDetails element is written for a
                        // request.
                        this.WriteHeader(wr, data, null, true, this.GetTestIndicator(data.IsTestData), data.Procedure, this.GetDataType(data));
                        wr.WriteEndElement();

                        wr.WriteStartElement("xreq", "TransportBody", null);
                        // Only ExtraMeldung carries packages, and each package gets its own
                        // header, PlugIns and Body. ExtraAnfrage and ExtraQuittung write a single
                        // Data element directly into TransportBody, and any other ExtraData type
                        // leaves TransportBody empty.
                        if (data is ExtraMeldung meldung)
                        {
                            foreach (ExtraData package in meldung.PackagesX())
                            {
                                Logger.LogDebug("CreateXml: Package, TrackingNummer: {TrackingNummer}", package.TrackingNummer);

                                wr.WriteStartElement("xreq", "Package", null);
                                {
                                    wr.WriteStartElement("xreq", "PackageHeader", null);
                                    this.WriteHeader(wr, package, null, false, this.GetTestIndicator(package.IsTestData), package.Procedure, this.GetDataType(package));
                                    wr.WriteEndElement();

                                    wr.WriteStartElement("xreq", "PackagePlugIns", null);
                                    this.WritePluginContacts(wr, package);
                                    this.WritePluginDataTransforms(wr, package);
                                    this.WritePluginDataSource(wr, package, true);
                                    // The BusinessProcess plugin depends on the profile of the
                                    // whole transport, not of the package, and carries the package
                                    // TrackingNummer as its Id.
                                    if (data.ExtraProfil == ExtraProfilType.G131)
                                    {
                                        this.WritePluginBusinessProcess(wr, package);
                                    }
                                    wr.WriteEndElement();

                                    wr.WriteStartElement("xreq", "PackageBody", null);
                                    // Both the package and the transport object are passed. With
                                    // MTOM, the copied payload of every package is registered in
                                    // the transport's MtomFiles, which SendExtraData later hands
                                    // to HttpTransfer together with the XML.
                                    this.WriteBodyNutzdata(wr, package, data, data.UseMtom);
                                    wr.WriteEndElement();
                                }
                                wr.WriteEndElement();
                            }
                        }
                        else if (data is ExtraAnfrage anfrage)
                        {
                            this.WriteAnfrageQuery(wr, anfrage);
                        }
                        else if (data is ExtraQuittung quittung)
                        {
                            this.WriteQuittung(wr, quittung);
                        }
                        wr.WriteEndElement();
                        // TransportBody
                    }
                    // This closes xreq:Transport. With MTOM, the Body and Envelope opened by
                    // WriteRootElementExtra are still open and WriteRootEndElements closes them
                    // next, so these end calls must stay in this order.
                    wr.WriteEndElement();
                    // Transport
                    this.WriteRootEndElements(data, wr);
                    wr.WriteEndDocument();
                }
            }
            finally
            {
                // Der RequestStream bleibt offen für das Senden, die Request-Datei wird geschlossen.
                if (!data.UseStream)
                    stream.Dispose();
            }

            // Writing leaves the MemoryStream at its end, and SeekToStart prepares it to be read
            // by HttpTransfer.SendBinaryRequest. It runs only after the XmlWriter has been
            // disposed, when all output has been flushed into the stream.
            if (data.UseStream)
                data.RequestStream.SeekToStart();

            Logger.LogDebug("CreateXml: Ende, RequestFile: {RequestFile}", data.RequestFile);
        }

        /// <summary>
        /// Maps message type, MTOM flag and profile to a relative schema path. For example, Meldung
        /// with the Standard profile gives "xsd/Senden-request-1.0.0.xsd" without MTOM and
        /// "xsd_mtom/Senden-request-envelope-1.0.0.xsd" with it. WriteRootElementExtra writes this
        /// path into the root element and DetectExtraType searches for it, so a change here alters
        /// both what is sent and what is recognised. A type without a case returns only the folder,
        /// such as "xsd/".
        /// </summary>
        public string GetXsdFile(ExtraType typ, bool useMtom, ExtraProfilType extraProfil)
        {
            Logger.LogDebug("GetXsdFile: typ: {typ}, useMtom: {useMtom}, extraProfil: {extraProfil}", typ, useMtom, extraProfil);
            string path = "xsd/";
            if (extraProfil == ExtraProfilType.Standard)
            {
                // The SyncMeldung pair always uses the MTOM folder and an envelope schema, even
                // when useMtom is false. For the other types, useMtom switches folder and file
                // name together.
                if (typ == ExtraType.SyncMeldung || typ == ExtraType.SyncMeldungResponse || useMtom)
                {
                    Logger.LogDebug("GetXsdFile: SyncMeldung oder SyncMeldungResponse oder useMtom");
                    path = "xsd_mtom/";
                }
                switch (typ)
                {
                    case ExtraType.Meldung:
                        Logger.LogDebug("GetXsdFile: Meldung");
                        path += (useMtom ? "Senden-request-envelope-1.0.0.xsd" : "Senden-request-1.0.0.xsd");
                        break;
                    case ExtraType.MeldungResponse:
                        Logger.LogDebug("GetXsdFile: MeldungResponse");
                        path += (useMtom ? "Senden-response-envelope-1.0.0.xsd" : "Senden-response-1.0.0.xsd");
                        break;
                    case ExtraType.Statusanfrage:
                        Logger.LogDebug("GetXsdFile: Statusanfrage");
                        path += (useMtom ? "Statusanfrage-request-envelope-1.0.0.xsd" : "Statusanfrage-request-1.0.0.xsd");
                        break;
                    case ExtraType.StatusanfrageResponse:
                        Logger.LogDebug("GetXsdFile: StatusanfrageResponse");
                        path += (useMtom ? "Statusanfrage-response-envelope-1.0.0.xsd" : "Statusanfrage-response-1.0.0.xsd");
                        break;
                    case ExtraType.Quittung:
                        Logger.LogDebug("GetXsdFile: Quittung");
                        path += (useMtom ? "Empfangsquittung-request-envelope-1.0.0.xsd" : "Empfangsquittung-request-1.0.0.xsd");
                        break;
                    case ExtraType.QuittungResponse:
                        Logger.LogDebug("GetXsdFile: QuittungResponse");
                        path += (useMtom ? "Empfangsquittung-response-envelope-1.0.0.xsd" : "Empfangsquittung-response-1.0.0.xsd");
                        break;
                    case ExtraType.SyncMeldung:
                        Logger.LogDebug("GetXsdFile: SyncMeldung");
                        path += "SynDialog-request-envelope-1.0.0.xsd";
                        break;
                    case ExtraType.SyncMeldungResponse:
                        Logger.LogDebug("GetXsdFile: SyncMeldungResponse");
                        path += "SynDialog-response-envelope-1.0.0.xsd";
                        break;
                    case ExtraType.Error:
                        Logger.LogDebug("GetXsdFile: Error");
                        path += (useMtom ? "extra-error-envelope-1.0.0.xsd" : "extra-error-1.0.0.xsd");
                        break;
                }
            }
            else if (extraProfil == ExtraProfilType.G131)
            {
                // The G131 profile keeps the "xsd/" folder for every type and ignores useMtom
                // except for the Error schema. SyncMeldung and SyncMeldungResponse have no case
                // here and get only the folder.
                switch (typ)
                {
                    case ExtraType.Meldung:
                        Logger.LogDebug("GetXsdFile: Meldung");
                        path += "S1G1-S2G3-Request/eXTra-request-1.xsd";
                        break;
                    case ExtraType.MeldungResponse:
                        Logger.LogDebug("GetXsdFile: MeldungResponse");
                        path += "S1G1-S2G3-Response/eXTra-response-1.xsd";
                        break;
                    case ExtraType.Statusanfrage:
                        Logger.LogDebug("GetXsdFile: Statusanfrage");
                        path += "S1G2-S2G1G4-Request/eXTra-request-1.xsd";
                        break;
                    case ExtraType.StatusanfrageResponse:
                        Logger.LogDebug("GetXsdFile: StatusanfrageResponse");
                        path += "S1G2-S2G1G4-Response/eXTra-response-1.xsd";
                        break;
                    case ExtraType.Quittung:
                        Logger.LogDebug("GetXsdFile: Quittung");
                        path += "S1G3-S2G2G5-Request/eXTra-request-1.xsd";
                        break;
                    case ExtraType.QuittungResponse:
                        Logger.LogDebug("GetXsdFile: QuittungResponse");
                        path += "S1G3-S2G2G5-Response/eXTra-response-1.xsd";
                        break;
                    case ExtraType.Error:
                        Logger.LogDebug("GetXsdFile: Error");
                        path += (useMtom ? "extra-error-envelope-1.0.0.xsd" : "extra-error-1.0.0.xsd");
                        break;
                }
            }
            Logger.LogDebug("GetXsdFile: xsd: \"{xsd}\"", path);
            return path;
        }

        /// <summary>
        /// File variant of Parse: the file is awaited briefly, opened for reading and closed again
        /// by Parse.
        /// </summary>
        public ExtraData ParseFile(string file, KomServerType komServerType, bool isTestData, Dictionary<string, MulipartFile> mtomFiles)
        {
            return Parse(false, komServerType, isTestData, file, null, mtomFiles);
        }

        /// <summary>
        /// The given stream is closed by Parse when parsing ends, whether it succeeds or fails, so
        /// the caller must not use it afterwards.
        /// </summary>
        public ExtraData ParseStream(Stream stream, KomServerType komServerType, bool isTestData, Dictionary<string, MulipartFile> mtomFiles)
        {
            return Parse(true, komServerType, isTestData, null, stream, mtomFiles);
        }

        /// <summary>
        /// Derives the test flag, procedure code and file sequence number from
        /// DataContainer.DateiName; ReadDataSource calls it right after reading the container name.
        /// A name of any length other than 8 or 11 leaves the three values of data unchanged.
        /// </summary>
        public void ProcessDateiname(ExtraData data)
        {
            Logger.LogDebug("ProcessDateiname: Start, DateiName: {DateiName}, IsTestData: {IsTestData}, VerfahrensKennung: {VerfahrensKennung}, DateifolgeNummer: {DateifolgeNummer}", data.DataContainer.DateiName, data.IsTestData, data.VerfahrensKennung, data.DateifolgeNummer);

            bool isTestData = data.IsTestData;
            string verfahrensKennung = data.VerfahrensKennung;
            int dateifolgeNummer = data.DateifolgeNummer;

            // Example for 11 characters: "TABCX000123" has the prefix "TABCX". Its first character
            // "T" marks test data, characters 1 to 3 give VerfahrensKennung "ABC", and "000123"
            // from index 5 is converted with ToIntDef(0) into DateifolgeNummer. The 8-character
            // form applies the same prefix rules but keeps the existing DateifolgeNummer.
            switch (data.DataContainer.DateiName.Length)
            {
                case 8:
                    Logger.LogDebug("ProcessDateiname: Verkürzte Variante mit TransferNummer(!)");
                    var kurzformPraefix = data.DataContainer.DateiName.Substring(0, 5);
                    // string.Compare is called with ignoreCase true, so "t" also marks test data.
                    // Any other first character sets IsTestData to false, overriding a value read
                    // earlier from the TestIndicator.
                    isTestData = string.Compare(kurzformPraefix.Substring(0, 1), "T", true) == 0;
                    verfahrensKennung = kurzformPraefix.Substring(1, 3); //3-stellige Verfahrenskennung
                    break;
                case 11:
                    Logger.LogDebug("ProcessDateiname: Standardformat");
                    var standardPraefix = data.DataContainer.DateiName.Substring(0, 5);
                    isTestData = string.Compare(standardPraefix.Substring(0, 1), "T", true) == 0;
                    verfahrensKennung = standardPraefix.Substring(1, 3); //3-stellige Verfahrenskennung
                    dateifolgeNummer = data.DataContainer.DateiName.Substring(5, 6).ToIntDef(0); //6-stellige Dateifolgenummer
                    break;
            }
            // The values are assigned even when no case matched; in that case they are the
            // unchanged copies taken at the start.
            data.IsTestData = isTestData;
            data.VerfahrensKennung = verfahrensKennung;
            data.DateifolgeNummer = dateifolgeNummer;

            Logger.LogDebug("ProcessDateiname: Ende, IsTestData: {IsTestData}, VerfahrensKennung: {VerfahrensKennung}, DateifolgeNummer: {DateifolgeNummer}", data.IsTestData, data.VerfahrensKennung, data.DateifolgeNummer);
        }

        /// <summary>
        /// Resets the provider with an empty string and passes whatever Get then returns. If that
        /// is null or whitespace, SendExtraData throws an ExtraGeneratorException before anything
        /// is written.
        /// </summary>
        public ExtraData SendAnfrage(ExtraAnfrage data, HttpServerSettings httpServerSettings)
        {
            Logger.LogDebug("SendAnfrage Variante 1");

            CorrelationIdProvider.Set(string.Empty);
            return SendExtraData(data, httpServerSettings, CorrelationIdProvider.Get());
        }

        /// <summary>
        /// Uses the caller's correlation ID as it is; SendExtraData stores it in the provider, so
        /// later Get calls see this value.
        /// </summary>
        public ExtraData SendAnfrage(ExtraAnfrage data, HttpServerSettings httpServerSettings, string correlationId)
        {
            Logger.LogDebug("SendAnfrage Variante 2: correlationIdIdentifier: correlationId: {correlationId}", correlationId);

            return SendExtraData(data, httpServerSettings, correlationId);
        }

        /// <summary>
        /// As with SendAnfrage, the provider is first set to an empty string, and the ID that Get
        /// then yields must not be blank.
        /// </summary>
        public ExtraData SendMeldung(ExtraMeldung data, HttpServerSettings httpServerSettings)
        {
            Logger.LogDebug("SendMeldung Variante 1");

            CorrelationIdProvider.Set(string.Empty);
            return SendExtraData(data, httpServerSettings, CorrelationIdProvider.Get());
        }

        public ExtraData SendMeldung(ExtraMeldung data, HttpServerSettings httpServerSettings, string correlationId)
        {
            Logger.LogDebug("SendMeldung Variante 2: correlationId: {correlationId}", correlationId);

            return SendExtraData(data, httpServerSettings, correlationId);
        }

        /// <summary>
        /// Same pattern as the other overloads without an ID: the provider is reset to an empty
        /// string and the ID from Get is checked by SendExtraData.
        /// </summary>
        public ExtraData SendQuittung(ExtraQuittung data, HttpServerSettings httpServerSettings)
        {
            Logger.LogDebug("SendQuittung Variante 1");

            CorrelationIdProvider.Set(string.Empty);
            return SendExtraData(data, httpServerSettings, CorrelationIdProvider.Get());
        }

        public ExtraData SendQuittung(ExtraQuittung data, HttpServerSettings httpServerSettings, string correlationId)
        {
            Logger.LogDebug("SendMeldung Variante 2: correlationId: {correlationId}", correlationId);

            return SendExtraData(data, httpServerSettings, correlationId);
        }

        /// <summary>
        /// Copies the payload file for MTOM into path under a name built from the source file name
        /// and TrackingNummer; "data.txt" with TrackingNummer "4711" becomes "data.txt_4711.bin".
        /// TrackingNummer also becomes the ContentId, matching the cid that WriteBodyNutzdata
        /// writes into the Include element.
        /// </summary>
        private MulipartInformation CopyNutzdatenDatei(ExtraData data, string path)
        {
            // MIME-Muliparts erfordern eindeutige Dateinamen in einem Verzeichnis,
            // sofern Streamen nicht unterstützt wird.
            // Damit die Dateien nicht überschrieben werden,
            // muss jede Datei einen eindeutigen Dateinamen bzw. Content-Id haben.
            Logger.LogDebug("CopyNutzdatenDatei: Start, data.NutzdatenDatei: {NutzdatenDatei}, path: {path}", data.NutzdatenDatei, path);

            var copyFile = Path.GetFileName(data.NutzdatenDatei) + "_" + data.TrackingNummer + ".bin";
            var destPath = Path.Combine(path, copyFile);

            // overwrite is true, so a copy left by an earlier run with the same TrackingNummer is
            // replaced instead of causing an IOException.
            File.Copy(data.NutzdatenDatei, destPath, true);

            return new MulipartInformation() { ContentId = data.TrackingNummer, FileInformation = new MulipartFile() { FilePath = destPath, FileStream = null } };
        }

        /// <summary>
        /// Stream counterpart of CopyNutzdatenDatei: the payload is copied into a new MemoryStream
        /// and FilePath stays empty, so the multipart entry is identified only by its ContentId.
        /// </summary>
        private MulipartInformation CopyNutzdatenStream(ExtraData data)
        {
            // MIME-Muliparts erfordern eindeutige Dateinamen, was bei einem Streams nicht unmittelbar gegeben ist.
            // Da der Name für die Multipart-Section komplett frei vergeben werden kann, wird dafür die Trackingnummer verwendet.
            Logger.LogDebug("CopyNutzdatenStream: Start, data.NutzdatenDatei: {NutzdatenDatei}, data.TrackingNummer: {TrackingNummer}", data.NutzdatenDatei, data.TrackingNummer);

            var fileInformation = new MulipartFile() { FilePath = string.Empty, FileStream = new MemoryStream() };

            // The source is returned to its start before and after the copy, because
            // WriteBodyNutzdata reads NutzdatenDateiStream again to build Base64Stream. The copy
            // is returned to its start as well, ready for WriteBodyNutzdata to copy it once more.
            data.NutzdatenDateiStream.SeekToStart();
            data.NutzdatenDateiStream.CopyTo(fileInformation.FileStream);
            data.NutzdatenDateiStream.SeekToStart();
            fileInformation.FileStream.SeekToStart();

            return new MulipartInformation() { ContentId = data.TrackingNummer, FileInformation = fileInformation };
        }

        /// <summary>
        /// Refines ExtraType from the DataType read by ReadHeader, which holds only the part after
        /// the last '/'. ReadHeader calls this at the end of every header, package headers
        /// included, so any header with a DataType must also carry a Report with a non-empty Code,
        /// or parsing stops with a ParserException.
        /// </summary>
        private void DetectAndSetDateiTyp(ExtraData data, Report report)
        {
            Logger.LogDebug("DetectAndSetDateiTyp: DataType: {DataType}, Procedure: {Procedure}, report.IsNull: {reportIsNull}", data.DataType, data.Procedure, report == null);

            // Without a DataType, the ExtraType set earlier by DetectExtraType is kept.
            if (data.DataType.IsEmpty())
            {
                Logger.LogDebug("DetectAndSetDateiTyp: DataType ist leer");
                return;
            }

            bool isResponse = report != null && !report.Code.IsEmpty();
            if (!isResponse)
            {
                Logger.LogError("DetectAndSetDateiTyp: Response enthält kein Report-Element oder Report-Code ist leer: Report-Code: \"{Code}\", DataType: {DataType}, Procedure: {Procedure}", report?.Code, data.DataType, data.Procedure);
                throw new ParserException("Response enthält kein Report-Element oder Report-Code ist leer: Report-Code: \"" + report?.Code + "\", DataType: " + data.DataType + ", Procedure: " + data.Procedure);
            }

            switch (data.DataType)
            {
                case "Sendung":
                    Logger.LogDebug("DetectAndSetDateiTyp: MeldungResponse oder Meldung, isResponse: {isResponse}", isResponse);
                    data.ExtraType = isResponse ? ExtraType.MeldungResponse : ExtraType.Meldung;
                    break;
                case "synchronerDialog":
                case "synchroneMeldung":
                    Logger.LogDebug("DetectAndSetDateiTyp: SyncMeldungResponse oder SyncMeldung, isResponse: {isResponse}", isResponse);
                    data.ExtraType = isResponse ? ExtraType.SyncMeldungResponse : ExtraType.SyncMeldung;
                    break;
                case "Abholung_BASE64":
                case "Abholung_MTOM":
                case "DataRequest":
                case "quit":
                case "eubp-pruefergebnis-pdf":
                case "eubp-meldekorrekturen":
                case "pdf":
                case "txt":
                case "binary":
                case "other":
                    Logger.LogDebug("DetectAndSetDateiTyp: StatusanfrageResponse oder Statusanfrage, isResponse: {isResponse}", isResponse);
                    data.ExtraType = isResponse ? ExtraType.StatusanfrageResponse : ExtraType.Statusanfrage;
                    break;
                case "Quittung":
                case "ConfirmationOfReceipt":
                    Logger.LogDebug("DetectAndSetDateiTyp: QuittungResponse oder Quittung, isResponse: {isResponse}", isResponse);
                    data.ExtraType = isResponse ? ExtraType.QuittungResponse : ExtraType.Quittung;
                    break;
                case "eubp-any":
                case "eubp-lohngehalt":
                case "eubp-fibu":
                    Logger.LogDebug("DetectAndSetDateiTyp: MeldungResponse oder Meldung, isResponse: {isResponse}", isResponse);
                    data.ExtraType = isResponse ? ExtraType.MeldungResponse : ExtraType.Meldung;
                    break;
                default:
                    Logger.LogError("DetectAndSetDateiTyp: Dateityp konnte nicht ermittelt werden: DataType: {DataType}, Procedure: {Procedure}", data.DataType, data.Procedure);
                    throw new ParserException("Dateityp konnte nicht ermittelt werden: DataType: " + data.DataType + ", Procedure: " + data.Procedure);
            }
        }

        /// <summary>
        /// Guesses the message type from the first 3000 bytes without parsing XML. It looks first
        /// for the schema path each ExtraType would get from GetXsdFile, then for known DataType
        /// and error markers, and last for G131 data types, returning ExtraType.None when nothing
        /// matches. Parse can still change the result through DetectAndSetDateiTyp or an ExtraError
        /// element.
        /// </summary>
        private ExtraType DetectExtraType(Stream stream)
        {
            Logger.LogDebug("DetectExtraType: Start");

            // The stream is returned to its start before and after the peek, so that the XmlReader
            // in Parse sees the whole message.
            stream.SeekToStart();
            string startContent = stream.ReadBytes(3000).FromBytes(null);
            stream.SeekToStart();

            // ResponseDetails occur in answers, so this flag picks the Response member of each
            // pair in the fallbacks below.
            bool responseFlag = startContent.Contains("ResponseDetails");
            // A SOAP envelope prefix or element marks an MTOM message; the flag is passed as
            // useMtom so that GetXsdFile returns the envelope schema names.
            bool mtomFlag = startContent.Contains("soapenv:") || startContent.Contains(":Envelope");
            // The G131 profile URI is the one WriteRootElementExtra writes for G131 requests;
            // anything else counts as the Standard profile.
            ExtraProfilType extraProfil = startContent.Contains("http://www.extra-standard.de/profile/G131/1.0") ? ExtraProfilType.G131 : ExtraProfilType.Standard;

            Logger.LogDebug("DetectExtraType: responseFlag: {responseFlag}, mtomFlag: {mtomFlag}, extraProfil: {extraProfil}", responseFlag, mtomFlag, extraProfil);

            // Every ExtraType except None is tried in the declaration order of the enum, and the
            // first whose schema path appears in the content wins. WriteRootElementExtra writes
            // "../" followed by the same path, so messages built by this class are found in this
            // loop.
            var xsdList = new List<ExtraType>(
                Enum.GetValues(typeof(ExtraType)).Cast<ExtraType>().Where(x => x != ExtraType.None));

            foreach (ExtraType typ in xsdList)
            {
                if (startContent.Contains(this.GetXsdFile(typ, mtomFlag, extraProfil)))
                {
                    Logger.LogDebug("DetectExtraType: typ: {typ}", typ);
                    return typ;
                }
            }

            Logger.LogDebug("DetectExtraType: ExtraType noch nicht erkannt");
            // Fallback by DataType. The text before each URI is "DataType>", so only element
            // content matches and attribute values do not. The Sendung check uses Contains, the
            // others use ContainsIC.
            if (startContent.Contains("DataType>http://www.extra-standard.de/datatype/Sendung"))
            {
                Logger.LogDebug("DetectExtraType: MeldungResponse oder Meldung, responseFlag: {responseFlag}", responseFlag);
                if (responseFlag)
                    return ExtraType.MeldungResponse;
                else
                    return ExtraType.Meldung;
            }
            else if (startContent.ContainsIC("DataType>http://www.extra-standard.de/datatype/Abholung"))
            {
                Logger.LogDebug("DetectExtraType: StatusanfrageResponse oder Statusanfrage, responseFlag: {responseFlag}", responseFlag);
                if (responseFlag)
                    return ExtraType.StatusanfrageResponse;
                else
                    return ExtraType.Statusanfrage;
            }
            else if (startContent.ContainsIC("DataType>http://www.extra-standard.de/datatype/Quittung"))
            {
                Logger.LogDebug("DetectExtraType: QuittungResponse oder Quittung, responseFlag: {responseFlag}", responseFlag);
                if (responseFlag)
                    return ExtraType.QuittungResponse;
                else
                    return ExtraType.Quittung;
            }
            else if (startContent.ContainsIC("DataType>http://www.gkv-datenaustausch.de/synchronerDialog"))
            {
                Logger.LogDebug("DetectExtraType: SyncMeldungResponse oder SyncMeldung, responseFlag: {responseFlag}", responseFlag);
                if (responseFlag)
                    return ExtraType.SyncMeldungResponse;
                else
                    return ExtraType.SyncMeldung;
            }
            else if (startContent.ContainsIC("Reason>http://www.extra-standard.de/reason") || startContent.ContainsIC(":ExtraError"))
            {
                Logger.LogDebug("DetectExtraType: Error");
                return ExtraType.Error;
            }

            // G131 data types live under ".../datatypes" (plural). DataRequest marks a
            // Statusanfrage, and the first test takes every other type under that URI as a Meldung
            // or MeldungResponse.
            if (extraProfil == ExtraProfilType.G131)
            {
                Logger.LogDebug("DetectExtraType: G131");
                if (startContent.Contains("DataType>http://www.extra-standard.de/datatypes") && !startContent.Contains("DataType>http://www.extra-standard.de/datatypes/DataRequest"))
                {
                    Logger.LogDebug("DetectExtraType: MeldungResponse oder Meldung, responseFlag: {responseFlag}", responseFlag);
                    if (responseFlag)
                        return ExtraType.MeldungResponse;
                    else
                        return ExtraType.Meldung;
                }
                else if (startContent.Contains("DataType>http://www.extra-standard.de/datatypes/DataRequest"))
                {
                    Logger.LogDebug("DetectExtraType: StatusanfrageResponse oder Statusanfrage, responseFlag: {responseFlag}", responseFlag);
                    if (responseFlag)
                        return ExtraType.StatusanfrageResponse;
                    else
                        return ExtraType.Statusanfrage;
                }
                else if (startContent.Contains("DataType>http://www.extra-standard.de/datatypes/ConfirmationOfReceipt"))
                {
                    Logger.LogDebug("DetectExtraType: QuittungResponse oder Quittung, responseFlag: {responseFlag}", responseFlag);
                    if (responseFlag)
                        return ExtraType.QuittungResponse;
                    else
                        return ExtraType.Quittung;
                }
            }

            Logger.LogWarning("DetectExtraType: ExtraType.None");
            return ExtraType.None;
        }

        /// <summary>
        /// Builds the DataContainer name from the first five characters of dateiName, the prefix
        /// that ProcessDateiname reads, followed by the formatted DateifolgeNummer. A name shorter
        /// than five characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string GenDataContainerName(string dateiName, int dateifolgeNummer)
        {
            return dateiName.Substring(0, 5) + DateifolgeNummer.Parse(dateifolgeNummer);
        }

        /// <summary>
        /// Returns the DataType URI for a request header, and a DataType set explicitly on data
        /// takes precedence. For example, a Statusanfrage without MTOM to a KomServerType other
        /// than GKV or KV264 gets ".../datatype/Abholung_BASE64". An empty result makes
        /// WriteHeaderRequestDetails leave out the DataType element.
        /// </summary>
        private string GetDataType(ExtraData data)
        {
            Logger.LogDebug("GetDataType: DataType: {DataType}, ExtraType: {ExtraType}, UseMtom: {UseMtom}, KomServerType: {KomServerType}", data.DataType, data.ExtraType, data.UseMtom, data.KomServerType);

            if (!data.DataType.IsEmpty())
                return data.DataType;

            if (data.ExtraType == ExtraType.Statusanfrage)
            {
                Logger.LogDebug("GetDataType: Statusanfrage");

                // GKV and KV264 servers get Abholung_MTOM even when the request itself is not sent
                // with MTOM.
                if (data.UseMtom || data.KomServerType == KomServerType.GKV || data.KomServerType == KomServerType.KV264)
                {
                    Logger.LogDebug("GetDataType: UseMtom oder KomServerType.GKV oder KomServerType.KV264");
                    return "http://www.extra-standard.de/datatype/" + "Abholung_MTOM";
                }
                else if (!data.UseMtom)
                {
                    Logger.LogDebug("GetDataType: !UseMtom");
                    return "http://www.extra-standard.de/datatype/Abholung_BASE64";
                }
            }
            else if (data.ExtraType == ExtraType.Quittung)
            {
                Logger.LogDebug("GetDataType: Quittung");
                return "http://www.extra-standard.de/datatype/Quittung";
            }
            Logger.LogDebug("GetDataType: string.Empty");
            return string.Empty;
        }

        /// <summary>
        /// Produces the last segment of the TestIndicator URI that WriteHeader builds. ReadHeader
        /// takes the last segment of a received URI and counts only PROCESS as test data, so these
        /// two strings must match TestIndicatorType names.
        /// </summary>
        private string GetTestIndicator(bool isTestData)
        {
            Logger.LogDebug("GetTestIndicator: isTestData: {isTestData}", isTestData);

            if (!isTestData)
                return "NONE";
            else
                return "PROCESS";
        }

        /// <summary>
        /// Shared parser behind ParseFile and ParseStream. It creates a fresh ExtraData, guesses
        /// ExtraType from the raw content, then walks the document node by node and dispatches on
        /// LocalName: transport header, body with packages or data, plugins, ExtraError and the
        /// version of Transport. Failures inside the reader loop are rethrown as ParserException,
        /// and the stream is closed at the end in every case.
        /// </summary>
        private ExtraData Parse(bool useStream, KomServerType komServerType, bool isTestData,
            string file, Stream responseStream, Dictionary<string, MulipartFile> mtomFiles)
        {
            Stream stream = null;

            // MtomFiles gets its own dictionary filled from the given one, so entries added to the
            // result do not change the caller's dictionary. A null argument gives an empty
            // dictionary, against which any cid reference fails in ReadBodyData.
            var data = new ExtraData()
            {
                IsTestData = isTestData,
                UseStream = useStream,
                ResponseStream = responseStream,
                KomServerType = komServerType,
                MtomFiles = mtomFiles != null ? new Dictionary<string, MulipartFile>(mtomFiles) : new Dictionary<string, MulipartFile>()
            };

            Logger.LogDebug("Parse: komServerType: {komServerType}, file: \"{file}\", UseStream: {UseStream}, mtomFiles.Count: {mtomFilesCount}", komServerType, file, data.UseStream, mtomFiles?.Count);

            try
            {
                XmlReaderSettings xrs = Constant.Constant.DefaultXmlReaderSettings;
                if (data.UseStream)
                {
                    Logger.LogDebug("Parse: UseStream");
                    stream = data.ResponseStream;
                }
                else
                {
                    Logger.LogDebug("Parse: !UseStream");
                    // WaitForFile returns after at most about 2.5 seconds even when the file is
                    // still missing. Opening it then throws FileNotFoundException, which the outer
                    // catch logs and rethrows.
                    this.WaitForFile(file);
                    stream = new FileStream(file, FileMode.Open, FileAccess.Read);
                }

                // The type from this peek is only a first guess: ReadHeader may replace it through
                // DetectAndSetDateiTyp, and an ExtraError element sets Error.
                data.ExtraType = this.DetectExtraType(stream);
                stream.SeekToStart();
                using (XmlReader rd = XmlReader.Create(stream, xrs))
                {
                    try
                    {
                        rd.MoveToContent();

                        // Each case has to move the reader forward, either by reading a whole
                        // element or by rd.Read(); a case that left the reader on its node would
                        // loop forever.
                        while (!rd.EOF)
                        {
                            switch (rd.LocalName)
                            {
                                case "TransportHeader":
                                    Logger.LogDebug("Parse: TransportHeader");
                                    ReadHeader(rd, data);
                                    break;
                                case "TransportBody":
                                    Logger.LogDebug("Parse: TransportBody");
                                    rd.ReadStartElement();
                                    // Packages are read while the current element is Package. Each
                                    // ReadPackage call consumes one complete Package, so the loop
                                    // ends at the first sibling with another name.
                                    while (rd.LocalName == "Package")
                                    {
                                        Logger.LogDebug("Parse: Package");
                                        ExtraData pkg = ReadPackage(rd, data, "Package");
                                        // Version, MTOM flag and type are known on the transport,
                                        // so each package takes them over after it is read. Any
                                        // type that ReadHeader derived for the package is replaced
                                        // by the transport's.
                                        pkg.ExtraVersion = data.ExtraVersion;
                                        pkg.UseMtom = data.UseMtom;
                                        pkg.ExtraType = data.ExtraType;
                                        if (data.Packages == null)
                                            data.Packages = new List<ExtraData>();
                                        data.Packages.Add(pkg);
                                    }
                                    // A body without packages, such as a Statusanfrage answer,
                                    // holds its payload directly in Data, which is decoded into
                                    // the transport object itself.
                                    if (rd.LocalName == "Data")
                                    {
                                        Logger.LogDebug("Parse: Data");
                                        ReadBodyData(rd, data, data.MtomFiles);
                                    }
                                    rd.ReadEndElement();
                                    break;
                                case "TransportPlugIns":
                                    Logger.LogDebug("Parse: TransportPlugIns");
                                    ReadPlugins(rd, data);
                                    break;
                                // An ExtraError element is read instead of header content. Reason
                                // keeps only the part after the last '/', RequestID goes to
                                // TrackingNummerRequest and ResponseID to TrackingNummer, the same
                                // fields ReadHeader fills for normal messages.
                                case "ExtraError":
                                    Logger.LogDebug("Parse: ExtraError");
                                    rd.ReadStartElement();
                                    data.Reason = rd.ReadElementContentAsStringX("Reason").GetLast('/');
                                    data.TrackingNummerRequest = rd.ReadElementContentAsStringX("RequestID");
                                    data.TrackingNummer = rd.ReadElementContentAsStringX("ResponseID");
                                    data.TimeStamp = rd.ReadElementContentAsStringX("TimeStamp").ToDateTimeOrThrow();

                                    // 1..n Report
                                    data.Report = ReadReport(rd);
                                    rd.ReadEndElement();
                                    // Set after reading, so an error document is reported as Error
                                    // whatever DetectExtraType guessed.
                                    data.ExtraType = ExtraType.Error;
                                    break;
                                case "Transport":
                                    Logger.LogDebug("Parse: Transport");
                                    string ver = rd.GetAttribute("version").ToStringOrEmpty();
                                    Logger.LogDebug("Parse: Transport, version: \"{ver}\"", ver);
                                    // Example: version="1.4" gives Extra14. A missing attribute
                                    // becomes "" through ToStringOrEmpty and leaves ExtraVersion
                                    // as it is. Any other value ends parsing with a
                                    // ParserException, which the catch below wraps once more.
                                    switch (ver)
                                    {
                                        case "1.0":
                                            data.ExtraVersion = ExtraVersion.Extra10;
                                            break;
                                        case "1.1":
                                            data.ExtraVersion = ExtraVersion.Extra11;
                                            break;
                                        case "1.2":
                                            data.ExtraVersion = ExtraVersion.Extra12;
                                            break;
                                        case "1.3":
                                            data.ExtraVersion = ExtraVersion.Extra13;
                                            break;
                                        case "1.4":
                                            data.ExtraVersion = ExtraVersion.Extra14;
                                            break;
                                        case "1.5":
                                            data.ExtraVersion = ExtraVersion.Extra15;
                                            break;
                                        case "":
                                            break;
                                        default:
                                            Logger.LogError("Parse: Nicht unterstützte eXTra-Version: \"{ver}\"!", ver);
                                            throw new ParserException("Nicht unterstützte eXTra-Version: \"" + ver + "\"");
                                    }
                                    // Only the start tag is consumed, so that the reader moves on
                                    // into the children of Transport.
                                    rd.Read();
                                    break;
                                case "Envelope":
                                case "Header":
                                case "Body":
                                default:
                                    // Envelope, Header, Body and unknown nodes are entered or
                                    // skipped one node at a time, which lets the loop reach
                                    // Transport inside a SOAP envelope.
                                    rd.Read();
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception from the reader loop, including the ParserExceptions
                        // thrown above, becomes a new ParserException whose message contains the
                        // original exception text.
                        Logger.LogError("Fehler beim Parsen! {Exception}", ex);
                        throw new ParserException(string.Format("Bei der XSD-Prüfung der gelesenen XML-Nachricht sind folgende Fehler aufgetreten: {0}", ex));
                    }
                }
                return data;
            }
            catch (Exception ex)
            {
                Logger.LogError("Fehler beim Parsen! {Exception}", ex);
                throw;
            }
            finally
            {
                // Runs on success and on failure. In stream mode it closes the stream that was
                // passed in, so the ResponseStream kept in the result refers to that closed
                // stream.
                if (stream != null)
                    stream.Close();
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Reads Data/Base64CharSequence into data.Base64Stream. With an xop Include reference, the
        /// content comes from the MIME part whose key equals the cid; otherwise the Base64 text
        /// inside the element is decoded. Missing Data or Base64CharSequence elements are only
        /// logged and leave Base64Stream unchanged.
        /// </summary>
        private void ReadBodyData(XmlReader rd, ExtraData data, Dictionary<string, MulipartFile> mtomFiles)
        {
            Logger.LogDebug("ReadBodyData: UseStream: {UseStream}, {TrackingNummer}", data.UseStream, data.TrackingNummer);

            if (rd.ReadStartElementX("Data"))
            {
                Logger.LogDebug("ReadBodyData: Data");
                if (rd.ReadStartElementX("Base64CharSequence"))
                {
                    Logger.LogDebug("ReadBodyData: Base64CharSequence");

                    // Ermittle die MTOM-ID aus dem XOP-Dokument
                    string cid = rd.GetAttributeX("Include", "href", true);

                    Logger.LogDebug("cid: {cid}", cid.IfEmpty("LEER"));

                    // Example: href "cid:4711" gives MtomContentID "4711", the key
                    // WriteBodyNutzdata uses when it registers a part. The length check requires
                    // at least one character after "cid:"; an href without one falls through to
                    // the inline Base64 path.
                    if (cid.StartsWithIC("cid:") && cid.Length >= 5)
                    {
                        Logger.LogDebug("ReadBodyData: cid: {cid}", cid.IfEmpty("LEER"));
                        data.MtomContentID = cid.Substring(4);

                        // Ermittle anhand der ID den Content des MimeElemnets
                        if (!mtomFiles.TryGetValue(data.MtomContentID, out MulipartFile mulipartFile))
                        {
                            Logger.LogError("Kein passendes Multipart-MIME-Element für ContentID: {ContentID} vorhanden: {MtomFilesKeys}", data.MtomContentID, string.Join(", ", mtomFiles.Keys));
                            throw new ParserException("Kein passendes Multipart-MIME-Element für ContentID: {0} vorhanden: {1}".FormatWith(data.MtomContentID, string.Join(", ", mtomFiles.Keys)));
                        }

                        // Kopiere ihn ins Ziel
                        if (data.UseStream)
                        {
                            // Stream mode reads the part from its FileStream, file mode from its
                            // FilePath. Both convert from the character encoding of DataEncoding
                            // into the UTF-8 constant.
                            Logger.LogDebug("ReadBodyData: ConvertX.ConvertToBase64Stream UseStream");
                            data.Base64Stream = ConvertX.ConvertToBase64Stream(mulipartFile.FileStream, this.EncodingMapper.GetCharacterEncoding(data.DataEncoding), Constant.Constant.Utf8Encoding);
                        }
                        else
                        {
                            Logger.LogDebug("ReadBodyData: ConvertX.ConvertToBase64Stream !UseStream");
                            data.Base64Stream = ConvertX.ConvertToBase64Stream(mulipartFile.FilePath, this.EncodingMapper.GetCharacterEncoding(data.DataEncoding), Constant.Constant.Utf8Encoding);
                        }
                    }
                    else
                    {
                        // Without a cid, the element text itself is Base64 and is decoded into a
                        // new MemoryStream.
                        Logger.LogDebug("ReadBodyData: Keine Content-ID gefunden, ReadContentAsBase64ToStream");
                        data.Base64Stream = new MemoryStream();

                        rd.ReadContentAsBase64ToStream(data.Base64Stream);
                        data.Base64Stream.Flush();
                    }

                    Logger.LogDebug("ReadBodyData: data.Base64Stream.Length: {Base64StreamLength}", data.Base64Stream?.Length);

                    // Base64CharSequence
                    rd.ReadEndElement();
                }
                else { Logger.LogDebug("ReadBodyData: Kein Base64CharSequence-Element gefunden"); }
                // Data
                rd.ReadEndElement();
            }
            else { Logger.LogDebug("ReadBodyData: Kein Data-Element gefunden"); }
            Logger.LogDebug("ReadBodyData: Ende");
        }

        /// <summary>
        /// Reads the DataContainer attributes of a DataSource plugin. created must be a valid date
        /// because ToDateTimeOrThrow is used. The container name then drives ProcessDateiname,
        /// which can overwrite IsTestData, VerfahrensKennung and DateifolgeNummer of data.
        /// </summary>
        private void ReadDataSource(XmlReader rd, ExtraData data)
        {
            Logger.LogDebug("ReadDataSource");

            rd.ReadStartElement();
            if (data.DataContainer == null)
                data.DataContainer = new DataContainer();
            data.DataContainer.Created = rd.GetAttributeX("DataContainer", "created", false).ToDateTimeOrThrow();
            data.DataContainer.DateiName = rd.GetAttributeX("DataContainer", "name", false);
            data.DataEncoding = rd.GetAttributeX("DataContainer", "encoding", true).ToEnumDef(CharacterEncoding.I5, CharacterEncoding.U8);
            this.ProcessDateiname(data);
            rd.ReadEndElement();
        }

        /// <summary>
        /// Reads one Compression or Encryption plugin if it is the element ReadStartElementX
        /// reports; otherwise nothing is read. A missing InputData or OutputData attribute becomes
        /// -1 and leaves the matching length untouched.
        /// </summary>
        private void ReadDataTransform(XmlReader rd, ExtraData data, string name)
        {
            Logger.LogDebug("ReadDataTransform: name: {name}", name);

            if (rd.ReadStartElementX(name))
            {
                // Only the last segment of the algorithm URI is kept. It is mapped to the enum
                // with (CompressionAlg)(-1) or (EnryptionAlg)(-1) given as the default for
                // ToEnumDef.
                string algName = rd.GetAttributeX("Algorithm", "id", true).GetLast('/');

                Logger.LogDebug("ReadDataTransform: algName: {algName}", algName);

                // InputData
                long inBytes = rd.GetAttributeX("InputData", "bytes", true).ToLongDef(-1);
                Logger.LogDebug("ReadDataTransform: inBytes: {inBytes}", inBytes);

                // OutputData
                long outBytes = rd.GetAttributeX("OutputData", "bytes", true).ToLongDef(-1);
                Logger.LogDebug("ReadDataTransform: outBytes: {outBytes}", outBytes);

                switch (name)
                {
                    case "Compression":
                        Logger.LogDebug("ReadDataTransform: Compression");

                        // Compression input is the plain size and its output the compressed size.
                        // Example: InputData 1000 and OutputData 400 give Length1Plain 1000 and
                        // Length2Compression 400.
                        if (data.DataTransforms == null)
                            data.DataTransforms = new DataTransforms();
                        data.DataTransforms.CompressionAlg = algName.ToEnumDef(((CompressionAlg)(-1)));

                        if (inBytes != -1)
                        {
                            data.DataTransforms.Length1Plain = inBytes;
                            Logger.LogDebug("ReadDataTransform: Length1Plain: {Length1Plain}", data.DataTransforms.Length1Plain);
                        }

                        if (outBytes != -1)
                        {
                            data.DataTransforms.Length2Compression = outBytes;
                            Logger.LogDebug("ReadDataTransform: Length2Compression: {Length2Compression}", data.DataTransforms.Length2Compression);
                        }
                        break;
                    case "Encryption":
                        Logger.LogDebug("ReadDataTransform: Encryption");

                        if (data.DataTransforms == null)
                            data.DataTransforms = new DataTransforms();

                        // Encryption input is the compressed size and its output the encrypted
                        // size. Continuing the example, InputData 400 and OutputData 416 set
                        // Length2Compression 400 and Length3Encrypted 416.
                        data.DataTransforms.EnryptionAlg = algName.ToEnumDef(((EnryptionAlg)(-1)));

                        if (inBytes != -1)
                        {
                            data.DataTransforms.Length2Compression = inBytes;
                            Logger.LogDebug("ReadDataTransform: Length2Compression: {Length2Compression}", data.DataTransforms.Length2Compression);
                        }

                        if (outBytes != -1)
                        {
                            data.DataTransforms.Length3Encrypted = outBytes;
                            Logger.LogDebug("ReadDataTransform: Length3Encrypted: {Length3Encrypted}", data.DataTransforms.Length3Encrypted);
                        }

                        // Es gibt nur Compression: dort entspricht inByte dem Nutzdatensatz
                        // Kommt danach noch Verschlüsselung? Dann entspricht inByte dem (comprimierten) Daten
                        if (data.DataTransforms.Length1Plain <= 0)
                        {
                            // When only Encryption is present and Length1Plain is still 0 or less,
                            // the plain size is taken from Length2Compression. For example,
                            // Encryption InputData 400 alone sets both Length1Plain and
                            // Length2Compression to 400.
                            data.DataTransforms.Length1Plain = data.DataTransforms.Length2Compression;
                            Logger.LogDebug("ReadDataTransform: Length1Plain: {Length1Plain}", data.DataTransforms.Length1Plain);
                        }
                        break;
                }
                // Compression/Encryption
                rd.ReadEndElement();
            }
            Logger.LogDebug("ReadDataTransform: Ende");
        }

        /// <summary>
        /// Reads one TransportHeader or PackageHeader in a fixed order: TestIndicator, optional
        /// Sender and Receiver, then optional RequestDetails and ResponseDetails. The optional
        /// parts are recognised by LocalName, so their order must match what WriteHeader produces.
        /// At the end, DetectAndSetDateiTyp checks DataType and Report and may change ExtraType.
        /// </summary>
        private void ReadHeader(XmlReader rd, ExtraData data)
        {
            Logger.LogDebug("ReadHeader");

            rd.ReadStartElement();

            string testInd = rd.ReadElementContentAsStringX("TestIndicator");
            Logger.LogDebug("ReadHeader: TestIndicator: {testInd}", testInd);
            // Only a TestIndicator whose last part parses as TestIndicatorType.PROCESS counts as test
            // data. Any other value, or a missing one, means production.
            data.IsTestData = testInd.GetLast('/').ToEnumDef(TestIndicatorType.NoneDefined) == TestIndicatorType.PROCESS;
            Logger.LogDebug("ReadHeader: IsTestData: {IsTestData}", data.IsTestData);

            // Sender and Receiver are read only when present; absent ones leave SenderId and
            // ReceiverId unchanged.
            if (rd.LocalName == "Sender")
            {
                Logger.LogDebug("ReadHeader: Sender");
                rd.ReadStartElement();
                data.SenderId = rd.ReadElementContentAsStringX("SenderID");
                rd.ReadEndElement();
                // Sender
            }
            if (rd.LocalName == "Receiver")
            {
                Logger.LogDebug("ReadHeader: Receiver");
                rd.ReadStartElement();
                data.ReceiverId = rd.ReadElementContentAsStringX("ReceiverID");
                rd.ReadEndElement();
                // Receiver
            }

            if (rd.LocalName == "RequestDetails")
            {
                Logger.LogDebug("ReadHeader: RequestDetails");
                rd.ReadStartElement();

                data.TrackingNummerRequest = rd.ReadElementContentAsStringX("RequestID");
                Logger.LogDebug("TrackingNummerRequest: {TrackingNummerRequest}", data.TrackingNummerRequest);
                data.TimeStampRequest = rd.ReadElementContentAsStringX("TimeStamp").ToDateTimeOrThrow();

                if (rd.LocalName == "Application")
                {
                    Logger.LogDebug("ReadHeader: Application");
                    rd.ReadStartElement();
                    data.Product = rd.ReadElementContentAsStringX("Product");
                    data.Manufacturer = rd.ReadElementContentAsStringX("Manufacturer");
                    rd.ReadEndElement();
                    // Application
                }

                // Procedure, DataType and Scenario are read in this order after the optional
                // Application element. DataType keeps only the part after the last '/', the form
                // DetectAndSetDateiTyp compares.
                data.Procedure = rd.ReadElementContentAsStringX("Procedure");
                data.DataType = rd.ReadElementContentAsStringX("DataType").GetLast('/');
                data.Scenario = rd.ReadElementContentAsStringX("Scenario");
                rd.ReadEndElement();
                // RequestDetails
            }

            // ResponseID is stored as TrackingNummer. The Report read here is what
            // DetectAndSetDateiTyp requires whenever DataType is set.
            if (rd.LocalName == "ResponseDetails")
            {
                Logger.LogDebug("ReadHeader: ResponseDetails");
                rd.ReadStartElement();
                data.TrackingNummer = rd.ReadElementContentAsStringX("ResponseID");
                Logger.LogDebug("TrackingNummerResponse: {TrackingNummerResponse}", data.TrackingNummer);
                data.TimeStamp = rd.ReadElementContentAsStringX("TimeStamp").ToDateTimeOrThrow();

                // 1..n Reports
                if (rd.LocalName == "Report")
                {
                    data.Report = ReadReport(rd);
                }
                rd.ReadEndElement();
                // ResponseDetails
            }
            // Closes the header element whose start tag the ReadStartElement at the top consumed.
            rd.ReadEndElement();
            // Header

            DetectAndSetDateiTyp(data, data.Report);

            Logger.LogDebug("ReadHeader: Ende");
        }

        /// <summary>
        /// Reads one package named pkgName, such as "Package" with the children "PackageHeader",
        /// "PackagePlugIns" and "PackageBody". The result starts with the type, MTOM and stream
        /// flags of the transport and is filled by ReadHeader, ReadPlugins and ReadBodyData.
        /// </summary>
        private ExtraData ReadPackage(XmlReader rd, ExtraData data, string pkgName)
        {
            var result = new ExtraData() { ExtraType = data.ExtraType, UseMtom = data.UseMtom, UseStream = data.UseStream };

            Logger.LogDebug("ReadPackage: pkgName: {PackageName}, ExtraType: {ExtraType}, UseMtom: {UseMtom}, UseStream: {UseStream}", pkgName, result.ExtraType, result.UseMtom, result.UseStream);

            rd.ReadStartElement();

            ReadHeader(rd, result);

            // The transport's test flag replaces the one from the package's own TestIndicator. A
            // DataSource plugin read afterwards can still change it through ProcessDateiname.
            result.IsTestData = data.IsTestData;

            // Die 6-stellige Verfahrenskennung wird im Header an Procedure-Element übermittelt
            result.VerfahrensKennung = result.Procedure;

            // PlugIns and Body are read only when ReadStartElementX reports them; their end tags
            // are consumed by ReadPlugins or by the ReadEndElement in the body branch.
            if (rd.ReadStartElementX(pkgName + "PlugIns"))
            {
                Logger.LogDebug("ReadPackage: ReadPlugins");
                ReadPlugins(rd, result);
            }
            if (rd.ReadStartElementX(pkgName + "Body"))
            {
                Logger.LogDebug("ReadPackage: ReadBody");
                // MIME parts are looked up in the transport's MtomFiles, because Parse collects
                // all parts of one response on the transport object.
                ReadBodyData(rd, result, data.MtomFiles);
                rd.ReadEndElement();
                // Body
            }
            rd.ReadEndElement();
            // Package

            Logger.LogDebug("ReadPackage: Ende");
            return result;
        }

        /// <summary>
        /// Reads the plugins of a PlugIns element whose start tag has already been consumed, and
        /// consumes its end tag at the end. Each plugin is optional and recognised by LocalName.
        /// </summary>
        private void ReadPlugins(XmlReader rd, ExtraData data)
        {
            Logger.LogDebug("ReadPlugins");

            if (rd.LocalName == "Contacts")
            {
                Logger.LogDebug("ReadPlugins: Contacts");
                rd.ReadStartElement();
                if (rd.ReadStartElementX("SenderContact"))
                {
                    if (data.Contacts == null)
                        data.Contacts = new Contacts();
                    data.Contacts.SenderContact = rd.ReadElementContentAsStringX("Endpoint");
                    rd.ReadEndElement();
                    // SenderContact
                }
                rd.ReadEndElement();
                // Contacts
            }

            // DataSource is checked before and after DataTransforms, so it is accepted in either
            // position; WritePluginDataSource writes it after DataTransforms.
            if (rd.LocalName == "DataSource")
            {
                Logger.LogDebug("ReadPlugins: DataSource");
                ReadDataSource(rd, data);
            }

            if (rd.LocalName == "DataTransforms")
            {
                Logger.LogDebug("ReadPlugins: DataTransforms");
                // Compression is read before Encryption, because the Encryption branch of
                // ReadDataTransform fills Length1Plain only when Compression has not set it.
                rd.ReadStartElement();
                this.ReadDataTransform(rd, data, "Compression");
                this.ReadDataTransform(rd, data, "Encryption");
                rd.ReadEndElement();
                // DataTransforms
            }

            if (rd.LocalName == "DataSource")
            {
                Logger.LogDebug("ReadPlugins: DataSource");
                ReadDataSource(rd, data);
            }

            if (rd.LocalName == "BusinessProcess")
            {
                Logger.LogDebug("ReadPlugins: BusinessProcess");
                rd.ReadStartElement();

                // Version comes from the BusinessProcess element via GetAttributeX. Id, Subject,
                // Name and Comment are read in this order, because object initializers run top to
                // bottom.
                data.BusinessProcess = new BusinessProcess()
                {
                    Version = rd.GetAttributeX("BusinessProcess", "Version", false),
                    Id = rd.ReadElementContentAsStringX("Id"),
                    Subject = rd.ReadElementContentAsStringX("Subject"),
                    Name = rd.ReadElementContentAsStringX("Name"),
                    Comment = rd.ReadElementContentAsStringX("Comment")
                };
                Logger.LogDebug("BusinessProcess-ID: {BusinessProcessID}", data.BusinessProcess.Id);
                rd.ReadEndElement();
                // BusinessProcess
            }
            rd.ReadEndElement();

            Logger.LogDebug("ReadPlugins: Ende");
        }

        /// <summary>
        /// Reads one Report and returns its kind together with the Code and Text of its Flag.
        /// </summary>
        private Report ReadReport(XmlReader rd)
        {
            Logger.LogDebug("ReadReport");

            rd.ReadStartElement();
            // GetAttribute is called after ReadStartElement, so it reads from the node after the
            // Report start tag rather than from Report itself; WriteReport puts the same weight
            // URI on Flag. The last segment, such as "OK", maps back to ReportKind with OK as the
            // default.
            var report = new Report("", "")
            {
                ReportKind = rd.GetAttribute("weight").GetLast('/').ToEnumDef(ReportKind.OK)
            };
            // A Report without Flag keeps empty Code and Text, which DetectAndSetDateiTyp treats
            // like a missing report when the header has a DataType.
            if (rd.ReadStartElementX("Flag"))
            {
                Logger.LogDebug("ReadReport: Flag");
                report.Code = rd.ReadElementContentAsStringX("Code");
                report.Text = rd.ReadElementContentAsStringX("Text");
                Logger.LogDebug("ReadReport: Code: {Code}, Text: {Text}", report.Code, report.Text);
                rd.ReadEndElement();
                // Flag
            }
            rd.ReadEndElement();
            // Report

            Logger.LogDebug("ReadReport: Ende");
            return report;
        }

        /// <summary>
        /// Runs one request and response cycle. It validates the correlation ID, writes the request
        /// with CreateXml, sends it in stream or file mode through HttpTransfer, fails on a
        /// non-success status, and parses the answer. The request must be created here because
        /// SendBinaryRequest uses the RequestStream, or the RequestFile and ResponseFile, that
        /// CreateXml sets.
        /// </summary>
        private ExtraData SendExtraData(ExtraData data, HttpServerSettings httpServerSettings, string correlationId)
        {
            Logger.LogDebug("SendExtraData Variante 2: correlationIdIdentifier: correlationId: {correlationId}", correlationId);

            // Null, empty and whitespace IDs are rejected before the provider, the logging scope
            // or any file is touched.
            if (string.IsNullOrWhiteSpace(correlationId))
            {
                Logger.LogError("SendExtraData: Der Wert der Korrelations-ID \"{arg}\" ist leer!", nameof(correlationId));
                throw new ExtraGeneratorException("Der Wert des Bezeichners der Korrelations-ID \"correlationId\" ist leer!r!");
            }

            // The validated ID is stored first, so the scope below and any later reader of the
            // provider see the same value.
            CorrelationIdProvider.Set(correlationId);

            Logger.LogDebug("SendExtraData: UseStream: {UseStream}", data.UseStream);

            // Every log entry until the end of the using block carries the correlation ID under
            // the key ExtraGeneratorCorrelationId.
            using (Logger.BeginScope(new Dictionary<string, object>
            {
                [CorrelationIdIdentifier] = CorrelationIdProvider.Get()
            }))
            {
                try
                {
                    // Füllt RequestStream (im MemoryStream) bzw. RequestFile
                    Logger.LogDebug("SendExtraData: CreateXml");
                    this.CreateXml(data);

                    // The settings are stored on the shared HttpTransfer before each send and
                    // remain there for the next send.
                    HttpTransfer.ServerSettings = httpServerSettings;

                    Stream responseStream = null;

                    if (data.UseStream)
                    {
                        Logger.LogDebug("SendExtraData: SendBinaryRequest UseStream");
                        // Stream mode returns the response as a stream. In file mode,
                        // SendBinaryRequest writes the response to ResponseFile, which ParseFile
                        // then waits for and opens.
                        responseStream = HttpTransfer.SendBinaryRequest(data.RequestStream, data.UseMtom, data.MtomFiles);
                    }
                    else
                    {
                        Logger.LogDebug("SendExtraData: SendBinaryRequest !UseStream");
                        HttpTransfer.SendBinaryRequest(data.RequestFile, data.ResponseFile, data.UseMtom, data.MtomFiles);
                    }
                    // After a failed send, the exception message includes file, URL, port, server
                    // type and the HTTP status, version and error text taken from HttpTransfer.
                    if (!HttpTransfer.IsSuccessStatusCode)
                    {
                        Logger.LogError("SendExtraData: Fehler beim Senden der Anfrage. RequestFile: {RequestFile}, Url: {Url}, Port: {Port}, HTTP-Status-Code: {HttpStatusCode}, HTTP-Version: {HttpVersion}, ResponseError: {ResponseError}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, HttpTransfer.GetHttpStatusCode(), HttpTransfer.GetHttpVersion(), HttpTransfer.GetHttpResponseError());
                        throw new ExtraGeneratorException(string.Format("Die Datei \"{0}\" kann nicht über \"{1}\" und Port {2} übertragen werden! Der Kommunikationsserver \"{3}\" liefert den HTTP-Status-Code \"{4}\". Zur Übertragung wurde die HTTP-Version \"{5}\" genutzt.\nInformation:\n{6}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, ConvertX.GetEnumDescription(data.KomServerType), HttpTransfer.GetHttpStatusCode(), HttpTransfer.GetHttpVersion(), HttpTransfer.GetHttpResponseError()));
                    }

                    // Collects byte counts, test flag and response stream for the answer before
                    // parsing; the branch below assigns the parsed object to result.
                    ExtraData result = new ExtraData()
                    {
                        SentBytes = HttpTransfer.GetSentBytes(),
                        ReceivedBytes = HttpTransfer.GetReceivedBytes(),
                        IsTestData = data.IsTestData,
                        ResponseStream = responseStream,
                        UseStream = data.UseStream
                    };
                    Logger.LogDebug("SendExtraData: Parse response");

                    if (data.UseStream)
                    {
                        // The response parser receives the MIME parts that HttpTransfer collected,
                        // so cid references in the answer resolve against them.
                        result = this.ParseStream(responseStream, data.KomServerType, data.IsTestData, HttpTransfer.MtomFiles);
                    }
                    else
                    {
                        result = this.ParseFile(data.ResponseFile, data.KomServerType, data.IsTestData, HttpTransfer.MtomFiles);
                    }
                    // Parse builds a new ExtraData, so the byte counts of this transfer are copied
                    // onto the parsed result here.
                    result.SentBytes = HttpTransfer.GetSentBytes();
                    result.ReceivedBytes = HttpTransfer.GetReceivedBytes();

                    Logger.LogDebug("SendExtraData: Ende");

                    return result;
                }
                catch (Exception ex)
                {
                    Logger.LogError("Fehler beim Senden der Anfrage! {Exception}", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Example: TrackingNummer "4711" and ExtraType Meldung give "4711_Send_Request_" plus the
        /// description of KomServerType plus ".xml", and the same with "_Response_", both in
        /// WorkingDirectory. Types without a postfix, such as answer types, produce a double
        /// underscore. The joined text is passed to string.Format as the format string, so it must
        /// not contain braces.
        /// </summary>
        private void SetRequestResponseFileName(ExtraData data)
        {
            Logger.LogDebug("SetRequestResponseFileName: ExtraType: {ExtraType}, TrackingNummer: {TrackingNummer}, KomServerType: {KomServerType}", data.ExtraType, data.TrackingNummer, data.KomServerType);

            string postfix = string.Empty;

            switch (data.ExtraType)
            {
                case ExtraType.Meldung:
                    postfix = "Send";
                    break;
                case ExtraType.Statusanfrage:
                    postfix = "Status";
                    break;
                case ExtraType.Quittung:
                    postfix = "Receipt";
                    break;
                case ExtraType.SyncMeldung:
                    postfix = "Sync";
                    break;
            }

            data.RequestFile = Path.Combine(
                data.WorkingDirectory,
                string.Format(Constant.Constant.FormatProvider, data.TrackingNummer + "_" + postfix + "_Request_" + ConvertX.GetEnumDescription(data.KomServerType) + ".xml"));

            data.ResponseFile = Path.Combine(
                data.WorkingDirectory,
                string.Format(Constant.Constant.FormatProvider, data.TrackingNummer + "_" + postfix + "_Response_" + ConvertX.GetEnumDescription(data.KomServerType) + ".xml"));

            Logger.LogDebug("SetRequestResponseFileName: RequestFile: {RequestFile}, ResponseFile: {ResponseFile}", data.RequestFile, data.ResponseFile);
        }

        /// <summary>
        /// Polls up to ten times with 250 ms pauses, so it waits at most about 2.5 seconds. It
        /// returns as soon as the file exists and throws nothing itself.
        /// </summary>
        private void WaitForFile(string file)
        {
            int i = 0;
            while (!File.Exists(file) && i < 10)
            {
                i++;
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Writes the body of a Statusanfrage: Data/ElementSequence/DataRequest with version 1.3, a
        /// Query and an optional Control block.
        /// </summary>
        private void WriteAnfrageQuery(XmlWriter wr, ExtraAnfrage data)
        {
            Logger.LogDebug("WriteAnfrageQuery: data: {data}", data);

            wr.WriteStartElement("xcpt", "Data", null);
            {
                wr.WriteStartElement("xcpt", "ElementSequence", null);
                {
                    wr.WriteStartElement("xmsg", "DataRequest", null);
                    {
                        wr.WriteAttributeString("version", "1.3");

                        wr.WriteStartElement("xmsg", "Query", null);
                        {
                            // With G131, the query asks for every response whose ResponseID is
                            // greater than 0, and the query arguments of data are not used.
                            if (data.ExtraProfil == ExtraProfilType.G131)
                            {
                                Logger.LogDebug("WriteAnfrageQuery: G131");

                                wr.WriteStartElement("xmsg", "Argument", null);
                                {
                                    wr.WriteAttributeString("property", "http://www.extra-standard.de/property/ResponseID");
                                    wr.WriteAttributeString("type", "xs:string");
                                    wr.WriteAttributeString("event", "http://www.extra-standard.de/event/RequestData");

                                    wr.WriteElementString("xmsg", "GT", null, "0");

                                    wr.WriteEndElement();
                                }
                            }
                            else
                            {
                                Logger.LogDebug("WriteAnfrageQuery: Standard");

                                // In the Standard profile, each QueryArgument can add a ReceiverID
                                // filter and a Procedure filter, both with EQ. A value of "*" or
                                // an empty value leaves its filter out, so an argument with both
                                // set to "*" adds no element.
                                foreach (QueryArgument queryArgument in data.QueryArgumentsX())
                                {
                                    Logger.LogDebug("WriteAnfrageQuery: Receiver: {Receiver}, Procedure: {Procedure}", queryArgument.Receiver, queryArgument.Procedure);

                                    if (queryArgument.Receiver != "*" && !queryArgument.Receiver.IsEmpty())
                                    {
                                        Logger.LogDebug("-> Receiver: {Receiver}", queryArgument.Receiver);

                                        wr.WriteStartElement("xmsg", "Argument", null);
                                        {
                                            wr.WriteAttributeString("property", "http://www.extra-standard.de/property/ReceiverID");
                                            wr.WriteElementString("xmsg", "EQ", null, queryArgument.Receiver);
                                            wr.WriteEndElement();
                                        }
                                    }

                                    if (queryArgument.Procedure != "*" && !queryArgument.Procedure.IsEmpty())
                                    {
                                        Logger.LogDebug("-> Procedure: {Procedure}", queryArgument.Procedure);

                                        wr.WriteStartElement("xmsg", "Argument", null);
                                        {
                                            wr.WriteAttributeString("property", "http://www.extra-standard.de/property/Procedure");
                                            wr.WriteElementString("xmsg", "EQ", null, queryArgument.Procedure);
                                            wr.WriteEndElement();
                                        }
                                    }
                                }
                            }
                            Logger.LogDebug("WriteAnfrageQuery: Query Ende");
                            wr.WriteEndElement();
                        }

                        // Control is opened and closed under the same condition, so it appears
                        // only when MaximumPackages is positive or MaximumSize is set, and the
                        // nesting stays balanced.
                        if (data.MaximumPackages > 0 || !data.MaximumSize.IsEmpty())
                        {
                            Logger.LogDebug("WriteAnfrageQuery: Control Start");
                            wr.WriteStartElement("xmsg", "Control", null);
                        }

                        if (data.MaximumPackages > 0)
                        {
                            Logger.LogDebug("WriteAnfrageQuery: MaximumPackages: {MaximumPackages}", data.MaximumPackages);

                            wr.WriteElementString("xmsg", "MaximumPackages", null, string.Format("{0}", data.MaximumPackages));
                        }

                        if (!data.MaximumSize.IsEmpty())
                        {
                            Logger.LogDebug("WriteAnfrageQuery: MaximumSize: {MaximumSize}", data.MaximumSize);
                            wr.WriteElementString("xmsg", "MaximumSize", null, data.MaximumSize ?? "");
                        }

                        if (data.MaximumPackages > 0 || !data.MaximumSize.IsEmpty())
                        {
                            Logger.LogDebug("WriteAnfrageQuery: Control Ende");
                            wr.WriteEndElement();
                        }

                        wr.WriteEndElement();
                    }

                    wr.WriteEndElement();
                }

                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteAnfrageQuery: Ende");
        }

        /// <summary>
        /// Writes the xcpt:Data of one package and prepares package.Base64Stream. With MTOM, the
        /// payload is copied into a multipart entry registered in data.MtomFiles under the package
        /// TrackingNummer and referenced by an Include element; otherwise it is written inline as
        /// Base64. In both modes, Base64Stream is then built from NutzdatenDateiStream or
        /// NutzdatenDatei, converted from the package's DataEncoding to UTF-8, flushed and returned
        /// to its start.
        /// </summary>
        private void WriteBodyNutzdata(XmlWriter wr, ExtraData package, ExtraData data, bool useMtom)
        {
            Logger.LogDebug("WriteBodyNutzdata: useMtom: {useMtom} data.IsNull: {dataIsNull}", useMtom, package == null);

            // A null package writes nothing, not even the Data element.
            if (package == null)
                return;

            wr.WriteStartElement("xcpt", "Data", null);
            if (useMtom)
            {
                Logger.LogDebug("WriteBodyNutzdata: MTOM Start, UseStream: {UseSTream}", package.UseStream);

                // Kopiert die Nutzdatendatei und gibt die 'ContentId' zurück
                MulipartInformation mulipartInformation;
                if (package.UseStream)
                {
                    mulipartInformation = CopyNutzdatenStream(package);
                }
                else
                {
                    mulipartInformation = CopyNutzdatenDatei(package, package.WorkingDirectory);
                }

                if (data.MtomFiles == null)
                {
                    Logger.LogDebug("WriteBodyNutzdata: MTOM, MtomFiles == null");
                    data.MtomFiles = new Dictionary<string, MulipartFile>();
                }

                // The entry stored in MtomFiles is a separate MulipartFile. It takes the file path
                // of the copy and, in stream mode, a further MemoryStream copy of the payload.
                var mulipartFile = new MulipartFile() { FilePath = mulipartInformation.FileInformation.FilePath, FileStream = null };

                if (package.UseStream)
                {
                    mulipartFile.FileStream = new MemoryStream();
                    mulipartInformation.FileInformation.FileStream.CopyTo(mulipartFile.FileStream);
                }

                // Dictionary.Add throws ArgumentException on a duplicate key, so the
                // TrackingNummer of each package must be unique within one transport.
                data.MtomFiles.Add(mulipartInformation.ContentId, mulipartFile);
                package.MtomContentID = mulipartInformation.ContentId;

                // <Base64CharSequence>
                wr.WriteStartElement("xcpt", "Base64CharSequence", null);
                {
                    // The Include element is written in the ExtraNamespace.inc namespace. Its
                    // href, "cid:" plus TrackingNummer, is what ReadBodyData splits after the
                    // fourth character.
                    wr.WriteStartElementX(
                        ExtraNamespace.inc,
                        "Include");

                    // href="cid:" + "$1" --> wird bei Fehlern im späteren Verlauf beim Bilden des Headers mittels ':' getrennt
                    wr.WriteAttributeString("href", "cid:" + package.TrackingNummer);

                    wr.WriteEndElement();
                }
                wr.WriteEndElement();
                // </Base64CharSequence>

                Logger.LogDebug("WriteBodyNutzdata: MTOM Ende, ContentID: {ContentID}, cid: {cid}", package.MtomContentID, package.TrackingNummer.IfEmpty("LEER"));
            }
            else
            {
                Logger.LogDebug("WriteBodyNutzdata: Base64CharSequence Start, UseStream: {UseSTream}", package.UseStream);

                // <Base64CharSequence>
                wr.WriteStartElement("xcpt", "Base64CharSequence", null);
                {
                    // Without MTOM, the payload is written directly as Base64 text, from the
                    // stream or from the file named in NutzdatenDatei.
                    if (package.UseStream)
                    {
                        wr.WriteBase64ByStream(package.NutzdatenDateiStream);
                    }
                    else
                    {
                        wr.WriteBase64ByFile(package.NutzdatenDatei);
                    }
                }
                wr.WriteEndElement();
                // </Base64CharSequence>

                Logger.LogDebug("WriteBodyNutzdata: Base64CharSequence Ende");
            }

            // Der Code muss verwendet werden. Würde der Code bei UseStream und Verschlüsselung außerhalb des !useMtom stehen...
            // ...der Check dann sofort true (=> MIME-Type: Test.swf). Ähnlich bei !UseStream in Verbindung mit Verschlüsslung
            if (package.UseStream)
            {
                package.Base64Stream = ConvertX.ConvertToBase64Stream(package.NutzdatenDateiStream, this.EncodingMapper.GetCharacterEncoding(package.DataEncoding), Constant.Constant.Utf8Encoding);
            }
            else
            {
                package.Base64Stream = ConvertX.ConvertToBase64Stream(package.NutzdatenDatei, this.EncodingMapper.GetCharacterEncoding(package.DataEncoding), Constant.Constant.Utf8Encoding);
            }
            package.Base64Stream.Flush();
            package.Base64Stream.SeekToStart();

            // Data
            wr.WriteEndElement();

            Logger.LogDebug("WriteBodyNutzdata: Ende");
        }

        /// <summary>
        /// Writes one transform plugin with its order, an Algorithm id built from the lower-case
        /// name and the enum value, and optional sizes. For example, order 1 with "Compression"
        /// gives an id starting ".../transforms/compression/". An inBytes or outBytes of -1 leaves
        /// out InputData or OutputData.
        /// </summary>
        private void WriteDataTransform(XmlWriter wr, int order, string name, Enum alg, long inBytes = -1, long outBytes = -1)
        {
            Logger.LogDebug("WriteDataTransform: Start, order: {order}, name: {name}, alg: {alg}, inBytes: {inBytes}, outBytes: {outBytes}", order, name, alg, inBytes, outBytes);

            wr.WriteStartElement("xplg", name, null);
            {
                wr.WriteAttributeString("order", order.ToString());

                wr.WriteStartElement("xplg", "Algorithm", null);
                {
                    wr.WriteAttributeString("id", "http://www.extra-standard.de/transforms/{0}/{1}".FormatWith(name.ToLower(), alg));

                    wr.WriteEndElement();
                }
                if (inBytes != -1)
                {
                    Logger.LogDebug("WriteDataTransform: inBytes: {inBytes}", inBytes);

                    wr.WriteStartElement("xplg", "InputData", null);
                    {
                        wr.WriteAttributeString("bytes", inBytes.ToString());

                        wr.WriteEndElement();
                    }
                }

                if (outBytes != -1)
                {
                    Logger.LogDebug("WriteDataTransform: outBytes: {outBytes}", outBytes);

                    wr.WriteStartElement("xplg", "OutputData", null);
                    {
                        wr.WriteAttributeString("bytes", outBytes.ToString());

                        wr.WriteEndElement();
                    }
                }
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteDataTransform: Ende");
        }

        /// <summary>
        /// Writes the common header parts. Missing Product and Manufacturer values are filled with
        /// defaults and written back into data. A missing TimeStamp becomes the current time for
        /// RequestDetails only, while ResponseDetails, written only when report is not null, gets
        /// data.TimeStamp as it is. The TestIndicator is written only for the Standard profile and
        /// only when testIndicator is not empty.
        /// </summary>
        private void WriteHeader(XmlWriter wr, ExtraData data, Report report, bool writeApplication, string testIndicator = "", string procedure = "", string datatype = "")
        {
            Logger.LogDebug("WriteHeader: Start, ExtraProfil: {ExtraProfil}, writeApplication: {writeApplication}, testIndicator: {testIndicator}, procedure: {procedure}, datatype: {datatype}", data.ExtraProfil, writeApplication, testIndicator, procedure, datatype);

            DateTime ts = data.TimeStamp.IfEmpty(DateTime.Now);
            // The default product name is "SOLRATIA.ExtraGenerator" followed by the version of the
            // executing assembly.
            string defaultProduct = $"SOLRATIA.ExtraGenerator {Functions.Functions.GetAssemblyVersion(Assembly.GetExecutingAssembly())}";

            data.Product = data.Product.IfEmpty(defaultProduct);
            data.Manufacturer = data.Manufacturer.IfEmpty(Constant.Constant.Manufacturer);

            if (!testIndicator.IsEmpty() && data.ExtraProfil == ExtraProfilType.Standard)
            {
                Logger.LogDebug("WriteHeader: TestIndicator: {testIndicator}", testIndicator);
                wr.WriteElementString("xcpt", "TestIndicator", null, "http://www.extra-standard.de/test/" + testIndicator);
            }

            WriteHeaderSenderReceiver(wr, data);
            WriteHeaderRequestDetails(wr, data, ts, procedure, datatype, writeApplication);
            WriteHeaderResponseDetails(wr, data, data.TimeStamp, report);

            Logger.LogDebug("WriteHeader: Ende");
        }

        /// <summary>
        /// Writes RequestID from TrackingNummer and TimeStamp in Constant.DateTimeFormat.
        /// Application is written only when writeApplication is set, and Procedure and DataType
        /// only when they are not empty.
        /// </summary>
        private void WriteHeaderRequestDetails(XmlWriter wr, ExtraData data, DateTime timeStamp, string procedure, string datatype, bool writeApplication)
        {
            Logger.LogDebug("WriteHeaderRequestDetails: Start, writeApplication: {writeApplication}, procedure: {procedure}, datatype: {datatype}", writeApplication, procedure, datatype);

            wr.WriteStartElement("xcpt", "RequestDetails", null);
            {
                wr.WriteElementString("xcpt", "RequestID", null, data.TrackingNummer);
                wr.WriteElementString("xcpt", "TimeStamp", null, timeStamp.ToString(Constant.Constant.DateTimeFormat));

                if (writeApplication)
                {
                    wr.WriteStartElement("xcpt", "Application", null);
                    {
                        wr.WriteElementString("xcpt", "Product", null, data.Product);
                        wr.WriteElementString("xcpt", "Manufacturer", null, data.Manufacturer);
                        wr.WriteEndElement();
                    }
                }
                if (!procedure.IsEmpty())
                {
                    wr.WriteElementString("xcpt", "Procedure", null, procedure);
                }

                if (!datatype.IsEmpty())
                {
                    wr.WriteElementString("xcpt", "DataType", null, datatype);
                }
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteHeaderRequestDetails: Ende");
        }

        /// <summary>
        /// The answer side of the header: ResponseID also comes from TrackingNummer, followed by
        /// one Report.
        /// </summary>
        private void WriteHeaderResponseDetails(XmlWriter wr, ExtraData data, DateTime timeStamp, Report report)
        {
            Logger.LogDebug("WriteHeaderResponseDetails: Start, report: {report}", report);

            if (report == null)
            {
                Logger.LogDebug("WriteHeaderResponseDetails: report ist null");
                return;
            }
            wr.WriteStartElement("xcpt", "ResponseDetails", null);
            {
                wr.WriteElementString("xcpt", "ResponseID", null, data.TrackingNummer);
                wr.WriteElementString("xcpt", "TimeStamp", null, timeStamp.ToString(Constant.Constant.DateTimeFormat));
                this.WriteReport(wr, report);
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteHeaderResponseDetails: Ende");
        }

        /// <summary>
        /// Sender and Receiver are written unconditionally, even when the ID is empty or null.
        /// </summary>
        private void WriteHeaderSenderReceiver(XmlWriter wr, ExtraData data)
        {
            Logger.LogDebug("WriteHeaderSenderReceiver: Start");

            wr.WriteStartElement("xcpt", "Sender", null);
            {
                wr.WriteElementString("xcpt", "SenderID", null, data.SenderId);
                wr.WriteEndElement();
            }

            wr.WriteStartElement("xcpt", "Receiver", null);
            {
                wr.WriteElementString("xcpt", "ReceiverID", null, data.ReceiverId);
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteHeaderSenderReceiver: Ende");
        }

        /// <summary>
        /// Writes the G131 BusinessProcess plugin; CreateXml calls it for each package when the
        /// transport uses that profile.
        /// </summary>
        private void WritePluginBusinessProcess(XmlWriter wr, ExtraData data)
        {
            Logger.LogDebug("WritePluginBusinessProcess: Start");

            wr.WriteStartElement("xplg", "BusinessProcess", null);
            {
                wr.WriteElementString("xplg", "Id", null, data.TrackingNummer);
                wr.WriteEndElement();
            }

            Logger.LogDebug("WritePluginBusinessProcess: Ende");
        }

        /// <summary>
        /// The sender endpoint is typed SMTP and falls back to a fixed placeholder address when
        /// Contacts.SenderContact is empty; Contacts itself must be set on the package.
        /// </summary>
        private void WritePluginContacts(XmlWriter wr, ExtraData data)
        {
            Logger.LogDebug("WritePluginContacts: Start");

            wr.WriteStartElement("xplg", "Contacts", null);
            {
                wr.WriteStartElement("xplg", "SenderContact", null);
                wr.WriteStartElement("xplg", "Endpoint", null);
                wr.WriteAttributeString("type", "SMTP");
                wr.WriteString(data.Contacts.SenderContact.IfEmpty("test@example.org"));
                wr.WriteEndElement();
                wr.WriteEndElement();
            }
            wr.WriteEndElement();

            Logger.LogDebug("WritePluginContacts: Ende");
        }

        /// <summary>
        /// Writes the DataContainer of the package as a FILE container. The name comes from
        /// GenDataContainerName, so DateiName needs at least five characters. created and encoding
        /// are added only with metaDataFlag, which CreateXml passes as true.
        /// </summary>
        private void WritePluginDataSource(XmlWriter wr, ExtraData data, bool metaDataFlag)
        {
            Logger.LogDebug("WritePluginDataSource: Start, metaDataFlag: {metaDataFlag}", metaDataFlag);

            wr.WriteStartElement("xplg", "DataSource", null);
            {
                wr.WriteStartElement("xplg", "DataContainer", null);
                wr.WriteAttributeString("type", "http://www.extra-standard.de/container/FILE");
                wr.WriteAttributeString("name", this.GenDataContainerName(data.DataContainer.DateiName, data.DateifolgeNummer));
                if (metaDataFlag)
                {
                    wr.WriteAttributeString("created", data.DataContainer.Created.ToString(Constant.Constant.DateTimeFormat));
                    wr.WriteAttributeString("encoding", data.DataEncoding.ToString());
                }
                wr.WriteEndElement();
            }
            wr.WriteEndElement();

            Logger.LogDebug("WritePluginDataSource: Ende");
        }

        /// <summary>
        /// Compression is written with only InputData, from Length1Plain, and Encryption with only
        /// OutputData, from Length3Encrypted. A value of -1 drops that element, and
        /// Length2Compression is not written.
        /// </summary>
        private void WritePluginDataTransforms(XmlWriter wr, ExtraData data)
        {
            Logger.LogDebug("WritePluginDataTransforms: Start");

            wr.WriteStartElement("xplg", "DataTransforms", null);
            {
                this.WriteDataTransform(wr, 1, "Compression", data.DataTransforms.CompressionAlg, data.DataTransforms.Length1Plain);

                this.WriteDataTransform(wr, 2, "Encryption", data.DataTransforms.EnryptionAlg, -1, data.DataTransforms.Length3Encrypted);
            }
            wr.WriteEndElement();

            Logger.LogDebug("WritePluginDataTransforms: Ende");
        }

        /// <summary>
        /// Writes the body of a Quittung: one ConfirmationOfReceipt with version 1.3, whose
        /// PropertySet lists one Value per response ID from ReceiptArgumentsX, in that order.
        /// </summary>
        private void WriteQuittung(XmlWriter wr, ExtraQuittung data)
        {
            Logger.LogDebug("WriteQuittung: Start");

            wr.WriteStartElement("xcpt", "Data", null);
            {
                wr.WriteStartElement("xcpt", "ElementSequence", null);
                {
                    wr.WriteStartElement("xmsg", "ConfirmationOfReceipt", null);
                    {
                        wr.WriteAttributeString("version", "1.3");

                        wr.WriteStartElement("xmsg", "PropertySet", null);
                        {
                            wr.WriteAttributeString("name", "http://www.extra-standard.de/property/ResponseID");

                            foreach (string responseId in data.ReceiptArgumentsX())
                            {
                                Logger.LogDebug("WriteQuittung: responseId: {responseId}", responseId);
                                wr.WriteElementString("xmsg", "Value", null, responseId);
                            }
                            wr.WriteEndElement();
                        }
                        wr.WriteEndElement();
                    }
                    wr.WriteEndElement();
                }
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteQuittung: Ende");
        }

        /// <summary>
        /// Writes the Report with its Flag. The same weight URI, such as ".../weight/OK" for
        /// ReportKind.OK, goes into highestWeight on Report and into weight on Flag, where
        /// ReadReport reads it back.
        /// </summary>
        private void WriteReport(XmlWriter wr, Report report)
        {
            Logger.LogDebug("WriteReport: Start, report: {report}", report);

            if (wr == null || report == null)
            {
                Logger.LogDebug("WriteReport: wr ist null oder report ist null");
                return;
            }
            string weight = "http://www.extra-standard.de/weight/" + report.ReportKind.ToString();

            wr.WriteStartElement("xcpt", "Report", null);
            {
                wr.WriteAttributeString("highestWeight", weight);
                wr.WriteStartElement("xcpt", "Flag", null);
                {
                    wr.WriteAttributeString("weight", weight);
                    wr.WriteElementString("xcpt", "Code", null, report.Code.ToPlainXml());
                    wr.WriteElementString("xcpt", "Text", null, report.Text.ToPlainXml());
                    wr.WriteEndElement();
                }
                wr.WriteEndElement();
            }

            Logger.LogDebug("WriteReport: Ende");
        }

        /// <summary>
        /// Opens the root elements and leaves them open for CreateXml to close. The schema
        /// reference is "../" plus the GetXsdFile path, such as "../xsd/Senden-request-1.0.0.xsd",
        /// which is the text DetectExtraType searches for.
        /// </summary>
        private void WriteRootElementExtra(XmlWriter wr, ExtraNamespace prefix, string name, ExtraType typ, ExtraVersion extraVersion, ExtraData data, params ExtraNamespace[] listNS)
        {
            Logger.LogDebug("WriteRootElementExtra: typ: {typ}, extraVersion: {extraVersion}", typ, extraVersion);

            string xmlns = "../" + this.GetXsdFile(typ, data.UseMtom, data.ExtraProfil);

            Logger.LogDebug("WriteRootElementExtra: xsd: {xsd}", xmlns);

            string verStr = string.Empty;
            Logger.LogDebug("WriteRootElementExtra: extraVersion: {extraVersion}", extraVersion);

            // Only Extra14 and Extra15 produce a version string. Other versions write an empty
            // version attribute and, for SyncMeldung without MTOM, a profile URI ending in "/".
            switch (extraVersion)
            {
                case ExtraVersion.Extra14:
                    verStr = "1.4";
                    break;
                case ExtraVersion.Extra15:
                    verStr = "1.5";
                    break;
            }

            Logger.LogDebug("WriteRootElementExtra: verStr: {verStr}", verStr);

            if (data.UseMtom)
            {
                Logger.LogDebug("WriteRootElementExtra: UseMtom Start, ExtraProfil: {ExtraProfil}", data.ExtraProfil);

                // The MTOM root gets the given namespaces plus soapenv and inc. Header is written
                // empty, while Body and the Transport element inside it stay open.
                wr.WriteStartElementX(ExtraNamespace.soapenv, "Envelope", xmlns, listNS.AddAndReturn(ExtraNamespace.soapenv, ExtraNamespace.inc));

                wr.WriteStartElementX(ExtraNamespace.soapenv, "Header");
                wr.WriteEndElement();

                wr.WriteStartElementX(ExtraNamespace.soapenv, "Body");
                {
                    wr.WriteStartElementX(prefix, name);
                    {
                        if (data.ExtraProfil == ExtraProfilType.G131)
                            wr.WriteAttributeString("profile", "http://www.extra-standard.de/profile/G131/1.0");
                        else
                            wr.WriteAttributeString("profile", "http://www.extra-standard.de/profile/SV/1.0");

                        wr.WriteAttributeString("version", verStr);
                    }
                }
                Logger.LogDebug("WriteRootElementExtra: UseMtom Ende");
            }
            else
            {
                Logger.LogDebug("WriteRootElementExtra: !UseMtom Start, ExtraProfil: {ExtraProfil}", data.ExtraProfil);

                // Without MTOM, the Transport element is the document root; it carries the
                // namespace of prefix and the declarations written by WriteNamespaces.
                wr.WriteStartElement(prefix.ToString(), name, ExtraTools.GetNamespace(prefix));

                if (data.ExtraProfil == ExtraProfilType.G131)
                {
                    wr.WriteAttributeString("profile", "http://www.extra-standard.de/profile/G131/1.0");
                    wr.WriteAttributeString("version", verStr);
                }
                else if (typ == ExtraType.SyncMeldung)
                {
                    // A SyncMeldung without MTOM uses the DEUEVGKV profile with the version
                    // appended, such as ".../profile/DEUEVGKV/1.5".
                    wr.WriteAttributeString("profile", "http://www.extra-standard.de/profile/DEUEVGKV/" + verStr);
                    wr.WriteAttributeString("version", verStr);
                }
                else
                {
                    wr.WriteAttributeString("profile", "http://www.extra-standard.de/profile/SV/1.0");
                    wr.WriteAttributeString("version", verStr);
                }

                wr.WriteNamespaces(prefix, xmlns, listNS);
                Logger.LogDebug("WriteRootElementExtra: !UseMtom Ende");
            }

            Logger.LogDebug("WriteRootElementExtra: Ende");
        }

        /// <summary>
        /// Counterpart to the MTOM branch of WriteRootElementExtra: it closes Body and Envelope
        /// after CreateXml has closed Transport. Without MTOM there is nothing left to close.
        /// </summary>
        private void WriteRootEndElements(ExtraData data, XmlWriter wr)
        {
            Logger.LogDebug("WriteRootEndElements: UseMtom: {UseMtom}", data.UseMtom);

            if (!data.UseMtom)
            {
                Logger.LogDebug("WriteRootEndElements: !UseMtom");
                return;
            }

            // Body
            wr.WriteEndElement();
            // Envelope
            wr.WriteEndElement();

            Logger.LogDebug("WriteRootEndElements: Ende");
        }
    }
}
