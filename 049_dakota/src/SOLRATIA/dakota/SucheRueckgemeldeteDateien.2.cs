/*
 * Holds a directory, a file pattern and a subdirectory-only flag for one file search.
 */
namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        private class SucheRueckgemeldeteDateien
        {
            public string Verzeichnis { get; set; }
            public string Muster { get; set; }
            public bool NurInUnterVerzeichnissenSuchen { get; set; }
        }
    }
}
