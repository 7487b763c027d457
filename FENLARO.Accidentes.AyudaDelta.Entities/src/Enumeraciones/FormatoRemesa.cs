/*
 * Two serializable values: Delta 0, which is the default, and CAT365 1.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{

    [DataContract]
    public enum FormatoRemesa
    {
        [EnumMember]
        Delta = 0,

        [EnumMember]
        CAT365 = 1
    }
}
