/*
 * Checks that each parte state converts both ways between the one-letter code kept in the
 * database, the enum value and the label the screens compare. This holds for V, P and R.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using Xunit;

namespace AyudaDelta.Tests.Entidades
{
    /// <summary>
    /// Estado del parte: la base de datos guarda la letra y las pantallas comparan la etiqueta.
    /// </summary>
    public class EnumMapperTests
    {
        #region EstadoParte

        [Theory]
        [InlineData("V", EstadoParte.PendienteValidar, "PDTE. VALIDAR")]
        [InlineData("P", EstadoParte.PendienteRemesar, "PDTE. REMESAR")]
        [InlineData("R", EstadoParte.Remesado, "REMESADO")]
        public void EstadoParte_CodigoEnumeradoYEtiqueta(string codigo, EstadoParte estado, string etiqueta)
        {
            // Every direction is asserted for each row, so a mapping that works only one way fails
            // here.
            Assert.Equal(estado, EnumMapper.CodeEnumEstadoParte(codigo));
            Assert.Equal(codigo, EnumMapper.DecodeEnumEstadoParte(estado));
            Assert.Equal(etiqueta, EnumMapper.DecodeEnumEstadoParteDes(estado));
            Assert.Equal(estado, EnumMapper.CodeEnumEstadoParteDes(etiqueta));
        }

        #endregion
    }
}
