/*
 * Turns a participant identifier into a bare form, a prefixed form, and the trust center name that
 * goes with its type. The constructor upper-cases the input and then chooses by length. 8 or 10
 * characters give a BN identifier, 9 or 11 give an IK identifier, and the 10- and 11-character
 * forms must start with BN or IK. ExtractFromX509Name scans a subject's organisational-unit values
 * and wraps the first one that matches either identifier pattern.
 */
using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using SOLRATIA.Crypt.Exceptions;

namespace SOLRATIA.Crypt.Helper
{
    internal class IdentifierWrapper
    {
        public IdentifierWrapper(string identifier)
        {
            if (identifier == null) throw new ArgumentNullException(nameof(identifier));

            if (identifier.Length < 8)
            {
                throw new IdentifierTypeUnkownException(identifier);
            }

            // Upper-casing lets a lowercase prefix such as "bn10101010" pass the StartsWith checks
            // below.
            identifier = identifier.ToUpper();

            switch (identifier.Length)
            {
                //BN like 10101010
                case 8:
                    // Example: "10101010" gives Identifier "10101010" and IdentifierPrefixed
                    // "BN10101010".
                    SetBn(identifier,$"BN{identifier}");
                    break;
                //BN like BN10101010
                case 10:
                    if (!identifier.StartsWith("BN")) throw new IdentifierTypeUnkownException(identifier);
                    // Example: "BN10101010" gives Identifier "10101010" and keeps the full input
                    // as IdentifierPrefixed.
                    SetBn(identifier.Substring(2), identifier);
                    break;
                //IK like 101010101
                case 9:
                    SetIk(identifier, $"IK{identifier}");
                    break;
                //IK like IK101010101
                case 11:
                    if (!identifier.StartsWith("IK")) throw new IdentifierTypeUnkownException(identifier);
                    // Example: "IK101010101" gives Identifier "101010101". An 11-character value
                    // starting with anything else is rejected.
                    SetIk(identifier.Substring(2), identifier);
                    break;
                default:
                    throw new IdentifierTypeUnkownException(identifier);
            }
        }

        private void SetBn(string bare,string prefixed)
        {
            IdentifierType = IdentifierTypes.BN;
            Identifier = bare;
            IdentifierPrefixed = prefixed;
            TrustCenter = "SOLRATIA TrustCenter fuer Arbeitgeber";
        }

        private void SetIk(string bare, string prefixed)
        {
            IdentifierType = IdentifierTypes.IK;
            Identifier = bare;
            IdentifierPrefixed = prefixed;
            TrustCenter = "SOLRATIA TrustCenter fuer sonstige Leistungserbringer";
        }

        public string Identifier { get; set; }
        public IdentifierTypes IdentifierType { get; set; }
        public string IdentifierPrefixed { get; set; }
        public string TrustCenter { get; set; }

        public static IdentifierWrapper ExtractFromX509Name(X509Name subjectName)
        {
            var readableName = new DerObjectIdentifier("2.5.4.11"); // org.unit - use of OID for now to avoid dependency on oid_client_2016
            var matchingValues = subjectName.GetValueList(readableName);
            foreach (var value in matchingValues)
            {
                // A value must match BnRegEx or IkRegEx before it is wrapped. The constructor can
                // still throw if that value's length or prefix is not one it accepts.
                if(Constants.BnRegEx.IsMatch(value.ToString()) || Constants.IkRegEx.IsMatch(value.ToString()))
                    return new IdentifierWrapper(value.ToString());
            }

            // Reached when no OU value matches, including when the subject has no OU at all.
            throw new IdentifierExtractException(subjectName.ToString());
        }


    }
}
