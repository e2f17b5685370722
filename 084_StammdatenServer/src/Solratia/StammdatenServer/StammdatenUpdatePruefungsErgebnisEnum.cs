/*
 * Three-member enumeration numbered from zero, with Unbekannt as the default value.
 */
namespace Solratia.StammdatenServer
{
    public enum StammdatenUpdatePruefungsErgebnisEnum
    {
        Unbekannt,

        UpdateVorhanden,
        KeinUpdateVorhanden
    }
}
