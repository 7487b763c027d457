/*
 * Four serializable states numbered explicitly: Inalterado 0, Nuevo 1, Modificado 2 and Borrado 3,
 * so Inalterado is the default.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [DataContract]
    public enum EstadoLogico
    {
        [EnumMember]
        Inalterado = 0,

        [EnumMember]
        Nuevo = 1,

        [EnumMember]
        Modificado = 2,

        [EnumMember]
        Borrado = 3
    }
}
