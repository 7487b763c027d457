/*
 * Two serializable values: Hospitalaria 0, which is the default, and Ambulatoria 1.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum TipoAsistencia
    {
        [EnumMember]
        Hospitalaria = 0,

        [EnumMember]
        Ambulatoria = 1
    }
}
