/*
 * Response that carries one CodRemesa string alongside the validation result inherited from
 * ResponseBase.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class CodRemesaResponse : ResponseBase
    {
        private string codRemesa;

        [DataMember]
        public string CodRemesa
        {
            get { return codRemesa; }
            set
            {
                if (value == codRemesa) return;
                codRemesa = value;
            }
        }

        public CodRemesaResponse()
            : base()
        {
            // Starts as the empty string rather than null, so a freshly built response always
            // yields a usable value.
            codRemesa = string.Empty;
        }
    }
}
