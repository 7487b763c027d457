/*
 * Empties PARAMETROS, then checks that ParametrosData returns null when there is no row, creates
 * the row, updates it and reads back each column by name.
 */
using System;
using System.Data;
using System.Linq;
using FENLARO.Accidentes.AyudaDelta.Data;
using Xunit;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Fila de parámetros de la aplicación: alta cuando no la hay y modificación después, con los
    /// argumentos en el orden en que los pasa ParametrosBusiness.Grabar
    /// </summary>
    public class ParametrosDataTests
    {
        #region Pruebas

        [Fact]
        public void Parametros_SeCreanYDespuesSeModifican()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                // The schema scripts load one parameter row, so it is deleted first to start from
                // the "no row" case.
                bd.Fachada.Sql = "DELETE FROM PARAMETROS";
                bd.Fachada.ExecuteNonQuery();
                ParametrosData datos = new ParametrosData(bd.Fachada);
                Assert.Null(datos.ObtenerParametros());

                // The first value is the one later read back as maxbasereg; mutua is "061" here.
                datos.CrearParametros(4720.5, "061", "1", "1", "1", "B12345678", "", null, "", null);
                Assert.Equal("061", datos.ObtenerParametros()["mutua"].ToString());

                // Returns the number of rows changed: 1, since there is only one parameter row.
                Assert.Equal(1, datos.ModificarParametros(4909.5, "151", "2", "0", "", null, "1", "12345678Z", "1", "G08123456"));

                DataRow fila = datos.ObtenerParametros();
                // Read through ToString and parsed, so the check does not depend on how the engine
                // returns the stored number.
                Assert.Equal(4909.5, Convert.ToDouble(fila["maxbasereg"].ToString()));
                Assert.Equal(new[] { "151", "2", "0", "", "", "1", "12345678Z", "1", "G08123456" },
                             new[] { "mutua", "cat365", "tipoempresa", "tipoipfempresa", "claveipfempresa", "tipoipfcat365", "claveipfcat365", "tipoipfmutua", "claveipfmutua" }
                             .Select(columna => fila[columna].ToString()));
                // DBNull.Value.ToString() is empty, so the comparison above cannot tell a NULL
                // from an empty string; this checks that the null argument was stored as NULL.
                Assert.Equal(DBNull.Value, fila["claveipfempresa"]);
            }
        }

        #endregion Pruebas
    }
}
