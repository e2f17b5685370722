// Stand-in for ComponentOne C1.Win.Ribbon (not served by any registry): the ribbon items. Each item
// wraps a WinForms ToolStripItem, which the C1Ribbon (a tab strip over a tool strip) or the
// C1StatusBar (a StatusStrip) shows.
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Ribbon;

/// <summary>An element of a ribbon group, a combo box list or a status bar.</summary>
public abstract class RibbonItem : Component
{
    private bool _visible = true;
    private string _toolTip;

    protected RibbonItem(ToolStripItem element)
    {
        Element = element;
    }

    /// <summary>The WinForms item that shows this element.</summary>
    internal ToolStripItem Element { get; }

    public bool Enabled
    {
        get => Element.Enabled;
        set => Element.Enabled = value;
    }

    /// <summary>The group that holds the item.</summary>
    public RibbonGroup Group { get; internal set; }

    public string Name
    {
        get => Element.Name;
        set => Element.Name = value;
    }

    /// <summary>The status bar that holds the item.</summary>
    public C1StatusBar StatusBar { get; internal set; }

    public object Tag { get; set; }

    public virtual string Text
    {
        get => Element.Text;
        set => Element.Text = value;
    }

    public string ToolTip
    {
        get => _toolTip;
        set
        {
            _toolTip = value;
            Element.ToolTipText = value;
        }
    }

    public bool Visible
    {
        get => _visible;
        set
        {
            _visible = value;
            Anzeigen();
        }
    }

    internal void Anzeigen()
    {
        Element.Available = _visible && (Group == null || Group.Visible);
    }
}

/// <summary>A list of ribbon items; the owner is told of every change.</summary>
public class RibbonItemCollection : Collection<RibbonItem>
{
    private readonly Action<RibbonItem> _hinzugefuegt;
    private readonly Action<RibbonItem> _entfernt;

    internal RibbonItemCollection(Action<RibbonItem> hinzugefuegt, Action<RibbonItem> entfernt)
    {
        _hinzugefuegt = hinzugefuegt;
        _entfernt = entfernt;
    }

    protected override void InsertItem(int index, RibbonItem item)
    {
        base.InsertItem(index, item);
        _hinzugefuegt(item);
    }

    protected override void RemoveItem(int index)
    {
        RibbonItem item = this[index];
        base.RemoveItem(index);
        _entfernt(item);
    }

    protected override void ClearItems()
    {
        var alle = new List<RibbonItem>(this);
        base.ClearItems();
        foreach (RibbonItem item in alle)
        {
            _entfernt(item);
        }
    }
}

/// <summary>A button; raises Click.</summary>
public class RibbonButton : RibbonItem
{
    public RibbonButton()
        : this(null)
    {
    }

    public RibbonButton(string text)
        : base(new ToolStripButton
        {
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
            TextImageRelation = TextImageRelation.ImageAboveText,
            ImageScaling = ToolStripItemImageScaling.None,
        })
    {
        Text = text;
        IconSet.Changed += (sender, e) => Element.Image ??= IconSet[0].GetImage();
        Element.Click += (sender, e) => Click?.Invoke(this, e);
    }

    public event EventHandler Click;

    /// <summary>The icons; the first is shown when there is no LargeImage.</summary>
    public C1IconSet IconSet { get; } = new C1IconSet();

    public Image LargeImage
    {
        get => Element.Image;
        set => Element.Image = value;
    }

    /// <summary>Key combination of the button (kept; not bound by the stand-in).</summary>
    public Keys ShortcutKeys { get; set; }
}

/// <summary>A button that stays pressed until clicked again.</summary>
public class RibbonToggleButton : RibbonItem
{
    public RibbonToggleButton()
        : base(new ToolStripButton
        {
            CheckOnClick = true,
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
            TextImageRelation = TextImageRelation.ImageAboveText,
            ImageScaling = ToolStripItemImageScaling.None,
        })
    {
        IconSet.Changed += (sender, e) => Element.Image ??= IconSet[0].GetImage();
        Element.Click += (sender, e) => Click?.Invoke(this, e);
    }

    public event EventHandler Click;

    public C1IconSet IconSet { get; } = new C1IconSet();

    public bool Pressed
    {
        get => ((ToolStripButton)Element).Checked;
        set => ((ToolStripButton)Element).Checked = value;
    }
}

/// <summary>A check box.</summary>
public class RibbonCheckBox : RibbonItem
{
    public RibbonCheckBox()
        : base(new ToolStripControlHost(new CheckBox { AutoSize = true, BackColor = Color.Transparent }))
    {
        Box.CheckedChanged += (sender, e) => CheckedChanged?.Invoke(this, e);
    }

    public event EventHandler CheckedChanged;

    public bool Checked
    {
        get => Box.Checked;
        set => Box.Checked = value;
    }

    private CheckBox Box => (CheckBox)((ToolStripControlHost)Element).Control;
}

/// <summary>A text.</summary>
public class RibbonLabel : RibbonItem
{
    public RibbonLabel()
        : base(new ToolStripLabel())
    {
    }
}

/// <summary>A line between items.</summary>
public class RibbonSeparator : RibbonItem
{
    public RibbonSeparator()
        : base(new ToolStripSeparator())
    {
    }

    /// <summary>Hidden in the simplified view (the stand-in has none).</summary>
    public bool HiddenMode { get; set; }
}

/// <summary>A progress bar.</summary>
public class RibbonProgressBar : RibbonItem
{
    public RibbonProgressBar()
        : base(new ToolStripProgressBar { AutoSize = false })
    {
    }

    public event EventHandler ValueChanged;

    public int Maximum
    {
        get => Bar.Maximum;
        set => Bar.Maximum = value;
    }

    public int Minimum
    {
        get => Bar.Minimum;
        set => Bar.Minimum = value;
    }

    public int Step
    {
        get => Bar.Step;
        set => Bar.Step = value;
    }

    /// <summary>The position, kept between Minimum and Maximum.</summary>
    public int Value
    {
        get => Bar.Value;
        set
        {
            int wert = Math.Min(Math.Max(value, Bar.Minimum), Bar.Maximum);
            if (wert != Bar.Value)
            {
                Bar.Value = wert;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public int Width
    {
        get => Element.Width;
        set => Element.Width = value;
    }

    private ToolStripProgressBar Bar => (ToolStripProgressBar)Element;
}

/// <summary>How the combo box text can be edited.</summary>
public enum RibbonComboBoxStyle
{
    Default,
    DropDownList,
}

/// <summary>A drop-down list; its Items are ribbon buttons, shown by their Text.</summary>
public class RibbonComboBox : RibbonItem
{
    public RibbonComboBox()
        : base(new ToolStripComboBox { AutoSize = false })
    {
        Items = new RibbonItemCollection(item => Combo.Items.Add(item.Text ?? string.Empty), item => ListeNeu());
        Combo.SelectedIndexChanged += (sender, e) => SelectedIndexChanged?.Invoke(this, e);
    }

    public event EventHandler SelectedIndexChanged;

    public RibbonComboBoxStyle DropDownStyle
    {
        get => Combo.DropDownStyle == ComboBoxStyle.DropDownList ? RibbonComboBoxStyle.DropDownList : RibbonComboBoxStyle.Default;
        set => Combo.DropDownStyle = value == RibbonComboBoxStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
    }

    /// <summary>Shows a grip to resize the drop-down (kept; not drawn by the stand-in).</summary>
    public bool GripHandleVisible { get; set; }

    public RibbonItemCollection Items { get; }

    public int MaxDropDownItems
    {
        get => Combo.MaxDropDownItems;
        set => Combo.MaxDropDownItems = value;
    }

    public int SelectedIndex
    {
        get => Combo.SelectedIndex;
        set => Combo.SelectedIndex = value;
    }

    /// <summary>Width of the edit part.</summary>
    public int TextAreaWidth
    {
        get => Combo.Width;
        set => Combo.Width = value;
    }

    private ToolStripComboBox Combo => (ToolStripComboBox)Element;

    private void ListeNeu()
    {
        Combo.Items.Clear();
        foreach (RibbonItem item in Items)
        {
            Combo.Items.Add(item.Text ?? string.Empty);
        }
    }
}

/// <summary>A date field with a label; it can be empty (ValueIsNull).</summary>
public class RibbonDatePicker : RibbonItem
{
    private readonly Label _label = new Label { AutoSize = true, Anchor = AnchorStyles.Left, BackColor = Color.Transparent };
    private readonly DateTimePicker _picker = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false, Width = 100 };
    private bool _intern;

    public RibbonDatePicker()
        : base(new ToolStripControlHost(new FlowLayoutPanel { AutoSize = true, WrapContents = false, BackColor = Color.Transparent, Margin = Padding.Empty }))
    {
        var panel = (FlowLayoutPanel)((ToolStripControlHost)Element).Control;
        panel.Controls.Add(_label);
        panel.Controls.Add(_picker);
        _picker.ValueChanged += (sender, e) =>
        {
            if (!_intern)
            {
                ChangeCommitted?.Invoke(this, e);
            }
        };
    }

    /// <summary>Raised when the user has changed the date or emptied the field.</summary>
    public event EventHandler ChangeCommitted;

    /// <summary>Space between label and date field.</summary>
    public int GapBeforeTextArea
    {
        get => _label.Margin.Right;
        set => _label.Margin = new Padding(_label.Margin.Left, _label.Margin.Top, value, _label.Margin.Bottom);
    }

    public string Label
    {
        get => _label.Text;
        set => _label.Text = value;
    }

    /// <summary>The date as text ("" when empty).</summary>
    public override string Text
    {
        get => ValueIsNull ? string.Empty : _picker.Text;
        set
        {
            if (DateTime.TryParse(value, out DateTime datum))
            {
                Intern(() =>
                {
                    _picker.Value = datum;
                    _picker.Checked = true;
                });
            }
        }
    }

    /// <summary>Width of the date field.</summary>
    public int TextAreaWidth
    {
        get => _picker.Width;
        set => _picker.Width = value;
    }

    public DateTime Value => _picker.Value.Date;

    public bool ValueIsNull
    {
        get => !_picker.Checked;
        set => Intern(() => _picker.Checked = !value);
    }

    private void Intern(Action aktion)
    {
        _intern = true;
        try
        {
            aktion();
        }
        finally
        {
            _intern = false;
        }
    }
}
