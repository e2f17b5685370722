/*
 * Turns the response files from four kinds of communication server into one shared eXTraResponse
 * model. Each of the three public reading methods picks a server-specific reader by server type.
 * That reader parses the file into the server's own Response type, and SetzeResponse then hands it
 * to the one mapping method for that server. The mapping methods copy envelope data, translate
 * each server's report-weight and reason enums into the shared constants, and build the package
 * list, using the caller's data packages on the send path and the file's own values otherwise.
 * Results come back through out parameters with a success flag and an error text, and one static
 * logger set by the constructor serves every instance and the static mapping methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.dakota.eXTraResponse;
using Konstanten = SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stellt Verfahren zur Verfügung, mit denen die Ergebnisdateien ausgewertet werden können.
    /// </summary>
    public class LeseExtraReponse : ILeseExtraResponse
    {
        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        private static NLog.Logger Logger { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeseExtraReponse"/> class.
        /// </summary>
        /// <param name="logger">The logger die genutzt werden soll.</param>
        public LeseExtraReponse(NLog.Logger logger)
        {
            // The logger is a static property, so each construction replaces it for every existing
            // instance and for the static SetzeResponse* methods, which have no instance of their
            // own to hold one. Whichever instance was constructed last decides where all warnings
            // are written.
            Logger = logger;
        }

        #region ILeseExtraResponse members

        /// <summary>
        /// Liest die Ergebnisdatei vom Melde-Verfahren.
        /// </summary>
        /// <param name="eXTraServer">gibt den Kommunikationsserver TYPEN an</param>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <param name="responseDatei">Die Rückmeldungsdatei (Meldung-Quittierung).</param>
        /// <param name="response">Aufbereitete Rückmeldung.</param>
        /// <param name="err">Fehlertext.</param>
        /// <returns><c>true</c>wenn erfolgreich, andernfalls <c>false</c>.</returns>
        public bool LeseMeldeDateiResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, List<eXTra.Datenpaket> datenpakete, string responseDatei, out eXTraResponse response, out string err)
        {
            // Assigned first because an out parameter must be set on every path. Each failure
            // return below leaves the caller with a null response, and only a successful
            // SetzeResponse call replaces it with a filled object.
            response = null;
            // Each supported case builds its own reader, because each server family parses into a
            // distinct Response type. SetzeResponse takes that type in its own parameter position,
            // so the case also decides which of the four slots is filled.
            switch (eXTraServer)
            {
                // KOMServer case. datenpakete is passed through because this is the send path, so
                // the mapped packages later take their file name and sequence number from the
                // first data package instead of from the file.
                case Konstanten.eXTra.eXTraServerTyp.KOMServer:
                    // A new reader object is created for each call; nothing from an earlier parse
                    // is kept between calls.
                    eXTraKomServer.eXTraKomServer server1 = new eXTraKomServer.eXTraKomServer();
                    eXTraKomServer.Response smnResponse;
                    // When the reader reports failure, its own err text goes back to the caller
                    // unchanged and response stays null.
                    if (!server1.LeseMeldeDateiResponse(responseDatei, out smnResponse, out err))
                        return false;
                    // The order of the two tests matters. A null result short-circuits the
                    // condition, so SetzeResponse is never called and response stays null.
                    // Otherwise SetzeResponse builds the response, and from this method it can
                    // only succeed, because the server type has already been matched here.
                    if (smnResponse == null || !SetzeResponse(eXTraServer, datenpakete, smnResponse, null, null, null, out response, out err))
                    {
                        // Tells the two failure causes apart. Only the null result gets the
                        // generic text below, while a failing SetzeResponse keeps the err text it
                        // produced itself.
                        if (smnResponse == null)
                        {
                            // Overwrites whatever text the reader left in err after its successful
                            // return. The server is named through GetExtraServerBezeichnung rather
                            // than by the raw enum value.
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                // DSRV case. This is the same sequence as KOMServer, but the parsed result sits in
                // the fourth argument of SetzeResponse and the other three Response slots are
                // null.
                case Konstanten.eXTra.eXTraServerTyp.DSRV:
                    eXTraDsrv.eXTraDsrv serverDsrv = new eXTraDsrv.eXTraDsrv();
                    eXTraDsrv.Response dsrvResponse;
                    // A reader failure returns at once with the reader's err text. No mapping is
                    // attempted.
                    if (!serverDsrv.LeseMeldeDateiResponse(responseDatei, out dsrvResponse, out err))
                        return false;
                    // As in the KOMServer case, a null result skips the mapping step entirely, and
                    // the data packages are forwarded for the send path.
                    if (dsrvResponse == null || !SetzeResponse(eXTraServer, datenpakete, null, dsrvResponse, null, null, out response, out err))
                    {
                        if (dsrvResponse == null)
                        {
                            // Same generic text as the other cases, with the DSRV server's label
                            // filled into the placeholder.
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                // DSVV case. In the SetzeResponse signature euBP comes fifth and DSVV sixth, so
                // the DSVV result belongs in the last slot, not next to DSRV.
                case Konstanten.eXTra.eXTraServerTyp.DSVV:
                    eXTraDsvv.eXTraDsvv serverDsvv = new eXTraDsvv.eXTraDsvv();
                    eXTraDsvv.Response DsvvResponse;
                    if (!serverDsvv.LeseMeldeDateiResponse(responseDatei, out DsvvResponse, out err))
                        return false;
                    // The position must match the sixth parameter. SetzeResponse hands only
                    // responseDsvv to the DSVV mapper, and that mapper reads
                    // responseServer.ResponseError straight away, which throws on a null
                    // reference.
                    if (DsvvResponse == null || !SetzeResponse(eXTraServer, datenpakete, null, null, null, DsvvResponse, out response, out err))
                    {
                        if (DsvvResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                // euBP case. Its mapper is the only one that also copies transformed data, test
                // indicator and transport plug-ins, and it reads messages rather than packages.
                case Konstanten.eXTra.eXTraServerTyp.euBP:
                    eXTraeuBP.eXTraeuBP serverEubp = new eXTraeuBP.eXTraeuBP();
                    eXTraeuBP.Response euBpResponse;
                    if (!serverEubp.LeseMeldeDateiResponse(responseDatei, out euBpResponse, out err))
                        return false;
                    // The euBP result fills the fifth slot. On the send path the data packages go
                    // along to the package conversion in SetzeResponseEubpPackages.
                    if (euBpResponse == null || !SetzeResponse(eXTraServer, datenpakete, null, null, euBpResponse, null, out response, out err))
                    {
                        if (euBpResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                // Any other server type is rejected before a reader is created. The raw enum value
                // is formatted into the text, so the message shows the member name or number as
                // given.
                default:
                    err = String.Format(Shared.StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }
            // Reached only after a case breaks out of the switch. That happens only when the
            // reader succeeded, its result was not null and SetzeResponse returned true, so
            // response is then set.
            return true;
        }

        /// <summary>
        /// Liest die Ergebnisdatei vom Statusabfrage-Verfahren.
        /// </summary>
        /// <param name="eXTraServer">gibt den Kommunikationsserver TYPEN an</param>
        /// <param name="responseDatei">Die Rückmeldungsdatei.</param>
        /// <param name="response">Aufbereitete Rückmeldung.</param>
        /// <param name="err">Fehlertext.</param>
        /// <returns><c>true</c>wenn erfolgreich, andernfalls <c>false</c>.</returns>
        public bool LeseStatusabfrageResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, string responseDatei, out eXTraResponse response, out string err)
        {
            // Same contract as the reporting method: the caller gets a null response on every
            // failure path.
            response = null;

            // Unlike the reporting method, no data packages are passed on. Every mapped package is
            // therefore marked as a response file and keeps its own sequence number and file name,
            // or gets a numbered fallback name.
            switch (eXTraServer)
            {
                case Konstanten.eXTra.eXTraServerTyp.KOMServer:
                    eXTraKomServer.eXTraKomServer server1 = new eXTraKomServer.eXTraKomServer();
                    eXTraKomServer.Response smnResponse;
                    // Uses the reader's status-query entry point instead of the reporting one.
                    // Everything after the parse matches the reporting path.
                    if (!server1.LeseStatusabfrageResponse(responseDatei, out smnResponse, out err))
                        return false;
                    // datenpakete is null here, so DateifolgeNummer comes from each package and
                    // IstRueckmeldeDatei is set to true in the mapped result.
                    if (smnResponse == null || !SetzeResponse(eXTraServer, null, smnResponse, null, null, null, out response, out err))
                    {
                        if (smnResponse == null)
                        {
                            // The generic text replaces the reader's err only when it returned
                            // success with a null result.
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.DSRV:
                    eXTraDsrv.eXTraDsrv serverDsrv = new eXTraDsrv.eXTraDsrv();
                    eXTraDsrv.Response dsrvResponse;
                    // DSRV reader's status-query parser. A failure returns with the reader's text
                    // and a null response.
                    if (!serverDsrv.LeseStatusabfrageResponse(responseDatei, out dsrvResponse, out err))
                        return false;
                    // The DSRV result goes in the fourth slot and the package list is null, as for
                    // every status query.
                    if (dsrvResponse == null || !SetzeResponse(eXTraServer, null, null, dsrvResponse, null, null, out response, out err))
                    {
                        if (dsrvResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.DSVV:
                    eXTraDsvv.eXTraDsvv serverDsvv = new eXTraDsvv.eXTraDsvv();
                    eXTraDsvv.Response DsvvResponse;
                    // DSVV reader's status-query parser, with the same failure handling as the
                    // other families.
                    if (!serverDsvv.LeseStatusabfrageResponse(responseDatei, out DsvvResponse, out err))
                        return false;
                    // The DSVV result goes into the sixth slot even though euBP comes before it in
                    // the signature.
                    if (DsvvResponse == null || !SetzeResponse(eXTraServer, null, null, null, null, DsvvResponse, out response, out err))
                    {
                        if (DsvvResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.euBP:
                    eXTraeuBP.eXTraeuBP serverEubp = new eXTraeuBP.eXTraeuBP();
                    eXTraeuBP.Response euBpResponse;
                    // euBP reader's status-query parser.
                    if (!serverEubp.LeseStatusabfrageResponse(responseDatei, out euBpResponse, out err))
                        return false;
                    // The euBP result goes in the fifth slot. Its messages, if present, become
                    // packages through SetzeResponseEubpPackages with a null package list, so each
                    // keeps its own name or gets the numbered fallback.
                    if (euBpResponse == null || !SetzeResponse(eXTraServer, null, null, null, euBpResponse, null, out response, out err))
                    {
                        if (euBpResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                default:
                    // Unsupported types fail before any file is read, with the raw enum value in
                    // the message.
                    err = String.Format(Shared.StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }
            // True only after the mapping produced a response for one of the four supported
            // families.
            return true;
        }

        /// <summary>
        /// Liest die Ergebnisdatei von der Quittung.
        /// </summary>
        /// <param name="eXTraServer">gibt den Kommunikationsserver TYPEN an</param>
        /// <param name="responseDatei">Die Rückmeldungsdatei.</param>
        /// <param name="response">Aufbereitete Rückmeldung.</param>
        /// <param name="err">Fehlertext.</param>
        /// <returns><c>true</c>wenn erfolgreich, andernfalls <c>false</c>.</returns>
        public bool LeseQuittungsResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, string responseDatei, out eXTraResponse response, out string err)
        {
            // Acknowledgement files follow the same flow as status queries; only the reader entry
            // point differs.
            response = null;
            // Same four-way dispatch as the other two reading methods. Each case uses the
            // acknowledgement parser of its own reader.
            switch (eXTraServer)
            {
                case Konstanten.eXTra.eXTraServerTyp.KOMServer:
                    eXTraKomServer.eXTraKomServer server1 = new eXTraKomServer.eXTraKomServer();
                    eXTraKomServer.Response smnResponse;
                    // The KOMServer reader's acknowledgement parser. On failure its err text is
                    // returned as it stands.
                    if (!server1.LeseQuittungsResponse(responseDatei, out smnResponse, out err))
                        return false;
                    // No data packages are passed for acknowledgements either, so package names
                    // and sequence numbers come from the file itself.
                    if (smnResponse == null || !SetzeResponse(eXTraServer, null, smnResponse, null, null, null, out response, out err))
                    {
                        if (smnResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.DSRV:
                    eXTraDsrv.eXTraDsrv serverDsrv = new eXTraDsrv.eXTraDsrv();
                    eXTraDsrv.Response dsrvResponse;
                    // DSRV acknowledgement parser. On success the result must be non-null before
                    // it is mapped.
                    if (!serverDsrv.LeseQuittungsResponse(responseDatei, out dsrvResponse, out err))
                        return false;
                    // DSRV result in the fourth slot, with a null package list.
                    if (dsrvResponse == null || !SetzeResponse(eXTraServer, null, null, dsrvResponse, null, null, out response, out err))
                    {
                        if (dsrvResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.DSVV:
                    eXTraDsvv.eXTraDsvv serverDsvv = new eXTraDsvv.eXTraDsvv();
                    eXTraDsvv.Response DsvvResponse;
                    // DSVV acknowledgement parser.
                    if (!serverDsvv.LeseQuittungsResponse(responseDatei, out DsvvResponse, out err))
                        return false;
                    // DSVV result in the sixth and last slot of SetzeResponse.
                    if (DsvvResponse == null || !SetzeResponse(eXTraServer, null, null, null, null, DsvvResponse, out response, out err))
                    {
                        if (DsvvResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                case Konstanten.eXTra.eXTraServerTyp.euBP:
                    eXTraeuBP.eXTraeuBP serverEubp = new eXTraeuBP.eXTraeuBP();
                    eXTraeuBP.Response euBpResponse;
                    // euBP acknowledgement parser.
                    if (!serverEubp.LeseQuittungsResponse(responseDatei, out euBpResponse, out err))
                        return false;
                    // euBP result in the fifth slot. Any messages in it become packages through
                    // SetzeResponseEubpPackages.
                    if (euBpResponse == null || !SetzeResponse(eXTraServer, null, null, null, euBpResponse, null, out response, out err))
                    {
                        if (euBpResponse == null)
                        {
                            err = String.Format(Shared.StringHelper.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", Konstanten.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        }
                        return false;
                    }
                    break;

                default:
                    // Rejects any server type outside the four handled families, with the raw enum
                    // value in the text.
                    err = String.Format(Shared.StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }
            // Reached only when a response object was built.
            return true;
        }

        #endregion

        #region SetzeResponse
        /// <summary>
        /// Setzt die Rückmeldung.
        /// </summary>
        /// <param name="eXTraServer">gibt den Kommunikationsserver TYPEN an</param>
        /// <param name="datenpakete">Die Liste der Datenpakete</param>
        /// <param name="responseKomServer">Response nach dem eXTraStandart</param>
        /// <param name="responseDsrv">Response nach dem eXTraStandart</param>
        /// <param name="responseEubp">Response nach dem euBestVerStandart</param>
        /// <param name="responseDsvv">Response nach dem DSVV-Server</param>
        /// <param name="response">Die initialisierte Response</param>
        /// <param name="err">Aufgetretene Fehler</param>
        private bool SetzeResponse(Konstanten.eXTra.eXTraServerTyp eXTraServer, List<eXTra.Datenpaket> datenpakete, eXTraKomServer.Response responseKomServer, eXTraDsrv.Response responseDsrv, eXTraeuBP.Response responseEubp, eXTraDsvv.Response responseDsvv, out eXTraResponse response, out string err)
        {
            // err starts empty, so a successful call returns an empty text. Because err is an out
            // parameter, this also replaces the text the reader left in the caller's variable.
            err = String.Empty;
            // Stays null until one of the mapping methods creates the response.
            response = null;

            // Only the Response argument that matches the server type is read; the other three are
            // ignored. Each caller shown passes null for those three.
            switch (eXTraServer)
            {
                case Konstanten.eXTra.eXTraServerTyp.KOMServer:
                    // The KOMServer, DSRV and DSVV mappers are static and take an IList. The List
                    // passed in converts implicitly, and null passes through unchanged.
                    SetzeResponseKomServer(datenpakete, responseKomServer, out response);
                    break;
                case Konstanten.eXTra.eXTraServerTyp.DSRV:
                    SetzeResponseDsrv(datenpakete, responseDsrv, out response);
                    break;
                case Konstanten.eXTra.eXTraServerTyp.DSVV:
                    SetzeResponseDsvv(datenpakete, responseDsvv, out response);
                    break;
                case Konstanten.eXTra.eXTraServerTyp.euBP:
                    // The euBP mapper is an instance method, because it calls the public instance
                    // method SetzeResponseEubpPackages to build its packages.
                    SetzeResponseEubp(datenpakete, responseEubp, out response);
                    break;
                default:
                    // Reached only for types the reading methods have already rejected, so none of
                    // them runs into this branch.
                    err = String.Format(Shared.StringHelper.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt!", eXTraServer);
                    return false;
            }
            // True whenever one of the four mappers ran. Those mappers return nothing and report
            // no errors of their own.
            return true;
        }

        // ##### NAMESPACE *** eXTraKomServer *** ##### //
        /// <summary>
        /// Setzt die eXTraResponse.
        /// </summary>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <param name="responseServer">Die Response des Servers.</param>
        /// <param name="response">Die vollständige Response.</param>
        private static void SetzeResponseKomServer(IList<eXTra.Datenpaket> datenpakete, eXTraKomServer.Response responseServer, out eXTraResponse response)
        {
            // A fresh response object is created on each call. The caller's out variable holds it
            // from here on, even before any field is filled.
            response = new eXTraResponse();

            // Running package counter used only for the fallback file names. It is set to 0 again
            // right before the package loop.
            int i = 0;

            // An error report takes precedence. When ResponseError is set, only its data is
            // copied, and the top-level ids, sender and recipient names, flags and packages of the
            // normal response are not read at all.
            if (responseServer.ResponseError != null)
            {
                // Logged as a warning through the shared static logger before any field is mapped.
                Logger.Warn("Rückmeldung enthält einen Fehlerbericht");

                // Marks the result as Error no matter which report weight the error block carries.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.Error;
                // Request and response ids come from the error block, not from the top-level
                // response, on this branch.
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;

                // Maps the server's highest report weight onto the shared constants. Error,
                // Warning, Note and Info carry over by name, and any other value becomes None.
                switch (responseServer.ResponseError.ReportHighestWeight)
                {
                    case eXTraKomServer.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraKomServer.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraKomServer.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraKomServer.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }

                // Reason mapping follows the same pattern: Transmission, Envelope, Payload and
                // External carry over, and any other value becomes None.
                switch (responseServer.ResponseError.Reason)
                {
                    case eXTraKomServer.ReasonEnum.Transmission:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Transmission;
                        break;
                    case eXTraKomServer.ReasonEnum.Envelope:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Envelope;
                        break;
                    case eXTraKomServer.ReasonEnum.Payload:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Payload;
                        break;
                    case eXTraKomServer.ReasonEnum.External:
                        response.Reason = Konstanten.eXTra.FehlerReasons.External;
                        break;
                    default:
                        response.Reason = Konstanten.eXTra.FehlerReasons.None;
                        break;
                }
                // Logs the description of the mapped reason, so an unmapped server reason logs the
                // description for None.
                Logger.Warn(Konstanten.eXTra.BeschreibungDerFehlerUrsache(response.Reason));

                // The error branch always creates the flag list. It enumerates
                // ResponseError.ReportFlags without a null check, so that collection must exist
                // whenever ResponseError does, since foreach on null throws.
                response.ReportFlags = new List<ReportFlags>();
                foreach (eXTraKomServer.ResponseReportFlags flag in responseServer.ResponseError.ReportFlags)
                {
                    // Each server flag becomes a new shared ReportFlags object, using the same
                    // weight mapping as the highest weight.
                    ReportFlags reportFlags = new ReportFlags();

                    switch (flag.Weight)
                    {
                        case eXTraKomServer.ReportEnum.Error:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                            break;
                        case eXTraKomServer.ReportEnum.Warning:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                            break;
                        case eXTraKomServer.ReportEnum.Note:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                            break;
                        case eXTraKomServer.ReportEnum.Info:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                            break;
                        default:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                            break;
                    }

                    // Code and text are copied without conversion.
                    reportFlags.Code = flag.Code;
                    reportFlags.Text = flag.Text;

                    // Flags keep the order in which the server listed them.
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                // Normal response. The result is OK even when the highest report weight mapped
                // below is Error, so callers must also check ReportHighestWeight and the flags to
                // spot problems.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.OK;
                //  Meldung-Envelope
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                // Sender and recipient data are filled only on this branch. An error result leaves
                // them unassigned.
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                // Same weight mapping as in the error branch, here applied to the top-level
                // weight.
                switch (responseServer.ReportHighestWeight)
                {
                    case eXTraKomServer.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraKomServer.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraKomServer.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraKomServer.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }
                // Flags are optional here. A null collection leaves ReportFlags unassigned, while
                // an empty one yields an empty list.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraKomServer.ResponseReportFlags flag in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags();

                        // The flag's weight uses the same four-to-one mapping, with None as the
                        // fallback.
                        switch (flag.Weight)
                        {
                            case eXTraKomServer.ReportEnum.Error:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraKomServer.ReportEnum.Warning:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraKomServer.ReportEnum.Note:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraKomServer.ReportEnum.Info:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        reportFlags.Code = flag.Code;
                        reportFlags.Text = flag.Text;

                        response.ReportFlags.Add(reportFlags);
                    }
                }

                // Packages are optional too. Without them response.Packages is not assigned.
                if (responseServer.Packages != null)
                {
                    //  Package-Element
                    response.Packages = new List<Package>();

                    // Reset to 0 so that the first package gets number 1.
                    i = 0;
                    foreach (eXTraKomServer.ResponsePackage package in responseServer.Packages)
                    {
                        // Incremented before the package is built, so it counts every package,
                        // named or not.
                        i++;
                        // Copies the package fields one to one, and this mapper also copies
                        // IstTechnischerFehler. DateifolgeNummer comes from the first data package
                        // on the send path, so all packages share it there, while on the other
                        // paths each package keeps its own.
                        Package responsePackage = new Package
                            {
                                PackageNummer = package.PackageNummer,
                                IstRueckmeldeDatei = false,
                                IstTechnischerFehler = package.IstTechnischerFehler,
                                AbsenderId = package.AbsenderId,
                                EmpfaengerId = package.EmpfaengerId,
                                EmpfaengerName = package.EmpfaengerName,
                                RequestId = package.RequestId,
                                ResponseId = package.ResponseId,
                                Kompressionsverfahren = package.Kompressionsverfahren,
                                Verschluesselungsverfahren = package.Verschluesselungsverfahren,
                                DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : package.DateifolgeNummer,
                                Base64CharSequence = package.Base64CharSequence
                            };
                        // Send path. Every package gets the file name of the first data package's
                        // encrypted payload file, and reading element 0 needs at least one data
                        // package in the list.
                        if (datenpakete != null)
                        {
                            // Path.GetFileName drops the directory part: for dir/meldung.enc it
                            // returns meldung.enc.
                            responsePackage.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            // With no caller list, the package is treated as a response file.
                            responsePackage.IstRueckmeldeDatei = true;
                            // The fallback name uses the running count starting at 1, so the third
                            // package without its own name becomes "Package_3".
                            responsePackage.DateiName = !String.IsNullOrEmpty(package.DateiName) ? package.DateiName : String.Format(Shared.StringHelper.FormatProvider, "Package_{0}", i);
                        }
                        // The package's own highest weight, with the same mapping and None as
                        // fallback.
                        switch (package.ReportHighestWeight)
                        {
                            case eXTraKomServer.ReportEnum.Error:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraKomServer.ReportEnum.Warning:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraKomServer.ReportEnum.Note:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraKomServer.ReportEnum.Info:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        // Package flags are optional. A null collection leaves the package's
                        // ReportFlags unassigned.
                        if (package.ReportFlags != null)
                        {
                            responsePackage.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraKomServer.ResponseReportFlags flag in package.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags();

                                // Flag weights map as everywhere else in this class.
                                switch (flag.Weight)
                                {
                                    case eXTraKomServer.ReportEnum.Error:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                        break;
                                    case eXTraKomServer.ReportEnum.Warning:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                        break;
                                    case eXTraKomServer.ReportEnum.Note:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                        break;
                                    case eXTraKomServer.ReportEnum.Info:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                        break;
                                    default:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                        break;
                                }

                                reportFlags.Code = flag.Code;
                                reportFlags.Text = flag.Text;

                                responsePackage.ReportFlags.Add(reportFlags);
                            }
                        }
                        // Packages are added in the order the server supplied them, so their
                        // position matches the counter value minus one.
                        response.Packages.Add(responsePackage);
                    }
                }
            }
        }

        // ##### NAMESPACE *** eXTraDsrv *** ##### //
        /// <summary>
        /// Setzt die eXTraResponse.
        /// </summary>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <param name="responseServer">Die Response des Servers.</param>
        /// <param name="response">Die vollständige Response.</param>
        private static void SetzeResponseDsrv(IList<eXTra.Datenpaket> datenpakete, eXTraDsrv.Response responseServer, out eXTraResponse response)
        {
            // New response per call, exactly as in the KOMServer mapper.
            response = new eXTraResponse();

            // Counter for fallback package names, reset again before the loop.
            int i = 0;

            // An error block wins over the normal content, as for KOMServer.
            if (responseServer.ResponseError != null)
            {
                // Warning through the shared static logger.
                Logger.Warn("Rückmeldung enthält einen Fehlerbericht");

                // The result is Error, and the ids are read from the error block.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.Error;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                // DSRV weights map by name onto the shared report type, and any other value
                // becomes None.
                switch (responseServer.ResponseError.ReportHighestWeight)
                {
                    case eXTraDsrv.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraDsrv.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraDsrv.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraDsrv.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }

                // DSRV reasons map by name, and any unknown reason becomes None.
                switch (responseServer.ResponseError.Reason)
                {
                    case eXTraDsrv.ReasonEnum.Transmission:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Transmission;
                        break;
                    case eXTraDsrv.ReasonEnum.Envelope:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Envelope;
                        break;
                    case eXTraDsrv.ReasonEnum.Payload:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Payload;
                        break;
                    case eXTraDsrv.ReasonEnum.External:
                        response.Reason = Konstanten.eXTra.FehlerReasons.External;
                        break;
                    default:
                        response.Reason = Konstanten.eXTra.FehlerReasons.None;
                        break;
                }
                // Logs the description for the mapped reason.
                Logger.Warn(Konstanten.eXTra.BeschreibungDerFehlerUrsache(response.Reason));

                // The error flags are enumerated without a null check, so the DSRV reader must
                // provide a collection whenever it reports an error.
                response.ReportFlags = new List<ReportFlags>();
                foreach (eXTraDsrv.ResponseReportFlags flag in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags();

                    switch (flag.Weight)
                    {
                        case eXTraDsrv.ReportEnum.Error:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                            break;
                        case eXTraDsrv.ReportEnum.Warning:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                            break;
                        case eXTraDsrv.ReportEnum.Note:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                            break;
                        case eXTraDsrv.ReportEnum.Info:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                            break;
                        default:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                            break;
                    }

                    reportFlags.Code = flag.Code;
                    reportFlags.Text = flag.Text;

                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                // OK result. Report weights and flags still need checking by the caller.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.OK;
                //  Meldung-Envelope
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                // Top-level highest weight of the DSRV response.
                switch (responseServer.ReportHighestWeight)
                {
                    case eXTraDsrv.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraDsrv.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraDsrv.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraDsrv.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }
                // A null flag collection leaves response.ReportFlags unassigned.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraDsrv.ResponseReportFlags flag in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags();

                        switch (flag.Weight)
                        {
                            case eXTraDsrv.ReportEnum.Error:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraDsrv.ReportEnum.Warning:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraDsrv.ReportEnum.Note:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraDsrv.ReportEnum.Info:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        reportFlags.Code = flag.Code;
                        reportFlags.Text = flag.Text;

                        response.ReportFlags.Add(reportFlags);
                    }
                }

                // Without packages the response carries no package list.
                if (responseServer.Packages != null)
                {
                    //  Package-Element
                    response.Packages = new List<Package>();

                    // The first package gets counter value 1.
                    i = 0;
                    foreach (eXTraDsrv.ResponsePackage package in responseServer.Packages)
                    {
                        // Counts every package before building it.
                        i++;
                        // Same fields as the KOMServer mapping except IstTechnischerFehler, which
                        // this mapper does not set. DateifolgeNummer again comes from the first
                        // data package on the send path.
                        Package responsePackage = new Package
                            {
                                PackageNummer = package.PackageNummer,
                                IstRueckmeldeDatei = false,
                                AbsenderId = package.AbsenderId,
                                EmpfaengerId = package.EmpfaengerId,
                                EmpfaengerName = package.EmpfaengerName,
                                RequestId = package.RequestId,
                                ResponseId = package.ResponseId,
                                Kompressionsverfahren = package.Kompressionsverfahren,
                                Verschluesselungsverfahren = package.Verschluesselungsverfahren,
                                DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : package.DateifolgeNummer,
                                Base64CharSequence = package.Base64CharSequence
                            };
                        // Send path: the payload file name of the first data package is used for
                        // every package, so at least one data package must be present.
                        if (datenpakete != null)
                        {
                            responsePackage.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            // Response-file path: the package keeps its own name or gets the
                            // numbered fallback.
                            responsePackage.IstRueckmeldeDatei = true;
                            // The running count starts at 1 and counts every package, so the second
                            // unnamed package becomes "Package_2".
                            responsePackage.DateiName = !String.IsNullOrEmpty(package.DateiName) ? package.DateiName : String.Format(Shared.StringHelper.FormatProvider, "Package_{0}", i);
                        }
                        // Package weight mapping with None as fallback.
                        switch (package.ReportHighestWeight)
                        {
                            case eXTraDsrv.ReportEnum.Error:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraDsrv.ReportEnum.Warning:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraDsrv.ReportEnum.Note:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraDsrv.ReportEnum.Info:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        // Package flags are copied only when the server supplied a collection.
                        if (package.ReportFlags != null)
                        {
                            responsePackage.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraDsrv.ResponseReportFlags flag in package.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags();

                                switch (flag.Weight)
                                {
                                    case eXTraDsrv.ReportEnum.Error:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                        break;
                                    case eXTraDsrv.ReportEnum.Warning:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                        break;
                                    case eXTraDsrv.ReportEnum.Note:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                        break;
                                    case eXTraDsrv.ReportEnum.Info:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                        break;
                                    default:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                        break;
                                }

                                reportFlags.Code = flag.Code;
                                reportFlags.Text = flag.Text;

                                responsePackage.ReportFlags.Add(reportFlags);
                            }
                        }
                        // Packages keep the server's order.
                        response.Packages.Add(responsePackage);
                    }
                }
            }
        }

        // ##### NAMESPACE *** eXTraDsvv *** ##### //
        /// <summary>
        /// Setzt die eXTraResponse.
        /// </summary>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <param name="responseServer">Die Response des Servers.</param>
        /// <param name="response">Die vollständige Response.</param>
        private static void SetzeResponseDsvv(IList<eXTra.Datenpaket> datenpakete, eXTraDsvv.Response responseServer, out eXTraResponse response)
        {
            // New response per call.
            response = new eXTraResponse();

            // Counter for fallback names.
            int i = 0;

            // A DSVV error block replaces the normal content completely.
            if (responseServer.ResponseError != null)
            {
                // Warning through the shared static logger.
                Logger.Warn("Rückmeldung enthält einen Fehlerbericht");

                // Error result, with the ids taken from the error block.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.Error;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                // DSVV weights map onto the shared report type, and anything outside the four
                // named values becomes None.
                switch (responseServer.ResponseError.ReportHighestWeight)
                {
                    case eXTraDsvv.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraDsvv.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraDsvv.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraDsvv.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }

                // DSVV reasons map by name, and any unknown reason becomes None.
                switch (responseServer.ResponseError.Reason)
                {
                    case eXTraDsvv.ReasonEnum.Transmission:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Transmission;
                        break;
                    case eXTraDsvv.ReasonEnum.Envelope:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Envelope;
                        break;
                    case eXTraDsvv.ReasonEnum.Payload:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Payload;
                        break;
                    case eXTraDsvv.ReasonEnum.External:
                        response.Reason = Konstanten.eXTra.FehlerReasons.External;
                        break;
                    default:
                        response.Reason = Konstanten.eXTra.FehlerReasons.None;
                        break;
                }
                // Logs the description of the mapped reason.
                Logger.Warn(Konstanten.eXTra.BeschreibungDerFehlerUrsache(response.Reason));

                // Error flags are enumerated without a null check, so the collection must exist
                // whenever an error block exists.
                response.ReportFlags = new List<ReportFlags>();
                foreach (eXTraDsvv.ResponseReportFlags flag in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags();

                    switch (flag.Weight)
                    {
                        case eXTraDsvv.ReportEnum.Error:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                            break;
                        case eXTraDsvv.ReportEnum.Warning:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                            break;
                        case eXTraDsvv.ReportEnum.Note:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                            break;
                        case eXTraDsvv.ReportEnum.Info:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                            break;
                        default:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                            break;
                    }

                    reportFlags.Code = flag.Code;
                    reportFlags.Text = flag.Text;

                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                // OK result. Sender, recipient and ids come from the top-level response.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.OK;
                //  Meldung-Envelope
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                // Top-level highest weight.
                switch (responseServer.ReportHighestWeight)
                {
                    case eXTraDsvv.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraDsvv.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraDsvv.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraDsvv.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }
                // Flags are copied only when the server supplied a collection.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraDsvv.ResponseReportFlags flag in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags();

                        switch (flag.Weight)
                        {
                            case eXTraDsvv.ReportEnum.Error:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraDsvv.ReportEnum.Warning:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraDsvv.ReportEnum.Note:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraDsvv.ReportEnum.Info:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        reportFlags.Code = flag.Code;
                        reportFlags.Text = flag.Text;

                        response.ReportFlags.Add(reportFlags);
                    }
                }
                // Packages are optional, and without them Packages stays unassigned.
                if (responseServer.Packages != null)
                {
                    //  Package-Element
                    response.Packages = new List<Package>();

                    // The first package is number 1.
                    i = 0;
                    foreach (eXTraDsvv.ResponsePackage package in responseServer.Packages)
                    {
                        // Counts named and unnamed packages alike.
                        i++;
                        // Same field copy as DSRV. IstTechnischerFehler is not set here either.
                        Package responsePackage = new Package
                            {
                                PackageNummer = package.PackageNummer,
                                IstRueckmeldeDatei = false,
                                AbsenderId = package.AbsenderId,
                                EmpfaengerId = package.EmpfaengerId,
                                EmpfaengerName = package.EmpfaengerName,
                                RequestId = package.RequestId,
                                ResponseId = package.ResponseId,
                                Kompressionsverfahren = package.Kompressionsverfahren,
                                Verschluesselungsverfahren = package.Verschluesselungsverfahren,
                                DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : package.DateifolgeNummer,
                                Base64CharSequence = package.Base64CharSequence
                            };
                        // Send path: name and sequence number come from the first data package, so
                        // the list must not be empty.
                        if (datenpakete != null)
                        {
                            responsePackage.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            // Response-file path, marked as such.
                            responsePackage.IstRueckmeldeDatei = true;
                            // The counter includes named packages too: if the first package has
                            // its own name and the second has none, the second becomes Package_2,
                            // not Package_1.
                            responsePackage.DateiName = !String.IsNullOrEmpty(package.DateiName) ? package.DateiName : String.Format(Shared.StringHelper.FormatProvider, "Package_{0}", i);
                        }
                        // Package weight mapping with None as fallback.
                        switch (package.ReportHighestWeight)
                        {
                            case eXTraDsvv.ReportEnum.Error:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraDsvv.ReportEnum.Warning:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraDsvv.ReportEnum.Note:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraDsvv.ReportEnum.Info:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        // Package flags are copied only when present.
                        if (package.ReportFlags != null)
                        {
                            responsePackage.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraDsvv.ResponseReportFlags flag in package.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags();

                                switch (flag.Weight)
                                {
                                    case eXTraDsvv.ReportEnum.Error:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                        break;
                                    case eXTraDsvv.ReportEnum.Warning:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                        break;
                                    case eXTraDsvv.ReportEnum.Note:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                        break;
                                    case eXTraDsvv.ReportEnum.Info:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                        break;
                                    default:
                                        reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                        break;
                                }

                                reportFlags.Code = flag.Code;
                                reportFlags.Text = flag.Text;

                                responsePackage.ReportFlags.Add(reportFlags);
                            }
                        }
                        // Appended in server order.
                        response.Packages.Add(responsePackage);
                    }
                }
            }
        }

        // ##### NAMESPACE *** eXTraEUBP *** ##### //
        /// <summary>
        /// Setzt die eXTraResponse.
        /// </summary>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <param name="responseServer">Die Response des Servers.</param>
        /// <param name="response">Die vollständige Response.</param>
        private void SetzeResponseEubp(List<eXTra.Datenpaket> datenpakete, eXTraeuBP.Response responseServer, out eXTraResponse response)
        {
            // New response per call. There is no counter here, because the fallback numbering
            // lives in SetzeResponseEubpPackages.
            response = new eXTraResponse();

            // An error block takes precedence, as in the other mappers.
            if (responseServer.ResponseError != null)
            {
                // Warning through the shared static logger.
                Logger.Warn("Rückmeldung enthält einen Fehlerbericht");

                // Error result, with the ids taken from the error block.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.Error;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                // euBP weights map by name onto the shared report type, and any other value
                // becomes None.
                switch (responseServer.ResponseError.ReportHighestWeight)
                {
                    case eXTraeuBP.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraeuBP.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraeuBP.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraeuBP.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }

                // euBP reasons map by name, and any unknown reason becomes None.
                switch (responseServer.ResponseError.Reason)
                {
                    case eXTraeuBP.ReasonEnum.Transmission:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Transmission;
                        break;
                    case eXTraeuBP.ReasonEnum.Envelope:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Envelope;
                        break;
                    case eXTraeuBP.ReasonEnum.Payload:
                        response.Reason = Konstanten.eXTra.FehlerReasons.Payload;
                        break;
                    case eXTraeuBP.ReasonEnum.External:
                        response.Reason = Konstanten.eXTra.FehlerReasons.External;
                        break;
                    default:
                        response.Reason = Konstanten.eXTra.FehlerReasons.None;
                        break;
                }
                // Logs the description of the mapped reason.
                Logger.Warn(Konstanten.eXTra.BeschreibungDerFehlerUrsache(response.Reason));

                // Error flags are enumerated without a null check, so the collection must exist
                // alongside the error block.
                response.ReportFlags = new List<ReportFlags>();
                foreach (eXTraeuBP.ResponseReportFlags flag in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags();

                    switch (flag.Weight)
                    {
                        case eXTraeuBP.ReportEnum.Error:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                            break;
                        case eXTraeuBP.ReportEnum.Warning:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                            break;
                        case eXTraeuBP.ReportEnum.Note:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                            break;
                        case eXTraeuBP.ReportEnum.Info:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                            break;
                        default:
                            reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                            break;
                    }

                    reportFlags.Code = flag.Code;
                    reportFlags.Text = flag.Text;

                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                // OK result with envelope data from the top-level response.
                response.ResponseErgebnis = Konstanten.eXTra.ResponseTyp.OK;
                //  Meldung-Envelope
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                // Fields specific to euBP, copied only on the normal branch. The other mappers and
                // the error branch leave them unassigned.
                response.euBPTransformedData = responseServer.TransformedData;
                response.euBPTestIndicator = responseServer.TestIndicator;
                response.euBPTransportPlugIns = responseServer.TransportPlugIns;

                // Top-level highest weight.
                switch (responseServer.ReportHighestWeight)
                {
                    case eXTraeuBP.ReportEnum.Error:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraeuBP.ReportEnum.Warning:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraeuBP.ReportEnum.Note:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraeuBP.ReportEnum.Info:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        response.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }
                // A null flag collection leaves ReportFlags unassigned.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraeuBP.ResponseReportFlags flag in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags();

                        switch (flag.Weight)
                        {
                            case eXTraeuBP.ReportEnum.Error:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraeuBP.ReportEnum.Warning:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraeuBP.ReportEnum.Note:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraeuBP.ReportEnum.Info:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        reportFlags.Code = flag.Code;
                        reportFlags.Text = flag.Text;

                        response.ReportFlags.Add(reportFlags);
                    }
                }

                // euBP delivers messages rather than packages. Without messages, response.Packages
                // stays unassigned instead of holding an empty list.
                if (responseServer.Messages != null)
                {
                    // Converts the messages with the same send-or-fetch rules the other mappers
                    // apply to packages inline.
                    response.Packages = SetzeResponseEubpPackages(responseServer.Messages, datenpakete);
                }
            }
        }

        /// <summary>
        /// Setzt die eXTraResponse-Datenpakete.
        /// </summary>
        /// <param name="messages">Die Messages des Servers.</param>
        /// <param name="datenpakete">Die Listen der Datenpakete die nur beim "Sende" verfahren benötigt wird. <c>null</c> wird für "Abrufe" verwendet.</param>
        /// <returns>Packages List&lt;Package&gt;.</returns>
        public List<Package> SetzeResponseEubpPackages(IEnumerable<eXTraeuBP.ResponseMessage> messages, List<eXTra.Datenpaket> datenpakete)
        {
            // Always returns a new list. An empty message sequence gives an empty list, while a
            // null argument would throw at the foreach.
            List<Package> retvalue = new List<Package>();

            // Counter for fallback names, starting so that the first message gets 1.
            int i = 0;

            foreach (eXTraeuBP.ResponseMessage message in messages)
            {
                // Incremented for every message, named or not.
                i++;
                // Each message becomes a Package, with MessageNummer stored as PackageNummer. This
                // is the only mapping that also sets DataType.
                Package responsePackage = new Package
                    {
                        PackageNummer = message.MessageNummer,
                        IstRueckmeldeDatei = false,
                        AbsenderId = message.AbsenderId,
                        EmpfaengerId = message.EmpfaengerId,
                        EmpfaengerName = message.EmpfaengerName,
                        RequestId = message.RequestId,
                        ResponseId = message.ResponseId,
                        Kompressionsverfahren = message.Kompressionsverfahren,
                        Verschluesselungsverfahren = message.Verschluesselungsverfahren,
                        DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : message.DateifolgeNummer,
                        DataType = message.DataType,
                        Base64CharSequence = message.Base64CharSequence
                    };
                // Send path: the first data package supplies the file name and sequence number for
                // every message, so the list must hold at least one entry.
                if (datenpakete != null)
                {
                    responsePackage.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                }
                else
                {
                    // Without a caller list the message is treated as a response file.
                    responsePackage.IstRueckmeldeDatei = true;
                    // Keeps the message's own name when it is not empty; for example, the fourth
                    // message without a name becomes Package_4.
                    responsePackage.DateiName = !String.IsNullOrEmpty(message.DateiName) ? message.DateiName : String.Format("Package_{0}", i);
                }
                // Message weight mapping with None as fallback.
                switch (message.ReportHighestWeight)
                {
                    case eXTraeuBP.ReportEnum.Error:
                        responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Error;
                        break;
                    case eXTraeuBP.ReportEnum.Warning:
                        responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Warning;
                        break;
                    case eXTraeuBP.ReportEnum.Note:
                        responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Note;
                        break;
                    case eXTraeuBP.ReportEnum.Info:
                        responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.Info;
                        break;
                    default:
                        responsePackage.ReportHighestWeight = Konstanten.eXTra.ReportTyp.None;
                        break;
                }

                // Message flags are copied only when present.
                if (message.ReportFlags != null)
                {
                    responsePackage.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraeuBP.ResponseReportFlags flag in message.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags();

                        switch (flag.Weight)
                        {
                            case eXTraeuBP.ReportEnum.Error:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Error;
                                break;
                            case eXTraeuBP.ReportEnum.Warning:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Warning;
                                break;
                            case eXTraeuBP.ReportEnum.Note:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Note;
                                break;
                            case eXTraeuBP.ReportEnum.Info:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.Info;
                                break;
                            default:
                                reportFlags.Weight = Konstanten.eXTra.ReportTyp.None;
                                break;
                        }

                        reportFlags.Code = flag.Code;
                        reportFlags.Text = flag.Text;

                        responsePackage.ReportFlags.Add(reportFlags);
                    }
                }
                // Messages are added in enumeration order.
                retvalue.Add(responsePackage);
            }
            // The caller assigns this list directly to response.Packages.
            return retvalue;
        }
        #endregion
    }
}
