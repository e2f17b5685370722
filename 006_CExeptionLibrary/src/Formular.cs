using System.Drawing;
using System.Windows.Forms;

namespace CExeptionLibrary
{
    /// <summary>
    /// Hilfsfunktionen für Formulare.
    /// </summary>
    public static class Formular
    {
        /// <summary>
        /// Setzt den Zeichensatz des Systems (Schrift der Meldungsfenster) für das Formular.
        /// </summary>
        public static void SystemZeichenSatzSetzen(Form formular)
        {
            formular.Font = SystemFonts.MessageBoxFont;
        }
    }
}
