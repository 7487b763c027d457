/*
 * Holds a full name, an IPF, sex, contract text, an NAFSS number, an accident date and four coded
 * details. Each setter skips unchanged values and raises change and validation notifications
 * through the base class. Validation returns only messages a caller stores with SetPropertyError;
 * nothing is checked here. Reading Naff recalculates its control digit, and Clonar builds a new
 * instance from a RelacionSBDetail, carrying over just the name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class TrabajadorSB : EntityBase
    {
        

        public TrabajadorSB()
        {
            // Every reference member starts non-null. new IPF() is marked required and valid.
            // Three details get their code type, while TipoContrato is created without one.
            iPF = new IPF();
            naff = new NAFSS();
            tipoContrato = new CodigoDescripcionDetail();            
            parteCuerpo = new CodigoDescripcionDetail(TiposCodigoDescripcion.PRTCUERPO);
            formaLesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.FRCONTACTO);
            lesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESCLESION);
        }




        /// <summary>
        /// Per-property error messages filled by SetPropertyError. Without DataMember it stays out
        /// of data contract serialization.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }


        /// <summary>
        /// Nuevo has no DataMember and is absent from PropertyNames, so it is neither serialized
        /// nor listed, though its setter still raises validation notifications.
        /// </summary>
        public Boolean Nuevo
        {
            get { return nuevo; }
            set
            {
                if(value == nuevo)
                    return;
                nuevo = value;
                RaisePropertyChanged("Nuevo");
                RaiseValidarPropertyChanged("Nuevo");
            }
        }


        #region Propies-Servicio

       


        [DataMember]
        public String NombreCompleto
        {
            get { return nombreCompleto; }
            set
            {
                if(value == nombreCompleto)
                    return;
                nombreCompleto = value;
                RaisePropertyChanged("NombreCompleto");
                RaiseValidarPropertyChanged("NombreCompleto");
            }
        }

        [DataMember]
        public Int64 CodTrabSB
        {
            get { return codTrabsb; }
            set
            {
                // CodTrabSB raises only a change notification, no validation one, and is not among
                // PropertyNames.
                if(value == codTrabsb)
                    return;
                codTrabsb = value;
                RaisePropertyChanged("CodTrabSB");
            }
        }

        [DataMember]
        public IPF IPF
        {
            get { return iPF; }
            set
            {
                if(value == iPF) return;
                iPF = value;
                RaisePropertyChanged("IPF");
                RaiseValidarPropertyChanged("IPF");
            }
        }

        [DataMember]
        public String Sexo
        {
            get { return sexo; }
            set
            {
                if(value == sexo)
                    return;
                sexo = value;
                RaisePropertyChanged("Sexo");
                RaiseValidarPropertyChanged("Sexo");
            }
        }

        [DataMember]
        public String Contrato
        {
            get { return contrato; }
            set
            {
                if(value == contrato)
                    return;
                contrato = value;
                RaisePropertyChanged("Contrato");
                RaiseValidarPropertyChanged("Contrato");
            }
        }

        [DataMember]
        public NAFSS Naff
        {
            get
            {
                // When the number is neither null nor empty, each read overwrites DigitoControl
                // with what DigitoControlCalculado returns. This includes reads by a serializer. A
                // null or empty number is returned untouched.
                if(naff != null && !naff.EstaVacio())
                {
                    naff.DigitoControl = naff.DigitoControlCalculado();
                }
                return naff;
            }
            set
            {
                // Assigning a new NAFSS only replaces the object; its digit is refreshed on the
                // next read.
                if(value == naff) return;

                naff = value;
                RaisePropertyChanged("Naff");
                RaiseValidarPropertyChanged("Naff");
            }
        }

        [DataMember]
        public DateTime? FechaAccidente
        {
            get { return fechaAccidente; }
            set
            {
                if(value == fechaAccidente)
                    return;
                fechaAccidente = value;
                RaisePropertyChanged("FechaAccidente");
                RaiseValidarPropertyChanged("FechaAccidente");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail TipoContrato
        {
            get { return tipoContrato; }
            set
            {
                if(value == tipoContrato) return;
                tipoContrato = value;
                RaisePropertyChanged("TipoContrato");
                RaiseValidarPropertyChanged("TipoContrato");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail ParteCuerpo
        {
            get { return parteCuerpo; }
            set
            {
                if(value == parteCuerpo) return;
                parteCuerpo = value;
                RaisePropertyChanged("ParteCuerpo");
                RaiseValidarPropertyChanged("ParteCuerpo");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail FormaLesion
        {
            get { return formaLesion; }
            set
            {
                if(value == formaLesion) return;
                formaLesion = value;
                RaisePropertyChanged("FormaLesion");
                RaiseValidarPropertyChanged("FormaLesion");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail Lesion
        {
            get { return lesion; }
            set
            {
                if(value == lesion) return;
                lesion = value;
                RaisePropertyChanged("Lesion");
                RaiseValidarPropertyChanged("Lesion");
            }
        }



        private String nombreCompleto;
        private long codTrabsb;
        /// <summary>
        /// The backing field of IPF is public and also a DataMember. Code writing iPF directly
        /// bypasses the setter and raises no notification.
        /// </summary>
        [DataMember]
        public IPF iPF;
        private String sexo;
        private String contrato;
        private NAFSS naff;
        private DateTime? fechaAccidente;
        private Boolean nuevo;
        private CodigoDescripcionDetail tipoContrato;
        private CodigoDescripcionDetail parteCuerpo;
        private CodigoDescripcionDetail formaLesion;
        private CodigoDescripcionDetail lesion;

        #endregion

        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        protected override string GetValidationError(string propertyName)
        {
            // Null or whitespace names give null. Any other name gives its stored message,
            // trimmed, or an empty string, since no rule is checked here.
            if(string.IsNullOrWhiteSpace(propertyName)) return null;

            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            return string.Empty;
        }


        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // Lists ten property names; Nuevo and CodTrabSB are left out.
                return new[] { 
                    "NombreCompleto",
                    "IPF",
                    "Sexo",
                    "Contrato",                    
                    "Naff",
                    "FechaAccidente",
                    "TipoContrato",
                    "ParteCuerpo",
                    "FormaLesion",
                    "Lesion"
                };
            }
        }

        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created on first use, and a repeated name overwrites its message, so
            // the last call wins. A null name makes the Hashtable throw ArgumentNullException.
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();

            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);


            // Only a change notification is raised for the named property, whose value is
            // unchanged, signalling that its error text changed.
            RaisePropertyChanged(propertyName);
        }


        public static TrabajadorSB Clonar(RelacionSBDetail detalle)
        {
            ///Clona los datos que necesita el asistente de ayuda al cierre del Parte de Lesiones
            var clon = new TrabajadorSB();
            // Only the name is copied, through its setter. Every other member keeps the
            // constructor's defaults, so the clone has a fresh required IPF, new coded details and
            // no accident date. A null detalle throws NullReferenceException.
            clon.NombreCompleto = detalle.NombreCompleto;
            return clon;
            
        }
    }
}
