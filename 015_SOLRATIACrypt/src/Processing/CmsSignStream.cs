/*
 * Wraps a BouncyCastle CMS signed-data stream generator as a write-only Stream that signs
 * everything written to it with a private key taken from Globals.WorkingStore, embedding the
 * content and the signer's certificate chain in the output. Each constructor first calls
 * Globals.EnsurePrivateCertificates and resolves the signer certificate (by identifier, by serial,
 * or passed in). It then fetches that certificate's working set and calls CreateSignStream, which
 * picks the signature scheme from the certificate's own signature algorithm. A Stopwatch times the
 * initialisation and then the span from the first Write to Close, for debug logs. ProcessingInfo
 * records the signer certificate and ends as Success after Close or Error on any exception; it is
 * never set to Working here.
 */
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Utilities.Collections;
using System.Diagnostics;
using System.IO;
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Log;

namespace SOLRATIA.Crypt.Processing
{
    public class CmsSignStream : Stream
    {
        #region private
        /// <summary>
        /// Stream returned by CmsSignedDataStreamGenerator.Open; all written data passes through
        /// it.
        /// </summary>
        private readonly Stream _signStream;
        /// <summary>
        /// Set only after the inner stream closed successfully, so a failed Close can be retried
        /// and Flush does nothing once closed.
        /// </summary>
        private bool _isClosed = false;
        /// <summary>
        /// Stopped and reset at the end of each constructor and restarted on the first Write, so it
        /// is reused for two separate measurements.
        /// </summary>
        private Stopwatch _stopwatch;
        /// <summary>
        /// Not readonly because the ref constructor replaces it with the caller's object.
        /// </summary>
        private ProcessingInfo _processingInfo;
        private bool _isFirstWrite = true;

        private Stream CreateSignStream(Stream outputStream, SOLRATIA.Crypt.Model.WorkingSet workingSet)
        {
            try
            {
                var certEntry = workingSet.X509CertificateEntry;
                var privateKeyEntry = workingSet.AsymmetricKeyEntry;

                var gen = new CmsSignedDataStreamGenerator();
                var stopwatch = Stopwatch.StartNew();

                // The signer depends on how the certificate itself is signed. The PSS OID adds a
                // PSS signer with SHA-256, and SHA-256withRSA adds a signer with SHA-256 and the
                // default encryption for the key. Any other algorithm throws, which the catch
                // below turns into an Error state.
                if (certEntry.Certificate.SigAlgOid == "1.2.840.113549.1.1.10")// RsaSsaPss
                    gen.AddSigner(privateKeyEntry.Key, certEntry.Certificate, CmsSignedDataStreamGenerator.EncryptionRsaPss,
                           CmsSignedDataStreamGenerator.DigestSha256);
                else if(certEntry.Certificate.SigAlgName == "SHA-256withRSA")
                    gen.AddSigner(privateKeyEntry.Key, certEntry.Certificate,
                           CmsSignedDataStreamGenerator.DigestSha256);
                else throw new System.Exception(certEntry.Certificate.SigAlgName+" is not supported!");
                
                Logger.Debug(string.Format("CreateSignStream: AddSigner abgeschlossen - {0}ms", stopwatch.ElapsedMilliseconds));
                // The chain that Globals.RootCertManager builds for the signer certificate is put
                // into a store and added to the signed data, so the output carries the signer's
                // chain.
                var certChain = Globals.RootCertManager.GetChain(certEntry.Certificate);
                Logger.Debug(string.Format("CreateSignStream: GetChain abgeschlossen - {0}ms", stopwatch.ElapsedMilliseconds));

                IStore<Org.BouncyCastle.X509.X509Certificate> store = CollectionUtilities.CreateStore(certChain);
                gen.AddCertificates(store);
                // Certificates in the output are written in DER encoding.
                gen.UseDerForCerts = true;

                // The true argument encapsulates the written content inside the signed data, so
                // the output holds both the data and its signature.
                var signedDataStream = gen.Open(outputStream, true);
                Logger.Debug(string.Format("CreateSignStream: Open abgeschlossen - {0}ms", stopwatch.ElapsedMilliseconds));

                return signedDataStream;
            }
            catch
            {
                // Every constructor assigns _processingInfo before calling this method; the check
                // only keeps the catch from failing on null.
                if (_processingInfo != null)
                {
                    _processingInfo.ProcessingState = ProcessingState.Error;
                }
                throw;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Signs with the most recent certificate for the identifier. A certificate that is not
        /// valid now only produces a warning, and signing still goes ahead.
        /// </summary>
        public CmsSignStream(string identifier, Stream outputStream)
        {
            Globals.EnsurePrivateCertificates();
            _processingInfo = new ProcessingInfo();
            _stopwatch = new Stopwatch();
            _stopwatch.Start();

            Logger.Debug("Initialisiere Signatur durch Identifikator " + identifier);
            CertificateObject certificateObject = CertificateManager.GetMostRecentCertificateByIdentifier(identifier, false);
            if (!certificateObject.IsValidNow)
            {
                Logger.Warn(string.Format("Warnung: Zertifikat mit Serial {0} ist nicht mehr gültig (gültig von {1} bis {2})", certificateObject.Serial, certificateObject.ValidFrom, certificateObject.ValidUntil));
            }

            // The working set holding the certificate entry and private key is looked up by serial
            // plus the identifier given by the caller.
            var workingSet = Globals.WorkingStore.GetWorkingSet(certificateObject.Serial, identifier);
            Logger.Debug(string.Format("Initialisiere Signatur mit Serial {0} von {1} - Vergangene Zeit: {2}ms", certificateObject.Serial, identifier, _stopwatch.ElapsedMilliseconds));

            _signStream = CreateSignStream(outputStream, workingSet);
            Logger.Debug(string.Format("Signatur mit Serial {0} von {1} initialisiert - Vergangene Zeit: {2}ms", certificateObject.Serial, identifier, _stopwatch.ElapsedMilliseconds));
            // Stopping and resetting here makes the time logged in Close cover only the span from
            // the first Write.
            _stopwatch.Stop();
            _stopwatch.Reset();

            // Only the sender certificate is recorded; signing has no receiver.
            _processingInfo.SenderCertificate = certificateObject;
        }

        /// <param name="processingInfo">Prozessinformation mit SenderCertificate</param>
        public CmsSignStream(string identifier, Stream outputStream, ref ProcessingInfo processingInfo)
            : this(identifier, outputStream)
        {
            // Copies the state and signer certificate of the chained constructor into the caller's
            // object and then keeps that object, so later Success or Error states reach the
            // caller. A null argument is replaced by a new ProcessingInfo.
            if (_processingInfo != null && processingInfo != null)
            {
                processingInfo.ProcessingState = _processingInfo.ProcessingState;
                processingInfo.SenderCertificate = _processingInfo.SenderCertificate;
            }

            _processingInfo = processingInfo == null ? new ProcessingInfo() : processingInfo;
        }

        /// <summary>
        /// Uses the first certificate returned for the serial and takes the identifier for the
        /// working-set lookup from that certificate.
        /// </summary>
        public CmsSignStream(Stream outputStream, string serial)
        {
            Globals.EnsurePrivateCertificates();
            _processingInfo = new ProcessingInfo();
            _stopwatch = new Stopwatch();
            _stopwatch.Start();

            Logger.Debug("Initialisiere Signatur durch Serial " + serial);
            var certificateObjects = CertificateManager.GetCertificatesBySerial(serial, false);
            var certificateObject = certificateObjects[0];
            if (!certificateObject.IsValidNow)
            {
                Logger.Warn(string.Format("Warnung: Zertifikat mit Serial {0} ist nicht mehr gültig (gültig von {1} bis {2})", certificateObject.Serial, certificateObject.ValidFrom, certificateObject.ValidUntil));
            }

            var workingSet = Globals.WorkingStore.GetWorkingSet(certificateObject.Serial, certificateObject.Identifier);
            Logger.Debug(string.Format("Initialisiere Signatur mit Serial {0} von {1} - Vergangene Zeit: {2}ms", certificateObject.Serial, certificateObject.Identifier, _stopwatch.ElapsedMilliseconds));

            _signStream = CreateSignStream(outputStream, workingSet);
            Logger.Debug(string.Format("Signatur mit Serial {0} von {1} initialisiert - Vergangene Zeit: {2}ms", certificateObject.Serial, certificateObject.Identifier, _stopwatch.ElapsedMilliseconds));
            _stopwatch.Stop();
            _stopwatch.Reset();

            _processingInfo.SenderCertificate = certificateObject;
        }

        /// <summary>
        /// The signer certificate is passed in, but the private key still comes from
        /// Globals.WorkingStore, found by the certificate's serial and identifier.
        /// </summary>
        internal CmsSignStream(Stream outputStream, CertificateObject certificateObject)
        {
            Globals.EnsurePrivateCertificates();
            _processingInfo = new ProcessingInfo();
            _stopwatch = new Stopwatch();
            _stopwatch.Start();

            Logger.Debug("Initialisiere Signatur durch übergebenes Zertifikat mit Serial " + certificateObject.Serial);
            var passedCertObject = certificateObject;
            if (!passedCertObject.IsValidNow)
            {
                Logger.Warn(string.Format("Warnung: Zertifikat mit Serial {0} ist nicht mehr gültig (gültig von {1} bis {2})", passedCertObject.Serial, passedCertObject.ValidFrom, passedCertObject.ValidUntil));
            }

            var workingSet = Globals.WorkingStore.GetWorkingSet(passedCertObject.Serial, passedCertObject.Identifier);
            Logger.Debug(string.Format("Initialisiere Signatur durch übergebenes Zertifikat mit Serial {0} von {1} - Vergangene Zeit: {2}ms", passedCertObject.Serial, passedCertObject.Identifier, _stopwatch.ElapsedMilliseconds));

            _signStream = CreateSignStream(outputStream, workingSet);
            Logger.Debug(string.Format("Signatur mit übergebenem Zertifikat mit Serial {0} von {1} initialisiert - Vergangene Zeit: {2}ms", passedCertObject.Serial, passedCertObject.Identifier, _stopwatch.ElapsedMilliseconds));
            _stopwatch.Stop();
            _stopwatch.Reset();

            _processingInfo.SenderCertificate = passedCertObject;
        }
        #endregion

        #region Stream
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => _signStream.Length;
        public override long Position { get => _signStream.Position; set => throw new System.NotSupportedException(); }

        /// <summary>
        /// After Close, Flush does nothing instead of touching the closed inner stream.
        /// </summary>
        public override void Flush()
        {
            try
            {
                if (!_isClosed)
                    _signStream.Flush();

            }
            catch
            {
                if (_processingInfo != null)
                {
                    _processingInfo.ProcessingState = ProcessingState.Error;
                }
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
                if (_isClosed)
                {
                    throw new WriteToClosedStreamException();
                }

                // Restarting the stopwatch here means the time logged in Close covers data
                // processing only; later writes go straight to the inner stream.
                if (_isFirstWrite)
                {
                    _stopwatch.Start();
                    Logger.Debug("Starte Datenverarbeitung für Signatur");
                    _isFirstWrite = false;
                }

                _signStream.Write(buffer, offset, count);
            }
            catch
            {
                if (_processingInfo != null)
                {
                    _processingInfo.ProcessingState = ProcessingState.Error;
                }

                throw;
            }
        }

        /// <summary>
        /// Flushes and closes the inner stream and then the base stream. _isClosed and Success are
        /// set only after all of that succeeds, so a failed Close leaves _isClosed false and
        /// records Error. If Close runs without any prior Write, the logged time is 0ms.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (!_isClosed)
                {
                    Logger.Debug(string.Format("Schließe Datenverarbeitung für Signatur - Vergangene Zeit: {0}ms", _stopwatch.ElapsedMilliseconds));
                    _stopwatch.Stop();
                    _signStream.Flush();
                    _signStream.Close();
                    base.Close();
                    _isClosed = true;
                    if (_processingInfo != null)
                    {
                        _processingInfo.ProcessingState = ProcessingState.Success;
                    }
                }
            }
            catch
            {
                if (_processingInfo != null)
                {
                    _processingInfo.ProcessingState = ProcessingState.Error;
                }
                throw;
            }
        }
        #endregion
    }
}
