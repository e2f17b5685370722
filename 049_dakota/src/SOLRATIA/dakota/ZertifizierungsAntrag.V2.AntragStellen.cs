/*
 * Runs the certificate request flow. NeuesZertifikatBeantragen checks the status of the active
 * certificate, asks the user whether to request a follow-up or a new certificate and under which
 * designation, and then hands off to ZertifizierungsAntragStellen. That method checks registration
 * and license with the master data server and builds a ZertifikatBeantragen request with
 * transport, trust center and default values. It prefills the request from a user data file, a
 * source certificate or the registration, then runs a fixed sequence of wizard forms either
 * unattended or through AssistentForm. Afterwards the caller rereads the configuration and
 * refreshes an open certificate list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.StammdatenServer;
using static SOLRATIA.dakota.Crypt.Crypt;
using static SOLRATIA.dakota.FunktionenCore.FunktionenCore;
using static SOLRATIA.dakota.ProgArg.ProgArgFunktionen;
using static SOLRATIA.dakota.Protokoll.Protokoll;
using static SOLRATIA.dakota.UebertragungCore.Uebertragung;
using static SOLRATIA.dakota.VerzeichnisAusgabe.VerzeichnisAusgabe;

namespace SOLRATIA.dakota
{
  public partial class DakotaGui
  {
    public partial class ZertifizierungsAntrag
    {
      /// <summary>
      /// Runs the interactive request from the GUI. ProgrammArgumente.Programmfunktion holds the
      /// chosen request kind only while ZertifizierungsAntragStellen runs and is reset to Dialog
      /// afterwards. The integer result of that call is not evaluated here.
      /// </summary>
      public void NeuesZertifikatBeantragen()
      {
        // Stays true unless the user picks a new certificate in the dialog, and is passed on as
        // zertifikatsDatenVorbelegen.
        bool erfrageBezeichnung = true;
        ProgramFunctionEnum antragsArt;

        var anweisungsText = "<b>Zertifikat beantragen</b><br><br>";
        var neuesZertifikatForm = new NeuesZertifikatForm();

        // There are three cases, based on the active certificate: expired, valid, or anything else
        // (no certificate at all, or some other status). Only the valid case offers a follow-up
        // request. The other two hide that option and move the new-certificate option into its
        // place.
        if
        (
          KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
            && KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.IstAbgelaufen
        )
        {
          neuesZertifikatForm.optFolgeAntrag.Visible = false;
          neuesZertifikatForm.optNeuesZertifikat.Left = neuesZertifikatForm.optFolgeAntrag.Left;
          neuesZertifikatForm.optNeuesZertifikat.Checked = true;

          // An expired certificate still serves as the data source later, because
          // Zertifikatneuantrag passes it on to ZertifizierungsAntragStellen.
          antragsArt = ProgramFunctionEnum.Zertifikatneuantrag;

          anweisungsText += string.Format
          (
            FormatProvider,
            "Ihr Zertifikat für {0} {1} ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen." + 
              " Sie müssen daher ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des" +
              " Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.",
            Variante.GetNameMitArtikelDerId(ProgrammArgumente.DakotaVariante),
            KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id,
            KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis
          );
        }
        else if
        (
          KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
            && KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.IstGueltig
        )
        {
          neuesZertifikatForm.optFolgeAntrag.Checked = true;

          antragsArt = ProgramFunctionEnum.Zertifikatfolgeantrag;

          // Placeholder {3} picks the article for the variant designation: "eine andere" for
          // Dakota_AG and "ein anderes" for every other variant.
          anweisungsText += string.Format
          (
            FormatProvider,
            "<b><font color='red'>Achtung!</font></b> Ihr Zertifikat für {0} {1} ist noch bis zum" +
              " {2:dd.MM.yyyy HH:mm:ss} gültig!<br><br>Sie können für das aktuelle Zertifikat ein" +
              " Folgezertifikat oder ein neues Zertifikat für {3} {4} beantragen." +
              " Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch" +
              " Auswahl von <b>\"OK\"</b>.",
            Variante.GetNameMitArtikelDerId(ProgrammArgumente.DakotaVariante),
            KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id,
            KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis,
            (ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota_AG) ? "eine andere" : "ein anderes",
            Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante)
          );
        }
        else
        {
          neuesZertifikatForm.optFolgeAntrag.Visible = false;
          neuesZertifikatForm.optNeuesZertifikat.Left = neuesZertifikatForm.optFolgeAntrag.Left;
          neuesZertifikatForm.optNeuesZertifikat.Checked = true;

          // Also reached when a certificate exists but is neither expired nor valid, so no source
          // certificate is passed on in that case.
          antragsArt = ProgramFunctionEnum.Zertifikatnewantrag;

          anweisungsText += "Sie verfügen über kein Zertifikat und müssen ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des" +
            " Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
        }

        neuesZertifikatForm.lblInfo.Text = anweisungsText;

        var resultNeuesZertifikat = neuesZertifikatForm.ShowDialog(DakotaGui.Hauptformular);
        // Read before the dialog result is checked but used only on OK. Surrounding whitespace is
        // removed, and an empty designation is passed on unchanged.
        var bezeichnungDesZertifikats = neuesZertifikatForm.txtBezeichnung.Text.Trim();

        if (resultNeuesZertifikat == DialogResult.OK)
        {
          // The follow-up path asks for a second confirmation because the current certificate is
          // still valid, and answering No ends without any request. The status is checked again
          // here rather than relying on antragsArt.
          if
          (
            neuesZertifikatForm.optFolgeAntrag.Checked
              && KonfigurationGesamt.Zertifikate.AktivesZertifikat != null
              && KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.IstGueltig
          )
          {
            var anweisungsText2 = string.Format
            (
              FormatProvider,
              "ACHTUNG!{0}{0}Ihr Zertifikat für {1} {2} ist noch bis zum {3:dd.MM.yyyy HH:mm:ss} gültig!{0}{0}Wollen Sie wirklich ein neues Zertifikat beantragen?",
              Environment.NewLine,
              Variante.GetNameMitArtikelDerId(ProgrammArgumente.DakotaVariante),
              KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id,
              KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis
            );

            if (MsgBox.Show(DakotaGui.Hauptformular, MessageBoxIcon.Question, anweisungsText2, ProgrammTitel, TaskDialogCommonIcon.Information, "Folgezertifikat beantragen", anweisungsText2, MessageBoxButtons.YesNo) == DialogResult.No)
            {
              neuesZertifikatForm.Dispose();
              return;
            }
          }
          else if (neuesZertifikatForm.optNeuesZertifikat.Checked)
          {
            // Choosing a new certificate turns off pre-filling from the registration. The
            // follow-up path keeps it on. For a valid certificate it also drops the active
            // certificate as the data source, because ZertifizierungsAntragStellen receives null
            // for Zertifikatnewantrag. An expired certificate stays the source via Zertifikatneuantrag.
            erfrageBezeichnung = false;

            antragsArt = antragsArt == ProgramFunctionEnum.Zertifikatneuantrag ? antragsArt : ProgramFunctionEnum.Zertifikatnewantrag;
          }
        }
        else
        {
          neuesZertifikatForm.Dispose();
          return;
        }

        neuesZertifikatForm.Dispose();

        // Set before the call so that code reading the program function sees the request kind. It
        // is reset to Dialog as soon as the call returns.
        ProgrammArgumente.Programmfunktion = antragsArt;

        // Example: valid certificate with follow-up chosen gives Zertifikatfolgeantrag, the active
        // certificate as source and prefilling on. Valid certificate with new chosen gives
        // Zertifikatnewantrag, a null source and prefilling off.
        ZertifizierungsAntragStellen
        (
          bezeichnungDesZertifikats,
          (antragsArt == ProgramFunctionEnum.Zertifikatfolgeantrag || antragsArt == ProgramFunctionEnum.Zertifikatneuantrag) ? KonfigurationGesamt.Zertifikate.AktivesZertifikat : null,
          erfrageBezeichnung
        );

        ProgrammArgumente.Programmfunktion = ProgramFunctionEnum.Dialog;

        string fehler;

        // Konfiguration erneut lesen
        if (!LeseKonfiguration(out fehler))
        {
          // On a read failure the user is told the program will end, and MenueSteuerung is asked
          // to quit.
          var anweisungsText2 = string.Format
          (
            FormatProvider,
            "Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!",
            Environment.NewLine,
            fehler,
            Variante.GetName(ProgrammArgumente.DakotaVariante)
          );

          MsgBox.Show(MessageBoxIcon.Warning, anweisungsText2, ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration lesen", anweisungsText2);

          MenueSteuerung(MenueAuswahlEnum.Beenden);
        }

        // Refreshes the first ZertifikatsListeForm hosted in the main panel so the changed
        // certificates show up. Nothing happens when no such list is open.
        foreach (var controlHauptformular in DakotaGui.Hauptformular.panelMain.Controls)
        {
          if (controlHauptformular.GetType() == typeof(ZertifikatsListeForm))
          {
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe((ZertifikatsListeForm)controlHauptformular, true);
            break;
          }
        }
      }

      /// <summary>
      /// Builds and runs a certificate request and returns a ProgrammRueckgabe value as int.
      /// Results: KeineRegistrierung on an expired license, OhneKomunikation when prefilling fails,
      /// 0 after a successful unattended run, OhneFehler when the wizard ends with OK or Ignore,
      /// and UnkonfiguriertGesetzt otherwise. zertifikatsQuelle may be null, and
      /// zertifikatsDatenVorbelegen matters only when neither a user data file nor a source
      /// certificate is given.
      /// </summary>
      public int ZertifizierungsAntragStellen(string bezeichnungDesZertifikats, Zertifikat zertifikatsQuelle, bool zertifikatsDatenVorbelegen)
      {
        ProgrammLogger.Info("ZertifizierungsAntragStellen: start");
        var registrierung = new Registrierung();

        var registrierungsDatei = Path.Combine(GetSystemVerzeichnis.SystemVerzeichnis(ProgrammArgumente.DakotaVariante), "Registrierung.xml");

        string fehler;

        // An unregistered installation asks the master data server first. A failed request is only
        // logged and the method goes on. Only a response reporting one of the four expired license
        // or authorization states stops it.
        if (!registrierung.IstRegistriert())
        {
          StammdatenServerResponse stammdatenServerResponse;

          if (!new StammdatenServerAnbindung { ServerAnbindungIstNotwendig = true }
            .SendeAnfrageAnStammdatenServer(KundenServer, registrierungsDatei, out stammdatenServerResponse, out var updateSielMode, out fehler))
          {
            ProgrammLogger.Warn(fehler);
          }
          else if (stammdatenServerResponse != null)
          {
            // The response is kept in the StammdatenServerResponse property only when the request
            // succeeded.
            StammdatenServerResponse = stammdatenServerResponse;
          }

          // The returned response is checked even when the request reported failure, as long as
          // one was returned.
          if (stammdatenServerResponse != null
              && (stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.DemoLizenzBerechtigungAbgelaufen
                  || stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.BerechtigungAbgelaufen
                  || stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.DemoLizenzAbgelaufen
                  || stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.LizenzAbgelaufen))
          {
            ProgrammLogger.Info("ZertifizierungsAntragStellen: Die Lizenz ist: {0}", stammdatenServerResponse.LizenzPruefung);

            return (int)ProgrammRueckgabe.KeineRegistrierung;
          }
        }

        // Transport is Ter for Dakota_AG and Smtp for every other variant.
        // ZertifikatKopieGueltigBis stays null when there is no source certificate.
        var zertifikatBeantragen = new ZertifikatBeantragen
        {
          ErsatzverfahrenSmtpEinstellungen = new Smtp.Smtp(),
          ErsatzverfahrenMapiEinstellungen = new Mapi.Mapi(),
          Zertifikat = new Zertifikat(FunktionenCore.FunktionenCore.Konfiguration)
          {
            Bezeichnung = bezeichnungDesZertifikats,
            KontaktEmailAdresse = new EmailAdresse(),
            UebertragungsArt = ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Dakota_AG ? UebertragungsArtEnum.Ter : UebertragungsArtEnum.Smtp,
            LizenzNummer = KonfigurationGesamt.Lizenznummer,
            ProxyKonfiguration = KonfigurationGesamt.ProxyKonfiguration,
          },
          AntragsFormulare = new List<AntragsFormular>(),
          ZertifikatKopieGueltigBis = zertifikatsQuelle?.ZertifizierungsAntrag.ZertifikatGueltigBis
        };

        // Taken from the global Crypt settings before any of the prefilling below.
        zertifikatBeantragen.Zertifikat.ZertifizierungsAntrag.VerschluesselungsVerfahren = FunktionenCore.FunktionenCore.Crypt.VerschluesselungsVerfahren;

        // For Smtp the settings object is created if missing and limited to one connection send
        // attempt.
        if (zertifikatBeantragen.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Smtp)
        {
          if (zertifikatBeantragen.Zertifikat.SmtpEinstellungen == null)
          {
            zertifikatBeantragen.Zertifikat.SmtpEinstellungen = new Smtp.Smtp();
          }

          zertifikatBeantragen.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = 1;
        }

        zertifikatBeantragen.Zertifikat.TestEmailAdresse.Adresse = KonfigurationGesamt.DefaultWerte.TestEmailAdresse.Adresse;

        // Uses the name of the first PKCS#12 trust center entry flagged for certification
        // requests. If no entry matches, TrustCenterName keeps its initial value.
        foreach (var trustCenterEintrag in KonfigurationGesamt.DefaultWerte.TrustCenterEintraege.Where(trustCenterEintrag => trustCenterEintrag.Verschluesselungsart == VerschluesselungsverfahrenEnum.Pkcs12 && trustCenterEintrag.TrustCenterNameFuerZertifizierungAntrag))
        {
          zertifikatBeantragen.Zertifikat.TrustCenterName = trustCenterEintrag.TrustCenterName;
          break;
        }

        zertifikatBeantragen.Zertifikat.TrustCenter.Id = KonfigurationGesamt.DefaultWerte.TrustCenter.Id;
        zertifikatBeantragen.Zertifikat.TrustCenter.EmailAdresse.Adresse = KonfigurationGesamt.DefaultWerte.TrustCenter.EmailAdresse.Adresse;

        // Sources are tried in order: a user data file from the program arguments, then the source
        // certificate, then the registration. The first two fail with OhneKomunikation. The
        // registration is used only when prefilling is wanted and the update server requires
        // registration, and its error is also shown in dialog mode. If no source applies, the
        // request starts without prefilled data.
        if (!string.IsNullOrEmpty(ProgrammArgumente.AnwenderDatDatei))
        {
          zertifikatBeantragen.DatenVonAnwenderDat = true;

          if (!TrageWerteVonQuelleEin(ref zertifikatBeantragen, KonfigurationGesamt.AnwenderDaten.Zertifikat, out fehler))
          {
            ProgrammLogger.Warn(fehler);
            return (int)ProgrammRueckgabe.OhneKomunikation;
          }
        }
        else if (zertifikatsQuelle != null)
        {
          zertifikatBeantragen.DatenVonZertifikat = true;

          if (!TrageWerteVonQuelleEin(ref zertifikatBeantragen, zertifikatsQuelle, out fehler))
          {
            ProgrammLogger.Warn(fehler);
            return (int)ProgrammRueckgabe.OhneKomunikation;
          }
        }
        else if(zertifikatsDatenVorbelegen && KonfigurationGesamt.UpdateServer.RegistrierungErforderlich && !TrageWerteVonRegistrierungEin(ref zertifikatBeantragen, out fehler))
        {
          ProgrammLogger.Warn(fehler);

          if (ProgrammArgumente.DialogModus)
          {
            MsgBox.Show(fehler, ProgrammTitel, TaskDialogCommonIcon.Warning, "Zertifikat beantragen", fehler);
          }

          return (int)ProgrammRueckgabe.OhneKomunikation;
        }

        // ostcAntrag is created from the request before its form list is filled, and the OSTC and
        // backup forms below receive callbacks from it.
        var ostcAntrag = new AntragsDaten(zertifikatBeantragen);

        // Each entry's position in the list must equal its AntragsFormularEnum value, because the
        // unattended loop indexes the list by (int)FormularIndex and casts positions back to the
        // enum. The two entries with a null form are placeholders, skipped there and when
        // disposing.
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragIntroForm(), Index = AntragsFormularEnum.Intro });

        // The shipping-method page depends on the variant: VersandArtAgForm for Dakota_AG,
        // VersandArtLeForm otherwise.
        zertifikatBeantragen.AntragsFormulare.Add(ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.Dakota_AG ? new AntragsFormular { Formular = new VersandArtLeForm(), Index = AntragsFormularEnum.VersandArtAuswaehlen } : new AntragsFormular { Formular = new VersandArtAgForm(), Index = AntragsFormularEnum.VersandArtAuswaehlen });

        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = AntragsFormularEnum.VersandArtKonfigurieren });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = null, Index = AntragsFormularEnum.ErsatzVerfahrenKonfigurieren });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragFirmaForm(), Index = AntragsFormularEnum.Firma });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragAnsprechpartnerForm(), Index = AntragsFormularEnum.AnsprechPartner });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragKennwortForm(), Index = AntragsFormularEnum.Kennwort });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragZusammenFassungForm(), Index = AntragsFormularEnum.ZusammenFassung });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragSchluesselForm(), Index = AntragsFormularEnum.Schluessel });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragOstcSendenForm(ostcAntrag.FuelleProxyAntrag), Index = AntragsFormularEnum.OstcVersenden });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragVersandErfolgreichForm(), Index = AntragsFormularEnum.VersandErfolgreich });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new DatenSicherungForm(ostcAntrag.SicherungsVerzeichnisTextChangedAntrag), Index = AntragsFormularEnum.Sicherung });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragOstcBestaetigenForm(ostcAntrag.FuelleProxyAntrag), Index = AntragsFormularEnum.OstcBestaetigen });
        zertifikatBeantragen.AntragsFormulare.Add(new AntragsFormular { Formular = new AntragFertigForm(), Index = AntragsFormularEnum.Fertig });

        zertifikatBeantragen.FormularIndex = AntragsFormularEnum.Intro;

        ostcAntrag.AssistentFormular = new AssistentForm(ostcAntrag);

        // The unattended run happens only when the data came from the user data file and that file
        // does not ask for dialog mode. Every real form after Intro is filled and checked in
        // order. The first failing check switches the program to dialog mode, leaves FormularIndex
        // on that form and falls through to showing the wizard.
        if (zertifikatBeantragen.DatenVonAnwenderDat && !KonfigurationGesamt.AnwenderDaten.DialogModus)
        {
          ostcAntrag.DialogModus = false;

          for (var i = (int)zertifikatBeantragen.FormularIndex + 1; i < zertifikatBeantragen.AntragsFormulare.Count; i++)
          {
            if (zertifikatBeantragen.AntragsFormulare[i].Formular != null)
            {
              zertifikatBeantragen.FormularIndex = (AntragsFormularEnum)i;

              ostcAntrag.FuelleFormular();

              if (!ostcAntrag.PruefeFormular())
              {
                ProgrammArgumente.DialogModus = true;
                ProgrammArgumente.ExecuteModus = false;
                ProgrammArgumente.OleModus = false;
                break;
              }
            }
          }

          // Returns 0 only if the wizard result is already OK after the loop. Otherwise the wizard
          // is shown interactively below.
          if (ostcAntrag.AssistentFormular.FormularErgebnis == DialogResult.OK)
          {
            ProgrammLogger.Info("ZertifizierungsAntragStellen: DatenVonAnwenderDat ok");
            return 0;
          }
        }

        ostcAntrag.DialogModus = true;
        ostcAntrag.AssistentFormular.ShowDialog();

        // The result is read before the wizard is closed and disposed. Afterwards every non-null
        // form in the list is disposed as well.
        var resultAssistentFormular = ostcAntrag.AssistentFormular.FormularErgebnis;

        ostcAntrag.AssistentFormular.Close();
        ostcAntrag.AssistentFormular.Dispose();

        foreach (var antragsFormular in zertifikatBeantragen.AntragsFormulare.Where(antragsFormular => antragsFormular.Formular != null)) antragsFormular.Formular.Dispose();

        if (resultAssistentFormular == DialogResult.OK)
        {
          ProgrammLogger.Info("ZertifizierungsAntragStellen: ZertifikatBeantragt");
          return (int)ProgrammRueckgabe.OhneFehler;
        }

       // Ignore also counts as success, and the log entry records it as a backup that was read in.
       if (resultAssistentFormular == DialogResult.Ignore)
       {
          ProgrammLogger.Info("ZertifizierungsAntragStellen: SicherungEingelesen");
          return (int)ProgrammRueckgabe.OhneFehler;
       }
      
        // Any other result counts as an aborted request. A certificate directory that was already
        // created is removed, first through LoescheZertifikat and then as a directory. Either
        // failure is only logged, and the method still returns UnkonfiguriertGesetzt.
        if (ostcAntrag.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis != null && Directory.Exists(ostcAntrag.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis))
        {
          if (!new Zertifikate(FunktionenCore.FunktionenCore.Konfiguration) { ProxyKonfiguration = KonfigurationGesamt.ProxyKonfiguration }.LoescheZertifikat(ostcAntrag.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, out var fehlerMeldung))
          {
            ProgrammLogger.Warn(fehlerMeldung);
          }

          if (!Helper.Helper.DeleteDirectory(ostcAntrag.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis, true, out fehlerMeldung))
          {
            ProgrammLogger.Warn(fehlerMeldung);
          }
          else
          {
            ProgrammLogger.Info(string.Format(FormatProvider, "\"{0}\" wurde gelöscht", ostcAntrag.ZertifikatBeantragen.Zertifikat.ZertifikatsVerzeichnis));
          }
        }

        ProgrammLogger.Info("ZertifizierungsAntragStellen: Unkonfiguriert");
        return (int)ProgrammRueckgabe.UnkonfiguriertGesetzt;
      }
    }
  }
}
