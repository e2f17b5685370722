/*
 * Numbering starts at 10, so Extra15 has value 15 and None has value 0.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum ExtraVersion
    {
        None,
        Extra10 = 10,
        Extra11,
        Extra12,
        Extra13,
        Extra14,
        Extra15
    }
}
