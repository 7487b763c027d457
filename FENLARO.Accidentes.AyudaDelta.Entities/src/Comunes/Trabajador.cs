/*
 * Entity holding a person's name, identity, job, contract and address fields, several of them
 * composite children such as IPF, NAFSS and CodigoDescripcionDetail. Each setter stores only a
 * changed value, then raises PropertyChanged and the validation notification from EntityBase. The
 * constructor creates every composite child, and CamposCorrectos and Clonar rely on those children
 * being non-null. Error text comes from a per-property message table filled by SetPropertyError
 * and read by GetValidationError, while CamposCorrectos checks only the children's own IsValid
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class Trabajador : EntityBase
    {

        #region Atributos
        /// <summary>
        /// After construction these fields change only through the setters; the constructor writes
        /// them directly, so it raises no notifications.
        /// </summary>
        private string nombre;
        private string apellido1;
        private string apellido2;
        private string sexo;
        /// <summary>
        /// Typed as NAFSS, not as the NumeroAFSS class from this namespace; its check digit is
        /// recomputed through the Naff getter.
        /// </summary>
        private NAFSS naff;
        private DateTime? fechaNacimiento;
        private IPF iPF;
        private CodigoDescripcionDetail nacionalidad;
        private DateTime? fechaIngreso;
        private string textoOcupacion;
        private CodigoDescripcionDetail codigoOcupacion;
        private int? antiguedadDias;
        private int? antiguedadMeses;
        private CodigoDescripcionDetail tipoContrato;
        private CodigoDescripcionDetail regimenSS;
        private string situacion;
        private string textoConvenio;
        private CodigoDescripcionDetail codigoCNAE;
        private CodigoDescripcionDetail ocupacion;
        private string domicilio;
        private string telefono;
        private CodigoDescripcionDetail provincia;
        private CodigoDescripcionDetail municipio;
        private string codigoPostal;
        #endregion

        #region Propiedades
        /// <summary>
        /// Has no DataMember, so data contract serialization leaves it out. It stays null until
        /// SetPropertyError first runs, and then maps property names to error messages.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }
        [DataMember]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                // String == compares text, so assigning equal text raises no notifications; every
                // setter below follows the same guard-then-notify pattern.
                if (value == nombre) return;
                nombre = value;
                RaisePropertyChanged("Nombre");
                RaiseValidarPropertyChanged("Nombre");
            }
        }
        [DataMember]
        public string Apellido1
        {
            get { return apellido1; }
            set
            {
                if (value == apellido1) return;
                apellido1 = value;
                RaisePropertyChanged("Apellido1");
                RaiseValidarPropertyChanged("Apellido1");
            }
        }
        [DataMember]
        public string Apellido2
        {
            get { return apellido2; }
            set
            {
                if (value == apellido2) return;
                apellido2 = value;
                RaisePropertyChanged("Apellido2");
                RaiseValidarPropertyChanged("Apellido2");
            }
        }
        [DataMember]
        public string Sexo
        {
            get { return sexo; }
            set
            {
                if (value == sexo) return;
                sexo = value;
                RaisePropertyChanged("Sexo");
                RaiseValidarPropertyChanged("Sexo");
            }
        }
        [DataMember]
        public NAFSS Naff
        {
            // Each read recomputes and overwrites DigitoControl whenever a non-empty number is
            // present, so a digit set by hand does not survive the next read. The serializer also
            // goes through this getter, so serialized data carries the calculated digit.
            get
            {
                if (naff != null && (!naff.EstaVacio()))
                {
                    naff.DigitoControl = naff.DigitoControlCalculado();
                }
                return naff;
            }
            set
            {
                // Only replacing the NAFSS instance raises notifications for Naff; edits to the
                // parts of the current instance do not pass through this setter.
                if (value == naff) return;
                naff = value;
                RaisePropertyChanged("Naff");
                RaiseValidarPropertyChanged("Naff");
            }
        }
        [DataMember]
        public DateTime? FechaNacimiento
        {
            get { return fechaNacimiento; }
            set
            {
                // Nullable.Equals treats two nulls as equal and compares the values otherwise, so
                // clearing an already empty date raises nothing.
                if (Nullable.Equals(value, fechaNacimiento)) return;
                fechaNacimiento = value;
                RaisePropertyChanged("FechaNacimiento");
                RaiseValidarPropertyChanged("FechaNacimiento");
            }
        }
        [DataMember]
        public IPF IPF
        {
            get { return iPF; }
            set
            {
                if (value == iPF) return;
                iPF = value;
                RaisePropertyChanged("IPF");
                RaiseValidarPropertyChanged("IPF");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail Nacionalidad
        {
            get { return nacionalidad; }
            set
            {
                if (value == nacionalidad) return;
                nacionalidad = value;
                RaisePropertyChanged("Nacionalidad");
                RaiseValidarPropertyChanged("Nacionalidad");
            }
        }
        [DataMember]
        public DateTime? FechaIngreso
        {
            get { return fechaIngreso; }
            set
            {
                if (Nullable.Equals(value, fechaIngreso)) return;
                fechaIngreso = value;
                RaisePropertyChanged("FechaIngreso");
                RaiseValidarPropertyChanged("FechaIngreso");
            }
        }
        [DataMember]
        public string TextoOcupacion
        {
            get { return textoOcupacion; }
            set
            {
                if (value == textoOcupacion) return;
                textoOcupacion = value;
                RaisePropertyChanged("TextoOcupacion");
                RaiseValidarPropertyChanged("TextoOcupacion");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail CodigoOcupacion
        {
            get { return codigoOcupacion; }
            set
            {
                if (value == codigoOcupacion) return;
                codigoOcupacion = value;
                RaisePropertyChanged("CodigoOcupacion");
                RaiseValidarPropertyChanged("CodigoOcupacion");
            }
        }
        [DataMember]
        public int? AntiguedadDias
        {
            get { return antiguedadDias; }
            set
            {
                if (Nullable.Equals(value, antiguedadDias)) return;
                antiguedadDias = value;
                RaisePropertyChanged("AntiguedadDias");
                RaiseValidarPropertyChanged("AntiguedadDias");
            }
        }
        [DataMember]
        public int? AntiguedadMeses
        {
            get { return antiguedadMeses; }
            set
            {
                if (Nullable.Equals(value, antiguedadMeses)) return;
                antiguedadMeses = value;
                RaisePropertyChanged("AntiguedadMeses");
                RaiseValidarPropertyChanged("AntiguedadMeses");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail TipoContrato
        {
            get { return tipoContrato; }
            set
            {
                if (value == tipoContrato) return;
                tipoContrato = value;
                RaisePropertyChanged("TipoContrato");
                RaiseValidarPropertyChanged("TipoContrato");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail RegimenSS
        {
            get { return regimenSS; }
            set
            {
                if (value == regimenSS) return;
                regimenSS = value;
                RaisePropertyChanged("RegimenSS");
                RaiseValidarPropertyChanged("RegimenSS");
            }
        }
        [DataMember]
        public string Situacion
        {
            get { return situacion; }
            set
            {
                if (value == situacion) return;
                situacion = value;
                RaisePropertyChanged("Situacion");
                RaiseValidarPropertyChanged("Situacion");
            }
        }
        [DataMember]
        public string TextoConvenio
        {
            get { return textoConvenio; }
            set
            {
                if (value == textoConvenio) return;
                textoConvenio = value;
                RaisePropertyChanged("TextoConvenio");
                RaiseValidarPropertyChanged("TextoConvenio");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail CodigoCNAE
        {
            get { return codigoCNAE; }
            set
            {
                if (value == codigoCNAE) return;
                codigoCNAE = value;
                RaisePropertyChanged("CodigoCNAE");
                RaiseValidarPropertyChanged("CodigoCNAE");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail Ocupacion
        {
            get { return ocupacion; }
            set
            {
                if (value == ocupacion) return;
                ocupacion = value;
                RaisePropertyChanged("Ocupacion");
                RaiseValidarPropertyChanged("Ocupacion");
            }
        }
        [DataMember]
        public string Domicilio
        {
            get { return domicilio; }
            set
            {
                if (value == domicilio) return;
                domicilio = value;
                RaisePropertyChanged("Domicilio");
                RaiseValidarPropertyChanged("Domicilio");
            }
        }
        [DataMember]
        public string Telefono
        {
            get { return telefono; }
            set
            {
                if (value == telefono) return;
                telefono = value;
                RaisePropertyChanged("Telefono");
                RaiseValidarPropertyChanged("Telefono");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail Provincia
        {
            get { return provincia; }
            set
            {
                if (value == provincia) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
                RaiseValidarPropertyChanged("Provincia");
            }
        }
        [DataMember]
        public CodigoDescripcionDetail Municipio
        {
            get { return municipio; }
            set
            {
                if (value == municipio) return;
                municipio = value;
                RaisePropertyChanged("Municipio");
                RaiseValidarPropertyChanged("Municipio");
            }
        }
        [DataMember]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                if (value == codigoPostal) return;
                codigoPostal = value;
                RaisePropertyChanged("CodigoPostal");
                RaiseValidarPropertyChanged("CodigoPostal");
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Each CodigoDescripcionDetail is tagged with its own TiposCodigoDescripcion value. The
        /// children must exist because CamposCorrectos and Clonar dereference them without null
        /// checks.
        /// </summary>
        public Trabajador()
            : base()
        {
            iPF = new IPF();
            naff = new NAFSS();
            nacionalidad = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.PAISES);
            codigoOcupacion = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.CNO);
            tipoContrato = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.CONTRATOS);
            regimenSS = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.REGSSOCIAL);
            codigoCNAE = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.CNAET);
            ocupacion = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.OCUPACION);
            provincia = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.PROVINCIAS);
            municipio = new CodigoDescripcionDetail(Enumeraciones.TiposCodigoDescripcion.MUNICIPIOS);
            // situacion is the only text field given a value, the empty string; the other text
            // fields start null.
            situacion = string.Empty;
        }

        #endregion

        #region Validacion
        /// <summary>
        /// Public entry to the protected GetValidationError, so code outside the class hierarchy
        /// can ask for one property's message.
        /// </summary>
        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }
        public IEnumerable<string> GetPropertyNames()
        {
            // Returns the same list the base class sees through PropertyNames.
            return PropertyNames;
        }

        /// <summary>
        /// Builds a new array on each read, listing all 24 properties in declaration order. Each
        /// name must match, exactly and case-sensitively, the string used in that property's
        /// notifications and as its key in SetPropertyError.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new[]
                {
                    "Nombre",
                    "Apellido1",
                    "Apellido2",
                    "Sexo",
                    "Naff",
                    "FechaNacimiento",
                    "IPF",
                    "Nacionalidad",
                    "FechaIngreso",
                    "TextoOcupacion",
                    "CodigoOcupacion",
                    "AntiguedadDias",
                    "AntiguedadMeses",
                    "TipoContrato",
                    "RegimenSS",
                    "Situacion",
                    "TextoConvenio",
                    "CodigoCNAE",
                    "Ocupacion",
                    "Domicilio",
                    "Telefono",
                    "Provincia",
                    "Municipio",
                    "CodigoPostal"
                };
            }
        }
        /// <summary>
        /// Blank names give null, a stored message gives that text trimmed, and every other name
        /// gives the empty string. For example, after SetPropertyError("Telefono", " Falta ") this
        /// returns "Falta".
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {

            if (string.IsNullOrWhiteSpace(propertyName)) return null;

            // Needs both the key and a non-null value, so SetPropertyError(name, null) in effect
            // clears that property's error without removing the key.
            if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return this.ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }

            // Each case only breaks, so no property has a built-in rule; a rule added here must
            // return its message before the final return.
            switch (propertyName)
            {
                case "Nombre":
                    break;
                case "Apellido1":
                    break;
                case "Apellido2":
                    break;
                case "Sexo":
                    break;
                case "Naff":
                    break;
                case "FechaNacimiento":
                    break;
                case "IPF":
                    break;
                case "Nacionalidad":
                    break;
                case "FechaIngreso":
                    break;
                case "TextoOcupacion":
                    break;
                case "CodigoOcupacion":
                    break;
                case "AntiguedadDias":
                    break;
                case "AntiguedadMeses":
                    break;
                case "TipoContrato":
                    break;
                case "RegimenSS":
                    break;
                case "Situacion":
                    break;
                case "TextoConvenio":
                    break;
                case "CodigoCNAE":
                    break;
                case "Ocupacion":
                    break;
                case "Domicilio":
                    break;
                case "Telefono":
                    break;
                case "Provincia":
                    break;
                case "Municipio":
                    break;
                case "CodigoPostal":
                    break;
            }
            // Reached by any name, listed or not, that has no stored message.
            return string.Empty;
        }
        /// <summary>
        /// ANDs the IsValid flags of the ten composite children and stops at the first false. Plain
        /// text, date and number fields are not checked, and a child replaced by null through its
        /// setter makes this throw.
        /// </summary>
        public Boolean CamposCorrectos()
        {
            return iPF.IsValid 
                && naff.IsValid 
                && nacionalidad.IsValid 
                && codigoOcupacion.IsValid 
                && tipoContrato.IsValid 
                && regimenSS.IsValid 
                && codigoCNAE.IsValid 
                && ocupacion.IsValid 
                && provincia.IsValid 
                && municipio.IsValid;
        }
        #endregion

        #region Clonacion
        /// <summary>
        /// Copies into a fresh Trabajador through its setters, so the copy raises its own
        /// notifications; detalle, its Naff and its IPF must all be non-null.
        /// ListaMensajesErrorEnPropiedades is not copied, so the clone starts with no stored
        /// errors.
        /// </summary>
        public static Trabajador Clonar(Trabajador detalle)
        {
            Trabajador nuevo = new Trabajador();
            nuevo.Nombre = detalle.Nombre;
            nuevo.Apellido1 = detalle.Apellido1;
            nuevo.Apellido2 = detalle.Apellido2;
            nuevo.Sexo = detalle.Sexo;
            // The NAFSS parts are copied field by field into the child the constructor created, so
            // the clone does not share it. Every Naff read here goes through the getter, which can
            // recompute DigitoControl once the number is not empty, so the copied digit may be
            // replaced.
            nuevo.Naff.DigitoControl = detalle.Naff.DigitoControl;
            nuevo.Naff.Provincia = detalle.Naff.Provincia;
            nuevo.Naff.Secuencia = detalle.Naff.Secuencia;
            nuevo.FechaNacimiento = detalle.FechaNacimiento;
            // Like the NAFSS, the IPF is copied into the clone's own child, through its ClaveIPF
            // and TipoIPF only.
            nuevo.IPF.ClaveIPF = detalle.IPF.ClaveIPF;
            nuevo.IPF.TipoIPF = detalle.IPF.TipoIPF;
            // The code-description children go through CodigoDescripcionDetail.Clonar instead of
            // being assigned directly.
            nuevo.Nacionalidad = CodigoDescripcionDetail.Clonar(detalle.Nacionalidad);
            nuevo.FechaIngreso = detalle.FechaIngreso;
            nuevo.TextoOcupacion = detalle.TextoOcupacion;
            nuevo.CodigoOcupacion = CodigoDescripcionDetail.Clonar(detalle.CodigoOcupacion);
            nuevo.AntiguedadDias = detalle.AntiguedadDias;
            nuevo.AntiguedadMeses = detalle.AntiguedadMeses;
            nuevo.TipoContrato = CodigoDescripcionDetail.Clonar(detalle.TipoContrato);
            nuevo.RegimenSS = CodigoDescripcionDetail.Clonar(detalle.RegimenSS);
            nuevo.Situacion = detalle.Situacion;
            nuevo.TextoConvenio = detalle.TextoConvenio;
            nuevo.CodigoCNAE = CodigoDescripcionDetail.Clonar(detalle.CodigoCNAE);
            nuevo.Ocupacion = CodigoDescripcionDetail.Clonar(detalle.Ocupacion);
            nuevo.Domicilio = detalle.Domicilio;
            nuevo.Telefono = detalle.Telefono;
            nuevo.Provincia = CodigoDescripcionDetail.Clonar(detalle.Provincia);
            nuevo.Municipio = CodigoDescripcionDetail.Clonar(detalle.Municipio);
            nuevo.CodigoPostal = detalle.CodigoPostal;
            // The source is left as it was, except that reading detalle.Naff may have recomputed
            // its DigitoControl.
            return nuevo;
        }
        #endregion

        /// <summary>
        /// Creates the table on first use, then overwrites or adds the message for propertyName; a
        /// null propertyName makes the Hashtable throw ArgumentNullException.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if (ListaMensajesErrorEnPropiedades == null) ListaMensajesErrorEnPropiedades = new Hashtable();

            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Raises only PropertyChanged, not the validation notification, so listeners hear
            // about the property even though its value did not change.
            RaisePropertyChanged(propertyName);
        }
    }
}
