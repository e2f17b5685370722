// Stand-in for ComponentOne C1.Win.C1List (not served by any registry), the older API of the list
// (the ported forms import the namespace).
namespace C1.Win.C1List;

/// <summary>A multi-column list (see <see cref="C1.Win.List.C1List"/>).</summary>
public class C1List : C1.Win.List.C1List
{
}
