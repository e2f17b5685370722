/*
 * Identifies which company field failed a check; Unknown means none.
 */
namespace SOLRATIA.dakota.ZertifizierungsAntrag;

public enum FieldCompany
{
    Unknown,
    Institution,
    Strasse,
    HausNummer,
    Land,
    Postleitzahl,
    Ort,
    Telefon,
    EmailRechnung
}
