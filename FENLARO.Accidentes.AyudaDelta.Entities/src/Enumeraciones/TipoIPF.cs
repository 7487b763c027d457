using System.Runtime.Serialization;
namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    /// <summary>
    /// Delt@ codes of the document type: NIF = 1, PAS = 2, NIE = 6.
    /// </summary>
    [DataContract]
    public enum TipoIPF
    {
        [EnumMember]
        NIF = 1,

        [EnumMember]
        PAS = 2,

        [EnumMember]
        NIE = 6
    }
}
