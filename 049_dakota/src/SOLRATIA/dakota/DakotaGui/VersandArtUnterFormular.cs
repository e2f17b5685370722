using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Repraesentiert die Daten zur Auswahl einer Versandart
/// </summary>
public class VersandArtUnterFormular
{
    /// <summary>
    /// Gets or sets the Formular
    /// </summary>
    public Form Formular { get; set; }

    /// <summary>
    /// Gets or sets the Index<see cref="TransferKind"/>
    /// </summary>
    public TransferKind Index { get; set; }
}
