/*
 * Works like the parameterless relay command, but the bound command parameter is cast to T before
 * it is passed to the action and to the optional predicate. Without a predicate, CanExecute
 * returns true and no RequerySuggested handlers are attached, so such a command is always enabled.
 */
using System;
using System.Windows.Input;

namespace Fenlaro.Comun.Delta.MVVM.Commands
{
    public class RelayCommandGeneric<T> : ICommand
    {
        #region Constructors
        public RelayCommandGeneric(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommandGeneric(Action<T> execute, Predicate<T> canExecute)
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
        /// Invalidates every command in the application through CommandManager, not only this
        /// instance.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The parameter must be castable to T. An incompatible object throws InvalidCastException,
        /// and null throws when T is a non-nullable value type.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return this.canExecute == null ? true : this.canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            this.execute((T)parameter);
        }
        #endregion

        #region Data

        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        #endregion

    }
}
