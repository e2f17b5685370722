/*
 * Turns found files, receipt lists and status queries into eXTra request objects, and resolves the
 * HTTP connection settings for sending them. Each public method reads the shared configuration
 * through FunktionenCore.KonfigurationGesamt at call time, so configuration changes apply on the
 * next call. The instance itself holds only a logger and the crypt services. Private helpers
 * translate the application's encoding and server enums into the generator's enums, derive
 * procedure names, and remove duplicate receipts before they are added to a Quittung. Missing
 * configuration is handled differently: BuildMeldungRequest logs and returns null, while
 * BuildQuittungRequest and GetHttpServerSettings throw.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            namespace Services
            {
                /// <summary>
                /// Keeps no per-request state. Every request object is built fresh from the
                /// arguments and the current configuration, so the same instance can serve repeated
                /// calls.
                /// </summary>
                public class ExtraRequestBuilderService : IExtraRequestBuilderService
                {
                    #region Konstruktoren

                    /// <summary>
                    /// Rejects a null logger or null crypt services with ArgumentNullException, so
                    /// neither property is ever null after construction.
                    /// </summary>
                    public ExtraRequestBuilderService(ILogger<ExtraRequestBuilderService> logger, CryptServices.CryptServices cryptServices)
                    {
                        ArgumentNullException.ThrowIfNull(logger, nameof(logger));
                        ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));

                        this.Logger = logger;
                        this.CryptServices = cryptServices;
                    }

                    #endregion

                    #region Eigenschaften

                    /// <summary>
                    /// Used only by BuildMeldungRequest, which reports configuration problems
                    /// through the log instead of throwing.
                    /// </summary>
                    private ILogger Logger { get; }

                    /// <summary>
                    /// Used only by GetHttpServerSettings to resolve the directory that holds the
                    /// client certificate file.
                    /// </summary>
                    private CryptServices.CryptServices CryptServices { get; }

                    #endregion

                    #region Öffentliche Methoden

                    /// <summary>
                    /// Erstellt eine die Meldung-Anfrage.
                    /// </summary>
                    /// <param name="datei">Angaben zur Datei</param>
                    /// <param name="extraServer">eXTra-Server Typ</param>
                    /// <returns>Gibt den Meldung-Anfrage zurück.</returns>
                    public ExtraData BuildMeldungRequest(GefundeneDatei datei, DakotaConstant.Extra.ExtraServerType extraServer)
                    {
                        // The configuration is read once into a local, so all the values below
                        // come from the same configuration object.
                        KonfigurationGesamt cfg = FunktionenCore.KonfigurationGesamt;
                        ExtraKommunikation? extraKomSettings = cfg.Extra.GetKommunikationsDaten(extraServer);
                        string createdFrom = extraKomSettings.Id;

                        // A missing communication id is logged and null is returned rather than
                        // thrown, so callers of BuildMeldungRequest must check the result for
                        // null.
                        if (createdFrom is null)
                        {
                            this.Logger.LogError("Die Kommunikationsdaten für den eXTra-Server {ExtraServer} können nicht ermittelt wwerden!", DakotaConstant.Extra.GetExtraServerBezeichnung(extraServer));
                            return null;
                        }

                        // The active certificate is required further down: its Antrag.Id becomes
                        // the sender id and its contact address becomes the package's sender
                        // contact. Without one, the method logs and returns null.
                        if (cfg.Zertifikate.AktivesZertifikat is null)
                        {
                            this.Logger.LogError("Es ist kein aktives Zertifikat konfiguriert!");
                            return null;
                        }

                        ExtraData extraData;
                        string receiverId;
                        // The envelope encoding is configured per server. A value the mapper does
                        // not know throws ArgumentException out of this method, even though the
                        // other configuration failures here return null.
                        SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding extraEncoding = MapDakotaToExtraGeneratorEncoding(cfg.Extra.GetEnvelopEncodingMeldung(extraServer));

                        // The transmission type decides both the receiver field and the request
                        // class. Synchronous files use EmpfaengerSynchron and an ExtraSyncMeldung;
                        // all other types use EmpfaengerNutzer and an ExtraMeldung.
                        if (datei.UebertragungsArt == SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType.Synchron)
                        {
                            receiverId = datei.EmpfaengerSynchron;
                            // The test-data flag comes from IsTestData, which checks
                            // case-insensitively whether the file name starts with T.
                            extraData = new ExtraSyncMeldung(this.MapKomServer(extraServer), this.IsTestData(datei), cfg.Zertifikate.AktivesZertifikat.Antrag.Id, createdFrom, extraEncoding, false, false);
                        }
                        else
                        {
                            receiverId = datei.EmpfaengerNutzer;
                            extraData = new ExtraMeldung(this.MapKomServer(extraServer), false, this.IsTestData(datei), cfg.Zertifikate.AktivesZertifikat.Antrag.Id, createdFrom, extraEncoding, true, false, false);
                        }

                        extraData.Manufacturer = cfg.DakotaApplication.Manufacturer;
                        extraData.Product = cfg.DakotaApplication.Product;

                        // The transport-header tracking number is generated here because the
                        // package tracking number below is derived from it.
                        extraData.TrackingNummer = TrackingNumber.GetNumber(1, TrackingNumberType.TransportHeader);
                        extraData.WorkingDirectory = cfg.Allgemein.Verzeichnis.Extra;

                        // Only DSRV gets a transport-header procedure and data type. For other
                        // servers, neither property is assigned by this method.
                        if (extraServer == DakotaConstant.Extra.ExtraServerType.DSRV)
                        {
                            // LOCAL-OSCI-Parameter nur für DSRV-Server setzen.
                            extraData.Procedure = this.GetProcedureTransportHeader(extraServer, this.GetProcedure(datei), datei.DateiTyp);
                            extraData.DataType = "http://www.extra-standard.de/datatype/Sendung";
                        }

                        // The package carries the payload itself: the output path, sequence
                        // number, receiver, payload encoding and the procedure derived from the
                        // procedure identifier. Its tracking number is built from the header
                        // number and the current package count plus one, which is the position
                        // this package takes once AddPackage runs below. Length2Compression
                        // repeats the plain size because CompressionAlg is NONE. The encrypted
                        // length is taken from the file's separately stored encrypted size.
                        ExtraData extraDataPackage = new ExtraData
                        {
                            NutzdatenDatei = datei.Ausgabepfad,
                            DateifolgeNummer = Convert.ToInt32(datei.DateifolgeNummer),
                            ReceiverId = receiverId,
                            DataEncoding = MapDakotaToExtraGeneratorEncoding(datei.DestFileEncoding),
                            // Tracking-Nummer für einzelne Pakete
                            TrackingNummer = TrackingNumber.GetPackageNumber(extraData.TrackingNummer, extraData.Packages.Count + 1),
                            Procedure = this.GetProcedure(datei),
                            Contacts = new Contacts
                            {
                                SenderContact = cfg.Zertifikate.AktivesZertifikat.KontaktEmailAdresse.Adresse
                            },
                            DataTransforms = new DataTransforms
                            {
                                Length1Plain = datei.DateiGroesse,
                                Length2Compression = datei.DateiGroesse,
                                Length3Encrypted = datei.DateiGroesseVerschluesselt,
                                CompressionAlg = CompressionAlg.NONE,
                                EnryptionAlg = EnryptionAlg.PKCS7
                            },
                        };

                        // DataContainer is set after the initializer because it reads
                        // extraDataPackage.NutzdatenDatei. Its name comes from Dateiname, while
                        // its creation time comes from the output path on disk. FileInfo does not
                        // throw for a missing file; it returns a fixed default time instead.
                        extraDataPackage.DataContainer = new DataContainer
                        {
                            DateiName = Path.GetFileName(datei.Dateiname),
                            Created = new FileInfo(extraDataPackage.NutzdatenDatei).CreationTime
                        };

                        // The package is added through the concrete subtype's AddPackage, and that
                        // same subtype is returned. Any other runtime type is logged and yields
                        // null.
                        if (extraData is ExtraSyncMeldung extraSyncMeldung)
                        {
                            extraSyncMeldung.AddPackage(extraDataPackage);
                            return extraSyncMeldung;
                        }
                        else if (extraData is ExtraMeldung extraMeldung)
                        {
                            extraMeldung.AddPackage(extraDataPackage);
                            return extraMeldung;
                        }
                        else
                        {
                            this.Logger.LogError("Der ExtraData-Typ {DataType} ist ungültig!", extraData.GetType().Name);
                            return null;
                        }
                    }

                    /// <summary>
                    /// Erstellt die Quittung-Anfrage.
                    /// </summary>
                    /// <param name="quittungen">Quittungsdaten</param>
                    /// <param name="verfahren">ausgewähltes Verfahren</param>
                    /// <param name="extraServer">eXTra-Server Typ aus der GUI-Auswahl</param>
                    /// <param name="extraProfilType">der eXTra-Profiltyp aus der GUI-Auswahl</param>
                    /// <returns>Gibt den Quittung-Anfrage zurück.</returns>
                    public ExtraQuittung BuildQuittungRequest(List<QuittungItem> quittungen, string verfahren, DakotaConstant.Extra.ExtraServerType extraServer, SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraProfilType extraProfilType)
                    {
                        KonfigurationGesamt cfg = FunktionenCore.KonfigurationGesamt;
                        // Unlike BuildMeldungRequest, a missing active certificate throws here
                        // instead of returning null.
                        ArgumentNullException.ThrowIfNull(cfg.Zertifikate.AktivesZertifikat, "Es ist kein aktives Zertifikat konfiguriert.");

                        // The Quittung envelope encoding comes from its own configuration entry,
                        // separate from the Meldung encoding, and is selected by the extraServer
                        // argument.
                        SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding extraEncoding = MapDakotaToExtraGeneratorEncoding(cfg.Extra.GetEnvelopEncodingQuittung(extraServer));
                        // The creator id comes from the first receipt's server, not from the
                        // extraServer argument, so the two can refer to different servers. An
                        // empty list throws ArgumentOutOfRangeException at quittungen[0].
                        string createdFrom = cfg.Extra.GetKommunikationsDaten(quittungen[0].ExtraServer).Id;
                        // The communication server type is taken from the extraServer argument,
                        // and the sender is the active certificate's Antrag.Id.
                        ExtraQuittung quittung = new ExtraQuittung(
                            this.MapKomServer(extraServer),
                            cfg.Zertifikate.AktivesZertifikat.Antrag.Id,
                            createdFrom,
                            extraEncoding,
                            true,
                            false,
                            false,
                            extraProfilType)
                        {
                            TrackingNummer = TrackingNumber.GetNumber(1, TrackingNumberType.TransportHeader),
                            WorkingDirectory = cfg.Allgemein.Verzeichnis.Extra,
                            Manufacturer = cfg.DakotaApplication.Manufacturer,
                            Product = cfg.DakotaApplication.Product
                        };

                        // The G131 profile uses a fixed DeliveryServer procedure. Other profiles
                        // look up the procedure in the master data, and that lookup gives an empty
                        // string for servers other than DSRV.
                        if (extraProfilType == ExtraProfilType.G131)
                        {
                            quittung.Procedure = "DeliveryServer";
                            quittung.DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
                        }
                        else
                        {
                            // The procedure is looked up with the default file type
                            // NutzdatenDatei, and no DataType is set on this branch.
                            quittung.Procedure = this.GetProcedureTransportHeader(extraServer, verfahren);
                        }

                        // Doppelte Quittungen werden entfernt.
                        foreach (QuittungItem quittungItem in RemoveDuplicates(quittungen))
                        {
                            // Only the response ids are passed on, in first-seen order. For
                            // example, items (DSRV,"ab"), (DSRV,"AB") and (GKV,"ab") produce two
                            // arguments, "ab" and "ab", because the key includes the server.
                            quittung.AddReceiptArgument(quittungItem.PackageResponseID);
                        }

                        return quittung;
                    }

                    /// <summary>
                    /// Erstellt die Stausabfrage-Anfrage.
                    /// </summary>
                    /// <param name="statusabfrage">Stausabfrage</param>
                    /// <param name="info">eXTra-Information</param>
                    /// <returns>Gibt den Stausabfrage-Anfrage zurück.</returns>
                    public ExtraAnfrage BuildStatusabfrageRequest(StatusabfrageItem statusabfrage, ExtraInformation info)
                    {
                        KonfigurationGesamt cfg = FunktionenCore.KonfigurationGesamt;
                        // The status request uses the Quittung envelope encoding of the status
                        // item's server; there is no separate status encoding here.
                        SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding extraEncoding = MapDakotaToExtraGeneratorEncoding(cfg.Extra.GetEnvelopEncodingQuittung(statusabfrage.ExtraServer));
                        // The creator id is looked up by info.ExtraServer, while the communication
                        // server type below uses statusabfrage.ExtraServer, so both sources must
                        // be set consistently.
                        string createdFrom = cfg.Extra.GetKommunikationsDaten(info.ExtraServer).Id;
                        // The sender is info.AbsenderId rather than the certificate's Antrag.Id
                        // used by the other two request types. IsTestData here is a case-sensitive
                        // char check on Verfahren, so "Tabc" counts as test data and "tabc" does
                        // not, unlike the case-insensitive file-name check in IsTestData.
                        ExtraAnfrage extraAbfrage = new ExtraAnfrage(
                            this.MapKomServer(statusabfrage.ExtraServer),
                            info.AbsenderId,
                            createdFrom,
                            extraEncoding,
                            true,
                            false,
                            false,
                            statusabfrage.ExtraProfil)
                        {
                            TrackingNummer = TrackingNumber.GetNumber(1, TrackingNumberType.TransportHeader),
                            MaximumPackages = statusabfrage.MaximumPackages,
                            MaximumSize = statusabfrage.MaximumSize,
                            WorkingDirectory = cfg.Allgemein.Verzeichnis.Extra,
                            Manufacturer = cfg.DakotaApplication.Manufacturer,
                            Product = cfg.DakotaApplication.Product,
                            IsTestData = statusabfrage.Verfahren.StartsWith('T')
                        };

                        // As with Meldung, only DSRV gets Procedure and DataType. G131 uses the
                        // fixed DeliveryServer values; other profiles take the procedure already
                        // stored on the status item.
                        if (statusabfrage.ExtraServer == DakotaConstant.Extra.ExtraServerType.DSRV)
                        {
                            // LOCAL-OSCI-Parameter nur für DSRV-Server setzen.
                            if (statusabfrage.ExtraProfil == ExtraProfilType.G131)
                            {
                                extraAbfrage.Procedure = "DeliveryServer";
                                extraAbfrage.DataType = "http://www.extra-standard.de/datatypes/DataRequest";
                            }
                            else
                            {
                                extraAbfrage.Procedure = statusabfrage.TransportHeaderProcedure;
                                extraAbfrage.DataType = "http://www.extra-standard.de/datatype/Abholung_MTOM";
                            }
                        }

                        return extraAbfrage;
                    }

                    /// <summary>
                    /// Ermittelt die Http-Server-Einstellungen.
                    /// </summary>
                    /// <param name="extraServer">eXTra-Server Typ</param>
                    /// <param name="trackingNummer">eXTra-TrackingNr.</param>
                    /// <param name="extraType">eXTra-Typ</param>
                    /// <returns>Gibt die die Http-Server-Einstellungen zurück.</returns>
                    public HttpServerSettings GetHttpServerSettings(DakotaConstant.Extra.ExtraServerType extraServer, string trackingNummer, SOLRATIA.ExtraGenerator.Datentypen.Enumeration.ExtraType extraType)
                    {
                        KonfigurationGesamt cfg = FunktionenCore.KonfigurationGesamt;

                        // A missing active certificate throws InvalidOperationException because
                        // the client certificate path and password below depend on it.
                        if (cfg.Zertifikate.AktivesZertifikat is null)
                        {
                            throw new InvalidOperationException("cfg.Zertifikate.AktivesZertifikat ist null.");
                        }

                        // Synchronous Meldungen look up the server in the synchronous
                        // communication settings; every other request type uses the eXTra
                        // settings. In both cases the first entry matching the server wins.
                        ExtraKommunikation? extraKommunikation = extraType == ExtraType.SyncMeldung
                                ? cfg.Synchron.KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer)
                                : cfg.Extra.KommunikationsEinstellungen.FirstOrDefault(k => k.ExtraServer == extraServer);

                        if (extraKommunikation is null)
                        {
                            throw new InvalidOperationException($"Es wurden keine Kommunikations-Einstellungen für den eXTra-Server '{extraServer}' gefunden.");
                        }

                        // The null check above is what allows this plain, non-nullable alias.
                        Stammdaten.ExtraKommunikation extraCom = extraKommunikation;

                        // The general server entry is needed for the read timeout of the
                        // asynchronous request types. A missing entry throws
                        // InvalidOperationException.
                        ExtraServerEintrag extraSetting = cfg.Allgemein.ExtraServerEinstellungen.ExtraServer.FirstOrDefault(s => s.ExtraServer == extraServer)
                                                          ?? throw new InvalidOperationException($"Es wurden keine Server-Einstellungen für den eXTra-Server '{extraServer}' gefunden.");

                        Zertifikat aktivesZertifikat = cfg.Zertifikate.AktivesZertifikat;
                        // The client certificate file is resolved inside the directory returned by
                        // the crypt service, named after the request id. For example, an Antrag.Id
                        // of "abc" gives certRplsPath/abc.p12.
                        string certRplsPath = this.CryptServices.CryptService.GetCertRplsPath(aktivesZertifikat.ZertifikatsVerzeichnis);

                        var httpServerSettings = new SOLRATIA.ExtraGenerator.Http.HttpServerSettings
                        {
                            ConnectionTimeOut = 5,
                            ClientCertFile = Path.Combine(certRplsPath, aktivesZertifikat.Antrag.Id + ".p12"),
                            ClientCertPassword = aktivesZertifikat.Antrag.Kennwort.Unverschluesselt
                        };

                        // In debug mode each request gets its own HTTP log, named from the
                        // tracking number. For example, "123" gives 123_http_Debug.log in the
                        // protocol directory.
                        if (cfg.Allgemein.ExtraServerEinstellungen.Debug)
                        {
                            httpServerSettings.DebugLogFile = Path.Combine(cfg.Allgemein.Verzeichnis.Protokoll, trackingNummer + "_http_Debug.log");
                        }

                        // Meldung and SyncMeldung share the Meldung endpoint; Statusanfrage and
                        // Quittung each have their own endpoint. There is no default branch, so
                        // any other ExtraType leaves Url, Port, UseSsl and ReadTimeOut unset.
                        switch (extraType)
                        {
                            case ExtraType.Meldung:
                            case ExtraType.SyncMeldung:
                                httpServerSettings.Url = extraCom.Meldung.URI;
                                httpServerSettings.Port = extraCom.Meldung.Port;
                                httpServerSettings.UseSsl = extraCom.Meldung.SSL;
                                // Only synchronous Meldungen use the endpoint's own timeout.
                                // Asynchronous Meldungen use the general server timeout, like the
                                // other request types.
                                httpServerSettings.ReadTimeOut = extraType == ExtraType.SyncMeldung ? extraCom.Meldung.TimeOut : extraSetting.Timeout;
                                break;

                            case ExtraType.Statusanfrage:
                                httpServerSettings.Url = extraCom.Statusabfrage.URI;
                                httpServerSettings.Port = extraCom.Statusabfrage.Port;
                                httpServerSettings.UseSsl = extraCom.Statusabfrage.SSL;
                                httpServerSettings.ReadTimeOut = extraSetting.Timeout;
                                break;

                            case ExtraType.Quittung:
                                httpServerSettings.Url = extraCom.Quittung.URI;
                                httpServerSettings.Port = extraCom.Quittung.Port;
                                httpServerSettings.UseSsl = extraCom.Quittung.SSL;
                                httpServerSettings.ReadTimeOut = extraSetting.Timeout;
                                break;
                        }

                        if (!string.IsNullOrWhiteSpace((string?)httpServerSettings.Url) && httpServerSettings.Url.StartsWith("https://"))
                        {
                            httpServerSettings.UseSsl = true;
                        }

                        return httpServerSettings;
                    }

                    #endregion

                    #region Private Methoden

                    /// <summary>
                    /// Die Doppelten Quittungen werden von der Liste entfernt.
                    /// </summary>
                    /// <param name="sourceQuittungen">Liste der Quittungen</param>
                    /// <returns>Gibt die neue Liste ohne doppelte Einträge.</returns>
                    private static List<QuittungItem> RemoveDuplicates(IEnumerable<QuittungItem> sourceQuittungen)
                    {
                        // Keeps the first occurrence of each key and preserves input order. Each
                        // item is compared with all items kept so far, so the cost grows
                        // quadratically with the list length.
                        List<QuittungItem> newQuittungen = [];

                        foreach (QuittungItem quittung in sourceQuittungen)
                        {
                            bool isThereDuplicate = false;
                            foreach (QuittungItem newQuittung in newQuittungen)
                            {
                                // Two receipts count as duplicates only if they have the same
                                // server and the same PackageResponseID, ignoring case.
                                if (newQuittung.ExtraServer == quittung.ExtraServer && string.Equals(newQuittung.PackageResponseID, quittung.PackageResponseID, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    isThereDuplicate = true;
                                    break;
                                }
                            }

                            if (!isThereDuplicate)
                            {
                                newQuittungen.Add(quittung);
                            }
                        }

                        return newQuittungen;
                    }

                    /// <summary>
                    /// Ermittelt den Prozedurnamen aus der Verfahrenskennung.
                    /// </summary>
                    /// <param name="datei">Angaben zur Datei</param>
                    /// <returns>Gibt den Prozedur Name aus der Verfahrenskennung zurück.</returns>
                    private string GetProcedure(GefundeneDatei datei)
                    {
                        // Takes the three characters after the first. For example, "XABC" gives
                        // "ABC". An identifier shorter than four characters throws
                        // ArgumentOutOfRangeException.
                        return datei.VerfahrenKennung.Substring(1, 3);
                    }

                    /// <summary>
                    /// Holt den Prozedurnamen für die angegebene eXTra Konstellation aus den Stammdaten.
                    /// </summary>
                    /// <param name="server">eXTra-Server</param>
                    /// <param name="procedure">Prozedurname wie im Vefahrenskatalog hinterlegt</param>
                    /// <param name="dateiTyp">Angabe der Dateityps der vom Server erwartet wird</param>
                    /// <returns>string: Prozedurname</returns>
                    private string GetProcedureTransportHeader(DakotaConstant.Extra.ExtraServerType server, string procedure, DakotaConstant.FileType dateiTyp = DakotaConstant.FileType.NutzdatenDatei)
                    {
                        // Only DSRV has transport-header procedures in the configuration; every
                        // other server gets an empty string.
                        return server == DakotaConstant.Extra.ExtraServerType.DSRV
                            ? FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(procedure, dateiTyp)
                            : string.Empty;
                    }

                    /// <summary>
                    /// Prüft ob der Dateiname mit "T" beginnt.
                    /// </summary>
                    /// <param name="datei">Gefundene Datei</param>
                    /// <returns>Gibt <see langword="true"/> zurück wenn die Datei eine Testdatei ist.</returns>
                    private bool IsTestData(GefundeneDatei datei)
                    {
                        // The check ignores case, so both "T..." and "t..." mark a file as test
                        // data.
                        return datei.Dateiname.StartsWith("T", StringComparison.OrdinalIgnoreCase);
                    }

                    /// <summary>
                    /// Hilfsmethode um die dakota Encoding Angaben in die des Extra Generators umzuwandeln.
                    /// </summary>
                    /// <param name="characterEncoding">Encoding welches umgewandelt werden soll.</param>
                    /// <returns>Gibt das umgewandelte Encoding zurück.</returns>
                    /// <exception cref="System.ArgumentException">Wirft eine ArgumentException wenn das gesetzte Encoding ungültig ist.</exception>
                    private SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding MapDakotaToExtraGeneratorEncoding(SOLRATIA.dakota.Datentypen.Enumeration.CharacterEncoding characterEncoding)
                    {
                        // Each of the four supported encodings maps to the generator value with
                        // the same name. Any other value throws ArgumentException, which
                        // propagates out of the calling request builder.
                        return characterEncoding switch
                        {
                            SOLRATIA.dakota.Datentypen.Enumeration.CharacterEncoding.U8 => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding.U8,
                            SOLRATIA.dakota.Datentypen.Enumeration.CharacterEncoding.I1 => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding.I1,
                            SOLRATIA.dakota.Datentypen.Enumeration.CharacterEncoding.I5 => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding.I5,
                            SOLRATIA.dakota.Datentypen.Enumeration.CharacterEncoding.I7 => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.CharacterEncoding.I7,
                            _ => throw new ArgumentException($"Die Zeichenkodierung ist nicht zulässig: {characterEncoding}", nameof(characterEncoding)),
                        };
                    }

                    /// <summary>
                    /// Hilfsmethode um den dakota KomServertyp in einen des Extra Generators umzuwandeln.
                    /// </summary>
                    /// <param name="extraServer">ExtraServerTyp welches umgewandelt werden soll.</param>
                    /// <returns>Gibt den umgewandelten <see cref="KomServerType"/> zurück.</returns>
                    private SOLRATIA.ExtraGenerator.Datentypen.Enumeration.KomServerType MapKomServer(DakotaConstant.Extra.ExtraServerType extraServer)
                    {
                        // Three server types map by name. Any other value silently becomes
                        // default(KomServerType), the enum's zero value, without an error.
                        return extraServer switch
                        {
                            DakotaConstant.Extra.ExtraServerType.DSRV => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.KomServerType.DSRV,
                            DakotaConstant.Extra.ExtraServerType.GKV => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.KomServerType.GKV,
                            DakotaConstant.Extra.ExtraServerType.KV264 => SOLRATIA.ExtraGenerator.Datentypen.Enumeration.KomServerType.KV264,
                            _ => default,
                        };
                    }

                    #endregion
                }
            }
        }
    }
}
