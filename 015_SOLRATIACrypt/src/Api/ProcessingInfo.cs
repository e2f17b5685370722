/*
 * Carries the state of one processing run, the sender and receiver certificates, and three
 * content-signature warning flags that start false.
 */
namespace SOLRATIA.Crypt.Api
{
    public class ProcessingInfo
    {
        public ProcessingState ProcessingState { get; set; }
        public CertificateObject SenderCertificate { get; set; }
        public CertificateObject ReceiverCertificate { get; set; }
        public bool ContentSignatureInvalidWarning = false;
        public bool ContentSignatureCertExpiredWarning = false;
        public bool ContentSignatureNoSenderMatchWarning = false;
    }
}
