// Stand-in: sustituto de la conexión de SQL Server Compact (no servido). Pasa cada llamada a una
// conexión de SQLite (Microsoft.Data.Sqlite) sobre el mismo fichero.
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Conexión a la base de datos de un fichero. La cadena de conexión conserva la forma de SQL CE
    /// (Data Source=...) y se traduce a la de SQLite.
    /// </summary>
    public class SqlCeConnection : IDisposable
    {
        #region campos

        /// <summary>
        /// Conexión de SQLite a la que se pasan las llamadas
        /// </summary>
        private readonly SqliteConnection conexion;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="connectionString">Cadena de conexión de SQL CE</param>
        public SqlCeConnection(string connectionString)
        {
            this.conexion = new SqliteConnection(TraducirCadena(connectionString, SqliteOpenMode.ReadWrite));
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Conexión de SQLite, para los comandos del sustituto
        /// </summary>
        internal SqliteConnection Conexion
        {
            get { return this.conexion; }
        }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Abre la conexión. Como SQL CE, falla si el fichero de la base de datos no existe.
        /// </summary>
        public void Open()
        {
            this.conexion.Open();
        }

        /// <summary>
        /// Cierra la conexión
        /// </summary>
        public void Close()
        {
            this.conexion.Close();
        }

        /// <summary>
        /// Comienza una transacción con el nivel de aislamiento por defecto
        /// </summary>
        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(this.conexion.BeginTransaction());
        }

        /// <summary>
        /// Comienza una transacción. SQLite solo aísla en serie: los niveles menores se elevan a él.
        /// </summary>
        public SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this.conexion.BeginTransaction(IsolationLevel.Serializable));
        }

        /// <summary>
        /// Libera la conexión
        /// </summary>
        public void Dispose()
        {
            this.conexion.Dispose();
        }

        /// <summary>
        /// Traduce la cadena de SQL CE a la de SQLite: solo se conserva el Data Source, con el
        /// separador de carpetas de la plataforma, y sin reutilizar conexiones (SQL CE no las reutiliza).
        /// </summary>
        internal static string TraducirCadena(string connectionString, SqliteOpenMode modo)
        {
            DbConnectionStringBuilder origen = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object fichero;
            if (!origen.TryGetValue("Data Source", out fichero) && !origen.TryGetValue("DataSource", out fichero))
            {
                throw new ArgumentException("La cadena de conexión no indica el Data Source.", "connectionString");
            }

            SqliteConnectionStringBuilder destino = new SqliteConnectionStringBuilder
            {
                DataSource = fichero.ToString().Replace('\\', Path.DirectorySeparatorChar),
                Mode = modo,
                Pooling = false
            };
            return destino.ConnectionString;
        }

        #endregion Métodos
    }
}
