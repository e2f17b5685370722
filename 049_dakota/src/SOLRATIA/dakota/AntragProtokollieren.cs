/*
 * Writes one short-log entry for a certification request into the certificate's directory. Before
 * writing, it searches the existing entries for one that belongs to the same request. If it finds
 * one, it reuses that entry's GUID, so the new entry is stored under the request's existing
 * record. Otherwise it uses the GUID the caller passed in.
 */
namespace Solratia.dakota
{
    using System;

    /// <summary>
    /// Die Klasse protokolliert einen Zertifizierungsantrag.
    /// </summary>
    public class AntragProtokollieren
    {
        #region  Methoden

        /// <summary>
        /// Protokolliert einen Zertifizierungsantrag.
        /// </summary>
        /// <param name="aktion">Die durchzuführende Aktion.</param>
        /// <param name="aktivesZertifikat">Das aktive Zertifikat.</param>
        /// <param name="guidDesProtokollEintrags">Die GUID des zu aktualisierenden Protokolleintrags.</param>
        /// <param name="information">Die zu protokolliernde Information.</param>
        /// <param name="aktionErfolgreichAusgefuehrt">Wurde die Aktion erfogreich durchgeführt?</param>
        public void ProtokolliereZertifizierungsAntrag(
            DakotaConstant.ActionType aktion,
            Zertifikat aktivesZertifikat,
            string guidDesProtokollEintrags,
            string information,
            bool aktionErfolgreichAusgefuehrt)
        {
            // The caller's GUID is only a fallback. The loop below overwrites it when the log
            // already holds an entry for this request.
            var oldGuid = guidDesProtokollEintrags;

            Protokoll protokoll = new Protokoll(aktivesZertifikat.ZertifikatsVerzeichnis);

            // The limit settings are copied only when the whole configuration chain down to
            // Optionen exists. Otherwise the Protokoll keeps its own defaults.
            if (FunktionenCore.KonfigurationGesamt?.Allgemein?.Optionen != null)
            {
                protokoll.ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen;
                protokoll.MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl;
                protokoll.RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl;
            }

            // The read error text is discarded. A null result skips the search and keeps the
            // caller's GUID.
            var protokolleintraege = protokoll.AlleProtokolleintraegeLesen(out _);
            if (protokolleintraege != null)
            {
                foreach (var eintrag in protokolleintraege)
                {
                    // A match needs the request file type, the same Id and the same certificate
                    // directory, with both strings compared ignoring case. The first match wins.
                    if (eintrag.DateiTyp == DakotaConstant.FileType.ZertifizierungsAntrag && string.Compare(eintrag.Id, aktivesZertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(eintrag.ZertifikatsVerzeichnis, aktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        oldGuid = eintrag.Guid;
                        break;
                    }
                }
            }

            // Information has trailing whitespace removed only when it has visible text. A null or
            // whitespace-only value is passed through unchanged.
            Protokoll.ProtokollEintrag protokolleintrag =
                new Protokoll.ProtokollEintrag
                {
                    Guid = oldGuid,
                    Zeitpunkt = DateTime.Now,
                    Id = aktivesZertifikat.Antrag.Id,
                    ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
                    Dateiname = "Zertifizierungsantrag",
                    DateiTyp = DakotaConstant.FileType.ZertifizierungsAntrag,
                    Aktion = aktion,
                    AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                    Information = !string.IsNullOrWhiteSpace(information) ? information.TrimEnd() : information,
                    UebertragungsArt = UebertragungCore.TransmissionType.HttpsPost,
                    ExtraServer = DakotaConstant.Extra.ExtraServerType.OstcVerschluesselungsStelle_VS,
                    AuftragsNr = aktivesZertifikat.Antrag.AuftragsNummer,
                    VerschluesselungsVerfahren = aktivesZertifikat.Antrag.VerschluesselungsVerfahren,
                };

            // A failed write is only logged as a warning. The caller gets no result or exception.
            if (protokoll.ProtokolleintragSchreiben(protokolleintrag, out var err) != Protokoll.ProcessingResult.Ok)
            {
                FunktionenCore.ProgrammLogger.Warn(err);
            }
        }
        #endregion
    }
}
