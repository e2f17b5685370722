/*
 * Drives two modal dialogs of the main GUI: the wizard that changes a certificate's send method,
 * and the settings dialog whose pages are bundled in EinstellungsFormulare. VersandArtAendern
 * builds a Versand object with four wizard steps and fills old and new send data from the
 * certificate. It shows the wizard, then maps the result to an exit code or a rollback.
 * EinstellungsFormulare keeps one page per settings area, each with fill, save and validate
 * delegates, and derives its change state by asking every area. The tree view, the apply and OK
 * buttons and the closing event all act on that state.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konfiguration.Enumeration;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using desc = SOLRATIA.dakota.Konstanten.DakotaConstant;

namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui : IDisposable
    {
        /// <summary>
        /// Selects the main panel first and the status form second, so focus ends on the status
        /// form. Throws InvalidOperationException when Hauptformular has not been set.
        /// </summary>
        private void SetzeStatusAbfrage(StatusAbfrageForm statusAbfrageForm)
        {
            if (Hauptformular == null)
            {
                throw new InvalidOperationException("Hauptformular ist null.");
            }

            Hauptformular.panelMain.Select();
            statusAbfrageForm.Select();
        }
        #region VersandArtAendern

        /// <summary>
        /// Shows the send method wizard modally over Hauptformular and blocks until it closes. The
        /// wizard form is disposed when the method returns, through the using declaration.
        /// </summary>
        public void VersandArtAendern(Zertifikat zuAenderndesZertifikat)
        {
            // The AG variant gets its own selection page, and every other variant gets
            // VersandArtLeForm. The variant is tested through GetSystemVerzeichnis, but the forms
            // receive the one from ProgrammArgumente.
            Form versandArtFormular = SOLRATIA.dakota.FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG
                ? new VersandArtLeForm(FormularHelper, SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
                : new VersandArtAgForm(FormularHelper, SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

            // The four steps are listed in wizard order, each tagged with its TransferKind. The
            // two configuration steps are created without a form, because ErstelleFormular then
            // leaves Formular null.
            Versand versand = new(ServiceProvider, this, Helper, VersandArt)
            {
                VersandArtFormulare =
                [
                    ErstelleFormular(TransferKind.VersandArtAuswaehlen, versandArtFormular),
                    ErstelleFormular(TransferKind.VersandArtKonfigurieren),
                    ErstelleFormular(TransferKind.ErsatzVerfahrenKonfigurieren),
                    ErstelleFormular(TransferKind.Fertig, new VersandArtAendernFertigForm(FormularHelper, SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Variante))
                ],
                // The stored certificate has no fallback flag of its own. KopiereVersandDaten keeps
                // it only for an Http certificate with stored SMTP settings.
                ZuAenderndesZertifikat = new() { Zertifikat = zuAenderndesZertifikat, ErsatzverfahrenSmtp = true },
                AlteVersandDaten = new() { Zertifikat = ErstelleZertifikat() },
                NeueVersandDaten = new() { Zertifikat = ErstelleZertifikat() }
            };

            // Old and new send data are filled from the same certificate and are separate
            // instances, so both start from identical input.
            versand.KopiereVersandDaten(versand.ZuAenderndesZertifikat, versand.AlteVersandDaten);
            versand.KopiereVersandDaten(versand.ZuAenderndesZertifikat, versand.NeueVersandDaten);

            using VersandArtAendernForm versandArtAendernForm = new(versand, MessageBoxService, FormularHelper, SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            {
                ShowInTaskbar = SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm,
                StartPosition = FormStartPosition.CenterScreen
            };
            // The starting step is set before ShowDialog so the wizard opens on the selection
            // page.
            versand.FormularIndex = TransferKind.VersandArtAuswaehlen;
            _ = versandArtAendernForm.ShowDialog(Hauptformular);

            // Exit codes are written only when the process does not run as
            // ProgramFunction.Programm. OK yields ExitCode.Ok, and any other result, closing
            // included, yields 6. A non-OK result also calls EinstellungenZurueckSetzen in every
            // mode.
            switch (versandArtAendernForm.FormularErgebnis)
            {
                case DialogResult.OK:
                    if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
                    {
                        Environment.ExitCode = (int)ExitCode.Ok;
                    }
                    break;
                default:
                    if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
                    {
                        Environment.ExitCode = 6;
                    }
                    versand.EinstellungenZurueckSetzen();
                    break;
            }
        }

        /// <summary>
        /// Bundles one settings page: its area, the embedded form, the tree node name that selects
        /// it, and delegates that fill, store and validate the page. The delegates take the form as
        /// object and cast it to the page's own type.
        /// </summary>
        private class EinstellungsFormular(EinstellungsBereich bereich, Form formular, string treeViewKey, Action<object?> fill, Action<object?> save, Func<object?, bool> validate)
        {
            public EinstellungsBereich Bereich { get; set; } = bereich;

            public Action<object?> Fill { get; set; } = fill;

            public Form Formular { get; set; } = formular;

            public Action<object?> Save { get; set; } = save;

            public string TreeViewKey { get; set; } = treeViewKey;

            public Func<object?, bool> Validate { get; set; } = validate;
        }

        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Every argument is checked for null first. The seven pages are then built once and
            /// kept for the dialog's lifetime, and each page form receives ControlValueChanged so
            /// edits can update the apply button.
            /// </summary>
            public EinstellungsFormulare(ILogger<EinstellungsFormulare> logger, Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper, DakotaGui gui)
            {
                ArgumentNullException.ThrowIfNull(logger, "logger");
                ArgumentNullException.ThrowIfNull(helper, "helper");
                ArgumentNullException.ThrowIfNull(messageBoxService, "messageBoxService");
                ArgumentNullException.ThrowIfNull(formularHelper, "formularHelper");
                ArgumentNullException.ThrowIfNull(gui, "gui");

                Helper = helper;
                Logger = logger;
                MessageBoxService = messageBoxService;
                FormularHelper = formularHelper;
                Gui = gui;

                // NodeAfterSelect indexes this list by the integer value of EinstellungsBereich,
                // so the entries must keep the enum's numeric order with one entry per value.
                // Otherwise a node opens the wrong page or throws ArgumentOutOfRangeException.
                // Each delegate casts its argument back to the page type, so passing another form
                // throws InvalidCastException.
                Formulare =
                [
                    new(EinstellungsBereich.Allgemein, new EinstellungenAllgemeinForm(helper, FormularHelper, ControlValueChanged), "keyAllgemein",
                        (f) => FuelleEinstellungenAllgemein((EinstellungenAllgemeinForm?)f!),
                        (f) => SpeichereAllgemein((EinstellungenAllgemeinForm?)f!),
                        (f) => PruefeEinstellungenAllgemein((EinstellungenAllgemeinForm?)f!)),
                    
                    new(EinstellungsBereich.Verschluesseln, new EinstellungenVerschluesselnForm(helper, FormularHelper, ControlValueChanged), "keyVerschluesseln",
                        (f) => FuelleEinstellungenVerschluesseln((EinstellungenVerschluesselnForm?)f!), 
                        (f) => SpeichereVerschluesseln((EinstellungenVerschluesselnForm?)f!),
                        (f) => PruefeEinstellungenVerschluesseln((EinstellungenVerschluesselnForm?)f!)),
                    
                    new(EinstellungsBereich.Entschluesseln, new EinstellungenEntschluesselnForm(FormularHelper, ControlValueChanged), "keyEntschluesseln",
                        (f) => FuelleEinstellungenEntschluesseln((EinstellungenEntschluesselnForm?)f!),
                        (f) => SpeichereEntschluesseln((EinstellungenEntschluesselnForm?)f!),
                        (f) => PruefeEinstellungenEntschluesseln((EinstellungenEntschluesselnForm?)f!)),
                    
                    new(EinstellungsBereich.StammdatenUpdate, new EinstellungenStammdatenUpdateForm(helper, FormularHelper, ControlValueChanged), "keyStammdatenUpdate",
                        (f) => FuelleEinstellungenStammdatenUpdate((EinstellungenStammdatenUpdateForm?)f!), 
                        (f) => SpeichereStammdatenUpdate((EinstellungenStammdatenUpdateForm?)f!),
                        (f) => PruefeEinstellungenStammdatenUpdate((EinstellungenStammdatenUpdateForm?)f!)),
                    
                    new(EinstellungsBereich.Kommunikationsserver, new EinstellungenKommunikationsserverForm(helper, FormularHelper, ControlValueChanged), "keyKommunikationsserver",
                        (f) => FuelleEinstellungenKommunikationsserver((EinstellungenKommunikationsserverForm?)f!),
                        (f) => SpeichereKommunikationsserver((EinstellungenKommunikationsserverForm?)f!),
                        (f) => PruefeEinstellungenKommunikationsserver((EinstellungenKommunikationsserverForm?)f!)),
                    
                    new(EinstellungsBereich.Sicherung, new EinstellungenSicherungForm(helper, FormularHelper, ControlValueChanged), "keySicherung",
                        (f) => FuelleEinstellungenSicherung((EinstellungenSicherungForm?)f!),
                        (f) => SpeichereSicherung((EinstellungenSicherungForm?)f!),
                        (f) => PruefeEinstellungenSicherung((EinstellungenSicherungForm?)f!)),
                    
                    new(EinstellungsBereich.WeitereEinstellungen, new EinstellungenWeitereForm(FormularHelper, ControlValueChanged, SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Variante), "keyWeitereEinstellungen", 
                        (f) => FuelleEinstellungenWeitere((EinstellungenWeitereForm?)f!),
                        (f) => SpeichereWeitereEinstellungen((EinstellungenWeitereForm?)f!),
                        (f) => PruefeEinstellungenWeitere((EinstellungenWeitereForm?)f!))
                ];
            }

            /// <summary>
            /// Must be set before FuelleEinstellungen, ControlValueChanged, KonfigIniAuswaehlen or
            /// SpeichernClick run, because they dereference it or throw InvalidOperationException
            /// when it is null.
            /// </summary>
            public EinstellungenForm? EinstellungenHauptFormular { get; set; }

            public bool ExpertenModus { private get; set; }

            public List<EinstellungsFormular> Formulare { get; }

            /// <summary>
            /// NodeAfterSelect sets this immediately before calling ZeigeFormularInPanelAn.
            /// </summary>
            public EinstellungsBereich Index { private get; set; }

            /// <summary>
            /// Areas are asked in enum order, and the loop stops at the first one that reports a
            /// change, so later HasChanges methods are not called. An enum value without a case
            /// counts as unchanged. Nothing is cached, so every read reruns the checks.
            /// </summary>
            internal bool DatenGeaendert
            {
                get
                {
                    foreach (EinstellungsBereich bereich in Enum.GetValues<EinstellungsBereich>())
                    {
                        bool hasDataChanged = bereich switch
                        {
                            EinstellungsBereich.Allgemein => HasChangesAllgemein(),
                            EinstellungsBereich.Verschluesseln => HasChangesVerschluesseln(),
                            EinstellungsBereich.Entschluesseln => HasChangesEntschluesseln(),
                            EinstellungsBereich.StammdatenUpdate => HasChangesStammdatenUpdate(),
                            EinstellungsBereich.Kommunikationsserver => HasChangesKommunikationsserver(),
                            EinstellungsBereich.Sicherung => HasChangesSicherung(),
                            EinstellungsBereich.WeitereEinstellungen => HasChangesWeitere(),
                            _ => false
                        };

                        if (hasDataChanged)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }

            private FormularHelper FormularHelper { get; }

            private DakotaGui Gui { get; }

            private Helper.Helper Helper { get; }

            private ILogger<EinstellungsFormulare> Logger { get; }

            private IMessageBoxService MessageBoxService { get; }

            /// <summary>
            /// Asks only when something changed, with No as the default button. No sets Cancel, so
            /// the dialog stays open with the edits intact. Yes lets it close without saving.
            /// </summary>
            public void FormClosing(object? sender, FormClosingEventArgs e)
            {
                if (DatenGeaendert == false)
                {
                    return;
                }

                string nachricht = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine +
                                   "Wollen Sie die geänderten Einstellungen verwerfen?";
                DialogResult result = MessageBoxService.Show(EinstellungenHauptFormular,
                    MessageBoxIcon.Question,
                    nachricht, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }

            /// <summary>
            /// With pending changes the user must confirm discarding them first, and No leaves the
            /// dialog open. The null check on EinstellungenHauptFormular happens only after that
            /// question.
            /// </summary>
            public void KonfigIniAuswaehlen(object? sender, EventArgs e)
            {
                if (DatenGeaendert)
                {
                    string nachricht = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine +
                                       "Wollen Sie die geänderten Einstellungen verwerfen?";
                    DialogResult result = MessageBoxService.Show(EinstellungenHauptFormular,
                        MessageBoxIcon.Question,
                        nachricht, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                }

                if (EinstellungenHauptFormular == null)
                {
                    throw new InvalidOperationException("EinstellungenHauptFormular ist null.");
                }

                // FormClosing is detached before Close because discarding is already confirmed.
                // With it still attached, closing could raise the same question a second time.
                EinstellungenHauptFormular.FormClosing -= FormClosing;
                EinstellungenHauptFormular.Close();
                // The flag is set after Close, and this method opens no file selection itself.
                SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigIniNeuAuswaehlen = true;
            }

            /// <summary>
            /// Compares the selected node's Name with each page's TreeViewKey, ignoring case. A
            /// null node, or a name with no matching key, leaves Index and the shown page
            /// unchanged. Example: a node named KEYSICHERUNG selects the Sicherung page.
            /// </summary>
            public void NodeAfterSelect(object? sender, TreeViewEventArgs e)
            {
                foreach (EinstellungsBereich bereich in Enum.GetValues(typeof(EinstellungsBereich)))
                {
                    if (string.Equals(e.Node?.Name, Formulare[(int)bereich].TreeViewKey, StringComparison.OrdinalIgnoreCase))
                    {
                        Index = bereich;
                        ZeigeFormularInPanelAn();
                        return;
                    }
                }
            }

            /// <summary>
            /// Validation runs before saving, and both are skipped when nothing changed. A failed
            /// check or save returns early, so the dialog stays open and the buttons keep their
            /// state.
            /// </summary>
            public void SpeichernClick(object? sender, EventArgs e)
            {
                if (DatenGeaendert && !PruefeEinstellungen())
                {
                    return;
                }

                // DatenGeaendert is evaluated again after validation, and the save runs only while
                // it still reports a change.
                if (DatenGeaendert && !SpeichereEinstellungen())
                {
                    return;
                }

                if (EinstellungenHauptFormular == null)
                {
                    throw new InvalidOperationException("EinstellungenHauptFormular ist null.");
                }

                // The sender must be a Button, or the cast throws InvalidCastException. A null
                // sender matches neither branch. The apply button only disables itself and leaves
                // the dialog open, while OK sets DialogResult.OK and closes.
                Button button = (Button?)sender!;
                if (button == EinstellungenHauptFormular.cmdUebernehmen)
                {
                    EinstellungenHauptFormular.cmdUebernehmen.Enabled = false;
                }
                else if (button == EinstellungenHauptFormular.cmdOk)
                {
                    EinstellungenHauptFormular.DialogResult = DialogResult.OK;
                    EinstellungenHauptFormular.Close();
                }
            }

            /// <summary>
            /// Fills every page from the current configuration in list order.
            /// EinstellungenHauptFormular must already be set, since its Load event is reached
            /// through the null-forgiving operator.
            /// </summary>
            internal void FuelleEinstellungen()
            {
                foreach (EinstellungsFormular einstellungsFormular in Formulare)
                {
                    einstellungsFormular.Fill(einstellungsFormular.Formular);
                }

                // The page is shown once the dialog loads: Mono's ShowDialog disables every form
                // already shown, an embedded page too, until the dialog closes.
                EinstellungenHauptFormular!.Load += (_, _) => ZeigeFormularInPanelAn();
            }

            /// <summary>
            /// Validates one directory text box and returns false after informing the user and
            /// focusing the box. Checks run in order: empty input for required fields, then
            /// VerzeichnisPruefen against the configured rules. With checkUnprocessed, a question
            /// follows when the current directory still holds files.
            /// </summary>
            private bool CheckDirectory(Form frm, TextBox textBox, string beschreibung, string aktuellesVerzeichnis, DirectoryType directoryType, bool @required,
                bool checkUnprocessed = false)
            {
                string neuesVerzeichnis = textBox.Text;
                if (@required && neuesVerzeichnis.IsEmpty())
                {
                    MessageBoxService.Show(frm, MessageBoxIcon.Information, "Geben Sie das " + beschreibung + " an oder wählen Sie eines aus!");
                    textBox.Select();
                    return false;
                }

                // Existence is captured before VerzeichnisPruefen runs. After a passing check, a
                // path that was absent beforehand is handed to DeleteDirectory.
                bool directoryDoesNotExist = Directory.Exists(neuesVerzeichnis) == false;

                if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Verzeichnis.VerzeichnisPruefen(neuesVerzeichnis, directoryType, out string fehlerBeschreibung) == false)
                {
                    MessageBoxService.Show(frm, MessageBoxIcon.Information, "Das " + beschreibung + " ist nicht zulässig! " + fehlerBeschreibung);
                    textBox.Select();
                    Helper.DeleteDirectory(neuesVerzeichnis, false);
                    return false;
                }

                if (directoryDoesNotExist)
                {
                    Helper.DeleteDirectory(neuesVerzeichnis, false);
                }

                // Skipped when the current directory is missing or the new path equals it,
                // ignoring case. Only the top level is listed, and any file counts whatever its
                // name.
                if (checkUnprocessed && Directory.Exists(aktuellesVerzeichnis) && !string.Equals(neuesVerzeichnis, aktuellesVerzeichnis, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        if (Directory.GetFiles(aktuellesVerzeichnis, "*").Length > 0)
                        {
                            string nachricht = $"Im aktuellen {beschreibung} \"{aktuellesVerzeichnis}\" befinden sich noch Dateien! " +
                                               $"Wollen Sie das {beschreibung} trotzdem ändern?";
                            DialogResult result = MessageBoxService.Show(frm,
                                MessageBoxIcon.Question,
                                nachricht, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                            if (result == DialogResult.No)
                            {
                                textBox.Select();
                                return false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A directory that cannot be listed only logs a warning, and validation
                        // then accepts the new path.
                        Logger.LogWarning(e, "Das Verzeichnis \"{Verzeichnis}\" kann nicht durchsucht werden!", aktuellesVerzeichnis);
                    }
                }

                return true;
            }

            /// <summary>
            /// Each control change recomputes DatenGeaendert across all areas. The apply button is
            /// enabled while any area's HasChanges check reports a change and disabled again once
            /// none does.
            /// </summary>
            private void ControlValueChanged(object? sender, EventArgs e)
            {
                if (EinstellungenHauptFormular == null)
                {
                    throw new InvalidOperationException("EinstellungenHauptFormular ist null.");
                }

                EinstellungenHauptFormular.cmdUebernehmen.Enabled = DatenGeaendert;
            }

            /// <summary>
            /// The backup name is the file name plus a dot and the current date as eight digits
            /// (year, month, day), so one name exists per calendar day. A second backup on the same
            /// day asks whether to overwrite, with No as default, and No keeps the existing copy.
            /// </summary>
            private void ErstelleSicherungsKopieDerKonfigIni(string datei)
            {
                string neueDatei = $"{datei}.{DateTime.Now:yyyyMMdd}";
                if (File.Exists(neueDatei) && MessageBoxService.Show(EinstellungenHauptFormular, 
                        MessageBoxIcon.Question, 
                        "Heute ist bereits eine Sicherungskopie erstellt worden! Soll diese Sicherung überschrieben werden?", 
                        MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                // The existing backup is removed before copying. A failed copy is reported in a
                // message box and not rethrown, so the caller carries on without a backup.
                Helper.FileDelete(neueDatei);
                try
                {
                    File.Copy(datei, neueDatei, true);
                }
                catch (Exception e)
                {
                    string nachricht = $"Die Datei \"{datei}\" kann nicht nach \"{neueDatei}\" kopiert werden! {e.Message}";
                    _ = MessageBoxService.Show(EinstellungenHauptFormular, MessageBoxIcon.Information, nachricht);
                }
            }

            private void FuelleEinstellungenAllgemein(Form form)
            {
                // A form of another type is skipped silently by the pattern match.
                if (form is not EinstellungenAllgemeinForm einstellungenAllgemeinForm)
                {
                    return;
                }

                einstellungenAllgemeinForm.chkVerzeichnisAusgabe.CheckState = SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe
                    ? CheckState.Checked
                    : CheckState.Unchecked;

                // Minimum is assigned before Value because a NumericUpDown throws
                // ArgumentOutOfRangeException when Value is set below Minimum.
                einstellungenAllgemeinForm.udTage.Minimum = 10;
                einstellungenAllgemeinForm.udTage.Value = FormularHelper.SetUpDownValue(einstellungenAllgemeinForm.udTage,
                    SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen);

                // When short-log writing is switched off, the limit checkbox, its three labels and
                // both counters are hidden. When it is on, the checkbox state below decides
                // whether the labels and counters are enabled.
                einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll1.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll2.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll3.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Visible = !SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                
                einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState =
                    SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen
                        ? CheckState.Checked
                        : CheckState.Unchecked;
                einstellungenAllgemeinForm.lblKurzProtokoll1.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.lblKurzProtokoll2.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.lblKurzProtokoll3.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                // Both counters are filled even while the limit checkbox is unchecked, so turning
                // it on shows the stored numbers.
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Value = FormularHelper.SetUpDownValue(einstellungenAllgemeinForm.udKurzprotokollRestAnzahl,
                    SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl);
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Value = FormularHelper.SetUpDownValue(einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl,
                    SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl);

                // The image directory field is filled only for the LE variant, and in every other
                // variant it is left untouched.
                if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                {
                    einstellungenAllgemeinForm.txtImgVerzeichnis.Text = SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis;
                }
            }
        }
        #endregion

        #region Hilfsfunktionen
        /// <summary>
        /// Wraps one step of the send method wizard. Without a form argument the step's Formular
        /// stays null.
        /// </summary>
        private VersandArtUnterFormular ErstelleFormular(TransferKind index, Form? formular = null)
        {
            return new()
            {
                Formular = formular,
                Index = index
            };
        }

        /// <summary>
        /// Each call builds a new certificate from the shared services and the configured default
        /// values, so AlteVersandDaten and NeueVersandDaten get separate instances.
        /// </summary>
        private Zertifikat ErstelleZertifikat()
        {
            return new(ServiceProvider, SOLRATIA.dakota.FunktionenCore.FunktionenCore.GetSystemVerzeichnis, Helper, CryptServices,
                SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.DefaultWerte);
        }

        /// <summary>
        /// The flag is set before the other checks. Once the method has run, later calls return at
        /// once unless HinweisAufWarnZeitAngezeigt is cleared, even when the first call showed
        /// nothing.
        /// </summary>
        private void ZeigeHinweisAufWarnZeitAn()
        {
            if (HinweisAufWarnZeitAngezeigt)
            {
                return;
            }

            HinweisAufWarnZeitAngezeigt = true;
            // The warning needs dialog mode, the Dakota program type, the Programm function and an
            // active certificate with an Antrag. It is skipped when any of these is missing.
            if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus == false)
            {
                return;
            }

            if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp != ProgramKind.Dakota)
            {
                return;
            }

            if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm)
            {
                return;
            }

            if (SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate == null
                || SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null
                || SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag == null)
            {
                return;
            }

            // Antrag is cast to ZertifikatsDaten, so an Antrag of another type throws
            // InvalidCastException. Without an expiry date nothing is shown.
            DateTime? gueltigBis = ((ZertifikatsDaten)SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).ZertifikatGueltigBis;
            if (gueltigBis != null)
            {
                TimeSpan difference = (TimeSpan)(gueltigBis - DateTime.Now);
                // The window runs from zero up to TageVorAblaufDesZertifikatsHinweisen days
                // inclusive, and an expired certificate gives a negative difference and no
                // message. The day count is truncated: 5.8 days left with a threshold of 30 is
                // shown as 5 days, and 0.4 days as 0 days.
                if (difference.TotalDays >= 0 && difference.TotalDays <= SOLRATIA.dakota.FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein!.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                {
                        string nachricht = $"Ihr Zertifikat ist noch {(int)difference.TotalDays} Tage gültig!{Environment.NewLine}{Environment.NewLine}" +
                                           $"Bitte schließen Sie Ihren aktuellen Verarbeitungslauf ab und beantragen Sie innerhalb von {(int)difference.TotalDays} Tagen ein neues Zertifikat beim {desc.SolratiaTrustCenter}!{Environment.NewLine}" +
                                           @$"{Environment.NewLine}Beachten Sie, dass das Bearbeiten des Zertifizierungsantrags mehrere Tage in Anspruch nimmt!";
                        _ = MessageBoxService.Show(Hauptformular, nachricht);
                }
            }
        }
        #endregion

        #region Iterators
        /// <summary>
        /// Lazily yields every descendant of parent in depth-first pre-order, parent itself
        /// excluded, so each child comes directly before its own subtree. Example: a form holding a
        /// panel with two text boxes, then a button, yields panel, text box, text box, button. Each
        /// nesting level adds one nested iterator.
        /// </summary>
        internal static IEnumerable<Control> HoleAlleControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;

                foreach (Control grandChild in HoleAlleControls(child))
                {
                    yield return grandChild;
                }
            }
        }
        #endregion
    }
}
