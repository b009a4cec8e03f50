/*
 * Wraps a parameterless action as a WPF ICommand. The command parameter is ignored by both Execute
 * and CanExecute, and executability comes from an optional predicate. Callers invoke
 * RaiseCanExecuteChanged when the predicate's answer may have changed, so that bound controls
 * query CanExecute again.
 */
using System;
using System.Windows.Input;

namespace PipeCAD.Helpers
{
    public class DelegateCommand : ICommand
    {
        #region Attributes

        private readonly Action _command;
        private readonly Func<bool> _canExecute;

        #endregion Attributes
        
        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A null action is rejected at once. A null predicate means the command can always
        /// execute.
        /// </summary>
        public DelegateCommand(Action command, Func<bool> canExecute = null)
        {
            if(command == null)
            {
                throw new ArgumentNullException();
            }
            _canExecute = canExecute;
            _command = command;
        }

        public void Execute(object parameter)
        {
            _command();
        }

        public bool CanExecute(object parameter)
        {
            if(_canExecute == null)
            {
                return true;
            }
            return _canExecute();
        }

        public void RaiseCanExecuteChanged()
        {
            // Copying the event to a local first keeps a handler removed between the null check
            // and the call from causing a null invocation.
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion ICommand Members
    }
}
