using System.Text.RegularExpressions;

namespace SOLRATIA.Crypt
{
    internal static class Constants
    {
        /// <summary>
        /// Betriebsnummer (8 Ziffern), mit oder ohne Präfix "BN"
        /// </summary>
        internal static readonly Regex BnRegEx = new Regex("^(BN)?[0-9]{8}$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Institutionskennzeichen (9 Ziffern), mit oder ohne Präfix "IK"
        /// </summary>
        internal static readonly Regex IkRegEx = new Regex("^(IK)?[0-9]{9}$", RegexOptions.IgnoreCase);
    }
}
