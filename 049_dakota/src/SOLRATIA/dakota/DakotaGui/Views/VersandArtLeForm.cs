/*
 * Provides the sub-form where the user picks how dakota.le sends encrypted data: through dakota
 * E-Mail, described as sending directly over the internet with mailbox details, or by directory
 * output. Other code reads the two public radio buttons. The form keeps them mutually exclusive
 * through SetzeOption and selects the checked one when shown.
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
    public class VersandArtLeForm : Form
    {
        public VersandArtLeForm(FormularHelper formularHelper, Variante.Variante variante)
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

        private void optSmtp_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void optVerzeichnisAusgabe_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        /// <summary>
        /// Acts only on the option that has just been checked. The unchecked one raises
        /// CheckedChanged with Checked false and falls through both branches, which stops any
        /// back-and-forth between the handlers.
        /// </summary>
        private void SetzeOption(object sender)
        {
            if (sender == optSmtp && optSmtp.Checked)
            {
                optVerzeichnisAusgabe.Checked = false;
            }
            else if (sender == optVerzeichnisAusgabe && optVerzeichnisAusgabe.Checked)
            {
                optSmtp.Checked = false;
            }
        }

        /// <summary>
        /// Two separate checks rather than an else branch. Since SetzeOption unchecks the other
        /// option, at most one of them normally applies, and if neither is checked the focus is not
        /// changed here.
        /// </summary>
        private void VersandArtLeForm_Shown(object sender, EventArgs e)
        {
            if (optSmtp.Checked)
            {
                optSmtp.Select();
            }

            if (optVerzeichnisAusgabe.Checked)
            {
                optVerzeichnisAusgabe.Select();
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
        /// The labels and the heading are anchored left and right so they stretch with the form
        /// width. The bold dakota E-Mail option comes before directory output in position and tab
        /// order.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VersandArtLeForm));
            label4 = new Label();
            label2 = new Label();
            optVerzeichnisAusgabe = new RadioButton();
            optSmtp = new RadioButton();
            c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
            SuspendLayout();
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label4.Location = new Point(23, 159);
            label4.Name = "label4";
            label4.Size = new Size(629, 39);
            label4.TabIndex = 6;
            label4.Text = string.Empty;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label2.Location = new Point(23, 94);
            label2.Name = "label2";
            label2.Size = new Size(629, 34);
            label2.TabIndex = 2;
            label2.Text = "Die verschlüsselten Dateien werden ohne Verwendung eines E-Mail-Programms direkt über das Internet versandt. dakota.le benötigt hierzu weitere Angaben zu Ihrem Postfach.";
            // 
            // optVerzeichnisAusgabe
            // 
            optVerzeichnisAusgabe.AutoSize = true;
            optVerzeichnisAusgabe.Location = new Point(7, 131);
            optVerzeichnisAusgabe.Name = "optVerzeichnisAusgabe";
            optVerzeichnisAusgabe.Size = new Size(120, 17);
            optVerzeichnisAusgabe.TabIndex = 5;
            optVerzeichnisAusgabe.TabStop = true;
            optVerzeichnisAusgabe.Text = "&Verzeichnisausgabe";
            optVerzeichnisAusgabe.UseVisualStyleBackColor = true;
            optVerzeichnisAusgabe.CheckedChanged += new EventHandler(optVerzeichnisAusgabe_CheckedChanged);
            // 
            // optSmtp
            // 
            optSmtp.AutoSize = true;
            optSmtp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            optSmtp.Location = new Point(7, 66);
            optSmtp.Name = "optSmtp";
            optSmtp.Size = new Size(173, 17);
            optSmtp.TabIndex = 1;
            optSmtp.TabStop = true;
            optSmtp.Text = "&dakota E-Mail (empfohlen)";
            optSmtp.UseVisualStyleBackColor = true;
            optSmtp.CheckedChanged += new EventHandler(optSmtp_CheckedChanged);
            // 
            // c1SuperLabel1
            // 
            c1SuperLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            c1SuperLabel1.BackColor = Color.Transparent;
            c1SuperLabel1.Location = new Point(10, 8);
            c1SuperLabel1.Name = "c1SuperLabel1";
            c1SuperLabel1.Size = new Size(642, 47);
            c1SuperLabel1.TabIndex = 9;
            c1SuperLabel1.Text = "<b>Einstellen der Versandart</b><br>\r\n<br>\r\nGeben Sie an, wie dakota.le verschlüsselte Daten versenden soll.<br>\r\n<br>\r\n";
            c1SuperLabel1.UseMnemonic = true;
            // 
            // VersandArtLeForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(656, 261);
            Controls.Add(c1SuperLabel1);
            Controls.Add(label4);
            Controls.Add(label2);
            Controls.Add(optVerzeichnisAusgabe);
            Controls.Add(optSmtp);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "VersandArtLeForm";
            Text = "VersandArtLeForm";
            Shown += new EventHandler(VersandArtLeForm_Shown);
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Label label4;
        private Label label2;
        public RadioButton optVerzeichnisAusgabe;
        public RadioButton optSmtp;
        private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
    }
}
