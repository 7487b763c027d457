/*
 * Data-contract response bundling lists of ParteAccidenteDetail and RelacionSBDetail items, a
 * FileDataContract, a message and several integer counters. The constructor creates both lists and
 * the contract so callers can fill them without null checks; the message stays null and the
 * counters start at zero. Setters only store a value that differs from the current one and, unlike
 * the entity classes, raise no change notifications. Bound views therefore see list contents
 * change through BindingList events, but not a whole list being replaced.
 */
using System;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using System.ComponentModel;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class FicheroResponse : ResponseBase
    {
        #region Constructor
        /// <summary>
        /// The lists and the contract are created here because the getters return the fields as
        /// they are and never create them on demand.
        /// </summary>
        public FicheroResponse()
            : base()
        {
            this.contract = new FileDataContract();
            this.lstRelaciones = new BindingList<RelacionSBDetail>();
            this.lstPartes = new BindingList<ParteAccidenteDetail>();
        }
        #endregion


        #region atributos
        private BindingList<ParteAccidenteDetail> lstPartes;
        private BindingList<RelacionSBDetail> lstRelaciones;
        private FileDataContract contract;
        private string mensaje;
        private int numeroformatoerroneo;
        private int numeroFicherosIgnorados;
        private int numeroFicherosErroneos;
        private int numeroPartes;
        private int numeroFicherosIgnoradosTrabajadoresProcesados;
        #endregion

        #region Propiedades
        /// <summary>
        /// The equality check compares list references, so assigning the same instance does
        /// nothing, while any other instance replaces it, even one with equal contents.
        /// </summary>
        [DataMember]
        public BindingList<ParteAccidenteDetail> ListaPartes
        {
            get { return this.lstPartes; }
            set
            {
                if (value == this.lstPartes) return;
                this.lstPartes = value;
            }
        }
        [DataMember]
        public BindingList<RelacionSBDetail> ListaRelaciones
        {
            get { return this.lstRelaciones; }
            set
            {
                if (value == this.lstRelaciones) return;
                this.lstRelaciones = value;
            }
        }
        [DataMember]
        public string Mensaje
        {
            get { return this.mensaje; }
            set
            {
                if (value == this.mensaje) return;
                this.mensaje = value;
            }
        }
        [DataMember]
        public int NumeroFormatoErroneo
        {
            get { return this.numeroformatoerroneo; }
            set
            {
                if (value == this.numeroformatoerroneo) return;
                this.numeroformatoerroneo = value;
            }
        }
        [DataMember]
        public int NumeroFicherosIgnorados
        {
            get { return this.numeroFicherosIgnorados; }
            set
            {
                if (value == this.numeroFicherosIgnorados) return;
                this.numeroFicherosIgnorados = value;
            }
        }
        [DataMember]
        public int NumeroFicherosErroneos
        {
            get { return this.numeroFicherosErroneos; }
            set
            {
                if (value == this.numeroFicherosErroneos) return;
                this.numeroFicherosErroneos = value;
            }
        }
        [DataMember]
        public int NumeroPartes
        {
            get { return this.numeroPartes; }
            set
            {
                if (value == this.numeroPartes) return;
                this.numeroPartes = value;
            }
        }
        [DataMember]
        public int NumeroFicherosIgnoradosTrabajadoresProcesados
        {
            get { return this.numeroFicherosIgnoradosTrabajadoresProcesados; }
            set
            {
                if (value == this.numeroFicherosIgnoradosTrabajadoresProcesados) return;
                this.numeroFicherosIgnoradosTrabajadoresProcesados = value;
            }
        }
        /// <summary>
        /// Unlike the other setters this one assigns without comparing, and it accepts null, which
        /// then replaces the contract created in the constructor.
        /// </summary>
        [DataMember]
        public FileDataContract Contract { get { return this.contract; } set { this.contract = value; } }
        #endregion

    }
}
