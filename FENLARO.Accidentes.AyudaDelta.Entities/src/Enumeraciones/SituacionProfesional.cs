/*
 * Four values numbered 0 to 3 in declared order, with AsalariadoPrivado first and the default, and
 * AutonomoSinAsalariado last.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum SituacionProfesional
    {
        [EnumMember]
        AsalariadoPrivado = 0,

        [EnumMember]
        AsalariadoPublico = 1,

        [EnumMember]
        AutonomoConAsalariado = 2,

        [EnumMember]
        AutonomoSinAsalariado = 3
    }
}
