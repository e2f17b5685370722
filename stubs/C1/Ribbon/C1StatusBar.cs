// Stand-in for ComponentOne C1.Win.Ribbon (not served by any registry): C1StatusBar, a WinForms
// StatusStrip that shows ribbon items in a left and a right pane.
using System.ComponentModel;

namespace C1.Win.Ribbon;

/// <summary>A status bar with ribbon items; LeftPaneItems from the left, RightPaneItems from the right.</summary>
public class C1StatusBar : StatusStrip, ISupportInitialize
{
    public C1StatusBar()
    {
        LeftPaneItems = new RibbonItemCollection(item => Hinzufuegen(item, ToolStripItemAlignment.Left), Entfernen);
        RightPaneItems = new RibbonItemCollection(item => Hinzufuegen(item, ToolStripItemAlignment.Right), Entfernen);
    }

    public RibbonItemCollection LeftPaneItems { get; }

    public RibbonItemCollection RightPaneItems { get; }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    private void Hinzufuegen(RibbonItem item, ToolStripItemAlignment seite)
    {
        item.StatusBar = this;
        item.Element.Alignment = seite;
        Items.Add(item.Element);
    }

    private void Entfernen(RibbonItem item)
    {
        item.StatusBar = null;
        Items.Remove(item.Element);
    }
}
