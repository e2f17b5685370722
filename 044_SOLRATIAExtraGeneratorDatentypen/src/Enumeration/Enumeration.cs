/*
 * Enumerations for proxy authentication, proxy type, test indicator and tracking number kind, each
 * defaulting to its first, zero-valued member.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum ProxyAuthMethod
    {
        None,
        Automatisch,
        Ntlm,
        Digest,
        Basic
    }


    public enum ProxyTyp
    {
        None,
        SmtpHttp,
        SmtpSocks4,
        SmtpSocks5
    }

    public enum TestIndicatorType
    {
        /// <summary>
        /// Zero default, so an unset value stays distinct from the explicit NONE member.
        /// </summary>
        NoneDefined,
        NONE,
        PROCESS
    }

    public enum TrackingNumberType
    {
        None,

        TransportHeader,

        PackageHeader
    }
}
