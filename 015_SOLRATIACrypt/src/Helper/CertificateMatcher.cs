/*
 * Chooses the sender's private key and the receiver's certificate for one exchange. GetBestMatch
 * takes the sender's currently valid keys from the global private store and the receiver's
 * currently valid certificates from CertificateManager. If either list is empty, it fails early
 * with a sender- or receiver-specific exception. It then tries each algorithm and key-length pair
 * in CertPriorities through FindMatchForPriority and keeps the match with the lowest Priority
 * number. If no pair is held by both sides, NoMatchingCertificatesFoundException is raised.
 */
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Log;
using SOLRATIA.Crypt.Model;
using System.Collections.Generic;
using System.Linq;

namespace SOLRATIA.Crypt.Helper
{
    internal class CertificateMatcher
    {
        /// <summary>
        /// A lower Priority number is preferred. If both sides hold both kinds, RSASSA-PSS/4096
        /// (priority 1) beats sha256RSA/2048 (priority 4). Algorithm and length pairs not listed
        /// here are never matched, even when both sides share them.
        /// </summary>
        private static readonly List<CertPriority> CertPriorities = new List<CertPriority>() {
            new CertPriority{Priority = 1, Algorithm = "RSASSA-PSS", Length = 4096},
            new CertPriority{Priority = 4, Algorithm = "sha256RSA", Length = 2048}
        };

        internal static CertificatesMatch GetBestMatch(string senderIdentifier, string receiverIdentifier)
        {
            Logger.Debug($"Suche nach bester Übereinstimmung für Sender {senderIdentifier} und Empfänger {receiverIdentifier}");
            // LoadCertificates may return null. The null-conditional chain below then yields null,
            // and the count check treats that as zero keys.
            var privateCerts = Globals.PrivateCertStore.LoadCertificates();
            // sorting with newest first
            var senderPrivateCerts = privateCerts?.Where(x => x.Identifier == senderIdentifier && x.IsValidNow).OrderByDescending(x => x.ValidFrom).ToList();

            Logger.Debug($"{senderPrivateCerts?.Count ?? 0} gültige Schlüssel für Sender {senderIdentifier} gefunden");

            if ((senderPrivateCerts?.Count ?? 0) < 1)
            {
                throw new NoSenderCertificateFoundException(senderIdentifier);
            }

            var receiverCertificates = CertificateManager.GetCertificatesByIdentifier(receiverIdentifier, true);
            // Expired or not-yet-valid receiver certificates are dropped before the emptiness
            // check. A receiver whose certificates are all outside their validity window is
            // therefore reported as having no certificate.
            receiverCertificates = receiverCertificates?.Where(x => x.IsValidNow).ToList();

            Logger.Debug($"{receiverCertificates?.Count ?? 0} gültige Zertifikate für Empfänger {receiverIdentifier} gefunden");

            if ((receiverCertificates?.Count ?? 0) < 1)
            {
                throw new NoReceiverCertificateFoundException(receiverIdentifier);
            }

            // sorting with newest first
            receiverCertificates = receiverCertificates?.OrderByDescending(x => x.ValidFrom).ToList();

            CertificatesMatch bestMatch = null;
            // 999 is above every listed priority, so the first match found always takes over the
            // best-match slot.
            var bestMatchValue = 999;
            CertPriority bestMatchAlgorithm = null;


            foreach (var certPriority in CertPriorities)
            {
                var match = FindMatchForPriority(certPriority, senderPrivateCerts, receiverCertificates);
                if (match == null)
                {
                    continue;
                }

                // The strict comparison keeps the earlier entry on equal priority. Because
                // CertPriorities is in ascending order, the first match found is also the final
                // result.
                if (bestMatch == null || bestMatchValue > certPriority.Priority)
                {
                    bestMatch = match;
                    bestMatchValue = certPriority.Priority;
                    bestMatchAlgorithm = certPriority;
                }
            }

            if (bestMatch == null)
            {
                Logger.Debug("Keine Übereinstimmung gefunden für Empfänger " + receiverIdentifier + " und Absender " + senderIdentifier);
                throw new NoMatchingCertificatesFoundException(senderIdentifier, receiverIdentifier);
            }
            // bestMatchAlgorithm is always set together with bestMatch, so it cannot be null here.
            Logger.Debug($"Sicherste Übereinstimmung: {bestMatchAlgorithm.Algorithm} mit Länge {bestMatchAlgorithm.Length} - Absender: {bestMatch.InternalCertificate.Serial}, Empfänger: {bestMatch.ExternalCertificate.Serial}");

            return bestMatch;
        }

        /// <summary>
        /// Returns null unless both sides hold a certificate with exactly this algorithm string and
        /// key length. The receiver is checked first, so a missing receiver certificate skips the
        /// sender search.
        /// </summary>
        private static CertificatesMatch FindMatchForPriority(CertPriority certPriority, List<PrivateCertItem> privateCerts, List<CertificateObject> receiverCertificates)
        {
            Logger.Debug($"Suche nach Match für Algorithmus {certPriority.Algorithm} und Schlüssellänge {certPriority.Length}");

            //from cert list use newest cert for that algorithm/keysize
            var receiverCert = receiverCertificates?.OrderByDescending(x => x.ValidFrom).FirstOrDefault(x => x.Algorithm == certPriority.Algorithm && x.KeyLength == certPriority.Length);
            // Among receiver certificates with this algorithm and length, the one with the latest
            // ValidFrom has already been taken. For example, of two sha256RSA/2048 certificates,
            // the later-starting one wins.
            if (receiverCert == null)
            {
                return null;
            }

            Logger.Debug($"Empfänger hat Zertifikat für Algorithmus {certPriority.Algorithm} und Schlüssellänge {certPriority.Length}: Serial {receiverCert.Serial}");

            //use newest cert for that algorithm/keysize
            var myKey = privateCerts?.OrderByDescending(x => x.ValidFrom).FirstOrDefault(x => x.Algorithm == certPriority.Algorithm && x.KeyLength == certPriority.Length);

            // The sender side uses the same rule. A sender holding only RSASSA-PSS/4096 keys has
            // no key for the sha256RSA/2048 priority.
            if (myKey == null)
            {
                return null;
            }

            Logger.Debug($"Absender hat Schlüssel für Algorithmus {certPriority.Algorithm} und Schlüssellänge {certPriority.Length}: Serial {myKey.Serial}");
            return new CertificatesMatch() { ExternalCertificate = receiverCert, InternalCertificate = myKey };
        }

        /// <summary>
        /// Result pair: ExternalCertificate is the receiver's certificate, and InternalCertificate
        /// is the sender's own private key entry.
        /// </summary>
        internal class CertificatesMatch
        {
            public CertificateObject ExternalCertificate { get; set; }
            public PrivateCertItem InternalCertificate { get; set; }
        }

        /// <summary>
        /// Algorithm is compared by exact string equality with the certificate's Algorithm, and
        /// Length with its KeyLength.
        /// </summary>
        private class CertPriority
        {
            public int Priority { get; set; }
            public string Algorithm { get; set; }
            public int Length { get; set; }
        }
    }


}
