// Stand-in: sustituto del comando de SQL Server Compact (no servido). Cada ejecución se pasa a un
// comando de SQLite (Microsoft.Data.Sqlite) sobre la conexión y la transacción indicadas.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Comando SQL, o tabla directa (TableDirect), sobre una conexión
    /// </summary>
    public class SqlCeCommand : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        private SqlCeCommand()
        {
            this.CommandType = CommandType.Text;
            this.Parameters = new SqlCeParameterCollection();
        }

        /// <summary>
        /// Constructor con el texto y la conexión
        /// </summary>
        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : this(commandText, connection, null)
        {
        }

        /// <summary>
        /// Constructor con el texto, la conexión y la transacción
        /// </summary>
        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this()
        {
            this.CommandText = commandText;
            this.Connection = connection;
            this.Transaction = transaction;
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Texto SQL, o nombre de la tabla si el tipo es TableDirect
        /// </summary>
        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public SqlCeConnection Connection { get; set; }

        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameterCollection Parameters { get; private set; }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Ejecuta el comando y devuelve las filas afectadas. Un texto vacío o solo de espacios no
        /// hace nada, como en SQL CE.
        /// </summary>
        public int ExecuteNonQuery()
        {
            if (string.IsNullOrWhiteSpace(this.CommandText))
            {
                return 0;
            }

            using (SqliteCommand comando = this.CrearComando())
            {
                return comando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Ejecuta la consulta y devuelve el lector de sus filas; el lector libera el comando al cerrarse
        /// </summary>
        public IDataReader ExecuteReader()
        {
            return this.CrearComando().ExecuteReader();
        }

        /// <summary>
        /// Abre la tabla nombrada en CommandText (TableDirect) como conjunto de resultados
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            if (this.CommandType != CommandType.TableDirect)
            {
                throw new InvalidOperationException("Solo se admiten conjuntos de resultados de tabla directa (TableDirect).");
            }

            return new SqlCeResultSet(this.Connection, this.Transaction, this.CommandText.Trim());
        }

        /// <summary>
        /// Libera el comando
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Crea el comando de SQLite con el texto, la transacción y los parámetros
        /// </summary>
        private SqliteCommand CrearComando()
        {
            SqliteCommand comando = new SqliteCommand(this.CommandText, this.Connection.Conexion,
                this.Transaction != null ? this.Transaction.Transaccion : null);
            foreach (SqlCeParameter parametro in this.Parameters.Elementos)
            {
                SqliteParameter sqlite = new SqliteParameter(parametro.ParameterName, parametro.Value);
                if (parametro.TipoIndicado)
                {
                    sqlite.DbType = parametro.DbType;
                }
                comando.Parameters.Add(sqlite);
            }
            return comando;
        }

        #endregion Métodos
    }
}
