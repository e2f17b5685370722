/*
 * Treats dates with implausible years as empty and substitutes a default for them.
 */
using System;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class DateTimeExtensions
    {
        public static DateTime IfEmpty(this DateTime value, DateTime defaultValue)
        {
            return IsEmpty(value) ? defaultValue : value;
        }

        public static bool IsEmpty(this DateTime value)
        {
            // Both bounds are inclusive, so 1900-12-31 and DateTime.MinValue count as empty.
            return (value.Year <= 1900 || value.Year >= 2999);
        }

    }
}
