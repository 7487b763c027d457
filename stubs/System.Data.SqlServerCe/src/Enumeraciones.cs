// Stand-in: enumeraciones del proveedor de SQL Server Compact (no servido) que usa el actualizador.
namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Opciones de apertura de un conjunto de resultados
    /// </summary>
    [Flags]
    public enum ResultSetOptions
    {
        Updatable = 1,
        Scrollable = 2
    }

    /// <summary>
    /// Opciones de inserción de un registro en un conjunto de resultados
    /// </summary>
    public enum DbInsertOptions
    {
        KeepCurrentPosition = 0
    }
}
