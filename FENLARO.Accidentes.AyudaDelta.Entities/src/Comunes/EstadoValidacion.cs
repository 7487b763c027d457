/*
 * No explicit numbers are given, so Valido is 0 and the default, Invalido is 1 and Validando is 2.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public enum EstadoValidacion
    {
        [EnumMember]
        Valido,

        [EnumMember]
        Invalido,

        [EnumMember]
        Validando
    }
}
