using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.Stammdaten;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;

namespace SOLRATIA.dakota.Ostc
{
  /// <summary>
  /// Klasse zum Versenden von OSTC8-Aufträgen:
  /// Beantragung eines Zertifikats,
  /// Abholung eines Zertifikats und
  /// Abholung der Meldestellendaten
  /// </summary>
  public class Ostc
  {
    #region Konstruktor
    /// <summary>
    ///  OSTC-Klasse konstruieren
    /// </summary>
    public Ostc(ILogger<Ostc> logger, Helper.Helper helper, CryptServices.CryptServices cryptServices, IOstcConfigProvider configProvider)
    {
      ArgumentNullException.ThrowIfNull(logger);
      ArgumentNullException.ThrowIfNull(helper);
      ArgumentNullException.ThrowIfNull(cryptServices);
      ArgumentNullException.ThrowIfNull(configProvider);

      Logger = logger;
      Helper = helper;
      CryptServices = cryptServices;
      ConfigProvider = configProvider;
    }
    #endregion //Konstruktor

    #region Enums
    /// <summary>
    /// Szenario-Typ der Anfrage
    /// </summary>
    public enum ScenarioType
    {
      RequestWithAcknowledgement = 0,
      RequestWithResponse = 1,
    }
    #endregion //Enums

    #region Eigenschaften
    /// <summary>
    /// Auftragsnummer des gesendeten Auftrags
    /// </summary>
    public string AuftragsNummer { get; private set; }

    /// <summary>
    /// Flag, ob der Auftrag mit dem Meldestellenstatus gesendet wurde
    /// </summary>
    public bool HasMeldestellenStatus { get; private set; }

    /// <summary>
    /// Oeffentlicher Schluessel
    /// </summary>
    public string OeffentlicherSchluessel { get; private set; }

    /// <summary>
    /// Ergebnis der OSTC-Funktion
    /// </summary>
    public int OstcErgebnis { get; private set; }

    private IOstcConfigProvider ConfigProvider { get; }
    private CryptServices.CryptServices CryptServices { get; }
    private Helper.Helper Helper { get; }
    private ILogger<Ostc> Logger { get; }
    #endregion //Properties

    #region Methoden
    /// <summary>
    /// Erzeugt die XML-Datei für den Auftrag (OSTc-Zertifizierung beantragen) und erstellt abhängig von der übergebenen
    /// Datei einen Antragsrequest ("request").
    /// </summary>
    /// <param name="xmlDatei">Name der XML-Datei, in der der Auftrag enthalten sein soll.</param>
    /// <param name="verfahren">Betriebsnummernverfahren für die Arbeitgeber, Kassenverfahren für die Leistungserbringer</param>
    /// <param name="ostcAntrag">Daten, die mit dem Auftrag übertragen werden</param>
    /// <param name="transportDaten">Transportdaten zum Antrag</param>
    /// <param name="verschluesselungsParameter">Parameter zur Verschlüsselung, wenn der Antrag verschlüsselt werden soll. Ist der Parameter gleich null wird die Antragsdatei nicht verschlüsselt.</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn der Auftrag erfolgreich angelegt wurde; false, wenn der Auftrag nicht erfolgreich angelegt werden konnte</returns>
    public bool AntragErzeugen(string xmlDatei, Procedure verfahren, object ostcAntrag, TransportDaten transportDaten,
                               VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      // The extra null check is needed because, when the validation fails, err is already set.
      // When err is empty, this branch adds the null message instead.
      if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, out err)
          || transportDaten == null)
      {
        if (string.IsNullOrWhiteSpace(err))
        {
          err = "Die Transportdaten dürfen nicht null sein!";
        }
        return false;
      }

      // Erzeuge Dateiinhalt Antrag
      if (!TryErzeugeDateiname(verfahren, transportDaten.Sender.Id, out var antragsDatei, out err))
      {
        return false;
      }
      if (!ErzeugeAntragsDatei(antragsDatei, verfahren, ostcAntrag, out err))
      {
        return false;
      }

      LogFileContent(antragsDatei, "Antragsdatei");

      // Encryption replaces the application file in place, because source and target are the same
      // path. Everything after this step therefore sees the encrypted content.
      if (verschluesselungsParameter != null)
      {
        // Verschlüssle Auftragsdatei
        if (!VerschluessleDatei(antragsDatei, verschluesselungsParameter, out err))
        {
          // This file is deleted only when encryption fails or the request cannot be written.
          // After success, and after a failed SetzeRequestAntrag, it stays in the temp folder.
          Helper.FileDelete(antragsDatei);
          return false;
        }
      }
      if (!SetzeRequestAntrag(out var requestAntrag, verfahren, antragsDatei, transportDaten,
                              verschluesselungsParameter, out err)
          || requestAntrag == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "requestAntrag ist NULL!";
        }
        return false;
      }

      XmlHelper xmlHelper = new(Helper);
      // The encoding is UTF-8 without a byte order mark, so the file starts directly with the XML
      // declaration. All files written in this class use the same setting.
      if (!xmlHelper.WriteFile(xmlDatei, typeof(AntragRequest), requestAntrag, out err,
                               requestAntrag.GetNameSpaces(), encoding: new UTF8Encoding(false)))
      {
        Helper.FileDelete(antragsDatei);
        return false;
      }

      LogFileContent(xmlDatei, "OSCT-Request");

      return true;
    }

    /// <summary>
    /// Überprüft die Daten zum Antragsteller
    /// </summary>
    /// <param name="antragsteller">Daten zum Antragsteller</param>
    /// <param name="verfahrenen">Kassenverfahren oder Beitragsnummernverfahren</param>
    /// <param name="isFolgeAntrag">true, wenn es sich um einen Folgeantrag handelt; false, wenn es sich um einen Erstantrag handelt</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Daten in Ordnung sind, false, wenn Einschränkungen bei den Daten vorhanden sind.</returns>
    public bool AntragstellerDatenGueltig(Antragsteller antragsteller, Procedure verfahrenen, bool isFolgeAntrag, out string err)
    {
      const string location = "Antragsteller";
      const string erlaubteZeichenMuster = "^[a-zA-Z0-9 \\()\\-\\.\\/]*$";
      const string erlaubteZeichenText = "\"A\"-\"Z\", \"a\"-\"z\", Leerzeichen, \"(\", \")\", \"-\" \".\" und \"/\"";
      err = string.Empty;

      if (antragsteller == null)
      {
        err = "Die Antragstellerdaten wurden nicht angegeben!";
        return false;
      }

      // ID / Betriebsnummer
      if (string.IsNullOrWhiteSpace(antragsteller.Id))
      {
        err = $"Die ID des {location}s wurde nicht angegeben!";
        return false;
      }
      // Procedures other than these two skip the length check of the id.
      if (verfahrenen == Procedure.Arbeitgeberverfahren)
      {
        // Only "BN" is removed, wherever it occurs, before the length check. "BN12345678" and
        // "12345678" both pass, with 8 characters left.
        if (antragsteller.Id.Replace("BN", string.Empty).Length != 8)
        {
          err = $"Die ID des {location}s ist nicht {8}-stellig!";
          return false;
        }
      }
      else if (verfahrenen == Procedure.Leistungserbringerverfahren)
      {
        // Only "IK" is removed before the check. Exactly 9 characters must remain. No check is
        // made that they are digits.
        if (antragsteller.Id.Replace("IK", string.Empty).Length != 9)
        {
          err = $"Die ID des {location}s ist nicht {9}-stellig!";
          return false;
        }
      }

      #region Firma
      // Firmenname
      if (string.IsNullOrWhiteSpace(antragsteller.Firma))
      {
        err = $"Die Firma des {location}s wurde nicht angegeben!";
        return false;
      }
      if (antragsteller.Firma.Length > 80)
      {
        err = $"Die Firma des {location}s darf nicht mehr als {80} Zeichen enthalten!";
        return false;
      }
      // The pattern allows letters, digits, space, round brackets, hyphen, dot and slash. Umlauts
      // and ß are not allowed. An empty string would pass, but blank values have already been
      // rejected above.
      Regex regex = new(erlaubteZeichenMuster, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      if (!regex.IsMatch(antragsteller.Firma))
      {
        err = $"Die Firma des {location}s darf nur folgende Zeichen enthalten: " + erlaubteZeichenText + "!";
        return false;
      }
      #endregion //Firma

      // This condition is true for every follow-up application and, for a first application, only
      // when a first name was given. A first application without a first name skips these checks.
      if ((!isFolgeAntrag && !StringExtensions.IsEmpty(antragsteller.Vorname)) | isFolgeAntrag)
      {
        #region Vorname
        // Vorname
        if (!StringExtensions.IsEmpty(antragsteller.Vorname))
        {
          // The null-conditional operator is there for safety only. The empty check above already
          // ensures that there is a value to measure.
          if (antragsteller.Vorname?.Length > 30)
          {
            err = $"Der Vorname des {location}s darf nicht mehr als {30} Zeichen enthalten!";
            return false;
          }
        }
        regex = new Regex(erlaubteZeichenMuster, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        // A blank first name is never checked against the pattern. It is allowed in both kinds of
        // application.
        if (!string.IsNullOrWhiteSpace(antragsteller.Vorname) && !regex.IsMatch(antragsteller.Vorname))
        {
          err = $"Der Vorname des {location}s darf nur folgende Zeichen enthalten: " + erlaubteZeichenText + "!";
          return false;
        }
        #endregion //Vorname
      }

      #region Nachname
      // Nachname
      if (string.IsNullOrWhiteSpace(antragsteller.Nachname))
      {
        err = $"Der Nachname des {location}s wurde nicht angegeben!";
        return false;
      }
      if (antragsteller.Nachname.Length > 100)
      {
        err = $"Der Nachname des {location}s darf nicht mehr als {100} Zeichen enthalten!";
        return false;
      }
      regex = new Regex(erlaubteZeichenMuster, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      if (!regex.IsMatch(antragsteller.Nachname))
      {
        err = $"Der Nachname des {location}s darf nur folgende Zeichen enthalten: " + erlaubteZeichenText + "!";
        return false;
      }
      #endregion //Nachname

      // Address, phone and e-mail are required only for a follow-up application. For a first
      // application they are not checked at all.
      if (isFolgeAntrag)
      {
        #region Strasse
        // Strasse
        if (string.IsNullOrWhiteSpace(antragsteller.Strasse))
        {
          err = $"Die Straße des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsteller.Strasse.Length > 50)
        {
          err = $"Die Straße des {location}s darf nicht mehr als {50} Zeichen enthalten!";
          return false;
        }
        // The house number is optional. Only its length is limited.
        if (!string.IsNullOrWhiteSpace(antragsteller.Hausnummer) && antragsteller.Hausnummer.Length > 10)
        {
          err = $"Die Hausnummer des {location}s darf nicht mehr als {10} Zeichen enthalten!";
          return false;
        }
        #endregion // Strasse

        #region Adresse

        #region Landeskennzeichen
        // Landeskennzeichen
        if (!string.IsNullOrWhiteSpace(antragsteller.Laenderkennzeichen) && antragsteller.Laenderkennzeichen.Length > 3)
        {
          err = $"Das Länderkennzeichen des {location}s darf nicht mehr als {3} Zeichen enthalten!";
          return false;
        }
        // This check only rejects digits. Any other character, including punctuation, passes.
        regex = new Regex("^[^0-9]*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        if (!string.IsNullOrWhiteSpace(antragsteller.Laenderkennzeichen) && !regex.IsMatch(antragsteller.Laenderkennzeichen))
        {
          err = $"Das Länderkennzeichen des {location}s darf keine Zahlen enthalten!";
          return false;
        }
        #endregion // Länderkennzeichen

        #region Postleitzahl
        // Postleitzahl
        if (string.IsNullOrWhiteSpace(antragsteller.Postleitzahl))
        {
          err = $"Die Postleitzahl des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsteller.Postleitzahl.Length > 10)
        {
          err = $"Die Postleitzahl des {location}s darf nicht mehr als {10} Zeichen enthalten!";
          return false;
        }
        #endregion // Postleitzahl

        #region Ort
        // Ort
        if (string.IsNullOrWhiteSpace(antragsteller.Ort))
        {
          err = $"Der Ort des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsteller.Ort.Length > 40)
        {
          err = $"Der Ort des {location}s darf nicht mehr als {40} Zeichen enthalten!";
          return false;
        }
        #endregion // Ort

        #endregion //Adresse

        #region Telefon

        // Telefon
        if (string.IsNullOrWhiteSpace(antragsteller.Telefon))
        {
          err = $"Die Telefonnummer des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsteller.Telefon.Length > 25)
        {
          err = $"Die Telefonnummer des {location}s darf nicht mehr als {25} Zeichen enthalten!";
          return false;
        }
        #endregion

        #region Mail
        // Email
        if (string.IsNullOrWhiteSpace(antragsteller.Email))
        {
          err = $"Die E-Mail-Adresse des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsteller.Email.Length > 255)
        {
          err = $"Die E-Mail-Adresse des {location}s darf nicht mehr als {255} Zeichen enthalten!";
          return false;
        }
        EmailAdresse emailAdresse = new() { Adresse = antragsteller.Email };
        // Only the result Error rejects the address. Other results from the address check are
        // accepted.
        if (emailAdresse.IsValid == EmailAdresse.VerifyResult.Invalid)
        {
          err = $"Die E-Mail-Adresse des {location}s ist ungültig! " + emailAdresse.VerifyHint;
          return false;
        }
        #endregion
      }

      return true;
    }

    /// <summary>
    /// Erzeugt die XML-Datei für den Auftrag (OSTc-Zertifizierung beantragen) und erstellt abhängig von der übergebenen
    /// Datei einen Auftragsrequest ("request").
    /// </summary>
    /// <param name="xmlDatei">Name der XML-Datei, in der der Auftrag enthalten sein soll.</param>
    /// <param name="verfahren">Betriebsnummernverfahren für die Arbeitgeber, Kassenverfahren für die Leistungserbringer</param>
    /// <param name="ostcAuftragsDaten">Daten, die mit dem Auftrag übertragen werden</param>
    /// <param name="transportDaten">Transportdaten zum Auftrag</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn der Auftrag erfolgreich angelegt wurde; false, wenn der Auftrag nicht erfolgreich angelegt werden konnte</returns>
    public bool AuftragErzeugen(string xmlDatei, Procedure verfahren, AuftragsDaten ostcAuftragsDaten,
                                TransportDaten transportDaten, out string err)
    {
      if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, out err))
      {
        return false;
      }

      // Erzeuge Dateiinhalt Auftrag
      string auftragsDatei;
      try
      {
        // GetTempFileName creates an empty file of 0 bytes. So the file already exists when the
        // order XML is written into it, and it must be deleted on every path.
        auftragsDatei = Path.GetTempFileName();
      }
      catch (Exception ex)
      {
        err = $"Die Datei für den OSTC-Autrag kann nicht angelegt werden! {ex.Message}";
        return false;
      }
      // ostcAuftragsDaten is used here without a null check. A null value throws an exception here
      // rather than returning an error message.
      if (!ErzeugeAuftragsDatei(auftragsDatei, ostcAuftragsDaten.Id, ostcAuftragsDaten.Auftragsnummer,
                                ostcAuftragsDaten.Hashcode, ostcAuftragsDaten.HasMeldestellenStatus, out err))
      {
        Helper.FileDelete(auftragsDatei);
        return false;
      }
      if (!SetzeRequestAuftrag(out var requestAuftrag, verfahren, auftragsDatei, transportDaten, out err)
          || requestAuftrag == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "requestAuftrag ist NULL!";
        }
        Helper.FileDelete(auftragsDatei);
        return false;
      }

      // The request has already taken the file content as Base64 text, so the temporary file is no
      // longer needed before the output is written.
      Helper.FileDelete(auftragsDatei);

      // is number BN or IK?
      GetNummernTyp(ostcAuftragsDaten?.Id);

      XmlHelper xmlHelper = new(Helper);
      return xmlHelper.WriteFile(xmlDatei, typeof(AuftragRequest), requestAuftrag, out err,
                                 requestAuftrag.GetNameSpaces(), encoding: new UTF8Encoding(false));
    }

    /// <summary>
    /// Erstellt eine XML-Datei für den Neu- oder Folgeantrag.
    /// </summary>
    /// <param name="xmlDatei">Pfad und Name für die zu erstellende Datei</param>
    /// <param name="verfahrenen">Kassenverfahren oder Beitragsnummernverfahren</param>
    /// <param name="ostcAntrag">Daten für die Antragsdatei</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Datei erstellt wurde; false, wenn die Datei nicht erstellt werden konnte</returns>
    public bool ErzeugeAntragsDatei(string xmlDatei, Procedure verfahrenen, object ostcAntrag, out string err)
    {
      if (ostcAntrag == null)
      {
        err = "Die Antragsdaten wurden nicht übergeben!";
        return false;
      }

      // The first and the follow-up application are told apart by their runtime type. Any other
      // type, even with matching data, is rejected below.
      if (ostcAntrag is Erstantrag erstantrag)
      {
        // Neu-Antrag
        if (!VoraussetzungenFuerAntragErzeugenErfuellt(xmlDatei, verfahrenen, false, erstantrag.Antrag.Antragsteller,
                                                       erstantrag.Antrag.Antragsinfo, null, out err))
        {
          return false;
        }

        // Neu-Antrag
        SetzeAntragsDaten(out object antrag, erstantrag, verfahrenen);

        XmlHelper xmlHelper = new(Helper);
        return xmlHelper.WriteFile(xmlDatei, typeof(Erstantrag), antrag, out err,
                                   erstantrag.GetNameSpaces(), encoding: new UTF8Encoding(false));
      }

      // Folge-Antrag
      if (ostcAntrag is Folgeantrag folgeantrag)
      {
        if (!VoraussetzungenFuerAntragErzeugenErfuellt(xmlDatei, verfahrenen, true, folgeantrag.Antrag.Antragsteller,
                                                       folgeantrag.Antrag.Antragsinfo,
                                                       folgeantrag.Antrag.Rechnungsadresse, out err))
        {
          return false;
        }

        SetzeAntragsDaten(out object antrag, folgeantrag, verfahrenen);

        XmlHelper xmlHelper = new(Helper);
        return xmlHelper.WriteFile(xmlDatei, typeof(Folgeantrag), antrag, out err,
                                   folgeantrag.GetNameSpaces(), encoding: new UTF8Encoding(false));
      }

      err = "Es handelt sich weder um einen Folgeantrag noch um einen Erstantrag!";
      return false;
    }

    /// <summary>
    ///  Erstellt eine XML-Datei für den Auftrag.
    /// </summary>
    /// <param name="xmlDatei">Pfad und Name für die zu erstellende Datei</param>
    /// <param name="id">Beitragsnummer oder IK des Antragstellers</param>
    /// <param name="auftragsnummer">Auftragsnummer des Antragstellers</param>
    /// <param name="hashcode">Hashcode des Antragstellers</param>
    /// <param name="hasMeldestellenStatus">Flag, ob der Meldestellenstatus angefordert wird</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Datei erstellt wurde; false, wenn die Datei nicht erstellt werden konnte</returns>
    public bool ErzeugeAuftragsDatei(string xmlDatei, string id, string auftragsnummer, string hashcode,
                                     bool hasMeldestellenStatus, out string err)
    {
      // BN oder IK
      NumberType numberType = GetNummernTyp(id);

      if (!VoraussetzungenFuerAuftragErzeugenErfuellt(xmlDatei, numberType, auftragsnummer, id, hashcode,
                                                      out err))
      {
        return false;
      }

      AuftragsDaten ostcAuftragsDaten = new()
      {
        Auftragsnummer = auftragsnummer,
        Id = id,
        Hashcode = hashcode,
        HasMeldestellenStatus = hasMeldestellenStatus
      };

      XmlHelper xmlHelper = new(Helper);
      // The overrides switch the element names by number type. Without them the serializer would
      // use its default names for every id.
      var overrides = ostcAuftragsDaten.GetOverrides(numberType);

      return xmlHelper.WriteFile(xmlDatei, typeof(AuftragsDaten), ostcAuftragsDaten, out err,
                                 ostcAuftragsDaten.GetNameSpaces(), overrides, encoding: new UTF8Encoding(false));
    }

    /// <summary>
    /// Erstellt eine XML-Datei für den Abholauftrag.
    /// </summary>
    /// <param name="xmlDatei">Pfad und Name für die zu erstellende Datei</param>
    /// <param name="id">Beitragsnummer oder IK des Antragstellers</param>
    /// <param name="auftragsnummer">Auftragsnummer des Antragstellers</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Datei erstellt wurde; false, wenn die Datei nicht erstellt werden konnte</returns>
    public bool ErzeugeSchluesselAbholenDatei(string xmlDatei, string id, string auftragsnummer, out string err)
    {
      // BN oder IK
      NumberType numberType = GetNummernTyp(id);

      if (!VoraussetzungenFuerSchluesselDateiAbholenErzeugenErfuellt(xmlDatei, numberType, auftragsnummer, id, out err))
      {
        return false;
      }

      SchluesselDaten ostcSchluesselDaten = new()
      {
        Auftragsnummer = auftragsnummer,
        Id = id
      };

      XmlHelper xmlHelper = new(Helper);
      // This is the same override mechanism as for the order file, for the same reason.
      var overrides = ostcSchluesselDaten.GetOverrides(numberType);

      return xmlHelper.WriteFile(xmlDatei, typeof(SchluesselDaten), ostcSchluesselDaten, out err,
                                 ostcSchluesselDaten.GetNameSpaces(), overrides, encoding: new UTF8Encoding(false));
    }

    /// <summary>
    /// Generiert einen Request-ID, die in der In- und Output-Datei verwendet wird
    /// </summary>
    /// <param name="id">Betriebsnummer oder IK des Antragstellers</param>
    /// <returns>Request-ID</returns>
    public string GetRequestId(string id)
    {
      // The seven fraction digits give a resolution of 100 ns. This keeps ids from calls in quick
      // succession apart, as long as the clock advances between them. For example
      // "12345678-20250305143015123456" followed by seven fraction digits.
      return id + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfffffff");
    }

    /// <summary>
    /// Ermittelt die URL des Szenarios
    /// </summary>
    /// <param name="scenarioType">Szenario-Typ der weiteren Eigenschaften</param>
    /// <returns>URL des Szenarios</returns>
    public string GetScenario(ScenarioType scenarioType)
    {
      // Unknown scenario types give an empty string instead of throwing an error.
      return scenarioType switch
      {
        ScenarioType.RequestWithAcknowledgement => "http://www.extra-standard.de/scenario/request-with-acknowledgement",
        ScenarioType.RequestWithResponse => "http://www.extra-standard.de/scenario/request-with-response",
        _ => string.Empty,
      };
    }

    /// <summary>
    /// Lese Antrag-Response
    /// </summary>
    /// <param name="xmlDatei">Response-Datei</param>
    /// <param name="response">Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Auswertung erfolgreich vorgenommen werden konnte; false, wenn die Auskunft nicht korrekt gedeutet wurde</returns>
    public bool LeseAntragResponse(string xmlDatei, out ResponseAntrag response, out string err)
    {
      response = null;

      if (!File.Exists(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" existiert nicht!";
        return false;
      }
      // GetFileLength reports problems through err, not through its return value. So err is
      // checked before the length.
      long length = Helper.GetFileLength(xmlDatei, out err);
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }
      // An empty file is rejected before deserialization, so that the user gets a clear message
      // instead of an XML parser error.
      if (length == 0)
      {
        err = "Die Datei \"" + xmlDatei + "\" ist leer!";
        return false;
      }

      // Einlesen der XML-Datei (OSTC-Schlüssel abholen)
      XmlHelper xmlHelper = new(Helper);
      if (!xmlHelper.ReadFile(xmlDatei, typeof(AntragResponse), out object xmlObject, out err)
          || xmlObject == null)
      {
        if (string.IsNullOrEmpty(err))
        {
          err = "xmlObject ist NULL!";
        }
        return false;
      }

      AntragResponse antragResponse = (AntragResponse)xmlObject;

      // The header check makes sure that sender, receiver, details and report are present before
      // SetResponseAntrag reads them without null checks.
      if (!ReponseGueltig(antragResponse.TransportHeaderResponse, out err))
      {
        err = "Die Datei ist ungültig! " + err;
        return false;
      }

      SetResponseAntrag(antragResponse, out response);

      return true;
    }

    /// <summary>
    /// Lese Auftrag-Response
    /// </summary>
    /// <param name="xmlDatei">Response-Datei</param>
    /// <param name="response">Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Auswertung erfolgreich vorgenommen werden konnte; false, wenn die Auskunft nicht korrekt gedeutet wurde</returns>
    public bool LeseAuftragResponse(string xmlDatei, out ResponseAuftrag response, out string err)
    {
      response = null;

      if (!File.Exists(xmlDatei))
      {
        err = $"Die Datei \"{xmlDatei}\" existiert nicht!";
        return false;
      }

      long length = Helper.GetFileLength(xmlDatei, out err);
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }
      if (length == 0)
      {
        err = $"Die Datei \"{xmlDatei}\" ist leer!";
        return false;
      }

      // Einlesen der XML-Datei (OSTC-Schlüssel abholen)
      XmlHelper xmlHelper = new(Helper);
      if (!xmlHelper.ReadFile(xmlDatei, typeof(AuftragResponse), out object xmlObject, out err)
          || xmlObject == null)
      {
        if (string.IsNullOrEmpty(err))
        {
          err = "xmlObject ist NULL!";
        }
        return false;
      }
      AuftragResponse auftragResponse = (AuftragResponse)xmlObject;

      // This must run before SetResponseAuftrag, which reads the header chain without checking for
      // null.
      if (!ReponseGueltig(auftragResponse.TransportHeaderResponse, out err))
      {
        err = $"Die Datei ist ungültig! {err}";
        return false;
      }

      SetResponseAuftrag(auftragResponse, out response);

      return true;
    }

    /// <summary>
    /// Lese Schlüssel-Response
    /// </summary>
    /// <param name="xmlDatei">Response-Datei</param>
    /// <param name="response">Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Auswertung erfolgreich vorgenommen werden konnte; false, wenn die Auskunft nicht korrekt gedeutet wurde</returns>
    public bool LeseSchluesselResponse(string xmlDatei, out ResponseSchluessel response, out string err)
    {
      response = null;

      if (!File.Exists(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" existiert nicht!";
        return false;
      }
      long length = Helper.GetFileLength(xmlDatei, out err);
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }
      if (length == 0)
      {
        err = "Die Datei \"" + xmlDatei + "\" ist leer!";
        return false;
      }

      // Einlesen der XML-Datei (OSTC-Schlüssel abholen)
      XmlHelper xmlHelper = new(Helper);
      if (!xmlHelper.ReadFile(xmlDatei, typeof(SchluesselResponse), out object xmlObject, out err)
          || xmlObject == null)
      {
        if (string.IsNullOrEmpty(err))
        {
          err = "xmlObject ist NULL!";
        }
        return false;
      }
      SchluesselResponse schluesselResponse = (SchluesselResponse)xmlObject;

      // This overload also checks the body: a body may be missing, but if it is present its data
      // must be set.
      if (!ReponseGueltig(schluesselResponse.TransportHeaderResponse, schluesselResponse.TransportBodyResponse,
                          out err))
      {
        err = "Die Datei ist ungültig! " + err;
        return false;
      }

      // Unlike the other two readers, this one passes on the result and message of the mapping
      // step.
      return SetResponseSchluessel(schluesselResponse, out response, out err);
    }

    /// <summary>
    /// Erzeugt die XML-Datei für den Auftrag (OSTc-Zertifizierung beantragen) und erstellt abhängig von der übergebenen
    /// Datei einen Abholrequest ("request").
    /// Es wird nicht abgefragt, ob eine dieser Dateien schon existiert. Eine bereits vorhandene XML-Datei wird beim Aufruf
    /// immer überschrieben; die bereits vorhandene temporäre Auftragsdatei wird immer gelöscht.
    /// </summary>
    /// <param name="xmlDatei">Name der XML-Datei, in der der Auftrag enthalten sein soll. Diese Datei wird immer überschrieben, eventuell vorhandene Daten der Datei gehen verloren.</param>
    /// <param name="verfahrenen">Betriebsnummernverfahren für die Arbeitgeber, Kassenverfahren für die Leistungserbringer</param>
    /// <param name="ostcSchluesselDaten">Daten, die mit dem Auftrag übertragen werden.</param>
    /// <param name="transportDaten">Transportdaten zum Antrag</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn der Auftrag erfolgreich angelegt wurde; false, wenn der Auftrag nicht erfolgreich angelegt werden konnte</returns>
    public bool SchluesselDateiAbholenErzeugen(string xmlDatei, Procedure verfahrenen,
                                               SchluesselDaten ostcSchluesselDaten, TransportDaten transportDaten, out string err)
    {
      if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, out err))
      {
        return false;
      }

      // Erzeuge Dateiinhalt Auftrag
      string schluesselDatei;
      try
      {
        // A temporary file is used for the same reason as in AuftragErzeugen. It is deleted after
        // the request has been built, whether or not the build succeeded.
        schluesselDatei = Path.GetTempFileName();
      }
      catch (Exception ex)
      {
        err = $"Die Datei für den OSTC-Schlüssel kann nicht angelegt werden! {ex.Message}";
        return false;
      }
      // ostcSchluesselDaten is used here without a null check, so the null-conditional operator a
      // few lines down never takes effect for a null value.
      if (!ErzeugeSchluesselAbholenDatei(schluesselDatei, ostcSchluesselDaten.Id,
                                         ostcSchluesselDaten.Auftragsnummer, out err))
      {
        Helper.FileDelete(schluesselDatei);
        return false;
      }

      // Betriebsnummer oder IK bestimmen
      NumberType numberType = GetNummernTyp(ostcSchluesselDaten?.Id);

      if (!SetzeRequestSchluessel(out var requestSchluessel, verfahrenen, schluesselDatei, numberType,
                                  transportDaten, out err)
          || requestSchluessel == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "requestSchluessel ist NULL!";
        }
        Helper.FileDelete(schluesselDatei);
        return false;
      }

      // The file content is already embedded as Base64 in the request, so deleting the file here
      // does not affect the output.
      Helper.FileDelete(schluesselDatei);

      XmlHelper xmlHelper = new(Helper);

      return xmlHelper.WriteFile(xmlDatei, typeof(SchluesselRequest), requestSchluessel, out err,
                                 requestSchluessel.GetNameSpaces(), encoding: new UTF8Encoding(false));
    }

    /// <summary>
    /// Wertet die OSTC-Response-Datei aus
    /// </summary>
    /// <param name="ostcFunktion">Beantragen oder abholen bzw. Antrag-Response, Auftrag-Response oder Schlüssel-Response</param>
    /// <param name="responseDatei">Name der Response-Datei</param>
    /// <param name="fehlerMeldung">Fehlermeldung (leer, wenn kein Fehler ist)</param>
    /// <returns>true, wenn die Auskunft erfolgreich gedeutet wurde; false, wenn die Auskunft nicht korrekt gedeutet wurde</returns>
    public bool VerarbeiteResponse(OstcFunction ostcFunktion, string responseDatei, out string fehlerMeldung)
    {
      fehlerMeldung = string.Empty;
      object ostcResponse = null;

      switch (ostcFunktion)
      {
        // Sending and confirming an application both return an order reply, so they share one
        // reader.
        case OstcFunction.AntragSenden:
        case OstcFunction.AntragBestaetigen:
          if (!LeseAuftragResponse(responseDatei, out ResponseAuftrag responseAuftragObj, out string errorAuftrag))
          {
            return Fehler("AuftragResponse konnte nicht gelesen werden", errorAuftrag, out fehlerMeldung);
          }
          ostcResponse = responseAuftragObj;
          break;
        case OstcFunction.ZertifizierungsAntwortAbholen:
          if (!LeseSchluesselResponse(responseDatei, out ResponseSchluessel responseSchluesselObj, out string errorSchluessel))
          {
            return Fehler("SchluesselResponse konnte nicht gelesen werden", errorSchluessel, out fehlerMeldung);
          }
          ostcResponse = responseSchluesselObj;
          break;
        default:
          return Fehler("Unbekannte OSTC-Funktion", null, out fehlerMeldung);
      }

      // The readers set their result to a value whenever they return true, so this check only
      // guards against future changes.
      if (ostcResponse == null)
      {
        fehlerMeldung = "Response ist NULL!";
        return false;
      }

      // The order and key responses are different types with the same member names, so they are
      // read through dynamic. If a member is renamed on one of them, this shows up only as a
      // runtime binder error.
      dynamic dynamicResponse = ostcResponse;

      // Without at least one flag there is no result code, and the index access below would throw
      // an exception.
      if (dynamicResponse.ReportFlags == null || dynamicResponse.ReportFlags.Count == 0)
      {
        fehlerMeldung = "Response enthält keine ReportFlags!";
        return false;
      }

      // Only the first report flag decides the result; the later flags only add hints in
      // WerteReturnCodeaus. If the first code is not numeric, OstcErgebnis keeps the value from an
      // earlier call on this instance, so the switch below can act on a stale result.
      if (int.TryParse(dynamicResponse.ReportFlags[0].Code, out int ergebnis))
      {
        OstcErgebnis = ergebnis;
      }

      // The list is read as typed here so the lambda below can compile, because a lambda cannot be
      // used on a dynamic receiver.
      List<ResponseReportFlags> reportFlags = dynamicResponse.ReportFlags;
      Logger.LogInformation("OSTC: {OstcFunction} Flags: {Flags}", ostcFunktion,
                            string.Join(", ", reportFlags.Select(f => f.Code + "=" + f.Text)));

      switch (ostcFunktion)
      {
        case OstcFunction.AntragSenden:
        case OstcFunction.AntragBestaetigen:
          // For both order functions a code of 20 counts as success without an order number, so
          // AuftragsNummer and HasMeldestellenStatus keep their earlier values in that case.
          if (OstcErgebnis == 20)
          {
            return true;
          }
          // Codes 10 to 12 are the only ones that carry an order number. A blank number turns the
          // reply into a failure instead of storing an empty value.
          if (OstcErgebnis is >= 10 and <= 12)
          {
            if (string.IsNullOrWhiteSpace(dynamicResponse.Auftragsnummer))
            {
              fehlerMeldung = "Die Antwort enthält keine Auftragsnummer!";
              return false;
            }

            AuftragsNummer = dynamicResponse.Auftragsnummer;
            // The flag is true only for code 12, not for 10 or 11. It is set in the same step as
            // the order number, so the two always describe the same reply.
            HasMeldestellenStatus = OstcErgebnis == 12;
            return true;
          }
          break;
        case OstcFunction.ZertifizierungsAntwortAbholen:
          // When a certificate is collected, only code 20 is a success, and only if a public key
          // came back. Any other code goes on to the user hints below.
          if (OstcErgebnis == 20)
          {
            if (string.IsNullOrWhiteSpace(dynamicResponse.OeffentlicherSchluesselBase64))
            {
              fehlerMeldung = "Die Antwort enthält keinen öffentlichen Schlüssel!";
              return false;
            }

            OeffentlicherSchluessel = dynamicResponse.OeffentlicherSchluesselBase64;
            return true;
          }
          break;
      }

      // This point is reached for every code that was not handled above, including the success
      // codes when a required value is missing from the reply.
      fehlerMeldung = WerteReturnCodeaus(ostcFunktion, dynamicResponse.ReportFlags);
      return false;
    }
    #endregion //Methoden

    #region private methods
    /// <summary>
    /// Teilt einen Code-String aus mehreren Codes anhand eines Bindestrichs auf und gibt die einzelnen Codes zurück.
    /// </summary>
    /// <param name="code">Der Code-String, der ggf. aus mehreren Codes (z.B. "A-B-C") besteht.</param>
    /// <returns>Eine Sequenz der einzelnen Codes.</returns>
    private static IEnumerable<string> SplitCodes(string code)
    {
      if (string.IsNullOrWhiteSpace(code))
      {
        yield break;
      }

      // A string without a hyphen is returned as it is. Split with RemoveEmptyEntries drops the
      // empty parts, so "A--B" gives "A" and "B", and "-" gives nothing.
      if (code.Contains("-"))
      {
        foreach (var part in code.Split(["-"], StringSplitOptions.RemoveEmptyEntries))
        {
          yield return part;
        }
      }
      else
      {
        yield return code;
      }
    }

    /// <summary>
    /// Prüft, ob der Absender in Ordnung ist
    /// </summary>
    /// <param name="sender">ID, Name und Eigenschaften des Absenders</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Absender-Daten nicht auffällig sind, false, wenn Einschränkungen bei den Absender-Daten vorhanden sind.</returns>
    private bool AbsenderDatenGueltig(Sender sender, out string err)
    {
      const string location = "Absender";
      err = string.Empty;

      if (sender == null)
      {
        err = $"Die {location}daten wurden nicht angegeben!";
        return false;
      }

      // An empty prefix makes the messages read "Die ID wurde nicht angegeben". The prefix text
      // must end with a space when it is filled.
      if (!PruefeId(string.Empty, sender.Id, GetNummernTyp(sender.Id), out err))
      {
        return false;
      }

      if (StringExtensions.IsEmpty(sender.Name))
      {
        err = $"Der Name des {location} wurde nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüfen der Antrags-Information
    /// </summary>
    /// <param name="antragsinfo">Antragsinformationen</param>
    /// <param name="isFolgeAntrag">true, wenn es sich um einen Folgeantrag handelt, false, bei einem Erstantrag.</param>
    /// <param name="err">In der Variablen wird beim Rückgabewert false ein erklärender Text hinterlegt.</param>
    /// <returns>true, wenn die Antragsinformationen für gültig befunden wurden, false, wenn es Probleme gibt.</returns>
    private bool AntragsinfoDatenGueltig(Antragsinfo antragsinfo, bool isFolgeAntrag, out string err)
    {
      const string location = "Antrag";
      err = string.Empty;

      if (antragsinfo == null)
      {
        err = $"Die Informationsdaten des {location}s wurden nicht angegeben!";
        return false;
      }

      // Vorgangsnummer/Guid ist nur beim Erstantrag erforderlich
      if (!isFolgeAntrag)
      {
        if (StringExtensions.IsEmpty(antragsinfo.VorgangsnummerGuid))
        {
          err = $"Die Guid-Vorgangsnummer des {location}s wurde nicht angegeben!";
          return false;
        }
        if (antragsinfo.VorgangsnummerGuid?.Length > 40)
        {
          err = $"Die Guid-Vorgangsnummer des {location}s darf nicht mehr als {40} Zeichen enthalten!";
          return false;
        }
      }

      // Softwarehaus
      if (!string.IsNullOrWhiteSpace(antragsinfo.Softwarehaus) && antragsinfo.Softwarehaus.Length > 40)
      {
        err = $"Das Softwarehaus des {location}s darf nicht mehr als {40} Zeichen enthalten!";
        return false;
      }

      // Fachanwendung
      if (!string.IsNullOrWhiteSpace(antragsinfo.Fachanwendung) && antragsinfo.Fachanwendung.Length > 40)
      {
        err = $"Die Fachanwendung des {location}s darf nicht mehr als {40} Zeichen enthalten!";
        return false;
      }

      // Lizenznummer
      if (!string.IsNullOrWhiteSpace(antragsinfo.Dakota_Lizenz) && antragsinfo.Dakota_Lizenz.Length != 8)
      {
        err = $"Die Lizenznummer des {location}s muss {8} Zeichen enthalten!";
        return false;
      }

      // Datum des Antrags
      if (StringExtensions.IsEmpty(antragsinfo.Datum))
      {
        err = $"Das Datum des {location}s wurde nicht angegeben!";
        return false;
      }
      // The date must be in the form the application writes, "dd.MM.yyyy" (for example
      // "05.03.2025"), and be exactly 10 characters long.
      if (!DateTime.TryParseExact(antragsinfo.Datum, "dd.MM.yyyy", FormatProvider, System.Globalization.DateTimeStyles.None, out _))
      {
        err = $"Das Datum des {location}s ({antragsinfo.Datum}) ist ungültig!";
        return false;
      }
      int expectedLength = 10;
      if (antragsinfo.Datum.Length != expectedLength)
      {
        err = $"Das Datum des {location}s ({antragsinfo.Datum}) muss {expectedLength} Zeichen enthalten!";
        return false;
      }

      // Uhrzeit des Antrags
      if (StringExtensions.IsEmpty(antragsinfo.Uhrzeit))
      {
        err = $"Die Uhrzeit des {location}s wurde nicht angegeben!";
        return false;
      }
      if (!DateTime.TryParse(antragsinfo.Uhrzeit, out _))
      {
        err = $"Die Uhrzeit des {location}s ({antragsinfo.Uhrzeit}) ist ungültig!";
        return false;
      }
      // The time must parse and be exactly 8 characters long, for example "14:30:15". The parsing
      // step is done with DateTime, so the value is read as a time on the current day.
      expectedLength = 8;
      if (antragsinfo.Uhrzeit.Length != expectedLength)
      {
        err = $"Die Uhrzeit des {location}s ({antragsinfo.Uhrzeit}) muss {expectedLength} Zeichen enthalten!";
        return false;
      }

      // Schlüssel des Antrags
      if (StringExtensions.IsEmpty(antragsinfo.RequestSchluessel))
      {
        err = $"Der Schlüssel des {location}s wurde nicht angegeben!";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Prüft, ob der Empfänger in Ordnung ist
    /// </summary>
    /// <param name="receiver">ID, Name und Eigenschaften des Empfängers</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <remarks>DTD Request-H, Request-P</remarks>
    /// <returns>true, wenn die Empfänger-Daten nicht auffällig sind, false, wenn Einschränkungen bei den Empfänger-Daten vorhanden sind.</returns>
    private bool EmpfaengerDatenGueltig(Receiver receiver, out string err)
    {
      const string location = "Empfänger";
      err = string.Empty;

      if (receiver == null)
      {
        err = $"Die {location}daten wurden nicht angegeben!";
        return false;
      }

      if (StringExtensions.IsEmpty(receiver.Id))
      {
        err = $"Die Id des {location}s wurde nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Setzt die Fehlermeldung aus einer Meldung und einer optionalen inneren Meldung zusammen.
    /// </summary>
    /// <param name="message">Meldung</param>
    /// <param name="inner">Inner-Meldung</param>
    /// <param name="fehlerMeldung">Zurückzugebende Meldung</param>
    /// <returns>Immer false</returns>
    private bool Fehler(string message, string inner, out string fehlerMeldung)
    {
      // A null inner message gives only the message itself. An empty inner message still adds the
      // ": " separator.
      fehlerMeldung = inner == null ? message : message + ": " + inner;
      return false;
    }

    /// <summary>
    /// Ermitteln, ob die übergebene Nummer die Betriebsnummer, die Zahlstellennummer, die Absendernummer für sonstige
    /// Träger/Krankenhaus oder das Institutionskennzeichen ist.
    /// Eine Betriebsnummer beginnt mit 001...099 (z.B. 12345678), eine Zahlstellennummer mit "ZS" für Zahlstelle (z.B. ZS12345678), die Absendernummer für das DEÜV-Verfahren mit "AZ" für Absenderziffer (z.B. AZ12345678), die Absendernummer für das DEÜV-Verfahren mit "K" für Krankenhaus (z.B. K12345678) und das Institutionskennzeichen ist 9-stellig.
    /// </summary>
    /// <param name="id">Betriebsnummer oder Institutionskennzeichen</param>
    /// <returns>Betriebsnummer - Betriebsnummer, Zahlstellennummer - Zahlstellennummer, Absendernummer - Absendernummer, Institutionskennzeichen - Institutionskennzeichen. Bei Fehler ist der Rückgabewert "Keine"</returns>
    private NumberType GetNummernTyp(string id)
    {
      string idNumerisch = id;

      if (!string.IsNullOrWhiteSpace(idNumerisch))
      {
        // The "BN" or "IK" prefix added for the application file is removed before the checks. The
        // check for "BN12345678" therefore sees "12345678". Other prefixes stay in place.
        if (idNumerisch.StartsWith("BN", StringComparison.OrdinalIgnoreCase) ||
            idNumerisch.StartsWith("IK", StringComparison.OrdinalIgnoreCase))
        {
          // Only the leading two characters are cut off, and the case of the prefix is ignored.
          idNumerisch = idNumerisch.Substring(2);
        }
      }

      // The checks run in a fixed order and the first match wins. An id that would pass several
      // checks is classed by the earliest one, so moving a line can change the type.
      if (BetriebsNummer.IsValid(idNumerisch))
      {
        return NumberType.Betriebsnummer;
      }
      if (ZahlstellenNummer.IsValid(idNumerisch))
      {
        return NumberType.Zahlstellennummer;
      }
      if (AbsenderNummer.IsValid(idNumerisch))
      {
        return NumberType.Absendernummer;
      }
      if (HochschulNummer.IsValid(idNumerisch))
      {
        return NumberType.Hochschulnummer;
      }
      if (InstitutionsKennzeichen.IsValid(idNumerisch))
      {
        return NumberType.Institutionskennzeichen;
      }
      // None means that no check accepted the id, and this also covers null and blank ids. The
      // callers turn None into an error message.
      return NumberType.None;
    }

    /// <summary>
    /// Gibt den Report-Typ basierend auf dem letzten Teil der Gewichtung zurück.
    /// 
    /// Die Gewichtungswerte enthalten branchenspezifische Präfixe wie X00, X12, X21 oder X96,
    /// während die dritte Stelle den Schweregrad hinterlegt. Die letzte Zeichenfolge wird daher
    /// mittels EndsWith geprüft.
    /// 
    /// Grundlage:
    /// https://www.gkv-datenaustausch.de/media/dokumente/abrechnung/technische_anlagen_und_formbaltter_3/Technische_Anlage_1b_Prozessbeschreibung_HBA_SGB_V_ab_BA_2019_V2_5_1b_HBA_Anlage_Port_2_1_vom_23-05-2025.pdf
    /// 
    /// </summary>
    /// <param name="weight">Gewichtungswert als String (z. B. "X0A").</param>
    /// <returns>
    /// Report-Typ anhand der Endung:
    /// OK, INFO, WARNING, ERROR; unbekannte Werte -> Fehler.
    /// </returns>
    private ReportType GetReportEnum(string weight)
    {
      // The order of these checks only matters for a suffix that ends in more than one of the
      // listed words. Anything that is not matched counts as an error, so an unknown weight is
      // never treated as OK. Weight must not be null, because EndsWith would throw.
      if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
      {
        return ReportType.Ok;
      }
      if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))
      {
        return ReportType.Information;
      }
      if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase))
      {
        return ReportType.Warnung;
      }
      if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase))
      {
        return ReportType.Fehler;
      }
      return ReportType.Fehler;
    }

    /// <summary>
    /// Protokolliert den Inhalt einer Datei auf Debug-Ebene.
    /// Fehler beim Einlesen werden ignoriert (Best-Effort-Logging).
    /// </summary>
    /// <param name="path">Pfad zur Datei</param>
    /// <param name="description">Kurzbeschreibung der Datei</param>
    private void LogFileContent(string path, string description)
    {
      try
      {
        // The whole file is read into memory for logging, even when debug logging is turned off,
        // because the argument is evaluated before the call.
        Logger.LogDebug("{Description} \"{Path}\" erzeugt.\n{Content}", description, path, File.ReadAllText(path));
      }
      catch
      {
        // Logging ist Best-Effort und darf den Ablauf nicht beeinflussen
      }
    }

    /// <summary>
    /// Ausgabe von Hinweisen für hinweisende Response-Meldungen.
    /// </summary>
    /// <param name="ostcFunktion">Enstprechender Flag der Ostc-Funktion</param>
    /// <param name="flagText">Flag-Text</param>
    /// <returns>Übergebene Hinweise als String</returns>
    private string Ostc96Hinweise(OstcFunction ostcFunktion, string flagText)
    {
      string hinweis01 = ostcFunktion switch
      {
        // 96
        // Antrag senden
        OstcFunction.AntragSenden => "Wahrscheinlich benötigen Sie eine neuere Programmversion!",
        // Auftrag bestätigen
        OstcFunction.AntragBestaetigen =>
          flagText.Contains("Auftragsbestaetigung liegt bereits vor") ?
            "Der Zertifizierungsantrag wurde bereits bestätigt und muss nicht noch einmal bestätigt werden!" :
            "Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!",
        // Zertifikat holen
        OstcFunction.ZertifizierungsAntwortAbholen =>
            flagText.Contains("Zertifikatserstellung ist in Bearbeitung") ? "Bitte versuchen Sie es später noch einmal." :
            "Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!",
        _ => string.Empty,
      };

      // Bestaetigne
      string hinweis02 = "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>!</li></ul>";

      // Zertifizierungsnachweis holen
      if (ostcFunktion == OstcFunction.ZertifizierungsAntwortAbholen && !flagText.Contains("Zertifikatserstellung ist in Bearbeitung"))
      {
        hinweis02 += $"<ul><li>Wählen Sie anschließend <b>\"Auswählen\"</b> aus, um die Datei mit der Zertifizierungsantwort aus der E-Mail des {SolratiaTrustCenters} einzulesen oder laden Sie sich die Datei erneut unter {UrlOnlineAntragsverfolgung} herunter.</li></ul>";
      }
      // Vorgang abbrechen
      else
      {
        hinweis02 += "<ul><li>Wählen Sie anschließend <b>\"Abbrechen\"</b> aus, um den Vorgang abzubrechen!</li></ul>";
      }
      return hinweis01 + hinweis02;
    }

    /// <summary>
    /// Ermittelt die Hinweise zur Problemlösung für den Rückgabewert des OSTC
    /// </summary>
    /// <param name="code">Rückgabewert des OSTC</param>
    /// <param name="ostcFunktion">Funktion des OSTC8-Versendens</param>
    /// <param name="reportFlags">Report-Flags der Datei</param>
    /// <param name="config">Aktuelle OSTC-Konfiguration</param>
    /// <returns>Hinweise zur Problemlösung</returns>
    private string ErmittleLoesungsHinweise(int code, OstcFunction ostcFunktion, List<ResponseReportFlags> reportFlags, OstcKonfiguration config)
    {
      const string bestaetigenUndAbbrechen = "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>.</li><li>Wählen Sie anschließend <b>\"Abbrechen\"</b>, um den Vorgang abzubrechen.</li></ul>";
      // The choice between the words "Ihre" and "Ihr" depends on the variant, so that the article
      // matches the id name shown to the user.
      bool isWeiblich = config.GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.AG;

      return code switch
      {
        12 => "Ihr derzeitiges Zertifikat kann nicht für einen Folgeantrag benutzt werden!<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>.</li><li>Wählen Sie anschließend <b>\"Abbrechen\"</b>, um den Vorgang abzubrechen und erstellen Sie anschließend einen Neuantrag.</li></ul>",
        21 => "Die Zertifikatserstellung läuft noch. Bitte versuchen Sie es später erneut." + bestaetigenUndAbbrechen,
        90 or 93 => "Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus." + bestaetigenUndAbbrechen,
        91 => "Warten Sie, bis Sie die Zertifizierungsantwort Ihres bereits abgegebenen Zertifizierungsantrags abholen können." + bestaetigenUndAbbrechen,
        92 or 95 => $"Prüfen Sie {(isWeiblich ? "Ihre" : "Ihr")} {config.GetSystemVerzeichnis.Variante.IdBezeichnung} auf Richtigkeit und wiederholen Sie den Vorgang anschließend." + bestaetigenUndAbbrechen,
        94 => "Halten Sie bitte zur Klärung den Ausdruck Ihrer Konfiguration bereit." + bestaetigenUndAbbrechen,
        96 => Ostc96Hinweise(ostcFunktion, reportFlags[0].Text),
        99 => "<ul><li>Bestätigen Sie diese Information durch Auswahl von <b>\"OK\"</b>.</li><li>Starten Sie anschließend einen neuen Versuch.</li></ul>",
        _ => "Wahrscheinlich benötigen Sie eine neuere Programmversion! Wenden Sie sich zur Klärung des Problems bitte an Ihr zuständiges Softwarehaus!" + bestaetigenUndAbbrechen,
      };
    }

    /// <summary>
    /// Prüft, ob die ID korrekt ist
    /// </summary>
    /// <param name="aktion">Ausgabe des Textes</param>
    /// <param name="id">Beitragsnummer oder IK</param>
    /// <param name="numberType">Beitragsnummer - Beitragsnummer, Institutionskennzeichen - Institutionskennzeichen</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <remarks>DTD Auftrag, Schluessel-Abgabe</remarks>
    /// <returns>true, wenn die ID in Ordnung ist, false, wenn sie nicht korrekt ist</returns>
    private bool PruefeId(string aktion, string id, NumberType numberType, out string err)
    {
      err = string.Empty;
      if (StringExtensions.IsEmpty(id))
      {
        err = $"Die ID {aktion}wurde nicht angegeben!";
        return false;
      }
      if (numberType == NumberType.None)
      {
        err = "Die ID des Auftrags kann nicht bestimmt werden!";
        return false;
      }

      // BN, ZS, AZ und K - 8-stellig
      if (numberType is NumberType.Betriebsnummer or NumberType.Zahlstellennummer or NumberType.Absendernummer or NumberType.Hochschulnummer)
      {
        if (id.Length != 8)
        {
          err = $"Die ID \"{id}\" {aktion}ist nicht {8}-stellig!";
          return false;
        }
      }

      // IK - 9-stellig
      if (numberType == NumberType.Institutionskennzeichen && id.Length != 9)
      {
        err = $"Die ID \"{id}\" {aktion}ist nicht {9}-stellig!";
        return false;
      }

      // The checks are repeated per type, so that the message names the exact kind of number. An
      // id that was classed by GetNummernTyp without a prefix always passes them.
      switch (numberType)
      {
        case NumberType.Betriebsnummer when !BetriebsNummer.IsValid(id):
          err = $"Die ID \"{id}\" {aktion}ist keine gültige Betriebsnummer!";
          return false;
        case NumberType.Zahlstellennummer when !ZahlstellenNummer.IsValid(id):
          err = $"Die ID \"{id}\" {aktion}ist keine gültige Zahlstellennummer!";
          return false;
        case NumberType.Absendernummer when !AbsenderNummer.IsValid(id):
          err = $"Die ID \"{id}\" {aktion}ist keine gültige gesonderte Absendernummer!";
          return false;
        case NumberType.Hochschulnummer when !HochschulNummer.IsValid(id):
          err = $"Die ID \"{id}\" {aktion}ist keine gültige Absendernummer für Hochschulen!";
          return false;
        case NumberType.Institutionskennzeichen when !InstitutionsKennzeichen.IsValid(id):
          err = $"Die ID \"{id}\" {aktion}ist kein gültiges Institutionskennzeichen!";
          return false;
      }

      return true;
    }

    /// <summary>
    /// Überprüft die Daten zur Rechnungsadresse
    /// </summary>
    /// <param name="rechnungsadresse">Daten zur Rechnungsadresse</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Daten in Ordnung sind, false, wenn Einschränkungen bei den Daten vorhanden sind.</returns>
    private bool RechnugsEmailGueltig(Rechnungsadresse rechnungsadresse, out string err)
    {
      if (rechnungsadresse == null)
      {
        err = "Geben Sie die E-Mail-Adresse für den Empfang der Rechnung per E-Mail an!";
        return false;
      }

      return rechnungsadresse.IsEmailValid(out err);
    }

    /// <summary>
    /// Handelt es sich um eine gültige Rechnungsadresse
    /// </summary>
    /// <param name="rechnungsadresse">Daten zur Rechnungsadresse</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Daten in Ordnung sind, false, wenn Einschränkungen bei den Daten vorhanden sind.</returns>
    private bool RechnungsadresseDatenGueltig(Rechnungsadresse rechnungsadresse, out string err)
    {
      // A missing billing address counts as valid here. RechnugsEmailGueltig, which runs after
      // this, rejects it instead, with the e-mail message.
      if (rechnungsadresse == null)
      {
        err = string.Empty;
        return true;
      }

      return rechnungsadresse.IsValid(out _, out err);
    }

    /// <summary>
    /// Prüfung der Transportdaten
    /// </summary>
    /// <param name="transportHeaderResponse">Transportdaten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Transportdaten ok sind: false, wenn es Probleme mit den Transportdaten gibt</returns>
    private bool ReponseGueltig(Extra.TransportHeaderResponse transportHeaderResponse, out string err)
    {
      if (transportHeaderResponse == null)
      {
        err = "Der TransportHeader wurde nicht angegeben.";
        return false;
      }

      if (!ResponseAbsenderGueltig(transportHeaderResponse.Absender, out err))
      {
        return false;
      }

      if (!ResponseEmpfaengerGueltig(transportHeaderResponse.Empfaenger, out err))
      {
        return false;
      }

      if (!ResponseDetailsGueltig(transportHeaderResponse.ResponseDetails, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüfung der Daten für den Verschlüsselungsrequest
    /// </summary>
    /// <param name="transportHeaderResponse">Transportdaten</param>
    /// <param name="transportBody">Transportdaten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Transportdaten ok sind: false, wenn es Probleme mit den Transportdaten gibt</returns>
    private bool ReponseGueltig(Extra.TransportHeaderResponse transportHeaderResponse, Extra.TransportBody transportBody,
                                out string err)
    {
      if (!ReponseGueltig(transportHeaderResponse, out err))
      {
        return false;
      }

      // A missing body is allowed, and only a body without data is rejected. SetResponseSchluessel
      // relies on this when it reads Data.
      if (transportBody != null && transportBody.Data == null)
      {
        err = "Die Daten des TransportBody wurden nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüfung auf Gültigkeit Report
    /// </summary>
    /// <param name="report">Prüfungsergebnisse für vor OSTC</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn der Report eine Auswertung enthält; false, wenn der Report nicht korrekt ist</returns>
    private bool ReponseReportGueltig(Report report, out string err)
    {
      err = string.Empty;

      if (report == null)
      {
        err = "Der Report wurde nicht angegeben!";
        return false;
      }
      if (StringExtensions.IsEmpty(report.HighestWeight))
      {
        err = "Das HighestWeight zum Report ist leer!";
        return false;
      }
      if (report.ReportFlags == null)
      {
        err = "Die Flags zum Report wurden nicht angegeben!";
        return false;
      }
      if (report.ReportFlags.Count == 0)
      {
        err = "Die Flags zum Report sind leer!";
        return false;
      }
      // Every flag must have a code and a text. The position in the message starts at 1, so the
      // first flag is reported as "1.".
      for (int i = 0; i < report.ReportFlags.Count; i++)
      {
        ReportFlag reportFlag = report.ReportFlags[i];
        if (StringExtensions.IsEmpty(reportFlag.Code))
        {
          err = $"Der Code des {i + 1}.Flags des Reports ist leer!";
          return false;
        }
        if (StringExtensions.IsEmpty(reportFlag.Text))
        {
          err = $"Der Text des {i + 1}.Flags des Reports ist leer!";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Prüft, ob der Absender in Ordnung ist
    /// </summary>
    /// <param name="absender">ID, Name und Eigenschaften des Absenders</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <remarks>DTD Response-H</remarks>
    /// <returns>true, wenn die Absender-Daten nicht auffällig sind, false, wenn Einschränkungen bei den Absender-Daten vorhanden sind.</returns>
    private bool ResponseAbsenderGueltig(Sender absender, out string err)
    {
      err = string.Empty;

      if (absender == null)
      {
        err = "Der Absender wurde nicht angegeben!";
        return false;
      }

      // Only the presence of the id is checked, not its value. An empty string passes.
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
    /// Prüfung der Responsedaten
    /// </summary>
    /// <param name="responseDetails">Responsedaten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Responsedaten ok sind: false, wenn es Probleme mit den Transportdaten gibt</returns>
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
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüft, ob der Empfänger in Ordnung ist
    /// </summary>
    /// <param name="empfaenger">ID, Name und Eigenschaften des Empfängers</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Empfänger-Daten nicht auffällig sind, false, wenn Einschränkungen bei den Empfänger-Daten vorhanden sind.</returns>
    private bool ResponseEmpfaengerGueltig(Receiver empfaenger, out string err)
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
    /// Log-Daten aus der Antwort (Resonse) aufbauen
    /// </summary>
    /// <param name="antragResponse">Antwort-Daten (Rewponse)</param>
    /// <param name="response">Baut die Log-Daten auf</param>
    private void SetResponseAntrag(AntragResponse antragResponse, out ResponseAntrag response)
    {
      response = new()
      {
        AbsenderId = antragResponse.TransportHeaderResponse.Absender.SenderId.Id,
        AbsenderName = StringExtensions.IsEmpty(antragResponse.TransportHeaderResponse.Absender.Name) ? string.Empty :
            antragResponse.TransportHeaderResponse.Absender.Name,
        EmpfaengerId = antragResponse.TransportHeaderResponse.Empfaenger.ReceiverId.Id,
        Auftragsnummer = string.Equals(antragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Class, "Auftragsnummer", StringComparison.OrdinalIgnoreCase) ?
            antragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Text : string.Empty,
        ReportHighestWeight = GetReportEnum(antragResponse.TransportHeaderResponse.ResponseDetails.Report.HighestWeight),
        ReportFlags = []
      };
      // A flag code made of several codes joined by hyphens becomes one entry per code, all
      // sharing the weight and text of the original flag. For example "12-95" gives two entries,
      // "12" and "95". The first entry later decides OstcErgebnis.
      foreach (ReportFlag flag in antragResponse.TransportHeaderResponse.ResponseDetails.Report.ReportFlags)
      {
        // Prüfen, ob es mehr als einen Code innerhalb des Flag's gibt
        if (flag.Code.Contains('-'))
        {
          foreach (string code in flag.Code.Split(["-"], StringSplitOptions.RemoveEmptyEntries))
          {
            ResponseReportFlags reportFlags = new()
            {
              Weight = GetReportEnum(flag.Weight),
              Code = code,
              Text = flag.Text
            };
            response.ReportFlags.Add(reportFlags);
          }
        }
        else
        {
          ResponseReportFlags reportFlags = new()
          {
            Weight = GetReportEnum(flag.Weight),
            Code = flag.Code,
            Text = flag.Text
          };
          response.ReportFlags.Add(reportFlags);
        }
      }
    }

    /// <summary>
    /// Log-Daten aus der Antwort (Resonse) aufbauen
    /// </summary>
    /// <param name="auftragResponse">Antwort-Daten (Rewponse)</param>
    /// <param name="response">Baut die Log-Daten auf</param>
    private void SetResponseAuftrag(AuftragResponse auftragResponse, out ResponseAuftrag response)
    {
      Extra.TransportHeaderResponse transportHeader = auftragResponse.TransportHeaderResponse;
      ResponseDetails responseDetails = transportHeader.ResponseDetails;

      // An order reply may label its id as either an order confirmation or an order number. In
      // both cases the id text is taken as the order number, otherwise it stays empty.
      bool isAuftragsResponse = string.Equals(responseDetails.ResponseId.Class, "Auftragsbestätigung", StringComparison.OrdinalIgnoreCase)
                                || string.Equals(responseDetails.ResponseId.Class, "Auftragsnummer", StringComparison.OrdinalIgnoreCase);

      response = new()
      {
        AbsenderId = transportHeader.Absender.SenderId.Id,
        AbsenderName = transportHeader.Absender.Name.IfEmpty(string.Empty),
        EmpfaengerId = transportHeader.Empfaenger.ReceiverId.Id,
        Auftragsnummer = isAuftragsResponse ? responseDetails.ResponseId.Text : string.Empty,
        ReportHighestWeight = GetReportEnum(responseDetails.Report.HighestWeight),
        ReportFlags = [.. responseDetails.Report.ReportFlags.SelectMany(flag => SplitCodes(flag.Code).Select(code => new ResponseReportFlags
        {
          Weight = GetReportEnum(flag.Weight),
          Code = code,
          Text = flag.Text
        }))]
      };
    }

    /// <summary>
    /// Log-Daten aus der Antwort (Resonse) aufbauen
    /// </summary>
    /// <param name="schluesselResponse">Antwort-Daten (Rewponse)</param>
    /// <param name="response">Baut die Log-Daten auf</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Auswertung erfolgreich vorgenommen werden konnte; false, wenn die Auskunft nicht korrekt gedeutet wurde</returns>
    private bool SetResponseSchluessel(SchluesselResponse schluesselResponse, out ResponseSchluessel response,
                                       out string err)
    {
      err = string.Empty;

      response = new()
      {
        AbsenderId = schluesselResponse.TransportHeaderResponse.Absender.SenderId.Id,
        AbsenderName = StringExtensions.IsEmpty(schluesselResponse.TransportHeaderResponse.Absender.Name)
              ? string.Empty : schluesselResponse.TransportHeaderResponse.Absender.Name,
        EmpfaengerId = schluesselResponse.TransportHeaderResponse.Empfaenger.ReceiverId.Id
      };

      // der Schlüssel soll nur gesetzt werden, wenn auch wirklich ein Zertifikat zurückgegeben wird
      if (string.Equals(schluesselResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Class, "Zertifikat", StringComparison.OrdinalIgnoreCase))
      {
        if (schluesselResponse.TransportBodyResponse != null)
        {
          // This reads Data without a null check. ReponseGueltig has already rejected a body whose
          // Data is null, so this call relies on that check having run first.
          response.OeffentlicherSchluesselBase64 = schluesselResponse.TransportBodyResponse.Data.Base64CharSequence;
          if (!StringExtensions.IsEmpty(err))
          {
            return false;
          }
        }
        else
        {
          response.OeffentlicherSchluesselBase64 = null;
        }
      }
      else
      {
        response.OeffentlicherSchluesselBase64 = null;
      }

      response.ReportHighestWeight = GetReportEnum(schluesselResponse.TransportHeaderResponse.ResponseDetails.Report.HighestWeight);
      response.ReportFlags = [];
      foreach (ReportFlag flag in schluesselResponse.TransportHeaderResponse.ResponseDetails.Report.ReportFlags)
      {
        // Prüfen, ob es mehr als einen Code innerhalb des Flag's gibt
        if (flag.Code.IndexOf("-", StringComparison.OrdinalIgnoreCase) >= 0)
        {
          foreach (string code in flag.Code.Split(["-"], StringSplitOptions.RemoveEmptyEntries))
          {
            ResponseReportFlags newReportFlag = new()
            {
              Weight = GetReportEnum(flag.Weight),
              Code = code,
              Text = flag.Text
            };
            response.ReportFlags.Add(newReportFlag);
          }
        }
        else
        {
          ResponseReportFlags newReportFlag = new()
          {
            Weight = GetReportEnum(flag.Weight),
            Code = flag.Code,
            Text = flag.Text
          };
          response.ReportFlags.Add(newReportFlag);
        }
      }

      return true;
    }

    /// <summary>
    /// Setzt die Antrags-Daten in den Antrag
    /// </summary>
    /// <param name="antrag">Verarbeitetes XML-Ergebnis</param>
    /// <param name="ostcAntrag">OSTC-Antrag</param>
    /// <param name="verfahren">Kassen- oder Beitragsnummernverfahren</param>
    private void SetzeAntragsDaten(out object antrag, object ostcAntrag, Procedure verfahren)
    {
      antrag = null;

      // The name holds the prefix "BN" or "IK", not a follow-up application. For any other
      // procedure it stays empty and the id is used without a prefix.
      string folgeAntrag = string.Empty;

      // Ergänze das Präfix "BN" bzw. "IK" vor die Betriebsnummer bzw. vor das IK
      if (verfahren == Procedure.Arbeitgeberverfahren)
      {
        folgeAntrag = "BN";
      }
      else if (verfahren == Procedure.Leistungserbringerverfahren)
      {
        folgeAntrag = "IK";
      }

      if (ostcAntrag is Erstantrag erstantrag)
      {
        // The data is set on a clone, so the caller's object keeps its id without the prefix. The
        // callers shown write the clone, so the written file holds the id with the prefix.
        antrag = (Erstantrag)erstantrag.Clone();
        ((Erstantrag)antrag).Antrag.Antragsteller.Id = folgeAntrag + ((Erstantrag)ostcAntrag).Antrag.Antragsteller.Id;
      }
      else if (ostcAntrag is Folgeantrag folgeantrag)
      {
        antrag = (Folgeantrag)folgeantrag.Clone();
        ((Folgeantrag)antrag).Antrag.Antragsteller.Id = folgeAntrag + ((Folgeantrag)ostcAntrag).Antrag.Antragsteller.Id;
      }
    }

    /// <summary>
    /// Aufbau der Anfrage (Request) für einen Antrag
    /// </summary>
    /// <param name="requestAntrag">Anfrage für die OSTC-Aktion (Request)</param>
    /// <param name="verfahren">Kassen- oder Beitragsnummernverfahren</param>
    /// <param name="xmlDateiAntrag">XML-Datei für den OSTC-Antrag</param>
    /// <param name="transportDaten">Absender, Empfänger, Applikation und Daten</param>
    /// <param name="verschluesselungsParameter">Parameter zur Verschlüsselung, wenn der Antrag verschlüsselt werden soll. Ist der Parameter gleich null wird die Antragsdatei nicht verschlüsselt.</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn alle Daten ok sind: false, wenn etwas nicht stimmt</returns>
    private bool SetzeRequestAntrag(out AntragRequest requestAntrag, Procedure verfahren, string xmlDateiAntrag,
                                    TransportDaten transportDaten, VerschluesselungsParameter verschluesselungsParameter,
                                    out string err)
    {
      requestAntrag = null;
      // The file is read as bytes, so an encrypted application is embedded unchanged. The Base64
      // text is stored on the shared data object, and that object is then used as the request
      // body.
      if (!Helper.FileToByteArray(xmlDateiAntrag, out var puffer, out err)
          || puffer == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "puffer ist NULL!";
        }
        return false;
      }
      string arbeitsdaten = string.Empty;
      try
      {
        arbeitsdaten = Base64Helper.Encode(puffer);
      }
      catch (Exception ex)
      {
        err = $"Fehler beim Kodieren der Datei \"{xmlDateiAntrag}\" in Base64! {ex}";
      }
      // err is already empty after a successful read, so it only holds text here if the encoding
      // failed.
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }

      // This writes into the caller's TransportDaten. A later call with the same object overwrites
      // the content of the earlier request.
      transportDaten.Daten.Base64CharSequence = arbeitsdaten;

      // Webrequest aufbauen
      requestAntrag = new()
      {
        TransportHeader = new()
        {
          Absender = new(),
          Empfaenger = new()
        }
      };

      requestAntrag.TransportHeader.Absender.SenderId = new() { Id = transportDaten.Sender.Id };
      requestAntrag.TransportHeader.Absender.Name = transportDaten.Sender.Name;

      requestAntrag.TransportHeader.Empfaenger.ReceiverId = new() { Id = transportDaten.Receiver.Id };

      NumberType numberType = GetNummernTyp(transportDaten.Sender.Id);
      switch (verfahren)
      {
        case Procedure.Arbeitgeberverfahren:
          // In the employer procedure, the sender type follows the number type and defaults to ANR
          // for every other type. The receiver is always addressed by BNR.
          string id = numberType switch
          {
            NumberType.Betriebsnummer => "BNR",
            NumberType.Zahlstellennummer => "ZNR",
            _ => "ANR",
          };
          requestAntrag.TransportHeader.Absender.SenderId.Type = id;
          requestAntrag.TransportHeader.Empfaenger.ReceiverId.Type = "BNR";
          break;
        case Procedure.Leistungserbringerverfahren:
          requestAntrag.TransportHeader.Absender.SenderId.Type = "IK";
          requestAntrag.TransportHeader.Empfaenger.ReceiverId.Type = "IK";
          break;
      }

      requestAntrag.TransportHeader.RequestDetails = new()
      {
        RequestId = GetRequestId(requestAntrag.TransportHeader.Absender.SenderId.Id),
        TimeStamp = $"{DateTime.Now:yyyy-MM-ddTHH:mm:ss}",
        Application = (Application)transportDaten.Application.Clone(),
        Procedure = "http://www.solratia.de/ostc",
        DataType = "http://www.solratia.de/ostc/Antrag",
        Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
      };

      requestAntrag.TransportBody = new() { Data = transportDaten.Daten };

      // The plug-in block is only added for an encrypted application. It holds the algorithm id
      // joined with the suffix of the crypto service, plus the file name and creation time.
      if (verschluesselungsParameter != null)
      {
        requestAntrag.TransportPlugInsRequest = new()
        {
          DataTransforms = { Encryption = { Algorithmus = { VerschlueselungsId = EncryptionAlgorithmId + CryptServices.CryptService.EncryptionTypeExtra, Specifikation = new() { Name = EncryptionAlgorithmusSpecifikationName, Url = EncryptionAlgorithmusSpecifikationUrl } } } }
        };
        try
        {// Die Datei wurde schon oben aufgerufen; sollte also in Ordnung sein.
          requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Name = Path.GetFileName(xmlDateiAntrag);
        }
        catch (Exception ex)
        {
          err = "Der Dateiname der Datei \"" + xmlDateiAntrag + "\" kann nicht ermittelt werden! " + ex.Message;
          return false;
        }
        try
        {
          var fileInfo = new FileInfo(xmlDateiAntrag);
          // The creation time is local, but the format adds a literal "Z". The time shown is
          // therefore not converted to UTC.
          requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Erzeugt = $"{fileInfo.CreationTime:yyyy-MM-ddTHH:mm:ssZ}";
        }
        catch (Exception ex)
        {
          err = "Die Dateiinformation der Datei \"" + xmlDateiAntrag + "\" kann nicht ermittelt werden! " + ex.Message;
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Aufbau der Anfrage (Request) für einen Auftrag
    /// </summary>
    /// <param name="requestAuftrag">Anfrage für die OSTC-Aktion (Request)</param>
    /// <param name="verfahrenen">Kassen- oder Beitragsnummernverfahren</param>
    /// <param name="xmlDateiAuftrag">XML-Datei für den OSTC-Auftrag</param>
    /// <param name="transportDaten">Absender, Empfänger, Applikation und Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn alle Daten ok sind: false, wenn etwas nicht stimmt</returns>
    private bool SetzeRequestAuftrag(out AuftragRequest requestAuftrag, Procedure verfahrenen, string xmlDateiAuftrag,
                                     TransportDaten transportDaten, out string err)
    {
      requestAuftrag = null;
      if (!Helper.FileToByteArray(xmlDateiAuftrag, out var puffer, out err) || puffer == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "puffer ist NULL!";
        }
        return false;
      }
      string arbeitsdaten = string.Empty;
      try
      {
        arbeitsdaten = Base64Helper.Encode(puffer);
      }
      catch (Exception ex)
      {
        err = $"Fehler beim Kodieren der Datei \"{xmlDateiAuftrag}\" in Base64! {ex}";
      }
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }

      transportDaten.Daten.Base64CharSequence = arbeitsdaten;

      // Webrequest aufbauen
      requestAuftrag = new()
      {
        TransportHeader = new()
        {
          Absender = new(),
          Empfaenger = new()
        }
      };
      requestAuftrag.TransportHeader.Absender.SenderId = new() { Id = transportDaten.Sender.Id };
      requestAuftrag.TransportHeader.Absender.Name = transportDaten.Sender.Name;

      requestAuftrag.TransportHeader.Empfaenger.ReceiverId = new() { Id = transportDaten.Receiver.Id };

      NumberType numberType = GetNummernTyp(transportDaten.Sender.Id);
      switch (verfahrenen)
      {
        case Procedure.Arbeitgeberverfahren:
          string id = numberType switch
          {
            NumberType.Betriebsnummer => "BNR",
            NumberType.Zahlstellennummer => "ZNR",
            _ => "ANR",
          };
          requestAuftrag.TransportHeader.Absender.SenderId.Type = id;
          requestAuftrag.TransportHeader.Empfaenger.ReceiverId.Type = "BNR";
          break;
        case Procedure.Leistungserbringerverfahren:
          requestAuftrag.TransportHeader.Absender.SenderId.Type = "IK";
          requestAuftrag.TransportHeader.Empfaenger.ReceiverId.Type = "IK";
          break;
      }

      requestAuftrag.TransportHeader.RequestDetails = new()
      {
        RequestId = GetRequestId(requestAuftrag.TransportHeader.Absender.SenderId.Id),
        TimeStamp = $"{DateTime.Now:yyyy-MM-ddTHH:mm:ss}",
        Application = (Application)transportDaten.Application.Clone(),
        Procedure = "http://www.solratia.de/ostc",
        DataType = "http://www.solratia.de/ostc/Auftrag",
        Scenario = GetScenario(ScenarioType.RequestWithAcknowledgement)
      };

      requestAuftrag.TransportBody = new() { Data = transportDaten.Daten };

      return true;
    }

    /// <summary>
    /// Aufbau der Anfrage (Request) für einen Schlüsselabruf
    /// </summary>
    /// <param name="requestSchluessel">Anfrage für die OSTC-Aktion (Request)</param>
    /// <param name="verfahrenen">Kassen- oder Beitragsnummernverfahren</param>
    /// <param name="xmlDateiSchluessel">XML-Datei für den OSTC-Schlüssel</param>
    /// <param name="numberType">Betriebsnummer, Zahlstellennummer, Absendernummer oder Institutionskennzeichen</param>
    /// <param name="transportDaten">Absender, Empfänger, Applikation und Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn alle Daten ok sind: false, wenn etwas nicht stimmt</returns>
    private bool SetzeRequestSchluessel(out SchluesselRequest requestSchluessel, Procedure verfahrenen, string xmlDateiSchluessel,
                                        NumberType numberType, TransportDaten transportDaten, out string err)
    {
      requestSchluessel = null;
      if (!Helper.FileToByteArray(xmlDateiSchluessel, out var puffer, out err)
          || puffer == null)
      {
        if (StringExtensions.IsEmpty(err))
        {
          err = "puffer ist NULL!";
        }
        return false;
      }
      string arbeitsdaten = string.Empty;
      try
      {
        arbeitsdaten = Base64Helper.Encode(puffer);
      }
      catch (Exception ex)
      {
        err = $"Fehler beim Kodieren der Datei \"{xmlDateiSchluessel}\" in Base64! {ex}";
      }
      if (!StringExtensions.IsEmpty(err))
      {
        return false;
      }

      transportDaten.Daten.Base64CharSequence = arbeitsdaten;

      // Webrequest aufbauen
      requestSchluessel = new()
      {
        TransportHeader =
            {
                Absender =
                {
                    SenderId = { Id = transportDaten.Sender.Id },
                    Name = transportDaten.Sender.Name,
                },
                Empfaenger =
                {
                    ReceiverId = { Id = transportDaten.Receiver.Id }
                }
            }
      };

      switch (verfahrenen)
      {
        case Procedure.Arbeitgeberverfahren:
          string id = numberType switch
          {
            NumberType.Betriebsnummer => "BNR",
            NumberType.Zahlstellennummer => "ZNR",
            _ => "ANR",
          };
          requestSchluessel.TransportHeader.Absender.SenderId.Type = id;
          requestSchluessel.TransportHeader.Empfaenger.ReceiverId.Type = "BNR";
          break;
        case Procedure.Leistungserbringerverfahren:
          requestSchluessel.TransportHeader.Absender.SenderId.Type = "IK";
          requestSchluessel.TransportHeader.Empfaenger.ReceiverId.Type = "IK";
          break;
      }

      requestSchluessel.TransportHeader.RequestDetails = new()
      {
        RequestId = GetRequestId(requestSchluessel.TransportHeader.Absender.SenderId.Id),
        TimeStamp = $"{DateTime.Now:yyyy-MM-ddTHH:mm:ss}",
        Application = (Application)transportDaten.Application.Clone(),
        Procedure = "http://www.solratia.de/ostc",
        DataType = "http://www.solratia.de/ostc/SchlüsselAnfragen",
        Scenario = GetScenario(ScenarioType.RequestWithResponse)
      };

      requestSchluessel.TransportBody = new()
      {
        Data = transportDaten.Daten
      };

      return true;
    }

    /// <summary>
    /// Prüft, ob die Software-Informationen in Ordnung sind
    /// </summary>
    /// <param name="application">Software-Informationen</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Software-Informationen in Ordnung sind; false, wenn etwas nicht in Ordnung ist</returns>
    private bool SoftwareInformationsDatenGueltig(Application application, out string err)
    {
      err = string.Empty;
      if (application == null)
      {
        err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
        return false;
      }
      if (StringExtensions.IsEmpty(application.Product))
      {
        err = "Der Produktname der übermittelnden Software wurde nicht angegeben!";
        return false;
      }
      if (StringExtensions.IsEmpty(application.Manufacturer))
      {
        err = "Der Hersteller der übermittelnden Software wurde nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüfung der Transportdaten
    /// </summary>
    /// <param name="transportDaten">Transportdaten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Transportdaten ok sind: false, wenn es Probleme mit den Transportdaten gibt</returns>
    private bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
    {
      if (transportDaten == null)
      {
        err = "Die Transportdaten wurden nicht übergeben!";
        return false;
      }

      if (!AbsenderDatenGueltig(transportDaten.Sender, out err))
      {
        return false;
      }

      if (!EmpfaengerDatenGueltig(transportDaten.Receiver, out err))
      {
        return false;
      }

      if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Erzeugt einen eindeutigen Dateinamen für die Antragsdatei.
    /// </summary>
    /// <param name="verfahren">Beitragsnummern- oder Krankenkassenverfahren</param>
    /// <param name="id">Absender-ID</param>
    /// <param name="dateiPfad">Erzeugter Dateipfad (temporäres Verzeichnis)</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>True, wenn der Dateiname erzeugt werden konnte, false bei Fehlern.</returns>
    private bool TryErzeugeDateiname(Procedure verfahren, string id, out string dateiPfad, out string err)
    {
      dateiPfad = string.Empty;
      err = string.Empty;

      if (string.IsNullOrWhiteSpace(id))
      {
        err = "Die Absender-ID fehlt, Dateiname kann nicht erzeugt werden.";
        return false;
      }

      var prefix = verfahren switch
      {
        Procedure.Arbeitgeberverfahren => "BN",
        Procedure.Leistungserbringerverfahren => "IK",
        _ => string.Empty
      };

      // falls es eine neue Enum-Variante gibt, die nicht behandelt wird
      if (string.IsNullOrWhiteSpace(prefix))
      {
        err = "Ungültiges Verfahren – keine Antragsdatei erzeugt.";
        return false;
      }

      try
      {
        // The format "ddMMyyy" has three y characters, and for four-digit years .NET prints the
        // full year. So the name for id 12345678 in the employer procedure looks like
        // "BN12345678_05032025.xml". Two applications for the same id on the same day share a file
        // name and overwrite each other.
        dateiPfad = Path.Combine(Path.GetTempPath(), $"{prefix}{id}_{DateTime.Now:ddMMyyy}.xml");
        return true;
      }
      catch (Exception ex)
      {
        err = "Fehler beim Erzeugen des Dateinamens: " + ex.Message;
        return false;
      }
    }

    /// <summary>
    /// Verschlüsselt die angegebene Datei für den Antrag
    /// </summary>
    /// <param name="xmlDatei">Datei, die verschlüsselt werden soll</param>
    /// <param name="verschluesselungsParameter">Parameter zur Verschlüsselung</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Datei verschlüsselt wurde; false, bei einem Fehler</returns>
    private bool VerschluessleDatei(string xmlDatei, VerschluesselungsParameter verschluesselungsParameter, out string err)
    {
      // Verschlüssle Auftrag
      return CryptServices.CryptService.FileEncrypt(verschluesselungsParameter.ZertifikatsVerzeichnis,
                                                    xmlDatei, xmlDatei,
                                                    verschluesselungsParameter.EmpfaengerId,
                                                    verschluesselungsParameter.AbsenderId,
                                                    out err);
    }

    /// <summary>
    /// Prüfung der Voraussetzung für das Anlegen des Antrags
    /// </summary>
    /// <param name="xmlDatei">Name der XML-Datei, in der der Auftrag enthalten sein soll.</param>
    /// <param name="verfahrenen">Beitragsnummernverfahren oder Krankenkassenverfahren.</param>
    /// <param name="isFolgeAntrag">true, wenn es sich um einen Folgeantrag handelt; false, wenn es sich um einen Neuantrag handelt</param>
    /// <param name="antragsteller">Daten zum Antragsteller</param>
    /// <param name="antragsinfo">Daten zu den Antragsinformationen</param>
    /// <param name="rechnungsadresse">Daten zur Rechnungsadresse</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Voraussetzung erfüllt ist; false, wenn etwas nicht in Ordnung ist</returns>
    private bool VoraussetzungenFuerAntragErzeugenErfuellt(string xmlDatei, Procedure verfahrenen, bool isFolgeAntrag,
                                                           Antragsteller antragsteller, Antragsinfo antragsinfo,
                                                           Rechnungsadresse rechnungsadresse, out string err)
    {
      // Every create path checks first that the path is valid, so that no data checks run for a
      // file that cannot be written.
      if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
        return false;
      }

      if (!AntragstellerDatenGueltig(antragsteller, verfahrenen, isFolgeAntrag, out err))
      {
        return false;
      }

      if (!AntragsinfoDatenGueltig(antragsinfo, isFolgeAntrag, out err))
      {
        return false;
      }

      // The billing address is checked only for a follow-up application. Both checks together
      // require that address to be present and valid, including its e-mail.
      if (isFolgeAntrag && !RechnungsadresseDatenGueltig(rechnungsadresse, out err))
      {
        return false;
      }

      if (isFolgeAntrag && !RechnugsEmailGueltig(rechnungsadresse, out err))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Prüfung der Voraussetzung für das Anlegen des Auftragsdatei
    /// </summary>
    /// <param name="xmlDatei">Datei, die erzeugt werden soll</param>
    /// <param name="numberType">Betriebsnummer, Zahlstellennummer, Absendernummer oder Institutionskennzeichen</param>
    /// <param name="auftragsnummer">Auftragsnummer</param>
    /// <param name="id">Betriebsnummer oder Institutionskennzeichen</param>
    /// <param name="hashcode"> Hashcode</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Voraussetzungen erfüllt sind; false, wenn etwas nicht in Ordnung ist</returns>
    private bool VoraussetzungenFuerAuftragErzeugenErfuellt(string xmlDatei, NumberType numberType, string auftragsnummer,
                                                            string id, string hashcode, out string err)
    {
      err = string.Empty;

      if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
        return false;
      }

      if (StringExtensions.IsEmpty(auftragsnummer))
      {
        err = "Die Auftragsnummer des Auftrags wurde nicht angegeben!";
        return false;
      }

      if (StringExtensions.IsEmpty(id))
      {
        err = "Die ID des Auftrags wurde nicht angegeben!";
        return false;
      }

      if (numberType == NumberType.None)
      {
        err = "Die ID des Auftrags kann nicht bestimmt werden!";
        return false;
      }

      // BN und ZS - 8-stellig
      if (numberType is NumberType.Betriebsnummer or NumberType.Zahlstellennummer)
      {
        if (id.Length != 8)
        {
          err = "Die ID des Auftrags ist nicht " + 8.ToString() + "-stellig!";
          return false;
        }
      }

      // IK - 9-stellig
      if (numberType == NumberType.Institutionskennzeichen && id.Length != 9)
      {
        err = "Die ID des Auftrags ist nicht " + 9.ToString() + "-stellig!";
        return false;
      }

      if (StringExtensions.IsEmpty(hashcode))
      {
        err = "Der Hashcode des Auftrags wurde nicht angegeben!";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prüfung der Voraussetzung für das Anlegen der Abholdatei
    /// </summary>
    /// <param name="xmlDatei">Datei, die erzeugt werden soll</param>
    /// <param name="numberType">Betriebsnummer, Zahlstellennummer, Absendernummer oder Institutionskennzeichen</param>
    /// <param name="auftragsnummer">Auftragsnummer</param>
    /// <param name="id">Betriebsnummer oder Institutionskennzeichen</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Voraussetzung erfüllt ist; false, wenn etwas nicht in Ordnung ist</returns>
    private bool VoraussetzungenFuerSchluesselDateiAbholenErzeugenErfuellt(string xmlDatei, NumberType numberType, string auftragsnummer,
                                                                           string id, out string err)
    {
      if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
        return false;
      }

      if (StringExtensions.IsEmpty(auftragsnummer))
      {
        err = "Die Auftragsnummer zum Abolen der Schlüsseldaten wurde nicht angegeben!";
        return false;
      }

      // The text of the action ends with a space, because PruefeId puts it directly before the
      // next word.
      return PruefeId("zum Abolen der Schlüsseldaten ", id, numberType, out err);
    }

    /// <summary>
    /// Prüfung der Voraussetzung für das Anlegen des Transports
    /// </summary>
    /// <param name="xmlDatei">Datei, die erzeugt werden soll</param>
    /// <param name="transportDaten">Transport-Daten</param>
    /// <param name="err">Fehlermeldung bei nicht korrekter Bearbeitung</param>
    /// <returns>true, wenn die Voraussetzung erfüllt ist; false, wenn etwas nicht in Ordnung ist</returns>
    private bool VoraussetzungenFuerTransportErfuellt(string xmlDatei, TransportDaten transportDaten, out string err)
    {
      if (!SolratiaFunctions.SolratiaFunctions.IsPathValid(xmlDatei))
      {
        err = "Die Datei \"" + xmlDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
        return false;
      }

      if (!TransportDatenGueltig(transportDaten, out err))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Hinweise zu den ReturnCodes ausgeben
    /// </summary>
    /// <param name="ostcFunktion">Funktion des OSTC8-Versendens (Antrag senden - Auftrag senden - Schlüssel abholen)</param>
    /// <param name="reportFlags">Report-Flags der Datei</param>
    /// <returns>Hinweise zu den ReturnCodes</returns>
    private string WerteReturnCodeaus(OstcFunction ostcFunktion, List<ResponseReportFlags> reportFlags)
    {
      string returnString = string.Empty;

      OstcKonfiguration config = ConfigProvider.Current;

      // The lambdas build only the text for the code that is found. Text for other codes, and the
      // config values used in them, is never created.
      Dictionary<int, Func<string>> codes = new()
      {
        [12] = () => FormatiereFehler("Der Folgeantrag wird als Erstantrag erkannt!"),
        [21] = () => FormatiereFehler("Die Zertifikatserstellung ist in Bearbeitung!"),
        [90] = () => FormatiereFehler("Die verschlüsselten Antragsdaten können nicht entschlüsselt werden!"),
        [91] = () => FormatiereFehler("Es wurde innerhalb von 24 Stunden erneut ein Zertifizierungsantrag gestellt!"),
        [92] = () => FormatiereFehler($"Die Beantragung wird abgewiesen, weil {(config.GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.AG ? "Ihre" : "Ihr")} {config.GetSystemVerzeichnis.Variante.IdBezeichnung} von einer Annahmestelle für einen Zertifizierungsantrag benutzt wird!"),
        [93] = () => FormatiereFehler($"Die Beantragung wird abgewiesen, weil {config.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} von einem gesperrten Kunden verwendet wird!"),
        [94] = () => FormatiereFehler($"Ihr Antrag wurde abgewiesen. Wenden Sie sich zur Klärung an <a href=\"{UrlTrustcenterHotline}\">die Hotline des {SolratiaTrustCenters}</a>!"),
        [95] = () => FormatiereFehler("Die Eingabedaten sind nicht korrekt!"),
        [96] = () =>
        {
          // Code 96 looks at the first flag text. Known German phrases get short messages; any
          // other text is quoted, and an empty text gets a generic message.
          var flagText = reportFlags[0].Text;
          return ostcFunktion == OstcFunction.AntragBestaetigen && flagText.Contains("Auftragsbestaetigung liegt bereits vor")
                ? FormatiereFehler("Der Zertifizierungsantrag wurde bereits bestätigt.")
                : ostcFunktion == OstcFunction.ZertifizierungsAntwortAbholen && flagText.Contains("Zertifikatserstellung ist in Bearbeitung")
                ? FormatiereFehler("Die Zertifikatserstellung ist in Bearbeitung.")
                : !string.IsNullOrWhiteSpace(flagText)
                ? FormatiereFehler($"Leider konnten wir Ihre Nachricht nicht verarbeiten: \"{flagText}\" Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!")
                : FormatiereFehler($"Leider konnten wir Ihre Nachricht nicht verarbeiten, da zur Nachricht nicht die zugeordnete Anfrage übermittelt wurde. Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!");
        },
        [99] = () => FormatiereFehler($"Das {SolratiaTrustCenter} kann derzeit keine Zertifizierungsanfragen annehmen!"),
      };

      string returnText = codes.TryGetValue(OstcErgebnis, out var codeFunc) ? codeFunc() : FormatiereFehler($"Das {SolratiaTrustCenter} hat den unbekannten Wert \"{OstcErgebnis}\" zurückgeliefert! Wenden Sie sich zur Klärung des Problems an Ihr zuständiges Softwarehaus!");

      returnString += returnText;

      // Hinweise zu den anderen Codes
      for (int i = 1; i < reportFlags.Count; i++)
      {
        ResponseReportFlags reportFlag = reportFlags[i];
        returnString += FormatiereFehler(config.ErmittleFehlerBescheibung(reportFlag.Code, config.GetSystemVerzeichnis.Variante.VarianteTyp));
      }

      // Hinweise zur Problemlösung
      returnString += "<p>Hinweise zur Problemlösung:</p>";
      returnString += ErmittleLoesungsHinweise(OstcErgebnis, ostcFunktion, reportFlags, config);
      return returnString;
    }
    #endregion //private methods

    #region Konstanten
    /// <summary>
    /// Algoritmus-ID für verschlüsselten Datenaustausch nach dem eXTra-Standard
    /// </summary>
    public static readonly string EncryptionAlgorithmId = "http://www.extra-standard.de/transforms/encryption/";

    /// <summary>
    /// Name der Spezifikation für verschöüsselten Datenaustausch im Gesundheitswesen
    /// </summary>
    public static readonly string EncryptionAlgorithmusSpecifikationName = "Security-Schnittstelle fuer den Datenaustausch im Gesundheitswesen";

    /// <summary>
    /// URL der Spezifikation für verschöüsselten Datenaustausch im Gesundheitswesen
    /// </summary>
    public static readonly string EncryptionAlgorithmusSpecifikationUrl = "http://www.gkv-datenaustausch.de";
    #endregion //Konstanten

    #region constants
    internal static string FormatiereFehler(string msg)
    {
      // The message is wrapped in an HTML list entry with red text and is not escaped. Text taken
      // from the reply is inserted as it stands.
      return "<ul><li><font color=\"red\">" + msg + "</font></li></ul>";
    }
    #endregion //constants
  }
}
