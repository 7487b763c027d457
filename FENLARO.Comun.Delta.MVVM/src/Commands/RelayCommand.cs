/*
 * Adapts a parameterless delegate to WPF's ICommand. The required action runs on Execute. An
 * optional predicate decides CanExecute, which is always true when no predicate is given.
 * Availability is re-queried through CommandManager's global RequerySuggested event, not through
 * notifications raised by each instance.
 */
using System;
using System.Windows.Input;

namespace Fenlaro.Comun.Delta.MVVM.Commands
{
    public class RelayCommand : ICommand
    {
        #region Constructors
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion

        #region ICommand Members
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Handlers are attached only when a predicate exists. Without one, CanExecute can
                // never change, so the UI never needs to re-query.
                if (this.canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (this.canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// InvalidateRequerySuggested asks WPF to re-query every command hooked to
        /// RequerySuggested, not just this one.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null ? true : this.canExecute();
        }

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        public void Execute(object parameter)
        {
            this.execute();
        }
        #endregion

        #region Data
        private readonly Action execute;
        private readonly Func<bool> canExecute;
        #endregion
    }
}
