/*
 * Holds the current OSTC configuration for the running process. Initialize may set it only once,
 * Update replaces it at any time, and both raise Changed after storing the new value. Reading
 * Current before either call throws.
 */
using SOLRATIA.dakota.Stammdaten;

namespace SOLRATIA.dakota.Ostc;

public sealed class OstcConfigProvider : IOstcConfigProvider
{
  private OstcKonfiguration? _current;

  public OstcKonfiguration Current
    => _current ?? throw new InvalidOperationException("OSTC-Konfiguration ist noch nicht initialisiert.");

  public event EventHandler? Changed;

  public void Initialize(OstcKonfiguration initial)
  {
    // Guards only against a second Initialize. If Update ran first, a later Initialize throws too.
    if (_current is not null)
      throw new InvalidOperationException("Der OstcConfigProvider wurde bereits initialisiert.");

    _current = initial;
    // Raised after the assignment, so handlers that read Current see the new configuration.
    Changed?.Invoke(this, EventArgs.Empty);
  }

  public void Update(OstcKonfiguration newConfig)
  {
    _current = newConfig;
    Changed?.Invoke(this, EventArgs.Empty);
  }
}
