/*
 * Draws an on/off switch as a pill-shaped bar with a sliding thumb, plus labels showing text or an
 * icon. ToggleSwitch owns a SwitchBody filling its area and a LabelPanel docked beside it.
 * LabelLayout decides whether labels appear inside the bar or in that outer panel, and copies
 * text, icons and display mode into them. SetValue pushes the state into the body, which marks
 * itself dirty so the next layout moves the thumb. ApplyStyle builds named styles for every state
 * combination. GetActualStyle and UpdateStyle pick among them at paint time, and PillPanel renders
 * the bar and thumb as rounded paths.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input;

#region ToggleSwitch
internal class ToggleSwitch : C1.Win.Input.Base.Views.InputPanel, IToggleSwitchHost, IPanelLayout, IDisposable
{
    private LabelDisplayMode _visibleLabel;
    private LabelPosition _labelPosition;
    private string _onLabel;
    private string _offLabel;
    private C1Icon _onIcon;
    private C1Icon _offIcon;
    private readonly SwitchBody _stateListPanel;
    private readonly LabelPanel _labelPanel;
    /// <summary>
    /// Mirrors the body's IsOn so LabelLayout can choose the outer label's text and icon; both
    /// start as on.
    /// </summary>
    private bool _currentState = true;
    /// <summary>
    /// Width given to the switch body in LayoutChildren. Zero or below, or a value not smaller than
    /// the content width, lets the body take whatever the outer label leaves.
    /// </summary>
    private int _barWidth = -1;

    /// <summary>
    /// The label panel starts docked left. LabelLayout is not run here, so labels are synced only
    /// once a label property changes or SetValue is called.
    /// </summary>
    internal ToggleSwitch()
    {
        _stateListPanel = new SwitchBody();
        AddChild(_stateListPanel, DockStyle.Fill);
        _labelPanel = new LabelPanel();
        AddChild(_labelPanel, DockStyle.Left);
        this.Focusable = true;
    }

    #region Properties
    /// <summary>
    /// Each label-related setter reruns LabelLayout so both the in-bar labels and the outer label
    /// pick up the change at once.
    /// </summary>
    public LabelDisplayMode LabelDisplayMode
    {
        get { return _visibleLabel; }
        set
        {
            if (_visibleLabel != value)
            {
                _visibleLabel = value;
                LabelLayout();
            }
        }
    }

    public LabelPosition LabelPosition
    {
        get { return _labelPosition; }
        set
        {
            if (_labelPosition != value)
            {
                _labelPosition = value;
                LabelLayout();
            }
        }
    }

    public string OnText
    {
        get { return _onLabel; }
        set
        {
            if (_onLabel != value)
            {
                _onLabel = value;
                LabelLayout();
            }
        }
    }

    public string OffText
    {
        get { return _offLabel; }
        set
        {
            if (_offLabel != value)
            {
                _offLabel = value;
                LabelLayout();
            }
        }
    }

    public C1Icon OnIcon
    {
        get { return _onIcon; }
        set
        {
            if (_onIcon != value)
            {
                _onIcon = value;
                LabelLayout();
            }
        }
    }

    public C1Icon OffIcon
    {
        get { return _offIcon; }
        set
        {
            if (_offIcon != value)
            {
                _offIcon = value;
                LabelLayout();
            }
        }
    }

    public int ThumbMaxWidth
    {
        get { return _stateListPanel.ThumbMaxWidth; }
        set { _stateListPanel.ThumbMaxWidth = value; }
    }

    /// <summary>
    /// This value sets the width of the switch body, not of the label; the outer label gets the
    /// remaining width. SetDirty triggers a new layout.
    /// </summary>
    public int LabelWidth
    {
        get
        {
            return _barWidth;
        }
        set
        {
            if (_barWidth != value)
            {
                _barWidth = value;
                SetDirty();
            }
        }
    }
    #endregion

    /// <summary>
    /// True while either the body itself or its thumb is pressed.
    /// </summary>
    public bool IsTogglePressed
    {
        get { return _stateListPanel.IsPressed || _stateListPanel.Thumb.IsPressed; }
    }

    /// <summary>
    /// Updates the stored state, the body (which goes dirty only on an actual change), and the
    /// outer label's text and icon.
    /// </summary>
    public void SetValue(bool newState)
    {
        _currentState = newState;
        _stateListPanel.IsOn = newState;
        this.LabelLayout();
    }

    public void SetPressed(bool value)
    {
        _stateListPanel.IsPressed = value;
    }

    #region Methods
    /// <summary>
    /// Inside hides the outer panel and shows both in-bar labels; Left and Right do the reverse and
    /// re-dock the outer panel. The in-bar labels always get both texts and icons, since each is
    /// placed for its own state. The outer panel shows only the pair for _currentState.
    /// </summary>
    private void LabelLayout()
    {
        switch (_labelPosition)
        {
            case LabelPosition.Inside:
                _labelPanel.Visible = false;
                _stateListPanel.SetLabelsVisible(true);
                break;
            case LabelPosition.Left:
                _stateListPanel.SetLabelsVisible(false);
                _labelPanel.Visible = true;
                SetDock(_labelPanel, DockStyle.Left);
                break;
            case LabelPosition.Right:
                _stateListPanel.SetLabelsVisible(false);
                _labelPanel.Visible = true;
                SetDock(_labelPanel, DockStyle.Right);
                break;
        }

        _stateListPanel.OnLabel.Text = _onLabel;
        _stateListPanel.OffLabel.Text = _offLabel;
        _stateListPanel.OnLabel.Icon = _onIcon;
        _stateListPanel.OffLabel.Icon = _offIcon;
        _stateListPanel.OnLabel.DisplayMode = _visibleLabel;
        _stateListPanel.OffLabel.DisplayMode = _visibleLabel;
        _labelPanel.Text = _currentState ? _onLabel : _offLabel;
        _labelPanel.Icon = _currentState ? _onIcon : _offIcon;
        _labelPanel.DisplayMode = _visibleLabel;
    }
    #endregion
    #region Style
    /// <summary>
    /// Fills the style registry from a ToggleSwitchStyles object: Default and Disabled for the
    /// control, then five state variants for each of the bar's and thumb's on and off states, for
    /// example Bar_OnState_Hot or Thumb_OffState_Disabled. Every style is DPI-scaled after its
    /// values are copied.
    /// </summary>
    public override void ApplyStyle(C1.Win.Themes.BaseStyle style)
    {
        base.ApplyStyle(style);
        C1.Win.Input.Styles.ToggleSwitchStyles myStyle = style as C1.Win.Input.Styles.ToggleSwitchStyles;

        //.ToggleSwitch
        Style.Name = "ToggleSwitch";
        Style.Font = myStyle.Font;
        ScaleToDeviceDPI(Style);

        C1.Framework.Style d = CreateStyle("Default");
        myStyle.Default.ApplyToStyle(d);
        ScaleToDeviceDPI(d);
        C1.Framework.Style dis = CreateStyle("Disabled");
        myStyle.Disabled.ApplyToStyle(dis);
        ScaleToDeviceDPI(dis);

        //.Bar
        _stateListPanel.Bar.Style.Margins = myStyle.Bar.Margins;
        _stateListPanel.Bar.Style.Border = myStyle.Bar.Border;
        _stateListPanel.Bar.Style.Ellipse = myStyle.Bar.Rounded;

        // The part-wide bar border is written into every bar state style after the state values,
        // so it replaces any border those states carry.
        ApplyChildStyle(myStyle.Bar.OnState, "Bar_OnState", myStyle.Bar.Border);
        ApplyChildStyle(myStyle.Bar.OffState, "Bar_OffState", myStyle.Bar.Border);

        //Thumb
        _stateListPanel.Thumb.Style.Border = myStyle.Thumb.Border;
        _stateListPanel.Thumb.Style.Ellipse = myStyle.Thumb.Rounded;

        ApplyChildStyle(myStyle.Thumb.OnState, "Thumb_OnState", myStyle.Thumb.Border);
        ApplyChildStyle(myStyle.Thumb.OffState, "Thumb_OffState", myStyle.Thumb.Border);

    }
    /// <summary>
    /// Both overloads build the same five names from the given prefix; they differ only in the
    /// source style type.
    /// </summary>
    private void ApplyChildStyle(C1.Win.Input.Styles.ItemBaseStyle myStyle, string name, Thickness border)
    {
        ApplyStyleChildEx(name + "_Default", myStyle.Default, border);
        ApplyStyleChildEx(name + "_Hot", myStyle.Hot, border);
        ApplyStyleChildEx(name + "_Pressed", myStyle.Pressed, border);
        ApplyStyleChildEx(name + "_HotPressed", myStyle.HotPressed, border);
        ApplyStyleChildEx(name + "_Disabled", myStyle.Disabled, border);
    }

    private void ApplyChildStyle(C1.Win.Input.Styles.ThumbStateStyle myStyle, string name, Thickness border)
    {
        ApplyStyleChildEx(name + "_Default", myStyle.Default, border);
        ApplyStyleChildEx(name + "_Hot", myStyle.Hot, border);
        ApplyStyleChildEx(name + "_Pressed", myStyle.Pressed, border);
        ApplyStyleChildEx(name + "_HotPressed", myStyle.HotPressed, border);
        ApplyStyleChildEx(name + "_Disabled", myStyle.Disabled, border);
    }

    /// <summary>
    /// Creates the named style, copies the state values into it, overrides its border with the
    /// part-wide border, then scales it for DPI.
    /// </summary>
    private void ApplyStyleChildEx(string name, C1.Win.Input.Styles.StateElementBaseStyle myStyle, Thickness border)
    {
        C1.Framework.Style myStyleFramework = CreateStyle(name);
        myStyle.ApplyToStyle(myStyleFramework);
        myStyleFramework.Border = border;
        ScaleToDeviceDPI(myStyleFramework);
    }

    /// <summary>
    /// Priority is disabled, then pressed (HotPressed when the switch is hot), then hot, then
    /// default. For example, an enabled, pressed element while the switch is hot yields the prefix
    /// plus "_HotPressed".
    /// </summary>
    private C1.Framework.Style GetStateStyle(string name, Element elm)
    {
        if (!IsEnabled)
            return GetStyle(name + "_Disabled");
        if (elm.IsPressed)
            return GetStyle(IsHot ? name + "_HotPressed" : name + "_Pressed");
        if (elm.IsHot)
            return GetStyle(name + "_Hot");

        return GetStyle(name + "_Default");
    }

    /// <summary>
    /// Only the control's own style name resolves here, to Disabled or Default; any other name
    /// yields null.
    /// </summary>
    protected override C1.Framework.Style GetActualStyle(string styleName)
    {
        if (styleName == "ToggleSwitch")
        {
            if (!IsEnabled)
                return GetStyle("Disabled");
            return GetStyle("Default");
        }
        return null;
    }

    protected override C1.Framework.Style GetActualStyle(string styleName, Element element)
    {
        if (styleName == "Thumb" || styleName == "Bar")
        {
            // For example, a hovered thumb while the switch is off resolves to Thumb_OffState_Hot.
            return _stateListPanel.IsOn ? GetStateStyle(styleName + "_OnState", element) : GetStateStyle(styleName + "_OffState", element);
        }
        return base.GetActualStyle(styleName, element);
    }

    /// <summary>
    /// Copies the resolved state style into the dynamic style used for painting and returns true
    /// for the names handled here; anything else goes to the base.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle ds, Element elm)
    {
        if (ds.Name == "ToggleSwitch")
        {
            C1.Framework.Style s = GetActualStyle(ds.Name);
            ds.BackBrushProvider = s.BackBrushProvider;
            ds.ForeColor = s.ForeColor;
            return true;
        }
        else if (ds.Name == "Bar")
        {
            C1.Framework.Style s = GetActualStyle(ds.Name, elm);
            ds.BackBrushProvider = s.BackBrushProvider;
            ds.BorderBrush = s.BorderBrush;
            ds.Border = s.Border;
            ds.ForeColor = s.ForeColor;
            return true;
        }
        else if (ds.Name == "Thumb")
        {
            C1.Framework.Style s = GetActualStyle(ds.Name, elm);
            ds.BackBrushProvider = s.BackBrushProvider;
            ds.BorderBrush = s.BorderBrush;
            ds.Border = s.Border;
            ds.ForeColor = s.ForeColor;
            // The thumb's margins come from the current state style, so each state can change how
            // far the thumb is inset within the bar.
            _stateListPanel.Thumb.Style.Margins = s.Margins;
            return true;
        }
        else if (ds.Name == "OnLabel" || ds.Name == "OffLabel")
        {
            // In-bar label text takes the bar's current foreground color, so the labels follow the
            // bar's on/off, hot and pressed states.
            C1.Framework.Style elmS = GetActualStyle("Bar", _stateListPanel.Bar);
            ds.ForeColor = elmS.ForeColor;
            return true;
        }
        return base.UpdateStyle(ds, elm);
    }


    #endregion

    #region Layout
    /// <summary>
    /// Layout the children in the new bounds
    /// </summary>
    /// <param name="g"></param>
    protected override void LayoutChildren(Graphics g)
    {
        // The outer label is laid out first so its measured Width is available below.
        Rectangle r = ContentBounds;
        
        if(_labelPanel.Visible)
        {
            _labelPanel.SetDirty();
            _labelPanel.Layout(g);
        }

        Rectangle rStateList = r;
        Rectangle rLabel = r;

        // Example: content 100 wide, _barWidth 40, label visible: body 40, label 60. With
        // _barWidth -1 and a label measured 30 wide: body 70, label 30.
        if (_barWidth > 0 && _barWidth < r.Width)
        {
            rStateList.Width = _barWidth;
            if (_labelPanel.Visible)
                rLabel.Width = r.Width - rStateList.Width;
        }
        else
        {
            if (_labelPanel.Visible)
            {
                rStateList.Width = r.Width - _labelPanel.Width;
                rLabel.Width = _labelPanel.Width;
            }
        }

        // Both rectangles start at the content's left edge, and one is then shifted past the
        // other. Right-to-left swaps the sides, so a Left-docked label ends up on the right.
        if (_labelPanel.Visible)
        {
            if (RightToLeft)
            {
                if (GetDock(_labelPanel) == DockStyle.Right)
                    rStateList.X = rLabel.Right;
                else
                    rLabel.X = rStateList.Right;
            }
            else
            {
                if (GetDock(_labelPanel) == DockStyle.Left)
                    rStateList.X = rLabel.Right;
                else
                    rLabel.X = rStateList.Right;
            }

            _labelPanel.SetBounds(g, rLabel);
        }

        _stateListPanel.SetBounds(g, rStateList);
    }
    #endregion

    #region Render
    /// <summary>
    /// After the normal paint, draws a focus rectangle over the whole bounds in the control style's
    /// colors when focused and focus cues are on.
    /// </summary>
    public override void Render(Graphics g, Rectangle clipRect)
    {
        base.Render(g, clipRect);
        // draw focus rectangle
        if(Focused && ShowFocusCues)
        {
            Rectangle r = Bounds;
            if(!r.IsEmpty)
            {
                C1.Framework.Style itemStyle = GetActualStyle(Style.Name);
                // The clip is narrowed to the bounds for drawing, then restored from the saved
                // copy, which the using block disposes.
                using (Region saveClip = g.Clip)
                {
                    g.IntersectClip(r);
                    ControlPaint.DrawFocusRectangle(g, r, itemStyle.ForeColor, itemStyle.BackColor);
                    g.Clip = saveClip;
                }
            }
        }
    }
    #endregion
    #region private classes
    /// <summary>
    /// LabelPanel
    /// </summary>
    private class LabelPanel : DockPanel
    {
        #region Fields
        private readonly TextElement _lblText;
        private readonly RowPanel _iconPanel;
        private IconElement _iconElement;
        private C1Icon _icon;
        private LabelDisplayMode _displayMode;
        #endregion

        /// <summary>
        /// Text is centered without wrapping and the icon sits in a centered row; PerformLayout
        /// then adds whichever one the display mode calls for.
        /// </summary>
        public LabelPanel()
        {
            base.Style = new Style() { Margins = (Thickness)1 };
            this._lblText = new TextElement();
            this._lblText.Style = new Style()
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center,
                WordWrap = false
            };
            _iconPanel = new RowPanel();
            _iconPanel.Style = new Style()
            {
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
            };

            PerformLayout();
        }

        #region Properties
        /// <summary>
        /// Setting text does not rebuild children, since the text element stays in place; Icon and
        /// DisplayMode changes do rebuild them.
        /// </summary>
        public String Text
        {
            get { return _lblText.Text; }
            set { _lblText.Text = value; }
        }

        public C1Icon Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    // The old icon element is dropped and a new one is built for a non-null icon;
                    // a null icon leaves Icon mode with nothing to show.
                    _iconElement = null;
                    if (_icon != null)
                        _iconElement = IconElement.CreateElement(_icon);

                    PerformLayout();
                }
            }
        }

        public LabelDisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                if (value != _displayMode)
                {
                    _displayMode = value;
                    PerformLayout();
                }
            }
        }
        #endregion

        #region PerformLayout
        /// <summary>
        /// Rebuilds children from scratch. Text mode shows only the text, Icon mode only the icon
        /// when one exists, and any other mode shows nothing.
        /// </summary>
        private void PerformLayout()
        {
            Children.Clear();
            _iconPanel.Children.Clear();

            switch (_displayMode)
            {
                case LabelDisplayMode.Text:
                    {
                        AddChild(_lblText, DockStyle.Fill);
                        break;
                    }
                case LabelDisplayMode.Icon:
                    {
                        if (_iconElement != null)
                        {
                            _iconPanel.Children.Add(_iconElement);
                            AddChild(_iconPanel, DockStyle.Fill);
                        }
                        break;
                    }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the text element's style separately, then the child elements and this panel's
        /// own style.
        /// </summary>
        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            _lblText.Style?.Dispose();

            ElementDisposer.Dispose(this);
            Style?.Dispose();
        }
        #endregion
    }

    private class SwitchBody : BasePanel
    {
        #region Fields

        /// <summary>
        /// Starts false, so the IsOn = true in the constructor is a real change and marks the body
        /// dirty.
        /// </summary>
        private bool _isState;
        private readonly PillPanel _thumbPanel;
        private readonly PillPanel _barPanel;
        private readonly LabelPanel _onLabel;
        private readonly LabelPanel _offLabel;

        /// <summary>
        /// -1 keeps the thumb square; a positive value smaller than the body width replaces the
        /// thumb width.
        /// </summary>
        private int _thumbWidth = -1;
        #endregion

        public SwitchBody()
        {
            _onLabel = new LabelPanel();
            _onLabel.Style = new Style(_onLabel) { Name = "OnLabel", Margins = (Thickness)1 };
            _offLabel = new LabelPanel();
            _offLabel.Style = new Style(_offLabel) { Name = "OffLabel", Margins = (Thickness)1 };
            _thumbPanel = new PillPanel();
            _thumbPanel.HitTestable = true;
            _thumbPanel.Style = new Style(_thumbPanel);
            _thumbPanel.Style.Name = "Thumb";
            _barPanel = new PillPanel();
            _barPanel.Style = new Style(_barPanel);
            _barPanel.Style.Name = "Bar";

            // The bar is added first, then the thumb and both in-bar labels.
            Children.Add(_barPanel);
            Children.Add(_thumbPanel);
            Children.Add(_onLabel);
            Children.Add(_offLabel);
            HitTestable = true;
            IsOn = true;
        }

        #region Public Properties

        public PillPanel Thumb
        {
            get { return _thumbPanel; }
        }

        public PillPanel Bar
        {
            get { return _barPanel; }
        }

        public LabelPanel OnLabel
        {
            get { return _onLabel; }
        }

        public LabelPanel OffLabel
        {
            get { return _offLabel; }
        }

        public int ThumbMaxWidth
        {
            get { return _thumbWidth; }
            set
            {
                if (_thumbWidth != value)
                {
                    _thumbWidth = value;
                    SetDirty();
                }
            }
        }

        public bool IsOn
        {
            get { return _isState; }
            set
            {
                if (_isState != value)
                {
                    _isState = value;
                    SetDirty();
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows or hides both in-bar labels together.
        /// </summary>
        public void SetLabelsVisible(bool inside)
        {
            _onLabel.Visible = inside;
            _offLabel.Visible = inside;
        }

        #region Overlies
        /// <summary>
        /// Layout this element using Graphics
        /// </summary>
        /// <param name="g">The graphics object for creating brushes etc.</param>
        public override void Layout(Graphics g)
        {
            // Skips relayout unless something has marked the body dirty.
            if (IsDirty)
            {
                LayoutChildren(g);
                SetDirty(false);
            }
        }

        /// <summary>
        /// Layout the children in the new bounds
        /// </summary>
        /// <param name="g"></param>
        protected override void LayoutChildren(Graphics g)
        {
            Rectangle r = ContentBounds;

            Rectangle rThumb = r;
            // The thumb is a square as tall as the content, narrowed if the content is even
            // narrower. ThumbMaxWidth replaces that width when set and smaller than the content
            // width.
            rThumb.Width = Math.Min(rThumb.Height, rThumb.Width);
            if (_thumbWidth > 0 && r.Width > _thumbWidth)
                rThumb.Width = _thumbWidth;

            int newy = r.Y + (r.Height - rThumb.Height) / 2;

            Rectangle rBar = r;
            // Each in-bar label spans the bar rectangle deflated by the bar style, minus the thumb
            // width, i.e. the free part of the bar beside the thumb.
            Rectangle rOnLabel = _barPanel.Style.Deflate(r);
            rOnLabel.Width = rBar.Width - rThumb.Width;
            Rectangle rOffLabel = rOnLabel;

            // The current state's label sits beside the thumb and the other is moved fully outside
            // the bar. Example, left-to-right, content (0,0,60,20): thumb 20 wide, labels 40. When
            // on, the thumb is at X 40, the on-label keeps its deflated position and the off-label
            // starts at X 60. When off, the thumb is at X 0, the off-label at 20 minus the bar's
            // right border, the on-label at X -40. Right-to-left mirrors this.
            if (RightToLeft)
            {
                if (_isState)
                {
                    rThumb.Location = new Point(rThumb.X, newy);
                    rOnLabel.Location = new Point(rThumb.Width - _barPanel.Style.Border.Right, rOnLabel.Y);
                    rOffLabel.Location = new Point(-rOffLabel.Width, rOffLabel.Y);
                }
                else
                {
                    rThumb.Location = new Point(r.Right - rThumb.Width, newy);
                    rOnLabel.Location = new Point(r.Right, rOnLabel.Y);
                }
            }
            else
            {
                if (_isState)
                {
                    rThumb.Location = new Point(r.Right - rThumb.Width, newy);
                    rOffLabel.Location = new Point(r.Right, rOffLabel.Y);
                }
                else
                {
                    rThumb.Location = new Point(rThumb.X, newy);
                    rOffLabel.Location = new Point(rThumb.Width - _barPanel.Style.Border.Right, rOffLabel.Y);
                    rOnLabel.Location = new Point(-rOnLabel.Width, rOnLabel.Y);
                }
            }
            
            // The bar always takes the full content rectangle; only the thumb and labels move with
            // the state.
            _thumbPanel.SetBounds(g, rThumb);
            _barPanel.SetBounds(g, rBar);
            _onLabel.SetBounds(g, rOnLabel);
            _offLabel.SetBounds(g, rOffLabel);
            SetDirty(false);
        }

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            ElementDisposer.Dispose(this);
            Style?.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// Used for both the bar and the thumb; when its style asks for an ellipse, it paints a rounded
    /// pill instead of the default rendering.
    /// </summary>
    private class PillPanel : BasePanel
    {
        /// <summary>
        /// Render this element.
        /// </summary>
        /// <param name="g">The Graphics object used for painting.</param>
        /// <param name="clipRect">The rect to paint in.</param>
        public override void RenderContent(Graphics g, Rectangle clipRect) // in children coordinates.
        {
            if (RenderStyle.Ellipse)
                RenderStyleProgress(RenderStyle, g, null, clipRect);
            else
                base.RenderContent(g, clipRect);
        }

        #region Progress

        /// <summary>
        /// Paints a stadium shape from the dynamic style, using the frozen one if present or else
        /// building one and filling it through UpdateStyle. Nothing is drawn when the style has no
        /// owner.
        /// </summary>
        private void RenderStyleProgress(C1.Framework.Style s, Graphics g, object text, Rectangle clr)
        {
            DynamicStyle ds = null;
            if (s.Owner != null)
            {
                ds = s.FrozenDS;
                if (ds == null)
                {
                    ds = new DynamicStyle(s);
                    UpdateStyle(ds, this);
                }
            }
            if (ds == null)
                return;

            // Prepare
            Thickness m = s.MarginsRtl;
            clr = m.Deflate(clr);
            Thickness b = ds != null ? ds.Border : s.Border;
            // Shrinks by one pixel so the right and bottom border lines stay inside the rectangle.
            clr.Width -= 1;      // adjust right and bottom border lines
            clr.Height -= 1;

            // The caller's smoothing mode is saved and restored on both exits. The border width
            // comes from the left border alone, and widths over 1 pull the path in by half that
            // width, so the stroke centered on the path stays inside.
            SmoothingMode sm = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Calc border width
            int bw = Math.Max(b.Left, 0);

            // Deflate by border width
            if (bw > 1)
                clr.Inflate(-bw / 2, -bw / 2);

            // A box taller than it is wide becomes a vertically centered square, so the ends are
            // always semicircles.
            if (clr.Height > clr.Width)
            {
                clr.Y += (clr.Height - clr.Width) / 2;
                clr.Height = clr.Width;
            }

            // Example: a 60 x 20 box gives 20-pixel end circles; the straight edges run from X+10
            // to Right-10, and each arc fills a 20 x 20 square at its end.
            int circleDimension = clr.Height;
            int halfCircleDimension = circleDimension / 2;

            Point point1 = new Point(clr.X + halfCircleDimension, clr.Y);
            Point point2 = new Point(clr.Right - halfCircleDimension, clr.Y);
            Point point4 = new Point(clr.X + halfCircleDimension, clr.Bottom);
            Point point6 = new Point(clr.Right - halfCircleDimension, clr.Bottom);

            // Checked after the points are built; an empty box draws nothing.
            if (clr.Width <= 0 || clr.Height <= 0)
            {
                g.SmoothingMode = sm;
                return;
            }

            // prepare graphics path
            using (GraphicsPath gp = new GraphicsPath())
            {
                // Path order: top edge left to right, right half-circle from 270° sweeping 180°
                // down, bottom edge right to left, then left half-circle from 90° sweeping back up
                // to the top.
                gp.AddLine(point1, point2);
                gp.AddArc(new Rectangle(new Point(clr.Right - circleDimension, clr.Y), new Size(circleDimension, circleDimension)), 270, 180);
                gp.AddLine(point6, point4);
                gp.AddArc(new Rectangle(clr.Location, new Size(circleDimension, circleDimension)), 90, 180);

                // fill background
                IBrushProvider b1 = ds.BackBrushProvider;
                if (b1 != null)
                {
                    Brush br = b1.GetBrush(clr);
                    if (br != null)
                    {
                        g.FillPath(br, gp);
                    }

                    // The brush is disposed only when the provider's DisposeBrushAfterUse flag is
                    // set.
                    if (br != null && b1.DisposeBrushAfterUse)
                    {
                        br.Dispose();
                    }
                }
                // draw border
                if (bw > 0 && ds.BorderBrush != null)
                {
                    // The border is stroked only when there is a border width and a border brush,
                    // with the pen as wide as the left border.
                    using (Pen p = new Pen(ds.BorderBrush, bw))
                    {
                        g.DrawPath(p, gp);
                    }
                }
            }

            // reset the things
            g.SmoothingMode = sm;
        }
        #endregion

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            ElementDisposer.Dispose(this);
            Style?.Dispose();
        }
    }
    #endregion
}
#endregion
