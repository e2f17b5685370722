/*
 * Turns the state of the configured certificates and the license registration into numeric exit
 * codes and warnings, reading the shared configuration KonfigurationGesamt through the static
 * import of FunktionenCore. ExitCodeZumZertifikatsStatusDerKonfiguration maps the active
 * certificate's status to a base code of 0, 9 or 10. It hands that code to PruefeRegistrierStatus,
 * which can keep it or replace it with 30 for a missing or unreadable registration, 21 for an
 * unregistered installation, or, for a fully configured certificate, a sum of flag values.
 * ZertifikatInDerWarnzeit changes Environment.ExitCode directly instead of returning a value, and
 * ZertifikatsStatusDerKonfiguration only reports the status.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VerEntSchluesseln = SOLRATIA.dakota.Helper.VerEntSchluesseln;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Extensions;
using System;
using System.IO;
using System.Linq;
using static SOLRATIA.dakota.FunktionenCore.FunktionenCore;

namespace SOLRATIA.dakota.FunktionenCore
{
    public class ZertifikatsStatus : IZertifikatsStatus
    {
        /// <summary>
        /// All four dependencies are null-checked, and the logger is resolved with
        /// GetRequiredService, so construction throws if no ILogger&lt;ZertifikatsStatus&gt; is
        /// registered.
        /// </summary>
        public ZertifikatsStatus(IServiceProvider serviceProvider, StammdatenServices stammdatenServices, Helper.Helper helper, VerEntSchluesseln verEntSchluesseln)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(stammdatenServices);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(verEntSchluesseln);

            ServiceProvider = serviceProvider;
            StammdatenServices = stammdatenServices;
            Helper = helper;
            VerEntSchluesseln = verEntSchluesseln;
            Logger = ServiceProvider.GetRequiredService<ILogger<ZertifikatsStatus>>();
        }

        private Helper.Helper Helper { get; }

        private ILogger<ZertifikatsStatus> Logger { get; }

        /// <summary>
        /// Kept for later use as well: PruefeRegistrierStatus resolves the Sicherung logger and
        /// IMessageBoxService from it on each call.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        private StammdatenServices StammdatenServices { get; }

        private VerEntSchluesseln VerEntSchluesseln { get; }

        /// <summary>
        /// An empty certificate list or a missing active certificate both give base 10 with
        /// Unbekannt, so the registration check then decides between 10 and 21. The result is
        /// whatever PruefeRegistrierStatus returns, not necessarily the base code chosen here.
        /// </summary>
        public int ExitCodeZumZertifikatsStatusDerKonfiguration()
        {
            if (KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
            {
                return PruefeRegistrierStatus(10, CertificateStatus.Unbekannt);
            }

            if (KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                return PruefeRegistrierStatus(10, CertificateStatus.Unbekannt);
            }

            // Passing the real status matters mainly for FertigKonfiguriert, because
            // PruefeRegistrierStatus treats all the other listed statuses the same and differs
            // only in the base code they carry (9 or 10).
            switch (KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus)
            {
                case CertificateStatus.FertigKonfiguriert:
                    return PruefeRegistrierStatus(0, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);
                case CertificateStatus.KeinPrivaterSchluessel:
                case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                case CertificateStatus.Beantragt:
                case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    return PruefeRegistrierStatus(10, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);
                case CertificateStatus.ZuWenigZertifikate:
                case CertificateStatus.Abgelaufen:
                    return PruefeRegistrierStatus(9, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus);
                default:
                    return PruefeRegistrierStatus(10, CertificateStatus.Unbekannt);
            }
        }

        /// <summary>
        /// Every level of the configuration is checked for null, so missing data leaves
        /// Environment.ExitCode untouched.
        /// </summary>
        public void ZertifikatInDerWarnzeit()
        {
            if (KonfigurationGesamt.Zertifikate != null)
            {
                if (KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                {
                    if (KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag != null)
                    {
                        if (KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis != null)
                        {
                            DateTime now = DateTime.Now;
                            // The subtraction of a nullable DateTime yields a nullable TimeSpan,
                            // and the cast is safe because of the check above. For example, an
                            // expiry 36 hours ahead gives TotalDays 1.5.
                            TimeSpan tagDifferenz = (TimeSpan)(KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis - now);

                            /// Wenn es an demselben Tag abläuft, ist die Anzahl der Tage Null, trotzdem ist es noch gültig
                            if (tagDifferenz.TotalDays < 0 && ProgrammArgumente.IsExecuteModus)
                            {
                                // The exit code is only set to 10 in execute mode. Outside it, an
                                // expired certificate falls through to the warning check, where a
                                // negative TotalDays is compared against the configured threshold.
                                Environment.ExitCode = 10;
                                Logger.LogWarning("Das Zertifikat von {Id} unter \"{Verzeichnis}\" ist am {GueltigBis:dd.MM.yyyy HH:mm:ss} abgelaufen", KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis);
                                return;
                            }

                            if (tagDifferenz.TotalDays <= KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                            {
                                // This increments rather than sets, so it adds 1 to whatever code
                                // earlier steps left: 0 becomes 1, and 9 becomes 10.
                                Environment.ExitCode++;
                                Logger.LogWarning("Das Zertifikat von {Id} unter \"{Verzeichnis}\" läuft am {GueltigBis:dd.MM.yyyy HH:mm:ss} ab", KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id, KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty list and a missing active certificate both report KeinPrivaterSchluessel here,
        /// while the exit-code method uses Unbekannt for the same cases.
        /// </summary>
        public CertificateStatus ZertifikatsStatusDerKonfiguration()
        {
            if (KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
            {
                return CertificateStatus.KeinPrivaterSchluessel;
            }

            return KonfigurationGesamt.Zertifikate.AktivesZertifikat?.Antrag.CertificateStatus ?? CertificateStatus.KeinPrivaterSchluessel;
        }

        /// <summary>
        /// More than two failures together with an exceeded deadline gives 50. Otherwise, two or
        /// more failures or a failure today gives 41, and anything else gives 40. For example,
        /// three failures without an exceeded deadline gives 41.
        /// </summary>
        private int GetExitcodeServerNichtErreichbar()
        {
            if (StammdatenServices.StammdatenServerAnbindung.AnzahlFehlVersuche > 2 && StammdatenServices.StammdatenServerAnbindung.VerbindungsfristUeberschritten)
            {
                return 50;
            }
            else if (StammdatenServices.StammdatenServerAnbindung.AnzahlFehlVersuche > 1 || StammdatenServices.StammdatenServerAnbindung.LetzterFehlVersuchHeute)
            {
                return 41;
            }

            return 40;
        }

        /// <summary>
        /// exitCode is the caller's base code. A null certificateStatus skips the switch and only
        /// the registration decides the result, at the end of the method.
        /// </summary>
        private int PruefeRegistrierStatus(int exitCode, CertificateStatus? certificateStatus)
        {
            string fehler = string.Empty;

            /// Überprüfung der registrierung
            string pfadZurDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

            int lokalerExitcode = exitCode;

            RegisterRequest registerRequest;

            // When registration is required, a missing file or failed decryption returns 30 before
            // the certificate status is looked at. Otherwise a record is built with the current
            // time, so RegistriertAm is set and the 21 results cannot occur.
            if (KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                if (!File.Exists(pfadZurDatei))
                {
                    Logger.LogInformation("Die Lizenz ist nicht registriert.");
                    return 30;
                }

                // Decrypts the file and deserializes it as RegisterRequest. If no object comes
                // back, an empty error text is replaced so that the warning still says something.
                VerEntSchluesseln.Entschluesseln(pfadZurDatei, typeof(RegisterRequest), out object? xmlObject, out fehler);

                if (xmlObject == null)
                {
                    if (string.IsNullOrEmpty(fehler))
                    {
                        fehler = "xmlObject ist NULL";
                    }

                    Logger.LogWarning("Die Registrierungsdatei konnte nicht eingelesen werden. {Error}", fehler);
                    return 30;
                }

                registerRequest = (RegisterRequest)xmlObject;
            }
            else
            {
                registerRequest = new()
                {
                    RegistriertAm = DateTime.Now,
                    LizenzPruefung = LicenceValidationResult.LizenzFreigeschaltet
                };
            }

            if (certificateStatus != null)
            {
                switch (certificateStatus)
                {
                    case CertificateStatus.Unbekannt:
                    case CertificateStatus.KeinPrivaterSchluessel:
                    case CertificateStatus.ZertifizierungsAntwortNichtEingelesen:
                    case CertificateStatus.ZuWenigZertifikate:
                    case CertificateStatus.Beantragt:
                    case CertificateStatus.ZertifizierungsAntragNichtGestellt:
                    case CertificateStatus.Abgelaufen:
                        // For every status other than FertigKonfiguriert, a registered
                        // installation keeps the caller's code, and an unregistered one gets 21.
                        if (registerRequest.RegistriertAm != null)
                        {
                            return lokalerExitcode;
                        }

                        return 21;
                    case CertificateStatus.FertigKonfiguriert:
                        // The result is built up from 0 as a sum: 1 for the warning period, 100
                        // for an available master-data update, 200 for a due backup hint, and 90
                        // if any certificate in the list is expired or has too few certificates.
                        // For example, 1 + 200 + 0 + 90 = 291.
                        lokalerExitcode = 0;
                        int statusErneuerung = StammdatenServices.StammdatenUpdate.IsStammdatenUpdateAvailable() ? 100 : 0;

                        // A new Sicherung is created on each call. GetRequiredService throws if
                        // its logger or IMessageBoxService is not registered.
                        Sicherung sicherung = new Sicherung(ServiceProvider, ServiceProvider.GetRequiredService<ILogger<Sicherung>>(), Helper, ServiceProvider.GetRequiredService<IMessageBoxService>());
                        int statusHinweisSicherung = sicherung.MussHinweisAufDatenSicherungAngezeigtWerden() ? 200 : 0;

                        int statusUebergebenderZertifikatsstatus = 0;

                        if (KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any(zertifikat => zertifikat.Antrag.CertificateStatus == CertificateStatus.Abgelaufen || zertifikat.Antrag.CertificateStatus == CertificateStatus.ZuWenigZertifikate))
                        {
                            statusUebergebenderZertifikatsstatus = 90;
                        }

                        // The update flag is dropped whenever the 90 flag is set, so 100 and 90
                        // never appear together in the sum.
                        if (statusUebergebenderZertifikatsstatus > 0)
                        {
                            statusErneuerung = 0;
                        }

                        // Turns a missing active certificate into a clear exception instead of a
                        // NullReferenceException in the date check below.
                        if (KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                            throw new InvalidOperationException("FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null");

                        if (KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis != null)
                        {
                            DateTime now = DateTime.Now;
                            TimeSpan tagDifferenz = (TimeSpan)(KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis - now);

                            /// Wenn es an demselben Tag abläuft, ist die Anzahl der Tage Null, trotzdem ist es noch gültig
                            if (tagDifferenz.TotalDays < 0)
                            {
                                // An expired active certificate discards all the collected flags
                                // and returns 10 if registered, or 21 if not.
                                if (registerRequest.RegistriertAm != null)
                                {
                                    return 10;
                                }

                                return 21;

                            }

                            // The warning threshold is counted in days. For example, with a
                            // threshold of 30 and 12 days left, the low part of the result becomes
                            // 1.
                            if (tagDifferenz.TotalDays <= KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                            {
                                lokalerExitcode = 1;
                            }
                        }

                        if (KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                        {
                            // The flag is set before the request, so the server connection treats
                            // this call as mandatory.
                            StammdatenServices.StammdatenServerAnbindung.ServerAnbindungIstNotwendig = true;

                            if (!StammdatenServices.StammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(KonfigurationGesamt.KuServer, KonfigurationGesamt.Lizenznummer, KonfigurationGesamt.UpdateServer.RegistrierungErforderlich, pfadZurDatei, KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, out StammdatenServerResponse response, out bool ersetzeMitZwischenschritt, out fehler))
                            {
                                if (!fehler.IsEmpty())
                                {
                                    Logger.LogWarning("{Warning}", fehler);
                                }

                                // On a failed request, ersetzeMitZwischenschritt selects the
                                // 40/41/50 codes. Otherwise the process exit code is set to 6 and
                                // that value is returned.
                                if (ersetzeMitZwischenschritt)
                                {
                                    return GetExitcodeServerNichtErreichbar();
                                }
                                else
                                {
                                    Environment.ExitCode = 6;
                                    return Environment.ExitCode;
                                }
                            }

                            // Even after a successful request, this flag replaces the summed flags
                            // with the server-unreachable code.
                            if (ersetzeMitZwischenschritt)
                            {
                                return GetExitcodeServerNichtErreichbar();
                            }

                            return lokalerExitcode + statusHinweisSicherung + statusErneuerung + statusUebergebenderZertifikatsstatus;
                        }

                        // Without required registration, no server request is made. The response
                        // is built locally as LizenzFreigeschaltet, which passes the check below,
                        // so the same sum as the online path is returned.
                        StammdatenServerResponse offlineResponse = new()
                        {
                            LizenzPruefung = LicenceValidationResult.LizenzFreigeschaltet
                        };

                        if (offlineResponse.LizenzPruefung == LicenceValidationResult.LizenzFreigeschaltet || offlineResponse.LizenzPruefung == LicenceValidationResult.LizenzAbgelaufen)
                        {
                            return lokalerExitcode + statusHinweisSicherung + statusErneuerung + statusUebergebenderZertifikatsstatus;
                        }

                        return 30;
                }
            }

            // Reached only when certificateStatus is null: a registered installation keeps the
            // caller's code, and an unregistered one gets 21.
            if (registerRequest.RegistriertAm != null)
            {
                return lokalerExitcode;
            }

            return 21;
        }
    }
}
