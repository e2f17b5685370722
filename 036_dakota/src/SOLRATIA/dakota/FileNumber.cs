using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Datentypen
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
        public static string Parse(string value)
        {
            // Empty, non-numeric or out-of-int-range input yields an empty string instead of an
            // exception.
            if (!int.TryParse(value, out int result))
            {
                return string.Empty;
            }

            // Pads to at least six digits: "42" gives "000042", -5 gives "-000005". Longer values
            // are not cut.
            return result.ToString(string.Format("D{0}", DakotaConstant.FILENUMBER_LENGTH));
        }


        /// <summary>
        /// Bestimmt die formatierte Sequenznummer
        /// </summary>
        /// <param name="value">unformatierte Sequenznummer</param>
        /// <returns>Formatierte Sequenznummer</returns>
        public static string Parse(int value)
        {
            return Parse(value.ToString());
        }


        /// <summary>
        /// Bestimmt die formatierte Sequenznummer, bei leerem oder ungültigem Wert die erste Nummer
        /// </summary>
        /// <param name="value">unformatierte Sequenznummer</param>
        /// <returns>Formatierte Sequenznummer, sonst "000001"</returns>
        public static string GetFirstOrDefault(string value)
        {
            string result = Parse(value);
            return result.Length == 0 ? Parse(1) : result;
        }
    }
}
