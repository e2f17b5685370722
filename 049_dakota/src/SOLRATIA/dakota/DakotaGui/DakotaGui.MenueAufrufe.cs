/*
 * Handles the main window's menu actions and the notices shown at startup. Start builds MainForm,
 * resolves the view services from ServiceProvider, configures the menu and passes the initial
 * selection to MenueSteuerung, then blocks in the WinForms message loop. Each Call… handler takes
 * a MenueSelection and returns at once unless it is that handler's own value. Most handlers also
 * require Hauptformular; they select a ribbon tab, then either embed a form via
 * SetzeFormularInHauptPanel or call a view or dialog. Shared state is Hauptformular, MenueAuswahl,
 * the view fields and the static configuration in FunktionenCore, which RefreshAnnahmeStellenData
 * and ZeigeHinweiseAn both read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui;

public partial class DakotaGui : IDisposable
{
    /// <summary>
    /// Liefert true, wenn die Zertifikate aktualisiert wurden oder nicht aktualisiert werden müssen.
    /// </summary>
    public bool RefreshAnnahmeStellenData()
    {
        // Without an active certificate there is no directory to read, so the method reports
        // failure.
        var aktivesZertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
        if (aktivesZertifikat == null) return false;

        string zertifikateVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis;
        // This is a cache check on the last successfully processed directory, compared
        // case-insensitively, so "C:\Zert" and "c:\zert" count as the same and skip the reload.
        // The field is only written at the very end after all three steps succeed, so any failure
        // leaves it unchanged and the next call retries the full load.
        if (!string.IsNullOrWhiteSpace(_lastUpdatedCertificateVerzeichnis) && string.Equals(_lastUpdatedCertificateVerzeichnis, zertifikateVerzeichnis, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        // A non-empty jsonError is the only failure signal checked here; the returned list is not
        // inspected for emptiness.
        List<ZertifikatsDetails> zertifikateDetails = CryptServices.CryptService.GetCertificateStore(zertifikateVerzeichnis, out string? jsonError);
        if (!jsonError.IsEmpty())
        {
            // The message box appears only in dialog or OLE mode, while the log entry is always
            // written. The cursor is reset to Default before the early return.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode) MessageBoxService.Show(MessageBoxIcon.Error, jsonError);
            Logger.LogError("{Fehler}", jsonError);
            if (Hauptformular != null) Hauptformular.Cursor = Cursors.Default;

            return false;
        }

        // The second step passes the configured Annahmestellen and the loaded details to
        // SetzeZertifikatsDaten. Its failure is reported as a warning rather than an error, but it
        // still makes the method return false.
        if (!AnnahmeStellen.SetzeZertifikatsDaten(FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen, zertifikateDetails, out jsonError))
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode) MessageBoxService.Show(MessageBoxIcon.Warning, jsonError);
            Logger.LogWarning("{Warning}", jsonError);
            if (Hauptformular != null) Hauptformular.Cursor = Cursors.Default;

            return false;
        }

        // The third step calls GetAnnahmestellen on the configured Annahmestellen, using the same
        // warning handling and cursor reset as the previous step.
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out jsonError))
        {
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode) MessageBoxService.Show(MessageBoxIcon.Warning, jsonError);
            Logger.LogWarning("{Warning}", jsonError);
            if (Hauptformular != null) Hauptformular.Cursor = Cursors.Default;

            return false;
        }

        _lastUpdatedCertificateVerzeichnis = zertifikateVerzeichnis;
        return true;
    }

    /// <summary>
    /// Setzt das übergebene Unterformularin das Panel des Hauptformulars.
    /// </summary>
    public void SetzeFormularInHauptPanel(Form unterFormular)
    {
        // Without a main form the call does nothing, and the passed form is left unconfigured and
        // not shown.
        if (Hauptformular == null) return;

        // TopLevel must be false before the form is added to a control collection; WinForms
        // rejects adding a top-level form as a child control.
        unterFormular.TopLevel = false;
        unterFormular.Visible = true;
        unterFormular.BackColor = Hauptformular.panelMain.BackColor;
        unterFormular.FormBorderStyle = FormBorderStyle.None;

        // ToList takes a snapshot, because closing a form can remove it from Controls while the
        // collection is being enumerated.
        foreach (Form formularPanel in Hauptformular.panelMain.Controls.OfType<Form>().ToList()) formularPanel.Close();

        // Clear also removes any non-Form controls, so the panel ends up holding only the new
        // subform.
        Hauptformular.panelMain.Controls.Clear();
        Hauptformular.panelMain.Controls.Add(unterFormular);
        Hauptformular.panelMain.Visible = true;
        unterFormular.Dock = DockStyle.Fill;

        // Selecting the window, then the panel, then the subform moves keyboard focus down into
        // the newly embedded form.
        Hauptformular.Select();
        Hauptformular.panelMain.Select();
        unterFormular.Select();
    }

    /// <summary>
    /// Testet, ob sich Sicherungen in einem relevanten Ordner befinden. Ist dies der Fall, wird der Button Importieren aktiviert.
    /// </summary>
    public void SicherungenVorhanden(Button cmdSicherungImportieren, ToolTip toolTip, ImageList imageList)
    {
        // This label goes into the tooltip text and is replaced at each fallback, so it always
        // names the directory whose count was last computed.
        string sicherheitsPruefungVerzeichnis = "Ihr Backupverzeichnis";
        string sicherungsVerzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
        int sicherungsDateien = SicherungsDateienVorhanden(sicherungsVerzeichnis);

        // The fallbacks run in a fixed order: the configured backup directory, then a subfolder of
        // My Documents, then a subfolder of the common application data folder. Each later search
        // runs only while the count is still zero. The subfolder is "dakota_s" for the AG variant
        // and "dakota_le" for all others.
        if (sicherungsDateien == 0)
        {
            // Exceptions are swallowed so that an unreachable folder simply leaves the count at
            // zero and the next fallback is tried. The label may already have changed by then.
            try
            {
                sicherheitsPruefungVerzeichnis = "Ihre eigenen Dateien";
                sicherungsVerzeichnis = DakotaConstant.MyDocumentsPath;
                sicherungsVerzeichnis = Path.Combine(sicherungsVerzeichnis, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "dakota_s" : "dakota_le");
                sicherungsDateien = SicherungsDateienVorhanden(sicherungsVerzeichnis);
            }
            catch { /* catch nicht behandeln */ }
        }

        if (sicherungsDateien == 0)
        {
            try
            {
                sicherheitsPruefungVerzeichnis = "Ihr öffentlicher Ordner";
                sicherungsVerzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                sicherungsVerzeichnis = Path.Combine(sicherungsVerzeichnis, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "dakota_s" : "dakota_le");
                sicherungsDateien = SicherungsDateienVorhanden(sicherungsVerzeichnis);
            }
            catch { /* catch nicht behandeln */ }
        }

        // With no backups found, the image list is removed so the button shows no marker image.
        // The tooltip is not touched in this case.
        if (sicherungsDateien <= 0)
        {
            cmdSicherungImportieren.ImageList = null;
            return;
        }

        // The directory where backups were found is remembered as LastSelectedDirectory.
        FunktionenCore.FunktionenCore.LastSelectedDirectory = sicherungsVerzeichnis;
        // The count picks between singular and plural text; "#,0" uses the current culture's group
        // separator. For example, 1234 becomes "1.234 Sicherungen" under a German culture, and 1
        // gives "eine Sicherung".
        string hinweisText = (sicherheitsPruefungVerzeichnis + " enthält ") + Helper.GetSingularPlural(sicherungsDateien, "eine Sicherung", $"{sicherungsDateien:#,0} Sicherungen") + ", die Sie importieren können!";
        toolTip.SetToolTip(cmdSicherungImportieren, hinweisText);
        // ImageIndex 0 shows the first image of the passed list as the hint that backups exist.
        cmdSicherungImportieren.ImageList = imageList;
        cmdSicherungImportieren.ImageIndex = 0;
    }

    /// <summary>
    /// Zeigt die Hauptseite von Dakota.
    /// </summary>
/// <param name="menueAuswahl">
    /// Definiert das Aktion, die nach dem Programmstart ausgeführt wird.
    /// </param>
    public int Start(MenueSelection menueAuswahl)
    {
        // The UI starts only when the program type is Dakota or Zertifikatsverwaltung and the
        // function is on the IsAllowedProgramFunction list. Otherwise no window is created, and
        // the exit code ErrorProgramArguments is returned.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp is ProgramKind.Dakota or ProgramKind.Zertifikatsverwaltung && IsAllowedProgramFunction(FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion))
        {
            Hauptformular = new MainForm(ServiceProvider.GetRequiredService<ILogger<MainForm>>(), MessageBoxService, this, FormularHelper,
                FunktionenCore.FunktionenCore.ProgrammArgumente.Variante) { Text = MessageBoxService.Caption };

            // The view services are resolved only here, so before Start runs they are null. The
            // matching Call… handlers return early in that case.
            DakotaHilfe = ServiceProvider.GetRequiredService<Hilfe>();
            KurzProtokollAnzeigen = ServiceProvider.GetRequiredService<KurzProtokoll>();
            VersicherungsNummerAnzeigen = ServiceProvider.GetRequiredService<VersicherungsNummer>();
            RueckmeldungenAnzeigen = ServiceProvider.GetRequiredService<Rueckmeldungen>();
            ErgebnisDateienAnzeigen = ServiceProvider.GetRequiredService<ErgebnisDateien>();
            LoeschauftraegeAnzeigen = ServiceProvider.GetRequiredService<Loeschauftraege>();
            SendearchivAnzeigen = ServiceProvider.GetRequiredService<Sendearchiv>();

            MenueKonfigurieren();
            // Unbekannt is mapped to Startseite, so a start without a selection opens the start
            // page.
            MenueSteuerung(menueAuswahl == MenueSelection.Unbekannt ? MenueSelection.Startseite : menueAuswahl);

            // Application.Run blocks until the main form closes. The returned value is whatever
            // Environment.ExitCode holds at that point, which code run meanwhile may have set.
            Application.Run(Hauptformular);
        }
        else
        {
            Environment.ExitCode = (int)ExitCode.ErrorProgramArguments;
        }

        return Environment.ExitCode;
    }

    /// <summary>
    /// Zeigt - sofern erforderlich - die Hinweise mit kritischen Informationen an (Stammdatenabfrage, Datensicherung...)
    /// </summary>
    public void ZeigeHinweiseAn()
    {
        // This block runs once per instance because the flag is set before the question is shown.
        // It applies only when started for a certificate request from a copy.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatsAntragVonKopie && !HinweisAufAbgelaufenesZertifikatAngezeigt)
        {
            HinweisAufAbgelaufenesZertifikatAngezeigt = true;
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null) throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");

            DateTime? zertifikatGueltigBis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis;
            // A null ZertifikatGueltigBis formats as an empty string inside the message.
            string meldung = $"Ihr Zertifikat ist am {zertifikatGueltigBis:dd.MM.yyyy HH:mm:ss} abgelaufen!{Environment.NewLine}{Environment.NewLine}Möchten Sie nun ein neues, kostenpflichtiges Zertifikat beim {DakotaConstant.TrustCenter} beantragen?";

            if (MessageBoxService.Show(Hauptformular, MessageBoxIcon.Question, meldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                // If the user answers No, the program function switches to the normal Programm
                // mode and execution falls through to the regular notices below.
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.Programm;
            }
            else
            {
                // If the user answers Yes, the certificate request runs, the configuration is
                // re-read, and the method returns early, skipping every notice below.
                ZertifizierungsAntrag.ZertifizierungsAntragStellen(this, null, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);

                string jsonError;
                if (!FunktionenCore.FunktionenCore.LeseKonfiguration(out jsonError))
                {
                    meldung = $"Die Konfiguration konnte nicht gelesen werden!{Environment.NewLine}{jsonError}{Environment.NewLine}{Environment.NewLine}{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet!";
                    MessageBoxService.Show(Hauptformular, MessageBoxIcon.Warning, meldung);
                    // A configuration that cannot be re-read after the request ends the program
                    // with ErrorAccessKonfigurationstabelleNeo.
                    ProgramExiter.ExitProgram((int)ExitCode.ErrorAccessKonfigurationstabelleNeo);
                }

                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp = ProgramKind.Dakota;
                FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.Programm;
                return;
            }
        }

        // The warn-time notice is shown on every path that reaches this point.
        ZeigeHinweisAufWarnZeitAn();

        // The notices form a chain where each later one runs only while no earlier one requires
        // action. A pending Stammdaten update suppresses the backup notice, and either of those
        // suppresses the check of returned files and the certification-answer notice.
        bool sicherungErforderlich = false;
        ZeigeHinweisAufStammdatenUpdateAn(out bool stammdatenAktualisierungErforderlich);
        if (!stammdatenAktualisierungErforderlich) ZeigeHinweisAufDatenSicherungAn(out sicherungErforderlich);
        if (!stammdatenAktualisierungErforderlich && !sicherungErforderlich) PruefeRueckgemeldeteDateien();
        if (!stammdatenAktualisierungErforderlich && !sicherungErforderlich)
        {
            var zertifizierungsAntwortEinlesen = ServiceProvider.GetRequiredService<ZertifizierungsAntwortEinlesen>();
            zertifizierungsAntwortEinlesen.ZeigeHinweisAufZertifizierungsantwortEinlesenAn(false);
        }
    }

    /// <summary>
    /// Behaves differently by program function. In Programm mode the certificate list is embedded
    /// in the main panel under a wait cursor. In any other mode it is shown as a standalone modal
    /// dialog with OK and Cancel, and OK sets ExitCode.Ok while any other result sets
    /// ExitCode.Error.
    /// </summary>
    public void ZertifikateAnzeigen()
    {
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Programm && Hauptformular != null) Hauptformular.Cursor = Cursors.WaitCursor;

        ZertifikatsListeForm zertifikatsListeForm = ServiceProvider.GetRequiredService<ZertifikatsListeForm>();

        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
        {
            zertifikatsListeForm.ShowInTaskbar = true;
            zertifikatsListeForm.StartPosition = FormStartPosition.CenterScreen;
            zertifikatsListeForm.cmdOk.Visible = true;
            zertifikatsListeForm.cmdAbbrechen.Visible = true;
            Environment.ExitCode = zertifikatsListeForm.ShowDialog() != DialogResult.OK ? (int)ExitCode.Error : (int)ExitCode.Ok;
            return;
        }

        SetzeFormularInHauptPanel(zertifikatsListeForm);
        if (Hauptformular != null) Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Definiert den Ordner, der im Programm angezeigt wird - Zugriff von abgeleiteten Klassen
    /// </summary>
    internal static Environment.SpecialFolder GetRootFolder()
    {
        return Environment.SpecialFolder.Desktop;
    }

    /// <summary>
    /// Same embedding steps as SetzeFormularInHauptPanel, but targeting any panel. Focus is moved
    /// through the panel's parent when one exists, and a null panel makes the call a no-op.
    /// </summary>
    internal void SetzeFormularInPanel(Form unterFormular, Panel panel)
    {
        if (panel == null) return;

        unterFormular.TopLevel = false;
        unterFormular.Visible = true;
        unterFormular.BackColor = panel.BackColor;
        unterFormular.FormBorderStyle = FormBorderStyle.None;

        foreach (Form formularPanel in panel.Controls.OfType<Form>()) formularPanel.Close();

        panel.Controls.Clear();
        panel.Controls.Add(unterFormular);
        panel.Visible = true;
        unterFormular.Dock = DockStyle.Fill;

        panel.Parent?.Select();
        panel.Select();
        unterFormular.Select();
    }

    /// <summary>
    /// Gibt das Component frei
    /// </summary>
    /// <param name="disposing">Managed Ressourcen freigeben ja/nein</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed) return;
        if (disposing)
        {
            stammdatenUpdateFormular?.Dispose();
        }

        disposed = true;
    }

    /// <summary>
    /// Seven functions are allowed; Start treats any other value as an argument error.
    /// </summary>
    private static bool IsAllowedProgramFunction(ProgramFunction programFunction)
    {
        return programFunction == ProgramFunction.Programm
            || programFunction == ProgramFunction.KurzprotokollAnzeigen
            || programFunction == ProgramFunction.Zertifikatsverwaltung
            || programFunction == ProgramFunction.ZertifizierungsantwortEinlesen
            || programFunction == ProgramFunction.ZertifikatsAntragVonKopie
            || programFunction == ProgramFunction.RueckmeldungenVerwalten
            || programFunction == ProgramFunction.VersicherungsnummernAnzeigen;
    }

    /// <summary>
    /// This handler and the other Call… methods compare the selection with their own value first,
    /// so passing a different selection does nothing.
    /// </summary>
    private void CallAnnahmeStellenAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.AnnahmeStellenAnzeigen) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
        AnnahmestellenAnzeigen();
    }

    private void CallAnnahmeStellenEinlesen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.AnnahmeStellenEinlesen) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
        // Einlesen and Hinzufuegen share AnnahmeStellenEinlesen and differ only in the boolean:
        // false here, true for Hinzufuegen.
        AnnahmeStellenEinlesen(Hauptformular, false);
    }

    private void CallAnnahmeStellenHinzufuegen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.AnnahmeStellenHinzufuegen) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
        AnnahmeStellenEinlesen(Hauptformular, true);
    }

    private void CallBeenden(MenueSelection menueAuswahl)
    {
        // This handler needs no main form check. It resets MenueAuswahl before closing.
        if (menueAuswahl != MenueSelection.Beenden) return;

        MenueAuswahl = MenueSelection.Unbekannt;
        SchliesseHauptformular();
    }

    private void CallDatenVerarbeiten(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.DatenVerarbeiten) return;
        if (Hauptformular == null) return;

        // A fresh start page is created only when the panel holds some Form other than
        // StartseiteForm. With an empty panel, or with the start page already shown, processing
        // runs on whatever is displayed.
        if (Hauptformular.panelMain.Controls.OfType<Form>().Any(form => form is not StartseiteForm))
        {
            var startseiteForm = new StartseiteForm(ServiceProvider, this, StammdatenServices,
                FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

            SetzeStartSeite(startseiteForm, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            SetzeFormularInHauptPanel(startseiteForm);
            Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
            // Refresh repaints the new start page before DatenVerarbeiten starts. AcceptButton
            // lets Enter trigger cmdVerarbeiten.
            Hauptformular.Refresh();
            Hauptformular.AcceptButton = startseiteForm.cmdVerarbeiten;
        }

        MenueAuswahl = MenueSelection.Unbekannt;
        DatenVerarbeiten();
    }

    private void CallEinstellungen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Einstellungen) return;
        if (Hauptformular == null) return;

        MenueAuswahl = MenueSelection.Unbekannt;
        Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);
        EinstellungenAnzeigen(EinstellungsBereich.Allgemein, false);
    }

    private void CallEinstellungenUebersicht(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.EinstellungenUebersicht) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);

        // The wait cursor covers building the overview form and embedding it.
        Hauptformular.Cursor = Cursors.WaitCursor;
        var einstellungenUebersichtForm = new EinstellungenUebersichtForm(ServiceProvider);
        SetzeFormularInHauptPanel(einstellungenUebersichtForm);
        Hauptformular.Cursor = Cursors.Default;
    }

    private void CallErgebnisdateienAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.ErgebnisdateienAnzeigen) return;
        if (Hauptformular == null) return;
        // The view is null until Start has resolved it.
        if (ErgebnisDateienAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        ErgebnisDateienAnzeigen.Anzeigen(this);
    }

    private void CallHilfe(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Hilfe) return;
        if (Hauptformular == null) return;
        if (DakotaHilfe == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabHilfe);
        DakotaHilfe.UebersichtAnzeigen();
    }

    private void CallJournal(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Journal) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        Journal.Anzeigen(this);
    }

    private void CallKurzprotokollAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.KurzprotokollAnzeigen) return;
        if (Hauptformular == null) return;
        if (KurzProtokollAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
        KurzProtokollAnzeigen.Anzeigen(this);
    }

    private void CallLoeschauftraegeAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.LoeschauftraegeAnzeigen) return;
        if (Hauptformular == null) return;
        if (LoeschauftraegeAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        LoeschauftraegeAnzeigen.Anzeigen(this);
    }

    private void CallProgrammInformation(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.ProgrammInformation) return;

        MenueAuswahl = MenueSelection.Unbekannt;
        // This handler runs even without a main form; ShowDialog accepts a null owner. The using
        // block disposes the modal dialog once it closes.
        using (ProgrammInformationForm programmInformation = new ProgrammInformationForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, MessageBoxService, false))
        {
            programmInformation.ShowDialog(Hauptformular);
        }
    }

    private void CallRueckmeldungeAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.RueckmeldungeAnzeigen) return;
        if (Hauptformular == null) return;
        if (RueckmeldungenAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        RueckmeldungenAnzeigen.Anzeigen(this);
    }

    private void CallSendearchivAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.SendearchivAnzeigen) return;
        if (Hauptformular == null) return;
        if (SendearchivAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        SendearchivAnzeigen.Anzeigen(this);
    }

    private void CallSicherungErstellen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.SicherungErstellen) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
        // Unlike most handlers, this one leaves MenueAuswahl set to SicherungErstellen while
        // DatenSichern runs instead of resetting it to Unbekannt.
        MenueAuswahl = MenueSelection.SicherungErstellen;
        DatenSichern();
    }

    private void CallSicherungImportieren(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.SicherungImportieren) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
        MenueAuswahl = MenueSelection.Unbekannt;
        // MenueAuswahl is reset before the restore starts.
        DatenWiederherstellen();
    }

    private void CallStammdaten(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Stammdaten) return;
        if (Hauptformular == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
        DoStammdatenUpdate();
    }

    private void CallStartseite(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Startseite) return;
        if (Hauptformular == null) return;

        // Each call builds a new start page. SetzeFormularInHauptPanel closes the previous one.
        var startseiteForm = new StartseiteForm(ServiceProvider, this, StammdatenServices, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        SetzeStartSeite(startseiteForm, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        SetzeFormularInHauptPanel(startseiteForm);
        Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
        Hauptformular.AcceptButton = startseiteForm.cmdVerarbeiten;
    }

    private void CallStatusabfrage(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.Statusabfrage) return;
        if (Hauptformular == null) return;

        // The status form is configured by SetzeStatusAbfrage before it is embedded.
        var statusAbfrageForm = new StatusAbfrageForm(ServiceProvider, Helper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        SetzeStatusAbfrage(statusAbfrageForm);
        SetzeFormularInHauptPanel(statusAbfrageForm);
        Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
    }

    private void CallVersandArtAendern(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.VersandArtAendern) return;
        if (Hauptformular == null) return;
        // The active-certificate check comes after the main form check, so without a main form
        // nothing is thrown.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null) throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");

        Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);
        MenueAuswahl = MenueSelection.Unbekannt;
        VersandArtAendern(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
    }

    private void CallVersicherungsNummernAnzeigen(MenueSelection menueAuswahl)
    {
        if (menueAuswahl != MenueSelection.VersicherungsNummernAnzeigen) return;
        if (Hauptformular == null) return;
        if (VersicherungsNummerAnzeigen == null) return;

        Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
        MenueAuswahl = MenueSelection.Unbekannt;
        // Unlike the other views, this one is passed null rather than this.
        VersicherungsNummerAnzeigen.Anzeigen(null);
    }

    private void CallZertifikatBeantragen(MenueSelection menueAuswahl)
    {
        // This handler has no main form check; the request runs even when Hauptformular is null.
        if (menueAuswahl != MenueSelection.ZertifikatBeantragen) return;

        MenueAuswahl = MenueSelection.Unbekannt;
        ZertifizierungsAntrag.NeuesZertifikatBeantragen(this);
    }
}
