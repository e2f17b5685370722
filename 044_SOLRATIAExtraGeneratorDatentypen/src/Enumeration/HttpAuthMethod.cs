/*
 * HTTP authentication schemes, with None as the default value 0.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum HttpAuthMethod
    {
        None,
        Basic,
        Digest,
        Ntlm,
        Negotiate
    }
}
