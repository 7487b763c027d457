/*
 * TrayectoIda 0 and TrayectoVuelta 1 come first, and the members Uno to Veinticuatro follow in a
 * row after them, so each of those holds its spelled-out number plus one.
 */
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    [DataContract]
    public enum HoraTrabajo
    {
        [EnumMember]
        TrayectoIda = 0,

        [EnumMember]
        TrayectoVuelta = 1,

        /// <summary>
        /// Uno is 2, Ocho is 9 and Veinticuatro is 25. Converting an hour n from 1 to 24 therefore
        /// needs n + 1, because casting 8 directly gives Siete.
        /// </summary>
        [EnumMember]
        Uno = 2,

        [EnumMember]
        Dos = 3,

        [EnumMember]
        Tres = 4,

        [EnumMember]
        Cuatro = 5,

        [EnumMember]
        Cinco = 6,

        [EnumMember]
        Seis = 7,

        [EnumMember]
        Siete = 8,

        [EnumMember]
        Ocho = 9,

        [EnumMember]
        Nueve = 10,

        [EnumMember]
        Diez = 11,

        [EnumMember]
        Once = 12,

        [EnumMember]
        Doce = 13,

        [EnumMember]
        Trece = 14,

        [EnumMember]
        Catorce = 15,

        [EnumMember]
        Quince = 16,

        [EnumMember]
        Dieciseis = 17,

        [EnumMember]
        Diecisiete = 18,

        [EnumMember]
        Dieciocho = 19,

        [EnumMember]
        Diecinueve = 20,

        [EnumMember]
        Veinte = 21,

        [EnumMember]
        Veintiuno = 22,

        [EnumMember]
        Veintidos = 23,

        [EnumMember]
        Veintitres = 24,

        [EnumMember]
        Veinticuatro = 25
    }
}
