/*
 * Chooses the ASN.1 string type for each attribute value when BouncyCastle builds an X.509 name
 * from text. Values starting with "#" are decoded as hex-encoded DER. Otherwise a leading
 * backslash is removed and the attribute OID selects the type, with UTF8String as the default.
 */
using SOLRATIA.Crypt.Exceptions;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X509.Qualified;
using System;

namespace SOLRATIA.Crypt.Helper
{
    internal class X509Converter : X509NameEntryConverter
    {
        public override Asn1Object GetConvertedValue(DerObjectIdentifier oid, string value)
        {
            // An empty value skips both prefix checks and goes straight to the OID-based type
            // choice.
            if (value.Length != 0 && value[0] == '#')
            {
                try
                {
                    return base.ConvertHexEncoded(value, 1);
                }
                catch (System.IO.IOException)
                {
                    // The IOException from hex decoding is replaced by a plain Exception naming
                    // the OID, and the original is not kept as the inner exception.
                    throw new Exception("can't recode value for oid " + oid.Id);
                }
            }
            else
            {
                if (value.Length != 0 && value[0] == '\\')
                {
                    value = value.Substring(1);
                }
                if (oid.Equals(X509Name.EmailAddress) || oid.Equals(X509Name.DC))
                {
                    // Email address and domain component values are encoded as IA5String.
                    return new DerIA5String(value);
                }
                else if (oid.Equals(X509Name.DateOfBirth))
                {
                    // Date of birth must be text that DerGeneralizedTime can parse, otherwise this
                    // line throws.
                    return new DerGeneralizedTime(value);
                }
                else if (oid.Equals(X509Name.C)
                          || oid.Equals(X509Name.SerialNumber)
                          || oid.Equals(X509Name.DnQualifier)
                          || oid.Equals(X509Name.TelephoneNumber)
                          || oid.Equals(X509Name.O)
                          || oid.Equals(new DerObjectIdentifier("2.5.4.11"))) //ParticipantBase.OidOrganisation (from oid_client_2016)
                {
                    return new DerPrintableString(value);
                }
                else if (oid.Equals(new DerObjectIdentifier("2.5.4.3"))) //X509Name.CN
                {
                    return new DerPrintableString(value);
                }
                return new DerUtf8String(value);
            }
        }
    }
}
