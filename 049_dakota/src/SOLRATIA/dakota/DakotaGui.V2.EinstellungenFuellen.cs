/*
 * Copies the stored configuration into the seven settings pages and checks those pages before they
 * are accepted. The EinstellungsFormulare constructor builds one entry per settings section, each
 * pairing a section value, its page form and the key of its node in the main settings tree.
 * FuelleEinstellungen walks that list in order and hands each page to a section-specific fill
 * method, which reads FunktionenCore.KonfigurationGesamt and sets control values, visibility and
 * enabled state. PruefeEinstellungen walks the same list, stops at the first section whose check
 * fails and selects that section's tree node in EinstellungenHauptFormular, so that property must
 * be set before a check can fail.
 */
namespace SOLRATIA.dakota
{
    #region

    using Formulare;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    #endregion

    public partial class DakotaGui
    {
        #region Einstellungen
        #region EinstellungsFormulare

        private partial class EinstellungsFormular
        {
            #region public Methods
            /// <summary>
            /// Parameterless constructor; the entries in EinstellungsFormulare are built through
            /// object initializers that set Bereich, Formular and TreeViewKey after this runs.
            /// </summary>
            public EinstellungsFormular()
            { }
            #endregion
        }

        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Builds the list that both filling and checking iterate, so its order is the order in
            /// which sections are filled and checked. Every page receives ControlValueChanged in
            /// its constructor. TreeViewKey must match the Name of a top-level node in
            /// EinstellungenHauptFormular.treeView, because PruefeEinstellungen looks the node up
            /// by that key.
            /// </summary>
            public EinstellungsFormulare()
            {
                Formulare = new List<EinstellungsFormular>
                                    {
                                        new EinstellungsFormular
                                            {
                                                // Bereich decides which fill and check method
                                                // handles this entry; Formular must be of the
                                                // matching page type or both switches skip it.
                                                Bereich = EinstellungsBereich.Allgemein,
                                                Formular = new EinstellungenAllgemeinForm(ControlValueChanged),
                                                TreeViewKey = "keyAllgemein"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.Verschluesseln,
                                                Formular = new EinstellungenVerschluesselnForm(ControlValueChanged),
                                                TreeViewKey = "keyVerschluesseln"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.Entschluesseln,
                                                Formular = new EinstellungenEntschluesselnForm(ControlValueChanged),
                                                TreeViewKey = "keyEntschluesseln"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.StammdatenUpdate,
                                                Formular = new EinstellungenStammdatenUpdateForm(ControlValueChanged),
                                                TreeViewKey = "keyStammdatenUpdate"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.Kommunikationsserver,
                                                Formular = new EinstellungenKommunikationsserverForm(ControlValueChanged),
                                                TreeViewKey = "keyKommunikationsserver"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.Sicherung,
                                                Formular = new EinstellungenSicherungForm(ControlValueChanged),
                                                TreeViewKey = "keySicherung"
                                            },
                                        new EinstellungsFormular
                                            {
                                                Bereich = EinstellungsBereich.WeitereEinstellungen,
                                                Formular = new EinstellungenWeitereForm(ControlValueChanged),
                                                TreeViewKey = "keyWeitereEinstellungen"
                                            }
                                    };
            }

            /// <summary>
            /// Public write, private read: only FuelleEinstellungenKommunikationsserver and
            /// FuelleEinstellungenWeitere read it, to show or fill the expert-only controls. Set it
            /// before calling FuelleEinstellungen, since the pages read it while being filled.
            /// </summary>
            public bool ExpertenModus { private get; set; }

            /// <summary>
            /// Public write, private read, so callers can set the section index but only this class
            /// can read it back.
            /// </summary>
            public EinstellungsBereich Index { private get; set; }

            /// <summary>
            /// Get-only, so the reference is fixed by the constructor, although the list's contents
            /// can still be changed through it.
            /// </summary>
            public List<EinstellungsFormular> Formulare { get; }

            /// <summary>
            /// Main settings window whose treeView PruefeEinstellungen uses to point at a failing
            /// section; if it is null when a check fails, that method throws.
            /// </summary>
            public EinstellungenForm EinstellungenHauptFormular { get; set; }

            /// <summary>
            /// Fills every page from the current configuration, then calls ZeigeFormularInPanelAn
            /// once after all pages are filled.
            /// </summary>
            internal void FuelleEinstellungen()
            {
                foreach (var einstellungsFormular in Formulare)
                {
                    // The section value chooses the fill method; the type test then guards the
                    // cast, so an entry whose form does not match its section is left unfilled
                    // without error.
                    switch (einstellungsFormular.Bereich)
                    {
                        case EinstellungsBereich.Allgemein:
                            if (einstellungsFormular.Formular is EinstellungenAllgemeinForm)
                                FuelleEinstellungenAllgemein(einstellungsFormular.Formular as EinstellungenAllgemeinForm);

                            break;

                        case EinstellungsBereich.Verschluesseln:
                            if (einstellungsFormular.Formular is EinstellungenVerschluesselnForm)
                                FuelleEinstellungenVerschluesseln(
                                    einstellungsFormular.Formular as EinstellungenVerschluesselnForm);
                            break;

                        case EinstellungsBereich.Entschluesseln:
                            if (einstellungsFormular.Formular is EinstellungenEntschluesselnForm)
                                FuelleEinstellungenEntschluesseln(
                                    einstellungsFormular.Formular as EinstellungenEntschluesselnForm);
                            break;

                        case EinstellungsBereich.StammdatenUpdate:
                            if (einstellungsFormular.Formular is EinstellungenStammdatenUpdateForm)
                                FuelleEinstellungenStammdatenUpdate(
                                    einstellungsFormular.Formular as EinstellungenStammdatenUpdateForm);
                            break;

                        case EinstellungsBereich.Kommunikationsserver:
                            if (einstellungsFormular.Formular is EinstellungenKommunikationsserverForm)
                                FuelleEinstellungenKommunikationsserver(
                                    einstellungsFormular.Formular as EinstellungenKommunikationsserverForm);
                            break;

                        case EinstellungsBereich.Sicherung:
                            if (einstellungsFormular.Formular is EinstellungenSicherungForm)
                                FuelleEinstellungenSicherung(einstellungsFormular.Formular as EinstellungenSicherungForm);
                            break;

                        case EinstellungsBereich.WeitereEinstellungen:
                            if (einstellungsFormular.Formular is EinstellungenWeitereForm)
                                FuelleEinstellungenWeitere(einstellungsFormular.Formular as EinstellungenWeitereForm);
                            break;
                    }
                }
                // Runs only after the loop, so the page that gets shown already holds the loaded
                // values.
                ZeigeFormularInPanelAn();
            }

            /// <summary>
            /// Returns true when every section's check passes. Otherwise it returns false at the
            /// first failing section, in list order, and leaves that section's tree node selected.
            /// Example: if the Verschluesseln check fails, Entschluesseln and the later sections
            /// are not checked at all, and the node "keyVerschluesseln" becomes the selection.
            /// </summary>
            private bool PruefeEinstellungen()
            {
                // Starts false; each handled section overwrites it with its own result before the
                // test below.
                var pruefeEinstellungen = false;

                foreach (var einstellungsFormular in Formulare)
                {
                    switch (einstellungsFormular.Bereich)
                    {
                        // The Allgemein page has no check of its own and always counts as valid.
                        case EinstellungsBereich.Allgemein:
                            pruefeEinstellungen = true;
                            break;

                        case EinstellungsBereich.Verschluesseln:
                            if (einstellungsFormular.Formular is EinstellungenVerschluesselnForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenVerschluesseln(
                                        einstellungsFormular.Formular as EinstellungenVerschluesselnForm);
                            break;

                        case EinstellungsBereich.Entschluesseln:
                            if (einstellungsFormular.Formular is EinstellungenEntschluesselnForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenEntschluesseln(
                                        einstellungsFormular.Formular as EinstellungenEntschluesselnForm);
                            break;

                        case EinstellungsBereich.StammdatenUpdate:
                            if (einstellungsFormular.Formular is EinstellungenStammdatenUpdateForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenStammdatenUpdate(
                                        einstellungsFormular.Formular as EinstellungenStammdatenUpdateForm);
                            break;

                        case EinstellungsBereich.Kommunikationsserver:
                            if (einstellungsFormular.Formular is EinstellungenKommunikationsserverForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenKommunikationsserver(
                                        einstellungsFormular.Formular as EinstellungenKommunikationsserverForm);
                            break;

                        case EinstellungsBereich.Sicherung:
                            if (einstellungsFormular.Formular is EinstellungenSicherungForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenSicherung(einstellungsFormular.Formular as
                                                                 EinstellungenSicherungForm);
                            break;

                        case EinstellungsBereich.WeitereEinstellungen:
                            if (einstellungsFormular.Formular is EinstellungenWeitereForm)
                                pruefeEinstellungen =
                                    PruefeEinstellungenWeitere(einstellungsFormular.Formular as EinstellungenWeitereForm);
                            break;
                    }

                    // A passing section moves on to the next one; the code below runs only for the
                    // first failure.
                    if (pruefeEinstellungen) continue;

                    // The selection is cleared first so that assigning the failing node below is a
                    // real change of selection, even if that node was already selected.
                    EinstellungenHauptFormular.treeView.SelectedNode = null;
                    // The TreeNodeCollection string indexer finds a top-level node by its Name and
                    // returns null if none matches, so a TreeViewKey without a node makes this
                    // line throw.
                    EinstellungenHauptFormular.treeView.Nodes[einstellungsFormular.TreeViewKey].EnsureVisible();
                    EinstellungenHauptFormular.treeView.SelectedNode =
                        EinstellungenHauptFormular.treeView.Nodes[einstellungsFormular.TreeViewKey];
                    // Leaves the loop with pruefeEinstellungen still false, which becomes the
                    // return value.
                    break;
                }

                // If no section failed, this is the result of the last section checked.
                return pruefeEinstellungen;
            }

            /// <summary>
            /// Fills the general page: it reads the name of the default mail client from the
            /// registry to label one checkbox, then loads the certificate warning period and the
            /// short-log limits.
            /// </summary>
            private static void FuelleEinstellungenAllgemein(EinstellungenAllgemeinForm einstellungenAllgemeinForm)
            {
                // Stays empty when the registry key or its value is missing, which makes the
                // checkbox label fall back to the generic wording.
                var standardEmailProgramname = string.Empty;
                try
                {
                    // Opens the key read-only under HKEY_LOCAL_MACHINE; the default (unnamed)
                    // value of this key names the system's default mail client. OpenSubKey returns
                    // null when the key does not exist, which the null-conditional below handles.
                    using (var standardEmailProgramm = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\Mail", RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        // GetValue with an empty name reads the key's default value; a missing key
                        // or missing value skips the read.
                        if (standardEmailProgramm?.GetValue(string.Empty) != null)
                        {
                            try
                            {
                                standardEmailProgramname = standardEmailProgramm.GetValue(string.Empty).ToString();
                            }
                            catch
                            {
                                standardEmailProgramm.Close();
                            }
                            standardEmailProgramm.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while opening or reading the key, such as missing permissions, is
                    // only reported as information; filling continues with the generic label.
                    var meldung = string.Format(StringHelper.FormatProvider, "Die E-Mail-Standardprogramme können nicht ermittelt werden! {0}", new object[] { ex.Message });
                    MsgBox.Show(einstellungenAllgemeinForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                }

                einstellungenAllgemeinForm.chkEmailStandardProgramm.CheckState =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen
                        ? CheckState.Checked
                        : CheckState.Unchecked;
                // The ampersand makes the following letter the checkbox's keyboard access key.
                // Example: with an empty standardEmailProgramname the label reads "&Auf Starten
                // von "E-Mail-Standardprogramm" hinweisen, ...".
                einstellungenAllgemeinForm.chkEmailStandardProgramm.Text = string.Format(StringHelper.FormatProvider,
                    "&Auf Starten von \"{0}\" hinweisen, wenn eine Nachricht übergeben wurde.",
                    string.IsNullOrEmpty(standardEmailProgramname) ? "E-Mail-Standardprogramm" : standardEmailProgramname);
                einstellungenAllgemeinForm.chkVerzeichnisAusgabe.CheckState =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe
                        ? CheckState.Checked
                        : CheckState.Unchecked;
                // The Minimum is set before the Value, since a NumericUpDown rejects any Value
                // below its Minimum; the stored number goes through Formular.SetUpDownValue, which
                // receives the control as well as the value.
                einstellungenAllgemeinForm.udTage.Minimum = 10;
                einstellungenAllgemeinForm.udTage.Value = Formular.SetUpDownValue(einstellungenAllgemeinForm.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen);

                // When writing the short log is disabled, the limit checkbox, its three labels and
                // both counters are hidden rather than disabled.
                einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll1.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll2.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.lblKurzProtokoll3.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Visible = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren;
                // The checkbox is set first because the five Enabled assignments below read its
                // CheckState; changing this order would enable the counters from the previous
                // state.
                einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen ? CheckState.Checked : CheckState.Unchecked;
                einstellungenAllgemeinForm.lblKurzProtokoll1.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.lblKurzProtokoll2.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.lblKurzProtokoll3.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Enabled = einstellungenAllgemeinForm.chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
                einstellungenAllgemeinForm.udKurzprotokollRestAnzahl.Value = Formular.SetUpDownValue(einstellungenAllgemeinForm.udKurzprotokollRestAnzahl, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl);
                einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl.Value = Formular.SetUpDownValue(einstellungenAllgemeinForm.udKurzprotokollMaximaleAnzahl, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl);
            }

            /// <summary>
            /// Fills the encryption page: data directory, blind-copy option and recipients, and the
            /// archive settings.
            /// </summary>
            private static void FuelleEinstellungenVerschluesseln(
                EinstellungenVerschluesselnForm einstellungenVerschluesselnForm)
            {
                einstellungenVerschluesselnForm.txtVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                einstellungenVerschluesselnForm.chkBcc.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden;
                // The field is cleared before the addresses are appended below, so refilling the
                // page does not repeat them.
                einstellungenVerschluesselnForm.txtBcc.Text = string.Empty;
                // The address field and its label are enabled only while blind copies are switched
                // on.
                einstellungenVerschluesselnForm.txtBcc.Enabled = einstellungenVerschluesselnForm.chkBcc.Checked;
                einstellungenVerschluesselnForm.lblBcc.Enabled = einstellungenVerschluesselnForm.chkBcc.Checked;
                // The checkbox shows the inverse of DateienArchivieren: checked means files are
                // not archived.
                einstellungenVerschluesselnForm.chkNichtArchivieren.Checked =
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren;
                einstellungenVerschluesselnForm.chkArchivLoeschen.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen;
                einstellungenVerschluesselnForm.udArchivLoeschenTage.Value = Formular.SetUpDownValue(einstellungenVerschluesselnForm.udArchivLoeschenTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach);

                // With blind copies off, the stored recipients are not loaded and the field stays
                // empty.
                if (!einstellungenVerschluesselnForm.txtBcc.Enabled) return;

                // Joins the stored addresses with semicolons, adding the separator only when the
                // field already has text. Example: recipients "a@x" and "b@y" give "a@x;b@y"; an
                // empty list leaves the field empty.
                foreach (var emailAdresse in FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger)
                {
                    if (!string.IsNullOrEmpty(einstellungenVerschluesselnForm.txtBcc.Text))
                        einstellungenVerschluesselnForm.txtBcc.Text += ";";
                    einstellungenVerschluesselnForm.txtBcc.Text += emailAdresse.Adresse;
                }
            }

            /// <summary>
            /// Fills the decryption page with the incoming and outgoing directories and, for the
            /// OAV variant, the insurance-number options.
            /// </summary>
            private static void FuelleEinstellungenEntschluesseln(
                EinstellungenEntschluesselnForm einstellungenEntschluesselnForm)
            {
                einstellungenEntschluesselnForm.txtEingangsVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt;
                einstellungenEntschluesselnForm.txtAusgangsVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt;

                // The three insurance-number controls are visible only when the program runs as
                // the OAV variant; their values are still loaded in other variants.
                einstellungenEntschluesselnForm.lblVsNr.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                einstellungenEntschluesselnForm.chkVsNrVerarbeiten.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                einstellungenEntschluesselnForm.chkVsNrAnzeigen.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                einstellungenEntschluesselnForm.chkVsNrVerarbeiten.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei;
                // The display option can be changed only while the number file is being processed.
                einstellungenEntschluesselnForm.chkVsNrAnzeigen.Enabled =
                    einstellungenEntschluesselnForm.chkVsNrVerarbeiten.Checked;
                // The display option appears checked only when both stored flags are set, so a
                // stored display flag without processing shows as unchecked.
                einstellungenEntschluesselnForm.chkVsNrAnzeigen.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei &&
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            }

            /// <summary>
            /// Fills the master data update page, where three option buttons choose between a
            /// reminder, an automatic update at start and no reminder.
            /// </summary>
            private static void FuelleEinstellungenStammdatenUpdate(
                EinstellungenStammdatenUpdateForm einstellungenStammdatenUpdateForm)
            {
                // Raised before the value is assigned, since a NumericUpDown rejects a Value below
                // its Minimum.
                einstellungenStammdatenUpdateForm.udTage.Minimum = 10;
                // The reminder option is chosen only when neither the automatic update nor the
                // disabled-reminder flag is stored.
                einstellungenStammdatenUpdateForm.optHinweis.Checked =
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart &&
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                einstellungenStammdatenUpdateForm.optAutomatischDurchfuehren.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart;
                einstellungenStammdatenUpdateForm.optDeaktivieren.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                // Same condition as the reminder option: only in reminder mode is the day interval
                // loaded.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart &&
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
                {
                    einstellungenStammdatenUpdateForm.udTage.Value = Formular.SetUpDownValue(einstellungenStammdatenUpdateForm.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);
                }
                else
                {
                    // In the other two modes the counter's text is blanked, so no interval is
                    // shown while the field is disabled below.
                    einstellungenStammdatenUpdateForm.udTage.Text = string.Empty;
                }
                // The interval label, counter and trailing label are usable only while the
                // reminder option is checked.
                einstellungenStammdatenUpdateForm.lblTage1.Enabled = einstellungenStammdatenUpdateForm.optHinweis.Checked;
                einstellungenStammdatenUpdateForm.udTage.Enabled = einstellungenStammdatenUpdateForm.optHinweis.Checked;
                einstellungenStammdatenUpdateForm.lblTage2.Enabled = einstellungenStammdatenUpdateForm.optHinweis.Checked;
            }

            /// <summary>
            /// Fills the communication server page: directory, timeout, and in expert mode the
            /// return-file check and the automatic receipt options for each server type.
            /// </summary>
            private void FuelleEinstellungenKommunikationsserver(
                EinstellungenKommunikationsserverForm einstellungenKommunikationsserverForm)
            {
                // In the KID variant the page is left entirely unfilled.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.KID) return;

                einstellungenKommunikationsserverForm.txtVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;
                // The timeout slider takes the value of the ExtraServer entry at index 1.
                // TrackBar.Value throws if the stored timeout lies outside the slider's Minimum to
                // Maximum range.
                einstellungenKommunikationsserverForm.trbTimeOut.Value =
                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[1].Timeout;
                // These controls are shown only in expert mode; outside it they are hidden and,
                // because of the return below, keep their designer values.
                einstellungenKommunikationsserverForm.chkFileProof.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.lblFileProofDays1.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.udTage.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.lblFileProofDays2.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.chkGenStatusAbfrage.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.chkGkvKomAutoQuitt.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.chkDrvKomAutoQuitt.Visible = ExpertenModus;
                einstellungenKommunikationsserverForm.chkEubpKomAutoQuitt.Visible = ExpertenModus;

                // Everything after this point loads values only for expert mode.
                if (!ExpertenModus) return;
                einstellungenKommunikationsserverForm.chkGenStatusAbfrage.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart;
                einstellungenKommunikationsserverForm.chkFileProof.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                // The two labels and the day counter are enabled only while checking returned
                // files is switched on.
                einstellungenKommunikationsserverForm.lblFileProofDays1.Enabled =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                einstellungenKommunikationsserverForm.udTage.Enabled =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                einstellungenKommunikationsserverForm.lblFileProofDays2.Enabled =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                // The age limit is loaded only when the check is on; otherwise the counter's text
                // is blanked, as on the other pages.
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien)
                {
                    einstellungenKommunikationsserverForm.udTage.Value = Formular.SetUpDownValue(einstellungenKommunikationsserverForm.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls);
                }
                else
                {
                    einstellungenKommunikationsserverForm.udTage.Text = string.Empty;
                }

                // Visits every value of the server-type enum; the four handled types each get a
                // label naming that server and their stored auto-receipt flag, and any other enum
                // value falls through the switch unchanged.
                foreach (Konstanten.eXTra.eXTraServerTyp extraServerTyp in Enum.GetValues(typeof(Konstanten.eXTra.eXTraServerTyp)))
                {
                    switch (extraServerTyp)
                    {
                        case Konstanten.eXTra.eXTraServerTyp.GKV_Kom:
                            einstellungenKommunikationsserverForm.chkGkvKomAutoQuitt.Text =
                                string.Format(StringHelper.FormatProvider,
                                 "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden",
                                 new object[]
                                           {
                                              Konstanten.eXTra.GetExtraServerBezeichnung(extraServerTyp)
                                           });
                            // ExtraServer is indexed by the enum's integer value, so the array
                            // needs an entry at that position for each handled type, or this
                            // throws IndexOutOfRangeException.
                            einstellungenKommunikationsserverForm.chkGkvKomAutoQuitt.Checked =
                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen
                                    .ExtraServer[(int)extraServerTyp].QuittiereAutomatisch;
                            break;
                        case Konstanten.eXTra.eXTraServerTyp.DRV_Kom:
                            einstellungenKommunikationsserverForm.chkDrvKomAutoQuitt.Text =
                                string.Format(StringHelper.FormatProvider,
                                 "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden",
                                 new object[]
                                           {
                                              Konstanten.eXTra.GetExtraServerBezeichnung(extraServerTyp)
                                           });
                            einstellungenKommunikationsserverForm.chkDrvKomAutoQuitt.Checked =
                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen
                                    .ExtraServer[(int)extraServerTyp].QuittiereAutomatisch;
                            break;
                        case Konstanten.eXTra.eXTraServerTyp.EUBP_Kom:
                            einstellungenKommunikationsserverForm.chkEubpKomAutoQuitt.Text =
                                string.Format(StringHelper.FormatProvider,
                                 "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden",
                                 new object[]
                                           {
                                              Konstanten.eXTra.GetExtraServerBezeichnung(extraServerTyp)
                                           });
                            einstellungenKommunikationsserverForm.chkEubpKomAutoQuitt.Checked =
                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen
                                    .ExtraServer[(int)extraServerTyp].QuittiereAutomatisch;
                            break;
                        // Fills the checkbox of the fourth server type the same way as the three
                        // above.
                        case Konstanten.eXTra.eXTraServerTyp.DSVV_Kom:
                            einstellungenKommunikationsserverForm.chkDsvvKomAutoQuitt.Text =
                                string.Format(StringHelper.FormatProvider,
                                 "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden",
                                 new object[]
                                           {
                                              Konstanten.eXTra.GetExtraServerBezeichnung(extraServerTyp)
                                           });
                            einstellungenKommunikationsserverForm.chkDsvvKomAutoQuitt.Checked =
                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen
                                    .ExtraServer[(int)extraServerTyp].QuittiereAutomatisch;
                            break;
                    }
                }
            }

            /// <summary>
            /// Fills the backup page: backup directory, whether the archive is included, and the
            /// reminder interval.
            /// </summary>
            private static void FuelleEinstellungenSicherung(EinstellungenSicherungForm einstellungenSicherungForm)
            {
                einstellungenSicherungForm.txtVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                einstellungenSicherungForm.chkArchiv.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                // The two option buttons mirror one stored flag, so exactly one of them is set
                // checked.
                einstellungenSicherungForm.optHinweis.Checked =
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                einstellungenSicherungForm.optDeaktivieren.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                // The interval is loaded only when reminders are on; otherwise the counter's text
                // is blanked so the disabled field shows no number.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert)
                {
                    einstellungenSicherungForm.udTage.Value = Formular.SetUpDownValue(einstellungenSicherungForm.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
                }
                else
                {
                    einstellungenSicherungForm.udTage.Text = string.Empty;
                }
                // The interval label, counter and trailing label are usable only while the
                // reminder option is checked.
                einstellungenSicherungForm.lblTage1.Enabled = einstellungenSicherungForm.optHinweis.Checked;
                einstellungenSicherungForm.udTage.Enabled = einstellungenSicherungForm.optHinweis.Checked;
                einstellungenSicherungForm.lblTage2.Enabled = einstellungenSicherungForm.optHinweis.Checked;
            }

            /// <summary>
            /// Fills the further settings page, but only in expert mode; outside it the page keeps
            /// its designer values.
            /// </summary>
            private void FuelleEinstellungenWeitere(EinstellungenWeitereForm einstellungenWeitereForm)
            {
                if (!ExpertenModus) return;
                einstellungenWeitereForm.txtProtokollVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
                einstellungenWeitereForm.txtVersandVerzeichnis.Text =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand;

                // Each entry carries the text shown in the combo box, the value compared with the
                // configuration and the index it takes in the combo box. The Idx values match
                // positions only because the items are added below in this list's order.
                var zeichensaetze = new List<Zeichensatz>
                                            {
                                                new Zeichensatz("Zeichensatz I8 (Standard)", "I8", 0),
                                                new Zeichensatz("Zeichensatz I7", "I7", 1),
                                                new Zeichensatz("Zeichensatz I1", "I1", 2)
                                            };
                // Clearing first keeps repeated fills from adding the three entries again.
                einstellungenWeitereForm.cboZeichensatz.Items.Clear();
                foreach (var zeichensatz in zeichensaetze)
                {
                    einstellungenWeitereForm.cboZeichensatz.Items.Add(zeichensatz.Beschreibung);
                }
                // Defaults to the first entry, so a stored value that matches none of the three
                // leaves "I8" selected.
                einstellungenWeitereForm.cboZeichensatz.SelectedIndex = 0;
                // Selects the first entry whose value equals the stored character set, ignoring
                // case. Example: a stored value of "i7" matches "I7", so index 1 is selected.
                foreach (var zeichensatz in
                    zeichensaetze.Where(
                        zeichensatz =>
                        string.Compare(zeichensatz.Wert, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei, StringComparison.OrdinalIgnoreCase)
                        == 0))
                {
                    einstellungenWeitereForm.cboZeichensatz.SelectedIndex = zeichensatz.Idx;
                    break;
                }

                // The menu heading and its two checkboxes are visible only in the OAV variant.
                einstellungenWeitereForm.lblMenueUeberschrift.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                einstellungenWeitereForm.chkStatusabfrageErstellenImMenueAnzeigen.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                einstellungenWeitereForm.chkRueckmeldungenVerwaltenImMenueAnzeigen.Visible =
                    FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.OAV;
                // Only the OAV variant loads the two menu options; the other variants return here
                // with them hidden.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.OAV) return;
                einstellungenWeitereForm.chkStatusabfrageErstellenImMenueAnzeigen.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen;
                einstellungenWeitereForm.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked =
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            }
            #endregion
        }
        #endregion
    }
}
