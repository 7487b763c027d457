/*
 * Carries the key of an accident report back as a response, inheriting from ResponseBase. The
 * constructor gives it a non-null key, and its setter stores a new key without raising any
 * notification.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente
{
    [Serializable]
    [DataContract]
    public class ParteAccidenteResponse :ResponseBase
    {
        private ParteAccidenteKey parteAccidenteKey;

        [DataMember]
        public ParteAccidenteKey ParteAccidenteKey
        {
            get { return parteAccidenteKey; }
            set
            {
                if (value == this.parteAccidenteKey) return;
                parteAccidenteKey = value;
            }
        }
        public ParteAccidenteResponse()
        {
            parteAccidenteKey = new ParteAccidenteKey();
        }
    }
}
