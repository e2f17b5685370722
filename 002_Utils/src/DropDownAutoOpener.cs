using System;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.Base;

/// <summary>
/// Opens the editor's dropdown a short delay after its control gets focus, when AutoOpen is set.
/// _fAutoDropDown blocks reopening until focus truly leaves the control and its dropdown.
/// </summary>
internal class DropDownAutoOpener : IDisposable
{
    #region private local fields

    private readonly DropDownEditor _form;
    private readonly Control _control;

    private readonly System.Windows.Forms.Timer timerMain = new System.Windows.Forms.Timer();

    private bool _wait;
    private bool _fDisposed;
    private bool _fAutoDropDown;

    #endregion

    #region constructor

    public DropDownAutoOpener(DropDownEditor form)
    {
        timerMain.Tick += new EventHandler(this.PopupMenuTimer_Tick);

        _form = form;
        ((IDropDownControlBase)_form).DropDownOpened += new EventHandler(DropDownOpened);
        _control = _form.GetControl();
        _control.GotFocus += new EventHandler(Control_GotFocus);
        _control.LostFocus += new EventHandler(Control_LostFocus);
    }

    #endregion

    #region applyAutoDropDown

    /// <summary>
    /// apply autoDropDown
    /// </summary>
    private void applyAutoDropDown()
    {
        if (_wait ||_fAutoDropDown || _fDisposed)
            return;

        timerMain.Enabled = false;
        if (_form != null)
        {
            // The delay is the system menu show delay, but never under 100 ms.
            this.timerMain.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
            this.timerMain.Enabled = true;
        }
        // Blocks re-arming while a tick is pending; the tick handler clears it.
        _wait = true;
    }

    #endregion

    #region PopupMenuTimer_Tick

    /// <summary>
    /// check if it need to autoOpen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PopupMenuTimer_Tick(object sender, EventArgs e)
    {
        // whatever happens close the timer.
        timerMain.Enabled = false;
        _wait = false;

        // check if it's time to open the dropdown.
        bool fOpenOnFocus = !_form.FormIsClosing && _form.Visible;
        Form f = _form.GetParentForm();
        if (f != null)
        {
            Control activeControl = f.ActiveControl;
            Control c = _form.GetControl();

            // Opens only if, when the timer fires, the control is still the form's active control
            // or the active control is one of its ancestors.
            fOpenOnFocus &= (activeControl == c);

            // also open when a parent of the control is the focused active control.
            if (!fOpenOnFocus && activeControl != null && activeControl.ContainsFocus)
            {
                Control parent = c?.Parent;
                // The walk stops at the form, at the top of the parent chain, or at the active
                // control.
                while (parent != f && parent != null && parent != activeControl)
                {
                    parent = parent.Parent;
                }
                fOpenOnFocus = (parent == activeControl);
            }
        }

        if (fOpenOnFocus && ((IDropDownControlBase)_form).AutoOpen && !((IDropDownControlBase)_form).DroppedDown)
        {
            ((IDropDownControlBase)_form).DroppedDown = true;
            _fAutoDropDown = true;
        }
    }

    #endregion

    #region Control_LostFocus

    /// <summary>
    /// Resets the auto-open state once the focus has left the control and its dropdown.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Control_LostFocus(object sender, EventArgs e)
    {
        // When the dropdown can take focus, focus moving into it, an internal focus move or a
        // closing editor does not count as leaving.
        if (_form.DropDownForm.Focusable)
        {
            if (!((Form)(object)_form.DropDownForm).ContainsFocus && !_form.IsClosing && !_form.DropDownForm.InternalFocusMovement)
            {
                _fAutoDropDown = false;
            }
        }
        else
        {
            _fAutoDropDown = false;
        }
    }

    #endregion

    #region Control_GotFocus

    /// <summary>
    /// Triggers the form to appear if it is not already showing.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Control_GotFocus(object sender, EventArgs e)
    {
        if (((IDropDownControlBase)_form).AutoOpen &&
            !_form.IsClosing &&
            _control.Focused)
        {
            applyAutoDropDown();
        }
    }

    #endregion

    #region DropDownOpened

    /// <summary>
    /// If the form drops down preserve the autoopen behavior.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DropDownOpened(object sender, EventArgs e)
    {
        // Also set when opened by other means, so returning focus does not reopen it.
        _fAutoDropDown = true;
    }
    #endregion

    #region dispose

    protected virtual void Dispose(bool fDisposing)
    {
        // Removing with new delegate instances works because delegates compare equal by target and
        // method.
        if (fDisposing && !_fDisposed)
        {
            ((IDropDownControlBase)_form).DropDownOpened -= new EventHandler(DropDownOpened);
            _control.GotFocus -= new EventHandler(Control_GotFocus);
            _control.LostFocus -= new EventHandler(Control_LostFocus);
            timerMain.Tick -= new EventHandler(PopupMenuTimer_Tick);
            timerMain.Dispose();
            _fDisposed = true;
        }
    }

    /// <summary>
    /// Disposing the object
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
