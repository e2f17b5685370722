using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der verwendete Komserver-Typ.
    /// </summary>
    [Description("KomServerTyp")]
    public enum eKomServerType
    {
        /// <summary>
        /// Default when no server type is set; it has no Description, while the other members carry
        /// the KomServerTyp names.
        /// </summary>
        None = 0,
        /// <summary>
        /// Sendet an ein KomServer eines GKV-Softwareherstellers.
        /// </summary>
        [Description("GKV_KomServer")]
        GKV = 1,
        /// <summary>
        /// Sendet an einen KomServer der DRV im "Sofortmeldeveafahren".
        /// </summary>
        [Description("DSRV_Sofort")]
        DRVSofort = 2,
        /// <summary>
        /// Sendet an einen KomServer der DRV im Standardverfahren (DSRV_DSVV).
        /// </summary>
        [Description("DSRV_DSVV")]
        DSRVDsvv = 3,
        /// <summary>
        /// Antrag euBP
        /// </summary>
        [Description("DSRV_euBP")]
        DSRVeuBP = 4,
        /// <summary>
        /// Antrag rvBEA
        /// </summary>
        [Description("DSRV_rvBEA")]
        DSRVrvBEA = 5,
    }
}//-- Ns
