namespace Solratia.dakota
{
    /// <summary>
    /// Klasse zur Formatierung der DATEI-NUMMER
    /// </summary>
    public static class FileNumber
    {
        /// <summary>
        /// Bestimmt die formatierte Sequenznummer
        /// </summary>
        /// <param name="value">unformatierte Sequenznummer</param>
        /// <returns>Formatierte Sequenznummer</returns>
        public static string FormatValue(string value)
        {
            // Empty, non-numeric or out-of-int-range input yields an empty string instead of an
            // exception.
            if (!int.TryParse(value, out int result))
            {
                return string.Empty;
            }

            // Pads to at least six digits: "42" gives "000042", -5 gives "-000005". Longer values
            // are not cut.
            return result.ToString(string.Format("D{0}", 6));
        }


        /// <summary>
        /// Bestimmt die formatierte Sequenznummer
        /// </summary>
        /// <param name="value">unformatierte Sequenznummer</param>
        /// <returns>Formatierte Sequenznummer</returns>
        public static string FormatValue(int value)
        {
            return FormatValue(value.ToString());
        }
    }
}
