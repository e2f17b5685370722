/*
 * Builds eXTra-standard XML request files for the eubp procedure and reads the server's response
 * files back into a flat Response model. Each public builder (send, confirmation, status query)
 * runs a chain of validators that stops at the first problem and returns a German message through
 * an out string, fills the XmlSerializer-mapped classes nested at the end of the class, and writes
 * the file through Xml.XmlDateiSchreiben. Confirmation and status requests first write an inner
 * XML document to a temporary file, can encrypt it in place through the caller's CryptCore, and
 * embed its bytes as Base64 in the transport body; send requests embed the caller's payload files
 * the same way, one Message per file. The three Lese...Response readers choose a target type from
 * the file content, deserialize, validate and flatten the result. Small Get... helpers translate
 * enums to eXTra URIs and back, and the reverse lookups match only on the URI's ending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota
{
  /// <summary>
  /// The class has no instance state; its only fields are the two static length limits, so one
  /// instance can serve any number of calls and static and instance members differ only in
  /// declaration.
  /// </summary>
  public class eXTraeuBP
  {
    /// <summary>
    /// Upper bound in characters for MessageDaten.AktenzeichenAbsender, enforced in
    /// MessageDatenGueltig: 20 characters pass, 21 are rejected; empty or null values are not
    /// checked at all.
    /// </summary>
    public static readonly int MaximaleLaengeAktenzeichenAbsender = 20;
    /// <summary>
    /// Same limit for MessageDaten.ZusatzParameter, checked in MessageDatenGueltig only when the
    /// value is non-empty.
    /// </summary>
    public static readonly int MaximaleLaengeZusatzParameter = 20;

    /// <summary>
    /// Reports whether s contains a hyphen, the character GetDataContainerName puts between the
    /// parts of a container name; a hyphen inside AktenzeichenAbsender or ZusatzParameter would
    /// blur those boundaries, so MessageDatenGueltig rejects it. A null s throws, which is why
    /// every caller tests IsNullOrEmpty first.
    /// </summary>
    public static bool EnthaeltTrennzeichen(string s)
    {
      return (s.IndexOfAny("-".ToCharArray()) >= 0);
    }

    /// <summary>
    /// Send and confirmation requests ask for the acknowledgement scenario, the status query for
    /// request-with-response; an enum value without a case yields an empty string.
    /// </summary>
    private string GetScenario(ScenarioEnum scenarioEnum)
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

    /// <summary>
    /// Forward mapping used for the Algorithm id attribute of outgoing plug-ins; any value without
    /// a case, such as NichtDefiniert, produces an empty id string.
    /// </summary>
    private string GetCompression(Konstanten.Kompressionsverfahren kompressionsverfahren)
    {
      switch (kompressionsverfahren)
      {
        case Konstanten.Kompressionsverfahren.ohneKomprimierung:
          return "http://www.extra-standard.de/transforms/compression/NONE";

        case Konstanten.Kompressionsverfahren.Zip:
          return "http://www.extra-standard.de/transforms/compression/ZIP";

        case Konstanten.Kompressionsverfahren.GZip:
          return "http://www.extra-standard.de/transforms/compression/GZIP";

        case Konstanten.Kompressionsverfahren.Jet:
          return "http://www.extra-standard.de/transforms/compression/JET";

        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Reverse lookup by case-insensitive suffix, so any URI prefix is accepted as long as the
    /// ending matches. The argument must not be null.
    /// </summary>
    private Konstanten.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
    {
      if (kompressionsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase))
      {
        return Konstanten.Kompressionsverfahren.ohneKomprimierung;
      }

      // GZIP has to be tested before ZIP: a URI ending in GZIP also ends in ZIP and would
      // otherwise be read as Zip.
      if (kompressionsVerfahrenUri.EndsWith("GZIP", StringComparison.OrdinalIgnoreCase))
      {
        return Konstanten.Kompressionsverfahren.GZip;
      }

      if (kompressionsVerfahrenUri.EndsWith("ZIP", StringComparison.OrdinalIgnoreCase))
      {
        return Konstanten.Kompressionsverfahren.Zip;
      }

      if (kompressionsVerfahrenUri.EndsWith("JET", StringComparison.OrdinalIgnoreCase))
      {
        return Konstanten.Kompressionsverfahren.Jet;
      }

      // Unmatched URI; SetzeMessages treats this result as having no information and keeps the
      // message-level method instead.
      return Konstanten.Kompressionsverfahren.NichtDefiniert;
    }

    /// <summary>
    /// Forward mapping for encryption ids; Nicht_definiert and any other value without a case yield
    /// an empty string.
    /// </summary>
    private string GetEncryption(VerschluesselungsverfahrenEnum verschluesselungsverfahrenEnum)
    {
      switch (verschluesselungsverfahrenEnum)
      {
        case VerschluesselungsverfahrenEnum.ohneVerschluesselung:
          return "http://www.extra-standard.de/transforms/encryption/NONE";

        case VerschluesselungsverfahrenEnum.SmimePkcs7:
          return "http://www.extra-standard.de/transforms/encryption/PKCS7";

        case VerschluesselungsverfahrenEnum.SmimePem:
          return "http://www.extra-standard.de/transforms/encryption/PEM";

        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Suffix lookup like the compression one; the three endings do not overlap, so their order
    /// does not change the result. Unmatched input gives Nicht_definiert.
    /// </summary>
    private VerschluesselungsverfahrenEnum GetEncryption(string verschluesselungsVerfahrenUri)
    {
      if (verschluesselungsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase))
      {
        return VerschluesselungsverfahrenEnum.ohneVerschluesselung;
      }

      if (verschluesselungsVerfahrenUri.EndsWith("PKCS7", StringComparison.OrdinalIgnoreCase))
      {
        return VerschluesselungsverfahrenEnum.SmimePkcs7;
      }

      if (verschluesselungsVerfahrenUri.EndsWith("PEM", StringComparison.OrdinalIgnoreCase))
      {
        return VerschluesselungsverfahrenEnum.SmimePem;
      }

      return VerschluesselungsverfahrenEnum.Nicht_definiert;
    }

    /// <summary>
    /// Only Testdaten produces the PROCESS URI; Echtdaten and Unbekannt alike produce the NONE URI.
    /// </summary>
    private string GetTestIndicator(TestIndicatorEnum testIndicator)
    {
      return testIndicator == TestIndicatorEnum.Testdaten ? "http://www.extra-standard.de/test/PROCESS" : "http://www.extra-standard.de/test/NONE";
    }

    /// <summary>
    /// Unlike the other reverse lookups this one compares the whole URI, case-insensitively. A null
    /// or unrecognised value gives Unbekannt, which SetzeMessages turns into the '?' prefix letter
    /// of generated file names.
    /// </summary>
    private TestIndicatorEnum GetTestIndicator(string testIndicator)
    {
      if (string.Compare(testIndicator, "http://www.extra-standard.de/test/PROCESS", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return TestIndicatorEnum.Testdaten;
      }

      if (string.Compare(testIndicator, "http://www.extra-standard.de/test/NONE", StringComparison.OrdinalIgnoreCase) == 0)
      {
        return TestIndicatorEnum.Echtdaten;
      }

      return TestIndicatorEnum.Unbekannt;
    }

    /// <summary>
    /// Derives the DataType URI for one outgoing message from its payload file name: the name must
    /// be longer than four characters, and when the characters after the first begin with EBE the
    /// lohngehalt type is used, otherwise fibu. For example 'TEBE0...' gives lohngehalt, while
    /// 'EEBF0...' and every other name give fibu. On failure the result is empty and err holds the
    /// reason.
    /// </summary>
    private string GetDataType(string datei, out string err)
    {
      err = string.Empty;

      try
      {
        var dateiName = Path.GetFileName(datei);
        if (dateiName != null && dateiName.Length > 4)
        {
          return dateiName.Substring(1).StartsWith("EBE", StringComparison.OrdinalIgnoreCase) ? "http://www.extra-standard.de/datatypes/eubp-lohngehalt" : "http://www.extra-standard.de/datatypes/eubp-fibu";
        }

        // Reached when the path has no file name or a name of four characters or fewer.
        err = string.Format(StringHelper.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, "Der Dateiname ist leer oder kürzer als 4 Zeichen.");
      }
      catch (Exception ex)
      {
        // Exceptions from Path.GetFileName, for example for invalid path characters, are turned
        // into an error text instead of propagating.
        err = string.Format(StringHelper.FormatProvider, "Die Procedure der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
      }

      return string.Empty;
    }

    /// <summary>
    /// Applies the per-file rule of GetDataType to all messages for the transport header: only EBE
    /// names give lohngehalt, only EBF names give fibu, and a mix gives eubp-any. Unlike
    /// GetDataType, a name that matches neither marker is not counted, so a batch without any
    /// matching name yields an empty DataType.
    /// </summary>
    private static string GetDataTypeFromMessages(IEnumerable<MessageDaten> messageDaten)
    {
      var anzEbe = 0;
      var anzEbf = 0;

      foreach (var message in messageDaten)
      {
        // Names of four characters or fewer are skipped rather than reported, because this method
        // has no error output.
        var dateiName = Path.GetFileName(message.VerschluesselteNutzdatenDatei);
        if (dateiName != null && dateiName.Length > 4)
        {
          if (dateiName.Substring(1).StartsWith("EBE", StringComparison.OrdinalIgnoreCase))
          {
            anzEbe++;
          }

          if (dateiName.Substring(1).StartsWith("EBF", StringComparison.OrdinalIgnoreCase))
          {
            anzEbf++;
          }

          // Once both kinds have been seen no later file can change the outcome, so the loop ends
          // early.
          if (anzEbe > 0 && anzEbf > 0)
          {
            return "http://www.extra-standard.de/datatypes/eubp-any";
          }
        }
      }

      if (anzEbe > 0)
      {
        return "http://www.extra-standard.de/datatypes/eubp-lohngehalt";
      }

      return (anzEbf > 0) ? "http://www.extra-standard.de/datatypes/eubp-fibu" : string.Empty;
    }

    /// <summary>
    /// Builds the DataContainer name from hyphen-joined message fields: sequence number, then
    /// FolgeMessage for version 2.0.0 or KennzeichenSendungKomplett otherwise, then
    /// KennzeichenStornierung and VersionsNummer. Example: sequence '000001', version '2.1.0',
    /// flags 'J' and 'N' and ZusatzParameter 'ABC' give 'EUBP-000001-J-N-2.1.0-ABC'. The payload
    /// file name itself does not appear in the result.
    /// </summary>
    private static string GetDataContainerName(MessageDaten message, out string err)
    {
      err = string.Empty;

      try
      {
        // Path.GetFileName returns null only for a null path, so this branch guards against a
        // message without a payload path.
        if (Path.GetFileName(message.VerschluesselteNutzdatenDatei) != null)
        {
          // Null fields are formatted as empty text, so a missing flag leaves two adjacent hyphens
          // rather than failing.
          var name = string.Format(StringHelper.FormatProvider, "EUBP-{0}-{1}-{2}-{3}", message.DateifolgeNummer, string.Compare(message.VersionsNummer, "2.0.0", StringComparison.OrdinalIgnoreCase) == 0 ? message.FolgeMessage : message.KennzeichenSendungKomplett, message.KennzeichenStornierung, message.VersionsNummer);

          // Version 2.1.0 appends only ZusatzParameter, and only when it is non-empty.
          if (string.Compare(message.VersionsNummer, "2.1.0", StringComparison.OrdinalIgnoreCase) == 0)
          {
            if ((message.ZusatzParameter != null) && (message.ZusatzParameter != ""))
            {
              name += string.Format(StringHelper.FormatProvider, "-{0}", message.ZusatzParameter);
            }
          }

          // The comparison is ordinal on strings, so '3.1.0', '3.2.0' and '4.0.0' qualify
          // character by character. When either field is set both are appended:
          // AktenzeichenAbsender 'AZ1' with no ZusatzParameter ends the name with '-AZ1-'.
          if (string.Compare(message.VersionsNummer, "3.1.0", StringComparison.OrdinalIgnoreCase) >= 0)
          {
            if ( ((message.AktenzeichenAbsender != null) && (message.AktenzeichenAbsender != "")) || ((message.ZusatzParameter != null) && (message.ZusatzParameter != "")) )
            {
              name += string.Format(StringHelper.FormatProvider, "-{0}-{1}", message.AktenzeichenAbsender, message.ZusatzParameter);
            }
          }

          return name;
        }

        err = string.Format(StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", message.VerschluesselteNutzdatenDatei, "Der Dateiname ist leer.");
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", message.VerschluesselteNutzdatenDatei, ex.Message);
      }

      return string.Empty;
    }

    /// <summary>
    /// Appends the local time down to seven fractional-second digits, so the result is the id, a
    /// hyphen and 21 digits; two calls before the clock advances return the same value.
    /// </summary>
    public string GetRequestId(string id)
    {
      return string.Format(StringHelper.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
    }

    #region Response prüfen

    /// <summary>
    /// Checks a deserialized Sender. Absender.Id is XmlIgnore'd and therefore never filled when a
    /// response is read, so the id is taken from SenderId.Id.
    /// </summary>
    private bool ResponseAbsenderGueltig(Absender absender, out string err)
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
    /// Receiver counterpart of ResponseAbsenderGueltig, again reading the serialized ReceiverId
    /// because Empfaenger.Id stays null after deserialization.
    /// </summary>
    private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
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
    /// Requires ResponseDetails with a ResponseID and then delegates to the report check; every
    /// path assigns err, the last one through ReponseReportGueltig.
    /// </summary>
    private static bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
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
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// A report is valid when it has a non-empty highestWeight and at least one Flag, each with
    /// non-empty Code and Text. The error names the first failing flag by its 1-based position, so
    /// a problem in the third flag reads '3.Flags'.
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

      for (int i = 0; i < report.ReportFlags.Length; i++)
      {
        ReportFlag flag = report.ReportFlags[i];

        if (string.IsNullOrEmpty(flag.Code))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
          return false;
        }

        if (string.IsNullOrEmpty(flag.Text))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Message plug-ins are optional: without them, or without DataTransforms, the message passes.
    /// Once DataTransforms is present an Encryption with a non-empty algorithm id is required, and
    /// only the NONE and PKCS7 ids are accepted, so a PEM id fails here although GetEncryption
    /// recognises it.
    /// </summary>
    private bool ResponseMessagePlugInsGueltig(MessagePlugIns plugIns, out string err)
    {
      err = string.Empty;

      if (plugIns == null || plugIns.DataTransforms == null)
      {
        return true;
      }

      if (plugIns.DataTransforms.Encryption == null)
      {
        err = "Die Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
        return false;
      }

      if (plugIns.DataTransforms.Encryption.Algorithmus == null)
      {
        err = "Der Algorithmus der Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
        return false;
      }

      if (string.IsNullOrEmpty(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
      {
        err = "Die Id des Algorithmus der Encryption des DataTransforms des MessagePlugIns wurde nicht angegeben!";
        return false;
      }

      VerschluesselungsverfahrenEnum verschluesselungsverfahrenEnum = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
      if (verschluesselungsverfahrenEnum != VerschluesselungsverfahrenEnum.ohneVerschluesselung && verschluesselungsverfahrenEnum != VerschluesselungsverfahrenEnum.SmimePkcs7)
      {
        // Helper.GetLastPartOfUrl shortens the rejected id for the message, so the user sees the
        // method part rather than the whole URI.
        err = string.Format(StringHelper.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId));
        return false;
      }

      // The data source check only runs after the encryption check has passed; a DataSource of its
      // own is optional.
      if (plugIns.DataSource == null)
      {
        return true;
      }

      if (plugIns.DataSource.DataContainer == null)
      {
        err = "Der DataContainer des DataSource des MessagePlugIns wurde nicht angegeben!";
        return false;
      }

      if (string.IsNullOrEmpty(plugIns.DataSource.DataContainer.Name))
      {
        err = "Der Name im DataContainer des MessagePlugIns wurde nicht angegeben!";
        return false;
      }

      // SetzeMessages cuts a five-character prefix and a six-character sequence number out of this
      // name with Substring(5, 6), which needs at least 11 characters: a 10-character name is
      // rejected here, an 11-character one passes.
      if (plugIns.DataSource.DataContainer.Name.Length < 11)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Name \"{0}\" im DataContainer des MessagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Maps a weight or highestWeight value by its case-insensitive ending: a value ending in
    /// 'WARNING' becomes Warnung, one ending in 'INFO' becomes Information, and anything unmatched
    /// becomes UnbekannterFehler (0). The argument must not be null.
    /// </summary>
    private static ReportEnum GetReportEnum(string weight)
    {
      if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
      {
        return ReportEnum.Ok;
      }

      if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))
      {
        return ReportEnum.Information;
      }

      if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase))
      {
        return ReportEnum.Warnung;
      }

      if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase))
      {
        return ReportEnum.Fehler;
      }

      return ReportEnum.UnbekannterFehler;
    }

    /// <summary>
    /// Maps an ExtraError Reason by its ending; none of the endings is a suffix of another, so the
    /// order of the tests does not affect the result. Unmatched values become UnbekannterFehler.
    /// </summary>
    private static ReasonEnum GetReasonEnum(string reason)
    {
      if (reason.EndsWith("SERVICE_TEMPORARILY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
      {
        return ReasonEnum.DienstIstTemporaerNichtVerfuegbar;
      }

      if (reason.EndsWith("SERVICE_PERMANENTLY_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
      {
        return ReasonEnum.DienstIstNichtVerfuegbar;
      }

      if (reason.EndsWith("SERVICE_FAILURE", StringComparison.OrdinalIgnoreCase))
      {
        return ReasonEnum.DienstFehler;
      }

      if (reason.EndsWith("INVALID_REQUEST", StringComparison.OrdinalIgnoreCase))
      {
        return ReasonEnum.UngueltigeAnfrage;
      }

      if (reason.EndsWith("UNSPECIFIED", StringComparison.OrdinalIgnoreCase))
      {
        return ReasonEnum.UnspezifischerFehler;
      }

      return ReasonEnum.UnbekannterFehler;
    }

    #endregion

    #region Transportdatei prüfen

    /// <summary>
    /// Header check shared by all three request builders: a request id, a known test indicator,
    /// positive integer sender and receiver ids, a sender name, a software product and
    /// manufacturer, and a non-null contact address object. Only the object is required here;
    /// StatusParameterGueltig additionally demands a non-empty address.
    /// </summary>
    private static bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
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

      // The TransportDaten constructor sets Unbekannt, so this fails until the caller chooses test
      // or real data.
      if (transportDaten.TestIndicator == TestIndicatorEnum.Unbekannt)
      {
        err = "Der Testindicator der Transportdaten ist unbekannt!";
        return false;
      }

      if (!AbsenderDatenGueltig(transportDaten.Absender, out err))
      {
        return false;
      }

      if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
      {
        return false;
      }

      if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
      {
        return false;
      }

      if (transportDaten.KontaktEmailAdresse == null)
      {
        err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// The id must parse as an int of at least 1: '0', '-5', 'abc' and values beyond the int range
    /// are rejected, while '42' passes. Leading zeros are allowed, so '0042' passes as well.
    /// </summary>
    private static bool AbsenderDatenGueltig(Absender sender, out string err)
    {
      err = string.Empty;
      if (sender == null)
      {
        err = "Die Absenderdaten wurden nicht angegeben!";
        return false;
      }

      if (string.IsNullOrEmpty(sender.Id))
      {
        err = "Die Id des Absenders wurde nicht angegeben!";
        return false;
      }

      int anzahlArbeitgeber;
      if (!int.TryParse(sender.Id, out anzahlArbeitgeber) || anzahlArbeitgeber < 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Id des Absenders \"{0}\" ist kein Zahl! Die Id des Absenders muss eine Ganzzahl sein!", sender.Id);
        return false;
      }

      if (string.IsNullOrEmpty(sender.Name))
      {
        err = "Der Name des Absenders wurde nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same id rule as the sender check, but a receiver name is not required.
    /// </summary>
    private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
    {
      err = string.Empty;

      if (receiver == null)
      {
        err = "Die Empfängerdaten wurden nicht angegeben!";
        return false;
      }

      if (string.IsNullOrEmpty(receiver.Id))
      {
        err = "Die Id des Empfängers wurde nicht angegeben!";
        return false;
      }

      int abuch;
      if (!int.TryParse(receiver.Id, out abuch) || abuch < 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Id des Empfängers \"{0}\" ist kein Zahl! Die Id des Empfängers muss eine Ganzzahl sein!", receiver.Id);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Both product and manufacturer must be non-empty; the object itself is later written into the
    /// request details of every request type.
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

    #endregion

    #region Response

    /// <summary>
    /// Copies an ExtraError into response.ResponseError and leaves ResponseError untouched when
    /// there is no error document. Request and response ids are optional in the error document, but
    /// its Report and the report's flags are read unconditionally, so they must be present.
    /// </summary>
    private static void SetResponseError(Response response, eXTraResponseError responseError)
    {
      if (responseError == null)
      {
        return;
      }

      // Reason is passed to GetReasonEnum and must therefore be present in the error document.
      response.ResponseError = new ResponseError()
      {
        Reason = GetReasonEnum(responseError.Reason)
      };

      if (responseError.RequestId != null)
      {
        response.ResponseError.RequestId = responseError.RequestId.Wert;
      }
      if (responseError.ResponseId != null)
      {
        response.ResponseError.ResponseId = responseError.ResponseId.Wert;
      }

      // The error timestamp is copied as text, not parsed.
      response.ResponseError.TimeStamp = responseError.TimeStamp;
      response.ResponseError.ReportHighestWeight = GetReportEnum(responseError.Report.HighestWeight);
      response.ResponseError.ReportFlags = new List<ResponseReportFlags>();
      foreach (ReportFlag reportFlag in responseError.Report.ReportFlags)
      {
        ResponseReportFlags flag = new ResponseReportFlags()
        {
          Weight = GetReportEnum(reportFlag.Weight),
          Code = reportFlag.Code,
          Text = reportFlag.Text,
        };

        response.ResponseError.ReportFlags.Add(flag);
      }
    }

    #endregion

    #region Verschlüsseln

    /// <summary>
    /// Encrypts xmlDatei in place through the caller's CryptCore: the same path is passed as input
    /// and output, along with ZertifikatsVerzeichnis, AbsenderId, Kennwort, VerfahrensPraefix,
    /// EmpfaengerId and Protokollierung from the parameter object. The boolean result depends only
    /// on the returned VerschluesselungsErgebnis, not on err.
    /// </summary>
    private bool VerschluessleDatei(string xmlDatei, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      if (verschluesselungsParameter.CryptCore == null)
      {
        err = "Die Verschlüsselungsmethode wurde nicht angegeben!";
        return false;
      }

      var ergebnis = verschluesselungsParameter.CryptCore.VerschluesseleDatei(verschluesselungsParameter.ZertifikatsVerzeichnis, verschluesselungsParameter.AbsenderId, verschluesselungsParameter.Kennwort, verschluesselungsParameter.VerfahrensPraefix, xmlDatei, xmlDatei, verschluesselungsParameter.EmpfaengerId, verschluesselungsParameter.Protokollierung, string.Empty, out err);
      // The file with the '.SICH' suffix beside the input is deleted after the call, whether or
      // not encryption succeeded.
      Helper.LoescheDatei(xmlDatei + ".SICH");

      // A non-empty err from the crypt core is prefixed with the file name; it may be set even
      // when the result is Ok.
      if (!string.IsNullOrEmpty(err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht verschlüsselt werden! {1}", xmlDatei, err);
      }

      return (ergebnis == VerschluesselungsErgebnis.Ok);
    }

    #endregion

    #region Quittung

    /// <summary>
    /// Public entry for a bare confirmation document: validate, then write.
    /// QuittungsRequestErzeugen also uses it to produce the inner XML that it then wraps into a
    /// request.
    /// </summary>
    public bool QuittungsDateiErzeugen(List<QuittungsParameter> quittungen, string quittungsDatei, out string err)
    {
      if (!QuittungsParameterGueltig(quittungen, quittungsDatei, out err))
      {
        return false;
      }

      if (!QuittungsDateiSchreiben(quittungen, quittungsDatei, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The target file needs a valid name and an existing directory; a bare file name fails because
    /// Path.GetDirectoryName returns an empty string for it. Every entry must carry a ResponseId,
    /// and failures are reported by 1-based position.
    /// </summary>
    private bool QuittungsParameterGueltig(List<QuittungsParameter> quittungen, string quittungsDatei, out string err)
    {
      err = string.Empty;

      if (string.IsNullOrEmpty(quittungsDatei))
      {
        err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
        return false;
      }

      if (!Helper.PathValid(quittungsDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", quittungsDatei);
        return false;
      }

      string verzeichnis;
      try
      {
        // GetDirectoryName can throw for malformed paths; that exception becomes an error text.
        verzeichnis = Path.GetDirectoryName(quittungsDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", quittungsDatei, ex.Message);
        return false;
      }
      if (string.IsNullOrEmpty(verzeichnis) || !Directory.Exists(verzeichnis))
      {
        err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", quittungsDatei);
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

      // Duplicate ResponseIds are not detected; each entry becomes its own Value element.
      for (int i = 0; i < quittungen.Count; i++)
      {
        if (string.IsNullOrEmpty(quittungen[i].ResponseId))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Builds one PropertySet named by the ResponseID property with the SendData event and adds one
    /// Value per entry in list order, so the document holds one Value element per confirmed
    /// response.
    /// </summary>
    private static bool QuittungsDateiSchreiben(IEnumerable<QuittungsParameter> quittungen, string quittungsDatei, out string err)
    {
      err = string.Empty;

      var quittung = new Quittung
      {
        PropertySets = new PropertySet
        {
          Name = "http://www.extra-standard.de/property/ResponseID",
          Values = new List<Value>(),
          Event = "http://www.extra-standard.de/event/SendData",
        }
      };

      foreach (QuittungsParameter item in quittungen)
      {
        var value = new Value { Wert = item.ResponseId };
        quittung.PropertySets.Values.Add(value);
      }

      // An empty value list counts as success without writing; through QuittungsDateiErzeugen this
      // does not happen, because the validator rejects empty lists.
      if (quittung.PropertySets == null
        || quittung.PropertySets.Values.Count <= 0
        || Xml.XmlDateiSchreiben(quittungsDatei, typeof(Quittung), quittung, out err, quittung.GetNameSpaces()))
      {
        return true;
      }

      // After a failed write the possibly partial file is removed, so the caller never sees a
      // half-written confirmation.
      Helper.LoescheDatei(quittungsDatei);
      return false;
    }

    /// <summary>
    /// Builds a complete confirmation request. The inner confirmation XML goes to a temporary file
    /// in the request file's directory; the method then measures it, fills the header, optionally
    /// encrypts it in place, and only then builds the transport plug-ins. The plug-ins read the
    /// sizes just stored in transportDaten, so they must be built after the size updates. The
    /// caller's Kompression and Verschluesselung objects are modified along the way.
    /// </summary>
    public bool QuittungsRequestErzeugen(string requestDatei, List<QuittungsParameter> quittungen, TransportDaten transportDaten, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      string verzeichnis;
      if (!QuittungsRequestParameterGueltig(quittungen, requestDatei, out verzeichnis, transportDaten, out err))
      {
        return false;
      }

      // Path.GetRandomFileName returns an 8.3-style name, so the temporary file looks like
      // 'Quittung_abcdefgh.xyz.xml' and sits beside the request file.
      var xmlDatei = Path.Combine(verzeichnis, string.Format(StringHelper.FormatProvider, "Quittung_{0}.xml", Path.GetRandomFileName()));

      // This call validates the temporary path again and writes the confirmation XML that becomes
      // the transport body.
      if (!QuittungsDateiErzeugen(quittungen, xmlDatei, out err))
      {
        return false;
      }

      // Helper.GetFileLength reports failure only through err, so err, not the returned length,
      // decides whether to go on.
      var length = Helper.GetFileLength(xmlDatei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        Helper.LoescheDatei(xmlDatei);
        return false;
      }

      eXTraRequestQuittung eXTraRequestQuittung;
      // Transport-Header setzen
      TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung, transportDaten);
      // All four sizes start at the plain file length, so without encryption the plug-in reports
      // equal input and output sizes. Only the encryption sizes are serialized;
      // TransportPluginsDerQuittungSetzen writes just the algorithm id for compression.
      transportDaten.Kompression.DateiGroesseVorTransformation = length;
      transportDaten.Kompression.DateiGroesseNachTransformation = length;
      transportDaten.Verschluesselung.DateiGroesseVorTransformation = length;
      transportDaten.Verschluesselung.DateiGroesseNachTransformation = length;

      // Komprimieren/Verschlüsseln der xml-Datei
      if (verschluesselungsParameter != null)
      {
        // A null verschluesselungsParameter skips encryption, and the plain confirmation XML is
        // embedded as is.
        if (!VerschluessleDatei(xmlDatei, verschluesselungsParameter, out err))
        {
          Helper.LoescheDatei(xmlDatei);
          return false;
        }

        // Datei neu einlesen für transportDaten
        length = Helper.GetFileLength(xmlDatei, out err);
        if (!string.IsNullOrEmpty(err))
        {
          return false;
        }

        // After in-place encryption the file on disk is the encrypted one, so only the
        // post-transformation size changes; the pre-transformation size keeps the plain length.
        transportDaten.Verschluesselung.DateiGroesseNachTransformation = length;
      }

      // Transport-Plugin setzen
      TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung, transportDaten);

      // Transport-Body setzen
      if (!TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, xmlDatei, out err))
      {
        // The temporary file is removed on this failure path as well as after success below.
        Helper.LoescheDatei(xmlDatei);
        return false;
      }
      // Once its Base64 text sits in the request object, the temporary file is no longer needed.
      Helper.LoescheDatei(xmlDatei);

      // Request-Datei schreiben
      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestQuittung), eXTraRequestQuittung, out err, eXTraRequestQuittung.GetNameSpaces()))
      {
        // A failed write leaves no partial request file behind.
        Helper.LoescheDatei(requestDatei);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Same path and entry checks as QuittungsParameterGueltig, applied to the request file, plus
    /// the transport data and non-null Kompression and Verschluesselung objects, which
    /// QuittungsRequestErzeugen writes sizes into. The directory is returned so the temporary
    /// confirmation file can be placed beside the request.
    /// </summary>
    private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string requestDatei, out string verzeichnis, TransportDaten transportDaten, out string err)
    {
      verzeichnis = string.Empty;

      // Parameter prüfen
      if (string.IsNullOrEmpty(requestDatei))
      {
        err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
        return false;
      }

      if (!Helper.PathValid(requestDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
        return false;
      }
      try
      {
        verzeichnis = Path.GetDirectoryName(requestDatei);
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", requestDatei, ex.Message);
        return false;
      }

      if (string.IsNullOrEmpty(verzeichnis) || !Directory.Exists(verzeichnis))
      {
        err = string.Format(StringHelper.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", requestDatei);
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

      for (int i = 0; i < quittungen.Count; i++)
      {
        if (string.IsNullOrEmpty(quittungen[i].ResponseId))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
          return false;
        }
      }

      // Runs after the path and entry checks, so path problems are reported before transport data
      // problems.
      if (!TransportDatenGueltig(transportDaten, out err))
      {
        return false;
      }

      if (transportDaten.TestIndicator != TestIndicatorEnum.Testdaten && transportDaten.TestIndicator != TestIndicatorEnum.Echtdaten)
      {
        err = "Der Testindicator wurde nicht angegeben!";
        return false;
      }

      // Both objects must exist because QuittungsRequestErzeugen assigns their size properties
      // without null checks.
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

      return true;
    }

    /// <summary>
    /// Creates the confirmation request and fills its transport header; the caller passes an
    /// uninitialised variable, and the later steps add plug-ins and body by ref. The DataType marks
    /// a ConfirmationOfReceipt, and the scenario is request-with-acknowledgement.
    /// </summary>
    private void TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
    {
      eXTraRequestQuittung = new eXTraRequestQuittung
      {
        TransportHeader = new TransportHeader
        {
          Absender = new Absender(),
          Empfaenger = new Empfaenger()
        }
      };

      // Absender
      eXTraRequestQuittung.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);
      // Only the in-memory Id of the transport data is read; it is copied into SenderReceiverId,
      // which is the element that actually gets serialized.
      eXTraRequestQuittung.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.Id };
      eXTraRequestQuittung.TransportHeader.Absender.Name = transportDaten.Absender.Name;

      // Empfaenger
      eXTraRequestQuittung.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.Id };
      eXTraRequestQuittung.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

      // RequestDetails
      var requestDetails = new RequestDetails();
      requestDetails.RequestId = new RequestResponseId { Wert = transportDaten.RequestId };
      // The timestamp is local time, and the pattern's trailing '.0Z' is copied as text after the
      // seconds.
      requestDetails.TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now);
      // Helper.CloneManager.Clone provides the object stored in the request, not the caller's own
      // Application instance.
      requestDetails.Application = Helper.CloneManager.Clone(transportDaten.Application);
      requestDetails.Procedure = "http://www.extra-standard.de/procedures/eubp";
      requestDetails.DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt";
      requestDetails.Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement);
      eXTraRequestQuittung.TransportHeader.RequestDetailsTransport = requestDetails;
    }

    /// <summary>
    /// Writes only an algorithm id for compression, and for encryption the id plus the before and
    /// after byte counts as strings, formatted with the shared format provider.
    /// </summary>
    private void TransportPluginsDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
    {
      eXTraRequestQuittung.TransportPlugIns = new PlugIns
      {
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren)
            }
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus
            {
              AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren)
            },
            InputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseVorTransformation) },
            OutputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", transportDaten.Verschluesselung.DateiGroesseNachTransformation) }
          },
        }
      };
    }

    /// <summary>
    /// Reads the possibly encrypted file and stores its Base64 text as the transport body; on a
    /// read or encoding error err is kept and the body stays unset.
    /// </summary>
    private static bool TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, string xmlDatei, out string err)
    {
      byte[] array;
      if (!Helper.FileToByteArray(xmlDatei, out array, out err))
      {
        return false;
      }

      var s = Base64.VerschluesseleBase64(array, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      // TransportBody setzen
      eXTraRequestQuittung.TransportBody = new TransportBody { Data = new Data { Base64CharSequence = s } };

      return true;
    }

    #endregion

    #region MeldeDatei

    /// <summary>
    /// Builds a send request with one Message per MessageDaten in list order: validation, then a
    /// transport header whose DataType is aggregated over all files, then the messages with their
    /// payload files as Base64, and finally the XML file. There is no temporary file and no
    /// encryption step; payload files are embedded as they are.
    /// </summary>
    public bool MeldeDateiRequestErzeugen(List<MessageDaten> messageDaten, TransportDaten transportDaten, string requestDatei, out string err)
    {
      if (!MeldeParameterGueltig(messageDaten, transportDaten, requestDatei, out err))
      {
        return false;
      }

      eXTraRequestSenden eXTraRequestSenden;
      // Transport-Header setzen
      TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden, transportDaten, messageDaten);

      // Messages setzen
      if (!MessagesDerMeldeDateiSetzen(ref eXTraRequestSenden, messageDaten, out err))
      {
        return false;
      }

      // Request-Datei schreiben
      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
      {
        // A failed write removes the partial request file.
        Helper.LoescheDatei(requestDatei);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Messages are checked before transport data and target path, so with several problems the
    /// first message error is the one reported.
    /// </summary>
    private bool MeldeParameterGueltig(List<MessageDaten> messageDaten, TransportDaten transportDaten, string requestDatei, out string err)
    {
      // Message prüfen
      if (!MessageDatenGueltig(messageDaten, out err))
      {
        return false;
      }

      if (!TransportDatenGueltig(transportDaten, out err))
      {
        return false;
      }

      // Export-Datei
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
    /// Walks the messages in order and stops at the first violation, numbering messages from 1 in
    /// every error text. Each payload file must exist and start with T or E (case-insensitive), and
    /// the sequence number must be six characters parsing to at least 1: '000042' passes, '000000',
    /// '42' and '00004A' fail. Compression and encryption must be present with non-zero sizes and a
    /// defined encryption method, and sender, receiver and contact address must be valid.
    /// </summary>
    private bool MessageDatenGueltig(List<MessageDaten> messageDaten, out string err)
    {
      err = string.Empty;

      if (messageDaten == null)
      {
        err = "Die Messagedaten wurden nicht angegeben!";
        return false;
      }

      if (messageDaten.Count < 1)
      {
        err = "Die Messagedaten sind leer!";
        return false;
      }

      for (int i = 0; i < messageDaten.Count; i++)
      {
        MessageDaten message = messageDaten[i];

        if (string.IsNullOrEmpty(message.VerschluesselteNutzdatenDatei))
        {
          err = string.Format(StringHelper.FormatProvider, "In der {0}. Message wurde die Nutzdatendatei nicht angegeben!", i + 1);
          return false;
        }
        // File.Exists returns false for missing files and for paths it cannot check, and both
        // cases give the same error.
        if (!File.Exists(message.VerschluesselteNutzdatenDatei))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" der {1}. Message existiert nicht!", message.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }

        var dateiName = Path.GetFileName(message.VerschluesselteNutzdatenDatei);
        if (string.IsNullOrEmpty(dateiName))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" der {1}. Message kann nicht ermittelt werden!", message.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }

        // The first letter is the one GetDataType skips with Substring(1) before it looks for EBE.
        if (!dateiName.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !dateiName.StartsWith("E", StringComparison.OrdinalIgnoreCase))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" der {1}. Message muss mit \"E\" oder \"T\" beginnen!", message.VerschluesselteNutzdatenDatei, i + 1);
          return false;
        }

        if (string.IsNullOrEmpty(message.DateifolgeNummer))
        {
          err = string.Format(StringHelper.FormatProvider, "In der {0}. Message wurde die Dateifolgenummer nicht angegeben!", i + 1);
          return false;
        }

        // The length check comes first, so '42' fails here with the length message rather than as
        // a non-number.
        if (message.DateifolgeNummer.Length != 6)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" der {1}. Message ist nicht zulässig! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", message.DateifolgeNummer, i + 1);
          return false;
        }

        int dateifolgeNummer;
        if (!int.TryParse(message.DateifolgeNummer, out dateifolgeNummer) || dateifolgeNummer < 1)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" der {1}. Message ist kein Zahl! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", message.DateifolgeNummer, i + 1);
          return false;
        }

        if (string.IsNullOrEmpty(message.RequestId))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Request-ID der {0}. Message ist leer!", i + 1);
          return false;
        }

        // datentransform prüfen
        if (message.Kompression == null)
        {
          // The sizes checked below are written into the message plug-ins exactly as given;
          // nothing here measures the payload file.
          err = string.Format(StringHelper.FormatProvider, "In der {0}. Message wurden die Kompressionsdaten nicht angegeben!", i + 1);
          return false;
        }
        if (message.Kompression.DateiGroesseVorTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei vor der Kompression der {0}. Message muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (message.Kompression.DateiGroesseNachTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei nach der Kompression der {0}. Message muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (message.Verschluesselung == null)
        {
          err = string.Format(StringHelper.FormatProvider, "In der {0}. Message wurden die Verschlüsselungsdaten nicht angegeben!", i + 1);
          return false;
        }
        if (message.Verschluesselung.VerschlueselungsVerfahren == VerschluesselungsverfahrenEnum.Nicht_definiert)
        {
          err = string.Format(StringHelper.FormatProvider, "In der {0}. Message wurden das Verschlüsselungsverfahren nicht angegeben!", i + 1);
          return false;
        }
        if (message.Verschluesselung.DateiGroesseVorTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei vor der Verschlüsselung der {0}. Message muss größer als \"0\" sein!", i + 1);
          return false;
        }
        if (message.Verschluesselung.DateiGroesseNachTransformation == 0)
        {
          err = string.Format(StringHelper.FormatProvider, "Die Größe der Datei nach der Verschlüsselung der {0}. Message muss größer als \"0\" sein!", i + 1);
          return false;
        }

        // Absenderdaten prüfen
        if (!AbsenderDatenGueltig(message.Absender, out err))
        {
          // The nested validator's text is kept after the message number, so the caller sees both
          // which message failed and why.
          err = string.Format(StringHelper.FormatProvider, "Die Absenderdaten der {0}. Message sind nicht gültig! {1}", i + 1, err);
          return false;
        }

        // Empfaengerdaten prüfen
        if (!EmpfaengerDatenGueltig(message.Empfaenger, out err))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Empfängerdaten der {0}. Message sind nicht gültig! {1}", i + 1, err);
          return false;
        }

        // Unlike TransportDatenGueltig, each message also needs a non-empty address, checked right
        // after this.
        if (message.KontaktEmailAdresse == null)
        {
          err = string.Format(StringHelper.FormatProvider, "BeIn der {0}. Message wurde die Kontakt-E-Mail-Adresse nicht angegeben!", i + 1);
          return false;
        }

        if (string.IsNullOrEmpty(message.KontaktEmailAdresse.Adresse))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Kontakt-E-Mail-Adresse der {0}. Message ist leer!", i + 1);
          return false;
        }

        // Length and hyphen checks on the two free-text fields apply only when they are non-empty;
        // both fields end up as hyphen-separated parts of the container name.
        if (!string.IsNullOrEmpty(message.AktenzeichenAbsender) && message.AktenzeichenAbsender.Length > MaximaleLaengeAktenzeichenAbsender)
        {
          err = string.Format(StringHelper.FormatProvider, "Das Aktenzeichen des Absenders der {0}. Message enthält mehr als {1} Zeichen!", i + 1, MaximaleLaengeAktenzeichenAbsender);
          return false;
        }

        if (!string.IsNullOrEmpty(message.AktenzeichenAbsender) && EnthaeltTrennzeichen(message.AktenzeichenAbsender))
        {
          err = string.Format(StringHelper.FormatProvider, "Das Aktenzeichen des Absenders der {0}. Message enthält das Trennzeichen!", i + 1);
          return false;
        }

        if (!string.IsNullOrEmpty(message.ZusatzParameter) && message.ZusatzParameter.Length > MaximaleLaengeZusatzParameter)
        {
          err = string.Format(StringHelper.FormatProvider, "Der Zusatzparameter der {0}. Message enthält mehr als {1} Zeichen!", i + 1, MaximaleLaengeZusatzParameter);
          return false;
        }

        if (!string.IsNullOrEmpty(message.ZusatzParameter) && EnthaeltTrennzeichen(message.ZusatzParameter))
        {
          err = string.Format(StringHelper.FormatProvider, "Der Zusatzparameter der {0}. Message enthält das Trennzeichen!", i + 1);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Fills the send request's transport header from transportDaten. Procedure is not assigned
    /// here and keeps the eubp URI from the RequestDetails field initialiser, while DataType is
    /// aggregated over all payload file names.
    /// </summary>
    private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, TransportDaten transportDaten, IEnumerable<MessageDaten> messageDaten)
    {
      eXTraRequestSenden = new eXTraRequestSenden
      {
        TransportHeader = new TransportHeader
        {
          Absender = new Absender(),
          Empfaenger = new Empfaenger()
        }
      };

      // Absender
      eXTraRequestSenden.TransportHeader.TestIndicator = GetTestIndicator(transportDaten.TestIndicator);
      eXTraRequestSenden.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.Id };
      eXTraRequestSenden.TransportHeader.Absender.Name = transportDaten.Absender.Name;

      // Empfaenger
      eXTraRequestSenden.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.Id };
      eXTraRequestSenden.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

      // RequestDetails
      var requestDetails = new RequestDetails();
      requestDetails.RequestId = new RequestResponseId { Wert = transportDaten.RequestId };
      requestDetails.TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now);
      requestDetails.Application = Helper.CloneManager.Clone(transportDaten.Application);
      // The aggregated DataType is empty when no file name carries the EBE or EBF marker after its
      // first character.
      requestDetails.DataType = GetDataTypeFromMessages(messageDaten);
      requestDetails.Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement);
      eXTraRequestSenden.TransportHeader.RequestDetailsTransport = requestDetails;
    }

    /// <summary>
    /// Processes messages in list order and returns at the first failure, leaving the messages
    /// already added in the request object; the caller then returns without writing a file.
    /// </summary>
    private bool MessagesDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, List<MessageDaten> messageDaten, out string err)
    {
      err = string.Empty;
      for (int i = 0; i < messageDaten.Count; i++)
      {
        var messageDatenItem = messageDaten[i];
        var messageRequest = new MessageRequest();

        MessageHeader messageHeader;
        if (!SetzeMessageHeaderRequest(out messageHeader, messageDatenItem, i, out err))
        {
          return false;
        }
        messageRequest.MessageHeader = messageHeader;

        MessagePlugIns messagePlugIns;
        if (!SetzeMessagePlugInsRequest(out messagePlugIns, messageDatenItem, i, out err))
        {
          return false;
        }
        messageRequest.MessagePlugIns = messagePlugIns;

        byte[] array;
        // The file is read whole into memory before it is Base64-encoded, so memory use grows with
        // the payload size.
        if (!Helper.FileToByteArray(messageDatenItem.VerschluesselteNutzdatenDatei, out array, out err))
        {
          err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", messageDatenItem.VerschluesselteNutzdatenDatei, i + 1, err);
          return false;
        }

        var s = Base64.VerschluesseleBase64(array, out err);
        if (!string.IsNullOrEmpty(err))
        {
          return false;
        }

        // Every message body carries the fixed version '1.0'.
        messageRequest.MessageBody = new MessageBody { Version = "1.0", Data = new Data { Base64CharSequence = s } };

        // Messages is created on the first message; MessageDatenGueltig has already rejected an
        // empty list, so it always ends up non-null here.
        if (eXTraRequestSenden.Messages == null)
        {
          eXTraRequestSenden.Messages = new List<MessageRequest>();
        }

        eXTraRequestSenden.Messages.Add(messageRequest);
      }
      return true;
    }

    /// <summary>
    /// Builds the message header: sender and receiver get both the serialized SenderReceiverId and
    /// the in-memory Id, and the request timestamp is the payload file's creation time in local
    /// time without fractions. GetDataType runs inside the object initializer and sets err, which
    /// is checked afterwards, so on failure the partly built header is already in the out parameter
    /// while the method returns false.
    /// </summary>
    private bool SetzeMessageHeaderRequest(out MessageHeader messageHeader, MessageDaten message, int i, out string err)
    {
      messageHeader = null;
      DateTime timeOfFile;
      try
      {
        // Exceptions from FileInfo, for example for an invalid path, become an error text naming
        // the 1-based message.
        var fileInfo = new FileInfo(message.VerschluesselteNutzdatenDatei);
        timeOfFile = fileInfo.CreationTime;
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", message.VerschluesselteNutzdatenDatei, i + 1, ex.Message);
        return false;
      }

      messageHeader = new MessageHeader
      {
        Absender = new Absender
        {
          SenderId = new SenderReceiverId { Id = message.Absender.Id },
          Id = message.Absender.Id,
          Name = message.Absender.Name
        },
        Empfaenger = new Empfaenger
        {
          ReceiverId = new SenderReceiverId { Id = message.Empfaenger.Id },
          Name = message.Empfaenger.Name,
          Id = message.Empfaenger.Id
        },
        RequestDetails = new RequestDetails
        {
          RequestId = new RequestResponseId { Wert = message.RequestId },
          TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", timeOfFile),
          DataType = GetDataType(message.VerschluesselteNutzdatenDatei, out err)
        }
      };

      if (!string.IsNullOrEmpty(err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Procedure der {0}. Message kann nicht ermittelt werden! {1}", i + 1, err);
        return false;
      }

      // The scenario is set only after the DataType check has passed.
      messageHeader.RequestDetails.Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement);
      return true;
    }

    /// <summary>
    /// Builds message plug-ins: a FILE data container named by GetDataContainerName with the file's
    /// creation time and the fixed ISO-8859-1 encoding, plus a compression transform (order 1) and
    /// an encryption transform (order 2). Their ids come from the enum mappings, and their byte
    /// counts come from the caller's MessageDaten rather than from the file.
    /// </summary>
    private bool SetzeMessagePlugInsRequest(out MessagePlugIns messagePlugIns, MessageDaten message, int i, out string err)
    {
      messagePlugIns = null;
      DateTime timeOfFile;

      try
      {
        var fileInfo = new FileInfo(message.VerschluesselteNutzdatenDatei);
        timeOfFile = fileInfo.CreationTime;
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" der {1}. Message kann nicht gelesen werden! {2}", message.VerschluesselteNutzdatenDatei, i + 1, ex.Message);
        return false;
      }

      // messageplugins
      messagePlugIns = new MessagePlugIns
      {
        DataSource = new DataSource
        {
          DataContainer = new DataContainer
          {
            Type = "http://www.extra-standard.de/container/FILE",
            Name = GetDataContainerName(message, out err),
            Erzeugt = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", timeOfFile),
            Encoding = message.Encoding
          }
        },
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus { AlgorithmusId = GetCompression(message.Kompression.KompressionsVerfahren) },
            InputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", message.Kompression.DateiGroesseVorTransformation) },
            OutputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", message.Kompression.DateiGroesseNachTransformation) },
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus { AlgorithmusId = GetEncryption(message.Verschluesselung.VerschlueselungsVerfahren) },
            InputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", message.Verschluesselung.DateiGroesseVorTransformation) },
            OutputData = new ByteInfo { Bytes = string.Format(StringHelper.FormatProvider, "{0}", message.Verschluesselung.DateiGroesseNachTransformation) }
          }
        }
      };

      return true;
    }

    #endregion

    #region Statusabfrage

    /// <summary>
    /// Builds a status query: the inner DataRequest is written to a temporary file, optionally
    /// encrypted in place, and embedded as Base64 in the transport body. datenannahmeStelle is
    /// passed in the responseId position of StatusabfrageDateiErzeugen, so it becomes the queried
    /// ResponseID, or '*' for all, and the sender id from transportDaten fills the SenderID
    /// argument.
    /// </summary>
    public bool StatusabfrageRequestErzeugen(string requestDatei, string datenannahmeStelle, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      // Gültigkeit der Parameter prüfen
      if (!StatusParameterGueltig(datenannahmeStelle, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten, requestDatei, out err))
      {
        return false;
      }

      // A fixed file name in the system temp folder, so every call of this method writes to the
      // same path.
      var xmlDatei = Path.Combine(Path.GetTempPath(), "Statusabfrage.xml");
      if (!StatusabfrageDateiErzeugen(datenannahmeStelle, verfahren, maximaleAnzahlAbzurufenderPackages, transportDaten.Absender.Id, xmlDatei, out err))
      {
        return false;
      }

      eXTraRequestStatusabfrage eXTraRequestStatusabfrage;

      // Transport-Header setzen
      TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage, verfahren, transportDaten);

      // Komprimieren/Verschlüsseln der xml-Datei
      if (verschluesselungsParameter != null)
      {
        if (!VerschluessleDatei(xmlDatei, verschluesselungsParameter, out err))
        {
          // After a failed encryption the temporary file is removed before returning.
          Helper.LoescheDatei(xmlDatei);
          return false;
        }
      }

      TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, transportDaten);
      if (!TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, xmlDatei, out err))
      {
        return false;
      }
      // Deleted only after its Base64 text has been copied into the request object.
      Helper.LoescheDatei(xmlDatei);

      // Request-Datei schreiben
      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
      {
        // A failed write removes the partial request file.
        Helper.LoescheDatei(requestDatei);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Checks the query arguments first, then the transport data, then what only this request
    /// needs: a non-empty contact address, Kompression and Verschluesselung objects, a defined
    /// encryption method, a valid target path and a package limit of at least 1.
    /// </summary>
    private bool StatusParameterGueltig(string datenannahmeStelle, string verfahren, int maximaleAnzahlAbzurufenderPackages, TransportDaten transportDaten, string requestDatei, out string err)
    {
      // Parameter prüfen
      if (!StatusabfrageParameterGueltig(datenannahmeStelle, verfahren, out err))
      {
        return false;
      }

      if (!TransportDatenGueltig(transportDaten, out err))
      {
        return false;
      }

      // TransportDatenGueltig has already ensured that KontaktEmailAdresse is not null, so reading
      // Adresse here cannot throw.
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

      if (transportDaten.Verschluesselung.VerschlueselungsVerfahren == VerschluesselungsverfahrenEnum.Nicht_definiert)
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

      // A limit of 0 or below is rejected; the accepted value is later written as text into the
      // MaximumMessages element.
      if (maximaleAnzahlAbzurufenderPackages < 1)
      {
        err = "Die maximale Anzahl abzurufender Rückmeldungen muss größer als \"0\" sein!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// The test indicator comes from the first letter of verfahren, not from transportDaten: 'T*'
    /// or 'TEBE' mark test data, and any other value marks real data. DataType is DataRequest, and
    /// the scenario is request-with-response.
    /// </summary>
    private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string verfahren, TransportDaten transportDaten)
    {
      eXTraRequestStatusabfrage = new eXTraRequestStatusabfrage
      {
        TransportHeader = new TransportHeader() { Absender = new Absender(), Empfaenger = new Empfaenger() }
      };

      // Absender
      eXTraRequestStatusabfrage.TransportHeader.TestIndicator = GetTestIndicator(verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase) ? TestIndicatorEnum.Testdaten : TestIndicatorEnum.Echtdaten);
      eXTraRequestStatusabfrage.TransportHeader.Absender.SenderId = new SenderReceiverId { Id = transportDaten.Absender.Id };
      eXTraRequestStatusabfrage.TransportHeader.Absender.Name = transportDaten.Absender.Name;

      // Empfaenger
      eXTraRequestStatusabfrage.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId { Id = transportDaten.Empfaenger.Id };
      eXTraRequestStatusabfrage.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

      // RequestDetails
      var requestDetails = new RequestDetails();
      requestDetails.RequestId = new RequestResponseId { Wert = transportDaten.RequestId };
      requestDetails.TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now);
      requestDetails.Application = Helper.CloneManager.Clone(transportDaten.Application);
      requestDetails.Procedure = "http://www.extra-standard.de/procedures/eubp";
      requestDetails.DataType = "http://www.extra-standard.de/datatypes/DataRequest";
      requestDetails.Scenario = GetScenario(ScenarioEnum.RequestWithResponse);
      eXTraRequestStatusabfrage.TransportHeader.RequestDetailsTransport = requestDetails;
    }

    /// <summary>
    /// Only algorithm ids are written, with no InputData or OutputData sizes for either transform.
    /// </summary>
    private void TransportPluginsDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, TransportDaten transportDaten)
    {
      eXTraRequestStatusabfrage.TransportPlugIns = new PlugIns
      {
        DataTransforms = new DataTransforms
        {
          Compression = new Compression
          {
            Algorithmus = new Algorithmus { AlgorithmusId = GetCompression(transportDaten.Kompression.KompressionsVerfahren) }
          },
          Encryption = new Encryption
          {
            Algorithmus = new Algorithmus { AlgorithmusId = GetEncryption(transportDaten.Verschluesselung.VerschlueselungsVerfahren) }
          }
        }
      };
    }

    /// <summary>
    /// Same Base64 embedding as for the confirmation request; on an error the body stays unset and
    /// err explains why.
    /// </summary>
    private bool TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, string xmlDatei, out string err)
    {
      byte[] array;
      if (!Helper.FileToByteArray(xmlDatei, out array, out err))
      {
        return false;
      }

      var s = Base64.VerschluesseleBase64(array, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      // TransportBody setzen
      eXTraRequestStatusabfrage.TransportBody = new TransportBody { Data = new Data { Base64CharSequence = s } };

      return true;
    }

    #endregion

    #region Response

    /// <summary>
    /// Reads the response to a confirmation request. The file must exist and be non-empty, and
    /// Xml.ResponseIstEinFehlerbericht decides whether it is read as an ExtraError or as a
    /// confirmation response, so at most one of the two objects is filled. The result is validated
    /// and flattened into Response; on any failure response stays null.
    /// </summary>
    public bool LeseQuittungsResponse(string datei, out Response response, out string err)
    {
      response = null;

      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      // GetFileLength reports failure only through err, so a non-empty err ends the read before
      // the length is used.
      var fileLength = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      if (fileLength == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object ergebnis;

      // The error-document test reads the file separately before deserialization, and its own
      // failures are reported through err.
      var istEinFehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseQuittung eXTraResponseQuittung = null;

      if (istEinFehlerBericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseError = (eXTraResponseError)ergebnis;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseQuittung), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseQuittung = (eXTraResponseQuittung)ergebnis;
      }

      // Validation failures get the common 'file is invalid' prefix; deserialization failures keep
      // the text from Xml.XmlDateiLesen.
      if (!ReponseQuittungGueltig(eXTraResponseQuittung, eXTraResponseError, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
        return false;
      }

      SetResponseQuittung(eXTraResponseQuittung, eXTraResponseError, out response);
      return true;
    }

    /// <summary>
    /// An error document is accepted without further checks; only a normal response has its sender,
    /// receiver and response details validated, which covers the header fields SetResponseQuittung
    /// reads afterwards apart from RequestDetails.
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
        {
          return false;
        }

        if (!ResponseEmpfaengerGueltig(quittungResponse.TransportHeader.Empfaenger, out err))
        {
          return false;
        }

        if (!ResponseDetailsGueltig(quittungResponse.TransportHeader.ResponseDetailsTransport, out err))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Creates the Response whenever either document exists: error data goes to ResponseError, and
    /// for a normal response the header ids, names (null becomes empty), highest weight and flags
    /// are copied. RequestDetails with its RequestID is read without a prior check, so a normal
    /// response must contain it.
    /// </summary>
    private static void SetResponseQuittung(eXTraResponseQuittung quittungResponse, eXTraResponseError responseError, out Response response)
    {
      response = null;

      if (quittungResponse == null && responseError == null)
      {
        return;
      }

      response = new Response();
      // Runs before the normal-response branch, so an error document yields a Response whose only
      // content is ResponseError.
      SetResponseError(response, responseError);

      if (quittungResponse == null)
      {
        return;
      }

      response.RequestId = quittungResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
      response.ResponseId = quittungResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
      response.AbsenderId = quittungResponse.TransportHeader.Absender.SenderId.Id;
      response.AbsenderName = string.IsNullOrEmpty(quittungResponse.TransportHeader.Absender.Name) ? string.Empty : quittungResponse.TransportHeader.Absender.Name;
      response.EmpfaengerId = quittungResponse.TransportHeader.Empfaenger.ReceiverId.Id;
      response.EmpfaengerName = string.IsNullOrEmpty(quittungResponse.TransportHeader.Empfaenger.Name) ? string.Empty : quittungResponse.TransportHeader.Empfaenger.Name;
      response.ReportHighestWeight = GetReportEnum(quittungResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
      response.ReportFlags = new List<ResponseReportFlags>();
      foreach (ReportFlag reportFlag in quittungResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
      {
        var flag = new ResponseReportFlags
        {
          Weight = GetReportEnum(reportFlag.Weight),
          Code = reportFlag.Code,
          Text = reportFlag.Text,
        };
        response.ReportFlags.Add(flag);
      }
    }

    /// <summary>
    /// Reads the response to a send request, with the same existence, length and error-document
    /// steps as LeseQuittungsResponse, but deserializing the normal case as eXTraResponseSenden
    /// with its message list.
    /// </summary>
    public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
    {
      response = null;

      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      var fileLength = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      if (fileLength == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object ergebnis;

      var istEinFehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseSenden eXTraResponseSenden = null;

      if (istEinFehlerBericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseError = (eXTraResponseError)ergebnis;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseSenden), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseSenden = (eXTraResponseSenden)ergebnis;
      }

      if (!ReponseSendenGueltig(eXTraResponseSenden, eXTraResponseError, out err))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
        return false;
      }

      SetResponseSenden(eXTraResponseSenden, eXTraResponseError, out response);
      return true;
    }

    /// <summary>
    /// Besides the transport header, every returned message must have a valid sender, receiver and
    /// ResponseDetails, and errors name the message by its 1-based position. A normal send response
    /// must contain its Messages list, because it is iterated without a null check.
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
        {
          return false;
        }

        if (!ResponseEmpfaengerGueltig(sendenResponse.TransportHeader.Empfaenger, out err))
        {
          return false;
        }

        if (!ResponseDetailsGueltig(sendenResponse.TransportHeader.ResponseDetailsTransport, out err))
        {
          return false;
        }

        // Messages are checked in document order, and the first invalid one ends the check.
        for (int i = 0; i < sendenResponse.Messages.Count; i++)
        {
          MessageResponse message = sendenResponse.Messages[i];

          //  messageHeader

          // Absender prüfen
          if (!ResponseAbsenderGueltig(message.MessageHeader.Absender, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }

          // Empfaenger prüfen
          if (!ResponseEmpfaengerGueltig(message.MessageHeader.Empfaenger, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }

          // ResponseDetails prüfen
          if (!ResponseDetailsGueltig(message.MessageHeader.ResponseDetails, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Flattens a send response: message entries are numbered from 1 in document order and carry
    /// their own ids, report and Base64 payload text. Unlike SetzeMessages, no file names, sequence
    /// numbers or transform methods are derived here.
    /// </summary>
    private void SetResponseSenden(eXTraResponseSenden sendenResponse, eXTraResponseError responseError, out Response response)
    {
      response = null;

      if (sendenResponse == null && responseError == null)
      {
        return;
      }

      response = new Response();
      SetResponseError(response, responseError);

      if (sendenResponse == null)
      {
        return;
      }

      // The list is created before the header fields are copied, so Messages is non-null for every
      // normal send response, even one without messages.
      response.Messages = new List<ResponseMessage>();

      response.RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
      response.ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
      response.AbsenderId = sendenResponse.TransportHeader.Absender.SenderId.Id;
      response.AbsenderName = string.IsNullOrEmpty(sendenResponse.TransportHeader.Absender.Name) ? string.Empty : sendenResponse.TransportHeader.Absender.Name;
      response.EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId.Id;
      response.EmpfaengerName = string.IsNullOrEmpty(sendenResponse.TransportHeader.Empfaenger.Name) ? string.Empty : sendenResponse.TransportHeader.Empfaenger.Name;
      response.ReportHighestWeight = GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
      response.ReportFlags = new List<ResponseReportFlags>();
      foreach (ReportFlag reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
      {
        var flag = new ResponseReportFlags
        {
          Weight = GetReportEnum(reportFlag.Weight),
          Code = reportFlag.Code,
          Text = reportFlag.Text,
        };
        response.ReportFlags.Add(flag);
      }

      for (int i = 0; i < sendenResponse.Messages.Count; i++)
      {
        MessageResponse message = sendenResponse.Messages[i];
        var responseMessage = new ResponseMessage();
        
        responseMessage.MessageNummer = i + 1;
        responseMessage.RequestId = message.MessageHeader.RequestDetails.RequestId.Wert;
        // Each message's ResponseDetails has been checked by ReponseSendenGueltig, but its
        // RequestDetails is read unchecked and must be present.
        responseMessage.ResponseId = message.MessageHeader.ResponseDetails.ResponseId.Wert;
        responseMessage.AbsenderId = message.MessageHeader.Absender.SenderId.Id;
        responseMessage.AbsenderName = string.IsNullOrEmpty(message.MessageHeader.Absender.Name) ? string.Empty : message.MessageHeader.Absender.Name;
        responseMessage.EmpfaengerId = message.MessageHeader.Empfaenger.ReceiverId.Id;
        responseMessage.EmpfaengerName = string.IsNullOrEmpty(message.MessageHeader.Empfaenger.Name) ? string.Empty : message.MessageHeader.Empfaenger.Name;
        responseMessage.ReportHighestWeight = GetReportEnum(message.MessageHeader.ResponseDetails.Report.HighestWeight);
        responseMessage.ReportFlags = new List<ResponseReportFlags>();
        foreach (ReportFlag reportFlag in message.MessageHeader.ResponseDetails.Report.ReportFlags)
        {
          var flag = new ResponseReportFlags
          {
            Weight = GetReportEnum(reportFlag.Weight),
            Code = reportFlag.Code,
            Text = reportFlag.Text,
          };
          responseMessage.ReportFlags.Add(flag);
        }

        // Base64 (Bei eBP breits komprimiert und verschlüsselt)
        responseMessage.Base64CharSequence = string.Empty;
        // A missing body, missing Data or empty text leaves the empty string set just above.
        if (message.MessageBody != null && message.MessageBody.Data != null && !string.IsNullOrEmpty(message.MessageBody.Data.Base64CharSequence))
        {
          responseMessage.Base64CharSequence = message.MessageBody.Data.Base64CharSequence;
        }

        response.Messages.Add(responseMessage);
      }
    }

    /// <summary>
    /// Reads a status query response, which has one of three shapes: an ExtraError, a response
    /// whose body carries TransformedData, or a response with a list of Message elements. The error
    /// test takes precedence over the TransformedData test, and only the matching object of the
    /// three is filled.
    /// </summary>
    public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
    {
      response = null;

      if (!File.Exists(datei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
        return false;
      }

      var fileLength = Helper.GetFileLength(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      if (fileLength == 0)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
        return false;
      }

      object ergebnis;

      var istEinFehlerBericht = Xml.ResponseIstEinFehlerbericht(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      // Both content tests run before any deserialization, and either can end the read through
      // err.
      var enthaeltTransformiedData = Xml.ResponseEnthaeltTransformedData(datei, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      eXTraResponseError eXTraResponseError = null;
      eXTraResponseStatusabfrage eXTraResponseStatusabfrage = null;
      eXTraResponseStatusabfrageTransformedData eXTraResponseStatusabfrageTransformedData = null;

      if (istEinFehlerBericht)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseError = (eXTraResponseError)ergebnis;
      }
      else if (enthaeltTransformiedData)
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrageTransformedData), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseStatusabfrageTransformedData = (eXTraResponseStatusabfrageTransformedData)ergebnis;
      }
      else
      {
        if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrage), out ergebnis, out err))
        {
          return false;
        }

        eXTraResponseStatusabfrage = (eXTraResponseStatusabfrage)ergebnis;
      }

      // The validator receives all three references, of which at most one is non-null.
      if (!ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData, eXTraResponseError, out err))
      {
        err = string.Format("Die Datei ist ungültig! {0}", err);
        return false;
      }

      SetResponseStatusabfrage(eXTraResponseStatusabfrage, eXTraResponseStatusabfrageTransformedData, eXTraResponseError, out response);
      return true;
    }

    /// <summary>
    /// The plain response is checked first, including each message's plug-ins, then the transformed
    /// one; an error document passes unchecked. A transformed response without a TransportBody
    /// passes, but one with a body must carry non-empty TransformedData text.
    /// </summary>
    private bool ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseStatusabfrageTransformedData statusabfrageResponseTransformedData, eXTraResponseError responseError, out string err)
    {
      err = string.Empty;

      if (statusabfrageResponse == null && statusabfrageResponseTransformedData == null && responseError == null)
      {
        err = "Der Response wurde nicht angegeben.";
        return false;
      }

      if (statusabfrageResponse != null)
      {
        if (!ResponseAbsenderGueltig(statusabfrageResponse.TransportHeader.Absender, out err))
        {
          return false;
        }

        if (!ResponseEmpfaengerGueltig(statusabfrageResponse.TransportHeader.Empfaenger, out err))
        {
          return false;
        }

        if (!ResponseDetailsGueltig(statusabfrageResponse.TransportHeader.ResponseDetailsTransport, out err))
        {
          return false;
        }

        // Per-message checks are the same as for send responses, plus
        // ResponseMessagePlugInsGueltig, which guarantees the container-name length SetzeMessages
        // relies on.
        for (int i = 0; i < statusabfrageResponse.Messages.Count; i++)
        {
          MessageResponse message = statusabfrageResponse.Messages[i];

          //  messageHeader

          // Absender prüfen
          if (!ResponseAbsenderGueltig(message.MessageHeader.Absender, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }

          // Empfaenger prüfen
          if (!ResponseEmpfaengerGueltig(message.MessageHeader.Empfaenger, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }

          // ResponseDetails prüfen
          if (!ResponseDetailsGueltig(message.MessageHeader.ResponseDetails, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }

          // messagePlugIns prüfen
          if (!ResponseMessagePlugInsGueltig(message.MessagePlugIns, out err))
          {
            err = string.Format(StringHelper.FormatProvider, "Die {0}. Message ist nicht gültig! {1}", i + 1, err);
            return false;
          }
        }
      } 
      else if (statusabfrageResponseTransformedData != null)
      {
        if (!ResponseAbsenderGueltig(statusabfrageResponseTransformedData.TransportHeader.Absender, out err))
        {
          return false;
        }

        if (!ResponseEmpfaengerGueltig(statusabfrageResponseTransformedData.TransportHeader.Empfaenger, out err))
        {
          return false;
        }

        if (!ResponseDetailsGueltig(statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport, out err))
        {
          return false;
        }

        // Only an empty TransformedData inside a present body is rejected; an absent body is
        // accepted here and leaves Response.TransformedData null.
        if (statusabfrageResponseTransformedData.TransportBodyTransformedData != null && string.IsNullOrEmpty(statusabfrageResponseTransformedData.TransportBodyTransformedData.TransformedData))
        {
          err = "TransformedData wurde nicht angegeben!";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Fills Response from whichever document is present: error data always through
    /// SetResponseError, then the header fields of the plain or transformed response with its test
    /// indicator and transport plug-ins. A plain response gets its messages from SetzeMessages with
    /// transformedData false, so transport-level transforms can override message-level ones; a
    /// transformed response keeps an empty Messages list and passes on the raw TransformedData text
    /// instead.
    /// </summary>
    private void SetResponseStatusabfrage(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseStatusabfrageTransformedData statusabfrageResponseTransformedData, eXTraResponseError responseError, out Response response)
    {
      response = null;

      if (statusabfrageResponse == null && statusabfrageResponseTransformedData == null && responseError == null)
      {
        return;
      }

      response = new Response();
      SetResponseError(response, responseError);

      if (statusabfrageResponse != null)
      {
        // The header's test indicator URI is stored as raw text, and SetzeMessages receives the
        // same text to choose the file-name letter.
        response.TestIndicator = statusabfrageResponse.TransportHeader.TestIndicator;
        response.TransportPlugIns = statusabfrageResponse.TransportPlugIns;
        response.Messages = new List<ResponseMessage>();

        response.RequestId = statusabfrageResponse.TransportHeader.RequestDetailsTransport.RequestId.Wert;
        response.ResponseId = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
        response.AbsenderId = statusabfrageResponse.TransportHeader.Absender.SenderId.Id;
        response.AbsenderName = string.IsNullOrEmpty(statusabfrageResponse.TransportHeader.Absender.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Absender.Name;
        response.EmpfaengerId = statusabfrageResponse.TransportHeader.Empfaenger.ReceiverId.Id;
        response.EmpfaengerName = string.IsNullOrEmpty(statusabfrageResponse.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Empfaenger.Name;
        response.ReportHighestWeight = GetReportEnum(statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
        // The LINQ projection maps flags the same way the foreach loops do elsewhere; ReportFlags
        // is non-null here because ReponseReportGueltig requires at least one flag.
        response.ReportFlags = new List<ResponseReportFlags>(
          from reportFlag in statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags select new ResponseReportFlags()
          {
            Weight = GetReportEnum(reportFlag.Weight),
            Code = reportFlag.Code,
            Text = reportFlag.Text,
          });

        List<ResponseMessage> messages;
        // transformedData is false for this document, so recognised transport-level compression
        // and encryption replace the per-message values.
        SetzeMessages(statusabfrageResponse.TransportHeader.TestIndicator, statusabfrageResponse.TransportPlugIns, statusabfrageResponse.Messages, false, out messages);
        response.Messages.AddRange(messages);
      }
      else if (statusabfrageResponseTransformedData != null)
      {
        response.TestIndicator = statusabfrageResponseTransformedData.TransportHeader.TestIndicator;
        response.TransportPlugIns = statusabfrageResponseTransformedData.TransportPlugIns;
        response.Messages = new List<ResponseMessage>();

        response.RequestId = statusabfrageResponseTransformedData.TransportHeader.RequestDetailsTransport.RequestId.Wert;
        response.ResponseId = statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.ResponseId.Wert;
        response.AbsenderId = statusabfrageResponseTransformedData.TransportHeader.Absender.SenderId.Id;
        response.AbsenderName = string.IsNullOrEmpty(statusabfrageResponseTransformedData.TransportHeader.Absender.Name) ? string.Empty : statusabfrageResponseTransformedData.TransportHeader.Absender.Name;
        response.EmpfaengerId = statusabfrageResponseTransformedData.TransportHeader.Empfaenger.ReceiverId.Id;
        response.EmpfaengerName = string.IsNullOrEmpty(statusabfrageResponseTransformedData.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponseTransformedData.TransportHeader.Empfaenger.Name;
        response.ReportHighestWeight = GetReportEnum(statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
        response.ReportFlags = new List<ResponseReportFlags>(
          from reportFlag in statusabfrageResponseTransformedData.TransportHeader.ResponseDetailsTransport.Report.ReportFlags select new ResponseReportFlags()
          {
            Weight = GetReportEnum(reportFlag.Weight),
            Code = reportFlag.Code,
            Text = reportFlag.Text,
          });

        // TransformedData stays null when the body element is missing.
        if (statusabfrageResponseTransformedData.TransportBodyTransformedData != null)
        {
          response.TransformedData = statusabfrageResponseTransformedData.TransportBodyTransformedData.TransformedData;
        }
      }
    }

    /// <summary>
    /// Turns deserialized response messages into ResponseMessage entries numbered from 1 in list
    /// order and derives a local file name and sequence number for each. Compression and encryption
    /// come from the message plug-ins, and when transformedData is false any recognised method in
    /// the transport plug-ins takes precedence. The file name depends on the DataType, the
    /// container name and a test indicator letter: E for Echtdaten, T for Testdaten, '?' when the
    /// header value is not recognised.
    /// </summary>
    public void SetzeMessages(string transportHeaderTestIndicator, PlugIns transporPlugIns, List<MessageResponse> messages, bool transformedData, out List<ResponseMessage> responseMessages)
    {
      responseMessages = new List<ResponseMessage>();
      for (int i = 0; i < messages.Count; i++)
      {
        MessageResponse message = messages[i];
        var responseMessage = new ResponseMessage
        {
          MessageNummer = i + 1,
          RequestId = message.MessageHeader.RequestDetails.RequestId.Wert,
          ResponseId = message.MessageHeader.ResponseDetails.ResponseId.Wert,
          AbsenderId = message.MessageHeader.Absender.SenderId.Id,
          AbsenderName = string.IsNullOrEmpty(message.MessageHeader.Absender.Name) ? string.Empty : message.MessageHeader.Absender.Name,
          EmpfaengerId = message.MessageHeader.Empfaenger.ReceiverId.Id,
          EmpfaengerName = string.IsNullOrEmpty(message.MessageHeader.Empfaenger.Name) ? string.Empty : message.MessageHeader.Empfaenger.Name,
          ReportHighestWeight = GetReportEnum(message.MessageHeader.ResponseDetails.Report.HighestWeight),
          ReportFlags = new List<ResponseReportFlags>()
        };

        // Each message's report flags are required, because they are iterated without a null
        // check.
        foreach (ReportFlag reportFlag in message.MessageHeader.ResponseDetails.Report.ReportFlags)
        {
          var flag = new ResponseReportFlags
          {
            Weight = GetReportEnum(reportFlag.Weight),
            Code = reportFlag.Code,
            Text = reportFlag.Text,
          };
          responseMessage.ReportFlags.Add(flag);
        }

        // Base64 (Bei eBP breits komprimiert und verschlüsselt)
        responseMessage.Base64CharSequence = string.Empty;
        if (message.MessageBody != null && message.MessageBody.Data != null && !string.IsNullOrEmpty(message.MessageBody.Data.Base64CharSequence))
        {
          responseMessage.Base64CharSequence = message.MessageBody.Data.Base64CharSequence;
        }

        // Kompression/Verschlüsselung
        if (message.MessagePlugIns != null && message.MessagePlugIns.DataTransforms != null)
        {
          // A DataTransforms without Compression means no compression, and one without Encryption
          // means no encryption; whenever either element is present, its Algorithm element must be
          // present too.
          responseMessage.Kompressionsverfahren = message.MessagePlugIns.DataTransforms.Compression == null
            ? Konstanten.Kompressionsverfahren.ohneKomprimierung
            : GetCompression(message.MessagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);

          responseMessage.Verschluesselungsverfahren = message.MessagePlugIns.DataTransforms.Encryption == null
            ? VerschluesselungsverfahrenEnum.ohneVerschluesselung
            : GetEncryption(message.MessagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
        }

        // Bei Outbox/Protokoll sind die Plugins/z.B. Kompression, Verschlüsselung nicht gesetzt und können aus den TransportPlugins geholt werden.
        if (!transformedData)
        {
          // Only a transport-level method that maps to a known value replaces the message-level
          // one; NichtDefiniert leaves the message-level value unchanged.
          if (transporPlugIns != null && transporPlugIns.DataTransforms != null && transporPlugIns.DataTransforms.Compression != null && transporPlugIns.DataTransforms.Compression.Algorithmus != null)
          {
            Konstanten.Kompressionsverfahren kompressionsverfahren = GetCompression(transporPlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
            if (kompressionsverfahren != Konstanten.Kompressionsverfahren.NichtDefiniert)
            {
              responseMessage.Kompressionsverfahren = kompressionsverfahren;
            }

          }

        }

        // Same precedence rule for encryption: Nicht_definiert from the transport plug-ins does
        // not overwrite the message value.
        if (!transformedData)
        {
          if (transporPlugIns != null && transporPlugIns.DataTransforms != null && transporPlugIns.DataTransforms.Encryption != null && transporPlugIns.DataTransforms.Encryption.Algorithmus != null)
          {
            VerschluesselungsverfahrenEnum verschluesselungsverfahrenEnum = GetEncryption(transporPlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
            if (verschluesselungsverfahrenEnum != VerschluesselungsverfahrenEnum.Nicht_definiert)
            {
              responseMessage.Verschluesselungsverfahren  = verschluesselungsverfahrenEnum;
            }
          }
        }

        // The DataType is copied before any name is built, because every naming branch below
        // compares against it.
        responseMessage.DataType = message.MessageHeader.RequestDetails.DataType;
        // '000000' stays unless the container-name branch for the four quit, result and correction
        // types extracts a sequence number.
        responseMessage.DateifolgeNummer = "000000";

        // Von den RequestDetails der Message kann der DataType, von den Plugins der Namen des Datacontainers ermittelt werden.
        // Damit kann nun der Dateiname abgeleitet werden.
        TestIndicatorEnum testIndicator = GetTestIndicator(transportHeaderTestIndicator);
        // A usable container name exists only when plug-ins, DataSource, DataContainer and a
        // non-empty name are all present; otherwise the name is built from the DataType alone
        // further down. Outside the four special data types, the whole container name is kept
        // behind the indicator letter and 'EBE0', whatever its length.
        if (message.MessagePlugIns != null && message.MessagePlugIns.DataSource != null && message.MessagePlugIns.DataSource.DataContainer != null && !string.IsNullOrEmpty(message.MessagePlugIns.DataSource.DataContainer.Name))
        {
          // Sonderfall: Die Nachricht vom Typ "eubp-lohngehalt/quit" oder "eubp-fibu/quit" oder "eubp-pruefergebnis-pdf" oder "eubp-meldekorrekturen" ist
          // im DataContainer als "http://www.extra-standard.de/container/ext_pkg_encoded" gekennzeichnet und beschreibt EBE0-Packages!
          // EBE0 wird durch 000 ersetzt, DDMMYYYY durch HHmmssfff und die erste Ziffer der Dateifolgenummer geht verloren!
          if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
              string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0 ||
              string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0 ||
              string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
          {
            // With at least 11 characters, container name 'ABCDE123456' at index 0 gives DateiName
            // 'ABCDE001' and DateifolgeNummer '123456'. The three-digit counter is the 1-based
            // position, and positions above 999 print with four digits.
            if (message.MessagePlugIns.DataSource.DataContainer.Name.Length >= 11)
            {
              // EBE0 wird durch 000 ersetzt, DDMMYYYY durch HHmmssfff und die erste Ziffer der Dateifolgenummer geht verloren!
              responseMessage.DateiName = string.Format("{0}{1:000}", message.MessagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), i + 1);
              responseMessage.DateifolgeNummer = message.MessagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);

              // For the PDF result and correction types the name just computed is replaced: the
              // indicator letter plus 'EBE0' goes in front of the full container name and the
              // sequence number falls back to '000000'. For test data, 'ABCDE123456' gives
              // 'TEBE0ABCDE123456'.
              if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0)
              {
                responseMessage.DateiName = string.Format("{0}EBE0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?") + message.MessagePlugIns.DataSource.DataContainer.Name;
                responseMessage.DateifolgeNummer = "000000";
              }
              else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
              {
                responseMessage.DateiName = string.Format("{0}EBE0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?") + message.MessagePlugIns.DataSource.DataContainer.Name;
                responseMessage.DateifolgeNummer = "000000";
              }
            }
            else
            {
              // Sonderfall: Der eBP-Server soll ab 30.04.2015 für die Version 2.0.0 bei der Statusabfrage nicht mehr als DataType
              // "eubp-lohngehalt" oder "eubp-fibu" bzw. die entsprechenden Quittungsdatentypen liefern.
              // Die Requests werden dann mit "Package..." benannt.
              var extPackage = "Package";
              // Container names shorter than 11 characters fall back to a counter-based name:
              // lohngehalt/quit, PDF results and corrections use the EBE0 prefix, and fibu/quit
              // uses EBF0. For example, fibu/quit for real data at index 1 gives 'EEBF0002'.
              if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
              {
                extPackage = string.Format("{0}EBE0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
              }
              else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0)
              {
                extPackage = string.Format("{0}EBF0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
              }

              // Dateiname mit Namen "Package..." anlegen
              responseMessage.DateiName = string.Format("{0}{1:000}", extPackage, i + 1);
            }
          }
          else
          {
            // Es kommt bei einer Quittung von der Prüfung ein kompletter Dateiname, zzgl. Präfix von K oder S, z.B., SEBF0_20080331125517000.EBF wieder.
            responseMessage.DateiName = string.Format("{0}EBE0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?") + message.MessagePlugIns.DataSource.DataContainer.Name;
          }
        }
        else
        {
          // DataContainer ist nicht vorhanden bzw. Namenskomponente fehlt
          var dateiEndung = string.Empty;
          // Without a container name each known DataType maps to a descriptive prefix, and PDF,
          // text, binary and other data also get a file extension; an unknown DataType keeps the
          // plain 'Package' prefix.
          var extPackage = "Package";
          if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBE0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-fibu/quit", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBF0", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-pruefergebnis-pdf", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBE0_PruefErgebnis", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
            dateiEndung = ".pdf";
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/eubp-meldekorrekturen", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBE0_MeldeKorrektur", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/pdf", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBF0_PdfDokument", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
            // Example: DataType pdf, real data, index 2 gives 'EEBF0_PdfDokument003.pdf'; an
            // unrecognised DataType at index 0 gives 'Package001' with no extension.
            dateiEndung = ".pdf";
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/txt", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBF0_TextDokument", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
            dateiEndung = ".txt";
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/binary", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBF0_Binärdatei", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
            dateiEndung = ".bin";
          }
          else if (string.Compare(responseMessage.DataType, "http://www.extra-standard.de/datatypes/other", StringComparison.OrdinalIgnoreCase) == 0)
          {
            extPackage = string.Format("{0}EBF0_SonstigeDatei", testIndicator == TestIndicatorEnum.Echtdaten ? "E" : testIndicator == TestIndicatorEnum.Testdaten ? "T" : "?");
            dateiEndung = ".dat";
          }

          responseMessage.DateiName = string.Format("{0}{1:000}{2}", extPackage, i + 1, dateiEndung);
        }

        // Entries are added in input order, so MessageNummer and list position always agree.
        responseMessages.Add(responseMessage);
      }
    }

    /// <summary>
    /// TransformedData holds bare Message elements. Wrapping them in an xres:Root with the
    /// namespace declarations makes a document that TransformedMessages can deserialize. The file
    /// is read and written with the default UTF-8 StreamReader and StreamWriter, and the added
    /// header declares utf-8.
    /// </summary>
    public bool VervollStaendigeTransformedData(string datei, out TransformedMessages euBPMessages, out string err)
    {
      euBPMessages = null;
      string xmlText;

      // TransformedData um den head erweitern, damit die XML-Datei gültig ist.
      using (var sr = new StreamReader(datei))
      {
        try
        {
          // Header
          xmlText = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
          xmlText += "<xres:Root xmlns:xplg=\"http://www.extra-standard.de/namespace/plugins/1\" " + Environment.NewLine + "xmlns:xcpt=\"http://www.extra-standard.de/namespace/components/1\" " + Environment.NewLine + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " + Environment.NewLine;
          xmlText += "xsi:schemaLocation=\"http://www.extra-standard.de/namespace/response/1 ";
          xmlText += "..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ";
          xmlText += "..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ";
          xmlText += "..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd\" xmlns:xres=\"http://www.extra-standard.de/namespace/response/1\">" + Environment.NewLine;
          // The file content is inserted verbatim between the header and the closing tag, so it
          // must be a sequence of elements without its own XML declaration; the Message elements
          // become the direct children that TransformedMessages.Messages collects.
          xmlText += sr.ReadToEnd();
          xmlText += "</xres:Root>";
        }
        catch (Exception ex)
        {
          err = string.Format("Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
          return false;
        }
      }

      // The wrapped text goes to a sibling file with the '.erg' suffix, which is removed after
      // deserialization whether it succeeds or not; the input file itself is left unchanged.
      using (var sw = new StreamWriter(datei + ".erg"))
      {
        try
        {
          sw.Write(xmlText);
        }
        catch (Exception ex)
        {
          err = string.Format("Die Datei \"{0}\" kann nicht gespeichert werden! {1}", datei, ex.Message);
          return false;
        }
      }

      object objekt;
      if (!Xml.XmlDateiLesen(datei + ".erg", typeof(TransformedMessages), out objekt, out err))
      {
        Helper.LoescheDatei(datei + ".erg");
        return false;
      }

      Helper.LoescheDatei(datei + ".erg");

      euBPMessages = (TransformedMessages)objekt;
      return true;
    }

    #endregion

    /// <summary>
    /// Writes the bare DataRequest document after checking responseId, verfahren and the target
    /// path; it is public and is also called by StatusabfrageRequestErzeugen with the temporary
    /// file. absender is used only when responseId is '*' and verfahren is 'T*' or 'E*'.
    /// </summary>
    public bool StatusabfrageDateiErzeugen(string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, string absender, string requestDatei, out string err)
    {
      // Parameter prüfen
      if (!StatusabfrageParameterGueltig(responseId, verfahren, out err))
      {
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

      // Daten
      Statusabfrage statusabfrage;
      StatusabfrageSetzen(out statusabfrage, responseId, verfahren, maximaleAnzahlAbzurufenderPackages, absender);

      // Request-Datei schreiben
      if (!Xml.XmlDateiSchreiben(requestDatei, typeof(Statusabfrage), statusabfrage, out err, statusabfrage.GetNameSpaces()))
      {
        // A failed write removes the partial file.
        Helper.LoescheDatei(requestDatei);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Accepted verfahren values are 'T*' or 'E*' in any case, or any other string of exactly four
    /// characters such as 'TEBE'; 'T', 'TEB' and 'TEBE1' are rejected. responseId may be any
    /// non-empty value, '*' standing for all responses.
    /// </summary>
    private static bool StatusabfrageParameterGueltig(string responseId, string verfahren, out string err)
    {
      err = string.Empty;

      if (string.IsNullOrEmpty(responseId))
      {
        err = "Die Response-ID wurde nicht angegeben!";
        return false;
      }

      if (string.Compare(responseId, "*", StringComparison.OrdinalIgnoreCase) == 0 && responseId.Length != 1)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Response-ID \"{0}\" ist ungültig!", responseId);
        return false;
      }

      if (string.IsNullOrEmpty(verfahren))
      {
        err = "Das Verfahren wurde nicht angegeben!";
        return false;
      }

      if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) == 0)
      {
        if (verfahren.Length != 2)
        {
          err = string.Format(StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
          return false;
        }
      }

      // Four characters are required because StatusabfrageSetzen later compares the three
      // characters after the first against EBE.
      if (string.Compare(verfahren, "T*", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(verfahren, "E*", StringComparison.OrdinalIgnoreCase) != 0 && verfahren.Length != 4)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
        return false;
      }

      return true;
    }

    private static void StatusabfrageSetzen(out Statusabfrage statusabfrage, string responseId, string verfahren, int maximaleAnzahlAbzurufenderPackages, string absender)
    {
      // Argumente starts empty and receives one or two entries below; the package limit is written
      // as its decimal text.
      statusabfrage = new Statusabfrage
      {
        Query = new Query
        {
          Argumente = new List<Argument>()
        },
        MaximumMessages = new MaximumMessages
        {
          MaximaleAnzahlPackages = maximaleAnzahlAbzurufenderPackages.ToString()
        }
      };

      // With responseId '*' and verfahren 'T*' or 'E*', a single SenderID equality on absender is
      // added and the method returns.
      if (string.Compare(responseId, "*", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // Wir haben "* " und "T*" bzw "E*" übergeben => dann alle Packages von einem Absender abholen
        if (string.Compare(verfahren, "T*", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          var argument = new Argument
          {
            PropertyId = "http://www.extra-standard.de/property/SenderID",
            PropertyValueGleich = new PropertyValue { Wert = absender }
          };
          statusabfrage.Query.Argumente.Add(argument);
          return;
        }
      }

      // Wir haben "* " und z. B. "TEBE" bzw. "EEBF" übergeben => dann alle Packages von einem Absender mit gewünschtem Datenart abholen
      Argument argument1;

      // A concrete responseId is matched exactly, while '*' turns into ResponseID greater or equal
      // '0' with the RequestData event.
      if (string.Compare(responseId, "*", StringComparison.InvariantCultureIgnoreCase) != 0)
      {
        argument1 = new Argument
        {
          PropertyId = "http://www.extra-standard.de/property/ResponseID",
          PropertyValueGleich = new PropertyValue { Wert = responseId }
        };
      }
      else
      {
        argument1 = new Argument
        {
          PropertyId = "http://www.extra-standard.de/property/ResponseID",
          PropertyValueGroesserGleich = new PropertyValue { Wert = "0" },
          Event = "http://www.extra-standard.de/event/RequestData"
        };
      }
      statusabfrage.Query.Argumente.Add(argument1);

      // A concrete responseId combined with 'T*' or 'E*' ends here with only the ResponseID
      // equality.
      if (string.Compare(verfahren, "T*", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(verfahren, "E*", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        return;
      }

      // Only the three characters after the first decide: 'EBE' selects lohngehalt/quit, and every
      // other four-character value, for example 'TEBF' or 'TXYZ', selects fibu/quit. Example: '*'
      // with 'TEBE' yields ResponseID GE '0' plus DataType lohngehalt/quit.
      var datenart = string.Compare(verfahren.Substring(1).ToUpper(CultureInfo.InvariantCulture), "EBE", StringComparison.OrdinalIgnoreCase) == 0 ? "http://www.extra-standard.de/datatypes/eubp-lohngehalt/quit" : "http://www.extra-standard.de/datatypes/eubp-fibu/quit";
      argument1 = new Argument
      {
        PropertyId = "http://www.extra-standard.de/property/DataType",
        PropertyValueGleich = new PropertyValue { Wert = datenart }
      };

      statusabfrage.Query.Argumente.Add(argument1);
    }

    #region Response

    /// <summary>
    /// Severity scale for report weights: GetReportEnum maps unrecognised weights to 0, and
    /// recognised ones run from Ok (1) up to Fehler (4).
    /// </summary>
    public enum ReportEnum
    {
      UnbekannterFehler = 0,
      Ok = 1,
      Information = 2,
      Warnung = 3,
      Fehler = 4,
    }

    /// <summary>
    /// Reasons an ExtraError can give; 0 marks a reason that matched none of the known endings.
    /// </summary>
    public enum ReasonEnum
    {
      UnbekannterFehler = 0,
      DienstIstTemporaerNichtVerfuegbar = 1,
      DienstIstNichtVerfuegbar = 2,
      DienstFehler = 3,
      UngueltigeAnfrage = 4,
      UnspezifischerFehler = 5,
    }

    #endregion

    #region Command

    /// <summary>
    /// Private because only GetScenario consumes it, to pick the scenario URI of a request.
    /// </summary>
    private enum ScenarioEnum
    {
      RequestWithAcknowledgement,
      RequestWithResponse
    }

    #endregion

    /// <summary>
    /// Unbekannt is the first member and therefore the default value; TransportDatenGueltig rejects
    /// it, and GetTestIndicator(string) returns it for unrecognised header values.
    /// </summary>
    public enum TestIndicatorEnum
    {
      Unbekannt,
      Testdaten,
      Echtdaten
    }

    #region TransportDaten

    /// <summary>
    /// Caller-supplied header data shared by all request builders. The constructor creates empty
    /// sender, receiver, application and contact objects, so validators report missing fields
    /// rather than failing on null objects. Kompression and Verschluesselung stay null until the
    /// caller sets them, and confirmation and status requests require them; the confirmation
    /// builder also writes measured sizes into them.
    /// </summary>
    public class TransportDaten
    {
      public TransportDaten()
      {
        TestIndicator = TestIndicatorEnum.Unbekannt;
        Absender = new Absender();
        Empfaenger = new Empfaenger();
        Application = new Application();
        KontaktEmailAdresse = new EmailAdresse();
      }

      public TestIndicatorEnum TestIndicator { get; set; }
      public string RequestId { get; set; }
      public Absender Absender { get; set; }
      public Empfaenger Empfaenger { get; set; }
      public Application Application { get; set; }
      public Kompression Kompression { get; set; }
      public Verschluesselung Verschluesselung { get; set; }
      public EmailAdresse KontaktEmailAdresse { get; set; }
    }

    #endregion

    #region MeldeDatei

    /// <summary>
    /// Describes one payload file for a send request; the version-dependent fields below feed the
    /// container name built by GetDataContainerName.
    /// </summary>
    public class MessageDaten
    {
      /// <summary>
      /// The file name's first letter must be T or E, and the three characters after it select the
      /// data type.
      /// </summary>
      public string VerschluesselteNutzdatenDatei { get; set; }
      /// <summary>
      /// Six characters parsing to at least 1, for example '000001'; it is the first part of the
      /// container name.
      /// </summary>
      public string DateifolgeNummer { get; set; }
      /// <summary>
      /// Compared as a string: '2.0.0' takes FolgeMessage, '2.1.0' appends ZusatzParameter, and
      /// values ordinally at or above '3.1.0' append AktenzeichenAbsender and ZusatzParameter.
      /// </summary>
      public string VersionsNummer { get; set; }
      public Kompression Kompression { get; set; }
      public Verschluesselung Verschluesselung { get; set; }
      public string RequestId { get; set; }
      public Absender Absender { get; set; }
      public Empfaenger Empfaenger { get; set; }
      public EmailAdresse KontaktEmailAdresse { get; set; }

      //Variante "2.0.0" 10 Zeichen "AAAAAAA-mn"
      public string FolgeMessage { get; set; }
      /// <summary>
      /// Used in the container name for every version except '2.0.0'.
      /// </summary>
      public string KennzeichenSendungKomplett { get; set; }
      public string KennzeichenStornierung { get; set; }

      //Variante "2.1.0" "*1*2-Konstante"
      public string ZusatzParameter;

      // Variante ab "3.1.0" /2 20 Zeichen + * 2 20 Zeichen
      public string AktenzeichenAbsender;

      /// <summary>
      /// Kompression and Verschluesselung are not created here and must be assigned, because
      /// MessageDatenGueltig rejects null for both.
      /// </summary>
      public MessageDaten()
      {
        Absender = new Absender();
        Empfaenger = new Empfaenger();
        KontaktEmailAdresse = new EmailAdresse();
      }

      /// <summary>
      /// A fixed value written into the DataContainer encoding attribute of every outgoing message.
      /// </summary>
      public string Encoding
      {
        get { return "ISO-8859-1"; }
      }
    }
    #endregion

    #region Quittung

    /// <summary>
    /// One response to confirm; its ResponseId becomes one Value element in the confirmation
    /// document.
    /// </summary>
    public class QuittungsParameter
    {
      public string ResponseId { get; set; }
    }

    #endregion

    /// <summary>
    /// Encryption method plus the before and after byte counts inherited from Tranformation.
    /// </summary>
    public class Verschluesselung : Tranformation
    {
      public VerschluesselungsverfahrenEnum VerschlueselungsVerfahren { get; set; }
    }

    /// <summary>
    /// Compression method plus the inherited byte counts.
    /// </summary>
    public class Kompression : Tranformation
    {
      public Konstanten.Kompressionsverfahren KompressionsVerfahren { get; set; }
    }

    /// <summary>
    /// Byte counts before and after one transform; the send validator rejects zero, and the
    /// confirmation builder fills them from measured file lengths.
    /// </summary>
    public class Tranformation
    {
      public long DateiGroesseVorTransformation { get; set; }
      public long DateiGroesseNachTransformation { get; set; }
    }

    #region xml-Serialize

    #region euBPA - Upload

    #region eXTraRequestSenden

    /// <summary>
    /// Send request root: an eXTra Transport element in the request namespace with fixed profile
    /// and version attributes. Order places the header before the body, and Messages serializes as
    /// a TransportBody wrapper holding one Message element per entry.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestSenden
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";

      [XmlAttribute("version")]
      public string Version = "1.3";

      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

      [XmlElement("TransportHeader", Order = 1, Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlArray("TransportBody", Order = 2, Namespace = "http://www.extra-standard.de/namespace/request/1"), XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public List<MessageRequest> Messages;

      /// <summary>
      /// Prefix map handed to Xml.XmlDateiSchreiben, so the namespaces are written with the xsi,
      /// xcpt, xplg and xreq prefixes.
      /// </summary>
      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
        return ns;
      }
    }

    /// <summary>
    /// One outgoing Message; all three child elements are in the request namespace.
    /// </summary>
    [Serializable]
    public class MessageRequest
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("MessageHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public MessageHeader MessageHeader { get; set; }

      [XmlElement("MessagePlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public MessagePlugIns MessagePlugIns { get; set; }

      [XmlElement("MessageBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public MessageBody MessageBody { get; set; }
    }
    #endregion

    #region eXTraRequestStatusabfrage

    /// <summary>
    /// Status request root: the same Transport element as the send request, but with transport
    /// plug-ins and a single TransportBody holding Base64 data instead of a message list.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestStatusabfrage
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("version")]
      public string Version = "1.3";

      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

      [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }

      [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportBody TransportBody { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

        return ns;
      }
    }
    #endregion

    #region eXTraRequestQuittung

    /// <summary>
    /// Confirmation request root, the same shape as the status request; its namespace map also
    /// declares the xmsg prefix.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
    public class eXTraRequestQuittung
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("version")]
      public string Version = "1.3";

      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\request-euBPA-abholen-cof-https.xsd http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

      [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }

      [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public TransportBody TransportBody { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");
        ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

        return ns;
      }
    }
    #endregion
    #endregion

    #region euBPA - Download

    #region eXTraResponseSenden

    /// <summary>
    /// Response to a send request, read with XmlSerializer; when the TransportBody element is
    /// absent, Messages stays null.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseSenden
    {
      [XmlAttribute("version")]
      public string Version = "1.3";

      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\xsd\\response-euBPA-senden-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

      [XmlElement("TransportHeader", Order = 1, Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlArray("TransportBody", Order = 2, Namespace = "http://www.extra-standard.de/namespace/response/1")]
      [XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public List<MessageResponse> Messages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return ns;
      }
    }

    /// <summary>
    /// One response message; MessagePlugIns and MessageBody may be absent, and SetzeMessages falls
    /// back to defaults for both.
    /// </summary>
    [Serializable]
    public class MessageResponse
    {
      [XmlElement("MessageHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public MessageHeader MessageHeader { get; set; }

      [XmlElement("MessagePlugIns", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public MessagePlugIns MessagePlugIns { get; set; }

      [XmlElement("MessageBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public MessageBody MessageBody { get; set; }
    }

    #endregion

    #region eXTraResponseStatusabfrage
    /// <summary>
    /// Plain status response whose body holds a list of Message elements.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseStatusabfrage
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("version")]
      public string Version = "1.3";
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

      [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }

      [XmlArray("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      [XmlArrayItem("Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public List<MessageResponse> Messages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return ns;
      }
    }
    #endregion

    #region TransportBody
    /// <summary>
    /// Transport body with a single Base64 Data element, used by the confirmation and status
    /// requests.
    /// </summary>
    [Serializable]
    public class TransportBody
    {
      [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Data Data { get; set; }
    }
    #endregion

    #region TransportBodyTransformedData
    /// <summary>
    /// Body variant whose TransformedData element is read as one plain string, without parsing its
    /// content.
    /// </summary>
    [Serializable]
    public class TransportBodyTransformedData
    {
      [XmlElement("TransformedData", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public string TransformedData { get; set; }
    }
    #endregion

    #region eXTraResponseStatusabfrageTransformedData
    /// <summary>
    /// Same Transport root as eXTraResponseStatusabfrage; which of the two classes reads a file is
    /// decided by Xml.ResponseEnthaeltTransformedData, not by the root element.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseStatusabfrageTransformedData
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("version")]
      public string Version = "1.3";
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

      [XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportBodyTransformedData TransportBodyTransformedData { get; set; }

      [XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportHeader TransportHeader { get; set; }

      [XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
      public PlugIns TransportPlugIns { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return ns;
      }
    }
    #endregion

    #region TransformedMessages

    /// <summary>
    /// Root element matching the xres:Root wrapper written by VervollStaendigeTransformedData;
    /// Messages has no wrapper element, so every Message child of Root becomes one entry.
    /// </summary>
    [XmlRoot("Root", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class TransformedMessages
    {
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-abholen-https.xsd http://www.extra-standard.de/namespace/plugins/1 ..\\xsd\\eXTra-euBPA-Base64Data-plugins-1.xsd http://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64Data-components-1.xsd";

      [XmlElement("Message", Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public List<MessageResponse> Messages;

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return ns;
      }
    }
    #endregion

    #region eXTraResponseQuittung

    /// <summary>
    /// Confirmation response: only the transport header is mapped, so other elements in the file
    /// are skipped during deserialization.
    /// </summary>
    [XmlRoot("Transport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
    public class eXTraResponseQuittung
    {
      [XmlAttribute("profile")]
      public string Profile = "http://www.extra-standard.de/profile/EUBPDRV/1.0";
      [XmlAttribute("version")]
      public string Version = "1.3";
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/response/1 ..\\xsd\\response-euBPA-confirmation-https.xsdhttp://www.extra-standard.de/namespace/components/1 ..\\xsd\\eXTra-euBPA-Base64AndElementData-components-1.xsd";

      [XmlElement("TransportHeader", Order = 1, Namespace = "http://www.extra-standard.de/namespace/response/1")]
      public TransportHeader TransportHeader { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
        ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

        return ns;
      }
    }
    #endregion
    #endregion

    #region Statusabfrage

    #region DataRequest
    /// <summary>
    /// Inner status query document: a DataRequest in the message namespace with a Query of
    /// arguments followed by a Control element holding the package limit.
    /// </summary>
    [XmlRoot("DataRequest", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class Statusabfrage
    {
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd";

      [XmlAttribute("version")]
      public string Version = "1.2";

      [XmlElement("Query", Order = 1, Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public Query Query { get; set; }

      [XmlElement("Control", Order = 2, Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public MaximumMessages MaximumMessages { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xs", "http://www.w3.org/2001/XMLSchema");
        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");
        return ns;
      }
    }
    #endregion

    #region Query
    /// <summary>
    /// Each list entry is written as one Argument element directly inside Query.
    /// </summary>
    public class Query
    {
      [XmlElement("Argument", IsNullable = false, Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public List<Argument> Argumente { get; set; }
    }
    #endregion

    #region Argument
    /// <summary>
    /// A condition on one property, with EQ or GE holding the compared value. XmlSerializer leaves
    /// out null members, so each argument from StatusabfrageSetzen carries exactly one of EQ and
    /// GE, and the event attribute only in the ResponseID-greater-or-equal case.
    /// </summary>
    public class Argument
    {
      [XmlAttribute("property")]
      public string PropertyId { get; set; }

      [XmlAttribute("event")]
      public string Event { get; set; }

      [XmlElement("EQ", Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public PropertyValue PropertyValueGleich { get; set; }

      [XmlElement("GE", Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public PropertyValue PropertyValueGroesserGleich { get; set; }
    }
    #endregion

    #region Wert
    public class PropertyValue
    {
      [XmlText]
      public string Wert { get; set; }
    }
    #endregion

    #region MaximumMessages
    /// <summary>
    /// Mapped to the Control element, so the limit ends up as Control/MaximumMessages.
    /// </summary>
    public class MaximumMessages
    {
      [XmlElement("MaximumMessages", Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public string MaximaleAnzahlPackages { get; set; }
    }
    #endregion
    #endregion

    #region extraError

    /// <summary>
    /// Service error document with its own root and namespace; Xml.ResponseIstEinFehlerbericht
    /// decides whether a response file is read as this type.
    /// </summary>
    [XmlRoot("ExtraError", Namespace = "http://www.extra-standard.de/namespace/service/1")]
    public class eXTraResponseError
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("Reason", Namespace = "http://www.extra-standard.de/namespace/service/1")]
      public string Reason { get; set; }

      [XmlElement("RequestID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestResponseId RequestId { get; set; }

      [XmlElement("ResponseID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestResponseId ResponseId { get; set; }

      [XmlElement("TimeStamp", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public string TimeStamp { get; set; }

      [XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Report Report { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
        ns.Add("xsrv", "http://www.extra-standard.de/namespace/service/1");

        return ns;
      }
    }
    #endregion

    #region Struktur-Elemente

    /// <summary>
    /// Header shared by requests and responses: requests fill RequestDetails, and responses also
    /// carry ResponseDetails. Order fixes the sequence TestIndicator, Sender, Receiver,
    /// RequestDetails, ResponseDetails.
    /// </summary>
    [Serializable]
    public class TransportHeader
    {
      [XmlElement("TestIndicator", Order = 1, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public string TestIndicator { get; set; }

      [XmlElement("Sender", Order = 2, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Absender Absender { get; set; }

      [XmlElement("Receiver", Order = 3, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Empfaenger Empfaenger { get; set; }

      [XmlElement("RequestDetails", Order = 4, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestDetails RequestDetailsTransport { get; set; }

      [XmlElement("ResponseDetails", Order = 5, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public ResponseDetails ResponseDetailsTransport { get; set; }
    }

    /// <summary>
    /// Message-level header; the response readers require Sender, Receiver and ResponseDetails
    /// through the validators and read RequestDetails directly.
    /// </summary>
    [Serializable]
    public class MessageHeader
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Absender Absender { get; set; }

      [XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Empfaenger Empfaenger { get; set; }

      [XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public RequestDetails RequestDetails { get; set; }

      [XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public ResponseDetails ResponseDetails { get; set; }
    }

    [Serializable]
    public class MessageBody
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Data Data { get; set; }
    }

    /// <summary>
    /// Procedure defaults to the eubp URI through its field initialiser, which the send request
    /// relies on because its header builder never sets it.
    /// </summary>
    [Serializable]
    public class RequestDetails
    {
      [XmlElement("RequestID", Order = 1)]
      public RequestResponseId RequestId { get; set; }

      [XmlElement("TimeStamp", Order = 2)]
      public string TimeStamp { get; set; }

      [XmlElement("Application", Order = 3, Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public Application Application { get; set; }

      [XmlElement("Procedure", Order = 4)]
      public string Procedure = "http://www.extra-standard.de/procedures/eubp";

      [XmlElement("DataType", Order = 5)]
      public string DataType { get; set; }

      [XmlElement("Scenario", Order = 6)]
      public string Scenario { get; set; }
    }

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
    /// Software data required by SoftwareInformationsDatenGueltig and copied into the request
    /// details of every request.
    /// </summary>
    [Serializable]
    public class Application
    {
      [XmlElement("Product")]
      public string Product { get; set; }

      [XmlElement("Manufacturer")]
      public string Manufacturer { get; set; }
    }

    /// <summary>
    /// Sender as written and read: SenderID is serialized, while Id is XmlIgnore'd and only carries
    /// the caller's value in memory, so after deserialization Id is null and readers use
    /// SenderId.Id.
    /// </summary>
    [Serializable]
    public class Absender
    {
      [XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public SenderReceiverId SenderId { get; set; }

      [XmlIgnore]
      public string Id { get; set; }

      [XmlElement("Name")]
      public string Name { get; set; }
    }

    /// <summary>
    /// Receiver with the same split: ReceiverID is serialized, and Id exists only in memory.
    /// </summary>
    [Serializable]
    public class Empfaenger
    {
      [XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public SenderReceiverId ReceiverId { get; set; }

      [XmlIgnore]
      public string Id { get; set; }

      [XmlElement("Name")]
      public string Name { get; set; }
    }
    #endregion

    #region plugins

    #region MessagePlugIns
    /// <summary>
    /// Order places DataSource before DataTransforms in every serialized message.
    /// </summary>
    [Serializable]
    public class MessagePlugIns
    {
      [XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 1)]
      public DataSource DataSource { get; set; }

      [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1", Order = 2)]
      public DataTransforms DataTransforms { get; set; }
    }
    #endregion

    #region PlugIns
    /// <summary>
    /// Transport-level plug-ins carry only transforms; SetzeMessages can take methods from them to
    /// override message-level ones.
    /// </summary>
    [Serializable]
    public class PlugIns
    {
      [XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public DataTransforms DataTransforms { get; set; }
    }
    #endregion

    #region DataSource
    [Serializable]
    public class DataSource
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public DataContainer DataContainer { get; set; }
    }
    #endregion

    #region DataContainer
    /// <summary>
    /// The name attribute is where outgoing messages carry the hyphen-joined container name, and
    /// incoming ones the name that SetzeMessages cuts apart.
    /// </summary>
    [Serializable]
    public class DataContainer
    {
      [XmlAttribute("type")]
      public string Type { get; set; }

      [XmlAttribute("created")]
      public string Erzeugt { get; set; }

      [XmlAttribute("encoding")]
      public string Encoding { get; set; }

      [XmlAttribute("name")]
      public string Name { get; set; }
    }
    #endregion

    #region DataTransforms
    /// <summary>
    /// Transforms with a fixed version attribute; Compression and Encryption carry their own order
    /// values, 1 and 2.
    /// </summary>
    [Serializable]
    public class DataTransforms
    {
      [XmlAttribute("version")]
      public string Version = "1.2";

      [XmlElement("Compression", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Compression Compression { get; set; }

      [XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Encryption Encryption { get; set; }
    }
    #endregion

    #region Compression
    [Serializable]
    public class Compression
    {
      [XmlAttribute("order")]
      public string Reihenfolge = "1";

      [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Algorithmus Algorithmus { get; set; }

      [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo InputData { get; set; }

      [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo OutputData { get; set; }
    }
    #endregion

    #region Encryption
    [Serializable]
    public class Encryption
    {
      [XmlAttribute("order")]
      public string Reihenfolge = "2";

      [XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public Algorithmus Algorithmus { get; set; }

      [XmlElement("InputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo InputData { get; set; }

      [XmlElement("OutputData", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ByteInfo OutputData { get; set; }
    }
    #endregion

    #region Algorithmus
    /// <summary>
    /// The id attribute holds the URI produced by GetCompression or GetEncryption, and may be empty
    /// for unmapped methods.
    /// </summary>
    [Serializable]
    public class Algorithmus
    {
      [XmlAttribute("id")]
      public string AlgorithmusId { get; set; }
    }
    #endregion

    #region ByteInfo
    /// <summary>
    /// Byte count as text; the builders format the long values with StringHelper.FormatProvider.
    /// </summary>
    [Serializable]
    public class ByteInfo
    {
      [XmlAttribute("bytes")]
      public string Bytes { get; set; }
    }
    #endregion

    #region Contacts
    /// <summary>
    /// Contact information element with a fixed version attribute.
    /// </summary>
    [Serializable]
    public class Contacts
    {
      [XmlAttribute("version")]
      public string Version = "1.0";

      [XmlElement("SenderContact", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public SenderContact SenderContact { get; set; }
    }
    #endregion

    #region SenderContact
    [Serializable]
    public class SenderContact
    {
      [XmlElement("Endpoint", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
      public ContactEndpoint ContactEndpoint { get; set; }
    }
    #endregion

    #region ContactEndpoint
    /// <summary>
    /// Both the type attribute and the element text default to 'SMTP'.
    /// </summary>
    [Serializable]
    public class ContactEndpoint
    {
      [XmlAttribute("type")]
      public string Version = "SMTP";

      [XmlText]
      public string EmailAdresse = "SMTP";
    }
    #endregion
    #endregion
    #endregion

    #region components

    #region SenderReceiverId
    /// <summary>
    /// The id is written as element text, with a class attribute that defaults to 'Betriebsnummer'.
    /// </summary>
    [Serializable]
    public class SenderReceiverId
    {
      [XmlAttribute("class")]
      public string BetriebsnummerClassIDType = "Betriebsnummer";

      [XmlText]
      public string Id { get; set; }
    }
    #endregion

    #region RequestResponseId
    /// <summary>
    /// A request or response id as element text, with a class attribute that defaults to '0'.
    /// </summary>
    [Serializable]
    public class RequestResponseId
    {
      [XmlAttribute("class")]
      public string RequestIdTyp = "0";

      [XmlText]
      public string Wert { get; set; }
    }
    #endregion

    #region Data
    /// <summary>
    /// Holds the Base64 text that the builders produce from file bytes, and that the response
    /// readers copy into ResponseMessage.
    /// </summary>
    [Serializable]
    public class Data
    {
      [XmlElement("Base64CharSequence")]
      public string Base64CharSequence { get; set; }
    }

    #endregion
    #endregion

    /// <summary>
    /// Flattened result of the Lese...Response methods; most setters are internal, so outside the
    /// assembly these values can only be read. ResponseError is set only for error documents, and
    /// Messages is null for confirmations and error documents, an empty list for transformed status
    /// responses, and filled for send and plain status responses.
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
      public List<ResponseMessage> Messages { get; internal set; }
      public ResponseError ResponseError { get; internal set; }
      public string TransformedData { get; set; }
      public string TestIndicator { get; set; }

      public PlugIns TransportPlugIns { get; set; }
    }

    /// <summary>
    /// One message entry of a response. DateiName, DateifolgeNummer and the transform methods are
    /// filled only by SetzeMessages; SetResponseSenden leaves them at their defaults.
    /// </summary>
    public class ResponseMessage
    {
      public int MessageNummer { get; set; }
      public string RequestId { get; internal set; }
      public string ResponseId { get; internal set; }
      public string AbsenderId { get; internal set; }
      public string AbsenderName { private get; set; }
      public string EmpfaengerId { get; internal set; }
      public string EmpfaengerName { get; internal set; }
      public ReportEnum ReportHighestWeight { get; internal set; }
      public List<ResponseReportFlags> ReportFlags { get; internal set; }
      public string Base64CharSequence { get; internal set; }
      public string DateiName { get; internal set; }
      public string DateifolgeNummer { get; internal set; }
      public VerschluesselungsverfahrenEnum Verschluesselungsverfahren { get; internal set; }
      public Konstanten.Kompressionsverfahren Kompressionsverfahren { get; internal set; }
      public string DataType { get; set; }
    }

    /// <summary>
    /// One report flag with its weight already mapped through GetReportEnum.
    /// </summary>
    public class ResponseReportFlags
    {
      public ReportEnum Weight { get; set; }
      public string Code { get; set; }
      public string Text { get; set; }
    }

    /// <summary>
    /// Flattened ExtraError; ids stay null when the error document omits them.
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
    /// Report with its highestWeight attribute and Flag elements; ReponseReportGueltig requires at
    /// least one flag with Code and Text.
    /// </summary>
    public class Report
    {
      [XmlAttribute("highestWeight")]
      public string HighestWeight { get; set; }

      [XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
      public ReportFlag[] ReportFlags { get; set; }
    }

    /// <summary>
    /// The weight attribute is mapped by its ending through GetReportEnum.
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

    #region Quittung

    /// <summary>
    /// Confirmation document: a ConfirmationOfReceipt in the message namespace holding one
    /// PropertySet.
    /// </summary>
    [Serializable]
    [XmlRoot("ConfirmationOfReceipt", Namespace = "http://www.extra-standard.de/namespace/message/1")]
    public class Quittung
    {
      [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
      public string SchemaLocation = "http://www.extra-standard.de/namespace/message/1 ..\\xsd\\eXTra-euBPA-messages-1.xsd";

      [XmlAttribute("version")]
      public string Version = "1.3";

      [XmlElement("PropertySet", Order = 2, Namespace = "http://www.extra-standard.de/namespace/message/1")]
      public PropertySet PropertySets { get; set; }

      public XmlSerializerNamespaces GetNameSpaces()
      {
        var ns = new XmlSerializerNamespaces();

        ns.Add("xs", "http://www.w3.org/2001/XMLSchema");
        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        ns.Add("xmsg", "http://www.extra-standard.de/namespace/message/1");

        return ns;
      }
    }

    /// <summary>
    /// QuittungsDateiSchreiben fills this with the ResponseID property name, the SendData event and
    /// one Value per confirmed response.
    /// </summary>
    [Serializable]
    public class PropertySet
    {
      [XmlAttribute("name")]
      public string Name { get; set; }

      [XmlAttribute("event")]
      public string Event { get; set; }

      [XmlElement("Value")]
      public List<Value> Values { get; set; }
    }

    [Serializable]
    public class Property
    {
      [XmlAttribute("name")]
      public string Name { get; set; }

      [XmlElement("Value")]
      public Value Value { get; set; }
    }

    /// <summary>
    /// A single value written as element text.
    /// </summary>
    [Serializable]
    public class Value
    {
      [XmlText]
      public string Wert { get; set; }
    }
    #endregion
  }
}
