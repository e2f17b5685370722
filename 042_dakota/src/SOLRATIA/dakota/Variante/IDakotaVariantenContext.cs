/*
 * Declares the variant values and an interface exposing the selected one.
 */
namespace SOLRATIA.dakota.Variante;

public enum DakotaVariante
{
    Invalid = 0,
    All = 1,
    AG = 10,
    LE = 30
}

public interface IDakotaVariantenContext
{
    DakotaVariante Variante { get; }
}
