/*
 * Builds and reads the XML messages exchanged with a communication server. It builds three
 * requests: a registration request that embeds already encrypted payload files as packages, a
 * status query request, and a receipt request that acknowledges response ids. It also turns the
 * server's responses, or its error reports, into flat Response objects. Each public builder first
 * runs a chain of ...Gueltig checks that stop at the first failure with a German message in err,
 * then fills the nested serializable types header first, then plug-ins, then body, and writes the
 * result with Xml.XmlDateiSchreiben, deleting the output file if that write fails. The status and
 * receipt builders write an inner XML file, can encrypt it in place, record its sizes on the
 * caller's TransportDaten, embed it as Base64 and delete it. Enum values and algorithm URIs are
 * translated in both directions, going back by case-insensitive suffix matching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota
{
  /// <summary>
  /// The class declares no instance state of its own; every method works on its arguments and on
  /// the nested message types below. The request builders do write file sizes into the Kompression
  /// and Verschluesselung objects of the TransportDaten they receive, so those objects are shared
  /// with the caller and change across calls.
  /// </summary>
  public class eXTraKomServer
  {
    #region Enumerations


    /// <summary>
    /// Chooses between test and live data for the status query header.
    /// GetTestIndicator(TestIndicatorEnum) maps Testdaten to the URI ending in PROCESS and
    /// Echtdaten to the URI ending in NONE.
    /// </summary>
    private enum TestIndicatorEnum
    {
      Testdaten = 0,
      Echtdaten = 1
    }

    /// <summary>
    /// Selects the scenario URI written into RequestDetails. The registration and receipt requests
    /// use RequestWithAcknowledgement, and the status query uses RequestWithResponse.
    /// </summary>
    public enum ScenarioEnum
    {
      RequestWithAcknowledgement = 0,
      RequestWithResponse = 1
    }

    /// <summary>
    /// Weight of a report or of a single flag, derived by GetReportEnum from the suffix of a weight
    /// string. UnbekannterFehler is both the fallback for an unmatched suffix and the default value
    /// 0, so a zero-initialized ReportEnum reads as an unknown error.
    /// </summary>
    public enum ReportEnum
    {
      UnbekannterFehler = 0,
      Ok = 1,
      Information = 2,
      Warnung = 3,
      Fehler = 4
    }

    /// <summary>
    /// Reason of an error report, derived by GetReasonEnum from the suffix of the Reason text.
    /// UnbekannterFehler, value 0, stands for anything that matches no known suffix.
    /// </summary>
    public enum ReasonEnum
    {
      UnbekannterFehler = 0,
      DienstIstTemporaerNichtVerfuegbar = 1,
      DienstIstNichtVerfuegbar = 2,
      DienstFehler = 3,
      UngueltigeAnfrage = 4,
      UnspezifischerFehler = 5
    }

    #endregion




    #region Publics

    /// <summary>
    /// Common prefix of the encryption algorithm URIs. GetEncryption spells its URIs out as full
    /// literals rather than appending to this constant.
    /// </summary>
    public const string EncryptionAlgorithmId = "http://www.extra-standard.de/transforms/encryption/";

    /// <summary>
    /// Public identification of the specification that governs the encryption interface: a
    /// reference value and its human-readable title.
    /// </summary>
    public const string EncryptionAlgorithmusSpecifikationUrl = "http://www.gkv-datenaustausch.de";
    public const string EncryptionAlgorithmusSpecifikationName = "Security-Schnittstelle fuer den Datenaustausch im Gesundheitswesen";

    /// <summary>
    /// Maps a scenario to its URI. A value outside the enum, for example (ScenarioEnum)5, falls to
    /// the default branch and yields an empty string, which the serializer would then write as an
    /// empty Scenario element.
    /// </summary>
    public string GetScenario(ScenarioEnum scenarioEnum)
    {
      switch (scenarioEnum)
      {
        case ScenarioEnum.RequestWithAcknowledgement:
          return "http://www.extra-standard.de/scenario/request-with-acknowledgement";
        case ScenarioEnum.RequestWithResponse:
          return "http://www.extra-standard.de/scenario/request-with-response";
        default:
          return string.Empty;
      }
    }

    #region Tranformationen

    /// <summary>
    /// Wrapper holding the compression and encryption plug-in elements, used as
    /// PlugIns.DataTransforms in both requests and responses. Both child elements live in the
    /// plug-ins namespace, which the root types' GetNameSpaces methods map to the xplg prefix.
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
    /// Base type that records a file's size before and after one transformation step. The request
    /// builders copy these two numbers into the InputData and OutputData byte attributes of the
    /// matching plug-in element.
    /// </summary>
    public class Tranformation
    {
      /// <summary>
      /// Sizes are in bytes. For receipt and status requests they come from Helper.GetFileLength;
      /// for registration packages the caller supplies them, and PaketDatenGueltig rejects a value
      /// of 0.
      /// </summary>
      public long DateiGroesseVorTransformation { get; set; }
      public long DateiGroesseNachTransformation { get; set; }
    }

    /// <summary>
    /// Compression step together with its method. GetCompression(Kompressionsverfahren) turns
    /// KompressionsVerfahren into the algorithm id URI.
    /// </summary>
    public class Kompression : Tranformation
    {
      public Konstanten.Kompressionsverfahren KompressionsVerfahren { get; set; }
    }

    /// <summary>
    /// Encryption step together with its method. PaketDatenGueltig and StatusParameterGueltig both
    /// reject VerschluesselungsverfahrenEnum.None here.
    /// </summary>
    public class Verschluesselung : Tranformation
    {
      public VerschluesselungsverfahrenEnum VerschlueselungsVerfahren { get; set; }
    }

    #endregion




    #endregion




    #region Privates


    /// <summary>
    /// Maps a compression method to its algorithm URI: Unkomprimiert gives the NONE form, and Zip,
    /// Gzip and Jet give their own forms. Any other member, including None, gives an empty string,
    /// which ends up as an empty id attribute on the Algorithm element.
    /// </summary>
    private string GetCompression(Konstanten.Kompressionsverfahren kompressionsverfahren)
    {
      switch (kompressionsverfahren)
      {
        case Konstanten.Kompressionsverfahren.Unkomprimiert:
          return "http://www.extra-standard.de/transforms/compression/NONE";
        case Konstanten.Kompressionsverfahren.Zip:
          return "http://www.extra-standard.de/transforms/compression/ZIP";
        case Konstanten.Kompressionsverfahren.Gzip:
          return "http://www.extra-standard.de/transforms/compression/GZIP";
        case Konstanten.Kompressionsverfahren.Jet:
          return "http://www.extra-standard.de/transforms/compression/JET";
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Reverse of the overload above, matched on the case-insensitive end of the URI. The ZIP test
    /// includes the slash, so a URI ending in GZIP, whose last four characters are GZIP rather than
    /// /ZIP, falls through to the Gzip test. An unmatched suffix yields Kompressionsverfahren.None.
    /// The argument must not be null, because EndsWith is called on it;
    /// ResponsePackagePlugInsGueltig checks for an empty id first.
    /// </summary>
    private Konstanten.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
    {
      if (kompressionsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase))
        return Konstanten.Kompressionsverfahren.Unkomprimiert;
      if (kompressionsVerfahrenUri.EndsWith("/ZIP", StringComparison.OrdinalIgnoreCase))
        return Konstanten.Kompressionsverfahren.Zip;
      if (kompressionsVerfahrenUri.EndsWith("GZIP", StringComparison.OrdinalIgnoreCase))
        return Konstanten.Kompressionsverfahren.Gzip;
      if (kompressionsVerfahrenUri.EndsWith("JET", StringComparison.OrdinalIgnoreCase))
        return Konstanten.Kompressionsverfahren.Jet;
      return Konstanten.Kompressionsverfahren.None;
    }

    /// <summary>
    /// Maps an encryption method to its algorithm URI: Unverschluesselt gives the NONE form, Pkcs7
    /// the PKCS7 form and PkcsEncryptedKeyEmbedded the PEM form. Any other member gives an empty
    /// string.
    /// </summary>
    private string GetEncryption(VerschluesselungsverfahrenEnum verschluesselungsverfahrenEnum)
    {
      switch (verschluesselungsverfahrenEnum)
      {
        case VerschluesselungsverfahrenEnum.Unverschluesselt:
          return "http://www.extra-standard.de/transforms/encryption/NONE";
        case VerschluesselungsverfahrenEnum.Pkcs7:
          return "http://www.extra-standard.de/transforms/encryption/PKCS7";
        case VerschluesselungsverfahrenEnum.PkcsEncryptedKeyEmbedded:
          return "http://www.extra-standard.de/transforms/encryption/PEM";
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Reverse mapping by case-insensitive suffix, falling back to None.
    /// ResponsePackagePlugInsGueltig accepts only Unverschluesselt and Pkcs7, so a response package
    /// that declares the PEM form fails validation even though it maps here.
    /// </summary>
    private VerschluesselungsverfahrenEnum GetEncryption(string verschluesselungsVerfahrenUri)
    {
      if (verschluesselungsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase))
        return VerschluesselungsverfahrenEnum.Unverschluesselt;
      if (verschluesselungsVerfahrenUri.EndsWith("PKCS7", StringComparison.OrdinalIgnoreCase))
        return VerschluesselungsverfahrenEnum.Pkcs7;
      if (verschluesselungsVerfahrenUri.EndsWith("PEM", StringComparison.OrdinalIgnoreCase))
        return VerschluesselungsverfahrenEnum.PkcsEncryptedKeyEmbedded;
      return VerschluesselungsverfahrenEnum.None;
    }

    /// <summary>
    /// Used by TransportHeaderDerStatusabfrageSetzen alone. Per-package indicators come from the
    /// string overload further down, which applies the same rule to the first letter of a file
    /// name: T means test (PROCESS), E means live (NONE).
    /// </summary>
    private string GetTestIndicator(TestIndicatorEnum testIndicatorEnum)
    {
      switch (testIndicatorEnum)
      {
        case TestIndicatorEnum.Testdaten:
          return "http://www.extra-standard.de/test/PROCESS";
        case TestIndicatorEnum.Echtdaten:
          return "http://www.extra-standard.de/test/NONE";
        default:
          return string.Empty;
      }
    }

    #region RequestId

    /// <summary>
    /// Builds a request id from the given id, a hyphen and the local time as yyyyMMddHHmmssfffffff,
    /// which is 21 digits. For example, id 4711 gives a 26-character result: 4711, the hyphen, then
    /// the 21 digits. Two calls with the same id that read the same clock value return equal
    /// strings.
    /// </summary>
    public string GetRequestId(string id)
    {
      return string.Format(StringHelper.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
    }

    #endregion

    #region Response

    #region Validierungen

    /// <summary>
    /// Checks the sender of a received response: the Absender, its SenderId and the Id text must
    /// not be null. Unlike AbsenderDatenGueltig on the sending side, an empty or non-numeric id
    /// passes here. err is empty on success.
    /// </summary>
    private static bool ResponseAbsenderGueltig(Absender absender, out string err)
    {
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
    /// Receiver counterpart of ResponseAbsenderGueltig, with the same three null checks and the
    /// same tolerance for empty or non-numeric ids.
    /// </summary>
    private static bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
    {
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
    /// ResponseDetails must exist and carry a ResponseId, and its Report must pass
    /// ReponseReportGueltig, whose message is passed on through err unchanged. Every return path
    /// assigns err, so err needs no initial value.
    /// </summary>
    private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
    {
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
      if (!ReponseReportGueltig(responseDetails.Report, out err))
        return false;
      return true;
    }

    /// <summary>
    /// Validates a response package's plug-ins. Null plug-ins pass outright. When plug-ins exist, a
    /// DataSource whose DataContainer name has at least 11 characters is required, because
    /// SetResponseStatusabfrage cuts that name into a five-character prefix and a six-character
    /// sequence number. The transform checks in between run only when DataTransforms and DataSource
    /// are both present.
    /// </summary>
    private bool ResponsePackagePlugInsGueltig(PackagePlugIns plugIns, out string err)
    {
      err = string.Empty;

      if (plugIns == null)
        return true;

      // Only when both elements exist are the declared algorithms checked. In that case both
      // Compression and Encryption, each with an algorithm id, become mandatory.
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
        if (string.IsNullOrEmpty(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId))
        {
          err = "Die Id des Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
          return false;
        }
        // Suffix lookup of the declared compression. For example, an id ending in GZIP maps to
        // Gzip and is refused with a message naming just the last URL segment, from
        // Helper.GetLastPartOfUrl. An unrecognised suffix maps to None and is refused the same
        // way.
        var compression = GetCompression(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
        if (compression != Konstanten.Kompressionsverfahren.Unkomprimiert &&
            compression != Konstanten.Kompressionsverfahren.Zip)
        {
          err = string.Format(StringHelper.FormatProvider, "Der Algorithmus \"{0}\" der Compression wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId));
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
        if (string.IsNullOrEmpty(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
        {
          err = "Die Id des Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
          return false;
        }
        // Same lookup for the encryption. Only NONE and PKCS7 are accepted, so a PEM id, or any id
        // that maps to None, is refused.
        var encryption = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
        if (encryption != VerschluesselungsverfahrenEnum.Unverschluesselt &&
            encryption != VerschluesselungsverfahrenEnum.Pkcs7)
        {
          err = string.Format(StringHelper.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId));
          return false;
        }
      }

      // Reached whether or not DataTransforms was present, so a package that has plug-ins but no
      // DataSource is always refused.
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
      if (string.IsNullOrEmpty(plugIns.DataSource.DataContainer.Name))
      {
        err = "Der Name im DataContainer des PackagePlugIns wurde nicht angegeben!";
        return false;
      }
      // The 11-character minimum equals the five-character file prefix plus the six-digit sequence
      // number that GetDataContainerName produces when a request is built. For example,
      // EABCD000001 is accepted and EABCD00001, with 10 characters, is refused.
      if (plugIns.DataSource.DataContainer.Name.Length < 11)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Name \"{0}\" im DataContainer des PackagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
        return false;
      }
      return true;
    }

    /// <summary>
    /// A report needs a non-empty HighestWeight and at least one flag, and every flag needs a
    /// non-empty Code and Text. Flags are numbered from 1 in the messages, so a second flag with an
    /// empty Code yields the message for flag 2.
    /// </summary>
    private static bool ReponseReportGueltig(Report report, out string err)
    {
      err = string.Empty;

      if (report == null)
      {
        err = "Der Report wurde nicht angegeben!";
        return false;
      }
      if (string.IsNullOrEmpty(report.HighestWeight))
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
      for (var i = 0; i < report.ReportFlags.Length; i++)
      {
        var reportFlag = report.ReportFlags[i];
        if (string.IsNullOrEmpty(reportFlag.Code))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
          return false;
        }
        if (string.IsNullOrEmpty(reportFlag.Text))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Maps a weight string to ReportEnum by case-insensitive suffix. For example, a value ending
    /// in WARNING gives Warnung, and an empty or unmatched value gives UnbekannterFehler. The
    /// argument must not be null, because EndsWith is called on it.
    /// </summary>
    private static ReportEnum GetReportEnum(string weight)
    {
      if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
        return ReportEnum.Ok;
      if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))
        return ReportEnum.Information;
      if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase))
        return ReportEnum.Warnung;
      if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase))
        return ReportEnum.Fehler;
      return ReportEnum.UnbekannterFehler;
    }

    /// <summary>
    /// Maps an error reason to ReasonEnum by case-insensitive suffix. For example, a reason ending
    /// in INVALID_REQUEST gives UngueltigeAnfrage, and anything unmatched gives UnbekannterFehler.
    /// The argument must not be null.
    /// </summary>
    private static ReasonEnum GetReasonEnum(string reason)
    {
      if (reason.EndsWith("SERVICE_TEMPORARILY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
        return ReasonEnum.DienstIstTemporaerNichtVerfuegbar;
      if (reason.EndsWith("SERVICE_PERMANENTLY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
        return ReasonEnum.DienstIstNichtVerfuegbar;
      if (reason.EndsWith("SERVICE_FAILURE", StringComparison.OrdinalIgnoreCase))
        return ReasonEnum.DienstFehler;
      if (reason.EndsWith("INVALID_REQUEST", StringComparison.OrdinalIgnoreCase))
        return ReasonEnum.UngueltigeAnfrage;
      if (reason.EndsWith("UNSPECIFIED", StringComparison.OrdinalIgnoreCase))
        return ReasonEnum.UnspezifischerFehler;
      return ReasonEnum.UnbekannterFehler;
    }

    #endregion

    #endregion




    #region Sendenrequest

    /// <summary>
    /// Full transport check for the receipt and status requests. It runs
    /// TransportDatenSendenGueltig and then requires Kompression and Verschluesselung, because
    /// those builders write file sizes into both objects. The registration request uses only
    /// TransportDatenSendenGueltig, since its transform data comes from each PaketDaten.
    /// </summary>
    private bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
    {
      if (!TransportDatenSendenGueltig(transportDaten, out err))
        return false;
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
    /// Checks in a fixed order, and the first failure wins: the object itself, a non-empty
    /// RequestId, the sender, the receiver, the application data, then a non-null
    /// KontaktEmailAdresse. The address text inside KontaktEmailAdresse is not checked here;
    /// StatusParameterGueltig adds that check for status queries.
    /// </summary>
    private bool TransportDatenSendenGueltig(TransportDaten transportDaten, out string err)
    {
      if (transportDaten == null)
      {
        err = "Die Transportdaten wurden nicht übergeben!";
        return false;
      }
      if (string.IsNullOrEmpty(transportDaten.RequestId))
      {
        err = "Die Request-Id der Transportdaten ist leer!";
        return false;
      }
      if (!AbsenderDatenGueltig(transportDaten.Absender, out err))
        return false;
      if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
        return false;
      if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
        return false;
      if (transportDaten.KontaktEmailAdresse == null)
      {
        err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Sender ids must parse as an int of at least 1. For example, 12345678 passes, while 0, ABC
    /// and a ten-digit value above 2147483647 fail. The id's length later decides the class
    /// attribute: exactly 8 characters gives Betriebsnummer, any other length gives
    /// Institutionskennzeichen.
    /// </summary>
    private static bool AbsenderDatenGueltig(Absender sender, out string err)
    {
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
      if (string.IsNullOrEmpty(sender.SenderId.Id))
      {
        err = "Die Id des Absenders wurde nicht angegeben!";
        return false;
      }
      int id;
      if (!int.TryParse(sender.SenderId.Id, out id) || id < 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Id des Absenders \"{0}\" ist kein Zahl! Die Id des Absenders muss eine Ganzzahl sein!", sender.SenderId.Id);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Receiver counterpart of AbsenderDatenGueltig, with the same numeric rule: the id must parse
    /// as an int of at least 1.
    /// </summary>
    private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
    {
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
      if (string.IsNullOrEmpty(receiver.ReceiverId.Id))
      {
        err = "Die Id des Empfängers wurde nicht angegeben!";
        return false;
      }
      int id;
      if (!int.TryParse(receiver.ReceiverId.Id, out id) || id < 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Id des Empfängers \"{0}\" ist kein Zahl! Die Id des Empfängers muss eine Ganzzahl sein!", receiver.ReceiverId.Id);
        return false;
      }
      return true;
    }

    /// <summary>
    /// The sending software must name both a product and a manufacturer. The Application object is
    /// later passed through Helper.CloneManager.Clone into RequestDetails.
    /// </summary>
    private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
    {
      err = string.Empty;

      if (application == null)
      {
        err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
        return false;
      }
      if (string.IsNullOrEmpty(application.Product))
      {
        err = "Der Produktname der übermittelnden Software wurde nicht angegeben!";
        return false;
      }
      if (string.IsNullOrEmpty(application.Manufacturer))
      {
        err = "Der Hersteller der übermittelnden Software wurde nicht angegeben!";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Derives the package TestIndicator from the first letter of the file name, ignoring case. For
    /// example, tabc123.dat gives the PROCESS (test) URI, Eabc123.dat gives the NONE (live) URI,
    /// and Xabc.dat gives an error. On failure it returns an empty string, so callers judge success
    /// by a non-empty err, not by the return value.
    /// </summary>
    private static string GetTestIndicator(string datei, out string err)
    {
      err = string.Empty;
      try
      {
        var name = Path.GetFileName(datei);
        if (name != null && name.StartsWith("T", StringComparison.OrdinalIgnoreCase))
          return "http://www.extra-standard.de/test/PROCESS";
        if (name != null && name.StartsWith("E", StringComparison.OrdinalIgnoreCase))
          return "http://www.extra-standard.de/test/NONE";
        err = string.Format(StringHelper.FormatProvider, "Der Testindicator der Datei \"{0}\" kann nicht ermittelt werden! Der Dateiname beginnt weder mit \"E\" noch mit \"T\"!", datei);
      }
      catch (Exception exc)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Testindicator der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exc.Message);
      }
      return string.Empty;
    }

    /// <summary>
    /// Takes characters 2 to 4 of the file name, upper-cased with the invariant culture, as the
    /// Procedure. For example, Eabc000001.dat gives ABC. The name needs at least five characters
    /// for this; shorter names, and exceptions from Path.GetFileName, return an empty string and
    /// set err.
    /// </summary>
    private static string GetProcedure(string datei, out string err)
    {
      err = string.Empty;
      try
      {
        var name = Path.GetFileName(datei);
        if (name != null && (name.Length > 4))
          return name.Substring(1, 3).ToUpper(CultureInfo.InvariantCulture);
        err = string.Format(StringHelper.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 4 Zeichen.");
      }
      catch (Exception exc)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exc.Message);
      }
      return string.Empty;
    }

    /// <summary>
    /// Builds the DataContainer name from the first five characters of the file name, upper-cased,
    /// followed by the sequence number. For example, eabcd_x.dat with sequence number 000001 gives
    /// EABCD000001, 11 characters, which matches the minimum length ResponsePackagePlugInsGueltig
    /// demands on the way back. A name of five characters or fewer sets err and returns an empty
    /// string.
    /// </summary>
    private static string GetDataContainerName(string datei, string dateifolgeNummer, out string err)
    {
      err = string.Empty;
      try
      {
        var name = Path.GetFileName(datei);
        if (name != null && name.Length > 5)
          return name.Substring(0, 5).ToUpper(CultureInfo.InvariantCulture) + dateifolgeNummer;
        err = string.Format(StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 5 Zeichen.");
      }
      catch (Exception exc)
      {
        err = string.Format(StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, exc.Message);
      }
      return string.Empty;
    }

    /// <summary>
    /// Copies an error report into response.ResponseError: the mapped Reason, the request and
    /// response ids where present, the time stamp, and the report's weight and flags. With a null
    /// report it leaves ResponseError unset. The Report element is read without a null check, so
    /// the error document must contain one.
    /// </summary>
    private static void SetResponseError(Response response, eXTraResponseError responseError)
    {
      if (responseError == null)
        return;

      response.ResponseError = new ResponseError { Reason = GetReasonEnum(responseError.Reason), };
      if (responseError.RequestId != null)
        response.ResponseError.RequestId = responseError.RequestId.Value;
      if (responseError.ResponseId != null)
        response.ResponseError.ResponseId = responseError.ResponseId.Value;
      response.ResponseError.TimeStamp = responseError.TimeStamp;
      response.ResponseError.ReportHighestWeight = GetReportEnum(responseError.Report.HighestWeight);
      response.ResponseError.ReportFlags = new List<ResponseReportFlags>();
      foreach (var reportFlag in responseError.Report.ReportFlags)
      {
        var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
        response.ResponseError.ReportFlags.Add(reportFlags);
      }
    }

    #region Verschluesselung

    /// <summary>
    /// Encrypts the file in place: the same path is passed as source and target to the CryptCore
    /// implementation, together with the certificate directory, sender id, password, procedure
    /// prefix, receiver id and logging setting from the parameter object. Afterwards the companion
    /// file with the .SICH suffix is deleted. Any error is prefixed with the file name, and only
    /// the result Verschluesselt counts as success.
    /// </summary>
    private bool VerschluessleDatei(string xmlDatei, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      if (verschluesselungsParameter.CryptCore == null)
      {
        err = "Die Verschlüsselungsmethode wurde nicht angegeben!";
        return false;
      }
      var result = verschluesselungsParameter.CryptCore.VerschluesseleDatei(verschluesselungsParameter.ZertifikatsVerzeichnis, verschluesselungsParameter.AbsenderId,
        verschluesselungsParameter.Kennwort, verschluesselungsParameter.VerfahrensPraefix,
          xmlDatei, xmlDatei, verschluesselungsParameter.EmpfaengerId,
          verschluesselungsParameter.Protokollierung, string.Empty, out err);
      Helper.LoescheDatei(xmlDatei + ".SICH");
      if (!string.IsNullOrEmpty(err))
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1}", xmlDatei, err);

      return result == VerschluesselungsErgebnis.Verschluesselt;
    }

    #endregion


    #region Quittungsrequest

    /// <summary>
    /// Checks that the output directory is given and exists, then that the receipt list is non-null
    /// and non-empty, and finally that every entry has a ResponseId. Entries are numbered from 1 in
    /// the messages, so an empty third ResponseId is reported as receipt 3.
    /// </summary>
    private bool QuittungsParameterGueltig(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, out string err)
    {
      err = string.Empty;
      if (string.IsNullOrEmpty(ausgabeVerzeichnis))
      {
        err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
        return false;
      }
      if (!Directory.Exists(ausgabeVerzeichnis))
      {
        err = string.Format(StringHelper.FormatProvider, "Das Ausgabeverzeichnis \"{0}\" existiert nicht!", ausgabeVerzeichnis);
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
      for (var i = 0; i < quittungen.Count; i++)
      {
        if (string.IsNullOrEmpty(quittungen[i].ResponseId))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Tracking-Id der {0}. Quittung ist leer!", i + 1);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Writes the response ids into receipt files named Quittung1.xml, Quittung2.xml and so on,
    /// with at most 1000 Value entries per file. For example, 2500 ids give three files holding
    /// 1000, 1000 and 500 ids. The list must not be null; QuittungsRequestErzeugen validates it
    /// before calling.
    /// </summary>
    public bool QuittungsDateienSchreiben(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, out List<string> quittungsDateien, out string err)
    {
      err = string.Empty;

      quittungsDateien = new List<string>();
      var i = 1;

      var quittung = new Quittung { PropertySet = new PropertySet(), };
      var propertySet = new PropertySet { Name = "http://www.extra-standard.de/property/ResponseID", Values = new List<Value>(), };

      foreach (var quittungsParameter in quittungen)
      {
        // The batch is flushed before the 1001st id is added, so each file holds exactly 1000 ids
        // except the last.
        if (propertySet.Values.Count == 1000)
        {
          quittung.PropertySet = propertySet;
          var quittungsDatei = Path.Combine(ausgabeVerzeichnis, string.Format(StringHelper.FormatProvider, "Quittung{0}.xml", i));
          if (!Xml.XmlDateiSchreiben(quittungsDatei, typeof(Quittung), quittung, out err, quittung.GetNameSpaces()))
          {
            // On a failed write, every file written so far is deleted and quittungsDateien is
            // replaced by an empty list, so the caller is not left with partial output.
            QuittungensDateienLoeschen(ref quittungsDateien);
            return false;
          }
          quittungsDateien.Add(quittungsDatei);
          // quittung.PropertySet and propertySet refer to the same object at this point, so both
          // lines empty the same list. Fresh objects are then created for the next batch, so the
          // written file's object graph is not reused.
          quittung.PropertySet.Values.Clear();
          propertySet.Values.Clear();
          i++;
          quittung = new Quittung { PropertySet = new PropertySet(), };
          propertySet = new PropertySet { Name = "http://www.extra-standard.de/property/ResponseID", Values = new List<Value>(), };
        }
        var value = new Value { Wert = quittungsParameter.ResponseId, };
        propertySet.Values.Add(value);
      }

      // Writes the last, partly filled batch. With exactly 1000 ids the loop never flushes, so the
      // single file is written here. With no ids at all, nothing is written and true is returned
      // with an empty list.
      if (propertySet.Values.Count > 0)
      {
        quittung.PropertySet = propertySet;
        var quittungsDatei = Path.Combine(ausgabeVerzeichnis, string.Format(StringHelper.FormatProvider, "Quittung{0}.xml", i));
        if (!Xml.XmlDateiSchreiben(quittungsDatei, typeof(Quittung), quittung, out err, quittung.GetNameSpaces()))
        {
          QuittungensDateienLoeschen(ref quittungsDateien);
          return false;
        }
        quittungsDateien.Add(quittungsDatei);
      }
      return true;
    }

    /// <summary>
    /// Bildet die Quittungsrequestdatei(en)
    /// </summary>
    /// <param name="requestDateien">Die erzeugten Quittungsrequestdateien</param>
    /// <param name="quittungen">Die zu quittierenden Response-Ids</param>
    /// <param name="ausgabeVerzeichnis">Das Ausgabeverzeichnis mit den Dateien, die zu senden sind</param>
    /// <param name="transportDaten">Die Transportdaten für den Quittungsrequest</param>
    /// <param name="verschluesselungsParameter">null, wenn Verschlüsselung nicht gewünscht ist, sonst die Verschlüsselungsdaten</param>
    /// <param name="err">Der Fehlerbericht</param>
    /// <returns>true = Erzeugung ok, sonst false</returns>
    public bool QuittungsRequestErzeugen(out List<string> requestDateien, List<QuittungsParameter> quittungen,
      string ausgabeVerzeichnis, TransportDaten transportDaten, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {

      // folgeNummer numbers the request files from 1 and also indexes requestDateien as
      // folgeNummer - 1, so it must advance exactly once per completed loop pass. dateiDatum is
      // read once, so all files from one call share the same date part in their names.
      var folgeNummer = 1;
      var dateiDatum = DateTime.Now;

      requestDateien = new List<string>();

      // All inputs are validated before any file is written, so a validation failure leaves
      // nothing on disk.
      if (!QuittungsRequestParameterGueltig(quittungen, ausgabeVerzeichnis, transportDaten, out err))
        return false;

      List<string> quittungsDateien;
      if (!QuittungsDateienSchreiben(quittungen, ausgabeVerzeichnis, out quittungsDateien, out err))
        return false;

      foreach (var quittungDatei in quittungsDateien)
      {
        // The plain file length is used as the before-size of both transforms and, until
        // encryption runs, as the after-size as well.
        var dateilaenge = Helper.GetFileLength(quittungDatei, out err);
        if (!string.IsNullOrEmpty(err))
          return false;

        // Request file names follow QuittungRequest_{server type}_{UTC date}_{n}.xml. For example,
        // the third inner file becomes the request file that ends in _3.xml.
        requestDateien.Add(Path.Combine(ausgabeVerzeichnis,
          string.Format(StringHelper.FormatProvider, "QuittungRequest_{0}_{1}_{2}.xml", Konstanten.eXTra.eXTraServerTyp.DeliveryServer, Helper.UtcDatumFuerDateiname(dateiDatum), folgeNummer)));

        eXTraRequestQuittung saveRequest;

        // The header depends only on transport data that the loop does not change, so it can be
        // built before the sizes are filled in.
        TransportHeaderDerQuittungSetzen(out saveRequest, transportDaten);

        // These four sizes are stored on the caller's TransportDaten and overwritten on every
        // pass, so after the call they describe the last file. Compression is never applied, so
        // its before- and after-sizes stay equal.
        transportDaten.Kompression.DateiGroesseVorTransformation = dateilaenge;
        transportDaten.Kompression.DateiGroesseNachTransformation = dateilaenge;
        transportDaten.Verschluesselung.DateiGroesseVorTransformation = dateilaenge;
        transportDaten.Verschluesselung.DateiGroesseNachTransformation = dateilaenge;

        // A null parameter means no encryption. In that case the Verschluesselung sizes stay
        // equal, and the algorithm id written is whatever method the caller set on
        // transportDaten.Verschluesselung.
        if (verschluesselungsParameter != null)
        {
          if (!VerschluessleDatei(quittungDatei, verschluesselungsParameter, out err))
          {
            Helper.LoescheDatei(quittungDatei);
            return false;
          }
          // The size is measured again after encryption, because the encrypted file replaces the
          // plain one at the same path and is what gets embedded.
          dateilaenge = Helper.GetFileLength(quittungDatei, out err);
          if (!string.IsNullOrEmpty(err))
            return false;
          transportDaten.Verschluesselung.DateiGroesseNachTransformation = dateilaenge;
        }

        // Must follow the size update, because the plug-ins copy DateiGroesseNachTransformation
        // into the OutputData byte count.
        TransportPluginsDerQuittungSetzen(ref saveRequest, transportDaten);

        // Embeds the file as it now is, plain or encrypted, as Base64. The inner file is deleted
        // only after the body has been filled.
        if (!TransportBodyDerQuittungSetzen(ref saveRequest, quittungDatei, out err))
          return false;
        Helper.LoescheDatei(quittungDatei);

        // A failed write deletes only the request file of this pass; request files from earlier
        // passes remain listed in requestDateien.
        if (!Xml.XmlDateiSchreiben(requestDateien[folgeNummer - 1], typeof(eXTraRequestQuittung), saveRequest, out err, saveRequest.GetNameSpaces()))
        {
          Helper.LoescheDatei(requestDateien[folgeNummer - 1]);
          return false;
        }

        folgeNummer++;
      }
      // Receipt files of the inner batch are removed once every request has been written.
      // quittungsDateien is a local, so the reset inside the helper has no effect outside this
      // method.
      QuittungensDateienLoeschen(ref quittungsDateien);
      return true;
    }

    /// <summary>
    /// Deletes every listed file and then replaces the caller's variable, through ref, with an
    /// empty list, so the variable no longer names deleted files. A null list is left as it is.
    /// </summary>
    private void QuittungensDateienLoeschen(ref List<string> quittungsDateien)
    {
      if (quittungsDateien == null)
        return;
      foreach (var quittungsDatei in quittungsDateien)
      {
        Helper.LoescheDatei(quittungsDatei);
      }
      quittungsDateien = new List<string>();
    }

    /// <summary>
    /// Checks the receipt list and output directory first, then the complete transport data,
    /// including the Kompression and Verschluesselung objects the builder writes into.
    /// </summary>
    private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string ausgabeVerzeichnis, TransportDaten transportDaten, out string err)
    {
      if (!QuittungsParameterGueltig(quittungen, ausgabeVerzeichnis, out err))
        return false;
      if (!TransportDatenGueltig(transportDaten, out err))
        return false;

      return true;
    }

    /// <summary>
    /// Transport header of a receipt request: sender with its class attribute, receiver, request
    /// id, time stamp, the cloned application, the fixed procedure DeliveryServer, the receipt data
    /// type and the acknowledgement scenario. No TestIndicator is set, unlike the status query
    /// header.
    /// </summary>
    private void TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
    {
      eXTraRequestQuittung = new eXTraRequestQuittung
      {
        TransportHeader = new TransportHeader
        {
          Absender = new Absender(),
          Empfaenger = new Empfaenger(),
        },
      };
      // An id of exactly 8 characters, for example 12345678, is marked Betriebsnummer; a
      // 9-character id is marked Institutionskennzeichen. The receiver id gets no explicit class,
      // so SenderReceiverId's default, Betriebsnummer, applies to it.
      var typeString = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
      eXTraRequestQuittung.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.SenderId.Id, BnIkClassIDType = typeString };
      eXTraRequestQuittung.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.ReceiverId.Id };
      eXTraRequestQuittung.TransportHeader.RequestDetailsTransport = new RequestDetails
      {
        RequestId = new RequestResponseId { Value = transportDaten.RequestId },
        TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
        Application = Helper.CloneManager.Clone(transportDaten.Application),
        Procedure = "DeliveryServer",
        DataType = "http://kommunikationsserver.solratia.de/quittung",
        Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement),
      };
    }

    /// <summary>
    /// Plug-ins of a receipt request: the contact e-mail address, the compression algorithm without
    /// byte counts, and the encryption algorithm with input and output byte counts formatted as
    /// plain integers. It reads the sizes, so it has to run after they have been set.
    /// </summary>
    private void TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
    {
      eXTraRequestQuittung.TransportPlugIns = new PlugIns
      {
        Contacts = new Contacts
        {
          SenderContact = new SenderContact
          {
            ContactEndpoint = new ContactEndpoint
            {
              EmailAdresse = transportDaten.KontaktEmailAdresse.Adresse,
            },
          },
        },
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren),
            },
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren),
            },
            InputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation),
            },
            OutputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation),
            }
          },
        },
      };
    }

    /// <summary>
    /// Reads the inner file into memory and Base64-encodes it with Base64.VerschluesseleBase64,
    /// whose failure shows up as a non-empty err. Only then is TransportBody replaced, so a failure
    /// leaves any existing body untouched.
    /// </summary>
    private bool TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, string xmlDatei, out string err)
    {
      byte[] bytes;
      if (!Helper.FileToByteArray(xmlDatei, out bytes, out err))
        return false;
      var daten = Base64.VerschluesseleBase64(bytes, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      eXTraRequestQuittung.TransportBody = new TransportBody
      {
        Data = new Data
        {
          Base64CharSequence = daten,
        }
      };
      return true;
    }

    #endregion


    #region MeldeRequestErzeugen

    /// <summary>
    /// Builds the registration request: validation, transport header, one package per PaketDaten,
    /// then the write. The payload files are embedded as they are; the compression and encryption
    /// sizes written into the plug-ins come from each PaketDaten, not from measuring the files. If
    /// the write fails, requestDatei is deleted.
    /// </summary>
    public bool MeldeDateiRequestErzeugen(List<PaketDaten> paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
    {
      if (!MeldeParameterGueltig(paketDaten, transportDaten, requestDatei, out err))
        return false;
      eXTraRequestSenden eXTraRequestSenden;
      TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden, transportDaten);
      if (!PackagesDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten, out err))
        return false;

      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
      {
        Helper.LoescheDatei(requestDatei);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Packages are checked before the transport data, and the target path comes last.
    /// Helper.PathValid decides whether the target file name and directory can be used.
    /// </summary>
    private bool MeldeParameterGueltig(List<PaketDaten> paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
    {
      if (!PaketDatenGueltig(paketDaten, out err))
        return false;
      if (!TransportDatenSendenGueltig(transportDaten, out err))
        return false;
      if (string.IsNullOrEmpty(requestDatei))
      {
        err = "Die Antwortdatei wurde nicht angegeben!";
        return false;
      }
      if (!Helper.PathValid(requestDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Validates every package in order and stops at the first problem, reporting the package's
    /// 1-based position. For each package it checks the payload file (given, existing, name
    /// starting with E or T), the six-digit sequence number, the request id, both transforms with
    /// non-zero sizes and a real encryption method, sender and receiver, the contact address and
    /// the character set.
    /// </summary>
    private bool PaketDatenGueltig(List<PaketDaten> paketDaten, out string err)
    {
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
      for (var i = 0; i < paketDaten.Count; i++)
      {
        var paket = paketDaten[i];
        if (string.IsNullOrEmpty(paket.VerschluesselteNutzdatenDatei))
        {
          err = string.Format(StringHelper.FormatProvider, "Im {0}. Paket wurde die Nutzdatendatei nicht angegeben!", i + 1);
          return false;
        }
        if (!File.Exists(paket.VerschluesselteNutzdatenDatei))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets existiert nicht!", paket.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }
        var name = Path.GetFileName(paket.VerschluesselteNutzdatenDatei);

        if (string.IsNullOrEmpty(name))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", paket.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }
        // This first-letter rule is what lets GetTestIndicator succeed later for every package
        // that passed validation.
        if (!name.StartsWith("T", StringComparison.OrdinalIgnoreCase)
          && !name.StartsWith("E", StringComparison.OrdinalIgnoreCase))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets muss mit \"E\" oder \"T\" beginnen!", paket.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }
        if (string.IsNullOrEmpty(paket.DateifolgeNummer))
        {
          err = string.Format(StringHelper.FormatProvider, "Im {0}. Paket wurde die Dateifolgenummer nicht angegeben!", i + 1);
          return false;
        }
        // Exactly six characters that parse to at least 1. For example, 000042 passes, 12345 fails
        // the length check, 000000 fails the value check, and -00001 is six characters but parses
        // to -1 and fails.
        if (paket.DateifolgeNummer.Length != 6)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Pakets ist nicht zulässig! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", paket.DateifolgeNummer, i + 1);
          return false;
        }
        int folgeNummer;
        if (!int.TryParse(paket.DateifolgeNummer, out folgeNummer) || folgeNummer < 1)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Pakets ist kein Zahl! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", paket.DateifolgeNummer, i + 1);
          return false;
        }
        if (string.IsNullOrEmpty(paket.RequestId))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Request-ID des {0}. Pakets ist leer!", i + 1);
          return false;
        }
        if (paket.Kompression == null)
        {
          err = string.Format(StringHelper.FormatProvider, "Im {0}. Paket wurden die Kompressionsdaten nicht angegeben!", i + 1);
          return false;
        }
        // Only 0 is rejected. These values are written verbatim into the plug-ins' byte counts.
        if (paket.Kompression.DateiGroesseVorTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei vor der Kompression des {0}. Pakets muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (paket.Kompression.DateiGroesseNachTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei nach der Kompression des {0}. Pakets muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (paket.Verschluesselung == null)
        {
          err = string.Format(StringHelper.FormatProvider, "Im {0}. Paket wurden die Verschlüsselungsdaten nicht angegeben!", i + 1);
          return false;
        }
        if (paket.Verschluesselung.VerschlueselungsVerfahren == VerschluesselungsverfahrenEnum.None)
        {
          err = string.Format(StringHelper.FormatProvider, "Im {0}. Paket wurden das Verschlüsselungsverfahren nicht angegeben!", i + 1);
          return false;
        }
        if (paket.Verschluesselung.DateiGroesseVorTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei vor der Verschlüsselung des {0}. Pakets muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (paket.Verschluesselung.DateiGroesseNachTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei nach der Verschlüsselung des {0}. Pakets muss größer als \"0\" sein!", i + 1);
          return false;
        }

        // The sender and receiver messages are wrapped with the package number, so a failing
        // receiver in the second package reads as an error of package 2 followed by the original
        // message.
        if (!AbsenderDatenGueltig(paket.Absender, out err))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Absenderdaten des {0}. Pakets sind nicht gültig! {1}", i + 1, err);
          return false;
        }
        if (!EmpfaengerDatenGueltig(paket.Empfaenger, out err))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Empfängerdaten des {0}. Pakets sind nicht gültig! {1}", i + 1, err);
          return false;
        }
        if (paket.KontaktEmailAdresse == null)
        {
          err = string.Format(StringHelper.FormatProvider, "Beim {0}. Paket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", i + 1);
          return false;
        }
        if (string.IsNullOrEmpty(paket.KontaktEmailAdresse.Adresse))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Pakets ist leer!", i + 1);
          return false;
        }
        if (string.IsNullOrEmpty(paket.Encoding))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Zeichensatz des {0}. Pakets ist leer!", i + 1);
          return false;
        }
        // The character set is compared, ignoring case, with the name of every member of
        // Konstanten.ZeichensatzAufragssatzdatei. All(...) is true only when no name matches, and
        // that case is the error. The value preset by PaketDaten's constructor must pass the same
        // check.
        if (Enum.GetValues(typeof(Konstanten.ZeichensatzAufragssatzdatei)).Cast<Konstanten.ZeichensatzAufragssatzdatei>().All(item => 
          string.Compare(paket.Encoding, item.ToString(), StringComparison.OrdinalIgnoreCase) != 0))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Zeichensatz \"{0}\" des {1}. Pakets ist ungültig!", paket.Encoding, i + 1);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Transport header of the registration request. It carries sender, receiver, request id, time
    /// stamp, the cloned application and the acknowledgement scenario, but no Procedure, DataType
    /// or TestIndicator; those are set per package in SetzePackageHeaderRequest.
    /// </summary>
    private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, TransportDaten transportDaten)
    {
      eXTraRequestSenden = new eXTraRequestSenden
      {
        TransportHeader = new TransportHeader
        {
          Absender = new Absender(),
          Empfaenger = new Empfaenger(),
        },
      };
      var typeString = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
      eXTraRequestSenden.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.SenderId.Id, BnIkClassIDType = typeString };
      eXTraRequestSenden.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.ReceiverId.Id };
      eXTraRequestSenden.TransportHeader.RequestDetailsTransport = new RequestDetails
      {
        RequestId = new RequestResponseId { Value = transportDaten.RequestId },
        TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
        Application = Helper.CloneManager.Clone(transportDaten.Application),
        Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement),
      };
    }

    /// <summary>
    /// Adds one PackageRequest per PaketDaten, in list order: header, plug-ins, then the payload
    /// file as Base64. The Packages list is created when the first package is added. The first
    /// failing package stops the loop; packages added before it stay in the in-memory request, but
    /// nothing is written because the caller returns false.
    /// </summary>
    private bool PackagesDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, List<PaketDaten> paketDaten, out string err)
    {
      err = string.Empty;

      for (var i = 0; i < paketDaten.Count; i++)
      {
        var paket = paketDaten[i];

        var packageRequest = new PackageRequest();

        PackageHeader packageHeader;
        if (!SetzePackageHeaderRequest(out packageHeader, paket, i, out err))
          return false;
        packageRequest.PackageHeader = packageHeader;

        PackagePlugIns packagePlugIns;
        if (!SetzePackagePlugInsRequest(out packagePlugIns, paket, i, out err))
          return false;
        packageRequest.PackagePlugIns = packagePlugIns;

        byte[] bytes;
        // The read error is wrapped with the file name and the 1-based package number before
        // returning.
        if (!Helper.FileToByteArray(paket.VerschluesselteNutzdatenDatei, out bytes, out err))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets kann nicht gelesen werden! {2}", paket.VerschluesselteNutzdatenDatei, i + 1, err);
          return false;
        }
        var daten = Base64.VerschluesseleBase64(bytes, out err);
        if (!string.IsNullOrEmpty(err))
          return false;
        packageRequest.PackageBody = new PackageBody
        {
          Data = new Data
          {
            Base64CharSequence = daten,
          }
        };

        if (eXTraRequestSenden.Packages == null)
          eXTraRequestSenden.Packages = new List<PackageRequest>();
        eXTraRequestSenden.Packages.Add(packageRequest);
      }

      return true;
    }

    /// <summary>
    /// Package header: TestIndicator from the file's first letter, sender and receiver ids, request
    /// id, time stamp, Procedure from letters 2 to 4 of the file name, the registration data type,
    /// and the acknowledgement scenario. err is shared: the test-indicator error is checked before
    /// GetProcedure writes to err again.
    /// </summary>
    private bool SetzePackageHeaderRequest(out PackageHeader packageHeader, PaketDaten paket, int i, out string err)
    {
      packageHeader = new PackageHeader
      {
        TestIndicator = GetTestIndicator(paket.VerschluesselteNutzdatenDatei, out err)
      };
      if (!string.IsNullOrEmpty(err))
      {
        err = string.Format(StringHelper.FormatProvider, "Der Testindicator des {0}. Pakets kann nicht ermittelt werden! {1}", i + 1, err);
        return false;
      }
      // Same length rule as the transport header, applied to the package's own sender: exactly 8
      // characters gives Betriebsnummer, anything else Institutionskennzeichen.
      var typeString = paket.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
      packageHeader.Absender = new Absender { SenderId = new SenderReceiverId { Id = paket.Absender.SenderId.Id, BnIkClassIDType = typeString } };
      packageHeader.Empfaenger = new Empfaenger { ReceiverId = new SenderReceiverId { Id = paket.Empfaenger.ReceiverId.Id } };
      packageHeader.RequestDetails = new RequestDetails
      {
        RequestId = new RequestResponseId { Value = paket.RequestId },
        TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
        Procedure = GetProcedure(paket.VerschluesselteNutzdatenDatei, out err),
        DataType = "http://kommunikationsserver.solratia.de/meldung",
      };
      // GetProcedure is the last call in the initializer that writes err, so checking err here
      // catches its failure alone.
      if (!string.IsNullOrEmpty(err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Procedure des {0}. Pakets kann nicht ermittelt werden! {1}", i + 1, err);
        return false;
      }
      packageHeader.RequestDetails.Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement);
      return true;
    }

    /// <summary>
    /// Package plug-ins: the contact address, and both compression and encryption with their
    /// algorithm ids and caller-supplied before and after byte counts. A DataSource follows,
    /// describing the payload as a FILE container with a name built from the file name and sequence
    /// number, the file's creation time, and the package's character set.
    /// </summary>
    private bool SetzePackagePlugInsRequest(out PackagePlugIns packagePlugIns, PaketDaten paket, int i, out string err)
    {
      packagePlugIns = new PackagePlugIns
      {
        Contacts = new Contacts
        {
          SenderContact = new SenderContact
          {
            ContactEndpoint = new ContactEndpoint
            {
              EmailAdresse = paket.KontaktEmailAdresse.Adresse,
            },
          },
        },
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetCompression(paket.Kompression.KompressionsVerfahren),
            },
            InputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", paket.Kompression.DateiGroesseVorTransformation),
            },
            OutputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", paket.Kompression.DateiGroesseNachTransformation),
            }
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetEncryption(paket.Verschluesselung.VerschlueselungsVerfahren),
            },
            InputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", paket.Verschluesselung.DateiGroesseVorTransformation),
            },
            OutputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", paket.Verschluesselung.DateiGroesseNachTransformation),
            }
          },
        },
      };
      // The file's creation time becomes the container's created attribute. Exceptions from
      // FileInfo are turned into a message naming the file and the package number.
      DateTime dateiDatum;
      try
      {
        var fileInfo = new FileInfo(paket.VerschluesselteNutzdatenDatei);
        dateiDatum = fileInfo.CreationTime;
      }
      catch (Exception exc)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" des {1}. Pakets kann nicht gelesen werden! {2}", paket.VerschluesselteNutzdatenDatei, i + 1, exc.Message);
        return false;
      }
      packagePlugIns.DataSource = new DataSource
      {
        DataContainer = new DataContainer
        {
          Type = "http://www.extra-standard.de/container/FILE",
          Name = GetDataContainerName(paket.VerschluesselteNutzdatenDatei, paket.DateifolgeNummer, out err),
          Erzeugt = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", dateiDatum),
          Encoding = paket.Encoding,
        }
      };
      return true;
    }

    #endregion


    #region Statusabfragerequest


    /// <summary>
    /// Builds a status query request. It writes the inner DataRequest document to a fixed file
    /// named Statusabfrage.xml in the system temp directory, records its size, optionally encrypts
    /// it in place, fills header, plug-ins and Base64 body, deletes the temp file, and writes
    /// requestDatei, deleting that file if the write fails.
    /// </summary>
    public bool StatusabfrageRequestErzeugen(string requestDatei, string datenannahmeStelle, string verfahren, TransportDaten transportDaten, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      if (!StatusParameterGueltig(datenannahmeStelle, verfahren, transportDaten, requestDatei, out err))
        return false;

      var tempDatei = Path.Combine(Path.GetTempPath(), "Statusabfrage.xml");

      // Statusabfragedatei erzeugen
      if (!StatusabfrageDateiErzeugen(datenannahmeStelle, verfahren, tempDatei, out err))
        return false;
      // The plain length is the starting before- and after-size of both transforms, as in the
      // receipt request.
      var dateilaenge = Helper.GetFileLength(tempDatei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      eXTraRequestStatusabfrage eXTraRequestStatusabfrage;

      // The header is built from the verfahren argument and transport ids alone, so it does not
      // depend on the sizes set next.
      TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage, verfahren, transportDaten);
      // The sizes are written into the caller's TransportDaten; with no encryption, before and
      // after remain equal.
      transportDaten.Kompression.DateiGroesseVorTransformation = dateilaenge;
      transportDaten.Kompression.DateiGroesseNachTransformation = dateilaenge;
      transportDaten.Verschluesselung.DateiGroesseVorTransformation = dateilaenge;
      transportDaten.Verschluesselung.DateiGroesseNachTransformation = dateilaenge;

      if (verschluesselungsParameter != null)
      {
        if (!VerschluessleDatei(tempDatei, verschluesselungsParameter, out err))
        {
          Helper.LoescheDatei(tempDatei);
          return false;
        }
        dateilaenge = Helper.GetFileLength(tempDatei, out err);
        if (!string.IsNullOrEmpty(err))
          return false;
        transportDaten.Verschluesselung.DateiGroesseNachTransformation = dateilaenge;
      }

      // Must come after the size update, because the encryption OutputData is taken from
      // DateiGroesseNachTransformation.
      TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, transportDaten);

      if (!TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, tempDatei, out err))
        return false;
      Helper.LoescheDatei(tempDatei);

      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
      {
        Helper.LoescheDatei(requestDatei);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Runs the query-argument checks, then the full transport check, then the status-specific
    /// ones: a non-empty contact address, a real encryption method, and a usable target path.
    /// TransportDatenGueltig has already ensured KontaktEmailAdresse is non-null, so reading its
    /// Adresse afterwards cannot fail on a null object.
    /// </summary>
    private bool StatusParameterGueltig(string datenannahmeStelle, string verfahren, TransportDaten transportDaten, string requestDatei, out string err)
    {
      if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
        return false;
      if (!TransportDatenGueltig(transportDaten, out err))
        return false;
      if (string.IsNullOrEmpty(transportDaten.KontaktEmailAdresse.Adresse))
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
      if (transportDaten.Verschluesselung.VerschlueselungsVerfahren == VerschluesselungsverfahrenEnum.None)
      {
        err = "Das Verschlüsselungsverfahren wurde nicht angegeben!";
        return false;
      }
      if (string.IsNullOrEmpty(requestDatei))
      {
        err = "Die Antwortdatei wurde nicht angegeben!";
        return false;
      }
      if (!Helper.PathValid(requestDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Status query header: TestIndicator, sender with its class attribute, receiver, request id,
    /// time stamp, the cloned application, the fixed procedure DeliveryServer, the query data type,
    /// and the request-with-response scenario.
    /// </summary>
    private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
    {
      eXTraRequestStatusabfrage = new eXTraRequestStatusabfrage
      {
        TransportHeader = new TransportHeader
        {
          Absender = new Absender(),
          Empfaenger = new Empfaenger(),
        },
      };
      // A Verfahren starting with T, ignoring case, marks test data; anything else, including E*
      // and Eabc, marks live data. For example, Tabc gives the PROCESS URI and E* gives the NONE
      // URI.
      var indicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorEnum.Testdaten : TestIndicatorEnum.Echtdaten);
      var typeString = transportDaten.Absender.SenderId.Id.Length == 8 ? "Betriebsnummer" : "Institutionskennzeichen";
      eXTraRequestStatusabfrage.TransportHeader.TestIndicator = indicator;
      eXTraRequestStatusabfrage.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.SenderId.Id, BnIkClassIDType = typeString };
      eXTraRequestStatusabfrage.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.ReceiverId.Id };
      eXTraRequestStatusabfrage.TransportHeader.RequestDetailsTransport = new RequestDetails
      {
        RequestId = new RequestResponseId { Value = transportDaten.RequestId },
        TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
        Application = Helper.CloneManager.Clone(transportDaten.Application),
        Procedure = "DeliveryServer",
        DataType = "http://kommunikationsserver.solratia.de/anfrage",
        Scenario = GetScenario(ScenarioEnum.RequestWithResponse),
      };
    }

    /// <summary>
    /// Same plug-in layout as the receipt request: the contact address, the compression algorithm
    /// without sizes, and the encryption algorithm with input and output byte counts.
    /// </summary>
    private void TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, TransportDaten transportDaten)
    {
      eXTraRequestStatusabfrage.TransportPlugIns = new PlugIns
      {
        Contacts = new Contacts
        {
          SenderContact = new SenderContact
          {
            ContactEndpoint = new ContactEndpoint
            {
              EmailAdresse = transportDaten.KontaktEmailAdresse.Adresse,
            },
          },
        },
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren),
            },
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren),
            },
            InputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation),
            },
            OutputData = new ByteInfo
            {
              Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation),
            }
          },
        },
      };
    }

    /// <summary>
    /// Loads the temp file, plain or encrypted, and stores it as Base64 in TransportBody. A read or
    /// encoding failure returns false before the body is assigned.
    /// </summary>
    private static bool TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string xmlDatei, out string err)
    {
      byte[] bytes;
      if (!Helper.FileToByteArray(xmlDatei, out bytes, out err))
        return false;
      var daten = Base64.VerschluesseleBase64(bytes, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      eXTraRequestStatusabfrage.TransportBody = new TransportBody
      {
        Data = new Data
        {
          Base64CharSequence = daten,
        }
      };
      return true;
    }

    #endregion


    #region Sendenresponse

    /// <summary>
    /// Liefert die Response auf einen Sendenrequest aus einer XML-Datei
    /// </summary>
    /// <param name="datei">Die Datei mit der Response</param>
    /// <param name="response">Der Response, null wenn ein Fehler aufgetreten ist</param>
    /// <param name="err">Der evtl. aufgetretene Fehler</param>
    /// <returns>true = Lesen ok, sonst false</returns>
    public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
    {
      // Reads the response to a registration request. The file must exist and be non-empty.
      // Xml.ResponseIstEinFehlerbericht then decides whether it is an error report or a normal
      // response, and the matching type is deserialized, validated and mapped. Exactly one of the
      // two objects is set, so on success response is never null.
      response = null;
      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      var dateiLaenge = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      if (dateiLaenge == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object item;
      // Any error from the classification step ends the call before deserialization is attempted.
      var istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseSenden eXTraResponseSenden = null;
      if (istFehlerbericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out item, out err))
          return false;
        eXTraResponseError = (eXTraResponseError)item;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseSenden), out item, out err))
          return false;
        eXTraResponseSenden = (eXTraResponseSenden)item;
      }

      // Validation problems are prefixed with a general invalid-file message; response stays null
      // in that case.
      if (!ReponseSendenGueltig(eXTraResponseSenden, eXTraResponseError, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
        return false;
      }
      SetResponseSenden(eXTraResponseSenden, eXTraResponseError, out response);

      return true;
    }

    /// <summary>
    /// Error reports pass without further checks. A normal response must have a valid sender,
    /// receiver and response details in its transport header and in every package header. Package
    /// plug-ins are not checked here, since SetResponseSenden does not read them.
    /// </summary>
    private bool ReponseSendenGueltig(eXTraResponseSenden sendenResponse, eXTraResponseError responseError, out string err)
    {
      err = string.Empty;
      if (sendenResponse == null && responseError == null)
      {
        err = "Der Response wurde nicht angegeben.";
        return false;
      }
      if (sendenResponse != null)
      {
        if (!ResponseAbsenderGueltig(sendenResponse.TransportHeader.Absender, out err))
          return false;
        if (!ResponseEmpfaengerGueltig(sendenResponse.TransportHeader.Empfaenger, out err))
          return false;
        if (!ResponseDetailsGueltig(sendenResponse.TransportHeader.ResponseDetailsTransport, out err))
          return false;

        for (var i = 0; i < sendenResponse.Packages.Count; i++)
        {
          var package = sendenResponse.Packages[i];
          if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
          if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
          if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Maps a registration response to Response: first the error part, if any, then the header ids,
    /// the mapped weight and flags, and one ResponsePackage per received package with its ids,
    /// report and payload. For an error-only document, Packages stays null and only ResponseError
    /// is set.
    /// </summary>
    private void SetResponseSenden(eXTraResponseSenden sendenResponse, eXTraResponseError responseError, out Response response)
    {
      response = null;
      if (sendenResponse == null && responseError == null)
        return;

      response = new Response();
      SetResponseError(response, responseError);
      if (sendenResponse == null)
        return;

      response.Packages = new List<ResponsePackage>();

      response.RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
      response.ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
      response.AbsenderId = sendenResponse.TransportHeader.Absender.SenderId.Id;
      response.EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId.Id;
      response.ReportHighestWeight = GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
      response.ReportFlags = new List<ResponseReportFlags>();
      foreach (var reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
      {
        var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
        response.ReportFlags.Add(reportFlags);
      }

      // PackageNummer counts from 1 in document order, so the first received package gets number
      // 1.
      for (var i = 0; i < sendenResponse.Packages.Count; i++)
      {
        var package = sendenResponse.Packages[i];
        var resPackage = new ResponsePackage
        {
          PackageNummer = i + 1,
          RequestId = package.PackageHeader.RequestDetails.RequestId.Value,
          ResponseId = package.PackageHeader.ResponseDetails.ResponseId.Value,
          AbsenderId = package.PackageHeader.Absender.SenderId.Id,
          EmpfaengerId = package.PackageHeader.Empfaenger.ReceiverId.Id,
          ReportHighestWeight = GetReportEnum(package.PackageHeader.ResponseDetails.Report.HighestWeight),
          ReportFlags = new List<ResponseReportFlags>(),
        };
        foreach (var reportFlag in package.PackageHeader.ResponseDetails.Report.ReportFlags)
        {
          var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
          resPackage.ReportFlags.Add(reportFlags);
        }
        // Base64CharSequence is never left null: it stays empty unless the package body carries
        // non-empty data.
        resPackage.Base64CharSequence = string.Empty;
        if (!string.IsNullOrEmpty(package.PackageBody?.Data?.Base64CharSequence))
          resPackage.Base64CharSequence = package.PackageBody.Data.Base64CharSequence;
        response.Packages.Add(resPackage);
      }
    }

    #endregion




    #region Statusabfrageresponse




    /// <summary>
    /// Erzeugt eine Statusabfragedatei
    /// </summary>
    /// <param name="datenannahmeStelle">Die Angabe Annahmestelle ("*" für alle)</param>
    /// <param name="verfahren">Die Angabe Verfahren ("T*" bzw. "E*" für alle)</param>
    /// <param name="requestDatei">Die zu schreibende Datei</param>
    /// <param name="err">Der eventuelle Fehler</param>
    /// <returns>true, wenn die Datei erstellt werden konnte, sonst false</returns>
    public bool StatusabfrageDateiErzeugen(string datenannahmeStelle, string verfahren, string requestDatei,
      out string err)
    {
      // Writes the inner DataRequest document for a status query. StatusabfrageRequestErzeugen
      // calls it with a temp file, but it can also be called on its own. The arguments are checked
      // first, then the target path; if the write fails, the target file is deleted.
      if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
        return false;

      if (string.IsNullOrEmpty(requestDatei))
      {
        err = "Die Antwortdatei wurde nicht angegeben!";
        return false;
      }
      if (!Helper.PathValid(requestDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
        return false;
      }

      // request erzeugen
      Statusabfrage statusabfrage;
      // Builds the query from the two arguments; see StatusabfrageSetzen for how the wildcards are
      // encoded.
      StatusabfrageSetzen(out statusabfrage, datenannahmeStelle, verfahren);

      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(Statusabfrage), statusabfrage, out err, statusabfrage.GetNameSpaces()))
      {
        Helper.LoescheDatei(requestDatei);
        return false;
      }
      return true;
    }

    /// <summary>
    /// The receiving office must be * or at least 8 characters long; for example, 1234567 is
    /// refused. The Verfahren must be T* or E*, ignoring case, or exactly 4 characters, such as
    /// Eabc; Tab is refused.
    /// </summary>
    private static bool StatusabfrageParameterGueltig(string datenannahmeStelle, string verfahren, out string err)
    {
      err = string.Empty;
      if (string.IsNullOrEmpty(datenannahmeStelle))
      {
        err = "Die Datenannahmestelle wurde nicht angegeben!";
        return false;
      }
      if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) == 0 && datenannahmeStelle.Length != 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datenannahmestelle \"{0}\" ist ungültig!", datenannahmeStelle);
        return false;
      }
      if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) != 0 && datenannahmeStelle.Length < 8)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datenannahmestelle \"{0}\" ist ungültig!", datenannahmeStelle);
        return false;
      }
      if (string.IsNullOrEmpty(verfahren))
      {
        err = "Das Verfahren wurde nicht angegeben!";
        return false;
      }
      if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0
        || string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
      {
        if (verfahren.Length != 2)
        {
          err = string.Format(StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
          return false;
        }
      }
      // The first character of a four-character Verfahren is not checked here. The status header
      // treats a leading T as test and anything else as live.
      if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0
        && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0 && verfahren.Length != 4)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
        return false;
      }
      return true;
    }

    /// <summary>
    /// With * as receiving office and T* or E* as Verfahren, the query carries no arguments at all.
    /// Otherwise it gets a ReceiverID argument unless the office is *, and a Procedure argument
    /// unless the Verfahren is a wildcard.
    /// </summary>
    private static void StatusabfrageSetzen(out Statusabfrage statusabfrage, string datenannahmeStelle, string verfahren)
    {
      statusabfrage = new Statusabfrage();

      if (
        (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) == 0)
        &&
        ((string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0)
        ||
        (string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)))
      {
        // Argumente stays null here, so no Argument elements are serialized for the
        // query-everything case.
        statusabfrage.Query = new Query();
        return;
      }
      statusabfrage.Query = new Query { Argumente = new List<Argument>(), };

      if (string.Compare(datenannahmeStelle, "*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        var argument = new Argument { PropertyId = "http://www.extra-standard.de/property/ReceiverID", PropertyValue = new PropertyValue { Wert = datenannahmeStelle } };
        statusabfrage.Query.Argumente.Add(argument);
      }
      if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0
        && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0)
      {
        // The leading T or E is dropped and the rest is upper-cased. For example, Tabc gives ABC.
        var argument = new Argument { PropertyId = "http://www.extra-standard.de/property/Procedure", PropertyValue = new PropertyValue { Wert = verfahren.Substring(1).ToUpper(CultureInfo.InvariantCulture) } };
        statusabfrage.Query.Argumente.Add(argument);
      }
    }

    /// <summary>
    /// Liefert die Response einer Statusabfrage aus einer XML-Datei
    /// </summary>
    /// <param name="datei">Die Datei mit der Response</param>
    /// <param name="response">Der Response, null wenn ein Fehler aufgetreten ist</param>
    /// <param name="err">Der evtl. aufgetretene Fehler</param>
    /// <returns>true = Lesen ok, sonst false</returns>
    public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
    {
      // Reads the response to a status query, in the same steps as LeseMeldeDateiResponse:
      // existence, non-zero length, error-report detection, typed deserialization, validation,
      // then mapping. The difference is that validation also checks each package's plug-ins, which
      // the mapping relies on.
      response = null;
      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      var dateilaenge = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      if (dateilaenge == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object item;
      var istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseStatusabfrage eXTraResponseStatusabfrage = null;
      if (istFehlerbericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out item, out err))
          return false;
        eXTraResponseError = (eXTraResponseError)item;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrage), out item, out err))
          return false;
        eXTraResponseStatusabfrage = (eXTraResponseStatusabfrage)item;
      }

      if (!ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage, eXTraResponseError, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
        return false;
      }

      SetResponseStatusabfrage(eXTraResponseStatusabfrage, eXTraResponseError, out response);
      return true;
    }

    /// <summary>
    /// Like ReponseSendenGueltig, but additionally validates each package's plug-ins.
    /// SetResponseStatusabfrage cuts the DataContainer name and maps the declared algorithms, so
    /// both must be in the accepted form.
    /// </summary>
    private bool ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseError responseError, out string err)
    {
      err = string.Empty;
      if (statusabfrageResponse == null && responseError == null)
      {
        err = "Der Response wurde nicht angegeben.";
        return false;
      }

      if (statusabfrageResponse != null)
      {
        if (!ResponseAbsenderGueltig(statusabfrageResponse.TransportHeader.Absender, out err))
          return false;
        if (!ResponseEmpfaengerGueltig(statusabfrageResponse.TransportHeader.Empfaenger, out err))
          return false;
        if (!ResponseDetailsGueltig(statusabfrageResponse.TransportHeader.ResponseDetailsTransport, out err))
          return false;

        for (var i = 0; i < statusabfrageResponse.Packages.Count; i++)
        {
          var package = statusabfrageResponse.Packages[i];
          if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
          if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
          if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
          if (!ResponsePackagePlugInsGueltig(package.PackagePlugIns, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Maps a status response to Response, including per package the payload, a technical-error
    /// flag, the file name and sequence number taken from the container name, and the transform
    /// methods.
    /// </summary>
    private void SetResponseStatusabfrage(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseError responseError, out Response response)
    {
      response = null;
      if (statusabfrageResponse == null && responseError == null)
        return;

      response = new Response();
      SetResponseError(response, responseError);
      if (statusabfrageResponse == null)
        return;

      response.Packages = new List<ResponsePackage>();

      response.RequestId = statusabfrageResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
      response.ResponseId = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
      response.AbsenderId = statusabfrageResponse.TransportHeader.Absender.SenderId.Id;
      response.EmpfaengerId = statusabfrageResponse.TransportHeader.Empfaenger.ReceiverId.Id;
      response.ReportHighestWeight = GetReportEnum(statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
      response.ReportFlags = new List<ResponseReportFlags>();
      foreach (var reportFlag in statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
      {
        var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
        response.ReportFlags.Add(reportFlags);
      }

      for (var i = 0; i < statusabfrageResponse.Packages.Count; i++)
      {
        var package = statusabfrageResponse.Packages[i];
        var resPackage = new ResponsePackage
        {
          PackageNummer = i + 1,
          RequestId = package.PackageHeader.RequestDetails.RequestId.Value,
          ResponseId = package.PackageHeader.ResponseDetails.ResponseId.Value,
          AbsenderId = package.PackageHeader.Absender.SenderId.Id,
          EmpfaengerId = package.PackageHeader.Empfaenger.ReceiverId.Id,
          ReportHighestWeight = GetReportEnum(package.PackageHeader.ResponseDetails.Report.HighestWeight),
          ReportFlags = new List<ResponseReportFlags>(),
        };
        foreach (var reportFlag in package.PackageHeader.ResponseDetails.Report.ReportFlags)
        {
          var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
          resPackage.ReportFlags.Add(reportFlags);
        }
        resPackage.Base64CharSequence = string.Empty;
        resPackage.IstTechnischerFehler = false;
        // A package with body data delivers its payload. A package without body data is marked as
        // a technical error when any of its flags has weight Fehler; with only OK, INFO or WARNING
        // flags it stays false.
        if (package.PackageBody?.Data != null)
        {
          if (!string.IsNullOrEmpty(package.PackageBody.Data.Base64CharSequence))
            resPackage.Base64CharSequence = package.PackageBody.Data.Base64CharSequence;
        }
        else
        {
          foreach (var reportFlag in resPackage.ReportFlags)
          {
            if (reportFlag.Weight == ReportEnum.Fehler)
              resPackage.IstTechnischerFehler = true;
          }
        }

        // File name and sequence number are taken from the container name only when it has at
        // least 11 characters. For example, EABCD000001 in the second package gives DateiName
        // EABCD002 and DateifolgeNummer 000001. Shorter or missing names leave both properties and
        // the transform methods unset.
        if (!string.IsNullOrEmpty(package.PackagePlugIns?.DataSource.DataContainer.Name) && package.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
        {
          resPackage.DateiName = string.Format(StringHelper.FormatProvider, "{0}{1:000}", package.PackagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), i + 1);
          resPackage.DateifolgeNummer = package.PackagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);
          // A package that is a technical error or has no DataTransforms carries no transformed
          // payload, so it is reported as uncompressed and unencrypted.
          if (resPackage.IstTechnischerFehler || package.PackagePlugIns.DataTransforms == null)
          {
            resPackage.Kompressionsverfahren = Konstanten.Kompressionsverfahren.Unkomprimiert;
            resPackage.Verschluesselungsverfahren = VerschluesselungsverfahrenEnum.Unverschluesselt;
          }
          else
          {
            // When both DataTransforms and DataSource are present, validation has already limited
            // these ids to NONE or ZIP for compression and NONE or PKCS7 for encryption.
            resPackage.Kompressionsverfahren = GetCompression(package.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
            resPackage.Verschluesselungsverfahren = GetEncryption(package.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
          }
        }
        response.Packages.Add(resPackage);
      }
    }

    #endregion




    #region Quittungsresponse

    /// <summary>
    /// Liefert die Response auf einen Quittungsrequest aus einer XML-Datei
    /// </summary>
    /// <param name="datei">Die Datei mit der Response</param>
    /// <param name="response">Der Response, null wenn ein Fehler aufgetreten ist</param>
    /// <param name="err">Der evtl. aufgetretene Fehler</param>
    /// <returns>true = Lesen ok, sonst false</returns>
    public bool LeseQuittungsResponse(string datei, out Response response, out string err)
    {
      // Reads the response to a receipt request, in the same steps as the other readers. The
      // mapped result has no packages.
      response = null;
      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      var dateiLaenge = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;
      if (dateiLaenge == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object item;
      var istFehlerbericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
        return false;

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseQuittung eXTraResponseQuittung = null;
      if (istFehlerbericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out item, out err))
          return false;
        eXTraResponseError = (eXTraResponseError)item;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseQuittung), out item, out err))
          return false;
        eXTraResponseQuittung = (eXTraResponseQuittung)item;
      }
      if (!ReponseQuittungGueltig(eXTraResponseQuittung, eXTraResponseError, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
        return false;
      }

      SetResponseQuittung(eXTraResponseQuittung, eXTraResponseError, out response);
      return true;
    }

    /// <summary>
    /// Only the transport header is checked for a receipt response. eXTraResponseQuittung has no
    /// package list to inspect.
    /// </summary>
    private bool ReponseQuittungGueltig(eXTraResponseQuittung quittungResponse, eXTraResponseError responseError, out string err)
    {
      err = string.Empty;
      if (quittungResponse == null && responseError == null)
      {
        err = "Der Response wurde nicht angegeben.";
        return false;
      }
      if (quittungResponse != null)
      {
        if (!ResponseAbsenderGueltig(quittungResponse.TransportHeader.Absender, out err))
          return false;
        if (!ResponseEmpfaengerGueltig(quittungResponse.TransportHeader.Empfaenger, out err))
          return false;
        if (!ResponseDetailsGueltig(quittungResponse.TransportHeader.ResponseDetailsTransport, out err))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Copies the error part, if any, then the header ids, weight and flags. Packages is never
    /// assigned here, so it stays null for receipt responses.
    /// </summary>
    private void SetResponseQuittung(eXTraResponseQuittung quittungResponse, eXTraResponseError responseError, out Response response)
    {
      response = null;
      if (quittungResponse == null && responseError == null)
        return;
      response = new Response();
      SetResponseError(response, responseError);
      if (quittungResponse == null)
        return;
      response.RequestId = quittungResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
      response.ResponseId = quittungResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
      response.AbsenderId = quittungResponse.TransportHeader.Absender.SenderId.Id;
      response.EmpfaengerId = quittungResponse.TransportHeader.Empfaenger.ReceiverId.Id;
      response.ReportHighestWeight = GetReportEnum(quittungResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
      response.ReportFlags = new List<ResponseReportFlags>();
      foreach (var reportFlag in quittungResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
      {
        var reportFlags = new ResponseReportFlags { Weight = GetReportEnum(reportFlag.Weight), Code = reportFlag.Code, Text = reportFlag.Text };
        response.ReportFlags.Add(reportFlags);
      }
    }

    #endregion




    #endregion

    #endregion




    #region Statusabfrage Elemente

    /// <summary>
    /// Root element DataRequest of the inner status query document, with version and schemaLocation
    /// attributes; schemaLocation lives in the XML Schema instance namespace.
    /// </summary>
    [XmlRoot(ElementName = "DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class Statusabfrage
    {
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.3";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\KomServer-2-DataRequest-1.xsd";
      [XmlElement(ElementName = "Query", Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public Query Query { get; set; }

      /// <summary>
      /// Supplies fixed prefixes for the serializer: xs, xsi and xmsg. Without them the serializer
      /// would pick its own prefixes.
      /// </summary>
      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xs", @"http://www.w3.org/2001/XMLSchema");
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xmsg", @"http://www.extra-standard.de/namespace/message/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Query holds zero or more Argument elements, written directly as children, with no wrapper
    /// element. A null list produces no Argument elements.
    /// </summary>
    public class Query
    {
      [XmlElement("Argument", Namespace = "http://www.extra-standard.de/namespace/message/1", IsNullable=false)]
      public List<Argument> Argumente { get; set; }
    }

    /// <summary>
    /// One filter of the status query: the property attribute names the field, and the EQ child
    /// element holds the required value as text.
    /// </summary>
    public class Argument
    {
      [XmlAttribute(AttributeName = "property")]
      public string PropertyId { get; set; }
      [XmlElement(ElementName = "EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public PropertyValue PropertyValue { get; set; }
    }

    /// <summary>
    /// The value is written as the element's text content, with no child element of its own.
    /// </summary>
    public class PropertyValue
    {
      [XmlText]
      public string Wert { get; set; }
    }

    /// <summary>
    /// Root Transport element of the status query request in the request namespace, with version
    /// 1.4 and profile 1.4 attributes.
    /// </summary>
    [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestStatusabfrage
    {
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.4";
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\KomServer-2-request-1.xsd";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportHeader TransportHeader { get; set; }
      [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }
      [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportBody TransportBody { get; set; }

      /// <summary>
      /// Prefixes for the request document: xsi, xcpt for components, xplg for plug-ins, and xreq
      /// for the request namespace.
      /// </summary>
      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xreq", @"http://www.extra-standard.de/namespace/request/1");
        return namespaces;
      }
    }

    #endregion




    #region Response Elemente

    /// <summary>
    /// Root Transport element of a registration response. The received packages sit as Package
    /// items inside a TransportBody wrapper, after the TransportHeader. Once one element member
    /// carries an Order, XmlSerializer requires every element member of the type to carry one.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseSenden
    {
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.3";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-1-response-1.xsd";
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.3";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
      public TransportHeader TransportHeader { get; set; }
      [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 2), XmlArrayItem(ElementName = "Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public List<PackageResponse> Packages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xres", @"http://www.extra-standard.de/namespace/response/1");
        return namespaces;
      }
    }

    /// <summary>
    /// One received package: header, optional plug-ins and optional body. The readers treat a
    /// missing body or missing plug-ins as allowed.
    /// </summary>
    [Serializable]
    public class PackageResponse
    {
      [XmlElement(ElementName = "PackageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public PackageHeader PackageHeader { get; set; }
      [XmlElement(ElementName = "PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public PackagePlugIns PackagePlugIns { get; set; }
      [XmlElement(ElementName = "PackageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
        public PackageBody PackageBody { get; set; }
    }

    /// <summary>
    /// Root Transport element of a status query response. Its packages can carry DataSource
    /// plug-ins that describe the returned file.
    /// </summary>
    [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseStatusabfrage
    {
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.3";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-2-response-1.xsd";
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.3";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportHeader TransportHeader { get; set; }
      [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      [XmlArrayItem(ElementName = "Package", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public List<PackageResponse> Packages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xreq", @"http://www.extra-standard.de/namespace/response/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Root Transport element of a receipt response; it has only a TransportHeader.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseQuittung
    {
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.3";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/response/1 ..\xsd\KomServer-3-response-1.xsd";
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.3";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1", Order = 1)]
      public TransportHeader TransportHeader { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xres", @"http://www.extra-standard.de/namespace/response/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Root ExtraError element of an error report in the service namespace. The reason is in the
    /// service namespace, while ids, time stamp and report come from the components namespace.
    /// </summary>
    [XmlRoot(ElementName = "ExtraError", Namespace = "http://www.extra-standard.de/namespace/service/1")]
    public class eXTraResponseError
    {
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.0";
      [XmlElement(ElementName = "Reason", Namespace = "http://www.extra-standard.de/namespace/service/1")]
      public string Reason { get; set; }
      [XmlElement(ElementName = "RequestID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestResponseId RequestId { get; set; }
      [XmlElement(ElementName = "ResponseID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestResponseId ResponseId { get; set; }
      [XmlElement(ElementName = "TimeStamp", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public string TimeStamp { get; set; }
      [XmlElement(ElementName = "Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Report Report { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xsrv", @"http://www.extra-standard.de/namespace/service/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Flat result returned by the three Lese...Response methods. The setters are internal, so
    /// callers outside the assembly can only read these values.
    /// </summary>
    public class Response
    {
      public string RequestId { get; internal set; }
      public string ResponseId { get; internal set; }
      public string AbsenderId { get; internal set; }
      public string AbsenderName { get; internal set; }
      public string EmpfaengerId { get; internal set; }
      public string EmpfaengerName { get; internal set; }

      public ReportEnum ReportHighestWeight { get; internal set; }
      public List<ResponseReportFlags> ReportFlags { get; internal set; }

      /// <summary>
      /// Stays null for receipt responses and for documents that are only an error report.
      /// </summary>
      public List<ResponsePackage> Packages { get; internal set; }

      /// <summary>
      /// Set only when the file was an error report; null otherwise.
      /// </summary>
      public ResponseError ResponseError { get; internal set; }
    }

    /// <summary>
    /// One package of a registration or status response, numbered from 1 in document order.
    /// </summary>
    public class ResponsePackage
    {
      public int PackageNummer { get; set; }
      public string RequestId { get; internal set; }
      public string ResponseId { get; internal set; }
      public string AbsenderId { get; internal set; }
      public string AbsenderName { private get; set; }
      public string EmpfaengerId { get; internal set; }
      public string EmpfaengerName { get; internal set; }

      public ReportEnum ReportHighestWeight { get; internal set; }
      public List<ResponseReportFlags> ReportFlags { get; internal set; }

      public string Base64CharSequence { get; internal set; }
      /// <summary>
      /// Set by SetResponseStatusabfrage when a package has no body data and at least one error
      /// flag; the other readers leave it false.
      /// </summary>
      public bool IstTechnischerFehler { get; set; }
      /// <summary>
      /// Filled only for status responses whose container name has at least 11 characters: the
      /// five-character prefix plus the 1-based package number as three digits, and the
      /// six-character sequence number.
      /// </summary>
      public string DateiName { get; internal set; }
      public string DateifolgeNummer { get; internal set; }
      public VerschluesselungsverfahrenEnum Verschluesselungsverfahren { get; internal set; }
      public Konstanten.Kompressionsverfahren Kompressionsverfahren { get; internal set; }
    }

    /// <summary>
    /// Content of an error report: the mapped reason, the ids when present, the time stamp, and the
    /// mapped report weight and flags.
    /// </summary>
    public class ResponseError
    {
      public ReasonEnum Reason { get; set; }
      public string RequestId { get; internal set; }
      public string ResponseId { get; internal set; }
      public string TimeStamp { private get; set; }

      public ReportEnum ReportHighestWeight { get; internal set; }
      public List<ResponseReportFlags> ReportFlags { get; internal set; }
    }

    /// <summary>
    /// One report flag with its mapped weight and its code and text as received.
    /// </summary>
    public class ResponseReportFlags
    {
      public ReportEnum Weight { get; set; }
      public string Code { get; set; }
      public string Text { get; set; }
    }

    #endregion




    #region Quittung Elemente

    /// <summary>
    /// One response id to acknowledge. QuittungsParameterGueltig rejects entries whose ResponseId
    /// is empty.
    /// </summary>
    public class QuittungsParameter
    {
      public string ResponseId { get; set; }
    }

    /// <summary>
    /// Root Transport element of the receipt request in the request namespace, with profile and
    /// version 1.4. The inner receipt document travels Base64-encoded in TransportBody.
    /// </summary>
    [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestQuittung
    {
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\KomServer-3-request-1.xsd";
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.4";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportHeader TransportHeader { get; set; }
      [XmlElement(ElementName = "TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }
      [XmlElement(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportBody TransportBody { get; set; }

      /// <summary>
      /// Prefixes for the receipt request: xs, xsi, xcpt, xplg and xreq.
      /// </summary>
      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xs", @"http://www.w3.org/2001/XMLSchema");
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xreq", @"http://www.extra-standard.de/namespace/request/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Root ConfirmationOfReceipt element of the inner receipt document. QuittungsDateienSchreiben
    /// fills its single PropertySet with up to 1000 response ids.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class Quittung
    {
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.3";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/message/1 ..\xsd\KomServer-3-ConfirmationOfReceipt-1.xsd";
      [XmlElement(ElementName = "PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
      public PropertySet PropertySet { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xmsg", @"http://www.extra-standard.de/namespace/message/1");
        return namespaces;
      }
    }

    /// <summary>
    /// Alternative layout with separate lists of Property and PropertySet elements, in that order.
    /// </summary>
    [Serializable]
    public class ConfirmationOfReceipt
    {
      [XmlElement(ElementName = "Property", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 1)]
      public List<Property> Properties { get; set; }

      [XmlElement(ElementName = "PropertySet", Namespace = "http://www.extra-standard.de/namespace/message/1", Order = 2)]
      public List<PropertySet> PropertySets { get; set; }
    }

    /// <summary>
    /// Named property holding a single Value element.
    /// </summary>
    [Serializable]
    public class Property
    {
      [XmlAttribute(AttributeName = "name")]
      public string Name { get; set; }

      [XmlElement(ElementName = "Value")]
      public Value Value { get; set; }
    }

    /// <summary>
    /// Named set whose Value elements are written directly under it, with no wrapper element. The
    /// receipt uses a name ending in ResponseID here.
    /// </summary>
    [Serializable]
    public class PropertySet
    {
      [XmlAttribute(AttributeName = "name")]
      public string Name { get; set; }

      [XmlElement(ElementName = "Value")]
      public List<Value> Values { get; set; }
    }

    /// <summary>
    /// Plain text value; for a receipt, one response id.
    /// </summary>
    [Serializable]
    public class Value
    {
      [XmlText]
      public string Wert { get; set; }
    }

    #endregion




    #region Meldung Elemente

    /// <summary>
    /// Input for one package of the registration request; PaketDatenGueltig checks each of these
    /// fields.
    /// </summary>
    public class PaketDaten
    {
      /// <summary>
      /// Presets empty sender, receiver and contact objects and the character set I7. SenderId and
      /// ReceiverId are left null, so callers must fill them before validation.
      /// </summary>
      public PaketDaten()
      {
        Absender = new Absender();
        Empfaenger = new Empfaenger();
        KontaktEmailAdresse = new EmailAdresse();
        Encoding = "I7";
      }

      /// <summary>
      /// Die verschlüsselte Nutzdatendatei
      /// </summary>
      public string VerschluesselteNutzdatenDatei { get; set; }

      /// <summary>
      /// Die sechsstellige Dateinamensfolgenummer (mit führenden Nullen)
      /// </summary>
      public string DateifolgeNummer { get; set; }

      /// <summary>
      /// Die Kompressionsdaten
      /// </summary>
      public Kompression Kompression { get; set; }

      /// <summary>
      /// Die Verschlüsselungsdaten
      /// </summary>
      public Verschluesselung Verschluesselung { get; set; }

      /// <summary>
      /// RequestId
      /// </summary>
      public string RequestId { get; set; }

      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// Das Absenderobjekt
      /// </summary>
      public Absender Absender { get; set; }

      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// Das Empfängerobjekt
      /// </summary>
      public Empfaenger Empfaenger { get; set; }

      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// Die Kontaktdaten des Absenders
      /// </summary>
      public EmailAdresse KontaktEmailAdresse { get; set; }

      /// <summary>
      /// Der Zeichensatz des Pakets
      /// </summary>
      public string Encoding { get; set; }
    }

    /// <summary>
    /// Transport-level input shared by all three request builders. The receipt and status builders
    /// write file sizes back into its Kompression and Verschluesselung objects.
    /// </summary>
    public class TransportDaten
    {
      /// <summary>
      /// Presets empty sender, receiver, application and contact objects. Kompression and
      /// Verschluesselung stay null, so callers must set them for receipt and status requests, or
      /// TransportDatenGueltig fails.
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
    /// Sendenrequest der Meldedaten
    /// </summary>
    [XmlRoot(ElementName = "Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestSenden
    {
      /// <summary>
      /// Fixed profile, schemaLocation and version attributes of the registration request.
      /// </summary>
      [XmlAttribute(AttributeName = "profile")]
      public string Profile = @"http://www.extra-standard.de/profile/DEUEVGKV/1.4";
      [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = @"http://www.extra-standard.de/namespace/request/1 ..\xsd\xsd_KomServer_1_request_senden_datenlieferungen.xsd";
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.4";
      [XmlElement(ElementName = "TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 1)]
      public TransportHeader TransportHeader { get; set; }
      /// <summary>
      /// Packages are written as Package items inside a TransportBody wrapper, after the
      /// TransportHeader. PackagesDerMeldeDateiSetzen creates the list when the first package is
      /// added.
      /// </summary>
      [XmlArray(ElementName = "TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1", Order = 2)]
      [XmlArrayItem(ElementName = "Package", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public List<PackageRequest> Packages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");
        namespaces.Add(@"xcpt", @"http://www.extra-standard.de/namespace/components/1");
        namespaces.Add(@"xplg", @"http://www.extra-standard.de/namespace/plugins/1");
        namespaces.Add(@"xreq", @"http://www.extra-standard.de/namespace/request/1");
        return namespaces;
      }
    }

    /// <summary>
    /// One outgoing package: header, plug-ins, and the payload as Base64 in PackageBody.
    /// </summary>
    [Serializable]
    public class PackageRequest
    {
      [XmlElement(ElementName = "PackageHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public PackageHeader PackageHeader { get; set; }
      [XmlElement(ElementName = "PackagePlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public PackagePlugIns PackagePlugIns { get; set; }
      [XmlElement(ElementName = "PackageBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
        public PackageBody PackageBody { get; set; }
    }

    /// <summary>
    /// Package-level request details with a preset registration DataType; its elements are written
    /// in declaration order.
    /// </summary>
    [Serializable]
    public class RequestDetailsPackage
    {
      [XmlElement(ElementName = "RequestID")]
        public RequestResponseId RequestId { get; set; }
      [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp { get; set; }
      [XmlElement(ElementName = "Procedure")]
        public string Procedure { get; set; }
      [XmlElement(ElementName = "Scenario")]
        public string Scenario { get; set; }
      [XmlElement(ElementName = "DataType")]
        public string DataType = @"http://kommunikationsserver.solratia.de/meldung";
    }

    /// <summary>
    /// Data Element
    /// </summary>
    [Serializable]
    public class Data
    {
      [XmlElement(ElementName="Base64CharSequence")]
      public string Base64CharSequence { get; set; }
    }

    /// <summary>
    /// SenderID bzw. ReceiverID Element
    /// </summary>
    [Serializable]
    public class SenderReceiverId
    {
      [XmlAttribute(AttributeName = "class")]
      public string BnIkClassIDType = @"Betriebsnummer";
      [XmlText]
      public string Id { get; set; }
    }

    #endregion




    #region PlugIns

    /// <summary>
    /// Transport-level plug-ins: the contact details and the transform descriptions.
    /// </summary>
    [Serializable]
    public class PlugIns
    {
      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// Contacts Element
      /// </summary>
      [XmlElement(ElementName = "Contacts", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Contacts Contacts { get; set; }

      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// DataTransforms Element
      /// </summary>
      [XmlElement(ElementName = "DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public DataTransforms DataTransforms { get; set; }
    }

    /// <summary>
    /// Package-level plug-ins add the DataSource that describes the payload file.
    /// </summary>
    [Serializable]
    public class PackagePlugIns : PlugIns
    {
      [XmlElement(ElementName = "DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public DataSource DataSource { get; set; }
    }

    [Serializable]
    public class DataSource
    {
      [XmlElement(ElementName = "DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public DataContainer DataContainer { get; set; }
    }

    /// <summary>
    /// Describes the payload container through attributes: type, created time, character set and
    /// name. The name encodes the file prefix and the six-digit sequence number.
    /// </summary>
    [Serializable]
    public class DataContainer
    {
      [XmlAttribute(AttributeName = "type")]
      public string Type { get; set; }

      [XmlAttribute(AttributeName = "created")]
      public string Erzeugt { get; set; }

      [XmlAttribute(AttributeName = "encoding")]
      public string Encoding { get; set; }

      [XmlAttribute(AttributeName = "name")]
      public string Name { get; set; }
    }

    /// <summary>
    /// Contact plug-in with a fixed version attribute.
    /// </summary>
    [Serializable]
    public class Contacts
    {
      [XmlAttribute(AttributeName = "version")]
      public string Version = "1.0";

      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// SenderContact Element
      /// </summary>
      [XmlElement(ElementName = "SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public SenderContact SenderContact { get; set; }
    }

    [Serializable]
    public class SenderContact
    {
      /// <summary>
      /// Endpoint Element
      /// </summary>
      [XmlElement(ElementName = "Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ContactEndpoint ContactEndpoint { get; set; }
    }

    /// <summary>
    /// The type attribute is held in a field named Version and defaults to SMTP. EmailAdresse also
    /// starts as SMTP until the builders replace it with the contact address.
    /// </summary>
    [Serializable]
    public class ContactEndpoint
    {
      [XmlAttribute(AttributeName = "type")]
      public string Version = "SMTP";

      [XmlText]
      public string EmailAdresse = "SMTP";
    }

    /// <summary>
    /// The order attribute defaults to 2, placing encryption after compression, which defaults to
    /// 1.
    /// </summary>
    [Serializable]
    public class Encryption
    {
      [XmlElement(ElementName = "Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Algorithmus Algorithmus { get; set; }

      [XmlAttribute(AttributeName = "order")]
      public string Reihenfolge = "2";

      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo InputData { get; set; }

      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo OutputData { get; set; }
    }

    /// <summary>
    /// The id attribute holds the algorithm URI produced by GetCompression or GetEncryption.
    /// </summary>
    [Serializable]
    public class Algorithmus
    {
      [XmlAttribute(AttributeName = "id")]
      public string AlgorithmusId { get; set; }
    }

    /// <summary>
    /// The order attribute defaults to 1. Receipt and status requests leave InputData and
    /// OutputData null here, so those elements are omitted.
    /// </summary>
    [Serializable]
    public class Compression
    {
      [XmlElement(ElementName = "Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Algorithmus Algorithmus { get; set; }

      [XmlAttribute(AttributeName = "order")]
      public string Reihenfolge = "1";

      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo InputData { get; set; }

      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo OutputData { get; set; }
    }

    /// <summary>
    /// Byte count written as a string attribute, formatted from the long sizes by the builders.
    /// </summary>
    [Serializable]
    public class ByteInfo
    {
      [XmlAttribute(AttributeName = "bytes")]
      public string Bytes { get; set; }
    }

    /// <summary>
    /// Body
    /// </summary>
    [Serializable]
    public class TransportBody
    {
      // ReSharper disable once InconsistentNaming
      /// <summary>
      /// Data Element
      /// </summary>
      [XmlElement(ElementName = "Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Data Data { get; set; }
    }

    /// <summary>
    /// Body
    /// </summary>
    [Serializable]
    public class PackageBody
    {
      /// <summary>
      /// The package payload lives in the components namespace, like the transport body.
      /// </summary>
      [XmlElement(ElementName = "Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Data Data { get; set; }
    }

    #endregion




    #region StandardElemente

    /// <summary>
    /// TransportHeader
    /// </summary>
    [Serializable]
    public class TransportHeader
    {
      /// <summary>
      /// The Order values fix the element sequence: TestIndicator, Sender, Receiver,
      /// RequestDetails, ResponseDetails. Null members, such as ResponseDetails in requests, are
      /// omitted.
      /// </summary>
      [XmlElement(ElementName = "TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 1)]
      public string TestIndicator { get; set; }

      // ReSharper disable InconsistentNaming
      [XmlElement(ElementName = "Sender", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 2)]
      public Absender Absender { get; set; }

      [XmlElement(ElementName = "Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
      public Empfaenger Empfaenger { get; set; }
      // ReSharper restore InconsistentNaming

      [XmlElement(ElementName = "RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 4)]
      public RequestDetails RequestDetailsTransport { get; set; }

      [XmlElement(ElementName = "ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 5)]
      public ResponseDetails ResponseDetailsTransport { get; set; }
    }

    /// <summary>
    /// PackageHeader
    /// </summary>
    [Serializable]
    public class PackageHeader
    {
      /// <summary>
      /// Package header elements, each optional. Requests fill RequestDetails, and responses also
      /// carry ResponseDetails.
      /// </summary>
      [XmlElement(ElementName = "TestIndicator", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public string TestIndicator { get; set; }

      // ReSharper disable InconsistentNaming
      [XmlElement(ElementName = "Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Absender Absender { get; set; }

      [XmlElement(ElementName = "Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Empfaenger Empfaenger { get; set; }
      // ReSharper restore InconsistentNaming

      /// <summary>
      /// RequestDetails Element
      /// </summary>
      [XmlElement(ElementName = "RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestDetails RequestDetails { get; set; }

      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public ResponseDetails ResponseDetails { get; set; }
    }

    /// <summary>
    /// RequestDetails
    /// </summary>
    [Serializable]
    public class RequestDetails
    {
      /// <summary>
      /// Order fixes the sequence RequestID, TimeStamp, Application, Procedure, DataType, Scenario.
      /// Members left null, such as Procedure in the registration transport header, are omitted.
      /// </summary>
      [XmlElement(ElementName="RequestID", Order = 1)]
      public RequestResponseId RequestId { get; set; }

      [XmlElement(ElementName="TimeStamp", Order = 2)]
      public string TimeStamp { get; set; }

      [XmlElement(ElementName="Application", Namespace = "http://www.extra-standard.de/namespace/components/1", Order = 3)]
      public Application Application { get; set; }

      [XmlElement(ElementName = "Procedure", Order = 4)]
      public string Procedure { get; set; }

      [XmlElement(ElementName = "DataType", Order = 5)]
      public string DataType { get; set; }

      [XmlElement(ElementName = "Scenario", Order = 6)]
      public string Scenario { get; set; }
    }

    /// <summary>
    /// ResponseDetails
    /// </summary>
    [Serializable]
    public class ResponseDetails
    {
      // ReSharper disable once InconsistentNaming
      [XmlElement(ElementName = "ResponseID")]
      public RequestResponseId ResponseId { get; set; }

      /// <summary>
      /// Time stamp as text from the response; the readers do not copy it into Response.
      /// </summary>
      [XmlElement(ElementName="TimeStamp")]
      public string TimeStamp { get; set; }

      /// <summary>
      /// Report of the response; ReponseReportGueltig requires a weight and at least one complete
      /// flag.
      /// </summary>
      [XmlElement(ElementName = "Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Report Report { get; set; }
    }

    /// <summary>
    /// Sender Element
    /// </summary>
    [Serializable]
    public class Absender
    {
      /// <summary>
      /// SenderID Element
      /// </summary>
      [XmlElement(ElementName = "SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public SenderReceiverId SenderId { get; set; }
    }

    /// <summary>
    /// Receiver Element
    /// </summary>
    [Serializable]
    public class Empfaenger
    {
      /// <summary>
      /// ReceiverID Element
      /// </summary>
      [XmlElement(ElementName = "ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public SenderReceiverId ReceiverId { get; set; }
    }

    /// <summary>
    /// Application Element
    /// </summary>
    [Serializable]
    public class Application
    {
      /// <summary>
      /// Product and manufacturer of the sending software, both required by
      /// SoftwareInformationsDatenGueltig.
      /// </summary>
      [XmlElement(ElementName = "Product")]
      public string Product { get; set; }

      [XmlElement(ElementName = "Manufacturer")]
      public string Manufacturer { get; set; }
    }

    /// <summary>
    /// Report
    /// </summary>
    public class Report
    {
      /// <summary>
      /// Flags are serialized as repeated Flag elements without a wrapper, and the highest weight
      /// as an attribute.
      /// </summary>
      [XmlElement(ElementName = "Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public ReportFlag[] ReportFlags { get; set; }
      [XmlAttribute(AttributeName = "highestWeight")]
      public string HighestWeight { get; set; }
    }

    /// <summary>
    /// Flag
    /// </summary>
    public class ReportFlag
    {
      /// <summary>
      /// Weight attribute and code and text elements of one flag; GetReportEnum maps the weight by
      /// suffix.
      /// </summary>
      [XmlAttribute(AttributeName = "weight")]
      public string Weight { get; set; }
      [XmlElement(ElementName = "Code")]
      public string Code { get; set; }
      [XmlElement(ElementName = "Text")]
      public string Text { get; set; }
    }

    #endregion
  }
}
