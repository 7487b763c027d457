/*
 * Menu entry that pairs a display name with the command it runs. It passes null for all three base
 * services, and the constructor rejects a null command with ArgumentNullException but accepts a
 * null name.
 */
using System;
using System.Windows.Input;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    public class MenuViewModel : ViewModelBase
    {
        #region Constructor
        public MenuViewModel(string displayName, ICommand command)
            : base(null, null, null)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            this.DisplayName = displayName;

            this.Command = command;
        }
        #endregion
        #region Propiedades públicas
        public ICommand Command { get; private set; }
        #endregion
    }
}
