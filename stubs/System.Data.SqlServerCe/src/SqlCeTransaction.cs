// Stand-in: sustituto de la transacción de SQL Server Compact (no servido). Pasa cada llamada a una
// transacción de SQLite (Microsoft.Data.Sqlite).
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Transacción abierta sobre una conexión
    /// </summary>
    public class SqlCeTransaction : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        internal SqlCeTransaction(SqliteTransaction transaccion)
        {
            this.Transaccion = transaccion;
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Transacción de SQLite, para los comandos del sustituto
        /// </summary>
        internal SqliteTransaction Transaccion { get; private set; }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Confirma la transacción
        /// </summary>
        public void Commit()
        {
            this.Transaccion.Commit();
        }

        /// <summary>
        /// Deshace la transacción
        /// </summary>
        public void Rollback()
        {
            this.Transaccion.Rollback();
        }

        /// <summary>
        /// Libera la transacción; si no se confirmó, se deshace
        /// </summary>
        public void Dispose()
        {
            this.Transaccion.Dispose();
        }

        #endregion Métodos
    }
}
