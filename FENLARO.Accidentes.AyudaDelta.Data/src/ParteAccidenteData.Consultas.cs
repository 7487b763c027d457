using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData : IParteAccidenteData
    {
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
        public ParteAccidenteData(FachadaDatosRelacionalBase fachadaDatos)
        {
            this.fachadaDatos = fachadaDatos;
        }

        #endregion Constructor

        #region Métodos de consulta

        /// <summary>
        /// Consulta los partes con los datos del trabajador. Cada filtro vacío se omite; los nombres
        /// se buscan en cualquier parte del texto y las fechas por día.
        /// </summary>
        /// <returns>Tabla de partes, o null si no hay ninguno</returns>
        public DataTable ConsultarPartes(string apellido1, string apellido2, string nombre, string tipoIPF, string claveIPF,
                                         DateTime? fechaAccidente, string ccc, string estado, string mutua, bool? impreso,
                                         string codigoremsa, DateTime? fechaRemesa, string formatoRemesa)
        {
            try
            {
                StringBuilder sql = new StringBuilder("SELECT P.CODPARTE, P.TIPOIPF, P.CLAVEIPF, P.FECHBAJA, P.FECHACTE, P.ACTERECA, P.CCC, P.MUTUA, ");
                sql.Append("P.FECHREMESA, P.ESTADO, P.CODREMESA, P.FORMATOREMESA, P.IMPRESO, T.NOMBRE, T.APELLIDO1, T.APELLIDO2 ");
                sql.Append("FROM PARTES P LEFT JOIN DATOSTRABAJADOR T ON T.CODPARTE = P.CODPARTE WHERE 1 = 1 ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                this.IncluirFiltroParecido(sql, parametros, "T.NOMBRE", "@nombre", nombre);
                this.IncluirFiltroParecido(sql, parametros, "T.APELLIDO1", "@apellido1", apellido1);
                this.IncluirFiltroParecido(sql, parametros, "T.APELLIDO2", "@apellido2", apellido2);
                this.IncluirFiltro(sql, parametros, "P.TIPOIPF", "@tipoipf", tipoIPF);
                this.IncluirFiltro(sql, parametros, "P.CLAVEIPF", "@claveipf", claveIPF);
                this.IncluirFiltroDia(sql, parametros, "P.FECHACTE", "@fechacte", fechaAccidente);
                this.IncluirFiltro(sql, parametros, "P.CCC", "@ccc", ccc);
                this.IncluirFiltro(sql, parametros, "P.ESTADO", "@estado", estado);
                this.IncluirFiltro(sql, parametros, "P.MUTUA", "@mutua", mutua);
                this.IncluirFiltro(sql, parametros, "P.CODREMESA", "@codremesa", codigoremsa);
                this.IncluirFiltroDia(sql, parametros, "P.FECHREMESA", "@fechremesa", fechaRemesa);
                this.IncluirFiltro(sql, parametros, "P.FORMATOREMESA", "@formatoremesa", formatoRemesa);

                // Un parte impreso lleva 'S'; uno sin imprimir, NULL u otro valor
                if (impreso.HasValue)
                {
                    sql.Append(impreso.Value ? " AND P.IMPRESO = 'S' " : " AND (P.IMPRESO IS NULL OR P.IMPRESO <> 'S') ");
                }

                sql.Append(" ORDER BY P.CODPARTE ");
                return this.ObtenerTabla(sql.ToString(), parametros);
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " los partes de accidente" }, ex);
            }
        }

        /// <summary>
        /// Consulta los códigos de los partes cuya fecha de baja está en el rango, con el mismo
        /// criterio que BorrarPartesFecha
        /// </summary>
        /// <returns>Tabla con la columna codparte, o null si no hay partes</returns>
        public DataTable ConsultaPartesFecha(DateTime? fechdesde, DateTime? fechhasta)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@fechdesde", fechdesde, DbType.DateTime));
                parametros.Add(fachadaDatos.IncluirParametro("@fechhasta", fechhasta, DbType.DateTime));

                return this.ObtenerTabla("SELECT CODPARTE FROM PARTES WHERE FECHBAJA BETWEEN @fechdesde AND @fechhasta ", parametros);
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " los partes entre fechas" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el código de la siguiente remesa, de partes con baja o de relaciones sin baja:
        /// la fecha de hoy (aaMMdd) y un contador de dos cifras, uno más que la última remesa del día.
        /// </summary>
        /// <returns>Código de 8 caracteres</returns>
        public string ObtenerSiguienteCodigoRemesa()
        {
            try
            {
                string prefijo = DateTime.Now.ToString("yyMMdd");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@prefijo", prefijo + "__", DbType.String));

                DataTable tabla = this.ObtenerTabla("SELECT MAX(R.CODIGO) FROM (SELECT CODREMESA AS CODIGO FROM PARTES WHERE CODREMESA LIKE @prefijo " +
                                                    "UNION ALL SELECT REMESA AS CODIGO FROM PARTESSB WHERE REMESA LIKE @prefijo) R ", parametros);

                int contador = 1;
                int ultimo;
                if (tabla != null && int.TryParse(tabla.Rows[0][0].ToString().Substring(Math.Min(6, tabla.Rows[0][0].ToString().Length)), out ultimo))
                {
                    contador = ultimo + 1;
                }
                return prefijo + contador.ToString().PadLeft(2, '0');
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " el código de la remesa" }, ex);
            }
        }

        /// <summary>
        /// Obtiene la empresa guardada con el CCC indicado (igual que ObtenerEmpresa)
        /// </summary>
        public DataRow ObtenerDatosEmpresa(string ccc)
        {
            return this.ObtenerEmpresa(ccc);
        }

        /// <summary>
        /// Obtiene la empresa guardada con el CCC indicado
        /// </summary>
        /// <returns>Fila de EMPRESAS, o null si no existe</returns>
        public DataRow ObtenerEmpresa(string ccc)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@CCC", ccc, DbType.String));
                return this.PrimeraFila(this.ObtenerTabla("SELECT * FROM EMPRESAS WHERE CCC = @CCC ", parametros));
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " los datos de la empresa" }, ex);
            }
        }

        public DataRow ObtenerDatosAccidente(long codparte)
        {
            return this.ObtenerSeccion("DATOSACCIDENTE", codparte, " los datos del accidente");
        }

        public DataRow ObtenerDatosAsistenciales(long codparte)
        {
            return this.ObtenerSeccion("DATOSASISTENCIALES", codparte, " los datos asistenciales");
        }

        public DataRow ObtenerDatosEconomicos(long codparte)
        {
            return this.ObtenerSeccion("DATOSECONOMICOS", codparte, " los datos económicos");
        }

        public DataRow ObtenerDatosEmpresa(long codparte)
        {
            return this.ObtenerSeccion("DATOSEMPRESA", codparte, " los datos de la empresa del parte");
        }

        public DataRow ObtenerDatosFirma(long codparte)
        {
            return this.ObtenerSeccion("DATOSFIRMA", codparte, " los datos de la firma del parte");
        }

        public DataRow ObtenerDatosLugarCentro(long codparte)
        {
            return this.ObtenerSeccion("DATOSLUGARCENTRO", codparte, " los datos del lugar y centro");
        }

        public DataRow ObtenerDatosTrabajador(long codparte)
        {
            return this.ObtenerSeccion("DATOSTRABAJADOR", codparte, " los datos del trabajador");
        }

        public DataRow ObtenerDatosCabecera(long codparte)
        {
            return this.ObtenerSeccion("PARTES", codparte, " los datos del parte");
        }

        /// <summary>
        /// Busca otro parte con la misma clave (IPF, fechas y acta o recaída) que el indicado. Con
        /// esAutonomo true también ha de coincidir el NIF; con false, el CCC. Los datos vacíos no filtran.
        /// </summary>
        /// <returns>Fila de PARTES del otro parte, o null si no hay ninguno</returns>
        public DataRow ObtenerDatosCabecera(string tipoIPF, string claveIPF, DateTime? fechacte, DateTime? fechabaja, string actereca, long codparte, bool? esAutonomo, string ccc, string nif)
        {
            try
            {
                StringBuilder sql = new StringBuilder("SELECT * FROM PARTES WHERE CODPARTE <> @codparte ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64));

                this.IncluirFiltrosClave(sql, parametros, tipoIPF, claveIPF, fechacte, fechabaja, actereca);
                if (esAutonomo.HasValue)
                {
                    if (esAutonomo.Value)
                    {
                        this.IncluirFiltro(sql, parametros, "NIF", "@nif", nif);
                    }
                    else
                    {
                        this.IncluirFiltro(sql, parametros, "CCC", "@ccc", ccc);
                    }
                }

                return this.PrimeraFila(this.ObtenerTabla(sql.ToString(), parametros));
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " los datos del parte" }, ex);
            }
        }

        /// <summary>
        /// Obtiene el código del parte con la clave indicada. Los datos vacíos no filtran.
        /// </summary>
        /// <returns>Código del parte, o null si no hay ninguno</returns>
        public long? ObtenerCodigoParteAccidente(string tipoIPF, string claveIPF, DateTime? fechaBaja, DateTime? fechaAccidente, string acteReca, string ccc)
        {
            try
            {
                StringBuilder sql = new StringBuilder("SELECT CODPARTE FROM PARTES WHERE 1 = 1 ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                this.IncluirFiltrosClave(sql, parametros, tipoIPF, claveIPF, fechaAccidente, fechaBaja, acteReca);
                this.IncluirFiltro(sql, parametros, "CCC", "@ccc", ccc);

                DataRow fila = this.PrimeraFila(this.ObtenerTabla(sql.ToString(), parametros));
                return fila != null ? Convert.ToInt64(fila[0].ToString()) : (long?)null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " el código del parte" }, ex);
            }
        }

        #endregion Métodos de consulta

        #region Métodos privados

        /// <summary>
        /// Obtiene la fila de una sección del parte
        /// </summary>
        /// <returns>Primera fila de la tabla para el parte, o null si no hay</returns>
        private DataRow ObtenerSeccion(string tabla, long codparte, string descripcion)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                parametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64));
                return this.PrimeraFila(this.ObtenerTabla(string.Format("SELECT * FROM {0} WHERE CODPARTE = @codparte ", tabla), parametros));
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, descripcion }, ex);
            }
        }

        /// <summary>
        /// Ejecuta la consulta con sus parámetros
        /// </summary>
        /// <returns>Tabla con las filas, o null si no hay ninguna</returns>
        private DataTable ObtenerTabla(string sql, List<IDbDataParameter> parametros)
        {
            fachadaDatos.Sql = sql;
            fachadaDatos.IncluirParametros(parametros.ToArray());
            DataTable tabla = fachadaDatos.ObtenerDataTable();
            return tabla != null && tabla.Rows.Count > 0 ? tabla : null;
        }

        private DataRow PrimeraFila(DataTable tabla)
        {
            return tabla != null ? tabla.Rows[0] : null;
        }

        /// <summary>
        /// Añade los filtros de la clave del parte: IPF, fecha de accidente, fecha de baja y acta o recaída
        /// </summary>
        private void IncluirFiltrosClave(StringBuilder sql, List<IDbDataParameter> parametros, string tipoIPF, string claveIPF, DateTime? fechacte, DateTime? fechbaja, string actereca)
        {
            this.IncluirFiltro(sql, parametros, "TIPOIPF", "@tipoipf", tipoIPF);
            this.IncluirFiltro(sql, parametros, "CLAVEIPF", "@claveipf", claveIPF);
            this.IncluirFiltroDia(sql, parametros, "FECHACTE", "@fechacte", fechacte);
            this.IncluirFiltroDia(sql, parametros, "FECHBAJA", "@fechbaja", fechbaja);
            this.IncluirFiltro(sql, parametros, "ACTERECA", "@actereca", actereca);
        }

        /// <summary>
        /// Añade "AND columna = @parametro" si el valor no está vacío
        /// </summary>
        private void IncluirFiltro(StringBuilder sql, List<IDbDataParameter> parametros, string columna, string parametro, string valor)
        {
            if (!string.IsNullOrEmpty(valor))
            {
                sql.AppendFormat(" AND {0} = {1} ", columna, parametro);
                parametros.Add(fachadaDatos.IncluirParametro(parametro, valor.Trim(), DbType.String));
            }
        }

        /// <summary>
        /// Añade "AND columna LIKE %valor%" si el valor no está vacío
        /// </summary>
        private void IncluirFiltroParecido(StringBuilder sql, List<IDbDataParameter> parametros, string columna, string parametro, string valor)
        {
            if (!string.IsNullOrEmpty(valor))
            {
                sql.AppendFormat(" AND {0} LIKE {1} ", columna, parametro);
                parametros.Add(fachadaDatos.IncluirParametro(parametro, "%" + valor.Trim() + "%", DbType.String));
            }
        }

        /// <summary>
        /// Añade el filtro del día de la fecha, si la hay: las fechas pueden guardarse con hora
        /// </summary>
        private void IncluirFiltroDia(StringBuilder sql, List<IDbDataParameter> parametros, string columna, string parametro, DateTime? fecha)
        {
            if (fecha.HasValue)
            {
                sql.AppendFormat(" AND {0} >= {1}desde AND {0} < {1}hasta ", columna, parametro);
                parametros.Add(fachadaDatos.IncluirParametro(parametro + "desde", fecha.Value.Date, DbType.DateTime));
                parametros.Add(fachadaDatos.IncluirParametro(parametro + "hasta", fecha.Value.Date.AddDays(1), DbType.DateTime));
            }
        }

        #endregion Métodos privados
    }
}
