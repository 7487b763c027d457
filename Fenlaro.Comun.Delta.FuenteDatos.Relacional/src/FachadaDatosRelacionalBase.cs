using System;
using System.Data;

namespace Fenlaro.Comun.Delta.FuenteDatos.Relacional
{
    /// <summary>
    /// Fachada de acceso a una base de datos relacional. Se fija el texto en Sql y los parámetros con
    /// IncluirParametros, y se ejecuta. Entre Transaccion_Comenzar y Transaccion_TerminarBien o
    /// Transaccion_TerminarMal todo se ejecuta en una sola conexión y transacción. Los errores del
    /// proveedor se lanzan como FachadaDatosException si RERaiseException es true y, si no, se omiten.
    /// </summary>
    public abstract class FachadaDatosRelacionalBase
    {
        #region campos

        /// <summary>
        /// Parámetros pendientes de la siguiente ejecución
        /// </summary>
        private IDbDataParameter[] parametros = new IDbDataParameter[0];

        /// <summary>
        /// Una sola instancia se comparte en toda la aplicación: las ejecuciones se hacen de una en una
        /// </summary>
        private readonly object bloqueo = new object();

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="connectionString">Cadena de conexión del proveedor</param>
        /// <param name="reRaiseException">Si los errores se lanzan como FachadaDatosException</param>
        protected FachadaDatosRelacionalBase(string connectionString, bool reRaiseException)
        {
            this.ConnectionString = connectionString;
            this.RERaiseException = reRaiseException;
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Texto SQL de la siguiente ejecución
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// Cadena de conexión
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// true: los errores se lanzan como FachadaDatosException; false: se omiten
        /// </summary>
        public bool RERaiseException { get; set; }

        /// <summary>
        /// Indica si hay una transacción comenzada y sin terminar
        /// </summary>
        public abstract bool TransaccionAbierta { get; }

        #endregion Propiedades

        #region Métodos públicos

        /// <summary>
        /// Crea un parámetro de entrada
        /// </summary>
        public IDbDataParameter IncluirParametro(string nombre, object valor, DbType tipo)
        {
            return this.IncluirParametro(nombre, valor, tipo, ParameterDirection.Input);
        }

        /// <summary>
        /// Crea un parámetro; el nombre va sin espacios alrededor y un valor null es DBNull
        /// </summary>
        public IDbDataParameter IncluirParametro(string nombre, object valor, DbType tipo, ParameterDirection direccion)
        {
            IDbDataParameter parametro = this.CrearParametro();
            parametro.ParameterName = nombre.Trim();
            parametro.DbType = tipo;
            parametro.Direction = direccion;
            parametro.Value = valor ?? DBNull.Value;
            return parametro;
        }

        /// <summary>
        /// Fija los parámetros de la siguiente ejecución, en lugar de los anteriores
        /// </summary>
        public void IncluirParametros(IDbDataParameter[] parametros)
        {
            this.parametros = parametros ?? new IDbDataParameter[0];
        }

        /// <summary>
        /// Ejecuta el texto de Sql con los parámetros fijados
        /// </summary>
        /// <returns>Número de filas afectadas</returns>
        public int ExecuteNonQuery()
        {
            lock (this.bloqueo)
            {
                try
                {
                    return this.EjecutarSinConsulta(this.Sql, this.parametros);
                }
                catch (Exception ex)
                {
                    this.TratarError(ex);
                    return 0;
                }
                finally
                {
                    this.parametros = new IDbDataParameter[0];
                }
            }
        }

        /// <summary>
        /// Ejecuta la consulta de Sql con los parámetros fijados
        /// </summary>
        /// <returns>Tabla con las filas leídas</returns>
        public DataTable ObtenerDataTable()
        {
            lock (this.bloqueo)
            {
                try
                {
                    return this.EjecutarConsulta(this.Sql, this.parametros);
                }
                catch (Exception ex)
                {
                    this.TratarError(ex);
                    return null;
                }
                finally
                {
                    this.parametros = new IDbDataParameter[0];
                }
            }
        }

        /// <summary>
        /// Abre la conexión, hasta llamar a Cerrar
        /// </summary>
        /// <returns>true si la conexión se ha abierto</returns>
        public bool Abrir()
        {
            lock (this.bloqueo)
            {
                try
                {
                    this.AbrirConexion();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Cierra la conexión, salvo que haya una transacción abierta
        /// </summary>
        public void Cerrar()
        {
            this.Ejecutar(this.CerrarConexion);
        }

        /// <summary>
        /// Comienza una transacción: todo lo que se ejecute hasta terminarla va en ella
        /// </summary>
        public void Transaccion_Comenzar()
        {
            this.Ejecutar(this.ComenzarTransaccion);
        }

        /// <summary>
        /// Confirma la transacción abierta y cierra su conexión
        /// </summary>
        public void Transaccion_TerminarBien()
        {
            this.Ejecutar(() => this.TerminarTransaccion(true));
        }

        /// <summary>
        /// Deshace la transacción abierta y cierra su conexión
        /// </summary>
        public void Transaccion_TerminarMal()
        {
            this.Ejecutar(() => this.TerminarTransaccion(false));
        }

        #endregion Métodos públicos

        #region Métodos del proveedor

        /// <summary>
        /// Crea un parámetro del proveedor
        /// </summary>
        protected abstract IDbDataParameter CrearParametro();

        /// <summary>
        /// Ejecuta una sentencia y devuelve las filas afectadas
        /// </summary>
        protected abstract int EjecutarSinConsulta(string sql, IDbDataParameter[] parametros);

        /// <summary>
        /// Ejecuta una consulta y devuelve sus filas
        /// </summary>
        protected abstract DataTable EjecutarConsulta(string sql, IDbDataParameter[] parametros);

        protected abstract void AbrirConexion();

        protected abstract void CerrarConexion();

        protected abstract void ComenzarTransaccion();

        /// <summary>
        /// Confirma (true) o deshace (false) la transacción abierta; sin transacción no hace nada
        /// </summary>
        protected abstract void TerminarTransaccion(bool confirmar);

        #endregion Métodos del proveedor

        #region Métodos privados

        /// <summary>
        /// Ejecuta una operación de la conexión o la transacción, de una en una y tratando sus errores
        /// </summary>
        private void Ejecutar(Action operacion)
        {
            lock (this.bloqueo)
            {
                try
                {
                    operacion();
                }
                catch (Exception ex)
                {
                    this.TratarError(ex);
                }
            }
        }

        /// <summary>
        /// Lanza el error como FachadaDatosException si RERaiseException es true
        /// </summary>
        private void TratarError(Exception ex)
        {
            if (this.RERaiseException)
            {
                throw new FachadaDatosException(ex.Message, ex);
            }
        }

        #endregion Métodos privados
    }
}
