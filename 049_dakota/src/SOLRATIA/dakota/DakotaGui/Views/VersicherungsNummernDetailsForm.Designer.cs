using System.ComponentModel;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class VersicherungsNummernDetailsForm : Form
{
    IContainer components;
    public TextBox txtBeschaeftigungsBeginn;
    Label label9;
    public TextBox txtGeburtsdatum;
    Label label8;
    public TextBox txtVorname;
    Label label7;
    public TextBox txtVersicherungsNummer;
    Label label6;
    public TextBox txtName;
    Label label5;
    public TextBox txtPersonalNummer;
    Label label4;
    public TextBox txtArbeitGeber;
    Label label3;
    public TextBox txtKrankenKasse;
    public TextBox txtErstellDatum;
    Label label2;
    Label label1;
    public TextBox txtDatei;
    Label lblId;
    public Button cmdOk;
    public TextBox txtPruefErgebnis;
    Label label10;

    public VersicherungsNummernDetailsForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;
        FormularHelper.SystemZeichenSatzSetzen(this);

        InitializeComponent();
        this.SetVarianteIcon(variante);
    }

    FormularHelper FormularHelper { get; }

    void cmdOk_Click(object sender, EventArgs e)
    {
        Close();
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.txtBeschaeftigungsBeginn = new TextBox();
        this.label9 = new Label();
        this.txtGeburtsdatum = new TextBox();
        this.label8 = new Label();
        this.txtVorname = new TextBox();
        this.label7 = new Label();
        this.txtVersicherungsNummer = new TextBox();
        this.label6 = new Label();
        this.txtName = new TextBox();
        this.label5 = new Label();
        this.txtPersonalNummer = new TextBox();
        this.label4 = new Label();
        this.txtArbeitGeber = new TextBox();
        this.label3 = new Label();
        this.txtKrankenKasse = new TextBox();
        this.txtErstellDatum = new TextBox();
        this.label2 = new Label();
        this.label1 = new Label();
        this.txtDatei = new TextBox();
        this.lblId = new Label();
        this.cmdOk = new Button();
        this.txtPruefErgebnis = new TextBox();
        this.label10 = new Label();
        this.SuspendLayout();

        var anchorLeftRightTop = AnchorStyles.Top |
                                 AnchorStyles.Left |
                                 AnchorStyles.Right;
        //
        // txtBeschaeftigungsBeginn
        //
        this.txtBeschaeftigungsBeginn.Anchor = anchorLeftRightTop;
        this.txtBeschaeftigungsBeginn.Location = new Point(134, 237);
        this.txtBeschaeftigungsBeginn.Name = "txtBeschaeftigungsBeginn";
        this.txtBeschaeftigungsBeginn.ReadOnly = true;
        this.txtBeschaeftigungsBeginn.Size = new Size(327, 20);
        this.txtBeschaeftigungsBeginn.TabIndex = 19;
        //
        // label9
        //
        this.label9.AutoSize = true;
        this.label9.Location = new Point(10, 239);
        this.label9.Name = "label9";
        this.label9.Size = new Size(115, 13);
        this.label9.TabIndex = 18;
        this.label9.Text = "Beschäftigungsbeginn:";
        //
        // txtGeburtsdatum
        //
        this.txtGeburtsdatum.Anchor = anchorLeftRightTop;
        this.txtGeburtsdatum.Location = new Point(134, 186);
        this.txtGeburtsdatum.Name = "txtGeburtsdatum";
        this.txtGeburtsdatum.ReadOnly = true;
        this.txtGeburtsdatum.Size = new Size(327, 20);
        this.txtGeburtsdatum.TabIndex = 15;
        //
        // label8
        //
        this.label8.AutoSize = true;
        this.label8.Location = new Point(10, 189);
        this.label8.Name = "label8";
        this.label8.Size = new Size(76, 13);
        this.label8.TabIndex = 14;
        this.label8.Text = "Geburtsdatum:";
        //
        // txtVorname
        //
        this.txtVorname.Anchor = anchorLeftRightTop;
        this.txtVorname.Location = new Point(134, 161);
        this.txtVorname.Name = "txtVorname";
        this.txtVorname.ReadOnly = true;
        this.txtVorname.Size = new Size(327, 20);
        this.txtVorname.TabIndex = 13;
        //
        // label7
        //
        this.label7.AutoSize = true;
        this.label7.Location = new Point(10, 164);
        this.label7.Name = "label7";
        this.label7.Size = new Size(52, 13);
        this.label7.TabIndex = 12;
        this.label7.Text = "Vorname:";
        //
        // txtVersicherungsNummer
        //
        this.txtVersicherungsNummer.Anchor = anchorLeftRightTop;
        this.txtVersicherungsNummer.Location = new Point(134, 211);
        this.txtVersicherungsNummer.Name = "txtVersicherungsNummer";
        this.txtVersicherungsNummer.ReadOnly = true;
        this.txtVersicherungsNummer.Size = new Size(327, 20);
        this.txtVersicherungsNummer.TabIndex = 17;
        //
        // label6
        //
        this.label6.AutoSize = true;
        this.label6.Location = new Point(10, 214);
        this.label6.Name = "label6";
        this.label6.Size = new Size(114, 13);
        this.label6.TabIndex = 16;
        this.label6.Text = "Versicherungsnummer:";
        //
        // txtName
        //
        this.txtName.Anchor = anchorLeftRightTop;
        this.txtName.Location = new Point(134, 136);
        this.txtName.Name = "txtName";
        this.txtName.ReadOnly = true;
        this.txtName.Size = new Size(327, 20);
        this.txtName.TabIndex = 11;
        //
        // label5
        //
        this.label5.AutoSize = true;
        this.label5.Location = new Point(10, 140);
        this.label5.Name = "label5";
        this.label5.Size = new Size(38, 13);
        this.label5.TabIndex = 10;
        this.label5.Text = "Name:";
        //
        // txtPersonalNummer
        //
        this.txtPersonalNummer.Anchor = anchorLeftRightTop;
        this.txtPersonalNummer.Location = new Point(134, 111);
        this.txtPersonalNummer.Name = "txtPersonalNummer";
        this.txtPersonalNummer.ReadOnly = true;
        this.txtPersonalNummer.Size = new Size(327, 20);
        this.txtPersonalNummer.TabIndex = 9;
        //
        // label4
        //
        this.label4.AutoSize = true;
        this.label4.Location = new Point(10, 114);
        this.label4.Name = "label4";
        this.label4.Size = new Size(88, 13);
        this.label4.TabIndex = 8;
        this.label4.Text = "Personalnummer:";
        //
        // txtArbeitGeber
        //
        this.txtArbeitGeber.Anchor = anchorLeftRightTop;
        this.txtArbeitGeber.Location = new Point(134, 86);
        this.txtArbeitGeber.Name = "txtArbeitGeber";
        this.txtArbeitGeber.ReadOnly = true;
        this.txtArbeitGeber.Size = new Size(327, 20);
        this.txtArbeitGeber.TabIndex = 7;
        //
        // label3
        //
        this.label3.AutoSize = true;
        this.label3.Location = new Point(10, 89);
        this.label3.Name = "label3";
        this.label3.Size = new Size(43, 13);
        this.label3.TabIndex = 6;
        this.label3.Text = "Betrieb:";
        //
        // txtKrankenKasse
        //
        this.txtKrankenKasse.Anchor = anchorLeftRightTop;
        this.txtKrankenKasse.Location = new Point(134, 61);
        this.txtKrankenKasse.Name = "txtKrankenKasse";
        this.txtKrankenKasse.ReadOnly = true;
        this.txtKrankenKasse.Size = new Size(327, 20);
        this.txtKrankenKasse.TabIndex = 5;
        //
        // txtErstellDatum
        //
        this.txtErstellDatum.Anchor = anchorLeftRightTop;
        this.txtErstellDatum.Location = new Point(134, 36);
        this.txtErstellDatum.Name = "txtErstellDatum";
        this.txtErstellDatum.ReadOnly = true;
        this.txtErstellDatum.Size = new Size(327, 20);
        this.txtErstellDatum.TabIndex = 3;
        //
        // label2
        //
        this.label2.AutoSize = true;
        this.label2.Location = new Point(10, 64);
        this.label2.Name = "label2";
        this.label2.Size = new Size(78, 13);
        this.label2.TabIndex = 4;
        this.label2.Text = "Krankenkasse:";
        //
        // label1
        //
        this.label1.AutoSize = true;
        this.label1.Location = new Point(10, 39);
        this.label1.Name = "label1";
        this.label1.Size = new Size(31, 13);
        this.label1.TabIndex = 2;
        this.label1.Text = "Vom:";
        //
        // txtDatei
        //
        this.txtDatei.Anchor = anchorLeftRightTop;
        this.txtDatei.Location = new Point(134, 10);
        this.txtDatei.Name = "txtDatei";
        this.txtDatei.ReadOnly = true;
        this.txtDatei.Size = new Size(327, 20);
        this.txtDatei.TabIndex = 1;
        //
        // lblId
        //
        this.lblId.AutoSize = true;
        this.lblId.Location = new Point(10, 14);
        this.lblId.Name = "lblId";
        this.lblId.Size = new Size(35, 13);
        this.lblId.TabIndex = 0;
        this.lblId.Text = "Datei:";
        //
        // cmdOk
        //
        this.cmdOk.Anchor = AnchorStyles.Bottom |
                            AnchorStyles.Right;
        this.cmdOk.DialogResult = DialogResult.Cancel;
        this.cmdOk.Location = new Point(376, 299);
        this.cmdOk.Name = "cmdOk";
        this.cmdOk.Size = new Size(85, 26);
        this.cmdOk.TabIndex = 22;
        this.cmdOk.Text = "OK";
        this.cmdOk.UseVisualStyleBackColor = true;
        this.cmdOk.Click += cmdOk_Click;
        //
        // txtPruefErgebnis
        //
        this.txtPruefErgebnis.Anchor = anchorLeftRightTop;
        this.txtPruefErgebnis.Location = new Point(134, 263);
        this.txtPruefErgebnis.Name = "txtPruefErgebnis";
        this.txtPruefErgebnis.ReadOnly = true;
        this.txtPruefErgebnis.Size = new Size(327, 20);
        this.txtPruefErgebnis.TabIndex = 21;
        //
        // label10
        //
        this.label10.AutoSize = true;
        this.label10.Location = new Point(10, 265);
        this.label10.Name = "label10";
        this.label10.Size = new Size(69, 13);
        this.label10.TabIndex = 20;
        this.label10.Text = "Prüfergebnis:";
        //
        // VersicherungsNummernDetailsForm
        //
        this.AcceptButton = this.cmdOk;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.CancelButton = this.cmdOk;
        this.ClientSize = new Size(471, 335);
        this.Controls.Add(this.txtPruefErgebnis);
        this.Controls.Add(this.label10);
        this.Controls.Add(this.txtBeschaeftigungsBeginn);
        this.Controls.Add(this.label9);
        this.Controls.Add(this.txtGeburtsdatum);
        this.Controls.Add(this.label8);
        this.Controls.Add(this.txtVorname);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.txtVersicherungsNummer);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.txtName);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.txtPersonalNummer);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.txtArbeitGeber);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.txtKrankenKasse);
        this.Controls.Add(this.txtErstellDatum);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.txtDatei);
        this.Controls.Add(this.lblId);
        this.Controls.Add(this.cmdOk);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "VersicherungsNummernDetailsForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Rückgemeldete Versicherungsnummer";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
