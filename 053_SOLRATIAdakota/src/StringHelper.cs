/*
 * Supplies a fixed German number and date format provider and the ISO-8859-1 text encoding for
 * shared use.
 */
using System;
using System.Text;
using System.Globalization;

namespace SOLRATIA.dakota
{
    public static class StringHelper
    {
        public static IFormatProvider FormatProvider
        {
            get
            {
                // GetCultureInfo returns a cached read-only culture, so 1.5 formats as "1,5" and
                // callers cannot change it.
                return System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            }
        }
        public static System.Text.Encoding StandardEncoding
        {
            get
            {
                return System.Text.Encoding.GetEncoding("ISO-8859-1");
            }
        }
        
    }
}
