/*
 * Builds an about dialog with the variant's logo, a C1SuperLabel of program and certificate data,
 * and an OK button. The label text is assembled once in the constructor from static FunktionenCore
 * values. Later changes to the configuration are not shown until a new form is created. When
 * nurProgrammDaten is true, the block with the active certificate's data is left out.
 */
using System.Text;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.DakotaGui.Core;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Programminformation: Programm, Version und Hersteller sowie die Daten des aktiven Zertifikats
/// (Kennung, Lizenznummer, Hashcode, Antragsdatum) und das Registrierdatum.
/// </summary>
public class ProgrammInformationForm : Form
{
    public PictureBox picLogo;
    public C1SuperLabel lblInfo;
    public Button cmdOk;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgrammInformationForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    /// <param name="messageBoxService">Liefert die Überschrift des Formulars</param>
    /// <param name="nurProgrammDaten">true: die Daten des aktiven Zertifikats werden nicht angezeigt</param>
    public ProgrammInformationForm(FormularHelper formularHelper, Variante.Variante variante, IMessageBoxService messageBoxService, bool nurProgrammDaten)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);
        ArgumentNullException.ThrowIfNull(messageBoxService);

        // Zoom scales the bitmap into the 128×128 box and keeps its aspect ratio.
        picLogo = new PictureBox
        {
            Image = variante.GetBitmap(),
            Location = new Point(12, 12),
            Size = new Size(128, 128),
            SizeMode = PictureBoxSizeMode.Zoom
        };
        // The text uses <b> and <br> markup, which the C1SuperLabel renders as formatting.
        lblInfo = new C1SuperLabel
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Location = new Point(150, 12),
            Size = new Size(398, 220),
            Text = ErstelleInfoText(nurProgrammDaten)
        };
        // OK is both AcceptButton and CancelButton, and its DialogResult is OK. Enter and Escape
        // therefore both close the dialog with OK.
        cmdOk = new Button
        {
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            DialogResult = DialogResult.OK,
            Location = new Point(473, 240),
            Size = new Size(75, 25),
            Text = "&OK"
        };

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(560, 277);
        Controls.Add(picLogo);
        Controls.Add(lblInfo);
        Controls.Add(cmdOk);
        AcceptButton = cmdOk;
        CancelButton = cmdOk;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "ProgrammInformationForm";
        Text = $"Programminformation {messageBoxService.Caption}";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Builds the label text in a fixed order: bold program name and version, the manufacturer, a
    /// blank line, the optional certificate block, the registration line, and the optional info
    /// text. Missing configuration parts are skipped through null-conditional access rather than
    /// causing an exception.
    /// </summary>
    private static string ErstelleInfoText(bool nurProgrammDaten)
    {
        var konfiguration = FunktionenCore.FunktionenCore.KonfigurationGesamt;
        var text = new StringBuilder();
        text.Append($"<b>{FunktionenCore.FunktionenCore.ErmittleProgrammBeschreibungUndVersion()}</b><br>");
        text.Append($"{FunktionenCore.FunktionenCore.ErmittleProgrammHersteller()}<br><br>");

        // If the configuration, its certificate list or the active certificate is null, the
        // certificate block is skipped even when nurProgrammDaten is false.
        var zertifikat = konfiguration?.Zertifikate?.AktivesZertifikat;
        if (!nurProgrammDaten && zertifikat != null)
        {
            // When Antrag is null, the interpolation inserts empty text, so the caption appears
            // with no value.
            text.Append($"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung}: {zertifikat.Antrag?.Id}<br>");
            // The null-forgiving operator relies on zertifikat being non-null, which can only
            // happen when konfiguration is non-null.
            text.Append($"Lizenznummer: {konfiguration!.Lizenznummer}<br>");
            text.Append($"Hashcode: {zertifikat.Antrag?.HashCode}<br>");
            text.Append($"Zertifikat beantragt am: {zertifikat.Antrag?.AntragGestelltAm:dd.MM.yyyy HH:mm:ss}<br>");
        }

        text.Append("Registriert am: ");
        // There are three cases. A stored registration date is shown as day.month.year with a
        // 24-hour time. Without a date, a configuration marked as developer version shows
        // "Testversion". Anything else, including a null configuration, shows "nicht registriert".
        text.Append(FunktionenCore.FunktionenCore.RegistrierDatum.HasValue
            ? $"{FunktionenCore.FunktionenCore.RegistrierDatum:dd.MM.yyyy HH:mm:ss}"
            : konfiguration?.IstEntwicklerVersion == true ? "Testversion" : "nicht registriert");

        // The info text is appended only if it is not blank. Two <br> tags put a blank line before
        // it.
        if (!string.IsNullOrWhiteSpace(konfiguration?.DakotaApplication?.InfoText))
        {
            text.Append($"<br><br>{konfiguration!.DakotaApplication.InfoText}");
        }
        return text.ToString();
    }
}
