// Stand-in: sustituto del registro actualizable de SQL Server Compact (no servido). Guarda los
// valores por posición hasta que SqlCeResultSet.Insert los escribe.
namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Registro nuevo de un conjunto de resultados, con un valor por columna
    /// </summary>
    public class SqlCeUpdatableRecord
    {
        #region Constructor

        internal SqlCeUpdatableRecord(int columnas)
        {
            this.Valores = new object[columnas];
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Valores por posición de columna; null es sin valor
        /// </summary>
        internal object[] Valores { get; private set; }

        #endregion Propiedades

        #region Métodos

        public void SetString(int ordinal, string value)
        {
            this.Valores[ordinal] = value;
        }

        public void SetDateTime(int ordinal, DateTime value)
        {
            this.Valores[ordinal] = value;
        }

        #endregion Métodos
    }
}
