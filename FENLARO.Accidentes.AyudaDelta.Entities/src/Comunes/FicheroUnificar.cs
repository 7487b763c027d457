/*
 * Adds four DataMember fields to FicheroBase (Mutua, NumeroPartes, Extension and EsCAT365), each
 * with the same skip-if-unchanged setter. A new instance starts with EstadoLogico set to Nuevo.
 * Validation errors come first from a per-instance Hashtable filled by SetPropertyError and then
 * from the base class's GetValidationError. ValidarEntidad turns IsValid and Error into a single
 * message string.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class FicheroUnificar: FicheroBase
    {
        #region Private Fields

        private string mutua;

        private int numeroPartes;

        private string extension;

        private bool esCAT365;

        /// <summary>
        /// Keyed by property name and created lazily; it is not a DataMember, so DataContract
        /// serialization omits stored messages.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        #endregion

        #region Public Properties

        [DataMember]
        public string Mutua
        {
            get { return this.mutua; }
            set
            {
                if (value == this.mutua)
                {
                    return;
                }

                this.mutua = value;
                RaisePropertyChanged("Mutua");
            }
        }

        [DataMember]
        public int NumeroPartes
        {
            get { return this.numeroPartes; }
            set
            {
                if (value == this.numeroPartes)
                {
                    return;
                }

                this.numeroPartes = value;
                RaisePropertyChanged("NumeroPartes");
            }
        }

        [DataMember]
        public string Extension
        {
            get { return this.extension; }
            set
            {
                if (value == this.extension)
                {
                    return;
                }

                this.extension = value;
                RaisePropertyChanged("Extension");
            }
        }

        [DataMember]
        public bool EsCAT365
        {
            get { return this.esCAT365; }
            set
            {
                if (value == this.esCAT365)
                {
                    return;
                }

                this.esCAT365 = value;
                RaisePropertyChanged("EsCAT365");
            }
        }

        public FicheroUnificar()
        {
            // Runs after FicheroBase's constructor, so the lists and contract already exist when
            // the state is set.
            this.EstadoLogico = EstadoLogico.Nuevo;
        }
        #endregion


        #region Overrides (PropertyNames)

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // These eight names are what this class reports through PropertyNames; they
                // replace any list the base class provides rather than adding to it.
                return new[]
                {
                    "TipoFichero",
                    "Mutua",
                    "NombreFichero",
                    "Fichero",
                    "NumeroPartes",
                    "Ruta",
                    "Extension",
                    "EsCAT365",
                };
            }
        }

        #endregion

        #region Implementación de IDataErrorInfo
        /// <summary>
        /// Public wrapper over the protected GetValidationError, declared here because FicheroBase
        /// does not declare one.
        /// </summary>
        public string GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }

            // A non-null stored message wins and is returned trimmed, skipping the base check
            // entirely.
            if (this.ListaMensajesErrorEnPropiedades != null && this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && this.ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                return this.ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }

            string result;

            // Falls back to the inherited validation; a base result that is null, empty or only
            // whitespace becomes string.Empty below.
            result = base.GetValidationError(propertyName);

            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }

            return string.Empty;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Stores or overwrites the message for the name and raises a change for it. Storing null
        /// makes GetValidationError fall through to the base check again.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if (this.ListaMensajesErrorEnPropiedades == null)
                this.ListaMensajesErrorEnPropiedades = new Hashtable();

            if (this.ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                this.ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                this.ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Returns the Error text only when IsValid is false; a valid entity yields string.Empty.
        /// </summary>
        public string ValidarEntidad()
        {
            string mensajeError = string.Empty;

            if (!this.IsValid)
                mensajeError = this.Error;

            return mensajeError;
        }

        #endregion
    }
}
