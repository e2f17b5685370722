/*
 * Names eight columns, Id through Versandart; with no explicit numbers they take 0 to 7, Kasse
 * being 2.
 */
namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        public enum ColumnTransferAg
        {
            Id,
            Datei,
            Kasse,
            Dateifolgenummer,
            Pruefen,
            Verschluesseln,
            Uebertragen,
            Versandart
        }
    }
}
