/*
 * Keeps a bindable list of acceptance offices (Annahmestellen) taken from the global
 * configuration, and applies edits or deletions chosen by serial number. Load fills the list,
 * keeping only entries whose key length is 0 or matches the active certificate's request. Change
 * and Delete both run SaveInternal: it edits the standard master data and saves it, then loads,
 * edits and saves the additional ini file if one exists, and last reloads the standard data.
 * Deletions also remove the matching certificates from every certificate directory and from the
 * additional key file. Warnings reach the user only in dialog or OLE mode.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.NorneNia;
using Microsoft.Extensions.Logging;
using System.ComponentModel;

using SOLRATIA.dakota.DakotaGui.Models;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

public class AnnahmeStellenListeController
{
    /// <summary>
    /// Change and Delete do not touch this list, so it shows their effect only after the next Load.
    /// </summary>
    public BindingList<AnnahmeStelleListItemDto> AnnahmeStellenListe { get; } = [];

    /// <summary>
    /// All four dependencies are required; a null throws ArgumentNullException before any property
    /// is set.
    /// </summary>
    public AnnahmeStellenListeController(ILogger<AnnahmeStellenListeController> logger, IMessageBoxService messageBoxService, IEncryption encryption, CryptHelper cryptHelper)
    {
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
        ArgumentNullException.ThrowIfNull(encryption, nameof(encryption));
        ArgumentNullException.ThrowIfNull(cryptHelper, nameof(cryptHelper));

        Logger = logger;
        MessageBoxService = messageBoxService;

        Encryption = encryption;
        CryptHelper = cryptHelper;
    }

    private CryptHelper CryptHelper { get; }

    private IEncryption Encryption { get; }
    private ILogger<AnnahmeStellenListeController> Logger { get; }
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Every entry whose serial is in serials gets the same email and Postfach, in both the
    /// standard and the additional data.
    /// </summary>
    public void Change(IEnumerable<string?> serials, string emailAddress, string postFach)
    {
        SaveInternal(serials, changeItem: true, emailAddress, postFach, deleteItem: false);
    }

    /// <summary>
    /// The empty email and Postfach are ignored because changeItem is false.
    /// </summary>
    public void Delete(IEnumerable<string?> serials)
    {
        SaveInternal(serials, changeItem: false, string.Empty, string.Empty, deleteItem: true);
    }

    public void Load()
    {
        // The key-length filter below compares against the active certificate, so Load throws
        // instead of showing an unfiltered list when there is none.
        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        // With events suspended, Clear and every Add raise nothing, and the bound grid redraws
        // once at the ResetBindings call below.
        AnnahmeStellenListe.RaiseListChangedEvents = false;
        AnnahmeStellenListe.Clear();

        // Example: if the active request has KeyBitLength 4096, entries with 0 or 4096 are kept
        // and an entry with 2048 is dropped.
        var alle = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle
            .Where(a => (a.KeyBitLength == 0) || (a.KeyBitLength == FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.KeyBitLength));

        foreach (var annahmestellen in alle)
        {
            // Null contact person, email and fax become empty strings, and a null key length
            // becomes 0, so the grid gets no nulls for these fields.
            var neu = new AnnahmeStelleListItemDto
            {
                Id = annahmestellen.Id,
                Name = annahmestellen.Institution,
                Strasse = annahmestellen.Strasse,
                Plz = annahmestellen.Postleitzahl,
                Ort = annahmestellen.Ort,
                Postfach = annahmestellen.Postfach,
                Ansprechpartner = annahmestellen.AnsprechPartner ?? string.Empty,
                Email = annahmestellen.EmailAdresse?.Adresse ?? string.Empty,
                Telefon = annahmestellen.Telefon.Nummer,
                Telefax = annahmestellen.Telefax?.Nummer ?? string.Empty,
                GueltigVon = annahmestellen.ZertifikatGueltigVon,
                GueltigBis = annahmestellen.ZertifikatGueltigBis,
                SerienNummer = annahmestellen.SerienNummer,
                KeyBitLength = annahmestellen.KeyBitLength.GetValueOrDefault(),
                IsAdditional = annahmestellen.IsAdditional
            };
            AnnahmeStellenListe.Add(neu);
        }

        AnnahmeStellenListe.RaiseListChangedEvents = true;
        AnnahmeStellenListe.ResetBindings();
    }

    /// <summary>
    /// Reads the additional key file, named Zusatz.agv for the AG variant and Zusatz.key otherwise,
    /// and drops the certificates whose serial matches, ignoring case. It then rewrites the file
    /// with one certificate per line. If reading reports an error, the method logs it and leaves
    /// the file as it is.
    /// </summary>
    private void DeleteAdditionalCertificates(SOLRATIA.dakota.Stammdaten.Annahmestelle annahmestelle)
    {
        var zertDir = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path;
        var extension = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == SOLRATIA.dakota.Variante.DakotaVariante.AG ? ".agv" : ".key";
        var additionalCertificateFile = Path.Combine(zertDir, $"Zusatz{extension}");
        if (!File.Exists(additionalCertificateFile))
        {
            return;
        }

        var list = CryptHelper.LeseZertifikatsDatei(additionalCertificateFile, CryptHelper.GetVerfahrenPrefix(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp), SignatureAlgorithm.Sha1, out var error);
        if (!string.IsNullOrWhiteSpace(error))
        {
            Logger.LogWarning("Fehler beim Laden der Zusatz-Zertifikate aus Datei {KeyFile}: {Error}", additionalCertificateFile, error);
            return;
        }

        // Example: serial "ab12" removes a certificate stored as "AB12".
        list.RemoveAll(c => string.Equals(c.SerienNummer, annahmestelle.SerienNummer, StringComparison.OrdinalIgnoreCase));
        // The file is deleted before it is written again. If no certificate is left, it is not
        // recreated.
        File.Delete(additionalCertificateFile);
        if (list.Count == 0)
        {
            return;
        }

        try
        {
            // Passing false overwrites the file rather than appending to it.
            using var sw = new StreamWriter(additionalCertificateFile, false, SOLRATIA.dakota.Konstanten.DakotaConstant.StandardEncoding);
            foreach (var zert in list)
            {
                sw.WriteLine(zert.CertificateData);
            }
        }
        catch (Exception exception)
        {
            Logger.LogError(exception, "Fehler beim Aktualisieren der Zusatz-Zertifikate in Datei {KeyFile}", additionalCertificateFile);
            ShowWarning($"Die Datei mit den zusätzlichen Zertifikaten kann nicht aktualisiert werden!{Environment.NewLine}{exception.Message}");
        }
    }

    /// <summary>
    /// Tries to delete the office's certificate in each configured certificate directory. Error
    /// strings are only logged. Exceptions are logged and shown, and the loop goes on with the next
    /// directory.
    /// </summary>
    private void DeleteStandardCertificates(SOLRATIA.dakota.Stammdaten.Annahmestelle annahmestelle)
    {
        string error;
        foreach (var zert in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
        {
            try
            {
                // The check runs inside the loop, so with three certificate directories a blank
                // serial gives three warnings and deletes nothing.
                if (string.IsNullOrWhiteSpace(annahmestelle.SerienNummer))
                {
                    ShowWarning($"Die Seriennummer der Annahmestelle {annahmestelle.Id} ist LEER. Das zugehörige Zertifikat kann nicht gelöscht werden.");
                    continue;
                }

                Encryption.DeleteCertificate(zert.ZertifikatsVerzeichnis, annahmestelle.SerienNummer, out error);
                if (!string.IsNullOrWhiteSpace(error))
                {
                    Logger.LogWarning("Fehler beim Löschen des Zertifikats {AnnahmestellenSerienNummer}: {Error}", annahmestelle.SerienNummer, error);
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, "Fehler beim Löschen des Zertifikats {AnnahmestellenSerienNummer}", annahmestelle.SerienNummer);
                ShowWarning($"Das Zertifikat {annahmestelle.SerienNummer} konnte nicht gelöscht werden!{Environment.NewLine}{exception.Message}");
            }
        }
    }

    private void LoadAnnahmestellen(string path)
    {
        // A failure here becomes only a warning and does not stop SaveInternal.
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(path, out var error))
        {
            ShowWarning(error);
        }
    }

    /// <summary>
    /// Shared by both passes of SaveInternal. The callback decides which certificate store a
    /// deleted entry is removed from.
    /// </summary>
    private void ProcessAnnahmestellen(IList<SOLRATIA.dakota.Stammdaten.Annahmestelle> alle, HashSet<string> serials, bool changeItem, bool deleteItem, string email, string postfach, Action<SOLRATIA.dakota.Stammdaten.Annahmestelle> deleteCertificates)
    {
        // The targets are copied into a separate list first, so removing items from alle inside
        // the loop does not disturb the enumeration. A null serial is matched as an empty string,
        // which SaveInternal never puts into the set.
        var zielListe = alle.Where(a => serials.Contains(a.SerienNummer ?? string.Empty)).ToList();
        foreach (var item in zielListe)
        {
            if (changeItem)
            {
                item.EmailAdresse = new SOLRATIA.dakota.Kommunikation.EmailAdresse(email);
                item.Postfach = postfach;
            }

            if (deleteItem)
            {
                // The entry leaves the collection before its certificates are deleted. The Remove
                // result is discarded.
                _ = alle.Remove(item);
                deleteCertificates(item);
            }
        }
    }

    private void SaveAnnahmestellen(string path)
    {
        // Like loading, a failed save only shows a warning.
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.SetAnnahmestellen(path, out var error))
        {
            ShowWarning(error);
        }
    }

    private void SaveInternal(IEnumerable<string?> serials, bool changeItem, string emailAddress, string postFach, bool deleteItem)
    {
        // A null or all-blank selection returns early and saves nothing.
        if (serials is null)
        {
            return;
        }

        // Blank serials are dropped, and duplicates that differ only in case collapse: [" ", "A1",
        // "a1"] becomes {"A1"}.
        var hash = serials.Where(s => !string.IsNullOrWhiteSpace(s)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        if (hash.Count == 0)
        {
            return;
        }

        var stammdaten = FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen;

        // The standard data is processed and saved before the additional file is loaded through
        // the same configuration object.
        ProcessAnnahmestellen(stammdaten.Alle, hash, changeItem, deleteItem, emailAddress, postFach, DeleteStandardCertificates);

        SaveAnnahmestellen(string.Empty);

        var zusatzDatei = Path.Combine(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Path, "AnnahmestZusatz.ini");

        if (File.Exists(zusatzDatei))
        {
            LoadAnnahmestellen(zusatzDatei);
        }

        // The second pass uses DeleteAdditionalCertificates, so a removed additional entry also
        // loses its key in the Zusatz file. The result is saved only when the ini file exists.
        ProcessAnnahmestellen(stammdaten.Alle, hash, changeItem, deleteItem, emailAddress, postFach, DeleteAdditionalCertificates);
        if (File.Exists(zusatzDatei))
        {
            SaveAnnahmestellen(zusatzDatei);
        }

        // The standard data is reloaded as the last step.
        LoadAnnahmestellen(string.Empty);
    }

    private void ShowWarning(string message)
    {
        // Outside dialog or OLE mode the message is dropped; only the callers that log also record
        // it.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogOrOleMode)
        {
            MessageBoxService.Show(MessageBoxIcon.Warning, message);
        }
    }
}
