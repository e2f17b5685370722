namespace Solratia.dakota
{
    /// <summary>
    /// Stringextensions
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Gibt dann <c>true</c> zurück, wenn der übergebene String leer ist.
        /// </summary>
        /// <param name="val">Der zu prüfende String.</param>
        /// <returns>True, wenn der String leer ist.</returns>
        public static bool IsEmpty(this string val)
        {
            // Callable on a null reference as an extension method; null and whitespace-only
            // strings count as empty.
            return string.IsNullOrWhiteSpace(val);
        }


        /// <summary>
        /// Gibt den übergebenen Default-String zurück, wenn der zu prüfende String leer ist.
        /// </summary>
        /// <param name="val">Der zu prüfende String.</param>
        /// <param name="defaultVal">Der Default-String</param>
        /// <returns>Der Default-String, wenn der zu prüfende String leer ist.</returns>
        public static string IfEmpty(this string val, string defaultVal)
        {
            // Whitespace-only values are replaced too: "  ".IfEmpty("x") gives "x". Other values
            // come back untrimmed.
            return val.IsEmpty() ? defaultVal : val;
        }
    }
}
