using System.Runtime.Serialization;
namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    /// <summary>
    /// NIF is zero, so an unset document type reads as NIF.
    /// </summary>
    [DataContract]
    public enum TipoIPF
    {
        [EnumMember]
        NIF = 0,

        [EnumMember]
        PAS = 1,

        [EnumMember]
        NIE = 2
    }
}
