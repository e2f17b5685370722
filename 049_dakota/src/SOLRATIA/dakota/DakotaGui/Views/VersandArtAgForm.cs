/*
 * Provides the sub-form where the user picks how dakota.ag sends encrypted data: through the
 * communication server or by directory output. Other code reads the two public radio buttons. The
 * form keeps them mutually exclusive in SetzeOption, focuses the checked one when shown, and opens
 * help topic 1010 on F1.
 */
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public class VersandArtAgForm : Form
    {
        public VersandArtAgForm(FormularHelper formularHelper, Variante.Variante variante)
        {
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            FormularHelper = formularHelper;
            FormularHelper.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            this.SetVarianteIcon(variante);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DialogModus { private get; set; }

        private FormularHelper FormularHelper { get; }

        private void optKomServer_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void optVerzeichnisAusgabe_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        /// <summary>
        /// Reacts only when the sender has just become checked. Unchecking the other option raises
        /// its CheckedChanged with Checked false, which matches neither branch, so the two handlers
        /// do not call each other in a loop.
        /// </summary>
        private void SetzeOption(object sender)
        {
            if (sender == optKomServer && optKomServer.Checked)
            {
                optVerzeichnisAusgabe.Checked = false;
            }
            else if (sender == optVerzeichnisAusgabe && optVerzeichnisAusgabe.Checked)
            {
                optKomServer.Checked = false;
            }
        }

        /// <summary>
        /// Opens topic 1010 of the application help file for this form.
        /// </summary>
        private void VersandArtAgForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1010);
        }

        /// <summary>
        /// Puts focus on whichever option is checked. If neither is checked, focus is left to the
        /// default tab order, where optKomServer has TabIndex 0.
        /// </summary>
        private void VersandArtAgForm_Shown(object sender, EventArgs e)
        {
            if (optKomServer.Checked)
            {
                optKomServer.Select();
                optKomServer.Focus();
            }
            else if (optVerzeichnisAusgabe.Checked)
            {
                optVerzeichnisAusgabe.Select();
                optVerzeichnisAusgabe.Focus();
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
        /// Lays out a bold recommended option for the communication server above the
        /// directory-output option, each with its own CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VersandArtAgForm));
            label4 = new Label();
            label2 = new Label();
            optVerzeichnisAusgabe = new RadioButton();
            optKomServer = new RadioButton();
            c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
            SuspendLayout();
            // 
            // label4
            // 
            label4.Location = new Point(22, 161);
            label4.Name = "label4";
            label4.Size = new Size(574, 69);
            label4.TabIndex = 3;
            label4.Text = string.Empty;
            // 
            // label2
            // 
            label2.Location = new Point(22, 97);
            label2.Name = "label2";
            label2.Size = new Size(423, 19);
            label2.TabIndex = 1;
            label2.Text = "Die verschlüsselten Dateien werden über den Kommunikationsserver versandt.";
            // 
            // optVerzeichnisAusgabe
            // 
            optVerzeichnisAusgabe.AutoSize = true;
            optVerzeichnisAusgabe.Location = new Point(6, 130);
            optVerzeichnisAusgabe.Name = "optVerzeichnisAusgabe";
            optVerzeichnisAusgabe.Size = new Size(120, 17);
            optVerzeichnisAusgabe.TabIndex = 2;
            optVerzeichnisAusgabe.TabStop = true;
            optVerzeichnisAusgabe.Text = "&Verzeichnisausgabe";
            optVerzeichnisAusgabe.UseVisualStyleBackColor = true;
            optVerzeichnisAusgabe.CheckedChanged += new EventHandler(optVerzeichnisAusgabe_CheckedChanged);
            // 
            // optKomServer
            // 
            optKomServer.AutoSize = true;
            optKomServer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            optKomServer.Location = new Point(6, 66);
            optKomServer.Name = "optKomServer";
            optKomServer.Size = new Size(221, 17);
            optKomServer.TabIndex = 0;
            optKomServer.TabStop = true;
            optKomServer.Text = "&Kommunikationsserver (empfohlen)";
            optKomServer.UseVisualStyleBackColor = true;
            optKomServer.CheckedChanged += new EventHandler(optKomServer_CheckedChanged);
            // 
            // c1SuperLabel1
            // 
            c1SuperLabel1.BackColor = Color.Transparent;
            c1SuperLabel1.Location = new Point(6, 5);
            c1SuperLabel1.Name = "c1SuperLabel1";
            c1SuperLabel1.Size = new Size(625, 47);
            c1SuperLabel1.TabIndex = 10;
            c1SuperLabel1.Text = "<b>Einstellen der Versandart</b><br>\r\n<br>\r\nGeben Sie an, wie dakota.ag verschlüsselte Daten versenden soll.<br>\r\n<br>\r\n";
            c1SuperLabel1.UseMnemonic = true;
            // 
            // VersandArtAgForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(656, 261);
            Controls.Add(c1SuperLabel1);
            Controls.Add(label4);
            Controls.Add(label2);
            Controls.Add(optVerzeichnisAusgabe);
            Controls.Add(optKomServer);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "VersandArtAgForm";
            Text = "VersandArAgForm";
            Shown += new EventHandler(VersandArtAgForm_Shown);
            HelpRequested += new HelpEventHandler(VersandArtAgForm_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Label label4;
        private Label label2;
        public RadioButton optVerzeichnisAusgabe;
        public RadioButton optKomServer;
        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
    }
}
