namespace Solratia.dakota.Enumeration;

/// <summary>
/// Aufzählung der verschiedenen Produktvarianten der DAKOTA-Anwendung
/// </summary>
public enum ProduktVarianten
{
    /// <summary> nicht definiert </summary>
    None = 0,
    /// <summary> stand-alone Variante des Arbeitsplatzes für Bürostandort </summary>
    dakotaag60 = 1,
    /// <summary> stand-alone Variante des Arbeitsplatzes für Liegenschaftsstandort </summary>
    dakotale60 = 2,
    /// <summary> Rechenzentrums-Variante des Arbeitsplatzes für Bürostandort </summary>
    dakotaag61 = 3,
    /// <summary> Rechenzentrums-Variante des Arbeitsplatzes für Liegenschaftsstandort </summary>
    dakotale61 = 4,
    /// <summary> Server-Variante des Arbeitsplatzes für Bürostandort </summary>
    dakotaag61Server = 5,
    /// <summary> Server-Variante des Arbeitsplatzes für Liegenschaftsstandort </summary>
    dakotale61Server = 6
}
