/*
 * Kinds of name and address fields; Unknown is the zero default.
 */
namespace SOLRATIA.dakota.Ostc;

public enum FieldType
{
    Unknown = 0,
    Vorname,
    Nachname,
    Firma,
    Strasse,
    HausNummer,
    PostFach,
    Land,
    Postleitzahl,
    Ort
}
