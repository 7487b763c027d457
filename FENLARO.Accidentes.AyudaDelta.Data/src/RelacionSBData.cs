using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Clase de datos de las relaciones de accidentes sin baja: la cabecera en PARTESSB y los
    /// trabajadores accidentados en DATOSTRABAJADORSB, unidos por CODPARTESB.
    /// </summary>
    public partial class RelacionSBData : IRelacionSBData
    {
        #region constantes

        /// <summary>
        /// Estado de una relación ya remesada
        /// </summary>
        private const string ESTADO_REMESADO = "R";

        #endregion constantes

        #region campos

        /// <summary>
        /// Fachada para el acceso a la fuente de datos
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;

        /// <summary>
        /// Datos de los partes con baja: el código de remesa es uno para los dos tipos de parte
        /// </summary>
        private ParteAccidenteData parteAccidenteData;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="fachadaDatos">Fachada para el acceso a la fuente de datos</param>
        public RelacionSBData(FachadaDatosRelacionalBase fachadaDatos)
        {
            this.fachadaDatos = fachadaDatos;
            this.parteAccidenteData = new ParteAccidenteData(fachadaDatos);
        }

        #endregion Constructor

        #region Métodos de consulta

        /// <summary>
        /// Consulta las relaciones sin baja según los filtros con valor
        /// </summary>
        /// <returns>Tabla con las relaciones, null si no hay ninguna</returns>
        public DataTable ConsultarPartesSB(string razonSocial, string cif, string ccc, int? mes, int? anio, string nafautonomo, string estado, string mutua, bool? impreso, DateTime? fechremesa, string codremesa, string formatoremesa)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM PARTESSB ");
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                if (!string.IsNullOrEmpty(razonSocial))
                {
                    where.Append(" RAZONSOCIAL LIKE @RAZONSOCIAL AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", "%" + razonSocial.Trim() + "%", DbType.String));
                }
                if (!string.IsNullOrEmpty(cif))
                {
                    where.Append(" CIF = @CIF AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@CIF", cif.Trim(), DbType.String));
                }
                // La cuenta de cotización y el NAF del autónomo se guardan los dos en CCCNAF.
                if (!string.IsNullOrEmpty(ccc))
                {
                    where.Append(" CCCNAF = @CCC AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@CCC", ccc.Trim(), DbType.String));
                }
                if (!string.IsNullOrEmpty(nafautonomo))
                {
                    where.Append(" CCCNAF = @NAF AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@NAF", nafautonomo.Trim(), DbType.String));
                }
                if (mes.HasValue)
                {
                    where.Append(" MES = @MES AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@MES", mes.Value, DbType.Int32));
                }
                if (anio.HasValue)
                {
                    where.Append(" ANIO = @ANIO AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@ANIO", anio.Value, DbType.Int32));
                }
                if (!string.IsNullOrEmpty(estado))
                {
                    where.Append(" ESTADO = @ESTADO AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@ESTADO", estado.Trim(), DbType.String));
                }
                if (!string.IsNullOrEmpty(mutua))
                {
                    where.Append(" MUTUA = @MUTUA AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@MUTUA", mutua.Trim(), DbType.String));
                }
                if (impreso.HasValue)
                {
                    where.Append(impreso.Value ? " IMPRESO = @IMPRESO AND " : " (IMPRESO IS NULL OR IMPRESO <> @IMPRESO) AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@IMPRESO", "S", DbType.String));
                }
                // La fecha de remesa se guarda con su hora: se busca el día entero.
                if (fechremesa.HasValue)
                {
                    where.Append(" FECHULTREMESA >= @FECHDESDE AND FECHULTREMESA < @FECHHASTA AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@FECHDESDE", fechremesa.Value.Date, DbType.DateTime));
                    parametros.Add(fachadaDatos.IncluirParametro("@FECHHASTA", fechremesa.Value.Date.AddDays(1), DbType.DateTime));
                }
                if (!string.IsNullOrEmpty(codremesa))
                {
                    where.Append(" REMESA = @REMESA AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@REMESA", codremesa.Trim(), DbType.String));
                }
                if (!string.IsNullOrEmpty(formatoremesa))
                {
                    where.Append(" FORMATOREMESA = @FORMATOREMESA AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@FORMATOREMESA", formatoremesa.Trim(), DbType.String));
                }

                if (where.ToString().Trim() != "WHERE")
                {
                    sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                }
                sql.Append(" ORDER BY CODPARTESB ");

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " las relaciones de accidentes sin baja" }, ex);
            }
        }

        /// <summary>
        /// Consulta los trabajadores de una relación, en el orden en que se dieron de alta
        /// </summary>
        /// <param name="codParteSB">Código de la relación</param>
        /// <returns>Tabla con los trabajadores, null si no tiene ninguno</returns>
        public DataTable ConsultaTrabajadorSB(long? codParteSB)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM DATOSTRABAJADORSB WHERE CODPARTESB = @CODPARTESB ORDER BY CODTRABSB ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codParteSB, DbType.Int64));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " los trabajadores de la relación" }, ex);
            }
        }

        /// <summary>
        /// Consulta los códigos de las relaciones emitidas entre las dos fechas, ambas incluidas
        /// </summary>
        /// <returns>Tabla con la columna codpartesb, null si no hay ninguna</returns>
        public DataTable ConsultaDatosPartesSBFecha(DateTime? fechdesde, DateTime? fechhasta)
        {
            try
            {
                // Mismo predicado que BorrarPartes por fechas: la fecha de emisión de la relación.
                StringBuilder sql = new StringBuilder().Append("SELECT CODPARTESB FROM PARTESSB WHERE FECHEMISION BETWEEN @fechdesde AND @fechhasta ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@fechdesde", fechdesde, DbType.DateTime));
                parametros.Add(fachadaDatos.IncluirParametro("@fechhasta", fechhasta, DbType.DateTime));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " el rango de relaciones de accidentes sin baja" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el código de la relación de un mes y año para una cuenta (o, sin ella, para un
        /// NAF de autónomo)
        /// </summary>
        /// <returns>Código de la relación, null si no existe</returns>
        public long? ObtenerCodigoParteSB(int? mes, int? anio, string nafautonomo, string ccc)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT CODPARTESB FROM PARTESSB WHERE MES = @MES AND ANIO = @ANIO AND CCCNAF = @CCCNAF ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@MES", mes, DbType.Int32));
                parametros.Add(fachadaDatos.IncluirParametro("@ANIO", anio, DbType.Int32));
                parametros.Add(fachadaDatos.IncluirParametro("@CCCNAF", string.IsNullOrEmpty(ccc) ? nafautonomo : ccc, DbType.String));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                if (datosConsulta != null && datosConsulta.Rows.Count > 0)
                    return Convert.ToInt64(datosConsulta.Rows[0][0].ToString().Trim());
                return null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " el código de la relación" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el mayor código de trabajador de una relación
        /// </summary>
        /// <returns>Último código de trabajador, 0 si la relación no tiene ninguno</returns>
        public int ObtenerUltimoCodTrabajadorSB(long codParteSB)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT COALESCE(MAX(CODTRABSB), 0) FROM DATOSTRABAJADORSB WHERE CODPARTESB = @CODPARTESB ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codParteSB, DbType.Int64));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                if (datosConsulta != null && datosConsulta.Rows.Count > 0)
                    return Convert.ToInt32(datosConsulta.Rows[0][0].ToString().Trim());
                return 0;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " el último trabajador de la relación" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el siguiente código de remesa. Es el mismo para partes con baja y relaciones
        /// sin baja, así que lo da ParteAccidenteData.
        /// </summary>
        public string ObtenerSiguienteCodigoRemesa()
        {
            return this.parteAccidenteData.ObtenerSiguienteCodigoRemesa();
        }

        /// <summary>
        /// Obtiene la cabecera de una relación
        /// </summary>
        /// <returns>Fila de PARTESSB, null si no existe</returns>
        public DataRow ObtenerDatosParteSB(long? codParteSB)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM PARTESSB WHERE CODPARTESB = @CODPARTESB ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codParteSB, DbType.Int64));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " los datos de la relación" }, ex);
            }
        }

        /// <summary>
        /// Obtiene la relación de una cuenta (o NAF) para un mes y año que aún no se ha remesado
        /// </summary>
        /// <returns>Fila de PARTESSB, null si no hay ninguna sin remesar</returns>
        public DataRow ObtenerParteSBNoRemesado(string cccnaf, int? mes, int? anio)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM PARTESSB WHERE CCCNAF = @CCCNAF AND MES = @MES AND ANIO = @ANIO AND (ESTADO IS NULL OR ESTADO <> @ESTADO) ORDER BY CODPARTESB ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@CCCNAF", cccnaf, DbType.String));
                parametros.Add(fachadaDatos.IncluirParametro("@MES", mes, DbType.Int32));
                parametros.Add(fachadaDatos.IncluirParametro("@ANIO", anio, DbType.Int32));
                parametros.Add(fachadaDatos.IncluirParametro("@ESTADO", ESTADO_REMESADO, DbType.String));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " la relación sin remesar" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el trabajador de una relación con el mismo documento y fecha de accidente
        /// </summary>
        /// <returns>Fila de DATOSTRABAJADORSB, null si no está</returns>
        public DataRow ObtenerDatosTrabajadorSB(long codParteSB, string tipoipf, string nif, DateTime? fechacte)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM DATOSTRABAJADORSB WHERE ");
                StringBuilder where = new StringBuilder();
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                where.Append(" CODPARTESB = @CODPARTESB AND ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codParteSB, DbType.Int64));
                this.IncluirCondicion(where, parametros, "TIPOIPF", string.IsNullOrEmpty(tipoipf) ? null : tipoipf.Trim(), DbType.String);
                this.IncluirCondicion(where, parametros, "CLAVEIPF", string.IsNullOrEmpty(nif) ? null : nif.Trim(), DbType.String);
                this.IncluirCondicion(where, parametros, "FECHACTE", fechacte, DbType.DateTime);

                sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " los datos del trabajador de la relación" }, ex);
            }
        }

        #endregion Métodos de consulta

        #region Métodos privados

        /// <summary>
        /// Añade "COLUMNA = @COLUMNA AND " con su parámetro, o "COLUMNA IS NULL AND " si no hay
        /// valor: los textos vacíos se guardan como NULL, así que así se vuelven a encontrar
        /// </summary>
        private void IncluirCondicion(StringBuilder where, List<IDbDataParameter> parametros, string columna, object valor, DbType tipo)
        {
            if (valor == null)
            {
                where.Append(" " + columna + " IS NULL AND ");
            }
            else
            {
                where.Append(" " + columna + " = @" + columna + " AND ");
                parametros.Add(fachadaDatos.IncluirParametro("@" + columna, valor, tipo));
            }
        }

        #endregion Métodos privados
    }
}
