using System;
using System.Collections;
using System.Collections.Generic;


namespace SOLRATIA.ExtraGenerator.Functions
{
    /// <summary>
    /// Helpers that build new arrays; the source sequences are never modified.
    /// </summary>
    public static class ArrExtensions
    {
        /// <summary>
        /// Returns a new array with the items of val followed by append, e.g. {1,
        /// 2}.AddAndReturn(3, 4) gives {1, 2, 3, 4}. val must not be null.
        /// </summary>
        public static T[] AddAndReturn<T>(this IEnumerable<T> val, params T[] append)
        {
            var arr = new List<T>();
            arr.AddRange(val);
            arr.AddRange(append);
            return arr.ToArray();
        }

        /// <summary>
        /// Konvertiert eine Collection von Objekten in ein Array von Strings.
        /// </summary>
        /// <param name="data">Nimmt irgendeine Collection entgegen (inkl. String[])</param>
        /// <param name="keepNulls">Null-Einträge werden als "null" ausgegeben, statt in string.Empty umgewandelt.</param>
        /// <returns></returns>
        public static string[] ToArrayString(this IEnumerable data, bool keepNulls = false)
        {
            // A null collection yields an empty array rather than null, so callers can always
            // iterate the result.
            if (data == null) return Array.Empty<string>();
            var ret = new List<string>();
            foreach (var i in data) {
                // Without keepNulls a null entry becomes string.Empty, so the result length always
                // matches the item count.
                ret.Add(i == null && keepNulls ? "null" : i.ToStringOrEmpty());
            }
            return ret.ToArray();
        }

    }
}
