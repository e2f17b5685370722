/*
 * Contract for a holder of the current OSTC configuration, with Initialize, Update and a Changed
 * event.
 */
using System;

namespace SOLRATIA.dakota.Ostc;

public interface IOstcConfigProvider
{
    SOLRATIA.dakota.Stammdaten.OstcKonfiguration Current { get; }

    event EventHandler? Changed;

    void Update(SOLRATIA.dakota.Stammdaten.OstcKonfiguration newConfig);
    void Initialize(SOLRATIA.dakota.Stammdaten.OstcKonfiguration initial);
}
