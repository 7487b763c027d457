// Stand-in: sustituto del parámetro de SQL Server Compact (no servido). Al ejecutarse el comando se
// pasa como parámetro de SQLite (Microsoft.Data.Sqlite).
namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Parámetro de un comando
    /// </summary>
    public class SqlCeParameter : IDbDataParameter
    {
        #region campos

        /// <summary>
        /// Tipo indicado; sin él, el tipo lo da el valor
        /// </summary>
        private DbType? tipo;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public SqlCeParameter()
        {
            this.Direction = ParameterDirection.Input;
            this.SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Constructor con el nombre y el valor
        /// </summary>
        public SqlCeParameter(string parameterName, object value)
            : this()
        {
            this.ParameterName = parameterName;
            this.Value = value;
        }

        #endregion Constructor

        #region Propiedades

        public DbType DbType
        {
            get { return this.tipo ?? DbType.Object; }
            set { this.tipo = value; }
        }

        /// <summary>
        /// Indica si se asignó el tipo
        /// </summary>
        internal bool TipoIndicado
        {
            get { return this.tipo.HasValue; }
        }

        public ParameterDirection Direction { get; set; }

        public bool IsNullable
        {
            get { return true; }
        }

        public string ParameterName { get; set; }

        public string SourceColumn { get; set; }

        public DataRowVersion SourceVersion { get; set; }

        public object Value { get; set; }

        public byte Precision { get; set; }

        public byte Scale { get; set; }

        public int Size { get; set; }

        #endregion Propiedades
    }
}
