/*
 * Copies the values shown on the settings pages into the shared configuration object
 * FunktionenCore.KonfigurationGesamt, writes it out, and drives the settings dialog around that:
 * tree selection, saving, closing and switching the configuration file. NodeAfterSelect maps a
 * clicked tree node to a settings area, stores it in Index and lets ZeigeFormularInPanelAn show
 * the matching page form inside panelMain. SpeichernClick runs PruefeEinstellungen and then
 * SpeichereEinstellungen only while DatenGeaendert is true, and SpeichereEinstellungen walks every
 * page in Formulare before calling SetAllgemein and then SetVerzeichnis. FormClosing and
 * KonfigIniAuswaehlen both ask before changed settings are dropped; KonfigIniAuswaehlen unhooks
 * FormClosing first so the question is asked only once.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using _97_98Treffer;
using C1.C1Zip;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.ErsatzverfahrenRezeptbefreiung;
using SOLRATIA.dakota.ErsatzverfahrenVermittlung;
using SOLRATIA.dakota.ErsatzverfahrenVermittlungCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.IKADatenbereinigung;
using SOLRATIA.dakota.IKADatenbereinigungCore;
using SOLRATIA.dakota.IKAMeldung;
using SOLRATIA.dakota.IKAMeldungCore;
using SOLRATIA.dakota.LottoEFzGesetzarchivierung;
using SOLRATIA.dakota.LottoEFzGesetzarchivierungCore;
using SOLRATIA.dakota.Rezeptabrechnung;
using SOLRATIA.dakota.Rezeptabrechnung.Konstanten;
using SOLRATIA.dakota.RezeptabrechnungCore;
using SOLRATIA.dakota.Rueckmeldeverwaltung;
using SOLRATIA.dakota.SonstigeKosten;
using SOLRATIA.dakota.SonstigeKostenCore;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.Ungesendet;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Versichertenstammdaten;

namespace SOLRATIA.dakota
{
    /// <summary>
    ///     Klasse DakotaGui -  Startklasse
    /// </summary>
    public partial class DakotaGui
    {
        /// <summary>
        /// Klasse mit eingebetteten Informationen zum Formular "EinstellungenForm"
        /// </summary>
        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Methode zum Speichern der eingestellten Daten.
            /// </summary>
            /// <returns>true, wenn alle Daten im Formular eingestellt werden konnten, ansonsten false</returns>
            private bool SpeichereEinstellungen()
            {
                // Each page is handled on its own, keyed by its Bereich; a page whose Formular is
                // not of the type expected for that area fails the "as" cast and is skipped, so
                // its settings keep their previous values.
                foreach (EinstellungsFormular formular in Formulare)
                {
                    switch (formular.Bereich)
                    {
                        #region Allgemein

                        case EinstellungsBereich.Allgemein:
                            // The "as" cast yields null instead of throwing, which the following
                            // check relies on to skip a mismatched page.
                            EinstellungenAllgemeinForm allgemein = formular.Formular as EinstellungenAllgemeinForm;
                            if (allgemein != null)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen = allgemein.chkEmailStandardProgramm.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe = allgemein.chkVerzeichnisAusgabe.Checked;
                                // The up-down controls deliver decimal values; the int cast drops
                                // any fractional part, so 7.9 would be stored as 7.
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen = (int)allgemein.udTage.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen = allgemein.chkKurzprotokollBegrenzen.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl = (int)allgemein.udKurzprotokollMaximaleAnzahl.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl = (int)allgemein.udKurzprotokollRestAnzahl.Value;
                            }
                            break;

                        #endregion

                        #region Verschlüsseln

                        case EinstellungsBereich.Verschluesseln:
                            EinstellungenVerschluesselnForm verschluesseln = formular.Formular as EinstellungenVerschluesselnForm;
                            if (verschluesseln != null)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten = verschluesseln.txtVerzeichnis.Text;

                                // The checkbox is phrased as "do not archive", so the stored flag
                                // is its inverse: a checked box stores false.
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren = !verschluesseln.chkNichtArchivieren.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen = verschluesseln.chkArchivLoeschen.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach = (int)verschluesseln.udArchivLoeschenTage.Value;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden = verschluesseln.chkBcc.Checked;
                                // The recipient list is emptied before it is rebuilt, so saving
                                // twice does not add the same addresses again; a null list is left
                                // null here and only created below when an address is actually
                                // added.
                                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger != null)
                                {
                                    if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger.Count > 0)
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger.Clear();
                                    }
                                }
                                // Only when blind copies are enabled is the text field parsed into
                                // addresses; when disabled, the list stays empty (or null) and the
                                // field is cleared so the page matches the stored state.
                                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden)
                                {
                                    // The text is split at semicolons and empty pieces are
                                    // dropped, so "a@x;;b@y;" yields two addresses; surrounding
                                    // blanks are not trimmed by Split, so " b@y" keeps its leading
                                    // space when passed to EmailAdresse.
                                    foreach (EmailAdresse emailAdresse in verschluesseln.txtBcc.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(adr => new EmailAdresse(adr)))
                                    {
                                        // The list is created lazily on the first address, which
                                        // covers a configuration that was loaded without any
                                        // recipients.
                                        if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger == null)
                                        {
                                            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger = new List<EmailAdresse>();
                                        }
                                        // Addresses are added in the order they appear in the text
                                        // field.
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger.Add(emailAdresse);
                                    }
                                }
                                else
                                {
                                    verschluesseln.txtBcc.Text = string.Empty;
                                }
                            }
                            break;

                        #endregion

                        #region Entschlüsseln

                        case EinstellungsBereich.Entschluesseln:
                            EinstellungenEntschluesselnForm entschluesseln = formular.Formular as EinstellungenEntschluesselnForm;
                            if (entschluesseln != null)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt = entschluesseln.txtEingangsVerzeichnis.Text;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt = entschluesseln.txtAusgangsVerzeichnis.Text;
                                // The two insurance-number flags are independent: one controls
                                // whether a number file is produced, the other whether a dialog
                                // shows the numbers.
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei = entschluesseln.chkVsNrVerarbeiten.Checked;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn = entschluesseln.chkVsNrAnzeigen.Checked;
                            }
                            break;

                        #endregion

                        #region Stammdaten Update

                        case EinstellungsBereich.StammdatenUpdate:
                            EinstellungenStammdatenUpdateForm stammdatenUpdate = formular.Formular as EinstellungenStammdatenUpdateForm;
                            if (stammdatenUpdate != null)
                            {
                                // The three radio options are tested one after another with
                                // independent ifs; if more than one reported Checked, the last
                                // test would decide the stored state.
                                if (stammdatenUpdate.optHinweis.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                                    // The reminder interval in days is only taken over for the
                                    // reminder option; with automatic update or deactivation, the
                                    // previously stored interval is kept unchanged.
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage = (int)stammdatenUpdate.udTage.Value;
                                }
                                if (stammdatenUpdate.optAutomatischDurchfuehren.Checked)
                                {
                                    // Automatic update at start sets the start flag and leaves the
                                    // reminder enabled, while deactivation below clears the start
                                    // flag and sets the deactivated flag.
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = true;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = false;
                                }
                                if (stammdatenUpdate.optDeaktivieren.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                                }
                            }
                            break;

                        #endregion

                        #region Kommunikationsserver

                        case EinstellungsBereich.Kommunikationsserver:
                            //Kommunikationsserver immer mit Einstellung von Variante DakotaVarianteGkv
                            if (FunktionenCore.ProgrammArgumente.DakotaVariante != DakotaVarianteEnum.DakotaVarianteGkv)
                            {
                                // In the Gkv variant this whole block is skipped, so nothing from
                                // this page is written there and the server settings stay as they
                                // were.
                                EinstellungenKommunikationsserverForm kommunikationsserver = formular.Formular as EinstellungenKommunikationsserverForm;
                                if (kommunikationsserver != null)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra = kommunikationsserver.txtVerzeichnis.Text;

                                    // The timeout from the slider is applied to every server type
                                    // of the enum except Undefiniert and Dvka; ExtraServer is
                                    // indexed by the integer value of the enum, so its order must
                                    // match the enum.
                                    foreach (Konstanten.eXTra.eXTraServerTyp eXTra in Enum.GetValues(typeof(Konstanten.eXTra.eXTraServerTyp))
                                        .Cast<Konstanten.eXTra.eXTraServerTyp>()
                                        .Where(item => item != Konstanten.eXTra.eXTraServerTyp.Undefiniert
                                                        && item != Konstanten.eXTra.eXTraServerTyp.Dvka))
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[(int)eXTra].Timeout = kommunikationsserver.trbTimeOut.Value;

                                        // Automatic acknowledgement is only taken over in expert
                                        // mode, where each server type has its own checkbox on the
                                        // page.
                                        if (ExpertenModus)
                                        {
                                            switch (eXTra)
                                            {
                                                case Konstanten.eXTra.eXTraServerTyp.Gkv:
                                                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[(int)eXTra].QuittiereAutomatisch = kommunikationsserver.chkGkvKomAutoQuitt.Checked;
                                                    break;
                                                case Konstanten.eXTra.eXTraServerTyp.Drv:
                                                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[(int)eXTra].QuittiereAutomatisch = kommunikationsserver.chkDrvKomAutoQuitt.Checked;
                                                    break;
                                                case Konstanten.eXTra.eXTraServerTyp.Dsvv:
                                                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[(int)eXTra].QuittiereAutomatisch = kommunikationsserver.chkDsvvKomAutoQuitt.Checked;
                                                    break;
                                                case Konstanten.eXTra.eXTraServerTyp.Eubp:
                                                    FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[(int)eXTra].QuittiereAutomatisch = kommunikationsserver.chkEubpKomAutoQuitt.Checked;
                                                    break;
                                                default:
                                                    // Any server type that passes the filter above but
                                                    // has no checkbox lands here; the exception leaves
                                                    // SpeichereEinstellungen before anything is written
                                                    // to the configuration file.
                                                    throw new ArgumentOutOfRangeException();
                                            }
                                        }
                                    }
                                    if (ExpertenModus)
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart = kommunikationsserver.chkGenStatusAbfrage.Checked;
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien = kommunikationsserver.chkFileProof.Checked;
                                        // The age limit is only kept while checking returned files
                                        // is enabled; with the check off it is stored as 0, for
                                        // example udTage = 30 with the checkbox cleared stores 0.
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien ? (int)kommunikationsserver.udTage.Value : 0;
                                    }
                                }
                            }
                            break;

                        #endregion

                        #region Sicherung

                        case EinstellungsBereich.Sicherung:
                            EinstellungenSicherungForm sicherung = formular.Formular as EinstellungenSicherungForm;
                            if (sicherung != null)
                            {
                                FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup = sicherung.txtVerzeichnis.Text;
                                FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv = sicherung.chkArchiv.Checked;
                                // As with the master-data update, the day interval is only stored
                                // with the reminder option; deactivating the reminder leaves the
                                // last interval in place.
                                if (sicherung.optHinweis.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert = false;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen = (int)sicherung.udTage.Value;
                                }
                                if (sicherung.optDeaktivieren.Checked)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert = true;
                                }
                            }
                            break;

                        #endregion

                        #region WeitereEinstellungen

                        case EinstellungsBereich.WeitereEinstellungen:
                            // This page is only saved in expert mode; outside it, protocol and
                            // dispatch directories, character set and menu options keep their
                            // stored values.
                            if (ExpertenModus)
                            {
                                EinstellungenWeitereForm weitere = formular.Formular as EinstellungenWeitereForm;
                                if (weitere != null)
                                {
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll = weitere.txtProtokollVerzeichnis.Text;
                                    FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand = weitere.txtVersandVerzeichnis.Text;
                                    // The combo box items are expected to be Zeichensatz objects;
                                    // a missing selection or an empty Wert keeps the previous
                                    // character set, and Debug.Assert only signals that case in
                                    // debug builds.
                                    Zeichensatz zs = weitere.cboZeichensatz.SelectedItem as Zeichensatz;
                                    if (!string.IsNullOrEmpty(zs?.Wert))
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei = zs.Wert;
                                    }
                                    else
                                    {
                                        Debug.Assert(false);
                                    }
                                    // The two menu options are only taken over in the LottoEFz
                                    // variant; in all other variants they are not touched.
                                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaVarianteLottoEFz)
                                    {
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen = weitere.chkStatusabfrageErstellenImMenueAnzeigen.Checked;
                                        FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen = weitere.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked;
                                    }
                                }
                            }
                            break;

                        #endregion
                    }
                }

                // An empty path is passed to SetAllgemein and SetVerzeichnis unless the program
                // runs with the server function, where the configured KonfigIni path is used.
                string konfigDatei = string.Empty;
                string fehlermeldung;

                if(FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.ProgrammFunctionServer)
                {
                    //nur bei Server_Argumenten mit konfigIni erfolgt
                    konfigDatei = FunktionenCore.KonfigIni;

                    //erstelle Sicherungskopie von konfig.ini
                    ErstelleSicherungsKopieDerKonfigIni(FunktionenCore.KonfigIni);
                }

                // SetVerzeichnis is only reached when SetAllgemein succeeded; the out parameter
                // filled here also satisfies the ref argument of the second call.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(konfigDatei, out fehlermeldung))
                {
                    //falsche Eingabe speichern
                    MsgBox.Show(DakotaGui.Hauptformular, fehlermeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Einstellungen speichern", fehlermeldung);
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    return false;
                }
                // Directory settings are written as a separate step after the general settings,
                // with the same warning and log on failure.
                if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(konfigDatei, ref fehlermeldung))
                {
                    MsgBox.Show(DakotaGui.Hauptformular, fehlermeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Einstellungen speichern", fehlermeldung);
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Creates at most one backup per day: the name is the configuration path followed by a
            /// dot and the current date as eight digits in year, month, day order, so a second save
            /// on the same day hits the same name.
            /// </summary>
            private void ErstelleSicherungsKopieDerKonfigIni(string datei)
            {
                //erstelle eine Sicherung der konfig.ini (konfig.ini.20130101 welche am 01.01.2013 gesichert wurde)
                string sicherung = string.Format(StringHelper.FormatProvider, "{0}.{1:yyyyMMdd}", datei, DateTime.Now);
                // When today's backup already exists, the user decides; answering No (the default
                // button) keeps the existing copy and returns without copying.
                if (File.Exists(sicherung))
                {
                    if (MsgBox.Show(EinstellungenHauptFormular, MessageBoxIcon.Question, "Heute ist bereits eine Sicherungskopie erstellt worden! Soll diese Sicherung überschrieben werden?", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherungskopie erstellen", "Heute ist bereits eine Sicherungskopie erstellt worden! Soll diese Sicherung überschrieben werden?", MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                // Helper.LoescheDatei runs before the copy; File.Copy is additionally called with
                // overwrite set to true.
                Helper.LoescheDatei(sicherung);
                try
                {
                    // A copy failure (missing source, no access, locked file) is caught and only
                    // reported in a message box, so the calling save is not interrupted.
                    File.Copy(datei, sicherung, true);
                }
                catch (Exception ex)
                {
                    string meldung = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei, sicherung, ex.Message);
                    MsgBox.Show(EinstellungenHauptFormular, MessageBoxIcon.Asterisk, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherungskopie erstellen", meldung);
                }
            }


            /// <summary>
            /// Zeige die aktuelle aus der Baumansicht ausgewählte Ansicht im Formular an. 
            /// </summary>
            private void ZeigeFormularInPanelAn()
            {
                // Without the main settings form there is no tree or panel to update, so nothing
                // happens.
                if (EinstellungenHauptFormular == null) { return; }

                //Welches Formular soll angezeigt werden?
                EinstellungsFormular anzuzeigendesFormular = null;
                // The form whose Bereich equals Index becomes the one to show; if several matched,
                // the last one in Formulare would win. All other nodes get their normal colors
                // back.
                foreach (EinstellungsFormular eForm in Formulare)
                {
                    if (eForm.Bereich == Index) //formular, welches angezeigt werden soll.
                    {
                        anzuzeigendesFormular = eForm;
                    }
                    else // Selektierung in der Baumansicht aller anderen Eintrage ausschalten
                    {
                        // Kommunikationsserver immer mit Einstellung der Variante DakotaVarianteGkv
                        if (FunktionenCore.ProgrammArgumente.DakotaVariante != DakotaVarianteEnum.DakotaVarianteGkv
                            || eForm.Bereich != EinstellungsBereich.Kommunikationsserver)
                        {
                            // The Kommunikationsserver node in the Gkv variant and the
                            // WeitereEinstellungen node outside expert mode are skipped here, the
                            // same cases in which SpeichereEinstellungen does not save those
                            // pages; the node lookup by key is only made for the remaining areas.
                            if (ExpertenModus || eForm.Bereich != EinstellungsBereich.WeitereEinstellungen)
                            {
                                EinstellungenHauptFormular.treeView.Nodes[eForm.TreeViewKey].BackColor = SystemColors.Window;
                                EinstellungenHauptFormular.treeView.Nodes[eForm.TreeViewKey].ForeColor = SystemColors.WindowText;
                            }
                        }
                    }
                }

                // No form for the selected area means the panel is left as it is.
                if (anzuzeigendesFormular == null) { return; }

                //Alle Formulare im Panel ausblenden
                foreach (Form control in EinstellungenHauptFormular.panelMain.Controls)
                {
                    // Every control in panelMain is treated as a Form here and in the loop below,
                    // so the panel must hold only page forms; all are hidden before the selected
                    // one is shown.
                    control.Hide();
                }

                //Node aus TreeView anzeigen lassen
                EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].EnsureVisible();
                // EnsureVisible scrolls and expands the tree so the node can be seen, and setting
                // SelectedNode keeps the tree selection in sync when the page is chosen through
                // Index rather than by a click.
                EinstellungenHauptFormular.treeView.SelectedNode = EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey];

                //Ausgewähtes Node in der TreeView selektieren
                EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].BackColor = Color.CadetBlue;
                // The selected node is marked with explicit colors because the other nodes are
                // reset to window colors above; these colors carry the highlight, not only the
                // tree's own selection.
                EinstellungenHauptFormular.treeView.Nodes[anzuzeigendesFormular.TreeViewKey].ForeColor = SystemColors.HighlightText;

                {//Wird gebraucht damit beim Focus für das Panel "label.Visible = false" nicht eine Exception auslöst
                    // Moving focus to the panel first keeps focus away from controls on the page
                    // that is about to be hidden.
                    EinstellungenHauptFormular.panelMain.Select();

                    //Das zu sehende Formular im Panel anzeigen
                    foreach (Form control in EinstellungenHauptFormular.panelMain.Controls.Cast<Form>().Where(control => String.Compare(control.Name, anzuzeigendesFormular.Formular.Name, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        // Forms are matched by Name without regard to case, so the page whose name
                        // equals the selected Formular's name is shown, even if it is a different
                        // instance.
                        control.Show();
                    }
                }

                //Hilfe-Thema holen
                switch (Index)
                {
                    // Each area sets its own help topic id on the main form for the help lookup.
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
                    case EinstellungsBereich.WeitereEinstellungen:
                        // WeitereEinstellungen sets no topic id, so the id of the previously shown
                        // page remains in effect.
                        break;
                    default:
                        // An area value outside the listed cases throws, after the page has
                        // already been shown.
                        throw new ArgumentOutOfRangeException();
                }
            }


            /// <summary>
            /// Finds the area whose TreeViewKey equals the clicked node's name, ignoring case;
            /// Formulare is indexed with the enum's integer value, so its order must match
            /// EinstellungsBereich. Only the first match is used because the loop returns at once;
            /// a node without a match changes nothing.
            /// </summary>
            public void NodeAfterSelect(object sender, TreeViewEventArgs e)
            {
                //Finde den gewünschten Einstellungsbereich.
                foreach (EinstellungsBereich eb in Enum.GetValues(typeof(EinstellungsBereich)).Cast<EinstellungsBereich>().Where(i =>
                    String.Compare(e.Node.Name, Formulare[(int)i].TreeViewKey, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    Index = eb;
                    ZeigeFormularInPanelAn();
                    return;
                }
            }


            public void SpeichernClick(object sender, EventArgs e)
            {
                // Checking and saving only happen when DatenGeaendert is true; a failed check or
                // failed save stops here and leaves the dialog open.
                if (DatenGeaendert && !PruefeEinstellungen())
                {
                    return;
                }
                if (DatenGeaendert && !SpeichereEinstellungen())
                {
                    return;
                }

                // The cast requires the sender to be a Button; a button other than cmdUebernehmen
                // or cmdOk does nothing after saving.
                Button button = (Button)sender;
                if (button == EinstellungenHauptFormular.cmdUebernehmen)
                {
                    // Apply keeps the dialog open and disables itself until ControlValueChanged
                    // enables it again.
                    EinstellungenHauptFormular.cmdUebernehmen.Enabled = false;
                }
                else if (button == EinstellungenHauptFormular.cmdOk)
                {
                    // OK sets the dialog result before closing so the caller of the dialog sees
                    // DialogResult.OK; closing then passes through FormClosing.
                    EinstellungenHauptFormular.DialogResult = DialogResult.OK;
                    EinstellungenHauptFormular.Close();
                }
            }


            public void KonfigIniAuswaehlen(object sender, EventArgs e)
            {
                // With unsaved changes the user is asked first; No, the default button, keeps the
                // dialog open with its changes.
                if (DatenGeaendert)
                {
                    string hinweis = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine + "Wollen Sie die geänderten Einstellungen verwerfen?";
                    if (MsgBox.Show(EinstellungenHauptFormular, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Geänderte Einstellungen verwerfen", hinweis, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                // FormClosing is unhooked before Close so the discard question is not asked a
                // second time after it was already answered here, or asked at all when nothing had
                // changed.
                EinstellungenHauptFormular.FormClosing -= FormClosing;
                EinstellungenHauptFormular.Close();
                // The flag is set after the dialog is closed; choosing a new configuration file is
                // left to whatever code reads KonfigIniNeuAuswaehlen.
                FunktionenCore.KonfigIniNeuAuswaehlen = true;
            }

            public void FormClosing(object sender, FormClosingEventArgs e)
            {
                // Without changes the dialog closes without a question.
                if (!DatenGeaendert) return;

                string hinweis = "Sie haben die Einstellungen geändert!" + Environment.NewLine + Environment.NewLine + "Wollen Sie die geänderten Einstellungen verwerfen?";
                if (MsgBox.Show(EinstellungenHauptFormular, MessageBoxIcon.Question, hinweis, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Geänderte Einstellungen verwerfen", hinweis, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    // Answering No cancels the close and keeps all entered values; Yes lets the
                    // form close and the changes are not saved.
                    e.Cancel = true;
                }
            }


            private void ControlValueChanged(object sender, EventArgs e)
            {
                // The apply button follows DatenGeaendert, so it is enabled while the entered
                // values differ and disabled otherwise.
                EinstellungenHauptFormular.cmdUebernehmen.Enabled = DatenGeaendert;
            }


            public void FuelleProxyEinstellung(object sender, EventArgs e)
            {
                // The proxy settings are filled into the main settings form in dialog mode through
                // a new ProxyEinstellung instance each time the handler runs.
                ProxyEinstellung proxy = new ProxyEinstellung { DialogModus = true };
                proxy.FuelleProxyFormular(EinstellungenHauptFormular);
            }
        }
    }
}
