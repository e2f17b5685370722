/*
 * Pairs a Profil with a VerfahrensKuerzel, both empty strings by default.
 */
namespace SOLRATIA.dakota.Stammdaten;

public class VerfahrenProfil
{
    public string Profil { get; set; } = string.Empty;

    public string VerfahrensKuerzel { get; set; } = string.Empty;
}
