/*
 * Settings page that decides how master data updates are handled. Three radio buttons choose
 * between a reminder, an automatic update and no reminder. Only the reminder option enables a day
 * count from 1 to 120. Every option change and every day change is passed on to the EventHandler
 * given to the constructor. That handler is called without a null check, so it must not be null.
 */
using C1.Win.C1SuperTooltip;
using Solratia.dakota.Datentypen;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    public class EinstellungenStammdatenUpdateForm : Form
    {
        private readonly EventHandler _controlValueChanged;

        private IContainer components;
        private C1SuperLabel c1SuperLabel2;
        public RadioButton optHinweis;
        public RadioButton optAutomatischDurchfuehren;
        public RadioButton optDeaktivieren;
        public Label lblManuell;
        public Label lblTage1;
        public NumericUpDown udTage;
        public Label lblTage2;

        public EinstellungenStammdatenUpdateForm(EventHandler controlValueChanged)
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            _controlValueChanged = controlValueChanged;
        }

        private void EinstellungenStammdatenUpdateForm_Enter(object sender, EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }

        private void udTage_ValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the trailing text from the singular or plural of Tag for the current value
            // (1 gives the singular, 5 the plural), then notifies the owner.
            lblTage2.Text = string.Format(DakotaConstant.FormatProvider, "{0} auf das Aktualisieren der Stammdaten hinweisen.", Helper.GetSingularPlural(udTage.Value, "Tag", "Tage"));
            ControlValueChanged(sender, e);
        }

        private void EinstellungenStammdatenUpdateForm_Load(object sender, EventArgs e)
        {
            // Focus handler
            udTage.GotFocus += (a, b) =>
            {
                Formular.SelectText(udTage, true);
            };
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            _controlValueChanged(sender, e);
        }

        /// <summary>
        /// Keeps the day label and spinner in step with optHinweis. When they become enabled while
        /// the spinner text is blank, a value is restored through Formular.SetUpDownValue with 10
        /// as its argument, and the text is rewritten in invariant culture so the field is not
        /// shown empty.
        /// </summary>
        private void EnableControl()
        {
            lblTage1.Enabled = optHinweis.Checked;
            udTage.Enabled = optHinweis.Checked;
            lblTage2.Enabled = optHinweis.Checked;
            if (udTage.Enabled && string.IsNullOrWhiteSpace(udTage.Text))
            {
                udTage.Value = (decimal)Formular.SetUpDownValue(udTage, 10);
                udTage.Text = udTage.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// All three radio buttons share this handler. A switch raises CheckedChanged on both the
        /// cleared button and the newly checked one, so the owner is notified twice per switch.
        /// </summary>
        private void option_CheckedChanged(object sender, EventArgs e)
        {
            EnableControl();
            ControlValueChanged(sender, e);
        }

        private void EinstellungenStammdatenUpdateForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1174);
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
        /// The ValueChanged handler is attached only after udTage gets its start value of 1, so
        /// building the form does not raise ValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1SuperLabel2 = new C1SuperLabel();
            this.optHinweis = new RadioButton();
            this.optAutomatischDurchfuehren = new RadioButton();
            this.optDeaktivieren = new RadioButton();
            this.lblManuell = new Label();
            this.lblTage1 = new Label();
            this.udTage = new NumericUpDown();
            this.lblTage2 = new Label();
            ((ISupportInitialize)(this.udTage)).BeginInit();
            this.SuspendLayout();
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = Color.Transparent;
            this.c1SuperLabel2.Location = new Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new Size(330, 23);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für das Aktualisieren der Stammdaten</b>";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // optHinweis
            // 
            this.optHinweis.AutoSize = true;
            this.optHinweis.Location = new Point(14, 38);
            this.optHinweis.Name = "optHinweis";
            this.optHinweis.Size = new Size(254, 17);
            this.optHinweis.TabIndex = 1;
            this.optHinweis.TabStop = true;
            this.optHinweis.Text = "Auf das Aktualisieren der Stammdaten &hinweisen";
            this.optHinweis.UseVisualStyleBackColor = true;
            this.optHinweis.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            // 
            // optAutomatischDurchfuehren
            // 
            this.optAutomatischDurchfuehren.AutoSize = true;
            this.optAutomatischDurchfuehren.Location = new Point(14, 88);
            this.optAutomatischDurchfuehren.Name = "optAutomatischDurchfuehren";
            this.optAutomatischDurchfuehren.Size = new Size(206, 17);
            this.optAutomatischDurchfuehren.TabIndex = 5;
            this.optAutomatischDurchfuehren.TabStop = true;
            this.optAutomatischDurchfuehren.Text = "Stammdaten automatisch a&ktualisieren";
            this.optAutomatischDurchfuehren.UseVisualStyleBackColor = true;
            this.optAutomatischDurchfuehren.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            // 
            // optDeaktivieren
            // 
            this.optDeaktivieren.AutoSize = true;
            this.optDeaktivieren.Location = new Point(14, 116);
            this.optDeaktivieren.Name = "optDeaktivieren";
            this.optDeaktivieren.Size = new Size(132, 17);
            this.optDeaktivieren.TabIndex = 6;
            this.optDeaktivieren.TabStop = true;
            this.optDeaktivieren.Text = "Kein Hinweis anzeigen";
            this.optDeaktivieren.UseVisualStyleBackColor = true;
            this.optDeaktivieren.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            // 
            // lblManuell
            // 
            this.lblManuell.AutoSize = true;
            this.lblManuell.Location = new Point(28, 138);
            this.lblManuell.Name = "lblManuell";
            this.lblManuell.Size = new Size(377, 13);
            this.lblManuell.TabIndex = 7;
            this.lblManuell.Text = "Das Aktualisieren der Stammdaten wird über das Menü manuell vorgenommen.";
            // 
            // lblTage1
            // 
            this.lblTage1.AutoSize = true;
            this.lblTage1.Location = new Point(28, 65);
            this.lblTage1.Name = "lblTage1";
            this.lblTage1.Size = new Size(24, 13);
            this.lblTage1.TabIndex = 2;
            this.lblTage1.Text = "A&lle";
            // 
            // udTage
            // 
            this.udTage.Location = new Point(58, 61);
            this.udTage.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.udTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udTage.Name = "udTage";
            this.udTage.Size = new Size(44, 20);
            this.udTage.TabIndex = 3;
            this.udTage.TextAlign = HorizontalAlignment.Right;
            this.udTage.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.udTage.ValueChanged += new EventHandler(this.udTage_ValueChanged);
            // 
            // lblTage2
            // 
            this.lblTage2.AutoSize = true;
            this.lblTage2.Location = new Point(108, 65);
            this.lblTage2.Name = "lblTage2";
            this.lblTage2.Size = new Size(266, 13);
            this.lblTage2.TabIndex = 4;
            this.lblTage2.Text = "Tage auf das Aktualisieren der Stammdaten hinweisen.";
            // 
            // EinstellungenStammdatenUpdateForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(489, 177);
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
            this.Load += new EventHandler(this.EinstellungenStammdatenUpdateForm_Load);
            this.HelpRequested += new HelpEventHandler(this.EinstellungenStammdatenUpdateForm_HelpRequested);
            this.Enter += new EventHandler(this.EinstellungenStammdatenUpdateForm_Enter);
            ((ISupportInitialize)(this.udTage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
