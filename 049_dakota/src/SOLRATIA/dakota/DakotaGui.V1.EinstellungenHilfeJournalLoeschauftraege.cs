/*
 * Covers four parts of the main window: the settings dialog's unsaved-change check, the help
 * overview, the journal summary, and the list of deletion orders. DatenGeaendert compares each
 * settings page's controls with the stored values in FunktionenCore.KonfigurationGesamt. Hilfe
 * resolves the program directory once per display and keeps it for its two ribbon click handlers,
 * which open the manual or the contacts text from that directory. Journal creates its overview
 * form, gathers counts from four helper objects and writes a marked-up summary into the form's
 * label, with different wording for the BASIS_DAEV variant. Loeschauftraege shows its form with
 * the ribbon buttons disabled, reads the entries, and wires events only after a successful read;
 * the IgnoriereEreignis flag stops check-box changes made in code from re-entering the "select
 * all" handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Solratia.dakota.Crypt;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Variante;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Drucken;
using Solratia.dakota.Helper;
using Solratia.dakota.KundenServer;
using Solratia.dakota.Mapi;
using Solratia.dakota.Ostc;
using Solratia.dakota.ProgArg;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Registrierung;
using Solratia.dakota.Smtp;
using Solratia.dakota.VerschlWort;
using C1.Win.C1List;
using Solratia.dakota.Views;
using static Solratia.dakota.DakotaConstant;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.Kommunikation.Proxy;
using Trace = Solratia.Common.Tracing.Trace;
using Solratia.dakota.VerzeichnisAusgabe;
using DakotaHelper = Solratia.dakota.Helper.Helper;
using System.Diagnostics;
using Solratia.StammdatenServer.Core;
using Solratia.dakota.ZertifizierungsAntrag;
using Solratia.dakota.Bdrs;

namespace Solratia.dakota
{
  public partial class DakotaGui
  {
    #region Einstellungen



    /// <summary>
    /// Enthält die Formulare des Einstellungsdialogs
    /// </summary>
    private partial class EinstellungsFormulare
    {
      /// <summary>
      /// The signature matches an EventHandler so this can be attached to a control event. Each
      /// time it fires, a new ProxyEinstellung with DialogModus set fills the proxy fields of
      /// EinstellungenHauptFormular.
      /// </summary>
      public void FuelleProxyEinstellung(object sender, EventArgs e)
      {
        new ProxyEinstellung { DialogModus = true }.FuelleProxyFormular(EinstellungenHauptFormular);
      }

      /// <summary>
      /// Sind Daten geändert.
      /// </summary>
      internal bool DatenGeaendert
      {
        // Walks every EinstellungsBereich value and ORs together per-control comparisons between
        // form values and stored configuration. A page whose Formulare entry is null or of another
        // form type fails the `is` check and counts as unchanged. The loop stops after the first
        // page that reports a difference, so later pages are not read once the answer is known.
        get
        {
          // Stays false when every page is unchanged or skipped, so an empty or unmatched page set
          // means "nothing to save".
          bool dateiGeaendert = false;

          // Jede Seite im Einstellungsdialog prüfen
          foreach (EinstellungsBereich current in Enum.GetValues(typeof(EinstellungsBereich)))
          {
            // Enum values without a case here are never checked and cannot make the result true.
            switch (current)
            {
              case EinstellungsBereich.Allgemein:
                // Formulare is indexed by the enum's integer value, so the list position of each
                // page must follow the enum order.
                if (Formulare[(int)current].Formular is EinstellungenAllgemeinForm formularAllgemein)
                {
                  dateiGeaendert |= formularAllgemein.chkEmailStandardProgramm.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen;
                  dateiGeaendert |= formularAllgemein.chkVerzeichnisAusgabe.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe;
                  dateiGeaendert |= formularAllgemein.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen;
                  dateiGeaendert |= formularAllgemein.chkKurzprotokollBegrenzen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen;
                  dateiGeaendert |= formularAllgemein.udKurzprotokollMaximaleAnzahl.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl;
                  dateiGeaendert |= formularAllgemein.udKurzprotokollRestAnzahl.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl;
                  // Ordinal case-insensitive comparison: "C:\Img" and "c:\IMG" count as equal,
                  // while a trailing backslash on only one side counts as a change.
                  dateiGeaendert |= String.Compare(formularAllgemein.txtImgVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis.IfEmpty(string.Empty), StringComparison.OrdinalIgnoreCase) != 0;
                }
                break;

              case EinstellungsBereich.Verschluesseln:
                if (Formulare[(int)current].Formular is EinstellungenVerschluesselnForm formularVerschluesselnForm)
                {
                  dateiGeaendert |= String.Compare(formularVerschluesselnForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, StringComparison.OrdinalIgnoreCase) != 0;
                  // This check box is the inverse of the stored flag. Example: DateienArchivieren
                  // is true and the box is unchecked, so false != !true gives false != false,
                  // which is no change.
                  dateiGeaendert |= formularVerschluesselnForm.chkNichtArchivieren.Checked != !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren;
                  dateiGeaendert |= formularVerschluesselnForm.chkArchivLoeschen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen;
                  dateiGeaendert |= formularVerschluesselnForm.udArchivLoeschenTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach;
                  dateiGeaendert |= formularVerschluesselnForm.chkBcc.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden;
                  // The recipient text is compared only while the BCC box is checked. Unchecking
                  // it is already caught by the flag comparison just above.
                  if (formularVerschluesselnForm.chkBcc.Checked)
                  {
                    // Joins the stored addresses with ";" and no spaces. Stored "a@x" and "b@y"
                    // give "a@x;b@y". The text "A@X;b@y" matches because case is ignored, but
                    // "a@x; b@y" counts as changed.
                    StringBuilder blindkopienEmpfaenger = new StringBuilder(string.Empty);
                    foreach (EmailAdresse email in FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger)
                    {
                      // The separator goes before every address except the first, so no leading or
                      // trailing ";" is produced. With an empty list the result is "".
                      if (blindkopienEmpfaenger.Length > 0)
                      {
                        blindkopienEmpfaenger.Append(";");
                      }
                      blindkopienEmpfaenger.Append(email.Adresse);
                    }
                    dateiGeaendert |= String.Compare(formularVerschluesselnForm.txtBcc.Text, blindkopienEmpfaenger.ToString(), StringComparison.OrdinalIgnoreCase) != 0;
                  }
                }
                break;

              case EinstellungsBereich.Entschluesseln:
                if (Formulare[(int)current].Formular is EinstellungenEntschluesselnForm formularEntschluesselnForm)
                {
                  dateiGeaendert |= String.Compare(formularEntschluesselnForm.txtEingangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, StringComparison.OrdinalIgnoreCase) != 0;
                  dateiGeaendert |= String.Compare(formularEntschluesselnForm.txtAusgangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, StringComparison.OrdinalIgnoreCase) != 0;
                  dateiGeaendert |= formularEntschluesselnForm.chkVsNrVerarbeiten.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei;
                  dateiGeaendert |= formularEntschluesselnForm.chkVsNrAnzeigen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
                }
                break;

              case EinstellungsBereich.StammdatenUpdate:
                if (Formulare[(int)current].Formular is EinstellungenStammdatenUpdateForm formularStammdatenUpdateForm)
                {
                  // Three radio buttons map onto two stored flags. optHinweis is expected checked
                  // only when both flags are false. Example: StammdatenupdateBeimProgrammstart
                  // false and HinweisAufStammdatenupdateDeaktiviert false give an expected true.
                  dateiGeaendert |= formularStammdatenUpdateForm.optHinweis.Checked != (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert);
                  dateiGeaendert |= formularStammdatenUpdateForm.optAutomatischDurchfuehren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart;
                  dateiGeaendert |= formularStammdatenUpdateForm.optDeaktivieren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                  // The reminder interval is compared only when the stored state is "hint" mode,
                  // whatever option is now selected. A changed interval after switching modes is
                  // therefore caught by the radio comparisons instead.
                  if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
                  {
                    dateiGeaendert |= formularStammdatenUpdateForm.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage;
                  }
                }
                break;

              case EinstellungsBereich.Kommunikationsserver:
                // The communication server page is checked for every variant except BASIS.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante != DakotaVariante.BASIS)
                {
                  if (Formulare[(int)current].Formular is EinstellungenKommunikationsserverForm formularKommunikationsserverForm)
                  {
                    dateiGeaendert |= String.Compare(formularKommunikationsserverForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, StringComparison.OrdinalIgnoreCase) != 0;
                    // Enumerates all server types but keeps only GKV and DSRV. GetIndex maps each
                    // type to its slot in ExtraServer, and that slot supplies the stored values
                    // compared below.
                    foreach (DakotaConstant.Extra.ExtraServerType extraServerType in ((DakotaConstant.Extra.ExtraServerType[])(Enum.GetValues(typeof(DakotaConstant.Extra.ExtraServerType)))).Where(item => item == DakotaConstant.Extra.ExtraServerType.GKV || item == DakotaConstant.Extra.ExtraServerType.DSRV))
                    {
                      // Einstellungen GKV-KOM und Datenstelle der Rentenversicherung
                      int index = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(extraServerType);
                      switch (extraServerType)
                      {
                        // Only the GKV entry has a timeout, read from the track bar. Both server
                        // types compare their automatic acknowledgement flag.
                        case DakotaConstant.Extra.ExtraServerType.GKV:
                          dateiGeaendert |= formularKommunikationsserverForm.trbTimeOut.Value != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].Timeout;
                          dateiGeaendert |= formularKommunikationsserverForm.chkGkvKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch;
                          break;
                        case DakotaConstant.Extra.ExtraServerType.DSRV:
                          dateiGeaendert |= formularKommunikationsserverForm.chkDsrvKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch;
                          break;
                      }
                    }

                    // These options are only compared in expert mode, so outside it their controls
                    // never mark the dialog as changed.
                    if (ExpertenModus)
                    {
                      dateiGeaendert |= formularKommunikationsserverForm.chkGenStatusAbfrage.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart;
                      dateiGeaendert |= formularKommunikationsserverForm.chkFileProof.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                      // The day count is compared only when the saved file check flag is on,
                      // whatever the checkbox now shows.
                      if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien)
                      {
                        dateiGeaendert |= (int)formularKommunikationsserverForm.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls;
                      }
                    }
                  }
                }
                break;

              case EinstellungsBereich.Sicherung:
                if (Formulare[(int)current].Formular is EinstellungenSicherungForm formularSicherungForm)
                {
                  // The backup directory comparison ignores case, like the other directory checks.
                  dateiGeaendert |= String.Compare(formularSicherungForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup, StringComparison.OrdinalIgnoreCase) != 0;
                  dateiGeaendert |= formularSicherungForm.chkArchiv.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                  // optHinweis is expected to be the inverse of HinweisAufBackupDeaktiviert, and
                  // optDeaktivieren is expected to equal it.
                  dateiGeaendert |= formularSicherungForm.optHinweis.Checked != !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                  dateiGeaendert |= formularSicherungForm.optDeaktivieren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                  // The backup interval is compared only when the stored configuration has the
                  // backup hint active.
                  if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert)
                  {
                    dateiGeaendert |= formularSicherungForm.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen;
                  }
                }
                break;

              case EinstellungsBereich.WeitereEinstellungen:
                // The whole page is checked only in expert mode.
                if (ExpertenModus)
                {
                  if (Formulare[(int)current].Formular is EinstellungenWeitereForm formularWeitereForm)
                  {
                    dateiGeaendert |= String.Compare(formularWeitereForm.txtProtokollVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, StringComparison.OrdinalIgnoreCase) != 0;
                    dateiGeaendert |= String.Compare(formularWeitereForm.txtVersandVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand, StringComparison.OrdinalIgnoreCase) != 0;

                    // `as` yields null when nothing is selected or the item is not a Zeichensatz.
                    // The null-conditional then gives a null Wert, and the character set
                    // comparison is skipped, so an empty selection never counts as a change.
                    Zeichensatz selectedItem = formularWeitereForm.cboZeichensatz.SelectedItem as Zeichensatz;
                    string zeichensatz = selectedItem?.Wert;
                    
                    if (!String.IsNullOrWhiteSpace(zeichensatz))
                    {
                      dateiGeaendert |= String.Compare(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei, zeichensatz, StringComparison.OrdinalIgnoreCase) != 0;
                    }

                    // The two menu visibility options are compared only for the BASIS_DAEV
                    // variant.
                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.BASIS_DAEV)
                    {
                      dateiGeaendert |= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen != formularWeitereForm.chkStatusabfrageErstellenImMenueAnzeigen.Checked;
                      dateiGeaendert |= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen != formularWeitereForm.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked;
                    }
                  }
                }
                break;
            }
            // Exits the page loop early once any difference is found. The remaining pages do not
            // affect the result.
            if (dateiGeaendert)
            {
              break;
            }
          }
          return dateiGeaendert;
        }
      }

      /// <summary>
      /// Beinhaltet die Zeichensätze
      /// </summary>
      private class Zeichensatz
      {
        /// <summary>
        /// An immutable entry for the character set combo box. Wert is the value compared with
        /// ZeichensatzAuftragssatzdatei in DatenGeaendert; Beschreibung and Idx are only stored
        /// here.
        /// </summary>
        public Zeichensatz(string beschreibung, string wert, int idx)
        {
          Beschreibung = beschreibung;
          Wert = wert;
          Idx = idx;
        }

        internal string Beschreibung { get; }

        internal string Wert { get; }

        internal int Idx { get; }
      }
    }
    #endregion

    #region Hilfe

    /// <summary>
    /// Enthält die Hilfe
    /// </summary>
    private class Hilfe
    {
      /// <summary>
      /// Variable für den Programmpfad
      /// </summary>
      private string ProgrammPfad { get; set; }

      /// <summary>
      /// Hilfsformular
      /// </summary>
      private HilfeUebersichtForm HilfeUebersichtFormular { get; set; }
      
      /// <summary>
      /// Handbuch im Programmverzeichnis anzeigen
      /// </summary>
      public void UebersichtAnzeigen()
      {
        // The path is stored for later use because both click handlers read it. A non-empty
        // programmPfadStatus signals that resolving the path failed.
        this.ProgrammPfad = FunktionenCore.ProgrammPfad(FunktionenCore.ProgrammArgumente.DakotaVariante, out string programmPfadStatus);

        // Pfad konnte nicht ermittelt werden. Fehler anzeigen
        if (!String.IsNullOrWhiteSpace(programmPfadStatus))
        {
          // Test zeigen
          FunktionenCore.ProgrammLogger.Warn(programmPfadStatus);
          // The warning does not stop the method, so the overview form is still built and shown
          // after a failed path lookup.
          string message = String.Format(FormatProvider, "Das Programmverzeichnis kann nicht ermittelt werden! {0}", programmPfadStatus);
          MsgBox.Show(this.HilfeUebersichtFormular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", message);
        }

        // Kein Pfad zu Verzeichnissen eingerichtet. Pfad ist vermtulich leer.
        if (String.IsNullOrWhiteSpace(this.ProgrammPfad))
        {
          MsgBox.Show(this.HilfeUebersichtFormular, "Das Programmverzeichnis enthält keinen Wert! {0}", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", "Das Programmverzeichnis enthält keinen Wert! {0}");
        }

        // Formular Hilfe öffnen
        this.HilfeUebersichtFormular = new HilfeUebersichtForm
        {
          lblInfo =
          {
            Text = String.Format(FormatProvider, "<b>{0} Hilfe</b><br><br>Zeigen Sie sich die Kontakte Ihres Softwarehaus an, öffnen Sie das Benutzerhandbuch von {0} oder lassen Sie sich die Programminformation anzeigen.<br><br>Im Supportfall erzeugen Sie eine Analysedatei, um Ihrem Softwarehaus Ihre Konfiguration mitzuteilen.",
                Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante))
          }
        };

        // Klick Ereignisse
        DakotaGui.Hauptformular.ribHilfeKontakte.Click -= this.HilfeKontakteClick;
        // Removing each handler before adding it keeps one subscription per ribbon button, even
        // when the overview is opened repeatedly. Removing a handler that is not attached has no
        // effect on a .NET event.
        DakotaGui.Hauptformular.ribHilfeKontakte.Click += this.HilfeKontakteClick;
        DakotaGui.Hauptformular.ribHilfeHandbuch.Click -= this.HilfeHandbuchClick;
        DakotaGui.Hauptformular.ribHilfeHandbuch.Click += this.HilfeHandbuchClick;

        // Formular im Hauptfenster anzeigen
        DakotaGui.SetzeFormularInHauptPanel(this.HilfeUebersichtFormular);
      }
      
      /// <summary>
      /// Hilfe Handbuch anzeigen
      /// </summary>
      private void HilfeHandbuchClick(object sender, EventArgs e)
      {
        // The variable is assigned only inside the try block. The catch block returns, so datei is
        // definitely assigned when the existence check runs.
        string datei;

        // Pfad zum Handbuch ermitteln
        try
        {
          // Path.Combine throws when ProgrammPfad is null or contains invalid path characters.
          // Such a failure ends up in the catch below as a warning instead of an exception.
          datei = Path.Combine(this.ProgrammPfad, "Handbuch.pdf");
        }
        catch (Exception exception)
        {
          FunktionenCore.ProgrammLogger.Warn(exception.Message);
          string strStatus = String.Format(FormatProvider, "Das Handbuch kann nicht angezeigt werden! {0}", exception.Message);
          MsgBox.Show(this.HilfeUebersichtFormular, strStatus, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", strStatus);
          return;
        }

        // Ist Datei vorhanden
        if (!File.Exists(datei))
        {
          // Nein, Test zeigen
          MsgBox.Show(this.HilfeUebersichtFormular, "Das Handbuch befindet sich nicht im Programmverzeichnis!", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Handbuch anzeigen", "Das Handbuch befindet sich nicht im Programmverzeichnis!");
        }
        else
        {
          // Any exception from starting the file is logged and shown as a warning rather than
          // propagating to the ribbon click.
          try
          {
            // Ja, Datei starten
            Process.Start(datei);
          }
          catch (Exception exception)
          {
            FunktionenCore.ProgrammLogger.Warn(exception.Message);
            string strStatus = String.Format(FormatProvider, "Das Handbuch kann nicht angezeigt werden! {0}", exception.Message);
            MsgBox.Show(this.HilfeUebersichtFormular, strStatus, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Handbuch anzeigen", strStatus);
          }
        }
      }

      /// <summary>
      /// Hilfe Kontakte anzeigen
      /// </summary>
      private void HilfeKontakteClick(object sender, EventArgs e)
      {
        // Sollte der Pfad einen Fehler enthalten, dann wird die Routine verlassen.
        if (String.IsNullOrWhiteSpace(this.ProgrammPfad))
        {
          // An empty or whitespace path ends the handler without any message or dialog.
          return;
        }

        // kontakte starts empty, so if reading fails the contacts dialog still opens, with an
        // empty label.
        string strStatus = String.Empty;
        string kontakte = String.Empty;
        try
        {
          // LiesTextDatei reports problems through strStatus, where a non-empty value means
          // failure. Thrown exceptions are handled separately in the catch, which shows a message
          // but writes no log entry.
          kontakte = FunktionenCore.LiesTextDatei(Path.Combine(this.ProgrammPfad, "Kontakte.txt"), out strStatus);
          if (!String.IsNullOrWhiteSpace(strStatus))
          {
            // Test zeigen
            FunktionenCore.ProgrammLogger.Warn(strStatus);
            string message = String.Format(FormatProvider, "Die Kontakte können nicht gelesen werden! {0}", strStatus);
            MsgBox.Show(this.HilfeUebersichtFormular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", message);
          }
        }
        catch (Exception exception)
        {
          string message = String.Format(FormatProvider, "Die Kontakte können nicht gelesen werden! {0}", exception.Message);
          MsgBox.Show(this.HilfeUebersichtFormular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Programmverzeichnis ermitteln", message);
        }

        // Kontakte mitteilen
        new HilfeKontakteForm
        {
          // The contacts dialog is modal and owned by the help overview form.
          lblInfo =
          {
            Text = kontakte
          }
        }.ShowDialog(this.HilfeUebersichtFormular);
      }
    }
    #endregion

    #region Journal

    /// <summary>
    /// Enthält das Journal
    /// </summary>
    private class Journal
    {
      /// <summary>
      /// Journal anzeigen
      /// </summary>
      public void Anzeigen()
      {
        // The wait cursor covers the file counting done while building the summary and is reset at
        // the end of the method.
        DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

        // The form must exist before AktualisiereInfoText runs, because that method writes into
        // the form's label and passes the form to Sendearchiv.
        JournalUebersichtFormular = new JournalUebersichtForm();

        // Felder des Formulares füllen
        this.AktualisiereInfoText();

        // Zeige Formular im Hauptfenster an
        DakotaGui.SetzeFormularInHauptPanel(this.JournalUebersichtFormular);
        
        DakotaGui.Hauptformular.Cursor = Cursors.Default;
      }

      /// <summary>
      /// Werte der Journalübersicht erfassen
      /// </summary>
      private void AktualisiereInfoText()
      {
        this.JournalUebersichtFormular.Cursor = Cursors.WaitCursor;

        // Four helper objects supply the figures, and each one is created fresh on every refresh,
        // so the counts reflect the current file state.
        long anzahlLoeschDateien = this.ErmittleAnzahlDerLoeschAuftraege();
        long anzahlErgebnisdateien = ErmittleAnzahlDerErgebnisdateien();
        // One call returns three values: the number of archived files, the number of
        // insurance-number files, and the total archive size in bytes, which FormatiereBytes later
        // formats.
        this.ErmittleWerteDesArchivVerzeichnisses(out var anzahlArchivDateien, out var anzahlVsNrDatein, out var groesseArchivDateien);
        long anzahlRueckmDateien = ErmittleAnzahlDerRueckgemeldetenDateien();

        // Anzeige Bestätiger
        if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.BASIS_DAEV)
        {
          // The label text uses markup (<b>, <br>, <a href>), and the link target is the active
          // certificate's directory. The BASIS_DAEV variant lists five kinds of files; the other
          // variants list two.
          this.JournalUebersichtFormular.lblInfo.Text = String.Format(FormatProvider, "<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{0}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>",
            FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis);
          // {0:#,0} inserts group separators according to FormatProvider. For example, 1234
          // becomes "1,234" or "1.234" depending on the provider. The two word forms passed
          // alongside let the wording follow the count.
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} {1} mit Versicherungsnummern,<br><br>", anzahlVsNrDatein,
            anzahlVsNrDatein.GetSingularPlural("Datei", "Dateien"));
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} {1} mit Rückmeldungen der Kassen, Berufsständischen Versorgungseinrichtungen und Sozialversicherungsträger,<br><br>", anzahlRueckmDateien,
            anzahlRueckmDateien.GetSingularPlural("Datei", "Dateien"));
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} {1}, die noch nicht versandt wurden,<br><br>", anzahlLoeschDateien,
            anzahlLoeschDateien.GetSingularPlural("Löschauftrag", "Löschaufträge"));
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} {1} und <br><br>", anzahlErgebnisdateien,
            anzahlErgebnisdateien.GetSingularPlural("Ergebnisdatei", "Ergebnisdateien"));
          // The final sentence needs three count-dependent choices: the file noun, the formatted
          // size, and the verb form ("belegt" or "belegen").
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} verschlüsselte {1} im Sendearchiv, die {2} Speicherplatz {3}.<br><br>",
            anzahlArchivDateien, anzahlArchivDateien.GetSingularPlural("Datei", "Dateien"), DakotaHelper.FormatiereBytes(groesseArchivDateien),
            anzahlArchivDateien.GetSingularPlural("belegt", "belegen"));
        }
        else
        {
          this.JournalUebersichtFormular.lblInfo.Text = String.Format(FormatProvider, "<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{0}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>",
            FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis);
          // In the non-DAEV variants, the count from Rueckmeldungen is shown as decrypted files,
          // not as returned files.
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} entschlüsselte {1},<br><br>", anzahlRueckmDateien,
            anzahlRueckmDateien.GetSingularPlural("Datei", "Dateien"));
          this.JournalUebersichtFormular.lblInfo.Text += String.Format(FormatProvider, "- {0:#,0} verschlüsselte {1} im Sendearchiv, die {2} Speicherplatz {3}.<br><br>",
            anzahlArchivDateien, anzahlArchivDateien.GetSingularPlural("Datei", "Dateien"), DakotaHelper.FormatiereBytes(groesseArchivDateien),
            anzahlArchivDateien.GetSingularPlural("belegt", "belegen"));
        }

        this.JournalUebersichtFormular.Cursor = Cursors.Default;

      }

      /// <summary>
      /// Creates a new Loeschauftraege only to count the pending deletion orders. Nothing is shown
      /// by this call.
      /// </summary>
      private long ErmittleAnzahlDerLoeschAuftraege()
      {
        Loeschauftraege loeschauftraege = new Loeschauftraege();
        return loeschauftraege.ErmittleAnzahlDerLoeschAuftraege();
      }

      private static long ErmittleAnzahlDerErgebnisdateien()
      {
        ErgebnisDateien ergebnisDateien = new ErgebnisDateien();
        return ergebnisDateien.ErmittleAnzahlDerErgebnisdateien();
      }

      /// <summary>
      /// Passes the journal form to Sendearchiv and forwards its three out values unchanged.
      /// </summary>
      private void ErmittleWerteDesArchivVerzeichnisses(out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien)
      {
        Sendearchiv sendearchiv = new Sendearchiv();
        sendearchiv.ErmittleWerteDesArchivVerzeichnisses(this.JournalUebersichtFormular, out anzahlArchivDateien, out anzahlVsNrDatein, out groesseArchivDateien);
      }

      private static long ErmittleAnzahlDerRueckgemeldetenDateien()
      {
        Rueckmeldungen rueckmeldungen = new Rueckmeldungen();
        return rueckmeldungen.ErmittleAnzahlDerRueckgemeldetenDateien();
      }

      #region Eigenschaften

      /// <summary>
      /// Set in Anzeigen before AktualisiereInfoText runs, because both the label and Sendearchiv
      /// depend on it.
      /// </summary>
      private JournalUebersichtForm JournalUebersichtFormular { get; set; }

      #endregion
    }
    #endregion

    #region Löschaufträge

    /// <summary>
    /// Enthält die Löschaufträge
    /// </summary>
    public partial class Loeschauftraege
    {
      /// <summary>
      /// Löschaufträge anzeigen
      /// </summary>
      public void Anzeigen()
      {
        // Order matters: the form is created first because SetzeLoeschAuftraege selects it and
        // fills its list. The cursor set here is reset inside SetzeLoeschAuftraege on both the
        // success and the failure path.
        DakotaGui.Hauptformular.Cursor = Cursors.WaitCursor;

        this.LoeschAuftraegeFormular = new LoeschAuftraegeForm();

        // Buttons Löschen und Senden bis zur Auswahl durch den Benutzer deaktivieren
        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
        // Both buttons start disabled. They are enabled only by the selection handlers once at
        // least one entry is checked.
        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;

        // Menüsreiter Löschaufträge anzeigen
        DakotaGui.Hauptformular.ribLoeschauftraege.Visible = true;

        // Reads and fills the list before the tab is selected and the form is placed, so the user
        // first sees a populated view.
        this.SetzeLoeschAuftraege();

        DakotaGui.Hauptformular.SelectTab(DakotaGui.Hauptformular.ribLoeschauftraege);

        // Zeige Formular im Hauptfenster an
        DakotaGui.SetzeFormularInHauptPanel(this.LoeschAuftraegeFormular);
      }

      /// <summary>
      /// Löschaufträge einlesen und anzeigen
      /// </summary>
      private void SetzeLoeschAuftraege()
      {
        // Focus auf Formular
        this.LoeschAuftraegeFormular.Select();

        // The entries land directly in the _loeschauftragEintraege field through the out
        // parameter. On failure the user sees strStatus, the controls are disabled, and no events
        // are wired for this form.
        if (!this.LiesLoeschauftragEintraege(out this._loeschauftragEintraege, out string strStatus))
        {
          DakotaGui.Hauptformular.Cursor = Cursors.Default;
          MsgBox.Show(MessageBoxIcon.Warning, strStatus, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Löschaufträge anzeigen", strStatus);

          // Buttons deaktivieren
          this.DisableControls();

          return;
        }

        // Löschaufträge anzeigen
        this.FuelleLoeschAuftragsListe();

        #region Ereignisse

        // Events are wired only after a successful read. A failed read therefore leaves the list
        // and the buttons inert.
        this.SetzeEreignisse();

        #endregion
        
        DakotaGui.Hauptformular.Cursor = Cursors.Default;

        // Focus auf Einträge
        this.LoeschAuftraegeFormular.listEintraege.Select();
      }

      /// <summary>
      /// Buttons deaktivieren
      /// </summary>
      private void DisableControls()
      {
        // Check Alle aus
        this.IgnoriereEreignis = true;
        // The flag is raised around this assignment so that AuswahlAlleCheckStateChanged returns
        // at once instead of reprocessing every row.
        this.LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
        this.IgnoriereEreignis = false;

        // Buttons deaktivieren
        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
        // After a failed read, the "select all" box and the list are disabled together with the
        // ribbon buttons.
        this.LoeschAuftraegeFormular.chkAlle.Enabled = false;
        this.LoeschAuftraegeFormular.listEintraege.Enabled = false;
      }

      /// <summary>
      /// Ereignisse setzen
      /// </summary>
      private void SetzeEreignisse()
      {
        // Senden 
        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Click -= this.LoeschAuftraegeSendenClick;
        // The same remove-then-add pattern as in the help overview keeps one click subscription
        // per ribbon button when the view is opened again.
        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Click += this.LoeschAuftraegeSendenClick;

        // Löschen 
        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Click -= this.LoeschAuftraegeLoeschenClick;
        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Click += this.LoeschAuftraegeLoeschenClick;

        this.LoeschAuftraegeFormular.listEintraege.CellChecked += this.EintragCellChecked;
        this.LoeschAuftraegeFormular.listEintraege.MouseClick -= this.EintragClick;
        // The mouse click handler is also removed before it is added, so repeated calls leave one
        // subscription.
        this.LoeschAuftraegeFormular.listEintraege.MouseClick += this.EintragClick;
        this.LoeschAuftraegeFormular.chkAlle.CheckStateChanged += this.AuswahlAlleCheckStateChanged;
      }

      /// <summary>
      /// Aufruf bei Änderung der Auswahl aller Einträge.
      /// </summary>
      private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
      {
        // Wird das Ereignis ignoriert, weil der Wert von außen gesetzt wird.
        if (this.IgnoriereEreignis)
        {
          // Returns when the check state was set in code, so only user changes mark or unmark the
          // rows.
          return;
        }

        // Ungeklärten Zustand (indeterminate) auf nicht ausgewählt setzen
        if (this.LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Indeterminate)
        {
          // An indeterminate state is turned into Unchecked under the ignore flag, which avoids
          // re-entering this handler. The loop below then sees Unchecked and clears every row.
          this.IgnoriereEreignis = true;
          this.LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
          this.IgnoriereEreignis = false;
        }

        // The count is rebuilt from scratch on each change instead of being adjusted by a delta.
        this.AnzahlAusgewaehlteEintraege = 0;
        // Starts at Rows.Fixed so header rows are skipped. Column 3 holds the check box whose
        // value is set and then read back for each data row.
        for (int i = this.LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < this.LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
        {
          this.LoeschAuftraegeFormular.listEintraege.SetCellCheck(i, 3, this.LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
          // Each row checked after the update adds one to the count. With three data rows and
          // "select all" checked, the count ends at 3.
          if ((bool)this.LoeschAuftraegeFormular.listEintraege[i, 3])
          {
            // Buttons aktivieren
            DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = true;
            DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;
            this.AnzahlAusgewaehlteEintraege++;
          }
        }
        
        // Buttons deaktivieren
        DakotaGui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = this.AnzahlAusgewaehlteEintraege > 0;
        // The final button state depends only on the count. Zero checked rows disable both
        // buttons, and one or more enable them.
        DakotaGui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = this.AnzahlAusgewaehlteEintraege > 0;
      }

      #region Eigenschaften

      /// <summary>
      /// Einträge der Löschaufträge
      /// </summary>
      private List<LoeschauftragEintrag> _loeschauftragEintraege;

      /// <summary>
      /// Löschaufträge-Formular
      /// </summary>
      private LoeschAuftraegeForm LoeschAuftraegeFormular { get; set; }

      /// <summary>
      /// Ereignis ignorieren, wenn der Wert von außen gesetzt wird
      /// </summary>
      private bool IgnoriereEreignis { get; set; }

      /// <summary>
      /// Zählt die ausgewählten Löschaufträge hoch
      /// </summary>
      private int AnzahlAusgewaehlteEintraege { get; set; }

      #endregion
    }
    #endregion
  }
}
