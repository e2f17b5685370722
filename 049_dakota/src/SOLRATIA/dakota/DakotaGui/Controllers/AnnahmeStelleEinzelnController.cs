using System.Windows.Forms;

using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

/// <summary>
/// Behandelt Entscheidungen für das AnnahmeStelleEinzelnForm.
/// </summary>
public class AnnahmeStelleEinzelnController
{
    public AnnahmeStelleEinzelnController(IMessageBoxService messageBoxService)
    {
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));

        MessageBoxService = messageBoxService;
    }

    /// <summary>
    /// Read from the global configuration on every access, so a changed option applies at the next
    /// call.
    /// </summary>
    public bool IsDavVersion => FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Konfiguriert, ob das E-Mail-Textfeld editierbar ist, wenn die zugehörige Checkbox aktiviert wurde.
    /// </summary>
    public void ConfigureEmailEditability(AnnahmeStelleEinzelnForm view, bool isAdditional)
    {
        ArgumentNullException.ThrowIfNull(view, nameof(view));
        view.SetEmailEditable(IsEmailEditable(isAdditional));
    }

    /// <summary>
    /// Zeigt die Bestätigung für das Löschen der Annahmestelle an.
    /// </summary>
    public bool ConfirmDelete(AnnahmeStelleEinzelnForm form)
    {
        string text = "Wollen Sie die markierte Annahmestelle wirklich löschen?";
        const MessageBoxButtons button = MessageBoxButtons.YesNo;
        const MessageBoxIcon icon = MessageBoxIcon.Question;
        // Only Yes confirms the deletion; any other answer counts as a refusal.
        return MessageBoxService.Show(form, icon, text, button) == DialogResult.Yes;
    }

    /// <summary>
    /// Ermittelt den Beschriftungstext für die ID.
    /// </summary>
    public string GetIdLabelText()
    {
        // The label comes from the active variant and gets a trailing colon, e.g. "X" becomes
        // "X:".
        string text = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung;
        return text + ":";
    }

    /// <summary>
    /// Prüft, ob das E-Mail-Feld editierbar ist, wenn die Checkbox aktiviert wurde.
    /// </summary>
    public bool IsEmailEditable(bool isAdditional)
    {
        // Editing is allowed only in the DAV variant, and there only for additional receiving
        // offices.
        return IsDavVersion && isAdditional;
    }

    /// <summary>
    /// Prüft die eingegebene E-Mail-Adresse und entscheidet, ob das Formular geschlossen werden kann.
    /// </summary>
    public ValidationResult OnOkClicked(AnnahmeStelleEinzelnForm form, string emailText)
    {
        // The result starts as None, which keeps the dialog open unless a later step sets OK.
        ValidationResult validationResult = new()
        {
            DialogResult = DialogResult.None
        };

        // Wir haben eine NICHT-DAVG-Version. Dialog kann einfach geschlossen werden
        if (!IsDavVersion)
        {
            validationResult.DialogResult = DialogResult.OK;
            return validationResult;
        }

        // Only invalid format, invalid characters and umlauts are handled. Any other verification
        // result lets the dialog close.
        EmailAdresse emailAdresse = new EmailAdresse(emailText);
        EmailAdresse.VerifyResult verifyResult = emailAdresse.IsValid;

        // Die E-Mail-Adresse ist ungültig. Wir zeigen eine Meldung und bleiben im Dialog.
        if (verifyResult == EmailAdresse.VerifyResult.Invalid)
        {
            string text;
            text = "Die E-Mail-Adresse \"" + emailAdresse.Adresse + "\" ist ungültig! " + emailAdresse.VerifyHint;
            MessageBoxService.Show(form, MessageBoxIcon.Information, text);
            // Asks the form to move focus back to the address field so it can be corrected.
            validationResult.FocusEmail = true;
            return validationResult;
        }

        // Die E-Mail-Adresse enthält Umlaute. Fragen, ob Sie deswegen trotzdem weiter machen wollen oder nicht. Auswertung je Antwort.
        if (verifyResult == EmailAdresse.VerifyResult.ValidWithUmlauts)
        {
            string text = "Die E-Mail-Adresse \"" + emailAdresse.Adresse + "\" enthält Umlaute! ... Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
            MessageBoxButtons button = MessageBoxButtons.YesNo;
            DialogResult dialogResult = MessageBoxService.Show(form, MessageBoxIcon.Question, text, button);
            // Any answer other than No falls through and accepts the address with umlauts.
            if (dialogResult == DialogResult.No)
            {
                validationResult.FocusEmail = true;
                return validationResult;
            }
        }

        // Alle Prüfungen bestanden ... jetzt kann der Dialog geschlossen werden.
        validationResult.DialogResult = DialogResult.OK;
        return validationResult;
    }
}

/// <summary>
/// Result of OnOkClicked. None means the dialog stays open and OK means it closes. FocusEmail is
/// set only when the dialog stays open.
/// </summary>
public class ValidationResult
{
    public DialogResult DialogResult { get; set; }

    public bool FocusEmail { get; set; }
}
