/*
 * Names seven columns, Id through Datei; with no explicit numbers they take 0 to 6.
 */
namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        public enum ColumnDecryptedAg
        {
            Id,
            Absender,
            Kasse,
            Name,
            Pruefen,
            Entschluesseln,
            Datei
        }
    }
}
