/*
 * Stand-in for the MVVM toolkit (not the real one): commands that run a delegate, allowed by an
 * optional check.
 */
using System;
using System.Windows.Input;

namespace WaiMvvmToolkit.Commands
{
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action i_Execute, Func<bool> i_CanExecute = null)
            : base(i_P => i_Execute(), i_CanExecute == null ? (Func<object, bool>)null : i_P => i_CanExecute())
        {
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public RelayCommand(Action<T> i_Execute, Func<T, bool> i_CanExecute = null)
        {
            _execute = i_Execute;
            _canExecute = i_CanExecute;
        }

        /// <summary>
        /// Raised by RaiseCanExecuteChanged and, as WPF's own commands are, whenever WPF requeries.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object i_Parameter)
        {
            return _canExecute == null || _canExecute(i_Parameter is T parameter ? parameter : default(T));
        }

        public void Execute(object i_Parameter)
        {
            _execute(i_Parameter is T parameter ? parameter : default(T));
        }

        public void RaiseCanExecuteChanged()
        {
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
