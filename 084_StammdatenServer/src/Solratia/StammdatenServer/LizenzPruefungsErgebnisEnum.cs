/*
 * Plain enumeration with implicit values from zero, so reordering members changes their numbers.
 */
namespace Solratia.StammdatenServer
{
    public enum LizenzPruefungsErgebnisEnum
    {
        /// <summary>
        /// Value 0, so any unassigned field reads as FehlerAufgetreten.
        /// </summary>
        FehlerAufgetreten,
        AnfrageUngueltig,
        Testversion,
        IdFehlt,
        LizenzGesperrt,
        LizenzNichtFreigeschaltet,
        LizenzFreigeschaltet,
        LizenzBereitsAufAnderemSystemInstalliert,
        LizenzUngueltig,
        SchnittstelleIstUngueltig,
        LizenzMussFreigeschaltetWerden
    }
}
