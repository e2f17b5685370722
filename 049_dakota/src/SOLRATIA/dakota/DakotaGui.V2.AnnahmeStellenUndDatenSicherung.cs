/*
 * Refreshes and lists the Annahmestellen, and runs backup creation, backup import and the periodic
 * backup reminder for the DakotaGui window. AnnahmestellenAnzeigen reads the active certificate's
 * store, copies validity dates and serial numbers onto matching Annahmestellen, saves and reloads
 * them, then builds a ListView. SetzeHeaderAnnahmeStellen creates its columns and
 * FuelleAnnahmeStellenListe its rows, so both must keep the same column order. A backup runs
 * through SichernClick: PruefeDatenSicherung checks and stores the directory, then
 * SichereZertifikatsDaten shows the progress dialog. Standalone dialog modes show forms modally
 * and report through Environment.ExitCode, while the normal GUI embeds forms in the main panel;
 * state is shared through static members and FunktionenCore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using C1.C1Zip;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Ribbon;
using C1.Win.C1Win7Pack;
using Crypt;
using SOLRATIA.dakota.Commands;
using SOLRATIA.dakota.Formulare;
using Konfiguration;
using SOLRATIA.dakota.Proxy;
using Konstanten;
using NLog;
using StringHelper = SOLRATIA.dakota.StringHelper;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        #region Felder

        /// <summary>
        /// Main window shared by every static method here: it hosts embedded forms, owns message
        /// boxes and shows the wait cursor.
        /// </summary>
        internal static MainForm Hauptformular;
        public static MenueAuswahlEnum MenueAuswahl;

        /// <summary>
        /// Semicolon-separated column captions; the Ag and Le variants differ in their
        /// second-to-fourth columns, and the two decrypt headers are identical.
        /// </summary>
        private const string UeberschriftUebertragenAg = "Id;Datei;Kasse;Dateifolgenummer;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnAg = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";
        private const string UeberschriftUebertragenLe = "Id;Datei;Absender;Empfänger;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnLe = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";

        private static StammdatenUpdateForm _stammdatenUpdateFormular;

        #endregion Felder

        #region Eigenschaften

        /// <summary>
        /// Static holders for view instances, so at most one instance of each is kept per process.
        /// </summary>
        private static Hilfe DakotaHilfe { get; set; }
        private static KurzProtokoll KurzProtokollAnzeigen { get; set; }
        private static VersicherungsNummer VersicherungsNummerAnzeigen { get; set; }
        private static Rueckmeldungen RueckmeldungenAnzeigen { get; set; }
        private static ErgebnisDateien ErgebnisDateienAnzeigen { get; set; }
        private static Loeschauftraege LoeschauftraegeAnzeigen { get; set; }
        private static Sendearchiv SendearchivAnzeigen { get; set; }

        /// <summary>
        /// Static flags that last for the whole process; HinweisAufDatenSicherungAngezeigt is set
        /// by ZeigeHinweisAufDatenSicherungAn so its reminder is considered at most once per run.
        /// </summary>
        private static bool HinweisAufZertifizierungsantwortEinlesesenAngezeigt { get; set; }
        private static bool HinweisAufWarnZeitAngezeigt { get; set; }
        private static bool HinweisAufStammdatenUpdateAngezeigt { get; set; }
        private static bool HinweisAufDatenSicherungAngezeigt { get; set; }
        private static bool RueckgemeldeteDateienGeprueft { get; set; }
        private static bool HinweisAufAbgelaufenesZertifikatAngezeigt { get; set; }

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Konstruktor der Dakota Gui.
        /// </summary>
        /// <param name="windowsFormsAktivieren">Ob Windows Forms aktiviert werden sollen.</param>
        public DakotaGui(bool windowsFormsAktivieren)
        {
            // Without Windows Forms (for example a non-interactive run) the application-wide
            // rendering settings are left untouched.
            if (!windowsFormsAktivieren)
            {
                return;
            }

            Application.EnableVisualStyles();
            // Application.SetCompatibleTextRenderingDefault throws if a window already exists, so
            // this object must be built before any form is created.
            Application.SetCompatibleTextRenderingDefault(false);
        }

        #endregion Konstruktoren

        #region Methoden


        /// <summary>
        /// Runs three steps in order (read certificate store, merge into Annahmestellen and save,
        /// reload), stopping at the first failure; each failure logs the error, shows it only in
        /// dialog or OLE mode and restores the cursor.
        /// </summary>
        private static void AnnahmestellenAnzeigen()
        {
            Hauptformular.Cursor = Cursors.WaitCursor;

            string err;
            List<ZertifikatsDetails> zertifikatsSpeicher;

            // The store is read from the directory of the currently active certificate, so the
            // validity data reflects that certificate's store only.
            if (!LeseZertifikatsSpeicher(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                out zertifikatsSpeicher, out err))
            {
                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                    FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Annahmestellen aktualisieren", err);
                }
                FunktionenCore.ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            // Writes validity and serial data into the configured Annahmestellen and persists
            // them; a save failure stops before the list is shown.
            if (!AktualisereAnnahmeStellen(FunktionenCore.KonfigurationGesamt.Annahmestellen, zertifikatsSpeicher, out err))
            {
                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                    FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Annahmestellen aktualisieren", err);
                }
                FunktionenCore.ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            // Reloads the Annahmestellen after saving, so the list below is filled from the stored
            // state.
            if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
            {
                if (FunktionenCore.ProgrammArgumente.DialogModus ||
                    FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Annahmestellen aktualisieren", err);
                }
                FunktionenCore.ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            var annahmeStellenListeFormular = new AnnahmeStellenListeForm();

            // Columns must exist before rows are added, which FuelleAnnahmeStellenListe ensures by
            // building the header first.
            FuelleAnnahmeStellenListe(annahmeStellenListeFormular);

            // The list form is embedded in the main panel rather than shown as a separate window.
            SetzeFormularInHauptPanel(annahmeStellenListeFormular);
            Hauptformular.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds one row per Annahmestelle with an icon for certificate state, then sorts by the
        /// name column and resizes the columns.
        /// </summary>
        private static void FuelleAnnahmeStellenListe(AnnahmeStellenListeForm annahmeStellenListeFormular)
        {
            SetzeHeaderAnnahmeStellen(annahmeStellenListeFormular);

            // ImageList für den ListView erstellen
            var imageListe = new ImageList();
            // Image keys are added in order, so "ohne" gets index 0 and "abgelaufen" index 1; the
            // row icon below uses these indexes.
            imageListe.Images.Add("ohne", Properties.Resources.zertifikatKleinLeer);
            imageListe.Images.Add("abgelaufen", Properties.Resources.zertifikatKleinAbgelaufen);

            annahmeStellenListeFormular.listAnnahmeStellen.SmallImageList = imageListe;
            annahmeStellenListeFormular.listAnnahmeStellen.LargeImageList = imageListe;

            // Details setzen
            foreach (Annahmestelle annahmeStelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
            {
                // A missing end date counts as expired: GueltigBis null or before now gives index
                // 1 (expired icon), for example yesterday's date gives 1 and next year's gives 0.
                var imageIndex = annahmeStelle.ZertifikatGueltigBis == null || annahmeStelle.ZertifikatGueltigBis < DateTime.Now
                    ? 1
                    : 0;

                var listItem = new ListViewItem(annahmeStelle.Id, imageIndex);

                // The Kassenart sub-item exists only in the Steuerberater variant, matching the
                // extra column added by SetzeHeaderAnnahmeStellen.
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater)
                {
                    listItem.SubItems.Add(annahmeStelle.KassenArt);
                }

                // Sub-items are appended in exactly the header order; adding or moving one here
                // requires the same change in SetzeHeaderAnnahmeStellen.
                listItem.SubItems.Add(annahmeStelle.Institution);
                listItem.SubItems.Add(annahmeStelle.Strasse);
                listItem.SubItems.Add(annahmeStelle.Postleitzahl);
                listItem.SubItems.Add(annahmeStelle.Ort);
                listItem.SubItems.Add(annahmeStelle.AnsprechPartner);
                listItem.SubItems.Add(annahmeStelle.EmailAdresse.Adresse);
                listItem.SubItems.Add(annahmeStelle.Telefon.Nummer);
                listItem.SubItems.Add(annahmeStelle.Telefax.Nummer);
                // Dates are shown as dd.MM.yyyy, empty when unknown; a date of 5 March gives
                // "05.03.yyyy" with the year.
                listItem.SubItems.Add(annahmeStelle.ZertifikatGueltigVon != null
                    ? string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", annahmeStelle.ZertifikatGueltigVon)
                    : string.Empty);
                listItem.SubItems.Add(annahmeStelle.ZertifikatGueltigBis != null
                    ? string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", annahmeStelle.ZertifikatGueltigBis)
                    : string.Empty);
                listItem.SubItems.Add(annahmeStelle.SerienNummer);

                annahmeStellenListeFormular.listAnnahmeStellen.Items.Add(listItem);
            }

            // Den ListView nach der Namensspalte sortieren
            annahmeStellenListeFormular.listAnnahmeStellen.ListViewItemSorter = new ListViewSorter
            {
                Column = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater ? 2 : 1
            };
            annahmeStellenListeFormular.listAnnahmeStellen.Sorting = SortOrder.Ascending;
            annahmeStellenListeFormular.listAnnahmeStellen.Sort();

            // Spaltenbreiten der Übersicht anpassen
            annahmeStellenListeFormular.ResizeColumnHeaders();
        }

        /// <summary>
        /// Reads the certificate store of the given certificate with a protocol object for its
        /// request Id; success is judged only by an empty error text, not by the returned list.
        /// </summary>
        private static bool LeseZertifikatsSpeicher(Zertifikat zertifikat, out List<ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            ICryptProtokollierung protokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                zertifikat.ZertifizierungsAntrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            // The procedure prefix depends on the variant: DakotaS for Steuerberater, DakotaLe for
            // every other variant.
            zertifikatsSpeicher = FunktionenCore.Crypt.LeseZertifikatsspeicher(zertifikat.ZertifikatsVerzeichnis,
                FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater
                    ? VerfahrensPraefixEnum.DakotaS
                    : VerfahrensPraefixEnum.DakotaLe, protokollierung, out err);

            return string.IsNullOrEmpty(err);
        }

        /// <summary>
        /// Copies GueltigVon, GueltigBis and SerienNummer from every store entry onto every
        /// Annahmestelle whose Id matches ignoring case, then saves all of them.
        /// </summary>
        private static bool AktualisereAnnahmeStellen(Annahmestellen annahmestellen, IEnumerable<ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            // Nested loops compare each store entry with each Annahmestelle; if two store entries
            // share an Id, the one processed last overwrites the earlier values.
            foreach (ZertifikatsDetails speicherEintrag in zertifikatsSpeicher)
            {
                foreach (Annahmestelle annahmestelle in annahmestellen.AnnahmestellenListe)
                {
                    // Ids match case-insensitively, so "ABC" and "abc" are treated as the same
                    // Annahmestelle.
                    if (string.Compare(annahmestelle.Id, speicherEintrag.Id, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    annahmestelle.ZertifikatGueltigVon = speicherEintrag.GueltigVon;
                    annahmestelle.ZertifikatGueltigBis = speicherEintrag.GueltigBis;
                    annahmestelle.SerienNummer = speicherEintrag.SerienNummer;
                }
            }

            // The result is the save result only; Annahmestellen without a matching store entry
            // keep their previous values and are saved unchanged.
            return annahmestellen.SetAnnahmestellen(string.Empty, out err);
        }

        /// <summary>
        /// Adds the columns in the fixed order that FuelleAnnahmeStellenListe fills; each Add is
        /// followed by styling the last column, so the Add order defines every column index.
        /// </summary>
        private static void SetzeHeaderAnnahmeStellen(AnnahmeStellenListeForm annahmeStellenListeFormular)
        {
            // The first column caption depends on the variant and holds the Annahmestelle Id.
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add(Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;

            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater)
            {
                annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Kassenart");
                annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            }

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Name");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Straße");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("PLZ");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            // The PLZ column is tagged "Nummer" and both validity columns "Datum", marking the
            // kind of value those columns hold.
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].Tag = "Nummer";
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Ort");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Ansprechpartner");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("E-Mail");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Telefon");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Telefax");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("gültig von");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].Tag = "Datum";
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("gültig bis");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].Tag = "Datum";
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Seriennummer");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[annahmeStellenListeFormular.listAnnahmeStellen.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Configures the backup form, then either shows it modally in the standalone modes
        /// Deinstallieren2 or DatenSichernDialog, or embeds it in the main panel.
        /// </summary>
        private static void DatenSichern()
        {
            var datenSicherungForm = new DatenSicherungForm(SicherungsVerzeichnisTextChanged);
            datenSicherungForm.cmdSichern.Visible = true;
            // The handler captures this form instance, so the click validates and backs up the
            // directory typed into it.
            datenSicherungForm.cmdSichern.Click += (sender, e) => SichernClick(datenSicherungForm);

            // The cancel button is visible only in the standalone backup dialog mode.
            datenSicherungForm.cmdAbbrechen.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenSichernDialog;
            // The text box starts with the stored backup directory, which PruefeDatenSicherung may
            // later extend and save back.
            datenSicherungForm.txtVerzeichnis.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup;

            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Deinstallieren2 ||
                FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenSichernDialog)
            {
                datenSicherungForm.ShowInTaskbar = true;
                datenSicherungForm.StartPosition = FormStartPosition.CenterScreen;

                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Deinstallieren2)
                {
                    // When uninstalling, the info label asks the user to back up key data before
                    // removal and to import all valid certificates and requests on restore.
                    datenSicherungForm.lblInfo.Text =
                        string.Format(StringHelper.FormatProvider, "<b>Sicherung erstellen</b><br><br>Sichern Sie vor dem Deinstallieren von {0} Ihre " +
                        "Schlüsseldaten!<br><b>Hinweis zur Datenrücksicherung:</b> {0} erstellt für jedes Zertifikat und für jede Antragstellung eine " +
                        "eigene Datensicherung. Bitte importieren Sie bei einer {0} Datenrücksicherung alle gültigen Zertifikate und Anträge.", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                }

                datenSicherungForm.cmdSichern.Text = "&Sichern";

                // The process exit code reports the result: 0 when the dialog ends with OK, 6 for
                // any other result such as cancel.
                Environment.ExitCode = datenSicherungForm.ShowDialog() == DialogResult.OK
                    ? 0
                    : 6;
                return;
            }

            SetzeFormularInHauptPanel(datenSicherungForm);
        }

        /// <summary>
        /// Instance entry points that let callers holding a DakotaGui start the static backup and
        /// restore flows.
        /// </summary>
        public void DatenSichernExtern()
        {
            DatenSichern();
        }

        public void DatenWiederherstellenExtern()
        {
            DatenWiederherstellen();
        }

        /// <summary>
        /// Imports a backup; in the standalone restore mode it uses a fresh owner form and file
        /// dialog and sets the exit code, otherwise it uses the main window and refreshes the
        /// certificate list.
        /// </summary>
        private static void DatenWiederherstellen()
        {
            SicherungImportieren sicherungImportieren;
            // Stays null in standalone mode, so the success message there has no owner window.
            IWin32Window owner = null;

            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenWiederherstellenDialog)
            {
                var form = new Form {StartPosition = FormStartPosition.WindowsDefaultLocation};
                var openFileDialog = new OpenFileDialog {ShowReadOnly = true};

                sicherungImportieren = new SicherungImportieren(form, openFileDialog);
            }
            else
            {
                owner = Hauptformular;
                sicherungImportieren = new SicherungImportieren(Hauptformular, Hauptformular.openFileDialog);
            }

            if (!sicherungImportieren.Importiere())
            {
                if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenWiederherstellenDialog)
                {
                    // Exit code 6 marks a failed or cancelled import in standalone mode; in the
                    // GUI a failure just returns.
                    Environment.ExitCode = 6;
                }
                return;
            }

            MsgBox.Show(owner, MessageBoxIcon.Information, "Die Sicherung wurde erfolgreich importiert!",
                FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung importieren", "Die Sicherung wurde erfolgreich importiert!");

            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenWiederherstellenDialog)
            {
                // Standalone mode ends here with exit code 0, since there is no main window list
                // to refresh.
                Environment.ExitCode = 0;
                return;
            }

            // Only the first embedded ZertifikatsListeForm is refreshed; the return ends the loop
            // after it, and nothing happens if none is shown.
            foreach (var zertifikatsListeForm in Hauptformular.panelMain.Controls.Cast<object>().Where(control => control.GetType() == typeof(ZertifikatsListeForm)).Cast<ZertifikatsListeForm>())
            {
                ZertifikateVerwalten.FuelleZertifikatsListe(zertifikatsListeForm, true);
                return;
            }
        }

        /// <summary>
        /// The order matters: the directory is checked and saved before the backup runs, and the
        /// form closes only after a successful backup in standalone modes; in the GUI it stays
        /// embedded.
        /// </summary>
        private static void SichernClick(DatenSicherungForm datenSicherungForm)
        {
            if (!PruefeDatenSicherung(datenSicherungForm, true))
            {
                return;
            }

            // A null certificate is passed, leaving the progress form to decide what to back up
            // without a single target certificate.
            if (!SichereZertifikatsDaten(datenSicherungForm, true, null))
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.Deinstallieren2 ||
                FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.DatenSichernDialog)
            {
                datenSicherungForm.SchliesseFormular();
            }
        }

        private static void SicherungsVerzeichnisTextChanged(object sender, EventArgs e)
        {
            var datenSicherungsForm = (sender as Button)?.Parent as DatenSicherungForm;

            if (datenSicherungsForm == null)
            {
                return;
            }

            datenSicherungsForm.cmdSichern.Enabled = !string.IsNullOrEmpty(datenSicherungsForm.txtVerzeichnis.Text);
        }

        /// <summary>
        /// Trims the inputs, checks for an empty directory, appends the variant folder, validates
        /// the path and saves it to the configuration; with dialogModus false each failure returns
        /// false silently.
        /// </summary>
        private static bool PruefeDatenSicherung(DatenSicherungForm datenSicherungForm, bool dialogModus)
        {
            Formular.TextBoxTrim(datenSicherungForm);

            if (string.IsNullOrEmpty(datenSicherungForm.txtVerzeichnis.Text))
            {
                if (dialogModus)
                {
                    var msg = "Geben Sie ein Sicherungsverzeichnis an oder wählen Sie eines aus!";
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen", msg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            // Backups go to a variant-specific subfolder: "dakota_s" for Steuerberater,
            // "dakota_le" for every other variant.
            var backupVerzeichnisGui = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater
                ? "dakota_s"
                : "dakota_le";

            // The folder is appended only once: "D:\Backup" becomes "D:\Backup\dakota_s", while
            // "D:\Backup\DAKOTA_S" stays as is because the check ignores case.
            if (!datenSicherungForm.txtVerzeichnis.Text.EndsWith(backupVerzeichnisGui, StringComparison.OrdinalIgnoreCase))
            {
                // The text box itself is changed, so the user sees the final path even if a later
                // check rejects it.
                datenSicherungForm.txtVerzeichnis.Text = Path.Combine(datenSicherungForm.txtVerzeichnis.Text, backupVerzeichnisGui);
            }

            string err;
            // Validation runs on the extended path, after the variant folder has been added.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(datenSicherungForm.txtVerzeichnis.Text,
                Verzeichnis.VerzeichnisEnum.Backup, FunktionenCore.Konfiguration.InstallationsTyp, out err))
            {
                if (dialogModus)
                {
                    var msg = "Das Sicherungsverzeichnis ist nicht zulässig! " + err;
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen", msg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            // The configuration is updated in memory before SetVerzeichnis persists it; if
            // persisting fails, the in-memory value keeps the new path.
            FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup = datenSicherungForm.txtVerzeichnis.Text;

            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(ref err))
            {
                if (dialogModus)
                {
                    var msg = string.Format(StringHelper.FormatProvider, "Das Sicherungsverzeichnis kann nicht gespeichert werden! {0}", err);
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information, "Eingabe prüfen", msg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the progress dialog modally, then reads its Ergebnis and FehlerMeldung; errors are
        /// shown in dialog mode or logged otherwise, and the returned value is always Ergebnis.
        /// </summary>
        private static bool SichereZertifikatsDaten(IWin32Window owner, bool dialogModus, Zertifikat zuSicherndesZertifikat)
        {
            var datenSicherungFortschrittForm = new DatenSicherungFortschrittForm
            {
                ZuSicherndesZertifikat = zuSicherndesZertifikat
            };

            // ShowDialog blocks until the progress form closes, so Ergebnis and FehlerMeldung are
            // final when read below.
            datenSicherungFortschrittForm.ShowDialog(owner);

            var sicherungErfolgreich = datenSicherungFortschrittForm.Ergebnis;
            var sicherungsFehlermeldung = datenSicherungFortschrittForm.FehlerMeldung;

            if (!sicherungErfolgreich)
            {
                if (dialogModus)
                {
                    var msg = string.Format(StringHelper.FormatProvider, "Die Sicherung konnte nicht erstellt werden!{0}{0}{1}",
                        Environment.NewLine, sicherungsFehlermeldung);
                    MsgBox.Show(owner, msg, FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Warning, "Sicherung erstellen", msg);
                }
                else
                {
                    FunktionenCore.ProgrammLogger.Warn(sicherungsFehlermeldung);
                }
            }
            else
            {
                // A successful backup skips the confirmation message when not in dialog mode or
                // when started as Aufruf.
                if (!dialogModus || FunktionenCore.ProgrammArgumente.Programmtyp == ProgArg.ProgramTypEnum.Aufruf)
                {
                    return true;
                }

                MsgBox.Show(owner, "Die Sicherung wurde erfolgreich erstellt!",
                    FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Sicherung erstellen", "Die Sicherung wurde erfolgreich erstellt!");
            }

            return sicherungErfolgreich;
        }

        /// <summary>
        /// Offers a backup reminder at most once per run, only in dialog mode, program type
        /// Programm and function Gui, and only when Sicherung says it is due; sicherungErstellen is
        /// true only when the user chooses Yes.
        /// </summary>
        private static void ZeigeHinweisAufDatenSicherungAn(out bool sicherungErstellen)
        {
            sicherungErstellen = false;

            if (HinweisAufDatenSicherungAngezeigt)
            {
                return;
            }

            // The flag is set before the remaining checks, so a call that returns early still
            // blocks every later call in this run.
            HinweisAufDatenSicherungAngezeigt = true;

            if (!FunktionenCore.ProgrammArgumente.DialogModus)
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramTypEnum.Programm)
            {
                return;
            }

            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunctionEnum.Gui)
            {
                return;
            }

            var sicherung = new Sicherung();

            if (!sicherung.MussHinweisAufDatenSicherungAngezeigtWerden())
            {
                return;
            }

            var datensicherungHinweisForm = new DatensicherungHinweisForm
            {
                lblInfo = { Text = "<b>Sicherung erstellen</b><br><br>" }
            };

            datensicherungHinweisForm.lblInfo.Text += 
                string.Format(StringHelper.FormatProvider, "Sie haben angegeben, dass {0} Sie in regelmäßigen Abständen ", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
            datensicherungHinweisForm.lblInfo.Text += "auf das Erstellen einer Sicherung hinweisen soll.<br><br>";

            // Without a recorded reminder date, the date of the newest backup file in the backup
            // directory is shown, if any exists.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm == null)
            {
                var backupDatum = "Es wurde noch keine Sicherung erstellt.<br><br>";

                if (Directory.Exists(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup))
                {
                    var dateModifiedLatest = DateTime.MinValue;

                    // Only files with the variant's extension count: *.dag for Steuerberater,
                    // *.dle otherwise.
                    foreach (var dateinameBackup in Directory.GetFiles(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup,
                        FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Steuerberater ? "*.dag" : "*.dle"))
                    {
                        try
                        {
                            var dateiinfosBackup = new FileInfo(dateinameBackup);

                            if (dateModifiedLatest < dateiinfosBackup.LastWriteTime)
                            {
                                dateModifiedLatest = dateiinfosBackup.LastWriteTime;
                            }
                        }
                        catch (Exception ex)
                        {
                            FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider,
                                "Die letzte Sicherungsdatei kann nicht ermittelt werden! {0}", ex.Message));
                            // On an error the scan stops but keeps the newest time found so far,
                            // which may be shown as the last backup.
                            break;
                        }
                    }

                    // DateTime.MinValue means no file was read, so the "no backup yet" text
                    // remains.
                    if (dateModifiedLatest != DateTime.MinValue)
                    {
                        backupDatum = string.Format(StringHelper.FormatProvider, "Die letzte Sicherung wurde am {0:dd.MM.yyyy} erstellt.<br><br>", dateModifiedLatest);
                    }
                }

                datensicherungHinweisForm.lblInfo.Text += backupDatum;
            }
            else
            {
                datensicherungHinweisForm.lblInfo.Text += string.Format(StringHelper.FormatProvider, "Die letzte Sicherung wurde am {0:dd.MM.yyyy} ausgeführt.<br><br>",
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupZuletztAusgefuehrtAm);
            }

            datensicherungHinweisForm.lblInfo.Text += "Wollen Sie jetzt eine Sicherung erstellen?";
            var dialogErgebnis = datensicherungHinweisForm.ShowDialog();

            // The reminder time is recorded whatever the user answers, and saved at once so the
            // next check sees it.
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm = DateTime.Now;
            string err;

            // A failure to save the configuration is shown and logged but does not prevent the
            // chosen follow-up action.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out err))
            {
                MsgBox.Show(Hauptformular, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning,
                    "Konfiguration speichern", err);
                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // Yes starts backup creation through the menu, OK opens the backup settings page, and
            // any other result does nothing further.
            if (dialogErgebnis == DialogResult.Yes)
            {
                // Sicherung erstellen
                sicherungErstellen = true;

                MenueSteuerung(MenueAuswahlEnum.SicherungErstellen);
            }
            else if (dialogErgebnis == DialogResult.OK)
            {
                // Öffne Einstellungen
                EinstellungenAnzeigen(EinstellungsBereich.Sicherung, false);
            }
        }

        #endregion Methoden

    }
}
