/*
 * Holds one OSTC error entry: the number used as lookup key and its message text.
 */
namespace SOLRATIA.dakota.Stammdaten
{
    public class OstcFehlerMeldung
    {
        #region Public

        public string Nummer { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        #endregion Public
    }
}
