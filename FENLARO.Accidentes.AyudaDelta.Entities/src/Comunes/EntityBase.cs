using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.ComponentModel;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{   
    /// <summary>
    /// Base for editable entities. It records who last changed the object, when, and its logical
    /// state, raises change notifications and reports validation through IDataErrorInfo. Subclasses
    /// supply PropertyNames and GetValidationError.
    /// </summary>
    [Serializable()]
    [DataContract]
    public abstract class EntityBase : INotifyPropertyChanged,
        IDataErrorInfo, IEditableObject, ICloneable
    {
        #region Atributos
        private string usuarioModificacion;
        private DateTime fechaModificacion;
        private EstadoLogico estadoLogico;
        #endregion

        #region Constructor
        public EntityBase()
        {
            // A new instance starts as Nuevo, stamped with the current time and the part of the
            // Windows account name after the backslash (outside Windows, the system user name).
            EstadoLogico = EstadoLogico.Nuevo;
            FechaModificacion = DateTime.Now;
            UsuarioModificacion = getUserName();
        }
        #endregion

        #region Getters/Setters
        [DataMember]
        public string UsuarioModificacion
        {
            get { return usuarioModificacion; }
            set
            {
                // Equal values return early, so PropertyChanged fires only on an actual change.
                // The other setters follow the same rule.
                if (value == usuarioModificacion) return;
                usuarioModificacion = value;
                RaisePropertyChanged("UsuarioModificacion");
            }
        }

        [DataMember]
        public DateTime FechaModificacion
        {
            get { return fechaModificacion; }
            set
            {
                if (value == fechaModificacion) return;
                fechaModificacion = value;
                RaisePropertyChanged("FechaModificacion");
            }
        }

        [DataMember]
        public EstadoLogico EstadoLogico
        {
            get { return estadoLogico; }
            set
            {
                if (value == estadoLogico) return;
                estadoLogico = value;
                RaisePropertyChanged("EstadoLogico");
            }
        }
        #endregion

        #region Validación de propiedades

        /// <summary>
        /// Returns a sequence of property name strings.
        /// </summary>
        protected virtual IEnumerable<string> PropertyNames
        {
            // Null means nothing is validated, so Error returns empty and IsValid is true.
            get { return null; }
        }

        /// <summary>
        /// Returns a validation error message for the specified property.
        /// </summary>
        protected virtual string GetValidationError(String propertyName)
        {
            return String.Empty;
        }
        #endregion

        #region Eventos
        #region PropertyChanged
        /// <summary>
        /// Occurs when a property value has been changed.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Error
        /// <summary>
        /// Gets the first validation error.
        /// </summary>
        public string Error
        {
            get
            {
                if (PropertyNames != null)
                {
                    IEnumerable<string> errors = PropertyNames.Select(
                        propertyName => GetValidationError(propertyName));

                    // Messages are checked in PropertyNames order and the first non-empty one
                    // wins. With no message the result is null, which IsValid also treats as
                    // valid.
                    return errors.FirstOrDefault(error => !String.IsNullOrEmpty(error));
                }

                return String.Empty;
            }
        }
        #endregion

        #region Indexador
        /// <summary>
        /// Returns the validation error for the specified property.
        /// </summary>
        public string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }
        #endregion

        #region IsValid
        /// <summary>
        /// Gets a value indicating if the object's property values are valid.
        /// </summary>
        public bool IsValid
        {
            get { return String.IsNullOrEmpty(Error); }
        }
        #endregion

        #region ValidarPropertyChanged

        [field: NonSerialized]
        public event ValidarPropertyChangedEventHandler ValidarPropertyChanged;

        public virtual void RaiseValidarPropertyChanged(string propertyName)
        {
            // Handlers receive only the property name, without the sender.
            if (ValidarPropertyChanged != null) ValidarPropertyChanged(propertyName);
        }
        #endregion
        #endregion

        #region EditableObject

        public virtual void BeginEdit()
        {
        }

        public virtual void CancelEdit()
        {
        }

        public virtual void EndEdit()
        {
            // Inalterado and Borrado become Modificado. Nuevo and any other state are kept. The
            // time and user are restamped in every case.
            switch (this.EstadoLogico)
            {
                case EstadoLogico.Inalterado:
                case EstadoLogico.Borrado:
                    this.EstadoLogico = EstadoLogico.Modificado;
                    break;
            }
            FechaModificacion = DateTime.Now;
            UsuarioModificacion = getUserName();
        }
        #endregion

        public virtual object Clone()
        {
            // Shallow copy. Reference members and PropertyChanged subscribers are shared with the
            // original.
            return MemberwiseClone();
        }

        private static string getUserName()
        {
            // Fuera de Windows no hay identidad de Windows: se toma el usuario del sistema
            if (!OperatingSystem.IsWindows()) return Environment.UserName;
            String[] cad = WindowsIdentity.GetCurrent().Name.Split('\\');
            return cad[1];
        }
    }
}
