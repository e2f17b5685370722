/*
 * Pairs a form with its request section. The dialog-mode flag starts true and can only be written
 * from outside.
 */
using SOLRATIA.dakota.DakotaGui.Enumeration;

using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Datentypen
{
    public class AntragsFormular
    {
        public AntragsFormular()
        {
            DialogModus = true;
        }

        public Form? Formular { get; set; }

        public bool DialogModus { private get; set; }

        public RequestSection Index { get; set; }
    }
}
