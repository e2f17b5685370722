/*
 * Builds a request from a message object, posts it over HTTP to a communication server and parses
 * the server's reply into an ExtraData result. Each of the four public methods runs the same
 * sequence. It creates the XML through the generator service, sends it through a new HttpTransfer
 * either as a stream or from a file, throws on a non-success HTTP status, and then hands the
 * response to the private Parse helper. Parse picks stream or file parsing by the UseStream flag
 * and copies the transfer's byte counts onto the parsed result. Nothing is kept between calls,
 * because the service and the transfer are built again for each call.
 */
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Functions;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLRATIA.ExtraGenerator.Generator
{
    /// <summary>
    /// Holds no fields, so each call runs on its own with the message object and server settings it
    /// is given.
    /// </summary>
    public static class Transfer
    {
        /// <summary>
        /// Erzeugt und liest das XML über den ExtraGeneratorService (ohne Protokollierung).
        /// </summary>
        private static ExtraGeneratorService Generator => new ExtraGeneratorService(NullLogger<ExtraGeneratorService>.Instance, new HttpTransfer(NullLogger<HttpTransfer>.Instance), new CorrelationIdImp());

        /// <summary>
        /// Liest die Antwort aus ResponseStream (UseStream) bzw. responseFile; die Bytezähler von
        /// extraData werden in das Ergebnis übernommen.
        /// </summary>
        private static ExtraData Parse(ExtraData extraData, KomServerType komServerType, string responseFile, Dictionary<string, MulipartFile> mtomFiles)
        {
            // The flag must match the mode used for sending: only stream mode sets ResponseStream,
            // so in file mode it stays null and the reply is read from responseFile instead.
            ExtraData result = extraData.UseStream
                ? Generator.ParseStream(extraData.ResponseStream, komServerType, extraData.IsTestData, mtomFiles)
                : Generator.ParseFile(responseFile, komServerType, extraData.IsTestData, mtomFiles);
            // The counters come from the HTTP transfer, not from parsing, so setting them after
            // parsing makes the transfer's counts replace whatever the parsed object carries.
            result.SentBytes = extraData.SentBytes;
            result.ReceivedBytes = extraData.ReceivedBytes;
            return result;
        }

        /// <summary>
        /// Sends an ExtraMeldung and returns the parsed reply together with the sent and received
        /// byte counts.
        /// </summary>
        public static ExtraData SendMeldung(ExtraMeldung data, HttpServerSettings httpServerSettings)
        {
            HttpTransfer httpTransfer = null;
            try
            {
                // Runs before any connection is made, so the XML is generated from data before the
                // request members are read for sending.
                Generator.CreateXml(data);
                // The same instance is queried after the send for status, HTTP version, byte
                // counts and MtomFiles, so all of these reads must go through this one object.
                httpTransfer = new HttpTransfer(NullLogger<HttpTransfer>.Instance) { ServerSettings = httpServerSettings };
                Stream responseStream = null;
                // In stream mode the reply comes back as a returned stream. In file mode it goes
                // to data.ResponseFile and the return value is not used.
                if (data.UseStream)
                    responseStream = httpTransfer.SendBinaryRequest(data.RequestStream, data.UseMtom, data.MtomFiles);
                else
                    httpTransfer.SendBinaryRequest(data.RequestFile, data.ResponseFile, data.UseMtom, data.MtomFiles);
                // On failure the message names the request file, URL, port, the server type's enum
                // description, the status code, the HTTP version and the server's error text. The
                // {6} slot inserts "\n" before and after "Information:". No parsing happens in
                // this case.
                if (!httpTransfer.IsSuccessStatusCode)
                    throw new ExtraGeneratorException(String.Format(@"Die Datei ""{0}"" kann nicht über ""{1}"" und Port {2} übertragen werden! Der Kommunikationsserver ""{3}"" liefert den HTTP-Status-Code ""{4}"". Zur Übertragung wurde die HTTP-Version ""{5}"" genutzt.{6}Information:{6}{7}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, ConvertX.GetEnumDescription(data.KomServerType), httpTransfer.GetHttpStatusCode(), httpTransfer.GetHttpVersion(), "\n", httpTransfer.GetHttpResponseError()));
                // Gathers what Parse needs: counters from the transfer, the test-data flag and
                // stream mode from the message, and the reply stream, which stays null in file
                // mode.
                ExtraData extraData = new ExtraData() { SentBytes = httpTransfer.GetSentBytes(), ReceivedBytes = httpTransfer.GetReceivedBytes(), IsTestData = data.IsTestData, ResponseStream = responseStream, UseStream = data.UseStream };
                // The transfer's MtomFiles dictionary is passed to parsing together with the
                // server type, so the parser receives the multipart files tied to this exchange.
                extraData = Parse(extraData, data.KomServerType, data.ResponseFile, httpTransfer.MtomFiles);
                return extraData;
            }
            catch (Exception)
            {
                // A bare throw passes the exception on unchanged and keeps its original stack
                // trace.
                throw;
            }
        }

        /// <summary>
        /// Same send, check and parse steps as SendMeldung, applied to an ExtraSyncMeldung.
        /// </summary>
        public static ExtraData SendSyncMeldung(ExtraSyncMeldung data, HttpServerSettings httpServerSettings)
        {
            HttpTransfer httpTransfer = null;
            try
            {
                Generator.CreateXml(data);
                httpTransfer = new HttpTransfer(NullLogger<HttpTransfer>.Instance) { ServerSettings = httpServerSettings };
                Stream responseStream = null;
                if (data.UseStream)
                    responseStream = httpTransfer.SendBinaryRequest(data.RequestStream, data.UseMtom, data.MtomFiles);
                else
                    httpTransfer.SendBinaryRequest(data.RequestFile, data.ResponseFile, data.UseMtom, data.MtomFiles);
                // Same error text as in the other send methods, built from this message's request
                // file and server type.
                if (!httpTransfer.IsSuccessStatusCode)
                    throw new ExtraGeneratorException(String.Format(@"Die Datei ""{0}"" kann nicht über ""{1}"" und Port {2} übertragen werden! Der Kommunikationsserver ""{3}"" liefert den HTTP-Status-Code ""{4}"". Zur Übertragung wurde die HTTP-Version ""{5}"" genutzt.{6}Information:{6}{7}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, ConvertX.GetEnumDescription(data.KomServerType), httpTransfer.GetHttpStatusCode(), httpTransfer.GetHttpVersion(), "\n", httpTransfer.GetHttpResponseError()));
                ExtraData extraData = new ExtraData() { SentBytes = httpTransfer.GetSentBytes(), ReceivedBytes = httpTransfer.GetReceivedBytes(), IsTestData = data.IsTestData, ResponseStream = responseStream, UseStream = data.UseStream };
                extraData = Parse(extraData, data.KomServerType, data.ResponseFile, httpTransfer.MtomFiles);
                return extraData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same send, check and parse steps as SendMeldung, applied to an ExtraAnfrage.
        /// </summary>
        public static ExtraData SendAnfrage(ExtraAnfrage data, HttpServerSettings httpServerSettings)
        {
            HttpTransfer httpTransfer = null;
            try
            {
                Generator.CreateXml(data);
                httpTransfer = new HttpTransfer(NullLogger<HttpTransfer>.Instance) { ServerSettings = httpServerSettings };
                Stream responseStream = null;
                if (data.UseStream)
                    responseStream = httpTransfer.SendBinaryRequest(data.RequestStream, data.UseMtom, data.MtomFiles);
                else
                    httpTransfer.SendBinaryRequest(data.RequestFile, data.ResponseFile, data.UseMtom, data.MtomFiles);
                if (!httpTransfer.IsSuccessStatusCode)
                    throw new ExtraGeneratorException(String.Format(@"Die Datei ""{0}"" kann nicht über ""{1}"" und Port {2} übertragen werden! Der Kommunikationsserver ""{3}"" liefert den HTTP-Status-Code ""{4}"". Zur Übertragung wurde die HTTP-Version ""{5}"" genutzt.{6}Information:{6}{7}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, ConvertX.GetEnumDescription(data.KomServerType), httpTransfer.GetHttpStatusCode(), httpTransfer.GetHttpVersion(), "\n", httpTransfer.GetHttpResponseError()));
                ExtraData extraData = new ExtraData() { SentBytes = httpTransfer.GetSentBytes(), ReceivedBytes = httpTransfer.GetReceivedBytes(), IsTestData = data.IsTestData, ResponseStream = responseStream, UseStream = data.UseStream };
                // Reply parsing here depends only on the message's server type and test flag, not
                // on the request type.
                extraData = Parse(extraData, data.KomServerType, data.ResponseFile, httpTransfer.MtomFiles);
                return extraData;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same send, check and parse steps as SendMeldung, applied to an ExtraQuittung.
        /// </summary>
        public static ExtraData SendQuittung(ExtraQuittung data, HttpServerSettings httpServerSettings)
        {
            HttpTransfer httpTransfer = null;
            try
            {
                Generator.CreateXml(data);
                httpTransfer = new HttpTransfer(NullLogger<HttpTransfer>.Instance) { ServerSettings = httpServerSettings };
                Stream responseStream = null;
                if (data.UseStream)
                    responseStream = httpTransfer.SendBinaryRequest(data.RequestStream, data.UseMtom, data.MtomFiles);
                else
                    httpTransfer.SendBinaryRequest(data.RequestFile, data.ResponseFile, data.UseMtom, data.MtomFiles);
                if (!httpTransfer.IsSuccessStatusCode)
                    throw new ExtraGeneratorException(String.Format(@"Die Datei ""{0}"" kann nicht über ""{1}"" und Port {2} übertragen werden! Der Kommunikationsserver ""{3}"" liefert den HTTP-Status-Code ""{4}"". Zur Übertragung wurde die HTTP-Version ""{5}"" genutzt.{6}Information:{6}{7}", data.RequestFile, httpServerSettings.Url, httpServerSettings.Port, ConvertX.GetEnumDescription(data.KomServerType), httpTransfer.GetHttpStatusCode(), httpTransfer.GetHttpVersion(), "\n", httpTransfer.GetHttpResponseError()));
                ExtraData extraData = new ExtraData() { SentBytes = httpTransfer.GetSentBytes(), ReceivedBytes = httpTransfer.GetReceivedBytes(), IsTestData = data.IsTestData, ResponseStream = responseStream, UseStream = data.UseStream };
                // The returned object is the one Parse produced, with the byte counts from this
                // transfer.
                extraData = Parse(extraData, data.KomServerType, data.ResponseFile, httpTransfer.MtomFiles);
                return extraData;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
