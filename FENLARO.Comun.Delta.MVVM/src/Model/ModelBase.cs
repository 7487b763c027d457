/*
 * Abstract, binary-serializable base for model objects that tell bound listeners when a property
 * changes and can copy themselves. Subclasses call RaisePropertyChanged from their property
 * setters. Clone makes a shallow copy; ModelUtilities.Clone is the deep-copy counterpart.
 */
namespace Fenlaro.Comun.Delta.MVVM.Model
{
    using System;
    using System.ComponentModel;

    /// <remarks>
    /// Creado : 26/03/2013 11:28:11
    /// </remarks>
    [global::System.Serializable]
    public abstract class  ModelBase : INotifyPropertyChanged, ICloneable
    {

        #region Ciclo de vida

        #region Constructores

        /// <summary>
        /// Constructor sin parámetros.
        /// </summary>
        public ModelBase()
            : base()
        {
        }

        #endregion

        #region Finalizador

        #endregion

        #endregion

        #region Propiedades

        #endregion

        #region Eventos

        /// <summary>
        /// Keeps the event's delegate field out of binary serialization, so subscribers are not
        /// serialized with the model and serialized or deep-cloned copies start with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Delegados

        #endregion

        #region Métodos públicos
        #endregion

        #region Métodos privados

        #endregion

        #region Métodos protegidos
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Reading the delegate into a local first means a subscriber leaving between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Manejadores de eventos

        #endregion

        #region Métodos estáticos públicos

        #endregion

        #region Métodos estáticos protegidos

        #endregion

        #region Métodos estáticos privados

        #endregion

        #region ICloneable Members
        /// <summary>
        /// MemberwiseClone copies fields one by one: reference-type members are shared with the
        /// original, and so is the event's handler list.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
