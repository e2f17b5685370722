/*
 * XML namespace prefixes; ExtraTools maps each of them except None to a URI.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum ExtraNamespace
    {
        None,
        xcpt,
        xmsg,
        xplg,
        xreq,
        xres,
        xsrv,
        xsi,
        inc,
        soapenv
    }
}
