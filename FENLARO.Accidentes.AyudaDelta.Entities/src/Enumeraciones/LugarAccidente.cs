/*
 * Four serializable values numbered from 0 in declared order: CentroTrabajo, OtroTrabajo,
 * DesplazamientoJornada and Itinere, which is 3.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum LugarAccidente
    {
        [EnumMember]
        CentroTrabajo = 0,

        [EnumMember]
        OtroTrabajo = 1,

        [EnumMember]
        DesplazamientoJornada = 2,

        [EnumMember]
        Itinere = 3
    }
}
