/*
 * Confirms a pending certification request with the trust center. It stamps the confirmation time
 * on the active certificate's request, builds order and transport data from that request and the
 * global configuration, and has the Ostc object write an XML request file into the certificate
 * directory. A modal dialog sends that file and receives a response file. Every path that returns
 * false resets the confirmation time to null. Once the request file has been generated, the helper
 * below deletes both files, or copies them to the protocol directory in debug mode.
 */
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Variante;
using Solratia.dakota.ZertifizierungsAntrag;
using System;
using System.IO;
using System.Windows.Forms;
using Solratia.dakota.Views;
using Solratia.StammdatenServer.Core;

namespace Solratia.dakota
{
    /// <summary>
    /// Has no fields, so each call to the confirmation method works only on its arguments and the
    /// static configuration.
    /// </summary>
    public class OstcAnbindung
    {
        #region Methoden

        /// <summary>
        /// Es wird die Zertifizierung bestätigt.
        /// </summary>
        public bool BestaetigeZertifizierungsAntrag(IWin32Window owner, Zertifikat aktivesZertifikat, out string err)
        {
            // Set first so the request carries the confirmation time while it is built and sent; a
            // caller that gets false finds it null again.
            aktivesZertifikat.Antrag.AntragBestaetigtAm = DateTime.Now;

            // This instance is used only to write the request file; sending happens in the dialog.
            Ostc ostcBestaetigeAntrag = new Ostc(FunktionenCore.ProgrammLogger);

            // Identifies the request to confirm by its order number, id and hash code as stored on
            // the request.
            Ostc.OstcAuftragsDaten auftrag = new Ostc.OstcAuftragsDaten
            {
                Auftragsnummer = aktivesZertifikat.Antrag.AuftragsNummer,
                Id = aktivesZertifikat.Antrag.Id,
                Hashcode = aktivesZertifikat.Antrag.HashCode
            };

            // The sender is the requesting institution, the receiver is the configured trust
            // center, and the application block names the product with the registration id.
            Ostc.TransportDaten transport = new Ostc.TransportDaten
            {
                Absender = new Ostc.Absender()
                {
                    Id = aktivesZertifikat.Antrag.Id,
                    Name = aktivesZertifikat.Antrag.Institution,
                },

                Empfaenger = new Ostc.Empfaenger()
                {
                    Id = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId
                },

                Application = new Ostc.Application()
                {
                    Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product,
                    Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer,
                    RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId
                }
            };

            // Request und Response Datei erstellen

            string xmlRequestDatei;
            string xmlResponseDatei;

            // Building the paths can throw, for example on a null or malformed certificate
            // directory, and that is reported as a normal failure.
            try
            {
                // Both names share the request id and a date suffix taken from when the request
                // was made, so one request always maps to the same pair of file names; for id 42
                // this gives OstcBestaetigenRequest_42_ followed by that date text and .xml.
                xmlRequestDatei = Path.Combine(
                    aktivesZertifikat.ZertifikatsVerzeichnis,
                    String.Format(
                        DakotaConstant.FormatProvider,
                        "OstcBestaetigenRequest_{0}_{1}.xml",
                        aktivesZertifikat.Antrag.Id,
                        Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(aktivesZertifikat.Antrag.AntragGestelltAm)));

                xmlResponseDatei = Path.Combine(
                    aktivesZertifikat.ZertifikatsVerzeichnis,
                    String.Format(
                        DakotaConstant.FormatProvider,
                        "OstcBestaetigenResponse_{0}_{1}.xml",
                        aktivesZertifikat.Antrag.Id,
                        Solratia.Common.SolratiaFunctions.GetUtcDateForFileName(aktivesZertifikat.Antrag.AntragGestelltAm)));
            }
            catch (Exception ex)
            {
                // No file has been written yet, so nothing needs to be cleaned up here.
                err = "Die Zertifizierungsanfrage kann nicht bestätigt werden! " + ex.Message;
                FunktionenCore.ProgrammLogger.Warn(ex.Message);
                aktivesZertifikat.Antrag.AntragBestaetigtAm = null;

                return false;
            }


            // die Zertifizierungsanfrage kann abgeschickt werden

            Ostc.OstcProcedure ostcFunktion = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.NPA ? Ostc.OstcProcedure.OstBestaetigenNPA : Ostc.OstcProcedure.OstBestaetigen;
            // The NPA variant selects the NPA confirmation procedure, and every other variant
            // selects the standard one. On success, the request file exists at xmlRequestDatei.
            if (!ostcBestaetigeAntrag.AuftragErzeugen(xmlRequestDatei, ostcFunktion, auftrag, transport, out err))
            {
                err = "Die Zertifizierungsanfrage kann nicht bestätigt werden! " + err;
                FunktionenCore.ProgrammLogger.Warn(err);
                aktivesZertifikat.Antrag.AntragBestaetigtAm = null;

                // Handles a request file that may have been partly written; the response path is
                // passed too, even though no response exists yet.
                LoescheRequestUndResponseDatei(xmlRequestDatei, xmlResponseDatei);

                return false;
            }

            #region OSTC-SOAP-Request versenden

            // The dialog gets the endpoint, proxy, credentials and both file paths, and reports
            // back through Ergebnis and FehlerMeldung.
            var ostcBestaetigeForm = new OstcVersandForm()
            {
                Text = "Zertifizierungsanfrage bestätigen",
                OstcFunktion = OstcVersandForm.OstcFunktionEnum.AntragBestaetigen,
                Url = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragBestaetigen,
                Port = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortAntragBestaetigen,
                Ssl = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslAntragBestaetigen,
                Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragBestaetigen),
                RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                Benutzername = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername,
                Kennwort = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort,
                RequestDatei = xmlRequestDatei,
                ResponseDatei = xmlResponseDatei
            };

            // Blocks until the dialog closes, so the result fields below are final.
            ostcBestaetigeForm.ShowDialog(owner);

            // Runs before the result check so the files are handled after both success and
            // failure.
            LoescheRequestUndResponseDatei(xmlRequestDatei, xmlResponseDatei);

            if (!ostcBestaetigeForm.Ergebnis)
            {
                // Unlike the earlier failures, the dialog's message is passed on without a prefix.
                err = ostcBestaetigeForm.FehlerMeldung;
                FunktionenCore.ProgrammLogger.Warn(ostcBestaetigeForm.FehlerMeldung);
                aktivesZertifikat.Antrag.AntragBestaetigtAm = null;

                return false;
            }

            #endregion

            // Here err still holds whatever AuftragErzeugen assigned.
            return true;
        }

        #region Hilfsfunktionen

        /// <summary>
        /// Die Antrags-Request- und Response-Datei werden gelöscht.
        /// </summary>
        public void LoescheRequestUndResponseDatei(string xmlRequestDatei, string xmlResponseDatei)
        {
            // In normal mode both files are deleted; with OstcDebug they are copied under their
            // own names into the protocol directory and stay in place.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.OstcDebug)
            {
                // normale Funktion: Request- und Response-Datei löschen
                Helper.LoescheDatei(xmlRequestDatei);
                Helper.LoescheDatei(xmlResponseDatei);
            }
            else
            {
                // im Debug-Modus: Request- und Response-Datei in Protokollverzeichnis speichern
                if (!string.IsNullOrWhiteSpace(xmlRequestDatei))
                {
                    try
                    {
                        // File.Copy does not overwrite, so an existing copy with the same name
                        // makes this fail silently, as a missing source does.
                        File.Copy(xmlRequestDatei, Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, Path.GetFileName(xmlRequestDatei)));
                    }
                    catch
                    {
                        // ignore
                    }
                }
                
                // The response file is often missing, for example when request generation failed
                // before the dialog, and the swallowed exception covers that.
                if (!string.IsNullOrWhiteSpace(xmlResponseDatei))
                {
                    try
                    {
                        File.Copy(xmlResponseDatei, Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, Path.GetFileName(xmlResponseDatei)));
                    }
                    catch
                    {
                        // ignore
                    }
                }
                
            }
        }

        #endregion

        #endregion
    }
}
