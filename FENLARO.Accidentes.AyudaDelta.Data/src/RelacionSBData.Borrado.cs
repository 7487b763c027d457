/*
 * Deletes relation headers from PARTESSB and worker rows from DATOSTRABAJADORSB through the shared
 * fachadaDatos. Each method sets the SQL and its bound parameters on that facade and returns the
 * row count from ExecuteNonQuery. Header deletes leave worker rows alone, so removing a whole
 * relation takes BorrarPartes plus BorrarDatosTrabajadorParteSB. A FachadaDatosException is
 * rewrapped as a DataAccessException with code D0023 and a text naming what was being deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class RelacionSBData : IRelacionSBData
    {
        #region Métodos de borrado de datos

        /// <summary>
        /// Borra la cabecera de una relación. Sus trabajadores se borran con BorrarDatosTrabajadorParteSB.
        /// </summary>
        /// <param name="codpartesb">Relación que se desea borrar</param>
        public int BorrarPartes(long codpartesb)
        {
            try
            {
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();
                // The code is bound as a parameter rather than concatenated into the SQL text.
                arParametros.Add(fachadaDatos.IncluirParametro("@codpartesb", codpartesb, DbType.Int64, ParameterDirection.Input));

                fachadaDatos.Sql = "DELETE FROM PARTESSB WHERE codpartesb = @codpartesb ";
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // The result is the number of deleted rows, so 0 means no header had that code.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                // Keeps the original exception as the inner one and passes its message as the
                // first text argument of D0023.
                throw new DataAccessException("D0023", false, new string[] { faex.Message, " los datos de la relación" }, faex);
            }
        }

        /// <summary>
        /// Borra todos los trabajadores de una relación
        /// </summary>
        /// <param name="codpartesb">Relación cuyos trabajadores se borran</param>
        public int BorrarDatosTrabajadorParteSB(long codpartesb)
        {
            try
            {
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();
                arParametros.Add(fachadaDatos.IncluirParametro("@codpartesb", codpartesb, DbType.Int64, ParameterDirection.Input));

                fachadaDatos.Sql = "DELETE FROM DATOSTRABAJADORSB WHERE codpartesb = @codpartesb ";
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                // Deletes every worker of the relation in one statement, and returns 0 if it had
                // none.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                throw new DataAccessException("D0023", false, new string[] { faex.Message, " los trabajadores de la relación" }, faex);
            }
        }

        /// <summary>
        /// Borra las relaciones emitidas entre las dos fechas, ambas incluidas. Como BorrarPartesFecha,
        /// borra solo las cabeceras.
        /// </summary>
        public int BorrarPartes(DateTime? fechdesde, DateTime? fechhasta)
        {
            try
            {
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();
                arParametros.Add(fachadaDatos.IncluirParametro("@fechdesde", fechdesde, DbType.DateTime, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@fechhasta", fechhasta, DbType.DateTime, ParameterDirection.Input));

                // This uses the same predicate as ConsultaDatosPartesSBFecha, so the codes that
                // query returns are the headers this deletes. BETWEEN includes both bounds.
                fachadaDatos.Sql = "DELETE FROM PARTESSB WHERE FECHEMISION BETWEEN @fechdesde AND @fechhasta ";
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                throw new DataAccessException("D0023", false, new string[] { faex.Message, " Borrar rango de relaciones de accidentes sin baja" }, faex);
            }
        }

        /// <summary>
        /// Borra un trabajador de una relación, identificado por relación, código de trabajador,
        /// NAF y documento
        /// </summary>
        public int BorrarDatosTrabajadorSB(long codpartesb, long codtrabsb, string naf, string tipoipf, string nif)
        {
            try
            {
                // The WHERE text is built separately so its trailing connector can be cut off
                // before appending.
                StringBuilder strSQL = new StringBuilder().Append("DELETE FROM DATOSTRABAJADORSB WHERE ");
                StringBuilder sbWhere = new StringBuilder();
                List<IDbDataParameter> arParametros = new List<IDbDataParameter>();

                // Each condition ends in "AND ", including those added by IncluirCondicion, so one
                // trim at the end fits every case.
                sbWhere.Append(" CODPARTESB = @CODPARTESB AND CODTRABSB = @CODTRABSB AND ");
                arParametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codpartesb, DbType.Int64, ParameterDirection.Input));
                arParametros.Add(fachadaDatos.IncluirParametro("@CODTRABSB", codtrabsb, DbType.Int64, ParameterDirection.Input));
                // Los textos vacíos se guardaron como NULL: se comparan con IS NULL.
                this.IncluirCondicion(sbWhere, arParametros, "NAF", string.IsNullOrEmpty(naf) ? null : naf.Trim(), DbType.String);
                // A null or empty value becomes null, so IncluirCondicion writes "COLUMN IS NULL"
                // instead of adding a parameter. Non-empty values are trimmed before comparing.
                this.IncluirCondicion(sbWhere, arParametros, "TIPOIPF", string.IsNullOrEmpty(tipoipf) ? null : tipoipf.Trim(), DbType.String);
                // The nif argument is matched against the CLAVEIPF column.
                this.IncluirCondicion(sbWhere, arParametros, "CLAVEIPF", string.IsNullOrEmpty(nif) ? null : nif.Trim(), DbType.String);

                // Drops the last four characters, "AND ". For example, " ... CLAVEIPF IS NULL AND
                // " becomes " ... CLAVEIPF IS NULL ". This relies on at least one condition always
                // being present, which the two fixed key conditions guarantee.
                strSQL.Append(sbWhere.ToString().Substring(0, sbWhere.ToString().Length - 4));
                fachadaDatos.Sql = strSQL.ToString();
                fachadaDatos.IncluirParametros(arParametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException faex)
            {
                throw new DataAccessException("D0023", false, new string[] { faex.Message, " los datos del trabajador de la relación" }, faex);
            }
        }

        #endregion Métodos de borrado de datos
    }
}
