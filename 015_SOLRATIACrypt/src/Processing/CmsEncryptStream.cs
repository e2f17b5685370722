/*
 * Wraps a BouncyCastle CMS enveloped-data stream generator as a write-only Stream that encrypts
 * everything written to it with AES-256-CBC for one receiver certificate. When a sender
 * certificate is given and Globals.AddSenderToEncryption is set, the data is encrypted for the
 * sender too. Each constructor resolves the certificates (by identifier, by serial, by a
 * sender/receiver match, or passed in directly), loads them as BouncyCastle X509 certificates and
 * hands them to GetGeneratorStreamWithRecipient, which picks the key transport by key length.
 * Write, Flush and Close forward to that inner stream and move a shared ProcessingInfo to Working
 * on the first write, to Success after Close and to Error on any exception. The inner generator
 * stream is only closed in Close, so callers must close this stream.
 */
using Org.BouncyCastle.Crypto.Operators;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Log;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Processing
{
    public class CmsEncryptStream : Stream
    {
        /// <summary>
        /// Stream returned by CmsEnvelopedDataStreamGenerator.Open; every write passes through it
        /// into the caller's output stream.
        /// </summary>
        private readonly Stream _cryptoStream;
        /// <summary>
        /// Set at the start of Close, so any later Write throws WriteToClosedStreamException and a
        /// repeated Close returns at once.
        /// </summary>
        private bool _isClosed = false;
        private readonly ProcessingInfo _processingInfo;
        /// <summary>
        /// Makes the first Write switch the state to Working and log the serial exactly once.
        /// </summary>
        private bool _isInitial = true;
        /// <summary>
        /// Only used in the log message of the first Write.
        /// </summary>
        private string _serial = string.Empty;

        #region Constructors

        /// <summary>
        /// Encrypts for the most recent certificate of the identifier alone; null is passed as
        /// sender, so no second recipient is added whatever the global switch says.
        /// </summary>
        public CmsEncryptStream(string recipientIdentifier, Stream outputStream)
        {
            Logger.Debug("Start Verschlüsselung");

            Logger.Debug("Hole aktuellstes Zertifikat für Empfänger: " + recipientIdentifier);
            CertificateObject external = CertificateManager.GetMostRecentCertificateByIdentifier(recipientIdentifier, true);

            // A missing certificate stops construction before any generator stream is opened on
            // the output.
            if (external == null)
            {
                throw new NoReceiverCertificateFoundException(recipientIdentifier);
            }

            Logger.Debug("Lade Zertifkat " + external.Serial);
            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(external);
            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized,
                SenderCertificate = null,
                ReceiverCertificate = external
            };

            _serial = external.Serial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, external.KeyLength, null);
        }

        /// <param name="processingInfo">Prozessinformation mit SenderCertificate</param>
        public CmsEncryptStream(string recipientIdentifier, Stream outputStream, ref ProcessingInfo processingInfo)
            : this(recipientIdentifier, outputStream)
        {
            // The chained constructor has already built its own ProcessingInfo. Its values are
            // copied into the caller's object, and that object then replaces the internal one, so
            // the states set later by Write and Close are visible through the caller's reference.
            if (_processingInfo != null && processingInfo != null)
            {
                processingInfo.ProcessingState = _processingInfo.ProcessingState;
                processingInfo.SenderCertificate = _processingInfo.SenderCertificate;
                processingInfo.ReceiverCertificate = _processingInfo.ReceiverCertificate;
            }

            // A null argument gets a fresh ProcessingInfo instead, so the catch blocks never work
            // on null.
            _processingInfo = processingInfo ?? new ProcessingInfo();
        }

        /// <summary>
        /// Lets CertificateMatcher choose a matching pair of external (receiver) and internal
        /// (sender) certificates. The internal one is passed as a possible second recipient, so the
        /// sender can also decrypt when Globals.AddSenderToEncryption is set.
        /// </summary>
        public CmsEncryptStream(string recipientIdentifier, string senderIdentifier, Stream outputStream)
        {
            Logger.Debug("Start Verschlüsselung");

            Logger.Debug(string.Format("Hole aktuellste Zertifikats-Match für Empfänger: {0} und Sender: {1}",
                recipientIdentifier, senderIdentifier));
            CertificateMatcher.CertificatesMatch certificatesMatch = CertificateMatcher.GetBestMatch(senderIdentifier, recipientIdentifier);
            CertificateObject external = certificatesMatch.ExternalCertificate;
            PrivateCertItem internalCertificate = certificatesMatch.InternalCertificate;

            Logger.Debug("Lade Zertifkat " + external.Serial);
            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(external);

            Logger.Debug("Lade Zertifkat " + internalCertificate.Serial);
            X509Certificate bcCertificateInternal = CertificateHelper.LoadCertificateFromBytes(internalCertificate.ToCertificateObject());

            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized,
                SenderCertificate = certificatesMatch.InternalCertificate.ToCertificateObject(),
                ReceiverCertificate = certificatesMatch.ExternalCertificate
            };

            _serial = external.Serial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, external.KeyLength, bcCertificateInternal);
        }

        /// <summary>
        /// Finds the receiver by serial; when the lookup returns several certificates, the first
        /// entry is used.
        /// </summary>
        public CmsEncryptStream(Stream outputStream, string receiverSerial)
        {
            Logger.Debug("Start Verschlüsselung");

            Logger.Debug("Hole Zertifikat zu Serial " + receiverSerial);
            List<CertificateObject> certificateObjects = CertificateManager.GetCertificatesBySerial(receiverSerial, true);
            // A null result and an empty list are both treated as no receiver certificate.
            if (certificateObjects == null || certificateObjects.Count < 1)
                throw new NoReceiverCertificateFoundException(receiverSerial);

            CertificateObject external = certificateObjects[0];

            Logger.Debug("Lade Zertifikat " + external.Serial);
            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(external);

            _serial = receiverSerial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, external.KeyLength, null);
            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized,
                SenderCertificate = null,
                ReceiverCertificate = external
            };
        }

        /// <summary>
        /// Like the serial constructor above, but also resolves a sender by serial. The sender
        /// lookup, and its NoSenderCertificateFoundException, only happen after the receiver was
        /// found. The resulting ProcessingInfo carries only the state and no certificates.
        /// </summary>
        public CmsEncryptStream(Stream outputStream, string receiverSerial, string senderSerial)
        {
            Logger.Debug("Start Verschlüsselung");

            Logger.Debug("Hole Empfänger-Zertifikat zu Serial " + receiverSerial);
            List<CertificateObject> certificateObjects = CertificateManager.GetCertificatesBySerial(receiverSerial, true);
            if (certificateObjects == null || certificateObjects.Count < 1)
                throw new NoReceiverCertificateFoundException(receiverSerial);

            CertificateObject external = certificateObjects[0];

            Logger.Debug("Hole Sender-Zertifikat zu Serial " + senderSerial);
            certificateObjects = CertificateManager.GetCertificatesBySerial(senderSerial, true);
            if (certificateObjects == null || certificateObjects.Count < 1)
                throw new NoSenderCertificateFoundException(senderSerial);

            CertificateObject internalCertificate = certificateObjects[0];

            Logger.Debug("Lade Empfänger-Zertifikat " + external.Serial);
            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(external);

            Logger.Debug("Lade Sender-Zertifikat " + internalCertificate.Serial);
            X509Certificate bcCertificateInternal = CertificateHelper.LoadCertificateFromBytes(internalCertificate);

            _serial = receiverSerial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, external.KeyLength, bcCertificateInternal);
            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized
            };
        }

        /// <summary>
        /// Takes the receiver certificate directly without a store lookup; ProcessingInfo again
        /// holds only the state.
        /// </summary>
        internal CmsEncryptStream(Stream outputStream, CertificateObject receiverCertificateObject)
        {
            Logger.Debug("Start Verschlüsselung");

            string serial = receiverCertificateObject.Serial;
            Logger.Debug("Zertifikat wurde übergeben mit Serial " + serial);

            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(receiverCertificateObject);

            _serial = serial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, receiverCertificateObject.KeyLength, null);
            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized
            };
        }

        /// <summary>
        /// Receiver and sender are both passed in directly; the sender still becomes a recipient
        /// only when Globals.AddSenderToEncryption is set.
        /// </summary>
        internal CmsEncryptStream(Stream outputStream, CertificateObject receiverCertificateObject, CertificateObject senderCertificateObject)
        {
            Logger.Debug("Start Verschlüsselung");
            string serial = receiverCertificateObject.Serial;
            Logger.Debug("Zertifikat wurde übergeben mit Serial " + serial);

            X509Certificate bcCertificateExternal = CertificateHelper.LoadCertificateFromBytes(receiverCertificateObject);
            X509Certificate bcCertificateInternal = CertificateHelper.LoadCertificateFromBytes(senderCertificateObject);

            _serial = serial;
            _cryptoStream = GetGeneratorStreamWithRecipient(outputStream, bcCertificateExternal, receiverCertificateObject.KeyLength, bcCertificateInternal);
            _processingInfo = new ProcessingInfo
            {
                ProcessingState = ProcessingState.Initialized
            };
        }

        #endregion

        #region private
        /// <param name="senderCertificate">Kann null sein</param>
        private Stream GetGeneratorStreamWithRecipient(Stream outputStream, X509Certificate receiverCertificate, int keyLength, X509Certificate senderCertificate)
        {
            // Key length chooses the key transport. Above 4000 (for example 4096), the content key
            // is wrapped with RSA-OAEP using SHA-256 and MGF1 through an Asn1KeyWrapper. At 4000
            // or below (for example 2048), AddKeyTransRecipient uses the generator's default key
            // transport for the certificate.
            if (keyLength > 4000)
            {
                Logger.Debug($"Verschlüsselung mit Schlüssellänge {keyLength} - nutze RSASSA-PSS");
                string keyTransAlgorithm = "RSA/None/OAEPWITHSHA256ANDMGF1PADDING";
                Asn1KeyWrapper asn1KeyWrapper = new Asn1KeyWrapper(keyTransAlgorithm, receiverCertificate);
                KeyTransRecipientInfoGenerator infoGenerator = new KeyTransRecipientInfoGenerator(receiverCertificate, asn1KeyWrapper);
                CmsEnvelopedDataStreamGenerator gen = new CmsEnvelopedDataStreamGenerator();
                gen.AddRecipientInfoGenerator(infoGenerator);

                // The sender becomes a second recipient only when a sender certificate exists and
                // the global switch is on, and it is wrapped with the same algorithm as the
                // receiver.
                if (senderCertificate != null && Globals.AddSenderToEncryption)
                {
                    Asn1KeyWrapper senderKeyWrapper = new Asn1KeyWrapper(keyTransAlgorithm, senderCertificate);
                    KeyTransRecipientInfoGenerator senderInfoGenerator = new KeyTransRecipientInfoGenerator(senderCertificate, senderKeyWrapper);
                    gen.AddRecipientInfoGenerator(senderInfoGenerator);
                }

                // Both branches encrypt the content with AES-256-CBC; the returned stream writes
                // the enveloped-data structure into outputStream as data arrives.
                return gen.Open(outputStream, CmsEnvelopedGenerator.Aes256Cbc);
            }
            else
            {
                Logger.Debug($"Verschlüsselung mit Schlüssellänge {keyLength} - nutze RSA");
                CmsEnvelopedDataStreamGenerator gen = new CmsEnvelopedDataStreamGenerator();
                gen.AddKeyTransRecipient(receiverCertificate);

                // Same sender rule as in the branch above, here with the default key transport.
                if (senderCertificate != null && Globals.AddSenderToEncryption)
                {
                    gen.AddKeyTransRecipient(senderCertificate);
                }

                return gen.Open(outputStream, CmsEnvelopedGenerator.Aes256Cbc);
            }
        }
        #endregion

        #region Stream
        /// <summary>
        /// Only writing is supported; Read, Seek, SetLength and setting Position throw
        /// NotSupportedException, while Length and Position are read from the inner stream.
        /// </summary>
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => _cryptoStream.Length;
        public override long Position { get => _cryptoStream.Position; set => throw new System.NotSupportedException(); }

        /// <summary>
        /// Forwards to the inner stream without checking _isClosed; a failure marks the processing
        /// as Error before it is rethrown.
        /// </summary>
        public override void Flush()
        {
            try
            {
                _cryptoStream.Flush();
            }
            catch
            {
                _processingInfo.ProcessingState = ProcessingState.Error;
                throw;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new System.NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new System.NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                // This exception is thrown inside the try, so it also sets the state to Error.
                if (_isClosed)
                {
                    throw new WriteToClosedStreamException();
                }

                if (_isInitial)
                {
                    Logger.Debug("Starte Verschlüsselung " + _serial);
                    _processingInfo.ProcessingState = ProcessingState.Working;
                    _isInitial = false;
                }

                _cryptoStream.Write(buffer, offset, count);
            }
            catch
            {
                _processingInfo.ProcessingState = ProcessingState.Error;
                throw;
            }
        }

        /// <summary>
        /// The stream is marked closed before the inner stream is flushed and closed, so a second
        /// Close returns immediately even if the first one threw. Success is set only after the
        /// inner stream and the base stream closed without an exception.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (_isClosed) return;

                _isClosed = true;
                _cryptoStream.Flush();
                _cryptoStream.Close();
                base.Close();

                _processingInfo.ProcessingState = ProcessingState.Success;
            }
            catch
            {
                _processingInfo.ProcessingState = ProcessingState.Error;
                throw;
            }
        }
        #endregion
    }
}
