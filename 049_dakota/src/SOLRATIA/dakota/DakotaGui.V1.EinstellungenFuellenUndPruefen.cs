/*
 * Loads stored settings into the individual settings dialogs and checks a dialog's input before it
 * is accepted. Each Fuelle method casts the passed Form to one dialog type and returns at once on
 * a mismatch, then copies values from FunktionenCore.KonfigurationGesamt into the controls and
 * sets which dependent controls are enabled or visible. The matching Pruefe methods trim the text
 * boxes first, then check required directories, directory changes and e-mail input. A Pruefe
 * method returns false after showing a message and selecting the offending control, and returns
 * true when the form is of another type. Program variant and expert mode decide which controls are
 * shown and filled.
 */
using System.Windows.Forms;             // DialogResult, FormWindowState
using System;
using DakotaConstant = Solratia.dakota.Constant.DakotaConstant;
using Solratia.dakota.Datentypen;
using System.Collections.Generic;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Kommunikation;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Protokoll;
using Solratia.dakota.RegHelper;
using Solratia.dakota.Drucken;
using Solratia.dakota.Variante;
using Solratia.dakota.Konstanten;
using System.Linq;
using System.IO;
using Solratia.dakota.Datentypen.Konstante;
using Solratia.dakota.Funktionen;
using System.Text;

namespace Solratia.dakota {

    /// <summary>
    /// DakotaGui
    /// </summary>
    /// <remarks>
    /// Angepasste Form-Funktionen für die Dakota-GUI.<br />
    /// </remarks>
    public partial class DakotaGui {


        #region Einstellungs-Formulare

        /// <summary>
        /// Einstellungs-Formulare
        /// </summary>
        private partial class EinstellungsFormulare {

            /// <summary>
            /// Einstellungen ver- u. entschlüsseln laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private static void FuelleEinstellungenVerschluesseln(Form form) {
                // Einstellungen ver- u. entschlüsseln laden
                Views.EinstellungenVerschluesselnForm einstellungenFormVerschl = form as Views.EinstellungenVerschluesselnForm;
                // The caller may pass any settings form; a form of another type is left untouched,
                // so the same call can be made for every dialog.
                if (einstellungenFormVerschl == null) { return; }

                // The data directory, the BCC flag and the archive options are copied one to one,
                // except that chkNichtArchivieren is the negation of DateienArchivieren.
                einstellungenFormVerschl.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                einstellungenFormVerschl.chkBcc.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden;
                // txtBcc is cleared first so a disabled box never keeps addresses from earlier; it
                // is refilled below only when the BCC checkbox is set.
                einstellungenFormVerschl.txtBcc.Text = string.Empty;
                // The address box and its label follow the checkbox, so with BlindkopienVersenden
                // off both are disabled.
                einstellungenFormVerschl.txtBcc.Enabled = einstellungenFormVerschl.chkBcc.Checked;
                einstellungenFormVerschl.lblBcc.Enabled = einstellungenFormVerschl.chkBcc.Checked;
                einstellungenFormVerschl.chkNichtArchivieren.Checked = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren;
                einstellungenFormVerschl.chkArchivLoeschen.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen;
                // The stored number of days is not assigned directly; Formular.SetUpDownValue
                // receives the up/down control and the stored value and its result becomes Value.
                einstellungenFormVerschl.udArchivLoeschenTage.Value = Formular.SetUpDownValue(einstellungenFormVerschl.udArchivLoeschenTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach);
                // Reading txtBcc.Enabled here is the same as reading chkBcc.Checked, since it was
                // just set from it.
                if (einstellungenFormVerschl.txtBcc.Enabled) {
                    StringBuilder emailsBcc = new StringBuilder(String.Empty);
                    foreach (EmailAdresse x in FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger) {
                        // The separator goes in front of every address except the first, so there
                        // is no leading or trailing ';'.
                        if (emailsBcc.Length > 0) { emailsBcc.Append(";"); }
                        emailsBcc.Append(x.Adresse);
                    }
                    einstellungenFormVerschl.txtBcc.Text = emailsBcc.ToString();
                }
            }

            /// <summary>
            /// Einstellungen ent- u. entschlüsseln laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private static void FuelleEinstellungenEntschluesseln(Form form) {
                // Einstellungen ent- u. entschlüsseln laden
                Views.EinstellungenEntschluesselnForm einstellungenFormEntschl = form as Views.EinstellungenEntschluesselnForm;
                // Returns without changes when the form is not the decryption settings dialog.
                if (einstellungenFormEntschl == null) { return; }

                // Input directory for encrypted files and output directory for decrypted files are
                // shown as stored, without checks.
                einstellungenFormEntschl.txtEingangsVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt;
                einstellungenFormEntschl.txtAusgangsVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt;
                // The insurance-number controls are shown only for the Gkv variant; for other
                // variants they are still filled below but stay hidden.
                einstellungenFormEntschl.lblVsNr.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                einstellungenFormEntschl.chkVsNrVerarbeiten.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                einstellungenFormEntschl.chkVsNrAnzeigen.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                einstellungenFormEntschl.chkVsNrVerarbeiten.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei;
                // Showing the insurance-number dialog only makes sense when the file is produced,
                // so chkVsNrAnzeigen is enabled only while chkVsNrVerarbeiten is checked.
                einstellungenFormEntschl.chkVsNrAnzeigen.Enabled = einstellungenFormEntschl.chkVsNrVerarbeiten.Checked;
                // chkVsNrAnzeigen is checked only when both stored flags are true, e.g.
                // ErzeugeVersicherungsnummerDatei false and ZeigeVersicherungsnummerDialogAn true
                // gives an unchecked, disabled box.
                einstellungenFormEntschl.chkVsNrAnzeigen.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            }

            /// <summary>
            /// Einstellungen Stammdatenupdate laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private static void FuelleEinstellungenStammdatenUpdate(Form form) {

                // Einstellungen Stammdatenupdate laden
                Views.EinstellungenStammdatenUpdateForm einstellungenFormStammdaten = form as Views.EinstellungenStammdatenUpdateForm;
                // Returns without changes when the form is not the master-data update dialog.
                if (einstellungenFormStammdaten == null) { return; }

                // The lower bound is set before Value is assigned below, so the day count is
                // placed into a range that starts at 1.
                einstellungenFormStammdaten.udTage.Minimum = 1;
                // The three options are derived from two flags: the reminder option is chosen only
                // when neither automatic update at start nor disabled reminder is stored.
                einstellungenFormStammdaten.optHinweis.Checked = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart &&
                                                                  !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                // Automatic update and disabled reminder map directly onto their own options.
                einstellungenFormStammdaten.optAutomatischDurchfuehren.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart;
                einstellungenFormStammdaten.optDeaktivieren.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                // Only with the reminder option active is the interval in days loaded, e.g. both
                // flags false and HinweisAufStammdatenupdateAlleTage 7 shows 7; otherwise the
                // up/down text is blanked.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart &&
                    !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert) {
                    einstellungenFormStammdaten.udTage.Value = Formular.SetUpDownValue(einstellungenFormStammdaten.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);
                }
                else { einstellungenFormStammdaten.udTage.Text = string.Empty; }
                // The day label, up/down and trailing label are enabled only with the reminder
                // option, matching the case in which a value was loaded.
                einstellungenFormStammdaten.lblTage1.Enabled = einstellungenFormStammdaten.optHinweis.Checked;
                einstellungenFormStammdaten.udTage.Enabled = einstellungenFormStammdaten.optHinweis.Checked;
                einstellungenFormStammdaten.lblTage2.Enabled = einstellungenFormStammdaten.optHinweis.Checked;
            }

            /// <summary>
            /// Einstellungen Kommunikationsserver laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private void FuelleEinstellungenKommunikationsserver(Form form) {

                // OST-C
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.OstC) { return; }

                // Einstellungen Kommunikationsserver laden
                Views.EinstellungenKommunikationsserverForm einstellungenFormKomSrv = form as Views.EinstellungenKommunikationsserverForm;
                // Reached only for non-OstC variants; returns without changes for a form of
                // another type.
                if (einstellungenFormKomSrv == null) { return; }

                // The directory comes from Verzeichnis.Extra; the timeout slider shows the Timeout
                // of the Gkv server entry, whose position in ExtraServer is looked up with
                // GetIndex.
                einstellungenFormKomSrv.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;
                einstellungenFormKomSrv.trbTimeOut.Value = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(DakotaConstant.Extra.ExtraServerType.Gkv)].Timeout;
                // The file-check and status-query controls are visible only in expert mode; in
                // normal mode they are hidden and are not filled, because the method returns
                // before the expert block.
                einstellungenFormKomSrv.chkFileProof.Visible = this.ExpertenModus;
                einstellungenFormKomSrv.lblFileProofDays1.Visible = this.ExpertenModus;
                einstellungenFormKomSrv.udTage.Visible = this.ExpertenModus;
                einstellungenFormKomSrv.lblFileProofDays2.Visible = this.ExpertenModus;
                einstellungenFormKomSrv.chkGenStatusAbfrage.Visible = this.ExpertenModus;

                // Both auto-acknowledge checkboxes are visible for every variant that reaches this
                // point.
                einstellungenFormKomSrv.chkGkvKomAutoQuitt.Visible = true;
                einstellungenFormKomSrv.chkDsrvKomAutoQuitt.Visible = true;
                // Enum.GetValues lists all server types and the filter keeps only Gkv and Dsrv, so
                // the loop runs for those two and each case fills its own checkbox.
                foreach (DakotaConstant.Extra.ExtraServerType extraServ in ((DakotaConstant.Extra.ExtraServerType[])Enum.GetValues(typeof(DakotaConstant.Extra.ExtraServerType))).Where(item => item == DakotaConstant.Extra.ExtraServerType.Gkv || item == DakotaConstant.Extra.ExtraServerType.Dsrv)) {
                    // GetIndex maps the server type to its entry in ExtraServer, so the checkbox
                    // state is read from the entry of that server.
                    Int32 idx = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(extraServ);
                    switch (extraServ) {
                        case DakotaConstant.Extra.ExtraServerType.Gkv:
                            // The caption is built with the server name from
                            // GetExtraServerBezeichnung, so both checkboxes share one text that
                            // differs only in that name.
                            einstellungenFormKomSrv.chkGkvKomAutoQuitt.Text = string.Format(DakotaConstant.FormatProvider, "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden", DakotaConstant.Extra.GetExtraServerBezeichnung(extraServ));
                            einstellungenFormKomSrv.chkGkvKomAutoQuitt.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[idx].QuittiereAutomatisch;
                            break;

                        // Same as the Gkv case, using the Dsrv entry and checkbox.
                        case DakotaConstant.Extra.ExtraServerType.Dsrv:
                            einstellungenFormKomSrv.chkDsrvKomAutoQuitt.Text = string.Format(DakotaConstant.FormatProvider, "Nach der Statusabfrage beim {0} automatisch Empfangsquittungen erzeugen und versenden", DakotaConstant.Extra.GetExtraServerBezeichnung(extraServ));
                            einstellungenFormKomSrv.chkDsrvKomAutoQuitt.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[idx].QuittiereAutomatisch;
                            break;
                    }
                }

                // Extraoptionen
                if (!ExpertenModus) { return; }
                // Expert mode only: status query at program start and the check of returned files
                // are loaded here.
                einstellungenFormKomSrv.chkGenStatusAbfrage.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart;
                einstellungenFormKomSrv.chkFileProof.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                // The day label, up/down and trailing label are enabled exactly when
                // PruefeRueckgemeldeteDateien is set.
                einstellungenFormKomSrv.lblFileProofDays1.Enabled = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                einstellungenFormKomSrv.udTage.Enabled = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                einstellungenFormKomSrv.lblFileProofDays2.Enabled = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                // With the check active the age limit in days is loaded through SetUpDownValue;
                // otherwise the up/down text is blanked, as in the other dialogs.
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien) {
                    einstellungenFormKomSrv.udTage.Value = Formular.SetUpDownValue(einstellungenFormKomSrv.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls);
                }
                else { einstellungenFormKomSrv.udTage.Text = String.Empty; }
            }

            /// <summary>
            /// Einstellungen Sicherung laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private static void FuelleEinstellungenSicherung(Form form) {

                // Einstellungen Sicherung laden
                Views.EinstellungenSicherungForm einstellungenFormSicherung = form as Views.EinstellungenSicherungForm;
                // Returns without changes when the form is not the backup dialog.
                if (einstellungenFormSicherung == null) { return; }

                // Backup directory and the include-archive flag are copied as stored.
                einstellungenFormSicherung.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                einstellungenFormSicherung.chkArchiv.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                // Two options from one flag: the reminder option is checked unless the backup
                // reminder is disabled, and optDeaktivieren is checked in the opposite case.
                einstellungenFormSicherung.optHinweis.Checked = !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                einstellungenFormSicherung.optDeaktivieren.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                // The backup interval is loaded only while the reminder is active, e.g.
                // HinweisAufBackupDeaktiviert false with BackupIntervallInTagen 30 shows 30;
                // otherwise the text is blanked.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert) {
                    einstellungenFormSicherung.udTage.Value = Formular.SetUpDownValue(einstellungenFormSicherung.udTage, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
                }
                else { einstellungenFormSicherung.udTage.Text = string.Empty; }
                // The day controls are enabled only with the reminder option, matching whether a
                // value was loaded.
                einstellungenFormSicherung.lblTage1.Enabled = einstellungenFormSicherung.optHinweis.Checked;
                einstellungenFormSicherung.udTage.Enabled = einstellungenFormSicherung.optHinweis.Checked;
                einstellungenFormSicherung.lblTage2.Enabled = einstellungenFormSicherung.optHinweis.Checked;
            }

            /// <summary>
            /// Einstellungen weitere Einstellungen laden
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            private void FuelleEinstellungenWeitere(Form form) {

                // Extraoptionen
                if (!ExpertenModus) { return; }

                // Einstellungen weitere Einstellungen laden
                Views.EinstellungenWeitereForm einstellungenFormWeitere = form as Views.EinstellungenWeitereForm;
                // Reached only in expert mode; returns without changes for a form of another type.
                if (einstellungenFormWeitere == null) { return; }

                // Log and dispatch directories are copied as stored.
                einstellungenFormWeitere.txtProtokollVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
                einstellungenFormWeitere.txtVersandVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand;

                // Setze ComboBox für Zeichensatz
                List<Zeichensatz> zeichensaetze = new List<Zeichensatz>() {
                    new Zeichensatz("Zeichensatz I8 (Standard)", "I8", 0),
                    new Zeichensatz("Zeichensatz I7", "I7", 1),
                    new Zeichensatz("Zeichensatz I1", "I1", 2),
                };
                // The list is rebuilt on every call, so repeated loading does not add the entries
                // twice.
                einstellungenFormWeitere.cboZeichensatz.Items.Clear();
                // Entries are added in list order, so each Zeichensatz Idx (0, 1, 2) equals its
                // position in the ComboBox; the selection below relies on that.
                foreach (Zeichensatz zeichensatz in zeichensaetze) {
                    einstellungenFormWeitere.cboZeichensatz.Items.Add(zeichensatz.Beschreibung);
                }
                // Index 0, the I8 entry, is the default when no stored value matches.
                einstellungenFormWeitere.cboZeichensatz.SelectedIndex = 0;

                // The stored character set is compared with each Wert ignoring case, e.g. a stored
                // "i7" matches "I7" and selects index 1; a value matching none of the three leaves
                // index 0.
                List<Zeichensatz> matchingZeichensatz = zeichensaetze.Where(zeichensatz => string.Compare(zeichensatz.Wert, FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei, StringComparison.OrdinalIgnoreCase) == 0).ToList();
                if (matchingZeichensatz.Count > 0) {
                    einstellungenFormWeitere.cboZeichensatz.SelectedIndex = matchingZeichensatz[0].Idx;
                }

                // Menüeinträge (nur Gkv)
                einstellungenFormWeitere.lblMenueUeberschrift.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                // The menu heading and both menu checkboxes are shown only for the Gkv variant.
                einstellungenFormWeitere.chkStatusabfrageErstellenImMenueAnzeigen.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                einstellungenFormWeitere.chkRueckmeldungenVerwaltenImMenueAnzeigen.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Gkv;
                // For other variants the method ends here, so the menu checkboxes keep their state
                // and are not loaded from the configuration.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.Gkv) { return; }
                einstellungenFormWeitere.chkStatusabfrageErstellenImMenueAnzeigen.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen;
                einstellungenFormWeitere.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            }

            /// <summary>
            /// Einstellungen Allgemein prüfen
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            /// <returns>true/false</returns>
            private bool PruefeEinstellungenAllgemein(Form form) {
                // Only the OstC variant has checks here; every other variant returns true, as does
                // a form of another type.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.OstC) {
                    Views.EinstellungenAllgemeinForm einstellungenFormAllgemein = form as Views.EinstellungenAllgemeinForm;
                    if (einstellungenFormAllgemein == null) { return true; }

                    // Vor Text-Auswertung die Textboxen trimmen.
                    Formular.TextBoxTrim(einstellungenFormAllgemein);

                    // Allgemein prüfen
                    if ((FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.RegistrierungAbschliessen) &&
                        string.IsNullOrWhiteSpace(einstellungenFormAllgemein.txtImgVerzeichnis.Text)) {
                        // An empty or whitespace output directory is rejected unless the program
                        // runs to finish a registration; then an empty value goes on to the
                        // directory check below.
                        string meldung = "Geben Sie das Ausgabeverzeichnis an oder wählen Sie eines aus!";
                        MsgBox.Show(einstellungenFormAllgemein, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                        einstellungenFormAllgemein.txtImgVerzeichnis.Select();
                        return false;
                    }

                    // Prüfe, ob Verzeichnis noch nicht existiert
                    bool objektErstellen = !Directory.Exists(einstellungenFormAllgemein.txtImgVerzeichnis.Text);
                    string meldungstext;
                    // VerzeichnisPruefen receives the path, the directory kind Data and the
                    // installation type of the configuration, and returns a reason text in
                    // meldungstext that is appended to the message.
                    if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenFormAllgemein.txtImgVerzeichnis.Text, Verzeichnis.DirectoryType.Data, ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp, out meldungstext)) {
                        string meldung = "Das Ausgabeverzeichnis ist nicht zulässig! " + meldungstext;
                        MsgBox.Show(einstellungenFormAllgemein, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                        einstellungenFormAllgemein.txtImgVerzeichnis.Select();
                        // On rejection the path is passed to Helper.DeleteDirectory before false
                        // is returned.
                        Helper.DeleteDirectory(einstellungenFormAllgemein.txtImgVerzeichnis.Text, false);
                        return false;
                    }

                    // On success a directory that already existed is left in place; one that was
                    // absent before the check is handed to Helper.DeleteDirectory.
                    if (objektErstellen) { Helper.DeleteDirectory(einstellungenFormAllgemein.txtImgVerzeichnis.Text, false); }
                    return true;
                }
                else {
                    return true;
                }
            }

            /// <summary>
            /// Einstellungen ver- u. entschlüsseln prüfen
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            /// <returns>true/false</returns>
            private static bool PruefeEinstellungenVerschluesseln(Form form) {
                Views.EinstellungenVerschluesselnForm einstellungenFormVerschl = form as Views.EinstellungenVerschluesselnForm;
                // A form of another type counts as valid, so the caller can check every dialog in
                // turn.
                if (einstellungenFormVerschl == null) { return true; }

                string meldung;
                string meldungstext;
                bool objektErstellen;

                // Vor Text-Auswertung die Textboxen trimmen.
                Formular.TextBoxTrim(einstellungenFormVerschl);

                // Allgemein prüfen
                if ((FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.RegistrierungAbschliessen) &&
                    string.IsNullOrWhiteSpace(einstellungenFormVerschl.txtVerzeichnis.Text)) {
                    // An empty data directory is refused unless the program runs to finish a
                    // registration.
                    meldung = "Geben Sie das Datenverzeichnis an oder wählen Sie eines aus!";
                    MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormVerschl.txtVerzeichnis.Select();
                    return false;
                }

                // Prüfe, ob Verzeichnis noch nicht existiert
                objektErstellen = !Directory.Exists(einstellungenFormVerschl.txtVerzeichnis.Text);
                // The data directory is checked as DirectoryType.Data for the current installation
                // type; a rejection shows the reason from meldungstext.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenFormVerschl.txtVerzeichnis.Text, Verzeichnis.DirectoryType.Data, ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp, out meldungstext)) {
                    meldung = "Das Datenverzeichnis ist nicht zulässig! " + meldungstext;
                    MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormVerschl.txtVerzeichnis.Select();
                    Helper.DeleteDirectory(einstellungenFormVerschl.txtVerzeichnis.Text, false);
                    return false;
                }
                if (objektErstellen) { Helper.DeleteDirectory(einstellungenFormVerschl.txtVerzeichnis.Text, false); }

                // Prüfe Datenverzeichnis geändert und nicht leer
                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten) && string.Compare(einstellungenFormVerschl.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, StringComparison.OrdinalIgnoreCase) != 0) {
                    try {
                        // Only files directly in the stored directory are counted; subdirectories
                        // are not searched.
                        if (Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, "*").Length > 0) {
                            meldung = string.Format(DakotaConstant.FormatProvider, "Im aktuellen Datenverzeichnis \"{0}\" befinden sich noch unverarbeitete Dateien! Wollen Sie das Datenverzeichnis trotzdem ändern?",
                                                                                   FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten);
                            // The question defaults to No (Button2); answering No keeps the dialog
                            // open with the directory box selected.
                            if (MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No) {
                                einstellungenFormVerschl.txtVerzeichnis.Select();
                                return false;
                            }
                        }
                    }
                    catch (Exception ex) { FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, ex.Message)); }
                }

                // Prüfe Blindkopien
                if (einstellungenFormVerschl.chkBcc.Checked && string.IsNullOrWhiteSpace(einstellungenFormVerschl.txtBcc.Text)) {
                    meldung = "Geben Sie die E-Mail-Adressen an! " + einstellungenFormVerschl.lblBcc.Text;
                    MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormVerschl.txtBcc.Select();
                    return false;
                }

                string[] arrEmails = einstellungenFormVerschl.txtBcc.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                // Collects the accepted addresses so the box is rewritten below in a normalised
                // ';'-separated form.
                StringBuilder emailsKommaSeparated = new StringBuilder(string.Empty);
                foreach (string eMail in arrEmails) {
                    EmailAdresse email = new EmailAdresse(eMail);
                    // IstGueltig drives the handling: empty or invalid-character results reject
                    // the whole input, umlauts ask for confirmation, and other results are
                    // accepted without a message.
                    switch (email.IstGueltig) {
                        case EmailAdresse.PruefErgebnis.Leer:
                        case EmailAdresse.PruefErgebnis.MindestensEinUngueltigesZeichen:
                            // The message names the failing address and adds the check hint from
                            // PruefHinweis.
                            meldung = string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse \"{0}\" ist ungültig! {1}",
                                                    email.Adresse, email.PruefHinweis);
                            MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                            einstellungenFormVerschl.txtBcc.Select();
                            return false;
                        case EmailAdresse.PruefErgebnis.MitUmlauten:
                            // Umlauts are allowed but warned about; with Yes the address is kept
                            // and the loop continues with the next entry.
                            meldung = string.Format(DakotaConstant.FormatProvider, "Die E-Mail-Adresse \"{0}\"enthält Umlaute!{1}{1}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{1}{1}Wollen Sie die E-Mail-Adresse dennoch übernehmen?",
                                                    email.Adresse, Environment.NewLine);
                            if (MsgBox.Show(einstellungenFormVerschl, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo) == DialogResult.No) {
                                einstellungenFormVerschl.txtBcc.Select();
                                return false;
                            }
                            break;
                    }
                    // Accepted addresses are joined with ';' without a leading separator, as in
                    // FuelleEinstellungenVerschluesseln.
                    if (emailsKommaSeparated.Length > 0) { emailsKommaSeparated.Append(";"); }
                    emailsKommaSeparated.Append(email.Adresse);
                }
                einstellungenFormVerschl.txtBcc.Text = emailsKommaSeparated.ToString();

                return true;
            }

            /// <summary>
            /// Einstellungen ent- u. entschlüsseln prüfen
            /// </summary>
            /// <param name="form">EinstellungenForm</param>
            /// <returns>true/false</returns>
            private static bool PruefeEinstellungenEntschluesseln(Form form) {
                Views.EinstellungenEntschluesselnForm einstellungenFormEntschl = form as Views.EinstellungenEntschluesselnForm;
                // A form of another type counts as valid.
                if (einstellungenFormEntschl == null) { return true; }

                string meldung;
                string meldungstext;
                bool objektErstellen;

                // Vor Text-Auswertung die Textboxen trimmen.
                Formular.TextBoxTrim(einstellungenFormEntschl);

                // Allgemein prüfen
                if ((FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.RegistrierungAbschliessen) &&
                    string.IsNullOrWhiteSpace(einstellungenFormEntschl.txtEingangsVerzeichnis.Text)) {
                    // The input directory for encrypted files is required unless the program runs
                    // to finish a registration.
                    meldung = "Geben Sie das Eingangsverzeichnis für verschlüsselte Dateien an oder wählen Sie eines aus!";
                    MsgBox.Show(einstellungenFormEntschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormEntschl.txtEingangsVerzeichnis.Select();
                    return false;
                }

                // Prüfe, ob Verzeichnis noch nicht existiert
                objektErstellen = !Directory.Exists(einstellungenFormEntschl.txtEingangsVerzeichnis.Text);
                // The input directory is checked with DirectoryType.EncryptedDataArrival, so its
                // rules can differ from those for the data directory.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenFormEntschl.txtEingangsVerzeichnis.Text, Verzeichnis.DirectoryType.EncryptedDataArrival, ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp, out meldungstext)) {
                    meldung = "Das Eingangsverzeichnis für verschlüsselte Dateien ist nicht zulässig! " + meldungstext;
                    MsgBox.Show(einstellungenFormEntschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormEntschl.txtEingangsVerzeichnis.Select();
                    Helper.DeleteDirectory(einstellungenFormEntschl.txtEingangsVerzeichnis.Text, false);
                    return false;
                }
                if (objektErstellen) { Helper.DeleteDirectory(einstellungenFormEntschl.txtEingangsVerzeichnis.Text, false); }

                // Prüfe Eingangsverzeichnis für verschlüsselte Dateien geändert und nicht leer
                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt) && string.Compare(einstellungenFormEntschl.txtEingangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, StringComparison.OrdinalIgnoreCase) != 0) {
                    try {
                        if (Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, "*").Length > 0) {
                            meldung = string.Format(DakotaConstant.FormatProvider, "Im aktuellen Eingangsverzeichnis für verschlüsselte Dateien \"{0}\" befinden sich noch unverarbeitete Dateien! Wollen Sie das Eingangsverzeichnis für verschlüsselte Dateien trotzdem ändern?",
                                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt);
                            // Default button is No, so confirming with Enter keeps the current
                            // directory and the dialog open.
                            if (MsgBox.Show(einstellungenFormEntschl, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No) {
                                einstellungenFormEntschl.txtEingangsVerzeichnis.Select();
                                return false;
                            }
                        }
                    }
                    catch (Exception ex) { FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, ex.Message)); }
                }

                // Allgemein prüfen
                if ((FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.RegistrierungAbschliessen) &&
                    string.IsNullOrWhiteSpace(einstellungenFormEntschl.txtAusgangsVerzeichnis.Text)) {
                    // The output directory for decrypted files is checked after the input
                    // directory; an error in the input directory ends the method before this
                    // point.
                    meldung = "Geben Sie das Ausgangsverzeichnis für entschlüsselte Dateien an oder wählen Sie eines aus!";
                    MsgBox.Show(einstellungenFormEntschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormEntschl.txtAusgangsVerzeichnis.Select();
                    return false;
                }

                // Prüfe, ob Verzeichnis noch nicht existiert
                objektErstellen = !Directory.Exists(einstellungenFormEntschl.txtAusgangsVerzeichnis.Text);
                // Checked with DirectoryType.PlainDataDestination; unlike the input directory, no
                // check for leftover files follows a change.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(einstellungenFormEntschl.txtAusgangsVerzeichnis.Text, Verzeichnis.DirectoryType.PlainDataDestination, ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp, out meldungstext)) {
                    meldung = "Das Ausgangsverzeichnis für entschlüsselte Dateien ist nicht zulässig! " + meldungstext;
                    MsgBox.Show(einstellungenFormEntschl, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
                    einstellungenFormEntschl.txtAusgangsVerzeichnis.Select();
                    Helper.DeleteDirectory(einstellungenFormEntschl.txtAusgangsVerzeichnis.Text, false);
                    return false;
                }
                // Only a directory that did not exist before the check is handed to
                // Helper.DeleteDirectory.
                if (objektErstellen) { Helper.DeleteDirectory(einstellungenFormEntschl.txtAusgangsVerzeichnis.Text, false); }

                return true;
            }

            /// <summary>
            /// Einstellungen Stammdatenupdate prüfen
            /// </summary>
            /// <param name="form">EinstellungensForm</param>
            /// <returns>true/false</returns>
            private static bool PruefeEinstellungenStammdatenUpdate(Form form) {

                Views.EinstellungenStammdatenUpdateForm einstellungenFormStammdaten = form as Views.EinstellungenStammdatenUpdateForm;
                // A form of another type counts as valid.
                if (einstellungenFormStammdaten == null) { return true; }

                // Vor Text-Auswertung die Textboxen trimmen.
                Formular.TextBoxTrim(form);
                // After trimming, every input is accepted; this dialog has no content checks.
                return true;
            }
        }

        #endregion

    }

}
