/*
 * Holds six serializable fields: four texts, a nullable date and an entity code. Each setter skips
 * unchanged values and raises change and validation notifications through the base class. No rule
 * is checked here: messages stored with SetPropertyError are what GetValidationError, reached
 * through GetError, returns. CamposCorrectos looks only at the entity code, and Clonar builds an
 * independent copy through the setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class Firma : EntityBase
    {
        /// <summary>
        /// Error messages keyed by property name, filled by SetPropertyError. It has no DataMember,
        /// so data contract serialization leaves it out, and Clonar does not copy it.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }


        #region Propiedades
        [DataMember]
        public String Nombre
        {
            get { return nombre; }
            set
            {
                // Setting the same string again returns early and raises no notification; every
                // setter here has this guard.
                if (value == nombre)
                    return;
                nombre = value;
                RaisePropertyChanged("Nombre");
                RaiseValidarPropertyChanged("Nombre");
            }
        }

        [DataMember]
        public String EnCalidad
        {
            get { return enCalidad; }
            set
            {
                if (value == enCalidad)
                    return;
                enCalidad = value;
                RaisePropertyChanged("EnCalidad");
                RaiseValidarPropertyChanged("EnCalidad");
            }
        }

        [DataMember]
        public String LugarExpedicion
        {
            get { return lugarExpedicion; }
            set
            {
                if (value == lugarExpedicion)
                    return;
                lugarExpedicion = value;
                RaisePropertyChanged("LugarExpedicion");
                RaiseValidarPropertyChanged("LugarExpedicion");
            }
        }

        [DataMember]
        public DateTime? FechaExpedicion
        {
            get { return fechaExpedicion; }
            set
            {
                if (value == fechaExpedicion)
                    return;
                fechaExpedicion = value;
                RaisePropertyChanged("FechaExpedicion");
                RaiseValidarPropertyChanged("FechaExpedicion");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail Entidad
        {
            get { return entidad; }
            set
            {
                if(value == entidad) return;
                entidad = value;
                RaisePropertyChanged("Entidad");
                RaiseValidarPropertyChanged("Entidad");
            }
        }

        [DataMember]
        public String NumExpediente
        {
            get { return numExpediente; }
            set
            {
                if (value == numExpediente)
                    return;
                numExpediente = value;
                RaisePropertyChanged("NumExpediente");
                RaiseValidarPropertyChanged("NumExpediente");
            }
        }

        #endregion

        /// <summary>
        /// The entity code starts as a detail of type MUTUAS. It is assigned to the field, so no
        /// notification fires during construction, and Entidad is non-null until a caller sets
        /// null.
        /// </summary>
        public Firma()
        {
            entidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
        }

        #region Variables

        private String nombre;
        private String enCalidad;
        private String lugarExpedicion;
        private DateTime? fechaExpedicion;
        private CodigoDescripcionDetail entidad;
        private String numExpediente;

        #endregion

        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new[] { 
                    "Nombre",
                    "EnCalidad", 
                    "LugarExpedicion",
                    "FechaExpedicion",
                    "Entidad",
                    "NumExpediente"
                };
            }
        }

        protected override string GetValidationError(string propertyName)
        {
            // Null, empty or whitespace names give null, while a name with no stored message gives
            // an empty string.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;

            // A stored message wins and is trimmed: "  Requerido " comes back as "Requerido". A
            // whitespace-only entry comes back empty, the same as no error, and a null entry is
            // skipped.
            if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return this.ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            // Every case breaks without a rule, so each name, listed or not, ends at the empty
            // string.
            switch (propertyName)
            {
                case "Nombre":
                    break;
                case "EnCalidad":
                    break;
                case "LugarExpedicion":
                    break;
                case "FechaExpedicion":
                    break;
                case "Entidad":
                    break;
                case "NumExpediente":
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the entity code's IsValid counts; the texts, the date and stored messages play no
        /// part.
        /// </summary>
        public bool CamposCorrectos()
        {
            return entidad.IsValid;
        }

        /// <summary>
        /// detalle must not be null. The setters raise notifications on the new object. Entidad
        /// gets its own copy from CodigoDescripcionDetail.Clonar, replacing the constructor's
        /// MUTUAS default.
        /// </summary>
        public static Firma Clonar(Firma detalle)
        {
            var clon = new Firma();

            clon.Nombre = detalle.Nombre;
            clon.EnCalidad = detalle.EnCalidad;
            clon.LugarExpedicion = detalle.LugarExpedicion;
            clon.FechaExpedicion = detalle.FechaExpedicion;
            clon.Entidad = CodigoDescripcionDetail.Clonar(detalle.Entidad);
            clon.NumExpediente = detalle.NumExpediente;
            return clon;
        }

        /// <summary>
        /// Creates the table on first use and overwrites an existing key, so the last message wins.
        /// A null propertyName makes the Hashtable throw ArgumentNullException.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();

            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);


            // Only a change notification is raised, although the value is unchanged, signalling
            // that its error text changed.
            RaisePropertyChanged(propertyName);
        }


    }
}
