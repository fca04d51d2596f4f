/*
 * Wraps a typed action as an ICommand that can always execute; Execute passes its parameter on as
 * T.
 */
using System;
using System.Windows.Input;

namespace Soltemex.CHomeVisualEditor
{
    public class DelegateCommand<T> : ICommand
        where T : class
    {
        private Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        { _execute = execute; }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) { return true; }
        /// <summary>
        /// A parameter that is not a T reaches the action as null. With no action set, nothing
        /// runs.
        /// </summary>
        public void Execute(object parameter) { if (null != _execute) _execute(parameter as T); }

        /// <summary>
        /// Lets derived commands raise CanExecuteChanged; nothing in this class calls it.
        /// </summary>
        protected void OnCanExecuteChanged()
        {
            if (null != CanExecuteChanged)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
