// Stand-in for ComponentOne C1.Win.Ribbon (not served by any registry): C1Ribbon with its tabs and
// groups. The ribbon is a row of tab buttons over a tool strip that shows the groups of the selected
// tab, separated by lines; the holders of the other ribbon parts are kept but not shown.
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Ribbon;

/// <summary>A ribbon: tab buttons on top, the selected tab's groups below.</summary>
public class C1Ribbon : Control, ISupportInitialize
{
    private readonly ToolStrip _reiter = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System };
    private readonly ToolStrip _inhalt = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, AutoSize = false, ImageScalingSize = new Size(32, 32) };
    private RibbonTab _gewaehlt;

    public C1Ribbon()
    {
        Dock = DockStyle.Top;
        Controls.Add(_inhalt);
        Controls.Add(_reiter);
        Tabs = new RibbonTabCollection(this);
    }

    public bool AllowMinimize { get; set; } = true;

    public bool AllowSimplifiedView { get; set; }

    public RibbonApplicationMenu ApplicationMenuHolder { get; set; }

    public RibbonBottomToolBar BottomToolBarHolder { get; set; }

    public RibbonConfigToolBar ConfigToolBarHolder { get; set; }

    public RibbonQat QatHolder { get; set; }

    public RibbonTabCollection Tabs { get; }

    public RibbonTopToolBar TopToolBarHolder { get; set; }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
        if (_gewaehlt == null)
        {
            Waehlen(Tabs.FirstOrDefault(t => t.Visible), false);
        }
    }

    internal void TabHinzugefuegt(RibbonTab tab)
    {
        tab.Ribbon = this;
        _reiter.Items.Add(tab.Reiter);
    }

    /// <summary>Shows the tab's groups; raises its Select event when asked to.</summary>
    internal void Waehlen(RibbonTab tab, bool melden)
    {
        if (tab == _gewaehlt)
        {
            return;
        }

        _gewaehlt = tab;
        foreach (RibbonTab t in Tabs)
        {
            t.Reiter.Checked = t == tab;
        }

        Aufbauen();
        if (melden && tab != null)
        {
            tab.OnSelect();
        }
    }

    internal bool IstGewaehlt(RibbonTab tab) => tab == _gewaehlt;

    /// <summary>Fills the tool strip with the selected tab's groups.</summary>
    internal void Aufbauen()
    {
        _inhalt.SuspendLayout();
        _inhalt.Items.Clear();
        if (_gewaehlt != null)
        {
            foreach (RibbonGroup group in _gewaehlt.Groups)
            {
                if (_inhalt.Items.Count > 0)
                {
                    _inhalt.Items.Add(group.Trenner);
                }

                foreach (RibbonItem item in group.Items)
                {
                    _inhalt.Items.Add(item.Element);
                    item.Anzeigen();
                }

                group.Trenner.Available = group.Visible;
            }
        }

        _inhalt.ResumeLayout();
    }

    internal void TabSichtbarkeit(RibbonTab tab)
    {
        if (!tab.Visible && tab == _gewaehlt)
        {
            Waehlen(Tabs.FirstOrDefault(t => t.Visible), false);
        }
    }
}

/// <summary>The tabs of a ribbon.</summary>
public class RibbonTabCollection : Collection<RibbonTab>
{
    private readonly C1Ribbon _ribbon;

    internal RibbonTabCollection(C1Ribbon ribbon)
    {
        _ribbon = ribbon;
    }

    protected override void InsertItem(int index, RibbonTab item)
    {
        base.InsertItem(index, item);
        _ribbon.TabHinzugefuegt(item);
    }
}

/// <summary>A ribbon tab; raises Select when it is selected.</summary>
public class RibbonTab : Component
{
    private bool _visible = true;

    public RibbonTab()
    {
        Reiter = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.Text };
        Reiter.Click += (sender, e) => Ribbon?.Waehlen(this, true);
        Groups = new RibbonGroupCollection(this);
    }

    /// <summary>Raised when the tab is selected (by a click or Selected = true).</summary>
    public event EventHandler Select;

    public RibbonGroupCollection Groups { get; }

    public string Name
    {
        get => Reiter.Name;
        set => Reiter.Name = value;
    }

    /// <summary>Whether the tab is the selected one; true selects it.</summary>
    public bool Selected
    {
        get => Ribbon != null && Ribbon.IstGewaehlt(this);
        set
        {
            if (value)
            {
                Ribbon?.Waehlen(this, true);
            }
        }
    }

    public object Tag { get; set; }

    public string Text
    {
        get => Reiter.Text;
        set => Reiter.Text = value;
    }

    public string ToolTip
    {
        get => Reiter.ToolTipText;
        set => Reiter.ToolTipText = value;
    }

    public bool Visible
    {
        get => _visible;
        set
        {
            _visible = value;
            Reiter.Available = value;
            Ribbon?.TabSichtbarkeit(this);
        }
    }

    internal C1Ribbon Ribbon { get; set; }

    /// <summary>The tab's button in the ribbon's tab row.</summary>
    internal ToolStripButton Reiter { get; }

    internal void OnSelect()
    {
        Select?.Invoke(this, EventArgs.Empty);
    }

    internal void Aendern()
    {
        if (Selected)
        {
            Ribbon.Aufbauen();
        }
    }
}

/// <summary>The groups of a tab.</summary>
public class RibbonGroupCollection : Collection<RibbonGroup>
{
    private readonly RibbonTab _tab;

    internal RibbonGroupCollection(RibbonTab tab)
    {
        _tab = tab;
    }

    protected override void InsertItem(int index, RibbonGroup item)
    {
        base.InsertItem(index, item);
        item.Tab = _tab;
        _tab.Aendern();
    }
}

/// <summary>A group of items on a tab.</summary>
public class RibbonGroup : Component
{
    private bool _visible = true;

    public RibbonGroup()
    {
        Items = new RibbonItemCollection(
            item =>
            {
                item.Group = this;
                Tab?.Aendern();
            },
            item =>
            {
                item.Group = null;
                Tab?.Aendern();
            });
    }

    /// <summary>Can be put on the quick access toolbar (the stand-in has none).</summary>
    public bool CanBeAddedToQat { get; set; } = true;

    public C1IconSet IconSet { get; } = new C1IconSet();

    public RibbonItemCollection Items { get; }

    public string Name { get; set; }

    public string Text { get; set; }

    /// <summary>Shows or hides all items of the group.</summary>
    public bool Visible
    {
        get => _visible;
        set
        {
            _visible = value;
            Trenner.Available = value;
            foreach (RibbonItem item in Items)
            {
                item.Anzeigen();
            }
        }
    }

    internal RibbonTab Tab { get; set; }

    /// <summary>The line before the group in the ribbon.</summary>
    internal ToolStripSeparator Trenner { get; } = new ToolStripSeparator();
}

/// <summary>Holder of the application menu (kept, not shown).</summary>
public class RibbonApplicationMenu : Component
{
    public int DropDownWidth { get; set; }

    public string Name { get; set; }

    public bool Visible { get; set; } = true;
}

/// <summary>Holder of the bottom toolbar (kept, not shown).</summary>
public class RibbonBottomToolBar : Component
{
    public string Name { get; set; }
}

/// <summary>Holder of the configuration toolbar (kept, not shown).</summary>
public class RibbonConfigToolBar : Component
{
    public string Name { get; set; }
}

/// <summary>Holder of the quick access toolbar (kept, not shown).</summary>
public class RibbonQat : Component
{
    public string Name { get; set; }

    public bool Visible { get; set; } = true;
}

/// <summary>Holder of the top toolbar (kept, not shown).</summary>
public class RibbonTopToolBar : Component
{
    public string Name { get; set; }

    public bool Visible { get; set; } = true;
}
