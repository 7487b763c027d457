// Stand-in: sustituto del motor de SQL Server Compact (no servido). Crea y compacta el fichero de
// la base de datos con SQLite (Microsoft.Data.Sqlite).
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Operaciones sobre el fichero de la base de datos
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        #region campos

        /// <summary>
        /// Cadena de conexión de SQL CE de la base de datos
        /// </summary>
        private readonly string cadenaConexion;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="connectionString">Cadena de conexión de SQL CE</param>
        public SqlCeEngine(string connectionString)
        {
            this.cadenaConexion = connectionString;
        }

        #endregion Constructor

        #region Métodos

        /// <summary>
        /// Crea la base de datos vacía. Como SQL CE, falla si el fichero ya existe.
        /// </summary>
        public void CreateDatabase()
        {
            SqliteConnectionStringBuilder cadena = new SqliteConnectionStringBuilder(
                SqlCeConnection.TraducirCadena(this.cadenaConexion, SqliteOpenMode.ReadWriteCreate));
            if (File.Exists(cadena.DataSource))
            {
                throw new IOException("La base de datos ya existe: " + cadena.DataSource);
            }

            using (SqliteConnection conexion = new SqliteConnection(cadena.ConnectionString))
            {
                conexion.Open();
            }
        }

        /// <summary>
        /// Compacta la base de datos; si el destino es otro fichero, la copia compactada allí
        /// </summary>
        public void Compact(string connectionString)
        {
            using (SqlCeConnection conexion = new SqlCeConnection(this.cadenaConexion))
            using (SqlCeCommand comando = new SqlCeCommand("VACUUM", conexion))
            {
                conexion.Open();
                SqliteConnectionStringBuilder origen = new SqliteConnectionStringBuilder(conexion.Conexion.ConnectionString);
                SqliteConnectionStringBuilder destino = string.IsNullOrEmpty(connectionString) ? origen
                    : new SqliteConnectionStringBuilder(SqlCeConnection.TraducirCadena(connectionString, SqliteOpenMode.ReadWriteCreate));
                if (Path.GetFullPath(destino.DataSource) != Path.GetFullPath(origen.DataSource))
                {
                    comando.CommandText = "VACUUM INTO @destino";
                    comando.Parameters.AddWithValue("@destino", destino.DataSource);
                }
                comando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Libera el motor
        /// </summary>
        public void Dispose()
        {
        }

        #endregion Métodos
    }
}
