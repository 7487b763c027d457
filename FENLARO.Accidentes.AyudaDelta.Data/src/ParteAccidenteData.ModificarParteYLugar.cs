/*
 * Each method overwrites one set of accident-report data in a single SQL UPDATE, matched only on
 * `codparte`. ModificarParte writes to PARTES and ModificarDatosLugarCentro writes to
 * DATOSLUGARCENTRO. Both build the SET list and a matching parameter list side by side, put them
 * on the shared `fachadaDatos`, and run ExecuteNonQuery. They return the affected row count. Every
 * listed column is written on every call, so callers must pass the full set of values: a null or
 * empty argument clears its column rather than leaving it unchanged. A FachadaDatosException is
 * rethrown as a DataAccessException with code D0022.
 */
namespace FENLARO.Accidentes.AyudaDelta.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
    using FENLARO.Accidentes.AyudaDelta.Entities;
    using FENLARO.Comun.Exceptions.Data;

    /// <summary>
    /// Clase de datos de Parte Accidente.
    /// </summary>
    public partial class ParteAccidenteData : IParteAccidenteData
    {
        #region Metodos
        /// <summary>
        /// Modifica el parte de baja.
        /// </summary>
        /// <param name="codparte">Codigo del parte.</param>
        /// <param name="tipoIPF">tipo de ipf.</param>
        /// <param name="claveIPF">clave de ipf.</param>
        /// <param name="ccc">ccc</param>
        /// <param name="fechacte">fecha accidente.</param>
        /// <param name="fechbaja">fecha de baja.</param>
        /// <param name="actreca">baja reconocida</param>
        /// <param name="estado">estado</param>
        /// <param name="entidad">entidad del parte</param>
        /// <param name="formatoRemesa">formato remesa</param>
        /// <param name="nif">nif.</param>
        /// <returns>Filas afectadas</returns>
        public int ModificarParte(
                long codparte,
                string tipoIPF,
                string claveIPF,
                string ccc,
                DateTime? fechacte,
                DateTime? fechbaja,
                string actreca,
                string estado,
                string entidad,
                string formatoRemesa,
                string nif)
        {
            // Only FachadaDatosException is caught and translated below; any other exception
            // thrown while building or running the statement reaches the caller unchanged.
            try
            {
                // The statement is built from three separate pieces: the UPDATE head, the
                // comma-separated SET list and the WHERE clause. They are joined only after the
                // last column, so the WHERE text is appended after the whole SET list.
                StringBuilder strSql = new StringBuilder("UPDATE PARTES SET ");
                StringBuilder strSetValues = new StringBuilder();
                StringBuilder strWhere = new StringBuilder(" WHERE ");
                // Each SET fragment is appended together with the parameter whose name it uses.
                // Adding or removing a column means changing both lines of the pair.
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                strSetValues.Append(" TIPOIPF = @TIPOIPF, ");
                // Null or empty tipoIPF is bound as DBNull, so TIPOIPF becomes NULL. This is not
                // trimmed, unlike ACTERECA, ESTADO, MUTUA and FORMATOREMESA below.
                parametros.Add(this.fachadaDatos.IncluirParametro("@TIPOIPF", string.IsNullOrEmpty(tipoIPF) ? DBNull.Value : (object)tipoIPF.ToString(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CLAVEIPF = @CLAVEIPF, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@CLAVEIPF", string.IsNullOrEmpty(claveIPF) ? DBNull.Value : (object)claveIPF, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CCC = @CCC, ");
                // CCC and NIF are the only columns here that never become NULL. A null or empty
                // value is stored as the string "0". For example, ccc = "" writes CCC = '0'.
                // Non-empty values are stored untrimmed.
                parametros.Add(this.fachadaDatos.IncluirParametro("@CCC", string.IsNullOrEmpty(ccc) ? "0" : ccc.ToString(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" NIF = @NIF, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@NIF", string.IsNullOrEmpty(nif) ? "0" : nif.ToString(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" FECHACTE = @FECHACTE, ");
                // Both dates are nullable. A null value clears the column, and any other value is
                // bound as a DateTime with its time part as given.
                parametros.Add(this.fachadaDatos.IncluirParametro("@FECHACTE", fechacte == null ? DBNull.Value : (object)fechacte.Value, DbType.DateTime, ParameterDirection.Input));
                strSetValues.Append(" FECHBAJA = @FECHBAJA, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@FECHBAJA", fechbaja == null ? DBNull.Value : (object)fechbaja.Value, DbType.DateTime, ParameterDirection.Input));
                strSetValues.Append(" ACTERECA = @ACTERECA, ");
                // A string of only spaces is not empty, so it passes the check and is stored as an
                // empty string after Trim. For example, "  " becomes "", not NULL.
                parametros.Add(this.fachadaDatos.IncluirParametro("@ACTERECA", string.IsNullOrEmpty(actreca) ? DBNull.Value : (object)actreca.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" ESTADO = @ESTADO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@ESTADO", string.IsNullOrEmpty(estado) ? DBNull.Value : (object)estado.Trim(), DbType.String, ParameterDirection.Input));
                // The `entidad` argument is what fills the MUTUA column.
                strSetValues.Append(" MUTUA = @MUTUA, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@MUTUA", string.IsNullOrEmpty(entidad) ? DBNull.Value : (object)entidad.ToString().Trim(), DbType.String, ParameterDirection.Input));
                // This last SET item has no trailing comma because the WHERE clause follows
                // directly. A new column added after it needs a comma here.
                strSetValues.Append(" FORMATOREMESA = @FORMATOREMESA ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@FORMATOREMESA", string.IsNullOrEmpty(formatoRemesa) ? DBNull.Value : (object)formatoRemesa.Trim(), DbType.String, ParameterDirection.Input));

                // `codparte` is the only condition, so every PARTES row with that code gets the
                // same values.
                strWhere.Append(" codparte = @codparte ");
                // The key is bound as Int64, matching the long argument.
                parametros.Add(this.fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));
                strSql.Append(strSetValues.ToString());
                // The finished text reads "UPDATE PARTES SET  TIPOIPF = @TIPOIPF, ...
                // FORMATOREMESA = @FORMATOREMESA  WHERE  codparte = @codparte ".
                strSql.Append(strWhere.ToString());
                this.fachadaDatos.Sql = strSql.ToString();
                // The SQL text and its parameters must both be set on `fachadaDatos` before
                // ExecuteNonQuery runs, because the execute call uses whatever that shared object
                // holds at that moment.
                this.fachadaDatos.IncluirParametros(parametros.ToArray());
                // A result of 0 means no row had this `codparte`. The method does not check for
                // that case, so callers must.
                return this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // The text arguments are the original error message and a description of what was
                // being modified, for the D0022 message. The original exception is kept as the
                // inner exception.
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los datos del parte" }, ex);
            }
        }

        /// <summary>
        /// Guarda los datos del lugar del centro del parte.
        /// </summary>
        /// <param name="codparte">codigo parte.</param>
        /// <param name="lugar">lugar del centro lugar.</param>
        /// <param name="trafico">lugar del centro trafico.</param>
        /// <param name="pais">lugar del centro pais.</param>
        /// <param name="provincia">lugar del centro provincia.</param>
        /// <param name="municipio">lugar del centro municipio.</param>
        /// <param name="calle">lugar del centro calle.</param>
        /// <param name="via">lugar del centro via.</param>
        /// <param name="otro">lugar del centro otro.</param>
        /// <param name="pertenece">lugar del centro pertenece.</param>
        /// <param name="coincide">lugar del centro coincide.</param>
        /// <param name="otraEmpresa">lugar del centro otraempresa.</param>
        /// <param name="cifOtra">lugar del centro cifotra.</param>
        /// <param name="cccCentro">cccCentro</param>
        /// <param name="razonSocialCentro">razonSocialCentro</param>
        /// <param name="domicilioCentro">domicilioCentro</param>
        /// <param name="provinciaCentro">provinciaCentro</param>
        /// <param name="municipioCentro">municipioCentro</param>
        /// <param name="codPostalCentro">codPostalCentro</param>
        /// <param name="telefonoCentro">telefonoCentro</param>
        /// <param name="plantillaCentro">plantillaCentro</param>
        /// <param name="descnaeCentro">descnaeCentro</param>
        /// <param name="cnaeCentro">cnaeCentro</param>
        /// <returns>Filas afectadas</returns>
        public int ModificarDatosLugarCentro(
                long codparte,
                string lugar,
                string trafico,
                int? pais,
                int? provincia,
                int? municipio,
                string calle,
                string via,
                string otro,
                string pertenece,
                string coincide,
                string otraEmpresa,
                string cifOtra,
                string cccCentro,
                string razonSocialCentro,
                string domicilioCentro,
                int? provinciaCentro,
                int? municipioCentro,
                int? codPostalCentro,
                string telefonoCentro,
                int? plantillaCentro,
                string descnaeCentro,
                string cnaeCentro)
        {
            // This method uses the same build, bind and execute pattern as ModificarParte, applied
            // to the place and work-centre columns of DATOSLUGARCENTRO.
            try
            {
                StringBuilder strSql = new StringBuilder("UPDATE DATOSLUGARCENTRO SET ");
                StringBuilder strSetValues = new StringBuilder();
                StringBuilder strWhere = new StringBuilder(" WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                strSetValues.Append(" LUGAR = @LUGAR, ");
                // Every text column in this method treats null or empty as NULL. Most are trimmed
                // first, so surrounding spaces are not stored.
                parametros.Add(this.fachadaDatos.IncluirParametro("@LUGAR", string.IsNullOrEmpty(lugar) ? DBNull.Value : (object)lugar.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" TRAFICO = @TRAFICO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@TRAFICO", string.IsNullOrEmpty(trafico) ? DBNull.Value : (object)trafico.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" PAIS = @PAIS, ");
                // For the nullable integers PAIS, PROVINCIA and MUNICIPIO, only null clears the
                // column. A value of 0 is written as 0. The boxed int is declared with
                // DbType.String.
                parametros.Add(this.fachadaDatos.IncluirParametro("@PAIS", pais == null ? DBNull.Value : (object)pais.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" PROVINCIA = @PROVINCIA, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@PROVINCIA", provincia == null ? DBNull.Value : (object)provincia.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" MUNICIPIO = @MUNICIPIO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@MUNICIPIO", municipio == null ? DBNull.Value : (object)municipio.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CALLE = @CALLE, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@CALLE", string.IsNullOrEmpty(calle) ? DBNull.Value : (object)calle.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" VIA = @VIA, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@VIA", string.IsNullOrEmpty(via) ? DBNull.Value : (object)via.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" OTRO = @OTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@OTRO", string.IsNullOrEmpty(otro) ? DBNull.Value : (object)otro.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" PERTENECE = @PERTENECE, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@PERTENECE", string.IsNullOrEmpty(pertenece) ? DBNull.Value : (object)pertenece.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" COINCIDE = @COINCIDE, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@COINCIDE", string.IsNullOrEmpty(coincide) ? DBNull.Value : (object)coincide.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" OTRAEMPRESA = @OTRAEMPRESA, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@OTRAEMPRESA", string.IsNullOrEmpty(otraEmpresa) ? DBNull.Value : (object)otraEmpresa.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CIFOTRA = @CIFOTRA, ");
                // CIFOTRA and CCCCENTRO are stored exactly as passed, without Trim. For example, "
                // B1 " keeps its spaces, while the same text in RAZONSOCIALCENTRO would become
                // "B1".
                parametros.Add(this.fachadaDatos.IncluirParametro("@CIFOTRA", string.IsNullOrEmpty(cifOtra) ? DBNull.Value : (object)cifOtra, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CCCCENTRO = @CCCCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@CCCCENTRO", string.IsNullOrEmpty(cccCentro) ? DBNull.Value : (object)cccCentro, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" RAZONSOCIALCENTRO = @RAZONSOCIALCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@RAZONSOCIALCENTRO", string.IsNullOrEmpty(razonSocialCentro) ? DBNull.Value : (object)razonSocialCentro.Trim() , DbType.String, ParameterDirection.Input));
                strSetValues.Append(" DOMICILIOCENTRO = @DOMICILIOCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@DOMICILIOCENTRO", string.IsNullOrEmpty(domicilioCentro) ? DBNull.Value : (object)domicilioCentro.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" PROVINCIACENTRO = @PROVINCIACENTRO, ");
                // PROVINCIACENTRO, MUNICIPIOCENTRO and CODPOSTALCENTRO follow the same rule: null
                // becomes NULL and any number, including 0, is written. Each is declared with
                // DbType.String.
                parametros.Add(this.fachadaDatos.IncluirParametro("@PROVINCIACENTRO", provinciaCentro == null ? DBNull.Value : (object)provinciaCentro.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" MUNICIPIOCENTRO = @MUNICIPIOCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@MUNICIPIOCENTRO", municipioCentro == null ? DBNull.Value : (object)municipioCentro.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" CODPOSTALCENTRO = @CODPOSTALCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@CODPOSTALCENTRO", codPostalCentro == null ? DBNull.Value : (object)codPostalCentro.Value, DbType.String, ParameterDirection.Input));
                strSetValues.Append(" TELEFONOCENTRO = @TELEFONOCENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@TELEFONOCENTRO", string.IsNullOrEmpty(telefonoCentro) ? DBNull.Value : (object)telefonoCentro.Trim(), DbType.String, ParameterDirection.Input));
                strSetValues.Append(" PLANTILLACENTRO = @PLANTILLACENTRO, ");
                // PLANTILLACENTRO is the only nullable integer in this method declared as
                // DbType.Int32.
                parametros.Add(this.fachadaDatos.IncluirParametro("@PLANTILLACENTRO", plantillaCentro == null ? DBNull.Value : (object)plantillaCentro.Value, DbType.Int32, ParameterDirection.Input));
                strSetValues.Append(" DESCNAECENTRO = @DESCNAECENTRO, ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@DESCNAECENTRO", string.IsNullOrEmpty(descnaeCentro) ? DBNull.Value : (object)descnaeCentro.Trim(), DbType.String, ParameterDirection.Input));
                // This is the last SET item, so it has no comma. The `cnaeCentro` argument fills
                // the CODCNAECENTRO column.
                strSetValues.Append(" CODCNAECENTRO = @CODCNAECENTRO ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@CODCNAECENTRO", string.IsNullOrEmpty(cnaeCentro) ? DBNull.Value : (object)cnaeCentro.ToString().Trim(), DbType.String, ParameterDirection.Input));
                // As in PARTES, `codparte` alone selects the rows, and all matching rows are
                // overwritten with the same values.
                strWhere.Append(" codparte = @codparte ");
                parametros.Add(this.fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));
                strSql.Append(strSetValues.ToString());
                strSql.Append(strWhere.ToString());
                // This method shares `fachadaDatos` with ModificarParte, so the SQL text and
                // parameters are set here just before executing, replacing whatever the earlier
                // statement left there.
                this.fachadaDatos.Sql = strSql.ToString();
                this.fachadaDatos.IncluirParametros(parametros.ToArray());
                // The affected row count is returned as is. A result of 0 means no
                // DATOSLUGARCENTRO row exists for this `codparte`, because the method never
                // inserts one.
                return this.fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // This uses the same D0022 code as ModificarParte. Only the description argument
                // differs, so the resulting message shows which table failed.
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los datos del Lugar del centro del parte" }, ex);
            }
        }
        #endregion
    }
}
