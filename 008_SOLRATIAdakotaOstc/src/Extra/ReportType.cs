/*
 * Report severity levels; Ok is zero and the others count upward from it.
 */
namespace SOLRATIA.dakota.Ostc.Extra;

public enum ReportType
{
    Ok = 0,
    Information,
    Warnung,
    Fehler
}
