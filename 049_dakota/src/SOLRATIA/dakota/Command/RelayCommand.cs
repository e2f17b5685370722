/*
 * Wraps delegates as an ICommand: Execute passes the parameter to the stored action, and
 * CanExecute asks the optional predicate, answering true when none was given. Listeners hear of a
 * change only when a caller invokes RaiseCanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Solratia.dakota.Command
{
    public class RelayCommand : ICommand
    {
        internal readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A missing action fails at construction, so Execute needs no null check.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
