/*
 * Shows a message to the user, using a C1TaskDialog when the platform supports it and falling back
 * to the Windows Forms MessageBox when it does not or when the task dialog throws. Every public
 * overload funnels into the private Show, which fills in defaults for owner, icon, buttons,
 * default button and the six custom texts. For each button set other than plain OK, Show creates
 * custom buttons in SetzeCustomButtons, marks one as default in SetzeDefaultButton, and after the
 * dialog closes maps the clicked button back to a DialogResult in ErmittleTaskdialogResult. The
 * three helpers share state through the static fields, so they must run in that order within one
 * call.
 */
namespace SOLRATIA.dakota
{
    using C1.Win.C1Win7Pack;
    using System.Windows.Forms;

    public static class MsgBox
    {
        /// <summary>
        /// Custom buttons of the most recent dialog. Each call replaces only the fields its button
        /// set needs and leaves the rest from earlier calls. The result lookup compares by
        /// reference, so it only matches instances added to the dialog just shown.
        /// </summary>
        private static C1CustomButton _okButton;
        private static C1CustomButton _abortButton;
        private static C1CustomButton _ignoreButton;
        private static C1CustomButton _yesButton;
        private static C1CustomButton _noButton;
        private static C1CustomButton _cancelButton;
        private static C1CustomButton _retryButton;
        /// <summary>
        /// Button set of the call in progress. All three helpers read this field rather than taking
        /// it as a parameter, so Show assigns it before calling any of them.
        /// </summary>
        private static MessageBoxButtons _messageBoxButtons;

        /// <summary>
        /// Uses no owner, no MessageBoxIcon, OK only, and the first button as default. msgBoxText
        /// is shown only by the fallback MessageBox; the task dialog shows mainInstruction and
        /// content under caption as window title.
        /// </summary>
        public static DialogResult Show(string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            return Show(null, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// messageBoxIcon reaches only the fallback MessageBox; the task dialog always uses
        /// mainCommonIcon instead.
        /// </summary>
        public static DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            return Show(null, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// With an owner, both the task dialog and the fallback MessageBox are shown for that
        /// window; the task dialog is centered on it.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Lets the caller pick the button set; the first button stays the default.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons messageBoxButtons)
        {
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, messageBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// The default button counts in display order, so Button2 on YesNo selects No.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons messageBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public static DialogResult Show(IWin32Window owner, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
        /// <summary>
        /// All overloads pass empty strings for the three button texts and notes, so the custom
        /// buttons get their built-in labels and empty notes.
        /// </summary>
        private static DialogResult Show(IWin32Window owner, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton, string button1Text, string button1Note, string button2Text, string button2Note, string button3Text, string button3Note)
        {
            Cursor current = Cursor.Current;
            // Switches to the normal arrow so that a wait cursor set by the caller is not shown
            // over the dialog.
            Cursor.Current = Cursors.Default;
            // Assigned before SetzeCustomButtons and SetzeDefaultButton, which both read it.
            _messageBoxButtons = messageBoxButtons;
            if (C1TaskDialog.IsPlatformSupported)
            {
                C1TaskDialog taskDialog = new C1TaskDialog();
                taskDialog.MainCommonIcon = mainCommonIcon;
                taskDialog.WindowTitle = caption;
                taskDialog.MainInstruction = mainInstruction;
                taskDialog.Content = content;
                // Only plain OK uses the built-in common button. Every other set gets no common
                // buttons, so only the custom ones added next appear. For example, YesNo gives
                // CommonButtons None plus custom Yes and No.
                taskDialog.CommonButtons = (messageBoxButtons != MessageBoxButtons.OK) ? TaskDialogCommonButtons.None : TaskDialogCommonButtons.OK;
                taskDialog.StartPosition = TaskDialogStartPosition.CenterParent;
                SetzeCustomButtons(ref taskDialog, button1Text, button1Note, button2Text, button2Note, button3Text, button3Note);
                // Must follow SetzeCustomButtons, because it passes the button instances created
                // there.
                SetzeDefaultButton(ref taskDialog, messageBoxDefaultButton);
                // Any exception from showing the task dialog or from reading its result is
                // swallowed. Control then drops to the MessageBox branches, so the user still sees
                // the message.
                try
                {
                    if (owner != null)
                    {
                        taskDialog.Show(owner);
                    }
                    else
                    {
                        taskDialog.Show(true);
                    }
                    // Mapped right after the dialog closes, while the static fields still hold
                    // this dialog's buttons.
                    return ErmittleTaskdialogResult(taskDialog);
                }
                catch
                {
                }
            }
            // The fallback chooses among four MessageBox.Show overloads by whether there is an
            // owner and an icon. Without an icon, messageBoxDefaultButton is not passed, so the
            // first button is the default.
            if (owner == null && messageBoxIcon == MessageBoxIcon.None)
            {
                return MessageBox.Show(msgBoxText, caption, messageBoxButtons);
            }
            if (owner == null && messageBoxIcon != MessageBoxIcon.None)
            {
                return MessageBox.Show(msgBoxText, caption, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            }
            if (owner != null && messageBoxIcon == MessageBoxIcon.None)
            {
                return MessageBox.Show(owner, msgBoxText, caption, messageBoxButtons);
            }
            if (owner != null && messageBoxIcon != MessageBoxIcon.None)
            {
                return MessageBox.Show(owner, msgBoxText, caption, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            }
            Cursor.Current = current;
            return DialogResult.OK;
        }

        /// <summary>
        /// Adds the buttons in the order MessageBox would show them. A label falls back to its
        /// built-in text when the caller text it checks is empty. Examples: OKCancel adds OK in the
        /// first block and Cancel in the last, YesNoCancel adds Yes, No and then Cancel,
        /// RetryCancel adds Retry and then Cancel. Plain OK adds nothing and relies on the common
        /// OK button.
        /// </summary>
        private static void SetzeCustomButtons(ref C1TaskDialog taskDialog, string button1Text, string button1Note, string button2Text, string button2Note, string button3Text, string button3Note)
        {
            if (_messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                _okButton = new C1CustomButton
                {
                    ID = 60,
                    Text = (!string.IsNullOrEmpty(button1Text) ? button1Text : "OK"),
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(_okButton);
            }
            if (_messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                _abortButton = new C1CustomButton
                {
                    ID = 70,
                    Text = (!string.IsNullOrEmpty(button1Text) ? button1Text : "&Abbrechen"),
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(_abortButton);
                _retryButton = new C1CustomButton
                {
                    ID = 80,
                    Text = (!string.IsNullOrEmpty(button1Text) ? button2Text : "&Wiederholen"),
                    Note = button2Note
                };
                taskDialog.CustomButtons.Add(_retryButton);
                _ignoreButton = new C1CustomButton
                {
                    ID = 90,
                    Text = (!string.IsNullOrEmpty(button3Text) ? button1Text : "&Ignorieren"),
                    Note = button3Note
                };
                taskDialog.CustomButtons.Add(_ignoreButton);
            }
            if (_messageBoxButtons == MessageBoxButtons.YesNo || _messageBoxButtons == MessageBoxButtons.YesNoCancel)
            {
                _yesButton = new C1CustomButton
                {
                    ID = 100,
                    Text = (!string.IsNullOrEmpty(button1Text) ? button1Text : "&Ja"),
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(_yesButton);
                _noButton = new C1CustomButton
                {
                    ID = 110,
                    Text = (!string.IsNullOrEmpty(button2Text) ? button1Text : "&Nein"),
                    Note = button2Note
                };
                taskDialog.CustomButtons.Add(_noButton);
            }
            if (_messageBoxButtons == MessageBoxButtons.RetryCancel)
            {
                _retryButton = new C1CustomButton
                {
                    ID = 80,
                    Text = (!string.IsNullOrEmpty(button1Text) ? button1Text : "&Wiederholen"),
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(_retryButton);
            }
            // This block is shared by three button sets and runs last, so Cancel always follows
            // the OK, Retry or Yes/No buttons added above.
            if (_messageBoxButtons == MessageBoxButtons.YesNoCancel || _messageBoxButtons == MessageBoxButtons.RetryCancel || _messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                _cancelButton = new C1CustomButton
                {
                    ID = 120,
                    Text = (!string.IsNullOrEmpty(button3Text) ? button1Text : "&Abbrechen"),
                    Note = button3Note
                };
                taskDialog.CustomButtons.Add(_cancelButton);
            }
        }

        /// <summary>
        /// Maps MessageBoxDefaultButton to the matching custom button in display order. Example:
        /// YesNoCancel with Button3 fails the Button1 and Button2 checks in the Yes/No block and
        /// matches only the final check, so Cancel becomes the default. A default with no matching
        /// button, such as Button3 with YesNo, sets nothing. Plain OK also sets nothing.
        /// </summary>
        private static void SetzeDefaultButton(ref C1TaskDialog taskDialog, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            if (_messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(_okButton);
                }
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(_cancelButton);
                }
            }
            if (_messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(_abortButton);
                }
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(_retryButton);
                }
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button3)
                {
                    taskDialog.SetDefaultButton(_ignoreButton);
                }
            }
            if (_messageBoxButtons == MessageBoxButtons.YesNo || _messageBoxButtons == MessageBoxButtons.YesNoCancel)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(_yesButton);
                }
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(_noButton);
                }
            }
            // Handled outside the Yes/No block because only YesNoCancel has a third button there.
            if (_messageBoxButtons == MessageBoxButtons.YesNoCancel && messageBoxDefaultButton == MessageBoxDefaultButton.Button3)
            {
                taskDialog.SetDefaultButton(_cancelButton);
            }
        }

        /// <summary>
        /// Compares the clicked custom button by reference with the stored fields. A field left
        /// over from an earlier call cannot match, because its button was never added to this
        /// dialog.
        /// </summary>
        private static DialogResult ErmittleTaskdialogResult(C1TaskDialog taskDialog)
        {
            if (taskDialog.ClickedCustomButton != null)
            {
                if (taskDialog.ClickedCustomButton == _okButton)
                {
                    return DialogResult.OK;
                }
                if (taskDialog.ClickedCustomButton == _abortButton)
                {
                    return DialogResult.Abort;
                }
                if (taskDialog.ClickedCustomButton == _ignoreButton)
                {
                    return DialogResult.Ignore;
                }
                if (taskDialog.ClickedCustomButton == _yesButton)
                {
                    return DialogResult.Yes;
                }
                if (taskDialog.ClickedCustomButton == _noButton)
                {
                    return DialogResult.No;
                }
                if (taskDialog.ClickedCustomButton == _cancelButton)
                {
                    return DialogResult.Cancel;
                }
                if (taskDialog.ClickedCustomButton == _retryButton)
                {
                    return DialogResult.Retry;
                }
            }
            // Reached when no custom button was clicked, for example when the dialog was closed
            // some other way. With custom buttons present, the result is Cancel for OKCancel and
            // YesNoCancel, No for YesNo, Abort for AbortRetryIgnore, and OK for any other set,
            // including RetryCancel.
            if (taskDialog.CustomButtons != null && taskDialog.CustomButtons.Count > 0)
            {
                switch (_messageBoxButtons)
                {
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.YesNoCancel:
                        return DialogResult.Cancel;
                    case MessageBoxButtons.YesNo:
                        return DialogResult.No;
                    case MessageBoxButtons.AbortRetryIgnore:
                        return DialogResult.Abort;
                    default:
                        return DialogResult.OK;
                }
            }
            // A plain OK dialog has no custom buttons, so it ends here with OK.
            return DialogResult.OK;
        }
    }
}
