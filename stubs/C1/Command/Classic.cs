// Stand-in for ComponentOne C1.Win.C1Command (not served by any registry), the older API of the
// docking tab (the ported forms import the namespace).
namespace C1.Win.C1Command;

/// <summary>A tab control (see <see cref="C1.Win.Command.C1DockingTab"/>).</summary>
public class C1DockingTab : C1.Win.Command.C1DockingTab
{
}

/// <summary>A page of a <see cref="C1DockingTab"/>.</summary>
public class C1DockingTabPage : C1.Win.Command.C1DockingTabPage
{
}
