/*
 * Three explicit values: ContrataSubContrata 0 as the default, ETT 1 and Otra 2.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum TipoEmpresa
    {
        [EnumMember]
        ContrataSubContrata = 0,

        [EnumMember]
        ETT = 1,

        [EnumMember]
        Otra = 2
    }
}
