using System;

namespace Fenlaro.Comun.Delta.FuenteDatos.Relacional
{
    /// <summary>
    /// Crea la fachada de datos del tipo de base de datos indicado
    /// </summary>
    public static class FachadaDatosRelacionalFactory
    {
        #region Métodos

        /// <summary>
        /// Obtiene una fachada de datos
        /// </summary>
        /// <param name="tipo">Tipo de base de datos</param>
        /// <param name="connectionString">Cadena de conexión del proveedor</param>
        /// <param name="reRaiseException">Valor inicial de RERaiseException: si los errores se lanzan como FachadaDatosException</param>
        /// <returns>Fachada de datos sobre la base de datos</returns>
        public static FachadaDatosRelacionalBase GetInstance(DatabaseTypes tipo, string connectionString, bool reRaiseException)
        {
            switch (tipo)
            {
                case DatabaseTypes.SqlServerCe:
                    return new FachadaDatosSqlServerCe(connectionString, reRaiseException);
                default:
                    throw new ArgumentOutOfRangeException("tipo", tipo, "Tipo de base de datos no atendido.");
            }
        }

        #endregion
    }
}
