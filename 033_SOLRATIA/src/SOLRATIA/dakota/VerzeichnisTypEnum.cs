/*
 * Distinguishes a data directory from an input directory for encrypted files.
 */
namespace Solratia.dakota
{
	public enum VerzeichnisTypEnum
	{
		Datenverzeichnis,
		EingangsverzeichnisFuerVerschluesselteDateien
	}
}
