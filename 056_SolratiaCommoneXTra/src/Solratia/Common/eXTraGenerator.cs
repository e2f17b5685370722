/*
 * Builds eXTra XML request files for five server kinds and reads their response files back into
 * shared response objects. Public methods dispatch on eKomServerType, and for requests also on
 * eKomServerFunction, to per-server generator classes that are created per call from the shared
 * file system. Reading checks the file, gathers candidate XML classes from the four type-to-server
 * maps, tries each until one deserializes, then fills in test-data and technical-error flags.
 * Receipt and status-query requests are built in two steps: a server-specific data object is
 * written to a file, and a new server-specific request object is returned. GenStatusQueryRequest
 * casts its query argument to the server's query class, which is the class GenQuery builds.
 */
using Solratia.Common.Datentypen.Constant;
using Solratia.Common.Datentypen.Serialize;
using Solratia.Common.Dateisystem.Contract;
using Solratia.Common.Enumeration;
using Solratia.Common.Fehlercodes;
using Solratia.Common.SolratiaFunctions;
using Solratia.Common.Konfiguration.Contract;
using Solratia.Common.Konstanten;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Solratia.Common.Xml;

namespace Solratia.Common
{
    /// <summary>
    /// Manager für den generischen Aufbau von eXTra-Xml-Dateien
    /// </summary>
    public class eXTraGenerator : IeXTraGenerator
    {
        /// <summary>
        /// File-system abstraction handed to every Xml helper and per-server generator this class
        /// creates; apart from that, it is used directly only for the existence and length checks
        /// on response files.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Read only for IsQsSystem, whose value is copied into IsTestData of every non-null
        /// response the three readers return.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Maps each error response class to the server that sends it. GetReponseDictonary always
        /// adds the entries for the requested server, so an error document is recognised whatever
        /// response kind was asked for, and SetTechnicalError tests for these same nine classes.
        /// </summary>
        private readonly Dictionary<Type, eKomServerType> _eXTraResponseErrorTypes = new Dictionary<Type, eKomServerType>
        {
            { typeof(eXTra.KomServer.eXTraResponseErrorKomServer), eKomServerType.Gkv },
            { typeof(eXTra.DSRV.eXTraResponseTechnicalErrorDsrv), eKomServerType.DrvSofort },
            { typeof(eXTra.DSRV.eXTraResponseErrorDsrv), eKomServerType.DrvSofort },
            { typeof(eXTra.DSVV.eXTraResponseTechnicalErrorDsvv), eKomServerType.DsvvAg },
            { typeof(eXTra.DSVV.eXTraResponseErrorDsvv), eKomServerType.DsvvAg },
            { typeof(eXTra.euBp.eXTraResponseTechnicalErroreuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.euBp.eXTraResponseErroreuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.rvBEA.eXTraResponseTechnicalErrorRvBEA), eKomServerType.RvBEA },
            { typeof(eXTra.rvBEA.eXTraResponseErrorRvBEA), eKomServerType.RvBEA }
        };
        /// <summary>
        /// Send-data response classes, one per server; they join the candidate list only when the
        /// caller asks for eXTraSendReponse.
        /// </summary>
        private readonly Dictionary<Type, eKomServerType> _eXTraResponseSendTypes = new Dictionary<Type, eKomServerType>
        {
            { typeof(eXTra.KomServer.Melden.eXTraResponseSendKomServer), eKomServerType.Gkv },
            { typeof(eXTra.DSRV.Melden.eXTraResponseSendDsrv), eKomServerType.DrvSofort },
            { typeof(eXTra.DSVV.Melden.eXTraResponseSendDsvv), eKomServerType.DsvvAg },
            { typeof(eXTra.euBp.Melden.eXTraResponseSendeuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.rvBEA.Melden.eXTraResponseSendRvBEA), eKomServerType.RvBEA }
        };
        /// <summary>
        /// Status-query response classes; DsvvEuBp has two entries, so for that server both the
        /// plain and the transformed-data class are tried as candidates.
        /// </summary>
        private readonly Dictionary<Type, eKomServerType> _eXTraResponseStatusQueryTypes = new Dictionary<Type, eKomServerType>
        {
            { typeof(eXTra.KomServer.Statusanfrage.eXTraResponseStatusQueryKomServer), eKomServerType.Gkv },
            { typeof(eXTra.DSRV.Statusanfrage.eXTraResponseStatusQueryDsrv), eKomServerType.DrvSofort },
            { typeof(eXTra.DSVV.Statusanfrage.eXTraResponseStatusQueryDsvv), eKomServerType.DsvvAg },
            { typeof(eXTra.euBp.Statusanfrage.eXTraResponseStatusQueryeuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.euBp.Statusanfrage.eXTraResponseStatusQueryTransformedDataeuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.rvBEA.Statusanfrage.eXTraResponseStatusQueryRvBEA), eKomServerType.RvBEA }
        };
        /// <summary>
        /// Receipt response classes, one per server; they join the candidate list only when the
        /// caller asks for eXTraReceiptReponse.
        /// </summary>
        private readonly Dictionary<Type, eKomServerType> _eXTraResponseReceiptTypes = new Dictionary<Type, eKomServerType>
        {
            { typeof(eXTra.KomServer.Quittung.eXTraResponseReceiptKomServer), eKomServerType.Gkv },
            { typeof(eXTra.DSRV.Quittung.eXTraResponseReceiptDsrv), eKomServerType.DrvSofort },
            { typeof(eXTra.DSVV.Quittung.eXTraResponseReceiptDsvv), eKomServerType.DsvvAg },
            { typeof(eXTra.euBp.Quittung.eXTraResponseReceipteuBP), eKomServerType.DsvvEuBp },
            { typeof(eXTra.rvBEA.Quittung.eXTraResponseReceiptRvBEA), eKomServerType.RvBEA }
        };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileSystem">Schnittstelle: Dateisystem</param>
        /// <param name="configuration">Schittstelle: Configurationsdaten</param>
        public eXTraGenerator(IFileSystem fileSystem, IConfiguration configuration)
        {
            // Both dependencies are stored as given; generator and Xml helper instances are not
            // kept in fields but created anew in each call.
            _fileSystem = fileSystem;
            _configuration = configuration;
        }

        /// <summary>
        /// erzeugt einen eXTra-Request für den Komserver in eine Datei
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="komServerType">Art des Komservers</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        /// <param name="request">Daten für den Request</param>
        /// <typeparam name="T">Return-Type des Requests</typeparam>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        public void GenRequest<T>(string file, eKomServerType komServerType, eKomServerFunction komServerFunction, object request) where T : class
        {
            // The server type picks one of five private helpers, and each helper then maps the
            // function to a concrete request class. An unknown server value throws
            // eXTraGeneratorKomServerTypeUnknown, with the value as message argument, before any
            // file is written.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    GenRequestGkv(file, request, komServerFunction);
                    break;

                case eKomServerType.DrvSofort:
                    GenRequestDrvSofort(file, request, komServerFunction);
                    break;

                case eKomServerType.DsvvAg:
                    GenRequestDsrvDsvv(file, request, komServerFunction);
                    break;

                case eKomServerType.DsvvEuBp:
                    GenRequestDsrvEuBp(file, request, komServerFunction);
                    break;

                case eKomServerType.RvBEA:
                    GenRequestRvBEA(file, request, komServerFunction);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerTypeUnknown, new object[] { komServerType }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// generiert die von der gkv benötigten Requests
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="request">Daten für den Request</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        private void GenRequestGkv(string file, object request, eKomServerFunction komServerFunction)
        {
            // SendData, RequestData and ConfirmationOfReceipt map to the Melden, Statusanfrage and
            // Quittung request classes of the KomServer namespace; request is passed on unchanged,
            // and file is the target the generator writes to. Any other function throws
            // eXTraGeneratorKomServerFunctionUnknown.
            switch (komServerFunction)
            {
                // Each case creates its own generator from _fileSystem, so no state carries over
                // between calls.
                case eKomServerFunction.SendData:
                    eXTraGeneratorKomServer genSend = new eXTraGeneratorKomServer(_fileSystem);                    
                    genSend.GenRequest<eXTra.KomServer.Melden.eXTraRequestSendKomServer>(file, request);
                    break;

                // RequestData is written with the status-query request class.
                case eKomServerFunction.RequestData:
                    eXTraGeneratorKomServer genStatusQuery = new eXTraGeneratorKomServer(_fileSystem);
                    genStatusQuery.GenRequest<eXTra.KomServer.Statusanfrage.eXTraRequestStatusQueryKomServer>(file, request);
                    break;

                // ConfirmationOfReceipt is written with the receipt request class.
                case eKomServerFunction.ConfirmationOfReceipt:
                    eXTraGeneratorKomServer genReceipt = new eXTraGeneratorKomServer(_fileSystem);
                    genReceipt.GenRequest<eXTra.KomServer.Quittung.eXTraRequestReceiptKomServer>(file, request);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerFunctionUnknown, new object[] { komServerFunction }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// generiert die von der drv sofort benötigten Requests
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="request">Daten für den Request</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        private void GenRequestDrvSofort(string file, object request, eKomServerFunction komServerFunction)
        {
            // Same three-way mapping as the Gkv helper, using eXTraGeneratorDsrv and the DSRV
            // request classes; unknown functions throw the same function-unknown code.
            switch (komServerFunction)
            {
                case eKomServerFunction.SendData:
                    eXTraGeneratorDsrv genSend = new eXTraGeneratorDsrv(_fileSystem);
                    genSend.GenRequest<eXTra.DSRV.Melden.eXTraRequestSendDsrv>(file, request);
                    break;

                case eKomServerFunction.RequestData:
                    eXTraGeneratorDsrv genStatusQuery = new eXTraGeneratorDsrv(_fileSystem);
                    genStatusQuery.GenRequest<eXTra.DSRV.Statusanfrage.eXTraRequestStatusQueryDsrv>(file, request);
                    break;

                case eKomServerFunction.ConfirmationOfReceipt:
                    eXTraGeneratorDsrv genReceipt = new eXTraGeneratorDsrv(_fileSystem);
                    genReceipt.GenRequest<eXTra.DSRV.Quittung.eXTraRequestReceiptDsrv>(file, request);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerFunctionUnknown, new object[] { komServerFunction }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// generiert die von der dsvv AG benötigten Requests
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="request">Daten für den Request</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        private void GenRequestDsrvDsvv(string file, object request, eKomServerFunction komServerFunction)
        {
            // Reached for DsvvAg; uses eXTraGeneratorDsvv with the DSVV request classes and the
            // same function mapping.
            switch (komServerFunction)
            {
                case eKomServerFunction.SendData:
                    eXTraGeneratorDsvv genSend = new eXTraGeneratorDsvv(_fileSystem);
                    genSend.GenRequest<eXTra.DSVV.Melden.eXTraRequestSendDsvv>(file, request);
                    break;

                case eKomServerFunction.RequestData:
                    eXTraGeneratorDsvv genStatusQuery = new eXTraGeneratorDsvv(_fileSystem);
                    genStatusQuery.GenRequest<eXTra.DSVV.Statusanfrage.eXTraRequestStatusQueryDsvv>(file, request);
                    break;

                case eKomServerFunction.ConfirmationOfReceipt:
                    eXTraGeneratorDsvv genReceipt = new eXTraGeneratorDsvv(_fileSystem);
                    genReceipt.GenRequest<eXTra.DSVV.Quittung.eXTraRequestReceiptDsvv>(file, request);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerFunctionUnknown, new object[] { komServerFunction }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// generiert die von der dsvv eu benötigten Requests
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="request">Daten für den Request</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        private void GenRequestDsrvEuBp(string file, object request, eKomServerFunction komServerFunction)
        {
            // Reached for DsvvEuBp; uses eXTraGeneratoreuBP with the euBp request classes and the
            // same function mapping.
            switch (komServerFunction)
            {
                case eKomServerFunction.SendData:
                    eXTraGeneratoreuBP genSend = new eXTraGeneratoreuBP(_fileSystem);
                    genSend.GenRequest<eXTra.euBp.Melden.eXTraRequestSendeuBP>(file, request);
                    break;

                case eKomServerFunction.RequestData:
                    eXTraGeneratoreuBP genStatusQuery = new eXTraGeneratoreuBP(_fileSystem);
                    genStatusQuery.GenRequest<eXTra.euBp.Statusanfrage.eXTraRequestStatusQueryeuBP>(file, request);
                    break;

                case eKomServerFunction.ConfirmationOfReceipt:
                    eXTraGeneratoreuBP genReceipt = new eXTraGeneratoreuBP(_fileSystem);
                    genReceipt.GenRequest<eXTra.euBp.Quittung.eXTraRequestReceipteuBP>(file, request);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerFunctionUnknown, new object[] { komServerFunction }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// generiert die von der rvBEA benötigten Requests
        /// </summary>
        /// <param name="file">Datei für Request</param>
        /// <param name="request">Daten für den Request</param>
        /// <param name="komServerFunction">Komserver-Service</param>
        private void GenRequestRvBEA(string file, object request, eKomServerFunction komServerFunction)
        {
            // Reached for RvBEA; uses eXTraGeneratorRvBEA with the rvBEA request classes and the
            // same function mapping.
            switch (komServerFunction)
            {
                case eKomServerFunction.SendData:
                    eXTraGeneratorRvBEA genSend = new eXTraGeneratorRvBEA(_fileSystem);
                    genSend.GenRequest<eXTra.rvBEA.Melden.eXTraRequestSendRvBEA>(file, request);
                    break;

                case eKomServerFunction.RequestData:
                    eXTraGeneratorRvBEA genStatusQuery = new eXTraGeneratorRvBEA(_fileSystem);
                    genStatusQuery.GenRequest<eXTra.rvBEA.Statusanfrage.eXTraRequestStatusQueryRvBEA>(file, request);
                    break;

                case eKomServerFunction.ConfirmationOfReceipt:
                    eXTraGeneratorRvBEA genReceipt = new eXTraGeneratorRvBEA(_fileSystem);
                    genReceipt.GenRequest<eXTra.rvBEA.Quittung.eXTraRequestReceiptRvBEA>(file, request);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerFunctionUnknown, new object[] { komServerFunction }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// liest eine Response-Datei
        /// </summary>
        /// <param name="file">Response-Datei-Name</param>
        /// <param name="komServerType">Komersever für Response</param>
        /// <returns>gelesene Response-Datei</returns>
        // ReSharper disable once CyclomaticComplexity
        public T ReadResponse<T>(string file, eKomServerType komServerType) where T : class
        {
            // The file is checked first, so a missing or empty file fails with its own error code
            // instead of going through every deserialization attempt.
            ValidateResponseFile(file);
            // Candidates for this server: its error classes are added first, then the success
            // classes for T's kind. Example: T = eXTraStatusQueryResponse with DsvvEuBp gives the
            // two euBp error classes plus both euBp status-query classes, four in all.
            Dictionary<Type, eKomServerType> dictResponseTypes = GetReponseDictonary(typeof(T), komServerType);

            // One Xml helper serves every attempt in the loop.
            Xml xml = new Xml(_fileSystem);
            // Candidates are tried in the dictionary's enumeration order. The first class that
            // deserializes decides the result, and its mapped server type, always equal to
            // komServerType because of the filter, picks the reader.
            foreach (KeyValuePair<Type, eKomServerType> type in dictResponseTypes)
            {
                object response;
                try
                {
                    // The file is read again for every candidate until one succeeds.
                    response = xml.FileRead(file, type.Key);
                }
                catch (Exception solratiaExc)
                {
                    // Only a SolratiaException carrying XmlReadError counts as "not this type" and
                    // moves on to the next candidate. Any other failure, including I/O errors, is
                    // rethrown unchanged.
                    if (solratiaExc is SolratiaException exc && Equals(exc.Msg.ErrorCode, ErrorCodesSolratiaCommon.XmlReadError))
                    {
                        // continue skips the type checks below, so a candidate that failed to read
                        // never reaches a reader.
                        continue;
                    }

                    throw;
                }

                // T is compared by exact type. If T is none of the three response kinds, a
                // successfully read object is dropped and the loop moves on to the next candidate.
                if (typeof(T) == typeof(eXTra.Melden.Response.eXTraSendReponse))
                {
                    // The double cast through object is needed because T is a generic parameter;
                    // it succeeds because T is exactly this type here.
                    return (T)(object)ReadSendReponse(response, type.Value);
                }

                // Status-query results are converted by ReadStatusQueryReponse, using the matched
                // entry's server type.
                if (typeof(T) == typeof(eXTra.Statusanfrage.Response.eXTraStatusQueryResponse))
                {
                    return (T)(object)ReadStatusQueryReponse(response, type.Value);
                }

                // Receipt results are converted by ReadReceiptReponse, using the matched entry's
                // server type.
                if (typeof(T) == typeof(eXTra.Quittung.Response.eXTraReceiptReponse))
                {
                    return (T)(object)ReadReceiptReponse(response, type.Value);
                }
            }
            // Reached when no candidate deserialized, or when T is none of the three kinds; the
            // caller gets null, not an exception.
            return null;
        }

        /// <summary>
        /// validiert die Reponse-Datei
        /// </summary>
        /// <param name="file">Reponse-Datei-Name</param>
        /// <exception cref="SolratiaException">Response-Datei fehlt oder hat zu wenig Daten</exception>
        private void ValidateResponseFile(string file)
        {
            // A missing file throws ResponseFileNotExists with the path as message argument.
            if (!_fileSystem.FileExists(file))
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ResponseFileNotExists, new object[] { file }));
#pragma warning restore 618
            }
            // A zero-length file throws ResponseFileEmpty. Any positive length passes, even if the
            // content is not XML; that case is left to the reading loop.
            if (_fileSystem.FileLength(file) == 0)
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ResponseFileEmpty, new object[] { file }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// erzeugt die Response-Type-Tabelle
        /// </summary>
        /// <param name="type">Type für Response</param>
        /// <param name="komServerType">Komserver-Type für Responses</param>
        /// <returns>Tabelle der möglichen Response-Types</returns>
        private Dictionary<Type, eKomServerType> GetReponseDictonary(Type type, eKomServerType komServerType)
        {
            // A new dictionary is built per call, so the shared maps are never changed. Add cannot
            // hit a duplicate key, because the four maps hold different classes.
            Dictionary<Type, eKomServerType> dictResponseTypes = new Dictionary<Type, eKomServerType>();

            foreach (KeyValuePair<Type, eKomServerType> typeError in _eXTraResponseErrorTypes)
            {
                if (typeError.Value == komServerType)
                {
                    dictResponseTypes.Add(typeError.Key, typeError.Value);
                }
            }

            // At most one of the three kind checks can match, since type is compared by equality;
            // for any other type only the error classes are returned.
            if (type == typeof(eXTra.Melden.Response.eXTraSendReponse))
            {
                foreach (KeyValuePair<Type, eKomServerType> typeSend in _eXTraResponseSendTypes)
                {
                    if (typeSend.Value == komServerType)
                    {
                        dictResponseTypes.Add(typeSend.Key, typeSend.Value);
                    }
                }

            }

            if (type == typeof(eXTra.Statusanfrage.Response.eXTraStatusQueryResponse))
            {
                foreach (KeyValuePair<Type, eKomServerType> typeStatusQuery in _eXTraResponseStatusQueryTypes)
                {
                    if (typeStatusQuery.Value == komServerType)
                    {
                        dictResponseTypes.Add(typeStatusQuery.Key, typeStatusQuery.Value);
                    }
                }
            }

            if (type == typeof(eXTra.Quittung.Response.eXTraReceiptReponse))
            {
                foreach (KeyValuePair<Type, eKomServerType> typeReceipt in _eXTraResponseReceiptTypes)
                {
                    if (typeReceipt.Value == komServerType)
                    {
                        dictResponseTypes.Add(typeReceipt.Key, typeReceipt.Value);
                    }
                }
            }
            // Example: eXTraSendReponse with Gkv gives two entries, eXTraResponseErrorKomServer
            // and eXTraResponseSendKomServer.
            return dictResponseTypes;
        }

        /// <summary>
        /// liest eine Sende-Reponse-Datei
        /// </summary>
        /// <param name="responseObject">Sende-Reponse-Datei-Objekt</param>
        /// <param name="komServerType">Komserver-Type für Sende-Response</param>
        /// <returns>gelesene Sende-Response-Datei</returns>
        private eXTra.Melden.Response.eXTraSendReponse ReadSendReponse(object responseObject, eKomServerType komServerType)
        {
            // Starts as null, so a null result from the server generator passes through without
            // post-processing.
            eXTra.Melden.Response.eXTraSendReponse response = null;
            // The object has already been deserialized; the matching server's generator converts
            // it into the common send response.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    eXTraGeneratorKomServer genStatusQuery = new eXTraGeneratorKomServer(_fileSystem);
                    // Gkv is converted by eXTraGeneratorKomServer. Its ReadResponse gets the
                    // deserialized object, not the file.
                    response = genStatusQuery.ReadResponse<eXTra.Melden.Response.eXTraSendReponse>(responseObject);
                    break;

                case eKomServerType.DrvSofort:
                    eXTraGeneratorDsrv genResponse = new eXTraGeneratorDsrv(_fileSystem);
                    response = genResponse.ReadResponse<eXTra.Melden.Response.eXTraSendReponse>(responseObject);
                    break;

                case eKomServerType.DsvvAg:
                    eXTraGeneratorDsvv genDSVV = new eXTraGeneratorDsvv(_fileSystem);
                    response = genDSVV.ReadResponse<eXTra.Melden.Response.eXTraSendReponse>(responseObject);
                    break;

                case eKomServerType.DsvvEuBp:
                    eXTraGeneratoreuBP genGeneratoreuBP = new eXTraGeneratoreuBP(_fileSystem);
                    response = genGeneratoreuBP.ReadResponse<eXTra.Melden.Response.eXTraSendReponse>(responseObject);
                    break;

                case eKomServerType.RvBEA:
                    eXTraGeneratorRvBEA genGeneratorRvBEA = new eXTraGeneratorRvBEA(_fileSystem);
                    response = genGeneratorRvBEA.ReadResponse<eXTra.Melden.Response.eXTraSendReponse>(responseObject);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerTypeUnknown, new object[] { komServerType }));
#pragma warning restore 618
            }

            // Post-processing runs only on a non-null result. IsTestData mirrors the
            // configuration, and when an error part exists, IsTechnicalError records whether the
            // raw object was one of the error classes.
            if (response != null)
            {
                response.IsTestData = _configuration.IsQsSystem;

                if (response.ErrorReponse != null)
                {
                    // Example: if the file was read as eXTraResponseErrorDsrv and the converted
                    // response carries an ErrorReponse, IsTechnicalError becomes true; if it was
                    // read as eXTraResponseSendDsrv, it becomes false.
                    response.ErrorReponse.IsTechnicalError = SetTechnicalError(responseObject);
                }
            }

            return response;
        }

        /// <summary>
        /// liest eine Statusanfrage-Reponse-Datei
        /// </summary>
        /// <param name="responseObject">Statusanfrage-Reponse-Datei-Objekt</param>
        /// <param name="komServerType">Komserver-Type für Statusanfrage-Response</param>
        /// <returns>gelesene Statusanfrage-Response-Datei</returns>
        private eXTra.Statusanfrage.Response.eXTraStatusQueryResponse ReadStatusQueryReponse(object responseObject, eKomServerType komServerType)
        {
            eXTra.Statusanfrage.Response.eXTraStatusQueryResponse response = null;
            // Same flow as ReadSendReponse, converting into eXTraStatusQueryResponse; an unknown
            // server throws eXTraGeneratorKomServerTypeUnknown.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    eXTraGeneratorKomServer genStatusQuery = new eXTraGeneratorKomServer(_fileSystem);
                    response = genStatusQuery.ReadResponse<eXTra.Statusanfrage.Response.eXTraStatusQueryResponse>(responseObject);
                    break;

                case eKomServerType.DrvSofort:
                    eXTraGeneratorDsrv genResponse = new eXTraGeneratorDsrv(_fileSystem);
                    response = genResponse.ReadResponse<eXTra.Statusanfrage.Response.eXTraStatusQueryResponse>(responseObject);
                    break;

                case eKomServerType.DsvvAg:
                    eXTraGeneratorDsvv genDSVV = new eXTraGeneratorDsvv(_fileSystem);
                    response = genDSVV.ReadResponse<eXTra.Statusanfrage.Response.eXTraStatusQueryResponse>(responseObject);
                    break;

                case eKomServerType.DsvvEuBp:
                    eXTraGeneratoreuBP genGeneratoreuBP = new eXTraGeneratoreuBP(_fileSystem);
                    response = genGeneratoreuBP.ReadResponse<eXTra.Statusanfrage.Response.eXTraStatusQueryResponse>(responseObject);
                    break;

                case eKomServerType.RvBEA:
                    eXTraGeneratorRvBEA genGeneratorRvBEA = new eXTraGeneratorRvBEA(_fileSystem);
                    response = genGeneratorRvBEA.ReadResponse<eXTra.Statusanfrage.Response.eXTraStatusQueryResponse>(responseObject);
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.eXTraGeneratorKomServerTypeUnknown, new object[] { komServerType }));
#pragma warning restore 618
            }

            // Same post-processing as the send reader: test-data flag from configuration,
            // technical-error flag only when an error part is present.
            if (response != null)
            {
                response.IsTestData = _configuration.IsQsSystem;

                if (response.ErrorReponse != null)
                {
                    response.ErrorReponse.IsTechnicalError = SetTechnicalError(responseObject);
                }
            }

            return response;
        }

        /// <summary>
        /// liest eine Quittungs-Reponse-Datei
        /// </summary>
        /// <param name="responseObject">Quittungs-Reponse-Datei-Objekt</param>
        /// <param name="komServerType">Komserver-Type für Quittungs-Response</param>
        /// <returns>gelesene Quittungs-Response-Datei</returns>
        private eXTra.Quittung.Response.eXTraReceiptReponse ReadReceiptReponse(object responseObject, eKomServerType komServerType)
        {
            // Left unassigned on purpose: every case either assigns it or throws, which satisfies
            // definite assignment.
            eXTra.Quittung.Response.eXTraReceiptReponse response;
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    eXTraGeneratorKomServer genStatusQuery = new eXTraGeneratorKomServer(_fileSystem);
                    response = genStatusQuery.ReadResponse<eXTra.Quittung.Response.eXTraReceiptReponse>(responseObject);
                    break;

                case eKomServerType.DrvSofort:
                    eXTraGeneratorDsrv genResponse = new eXTraGeneratorDsrv(_fileSystem);
                    response = genResponse.ReadResponse<eXTra.Quittung.Response.eXTraReceiptReponse>(responseObject);
                    break;

                case eKomServerType.DsvvAg:
                    eXTraGeneratorDsvv genDSVV = new eXTraGeneratorDsvv(_fileSystem);
                    response = genDSVV.ReadResponse<eXTra.Quittung.Response.eXTraReceiptReponse>(responseObject);
                    break;

                case eKomServerType.DsvvEuBp:
                    eXTraGeneratoreuBP genGeneratoreuBP = new eXTraGeneratoreuBP(_fileSystem);
                    response = genGeneratoreuBP.ReadResponse<eXTra.Quittung.Response.eXTraReceiptReponse>(responseObject);
                    break;

                case eKomServerType.RvBEA:
                    eXTraGeneratorRvBEA genGeneratorRvBEA = new eXTraGeneratorRvBEA(_fileSystem);
                    response = genGeneratorRvBEA.ReadResponse<eXTra.Quittung.Response.eXTraReceiptReponse>(responseObject);
                    break;

                default:
                    // Unlike the send and status readers, an unknown server type here throws
                    // InvalidEnumArgumentException rather than SolratiaException, so callers
                    // catching only SolratiaException will not see it.
                    throw new InvalidEnumArgumentException(nameof(komServerType), (int)komServerType, typeof(eKomServerType));
            }

            if (response != null)
            {
                // Same post-processing as the other two readers.
                response.IsTestData = _configuration.IsQsSystem;

                if (response.ErrorReponse != null)
                {
                    response.ErrorReponse.IsTechnicalError = SetTechnicalError(responseObject);
                }
            }
            return response;
        }

        /// <summary>
        /// eventuell vorhande Fehlerinformationen prüfen
        /// </summary>
        /// <param name="responseObject">Error-Reponse-Objekt</param>
        /// <returns>befindet sich ein Fehlerelement in der Datei</returns>
        private static bool SetTechnicalError(object responseObject)
        {
            // Returns true when the object is, or derives from, any of the nine classes in
            // _eXTraResponseErrorTypes. The checks are independent, so their order has no effect;
            // a new error class must be added both to that map and to this list.
            if (responseObject is eXTra.KomServer.eXTraResponseErrorKomServer)
            {
                return true;
            }
            if (responseObject is eXTra.DSRV.eXTraResponseTechnicalErrorDsrv)
            {
                return true;
            }
            if (responseObject is eXTra.DSRV.eXTraResponseErrorDsrv)
            {
                return true;
            }
            if (responseObject is eXTra.DSVV.eXTraResponseTechnicalErrorDsvv)
            {
                return true;
            }
            if (responseObject is eXTra.DSVV.eXTraResponseErrorDsvv)
            {
                return true;
            }
            if (responseObject is eXTra.euBp.eXTraResponseTechnicalErroreuBP)
            {
                return true;
            }
            if (responseObject is eXTra.euBp.eXTraResponseErroreuBP)
            {
                return true;
            }
            if (responseObject is eXTra.rvBEA.eXTraResponseTechnicalErrorRvBEA)
            {
                return true;
            }
            if (responseObject is eXTra.rvBEA.eXTraResponseErrorRvBEA)
            {
                return true;
            }

            // Any success class, such as a send, status-query or receipt response, gives false.
            return false;
        }

        /// <summary>
        /// ermittelt die Dateigröße inclusive eXTra-Metadaten und eXTra-eNvelope
        /// </summary>
        /// <param name="fileSize">Dateigröße des Anhang</param>
        /// <returns>Dateigröße inclusive eXTra-Metadaten und eXTra-eNvelope</returns>
        public long GetFileSizeExtraSending(long fileSize)
        {
            // Adds a fixed 9192 bytes to the attachment size. Example: 1,000,000 gives 1,009,192,
            // and 0 gives 9192.
            return fileSize + 9192L;
        }

        /// <summary>
        /// erzeugt den Quittungs-Request
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="komServer">aktuelle Parameter für den Komserver</param>
        /// <param name="lstResponseId">ID's der Responses</param>
        /// <param name="komServerCommunication">aktuelle Kommunikationsparameter</param>
        /// <param name="innerFile">Innere Datei für Transport</param>
        /// <param name="confirmationOfReceipt">Quittungs-Request-Objekt</param>
        /// <returns>Generierter Quittungs-Request</returns>
        public eXTra.Quittung.Request.eXTraReceiptRequest GenReceiptRequest(int mandantId, KomServer komServer, List<eXTra.Quittung.Request.eXTraPropertySetValue> lstResponseId,
            KomServerCommunication komServerCommunication, string innerFile, out eXTra.Quittung.Request.eXTraConfirmationOfReceipt confirmationOfReceipt)
        {
            // The order of these steps matters: the confirmation is built, then written to
            // innerFile, and only then is the request object created. The caller gets the
            // confirmation through the out parameter and the request through the return value.
            confirmationOfReceipt = CreateConfirmationOfReceipt(mandantId, komServer, lstResponseId);
            // The server type passed here must be the one used to build confirmationOfReceipt,
            // because the writer downcasts it to that server's class.
            WriteDataXmlConfirmationOfReceipt(mandantId, confirmationOfReceipt, innerFile, komServer.KomServerType);
            return GetNewRequestForKomServer(mandantId, komServer.KomServerType);
        }

        /// <summary>
        /// erzeugt eine Ausprägung der Quittungs-Klasse
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="komServer">aktuelle Parameter für den Komserver</param>
        /// <param name="lstResponseId">ID's der Responses</param>
        /// <returns>Ausprägung der Quittungs-Klasse</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private eXTra.Quittung.Request.eXTraConfirmationOfReceipt CreateConfirmationOfReceipt(int mandantId, KomServer komServer, List<eXTra.Quittung.Request.eXTraPropertySetValue> lstResponseId)
        {
            // Gkv and DsvvEuBp get their own subclasses, while DrvSofort, DsvvAg and RvBEA share
            // the base class. All five carry a property set named by GetReceiptPropertySetNameUri,
            // with the given response IDs as values.
            switch (komServer.KomServerType)
            {
                case eKomServerType.Gkv:
                    return new eXTra.KomServer.Quittung.eXTraConfirmationOfReceiptKomServer
                    {
                        PropertySet = new eXTra.Quittung.Request.eXTraPropertySet { Name = GetReceiptPropertySetNameUri(komServer.KomServerType), Values = lstResponseId }
                    };

                case eKomServerType.DrvSofort:
                case eKomServerType.DsvvAg:
                case eKomServerType.RvBEA:
                    // These three servers use the plain base class, which the writer serializes
                    // without a cast.
                    return new eXTra.Quittung.Request.eXTraConfirmationOfReceipt
                    {
                        PropertySet = new eXTra.Quittung.Request.eXTraPropertySet { Name = GetReceiptPropertySetNameUri(komServer.KomServerType), Values = lstResponseId }
                    };

                case eKomServerType.DsvvEuBp:
                    return new eXTra.euBp.Quittung.eXTraConfirmationOfReceiptEuBp
                    {
                        PropertySet = new eXTra.Quittung.Request.eXTraPropertySet { Name = GetReceiptPropertySetNameUri(komServer.KomServerType), Values = lstResponseId }
                    };

                default:
#pragma warning disable 618
                    // An unknown server type throws ReceiptRequestKomServerTypeUnknown with the
                    // client ID attached as ExtraInformation.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ReceiptRequestKomServerTypeUnknown, new object[] { komServer.KomServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
        }

        /// <summary>
        /// liefert die Versanddaten für die Quittungsanfrage
        /// </summary>
        /// <param name="komServerType">Komserver-Type</param>
        /// <returns>Versanddaten für die Quittungsanfrage</returns>
        [SuppressMessage("ReSharper", "CommentTypo")]
        private string GetReceiptPropertySetNameUri(eKomServerType komServerType)
        {
            // All five known servers share one property-set name; only a value outside them
            // reaches the PropertySetNameUnknown throw.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                case eKomServerType.DrvSofort:
                case eKomServerType.DsvvAg:
                case eKomServerType.DsvvEuBp:
                case eKomServerType.RvBEA:
                    // The ResponseID property URI that also filters the status query in SetQuery.
                    return "http://www.extra-standard.de/property/ResponseID";

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.PropertySetNameUnknown, new object[] { komServerType }));
#pragma warning restore 618
            }
        }

        /// <summary>
        /// erzeugt die Quittungs-Daten
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="query">aktuelle Parameter für den Komserver</param>
        /// <param name="file">Datei für Quittungs-Daten</param>
        /// <param name="komServerType">Komserver-Type</param>
        [SuppressMessage("ReSharper", "CommentTypo")]
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private void WriteDataXmlConfirmationOfReceipt(int mandantId, eXTra.Quittung.Request.eXTraConfirmationOfReceipt query, string file, eKomServerType komServerType)
        {
            // Each case serializes the confirmation as the class CreateConfirmationOfReceipt
            // produced for that server, with that object's own namespaces. For Gkv and DsvvEuBp
            // the downcast throws InvalidCastException if query is only the base class.
            Xml xml = new Xml(_fileSystem);

            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    eXTra.KomServer.Quittung.eXTraConfirmationOfReceiptKomServer receiptKomServer = (eXTra.KomServer.Quittung.eXTraConfirmationOfReceiptKomServer)query;
                    // The declared type passed to FileWrite is the subclass, so its extra members
                    // are included in the output.
                    xml.FileWrite(file, typeof(eXTra.KomServer.Quittung.eXTraConfirmationOfReceiptKomServer), receiptKomServer, receiptKomServer.GetNameSpaces());
                    break;

                case eKomServerType.DrvSofort:
                    eXTra.Quittung.Request.eXTraConfirmationOfReceipt receiptDsrv = query;
                    xml.FileWrite(file, typeof(eXTra.Quittung.Request.eXTraConfirmationOfReceipt), receiptDsrv, receiptDsrv.GetNameSpaces());
                    break;

                case eKomServerType.DsvvAg:
                    eXTra.Quittung.Request.eXTraConfirmationOfReceipt receiptDsvv = query;
                    xml.FileWrite(file, typeof(eXTra.Quittung.Request.eXTraConfirmationOfReceipt), receiptDsvv, receiptDsvv.GetNameSpaces());
                    break;

                case eKomServerType.DsvvEuBp:
                    eXTra.euBp.Quittung.eXTraConfirmationOfReceiptEuBp receipteuBP = (eXTra.euBp.Quittung.eXTraConfirmationOfReceiptEuBp)query;
                    xml.FileWrite(file, typeof(eXTra.euBp.Quittung.eXTraConfirmationOfReceiptEuBp), receipteuBP, receipteuBP.GetNameSpaces());
                    break;

                case eKomServerType.RvBEA:
                    eXTra.Quittung.Request.eXTraConfirmationOfReceipt receiptRvBEA = query;
                    xml.FileWrite(file, typeof(eXTra.Quittung.Request.eXTraConfirmationOfReceipt), receiptRvBEA, receiptRvBEA.GetNameSpaces());
                    break;

                default:
#pragma warning disable 618
                    // Same error code and ExtraInformation as CreateConfirmationOfReceipt for an
                    // unknown server.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ReceiptRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
        }

        /// <summary>
        /// liefert eine Komserver-abhängige Klasse für die Requestdaten
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="komServerType">Komserver-Type</param>
        /// <returns>Komserver-abhängige Klasse für die Requestdaten</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private static eXTra.Quittung.Request.eXTraReceiptRequest GetNewRequestForKomServer(int mandantId, eKomServerType komServerType)
        {
            // Returns a new receipt request object of the server's class, with no properties set
            // here; the confirmation data lives only in the file that was written earlier.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    // Each type matches the request class that GenRequest picks for
                    // ConfirmationOfReceipt on the same server.
                    return new eXTra.KomServer.Quittung.eXTraRequestReceiptKomServer();

                case eKomServerType.DrvSofort:
                    return new eXTra.DSRV.Quittung.eXTraRequestReceiptDsrv();

                case eKomServerType.DsvvAg:
                    return new eXTra.DSVV.Quittung.eXTraRequestReceiptDsvv();

                case eKomServerType.DsvvEuBp:
                    return new eXTra.euBp.Quittung.eXTraRequestReceipteuBP();

                case eKomServerType.RvBEA:
                    return new eXTra.rvBEA.Quittung.eXTraRequestReceiptRvBEA();

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ReceiptRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
        }

        /// <summary>
        /// erzeugt den Statusabfrage-Request
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="mandantDirectory">MandantenID für Request</param>
        /// <param name="dav">angeforderte Datenannahme</param>
        /// <param name="verfahren">angeforderte Verfahren</param>
        /// <param name="komServer">aktuelle Parameter für den Komserver</param>
        /// <param name="queryFile">Datei für Query-Parameter</param>
        /// <param name="query">Abfrage-Request</param>
        /// <returns>Generierter Statusanfrage-Request</returns>
        public eXTra.Statusanfrage.Request.eXTraStatusQueryRequest GenStatusQueryRequest(int mandantId, string mandantDirectory, string dav, string verfahren,
            CompleteKomServer komServer, string queryFile, object query)
        {
            // A positive MaximumCount becomes its decimal text and anything else an empty string.
            // Example: 50 gives "50", while 0 or -1 gives "". The server type is read through the
            // KomServer view of komServer.
            eXTra.Statusanfrage.Request.eXTraDataRequestQuery req = GenDataRequestQuery(mandantId, query, komServer.CommunicationSettingsStatusQuery.MaximumCount > 0 
                ? komServer.CommunicationSettingsStatusQuery.MaximumCount.ToString() : string.Empty, ((KomServer)komServer).KomServerType);
            // The filled data request is written to queryFile before this method returns.
            WriteDataXmlFile(req, queryFile, ((KomServer)komServer).KomServerType);

            // The returned object is a new base-class request with no properties set here; the
            // query reaches the server only through queryFile.
            return new eXTra.Statusanfrage.Request.eXTraStatusQueryRequest();
        }

        /// <summary>
        /// generiert die Query-Standard-Belegung
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="receiver">angeforderte Datenannahme</param>
        /// <param name="verfahren">angeforderte Verfahren</param>
        /// <param name="komServerType">aktuelle Parameter für den Komserver</param>
        /// <returns>Abfrage-Request-Query-Objekt</returns>
        public object GenQuery(int mandantId, string receiver, string verfahren, eKomServerType komServerType)
        {
            // The query object is created before the parameters are checked, so an unknown server
            // type is reported ahead of an invalid receiver or procedure.
            object query = GetQueryType(mandantId, komServerType);
            QueryParamsValid(mandantId, receiver, verfahren);

            // SetQuery adds a ResponseID greater-than-0 argument for every server except Gkv.
            query = SetQuery(query, komServerType);

            // When both filters are "*", no further arguments are added. Example: DrvSofort with
            // "*" and "*" returns one ResponseID argument, while Gkv returns an empty list.
            if (string.Compare(receiver, "*", StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(verfahren, "*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                switch (komServerType)
                {
                    case eKomServerType.Gkv:
                        // The Gkv cast only checks the type; the same object is returned in both
                        // branches.
                        return (eXTra.KomServer.Statusanfrage.eXTraQueryKomServer)query;

                    case eKomServerType.DrvSofort:
                    case eKomServerType.DsvvAg:
                    case eKomServerType.DsvvEuBp:
                    case eKomServerType.RvBEA:
                        return query;

                    default:
#pragma warning disable 618
                        throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                        {
                            ExtraInformation = mandantId
                        });
                }
            }

            // Only Gkv turns a receiver other than "*" into a ReceiverID argument; for the other
            // servers this call leaves the query unchanged.
            query = SetQueryDatenannahmestelle(query, komServerType, receiver, mandantId);

            // A "*" procedure adds no procedure filter. Example: Gkv with receiver "12345678" and
            // procedure "abc" ends with ReceiverID = 12345678 and Procedure = ABC.
            if (string.Compare(verfahren, "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                query = SetQueryVerfahren(query, komServerType, verfahren, mandantId);
            }

            return query;


        }

        /// <summary>
        /// setzt den Wert für die Datenannagestelle
        /// </summary>
        /// <param name="query">Query-Objekt</param>
        /// <param name="komServerType">Komserver</param>
        /// <param name="receiver">Datenannahmestelle</param>
        /// <param name="mandantId">MandantID</param>
        /// <returns>gefülltes Query-Objekt</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private static object SetQueryDatenannahmestelle(object query, eKomServerType komServerType, string receiver, int mandantId)
        {
            // A "*" receiver returns at once, before the server type is checked.
            if (string.Compare(receiver, "*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return query;
            }

            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    ((eXTra.KomServer.Statusanfrage.eXTraQueryKomServer)query).Argumente.Add(new eXTra.KomServer.Statusanfrage.eXTraQueryArgumentKomServer
                    {
                        PropertyId = "http://www.extra-standard.de/property/ReceiverID",
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = receiver }
                    });
                    break;

                case eKomServerType.DrvSofort:
                case eKomServerType.DsvvAg:
                case eKomServerType.DsvvEuBp:
                // These servers take no receiver argument; the value has passed the length check
                // but is not sent.
                case eKomServerType.RvBEA:
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }

            return query;
        }

        /// <summary>
        /// setzt den Wert für die Verfahren
        /// </summary>
        /// <param name="query">Query-Objekt</param>
        /// <param name="komServerType">Komserver</param>
        /// <param name="verfahren">anzufragendes Verfahren</param>
        /// <param name="mandantId">MandantenID</param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private object SetQueryVerfahren(object query, eKomServerType komServerType, string verfahren, int mandantId)
        {
            switch (komServerType)
            {
                // The procedure is upper-cased with ConstantSolratiaCommon.CultureInfo for Gkv,
                // DrvSofort and DsvvAg, so "abc" and "ABC" produce the same filter.
                case eKomServerType.Gkv:
                    ((eXTra.KomServer.Statusanfrage.eXTraQueryKomServer)query).Argumente.Add(new eXTra.KomServer.Statusanfrage.eXTraQueryArgumentKomServer
                    {
                        PropertyId = "http://www.extra-standard.de/property/Procedure",
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = verfahren.ToUpper(ConstantSolratiaCommon.CultureInfo) }
                    });
                    break;

                case eKomServerType.DrvSofort:
                    ((eXTra.DSRV.Statusanfrage.eXTraQueryDsrv)query).Argumente.Add(new eXTra.DSRV.Statusanfrage.eXTraQueryArgumentDsrv
                    {
                        PropertyId = "http://www.extra-standard.de/property/Procedure",
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = verfahren.ToUpper(ConstantSolratiaCommon.CultureInfo) }
                    });
                    break;

                case eKomServerType.DsvvAg:
                    ((eXTra.DSVV.Statusanfrage.eXTraQueryDsvv)query).Argumente.Add(new eXTra.DSVV.Statusanfrage.eXTraQueryArgumentDSVV
                    {
                        PropertyId = "http://www.extra-standard.de/property/Procedure",
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = verfahren.ToUpper(ConstantSolratiaCommon.CultureInfo) }
                    });
                    break;

                // For DsvvEuBp the procedure text itself is not sent; it only chooses one of two
                // data-type URIs.
                case eKomServerType.DsvvEuBp:
                    // "EBE" in any letter case selects the lohngehalt URI; every other value, such
                    // as "FIBU" or "xyz", selects the fibu URI.
                    string datatype = string.Compare(verfahren, "EBE", StringComparison.OrdinalIgnoreCase) == 0
                        ? "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit"
                        : "http://www.extra-standard.de/datatypes/eubp-fibu/quit";

                    ((eXTra.euBp.Statusanfrage.eXTraQueryEuBp)query).Argumente.Add(new eXTra.euBp.Statusanfrage.eXTraQueryArgumentEuBp
                    {
                        PropertyId = "http://www.extra-standard.de/property/DataType", //eindeutige Schlüssel des Schemas "Datatype" um übermittelten XML-Datentyp aus dem emPfang zu filtern
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = datatype }
                    });
                    break;

                // RvBEA sends the procedure unchanged as a DataType value, not a Procedure value,
                // so its letter case is kept.
                case eKomServerType.RvBEA:
                    ((eXTra.rvBEA.Statusanfrage.eXTraQueryRvBEA)query).Argumente.Add(new eXTra.rvBEA.Statusanfrage.eXTraQueryArgumentRvBEA
                    {
                        PropertyId = "http://www.extra-standard.de/property/DataType",
                        PropertyValueEqual = new eXTra.eXTraPropertyValue { Value = verfahren }
                    });
                    break;

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
            return query;
        }

        /// <summary>
        /// setzt die Correlation
        /// </summary>
        /// <param name="query">Query-Objekt</param>
        /// <param name="komServerType">Komserver</param>
        /// <returns>gefülltes Query-Objekt</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private static object SetQuery(object query, eKomServerType komServerType)
        {
            // Gkv has no case and falls through, leaving the query unchanged. DsvvAg and RvBEA
            // also set Type and Event, with the SendData event for DsvvAg and the RequestData
            // event for RvBEA.
            switch (komServerType)
            {
                case eKomServerType.DrvSofort:
                    ((eXTra.DSRV.Statusanfrage.eXTraQueryDsrv)query).Argumente.Add(new eXTra.DSRV.Statusanfrage.eXTraQueryArgumentDsrv
                    {
                        PropertyId = "http://www.extra-standard.de/property/ResponseID",
                        PropertyValueGreaterThen = new eXTra.eXTraPropertyValue { Value = "0" }
                    });
                    break;

                case eKomServerType.DsvvAg:
                    ((eXTra.DSVV.Statusanfrage.eXTraQueryDsvv)query).Argumente.Add(new eXTra.DSVV.Statusanfrage.eXTraQueryArgumentDSVV
                    {
                        PropertyId = "http://www.extra-standard.de/property/ResponseID",
                        Type = "xs:string", //Pflichtfeld nur für DSVV
                        Event = "http://www.extra-standard.de/event/SendData", //Pflichtfeld nur für DSVV
                        PropertyValueGreaterThen = new eXTra.eXTraPropertyValue { Value = "0" }
                    });
                    break;

                case eKomServerType.DsvvEuBp:
                    ((eXTra.euBp.Statusanfrage.eXTraQueryEuBp)query).Argumente.Add(new eXTra.euBp.Statusanfrage.eXTraQueryArgumentEuBp
                    {
                        PropertyId = "http://www.extra-standard.de/property/ResponseID",
                        PropertyValueGreaterThen = new eXTra.eXTraPropertyValue { Value = "0" }
                    });
                    break;

                case eKomServerType.RvBEA:
                    ((eXTra.rvBEA.Statusanfrage.eXTraQueryRvBEA)query).Argumente.Add(new eXTra.rvBEA.Statusanfrage.eXTraQueryArgumentRvBEA
                    {
                        PropertyId = "http://www.extra-standard.de/property/ResponseID",
                        Type = "xs:string",
                        Event = "http://www.extra-standard.de/event/RequestData",
                        PropertyValueGreaterThen = new eXTra.eXTraPropertyValue { Value = "0" }
                    });
                    break;
            }
            return query;
        }

        /// <summary>
        /// erzeugt ein korrespondierendes Query-Objekt für den Komserver
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="komServerType">KomServer</param>
        /// <returns>Query-Objekt für den Komserver</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private object GetQueryType(int mandantId, eKomServerType komServerType)
        {
            // Every query starts with an empty, non-null Argumente list, so the setters can call
            // Add without a null check.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    return new eXTra.KomServer.Statusanfrage.eXTraQueryKomServer {Argumente = new List<eXTra.KomServer.Statusanfrage.eXTraQueryArgumentKomServer>()};

                case eKomServerType.DrvSofort:
                    return new eXTra.DSRV.Statusanfrage.eXTraQueryDsrv {Argumente = new List<eXTra.DSRV.Statusanfrage.eXTraQueryArgumentDsrv>()};

                case eKomServerType.DsvvAg:
                    return new eXTra.DSVV.Statusanfrage.eXTraQueryDsvv {Argumente = new List<eXTra.DSVV.Statusanfrage.eXTraQueryArgumentDSVV>()};

                case eKomServerType.DsvvEuBp:
                    // The euBp query class is the one SetQuery and SetQueryVerfahren cast to for
                    // DsvvEuBp.
                    return new eXTra.euBp.Statusanfrage.eXTraQueryEuBp { Argumente = new List<eXTra.euBp.Statusanfrage.eXTraQueryArgumentEuBp>() };

                case eKomServerType.RvBEA:
                    return new eXTra.rvBEA.Statusanfrage.eXTraQueryRvBEA {Argumente = new List<eXTra.rvBEA.Statusanfrage.eXTraQueryArgumentRvBEA>()};

                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
        }

        /// <summary>
        /// validiert die Query-Parameter
        /// </summary>
        /// <param name="mandantId">MandantenID</param>
        /// <param name="datenannahmestelle">Datenannahmestellen-Filter</param>
        /// <param name="verfahren">Verfahrens-Filter</param>
        internal void QueryParamsValid(int mandantId, string datenannahmestelle, string verfahren)
        {
            // Checks run in this order: receiver empty, receiver length, procedure empty,
            // procedure length. The first failure throws, and every throw carries mandantId as
            // ExtraInformation; null counts as empty, so the later Length reads never see null.
            if (string.IsNullOrEmpty(datenannahmestelle))
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestQueryDavEmpty)
#pragma warning restore 618
                {
                    ExtraInformation = mandantId
                });
            }

            // A receiver other than "*" must be exactly 8 characters long. Example: "12345678"
            // passes, while "1234567" and "123456789" throw StatusRequestQueryDavInvalid.
            if (string.Compare(datenannahmestelle, "*", StringComparison.OrdinalIgnoreCase) != 0
                && datenannahmestelle.Length != 8)
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestQueryDavInvalid, new object[] { datenannahmestelle })
#pragma warning restore 618
                {
                    ExtraInformation = mandantId
                });
            }

            if (string.IsNullOrEmpty(verfahren))
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestQueryVerfahrenEmpty)
#pragma warning restore 618
                {
                    ExtraInformation = mandantId
                });
            }

            // A procedure other than "*" may have 1 to 20 characters; 21 or more throws
            // StatusRequestQueryVerfahrenInvalid.
            if (string.Compare(verfahren, "*", StringComparison.OrdinalIgnoreCase) != 0
                && verfahren.Length > 20)
            {
#pragma warning disable 618
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestQueryVerfahrenInvalid, new object[] { verfahren })
#pragma warning restore 618
                {
                    ExtraInformation = mandantId
                });
            }
        }

        /// <summary>
        /// liefert ein Komserver-abhängige Requestdaten für den Statusabfrage-Request
        /// </summary>
        /// <param name="mandantId">MandantID</param>
        /// <param name="query">Query-Objekt</param>
        /// <param name="maximumPackages">Anzahl zulässiger Ergenisdaten</param>
        /// <param name="komServerType">Komserver</param>
        /// <returns>gefüllte Komserver-abhängige Datenstruktur</returns>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private eXTra.Statusanfrage.Request.eXTraDataRequestQuery GenDataRequestQuery(int mandantId, object query, string maximumPackages, eKomServerType komServerType)
        {
            // Wraps the query in the server's data-request class. Gkv does not use
            // maximumPackages, DsvvEuBp stores it as MaximumMessages, and the other three store it
            // as MaximumPackages. A cast throws InvalidCastException if the query was built for a
            // different server.
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    return new eXTra.KomServer.Statusanfrage.eXTraDataRequestQueryKomServer
                    {
                        QueryKomServer = (eXTra.KomServer.Statusanfrage.eXTraQueryKomServer)query
                    };

                case eKomServerType.DrvSofort:
                    // The value is stored even when it is an empty string.
                    return new eXTra.DSRV.Statusanfrage.eXTraDataRequestQueryDsrv
                    {
                        QueryDsrv = (eXTra.DSRV.Statusanfrage.eXTraQueryDsrv)query,
                        MaximumPackages = new eXTra.Statusanfrage.Request.eXTraMaximumPackages
                        {
                            Value = maximumPackages
                        }
                    };

                case eKomServerType.DsvvAg:
                    return new eXTra.DSVV.Statusanfrage.eXTraDataRequestQueryDsvv
                    {
                        QueryDsvv = (eXTra.DSVV.Statusanfrage.eXTraQueryDsvv)query,
                        MaximumPackages = new eXTra.Statusanfrage.Request.eXTraMaximumPackages
                        {
                            Value = maximumPackages
                        }
                    };

                case eKomServerType.DsvvEuBp:
                    // DsvvEuBp uses the MaximumMessages element in place of MaximumPackages,
                    // filled with the same string.
                    return new eXTra.euBp.Statusanfrage.eXTraDataRequestQueryEuBp
                    {
                        QueryEuBp = (eXTra.euBp.Statusanfrage.eXTraQueryEuBp)query,
                        MaximumMessages = new eXTra.Statusanfrage.Request.eXTraMaximumMessages
                        {
                            Value = maximumPackages
                        }
                    };

                case eKomServerType.RvBEA:
                    return new eXTra.rvBEA.Statusanfrage.eXTraDataRequestQueryRvBEA
                    {
                        QueryRvBEA = (eXTra.rvBEA.Statusanfrage.eXTraQueryRvBEA)query,
                        MaximumPackages = new eXTra.Statusanfrage.Request.eXTraMaximumPackages
                        {
                            Value = maximumPackages
                        }
                    };


                default:
#pragma warning disable 618
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.StatusRequestKomServerTypeUnknown, new object[] { komServerType })
#pragma warning restore 618
                    {
                        ExtraInformation = mandantId
                    });
            }
        }

        /// <summary>
        /// schreibt die Komserver-abhängige Requestdaten in eine generische Datei
        /// </summary>
        /// <param name="query">Generische Datenstruktur für den Statusabfrage-Request</param>
        /// <param name="file">Datei-Objekt</param>
        /// <param name="komServerType">Komserver</param>
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private void WriteDataXmlFile(eXTra.Statusanfrage.Request.eXTraDataRequestQuery query, string file, eKomServerType komServerType)
        {
            // Each case downcasts to the class GenDataRequestQuery made for that server and
            // serializes it under that exact type, with its own namespaces.
            Xml xml = new Xml(_fileSystem);
            switch (komServerType)
            {
                case eKomServerType.Gkv:
                    var kom = (eXTra.KomServer.Statusanfrage.eXTraDataRequestQueryKomServer)query;
                    xml.FileWrite(file, typeof(eXTra.KomServer.Statusanfrage.eXTraDataRequestQueryKomServer), kom, kom.GetNameSpaces());
                    break;

                case eKomServerType.DrvSofort:
                    eXTra.DSRV.Statusanfrage.eXTraDataRequestQueryDsrv drv = (eXTra.DSRV.Statusanfrage.eXTraDataRequestQueryDsrv)query;
                    xml.FileWrite(file, typeof(eXTra.DSRV.Statusanfrage.eXTraDataRequestQueryDsrv), drv, drv.GetNameSpaces());
                    break;

                case eKomServerType.DsvvAg:
                    eXTra.DSVV.Statusanfrage.eXTraDataRequestQueryDsvv dsvv = (eXTra.DSVV.Statusanfrage.eXTraDataRequestQueryDsvv)query;
                    xml.FileWrite(file, typeof(eXTra.DSVV.Statusanfrage.eXTraDataRequestQueryDsvv), dsvv, dsvv.GetNameSpaces());
                    break;

                case eKomServerType.DsvvEuBp:
                    eXTra.euBp.Statusanfrage.eXTraDataRequestQueryEuBp euBp = (eXTra.euBp.Statusanfrage.eXTraDataRequestQueryEuBp)query;
                    xml.FileWrite(file, typeof(eXTra.euBp.Statusanfrage.eXTraDataRequestQueryEuBp), euBp, euBp.GetNameSpaces());
                    break;

                case eKomServerType.RvBEA:
                    eXTra.rvBEA.Statusanfrage.eXTraDataRequestQueryRvBEA rvBEA = (eXTra.rvBEA.Statusanfrage.eXTraDataRequestQueryRvBEA)query;
                    xml.FileWrite(file, typeof(eXTra.rvBEA.Statusanfrage.eXTraDataRequestQueryRvBEA), rvBEA, rvBEA.GetNameSpaces());
                    break;

                default:
                    // An unknown server type throws a plain Exception here without an error code,
                    // unlike the SolratiaException used elsewhere in this class.
                    throw new Exception();
            }
        }
    }
}
