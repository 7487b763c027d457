/*
 * Three explicit values in order: PendienteValidar 0 as the default, then PendienteRemesar 1 and
 * Remesado 2.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    public enum EstadoParte
    {
        [EnumMember]
        PendienteValidar = 0,

        [EnumMember]
        PendienteRemesar = 1,

        [EnumMember]
        Remesado = 2
    }
}
