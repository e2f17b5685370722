/*
 * Shows a message either as a C1 task dialog or, when that platform support is missing or showing
 * it throws, as a standard WinForms MessageBox, and returns a DialogResult in both cases. Every
 * public Show overload fills in defaults and forwards to the private central Show. The central
 * Show stores the button set in a static field and then calls SetzeCustomButtons,
 * SetzeDefaultButton and ErmittleTaskdialogResult in that order. These three helpers share the
 * static button fields: the first creates the buttons, the second picks one as default, and the
 * third maps the clicked button back to a DialogResult.
 */
using System.Windows.Forms;
using C1.Win.C1Win7Pack;

namespace Solratia.dakota
{
    #region MsgBox

    /// <summary>
    /// MsgBox
    /// </summary>
    public static class MsgBox
    {
        #region Eigene Datenfelder

        /// <summary>
        /// Each button field holds the button created by the latest SetzeCustomButtons call for its
        /// kind; SetzeDefaultButton and ErmittleTaskdialogResult compare against these references,
        /// so they must be filled before those helpers run.
        /// </summary>
        private static C1CustomButton okButton;
        private static C1CustomButton abortButton;
        private static C1CustomButton ignoreButton;
        private static C1CustomButton yesButton;
        private static C1CustomButton noButton;
        private static C1CustomButton cancelButton;
        private static C1CustomButton retryButton;
        /// <summary>
        /// Copy of the button set from the current central Show call; all three helpers read it
        /// instead of taking it as a parameter, so it has to be assigned before SetzeCustomButtons
        /// runs.
        /// </summary>
        private static MessageBoxButtons messageBoxButtons;

        #endregion

        #region Show


        /// <summary>
        /// Anzeigen einer Meldung ohne Symbol, aber mit OK Button.
        /// </summary>
        /// <param name="msgBoxText">Anzuzeigender Text</param>
        /// <param name="caption">Titel der MessageBox</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext</param>
        /// <param name="content">weiterführende Informationen</param>
        /// <returns>Art des Schließens der MessageBox (bei Taskdialog immer DialogResult.OK)</returns>
        public static DialogResult Show(string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            // msgBoxText is only shown by the MessageBox fallback, while the task dialog shows
            // mainInstruction and content, so callers should fill both groups. Empty custom texts
            // make the buttons use their built-in German labels.
            return Show(null, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }


        /// <summary>
        /// Anzeigen einer MessageBox
        /// </summary>
        /// <param name="messageBoxIcon">Art des im MessageBox angezeigeten Symbols</param>
        /// <param name="msgBoxText">Anzuzeigender Text</param>
        /// <param name="caption">Titel der MessageBox</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext</param>
        /// <param name="content">weiterführende Informationen</param>
        /// <returns>Art des Schließens der MessageBox</returns>
        public static DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            // Same as the overload above, but with an icon for the fallback MessageBox; the task
            // dialog keeps using mainCommonIcon.
            return Show(null, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Anzeigen einer MessageBox.
        /// </summary>
        /// <param name="owner">Owner des MessageBox.</param>
        /// <param name="messageBoxIcon">Art des im MessageBox angezeigeten Symbols.</param>
        /// <param name="msgBoxText">Anzuzeigender Text.</param>
        /// <param name="caption">Titel der MessageBox.</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext.</param>
        /// <param name="content">Weiterführende Informationen.</param>
        /// <returns>Art des Schließens der MessageBox.</returns>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            // With an owner, the task dialog is shown through Show(owner), and the fallback uses
            // the MessageBox overloads that take an owner.
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Anzeigen einer MessageBox.
        /// </summary>
        /// <param name="owner">Owner des MessageBox.</param>
        /// <param name="messageBoxIcon">Art des im MessageBox angezeigeten Symbols.</param>
        /// <param name="msgBoxText">Anzuzeigender Text.</param>
        /// <param name="caption">Titel der MessageBox.</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext.</param>
        /// <param name="content">Weiterführende Informationen.</param>
        /// <param name="msgBoxButtons">Button der MessageBox.</param>
        /// <returns>Art des Schließens der MessageBox.</returns>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons msgBoxButtons)
        {
            // Any button set other than OK is built from custom buttons, so the result can be Yes,
            // No, Cancel and so on, not just OK.
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, msgBoxButtons, messageBoxIcon, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Anzeigen einer MessageBox
        /// </summary>
        /// <param name="owner">Owner des MessageBox</param>
        /// <param name="messageBoxIcon">Art des im MessageBox angezeigeten Symbols.</param>
        /// <param name="msgBoxText">Anzuzeigender Text.</param>
        /// <param name="caption">Titel der MessageBox.</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext</param>
        /// <param name="content">Weiterführende Informationen.</param>
        /// <param name="msgBoxButtons">Button der MessageBox.</param>
        /// <param name="messageBoxDefaultButton">Default Button der MessageBox.</param>
        /// <returns></returns>
        public static DialogResult Show(IWin32Window owner, MessageBoxIcon messageBoxIcon, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            // The default button is mapped to a custom button in SetzeDefaultButton; in the
            // fallback it only takes effect when an icon other than None is given.
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Anzeigen einer MeldungBox ohne Symbol, aber mit OK Button.
        /// </summary>
        /// <param name="owner">Owner des MessageBox.</param>
        /// <param name="msgBoxText">Anzuzeigender Text.</param>
        /// <param name="caption">Titel der MessageBox.</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext.</param>
        /// <param name="content">Weiterführende Informationen.</param>
        /// <returns></returns>
        public static DialogResult Show(IWin32Window owner, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content)
        {
            // Same as the first overload but with an owner window; button set OK, no MessageBox
            // icon, Button1 as default.
            return Show(owner, msgBoxText, caption, mainCommonIcon, mainInstruction, content, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        #endregion

        #region Private Methoden

        #region Show (Zentrale Show)

        /// <summary>
        /// Anzeigen einer Taskdialog-MessageBox.
        /// </summary>
        /// <param name="owner">Owner des MessageBox.</param>
        /// <param name="msgBoxText">Anzuzeigender Text.</param>
        /// <param name="caption">Titel der MessageBox.</param>
        /// <param name="mainCommonIcon">Informations- bzw. Fehlersymbol des Taskdialogs.</param>
        /// <param name="mainInstruction">Hinweistext.</param>
        /// <param name="content">Weiterführende Informationen.</param>
        /// <param name="msgBoxButtons">Button der MessageBox.</param>
        /// <param name="messageBoxIcon">Art des im MessageBox angezeigeten Symbols.</param>
        /// <param name="messageBoxDefaultButton">Default Button der MessageBox.</param>
        /// <param name="button1Text">Text des CustomButton 1.</param>
        /// <param name="button1Note">Anmerkung des CustomButton 1.</param>
        /// <param name="button2Text">Text des CustomButton 2.</param>
        /// <param name="button2Note">Anmerkung des CustomButton 2.</param>
        /// <param name="button3Text">Text des CustomButton 3.</param>
        /// <param name="button3Note">Anmerkung des CustomButton 3.</param>
        /// <returns>Instanz des Dialog-Results. Bei Taskdialog-MessageBox ist dies nur DialogResult.OK.</returns>
        private static DialogResult Show(IWin32Window owner, string msgBoxText, string caption, TaskDialogCommonIcon mainCommonIcon, string mainInstruction, string content, MessageBoxButtons msgBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton, string button1Text, string button1Note, string button2Text, string button2Note, string button3Text, string button3Note)
        {
            // Stores the current cursor and switches to the default arrow, so a wait cursor set by
            // the caller is not shown over the dialog.
            var aktCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // Must be assigned before SetzeCustomButtons and SetzeDefaultButton, because both read
            // this static field rather than the parameter.
            messageBoxButtons = msgBoxButtons;

            // If this is false, the task dialog block is skipped entirely and a standard
            // MessageBox is shown instead.
            if (C1TaskDialog.IsPlatformSupported)
            {
                // Only the plain OK set uses the dialog's own OK button; any other set gets
                // CommonButtons.None and relies fully on the custom buttons added next. For
                // example, YesNoCancel yields three custom buttons and no common ones.
                var taskDialog = new C1TaskDialog
                {
                    MainCommonIcon = mainCommonIcon,
                    WindowTitle = caption,
                    MainInstruction = mainInstruction,
                    Content = content,
                    CommonButtons = msgBoxButtons != MessageBoxButtons.OK ? TaskDialogCommonButtons.None : TaskDialogCommonButtons.OK,
                    StartPosition = TaskDialogStartPosition.CenterParent
                };

                // Custombutton Instanzen bilden und dem C1TaskDialog hinzufügen.
                SetzeCustomButtons(ref taskDialog, button1Text, button1Note, button2Text, button2Note, button3Text, button3Note);

                // Runs after SetzeCustomButtons because it passes the button fields that call has
                // just created to SetDefaultButton.
                SetzeDefaultButton(ref taskDialog, messageBoxDefaultButton);

                try
                {
                    // With an owner the dialog is shown through Show(owner); otherwise the boolean
                    // overload is used.
                    if (owner != null)
                    {
                        taskDialog.Show(owner);
                    }
                    else
                    {
                        taskDialog.Show(true);
                    }

                    // Show returns once the dialog is closed, and the clicked button is then
                    // converted. Any exception from showing or converting is swallowed by the
                    // catch below, and control falls through to the MessageBox path.
                    return ErmittleTaskdialogResult(taskDialog);
                }
                catch
                {
                    // Wenn es "knallt", dann werden wir nachher eine normale MessageBox anzeigen
                }
            }

            // Fallback path: picks the MessageBox.Show overload from whether an owner and an icon
            // are given. With neither, only the text, caption and buttons are passed, so the
            // default button is not applied.
            if (owner == null && messageBoxIcon == MessageBoxIcon.None)
            {
                return MessageBox.Show(msgBoxText, caption, msgBoxButtons);
            }

            // No owner but a real icon: the icon and the default button both reach
            // MessageBox.Show.
            if (owner == null)
            {
                return MessageBox.Show(msgBoxText, caption, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            }

            // Owner without an icon uses the four-argument overload, which again takes no default
            // button.
            if (messageBoxIcon == MessageBoxIcon.None)
            {
                return MessageBox.Show(owner, msgBoxText, caption, msgBoxButtons);
            }

            // Puts back the cursor saved at entry before the final overload, which passes the
            // owner, icon and default button.
            System.Windows.Forms.Cursor.Current = aktCursor;
            return MessageBox.Show(owner, msgBoxText, caption, msgBoxButtons, messageBoxIcon, messageBoxDefaultButton);
        }

        #endregion

        #region SetzeCustomButtons

        /// <summary>
        /// Creates the custom buttons for the current button set in the order the matching
        /// MessageBox would show them, and adds each one to the dialog. It also stores each button
        /// in its static field. For OKCancel, for example, OK (ID 60) is added first and Cancel (ID
        /// 120) last in the shared cancel block at the end. Button kinds that are not part of the
        /// set keep whatever their fields held before. With the empty texts passed by the public
        /// overloads, every button uses its built-in label and a null or empty note.
        /// </summary>
        private static void SetzeCustomButtons(ref C1TaskDialog taskDialog, string button1Text, string button1Note, string button2Text, string button2Note, string button3Text, string button3Note)
        {
            // OKCancel gets only its OK button here; the Cancel button is added by the combined
            // block at the end of this method.
            if (messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                okButton = new C1CustomButton
                {
                    ID = 60,
                    Text = !string.IsNullOrWhiteSpace(button1Text) ? button1Text : "OK",
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(okButton);
            }

            // AbortRetryIgnore adds three buttons, with IDs 70, 80 and 90, in that order.
            if (messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                abortButton = new C1CustomButton
                {
                    ID = 70,
                    Text = !string.IsNullOrWhiteSpace(button1Text) ? button1Text : "&Abbrechen",
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(abortButton);

                retryButton = new C1CustomButton
                {
                    ID = 80,
                    Text = !string.IsNullOrWhiteSpace(button1Text) ? button2Text : "&Wiederholen",
                    Note = button2Note
                };
                taskDialog.CustomButtons.Add(retryButton);

                ignoreButton = new C1CustomButton
                {
                    ID = 90,
                    Text = !string.IsNullOrWhiteSpace(button3Text) ? button1Text : "&Ignorieren",
                    Note = button3Note
                };
                taskDialog.CustomButtons.Add(ignoreButton);
            }

            // YesNo and YesNoCancel share the Yes (100) and No (110) buttons; YesNoCancel gets its
            // Cancel button from the last block.
            if (messageBoxButtons == MessageBoxButtons.YesNo || messageBoxButtons == MessageBoxButtons.YesNoCancel)
            {
                yesButton = new C1CustomButton
                {
                    ID = 100,
                    Text = !string.IsNullOrWhiteSpace(button1Text) ? button1Text : "&Ja",
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(yesButton);

                noButton = new C1CustomButton
                {
                    ID = 110,
                    Text = !string.IsNullOrWhiteSpace(button2Text) ? button1Text : "&Nein",
                    Note = button2Note
                };
                taskDialog.CustomButtons.Add(noButton);
            }

            // The retry button here reuses ID 80 and the retryButton field from the
            // AbortRetryIgnore branch; the two branches never run in the same call, because each
            // one tests for a different button set.
            if (messageBoxButtons == MessageBoxButtons.RetryCancel)
            {
                retryButton = new C1CustomButton
                {
                    ID = 80,
                    Text = !string.IsNullOrWhiteSpace(button1Text) ? button1Text : "&Wiederholen",
                    Note = button1Note
                };
                taskDialog.CustomButtons.Add(retryButton);
            }

            // One Cancel button (ID 120) serves all three sets that end in Cancel, and it is
            // always added last so that it comes after the other buttons.
            if (messageBoxButtons == MessageBoxButtons.YesNoCancel || messageBoxButtons == MessageBoxButtons.RetryCancel || messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                cancelButton = new C1CustomButton
                {
                    ID = 120,
                    Text = !string.IsNullOrWhiteSpace(button3Text) ? button1Text : "&Abbrechen",
                    Note = button3Note
                };
                taskDialog.CustomButtons.Add(cancelButton);
            }
        }

        #endregion

        #region SetzeDefaultButton

        /// <summary>
        /// Maps the MessageBoxDefaultButton position to the custom button at that position in the
        /// current set. For example, YesNoCancel with Button3 selects cancelButton. Combinations
        /// that no branch matches make no SetDefaultButton call, for example plain OK, YesNo with
        /// Button3, or RetryCancel.
        /// </summary>
        private static void SetzeDefaultButton(ref C1TaskDialog taskDialog,
                                        MessageBoxDefaultButton messageBoxDefaultButton)
        {
            if (messageBoxButtons == MessageBoxButtons.OKCancel)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(okButton);
                }

                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(cancelButton);
                }
            }

            if (messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(abortButton);
                }

                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(retryButton);
                }

                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button3)
                {
                    taskDialog.SetDefaultButton(ignoreButton);
                }
            }

            // Button1 and Button2 resolve the same way for YesNo and YesNoCancel; the third
            // position only exists for YesNoCancel and is handled separately below.
            if (messageBoxButtons == MessageBoxButtons.YesNo ||
                messageBoxButtons == MessageBoxButtons.YesNoCancel)
            {
                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                {
                    taskDialog.SetDefaultButton(yesButton);
                }

                if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                {
                    taskDialog.SetDefaultButton(noButton);
                }
            }

            // Cancel is only the third button in YesNoCancel; for OKCancel it is the second button
            // and is handled in the first branch.
            if (messageBoxButtons == MessageBoxButtons.YesNoCancel &&
                messageBoxDefaultButton == MessageBoxDefaultButton.Button3)
            {
                taskDialog.SetDefaultButton(cancelButton);
            }
        }


        #endregion

        #region ErmittleTaskdialogResult

        /// <summary>
        /// Converts the task dialog's outcome into a DialogResult by comparing the clicked custom
        /// button by reference against the static button fields. If no custom button was clicked,
        /// the button set decides the result: the value for the set's cancelling choice is
        /// returned, matching a MessageBox that was closed without a choice.
        /// </summary>
        private static DialogResult ErmittleTaskdialogResult(C1TaskDialog taskDialog)
        {
            // ClickedCustomButton is null when the dialog was closed without pressing a custom
            // button, for example through the common OK button used for the plain OK set.
            if (taskDialog.ClickedCustomButton != null)
            {
                if (taskDialog.ClickedCustomButton == okButton)
                {
                    return DialogResult.OK;
                }

                if (taskDialog.ClickedCustomButton == abortButton)
                {
                    return DialogResult.Abort;
                }

                if (taskDialog.ClickedCustomButton == ignoreButton)
                {
                    return DialogResult.Ignore;
                }

                if (taskDialog.ClickedCustomButton == yesButton)
                {
                    return DialogResult.Yes;
                }

                if (taskDialog.ClickedCustomButton == noButton)
                {
                    return DialogResult.No;
                }

                if (taskDialog.ClickedCustomButton == cancelButton)
                {
                    return DialogResult.Cancel;
                }

                if (taskDialog.ClickedCustomButton == retryButton)
                {
                    return DialogResult.Retry;
                }
            }

            // This is reached only when custom buttons existed but none was clicked. For example,
            // OKCancel returns Cancel and YesNo returns No.
            if (taskDialog.CustomButtons != null && taskDialog.CustomButtons.Count > 0)
            {
                switch (messageBoxButtons)
                {
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.YesNoCancel:
                        return DialogResult.Cancel;
                    case MessageBoxButtons.AbortRetryIgnore:
                        return DialogResult.Abort;
                    case MessageBoxButtons.YesNo:
                        return DialogResult.No;
                }
            }

            // Reached for the plain OK set, which has no custom buttons, and for any button set
            // the switch above does not list.
            return DialogResult.OK;
        }

        #endregion

        #endregion
    }

    #endregion

}
