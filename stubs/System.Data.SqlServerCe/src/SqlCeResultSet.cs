// Stand-in: sustituto del conjunto de resultados actualizable de SQL Server Compact (no servido).
// Lee la tabla con SQLite (Microsoft.Data.Sqlite) e inserta cada registro con un INSERT.
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Conjunto de resultados de una tabla abierta directamente, en el que se insertan registros
    /// </summary>
    public class SqlCeResultSet
    {
        #region campos

        private readonly SqlCeConnection conexion;

        private readonly SqlCeTransaction transaccion;

        private readonly string tabla;

        /// <summary>
        /// Lector de las filas de la tabla
        /// </summary>
        private SqliteDataReader lector;

        /// <summary>
        /// Columnas de la tabla, por su posición
        /// </summary>
        private readonly List<string> columnas = new List<string>();

        #endregion campos

        #region Constructor

        /// <summary>
        /// Abre la tabla indicada
        /// </summary>
        internal SqlCeResultSet(SqlCeConnection conexion, SqlCeTransaction transaccion, string tabla)
        {
            this.conexion = conexion;
            this.transaccion = transaccion;
            this.tabla = tabla;

            SqliteCommand comando = this.CrearComando("SELECT * FROM [" + tabla + "]");
            this.lector = comando.ExecuteReader();
            for (int i = 0; i < this.lector.FieldCount; i++)
            {
                this.columnas.Add(this.lector.GetName(i));
            }
        }

        #endregion Constructor

        #region Métodos

        /// <summary>
        /// Avanza a la siguiente fila de la tabla
        /// </summary>
        public bool Read()
        {
            return this.lector.Read();
        }

        /// <summary>
        /// Crea un registro vacío con las columnas de la tabla
        /// </summary>
        public SqlCeUpdatableRecord CreateRecord()
        {
            return new SqlCeUpdatableRecord(this.columnas.Count);
        }

        /// <summary>
        /// Inserta el registro en la tabla; las columnas sin valor quedan a NULL
        /// </summary>
        public void Insert(SqlCeUpdatableRecord record, DbInsertOptions options)
        {
            StringBuilder nombres = new StringBuilder();
            StringBuilder valores = new StringBuilder();
            using (SqliteCommand comando = this.CrearComando(null))
            {
                for (int i = 0; i < this.columnas.Count; i++)
                {
                    string separador = i == 0 ? string.Empty : ", ";
                    nombres.Append(separador).Append('[').Append(this.columnas[i]).Append(']');
                    valores.Append(separador).Append("@p").Append(i);
                    comando.Parameters.AddWithValue("@p" + i, record.Valores[i] ?? DBNull.Value);
                }
                comando.CommandText = "INSERT INTO [" + this.tabla + "] (" + nombres + ") VALUES (" + valores + ")";
                comando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Cierra el conjunto de resultados
        /// </summary>
        public void Close()
        {
            if (this.lector != null)
            {
                this.lector.Dispose();
                this.lector = null;
            }
        }

        private SqliteCommand CrearComando(string texto)
        {
            return new SqliteCommand(texto, this.conexion.Conexion, this.transaccion != null ? this.transaccion.Transaccion : null);
        }

        #endregion Métodos
    }
}
