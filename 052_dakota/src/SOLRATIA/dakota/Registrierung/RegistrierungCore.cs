/*
 * Keeps an encrypted registration record, Registrierung.xml in SystemVerzeichnis, in step with the
 * configured certificates and the current machine. LeseRegistrierDaten decrypts the record and
 * checks whether its license number, certificate hash codes and hardware data still match the
 * current ones. Both AktualisiereRegistrierDaten overloads read through it first, change the
 * certificate part, mark the record as changed when the match failed, and encrypt it back to the
 * same path. Lizenznummer must be set before any read or update, because an empty one stops both
 * paths early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using VerEntSchluesseln = SOLRATIA.dakota.Helper.VerEntSchluesseln;

namespace SOLRATIA.dakota.Registrierung {
    /// <summary>
    /// Each instance shares its license number, directory and certificate list across all its
    /// calls, so the setters must run before the read and update methods are used.
    /// </summary>
    public class RegistrierungCore {
        public string Lizenznummer { private get; set; } = string.Empty;
        /// <summary>
        /// When left empty, Path.Combine yields the bare file name, so the file is resolved against
        /// the current working directory.
        /// </summary>
        public string SystemVerzeichnis { private get; set; } = string.Empty;

        /// <summary>
        /// zertifikatsListe is stored as given and is not null-checked, unlike the service provider
        /// and helper.
        /// </summary>
        public RegistrierungCore(IServiceProvider serviceProvider, Helper.Helper helper, List<Zertifikat> zertifikatsListe) {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(helper);

            ServiceProvider = serviceProvider;
            Helper = helper;
            ZertifikatsListe = zertifikatsListe;
            // GetRequiredService throws when no logger for this type is registered, so
            // construction fails early instead of at the first warning.
            Logger = ServiceProvider.GetRequiredService<ILogger<RegistrierungCore>>();
            VerEntSchluesseln = new VerEntSchluesseln(Helper);
        }

        private Helper.Helper Helper { get; }
        private ILogger<RegistrierungCore> Logger { get; }
        private IServiceProvider ServiceProvider { get; }
        private VerEntSchluesseln VerEntSchluesseln { get; }
        private List<Zertifikat> ZertifikatsListe { get; }

        /// <summary>
        /// Returns a clone of the stored license data when present, otherwise a new empty request,
        /// so the caller never receives null.
        /// </summary>
        public static ZertifizierungsAntrag.ZertifizierungsAntrag FuelleLizenzdaten(RegisterRequest registerRequest)
            => registerRequest.Lizenzdaten is not null ? (ZertifizierungsAntrag.ZertifizierungsAntrag)registerRequest.Lizenzdaten.Clone() : new ZertifizierungsAntrag.ZertifizierungsAntrag();

        /// <summary>
        /// Merges one certificate request into the stored record by hash code and writes the record
        /// back. All out values start empty, so an early return leaves err as set by the read.
        /// </summary>
        public void AktualisiereRegistrierDaten(ZertifizierungsAntrag.ZertifizierungsAntrag zertifizierungsAntrag,
                                                out StammdatenServerResponse? stammdatenServerResponse, out DateTime? registrierDatum, out string registrierungsDatei, out string err) {
            stammdatenServerResponse = null;
            registrierungsDatei = string.Empty;
            err = string.Empty;
            registrierDatum = null;
            // The read returns false only for a missing license number. An unreadable file still
            // yields true with a fresh RegisterRequest, so a new record is written.
            if (!LeseRegistrierDaten(out RegisterRequest? registerRequest, out bool isDataChanged, out bool _, out registrierDatum, out err))
                return;

            List<ZertifikatsDatenRegistrierung> zertifikate = registerRequest.Zertifikate ?? new List<ZertifikatsDatenRegistrierung>();
            // Entries are matched on the request's HashCode, and a missing entry or request
            // compares as null.
            ZertifikatsDatenRegistrierung? vorhandenesZertifikat = zertifikate.FirstOrDefault(z => z?.ZertifizierungsAntrag?.HashCode == zertifizierungsAntrag.HashCode);

            // On a match, the status, date, validity, serial and import fields are copied onto the
            // stored request in place, so its other stored fields are kept.
            if (vorhandenesZertifikat is not null) {
                ZertifizierungsAntrag.ZertifizierungsAntrag existierenderAntrag = vorhandenesZertifikat.ZertifizierungsAntrag;
                existierenderAntrag.AntragGestelltAm = zertifizierungsAntrag.AntragGestelltAm;
                existierenderAntrag.AntragBestaetigtAm = zertifizierungsAntrag.AntragBestaetigtAm;
                existierenderAntrag.ZertifizierungsAntwortEingelesenAm = zertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm;
                existierenderAntrag.CertificateStatus = zertifizierungsAntrag.CertificateStatus;
                existierenderAntrag.HashCode = zertifizierungsAntrag.HashCode;
                existierenderAntrag.AuftragsNummer = zertifizierungsAntrag.AuftragsNummer;
                existierenderAntrag.ZertifikatGueltigVon = zertifizierungsAntrag.ZertifikatGueltigVon;
                existierenderAntrag.ZertifikatGueltigBis = zertifizierungsAntrag.ZertifikatGueltigBis;
                existierenderAntrag.VerschluesselungsVerfahren = zertifizierungsAntrag.VerschluesselungsVerfahren;
                existierenderAntrag.SerienNummer = zertifizierungsAntrag.SerienNummer;
                existierenderAntrag.IsImported = zertifizierungsAntrag.IsImported;
            } else {
                // Otherwise a new entry is added that carries this instance's license number and a
                // clone of the request.
                zertifikate.Add(new ZertifikatsDatenRegistrierung {
                    LizenzNummer = Lizenznummer,
                    ZertifizierungsAntrag = (ZertifizierungsAntrag.ZertifizierungsAntrag)zertifizierungsAntrag.Clone()
                });
            }

            registerRequest.Zertifikate = zertifikate;
            // The identity flag from the read is negated. For example, a missing file or a
            // different license number gives false, so RegistrierDatenGeaendert becomes true.
            registerRequest.RegistrierDatenGeaendert = !isDataChanged;
            registrierungsDatei = Path.Combine(SystemVerzeichnis, "Registrierung.xml");
            // If encryption fails, the file at that path is passed to Helper.FileDelete, and err
            // holds the message from Verschluesseln.
            if (!VerEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
                Helper.FileDelete(registrierungsDatei);
        }

        /// <summary>
        /// Replaces the stored certificate list as a whole with the configured one, instead of
        /// merging a single request.
        /// </summary>
        public void AktualisiereRegistrierDaten(out string registrierungsDatei, out DateTime? registrierDatum, out string err) {
            registrierungsDatei = string.Empty;
            if (!LeseRegistrierDaten(out RegisterRequest? registerRequest, out bool isDataChanged, out bool _, out registrierDatum, out err))
                return;

            // The stored certificates are overwritten before the comparison below, so the check
            // runs the configured list against itself.
            registerRequest.Zertifikate = GetZertifikatsListe();
            // Both values must hold. For example, the read reports identical data, but every
            // configured certificate is marked deleted: the new list is then empty, the hash sets
            // do not overlap, and the result is false.
            isDataChanged &= ZertifikatsdatenIdentisch(registerRequest);
            registerRequest.RegistrierDatenGeaendert = !isDataChanged;
            registrierungsDatei = Path.Combine(SystemVerzeichnis, "Registrierung.xml");
            if (!VerEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
                Helper.FileDelete(registrierungsDatei);
        }

        /// <summary>
        /// Skips entries marked IstGeloescht and copies each remaining request for the registration
        /// record.
        /// </summary>
        public List<ZertifikatsDatenRegistrierung> GetZertifikatsListe() => ZertifikatsListe
                .Where(z => !z.IstGeloescht)
                .Select(z => {
                            ZertifizierungsAntrag.ZertifizierungsAntrag zertifikat = (ZertifizierungsAntrag.ZertifizierungsAntrag)z.Antrag.Clone();
                            // The contact salutation and the password are blanked on the clone, so
                            // neither goes into the record that is written.
                            zertifikat.AnredeAnsprechPartner = string.Empty;
                            zertifikat.Kennwort = new VerschlWort(string.Empty);
                            return new ZertifikatsDatenRegistrierung {
                                ZertifizierungsAntrag = zertifikat,
                                LizenzNummer = z.LizenzNummer,
                                IstStandardZertifikat = z.IstStandardZertifikat
                            };
                        })
                .ToList();

        /// <summary>
        /// Liest die Registrierdaten aus der Registrierungsdatei (falls vorhanden)
        /// </summary>
        /// <param name="registerRequest">[out] die ausgelesenen Registrierdaten (falls vorhanden)</param>
        /// <param name="datenIdentisch">[out] stimmen die ausgelesenen Registrierdaten mit den aktuellen Lizenz- bzw.
        /// Zertifikatsdaten überein?</param>
        /// <param name="registrierDateiVorhanden">[out] ist eine Registrierungsdatei mit Lizenzdaten vorhanden?</param>
        /// <param name="registrierDatum">[out] das Registrierdatum, falls die Lizenz aktiviert oder abgelaufen ist</param>
        /// <param name="err">[out] die Fehlermeldung oder ein leerer String, wenn es keine gibt</param>
        /// <returns><c>true</c> falls der Vorgang erfolgreich ausgeführt wurde, andernfalls<c>false</c>.</returns>
        public bool LeseRegistrierDaten(out RegisterRequest registerRequest, out bool datenIdentisch, out bool registrierDateiVorhanden, out DateTime? registrierDatum, out string err) {
            // Defaults are set first, so every early return leaves defined out values.
            registerRequest = new RegisterRequest();
            datenIdentisch = false;
            registrierDateiVorhanden = false;
            registrierDatum = null;
            // This is the only path that returns false. All later problems are reported as success
            // with the flags left false.
            if (string.IsNullOrWhiteSpace(Lizenznummer)) {
                err = "Die Lizenznummer wurde nicht angegeben";
                return false;
            }

            string registerXml = Path.Combine(SystemVerzeichnis, "Registrierung.xml");
            // A failed decryption or a null result, for example because no file exists yet, is
            // only logged as a warning. An empty err is replaced by a fixed text, so the log entry
            // is never blank.
            if (!VerEntSchluesseln.Entschluesseln(registerXml, typeof(RegisterRequest), out object? objObj, out err) || objObj == null) {
                if (string.IsNullOrWhiteSpace(err))
                    err = "objekt ist NULL";
                Logger.LogWarning("{Warning}", err);
                return true; // Das ist kein Fehler
            }

            registerRequest = (RegisterRequest)objObj;
            // A record without license data counts as not present. registerRequest is still
            // returned for the caller to update.
            if (registerRequest.Lizenzdaten is null)
                return true; // Das ist kein Fehler

            registrierDateiVorhanden = true;
            // RegistriertAm is reported only for an activated or expired license. For any other
            // validation result the date stays null.
            registrierDatum = registerRequest.LizenzPruefung is LicenceValidationResult.LizenzFreigeschaltet or LicenceValidationResult.LizenzAbgelaufen
                    ? registerRequest.RegistriertAm
                    : null;
            // The license number is compared case-insensitively. The three checks short-circuit,
            // so the hardware is queried only when the license number and the certificates match.
            datenIdentisch = string.Equals(registerRequest.Lizenznummer, Lizenznummer, StringComparison.InvariantCultureIgnoreCase)
                             && ZertifikatsdatenIdentisch(registerRequest)
                             && SystemdatenIdentisch(registerRequest);
            return true;
        }

        /// <summary>
        /// Vergleicht die Systemdaten, Bestandteil der Lizenzdaten, mit denen in der Registrierdatei
        /// </summary>
        /// <param name="registerRequest">die Registrierdaten aus der Registrierdatei</param>
        /// <returns><c>true</c> falls sie identisch sind, andernfalls<c>false</c>.</returns>
        private static bool SystemdatenIdentisch(RegisterRequest registerRequest) {
            // Every stored hardware entry must match the current machine on every field. The
            // comparison ignores case.
            RegHelper.RegHelper regHelper = new();
            // The current MAC addresses go into a set once, so each stored entry can test against
            // it cheaply.
            HashSet<string> systemMacIds = regHelper.MacIds().ToHashSet(StringComparer.OrdinalIgnoreCase);

            // The RegHelper getters are called again for each entry. An empty
            // HardwareInformationen list skips the loop and counts as identical.
            foreach (HardwareInformation hardwareInformation in registerRequest.HardwareInformationen) {
                if (!string.Equals(hardwareInformation.MotherBoardId, regHelper.MotherBoardId(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.ProductKeyId, regHelper.ProductKeyId(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.BenutzerSid, regHelper.BenutzerSid(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.BenutzerName, regHelper.BenutzerName(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.InstallDate, regHelper.InstallDate(), StringComparison.OrdinalIgnoreCase))
                    return false;
                // For the MAC addresses, one shared address is enough. A network adapter added or
                // removed since registration does not cause a mismatch.
                if (!hardwareInformation.MacIds.Any(mac => systemMacIds.Contains(mac))
                    || !string.Equals(hardwareInformation.BetriebsSystem.Bezeichnung, regHelper.BetriebsSystemBezeichnung(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.BetriebsSystem.Architektur, regHelper.BetriebsSystemArchitektur(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.BetriebsSystem.Version, regHelper.BetriebsSystemVersion(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.BetriebsSystem.ServicePack, regHelper.BetriebsSystemServicePack(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.SystemPlatteId, regHelper.SystemPlatteId(), StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(hardwareInformation.ComputerSystemProductUuid, regHelper.ComputerSystemProductUuid(), StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            // This point is reached only when no entry differed, or when there were no entries at
            // all.
            return true;
        }

        /// <summary>
        /// Prüft ob die Zertifikatsdaten identisch sind
        /// </summary>
        /// <param name="registerRequest">die Registrierdaten aus der Registrierdatei oder von der Stammdatenserver</param>
        /// <returns><c>true</c> wenn sie identisch sind, andernfalls <c>false</c></returns>
        private bool ZertifikatsdatenIdentisch(RegisterRequest registerRequest) {
            // Both lists null or empty counts as identical. This covers a record without
            // certificates on a system that has none configured.
            if (registerRequest.Zertifikate is not { Count: > 0 } && ZertifikatsListe is not { Count: > 0 })
                return true;
            // Reached only when at least one list has entries, so a null list on the other side
            // means a mismatch.
            if (registerRequest.Zertifikate == null || ZertifikatsListe == null)
                return false;

            // Hash codes are compared case-insensitively. Configured entries marked deleted are
            // still part of the configured set.
            HashSet<string> regCertIds = new HashSet<string>(registerRequest.Zertifikate.Select(z => z.ZertifizierungsAntrag.HashCode), StringComparer.OrdinalIgnoreCase);
            HashSet<string> cfgCertIds = new HashSet<string>(ZertifikatsListe.Select(z => z.Antrag.HashCode), StringComparer.OrdinalIgnoreCase);
            // A single shared hash code is enough. For example, stored {A, B} and configured {b,
            // C} give true through B and b, while an empty stored set gives false.
            return regCertIds.Overlaps(cfgCertIds);
        }
    }
}
