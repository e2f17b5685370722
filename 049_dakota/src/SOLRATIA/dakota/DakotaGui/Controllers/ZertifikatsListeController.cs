/*
 * Copies the certificates from the global configuration that are not marked deleted into a
 * bindable list of DTOs for the GUI. Requests to make a certificate active, make it the default or
 * remove it are passed back to that configuration. Each change that succeeds calls Load again, so
 * the whole list is rebuilt rather than single entries being patched.
 */
using System.ComponentModel;
using System.Linq;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

public class ZertifikatsListeController
{
    public BindingList<ZertifikatDto> Zertifikate { get; } = new();

    public void Load()
    {
        // Change events are switched off while the list is rebuilt, so bound controls are not
        // notified once per Clear and once per Add. ResetBindings at the end sends a single reset
        // instead.
        Zertifikate.RaiseListChangedEvents = false;
        Zertifikate.Clear();

        foreach (var c in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
        {
            // Deleted entries stay in the configuration but are left out here, so FindByNummer
            // cannot find them either.
            if(c.IstGeloescht)
                continue;

            var item = new ZertifikatDto
            {
                ZertifikatsNummer = c.ZertifikatsNummer,
                Id = c.Antrag?.Id ?? "unbekannt",
                Institution = c.Antrag?.Institution ?? string.Empty,
                Bezeichnung = c.Bezeichnung,
                Uebertragungsart = SOLRATIA.dakota.Datentypen.Transmission.GetDescription(c.UebertragungsArt),
                GueltigVon = c.Antrag?.ZertifikatGueltigVon,
                GueltigBis = c.Antrag?.ZertifikatGueltigBis,
                IsImported = c.Antrag?.IsImported ?? false,
                IstAktiv = c.IstAktivesZertifikat,
                IstStandard = c.IstStandardZertifikat,
                IstAbgelaufen = c.Antrag?.CertificateStatus == SOLRATIA.dakota.Datentypen.Enumeration.CertificateStatus.Abgelaufen,
                IstGeloescht = c.IstGeloescht,
                LizenzNummer = c.LizenzNummer
            };

            Zertifikate.Add(item);
        }

        Zertifikate.RaiseListChangedEvents = true;
        Zertifikate.ResetBindings();
    }

    public ZertifikatDto? FindByNummer(int nummer) => Zertifikate.FirstOrDefault(x => x.ZertifikatsNummer == nummer);

    public void SetAktiv(int nummer)
    {
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeAktivesZertifikat(nummer, out _))
            return;
        
        // The flag recording that the certificate password was asked for is cleared only after a
        // successful switch. A failed switch returns early and leaves both the flag and the list
        // unchanged.
        FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;
        Load();
    }

    public void SetStandard(int nummer)
    {
        if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeStandardZertifikat(nummer, out _))
            return;
        
        FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;
        Load();
    }

    public bool Remove(int nummer, out string err)
    {
        // The lookup runs over the full configuration list, so a certificate already marked
        // deleted can still be found here and passed to EntferneZertifikat.
        var c = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.FirstOrDefault(c => c.ZertifikatsNummer == nummer);
        if (c == null)
        {
            err = $"Das Zertifikat mit der Nummer {nummer} wurde nicht gefunden.";
            return false;
        }

        // On failure, err holds whatever EntferneZertifikat set, and the list is not reloaded.
        var ok = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.EntferneZertifikat(c, out err);
        if (ok)
            Load();

        return ok;
    }
}
