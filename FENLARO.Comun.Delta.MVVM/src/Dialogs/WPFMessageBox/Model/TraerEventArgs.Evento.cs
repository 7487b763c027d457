/*
 * Generic event data carrying the originating view model and a parameter of any type, with a
 * matching handler delegate.
 */
using System;

using Fenlaro.Comun.Delta.MVVM.ViewModel;




namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model
{
    #region Event arguments

    public partial class TraerEventArgs<TTraerParam> : EventArgs
    {
        public TraerEventArgs(ViewModelBase sender, TTraerParam traerParam)
        {
            this.Sender = sender;
            this.TraerParam = traerParam;
        }

        public ViewModelBase Sender { get; private set; }

        /// <summary>
        /// Publicly settable, unlike Sender, so handlers can replace the parameter.
        /// </summary>
        public TTraerParam TraerParam { get; set;}

    }

    #endregion

    #region Event delegates

    public delegate void TraerEventHandler<TTraerParam>(object sender, TraerEventArgs<TTraerParam> e);

    #endregion
}
