using Solratia.dakota;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Helper;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Mapi;
using Solratia.dakota.Nutzdatendatei;
using Solratia.dakota.Proxy;
using Solratia.dakota.Registrierung;
using Solratia.dakota.Registrierung.Datentypen;
using Solratia.dakota.Smtp;
using Solratia.dakota.StammdatenUpdateCore.Crypt;
using Solratia.dakota.StammdatenUpdateCore.Datentypen;
using Solratia.dakota.Variante;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Zip;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;
using Solratia.Funktionen.Xml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static Solratia.dakota.Crypt;
using static Solratia.dakota.DakotaConstant;
using static Solratia.dakota.DakotaConstant.Extra;
using static Solratia.dakota.FunktionenCore;
using Enc = SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using CertificateStoreLocation = Solratia.dakota.Kommunikation.CertificateStoreLocation;
using DakotaCrypt = Solratia.dakota.Crypt;

namespace Solratia.dakota
{
  /// <summary>
  /// Klasse zur Dateiverarbeitung
  /// </summary>
  public partial class Verarbeiten
  {
    #region [  P R I V A T E  ]

    /// <summary>
    /// Verarbeiten der Xml-Response von Extra
    /// </summary>
    private bool SendenResponseVerarbeiten(ExtraServerType extraServer, ExtraData response, UebertragungCore.TransmissionType transferKind, string url, out string err)
    {
      err = string.Empty;
      switch (extraServer)
      {
        case ExtraServerType.gkv_Extra:
        case ExtraServerType.dsrv_Extra:
        {

          switch (response)
          {
            // Dateien zum Versand
            case ExtraData data:
            {
              // Prüfen, ob es Nutzdaten gibt
              if (data.Packages == null)
              {
                return true;
              }

              string verzeichnis = VerzeichnisMitZeitStempel;
              int dateiFolgeNummer = 0;

              foreach (ExtraData package in data.Packages)
              {
                // temporären Pfad ermitteln
                string tempPfad = Helper.GetTempDirectory();

                // eindeutiges Arbeitsverzeichnis im DAKOTA-Arbeitsverzeichnis erstellen
                if (Helper.CreateDirectory(tempPfad, out err))
                {
                  dateiFolgeNummer++;

                  //dateiInfo für die Nutzdatendatei ermitteln
                  int num = package.DateifolgeNummer;
                  DateiInfo dateiInfo = new DateiInfo
                  {
                    EmpfaengerNutzer = package.SenderId
                  };

                  package.DateifolgeNummer = num;

                  // Datendateien speichern , je Datendatei eine gefundeneDatei anlegen
                  GefundeneDatei gefundeneDatei = new GefundeneDatei
                  {
                    Guid = Helper.GetGuid(),
                    Dateipfad = Path.Combine(tempPfad, Path.GetFileName(package.DataContainer?.DateiName)),
                    DateifolgeNummer = FileNumber.FormatValue(package.DateifolgeNummer),
                    VerzeichnisMitZeitStempel = verzeichnis,
                    UebertragungsArt = transferKind,
                    Verschluesselungsverfahren = MapEncryptionAlg(package.DataTransforms.EnryptionAlg),
                    ExtraInformation = new ExtraInformation
                    {
                      ExtraServer = extraServer,
                      Url = url,
                      AbsenderId = package.SenderId,
                      EmpfaengerId = package.ReceiverId,
                      DateifolgeNummerDav = FileNumber.FormatValue(package.DateifolgeNummer),
                      RequestId = package.TrackingNummerRequest,
                      ResponseId = package.TrackingNummer,
                      BusinessProcessId = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer,
                      euBPResponseId = string.Empty,
                      TransportReportCode = response.Report?.Code,
                      TransportReportText = response.Report?.Text,
                      TransportHeaderProcedure = response.Procedure,
                    },
                    Dateiname = dakotaXml.GetDateiName(package, dateiFolgeNummer),
                    DataType = package.DataType
                  };

                  if (package.Report != null)
                  {
                    gefundeneDatei.ExtraInformation.ReportCode = package.Report.Code;
                    gefundeneDatei.ExtraInformation.ReportText = package.Report.Text;
                  }

                  if ((gefundeneDatei.Verschluesselungsverfahren != EncryptionType.none || package.Base64Stream != null) && gefundeneDatei.Verschluesselungsverfahren != EncryptionType.euBP 
                    && !Helper.ByteArrayToFile(gefundeneDatei.Dateipfad,EncodingMapper.GetCharacterEncoding(package.DataEncoding),package.Base64Stream.ToArray(),out err))
                  {
                    Helper.LoescheDatei(gefundeneDatei.Dateipfad);
                    Helper.DeleteDirectory(tempPfad, recursive: true);
                    continue;
                  }

                  // KassenArt (Ersatzkasse / gesetzliche Krankenkasse) ermitteln
                  gefundeneDatei.KassenArt = KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.ExtraInformation.EmpfaengerId, GetVerschluesselungsVerfahren(), ProgrammArgumente.DakotaVariante);
                  gefundeneDatei.IgnoriereDatei = false;
                  gefundeneDatei.Verarbeitet = false;
                  gefundeneDatei.VerzeichnisTyp = VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien;
                  gefundeneDatei.DateiTyp = FileType.EncryptedNutzdatendatei;
                 

                  // verschlüsselten Vorspann in einem Debug-Verzeichnis ablegen
                  if (gefundeneDatei.Verschluesselungsverfahren != EncryptionType.none && 
                    gefundeneDatei.Verschluesselungsverfahren != EncryptionType.euBP && 
                    ProgrammArgumente.DakotaVariante == DakotaVariante.Kv &&
                    KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
                  {
                    try
                    {
                      string fileName = Path.Combine(KonfigurationGesamt.Allgemein.Verzeichnis.Extra, Path.GetFileName(gefundeneDatei.Dateiname));
                      File.Copy(gefundeneDatei.Dateipfad, fileName, overwrite: true);
                    }
                    catch (Exception e)
                    {

                      ProgrammLogger.Warn("Die Datei \"" + gefundeneDatei.Dateipfad + "\" kann nicht nach \"" +
                                          KonfigurationGesamt.Allgemein.Verzeichnis.Extra + "\" kopiert werden! " + e.Message);
                    }
                  }

                  // Entschlüsseln
                  if ((gefundeneDatei.Verschluesselungsverfahren != EncryptionType.none || package.Base64Stream != null) && gefundeneDatei.Verschluesselungsverfahren != EncryptionType.euBP)
                  {
                    DecryptionResult entschluesselungsErgebnis = EntschluessleDatei(ref gefundeneDatei);
                    if (entschluesselungsErgebnis != DecryptionResult.Success)
                    {
                      ProtokolliereDatei(gefundeneDatei, ActionType.InputDirOpen, entschluesselungsErgebnis == DecryptionResult.Success, gefundeneDatei.VerOderEntschluesselungsFehler);
                      Helper.LoescheDatei(gefundeneDatei.Dateipfad);
                      Helper.LoescheDatei(gefundeneDatei.Zielpfad);
                      Helper.DeleteDirectory(tempPfad, true);
                      continue;
                    }
                    // Sicherungskopie verwerfen
                    string errMessage;
                    if (!SicherungsKopieLoeschen(gefundeneDatei, out errMessage))
                    {
                      ProgrammLogger.Warn(errMessage);
                    }

                    // temporäres Verzeichnis löschen
                    Helper.DeleteDirectory(tempPfad, true);

                    ProtokolliereDatei(gefundeneDatei, ActionType.InputDirOpen, entschluesselungsErgebnis == DecryptionResult.Success, gefundeneDatei.VerOderEntschluesselungsFehler);
                  }

                  // euBP Stammdaten entpacken
                  if (
                    dateiInfo == null && !IsEuBpSpecialDataType(package.DataType) &&
                    !NutzdatenDatei.GetDateiInfo(KonfigurationGesamt.euBPSetting, ProgrammArgumente.DakotaVariante,
                      gefundeneDatei.Zielpfad,string.Empty, true, out dateiInfo, out _))
                  {
                      Helper.LoescheDatei(gefundeneDatei.Dateipfad);
                      Helper.DeleteDirectory(tempPfad, recursive: true);
                  }

                  gefundeneDatei.AbsenderEigner = package.SenderId;
                  gefundeneDatei.EmpfaengerNutzer = package.ReceiverId;
                  gefundeneDatei.EmpfaengerPhysikalisch = package.ReceiverId;
                  gefundeneDatei.VerarbeitungsBestaetigung = true;

                  if (ProgrammArgumente.DakotaVariante == DakotaVariante.Kv)
                  {
                    if (!string.IsNullOrWhiteSpace(package.DataContainer?.DateiName))
                    {
                      if (package.DataContainer?.DateiName?.Length > 3 && !IsEuBpSpecialDataType(package.DataType))
                      {
                        gefundeneDatei.VerfahrensKennung = package.DataContainer.DateiName.Substring(1, 3);
                      }
                    }
                  }
                  ProtokolliereDatei(gefundeneDatei, ActionType.Confirmation, true, string.Empty);
                  Helper.LoescheDatei(gefundeneDatei.Dateipfad);
                  Helper.DeleteDirectory(tempPfad, true);
                }
              }
              return true;
            }
          }
          return true;
        }
      }

      return true;
    }

    #endregion [  P R I V A T E  ]

    private Crypt.EncryptionType MapEncryptionAlg(EnryptionAlg enryptionAlg)
    {
      switch (enryptionAlg)
      {
        case EnryptionAlg.AES:
          return EncryptionType.aesEvp;
        case EnryptionAlg.euBP:
          return EncryptionType.euBP;
        default:
          return EncryptionType.none;
      }
    }

    /// <summary>
    /// Versendet die übergebenen Quittungen im übergebenen Verzeichnis an den Extra-Server
    /// </summary>
    /// <param name="gefundeneDateien"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    public bool UebertrageExtraQuittungen(ref List<GefundeneDatei> gefundeneDateien, out string err)
    {

      err = string.Empty;

      LetzteQuittungsUebertragung = DateTime.Now;
      LetzteQuittungsUebertragung = LetzteQuittungsUebertragung.AddHours(-1);

      List<DsrvTransportHeaderProcedureSetting> transportHeaderProcedures = KonfigurationGesamt.DsrvExtraSetting.ProcedureSettings;
      if (transportHeaderProcedures.Count == 0)
      {
        transportHeaderProcedures.Add(new DsrvTransportHeaderProcedureSetting
        {
          Quittung = new DsrvTransportHeaderProcedureValue
          {
            Procedure = "*"
          }
        });
      }

      // Quittungen versenden
      foreach (ExtraServerType server in GetValidExtraServer())
      {
        if (server == ExtraServerType.dsrv_Extra && !KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled)
        {
          continue;
        }

        foreach (DsrvTransportHeaderProcedureSetting procedureSetting in transportHeaderProcedures)
        {
          List<DakotaXml.Quittung> quittungen = gefundeneDateien
          .Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
          .Where(gefundeneDatei => gefundeneDatei.DateiTyp == FileType.Response)
          .Where(gefundeneDatei => (server == gefundeneDatei.DakotaQuittung.ExtraServer) &&
                                   (procedureSetting.Quittung.Procedure == gefundeneDatei.DakotaQuittung.TransportHeaderProcedure ||
                                    procedureSetting.Quittung.Procedure == "*"))
          .Select(gefundeneDatei => gefundeneDatei.DakotaQuittung)
          .ToList();

          if (quittungen.Count == 0)
          {
            continue;
          }

          DakotaXml.QuittungsComparer quittungsComparer = new DakotaXml.QuittungsComparer();
          quittungen.Sort(quittungsComparer);

          DateTime startTime = DateTime.Now;

          int anzahlVersuche = -1;
          foreach (DakotaXml.Quittung quittung in quittungen)
          {
            // Erhöhung CounterSenden der zu der Quittung enthaltenden Dateien um 1
            foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
            {
              if (string.Compare(gefundeneDatei.Guid, quittung.Guid, StringComparison.OrdinalIgnoreCase) == 0)
              {
                gefundeneDatei.UebertragungsVersuche++;
                if (anzahlVersuche < 0)
                {
                  anzahlVersuche = gefundeneDatei.UebertragungsVersuche;
                }

                gefundeneDatei.UebertragungsArt = UebertragungCore.TransmissionType.Response;
                gefundeneDatei.Uebertragen = false;
                gefundeneDatei.UebertragungsFehler = string.Empty;
                gefundeneDatei.UebertragungsZeitpunkt = startTime;
                gefundeneDatei.HttpSendeErgebnis = SendFileResult.Error;
              }
            }
          }

          string url = KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(server);
          ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0}. Übertragungsversuch von {1} Quittung{2} an \"{3}\" ({4})", anzahlVersuche, quittungen.Count, Helper.GetSingularPlural(quittungen.Count, empty: string.Empty, plural: "en"), GetExtraServerKuerzelExtern(server), url));

          string id = KonfigurationGesamt.Extra.GetKommunikationsDaten(quittungen[0].ExtraServer).Id;
          ExtraQuittung extraResponse = new ExtraQuittung(MapKomServer(server),
            KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,id,
            CharacterEncoding.UTF8, true, false, false)
          {
            TrackingNummer = SOLRATIA.ExtraGenerator.Datentypen.TrackingNumber.GetNumber(1, TrackingNumberType.Eindeutig),
            WorkingDirectory = KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
            Manufacturer = KonfigurationGesamt.DakotaApplication.Manufacturer,
            Product = KonfigurationGesamt.DakotaApplication.Product,
            Procedure = GetProcedureTransportHeader(server, quittungen[0].Verfahren, FileType.Response),
          };

          foreach (DakotaXml.Quittung quittung in RemoveDuplicates(quittungen))
          {
            extraResponse.AddReceiptArgument(quittung.PackageResponseID);
          }

          HttpServerSettings httpSettings = GetHttpServerSettings(server, extraResponse.TrackingNummer, extraResponse.ExtraType);

          ExtraData response = new ExtraData();
          
          if (dateiVersand.ZeigeFortschrittsFormularAn)
          {
            // Parameter für den progress bar versand zusammenstellen
            SetProgressSending(extraResponse, response, httpSettings, server, null, out BackgroundWorker backgroundWorker, out BgwSendingParameter versandParameter);
            SendingParameter = versandParameter;

            // Fortschrittsformular > wenn dargestellt > BackgroundWorker starten
            FortschrittFormular.Shown += (e, l) =>
            {
              backgroundWorker.RunWorkerAsync(versandParameter);
            };

            FortschrittFormular.FormClosing += (sender, e) =>
            {
              e.Cancel = backgroundWorker.IsBusy;
            };

            FortschrittFormular.ShowDialog(FortschrittFormularOwner);

            SendFileResult result = SendingParameter.HttpSendResult;
            response = SendingParameter.Response;

            if (result == SendFileResult.Success)
            {
              //  Nachfolgende Rückmeldung verarbeiten ..
            }
            else
            {
              if (SendingParameter.IsHttpException)
              {
                ProtokolliereExtraServerUebertragungsFehler(server, KonfigurationGesamt.Allgemein.Verzeichnis);
              }

              TrageUebertragungsFehlerEin(server, SendFileResult.Error, RemoveChilkatLog(SendingParameter.FehlerMeldung), quittungen, gefundeneDateien);
              continue;
            }
          }
          else
          {
            // Quittung versenden
            try
            {
              response = Transfer.SendQuittung(extraResponse, httpSettings);
              //  Nachfolgende Rückmeldung verarbeiten ..
            }
            catch (Exception ex)
            {
              ProgrammLogger.Error(ex.Message);

              // Expertenprotokoll. Der Host konnte nicht aufgelöst werden
              if (ex is HttpException)
              {
                ProtokolliereExtraServerUebertragungsFehler(server, KonfigurationGesamt.Allgemein.Verzeichnis);
              }

              TrageUebertragungsFehlerEin(server, SendFileResult.Error, RemoveChilkatLog(ex.Message), quittungen, gefundeneDateien);
              continue;
            }
            finally
            {
              // löscht die temporär erstellten Dateien
              DeleteExtraFiles(extraResponse);
            }
          }

          ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "{0:#,0} Bytes übertragen; {1:#,0} Bytes empfangen", response?.SentBytes, response?.ReceivedBytes));

          LetzteQuittungsUebertragung = startTime;

          // Es wurde keine Response gefunden
          if (response == null)
          {
            SetReceiptRequestFail(gefundeneDateien, quittungen, "Die Rückmeldung konnte jedoch nicht empfangen werden!", server, url, null);
            continue;
          }

          if (response.Report == null)
          {
            SetReceiptRequestFail(gefundeneDateien, quittungen, "Die Rückmeldung enthält jedoch keine Angaben!", server, url, response.ResponseFile);
            continue;
          }

          if (!KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.Debug)
          {
            DeleteHttpLogFiles(httpSettings);
          }
          // Verarbeiten der Response
          GefundeneDatei receiptResponseFile = new GefundeneDatei();
          ExtraResponseLesen(server, ref receiptResponseFile, response);

          // Übergeben der Response je Einzelquittung bzw. der versandten Quittung
          foreach (DakotaXml.Quittung quittung in quittungen)
          {
            // Aktualisierung der einzelnen Elemente in Abhängigkeit der Response
            foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
            {
              // nachfolgende Response dem entsprechenden Paket zuordnen
              if (string.Compare(gefundeneDatei.Guid, quittung.Guid, StringComparison.OrdinalIgnoreCase) == 0)
              {
                // success - fail
                gefundeneDatei.Uebertragen = receiptResponseFile.ExtraInformation.AnnahmeBestaetigt;
                if (receiptResponseFile.ExtraInformation != null && gefundeneDatei.ExtraInformation == null)
                {
                  gefundeneDatei.ExtraInformation = new ExtraInformation
                  {
                    ExtraServer = receiptResponseFile.ExtraInformation.ExtraServer,
                    Url = receiptResponseFile.ExtraInformation.Url,
                    EmpfaengerId = receiptResponseFile.ExtraInformation.EmpfaengerId,
                    AbsenderId = receiptResponseFile.ExtraInformation.AbsenderId,
                    Verfahren = gefundeneDatei.DakotaQuittung.Verfahren,
                    RequestId = receiptResponseFile.ExtraInformation.RequestId,
                    ResponseId = receiptResponseFile.ExtraInformation.ResponseId,
                    BusinessProcessId = quittung.BusinessProcessID,
                    euBPResponseId = string.Empty,
                    ReportCode = receiptResponseFile.ExtraInformation.ReportCode,
                    ReportText = receiptResponseFile.ExtraInformation.ReportText,
                  };
                }

                gefundeneDatei.ExtraInformation.Response = (ExtraData)response.Clone();

                if (gefundeneDatei.Uebertragen)
                {
                  if (!Helper.LoescheDatei(gefundeneDatei.Dateipfad, out string fileError))
                  {
                    ProgrammLogger.Warn(fileError);
                  }

                  AnzahlVerarbeiteteDateien++;
                }
                else
                {
                  gefundeneDatei.UebertragungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Quittung an den {0} (Datenannahmestelle: {1}, Verfahren: {2}, Request-ID: {3}, Tracking-ID: {4}) wurde übertragen. Die Rückmeldung enthält folgende Information: {5}!",
                                                                      GetExtraServerBezeichnung(quittung.ExtraServer), quittung.PackageReceiverID, quittung.Verfahren, quittung.PackageRequestID, quittung.PackageResponseID,
                                                                      string.IsNullOrWhiteSpace(gefundeneDatei.ExtraInformation?.ReportText) ? "Der Server antwortet nicht." : gefundeneDatei.ExtraInformation.ReportText);
                }
                ProtokolliereDatei(gefundeneDatei, ActionType.InputDirOpen, gefundeneDatei.Uebertragen, gefundeneDatei.UebertragungsFehler);
              }
            }
          }
        }
      }


      // Fehlermeldung, wenn nicht alle Quittungsdateien versendet werden konnten 
      int anzahl = 0;
      int anzahlUbertragen = 0;
      foreach (GefundeneDatei gefundeneDatei in gefundeneDateien
      .Where(gefundeneDatei => gefundeneDatei.DateiTyp == FileType.Response)
      .Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei))
      {
        anzahl++;
        if (gefundeneDatei.Uebertragen)
        {
          anzahlUbertragen++;
        }
      }

      if (anzahlUbertragen == anzahl)
      {
        return true;
      }

      err = string.Format(DakotaConstant.FormatProvider, $"Es konnte{Helper.GetSingularPlural(anzahlUbertragen, empty: string.Empty, plural: "n")} nur {anzahlUbertragen} von {anzahl} Quittung{(anzahl == 1 ? string.Empty : "en")} übertragen werden!");
      return false;
    }

    private static List<DakotaXml.Quittung> RemoveDuplicates(IEnumerable<DakotaXml.Quittung> sourceQuittungen)
    {
      List<DakotaXml.Quittung> quittungen = new List<DakotaXml.Quittung>();
      foreach (DakotaXml.Quittung sourceQuittung in sourceQuittungen)
      {
        bool duplicate = false;
        foreach (DakotaXml.Quittung destinationQuettung in quittungen)
        {
          if (destinationQuettung.ExtraServer == sourceQuittung.ExtraServer &&
            string.Compare(destinationQuettung.PackageResponseID, sourceQuittung.PackageResponseID, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            duplicate = true;
            break;
          }
        }

        if (!duplicate)
        {
          quittungen.Add(sourceQuittung);
        }
      }

      return quittungen;
    }

    private void SetReceiptRequestFail(List<GefundeneDatei> gefundeneDateien, List<DakotaXml.Quittung> quittungen, string errResponse, ExtraServerType extraServer, string url, string responseDatei)
    {
      foreach (DakotaXml.Quittung quittung in quittungen)
      {
        foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
        {
          // nachfolgende Response dem entsprechenden Paket zuordnen
          if (string.Compare(gefundeneDatei.Guid, quittung.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          {
            if (gefundeneDatei.ExtraInformation == null)
            {
              gefundeneDatei.ExtraInformation = new ExtraInformation
              {
                ExtraServer = extraServer,
                Url = url
              };
            }
            else
            {
              gefundeneDatei.ExtraInformation.Url = url;
            }
            gefundeneDatei.Uebertragen = false;
            gefundeneDatei.UebertragungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Quittung an den {0} ({1}, Datenannahmestelle: {2}, Verfahren: {3}, Request-ID: {4}, Tracking-ID: {5}) wurde übertragen. {6}",
                                                               GetExtraServerBezeichnung(quittung.ExtraServer), responseDatei, quittung.PackageReceiverID, quittung.Verfahren, quittung.PackageRequestID,
                                                               quittung.PackageResponseID, errResponse);

            ProtokolliereDatei(gefundeneDatei, ActionType.InputDirOpen, gefundeneDatei.Uebertragen, gefundeneDatei.UebertragungsFehler);
          }
        }
      }
    }

    private void TrageUebertragungsFehlerEin(ExtraServerType extraServer, SendFileResult sendeErgebnis, string err, IEnumerable<DakotaXml.Quittung> quittungen, List<GefundeneDatei> gefundeneDateien)
    {
      ProgrammLogger.Warn(sendeErgebnis.ToString() + " " + err);
      foreach (DakotaXml.Quittung quittung in quittungen)
      {
        foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
        {
          // nachfolgende Response dem entsprechenden Paket zuordnen
          if (string.Compare(gefundeneDatei.Guid, quittung.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          {
            string url = KonfigurationGesamt.Extra.GetExtraServerUrlQuittung(extraServer);
            if (gefundeneDatei.ExtraInformation == null)
            {
              gefundeneDatei.ExtraInformation = new ExtraInformation
              {
                ExtraServer = extraServer,
                Url = url
              };
            }

            gefundeneDatei.Uebertragen = false;
            gefundeneDatei.UebertragungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Quittung an den {0} (URL: {1}, Datenannahmestelle: {2}, Verfahren: {3}, Tracking-ID: {4}) konnte nicht übertragen werden! {5}",
                                                               GetExtraServerBezeichnung(quittung.ExtraServer), url, quittung.PackageReceiverID, quittung.Verfahren, quittung.PackageResponseID, err);

            ProtokolliereDatei(gefundeneDatei, ActionType.InputDirOpen, gefundeneDatei.Uebertragen, gefundeneDatei.UebertragungsFehler);
          }
        }
      }
    }

  }
}
