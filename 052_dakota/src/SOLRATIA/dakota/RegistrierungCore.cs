using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solratia.dakota.Helper;
using Solratia.StammdatenServer;
using NLog;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese dll enhaelt die Register-Funktionalitaet des Easy-Trust-Server und des Easy-Trust-Zertifizierer.
    /// </summary>
    public class RegistrierungCore
    {
        /// <summary>
        /// Konstruktor bekommt eine Zertifikatsliste mitgegeben aus welcher registriert werden soll.
        /// </summary>
        /// <param name="zertifikatsListe">Liste von <see cref="Zertifikat"/></param>
        public RegistrierungCore(List<Zertifikat> zertifikatsListe)
        {
            // The list is used as it is passed in, without a copy. Later changes by the caller are
            // visible here, and null is only handled by ZertifikatsdatenIdentisch.
            ZertifikatsListe = zertifikatsListe;
        }

        /// <summary>
        /// Gibt an welcher Logger innerhalb der Registrierungsfunktionalitaet verwendet werden soll.
        /// </summary>
        public Logger Logger { private get; set; }

        /// <summary>
        /// Interne Zertifikatsliste mit welcher die Registrierungsfunktionalitaet arbeiten soll.
        /// </summary>
        private List<Zertifikat> ZertifikatsListe { get; }

        /// <summary>
        /// Systemverzeichnis mit welchem die Registrierungsfunktionalitaet arbeiten soll.
        /// Hier befindet sich die sogenannte Registrierungs-Datei.
        /// </summary>
        public string SystemVerzeichnis { private get; set; }

        /// <summary>
        /// Lizenznummer mit welcher die Registrierungsfunktionalitaet arbeiten soll.
        /// </summary>
        public string Lizenznummer { private get; set; }

        /// <summary>
        /// Liest die Registrierungs-Daten aus einer Registrierungs-Datei aus.
        /// </summary>
        /// <param name="registerRequest">Out-Parameter: RegisterRequest Objekt welches bei Erfolg gefuellt ist</param>
        /// <param name="datenIdentisch">Out-Parameter: Prueft ob RegisterRequest-Objekt Identisch
        /// zu den uebergebenen Zertifikatsliste, Lizenznummer und den Systemdaten ist</param>
        /// <param name="registrierDateiVorhanden">Out-Parameter: True bei erfolgreichem entschluesseln der Datei -- false bei nicht erfolgreichem entschluesseln</param>
        /// <param name="registrierDatum">Out-Parameter: Datum der Registrierung, null wenn nicht vorhanden</param>
        /// <param name="err">Out-Parameter: Fehlermeldung bei fehlerhaftem entschluesseln</param>
        /// <returns>true bei uegergebener Lizenznummer, false bei nicht uebergebener Lizenznummer</returns>
        public bool LeseRegistrierDaten(out RegisterRequest registerRequest, out bool datenIdentisch, out bool registrierDateiVorhanden, out DateTime? registrierDatum, out string err)
        {
            // Every out parameter is set first, so callers get defined values on every early
            // return.
            registerRequest = new RegisterRequest();
            datenIdentisch = false;
            registrierDateiVorhanden = false;
            registrierDatum = default(DateTime?);

            if (string.IsNullOrWhiteSpace(Lizenznummer))
            {
                err = "Die Lizenznummer wurde nicht angegeben";
                return false;
            }

            // SystemVerzeichnis must be set before this call, because Path.Combine throws on null.
            var versDatei = Path.Combine(SystemVerzeichnis, "Registrierung.xml");

            // If the file cannot be decrypted, the method still returns true, with an empty
            // RegisterRequest and registrierDateiVorhanden false. A return value of false means
            // only that the licence number is missing.
            if (!new VerEntSchluesseln().Entschluesseln(versDatei, typeof(RegisterRequest), out object obj, out err))
            {
                Logger.Warn(err);
                return true;
            }

            registerRequest = (RegisterRequest)obj;

            // A file without Lizenzdaten is treated like a missing file, although its
            // RegisterRequest is still handed back.
            if (registerRequest.Lizenzdaten == null)
            {
                return true;
            }

            registrierDateiVorhanden = true;
            // A registration date is reported only for a valid or an expired licence. For any
            // other check result it stays null, even when RegistriertAm is set.
            bool istRegWar = registerRequest.LizenzPruefung == LicenceValidationResult.Gueltig
                             || registerRequest.LizenzPruefung == LicenceValidationResult.AblaufDatumUeberschritten;
            registrierDatum = istRegWar ? registerRequest.RegistriertAm : default(DateTime?);
            // The licence numbers are compared without regard to case. The & operator does not
            // short-circuit, so the certificate and hardware checks always run, even when the
            // licence number already differs.
            datenIdentisch = string.Compare(registerRequest.Lizenznummer, Lizenznummer, StringComparison.InvariantCultureIgnoreCase) == 0;
            datenIdentisch = datenIdentisch & ZertifikatsdatenIdentisch(registerRequest);
            datenIdentisch = datenIdentisch & SystemdatenIdentisch(registerRequest);

            return true;
        }

        /// <summary>
        /// Prueft ob Uebeergebenes RegisterRequest Objekt identisch ist zu der internen Zertifikatenliste ist.
        /// </summary>
        /// <param name="registerRequest">RegisterRequest welcher gefuellt sein sollte</param>
        /// <returns>true wenn identisch, false wenn nicht identisch</returns>
        private bool ZertifikatsdatenIdentisch(RegisterRequest registerRequest)
        {
            // Wenn das Array keine Eintraege mehr hat oder wirklich null ist, muss auch die Liste leer sein.
            if ((registerRequest.Zertifikate == null || registerRequest.Zertifikate.Count == 0)
                && (ZertifikatsListe == null || ZertifikatsListe.Count == 0))
            {
                // No certificates on either side counts as identical.
                return true;
            }

            // Weder die Liste, noch das Array dürfen "null" sein, da dieser Fall oben abgeprüft wird.
            if (registerRequest.Zertifikate == null || ZertifikatsListe == null)
            {
                // Only one side can be null here. That side is empty while the other is not, so
                // the data differ.
                return false;
            }

            bool result = false;
            // The two checks below test the same condition from either side. The result is true as
            // soon as at least one application hash occurs in both lists. The lists do not have to
            // be equal, so {H1,H2} against {H2,H3} counts as identical.
            if (registerRequest.Zertifikate.Any(zertifikatsDatenRegistrierung =>
                    ZertifikatsListe.Any(zertifikat =>
                        string.Compare(zertifikatsDatenRegistrierung.ZertifizierungsAntrag.HashCode,
                            zertifikat.Antrag.HashCode, StringComparison.OrdinalIgnoreCase) == 0)))
            {
                result = true;
            }
            if (ZertifikatsListe.Any(zertifikat =>
                    registerRequest.Zertifikate.Any(zertifikatsDatenRegistrierung =>
                        string.Compare(zertifikatsDatenRegistrierung.ZertifizierungsAntrag.HashCode,
                            zertifikat.Antrag.HashCode, StringComparison.OrdinalIgnoreCase) == 0)))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Initialisiert das Lizenzdaten-Objekt falls noetig und kopiert die Daten aus dem RegisterRequest-Objekt
        /// in das Lizenzdaten-Objekt.
        /// </summary>
        /// <param name="registerRequest">RegisterRequest aus welchem kopiert werden soll</param>
        /// <returns>Gefuelltes ZertifizierungsAntrag-Objekt</returns>
        public static ZertifizierungsAntrag FuelleLizenzdaten(RegisterRequest registerRequest)
        {
            // Without Lizenzdaten an empty application is returned, never null.
            var zertifizierungsAntrag = new ZertifizierungsAntrag();

            if (registerRequest.Lizenzdaten == null)
            {
                return zertifizierungsAntrag;
            }

            // A clone is returned, so changes by the caller do not reach the RegisterRequest.
            zertifizierungsAntrag = (ZertifizierungsAntrag)registerRequest.Lizenzdaten.Clone();

            return zertifizierungsAntrag;
        }

        /// <summary>
        /// Diese Methode aktualisiert die Registrierungs-Datei anhand eines uebergebenen ZertifikatsDaten-Objektes,
        /// welches den <see cref="Zertifikat"/>-Objekten der Zertifikatsliste hinzugefuegt wird.
        /// </summary>
        /// <param name="zertifizierungsAntrag">ZertifikatsDaten welches Zertifikatsliste hinzugefuegt werden soll</param>
        /// <param name="stammdatenServerResponse">StammdatenServerResponse welche an den
        /// Easy-Trust-Server zurueckgegeben werden soll falls RegisterRequest an den Server gesandt werden soll</param>
        /// <param name="registrierDatum">Datum der Registrierung, null wenn nicht vorhanden</param>
        /// <param name="registrierungsDatei">RegisterRequest-Datei falls erstellt</param>
        /// <param name="err">Fehler Nachricht falls fehlgeschlagen</param>
        public void AktualisiereRegistrierDaten(ZertifizierungsAntrag zertifizierungsAntrag, out StammdatenServerResponse stammdatenServerResponse, out DateTime? registrierDatum, out string registrierungsDatei, out string err)
        {
            bool zertifikatsDatenRegistrierungGefunden = false;
            stammdatenServerResponse = null;
            registrierungsDatei = string.Empty;

            if (!LeseRegistrierDaten(out RegisterRequest registerRequest, out bool datenIdentisch,
                out bool registrierDateiVorhanden, out registrierDatum, out err))
            {
                return;
            }

            // An existing mismatch in licence, certificate or hardware data is written into the
            // file as a change flag.
            registerRequest.RegistrierDatenGeaendert = !datenIdentisch;

            if (registerRequest.Zertifikate != null)
            {
                foreach (var zertifikatsDatenRegistrierung in registerRequest.Zertifikate)
                {
                    // The hash is compared case-sensitively here, while ZertifikatsdatenIdentisch
                    // ignores case. Null entries are skipped.
                    if (zertifikatsDatenRegistrierung == null
                        || string.Compare(zertifizierungsAntrag.HashCode, zertifikatsDatenRegistrierung.ZertifizierungsAntrag.HashCode, StringComparison.Ordinal) != 0)
                    {
                        continue;
                    }

                    // The matching entry is updated field by field. The stored LizenzNummer and
                    // the fields not listed here keep their old values.
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.AntragGestelltAm = zertifizierungsAntrag.AntragGestelltAm;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.AntragBestaetigtAm = zertifizierungsAntrag.AntragBestaetigtAm;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm = zertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.CertificateStatus = zertifizierungsAntrag.CertificateStatus;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.HashCode = zertifizierungsAntrag.HashCode;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.AuftragsNummer = zertifizierungsAntrag.AuftragsNummer;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.ZertifikatGueltigVon = zertifizierungsAntrag.ZertifikatGueltigVon;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.ZertifikatGueltigBis = zertifizierungsAntrag.ZertifikatGueltigBis;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.VerschluesselungsVerfahren = zertifizierungsAntrag.VerschluesselungsVerfahren;
                    zertifikatsDatenRegistrierung.ZertifizierungsAntrag.SerienNummer = zertifizierungsAntrag.SerienNummer;

                    zertifikatsDatenRegistrierungGefunden = true;
                    // Only the first entry with a matching hash is updated.
                    break;
                }
            }

            // If no entry matches, a clone of the application is appended under the current
            // licence number, so later changes to the caller's object do not reach the stored
            // list.
            if ((registerRequest.Zertifikate == null || registerRequest.Zertifikate.Count == 0) || !zertifikatsDatenRegistrierungGefunden)
            {
                if (registerRequest.Zertifikate == null || registerRequest.Zertifikate.Count == 0)
                {
                    registerRequest.Zertifikate = new List<ZertifikatsDatenRegistrierung>();
                }

                var zertifikatsDaten = new ZertifikatsDatenRegistrierung
                {
                    LizenzNummer = Lizenznummer,
                    ZertifizierungsAntrag = (ZertifizierungsAntrag)zertifizierungsAntrag.Clone()
                };

                registerRequest.Zertifikate.Add(zertifikatsDaten);
            }

            registrierungsDatei = Path.Combine(SystemVerzeichnis, "Registrierung.xml");
            // If encryption fails, the file is deleted, so a partly written file is never left
            // behind. The next read then finds no file.
            if (!new VerEntSchluesseln().Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
            {
                Helper.Helper.LoescheDatei(registrierungsDatei);
            }
        }

        /// <summary>
        /// Erstellt eine Registrierungs-Datei anhand des <see cref="Zertifikate"/> Objektes und weiterer Systemdaten.
        /// 
        /// Erstellt entweder die Datei neu, oder ruft <see cref="AktualisiereRegistrierDaten(ZertifizierungsAntrag, out StammdatenServerResponse, out DateTime?, out string, out string)"/> auf
        /// um die Datei zu aktualisieren.
        /// 
        /// Prueft ob die Datei bereits vorhanden ist, falls vorhanden wird sie aktualisiert.
        /// Prueft die vorhandenen Systemdaten und schreibt sie ggf. neu in die Datei.
        /// Prueft ggf. ob die Zertifikate-Liste identisch mit der in der Datei vorhandenen Zertifikate-Liste ist.
        /// </summary>
        /// <param name="registrierungsDatei">RegisterRequest-Datei falls erstellt/aktualisiert</param>
        /// <param name="registrierDatum">>Datum der Registrierung, null wenn nicht vorhanden</param>
        /// <param name="err">Fehler Nachricht falls fehlgeschlagen</param>
        public void AktualisiereRegistrierDaten(out string registrierungsDatei, out DateTime? registrierDatum, out string err)
        {
            registrierungsDatei = string.Empty;

            if (!LeseRegistrierDaten(out RegisterRequest registerRequest, out bool datenIdentisch,
                out bool registrierDateiVorhanden, out registrierDatum, out err))
            {
                return;
            }

            // This flag is set again below, after the certificate list has been rebuilt.
            registerRequest.RegistrierDatenGeaendert = !datenIdentisch;

            // The stored certificates are replaced completely by the current list, without deleted
            // certificates. Entries that exist only in the file are dropped.
            registerRequest.Zertifikate = FuelleZertifikate();
            // The comparison now runs against the freshly built list. Because of that, it fails
            // only when ZertifikatsListe holds certificates but all of them are marked deleted.
            // The licence and hardware result from LeseRegistrierDaten is kept through the &.
            datenIdentisch = datenIdentisch & ZertifikatsdatenIdentisch(registerRequest);
            registerRequest.RegistrierDatenGeaendert = !datenIdentisch;

            registrierungsDatei = Path.Combine(SystemVerzeichnis, "Registrierung.xml");
            // As above, a failed encryption removes the file.
            if (!new VerEntSchluesseln().Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
            {
                Helper.Helper.LoescheDatei(registrierungsDatei);
            }
        }

        /// <summary>
        /// Erstellt eine Liste von <see cref="ZertifikatsDatenRegistrierung"/> anhand der internen
        /// Zertifikatsliste der <see cref="Zertifikat"/>.
        /// </summary>
        /// <returns>Neu Erstellte Zertifikatsliste</returns>
        public List<ZertifikatsDatenRegistrierung> FuelleZertifikate()
        {
            var zertifikatsDaten = new List<ZertifikatsDatenRegistrierung>();

            // Each application is cloned, so clearing fields below does not change the
            // certificates in ZertifikatsListe. ZertifikatsListe must not be null here.
            foreach (var zertifikatsDatenRegistrierung in ZertifikatsListe.Where(zertifikat => !zertifikat.IstGeloescht).Select(zertifikat => new ZertifikatsDatenRegistrierung
                     {
                         ZertifizierungsAntrag = (ZertifizierungsAntrag)zertifikat.Antrag.Clone(),
                         LizenzNummer = zertifikat.LizenzNummer,
                         IstStandardZertifikat = zertifikat.IstStandardZertifikat
                     }))
            {
                // The salutation and the password are removed from the copy before it is stored in
                // the registration file.
                zertifikatsDatenRegistrierung.ZertifizierungsAntrag.AnredeAnsprechPartner = string.Empty;
                zertifikatsDatenRegistrierung.ZertifizierungsAntrag.Kennwort = null;

                zertifikatsDaten.Add(zertifikatsDatenRegistrierung);
            }

            return zertifikatsDaten;
        }

        /// <summary>
        /// Vergleicht die Hardware-Daten der Registrierungs-Datei/des Objektes mit den Systemdaten von diesem
        /// Computer.
        /// </summary>
        /// <param name="registerRequest">Objekt was verglichen werden soll</param>
        /// <returns>true wenn identisch, false wenn nicht identisch.</returns>
        private static bool SystemdatenIdentisch(RegisterRequest registerRequest)
        {
            var regHelper = new RegHelper();
            var result = false;

            // Only the last entry of HardwareInformationen decides the result, because result is
            // overwritten on every pass. An empty list leaves it false, so a file without hardware
            // data never counts as identical.
            foreach (var hardwareInformation in registerRequest.HardwareInformationen)
            {
                // All text comparisons here ignore case. Any single differing value makes this
                // entry unequal.
                result = string.Compare(hardwareInformation.MotherBoardId, regHelper.MotherBoardId(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.ProductKeyId, regHelper.ProductKeyId(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.BenutzerSid, regHelper.BenutzerSid(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.BenutzerName, regHelper.BenutzerName(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.InstallDate, regHelper.InstallDate(), StringComparison.OrdinalIgnoreCase) == 0;
                // MAC addresses are checked in both directions, but each direction only needs one
                // shared address. Stored {A,B} against current {B,C} still matches.
                result = result & hardwareInformation.MacIds.Any(macId => regHelper.MacIds().Any(id => string.Compare(id, macId, StringComparison.OrdinalIgnoreCase) == 0));
                result = result & regHelper.MacIds().Any(id => hardwareInformation.MacIds.Any(macId => string.Compare(id, macId, StringComparison.OrdinalIgnoreCase) == 0));
                result = result & string.Compare(hardwareInformation.BetriebsSystem.Bezeichnung, regHelper.BetriebsSystemBezeichnung(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.BetriebsSystem.Architektur, regHelper.BetriebsSystemArchitektur(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.BetriebsSystem.Version, regHelper.BetriebsSystemVersion(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.BetriebsSystem.ServicePack, regHelper.BetriebsSystemServicePack(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.SystemPlatteId, regHelper.SystemPlatteId(), StringComparison.OrdinalIgnoreCase) == 0;
                result = result & string.Compare(hardwareInformation.ComputerSystemProductUuid, regHelper.ComputerSystemProductUuid(), StringComparison.OrdinalIgnoreCase) == 0;
            }

            return result;
        }
    }
}
