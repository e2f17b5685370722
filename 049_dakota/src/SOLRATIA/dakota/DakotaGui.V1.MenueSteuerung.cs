using System;
using System.Linq;
using System.Windows.Forms;
using Solratia.dakota.Views;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Startet das Hauptfenster von DAKOTA.
        /// </summary>
        /// <param name="menueAuswahl">Durch das Hauptformular wird das angegebene Hauptmenü geladen und gestartet.</param>
        /// <returns>Der finale Exit-code, mit dem die Anwendung beendet wird.</returns>
        public static int Start(MenueSelection menueAuswahl)
        {
            // The main window opens only for the GUI program type combined with one of the start
            // functions listed in IsAllowedProgramFunction. Any other combination ends at once
            // with WrongAppStart and no window.
            if (FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramKind.GUI && IsAllowedProgramFunction(FunktionenCore.ProgrammArgumente.Programmfunktion))
            {
                // The dialog objects below are created once per start and reused by the menu
                // handlers. They must exist before MenueSteuerung runs the first dispatch.
                Hauptformular = new MainForm();
                Hauptformular.Text = FunktionenCore.ProgrammTitel;

                // Dialoge vorbereiten
                DakotaHilfe = new Hilfe();
                KurzProtokollAnzeigen = new KurzProtokoll();
                VersicherungsNummerAnzeigen = new VersicherungsNummer();
                RueckmeldungenAnzeigen = new Rueckmeldungen();
                ErgebnisDateienAnzeigen = new ErgebnisDateien();
                LoeschauftraegeAnzeigen = new Loeschauftraege();
                SendearchivAnzeigen = new Sendearchiv();

                // Hauptmenü aufbauen - und sichtbar machen
                MenueKonfigurieren();
                // The default enum value counts as "no selection" and opens the start page
                // instead. This also keeps the first dispatch from matching the initial
                // MenueAuswahl and being skipped by the same-selection check.
                MenueSteuerung(menueAuswahl == default(MenueSelection) ? MenueSelection.Startseite : menueAuswahl);

                // Hauptformular anzeigen
                Application.Run(Hauptformular);
            }
            else
            {
                Environment.ExitCode = (int) ProgArg.ExitCode.WrongAppStart;
            }
            // Returns whatever exit code is current after the message loop ends, so code that runs
            // during the session, such as the configuration error in ZeigeHinweiseAn, decides the
            // final result.
            return Environment.ExitCode;
        }

        /// <summary>
        /// Prüft, ob die Programmfunktion zulässig ist.
        /// </summary>
        /// <param name="programFunction">Die zu prüfende Programmfunktion.</param>
        /// <returns>True, wenn die Programmfunktion zulässig ist, sonst False.</returns>
        private static bool IsAllowedProgramFunction(ProgArg.ProgramFunction programFunction)
        {
            // These are the only start functions for which the main window may open. A new start
            // function has to be added here, or Start will reject it with WrongAppStart.
            return programFunction == ProgArg.ProgramFunction.AnAppStart
                   || programFunction == ProgArg.ProgramFunction.RueckmeldungenAnzeigen
                   || programFunction == ProgArg.ProgramFunction.JournalAnzeigen
                   || programFunction == ProgArg.ProgramFunction.VsNrAnzeigen
                   || programFunction == ProgArg.ProgramFunction.Zertifikatsablauf;
        }

        /// <summary>
        /// Metode die das Menü für das Programm aufbaut, dabei werden zugehörigen Komponenten (Dialoge)
        /// auch instanziert.
        /// </summary>
        private static void MenueKonfigurieren()
        {
            // Statusabfrage erstellen anzeigen oder ausblenden
            SetStatusabfrageErstellenMenu();

            // Journal-Menü
            SetJournalMenu();

            //Menü anpassen, wenn entschlüsselte Rückmeldungen direkt angezeigt werden sollen
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.RueckmeldungenAnzeigen)
            {
                // When started only to show decrypted feedback, the window is reduced to the
                // short-log tab. All other tabs and the home and help buttons are hidden, so the
                // user cannot navigate away.
                Hauptformular.SelectTab(Hauptformular.ribTabKurzProtokoll);

                Hauptformular.IgnoriereEvents = false;

                Hauptformular.ribbonTabDakota.Visible = false;
                Hauptformular.ribbonTabStammdaten.Visible = false;
                Hauptformular.ribbonTabKonfiguration.Visible = false;
                Hauptformular.ribbonTabJournal.Visible = false;
                Hauptformular.ribbonTabZertifikate.Visible = false;

                Hauptformular.ribKurzProtoHome.Visible = false;
                Hauptformular.ribKurzProtoSeparator1.Visible = false;

                Hauptformular.ribHilfeHome.Visible = false; 
                // The group visibility is copied from the button, so a group that holds only a
                // hidden button disappears completely.
                Hauptformular.ribHilfeHome.Group.Visible = Hauptformular.ribHilfeHome.Visible;
            }

            //Anpassung fürs Menü, wenn die Journaldaten direkt im Menü angezeigt werden sollen
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.JournalAnzeigen)
            {
                // When started only to show the journal, the journal tab is the only main tab
                // left. The home buttons on the individual journal pages are hidden as well.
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

            //Anpassung fürs Menü, wenn die VsNr-Liste direkt im Menü angezeigt werden soll
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.VsNrAnzeigen)
            {
                // When started only for the insurance number list, everything except that list is
                // hidden, including the other journal entries and its back button.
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

        /// <summary>
        /// Statusabfrage-Menu erstellen anzeigen.
        /// </summary>
        private static void SetStatusabfrageErstellenMenu()
        {
            // "Create status query" is shown only in variant DakotaV2, and only when the
            // configuration option enables it. The group is hidden or shown together with the
            // button, so no empty group remains.
            var statusabfrageErstellenMenuVisible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaV2
                        && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen;

            Hauptformular.ribbonStatusabfrageErstellen.Visible = statusabfrageErstellenMenuVisible;

            Hauptformular.ribbonStatusabfrageErstellen.Group.Visible = Hauptformular.ribbonStatusabfrageErstellen.Visible;
        }

        /// <summary>
        /// Menü für Journal einrichten: VsNr, Rückmeldungen, Löschaufträge, Ergebnisdateien, Sendearchiv.
        /// </summary>
        private static void SetJournalMenu()
        {
            // Each journal entry hides its ribbon group along with itself, so hidden entries never
            // leave empty group frames behind.
            Hauptformular.ribbonJournalVersicherungsNummern.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaV2 && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
            Hauptformular.ribbonJournalVersicherungsNummern.Group.Visible = Hauptformular.ribbonJournalVersicherungsNummern.Visible;

            Hauptformular.ribbonTabJournal.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaV2;

            Hauptformular.ribbonJournalRueckmeldungen.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            // The DauApp variant reuses the feedback entries for decrypted files. Only the texts,
            // tooltips and images change; the menu actions stay the same.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DauApp)
            {
                Hauptformular.ribbonJournalRueckmeldungen.Text = "Entschlüsselte Dateien";
                Hauptformular.ribbonJournalRueckmeldungen.ToolTip = "Die entschlüsselten Dateien anzeigen.";
                Hauptformular.ribbonJournalRueckmeldungen.LargeImage = Properties.Resources.entschluesseln;
                Hauptformular.ribRueckmeldungen.Text = "ENTSCHLÜSSELTE DATEIEN";
                Hauptformular.ribRueckmeldungen.ToolTip = "Die entschlüsselten Dateien anzeigen.";
                Hauptformular.ribRueckMeldungenArchivieren.LargeImage = Properties.Resources.entschluesselteDateienArchivierenUndLoeschen;
                Hauptformular.ribRueckMeldungenArchivieren.ToolTip = "Die markierten, entschlüsselten Dateien archivieren und löschen.";
                Hauptformular.ribRueckMeldungenLoeschen.LargeImage = Properties.Resources.entschluesselteDateienLoeschen;
                Hauptformular.ribRueckMeldungenLoeschen.ToolTip = "Die markierten, entschlüsselten Dateien löschen.";
            }
            Hauptformular.ribbonJournalRueckmeldungen.Group.Visible = Hauptformular.ribbonJournalRueckmeldungen.Visible;

            // Deletion orders and result files exist only in DakotaV2 and share the feedback
            // option. The send archive and feedback entries follow only the option, regardless of
            // variant.
            Hauptformular.ribbonJournalLoeschauftraege.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaV2 
                                                                 && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalLoeschauftraege.Group.Visible = Hauptformular.ribbonJournalLoeschauftraege.Visible;

            Hauptformular.ribbonJournalErgebnisdateien.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.DakotaV2 && FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalErgebnisdateien.Group.Visible = Hauptformular.ribbonJournalErgebnisdateien.Visible;

            Hauptformular.ribbonJournalSendearchiv.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen;
            Hauptformular.ribbonJournalSendearchiv.Group.Visible = Hauptformular.ribbonJournalSendearchiv.Visible;

            // The journal tab is shown if at least one of its entries is visible. This final value
            // replaces the variant-based visibility set earlier.
            var anzeigeGruppe = Hauptformular.ribbonJournalVersicherungsNummern.Visible;
            anzeigeGruppe = anzeigeGruppe || Hauptformular.ribbonJournalRueckmeldungen.Visible;
            anzeigeGruppe = anzeigeGruppe || Hauptformular.ribbonJournalLoeschauftraege.Visible;
            anzeigeGruppe = anzeigeGruppe || Hauptformular.ribbonJournalErgebnisdateien.Visible;
            anzeigeGruppe = anzeigeGruppe || Hauptformular.ribbonJournalSendearchiv.Visible;

            Hauptformular.ribbonTabJournal.Visible = anzeigeGruppe;

        }

        /// <summary>
        /// Steuert das Menü an. Je nach ausgewähltem Menüpunkt werden die entsprechenden Aktionen
        /// im Hauptformular abhängig vom durchgegebenen Menüpunkt angestossen.
        /// </summary>
        /// <param name="menueAuswahl">Der ausgewählte Menüpunkt zur Steuerung des Menüs.</param>
        public static void MenueSteuerung(MenueSelection menueAuswahl)
        {
            // MenueSteuerung is public and can be called before Start has created the main form.
            // In that case it does nothing at all, and the selection is not stored either.
            if (Hauptformular == null)
            {
                return;
            }

            // Statusbar auf "bereit" setzen
            Hauptformular.lblStatus.Text = "bereit";

            // Choosing the item that is already active does nothing beyond resetting the status
            // text. This is why handlers for one-shot actions and modal dialogs set MenueAuswahl
            // back to Unbekannt: otherwise a second click on the same entry would be ignored.
            if (MenueAuswahl == menueAuswahl)
            {
                return;
            }

            // Contextual tabs are reset on every real menu change, before the new selection is
            // stored and dispatched, so a handler may make its own tab visible again afterwards.
            SetRibbonVisible();

            // The selection must be stored before the handlers run, because several of them
            // overwrite it with Unbekannt to re-arm their menu entry.
            MenueAuswahl = menueAuswahl;
            // AcceptButton (ENTER-Taste) nur bei der Startseite/Home zuweisen.
            Hauptformular.AcceptButton = null;

            //-----------------------------------------------------------------

            // Home / Startseite anzeigen
            CallStartseite(menueAuswahl);

            // DakotaVerarbeitung
            CallDatenVerarbeiten(menueAuswahl);
            CallKurzprotokollAnzeigen(menueAuswahl);

            // Stammdaten
            CallStammdaten(menueAuswahl);

            // Statusabfrage
            CallStatusabfrage(menueAuswahl);

            // Programm-Information
            CallProgrammInformation(menueAuswahl);

            // Zertifikatssicherung
            CallSicherungErstellen(menueAuswahl);
            CallSicherungImportieren(menueAuswahl);
            CallVersandArtAendern(menueAuswahl);

            // Annahmestellen
            CallAnnahmeStellenAnzeigen(menueAuswahl);
            CallAnnahmeStellenEinlesen(menueAuswahl);
            CallAnnahmeStellenHinzufuegen(menueAuswahl);

            // Journal
            CallVersicherungsNummernAnzeigen(menueAuswahl);
            CallRueckmeldungeAnzeigen(menueAuswahl);
            CallLoeschauftraegeAnzeigen(menueAuswahl);
            CallErgebnisdateienAnzeigen(menueAuswahl);
            CallSendearchivAnzeigen(menueAuswahl);

            // Zertifikate
            CallZertifikatBeantragen(menueAuswahl);
            CallEinstellungenUebersicht(menueAuswahl);
            CallEinstellungen(menueAuswahl);
            CallZertifikateAnzeigen(menueAuswahl);

            // Hilfe
            CallHilfe(menueAuswahl);

            // Journal-Informationen anzeigen
            CallJournal(menueAuswahl);

            // Programm beenden
            CallBeenden(menueAuswahl);
        }

        /// <summary>
        /// Home/Startseite im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallStartseite(MenueSelection menueAuswahl)
        {
            // HOME/Startseite anzeigen
            if (menueAuswahl != MenueSelection.Startseite)
            {
                return;
            }
            var frm = new StartseiteForm();
            SetzeStartSeite(ref frm);
            SetzeFormularInHauptPanel(frm);
            Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
            // The start page's process button becomes the Enter target. The same assignment is
            // repeated wherever the start page is rebuilt.
            Hauptformular.AcceptButton = frm.cmdVerarbeiten;
        }

        /// <summary>
        /// Datenverarbeitung im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallDatenVerarbeiten(MenueSelection menueAuswahl)
        {
            // DakotaVerarbeitung
            if (menueAuswahl != MenueSelection.DatenVerarbeiten)
            {
                return;
            }

            //Wenn im Hauptpanel nicht die Startseite sondern ein anderen Form angezeigt wird, zur Startseite wechseln.
            if (Hauptformular.panelMain.Controls.OfType<Form>().Any(form => !(form is StartseiteForm)))
            {
                var frm = new StartseiteForm();
                SetzeStartSeite(ref frm);
                SetzeFormularInHauptPanel(frm);
                Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
                // The main form is repainted now so the start page is visible before the
                // processing work begins.
                Hauptformular.Refresh();
                Hauptformular.AcceptButton = frm.cmdVerarbeiten;
            }

            // Processing is an action, not a page. Resetting the selection lets the user start
            // processing again without choosing another menu item first.
            MenueAuswahl = MenueSelection.Unbekannt;
            DatenVerarbeiten();
        }

        /// <summary>
        /// Kurzprotokoll anzeigen im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallKurzprotokollAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.KurzprotokollAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
            KurzProtokollAnzeigen.Anzeigen();
        }

        /// <summary>
        /// Stammdaten anzeigen im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallStammdaten(MenueSelection menueAuswahl)
        {
            // DakotaVerarbeitung
            if (menueAuswahl != MenueSelection.Stammdaten)
            {
                return;
            }

            Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);

            // Informationen anzeigen
            StammdatenUpdate();
        }

        /// <summary>
        /// Statusabfrage anzeigen Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallStatusabfrage(MenueSelection menueAuswahl)
        {
            // DakotaVerarbeitung
            if (menueAuswahl != MenueSelection.Statusabfrage)
            {
                return;
            }

            // StatusAbfrage-Formular
            var frm = new StatusAbfrageForm();
            SetzeStatusAbfrage(frm);
            SetzeFormularInHauptPanel(frm);
            Hauptformular.SelectTab(Hauptformular.ribbonTabDakota);
        }

        /// <summary>
        /// Programm-Informationen anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallProgrammInformation(MenueSelection menueAuswahl)
        {
            // Programm-Information
            if (menueAuswahl != MenueSelection.ProgrammInformation)
            {
                return;
            }

            // The information dialog is modal. Resetting first allows the dialog to be opened
            // again after it has been closed.
            MenueAuswahl = MenueSelection.Unbekannt;
            var frm = new ProgrammInformationForm();
            frm.ShowDialog(Hauptformular);
        }

        /// <summary>
        /// Sicherung erstellen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallSicherungErstellen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.SicherungErstellen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
            // Unlike the other one-shot actions, the selection stays at SicherungErstellen.
            // Choosing this entry again is therefore ignored until another menu item has been
            // selected.
            MenueAuswahl = MenueSelection.SicherungErstellen;
            DatenSichern();
        }

        /// <summary>
        /// Dateien wiederherstellen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallSicherungImportieren(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.SicherungImportieren)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
            MenueAuswahl = MenueSelection.Unbekannt;
            DatenWiederherstellen();
        }

        /// <summary>
        /// Übertragungsart überschreiben im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallVersandArtAendern(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.VersandArtAendern)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);
            MenueAuswahl = MenueSelection.Unbekannt;
            var dakotaGui = new DakotaGui(false);
            // A separate non-static instance is needed for VersandArtAendern. It works on the
            // currently active certificate.
            dakotaGui.VersandArtAendern(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
        }

        /// <summary>
        /// Annahmestellen anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallAnnahmeStellenAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.AnnahmeStellenAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
            AnnahmestellenAnzeigen();
        }

        /// <summary>
        /// Annahmestellen einlesen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallAnnahmeStellenEinlesen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.AnnahmeStellenEinlesen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
            var annahmestellen = new AnnahmeStellen();
            // The second argument is false here and true for "add" below; that flag is the only
            // difference between the two menu entries.
            annahmestellen.Einlesen(Hauptformular, false);
        }

        /// <summary>
        /// Annahmestellen hinzufügen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallAnnahmeStellenHinzufuegen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.AnnahmeStellenHinzufuegen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabStammdaten);
            var annahmestellen = new AnnahmeStellen();
            annahmestellen.Einlesen(Hauptformular, true);
        }

        /// <summary>
        /// VersicherungsNummern anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallVersicherungsNummernAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.VersicherungsNummernAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            MenueAuswahl = MenueSelection.Unbekannt;
            // Passing null shows the list without a preselected entry.
            DakotaGui.VersicherungsNummerAnzeigen.Anzeigen(null);
        }

        /// <summary>
        /// Rückmeldung anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallRueckmeldungeAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.RueckmeldungeAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            DakotaGui.RueckmeldungenAnzeigen.Anzeigen();
        }

        /// <summary>
        /// Löschaufträge anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallLoeschauftraegeAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.LoeschauftraegeAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            DakotaGui.LoeschauftraegeAnzeigen.Anzeigen();
        }

        /// <summary>
        /// Ergebnisdateien anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallErgebnisdateienAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.ErgebnisdateienAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            DakotaGui.ErgebnisDateienAnzeigen.Anzeigen();
        }

        /// <summary>
        /// Sendearchiv anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallSendearchivAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.SendearchivAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            DakotaGui.SendearchivAnzeigen.Anzeigen();
        }

        /// <summary>
        /// Zertifikat beantragen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallZertifikatBeantragen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.ZertifikatBeantragen)
            {
                return;
            }
            MenueAuswahl = MenueSelection.Unbekannt;
            var zertifizierungsAntrag = new ZertifizierungsAntrag(false);
            zertifizierungsAntrag.NeuesZertifikatBeantragen();
        }

        /// <summary>
        /// Einstellungsübersicht anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallEinstellungenUebersicht(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.EinstellungenUebersicht)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);
            // The wait cursor is reset only after the overview form has been built and placed. If
            // the constructor throws, the cursor stays as a wait cursor.
            Hauptformular.Cursor = Cursors.WaitCursor;
            SetzeFormularInHauptPanel(new EinstellungenUebersichtForm());
            Hauptformular.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Einstellungen anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallEinstellungen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.Einstellungen)
            {
                return;
            }
            MenueAuswahl = MenueSelection.Unbekannt;
            Hauptformular.SelectTab(Hauptformular.ribbonTabKonfiguration);
            DakotaGui.EinstellungenAnzeigen(EinstellungsBereich.Allgemein, false);
        }

        /// <summary>
        /// Zertifikate anzeigen im Hauptformular.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallZertifikateAnzeigen(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.ZertifikateAnzeigen)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabZertifikate);
            var zerts = new ZertifikateVerwalten();
            zerts.ZertifikateAnzeigen();
        }

        /// <summary>
        /// Hilfe im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallHilfe(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.Hilfe)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabHilfe);
            DakotaHilfe.UebersichtAnzeigen();
        }

        /// <summary>
        /// Journal im Hauptformular anzeigen.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallJournal(MenueSelection menueAuswahl)
        {
            if (menueAuswahl != MenueSelection.Journal)
            {
                return;
            }
            Hauptformular.SelectTab(Hauptformular.ribbonTabJournal);
            var journal = new Journal();
            journal.Anzeigen();
        }

        /// <summary>
        /// Programm beenden.
        /// </summary>
        /// <param name="menueAuswahl">Das übergebene Menü zur Auswahl des gewünschten Menüs.</param>
        private static void CallBeenden(MenueSelection menueAuswahl)
        {
            // Programm beenden
            if (menueAuswahl != MenueSelection.Beenden)
            {
                return;
            }
            // The selection is reset before the window closes, so a later dispatch is not
            // swallowed by the same-selection check.
            MenueAuswahl = MenueSelection.Unbekannt;
            SchliesseHauptformular();
        }

        /// <summary>
        /// Setzt die Sichtbarkeit der Ribbons im Hauptformular.
        /// </summary>
        private static void SetRibbonVisible()
        {
            // All contextual page tabs are hidden first. Then only the short-log tab or the
            // insurance number tab is shown again, and only for its matching start function.
            Hauptformular.ribRueckmeldungen.Visible = false;
            Hauptformular.ribVsNrAnzeigen.Visible = false;
            Hauptformular.ribLoeschauftraege.Visible = false;
            Hauptformular.ribErgebnisDateien.Visible = false;
            Hauptformular.ribSendearchiv.Visible = false;

            // Ribbon für Darstellung der Kurprotokolldaten bei App - anzeigen?
            Hauptformular.ribTabKurzProtokoll.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.RueckmeldungenAnzeigen;
            // Ribbon für Darstellung der VsNr-Liste bei App - anzeigen?
            Hauptformular.ribVsNrAnzeigen.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.VsNrAnzeigen;

            // Menüeinträge Annahmestellenverwaltung aktiv
            Hauptformular.ribbonSeparatorAddAnnahmestelle.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
            // The separator and the "add acceptance office" entry appear only in the DAV version
            // and are switched together.
            Hauptformular.ribbonAddAnnahmestelle.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
        }

        /// <summary>
        /// Zeigt Hinweise im Dakotaprogramm an (z.B. auf dem Hauptformular im StatusStrip; dufch Taskdialog).
        /// </summary>
        public static void ZeigeHinweiseAn()
        {
            // Prüfung nach abgelaufenem Zertifikat.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Zertifikatsablauf && !HinweisAufAbgelaufenesZertifikatAngezeigt)
            {
                // The flag is set before the question is shown, so the expiry notice appears at
                // most once per session, even if ZeigeHinweiseAn is called again.
                HinweisAufAbgelaufenesZertifikatAngezeigt = true;
                // {1} is used twice to produce a blank line. The cast assumes that the active
                // certificate's application holds ZertifikatsDaten; any other type throws
                // InvalidCastException.
                var fehlerbeschreibung = string.Format(DakotaConstant.FormatProvider, "Ihr Zertifikat ist am {0:dd.MM.yyyy HH:mm:ss} abgelaufen!{1}{1}Möchten Sie nun ein neues, kostenpflichtiges Zertifikat beim " + DakotaConstant.TrustCenter + " beantragen?", ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).ZertifikatGueltigBis, Environment.NewLine);
                var antwortZertifikatsAblauf = MsgBox.Show(Hauptformular,
                    MessageBoxIcon.Question,
                    fehlerbeschreibung,
                    FunktionenCore.ProgrammTitel,
                    C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
                    "Zertifikat ist abgelaufen",
                    fehlerbeschreibung,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button1);
                // Answering No turns the start function back into a normal application start, so
                // the expiry handling does not trigger again.
                if (antwortZertifikatsAblauf == DialogResult.No)
                {
                    FunktionenCore.ProgrammArgumente.Programmfunktion = ProgArg.ProgramFunction.AnAppStart;
                }
                else
                {
                    var zertifizierungsAntrag = new ZertifizierungsAntrag(false);
                    zertifizierungsAntrag.ZertifizierungsAntragStellen(null, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat);
                    string errorMessage;
                    // After the certificate application the configuration is read again so the new
                    // certificate data takes effect. If reading fails, the exit code is set and
                    // the application is asked to quit.
                    if (!FunktionenCore.LeseKonfiguration(out errorMessage))
                    {
                        fehlerbeschreibung = string.Format(DakotaConstant.FormatProvider, "Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!", Environment.NewLine, errorMessage, Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                        MsgBox.Show(Hauptformular,
                            MessageBoxIcon.Exclamation,
                            fehlerbeschreibung,
                            FunktionenCore.ProgrammTitel,
                            C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning,
                            "Konfiguration lesen",
                            fehlerbeschreibung);
                        Environment.ExitCode = (int) ProgArg.ExitCode.ErrorReadingConfig;
                        Application.Exit();
                    }
                    // Programmfunktion zurücksetzen
                    FunktionenCore.ProgrammArgumente.Programmtyp = ProgArg.ProgramKind.GUI;
                    FunktionenCore.ProgrammArgumente.Programmfunktion = ProgArg.ProgramFunction.AnAppStart;
                    // After a certificate application, none of the other start-up notices are
                    // shown this time.
                    return;
                }
            }

            // Falls eine neuere Version von DAKOTA vorhanden ist und der Anzeigezeitraum noch nicht abgelaufen ist, Hinweis anzeigen
            ZeigeHinweisAufProgrammUpdateAn(Hauptformular, FunktionenCore.StammdatenServerResponse);

            // Falls eine WarnZeit konfiguriert ist und diese für vorhandenen Rückmeldungen erreicht wurde, Hinweis anzeigen:
            ZeigeHinweisAufWarnZeitAn();

            // Once one of these notices reports that it was shown, the ones after it are skipped,
            // so the user sees at most one of them per start.
            bool hinweisWurdeAngezeigt;

            // Hinweis auf Stammdatenupdate anzeigen.
            ZeigeHinweisAufStammdatenUpdateAn(out hinweisWurdeAngezeigt);
            // Hinweis auf Datensicherung, wenn noch kein Hinweis angezeigt wurde
            if (!hinweisWurdeAngezeigt)
            {
                ZeigeHinweisAufDatenSicherungAn(out hinweisWurdeAngezeigt);
            }

            // Meldung, wenn Ergebnisdaten verfügbar sind
            if (!hinweisWurdeAngezeigt)
            {
                // This check does not update hinweisWurdeAngezeigt, so the notice about signed
                // certificate replies can still follow it.
                PruefeRueckgemeldeteDateien();
            }

            // Hinweis auf eingegangene signierte Zertifizierungsanträge.
            if (!hinweisWurdeAngezeigt)
            {
                ZeigeHinweisAufZertifizierungsantwortEinlesenAn(false);
            }
        }

        /// <summary>
        /// Ordnet das gewünschte Formular man mittig im Hauptformular an.
        /// </summary>
        /// <param name="unterFormular">Das Unterformular was dem Hauptform mittig hinzugefügt werden soll.</param>
        private static void SetzeFormularInHauptPanel(Form unterFormular)
        {
            if (Hauptformular == null)
            {
                return;
            }

            // A form has to stop being top-level before it can be added as a child control.
            // Without a border it blends into the panel.
            unterFormular.TopLevel = false;
            unterFormular.Visible = true;
            unterFormular.BackColor = Hauptformular.panelMain.BackColor;
            unterFormular.FormBorderStyle = FormBorderStyle.None;
            // The previous child forms are closed before the panel is cleared, so they receive
            // their close events and release their resources instead of being only removed.
            foreach (var form in Hauptformular.panelMain.Controls.OfType<Form>().ToList())
            {
                form.Close();
            }
            Hauptformular.panelMain.Controls.Clear();
            Hauptformular.panelMain.Controls.Add(unterFormular);
            Hauptformular.panelMain.Visible = true;
            // Docking is set after Add, so the form fills the panel as its parent.
            unterFormular.Dock = DockStyle.Fill;
            // Selecting the main form, then the panel, then the child in this order moves keyboard
            // focus into the new page.
            Hauptformular.Select();
            Hauptformular.panelMain.Select();
            unterFormular.Select();
        }

        /// <summary>
        /// Ordnet das gewünschte Formular man mittig in dem ausgewählten Panel an.
        /// </summary>
        /// <param name="unterFormular">Das Unterformular was dem Hauptform mittig hinzugefügt werden soll.</param>
        /// <param name="panel">Das Panel, in welchem das Formular angezeigt werden soll.</param>
        private static void SetzeFormularInPanel(Form unterFormular, Panel panel)
        {
            if (panel == null)
            {
                return;
            }

            unterFormular.TopLevel = false;
            unterFormular.Visible = true;
            unterFormular.BackColor = panel.BackColor;
            unterFormular.FormBorderStyle = FormBorderStyle.None;
            foreach (var form in panel.Controls.OfType<Form>())
            {
                form.Close();
            }
            panel.Controls.Clear();
            panel.Controls.Add(unterFormular);
            panel.Visible = true;
            unterFormular.Dock = DockStyle.Fill;
            // The panel must have a parent; otherwise selecting it throws. Only a null panel is
            // checked for.
            panel.Parent.Select();
            panel.Select();
            unterFormular.Select();
        }

        /// <summary>
        /// Hauptformular wird geschlossen.
        /// </summary>
        private static void SchliesseHauptformular()
        {
            // The embedded forms are closed before the main form, so each page can react to being
            // closed before the window goes away.
            foreach (var form in Hauptformular.panelMain.Controls.OfType<Form>().ToList())
            {
                form.Close();
            }
            Hauptformular.panelMain.Controls.Clear();
            Hauptformular.Close();
        }
    }
}
