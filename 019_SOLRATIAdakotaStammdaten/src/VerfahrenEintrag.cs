/*
 * An abbreviation paired with a description, both empty by default.
 */
namespace SOLRATIA.dakota.Stammdaten;

public class VerfahrenEintrag
{
    public string Kuerzel { get; set; } = string.Empty;

    public string Beschreibung { get; set; } = string.Empty;
}
