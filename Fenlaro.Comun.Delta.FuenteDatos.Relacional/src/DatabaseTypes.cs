namespace Fenlaro.Comun.Delta.FuenteDatos.Relacional
{
    /// <summary>
    /// Tipos de base de datos que atiende la fachada
    /// </summary>
    public enum DatabaseTypes
    {
        /// <summary>
        /// SQL Server Compact, un fichero en la carpeta Data de la aplicación
        /// </summary>
        SqlServerCe
    }
}
