/*
 * Converts any object to its string form, yielding an empty string for null.
 */
namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class ObjectExtensions
    {
        public static string ToStringOrEmpty(this object obj)
        {
            return obj?.ToString() ?? string.Empty;
        }
    }
}
