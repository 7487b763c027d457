/*
 * Two serializable values: Varon 0, which is the default, and Mujer 1.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum Sexo
    {
        [EnumMember]
        Varon = 0,

        [EnumMember]
        Mujer = 1
    }
}
