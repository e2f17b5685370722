using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Solratia.Common.Fehlercodes
{
  /// <summary>
  /// All public static fields here are collected by reflection; every one must be an ErrorCode with
  /// a unique value, or GetValuesDictionary throws on the duplicate key.
  /// </summary>
  [Description("Fehlercode")]
  public class ErrorCodesSolratiaCommon
  {
    /// <summary>
    /// Value 0 counts as "no error" for ErrorCode.IsNullOrNone.
    /// </summary>
    public static readonly ErrorCode None = 0;
    /// <summary>
    /// Unerwarterter Fehler aufgetreten. Fehlerbeschreibung in TA und Trace vorhanden.
    /// </summary>
    public static readonly ErrorCode UnerwarteterFehler = 50001;

    /// <summary>
    /// Die angeforderte Umgebungsvariable Ist nicht gesetzt.
    /// </summary>
    public static readonly ErrorCode UmgebungsVariableNichtGefunden = 50002;

    /// <summary>
    /// Die angeforderte Datei wurde nicht gefunden.
    /// </summary>
    public static readonly ErrorCode CriticalFileNotFound = 50003;


    /// <summary>
    /// Der Dateiart Parameter der neuen Datei darf nicht leer sein.
    /// </summary>
    public static readonly ErrorCode DateiArtCompareNewDateiArtArgEmpty = 50004;

    /// <summary>
    /// Der DateiArt Parameter der Vergleichsdatei darf nicht leer sein.
    /// </summary>
    public static readonly ErrorCode DateiArtCompareExistDateiArtArgEmpty = 50005;

    public static readonly ErrorCode FileToByteArrayReadError = 1006;

    public static readonly ErrorCode ConfigurationIncomplete = 1007;

    /// <summary>
    /// Fehlende Berechtigung
    /// </summary>
    public static readonly ErrorCode FehlendeBerechtigung = 20001;

    /// <summary>
    /// Die Bearbeitung kann auf Grund eines Zugriffsfehlers nicht fortgesetzt werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode FileOpenError = 20004;

    /// <summary>
    /// Datei nicht vorhanden
    /// </summary>
    public static readonly ErrorCode FileNotExists = 20005;

    /// <summary>
    /// Datei kann nicht neu Angelegt werden.
    /// </summary>
    public static readonly ErrorCode FileCreateError = 20006;

    /// <summary>
    /// Die Bearbeitung kann auf Grund eines Zugriffsfehlers nicht fortgesetzt werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode FileCopyError = 20007;

    /// <summary>
    /// Verzeichnis {0} konnte nicht erzeugt werden (Fehler: {1})!
    /// </summary>
    public static readonly ErrorCode DirCreateError = 20008;

    /// <summary>
    /// Die Bearbeitung kann auf Grund eines Zugriffsfehlers nicht fortgesetzt werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode FileDeleteError = 20010;


    /// <summary>
    /// Der Ordner kann nicht verschoben werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode DirMoveError = 20013;

    /// <summary>
    /// Die Datei kann nicht verschoben werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode FileMoveError = 20014;

    /// <summary>
    /// Der Ordner kann nicht gelöscht werden, da er nicht leer ist.
    /// </summary>
    public static readonly ErrorCode DirDeleteNotEmptyError = 20015;

    /// <summary>
    /// Schreibschutz kann nicht deaktiviert werden
    /// </summary>
    public static readonly ErrorCode ReadOnlyError = 20016;

    public static readonly ErrorCode VariableLeer = 20017;

    public static readonly ErrorCode DirNotExists = 20018;

    /// <summary>
    /// Das Verzeichnis kann nicht kopiert werden.
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode DirCopyError = 20019;

    /// <summary>
    /// Beim Auslesen des Verzeichnisses trat ein Fehler auf
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode DirFileCheckError = 20020;

    /// <summary>
    /// Der Benutzer &lt;Benutzername&gt; hat keine Zugriffsberechtigung für die Datei &lt;Dateiname&gt; im Verzeichns &lt;Verzeichnisname&gt;.
    /// (Spooling)
    /// </summary>
    public static readonly ErrorCode AuthCheckError = 20023;

    /// <summary>
    /// Das Änderungsdatum der Datei {0} konnte nicht geändert werden.
    /// Fehler: {1}
    /// </summary>
    public static readonly ErrorCode ChangeDateError = 20024;

    /// <summary>
    /// Fehler beim Einlesen des Verzeichnisses
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode DirGetFilesError = 20025;

    
    public static readonly ErrorCode FileLengthError = 20026;
    

    /// <summary>
    /// Änderung des Dateityps nicht möglich
    /// Fehler {0}
    /// </summary>
    public static readonly ErrorCode FileSetAttributesError = 20028;

    public static readonly ErrorCode GetTempPathError = 2021;

    public static readonly ErrorCode WriteTextError = 2022;

    public static readonly ErrorCode DirectoryIsEmptyError = 20029;

    public static readonly ErrorCode ReadAllBytesError = 20030;

    /// <summary>
    /// Connectionstring ist fehlerhaft.
    /// </summary>
    public static readonly ErrorCode ConStringMissing = 130000;


    /// <summary>
    /// Ausführung des Befehls ist fehlgeschlagen.
    /// </summary>
    public static readonly ErrorCode CommandExecutionError = 130002;


    /// <summary>
    /// Die Daten konnten nicht in die XML-Datei geschrieben werden, da folgendes Problem auftrat: {0}
    /// </summary>
    public static readonly ErrorCode XmlWriteError = 4000;


    /// <summary>
    /// Die XML-Datei konnte nicht eingelesen werden, da sie an der angegebenen Stelle nicht vorhanden ist.
    /// </summary>
    public static readonly ErrorCode XmlReadNotExist = 4001;

    /// <summary>
    /// Die XML-Datei konnte nicht eingelesen werden, da sie leer ist.
    /// </summary>
    public static readonly ErrorCode XmlReadEmpty = 4002;

    /// <summary>
    /// Die XML-Datei konnte nicht eingelesen werden, da folgendes Problem auftrat: {0}
    /// </summary>
    public static readonly ErrorCode XmlReadError = 4003;

    /// <summary>
    /// Die XML-Datei konnte nicht eingelesen werden, da sie ungültig ist.
    /// </summary>
    public static readonly ErrorCode XmlReadInvalidError = 4004;

    /// <summary>
    /// XSD-Validierung konnte nicht durchgeführt werden, da das XML keinen Inhalt aufweist.
    /// </summary>
    public static readonly ErrorCode XsdXmlFileEmpty = 4005;

    /// <summary>
    /// XSD-Validierung konnte nicht durchgeführt werden, da das XML nicht vorhanden ist.
    /// </summary>
    public static readonly ErrorCode XsdXmlFileNotExist = 4006;

    /// <summary>
    /// XML-Validierung konnte nicht durchgeführt werden, da das XSD keinen Inhalt aufweist.
    /// </summary>
    public static readonly ErrorCode XsdXsdFileEmpty = 4007;

    /// <summary>
    /// XML-Validierung konnte nicht durchgeführt werden, da das XSD nicht vorhanden ist.
    /// </summary>
    public static readonly ErrorCode XsdXsdFileNotExist = 4008;

    public static readonly ErrorCode XmlDeserializeError = 4009;
    public static readonly ErrorCode XmlIsInvalidError = 4010;
    public static readonly ErrorCode GetXmlEncodingError = 4011;

    

    /// <summary>
    /// Das Attachement "{0}" wurde nicht gefunden.
    /// </summary>
    public static readonly ErrorCode SmtpAddAttachmentError = 5000;

    /// <summary>
    /// Beim Versenden der E-Mail ist ein Fehler aufgetreten.
    /// Unterprüfung konnte nicht Verbindung zum SMTP-Server erstellt werden oder Versand dort wurde abgebrochen.
    /// </summary>
    public static readonly ErrorCode SmtpSendMailError = 5001;

    /// <summary>
    /// Durch einen Geschäftsfehler beim Unlock des SmtpClients ist es nicht möglich eine E-Mail zu versenden.
    /// </summary>
    public static readonly ErrorCode SmtpLicenceKeyError = 5002;

    /// <summary>
    /// Bei der Verbindung mit dem SMTP-Server ist ein Fehler aufgetreten.
    /// Verbindung wurde beendet.
    /// </summary>
    public static readonly ErrorCode SmtpConnectError = 5003;

    public static readonly ErrorCode SmtpParameterInvalid = 5004;

    public static readonly ErrorCode HttpSettingsNull = 6000;
    public static readonly ErrorCode HttpSettingsUrlEmpty = 6001;
    public static readonly ErrorCode HttpSettingsPortInvalid = 6002;
    public static readonly ErrorCode HttpSettingsConnectionTimeOutInvalid = 6003;
    public static readonly ErrorCode HttpSettingsReadTimeOutInvalid = 6004;
    public static readonly ErrorCode HttpRequestFileNull = 6005;
    public static readonly ErrorCode HttpRequestFileNotExist = 6006;
    public static readonly ErrorCode HttpRequestFileEmpty = 6007;
    public static readonly ErrorCode HttpSslClientCertNotExist = 6008;
    public static readonly ErrorCode HttpUnlockError = 6009;
    public static readonly ErrorCode HttpCantLoadSslClientCert = 6010;
    public static readonly ErrorCode HttpCantSetSslClientCert = 6011;
    public static readonly ErrorCode HttpUrlFormatException = 6012;
    public static readonly ErrorCode HttpUrlCantGetAbsolutePath = 6013;
    public static readonly ErrorCode HttpRequestFileReadError = 6014;
    public static readonly ErrorCode HttpNoServerResponse = 6015;
    public static readonly ErrorCode HttpCantSaveResponse = 6016;
    public static readonly ErrorCode HttpResponseFileNull = 6017;
    public static readonly ErrorCode HttpResponseFileGetDirectoryNameError = 6018;
    public static readonly ErrorCode HttpResponseDirectoryNotExist = 6019;
    public static readonly ErrorCode HttpDownloadError = 6020;
    public static readonly ErrorCode HttpDownloadCantGetFileName = 6021;
    public static readonly ErrorCode HttpSettingsDirectoryNull = 6022;
    public static readonly ErrorCode HttpSettingsDirectoryNotExist = 6023;
    public static readonly ErrorCode HttpSettingsParameterNull = 6024;
    public static readonly ErrorCode HttpSettingsParameterNameEmpty = 6025;
    public static readonly ErrorCode HttpSettingsParameterValueEmpty = 6026;
    public static readonly ErrorCode HttpSendRequestCantGetResult = 6027;
    public static readonly ErrorCode HttpAddMimeFileForUploadError = 6028;
    public static readonly ErrorCode HttpAddMimeHeaderError = 6029;
    public static readonly ErrorCode HttpCantSaveMimeXml = 6031;
    public static readonly ErrorCode HttpCantSaveMimeFile = 6032;
    public static readonly ErrorCode HttpCantLoadXml = 6033;
    public static readonly ErrorCode HttpCantSaveXml = 6034;
    public static readonly ErrorCode HttpCantSaveBinary = 6035;
    public static readonly ErrorCode HttpCantLoadMimeFile = 6036;

    /// <summary>
    /// Dateiauswahl wurde abgebrochen.
    /// </summary>
    public static readonly ErrorCode ExitManually = 10013;

    /// <summary>
    /// Pop-Up wurde in Zeitlimit nicht betätigt.
    /// </summary>
    public static readonly ErrorCode ExitAutomatic = 10014;

    public static readonly ErrorCode Base64DecodeError = 8000;
    public static readonly ErrorCode Base64EncodeError = 8001;

    public static readonly ErrorCode ZipError = 9000;
    public static readonly ErrorCode ArchivFileMissed = 9001;
    public static readonly ErrorCode SourceFileMissed = 9002;
    public static readonly ErrorCode ArchivFileNotExist = 9003;
    public static readonly ErrorCode DestinationDirectoryMissed = 9004;
    public static readonly ErrorCode DestinationDirectoryCanNotCreate = 9005;
    public static readonly ErrorCode UnzipError = 9006;
    public static readonly ErrorCode GetArchiveFilesError = 9007;

    public static readonly ErrorCode SftpInvalidOperation = 9100;
    public static readonly ErrorCode SftpAuthenticationException = 9101;
    public static readonly ErrorCode SftpConnectionException = 9102;
    public static readonly ErrorCode SftpConnectionError = 9103;

    /// <summary>
    /// Declared after all codes because static fields initialize in textual order; reflection only
    /// reads the field list here, and values are read when GetValuesDictionary runs.
    /// </summary>
    private static readonly FieldInfo[] fields = typeof(ErrorCodesSolratiaCommon).GetFields(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static);

    /// <summary>
    /// Keys are the decimal text of each value, matching the code column of the catalogue file,
    /// e.g. 50001 becomes "50001".
    /// </summary>
    public static Dictionary<string, ErrorCode> GetValuesDictionary()
    {
      var result = new Dictionary<string, ErrorCode>(fields.Length);
      for (int i = 0; i < fields.Length; i++)
      {
        var resKey = (ErrorCode)fields[i].GetValue(null);
        // None is included under key "0", so a catalogue line with code 0 is accepted too.
        result.Add(resKey.Value.ToString(), resKey);
      }
      return result;
    }
  }
}
