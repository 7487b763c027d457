/*
 * Asistenciales holds the medical-care details of an injury: the coded injury and body part,
 * doctor data, type of care and hospitalisation. Setters store only changed values and then raise
 * change and validation notifications through EntityBase helpers. The constructor gives the two
 * coded fields their catalogue types, and CamposCorrectos checks just those two. Messages stored
 * with SetPropertyError are returned by GetValidationError, and Clonar copies everything through
 * the setters, cloning the coded fields.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Only members marked DataMember take part in data contract serialization; the error table is
    /// not one of them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Asistenciales : EntityBase
    { 
        #region Miembros privados

        /// <summary>
        /// Both coded fields are replaced in the constructor with typed instances; the remaining
        /// fields start null until set.
        /// </summary>
        private CodigoDescripcionDetail lesion = null;
        private string gradoLesion = null;
        private CodigoDescripcionDetail parteCuerpo = null;
        private string nombreMedico = null;
        private string domicilioMedico = null;
        private string tlfMedico = null;
        private string tipoAsistencia = null;
        private Nullable<bool> hospitalizado = null;
        private string lugarHospitalizacion = null;
        #endregion

        #region Propiedades públicas

        /// <summary>
        /// Lista con los mensajes de error devueltos por las propiedades del objeto.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        [DataMember]
        public CodigoDescripcionDetail Lesion
        {
            get
            {
                return lesion;
            }
            set
            {
                // An equal value returns early with no notifications; a null is accepted but would
                // make CamposCorrectos throw.
                if (value == lesion)
                    return;
                lesion = value;

                RaisePropertyChanged("Lesion");
                RaiseValidarPropertyChanged("Lesion");
            }
        }

        [DataMember]
        public string GradoLesion
        {
            get
            {
                return gradoLesion;
            }
            set
            {
                if (value == gradoLesion)
                    return;
                gradoLesion = value;

                RaisePropertyChanged("GradoLesion");
                RaiseValidarPropertyChanged("GradoLesion");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail ParteCuerpo
        {
            get
            {
                return parteCuerpo;
            }
            set
            {
                if (value == parteCuerpo)
                    return;
                parteCuerpo = value;

                RaisePropertyChanged("ParteCuerpo");
                RaiseValidarPropertyChanged("ParteCuerpo");
            }
        }

        [DataMember]
        public string NombreMedico
        {
            get
            {
                return nombreMedico;
            }
            set
            {
                if (value == nombreMedico)
                    return;
                nombreMedico = value;

                RaisePropertyChanged("NombreMedico");
                RaiseValidarPropertyChanged("NombreMedico");
            }
        }

        [DataMember]
        public string DomicilioMedico
        {
            get
            {
                return domicilioMedico;
            }
            set
            {
                if (value == domicilioMedico)
                    return;
                domicilioMedico = value;

                RaisePropertyChanged("DomicilioMedico");
                RaiseValidarPropertyChanged("DomicilioMedico");
            }
        }

        [DataMember]
        public string TlfMedico
        {
            get
            {
                return tlfMedico;
            }
            set
            {
                if (value == tlfMedico)
                    return;
                tlfMedico = value;

                RaisePropertyChanged("TlfMedico");
                RaiseValidarPropertyChanged("TlfMedico");
            }
        }

        [DataMember]
        public string TipoAsistencia
        {
            get
            {
                return tipoAsistencia;
            }
            set
            {
                if (value == tipoAsistencia)
                    return;
                tipoAsistencia = value;

                RaisePropertyChanged("TipoAsistencia");
                RaiseValidarPropertyChanged("TipoAsistencia");
            }
        }

        [DataMember]
        public Nullable<bool> Hospitalizado
        {
            get
            {
                return hospitalizado;
            }
            set
            {
                // Nullable<bool>: null, true and false are distinct states, and any switch between
                // them notifies.
                if (value == hospitalizado)
                    return;
                hospitalizado = value;

                RaisePropertyChanged("Hospitalizado");
                RaiseValidarPropertyChanged("Hospitalizado");
            }
        }

        [DataMember]
        public string LugarHospitalizacion
        {
            get
            {
                return lugarHospitalizacion;
            }
            // No dependency on Hospitalizado is enforced; the place is stored whatever the flag
            // holds.
            set
            {
                if (value == lugarHospitalizacion)
                    return;
                lugarHospitalizacion = value;

                RaisePropertyChanged("LugarHospitalizacion");
                RaiseValidarPropertyChanged("LugarHospitalizacion");
            }
        }
        #endregion

        #region Construtor

        /// <summary>
        /// Sets the fields directly, so no notifications are raised while the object is built.
        /// </summary>
        public Asistenciales()
        {
            lesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESCLESION);
            parteCuerpo = new CodigoDescripcionDetail(TiposCodigoDescripcion.PRTCUERPO);
        }
        #endregion

        #region métodos públicos

        /// <summary>
        /// Public wrapper over the protected GetValidationError.
        /// </summary>
        public string GetError(string propertyName)
        {
            return GetValidationError (propertyName);
        }
        #endregion

        #region Validación

        /// <summary>
        /// Lists every DataMember property of the class.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new[] 
                {
                    "Lesion",
                    "GradoLesion",
                    "ParteCuerpo",
                    "NombreMedico",
                    "DomicilioMedico",
                    "TlfMedico",
                    "TipoAsistencia",
                    "Hospitalizado",
                    "LugarHospitalizacion"              
                };
            }
        }

        /// <summary>
        /// Returns the error message for the property with the given name.
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {
            // A null, empty or whitespace name yields null rather than an empty string.
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;
            else if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                // A stored message takes precedence and is returned trimmed; a null value under
                // the key is treated as no message.
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            else
            {
                // Each case only breaks, so any name without a stored message ends in the empty
                // string below.
                switch (propertyName)
                {
                    case "Lesion":
                        break;
                    case "GradoLesion":
                        break;
                    case "ParteCuerpo":
                        break;
                    case "NombreMedico":
                        break;
                    case "DomicilioMedico":
                        break;
                    case "TlfMedico":
                        break;
                    case "TipoAsistencia":
                        break;
                    case "Hospitalizado":
                        break;
                    case "LugarHospitalizacion":
                        break;

                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True only when both coded fields report IsValid; text fields and the hospitalisation
        /// flag are not part of the check, and both coded fields must be non-null.
        /// </summary>
        public bool CamposCorrectos()
        {
            return
                (
                    lesion.IsValid &&
                    parteCuerpo.IsValid
                );
        }


        #endregion

        /// <summary>
        /// Copies through the setters, so notifications fire on the copy; a null detalle throws at
        /// the first read, and stored error messages are not carried over.
        /// </summary>
        public static Asistenciales Clonar(Asistenciales detalle)
        {
            Asistenciales copia = new Asistenciales();
            // Coded values are cloned, so editing the copy's Lesion or ParteCuerpo does not change
            // the source object.
            copia.Lesion = CodigoDescripcionDetail.Clonar(detalle.Lesion);
            copia.GradoLesion = detalle.GradoLesion;
            copia.ParteCuerpo =  CodigoDescripcionDetail.Clonar(detalle.ParteCuerpo);
            copia.NombreMedico = detalle.NombreMedico;
            copia.DomicilioMedico = detalle.DomicilioMedico;
            copia.TlfMedico = detalle.TlfMedico;
            copia.TipoAsistencia = detalle.TipoAsistencia;
            copia.Hospitalizado = detalle.Hospitalizado;
            copia.LugarHospitalizacion = detalle.LugarHospitalizacion;
            return copia;
        }

        /// <summary>
        /// Lazily creates the table and then inserts or replaces the message; a null propertyName
        /// is rejected by Hashtable.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if(ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Only the change notification is raised, prompting listeners to re-read the property
            // and fetch the message through GetError.
            RaisePropertyChanged(propertyName);
        }
    }    
}
