/*
 * Reads a response file produced by one of five eXTra communication-server variants (KomServer,
 * Dsrv, Dsvv, euBp, rvBEA) and converts it into the shared eXTraResponse model, with its Package
 * and ReportFlags lists. There are three public entry points, one per kind of file: the reply to a
 * submitted report, the result of a status query, and the result of an acknowledgement query. Each
 * entry point picks the server-specific reader from the server type, parses the file, and rejects
 * a missing result. It then hands the parsed object to SetzeResponse, which dispatches to one
 * mapping method per server. Only the report path passes the submitted Datenpakete and the
 * synchronous flag. The two query paths pass null and false, so their packages take names and
 * sequence numbers from the response itself.
 */
namespace Solratia.dakota
{
    using System.Collections.Generic;
    using System.IO;
    using NLog;

    using Solratia.dakota.eXTraKomServer;
    using Solratia.dakota.Enumeration;
    using Solratia.dakota.eXTraDsrv;
    using Solratia.dakota.eXTraeuBP;
    using Solratia.dakota.eXTraDsvv;
    using Solratia.dakota.eXTrarvBEA;

    /// <summary>
    /// liesst die Response aus Datei ein und stellt sie in einem eigenen Format dar
    /// Diese Modul ist fuer Komserver Dignam, Dsrv, DsrvXml, Dsvv, DsvvXml, eubp, eubp-dsh und rvBEA einheitlich
    /// </summary>
    public class LeseExtraReponse : ILeseExtraResponse
    {
        /// <summary>
        /// Static, so every instance and every static mapping method below share one logger. It
        /// holds whatever the most recently constructed instance passed in. It is null until the
        /// first constructor call, and the mapping methods need it set before they log a warning.
        /// </summary>
        private static NLog.Logger Logger { get; set; }
        /// <summary>
        /// The only constructor. The logger it receives is used by the mapping methods, which write
        /// warnings whenever a response carries an error report, and it is also passed on to the
        /// KomServer reader.
        /// </summary>
        public LeseExtraReponse(NLog.Logger logger)
        {
            // This writes the shared static property, so constructing a second instance with a
            // different logger also redirects the logging of every earlier instance.
            Logger = logger;
        }

        /// <summary>
        /// liest die Rückmeldedatei ein und setzt die Resonsedaten
        /// </summary>
        /// <param name="eXTraServer">Typ des Kommunikationsserver</param>
        /// <param name="datenpakete">die an den Kommunikationsserver übergebenen Daten</param>
        /// <param name="responseDatei">die einzulesende Rückmeldedatei</param>
        /// <param name="isSynchron">Asyn: der RequestId muss mit der per webservice-Aufruf übergebenen RequestId übereinstimmen</param>
        /// <param name="response">die eigene RückmeldeDatei</param>
        /// <param name="err">Fehlermeldungstext</param>
        /// <returns>false: Fehler</returns>
        public bool LeseMeldeDateiResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, List<eXTra.Datenpaket> datenpakete, string responseDatei, bool isSynchron, out eXTraResponse response, out string err)
        {
            // The out value starts as null, so every early return leaves the caller with no
            // response; on success it is replaced by the object SetzeResponse builds. Each case
            // below follows the same steps: create that server's reader, parse the file, treat a
            // null parse result as an error whose message names the server, then map. Any failure
            // returns false with err already set, whether by the reader, by the null check or by
            // SetzeResponse.
            response = null;

            switch (eXTraServer)
            {
                case DakotaConstant.eXTra.eXTraServerType.KomServer:
                    // Only the KomServer reader is given the shared logger; the other four readers
                    // are created without one.
                    Solratia.dakota.eXTraKomServer.eXTraKomServer kom = new Solratia.dakota.eXTraKomServer.eXTraKomServer(Logger);
                    // A false result means the reader itself failed; err was filled in through the
                    // reader's out parameter and is passed back unchanged.
                    if (!kom.LeseMeldeDateiResponse(responseDatei, out var responseKom, out err))
                    {
                        return false;
                    }
                    // The reader can report success yet deliver no object. This case becomes an
                    // error here, so SetzeResponse never receives null for the active server type;
                    // the KomServer mapper dereferences it at once.
                    if (responseKom == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    // Only responseKom is non-null in this call, and SetzeResponse reads only the
                    // argument that matches eXTraServer. datenpakete and isSynchron are forwarded
                    // so that packages can take their file name and sequence number from the
                    // submitted data.
                    if (!SetzeResponse(eXTraServer, datenpakete: datenpakete, responseKomServer: responseKom, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: isSynchron, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsrv:
                    // Same steps as the KomServer case. The Dsrv mapper later ignores isSynchron,
                    // so only whether datenpakete is null affects package naming.
                    Solratia.dakota.eXTraDsrv.eXTraDsrv dsrv = new Solratia.dakota.eXTraDsrv.eXTraDsrv();
                    if (!dsrv.LeseMeldeDateiResponse(responseDatei, out var responseDsrv, out err))
                    {
                        return false;
                    }
                    if (responseDsrv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: datenpakete, responseKomServer: null, responseDsrv: responseDsrv, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: isSynchron, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsvv:
                    Solratia.dakota.eXTraDsvv.eXTraDsvv dsvv = new Solratia.dakota.eXTraDsvv.eXTraDsvv();
                    // The out variable is declared with the qualified eXTraDsvv.Response type;
                    // each imported server namespace has its own Response class, so the bare name
                    // could not be used.
                    if (!dsvv.LeseMeldeDateiResponse(responseDatei, out eXTraDsvv.Response responseDsvv, out err))
                    {
                        return false;
                    }
                    if (responseDsvv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: datenpakete, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: responseDsvv, responservBea: null, isSynchron: isSynchron, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.euBp:
                    // The euBp mapping copies three extra euBP fields and builds its packages from
                    // the response's Messages instead of Packages.
                    Solratia.dakota.eXTraeuBP.eXTraeuBP eubp = new Solratia.dakota.eXTraeuBP.eXTraeuBP();
                    if (!eubp.LeseMeldeDateiResponse(responseDatei, out var responseEubp, out err))
                    {
                        return false;
                    }
                    if (responseEubp == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: datenpakete, responseKomServer: null, responseDsrv: null, responseEubp: responseEubp, responseDsvv: null, responservBea: null, isSynchron: isSynchron, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.rvBEA:
                    Solratia.dakota.eXTrarvBEA.eXTrarvBEA rvBea = new Solratia.dakota.eXTrarvBEA.eXTrarvBEA();
                    // In the rvBEA mapping, a package that is treated as a reply file and has no
                    // name of its own may receive a G131 name instead of Package_i. That only
                    // happens when the caller passed null for datenpakete.
                    if (!rvBea.LeseMeldeDateiResponse(responseDatei, out eXTrarvBEA.Response responservBea, out err))
                    {
                        return false;
                    }
                    if (responservBea == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: datenpakete, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: responservBea, isSynchron: isSynchron, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                default:
                    // Server types outside these five are rejected before any file is read. The
                    // message contains the enum value's name.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }

            // Reached only after a successful mapping, so response is non-null here.
            return true;
        }

        /// <summary>
        /// liest die Rückmeldedatei aus der Statusabfrage ein und setzt die Resonsedaten
        /// </summary>
        /// <param name="eXTraServer">Typ des Kommunikationsserver</param>
        /// <param name="responseDatei">die einzulesende Rückmeldedatei</param>
        /// <param name="response">die eigene RückmeldeDatei</param>
        /// <param name="err">Fehlermeldungstext</param>
        /// <returns>false: Fehler</returns>
        public bool LeseStatusabfrageResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, string responseDatei, out eXTraResponse response, out string err)
        {
            // Same per-server steps as LeseMeldeDateiResponse, but each reader's status-query
            // parser is called. SetzeResponse always receives null datenpakete and isSynchron
            // false, so every mapped package is flagged IstRueckmeldeDatei. Each package takes
            // DateiName and DateifolgeNummer from the response package. A package without a name
            // gets Package_ plus its 1-based position, or a G131 name for rvBEA when IsG131 holds.
            response = null;

            switch (eXTraServer)
            {
                case DakotaConstant.eXTra.eXTraServerType.KomServer:
                    Solratia.dakota.eXTraKomServer.eXTraKomServer kom = new Solratia.dakota.eXTraKomServer.eXTraKomServer(Logger);
                    // The KomServer reader gets the logger here as well.
                    if (!kom.LeseStatusabfrageResponse(responseDatei, out var responseKom, out err))
                    {
                        return false;
                    }
                    if (responseKom == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    // With null datenpakete and false, the KomServer mapper sends every package
                    // into its reply-file branch. GetPackageDateiname is then called with
                    // isSynchron false, a path that never indexes datenpakete.
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: responseKom, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsrv:
                    Solratia.dakota.eXTraDsrv.eXTraDsrv dsrv = new Solratia.dakota.eXTraDsrv.eXTraDsrv();
                    // The Dsrv status parser is used. Later, null datenpakete makes the mapper
                    // take the sequence number from the response package rather than from
                    // submitted data.
                    if (!dsrv.LeseStatusabfrageResponse(responseDatei, out var responseDsrv, out err))
                    {
                        return false;
                    }
                    if (responseDsrv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    // Same argument pattern as the KomServer case; only the Dsrv slot is filled.
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: responseDsrv, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsvv:
                    Solratia.dakota.eXTraDsvv.eXTraDsvv dsvv = new Solratia.dakota.eXTraDsvv.eXTraDsvv();
                    if (!dsvv.LeseStatusabfrageResponse(responseDatei, out eXTraDsvv.Response responseDsvv, out err))
                    {
                        return false;
                    }
                    if (responseDsvv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: responseDsvv, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.euBp:
                    Solratia.dakota.eXTraeuBP.eXTraeuBP eubp = new Solratia.dakota.eXTraeuBP.eXTraeuBP();
                    if (!eubp.LeseStatusabfrageResponse(responseDatei, out var responseEubp, out err))
                    {
                        return false;
                    }
                    if (responseEubp == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: responseEubp, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.rvBEA:
                    Solratia.dakota.eXTrarvBEA.eXTrarvBEA rvBea = new Solratia.dakota.eXTrarvBEA.eXTrarvBEA();
                    // rvBEA status parser; its packages may fall back to a T- or E-prefixed G131
                    // name when unnamed.
                    if (!rvBea.LeseStatusabfrageResponse(responseDatei, out eXTrarvBEA.Response responservBea, out err))
                    {
                        return false;
                    }
                    if (responservBea == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Statusabfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: responservBea, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                default:
                    // Unsupported types fail before any reader is created.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }

            return true;
        }

        /// <summary>
        /// liest die Rückmeldedatei aus einer Quittungsanfrage ein und setzt die Resonsedaten
        /// </summary>
        /// <param name="eXTraServer">Typ des Kommunikationsserver</param>
        /// <param name="responseDatei">die einzulesende Rückmeldedatei</param>
        /// <param name="response">die eigene RückmeldeDatei</param>
        /// <param name="err">Fehlermeldungstext</param>
        /// <returns>false: Fehler</returns>
        public bool LeseQuittungsResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer, string responseDatei, out eXTraResponse response, out string err)
        {
            // The acknowledgement counterpart of LeseStatusabfrageResponse. It differs only in the
            // reader method called and in naming the Quittungsanfrage in the empty-result message.
            // It passes the same null datenpakete and false flag, so package naming and sequence
            // numbers follow the same rules as for status queries.
            response = null;

            switch (eXTraServer)
            {
                case DakotaConstant.eXTra.eXTraServerType.KomServer:
                    Solratia.dakota.eXTraKomServer.eXTraKomServer kom = new Solratia.dakota.eXTraKomServer.eXTraKomServer(Logger);
                    // The KomServer reader with the shared logger, parsing an acknowledgement
                    // file.
                    if (!kom.LeseQuittungsResponse(responseDatei, out var responseKom, out err))
                    {
                        return false;
                    }
                    // A successful parse with no object is reported as an empty acknowledgement
                    // answer from the named server.
                    if (responseKom == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Quittungsanfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    // Only the KomServer slot is filled; the mapping runs exactly as for a status
                    // reply.
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: responseKom, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsrv:
                    Solratia.dakota.eXTraDsrv.eXTraDsrv dsrv = new Solratia.dakota.eXTraDsrv.eXTraDsrv();
                    // The Dsrv acknowledgement parser; error handling matches the other cases.
                    if (!dsrv.LeseQuittungsResponse(responseDatei, out var responseDsrv, out err))
                    {
                        return false;
                    }
                    if (responseDsrv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Quittungsanfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: responseDsrv, responseEubp: null, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsvv:
                    Solratia.dakota.eXTraDsvv.eXTraDsvv dsvv = new Solratia.dakota.eXTraDsvv.eXTraDsvv();
                    // The Dsvv acknowledgement parser, with the explicitly qualified Response
                    // type.
                    if (!dsvv.LeseQuittungsResponse(responseDatei, out eXTraDsvv.Response responseDsvv, out err))
                    {
                        return false;
                    }
                    if (responseDsvv == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Quittungsanfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: responseDsvv, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.euBp:
                    Solratia.dakota.eXTraeuBP.eXTraeuBP eubp = new Solratia.dakota.eXTraeuBP.eXTraeuBP();
                    // The euBp acknowledgement parser; the mapping later reads Messages, not
                    // Packages.
                    if (!eubp.LeseQuittungsResponse(responseDatei, out var responseEubp, out err))
                    {
                        return false;
                    }
                    if (responseEubp == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Quittungsanfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: responseEubp, responseDsvv: null, responservBea: null, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                case DakotaConstant.eXTra.eXTraServerType.rvBEA:
                    Solratia.dakota.eXTrarvBEA.eXTrarvBEA rvBea = new Solratia.dakota.eXTrarvBEA.eXTrarvBEA();
                    // The rvBEA acknowledgement parser.
                    if (!rvBea.LeseQuittungsResponse(responseDatei, out eXTrarvBEA.Response responservBea, out err))
                    {
                        return false;
                    }
                    if (responservBea == null)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Quittungsanfrage beim {0} liefert kein Ergebnis zurück!", DakotaConstant.eXTra.GetExtraServerBezeichnung(eXTraServer));
                        return false;
                    }
                    if (!SetzeResponse(eXTraServer, datenpakete: null, responseKomServer: null, responseDsrv: null, responseEubp: null, responseDsvv: null, responservBea: responservBea, isSynchron: false, response: out response, err: out err))
                    {
                        return false;
                    }

                    break;

                default:
                    // Types outside the five handled servers are rejected.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt", eXTraServer);
                    return false;
            }

            return true;
        }

        /// <summary>
        /// setzt die Response
        /// </summary>
        /// <param name="eXTraServer">Typ des Kommunikationsserver</param>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseKomServer">die Reponsedaten DIGNAM</param>
        /// <param name="responseDsrv">die Reponsedaten Dsrv</param>
        /// <param name="responseEubp">die Reponsedaten eubp</param>
        /// <param name="responseDsvv">die Reponsedaten Dsvv</param>
        /// <param name="responservBea">die Reponsedaten rvBEA</param>
        /// <param name="isSynchron">Asyn: der RequestId muss mit der per webservice-Aufruf übergebenen RequestId übereinstimmen</param>
        /// <param name="response">die einheitlichen Reponsedaten</param>
        /// <param name="err">Fehlermeldungstext</param>
        /// <returns>false: Fehler</returns>
        private bool SetzeResponse(DakotaConstant.eXTra.eXTraServerType eXTraServer,
                                   List<eXTra.Datenpaket> datenpakete,
                                   eXTraKomServer.Response responseKomServer,
                                   eXTraDsrv.Response responseDsrv,
                                   eXTraeuBP.Response responseEubp,
                                   eXTraDsvv.Response responseDsvv,
                                   eXTrarvBEA.Response responservBea,
                                   bool isSynchron,
                                   out eXTraResponse response,
                                   out string err)
        {
            // err is set to an empty string, not null, before dispatch, and no branch that
            // succeeds changes it. After a true result, callers therefore see an empty error text.
            err = string.Empty;
            response = null;

            // This switches on the same server type the caller used. Only the parameter for that
            // type is read, and it must be non-null, because each mapper reads its ResponseError
            // property straight away.
            switch (eXTraServer)
            {
                case DakotaConstant.eXTra.eXTraServerType.KomServer:
                    // Only the KomServer mapping receives isSynchron; the other four decide
                    // package naming and sequence numbers from datenpakete alone.
                    SetzeResponseKomServer(datenpakete, responseKomServer, isSynchron, out response);

                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsrv:
                    // The Dsrv mapper takes datenpakete and the Dsrv object; responseKomServer and
                    // the other slots are ignored.
                    SetzeResponseDsrv(datenpakete, responseDsrv, out response);
                    break;

                case DakotaConstant.eXTra.eXTraServerType.Dsvv:
                    SetzeResponseDsvv(datenpakete, responseDsvv, out response);
                    break;

                case DakotaConstant.eXTra.eXTraServerType.euBp:
                    // SetzeResponseEubp is an instance method, unlike the other mappers, but it
                    // uses no instance state beyond the static Logger.
                    SetzeResponseEubp(datenpakete, responseEubp, out response);
                    break;

                case DakotaConstant.eXTra.eXTraServerType.rvBEA:
                    SetzeResponservBea(datenpakete, responservBea, out response);
                    break;

                default:
                    // Guards against a server type that has no mapper. The three public readers
                    // already reject such types before calling here.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Kommunikationsserver \"{0}\" wird nicht unterstützt!", eXTraServer);
                    return false;
            }

            // True means response holds a new eXTraResponse, whether its ResponseErgebnis is ok or
            // fehler. A server-side error report is therefore still a successful read.
            return true;
        }

        /// <summary>
        /// holt die Rückmeldewerte des KommunikationsServers in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseServer">die Response vom KommunikationsServer</param>
        /// <param name="isSynchron">Asyn: der RequestId muss mit der per webservice-Aufruf übergebenen RequestId übereinstimmen</param>
        /// <param name="response">die eigene Response</param>
        private static void SetzeResponseKomServer(IList<eXTra.Datenpaket> datenpakete, eXTraKomServer.Response responseServer, bool isSynchron, out eXTraResponse response)
        {
            // Builds a new eXTraResponse in one of two shapes. If the server returned an error
            // report, the result is marked fehler and carries only the request and response ids,
            // the highest report weight, the error reason and the error's report flags; sender,
            // receiver and packages are left unset. Otherwise it is marked ok and receives the
            // header fields, the top-level flags and one Package for each response package, in
            // source order.
            response = new eXTraResponse();

            // The error report takes precedence: when it is present, nothing from the normal body
            // is copied, even if the parsed object also holds packages.
            if (responseServer.ResponseError != null)
            {
                // This is the first of two warnings. It only records that an error report was
                // received; the second warning logs the reason.
                Logger.Warn($"Rückmeldung enthält einen Fehlerbericht");
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.fehler;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                // EnumFunctions.GetReportType and GetErrorReason translate the raw server values
                // into the shared enums used by eXTraResponse.
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ResponseError.ReportHighestWeight);
                response.Reason = EnumFunctions.GetErrorReason(responseServer.ResponseError.ErrorReason);
                // Logs the description text for the mapped reason, so the log shows both that an
                // error occurred and why.
                Logger.Warn($"{DakotaConstant.eXTra.BeschreibungDerFehlerUrsache(response.Reason)}");
                response.ReportFlags = new List<ReportFlags>();
                // Each error flag is copied field by field into a shared ReportFlags. Only the
                // weight is converted; code and text are taken as they are.
                foreach (eXTraKomServer.ResponseReportFlags rrf in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags
                    {
                        Weight = EnumFunctions.GetReportType(rrf.Weight),
                        Code = rrf.Code,
                        Text = rrf.Text
                    };
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                // The ok branch copies ids and both parties' ids and names directly from the
                // response header.
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.ok;
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ReportHighestWeight);
                // Flags and packages are optional in an ok response. When the source list is null,
                // the target list is not created and keeps whatever value eXTraResponse gives it.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraKomServer.ResponseReportFlags rrf in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        response.ReportFlags.Add(reportFlags);
                    }
                }

                if (responseServer.Packages != null)
                {
                    response.Packages = new List<Package>();
                    // i is a 1-based running position over all packages. It counts every package,
                    // whether or not the package has its own name, and it is used only for the
                    // Package_i fallback name.
                    int i = 0;
                    foreach (eXTraKomServer.ResponsePackage rrp in responseServer.Packages)
                    {
                        i += 1;
                        // IstRueckmeldeDatei starts as false and is switched to true below when
                        // the name does not come from a submitted file. IstTechnischerFehler is
                        // copied only in this KomServer mapping. The payload comes from
                        // Base64CharSequenceString, and GetDateifolgeNummer prefers the package's
                        // own sequence number.
                        Package package = new Package
                        {
                            PackageNummer = rrp.PackageNummer,
                            IstRueckmeldeDatei = false,
                            IstTechnischerFehler = rrp.IstTechnischerFehler,

                            AbsenderId = rrp.AbsenderId,
                            EmpfaengerId = rrp.EmpfaengerId,
                            EmpfaengerName = rrp.EmpfaengerName,
                            RequestId = rrp.RequestId,
                            ResponseId = rrp.ResponseId,
                            Kompressionsverfahren = rrp.Kompressionsverfahren,
                            Verschluesselungsverfahren = rrp.Verschluesselungsverfahren,
                            DateifolgeNummer = GetDateifolgeNummer(datenpakete, rrp),
                            Base64CharSequence = rrp.Base64CharSequenceString,
                            Encoding = rrp.Encoding
                        };

                        // This covers the asynchronous reply to a submission. The package is tied
                        // to the submitted data and named after the first Datenpaket's encrypted
                        // file with its directory stripped; for example, "out/daten.enc" gives
                        // "daten.enc". Only index 0 is read, even when several Datenpakete were
                        // passed. In every other case the package counts as a reply file, and
                        // GetPackageDateiname chooses the name.
                        if (datenpakete != null && !isSynchron)
                        {
                            package.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            package.IstRueckmeldeDatei = true;
                            package.DateiName = GetPackageDateiname(datenpakete, isSynchron, rrp, i);
                        }

                        package.ReportHighestWeight = EnumFunctions.GetReportType(rrp.ReportHighestWeight);
                        // The package's own flags are copied in the same way as the top-level
                        // flags. When they are null, package.ReportFlags is not created.
                        if (rrp.ReportFlags != null)
                        {
                            package.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraKomServer.ResponseReportFlags rrf in rrp.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags
                                {
                                    Weight = EnumFunctions.GetReportType(rrf.Weight),
                                    Code = rrf.Code,
                                    Text = rrf.Text
                                };
                                package.ReportFlags.Add(reportFlags);
                            }
                        }

                        // Packages are appended in response order, so position i in the fallback
                        // name matches the package's place in response.Packages.
                        response.Packages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// holt die DateifolgeNummer aus dem Datenpaket, falls angegeben
        /// </summary>
        /// <param name="datenpakete">das bei der Übergabe verwendete Datenpaket</param>
        /// <param name="package">die Package-Daten aus der Response</param>
        /// <returns>die DateifolgeNummer</returns>
        private static string GetDateifolgeNummer(IList<eXTra.Datenpaket> datenpakete, eXTraKomServer.ResponsePackage package)
        {
            // The response package's own sequence number wins. Only when it is blank (null, empty
            // or whitespace) is the first Datenpaket's number used, and only if that one is
            // non-blank. For example, package "" with datenpakete[0] "0042" gives "0042"; package
            // "0007" gives "0007" whatever was submitted; package "" with null or empty
            // datenpakete returns "" unchanged.
            var dateifolgenummer = package.DateifolgeNummer;

            // The order of the conditions matters: the null and Count checks run before
            // datenpakete[0] is read, so an empty list never causes an index error here.
            if (string.IsNullOrWhiteSpace(dateifolgenummer) && datenpakete != null && datenpakete.Count > 0 && !string.IsNullOrWhiteSpace(datenpakete[0].DateifolgeNummer))
            {
                dateifolgenummer = datenpakete[0].DateifolgeNummer;
            }

            return dateifolgenummer;
        }

        /// <summary>
        /// setzt den Package-Dateinamen
        /// falls Datenpaket und SYNCHRONER Aufruf: den Namen der verschlüsselten Datei aus dem Datenpaket (die ist synchron auch ein dateiname und wird in die response zurückgegeben)
        /// falls Package-DateiName angegeben: den gelieferten Namen
        /// falls nix angegeben: Package_x mit x = Nummer des Package
        /// </summary>
        /// <param name="datenpakete">das bei der Übergabe verwendete Datenpaket</param>
        /// <param name="isSynchron">Asyn: der RequestId muss mit der per webservice-Aufruf übergebenen RequestId übereinstimmen</param>
        /// <param name="package">die Package-Daten aus der Response</param>
        /// <param name="i">die Package-Nummer</param>
        /// <returns>der Package-Dateinamen</returns>
        private static string GetPackageDateiname(IList<eXTra.Datenpaket> datenpakete, bool isSynchron, eXTraKomServer.ResponsePackage package, int i)
        {
            // Chooses the name for a package treated as a reply file. A non-blank DateiName from
            // the response always wins. Otherwise a synchronous call falls back to the file name
            // of the first Datenpaket's encrypted file. An asynchronous call falls back to
            // Package_ plus the running position; the third package, for example, gets
            // "Package_3". The synchronous fallback reads datenpakete[0], so on that path the
            // caller must supply at least one Datenpaket whenever a package has no name.
            string filename;
            if (isSynchron)
            {
                // In synchronous mode, the encrypted file's name is returned as the reply's file
                // name, with the directory removed by Path.GetFileName.
                filename = !string.IsNullOrWhiteSpace(package.DateiName) ? package.DateiName : Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
            }
            else
            {
                // The position is formatted with DakotaConstant.FormatProvider, so the name has no
                // group separators; position 12 gives "Package_12".
                filename = !string.IsNullOrWhiteSpace(package.DateiName) ? package.DateiName : string.Format(DakotaConstant.FormatProvider, "Package_{0}", i);
            }

            return filename;
        }
        /// <summary>
        /// holt die Rückmeldewerte des DSRV in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseServer">die Response vom DSRV</param>
        /// <param name="response">die eigene Response</param>
        private static void SetzeResponseDsrv(IList<eXTra.Datenpaket> datenpakete, eXTraDsrv.Response responseServer, out eXTraResponse response)
        {
            // Maps a Dsrv response with the same two shapes as the KomServer mapping, with these
            // differences. It takes no isSynchron, and it sets no IstTechnischerFehler. The
            // payload comes from Base64CharSequence. When datenpakete is non-null, the submitted
            // data decides both the file name and the sequence number.
            response = new eXTraResponse();

            // As in every mapper, the error report short-circuits the ok body; sender, receiver
            // and packages stay unset.
            if (responseServer.ResponseError != null)
            {
                Logger.Warn($"Rückmeldung enthält einen Fehlerbericht");
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.fehler;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ResponseError.ReportHighestWeight);
                response.Reason = EnumFunctions.GetErrorReason(responseServer.ResponseError.ErrorReason);
                Logger.Warn($"{DakotaConstant.eXTra.BeschreibungDerFehlerUrsache(response.Reason)}");
                response.ReportFlags = new List<ReportFlags>();
                // The error flags are converted entry by entry, with only the weight going through
                // EnumFunctions.
                foreach (eXTraDsrv.ResponseReportFlags rrf in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags
                    {
                        Weight = EnumFunctions.GetReportType(rrf.Weight),
                        Code = rrf.Code,
                        Text = rrf.Text
                    };
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.ok;
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ReportHighestWeight);
                // Top-level flags are optional; a null source leaves response.ReportFlags unset.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraDsrv.ResponseReportFlags rrf in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        response.ReportFlags.Add(reportFlags);
                    }
                }

                if (responseServer.Packages != null)
                {
                    response.Packages = new List<Package>();
                    // The 1-based position is used only for the Package_i fallback.
                    int i = 0;
                    foreach (eXTraDsrv.ResponsePackage rrp in responseServer.Packages)
                    {
                        i += 1;
                        // The sequence number priority is the reverse of GetDateifolgeNummer. With
                        // datenpakete given, datenpakete[0].DateifolgeNummer is used even when
                        // blank and even when the response package has its own number. Only null
                        // datenpakete falls back to the response package's value.
                        Package package = new Package
                        {
                            PackageNummer = rrp.PackageNummer,
                            IstRueckmeldeDatei = false,
                            AbsenderId = rrp.AbsenderId,
                            EmpfaengerId = rrp.EmpfaengerId,
                            EmpfaengerName = rrp.EmpfaengerName,
                            RequestId = rrp.RequestId,
                            ResponseId = rrp.ResponseId,
                            Kompressionsverfahren = rrp.Kompressionsverfahren,
                            Verschluesselungsverfahren = rrp.Verschluesselungsverfahren,
                            DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : rrp.DateifolgeNummer,
                            Base64CharSequence = rrp.Base64CharSequence,
                            Encoding = rrp.Encoding
                        };

                        // Whether datenpakete is null decides the branch here, regardless of
                        // synchronous or asynchronous mode. Submitted data gives the name of the
                        // first encrypted file. Otherwise the package is a reply file named by its
                        // own DateiName, or Package_i when that is blank.
                        if (datenpakete != null)
                        {
                            package.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            package.IstRueckmeldeDatei = true;
                            package.DateiName = !string.IsNullOrWhiteSpace(rrp.DateiName) ? rrp.DateiName : string.Format(DakotaConstant.FormatProvider, "Package_{0}",  i);
                        }

                        package.ReportHighestWeight = EnumFunctions.GetReportType(rrp.ReportHighestWeight);
                        // Per-package flags are copied only when present.
                        if (rrp.ReportFlags != null)
                        {
                            package.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraDsrv.ResponseReportFlags rrf in rrp.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags
                                {
                                    Weight = EnumFunctions.GetReportType(rrf.Weight),
                                    Code = rrf.Code,
                                    Text = rrf.Text
                                };
                                package.ReportFlags.Add(reportFlags);
                            }
                        }

                        // Packages keep the order of the Dsrv response.
                        response.Packages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// holt die Rückmeldewerte des rvBEA in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseServer">die Response vom rvBEA-Server</param>
        /// <param name="response">die eigene Response</param>
        private static void SetzeResponservBea(IList<eXTra.Datenpaket> datenpakete, eXTrarvBEA.Response responseServer, out eXTraResponse response)
        {
            // Maps an rvBEA response like the Dsrv mapping, with two differences. The payload is
            // taken from Base64CharSequenceString. For reply files without their own name, the
            // default name can be a G131 name instead of Package_i.
            response = new eXTraResponse();

            // An error report replaces the whole ok mapping, as in the other mappers.
            if (responseServer.ResponseError != null)
            {
                Logger.Warn($"Rückmeldung enthält einen Fehlerbericht");
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.fehler;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ResponseError.ReportHighestWeight);
                response.Reason = EnumFunctions.GetErrorReason(responseServer.ResponseError.ErrorReason);
                Logger.Warn($"{DakotaConstant.eXTra.BeschreibungDerFehlerUrsache(response.Reason)}");
                response.ReportFlags = new List<ReportFlags>();
                // Each rvBEA error flag becomes a shared ReportFlags with its weight converted.
                foreach (eXTrarvBEA.ResponseReportFlags rrf in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags
                    {
                        Weight = EnumFunctions.GetReportType(rrf.Weight),
                        Code = rrf.Code,
                        Text = rrf.Text
                    };
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.ok;
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ReportHighestWeight);
                // A null top-level flag list leaves response.ReportFlags unset.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTrarvBEA.ResponseReportFlags rrf in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        response.ReportFlags.Add(reportFlags);
                    }
                }

                if (responseServer.Packages != null)
                {
                    response.Packages = new List<Package>();
                    // The running position counts every package, whether named or not.
                    int i = 0;
                    foreach (eXTrarvBEA.ResponsePackage rrp in responseServer.Packages)
                    {
                        i += 1;
                        // When datenpakete is given, the sequence number comes from the first
                        // Datenpaket; otherwise it comes from the response package.
                        Package package = new Package
                        {
                            PackageNummer = rrp.PackageNummer,
                            IstRueckmeldeDatei = false,
                            AbsenderId = rrp.AbsenderId,
                            EmpfaengerId = rrp.EmpfaengerId,
                            EmpfaengerName = rrp.EmpfaengerName,
                            RequestId = rrp.RequestId,
                            ResponseId = rrp.ResponseId,
                            Kompressionsverfahren = rrp.Kompressionsverfahren,
                            Verschluesselungsverfahren = rrp.Verschluesselungsverfahren,
                            DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : rrp.DateifolgeNummer,
                            Base64CharSequence = rrp.Base64CharSequenceString,
                            Encoding = rrp.Encoding
                        };

                        // Submitted data names the package after the first encrypted file; without
                        // submitted data, the package is a reply file.
                        if (datenpakete != null)
                        {
                            package.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            package.IstRueckmeldeDatei = true;
                            // IsG131 and IsTestData are read from the response created at the
                            // start of this method, and this method assigns neither of them. Their
                            // values are whatever eXTraResponse yields for them. When IsG131
                            // holds, an unnamed package gets "TG131" if IsTestData is true and
                            // "EG131" otherwise. That name has no position in it, unlike
                            // Package_i.
                            if (response.IsG131)
                            {
                                string praefix = response.IsTestData ? "T" : "E";
                                package.DateiName = !string.IsNullOrWhiteSpace(rrp.DateiName) ? rrp.DateiName : praefix + "G131";
                            }
                            else
                            {
                                package.DateiName = !string.IsNullOrWhiteSpace(rrp.DateiName) ? rrp.DateiName : string.Format(DakotaConstant.FormatProvider, "Package_{0}", i);
                            }
                        }

                        package.ReportHighestWeight = EnumFunctions.GetReportType(rrp.ReportHighestWeight);
                        // Per-package flags are copied only when the source list exists.
                        if (rrp.ReportFlags != null)
                        {
                            package.ReportFlags = new List<ReportFlags>();
                            foreach (eXTrarvBEA.ResponseReportFlags rrf in rrp.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags
                                {
                                    Weight = EnumFunctions.GetReportType(rrf.Weight),
                                    Code = rrf.Code,
                                    Text = rrf.Text
                                };
                                package.ReportFlags.Add(reportFlags);
                            }
                        }

                        // Packages keep the order of the rvBEA response.
                        response.Packages.Add(package);
                    }
                }
            }
        }


        /// <summary>
        /// holt die Rückmeldewerte des DSVV-Servers in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseServer">die Response vom KommunikationsServer</param>
        /// <param name="response">die eigene Response</param>
        private static void SetzeResponseDsvv(IList<eXTra.Datenpaket> datenpakete, eXTraDsvv.Response responseServer, out eXTraResponse response)
        {
            // Maps a Dsvv response in exactly the same way as the Dsrv mapping, only with the Dsvv
            // types. Submitted data, when given, sets the file name and sequence number from the
            // first Datenpaket. Otherwise the package counts as a reply file, named by its
            // DateiName or Package_i.
            response = new eXTraResponse();

            // The error report takes precedence and leaves sender, receiver and packages unset.
            if (responseServer.ResponseError != null)
            {
                Logger.Warn($"Rückmeldung enthält einen Fehlerbericht");
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.fehler;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ResponseError.ReportHighestWeight);
                response.Reason = EnumFunctions.GetErrorReason(responseServer.ResponseError.ErrorReason);
                Logger.Warn($"{DakotaConstant.eXTra.BeschreibungDerFehlerUrsache(response.Reason)}");
                response.ReportFlags = new List<ReportFlags>();
                // The Dsvv error flags are converted entry by entry.
                foreach (eXTraDsvv.ResponseReportFlags rrf in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags
                    {
                        Weight = EnumFunctions.GetReportType(rrf.Weight),
                        Code = rrf.Code,
                        Text = rrf.Text
                    };
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.ok;
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ReportHighestWeight);
                // A null top-level flag list leaves response.ReportFlags unset.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraDsvv.ResponseReportFlags rrf in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        response.ReportFlags.Add(reportFlags);
                    }
                }

                if (responseServer.Packages != null)
                {
                    response.Packages = new List<Package>();
                    // The 1-based position is used only for the fallback name.
                    int i = 0;
                    foreach (eXTraDsvv.ResponsePackage rrp in responseServer.Packages)
                    {
                        i += 1;
                        Package package = new Package
                        {
                            PackageNummer = rrp.PackageNummer,
                            IstRueckmeldeDatei = false,
                            AbsenderId = rrp.AbsenderId,
                            EmpfaengerId = rrp.EmpfaengerId,
                            EmpfaengerName = rrp.EmpfaengerName,
                            RequestId = rrp.RequestId,
                            ResponseId = rrp.ResponseId,
                            Kompressionsverfahren = rrp.Kompressionsverfahren,
                            Verschluesselungsverfahren = rrp.Verschluesselungsverfahren,
                            DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : rrp.DateifolgeNummer,
                            Base64CharSequence = rrp.Base64CharSequence,
                            Encoding = rrp.Encoding
                        };

                        // Whether datenpakete is non-null alone decides between the submitted file
                        // name and the reply-file naming.
                        if (datenpakete != null)
                        {
                            package.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                        }
                        else
                        {
                            package.IstRueckmeldeDatei = true;
                            package.DateiName = !string.IsNullOrWhiteSpace(rrp.DateiName) ? rrp.DateiName : string.Format(DakotaConstant.FormatProvider, "Package_{0}", i);
                        }

                        package.ReportHighestWeight = EnumFunctions.GetReportType(rrp.ReportHighestWeight);
                        // Per-package flags are copied only when present.
                        if (rrp.ReportFlags != null)
                        {
                            package.ReportFlags = new List<ReportFlags>();
                            foreach (eXTraDsvv.ResponseReportFlags rrf in rrp.ReportFlags)
                            {
                                ReportFlags reportFlags = new ReportFlags
                                {
                                    Weight = EnumFunctions.GetReportType(rrf.Weight),
                                    Code = rrf.Code,
                                    Text = rrf.Text
                                };
                                package.ReportFlags.Add(reportFlags);
                            }
                        }

                        // Packages keep the order of the Dsvv response.
                        response.Packages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// holt die Rückmeldewerte des eUBP in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="responseServer">die Response vom euBP-Server</param>
        /// <param name="response">die eigene Response</param>
        private void SetzeResponseEubp(List<eXTra.Datenpaket> datenpakete, eXTraeuBP.Response responseServer, out eXTraResponse response)
        {
            // Maps an euBP response. The error branch matches the other mappers. The ok branch
            // also copies the euBP-specific TransformedData, TestIndicator and TransportPlugIns,
            // and it builds packages from the response's Messages through
            // SetzeResponseEubpPackages rather than inline.
            response = new eXTraResponse();

            // An error report short-circuits the ok body, so none of the euBP-specific fields are
            // copied in that case.
            if (responseServer.ResponseError != null)
            {
                Logger.Warn($"Rückmeldung enthält einen Fehlerbericht");
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.fehler;
                response.RequestId = responseServer.ResponseError.RequestId;
                response.ResponseId = responseServer.ResponseError.ResponseId;
                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ResponseError.ReportHighestWeight);
                response.Reason = EnumFunctions.GetErrorReason(responseServer.ResponseError.ErrorReason);
                Logger.Warn($"{DakotaConstant.eXTra.BeschreibungDerFehlerUrsache(response.Reason)}");
                response.ReportFlags = new List<ReportFlags>();
                // The euBP error flags are converted entry by entry, with the weight mapped
                // through EnumFunctions.
                foreach (eXTraeuBP.ResponseReportFlags rrf in responseServer.ResponseError.ReportFlags)
                {
                    ReportFlags reportFlags = new ReportFlags
                    {
                        Weight = EnumFunctions.GetReportType(rrf.Weight),
                        Code = rrf.Code,
                        Text = rrf.Text
                    };
                    response.ReportFlags.Add(reportFlags);
                }
            }
            else
            {
                response.ResponseErgebnis = DakotaConstant.eXTra.ResponseTyp.ok;
                response.RequestId = responseServer.RequestId;
                response.ResponseId = responseServer.ResponseId;
                response.AbsenderId = responseServer.AbsenderId;
                response.AbsenderName = responseServer.AbsenderName;
                response.EmpfaengerId = responseServer.EmpfaengerId;
                response.EmpfaengerName = responseServer.EmpfaengerName;
                // These three values are passed through without conversion onto the properties of
                // eXTraResponse that carry the euBP prefix; no other mapper sets them.
                response.euBPTransformedData = responseServer.TransformedData;
                response.euBPTestIndicator = responseServer.TestIndicator;
                response.euBPTransportPlugIns = responseServer.TransportPlugIns;

                response.ReportHighestWeight = EnumFunctions.GetReportType(responseServer.ReportHighestWeight);
                // A null top-level flag list leaves response.ReportFlags unset.
                if (responseServer.ReportFlags != null)
                {
                    response.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraeuBP.ResponseReportFlags rrf in responseServer.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        response.ReportFlags.Add(reportFlags);
                    }
                }

                // In euBP, Messages plays the role that Packages plays for the other servers. When
                // it is null, response.Packages is not assigned.
                if (responseServer.Messages != null)
                {
                    response.Packages = SetzeResponseEubpPackages(responseServer.Messages, datenpakete);
                }
            }
        }

        /// <summary>
        /// holt die Rückmeldewerte des eUBP in ein einheitliches Format
        /// </summary>
        /// <param name="datenpakete">die übergebenen Datenpakete</param>
        /// <param name="messages">die Response vom euBP-Server</param>
        public List<Package> SetzeResponseEubpPackages(IEnumerable<eXTraeuBP.ResponseMessage> messages, List<eXTra.Datenpaket> datenpakete)
        {
            // Public, so it can also be called on its own. It turns each euBP message into a
            // Package in the order the messages are enumerated. MessageNummer becomes
            // PackageNummer, and DataType is copied, which only this mapping does. An empty
            // message sequence gives an empty list rather than null.
            List<Package> responsePackages = new List<Package>();
            // A 1-based position over all messages, used only for the Package_i fallback name.
            int i = 0;

            foreach (eXTraeuBP.ResponseMessage rrm in messages)
            {
                i += 1;
                // As in the Dsrv mapping, when datenpakete is given, the first Datenpaket's
                // sequence number takes priority over the message's own.
                Package package = new Package
                {
                    PackageNummer = rrm.MessageNummer,
                    IstRueckmeldeDatei = false,
                    AbsenderId = rrm.AbsenderId,
                    EmpfaengerId = rrm.EmpfaengerId,
                    EmpfaengerName = rrm.EmpfaengerName,

                    RequestId = rrm.RequestId,
                    ResponseId = rrm.ResponseId,
                    Kompressionsverfahren = rrm.Kompressionsverfahren,
                    Verschluesselungsverfahren = rrm.Verschluesselungsverfahren,
                    DateifolgeNummer = datenpakete != null ? datenpakete[0].DateifolgeNummer : rrm.DateifolgeNummer,
                    DataType = rrm.DataType,
                    Base64CharSequence = rrm.Base64CharSequence,
                    Encoding = rrm.Encoding
                };

                // Submitted data names the package after the first encrypted file. Without it, the
                // message is a reply file named by its DateiName, or Package_ plus its position
                // when the name is blank; the second unnamed message, for example, becomes
                // "Package_2".
                if (datenpakete != null)
                {
                    package.DateiName = Path.GetFileName(datenpakete[0].VerschluesselteNutzdatenDatei);
                }
                else
                {
                    package.IstRueckmeldeDatei = true;
                    package.DateiName = !string.IsNullOrWhiteSpace(rrm.DateiName)
                        ? rrm.DateiName
                        : string.Format(DakotaConstant.FormatProvider, "Package_{0}", i);
                }

                package.ReportHighestWeight = EnumFunctions.GetReportType(rrm.ReportHighestWeight);
                // Message flags are copied only when present; otherwise package.ReportFlags is
                // left unset.
                if (rrm.ReportFlags != null)
                {
                    package.ReportFlags = new List<ReportFlags>();
                    foreach (eXTraeuBP.ResponseReportFlags rrf in rrm.ReportFlags)
                    {
                        ReportFlags reportFlags = new ReportFlags
                        {
                            Weight = EnumFunctions.GetReportType(rrf.Weight),
                            Code = rrf.Code,
                            Text = rrf.Text
                        };
                        package.ReportFlags.Add(reportFlags);
                    }
                }

                // Each message adds exactly one package, so the list has as many entries as there
                // are messages.
                responsePackages.Add(package);
            }

            // A new list is returned on every call; the caller assigns it to response.Packages.
            return responsePackages;
        }
    }
}
