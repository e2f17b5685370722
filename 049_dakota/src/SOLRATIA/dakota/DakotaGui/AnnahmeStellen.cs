/*
 * Validates, selects and loads Annahmestellen key files, whose extension depends on the active
 * variant: .agv for AG and .key otherwise. The file button on AnnahmeStellenEinlesenForm is wired
 * to either add keys through the form or run the full VerarbeiteZertifikatsDatei flow. That flow
 * checks the active certificate and reuses the path in the text box or asks for one through the
 * open-file dialog. It then passes the path to StammdatenUpdate and, in the Dav version, appends
 * an optional Zusatz file. Every dialog set up here shares the AnnahmeStellenDateiOk handler,
 * which keeps the dialog open while the chosen file is invalid. SetzeZertifikatsDaten separately
 * copies certificate data onto each Annahmestelle and writes the set back.
 */
using System.ComponentModel;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using CertificateStatus = SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus;

namespace SOLRATIA.dakota.DakotaGui;

public class AnnahmeStellen
{
    public AnnahmeStellen(ILogger<AnnahmeStellen> logger, StammdatenServices stammdatenServices, IMessageBoxService messageBoxService)
    {
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));
        ArgumentNullException.ThrowIfNull(stammdatenServices, nameof(stammdatenServices));
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));

        this.Logger = logger;
        this.StammdatenServices = stammdatenServices;
        this.MessageBoxService = messageBoxService;
    }


    public bool ZertifizierungsAntwortWirdEingelesen { get; set; }

    private ILogger<AnnahmeStellen> Logger { get; }

    private IMessageBoxService MessageBoxService { get; }

    private StammdatenServices StammdatenServices { get; }

    #region Public Methods

    /// <summary>
    /// Checks the extension first, case-insensitively, then the file size. Example: "daten.key"
    /// under the AG variant fails at the extension check, while an existing empty "daten.agv" fails
    /// at the size check. FileInfo.Length throws for a missing file, so a nonexistent path ends in
    /// the catch branch with the exception text appended to err.
    /// </summary>
    public bool IsAnnahmeStellenDateiValid(string datei, out string err)
    {
        err = string.Empty;
        // The expected extension carries the leading dot because Path.GetExtension returns it that
        // way.
        var e = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".AGV" : ".KEY";
        if (!string.Equals(Path.GetExtension(datei), e, StringComparison.OrdinalIgnoreCase))
        {
            err = "Dies ist keine Annahmestellendatei von " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + "!";
            return false;
        }

        try
        {
            var fi = new FileInfo(datei);
            if (fi.Length == 0L)
            {
                err = $"Die Annahmestellendatei \"{datei}\" ist nicht zulässig, da sie leer ist!";
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            err = $"Die Dateiinformation der Annahmestellendatei \"{datei}\" kann nicht ermittelt werden! {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Each call adds another Click handler, so it should run once per form; a second call would
    /// make one click run the action twice.
    /// </summary>
    public void SetFormEvents(AnnahmeStellenEinlesenForm form, bool addCertificates)
    {
        if (addCertificates)
        {
            //Button-Text ändern
            form.cmdDatei.Text = @"Hinzufügen...";
            form.toolTip1.SetToolTip(form.cmdDatei, @"Eine Schlüsseldatei auswählen und Schlüssel hinzufügen.");
            form.cmdDatei.Click += (_, _) =>
            {
                this.AddZertifikatsDatei(form);
            };
        }
        else
        {
            //Button-Eventhandler für Dateiauswahl setzen
            form.cmdDatei.Click += (_, _) =>
            {
                this.VerarbeiteZertifikatsDatei(form);
            };
        }
    }

    /// <summary>
    /// Matches certificates to entries by Id, ignoring case and skipping certificates with a blank
    /// Id. When several certificates share an Id, the one with the latest GueltigVon wins; for
    /// example, of two "abc" certificates, the later-starting one is copied. Entries without a
    /// match get their certificate fields cleared, so no stale data survives. The result and err
    /// come from writing the entries back.
    /// </summary>
    public bool SetzeZertifikatsDaten(Annahmestellen annahmestellen, IEnumerable<ZertifikatsDetails> zertifikatsSpeicher, out string err)
    {
        var zertLookup = zertifikatsSpeicher.Where(z => !string.IsNullOrWhiteSpace(z.Id)).ToLookup(z => z.Id, StringComparer.OrdinalIgnoreCase);

        foreach (var annahmestelle in annahmestellen.Alle)
        {
            // A lookup returns an empty sequence for an unknown key, so an unmatched Id yields
            // null here rather than throwing.
            var zertifikat = zertLookup[annahmestelle.Id].OrderByDescending(z => z.GueltigVon).FirstOrDefault();

            if (zertifikat is not null)
            {
                annahmestelle.ZertifikatGueltigVon = zertifikat.GueltigVon;
                annahmestelle.ZertifikatGueltigBis = zertifikat.GueltigBis;
                annahmestelle.SerienNummer = zertifikat.SerienNummer;
                annahmestelle.KeyBitLength = zertifikat.KeyBitLength;
            }
            else
            {
                annahmestelle.ZertifikatGueltigVon = null;
                annahmestelle.ZertifikatGueltigBis = null;
                annahmestelle.SerienNummer = string.Empty;
                annahmestelle.KeyBitLength = 0;
            }
        }

        //Akzeptierte Annahmestelle wiederbeschreiben
        return annahmestellen.SetAnnahmestellen(string.Empty, out err);
    }

    /// <summary>
    /// Stops at the first failing step: certificate check, file choice, processing, then the Zusatz
    /// file. In any program function other than Programm, each failure sets exit code 6; cancelling
    /// the dialog does not. The owner is closed with OK only after full success.
    /// </summary>
    public void VerarbeiteZertifikatsDatei(AnnahmeStellenEinlesenForm form, Form? owner = null)
    {
        // The null-forgiving operator only silences the compiler; ZertifikatIsValid itself reports
        // a missing certificate.
        if (!this.ZertifikatIsValid(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat!, out var err))
        {
            this.MessageBoxService.Show(owner, err);
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            {
                Environment.ExitCode = 6;
            }

            return;
        }

        //1. Datei auswählen, wenn nicht schon vorhanden
        List<string?> zertifikate;
        // A path already in the text box is reused only if it is non-empty, exists and passes
        // IsAnnahmeStellenDateiValid; otherwise the dialog is prepared and shown.
        if (!this.IsValidAnnahmeStellenFile(form))
        {
            this.SetAnnahmeStellenEinlesenForm(form);
            if (form.openFileDialog.ShowDialog(form) == DialogResult.Cancel)
            {
                return;
            }

            form.txtDatei.Text = form.openFileDialog.FileName;
            form.txtDatei.Refresh();
            zertifikate = [form.openFileDialog.FileName];
        }
        else
        {
            zertifikate = [form.txtDatei.Text];
        }

        // Arbeite is set before the long-running calls and reset on every later return path.
        form.Arbeite = true;
        var dir = Path.GetTempPath();
        // The list is passed by ref, so this call may replace it; the processing call below uses
        // whatever list it leaves.
        this.StammdatenServices.StammdatenUpdate.LadeZertifikatsDateiHerunter(ref zertifikate);

        //Annahmestellendatei einlesen...

        if (!this.StammdatenServices.StammdatenUpdate.VerarbeiteZertifikatsDatei(zertifikate!, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat!, null, dir, false, out err))
        {
            form.Arbeite = false;
            this.MessageBoxService.Show(form, err);
            this.Logger.LogWarning("{Warning}", err);
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            {
                Environment.ExitCode = 6;
            }

            return;
        }

         // ProcessAdditionalFile shows and logs its own error, so only the busy flag and exit code
         // are handled here.
         if (!this.ProcessAdditionalFile(form, this.StammdatenServices.StammdatenUpdate, dir))
        {
            form.Arbeite = false;
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            {
                Environment.ExitCode = 6;
            }

            return;
        }

        form.Arbeite = false;
        this.MessageBoxService.Show(form, "Die Annahmestellendatei wurde erfolgreich eingelesen!");
        if (owner is not null)
        {
            owner.DialogResult = DialogResult.OK;
            owner.Close();
        }
    }

    /// <summary>
    /// Fills txtDatei only and processes nothing. Tag carries the form so the FileOk handler can
    /// address its message box. Example filter for AG: "Annahmestellendatei (*.agv)|*.agv".
    /// </summary>
    public void WaehleAnnahmeStellenDateiAus(AnnahmeStellenEinlesenForm form)
    {
        var openFileDialog = form.openFileDialog;

        //Openfile-Dialog vorbereiten. 
        openFileDialog.Title = @"Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
        openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
        openFileDialog.FileName = string.Empty;
        openFileDialog.ShowReadOnly = false;
        openFileDialog.AutoUpgradeEnabled = true;
        openFileDialog.Tag = form;

        // Removing before adding keeps exactly one FileOk subscription no matter how often the
        // dialog is prepared.
        openFileDialog.FileOk -= this.AnnahmeStellenDateiOk;
        openFileDialog.FileOk += this.AnnahmeStellenDateiOk;

        var dlgFilter = "Annahmestellendatei ";
        dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "(*.agv)" : "(*.key)";
        dlgFilter += "|";
        dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "*.agv" : "*.key";

        openFileDialog.Filter = dlgFilter;
        openFileDialog.FilterIndex = 1;

        if (openFileDialog.ShowDialog(form) == DialogResult.Cancel)
        {
            return;
        }

        form.txtDatei.Text = openFileDialog.FileName;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Uses the same path selection as VerarbeiteZertifikatsDatei but hands the single chosen path
    /// to the form's ReadZertifikatsDatei. Arbeite is left set here.
    /// </summary>
    private void AddZertifikatsDatei(AnnahmeStellenEinlesenForm form)
    {
        List<string?> zertifikate;
        // einfach alte Datei verwenden wenn Textbox gefüllt und Datei existiert
        if (form.txtDatei.Text.IsEmpty() ||
            !File.Exists(form.txtDatei.Text) ||
            !this.IsAnnahmeStellenDateiValid(form.txtDatei.Text, out _))
        {
            // Openfile-Dialog vorbereiten.
            form.openFileDialog.Title = @"Wählen Sie die Annahmestellendatei aus, deren Schlüssel Sie hinzufügen wollen.";
            form.openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
            form.openFileDialog.FileName = string.Empty;
            form.openFileDialog.ShowReadOnly = false;
            form.openFileDialog.AutoUpgradeEnabled = true;

            form.openFileDialog.FileOk -= this.AnnahmeStellenDateiOk;
            form.openFileDialog.FileOk += this.AnnahmeStellenDateiOk;

            var dlgFilter = "Annahmestellendatei ";
            dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "(*.agv)" : "(*.key)";
            dlgFilter += "|";
            dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "*.agv" : "*.key";

            form.openFileDialog.Filter = dlgFilter;
            form.openFileDialog.FilterIndex = 1;

            if (form.openFileDialog.ShowDialog(form) == DialogResult.Cancel)
            {
                return;
            }

            form.txtDatei.Text = form.openFileDialog.FileName;
            form.txtDatei.Refresh();

            zertifikate = [form.openFileDialog.FileName];
        }
        else
        {
            zertifikate = [form.txtDatei.Text];
        }

        form.Arbeite = true;
        form.ReadZertifikatsDatei(zertifikate[0]!);
    }

    /// <summary>
    /// Runs before the dialog closes. A valid file restores the cursor and lets the dialog close.
    /// An invalid one shows the reason, and e.Cancel keeps the dialog open for another choice.
    /// </summary>
    private void AnnahmeStellenDateiOk(object? sender, CancelEventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        if (sender is not OpenFileDialog openFileDialog)
        {
            return;
        }

        // The as-cast yields null when Tag holds no form; the message box then gets no owner form.
        var form = openFileDialog.Tag as AnnahmeStellenEinlesenForm;
        var datei = openFileDialog.FileName;

        // Stores the full file path, not just its folder, as the last selected directory.
        FunktionenCore.FunktionenCore.LastSelectedDirectory = datei;

        if (this.IsAnnahmeStellenDateiValid(datei, out var err))
        {
            Cursor.Current = Cursors.Default;
            return;
        }

        this.MessageBoxService.Show(form, MessageBoxIcon.Information, err);
        e.Cancel = true;
    }

    private bool IsValidAnnahmeStellenFile(AnnahmeStellenEinlesenForm form) => !form.txtDatei.Text.IsEmpty() && File.Exists(form.txtDatei.Text) && this.IsAnnahmeStellenDateiValid(form.txtDatei.Text, out _);

    /// <summary>
    /// Returns true when there is nothing to do: outside the Dav version, or when no Zusatz file
    /// exists in the system directory. Example: for AG it looks for "Zusatz.agv" there. Only a
    /// failed append returns false, after reporting the error itself.
    /// </summary>
    private bool ProcessAdditionalFile(AnnahmeStellenEinlesenForm form, IStammdatenUpdate stammdatenUpdate, string verzeichnis)
    {
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
        {
            return true;
        }

        // Fails loudly rather than passing null on to AddZertifikatsDatei.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        // Zusatzdatei anhängen
        var zusatzDatei = "Zusatz" + (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? ".agv" : ".key");
        zusatzDatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, zusatzDatei);

        if (!File.Exists(zusatzDatei))
        {
            return true;
        }

        List<string?> anhangDateien = [zusatzDatei];
        if (!stammdatenUpdate.AddZertifikatsDatei(anhangDateien, FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, string.Empty, verzeichnis, out var err))
        {
            form.Arbeite = false;
            this.MessageBoxService.Show(form, err);
            this.Logger.LogError("{Fehler}", err);
            return false;
        }

        return true;
    }

    private void SetAnnahmeStellenEinlesenForm(AnnahmeStellenEinlesenForm form)
    {
        form.openFileDialog.Title = @"Wählen Sie die Annahmestellendatei aus, die Sie einlesen wollen.";
        form.openFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;
        form.openFileDialog.FileName = string.Empty;
        form.openFileDialog.ShowReadOnly = false;
        form.openFileDialog.AutoUpgradeEnabled = true;

        form.openFileDialog.FileOk -= this.AnnahmeStellenDateiOk;
        form.openFileDialog.FileOk += this.AnnahmeStellenDateiOk;

        var dlgFilter = "Annahmestellendatei ";
        dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "(*.agv)" : "(*.key)";
        dlgFilter += "|";
        dlgFilter += FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? "*.agv" : "*.key";

        form.openFileDialog.Filter = dlgFilter;
        form.openFileDialog.FilterIndex = 1;
    }

    /// <summary>
    /// Accepts only a present certificate whose request has status FertigKonfiguriert; any other
    /// status produces a message naming the request Id.
    /// </summary>
    private bool ZertifikatIsValid(SOLRATIA.dakota.Konfiguration.Zertifikat? zertifikat, out string err)
    {
        err = string.Empty;

        if (zertifikat is null)
        {
            err = "Es ist kein aktives Zertifikat vorhanden.";
            return false;
        }

        // Der Status muss hier "Fertig" sein.
        if (zertifikat.Antrag.CertificateStatus != CertificateStatus.FertigKonfiguriert)
        {
            err = $"Das Zertifikat für {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.ArtikelUndIdBezeichnung} \"{zertifikat.Antrag.Id}\" ist nicht fertig konfiguriert.";
            return false;
        }

        return true;
    }

    #endregion
}
