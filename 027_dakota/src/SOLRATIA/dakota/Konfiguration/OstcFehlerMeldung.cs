/*
 * Holds one OSTC error message as its number and text.
 */
namespace SOLRATIA.dakota.Konfiguration
{
	public class OstcFehlerMeldung
	{
		public OstcFehlerMeldung()
		{
		}

		public string Nummer { get; set; }
		public string Text { get; set; }
	}
}
