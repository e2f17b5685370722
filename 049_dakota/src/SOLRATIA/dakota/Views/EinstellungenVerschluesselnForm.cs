/*
 * Settings page for the data directory, BCC addresses for all outgoing e-mail, and archive
 * cleanup. The text boxes, the check boxes and the day spinner send their change events to
 * ControlValueChanged. That method notifies the owner through the constructor's callback and then
 * applies the page's rules: the two archive options exclude each other, and the day count (1 to
 * 240, start value 30) can only be used while deletion is on. The BCC check box's Click handler
 * enables the BCC fields on its own. Focus handlers added on Load select a field's whole content
 * when it gains focus.
 */
using C1.Win.C1SuperTooltip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Solratia.dakota.Datentypen;

namespace Solratia.dakota.Views
{
    public class EinstellungenVerschluesselnForm : Form
    {
        private readonly EventHandler _controlValueChanged;
        private bool _inControlValueChanged;

        private IContainer components;
        private C1SuperLabel c1SuperLabel2;
        private Button cmdVerzeichnis;
        public TextBox txtVerzeichnis;
        private Label label3;
        private C1SuperLabel c1SuperLabel1;
        public C1SuperLabel lblBcc;
        public TextBox txtBcc;
        public CheckBox chkBcc;
        public C1SuperLabel c1SuperLabel3;
        private ToolTip toolTip1;
        private C1SuperLabel c1SuperLabel4;
        public CheckBox chkArchivLoeschen;
        private Label lblArchivLoeschenTage;
        public CheckBox chkNichtArchivieren;
        public NumericUpDown udArchivLoeschenTage;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public EinstellungenVerschluesselnForm(EventHandler controlValueChanged)
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            _controlValueChanged = controlValueChanged;
        }

        #region Controls

        /// <summary>
        /// Opens a folder dialog rooted at the Personal folder for network installations and at the
        /// desktop otherwise. It starts from the current path, or from the Personal folder when the
        /// path is empty. Only OK writes the choice back, which raises TextChanged and so
        /// ControlValueChanged.
        /// </summary>
        private void cmdVerzeichnis_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
            {
                Description = @"Bitte wählen Sie das Datenverzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.Netzwerk ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = txtVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtVerzeichnis.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Runs on Click only, so the BCC field and note follow the box when the user toggles it
        /// but not when Checked is set from code. Selecting the text box lets the user type
        /// addresses straight away.
        /// </summary>
        private void chkBcc_Click(object sender, EventArgs e)
        {
            txtBcc.Enabled = chkBcc.Checked;
            lblBcc.Enabled = chkBcc.Checked;
            if (chkBcc.Checked)
            {
                txtBcc.Select();
            }
        }

        #endregion

        #region Form-Ereignisse

        private void EinstellungenVerschluesselnForm_Load(object sender, EventArgs e)
        {
            // Focus handler
            txtVerzeichnis.GotFocus += (a, b) =>
            {
                Formular.SelectText(txtVerzeichnis, true);
            };
            txtBcc.GotFocus += (a, b) =>
            {
                Formular.SelectText(txtBcc, true);
            };
            udArchivLoeschenTage.GotFocus += (a, b) =>
            {
                Formular.SelectText(udArchivLoeschenTage, true);
            };
        }

        private void EinstellungenVerschluesselnForm_Enter(object sender, EventArgs e)
        {
            // Bei geöffnetem Dialog-Form: Focus auf erstes nutzbares Control setzen.
            Formular.SelectFirstEnabledControl(this);
        }

        #endregion

        /// <summary>
        /// Notifies the owner first, then refreshes the day label (1 gives the singular form, 30
        /// the plural). Unchecking the opposite archive box raises that box's CheckStateChanged,
        /// which runs this method again with that box as sender. Since it is unchecked, that nested
        /// call changes nothing more, but the owner is notified a second time. For example,
        /// checking chkNichtArchivieren while deletion is on clears chkArchivLoeschen, and the
        /// nested call disables the spinner.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (_inControlValueChanged)
                return;
            _controlValueChanged(sender, e);

            lblArchivLoeschenTage.Text = Helper.GetSingularPlural(udArchivLoeschenTage.Value, "Tag", "Tage") + @" löschen";

            NumericUpDown numericUpDown;
            if ((numericUpDown = sender as NumericUpDown) != null)
            {
                SetUpDownText(numericUpDown);
            }

            CheckBox chkBox;
            if ((chkBox = sender as CheckBox) != null)
            {
                // Verhindern dass gleichzeitig Archiv löschen und Nicht archivieren gesetzt sein kann
                if (chkBox == chkNichtArchivieren && chkNichtArchivieren.CheckState == CheckState.Checked)
                {
                    chkArchivLoeschen.CheckState = CheckState.Unchecked;
                }

                // Verhindern dass gleichzeitig Archiv löschen und Nicht archivieren gesetzt sein kann
                if (chkBox == chkArchivLoeschen && chkArchivLoeschen.CheckState == CheckState.Checked)
                {
                    chkNichtArchivieren.CheckState = CheckState.Unchecked;
                }
            }

            // These are recomputed on every call, whatever the sender, so the spinner and its
            // label always follow chkArchivLoeschen.
            udArchivLoeschenTage.Enabled = chkArchivLoeschen.CheckState == CheckState.Checked;
            lblArchivLoeschenTage.Enabled = chkArchivLoeschen.CheckState == CheckState.Checked;

            // Focus moves to the spinner only when the deletion box itself was just checked, not
            // after text or spinner changes.
            if (sender == chkArchivLoeschen && chkArchivLoeschen.CheckState == CheckState.Checked)
            {
                udArchivLoeschenTage.Select();
            }
            _inControlValueChanged = false;
        }

        private void EinstellungenVerschluesselnForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1171);
        }

        /// <summary>
        /// A NumericUpDown keeps its last Value when the user clears its text. Writing that value
        /// back in invariant culture makes the display match it again.
        /// </summary>
        private void SetUpDownText(NumericUpDown numericUpDown)
        {
            if (numericUpDown.Text.Trim().Length == 0)
            {
                numericUpDown.Text = numericUpDown.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The spinner's ValueChanged handler is attached only after its start value of 30 is set,
        /// so building the form does not call ControlValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.c1SuperLabel2 = new C1SuperLabel();
            this.cmdVerzeichnis = new Button();
            this.txtVerzeichnis = new TextBox();
            this.label3 = new Label();
            this.c1SuperLabel1 = new C1SuperLabel();
            this.chkBcc = new CheckBox();
            this.lblBcc = new C1SuperLabel();
            this.txtBcc = new TextBox();
            this.c1SuperLabel3 = new C1SuperLabel();
            this.toolTip1 = new ToolTip(this.components);
            this.c1SuperLabel4 = new C1SuperLabel();
            this.chkArchivLoeschen = new CheckBox();
            this.lblArchivLoeschenTage = new Label();
            this.chkNichtArchivieren = new CheckBox();
            this.udArchivLoeschenTage = new NumericUpDown();
            ((ISupportInitialize)(this.udArchivLoeschenTage)).BeginInit();
            this.SuspendLayout();
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = Color.Transparent;
            this.c1SuperLabel2.Location = new Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new Size(363, 53);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für das Datenverzeichnis</b><br><br>\r\n\r\nÄndern Sie dieses Verzeichnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // cmdVerzeichnis
            // 
            this.cmdVerzeichnis.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdVerzeichnis.Image = Properties.Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new Point(484, 65);
            this.cmdVerzeichnis.Name = "cmdVerzeichnis";
            this.cmdVerzeichnis.Size = new Size(26, 26);
            this.cmdVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdVerzeichnis.Click += new EventHandler(this.cmdVerzeichnis_Click);
            // 
            // txtVerzeichnis
            // 
            this.txtVerzeichnis.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtVerzeichnis.Location = new Point(80, 68);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new Size(398, 20);
            this.txtVerzeichnis.TabIndex = 2;
            this.txtVerzeichnis.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 71);
            this.label3.Name = "label3";
            this.label3.Size = new Size(64, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Verzeichnis:";
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.c1SuperLabel1.BackColor = Color.Transparent;
            this.c1SuperLabel1.Location = new Point(10, 111);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new Size(268, 19);
            this.c1SuperLabel1.TabIndex = 4;
            this.c1SuperLabel1.Text = "<b>Einstellungen für E-Mail-Blindkopien</b>";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // chkBcc
            // 
            this.chkBcc.AutoSize = true;
            this.chkBcc.Location = new Point(21, 136);
            this.chkBcc.Name = "chkBcc";
            this.chkBcc.Size = new Size(357, 17);
            this.chkBcc.TabIndex = 5;
            this.chkBcc.Text = "Alle E-Mails als Blind&kopie (BCC) an folgende E-Mail-Adressen senden:";
            this.chkBcc.UseVisualStyleBackColor = true;
            this.chkBcc.CheckStateChanged += new EventHandler(this.ControlValueChanged);
            this.chkBcc.Click += new EventHandler(this.chkBcc_Click);
            // 
            // lblBcc
            // 
            this.lblBcc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblBcc.BackColor = Color.Transparent;
            this.lblBcc.Location = new Point(91, 183);
            this.lblBcc.Name = "lblBcc";
            this.lblBcc.Size = new Size(419, 41);
            this.lblBcc.TabIndex = 8;
            this.lblBcc.Text = "Sie können mehrere E-Mail-Adressen nacheinander eintragen, je durch Semikolon (;) getrennt.";
            this.lblBcc.UseMnemonic = true;
            // 
            // txtBcc
            // 
            this.txtBcc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBcc.Location = new Point(35, 157);
            this.txtBcc.Name = "txtBcc";
            this.txtBcc.Size = new Size(452, 20);
            this.txtBcc.TabIndex = 6;
            this.txtBcc.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // c1SuperLabel3
            // 
            this.c1SuperLabel3.BackColor = Color.Transparent;
            this.c1SuperLabel3.Location = new Point(35, 183);
            this.c1SuperLabel3.Name = "c1SuperLabel3";
            this.c1SuperLabel3.Size = new Size(57, 31);
            this.c1SuperLabel3.TabIndex = 7;
            this.c1SuperLabel3.Text = "<b>Hinweis:</b>";
            this.c1SuperLabel3.UseMnemonic = true;
            // 
            // c1SuperLabel4
            // 
            this.c1SuperLabel4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.c1SuperLabel4.BackColor = Color.Transparent;
            this.c1SuperLabel4.Location = new Point(13, 229);
            this.c1SuperLabel4.Name = "c1SuperLabel4";
            this.c1SuperLabel4.Size = new Size(296, 19);
            this.c1SuperLabel4.TabIndex = 9;
            this.c1SuperLabel4.Text = "<b>Einstellungen für das Archivieren von Dateien</b>";
            this.c1SuperLabel4.UseMnemonic = true;
            // 
            // chkArchivLoeschen
            // 
            this.chkArchivLoeschen.AutoSize = true;
            this.chkArchivLoeschen.Location = new Point(21, 278);
            this.chkArchivLoeschen.Name = "chkArchivLoeschen";
            this.chkArchivLoeschen.Size = new Size(197, 17);
            this.chkArchivLoeschen.TabIndex = 11;
            this.chkArchivLoeschen.Text = "Archivierte Dateien, die älter sind als";
            this.chkArchivLoeschen.UseVisualStyleBackColor = true;
            this.chkArchivLoeschen.CheckStateChanged += new EventHandler(this.ControlValueChanged);
            // 
            // lblArchivLoeschenTage
            // 
            this.lblArchivLoeschenTage.AutoSize = true;
            this.lblArchivLoeschenTage.Location = new Point(295, 280);
            this.lblArchivLoeschenTage.Name = "lblArchivLoeschenTage";
            this.lblArchivLoeschenTage.Size = new Size(72, 13);
            this.lblArchivLoeschenTage.TabIndex = 13;
            this.lblArchivLoeschenTage.Text = "Tage löschen";
            // 
            // chkNichtArchivieren
            // 
            this.chkNichtArchivieren.AutoSize = true;
            this.chkNichtArchivieren.Location = new Point(21, 254);
            this.chkNichtArchivieren.Name = "chkNichtArchivieren";
            this.chkNichtArchivieren.Size = new Size(144, 17);
            this.chkNichtArchivieren.TabIndex = 10;
            this.chkNichtArchivieren.Text = "Dateien nicht archivieren";
            this.chkNichtArchivieren.UseVisualStyleBackColor = true;
            this.chkNichtArchivieren.CheckStateChanged += new EventHandler(this.ControlValueChanged);
            // 
            // udArchivLoeschenTage
            // 
            this.udArchivLoeschenTage.Location = new Point(232, 276);
            this.udArchivLoeschenTage.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
            this.udArchivLoeschenTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udArchivLoeschenTage.Name = "udArchivLoeschenTage";
            this.udArchivLoeschenTage.Size = new Size(46, 20);
            this.udArchivLoeschenTage.TabIndex = 12;
            this.udArchivLoeschenTage.TextAlign = HorizontalAlignment.Right;
            this.udArchivLoeschenTage.ThousandsSeparator = true;
            this.udArchivLoeschenTage.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.udArchivLoeschenTage.ValueChanged += new EventHandler(this.ControlValueChanged);
            // 
            // EinstellungenVerschluesselnForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 305);
            this.Controls.Add(this.udArchivLoeschenTage);
            this.Controls.Add(this.chkNichtArchivieren);
            this.Controls.Add(this.lblArchivLoeschenTage);
            this.Controls.Add(this.chkArchivLoeschen);
            this.Controls.Add(this.c1SuperLabel4);
            this.Controls.Add(this.c1SuperLabel3);
            this.Controls.Add(this.txtBcc);
            this.Controls.Add(this.lblBcc);
            this.Controls.Add(this.chkBcc);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.cmdVerzeichnis);
            this.Controls.Add(this.txtVerzeichnis);
            this.Controls.Add(this.label3);
            this.Name = "EinstellungenVerschluesselnForm";
            this.Text = "EinstellungenVerschluesselnForm";
            this.Load += new EventHandler(this.EinstellungenVerschluesselnForm_Load);
            this.HelpRequested += new HelpEventHandler(this.EinstellungenVerschluesselnForm_HelpRequested);
            this.Enter += new EventHandler(this.EinstellungenVerschluesselnForm_Enter);
            ((ISupportInitialize)(this.udArchivLoeschenTage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
