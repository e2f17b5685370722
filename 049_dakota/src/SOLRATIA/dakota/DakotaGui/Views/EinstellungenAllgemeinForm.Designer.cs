using System;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class EinstellungenAllgemeinForm : Form
{
    /// <summary>
    ///     Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    private readonly System.EventHandler _controlValueChanged;
    private bool _disableEvent;
    private FormularHelper FormularHelper { get; }
    private Helper.Helper Helper { get; }

    #region Windows Form-Designer generierter Code

    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="helper"></param>
    /// <param name="formularHelper"></param>
    /// <param name="controlValueChanged"></param>
    public EinstellungenAllgemeinForm(
        Helper.Helper helper,
        FormularHelper formularHelper,
        System.EventHandler controlValueChanged)
    {
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(controlValueChanged);
        Helper = helper;
        FormularHelper = formularHelper;
        _controlValueChanged = controlValueChanged;
        // Erforderlich für die Unterstützung des Windows Form-Designer
        InitializeComponent();

        // Zeichensatz des Systems setzen
        FormularHelper.SystemZeichenSatzSetzen(this);
        // NumericUpDown der Nachrichtenverwaltung initialisieren.
        udKurzprotokollMaximaleAnzahl.Increment = 250;
        udKurzprotokollRestAnzahl.Increment = 250;
        // Sichtbarkeit für einige Controls in Bezug auf das Verzeichnis für IMG-Dateien.
        var istImg = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.LE;
        lblImgTitel.Visible = istImg;
        lblImgVerzeichnis.Visible = istImg;
        txtImgVerzeichnis.Visible = istImg;
        cmdImgVerzeichnis.Visible = istImg;
    }

    #region Ereignisse

    #endregion

    private void chkKurzprotokollBegrenzen_CheckStateChanged(object? sender, EventArgs? e)
    {
        // Controls aktivieren bzw. deaktivieren
        lblKurzProtokoll1.Enabled = chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
        udKurzprotokollMaximaleAnzahl.Enabled = chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
        lblKurzProtokoll2.Enabled = chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
        udKurzprotokollRestAnzahl.Enabled = chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
        lblKurzProtokoll3.Enabled = chkKurzprotokollBegrenzen.CheckState == CheckState.Checked;
        // Den Status ändern
        _controlValueChanged(sender, e);
    }

    private void cmdImgVerzeichnis_Click(object? sender, EventArgs? e)
    {
        var rootFolder = DakotaGui.GetRootFolder();
        FormularHelper.FolderBrowser(this, "Bitte wählen Sie das Ausgabeverzeichnis aus.", txtImgVerzeichnis,
            rootFolder);
    }

    private void ControlValueChanged(object? sender, EventArgs? e)
    {
        _controlValueChanged(sender, e);
    }

    /// <summary>
    /// Das Control setzt den Focus im Form, nachdem es aktiviert wurde.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EinstellungenAllgemeinForm_Enter(object? sender, EventArgs? e)
    {
        FormularHelper.SelectFirstEnabledControl(this);
    }

    /// <summary>
    /// Der Hilfe aufrufen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void EinstellungenAllgemeinForm_HelpRequested(object? sender, HelpEventArgs? hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1170);
    }

    private void EinstellungenAllgemeinForm_Load(object? sender, EventArgs? e)
    {
        // Ereignisse setzen.
        udTage.GotFocus += delegate(object? _, EventArgs? _) { FormularHelper.SelectText(udTage, true); };
        udKurzprotokollMaximaleAnzahl.GotFocus +=
            delegate(object? _, EventArgs? _) { FormularHelper.SelectText(udKurzprotokollMaximaleAnzahl, true); };
        udKurzprotokollRestAnzahl.GotFocus +=
            delegate(object? _, EventArgs? _) { FormularHelper.SelectText(udKurzprotokollRestAnzahl, true); };

        FormularHelper.SelectFirstEnabledControl(this);
    }

    private void txtImgVerzeichnis_TextChanged(object? sender, EventArgs? e)
    {
        if (_disableEvent)
        {
            return;
        }

        ControlValueChanged(sender, e);
    }

    private void udKurzprotokollMaximaleAnzahl_ValueChanged(object? sender, EventArgs? e)
    {
        if (_disableEvent)
        {
            return;
        }

        if (udKurzprotokollRestAnzahl.Value + 250 > udKurzprotokollMaximaleAnzahl.Value)
        {
            _disableEvent = true;
            udKurzprotokollRestAnzahl.Value = udKurzprotokollMaximaleAnzahl.Value - 250;
            _disableEvent = false;
        }

        // Die Daten ändern.
        ControlValueChanged(sender, e);
    }

    private void udKurzprotokollRestAnzahl_ValueChanged(object? sender, EventArgs? e)
    {
        if (_disableEvent)
        {
            return;
        }

        if (udKurzprotokollRestAnzahl.Value + 250 > udKurzprotokollMaximaleAnzahl.Value)
        {
            _disableEvent = true;
            udKurzprotokollMaximaleAnzahl.Value = udKurzprotokollRestAnzahl.Value + 250;
            _disableEvent = false;
        }

        // Die Daten ändern.
        ControlValueChanged(sender, e);
    }

    private void udTage_ValueChanged(object? sender, EventArgs? e)
    {
        lblTage2.Text = Helper.GetSingularPlural((long)udTage.Value, "Tag", "Tage") + @" vor dem Ablauf des Zertifikates anzeigen";
        ControlValueChanged(sender, e);
    }

    /// <summary>
    ///     Die verwendeten Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    ///     Erforderliche Methode für die Designerunterstützung.
    ///     Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
        this.chkVerzeichnisAusgabe = new System.Windows.Forms.CheckBox();
        this.udTage = new System.Windows.Forms.NumericUpDown();
        this.label11 = new System.Windows.Forms.Label();
        this.lblTage2 = new System.Windows.Forms.Label();
        this.c1SuperLabel1 = new C1.Win.SuperTooltip.C1SuperLabel();
        this.c1SuperLabel3 = new C1.Win.SuperTooltip.C1SuperLabel();
        this.lblKurzProtokoll1 = new System.Windows.Forms.Label();
        this.udKurzprotokollRestAnzahl = new System.Windows.Forms.NumericUpDown();
        this.lblKurzProtokoll2 = new System.Windows.Forms.Label();
        this.udKurzprotokollMaximaleAnzahl = new System.Windows.Forms.NumericUpDown();
        this.lblKurzProtokoll3 = new System.Windows.Forms.Label();
        this.chkKurzprotokollBegrenzen = new System.Windows.Forms.CheckBox();
        this.cmdImgVerzeichnis = new System.Windows.Forms.Button();
        this.txtImgVerzeichnis = new System.Windows.Forms.TextBox();
        this.lblImgVerzeichnis = new System.Windows.Forms.Label();
        this.lblImgTitel = new C1.Win.SuperTooltip.C1SuperLabel();
        ((System.ComponentModel.ISupportInitialize)(this.udTage)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollRestAnzahl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollMaximaleAnzahl)).BeginInit();
        this.SuspendLayout();
        // chkVerzeichnisAusgabe
        this.chkVerzeichnisAusgabe.AutoSize = true;
        this.chkVerzeichnisAusgabe.Location = new System.Drawing.Point(16, 41);
        this.chkVerzeichnisAusgabe.Name = "chkVerzeichnisAusgabe";
        this.chkVerzeichnisAusgabe.Size = new System.Drawing.Size(396, 19);
        this.chkVerzeichnisAusgabe.TabIndex = 3;
        this.chkVerzeichnisAusgabe.Text = "An&zeigen der Informationsdatei, wenn eine Nachricht erstellt wurde.";
        this.chkVerzeichnisAusgabe.UseVisualStyleBackColor = true;
        this.chkVerzeichnisAusgabe.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
        // udTage
        this.udTage.Location = new System.Drawing.Point(76, 103);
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
        this.udTage.TabIndex = 6;
        this.udTage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
        // label11
        this.label11.AutoSize = true;
        this.label11.Location = new System.Drawing.Point(16, 107);
        this.label11.Name = "label11";
        this.label11.Size = new System.Drawing.Size(60, 15);
        this.label11.TabIndex = 5;
        this.label11.Text = "&Warnung:";
        // lblTage2
        this.lblTage2.AutoSize = true;
        this.lblTage2.Location = new System.Drawing.Point(122, 107);
        this.lblTage2.Name = "lblTage2";
        this.lblTage2.Size = new System.Drawing.Size(258, 15);
        this.lblTage2.TabIndex = 7;
        this.lblTage2.Text = "Tage vor dem Ablauf des Zertifikates anzeigen";
        // c1SuperLabel1
        this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
        this.c1SuperLabel1.Location = new System.Drawing.Point(12, 12);
        this.c1SuperLabel1.Name = "c1SuperLabel1";
        this.c1SuperLabel1.Size = new System.Drawing.Size(442, 23);
        this.c1SuperLabel1.TabIndex = 2;
        this.c1SuperLabel1.Text = "<b>Einstellungen für die Verzeichnisausgabe</b>";
        this.c1SuperLabel1.UseMnemonic = true;
        // c1SuperLabel3
        this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
        this.c1SuperLabel3.Location = new System.Drawing.Point(12, 74);
        this.c1SuperLabel3.Name = "c1SuperLabel3";
        this.c1SuperLabel3.Size = new System.Drawing.Size(442, 23);
        this.c1SuperLabel3.TabIndex = 4;
        this.c1SuperLabel3.Text = "<b>Sonstige Einstellungen</b>";
        this.c1SuperLabel3.UseMnemonic = true;
        // lblKurzProtokoll1
        this.lblKurzProtokoll1.AutoSize = true;
        this.lblKurzProtokoll1.Location = new System.Drawing.Point(35, 166);
        this.lblKurzProtokoll1.Name = "lblKurzProtokoll1";
        this.lblKurzProtokoll1.Size = new System.Drawing.Size(27, 15);
        this.lblKurzProtokoll1.TabIndex = 10;
        this.lblKurzProtokoll1.Text = "Auf ";
        // udKurzprotokollRestAnzahl
        this.udKurzprotokollRestAnzahl.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
        this.udKurzprotokollRestAnzahl.Location = new System.Drawing.Point(59, 162);
        this.udKurzprotokollRestAnzahl.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
        this.udKurzprotokollRestAnzahl.Minimum = new decimal(new int[] {
            250,
            0,
            0,
            0});
        this.udKurzprotokollRestAnzahl.Name = "udKurzprotokollRestAnzahl";
        this.udKurzprotokollRestAnzahl.Size = new System.Drawing.Size(48, 20);
        this.udKurzprotokollRestAnzahl.TabIndex = 11;
        this.udKurzprotokollRestAnzahl.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
        this.udKurzprotokollRestAnzahl.ValueChanged += new System.EventHandler(this.udKurzprotokollRestAnzahl_ValueChanged);
        // lblKurzProtokoll2
        this.lblKurzProtokoll2.AutoSize = true;
        this.lblKurzProtokoll2.Location = new System.Drawing.Point(109, 166);
        this.lblKurzProtokoll2.Name = "lblKurzProtokoll2";
        this.lblKurzProtokoll2.Size = new System.Drawing.Size(214, 15);
        this.lblKurzProtokoll2.TabIndex = 12;
        this.lblKurzProtokoll2.Text = "Einträge kürzen, wenn die Anzahl von ";
        // udKurzprotokollMaximaleAnzahl
        this.udKurzprotokollMaximaleAnzahl.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
        this.udKurzprotokollMaximaleAnzahl.Location = new System.Drawing.Point(300, 162);
        this.udKurzprotokollMaximaleAnzahl.Maximum = new decimal(new int[] {
            5250,
            0,
            0,
            0});
        this.udKurzprotokollMaximaleAnzahl.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
        this.udKurzprotokollMaximaleAnzahl.Name = "udKurzprotokollMaximaleAnzahl";
        this.udKurzprotokollMaximaleAnzahl.Size = new System.Drawing.Size(48, 20);
        this.udKurzprotokollMaximaleAnzahl.TabIndex = 13;
        this.udKurzprotokollMaximaleAnzahl.Value = new decimal(new int[] {
            750,
            0,
            0,
            0});
        this.udKurzprotokollMaximaleAnzahl.ValueChanged += new System.EventHandler(this.udKurzprotokollMaximaleAnzahl_ValueChanged);
        // lblKurzProtokoll3
        this.lblKurzProtokoll3.AutoSize = true;
        this.lblKurzProtokoll3.Location = new System.Drawing.Point(354, 166);
        this.lblKurzProtokoll3.Name = "lblKurzProtokoll3";
        this.lblKurzProtokoll3.Size = new System.Drawing.Size(163, 15);
        this.lblKurzProtokoll3.TabIndex = 14;
        this.lblKurzProtokoll3.Text = "Einträgen überschritten wird.";
        // chkKurzprotokollBegrenzen
        this.chkKurzprotokollBegrenzen.AutoSize = true;
        this.chkKurzprotokollBegrenzen.Location = new System.Drawing.Point(16, 135);
        this.chkKurzprotokollBegrenzen.Name = "chkKurzprotokollBegrenzen";
        this.chkKurzprotokollBegrenzen.Size = new System.Drawing.Size(163, 19);
        this.chkKurzprotokollBegrenzen.TabIndex = 9;
        this.chkKurzprotokollBegrenzen.Text = "Kurz&protokoll begrenzen";
        this.chkKurzprotokollBegrenzen.UseVisualStyleBackColor = true;
        this.chkKurzprotokollBegrenzen.CheckStateChanged += new System.EventHandler(this.chkKurzprotokollBegrenzen_CheckStateChanged);
        // cmdImgVerzeichnis
        this.cmdImgVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdImgVerzeichnis.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.dateiOeffnenKlein;
        this.cmdImgVerzeichnis.Location = new System.Drawing.Point(492, 227);
        this.cmdImgVerzeichnis.Name = "cmdImgVerzeichnis";
        this.cmdImgVerzeichnis.Size = new System.Drawing.Size(26, 26);
        this.cmdImgVerzeichnis.TabIndex = 18;
        this.cmdImgVerzeichnis.UseVisualStyleBackColor = true;
        this.cmdImgVerzeichnis.Click += new System.EventHandler(this.cmdImgVerzeichnis_Click);
        // txtImgVerzeichnis
        this.txtImgVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.txtImgVerzeichnis.Location = new System.Drawing.Point(129, 230);
        this.txtImgVerzeichnis.Name = "txtImgVerzeichnis";
        this.txtImgVerzeichnis.Size = new System.Drawing.Size(357, 20);
        this.txtImgVerzeichnis.TabIndex = 17;
        this.txtImgVerzeichnis.TextChanged += new System.EventHandler(this.txtImgVerzeichnis_TextChanged);
        // lblImgVerzeichnis
        this.lblImgVerzeichnis.AutoSize = true;
        this.lblImgVerzeichnis.Location = new System.Drawing.Point(18, 233);
        this.lblImgVerzeichnis.Name = "lblImgVerzeichnis";
        this.lblImgVerzeichnis.Size = new System.Drawing.Size(119, 15);
        this.lblImgVerzeichnis.TabIndex = 16;
        this.lblImgVerzeichnis.Text = "Ausgabe&verzeichnis:";
        // lblImgTitel
        this.lblImgTitel.BackColor = System.Drawing.Color.Transparent;
        this.lblImgTitel.Location = new System.Drawing.Point(16, 201);
        this.lblImgTitel.Name = "lblImgTitel";
        this.lblImgTitel.Size = new System.Drawing.Size(442, 23);
        this.lblImgTitel.TabIndex = 15;
        this.lblImgTitel.Text = "<b>Einstellungen für IMG-Dateien</b>";
        this.lblImgTitel.UseMnemonic = true;
        // EinstellungenAllgemeinForm
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(523, 275);
        this.Controls.Add(this.lblImgTitel);
        this.Controls.Add(this.cmdImgVerzeichnis);
        this.Controls.Add(this.txtImgVerzeichnis);
        this.Controls.Add(this.lblImgVerzeichnis);
        this.Controls.Add(this.chkKurzprotokollBegrenzen);
        this.Controls.Add(this.lblKurzProtokoll3);
        this.Controls.Add(this.udKurzprotokollMaximaleAnzahl);
        this.Controls.Add(this.lblKurzProtokoll2);
        this.Controls.Add(this.udKurzprotokollRestAnzahl);
        this.Controls.Add(this.lblKurzProtokoll1);
        this.Controls.Add(this.c1SuperLabel3);
        this.Controls.Add(this.c1SuperLabel1);
        this.Controls.Add(this.udTage);
        this.Controls.Add(this.label11);
        this.Controls.Add(this.lblTage2);
        this.Controls.Add(this.chkVerzeichnisAusgabe);
        this.Name = "EinstellungenAllgemeinForm";
        this.Text = "EinstellungenAllgemeinForm";
        this.Load += new System.EventHandler(this.EinstellungenAllgemeinForm_Load);
        this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenAllgemeinForm_HelpRequested);
        this.Enter += new System.EventHandler(this.EinstellungenAllgemeinForm_Enter);
        ((System.ComponentModel.ISupportInitialize)(this.udTage)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollRestAnzahl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.udKurzprotokollMaximaleAnzahl)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    public System.Windows.Forms.CheckBox chkVerzeichnisAusgabe;
    public System.Windows.Forms.NumericUpDown udTage;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label lblTage2;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel1;
    private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel3;
    public System.Windows.Forms.Label lblKurzProtokoll1;
    public System.Windows.Forms.NumericUpDown udKurzprotokollRestAnzahl;
    public System.Windows.Forms.Label lblKurzProtokoll2;
    public System.Windows.Forms.NumericUpDown udKurzprotokollMaximaleAnzahl;
    public System.Windows.Forms.Label lblKurzProtokoll3;
    public System.Windows.Forms.CheckBox chkKurzprotokollBegrenzen;
    private System.Windows.Forms.Button cmdImgVerzeichnis;
    public System.Windows.Forms.TextBox txtImgVerzeichnis;
    private System.Windows.Forms.Label lblImgVerzeichnis;
    private C1.Win.SuperTooltip.C1SuperLabel lblImgTitel;
}
