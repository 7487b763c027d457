/*
 * Members are numbered 0 to 2, each with a StringValue attribute whose text matches its name, and
 * NONE is the default.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum Presentacion
    {
        [EnumMember]
        [StringValue("NONE")]
        NONE = 0,

        [EnumMember]
        [StringValue("DELTA")]
        DELTA = 1,

        [EnumMember]
        [StringValue("DELTACONTA")]
        DELTACONTA = 2
    }
}
