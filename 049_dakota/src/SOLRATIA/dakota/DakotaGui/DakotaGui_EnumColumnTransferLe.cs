/*
 * Eight columns like ColumnTransferAg, but Absender and Empfaenger take 2 and 3 where that enum
 * has Kasse and Dateifolgenummer.
 */
namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        public enum ColumnTransferLe
        {
            Id,
            Datei,
            Absender,
            Empfaenger,
            Pruefen,
            Verschluesseln,
            Uebertragen,
            Versandart
        }
    }
}
