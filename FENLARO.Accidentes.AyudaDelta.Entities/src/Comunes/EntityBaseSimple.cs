/*
 * Gives lightweight entities change notification and a shallow copy, without the edit state, audit
 * fields and validation that EntityBase adds.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable()]
    [DataContract]
    public abstract class EntityBaseSimple : INotifyPropertyChanged, ICloneable
    {
        #region Implementación INotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Implementación de ICloneable

        /// <summary>
        /// Copia Shallow del objeto
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies reference fields as references, so the clone shares nested
            // objects with the original, and the PropertyChanged delegate field is copied too.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
