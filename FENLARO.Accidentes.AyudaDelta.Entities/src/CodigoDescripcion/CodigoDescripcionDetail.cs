/*
 * Holds one code and description entry with its validity and creation dates, its type and a
 * leading-zero width, all as serializable data members that notify through EntityBase when they
 * change. When a width is set, the Codigo setter pads incoming codes with zeros and treats codes
 * that differ only in leading zeros as unchanged. Error messages live in a per-property table that
 * SetPropertyError fills and GetValidationError reads back. GetError returns the same text, and
 * ValidarEntidad returns the base Error text while the base IsValid reports the entity invalid.
 * Clonar copies the data fields into a new instance.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion
{
    [Serializable, DataContract]
    public class CodigoDescripcionDetail : EntityBase
    {
        /// <summary>
        /// Leaves the width and the type null, so codes assigned afterwards are stored exactly as
        /// given until CerosIzq is set.
        /// </summary>
        public CodigoDescripcionDetail()
        {
            cerosIzq = null;
            tipo = null;
        }

        /// <summary>
        /// Gets the width from EnumMapper for the given type, a null type included, so later Codigo
        /// assignments are padded to it.
        /// </summary>
        public CodigoDescripcionDetail(TiposCodigoDescripcion? enumValue)
        {
            cerosIzq = EnumMapper.DecodeEnumTiposCodigoDescripcionLong(enumValue);
            tipo = enumValue;
        }

        #region Propiedades
        /// <summary>
        /// Maps a property name to its error text. It is created on the first SetPropertyError call
        /// and has no DataMember attribute, so data contract serialization leaves it out.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        private string codigo;

        [DataMember]
        public string Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                // Skips the update when the value is equal, or when both are non-empty and match
                // after their leading zeros are stripped. With "007" stored, assigning "7" keeps
                // "007" and raises nothing.
                if (value == codigo || (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(codigo) && value.TrimStart('0') == codigo.TrimStart('0')))
                {
                    return;
                }

                // With a width of 3, "7" becomes "007". PadLeft leaves a value of that length or
                // longer unchanged, and null or empty values are stored without padding.
                if (cerosIzq.HasValue && !string.IsNullOrEmpty(value))
                {
                    codigo = value.PadLeft(cerosIzq.Value, '0');
                }
                else
                {
                    codigo = value;
                }

                RaisePropertyChanged("Codigo");
                RaiseValidarPropertyChanged("Codigo");
            }
        }

        private string descripcion;

        [DataMember]
        public string Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                if (value == descripcion) return;
                descripcion = value;
                RaisePropertyChanged("Descripcion");
                RaiseValidarPropertyChanged("Descripcion");
            }
        }

        private DateTime? fechaDesde;

        [DataMember]
        public DateTime? FechaDesde
        {
            get
            {
                return fechaDesde;
            }
            set
            {
                if (value == fechaDesde) return;
                fechaDesde = value;
                RaisePropertyChanged("FechaDesde");
                RaiseValidarPropertyChanged("FechaDesde");
            }
        }

        private DateTime? fechaHasta;

        [DataMember]
        public DateTime? FechaHasta
        {
            get
            {
                return fechaHasta;
            }
            set
            {
                if (value == fechaHasta) return;
                fechaHasta = value;
                RaisePropertyChanged("FechaHasta");
                RaiseValidarPropertyChanged("FechaHasta");
            }
        }

        private DateTime? fechaCreacion;

        [DataMember]
        public DateTime? FechaCreacion
        {
            get
            {
                return fechaCreacion;
            }
            set
            {
                if (value == fechaCreacion) return;
                fechaCreacion = value;
                RaisePropertyChanged("FechaCreacion");
                RaiseValidarPropertyChanged("FechaCreacion");
            }
        }

        private TiposCodigoDescripcion? tipo;

        [DataMember]
        public TiposCodigoDescripcion? Tipo
        {
            get
            {
                return tipo;
            }
            set
            {
                if (tipo == value) return;
                tipo = value;
                RaisePropertyChanged("Tipo");
                RaiseValidarPropertyChanged("Tipo");
            }
        }

        private int? cerosIzq;

        [DataMember]
        public int? CerosIzq
        {
            get
            {
                return cerosIzq;
            }
            set
            {
                if (cerosIzq == value) return;
                cerosIzq = value;
                RaisePropertyChanged("CerosIzq");
                RaiseValidarPropertyChanged("CerosIzq");
            }
        }
        #endregion

        #region IDataErrorInfo Members
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // Tipo and CerosIzq are not in this list.
                return new[] { "Codigo", "Descripcion", "FechaDesde", "FechaHasta", "FechaCreacion" };
            }
        }

        // Expected to return null, String.Empty, or a meaningful error message
        protected override string GetValidationError(string propertyName)
        {
            // A null, empty or whitespace name gives null rather than an empty string.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;

            // A stored message is returned trimmed. A null entry counts as no message, and without
            // a message the method ends with string.Empty.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName)
                && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return (ListaMensajesErrorEnPropiedades[propertyName]).ToString().Trim();
            }

            switch (propertyName)
            {
                case "Codigo":
                    break;
                case "Descripcion":
                    break;
                case "FechaDesde":
                    break;
                case "FechaHasta":
                    break;
                case "FechaCreacion":
                    break;

            }
            return string.Empty;
        }

        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created lazily, so an entity that never gets an error keeps it null.
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();

            // Replaces an existing message for the name. A null propertyName makes Hashtable throw
            // ArgumentNullException, and a null ErrorMsg is stored but GetValidationError ignores
            // it.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            RaisePropertyChanged(propertyName);
        }

        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        public string ValidarEntidad()
        {
            string resultado = string.Empty;
            // Returns the empty string unless the base IsValid reports the entity invalid.
            if (!IsValid) resultado = this.Error;
            return resultado;
        }

        public static CodigoDescripcionDetail Clonar(CodigoDescripcionDetail detalle)
        {
            // Codigo is assigned while the new instance has no width yet, so the code is copied
            // verbatim. FechaModificacion is inherited, the error table is not copied, and a null
            // detalle throws NullReferenceException.
            CodigoDescripcionDetail resultado = new CodigoDescripcionDetail()
            {
                Codigo = detalle.Codigo,
                Tipo = detalle.Tipo,
                CerosIzq = detalle.cerosIzq,
                Descripcion = detalle.Descripcion,
                FechaDesde = detalle.FechaDesde,
                FechaHasta = detalle.FechaHasta,
                FechaCreacion = detalle.FechaCreacion,
                FechaModificacion = detalle.FechaModificacion,
            };
            return resultado;
        }
        #endregion

    }
}
