/*
 * Distinguishes two directory kinds; Datenverzeichnis has value zero and is therefore the default.
 */
namespace SOLRATIA
{
    namespace dakota
    {
        /// <summary>
        /// Art des Verzeichnisses
        /// </summary>
        public enum VerzeichnisTypEnum
        {
            Datenverzeichnis,
            EingangsverzeichnisFuerVerschluesselteDateien,
        }
    }
}
