/*
 * Inserts the company block and the place-and-centre block of an accident report into two tables,
 * one row per call, each keyed by the report number passed in. Both methods build the same way: a
 * fixed column list and a matching list of named placeholders go into an INSERT template, and each
 * value is added as a typed input parameter. The shared fachadaDatos object carries the work: its
 * SQL text is set first, then the parameters are attached, then the statement runs. Facade errors
 * are wrapped in a DataAccessException with code D0021 and a message fragment naming the block
 * that failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Entities;
using System.Data;
using System.Data.SqlClient;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData: IParteAccidenteData
    {
        #region parte
        /// <summary>
        /// Writes one DATOSEMPRESA row for report codparte and returns whatever
        /// fachadaDatos.ExecuteNonQuery reports. Optional text is stored as NULL when null or
        /// empty, and otherwise mostly trimmed. Optional numbers are stored as NULL when they have
        /// no value. Each nullable flag becomes NULL, "0" or "1".
        /// </summary>
        public int CrearDatosEmpresa(
                long codparte,
                string ccc,
                string nif,
                string autoaseg,
                string codigo,
                string razonsocial,
                long? plantilla,
                string domicilio,
                int? provincia,
                int? municipio,
                int? cp,
                string telefono,
            bool? subcontrata,
                bool? ett,
                bool? preventempresa,
                bool? preventajena,
                bool? preventmanco,
                bool? preventpropio,
                bool? preventdesig,
                bool? preventninguna,
                string descnae,
                string cnae

            )
        {
            try
            {
                // {0} receives the column list and {1} receives the placeholder list, both filled
                // by string.Format before execution.
                StringBuilder sqlInsert = new StringBuilder("INSERT INTO DATOSEMPRESA ({0}) VALUES ({1})");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();

                // The order here must match the placeholder list appended later, position by
                // position, because INSERT pairs columns with values by position; 22 columns in
                // total.
                campos.Append(" CODPARTE, CCC, NIF, AUTOASEG, CODIGO, RAZONSOCIAL, PLANTILLA, DOMICILIO, PROVINCIA, MUNICIPIO, CODPOSTAL, " +
                    " TELEFONO, SUBCONTRATA, ETT, PREVENTEMPRESA, PREVENTAJENA, PREVENTMANCO, PREVENTPROPIO, PREVENTDESIG, PREVENTNINGUNA, DESCNAE, CNAE ");

                // Parameters are collected first and attached in one call once the SQL text is in
                // place.
                List<IDbDataParameter> parameters = new List<IDbDataParameter>();

                // The report key is always sent and is never turned into NULL, so every row
                // carries its report number.
                parameters.Add(fachadaDatos.IncluirParametro("@CODPARTE", codparte, DbType.Int64, ParameterDirection.Input));
                // The emptiness test runs before any trimming, so a value of only spaces is kept
                // as spaces here, and on the trimmed fields it is stored as an empty string rather
                // than NULL; for example "  " becomes "" for AUTOASEG.
                parameters.Add(fachadaDatos.IncluirParametro("@CCC", (!string.IsNullOrEmpty(ccc)) ? ccc : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // The NIF is passed exactly as received, with no emptiness test and no trimming.
                parameters.Add(fachadaDatos.IncluirParametro("@NIF", nif, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@AUTOASEG", (!string.IsNullOrEmpty(autoaseg)) ? autoaseg.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CODIGO", (!string.IsNullOrEmpty(codigo)) ? codigo.ToString().Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", (!string.IsNullOrEmpty(razonsocial)) ? razonsocial.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // The headcount is sent as DbType.Int32 when present and as DBNull when the
                // nullable has no value.
                parameters.Add(fachadaDatos.IncluirParametro("@PLANTILLA", plantilla.HasValue? plantilla.Value: (object)System.DBNull.Value, DbType.Int32, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@DOMICILIO", (!string.IsNullOrEmpty(domicilio)) ? domicilio.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // Province, municipality and postal code arrive as nullable ints but are declared
                // as DbType.String parameters, so the int value is handed over under a string
                // type.
                parameters.Add(fachadaDatos.IncluirParametro("@PROVINCIA", provincia.HasValue? provincia.Value: (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@MUNICIPIO", municipio.HasValue? municipio.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CODPOSTAL", cp.HasValue? cp.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@TELEFONO", (!string.IsNullOrEmpty(telefono)) ? telefono.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // Each yes/no flag maps three ways. Null becomes DBNull, false becomes "0" and
                // true becomes "1". For example, subcontrata = true sends "1". The same pattern
                // repeats for ETT and every PREVENT flag below.
                parameters.Add(fachadaDatos.IncluirParametro("@SUBCONTRATA", (!subcontrata.HasValue) ? (object)System.DBNull.Value : ((subcontrata == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@ETT", (!ett.HasValue) ? (object)System.DBNull.Value : ((ett == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTEMPRESA", (!preventempresa.HasValue) ? (object)System.DBNull.Value : ((preventempresa == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTAJENA", (!preventajena.HasValue) ? (object)System.DBNull.Value : ((preventajena == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTMANCO", (!preventmanco.HasValue) ? (object)System.DBNull.Value : ((preventmanco == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTPROPIO", (!preventpropio.HasValue) ? (object)System.DBNull.Value : ((preventpropio == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTDESIG", (!preventdesig.HasValue) ? (object)System.DBNull.Value : ((preventdesig == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PREVENTNINGUNA", (!preventninguna.HasValue) ? (object)System.DBNull.Value : ((preventninguna == false) ? "0" : "1"), DbType.String, ParameterDirection.Input));
                // The activity description and its code use the same rule as the other text
                // fields: null or empty gives NULL, anything else is trimmed.
                parameters.Add(fachadaDatos.IncluirParametro("@DESCNAE", (!string.IsNullOrEmpty(descnae)) ? descnae.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CNAE", (!string.IsNullOrEmpty(cnae)) ? cnae.ToString().Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));

                // The placeholder names must stay in the same order and count as the column list
                // above. The names also match those given to the parameters, which is how the
                // values are bound.
                valores.Append(" @CODPARTE, @CCC, @NIF, @AUTOASEG, @CODIGO, @RAZONSOCIAL, @PLANTILLA, @DOMICILIO, @PROVINCIA, @MUNICIPIO, @CODPOSTAL, " +
                    " @TELEFONO, @SUBCONTRATA, @ETT, @PREVENTEMPRESA, @PREVENTAJENA, @PREVENTMANCO, @PREVENTPROPIO, @PREVENTDESIG, @PREVENTNINGUNA, @DESCNAE, @CNAE ");


                // Only fixed column and placeholder literals are formatted into the SQL text;
                // every caller value travels as a parameter.
                fachadaDatos.Sql = string.Format(sqlInsert.ToString(), campos.ToString(), valores.ToString());
                // The parameters are attached after the SQL text is set, following the order the
                // facade is used in both methods.
                fachadaDatos.IncluirParametros(parameters.ToArray());
                // The facade's result is returned as is; no check on it is made here.
                return this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // The facade's message and a phrase naming the company block fill the two message
                // arguments of code D0021. The original exception is kept as the inner exception.
                // Other exception types are not caught and leave the method unchanged.
                throw new DataAccessException("D0021", false, new string[2] { ex.Message, " los datos de la empresa del parte " }, ex);
            }
        }
        /// <summary>
        /// Writes one DATOSLUGARCENTRO row holding the accident place and the workplace centre for
        /// report codparte, and returns the facade's ExecuteNonQuery result. It uses the same
        /// empty-to-NULL and trimming rules as the company insert, with no boolean flags here.
        /// </summary>
        public int CrearDatosLugarCentro(long codparte, string lugar, string trafico, int? pais, int? provincia, int? municipio, string calle, string via, string otro, string pertenece, string coincide, string otraEmpresa, string cifOtra,
                string cccCentro, string razonSocialCentro, string domicilioCentro, int? provinciaCentro, int? municipioCentro, int? codPostalCentro, string telefonoCentro, int? plantillaCentro, string descnaeCentro, string cnaeCentro)
        {
            try
            {
                // Same template shape as the company insert, pointed at the place-and-centre
                // table.
                StringBuilder sqlInsert = new StringBuilder("INSERT INTO DATOSLUGARCENTRO ({0}) VALUES ({1})");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();

                // There are 23 columns, and their order must match the placeholder list appended
                // after the parameters. The last column is named CODCNAECENTRO, not CNAECENTRO.
                campos.Append(" CODPARTE, LUGAR, TRAFICO, PAIS, PROVINCIA, MUNICIPIO, CALLE, VIA, OTRO, " +
                    " PERTENECE, COINCIDE, OTRAEMPRESA, CIFOTRA, CCCCENTRO, RAZONSOCIALCENTRO, DOMICILIOCENTRO, PROVINCIACENTRO, MUNICIPIOCENTRO, CODPOSTALCENTRO, TELEFONOCENTRO, " +
                    " PLANTILLACENTRO, DESCNAECENTRO, CODCNAECENTRO ");

                List<IDbDataParameter> parameters = new List<IDbDataParameter>();

                // The report key is sent unconditionally as Int64, as in the company insert.
                parameters.Add(fachadaDatos.IncluirParametro("@CODPARTE",codparte , DbType.Int64, ParameterDirection.Input));
                // LUGAR, CIFOTRA and CCCCENTRO are sent untrimmed when non-empty, whereas the
                // other text fields here are trimmed.
                parameters.Add(fachadaDatos.IncluirParametro("@LUGAR", (!string.IsNullOrEmpty(lugar)) ? lugar : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@TRAFICO", (!string.IsNullOrEmpty(trafico)) ? trafico.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // The country, province and municipality ints are sent as DbType.String
                // parameters, or as DBNull when absent.
                parameters.Add(fachadaDatos.IncluirParametro("@PAIS", (pais.HasValue)?pais.Value:(object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PROVINCIA", (provincia.HasValue) ? provincia.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@MUNICIPIO", (municipio.HasValue) ? municipio.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CALLE", (!string.IsNullOrEmpty(calle)) ? calle.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@VIA", (!string.IsNullOrEmpty(via)) ? via.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@OTRO", (!string.IsNullOrEmpty(otro)) ? otro.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@PERTENECE", (!string.IsNullOrEmpty(pertenece)) ? pertenece.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@COINCIDE", (!string.IsNullOrEmpty(coincide)) ? coincide.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@OTRAEMPRESA", (!string.IsNullOrEmpty(otraEmpresa)) ? otraEmpresa.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // When cifOtra is null or empty, it is stored as NULL.
                parameters.Add(fachadaDatos.IncluirParametro("@CIFOTRA", (!string.IsNullOrEmpty(cifOtra))? cifOtra: (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CCCCENTRO", (!string.IsNullOrEmpty(cccCentro))? cccCentro: (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@RAZONSOCIALCENTRO", (!string.IsNullOrEmpty(razonSocialCentro)) ? razonSocialCentro.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@DOMICILIOCENTRO", (!string.IsNullOrEmpty(domicilioCentro)) ? domicilioCentro.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // Centre province, municipality and postal code follow the same
                // nullable-int-to-string-parameter rule as the accident place fields.
                parameters.Add(fachadaDatos.IncluirParametro("@PROVINCIACENTRO", (provinciaCentro.HasValue) ? provinciaCentro.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@MUNICIPIOCENTRO", (municipioCentro.HasValue) ? municipioCentro.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CODPOSTALCENTRO", (codPostalCentro.HasValue) ? codPostalCentro.Value : (object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@TELEFONOCENTRO", (!string.IsNullOrEmpty(telefonoCentro)) ? telefonoCentro.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                // The centre headcount is the only optional number in this method declared as
                // DbType.Int32.
                parameters.Add(fachadaDatos.IncluirParametro("@PLANTILLACENTRO", (plantillaCentro.HasValue) ? plantillaCentro.Value : (object)System.DBNull.Value, DbType.Int32, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@DESCNAECENTRO", (!string.IsNullOrEmpty(descnaeCentro)) ? descnaeCentro.Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));
                parameters.Add(fachadaDatos.IncluirParametro("@CODCNAECENTRO", (!string.IsNullOrEmpty(cnaeCentro)) ? cnaeCentro.ToString().Trim() : (object)DBNull.Value, DbType.String, ParameterDirection.Input));

                // The placeholder order mirrors the column list exactly: nine place fields, then
                // eleven centre fields, then three more.
                valores.Append(" @CODPARTE, @LUGAR, @TRAFICO, @PAIS, @PROVINCIA, @MUNICIPIO, @CALLE, @VIA, @OTRO, "+
                    " @PERTENECE, @COINCIDE, @OTRAEMPRESA, @CIFOTRA, @CCCCENTRO, @RAZONSOCIALCENTRO, @DOMICILIOCENTRO, @PROVINCIACENTRO, @MUNICIPIOCENTRO, @CODPOSTALCENTRO, @TELEFONOCENTRO, "+
                    " @PLANTILLACENTRO, @DESCNAECENTRO, @CODCNAECENTRO ");


                // The SQL text is set before the parameters are attached and the statement is run.
                fachadaDatos.Sql = string.Format(sqlInsert.ToString(), campos.ToString(), valores.ToString());
                fachadaDatos.IncluirParametros(parameters.ToArray());
                // The return value comes straight from the facade, unchanged.
                return this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Uses the same D0021 code as the company insert, but the message fragment names
                // the place-and-centre block, so callers can tell which insert failed.
                throw new DataAccessException("D0021", false, new string[2] { ex.Message, " los datos del lugar del centro del parte " }, ex);
            }
            catch (Exception ex)
            {
                // Any exception other than a FachadaDatosException is rethrown from here without
                // being wrapped.
                throw ex;
            }
        }
        #endregion
    }
}
