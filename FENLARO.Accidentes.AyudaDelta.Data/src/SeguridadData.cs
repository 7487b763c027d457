/*
 * Reads and writes the Seguridad table, which holds a name and the permission flags admu, confp,
 * borr and gest for each login. Every method drives the injected facade in the same order: clear
 * its Sql, build the statement and a list of named parameters, assign Sql, attach the parameters,
 * then call ObtenerDataTable or ExecuteNonQuery. Optional conditions are appended as "condition
 * AND " fragments, and the last four characters are cut to drop the trailing "AND ".
 * ConsultarAcceso reads the row whose login is DEFAULT when the user has no row of their own.
 * Facade failures are rethrown as DataAccessException with a code per operation and a text naming
 * the data involved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// The only state is the facade; each method leaves its statement and parameters on that facade
    /// between assigning Sql and the execute call.
    /// </summary>
    public class SeguridadData : ISeguridadData
    {
        #region constantes

        private const int NUMERO_REGISTROS = 301;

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
        public SeguridadData(FachadaDatosRelacionalBase fachadaDatos)
        {
            // The facade is stored as given, and every method writes its Sql and parameters on
            // this same instance.
            this.fachadaDatos = fachadaDatos;
        }

        #endregion Constructor

        #region Métodos ISeguridadData
        /// <summary>
        /// Consulta los datos de seguridad del usuario
        /// </summary>
        /// <param name="usuario">Login del usuario a consultar</param>
        /// <param name="nombre">Nombre del usuario a consultar</param>
        /// <returns>Datatable con los datos</returns>
        public DataTable Consultar(string usuario, string nombre)
        {
            DataSet dsDatos = null;
            DataTable datosConsulta = null;

            try
            {
                fachadaDatos.Sql = string.Empty;
                // Selects the six columns returned to the caller; with neither filter given no
                // WHERE is added and every row of the table is returned.
                StringBuilder sql = new StringBuilder().Append("SELECT usuario, nombre, admu, confp, borr, gest FROM Seguridad ");
                // The builder starts with the keyword alone, so if no filter appends a fragment
                // its trimmed text is just "WHERE" and the check below leaves it out of the
                // statement.
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                if (!string.IsNullOrEmpty(usuario))
                {
                    where.Append(" usuario = @usuario AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String));
                }

                if (!string.IsNullOrEmpty(nombre))
                {
                    where.Append(" nombre like @nombre AND ");
                    // The name filter is a substring match: nombre "Gar" is sent as "%Gar%", so
                    // the wildcards travel in the parameter value and not in the SQL text.
                    parametros.Add(fachadaDatos.IncluirParametro("@nombre", "%" + nombre + "%", DbType.String));
                }

                if (where.ToString().Trim() != "WHERE")
                {
                    // Cuts the last four characters, the trailing "AND ": with only usuario,
                    // "WHERE  usuario = @usuario AND " becomes "WHERE  usuario = @usuario ", and
                    // with both filters only the second AND is removed.
                    sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                }

                fachadaDatos.Sql = sql.ToString();
                // Parameters are attached after Sql is set, in the same order as their
                // placeholders were appended.
                fachadaDatos.IncluirParametros(parametros.ToArray());
                datosConsulta = fachadaDatos.ObtenerDataTable();
                // An empty result comes back as null rather than as an empty table, so callers
                // must test for null.
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                string[] param = { ex.Message, " Usuarios de seguridad" };
                // Only facade errors are translated here; the original message and a description
                // of the data become parameters of code D0003, with the original exception kept as
                // the inner one.
                throw new DataAccessException("D0003", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        /// <summary>
        /// Consulta los permisos de acceso especificados del usuario
        /// </summary>
        /// <param name="usuario">Login del usuario a consultar</param>
        /// <param name="operaciones">Operaciones a consultar</param>
        /// <returns>Datatable con los datos del acceso, null si no hay datos de seguridad</returns>
        public DataRow ConsultarAcceso(string usuario, string[] operaciones)
        {
            DataSet dsDatos = null;
            DataTable datosConsulta = null;

            try
            {
                // Each entry of operaciones becomes a selected column, so the row returned for the
                // user's own entry has one field per requested operation.
                string columnas = string.Join(", ", operaciones);
                foreach (string op in operaciones)
                {
                    // Column names cannot be bound as parameters, so each non-null name must look
                    // like an identifier (a letter or underscore, then letters, digits or
                    // underscores): "admu" passes, "admu; x" raises ArgumentException, which the
                    // catch below does not handle and which reaches the caller.
                    if (op != null && !Regex.IsMatch(op, "^[A-Za-z_][A-Za-z0-9_]*$"))
                    {
                        throw new ArgumentException("Operación no válida: " + op, "operaciones");
                    }
                }
                // AppendFormat places the checked names into the SELECT text; only the login is
                // sent as a parameter.
                StringBuilder sql = new StringBuilder().AppendFormat("SELECT {0} FROM Seguridad ", columnas);
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                fachadaDatos.Sql = string.Empty;

                if (!string.IsNullOrEmpty(usuario))
                {
                    where.Append(" usuario = @usuario AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String));
                }
                else
                {
                    where.Append(" 1 = 0 AND ");
                }

                // With no login the query matches no row, so the DEFAULT row is read below.
                if (where.ToString().Trim() != "WHERE")
                {
                    sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                }

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                datosConsulta = fachadaDatos.ObtenerDataTable();

                // Si devuelve null es que el usuario indicado no tiene entrada en la tabla,
                // obtenemos la info del usuario por defecto.
                if (datosConsulta == null || datosConsulta.Rows.Count == 0)
                {
                    // Reset de los parametros
                    parametros = new List<IDbDataParameter>();
                    fachadaDatos.Sql = string.Empty;

                    // The fallback always selects the four fixed flag columns whatever operaciones
                    // asked for, so a row taken from the DEFAULT entry can have different columns
                    // from one taken from the user's own entry.
                    sql = new StringBuilder().Append("SELECT admu, confp, borr, gest FROM Seguridad ");
                    where = new StringBuilder("WHERE ");
                    where.Append(" usuario = @usuario AND ");
                    // A fresh parameter list is used, so nothing bound for the first query is
                    // carried over, and the literal login DEFAULT is bound to the same @usuario
                    // name.
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", "DEFAULT", DbType.String));

                    // The fragment was appended just above, so this condition holds here and the
                    // trailing AND is always cut.
                    if (where.ToString().Trim() != "WHERE")
                    {
                        sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                    }

                    fachadaDatos.Sql = sql.ToString();
                    fachadaDatos.IncluirParametros(parametros.ToArray());

                    datosConsulta = fachadaDatos.ObtenerDataTable();
                }

                // Only the first row is returned; if neither the user nor DEFAULT has a row, the
                // result is null.
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                // Uses the same code D0003 as Consultar; only the descriptive text differs.
                string[] param = { ex.Message, " los permisos del usuario" };
                throw new DataAccessException("D0003", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        /// <summary>
        /// Obtiene los datos de seguridad de un usuario
        /// </summary>
        /// <param name="usuario">Login del usuario a consultar</param>
        /// <returns>Datatable con los datos</returns>
        public DataRow Obtener(string usuario)
        {
            DataSet dsDatos = null;
            DataTable datosConsulta = null;

            try
            {
                fachadaDatos.Sql = string.Empty;
                // Returns every column; with an empty login no WHERE is added and the first row of
                // the whole table is the one returned.
                StringBuilder sql = new StringBuilder().Append("SELECT * FROM Seguridad ");
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                if (!string.IsNullOrEmpty(usuario))
                {
                    where.Append(" usuario = @usuario AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String));
                }

                if (where.ToString().Trim() != "WHERE")
                {
                    sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                }

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                datosConsulta = fachadaDatos.ObtenerDataTable();
                // Null when no row matches; if a login had several rows, only the first is used.
                return (datosConsulta != null && datosConsulta.Rows.Count > 0) ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                // Read failures for a single user are reported under code D0004.
                string[] param = { ex.Message, " la configuración de seguridad del usuario" };
                throw new DataAccessException("D0004", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        /// <summary>
        /// Modifica la información de seguridad de un usuario
        /// </summary>
        /// <param name="usuario">usuario, se realizará el filtro por el usuario</param>
        /// <param name="nombre">Nombre del usuario</param>
        /// <param name="admu">Acceso de administración de usuario</param>
        /// <param name="confp">Acceso de administración de centros</param>
        /// <param name="borr">Acceso de borrado</param>
        /// <param name="gest">Acceso de gestión</param>
        /// <returns>Número de registros afectados</returns>
        public int Modificar(string usuario, string nombre, bool admu, bool confp, bool borr, bool gest)
        {
            DataSet dsDatos = null;
            try
            {
                fachadaDatos.Sql = string.Empty;
                // Builds "Update Seguridad set <five assignments> WHERE usuario = @usuario"; the
                // where builder gets no trailing AND in this method, so nothing is trimmed.
                StringBuilder sql = new StringBuilder().Append("Update Seguridad set ");
                StringBuilder set = new StringBuilder();
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                set.Append(" nombre = @nombre, ");
                set.Append(" admu = @admu, ");
                set.Append(" confp = @confp, ");
                set.Append(" borr = @borr, ");
                set.Append(" gest = @gest ");

                // nombre is trimmed before binding, so surrounding spaces are not stored, and a
                // null nombre throws NullReferenceException, which is not a FachadaDatosException
                // and so is not translated.
                parametros.Add(fachadaDatos.IncluirParametro("@nombre", nombre.Trim(), DbType.String, ParameterDirection.Input));
                // Modificamos así porque biztalk está pasando el bit de admu al revés
                // 0: true, 1: false
                parametros.Add(fachadaDatos.IncluirParametro("@admu", admu ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                // confp, borr and gest are stored with the same inversion as admu, true as 0 and
                // false as 1, and Crear writes them the same way, so both writers produce the same
                // encoding.
                parametros.Add(fachadaDatos.IncluirParametro("@confp", confp ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@borr", borr ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@gest", gest ? 0 : 1, DbType.Int32, ParameterDirection.Input));

                if (!string.IsNullOrEmpty(usuario))
                {
                    where.Append(" usuario = @usuario ");
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String, ParameterDirection.Input));
                }

                sql.Append(set.ToString());
                sql.Append(where.ToString());
                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());

                // Returns the row count reported by ExecuteNonQuery, 0 when no row has that login.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Update failures are reported under code D0022.
                string[] param = { ex.Message, " los datos de seguridad del usuario" };
                throw new DataAccessException("D0022", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        /// <summary>
        /// Añade la información de seguridad de un usuario
        /// </summary>
        /// <param name="usuario">Login del usuario</param>
        /// <param name="nombre">Nombre del usuario</param>
        /// <param name="admu">Acceso de administración de usuario</param>
        /// <param name="confp">Acceso de administración de centros</param>
        /// <param name="borr">Acceso de borrado</param>
        /// <param name="gest">Acceso de gestión</param>
        /// <returns>Número de registros afectados</returns>
        public int Crear(string usuario, string nombre, bool admu, bool confp, bool borr, bool gest)
        {
            DataSet dsDatos = null;
            try
            {
                fachadaDatos.Sql = string.Empty;
                // The {0} and {1} placeholders are filled by string.Format below with the column
                // list and the parameter names; the values themselves travel only as parameters.
                StringBuilder sql = new StringBuilder().Append("INSERT INTO Seguridad ({0}) VALUES ({1})");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                // The INSERT pairs columns and values by position, so this order must match the
                // order of the names in valores.
                campos.Append("usuario, nombre, admu, confp, borr, gest");
                // Modificamos así porque biztalk está pasando el bit de admu al revés
                // 0: true, 1: false
                parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String, ParameterDirection.Input));
                // Unlike Modificar, nombre is bound untrimmed here, so a name saved through Crear
                // may keep surrounding spaces that a later Modificar removes.
                parametros.Add(fachadaDatos.IncluirParametro("@nombre", nombre, DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@admu", admu ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@confp", confp ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@borr", borr ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@gest", gest ? 0 : 1, DbType.Int32, ParameterDirection.Input));
                valores.Append(" @usuario, @nombre, @admu, @confp, @borr, @gest ");

                // The resulting text is "INSERT INTO Seguridad (usuario, nombre, admu, confp,
                // borr, gest) VALUES ( @usuario, @nombre, @admu, @confp, @borr, @gest )".
                fachadaDatos.Sql = string.Format(sql.ToString(), campos.ToString(), valores.ToString());
                fachadaDatos.IncluirParametros(parametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Insert failures are reported under code D0021.
                string[] param = { ex.Message, " los datos de seguridad del usuario" };
                throw new DataAccessException("D0021", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        /// <summary>
        /// Borra los datos de seguridad de un usuario
        /// </summary>
        /// <param name="usuario">Usuario a borrar</param>
        /// <returns>Numero de registros afectados</returns>
        public int Borrar(string usuario)
        {
            DataSet dsDatos = null;

            try
            {
                fachadaDatos.Sql = string.Empty;
                StringBuilder sql = new StringBuilder().Append("delete FROM Seguridad ");
                StringBuilder where = new StringBuilder("WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                // With no login the WHERE matches no row and the DELETE removes nothing.
                if (!string.IsNullOrEmpty(usuario))
                {
                    where.Append(" usuario = @usuario AND ");
                    parametros.Add(fachadaDatos.IncluirParametro("@usuario", usuario, DbType.String));
                }
                else
                {
                    where.Append(" 1 = 0 AND ");
                }

                if (where.ToString().Trim() != "WHERE")
                {
                    // The same four-character cut as in the other methods removes the trailing
                    // "AND " of the single condition.
                    sql.Append(where.ToString().Substring(0, where.ToString().Length - 4));
                }

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                // Returns how many rows had this login and were removed.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Delete failures are reported under code D0023.
                string[] param = { ex.Message, " la configuración de seguridad del usuario" };
                throw new DataAccessException("D0023", false, param, ex);
            }
            finally
            {
                if (dsDatos != null)
                {
                    dsDatos.Dispose();
                }
            }
        }

        #endregion Métodos ISeguridadData
    }
}
