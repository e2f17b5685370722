/*
 * Works out the state of the active certificate from the global configuration and turns it into a
 * numeric process exit code. ExitCodeZumZertifikatsStatusDerKonfiguration picks a start code from
 * the certificate status and passes it to PruefeRegistrierStatus. That method first checks the
 * license registration, read from Registrierung.xml in the system directory when registration is
 * required. For a valid certificate it then adds hint values, may query the master data server,
 * and uses GetExitcodeServerNichtErreichbar when that server cannot be reached.
 * ZertifikatInDerWarnzeit works on its own: it writes to Environment.ExitCode and logs when the
 * certificate has expired or is close to expiry.
 */
using System;
using System.IO;
using System.Linq;
using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.StammdatenServer;
using NLog;

namespace SOLRATIA.dakota
{
    public class ZertifikatsStatus
    {
        /// <summary>
        /// Returns ZertifikatNichtVorhanden when the certificate list is empty or no active
        /// certificate is set. Otherwise it returns the status stored in the active certificate's
        /// ZertifizierungsAntrag, which must be a ZertifikatsDaten for the cast to succeed.
        /// </summary>
        public ZertifikatsStatusEnum ZertifikatsStatusDerKonfiguration()
        {
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any())
            {
                return ZertifikatsStatusEnum.ZertifikatNichtVorhanden;
            }

            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                return ZertifikatsStatusEnum.ZertifikatNichtVorhanden;
            }

            return ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatsStatus;
        }

        /// <summary>
        /// Chooses a start code from the active certificate's status and lets
        /// PruefeRegistrierStatus produce the final code: 0 for Gueltig, 9 for Gesperrt, 10 for the
        /// rest. A missing list or active certificate, and any status not named in the switch, is
        /// passed on as NichtGeprueft with 10.
        /// </summary>
        public int ExitCodeZumZertifikatsStatusDerKonfiguration()
        {
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any())
            {
                return PruefeRegistrierStatus(10, ZertifikatsStatusEnum.NichtGeprueft);
            }

            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            {
                return PruefeRegistrierStatus(10, ZertifikatsStatusEnum.NichtGeprueft);
            }

            switch (((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatsStatus)
            {
                case ZertifikatsStatusEnum.Gueltig:
                    return PruefeRegistrierStatus(0, ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatsStatus);
                case ZertifikatsStatusEnum.Revoziert:
                case ZertifikatsStatusEnum.Abgelaufen:
                case ZertifikatsStatusEnum.NochNichtGueltig:
                case ZertifikatsStatusEnum.ZertifikatNichtVorhanden:
                    return PruefeRegistrierStatus(10, ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatsStatus);
                case ZertifikatsStatusEnum.Gesperrt:
                    return PruefeRegistrierStatus(9, ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatsStatus);
                default:
                    return PruefeRegistrierStatus(10, ZertifikatsStatusEnum.NichtGeprueft);
            }
        }

        /// <summary>
        /// For every status except Gueltig the result is the given exitCode when a registration
        /// date exists, otherwise 21. For Gueltig the exitCode argument is ignored and the code is
        /// rebuilt from 0.
        /// </summary>
        private static int PruefeRegistrierStatus(int exitCode, ZertifikatsStatusEnum zertifikatsStatus)
        {
            string strFehler;

            var pfadRegisterRequest = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            RegisterRequest registerRequest;
            // When registration is required, a missing Registrierung.xml ends the check with 30
            // before the certificate status is looked at.
            if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                if (!File.Exists(pfadRegisterRequest))
                {
                    FunktionenCore.ProgrammLogger.Info("Die Lizenz ist nicht registriert.");
                    return 30;  // Lizenz ist nicht registriert
                }

                object lizenzObjekt;
                var verEntSchluesseln = new VerEntSchluesseln();
                verEntSchluesseln.Entschluesseln(pfadRegisterRequest, typeof(RegisterRequest), out lizenzObjekt, out strFehler);
                registerRequest = (RegisterRequest)lizenzObjekt;
            }
            else
            {
                // Without required registration, a request carrying the current time as its
                // registration date is built here, so RegistriertAm.HasValue holds and none of the
                // 21 results below can occur in this mode.
                registerRequest = new RegisterRequest { RegistriertAm = DateTime.Now, LizenzPruefung = SOLRATIA.StammdatenServer.LizenzPruefungsErgebnisEnum.GueltigeLizenzOhneOnlineKommunikation };
            }

            switch (zertifikatsStatus)
            {
                case ZertifikatsStatusEnum.Gueltig:
                    exitCode = 0;
                    var stammdatenUpdate = new StammdatenUpdate();
                    var stammDatenUpdate = (stammdatenUpdate.MussHinweisAufStammdatenUpdateAngezeigtWerden()) ? 100 : 0;   // 100 fuer StammdatenServer
                    var sicherung = new Sicherung();
                    var datensicherung = (sicherung.MussHinweisAufDatenSicherungAngezeigtWerden()) ? 200 : 0;  // 200 fuer Datensicherung
                    // The result is a sum: 0 or 1 for expiry, plus 200, 100 and 90 for the hints.
                    // Example: a valid certificate 10 days before expiry, a 30-day warning window,
                    // backup hint due, master data hint due and no blocked certificate give 1 +
                    // 200 + 100 + 0 = 301.
                    var spezial = 0;
                    // Sperre?
                    if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Any(zertifikat => ((ZertifikatsDaten)zertifikat.ZertifizierungsAntrag).ZertifikatsStatus == ZertifikatsStatusEnum.Gesperrt))
                    {
                        spezial = 90;
                    }

                    // With a blocked certificate the master data hint is dropped, so the example
                    // above with a blocked entry gives 1 + 200 + 0 + 90 = 291.
                    if (spezial > 0)
                    {
                        stammDatenUpdate = 0;
                    }

                    var zertGueltigBis = ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatGueltigBis;
                    StammdatenServerResponse lizenz;
                    if (zertGueltigBis.HasValue)
                    {
                        var dauer = zertGueltigBis.Value - DateTime.Now;
                        // A past expiry date returns at once and leaves out all hint values: 10 if
                        // a registration date exists, otherwise 21.
                        if (dauer.TotalDays < 0)
                        {
                            return (registerRequest.RegistriertAm.HasValue) ? 10 : 21;
                        }

                        // The comparison is inclusive, so having exactly the configured number of
                        // days left already sets 1.
                        if (dauer.TotalDays <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                        {
                            exitCode = 1;
                        }
                    }

                    // The master data server is queried only when registration is required. In
                    // that case the sum is returned only if the request succeeds and the server
                    // was reachable.
                    if (FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                    {
                        var stammdatenServerAnbindung = new StammdatenServerAnbindung { ServerAnbindungIstNotwendig = true };
                        bool serverNichtErreichbar;
                        if (!stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(FunktionenCore.KundenServer, pfadRegisterRequest, out lizenz, out serverNichtErreichbar, out strFehler))
                        {
                            if (!string.IsNullOrEmpty(strFehler))
                            {
                                FunktionenCore.ProgrammLogger.Warn(strFehler);
                            }

                            // The unreachable flag is checked on both the failure and the success
                            // path. A failure with a reachable server sets Environment.ExitCode to
                            // 6 and returns it.
                            if (serverNichtErreichbar)
                            {
                                return GetExitcodeServerNichtErreichbar(stammdatenServerAnbindung);
                            }

                            Environment.ExitCode = 6;
                            return Environment.ExitCode;
                        }

                        if (serverNichtErreichbar)
                        {
                            return GetExitcodeServerNichtErreichbar(stammdatenServerAnbindung);
                        }

                        return exitCode + datensicherung + stammDatenUpdate + spezial;
                    }

                    lizenz = new StammdatenServerResponse { LizenzPruefung = SOLRATIA.StammdatenServer.LizenzPruefungsErgebnisEnum.GueltigeLizenzOhneOnlineKommunikation, };

                    if (lizenz.LizenzPruefung == SOLRATIA.StammdatenServer.LizenzPruefungsErgebnisEnum.GueltigeLizenzOhneOnlineKommunikation
                        || lizenz.LizenzPruefung == SOLRATIA.StammdatenServer.LizenzPruefungsErgebnisEnum.LimitierteGueltigkeitskommunikation)
                    {
                        return exitCode + datensicherung + stammDatenUpdate + spezial;
                    }

                    return 30;  // Lizenz ist nicht registriert
                case ZertifikatsStatusEnum.Abgelaufen:
                case ZertifikatsStatusEnum.Gesperrt:
                case ZertifikatsStatusEnum.NochNichtGueltig:
                case ZertifikatsStatusEnum.NichtGeprueft:
                case ZertifikatsStatusEnum.Revoziert:
                case ZertifikatsStatusEnum.ZertifikatNichtVorhanden:
                    return (registerRequest.RegistriertAm.HasValue) ? exitCode : 21;
                default:
                    return (registerRequest.RegistriertAm.HasValue) ? exitCode : 21;
            }
        }

        /// <summary>
        /// VerbindungsfristUeberschritten is checked before VerbindungVorherNichtMoeglich, so 50
        /// wins when both are set. 40 is returned when neither flag is set.
        /// </summary>
        private static int GetExitcodeServerNichtErreichbar(StammdatenServerAnbindung stammdatenServerAnbindung)
        {
            if (stammdatenServerAnbindung.VerbindungsfristUeberschritten)
            {
                return 50;  // verbindungsfrist ueberschritten
            }

            if (stammdatenServerAnbindung.VerbindungVorherNichtMoeglich)
            {
                return 41;
            }

            return 40;
        }

        /// <summary>
        /// Runs only when the whole chain from Zertifikate down to an expiry date is present; the
        /// &amp;&amp; short-circuits, so the later casts never see null. Unlike the other methods,
        /// it changes Environment.ExitCode directly instead of returning a value.
        /// </summary>
        public static void ZertifikatInDerWarnzeit()
        {
            if ((FunktionenCore.KonfigurationGesamt.Zertifikate != null)
                && (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                && (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag != null)
                && ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatGueltigBis.HasValue)
            {
                var zertifikatGueltigBis = ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatGueltigBis.Value;
                var dauer = zertifikatGueltigBis - DateTime.Now;
                // In execute mode an expired certificate overwrites the exit code with 10 and
                // stops. Outside execute mode an expired certificate falls through to the warning
                // check, where its negative day count passes any non-negative threshold.
                if (dauer.TotalDays < 0 && FunktionenCore.ProgrammArgumente.ExecuteModus)
                {
                    Environment.ExitCode = 10;  // Registriermeldungen fuer Zertifikat
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "das Zertifikat von {0} unter \"{1}\" ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen", ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).Id, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, zertifikatGueltigBis));
                    return;
                }

                if (dauer.TotalDays <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
                {
                    // Adds 1 to whatever exit code is already set, so 0 becomes 1 and 100 becomes
                    // 101, and logs the expiry date.
                    Environment.ExitCode += 1;
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "das Zertifikat von {0} unter \"{1}\" läuft am {2:dd.MM.yyyy HH:mm:ss} ab", ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).Id, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, zertifikatGueltigBis));
                }
            }
        }
    }
}
