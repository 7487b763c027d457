/*
 * Holds an editable settings record (monthly limit, mutua, presentation type, representation type,
 * an auto-update flag and three CAT365 document/type pairs) and reports validation errors for it.
 * Each property setter ignores a value equal to the current one; otherwise it stores the value and
 * raises a change notification and a validation notification through the base class.
 * GetValidationError checks two error sources in order: messages pushed in through
 * SetPropertyError first, then built-in rules. Clonar builds a separate copy marked unchanged, and
 * ValidarEntidad turns the base validity state into a single message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using System.Collections;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Parametros
{
    [Serializable]
    [DataContract]
    public class ParametrosDetail : EntityBase
    {
        #region Propiedades
        private double? limiteMensual;
        [DataMember]
        public double? LimiteMensual
        {
            get
            {
                return limiteMensual;
            }
            set
            {
                // Equality is decided by ==, so assigning the current value (including null over
                // null) returns without any notification.
                if (value == limiteMensual)
                    return;
                limiteMensual = value;
                // The change notification comes first, then the validation notification for the
                // same name, and every setter in this class keeps that order.
                this.RaisePropertyChanged("LimiteMensual");
                this.RaiseValidarPropertyChanged("LimiteMensual");
            }
        }
        private CodigoDescripcionDetail mutua;
        [DataMember]
        public CodigoDescripcionDetail Mutua
        {
            get
            {
                return mutua;
            }
            set
            {
                if (value == mutua)
                    return;
                mutua = value;
                this.RaisePropertyChanged("Mutua");
                this.RaiseValidarPropertyChanged("Mutua");
            }
        }
        private Presentacion? tipoPresentacion;
        [DataMember]
        public Presentacion? TipoPresentacion
        {
            get
            {
                return tipoPresentacion;
            }
            set
            {
                if (value == tipoPresentacion)
                    return;
                tipoPresentacion = value;
                this.RaisePropertyChanged("TipoPresentacion");
                this.RaiseValidarPropertyChanged("TipoPresentacion");
            }
        }
        /// <summary>
        /// Holds per-property messages set from outside. It is created lazily by SetPropertyError
        /// and is consulted before the built-in rules. It is not a DataMember, so it does not
        /// travel in the data contract.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }
        private CIF docuEmpresaCAT365;
        [DataMember]
        public CIF DocuEmpresaCAT365
        {
            get
            {
                return docuEmpresaCAT365;
            }
            set
            {
                if (value == docuEmpresaCAT365)
                    return;
                docuEmpresaCAT365 = value;
                this.RaisePropertyChanged("DocuEmpresaCAT365");
                this.RaiseValidarPropertyChanged("DocuEmpresaCAT365");
            }
        }
        private string tipoEmpresaCAT365;
        [DataMember]
        public string TipoEmpresaCAT365
        {
            get
            {
                return tipoEmpresaCAT365;
            }
            set
            {
                if (value == tipoEmpresaCAT365)
                    return;
                tipoEmpresaCAT365 = value;
                this.RaisePropertyChanged("TipoEmpresaCAT365");
                this.RaiseValidarPropertyChanged("TipoEmpresaCAT365");
            }
        }
        private CIF docuPersonaCAT365;
        [DataMember]
        public CIF DocuPersonaCAT365
        {
            get
            {
                return docuPersonaCAT365;
            }
            set
            {
                if (value == docuPersonaCAT365)
                    return;
                docuPersonaCAT365 = value;
                this.RaisePropertyChanged("DocuPersonaCAT365");
                this.RaiseValidarPropertyChanged("DocuPersonaCAT365");
            }
        }
        private string tipoPersonaCAT365;
        [DataMember]
        public string TipoPersonaCAT365
        {
            get
            {
                return tipoPersonaCAT365;
            }
            set
            {
                if (value == tipoPersonaCAT365)
                    return;
                tipoPersonaCAT365 = value;
                this.RaisePropertyChanged("TipoPersonaCAT365");
                this.RaiseValidarPropertyChanged("TipoPersonaCAT365");
            }
        }
        private CIF docuMutuaCAT365;
        [DataMember]
        public CIF DocuMutuaCAT365
        {
            get
            {
                return docuMutuaCAT365;
            }
            set
            {
                if (value == docuMutuaCAT365)
                    return;
                docuMutuaCAT365 = value;
                this.RaisePropertyChanged("DocuMutuaCAT365");
                this.RaiseValidarPropertyChanged("DocuMutuaCAT365");
            }
        }
        private string tipoMutuaCAT365;
        [DataMember]
        public string TipoMutuaCAT365
        {
            get
            {
                return tipoMutuaCAT365;
            }
            set
            {
                if (value == tipoMutuaCAT365)
                    return;
                tipoMutuaCAT365 = value;
                this.RaisePropertyChanged("TipoMutuaCAT365");
                this.RaiseValidarPropertyChanged("TipoMutuaCAT365");
            }
        }
        private bool? autoactualizacion;
        [DataMember]
        public bool? Autoactualizacion
        {
            get
            {
                return autoactualizacion;
            }
            set
            {
                if (value == autoactualizacion)
                    return;
                autoactualizacion = value;
                this.RaisePropertyChanged("Autoactualizacion");
                this.RaiseValidarPropertyChanged("Autoactualizacion");
            }
        }
        private TipoRepresentante? tipoRepresentacion;
        [DataMember]
        public TipoRepresentante? TipoRepresentacion
        {
            get { return tipoRepresentacion; }
            set {
                if (value == tipoRepresentacion)
                    return;
                tipoRepresentacion = value;
                this.RaisePropertyChanged("TipoRepresentacion");
                this.RaiseValidarPropertyChanged("TipoRepresentacion");
            }
        }
        #endregion
        /// <summary>
        /// The constructor writes the fields directly, so building an instance raises no
        /// notifications. The three CIF values and Mutua start non-null, Mutua is typed as MUTUAS,
        /// and the presentation defaults to DELTA.
        /// </summary>
        public ParametrosDetail()
        {
            docuEmpresaCAT365 = new CIF();
            docuPersonaCAT365 = new CIF();
            docuMutuaCAT365 = new CIF();
            mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
            tipoPresentacion = Presentacion.DELTA;
        }
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // These names are exposed to the base class for validation. Each one reaching
                // GetValidationError goes through the stored-message check and then the switch,
                // where only LimiteMensual has a rule of its own.
                return new string[] { "LimiteMensual", "Mutua", "Tipo", "TipoCAT365", "DocuEmpresaCAT365", "DocuPersonaCAT365", "DocuMutuaCAT365", "TipoEmpresaCAT365", "TipoPersonaCAT365", "TipoMutuaCAT365" };
            }
        }
        /// <summary>
        /// Método que asigna un mensaje de error a una propiedad.
        /// </summary>
        /// <param name="propertyName">Nombre Propiedad</param>
        /// <param name="ErrorMsg">Mensaje de Error a Asignar</param>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created on first use, so it may still be null when GetValidationError
            // runs.
            if (this.ListaMensajesErrorEnPropiedades == null)
                this.ListaMensajesErrorEnPropiedades = new Hashtable();
            // An existing key is overwritten, so each property keeps only its latest message.
            if (this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                this.ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                this.ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);
            // Only the change notification is raised here, not the validation one that the setters
            // also send.
            this.RaisePropertyChanged(propertyName);
        }
        protected override string GetValidationError(string propertyName)
        {
            // Empty or whitespace names yield null rather than the string.Empty returned further
            // down.
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // A stored non-null message wins over every built-in rule and is returned trimmed. A
            // key stored with a null message falls through to the switch.
            if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                //Devuelve el mensaje en caso que exista alguno en el Hashtable para esa Propiedad.
                return this.ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            else
            {

                // Only LimiteMensual has a rule: when it has no value, message D0015 is fetched
                // with "El Limite Mensual" as its argument. Every other name, listed here or not,
                // ends at string.Empty.
                switch (propertyName)
                {
                    case "LimiteMensual":
                        if (!limiteMensual.HasValue)
                            return MensajesUsuario.Current.ObtenerMensajeFuncional("D0015", new string[] { "El Limite Mensual" });
                        break;
                    case "Mutua":
                        break;
                    case "Tipo":
                        break;
                    case "TipoCAT365":
                        break;
                    case "DocuEmpresaCAT365":
                        break;
                    case "DocuPersonaCAT365":
                        break;
                    case "DocuMutuaCAT365":
                        break;
                }
                return string.Empty;
            }
        }
        public static ParametrosDetail Clonar(ParametrosDetail parametro)
        {
            // The copy starts from a fresh instance, so constructor defaults apply to anything not
            // copied below. The error table is not carried over, and each setter call raises its
            // notifications on the copy.
            ParametrosDetail copia = new ParametrosDetail();
            // parametro must not be null, because its first member access here would throw.
            copia.Autoactualizacion = parametro.Autoactualizacion;
            // The CIF values are assigned as they are, not rebuilt field by field like Mutua.
            copia.DocuEmpresaCAT365 = parametro.DocuEmpresaCAT365;
            copia.DocuMutuaCAT365 = parametro.DocuMutuaCAT365;
            copia.DocuPersonaCAT365 = parametro.DocuPersonaCAT365;
            copia.TipoEmpresaCAT365 = parametro.TipoEmpresaCAT365;
            copia.TipoMutuaCAT365 = parametro.TipoMutuaCAT365;
            copia.TipoPersonaCAT365 = parametro.TipoPersonaCAT365;
            copia.LimiteMensual = parametro.LimiteMensual;
            // When the source has no Mutua, the copy keeps the MUTUAS default from the constructor
            // instead of becoming null.
            if (parametro.Mutua != null)
            {
                // Mutua gets a new instance built from the source's Codigo, Descripcion, Tipo and
                // CerosIzq.
                copia.Mutua = new CodigoDescripcionDetail()
                {
                    Codigo = parametro.Mutua.Codigo,
                    Descripcion = parametro.Mutua.Descripcion,
                    Tipo = parametro.Mutua.Tipo,
                    CerosIzq = parametro.Mutua.CerosIzq
                };
            }   
            copia.TipoPresentacion = parametro.TipoPresentacion;
            copia.TipoRepresentacion = parametro.TipoRepresentacion;
            // The audit values are copied so the copy reports the same last modifier and
            // modification date.
            copia.UsuarioModificacion = parametro.UsuarioModificacion;
            copia.FechaModificacion = parametro.FechaModificacion;
            // This is set after every setter has run, so the copy ends marked unchanged.
            copia.EstadoLogico = EstadoLogico.Inalterado;
            return copia;

        }

        public string ValidarEntidad()
        {
            string mensajeValidacion = string.Empty;
            // The base Error text is returned only when IsValid is false. A valid entity gives
            // string.Empty.
            if (!IsValid)
                mensajeValidacion = Error;
            return mensajeValidacion;
        }
    }
}
