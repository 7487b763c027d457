/*
 * Numbers Empresa 0, Gestoria 1 and Mutua 2, each with a StringValue attribute whose text matches
 * its name.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum TipoRepresentante
    {
        [EnumMember]
        [StringValue("Empresa")]
        Empresa = 0,

        [EnumMember]
        [StringValue("Gestoria")]
        Gestoria = 1,

        [EnumMember]
        [StringValue("Mutua")]
        Mutua = 2
    }
}
