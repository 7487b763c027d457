/*
 * Wraps a service response together with the security key it refers to, held in a plain
 * auto-property.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities
{
    [Serializable, DataContract]    
    public class SeguridadResponse : ResponseBase
    {
        [DataMember]
        public SeguridadKey SeguridadKey {
            get;
            set;
        }
    }
}
