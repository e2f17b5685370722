/*
 * Builds the bindable list of stored certificates from the certificate details passed in. Each
 * entry is marked active or not, and marked private when an additional acceptance office with the
 * same Id is in the global configuration. As in ZertifikatsListeController, the list is rebuilt
 * with change events switched off, and one reset is sent at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Controllers;

public class ZertifikatsSpeicherListeController
{
    public BindingList<ZertifikatsSpeicherListItemDto> Zertifikate { get; } = new();

    public void LoadFrom(IEnumerable<ZertifikatsDetails> details, string? activeId)
    {
        Zertifikate.RaiseListChangedEvents = false;
        Zertifikate.Clear();

        foreach (var d in details)
        {
            var id = d.Id;
            var name = d.Institution;
            var isRoot = d.IsRootCertificate;
            // A root certificate shows a single space as its Id. The private and active checks
            // below still compare against the original d.Id.
            if (isRoot)
                id = " ";
            // IsPrivate is true when any acceptance office has the same Id, compared ignoring
            // case, and is flagged IsAdditional.
            var isPrivate =
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle.Any(a =>
                    string.Equals(a.Id, d.Id, StringComparison.InvariantCultureIgnoreCase) && a.IsAdditional);

            var item = new ZertifikatsSpeicherListItemDto
            {
                Id = id,
                Name = name,
                Ansprechpartner = d.Ansprechpartner,
                GueltigVon = d.GueltigVon,
                GueltigBis = d.GueltigBis,
                SerienNummer = d.SerienNummer,
                KeyBitLength = d.KeyBitLength,
                IsRootCertificate = isRoot,
                IsPrivate = isPrivate,
                IsActive = !string.IsNullOrWhiteSpace(activeId) && string.Equals(activeId, d.Id, StringComparison.InvariantCultureIgnoreCase)
            };

            Zertifikate.Add(item);
        }

        Zertifikate.RaiseListChangedEvents = true;
        Zertifikate.ResetBindings();
    }
}
