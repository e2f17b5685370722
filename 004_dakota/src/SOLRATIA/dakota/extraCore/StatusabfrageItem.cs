/*
 * Carries the settings of one status query in memory. Unlike StatusabfrageFile it has no XML
 * attributes, and it adds server, transport, profile and limit values.
 */
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.dakota.extraCore
{
    /// <summary>
    /// Datenspeicher der Statusabfrage.
    /// </summary>
    public class StatusabfrageItem
    {
        #region Public Properties

        public string DatenannahmeStelle { get; set; } = string.Empty;
        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }
        public string TransportHeaderProcedure { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string Verfahren { get; set; } = string.Empty;
        /// <summary>
        /// MaximumSize is kept as text, while MaximumPackages is an int that is 0 until set.
        /// </summary>
        public string MaximumSize { get; set; } = string.Empty;
        public ExtraProfilType ExtraProfil { get; set; }
        public int MaximumPackages { get; set; }
        /// <summary>
        /// IsInQuery defaults to false.
        /// </summary>
        public bool IsInQuery { get; set; }

        #endregion Public Properties
    }
}
