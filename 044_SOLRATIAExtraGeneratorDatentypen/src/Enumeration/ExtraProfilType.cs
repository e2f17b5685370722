/*
 * Selects the profile; Standard has value 0 and is the constructors' default.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum ExtraProfilType
    {
        Standard,
        G131
    }
}
