/*
 * SQL Server Compact implementation of the data facade, holding at most one connection and one
 * transaction, with calls serialized by the base class's lock. Commands run on the current
 * connection and transaction. When no connection is open, EjecutarComando opens one for that
 * single command and disposes it afterwards. ComenzarTransaccion opens the connection and keeps it
 * until TerminarTransaccion commits or rolls back, disposes the transaction and closes the
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Fenlaro.Comun.Delta.FuenteDatos.Relacional
{
    /// <summary>
    /// Fachada de datos sobre SQL Server Compact. Sin transacción, cada ejecución abre y cierra su
    /// conexión, salvo que se haya abierto con Abrir.
    /// </summary>
    internal sealed class FachadaDatosSqlServerCe : FachadaDatosRelacionalBase
    {
        #region campos

        /// <summary>
        /// Conexión abierta, o null
        /// </summary>
        private SqlCeConnection conexion;

        /// <summary>
        /// Transacción abierta, o null
        /// </summary>
        private SqlCeTransaction transaccion;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        internal FachadaDatosSqlServerCe(string connectionString, bool reRaiseException)
            : base(connectionString, reRaiseException)
        {
        }

        #endregion Constructor

        #region Propiedades

        public override bool TransaccionAbierta
        {
            get { return this.transaccion != null; }
        }

        #endregion Propiedades

        #region Métodos del proveedor

        protected override IDbDataParameter CrearParametro()
        {
            return new SqlCeParameter();
        }

        protected override int EjecutarSinConsulta(string sql, IDbDataParameter[] parametros)
        {
            return this.EjecutarComando(sql, parametros, comando => comando.ExecuteNonQuery());
        }

        protected override DataTable EjecutarConsulta(string sql, IDbDataParameter[] parametros)
        {
            return this.EjecutarComando(sql, parametros, comando =>
            {
                DataTable tabla = new DataTable();
                // The reader is disposed once Load has copied every row, so the returned table
                // stays usable after the connection closes.
                using (IDataReader lector = comando.ExecuteReader())
                {
                    tabla.Load(lector);
                }
                return tabla;
            });
        }

        protected override void AbrirConexion()
        {
            // Does nothing when a connection is already open, so a transaction or an earlier Abrir
            // keeps its connection.
            if (this.conexion == null)
            {
                SqlCeConnection nueva = new SqlCeConnection(this.ConnectionString);
                try
                {
                    nueva.Open();
                }
                catch
                {
                    // A connection that fails to open is disposed and not stored, so conexion
                    // stays null and the next call tries again.
                    nueva.Dispose();
                    throw;
                }
                this.conexion = nueva;
            }
        }

        protected override void CerrarConexion()
        {
            // While a transaction is open the connection is kept, so Cerrar during a transaction
            // leaves it for TerminarTransaccion to close.
            if (this.transaccion == null && this.conexion != null)
            {
                this.conexion.Dispose();
                this.conexion = null;
            }
        }

        protected override void ComenzarTransaccion()
        {
            if (this.transaccion != null)
            {
                throw new InvalidOperationException("Ya hay una transacción abierta.");
            }

            this.AbrirConexion();
            try
            {
                this.transaccion = this.conexion.BeginTransaction();
            }
            catch
            {
                // If BeginTransaction fails the connection is closed, including one opened earlier
                // with Abrir.
                this.CerrarConexion();
                throw;
            }
        }

        protected override void TerminarTransaccion(bool confirmar)
        {
            if (this.transaccion == null)
            {
                return;
            }

            try
            {
                if (confirmar)
                {
                    this.transaccion.Commit();
                }
                else
                {
                    this.transaccion.Rollback();
                }
            }
            finally
            {
                // Runs even if Commit or Rollback throws, so TransaccionAbierta becomes false and
                // the connection is closed.
                this.transaccion.Dispose();
                this.transaccion = null;
                this.CerrarConexion();
            }
        }

        #endregion Métodos del proveedor

        #region Métodos privados

        /// <summary>
        /// Ejecuta el comando sobre la conexión y la transacción abiertas; si no había conexión abierta,
        /// la abre para esta ejecución y la cierra al terminar
        /// </summary>
        private T EjecutarComando<T>(string sql, IDbDataParameter[] parametros, Func<SqlCeCommand, T> ejecucion)
        {
            // Read before AbrirConexion: true only when no connection existed, so a connection
            // from Abrir or a transaction stays open after the command.
            bool conexionPropia = this.conexion == null;
            try
            {
                this.AbrirConexion();
                SqlCeCommand comando = new SqlCeCommand(sql, this.conexion, this.transaccion);
                foreach (IDbDataParameter parametro in parametros)
                {
                    // The cast requires parameters made by this facade's CrearParametro; any other
                    // IDbDataParameter fails here.
                    comando.Parameters.Add((SqlCeParameter)parametro);
                }
                return ejecucion(comando);
            }
            finally
            {
                if (conexionPropia)
                {
                    this.CerrarConexion();
                }
            }
        }

        #endregion Métodos privados
    }
}
