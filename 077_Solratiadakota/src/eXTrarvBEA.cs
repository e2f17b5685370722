/*
 * Builds eXTra SOAP/MTOM request files for rvBEA and reads the matching response files, using
 * nested classes whose XmlSerializer attributes map them onto XML elements. Three public request
 * builders (acknowledgement, report file, status query) work the same way: they validate the
 * caller's PaketDaten/TransportDaten, build the envelope in a fixed order (transport header first,
 * then plugins where used, then the body) and hand it to Xml.XmlDateiSchreiben. Three public
 * readers check the file, let Xml.ResponseIstEinFehlerbericht decide between an error report and a
 * normal answer, and deserialize the matching envelope type. They then validate it and flatten it
 * into a Response object. Private URI helpers translate the enums for scenario, compression,
 * encryption and test indicator to and from the standard's URIs.
 */
using Solratia.dakota.Enumeration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Solratia.dakota
{
    /// <summary>
    /// Enthält alle Funktionen zum eXTra-Datenaustausch mit rvBEA.
    /// </summary>
    public class eXTrarvBEA
    {
        /// <summary>
        /// das eXTra-Responseszenario
        /// </summary>
        private enum ScenarioType
        {
            /// <summary>
            /// Chosen for the acknowledgement request and the report-file request; GetScenario
            /// turns it into the request-with-acknowledgement scenario URI that is written to
            /// RequestDetails.Scenario.
            /// </summary>
            RequestWithAcknowledgement,
            /// <summary>
            /// Chosen by the status query, whose response brings packages back; GetScenario maps it
            /// to the request-with-response scenario URI.
            /// </summary>
            RequestWithResponse
        }

        /// <summary>
        /// die verschiedenen Ercode-Typen
        /// </summary>
        public enum TestIndicatorType
        {
            /// <summary>
            /// unbekannt
            /// </summary>
            Unbekannt,

            /// <summary>
            /// Testdaten
            /// </summary>
            Testdaten,

            /// <summary>
            /// Echtdaten
            /// </summary>
            Echtdaten
        }

        /// <summary>
        /// Das Verfahren für den Erstattungsantrag
        /// </summary>
        public const string VERFAHREN_ERSTATTUNGSANTRAG = "G131";

        /// <summary>
        /// Das Präfix der ContentId
        /// </summary>
        private const string MTOM_CID_PREFIX = "cid:";

        /// <summary>
        /// der Absender
        /// </summary>
        [Serializable]
        public class Absender
        {
            /// <summary>
            /// ID des Senders
            /// </summary>
            [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string SenderId { get; set; }

            /// <summary>
            /// Wrapper für die Eigenschaft SenderId zur Zuweisung des Mandanten. Wird für die serialisierung ignoriert.
            /// </summary>
            [XmlIgnore]
            public string Id { get; set; }
        }

        /// <summary>
        /// der Algorithmus
        /// </summary>
        [Serializable]
        public class Algorithmus
        {
            /// <summary>
            /// Id des Alogorithmus
            /// </summary>
            [XmlAttribute("id")]
            public string AlgorithmusId { get; set; }
        }

        /// <summary>
        /// die Anwendung
        /// </summary>
        [Serializable]
        public class Application : ICloneable
        {
            /// <summary>
            /// Name des Produktes, z.B. "Dakota-Produkt"
            /// </summary>
            [XmlElement("Product")]
            public string Product { get; set; }

            /// <summary>
            /// Name des Herstellers der Software, z.B. "rvBEA"
            /// </summary>
            [XmlElement("Manufacturer")]
            public string Manufacturer { get; set; }

            /// <summary>
            /// kopiert das Objekt
            /// </summary>
            /// <returns>die Kopie des Objekts</returns>
            public object Clone()
            {
                // MemberwiseClone gives a shallow copy, but Product and Manufacturer are strings,
                // so the copy cannot be changed through the original. The header builders clone
                // TransportDaten.Application so the serialized RequestDetails does not hold the
                // caller's own instance.
                return this.MemberwiseClone();
            }
        }

        /// <summary>
        /// die ByteInformation
        /// </summary>
        [Serializable]
        public class ByteInfo
        {
            /// <summary>
            /// die Bytes
            /// </summary>
            [XmlAttribute("bytes")]
            public string Bytes { get; set; }
        }

        /// <summary>
        /// die Komprimierungsdaten
        /// </summary>
        [Serializable]
        public class Compression
        {
            /// <summary>
            /// Algorithmus der komprimierung
            /// </summary>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            /// <summary>
            /// order der Verschlüsselung
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "1";

            /// <summary>
            /// die Eingabedaten
            /// </summary>
            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            /// <summary>
            /// die Ausgabedaten
            /// </summary>
            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }
        }

        /// <summary>
        /// der ContactEndpoint
        /// </summary>
        [Serializable]
        public class ContactEndpoint
        {
            /// <summary>
            /// Email-Adresssss
            /// </summary>
            [XmlText]
            public string EmailAdresse { get; set; } = "SMTP";

            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("type")]
            public string Version { get; set; } = "SMTP";
        }

        /// <summary>
        /// der Contact
        /// </summary>
        [Serializable]
        public class Contacts
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// der SenderContact
            /// </summary>
            [XmlElement("SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public SenderContact SenderContact { get; set; }
        }

        /// <summary>
        /// die Nutzdaten
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// Base64CharSequencestring
            /// </summary>
            [XmlElement("Base64CharSequence")]
            public string Base64CharSequenceString { get; set; }
        }

        /// <summary>
        /// die DataSource des eXTra-Puglins
        /// </summary>
        [Serializable]
        public class DataSource
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// der DataContainer
            /// </summary>
            [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataContainer DataContainer { get; set; }
        }

        /// <summary>
        /// der Pugin-DataContainer
        /// </summary>
        [Serializable]
        public class DataContainer
        {
            /// <summary>
            /// der Typ
            /// </summary>
            [XmlAttribute("type")]
            public string Type { get; set; }

            /// <summary>
            /// das Erzeugungsdatum
            /// </summary>
            [XmlAttribute("created")]
            public string Erzeugt { get; set; }

            /// <summary>
            /// der Zeichensatz
            /// </summary>
            [XmlAttribute("encoding")]
            public string Encoding { get; set; }

            /// <summary>
            /// der dame des DataContainers {5 Zeichen Kasse}{6 Zeichen Nummer}[{3 Zeichen zusätzliches Feld}]
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// die DataTransforms des eXTra-Puglins
        /// </summary>
        [Serializable]
        public class DataTransforms
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.2";

            /// <summary>
            /// Komprimierungsdaten
            /// </summary>
            [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Compression Compression { get; set; }

            /// <summary>
            /// Verschlüsselungsdaten
            /// </summary>
            [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Encryption Encryption { get; set; }
        }

        /// <summary>
        /// der Empfänger
        /// </summary>
        [Serializable]
        public class Empfaenger
        {
            /// <summary>
            /// ID des Empfängers
            /// </summary>
            [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string ReceiverId { get; set; }

            /// <summary>
            /// Wrapper für die ReceiverId zur Zuweisung des Mandanten. Wird für die Serialisierung ignoriert.
            /// </summary>
            [XmlIgnore]
            public string Id { get; set; }

            /// <summary>
            /// Name des Empfängers
            /// </summary>
            [XmlElement("Name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// der Encryption des eXTra-Puglins
        /// </summary>
        [Serializable]
        public class Encryption
        {
            /// <summary>
            /// Alogorithmn
            /// </summary>
            [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Algorithmus Algorithmus { get; set; }

            /// <summary>
            /// order der Verschlüsselung
            /// </summary>
            [XmlAttribute("order")]
            public string Reihenfolge { get; set; } = "2";

            /// <summary>
            /// die Eingabedaten
            /// </summary>
            [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo InputData { get; set; }

            /// <summary>
            /// die Ausgabedaten
            /// </summary>
            [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ByteInfo OutputData { get; set; }
        }

        /// <summary>
        /// die Kompression
        /// </summary>
        public class Kompression : Tranformation
        {
            /// <summary>
            /// das Kompressionsverfahren
            /// </summary>
            public DakotaConstant.Kompressionsverfahren KompressionsVerfahren { get; set; }
        }

        /// <summary>
        /// der Package-Header
        /// </summary>
        [Serializable]
        public class PackageHeader
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// der Annahmemodus
            /// </summary>
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public string TestIndicator { get; set; }

            /// <summary>
            /// der Absender der Nachricht
            /// </summary>
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Absender Absender { get; set; }

            /// <summary>
            /// der Empfänger der Nachricht
            /// </summary>
            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// die Daten zum Request
            /// </summary>
            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public RequestDetails RequestDetails { get; set; }

            /// <summary>
            /// die Daten zur Response
            /// </summary>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ResponseDetails ResponseDetails { get; set; }
        }

        /// <summary>
        /// der Package-BodyHeader
        /// </summary>
        [Serializable]
        public class PackageBody
        {
            /// <summary>
            /// die Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.0";

            /// <summary>
            /// Nutzdaten die hier enthalten sein können, werden im eXTra-Puglin ausgewertet.
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// die Informationen für das Paket
        /// </summary>
        public class PaketDaten
        {
            /// <summary>
            /// erzeugt eine neue Instanz
            /// </summary>
            public PaketDaten()
            {
                // Absender, Empfaenger and the contact address are created up front so callers can
                // set Id and Adresse directly. Kompression and Verschluesselung stay null and must
                // be supplied, because PaketDatenGueltig rejects a package without them.
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                KontaktEmailAdresse = new EmailAdresse();
                // I7 is one of the four character sets PaketDatenGueltig accepts: I7, I8, ANSI and
                // WIN1252, compared case-insensitively. The value is copied unchanged into the
                // encoding attribute of the DataContainer.
                Encoding = "I7";
            }

            /// <summary>
            /// der Name der Datei mit den verchlüsselten Nutzdaten. Die Nutzdatendatei MUSS mit "E" oder "T" beginnen!
            /// </summary>
            public string VerschluesselteNutzdatenDatei { get; set; }

            /// <summary>
            /// die Dateifolgenummer. Die führenden Nullen müssen mit angegeben werden! z.B. 000001
            /// </summary>
            public string DateifolgeNummer { get; set; }

            /// <summary>
            /// die Komprimierungsdaten
            /// </summary>
            public Kompression Kompression { get; set; }

            /// <summary>
            /// die Verschlüsselungsdaten
            /// </summary>
            public Verschluesselung Verschluesselung { get; set; }

            /// <summary>
            /// die ID der Datei. z.B. UUID -> yyyyMMdd-HHmmss-xxx
            /// </summary>
            public string RequestId { get; set; }

            /// <summary>
            /// der Absender der Daten
            /// </summary>
            public Absender Absender { get; set; }

            /// <summary>
            /// der Empfänger der Daten
            /// </summary>
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// die E-Mail-Adresse des Kontaktes für den Absender
            /// </summary>
            public EmailAdresse KontaktEmailAdresse { get; set; }

            /// <summary>
            /// der Zeichensatz. Z.B. I7/I8
            /// </summary>
            public string Encoding { get; set; }

            /// <summary>
            /// Übermittelnen Datei-Typ: GovernmentCaseData oder InvoiceSupplierData
            /// </summary>
            public string rvBeaTyp { get; set; }
        }

        /// <summary>
        /// Implementierung der Built-In-PlugIns
        /// </summary>
        [Serializable]
        public class PlugIns
        {
            /// <summary>
            /// die Contacts voe eXTra-PlugIns
            /// </summary>
            [XmlElement("Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public Contacts Contacts { get; set; }

            /// <summary>
            /// die DataTransforms des eXTra-Plugins
            /// </summary>
            [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataTransforms DataTransforms { get; set; }

            /// <summary>
            /// die DataSource des eXTra-Plugins
            /// </summary>
            [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public DataSource DataSource { get; set; }
        }

        /// <summary>
        /// die Report-Informationen
        /// </summary>
        public class Report
        {
            /// <summary>
            /// Welchen Schweregrad hat die Meldung? "101"=Fehlerreport, "102"=Erfolgsreport
            /// </summary>
            [XmlAttribute("highestWeight")]
            public string HighestWeight { get; set; }

            /// <summary>
            /// mehrere ReportFlags
            /// </summary>
            [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ReportFlag[] ReportFlags { get; set; }
        }

        /// <summary>
        /// die ReportFlags
        /// </summary>
        public class ReportFlag
        {
            /// <summary>
            /// Welchen Schweregrad hat die Meldung? Erfolg=102, Fehler=101
            /// </summary>
            [XmlAttribute("weight")]
            public string Weight { get; set; }

            /// <summary>
            /// Kodierung
            /// </summary>
            [XmlElement("Code")]
            public string Code { get; set; }

            /// <summary>
            /// Meldung
            /// </summary>
            [XmlElement("Text")]
            public string Text { get; set; }
        }

        /// <summary>
        /// die RequestDetails
        /// </summary>
        [Serializable]
        public class RequestDetails
        {
            /// <summary>
            /// der <c>RequestID</c>-Objekt
            /// </summary>
            [XmlElement("RequestID", Order = 1)]
            public RequestResponseId RequestId { get; set; }

            /// <summary>
            /// Die eindeutige Kennung des Requests für eXTra-Plugins
            /// </summary>
            [XmlIgnore]
            public string ReqId { get; set; }

            /// <summary>
            /// /// Zeitstempel des Pakets im Transportsystem yyyy-MM-ddTHH:mm:ssZ (in UTC): 2006-08-30T16:34:28.757Z
            /// Mit AnnahmeModus= 1=Echt-/2=Testdaten; ONLINE = 2=synchron / BATCH = 1=asynchron; Archivierung= 1=wird von eXTra archiviert / 2=wird nicht von eXTra archiviert
            /// </summary>
            [XmlElement("TimeStamp", Order = 2)]
            public string TimeStamp { get; set; }

            /// <summary>
            /// die Applikation
            /// </summary>
            [XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Application Application { get; set; }

            /// <summary>
            /// das Verfahren
            /// </summary>
            [XmlElement("Procedure", Order = 4)]
            public string Procedure { get; set; }

            /// <summary>
            /// der Datentyp
            /// </summary>
            [XmlElement("DataType", Order = 5)]
            public string DataType { get; set; }

            /// <summary>
            /// das globale Szenario
            /// </summary>
            [XmlElement("Scenario", Order = 6)]
            public string Scenario { get; set; }
        }

        /// <summary>
        /// enthält die Response-Informationen
        /// </summary>
        public class Response
        {
            /// <summary>
            /// die RequestId der Übergabe
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// die ResponseId der Rückgabe
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// die Absender-Id
            /// </summary>
            public string AbsenderId { get; internal set; }

            /// <summary>
            /// der Absender-Name
            /// </summary>
            public string AbsenderName { get; internal set; }

            /// <summary>
            /// die Empfänger-Id
            /// </summary>
            public string EmpfaengerId { get; internal set; }

            /// <summary>
            /// der Empfänger-Name
            /// </summary>
            public string EmpfaengerName { get; internal set; }

            /// <summary>
            /// höchstes (besten) Rückgabe-Weight
            /// </summary>
            public eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// Flags zur Antwort
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            /// <summary>
            /// die Pakete
            /// </summary>
            public List<ResponsePackage> Packages { get; internal set; }

            /// <summary>
            /// der Fehler-Response
            /// </summary>
            public ResponseError ResponseError { get; internal set; }
        }

        /// <summary>
        /// der Response-Details
        /// </summary>
        [Serializable]
        public class ResponseDetails
        {
            /// <summary>
            /// der <c>ResponseiD</c>
            /// </summary>
            [XmlElement("ResponseID")]
            public RequestResponseId ResponseId { get; set; }

            /// <summary>
            /// Zeitstempel des Pakets im Transportsystem yyyy-MM-ddTHH:mm:ssZ (in UTC): 2006-08-30T16:34:28.757Z
            /// </summary>
            [XmlElement("TimeStamp")]
            public string TimeStamp { get; set; }

            /// <summary>
            /// Carries the highest weight and the flags of an answer. ReponseReportGueltig requires
            /// a non-blank HighestWeight and at least one flag with non-blank Code and Text. The
            /// Set… mapping methods convert both weights through EnumFunctions.GetReportEnum.
            /// </summary>
            [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Report Report { get; set; }
        }

        /// <summary>
        /// der Fehlerstatus
        /// </summary>
        public class ResponseError
        {
            /// <summary>
            /// der Fehlergrund
            /// </summary>
            public eXTraErrorReason ErrorReason { get; set; }

            /// <summary>
            /// die RequestId
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// die ResponseID
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// das höchst Weight
            /// </summary>
            public eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// die ReportFlags
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }
        }

        /// <summary>
        /// ein Package zur Antwort
        /// </summary>
        public class ResponsePackage
        {
            /// <summary>
            /// Package-Nummer
            /// </summary>
            public int PackageNummer { get; set; }

            /// <summary>
            /// die RequestId der Übergabe
            /// </summary>
            public string RequestId { get; internal set; }

            /// <summary>
            /// die ResponseId der Rückgabe
            /// </summary>
            public string ResponseId { get; internal set; }

            /// <summary>
            /// die Absender-Id
            /// </summary>
            public string AbsenderId { get; internal set; }

            /// <summary>
            /// die Empfänger-Id
            /// </summary>
            public string EmpfaengerId { get; internal set; }

            /// <summary>
            /// der Empfänger-Name
            /// </summary>
            public string EmpfaengerName { get; internal set; }

            /// <summary>
            /// höchstes (besten) Rückgabe-Weight
            /// </summary>
            public eXTraReportType ReportHighestWeight { get; internal set; }

            /// <summary>
            /// Flags zur Antwort
            /// </summary>
            public List<ResponseReportFlags> ReportFlags { get; internal set; }

            /// <summary>
            /// Base64CharSequencestring
            /// </summary>
            public string Base64CharSequenceString { get; internal set; }

            /// <summary>
            /// der Dateinamen wenn es ein eXTra-Data-Container ist
            /// </summary>
            public string DateiName { get; internal set; }

            /// <summary>
            /// die Dateifolgenummer wenn es ein Data-Container ist
            /// </summary>
            public string DateifolgeNummer { get; internal set; }

            /// <summary>
            /// das Verschlüsselungsverfahren
            /// </summary>
            public Crypt.EncryptionType Verschluesselungsverfahren { get; internal set; }

            /// <summary>
            /// das Kompressionsverfahren
            /// </summary>
            public DakotaConstant.Kompressionsverfahren Kompressionsverfahren { get; internal set; }

            /// <summary>
            /// der Zeichensatz
            /// </summary>
            public string Encoding { get; set; }
        }

        /// <summary>
        /// ReportFlags zur Antwort
        /// </summary>
        public class ResponseReportFlags
        {
            /// <summary>
            /// höchstes (besten) Rückgabe-Weight
            /// </summary>
            public eXTraReportType Weight { get; set; }

            /// <summary>
            /// der Code des Report-Flags
            /// </summary>
            public string Code { get; set; }

            /// <summary>
            /// der Text des Report-Flags
            /// </summary>
            public string Text { get; set; }
        }

        /// <summary>
        /// der Sender-Contact
        /// </summary>
        [Serializable]
        public class SenderContact
        {
            /// <summary>
            /// der ContactEndpoint
            /// </summary>
            [XmlElement("Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
            public ContactEndpoint ContactEndpoint { get; set; }
        }

        /// <summary>
        /// die Transformation
        /// </summary>
        public class Tranformation
        {
            /// <summary>
            /// Dateigröße vor der Transformation
            /// </summary>
            public long DateiGroesseVorTransformation { get; set; }

            /// <summary>
            /// Dateigröße nach der Transformation
            /// </summary>
            public long DateiGroesseNachTransformation { get; set; }
        }

        /// <summary>
        /// der eXTra-Body
        /// </summary>
        [Serializable]
        public class TransportBody
        {
            /// <summary>
            /// die Nutzdaten
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// enthält den Transportbodyheader
        /// </summary>
        [Serializable]
        public class TransportMtomBody
        {
            /// <summary>
            /// die Nutzdaten
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public MtomData MtomData { get; set; }
        }

        /// <summary>
        /// Request-side payload wrapper: Data/Base64CharSequence holds an XOP Include element
        /// instead of inline Base64 text, so the file travels as an MTOM attachment referenced by
        /// its content id.
        /// </summary>
        [Serializable]
        public class MtomData
        {
            [XmlElement("Base64CharSequence")]
            public Base64CharSequence Base64CharSequence { get; set; }
        }

        /// <summary>
        /// Holds the Include element in the XOP include namespace. Its href attribute carries the
        /// id built by GetContentId, that is "cid:" followed by 21 timestamp digits.
        /// </summary>
        [Serializable]
        public class Base64CharSequence
        {
            [XmlElement("Include", Namespace = "http://www.w3.org/2004/08/xop/include")]
            public MtomInclude MtomInclude { get; set; }
        }

        /// <summary>
        /// MTOM-Datei
        /// </summary>
        public class MtomInclude
        {
            /// <summary>
            /// die ContentId
            /// </summary>
            [XmlAttribute("href")]
            public string ContentId { get; set; }

            /// <summary>
            /// der Datei-Name für die ContextId
            /// </summary>
            [XmlIgnore]
            public string FileName { get; set; }
        }

        /// <summary>
        /// die eXTra-Transportdaten
        /// </summary>
        public class TransportDaten
        {
            /// <summary>
            /// erzeugt eine neue Instanz
            /// </summary>
            public TransportDaten()
            {
                // TestIndicator starts as Unbekannt, which GetTestIndicator turns into an empty
                // string. QuittungsRequestParameterGueltig rejects that value.
                // MeldeDateiRequestErzeugen overwrites it from the payload file name, and the
                // status query ignores it and derives the indicator from the procedure.
                TestIndicator = TestIndicatorType.Unbekannt;
                Absender = new Absender();
                Empfaenger = new Empfaenger();
                // Application starts empty. SoftwareInformationsDatenGueltig later requires
                // non-blank Product and Manufacturer before any request is built. The Empfaenger
                // name is optional and is copied into the header as given.
                Application = new Application();
                KontaktEmailAdresse = new EmailAdresse();
            }

            /// <summary>
            /// der Typ der Nutzdaten. Testdaten oder Echtdaten
            /// </summary>
            public TestIndicatorType TestIndicator { get; set; }

            /// <summary>
            /// die ID der Datei. z.B. UUID -> yyyyMMdd-HHmmss-xxx
            /// </summary>
            public string RequestId { get; set; }

            /// <summary>
            /// der Absender der Daten
            /// </summary>
            public Absender Absender { get; set; }

            /// <summary>
            /// der Empfänger der Daten
            /// </summary>
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// die Applikation
            /// </summary>
            public Application Application { get; set; }

            /// <summary>
            /// die E-Mail-Adresse des Kontaktes für den Absender
            /// </summary>
            public EmailAdresse KontaktEmailAdresse { get; set; }
        }

        /// <summary>
        /// der TransportHeader
        /// </summary>
        [Serializable]
        public class TransportHeader
        {
            /// <summary>
            /// der Annahmemodus
            /// </summary>
            [XmlElement("TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 1)]
            public string TestIndicator { get; set; }

            /// <summary>
            /// der Absender der Nachricht
            /// </summary>
            [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
            public Absender Absender { get; set; }

            /// <summary>
            /// der Empfänger der Nachricht
            /// </summary>
            [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
            public Empfaenger Empfaenger { get; set; }

            /// <summary>
            /// Nachrichtendetails
            /// </summary>
            [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
            public RequestDetails RequestDetailsTransport { get; set; }

            /// <summary>
            /// Antwortdetails
            /// </summary>
            [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
            public ResponseDetails ResponseDetailsTransport { get; set; }
        }

        /// <summary>
        /// die Verschlüsselung
        /// </summary>
        public class Verschluesselung : Tranformation
        {
            /// <summary>
            /// das Verschlüsselungsverfahren
            /// </summary>
            public Crypt.EncryptionType VerschlueselungsVerfahren { get; set; }
        }

        /// <summary>
        ///  Quittung der Nachricht
        ///  de-Version hat "xmlns=http://www.extra-standard.de/namespace/message/1" 
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [Serializable()]
        [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Quittung
        {
            /// <summary>
            /// die SchemaLocation
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\03-Bestätigen\\Schema\\DSRV\\request\\eXTra-messages-1.xsd";

            /// <summary>
            /// die Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// der PropertySet
            /// </summary>
            [XmlElement("PropertySet", Order = 2, Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertySet PropertySet { get; set; }

            /// <summary>
            /// liefert die NameSpaces zum Serializer des XML-Objectes
            /// </summary>
            /// <returns><c>XmlSerlializerNamespaces</c></returns>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                // Declares the xsi and xmsg prefixes so the acknowledgement root and its
                // schemaLocation attribute use these prefixes instead of ones generated by
                // XmlSerializer.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

                return ns;
            }
        }

        /// <summary>
        /// der ConfirmationOfReceipt
        /// </summary>
        [Serializable]
        public class ConfirmationOfReceipt
        {
            /// <summary>
            /// die Version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            /// <summary>
            /// der PropertySet
            /// </summary>
            [XmlElement("PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public PropertySet PropertySet { get; set; }
        }

        /// <summary>
        /// die Property
        /// </summary>
        [Serializable]
        public class Property
        {
            /// <summary>
            /// der Name
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// der Wert
            /// </summary>
            [XmlElement("Value")]
            public Value Value { get; set; }
        }

        /// <summary>
        /// der PropertySet
        /// </summary>
        [Serializable]
        public class PropertySet
        {
            /// <summary>
            /// der Name
            /// </summary>
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// die Werte
            /// </summary>
            [XmlElement("Value")]
            public List<Value> Values { get; set; }
        }

        /// <summary>
        /// ein QuittungsParameter
        /// </summary>
        public class QuittungsParameter
        {
            /// <summary>
            /// die ResponseID der Quittung
            /// </summary>
            public string ResponseId { get; set; }
        }

        /// <summary>
        /// der Value
        /// </summary>
        [Serializable]
        public class Value
        {
            /// <summary>
            /// der Wert
            /// </summary>
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// die Quittung
        /// as Element name is the same, ns0 is the prefix.
        /// http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomQuittung
        {
            /// <summary>
            /// The envelope carries an xsi:schemaLocation attribute whose value comes from a
            /// property initializer. It is therefore written on every serialization unless a caller
            /// overwrites it.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";

            /// <summary>
            /// Passed to Xml.XmlDateiSchreiben by QuittungsRequestErzeugen. The prefixes cover
            /// every namespace the acknowledgement envelope can hold, including the message
            /// namespace of ConfirmationOfReceipt.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            /// <summary>
            /// TransportHeaderDerQuittungSetzen leaves this null, and XmlSerializer omits a null
            /// string element, so acknowledgement requests carry no SOAP Header. The report-file
            /// request sets its Header to an empty string and so gets an empty Header element.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            /// <summary>
            /// The Order values keep Header before Body. XmlSerializer requires that either all or
            /// none of a type's element members declare Order; attribute members are outside this
            /// rule.
            /// </summary>
            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyQuittung Body { get; set; }
        }

        /// <summary>
        /// der eXtraMtomBody
        /// </summary>
        public class MtomBodyQuittung
        {
            /// <summary>
            /// Transport sits in the request namespace. TransportHeaderDerQuittungSetzen creates it
            /// together with the header, and TransportBodyDerQuittungSetzen later adds the body
            /// under it.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransportQuittung Transport { get; set; }
        }

        /// <summary>
        /// der eXTra-MTOM-Transport
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        public class MtomTransportQuittung
        {
            /// <summary>
            /// das Profil
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; }

            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// der TransportHeader
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// der TransportBody
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyQuittung TransportBody { get; set; }

            /// <summary>
            /// The transport-level schemaLocation default differs between the acknowledgement,
            /// report-file and status request classes. Each class carries its own value, so the
            /// right schema path follows from the class chosen.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G3-S2G2G5-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        /// enthält den TransportBodyHeader
        /// </summary>
        [Serializable]
        public class TransportBodyQuittung
        {
            /// <summary>
            /// die Nutzdaten mit der Quittung
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataQuittung DataQuittung { get; set; }
        }

        /// <summary>
        /// The chain Data → ElementSequence → ConfirmationOfReceipt mirrors the nesting of the
        /// acknowledgement body. TransportBodyDerQuittungSetzen creates every level in one object
        /// initializer.
        /// </summary>
        [Serializable]
        public class DataQuittung
        {
            [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public ElementSequenceQuittung ElementSequenceQuittung { get; set; }
        }

        [Serializable]
        public class ElementSequenceQuittung
        {
            /// <summary>
            /// The ConfirmationOfReceipt here is the message-namespace element; its PropertySet is
            /// the one QuittungErzeugen filled with the ResponseIds.
            /// </summary>
            [XmlElement("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public ConfirmationOfReceipt ConfirmationOfReceipt { get; set; }
        }

        /// <summary>
        ///  eXTra-Meldungsdatei
        ///  de-Version hat "xmlns=http://www.extra-standard.de/namespace/message/1" 
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomSenden
        {
            /// <summary>
            /// Unlike the acknowledgement and status query envelopes, this one declares no xmsg
            /// prefix. The report-file request contains only header, plugin and include elements
            /// and nothing from the message namespace.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            /// <summary>
            /// TransportHeaderDerMeldeDateiSetzen sets this to string.Empty, so an empty SOAP
            /// Header element is written before Body.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBody Body { get; set; }

            /// <summary>
            /// The envelope-level schemaLocation default names only the SOAP envelope namespace;
            /// the request-schema location is carried separately on MtomTransport.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        /// <summary>
        /// der eXtraMtomBody
        /// </summary>
        public class MtomBody
        {
            /// <summary>
            /// Transport is created by TransportHeaderDerMeldeDateiSetzen.
            /// TransportPluginsDerMeldeDateiSetzen and TransportBodyDerMeldeDateiSetzen then fill
            /// it in that order.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransport Transport { get; set; }
        }

        /// <summary>
        /// der eXTra-MTOM-Transport
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        public class MtomTransport
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// Profile has a fixed rvBEA default and TransportHeaderDerMeldeDateiSetzen does not
            /// set it. The acknowledgement and status transports take their Profile from GetProfile
            /// instead.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/rvBEA/1.0";

            /// <summary>
            /// der TransportHeader
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// optional: PlugIns
            /// </summary>
            [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
            public PlugIns TransportPlugIns { get; set; }

            /// <summary>
            /// der TransportBody
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 3)]
            public TransportMtomBody TransportMtomBody { get; set; }

            /// <summary>
            /// The element Order 1–3 fixes TransportHeader, TransportPlugIns and TransportBody in
            /// that sequence in the output; attributes such as this schemaLocation are written on
            /// the Transport element itself.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G1-S2G3-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        ///  eXTra-Statusabfradedatei
        ///  de-Version hat "xmlns=http://www.extra-standard.de/namespace/message/1" 
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraRequestMtomStatusabfrage
        {
            /// <summary>
            /// The status envelope's schemaLocation default names only the SOAP envelope namespace,
            /// like the other envelope classes.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";

            /// <summary>
            /// Declares xmsg as well, because the status body contains DataRequest, Query and
            /// Control elements in the message namespace.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            /// <summary>
            /// Left null by TransportHeaderDerStatusabfrageSetzen, so the status request is written
            /// without a SOAP Header element.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            /// <summary>
            /// Filled through MtomBodyStatusabfrage.Transport by the header step and then the body
            /// step of StatusabfrageRequestErzeugen.
            /// </summary>
            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyStatusabfrage Body { get; set; }

        }

        /// <summary>
        /// der eXtraMtomBody
        /// </summary>
        public class MtomBodyStatusabfrage
        {
            /// <summary>
            /// The Transport element of the status request, in the request namespace.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public MtomTransportStatusabfrage Transport { get; set; }
        }

        /// <summary>
        /// der eXTra-MTOM-Transport
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        public class MtomTransportStatusabfrage
        {
            /// <summary>
            /// Set from GetProfile(verfahren). A procedure whose part after the first character
            /// equals G131 gets the G131 profile; everything else gets the rvBEA profile.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; }

            /// <summary>
            /// The transport version stays at its 1.4 default; no builder overwrites it.
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// der TransportHeader
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// der TransportBody
            /// </summary>
            [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
            public TransportBodyStatusabfrage TransportBodyStatusabfrage { get; set; }

            /// <summary>
            /// The schemaLocation default points at the status-request schema; the transport
            /// carries header and body only, with no plugins.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/request/1 ..\\Schema/S1G2-S2G1G4-Request/eXTra-request-1.xsd";
        }

        /// <summary>
        /// enthält den TransportBodyHeader
        /// </summary>
        [Serializable]
        public class TransportBodyStatusabfrage
        {
            /// <summary>
            /// die Nutzdaten mit der Statusabfrage
            /// </summary>
            [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataStatusabfrage DataStatusabfrage { get; set; }
        }

        /// <summary>
        /// Nesting Data → ElementSequence → DataRequest for the status query.
        /// TransportBodyDerStatusabfrageSetzen copies Query and MaximumPackages from the standalone
        /// Statusabfrage object into DataRequestQuery.
        /// </summary>
        [Serializable]
        public class DataStatusabfrage
        {

            [XmlElement("ElementSequence", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public DataRequestStatusabfrage DataRequestStatusabfrage { get; set; }
        }

        [Serializable]
        public class DataRequestStatusabfrage
        {
            [XmlElement("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public DataRequestQuery DataRequestQuery { get; set; }
        }

        /// <summary>
        /// Same shape as Statusabfrage without the root attribute and schemaLocation. It has
        /// version 1.3, then Query followed by Control, as fixed by the Order values.
        /// </summary>
        [Serializable]
        public class DataRequestQuery
        {
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public Query Query { get; set; }

            /// <summary>
            /// Serialized as a Control element that wraps the MaximumPackages element, because the
            /// MaximumPackages class itself maps its single string to that inner element.
            /// </summary>
            [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public MaximumPackages MaximumPackages { get; set; }
        }

        /// <summary>
        ///  eXTra-Quittung
        ///  <Envelope xsi:schemaLocation="http://schemas.xmlsoap.org/soap/envelope/ ..\Schema\S1G3-S2G2G5-Response\extra-response-1.xsd" 
        ///     xmlns="http://schemas.xmlsoap.org/soap/envelope/" 
        ///     xmlns:xres="http://www.extra-standard.de/namespace/response/1" 
        ///     xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
        ///     xmlns:xcpt="http://www.extra-standard.de/namespace/components/1" 
        ///     xmlns:xplg="http://www.extra-standard.de/namespace/plugins/1" 
        ///     xmlns:inc="http://www.w3.org/2004/08/xop/include"
        ///  <Transport schemaLocation="http://www.extra-standard.de/namespace/response/1 ..\Schema\S1G3-S2G2G5-Response\eXTra-response-1.xsd" version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0">
        ///  </Transport>
        /// </Envelope> Data
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomQuittung
        {
            /// <summary>
            /// Deserialization target for a non-error acknowledgement response. Only Header and
            /// Body are mapped, and Body.Transport carries only a TransportHeader, since this
            /// answer has no packages.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";

            /// <summary>
            /// The prefix map is only relevant when an instance is written out. When reading,
            /// XmlSerializer matches namespaces regardless of the prefixes used in the file.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public ResponseQuittungMtomBody Body { get; set; }
        }

        /// <summary>
        /// der eXtraMtomBody
        /// </summary>
        public class ResponseQuittungMtomBody
        {
            /// <summary>
            /// The Transport element of the acknowledgement response, in the response namespace.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public ResponseMtomQuittungTransport Transport { get; set; }
        }

        /// <summary>
        /// der eXTra-ResponseITransport
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public class ResponseMtomQuittungTransport
        {
            /// <summary>
            /// der Response-Header
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// The schemaLocation, version and profile defaults only affect writing. On reading,
            /// the values from the file replace them when present.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\Schema/S1G3-S2G2G5-Response/eXTra-response-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/rvBEA/1.0";
        }

        /// <summary>
        ///  eXTra-Response
        ///  <Envelope xsi:schemaLocation="http://schemas.xmlsoap.org/soap/envelope/ ..\xsd\S1G1-S2G3-Response\extra-response-1-envelope.xsd" 
        ///     xmlns="http://schemas.xmlsoap.org/soap/envelope/" 
        ///     xmlns:xres="http://www.extra-standard.de/namespace/response/1" 
        ///     xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
        ///     xmlns:xcpt="http://www.extra-standard.de/namespace/components/1" 
        ///     xmlns:xplg="http://www.extra-standard.de/namespace/plugins/1" 
        ///     xmlns:inc="http://www.w3.org/2004/08/xop/include"
        ///     <Body>
        ///         <Transport schemaLocation="http://www.extra-standard.de/namespace/response/1 ..\xsd\S1G1-S2G3-Response\eXTra-response-1.xsd" version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0">
        ///             <TransportBody>
        ///                 <Package schemaLocation="http://www.extra-standard.de/namespace/response/1 ..\xsd\S1G1-S2G3-Response\eXTra-response-1.xsd" version="1.4">
        ///                 </Package>
        ///             </TransportBody>
        ///         </Transport>
        ///         <inc:Include href="cid:20150928150332744"/>
        ///     </Body>
        ///  </Envelope>
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomSenden
        {
            /// <summary>
            /// The namespace map for the report-file response, declaring the response namespace as
            /// xres. Like the other response maps, it matters only if an instance is serialized.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";

            /// <summary>
            /// Uses eXTraSoapHeader, whose IXmlSerializable implementation handles the Header
            /// element instead of a plain string property.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public eXTraSoapHeader Header { get; set; }

            /// <summary>
            /// Body maps to ResponseMtomBody, whose Transport holds the header and the package list
            /// validated by ReponseSendenGueltig.
            /// </summary>
            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public ResponseMtomBody Body { get; set; }
        }

        /// <summary>
        /// der Soap-Header für ein Response
        /// </summary>
        [Serializable]
        public class eXTraSoapHeader : IXmlSerializable
        {
            /// <summary>
            /// Writes a child element named Header, empty and in the SOAP envelope namespace. The
            /// surrounding Header element itself is emitted by the serializer from the XmlElement
            /// attribute on eXTraResponseMtomSenden.Header.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteElementString("Header", string.Empty, "http://schemas.xmlsoap.org/soap/envelope/");
            }

            /// <summary>
            /// Moves to a Header element below the current position and reads its inner XML. The
            /// returned string is not stored, so header content never reaches the object model.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                reader.ReadToDescendant("Header", "http://schemas.xmlsoap.org/soap/envelope/");
                reader.ReadInnerXml();
            }

            /// <summary>
            /// IXmlSerializable implementations conventionally return null here; no schema is
            /// supplied.
            /// </summary>
            public XmlSchema GetSchema()
            {
                return null;
            }
        }

        /// <summary>
        /// enthält die eXtraMtomBodyResponse
        /// </summary>
        public class ResponseMtomBody
        {
            /// <summary>
            /// The Transport element of the report-file response, in the response namespace.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public ResponseMtomTransport Transport { get; set; }
        }

        /// <summary>
        /// enthält den ResponseMtomTransport
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        public class ResponseMtomTransport
        {
            /// <summary>
            /// die version
            /// </summary>
            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// The profile defaults to rvBEA; when reading, the value from the file replaces it.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/rvBEA/1.0";

            /// <summary>
            /// der Response-Header
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// der Response-Body
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 2)]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageResponse> Packages { get; set; }

            /// <summary>
            /// The schemaLocation default for the report-file response transport; it matters only
            /// when an instance is written.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\S1G1-S2G3-Response/eXTra-response-1.xsd";
        }

        /// <summary>
        /// ein Package
        /// </summary>
        [Serializable]
        public class PackageResponse
        {
            /// <summary>
            /// der Package-Header
            /// </summary>
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader PackageHeader { get; set; }

            /// <summary>
            /// optional: PlugIns
            /// </summary>
            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PlugIns PackagePlugIns { get; set; }

            /// <summary>
            /// der Package-Body
            /// </summary>
            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageBody PackageBody { get; set; }
        }

        /// <summary>
        ///  eXTra-Response
        ///  <Envelope xsi:schemaLocation="http://schemas.xmlsoap.org/soap/envelope/ ..\Schema\S1G2-S2G1G4-Response\extra-response-1.xsd" 
        ///     xmlns="http://schemas.xmlsoap.org/soap/envelope/" 
        ///     xmlns:xres="http://www.extra-standard.de/namespace/response/1" 
        ///     xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
        ///     xmlns:xcpt="http://www.extra-standard.de/namespace/components/1" 
        ///     xmlns:xplg="http://www.extra-standard.de/namespace/plugins/1" 
        ///     xmlns:inc="http://www.w3.org/2004/08/xop/include"
        ///     <Body>
        ///         <Transport schemaLocation="http://www.extra-standard.de/namespace/response/1 ..\Schema\S1G2-S2G1G4-Response\eXTra-response-1.xsd" version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0">
        ///         <TransportHeader>
        ///         </TransportHeader>
        ///             <TransportBody>
        ///                 <Package schemaLocation="http://www.extra-standard.de/namespace/response/1 ..\xsd\S1G1-S2G3-Response\eXTra-response-1.xsd" version="1.4">
        ///                     <PackageHeader></PackageHeader>
        ///                     <PackagePlugIns></PackagePlugIns>
        ///                     <PackageBody></PackageBody>
        ///                 </Package>
        ///         </Transport>
        ///     </Body>
        ///  </Envelope>
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class eXTraResponseMtomStatusabfrage
        {
            /// <summary>
            /// Deserialization target for a non-error status response. Its transport holds packages
            /// whose bodies are read as raw XML.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://schemas.xmlsoap.org/soap/envelope/";

            /// <summary>
            /// The namespace map for this response type. As with the other response types, prefixes
            /// matter only when writing, not for deserialization.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
                ns.Add("xreq", "http://www.extra-standard.de/namespace/response/1");
                ns.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                ns.Add("inc", "http://www.w3.org/2004/08/xop/include");
                return ns;
            }

            /// <summary>
            /// Header is a plain string property on this response type.
            /// </summary>
            [XmlElement("Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 1)]
            public string Header { get; set; }

            /// <summary>
            /// Body leads to MtomTransportResponseStatusabfrage with header and package list.
            /// </summary>
            [XmlElement("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", Order = 2)]
            public MtomBodyResponseStatusabfrage Body { get; set; }
        }

        /// <summary>
        /// der eXtraMtomBody
        /// </summary>
        public class MtomBodyResponseStatusabfrage
        {
            /// <summary>
            /// The Transport element of the status response, in the response namespace.
            /// </summary>
            [XmlElement("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public MtomTransportResponseStatusabfrage Transport { get; set; }
        }

        /// <summary>
        /// der eXTra-ResponesStatusabfrage
        ///  http://www.extra-standard.de/namespace/request/1" -> version="1.4" profile="http://www.extra-standard.de/profile/rvBEA/1.0"
        /// </summary>
        public class MtomTransportResponseStatusabfrage
        {
            /// <summary>
            /// The profile and version defaults are replaced by the file's values when reading.
            /// </summary>
            [XmlAttribute("profile")]
            public string Profile { get; set; } = "http://www.extra-standard.de/profile/rvBEA/1.0";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.4";

            /// <summary>
            /// der Response-Header
            /// </summary>
            [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public TransportHeader TransportHeader { get; set; }

            /// <summary>
            /// TransportBody is read as an array of Package elements into a list of
            /// PackageResponseMtom. ReponseStatusabfrageGueltig and SetResponseStatusabfrage
            /// iterate over it by index to number the packages from 1.
            /// </summary>
            [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            [XmlArrayItem("Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public List<PackageResponseMtom> Packages { get; set; }

            /// <summary>
            /// The schemaLocation default for the status response transport.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/response/1 ..\\Schema/S1G2-S2G1G4-Response/eXTra-response-1.xsd";
        }

        /// <summary>
        /// ein Package
        /// </summary>
        [Serializable]
        public class PackageResponseMtom
        {
            /// <summary>
            /// der Package-Header
            /// </summary>
            [XmlElement("PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageHeader PackageHeader { get; set; }

            /// <summary>
            /// optional: PlugIns
            /// </summary>
            [XmlElement("PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PlugIns PackagePlugIns { get; set; }

            /// <summary>
            /// der Package-Body
            /// </summary>
            [XmlElement("PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
            public PackageMtomBodyStatusabfrage PackageMtomBodyStatusabfrage { get; set; }
        }

        /// <summary>
        /// enthält den PackageBody
        /// </summary>
        public class PackageMtomBodyStatusabfrage
        {
            /// <summary>
            /// XmlAnyElement with name Data and the components namespace captures every matching
            /// child of PackageBody as a raw XmlElement. SetResponseStatusabfrage later takes the
            /// Base64 text from the first of them that has a grandchild node.
            /// </summary>
            [XmlAnyElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
            public XmlElement[] AllElements { get; set; }
        }

        /// <summary>
        ///  eXTra-Statusabfradedatei
        ///  de-Version hat "xmlns=http://www.extra-standard.de/namespace/message/1" 
        ///  https://www.bzst.de/DE/Download/E-Bilanz/downloads_taxonomie/eXTra_Request-Response-Szenarien_24_09_15.pdf?__blob=publicationFile&v=3
        /// </summary>
        [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
        public class Statusabfrage
        {
            /// <summary>
            /// StatusabfrageSetzen fills this object, and TransportBodyDerStatusabfrageSetzen
            /// copies its Query and MaximumPackages into DataRequestQuery. The values therefore
            /// reach the request inside the envelope rather than under this DataRequest root.
            /// </summary>
            [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; } = "http://www.extra-standard.de/namespace/message/1 ..\\Schema/S1G2-S2G1G4-Request/eXTra-messages-1.xsd";

            [XmlAttribute("version")]
            public string Version { get; set; } = "1.3";

            [XmlElement("Query", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
            public Query Query { get; set; }

            [XmlElement("Control", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
            public MaximumPackages MaximumPackages { get; set; }

            /// <summary>
            /// Declares xsi, xmsg and xcpt for writing this DataRequest as its own root.
            /// </summary>
            public XmlSerializerNamespaces GetNameSpaces()
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
                ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
                return ns;
            }
        }

        /// <summary>
        /// A query holds a list of Argument elements; StatusabfrageSetzen adds exactly one.
        /// IsNullable = false means a null entry would not be written as an xsi:nil element.
        /// </summary>
        public class Query
        {
            [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable = false)]
            public List<Argument> Argumente { get; set; }
        }

        /// <summary>
        /// One filter condition on a property. The event and type attributes have defaults,
        /// PropertyId names the property, and StatusabfrageSetzen sets exactly one of EQ or GT. The
        /// unset one is null and is not serialized.
        /// </summary>
        public class Argument
        {
            /// <summary>
            /// The default event attribute names the RequestData event and is written on every
            /// argument.
            /// </summary>
            [XmlAttribute("event")]
            public string Event { get; set; } = "http://www.extra-standard.de/event/RequestData";

            /// <summary>
            /// The type attribute is written as the literal text xs:string.
            /// </summary>
            [XmlAttribute("type")]
            public string Type { get; set; } = "xs:string";

            /// <summary>
            /// StatusabfrageSetzen always sets this to the ResponseID property URI.
            /// </summary>
            [XmlAttribute("property")]
            public string PropertyId { get; set; }

            /// <summary>
            /// EQ carries an exact ResponseID to look up; it is set when the caller passes a
            /// concrete id.
            /// </summary>
            [XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGleich { get; set; }

            /// <summary>
            /// GT carries a lower bound; it is set with "0" when the caller passes "*".
            /// </summary>
            [XmlElement("GT", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public PropertyValue PropertyValueGroesserAls { get; set; }
        }

        /// <summary>
        /// Serialized as the MaximumPackages element inside Control. The value is the decimal
        /// string of the requested maximum, for example 25 → "25".
        /// </summary>
        public class MaximumPackages
        {
            [XmlElement("MaximumPackages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
            public string MaximaleAnzahlPackages { get; set; }
        }

        public class PropertyValue
        {
            /// <summary>
            /// XmlText makes Wert the element's text content, for example an EQ element whose text
            /// is the response id, or a GT element containing 0.
            /// </summary>
            [XmlText]
            public string Wert { get; set; }
        }

        /// <summary>
        /// liefert die ScenarioURI
        /// </summary>
        /// <param name="scenarioType">das Szenario</param>
        /// <returns>den Szenario-URI</returns>
        private string GetScenario(ScenarioType scenarioType)
        {
            // Maps the private scenario enum to its URI. A value outside the two members gives an
            // empty string, which would be written as an empty Scenario element.
            switch (scenarioType)
            {
                case ScenarioType.RequestWithAcknowledgement:
                    return "http://www.extra-standard.de/scenario/request-with-acknowledgement";
                case ScenarioType.RequestWithResponse:
                    return "http://www.extra-standard.de/scenario/request-with-response";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// liefert den Verschlüsselungs-URI
        /// </summary>
        /// <param name="kompressionsverfahren">Kompressionsverfahren</param>
        /// <returns>den URI</returns>
        private string GetCompression(DakotaConstant.Kompressionsverfahren kompressionsverfahren)
        {
            // Unbekannt maps to the NONE compression URI, so "unknown" and "no compression" are
            // written the same way. GetCompression(string) maps NONE back to Unbekannt, which
            // keeps the round trip consistent. Values outside the four cases give an empty
            // algorithm id.
            switch (kompressionsverfahren)
            {
                case DakotaConstant.Kompressionsverfahren.Unbekannt:
                    return "http://www.extra-standard.de/transforms/compression/NONE";
                case DakotaConstant.Kompressionsverfahren.Zip:
                    return "http://www.extra-standard.de/transforms/compression/ZIP";
                case DakotaConstant.Kompressionsverfahren.GZip:
                    return "http://www.extra-standard.de/transforms/compression/GZIP";
                case DakotaConstant.Kompressionsverfahren.JET:
                    return "http://www.extra-standard.de/transforms/compression/JET";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// liefert das Kompressionsverfahren
        /// </summary>
        /// <param name="kompressionsVerfahrenUri">eXTra-URI</param>
        /// <returns>das Kompressionsverfahren</returns>
        private DakotaConstant.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
        {
            // Matches on the URI suffix, case-insensitively, so only the last path segment counts.
            // The leading slash keeps the checks apart: a URI ending in /GZIP ends with "GZIP" but
            // not with "/ZIP", so it reaches the GZip branch. A URI that matches none of them
            // returns the enum's default value.
            if (kompressionsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
                return DakotaConstant.Kompressionsverfahren.Unbekannt;
            if (kompressionsVerfahrenUri.EndsWith("/ZIP", StringComparison.OrdinalIgnoreCase))
                return DakotaConstant.Kompressionsverfahren.Zip;
            if (kompressionsVerfahrenUri.EndsWith("/GZIP", StringComparison.OrdinalIgnoreCase))
                return DakotaConstant.Kompressionsverfahren.GZip;
            if (kompressionsVerfahrenUri.EndsWith("/JET", StringComparison.OrdinalIgnoreCase))
                return DakotaConstant.Kompressionsverfahren.JET;

            // The default value is whichever Kompressionsverfahren member has the value zero;
            // callers receive it for any URI that none of the four suffixes match.
            return default(DakotaConstant.Kompressionsverfahren);
        }

        /// <summary>
        /// liefert den Verschlüsselungs-URI
        /// </summary>
        /// <param name="encryptionType">Verschlüsselungstyp</param>
        /// <returns>den URI</returns>
        private string GetEncryption(Crypt.EncryptionType encryptionType)
        {
            // PEM has a URI here and can be written on the request side.
            // ResponsePackagePlugInsGueltig, however, accepts only NONE and PKCS7 in status
            // responses. Values outside the three cases give an empty algorithm id.
            switch (encryptionType)
            {
                case Crypt.EncryptionType.NONE:
                    return "http://www.extra-standard.de/transforms/encryption/NONE";
                case Crypt.EncryptionType.PKCS7:
                    return "http://www.extra-standard.de/transforms/encryption/PKCS7";
                case Crypt.EncryptionType.PEM:
                    return "http://www.extra-standard.de/transforms/encryption/PEM";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// liefert das Verschlüsselungsverfahren
        /// </summary>
        /// <param name="verschluesselungsVerfahrenUri">eXTra-URI</param>
        /// <returns>das Verschlüsselungsverfahren</returns>
        private Crypt.EncryptionType GetEncryption(string verschluesselungsVerfahrenUri)
        {
            // Uses the same case-insensitive suffix matching as GetCompression(string). "/PKCS7"
            // and "/PEM" cannot both match one URI, so the order of the checks does not change the
            // result.
            if (verschluesselungsVerfahrenUri.EndsWith("/NONE", StringComparison.OrdinalIgnoreCase))
                return Crypt.EncryptionType.NONE;
            if (verschluesselungsVerfahrenUri.EndsWith("/PKCS7", StringComparison.OrdinalIgnoreCase))
                return Crypt.EncryptionType.PKCS7;
            if (verschluesselungsVerfahrenUri.EndsWith("/PEM", StringComparison.OrdinalIgnoreCase))
                return Crypt.EncryptionType.PEM;

            // Any unmatched URI yields default(Crypt.EncryptionType), that is, whichever member
            // has the value zero.
            return default(Crypt.EncryptionType);
        }

        /// <summary>
        /// liefert den TestIndicatorURI
        /// </summary>
        /// <param name="testIndicatorType">der TestIndicator</param>
        /// <returns>den TestIndikatorURI</returns>
        private string GetTestIndicator(TestIndicatorType testIndicatorType)
        {
            // Testdaten maps to the PROCESS test URI and Echtdaten to the NONE test URI. Unbekannt
            // falls to the default branch and yields an empty TestIndicator element, which is why
            // the acknowledgement path insists on one of the two known values.
            switch (testIndicatorType)
            {
                case TestIndicatorType.Testdaten:
                    return "http://www.extra-standard.de/test/PROCESS";
                case TestIndicatorType.Echtdaten:
                    return "http://www.extra-standard.de/test/NONE";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// liefert eine UUID
        /// </summary>
        /// <param name="id">die ID zur Datei</param>
        /// <returns>die UUID</returns>
        public string GetRequestId(string id)
        {
            // Appends the local time as 21 digits after a hyphen: 14 for date and time plus 7
            // fractional-second digits. For example, id "ABC" gives "ABC-" followed by those
            // digits. Two calls within the clock's resolution can return the same string.
            return string.Format(DakotaConstant.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
        }

        #region Response-Validierungen

        /// <summary>
        /// prüft ob im Response-Objekt der Absender gültig ist.
        /// </summary>
        /// <param name="absender">der zu prüfende Absender</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ResponseAbsenderGueltig(Absender absender, out string err)
        {
            // err is cleared first, so a true result always comes with an empty message.
            err = string.Empty;

            // A missing Sender element in the response deserializes to null and is reported here
            // before its id is examined.
            if (absender == null)
            {
                err = "Der Absender wurde nicht angegeben!";
                return false;
            }

            // The response side checks SenderId, the serialized property. AbsenderDatenGueltig on
            // the request side checks the Id wrapper instead, because the request builders copy Id
            // into SenderId.
            if (string.IsNullOrWhiteSpace(absender.SenderId))
            {
                err = "Die Id des Absender wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob im Response-Objekt der Empfänger gültig ist.
        /// </summary>
        /// <param name="empfaenger">der zu prüfende Empfänger</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
        {
            err = string.Empty;

            // A missing Receiver element deserializes to null and is reported here.
            if (empfaenger == null)
            {
                err = "Der Empfänger wurde nicht angegeben!";
                return false;
            }

            // Only ReceiverId is required; the receiver Name may be blank and is later normalized
            // to an empty string by the mapping methods.
            if (string.IsNullOrWhiteSpace(empfaenger.ReceiverId))
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob die ResponseDetails gültig sind
        /// </summary>
        /// <param name="responseDetails">die zu prüfenden Responsedetails</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
        {
            // Every return path assigns err, either directly or through ReponseReportGueltig's out
            // parameter, so no pre-clearing is needed here.
            if (responseDetails == null)
            {
                err = "Die Responsedetails wurden nicht angegeben!";
                return false;
            }

            // Only the presence of the ResponseID object is checked, not its Value. An empty
            // ResponseID element therefore passes.
            if (responseDetails.ResponseId == null)
            {
                err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
                return false;
            }

            // The report check comes last, so a missing ResponseID is reported before any problem
            // in the flags.
            if (!ReponseReportGueltig(responseDetails.Report, out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft ob die PlugIns eine gültige Compression/Encryption enthalten.
        /// </summary>
        /// <param name="plugIns">zu prüfende Daten</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ResponsePackagePlugInsGueltig(PlugIns plugIns, out string err)
        {
            // err starts empty, so the early true return for missing transforms leaves no message.
            err = string.Empty;

            // A package without plugins or without DataTransforms counts as valid and skips every
            // later check, including the DataSource checks. SetResponseStatusabfrage then maps
            // such a package to Unbekannt compression and NONE encryption.
            if (plugIns?.DataTransforms == null)
            {
                return true;
            }

            // Once DataTransforms is present, compression and encryption must each have an
            // element, an Algorithm element and a non-blank id. The compression id itself is not
            // restricted to known URIs.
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

            // The encryption block is checked after compression, so a package missing both reports
            // the compression problem first.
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

            // The encryption URI is converted back to an enum. Only NONE and PKCS7 pass; PEM is
            // rejected with a message naming the URI's last segment, as returned by
            // Helper.GetLastPartOfUrl.
            Crypt.EncryptionType verschluesselungsVerfahren = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
            if (verschluesselungsVerfahren != Crypt.EncryptionType.NONE && verschluesselungsVerfahren != Crypt.EncryptionType.PKCS7)
            {
                err = $"Der Algorithmus \"{Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId)}\" der Encryption wird nicht unterstützt!";
                return false;
            }

            // With transforms present, DataSource and its DataContainer become mandatory, because
            // SetResponseStatusabfrage derives the file name and sequence number from the
            // container name.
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

            // 11 is the 5 name characters plus the 6-digit sequence number that
            // GetDataContainerName builds on the request side. SetResponseStatusabfrage relies on
            // this length for Substring(0, 5) and Substring(5, 6). For example, "T1234000042"
            // passes and the 10-character "T123400004" fails.
            if (plugIns.DataSource.DataContainer.Name.Length < 11)
            {
                err = $"Der Name \"{plugIns.DataSource.DataContainer.Name}\" im DataContainer des PackagePlugIns ist zu kurz!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob im Response-Objekt die Reports gültig sind.
        /// </summary>
        /// <param name="report">der zu prüfende Report</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool ReponseReportGueltig(Report report, out string err)
        {
            // err is cleared first so a successful check returns an empty message.
            err = string.Empty;

            if (report == null)
            {
                err = "Der Report wurde nicht angegeben!";
                return false;
            }

            // HighestWeight is a string here; a non-blank value is enough, and its meaning is
            // resolved later by EnumFunctions.GetReportEnum.
            if (string.IsNullOrWhiteSpace(report.HighestWeight))
            {
                err = "Das HighestWeight zum Report ist leer!";
                return false;
            }

            // A missing flag array and an empty one are reported with different messages, so
            // callers can tell an absent Flag list from a present but empty one.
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

            // Flags are checked in document order and the first blank field stops the loop.
            // Messages count from 1: a blank Code in the second flag gives "Der Code des 2.Flags
            // des Reports ist leer!".
            for (int i = 0; i < report.ReportFlags.Length; i++)
            {
                ReportFlag flag = report.ReportFlags[i];
                if (string.IsNullOrWhiteSpace(flag.Code))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(flag.Text))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// prüft ob im Transportdatenobjekt der TransportHeader gültig ist.
        /// </summary>
        /// <param name="transportDaten">die zu prüfenden Transportdaten</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool TransportDatenSendenGueltig(TransportDaten transportDaten, out string err)
        {
            // Sending additionally requires the contact address object on TransportDaten. The
            // address actually written into the Contacts plugin comes from
            // PaketDaten.KontaktEmailAdresse, which PaketDatenGueltig checks for a non-blank
            // value.
            if (!TransportDatenGueltig(transportDaten, out err)) return false;
            if (transportDaten.KontaktEmailAdresse == null)
            {
                err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// prüft ob im Transportdatenobjekt der TransportHeader gültig ist.
        /// </summary>
        /// <param name="transportDaten">die zu prüfenden Transportdaten</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
        {
            // Checks run in this order: null object, RequestId, sender, receiver, application.
            // Each returns on the first failure, so err always describes the first problem found.
            if (transportDaten == null)
            {
                err = "Die Transportdaten wurden nicht übergeben!";
                return false;
            }

            // RequestId is copied unchanged into RequestDetails/RequestID; GetRequestId can
            // produce a suitable value.
            if (string.IsNullOrWhiteSpace(transportDaten.RequestId))
            {
                err = "Die Request-Id der Transportdaten ist leer!";
                return false;
            }

            // Each helper overwrites err. On success the last one leaves it empty, so a true
            // result carries an empty message.
            if (!AbsenderDatenGueltig(transportDaten.Absender, out err)) return false;
            if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err)) return false;
            if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err)) return false;

            return true;
        }

        /// <summary>
        /// prüft ob im Absender-Objekt der Absender gültig ist.
        /// </summary>
        /// <param name="sender">das zu prüfende Absender-Objekt</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool AbsenderDatenGueltig(Absender sender, out string err)
        {
            // err starts empty so a successful check returns an empty message.
            err = string.Empty;
            if (sender == null)
            {
                err = "Die Absenderdaten wurden nicht angegeben!";
                return false;
            }

            // Checks Id, not SenderId. The header builders copy Absender.Id into SenderId, so Id
            // is the field callers fill.
            if (string.IsNullOrWhiteSpace(sender.Id))
            {
                err = "Die Id des Absenders wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob im Empfänger-Objekt die Empfängerdaten gültig ist.
        /// </summary>
        /// <param name="receiver">das zu prüfende Empfänger-Objekt</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
        {
            // err starts empty so a successful check returns an empty message.
            err = string.Empty;
            if (receiver == null)
            {
                err = "Die Empfängerdaten wurden nicht angegeben!";
                return false;
            }

            // Checks the Id wrapper that the header builders copy into ReceiverId; the receiver
            // name is not required.
            if (string.IsNullOrWhiteSpace(receiver.Id))
            {
                err = "Die Id des Empfängers wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// gibt alle Parameter per Parameter frei
        /// </summary>
        /// <param name="application">die Software-Objekt</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
        {
            // err starts empty so a successful check returns an empty message.
            err = string.Empty;
            if (application == null)
            {
                err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
                return false;
            }

            // Product and Manufacturer are required because the cloned Application is written into
            // RequestDetails of every request kind.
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
        /// setzt die Error-Response in Abhängigkeit eines gefundenen Fehlers
        /// </summary>
        /// <param name="response">der aktuelle Response</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        private static void SetResponseError(Response response, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError)
        {
            // Nothing is created when neither error object is present, so Response.ResponseError
            // stays null for normal answers. Callers can test that property to tell the two cases
            // apart.
            if (responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            // ErrorReason and ReportHighestWeight are fixed to Sonstiges and Undefiniert; only the
            // flags carry the server's details.
            response.ResponseError = new ResponseError
            {
                ErrorReason = eXTraErrorReason.Sonstiges,
                ReportHighestWeight = eXTraReportType.Undefiniert,
                ReportFlags = new List<ResponseReportFlags>()
            };

            // Flags from an eXTra error come from its Report, flags from an XML error from its own
            // ReportFlags. Both feed the same list, eXTra-error flags first, and the
            // null-conditional chains let either part be missing.
            if (responseExtraError?.Report?.ReportFlags != null)
            {
                foreach (ReportFlag flag in responseExtraError.Report.ReportFlags)
                {
                    // The weight string goes through EnumFunctions.GetReportEnum; code and text
                    // are copied unchanged.
                    ResponseReportFlags responseReportFlags = new ResponseReportFlags
                    {
                        Weight = EnumFunctions.GetReportEnum(flag.Weight),
                        Code = flag.Code,
                        Text = flag.Text
                    };

                    response.ResponseError.ReportFlags.Add(responseReportFlags);
                }
            }

            // An XML-error object adds its flags after any eXTra-error flags; the readers pass at
            // most one of the two, so in practice only one loop contributes.
            if (responseXmlError?.ReportFlags != null)
            {
                foreach (ReportFlag flag in responseXmlError.ReportFlags)
                {
                    ResponseReportFlags responseReportFlags = new ResponseReportFlags
                    {
                        Weight = EnumFunctions.GetReportEnum(flag.Weight),
                        Code = flag.Code,
                        Text = flag.Text
                    };

                    response.ResponseError.ReportFlags.Add(responseReportFlags);
                }
            }
        }

        #region Senden

        /// <summary>
        /// liefert den Namen des DataContainer
        /// Regel: in Großbuchstaben umwandeln; ersten 5 Stellen aus dem Dateiname, Angabe der übermittelten Datei innerhalb des Datenpaketes mit 6-stellig fortlaufender Nummerierung.
        /// z.B. der Dateiname ABCDE.XML soll übertragen werden und der Dateier ist der 115. Datei im Paket.
        /// DataContainer-Name = ABCDE000115
        /// </summary>
        /// <param name="datei">der Dateiname</param>
        /// <param name="dateifolgeNummer">die Dateifolgenummer</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns>den DataContainer-Namen</returns>
        private static string GetDataContainerName(string datei, string dateifolgeNummer, out string err)
        {
            // err starts empty. On failure the method returns string.Empty with err describing
            // why.
            err = string.Empty;
            try
            {
                // Path.GetFileName drops the directory part, so only the file name contributes to
                // the container name. A failure from it is caught below and turned into a message.
                string fileName = Path.GetFileName(datei);
                if (fileName != null && fileName.Length > 5)
                {
                    // Example: "t1234xyz.bin" with sequence number "000042" gives "T1234000042".
                    // ToUpper with the invariant culture keeps the result independent of the
                    // machine's locale.
                    return fileName.Substring(0, 5).ToUpper(CultureInfo.InvariantCulture) + dateifolgeNummer;
                }

                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 5 Zeichen.");
            }
            catch (Exception ex)
            {
                // The exception text is appended to the same message prefix as the short-name
                // case, so both failures read alike.
                err = string.Format(DakotaConstant.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
            }

            return string.Empty;
        }
        #endregion
        #endregion

        /// <summary>
        /// generiert die ContentId
        /// 
        /// -> Eindeutige Datensatznummer innerhalb des SOAP-Datenpaketes.
        /// Die DataContentId kann eine beliebige für den Anwender sprechende Datensatznummer sein. Z.B. 19910315052500018
        /// Die ContentId kann dem Datum und/oder einer Uhrzeit entsprechen. CiD Conten Id.
        /// </summary>
        /// <returns>die ContentId</returns>
        public string GetContentId()
        {
            // The content id is "cid:" plus 21 digits of local time down to 100-nanosecond ticks.
            // MeldeDateiRequestErzeugen strips the prefix again for its include list, so the href
            // keeps "cid:" while the list gets the bare digits.
            return string.Format(DakotaConstant.FormatProvider, "{0}{1:yyyyMMddHHmmssfffffff}", MTOM_CID_PREFIX, DateTime.Now);
        }

        /// <summary>
        /// setzt für die Antwortdatei das Quittungsobjekt
        /// </summary>
        /// <param name="quittungen">die Quittungen</param>
        /// <param name="quittung">das Quittungsobjekt</param>
        private static void QuittungErzeugen(IEnumerable<QuittungsParameter> quittungen, out Quittung quittung)
        {
            // quittung starts with an empty PropertySet so it is never null, even when no
            // parameters arrive.
            quittung = new Quittung
            {
                PropertySet = new PropertySet()
            };

            #region PropertySet
            // Named after the ResponseID property. Each ResponseId becomes one Value in input
            // order, and duplicates are kept as separate Values.
            PropertySet propertySet = new PropertySet
            {
                Name = "http://www.extra-standard.de/property/ResponseID",
                Values = new List<Value>()
            };

            foreach (QuittungsParameter parameter in quittungen)
            {
                Value werte = new Value
                {
                    Wert = parameter.ResponseId
                };

                propertySet.Values.Add(werte);
            }

            // Values was created above, so only Count can stop the assignment. With an empty input
            // the empty PropertySet from the start remains. QuittungsRequestParameterGueltig
            // already rejects an empty list.
            if (propertySet.Values == null || propertySet.Values.Count <= 0)
                return;

            quittung.PropertySet = propertySet;
            #endregion
        }

        /// <summary>
        /// erstellt die Quittung
        /// </summary>
        /// <param name="requestDatei">die Antwortdatei</param>
        /// <param name="quittungen">die Quittungen, nach denen gesucht werden soll</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="verfahren">das Verfahren</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool QuittungsRequestErzeugen(string requestDatei, List<QuittungsParameter> quittungen, TransportDaten transportDaten, string verfahren, out string err)
        {
            // The directory result is discarded because only the checks matter here; they cover
            // the file path, the ResponseIds, the transport data and the test indicator.
            if (!QuittungsRequestParameterGueltig(quittungen, requestDatei, transportDaten, out _, out err)) return false;

            // Builds the PropertySet first, since the body step embeds it by reference.
            QuittungErzeugen(quittungen, out Quittung quittung);
            // TransportHeaderDerQuittungSetzen creates the whole envelope through its out
            // parameter, so it must run before TransportBodyDerQuittungSetzen, which writes into
            // Body.Transport.
            TransportHeaderDerQuittungSetzen(out eXTraRequestMtomQuittung eXTraRequestQuittung, transportDaten, verfahren);
            TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, quittung);

            // The namespace map from GetNameSpaces fixes the prefixes in the written file; err
            // carries the writer's message when it fails.
            if(!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestMtomQuittung), eXTraRequestQuittung, out err, eXTraRequestQuittung.GetNameSpaces()))
            {
                //ist die Datei bereits erstellt, ist sie zu löschen
                Helper.LoescheDatei(requestDatei);
                // The method returns false with the writer's err.
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob die Parameter zum Erstellen der Quittung gültig sind.
        /// dient zur Wiederverwendbarkeit des Codes
        /// </summary>
        /// <param name="quittungen">die Responseid</param>
        /// <param name="requestDatei">die Antwortdatei</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="verzeichnis">Verzeichnis der Antwortdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string requestDatei, TransportDaten transportDaten, out string verzeichnis, out string err)
        {
            // verzeichnis is set first so every early return leaves it with a defined value.
            verzeichnis = string.Empty;
            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
                return false;
            }

            // Helper.PathValid decides whether the file name is usable; its failure is reported
            // with the path in the message.
            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            try
            {
                // GetDirectoryName can throw for malformed paths and returns null for a root path.
                // The throw is caught here; the null case fails the check below.
                verzeichnis = Path.GetDirectoryName(requestDatei);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", requestDatei, ex.Message);
                return false;
            }

            // The target directory must already exist; the request file itself is created later by
            // Xml.XmlDateiSchreiben.
            if (string.IsNullOrWhiteSpace(verzeichnis) || !Directory.Exists(verzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", requestDatei);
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

            // Each ResponseId must be non-blank. The message counts from 1, so a blank third entry
            // reads "Die Response-ID der 3. Quittung ist leer!".
            for (int i = 0; i < quittungen.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(quittungen[i].ResponseId))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
                    return false;
                }
            }

            // Transport data are checked after the acknowledgement list, so a bad path or an empty
            // list is reported first.
            if (!TransportDatenGueltig(transportDaten, out err)) return false;

            // Unbekannt is rejected because GetTestIndicator would turn it into an empty
            // TestIndicator element.
            if (transportDaten.TestIndicator != TestIndicatorType.Testdaten && transportDaten.TestIndicator != TestIndicatorType.Echtdaten)
            {
                err = "Der Testindicator wurde nicht angegeben!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// setzt im QuittungsRequest die TransportHeader-Daten
        /// </summary>
        /// <param name="eXTraRequestQuittung">das Quittungsobjekt</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="verfahren">der Dateiname</param>
        private void TransportHeaderDerQuittungSetzen(out eXTraRequestMtomQuittung eXTraRequestQuittung, TransportDaten transportDaten, string verfahren)
        {
            // Profile comes from verfahren and TestIndicator from TransportDaten. Sender and
            // receiver objects are created new, so the header never shares them with the caller.
            eXTraRequestQuittung = new eXTraRequestMtomQuittung
            {
                Body = new MtomBodyQuittung
                {
                    Transport = new MtomTransportQuittung
                    {
                        Profile = GetProfile(verfahren),
                        TransportHeader = new TransportHeader
                        {
                            Absender = new Absender(),
                            Empfaenger = new Empfaenger(),
                            TestIndicator = GetTestIndicator(transportDaten.TestIndicator)
                        }
                    }
                }
            };

            //Sender
            eXTraRequestQuittung.Body.Transport.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
            //Empfänger
            eXTraRequestQuittung.Body.Transport.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
            // The receiver name is copied as given. A null name is omitted from the XML by the
            // serializer.
            eXTraRequestQuittung.Body.Transport.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;
            // The timestamp is local time with a literal ".0Z" appended, for example
            // "…T14:05:09.0Z". Procedure comes from GetProcedure, the data type is
            // ConfirmationOfReceipt, and the scenario is request-with-acknowledgement.
            eXTraRequestQuittung.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = GetProcedure(verfahren),
                DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt",
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
        }

        /// <summary>
        /// setzt im QuittungsRequest die TransportBody-Daten
        /// </summary>
        /// <param name="eXTraRequestQuittung">das Quittungsobjekt</param>
        /// <param name="quittung">das Quittungsobjekt</param>
        private static void TransportBodyDerQuittungSetzen(ref eXTraRequestMtomQuittung eXTraRequestQuittung, Quittung quittung)
        {
            // The body wraps the PropertySet built by QuittungErzeugen by reference, without
            // copying it.
            eXTraRequestQuittung.Body.Transport.TransportBody = new TransportBodyQuittung();
            eXTraRequestQuittung.Body.Transport.TransportBody.DataQuittung = new DataQuittung()
            {
                ElementSequenceQuittung = new ElementSequenceQuittung()
                {
                    ConfirmationOfReceipt = new ConfirmationOfReceipt()
                    {
                        PropertySet = quittung.PropertySet
                    }
                }
            };
        }

        /// <summary>
        /// erstellt die eXTra-Anfrage
        /// </summary>
        /// <param name="paketDaten">die Paketinformationen</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="requestDatei">der Request-Datei-Name</param>
        /// <param name="includes">alle Includes</param>
        /// <param name="err">evtl. Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool MeldeDateiRequestErzeugen(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out List<MulipartInformation> includes, out string err)
        {
            // includes stays null on every failure path and is filled only after the file has been
            // written.
            includes = null;
            if (!MeldeParameterGueltig(paketDaten, transportDaten, requestDatei, out err)) return false;

            // The file name is taken again here; MeldeParameterGueltig has already ensured it
            // starts with T or E.
            string nutzdatenDateiName = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);
            if (string.IsNullOrWhiteSpace(nutzdatenDateiName))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            // Overwrites the TestIndicator on the caller's transportDaten object,
            // case-insensitively: "t…" gives Testdaten and "e0001.xml" gives Echtdaten. The header
            // built below reads this value.
            if (nutzdatenDateiName.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                transportDaten.TestIndicator = TestIndicatorType.Testdaten;
            }
            else if (nutzdatenDateiName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
            {
                transportDaten.TestIndicator = TestIndicatorType.Echtdaten;
            }


            string dataType;

            try
            {
                // GetDataType only concatenates strings. The catch turns any exception into a
                // support message. For example, "GovernmentCaseData" gives the datatypes URI
                // ending in that name.
                dataType = GetDataType(paketDaten.rvBeaTyp);
            }
            catch
            {
                err = "Der Datentyp für rvBEA kann nicht ermittelt werden. Bitte setzen Sie sich mit dem Support in Verbindung!";
                return false;
            }

            // The header step creates the envelope, so it runs first. The plugins step can fail
            // when the payload file's information cannot be read; the body step has no failure
            // path.
            TransportHeaderDerMeldeDateiSetzen(out eXTraRequestMtomSenden eXTraRequestSenden, transportDaten, dataType);

            if (!TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten, out err))
            {
                return false;
            }

            // The body gets a new content id and the full payload path as FileName. FileName is
            // XmlIgnore, so the path never appears in the XML.
            TransportBodyDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten.VerschluesselteNutzdatenDatei);

            // On a write failure the method returns false before includes is filled.
            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestMtomSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
            {
                //ist die Datei bereits erstellt, ist sie zu löschen
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            // Holds one entry whose FileName is the full payload path and whose ContentId is the
            // href without "cid:". The href "cid:X" in the file and the id X in the list therefore
            // refer to the same attachment.
            includes = new List<MulipartInformation>
            {
                new MulipartInformation
                {
                    FileName = eXTraRequestSenden.Body.Transport.TransportMtomBody.MtomData.Base64CharSequence.MtomInclude.FileName,
                    ContentId = eXTraRequestSenden.Body.Transport.TransportMtomBody.MtomData.Base64CharSequence.MtomInclude.ContentId.Replace(MTOM_CID_PREFIX, string.Empty)
                }
            };
            // With the one entry just added, this returns true.
            return includes?.Count > 0;
        }

        /// <summary>
        /// liefert den rvBeaTyp-Namen für das eXTra-Objekt
        /// </summary>
        /// <param name="rvBeaTyp">der rvBeaTyp-Name</param>
        /// <returns>den DataUri für das eXTra-Objekt</returns>
        private string GetDataType(string rvBeaTyp)
        {
            // For example, "InvoiceSupplierData" gives the datatypes URI ending in
            // /InvoiceSupplierData; a null rvBeaTyp leaves just the prefix.
            return "http://www.extra-standard.de/datatypes/" + rvBeaTyp;
        }

        /// <summary>
        /// prüft ob die Parameter zum erstellen der Meldungsdatei gültig sind
        /// </summary>
        /// <param name="paketDaten">die Paketdaten</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="requestDatei">der Dateiname</param>
        /// <param name="err">enthält die Fehlermeldung im Fehlerfall</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool MeldeParameterGueltig(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Package data are checked first, then transport data including the contact object,
            // then the request path. The first failure sets err.
            if (!PaketDatenGueltig(paketDaten, out err)) return false;
            if (!TransportDatenSendenGueltig(transportDaten, out err)) return false;

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft die Paketdaten
        /// </summary>
        /// <param name="paketDaten">die Paketdaten</param>
        /// <param name="err">enthält die Fehlermeldung im Fehlerfall</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool PaketDatenGueltig(PaketDaten paketDaten, out string err)
        {
            if (paketDaten == null)
            {
                err = "Die Paketdaten wurden nicht angegeben!";
                return false;
            }

            // Messages always name package 1, because this request carries exactly one package.
            if (string.IsNullOrWhiteSpace(paketDaten.VerschluesselteNutzdatenDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Nutzdatendatei nicht angegeben!", 1);
                return false;
            }

            // The payload file must exist now, because its name, creation time and content id are
            // used while building the request.
            if (!File.Exists(paketDaten.VerschluesselteNutzdatenDatei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets existiert nicht!", paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            string nutzdatenDateiName = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);
            if (string.IsNullOrWhiteSpace(nutzdatenDateiName))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            // Only the first character is checked, case-insensitively; it later selects Testdaten
            // or Echtdaten.
            if (!nutzdatenDateiName.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !nutzdatenDateiName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets muss mit \"E\" oder \"T\" beginnen!", paketDaten.VerschluesselteNutzdatenDatei, 1);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.DateifolgeNummer))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurde die Dateifolgenummer nicht angegeben!", 1);
                return false;
            }
            // Exactly six characters are required: "000001" passes and "1" fails here. "000000"
            // and "-00001" have six characters but fail the numeric check below, since they parse
            // to 0 and −1.
            if (paketDaten.DateifolgeNummer.Length != 6)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Paket ist nicht zulässig! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!", paketDaten.DateifolgeNummer, 1, 6);
                return false;
            }

            // The number must parse and be at least 1. The string itself, with its leading zeros,
            // is what goes into the container name.
            if (!int.TryParse(paketDaten.DateifolgeNummer, out int dateifolgenummer) || dateifolgenummer < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Paket ist kein Zahl! Die Dateifolgenummer muss eine {2}-stellige Ganzzahl mit führenden Nullen sein!", paketDaten.DateifolgeNummer, 1, 6);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.RequestId))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Request-ID des {0}. Pakets ist leer!", 1);
                return false;
            }

            // Compression and encryption objects are required because the plugin builder reads
            // their method and file sizes without null checks.
            if (paketDaten.Kompression == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Kompressionsdaten nicht angegeben!", 1);
                return false;
            }

            if (paketDaten.Verschluesselung == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden die Verschlüsselungsdaten nicht angegeben!", 1);
                return false;
            }

            // The enum's default value counts as "not set", so the member with value zero cannot
            // be chosen as an encryption method.
            if (paketDaten.Verschluesselung.VerschlueselungsVerfahren == default(Crypt.EncryptionType))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Im {0}. Paket wurden das Verschlüsselungsverfahren nicht angegeben!", 1);
                return false;
            }

            // The inner message from AbsenderDatenGueltig is embedded after a package-specific
            // prefix.
            if (!AbsenderDatenGueltig(paketDaten.Absender, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Absenderdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
                return false;
            }

            if (!EmpfaengerDatenGueltig(paketDaten.Empfaenger, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Empfängerdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
                return false;
            }

            if (paketDaten.KontaktEmailAdresse == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Beim {0}. Paket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", 1);
                return false;
            }

            // Adresse must be non-blank; it becomes the text of the SMTP contact endpoint.
            if (string.IsNullOrWhiteSpace(paketDaten.KontaktEmailAdresse.Adresse))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Pakets ist leer!", 1);
                return false;
            }

            if (string.IsNullOrWhiteSpace(paketDaten.Encoding))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz des {0}. Pakets ist leer!", 1);
                return false;
            }

            // The four allowed names are compared case-insensitively against the enum's ToString
            // values, so "i8" passes while "UTF8" fails.
            if (string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.I7.ToString(), StringComparison.OrdinalIgnoreCase) != 0
                && string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.I8.ToString(), StringComparison.OrdinalIgnoreCase) != 0
                && string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.ANSI.ToString(), StringComparison.OrdinalIgnoreCase) != 0
                && string.Compare(paketDaten.Encoding, DakotaConstant.ZeichensatzAufragssatzdatei.WIN1252.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz \"{0}\" des {1}. Pakets ist nicht zulässig!", paketDaten.Encoding, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// setzt im MeldeDateiRequest die TransportHeader-Daten
        /// </summary>
        /// <param name="eXTraRequestSenden">das Meldedateiobjekt</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="dataType">der Datentyp</param>
        private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestMtomSenden eXTraRequestSenden, TransportDaten transportDaten, string dataType)
        {
            // Header = string.Empty produces an empty SOAP Header element. The Profile comes from
            // MtomTransport's rvBEA default, and the TestIndicator reflects the value just derived
            // from the file name.
            eXTraRequestSenden = new eXTraRequestMtomSenden
            {
                Header = string.Empty,
                Body = new MtomBody
                {
                    Transport = new MtomTransport
                    {
                        TransportHeader = new TransportHeader
                        {
                            Absender = new Absender(),
                            Empfaenger = new Empfaenger(),
                            TestIndicator = GetTestIndicator(transportDaten.TestIndicator)
                        }
                    }
                }
            };

            //Sender
            eXTraRequestSenden.Body.Transport.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
            //Empfänger
            eXTraRequestSenden.Body.Transport.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
            // The receiver name is copied as given; a null name is omitted from the XML.
            eXTraRequestSenden.Body.Transport.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;
            // Procedure is fixed to rvBEA and DataType comes from rvBeaTyp; the timestamp uses the
            // same local-time ".0Z" pattern as the other headers.
            eXTraRequestSenden.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = "rvBEA",
                DataType = dataType,
                Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
            };
        }

        /// <summary>
        /// setzt im MeldeDateiRequest die TransportPlugins-Daten
        /// </summary>
        /// <param name="eXTraRequestSenden">das Meldedateiobjekt</param>
        /// <param name="paketDaten">die Paketdaten</param>
        /// <param name="err">enthält die Fehlermeldung im Fehlerfall</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestMtomSenden eXTraRequestSenden, PaketDaten paketDaten, out string err)
        {
            // Compression writes its URI and the size before transformation as InputData, with
            // order "1" by default. Encryption writes its URI and the size after transformation as
            // OutputData, with order "2". With 10240 and 4096, the attributes read bytes="10240"
            // and bytes="4096". The other two ByteInfo slots stay null and are omitted.
            eXTraRequestSenden.Body.Transport.TransportPlugIns = new PlugIns()
            {
                DataTransforms = new DataTransforms()
                {
                    Compression = new Compression()
                    {
                        Algorithmus = new Algorithmus()
                        {
                            AlgorithmusId = GetCompression(paketDaten.Kompression.KompressionsVerfahren)
                        },
                        InputData = new ByteInfo()
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paketDaten.Kompression.DateiGroesseVorTransformation)
                        }
                    },
                    Encryption = new Encryption()
                    {
                        Algorithmus = new Algorithmus()
                        {
                            AlgorithmusId = GetEncryption(paketDaten.Verschluesselung.VerschlueselungsVerfahren)
                        },
                        OutputData = new ByteInfo()
                        {
                            Bytes = string.Format(DakotaConstant.FormatProvider, "{0}", paketDaten.Verschluesselung.DateiGroesseNachTransformation)
                        }
                    }
                },
                Contacts = new Contacts()
                {
                    SenderContact = new SenderContact()
                    {
                        ContactEndpoint = new ContactEndpoint()
                        {
                            EmailAdresse = paketDaten.KontaktEmailAdresse.Adresse
                        }
                    }
                }
            };

            // The creation time is read in a try block because FileInfo and CreationTime can throw
            // for bad paths or denied access; that failure is the only way this method returns
            // false.
            DateTime dt;
            try
            {
                FileInfo fileInfo = new FileInfo(paketDaten.VerschluesselteNutzdatenDatei);
                dt = fileInfo.CreationTime;
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht gelesen werden! {1}", paketDaten.VerschluesselteNutzdatenDatei, ex.Message);
                return false;
            }

            // The container is of type FILE. Its name is 5 upper-cased file-name characters plus
            // the sequence number, and created is the file's local creation time written with a
            // literal Z.
            eXTraRequestSenden.Body.Transport.TransportPlugIns.DataSource = new DataSource()
            {
                DataContainer = new DataContainer()
                {
                    Type = "http://www.extra-standard.de/container/FILE",
                    Name = GetDataContainerName(paketDaten.VerschluesselteNutzdatenDatei, paketDaten.DateifolgeNummer, out err),
                    Erzeugt = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", dt),
                    Encoding = paketDaten.Encoding //zb I7: 7 Bit mit Umlauten
                }
            };
            // The method returns true once the DataSource has been attached.
            return true;
        }

        /// <summary>
        /// setzt im MeldeDateiRequest die TransportBody-Daten
        /// </summary>
        /// <param name="eXTraRequestSenden">das Meldedateiobjekt</param>
        /// <param name="xmlDatei">die zu versendende Datei</param>
        private void TransportBodyDerMeldeDateiSetzen(ref eXTraRequestMtomSenden eXTraRequestSenden, string xmlDatei)
        {
            // A new content id is made on every call; the full path is stored in the ignored
            // FileName so MeldeDateiRequestErzeugen can report it.
            eXTraRequestSenden.Body.Transport.TransportMtomBody = new TransportMtomBody
            {
                MtomData = new MtomData
                {
                    Base64CharSequence = new Base64CharSequence
                    {
                        MtomInclude = new MtomInclude
                        {
                            ContentId = GetContentId(),
                            FileName = xmlDatei
                        }
                    }
                }
            };
        }

        /// <summary>
        /// erstellt die eXTra-Statusabfrage
        /// </summary>
        /// <param name="requestDatei">die zu erstellende Request-Datei</param>
        /// <param name="responseId">Response-ID</param>
        /// <param name="verfahren">das Verfahren</param>
        /// <param name="maximaleAnzahlAbzurufenderPackages">die maximale Anzahl der Pakete, die eine Antwort liefern soll</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="err">evtl. Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool StatusabfrageRequestErzeugen(string requestDatei, string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, out string err)
        {
            // The flow is: validate, build the Statusabfrage in a try block, then the header step,
            // the body step and the write.
            if (!StatusParameterGueltig(responseId, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten, requestDatei, out err)) return false;

            Statusabfrage statusabfrage;
            try
            {
                // Any exception while filling the query is turned into an err message.
                StatusabfrageSetzen(out statusabfrage, responseId, maximaleAnzahlAbzurufenderPackages);
            }
            catch (Exception ex)
            {
                err = $"Die Statusabfrage kann nicht erzeugt werden! {ex.Message}";
                return false;
            }

            // Header before body, as the header step creates the envelope that the body step
            // fills.
            TransportHeaderDerStatusabfrageSetzen(out eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, verfahren, transportDaten);
            TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, statusabfrage);

            if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestMtomStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
            {
                //ist die Datei bereits erstellt, ist sie zu löschen
                Helper.LoescheDatei(requestDatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// prüft ob die Parameter zum Erstellen der Statusabfradedatei gültig sind
        /// </summary>
        /// <param name="responseId">die Responseid</param>
        /// <param name="verfahren">das Verfahren</param>
        /// <param name="maximaleAnzahlAbzurufenderPackages">die maximale Anzahl der Pakete, die der Server an den Client auf eine Statusabfrage zurückgeben soll.</param>
        /// <param name="transportDaten">die Transportdaten</param>
        /// <param name="requestDatei">die Anfragedatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool StatusParameterGueltig(string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, string requestDatei, out string err)
        {
            // Procedure and response id are checked first, then transport data, then the file
            // path, then the package count. The TestIndicator on TransportDaten is not examined,
            // because the header takes it from the procedure.
            if (!StatusabfrageParameterGueltig(responseId, verfahren, out err)) return false;
            if (!TransportDatenGueltig(transportDaten, out err)) return false;

            if (string.IsNullOrWhiteSpace(requestDatei))
            {
                err = "Die Antwortdatei wurde nicht angegeben!";
                return false;
            }

            if (!Helper.PathValid(requestDatei))
            {
                err = $"Die Datei \"{requestDatei}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
                return false;
            }

            // At least one package must be requested; the number is written unchanged into
            // MaximumPackages.
            if (maximaleAnzahlAbzurufenderPackages < 1)
            {
                err = "Die maximale Anzahl abzurufender Rückmeldungen muss größer als \"0\" sein!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// setzt im MeldeDateiRequest die TransportHeader-Daten
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">das Statusabfrageobjekt</param>
        /// <param name="verfahren">der Dateiname</param>
        /// <param name="transportDaten">die Transportdaten</param>
        private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
        {
            // The test indicator comes from the first letter of verfahren: "T…" gives Testdaten,
            // and everything else, "E…" included, gives Echtdaten.
            eXTraRequestStatusabfrage = new eXTraRequestMtomStatusabfrage
            {
                Body = new MtomBodyStatusabfrage
                {
                    Transport = new MtomTransportStatusabfrage
                    {
                        Profile = GetProfile(verfahren),
                        TransportHeader = new TransportHeader
                        {
                            Absender = new Absender(),
                            Empfaenger = new Empfaenger(),
                            TestIndicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorType.Testdaten : TestIndicatorType.Echtdaten)
                        }
                    }
                }
            };

            //Sender
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
            //Empfänger
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
            // The receiver name is copied as given; a null name is omitted from the XML.
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;
            // DataType is DataRequest and the scenario is request-with-response. Procedure follows
            // the same G131 rule as the profile.
            eXTraRequestStatusabfrage.Body.Transport.TransportHeader.RequestDetailsTransport = new RequestDetails
            {
                RequestId = new RequestResponseId
                {
                    Value = transportDaten.RequestId
                },
                TimeStamp = string.Format(DakotaConstant.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
                Application = (Application)transportDaten.Application.Clone(),
                Procedure = GetProcedure(verfahren),
                DataType = "http://www.extra-standard.de/datatypes/DataRequest",
                Scenario = GetScenario(ScenarioType.RequestWithResponse)
            };
        }

        /// <summary>
        /// liefert den ProfilNamen
        /// </summary>
        /// <param name="verfahren">das Verfahren</param>
        /// <returns>den Profilnamen</returns>
        private static string GetProfile(string verfahren)
        {
            // Substring(1) drops the T/E marker, so "TG131" and "EG131" select the G131 profile.
            // "T*" compares "*" and gets rvBEA. The comparison is case-sensitive, so "Tg131" also
            // gets rvBEA. verfahren needs at least one character.
            if (string.Compare(verfahren.Substring(1), VERFAHREN_ERSTATTUNGSANTRAG, StringComparison.InvariantCulture) == 0)
            {
                return "http://www.extra-standard.de/profile/G131/1.0";
            }

            return "http://www.extra-standard.de/profile/rvBEA/1.0";
        }

        /// <summary>
        /// Uses the same rule as GetProfile: "TG131" gives DeliveryServer in the Procedure element,
        /// and any other procedure gives rvBEA.
        /// </summary>
        private static string GetProcedure(string verfahren)
        {
            if (string.Compare(verfahren.Substring(1), VERFAHREN_ERSTATTUNGSANTRAG, StringComparison.InvariantCulture) == 0)
            {
                return "DeliveryServer";
            }

            return "rvBEA";
        }

        /// <summary>
        /// setzt im MeldeDateiRequest die TransportBody-Daten
        /// </summary>
        /// <param name="eXTraRequestStatusabfrage">das Statusabfrageobjekt</param>
        /// <param name="statusabfrage">die Statusabfrage</param>
        private void TransportBodyDerStatusabfrageSetzen(ref eXTraRequestMtomStatusabfrage eXTraRequestStatusabfrage, Statusabfrage statusabfrage)
        {
            // Query and MaximumPackages are shared by reference with the Statusabfrage built
            // earlier.
            eXTraRequestStatusabfrage.Body.Transport.TransportBodyStatusabfrage = new TransportBodyStatusabfrage()
            {
                DataStatusabfrage = new DataStatusabfrage()
                {
                    DataRequestStatusabfrage = new DataRequestStatusabfrage()
                    {
                        DataRequestQuery = new DataRequestQuery()
                        {
                            Query = statusabfrage.Query,
                            MaximumPackages = statusabfrage.MaximumPackages
                        }
                    }
                }
            };
        }

        /// <summary>
        /// liest die Quittungs-Responsedatei ein.
        /// </summary>
        /// <param name="datei">der Dateiname</param>
        /// <param name="response">der Response</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool LeseQuittungsResponse(string datei, out Response response, out string err)
        {
            // response stays null on every failure path.
            response = null;
            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }
            // GetFileLength reports problems through err, which is checked before the length is
            // used.
            long fileLength = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (fileLength == 0)
            {
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Decides between the error types and the normal acknowledgement type; a failed
            // detection returns false with its err.
            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomQuittung responseQuittung = null;
            object obj;

            if (istFehlerbericht)
            {
                // Three error formats are tried in order: MTOM error envelope, bare eXTra error,
                // XML error. The first that deserializes wins; if all fail, err holds the message
                // of the last attempt.
                if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out obj, out err))
                {
                    responseExtraError = ((eXTraResponseMtomError)obj).MtomBodyError.ExtraError;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    responseExtraError = (eXTraResponseExtraError)obj;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err))
                {
                    responseXmlError = (eXTraResponseXmlError)obj;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A normal answer must deserialize as the acknowledgement envelope, otherwise the
                // reader's err is returned.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomQuittung), out obj, out err))
                {
                    return false;
                }

                responseQuittung = (eXTraResponseMtomQuittung)obj;
            }

            // The validation message is prefixed with "Die Datei ist ungültig!".
            if (!ReponseQuittungGueltig(responseQuittung, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            // Returns true once mapping is done; response then carries either error flags or the
            // header data.
            SetResponseQuittung(responseQuittung, responseExtraError, responseXmlError, out response);

            return true;
        }

        /// <summary>
        /// prüft ob im Response-Objekt die Antwortdaten enthalten sind.
        /// </summary>
        /// <param name="quittungResponse">der zu prüfenden Quittungs-Response</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ReponseQuittungGueltig(eXTraResponseMtomQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            err = string.Empty;
            // All three inputs null means nothing was read; the readers always set at least one,
            // so this guards direct misuse.
            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            // Only a normal acknowledgement is validated; error objects pass unchecked and are
            // mapped as they are.
            if (quittungResponse != null)
            {
                if (!ResponseAbsenderGueltig(quittungResponse.Body.Transport.TransportHeader.Absender, out err)) return false;
                if (!ResponseEmpfaengerGueltig(quittungResponse.Body.Transport.TransportHeader.Empfaenger, out err)) return false;
                if (!ResponseDetailsGueltig(quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err)) return false;
            }

            return true;
        }

        /// <summary>
        /// setzt im Response die gefundenen Fehlerparameter statt des originären Quittungs-Responses
        /// </summary>
        /// <param name="quittungResponse">der aufgelöste Quittungsresponse</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="response">der Response</param>
        private void SetResponseQuittung(eXTraResponseMtomQuittung quittungResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // response is null only when all three inputs are null.
            response = null;

            if (quittungResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            response = new Response();
            // The error part is filled first. For an error report the method then returns with
            // only ResponseError set.
            SetResponseError(response, responseExtraError, responseXmlError);

            if (quittungResponse == null)
            {
                return;
            }

            // The ids come straight from the header. Their presence was checked by
            // ReponseQuittungGueltig, except RequestDetails, which it does not check.
            response.RequestId = quittungResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = quittungResponse.Body.Transport.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = quittungResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId;
            // A blank receiver name is normalized to an empty string so callers never see null
            // here.
            response.EmpfaengerName = string.IsNullOrWhiteSpace(quittungResponse.Body.Transport.TransportHeader.Empfaenger.Name) ? string.Empty : quittungResponse.Body.Transport.TransportHeader.Empfaenger.Name;
            response.ReportHighestWeight = EnumFunctions.GetReportEnum(quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = new List<ResponseReportFlags>();
            // Flags are copied one by one with their weight converted by
            // EnumFunctions.GetReportEnum.
            foreach (ReportFlag flag in quittungResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlags = new ResponseReportFlags
                {
                    Weight = EnumFunctions.GetReportEnum(flag.Weight),
                    Code = flag.Code,
                    Text = flag.Text
                };

                response.ReportFlags.Add(responseReportFlags);
            }
        }

        /// <summary>
        /// liest die SendenResponsedatei ein.
        /// </summary>
        /// <param name="datei">der Dateiname</param>
        /// <param name="response">der Response</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
        {
            // This reader follows the same sequence as LeseQuittungsResponse, with the report-file
            // response type as the normal case.
            response = null;
            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }
            long fileLength = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (fileLength == 0)
            {
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Error detection decides whether the file is read as one of the three error types or
            // as eXTraResponseMtomSenden.
            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomSenden sendenResponse = null;
            object obj;

            if (istFehlerbericht)
            {
                // Error formats are tried in the same order as for the acknowledgement: MTOM
                // envelope, bare eXTra error, XML error.
                if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out obj, out err))
                {
                    responseExtraError = ((eXTraResponseMtomError)obj).MtomBodyError.ExtraError;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    responseExtraError = (eXTraResponseExtraError)obj;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err))
                {
                    responseXmlError = (eXTraResponseXmlError)obj;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A normal answer must deserialize as eXTraResponseMtomSenden, otherwise the
                // reader's err is returned.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomSenden), out obj, out err))
                {
                    return false;
                }

                sendenResponse = (eXTraResponseMtomSenden)obj;
            }

            // Besides the header, this validation checks every package in the transport body.
            if (!ReponseSendenGueltig(sendenResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            SetResponseSenden(sendenResponse, responseExtraError, responseXmlError, out response);

            return true;
        }

        /// <summary>
        /// prüft ob im Response-Objekt die Antwortdaten enthalten sind.
        /// </summary>
        /// <param name="sendenResponse">der zu prüfenden Senden-Response</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ReponseSendenGueltig(eXTraResponseMtomSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            err = string.Empty;
            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (sendenResponse != null)
            {
                if (!ResponseAbsenderGueltig(sendenResponse.Body.Transport.TransportHeader.Absender, out err)) return false;
                if (!ResponseEmpfaengerGueltig(sendenResponse.Body.Transport.TransportHeader.Empfaenger, out err)) return false;
                if (!ResponseDetailsGueltig(sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err)) return false;
                // Each package header needs sender, receiver and response details. Messages count
                // from 1, for example "Das 2. Package ist nicht gültig! …".
                for (int i = 0; i < sendenResponse.Body.Transport.Packages.Count; i++)
                {
                    PackageResponse package = sendenResponse.Body.Transport.Packages[i];

                    if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                    if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                    if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// setzt im Response die gefundenen Fehlerparameter statt des originären Quittungs-Responses
        /// </summary>
        /// <param name="sendenResponse">der aufgelöste Quittungsresponse</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="response">der Response</param>
        private void SetResponseSenden(eXTraResponseMtomSenden sendenResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out Response response)
        {
            // response stays null only when nothing was read.
            response = null;

            if (sendenResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            response = new Response();
            // For error reports the method returns right after this, with only ResponseError
            // filled.
            SetResponseError(response, responseExtraError, responseXmlError);

            if (sendenResponse == null)
            {
                return;
            }

            // Response.Packages is built from the transport header rather than from the package
            // elements read from the file.
            response.Packages = new List<ResponsePackage>();
            response.RequestId = sendenResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = sendenResponse.Body.Transport.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = sendenResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(sendenResponse.Body.Transport.TransportHeader.Empfaenger.Name) ? string.Empty : sendenResponse.Body.Transport.TransportHeader.Empfaenger.Name;
            response.ReportHighestWeight = EnumFunctions.GetReportEnum(sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (ReportFlag flag in sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlags = new ResponseReportFlags
                {
                    Weight = EnumFunctions.GetReportEnum(flag.Weight),
                    Code = flag.Code,
                    Text = flag.Text
                };

                response.ReportFlags.Add(responseReportFlags);
            }

            // The package list of sendenResponse is replaced by an empty list. The single
            // ResponsePackage below, numbered 1, is filled from the transport header's ids, weight
            // and flags and carries an empty Base64 string.
            sendenResponse.Body.Transport.Packages = new List<PackageResponse>();
            ResponsePackage package = new ResponsePackage
            {
                PackageNummer = 1,
                RequestId = sendenResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value,
                ResponseId = sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value,
                AbsenderId = sendenResponse.Body.Transport.TransportHeader.Absender.SenderId,
                EmpfaengerId = sendenResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId,
                ReportHighestWeight = EnumFunctions.GetReportEnum(sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight),
                ReportFlags = new List<ResponseReportFlags>(),
                Base64CharSequenceString = string.Empty
            };

            // The flags are converted again, so the package and the response hold separate
            // ResponseReportFlags objects with equal values.
            foreach (ReportFlag flag in sendenResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlags = new ResponseReportFlags
                {
                    Weight = EnumFunctions.GetReportEnum(flag.Weight),
                    Code = flag.Code,
                    Text = flag.Text
                };

                package.ReportFlags.Add(responseReportFlags);
            }

            response.Packages.Add(package);
        }

        /// <summary>
        /// liest die StatusResponsedatei ein.
        /// </summary>
        /// <param name="datei">der Dateiname</param>
        /// <param name="response">der Response</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
        {
            // This reader follows the same sequence as the other two readers, with the status
            // response type as the normal case.
            response = null;
            if (!File.Exists(datei))
            {
                err = $"Die Datei \"{datei}\" existiert nicht!";
                return false;
            }
            long fileLength = Helper.GetFileLength(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (fileLength == 0)
            {
                err = $"Die Datei \"{datei}\" ist leer!";
                return false;
            }

            // Error detection selects between the error types and eXTraResponseMtomStatusabfrage.
            bool istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            eXTraResponseExtraError responseExtraError = null;
            eXTraResponseXmlError responseXmlError = null;
            eXTraResponseMtomStatusabfrage statusabfrageResponse = null;
            object obj;

            if (istFehlerbericht)
            {
                // The same three error formats are tried in the same order as in the other
                // readers.
                if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomError), out obj, out err))
                {
                    responseExtraError = ((eXTraResponseMtomError)obj).MtomBodyError.ExtraError;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseExtraError), out obj, out err))
                {
                    responseExtraError = (eXTraResponseExtraError)obj;
                }
                else if (Xml.XmlDateiLesen(datei, typeof(eXTraResponseXmlError), out obj, out err))
                {
                    responseXmlError = (eXTraResponseXmlError)obj;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A normal answer must deserialize as the status response envelope.
                if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseMtomStatusabfrage), out obj, out err))
                {
                    return false;
                }

                statusabfrageResponse = (eXTraResponseMtomStatusabfrage)obj;
            }

            // Validation here additionally covers each package's plugins.
            if (!ReponseStatusabfrageGueltig(statusabfrageResponse, responseExtraError, responseXmlError, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            // The file path is passed so the mapping step can look for package files stored next
            // to it.
            SetResponseStatusabfrage(statusabfrageResponse, responseExtraError, responseXmlError, datei, out response, out err);

            return true;
        }

        /// <summary>
        /// prüft ob im Response-Objekt die Antwortdaten enthalten sind.
        /// </summary>
        /// <param name="statusabfrageResponse">der zu prüfenden Response</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="err">die Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private bool ReponseStatusabfrageGueltig(eXTraResponseMtomStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, out string err)
        {
            err = string.Empty;
            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null)
            {
                err = "Der Response wurde nicht angegeben.";
                return false;
            }

            if (statusabfrageResponse != null)
            {
                if (!ResponseAbsenderGueltig(statusabfrageResponse.Body.Transport.TransportHeader.Absender, out err)) return false;
                if (!ResponseEmpfaengerGueltig(statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger, out err)) return false;
                if (!ResponseDetailsGueltig(statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport, out err)) return false;
                // Each package is checked for sender, receiver, details and plugins, and the first
                // failure is reported with its 1-based package number.
                for (int i = 0; i < statusabfrageResponse.Body.Transport.Packages.Count; i++)
                {
                    PackageResponseMtom package = statusabfrageResponse.Body.Transport.Packages[i];

                    if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                    if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                    if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                    // The plugin check ensures that, when transforms exist, the container name has
                    // at least 11 characters and both algorithm ids are set;
                    // SetResponseStatusabfrage relies on this.
                    if (!ResponsePackagePlugInsGueltig(package.PackagePlugIns, out err))
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// setzt im Response die gefundenen Fehlerparameter statt des originären Quittungs-Responses
        /// </summary>
        /// <param name="statusabfrageResponse">der aufgelöste Quittungsresponse</param>
        /// <param name="responseExtraError">der erkannte extra-Fehler</param>
        /// <param name="responseXmlError">der erkannte Xml-Fehler</param>
        /// <param name="responseFile">der Response</param>
        /// <param name="response">der Response</param>
        /// <param name="err">Fehlermeldung</param>
        private void SetResponseStatusabfrage(eXTraResponseMtomStatusabfrage statusabfrageResponse, eXTraResponseExtraError responseExtraError, eXTraResponseXmlError responseXmlError, string responseFile, out Response response, out string err)
        {
            response = null;
            err = string.Empty;
            if (statusabfrageResponse == null && responseExtraError == null && responseXmlError == null)
            {
                return;
            }

            // For error reports only ResponseError is filled and the method returns below.
            response = new Response();
            SetResponseError(response, responseExtraError, responseXmlError);

            if (statusabfrageResponse == null)
            {
                return;
            }

            // Transport-level data fill the Response itself; each package then becomes a
            // ResponsePackage.
            response.Packages = new List<ResponsePackage>();
            response.RequestId = statusabfrageResponse.Body.Transport.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = statusabfrageResponse.Body.Transport.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger.ReceiverId;
            response.EmpfaengerName = string.IsNullOrWhiteSpace(statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponse.Body.Transport.TransportHeader.Empfaenger.Name;
            response.ReportHighestWeight = EnumFunctions.GetReportEnum(statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (ReportFlag flag in statusabfrageResponse.Body.Transport.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                ResponseReportFlags responseReportFlags = new ResponseReportFlags
                {
                    Weight = EnumFunctions.GetReportEnum(flag.Weight),
                    Code = flag.Code,
                    Text = flag.Text
                };

                response.ReportFlags.Add(responseReportFlags);
            }

            // Packages are numbered from 1 in document order; the number also selects the package
            // file below.
            for (int i = 0; i < statusabfrageResponse.Body.Transport.Packages.Count; i++)
            {
                PackageResponseMtom package = statusabfrageResponse.Body.Transport.Packages[i];

                // Ids, names and weights come from the package header. Encoding is read through
                // null-conditionals because plugins may be absent.
                ResponsePackage responsePackage = new ResponsePackage
                {
                    PackageNummer = i + 1,
                    RequestId = package.PackageHeader.RequestDetails.RequestId.Value,
                    ResponseId = package.PackageHeader.ResponseDetails.ResponseId.Value,
                    AbsenderId = package.PackageHeader.Absender.SenderId,
                    EmpfaengerId = package.PackageHeader.Empfaenger.ReceiverId,
                    EmpfaengerName = string.IsNullOrWhiteSpace(package.PackageHeader.Empfaenger.Name) ? string.Empty : package.PackageHeader.Empfaenger.Name,
                    ReportHighestWeight = EnumFunctions.GetReportEnum(package.PackageHeader.ResponseDetails.Report.HighestWeight),
                    ReportFlags = new List<ResponseReportFlags>(),
                    Encoding = package?.PackagePlugIns?.DataSource?.DataContainer?.Encoding
                };

                foreach (ReportFlag flag in package.PackageHeader.ResponseDetails.Report.ReportFlags)
                {
                    ResponseReportFlags responseReportFlags = new ResponseReportFlags
                    {
                        Weight = EnumFunctions.GetReportEnum(flag.Weight),
                        Code = flag.Code,
                        Text = flag.Text
                    };

                    responsePackage.ReportFlags.Add(responseReportFlags);
                }


                // Starts empty so a package without a usable Data element still has a non-null
                // string.
                responsePackage.Base64CharSequenceString = string.Empty;
                if (package?.PackageMtomBodyStatusabfrage?.AllElements != null)
                {
                    foreach (XmlElement element in package.PackageMtomBodyStatusabfrage.AllElements)
                    {
                        // The first Data element (name compared case-insensitively) whose first
                        // child has a child wins. For
                        // <Data><Base64CharSequence>text</Base64CharSequence></Data> the result is
                        // "text".
                        if (string.Compare(element.LocalName, "Data", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (element.FirstChild?.FirstChild != null)
                            {
                                responsePackage.Base64CharSequenceString = element.FirstChild.FirstChild.InnerText;
                                break;
                            }
                        }
                    }
                }

                byte[] data = null;
                // A package file is looked for next to the response file, for example
                // "antwort.xml" with package 2 gives "antwort.xml_2.bin".
                string packageFile = responseFile + string.Format("_{0}.bin", responsePackage.PackageNummer);
                // The file is used only if it exists, is non-empty and its length could be read
                // without error.
                if (File.Exists(packageFile) && Helper.GetFileLength(packageFile, out err) > 0 && string.IsNullOrWhiteSpace(err))
                {
                    //Fall für Package-Ordner, der bereits entpackt wurde. 
                    //Dann würde die Base64CharSequenceString keinen Wert haben!!!
                    data = File.ReadAllBytes(packageFile);
                }

                if (data != null)
                {
                    // Bytes from the package file replace any inline Base64 text, so the file
                    // takes precedence.
                    responsePackage.Base64CharSequenceString = Common.Base64.ToBase64(data);
                }

                #region Erstattungsantrag
                // With a container name of at least 11 characters, "T1234000042" for package 1
                // gives DateiName "T1234001" and DateifolgeNummer "000042". Without
                // DataTransforms, compression and encryption fall back to Unbekannt and NONE.
                if (!string.IsNullOrWhiteSpace(package.PackagePlugIns?.DataSource?.DataContainer?.Name) && package.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
                {
                    responsePackage.DateiName = string.Format(DakotaConstant.FormatProvider, "{0}{1:000}", package.PackagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), i + 1);
                    responsePackage.DateifolgeNummer = package.PackagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);
                    responsePackage.Kompressionsverfahren = package.PackagePlugIns.DataTransforms == null ? DakotaConstant.Kompressionsverfahren.Unbekannt : GetCompression(package.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
                    responsePackage.Verschluesselungsverfahren = package.PackagePlugIns.DataTransforms == null ? Crypt.EncryptionType.NONE : GetEncryption(package.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
                }
                else
                {
                    // Without a usable container name, DateiName and DateifolgeNummer stay null;
                    // only the methods are set.
                    responsePackage.Kompressionsverfahren = DakotaConstant.Kompressionsverfahren.Unbekannt;
                    responsePackage.Verschluesselungsverfahren = Crypt.EncryptionType.NONE;
                }

                // A null or non-numeric sequence number becomes "999999". This happens in the else
                // branch, or for "T1234ABCDEF", whose characters 6–11 are "ABCDEF".
                if (!int.TryParse(responsePackage.DateifolgeNummer, out _))
                {
                    responsePackage.DateifolgeNummer = "".PadRight(6, '9');
                }
                #endregion

                // Packages are added in document order, matching PackageNummer.
                response.Packages.Add(responsePackage);
            }
        }

        /// <summary>
        /// prüft ob die Parameter für die Statusabfrage gültig sind
        /// </summary>
        /// <param name="responseId">Response-ID</param>
        /// <param name="verfahren">das Verfahren</param>
        /// <param name="err">evtl. Fehlermeldung</param>
        /// <returns><c>true</c> bei Erfolg</returns>
        private static bool StatusabfrageParameterGueltig(string responseId, string verfahren, out string err)
        {
            err = string.Empty;

            // "*" is allowed as a response id and later turns into a greater-than-0 query; any
            // other non-blank text is used as an exact match.
            if (string.IsNullOrWhiteSpace(responseId))
            {
                err = "Die Response-ID wurde nicht angegeben!";
                return false;
            }

            if (string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) == 0 && responseId.Length != 1)
            {
                err = $"Die Response-ID \"{responseId}\" ist ungültig!";
                return false;
            }

            // verfahren is required because its first letter selects the test indicator and the
            // rest selects profile and procedure.
            if (string.IsNullOrWhiteSpace(verfahren))
            {
                err = "Das Verfahren wurde nicht angegeben!";
                return false;
            }

            // "T*" and "E*" are matched case-insensitively and pass here with their two
            // characters.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (verfahren.Length != 2)
                {
                    err = $"Das Verfahren \"{verfahren}\" ist ungültig!";
                    return false;
                }
            }

            // Any other procedure needs at least four characters: "TG13" passes and "EG1" fails.
            if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0
                && verfahren.Length < 4)
            {
                err = $"Das Verfahren \"{verfahren}\" ist ungültig!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// setzt die Statusabfrage
        /// </summary>
        /// <param name="statusabfrage">die Statusabfrage</param>
        /// <param name="responseId">Response-ID</param>
        /// <param name="maximaleAnzahlAbzurufenderPackages">die maximalen Anzahl abzurufender Packages</param>
        private static void StatusabfrageSetzen(out Statusabfrage statusabfrage, string responseId, int maximaleAnzahlAbzurufenderPackages)
        {
            // MaximumPackages is the decimal form of the count, for example 25 → "25";
            // StatusParameterGueltig has ensured it is at least 1.
            statusabfrage = new Statusabfrage
            {
                Query = new Query
                {
                    Argumente = new List<Argument>()
                },
                MaximumPackages = new MaximumPackages
                {
                    MaximaleAnzahlPackages = maximaleAnzahlAbzurufenderPackages.ToString()
                }
            };

            // "*" gives a GT "0" condition on the ResponseID property, so every response with an
            // id above 0 is requested. Any other id gives an EQ condition, for example EQ "4711".
            Argument argument = string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) != 0
                ? new Argument
                {
                    PropertyId = "http://www.extra-standard.de/property/ResponseID",
                    PropertyValueGleich = new PropertyValue()
                    {
                        Wert = responseId
                    }
                }
                : new Argument
                {
                    PropertyId = "http://www.extra-standard.de/property/ResponseID",
                    PropertyValueGroesserAls = new PropertyValue()
                    {
                        Wert = "0"
                    }
                };
            // The query carries exactly this one argument.
            statusabfrage.Query.Argumente.Add(argument);
        }
    }
}
