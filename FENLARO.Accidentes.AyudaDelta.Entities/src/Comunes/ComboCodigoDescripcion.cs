/*
 * Data contract with four generic string values and a description, all serialized, carried as a
 * plain record with no logic of its own.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [DataContract]
    public class ComboCodigoDescripcion
    {
        [DataMember]
        public String ValorUno { get; set; }
        [DataMember]
        public String ValorDos { get; set; }
        [DataMember]
        public String ValorTres { get; set; }
        [DataMember]
        public String ValorCuatro { get; set; }
        [DataMember]
        public String DescripcionCodigo { get; set; }
    }
}
