/*
 * Reads and validates incoming receipt and status-query XML files, and writes result, error,
 * receipt and tracking XML files for the packages of an exchange. Reading checks that the file
 * exists and is not empty, deserializes it through XmlHelper, then runs a static validator that
 * stops at the first broken rule and puts a German message into err. Writing builds an
 * Ergebnisdatei (root element "Result") or a QuittungItem from transport and package data,
 * serializes it through XmlHelper, and on failure logs a warning and tries to delete the partial
 * file through Helper. Result files and per-package error files get their names from GetDateiName,
 * which probes the target directory so that no existing file is reused. Receipt, tracking and
 * package-less error files take their names straight from the caller. Several writers change the
 * packages passed in: an empty file name becomes "Unbekannt", and an unparseable sequence number
 * is replaced.
 */
using System.Xml.Serialization;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using DakotaExtra = SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.extraCore;

/// <summary>
/// Schnittstellenklasse für die XML-Verarbeitung
/// </summary>
public class DakotaXml
{
    #region Konstruktoren

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="DakotaXml"/>-Klasse
    /// </summary>
    /// <param name="logger">Anbindung Logger</param>
    /// <param name="helper">Hilfsroutinen</param>
    /// <exception cref="System.ArgumentNullException">Wird geworfen, wenn <paramref name="logger"/> bzw. <paramref name="helper"/> <c>null</c> ist.</exception>
    public DakotaXml(ILogger<DakotaXml> logger, Helper.Helper helper)
    {
        // Both dependencies are checked before anything is stored, so a null argument throws
        // before the instance is set up.
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(helper);

        Logger = logger;
        Helper = helper;
        // The XML helper is built on the same Helper instance that this class uses for file
        // lengths, directories and deletions.
        XmlHelper = new XmlHelper(Helper);
    }

    #endregion Konstruktoren

    #region Eigenschaften

    /// <summary>
    /// Hilfsroutinen
    /// </summary>
    private Helper.Helper Helper { get; }

    /// <summary>
    /// Anbindung Logger
    /// </summary>
    private ILogger<DakotaXml> Logger { get; }

    /// <summary>
    /// XML-Hilfsroutinen
    /// </summary>
    private XmlHelper XmlHelper { get; }

    #endregion Eigenschaften

    #region Funktionen

    /// <summary>
    /// Liefert den letzmöglichen Dateinamen
    /// </summary>
    /// <param name="path">Dateipfad</param>
    /// <param name="package">Package</param>
    /// <param name="lfdNr">laufende Nummer</param>
    /// <param name="endung">Endung, die der Aufrufer noch anhängt (z.B. ".erg.xml")</param>
    /// <returns>letzmöglicher Dateiname</returns>
    public string GetDateiName(string path, ExtraData package, int lfdNr, string endung = "")
    {
        // Only the package is checked here. A null DataContainer is allowed and leads to the
        // fallback name below.
        ArgumentNullException.ThrowIfNull(package, nameof(package));

        string? name;
        const string fallback = "PACKAGE"; // nicht lokalisieren

        // With no container or an empty file name, the base name becomes the fixed text "PACKAGE".
        if (package.DataContainer == null || package.DataContainer.DateiName.IsEmpty())
        {
            name = fallback;
        }
        else if (package.DataContainer.DateiName.Length == 8)
        {
            // For an 8-character name only the extension is stripped, e.g. "ABCD.XYZ" gives
            // "ABCD".
            name = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
        }
        else if (package.DataContainer.DateiName.Length == 11)
        {
            // For an 11-character name, the first five characters of the name without extension
            // are kept and the running number is appended with three digits. For example,
            // "ABCDE12.XYZ" with lfdNr 7 gives "ABCDE007". At least five characters must come
            // before the extension, or Substring throws.
            name = $"{Path.GetFileNameWithoutExtension(package.DataContainer.DateiName).Substring(0, 5)}{lfdNr:000}";
        }
        else
        {
            // Any other length keeps the name without its extension.
            name = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
        }

        string dateifolgeNummer;
        try
        {
            // Normalizes the package's sequence number through FileNumber. If that throws, the
            // catch block below takes over.
            dateifolgeNummer = FileNumber.Parse(package.DateifolgeNummer);
        }
        catch
        {
            // The fallback from FileNumber.GetFirstOrDefault is also written back into the package
            // as an int. Later calls that parse package.DateifolgeNummer, including the loop below
            // and the writers, then see this value instead of the one that failed.
            dateifolgeNummer = FileNumber.GetFirstOrDefault(string.Empty);
            package.DateifolgeNummer = Convert.ToInt32(dateifolgeNummer);
        }

        // The extension comes from the original file name. With no container the argument is null,
        // and Path.GetExtension returns null for a null path.
        string? extension = Path.GetExtension(package.DataContainer?.DateiName);
        // Candidate name pattern: base_sequence_sender_receiver plus extension. For example, base
        // "ABCDE007", sender "12345678", receiver "87654321" and extension ".XYZ" give
        // "ABCDE007_<sequence>_12345678_87654321.XYZ".
        string dateiName = $"{name}_{FileNumber.Parse(dateifolgeNummer)}_{package.SenderId}_{package.ReceiverId}{extension.IfEmpty(string.Empty)}";
        // The loop runs until the name with the caller's ending is free in the target directory, so
        // an existing result file is never overwritten. The first pass reuses the incoming lfdNr,
        // and each later pass adds one to it.
        while (File.Exists(Path.Combine(path, dateiName + endung)))
        {
            // On a clash the running number is inserted after the receiver id and before the
            // extension. For example, lfdNr 3 gives "..._87654321_3.XYZ". The loop then tests this
            // name plus endung again.
            dateiName = $"{name}_{FileNumber.Parse(package.DateifolgeNummer)}_{package.SenderId}_{package.ReceiverId}_{lfdNr}{extension.IfEmpty(string.Empty)}";
            lfdNr++;
        }
        // The returned name has no endung. Callers append the same endung they passed in, so the
        // name they write is the one that was probed.
        return dateiName;
    }

    /// <summary>
    /// Liefert den letzmöglichen Dateinamen
    /// </summary>
    /// <param name="package">Package</param>
    /// <param name="lfdNr">laufende Nummer</param>
    /// <returns>letzmöglicher Dateiname</returns>
    public string GetDateiNameOhneInfo(ExtraData package, int lfdNr)
    {
        // Builds the same base name as GetDateiName but without sequence number, ids or a
        // directory check. DataContainer and its DateiName must not be null, since nothing is
        // checked here.
        string name;
        if (package.DataContainer.DateiName.Length == 8)
        {
            name = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
        }
        else if (package.DataContainer.DateiName.Length == 11)
        {
            // Same 11-character rule as in GetDateiName. For example, "ABCDE12.XYZ" with lfdNr 2
            // gives "ABCDE002".
            name = $"{Path.GetFileNameWithoutExtension(package.DataContainer.DateiName).Substring(0, 5)}{lfdNr:000}";
        }
        else
        {
            name = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
        }
        string? extension = Path.GetExtension(package.DataContainer.DateiName);

        // Puts the original extension back. For example, "ABCDE12.XYZ" gives "ABCDE002.XYZ".
        return name + extension.IfEmpty(string.Empty);
    }

    /// <summary>
    /// Liest eine Quittung-Datei ein
    /// </summary>
    /// <param name="datei">Datei</param>
    /// <param name="dateiName">Dateiname</param>
    /// <param name="guid">Guid</param>
    /// <param name="quittung">Quittung</param>
    /// <param name="variante">DAKOTA Variante</param>
    /// <param name="zertifikatId">Zertifikat ID</param>
    /// <param name="err">Fehler</param>
    /// <returns>true, wenn das Einlesen erfolgreich ist, andernfalls false</returns>
    public bool LeseQuittung(string datei, string dateiName, string guid, out QuittungItem quittung, Variante.Variante variante, string zertifikatId, out string err)
    {
        // The out value is null on every early failure. After the cast below it stays set even if
        // validation fails, so callers must go by the return value.
        quittung = null;

        if (!File.Exists(datei))
        {
            err = "Die Datei \"" + datei + "\" existiert nicht!";
            return false;
        }

        // Any error text from GetFileLength is replaced by a fixed message that names the file.
        long fileLength = Helper.GetFileLength(datei, out err);
        if (!err.IsEmpty())
        {
            err = "Die Größe der Datei \"" + datei + "\" kann nicht bestimmt werden!";
            return false;
        }
        // An empty file is rejected before deserialization is tried.
        if (fileLength == 0)
        {
            err = "Die Datei \"" + datei + "\" ist leer!";
            return false;
        }

        object? xmlObjekt = null;
        // Failure is either a false return from ReadFile or a null object. A generic message is
        // used only when ReadFile left err blank.
        if (!XmlHelper.ReadFile(datei, typeof(QuittungItem), out xmlObjekt, out err) || xmlObjekt == null)
        {
            if (string.IsNullOrWhiteSpace(err))
            {
                err = "xmlObjekt ist NULL";
            }
            return false;
        }

        quittung = (QuittungItem)xmlObjekt;
        // File name and GUID are set from the caller before validation, because QuittungGueltig
        // rejects the receipt if either is empty.
        quittung.Dateiname = dateiName;
        quittung.Guid = guid;
        if (!QuittungGueltig(quittung, variante, zertifikatId, out err))
        {
            // The validator's message is prefixed so the caller sees that the file content, not
            // the file access, was the problem.
            err = "Die Datei ist ungültig! " + err;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Liest eine Statusabfrage-Datei ein
    /// </summary>
    /// <param name="datei">Datei</param>
    /// <param name="statusabfrage">Statusabfrage</param>
    /// <param name="variante">DAKOTA Variante</param>
    /// <param name="err">Fehler</param>
    /// <returns>true, wenn das Einlesen erfolgreich ist, andernfalls false</returns>
    public bool LeseStatusabfrage(string datei, out StatusabfrageFile statusabfrage, Variante.Variante variante, out string err)
    {
        statusabfrage = null;
        if (!File.Exists(datei))
        {
            err = "Die Datei \"" + datei + "\" existiert nicht!";
            return false;
        }

        // Unlike LeseQuittung, the error text from GetFileLength is passed on unchanged.
        long fileLength = Helper.GetFileLength(datei, out err);
        if (!err.IsEmpty())
        {
            return false;
        }
        if (fileLength == 0)
        {
            err = "Die Datei \"" + datei + "\" ist leer!";
            return false;
        }

        object? xmlObjekt = null;
        if (!XmlHelper.ReadFile(datei, typeof(StatusabfrageFile), out xmlObjekt, out err) || xmlObjekt == null)
        {
            if (string.IsNullOrWhiteSpace(err))
            {
                err = "xmlObjekt ist NULL";
            }
            return false;
        }

        statusabfrage = (StatusabfrageFile)xmlObjekt;
        // Validation can also change the object: an empty Server is set to "*", and the caller
        // receives that value.
        if (!StatusabfrageGueltig(ref statusabfrage, variante, out err))
        {
            err = "Die Datei ist ungültig! " + err;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Schreibt die Ergebnisdatei
    /// </summary>
    /// <param name="response">Daten</param>
    /// <param name="verzeichnis">Verzeichnis</param>
    public void SchreibeErgebnisdatei(ExtraData response, string verzeichnis)
    {
        // A null response, a missing package list or an empty package list writes nothing.
        if (response?.Packages == null || response.Packages.Count == 0)
        {
            return;
        }

        int j = 0;
        foreach (ExtraData paket in response.Packages)
        {
            // j counts packages from 1 and serves as the running number for 11-character names and
            // for clashes in GetDateiName.
            j++;
            if (paket.DataContainer.DateiName.IsEmpty())
            {
                Logger.LogWarning("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                // The placeholder is written into the package itself, so the caller sees the
                // changed name afterwards. "Unbekannt" has 9 characters, so GetDateiName keeps it
                // as the base name.
                paket.DataContainer.DateiName = "Unbekannt";
            }

            // GetDateiName returns a name that is unique in the directory together with the
            // suffix ".erg.xml".
            string ergebnisPfad = Path.Combine(verzeichnis, GetDateiName(verzeichnis, paket, j, ".erg.xml") + ".erg.xml");
            // Transport fields come from the response, package fields from the current package.
            // PackageFile drops the extension. BusinessProcessID uses the package's tracking
            // number when BusinessProcess is null.
            Ergebnisdatei erg = new Ergebnisdatei
            {
                TransportRequestID = response.TrackingNummerRequest,
                TransportResponseID = response.TrackingNummer,
                TransportResponseCode = response.Report.Code,
                TransportResponseInfo = response.Report.Text,
                PackageFile = Path.GetFileNameWithoutExtension(paket.DataContainer.DateiName),
                PackageFileNumber = FileNumber.Parse(paket.DateifolgeNummer),
                PackageSenderID = paket.SenderId,
                PackageReceiverID = paket.ReceiverId,
                PackageRequestID = paket.TrackingNummerRequest,
                PackageResponseID = paket.TrackingNummer,
                BusinessProcessID = paket.BusinessProcess?.Id.IfEmpty(paket.TrackingNummer) ?? paket.TrackingNummer,
                PackageResponseCode = paket.Report.Code,
                PackageResponseInfo = paket.Report.Text
            };

            // Success is only logged at Information level. On failure the warning is logged and a
            // partial file is deleted, and if that deletion fails too, its text is logged as a
            // second warning.
            if (XmlHelper.WriteFile(ergebnisPfad, typeof(Ergebnisdatei), erg, out string fehlertext))
            {
                if (Logger.IsEnabled(LogLevel.Information))
                {
                    Logger.LogInformation("\"{Datei}\" erzeugt", ergebnisPfad);
                }
            }
            else
            {
                Logger.LogWarning("{Warning}", fehlertext);
                if (!Helper.LoescheDatei(ergebnisPfad, ref fehlertext))
                {
                    Logger.LogWarning("{Warning}", fehlertext);
                }
            }
        }
    }

    /// <summary>
    /// Schreibt die Fehlerdatei
    /// </summary>
    /// <param name="response">Response</param>
    /// <param name="dateiName">Dateiname</param>
    /// <param name="dateifolgeNummer">Dateifolgenummer</param>
    /// <param name="absenderId">Absender Id</param>
    /// <param name="empfaengerId">Empfänger Id</param>
    /// <param name="verzeichnis">Verzeichnis</param>
    public void SchreibeFehlerdatei(ExtraData response, string dateiName, string dateifolgeNummer, string absenderId, string empfaengerId, string verzeichnis)
    {
        // A null response writes nothing, not even the package-less error file.
        if (response == null)
        {
            return;
        }
        // Without packages, one error file is written from the caller's values, and the whole step
        // is wrapped so that any exception is logged as an error instead of escaping.
        if (response.Packages == null || response.Packages.Count == 0)
        {
            try
            {
                if (dateiName.IsEmpty())
                {
                    Logger.LogWarning("Der Dateiname ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                    // Only the local copy changes here. No package exists to receive the
                    // placeholder.
                    dateiName = "Unbekannt";
                }

                // Name pattern with no uniqueness probe, so an existing file is overwritten. For
                // example, "ABC", "12", "111" and "222" give "ABC_12_111_222.fhl.xml".
                string fehlerPfad = Path.Combine(verzeichnis, $"{dateiName}_{dateifolgeNummer}_{absenderId}_{empfaengerId}.fhl.xml");

                // The request and response ids and the business process fields stay at the empty
                // defaults of Ergebnisdatei, since no package carries them.
                Ergebnisdatei erg = new Ergebnisdatei
                {
                    TransportRequestID = response.TrackingNummerRequest,
                    TransportResponseID = response.TrackingNummer,
                    TransportResponseCode = response.Report.Code,
                    TransportResponseInfo = response.Report.Text,
                    PackageFile = dateiName,
                    PackageFileNumber = dateifolgeNummer,
                    PackageSenderID = absenderId,
                    PackageReceiverID = empfaengerId
                };

                if (XmlHelper.WriteFile(fehlerPfad, typeof(Ergebnisdatei), erg, out string fehlertext))
                {
                    if (Logger.IsEnabled(LogLevel.Information))
                    {
                        Logger.LogInformation("\"{Datei}\" erzeugt", fehlerPfad);
                    }
                }
                else
                {
                    Logger.LogWarning("{Warning}", fehlertext);
                    if (!Helper.LoescheDatei(fehlerPfad, ref fehlertext))
                    {
                        Logger.LogWarning("{Warning}", fehlertext);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Die Fehlerdatei kann nicht erzeugt werden!");
            }
        }
        else
        {
            // With packages the flow matches SchreibeErgebnisdatei, but uses the ".fhl.xml" suffix
            // and has no exception guard around the loop.
            int j = 0;
            foreach (ExtraData paket in response.Packages)
            {
                j++;
                if (paket.DataContainer.DateiName.IsEmpty())
                {
                    Logger.LogWarning("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                    paket.DataContainer.DateiName = "Unbekannt";
                }

                // The name is probed with the ".fhl.xml" suffix, so error files and result files
                // of the same package are counted separately.
                string fehlerPfad = Path.Combine(verzeichnis, GetDateiName(verzeichnis, paket, j, ".fhl.xml") + ".fhl.xml");
                Ergebnisdatei erg = new Ergebnisdatei
                {
                    TransportRequestID = response.TrackingNummerRequest,
                    TransportResponseID = response.TrackingNummer,
                    TransportResponseCode = response.Report.Code,
                    TransportResponseInfo = response.Report.Text,
                    PackageFile = paket.DataContainer.DateiName,
                    PackageFileNumber = FileNumber.Parse(paket.DateifolgeNummer),
                    PackageSenderID = paket.SenderId,
                    PackageReceiverID = paket.ReceiverId,
                    PackageRequestID = paket.TrackingNummerRequest,
                    PackageResponseID = paket.TrackingNummer,
                    BusinessProcessID = paket.BusinessProcess?.Id.IfEmpty(paket.TrackingNummer) ?? paket.TrackingNummer,
                    PackageResponseCode = paket.Report.Code,
                    PackageResponseInfo = paket.Report.Text
                };

                if (XmlHelper.WriteFile(fehlerPfad, typeof(Ergebnisdatei), erg, out string fehlertext))
                {
                    if (Logger.IsEnabled(LogLevel.Information))
                    {
                        Logger.LogInformation("\"{Datei}\" erzeugt", fehlerPfad);
                    }
                }
                else
                {
                    Logger.LogWarning("{Warning}", fehlertext);
                    if (!Helper.LoescheDatei(fehlerPfad, ref fehlertext))
                    {
                        Logger.LogWarning("{Warning}", fehlertext);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Schreibt die Quittungsdatei
    /// </summary>
    /// <param name="dateiName">Dateiname</param>
    /// <param name="package">Package</param>
    /// <param name="isTestData">Testdaten</param>
    /// <param name="extraProfil">ProfilTyp</param>
    /// <param name="dateifolgeNummerAg">Dateifolgenummer der AG</param>
    /// <param name="verzeichnis">Verzeichnis</param>
    public void SchreibeQuittung(string dateiName, ExtraData package, bool isTestData, ExtraProfilType extraProfil, string dateifolgeNummerAg, string verzeichnis)
    {
        // The caller provides the file name. No uniqueness check is made, so an existing
        // ".qit.xml" with the same name is overwritten. The receipt goes back from the package's
        // receiver (the own id) to its sender (the receiving office).
        string quittungsPfad = Path.Combine(verzeichnis, dateiName + ".qit.xml");
        QuittungItem quittung = new QuittungItem
        {
            PackageSenderID = package.ReceiverId,
            PackageReceiverID = package.SenderId,
            PackageResponseID = package.TrackingNummer,
            BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer,
            PackageRequestID = package.TrackingNummerRequest,

            Verfahren = GetVerfahren(package.DataContainer?.DateiName, isTestData, extraProfil),
            FileNumberDav = FileNumber.Parse(package.DateifolgeNummer),
            FileNumberAg = FileNumber.Parse(dateifolgeNummerAg),
            DataType = package.DataType
        };

        if (XmlHelper.WriteFile(quittungsPfad, typeof(QuittungItem), quittung, out string fehlertext))
        {
            if (Logger.IsEnabled(LogLevel.Information))
            {
                Logger.LogInformation("\"{Datei}\" erzeugt", quittungsPfad);
            }
        }
        else
        {
            Logger.LogWarning("{Warning}", fehlertext);
            if (!Helper.LoescheDatei(quittungsPfad, ref fehlertext))
            {
                Logger.LogWarning("{Warning}", fehlertext);
            }
        }
    }

    /// <summary>
    /// Schreibt eine Trackingdatei
    /// </summary>
    /// <param name="dateiName">Dateiname</param>
    /// <param name="transport">Transport</param>
    /// <param name="package">Package</param>
    /// <param name="ausgangEntschluesselt">Pfad Ausgang entschlüsselt</param>
    /// <param name="kassenArt">Kassenart</param>
    /// <param name="verzeichnisMitZeitStempel">Verzeichnis mit Zeitstempel</param>
    /// <param name="lfdNr">laufende Nummer</param>
    public void SchreibeTrackingdatei(string dateiName, ExtraData transport, ExtraData package, string ausgangEntschluesselt, string kassenArt, string verzeichnisMitZeitStempel, int lfdNr)
    {
        // A null package writes nothing. The transport is not checked and must be set.
        if (package == null)
        {
            return;
        }
        // The target directory is built as ausgangEntschluesselt, then kassenArt, then the
        // timestamp directory, and is created if needed.
        string pfad = ausgangEntschluesselt;
        pfad = Path.Combine(pfad, kassenArt);
        pfad = Path.Combine(pfad, verzeichnisMitZeitStempel);
        // If the directory cannot be created, the method returns without logging, and the error
        // text from CreateDirectory is dropped.
        if (!Helper.CreateDirectory(pfad, out string fehler))
        {
            return;
        }

        // The placeholder is set before GetDateiNameOhneInfo runs below, so that call gets a
        // non-empty 9-character name and returns "Unbekannt" unchanged.
        if (package.DataContainer.DateiName.IsEmpty())
        {
            Logger.LogWarning("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
            package.DataContainer.DateiName = "Unbekannt";
        }

        // The caller's name is used as given with ".tid.xml" appended. No uniqueness probe is
        // made.
        string erg_datei = Path.Combine(pfad, dateiName + ".tid.xml");
        Ergebnisdatei erg = new Ergebnisdatei
        {
            TransportRequestID = transport.TrackingNummerRequest,
            TransportResponseID = transport.TrackingNummer,
            TransportResponseCode = transport.Report.Code,
            TransportResponseInfo = transport.Report.Text,
            PackageFile = GetDateiNameOhneInfo(package, lfdNr),
            PackageFileNumber = FileNumber.Parse(package.DateifolgeNummer),
            PackageSenderID = package.SenderId,
            PackageReceiverID = package.ReceiverId,
            PackageRequestID = package.TrackingNummerRequest,
            PackageResponseID = package.TrackingNummer,
            BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer,
            PackageResponseCode = package.Report.Code,
            PackageResponseInfo = package.Report.Text
        };

        if (XmlHelper.WriteFile(erg_datei, typeof(Ergebnisdatei), erg, out string fehlertext))
        {
            if (Logger.IsEnabled(LogLevel.Information))
            {
                Logger.LogInformation("\"{Datei}\" erzeugt", erg_datei);
            }
        }
        else
        {
            Logger.LogWarning("{Warning}", fehlertext);
            if (!Helper.LoescheDatei(erg_datei, ref fehlertext))
            {
                Logger.LogWarning("{Warning}", fehlertext);
            }
        }
    }

    /// <summary>
    /// Prüft, ob die Quittung gültig ist
    /// </summary>
    /// <param name="quittung">Quittung</param>
    /// <param name="variante">Variante</param>
    /// <param name="zertifikatId">Zertifikat Id</param>
    /// <param name="err">Fehler</param>
    /// <returns>true, wenn alles ok ist, andernfalls false</returns>
    private static bool QuittungGueltig(QuittungItem quittung, Variante.Variante variante, string zertifikatId, out string err)
    {
        // Checks run in a fixed order and stop at the first broken rule, so err always holds
        // exactly one message.
        err = string.Empty;
        if (quittung.Guid.IsEmpty())
        {
            err = "Der Wert für die GUID wurde nicht angegeben!";
            return false;
        }
        if (quittung.Dateiname.IsEmpty())
        {
            err = "Der Wert für den Dateinamen wurde nicht angegeben!";
            return false;
        }
        if (quittung.PackageSenderID.IsEmpty())
        {
            err = "Der Wert des Absenders (Package-Sender-Id) wurde nicht angegeben!";
            return false;
        }
        // The sender must match the certificate id exactly, case included, before its length is
        // checked.
        if (!string.Equals(quittung.PackageSenderID, zertifikatId, StringComparison.Ordinal))
        {
            err = $"Der Wert des Absenders (Package-Sender-Id) \"{quittung.PackageSenderID}\" ist nicht zulässig! {variante.ArtikelGrossUndIdBezeichnung} muss \"{zertifikatId}\" entsprechen!";
            return false;
        }
        // && binds tighter than ||, so each variant checks its own length: AG needs 8 characters
        // and LE needs 9. Other variants skip the length check.
        if (variante.VarianteTyp == DakotaVariante.AG && quittung.PackageSenderID.Length != 8 || variante.VarianteTyp == DakotaVariante.LE && quittung.PackageSenderID.Length != 9)
        {
            err = $"Der Wert des Absenders (Package-Sender-Id) muss {(variante.VarianteTyp == DakotaVariante.AG ? 8 : 9)}-stellig angegeben werden!";
            return false;
        }
        if (quittung.PackageReceiverID.IsEmpty())
        {
            err = "Der Wert für die Package-Receiver-Id wurde nicht angegeben!";
            return false;
        }
        // The receiver follows the same per-variant length rule as the sender: 8 characters for
        // AG, 9 for LE, no check for other variants.
        if (variante.VarianteTyp == DakotaVariante.AG && quittung.PackageReceiverID.Length != 8 || variante.VarianteTyp == DakotaVariante.LE && quittung.PackageReceiverID.Length != 9)
        {
            err = $"Der Wert für die Package-Receiver-Id muss {(variante.VarianteTyp == DakotaVariante.AG ? 8 : 9)}-stellig angegeben werden!";
            return false;
        }
        if (quittung.PackageResponseID.IsEmpty())
        {
            err = "Der Wert für die Package-Response-Id wurde nicht angegeben!";
            return false;
        }
        if (quittung.Verfahren.IsEmpty())
        {
            err = "Der Wert für das Verfahren wurde nicht angegeben!";
            return false;
        }

        // The first letter decides the procedure kind, in either case: "E" or "T".
        if (!quittung.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase)
            && !quittung.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
        {
            err = "Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
            return false;
        }
        // A procedure must have 4 characters unless the part after the first letter is "G131". So
        // "EG131" and "TG131", which GetVerfahren produces, pass with 5 characters, while "EAB"
        // fails.
        if (quittung.Verfahren.Length != 4 && !string.Equals(quittung.Verfahren.Substring(1), "G131", StringComparison.CurrentCultureIgnoreCase))
        {
            err = "Das Verfahren muss 4-stellig angegeben werden!";
            return false;
        }
        // A request id is only required when the part after the first letter is "EBE" or "EBF",
        // e.g. "TEBE" or "EEBF".
        if (string.Equals(quittung.Verfahren.Substring(1), "EBE", StringComparison.OrdinalIgnoreCase)
         || string.Equals(quittung.Verfahren.Substring(1), "EBF", StringComparison.OrdinalIgnoreCase))
        {
            if (quittung.PackageRequestID.IsEmpty())
            {
                err = "Der Wert für die Package-Request-Id wurde nicht angegeben!";
                return false;
            }
        }
        if (quittung.FileNumberDav.IsEmpty())
        {
            err = "Der Wert für die FileNumber DAV wurde nicht angegeben!";
            return false;
        }
        // The DAV sequence number must parse as a long. For example, "000123" passes and "12a"
        // fails.
        if (!long.TryParse(quittung.FileNumberDav, out _))
        {
            err = "Der Wert für die FileNumber DAV muss numerisch angegeben werden!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Prüft, ob die Statusabfrage gültig ist
    /// </summary>
    /// <param name="statusabfrage">Statusabfrage</param>
    /// <param name="variante">Variante</param>
    /// <param name="err">Fehler</param>
    /// <returns>true, wenn alles ok ist, andernfalls false</returns>
    private static bool StatusabfrageGueltig(ref StatusabfrageFile statusabfrage, Variante.Variante variante, out string err)
    {
        err = string.Empty;
        // Status queries follow a separate rule set: wildcard "*" values are allowed for
        // procedure, receiving office and server.
        if (statusabfrage.Verfahren.IsEmpty())
        {
            err = "Der Wert für das Verfahren wurde nicht angegeben!";
            return false;
        }
        if (!statusabfrage.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase)
            && !statusabfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
        {
            err = "Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
            return false;
        }
        // A two-character procedure must be a letter plus "*", e.g. "E*" passes and "EX" fails.
        // Other lengths are not limited here.
        if (statusabfrage.Verfahren.Length == 2 && statusabfrage.Verfahren[1] != '*')
        {
            err = "Der Wert für das Verfahren muss mit \"*\" enden, wenn er 2-stellig angegeben wird!";
            return false;
        }

        if (statusabfrage.Datenannahmestelle.IsEmpty())
        {
            err = "Der Wert für die Datenannahmestelle wurde nicht angegeben!";
            return false;
        }
        // A single-character receiving office must be "*".
        if (statusabfrage.Datenannahmestelle.Length == 1 && !string.Equals(statusabfrage.Datenannahmestelle.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase))
        {
            err = "Der Wert für die Datenannahmestelle muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
            return false;
        }
        // Any longer value must match the variant length, 8 for AG or 9 for LE. Other variants
        // accept any length above one.
        if (statusabfrage.Datenannahmestelle.Length != 1)
        {
            if (variante.VarianteTyp == DakotaVariante.AG && statusabfrage.Datenannahmestelle.Length != 8 || variante.VarianteTyp == DakotaVariante.LE && statusabfrage.Datenannahmestelle.Length != 9)
            {
                err = $"Der Wert für die Datenannahmestelle muss {(variante.VarianteTyp == DakotaVariante.AG ? 8 : 9)}-stellig angegeben werden!";
                return false;
            }
        }

        if (statusabfrage.Server.IsEmpty())
        {
            // An empty server is turned into the wildcard on the object itself before the checks
            // below, so it always passes them.
            statusabfrage.Server = "*";
        }
        if (statusabfrage.Server.Length == 1 && statusabfrage.Server[0] != '*')
        {
            err = "Der Wert für den Server muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
            return false;
        }
        if (statusabfrage.Server.Length != 1)
        {
            // Valid names are the external short names of all valid servers (this version has no
            // test error server to leave out). Matching ignores case.
            string[] serverNamen = DakotaExtra.GetValidExtraServer()
                                              .Select(extraServer => DakotaExtra.GetExtraServerKuerzelExtern(extraServer))
                                              .ToArray();
            // The name is accepted on the first case-insensitive match with a valid short name.
            bool found = false;
            foreach (string serverName in serverNamen)
            {
                if (string.Equals(serverName, statusabfrage.Server, StringComparison.OrdinalIgnoreCase))
                {
                    found = true; break;
                }
            }
            if (!found)
            {
                // The error lists all allowed names in quotes joined by " oder ", e.g. "\"A\" oder
                // \"B\"".
                string serverInQuotes = string.Join(" oder ", serverNamen.Select(validServer => $"\"{validServer}\""));
                err = "Der Wert für den Server ist nicht zulässig! Es muss " + serverInQuotes + " angegeben werden!";
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Liefert das Verfahren
    /// </summary>
    /// <param name="dateiName">Dateiname</param>
    /// <param name="isTestData">Testdaten</param>
    /// <param name="extraProfil">ProfilTyp</param>
    /// <returns>Verfahren</returns>
    private string GetVerfahren(string? dateiName, bool isTestData, ExtraProfilType extraProfil)
    {
        // With the default profile, the procedure is the first four characters of the package file
        // name, or empty if the name is null or shorter. For example, "EBEA0001.XML" gives "EBEA".
        if (extraProfil == default)
        {
            return dateiName is { Length: >= 4 } ? dateiName.Substring(0, 4) : string.Empty;
        }

        // Any other profile gives "TG131" for test data and "EG131" otherwise. QuittungGueltig
        // allows this 5-character form.
        string verfahrenCode = isTestData ? "T" : "E";
        verfahrenCode += "G131";
        return verfahrenCode;
    }

    #endregion Funktionen
}

/// <summary>
/// Ergebnisdatei
/// </summary>
[Serializable, XmlRoot("Result")]
public class Ergebnisdatei
{
    /// <summary>
    /// Business-Process-ID
    /// </summary>
    [XmlElement("BusinessProcessID")]
    public string BusinessProcessID { get; set; } = string.Empty;

    /// <summary>
    /// Package-Datei
    /// </summary>
    [XmlElement("PackageFile")]
    public string PackageFile { get; set; } = string.Empty;

    /// <summary>
    /// Package-NummerDatei
    /// </summary>
    [XmlElement("PackageFileNumber")]
    public string PackageFileNumber { get; set; } = string.Empty;

    /// <summary>
    /// Package-EmpfängerID
    /// </summary>
    [XmlElement("PackageReceiverID")]
    public string PackageReceiverID { get; set; } = string.Empty;

    /// <summary>
    /// Package-RequestID
    /// </summary>
    [XmlElement("PackageRequestID")]
    public string PackageRequestID { get; set; } = string.Empty;

    /// <summary>
    /// Package-ResponseCode
    /// </summary>
    [XmlElement("PackageResponseCode")]
    public string PackageResponseCode { get; set; } = string.Empty;

    /// <summary>
    /// Package-ResponseID
    /// </summary>
    [XmlElement("PackageResponseID")]
    public string PackageResponseID { get; set; } = string.Empty;

    /// <summary>
    /// Package-ResponseInfo
    /// </summary>
    [XmlElement("PackageResponseInfo")]
    public string PackageResponseInfo { get; set; } = string.Empty;

    /// <summary>
    /// Package-AbsenderID
    /// </summary>
    [XmlElement("PackageSenderID")]
    public string PackageSenderID { get; set; } = string.Empty;

    /// <summary>
    /// Transport-RequestID
    /// </summary>
    [XmlElement("TransportRequestID")]
    public string TransportRequestID { get; set; } = string.Empty;

    /// <summary>
    /// Transport-ResponseCode
    /// </summary>
    [XmlElement("TransportResponseCode")]
    public string TransportResponseCode { get; set; } = string.Empty;

    /// <summary>
    /// Transport-ResponseID
    /// </summary>
    [XmlElement("TransportResponseID")]
    public string TransportResponseID { get; set; } = string.Empty;

    /// <summary>
    /// Transport-ResponseInfo
    /// </summary>
    [XmlElement("TransportResponseInfo")]
    public string TransportResponseInfo { get; set; } = string.Empty;
}
