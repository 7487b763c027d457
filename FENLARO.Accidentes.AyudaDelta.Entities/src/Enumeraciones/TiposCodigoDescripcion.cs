/*
 * Twenty members numbered in a row from ACTFISICA 0 to TPTRABAJO 19. CodigoDescripcionDetail
 * stores one as its Tipo, and its constructor passes it to EnumMapper to get the leading-zero
 * width applied to codes.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    public enum TiposCodigoDescripcion
    {
        [EnumMember]
        ACTFISICA = 0,

        [EnumMember]
        AGENTES = 1,

        [EnumMember]
        CNAET = 2,

        [EnumMember]
        CNAEE = 3,

        [EnumMember]
        CNO = 4,

        [EnumMember]
        CONTRATOS = 5,

        [EnumMember]
        DESCLESION = 6,

        [EnumMember]
        DESVIACION = 7,

        [EnumMember]
        EPIGRAFES = 8,

        [EnumMember]
        FRCONTACTO = 9,

        [EnumMember]
        MUNICIPIOS = 10,

        [EnumMember]
        MUTUAS = 11,

        [EnumMember]
        OCUPACION = 12,

        [EnumMember]
        OPERACION = 13,

        [EnumMember]
        PAISES = 14,

        [EnumMember]
        PROVINCIAS = 15,

        [EnumMember]
        PRTCUERPO = 16,

        [EnumMember]
        REGSSOCIAL = 17,

        [EnumMember]
        TPLUGAR = 18,

        [EnumMember]
        TPTRABAJO = 19

    }
}
