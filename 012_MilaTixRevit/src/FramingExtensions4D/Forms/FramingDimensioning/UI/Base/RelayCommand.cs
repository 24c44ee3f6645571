/*
 * Wraps a pair of delegates as a WPF ICommand. Execute passes the parameter to the action, and
 * CanExecute asks the predicate, or answers true when there is none. Bound controls re-query only
 * when OnCanExecuteChanged is called by hand.
 */
using System;
using System.Windows.Input;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        public void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
