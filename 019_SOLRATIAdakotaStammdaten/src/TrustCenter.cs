/*
 * Holds a trust center Id and an email address object created with the instance.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Stammdaten;

public class TrustCenter
{
    public string Id { get; set; } = string.Empty;
    public EmailAdresse EmailAdresse { get; } = new EmailAdresse();
}
