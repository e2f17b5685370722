/*
 * Checks and stores the pages of a settings dialog whose pages are Forms inside panelMain of
 * EinstellungenHauptFormular, each tied to a tree node by its TreeViewKey. PruefeEinstellungen
 * runs each Formulare entry's Validate and, on the first failure, selects that page's node. The
 * per-page check methods return true when the page does not apply, and otherwise check directories
 * through CheckDirectory and, for encryption, the BCC address list. SpeichereEinstellungen runs
 * each entry's Save, which copies controls into the shared
 * FunktionenCore.KonfigurationGesamt.Allgemein object, then writes the general options and
 * directories to the configuration file. ZeigeFormularInPanelAn shows the page for Index,
 * highlights its node and sets the help topic.
 */
using System.IO;
using System.Text;
using SOLRATIA.dakota.DakotaGui.Controls;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Konfiguration.Enumeration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Names the settings pages; ZeigeFormularInPanelAn matches each Formulare entry's Bereich
        /// against Index by these values, and its switch has a case for every value listed here, so
        /// a new value needs a case there or showing that page throws InvalidDataException.
        /// </summary>
        private enum EinstellungsBereich
        {
            Allgemein,
            Verschluesseln,
            Entschluesseln,
            StammdatenUpdate,
            Kommunikationsserver,
            Sicherung,
            WeitereEinstellungen
        }
        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Returns true only when every entry passed: validation stops at the first entry whose
            /// Validate returns false, so later pages are not checked. With an empty Formulare the
            /// loop never runs and the result stays false. Example: three pages where the second
            /// fails gives false, the third is never validated, and the second page's node is
            /// selected.
            /// </summary>
            private bool PruefeEinstellungen()
            {
                var ret = false;

                // für alle Formulare prüfen ob sie korrekt ausgefüllt sind. Tritt der
                // erste Fehler auf wird das Formular auf die Eingabe von Daten des
                // betreffenden Bereichs vorbereitet und der Prüfvorgang abgebrochen.
                foreach(var einst in Formulare)
                {
                    ret = einst.Validate(einst.Formular);
                    if (ret)
                    {
                        continue;
                    }
                    // Any missing link (no main form, no tree, no node under that key) ends the
                    // loop with false without moving the selection.
                    var tv = EinstellungenHauptFormular?.treeView;
                    var treeViewKey = einst?.TreeViewKey;
                    var node = tv?.Nodes[treeViewKey];
                    if (node == null)
                    {
                        break;
                    }
                    // Clearing the selection first makes the following assignment a real selection
                    // change even when the failing page's node is already selected; EnsureVisible
                    // expands and scrolls the tree so the node can be seen.
                    tv.SelectedNode = null;
                    node.EnsureVisible();
                    tv.SelectedNode = node;
                    break;
                }
                return ret;
            }

            /// <summary>
            /// Only the LE variant has a field to check on this page; every other variant passes at
            /// once. A Form of another type also passes, so the method can be handed any page.
            /// </summary>
            private bool PruefeEinstellungenAllgemein(Form form)
            {
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.LE)
                {
                    return true;
                }

                if (!(form is EinstellungenAllgemeinForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;

                // Outside setup, "verzeichnisErforderlich" is true; the same flag is passed to every directory
                // check.
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                // CheckDirectory gets the page, the text box, a display name, the path currently
                // in the configuration, the DirectoryType and the required flag; its result is
                // this page's result.
                return CheckDirectory(frm, frm.txtImgVerzeichnis, "Ausgabeverzeichnis", verzeichnis.ImgVerzeichnis, DirectoryType.ImgVerzeichnis, verzeichnisErforderlich, false);

            }

            /// <summary>
            /// Checks the Eingangsverzeichnis first and returns false as soon as it fails, so the
            /// Ausgangsverzeichnis is only checked once the first one passes.
            /// </summary>
            private bool PruefeEinstellungenEntschluesseln(Form form)
            {
                if (!(form is EinstellungenEntschluesselnForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                if (!CheckDirectory(frm, frm.txtEingangsVerzeichnis, "Eingangsverzeichnis für verschlüsselte Dateien", verzeichnis.EingangVerschluesselt, DirectoryType.EingangVerschluesselt, verzeichnisErforderlich, true))
                {
                    return false;
                }

                return CheckDirectory(frm, frm.txtAusgangsVerzeichnis, "Ausgangsverzeichnis für entschlüsselte Dateien", verzeichnis.AusgangEntschluesselt, DirectoryType.AusgangEntschluesselt, verzeichnisErforderlich, false);
            }

            /// <summary>
            /// The reverse of the Allgemein check: the LE variant skips this page entirely,
            /// matching ZeigeFormularInPanelAn, which leaves the LE Kommunikationsserver node's
            /// colours alone.
            /// </summary>
            private bool PruefeEinstellungenKommunikationsserver(Form form)
            {
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                {
                    return true;
                }

                if (!(form is EinstellungenKommunikationsserverForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                return CheckDirectory(frm, frm.txtVerzeichnis, "eXTra-Verzeichnis", verzeichnis.Extra, DirectoryType.Extra, verzeichnisErforderlich, true);
            }

            /// <summary>
            /// Only the backup directory is checked; the interval and the radio buttons on this
            /// page are taken as entered.
            /// </summary>
            private bool PruefeEinstellungenSicherung(Form form)
            {
                if (!(form is EinstellungenSicherungForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                return CheckDirectory(frm, frm.txtVerzeichnis, "Sicherungsverzeichnis", verzeichnis.Backup, DirectoryType.Backup, verzeichnisErforderlich, false);
            }

            /// <summary>
            /// Apart from the FormularHelper.TextBoxTrim call nothing is checked; a page of this
            /// type always passes.
            /// </summary>
            private bool PruefeEinstellungenStammdatenUpdate(Form form)
            {
                if (!(form is EinstellungenStammdatenUpdateForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                return true;
            }

            /// <summary>
            /// Checks the data directory first, then the BCC list. Every entry in the box is
            /// checked whether or not BCC is ticked, and each accepted entry is appended to a new
            /// text, so the method stops at the first refused address and the box is only rewritten
            /// when all entries pass.
            /// </summary>
            private bool PruefeEinstellungenVerschluesseln(Form form)
            {
                if (!(form is EinstellungenVerschluesselnForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                if (!CheckDirectory(frm, frm.txtVerzeichnis, "Datenverzeichnis", verzeichnis.Daten, DirectoryType.Daten, verzeichnisErforderlich, true))
                {
                    return false;
                }

                // Ticking BCC with an empty box fails here with a hint that quotes the label's
                // text, and focus goes back to the box.
                if (frm.chkBcc.Checked && frm.txtBcc.Text.IsEmpty())
                {
                    // Es muss mindestens eine Adresse angegeben werden
                    MessageBoxService.Show(frm,
                                      MessageBoxIcon.Information,
                                      "Geben Sie die E-Mail-Adressen an! " + frm.lblBcc.Text);
                    frm.txtBcc.Select();
                    return false;
                }

                StringBuilder text = new StringBuilder();
                // RemoveEmptyEntries drops empty pieces, so doubled or trailing separators produce
                // no address and no message.
                string[] emails = frm.txtBcc.Text.Split(DakotaConstant.SemikolonSeparator, StringSplitOptions.RemoveEmptyEntries);
                foreach (string email in emails)
                {
                    EmailAdresse adresse = new EmailAdresse(email);
                    EmailAdresse.VerifyResult check_result = adresse.IsValid;
                    // NotChecked is treated like Invalid: the address is refused together with its
                    // VerifyHint and the check ends at that entry.
                    if (check_result == EmailAdresse.VerifyResult.NotChecked || check_result == EmailAdresse.VerifyResult.Invalid)
                    {
                        // Adresse enthält keines der erforderlichen Zeichen.
                        MessageBoxService.Show(frm,
                                      MessageBoxIcon.Information,
                                      "Die E-Mail-Adresse \"" + adresse.Adresse + "\" ist ungültig! " +
                                      adresse.VerifyHint);
                        frm.txtBcc.Select();
                        return false;
                    }

                    // Addresses with umlauts are kept only when the user answers Yes; No stops the
                    // check with focus on the box. Any other result falls through and the address
                    // is kept without a question.
                    if (check_result == EmailAdresse.VerifyResult.ValidWithUmlauts)
                    {
                        // Adresse enthält zwar die erforderlichen Zeichen, doch auch unerlaubte.
                        if (MessageBoxService.Show(frm,
                                      MessageBoxIcon.Question,
                                      "Die E-Mail-Adresse \"" + adresse.Adresse + "\" enthält Umlaute!" + "\n\n" +
                                      "Dies ist zwar zulässig, doch die meisten E-Mail-Programme und -Server " +
                                      "lehnen solche Adressen ab!" + "\n\n" +
                                      "Wollen Sie sie dennoch übernehmen?",
                                      MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            frm.txtBcc.Select();
                            return false;
                        }
                    }

                    // The separator goes only between addresses: for two accepted entries A and B
                    // the text becomes A;B, with no leading or trailing semicolon.
                    if (text.Length > 0)
                    {
                        text.Append(';');
                    }
                    text.Append(adresse.Adresse);
                }

                // gespeicherte Adressen nochmal im Dialog eintragen,
                // damit Unerlaubte enthalten bleiben.
                frm.txtBcc.Text = text.ToString();

                return true;
            }

            /// <summary>
            /// Checks the Protokoll directory and then the Versand directory, stopping at the first
            /// that fails.
            /// </summary>
            private bool PruefeEinstellungenWeitere(Form form)
            {
                // Nur wenn die Expertenseiten aktiv sind ist das Formular relevant.
                if (!ExpertenModus)
                {
                    return true;
                }

                if (!(form is EinstellungenWeitereForm frm))
                {
                    return true;
                }

                FormularHelper.TextBoxTrim(frm);
                var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;
                var verzeichnisErforderlich = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.KonfigurationsTool;

                if (!CheckDirectory(frm, frm.txtProtokollVerzeichnis, "Protokollverzeichnis", verzeichnis.Protokoll, DirectoryType.Protokoll, verzeichnisErforderlich, false))
                {
                    return false;
                }

                return CheckDirectory(frm, frm.txtVersandVerzeichnis, "Versandverzeichnis", verzeichnis.Versand, DirectoryType.Versand, verzeichnisErforderlich, false);
            }

            /// <summary>
            /// Copies the page's controls into the shared Allgemein object in memory only;
            /// SpeichereEinstellungen writes them to the file. The up-down values are decimals cast
            /// to int, so any fraction is dropped.
            /// </summary>
            private void SpeichereAllgemein(EinstellungenAllgemeinForm frm)
            {
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe = frm.chkVerzeichnisAusgabe.Checked;
                allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen = (int)frm.udTage.Value;
                allgemein.Optionen.KurzprotokollBegrenzen = frm.chkKurzprotokollBegrenzen.Checked;
                allgemein.Optionen.KurzprotokollMaximaleAnzahl = (int)frm.udKurzprotokollMaximaleAnzahl.Value;
                allgemein.Optionen.KurzprotokollRestAnzahl = (int)frm.udKurzprotokollRestAnzahl.Value;
                allgemein.Verzeichnis.ImgVerzeichnis = frm.txtImgVerzeichnis.Text;
            }

            /// <summary>
            /// Runs no validation itself. Every entry's Save is called first so the shared
            /// Allgemein object holds all pages' values, then SetAllgemein and SetVerzeichnis write
            /// them. Only in KonfigurationsTool mode is the configuration path filled in and
            /// ErstelleSicherungsKopieDerKonfigIni called with it before writing; otherwise an
            /// empty path is passed. A failure shows the message on the main form, logs it as a
            /// warning and returns false; if SetAllgemein fails, SetVerzeichnis is not attempted.
            /// </summary>
            private bool SpeichereEinstellungen()
            {
                // Zunächst die Speichermethoden der Formulare aufrufen.
                foreach(var einst in Formulare)
                {
                    einst.Save(einst.Formular);
                }

                // Für die weitere Verarbeitung muss der Pfad zur Konfigurationsdatei ermittelt werden
                var konfigIni = string.Empty;
                if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KonfigurationsTool)
                {
                    konfigIni = FunktionenCore.FunktionenCore.KonfigIni;
                    ErstelleSicherungsKopieDerKonfigIni(FunktionenCore.FunktionenCore.KonfigIni);
                }

                // danach werden die global gesetzten Werte in die Konfigurationsdatei
                // geschrieben.
                if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(konfigIni, out var result))
                {
                    MessageBoxService.Show(Gui.Hauptformular, result);
                    Logger.LogWarning("{Warning}", result);
                    return false;
                }

                if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(konfigIni, out result))
                {
                    MessageBoxService.Show(Gui.Hauptformular, result);
                    Logger.LogWarning("{Warning}", result);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Copies both decryption directories and the two Versicherungsnummer options into the
            /// shared object; nothing here checks them.
            /// </summary>
            private void SpeichereEntschluesseln(EinstellungenEntschluesselnForm frm)
            {
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Verzeichnis.EingangVerschluesselt = frm.txtEingangsVerzeichnis.Text;
                allgemein.Verzeichnis.AusgangEntschluesselt = frm.txtAusgangsVerzeichnis.Text;
                allgemein.Optionen.ErzeugeVersicherungsnummerDatei = frm.chkVsNrVerarbeiten.Checked;
                allgemein.Optionen.ZeigeVersicherungsnummerDialogAn = frm.chkVsNrAnzeigen.Checked;
            }

            /// <summary>
            /// Stores the eXTra directory, then per-server settings, then, in expert mode only, the
            /// status-query and returned-file options.
            /// </summary>
            private void SpeichereKommunikationsserver(EinstellungenKommunikationsserverForm frm)
            {
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Verzeichnis.Extra = frm.txtVerzeichnis.Text;

                var isKV264Enabled = allgemein.Optionen.IsKV264Enabled;
                // EMAIL_TRANSFER is never configured here, and KV264 only when KV264 is enabled; every
                // remaining server gets the same timeout from the slider.
                foreach (var extraServer in DakotaConstant.Extra.GetValidExtraServer().Where(ev => ev != DakotaConstant.Extra.ExtraServerType.EMAIL_TRANSFER && (ev != DakotaConstant.Extra.ExtraServerType.KV264 || isKV264Enabled)))
                {
                    // The entry is looked up per server type through GetIndex, so the slot order
                    // in ExtraServer does not have to match the order of GetValidExtraServer.
                    var index = allgemein.ExtraServerEinstellungen.GetIndex(extraServer);
                    allgemein.ExtraServerEinstellungen.ExtraServer[index].Timeout = frm.trbTimeOut.Value;
                    switch (extraServer)
                    {
                        case DakotaConstant.Extra.ExtraServerType.GKV:
                            allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch = frm.chkGkvKomAutoQuitt.Checked;
                            break;
                        case DakotaConstant.Extra.ExtraServerType.DSRV:
                            allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch = frm.chkDsrvKomAutoQuitt.Checked;
                            break;
                        case DakotaConstant.Extra.ExtraServerType.KV264:
                            break;
                        default:
                            // A server type without a case here throws, but only after its timeout
                            // was written above and after earlier servers in the loop were already
                            // updated.
                            throw new InvalidDataException($"Der eXTra-Server {extraServer} ist unbekannt.");
                    }
                }

                // Outside expert mode the status-query and returned-file options keep their stored
                // values.
                if (!ExpertenModus)
                {
                    return;
                }

                // Experte
                allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart = frm.chkGenStatusAbfrage.Checked;
                allgemein.Optionen.PruefeRueckgemeldeteDateien = frm.chkFileProof.Checked;
                // With file checking off the age is stored as 0 whatever udTage shows: checkbox
                // off and 30 entered gives 0, checkbox on gives 30.
                allgemein.Optionen.RueckgemeldeteDateienAelterAls = allgemein.Optionen.PruefeRueckgemeldeteDateien ? (int)frm.udTage.Value : 0;
            }

            /// <summary>
            /// The archive option is always stored. With optHinweis the hint is on and udTage
            /// becomes the interval; with optDeaktivieren the hint is off and the stored interval
            /// stays as it was. If neither button is checked the hint flag is not touched.
            /// </summary>
            private void SpeichereSicherung(EinstellungenSicherungForm frm)
            {
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Verzeichnis.Backup = frm.txtVerzeichnis.Text;
                allgemein.Optionen.BackupMitArchiv = frm.chkArchiv.Checked;
                if (frm.optHinweis.Checked)
                {
                    allgemein.Optionen.HinweisAufBackupDeaktiviert = false;
                    allgemein.Optionen.BackupIntervallInTagen = (int)frm.udTage.Value;
                }
                if (frm.optDeaktivieren.Checked)
                {
                    allgemein.Optionen.HinweisAufBackupDeaktiviert = true;
                }
            }

            /// <summary>
            /// Only the hint option stores the day count from udTage; the other two options keep
            /// the previously stored count. If no option is checked, nothing on this page changes.
            /// </summary>
            private void SpeichereStammdatenUpdate(EinstellungenStammdatenUpdateForm frm)
            {
                //Customizing: Stammdaten Update automatisch beim Programmstart durchfuehren
                //   true   = automatisch durchführen
                //   false  = nachfragen
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                if (frm.optHinweis.Checked)
                {   // bei Programmstart hinweisen, wann das letzte Stammdatenupdate gemacht wurde; ob Stammdatenupdate durchgeführt werden soll.
                    allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                    allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                    allgemein.Optionen.HinweisAufStammdatenupdateAlleTage = (int)frm.udTage.Value;
                }
                if (frm.optAutomatischDurchfuehren.Checked)
                {   // Stammdatenupdate immer automatisch beim Programstart durchführen wenn die Anzahl der Tage seit dem letzten Update überschritten wurde.
                    allgemein.Optionen.StammdatenupdateBeimProgrammstart = true;
                    allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                }
                if (frm.optDeaktivieren.Checked)
                {   // Es wird bei Programmstart nicht auf das Stammdatenupdate hingewiesen. Nutzer kann Update manuell ausführen.
                    allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                    allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                }
            }

            /// <summary>
            /// BccReceiver is created when null and always emptied, then refilled from the text box
            /// only when BCC is ticked; unticking empties both the list and the box. Each piece of
            /// the split text becomes one EmailAdresse with no further check, so when
            /// PruefeEinstellungenVerschluesseln has run first, the text holds only addresses it
            /// accepted.
            /// </summary>
            private void SpeichereVerschluesseln(EinstellungenVerschluesselnForm frm)
            {

                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Verzeichnis.Daten = frm.txtVerzeichnis.Text;

                // The checkbox means not archiving, so its value is inverted: ticked stores
                // DateienArchivieren as false.
                allgemein.Optionen.DateienArchivieren = !frm.chkNichtArchivieren.Checked;
                allgemein.Optionen.ArchivierteDateienLoeschen = frm.chkArchivLoeschen.Checked;
                allgemein.Optionen.ArchivierteDateienLoeschenNach = (int)frm.udArchivLoeschenTage.Value;
                allgemein.Optionen.SendBlindCopy = frm.chkBcc.Checked;

                allgemein.Optionen.BccReceiver ??= new List<EmailAdresse>();
                allgemein.Optionen.BccReceiver.Clear();

                if (frm.chkBcc.Checked)
                {
                    string[] emails = frm.txtBcc.Text.Split(DakotaConstant.SemikolonSeparator, StringSplitOptions.RemoveEmptyEntries);
                    // Select is deferred, and AddRange enumerates it once, creating one
                    // EmailAdresse per piece.
                    var receivers = emails.Select(e => new EmailAdresse(e));
                    allgemein.Optionen.BccReceiver.AddRange(receivers);
                }
                else
                {
                    // Clearing the box keeps the text and the emptied list in step while BCC is
                    // off.
                    frm.txtBcc.Text = string.Empty;
                }
            }

            /// <summary>
            /// Outside expert mode nothing on this page is stored, matching
            /// PruefeEinstellungenWeitere, which then skips its checks too.
            /// </summary>
            private void SpeichereWeitereEinstellungen(EinstellungenWeitereForm frm)
            {
                if (!ExpertenModus)
                {
                    return;
                }

                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                allgemein.Verzeichnis.Protokoll = frm.txtProtokollVerzeichnis.Text;
                allgemein.Verzeichnis.Versand = frm.txtVersandVerzeichnis.Text;

                // The selected item's Key is parsed as a CharacterEncoding name; Enum.TryParse
                // also accepts a numeric string. If parsing fails or the item is not a
                // ComboBoxItem, a message is shown, the stored encoding stays unchanged and the
                // rest of this page is still stored.
                if (frm.cboSourceEncoding.SelectedItem is ComboBoxItem selectedEncoding)
                {
                    if (Enum.TryParse(selectedEncoding.Key, out CharacterEncoding sourceFileEncoding))
                    {
                        allgemein.Optionen.SourceFileEncoding = sourceFileEncoding;
                    }
                    else
                    {
                        MessageBoxService.Show(Gui.Hauptformular, $"\"{selectedEncoding.Key}\" ist kein zulässiger Wert für {nameof(allgemein.Optionen.SourceFileEncoding)}!");
                    }
                }
                else
                {
                    // With nothing selected the message shows <leer> in place of the item.
                    var item = frm.cboSourceEncoding.SelectedItem?.ToString() ?? "<leer>";
                    MessageBoxService.Show(Gui.Hauptformular, $"\"{item}\" ist kein zulässiger Wert für {nameof(allgemein.Optionen.SourceFileEncoding)}!");
                }

                // The two menu-visibility options are stored only for the AG variant; other
                // variants return here after the directories and encoding are stored.
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
                {
                    return;
                }

                allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen = frm.chkStatusabfrageErstellenImMenueAnzeigen.Checked;
                allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen = frm.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked;
            }

            /// <summary>
            /// Shows the page whose Bereich equals Index. All other pages' nodes get default window
            /// colours, except the LE Kommunikationsserver node and, outside expert mode, the
            /// WeitereEinstellungen node, whose colours are left alone. If several entries share
            /// Index the last one wins; if none matches, only the colours are reset.
            /// </summary>
            private void ZeigeFormularInPanelAn()
            {
                if (EinstellungenHauptFormular == null)
                {
                    return;
                }

                EinstellungsFormular formular = null;
                foreach(var einst in Formulare)
                {
                    if (einst.Bereich == Index)
                    {
                        formular = einst;
                        continue;
                    }
                    if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE &&
                        einst.Bereich == EinstellungsBereich.Kommunikationsserver)
                    {
                        continue;
                    }
                    if (!ExpertenModus && einst.Bereich == EinstellungsBereich.WeitereEinstellungen)
                    {
                        continue;
                    }

                    var node = EinstellungenHauptFormular.treeView.Nodes[einst.TreeViewKey];
                    if (node != null)
                    {
                        node.BackColor = SystemColors.Window;
                        node.ForeColor = SystemColors.WindowText;
                    }
                }

                if (formular == null)
                {
                    return;
                }

                // The loop casts each control in panelMain to Form, so the panel is expected to
                // hold only page forms; all of them are hidden before the selected one is shown.
                foreach (Form f in EinstellungenHauptFormular.panelMain.Controls)
                {
                    f.Hide();
                }

                var treeView = EinstellungenHauptFormular?.treeView;
                var treeViewKey = formular?.TreeViewKey;
                var treeNode = treeView?.Nodes[treeViewKey];

                // The selected node is marked CadetBlue with highlight text; the reset loop above
                // clears this marking when another page is shown later.
                if (treeNode != null)
                {
                    treeNode.EnsureVisible();
                    treeView.SelectedNode = treeNode;

                    treeNode.BackColor = Color.CadetBlue;
                    treeNode.ForeColor = SystemColors.HighlightText;
                }

                var panel = EinstellungenHauptFormular?.panelMain;
                var formularName = formular?.Formular?.Name;
                if (panel != null && formularName != null)
                {
                    panel.Select();
                    // Forms are matched by Name ignoring case, and every form in the panel with
                    // that name is shown.
                    var controls = panel.Controls.OfType<Form>().Where(c => string.Equals(c.Name, formularName, StringComparison.OrdinalIgnoreCase));
                    foreach (Form f in controls)
                    {
                        f.Show();
                    }
                }

                // Each page sets its own help topic id on the main form; WeitereEinstellungen
                // keeps whatever id was set before, and a value missing from this switch throws
                // InvalidDataException.
                if (EinstellungenHauptFormular != null)
                {
                    switch (Index)
                    {
                        case EinstellungsBereich.WeitereEinstellungen:
                            // Hier sind die Expertenseiten gemeint:
                            break;
                        case EinstellungsBereich.Allgemein:
                            EinstellungenHauptFormular.TopicId = 1170;
                            break;
                        case EinstellungsBereich.Verschluesseln:
                            EinstellungenHauptFormular.TopicId = 1171;
                            break;
                        case EinstellungsBereich.Entschluesseln:
                            EinstellungenHauptFormular.TopicId = 1172;
                            break;
                        case EinstellungsBereich.StammdatenUpdate:
                            EinstellungenHauptFormular.TopicId = 1174;
                            break;
                        case EinstellungsBereich.Kommunikationsserver:
                            EinstellungenHauptFormular.TopicId = 1175;
                            break;
                        case EinstellungsBereich.Sicherung:
                            EinstellungenHauptFormular.TopicId = 1176;
                            break;
                        default:
                            throw new InvalidDataException($"Der Einstellungsbereich {Index} ist unbekannt.");
                    }
                }
            }

            /// <summary>
            /// Read-only triple of display text, CharacterEncoding value and an index, all fixed by
            /// the constructor.
            /// </summary>
            private class FileEncoding
            {
                public FileEncoding(string beschreibung, CharacterEncoding wert, int idx)
                {
                    Beschreibung = beschreibung;
                    Wert = wert;
                    Idx = idx;
                }

                internal string Beschreibung { get; }

                internal int Idx { get; }

                internal CharacterEncoding Wert { get; }
            }
        }

    }
}
