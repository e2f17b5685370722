/*
 * Reads a CMS enveloped-data file, given as raw DER or as Base64 text, and lists the serial
 * numbers of the certificates it is addressed to. ReadCmsData turns the file into DER bytes.
 * GetSerialNumbersFromFile decodes those bytes without decrypting anything, and it skips
 * recipients that are not identified by issuer and serial number.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.Xml;
using System;
using System.Text;

namespace SOLRATIA.dakota.NorneNia;

public static class DakotaCmsAnalyzer
{
    internal static byte[] ReadCmsData(string fileName)
    {
        var rawData = File.ReadAllBytes(fileName);
        // A leading 0x30 byte is taken as binary DER. An empty file falls through to the Base64
        // path.
        if (rawData.Length > 0 && rawData[0] == 0x30) // DER ASN.1 SEQUENCE tag
        {
            return rawData;
        }

        // Trim drops surrounding whitespace and line endings before Base64 decoding.
        var text = Encoding.ASCII.GetString(rawData).Trim();
        try
        {
            return Convert.FromBase64String(text);
        }
        catch (FormatException ex)
        {
            throw new InvalidDataException($"Die Datei \"{fileName}\" enthält weder ein gültiges binäres CMS noch gültiges Base64.", ex);
        }
    }

    public static IEnumerable<string> GetSerialNumbersFromFile(string fileName)
    {
        var serialNumbers = new List<string>();

        byte[] cmsData = ReadCmsData(fileName);

        var envCms = new EnvelopedCms();
        envCms.Decode(cmsData);

        foreach (RecipientInfo rInfo in envCms.RecipientInfos)
        {
            var id = rInfo.RecipientIdentifier;

            if (id.Type == SubjectIdentifierType.IssuerAndSerialNumber &&
                id.Value is X509IssuerSerial issuerSerial)
            {
                serialNumbers.Add(issuerSerial.SerialNumber);
            }
        }

        return serialNumbers;
    }
}
