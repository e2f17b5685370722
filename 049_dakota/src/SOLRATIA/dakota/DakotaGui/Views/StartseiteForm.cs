/*
 * Builds the start window of the GUI. It shows the active certificate, the date of the last
 * master-data update and the state of the master-data server, and hands button and logo clicks to
 * DakotaGui.MenueSteuerung. The constructor checks its dependencies and builds the controls. The
 * labels are filled only when the Shown event fires, from FunktionenCore's global configuration
 * and from StammdatenServices. A Paint handler draws a thin gray divider to the right of the logo
 * column.
 */
namespace SOLRATIA.dakota.DakotaGui.Views;

using System.ComponentModel;
using System.Drawing;
using C1.Win.Input;
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public class StartseiteForm : Form
{
    /// <summary>
    ///     Erforderliche Designervariable.
    /// </summary>
    private IContainer components = null;

    public C1PictureBox picSolratia;

    public Label lblLetztesStammdatenUpdate;

    private Label label1;

    public LinkLabel lblAktivesZertifikat;

    private C1Button cmdBeenden;

    public C1PictureBox picDakota;

    private Label label2;

    public C1Button cmdVerarbeiten;

    private ToolTip toolTip1;
    /// <summary>
    /// A C1SuperLabel rather than a plain Label, because Shown assigns it text containing &lt;b&gt;
    /// markup.
    /// </summary>
    private C1SuperLabel lblHinweisNeueStammdaten;
    public Label lblInfoStammdatenServer;

    public StartseiteForm(
        IServiceProvider serviceProvider,
        DakotaGui dakotaGui,
        StammdatenServices stammdatenServices,
        Variante variante)
    {
        // All four arguments are checked before any property is assigned, so a null argument
        // leaves no half-built form.
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(dakotaGui);
        ArgumentNullException.ThrowIfNull(stammdatenServices);
        ArgumentNullException.ThrowIfNull(variante);

        this.ServiceProvider = serviceProvider;
        this.Gui = dakotaGui;
        this.StammdatenServices = stammdatenServices;
        // GetRequiredService throws if FormularHelper is not registered, so the form cannot be
        // created without it.
        this.FormularHelper = serviceProvider.GetRequiredService<FormularHelper>();

        this.FormularHelper.SystemZeichenSatzSetzen(this);

        this.InitializeComponent();

        this.SetVarianteIcon(variante);
    }

    /// <summary>
    ///     Zugriff auf den FormularHelper.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    ///     Zugriff auf die DakotaGui.
    /// </summary>
    private DakotaGui Gui { get; }

    /// <summary>
    ///     Zugriff auf die Logging-Komponente.
    /// </summary>
    private ILogger<StartseiteForm> Logger => this.ServiceProvider.GetRequiredService<ILogger<StartseiteForm>>();

    /// <summary>
    ///     Zugriff auf den ServiceProvider.
    /// </summary>
    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    ///     Zugriff auf die StammdatenServices.
    /// </summary>
    private StammdatenServices StammdatenServices { get; }

    /// <summary>
    /// Each click handler only forwards a MenueSelection value to DakotaGui; what happens next is
    /// decided there.
    /// </summary>
    private void cmdBeenden_Click(object sender, EventArgs e)
    {
        this.Gui.MenueSteuerung(MenueSelection.Beenden);
    }

    private void cmdVerarbeiten_Click(object sender, EventArgs e)
    {
        this.Gui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
    }

    /// <summary>
    /// Builds three points, from (left, top) down to (left, top + height) and then right by width.
    /// With the Paint call's values this gives (154, 0), (154, Height) and (155, Height).
    /// </summary>
    private void DrawLShapeLine(Graphics g, int intMarginLeft, int intMarginTop, int intWidth, int intHeight)
    {
        int marginLeft = intMarginLeft;
        int marginTop = intMarginTop;
        int scaleWidth = intWidth;
        int scaleHeight = intHeight;

        Point[] lShape =
        {
            new(marginLeft, marginTop), new(marginLeft, scaleHeight + marginTop),
            new(marginLeft + scaleWidth, marginTop + scaleHeight)
        };

        // The pen is disposed right after drawing, so a new one is created on each repaint.
        using (Pen blackPen = new(Color.Gray) { Width = 1 })
        {
            g.DrawLines(blackPen, lShape);
        }
    }

    /// <summary>
    /// With no active certificate, the click only logs an error and opens no dialog.
    /// </summary>
    private void lblAktivesZertifikat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
        {
            this.Logger.LogError("Es ist kein aktives Zertifikat konfiguriert.");
            return;
        }

        CryptServices crypt = this.ServiceProvider.GetRequiredService<CryptServices>();

        ZertifikatEinzelnForm zertifikatEinzelnForm = new ZertifikatEinzelnForm(this.ServiceProvider, FunktionenCore.ProgrammArgumente.Variante, crypt, this.ServiceProvider.GetRequiredService<IMessageBoxService>(), this.FormularHelper);

        zertifikatEinzelnForm.Zertifikat = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

        // Zertifikat mit Detail-Info anzeigen
        using (zertifikatEinzelnForm)
        {
            // The label takes the name returned through the out parameter only when the dialog
            // ends with OK; otherwise it keeps its text. The using block disposes the dialog
            // either way.
            if (zertifikatEinzelnForm.ZeigeEinzelnesZertifikatAn(this, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, out string bezeichnung) == DialogResult.OK)
            {
                this.lblAktivesZertifikat.Text = bezeichnung;
            }
        }
    }

    private void picSolratia_Click(object sender, EventArgs e)
    {
        this.Gui.MenueSteuerung(MenueSelection.ProgrammInformation);
    }

    private void StartseiteForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
        this.FormularHelper.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1100);
    }

    private void StartseiteForm_Paint(object sender, PaintEventArgs e)
    {
        // The x position mirrors the logo's left margin on its right side: 12 + 130 + 12 = 154
        // with the designer values. The line runs from the top over the form's full Height.
        this.DrawLShapeLine(e.Graphics, this.picSolratia.Left + this.picSolratia.Width + this.picSolratia.Left, 0, 1, this.Height);
    }

    /// <summary>
    /// All labels are filled here rather than in the constructor, so their designer texts, such as
    /// "TestZert", are always replaced before the user sees them.
    /// </summary>
    private void StartseiteForm_Shown(object sender, EventArgs e)
    {
        // Aktives Zertifikat anzeigen
        this.lblAktivesZertifikat.Text = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Bezeichnung;

        // Datum des letzten Stammdatenupdates anzeigen
        this.lblLetztesStammdatenUpdate.Text = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm == null
            ? $"Stammdatenupdate wurde noch nie ausgeführt!"
            : $"Stammdatenupdate zuletzt ausgeführt am: {FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm:dd.MM.yyyy}";

        // Hinweis auf neue Stammdaten nur anzeigen, wenn für den Stammdaten-Server die Stufe für das Update geprüft wurde und Update zurückgeliefert hat
        this.lblHinweisNeueStammdaten.Visible = false;
        // The hint is hidden first and shown only when a server response exists and reports
        // UpdateVorhanden. A null response or any other result keeps it hidden.
        if (FunktionenCore.StammdatenServerResponse != null && FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateVorhanden)
        {
            this.lblHinweisNeueStammdaten.Visible = true;
            this.lblHinweisNeueStammdaten.Text = "<b>Auf dem Stammdaten-Server sind neue Stammdaten verfügbar!</b>";
        }

        // Info zu letzter Verbindung mit und erfolgreichem Aufruf des Stammdaten-Servers anzeigen
        this.lblInfoStammdatenServer.Visible = false;
        // A null time of the last successful attempt means no date is known, so the label stays
        // hidden.
        if (this.StammdatenServices.StammdatenServerAnbindung.LetzterErfolgreicherVersuch != null)
        {
            this.lblInfoStammdatenServer.Visible = true;
            this.lblInfoStammdatenServer.Text = $"Letzte erfolgreiche Verbindung mit dem Stammdaten-Server am: {this.StammdatenServices.StammdatenServerAnbindung.LetzterErfolgreicherVersuch:dd.MM.yyyy}";
        }

        // ggf. Hinweise zeigen
        this.Gui.ZeigeHinweiseAn();
    }

    /// <summary>
    /// The components container owns toolTip1, because it was created with this.components. The
    /// child controls are disposed by base.Dispose through the Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-generated layout. The C1 controls are bracketed by BeginInit and EndInit.
    /// AcceptButton makes Enter trigger cmdVerarbeiten. The Shown, HelpRequested and Paint handlers
    /// are attached at the end.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.lblLetztesStammdatenUpdate = new Label();
        this.label1 = new Label();
        this.lblAktivesZertifikat = new LinkLabel();
        this.label2 = new Label();
        this.picSolratia = new C1PictureBox();
        this.cmdVerarbeiten = new C1Button();
        this.cmdBeenden = new C1Button();
        this.picDakota = new C1PictureBox();
        this.toolTip1 = new ToolTip(this.components);
        this.lblHinweisNeueStammdaten = new C1SuperLabel();
        this.lblInfoStammdatenServer = new Label();
        ((System.ComponentModel.ISupportInitialize)this.picSolratia).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.cmdVerarbeiten).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.cmdBeenden).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.picDakota).BeginInit();
        this.SuspendLayout();
        // 
        // lblLetztesStammdatenUpdate
        // 
        this.lblLetztesStammdatenUpdate.AutoSize = true;
        this.lblLetztesStammdatenUpdate.Location = new Point(218, 192);
        this.lblLetztesStammdatenUpdate.Name = "lblLetztesStammdatenUpdate";
        this.lblLetztesStammdatenUpdate.Size = new Size(161, 15);
        this.lblLetztesStammdatenUpdate.TabIndex = 20;
        this.lblLetztesStammdatenUpdate.Text = "Letztes Stammdatenupdate:";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new Point(218, 160);
        this.label1.Name = "label1";
        this.label1.Size = new Size(96, 15);
        this.label1.TabIndex = 19;
        this.label1.Text = "Aktives Zertifikat:";
        // 
        // lblAktivesZertifikat
        // 
        this.lblAktivesZertifikat.AutoSize = true;
        this.lblAktivesZertifikat.Location = new Point(313, 160);
        this.lblAktivesZertifikat.Name = "lblAktivesZertifikat";
        this.lblAktivesZertifikat.Size = new Size(51, 15);
        this.lblAktivesZertifikat.TabIndex = 18;
        this.lblAktivesZertifikat.TabStop = true;
        this.lblAktivesZertifikat.Text = "TestZert";
        this.toolTip1.SetToolTip(this.lblAktivesZertifikat, "Die Eigenschaften des aktiven Zertifikats anzeigen.");
        this.lblAktivesZertifikat.LinkClicked += this.lblAktivesZertifikat_LinkClicked;
        // 
        // label2
        // 
        this.label2.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        this.label2.AutoSize = true;
        this.label2.Location = new Point(12, 231);
        this.label2.Name = "label2";
        this.label2.Size = new Size(91, 15);
        this.label2.TabIndex = 21;
        this.label2.Text = "Ein Produkt der";
        // 
        // picSolratia
        // 
        this.picSolratia.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        this.picSolratia.Cursor = Cursors.Hand;
        this.picSolratia.Image = Resources.solratia_logo;
        this.picSolratia.Location = new Point(12, 246);
        this.picSolratia.Name = "picSolratia";
        this.picSolratia.Size = new Size(130, 57);
        this.picSolratia.SizeMode = PictureBoxSizeMode.Zoom;
        this.picSolratia.TabIndex = 15;
        this.picSolratia.TabStop = false;
        this.toolTip1.SetToolTip(this.picSolratia, "Die Programminformation anzeigen.");
        this.picSolratia.Click += this.picSolratia_Click;
        // 
        // cmdVerarbeiten
        // 
        this.cmdVerarbeiten.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        this.cmdVerarbeiten.Image = Resources.datenVerarbeitenKlein;
        this.cmdVerarbeiten.ImageAlign = ContentAlignment.MiddleLeft;
        this.cmdVerarbeiten.Location = new Point(221, 279);
        this.cmdVerarbeiten.Name = "cmdVerarbeiten";
        this.cmdVerarbeiten.Size = new Size(129, 28);
        this.cmdVerarbeiten.TabIndex = 17;
        this.cmdVerarbeiten.Text = "     Daten &verarbeiten...";
        this.toolTip1.SetToolTip(this.cmdVerarbeiten, "Die Daten verarbeiten.");
        this.cmdVerarbeiten.Click += this.cmdVerarbeiten_Click;
        // 
        // cmdBeenden
        // 
        this.cmdBeenden.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
        this.cmdBeenden.Image = Resources.beendenKlein;
        this.cmdBeenden.ImageAlign = ContentAlignment.MiddleLeft;
        this.cmdBeenden.Location = new Point(530, 279);
        this.cmdBeenden.Name = "cmdBeenden";
        this.cmdBeenden.Size = new Size(129, 28);
        this.cmdBeenden.TabIndex = 16;
        this.cmdBeenden.Text = "&Beenden";
        this.toolTip1.SetToolTip(this.cmdBeenden, "Das Programm beenden.");
        this.cmdBeenden.Click += this.cmdBeenden_Click;
        // 
        // picDakota
        // 
        this.picDakota.Image = Resources.solratia_ag;
        this.picDakota.Location = new Point(221, 10);
        this.picDakota.Name = "picDakota";
        this.picDakota.Size = new Size(438, 132);
        this.picDakota.SizeMode = PictureBoxSizeMode.StretchImage;
        this.picDakota.TabIndex = 14;
        this.picDakota.TabStop = false;
        // 
        // toolTip1
        // 
        this.toolTip1.AutoPopDelay = 10000;
        this.toolTip1.InitialDelay = 500;
        this.toolTip1.IsBalloon = true;
        this.toolTip1.ReshowDelay = 100;
        this.toolTip1.ShowAlways = true;
        this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
        this.toolTip1.ToolTipTitle = "Hilfe";
        // 
        // lblHinweisNeueStammdaten
        // 
        this.lblHinweisNeueStammdaten.AutoSize = true;
        this.lblHinweisNeueStammdaten.BackColor = Color.Transparent;
        this.lblHinweisNeueStammdaten.ForeColor = SystemColors.ControlText;
        this.lblHinweisNeueStammdaten.Location = new Point(218, 216);
        this.lblHinweisNeueStammdaten.Name = "lblHinweisNeueStammdaten";
        this.lblHinweisNeueStammdaten.Size = new Size(167, 21);
        this.lblHinweisNeueStammdaten.TabIndex = 22;
        this.lblHinweisNeueStammdaten.Text = "Neue Stammdaten verfügbar!";
        this.lblHinweisNeueStammdaten.UseMnemonic = true;
        this.lblHinweisNeueStammdaten.Visible = false;
        // 
        // lblInfoStammdatenServer
        // 
        this.lblInfoStammdatenServer.AutoSize = true;
        this.lblInfoStammdatenServer.Location = new Point(218, 248);
        this.lblInfoStammdatenServer.Name = "lblInfoStammdatenServer";
        this.lblInfoStammdatenServer.Size = new Size(359, 15);
        this.lblInfoStammdatenServer.TabIndex = 23;
        this.lblInfoStammdatenServer.Text = "Letzte erfolgreiche Verbindung mit dem Stammdaten-Server am:";
        // 
        // StartseiteForm
        // 
        this.AcceptButton = this.cmdVerarbeiten;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.AutoScroll = true;
        this.BackColor = Color.White;
        this.ClientSize = new Size(695, 321);
        this.Controls.Add(this.lblInfoStammdatenServer);
        this.Controls.Add(this.lblHinweisNeueStammdaten);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.picSolratia);
        this.Controls.Add(this.lblLetztesStammdatenUpdate);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.lblAktivesZertifikat);
        this.Controls.Add(this.cmdVerarbeiten);
        this.Controls.Add(this.cmdBeenden);
        this.Controls.Add(this.picDakota);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Name = "StartseiteForm";
        this.Text = "Startseite";
        this.Shown += this.StartseiteForm_Shown;
        this.HelpRequested += this.StartseiteForm_HelpRequested;
        this.Paint += this.StartseiteForm_Paint;
        ((System.ComponentModel.ISupportInitialize)this.picSolratia).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.cmdVerarbeiten).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.cmdBeenden).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.picDakota).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

}
