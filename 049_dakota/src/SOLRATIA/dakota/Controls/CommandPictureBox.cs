/*
 * Makes a PictureBox a click target for an ICommand. The Command setter hooks CanExecuteChanged
 * and mirrors CanExecute(null) into Enabled, and OnClick runs the base click handling before
 * executing the command.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;

namespace Solratia.dakota.Controls
{
    [DesignerCategory("")]
    public class CommandPictureBox : PictureBox
    {
        private ICommand command;

        [DefaultValue(null)]
        [Browsable(false)]
        [Bindable(true)]
        public ICommand Command
        {
            get => command;
            set
            {
                // An identical reference returns early, which avoids a second event subscription.
                if (command == value)
                {
                    return;
                }

                SetCommand(value);
            }
        }

        private void SetCommand(ICommand value)
        {
            if (command != null)
            {
                // Unhooking the previous command stops it from changing Enabled later.
                command.CanExecuteChanged -= CommandOnCanExecuteChanged;
            }

            command = value;

            // A null command leaves Enabled unchanged.
            if (command != null)
            {
                Enabled = value.CanExecute(null);
                command.CanExecuteChanged += CommandOnCanExecuteChanged;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Base Click handlers have already run by now, and the command executes only if
            // CanExecute is still true.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void CommandOnCanExecuteChanged(object sender, EventArgs eventArgs)
        {
            if (command != null)
                Enabled = command.CanExecute(null);
        }
    }
}
