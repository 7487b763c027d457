/*
 * Holds the economic figures of an accident report as nullable values. Each figure has a
 * DataContract property whose setter skips unchanged values and otherwise raises
 * RaisePropertyChanged and then RaiseValidarPropertyChanged with the property's name. Validation
 * messages come from a per-instance Hashtable: SetPropertyError stores a message under a property
 * name and raises a change for it, and GetValidationError, reached through GetError, returns that
 * stored text trimmed. PropertyNames lists the same eleven names as the data properties. Clonar
 * builds a new instance by copying those eleven values through the setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Contiene información económica del parte de accidente
    /// </summary>
    [Serializable]
    [DataContract]
    public class Economicos : EntityBase
    {
        #region Variables Privadas Datos Económicos MT


        /// <summary>
        /// Nullable so that an unset figure can be told apart from zero; each of the eleven fields
        /// below backs one DataMember property.
        /// </summary>
        private double? baseAMensualAnterior;
        private int? diasCotizados;
        private double? baseReguladoraA;
        private double? baseBHorasExtra;
        private double? baseBOtrosConceptos;
        private double? totalBaseAB;
        private double? baseBPromedio;
        private double? subsidioBaseA;
        private double? subsidioBaseB;
        private double? totalBRDiaria;
        private double? subsidio75;
        /// <summary>
        /// Keyed by property name and created lazily by SetPropertyError. It is not a DataMember,
        /// so DataContract serialization leaves stored messages behind.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }
        #endregion

        #region Propiedades Públicas EconómicosMT
        
        [DataMember]
        public double? TotalBaseAB
        {
            get
            {
                return totalBaseAB;
            }
            set
            {
                // Lifted nullable comparison: null to null counts as equal and returns without any
                // notification, while null to 0 or 0 to null counts as a change.
                if (value == totalBaseAB) return;
                totalBaseAB = value;
                RaisePropertyChanged("TotalBaseAB");
                // Runs after the plain change notification, so every real change raises both, in
                // this order.
                RaiseValidarPropertyChanged("TotalBaseAB");
            }
        }
        
        [DataMember]
        public double? BaseAMensualAnterior
        {
            get
            {
                return baseAMensualAnterior;
            }
            set
            {
                if (value == baseAMensualAnterior) return;
                baseAMensualAnterior = value;
                RaisePropertyChanged("BaseAMensualAnterior");
                RaiseValidarPropertyChanged("BaseAMensualAnterior");
            }
        }
        
        [DataMember]
        public int? DiasCotizados
        {
            get
            {
                return diasCotizados;
            }
            set
            {
                // Same rule as the other setters on an int?: setting 30 days over null notifies,
                // while setting 30 again does nothing.
                if (value == diasCotizados) return;
                diasCotizados = value;
                RaisePropertyChanged("DiasCotizados");
                RaiseValidarPropertyChanged("DiasCotizados");
            }
        }
        
        [DataMember]
        public double? BaseReguladoraA
        {
            get
            {
                return baseReguladoraA;
            }
            set
            {
                if (value == baseReguladoraA) return;
                baseReguladoraA = value;
                RaisePropertyChanged("BaseReguladoraA");
                RaiseValidarPropertyChanged("BaseReguladoraA");
            }
        }
        
        [DataMember]
        public double? BaseBHorasExtra
        {
            get
            {
                return baseBHorasExtra;
            }
            set
            {
                if (value == baseBHorasExtra) return;
                baseBHorasExtra = value;
                RaisePropertyChanged("BaseBHorasExtra");
                RaiseValidarPropertyChanged("BaseBHorasExtra");
            }
        }
        
        [DataMember]
        public double? BaseBOtrosConceptos
        {
            get
            {
                return baseBOtrosConceptos;
            }
            set
            {
                if (value == baseBOtrosConceptos) return;
                baseBOtrosConceptos = value;
                RaisePropertyChanged("BaseBOtrosConceptos");
                RaiseValidarPropertyChanged("BaseBOtrosConceptos");
            }
        }
        
        [DataMember]
        public double? BaseBPromedio
        {
            get
            {
                return baseBPromedio;
            }
            set
            {
                if (value == baseBPromedio) return;
                baseBPromedio = value;
                RaisePropertyChanged("BaseBPromedio");
                RaiseValidarPropertyChanged("BaseBPromedio");
            }
        }
        
        [DataMember]
        public double? SubsidioBaseA
        {
            get
            {
                return subsidioBaseA;
            }
            set
            {
                if (value == subsidioBaseA) return;
                subsidioBaseA = value;
                RaisePropertyChanged("SubsidioBaseA");
                RaiseValidarPropertyChanged("SubsidioBaseA");
            }
        }
        
        [DataMember]
        public double? SubsidioBaseB
        {
            get
            {
                return subsidioBaseB;
            }
            set
            {
                if (value == subsidioBaseB) return;
                subsidioBaseB = value;
                RaisePropertyChanged("SubsidioBaseB");
                RaiseValidarPropertyChanged("SubsidioBaseB");
            }
        }
        
        [DataMember]
        public double? TotalBRDiaria
        {
            get
            {
                return totalBRDiaria;
            }
            set
            {
                if (value == totalBRDiaria) return;
                totalBRDiaria = value;
                RaisePropertyChanged("TotalBRDiaria");
                RaiseValidarPropertyChanged("TotalBRDiaria");
            }
        }
        
        [DataMember]
        public double? Subsidio75
        {
            get
            {
                return subsidio75;
            }
            set
            {
                if (value == subsidio75) return;
                subsidio75 = value;
                RaisePropertyChanged("Subsidio75");
                RaiseValidarPropertyChanged("Subsidio75");
            }
        }
        #endregion

        #region Overrides (PropertyNames, GetValidationError)

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // A fresh array on each read; its eleven entries match the DataMember properties
                // one for one, in their declaration order.
                return new[]
                {
                    "TotalBaseAB",
                    "BaseAMensualAnterior",
                    "DiasCotizados",
                    "BaseReguladoraA",
                    "BaseBHorasExtra",
                    "BaseBOtrosConceptos",
                    "BaseBPromedio",
                    "SubsidioBaseA",
                    "SubsidioBaseB",
                    "TotalBRDiaria",
                    "Subsidio75"
                };
            }
        }

        protected override string GetValidationError(string propertyName)
        {
            // A null, empty or whitespace-only name yields null rather than an empty string.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }

            // A stored message wins over the switch below, and a null entry counts as absent, so
            // SetPropertyError(name, null) effectively clears the message. For example, a stored "
            // Valor no válido " comes back as "Valor no válido".
            if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return this.ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }

            // Every case, listed or not, falls through to the empty string, so after the
            // stored-message check no property reports an error from here.
            switch (propertyName)
            {
                case "BaseAMensualAnterior":
                    break;

                case "DiasCotizados":
                    break;

                case "BaseReguladoraA":
                    break;

                case "BaseBHorasExtra":
                    break;

                case "BaseBOtrosConceptos":
                    break;

                case "BaseBPromedio":
                    break;
                                    
                case "SubsidioBaseA":
                    break;

                case "SubsidioBaseB":
                    break;

                case "TotalBRDiaria":
                    break;

                case "Subsidio75":
                    break;
            }
            return string.Empty;
        }

        #endregion
        
        #region Métodos
        
        /// <summary>
        /// Builds the copy by assigning through the public setters, so the new instance raises both
        /// notifications for each non-null value copied. ListaMensajesErrorEnPropiedades is not
        /// copied, so the clone starts with no stored messages. A null argument throws
        /// NullReferenceException at the first read.
        /// </summary>
        public static Economicos Clonar(Economicos detalle)
        {
            var oDetalle = new Economicos();
            oDetalle.BaseAMensualAnterior = detalle.BaseAMensualAnterior;
            oDetalle.DiasCotizados = detalle.DiasCotizados;
            oDetalle.BaseReguladoraA = detalle.BaseReguladoraA;
            oDetalle.BaseBHorasExtra = detalle.BaseBHorasExtra;
            oDetalle.BaseBOtrosConceptos = detalle.BaseBOtrosConceptos;
            oDetalle.TotalBaseAB = detalle.TotalBaseAB;
            oDetalle.BaseBPromedio = detalle.BaseBPromedio;
            oDetalle.SubsidioBaseA = detalle.SubsidioBaseA;
            oDetalle.SubsidioBaseB = detalle.SubsidioBaseB;
            oDetalle.TotalBRDiaria = detalle.TotalBRDiaria;
            oDetalle.Subsidio75 = detalle.Subsidio75;
           

            return oDetalle;
        }
        #endregion


        #region Implementación de IDataErrorInfo
        /// <summary>
        /// Public entry to the protected GetValidationError, with the same null and empty-string
        /// results.
        /// </summary>
        public string GetError(string propertyName)
        {
            return this.GetValidationError(propertyName);
        }

        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // Creates the table on first use, so an instance that never had an error set keeps the
            // property null.
            if (this.ListaMensajesErrorEnPropiedades == null)
                this.ListaMensajesErrorEnPropiedades = new Hashtable();

            // Overwrites an existing message for the name instead of adding a duplicate key, which
            // Hashtable.Add would reject with ArgumentException. A null propertyName makes
            // ContainsKey throw ArgumentNullException.
            if (this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                this.ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                this.ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Raises a change for the named property even though its value did not change; unlike
            // the setters, it does not call RaiseValidarPropertyChanged.
            this.RaisePropertyChanged(propertyName);
        }
        #endregion
    }
}
