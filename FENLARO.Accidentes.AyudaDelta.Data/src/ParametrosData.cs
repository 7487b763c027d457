using System;
using System.Collections.Generic;
using System.Data;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Lee y guarda los parámetros de la aplicación en la tabla PARAMETROS, que tiene una sola
    /// fila: el límite mensual de la base, la mutua por defecto, el tipo de presentación y de
    /// representante, y los documentos de empresa, persona y mutua para CAT365.
    /// </summary>
    public class ParametrosData : IParametrosData
    {
        #region constantes

        /// <summary>
        /// Columnas de la tabla, en el orden de los argumentos de ModificarParametros y CrearParametros
        /// </summary>
        private const string COLUMNAS = "MAXBASEREG, MUTUA, CAT365, TIPOEMPRESA, TIPOIPFEMPRESA, CLAVEIPFEMPRESA, TIPOIPFCAT365, CLAVEIPFCAT365, TIPOIPFMUTUA, CLAVEIPFMUTUA";

        #endregion constantes

        #region campos

        /// <summary>
        /// Fachada para el acceso a la fuente de datos
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="fachadaDatos">Fachada para el acceso a la fuente de datos</param>
        public ParametrosData(FachadaDatosRelacionalBase fachadaDatos)
        {
            this.fachadaDatos = fachadaDatos;
        }

        #endregion Constructor

        #region Métodos IParametrosData

        /// <summary>
        /// Obtiene la fila de parámetros
        /// </summary>
        /// <returns>La fila, null si la tabla está vacía</returns>
        public DataRow ObtenerParametros()
        {
            try
            {
                fachadaDatos.Sql = "SELECT " + COLUMNAS + " FROM PARAMETROS ";
                fachadaDatos.IncluirParametros(new IDbDataParameter[0]);
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " los parámetros de la aplicación" }, ex);
            }
        }

        /// <summary>
        /// Modifica la fila de parámetros. Todas las columnas se escriben: un valor vacío la deja a NULL.
        /// </summary>
        /// <returns>Número de registros afectados</returns>
        public int ModificarParametros(double? maxbasereg, string mutua, string cat365, string tipoempresa, string tipoipfempresa, string claveipfempresa,
                                       string tipoipfcat365, string claveipfcat365, string tipoipfmutua, string claveipfmutua)
        {
            try
            {
                // La tabla tiene una sola fila, así que el UPDATE no lleva WHERE.
                fachadaDatos.Sql = "UPDATE PARAMETROS SET MAXBASEREG = @MAXBASEREG, MUTUA = @MUTUA, CAT365 = @CAT365, TIPOEMPRESA = @TIPOEMPRESA, " +
                                   "TIPOIPFEMPRESA = @TIPOIPFEMPRESA, CLAVEIPFEMPRESA = @CLAVEIPFEMPRESA, TIPOIPFCAT365 = @TIPOIPFCAT365, " +
                                   "CLAVEIPFCAT365 = @CLAVEIPFCAT365, TIPOIPFMUTUA = @TIPOIPFMUTUA, CLAVEIPFMUTUA = @CLAVEIPFMUTUA ";
                fachadaDatos.IncluirParametros(this.Parametros(maxbasereg, mutua, cat365, tipoempresa, tipoipfempresa, claveipfempresa, tipoipfcat365, claveipfcat365, tipoipfmutua, claveipfmutua));
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los parámetros de la aplicación" }, ex);
            }
        }

        /// <summary>
        /// Crea la fila de parámetros
        /// </summary>
        /// <returns>Número de registros afectados</returns>
        public int CrearParametros(double? maxbasereg, string mutua, string cat365, string tipoempresa, string tipoipfempresa, string claveipfempresa,
                                   string tipoipfcat365, string claveipfcat365, string tipoipfmutua, string claveipfmutua)
        {
            try
            {
                fachadaDatos.Sql = string.Format("INSERT INTO PARAMETROS ({0}) VALUES ({1})", COLUMNAS,
                                   "@MAXBASEREG, @MUTUA, @CAT365, @TIPOEMPRESA, @TIPOIPFEMPRESA, @CLAVEIPFEMPRESA, @TIPOIPFCAT365, @CLAVEIPFCAT365, @TIPOIPFMUTUA, @CLAVEIPFMUTUA");
                fachadaDatos.IncluirParametros(this.Parametros(maxbasereg, mutua, cat365, tipoempresa, tipoipfempresa, claveipfempresa, tipoipfcat365, claveipfcat365, tipoipfmutua, claveipfmutua));
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0021", false, new string[] { ex.Message, " los parámetros de la aplicación" }, ex);
            }
        }

        #endregion Métodos IParametrosData

        #region Métodos privados

        /// <summary>
        /// Parámetros de las diez columnas. Los textos vacíos van como NULL y el resto sin espacios
        /// alrededor.
        /// </summary>
        private IDbDataParameter[] Parametros(double? maxbasereg, string mutua, string cat365, string tipoempresa, string tipoipfempresa, string claveipfempresa,
                                              string tipoipfcat365, string claveipfcat365, string tipoipfmutua, string claveipfmutua)
        {
            List<IDbDataParameter> parametros = new List<IDbDataParameter>();
            parametros.Add(fachadaDatos.IncluirParametro("@MAXBASEREG", maxbasereg, DbType.Double, ParameterDirection.Input));
            parametros.Add(this.ParametroTexto("@MUTUA", mutua));
            parametros.Add(this.ParametroTexto("@CAT365", cat365));
            parametros.Add(this.ParametroTexto("@TIPOEMPRESA", tipoempresa));
            parametros.Add(this.ParametroTexto("@TIPOIPFEMPRESA", tipoipfempresa));
            parametros.Add(this.ParametroTexto("@CLAVEIPFEMPRESA", claveipfempresa));
            parametros.Add(this.ParametroTexto("@TIPOIPFCAT365", tipoipfcat365));
            parametros.Add(this.ParametroTexto("@CLAVEIPFCAT365", claveipfcat365));
            parametros.Add(this.ParametroTexto("@TIPOIPFMUTUA", tipoipfmutua));
            parametros.Add(this.ParametroTexto("@CLAVEIPFMUTUA", claveipfmutua));
            return parametros.ToArray();
        }

        /// <summary>
        /// Parámetro de texto: NULL si viene vacío
        /// </summary>
        private IDbDataParameter ParametroTexto(string nombre, string valor)
        {
            return fachadaDatos.IncluirParametro(nombre, string.IsNullOrEmpty(valor) ? (object)DBNull.Value : valor.Trim(), DbType.String, ParameterDirection.Input);
        }

        #endregion Métodos privados
    }
}
