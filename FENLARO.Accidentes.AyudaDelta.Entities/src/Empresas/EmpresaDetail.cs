/*
 * Extends the company snapshot (CCC, CIF, razón social, domicilio) with insurer, CNAE, headcount,
 * address, phone, contractor and ETT flags, and six prevention flags. Each setter ignores
 * unchanged values and otherwise raises change and validation notifications. Validation by name
 * first consults the per-property message table inherited from EmpresasSnapshot and filled by
 * SetPropertyError; the switch has no rule of its own, so a listed name is valid unless a message
 * was stored for it. CamposCorrectos separately checks the three catalogue-backed code/description
 * members, ValidarEntidad reports the base Error text, and Clonar builds a copy through the public
 * setters.
 */
using System;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Empresas
{
    [Serializable]
    [DataContract]
    public class EmpresaDetail : EmpresasSnapshot
    {
        private bool autoAseguradora; // Es una AutoAseguradora?

        [DataMember]
        public bool AutoAseguradora
        {
            get { return autoAseguradora; }
            set
            {
                // An unchanged value returns early, so re-assigning the same flag raises neither
                // notification.
                if (value == autoAseguradora) return;
                autoAseguradora = value;
                RaisePropertyChanged("AutoAseguradora");
                // entidad validable
                RaiseValidarPropertyChanged("AutoAseguradora");
            }
        }

        private string codAutoAseguradora; // Cod/ident de la (Auto-) aseguradora

        [DataMember]
        public string CodAutoAseguradora
        {
            get { return codAutoAseguradora; }
            set
            {
                // String == compares contents, so an equal string from another source raises
                // nothing; null and "" count as different values.
                if (value == codAutoAseguradora) return;
                codAutoAseguradora = value;
                RaisePropertyChanged("CodAutoAseguradora");
                // entidad validable
                RaiseValidarPropertyChanged("CodAutoAseguradora");
            }
        }

        private string desCNAE; // CNAE en formato extendido [de 9 digitos]

        [DataMember]
        public string DesCNAE
        {
            get { return desCNAE; }
            set
            {
                // DesCNAE and CodigoCNAE are stored separately, and setting one does not update
                // the other.
                if (value == desCNAE) return;
                desCNAE = value;
                RaisePropertyChanged("DesCNAE");
                // entidad validable
                RaiseValidarPropertyChanged("DesCNAE");
            }
        }

        private CodigoDescripcionDetail codigoCNAE; // CNAE en formato reducido [de 5 digitos]

        [DataMember]
        public CodigoDescripcionDetail CodigoCNAE
        {
            get { return codigoCNAE; }
            set
            {
                // For CodigoDescripcionDetail, == compares references unless that type overloads
                // it, so assigning a different instance with equal content still raises both
                // notifications.
                if (value == codigoCNAE) return;
                codigoCNAE = value;
                RaisePropertyChanged("CodigoCNAE");
                // entidad validable
                RaiseValidarPropertyChanged("CodigoCNAE");
            }
        }
    
        private int? plantilla; // Plantilla media

        [DataMember]
        public int? Plantilla
        {
            get { return plantilla; }
            set
            {
                // The lifted comparison on int? treats null to 0 as a change and 0 to 0 as none;
                // null stays distinct from 0.
                if (value == plantilla) return;
                plantilla = value;
                RaisePropertyChanged("Plantilla");
                // entidad validable
                RaiseValidarPropertyChanged("Plantilla");
            }
        }
       
        private CodigoDescripcionDetail provincia; // Provincia del domicilio

        [DataMember]
        public CodigoDescripcionDetail Provincia
        {
            get { return provincia; }
            set
            {
                if (value == provincia) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
                // entidad validable
                RaiseValidarPropertyChanged("Provincia");
            }
        }

        private CodigoDescripcionDetail municipio; // Municipio del domicilio

        [DataMember]
        public CodigoDescripcionDetail Municipio
        {
            get { return municipio; }
            set
            {
                if (value == municipio) return;
                municipio = value;
                RaisePropertyChanged("Municipio");
                // entidad validable
                RaiseValidarPropertyChanged("Municipio");
            }
        }

        private string codigoPostal; // Codigo Postal

        [DataMember]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                if (value == codigoPostal) return;
                codigoPostal = value;
                RaisePropertyChanged("CodigoPostal");
                // entidad validable
                RaiseValidarPropertyChanged("CodigoPostal");
            }
        }

        private string telefono; // Telefono

        [DataMember]
        public string Telefono
        {
            get { return telefono; }
            set
            {
                if (value == telefono) return;
                telefono = value;
                RaisePropertyChanged("Telefono");
                // entidad validable
                RaiseValidarPropertyChanged("Telefono");
            }
        }

        private bool? contrataSubcontrata; // Es un contrata?

        [DataMember]
        public bool? ContrataSubcontrata
        {
            get { return contrataSubcontrata; }
            set
            {
                // The bool? comparison is lifted, so null to false is a change and null to null is
                // not.
                if (value == contrataSubcontrata) return;
                contrataSubcontrata = value;
                RaisePropertyChanged("ContrataSubcontrata");
                // entidad validable
                RaiseValidarPropertyChanged("ContrataSubcontrata");
            }
        }
    
        private bool? eTT; // Es una ETT?

        [DataMember]
        public bool? ETT
        {
            get { return eTT; }
            set
            {
                if (value == eTT) return;
                eTT = value;
                RaisePropertyChanged("ETT");
                // entidad validable
                RaiseValidarPropertyChanged("ETT");
            }
        }

        private bool pAsucionPersonal; // Seguridad: Asunción personal

        [DataMember]
        public bool PAsucionPersonal
        {
            get { return pAsucionPersonal; }
            set
            {
                // Each of the six prevention flags is stored on its own. No setter or rule here
                // clears the others when one is set, so PNinguna can be true alongside them.
                if (value == pAsucionPersonal) return;
                pAsucionPersonal = value;
                RaisePropertyChanged("PAsucionPersonal");
                // entidad validable
                RaiseValidarPropertyChanged("PAsucionPersonal");
            }
        }

        private bool pPropia; // Seguridad: Propia

        [DataMember]
        public bool PPropia
        {
            get { return pPropia; }
            set
            {
                if (value == pPropia) return;
                pPropia = value;
                RaisePropertyChanged("PPropia");
                // entidad validable
                RaiseValidarPropertyChanged("PPropia");
            }
        }

        private bool pAjena; // Seguridad: Ajena

        [DataMember]
        public bool PAjena
        {
            get { return pAjena; }
            set
            {
                if (value == pAjena) return;
                pAjena = value;
                RaisePropertyChanged("PAjena");
                // entidad validable
                RaiseValidarPropertyChanged("PAjena");
            }
        }
    
        private bool pTrabajadorDesignado; // Seguridad: Trabajador Designado

        [DataMember]
        public bool PTrabajadorDesignado
        {
            get { return pTrabajadorDesignado; }
            set
            {
                if (value == pTrabajadorDesignado) return;
                pTrabajadorDesignado = value;
                RaisePropertyChanged("PTrabajadorDesignado");
                // entidad validable
                RaiseValidarPropertyChanged("PTrabajadorDesignado");
            }
        }

        private bool pMancomunado; // Seguridad: Servicio Mancomunado /Otros

        [DataMember]
        public bool PMancomunado
        {
            get { return pMancomunado; }
            set
            {
                if (value == pMancomunado) return;
                pMancomunado = value;
                RaisePropertyChanged("PMancomunado");
                // entidad validable
                RaiseValidarPropertyChanged("PMancomunado");
            }
        }

        private bool pninguna; // Seguridad: Ninguna

        [DataMember]
        public bool PNinguna
        {
            get { return pninguna; }
            set
            {
                if (value == pninguna) return;
                pninguna = value;
                RaisePropertyChanged("PNinguna");
                // entidad validable
                RaiseValidarPropertyChanged("PNinguna");
            }
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="EmpresaDetail"/>
        /// </summary>
        public EmpresaDetail()
        {
            // Valores por defecto
            plantilla = null;
            // These explicit defaults equal the CLR defaults for bool. Because setters compare
            // against them, assigning false afterwards raises nothing.
            autoAseguradora = false;
            pAsucionPersonal = false;
            pPropia = false;
            pAjena = false;
            pTrabajadorDesignado = false;
            pMancomunado = false;
            pninguna = false;
            // Each code/description member starts as an instance bound to its catalogue type
            // (CNAE, provinces, municipalities). This lets CamposCorrectos and Clonar dereference
            // them on a new object; only the setters can make them null.
            codigoCNAE = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);
            provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
            municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
        }

        /// <summary>
        /// Devuelve el mensaje de error de la validación de la propiedad informada.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public string GetError(string propertyName)
        {
            // Exposes the protected lookup. It returns null for a blank name, a stored message if
            // present, and string.Empty otherwise.
            return GetValidationError(propertyName);
        }

        /// <summary>
        /// Obtiene las propiedades a validar de la clase.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get
            {
                // The inherited snapshot names Ccc, Cif, RazonSocial and Domicilio are listed
                // alongside this class's own. A new property that needs validating must be added
                // here and, for a rule, as a case below.
                return new string[]{
                    "Ccc",
                    "Cif",
                    "AutoAseguradora",
                    "CodAutoAseguradora",
                    "RazonSocial",
                    "DesCNAE",
                    "CodigoCNAE",
                    "Plantilla",
                    "Domicilio",
                    "Provincia",
                    "Municipio",
                    "CodigoPostal",
                    "Telefono",
                    "ContrataSubcontrata",
                    "ETT",
                    "PAsucionPersonal",
                    "PPropia",
                    "PAjena",
                    "PTrabajadorDesignado",
                    "PMancomunado",
                    "PNinguna",
                    "Formato"
                };
            }
        }

        /// <summary>
        /// Realiza la validación de la propiedad indicada y recupera el mensaje de usuario indicado en caso de error.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected override string GetValidationError(string propertyName)
        {
            // A blank name returns null, unlike the string.Empty returned for a name without
            // error.
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // ListaMensajesErrorEnPropiedades is inherited from EmpresasSnapshot. A stored
            // non-null message is returned trimmed, and this is the only path by which this method
            // reports an error.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();

            // Every case, including CodigoActividad and Formato, only breaks, so any name reaches
            // the string.Empty return. To add a rule, return a message from the matching case.
            switch (propertyName)
            {
                case "Ccc":
                    break;
                case "Cif":
                    break;
                case "AutoAseguradora":
                    break;
                case "CodAutoAseguradora":
                    break;
                case "RazonSocial":
                    break;
                case "DesCNAE":
                    break;
                case "CodigoCNAE":
                    break;
                case "Plantilla":
                    break;
                case "Domicilio":
                    break;
                case "Provincia":
                    break;
                case "Municipio":
                    break;
                case "CodigoPostal":
                    break;
                case "Telefono":
                    break;
                case "ContrataSubcontrata":
                    break;
                case "ETT":
                    break;
                case "PAsucionPersonal":
                    break;
                case "PPropia":
                    break;
                case "PAjena":
                    break;
                case "PTrabajadorDesignado":
                    break;
                case "PMancomunado":
                    break;
                case "CodigoActividad":
                    break;
                case "Formato":
                    break;
                default:
                    break;
            }
            return string.Empty;
        }

        public bool CamposCorrectos()
        {
            // Evaluation short-circuits left to right: CNAE, then provincia, then municipio. Each
            // must be non-null, since one set to null through its setter would throw
            // NullReferenceException here. This consults the nested objects' own IsValid, which
            // GetValidationError does not.
            return codigoCNAE.IsValid && provincia.IsValid && municipio.IsValid;
        }

        /// <summary>
        /// Obtiene si el objeto es válido para las reglas de validación de la entidad.
        /// </summary>
        /// <returns></returns>
        public string ValidarEntidad()
        {
            // Returns string.Empty when the base IsValid holds, otherwise the base Error text.
            var retorno = string.Empty;
            if (!IsValid)
                retorno = Error;

            return retorno;
        }

        /// <summary>
        /// Realiza una copia del objeto de Empresa.
        /// </summary>
        /// <param name="detalle">Objeto empresa.</param>
        /// <returns></returns>
        public static EmpresaDetail Clonar(EmpresaDetail detalle)
        {
            // Inicializar
            EmpresaDetail elementoClonado = new EmpresaDetail();

            // Asignar campos
            elementoClonado.AutoAseguradora = detalle.autoAseguradora;
            // detalle must be non-null. The new instance already carries defaults from both
            // constructors, so copying a false or null value hits the equality guard and raises
            // nothing, while a differing value goes through its setter and raises notifications on
            // the clone.
            elementoClonado.CodAutoAseguradora = detalle.CodAutoAseguradora;
            elementoClonado.DesCNAE = detalle.DesCNAE;
            // The three catalogue members are passed through CodigoDescripcionDetail.Clonar rather
            // than assigned by reference like the other members.
            elementoClonado.CodigoCNAE = CodigoDescripcionDetail.Clonar(detalle.CodigoCNAE);
            elementoClonado.Plantilla = detalle.Plantilla;
            elementoClonado.Provincia = CodigoDescripcionDetail.Clonar(detalle.Provincia);
            elementoClonado.Municipio = CodigoDescripcionDetail.Clonar(detalle.Municipio);
            elementoClonado.CodigoPostal = detalle.CodigoPostal;
            elementoClonado.Telefono = detalle.Telefono;
            elementoClonado.ContrataSubcontrata = detalle.ContrataSubcontrata;
            elementoClonado.ETT = detalle.ETT;
            elementoClonado.PAsucionPersonal = detalle.PAsucionPersonal;
            elementoClonado.PPropia = detalle.PPropia;
            elementoClonado.PAjena = detalle.PAjena;
            elementoClonado.PTrabajadorDesignado = detalle.PTrabajadorDesignado;
            elementoClonado.PMancomunado = detalle.PMancomunado;
            elementoClonado.PNinguna = detalle.PNinguna;
          
            // CCC
            elementoClonado.Ccc.Control = detalle.Ccc.Control;
            // Ccc and Cif are not replaced: the EmpresasSnapshot constructor already gave the
            // clone its own CCC and CIF, and only their parts are copied. The clone therefore does
            // not share those objects with detalle, and detalle.Ccc and detalle.Cif must be
            // non-null.
            elementoClonado.Ccc.Provincia = detalle.Ccc.Provincia;
            elementoClonado.Ccc.Secuencia = detalle.Ccc.Secuencia;

            // CIF
            elementoClonado.Cif.DigitoControl = detalle.Cif.DigitoControl;
            elementoClonado.Cif.Numero = detalle.Cif.Numero;
            elementoClonado.Cif.Letra = detalle.Cif.Letra;

            // Datos de la empresa
            elementoClonado.Domicilio = detalle.Domicilio;
            // ListaMensajesErrorEnPropiedades is not copied, so the clone starts with no stored
            // error messages.
            elementoClonado.RazonSocial = detalle.RazonSocial;

            // Devolver
            return elementoClonado;
        }
    }
}
