/*
 * Confirms a pending certification request with the trust center. It stamps the confirmation time
 * on the request and builds order and transport data from the request and the global
 * configuration. Ostc then writes an XML request file, and a modal send dialog transmits it. The
 * request and response files sit in the certificate directory and are cleaned up afterwards. On
 * every failure path the confirmation timestamp is reset to null, an error text is returned
 * through err, and the method returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SOLRATIA.dakota
{
    public class OstcAnbindung
    {
        /// <summary>
        /// Returns true only when the request file was created and the send dialog reports success.
        /// The owner is used as the parent of the modal dialog.
        /// </summary>
        public bool BestaetigeZertifizierungsAntrag(IWin32Window owner, Zertifikat aktivesZertifikat, out string err)
        {
            // The timestamp is set before anything else is built. Each of the three failure
            // returns clears it again, so a request is never left marked as confirmed after an
            // unsuccessful attempt.
            aktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = DateTime.Now;

            Ostc ostc = new Ostc();
            Ostc.OstcAuftragsDaten auftrag = new Ostc.OstcAuftragsDaten();
            auftrag.Auftragsnummer = aktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer;
            auftrag.Id = aktivesZertifikat.ZertifizierungsAntrag.Id;
            auftrag.Hashcode = aktivesZertifikat.ZertifizierungsAntrag.HashCode;

            Ostc.TransportDaten transport = new Ostc.TransportDaten();
            transport.Absender = new Ostc.Absender();
            transport.Absender.Id = aktivesZertifikat.ZertifizierungsAntrag.Id;
            transport.Absender.Name = aktivesZertifikat.ZertifizierungsAntrag.Institution;

            transport.Empfaenger = new Ostc.Empfaenger();
            transport.Empfaenger.Id = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.TrustCenterId;
            transport.Application = new Ostc.Application();
            transport.Application.Product = FunktionenCore.KonfigurationGesamt.DakotaApplication.Product;
            transport.Application.Manufacturer = FunktionenCore.KonfigurationGesamt.DakotaApplication.Manufacturer;
            transport.Application.RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId;

            string xmlRequestDatei;
            string xmlResponseDatei;
            try
            {
                // Both names combine the request Id with the UTC submission date from
                // AntragGestelltAm, not the current time, so repeated confirmations of the same
                // request produce the same file names. Any exception while building the paths is
                // caught below.
                xmlRequestDatei = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, String.Format(StringHelper.FormatProvider, "OstcBestaetigenRequest_{0}_{1}.xml", aktivesZertifikat.ZertifizierungsAntrag.Id, Helper.UtcDatumFuerDateiname(aktivesZertifikat.ZertifizierungsAntrag.AntragGestelltAm)));
                xmlResponseDatei = Path.Combine(aktivesZertifikat.ZertifikatsVerzeichnis, String.Format(StringHelper.FormatProvider, "OstcBestaetigenResponse_{0}_{1}.xml", aktivesZertifikat.ZertifizierungsAntrag.Id, Helper.UtcDatumFuerDateiname(aktivesZertifikat.ZertifizierungsAntrag.AntragGestelltAm)));               
            }
            catch (Exception ex)
            {
                err = "Die Zertifizierungsanfrage kann nicht bestätigt werden! " + ex.Message;
                FunktionenCore.ProgrammLogger.Warn(ex.Message);
                aktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;

                return false;
            }

            // For the Paptauf variant, the procedure is Paptauf. The number type is DrvIk when the
            // Id passes IstZahlStellenNummer and LocalId otherwise. Every other variant uses
            // Zertifizierung with BsnrLifnr.
            if (!ostc.AuftragErzeugen(xmlRequestDatei,
                (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Paptauf ? Ostc.VerfahrenenEnum.Paptauf : Ostc.VerfahrenenEnum.Zertifizierung),
                (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Paptauf ? (Helper.IstZahlStellenNummer(aktivesZertifikat.ZertifizierungsAntrag.Id) ? Ostc.NummernTyp.DrvIk : Ostc.NummernTyp.LocalId) : Ostc.NummernTyp.BsnrLifnr),
                auftrag,
                transport,
                out err))
            {
                err = "Die Zertifizierungsanfrage kann nicht bestätigt werden! " + err;
                FunktionenCore.ProgrammLogger.Warn(err);

                aktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;

                // Cleanup also runs when creating the request fails, since a partial request file
                // may already exist.
                LoescheRequestUndResponseDatei(xmlRequestDatei, xmlResponseDatei);

                return false;
            }

            Formulare.OstcVersandForm ostcVersandForm = new Formulare.OstcVersandForm();
            ostcVersandForm.Text = "Zertifizierungsanfrage bestätigen";
            ostcVersandForm.OstcFunktion = Formulare.OstcVersandForm.OstcFunktionEnum.AntragBestaetigen;
            ostcVersandForm.Url = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragBestaetigen;
            ostcVersandForm.Port = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.PortAntragBestaetigen;
            ostcVersandForm.Ssl = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.SslAntragBestaetigen;
            ostcVersandForm.Proxy = FunktionenCore.KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(FunktionenCore.KonfigurationGesamt.OstcKonfiguration.UrlAntragBestaetigen);
            ostcVersandForm.RegistrationId = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.RegistrationId;
            ostcVersandForm.Benutzername = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Benutzername;
            ostcVersandForm.Kennwort = FunktionenCore.KonfigurationGesamt.OstcKonfiguration.Kennwort;
            ostcVersandForm.RequestDatei = xmlRequestDatei;
            ostcVersandForm.ResponseDatei = xmlResponseDatei;

            // Blocks until the dialog closes. The form receives the file paths and the connection
            // settings, and reports its outcome through Ergebnis and FehlerMeldung.
            ostcVersandForm.ShowDialog(owner);

            // Cleanup runs before the result is checked, so it happens on both success and
            // failure.
            LoescheRequestUndResponseDatei(xmlRequestDatei, xmlResponseDatei);

            if (!ostcVersandForm.Ergebnis)
            {
                err = ostcVersandForm.FehlerMeldung;
                FunktionenCore.ProgrammLogger.Warn(ostcVersandForm.FehlerMeldung);

                aktivesZertifikat.ZertifizierungsAntrag.AntragBestaetigtAm = null;

                return false;
            }

            // On success, err keeps whatever value AuftragErzeugen wrote to it.
            return true;
        }

        /// <summary>
        /// Without OstcDebug, both files are deleted through Helper.LoescheDatei. With OstcDebug,
        /// copies are placed in the protocol directory and the originals stay where they are.
        /// </summary>
        public void LoescheRequestUndResponseDatei(string xmlRequestDatei, string xmlResponseDatei)
        {
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.OstcDebug)
            {
                Helper.LoescheDatei(xmlRequestDatei);
                Helper.LoescheDatei(xmlResponseDatei);
            }
            else
            {
                // Null or empty paths are skipped only in the debug branch.
                if (!String.IsNullOrEmpty(xmlRequestDatei))
                {
                    try
                    {
                        // File.Copy does not overwrite here, so an existing copy from an earlier
                        // run with the same name makes it throw. That error, like any other copy
                        // error, is swallowed.
                        File.Copy(xmlRequestDatei, Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, Path.GetFileName(xmlRequestDatei)));
                    }
                    catch { }
                }
                if (!String.IsNullOrEmpty(xmlResponseDatei))
                {
                    try
                    {
                        File.Copy(xmlResponseDatei, Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, Path.GetFileName(xmlResponseDatei)));
                    }
                    catch { }
                }
            }
        }
    }
}
