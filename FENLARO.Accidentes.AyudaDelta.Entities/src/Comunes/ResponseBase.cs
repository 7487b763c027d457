/*
 * Base for responses that attaches a ValidationResponse, whose IsValidResponse flag follows
 * ErrorMessage: a new response is valid with an empty message, and setting a message flips the
 * flag.
 */
using System;
using System.Runtime.Serialization;


namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class ResponseBase : EntityBase
    {

        private ValidationResponse _validationResults;
        #region Constructor
        public ResponseBase()
            : base()
        {
            // Created up front so every response carries a validation result even when nothing
            // sets one.
            _validationResults = new ValidationResponse();
        }
        #endregion



        [DataMember]
        public ValidationResponse ValidationResults
        {
            get { return this._validationResults; }
            set
            {
                if (value == this._validationResults) return;
                this._validationResults = value;
            }
        }
        
    }

    [Serializable]
    [DataContract]
    public class ValidationResponse
    {
        #region Atributos
        private Boolean _isValidResponse;
        private String _errorMessage;

        #endregion


        #region Constructor
        /// <summary>
        /// The message field starts null, so assigning the empty string passes the equality check
        /// and recomputes IsValidResponse as true.
        /// </summary>
        public ValidationResponse()
        {
            IsValidResponse = true;
            ErrorMessage = String.Empty; 
        }
        #endregion


        [DataMember]
        public Boolean IsValidResponse
        {
            get { return this._isValidResponse; }
            set
            {
                if (value == this._isValidResponse) return;
                this._isValidResponse = value;
            }
        }
        [DataMember]
        public String ErrorMessage
        {
            get { return this._errorMessage; }
            set
            {
                if (value == this._errorMessage)
                    return;

                this._errorMessage = value;
                // Any non-empty text marks the response invalid, and null or empty text marks it
                // valid again; setting IsValidResponse directly afterwards overrides this.
                IsValidResponse = String.IsNullOrEmpty(this._errorMessage);
            }
        }
    }
}
