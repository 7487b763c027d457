/*
 * Wraps a service response together with the key of the accident relation it concerns, held in a
 * plain auto-property.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB
{
    [Serializable, DataContract]    
    public class RelacionSBResponse : ResponseBase
    {
        [DataMember]
        public RelacionSBKey RelacionSBKey
        {
            get;
            set;
        }
    }
}
