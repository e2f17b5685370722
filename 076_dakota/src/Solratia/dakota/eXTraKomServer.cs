/*
 * Builds eXTra request files for sending report files, for status queries and for acknowledging
 * response ids, and maps the server's answer files into a flat Response. The three request
 * builders run checks that stop at the first problem and return its text in err. They then fill a
 * serializable object graph through header, plug-in and body setters, write it with
 * Xml.XmlDateiSchreiben and return file name and content id pairs for the MTOM parts. Readers
 * detect error reports, try each error shape, validate, then copy fields. The static Logger is
 * replaced on each construction, and the status and acknowledgement builders write sizes into the
 * caller's TransportDaten.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Solratia.Common;
using Solratia.dakota.Enumeration;
using NLog;
using static Solratia.dakota.DakotaConstant;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse stellt zum eXTra-Kommunikationsserver die notwendigen
    /// Klassen und Methoden bereit.
    /// </summary>
    public class eXTraKomServer
    {
        /// <summary>
        /// Das Präfix für das MTOM-Content-Id ("cid:")
        /// </summary>
        private const string MTOM_CID_PREFIX = "cid:";

        #region Eigenschaftsdefinitionen und Konstruktor ###########################################

        /// <summary>
        /// Logger
        /// </summary>
        private static Logger Logger { get; set; }
        /// <summary>
        /// Die Kennung des Verschluesselungsalgorithmus.
        /// </summary>
        public static readonly string EncryptionAlgorithmId = Properties.Settings.Default.EncryptionAlgorithmId;

        /// <summary>
        /// Die W3C-URL zur Spezifikation des Verschluesselungsalgorithmus.
        /// </summary>
        public static readonly string EncryptionAlgorithmusSpecifikationUrl = Properties.Settings.Default.EncryptionAlgorithmusSpecifikationUrl;

        /// <summary>
        /// Der Name der Spezifikation des Verschluesselungsalgorithmus.
        /// </summary>
        public static readonly string EncryptionAlgorithmusSpecifikationName = Properties.Settings.Default.EncryptionAlgorithmusSpecifikationName;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="logger"></param>
        public eXTraKomServer(Logger logger)
        {
            // Assigns a static property from an instance constructor, so every instance logs
            // through the logger of the most recently constructed one. A null logger is tolerated
            // because every use in this class is written as Logger?.Info.
            Logger = logger;
        }

        #endregion Eigenschaftsdefinitionen und Konstruktor #########################################

        #region INTERNAL ##################################################################

        /// <summary>
        /// Diese Methode ermittelt die Prozessbeschreibung (URL) zu einer Testindikatorart.
        /// </summary>
        /// <param name="scenarioType">Art des Szenarios</param>
        /// <returns>URL zum Szenario</returns>
        public string GetScenario(ScenarioType scenarioType)
        {
            // Maps the two scenario values to their eXTra scenario URIs. The acknowledgement
            // scenario is used by report and acknowledgement requests and by each report package,
            // the response scenario only by the status query header. Any value not listed falls
            // through to an empty string, which the serializer would write as an empty Scenario
            // element.
            switch (scenarioType)
            {
                case ScenarioType.RequestWithAcknowledgement:
                    return "http://www.extra-standard.de/scenario/request-with-acknowledgement";
                case ScenarioType.RequestWithResponse:
                    return "http://www.extra-standard.de/scenario/request-with-response";
            }
            return string.Empty;
        }

        #endregion PUBLIC ##################################################################
        #region PRIVATE ###################################################################

        #region TransformationenUmsetzer ##########################################################

        /// <summary>
        /// Diese Methode ermittelt die Kompressionsmethodenkennung zum Kompressionswert.
        /// </summary>
        /// <param name="kompressionsverfahren">Kompressionsverfahren</param>
        /// <returns>Kompressionsmethodenkennung</returns>
        private string GetCompression(Kompressionsverfahren kompressionsverfahren)
        {
            // Forward direction of the string overload below: the four known methods map to URIs
            // that end in /NONE, /GZIP, /ZIP or /JET. ungültig and any other value fall through to
            // an empty string, which the string overload maps back to ungültig because it ends
            // with none of the tested suffixes.
            switch (kompressionsverfahren)
            {
                case Kompressionsverfahren.keine:
                    return "http://www.extra-standard.de/transforms/compression/NONE";
                case Kompressionsverfahren.GZIP:
                    return "http://www.extra-standard.de/transforms/compression/GZIP";
                case Kompressionsverfahren.ZIP:
                    return "http://www.extra-standard.de/transforms/compression/ZIP";
                case Kompressionsverfahren.JET:
                    return "http://www.extra-standard.de/transforms/compression/JET";

            }
            return string.Empty;
        }

        /// <summary>
        /// Diese Methode ermittelt den Kompressionswert zur Kompressionsmethodenkennung.
        /// </summary>
        /// <param name="kompressionsVerfahrenUri">URL zum Kompressionsverfahren</param>
        /// <returns>Kompressionswert</returns>
        private Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
        {
            // Matches only the case-insensitive ending, so any base URI in front is accepted. The
            // leading slash keeps ZIP and GZIP apart: a URI ending in \"/GZIP\" does not end with
            // \"/ZIP\", because the character before ZIP is G, so it falls through to the GZIP
            // test. The URI must not be null, since EndsWith is called on it directly.
            if (kompressionsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
            {
                return Kompressionsverfahren.keine;
            }
            if (kompressionsVerfahrenUri.EndsWith("/ZIP", StringComparison.OrdinalIgnoreCase))
            {
                return Kompressionsverfahren.ZIP;
            }
            if (kompressionsVerfahrenUri.EndsWith("/GZIP", StringComparison.OrdinalIgnoreCase))
            {
                return Kompressionsverfahren.GZIP;
            }
            if (kompressionsVerfahrenUri.EndsWith("/JET", StringComparison.OrdinalIgnoreCase))
            {
                return Kompressionsverfahren.JET;
            }
            // Reached for empty or unrecognised URIs. Callers receive ungültig rather than an
            // error message, so they must compare the result themselves if an unknown method
            // matters.
            return Kompressionsverfahren.ungültig;
        }

        /// <summary>
        /// Diese Methode ermittelt die Verfahrenskennung zum Verschluesselungswert.
        /// </summary>
        /// <param name="encryptionType">Verschluesselungsverfahren</param>
        /// <returns>Verfahrenskennung</returns>
        private string GetEncryption(Crypt.EncryptionType encryptionType)
        {
            // SPKCS7 is written with the suffix /PKCS7, the suffix the string overload looks for,
            // so NONE, SPKCS7 and PEM all round-trip between enum and URI. ungültig produces an
            // empty string; StatusParameterGueltig and PaketDatenGueltig reject ungültig before
            // any URI is built from it.
            switch (encryptionType)
            {
                case Crypt.EncryptionType.NONE:
                    return "http://www.extra-standard.de/transforms/encryption/NONE";
                case Crypt.EncryptionType.SPKCS7:
                    return "http://www.extra-standard.de/transforms/encryption/PKCS7";
                case Crypt.EncryptionType.PEM:
                    return "http://www.extra-standard.de/transforms/encryption/PEM";
            }
            return string.Empty;
        }

        /// <summary>
        /// Diese Methode ermittelt den Verschluesselungswert zur Verfahrenskennung.
        /// </summary>
        /// <param name="verschluesselungsVerfahrenUri">URL zum Verschluesselungsverfahren</param>
        /// <returns>Verschluesselungswert</returns>
        private Crypt.EncryptionType GetEncryption(string verschluesselungsVerfahrenUri)
        {
            // Uses the same case-insensitive suffix matching as the compression lookup.
            // ResponsePackagePlugInsGueltig accepts only NONE and SPKCS7 from this result, so a
            // PEM URI is parsed correctly here but still rejected for answer packages.
            if (verschluesselungsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
            {
                return Crypt.EncryptionType.NONE;
            }
            if (verschluesselungsVerfahrenUri.EndsWith("/PKCS7", StringComparison.OrdinalIgnoreCase))
            {
                return Crypt.EncryptionType.SPKCS7;
            }
            if (verschluesselungsVerfahrenUri.EndsWith("/PEM", StringComparison.OrdinalIgnoreCase))
            {
                return Crypt.EncryptionType.PEM;
            }
            return Crypt.EncryptionType.ungültig;
        }
        /// <summary>
        /// Diese Methode ermittelt den Testindikator.
        /// </summary>
        /// <param name="testIndicatorType">Art des Testindikator</param>
        /// <returns>URL zum Testindikator</returns>
        private string GetTestIndicator(TestIndicatorType testIndicatorType)
        {
            // Test data maps to the PROCESS indicator and real data to the NONE indicator. The
            // file-name overload further down returns the same two URIs, decided by the first
            // letter of a file name instead of an enum value.
            switch (testIndicatorType)
            {
                case TestIndicatorType.Testdaten:
                    return "http://www.extra-standard.de/test/PROCESS";
                case TestIndicatorType.Echtdaten:
                    return "http://www.extra-standard.de/test/NONE";
            }
            return string.Empty;
        }
        #endregion TransformationenUmsetzer ##########################################################

        #region RequestDaten Erzeugung ##########################################################

        /// <summary>
        /// Diese Methode erstellt einen RequestId.
        /// </summary>
        /// <param name="id">Versionsinformation der anfragedenden Software</param>
        /// <returns>RequestId im Format id-yyyyMMddHHmmssfffffff</returns>
        public string GetRequestId(string id)
        {
            // The id is followed by a hyphen and the local time as 21 digits: year, month, day,
            // hour, minute, second and seven fractional-second digits. Two calls that read the
            // same DateTime.Now value return the same id, unlike GetContentId, which appends a
            // GUID.
            return string.Format(FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
        }

        /// <summary>
        /// Diese Methode liefert die Content Id zurück
        /// </summary>
        /// <returns>Content Id</returns>
        private string GetContentId()
        {
            // The content id is "cid:" plus a local timestamp and a new GUID, so packages built
            // within one clock tick get distinct ids. The prefix is removed again when the include
            // list is built.
            return string.Format(DakotaConstant.FormatProvider, "{0}{1:yyyyMMddHHmmssfffffff}{2:N}", MTOM_CID_PREFIX, DateTime.Now, Guid.NewGuid());
        }


        #endregion RequestDaten Erzeugung ##########################################################

        #region ResponseDaten - Erzeugung #######################################################

        /// <summary>
        /// Diese Methode bewertet den <see cref="Absender"/> für den Response.
        /// </summary>
        /// <param name="absender">Der Absender des Response</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Absender gültig ist, ansonsten false</returns>
        private static bool ResponseAbsenderGueltig(Absender absender, out string err)
        {
            // Only nulls are rejected here, so an empty or blank sender id passes. The
            // request-side AbsenderDatenGueltig also rejects blank ids. Messages are set in order
            // of depth, so the outermost missing object is the one reported.
            err = string.Empty;
            if (absender == null)
            {
                err = "Der Absender wurde nicht angegeben!";
                return false;
            }
            if (absender.SenderId == null)
            {
                err = "Der Absender ist leer!";
                return false;
            }
            if (absender.SenderId.Id == null)
            {
                err = "Die Id des Absender wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet den <see cref="Empfaenger"/> für den Response.
        /// </summary>
        /// <param name="empfaenger">Der Empfänger des Response</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Empfänger gültig ist, ansonsten false</returns>
        private static bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
        {
            // Checks the answer's receiver the same way, null only, so ReceiverId.Id may be blank.
            // The request-side EmpfaengerDatenGueltig is stricter and rejects whitespace as well.
            err = string.Empty;
            if (empfaenger == null)
            {
                err = "Der Empfänger wurde nicht angegeben!";
                return false;
            }
            if (empfaenger.ReceiverId == null)
            {
                err = "Der Empfänger ist leer!";
                return false;
            }
            if (empfaenger.ReceiverId.Id == null)
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet die ResponseDetails.
        /// </summary>
        /// <param name="responseDetails">Die Responsedetails</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Responsedetails gültig sind, ansonsten false</returns>
        private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
        {
            // err is assigned on each path: directly for the two missing-object cases, and by
            // ReponseReportGueltig otherwise. On success that helper leaves it empty. ResponseId
            // must exist, but its Value is not inspected.
            if (responseDetails == null)
            {
                err = "Die Responsedetails wurden nicht angegeben!";
                return false;
            }
            if (responseDetails.ResponseId == null)
            {
                err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
                return false;
            }
            // The report is checked last, so a missing details object or ResponseId is reported
            // before any report problem. The helper's message is passed through without a prefix.
            if (!ReponseReportGueltig(responseDetails.Report, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet die optionale <see cref="PackagePlugIns"/> für den Response.
        /// </summary>
        /// <param name="plugIns">Die PackagePlugIns</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die packagePlugIns gültig sind, ansonsten false</returns>
        private bool ResponsePackagePlugInsGueltig(PackagePlugIns plugIns, out string err)
        {
            err = string.Empty;
            // Plug-ins are optional in an answer package, so null passes with an empty message.
            // Any present plug-in object must carry a DataSource, which is enforced after the
            // transform block below.
            if (plugIns == null)
            {
                return true;
            }
            // The transform checks run only when both DataTransforms and DataSource are present.
            // An answer package with a DataSource but no DataTransforms skips them entirely, and
            // the mapping step then reports such a package as uncompressed and unencrypted.
            if (plugIns.DataTransforms != null && plugIns.DataSource != null)
            {
                if (plugIns.DataTransforms == null)
                {
                    err = "Die DataTransforms des PackagePlugIns wurden nicht angegeben!";
                    return false;
                }
                if (plugIns.DataTransforms.Compression == null)
                {
                    err = "Die Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                if (plugIns.DataTransforms.Compression.Algorithmus == null)
                {
                    err = "Der Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId))
                {
                    err = "Die Id des Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                if (plugIns.DataTransforms.Encryption == null)
                {
                    err = "Die Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                if (plugIns.DataTransforms.Encryption.Algorithmus == null)
                {
                    err = "Der Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                if (string.IsNullOrWhiteSpace(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
                {
                    err = "Die Id des Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
                    return false;
                }
                // The encryption URI is parsed back to an enum. Only NONE and SPKCS7 pass, so PEM
                // and unrecognised URIs (ungültig) produce the not-supported message, which shows
                // the id as returned by Helper.GetLastPartOfUrl. Compression ids are checked for
                // presence only, not for a known method.
                var encryptionType = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
                if (encryptionType != Crypt.EncryptionType.NONE && encryptionType != Crypt.EncryptionType.SPKCS7)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId)); 
                    return false;
                }

            }
            // A DataSource is required whenever plug-ins are present at all, so plug-ins that
            // carry only Contacts or only DataTransforms fail here.
            if (plugIns.DataSource == null)
            {
                err = "Die DataSource des PackagePlugIns wurde nicht angegeben!";
                return false;
            }
            if (plugIns.DataSource.DataContainer == null)
            {
                err = "Der DataContainer des DataSource des PackagePlugIns wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(plugIns.DataSource.DataContainer.Name))
            {
                err = "Der Name im DataContainer des PackagePlugIns wurde nicht angegeben!";
                return false;
            }
            // Eleven characters is the shortest name the mapping step can split. The first five
            // characters become the file name stem and characters 5 to 10 the six-digit sequence
            // number. Example: \"TABCD000123\" (11 characters) passes, \"TABCD00012\" (10
            // characters) is rejected.
            if (plugIns.DataSource.DataContainer.Name.Length < 11)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Name \"{0}\" im DataContainer des PackagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet den <see cref="Report"/> für den Response.
        /// </summary>
        /// <param name="report">Der Report des Response</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Report gültig ist, ansonsten false</returns>
        private static bool ReponseReportGueltig(Report report, out string err)
        {
            // Requires a non-blank HighestWeight, a non-empty flag array, and a code and text on
            // every flag. The weight of each flag is not checked here; unknown weights are left to
            // EnumFunctions.GetReportEnum during mapping.
            err = string.Empty;
            if (report == null)
            {
                err = "Der Report wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(report.HighestWeight))
            {
                err = "Das HighestWeight zum Report ist leer!";
                return false;
            }
            if (report.ReportFlags == null)
            {
                err = "Die Flags zum Report wurden nicht angegeben!";
                return false;
            }
            if (report.ReportFlags.Length == 0)
            {
                err = "Die Flags zum Report sind leer!";
                return false;
            }

            // Positions in the messages are one-based: a blank code in the third flag gives \"Der
            // Code des 3.Flags des Reports ist leer!\". The first faulty flag stops the loop.
            for (int i = 0; i < report.ReportFlags.Length; i++)
            {
                var item = report.ReportFlags[i];
                if (string.IsNullOrWhiteSpace(item.Code))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", (i + 1));
                    return false;
                }
                if (string.IsNullOrWhiteSpace(item.Text))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", (i + 1));
                    return false;
                }
            }
            return true;
        }

        #endregion ResponseDaten - Erzeugung #######################################################

        #region TransportsDaten - Erzeugung #################################################

        /// <summary>
        /// Diese Methode Bewertet die Transportdaten für die Übergabe.
        /// </summary>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Transportdaten gültig sind, ansonsten false</returns>
        private bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
        {
            // Extends the send check with the two transformation objects, because the status and
            // acknowledgement builders write file sizes into them. The report builder uses only
            // TransportDatenSendenGueltig, since its sizes come from each package.
            if (!TransportDatenSendenGueltig(transportDaten, out err))
            {
                return false; ;
            }
            if (transportDaten.Kompression == null)
            {
                err = "Die Kompression wurde nicht übergeben!";
                return false;
            }
            if (transportDaten.Verschluesselung == null)
            {
                err = "Die Verschlüsselung wurde nicht übergeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet die Transportdaten für den Versand.
        /// </summary>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Transportdaten gültig sind, ansonsten false</returns>
        private bool TransportDatenSendenGueltig(TransportDaten transportDaten, out string err)
        {
            // Checks in this order: the object, the request id, the sender, the receiver, the
            // application and the contact address. The first failure wins, and the helper's
            // message is passed through unchanged. Only the address object is required at this
            // point; its Adresse text may still be blank.
            if (transportDaten == null)
            {
                err = "Die Transportdaten wurden nicht übergeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(transportDaten.RequestId))
            {
                err = "Die Request-Id der Transportdaten ist leer!";
                return false;
            }
            if (!AbsenderDatenGueltig(transportDaten.Absender, out err))
            {
                return false; ;
            }
            if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
            {
                return false; ;
            }
            if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
            {
                return false; ;
            }
            if (transportDaten.KontaktEmailAdresse == null)
            {
                err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet den Absender.
        /// </summary>
        /// <param name="sender">Der Absender</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Absender gültig ist, ansonsten false</returns>
        private static bool AbsenderDatenGueltig(Absender sender, out string err)
        {
            // Used for the transport sender and for each package's sender. The id must be
            // non-blank because the header builders read its Length to choose the id class
            // attribute.
            err = string.Empty;
            if (sender == null)
            {
                err = "Die Absenderdaten wurden nicht angegeben!";
                return false;
            }
            if (sender.SenderId == null)
            {
                err = "Die SenderId wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(sender.SenderId.Id))
            {
                err = "Die Id des Absenders wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet den Empfänger.
        /// </summary>
        /// <param name="receiver">Der Empfänger</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Empfänger gültig ist, ansonsten false</returns>
        private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
        {
            // Mirrors the sender check. The receiver id is later copied into headers without an
            // explicit class, so it keeps the SenderReceiverId default of Betriebsnummer.
            err = string.Empty;
            if (receiver == null)
            {
                err = "Die Empfängerdaten wurden nicht angegeben!";
                return false;
            }
            if (receiver.ReceiverId == null)
            {
                err = "Die ReceiverId des Empfängers wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(receiver.ReceiverId.Id))
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet die Softwareinformationen.
        /// </summary>
        /// <param name="application">Die Daten zu der versendenden Software</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Softwaremeldung gültig ist, ansonsten false</returns>
        private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
        {
            // Product and manufacturer must both be non-blank. The application object is later
            // copied memberwise into each transport header's RequestDetails.
            err = string.Empty;
            if (application == null)
            {
                err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(application.Product))
            {
                err = "Der Produktname der übermittelnden Software wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(application.Manufacturer))
            {
                err = "Der Hersteller der übermittelnden Software wurde nicht angegeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode ermittelt den Testindikator.
        /// </summary>
        /// <param name="datei">Die Datei zu der der Testindikator ermittelt werden soll</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Der ermittelte Testindikator</returns>
        private static string GetTestIndicator(string datei, out string err)
        {
            // Uses only the file name, not the directory, and decides on its first letter ignoring
            // case. \"out/tABC1.dat\" gives the PROCESS URI and \"EABC1.dat\" the NONE URI. Any
            // other first letter, an empty name or an exception from GetFileName leaves err set
            // and returns an empty string, so callers must test err rather than the result.
            err = string.Empty;
            try
            {
                var datName = System.IO.Path.GetFileName(datei);

                if (datName != null && datName.StartsWith("T", StringComparison.OrdinalIgnoreCase))
                {
                    return "http://www.extra-standard.de/test/PROCESS";
                }
                if (datName != null && datName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                {
                    return "http://www.extra-standard.de/test/NONE";
                }
                err = string.Format(DakotaConstant.FormatProvider, "Der Testindicator der Datei \"{0}\" kann nicht ermittelt werden! Der Dateiname beginnt weder mit \"E\" noch mit \"T\"!", datei);
            }
            catch (Exception exp)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Testindicator der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exp.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Diese Methode ermittelt die Procedure.
        /// </summary>
        /// <param name="datei">Die Datei zu der der Procedure ermittelt werden soll</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Die ermittelte Procedure</returns>
        private static string GetProcedure(string datei, out string err)
        {
            // Takes the three characters after the leading T or E and upper-cases them
            // invariantly: \"tabc01.dat\" gives \"ABC\". The name must be longer than four
            // characters, so five is the shortest accepted. A failure returns an empty string with
            // err set.
            err = string.Empty;
            try
            {
                var datName = System.IO.Path.GetFileName(datei);

                if (datName != null && datName.Length > 4)
                {
                    return datName.Substring(1, 3).ToUpper(CultureInfo.InvariantCulture);
                }
                err = string.Format(DakotaConstant.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 4 Zeichen.");
            }
            catch (Exception exp)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exp.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Diese Methode ermittelt den DataContainer-Namen.
        /// </summary>
        /// <param name="datei">Die Datei zu der der DataContainer-Namen ermittelt werden soll</param>
        /// <param name="dateifolgeNummer">Die Dateifolgenummer</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Der ermittelte DataContainer-Namen</returns>
        private static string GetDataContainerName(string datei, string dateifolgeNummer, out string err)
        {
            // Joins the first five characters of the file name, upper-cased, with the sequence
            // number: \"tabcd01.dat\" and \"000123\" give \"TABCD000123\". With the six-character
            // sequence number that PaketDatenGueltig enforces, the result has eleven characters,
            // the minimum the answer side needs to split it again. Names of five characters or
            // fewer fail with err set.
            err = string.Empty;
            try
            {
                var datName = System.IO.Path.GetFileName(datei);

                if (datName != null && datName.Length > 5)
                {
                    return datName.Substring(0, 5).ToUpper(CultureInfo.InvariantCulture) + dateifolgeNummer;
                }
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 5 Zeichen.");
            }
            catch (Exception exp)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exp.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Diese Methode ermittelt das <see cref="ResponseError"/>
        /// zum Response.
        /// </summary>
        /// <param name="response">Die Responsedaten</param>
        /// <param name="responseExtraError">EXTra-Fehlerinformationen</param>
        /// <param name="responseXmlError">XML-Fehlerinformationen</param>
        private static void SetResponseError(Response response, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError)
        {
            // Without any error object the response keeps ResponseError as null. That is how a
            // caller can tell a normal answer from an error report.
            if (responseExtraError == null && responseXmlError == null)
            {
                return;
            }
            // The reason comes from the eXTra error only. When just an XML error was read,
            // GetReasonEnum receives null.
            response.ResponseError = new ResponseError
            {
                //Der enum für den Fehlergrund 
                ErrorReason = Enumeration.EnumFunctions.GetReasonEnum(responseExtraError?.Reason)
            };
            if (responseExtraError?.RequestId != null)
            {
                response.ResponseError.RequestId = responseExtraError.RequestId.Value;
            }
            if (responseExtraError?.ResponseId != null)
            {
                response.ResponseError.ResponseId = responseExtraError.ResponseId.Value;
            }
            // The time stamp and the highest weight also come from the eXTra error alone; each is
            // null-propagated when that error or its report is absent.
            response.ResponseError.TimeStamp = responseExtraError?.TimeStamp;
            response.ResponseError.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(responseExtraError?.Report?.HighestWeight);
            // Flags from both error shapes go into one list, eXTra error flags first and XML error
            // flags after them. The three readers in this class set at most one of the two
            // objects, so in practice only one source contributes.
            response.ResponseError.ReportFlags = new List<ResponseReportFlags>();
            if (responseExtraError?.Report != null)
            {
                foreach (var item in responseExtraError.Report?.ReportFlags)
                {
                    var flags = new ResponseReportFlags
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(item.Weight),
                        Code = item.Code,
                        Text = item.Text
                    };
                    response.ResponseError.ReportFlags.Add(flags);
                }

            }
            // XML error flags are converted the same way as eXTra flags: the weight string goes
            // through GetReportEnum, and code and text are copied as they are.
            if (responseXmlError?.ReportFlags != null)
            {
                foreach (var item in responseXmlError.ReportFlags)
                {
                    var flags = new ResponseReportFlags
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(item.Weight),
                        Code = item.Code,
                        Text = item.Text
                    };
                    response.ResponseError.ReportFlags.Add(flags);
                }

            }
        }
        #endregion TransportsDaten - Erzeugung ########################

        #region Helfer Methoden #########################################################

        /// <summary>
        /// Diese Methode verschlüsselt die Datei.
        /// </summary>
        /// <param name="xmlDatei">Die zu kodierende XML-Datei</param>
        /// <param name="verschluesselungsParameter">Die Verschluesselungsparameter</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Datei verschlüsselt wurde, ansonsten false</returns>
        private bool VerschluessleDatei(string xmlDatei, Crypt.VerschluesselungsParameter verschluesselungsParameter, out string err)
        {
            // A parameter object without CryptCore fails before any file is touched.
            if (verschluesselungsParameter.CryptCore == null)
            {
                err = "Die Verschlüsselungsmethode wurde nicht angegeben!";
                return false;
            }
            // The same path is passed as both input and output, so the file is encrypted in place
            // and its length changes. Callers therefore read the file length again after a
            // successful call.
            var ergVerschluesseln = verschluesselungsParameter.CryptCore.VerschluesseleDatei(verschluesselungsParameter.ZertifikatsVerzeichnis,
                                                                                              verschluesselungsParameter.AbsenderId,
                                                                                              verschluesselungsParameter.Kennwort,
                                                                                              verschluesselungsParameter.VerfahrensPraefix,
                                                                                              xmlDatei,
                                                                                              xmlDatei,
                                                                                              verschluesselungsParameter.EmpfaengerId,
                                                                                              verschluesselungsParameter.Protokollierung,
                                                                                              string.Empty,
                                                                                              out err);
            //Die Sicherungsdatei wird gelöscht.
            Helper.LoescheDatei(xmlDatei + ".SICH");
            // The crypto core's message is wrapped with the file name. The return value is decided
            // by the result code alone, so callers test the boolean rather than err.
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1}", xmlDatei, err);
            }
            return ergVerschluesseln == Crypt.EncryptionResult.OK;
        }

        #endregion Helfer Methoden #########################################################

        #endregion PRIVATE ###################################################################

        #region Quittung ##################################################################

        /// <summary>
        /// Diese Methode prüft die Parameter zum Erstellen der Quittungsdatei.
        /// </summary>
        /// <param name="quittungen">Liste mit globalen Quittungsparametern</param>
        /// <param name="ausgabeVerzeichnis">Verzeichnis in welchem die Dateien geschrieben werden sollen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Quittungsparameter gültig sind, ansonsten false</returns>
        private bool QuittungsParameterGueltig(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, out string err)
        {
            // The output directory must exist, because the acknowledgement files are written
            // straight into it. The directory is checked before the list, so both a missing
            // directory and an empty list are reported with the directory fault first.
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(ausgabeVerzeichnis))
            {
                err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
                return false;
            }
            if (!System.IO.Directory.Exists(ausgabeVerzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Ausgabeverzeichnis \"{0}\" existiert nicht!", ausgabeVerzeichnis);
                return false;
            }

            if (quittungen == null)
            {
                err = "Die Quittungen wurde nicht angegeben!";
                return false;
            }
            if (quittungen.Count == 0)
            {
                err = "Die Quittungen enthalten keine Einträge!";
                return false;
            }

            // Every entry needs a non-blank response id. The message names the one-based position,
            // for example \"Die Tracking-Id der 3. Quittung ist leer!\" for the third entry.
            for (int i = 0; i < quittungen.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(quittungen[i].ResponseId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Tracking-Id der {0}. Quittung ist leer!", (i + 1));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Diese Methode erzeugt die Quittungsdatei oder -dateien.
        /// </summary>
        /// <param name="quittungen">Liste mit globalen Quittungsparametern</param>
        /// <param name="ausgabeVerzeichnis">Verzeichnis in welchem die Dateien geschrieben werden sollen</param>
        /// <param name="quittungsDateien">Die Dateien mit den Quittungen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Dateien geschrieben wurden, ansonsten false</returns>
        public bool QuittungsDateienSchreiben(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, out List<string> quittungsDateien, out string err)
        {
            // Performs no validation of its own; QuittungsRequestErzeugen runs
            // QuittungsParameterGueltig first. A direct caller passing an empty list gets true and
            // no files.
            err = string.Empty;
            quittungsDateien = new List<string>();
            // anzahl numbers the files from one, giving Quittung1.xml, Quittung2.xml and so on
            // inside ausgabeVerzeichnis.
            int anzahl = 1;
            var quittungsDatei = new Quittung
            {
                PropertySet = new PropertySet()
            };
            var propertyResponseSet = new PropertySet {
                Name = "http://www.extra-standard.de/property/ResponseID",
                Values = new List<Value>()
            };

            // A full set is written before the next id is added, so a file is written only when a
            // further id arrives. 2500 ids give Quittung1 and Quittung2 with 1000 each inside the
            // loop and Quittung3 with 500 after it. Exactly 1000 ids leave the loop with a full
            // set, which the remainder block writes as Quittung1.
            foreach (var item in quittungen)
            {

                //Nur 1000 ResponseIds je Quittung
                if (propertyResponseSet.Values.Count == 1000)
                {
                    // The filled set replaces the empty PropertySet the Quittung was created with,
                    // so each file holds exactly one ResponseID property set.
                    quittungsDatei.PropertySet = propertyResponseSet;
                    var quittungsDateiName = System.IO.Path.Combine(ausgabeVerzeichnis, string.Format(FormatProvider, "Quittung{0}.xml", anzahl));
                    if (!Xml.XmlDateiSchreiben(quittungsDateiName,
                                          typeof(Quittung),
                                          quittungsDatei,
                                          out err,
                                          quittungsDatei.GetNameSpaces()))
                    {
                        // On a write failure every file written so far is deleted and the out list
                        // is emptied, so the caller never receives a partial set. err keeps the
                        // writer's message.
                        QuittungensDateienLoeschen(ref quittungsDateien);
                        return false;
                    }
                    quittungsDateien.Add(quittungsDateiName);

                    // Both Clear calls act on the same list, because the Quittung's PropertySet
                    // was just set to it. The file is already written, and fresh objects are then
                    // created for the next batch.
                    quittungsDatei.PropertySet.Values.Clear();
                    propertyResponseSet.Values.Clear();
                    anzahl++;
                    quittungsDatei = new Quittung
                    {
                        PropertySet = new PropertySet()
                    };
                    propertyResponseSet = new PropertySet
                        {
                            Name = "http://www.extra-standard.de/property/ResponseID",
                            Values = new List<Value>()
                        };
                }
                // Each response id becomes one Value element whose text is the id.
                var vlResponseId = new Value
                    {
                        Wert = item.ResponseId,
                    };
                propertyResponseSet.Values.Add(vlResponseId);
            }
            //der Rest
            if (propertyResponseSet.Values.Count > 0)
            {
                // Writes the last, partly filled batch. With an empty input list the set is still
                // empty, so no file is written and true is returned.
                quittungsDatei.PropertySet = propertyResponseSet;
                var quittungsDateiName = System.IO.Path.Combine(ausgabeVerzeichnis, string.Format(FormatProvider, "Quittung{0}.xml", anzahl));
                if (!Xml.XmlDateiSchreiben(quittungsDateiName,
                                      typeof(Quittung),
                                      quittungsDatei,
                                      out err,
                                      quittungsDatei.GetNameSpaces()))
                {
                    QuittungensDateienLoeschen(ref quittungsDateien);
                    return false;
                }
                quittungsDateien.Add(quittungsDateiName);
            }
            return true;
        }

        /// <summary>
        /// Diese Methode erzeugt die Quittungsrequestdateien.
        /// </summary>
        /// <param name="requestDateien">Out-Parameter: Die Requestdateien</param>
        /// <param name="quittungen">Liste mit globalen Quittungsparametern</param>
        /// <param name="ausgabeVerzeichnis">Verzeichnis in welchem die Dateien geschrieben werden sollen</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="verschluesselungsParameter">Methode zur Verschlüsselung</param>
        /// <param name="includes">Liste der Dateiname zu den MTOM Eintraegen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn der Request erstellt werden konnte, ansonsten false</returns>
        public bool QuittungsRequestErzeugen(out List<string> requestDateien, List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, TransportDaten transportDaten, Crypt.VerschluesselungsParameter verschluesselungsParameter, out List<MulipartInformation> includes, out string err)
        {
            // anzahl counts the passes from one and also indexes requestDateien, because each pass
            // adds its file name before anything can fail. requestDateien[anzahl - 1] is therefore
            // always the current pass's request file.
            int anzahl = 1;
            // startZeit is read once, so all request files of one call share the same date part in
            // their names and differ only in the counter.
            var startZeit = DateTime.Now;
            requestDateien = new List<string>();
            // includes stays null on every early return and is created when the first request file
            // has been written.
            includes = null;

            // Checks the acknowledgement list, the output directory and the transport data,
            // including the compression and encryption objects whose sizes are overwritten below.
            if (!QuittungsRequestParameterGueltig(quittungen, ausgabeVerzeichnis, transportDaten, out err))
            {
                return false;
            }
            List<string> quittungsDateien;
            // The acknowledgement files are written first, one per 1000 response ids. Each file
            // then gets its own request file in the loop below.
            if (!QuittungsDateienSchreiben(quittungen, ausgabeVerzeichnis, out quittungsDateien, out err))
            {
                return false;
            }
            // The size of each plain acknowledgement file is read before any encryption; a length
            // error stops the whole call.
            foreach (var item in quittungsDateien)
            {
                //Dateigröße der Quittungsdatei
                var size = Helper.GetFileLength(item, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // Request files are named QuittungRequest_ followed by the server type, the UTC
                // date of startZeit and the pass counter, all inside the output directory.
                var fileNameRequest = System.IO.Path.Combine(ausgabeVerzeichnis, string.Format(FormatProvider, "QuittungRequest_{0}_{1}_{2}.xml", DakotaConstant.eXTra.eXTraServerType.KommunikationsserverExtra, Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(startZeit), anzahl));
                requestDateien.Add(fileNameRequest);
                eXTraRequestMtomQuittung eXTraRequestQuittung;

                // The header is built first. The sizes set next must be in place before
                // TransportPluginsDerQuittungSetzen runs, because that method copies them into the
                // encryption plug-in.
                TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung, transportDaten);
                // No compression is applied, so both compression sizes and both encryption sizes
                // start as the plain file size. These assignments change the caller's
                // TransportDaten, and each pass overwrites the values of the previous one.
                transportDaten.Kompression.DateiGroesseVorTransformation = size;
                transportDaten.Kompression.DateiGroesseNachTransformation = size;
                transportDaten.Verschluesselung.DateiGroesseVorTransformation = size;
                transportDaten.Verschluesselung.DateiGroesseNachTransformation = size;
                // Without encryption parameters the file is sent as it is, and input equals
                // output, for example 4096 and 4096. With them the acknowledgement file is
                // encrypted in place and only the after-size changes, for example 4096 in and 5120
                // out.
                if (verschluesselungsParameter != null)
                {
                    //Verschluesseln der Quittungsdatei
                    if (!VerschluessleDatei(item, verschluesselungsParameter, out err))
                    {
                        // A failed encryption deletes this acknowledgement file. Request files and
                        // acknowledgement files from earlier passes stay on disk.
                        Helper.LoescheDatei(item);
                        return false;
                    }
                    //geänderte Dateigröße nach dem Verschlüsseln
                    size = Helper.GetFileLength(item, out err);
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        return false;
                    }
                    transportDaten.Verschluesselung.DateiGroesseNachTransformation = size;
                }

                // Plug-ins and body are set once the sizes are final. The body points at the
                // acknowledgement file by its path and gets a fresh content id.
                TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung, transportDaten);
                TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, item);

                // On a write failure only this pass's request file is deleted before returning
                // false.
                if (!Xml.XmlDateiSchreiben(requestDateien[anzahl - 1],
                                          typeof(eXTraRequestMtomQuittung),
                                          eXTraRequestQuittung,
                                          out err,
                                          eXTraRequestQuittung.GetNameSpaces()))
                {
                    Helper.LoescheDatei(requestDateien[anzahl - 1]);
                    return false;
                }
                if (includes == null)
                {
                    includes = new List<MulipartInformation>();
                }
                // The include pairs the acknowledgement file with its content id minus the cid:
                // prefix. Includes are added in the same order as requestDateien.
                includes.Add(new MulipartInformation
                {
                    FileName = eXTraRequestQuittung.Body.Transport.TransportBody.Data.Base64CharSequence.MtomInclude.FileName,
                    ContentId = eXTraRequestQuittung.Body.Transport.TransportBody.Data.Base64CharSequence.MtomInclude.ContentId.Replace(MTOM_CID_PREFIX, string.Empty)
                });

                anzahl++;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode löscht die Quittungen.
        /// </summary>
        /// <param name="requestDateien">Die Requestdateien</param>
        private void QuittungensDateienLoeschen(ref List<string> requestDateien)
        {
            // A null list is ignored. Otherwise each listed file is removed through
            // Helper.LoescheDatei.
            if (requestDateien == null)
            {
                return;
            }

            foreach (var item in requestDateien)
            {
                Helper.LoescheDatei(item);
            }
            // Through the ref parameter the caller's variable is replaced by a new empty list, so
            // QuittungsDateienSchreiben's out list ends up empty after a failure.
            requestDateien = new List<string>();
        }

        /// <summary>
        /// Diese Methode Bewertet die Informationen für die Quittung.
        /// </summary>
        /// <param name="quittungen">Liste mit globalen Quittungsparametern</param>
        /// <param name="ausgabeVerzeichnis">Verzeichnis in welchem die Dateien geschrieben werden sollen</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Quittungsrequestinformationen gültig sind, ansonsten false</returns>
        private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, TransportDaten transportDaten, out string err)
        {
            // The acknowledgement list and output directory are checked before the transport data,
            // so a missing directory is reported first.
            if (!QuittungsParameterGueltig(quittungen, ausgabeVerzeichnis, out err))
            {
                return false;
            }
            if (!TransportDatenGueltig(transportDaten, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode setzt den Anfrageheader.
        /// </summary>
        /// <param name="eXTraRequestQuittung">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        private void TransportHeaderDerQuittungSetzen(out eXTraRequestMtomQuittung eXTraRequestQuittung, TransportDaten transportDaten)
        {
            // Header is left unset, so it stays null and the SOAP Header element is not written.
            // The report request, by contrast, sets it to an empty string.
            eXTraRequestQuittung = new eXTraRequestMtomQuittung
            {
                Body = new MtomBodyQuittung
                {
                    Transport = new MtomTransportQuittung
                    {
                        TransportHeader = new TransportHeader
                        {
                            Absender = new Absender(),
                            Empfaenger = new Empfaenger()
                        }
                    }
                }
            };
            //Das ist für eXTra notwendig: Es kann die Betriebsnummer für eXTra Versender oder Empfänger oder beides sein.
            string bnIkClassIDType = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            // An eight-character sender id gets the class Betriebsnummer and any other length gets
            // Institutionskennzeichen, so \"12345678\" and \"123456789\" differ. The receiver id
            // below keeps the default class Betriebsnummer.
            eXTraRequestQuittung.Body.Transport.TransportHeader.Absender.SenderId = new SenderReceiverId
                {
                    Id = transportDaten.Absender.SenderId.Id,
                    BnIkClassIDType = bnIkClassIDType
                };
            eXTraRequestQuittung.Body.Transport.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
                {
                    Id = transportDaten.Empfaenger.ReceiverId.Id
                };

            // The time stamp is local time followed by the literal characters .0Z. Procedure and
            // data type are fixed for acknowledgements, the scenario is
            // request-with-acknowledgement, and Application is a memberwise copy of the caller's
            // object.
            eXTraRequestQuittung.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
                {
                    RequestId = new RequestResponseId
                        {
                            Value = transportDaten.RequestId
                        },
                    TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                    Application = (Application)transportDaten.Application.Clone(),
                    Procedure = "DeliveryServer",
                    DataType = "http://kommunikationsserver.solratia.de/quittung",
                    Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
                };
        }

        /// <summary>
        /// Diese Methode setzt die Transport PlugIns.
        /// </summary>
        /// <param name="eXTraRequestQuittung">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        private void TransportPluginsDerQuittungSetzen(ref eXTraRequestMtomQuittung eXTraRequestQuittung, TransportDaten transportDaten)
        {
            //Erstellen der Plugins, um dem Server das Verschlüsselungsverfahren und die Testdatenindikatoren bekanntzugeben.
            eXTraRequestQuittung.Body.Transport.TransportPlugIns = new PlugIns
                {
                    Contacts = new Contacts
                        {
                            SenderContact = new SenderContact
                                {
                                    ContactEndpoint = new ContactEndpoint
                                        {
                                            EmailAdresse = transportDaten.KontaktEmailAdresse.Adresse
                                        }
                                }
                        },
                    DataTransforms = new DataTransforms
                        {
                            Compression = new Compression
                                {
                                    Algorithmus = new Algorithmus
                                        {
                                            AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren)
                                        }
                                }
                        }
                };
            // The encryption element carries the byte counts that the caller set just before this
            // call, while compression gets only its algorithm id. The order attributes default to
            // 1 for compression and 2 for encryption.
            eXTraRequestQuittung.Body.Transport.TransportPlugIns.DataTransforms.Encryption = new Encryption
                {
                    Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren)
                        },
                    InputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation)
                        },
                    OutputData = new ByteInfo
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation)
                        }
                };
        }

        /// <summary>
        /// Diese Methode setzt den Transport Body.
        /// </summary>
        /// <param name="eXTraRequestQuittung">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="xmlDatei">Die XML-Datei mit den zu quittierenden ResponseIds</param>
        private void TransportBodyDerQuittungSetzen(ref eXTraRequestMtomQuittung eXTraRequestQuittung, string xmlDatei)
        {
            //Die Pakete
            eXTraRequestQuittung.Body.Transport.TransportBody =
                new TransportBodyQuittung
                    {
                        Data = new MtomData
                            {
                                Base64CharSequence = new Base64CharSequenceInclude
                                    {
                                        MtomInclude = new MtomInclude
                                            {
                                                ContentId = GetContentId(),
                                                FileName = xmlDatei
                                            }
                                    },
                            }
                    };
        }

        #endregion Quittung ##################################################################

        #region Sende ##################################################################

        /// <summary>
        /// Diese Methode erstellt den Request in eine Datei.
        /// </summary>
        /// <param name="paketDaten">Die Daten zu den Paketen</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="requestDatei">Datei in welche der Request geschrieben werden soll</param>
        /// <param name="isSynchron">True, wenn die Synchrone Meldung angebunden werden soll, ansonsten false</param>
        /// <param name="includes">Liste der Dateiname zu den MTOM Eintraegen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Request erstellt wurde, ansonsten false</returns>
        public bool MeldeDateiRequestErzeugen(List<PaketDaten> paketDaten, TransportDaten transportDaten, string requestDatei, bool isSynchron, out List<MulipartInformation> includes, out string err)
        {
            // includes stays null on every early failure.
            includes = null;
            // Validation covers the package list and the transport data. Unlike the status and
            // acknowledgement builders, no compression or encryption object is needed on
            // TransportDaten, since each package brings its own sizes.
            if(!MeldeParameterGueltig(paketDaten, transportDaten, System.IO.Path.GetTempPath(), out err))
            {
                return false;
            }
            eXTraRequestMtomSenden eXTraRequestSenden;

            // The header comes first because it creates Body.Transport, to which
            // PackagesDerMeldeDateiSetzen appends the packages.
            TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden, transportDaten, isSynchron);

            // Packages are built in list order. A failure in any package stops the build before
            // anything is written.
            if (!PackagesDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten, isSynchron, out err))
            {
                return false;
            }

            // The request is written before the includes are collected, so a write failure returns
            // no includes at all.
            if(!Xml.XmlDateiSchreiben(requestDatei,
                                      typeof(eXTraRequestMtomSenden),
                                      eXTraRequestSenden,
                                      out err,
                                      eXTraRequestSenden.GetNameSpaces()))
            {
                // A failed write deletes any partial request file.
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            
            // One include per package, in package order, each pairing the payload file with its
            // content id without cid:.
            foreach (var item in eXTraRequestSenden.Body.Transport.Packages)
            {
            if (includes == null)
                {
                    includes = new List<MulipartInformation>();
                }
                includes.Add(new MulipartInformation
                {
                    FileName = item.PackageMtomBody.MtomData.Base64CharSequence.MtomInclude.FileName,
                    ContentId = item.PackageMtomBody.MtomData.Base64CharSequence.MtomInclude.ContentId.Replace(MTOM_CID_PREFIX, string.Empty)
                });
            }
            // Validation guarantees at least one package, so after a successful write the list
            // holds one entry per package and the result is true.
            return includes?.Count != 0;
        }

        /// <summary>
        /// Diese Methode prüft ob alle Parameter zum Erzeugen des Requests erzeugt werden können.
        /// </summary>
        /// <param name="paketDaten">Die Daten zu den Paketen</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="requestDatei">Die Requestdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn alle Parameter gültig sind, ansonsten false</returns>
        private bool MeldeParameterGueltig(List<PaketDaten> paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Packages are checked before the transport data, so a package fault is reported
            // first.
            if (!PaketDatenGueltig(paketDaten, out err))
            {
                return false;
            }
            if (!TransportDatenSendenGueltig(transportDaten, out err))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }
            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode bewertet die Paketdaten.
        /// </summary>
        /// <param name="paketDaten">Die Paketdaten</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Paketdaten gültig sind, ansonsten false</returns>
        private bool PaketDatenGueltig(List<PaketDaten> paketDaten, out string err)
        {
            // Checks each package in list order and stops at the first fault, naming its one-based
            // position. The payload file must already exist, because its name and creation time
            // are read while the package is built.
            err = string.Empty;
            if (paketDaten == null)
            {
                err = "Die Paketdaten wurden nicht angegeben!";
                return false;
            }
            if (paketDaten.Count < 1)
            {
                err = "Die Paketdaten sind leer!";
                return false;
            }
            for (int i = 0; i < paketDaten.Count; i++)
            {
                var item = paketDaten[i];

                if (string.IsNullOrWhiteSpace(item.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Nutzdatendatei nicht angegeben!", (i + 1));
                    return false;
                }
                if (!System.IO.File.Exists(item.VerschluesselteNutzdatenDatei))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets existiert nicht!", item.VerschluesselteNutzdatenDatei, (i + 1));
                    return false;
                }
                var datName = System.IO.Path.GetFileName(item.VerschluesselteNutzdatenDatei);
                if (string.IsNullOrWhiteSpace(datName))
                {
                    err = string.Format(FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", item.VerschluesselteNutzdatenDatei, (i + 1));
                    return false;
                }
                // The first letter later decides the test indicator, so only names starting with T
                // or E, in either case, are accepted. This keeps GetTestIndicator from failing for
                // any validated package.
                if (!datName.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !datName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                {
                    err = string.Format(FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets muss mit \"E\" oder \"T\" beginnen!", item.VerschluesselteNutzdatenDatei, (i + 1));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(item.DateifolgeNummer))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Dateifolgenummer nicht angegeben!", (i + 1));
                    return false;
                }
                // Requires exactly six characters that parse to an integer of at least one.
                // \"000123\" passes, \"12345\" fails the length test, \"000000\" fails as zero and
                // \"00012a\" fails parsing. Six digits plus the five-character stem make the
                // eleven-character container name.
                if (item.DateifolgeNummer.Length != 6)
                {
                    err = string.Format(FormatProvider, string.Concat(
                        "Die Dateifolgenummer \"{0}\" des {1}. Pakets ist nicht zulässig!",
                        " Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!"), item.DateifolgeNummer, (i + 1), 6);
                    return false;
                }

                int tempDFNummer;
                if (!int.TryParse(item.DateifolgeNummer, out tempDFNummer) || tempDFNummer < 1)
                {
                    err = string.Format(FormatProvider, string.Concat(
                        "Die Dateifolgenummer \"{0}\" des {1}. Pakets ist kein Zahl!",
                        " Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!"), item.DateifolgeNummer, (i + 1), 6);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(item.RequestId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Request-ID des {0}. Pakets ist leer!", (i + 1));
                    return false;
                }
                if (item.Kompression == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Kompressionsdaten nicht angegeben!", (i + 1));
                    return false;
                }
                // Zero sizes are rejected for both transformations, because they become the byte
                // counts in the package plug-ins.
                if (item.Kompression.DateiGroesseVorTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei vor der Kompression des {0}. Pakets muss größer als \"0\" sein!", (i + 1));
                    return false;
                }
                if (item.Kompression.DateiGroesseNachTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei nach der Kompression des {0}. Pakets muss größer als \"0\" sein!", (i + 1));
                    return false;
                }

                if (item.Verschluesselung == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Verschlüsselungsdaten nicht angegeben!", (i + 1));
                    return false;
                }
                // Only ungültig is rejected here. PEM passes and is written into the request with
                // its URI.
                if (item.Verschluesselung.VerschlueselungsVerfahren == Crypt.EncryptionType.ungültig)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden das Verschlüsselungsverfahren nicht angegeben!", (i + 1));
                    return false;
                }
                if (item.Verschluesselung.DateiGroesseVorTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei vor der Verschlüsselung des {0}. Pakets muss größer als \"0\" sein!", (i + 1));
                    return false;
                }
                if (item.Verschluesselung.DateiGroesseNachTransformation == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei nach der Verschlüsselung des {0}. Pakets muss größer als \"0\" sein!", (i + 1));
                    return false;
                }

                // The helper's message gets the package position as a prefix, for example \"Die
                // Absenderdaten des 2. Pakets sind nicht gültig!\" followed by the detail.
                if (!AbsenderDatenGueltig(item.Absender, out err))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Absenderdaten des {0}. Pakets sind nicht gültig! {1}", (i + 1), err);
                    return false;
                }
                if (!EmpfaengerDatenGueltig(item.Empfaenger, out err))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Empfängerdaten des {0}. Pakets sind nicht gültig! {1}", (i + 1), err);
                    return false;
                }

                if (item.KontaktEmailAdresse == null)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Beim {0}. Paket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", (i + 1));
                    return false;
                }
                // Unlike TransportDatenSendenGueltig, the address text of a package must be
                // non-blank, because it becomes the sender contact endpoint of that package.
                if (string.IsNullOrWhiteSpace(item.KontaktEmailAdresse.Adresse))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Pakets ist leer!", (i + 1));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(item.Encoding))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz des {0}. Pakets ist leer!", (i + 1));
                    return false;
                }
                // The encoding must equal, ignoring case, the name of one
                // ZeichensatzAufragssatzdatei value. PaketDaten starts with \"I7\", so a package
                // that never sets it is checked against that default.
                if (Enum.GetValues(typeof(ZeichensatzAufragssatzdatei)).Cast<ZeichensatzAufragssatzdatei>().All(e => String.Compare(item.Encoding, (e).ToString(), StringComparison.OrdinalIgnoreCase) != 0))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz \"{0}\" des {1}. Pakets ist ungültig!", item.Encoding, (i + 1));
                    return false;
                }
                
            }
            return true;
        }


        /// <summary>
        /// Diese Methode setzt die Anfrageheader.
        /// </summary>
        /// <param name="eXTraRequestSenden">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="isSynchron">True, wenn der POST-Request an die synchrone Meldung gerichtet werden soll, ansonsten false</param>
        private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestMtomSenden eXTraRequestSenden, TransportDaten transportDaten, bool isSynchron)
        {
            // The empty Header string makes the serializer write an empty SOAP Header element.
            eXTraRequestSenden = new eXTraRequestMtomSenden
            {
                Header = string.Empty,
            };
            // In synchronous mode the schema location is swapped here and the scenario is removed
            // below. The rest of the transport header is the same in both modes.
            if (isSynchron)
            {
                Logger?.Info("isSynchron -> eXTraRequestSenden.SchemaLocation ändern");
                eXTraRequestSenden.SchemaLocation = "http://schemas.xmlsoap.org/soap/envelope/ ../Schemata/xsd_KomServer_request_Synchrone_Meldung_mtom.xsd";
            }
            Logger?.Info("eXTraRequestSenden.SchemaLocation: " + eXTraRequestSenden.SchemaLocation);

            eXTraRequestSenden.Body = new MtomBody
            {
                Transport = new MtomTransport
                {
                    TransportHeader = new TransportHeader
                    {
                        Absender = new Absender(),
                        Empfaenger = new Empfaenger()
                    }
                }
            };
            //Das ist für eXTra notwendig: Es kann die Betriebsnummer für eXTra Versender oder Empfänger oder beides sein.
            string bnIkClassIDType = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            // The sender id class follows the eight-character rule: eight characters give
            // Betriebsnummer, any other length Institutionskennzeichen.
            eXTraRequestSenden.Body.Transport.TransportHeader.Absender.SenderId = new SenderReceiverId
                {
                    Id = transportDaten.Absender.SenderId.Id,
                    BnIkClassIDType = bnIkClassIDType
                };
            eXTraRequestSenden.Body.Transport.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
                {
                    Id = transportDaten.Empfaenger.ReceiverId.Id
                };
            // Procedure and DataType stay null, so the serializer omits them from the transport
            // header. The time stamp is local time with the literal characters .0Z appended.
            eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                //Procedure und DataType werden nur im Paket angegeben.
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
            // Setting Scenario to null drops the element from the output, because null strings are
            // not serialized.
            if (isSynchron)
            {
                Logger?.Info("isSynchron -> eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport.Scenario löschen");
                //das wird nicht benötigt.
                eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport.Scenario = null;
            }
            Logger?.Info("eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport.Scenario: " + eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport.Scenario);
        }

        /// <summary>
        /// Diese Methode setzt die Packages.
        /// </summary>
        /// <param name="eXTraRequestSenden">Out-Parameter: Der erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="paketDaten">Die Paketdaten</param>
        /// <param name="isSynchron">True, wenn der POST-Request an die synchrone Meldung gerichtet werden soll, ansonsten false</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Packages gesetzt werden konnten, ansonsten false</returns>
        private bool PackagesDerMeldeDateiSetzen(ref eXTraRequestMtomSenden eXTraRequestSenden, List<PaketDaten> paketDaten, bool isSynchron, out string err)
        {
            // err starts empty, so a list in which every package succeeds returns true with no
            // message.
            err = string.Empty;
            for (int i = 0; i < paketDaten.Count; i++)
            {
                var item = paketDaten[i];
                var package = new PackageRequest();

                PackageHeader packageHeader;
                // The header is built before the plug-ins, so a test indicator or procedure fault
                // is reported before a plug-in fault of the same package.
                if (!SetzePackageHeaderRequest(out packageHeader, item, i, isSynchron, out err))
                {
                    return false;
                }
                package.PackageHeader = packageHeader;

                PackagePlugIns packagePlugIns;
                if (!SetzePackagePlugInsRequest(out packagePlugIns, item, i, out err))
                {
                    return false;
                }
                package.PackagePlugIns = packagePlugIns;

                package.PackageMtomBody = new PackageMtomBody
                {
                    MtomData = new MtomData
                    {
                        Base64CharSequence = new Base64CharSequenceInclude
                        {
                            MtomInclude = new MtomInclude
                            {
                                ContentId = GetContentId(),
                                FileName = item.VerschluesselteNutzdatenDatei
                            }
                        },
                    }
                };
                // The package list is created on the first package. The transport object comes
                // from TransportHeaderDerMeldeDateiSetzen, so that method must run first. Each
                // package has its own content id from GetContentId.
                if (eXTraRequestSenden.Body.Transport.Packages == null)
                {
                    eXTraRequestSenden.Body.Transport.Packages = new List<PackageRequest>();
                }
                eXTraRequestSenden.Body.Transport.Packages.Add(package);
            }
            return true;
        }

        /// <summary>
        /// Diese Methode setzt die PackageHeader.
        /// </summary>
        /// <param name="packageHeader">Out-Parameter: Der erstellte PackageHeader</param>
        /// <param name="paket">Die Paketdaten</param>
        /// <param name="i">Paketnummer</param>
        /// <param name="isSynchron">True, wenn der POST-Request an die synchrone Meldung gerichtet werden soll, ansonsten false</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die PackageHeader gesetzt werden konnten, ansonsten false</returns>
        private bool SetzePackageHeaderRequest(out PackageHeader packageHeader, PaketDaten paket, int i, bool isSynchron, out string err)
        {
            // The test indicator comes from the first letter of the payload file name. Validation
            // already required T or E, so err is normally empty here.
            packageHeader = new PackageHeader
            {
                TestIndicator = GetTestIndicator(paket.VerschluesselteNutzdatenDatei, out err),
            };
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Testindicator des {0}. Pakets kann nicht ermittelt werden! {1}", (i + 1), err);
                return false;
            }
            //Das ist für eXTra notwendig: Es kann die Betriebsnummer für eXTra Versender oder Empfänger oder beides sein.
            string bnIkClassIDType = paket.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            // The same eight-character rule picks the id class as in the transport header, applied
            // to the package's own sender.
            packageHeader.Absender = new Absender
            {
                SenderId = new SenderReceiverId
                {
                    Id = paket.Absender.SenderId.Id,
                    BnIkClassIDType = bnIkClassIDType
                }
            };
            packageHeader.Empfaenger = new Empfaenger
            {
                ReceiverId = new SenderReceiverId
                {
                    Id = paket.Empfaenger.ReceiverId.Id
                }
            };
            // GetProcedure sets err inside the initializer, and err is tested right after it. The
            // details object therefore exists even when the procedure failed, but false is
            // returned.
            packageHeader.RequestDetails = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = paket.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Procedure = GetProcedure(paket.VerschluesselteNutzdatenDatei, out err),
                DataType = "http://kommunikationsserver.solratia.de/meldung",
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Procedure des {0}. Pakets kann nicht ermittelt werden! {1}", (i + 1), err);
                return false;
            }

            // In synchronous mode the data type switches to the synchronous report URI and the
            // scenario is removed. Otherwise the report data type and the acknowledgement scenario
            // stay.
            if (isSynchron)
            {
                Logger?.Info("isSynchron -> packageHeader.RequestDetails.DataType ändern");
                Logger?.Info("isSynchron -> packageHeader.RequestDetails.Scenario löschen");

                packageHeader.RequestDetails.DataType = "http://kommunikationsserver.solratia.de/synchroneMeldung";
                packageHeader.RequestDetails.Scenario = null;
            }

            Logger?.Info("packageHeader.RequestDetails.DataType : " + packageHeader.RequestDetails.DataType);
            Logger?.Info("packageHeader.RequestDetails.Scenario : " + packageHeader.RequestDetails.Scenario);
            return true;
        }

        /// <summary>
        /// Diese Methode setzt die PackagePlugIns.
        /// </summary>
        /// <param name="packagePlugIns">Out-Parameter: Die erstellten PackagePlugIns</param>
        /// <param name="paket">Die Paketdaten</param>
        /// <param name="i">Paketnummer</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die PackagePlugIns gesetzt werden konnten, ansonsten false</returns>
        private bool SetzePackagePlugInsRequest(out PackagePlugIns packagePlugIns, PaketDaten paket, int i, out string err)
        {
            // The contact address becomes the text of the endpoint element, and its type attribute
            // stays at the default SMTP.
            packagePlugIns = new PackagePlugIns
            {
                Contacts = new Contacts
                {
                    SenderContact = new SenderContact
                    {
                        ContactEndpoint = new ContactEndpoint
                        {
                            EmailAdresse = paket.KontaktEmailAdresse.Adresse
                        }
                    }
                },
                DataTransforms = new DataTransforms
                {
                    Compression = new Compression
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetCompression(paket.Kompression.KompressionsVerfahren)
                        }
                    }
                }
            };
            // The compression byte counts are set after the initializer, so the compression
            // element carries its algorithm and both sizes, like the encryption element.
            packagePlugIns.DataTransforms.Compression.InputData = new ByteInfo
            {
                Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paket.Kompression.DateiGroesseVorTransformation)
            };
            packagePlugIns.DataTransforms.Compression.OutputData = new ByteInfo
            {
                Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paket.Kompression.DateiGroesseNachTransformation)
            };

            packagePlugIns.DataTransforms.Encryption = new Encryption
            {
                Algorithmus = new Algorithmus
                {
                    AlgorithmusId = GetEncryption(paket.Verschluesselung.VerschlueselungsVerfahren)
                },
                InputData = new ByteInfo
                {
                    Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paket.Verschluesselung.DateiGroesseVorTransformation)
                },
                OutputData = new ByteInfo
                {
                    Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paket.Verschluesselung.DateiGroesseNachTransformation)
                }
            };

            // The creation time of the payload file fills the created attribute. A FileInfo error
            // is caught and reported with the package position.
            DateTime dateCreate;
            try
            {
                var fi = new System.IO.FileInfo(paket.VerschluesselteNutzdatenDatei);
                dateCreate = fi.CreationTime;
            }
            catch (Exception exp)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" des {1}. Pakets kann nicht gelesen werden! {2}", paket.VerschluesselteNutzdatenDatei, (i + 1), exp.Message);
                return false;
            }

            // The container name joins the upper-cased five-character stem and the sequence
            // number, for example TABCD000123. created is the local creation time followed by the
            // literal character Z.
            packagePlugIns.DataSource = new DataSource
            {
                DataContainer = new DataContainer
                {
                    Type = "http://www.extra-standard.de/container/FILE",
                    Name = GetDataContainerName(paket.VerschluesselteNutzdatenDatei, paket.DateifolgeNummer, out err),
                    Erzeugt = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", dateCreate),
                    Encoding = paket.Encoding
                }
            };
            return true;
        }

        #endregion Sende ##################################################################

        #region Statusabfrage ##################################################################

        /// <summary>
        /// Diese Methode erstellt den Request in eine Datei.
        /// </summary>
        /// <param name="requestDatei">Datei in welche der Request geschrieben werden soll</param>
        /// <param name="datenannahmeStelle">BN des Empfängers</param>
        /// <param name="verfahren">Verfahren</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="verschluesselungsParameter">Methode zur Verschlüsselung</param>
        /// <param name="includes">Liste der Dateiname zu den MTOM Eintraegen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Request erstellt wurde, ansonsten false</returns>
        public bool StatusabfrageRequestErzeugen(string requestDatei, string datenannahmeStelle, string verfahren, TransportDaten transportDaten, Crypt.VerschluesselungsParameter verschluesselungsParameter, out List<MulipartInformation> includes, out string err)
        {
            // includes stays null on early failures.
            includes = null;
            // Validation also requires compression and encryption objects, a known encryption
            // method and a non-blank contact address, because all of them are used while the
            // request is built.
            if (!StatusParameterGueltig(datenannahmeStelle, verfahren, transportDaten, requestDatei, out err))
            {
                return false;
            }
            // The query document always goes to the same name in the temporary directory, so each
            // call overwrites the previous one, and the include points to that path.
            var statusAbfrageDateiName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Statusabfrage.xml");
            if (!StatusabfrageDateiErzeugen(datenannahmeStelle, verfahren, statusAbfrageDateiName, out err))
            {
                return false;
            }
            //Dateigröße der Statusabfrage-Datei
            var size = Helper.GetFileLength(statusAbfrageDateiName, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage;

            // Header first, then sizes, then plug-ins: the plug-in setter copies the encryption
            // sizes, so they must be final before it runs.
            TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage, verfahren, transportDaten);
            // No compression is applied, so all four sizes start at the plain query size. Only the
            // encryption output size changes after encryption, and the caller's TransportDaten
            // keeps these values.
            transportDaten.Kompression.DateiGroesseVorTransformation = size;
            transportDaten.Kompression.DateiGroesseNachTransformation = size;
            transportDaten.Verschluesselung.DateiGroesseVorTransformation = size;
            transportDaten.Verschluesselung.DateiGroesseNachTransformation = size;
            // With encryption parameters the query file is encrypted in place. A failure removes
            // it, and a successful call is followed by a new length read.
            if (verschluesselungsParameter != null)
            {
                //Verschluesseln der Statusabfrage-Datei
                if (!VerschluessleDatei(statusAbfrageDateiName, verschluesselungsParameter, out err))
                {
                    Helper.LoescheDatei(statusAbfrageDateiName);
                    return false;
                }
                //geänderte Dateigröße nach dem Verschlüsseln
                size = Helper.GetFileLength(statusAbfrageDateiName, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    return false;
                }
                transportDaten.Verschluesselung.DateiGroesseNachTransformation = size;
            }

            TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, transportDaten);
            TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, statusAbfrageDateiName);

            if (!Xml.XmlDateiSchreiben(requestDatei,
                                      typeof(eXTraRequestMtomStatusabfrage),
                                      eXTraRequestStatusabfrage,
                                      out err,
                                      eXTraRequestStatusabfrage.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            // Exactly one include is returned, for the temporary query file, with its content id
            // minus cid:. The result is therefore true after a successful write.
            includes = new List<MulipartInformation>
            {
                new MulipartInformation
                {
                FileName = eXTraRequestStatusabfrage.Body.Transport.TransportBody.Data.Base64CharSequence.MtomInclude.FileName,
                ContentId = eXTraRequestStatusabfrage.Body.Transport.TransportBody.Data.Base64CharSequence.MtomInclude.ContentId.Replace(MTOM_CID_PREFIX, string.Empty)
                }
            };
            return includes?.Count != 0;
        }

        /// <summary>
        /// Diese Methode prüft ob alle Parameter zum Erzeugen des Requests erzeugt werden können.
        /// </summary>
        /// <param name="datenannahmeStelle">BN des Empfängers</param>
        /// <param name="verfahren">Verfahren</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        /// <param name="requestDatei">Die Requestdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn alle Parameter gültig sind, ansonsten false</returns>
        private bool StatusParameterGueltig(string datenannahmeStelle, string verfahren, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // The query arguments are checked before the transport data. The address, method and
            // request-path checks follow TransportDatenGueltig.
            if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
            {
                return false;
            }
            if (!TransportDatenGueltig(transportDaten, out err))
            {
                return false;
            }
            // Reads Adresse from the address object, which TransportDatenGueltig has just required
            // to be non-null.
            if (string.IsNullOrWhiteSpace(transportDaten.KontaktEmailAdresse.Adresse))
            {
                err = "Die Kontakt-E-Mail-Adresse ist leer!";
                return false;
            }
            if (transportDaten.Kompression == null)
            {
                err = "Die Kompressionsdaten wurden nicht angegeben!";
                return false;
            }
            if (transportDaten.Verschluesselung == null)
            {
                err = "Die Verschlüsselungsdaten wurden nicht angegeben!";
                return false;
            }
            // ungültig is rejected because GetEncryption would turn it into an empty algorithm id.
            if (transportDaten.Verschluesselung.VerschlueselungsVerfahren == Crypt.EncryptionType.ungültig)
            {
                err = "Das Verschlüsselungsverfahren wurde nicht angegeben!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }
            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode setzt den Anfrageheader.
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="verfahren">Verfahren</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
        {
            // Status queries are the only requests in this class with a transport-level test
            // indicator. It is chosen from the first letter of verfahren: \"T*\" or \"TABC\" give
            // the PROCESS URI, and anything else, including \"E*\", gives the NONE URI.
            eXTraRequestStatusabfrage = new eXTraRequestMtomStatusabfrage
            {
                Body = new MtomBodyStatusabfrage
                {
                    Transport = new MtomTransportStatusabfrage
                    {
                        TransportHeader = new TransportHeader
                        {
                            Absender = new Absender(),
                            Empfaenger = new Empfaenger(),
                            TestIndicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorType.Testdaten : TestIndicatorType.Echtdaten)
                        }
                    }
                }
            };
            //Das ist für eXTra notwendig: Es kann die Betriebsnummer für eXTra Versender oder Empfänger oder beides sein.
            string bnIkClassIDType = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
            // Applies the eight-character rule for the sender id class, as the other transport
            // headers do.
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.Absender.SenderId = new SenderReceiverId
            {
                Id = transportDaten.Absender.SenderId.Id,
                BnIkClassIDType = bnIkClassIDType
            };
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId
            {
                Id = transportDaten.Empfaenger.ReceiverId.Id
            };

            // Fixed procedure and a query data type, with the request-with-response scenario. No
            // code in this class removes this scenario, unlike in the synchronous report mode.
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "DeliveryServer",
                DataType = "http://kommunikationsserver.solratia.de/anfrage",
                Scenario = GetScenario(ScenarioType.RequestWithResponse)
            };
        }

        /// <summary>
        /// Diese Methode setzt die Transport PlugIns.
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="transportDaten">Die Transportdaten</param>
        private void TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, TransportDaten transportDaten)
        {
            //Erstellen der Plugins, um dem Server das Verschlüsselungsverfahren und die Testdatenindikatoren bekanntzugeben.
            eXTraRequestStatusabfrage.Body.Transport.TransportPlugIns = new PlugIns
            {
                Contacts = new Contacts
                {
                    SenderContact = new SenderContact
                    {
                        ContactEndpoint = new ContactEndpoint
                        {
                            EmailAdresse = transportDaten.KontaktEmailAdresse.Adresse
                        }
                    }
                },
                DataTransforms = new DataTransforms
                {
                    Compression = new Compression
                    {
                        Algorithmus = new Algorithmus
                        {
                            AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren)
                        }
                    }
                }
            };
            // The encryption byte counts are read from TransportDaten, which
            // StatusabfrageRequestErzeugen filled just before the call.
            eXTraRequestStatusabfrage.Body.Transport.TransportPlugIns.DataTransforms.Encryption = new Encryption
            {
                Algorithmus = new Algorithmus
                {
                    AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren)
                },
                InputData = new ByteInfo
                {
                    Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation)
                },
                OutputData = new ByteInfo
                {
                    Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation)
                }
            };
        }

        /// <summary>
        /// Diese Methode setzt den Transport Body.
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">Out-Parameter: Die erstellte eXTraRequestSenden mit einem gesetzen Transportheader</param>
        /// <param name="xmlDatei">Die erstellte XML-Datei</param>
        private void TransportBodyDerStatusabfrageSetzen(ref eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, string xmlDatei)
        {
            //Die Pakete
            eXTraRequestStatusabfrage.Body.Transport.TransportBody =
                new TransportBodyStatusabfrage
                {
                    Data = new MtomData
                    {
                        Base64CharSequence = new Base64CharSequenceInclude
                        {
                            MtomInclude = new MtomInclude
                            {
                                ContentId = GetContentId(),
                                FileName = xmlDatei
                            }
                        },
                    }
                };
        }

        #endregion Statusabfrage ##################################################################

        #region Antworten lesen ##################################################################

        #region Meldung ##################################################################
        /// <summary>
        /// Diese Methode ließt die Antwortdatei.
        /// </summary>
        /// <param name="datei">Die einzulesende Datei</param>
        /// <param name="response">Die Antwortdatei im gebuendelten Format (Aus dem Paket-Body wird das Byte-Array extrahiert)</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Datei wurde eingelesen wurde, ansonsten false</returns> 
        public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
        {
            // response stays null on every failure before the mapping step.
            response = null;
            if (!System.IO.File.Exists(datei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }
            //Dateigröße der Antwortdatei
            var size = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            // An empty file is rejected before any XML parsing.
            if (size == 0)
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object erg;
            //Prüfung, ob die Antwort ein technischer Fehler ist und wenn ja, welcher Fehler vorliegt.
            bool istFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
            // If the error-report test itself fails, its message is returned and no parsing is
            // tried.
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomSenden sendenResponse = null;
            if (istFehler)
            {
                // Error reports are tried in three shapes: a SOAP envelope whose body holds an
                // eXTra error, then a bare eXTra error, then an XML error. Each failed attempt
                // overwrites err, so when all three fail the message is the one from the XML error
                // attempt.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out erg, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out erg, out err))
                    {
                        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out erg, out err))
                        {
                            return false;
                        }
                        responseXmlError = (eXTraResponseXmlError)erg;
                    }
                    else
                    {
                        responseExtraError = (eXTraResponseExtraError)erg;
                    }
                }
                else
                {
                    // Only the inner eXTra error of the envelope is kept. From here on it is
                    // handled like the bare form.
                    responseExtraError = ((eXTraResponseMtomError)erg).MtomBodyError.ExtraError;
                }

            }
            else
            {
                //die Antwort lesen
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomSenden), out erg, out err))
                {
                    return false;
                }
                sendenResponse = (eXTraResponseMtomSenden)erg;
            }
            // Validation runs on whichever of the three objects was read; the other two stay null.
            if (!ReponseSendenGueltig(sendenResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }
            //Übertragung
            SetResponseSenden(sendenResponse, responseExtraError, responseXmlError, datei, out response, out err);
            return true;
        }

        /// <summary>
        /// Diese Methode Bewertet den <see cref="eXTraResponseMtomSenden"/> und den Antwortpaketen für die eXTra-Planung des Systems (Senden).
        /// (Aus dem Paket-Body wird das Byte-Array extrahiert)
        /// </summary>
        /// <param name="sendenResponse">Der Response</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Response gültig ist, ansonsten false</returns>
        private bool ReponseSendenGueltig(eXTraResponseMtomSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // An error report passes without further checks. Only a normal answer has its header
            // and every package checked.
            err = string.Empty;
            //es wurde kein Response angegeben.
            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }
            if (sendenResponse != null)
            {
                // Transport sender, receiver and details are checked before any package, so a
                // header fault is reported before any package fault.
                if (!ResponseAbsenderGueltig(sendenResponse.Body.Transport.TransportHeader.Absender, out err))
                {
                    return false;
                }
                if (!ResponseEmpfaengerGueltig(sendenResponse.Body.Transport.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }
                if (!ResponseDetailsGueltig(sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }
                // Each package header is checked the same way, and the message gains its one-based
                // position, for example \"Das 2. Package ist nicht gültig!\". Package plug-ins are
                // not checked for report answers, unlike status answers.
                for (int i = 0; i < sendenResponse.Body.Transport.Packages.Count; i++)
                {
                    var package = sendenResponse.Body.Transport.Packages[i];
                    if (!ResponseAbsenderGueltig(package.Header.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                    if (!ResponseEmpfaengerGueltig(package.Header.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                    if (!ResponseDetailsGueltig(package.Header.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Diese Methode überträgt aus den Responsedaten die Information in die Response.
        /// </summary>
        /// <param name="sendenResponse">Daten des Responses</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="responseFile">Die Antwortdatei mit dem Datennutzdaten im Pfad</param>
        /// <param name="response">Die erstellte Response</param>
        /// <param name="err">Evtl. vorkommene Fehlermeldung</param>
        private void SetResponseSenden(eXTraResponseMtomSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, string responseFile, out Response response, out string err)
        {
            // response stays null only when nothing was read. Otherwise it exists, and for error
            // reports it carries ResponseError.
            response = null;
            err = string.Empty;
            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }
            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            // An error report ends here without a package list, so Packages stays null. Only
            // normal answers get a list, which may be empty.
            if (sendenResponse == null)
            {
                return;
            }
            response.Packages = new List<ResponsePackage>();
            // Header ids and the highest weight are copied. Weights are strings in the XML and
            // become eXTraReportType through EnumFunctions.GetReportEnum.
            response.RequestId = sendenResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = sendenResponse.Body.Transport.TransportHeader.Absender.SenderId.Id;
            response.EmpfaengerId = sendenResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId.Id;
            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);

            response.ReportFlags = new List<ResponseReportFlags>();
            // Transport flags are copied one for one, in file order.
            foreach (var item in sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var flags = new ResponseReportFlags
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(item.Weight),
                    Code = item.Code,
                    Text = item.Text
                };
                response.ReportFlags.Add(flags);
            }

            // Package numbers are one-based. They also select the sidecar file and the file-name
            // counter below.
            for (int i = 0; i < sendenResponse.Body.Transport.Packages.Count; i++)
            {
                var item = sendenResponse.Body.Transport.Packages[i];

                var package = new ResponsePackage
                {
                    PackageNummer = i + 1,
                    RequestId = item.Header.RequestDetails.RequestId.Value,
                    ResponseId = item.Header.ResponseDetails.ResponseId.Value,
                    AbsenderId = item.Header.Absender.SenderId.Id,
                    EmpfaengerId = item.Header.Empfaenger.ReceiverId.Id,
                    ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(item.Header.ResponseDetails.Report.HighestWeight),
                    ReportFlags = new List<ResponseReportFlags>(),
                };
                foreach (var report in item.Header.ResponseDetails.Report.ReportFlags)
                {
                    var flags = new ResponseReportFlags
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(report.Weight),
                        Code = report.Code,
                        Text = report.Text
                    };
                    package.ReportFlags.Add(flags);
                }

                package.Base64CharSequenceString = string.Empty;

                {
                    // The payload is not taken from the XML. It is read from a sidecar file named
                    // after the answer file plus an underscore, the package number and .bin, so
                    // antwort.xml with package 2 gives antwort.xml_2.bin. A missing or empty
                    // sidecar leaves the Base64 text empty.
                    var bytes = (byte[])null;
                    //der Dateiname nach einem von eXTra definierten Muster ergänzt mit der Packagenummer.
                    var fileName = responseFile + string.Format("_{0}.bin", package.PackageNummer);
                    //wird vom eXTra-Client gesetzt
                    if (System.IO.File.Exists(fileName) && Helper.GetFileLength(fileName, out err) > 0 && string.IsNullOrWhiteSpace(err))
                    {
                        bytes = System.IO.File.ReadAllBytes(fileName);
                    }
                    // The bytes are stored as Base64 text through Base64.ToBase64.
                    if (bytes != null)
                    {
                        package.Base64CharSequenceString = Base64.ToBase64(bytes);
                    }
                    // With a container name of at least 11 characters, the file name is the first
                    // five characters plus the package number as three digits, and the sequence
                    // number is characters 5 to 10. \"TABCD000123\" in package 1 gives
                    // \"TABCD001\" and \"000123\". Shorter or missing names leave both null and
                    // the methods at their defaults.
                    if (!string.IsNullOrWhiteSpace(item.PackagePlugIns?.DataSource?.DataContainer?.Name) && item.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                    {
                        package.DateiName = string.Format(FormatProvider, "{0}{1:000}", item.PackagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), (i + 1));
                        package.DateifolgeNummer = item.PackagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);

                        //Ist das Package ein Datentransfer, dann sind die Verfahren aus der Antwort zu übernehmen.
                        //Ist das Package ein technischer Fehler oder fehlen die DataTransforms, dann sind die Verfahren als Keine zu werten.

                        if (package.IstTechnischerFehler || item.PackagePlugIns.DataTransforms == null)
                        {
                            package.Kompressionsverfahren = Kompressionsverfahren.keine;
                            package.Verschluesselungsverfahren = Crypt.EncryptionType.NONE;
                        }
                        else
                        {
                            package.Kompressionsverfahren = GetCompression(item.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
                            package.Verschluesselungsverfahren = GetEncryption(item.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
                        }
                    }


                    // Every package is added, whether or not a sidecar file or a container name
                    // was found.
                    response.Packages.Add(package);
                }
            }

        }

        #endregion Meldung ##################################################################

        #region Statusabfrage ##################################################################

        #region Create Request

        /// <summary>
        /// Diese Methode erstellt die Statusabfrage XML-Datei
        /// </summary>
        /// <param name="datenannahmeStelle">BN des Empfängers</param>
        /// <param name="verfahren">Verfahren</param>
        /// <param name="requestDatei">Datei in welche der Request geschrieben werden soll</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Request erstellt wurde, ansonsten false</returns>
        public bool StatusabfrageDateiErzeugen(string datenannahmeStelle, string verfahren, string requestDatei, out string err)
        {
            // Public, so the query document can also be written on its own.
            // StatusabfrageRequestErzeugen calls it with the fixed temporary file name.
            if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }
            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            Statusabfrage statusabfrage;
            // The query contents depend on the wildcard combination, as worked out in
            // StatusabfrageSetzen.
            StatusabfrageSetzen(out statusabfrage, datenannahmeStelle, verfahren);

            if (!Xml.XmlDateiSchreiben(requestDatei,
                                      typeof(Statusabfrage),
                                      statusabfrage,
                                      out err,
                                      statusabfrage.GetNameSpaces()))
            {
                Helper.LoescheDatei(requestDatei);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode Bewertet die <see cref="Statusabfrage"/> und die Antwortpakete für die eXTra-Planung des Systems (Statusabfrage).
        /// </summary>
        /// <param name="datenannahmeStelle">BN des Empfängers</param>
        /// <param name="verfahren">Verfahren</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn die Statusabfrage gültig ist, ansonsten false</returns>
        private static bool StatusabfrageParameterGueltig(string datenannahmeStelle, string verfahren, out string err)
        {
            // datenannahmeStelle is either \"*\" for all receivers or at least eight characters
            // long. \"1234567\" fails and \"12345678\" passes.
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(datenannahmeStelle))
            {
                err = "Die Datenannahmestelle wurde nicht angegeben!";
                return false;
            }
            if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) == 0 && datenannahmeStelle.Length != 1)
            {
                err = string.Format(FormatProvider, "Die Datenannahmestelle \"{0}\" ist ungültig!", datenannahmeStelle);
                return false;
            }
            // A value other than the single wildcard must be at least eight characters long.
            if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) != 0 && datenannahmeStelle.Length < 8)
            {
                err = string.Format(FormatProvider, "Die Datenannahmestelle \"{0}\" ist ungültig!", datenannahmeStelle);
                return false;
            }
            if (string.IsNullOrWhiteSpace(verfahren))
            {
                err = "Das Verfahren wurde nicht angegeben!";
                return false;
            }
            // verfahren is either the wildcard \"T*\" or \"E*\", in either case, or exactly four
            // characters, whose first character StatusabfrageSetzen drops. \"TABC\" passes, while
            // \"TAB\" and \"TABCD\" fail.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (verfahren.Length != 2)
                {
                    err = string.Format(FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
                    return false;
                }
            }
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0 && verfahren.Length != 4)
            {
                err = string.Format(FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diese Methode setzt die Daten für die <see cref="Statusabfrage"/>.
        /// </summary>
        /// <param name="statusabfrage">Out-Parameter: Die erstellte Statusabfrage</param>
        /// <param name="datenannahmeStelle">BN des Empfängers</param>
        /// <param name="verfahren">Verfahren</param>
        private static void StatusabfrageSetzen(out Statusabfrage statusabfrage, string datenannahmeStelle, string verfahren)
        {
            // Two wildcards produce a Query without an argument list, which serializes as an empty
            // Query element. Any other combination gets a list with one or two arguments.
            statusabfrage = new Statusabfrage();
            if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    statusabfrage.Query = new Query();
                    return;
                }
            }
            statusabfrage.Query = new Query
            {
                Argumente = new List<Argument>()
            };
            // A concrete receiver becomes a ReceiverID argument with an EQ value.
            if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                var receiverArg = new Argument
                {
                    PropertyId = "http://www.extra-standard.de/property/ReceiverID",
                    PropertyValue = new PropertyValue
                    {
                        Wert = datenannahmeStelle
                    }
                };
                statusabfrage.Query.Argumente.Add(receiverArg);
            }

            // A concrete procedure becomes a Procedure argument, with the first character dropped
            // and the rest upper-cased invariantly, so \"tabc\" gives \"ABC\". \"*\" with \"TABC\"
            // yields only the Procedure argument, and \"12345678\" with \"E*\" only the ReceiverID
            // argument.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                var procArg = new Argument
                {
                    PropertyId = "http://www.extra-standard.de/property/Procedure",
                    PropertyValue = new PropertyValue
                    {
                        Wert = verfahren.Substring(1).ToUpper(CultureInfo.InvariantCulture)
                    }
                };
                statusabfrage.Query.Argumente.Add(procArg);
            }

        }
        #endregion Create Request

        #region read Response

        /// <summary>
        /// Diese Methode ließt die Antwortdatei.
        /// </summary>
        /// <param name="datei">Die einzulesende Datei</param>
        /// <param name="response">Die Antwortdatei im gebuendelten Format (Aus dem Paket-Body wird das Byte-Array extrahiert)</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Datei wurde eingelesen wurde, ansonsten false</returns> 
        public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
        {
            // Follows the same read sequence as the report reader. It differs in the normal answer
            // type and in a validation that also checks package plug-ins.
            response = null;
            if (!System.IO.File.Exists(datei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }
            //Dateigröße der Antwortdatei
            var size = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            if (size == 0)
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object erg;
            //Prüfung, ob die Antwort ein technischer Fehler ist und wenn ja, welcher Fehler vorliegt.
            bool istFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomStatusabfrage statusabfrageResponse = null;
            if (istFehler)
            {
                // Same three-step fallback as the report reader: enveloped eXTra error, then bare
                // eXTra error, then XML error. err holds the message of the last failed attempt.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out erg, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out erg, out err))
                    {
                        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out erg, out err))
                        {
                            return false;
                        }
                        responseXmlError = (eXTraResponseXmlError)erg;
                    }
                    else
                    {
                        responseExtraError = (eXTraResponseExtraError)erg;
                    }
                }
                else
                {
                    responseExtraError = ((eXTraResponseMtomError)erg).MtomBodyError.ExtraError;
                }
            }
            else
            {
                //die Antwort lesen
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomStatusabfrage), out erg, out err))
                {
                    return false;
                }
                statusabfrageResponse = (eXTraResponseMtomStatusabfrage)erg;
            }
            // Validation runs on whichever of the three objects was read, and its message gets the
            // prefix \"Die Datei ist ungültig!\".
            if (!ReponseStatusabfrageGueltig(statusabfrageResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }
            //Übertragung
            SetResponseStatusabfrage(statusabfrageResponse, responseExtraError, responseXmlError, datei, out response, out err);
            return true;
        }

        /// <summary>
        /// Diese Methode Bewertet die <see cref="eXTraResponseMtomStatusabfrage"/> und die Antwortpakete für die eXTra-Planung des Systems (Statusabfrage).
        /// (Aus dem Paket-Body wird das Byte-Array extrahiert)
        /// </summary>
        /// <param name="statusabfrageResponse">Die Antwort auf die Statusabfrage</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Status gültig ist, ansonsten false</returns>
        private bool ReponseStatusabfrageGueltig(eXTraResponseMtomStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // An error report passes without further checks. A normal answer has its transport
            // header checked first and then every package.
            err = string.Empty;
            //es wurde kein Response angegeben.
            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }
            if (statusabfrageResponse != null)
            {
                if (!ResponseAbsenderGueltig(statusabfrageResponse.Body.Transport.TransportHeader.Absender, out err))
                {
                    return false;
                }
                if (!ResponseEmpfaengerGueltig(statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }
                if (!ResponseDetailsGueltig(statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }
                for (int i = 0; i < statusabfrageResponse.Body.Transport.Packages.Count; i++)
                {
                    var package = statusabfrageResponse.Body.Transport.Packages[i];
                    if (!ResponseAbsenderGueltig(package.Header.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                    if (!ResponseEmpfaengerGueltig(package.Header.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                    if (!ResponseDetailsGueltig(package.Header.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                    // Status answers also check each package's plug-ins. This guarantees that
                    // every package with plug-ins has a DataSource and a container name of at
                    // least eleven characters before the mapping step.
                    if (!ResponsePackagePlugInsGueltig(package.PackagePlugIns, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", (i + 1), err);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Diese Methode überträgt aus den Responsedaten die Information in den Response.
        /// </summary>
        /// <param name="statusabfrageResponse">Daten des Responses</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="responseFile">Die Antwortdatei mit dem Datennutzdaten im Pfad</param>
        /// <param name="response">Der erstellte Response</param>
        /// <param name="err">Evtl. vorkommene Fehlermeldung</param>
        private void SetResponseStatusabfrage(eXTraResponseMtomStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, string responseFile, out Response response, out string err)
        {
            // response stays null only when nothing was read. Error reports get a Response with
            // ResponseError and no package list.
            response = null;
            err = string.Empty;
            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }
            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            if (statusabfrageResponse == null)
            {
                return;
            }
            response.Packages = new List<ResponsePackage>();
            response.RequestId = statusabfrageResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = statusabfrageResponse.Body.Transport.TransportHeader.Absender.SenderId.Id;
            response.EmpfaengerId = statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId.Id;
            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);

            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (var item in statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var flags = new ResponseReportFlags
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(item.Weight),
                    Code = item.Code,
                    Text = item.Text
                };
                response.ReportFlags.Add(flags);
            }

            // Package numbers are one-based. They select the sidecar file and the counter in the
            // derived file name.
            for (int i = 0; i < statusabfrageResponse.Body.Transport.Packages.Count; i++)
            {
                var item = statusabfrageResponse.Body.Transport.Packages[i];

                // Encoding is read with null-conditional access, so a package without plug-ins
                // gets null.
                var package = new ResponsePackage
                {
                    PackageNummer = i + 1,
                    RequestId = item.Header.RequestDetails.RequestId.Value,
                    ResponseId = item.Header.ResponseDetails.ResponseId.Value,
                    AbsenderId = item.Header.Absender.SenderId.Id,
                    EmpfaengerId = item.Header.Empfaenger.ReceiverId.Id,
                    ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(item.Header.ResponseDetails.Report.HighestWeight),
                    ReportFlags = new List<ResponseReportFlags>(),
                    Encoding = item.PackagePlugIns?.DataSource?.DataContainer?.Encoding
                };
                foreach (var report in item.Header.ResponseDetails.Report.ReportFlags)
                {
                    var flags = new ResponseReportFlags
                    {
                        Weight = Enumeration.EnumFunctions.GetReportEnum(report.Weight),
                        Code = report.Code,
                        Text = report.Text
                    };
                    package.ReportFlags.Add(flags);
                }
                //Prüfung ob es sich um einen technischen Fehler handelt
                package.IstTechnischerFehler = false;
                // A package counts as a technical error as soon as any of its flags has the
                // TechnicalError weight. This flag decides below whether the transform methods are
                // read from the answer.
                foreach (var report in package.ReportFlags)
                {
                    if (report.Weight == eXTraReportType.TechnicalError)
                    {
                        package.IstTechnischerFehler = true;
                    }
                }

                package.Base64CharSequenceString = string.Empty;

                // The Base64 text is first taken from the raw Data elements collected by
                // XmlAnyElement. It is the inner text of the first child's first child in the
                // first Data element that has one.
                if (item?.Body?.AllElements != null)
                {
                    foreach (XmlElement element in item.Body.AllElements)
                    {
                        if (string.Compare(element.LocalName, "Data", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (element.FirstChild?.FirstChild != null)
                            {
                                package.Base64CharSequenceString = element.FirstChild.FirstChild.InnerText;
                                break;
                            }
                        }
                    }
                }
                {
                    // A non-empty sidecar file named after the answer file plus _N.bin then
                    // replaces that text, so the file content wins over the inline text.
                    var bytes = (byte[])null;
                    //der Dateiname nach einem von eXTra definierten Muster ergänzt mit der Packagenummer.
                    var fileName = responseFile + string.Format("_{0}.bin", package.PackageNummer);
                    //wird vom eXTra-Client gesetzt
                    if (System.IO.File.Exists(fileName) && Helper.GetFileLength(fileName, out err) > 0 && string.IsNullOrWhiteSpace(err))
                    {
                        bytes = System.IO.File.ReadAllBytes(fileName);
                    }
                    if (bytes != null)
                    {
                        package.Base64CharSequenceString = Base64.ToBase64(bytes);
                    }
                    // DataSource and DataContainer are read without null checks once
                    // PackagePlugIns exists, because ResponsePackagePlugInsGueltig already
                    // required both. Technical-error packages and packages without DataTransforms
                    // are reported as uncompressed and unencrypted. Otherwise the URIs are parsed,
                    // and unknown ones come back as ungültig.
                    if (!string.IsNullOrWhiteSpace(item.PackagePlugIns?.DataSource.DataContainer.Name) && item.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                    {
                        package.DateiName = string.Format(FormatProvider, "{0}{1:000}", item.PackagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), (i + 1));
                        package.DateifolgeNummer = item.PackagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);

                        //Ist das Package ein Datentransfer, dann sind die Verfahren aus der Antwort zu übernehmen.
                        //Ist das Package ein technischer Fehler oder fehlen die DataTransforms, dann sind die Verfahren als Keine zu werten.

                        if (package.IstTechnischerFehler || item.PackagePlugIns.DataTransforms == null)
                        {
                            package.Kompressionsverfahren = Kompressionsverfahren.keine;
                            package.Verschluesselungsverfahren = Crypt.EncryptionType.NONE;
                        }
                        else
                        {
                            package.Kompressionsverfahren = GetCompression(item.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
                            package.Verschluesselungsverfahren = GetEncryption(item.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
                        }
                    }

                    response.Packages.Add(package);
                }
            }
        }

        #endregion read Response

        #endregion Statusabfrage ##################################################################

        #region Quittung ##################################################################

        /// <summary>
        /// Diese Methode ließt die Quittungsantwortdatei.
        /// </summary>
        /// <param name="datei">Die einzulesende Datei</param>
        /// <param name="response">Die Antwortdatei im zusammengefassten Format</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True, wenn die Datei gelesen werden konnte, ansonsten false</returns>  
        public bool LeseQuittungsResponse(string datei, out Response response, out string err)
        {
            // Same read sequence as the other two readers. Acknowledgement answers carry no
            // packages, so only the transport header is validated and mapped.
            response = null;
            if (!System.IO.File.Exists(datei))
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }
            //Dateigröße der Antwortdatei
            var size = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            if (size == 0)
            {
                err = string.Format(FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            object erg;
            //Prüfung, ob die Antwort ein technischer Fehler ist und wenn ja, welcher Fehler vorliegt.
            bool istFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }
            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomQuittung quittungResponse = null;
            if (istFehler)
            {
                // Same three-step fallback over the error shapes as the other readers.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out erg, out err))
                {
                    if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out erg, out err))
                    {
                        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out erg, out err))
                        {
                            return false;
                        }
                        responseXmlError = (eXTraResponseXmlError)erg;
                    }
                    else
                    {
                        responseExtraError = (eXTraResponseExtraError)erg;
                    }
                }
                else
                {
                    responseExtraError = ((eXTraResponseMtomError)erg).MtomBodyError.ExtraError;
                }
            }
            else
            {
                //die Antwort lesen
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomQuittung), out erg, out err))
                {
                    return false;
                }
                quittungResponse = (eXTraResponseMtomQuittung)erg;
            }
            // The order of the null test differs from the other readers, but the rule is the same:
            // at least one of the three objects must be present.
            if (!ResponseQuittungGueltig(quittungResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }
            //Übertragung
            SetResponseQuittung(quittungResponse, responseExtraError, responseXmlError, out response);
            return true;
        }

        /// <summary>
        /// Diese Methode Bewertet den <see cref="eXTraResponseMtomQuittung"/> und den Antwortpaketen für die eXTra-Planung des Systems (Quittung).
        /// </summary>
        /// <param name="quittungResponse">Der Response</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True wenn der Response gültig ist, ansonsten false</returns>
        private bool ResponseQuittungGueltig(eXTraResponseMtomQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            // An error report passes without further checks. A normal answer has sender, receiver
            // and response details checked.
            err = string.Empty;
            //es wurde kein Response angegeben.
            if (quittungResponse == null && responseXmlError == null && responseExtraError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }
            //es ist ein Response vorhanden
            if (quittungResponse != null)
            {
                if (!ResponseAbsenderGueltig(quittungResponse.Body.Transport.TransportHeader.Absender, out err))
                {
                    return false;
                }
                if (!ResponseEmpfaengerGueltig(quittungResponse.Body.Transport.TransportHeader.Empfaenger, out err))
                {
                    return false;
                }
                if (!ResponseDetailsGueltig(quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Diese Methode überträgt aus den Responsedaten die Information in die Response.
        /// </summary>
        /// <param name="quittungResponse">Daten des Responses</param>
        /// <param name="responseExtraError">Der Response mit einem eXTra-Fehler</param>
        /// <param name="responseXmlError">Der Response mit einem XML-Fehler</param>
        /// <param name="response">Der erstellte Response</param>
        private void SetResponseQuittung(eXTraResponseMtomQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // Packages stays null for acknowledgement answers, because no packages are mapped.
            response = null;
            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }
            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            if (quittungResponse == null)
            {
                return;
            }
            // The ids, the highest weight and the flags are copied from the transport header, as
            // in the other mappers.
            response.RequestId = quittungResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = quittungResponse.Body.Transport.TransportHeader.Absender.SenderId.Id;
            response.EmpfaengerId = quittungResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId.Id;
            response.ReportHighestWeight = Enumeration.EnumFunctions.GetReportEnum(quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);

            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (var item in quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var flags = new ResponseReportFlags
                {
                    Weight = Enumeration.EnumFunctions.GetReportEnum(item.Weight),
                    Code = item.Code,
                    Text = item.Text
                };
                response.ReportFlags.Add(flags);
            }
        }

        #endregion Quittung ##################################################################

        #endregion Antworten lesen ##################################################################

        #region Datentypen ##################################################################

        /// <summary>
        /// Der Absender
        /// </summary>
        [Serializable]
        public class Absender
        {
            /// <summary>
            /// Serialized as a SenderID element in the components namespace, with the id as text
            /// and a class attribute.
            /// </summary>
            [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public SenderReceiverId SenderId { get; set; }
        }

        /// <summary>
        /// Der Algorithmus einer Transformation
        /// </summary>
        [Serializable]
        public class Algorithmus
        {
            /// <summary>
            /// The algorithm URI is written as the id attribute. GetCompression and GetEncryption
            /// convert between this URI and the enums.
            /// </summary>
            [XmlAttribute("id")]
            public string AlgorithmusId { get; set; }
        }

        /// <summary>
        /// Die Daten der übermittelnden Software
        /// </summary>
        [Serializable]
        public class Application : ICloneable
        {
            [XmlElement("Product")]
            public string Product { get; set; }

            [XmlElement("Manufacturer")]
            public string Manufacturer { get; set; }

            public object Clone()
            {
                // MemberwiseClone gives a shallow copy. Both members are strings, so later changes
                // to the caller's object do not reach the copy placed in RequestDetails.
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// Die Größenangabe in Bytes
        /// </summary>
        [Serializable]
        public class ByteInfo
        {
            /// <summary>
            /// Sizes are carried as text in the bytes attribute, formatted with
            /// DakotaConstant.FormatProvider.
            /// </summary>
            [XmlAttribute("bytes")]
            public string Bytes { get; set; }
        }

        /// <summary>
        /// Die Kompression
        /// </summary>
        [Serializable]
        public class Compression
        {
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            /// <summary>
            /// order defaults to 1 for compression and to 2 for encryption, so the serialized
            /// transforms state compression before encryption.
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "1";
        }

        /// <summary>
        /// Der Kontaktendpunkt
        /// </summary>
        [Serializable]
        public class ContactEndpoint
        {
            /// <summary>
            /// The address goes into the element text, and type stays SMTP. Every builder in this
            /// class assigns the address, so the text default is always replaced.
            /// </summary>
            [XmlText]
            public string EmailAdresse { get; set; } = "SMTP";

            [XmlAttribute("type")]
            public string Version { get; set; } = "SMTP";
        }

        /// <summary>
        /// Die Kontakte
        /// </summary>
        [Serializable]
        public class Contacts
        {
            [XmlElement("SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public SenderContact SenderContact { get; set; }

            /// <summary>
            /// The version attribute of the contacts element defaults to 1.0.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";
        }

        /// <summary>
        /// Die Daten als Base64-Zeichenfolge
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// Plain Base64 text variant of the Data element, used by PackageBody and
            /// TransportBody, in contrast to the MTOM include variant.
            /// </summary>
            [XmlElement("Base64CharSequence")]
            public string Base64CharSequenceString { get; set; }
        }

        /// <summary>
        /// Die MTOM-Daten
        /// </summary>
        [Serializable]
        public class MtomData
        {
            [XmlElement("Base64CharSequence")]
            public Base64CharSequenceInclude Base64CharSequence { get; set; }
        }

        /// <summary>
        /// Der MTOM-Verweis der Base64-Zeichenfolge
        /// </summary>
        [Serializable]
        public class Base64CharSequenceInclude
        {
            /// <summary>
            /// The Include element in the XOP namespace points to the binary part by content id
            /// instead of carrying Base64 text.
            /// </summary>
            [XmlElement("Include", Namespace = "http://www.w3.org/2004/08/xop/include")]
            public MtomInclude MtomInclude { get; set; }
        }

        /// <summary>
        /// Der DataContainer
        /// </summary>
        [Serializable]
        public class DataContainer
        {
            /// <summary>
            /// All four values are attributes. Name carries the stem plus the sequence number,
            /// which the answer mappers split after checking its length.
            /// </summary>
            [XmlAttribute("type")]
            public string Type { get; set; }

            [XmlAttribute("created")]
            public string Erzeugt { get; set; }

            [XmlAttribute("encoding")]
            public string Encoding { get; set; }

            [XmlAttribute("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Die DataSource
        /// </summary>
        [Serializable]
        public class DataSource
        {
            [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataContainer DataContainer { get; set; }
        }

        /// <summary>
        /// Die DataTransforms
        /// </summary>
        [Serializable]
        public class DataTransforms
        {
            [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Compression Compression { get; set; }

            [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Encryption Encryption { get; set; }
        }

        /// <summary>
        /// Der Empfänger
        /// </summary>
        [Serializable]
        public class Empfaenger
        {
            [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public SenderReceiverId ReceiverId { get; set; }
        }

        /// <summary>
        /// Die Verschlüsselung
        /// </summary>
        [Serializable]
        public class Encryption
        {
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }

            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "2";
        }

        /// <summary>
        /// Die Kompressionsdaten
        /// </summary>
        public class Kompression : Tranformation
        {
            /// <summary>
            /// The compression method is kept next to the two sizes inherited from Tranformation.
            /// </summary>
            public Kompressionsverfahren KompressionsVerfahren { get; set; }
        }

        /// <summary>
        /// Der Paket-Body
        /// </summary>
        [Serializable]
        public class PackageBody
        {
            /// <summary>
            /// Package body with inline Base64 text, as opposed to PackageMtomBody, which holds an
            /// include reference.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Der MTOM-Paket-Body
        /// </summary>
        [Serializable]
        public class PackageMtomBody
        {
            /// <summary>
            /// Package body used by requests and report answers. Its Data element holds the include
            /// with file name and content id.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public MtomData MtomData { get; set; }
        }

        /// <summary>
        /// Der PackageHeader
        /// </summary>
        [Serializable]
        public class PackageHeader
        {
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string TestIndicator { get; set; }

            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Absender Absender { get; set; }

            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Empfaenger Empfaenger { get; set; }

            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public RequestDetails RequestDetails { get; set; }

            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ResponseDetails ResponseDetails { get; set; }
        }

        /// <summary>
        /// Die PackagePlugIns
        /// </summary>
        [Serializable]
        public class PackagePlugIns : PlugIns
        {
            [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataSource DataSource { get; set; }
        }

        /// <summary>
        /// Die Daten zu einem Paket
        /// </summary>
        public class PaketDaten
        {
            /// <summary>
            /// Sender, receiver and contact address start as empty objects, and the encoding starts
            /// as \"I7\". Kompression and Verschluesselung start null, and PaketDatenGueltig
            /// rejects null for both.
            /// </summary>
            public PaketDaten()
            {
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                KontaktEmailAdresse = new EmailAdresse();
                Encoding = "I7";
            }

            /// <summary>
            /// Path of the payload file. Its name must start with T or E and supplies the procedure
            /// and the container stem.
            /// </summary>
            public string VerschluesselteNutzdatenDatei { get; set; }

            /// <summary>
            /// Must be exactly six digits with a value of at least one, for example \"000123\".
            /// </summary>
            public string DateifolgeNummer { get; set; }

            public Kompression Kompression { get; set; }

            public Verschluesselung Verschluesselung { get; set; }

            public string RequestId { get; set; }

            public Absender Absender { get; set; }

            public Empfaenger Empfaenger { get; set; }

            public EmailAdresse KontaktEmailAdresse { get; set; }

            public string Encoding { get; set; }
        }

        /// <summary>
        /// Die PlugIns
        /// </summary>
        [Serializable]
        public class PlugIns
        {
            /// <summary>
            /// Shared by transport and package plug-ins; PackagePlugIns adds the DataSource.
            /// </summary>
            [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Contacts Contacts { get; set; }

            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataTransforms DataTransforms { get; set; }
        }

        /// <summary>
        /// Der Report
        /// </summary>
        public class Report
        {
            [XmlAttribute("highestWeight")]
            public string HighestWeight { get; set; }

            /// <summary>
            /// Flags are read as repeated Flag elements into an array. ReponseReportGueltig rejects
            /// the array whether it is null or empty.
            /// </summary>
            [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ReportFlag[] ReportFlags { get; set; }
        }

        /// <summary>
        /// Ein Flag des Reports
        /// </summary>
        public class ReportFlag
        {
            [XmlAttribute("weight")]
            public string Weight { get; set; }

            [XmlElement("Code")]
            public string Code { get; set; }

            [XmlElement("Text")]
            public string Text { get; set; }
        }

        /// <summary>
        /// Die RequestDetails
        /// </summary>
        [Serializable]
        public class RequestDetails
        {
            /// <summary>
            /// Explicit Order values fix the element sequence. Null members, such as Procedure in
            /// the report transport header, are left out.
            /// </summary>
            [XmlElement("RequestID", Order = 1)]
            public RequestResponseId RequestId { get; set; }

            [XmlElement("TimeStamp", Order = 2)]
            public string TimeStamp { get; set; }

            [XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Application Application { get; set; }

            [XmlElement("Procedure", Order = 4)]
            public string Procedure { get; set; }

            [XmlElement("DataType", Order = 5)]
            public string DataType { get; set; }

            [XmlElement("Scenario", Order = 6)]
            public string Scenario { get; set; }
        }

        /// <summary>
        /// Die zusammengefasste Antwort
        /// </summary>
        public class Response
        {
            /// <summary>
            /// Setters are internal, so only code in this assembly fills the summary. The readers
            /// in this class do not set AbsenderName or EmpfaengerName.
            /// </summary>
            public string RequestId { get; internal set; }

            public string ResponseId { get; internal set; }

            public string AbsenderId { get; internal set; }

            public string AbsenderName { get; internal set; }

            public string EmpfaengerId { get; internal set; }

            public string EmpfaengerName { get; internal set; }

            public eXTraReportType ReportHighestWeight { get; internal set; }

            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            public List<ResponsePackage> Packages { get; internal set; }

            public ResponseError ResponseError { get; internal set; }
        }

        /// <summary>
        /// Die ResponseDetails
        /// </summary>
        [Serializable]
        public class ResponseDetails
        {
            [XmlElement("ResponseID")]
            public RequestResponseId ResponseId { get; set; }

            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Report Report { get; set; }
        }

        /// <summary>
        /// Die Fehlerinformationen einer Antwort
        /// </summary>
        public class ResponseError
        {
            /// <summary>
            /// ErrorReason has a public setter, unlike the other members, which are filled only by
            /// SetResponseError.
            /// </summary>
            public eXTraErrorReason ErrorReason { get; set; }

            public string RequestId { get; internal set; }

            public string ResponseId { get; internal set; }

            /// <summary>
            /// The getter is private, so the time stamp can be set from outside but read only
            /// inside this class.
            /// </summary>
            public string TimeStamp { private get; set; }

            public eXTraReportType ReportHighestWeight { get; internal set; }

            public List<ResponseReportFlags> ReportFlags { get; internal set; }
        }

        /// <summary>
        /// Ein Paket der Antwort
        /// </summary>
        public class ResponsePackage
        {
            public int PackageNummer { get; set; }

            public string RequestId { get; internal set; }

            public string ResponseId { get; internal set; }

            public string AbsenderId { get; internal set; }

            public string EmpfaengerId { get; internal set; }

            public string EmpfaengerName { get; internal set; }

            public eXTraReportType ReportHighestWeight { get; internal set; }

            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            public string Base64CharSequenceString { get; internal set; }

            /// <summary>
            /// Set by the status mapper from the flag weights. The report mapper reads it without
            /// setting it.
            /// </summary>
            public bool IstTechnischerFehler { get; set; }

            public string DateiName { get; internal set; }

            public string DateifolgeNummer { get; internal set; }

            public Crypt.EncryptionType Verschluesselungsverfahren { get; internal set; }

            public Kompressionsverfahren Kompressionsverfahren { get; internal set; }

            public string Encoding { get; set; }
        }

        /// <summary>
        /// Ein Flag des Reports einer Antwort
        /// </summary>
        public class ResponseReportFlags
        {
            public eXTraReportType Weight { get; set; }

            public string Code { get; set; }

            public string Text { get; set; }
        }

        /// <summary>
        /// Der Kontakt des Absenders
        /// </summary>
        [Serializable]
        public class SenderContact
        {
            [XmlElement("Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ContactEndpoint ContactEndpoint { get; set; }
        }

        /// <summary>
        /// Die Id des Absenders oder Empfängers
        /// </summary>
        [Serializable]
        public class SenderReceiverId
        {
            /// <summary>
            /// class defaults to Betriebsnummer. The builders overwrite it only for senders, so
            /// receiver ids always keep the default.
            /// </summary>
            [XmlText]
            public string Id { get; set; }

            [XmlAttribute("class")]
            public string BnIkClassIDType { get; set; } = "Betriebsnummer";
        }

        /// <summary>
        /// Die Dateigrößen einer Transformation
        /// </summary>
        public class Tranformation
        {
            /// <summary>
            /// Byte sizes before and after a transformation. Zero is rejected for packages, and the
            /// builders set them for status and acknowledgement requests.
            /// </summary>
            public long DateiGroesseVorTransformation { get; set; }

            public long DateiGroesseNachTransformation { get; set; }
        }

        /// <summary>
        /// Der TransportBody
        /// </summary>
        [Serializable]
        public class TransportBody
        {
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Die Transportdaten
        /// </summary>
        public class TransportDaten
        {
            /// <summary>
            /// Kompression and Verschluesselung start null. The report path ignores them, but the
            /// status and acknowledgement paths require them and write sizes into them.
            /// </summary>
            public TransportDaten()
            {
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                Application = new Application();
                KontaktEmailAdresse = new EmailAdresse();
            }

            public string RequestId { get; set; }

            public Absender Absender { get; set; }

            public Empfaenger Empfaenger { get; set; }

            public Application Application { get; set; }

            public Kompression Kompression { get; set; }

            public Verschluesselung Verschluesselung { get; set; }

            public EmailAdresse KontaktEmailAdresse { get; set; }
        }

        /// <summary>
        /// Der TransportHeader
        /// </summary>
        [Serializable]
        public class TransportHeader
        {
            /// <summary>
            /// Order keeps the header sequence. TestIndicator is set only for status queries and is
            /// omitted elsewhere. Requests fill RequestDetails only, while answers are read with
            /// both details elements.
            /// </summary>
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 1)]
            public string TestIndicator { get; set; }

            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
            public Absender Absender { get; set; }

            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Empfaenger Empfaenger { get; set; }

            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
            public RequestDetails RequestDetailsTransport { get; set; }

            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
            public ResponseDetails ResponseDetailsTransport { get; set; }
        }

        /// <summary>
        /// Die Verschlüsselungsdaten
        /// </summary>
        public class Verschluesselung : Tranformation
        {
            public Crypt.EncryptionType VerschlueselungsVerfahren { get; set; }
        }

        /// <summary>
        /// Die Quittung (ConfirmationOfReceipt)
        /// </summary>
        [Serializable]
        [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Quittung
        {
            /// <summary>
            /// Serialized as ConfirmationOfReceipt with a single PropertySet of ResponseID values,
            /// at most 1000 per file.
            /// </summary>
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySet { get; set; }

            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return nameSpaces;
            }

            /// <summary>
            /// The schema location is written as an xsi attribute and points to a relative schema
            /// path.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\KomServer-3-ConfirmationOfReceipt-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";
        }

        /// <summary>
        /// Die Empfangsbestätigung
        /// </summary>
        [Serializable]
        public class ConfirmationOfReceipt
        {
            [XmlElement("Property", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public List<Property> Properties { get; set; }

            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public List<PropertySet> PropertySets { get; set; }
        }

        /// <summary>
        /// Eine Eigenschaft
        /// </summary>
        [Serializable]
        public class Property
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlElement("Value")]
            public Value Value { get; set; }
        }

        /// <summary>
        /// Eine Eigenschaftenliste
        /// </summary>
        [Serializable]
        public class PropertySet
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// Each Value becomes a repeated Value element directly inside the PropertySet, with no
            /// wrapper element.
            /// </summary>
            [XmlElement("Value")]
            public List<Value> Values { get; set; }
        }

        /// <summary>
        /// Ein Wert
        /// </summary>
        [Serializable]
        public class Value
        {
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// Die Parameter einer Quittung
        /// </summary>
        public class QuittungsParameter
        {
            public string ResponseId { get; set; }
        }

        /// <summary>
        /// Der MTOM-Request der Quittung
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomQuittung
        {
            /// <summary>
            /// Registers the prefixes used in the written acknowledgement request, so the elements
            /// carry the fixed prefixes instead of generated ones.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xs", "http://www.w3.org/2001/XMLSchema");
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            /// <summary>
            /// Left null by the builder, so no SOAP Header element is written for acknowledgement
            /// requests.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyQuittung Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        /// <summary>
        /// Der Body des Quittungsrequests
        /// </summary>
        public class MtomBodyQuittung
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransportQuittung Transport { get; set; }
        }

        /// <summary>
        /// Der Transport des Quittungsrequests
        /// </summary>
        public class MtomTransportQuittung
        {
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyQuittung TransportBody { get; set; }

            /// <summary>
            /// Acknowledgement and status requests default to version and profile 1.4, while the
            /// answer types default to 1.3.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.4";

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\KomServer-3-request-1.xsd";
        }

        /// <summary>
        /// Der TransportBody des Quittungsrequests
        /// </summary>
        [Serializable]
        public class TransportBodyQuittung
        {
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public MtomData Data { get; set; }
        }

        /// <summary>
        /// Ein Paket des Requests
        /// </summary>
        [Serializable]
        public class PackageRequest
        {
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PackageHeader PackageHeader { get; set; }

            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PackagePlugIns PackagePlugIns { get; set; }

            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PackageMtomBody PackageMtomBody { get; set; }
        }

        /// <summary>
        /// Die RequestDetails eines Pakets
        /// </summary>
        [Serializable]
        public class RequestDetailsPackage
        {
            [XmlElement("RequestID")]
            public RequestResponseId RequestId { get; set; }

            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlElement("Procedure")]
            public string Procedure { get; set; }

            [XmlElement("Scenario")]
            public string Scenario { get; set; }

            [XmlElement("DataType")]
            public string DataType { get; set; } = "http://kommunikationsserver.solratia.de/meldung";
        }

        /// <summary>
        /// Der MTOM-Request zum Senden
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomSenden
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBody Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/ ..\\xsdMtom\\xsd_KomServer_1_request_senden_datenlieferungen_mtom.xsd";
        }

        /// <summary>
        /// Der Body des Sende-Requests
        /// </summary>
        public class MtomBody
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransport Transport { get; set; }
        }

        /// <summary>
        /// Der Transport des Sende-Requests
        /// </summary>
        public class MtomTransport
        {
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// Packages serialize as Package elements inside a TransportBody wrapper, after
            /// TransportHeader.
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public List<PackageRequest> Packages { get; set; }

            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.4";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";
        }

        /// <summary>
        /// Der MTOM-Request der Statusabfrage
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomStatusabfrage
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyStatusabfrage Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        /// <summary>
        /// Der Body der Statusabfrage
        /// </summary>
        public class MtomBodyStatusabfrage
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransportStatusabfrage Transport { get; set; }
        }

        /// <summary>
        /// Der Transport der Statusabfrage
        /// </summary>
        public class MtomTransportStatusabfrage
        {
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public PlugIns TransportPlugIns { get; set; }

            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyStatusabfrage TransportBody { get; set; }

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.4";

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\KomServer-2-request-1.xsd";
        }

        /// <summary>
        /// Der TransportBody der Statusabfrage
        /// </summary>
        [Serializable]
        public class TransportBodyStatusabfrage
        {
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public MtomData Data { get; set; }
        }

        /// <summary>
        /// Die MTOM-Antwort auf das Senden
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomSenden
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public eXTraSoapHeader Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public ResponseMtomBody Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/ ..\\xsdMtom\\xsd_KomServer_2_response_senden_datenlieferungen_mtom.xsd";
        }

        /// <summary>
        /// Der SOAP-Header der Antwort
        /// </summary>
        [Serializable]
        public class eXTraSoapHeader : IXmlSerializable
        {
            /// <summary>
            /// Writes an empty Header element in the SOAP namespace.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteElementString("Header", string.Empty, "http://schemas.xmlsoap.org/soap/envelope/");
            }

            /// <summary>
            /// Moves to the Header descendant and consumes its inner XML, discarding it, so the
            /// header contents are not kept.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                reader.ReadToDescendant("Header", "http://schemas.xmlsoap.org/soap/envelope/");
                reader.ReadInnerXml();
            }

            /// <summary>
            /// Returns null, as IXmlSerializable implementations customarily do.
            /// </summary>
            public XmlSchema GetSchema()
            {
                return null;
            }
        }

        /// <summary>
        /// Der Body der Antwort auf das Senden
        /// </summary>
        public class ResponseMtomBody
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public ResponseMtomTransport Transport { get; set; }
        }

        /// <summary>
        /// Der Transport der Antwort auf das Senden
        /// </summary>
        public class ResponseMtomTransport
        {
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// Answer packages are read from Package elements inside the TransportBody wrapper,
            /// after the TransportHeader.
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 2)]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageMtomResponse> Packages { get; set; }
        }

        /// <summary>
        /// Ein Paket der Antwort
        /// </summary>
        [Serializable]
        public class PackageResponse
        {
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader Header { get; set; }

            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackagePlugIns PackagePlugIns { get; set; }

            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageBody Body { get; set; }
        }

        /// <summary>
        /// Ein MTOM-Paket der Antwort
        /// </summary>
        [Serializable]
        public class PackageMtomResponse
        {
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader Header { get; set; }

            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackagePlugIns PackagePlugIns { get; set; }

            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageMtomBody Body { get; set; }
        }

        /// <summary>
        /// Ein Argument der Abfrage
        /// </summary>
        public class Argument
        {
            [XmlAttribute("property")]
            public string PropertyId { get; set; }

            [XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValue { get; set; }
        }

        /// <summary>
        /// Der Wert eines Arguments
        /// </summary>
        public class PropertyValue
        {
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// Die Abfrage
        /// </summary>
        public class Query
        {
            /// <summary>
            /// IsNullable false means a null list writes no Argument elements at all, which is how
            /// the double-wildcard query stays empty.
            /// </summary>
            [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
            public List<Argument> Argumente { get; set; }
        }

        /// <summary>
        /// Die Statusabfrage (DataRequest)
        /// </summary>
        [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Statusabfrage
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xs", "http://www.w3.org/2001/XMLSchema");
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                return nameSpaces;
            }

            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public Query Query { get; set; }

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\KomServer-2-DataRequest-1.xsd";
        }

        /// <summary>
        /// Die MTOM-Antwort auf die Statusabfrage
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomStatusabfrage
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xreq", "http://www.extra-standard.de/namespace/response/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyResponseStatusabfrage Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        /// <summary>
        /// Der Body der Antwort auf die Statusabfrage
        /// </summary>
        public class MtomBodyResponseStatusabfrage
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public MtomTransportResponseStatusabfrage Transport { get; set; }
        }

        /// <summary>
        /// Der Transport der Antwort auf die Statusabfrage
        /// </summary>
        public class MtomTransportResponseStatusabfrage
        {
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageMtomResponseStatusabfrage> Packages { get; set; }

            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// Defaults only matter for writing. When a file is read, attributes present in it
            /// replace these values.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.3";

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\KomServer-2-response-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";
        }

        /// <summary>
        /// Ein Paket der Antwort auf die Statusabfrage
        /// </summary>
        [Serializable]
        public class PackageMtomResponseStatusabfrage
        {
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader Header { get; set; }

            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackagePlugIns PackagePlugIns { get; set; }

            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageMtomBodyStatusabfrage Body { get; set; }
        }

        /// <summary>
        /// Der Paket-Body der Antwort auf die Statusabfrage
        /// </summary>
        public class PackageMtomBodyStatusabfrage
        {
            /// <summary>
            /// XmlAnyElement keeps each Data element as raw XML, so the status mapper can search it
            /// without a typed Base64 model.
            /// </summary>
            [XmlAnyElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public XmlElement[] AllElements { get; set; }
        }

        /// <summary>
        /// Die MTOM-Antwort auf die Quittung
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomQuittung
        {
            public XmlSerializerNamespaces GetNameSpaces()
            {
                var nameSpaces = new XmlSerializerNamespaces();
                nameSpaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nameSpaces.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                nameSpaces.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                nameSpaces.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                nameSpaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                nameSpaces.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return nameSpaces;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public ResponseQuittungMtomBody Body { get; set; }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        /// <summary>
        /// Der Body der Antwort auf die Quittung
        /// </summary>
        public class ResponseQuittungMtomBody
        {
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public ResponseMtomQuittungTransport Transport { get; set; }
        }

        /// <summary>
        /// Der Transport der Antwort auf die Quittung
        /// </summary>
        public class ResponseMtomQuittungTransport
        {
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/DEUEVGKV/1.3";

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\KomServer-3-response-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";
        }

        /// <summary>
        /// Die Art des Szenarios
        /// </summary>
        public enum ScenarioType
        {
            /// <summary>
            /// Selects the scenario URI in GetScenario; values not listed there give an empty
            /// string.
            /// </summary>
            RequestWithAcknowledgement = 0,
            RequestWithResponse = 1,
        }

        /// <summary>
        /// Die Art des Testindikators
        /// </summary>
        private enum TestIndicatorType
        {
            /// <summary>
            /// Private, used only by the enum overload of GetTestIndicator for status queries.
            /// </summary>
            Testdaten = 0,
            Echtdaten = 1,
        }

        #endregion Datentypen ##################################################################
    }
}
