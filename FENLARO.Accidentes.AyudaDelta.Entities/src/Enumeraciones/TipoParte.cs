/*
 * Three explicit values: ParteConBaja 0 as the default, RelacionSB 1 and PartesCSV 2.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum TipoParte
    {
        [EnumMember]
        ParteConBaja = 0,

        [EnumMember]
        RelacionSB = 1,

        [EnumMember]
        PartesCSV = 2
    }
}
