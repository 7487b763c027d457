using System;
using System.Data;
using FENLARO.Accidentes.AyudaDelta.Data;
using Xunit;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Listas de códigos que se distribuyen (03_CodigosDescripcion.sql), leídas por su tipo, código,
    /// filtro y fecha de vigencia
    /// </summary>
    public class CodigoDescripcionDataTests
    {
        #region Pruebas

        [Theory]
        [InlineData("CONTRATOS", "401", "", "2022-03-30", "Duración determinada. Tiempo completo. Obra o servicio determinado")]
        [InlineData("CONTRATOS", "401", "", "2022-03-31", null)]
        [InlineData("CNAEE", "412", "", "2009-01-01", "Construcción de edificios")]
        [InlineData("CNAEE", "412", "", "2008-12-31", null)]
        [InlineData("MUNICIPIOS", "08019", "08", "2024-05-01", "Barcelona")]
        [InlineData("MUNICIPIOS", "08019", "28", "2024-05-01", null)]
        [InlineData("OCUPACION", "a", "8211", "2024-05-01", "Personal en trabajos exclusivos de oficina")]
        [InlineData("PROVINCIAS", "", "", "2024-05-01", null)]
        public void ObtenerDescripcion_SoloDentroDeSuVigenciaYFiltro(string tipo, string codigo, string filtro, string fecha, string esperada)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                // La hora de la fecha no cuenta: el último día de vigencia vale entero
                DataRow fila = new CodigoDescripcionData(bd.Fachada).ObtenerDescripcion(tipo, codigo, filtro, DateTime.Parse(fecha).AddHours(15));

                Assert.Equal(esperada, fila == null ? null : fila["descripcion"].ToString());
            }
        }

        #endregion Pruebas
    }
}
