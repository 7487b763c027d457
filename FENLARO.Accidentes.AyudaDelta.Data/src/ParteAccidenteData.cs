/*
 * Writes edited worker and company details of an accident report back to the database, one UPDATE
 * per table, matching the row by the report code codparte. Each method builds the SET clause and
 * its parameter list side by side, normalizing every input as it goes: most text is trimmed, blank
 * strings and missing nullables become DBNull, numeric codes are sent as strings and booleans as
 * "0" or "1". The finished SQL and parameters go to the shared fachadaDatos facade, which runs the
 * statement, and its count is returned to the caller. A FachadaDatosException from the facade is
 * rethrown as a DataAccessException with code D0022 and a phrase saying which block of data
 * failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Comun.Exceptions;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;


namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData : IParteAccidenteData
    {
        #region ---------------------------- MODIFICAR -------------------------------

        /// <summary>
        /// Overwrites every listed column of the worker row for one report, so a null or empty
        /// argument clears that column rather than leaving it unchanged; callers must pass the full
        /// current record, not just the changed fields.
        /// </summary>
        public int ModificarDatosTrabajador(long codparte, string nombre, string apellido1, string apellido2,
                                             string sexo, string naf, DateTime? fechingreso, DateTime? fechnacimiento,
                                             string nacionalidad, string desocupa, string codocupa, int? dias, int? mes,
                                             int? contrato, string regimen, string situacion, string convenio, string cnae,
                                             string ocupacion, string domicilio, string telefono, int? provincia,
                                             int? municipio, int? cp)
        {
            // Assigned only inside the try; the catch always rethrows, so the return below is
            // reached only after a successful execution.
            int resultado;
            try
            {
                // The statement is split into three builders (head, SET list, WHERE) and joined
                // only at the end, so columns can be added to the SET list without touching the
                // key condition.
                StringBuilder sqlBase = new StringBuilder("UPDATE DATOSTRABAJADOR SET ");

                StringBuilder sqlValores = new StringBuilder();
                StringBuilder sqlCondicion = new StringBuilder(" WHERE ");

                // Each parameter is added right after the SQL fragment that names it, so the list
                // order follows the column order in the statement.
                IList<IDbDataParameter> listaParametros = new List<IDbDataParameter>();

                sqlValores.Append(" nombre  = @nombre,");
                // Pattern used for the text columns: a value such as "  Ana " is stored as "Ana",
                // while null or "" becomes NULL. A whitespace-only value like "   " passes the
                // IsNullOrEmpty test and is stored as an empty string, not NULL.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@nombre", (!String.IsNullOrEmpty(nombre)) ? nombre.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" apellido1 = @apellido1,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@apellido1", (!String.IsNullOrEmpty(apellido1)) ? apellido1.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" apellido2 = @apellido2,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@apellido2", (!String.IsNullOrEmpty(apellido2)) ? apellido2.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" sexo = @sexo,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@sexo", (!String.IsNullOrEmpty(sexo)) ? sexo.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" naf = @naf,");
                // NAF is stored exactly as given, without trimming; only null or empty turns into
                // NULL.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@naf", (!String.IsNullOrEmpty(naf)) ? naf : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" fechingreso = @fechingreso,");
                // The nullable date is boxed only when it has a value, otherwise DBNull is sent.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@fechingreso", fechingreso.HasValue ? (Object)fechingreso : DBNull.Value, DbType.DateTime, ParameterDirection.Input));

                sqlValores.Append(" fechnacimiento = @fechnacimiento,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@fechnacimiento", fechnacimiento.HasValue ? (Object)fechnacimiento : DBNull.Value, DbType.DateTime, ParameterDirection.Input));

                sqlValores.Append(" nacionalidad = @nacionalidad,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@nacionalidad", (!String.IsNullOrEmpty(nacionalidad)) ? nacionalidad.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" desocupa = @desocupa,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@desocupa", (!String.IsNullOrEmpty(desocupa)) ? desocupa.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" codocupa = @codocupa,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@codocupa", (!String.IsNullOrEmpty(codocupa)) ? codocupa.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" dias = @dias,");
                // Days and month go in as integers, unlike the other numeric fields below, which
                // are sent as text.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@dias", dias.HasValue ? (Object)dias : DBNull.Value, DbType.Int32, ParameterDirection.Input));

                sqlValores.Append(" mes = @mes,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@mes", mes.HasValue ? (Object)mes : DBNull.Value, DbType.Int32, ParameterDirection.Input));

                sqlValores.Append(" contrato = @contrato,");
                // Contract type arrives as an int but is bound as a string, e.g. 401 becomes
                // "401"; null becomes NULL.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@contrato", (!contrato.HasValue) ? (Object)DBNull.Value : contrato.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlValores.Append(" regimen = @regimen,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@regimen", (!String.IsNullOrEmpty(regimen)) ? regimen.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" situacion = @situacion,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@situacion", (!String.IsNullOrEmpty(situacion)) ? situacion.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" convenio = @convenio,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@convenio", (!String.IsNullOrEmpty(convenio)) ? convenio.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" cnae = @cnae,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@cnae", (!String.IsNullOrEmpty(cnae)) ? cnae.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" ocupacion = @ocupacion,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@ocupacion", (!String.IsNullOrEmpty(ocupacion)) ? ocupacion.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" domicilio = @domicilio,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@domicilio", (!String.IsNullOrEmpty(domicilio)) ? domicilio.Trim().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" tlf = @tlf,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@tlf", (!String.IsNullOrEmpty(telefono)) ? telefono.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" provincia = @provincia,");
                // Province, municipality and postal code follow the same int-to-string rule, so a
                // postal code of 8001 is stored as "8001" with no leading zero added.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@provincia", (!provincia.HasValue) ? (Object)DBNull.Value : provincia.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlValores.Append(" municipio = @municipio,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@municipio", (!municipio.HasValue) ? (Object)DBNull.Value : municipio.Value.ToString(), DbType.String, ParameterDirection.Input));

                // Last SET item carries no trailing comma, because the WHERE clause is appended
                // straight after; a column added after this one needs a comma moved here.
                sqlValores.Append(" cp = @cp ");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@cp", (!cp.HasValue) ? (Object)DBNull.Value : cp.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlCondicion.Append(" codparte = @codparte ");
                // codparte is the only argument that is never converted to NULL; it is always
                // bound as a 64-bit value and selects the row to update.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                // Joins head, SET list and condition into "UPDATE DATOSTRABAJADOR SET ... WHERE
                // codparte = @codparte".
                sqlBase.Append(sqlValores.ToString());
                sqlBase.Append(sqlCondicion.ToString());

                // The facade is set up in two steps, statement text then parameters, before it is
                // executed; both use the state it holds for this instance.
                this.fachadaDatos.Sql = sqlBase.ToString();
                this.fachadaDatos.IncluirParametros(listaParametros.ToArray());
                // The count from the facade is passed back unchanged; the caller can use it to
                // tell whether a row matched codparte.
                resultado = this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException datosException)
            {
                // First element is the facade's message, second a phrase that identifies the
                // worker data block; both are handed to the exception with the shared code D0022.
                String[] paramEx = { datosException.Message, " los datos del Trabajador del parte" };
                throw new DataAccessException("D0022", false, paramEx, datosException);
            }

            // Only FachadaDatosException is translated; any other exception leaves the method
            // unchanged.
            return resultado;
        }

        /// <summary>
        /// Company counterpart of the worker update: it overwrites every listed column of the
        /// DATOSEMPRESA row for one report, using the same build, bind, execute and wrap sequence.
        /// </summary>
        public int ModificarDatosEmpresa(long codparte, string ccc, string nif, string autoaseg, string codigo,
                                         string razonsocial, long? plantilla, string domicilio, int? provincia,
                                         int? municipio, int? cp, string telefono, bool? subcontrata, bool? ett,
                                         bool? preventempresa, bool? preventajena, bool? preventmanco, bool? preventpropio,
                                         bool? preventdesig, bool? preventninguna, string descnae, string cnae)
        {
            int resultado;
            try
            {
                StringBuilder sqlBase = new StringBuilder("UPDATE DATOSEMPRESA SET ");

                StringBuilder sqlValores = new StringBuilder();
                StringBuilder sqlCondicion = new StringBuilder(" WHERE ");

                IList<IDbDataParameter> listaParametros = new List<IDbDataParameter>();

                sqlValores.Append(" CCC  = @CCC,");
                // CCC, like NAF in the worker method, is stored untrimmed; null or empty becomes
                // NULL.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@CCC", (!String.IsNullOrEmpty(ccc)) ? ccc : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" NIF  = @NIF,");
                // NIF is passed exactly as received, with no trimming and no empty-to-NULL step,
                // unlike the other text columns in this method.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@NIF", nif, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" AUTOASEG  = @AUTOASEG,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@AUTOASEG", (!String.IsNullOrEmpty(autoaseg)) ? autoaseg.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" CODIGO  = @CODIGO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@CODIGO", (!String.IsNullOrEmpty(codigo)) ? codigo.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" RAZONSOCIAL  = @RAZONSOCIAL,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@RAZONSOCIAL", (!String.IsNullOrEmpty(razonsocial)) ? razonsocial.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PLANTILLA  = @PLANTILLA,");
                // Workforce size is the one nullable number here bound as a number instead of
                // text; no value means NULL.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PLANTILLA", plantilla.HasValue ? (Object)plantilla : DBNull.Value, DbType.Int32, ParameterDirection.Input));

                sqlValores.Append(" DOMICILIO  = @DOMICILIO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@DOMICILIO", (!String.IsNullOrEmpty(domicilio)) ? domicilio.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PROVINCIA  = @PROVINCIA,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PROVINCIA", (!provincia.HasValue) ? (Object)DBNull.Value : provincia.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlValores.Append(" MUNICIPIO  = @MUNICIPIO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@MUNICIPIO", (!municipio.HasValue) ? (Object)DBNull.Value : municipio.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlValores.Append(" CODPOSTAL  = @CODPOSTAL,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@CODPOSTAL", (!cp.HasValue) ? (Object)DBNull.Value : cp.Value.ToString(), DbType.String, ParameterDirection.Input));

                sqlValores.Append(" TELEFONO  = @TELEFONO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@TELEFONO", (!String.IsNullOrEmpty(telefono)) ? telefono.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                sqlValores.Append(" SUBCONTRATA  = @SUBCONTRATA,");
                // Each nullable flag maps three ways: null to NULL, false to "0", true to "1",
                // sent as a string. The eight flag columns from SUBCONTRATA to PREVENTNINGUNA all
                // use this same mapping.
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@SUBCONTRATA", (!subcontrata.HasValue) ? (Object)DBNull.Value : (subcontrata.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" ETT  = @ETT,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@ETT", (!ett.HasValue) ? (Object)DBNull.Value : (ett.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTEMPRESA  = @PREVENTEMPRESA,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTEMPRESA", (!preventempresa.HasValue) ? (Object)DBNull.Value : (preventempresa.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTAJENA  = @PREVENTAJENA,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTAJENA", (!preventajena.HasValue) ? (Object)DBNull.Value : (preventajena.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTMANCO  = @PREVENTMANCO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTMANCO", (!preventmanco.HasValue) ? (Object)DBNull.Value : (preventmanco.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTPROPIO  = @PREVENTPROPIO,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTPROPIO", (!preventpropio.HasValue) ? (Object)DBNull.Value : (preventpropio.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTDESIG  = @PREVENTDESIG,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTDESIG", (!preventdesig.HasValue) ? (Object)DBNull.Value : (preventdesig.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" PREVENTNINGUNA  = @PREVENTNINGUNA,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@PREVENTNINGUNA", (!preventninguna.HasValue) ? (Object)DBNull.Value : (preventninguna.Value == false) ? "0" : "1", DbType.String, ParameterDirection.Input));

                sqlValores.Append(" DESCNAE  = @DESCNAE,");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@DESCNAE", (!String.IsNullOrEmpty(descnae)) ? descnae.Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                // Final SET item, so no trailing comma before the WHERE clause; keep it that way
                // when adding columns.
                sqlValores.Append(" CNAE  = @CNAE");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@CNAE", (!String.IsNullOrEmpty(cnae)) ? cnae.ToString().Trim() : (Object)DBNull.Value, DbType.String, ParameterDirection.Input));

                // Same key condition as the worker update, so both rows of one report are
                // addressed by the same codparte.
                sqlCondicion.Append(" codparte = @codparte ");
                listaParametros.Add(this.fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                sqlBase.Append(sqlValores.ToString());
                sqlBase.Append(sqlCondicion.ToString());

                // Same facade sequence as the worker method: set the statement, attach the
                // parameters in the order they were built, then execute.
                this.fachadaDatos.Sql = sqlBase.ToString();
                this.fachadaDatos.IncluirParametros(listaParametros.ToArray());
                resultado = this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException datosException)
            {
                // Same error code as the worker method; only the descriptive phrase differs,
                // naming the company data block.
                String[] paramEx = { datosException.Message, " los datos de la Empresa del parte" };
                throw new DataAccessException("D0022", false, paramEx, datosException);
            }

            // Reached only when ExecuteNonQuery returned without a facade error.
            return resultado;
        }

        #endregion ------------------------- MODIFICAR -------------------------------
    }
}
