/*
 * Declares the steps of choosing and setting up the transfer method, and the contract for a
 * certificate request section that fills and checks the form and controls the forward and back
 * buttons.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.Crypt;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.RegHelper;

namespace SOLRATIA.dakota.DakotaGui;

public enum TransferKind
{
    /// <summary>
    /// These values run from 0 to 3, while in RequestSection VersandArtAuswaehlen is 1. Values of
    /// the two enums therefore cannot be swapped by number.
    /// </summary>
    VersandArtAuswaehlen = 0,
    VersandArtKonfigurieren = 1,
    ErsatzVerfahrenKonfigurieren = 2,
    Fertig = 3
}
public interface IAntragsDaten
{
    ZertifikatBeantragen ZertifikatBeantragen { get; }
    void FuelleFormular(DakotaGui gui);
    /// <summary>
    /// PruefeFormular checks the same DakotaGui instance that FuelleFormular fills and returns
    /// whether the check passes.
    /// </summary>
    bool PruefeFormular(DakotaGui gui);
    /// <summary>
    /// Only WeiterEnabled has a setter, so the forward button state can be changed through the
    /// interface, but the back button state can only be read.
    /// </summary>
    bool WeiterEnabled { get; set; }
    bool ZurueckEnabled { get; }
}
