/*
 * Checks and saves the settings dialog, whose pages are sub-forms shown one at a time in a panel
 * and picked from a tree view. Each Pruefe method checks the directory fields of one page.
 * SpeichernClick first runs PruefeEinstellungen and then SpeichereEinstellungen, and does both
 * only when DatenGeaendert is set. SpeichereEinstellungen copies every page's controls into the
 * shared FunktionenCore.KonfigurationGesamt and then writes them with SetAllgemein and
 * SetVerzeichnis. NodeAfterSelect sets Index and calls ZeigeFormularInPanelAn to swap the visible
 * page. FormClosing and KonfigIniAuswaehlen ask before changed data is thrown away.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1Win7Pack;

using Solratia.dakota.Konstanten;
using Solratia.dakota.ProgArg;
using Solratia.dakota.Variante;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Verwaltung aller Untereinstellungsformulare
        /// </summary>
        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Prüft die Einstellungen vom Kommunikationsserver
            /// </summary>
            /// <param name="form">Aktives Formular</param>
            /// <returns>true, wenn Werte OK, ansonsten false</returns>
            private bool PruefeEinstellungenKommunikationsserver(Form form)
            {
                // Checks the eXTra directory of the communication server page and returns false at
                // the first problem, after a message and after focusing the field. In the Client
                // variant the page is accepted without any check, which matches
                // SpeichereEinstellungen skipping this area for Client.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Client)
                {
                    return true;
                }

                // Any other form type passes, so the caller can hand in whichever sub-form is
                // active and only the matching Pruefe method does real work.
                if (!(form is Views.EinstellungenKommunikationsserverForm komServerForm))
                {
                    return true;
                }

                Formular.TextBoxTrim(komServerForm);

                // The prompt for an empty field is only raised when the program function is not
                // eXTraNutzungAusschalten. In that mode an empty entry is not stopped here and
                // goes on to VerzeichnisPruefen below.
                if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.eXTraNutzungAusschalten)
                {
                    if (string.IsNullOrWhiteSpace(komServerForm.txtVerzeichnis.Text))
                    {
                        var s = "Geben Sie das eXTra-Verzeichnis an oder wählen Sie eines aus!";
                        MsgBox.Show(komServerForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Eingabe prüfen", s);

                        komServerForm.txtVerzeichnis.Select();
                        return false;
                    }
                }

                // Captured before VerzeichnisPruefen runs, so that afterwards it still says
                // whether the folder existed before the check. The cleanup after a successful
                // check depends on it.
                var pfadExistiertNicht = !Directory.Exists(komServerForm.txtVerzeichnis.Text);

                // Passes the directory type Extra and the installation type from the core
                // configuration. The reason for a rejection comes back in fehler and is appended
                // to the message shown to the user.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(komServerForm.txtVerzeichnis.Text,
                                                                                            Solratia.dakota.Verzeichnis.DirectoryType.Extra,
                                                                                            ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp,
                                                                                            out var fehler))
                {
                    var s = "Das eXTra-Verzeichnis ist nicht zulässig! " + fehler;
                    MsgBox.Show(komServerForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Eingabe prüfen", s);

                    komServerForm.txtVerzeichnis.Select();

                    Helper.DeleteDirectory(komServerForm.txtVerzeichnis.Text, false);

                    return false;
                }

                // Runs only when the check passed. A folder that already existed before the check
                // is not handed to DeleteDirectory here.
                if (pfadExistiertNicht)
                {
                    Helper.DeleteDirectory(komServerForm.txtVerzeichnis.Text, false); // leere Verzeichnisse löschen, wenn vorher nicht existent
                }

                // The question about leftover files is only asked when the stored eXTra directory
                // exists and the new entry differs from it. The comparison ignores case, so
                // switching between "C:\Extra" and "c:\extra" counts as no change and asks
                // nothing.
                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra) &&
                    string.Compare(komServerForm.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra,
                                   StringComparison.OrdinalIgnoreCase) != 0)
                {
                    try
                    {
                        // With the pattern "*" and no search option, GetFiles lists only files
                        // directly in the old folder, not files in subfolders. Any such file leads
                        // to a Yes/No question whose default is No, and answering No keeps the
                        // page invalid.
                        if (Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*").Length > 0)
                        {
                            var s = string.Format(DakotaConstant.FormatProvider,
                                                  "Im aktuellen eXTra-Verzeichnis \"{0}\" befinden sich noch Dateien! Wollen Sie das eXTra-Verzeichnis trotzdem ändern?",
                                                  FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra);
                            if (MsgBox.Show(komServerForm, MessageBoxIcon.Question, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                            "Eingabe prüfen", s, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            {
                                komServerForm.txtVerzeichnis.Select();
                                return false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // If the old folder cannot be listed, the error is only logged as a
                        // warning. The method then leaves the catch and returns true, so the new
                        // directory is accepted.
                        FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider,
                                                                    "Das Verzeichnis \"{0}\" kann nicht durchsucht werden! {1}",
                                                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, e.Message));
                    }
                }

                return true;
            }

            /// <summary>
            /// Prüft die Einstellungen Sicherung
            /// </summary>
            /// <param name="form">Aktives Formular</param>
            /// <returns>true, wenn Werte OK, ansonsten false</returns>
            private static bool PruefeEinstellungenSicherung(Form form)
            {
                // Runs the same steps as the communication server check for the backup directory,
                // using the directory type Sicherung. It is static because it reads no instance
                // state, and it has no Client-variant exception.
                if (!(form is Views.EinstellungenSicherungForm sicherungsForm))
                {
                    return true;
                }

                Formular.TextBoxTrim(sicherungsForm);

                if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.eXTraNutzungAusschalten)
                {
                    if (string.IsNullOrWhiteSpace(sicherungsForm.txtVerzeichnis.Text))
                    {
                        var s = "Geben Sie das Sicherungsverzeichnis an oder wählen Sie eines aus!";
                        MsgBox.Show(sicherungsForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Eingabe prüfen", s);

                        sicherungsForm.txtVerzeichnis.Select();
                        return false;
                    }
                }

                var pfadExistiertNicht = !Directory.Exists(sicherungsForm.txtVerzeichnis.Text);

                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(sicherungsForm.txtVerzeichnis.Text,
                                                                                            Solratia.dakota.Verzeichnis.DirectoryType.Sicherung,
                                                                                            ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp,
                                                                                            out var fehler))
                {
                    var s = "Das Sicherungsverzeichnis ist nicht zulässig! " + fehler;
                    MsgBox.Show(sicherungsForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Eingabe prüfen", s);

                    sicherungsForm.txtVerzeichnis.Select();

                    Helper.DeleteDirectory(sicherungsForm.txtVerzeichnis.Text, false);

                    return false;
                }

                if (pfadExistiertNicht)
                {
                    Helper.DeleteDirectory(sicherungsForm.txtVerzeichnis.Text, false); // leere Verzeichnisse löschen, wenn vorher nicht existent
                }

                return true;
            }

            /// <summary>
            /// Prüft die weiteren Einstellungen
            /// </summary>
            /// <param name="form">Aktives Formular</param>
            /// <returns>true, wenn Werte OK, ansonsten false</returns>
            private bool PruefeEinstellungenWeitere(Form form)
            {
                // The Weitere page is only checked in expert mode; otherwise the method returns
                // true at once. In expert mode the log directory is checked first and then the
                // dispatch directory, each with the empty-field prompt, VerzeichnisPruefen and
                // cleanup, and the method stops at the first failure.
                if (!ExpertenModus)
                {
                    return true;
                }

                if (!(form is Views.EinstellungenWeitereForm weitereForm))
                {
                    return true;
                }

                Formular.TextBoxTrim(weitereForm);

                if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.eXTraNutzungAusschalten)
                {
                    if (string.IsNullOrWhiteSpace(weitereForm.txtProtokollVerzeichnis.Text))
                    {
                        var s = "Geben Sie das Protokollverzeichnis an oder wählen Sie eines aus!";
                        MsgBox.Show(weitereForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Eingabe prüfen", s);

                        weitereForm.txtProtokollVerzeichnis.Select();
                        return false;
                    }
                }

                // Snapshot for the log directory, taken before its VerzeichnisPruefen call for the
                // same reason as in the other checks.
                var pfadExistiertNicht = !Directory.Exists(weitereForm.txtProtokollVerzeichnis.Text);

                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(weitereForm.txtProtokollVerzeichnis.Text,
                                                                                            Solratia.dakota.Verzeichnis.DirectoryType.Protokoll,
                                                                                            ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp,
                                                                                            out var fehler))
                {
                    var s = "Das Protokollverzeichnis ist nicht zulässig! " + fehler;
                    MsgBox.Show(weitereForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Eingabe prüfen", s);

                    weitereForm.txtProtokollVerzeichnis.Select();

                    Helper.DeleteDirectory(weitereForm.txtProtokollVerzeichnis.Text, false);

                    return false;
                }

                if (pfadExistiertNicht)
                {
                    Helper.DeleteDirectory(weitereForm.txtProtokollVerzeichnis.Text, false); // leere Verzeichnisse löschen, wenn vorher nicht existent
                }

                if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.eXTraNutzungAusschalten)
                {
                    if (string.IsNullOrWhiteSpace(weitereForm.txtVersandVerzeichnis.Text))
                    {
                        var s = "Geben Sie das Versandverzeichnis an oder wählen Sie eines aus!";
                        MsgBox.Show(weitereForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Eingabe prüfen", s);

                        weitereForm.txtVersandVerzeichnis.Select();
                        return false;
                    }
                }

                // The flag is reused and set again for the dispatch directory, so the cleanup
                // below refers to that folder and not to the log folder.
                pfadExistiertNicht = !Directory.Exists(weitereForm.txtVersandVerzeichnis.Text);
                // Reuses the fehler variable from the log directory check. VerzeichnisPruefen sets
                // it again as an out argument, so the message shows only the reason for the
                // dispatch directory.
                if
                    (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(weitereForm.txtVersandVerzeichnis.Text,
                                                                                             Solratia.dakota.Verzeichnis.DirectoryType.Versand,
                                                                                             ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp,
                                                                                             out fehler))
                {
                    var s = "Das Versandverzeichnis ist nicht zulässig! " + fehler;
                    MsgBox.Show(weitereForm, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Eingabe prüfen", s);

                    weitereForm.txtVersandVerzeichnis.Select();

                    Helper.DeleteDirectory(weitereForm.txtVersandVerzeichnis.Text, false);

                    return false;
                }

                if (pfadExistiertNicht)
                {
                    Helper.DeleteDirectory(weitereForm.txtVersandVerzeichnis.Text, false); // leere Verzeichnisse löschen, wenn vorher nicht existent
                }

                return true;
            }

            /// <summary>
            /// Speichert die Einstellungen
            /// </summary>
            /// <returns>true, wenn erfolgreich, ansonsten false</returns>
            private bool SpeichereEinstellungen()
            {
                // Walks all registered sub-forms, not just the visible one, so every page's
                // controls are copied into the in-memory configuration. Each case also checks the
                // form's type, and an entry whose form has a different type is skipped without
                // error. Nothing reaches the configuration store until SetAllgemein and
                // SetVerzeichnis further down.
                foreach (var formular in Formulare)
                {
                    switch (formular.Bereich)
                    {
                        case EinstellungsBereich.Allgemein:
                            if (formular.Formular is Views.EinstellungenAllgemeinForm allgemeineEinstellungenForm)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen =
                                    allgemeineEinstellungenForm.chkEmailStandardProgramm.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe =
                                    allgemeineEinstellungenForm.chkVerzeichnisAusgabe.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen =
                                    (int)allgemeineEinstellungenForm.udTage.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen =
                                    allgemeineEinstellungenForm.chkKurzprotokollBegrenzen.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl =
                                    (int)allgemeineEinstellungenForm.udKurzprotokollMaximaleAnzahl.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl =
                                    (int)allgemeineEinstellungenForm.udKurzprotokollRestAnzahl.Value;

                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ImgVerzeichnis =
                                    allgemeineEinstellungenForm.txtImgVerzeichnis.Text;
                            }

                            break;
                        case EinstellungsBereich.Verschluesseln:
                            if (formular.Formular is Views.EinstellungenVerschluesselnForm verschluesselnForm)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten = verschluesselnForm.txtVerzeichnis.Text;
                                // Stored inverted, because the checkbox means "do not archive":
                                // when it is checked, DateienArchivieren becomes false.
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren =
                                    !verschluesselnForm.chkNichtArchivieren.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen =
                                    verschluesselnForm.chkArchivLoeschen.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach =
                                    (int)verschluesselnForm.udArchivLoeschenTage.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden =
                                    verschluesselnForm.chkBcc.Checked;

                                // Existing recipients are removed before the text box is parsed
                                // again, so saving twice does not add duplicate addresses. A null
                                // list is left null at this point.
                                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger?.Count > 0)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger.Clear();
                                }

                                // With blind copies turned off, the text box is emptied as well,
                                // so the page does not keep showing addresses that were not saved.
                                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                                {
                                    verschluesselnForm.txtBcc.Text = string.Empty;
                                }
                                else
                                {
                                    var adressen = verschluesselnForm.txtBcc.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                                                     .Select(adr => new EmailAdresse(adr));
                                    foreach (var adr in adressen)
                                    {
                                        // The list is only created when at least one address is
                                        // added. If blind copies are on but the text is empty or
                                        // holds only semicolons, the list stays as it was after
                                        // the clearing above, either empty or null.
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger ??=
                                            new List<EmailAdresse>();

                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger.Add(adr);
                                    }
                                }
                            }

                            break;
                        case EinstellungsBereich.Entschluesseln:
                            if (formular.Formular is Views.EinstellungenEntschluesselnForm entschluesselnForm)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt = entschluesselnForm.txtEingangsVerzeichnis.Text;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt = entschluesselnForm.txtAusgangsVerzeichnis.Text;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei =
                                    entschluesselnForm.chkVsNrVerarbeiten.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn =
                                    entschluesselnForm.chkVsNrAnzeigen.Checked;
                            }

                            break;
                        case EinstellungsBereich.StammdatenUpdate:
                            if (formular.Formular is Views.EinstellungenStammdatenUpdateForm stammdatenUpdateForm)
                            {
                                // The three option buttons are checked one after another, and only
                                // a checked one changes the settings. The days value from udTage
                                // is stored only for the reminder option. If none is checked, the
                                // stored values stay as they were.
                                if (stammdatenUpdateForm.optHinweis.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage =
                                        (int)stammdatenUpdateForm.udTage.Value;
                                }

                                if (stammdatenUpdateForm.optAutomatischDurchfuehren.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = true;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                                }

                                if (stammdatenUpdateForm.optDeaktivieren.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                                }
                            }

                            break;
                        case EinstellungsBereich.Kommunikationsserver:
                            // For the Client variant this area is not written at all, so the
                            // stored eXTra directory and server settings stay as they were.
                            if (FunktionenCore.ProgrammArgumente.DakotaVariante !=
                                DakotaVariante.Client)
                            {
                                if (formular.Formular is Views.EinstellungenKommunikationsserverForm komServerForm)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra = komServerForm.txtVerzeichnis.Text;

                                    // Goes through the ExtraServerType values and keeps only
                                    // GkvServer and DatensendeServer. GetIndex finds each server's
                                    // slot in the ExtraServer array, and the default branch below
                                    // throws for any other value.
                                    foreach (var serverType in Enum.GetValues(typeof(DakotaConstant.Extra.ExtraServerType))
                                                                   .Cast<DakotaConstant.Extra.ExtraServerType>().Where(item => item == DakotaConstant.Extra.ExtraServerType.GkvServer ||
                                                                                                          item ==
                                                                                                          DakotaConstant.Extra.ExtraServerType
                                                                                                              .DatensendeServer))
                                    {
                                        var idx = FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(serverType);
                                        // Both servers get the same timeout, taken from the
                                        // trackbar's value.
                                        FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[idx].Timeout =
                                            komServerForm.trbTimeOut.Value;

                                        switch (serverType)
                                        {
                                            case DakotaConstant.Extra.ExtraServerType.GkvServer:
                                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[idx]
                                                         .QuittiereAutomatisch = komServerForm.chkGkvKomAutoQuitt.Checked;
                                                break;
                                            case DakotaConstant.Extra.ExtraServerType.DatensendeServer:
                                                FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[idx]
                                                         .QuittiereAutomatisch = komServerForm.chkDsrvKomAutoQuitt.Checked;
                                                break;
                                            default:
                                                throw new InvalidDataException(string.Format("Der eXTra-Server {0} ist unbekannt.", serverType));
                                        }
                                    }

                                    // The status query, the check of returned files and its age
                                    // limit are only taken over in expert mode. Outside it they
                                    // keep their stored values.
                                    if (ExpertenModus)
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart =
                                            komServerForm.chkGenStatusAbfrage.Checked;
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien =
                                            komServerForm.chkFileProof.Checked;
                                        // The age limit is only kept while the check of returned
                                        // files is on. For example, with the box checked and
                                        // udTage at 30 it stores 30, and with the box unchecked it
                                        // stores 0 whatever udTage shows.
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls =
                                            (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien
                                                 ? (int)komServerForm.udTage.Value
                                                 : 0);
                                    }
                                }
                            }

                            break;
                        case EinstellungsBereich.Sicherung:
                            if (formular.Formular is Views.EinstellungenSicherungForm sicherungsForm)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup = sicherungsForm.txtVerzeichnis.Text;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv = sicherungsForm.chkArchiv.Checked;

                                // The reminder option stores the interval. The deactivate option
                                // only sets the flag and leaves the last interval stored, so
                                // switching back restores the days shown by the form.
                                if (sicherungsForm.optHinweis.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen = (int)sicherungsForm.udTage.Value;
                                }

                                if (sicherungsForm.optDeaktivieren.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert = true;
                                }
                            }

                            break;
                        case EinstellungsBereich.WeitereEinstellungen:
                            // Outside expert mode the log and dispatch directories and the
                            // character set stay as they were, which matches
                            // PruefeEinstellungenWeitere accepting the page without a check.
                            if (ExpertenModus)
                            {
                                if (formular.Formular is Views.EinstellungenWeitereForm weitereForm)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll = weitereForm.txtProtokollVerzeichnis.Text;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand = weitereForm.txtVersandVerzeichnis.Text;

                                    // The character set is only overwritten when the selected item
                                    // is a Zeichensatz with a non-blank Wert. An empty selection
                                    // or an item of another type keeps the stored value.
                                    var zeichensatz = weitereForm.cboZeichensatz.SelectedItem as EinstellungsFormulare.Zeichensatz;

                                    if (!string.IsNullOrWhiteSpace(zeichensatz?.Wert))
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei = zeichensatz.Wert;
                                    }

                                    // The two menu options are only taken over in the DakotaGui
                                    // variant. Other variants keep their stored values.
                                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaGui)
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen =
                                            weitereForm.chkStatusabfrageErstellenImMenueAnzeigen.Checked;
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen =
                                            weitereForm.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked;
                                    }
                                }
                            }

                            break;
                    }
                }

                // quelle stays an empty string unless the program function is
                // eXTraNutzungAusschalten. Whatever it holds is passed as it is to SetAllgemein
                // and SetVerzeichnis.
                var quelle = string.Empty;
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.eXTraNutzungAusschalten)
                {
                    // In the eXTraNutzungAusschalten mode the configuration ini file becomes the
                    // source, and a dated backup copy of it is made before anything is written.
                    quelle = FunktionenCore.KonfigIni;

                    // Sicherungskopie der Datei dakota?.ini erstellen
                    this.ErstelleSicherungsKopieDerKonfigIni(quelle);
                }

                // SetAllgemein runs first and SetVerzeichnis second. The first failure is shown on
                // the main form, logged as a warning and returns false. The values copied into
                // KonfigurationGesamt above are not reverted by this method.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(quelle, out var fehlerMeldung))
                {
                    MsgBox.Show(DakotaGui.Hauptformular, fehlerMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                "Einstellungen speichern", fehlerMeldung);

                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);

                    return false;
                }

                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(quelle, out fehlerMeldung))
                {
                    MsgBox.Show(DakotaGui.Hauptformular, fehlerMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                                "Einstellungen speichern", fehlerMeldung);

                    FunktionenCore.ProgrammLogger.Warn(fehlerMeldung);

                    return false;
                }

                return true;
            }

            /// <summary>
            /// Erstellt eine Sicherungskopie der Datei dakota?.ini
            /// </summary>
            /// <param name="datei">Zu sichernde Datei</param>
            private void ErstelleSicherungsKopieDerKonfigIni(string datei)
            {
                // The backup name is the file name plus a dot and the current date formatted as
                // yyyyMMdd. Every save on the same day therefore targets the same backup file.
                var sicherung = string.Format(DakotaConstant.FormatProvider, "{0}.{1:yyyyMMdd}", datei, DateTime.Now);
                // An existing backup from today is only replaced if the user confirms. No is the
                // default and returns without copying, and the save still goes on because the
                // caller gets no result from this method.
                if (File.Exists(sicherung))
                {
                    if (MsgBox.Show(this.EinstellungenHauptFormular, MessageBoxIcon.Question,
                                    "Heute ist bereits eine Sicherungskopie erstellt worden! Soll diese Sicherung überschrieben werden?",
                                    FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherungskopie erstellen",
                                    "Heute ist bereits eine Sicherungskopie erstellt worden! Soll diese Sicherung überschrieben werden?",
                                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }

                // The old backup is removed before copying. File.Copy is then also called with
                // overwrite set to true.
                Helper.LoescheDatei(sicherung);
                try
                {
                    // A failed copy is only reported in a message. The exception is not passed on,
                    // so SpeichereEinstellungen goes on to write the settings without a backup.
                    File.Copy(datei, sicherung, true);
                }
                catch (Exception e)
                {
                    var s = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei,
                                          sicherung, e.Message);
                    MsgBox.Show(this.EinstellungenHauptFormular, MessageBoxIcon.Information, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Sicherungskopie erstellen", s);
                }
            }

            /// <summary>
            /// Zeigt das aktuelle Formular im Panel an
            /// </summary>
            private void ZeigeFormularInPanelAn()
            {
                // Returns before any work until the main settings form is set, because every later
                // step uses its tree view and panel.
                if (this.EinstellungenHauptFormular == null)
                {
                    return;
                }

                // Looks for the entry whose Bereich equals Index and resets the colours of every
                // other tree node. If several entries match, the last one wins.
                EinstellungsFormular anzuzeigendesFormular = null;
                foreach (var formular in this.Formulare)
                {
                    if (formular.Bereich == Index)
                    {
                        anzuzeigendesFormular = formular;
                    }
                    else
                    {
                        // Nodes[key] returns null for a key that is not in the tree. The
                        // Kommunikationsserver node in the Client variant and the
                        // WeitereEinstellungen node outside expert mode are skipped here.
                        if ((FunktionenCore.ProgrammArgumente.DakotaVariante != DakotaVariante.Client) ||
                            (formular.Bereich != EinstellungsBereich.Kommunikationsserver))
                        {
                            if (!ExpertenModus && formular.Bereich == EinstellungsBereich.WeitereEinstellungen) { continue; }
                            // Clears any earlier highlight by giving the node the normal window
                            // colours again.
                            this.EinstellungenHauptFormular.treeView.Nodes[formular.TreeViewKey].BackColor = SystemColors.Window;
                            this.EinstellungenHauptFormular.treeView.Nodes[formular.TreeViewKey].ForeColor = SystemColors.WindowText;
                        }
                    }
                }

                // If no entry matches Index, the panel and the selection are left unchanged.
                if (anzuzeigendesFormular == null)
                {
                    return;
                }

                // Hides every page in the panel before the chosen one is shown. The cast means the
                // panel must hold only Form controls.
                foreach (var c in this.EinstellungenHauptFormular.panelMain.Controls)
                {
                    ((Form)c).Hide();
                }

                // Scrolls the chosen node into view, selects it and marks it with CadetBlue and
                // the highlight text colour. The other nodes were reset above, so only this one
                // stands out.
                this.EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].EnsureVisible();
                this.EinstellungenHauptFormular.treeView.SelectedNode = this.EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey];
                this.EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].BackColor = Color.CadetBlue;
                this.EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].ForeColor = SystemColors.HighlightText;
                this.EinstellungenHauptFormular.panelMain.Select();
                // Finds the page to show by comparing form names without regard to case, not by
                // object reference. Every control with a matching name is shown.
                var query =
                    from Form control in this.EinstellungenHauptFormular.panelMain.Controls
                    where string.Compare(control.Name, anzuzeigendesFormular.Formular.Name, StringComparison.OrdinalIgnoreCase) == 0
                    select control;
                foreach (var f in query)
                {
                    f.Show();
                }

                // Assigns a TopicId to the main form for each area. WeitereEinstellungen leaves
                // the previous TopicId in place.
                switch (Index)
                {
                    case EinstellungsBereich.Allgemein:
                        this.EinstellungenHauptFormular.TopicId = 1170;
                        break;
                    case EinstellungsBereich.Verschluesseln:
                        this.EinstellungenHauptFormular.TopicId = 1171;
                        break;
                    case EinstellungsBereich.Entschluesseln:
                        this.EinstellungenHauptFormular.TopicId = 1172;
                        break;
                    case EinstellungsBereich.StammdatenUpdate:
                        this.EinstellungenHauptFormular.TopicId = 1174;
                        break;
                    case EinstellungsBereich.Kommunikationsserver:
                        this.EinstellungenHauptFormular.TopicId = 1175;
                        break;
                    case EinstellungsBereich.Sicherung:
                        this.EinstellungenHauptFormular.TopicId = 1176;
                        break;
                    case EinstellungsBereich.WeitereEinstellungen:
                        break;
                    default:
                        // Any Index outside the listed areas throws InvalidDataException, after
                        // the page has already been shown.
                        throw new InvalidDataException(string.Format("Der Einstellungsbereich {0} ist unbekannt.", Index));
                }
            }

            /// <summary>
            /// Ändert im TreeView den aktuellen Bereich
            /// </summary>
            /// <param name="sender">Referenz auf Forumlar</param>
            /// <param name="e">TreeView Node</param>
            public void NodeAfterSelect(object sender, TreeViewEventArgs e)
            {
                // Maps the selected tree node back to its area. Formulare is indexed by the
                // numeric value of each EinstellungsBereich, so it must hold one entry per area at
                // that position.
                foreach (EinstellungsBereich b in Enum.GetValues(typeof(EinstellungsBereich)))
                {
                    // Node names and TreeViewKey values are compared without regard to case.
                    if (string.Compare(e.Node.Name, this.Formulare[(int)b].TreeViewKey, StringComparison.OrdinalIgnoreCase) != 0) { continue; }

                    // The first matching area becomes Index and its page is shown. If no area
                    // matches, nothing changes.
                    Index = b;
                    this.ZeigeFormularInPanelAn();
                    return;
                }
            }

            /// <summary>
            /// Führt Prüfungen durch und speichert gegebenenfalls die Einstellungen.
            /// </summary>
            /// <param name="sender">Referenz zum Button</param>
            /// <param name="e">EventArgs</param>
            public void SpeichernClick(object sender, EventArgs e)
            {
                // zuerst Fehler bzgl. Eingaben prüfen
                if (DatenGeaendert && !this.PruefeEinstellungen()) { return; }

                // anschließend Daten gegebener Falls speichern
                if (DatenGeaendert && !this.SpeichereEinstellungen()) { return; }

                // Reached when nothing was changed, or when both the check and the save succeeded.
                // The cast means sender must be a Button and would throw for any other type. The
                // Apply button only greys itself out and leaves the dialog open.
                if ((System.Windows.Forms.Button)sender == this.EinstellungenHauptFormular.cmdUebernehmen)
                {
                    this.EinstellungenHauptFormular.cmdUebernehmen.Enabled = false;
                }
                else if (sender == this.EinstellungenHauptFormular.cmdOk)
                {
                    // OK sets the dialog result and closes the form, which also raises the
                    // FormClosing handler. This also happens when no data was changed.
                    this.EinstellungenHauptFormular.DialogResult = DialogResult.OK;
                    this.EinstellungenHauptFormular.Close();
                }
            }

            /// <summary>
            /// Es wird eine neue Ini-Datei ausgewählt
            /// </summary>
            /// <param name="sender">Referenz zum Button</param>
            /// <param name="e">EventArgs</param>
            public void KonfigIniAuswaehlen(object sender, EventArgs e)
            {
                // Changed settings are only thrown away after the user confirms. No is the
                // default, and answering No keeps the dialog open.
                if (DatenGeaendert)
                {
                    var s = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine +
                            "Wollen Sie die geänderten Einstellungen verwerfen?";
                    if (MsgBox.Show(this.EinstellungenHauptFormular, MessageBoxIcon.Question, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                    "Geänderte Einstellungen verwerfen", s, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) ==
                        DialogResult.No)
                    {
                        return;
                    }
                }

                // Unhooks the closing handler first so that Close does not ask about changes a
                // second time. The flag set afterwards tells the caller that a new ini file should
                // be chosen.
                this.EinstellungenHauptFormular.FormClosing -= this.FormClosing;
                this.EinstellungenHauptFormular.Close();
                FunktionenCore.KonfigIniNeuAuswaehlen = true;
            }

            /// <summary>
            /// Prüft, bevor das Formular geschlossen wird, ob es geänderte Einstellungen gibt
            /// </summary>
            /// <param name="sender">Referenz zum Button</param>
            /// <param name="e">EventArgs</param>
            public void FormClosing(object sender, FormClosingEventArgs e)
            {
                // Unchanged settings close without a question. Changed ones ask whether to discard
                // them, and No cancels the close.
                if (!DatenGeaendert)
                {
                    return;
                }

                var s = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine +
                        "Wollen Sie die geänderten Einstellungen verwerfen?";
                if (MsgBox.Show(this.EinstellungenHauptFormular, MessageBoxIcon.Question, s, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                                "Geänderte Einstellungen verwerfen", s, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) ==
                    DialogResult.No)
                {
                    // Cancelling keeps the dialog open with its edits, so the user can still apply
                    // or save them.
                    e.Cancel = true;
                }
            }

            /// <summary>
            /// Wird vom Control-Event ValueChange abgerufen
            /// </summary>
            /// <param name="sender">Referenz zum Control</param>
            /// <param name="e">EventArgs</param>
            private void ControlValueChanged(object sender, EventArgs e)
            {
                // Called by the sub-forms' value-change events. The Apply button is only enabled
                // while DatenGeaendert reports changes, so it goes grey again when the values
                // match the stored ones.
                this.EinstellungenHauptFormular.cmdUebernehmen.Enabled = DatenGeaendert;
            }
        }
    }
}
