/*
 * Holds the send settings for one procedure, plus a comparer that orders settings by abbreviation,
 * then Id.
 */
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Stammdaten;

public class VerfahrensEinstellung
{
    public string Id { get; set; } = string.Empty;

    public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }

    public bool Quittung { get; set; }

    public bool Senden { get; set; }

    public bool Statusabfrage { get; set; }

    public string VerfahrensKuerzel { get; set; } = string.Empty;

    internal class VerfahrensComparer : IComparer<VerfahrensEinstellung>
    {
        public int Compare(VerfahrensEinstellung? x, VerfahrensEinstellung? y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x is null) return -1;
            if (y is null) return 1;

            // Example: "abc" and "ABC" are equal, so Id decides; "a" and "b" are ordered by
            // abbreviation alone. A null entry sorts before any non-null one.
            return string.Equals(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase) switch
            {
                false => string.Compare(x.VerfahrensKuerzel, y.VerfahrensKuerzel, StringComparison.OrdinalIgnoreCase),
                true => string.Compare(x.Id, y.Id, StringComparison.OrdinalIgnoreCase)
            };
        }
    }
}
