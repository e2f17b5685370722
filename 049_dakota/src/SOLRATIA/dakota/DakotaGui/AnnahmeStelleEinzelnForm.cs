/*
 * Shows one Annahmestelle in a read-only two-column grid and hands the user's decision back
 * through the dialog result. The caller fills the boxes with SetAnnahmeStelle. SetEmailEditable
 * can unlock the e-mail and Postfach boxes, and IsDeleteVisible can show the delete button. OK and
 * delete clicks are passed to the controller, which decides whether the form closes and with which
 * result. GetAnnahmeStelle then writes the trimmed e-mail and Postfach back into the DTO that
 * SetAnnahmeStelle stored.
 */
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Detailinformation zu einer Annahmestelle. In der DAV-Version können E-Mail-Adresse und Postfach
/// einer zusätzlichen Annahmestelle geändert (DialogResult.OK) oder die Annahmestelle gelöscht
/// (DialogResult.Yes) werden; die Entscheidungen trifft der <see cref="AnnahmeStelleEinzelnController"/>.
/// </summary>
public class AnnahmeStelleEinzelnForm : Form
{
    /// <summary>
    /// Created in the constructor before any row is built, because the first row's label comes from
    /// it. It also decides the outcome of OK and delete clicks.
    /// </summary>
    private readonly AnnahmeStelleEinzelnController controller;
    /// <summary>
    /// Starts as an empty DTO, so GetAnnahmeStelle has an object to fill even if SetAnnahmeStelle
    /// was never called.
    /// </summary>
    private AnnahmeStelleEinzelnDto annahmeStelle = new();

    public TextBox txtId;
    public TextBox txtName;
    public TextBox txtStrasse;
    public TextBox txtPlz;
    public TextBox txtOrt;
    public TextBox txtPostfach;
    public TextBox txtTelefon;
    public TextBox txtTelefax;
    public TextBox txtAnsprechpartner;
    public TextBox txtEmail;
    public TextBox txtGueltigKeit;
    public TextBox txtSerienNummer;
    public Button cmdOk;
    public Button cmdLoeschen;
    public Button cmdAbbrechen;

    public AnnahmeStelleEinzelnForm(Variante.Variante variante, IMessageBoxService messageBoxService)
    {
        ArgumentNullException.ThrowIfNull(variante);
        ArgumentNullException.ThrowIfNull(messageBoxService);

        controller = new AnnahmeStelleEinzelnController(messageBoxService);

        var tabelle = new TableLayoutPanel
        {
            ColumnCount = 2,
            Dock = DockStyle.Top,
            AutoSize = true,
            Padding = new Padding(8)
        };
        // The first column holds the labels at a fixed 130 pixels, and the second takes all
        // remaining width for the text boxes.
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

        // Adds one label and text box pair. The two-column grid fills cell by cell, so adding the
        // label first puts it in column 0 and the box beside it in column 1. Every box starts
        // read-only.
        TextBox Zeile(string beschriftung)
        {
            var text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            tabelle.Controls.Add(new Label { Text = beschriftung, AutoSize = true, Anchor = AnchorStyles.Left });
            tabelle.Controls.Add(text);
            return text;
        }

        txtId = Zeile(controller.GetIdLabelText());
        txtName = Zeile("Name:");
        txtStrasse = Zeile("Straße:");
        txtPlz = Zeile("PLZ:");
        txtOrt = Zeile("Ort:");
        txtPostfach = Zeile("Postfach:");
        txtTelefon = Zeile("Telefon:");
        txtTelefax = Zeile("Telefax:");
        txtAnsprechpartner = Zeile("Ansprechpartner:");
        txtEmail = Zeile("E-Mail:");
        txtGueltigKeit = Zeile("Gültigkeit:");
        txtSerienNummer = Zeile("Seriennummer:");

        // OK has no DialogResult of its own, so a click does not close the form by itself.
        // CmdOkClick sets the result only when the controller returns one.
        cmdOk = new Button { Text = "&OK", AutoSize = true };
        // Hidden until a caller sets IsDeleteVisible.
        cmdLoeschen = new Button { Text = "&Löschen", AutoSize = true, Visible = false };
        cmdAbbrechen = new Button { Text = "&Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
        cmdOk.Click += CmdOkClick;
        cmdLoeschen.Click += CmdLoeschenClick;
        var knoepfe = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Padding = new Padding(8)
        };
        // With right-to-left flow the first control added sits rightmost: Abbrechen on the right,
        // then OK, then Löschen on the left.
        knoepfe.Controls.Add(cmdAbbrechen);
        knoepfe.Controls.Add(cmdOk);
        knoepfe.Controls.Add(cmdLoeschen);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(520, 420);
        Controls.Add(tabelle);
        Controls.Add(knoepfe);
        // Enter runs CmdOkClick, and Escape runs Abbrechen, which closes the form with Cancel.
        AcceptButton = cmdOk;
        CancelButton = cmdAbbrechen;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "AnnahmeStelleEinzelnForm";

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Zeigt den Knopf "Löschen" an.
    /// </summary>
    public bool IsDeleteVisible
    {
        get => cmdLoeschen.Visible;
        set => cmdLoeschen.Visible = value;
    }

    /// <summary>
    /// E-Mail-Adresse und Postfach sind nur für zusätzliche Annahmestellen der DAV-Version änderbar.
    /// </summary>
    public void SetEmailEditable(bool editable)
    {
        // Both boxes switch together, and all other boxes stay read-only.
        txtEmail.ReadOnly = !editable;
        txtPostfach.ReadOnly = !editable;
    }

    public void SetAnnahmeStelle(AnnahmeStelleEinzelnDto dto)
    {
        ArgumentNullException.ThrowIfNull(dto);

        // Keeps the reference rather than a copy, so GetAnnahmeStelle returns this same instance
        // with only Email and Postfach replaced.
        annahmeStelle = dto;
        txtId.Text = dto.Id;
        txtName.Text = dto.Name;
        txtStrasse.Text = dto.Strasse;
        txtPlz.Text = dto.Plz;
        txtOrt.Text = dto.Ort;
        txtPostfach.Text = dto.Postfach;
        txtTelefon.Text = dto.Telefon;
        txtTelefax.Text = dto.Telefax;
        txtAnsprechpartner.Text = dto.Ansprechpartner;
        txtEmail.Text = dto.Email;
        txtGueltigKeit.Text = dto.GueltigKeit;
        txtSerienNummer.Text = dto.SerienNummer;
    }

    /// <summary>
    /// Liefert die Annahmestelle mit der (ggf. geänderten) E-Mail-Adresse und dem Postfach.
    /// </summary>
    public AnnahmeStelleEinzelnDto GetAnnahmeStelle()
    {
        // Trims before storing, so " 1234 " becomes "1234". Both fields are overwritten even while
        // the boxes are read-only, which writes back the shown values trimmed.
        annahmeStelle.Email = txtEmail.Text.Trim();
        annahmeStelle.Postfach = txtPostfach.Text.Trim();
        return annahmeStelle;
    }

    private void CmdOkClick(object? sender, EventArgs e)
    {
        // The controller receives the form and the trimmed e-mail text. It returns whether to
        // focus the e-mail box and which DialogResult to set.
        ValidationResult ergebnis = controller.OnOkClicked(this, txtEmail.Text.Trim());
        // Focus is set before the early return, so the e-mail box is selected whether the form
        // stays open or closes.
        if (ergebnis.FocusEmail)
        {
            txtEmail.Select();
        }
        // None keeps the dialog open for another try.
        if (ergebnis.DialogResult == DialogResult.None)
        {
            return;
        }
        // Setting a DialogResult on a modally shown form closes it, and the caller reads this
        // value.
        DialogResult = ergebnis.DialogResult;
    }

    private void CmdLoeschenClick(object? sender, EventArgs e)
    {
        // Closes with Yes only if the controller confirms. Declining leaves the form open and its
        // result unchanged.
        if (controller.ConfirmDelete(this))
        {
            DialogResult = DialogResult.Yes;
        }
    }
}
