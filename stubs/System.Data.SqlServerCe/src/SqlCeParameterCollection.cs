// Stand-in: sustituto de la colección de parámetros de SQL Server Compact (no servido).
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Parámetros de un comando, en el orden en que se añaden
    /// </summary>
    public class SqlCeParameterCollection
    {
        #region campos

        private readonly List<SqlCeParameter> parametros = new List<SqlCeParameter>();

        #endregion campos

        #region Propiedades

        /// <summary>
        /// Parámetros, para el comando del sustituto
        /// </summary>
        internal IEnumerable<SqlCeParameter> Elementos
        {
            get { return this.parametros; }
        }

        #endregion Propiedades

        #region Métodos

        /// <summary>
        /// Añade un parámetro
        /// </summary>
        public SqlCeParameter Add(SqlCeParameter value)
        {
            this.parametros.Add(value);
            return value;
        }

        /// <summary>
        /// Añade un parámetro con su nombre y valor
        /// </summary>
        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return this.Add(new SqlCeParameter(parameterName, value));
        }

        #endregion Métodos
    }
}
