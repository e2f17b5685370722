/*
 * Shows a dialog where the user enters a password twice, picks or writes a security question,
 * answers it and chooses whether to print the entered data. The constructor checks its arguments,
 * builds the controls, then applies the shared font and the variant's icon. Load wires the input
 * behaviour: text selection on focus, a character filter on txtKennwort, the question toggle and
 * tooltips. Shown then focuses the first enabled control. DialogModus only decides whether a
 * rejected keystroke also shows a warning tooltip.
 */
using System.ComponentModel;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Summary description for AntragKennwort.
/// </summary>
public class AntragKennwortForm : Form
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AntragKennwortForm"/> class. 
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public AntragKennwortForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        // Both arguments are checked before any state is set; variante is only used for the icon.
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        // Stored before the helper calls below, which run after InitializeComponent so the
        // controls they act on already exist.
        FormularHelper = formularHelper;

        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // Setzt den globalen Schriftsatz
        FormularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Hidden keeps the designer from writing this property into InitializeComponent. The getter is
    /// private and is read only by KeyPressKennwortKonform; it defaults to false.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DialogModus
    { private get; set; }

    private FormularHelper FormularHelper { get; }

    private void AntragKennwortForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        // Opens help topic 1045 in the shared help file when the user requests help, such as by
        // pressing F1.
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1045);
    }

    private void AntragKennwortForm_Load(object sender, EventArgs e)
    {
        // Markieren des Eingabetextes bei Aufruf der Eingabebox
        txtKennwort.GotFocus += (_, _) => { FormularHelper.SelectText(txtKennwort, true); };

        // Bei nicht zugelassenen Zeichen wird das Zeichen unterdrückt
        txtKennwort.KeyPress += KeyPressKennwortKonform;

        // SelectionChangeCommitted fires only when the user commits a choice, not when
        // SelectedIndex is set in code.
        cboSicherheitsfrage.SelectionChangeCommitted += CboSicherheitsfrageSelectionChangeCommitted;

        // Markieren des Eingabetextes bei Aufruf der Eingabebox
        cboSicherheitsfrage.GotFocus += (_, _) => { FormularHelper.SelectText(cboSicherheitsfrage, true); };

        // Markieren des Eingabetextes bei Aufruf der Eingabebox
        txtEigeneFrage.GotFocus += (_, _) => { FormularHelper.SelectText(txtEigeneFrage, true); };

        // Markieren des Eingabetextes bei Aufruf der Eingabebox
        txtAntwort.GotFocus += (_, _) => { FormularHelper.SelectText(txtAntwort, true); };

        // The same toolTip component also shows the rejected-character warning in
        // KeyPressKennwortKonform.
        toolTip.SetToolTip(txtKennwort, "Bitte geben Sie das Kennwort an.");
        toolTip.SetToolTip(txtKennwortBestaetigen, "Bitte bestätigen Sie das Kennwort.");

        toolTip.SetToolTip(cboSicherheitsfrage, "Bitte wählen Sie eine Sicherheitsfrage aus.");
        toolTip.SetToolTip(txtEigeneFrage, "Bitte geben Sie eine Sicherheitsfrage an.");
        toolTip.SetToolTip(txtAntwort, "Bitte geben Sie die Antwort auf die Sicherheitsfrage an.");

        toolTip.SetToolTip(chkDruck, "Bitte wählen Sie aus, ob Ihre eingegebenen Antragsdaten gedruckt werden sollen.");
    }

    /// <summary>
    /// Initialen Focus setzen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AntragKennwortForm_Shown(object sender, EventArgs e)
    {
        // Runs after the form is first displayed, when focus can actually be moved to a visible
        // control.
        FormularHelper.SelectFirstEnabledControl(this);
    }

    private void CboSicherheitsfrageSelectionChangeCommitted(object sender, EventArgs e)
    {
        // The last list entry means "own question". With 5 items, index 4 shows txtEigeneFrage and
        // any other index hides it. Text typed there is lower-cased by CharacterCasing.Lower.
        txtEigeneFrage.Visible = cboSicherheitsfrage.SelectedIndex == (cboSicherheitsfrage.Items.Count - 1);
    }

    private void KeyPressKennwortKonform(object sender, KeyPressEventArgs e)
    {
        // Returns early so the cast below never sees null.
        if (sender == null)
        {
            return;
        }

        // Needed as the anchor for the warning tooltip; a sender that is not a Control would throw
        // here.
        var control = (Control)sender;

        // Buchstaben, Ziffern und Steuerzeichen zulassen
        FormularHelper.KennwortKonform(sender, e);

        // The helper sets e.Handled to drop a character; outside dialog mode the character is
        // dropped without a message.
        if (e.Handled && DialogModus)
        {
            // The warning stays visible for 1500 ms next to the field.
            toolTip.Show($"Bitte verwenden Sie keine Umlaute oder Sonderzeichen!{Environment.NewLine} Es sind nur die Zeichen 'A'-'Z', 'a'-'z' und '0'-'9'zugelassen!", control, 1500);
        }
    }

    #region Vom Designer generiert

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The container owns toolTip, which was created with it; child controls are disposed
            // by the base class.
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    public C1SuperLabel lblInfo;
    public TextBox txtKennwortBestaetigen;
    private Label lblKennwortBestaetigen;
    public TextBox txtKennwort;
    private Label lblKennwort;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;


    public C1SuperLabel lblInfo2;

    /// <summary>
    /// DropDownList allows only listed entries, so the last-index check in
    /// CboSicherheitsfrageSelectionChangeCommitted covers every own-question choice.
    /// </summary>
    public ComboBox cboSicherheitsfrage;
    private Label label1;
    public TextBox txtEigeneFrage;
    private Label label2;
    public TextBox txtAntwort;
    private Label lblHinweis1;
    private Label label3;

    public C1SuperLabel lblInfo3;
    private ToolTip toolTip;
    /// <summary>
    /// Checked by default in InitializeComponent, so printing is on unless the user clears it.
    /// </summary>
    public CheckBox chkDruck;

    #endregion

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new ComponentResourceManager(typeof(AntragKennwortForm));
        lblInfo = new C1SuperLabel();
        txtKennwortBestaetigen = new TextBox();
        lblKennwortBestaetigen = new Label();
        txtKennwort = new TextBox();
        lblKennwort = new Label();
        lblInfo2 = new C1SuperLabel();
        chkDruck = new CheckBox();
        cboSicherheitsfrage = new ComboBox();
        label1 = new Label();
        txtEigeneFrage = new TextBox();
        label2 = new Label();
        txtAntwort = new TextBox();
        lblHinweis1 = new Label();
        label3 = new Label();
        lblInfo3 = new C1SuperLabel();
        toolTip = new ToolTip(components);
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblInfo.BackColor = Color.Transparent;
        lblInfo.Location = new Point(10, 10);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new Size(601, 89);
        lblInfo.TabIndex = 0;
        lblInfo.Text = string.Empty;
        lblInfo.UseMnemonic = true;
        // 
        // txtKennwortBestaetigen
        // 
        txtKennwortBestaetigen.Location = new Point(123, 129);
        txtKennwortBestaetigen.Name = "txtKennwortBestaetigen";
        txtKennwortBestaetigen.PasswordChar = '*';
        txtKennwortBestaetigen.Size = new Size(160, 20);
        txtKennwortBestaetigen.TabIndex = 4;
        // 
        // lblKennwortBestaetigen
        // 
        lblKennwortBestaetigen.AutoSize = true;
        lblKennwortBestaetigen.Location = new Point(10, 133);
        lblKennwortBestaetigen.Name = "lblKennwortBestaetigen";
        lblKennwortBestaetigen.Size = new Size(105, 13);
        lblKennwortBestaetigen.TabIndex = 3;
        lblKennwortBestaetigen.Text = "Passwort &bestätigen:";
        // 
        // txtKennwort
        // 
        txtKennwort.Location = new Point(123, 105);
        txtKennwort.Name = "txtKennwort";
        txtKennwort.PasswordChar = '*';
        txtKennwort.Size = new Size(160, 20);
        txtKennwort.TabIndex = 2;
        // 
        // lblKennwort
        // 
        lblKennwort.AutoSize = true;
        lblKennwort.Location = new Point(10, 108);
        lblKennwort.Name = "lblKennwort";
        lblKennwort.Size = new Size(53, 13);
        lblKennwort.TabIndex = 1;
        lblKennwort.Text = "&Passwort:";
        // 
        // lblInfo2
        // 
        lblInfo2.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblInfo2.BackColor = Color.Transparent;
        lblInfo2.Location = new Point(10, 155);
        lblInfo2.Name = "lblInfo2";
        lblInfo2.Size = new Size(601, 35);
        lblInfo2.TabIndex = 5;
        lblInfo2.Text = "Sollten Sie Ihr Passwort vergessen, können Sie es sich nach Beantworten einer Sicherheitsabfrage in $VARIANTE$ anzeigen lassen.";
        lblInfo2.UseMnemonic = true;
        // 
        // chkDruck
        // 
        chkDruck.AutoSize = true;
        chkDruck.Checked = true;
        chkDruck.CheckState = CheckState.Checked;
        chkDruck.Location = new Point(10, 363);
        chkDruck.Name = "chkDruck";
        chkDruck.Size = new Size(267, 17);
        chkDruck.TabIndex = 14;
        chkDruck.Text = "&Druck der eingegebenen Daten für Ihre Unterlagen";
        chkDruck.UseVisualStyleBackColor = true;
        // 
        // cboSicherheitsfrage
        // 
        cboSicherheitsfrage.DropDownStyle = ComboBoxStyle.DropDownList;
        cboSicherheitsfrage.FormattingEnabled = true;
        cboSicherheitsfrage.Location = new Point(64, 225);
        cboSicherheitsfrage.Name = "cboSicherheitsfrage";
        cboSicherheitsfrage.Size = new Size(439, 21);
        cboSicherheitsfrage.TabIndex = 8;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(10, 228);
        label1.Name = "label1";
        label1.Size = new Size(37, 13);
        label1.TabIndex = 7;
        label1.Text = "&Frage:";
        // 
        // txtEigeneFrage
        // 
        txtEigeneFrage.CharacterCasing = CharacterCasing.Lower;
        txtEigeneFrage.Location = new Point(64, 250);
        txtEigeneFrage.Name = "txtEigeneFrage";
        txtEigeneFrage.Size = new Size(439, 20);
        txtEigeneFrage.TabIndex = 9;
        txtEigeneFrage.Visible = false;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(10, 284);
        label2.Name = "label2";
        label2.Size = new Size(46, 13);
        label2.TabIndex = 10;
        label2.Text = "A&ntwort:";
        // 
        // txtAntwort
        // 
        txtAntwort.Location = new Point(64, 281);
        txtAntwort.Name = "txtAntwort";
        txtAntwort.Size = new Size(439, 20);
        txtAntwort.TabIndex = 11;
        // 
        // lblHinweis1
        // 
        lblHinweis1.AutoSize = true;
        lblHinweis1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        lblHinweis1.Location = new Point(10, 318);
        lblHinweis1.Name = "lblHinweis1";
        lblHinweis1.Size = new Size(55, 13);
        lblHinweis1.TabIndex = 12;
        lblHinweis1.Text = "Hinweis:";
        // 
        // label3
        // 
        label3.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        label3.Location = new Point(62, 318);
        label3.Name = "label3";
        label3.Size = new Size(549, 36);
        label3.TabIndex = 13;
        label3.Text = "Bei einer selbst formulierten Sicherheitsfrage, werden Ihre Eingaben automatisch in Kleinbuchstaben umgewandelt.";
        // 
        // lblInfo3
        // 
        lblInfo3.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblInfo3.BackColor = Color.Transparent;
        lblInfo3.Location = new Point(10, 196);
        lblInfo3.Name = "lblInfo3";
        lblInfo3.Size = new Size(601, 23);
        lblInfo3.TabIndex = 6;
        lblInfo3.Text = "Wählen Sie eine <b>Sicherheitsfrage</b> aus oder formulieren Sie eine eigene und geben Sie anschließend die Antwort ein.";
        lblInfo3.UseMnemonic = true;
        // 
        // AntragKennwortForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(615, 397);
        Controls.Add(lblInfo3);
        Controls.Add(label3);
        Controls.Add(lblHinweis1);
        Controls.Add(txtAntwort);
        Controls.Add(label2);
        Controls.Add(txtEigeneFrage);
        Controls.Add(label1);
        Controls.Add(cboSicherheitsfrage);
        Controls.Add(chkDruck);
        Controls.Add(lblInfo2);
        Controls.Add(txtKennwortBestaetigen);
        Controls.Add(lblKennwortBestaetigen);
        Controls.Add(txtKennwort);
        Controls.Add(lblKennwort);
        Controls.Add(lblInfo);
        Name = "AntragKennwortForm";
        Text = "AntragKennwortForm";
        Load += AntragKennwortForm_Load;
        Shown += AntragKennwortForm_Shown;
        HelpRequested += AntragKennwortForm_HelpRequested;
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

}
