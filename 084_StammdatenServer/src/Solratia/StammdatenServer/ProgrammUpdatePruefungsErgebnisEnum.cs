/*
 * Three-member enumeration; Unbekannt, at value 0, is its default value.
 */
namespace Solratia.StammdatenServer
{
    public enum ProgrammUpdatePruefungsErgebnisEnum
    {
        Unbekannt,

        UpdateVorhanden,
        KeinUpdateVorhanden
    }
}
