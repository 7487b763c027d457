using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Empresas
{
    /// <summary>
    /// Base for EmpresaDetail; holds the identification shared by both and the stored per-property
    /// error messages.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EmpresasSnapshot : EntityBase
    {
        /// <summary>
        /// Mensajes de los errores de validacion de una propiedad
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        /// <summary>
        /// Atribulo del CCC de la empresa.
        /// </summary>
        private CCC ccc;

        /// <summary>
        /// Atributo del CIF de la empresa.
        /// </summary>
        private CIF cif;

        /// <summary>
        /// Razon social de la empresa.
        /// </summary>
        private string razonSocial;

        /// <summary>
        /// Atributo de domicilio de la empresa.
        /// </summary>
        private string domicilio;

        /// <summary>
        /// Propiedad del CCC de la empresa.
        /// </summary>
        [DataMember]
        public CCC Ccc
        {
            get { return ccc; }
            set
            {
                // Reference comparison, so replacing Ccc with another instance always notifies
                // even if its parts match.
                if (value == ccc) return;
                ccc = value;
                // Avisar del cambio de la propiedad
                RaisePropertyChanged("Ccc");
                // Entidad validable
                RaiseValidarPropertyChanged("Ccc");
            }
        }

        /// <summary>
        /// Propiedad del CIF de la empresa.
        /// </summary>
        [DataMember]
        public CIF Cif
        {
            get { return cif; }
            set
            {
                if (value == cif) return;
                cif = value;

                // Avisar del cambio de la propiedad
                RaisePropertyChanged("Cif");
                // Entidad validable
                RaiseValidarPropertyChanged("Cif");
            }
        }


        /// <summary>
        /// Propiedad de la razon social.
        /// </summary>
        [DataMember]
        public string RazonSocial
        {
            get { return razonSocial; }
            set
            {
                if (value == razonSocial) return;
                razonSocial = value;
                // Avisar del cambio de la propiedad
                RaisePropertyChanged("RazonSocial");
                // Entidad validable
                RaiseValidarPropertyChanged("RazonSocial");
            }
        }

        /// <summary>
        /// Propiedad del domicilio.
        /// </summary>
        [DataMember]
        public string Domicilio
        {
            get { return domicilio; }
            set
            {
                if (value == domicilio) return;
                domicilio = value;
                // Avisar del cambio de la propiedad
                RaisePropertyChanged("Domicilio");
                // Entidad validable
                RaiseValidarPropertyChanged("Domicilio");
            }
        }

        /// <summary>
        /// Inicializa el objeto <see cref="EmpresasSnapshot"/> y sus propiedades.
        /// </summary>
        public EmpresasSnapshot()
        {
            // Created non-null so clones and callers can set their parts directly without a null
            // check.
            ccc = new CCC();
            cif = new CIF();
        }

        /// <summary>
        /// Obtiene las propiedades a validar de la clase.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // Only the four identification properties; subclasses override this list and must
                // include them again.
                return new string[]{
                    "Ccc",
                    "Cif",
                    "RazonSocial",
                    "Domicilio"
                };
            }
        }

        /// <summary>
        /// Realiza la validación de la propiedad indicada y recupera el mensaje de usuario indicado en caso de error.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad a validar.</param>
        /// <returns></returns>
        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // A stored message for the property wins over the rules below.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();

            // No case returns a message, so without a stored message these properties always pass.
            switch (propertyName)
            {
                case "Ccc":
                    break;
                case "Cif":
                    break;
                case "RazonSocial":
                    break;
                case "Domicilio":
                    break;
                default:
                    break;
            }
            // Empty string means valid; a blank property name gives null instead.
            return string.Empty;
        }


        /// <summary>
        ///Setear el mensaje de error de la propiedad indicada.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="ErrorMsg">Mensaje de error.</param>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created lazily on the first stored error.
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();

            // Overwrites an existing entry instead of calling Add, which would throw on a
            // duplicate key.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Raising change for the property makes bound views query the error again and show the
            // new message.
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Realiza una copia del objeto de Snapshot de Empresa.
        /// </summary>
        /// <param name="detalle">Objeto de empresa.</param>
        /// <returns></returns>
        public static EmpresasSnapshot Clonar(EmpresasSnapshot detalle)
        {
            // Inicializar
            EmpresasSnapshot elementoClonado = new EmpresasSnapshot();

            // CCC
            elementoClonado.Ccc.Control = detalle.Ccc.Control;
            // Copied member by member into the new CCC so the clone does not share the source
            // instance.
            elementoClonado.Ccc.Provincia = detalle.Ccc.Provincia;
            elementoClonado.Ccc.Secuencia = detalle.Ccc.Secuencia;

            // CIF
            elementoClonado.Cif.DigitoControl = detalle.Cif.DigitoControl;
            elementoClonado.Cif.Numero = detalle.Cif.Numero;
            elementoClonado.Cif.Letra = detalle.Cif.Letra;

            // Datos de la empresa
            elementoClonado.Domicilio = detalle.Domicilio;
            elementoClonado.RazonSocial = detalle.RazonSocial;

            // Devolver
            return elementoClonado;
        }
    }
}
