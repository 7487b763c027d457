/*
 * Two serializable values: Indefinido 0, which is the default, and Temporal 1.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum Contrato
    {
        [EnumMember]
        Indefinido = 0,

        [EnumMember]
        Temporal = 1
    }
}
