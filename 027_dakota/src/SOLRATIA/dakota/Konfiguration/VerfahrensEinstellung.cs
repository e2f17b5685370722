using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.Konfiguration
{
    #region  public class VerfahrensEinstellung

    /// <summary>
    /// Kapselt die notwendigen Einstellungen für das Verfahren
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class VerfahrensEinstellung
    {
        /// <summary>
        /// Ruft die ExtraServer ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'ExtraServer'-Parameters.
        /// </value>
        public ExtraServerType ExtraServer { get; set; }

        /// <summary>
        /// Ruft die Id ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Id'-Parameters.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Ruft die Quittung ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Quittung'-Parameters.
        /// </value>
        public bool Quittung { get; set; }

        /// <summary>
        /// Ruft die Senden ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Senden'-Parameters.
        /// </value>
        public bool Senden { get; set; }

        /// <summary>
        /// Ruft die Statusabfrage ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Statusabfrage'-Parameters.
        /// </value>
        public bool Statusabfrage { get; set; }

        /// <summary>
        /// Ruft die VerfahrensKuerzel ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'VerfahrensKuerzel'-Parameters.
        /// </value>
        public string VerfahrensKuerzel { get; set; }

        /// <summary>
        /// Orders settings by procedure code, then by data-acceptance station ID, both ignoring
        /// case. Null sorts before any instance, and two nulls compare as equal.
        /// </summary>
        internal class VerfahrensComparer : IComparer<VerfahrensEinstellung>
        {
            /// <summary>
            /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
            /// </summary>
            /// <param name="x">The first object to compare.</param>
            /// <param name="y">The second object to compare.</param>
            /// <returns>A signed integer that indicates the relative values of <paramref name="x"/> and <paramref name="y"/>, as shown in the following table.Value Meaning Less than zero<paramref name="x"/> is less than <paramref name="y"/>.Zero<paramref name="x"/> equals <paramref name="y"/>.Greater than zero<paramref name="x"/> is greater than <paramref name="y"/>.</returns>
            public int Compare(VerfahrensEinstellung x, VerfahrensEinstellung y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                // Equal codes fall through to the ID comparison. That comparison is
                // case-insensitive too, so entries differing only in letter case compare as equal.
                if (string.Equals(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase))
                {
                    return string.Compare(x.Id, y.Id, StringComparison.OrdinalIgnoreCase);
                }

                return string.Compare(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
    #endregion
}
