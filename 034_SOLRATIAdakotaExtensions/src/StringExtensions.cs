/*
 * Treats null, empty or whitespace-only strings as empty and substitutes a caller-supplied
 * fallback for them.
 */
namespace SOLRATIA.dakota.Extensions
{
    public static class StringExtensions
    {
        public static bool IsEmpty(this string val)
        {
            return string.IsNullOrWhiteSpace(val);
        }

        public static string IfEmpty(this string val, string defaultVal)
        {
            // A null val reaches IsEmpty without error because extension calls are static; "  "
            // returns defaultVal.
            return val.IsEmpty() ? defaultVal : val;
        }
    }
}
