using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Hilfe für DaKoTa
/// </summary>
public partial class HilfeUebersichtForm : Form
{
    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="HilfeUebersichtForm"/>-Klasse.
    /// </summary>
    /// <param name="formularHelper">Der <see cref="FormularHelper"/>.</param>
    /// <param name="variante">Die <see cref="Variante"/></param>
    public HilfeUebersichtForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        // Both arguments are checked before any control is created, so a missing dependency fails
        // here rather than later in the help handler.
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
        ArgumentNullException.ThrowIfNull(variante, nameof(variante));

        FormularHelper = formularHelper;
        InitializeComponent();
        // Runs after InitializeComponent because the system font can only be applied to lblInfo
        // once it exists.
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
    }

    /* ********************************************************** Properties **********************************************************/

    /// <summary>
    /// Holt den <see cref="FormularHelper"/>.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Löst das HelpRequested-Ereignis aus.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="hlpevent">Die Kontextinformationen zur angeforderten Hilfe.</param>
    private void HilfeUebersichtForm_HelpRequested(object sender, HelpEventArgs hlpevent) =>
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1190);
}
