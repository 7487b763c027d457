/*
 * Two serializable values: Accidente 0, which is the default, and Recaida 1.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum TipoAccidente
    {
        [EnumMember]
        Accidente = 0,

        [EnumMember]
        Recaida = 1
    }
}
