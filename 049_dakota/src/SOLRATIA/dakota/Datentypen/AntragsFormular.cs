/*
 * Pairs a WinForms form with a RequestSection index and a DialogModus flag that the constructor
 * sets to true.
 */
using System;

namespace Solratia.dakota.Datentypen
{
    public class AntragsFormular
    {
        public AntragsFormular()
        {
            DialogModus = true;
        }

        public System.Windows.Forms.Form Formular { get; set; }

        public bool DialogModus { private get; set; }

        public Solratia.dakota.Enumeration.RequestSection Index { get; set; }
    }
}
