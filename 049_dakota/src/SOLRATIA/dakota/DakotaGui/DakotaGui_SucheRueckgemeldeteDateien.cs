/*
 * Holds one search's Verzeichnis, Muster and NurInUnterVerzeichnissenSuchen flag; Verzeichnis and
 * Muster start as empty strings rather than null.
 */
namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui
    {
        private class SucheRueckgemeldeteDateien
        {
            public SucheRueckgemeldeteDateien()
            {
            }

            public bool NurInUnterVerzeichnissenSuchen { get; set; }

            public string Verzeichnis { get; set; } = string.Empty;

            public string Muster { get; set; } = string.Empty;
        }
    }
}
