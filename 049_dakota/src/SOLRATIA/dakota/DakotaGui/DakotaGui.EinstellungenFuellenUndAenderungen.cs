/*
 * Copies the shared configuration in FunktionenCore.KonfigurationGesamt.Allgemein into the
 * controls of the settings pages, and compares those controls back against the same configuration
 * to tell whether a page holds unsaved edits. Each Fuelle method receives a Form and returns
 * without touching anything when it is not the page type it expects. Each HasChanges method
 * instead picks its page by a fixed slot in Formulare (0 Allgemein, 1 Verschluesseln, 2
 * Entschluesseln, 3 StammdatenUpdate, 4 Kommunikationsserver, 5 Sicherung, 6 Weitere) and returns
 * true at the first difference it finds. The variant type (AG, LE) and ExpertenModus decide which
 * controls are shown and filled, and the comparers skip the same controls, so a condition changed
 * on one side must be changed on the other. Directory texts are compared without regard to case.
 */
using System.Linq;
using System;

using SOLRATIA.dakota.DakotaGui.Controls;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        #region Nested Types

        private partial class EinstellungsFormulare
        {
            /// <summary>
            /// Fills the decryption page: input and output directories, then the three
            /// insurance-number controls. Those controls are only visible in the AG variant, but
            /// their Checked and Enabled states are still set in every variant.
            /// </summary>
            private void FuelleEinstellungenEntschluesseln(Form form)
            {
                if (!(form is EinstellungenEntschluesselnForm))
                {
                    return;
                }

                var formularEinstellungenEntschluesseln = (EinstellungenEntschluesselnForm)form;
                formularEinstellungenEntschluesseln.txtEingangsVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt;
                formularEinstellungenEntschluesseln.txtAusgangsVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt;
                formularEinstellungenEntschluesseln.lblVsNr.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
                formularEinstellungenEntschluesseln.chkVsNrVerarbeiten.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
                formularEinstellungenEntschluesseln.chkVsNrAnzeigen.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
                formularEinstellungenEntschluesseln.chkVsNrVerarbeiten.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei;
                // The display option can only be edited while processing is on. The Enabled state
                // is read from the box that was just set above, so these two lines must stay in
                // this order.
                formularEinstellungenEntschluesseln.chkVsNrAnzeigen.Enabled = formularEinstellungenEntschluesseln.chkVsNrVerarbeiten.Checked;
                // Both operands are bool, so the single & is a logical AND that evaluates both
                // sides. Example: ErzeugeVersicherungsnummerDatei false and
                // ZeigeVersicherungsnummerDialogAn true leaves the box unchecked. With both true,
                // it is checked.
                formularEinstellungenEntschluesseln.chkVsNrAnzeigen.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei &
                                                                              FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            }
            /// <summary>
            /// Fills the communication-server page. The LE variant leaves the page untouched, and
            /// HasChangesKommunikationsserver returns false for LE as well, so the two stay
            /// consistent.
            /// </summary>
            private void FuelleEinstellungenKommunikationsserver(Form form)
            {
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                {
                    return;
                }

                if (!(form is EinstellungenKommunikationsserverForm))
                {
                    return;
                }

                var formularEinstellungenKommunikationsserver = (EinstellungenKommunikationsserverForm)form;

                formularEinstellungenKommunikationsserver.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;
                // The single timeout slider always reflects the GKV entry, whatever other
                // servers are listed. GetIndex is expected to return a valid index into
                // ExtraServer for that type.
                formularEinstellungenKommunikationsserver.trbTimeOut.Value = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(DakotaConstant.Extra.ExtraServerType.GKV)].Timeout;
			    // These five controls belong to expert mode. Their values are only written after
			    // the ExpertenModus check further down, so outside expert mode they are hidden and
			    // keep whatever state they already had.
			    formularEinstellungenKommunikationsserver.chkFileProof.Visible = ExpertenModus;
			    formularEinstellungenKommunikationsserver.lblFileProofDays1.Visible = ExpertenModus;
			    formularEinstellungenKommunikationsserver.udTage.Visible = ExpertenModus;
			    formularEinstellungenKommunikationsserver.lblFileProofDays2.Visible = ExpertenModus;
			    formularEinstellungenKommunikationsserver.chkGenStatusAbfrage.Visible = ExpertenModus;
                // Both auto-acknowledge boxes are always shown. Their caption and state come from
                // the loop below, which fills a box only when its server type is in the filtered
                // list.
                formularEinstellungenKommunikationsserver.chkGkvKomAutoQuitt.Visible = true;
                formularEinstellungenKommunikationsserver.chkDsrvKomAutoQuitt.Visible = true;
                // The flag is captured once and read by the second Where lambda. The query is lazy
                // and runs only when the foreach enumerates it.
                var enabledKV264 = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsKV264Enabled;

                // EMAIL_TRANSFER never gets a row on this page. KV264 is included only when KV264 is
                // enabled. HasChangesKommunikationsserver builds the same list, so both filters
                // must be changed together.
                var serverList = DakotaConstant.Extra.GetValidExtraServer()
                            .Where(ev => ev != DakotaConstant.Extra.ExtraServerType.EMAIL_TRANSFER)
                            .Where(ev => ev != DakotaConstant.Extra.ExtraServerType.KV264 || enabledKV264);
                // For each remaining server type, its position in ExtraServer is looked up. Only
                // GKV and DSRV drive controls. Each caption embeds the display name from
                // GetExtraServerBezeichnung, and each Checked state mirrors that entry's
                // QuittiereAutomatisch.
                foreach (var item in serverList)
                {
                    int index = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.GetIndex(item);
                    switch (item)
                    {
                        case DakotaConstant.Extra.ExtraServerType.GKV:
                            formularEinstellungenKommunikationsserver.chkGkvKomAutoQuitt.Text = $"Nach der Statusabfrage beim {DakotaConstant.Extra.GetExtraServerBezeichnung(item)} automatisch Empfangsquittungen erzeugen und versenden";
                            formularEinstellungenKommunikationsserver.chkGkvKomAutoQuitt.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch;
                            break;
                        case DakotaConstant.Extra.ExtraServerType.DSRV:
                            formularEinstellungenKommunikationsserver.chkDsrvKomAutoQuitt.Text = $"Nach der Statusabfrage beim {DakotaConstant.Extra.GetExtraServerBezeichnung(item)} automatisch Empfangsquittungen erzeugen und versenden";
                            formularEinstellungenKommunikationsserver.chkDsrvKomAutoQuitt.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[index].QuittiereAutomatisch;
                            break;
                        case DakotaConstant.Extra.ExtraServerType.EMAIL_TRANSFER:
					        break;
                        case DakotaConstant.Extra.ExtraServerType.KV264:
                            break;
                        default:
                            break;
                    }
                }

                // Outside expert mode the method ends here, leaving the status-query and
                // file-check controls unfilled. HasChangesKommunikationsserver compares them only
                // in expert mode too.
                if (!ExpertenModus)
                {
                    return;
                }

                formularEinstellungenKommunikationsserver.chkGenStatusAbfrage.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart;
                formularEinstellungenKommunikationsserver.chkFileProof.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                formularEinstellungenKommunikationsserver.lblFileProofDays1.Enabled = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                formularEinstellungenKommunikationsserver.udTage.Enabled = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;
                formularEinstellungenKommunikationsserver.lblFileProofDays2.Enabled = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;

                // The day count is only written when the file check is on. SetUpDownValue receives
                // the control and the stored number, and its result becomes Value. When the check
                // is off, the box text is blanked so no number is shown.
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien)
                {
                    formularEinstellungenKommunikationsserver.udTage.Value = FormularHelper.SetUpDownValue(formularEinstellungenKommunikationsserver.udTage, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls);
                }
                else
                {
			        formularEinstellungenKommunikationsserver.udTage.Text = string.Empty;
                }
            }
            /// <summary>
            /// Fills the backup page: backup directory, archive option, and the pair of radio
            /// options that both derive from HinweisAufBackupDeaktiviert.
            /// </summary>
            private void FuelleEinstellungenSicherung(Form form)
            {
                if (!(form is EinstellungenSicherungForm))
                {
                    return;
                }

                var formularEinstellungenSicherung = (EinstellungenSicherungForm)form;

                formularEinstellungenSicherung.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;
                formularEinstellungenSicherung.chkArchiv.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                // The two options are set as exact opposites of one flag. For example,
                // HinweisAufBackupDeaktiviert false selects the hint and clears deactivate.
                formularEinstellungenSicherung.optHinweis.Checked = !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                formularEinstellungenSicherung.optDeaktivieren.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;

                // The interval is only shown while the hint is active. HasChangesSicherung
                // compares it under the same condition.
                if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert)
                {
                    formularEinstellungenSicherung.udTage.Value = FormularHelper.SetUpDownValue(formularEinstellungenSicherung.udTage, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen);
                }
                else
                {
                    formularEinstellungenSicherung.udTage.Text = string.Empty;
                }

                // The day label, box and trailing label follow the hint option that was just set.
                // This keeps the interval editable only when the hint is chosen.
                formularEinstellungenSicherung.lblTage1.Enabled = formularEinstellungenSicherung.optHinweis.Checked;
                formularEinstellungenSicherung.udTage.Enabled = formularEinstellungenSicherung.optHinweis.Checked;
                formularEinstellungenSicherung.lblTage2.Enabled = formularEinstellungenSicherung.optHinweis.Checked;
            }
            /// <summary>
            /// Fills the master-data update page. It uses three radio options: automatic at program
            /// start, deactivated hint, or a hint every few days when neither flag is set.
            /// </summary>
            private void FuelleEinstellungenStammdatenUpdate(Form form)
            {
                if (!(form is EinstellungenStammdatenUpdateForm))
                {
                    return;
                }

                var formularEinstellungenStammdatenUpdate = (EinstellungenStammdatenUpdateForm)form;
                // The lower bound is set before any value is written. That way the control already
                // carries it when it is passed to SetUpDownValue and when Value is assigned.
                formularEinstellungenStammdatenUpdate.udTage.Minimum = 10;
                // The hint option is selected only when both flags are false. Example:
                // StammdatenupdateBeimProgrammstart false and
                // HinweisAufStammdatenupdateDeaktiviert false gives optHinweis true while the
                // other two options stay false. HasChangesStammdatenUpdate recomputes this same
                // expression.
                formularEinstellungenStammdatenUpdate.optHinweis.Checked = !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart & !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;
                formularEinstellungenStammdatenUpdate.optAutomatischDurchfuehren.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart;
                formularEinstellungenStammdatenUpdate.optDeaktivieren.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;

                // This uses the same condition as optHinweis: the day count is shown only in hint
                // mode. Otherwise the text is blanked.
                if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart & !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert)
                {
                    formularEinstellungenStammdatenUpdate.udTage.Value = FormularHelper.SetUpDownValue(formularEinstellungenStammdatenUpdate.udTage, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage);
                }
                else
                {
                    formularEinstellungenStammdatenUpdate.udTage.Text = string.Empty;
                }

                formularEinstellungenStammdatenUpdate.lblTage1.Enabled = formularEinstellungenStammdatenUpdate.optHinweis.Checked;
                formularEinstellungenStammdatenUpdate.udTage.Enabled = formularEinstellungenStammdatenUpdate.optHinweis.Checked;
                formularEinstellungenStammdatenUpdate.lblTage2.Enabled = formularEinstellungenStammdatenUpdate.optHinweis.Checked;
            }

            /// <summary>
            /// Fills the encryption page: data directory, BCC option and receivers, archiving and
            /// archive deletion.
            /// </summary>
            private void FuelleEinstellungenVerschluesseln(Form form)
            {
                if (!(form is EinstellungenVerschluesselnForm))
                {
                    return;
                }

                var formularEinstellungenVerschluesseln = (EinstellungenVerschluesselnForm)form;

                formularEinstellungenVerschluesseln.txtVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                formularEinstellungenVerschluesseln.chkBcc.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.SendBlindCopy;
                // The BCC text is cleared first and only refilled further down when the box is
                // enabled. So with BCC off, the field stays empty even if receivers are stored.
                formularEinstellungenVerschluesseln.txtBcc.Text = string.Empty;
                formularEinstellungenVerschluesseln.txtBcc.Enabled = formularEinstellungenVerschluesseln.chkBcc.Checked;
                formularEinstellungenVerschluesseln.lblBcc.Enabled = formularEinstellungenVerschluesseln.chkBcc.Checked;
                // The checkbox expresses "do not archive", so it is the negation of
                // DateienArchivieren. HasChangesVerschluesseln compares it with the same negation.
                formularEinstellungenVerschluesseln.chkNichtArchivieren.Checked = !FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren;
                formularEinstellungenVerschluesseln.chkArchivLoeschen.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen;
                // The deletion delay is filled whether or not deletion is switched on.
                // HasChangesVerschluesseln compares it unconditionally as well.
                formularEinstellungenVerschluesseln.udArchivLoeschenTage.Value = FormularHelper.SetUpDownValue(formularEinstellungenVerschluesseln.udArchivLoeschenTage, FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach);

                if (formularEinstellungenVerschluesseln.txtBcc.Enabled)
                {
                    // Receiver addresses are joined with ";" and no spaces. Example: two receivers
                    // "x" and "y" give "x;y". HasChangesVerschluesseln rebuilds the string with
                    // the same separator, so both must use one format.
                    formularEinstellungenVerschluesseln.txtBcc.Text = string.Join(";", FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BccReceiver.Select(e => e.Adresse));
                }
            }
            /// <summary>
            /// Fills the further-settings page, but only in expert mode. HasChangesWeitere has the
            /// same guard.
            /// </summary>
            private void FuelleEinstellungenWeitere(Form form)
            {
                if (!ExpertenModus)
                {
                    return;
                }

                if (!(form is EinstellungenWeitereForm))
                {
                    return;
                }

                var formularEinstellungenWeitere = (EinstellungenWeitereForm)form;

                formularEinstellungenWeitere.txtProtokollVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll;
                formularEinstellungenWeitere.txtVersandVerzeichnis.Text = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand;

                // The stored encoding's enum name is passed as the item to preselect in the combo
                // box.
                var csp = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.SourceFileEncoding.ToString();

                // The third argument is an array holding the enum's zero value. HasChangesWeitere
                // later expects the selected item to be a ComboBoxItem whose Key parses back to
                // CharacterEncoding.
                new ComboBoxHelper().PopulateComboBoxWithEnum<CharacterEncoding>(formularEinstellungenWeitere.cboSourceEncoding, csp, new[] { default(CharacterEncoding) });

                formularEinstellungenWeitere.lblMenueUeberschrift.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
                formularEinstellungenWeitere.chkStatusabfrageErstellenImMenueAnzeigen.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
                formularEinstellungenWeitere.chkRueckmeldungenVerwaltenImMenueAnzeigen.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;

                // Outside AG the menu options stay hidden, and the method returns before setting
                // their Checked state.
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.AG)
                {
                    return;
                }

                formularEinstellungenWeitere.chkStatusabfrageErstellenImMenueAnzeigen.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen;
                formularEinstellungenWeitere.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            }

            /// <summary>
            /// Compares the general page in slot 0. The || chain stops at the first differing
            /// value. The numeric boxes are compared as decimals against the stored whole numbers.
            /// </summary>
            private bool HasChangesAllgemein()
            {
                if (!(Formulare[0].Formular is EinstellungenAllgemeinForm form))
                {
                    return false;
                }
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
                // Before the case-insensitive comparison, the stored image directory is passed
                // through IfEmpty with an empty-string fallback.
                return form.chkVerzeichnisAusgabe.Checked != allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe
                    || form.udTage.Value != allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen
                    || form.chkKurzprotokollBegrenzen.Checked != allgemein.Optionen.KurzprotokollBegrenzen
                    || form.udKurzprotokollMaximaleAnzahl.Value != allgemein.Optionen.KurzprotokollMaximaleAnzahl
                    || form.udKurzprotokollRestAnzahl.Value != allgemein.Optionen.KurzprotokollRestAnzahl
                    || !string.Equals(form.txtImgVerzeichnis.Text, allgemein.Verzeichnis.ImgVerzeichnis.IfEmpty(string.Empty), StringComparison.OrdinalIgnoreCase);
            }
            /// <summary>
            /// Compares the decryption page in slot 2. The directories are compared
            /// case-insensitively, and the two insurance-number boxes are compared directly with
            /// their stored flags.
            /// </summary>
            private bool HasChangesEntschluesseln()
            {
                if (!(Formulare[2].Formular is EinstellungenEntschluesselnForm form))
                {
                    return false;
                }
                var allgemein = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
                return !string.Equals(form.txtEingangsVerzeichnis.Text, allgemein.Verzeichnis.EingangVerschluesselt, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(form.txtAusgangsVerzeichnis.Text, allgemein.Verzeichnis.AusgangEntschluesselt, StringComparison.OrdinalIgnoreCase)
                    || form.chkVsNrVerarbeiten.Checked != allgemein.Optionen.ErzeugeVersicherungsnummerDatei
                    || form.chkVsNrAnzeigen.Checked != allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            }
            /// <summary>
            /// Compares the communication-server page in slot 4. It checks the directory first,
            /// then the same filtered server list used when filling, then the expert-only options.
            /// It returns at the first difference.
            /// </summary>
            private bool HasChangesKommunikationsserver()
            {
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                {
                    return false;
                }

                if (!(Formulare[4].Formular is EinstellungenKommunikationsserverForm form))
                {
                    return false;
                }
                var cfg = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
                if (!string.Equals(form.txtVerzeichnis.Text, cfg.Verzeichnis.Extra, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // This filter must match the one in FuelleEinstellungenKommunikationsserver. A
                // type filled there but skipped here, or the other way round, would make this
                // check disagree with the page.
                var serverList = DakotaConstant.Extra.GetValidExtraServer()
                            .Where(ev => ev != DakotaConstant.Extra.ExtraServerType.EMAIL_TRANSFER)
                            .Where(ev => ev != DakotaConstant.Extra.ExtraServerType.KV264 || cfg.Optionen.IsKV264Enabled);
                foreach (var item in serverList)
                {
                    int index = cfg.ExtraServerEinstellungen.GetIndex(item);
                    // The index from GetIndex is used directly, so every type in the filtered list
                    // must have an entry in ExtraServer.
                    ExtraServerEintrag server = cfg.ExtraServerEinstellungen.ExtraServer[index];
                    switch (item)
                    {
                        case DakotaConstant.Extra.ExtraServerType.GKV:
                            // Only the GKV entry is compared against the slider, because that
                            // entry is the one the slider was filled from.
                            if (form.trbTimeOut.Value != server.Timeout)
                            {
                                return true;
                            }

                            if (form.chkGkvKomAutoQuitt.Checked != server.QuittiereAutomatisch)
                            {
                                return true;
                            }

                            break;
                        case DakotaConstant.Extra.ExtraServerType.DSRV:

                            if (form.chkDsrvKomAutoQuitt.Checked != server.QuittiereAutomatisch)
                            {
                                return true;
                            }

                            break;
                        default:
                            break;
                    }
                }
                // The expert-only controls are compared only in expert mode, matching the point
                // where the fill method stops outside it.
                if (ExpertenModus)
                {
                    if (form.chkGenStatusAbfrage.Checked != cfg.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart)
                    {
                        return true;
                    }

                    if (form.chkFileProof.Checked != cfg.Optionen.PruefeRueckgemeldeteDateien)
                    {
                        return true;
                    }

                    // The day count is compared only when the stored file check is on. If the user
                    // has just switched the check on, the preceding comparison has already
                    // returned true. The cast to int drops any fraction of the decimal Value.
                    if (cfg.Optionen.PruefeRueckgemeldeteDateien && (int)form.udTage.Value != cfg.Optionen.RueckgemeldeteDateienAelterAls)
                    {
                        return true;
                    }
                }

                return false;
            }
            /// <summary>
            /// Compares the backup page in slot 5. Each check returns true immediately, in the
            /// order directory, archive, the two options, then the interval.
            /// </summary>
            private bool HasChangesSicherung()
            {
                if (!(Formulare[5].Formular is EinstellungenSicherungForm form))
                {
                    return false;
                }
                var cfg = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;

                if (!string.Equals(form.txtVerzeichnis.Text, cfg.Verzeichnis.Backup, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (form.chkArchiv.Checked != cfg.Optionen.BackupMitArchiv)
                {
                    return true;
                }

                // The hint option is compared with the negated flag, mirroring how
                // FuelleEinstellungenSicherung set it.
                if (form.optHinweis.Checked != !cfg.Optionen.HinweisAufBackupDeaktiviert)
                {
                    return true;
                }

                if (form.optDeaktivieren.Checked != cfg.Optionen.HinweisAufBackupDeaktiviert)
                {
                    return true;
                }

                // The interval only counts while the stored hint is active. With hints
                // deactivated, any number in the box is ignored.
                if (!cfg.Optionen.HinweisAufBackupDeaktiviert && form.udTage.Value != cfg.Optionen.BackupIntervallInTagen)
                {
                    return true;
                }

                return false;
            }
            /// <summary>
            /// Compares the master-data update page in slot 3. The three options are compared with
            /// the same flag expressions used when filling.
            /// </summary>
            private bool HasChangesStammdatenUpdate()
            {
                if (!(Formulare[3].Formular is EinstellungenStammdatenUpdateForm form))
                {
                    return false;
                }
                var options = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen;

                // The parentheses matter here: without them, != would bind tighter than & and
                // change the meaning of the comparison.
                if (form.optHinweis.Checked != (!options.StammdatenupdateBeimProgrammstart & !options.HinweisAufStammdatenupdateDeaktiviert))
                {
                    return true;
                }

                if (form.optAutomatischDurchfuehren.Checked != options.StammdatenupdateBeimProgrammstart)
                {
                    return true;
                }

                if (form.optDeaktivieren.Checked != options.HinweisAufStammdatenupdateDeaktiviert)
                {
                    return true;
                }

                // & binds tighter than &&, so this reads as (both flags false) && (days differ).
                // The day box is therefore only compared in hint mode.
                if (!options.StammdatenupdateBeimProgrammstart & !options.HinweisAufStammdatenupdateDeaktiviert && form.udTage.Value != options.HinweisAufStammdatenupdateAlleTage)
                {
                    return true;
                }

                return false;
            }
            /// <summary>
            /// Compares the encryption page in slot 1. BCC receivers are checked last and only when
            /// BCC is on.
            /// </summary>
            private bool HasChangesVerschluesseln()
            {
                if (!(Formulare[1].Formular is EinstellungenVerschluesselnForm form))
                {
                    return false;
                }
                var cfg = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
                const string Separator = ";";

                if (!string.Equals(form.txtVerzeichnis.Text, cfg.Verzeichnis.Daten, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (form.chkNichtArchivieren.Checked != !cfg.Optionen.DateienArchivieren)
                {
                    return true;
                }

                if (form.chkArchivLoeschen.Checked != cfg.Optionen.ArchivierteDateienLoeschen)
                {
                    return true;
                }

                if (form.udArchivLoeschenTage.Value != cfg.Optionen.ArchivierteDateienLoeschenNach)
                {
                    return true;
                }

                if (form.chkBcc.Checked != cfg.Optionen.SendBlindCopy)
                {
                    return true;
                }

                // The receiver text only matters while BCC is checked, just as the fill method
                // only writes it then. The comparison ignores case. Example: stored "A" and "b"
                // join to "A;b", which matches a typed "a;B".
                if (form.chkBcc.Checked)
                {
                    var bccReceiver = string.Join(Separator, cfg.Optionen.BccReceiver.Select(e => e.Adresse));

                    if (!string.Equals(form.txtBcc.Text, bccReceiver, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
            /// <summary>
            /// Compares the further-settings page in slot 6, only in expert mode. It checks both
            /// directories, then the chosen encoding, then the AG menu options.
            /// </summary>
            private bool HasChangesWeitere()
            {
                if (!ExpertenModus)
                {
                    return false;
                }
                if (!(Formulare[6].Formular is EinstellungenWeitereForm form))
                {
                    return false;
                }
                var cfg = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein;
                if (!string.Equals(form.txtProtokollVerzeichnis.Text, cfg.Verzeichnis.Protokoll, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (!string.Equals(form.txtVersandVerzeichnis.Text, cfg.Verzeichnis.Versand, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // With nothing selected in the encoding box, the encoding comparison is skipped
                // and the AG checks still run.
                var selectedEncoding = form.cboSourceEncoding.SelectedItem as ComboBoxItem;
                if (selectedEncoding != null)
                {
                    // The selected item's Key is parsed into CharacterEncoding. Only a
                    // successfully parsed value is compared with the stored encoding.
                    if (Enum.TryParse(selectedEncoding.Key, out CharacterEncoding encoding))
                    {
                        if (cfg.Optionen.SourceFileEncoding != encoding)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // A Key that fails to parse shows a message on the main window and reports
                        // no change. This also skips the AG menu comparisons below.
                        MessageBoxService.Show(Gui.Hauptformular, $"\"{selectedEncoding.Key}\" ist kein zulässiger Wert für SourceFileEncoding!");
                        return false;
                    }
                }

                // The menu options are only visible and filled in AG, so they are only compared
                // there.
                if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
                {
                    if (cfg.Optionen.StatusabfrageErstellenImMenueAnzeigen != form.chkStatusabfrageErstellenImMenueAnzeigen.Checked)
                    {
                        return true;
                    }

                    if (cfg.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen != form.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion
    }
}
