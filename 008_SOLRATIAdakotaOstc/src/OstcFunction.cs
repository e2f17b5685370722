namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Values are fixed explicitly, so reordering members does not change stored numbers.
/// </summary>
public enum OstcFunction
{
    AntragSenden = 0, // Antrag abschicken OK-1000
    AntragBestaetigen = 1, // Quittungsbestätigung abschicken OK-1020
    // nur für Datenstelle : "Anträge an die KIM" abholen (Anträge von Arbeitgeber bzw. Leistungserbringer beziehen)
    ZertifizierungsAntwortAbholen = 2 // DAEVG-7xx Anträge von der KIM an die Datenstelle abholen
}
