namespace Fenlaro.Comun.Delta.MVVM.Patrones
{
    /// <summary>
    /// Nombres con los que se registran en el contenedor las fuentes de datos de la aplicación.
    /// </summary>
    public static class ClaveDatos
    {
        #region Constantes

        /// <summary>
        /// Fuente de datos relacional (la base de datos local de la aplicación).
        /// </summary>
        public const string Relacional = "Relacional";

        #endregion
    }
}
