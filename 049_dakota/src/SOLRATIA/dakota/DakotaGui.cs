/*
 * Provides the static GUI logic for two areas: listing acceptance offices (Annahmestellen) with
 * their certificate data, and creating or restoring data backups. The list path has a fixed order.
 * It reads the active certificate's store, copies each matching certificate's validity, serial
 * number and key length into the configured offices, and saves them. Then it reloads them and
 * fills a ListView whose columns follow the COL_ constants. The backup path validates and saves
 * the chosen directory, then runs a modal progress form. All methods share the static
 * Hauptformular, KonfigurationGesamt and ProgrammArgumente, and run standalone with an exit code
 * when started for a backup function.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Crypt;
using Solratia.dakota.Drucken;
using static Solratia.dakota.FunktionenCore;
using Solratia.dakota.KundenServer;
using Solratia.dakota.Protokoll;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.dakota.Views;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Properties;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.ProgArg;
using static Solratia.dakota.Variante;
using Solratia.dakota.VerschlWort;

namespace Solratia.dakota
{
    #region class DakotaGui

    /// <summary>
    /// Klasse enthält die Steuerungsfunktionalität der Laufzeitumgebung
    /// </summary>
    public partial class DakotaGui
    {
        #region Properties

        public static MenueSelection MenueAuswahl { get; set; }

        private static Hilfe DakotaHilfe { get; set; }
        private static KurzProtokoll KurzProtokollAnzeigen { get; set; }
        private static VersicherungsNummer VersicherungsNummerAnzeigen { get; set; }
        private static Rueckmeldungen RueckmeldungenAnzeigen { get; set; }
        private static ErgebnisDateien ErgebnisDateienAnzeigen { get; set; }
        private static Loeschauftraege LoeschauftraegeAnzeigen { get; set; }
        private static Sendearchiv SendearchivAnzeigen { get; set; }

        private static bool HinweisAufZertifizierungsantwortEinlesesenAngezeigt { get; set; }
        private static bool HinweisAufWarnZeitAngezeigt { get; set; }
        private static bool HinweisAufStammdatenUpdateAngezeigt { get; set; }
        /// <summary>
        /// Set on the first call to NeedToShowHinweisAufDatenSicherung, so the backup reminder is
        /// considered at most once per process.
        /// </summary>
        private static bool HinweisAufDatenSicherungAngezeigt { get; set; }
        private static bool RueckgemeldeteDateienGeprueft { get; set; }
        private static bool HinweisAufAbgelaufenesZertifikatAngezeigt { get; set; }

        #endregion

        #region Const

        /// <summary>
        /// Indices of the office list columns; they must match the order in which
        /// SetzeHeaderAnnahmeStellen adds columns and FuelleAnnahmeStellenListe adds sub-items.
        /// </summary>
        public const int COL_ID = 0;
        public const int COL_NAME = 1;
        public const int COL_STRASSE = 2;
        public const int COL_PLZ = 3;
        public const int COL_ORT = 4;
        public const int COL_ANSPRECHPARTNER = 5;
        public const int COL_EMAIL = 6;
        public const int COL_TELEFON = 7;
        public const int COL_TELEFAX = 8;
        public const int COL_GUELTIG_AB = 9;
        public const int COL_GUELTIG_BIS = 10;
        public const int COL_SERIENNUMMER = 11;
        public const int COL_KEYBITLENGTH = 12;
        public const int COLCERT_ID = 0;
        public const int COLCERT_NAME = 1;
        public const int COLCERT_ANSPRECHPARTNER = 2;
        public const int COLCERT_GUELTIG_AB = 3;
        public const int COLCERT_GUELTIG_BIS = 4;
        public const int COLCERT_SERIENNUMMER = 5;

        #endregion

        #region Fields

        /// <summary>
        /// Main window whose Cursor, panelMain and openFileDialog are used here; it must be
        /// assigned before the GUI paths run, while restore in SicherungRuecksichernD mode does
        /// without it.
        /// </summary>
        internal static MainForm Hauptformular;

        /// <summary>
        /// Semicolon-separated column headings; the two Entschluesseln headings are identical,
        /// while the Uebertragen headings differ in the columns after Datei.
        /// </summary>
        private const string UeberschriftUebertragenAg = "Id;Datei;Kasse;Dateifolgenummer;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnAg = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";
        private const string UeberschriftUebertragenLe = "Id;Datei;Absender;Empfänger;Prüfen;Verschlüsseln;Übertragen;Versandart";
        private const string UeberschriftEntschluesselnLe = "Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei";

        private static StammdatenUpdateForm stammdatenUpdateFormular;

        #endregion

        #region Konstruktor

        /// <summary>
        /// With false, no visual-style setup is done; SetCompatibleTextRenderingDefault must run
        /// before the first window is created, otherwise WinForms throws InvalidOperationException.
        /// </summary>
        public DakotaGui(bool windowsFormsAktivieren)
        {
            if (!windowsFormsAktivieren)
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        #endregion

        #region Annahmestellen verwalten

        /// <summary>
        /// Runs read store, merge and save, then reload, before building the form; each failure
        /// shows a warning only in dialog or OLE mode, always logs it, restores the cursor and
        /// leaves the panel unchanged.
        /// </summary>
        private static void AnnahmestellenAnzeigen()
        {
            Hauptformular.Cursor = Cursors.WaitCursor;

            // Reads the certificate store of the active certificate; on failure err holds the text
            // used for the message and log.
            if (!LeseZertifikatsSpeicher(KonfigurationGesamt.Zertifikate.AktivesZertifikat, out var zertifikatsSpeicher, out var err))
            {
                if (ProgrammArgumente.DialogModus || ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, ProgrammTitel, TaskDialogCommonIcon.TD_ICON_WARNING, "Annahmestellen aktualisieren", err);
                }

                ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            // Copies certificate data into the offices and persists them, so the list below shows
            // current validity dates.
            if (!AktualisereAnnahmeStellen(KonfigurationGesamt.Annahmestellen, zertifikatsSpeicher, out err))
            {
                if (ProgrammArgumente.DialogModus || ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, ProgrammTitel, TaskDialogCommonIcon.TD_ICON_WARNING, "Annahmestellen aktualisieren", err);
                }

                ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            // Reloads the offices from the saved configuration, using the same empty string
            // argument as the save.
            if (!KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out err))
            {
                if (ProgrammArgumente.DialogModus || ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(MessageBoxIcon.Warning, err, ProgrammTitel, TaskDialogCommonIcon.TD_ICON_WARNING, "Annahmestellen aktualisieren", err);
                }

                ProgrammLogger.Warn(err);
                Hauptformular.Cursor = Cursors.Default;
                return;
            }

            var annahmeStellenListeFormular = new AnnahmeStellenListeForm();

            // Only in this case can several offices be selected and the delete context item is
            // shown.
            if (KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
            {
                annahmeStellenListeFormular.contextMenu.Items[annahmeStellenListeFormular.DeleteItem.Name].Visible = true;
                annahmeStellenListeFormular.listAnnahmeStellen.MultiSelect = true;
            }

            FuelleAnnahmeStellenListe(annahmeStellenListeFormular);

            SetzeFormularInHauptPanel(annahmeStellenListeFormular);

            Hauptformular.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Headers are added first, so the COL_ indices exist before sub-items are placed under
        /// them.
        /// </summary>
        private static void FuelleAnnahmeStellenListe(AnnahmeStellenListeForm annahmeStellenListeFormular)
        {
            SetzeHeaderAnnahmeStellen(annahmeStellenListeFormular);

            // Image keys are added in a fixed order, giving indices 0 to 3 that GetImage returns
            // by number; reordering these lines changes which icon each office gets.
            var imgList = new ImageList();
            imgList.Images.Add("ohne", Resources.zertifikatKleinLeer);
            imgList.Images.Add("abgelaufen", Resources.zertifikatKleinAbgelaufen);
            imgList.Images.Add("ohnePrivat", Resources.zertifikatKleinLeerPrivat);
            imgList.Images.Add("abgelaufenPrivat", Resources.zertifikatKleinAbgelaufenPrivat);
            annahmeStellenListeFormular.listAnnahmeStellen.SmallImageList = imgList;
            annahmeStellenListeFormular.listAnnahmeStellen.LargeImageList = imgList;

            foreach (var annahmestelle in KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
            {
                // Skips offices whose key length is known but differs from the active request's;
                // for example with an active 4096-bit request, a 2048-bit office is hidden, while
                // one with 0 (unknown) is shown.
                if (annahmestelle.KeyBitLength != 0 && annahmestelle.KeyBitLength != KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.KeyBitLength) continue;

                // The item text is the Id, which fills COL_ID; the sub-items below must follow
                // COL_NAME through COL_KEYBITLENGTH in order.
                var lstItem = SetListViewItem(annahmestelle);
                lstItem.SubItems.Add(annahmestelle.Institution);
                lstItem.SubItems.Add(annahmestelle.Strasse);
                lstItem.SubItems.Add(annahmestelle.Postleitzahl);
                // Cell tags mirror the Tag values set on the PLZ and date column headers.
                lstItem.SubItems[lstItem.SubItems.Count - 1].Tag = "Nummer";
                lstItem.SubItems.Add(annahmestelle.Ort);
                lstItem.SubItems.Add(annahmestelle.AnsprechPartner);
                lstItem.SubItems.Add(annahmestelle.EmailAdresse.Adresse);
                lstItem.SubItems.Add(annahmestelle.Telefon.Nummer);
                lstItem.SubItems.Add(annahmestelle.Telefax.Nummer);
                // A missing date gives an empty cell instead of a formatted value.
                lstItem.SubItems.Add(annahmestelle.ZertifikatGueltigVon.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", annahmestelle.ZertifikatGueltigVon) : "");
                lstItem.SubItems[lstItem.SubItems.Count - 1].Tag = "Datum";
                lstItem.SubItems.Add(annahmestelle.ZertifikatGueltigBis.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", annahmestelle.ZertifikatGueltigBis) : "");
                lstItem.SubItems[lstItem.SubItems.Count - 1].Tag = "Datum";
                lstItem.SubItems.Add(annahmestelle.SerienNummer);
                // The "0,0" format inserts the group separator of DakotaConstant.FormatProvider; 0
                // means unknown and leaves the cell empty.
                lstItem.SubItems.Add(annahmestelle.KeyBitLength != 0 ? annahmestelle.KeyBitLength.ToString("0,0", DakotaConstant.FormatProvider) + " Bit" : "");

                annahmeStellenListeFormular.listAnnahmeStellen.Items.Add(lstItem);
            }
            // Sorting is done once after all items are added, by the Name column ascending; column
            // widths are adjusted last, when the cells are filled.
            annahmeStellenListeFormular.listAnnahmeStellen.ListViewItemSorter = new ListViewSorter(COL_NAME, SortOrder.Ascending);
            annahmeStellenListeFormular.listAnnahmeStellen.Sort();
            annahmeStellenListeFormular.ResizeColumnHeaders();
        }

        /// <summary>
        /// A certificate counts as expired when it has no end date or its end is before the local
        /// current time; an office with ZertifikatGueltigBis yesterday and IsAdditional true gets
        /// index 3.
        /// </summary>
        private static ListViewItem SetListViewItem(Annahmestelle annahmestelle)
        {
            var zertifikatAbgelaufen = !annahmestelle.ZertifikatGueltigBis.HasValue || annahmestelle.ZertifikatGueltigBis < DateTime.Now;
            var imgIndex = GetImage(zertifikatAbgelaufen, annahmestelle.IsAdditional);

            return new ListViewItem(annahmestelle.Id, imgIndex);
        }

        /// <summary>
        /// Maps the two flags to image indices: valid 0, expired 1, valid additional 2, expired
        /// additional 3.
        /// </summary>
        private static int GetImage(bool isExpired, bool isAdditional)
        {
            if (isExpired)
            {
                return isAdditional ? 3 : 1;
            }
            return isAdditional ? 2 : 0;
        }

        /// <summary>
        /// Success is decided only by err being empty; the store is returned through the out
        /// parameter either way, and logging uses the protocol directory, the request id and the
        /// decrypted-output directory.
        /// </summary>
        public static bool LeseZertifikatsSpeicher(Zertifikat zertifikat, out List<ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            var protokollierung = new CryptProtokollierung(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll,
                                                           zertifikat.Antrag.Id, KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
            zertifikatsSpeicher = FunktionenCore.Crypt.LeseZertifikatsspeicher(zertifikat.ZertifikatsVerzeichnis,
                GetVerfahrensPraefix(ProgrammArgumente.DakotaVariante), protokollierung, out err);

            return err.IsEmpty();
        }

        /// <summary>
        /// Only DakotaAg maps to Arbeitgeber; every other variant falls to Leistungsanbieter.
        /// </summary>
        private static ProcedurePrefix GetVerfahrensPraefix(DakotaVariante dakotaVariante)
        {
            switch (dakotaVariante)
            {
                case DakotaVariante.DakotaAg:
                    return ProcedurePrefix.Arbeitgeber;
                default:
                    return ProcedurePrefix.Leistungsanbieter;
            }
        }

        /// <summary>
        /// For each store entry, every office whose Id matches ignoring case gets the four
        /// certificate fields, so duplicate Ids are all updated. Offices with no match keep their
        /// old values. The list is saved even when the store is empty, and the save's result is
        /// returned.
        /// </summary>
        private static bool AktualisereAnnahmeStellen(Annahmestellen annahmestellen, IEnumerable<ZertifikatsDetails> zertifikatsSpeicher, out string err)
        {
            foreach (var zertifikatsDetail in zertifikatsSpeicher)
            {
                foreach (var annahmeStelle in annahmestellen.AnnahmestellenListe)
                {
                    if (string.Compare(annahmeStelle.Id, zertifikatsDetail.Id, StringComparison.OrdinalIgnoreCase) != 0)
                        continue;

                    annahmeStelle.ZertifikatGueltigVon = zertifikatsDetail.GueltigVon;
                    annahmeStelle.ZertifikatGueltigBis = zertifikatsDetail.GueltigBis;
                    annahmeStelle.SerienNummer = zertifikatsDetail.SerienNummer;
                    annahmeStelle.KeyBitLength = zertifikatsDetail.KeyBitLength;
                }
            }

            return annahmestellen.SetAnnahmestellen(string.Empty, out err);
        }

        /// <summary>
        /// Each Columns[COL_x] access refers to the column added just before it, so adding a column
        /// out of order would give alignment and tags to the wrong column; the first heading
        /// depends on the program variant.
        /// </summary>
        private static void SetzeHeaderAnnahmeStellen(AnnahmeStellenListeForm annahmeStellenListeFormular)
        {
            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add(Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante));
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_ID].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Name");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_NAME].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Straße");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_STRASSE].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("PLZ");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_PLZ].TextAlign = HorizontalAlignment.Left;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_PLZ].Tag = "Nummer";

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Ort");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_ORT].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Kontaktperson");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_ANSPRECHPARTNER].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("E-Mail");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_EMAIL].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Telefon");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_TELEFON].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Telefax");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_TELEFAX].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("gültig von");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_GUELTIG_AB].TextAlign = HorizontalAlignment.Center;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_GUELTIG_AB].Tag = "Datum";

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("gültig bis");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_GUELTIG_BIS].TextAlign = HorizontalAlignment.Center;
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_GUELTIG_BIS].Tag = "Datum";

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Seriennummer");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_SERIENNUMMER].TextAlign = HorizontalAlignment.Left;

            annahmeStellenListeFormular.listAnnahmeStellen.Columns.Add("Schlüssellänge");
            annahmeStellenListeFormular.listAnnahmeStellen.Columns[COL_KEYBITLENGTH].TextAlign = HorizontalAlignment.Left;
        }
        
        #endregion

        #region Daten Sichern

        /// <summary>
        /// Instance entry point for callers that hold a DakotaGui object.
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
        /// In the SicherungErstellenE and SicherungErstellenD modes the form runs modally on its
        /// own and sets the process exit code; in every other mode it is placed in the main panel.
        /// </summary>
        private static void DatenSichern()
        {
            var datenSicherungForm = new DatenSicherungForm(SicherungsVerzeichnisTextChanged) { cmdSichern = { Visible = true } };
            // The lambda captures this form instance, so the click works on the same form whether
            // it runs modally or embedded.
            datenSicherungForm.cmdSichern.Click += (a, b) => SichernClick(datenSicherungForm);

            // Cancel is offered only when started for SicherungErstellenD.
            datenSicherungForm.cmdAbbrechen.Visible = ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenD;
            datenSicherungForm.txtVerzeichnis.Text = KonfigurationGesamt.Allgemein.Verzeichnis.Backup;

            if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenE ||
                ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenD)
            {
                datenSicherungForm.ShowInTaskbar = true;
                datenSicherungForm.StartPosition = FormStartPosition.CenterScreen;

                if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenE)
                {
                    // The longer explanation replaces the label text only for SicherungErstellenE.
                    var dialogInfoText = "<b>Sicherung erstellen</b><br><br>Sichern Sie vor dem Deinstallieren von " +
                             $"{Variante.GetName(ProgrammArgumente.DakotaVariante)} Ihre Schlüsseldaten!<br><b>Hinweis zur Datenrücksicherung:</b> " +
                             $"{Variante.GetName(ProgrammArgumente.DakotaVariante)} erstellt für jedes Zertifikat und für jede Antragstellung eine " +
                             "eigene Datensicherung. Bitte importieren Sie bei einer " +
                             $"{Variante.GetName(ProgrammArgumente.DakotaVariante)} Datenrücksicherung alle gültigen Zertifikate und Anträge.";

                    datenSicherungForm.lblInfo.Text = dialogInfoText;
                }

                datenSicherungForm.cmdSichern.Text = "&Sichern";
                // OK gives exit code 0; any other dialog result, such as closing the window, gives
                // 6.
                System.Environment.ExitCode = datenSicherungForm.ShowDialog() == DialogResult.OK ? 0 : 6;
            }
            else
            {
                SetzeFormularInHauptPanel(datenSicherungForm);
            }
        }

        /// <summary>
        /// In SicherungRuecksichernD mode a temporary form and a new file dialog stand in for the
        /// main window, and the success box gets no owner. Otherwise the main form owns both. A
        /// failed import sets exit code 6 only in that mode.
        /// </summary>
        private static void DatenWiederherstellen()
        {
            SicherungImportieren sicherungImportieren;

            IWin32Window owner = null;

            if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungRuecksichernD)
            {
                var tmpForm = new Form { StartPosition = FormStartPosition.WindowsDefaultLocation };
                var openFileDialog = new OpenFileDialog { ShowReadOnly = true };
                sicherungImportieren = new SicherungImportieren(tmpForm, openFileDialog);
            }
            else
            {
                owner = Hauptformular;
                sicherungImportieren = new SicherungImportieren(Hauptformular, Hauptformular.openFileDialog);
            }

            if (!sicherungImportieren.Importiere())
            {
                if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungRuecksichernD)
                {
                    System.Environment.ExitCode = 6;
                }

                return;
            }

            MsgBox.Show(owner, MessageBoxIcon.Information, "Die Sicherung wurde erfolgreich importiert!",
                ProgrammTitel, TaskDialogCommonIcon.TD_ICON_INFORMATION, "Sicherung importieren",
                "Die Sicherung wurde erfolgreich importiert!");

            if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungRuecksichernD)
            {
                System.Environment.ExitCode = 0;
            }
            else
            {
                // Only controls whose type is exactly ZertifikatsListeForm are matched, and only
                // the first is refreshed so it lists the imported certificates.
                var zertifikatsListeFormulare = Hauptformular.panelMain.Controls
                    .Cast<object>()
                    .Where(control => control.GetType() == typeof(ZertifikatsListeForm))
                    .Cast<ZertifikatsListeForm>().ToList();

                if (zertifikatsListeFormulare.Count > 0)
                {
                    ZertifikateVerwalten.FuelleZertifikatsListe(zertifikatsListeFormulare[0], true);
                }
            }
        }

        /// <summary>
        /// Validation must succeed before the backup runs; passing null backs up without a specific
        /// certificate, and the form closes only in the standalone backup modes.
        /// </summary>
        private static void SichernClick(DatenSicherungForm datenSicherungForm)
        {
            if (!PruefeDatenSicherung(datenSicherungForm, true))
            {
                return;
            }

            if (!SichereZertifikatsDaten(datenSicherungForm, true, null))
            {
                return;
            }

            if (ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenE ||
                ProgrammArgumente.Programmfunktion == ProgramFunction.SicherungErstellenD)
            {
                datenSicherungForm.SchliesseFormular();
            }
        }

        /// <summary>
        /// Only acts when the sender is a Button whose Parent is the backup form; Sichern is
        /// enabled only while the directory text is not empty or whitespace.
        /// </summary>
        private static void SicherungsVerzeichnisTextChanged(object sender, EventArgs e)
        {
            var senderForm = ((sender as Button)?.Parent as DatenSicherungForm);
            if (senderForm == null) return;
            senderForm.cmdSichern.Enabled = !string.IsNullOrWhiteSpace(senderForm.txtVerzeichnis.Text);
        }

        /// <summary>
        /// Trims inputs, checks for a directory, appends the variant folder, validates it, stores
        /// it in the configuration and saves it. Any failure returns false; messages and refocusing
        /// happen only when dialogModus is true.
        /// </summary>
        internal static bool PruefeDatenSicherung(DatenSicherungForm datenSicherungForm, bool dialogModus)
        {
            Formular.TextBoxTrim(datenSicherungForm);

            if (string.IsNullOrWhiteSpace(datenSicherungForm.txtVerzeichnis.Text))
            {
                if (dialogModus)
                {
                    var errMsg = "Geben Sie ein Sicherungsverzeichnis an oder wählen Sie eines aus!";
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, errMsg, ProgrammTitel,
                                TaskDialogCommonIcon.TD_ICON_INFORMATION, "Eingabe prüfen", errMsg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            // The folder is appended unless the text already ends with it, ignoring case; for
            // DakotaAg "D:\Backup" becomes "D:\Backup\dakota_s", while "D:\Backup\DAKOTA_S" stays
            // unchanged.
            var backupDir = ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? "dakota_s" : "dakota_le";

            if (!datenSicherungForm.txtVerzeichnis.Text.EndsWith(backupDir, StringComparison.OrdinalIgnoreCase))
            {
                datenSicherungForm.txtVerzeichnis.Text = Path.Combine(datenSicherungForm.txtVerzeichnis.Text, backupDir);
            }

            if (!KonfigurationGesamt.Allgemein.Verzeichnis.VerzeichnisPruefen(datenSicherungForm.txtVerzeichnis.Text, Verzeichnis.DirectoryType.Backup, FunktionenCore.Konfiguration.InstallationsTyp, out var err))
            {
                if (dialogModus)
                {
                    var errMsg = $"Das Sicherungsverzeichnis ist nicht zulässig! {err}";
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, errMsg, ProgrammTitel,
                                TaskDialogCommonIcon.TD_ICON_INFORMATION, "Eingabe prüfen", errMsg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            // The checked path goes into the configuration before the save below; err from
            // validation is passed by ref to receive the save error.
            KonfigurationGesamt.Allgemein.Verzeichnis.Backup = datenSicherungForm.txtVerzeichnis.Text;

            if (!KonfigurationGesamt.Allgemein.Verzeichnis.SetVerzeichnis(ref err))
            {
                if (dialogModus)
                {
                    var errMsg = $"Das Sicherungsverzeichnis kann nicht gespeichert werden! {err}";
                    MsgBox.Show(datenSicherungForm, MessageBoxIcon.Information, errMsg, ProgrammTitel,
                                TaskDialogCommonIcon.TD_ICON_INFORMATION, "Eingabe prüfen", errMsg);
                    datenSicherungForm.txtVerzeichnis.Select();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// The modal progress form does the backup; its Ergebnis and FehlerMeldung are read after
        /// it closes. A failure is shown in dialog mode or only logged otherwise, and the result is
        /// returned.
        /// </summary>
        internal static bool SichereZertifikatsDaten(IWin32Window owner, bool dialogModus, Zertifikat zuSicherndesZertifikat)
        {
            var datenSicherungFortschrittForm = new DatenSicherungFortschrittForm {
                ZuSicherndesZertifikat = zuSicherndesZertifikat
            };

            datenSicherungFortschrittForm.ShowDialog(owner);

            var erfolgreichGesichert = datenSicherungFortschrittForm.Ergebnis;
            var fehlerMeldung = datenSicherungFortschrittForm.FehlerMeldung;

            if (!erfolgreichGesichert)
            {
                if (dialogModus)
                {
                    var errMsg = $"Die Sicherung konnte nicht erstellt werden!{System.Environment.NewLine}{System.Environment.NewLine}{fehlerMeldung}";
                    MsgBox.Show(owner, errMsg, ProgrammTitel, TaskDialogCommonIcon.TD_ICON_WARNING, "Sicherung erstellen", errMsg);
                }
                else
                {
                    ProgrammLogger.Warn(fehlerMeldung);
                }
            }
            else
            {
                // Without dialog mode, or in EstpFormular, success is returned with no
                // confirmation box.
                if (!dialogModus || ProgrammArgumente.Programmtyp == ProgramKind.EstpFormular)
                {
                    return true;
                }

                MsgBox.Show(owner, "Die Sicherung wurde erfolgreich erstellt!", ProgrammTitel,
                    TaskDialogCommonIcon.TD_ICON_INFORMATION, "Sicherung erstellen",
                    "Die Sicherung wurde erfolgreich erstellt!");
            }

            return erfolgreichGesichert;
        }

        /// <summary>
        /// Shows the reminder at most once per run. The reminder timestamp is saved whatever the
        /// answer. Yes sets sicherungErstellen and opens backup creation through MenueSteuerung,
        /// and OK opens the backup settings.
        /// </summary>
        private static void ZeigeHinweisAufDatenSicherungAn(out bool sicherungErstellen)
        {
            sicherungErstellen = false;

            if (!NeedToShowHinweisAufDatenSicherung())
            {
                return;
            }

            var datensicherungHinweisForm = new DatensicherungHinweisForm
            {
                lblInfo = { Text = @"<b>Sicherung erstellen</b><br><br>" }
            };
            datensicherungHinweisForm.lblInfo.Text += $"Sie haben angegeben, dass {Variante.GetName(ProgrammArgumente.DakotaVariante)} Sie in regelmäßigen Abständen ";
            datensicherungHinweisForm.lblInfo.Text += "auf das Erstellen einer Sicherung hinweisen soll.<br><br>";

            // With no previous reminder date, the last backup time is taken from the files in the
            // backup folder; otherwise the stored BackupZuletztAusgefuehrtAm is shown.
            if (KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm == null)
            {
                GetLastBackupTime(out var text);
                datensicherungHinweisForm.lblInfo.Text += text;
            }
            else
            {
                datensicherungHinweisForm.lblInfo.Text += string.Format(DakotaConstant.FormatProvider, "Die letzte Sicherung wurde am {0:dd.MM.yyyy} ausgeführt.<br><br>", KonfigurationGesamt.Allgemein.Optionen.BackupZuletztAusgefuehrtAm);
            }

            datensicherungHinweisForm.lblInfo.Text += "Wollen Sie jetzt eine Sicherung erstellen?";

            var result = datensicherungHinweisForm.ShowDialog(null);

            // Stored before the answer is handled, so a declined reminder also counts as shown.
            KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupZuletztAm = DateTime.Now;

            if (!KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out var err))
            {
                MsgBox.Show(Hauptformular, err, ProgrammTitel, TaskDialogCommonIcon.TD_ICON_WARNING, "Konfiguration speichern", err);
                ProgrammLogger.Warn(err);
            }

            if (result == DialogResult.Yes)
            {
                sicherungErstellen = true;
                MenueSteuerung(MenueSelection.SicherungErstellen);
            }
            else if (result == DialogResult.OK)
            {
                EinstellungenAnzeigen(EinstellungsBereich.Sicherung, false);
            }
        }

        /// <summary>
        /// Keeps the "no backup yet" text if the folder is missing or holds no matching files.
        /// Otherwise it reports the latest LastWriteTime. On an exception it logs, stops scanning
        /// and uses the latest time found so far.
        /// </summary>
        private static void GetLastBackupTime(out string text)
        {
            text = "Es wurde noch keine Sicherung erstellt.<br><br>";

            if (!Directory.Exists(KonfigurationGesamt.Allgemein.Verzeichnis.Backup))
            {
                return;
            }

            var fileDateTime = DateTime.MinValue;

            foreach (var sicherungsFile in GetBackupFiles(KonfigurationGesamt.Allgemein.Verzeichnis.Backup))
            {
                try
                {
                    var sicherungsFileInfo = new FileInfo(sicherungsFile);
                    if (fileDateTime < sicherungsFileInfo.LastWriteTime)
                    {
                        fileDateTime = sicherungsFileInfo.LastWriteTime;
                    }
                }
                catch (Exception e)
                {
                    ProgrammLogger.Warn($"Die letzte Sicherungsdatei kann nicht ermittelt werden! {e.Message}");
                    break;
                }
            }

            if (fileDateTime != DateTime.MinValue)
            {
                text = string.Format(DakotaConstant.FormatProvider, "Die letzte Sicherung wurde am {0:dd.MM.yyyy} erstellt.<br><br>", fileDateTime);
            }
        }

        /// <summary>
        /// Searches the top folder only, with *.dag for DakotaAg and *.dle for every other variant.
        /// </summary>
        private static ICollection<string> GetBackupFiles(string path)
        {
            var searchPattern = ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg ? "*.dag" : "*.dle";

            return Directory.GetFiles(path, searchPattern);
        }

        /// <summary>
        /// The flag is set before the other checks, so a later call in the same run returns false
        /// even when the first returned false because of the mode. The reminder needs dialog mode,
        /// EnvSend, Uebertragen and a due result from Sicherung.
        /// </summary>
        private static bool NeedToShowHinweisAufDatenSicherung()
        {
            if (HinweisAufDatenSicherungAngezeigt)
            {
                return false;
            }

            HinweisAufDatenSicherungAngezeigt = true;

            if (!ProgrammArgumente.DialogModus)
            {
                return false;
            }

            if (ProgrammArgumente.Programmtyp != ProgramKind.EnvSend)
            {
                return false;
            }

            if (ProgrammArgumente.Programmfunktion != ProgramFunction.Uebertragen)
            {
                return false;
            }

            if (!new Sicherung().MussHinweisAufDatenSicherungAngezeigtWerden())
            {
                return false;
            }

            return true;
        }

        #endregion
    }

    #endregion
}
