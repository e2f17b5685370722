/*
 * Decrypts or moves files that arrive in the input directory for encrypted files, and writes
 * entries to the short protocol. EntschluessleDatei first skips files that need no work. It then
 * assigns a certificate and fills in KassenArt, the timestamp directory and the target path below
 * the decrypted output directory. After that it moves plain files as they are and passes encrypted
 * ones to FunktionenCore.Crypt. Most failures go through VerschiebeDateiInFehlerverzeichnis and
 * then SicherungsKopieLoeschen. ProtokolliereDatei turns the state of a GefundeneDatei into a
 * ProtokollEintrag and writes it with Protokoll; ErmittleAusgabepfad chooses between the Versand
 * directory and an empty string, depending on the active certificate's transmission type.
 */
using Solratia.dakota.Crypt;
using Solratia.dakota.Crypt.gematik.SMC;
using Solratia.dakota.DatenAnnahmeFunktion.Abuw;
using Solratia.dakota.DatenAnnahmeFunktion.Bw;
using Solratia.dakota.DatenAnnahmeFunktion.Relp;
using Solratia.dakota.DatenAnnahmeFunktion.Service;
using Solratia.dakota.eXTra.Core;
using Solratia.dakota.eXTraClient.Modul.Interfaces;
using Solratia.dakota.Http;
using Solratia.dakota.Http.ExtraStruktur;
using Solratia.dakota.KundenServer.Model.Server.Kunde;
using Solratia.dakota.Mapi;
using Solratia.dakota.Nutzdatendatei;
using Solratia.dakota.Protokoll;
using Solratia.dakota.Proxy;
using Solratia.dakota.Smtp;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Variante;
using Solratia.dakota.VerzeichnisAusgabe;
using Solratia.extra.Datentypen.V1._0.PortableExtraDatenObjekte;
using Solratia.extra.Datentypen.V1._0.PortableExtraDatenObjekte.Modules.Auftrag.Antwort.Statusmeldung;
using Solratia.StammdatenServer.Core.Wsdl.Client;
using Solratia.svnet.Datentypen.V4._0;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Solratia.Common.Extension;

namespace Solratia.dakota
{
    public partial class Verarbeiten
    {
        /// <summary>
        /// die eigentliche Dateibearbeitung
        /// </summary>
        /// <param name="gefundeneDatei">die einzelnen Werte werden in der entsprechenden Methode gesetzt</param>
        /// <returns>
        /// gibt das Entschlusselungsergebnis zurück<br/>
        /// <see cref="F:Solratia.dakota.Crypt.DecryptionResult.EntschluesselungErfolgreich"/>die Datei wurde bearbeitet oder wird nicht bearbeitet<br/>
        /// <see cref="F:Solratia.dakota.Crypt.DecryptionResult.EntschluesselungFehlgeschlagen"/>die Bearbeitung ist fehlgeschlagen<br/>
        /// sonst das Ergebnis der fehlgeschlagenen Entschlüsselung
        /// </returns>
        private DecryptionResult EntschluessleDatei(ref GefundeneDatei gefundeneDatei)
        {
            // Ignored files count as success and the object is left unchanged, so the caller
            // handles them like finished files.
            if (gefundeneDatei.IgnoriereDatei)
            {
                return DecryptionResult.EntschluesselungErfolgreich;
            }

            // A file that is already processed returns success without being touched again, so
            // calling this twice for the same file does no second move or decryption.
            if (gefundeneDatei.Verarbeitet)
            {
                return DecryptionResult.EntschluesselungErfolgreich;
            }

            // nur bei verschlüsselten Dateien erfolgt eine Entschlüsselung
            if (gefundeneDatei.VerzeichnisTyp != VerzeichnisTypEnum.EingangsverzeichnisFuerVerschluesselteDateien)
            {
                // Files from any other directory type pass through as success; only this input
                // directory is handled here.
                return DecryptionResult.EntschluesselungErfolgreich;
            }

            // folgende Dateitypen werden bearbeitet
            if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.DakotaVerschluesselt && gefundeneDatei.DateiTyp != DakotaConstant.FileType.DakotaUnverschluesselt)
            {
                // Any file type other than these two also counts as success and is left unchanged.
                return DecryptionResult.EntschluesselungErfolgreich;
            }

            // The log wording shows which branch follows: "entschlüssle" for encrypted files,
            // "bearbeite" for plain DAKOTA files that are only moved.
            FunktionenCore.ProgrammLogger.Info(gefundeneDatei.DateiTyp == DakotaConstant.FileType.DakotaVerschluesselt
                ? string.Format(DakotaConstant.FormatProvider, "entschlüssle \"{0}\"", gefundeneDatei.Dateipfad)
                : string.Format(DakotaConstant.FormatProvider, "bearbeite \"{0}\"", gefundeneDatei.Dateipfad));

            // der Verschlüsselungszeitpunkt wird auf jeden Fall gesetzt
            gefundeneDatei.VerschluesselungsZeitpunkt = DateTime.Now;

            // Zertifikate der Datei zuweisen
            if (!SetzeEntschluesselungsZertifikat(ref gefundeneDatei, out Zertifikat zertifikat, out var fehlermeldung))
            {
                // The message from SetzeEntschluesselungsZertifikat is preferred; if it is blank,
                // the error text already stored on the file is embedded instead, so an earlier
                // error is not lost.
                gefundeneDatei.VerOderEntschluesselungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht entschlüsselt werden! {1}", gefundeneDatei.Dateipfad, string.IsNullOrWhiteSpace(fehlermeldung) ? gefundeneDatei.VerOderEntschluesselungsFehler : fehlermeldung);
                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                // Datei in das Fehlerverzeichnis verschieben
                VerschiebeDateiInFehlerverzeichnis(gefundeneDatei);

                // evtl. vorhandene Sicherungskopie löschen
                if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldungSicherungskopie))
                {
                    // If the backup copy can't be deleted, this is only logged; the result stays
                    // EntschluesselungFehlgeschlagen.
                    FunktionenCore.ProgrammLogger.Warn(meldungSicherungskopie);
                }

                // VerschluesselungsZeitpunkt was already set before this return, so it stays on
                // the object even though nothing was decrypted.
                return DecryptionResult.EntschluesselungFehlgeschlagen;
            }

            // Annahmestellenart ermitteln
            if (string.IsNullOrWhiteSpace(gefundeneDatei.KassenArt))
            {
                // KassenArt is worked out only when it is still blank, so a value set earlier (for
                // example by a re-run) is kept.
                var annahmestelle = string.Empty;
                // Without a sender owner, the acceptance point is read from the encrypted file
                // itself, using the certificate's directory and serial number; otherwise the
                // sender owner is used as the acceptance point.
                if (string.IsNullOrWhiteSpace(gefundeneDatei.AbsenderEigner))
                {
                    // The protocol object gets the protocol directory, the certificate Id and the
                    // decrypted output directory; it is created only for this lookup.
                    ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.Antrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);
                    // The second result of the lookup is discarded; only the returned acceptance
                    // point is used.
                    annahmestelle = FunktionenCore.Crypt.ErmittleEmpfaengerDerVerschluesseltenDatei(zertifikat.ZertifikatsVerzeichnis, zertifikat.Antrag.SerienNummer, gefundeneDatei.Dateipfad, cryptProtokollierung, zertifikat.Antrag.Id, out _);
                }
                else
                {
                    annahmestelle = gefundeneDatei.AbsenderEigner;
                }

                // The resulting KassenArt is used below as a subdirectory name of the target path,
                // so it decides where the output lands.
                gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(annahmestelle, GetVerschluesselungsVerfahren(), FunktionenCore.ProgrammArgumente.DakotaVariante);
            }

            // Zeitstempel ermitteln
            if (string.IsNullOrWhiteSpace(gefundeneDatei.VerzeichnisMitZeitStempel))
            {
                // Files without their own timestamp directory take the one stored on this
                // instance, so all files in that case share one folder.
                gefundeneDatei.VerzeichnisMitZeitStempel = VerzeichnisMitZeitStempel;
            }

            // Stored so that ProtokolliereDatei can later write the certificate directory into the
            // protocol entry.
            gefundeneDatei.ZertifikatsVerzeichnis = zertifikat.ZertifikatsVerzeichnis;

            // Zielpfad ermitteln
            gefundeneDatei.Zielpfad = FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt;
            // Path.Combine leaves the path unchanged when KassenArt is empty, so the KassenArt
            // level is then skipped.
            gefundeneDatei.Zielpfad = Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.KassenArt);
            // Example: output "D:\aus", KassenArt "K1" and timestamp "T1" give "D:\aus\K1\T1"; the
            // file name is added later, separately in each branch.
            gefundeneDatei.Zielpfad = Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.VerzeichnisMitZeitStempel);

            // unverschlüsselte Datei verschieben (Datei nicht entschlüsseln)
            if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.DakotaUnverschluesselt)
            {
                // This path creates Zielpfad before the move, as File.Move does not create folders.
                if (File.Exists(gefundeneDatei.Dateipfad))
                {
                    // The two-argument File.Move throws if a file of that name already exists in
                    // the target, which ends in the catch below.
                    try
                    {
                        // Datei wird verschoben
                        Directory.CreateDirectory(gefundeneDatei.Zielpfad);
                        File.Move(gefundeneDatei.Dateipfad, Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.Dateiname));
                        // From here on Zielpfad holds the full path of the moved file rather than
                        // the directory.
                        gefundeneDatei.Zielpfad = Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.Dateiname);
                        return DecryptionResult.EntschluesselungErfolgreich;
                    }
                    catch (Exception ex)
                    {
                        // In this branch the file is neither moved to the error directory nor is
                        // the backup copy deleted; only the error is stored and logged.
                        gefundeneDatei.VerOderEntschluesselungsFehler = string.Format(DakotaConstant.FormatProvider,
                            "Die Datei \"{0}\" kann nicht verschoben werden! {1}", gefundeneDatei.Dateipfad, ex.Message);
                        FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);
                        return DecryptionResult.EntschluesselungFehlgeschlagen;
                    }
                }
                else
                {
                    // A missing source file still counts as success; nothing is moved, but
                    // Zielpfad points to where the file would be.
                    gefundeneDatei.Zielpfad = Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.Dateiname);
                    return DecryptionResult.EntschluesselungErfolgreich;
                }
            }

            // setze den Entschlüsselungszeitpunkt
            gefundeneDatei.EntschluesselungsZeitpunkt = DateTime.Now;

            // Ziel-Pfad ermitteln
            gefundeneDatei.Zielpfad = Path.Combine(gefundeneDatei.Zielpfad, gefundeneDatei.Dateiname);

            // ermittle das Verschlüsselungsverfahren
            var verschluesselungsVerfahren = new CryptHelper(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ValidateCertificateIssuer).ErmittleVerschluesselungsverfahrenDerDatei(gefundeneDatei.Dateipfad, out fehlermeldung);

            // Fehler beim Ermitteln
            if (!string.IsNullOrWhiteSpace(fehlermeldung))
            {
                // Any non-blank message counts as a failure, whatever encryption type was
                // returned.
                gefundeneDatei.VerOderEntschluesselungsFehler = fehlermeldung;

                FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                // Datei in das Fehlerverzeichnis verschieben
                VerschiebeDateiInFehlerverzeichnis(gefundeneDatei);

                // evtl. vorhandene Sicherungskopie löschen
                if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldungSicherungskopie))
                {
                    FunktionenCore.ProgrammLogger.Warn(meldungSicherungskopie);
                }

                return DecryptionResult.EntschluesselungFehlgeschlagen;
            }

            // Datei ist nicht verschlüsselt
            if (verschluesselungsVerfahren == EncryptionType.IstNichtVerschluesselt)
            {
                // A file found in the encrypted input that turns out to be plain is moved to the
                // target unchanged instead of being decrypted.
                FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "die Datei \"{0}\" ist nicht verschlüsselt", gefundeneDatei.Dateipfad));

                // Zielpfad already ends with the file name, so its parent directory is the one
                // created here.
                if (!Helper.CreateDirectory(Path.GetDirectoryName(gefundeneDatei.Zielpfad), out fehlermeldung))
                {
                    gefundeneDatei.VerOderEntschluesselungsFehler = fehlermeldung;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                    // Datei in das Fehlerverzeichnis verschieben
                    VerschiebeDateiInFehlerverzeichnis(gefundeneDatei);

                    // evtl. vorhandene Sicherungskopie löschen
                    if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldungSicherungskopie))
                    {
                        FunktionenCore.ProgrammLogger.Warn(meldungSicherungskopie);
                    }

                    // A directory that can't be created ends like the other failures: the file
                    // goes to the error directory and the backup copy is deleted.
                    return DecryptionResult.EntschluesselungFehlgeschlagen;
                }

                // Datei verschieben
                try
                {
                    // The two-argument File.Move throws if the target file already exists, which
                    // leads to the error handling below.
                    File.Move(gefundeneDatei.Dateipfad, gefundeneDatei.Zielpfad);
                }
                catch (Exception ex)
                {
                    gefundeneDatei.VerOderEntschluesselungsFehler = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht verschoben werden! {1}", gefundeneDatei.Dateipfad, ex.Message);
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                    // Datei in das Fehlerverzeichnis verschieben
                    VerschiebeDateiInFehlerverzeichnis(gefundeneDatei);

                    // evtl. vorhandene Sicherungskopie löschen
                    if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldungSicherungskopie))
                    {
                        FunktionenCore.ProgrammLogger.Warn(meldungSicherungskopie);
                    }

                    return DecryptionResult.EntschluesselungFehlgeschlagen;
                }
            }
            else
            {
                // A fresh protocol object is created for each decryption, with the same three
                // settings as the KassenArt lookup.
                ICryptProtokollierung cryptProtokollierung = new CryptProtokollierung(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, zertifikat.Antrag.Id, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt);

                // Aufruf der Entschlüsselung
                var entschluesselungsErgebnis = FunktionenCore.Crypt.EntschluessleDatei(zertifikat.ZertifikatsVerzeichnis, zertifikat.Antrag.Id, zertifikat.Antrag.Kennwort, gefundeneDatei.Dateipfad, gefundeneDatei.Zielpfad, cryptProtokollierung, gefundeneDatei.Guid, out fehlermeldung);
                // The result is logged and stored on the file in every case, including success.
                FunktionenCore.ProgrammLogger.Info(string.Format(DakotaConstant.FormatProvider, "Entschlüsselungsergebnis: {0}", entschluesselungsErgebnis));
                gefundeneDatei.DecryptionResult = entschluesselungsErgebnis;

                // Any result other than success is passed on to the caller as it is, after the
                // usual error-directory and backup cleanup.
                if (entschluesselungsErgebnis != DecryptionResult.EntschluesselungErfolgreich)
                {
                    gefundeneDatei.VerOderEntschluesselungsFehler = fehlermeldung;
                    FunktionenCore.ProgrammLogger.Warn(gefundeneDatei.VerOderEntschluesselungsFehler);

                    // Datei in das Fehlerverzeichnis verschieben
                    VerschiebeDateiInFehlerverzeichnis(gefundeneDatei);

                    // evtl. vorhandene Sicherungskopie löschen
                    if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldungSicherungskopie))
                    {
                        FunktionenCore.ProgrammLogger.Warn(meldungSicherungskopie);
                    }

                    // This is the case described as "sonst" in the summary: the caller sees the
                    // specific decryption result and not just a general failure.
                    return entschluesselungsErgebnis;
                }
            }

            // This step runs after both a plain move and a decryption, and it reads the file at
            // Zielpfad, which now holds the plain content.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei)
            {
                // Only a true return together with a non-null info leads on; failures here are
                // silent and do not change the result.
                if (NutzdatenDatei.GetDateiInfo(FunktionenCore.KonfigurationGesamt.euBPSetting, FunktionenCore.ProgrammArgumente.DakotaVariante, gefundeneDatei.Zielpfad, string.Empty, true, out var dateiInfo, out _))
                {
                    if (dateiInfo is not null)
                    {
                        // The procedure name is compared without regard to case, so "dua" matches
                        // "DUA"; other procedures get no extra file.
                        if (string.Compare(dateiInfo.Verfahren, "DUA", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(dateiInfo.Verfahren, "VSA", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(dateiInfo.Verfahren, "DSV", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            var versicherungsNummern = new VersicherungsNummern();
                            // Both outputs are copied onto the file object so later steps and the
                            // protocol can use them.
                            versicherungsNummern.GeneriereDateiMitVersicherungsNummern(gefundeneDatei.Zielpfad, out var enthaeltVersicherungsNummern, out var versicherungsNummernDatei);

                            gefundeneDatei.EnthaeltVersicherungsNummern = enthaeltVersicherungsNummern;
                            gefundeneDatei.VersicherungsNummernDatei = versicherungsNummernDatei;
                        }
                    }
                }
            }

            // evtl. vorhandene Sicherungskopie löschen
            if (!SicherungsKopieLoeschen(gefundeneDatei, out var meldung))
            {
                // On success the backup copy is deleted too; if that fails it is only logged and
                // the result stays success.
                FunktionenCore.ProgrammLogger.Warn(meldung);
            }

            return DecryptionResult.EntschluesselungErfolgreich;
        }

        /// <summary>
        /// verschiebt die übergebene Datei in das Fehlerverzeichnis in das Zeitstempelverzeichnis 
        /// </summary>
        /// <param name="gefundeneDatei">die zu verschiebende Datei</param>
        private static void VerschiebeDateiInFehlerverzeichnis(GefundeneDatei gefundeneDatei)
        {
            // The file's state is not changed here; every failure is logged and the method just
            // returns.
            string fehlerverzeichnis;
            try
            {
                // Example: input "E:\ein" and timestamp "T1" give "E:\ein\Fehler\T1".
                fehlerverzeichnis = Path.Combine(FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, "Fehler");
                fehlerverzeichnis = Path.Combine(fehlerverzeichnis, gefundeneDatei.VerzeichnisMitZeitStempel);
            }
            catch (Exception ex)
            {
                // If the path can't be built (for example because a part is null), the file stays
                // where it is.
                FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "Das Fehlerverzeichnis kann nicht ermittelt werden! {0}", ex.Message));
                return;
            }

            // If the directory can't be created, the file is left in place and nothing else is
            // moved.
            if (!Helper.CreateDirectory(fehlerverzeichnis, out var meldung))
            {
                FunktionenCore.ProgrammLogger.Warn(meldung);
                return;
            }

            // Datei wird ins Fehlerverzeichnis verschoben 
            if (!Helper.VerschiebeDatei(gefundeneDatei.Dateipfad, Path.Combine(fehlerverzeichnis, gefundeneDatei.Dateiname), out meldung))
            {
                FunktionenCore.ProgrammLogger.Warn(meldung);
                return;
            }

            // Success is logged at Warn level as well, so moves to the error directory stand out
            // in the log.
            FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "\"{0}\" nach \"{1} \"verschoben", gefundeneDatei.Dateiname, fehlerverzeichnis));

            // The companion file has ".auf" added to the full name, e.g. "a.dat" becomes
            // "a.dat.auf"; it is moved only after the main file, and only if it exists.
            if (!File.Exists(gefundeneDatei.Dateipfad + ".auf"))
            {
                return;
            }

            // auch die eventuell leere auf Datei verschieben
            if (!Helper.VerschiebeDatei(gefundeneDatei.Dateipfad + ".auf", Path.Combine(fehlerverzeichnis, gefundeneDatei.Dateiname + ".auf"), out meldung))
            {
                FunktionenCore.ProgrammLogger.Warn(meldung);
                return;
            }

            // The log names the companion file and its new directory; a failed companion move is
            // only logged and leaves the main file where it was moved.
            FunktionenCore.ProgrammLogger.Warn(string.Format(DakotaConstant.FormatProvider, "\"{0}\" nach \"{1}\" verschoben", gefundeneDatei.Dateiname + ".auf", fehlerverzeichnis));
        }

        /// <summary>
        /// schreibt für die übergebene Datei einen Eintrag in das Kurzprotokoll
        /// </summary>
        /// <param name="gefundeneDatei">die Datei</param>
        /// <param name="aktion">die ausgeführte Aktion</param>
        /// <param name="aktionErfolgreichAusgefuehrt">gibt an, ob die Aktion erfolgreich war</param>
        /// <param name="information">zusätzliche Information</param>
        public void ProtokolliereDatei(GefundeneDatei gefundeneDatei, DakotaConstant.ActionType aktion, bool aktionErfolgreichAusgefuehrt, string information)
        {
            // das neue Protokoll soll geschrieben werden
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollSchreibenDeaktivieren)
            {
                // Id stays empty if any part of the active-certificate chain is missing.
                var id = string.Empty;
                if (FunktionenCore.KonfigurationGesamt != null && FunktionenCore.KonfigurationGesamt.Zertifikate != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag != null)
                {
                    id = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;
                }

                // VerfahrensKennung: blank gives empty, four or more characters give characters
                // two to four ("ABCDE" becomes "BCD"), and shorter values are kept as they are.
                // Ausgabepfad uses VerzeichnisBeiVerzeichnisAusgabe first, then Ausgabepfad, then
                // Zielpfad. An encryption method of 0 is replaced by the default from
                // GetVerschluesselungsVerfahren.
                var protokollEintrag = new ProtokollEintrag
                {
                    Guid = gefundeneDatei.Guid,
                    Zeitpunkt = DateTime.Now,
                    Id = id,
                    ZertifikatsVerzeichnis = gefundeneDatei.ZertifikatsVerzeichnis,
                    Dateiname = gefundeneDatei.Dateiname,
                    Dateipfad = gefundeneDatei.Dateipfad,
                    AbsenderEigner = gefundeneDatei.AbsenderEigner,
                    AbsenderPhysikalisch = gefundeneDatei.AbsenderPhysikalisch,
                    EmpfaengerNutzer = gefundeneDatei.EmpfaengerNutzer,
                    EmpfaengerPhysikalisch = gefundeneDatei.EmpfaengerPhysikalisch,
                    DateifolgeNummerAg = gefundeneDatei.DateifolgeNummer,
                    KassenArt = gefundeneDatei.KassenArt,
                    VerfahrensKennung = string.IsNullOrWhiteSpace(gefundeneDatei.VerfahrensKennung) ? string.Empty : gefundeneDatei.VerfahrensKennung.Length >= 4 ? gefundeneDatei.VerfahrensKennung.Substring(1, 3) : gefundeneDatei.VerfahrensKennung,
                    DateiTyp = gefundeneDatei.DateiTyp,
                    Aktion = aktion,
                    AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                    Information = !string.IsNullOrWhiteSpace(information) ? information.TrimEnd() : information,
                    UebertragungsArt = gefundeneDatei.UebertragungsArt,
                    Ausgabepfad = !string.IsNullOrWhiteSpace(gefundeneDatei.VerzeichnisBeiVerzeichnisAusgabe) ? gefundeneDatei.VerzeichnisBeiVerzeichnisAusgabe : !string.IsNullOrWhiteSpace(gefundeneDatei.Ausgabepfad) ? gefundeneDatei.Ausgabepfad : gefundeneDatei.Zielpfad,
                    VerarbeitungsBestaetigung = gefundeneDatei.VerarbeitungsBestaetigung,
                    ArchivPfad = gefundeneDatei.ArchivPfad,
                    VerschluesselungsVerfahren = gefundeneDatei.Verschluesselungsverfahren == 0 ? GetVerschluesselungsVerfahren() : gefundeneDatei.Verschluesselungsverfahren
                };

                // ExtraInformation wins over DakotaQuittung for server, URL and id fields; only
                // one of the two sources fills them.
                if (gefundeneDatei.ExtraInformation != null)
                {
                    protokollEintrag.ExtraServer = gefundeneDatei.ExtraInformation.ExtraServer;
                    protokollEintrag.Url = gefundeneDatei.ExtraInformation.Url;
                    protokollEintrag.DateifolgeNummerDav = gefundeneDatei.ExtraInformation.DateifolgeNummerDav;
                    protokollEintrag.RequestId = gefundeneDatei.ExtraInformation.RequestId;
                    protokollEintrag.ResponseId = gefundeneDatei.ExtraInformation.ResponseId;
                    // BusinessProcessId falls back to ResponseId, and to ResponseId again if
                    // IfEmpty yields null.
                    protokollEintrag.BusinessProcessId = gefundeneDatei.ExtraInformation.BusinessProcessId.IfEmpty(gefundeneDatei.ExtraInformation.ResponseId) ?? gefundeneDatei.ExtraInformation.ResponseId;
                    protokollEintrag.TransportReportCode = gefundeneDatei.ExtraInformation.TransportReportCode;
                    protokollEintrag.TransportReportText = gefundeneDatei.ExtraInformation.TransportReportText;
                    protokollEintrag.TransportHeaderProcedure = gefundeneDatei.ExtraInformation.TransportHeaderProcedure;
                    protokollEintrag.ReportCode = gefundeneDatei.ExtraInformation.ReportCode;
                    protokollEintrag.ReportText = gefundeneDatei.ExtraInformation.ReportText;
                }
                else if (gefundeneDatei.DakotaQuittung != null)
                {
                    // A receipt supplies only server, URL and the three ids; report codes and
                    // texts stay unset in this case.
                    protokollEintrag.ExtraServer = gefundeneDatei.DakotaQuittung.ExtraServer;
                    protokollEintrag.Url = gefundeneDatei.DakotaQuittung.Url;
                    protokollEintrag.RequestId = gefundeneDatei.DakotaQuittung.PackageRequestID;
                    protokollEintrag.ResponseId = gefundeneDatei.DakotaQuittung.PackageResponseID;
                    protokollEintrag.BusinessProcessId = gefundeneDatei.DakotaQuittung.BusinessProcessID.IfEmpty(gefundeneDatei.DakotaQuittung.PackageResponseID) ?? gefundeneDatei.DakotaQuittung.PackageResponseID;
                }

                // Apart from the block above, a receipt also fills any sender, receiver, sequence
                // number or procedure that is still blank on the entry.
                if (gefundeneDatei.DakotaQuittung != null)
                {
                    protokollEintrag.AbsenderEigner = !string.IsNullOrWhiteSpace(protokollEintrag.AbsenderEigner) ? protokollEintrag.AbsenderEigner : gefundeneDatei.DakotaQuittung.PackageSenderID;
                    protokollEintrag.EmpfaengerNutzer = !string.IsNullOrWhiteSpace(protokollEintrag.EmpfaengerNutzer) ? protokollEintrag.EmpfaengerNutzer : gefundeneDatei.DakotaQuittung.PackageReceiverID;
                    protokollEintrag.DateifolgeNummerAg = !string.IsNullOrWhiteSpace(protokollEintrag.DateifolgeNummerAg) ? protokollEintrag.DateifolgeNummerAg : gefundeneDatei.DakotaQuittung.FileNumberAg;
                    protokollEintrag.VerfahrensKennung = !string.IsNullOrWhiteSpace(protokollEintrag.VerfahrensKennung) ? protokollEintrag.VerfahrensKennung : gefundeneDatei.DakotaQuittung.Verfahren;
                    // Only a value with four or more characters loses its first character: a
                    // receipt value "XABCD" becomes "ABCD", while a three-character value from the
                    // file stays as it is.
                    if (protokollEintrag.VerfahrensKennung.Length >= 4)
                    {
                        // die erste Stelle entfernen
                        protokollEintrag.VerfahrensKennung = protokollEintrag.VerfahrensKennung.Substring(1);
                    }
                }

                // Only the address string is written to the entry.
                if (gefundeneDatei.EmpfaengerEmailAdresse != null)
                {
                    protokollEintrag.EmpfaengerEmailAdresse = gefundeneDatei.EmpfaengerEmailAdresse.Adresse;
                }

                // A status list is built only for status queries that have at least one entry;
                // otherwise StatusabfrageListe is left unset.
                if (gefundeneDatei.DateiTyp == DakotaConstant.FileType.Statusabfrage && gefundeneDatei.StatusabfrageInformationen != null && gefundeneDatei.StatusabfrageInformationen.Count > 0)
                {
                    protokollEintrag.StatusabfrageListe = new List<StatusabfrageEintrag>();
                    foreach (var statusabrageinformation in gefundeneDatei.StatusabfrageInformationen)
                    {
                        // Each query becomes one entry in the same order; EmpfaengerId is stored
                        // as DatenannahmeStelle, and BusinessProcessId falls back to ResponseId.
                        StatusabfrageEintrag statusabfrage = new StatusabfrageEintrag
                        {
                            ExtraServer = statusabrageinformation.ExtraServer,
                            Url = statusabrageinformation.Url,
                            AbsenderId = statusabrageinformation.AbsenderId,
                            DatenannahmeStelle = statusabrageinformation.EmpfaengerId,
                            Verfahren = statusabrageinformation.Verfahren,
                            RequestId = statusabrageinformation.RequestId,
                            ResponseId = statusabrageinformation.ResponseId,
                            BusinessProcessId = statusabrageinformation.BusinessProcessId.IfEmpty(statusabrageinformation.ResponseId),
                            ReportCode = statusabrageinformation.ReportCode,
                            ReportText = statusabrageinformation.ReportText,
                            TransportReportCode = statusabrageinformation.TransportReportCode,
                            TransportReportText = statusabrageinformation.TransportReportText,
                            TransportHeaderProcedure = statusabrageinformation.TransportHeaderProcedure,
                            AnnahmeBestaetigt = statusabrageinformation.AnnahmeBestaetigt
                        };
                        protokollEintrag.StatusabfrageListe.Add(statusabfrage);
                    }
                }

                // The protocol is written in the active certificate's directory, with the limit,
                // maximum count and remaining count taken from the options.
                var protokoll = new Protokoll(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl
                };

                // A failed write is only logged; the caller is not told about it.
                if (protokoll.ProtokolleintragSchreiben(protokollEintrag, out var fehlermeldung) != ProcessingResult.Success)
                {
                    FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
                }
            }
        }

        /// <summary>
        /// ermittelt den Ausgabepfad; beim virtuellen Arbeitsplatz wird ein Leerstring zurückgegeben,
        /// sonst das Versandverzeichnis
        /// </summary>
        public string ErmittleAusgabepfad()
            => FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt != TransmissionType.VirtuellerArbeitsplatz
            ? FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand
            : string.Empty;
    }
}
