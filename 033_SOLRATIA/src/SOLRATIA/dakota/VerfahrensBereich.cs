/*
 * Lists procedure areas numbered 0 to 10, with Alle at 99.
 */
namespace Solratia.dakota
{
	public enum VerfahrensBereich
	{
		Alle = 99,

		DEUEV = 0,

		ELENA = 1,

		AAG = 2,
		ZAV = 3,
		DSBD = 4,
		EEL = 5,

		BEA = 6,
		BNA = 7,
		BNZ = 8,
		SAG = 9,

		ALG = 10,
	}
}
