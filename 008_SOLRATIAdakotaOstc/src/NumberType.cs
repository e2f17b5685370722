namespace SOLRATIA.dakota.Ostc;

/// <summary>
/// Values map to identifier element names in XmlSerializationHelper; Absendernummer and
/// Hochschulnummer both write ANR.
/// </summary>
public enum NumberType
{
    None = 0, // Antragserstellung ohne Kennung
    Absendernummer, // AbsenderNummer (ANR)
    Hochschulnummer, // Hochschulnummer (ANR)
    Betriebsnummer, // Betriebsnummer (BNR) Arbeitgeberverfahren
    Zahlstellennummer, // Zahlstellennummer (ZNR) Arbeitgeberverfahren
    Institutionskennzeichen, // IK - Institutionskennzeichen (Steuerkennzeichen) Arbeitgeberverfahren
}
