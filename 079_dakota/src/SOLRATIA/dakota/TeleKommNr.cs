/*
 * Holds one telecommunication number as a free-form string, with no validation or formatting.
 */
namespace Solratia.dakota
{
    using System;

    /// <summary>
    /// Telekommunikationsnummern (Telefon, Fax, pager, mobil, isdn, dfue, textfon, csd)
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1708:Identifiers should differ by more than case", Justification = "<Ausstehend>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1724:Type names should not match namespaces", Justification = "<Ausstehend>")]
    public class TeleKommNr
    {
        #region Properties
        /// <summary>
        /// Any string is accepted, including null; the parameterless constructor leaves it null.
        /// </summary>
        public string Nummer { get; set; }
        #endregion

        #region Constructor
        public TeleKommNr()
        {
        }
        #endregion
    }
}
