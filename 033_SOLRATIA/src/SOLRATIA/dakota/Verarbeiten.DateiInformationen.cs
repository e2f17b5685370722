/*
 * Fills a GefundeneDatei with sender, receiver, transfer, output-path and file data before it is
 * encrypted, and supplies the helpers around that step. The helpers write the order record (".AUF"
 * file), make backup copies, look up status queries, generate insurance-number files, resolve
 * paths and download limits, and handle errors. All methods read shared global state through
 * FunktionenCore.KonfigurationGesamt, ProgrammArgumente and the variant type. One condition recurs
 * throughout: AlleDateiKennungenSindZugelassen plus a non-null VorbelegungAuftragssatz, called
 * preset mode here, in which preset values override file contents. ErzeugeAuftragssatzDatei writes
 * fields that ErmittleDateiInformationenDerUnverschluesseltenNutzdatenDatei sets, so it must run
 * after it.
 */
#nullable disable

using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota;

public partial class Verarbeiten
{
    /// <summary>
    /// Fills gefundeneDatei field by field and stops at the first failure, returning false with err
    /// set; fields assigned before that failure stay on the object. The source of sender and
    /// receiver data depends on the variant type: the preset, the payload file, its ".AUF"
    /// companion, or the command-line target id.
    /// </summary>
    private bool ErmittleDateiInformationenDerUnverschluesseltenNutzdatenDatei(GefundeneDatei gefundeneDatei, out string err)
    {
        // Only the AG and LE cases assign dateiInfo; any other variant type reaches the null check
        // after the switch and fails with "Die Dateiinformation ist leer!".
        var dateiInfo = (DateiInfo)null;
        var variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
        var name = variante.ArtikelGrossUndIdBezeichnung;
        // The active certificate's request id is used as Ersteller and as a sender fallback in
        // every path, so a missing certificate throws instead of returning false.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");

        switch (variante.VarianteTyp)
        {
            case DakotaVariante.AG:
                var konfigurationGesamt = FunktionenCore.FunktionenCore.KonfigurationGesamt;
                var arguments = FunktionenCore.FunktionenCore.ProgrammArgumente;
                // In AG, preset mode wins and no file is read at all.
                if (konfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
                    konfigurationGesamt.VorbelegungAuftragssatz != null)
                {
                    dateiInfo = new DateiInfo
                    {
                        Ersteller = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                        EmpfaengerNutzer = ErmittleEmpfaenger(konfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerNutzer),
                        EmpfaengerPhysikalisch = konfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerPhysikalisch
                    };
                }
                else
                {
                    // Otherwise the info is parsed from the payload file itself, with path +
                    // ".AUF" passed as the companion path and false as the flag; the
                    // insurance-number step below calls the same method with an empty companion
                    // path and true.
                    if (!NutzdatenDatei.GetDateiInfo(konfigurationGesamt.EuBPSetting, arguments.Variante.VarianteTyp,
                            gefundeneDatei.Dateipfad, gefundeneDatei.Dateipfad + ".AUF", false, out dateiInfo,
                            out var err1))
                    {
                        err = "Die Dateiinformation kann nicht ermittelt werden! " + err1;
                        return false;
                    }

                    // A successful read may still produce null, which is reported as an empty file
                    // info rather than a read error.
                    if (dateiInfo == null)
                    {
                        err = "Die Dateiinformation ist leer!";
                        return false;
                    }
                }

                // A blank interface version from the file is filled from the general options so
                // later steps always see a value.
                if (string.IsNullOrWhiteSpace(dateiInfo.EubpSchnittstellenVersion))
                    dateiInfo.EubpSchnittstellenVersion = konfigurationGesamt.Allgemein.Optionen.EubpSchnittstellenVersion;

                // For AG the Ersteller taken from the file (or the certificate id in preset mode)
                // must pass IsAbsenderValid; the message names the certificate's request id as the
                // expected value.
                if (!IsAbsenderValid(dateiInfo.Ersteller))
                {
                    var bpsId = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;
                    err = $"Der Absender (Eigner) \"{dateiInfo.Ersteller.Trim()}\" der Nutzdatendatei ist nicht zulässig! {name} muss \"{bpsId}\" entsprechen!";
                    return false;
                }

                break;
            // Unlike AG, LE prefers a readable ".AUF" companion file over the preset; the preset
            // and the command-line target are only fallbacks.
            case DakotaVariante.LE:
            {
                var auftragsSatz = new AuftragsSatz();
                if (File.Exists(gefundeneDatei.Dateipfad + ".AUF") &&
                    auftragsSatz.Read(gefundeneDatei.Dateipfad + ".AUF", out _))
                {
                    // Inside the LE case this always evaluates to 9.
                    var digit = variante.VarianteTyp == DakotaVariante.AG ? 8 : 9;
                    var absenderEigner = auftragsSatz.AbsenderEigner.Trim();
                    // The owner sender must pass both IdNummer.IsValid and IsAbsenderValid; the
                    // physical sender below is only checked with IdNummer.IsValid.
                    if (!IdNummer.IsValid(absenderEigner, digit, name, out var error))
                    {
                        err = $"Der Absender (Eigner) \"{absenderEigner}\" der Auftragssatzdatei ist nicht zulässig! {error}";
                        return false;
                    }

                    if (!IsAbsenderValid(absenderEigner))
                    {
                        var absenderEignerId = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;
                        err = $"Der Absender (Eigner) \"{absenderEigner}\" der Auftragssatzdatei ist nicht zulässig! {name} muss \"{absenderEignerId}\" entsprechen!";
                        return false;
                    }

                    var absenderPhysikalisch = auftragsSatz.AbsenderPhysikalisch.Trim();
                    if (!IdNummer.IsValid(absenderPhysikalisch, digit, name, out error))
                    {
                        err = $"Der Absender (Physikalisch) \"{absenderPhysikalisch}\" der Auftragssatzdatei ist nicht zulässig! {error}";
                        return false;
                    }

                    // The senders read from the ".AUF" file are only validated; Ersteller is still
                    // the certificate's request id. Receiver values are trimmed before use.
                    dateiInfo = new DateiInfo
                    {
                        Ersteller = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                        EmpfaengerNutzer = ErmittleEmpfaenger(auftragsSatz.EmpfaengerNutzer.Trim()),
                        EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim()
                    };
                }
                else
                {
                    // Reached when the ".AUF" file is missing or Read fails. The order is preset
                    // first, then the command-line target id, otherwise failure.
                    if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
                        FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
                    {
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer =
                                ErmittleEmpfaenger(FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz
                                    .EmpfaengerNutzer),
                            EmpfaengerPhysikalisch = FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerPhysikalisch
                        };
                    }
                    else if(FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger 
                            && !String.IsNullOrWhiteSpace(FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId) )
                    {
                        // A targeted run uses the same id for both the user receiver and the
                        // physical receiver.
                        dateiInfo = new DateiInfo
                        {
                            Ersteller = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
                            EmpfaengerNutzer = ErmittleEmpfaenger(FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId),
                            EmpfaengerPhysikalisch = FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId
                        };
                    }
                    else
                    {
                        err = "Die Dateiinformation kann nicht ermittelt werden!";
                        return false;
                    }
                }

                break;
            }
        }

        // Catches variant types other than AG and LE, for which no case assigned dateiInfo.
        if (dateiInfo == null)
        {
            err = "Die Dateiinformation ist leer!";
            return false;
        }

        // A blank Verursacher falls back to the certificate's request id; the physical sender gets
        // the same fallback when Ersteller is blank.
        gefundeneDatei.AbsenderEigner = dateiInfo.Verursacher;
        if (string.IsNullOrWhiteSpace(gefundeneDatei.AbsenderEigner))
            gefundeneDatei.AbsenderEigner = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;

        gefundeneDatei.AbsenderPhysikalisch = dateiInfo.Ersteller;
        if (string.IsNullOrWhiteSpace(gefundeneDatei.AbsenderPhysikalisch))
            gefundeneDatei.AbsenderPhysikalisch = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id;

        // ErmittleEmpfaenger runs again on the chosen value. An empty result means the id is blank
        // or not in the Annahmestellen list, e.g. "12345678" missing gives "Der Empfänger 12345678
        // ist nicht in der Annahmestellenliste enthalten!…". In targeted or preset mode the
        // returned id is not checked against the list.
        gefundeneDatei.EmpfaengerNutzer = ErmittleEmpfaenger(dateiInfo.EmpfaengerNutzer);
        if (string.IsNullOrWhiteSpace(gefundeneDatei.EmpfaengerNutzer))
        {
            err = "Der Empfänger " +
                  (dateiInfo.EmpfaengerNutzer.IsEmpty() ? string.Empty : dateiInfo.EmpfaengerNutzer + " ") +
                  "ist nicht in der Annahmestellenliste enthalten! Führen Sie ggf. ein Stammdatenupdate aus.";
            return false;
        }

        // The e-mail address is looked up by the user receiver for AG and by the physical receiver
        // for every other variant.
        gefundeneDatei.EmpfaengerPhysikalisch = ErmittlePhysikalischerEmpfaenger(dateiInfo, gefundeneDatei.EmpfaengerNutzer);
        gefundeneDatei.EmpfaengerEmailAdresse = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetEmailAdresse(
            FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                ? gefundeneDatei.EmpfaengerNutzer
                : gefundeneDatei.EmpfaengerPhysikalisch, GetVerschluesselungsVerfahren());
        // The order matters: VerfahrenKennung feeds the synchronous receiver lookup, the transfer
        // type, the alternative transfer type and the encoding, so it must be set first.
        gefundeneDatei.VerfahrenKennung = VerarbeitenService.ErmittleVerfahrensKennung(gefundeneDatei.Dateiname,
            FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
        gefundeneDatei.IsFileTransmissionVerzeichnisAusgabe =
            IsFileTransmissionVerzeichnisAusgabe(gefundeneDatei.Dateiname, gefundeneDatei.UebertragungsArt);
        gefundeneDatei.EmpfaengerSynchron = VerarbeitenService.GetSynchronEmpfaenger(gefundeneDatei.Dateipfad,
            gefundeneDatei.VerfahrenKennung);
        gefundeneDatei.UebertragungsArt = VerarbeitenService.GetTransferType(gefundeneDatei.VerfahrenKennung,
            gefundeneDatei.EmpfaengerNutzer, gefundeneDatei.EmpfaengerSynchron);
        // A positive directory-output check overrides whatever transfer type GetTransferType
        // chose.
        if (gefundeneDatei.IsFileTransmissionVerzeichnisAusgabe &&
            gefundeneDatei.UebertragungsArt != Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe)
            gefundeneDatei.UebertragungsArt = Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe;

        gefundeneDatei.UebertragungsArtAlternativ = VerarbeitenService.ErmittleAlternativeUebertragungsArt(gefundeneDatei,
            gefundeneDatei.VerfahrenKennung, gefundeneDatei.EmpfaengerNutzer);
        // For directory output the base path becomes a temp directory; for other types the
        // existing Ausgabepfad is the base. If that were null, Path.Combine below would throw.
        if (gefundeneDatei.UebertragungsArt == Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe)
            gefundeneDatei.Ausgabepfad = Helper.GetTempDirectory();

        gefundeneDatei.DateifolgeNummer = GetDateifolgeNummer(dateiInfo.DateifolgeNummerAg);
        gefundeneDatei.KassenArt = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(
            gefundeneDatei.EmpfaengerNutzer, GetVerschluesselungsVerfahren(),
            FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
        // KassenArt and the file name are appended, e.g. base "/tmp/x", KassenArt "K1", file
        // "ABC.DAT" gives "/tmp/x/K1/ABC.DAT". ErzeugeAuftragssatzDatei later writes its ".AUF"
        // file beside this path.
        gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.KassenArt);
        gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.Dateiname);
        // err is reused as the helper's out value; any non-empty message aborts with that message.
        gefundeneDatei.DateiGroesse = Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);
        if (!err.IsEmpty())
            return false;

        gefundeneDatei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(gefundeneDatei.Dateipfad, out err);
        if (!err.IsEmpty())
            return false;

        // Version is "01" unless preset mode supplies a non-empty one.
        gefundeneDatei.Version = ErmittleVersion();
        gefundeneDatei.TransferNummer = VerarbeitenService.GetTransferNummer(gefundeneDatei.Dateiname);
        gefundeneDatei.DestFileEncoding = VerarbeitenService.GetDestFileEncoding(gefundeneDatei.VerfahrenKennung,
            gefundeneDatei.EmpfaengerNutzer);
        gefundeneDatei.Komprimierung = VerarbeitenService.ErmittleKomprimierung();
        gefundeneDatei.DateinamePhysikalischOderEmail = ErmittleDateinamePhysikalischOderEmail();
        gefundeneDatei.DateiBezeichnung = ErmittleDateiBezeichnung();
        return true;
    }

    /// <summary>
    /// Preset mode with a non-empty value wins. Otherwise the active certificate's e-mail address
    /// is used, and a missing address is logged and returned as an empty string rather than treated
    /// as an error.
    /// </summary>
    private string ErmittleDateinamePhysikalischOderEmail()
    {
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
            FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null &&
            !FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateinamePhysikalischOderEmail.IsEmpty())
            return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateinamePhysikalischOderEmail;

        // Checked only after the preset branch, so preset mode works even without an active
        // certificate.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");

        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse == null ||
            string.IsNullOrWhiteSpace(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse))
        {
            Logger.LogWarning("Es ist keine E-Mail-Adresse für das aktive Zertifikat konfiguriert.");
            return string.Empty;
        }

        return FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.EmailAdresse.Adresse;
    }

    /// <summary>
    /// Resolves a receiver id by priority. A command-line target id is returned unchecked. Preset
    /// mode returns the preset receiver and ignores empfaengerId. Otherwise empfaengerId is
    /// returned only if some Annahmestelle matches it case-insensitively, else an empty string.
    /// </summary>
    private string ErmittleEmpfaenger(string empfaengerId)
    {
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
        {
            Logger.LogDebug("Verschlüsseln für bestimmten Empfänger \"{Empfaenger}\"", FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId);
            return FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
        }

        // Matching ignores case but returns the caller's spelling, e.g. "abc" against a list entry
        // "ABC" returns "abc".
        var str = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle.Any(annahmestelle => string.Equals(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase)) ? empfaengerId : string.Empty;
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
            FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
            return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerNutzer;
        // The warnings only distinguish a blank input from an unknown id; both return an empty
        // string.
        if (string.IsNullOrWhiteSpace(empfaengerId))
            Logger.LogWarning("der gesuchte Empfänger ist leer");
        else if (string.IsNullOrWhiteSpace(str))
            Logger.LogWarning("Der Empfänger \"{EmpfaengerId}\" ist nicht in der Annahmestellenliste enthalten", empfaengerId);
        return str;
    }

    /// <summary>
    /// Priority: preset physical receiver, then the command-line target id, then for LE a non-blank
    /// physical receiver from the file. After that comes the first Annahmestelle with this id and a
    /// non-blank IdPhysikalischerEmpfaenger, then the file's value, and last the user receiver id
    /// itself. Example for AG: entry Id "X1" with IdPhysikalischerEmpfaenger "P9" and empfaengerId
    /// "x1" gives "P9".
    /// </summary>
    private string ErmittlePhysikalischerEmpfaenger(DateiInfo dateiInfo, string empfaengerId)
    {
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
            FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null)
            return FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.EmpfaengerPhysikalisch;
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerBestimmtenEmpfaenger)
            return FunktionenCore.FunktionenCore.ProgrammArgumente.VerschluesselnFuerId;
        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE &&
            !string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch))
            return dateiInfo.EmpfaengerPhysikalisch;
        var list = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle.Where(annahmestelle => string.Equals(empfaengerId, annahmestelle.Id, StringComparison.OrdinalIgnoreCase)).Where(annahmestelle => !string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger)).ToList();
        if (list.Count > 0)
            return list[0].IdPhysikalischerEmpfaenger;
        return string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch) ? empfaengerId : dateiInfo.EmpfaengerPhysikalisch;
    }

    private string ErmittleVersion()
    {
        return FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
               FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null
            ? FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.Version.IfEmpty("01")
            : "01";
    }

    /// <summary>
    /// Copies datei to datei + ".SICH" and, only if a ".AUF" companion exists, that file to datei +
    /// ".SICH.AUF". A missing companion counts as success, and a failed first copy skips the
    /// second.
    /// </summary>
    private bool ErstelleSicherungsKopie(string datei, out string err)
    {
        if (!KopiereDatei(datei, datei + ".SICH", out err))
            return false;
        var sourceFileName = datei + ".AUF";
        return !File.Exists(sourceFileName) || KopiereDatei(sourceFileName, datei + ".SICH.AUF", out err);
    }

    /// <summary>
    /// Builds the order record from the fields already set on gefundeneDatei and writes it to
    /// Ausgabepfad + ".AUF".
    /// </summary>
    private bool ErzeugeAuftragssatzDatei(GefundeneDatei gefundeneDatei, out string err)
    {
        var dateiInfo = new AuftragsSatz
        {
            AbsenderEigner = gefundeneDatei.AbsenderEigner,
            AbsenderPhysikalisch = gefundeneDatei.AbsenderPhysikalisch,
            DateigroesseNutzdaten = (gefundeneDatei.DateiGroesse.ToString() ?? ""),
            DateigroesseUebertragung = (gefundeneDatei.DateiGroesseVerschluesselt.ToString() ?? ""),
            DateinamePhysikalischOderEmail = gefundeneDatei.DateinamePhysikalischOderEmail,
            DateiBezeichnung = gefundeneDatei.DateiBezeichnung,
            DatumErstellung = gefundeneDatei.DateiErstellungsZeitpunkt?.ToString("yyyyMMddHHmm") + "00",
            ElektronischeUnterschrift = gefundeneDatei.ElektronischeUnterschrift,
            EmpfaengerNutzer = gefundeneDatei.EmpfaengerNutzer,
            EmpfaengerPhysikalisch = gefundeneDatei.EmpfaengerPhysikalisch,
            TransferNummer = gefundeneDatei.TransferNummer,
            VerfahrenKennung = gefundeneDatei.VerfahrenKennung,
            Verschluesselungsart = gefundeneDatei.Verschluesselungsart,
            Version = gefundeneDatei.Version,
            Zeichensatz = gefundeneDatei.DestFileEncoding.ToString()
        };
        // For synchronous transfer both receiver fields are replaced by the synchronous receiver.
        if (gefundeneDatei.UebertragungsArt == Datentypen.Enumeration.TransmissionType.Synchron)
        {
            dateiInfo.EmpfaengerNutzer = gefundeneDatei.EmpfaengerSynchron;
            dateiInfo.EmpfaengerPhysikalisch = gefundeneDatei.EmpfaengerSynchron;
        }

        // AG names the file by VerfahrenKennung plus sequence number. Other variants strip dots
        // and keep at most 11 characters, e.g. "ABCD1234.XYZ9" becomes "ABCD1234XYZ9" and then
        // "ABCD1234XYZ".
        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
            dateiInfo.Dateiname = gefundeneDatei.VerfahrenKennung + gefundeneDatei.DateifolgeNummer;
        else
        {
            var dateiname = gefundeneDatei.Dateiname;
            if (!string.IsNullOrWhiteSpace(dateiname))
                dateiname = dateiname.Replace(".", string.Empty);
            if (!string.IsNullOrWhiteSpace(dateiname))
                dateiname = dateiname.Substring(0, Math.Min(dateiname.Length, 11));
            dateiInfo.Dateiname = dateiname;
        }
        return dateiInfo.Write(gefundeneDatei.Ausgabepfad + ".AUF", out err);
    }

    /// <summary>
    /// Returns true when any item matches the entry's ExtRA server, its transport header procedure
    /// for the status-query file type, and its profile. An empty list returns false.
    /// </summary>
    private bool ExtraStatusabfrageVorhanden(
        VerfahrensEinstellung neuEintrag,
        IEnumerable<StatusabfrageItem> statusabfrageListe)
    {
        foreach (var statusabfrageItem in statusabfrageListe)
        {
            // The profile is G131 only when the configured profile string equals "G131" exactly;
            // any other value maps to Standard.
            var extraProfilType = FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.GetExtraProfil(neuEintrag.VerfahrensKuerzel) == "G131"
                ? ExtraProfilType.G131
                : ExtraProfilType.Standard;
            if (statusabfrageItem.ExtraServer == neuEintrag.ExtraServer &&
                statusabfrageItem.TransportHeaderProcedure ==
                FunktionenCore.FunktionenCore.KonfigurationGesamt.DsrvExtraSetting.GetTransportHeaderProcedure(
                    neuEintrag.VerfahrensKuerzel, DakotaConstant.FileType.ExtraStatusabfrage) &&
                statusabfrageItem.ExtraProfil == extraProfilType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing when the option is off, when the target file's info cannot be read or is null,
    /// or when its Verfahren is not one of the listed codes. Only a missing active certificate with
    /// the option on throws.
    /// </summary>
    private void GeneriereVersicherungsNummernDateiFallsNotwendig(GefundeneDatei datei)
    {
        var konfigurationGesamt = FunktionenCore.FunktionenCore.KonfigurationGesamt;
        if (!konfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei)
            return;
        if (konfigurationGesamt.Zertifikate.AktivesZertifikat == null)
            throw new InvalidOperationException("cfg.Zertifikate.AktivesZertifikat ist null.");

        if (!NutzdatenDatei.GetDateiInfo(konfigurationGesamt.EuBPSetting, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp,
                datei.Zielpfad, String.Empty, true,
                out var dateiInfo, out _) || dateiInfo == null)
            return;

        // The Verfahren comparison ignores case.
        if (!new[]
            {
                "DUA",
                "VSA",
                "DSV"
            }.Contains(dateiInfo.Verfahren, StringComparer.OrdinalIgnoreCase))
            return;

        // The generator gets its own typed logger from the service provider; both out values are
        // copied onto the file entry.
        var versicherungsNummer = new VersicherungsNummer(ServiceProvider.GetRequiredService<ILogger<VersicherungsNummer>>(), Helper);
        versicherungsNummer.GeneriereDateiMitVersicherungsNummern(
            konfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis,
            datei.Zielpfad, out var enthaeltVersicherungsNummern, out var versicherungsNummernDatei);
        datei.EnthaeltVersicherungsNummern = enthaeltVersicherungsNummern;
        datei.VersicherungsNummernDatei = versicherungsNummernDatei;
    }

    /// <summary>
    /// Priority: the directory-output folder, then Ausgabepfad, then Zielpfad, each skipped when
    /// blank.
    /// </summary>
    private string GetAusgabepfad(GefundeneDatei gefundeneDatei)
    {
        if (!string.IsNullOrWhiteSpace(gefundeneDatei.VerzeichnisBeiVerzeichnisAusgabe))
            return gefundeneDatei.VerzeichnisBeiVerzeichnisAusgabe;
        return !string.IsNullOrWhiteSpace(gefundeneDatei.Ausgabepfad) ? gefundeneDatei.Ausgabepfad : gefundeneDatei.Zielpfad;
    }

    /// <summary>
    /// In preset mode the file's own sequence number is ignored in favour of the preset one; both
    /// go through GetFirstOrDefault before Parse.
    /// </summary>
    private string GetDateifolgeNummer(string dateifolgeNummer)
    {
        return FunktionenCore.FunktionenCore.KonfigurationGesamt.Kennungen.AlleDateiKennungenSindZugelassen &&
               FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz != null
            ? FileNumber.Parse(FileNumber.GetFirstOrDefault(FunktionenCore.FunktionenCore.KonfigurationGesamt.VorbelegungAuftragssatz.DateifolgeNummer))
            : FileNumber.Parse(FileNumber.GetFirstOrDefault(dateifolgeNummer));
    }

    /// <summary>
    /// Starts from 100 packages and "128M" and replaces each default separately, only with a
    /// positive count or a non-empty size from the first entry for this server type. Example: count
    /// 0 and size "64M" gives (100, "64M"); an unknown server keeps both defaults.
    /// </summary>
    private (int maxpackages, string maxSize) GetMaximumPackagesAndSize(
        DakotaConstant.Extra.ExtraServerType serverType,
        int defaultPackages = 100,
        string defaultSize = "128M")
    {
        var extraServerEintrag = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer
            .FirstOrDefault(e => e.ExtraServer == serverType);
        if (extraServerEintrag != null)
        {
            if (extraServerEintrag.MaximaleAnzahlAbzurufenderPackages > 0)
                defaultPackages = extraServerEintrag.MaximaleAnzahlAbzurufenderPackages;
            if (!extraServerEintrag.MaximaleGroesseAbzurufenderPackages.IsEmpty())
                defaultSize = extraServerEintrag.MaximaleGroesseAbzurufenderPackages;
        }

        return (defaultPackages, defaultSize);
    }

    private string GetSuchVerzeichnis(VerzeichnisTypEnum verzeichnisTyp)
    {
        // Only Datenverzeichnis maps to the data folder; every other directory type maps to the
        // encrypted-input folder.
        return verzeichnisTyp == VerzeichnisTypEnum.Datenverzeichnis
            ? FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten
            : FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt;
    }

    /// <summary>
    /// Blank input gives an empty string and inputs shorter than 4 characters come back unchanged.
    /// Longer ones yield characters 1 to 3, e.g. "XABCD" gives "ABC" and "ab" gives "ab".
    /// </summary>
    private string GetVerfahrensKennung(string kennung)
    {
        if (string.IsNullOrWhiteSpace(kennung))
            return string.Empty;
        var length = kennung.Length;
        return length < 4 ? kennung : kennung.Substring(1, 3);
    }

    /// <summary>
    /// Stores err on the file entry but logs logMessage, so the two may differ. The output path is
    /// deleted recursively only when requested and the transfer is directory output. Cleanup always
    /// runs with the given backup file, and the result is always ErrorOccurred.
    /// </summary>
    private EncryptionResult HandleEncryptionError(
      GefundeneDatei datei,
      string logMessage,
      string err,
      string backupFile = null,
      bool deleteAusgabepfad = false)
    {
        datei.VerOderEntschluesselungsFehler = err;
        Logger.LogWarning("{Meldung}", logMessage);
        if (deleteAusgabepfad && datei.UebertragungsArt == Datentypen.Enumeration.TransmissionType.VerzeichnisAusgabe)
            Helper.DeleteDirectory(datei.Ausgabepfad, true);
        DateiVerschluesselungCleanup(datei, backupFile);
        return EncryptionResult.ErrorOccurred;
    }

    /// <summary>
    /// Records and logs the error and moves the file to the error folder before deleting the
    /// backup. A failed backup deletion is only logged, and the method always returns false so
    /// callers can return its result directly.
    /// </summary>
    private bool HandleFehler(GefundeneDatei datei, string fehler)
    {
        datei.VerOderEntschluesselungsFehler = fehler;
        Logger.LogWarning("{Meldung}", fehler);
        VerschiebeDateiInFehlerverzeichnis(datei);
        if (!SicherungsKopieLoeschen(datei, out var err))
            Logger.LogWarning("{Warning}", err);
        return false;
    }
}
