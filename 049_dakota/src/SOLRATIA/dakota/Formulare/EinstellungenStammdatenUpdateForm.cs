/*
 * A settings page for how master data updates are handled, chosen with three radio buttons: remind
 * every N days, update automatically, or show no reminder. Any radio change runs EnableControl,
 * which enables the day-count controls only for the reminder option and fills in a value if the
 * box is empty. Every change is then passed through ControlValueChanged to the callback given to
 * the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.Formulare
{
    public class EinstellungenStammdatenUpdateForm : Form
    {
        /// <summary>
        /// Callback that is told of every user edit. It is invoked without a null check, so the
        /// constructor argument must not be null.
        /// </summary>
        private readonly EventHandler _controlValueChanged;

        public EinstellungenStammdatenUpdateForm(EventHandler controlValueChanged)
        {
            Formular.SystemZeichenSatzSetzen(this);

            //' Dieser Aufruf ist für den Designer erforderlich.
            InitializeComponent();

            _controlValueChanged = controlValueChanged;
        }

        private void EinstellungenStammdatenUpdateForm_Enter(object sender, System.EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }

        private void udTage_ValueChanged(object sender, System.EventArgs e)
        {
            // Uses "Tag" for exactly 1 and "Tage" for any other count within the 1 to 120 range.
            lblTage2.Text = string.Format(StringHelper.FormatProvider, "{0} auf das Aktualisieren der Stammdaten hinweisen.", (udTage.Value == decimal.One ? "Tag" : "Tage"));
            ControlValueChanged(sender, e);
        }

        private void EinstellungenStammdatenUpdateForm_Load(object sender, System.EventArgs e)
        {
            // Selects the spin box text whenever it gets focus, so a typed number replaces the old
            // one.
            udTage.GotFocus += (i, g) => Formular.SelectText(udTage, true);
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            _controlValueChanged(sender, e);
        }

        private void optHinweis_CheckedChanged(object sender, EventArgs e)
        {
            // Switching options raises CheckedChanged on both the button being cleared and the one
            // being set, so one switch calls EnableControl and the callback twice.
            EnableControl();
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// The day-count controls follow the reminder option. When they are enabled but the box
        /// shows no text, a value is filled in from Formular.SetUpDownValue with 10 as its second
        /// argument.
        /// </summary>
        private void EnableControl()
        {
            lblTage1.Enabled = optHinweis.Checked;
            udTage.Enabled = optHinweis.Checked;
            lblTage2.Enabled = optHinweis.Checked;
            if (!udTage.Enabled || !string.IsNullOrEmpty(udTage.Text))
                return;

            udTage.Value = Formular.SetUpDownValue(udTage, 10);
            // Rewrites the text with the invariant culture so the box displays the value just set.
            udTage.Text = udTage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void optAutomatischDurchfuehren_CheckedChanged(object sender, EventArgs e)
        {
            EnableControl();
            ControlValueChanged(sender, e);
        }

        private void optDeaktivieren_CheckedChanged(object sender, EventArgs e)
        {
            EnableControl();
            ControlValueChanged(sender, e);
        }

        private void EinstellungenStammdatenUpdateForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens help topic 1174 from the application's help file.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1174);
        }

        //' Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //'Für Windows Form-Designer erforderlich
        private IContainer components;

        //'HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        //'Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        //'Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        public RadioButton optHinweis;
        public RadioButton optAutomatischDurchfuehren;
        public RadioButton optDeaktivieren;
        public Label lblManuell;
        public Label lblTage1;
        public NumericUpDown udTage;
        public Label lblTage2;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EinstellungenStammdatenUpdateForm));
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.optHinweis = new System.Windows.Forms.RadioButton();
            this.optAutomatischDurchfuehren = new System.Windows.Forms.RadioButton();
            this.optDeaktivieren = new System.Windows.Forms.RadioButton();
            this.lblManuell = new System.Windows.Forms.Label();
            this.lblTage1 = new System.Windows.Forms.Label();
            this.udTage = new System.Windows.Forms.NumericUpDown();
            this.lblTage2 = new System.Windows.Forms.Label();
            this.udTage.BeginInit();
            this.SuspendLayout();
            //'c1SuperLabel2
            //'
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(330, 23);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für das Aktualisieren der Stammdaten</b>";
            this.c1SuperLabel2.UseMnemonic = true;
            //'optHinweis
            //'
            this.optHinweis.AutoSize = true;
            this.optHinweis.Location = new System.Drawing.Point(14, 38);
            this.optHinweis.Name = "optHinweis";
            this.optHinweis.Size = new System.Drawing.Size(254, 17);
            this.optHinweis.TabIndex = 1;
            this.optHinweis.TabStop = true;
            this.optHinweis.Text = "Auf das Aktualisieren der Stammdaten &hinweisen";
            this.optHinweis.UseVisualStyleBackColor = true;
            this.optHinweis.CheckedChanged += new System.EventHandler(this.optHinweis_CheckedChanged);
            //'optAutomatischDurchfuehren
            //'
            this.optAutomatischDurchfuehren.AutoSize = true;
            this.optAutomatischDurchfuehren.Location = new System.Drawing.Point(14, 88);
            this.optAutomatischDurchfuehren.Name = "optAutomatischDurchfuehren";
            this.optAutomatischDurchfuehren.Size = new System.Drawing.Size(206, 17);
            this.optAutomatischDurchfuehren.TabIndex = 5;
            this.optAutomatischDurchfuehren.TabStop = true;
            this.optAutomatischDurchfuehren.Text = "Stammdaten automatisch a&ktualisieren";
            this.optAutomatischDurchfuehren.UseVisualStyleBackColor = true;
            this.optAutomatischDurchfuehren.CheckedChanged += new System.EventHandler(this.optAutomatischDurchfuehren_CheckedChanged);
            //'optDeaktivieren
            //'
            this.optDeaktivieren.AutoSize = true;
            this.optDeaktivieren.Location = new System.Drawing.Point(14, 116);
            this.optDeaktivieren.Name = "optDeaktivieren";
            this.optDeaktivieren.Size = new System.Drawing.Size(132, 17);
            this.optDeaktivieren.TabIndex = 6;
            this.optDeaktivieren.TabStop = true;
            this.optDeaktivieren.Text = "Kein Hinweis anzeigen";
            this.optDeaktivieren.UseVisualStyleBackColor = true;
            this.optDeaktivieren.CheckedChanged += new System.EventHandler(this.optDeaktivieren_CheckedChanged);
            //'lblManuell
            //'
            this.lblManuell.AutoSize = true;
            this.lblManuell.Location = new System.Drawing.Point(28, 138);
            this.lblManuell.Name = "lblManuell";
            this.lblManuell.Size = new System.Drawing.Size(377, 13);
            this.lblManuell.TabIndex = 7;
            this.lblManuell.Text = "Das Aktualisieren der Stammdaten wird über das Menü manuell vorgenommen.";
            //'lblTage1
            //'
            this.lblTage1.AutoSize = true;
            this.lblTage1.Location = new System.Drawing.Point(28, 65);
            this.lblTage1.Name = "lblTage1";
            this.lblTage1.Size = new System.Drawing.Size(24, 13);
            this.lblTage1.TabIndex = 2;
            this.lblTage1.Text = "A&lle";
            //'udTage
            //'
            this.udTage.Location = new System.Drawing.Point(58, 61);
            this.udTage.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.udTage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTage.Name = "udTage";
            this.udTage.Size = new System.Drawing.Size(44, 20);
            this.udTage.TabIndex = 3;
            this.udTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udTage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
            //'lblTage2
            //'
            this.lblTage2.AutoSize = true;
            this.lblTage2.Location = new System.Drawing.Point(108, 65);
            this.lblTage2.Name = "lblTage2";
            this.lblTage2.Size = new System.Drawing.Size(266, 13);
            this.lblTage2.TabIndex = 4;
            this.lblTage2.Text = "Tage auf das Aktualisieren der Stammdaten hinweisen.";
            //'EinstellungenStammdatenUpdateForm
            //'
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 177);
            this.Controls.Add(this.lblTage2);
            this.Controls.Add(this.udTage);
            this.Controls.Add(this.lblTage1);
            this.Controls.Add(this.lblManuell);
            this.Controls.Add(this.optDeaktivieren);
            this.Controls.Add(this.optAutomatischDurchfuehren);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.optHinweis);
            this.Name = "EinstellungenStammdatenUpdateForm";
            this.Text = "EinstellungenStammdatenUpdateForm";
            this.Load += new System.EventHandler(this.EinstellungenStammdatenUpdateForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenStammdatenUpdateForm_HelpRequested);
            this.Enter += new System.EventHandler(this.EinstellungenStammdatenUpdateForm_Enter);
            this.udTage.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
