/*
 * Configures which ribbon tabs, groups and buttons the main form (Hauptformular) shows, and maps
 * each menu selection to its handler method. MenueKonfigurieren first sets the status-query and
 * journal entries from the variant and the configuration options. It then hides most tabs
 * according to the program function passed on the command line, so that only one tab is visible.
 * The methods read shared static state from FunktionenCore (program arguments, system-directory
 * variant, overall configuration) and return silently when Hauptformular is null. The file also
 * closes the main form together with its embedded child forms, counts backup files and finishes
 * the master-data update dialog.
 */
using C1.Win.Ribbon;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui : IDisposable
    {
        /// <summary>
        /// Ruft auf, wenn das Zertifikate anzeigen aus dem Menü ausgewählt wurde.
        /// </summary>
        private void CallZertifikateAnzeigen(MenueSelection menueAuswahl)
        {
            // Every handler in the table from InitMenuHandlers receives the selection it was
            // registered for. This guard makes the method a no-op when it is called with any other
            // value.
            if (menueAuswahl != MenueSelection.ZertifikateAnzeigen)
            {
                return;
            }

            if (Hauptformular == null)
            {
                return;
            }

            // The certificate tab is selected before the certificates are shown, so the content
            // appears under the matching ribbon tab.
            Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
            ZertifikateAnzeigen();
        }

        /// <summary>
        /// Builds a lookup from menu selection to handler, with 24 entries, each handler taking the
        /// selection as its argument. The collection initializer calls Add, so a duplicated key
        /// would throw ArgumentException at construction. A selection missing from the table has no
        /// handler here.
        /// </summary>
        private Dictionary<MenueSelection, Action<MenueSelection>> InitMenuHandlers()
        {
            return new Dictionary<MenueSelection, Action<MenueSelection>>
                {
                    { MenueSelection.Startseite, CallStartseite },
                    { MenueSelection.Stammdaten, CallStammdaten },
                    { MenueSelection.Journal, CallJournal },
                    { MenueSelection.ZertifikateAnzeigen, CallZertifikateAnzeigen },
                    { MenueSelection.Hilfe, CallHilfe },
                    { MenueSelection.DatenVerarbeiten, CallDatenVerarbeiten },
                    { MenueSelection.KurzprotokollAnzeigen, CallKurzprotokollAnzeigen },
                    { MenueSelection.Beenden, CallBeenden },
                    { MenueSelection.Statusabfrage, CallStatusabfrage },
                    { MenueSelection.ProgrammInformation, CallProgrammInformation },
                    { MenueSelection.SicherungErstellen, CallSicherungErstellen },
                    { MenueSelection.SicherungImportieren, CallSicherungImportieren },
                    { MenueSelection.VersandArtAendern, CallVersandArtAendern },
                    { MenueSelection.AnnahmeStellenAnzeigen, CallAnnahmeStellenAnzeigen },
                    { MenueSelection.EinstellungenUebersicht, CallEinstellungenUebersicht },
                    { MenueSelection.Einstellungen, CallEinstellungen },
                    { MenueSelection.AnnahmeStellenEinlesen, CallAnnahmeStellenEinlesen },
                    { MenueSelection.AnnahmeStellenHinzufuegen, CallAnnahmeStellenHinzufuegen },
                    { MenueSelection.VersicherungsNummernAnzeigen, CallVersicherungsNummernAnzeigen },
                    { MenueSelection.RueckmeldungeAnzeigen, CallRueckmeldungeAnzeigen },
                    { MenueSelection.ZertifikatBeantragen, CallZertifikatBeantragen },
                    { MenueSelection.ErgebnisdateienAnzeigen, CallErgebnisdateienAnzeigen },
                    { MenueSelection.LoeschauftraegeAnzeigen, CallLoeschauftraegeAnzeigen },
                    { MenueSelection.SendearchivAnzeigen, CallSendearchivAnzeigen }
                };
        }

        /// <summary>
        /// The variant- and option-based settings run first, and the program-function branches
        /// below then override them. For example, SetJournalMenu may show the journal tab, but in
        /// KurzprotokollAnzeigen mode it is hidden again. All three branches compare the same
        /// Programmfunktion value, so at most one of them applies.
        /// </summary>
        private void MenueKonfigurieren()
        {
            SetStatusabfrageErstellenMenu();
            SetJournalMenu();

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KurzprotokollAnzeigen)
            {
                // A null form ends the whole method, which also skips the later branches.
                if (Hauptformular == null)
                {
                    return;
                }

                Hauptformular.SelectTab(Hauptformular.ribTabKurzProtokoll);
                // Only this branch resets IgnoriereEvents to false, so the main form handles
                // events again in short-log mode.
                Hauptformular.IgnoriereEvents = false;
                Hauptformular.ribbonTabDakota.Visible = false;
                Hauptformular.ribbonTabStammdaten.Visible = false;
                Hauptformular.ribbonTabKonfiguration.Visible = false;
                Hauptformular.ribbonTabJournal.Visible = false;
                Hauptformular.ribbonTabZertifikate.Visible = false;
                Hauptformular.ribKurzProtoHome.Visible = false;
                Hauptformular.ribKurzProtoSeparator1.Visible = false;
                Hauptformular.ribHilfeHome.Visible = false;
                // The group's visibility is copied from the button, so hiding the help button
                // hides its whole group as well. The same pattern is repeated for the other home
                // buttons below.
                Hauptformular.ribHilfeHome.Group.Visible = Hauptformular.ribHilfeHome.Visible;
            }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.RueckmeldungenVerwalten)
            {
                if (Hauptformular == null)
                {
                    return;
                }

                // In feedback-management mode the journal tab stays visible and selected. Only the
                // other tabs and the home buttons of the journal subpages are hidden.
                Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
                Hauptformular.ribbonTabDakota.Visible = false;
                Hauptformular.ribbonTabStammdaten.Visible = false;
                Hauptformular.ribbonTabKonfiguration.Visible = false;
                Hauptformular.ribbonTabZertifikate.Visible = false;
                Hauptformular.ribJournalHome.Visible = false;
                Hauptformular.ribJournalHome.Group.Visible = Hauptformular.ribJournalHome.Visible;
                Hauptformular.ribHilfeHome.Visible = false;
                Hauptformular.ribHilfeHome.Group.Visible = Hauptformular.ribHilfeHome.Visible;
                Hauptformular.ribRueckmeldungenHome.Visible = false;
                Hauptformular.ribVsNrHome.Visible = false;
                Hauptformular.ribLoeschAufHome.Visible = false;
                Hauptformular.ribErgebnisDatHome.Visible = false;
                Hauptformular.ribSendeArchivHome.Visible = false;
            }

            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.VersicherungsnummernAnzeigen)
            {
                if (Hauptformular == null)
                {
                    return;
                }

                // This tab is made visible by SetRibbonVisible only when the program function is
                // VersicherungsnummernAnzeigen, which is the condition of this branch. Besides the
                // other tabs and home buttons, the journal entry buttons and the back button are
                // hidden too, leaving the insurance-number view on its own.
                Hauptformular.SelectTab(Hauptformular.ribVsNrAnzeigen);
                Hauptformular.ribbonTabDakota.Visible = false;
                Hauptformular.ribbonTabStammdaten.Visible = false;
                Hauptformular.ribbonTabKonfiguration.Visible = false;
                Hauptformular.ribbonTabJournal.Visible = false;
                Hauptformular.ribbonTabZertifikate.Visible = false;
                Hauptformular.ribJournalHome.Visible = false;
                Hauptformular.ribJournalHome.Group.Visible = Hauptformular.ribJournalHome.Visible;
                Hauptformular.ribHilfeHome.Visible = false;
                Hauptformular.ribHilfeHome.Group.Visible = Hauptformular.ribHilfeHome.Visible;
                Hauptformular.ribbonJournalRueckmeldungen.Visible = false;
                Hauptformular.ribbonJournalLoeschauftraege.Visible = false;
                Hauptformular.ribbonJournalErgebnisdateien.Visible = false;
                Hauptformular.ribbonJournalSendearchiv.Visible = false;
                Hauptformular.ribRueckmeldungenHome.Visible = false;
                Hauptformular.ribVsNrHome.Visible = false;
                Hauptformular.ribVsNrBack.Visible = false;
                Hauptformular.ribLoeschAufHome.Visible = false;
                Hauptformular.ribErgebnisDatHome.Visible = false;
                Hauptformular.ribSendeArchivHome.Visible = false;
            }
        }

        private void SchliesseHauptformular()
        {
            if (Hauptformular == null)
            {
                return;
            }

            // ToList takes a snapshot, so the loop does not enumerate panelMain.Controls while
            // closing the child forms changes that collection.
            foreach (Form child in Hauptformular.panelMain.Controls.OfType<Form>().ToList())
            {
                child.Close();
            }

            // Remaining non-form controls are removed from the panel before the main form itself
            // is closed.
            Hauptformular.panelMain.Controls.Clear();
            Hauptformular.Close();
        }

        private void SetJournalMenu()
        {
            if (Hauptformular == null)
            {
                return;
            }

            // Insurance numbers appear only for the AG variant, and only when the option
            // ZeigeVersicherungsnummerDialogAn is also set.
            Hauptformular.ribbonJournalVersicherungsNummern.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            Hauptformular.ribbonJournalVersicherungsNummern.Group.Visible = Hauptformular.ribbonJournalVersicherungsNummern.Visible;

            Hauptformular.ribbonTabJournal.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;

            Hauptformular.ribbonJournalRueckmeldungen.Visible = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            // For the LE variant the feedback button keeps its visibility rule but is relabelled
            // as decrypted files, with new texts, tooltips and images for its archive and delete
            // buttons.
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
            {
                Hauptformular.ribbonJournalRueckmeldungen.Text = "Entschlüsselte Dateien";
                Hauptformular.ribbonJournalRueckmeldungen.ToolTip = "Die entschlüsselten Dateien anzeigen.";
                Hauptformular.ribbonJournalRueckmeldungen.LargeImage = Resources.entschluesseln;
                Hauptformular.ribRueckmeldungen.Text = "ENTSCHLÜSSELTE DATEIEN";
                Hauptformular.ribRueckmeldungen.ToolTip = "Die entschlüsselten Dateien anzeigen.";
                Hauptformular.ribRueckMeldungenArchivieren.LargeImage = Resources.entschluesselteDateienArchivierenUndLoeschen;
                Hauptformular.ribRueckMeldungenArchivieren.ToolTip = "Die markierten, entschlüsselten Dateien archivieren und löschen.";
                Hauptformular.ribRueckMeldungenLoeschen.LargeImage = Resources.entschluesselteDateienLoeschen;
                Hauptformular.ribRueckMeldungenLoeschen.ToolTip = "Die markierten, entschlüsselten Dateien löschen.";
            }
            // Group visibility is set after the LE relabelling, from the final visibility of the
            // button.
            Hauptformular.ribbonJournalRueckmeldungen.Group.Visible = Hauptformular.ribbonJournalRueckmeldungen.Visible;

            // Deletion orders and result files need both the AG variant and the option
            // RueckmeldungenVerwaltenImMenueAnzeigen. The send archive further down depends on
            // that option alone.
            Hauptformular.ribbonJournalLoeschauftraege.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalLoeschauftraege.Group.Visible = Hauptformular.ribbonJournalLoeschauftraege.Visible;

            Hauptformular.ribbonJournalErgebnisdateien.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalErgebnisdateien.Group.Visible = Hauptformular.ribbonJournalErgebnisdateien.Visible;

            Hauptformular.ribbonJournalSendearchiv.Visible = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalSendearchiv.Group.Visible = Hauptformular.ribbonJournalSendearchiv.Visible;

            // The journal tab is shown if at least one of its five buttons is visible. For
            // example, LE with the option off gives all false, so the tab is hidden. LE with the
            // option on shows the feedback and send-archive buttons, so the tab is visible.
            bool journalSichtbar = Hauptformular.ribbonJournalVersicherungsNummern.Visible;
            journalSichtbar = journalSichtbar || Hauptformular.ribbonJournalRueckmeldungen.Visible;
            journalSichtbar = journalSichtbar || Hauptformular.ribbonJournalLoeschauftraege.Visible;
            journalSichtbar = journalSichtbar || Hauptformular.ribbonJournalErgebnisdateien.Visible;
            journalSichtbar = journalSichtbar || Hauptformular.ribbonJournalSendearchiv.Visible;

            Hauptformular.ribbonTabJournal.Visible = journalSichtbar;
        }

        /// <summary>
        /// Every special-purpose tab is hidden first. The tab matching the program function is then
        /// switched back on, so ribVsNrAnzeigen ends up visible only in
        /// VersicherungsnummernAnzeigen mode.
        /// </summary>
        private void SetRibbonVisible()
        {
            if (Hauptformular == null)
            {
                return;
            }

            Hauptformular.ribRueckmeldungen.Visible = false;
            Hauptformular.ribVsNrAnzeigen.Visible = false;
            Hauptformular.ribLoeschauftraege.Visible = false;
            Hauptformular.ribErgebnisDateien.Visible = false;
            Hauptformular.ribSendearchiv.Visible = false;
            Hauptformular.ribTabKurzProtokoll.Visible = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KurzprotokollAnzeigen;
            Hauptformular.ribVsNrAnzeigen.Visible = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.VersicherungsnummernAnzeigen;
            // The separator and the add-acceptance-point button both follow IsDavVersion, so they
            // are shown or hidden together.
            Hauptformular.ribbonSeparatorAddAnnahmestelle.Visible = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
            Hauptformular.ribbonAddAnnahmestelle.Visible = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
        }

        private void SetStatusabfrageErstellenMenu()
        {
            if (Hauptformular == null)
            {
                return;
            }

            // The status-query button requires the AG variant and the menu option. Its group is
            // then hidden or shown along with it.
            Hauptformular.ribbonStatusabfrageErstellen.Visible = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen;
            Hauptformular.ribbonStatusabfrageErstellen.Group.Visible = Hauptformular.ribbonStatusabfrageErstellen.Visible;
        }

        private int SicherungsDateienVorhanden(string verzeichnis)
        {
            // A missing directory counts as zero backups instead of raising an error during
            // enumeration.
            if (Directory.Exists(verzeichnis) == false)
            {
                return 0;
            }

            // The result is the number of entries that GetBackupFiles returns for the directory.
            var fileinfo = GetBackupFiles(verzeichnis);

            return fileinfo.Count;
        }

        private void StammdatenUpdateClick(object sender, EventArgs e)
        {
            // GetRequiredService throws InvalidOperationException if the form type is not
            // registered in the service container.
            AnnahmeStellenEinlesenForm stammdatenForm = ServiceProvider.GetRequiredService<AnnahmeStellenEinlesenForm>();

            // If loading the master-data file fails, the method returns at once and leaves the
            // dialog open.
            if (LadeStammdatenDateiHerunter(stammdatenForm, AnnahmeStellen.ZertifizierungsAntwortWirdEingelesen) == false)
            {
                return;
            }

            if (stammdatenForm == null)
            {
                return;
            }

            // DialogResult is set to OK before Close, so code that showed this dialog modally
            // receives OK.
            stammdatenForm.DialogResult = DialogResult.OK;
            stammdatenForm.Close();

            // When a first certificate application is running and the dialog has an owner, the
            // owner is also closed with OK, so both dialogs end together.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.ZertifikatAntragErster && stammdatenForm.OwnerForm != null)
            {
                stammdatenForm.OwnerForm.DialogResult = DialogResult.OK;
                stammdatenForm.OwnerForm.Close();
            }
        }
    }
}
