using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente
{
    [Serializable]
    [DataContract]
    /// <summary>
    /// Entidad que se utilizara para realizar operaciones de busqueda de partes de accidente
    /// </summary>
    public class ParteAccidenteQuery : EntityBase
    {
                        
        #region Propiedades De Datos

        /// <summary>
        /// Campo del primer apellido del accidentado
        /// </summary>
        private string apellido1;
        [DataMember]
        /// <summary>
        /// Propiedad del primer apellido del accidentado
        /// </summary>
        public string Apellido1
        {
            get { return apellido1; }
            set
            {
                // String == compares values ordinally, so null and "" are different and switching
                // between them notifies. A change in letter case also notifies.
                if (value == apellido1)
                    return;
                // The field is stored before raising, so handlers of both notifications already
                // read the new value.
                apellido1 = value;
                // The name passed here must match the property name exactly, or bound views and
                // validation will not react to the change.
                RaisePropertyChanged("Apellido1");
                RaiseValidarPropertyChanged("Apellido1");
            }
        }
        
        /// <summary>
        /// Campo para el segundo apellido del accidentado
        /// </summary>
        private string apellido2;
        [DataMember]
        /// <summary>
        /// Propiedad del segundo apellido del accidentado
        /// </summary>
        public string Apellido2
        {
            get { return apellido2; }
            set
            {
                if (value == apellido2)
                    return;
                apellido2 = value;
                RaisePropertyChanged("Apellido2");
                RaiseValidarPropertyChanged("Apellido2");
            }
        }

        /// <summary>
        /// Campo con el nombre del accidentado
        /// </summary>
        private string nombre;
        [DataMember]
        /// <summary>
        /// Propiedad con el nombre del accidentado
        /// </summary>
        public string Nombre
        {
            get { return nombre; }
            set
            {
                if (value == nombre)
                    return;
                nombre = value;
                RaisePropertyChanged("Nombre");
                RaiseValidarPropertyChanged("Nombre");
            }
        }
        
        /// <summary>
        /// Campo con el ipf del accidentado
        /// </summary>
        private IPF ipf;
        [DataMember]
        /// <summary>
        /// Propiedad con el ipf del accidentado
        /// </summary>
        public IPF Ipf
        {
            get { return ipf; }
            set
            {
                // Compares references, not contents: assigning a different IPF instance with
                // identical data still raises both notifications, and any == defined on IPF is
                // bypassed.
                if ((object)value == (object)ipf) return;
                ipf = value;
                RaisePropertyChanged("Ipf");
                RaiseValidarPropertyChanged("Ipf");
            }
        }
        
        /// <summary>
        /// Campo con la fecha del accidente de la parte
        /// </summary>
        private DateTime? fechaAccidente;
        [DataMember]
        /// <summary>
        /// Propiedad con la fecha del accidente de la parte
        /// </summary>
        public DateTime? FechaAccidente
        {
            get { return fechaAccidente; }
            set
            {
                // Nullable Equals treats two nulls as equal, so clearing an already empty date
                // raises nothing. Two values with the same ticks are also equal regardless of
                // their Kind.
                if (value.Equals(fechaAccidente))
                    return;
                fechaAccidente = value;
                RaisePropertyChanged("FechaAccidente");
                RaiseValidarPropertyChanged("FechaAccidente");
            }
        }
        
        /// <summary>
        /// Campo compuesto por el CCC de la empresa de la parte
        /// </summary>
        private CCC ccc;
        [DataMember]
        /// <summary>
        /// Propiedad compuesta por el CCC de la empresa de la parte
        /// </summary>
        public CCC Ccc
        {
            get { return ccc; }
            set
            {
                // Unlike Ipf and Mutua, this uses the == that applies to CCC operands, so the
                // outcome follows whatever equality that type defines.
                if (value == ccc) return;
                ccc = value;
                RaisePropertyChanged("Ccc");
                RaiseValidarPropertyChanged("Ccc");
            }
        }

        /// <summary>
        /// Campo con el estado de la parte
        /// </summary>
        private string estado;
        [DataMember]
        /// <summary>
        /// Propiedad con el estado de la parte
        /// </summary>
        public string Estado
        {
            get { return estado; }
            set
            {
                if (value == estado)
                    return;
                estado = value;
                RaisePropertyChanged("Estado");
                RaiseValidarPropertyChanged("Estado");
            }
        }

        /// <summary>
        /// Campo compuesto por el código y descripción de la entidad Mutua
        /// </summary>
        private CodigoDescripcionDetail mutua;
        [DataMember]
        /// <summary>
        /// Propiedad con el código y descripción de la entidad Mutua
        /// </summary>
        public CodigoDescripcionDetail Mutua
        {
            get { return mutua; }
            set
            {
                // Same reference means no notification. Any other instance, even one with the same
                // code and description, replaces the field and notifies.
                if ((object)value == (object)mutua) {}
                else
                {
                    mutua = value;
                    RaisePropertyChanged("Mutua");
                    RaiseValidarPropertyChanged("Mutua");
                }                
            }
        }
        
        /// <summary>
        /// Campo con el flag de impreso de la parte
        /// </summary>
        private bool? impreso;
        [DataMember]
        /// <summary>
        /// Propiedad con el flag de impreso de la parte
        /// </summary>
        public bool? Impreso
        {
            get { return impreso; }
            set
            {
                // null, true and false are three distinct states. Moving between any two of them
                // notifies, but repeating the same state does not.
                if (value.Equals(impreso))
                    return;
                impreso = value;
                RaisePropertyChanged("Impreso");
                RaiseValidarPropertyChanged("Impreso");
            }
        }

        /// <summary>
        /// Campo con la remesa de la parte
        /// </summary>
        private string codigoRemesa;
        [DataMember]
        /// <summary>
        /// propiedad con la remesa de la parte
        /// </summary>
        public string CodigoRemesa
        {
            get { return codigoRemesa; }
            set
            {
                if (value == codigoRemesa)
                    return;
                codigoRemesa = value;
                RaisePropertyChanged("CodigoRemesa");
                RaiseValidarPropertyChanged("CodigoRemesa");
            }
        }

        /// <summary>
        /// Campo con la fecha de la Remesa de la parte
        /// </summary>
        private DateTime? fechaRemesa;
        [DataMember]
        /// <summary>
        /// Propiedad con la fecha de la Remesa de la parte
        /// </summary>
        public DateTime? FechaRemesa
        {
            get { return fechaRemesa; }
            set
            {
                if (value.Equals(fechaRemesa))
                    return;
                fechaRemesa = value;
                RaisePropertyChanged("FechaRemesa");
                RaiseValidarPropertyChanged("FechaRemesa");
            }
        }

        /// <summary>
        /// Campo con el Formato de Remesa de la parte
        /// </summary>
        private string formatoRemesa;
        [DataMember]
        /// <summary>
        /// Propiedad con el Formato de Remesa de la parte
        /// </summary>
        public string FormatoRemesa
        {
            get { return formatoRemesa; }
            set
            {
                if (value == formatoRemesa)
                    return;
                formatoRemesa = value;
                RaisePropertyChanged("FormatoRemesa");
                RaiseValidarPropertyChanged("FormatoRemesa");
            }
        }

        /// <summary>
        /// Ipf, Ccc and Mutua start non-null so bound views can reach their members on a new query.
        /// DataContractSerializer does not run constructors, so deserialized instances get only
        /// what was sent, and members missing from the payload stay null.
        /// </summary>
        public ParteAccidenteQuery()
        {
            ipf = new IPF(false);
            ccc = new CCC();
            // Mutua is created for the MUTUAS code type, so its lookups apply to insurers.
            mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
        }

        #endregion
        
        #region metodos de IDataErrorInfo

        /// <summary>
        /// This list must hold the same names used in the setters and in GetValidationError. A
        /// property left out here is not taken into account wherever the base class walks this
        /// list.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[] { "Apellido1", "Apellido2", "Nombre", "Ipf", "FechaAccidente", "Ccc", "Estado", "Mutua", 
                                      "Impreso", "CodigoRemesa", "FechaRemesa", "FormatoRemesa" };
            }
        }

        /// <summary>
        /// Returns null for a missing or blank name and an empty string for everything else,
        /// unknown names included. Both mean no error, so every field currently passes validation.
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // Each case is an empty placeholder per property. A rule added here takes effect when
            // the matching setter raises its validation notification.
            switch (propertyName)
            {
                case "Apellido1":
                    break;
                case "Apellido2":
                    break;
                case "Nombre":
                    break;
                case "Ipf":
                    break;
                case "FechaAccidente":
                    break;
                case "Ccc":
                    break;
                case "Estado":
                    break;
                case "Mutua":
                    break;
                case "Impreso":
                    break;
                case "CodigoRemesa":
                    break;
                case "FechaRemesa":
                    break;
                case "FormatoRemesa":
                    break;
            }
            // An empty string reports that the property has no error.
            return string.Empty;
        }

        #endregion

    }
}
