/*
 * Runs a step-by-step wizard dialog for changing the send method. The step list, the current step
 * and the validation and fill logic all live in the Versand object passed in.
 * Versand.FormularIndex is a TransferKind value, and its numeric value is used directly as the
 * position in Versand.VersandArtFormulare. Weiter and Zurück move that index to the nearest entry
 * that has a sub-form, and AktualsiereAnzeige then embeds that sub-form in panelMain and refreshes
 * the buttons. Closing before the Fertig step asks for confirmation only when Versand reports
 * changed data.
 */
using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    public class VersandArtAendernForm : Form
    {
        /// <summary>
        /// Sets the system font before InitializeComponent builds the controls.
        /// Versand.VersandArtAendernFormular is assigned last, so this dialog is registered with
        /// Versand only once its buttons and panel exist.
        /// </summary>
        public VersandArtAendernForm(Versand versand, IMessageBoxService messageBoxService, FormularHelper formularHelper, Variante.Variante variante)
        {
            ArgumentNullException.ThrowIfNull(versand, nameof(versand));
            ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            Versand = versand;
            MessageBoxService = messageBoxService;
            FormularHelper = formularHelper;
            FormularHelper.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            this.SetVarianteIcon(variante);

            Versand.VersandArtAendernFormular = this;
        }

        /// <summary>
        /// Cancel when Abbrechen is clicked (also via Escape, since it is the CancelButton). OK
        /// when Weiter is clicked on the Fertig step, or when the form closes while the index is
        /// Fertig. Otherwise it keeps the default DialogResult.None, for example when the title bar
        /// close button is used before the last step.
        /// </summary>
        public DialogResult FormularErgebnis { get; private set; }

        private FormularHelper FormularHelper { get; }

        private IMessageBoxService MessageBoxService { get; }

        private Versand Versand { get; }

        /// <summary>
        /// Aktualisiert die Schaltflächen und zeigt das Unterformular des aktuellen Schritts in der Versandart-Ändern-Prozedur.
        /// </summary>
        private void AktualsiereAnzeige()
        {
            cmdZurueck.Enabled = Versand.FormularIndex > 0;

            // On the ErsatzVerfahrenKonfigurieren step the current Enabled state is left as it is,
            // so a disabled Weiter stays disabled there. On every other step it is turned back on.
            if (cmdWeiter.Enabled == false && Versand.FormularIndex != TransferKind.ErsatzVerfahrenKonfigurieren)
            {
                cmdWeiter.Enabled = true;
            }

            // The button states above are already updated when this guard fires, but the panel
            // keeps showing the previous sub-form.
            if (Versand.VersandArtFormulare == null || (int)Versand.FormularIndex >= Versand.VersandArtFormulare.Count)
            {
                MessageBoxService.Show(this, MessageBoxIcon.Error, "Die Konfiguration der Versandart konnte nicht geladen werden. Bitte versuchen Sie es erneut oder wenden Sie sich an den Support.");
                return;
            }
            // Entry i of the list belongs to the TransferKind with numeric value i. A null
            // Formular here is ignored by SetzePanel, so the panel is not changed.
            SetzePanel(Versand.VersandArtFormulare[(int)Versand.FormularIndex].Formular);

            // Called after the sub-form is placed in the panel, so the filling targets the
            // sub-form being shown.
            Versand.FuelleFormular();
            cmdWeiter.Text = Versand.FormularIndex == TransferKind.Fertig ? "&Fertigstellen" : "&Weiter";
        }

        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            FormularErgebnis = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Nothing happens unless Versand.PruefeFormular accepts the current step.
        /// </summary>
        private void cmdWeiter_Click(object sender, EventArgs e)
        {
            if (!Versand.PruefeFormular())
            {
                return;
            }

            if (Versand.FormularIndex == TransferKind.Fertig)
            {
                FormularErgebnis = DialogResult.OK;
                Close();
                return;
            }

            if (Versand.VersandArtFormulare == null)
            {
                MessageBoxService.Show(this, MessageBoxIcon.Error, "Die Konfiguration der Versandart konnte nicht geladen werden. Bitte versuchen Sie es erneut oder wenden Sie sich an den Support.");
                return;
            }

            // Skips entries without a sub-form. For example, from index 2, with entry 3 null and
            // entry 4 set, the index jumps to 4. If no later entry has a sub-form, the index and
            // the display stay unchanged.
            for (TransferKind i = Versand.FormularIndex + 1; (int)i < Versand.VersandArtFormulare.Count; i++)
            {
                if (Versand.VersandArtFormulare[(int)i].Formular == null) continue;
                Versand.FormularIndex = i;
                AktualsiereAnzeige();
                return;
            }
        }

        private void cmdZurueck_Click(object sender, EventArgs e)
        {
            if (Versand.VersandArtFormulare == null)
            {
                MessageBoxService.Show(this, MessageBoxIcon.Error, "Die Konfiguration der Versandart konnte nicht geladen werden. Bitte versuchen Sie es erneut oder wenden Sie sich an den Support.");
                return;
            }

            // Mirror of the forward search: it walks down to the nearest earlier entry that has a
            // sub-form, and it stops at 0 without changing anything if there is none.
            for (TransferKind i = Versand.FormularIndex - 1; (int)i >= 0; i--)
            {
                if (Versand.VersandArtFormulare[(int)i].Formular == null) continue;
                Versand.FormularIndex = i;
                AktualsiereAnzeige();
                return;
            }
        }

        /// <summary>
        /// Builds the name for the window title from the active certificate. It returns empty when
        /// there is no certificate or no Antrag. Otherwise the Antrag Id is put in front of the
        /// name unless the name already contains it: Id "123" with name "Test" gives "123 Test",
        /// while "Test 123" stays as it is.
        /// </summary>
        private string GetBezeichnung()
        {
            Zertifikat zertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

            if (zertifikat == null || zertifikat.Antrag == null)
            {
                return string.Empty;
            }

            string id = ((ZertifikatsDaten)zertifikat.Antrag).Id;
            string bezeichnung = zertifikat.Bezeichnung ?? string.Empty;

            if (!bezeichnung.Contains(id))
            {
                bezeichnung = id + " " + bezeichnung;
            }

            return bezeichnung;
        }

        private void SetzePanel(Form unterFormular)
        {
            if (unterFormular == null) return;

            // A Form must have TopLevel false before it can be added as a child control. The
            // border and background are set so it blends into the panel.
            unterFormular.TopLevel = false;
            unterFormular.Visible = true;
            unterFormular.BackColor = panelMain.BackColor;
            unterFormular.FormBorderStyle = FormBorderStyle.None;

            // Alte Unterformulare verstecken
            foreach (var subForm in panelMain.Controls.OfType<Form>())
            {
                subForm.Hide();
            }

            // Unterformular hinzufügen
            panelMain.Controls.Clear();
            panelMain.Controls.Add(unterFormular);
            panelMain.Visible = true;
            unterFormular.Dock = DockStyle.Fill;

            // Gives focus to the newly embedded sub-form, which is now the panel's only control.
            panelMain.Controls[0].Select();
        }

        /// <summary>
        /// Runs for every close, including the one triggered by Abbrechen. On the Fertig step it
        /// marks the result OK without asking. With unchanged data it closes silently. Otherwise
        /// answering No, which is the default button, cancels the close.
        /// </summary>
        private void VersandArtAendernForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Versand.FormularIndex == TransferKind.Fertig)
            {
                FormularErgebnis = DialogResult.OK;
                return;
            }

            if (Versand.DatenGeaendert == false) return;

            string strFrage = "Wollen Sie die Konfiguration der Versandart wirklich abbrechen?" + Environment.NewLine + Environment.NewLine
            + "Wenn Sie diese Frage mit \"Ja\" beantworten, werden alle Eingaben verworfen!";

            if (MessageBoxService.Show(this, MessageBoxIcon.Question, strFrage, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        private void VersandArtAendernForm_Shown(object sender, EventArgs e)
        {
            // The title is built when the form is first shown, from the active certificate at that
            // moment. After that comes the first display of the current step.
            Text = $"Konfigurationsassistent von {MessageBoxService.Caption} - Versandart ändern für \"{GetBezeichnung()}\"";

            AktualsiereAnzeige();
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
        /// Weiter is the AcceptButton, so Enter advances through the steps. The panel is anchored
        /// on all sides and the buttons at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            panelMain = new Panel();
            cmdZurueck = new Button();
            cmdWeiter = new Button();
            cmdAbbrechen = new Button();
            SuspendLayout();
            // 
            // panelMain
            // 
            panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelMain.BackColor = Color.White;
            panelMain.Location = new Point(4, 2);
            panelMain.Margin = new Padding(4, 3, 4, 3);
            panelMain.Name = "panelMain";
            panelMain.Size = new Size(828, 464);
            panelMain.TabIndex = 0;
            // 
            // cmdZurueck
            // 
            cmdZurueck.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdZurueck.Location = new Point(627, 474);
            cmdZurueck.Margin = new Padding(4, 3, 4, 3);
            cmdZurueck.Name = "cmdZurueck";
            cmdZurueck.Size = new Size(99, 30);
            cmdZurueck.TabIndex = 3;
            cmdZurueck.Text = "&Zurück";
            cmdZurueck.UseVisualStyleBackColor = true;
            cmdZurueck.Click += new EventHandler(cmdZurueck_Click);
            // 
            // cmdWeiter
            // 
            cmdWeiter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdWeiter.Location = new Point(733, 474);
            cmdWeiter.Margin = new Padding(4, 3, 4, 3);
            cmdWeiter.Name = "cmdWeiter";
            cmdWeiter.Size = new Size(99, 30);
            cmdWeiter.TabIndex = 1;
            cmdWeiter.Text = "&Weiter";
            cmdWeiter.UseVisualStyleBackColor = true;
            cmdWeiter.Click += new EventHandler(cmdWeiter_Click);
            // 
            // cmdAbbrechen
            // 
            cmdAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdAbbrechen.DialogResult = DialogResult.Cancel;
            cmdAbbrechen.Location = new Point(4, 474);
            cmdAbbrechen.Margin = new Padding(4, 3, 4, 3);
            cmdAbbrechen.Name = "cmdAbbrechen";
            cmdAbbrechen.Size = new Size(99, 30);
            cmdAbbrechen.TabIndex = 2;
            cmdAbbrechen.Text = "&Abbrechen";
            cmdAbbrechen.UseVisualStyleBackColor = true;
            cmdAbbrechen.Click += new EventHandler(cmdAbbrechen_Click);
            // 
            // VersandArtAendernForm
            // 
            AcceptButton = cmdWeiter;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cmdAbbrechen;
            ClientSize = new Size(834, 511);
            Controls.Add(cmdAbbrechen);
            Controls.Add(cmdZurueck);
            Controls.Add(cmdWeiter);
            Controls.Add(panelMain);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VersandArtAendernForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Versandart ändern";
            FormClosing += new FormClosingEventHandler(VersandArtAendernForm_FormClosing);
            Shown += new EventHandler(VersandArtAendernForm_Shown);
            ResumeLayout(false);
        }

        private IContainer components;
        public Panel panelMain;
        public Button cmdZurueck;
        public Button cmdWeiter;
        private Button cmdAbbrechen;
    }
}
