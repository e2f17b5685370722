/*
 * Connection settings for one endpoint; EnvelopEncoding can be set only within this assembly, the
 * other properties by any caller.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Stammdaten;

public class Url
{
    public CharacterEncoding EnvelopEncoding { get; internal set; }

    public int Port { get; set; }

    public bool SSL { get; set; }

    public int TimeOut { get; set; }

    public string URI { get; set; } = string.Empty;
}
