using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            /// <summary>
            /// Determines the validity of the certificate configured as active and reports it as a
            /// status, an exit code or a warning.
            /// </summary>
            public interface IZertifikatsStatus
            {
                #region Öffentliche Methoden

                /// <summary>
                /// Gibt den ExitCode zum Zertifikatsstatus der Konfiguration zurück
                /// </summary>
                int ExitCodeZumZertifikatsStatusDerKonfiguration();

                /// <summary>
                /// Bei Ablauf des Zertifikats in der Warnzeit, Meldung ausgeben
                /// </summary>
                void ZertifikatInDerWarnzeit();

                /// <summary>
                /// Ermittelt den Zertifikat-Gültigkeitsstatus der Konfiguration
                /// </summary>
                /// <returns><see cref="CertificateStatus">Gibt den zu ermittelnden Status des Zertifikats zurück.</see></returns>
                CertificateStatus ZertifikatsStatusDerKonfiguration();

                #endregion
            }
        }
    }
}
