/*
 * Holds a trust center's Id and an EmailAdresse that the constructor creates and no setter can
 * replace.
 */
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Konfiguration;

public class TrustCenter
{
    public TrustCenter()
    {
        this.EmailAdresse = new EmailAdresse();
    }

    public string Id { get; set; }

    public EmailAdresse EmailAdresse { get; }
}
