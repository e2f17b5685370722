/*
 * Pairs a ServerResponseResult with the StammdatenDatei text, which starts empty rather than null.
 */
namespace SOLRATIA.dakota.StammdatenServer
{
	public class StammdatenDateiResponse
	{
		public ServerResponseResult Result { get; set; }
		public string StammdatenDatei { get; set; } = string.Empty;
	}
}
