/*
 * Certificate container formats recognised for import: PKCS#12, PKCS#7 and PEM.
 */
namespace SOLRATIA.Crypt.Certificate
{
    internal enum ImportType
    {
        P12,
        P7C,
        PEM
    }
}
