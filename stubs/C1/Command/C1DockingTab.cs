// Stand-in for ComponentOne C1.Win.Command (not served by any registry): C1DockingTab and
// C1DockingTabPage, a WinForms TabControl and its TabPages.
using System.ComponentModel;

namespace C1.Win.Command;

/// <summary>A tab control whose pages are <see cref="C1DockingTabPage"/>s.</summary>
public class C1DockingTab : TabControl, ISupportInitialize
{
    private bool _selectedTabBold;

    /// <summary>Raised when another page is selected.</summary>
    public event EventHandler SelectedTabChanged;

    /// <summary>Animated page changes; the stand-in changes pages at once.</summary>
    public bool Animate { get; set; }

    /// <summary>The selected page is drawn in bold.</summary>
    public bool SelectedTabBold
    {
        get => _selectedTabBold;
        set
        {
            _selectedTabBold = value;
            DrawMode = value ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
        }
    }

    /// <summary>The selected page.</summary>
    public new C1DockingTabPage SelectedTab
    {
        get => base.SelectedTab as C1DockingTabPage;
        set => base.SelectedTab = value;
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        SelectedTabChanged?.Invoke(this, e);
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);
        bool gewaehlt = e.Index == SelectedIndex;
        using var font = new Font(Font, gewaehlt ? FontStyle.Bold : FontStyle.Regular);
        e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
        TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, font, e.Bounds, TabPages[e.Index].Enabled ? SystemColors.ControlText : SystemColors.GrayText,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
    }
}

/// <summary>A page of a <see cref="C1DockingTab"/>.</summary>
public class C1DockingTabPage : TabPage
{
    public C1DockingTabPage()
    {
        UseVisualStyleBackColor = false;
    }
}
