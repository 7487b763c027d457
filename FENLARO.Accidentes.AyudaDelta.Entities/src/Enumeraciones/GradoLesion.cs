/*
 * Numbered from 1, Leve 1 to Fallecimiento 4, so the default value 0 matches no member.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum GradoLesion
    {
        [EnumMember]
        Leve = 1,

        [EnumMember]
        Grave = 2,

        [EnumMember]
        MuyGrave = 3,

        [EnumMember]
        Fallecimiento = 4
    }
}
