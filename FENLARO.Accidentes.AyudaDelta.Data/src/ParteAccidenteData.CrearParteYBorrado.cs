/*
 * Inserts new accident parts into PARTES and deletes a part's rows by its codparte from PARTES and
 * the related DATOS tables, or deletes parts by a range of fechbaja. Every method works through
 * the shared fachadaDatos field, always in the same order: assign the SQL text to Sql, attach the
 * parameter array with IncluirParametros, then execute. CrearParte runs two statements on that
 * facade, an INSERT and then a SELECT of the largest CODPARTE, which it returns as the new part's
 * code. Each deletion method removes rows from one table only and returns the affected-row count
 * from ExecuteNonQuery. Facade errors are wrapped in DataAccessException, with code D0021 for the
 * insert and D0023 for every deletion.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.Text;
using FENLARO.Comun.Exceptions.Data;


namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData : IParteAccidenteData
    {
        /// <summary>
        /// Returns the code of the new part, or 0 when the follow-up SELECT yields no table or no
        /// rows. Null or empty strings are stored as NULL, except CCC and NIF, which fall back to
        /// "0".
        /// </summary>
        public Int32 CrearParte(String tipoIPF, String claveIPF, String ccc, DateTime? fechacte, DateTime? fechbaja, String actreca, String estado, String entidad, String formatoRemesa, String nif)
        {
            // The whole insert-then-read sequence sits in one try, so a facade failure in either
            // statement is reported with the same D0021 code.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder("INSERT INTO PARTES ({0}) VALUES ({1}) ");
                // Column names and value placeholders are built separately and placed into the {0}
                // and {1} slots of the INSERT template by string.Format. The two lists match by
                // position, so a column added to one list must be added at the same place in the
                // other.
                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbValores = new StringBuilder();

                // The column ACTERECA is fed from the actreca argument and MUTUA from entidad, so
                // the argument names and column names differ. There are ten columns here and ten
                // placeholders in sbValores.
                sbCampos.Append(" TIPOIPF, CLAVEIPF, CCC, FECHACTE, FECHBAJA, ACTERECA, ESTADO, MUTUA, FORMATOREMESA, NIF ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();
                // String.IsNullOrEmpty treats null and "" alike, so either one makes TIPOIPF NULL.
                // The cast to object is needed so both branches of the conditional share a type
                // with DBNull.Value.
                arParametros.Add(fachadaDatos.IncluirParametro("@TIPOIPF", String.IsNullOrEmpty(tipoIPF) ? DBNull.Value : (object)tipoIPF.ToString(), DbType.String, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@CLAVEIPF", String.IsNullOrEmpty(claveIPF) ? DBNull.Value : (object)claveIPF, DbType.String, ParameterDirection.Input));
                // Unlike the nullable text columns, an empty CCC is stored as the text "0" rather
                // than NULL. For example, ccc = "" inserts "0", and ccc = "123" inserts "123"
                // untrimmed.
                arParametros.Add(fachadaDatos.IncluirParametro("@CCC", String.IsNullOrEmpty(ccc) ? "0" : ccc.ToString(), DbType.String, ParameterDirection.Input));
                // A null nullable date becomes DBNull.Value; otherwise the DateTime? is boxed and
                // passed with DbType.DateTime.
                arParametros.Add(fachadaDatos.IncluirParametro("@FECHACTE", fechacte == null ? DBNull.Value : (object)fechacte, DbType.DateTime, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@FECHBAJA", fechbaja == null ? DBNull.Value : (object)fechbaja, DbType.DateTime, ParameterDirection.Input));
                // ACTERECA, ESTADO, MUTUA and FORMATOREMESA are trimmed before storing, so " AB "
                // is stored as "AB". TIPOIPF, CLAVEIPF, CCC and NIF are stored as given. A
                // whitespace-only value such as "  " is not empty, so it is stored as "" after
                // Trim rather than as NULL.
                arParametros.Add(fachadaDatos.IncluirParametro("@ACTERECA", String.IsNullOrEmpty(actreca) ? DBNull.Value : (object)actreca.Trim(), DbType.String, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@ESTADO", String.IsNullOrEmpty(estado) ? DBNull.Value : (object)estado.Trim(), DbType.String, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@MUTUA", String.IsNullOrEmpty(entidad) ? DBNull.Value : (object)entidad.ToString().Trim(), DbType.String, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@FORMATOREMESA", String.IsNullOrEmpty(formatoRemesa) ? DBNull.Value : (object)formatoRemesa.Trim(), DbType.String, ParameterDirection.Input));
                // NIF follows the same rule as CCC: null or empty becomes "0" instead of NULL.
                arParametros.Add(fachadaDatos.IncluirParametro("@NIF", String.IsNullOrEmpty(nif) ? "0" : nif.ToString(), DbType.String, ParameterDirection.Input));

                // Cargo los valores
                sbValores.Append(" @TIPOIPF, @CLAVEIPF, @CCC, @FECHACTE, @FECHBAJA, @ACTERECA, @ESTADO, @MUTUA, @FORMATOREMESA, @NIF ");

                // Ejecuto la consulta
                fachadaDatos.Sql = string.Format(strSQL.ToString(), sbCampos.ToString(), sbValores.ToString());
                // The parameters are attached only after Sql is set, and both must be in place on
                // the facade before ExecuteNonQuery runs the INSERT.
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                fachadaDatos.ExecuteNonQuery();

                //Devuelvo el codigo del Parte insertado en la tabla.
                DataTable dtParte = null;
                // The new part's code is not read back from the INSERT itself. Instead the largest
                // CODPARTE in the whole PARTES table is taken as the code of the row just added.
                StringBuilder sbCCC = new StringBuilder().Append("SELECT MAX(CODPARTE) FROM PARTES ");
                // Assigning Sql again replaces the INSERT text on the same facade so it can run
                // the SELECT.
                fachadaDatos.Sql = sbCCC.ToString();
                dtParte = fachadaDatos.ObtenerDataTable();
                // The guard covers a null DataTable or one with no rows, and returns 0 in those
                // cases. Otherwise the first cell is turned into text, trimmed and converted, so a
                // stored 42 returns 42.
                if (dtParte != null && dtParte.Rows.Count > 0)
                    return Convert.ToInt32(dtParte.Rows[0][0].ToString().Trim());
                else
                    return 0;
            }
            catch (FachadaDatosException faex)
            {
                // The facade's message is paired with a fragment naming the data affected;
                // DataAccessException receives both along with the original exception as the inner
                // cause.
                String[] strException = new String[] { faex.Message, " los datos del parte " };
                throw new DataAccessException("D0021", false, strException, faex);
            }
            catch (Exception ex)
            {
                // Any exception other than FachadaDatosException is passed on to the caller
                // without wrapping.
                throw ex;
            }
        }


        #region Métodos de borrado de datos

        /// <summary>
        /// Borra los datos de un trabajador con el parte pasado como parámetro.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosTrabajador(Int64 codparte)
        {
            // Only FachadaDatosException is caught here; any other exception reaches the caller
            // unchanged because this method has no general catch.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSTRABAJADOR ");
                // The WHERE keyword and the condition are appended in two steps; the result is
                // "DELETE FROM DATOSTRABAJADOR  WHERE  codparte  = @codparte", and the extra
                // spaces are harmless in SQL.
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                // The filter is an equality on codparte, so every row for that part is removed,
                // not just one.
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();                
                // The single @codparte parameter must be attached after Sql is set and before
                // ExecuteNonQuery, just as in CrearParte.
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // The return value is the number of rows deleted, so 0 means no DATOSTRABAJADOR
                // rows existed for that codparte, not that an error occurred.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos del trabajador" };
                // Every deletion method uses code D0023, so only the message fragment tells which
                // table failed.
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }


        /// <summary>
        /// Borra los datos de la empresa del parte de accidente.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosEmpresa(Int64 codparte)
        {
            // Same pattern as BorrarDatosTrabajador, but for the DATOSEMPRESA table.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSEMPRESA ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                // The parameter is attached to the facade only after the DELETE text has been
                // assigned.
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos de la empresa" };
                // The fragment " los datos de la empresa" goes into the message, and the error
                // code is still D0023.
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos del lugar de donde se produce el parte de accidente.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosLugarCentro(Int64 codparte)
        {
            // Removes rows from DATOSLUGARCENTRO for the given part and returns how many rows
            // went.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSLUGARCENTRO ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // A return of 0 simply means the part had no place data.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos del lugar del centro" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos del accidente.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosAccidente(Int64 codparte)
        {
            // Removes rows from DATOSACCIDENTE for the given part, with the same parameter and
            // error handling as the other deletions.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSACCIDENTE ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // The count comes straight from ExecuteNonQuery, so it can be greater than 1 if
                // the part has several accident rows.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos del accidente" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos Asistenciales del parte.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosAsistenciales(Int64 codparte)
        {
            // Removes rows from DATOSASISTENCIALES for the given part.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSASISTENCIALES ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // The affected-row count is returned to the caller unchanged.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos asistenciales" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos económicos del parte.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosEconomicos(Int64 codparte)
        {
            // Removes rows from DATOSECONOMICOS for the given part.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSECONOMICOS ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // Returns the number of DATOSECONOMICOS rows removed.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos económicos" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos de la firma del parte.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarDatosFirma(Int64 codparte)
        {
            // Removes rows from DATOSFIRMA for the given part.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSFIRMA ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // Returns the number of DATOSFIRMA rows removed.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos de la firma" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        /// <summary>
        /// Borra los datos del parte.
        /// </summary>
        /// <param name="codparte">Parte que se desea borrar: codparte.</param>
        public Int32 BorrarParte(Int64 codparte)
        {
            // Removes the part's own row from PARTES. The DATOS tables are only changed by the
            // other deletion methods, which this method does not call.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM PARTES ");
                StringBuilder sbWhere = new StringBuilder(" WHERE ");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                strSQL.Append(" codparte  = @codparte  ");
                // Cargo los parametros
                arParametros.Add(fachadaDatos.IncluirParametro("@codparte", codparte, DbType.Int64, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // Normally 0 or 1, depending on whether a part with that codparte existed.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                String[] strException = new String[] { faex.Message, " los datos del parte" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }


        /// <summary>
        /// Borra los partes cuya fecha de baja está entre las fechas pasadas como parámetro.
        /// </summary>
        /// <param name="fechdesde">Fecha inicial del rango.</param>
        /// <param name="fechhasta">Fecha final del rango.</param>
        public Int32 BorrarPartesFecha(DateTime? fechdesde, DateTime? fechhasta)
        {
            // Deletes every PARTES row whose fechbaja falls in the range, and returns the count.
            // Rows with a NULL fechbaja never match BETWEEN.
            try
            {
                // Cargo el StringBuilder
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM PARTES ");
                // "BETWEEN" has no trailing space, but the next append starts with one, so the
                // text becomes "WHERE fechbaja BETWEEN @fechdesde AND @fechhasta".
                StringBuilder sbWhere = new StringBuilder("WHERE fechbaja BETWEEN");

                // Cargo los parametros
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Realizo la sustitución
                strSQL.Append(sbWhere.ToString());
                // BETWEEN includes both ends. For example, 2020-01-01 to 2020-01-31 00:00 deletes
                // a row with fechbaja 2020-01-31 00:00 but keeps one at 2020-01-31 10:00, because
                // the time of day is compared too.
                strSQL.Append(" @fechdesde ");
                // The dates are passed as given, without the DBNull.Value conversion CrearParte
                // uses for a null date.
                arParametros.Add(fachadaDatos.IncluirParametro(" @fechdesde ", fechdesde, DbType.DateTime, ParameterDirection.Input));
                strSQL.Append(" AND ");
                strSQL.Append(" @fechhasta ");
                arParametros.Add(fachadaDatos.IncluirParametro(" @fechhasta ", fechhasta, DbType.DateTime, ParameterDirection.Input));

                // Ejecuto la consulta
                fachadaDatos.Sql = strSQL.ToString();
                // Both date parameters are attached together after the full DELETE text is
                // assigned.
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                // The fragment names a range deletion rather than a table, and the error code is
                // still D0023.
                String[] strException = new String[] { faex.Message, " Borrar rango de partes de accidentes" };
                throw new DataAccessException("D0023", false, strException, faex);
            }
        }

        #endregion
    }
}
