/*
 * Accidente holds the description of a workplace accident and exposes each datum as a property for
 * data binding and serialization. Each setter ignores a value equal to the current one and
 * otherwise stores it and raises a change notification and a validation notification through
 * EntityBase helpers. The constructor gives every coded field a CodigoDescripcionDetail of a fixed
 * catalogue type, and CamposCorrectos combines their IsValid flags. Error messages can be stored
 * per property with SetPropertyError, and GetValidationError returns them. Clonar builds a new
 * instance through the public setters and clones each coded field separately.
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
    /// For DataContractSerializer only the members marked DataMember are written, so
    /// ListaMensajesErrorEnPropiedades is not part of that contract.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Accidente : EntityBase
    { 
        #region Miembros privados

        /// <summary>
        /// Backing fields start as null; the nullable types let an unanswered date, hour or yes/no
        /// question stay distinct from a real false or zero.
        /// </summary>
        private Nullable<DateTime> fechaAccidente = null;
        private Nullable<DateTime> fechaBaja = null;
        private Nullable<int> horaDia = null;
        private string horaTrabajo = null;
        private Nullable<bool> trabajoHabitual = null;
        private Nullable<bool> evaluacionRiesgos = null;
        private string desAccidente = null;
        private string tipoLugar = null;
        /// <summary>
        /// Each CodigoDescripcionDetail field is replaced by the constructor with a typed instance,
        /// so it is non-null after construction unless a setter is later given null.
        /// </summary>
        private CodigoDescripcionDetail codTipoLugar = null;
        private string tipoTrabajo = null;
        private CodigoDescripcionDetail codTipoTrabajo = null;
        private string actFisica = null;
        private CodigoDescripcionDetail codActFisica = null;
        private CodigoDescripcionDetail codAgenteMaterialAF = null;
        private string desviacion = null;
        private CodigoDescripcionDetail codAccDes = null;
        private CodigoDescripcionDetail codAgenteMaterialDesv = null;
        private string formaLesion = null;
        private CodigoDescripcionDetail codFormaLesion = null;
        private string agenteCausante = null;
        private CodigoDescripcionDetail codAgenteCausante = null;
        private Nullable<bool> mas1Trabajador = null;
        private Nullable<bool> testigos = null;
        private string datosTestigos = null;
        /// <summary>
        /// Derived field: only the FechaAccidente setter writes it, because the DiaSemana setter
        /// discards its value.
        /// </summary>
        private string diaSemana = null;
        #endregion

        #region Propiedades públicas

        /// <summary>
        /// Lista con los mensajes de error devueltos por las propiedades del objeto.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        [DataMember]
        public Nullable<DateTime> FechaAccidente
        {
            get
            {
                return fechaAccidente;
            }
            // Order matters here: the day name is computed from the incoming value before the date
            // field is overwritten, so both fields change in the same call.
            set
            {
                // Nullable equality treats two nulls as equal and otherwise compares the dates, so
                // re-assigning the same date (or null over null) raises no notifications and
                // leaves DiaSemana untouched.
                if (value == fechaAccidente)
                    return;
                // Four or more 'd' characters format as the full day name in the current culture,
                // then upper-cased; e.g. a Monday under an English culture gives "MONDAY". A null
                // date stores an empty string rather than null.
                diaSemana = value.HasValue ? value.Value.ToString("dddddddd").ToUpper() : string.Empty;
                fechaAccidente = value;

                // Both properties are announced because DiaSemana has no setter path of its own,
                // so listeners learn about its change only from this setter.
                RaisePropertyChanged("FechaAccidente");
                RaiseValidarPropertyChanged("FechaAccidente");
                RaisePropertyChanged("DiaSemana");
                RaiseValidarPropertyChanged("DiaSemana");
            }
        }

        [DataMember]
        public Nullable<DateTime> FechaBaja
        {
            get
            {
                return fechaBaja;
            }
            set
            {
                // Same pattern as the other setters: equal value returns early, otherwise store
                // then notify; no relation to FechaAccidente is checked here.
                if (value == fechaBaja)
                    return;
                fechaBaja = value;

                RaisePropertyChanged("FechaBaja");
                RaiseValidarPropertyChanged("FechaBaja");
            }
        }

        [DataMember]
        public Nullable<int> HoraDia
        {
            get
            {
                return horaDia;
            }
            set
            {
                // Any int is accepted; no range is enforced for the hour in this setter.
                if (value == horaDia)
                    return;
                horaDia = value;

                RaisePropertyChanged("HoraDia");
                RaiseValidarPropertyChanged("HoraDia");
            }
        }

        [DataMember]
        public string HoraTrabajo
        {
            get
            {
                return horaTrabajo;
            }
            set
            {
                // String == compares text, so assigning equal text raises nothing, but null and an
                // empty string count as different and do notify.
                if (value == horaTrabajo)
                    return;
                horaTrabajo = value;

                RaisePropertyChanged("HoraTrabajo");
                RaiseValidarPropertyChanged("HoraTrabajo");
            }
        }

        [DataMember]
        public Nullable<bool> TrabajoHabitual
        {
            get
            {
                return trabajoHabitual;
            }
            set
            {
                // Nullable<bool> has three states; switching between null and false counts as a
                // change and notifies.
                if (value == trabajoHabitual)
                    return;
                trabajoHabitual = value;

                RaisePropertyChanged("TrabajoHabitual");
                RaiseValidarPropertyChanged("TrabajoHabitual");
            }
        }

        [DataMember]
        public Nullable<bool> EvaluacionRiesgos
        {
            get
            {
                return evaluacionRiesgos;
            }
            set
            {
                if (value == evaluacionRiesgos)
                    return;
                evaluacionRiesgos = value;

                RaisePropertyChanged("EvaluacionRiesgos");
                RaiseValidarPropertyChanged("EvaluacionRiesgos");
            }
        }

        [DataMember]
        public string DesAccidente
        {
            get
            {
                return desAccidente;
            }
            set
            {
                if (value == desAccidente)
                    return;
                desAccidente = value;

                RaisePropertyChanged("DesAccidente");
                RaiseValidarPropertyChanged("DesAccidente");
            }
        }

        /// <summary>
        /// Descripción Lugar
        /// </summary>
        [DataMember]
        public string TipoLugar
        {
            // Free-text description kept alongside CodTipoLugar; the two are stored independently
            // and nothing here keeps them consistent.
            get
            {
                return tipoLugar;
            }
            set
            {
                if (value == tipoLugar)
                    return;
                tipoLugar = value;

                RaisePropertyChanged("TipoLugar");
                RaiseValidarPropertyChanged("TipoLugar");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodTipoLugar
        {
            get
            {
                return codTipoLugar;
            }
            set
            {
                // Assigning the object already held returns early; a null is accepted here but
                // makes CamposCorrectos throw when it reads IsValid.
                if (value == codTipoLugar)
                    return;
                codTipoLugar = value;

                RaisePropertyChanged("CodTipoLugar");
                RaiseValidarPropertyChanged("CodTipoLugar");
            }
        }

        [DataMember]
        public string TipoTrabajo
        {
            get
            {
                return tipoTrabajo;
            }
            set
            {
                if (value == tipoTrabajo)
                    return;
                tipoTrabajo = value;

                RaisePropertyChanged("TipoTrabajo");
                RaiseValidarPropertyChanged("TipoTrabajo");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodTipoTrabajo
        {
            get
            {
                return codTipoTrabajo;
            }
            set
            {
                if (value == codTipoTrabajo)
                    return;
                codTipoTrabajo = value;

                RaisePropertyChanged("CodTipoTrabajo");
                RaiseValidarPropertyChanged("CodTipoTrabajo");
            }
        }

        [DataMember]
        public string ActFisica
        {
            get
            {
                return actFisica;
            }
            set
            {
                if (value == actFisica)
                    return;
                actFisica = value;

                RaisePropertyChanged("ActFisica");
                RaiseValidarPropertyChanged("ActFisica");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodActFisica
        {
            get
            {
                return codActFisica;
            }
            set
            {
                if (value == codActFisica)
                    return;
                codActFisica = value;

                RaisePropertyChanged("CodActFisica");
                RaiseValidarPropertyChanged("CodActFisica");
            }
        }

        /// <summary>
        /// Built with the AGENTES catalogue type, the same type used for CodAgenteMaterialDesv and
        /// CodAgenteCausante.
        /// </summary>
        [DataMember]
        public CodigoDescripcionDetail CodAgenteMaterialAF
        {
            get
            {
                return codAgenteMaterialAF;
            }
            set
            {
                if (value == codAgenteMaterialAF)
                    return;
                codAgenteMaterialAF = value;

                RaisePropertyChanged("CodAgenteMaterialAF");
                RaiseValidarPropertyChanged("CodAgenteMaterialAF");
            }
        }

        /// <summary>
        /// Descipción Desviación
        /// </summary>
        [DataMember]
        public string Desviacion
        {
            get
            {
                return desviacion;
            }
            set
            {
                if (value == desviacion)
                    return;
                desviacion = value;

                RaisePropertyChanged("Desviacion");
                RaiseValidarPropertyChanged("Desviacion");
            }
        }


        /// <summary>
        /// Built by the constructor with the DESVIACION catalogue type; Desviacion is its free-text
        /// companion.
        /// </summary>
        [DataMember]
        public CodigoDescripcionDetail CodAccDes
        {
            get
            {
                return codAccDes;
            }
            set
            {
                if (value == codAccDes)
                    return;
                codAccDes = value;

                RaisePropertyChanged("CodAccDes");
                RaiseValidarPropertyChanged("CodAccDes");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodAgenteMaterialDesv
        {
            get
            {
                return codAgenteMaterialDesv;
            }
            set
            {
                if (value == codAgenteMaterialDesv)
                    return;
                codAgenteMaterialDesv = value;

                RaisePropertyChanged("CodAgenteMaterialDesv");
                RaiseValidarPropertyChanged("CodAgenteMaterialDesv");
            }
        }


        /// <summary>
        /// Descripción Forma lesión
        /// </summary>
        [DataMember]
        public string FormaLesion
        {
            get
            {
                return formaLesion;
            }
            set
            {
                if (value == formaLesion)
                    return;
                formaLesion = value;

                RaisePropertyChanged("FormaLesion");
                RaiseValidarPropertyChanged("FormaLesion");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodFormaLesion
        {
            get
            {
                return codFormaLesion;
            }
            set
            {
                if (value == codFormaLesion)
                    return;
                codFormaLesion = value;

                RaisePropertyChanged("CodFormaLesion");
                RaiseValidarPropertyChanged("CodFormaLesion");
            }
        }

        /// <summary>
        /// Agente Causante
        /// </summary>
        [DataMember]
        public string AgenteCausante
        {
            get
            {
                return agenteCausante;
            }
            set
            {
                if (value == agenteCausante)
                    return;
                agenteCausante = value;

                RaisePropertyChanged("AgenteCausante");
                RaiseValidarPropertyChanged("AgenteCausante");
            }
        }

        [DataMember]
        public CodigoDescripcionDetail CodAgenteCausante
        {
            get
            {
                return codAgenteCausante;
            }
            set
            {
                if (value == codAgenteCausante)
                    return;
                codAgenteCausante = value;

                RaisePropertyChanged("CodAgenteCausante");
                RaiseValidarPropertyChanged("CodAgenteCausante");
            }
        }

        /// <summary>
        /// Same store-then-notify pattern; null means the question has not been answered.
        /// </summary>
        [DataMember]
        public Nullable<bool> Mas1Trabajador
        {
            get
            {
                return mas1Trabajador;
            }
            set
            {
                if (value == mas1Trabajador)
                    return;
                mas1Trabajador = value;

                RaisePropertyChanged("Mas1Trabajador");
                RaiseValidarPropertyChanged("Mas1Trabajador");
            }
        }

        [DataMember]
        public Nullable<bool> Testigos
        {
            get
            {
                return testigos;
            }
            set
            {
                if (value == testigos)
                    return;
                testigos = value;

                RaisePropertyChanged("Testigos");
                RaiseValidarPropertyChanged("Testigos");
            }
        }

        [DataMember]
        public string DatosTestigos
        {
            get
            {
                return datosTestigos;
            }
            set
            {
                if (value == datosTestigos)
                    return;
                datosTestigos = value;

                RaisePropertyChanged("DatosTestigos");
                RaiseValidarPropertyChanged("DatosTestigos");
            }
        }

        [DataMember]
        public string DiaSemana
        {
            get
            {
                return diaSemana;
            }
            // Assignments are discarded, so the value read is always whatever the FechaAccidente
            // setter last derived, including during deserialization and in Clonar.
            set
            {
            }
        }
        #endregion

        #region Construtor

        /// <summary>
        /// Assigns the fields directly instead of through the setters, so construction raises no
        /// notifications. Each coded field gets its catalogue type here, which the setters and
        /// Clonar do not change themselves.
        /// </summary>
        public Accidente()
        {
            codTipoLugar = new CodigoDescripcionDetail(TiposCodigoDescripcion.TPLUGAR);
            codTipoTrabajo = new CodigoDescripcionDetail(TiposCodigoDescripcion.TPTRABAJO);
            codActFisica = new CodigoDescripcionDetail(TiposCodigoDescripcion.ACTFISICA);
            codAgenteMaterialAF = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
            codAgenteMaterialDesv = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
            codFormaLesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.FRCONTACTO);
            codAgenteCausante = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
            codAccDes = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESVIACION);
            horaTrabajo = null;
        }

        #endregion

        #region métodos públicos

        /// <summary>
        /// Public entry point that forwards to the protected GetValidationError, so callers read
        /// the same stored message.
        /// </summary>
        public string GetError(string propertyName)
        {
            return GetValidationError (propertyName);
        }
        #endregion

        #region Validación

        /// <summary>
        /// Lists every DataMember property except DiaSemana, whose value is derived and cannot be
        /// assigned.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new[] 
                {
                    "FechaAccidente",
                    "FechaBaja",
                    "HoraDia",
                    "HoraTrabajo",
                    "TrabajoHabitual",
                    "EvaluacionRiesgos",
                    "DesAccidente",
                    "TipoLugar",
                    "CodTipoLugar",  
                    "TipoTrabajo",
                    "CodTipoTrabajo",
                    "ActFisica",
                    "CodActFisica",
                    "CodAgenteMaterialDesv",
                    "Desviacion",
                    "CodAgenteMaterialAF",                                       
                    "FormaLesion",
                    "CodFormaLesion",
                    "AgenteCausante",
                    "CodAgenteCausante",
                    "Mas1Trabajador",
                    "Testigos",
                    "DatosTestigos",
                    "CodAccDes"                  
                };
            }
        }

        /// <summary>
        /// Returns the error message for the property with the given name.
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {
            // A null, empty or whitespace name yields null, not an empty string, so callers can
            // tell "no property" from "no error".
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;
            else if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                // A stored message wins over the switch below; it is converted with ToString and
                // trimmed, e.g. "  Fecha obligatoria " becomes "Fecha obligatoria". Keys whose
                // value is null fall through as if absent.
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            else
            {
                // Every case only breaks, so for any name without a stored message, including
                // names not listed, the result is the empty string returned below.
                switch (propertyName)
                {
                    case "FechaAccidente":
                        break;
                    case "FechaBaja":
                        break;
                    case "HoraDia":
                        break;
                    case "HoraTrabajo":
                        break;
                    case "TrabajoHabitual":
                        break;
                    case "EvaluacionRiesgos":
                        break;
                    case "DesAccidente":
                        break;
                    case "TipoLugar":
                        break;
                    case "CodTipoLugar":
                        break;
                    case "TipoTrabajo":
                        break;
                    case "CodTipoTrabajo":
                        break;
                    case "ActFisica":
                        break;
                    case "CodActFisica":
                        break;
                    case "AgenteMaterialAF":
                        break;
                    case "Desviacion":
                        break;
                    case "AgenteMaterialDesv":
                        break;
                    case "FormaLesion":
                        break;
                    case "CodFormaLesion":
                        break;
                    case "AgenteCausante":
                        break;
                    case "CodAgenteCausante":
                        break;
                    case "Mas1Trabajador":
                        break;
                    case "Testigos":
                        break;
                    case "DatosTestigos":
                        break;

                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True only when all eight coded fields report IsValid; evaluation stops at the first
        /// false. Dates, flags and free-text fields are not checked, and every coded field must be
        /// non-null or reading IsValid throws.
        /// </summary>
        public bool CamposCorrectos()
        {
            return
                (
                    codTipoLugar.IsValid &&
                    codTipoTrabajo.IsValid &&
                    codActFisica.IsValid &&
                    codAgenteMaterialAF.IsValid &&
                    codAccDes.IsValid &&
                    codAgenteMaterialDesv.IsValid &&
                    codFormaLesion.IsValid &&
                    codAgenteCausante.IsValid

                );
        }


        #endregion

        /// <summary>
        /// Copies through the public setters, so the copy raises change and validation
        /// notifications as each value lands. A null detalle throws at the first property read.
        /// ListaMensajesErrorEnPropiedades is not copied, so the copy starts with no stored errors.
        /// </summary>
        public static Accidente Clonar(Accidente detalle)
        {
            Accidente copia = new Accidente();
            // Assigning FechaAccidente also derives the copy's DiaSemana from the same date.
            copia.FechaAccidente = detalle.FechaAccidente;
            copia.FechaBaja = detalle.FechaBaja;
            copia.TrabajoHabitual = detalle.TrabajoHabitual;
            copia.HoraDia = detalle.HoraDia;
            copia.HoraTrabajo = detalle.HoraTrabajo;
            copia.EvaluacionRiesgos = detalle.EvaluacionRiesgos;
            copia.DesAccidente = detalle.DesAccidente;
            copia.TipoLugar = detalle.TipoLugar;
            // Coded fields are cloned with CodigoDescripcionDetail.Clonar rather than shared,
            // replacing the instances the constructor created for the copy.
            copia.CodTipoLugar = CodigoDescripcionDetail.Clonar(detalle.CodTipoLugar) ;
            copia.TipoTrabajo = detalle.TipoTrabajo;
            copia.CodTipoTrabajo = CodigoDescripcionDetail.Clonar(detalle.CodTipoTrabajo);
            copia.ActFisica = detalle.ActFisica;
            copia.CodActFisica = CodigoDescripcionDetail.Clonar(detalle.CodActFisica);
            copia.CodAgenteMaterialAF = CodigoDescripcionDetail.Clonar(detalle.CodAgenteMaterialAF);
            copia.Desviacion = detalle.Desviacion;
            copia.CodAccDes = CodigoDescripcionDetail.Clonar(detalle.CodAccDes);
            copia.CodAgenteMaterialDesv = CodigoDescripcionDetail.Clonar(detalle.CodAgenteMaterialDesv);
            copia.FormaLesion = detalle.FormaLesion;
            copia.CodFormaLesion = CodigoDescripcionDetail.Clonar(detalle.CodFormaLesion);
            copia.AgenteCausante = detalle.AgenteCausante;
            copia.CodAgenteCausante = CodigoDescripcionDetail.Clonar(detalle.CodAgenteCausante);
            copia.Mas1Trabajador = detalle.Mas1Trabajador;
            copia.Testigos = detalle.Testigos;
            copia.DatosTestigos = detalle.DatosTestigos;              
            // Has no effect because the DiaSemana setter is empty; the copy's day name already
            // came from FechaAccidente.
            copia.DiaSemana = detalle.DiaSemana;
            return copia;
        }

        /// <summary>
        /// Creates the table on first use, then inserts or overwrites the message for that key.
        /// Hashtable rejects a null key, so propertyName must be non-null.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if(ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new Hashtable();
            // ContainsKey followed by the indexer assignment means a second call for the same
            // property replaces the earlier message instead of throwing a duplicate-key error.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Only the plain change notification is raised, not the validation one, so listeners
            // re-read the property and then fetch the new message through GetError.
            RaisePropertyChanged(propertyName);
        }
    }    
}
