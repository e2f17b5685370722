using System.Collections.Generic;
using System.Security;
using SOLRATIA.Crypt.Certificate;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Interfaces;
using SOLRATIA.Crypt.Log;

namespace SOLRATIA.Crypt
{
    /// <summary>
    /// Gemeinsame Einstellungen und Speicher der Bibliothek
    /// </summary>
    internal static class Globals
    {
        /// <summary>
        /// Empfänger der Log-Meldungen (siehe Logger)
        /// </summary>
        internal static LogAction LogAction { get; set; }

        /// <summary>
        /// Nimmt bei der Verschlüsselung den Absender als zweiten Empfänger auf
        /// </summary>
        internal static bool AddSenderToEncryption { get; set; } = false;

        /// <summary>
        /// Akzeptiert Root-Zertifikate einer Test-PKI
        /// </summary>
        internal static bool AllowTestPki { get; set; } = false;

        /// <summary>
        /// Dateiname des privaten Schlüsselspeichers
        /// </summary>
        internal static string StoreFileName { get; set; } = "store.dat";

        internal static bool EnablePrivateCertificateCaching { get; set; } = false;

        /// <summary>
        /// Master-Passwort des privaten Schlüsselspeichers, null = eingebauter Schlüssel
        /// </summary>
        internal static SecureString StoreMasterPassword { get; set; }

        internal static IPrivateCertStore PrivateCertStore { get; set; }

        /// <summary>
        /// Speicher der öffentlichen Zertifikate (z. B. Schlüsselliste)
        /// </summary>
        internal static List<IPublicCertStore> PublicCertStores { get; } = new List<IPublicCertStore>();

        internal static IWorkingCertStore WorkingStore { get; set; } = new Certificate.Stores.WorkingStore();

        internal static RootCertManager RootCertManager { get; } = new RootCertManager();

        /// <summary>
        /// Lädt die privaten Zertifikate in den WorkingStore, falls dieser noch leer ist.
        /// </summary>
        internal static void EnsurePrivateCertificates()
        {
            if (WorkingStore.PrivateCertCount > 0)
                return;

            if (PrivateCertStore == null || WorkingCertHelper.UpdateWorkingStore() == 0)
                throw new PrivateCertStoreEmptyException(PrivateCertStore?.GetType().Name);
        }
    }
}
