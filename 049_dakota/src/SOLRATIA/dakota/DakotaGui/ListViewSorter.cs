using System.Collections;
using System.Globalization;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Sortiert die Einträge einer ListView nach einer Spalte (ListView.ListViewItemSorter).
/// Unterelemente mit dem Tag "Datum" werden als Datum (dd.MM.yyyy) verglichen, alle anderen als
/// Text ohne Beachtung der Groß-/Kleinschreibung.
/// </summary>
public class ListViewSorter : IComparer
{
    private const string DatumTag = "Datum";

    public ListViewSorter()
        : this(0, SortOrder.None)
    {
    }

    public ListViewSorter(int columnToSort, SortOrder orderOfSort)
    {
        ColumnToSort = columnToSort;
        OrderOfSort = orderOfSort;
    }

    /// <summary>
    /// Index der Spalte, nach der sortiert wird
    /// </summary>
    public int ColumnToSort { get; set; }

    /// <summary>
    /// Sortierreihenfolge; bei None bleibt die Reihenfolge unverändert
    /// </summary>
    public SortOrder OrderOfSort { get; set; }

    public int Compare(object? x, object? y)
    {
        if (OrderOfSort == SortOrder.None || x is not ListViewItem itemX || y is not ListViewItem itemY)
        {
            return 0;
        }

        var subItemX = ColumnToSort < itemX.SubItems.Count ? itemX.SubItems[ColumnToSort] : null;
        var subItemY = ColumnToSort < itemY.SubItems.Count ? itemY.SubItems[ColumnToSort] : null;
        int ergebnis;
        if (Equals(subItemX?.Tag, DatumTag) && Equals(subItemY?.Tag, DatumTag))
        {
            ergebnis = Nullable.Compare(ParseDatum(subItemX!.Text), ParseDatum(subItemY!.Text));
        }
        else
        {
            ergebnis = string.Compare(subItemX?.Text ?? string.Empty, subItemY?.Text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);
        }

        return OrderOfSort == SortOrder.Ascending ? ergebnis : -ergebnis;
    }

    private static DateTime? ParseDatum(string text) =>
        DateTime.TryParse(text, CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.None, out var datum) ? datum : null;
}
