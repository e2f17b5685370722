/*
 * Gives every error the program can report a fixed integer. ErrorRepository keys its message table
 * by this enum and reads the code from the third semicolon field of each line with Enum.TryParse.
 * Settings code casts members to int for SystemMessage. Because TryParse accepts either an exact,
 * case-sensitive member name or a number, renaming a member makes lines that use its name be
 * skipped silently, and changing a value strands lines that use its number. Values are grouped
 * into numeric blocks named in region comments, but the compiler checks neither those blocks nor
 * whether values are unique.
 */
using System;
using System.ComponentModel;

namespace Solratia.Common {


    /// <summary>
    /// Fehlercodes
    /// </summary>
    [Description("Fehlercode")]
    public enum eErrorCode {
        /// <summary>
        /// kein Fehler ist aufgetreten
        /// </summary>
        None = 0,
        #region Allgemeine Fehler : 1000 - 1999
        /// <summary>
        /// The general block begins at 1001, so 1000 is unused. A file line carrying the number
        /// 1000 still parses and is stored under an undefined value that no member can reach. Any
        /// member without a file line makes GetError return null.
        /// </summary>
        UnerwarteterFehler = 1001,
        UmgebungsVariableNichtGefunden = 1002,
        CriticalFileNotFound = 1003,
        DateiArtCompareNewDateiArtArgEmpty = 1004,
        DateiArtCompareExistDateiArtArgEmpty = 1005,
        FileToByteArrayReadError = 1006,
        ConfigurationIncomplete = 1007,
        #endregion
        #region Dateifehler : 2000 - 2999
        /// <summary>
        /// File-system codes run without gaps from 2001 to 2021, so the next member in this block
        /// would take 2022, which stays inside the 2000–2999 region.
        /// </summary>
        FehlendeBerechtigung = 2001,
        FileOpenError = 2002,
        FileNotExists = 2003,
        FileCreateError = 2004,
        FileCopyError = 2005,
        DirCreateError = 2006,
        FileDeleteError = 2007,
        DirMoveError = 2008,
        FileMoveError = 2009,
        DirDeleteNotEmptyError = 2010,
        ReadOnlyError = 2011,
        VariableLeer = 2012,
        DirNotExists = 2013,
        DirCopyError = 2014,
        DirFileCheckError = 2015,
        AuthCheckError = 2016,
        ChangeDateError = 2017,
        DirGetFilesError = 2018,
        FileLengthError = 2019,
        FileSetAttributesError = 2020,
        GetTempPathError = 2021,
        #endregion
        #region Datenbankfehler : 3000 - 3999
        /// <summary>
        /// The database block starts at 3000 itself, unlike the general and file blocks, which
        /// start one above their base.
        /// </summary>
        ConStringMissing = 3000,
        CommandExecutionError = 3001,
        #endregion
        #region Xml / Xsd Fehler : 4000 - 4999
        /// <summary>
        /// Xml and Xsd codes fill 4000–4008 without gaps, and each one needs its own line in the
        /// error file before GetError can resolve it.
        /// </summary>
        XmlWriteError = 4000,
        XmlReadNotExist = 4001,
        XmlReadEmpty = 4002,
        XmlReadError = 4003,
        XmlReadInvalidError = 4004,
        XsdXmlFileEmpty = 4005,
        XsdXmlFileNotExist = 4006,
        XsdXsdFileEmpty = 4007,
        XsdXsdFileNotExist = 4008,
        #endregion
        #region Email : 5000 - 5999
        /// <summary>
        /// Email codes are 5000–5004. Listing any code twice in the error file makes Dictionary.Add
        /// throw ArgumentException, which ends SetErrorMessages with the table only partly filled.
        /// </summary>
        SmtpAddAttachmentError = 5000,
        SmtpSendMailError = 5001,
        SmtpLicenceKeyError = 5002,
        SmtpConnectError = 5003,
        SmtpParameterInvalid = 5004,
        #endregion
        #region http : 6000 - 6999
        /// <summary>
        /// The Http block 6000–6023 is the longest gap-free run below 100000. When callers cast a
        /// member, SystemMessage and Trace.Warn receive the int value, not the name.
        /// </summary>
        HttpSettingsNull = 6000,
        HttpSettingsUrlEmpty = 6001,
        HttpSettingsPortInvalid = 6002,
        HttpSettingsConnectionTimeOutInvalid = 6003,
        HttpSettingsReadTimeOutInvalid = 6004,
        HttpRequestFileNull = 6005,
        HttpRequestFileNotExist = 6006,
        HttpRequestFileEmpty = 6007,
        HttpSslClientCertNotExist = 6008,
        HttpUnlockError = 6009,
        HttpCantLoadSslClientCert = 6010,
        HttpCantSetSslClientCert = 6011,
        HttpUrlFormatException = 6012,
        HttpUrlCantGetAbsolutePath = 6013,
        HttpRequestFileReadError = 6014,
        HttpNoServerResponse = 6015,
        HttpCantSaveResponse = 6016,
        HttpResponseFileNull = 6017,
        HttpResponseFileGetDirectoryNameError = 6018,
        HttpResponseDirectoryNotExist = 6019,
        HttpDownloadError = 6020,
        HttpDownloadCantGetFileName = 6021,
        HttpSettingsDirectoryNull = 6022,
        HttpSettingsDirectoryNotExist = 6023,
        #endregion
        #region Exit-Status : 7000 - 7999
        /// <summary>
        /// Exit-status values 7000 and 7001 share the enum with errors, so GetError looks them up
        /// like failures; their ErrorType comes from the file line and stays None if it does not
        /// parse.
        /// </summary>
        ExitManually = 7000,
        ExitAutomatic = 7001,
        #endregion

        #region Base64 : 8000 - 8999
        /// <summary>
        /// The Base64 block holds only 8000 and 8001. For every entry, MailCategory comes from the
        /// fifth field and falls back to None when that field does not parse.
        /// </summary>
        Base64DecodeError = 8000,
        Base64EncodeError = 8001,
        #endregion
        #region Kompressionsfehler: 9000 - 9999
        /// <summary>
        /// Compression codes 9000–9007 form the last four-digit block; every later block jumps to
        /// six digits, starting at 100000.
        /// </summary>
        ZipError = 9000,
        ArchivFileMissed = 9001,
        SourceFileMissed = 9002,
        ArchivFileNotExist = 9003,
        DestinationDirectoryMissed = 9004,
        DestinationDirectoryCanNotCreate = 9005,
        UnzipError = 9006,
        GetArchiveFilesError = 9007,
        #endregion
        #region Verschlüsselungsfehler: 100000 - 100999
        /// <summary>
        /// Encryption codes run from 100000 to 100038 without gaps. Names are matched
        /// case-sensitively, so a file line that spells DeEncrypt with other casing is skipped.
        /// </summary>
        DeEncryptSettingArgumentNullException = 100000,
        DeEncryptCertificateDirectoryEmpty = 100001,
        DeEncryptCertificateDirectoryNotExist = 100002,
        DeEncryptCertificateIdEmpty = 100003,
        DeEncryptPasswordArgumentNullException = 100004,
        DeEncryptPasswordEmpty = 100005,
        DeEncryptFileSourceEmpty = 100006,
        DeEncryptFileSourceNotExist = 100007,
        DeEncryptFileDestinationEmpty = 100008,
        DeEncryptFileDestinationInvalid = 100009,
        DeEncryptReceiverEmpty = 100010,
        DeEncryptHealthModularConnectorError = 100011,
        DeEncryptHealthAdministratorConnectorError = 100012,
        DeEncryptHealthAdministratorError = 100013,
        DeEncryptHealthDataProcessorConnectorError = 100014,
        DeEncryptHealthDataProcessorError = 100015,
        DeEncryptPrivateKeyNotExist = 100016,
        DeEncryptPrivateKeyBufferCantCustomized = 100017,
        DeEncryptPrivateKeyImportUserKey = 100018,
        EncryptError = 100019,
        EncryptErrorRecipientNotFound = 100020,
        EncryptErrorUserNotFound = 100021,
        EncryptErrorRecipientHasNoKey = 100022,
        EncryptErrorUserHasNoKey = 100023,
        DeEncryptInvalidLogon = 100024,
        RecipientHasNoValidKey = 100025,
        InvalidSignatureAlgorithm = 100026,
        CanNotCustomizeBuffer = 100027,
        CanNotAnalyzeBuffer = 100028,
        AnalyzerWithoutResult = 100029,
        FileNotDecrypted = 100030,
        CanNotGetSerialNumberFromFile = 100031,
        DecryptErrorUnknownOriginator = 100032,
        DecryptErrorSelfSignedCertificate = 100033,
        DecryptError = 100034,
        DecryptErrorIllegalContent = 100035,
        DecryptErrorNoMatchingRecipient = 100036,
        DeEncryptTempDirectoryEmpty = 100037,
        DeEncryptTempDirectoryNotExist = 100038,
        #endregion
        #region Se_Reg: 100100
        /// <summary>
        /// This single member takes 100100, the value right after the encryption block and just
        /// before the transaction block.
        /// </summary>
        ArgumentOutOfRangeException = 100100,
        #endregion
        #region Transaktionsfehler: 100101 - 100199
        /// <summary>
        /// Transaction codes 100101–100104 start one above the 100100 entry instead of at a round
        /// hundred.
        /// </summary>
        BeginTransactionFail = 100101,
        CommitTransactionFail = 100102,
        RollbackTransactionFail = 100103,
        SetExtraFailed = 100104,
        #endregion
        #region FileDelivery: 100200 - 100299
        /// <summary>
        /// FileDelivery codes 100200–100222 put Start, Stop and Cancel members next to error
        /// members; GetError treats them all the same, and only the ErrorType field in the file
        /// tells them apart.
        /// </summary>
        StartFileDelivery = 100200,
        StopFileDelivery = 100201,
        CancelFileDelivery = 100202,
        FileDeliverySystemError = 100203,
        CreateDataFileSystemError = 100204,
        FileDeliveryGenExtraError = 100205,
        FileDeliveryReadResponseError = 100206,
        FileDeliveryWriteProtocolError = 100207,
        SetPackageSystemError = 100208,
        FileDeliveryInitializeSendRequestError = 100209,
        FileDeliveryErrorReponse = 100210,
        FileDeliverySuccesReponse = 100211,
        FileDeliveryPackageErrorReponse = 100212,
        FileDeliveryPackageSuccesReponse = 100213,
        FileDeliveryMaximumCountToLow = 100214,
        FileDeliveryMaximumSizeFileToLow = 100215,
        StartResend = 100216,
        StopResend = 100217,
        CancelResend = 100218,
        ResendExtraIdNotFound = 100219,
        ResendDataEmpty = 100220,
        ResendFileNameEmpty = 100221,
        ResendSystemError = 100222,
        #endregion
        #region Start: 100300 - 100399
        /// <summary>
        /// Start holds 100300 alone. GetError builds a new Error on each call, so a caller can
        /// change the returned object without altering the stored table.
        /// </summary>
        Start = 100300,
        #endregion
        #region Auftrag/Konfiguration : 100400 - 100499
        /// <summary>
        /// Configuration codes skip 100408 and 100413. A file line numbered with either value is
        /// still parsed and stored, but no member can retrieve it.
        /// </summary>
        ConfigurationMandantIdInvalid = 100400,
        ConfigurationMandantArbeitgeberNummerIsInvalid = 100401,
        ConfigurationMandantName1IsEmpty = 100402,
        ConfigurationMandantPostleitzahlIsEmpty = 100403,
        ConfigurationMandantOrtIsEmpty = 100404,
        ConfigurationMandantAnredeAnsprechpartnerIsInvalid = 100405,
        ConfigurationMandantAnsprechpartnerIsEmpty = 100406,
        ConfigurationMandantTelefonAnsprechpartnerIsEmpty = 100407,
        ConfigurationMandantEmailAnsprechpartnerIsInvalid = 100409,
        ConfigurationProcessingIdInvalid = 100410,
        ConfigurationProcessingFrequenzVersandIsInvalid = 100411,
        ConfigurationProcessingSchwelleVersandIsInvalid = 100412,
        ConfigurationProcessingFrequenzStatusanfrageIsInvalid = 100414,
        ConfigurationCertificateIdInvalid = 100415,
        ConfigurationCertificateVerzeichnisIsInvalid = 100416,
        ConfigurationMandantNotFound = 100417,
        ConfigurationKomServerIdInvalid = 100418,
        /// <summary>
        /// First in both KomServer settings groups throws this code when KomServers is empty and
        /// the filter has a KomServerId, passing that id along with the code.
        /// </summary>
        ConfigurationKomServerNotFound = 100419,
        CompressionAlgorithmNotSupported = 100420,
        EncodingAlgorithmNotSupported = 100421,
        CharacterEncodingNotSupported = 100422,
        ConfigurationAuftragNotFound = 100423,
        ConfigurationConfigNotFound = 100424,
        ConfigurationCommunicationNotFound = 100425,
        ConfigurationFunctionNotFound = 100426,
        ConfigurationPackageCodeNotFound = 100427,
        ConfigurationReachabilityNotFound = 100428,
        ConfigurationTransportCodeNotFound = 100429,
        ConfigurationCertificateNotFound = 100430,
        ConfigurationLimitFrequencyNotFound = 100431,
        ConfigurationProductModificationNotFound = 100432,
        ConfigurationRoutingSonstigeDavNotFound = 100433,
        ConfigurationRoutingKasseDavNotFound = 100434,
        ConfigurationRoutingDavKomServerNotFound = 100435,
        ConfigurationStatusRequestNotFound = 100436,
        ConfigurationTemplateNotFound = 100437,
        ConfigurationVerfahrenNotFound = 100438,
        AuftragMissingExtraId = 100439,
        AuftragMissingMandantId = 100440,
        AuftragNotExistingMandant = 100441,
        AuftragMultipleTasks = 100442,
        AuftragNoTask = 100443,
        BrokerNotEnabled = 100444,
        ConfigurationLoadError = 100445,
        ConfigurationDavEncodingNotFound = 100446,
        #endregion
        #region Packaging: 100500 - 100599
        /// <summary>
        /// Packaging codes are 100500–100509. Placeholders such as {0} in ErrorText are filled from
        /// GetError's variables; if formatting fails, the raw text comes back with a notice
        /// appended instead of an exception.
        /// </summary>
        StartPackaging = 100500,
        CancelPackaging = 100501,
        StopPackaging = 100502,
        PackagingNoDataFound = 100503,
        PackagingMaxCountRecordsToLow = 100504,
        PackagingMaxSizeOfFileToLow = 100505,
        PackagingDataCount = 100506,
        PackagingMaximumSizeFileToLow = 100507,
        PackagingProgress = 100508,
        PackagingPerformance = 100509,
        #endregion
        #region CreateDataFile: 100600 - 100699
        /// <summary>
        /// CreateDataFile goes from 100600 straight to 100602. When GetError gets no variables, it
        /// returns the stored text unformatted, so braces in that text stay literal.
        /// </summary>
        StartCreateDataFile = 100600,
        StopCreateDataFile = 100602,
        CreateDataFileError = 100603,
        CreateDataFileCleanupError = 100604,
        IsTestDataError = 100605,
        IsProductivityDataError = 100606,
        CreateDataFileDataToShort = 100607,
        CreateDataFileNoDataFound = 100608,
        CreateDataProgress = 100609,
        #endregion
        #region SendRequest:  100800 - 100999
        /// <summary>
        /// The first run of the SendRequest range is 100800–100806; the range picks up again at
        /// 100900 further down.
        /// </summary>
        ResponseFileNotExists = 100800,
        ResponseFileEmpty = 100801,
        SendRequestNull = 100802,
        eXTraGeneratorDataTypeUnknown = 100803,
        eXTraGeneratorProcedureUnknown = 100804,
        eXTraGeneratorKomServerTypeUnknown = 100805,
        eXTraGeneratorKomServerFunctionUnknown = 100806,
        /// <summary>
        /// The second run starts at 100900 and leaves 100905 unused. Values 100919, 100920 and
        /// 100924–100932 are declared in later regions, because where a member sits in the source
        /// does not change its value.
        /// </summary>
        DataContainerNameNotValid = 100900,
        DataContainerNameError = 100901,
        ScenarioUnknown = 100902,
        DataTypeUnknown = 100903,
        ProcedureUnknown = 100904,
        GetBase64CharSequenceFileReadError = 100906,
        GetBase64CharSequenceBase64ConvertError = 100907,
        FileCompressError = 100908,
        CompressedFileNotExists = 100909,
        FileEncryptSourceFileNotExists = 100910,
        FileEncryptError = 100911,
        FileEncryptEncryptdFileNotExists = 100912,
        PlugInsError = 100913,
        SendBinaryRequest = 100914,
        SendBinaryRequestByteInfo = 100915,
        SendFileError = 100916,
        Base64ToFileBase64IsEmpty = 100917,
        Base64ToFileError = 100918,
        CompressionAlgorithmUriNotSupported = 100921,
        EncodingAlgorithmUriNotSupported = 100922,
        PackageDecryptDecompressError = 100923,
        #endregion
        #region DePackaging: 101200 - 101299
        /// <summary>
        /// DePackaging uses 101200–101212 and is declared before StatusQuery even though its values
        /// are higher; declaration order has no effect on lookups.
        /// </summary>
        StartDePackaging = 101200,
        StopDePackaging = 101201,
        DePackagingDataToShort = 101202,
        DePackagingPackageError = 101203,
        DePackagingNoDataFound = 101204,
        DePackagingNotSend = 101205,
        DePackagingNCSZH10 = 101206,
        CancelDePackaging = 101207,
        DePackagingError = 101208,
        DePackagingTotalCount = 101209,
        DePackagingPerformance = 101210,
        DePackagingDataCount = 101211,
        DePackagingXmlInvalid = 101212,
        #endregion
        #region StatusQuery: 101100 - 101199
        /// <summary>
        /// StatusQuery codes 101100–101123 come directly after the 101000–101003 members that are
        /// declared at the end of the enum.
        /// </summary>
        StartStatusQuery = 101100,
        CancelStatusQuery = 101101,
        StopStatusQuery = 101102,
        StatusRequestKomServerTypeUnknown = 101103,
        StatusRequestGetReceiverError = 101104,
        StatusRequestQueryError = 101105,
        StatusRequestEmptyPackages = 101106,
        StatusRequestResponseInfo = 101107,
        StatusRequestErrorReponse = 101108,
        StatusRequestSuccessReponse = 101109,
        StatusRequestPackageErrorReponse = 101110,
        StatusRequestPackageSuccessReponse = 101111,
        StatusRequestWriteHistoryError = 101112,
        StatusRequestInformationDetails = 101113,
        StatusRequestNotConfigured = 101114,
        StatusRequestKomServerNotFound = 101115,
        StatusRequestGenExtraError = 101116,
        StatusRequestReadResponseError = 101117,
        StatusRequestInvalidRequest = 101118,
        StatusRequestStatusUpdateImpossible = 101119,
        StatusRequestQueryDavEmpty = 101120,
        StatusRequestQueryDavInvalid = 101121,
        StatusRequestQueryVerfahrenEmpty = 101122,
        StatusRequestQueryVerfahrenInvalid = 101123,
        #endregion
        #region ReceiptRequest:  101300 - 101399
        /// <summary>
        /// ReceiptRequest codes run from 101300 to 101314, with one member from the 100900 range
        /// declared among them.
        /// </summary>
        StartReceiptRequest = 101300,
        ReceiptRequestSystemError = 101301,
        CancelReceiptRequest = 101302,
        ReceiptRequestKomServerTypeUnknown = 101303,
        ReceiptRequestInvalidKomServerId = 101304,
        ReceiptRequestKomServerUnreachable = 101305,
        ReceiptRequestErrorResponse = 101306,
        ReceiptRequestComplete = 101307,
        ReceiptRequestImpossible = 101308,
        ReceiptRequestStatusUpdateImpossible = 101309,
        ReceiptRequestTechnicalError = 101310,
        ReceiptGenExtraError = 101311,
        ReceiptReadResponseError = 101312,
        ReceiptRequestDeactivateStatusRequest = 101313,
        /// <summary>
        /// Its value 100932 falls in the SendRequest span, not in 101300–101399. Casts and file
        /// lines go by the number, so moving this declaration would change nothing.
        /// </summary>
        KomServerFunctionUnknown = 100932,
        StopReceiptRequest = 101314,
        #endregion
        #region Webserver Handling: 101400-101499
        /// <summary>
        /// Webserver codes 101400–101409 run without gaps. Every member resolves only after
        /// SetErrorMessages has filled the table; before that, GetError returns null for all of
        /// them.
        /// </summary>
        PostMeldung = 101400,
        ErrorBase64 = 101401,
        UnexpectedWebServerError = 101402,
        WebServerPostRequest = 101403,
        WebServerDeleteRequest = 101404,
        WebServerPostGetRequest = 101405,
        WebServerPostGetAmmountRequest = 101406,
        WebServerTestMode = 101407,
        WebServerWrongMandantID = 101408,
        WebServerProductivMode = 101409,
        #endregion
        #region System Test: 101500-101599
        /// <summary>
        /// System-test codes are 101500–101507. GetErrorsAsDictionary returns copies keyed by
        /// members like these, but only for codes that had a valid file line.
        /// </summary>
        CommunicationAuditCheckConnectionError = 101500,
        CommunicationAuditKomServersCommunicationNotFound = 101501,
        CommunicationAuditKomServerIsNotReachable = 101502,
        CommunicationAuditKomServerFunctionIsNotActive = 101503,
        CommunicationAuditKomServerHasError = 101504,
        CommunicationAuditKomServerTodayNotReachable = 101505,
        CommunicationAuditConnectionNotPossible = 101506,
        CommunicationAuditCheckActiveError = 101507,
        #endregion
        #region Auftrag Abarbeitung: 101600-101699
        /// <summary>
        /// Order-processing codes 101600–101610 run without gaps. A file line with fewer than eight
        /// semicolon fields is dropped, so its code stays unresolved.
        /// </summary>
        ProcessingError = 101600,
        ProcessingMandantError = 101601,
        AuftragProcessingError = 101602,
        AuftragNone = 101603,
        AuftragNew = 101604,
        AuftragStartMandant = 101605,
        AuftragStartAllMandants = 101606,
        AuftragProcessingErrorMandant = 101607,
        AuftragProcessingSuccess = 101608,
        AuftragProcessingSuccessMandant = 101609,
        MaintenanceProcessingError = 101610,
        #endregion
        #region CleanUp: 101700 - 101799
        /// <summary>
        /// CleanUp, 101700–101726, is the longest gap-free run. Help text is read only when a line
        /// has more than eight fields, so a line with exactly eight keeps ErrorHelp null even if
        /// its eighth field has text.
        /// </summary>
        CleanUpDeleteDataAfterFeedbackConfigurationError = 101700,
        CleanUpDeleteDataAfterFeedbackError = 101701,
        CleanUpStart = 101702,
        CleanUpStop = 101703,
        CleanUpSystemprotocolCount = 101704,
        CleanUpPerformanceDurchsatzCount = 101705,
        CleanUpPerformanceTransaktionenCount = 101706,
        CleanUpKomServerStoerungCount = 101707,
        CleanUpExtraVerlaufCount = 101708,
        CleanUpFileprotocolCount = 101709,
        CleanUpSystemprotocolFrequencyNotFound = 101710,
        CleanUpPerformanceDurchsatzFrequencyNotFound = 101711,
        CleanUpPerformanceTransaktionenFrequencyNotFound = 101712,
        CleanUpKomServerStoerungFrequencyNotFound = 101713,
        CleanUpExtraVerlaufFrequencyNotFound = 101714,
        CleanUpFileprotocolFrequencyNotFound = 101715,
        CleanUpDatabaseError = 101716,
        CleanUpFileSystemError = 101717,
        CleanUpExtraDataFrequencyNotFound = 101718,
        CleanUpExtraDataCount = 101719,
        CleanUpBinaryDataFrequencyNotFound = 101720,
        CleanUpBinaryDataCount = 101721,
        CleanUpDataObjectMeldungFrequencyNotFound = 101722,
        CleanUpDataObjectMeldungCount = 101723,
        CleanUpDataObjectRueckmeldungFrequencyNotFound = 101724,
        CleanUpDataObjectRueckmeldungCount = 101725,
        CleanUpDataExtraFilesCount = 101726,
        #endregion
        #region BsdImport: 101800 - 101899
        /// <summary>
        /// BsdImport codes are 101800–101807. Part and Modul are trimmed but ErrorText is not, and
        /// a literal backslash followed by n in a line becomes Environment.NewLine.
        /// </summary>
        BsdImportStart = 101800,
        BsdImportStop = 101801,
        BsdImportAlreadyImported = 101802,
        BsdImportSystemError = 101803,
        BsdImportDateInvalid = 101804,
        BsdImportInformation = 101805,
        BsdImportCantProcessData = 101806,
        BsdImportCantGetFileName = 101807,
        #endregion
        #region Routing: 101900 - 101999
        /// <summary>
        /// Routing starts at 101901, leaving 101900 free. Because each line is split at every
        /// semicolon, a message containing one moves its remainder into the help field.
        /// </summary>
        RoutingDavNotFound = 101901,
        RoutingCreationDateInvalid = 101902,
        RoutingProcedureVersionEmpty = 101903,
        RoutingReceiverInvalid = 101904,
        RoutingCauserInvalid = 101905,
        #endregion
        #region Tools: 102000 - 102099
        /// <summary>
        /// Tools codes 102000–102003 begin the 102000s. The error file is read with
        /// Encoding.Default, so the message text for every code depends on the system's default
        /// encoding.
        /// </summary>
        PerfCountMandantInvalid = 102000,
        PerfCountKomServerFunctionInvalid = 102001,
        PerfCountCountInvalid = 102002,
        PerfCountSystemError = 102003,
        #endregion
        #region Version: 103000 - 103099
        /// <summary>
        /// Version codes 103000–103002 are the highest values in the enum and fit the int casts
        /// that callers apply.
        /// </summary>
        VersionIncompatible = 103000,
        VersionCompareError = 103001,
        VersionDatabaseEmpty = 103002,
        #endregion
        #region Weitere Fehler
        /// <summary>
        /// The remaining members fill gaps in earlier ranges: 100919–100932 inside the SendRequest
        /// span and 101000–101003 just below StatusQuery.
        /// </summary>
        TransportCodesEmpty = 100925,
        PackageCodesEmpty = 100926,
        IsRequestSuccesTransportTimeStampCantConvert = 100927,
        SetPackageRequestSuccesTimeStampCantConvert = 100928,
        ProcessResponseOrderIdentical = 100929,
        TransportCodeNotExist = 100930,
        PackageCodeNotExist = 100931,
        /// <summary>
        /// This member is out of numeric order, since 100924 comes after 100931 here; that has no
        /// effect because every member has an explicit value.
        /// </summary>
        PropertySetNameUnknown = 100924,
        FileDecryptDecryptError = 100920,
        FileDecryptDecryptedFileNotExists = 100919,
        /// <summary>
        /// Values 101000–101003 form a run that no region's stated range covers.
        /// </summary>
        NoCertificateFound = 101000,
        ParamDecryptedFileMiss = 101001,
        GetSerialNumberFromFileError = 101002,
        /// <summary>
        /// The last member has no trailing comma, so adding a member after it means adding one
        /// here.
        /// </summary>
        MandantHasNoFittingCertificate = 101003
        #endregion

    }
}
