using System;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Die Klasse EinstellungenKommunikationsserverForm stellt das Formular für die Konfigurationseinstellungen
    /// für die eXTra-Kommunikationsserver dar.
    /// </summary>
    public partial class EinstellungenKommunikationsserverForm
    {
        /// <summary>
        /// Assigned once in the constructor after InitializeComponent; every change handler calls
        /// it directly.
        /// </summary>
        private readonly EventHandler _controlValueChanged;
    }
}
