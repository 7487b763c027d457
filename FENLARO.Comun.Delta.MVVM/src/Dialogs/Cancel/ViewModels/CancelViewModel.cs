/*
 * View model whose one command raises the Cancel event, letting a cancel dialog notify whoever
 * subscribed.
 */
using System;

using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.ViewModel;


namespace Fenlaro.Comun.Delta.MVVM.Dialogs.Cancel.ViewModels
{
    public class CancelViewModel : ViewModelBase
    {
        #region Fields

        #endregion

        #region Constructors

        public CancelViewModel()
            : base(null, null, null)
        {
        }

        #endregion

        #region Methods

        protected virtual void RaiseCancel()
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        public event EventHandler Cancel;

        #endregion

        #region Properties

        private RelayCommand cancelCommand;

        /// <summary>
        /// Created on first read and reused afterwards; executing it calls RaiseCancel, which fires
        /// Cancel with EventArgs.Empty only when a handler is attached.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(this.RaiseCancel);
                }
                return this.cancelCommand;
            }
        }

        #endregion
    }
}
