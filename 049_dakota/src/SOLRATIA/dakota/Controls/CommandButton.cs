/*
 * Lets a WinForms button drive an ICommand. Assigning Command subscribes to its CanExecuteChanged
 * event and copies CanExecute into Enabled, and a click runs the command only if it still allows
 * it. Every call passes null as the parameter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;

namespace Solratia.dakota.Controls
{
    [DesignerCategory("")]
    public class CommandButton : Button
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
                // Reassigning the same command returns here, so the handler is never subscribed
                // twice.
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
                // Detaching the old command first keeps it from toggling Enabled after being
                // replaced.
                command.CanExecuteChanged -= CommandOnCanExecuteChanged;
            }

            command = value;

            // Setting null leaves Enabled at its last value.
            if (command != null)
            {
                Enabled = value.CanExecute(null);
                command.CanExecuteChanged += CommandOnCanExecuteChanged;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // CanExecute is asked again because it may have changed without the event being
            // raised.
            if(command != null && command.CanExecute(null))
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
