/*
 * Procedure kinds; None is zero, and the two others have explicit numbers.
 */
namespace SOLRATIA.dakota.Ostc;

public enum Procedure
{
    None = 0,
    Arbeitgeberverfahren = 1,
    Leistungserbringerverfahren = 2
}
