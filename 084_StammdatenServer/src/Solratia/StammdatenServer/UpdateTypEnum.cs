/*
 * Three-member enumeration numbered from zero; Unbekannt, at 0, is the default.
 */
namespace Solratia.StammdatenServer
{
    public enum UpdateTypEnum
    {
        Unbekannt,
        UpdateErforderlich,
        UpdateOptional
    }
}
