/*
 * Updates the accident, assistance and economic detail rows of one accident report, with each
 * method writing its own table row keyed by codparte. All three methods follow the same path. Each
 * appends every column assignment to a SET builder and adds a matching input parameter, then joins
 * SET and WHERE onto the UPDATE prefix. It hands the text and parameters to the shared
 * fachadaDatos member and returns the affected-row count from ExecuteNonQuery. Every listed column
 * is always written, so a null or empty argument stores NULL instead of keeping the old value.
 */
using System;
using System.Data;
using System.Text;
using FENLARO.Comun.Exceptions.Data;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.Collections.Generic;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData : IParteAccidenteData
    {
        /// <summary>
        /// Overwrites every listed column of the DATOSACCIDENTE row whose codparte matches, turning
        /// null or empty arguments into NULL. It returns the number of rows changed.
        /// </summary>
        public int ModificarDatosAccidente (long codparte, DateTime? fechacte, DateTime? fechbaja,int? horaDia,string horaTrabajo,string habitual,
                                       string riesgos,string desAccidente, string desTipoLugar, string codTipoLugar, string desTipoTrabajo, string codTipoTrabajo, string desActFisica,
                                       string codActFisica, string desDesvia, string codDesvia, string agenteDesv, string desFormaLesion, string codFormaLesion, string desCausante,
                                       string codCausante, string masTrabajadores, string testigos, string datosTestigos, string agenteMaterialAF)
        {

            // Only FachadaDatosException is caught and rewrapped; exceptions thrown while building
            // parameters, such as a failed parse of horaTrabajo, reach the caller unchanged.
            try
            {
                // SQL holds the fixed prefix, strSet the assignments and strWhere the condition;
                // they are concatenated only after every parameter has been added.
                StringBuilder SQL = new StringBuilder("UPDATE DATOSACCIDENTE SET ");
                StringBuilder strSet = new StringBuilder();
                StringBuilder strWhere = new StringBuilder(" WHERE ");
                // Collects one parameter for each placeholder appended to strSet or strWhere, so
                // every new column assignment needs a matching entry here.
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                #region Datos Accidente

                strSet.Append(" FECHACTE = @FECHACTE, ");
                // A nullable date with no value becomes DBNull, so passing fechacte as null clears
                // FECHACTE rather than leaving it unchanged.
                parametros.Add(fachadaDatos.IncluirParametro("@FECHACTE", ((fechacte.HasValue) ? fechacte.Value : (object)DBNull.Value), System.Data.DbType.DateTime, ParameterDirection.Input));

                strSet.Append(" FECHBAJA = @FECHBAJA, ");
                parametros.Add(fachadaDatos.IncluirParametro("@FECHBAJA", ((fechbaja.HasValue) ? fechbaja.Value : (object)DBNull.Value), System.Data.DbType.DateTime, ParameterDirection.Input));

                strSet.Append(" HORADIA = @HORADIA, ");
                // The int is sent with DbType.Int16, the same type used for HORATRABAJO below.
                parametros.Add(fachadaDatos.IncluirParametro("@HORADIA", ((horaDia.HasValue) ? horaDia.Value : (object)DBNull.Value), System.Data.DbType.Int16, ParameterDirection.Input));

                strSet.Append(" HORATRABAJO = @HORATRABAJO, ");
                // The text is parsed to an integer before binding: "08" gives 8, while null or ""
                // gives NULL. "8h" throws FormatException before any SQL runs, and because that is
                // not a FachadaDatosException it is not rewrapped.
                parametros.Add(fachadaDatos.IncluirParametro("@HORATRABAJO", ((String.IsNullOrEmpty(horaTrabajo)) ? DBNull.Value : (Object)(Int32.Parse(horaTrabajo))), System.Data.DbType.Int16, ParameterDirection.Input));

                strSet.Append(" HABITUAL = @HABITUAL, ");
                // Text values are trimmed when non-empty, so " abc " is stored as "abc". A
                // whitespace-only value such as "  " is not empty, so it trims to "" and stores an
                // empty string rather than NULL.
                parametros.Add(fachadaDatos.IncluirParametro("@HABITUAL", ((!String.IsNullOrEmpty(habitual)) ? habitual.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" RIESGOS = @RIESGOS, ");
                parametros.Add(fachadaDatos.IncluirParametro("@RIESGOS", ((!String.IsNullOrEmpty(riesgos)) ? riesgos.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESACTE = @DESACTE, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESACTE", ((!String.IsNullOrEmpty(desAccidente)) ? desAccidente.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESTIPOLUGAR = @DESTIPOLUGAR, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESTIPOLUGAR", ((!String.IsNullOrEmpty(desTipoLugar)) ? desTipoLugar.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODTIPOLUGAR = @CODTIPOLUGAR, ");
                // Calling ToString on a string returns the same text, so code values follow the
                // same trim-or-NULL rule as the descriptions.
                parametros.Add(fachadaDatos.IncluirParametro("@CODTIPOLUGAR", ((!String.IsNullOrEmpty(codTipoLugar)) ? codTipoLugar.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESTIPOTRABAJO = @DESTIPOTRABAJO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESTIPOTRABAJO", ((!String.IsNullOrEmpty(desTipoTrabajo)) ? desTipoTrabajo.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODTIPOTRABAJO = @CODTIPOTRABAJO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODTIPOTRABAJO", ((!String.IsNullOrEmpty(codTipoTrabajo)) ? codTipoTrabajo.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESAF = @DESAF, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESAF", ((!String.IsNullOrEmpty(desActFisica)) ? desActFisica.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODAF = @CODAF, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODAF", ((!String.IsNullOrEmpty(codActFisica)) ? codActFisica.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESDESVIA = @DESDESVIA, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESDESVIA", ((!String.IsNullOrEmpty(desDesvia)) ? desDesvia.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODDESVIA = @CODDESVIA, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODDESVIA", ((!String.IsNullOrEmpty(codDesvia)) ? codDesvia.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" AGENTEDESV = @AGENTEDESV, ");
                parametros.Add(fachadaDatos.IncluirParametro("@AGENTEDESV", ((!String.IsNullOrEmpty(agenteDesv)) ? agenteDesv.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESFORMALESION = @DESFORMALESION, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESFORMALESION", ((!String.IsNullOrEmpty(desFormaLesion)) ? desFormaLesion.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODFORMALESION = @CODFORMALESION, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODFORMALESION", ((!String.IsNullOrEmpty(codFormaLesion)) ? codFormaLesion.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DESCAUSANTE = @DESCAUSANTE, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESCAUSANTE", ((!String.IsNullOrEmpty(desCausante)) ? desCausante.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" CODCAUSANTE = @CODCAUSANTE, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODCAUSANTE", ((!String.IsNullOrEmpty(codCausante)) ? codCausante.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" MASTRABAJADORES = @MASTRABAJADORES, ");
                parametros.Add(fachadaDatos.IncluirParametro("@MASTRABAJADORES", ((!String.IsNullOrEmpty(masTrabajadores)) ? masTrabajadores.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" TESTIGOS = @TESTIGOS, ");
                parametros.Add(fachadaDatos.IncluirParametro("@TESTIGOS", ((!String.IsNullOrEmpty(testigos)) ? testigos.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DATOSTESTIGOS = @DATOSTESTIGOS, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DATOSTESTIGOS", ((!String.IsNullOrEmpty(datosTestigos)) ? datosTestigos.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                // This final assignment has no trailing comma, so the SET list ends cleanly before
                // WHERE. Adding a column after it means giving this line a comma and leaving the
                // new last line without one.
                strSet.Append(" AGENTEAF = @AGENTEAF ");
                parametros.Add(fachadaDatos.IncluirParametro("@AGENTEAF", ((!String.IsNullOrEmpty(agenteMaterialAF)) ? agenteMaterialAF.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                // The only filter is codparte, so the update touches exactly the rows carrying
                // that report code and nothing else.
                strWhere.Append(" codparte = @codparte ");
                parametros.Add(fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                #endregion

                #region Montar la interogante SQL

                // Produces text such as "UPDATE DATOSACCIDENTE SET  FECHACTE = @FECHACTE, ...
                // AGENTEAF = @AGENTEAF  WHERE  codparte = @codparte ", where the doubled spaces
                // are harmless.
                SQL.Append(strSet.ToString());
                SQL.Append(strWhere.ToString());
                // fachadaDatos is a class member shared by all three methods, so Sql and
                // parameters must be set here, in this order, immediately before the execute call
                // that uses them.
                fachadaDatos.Sql = SQL.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());

                #endregion

                // Returns the count reported by ExecuteNonQuery; 0 means no row has that codparte,
                // and no row is inserted in that case.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Rewraps the failure under code D0022 with the original message and a phrase
                // naming the accident data, keeping the original exception as the inner one.
                throw new DataAccessException("D0022", false, new string[] {ex.Message," los datos del Accidente del parte"}, ex);
            }
        }


        /// <summary>
        /// Overwrites the DATOSASISTENCIALES row for codparte with the same build-then-execute
        /// steps. Every input is a string, so each null or empty value stores NULL and every other
        /// value is trimmed.
        /// </summary>
        public int ModificarDatosAsistenciales(long codparte, string lesion, string grado, string parteCuerpo, string nombreMedico,
                                               string domMedico, string tlfMedico, string tipoAsist, string hospitalizado , string lugarHostpi)
        {

            try
            {
                // Uses its own fresh builders and parameter list, so nothing carries over from a
                // previous call except what fachadaDatos itself holds.
                StringBuilder SQL = new StringBuilder("UPDATE DATOSASISTENCIALES SET ");
                StringBuilder strSet = new StringBuilder();
                StringBuilder strWhere = new StringBuilder(" WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                #region Datos Asistenciales

                strSet.Append(" CODLESION = @CODLESION, ");
                // The lesion argument fills CODLESION; parameter names and column names differ in
                // places here, so match by placeholder when editing.
                parametros.Add(fachadaDatos.IncluirParametro("@CODLESION", ((!String.IsNullOrEmpty(lesion)) ? lesion.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" GRADOLESION = @GRADOLESION, ");
                parametros.Add(fachadaDatos.IncluirParametro("@GRADOLESION", ((!String.IsNullOrEmpty(grado)) ? grado.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" PARTECUERPO = @PARTECUERPO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@PARTECUERPO", ((!String.IsNullOrEmpty(parteCuerpo)) ? parteCuerpo.ToString().Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" NOMBREMEDICO = @NOMBREMEDICO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@NOMBREMEDICO", ((!String.IsNullOrEmpty(nombreMedico)) ? nombreMedico.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" DOMICILIOMEDICO = @DOMICILIOMEDICO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@DOMICILIOMEDICO", ((!String.IsNullOrEmpty(domMedico)) ? domMedico.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" TLFMEDICO = @TLFMEDICO, ");
                parametros.Add(fachadaDatos.IncluirParametro("@TLFMEDICO", ((!String.IsNullOrEmpty(tlfMedico)) ? tlfMedico.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" TIPOASIST = @TIPOASIST, ");
                parametros.Add(fachadaDatos.IncluirParametro("@TIPOASIST", ((!String.IsNullOrEmpty(tipoAsist)) ? tipoAsist.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strSet.Append(" HOSPITALIZADO = @HOSPITALIZADO, ");
                // Stored as trimmed text, so " S " becomes "S", and nothing checks that the value
                // belongs to any particular set.
                parametros.Add(fachadaDatos.IncluirParametro("@HOSPITALIZADO", ((!String.IsNullOrEmpty(hospitalizado)) ? hospitalizado.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                // Last assignment without a comma; keep it last or move the comma rule along with
                // it if columns are added.
                strSet.Append(" LUGARHOSPI = @LUGARHOSPI ");
                parametros.Add(fachadaDatos.IncluirParametro("@LUGARHOSPI", ((!String.IsNullOrEmpty(lugarHostpi)) ? lugarHostpi.Trim() : (object)DBNull.Value), System.Data.DbType.String, ParameterDirection.Input));

                strWhere.Append(" codparte = @codparte ");
                // The key parameter is bound as Int64 to match the long codparte argument, the
                // same as in the other two methods.
                parametros.Add(fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                #endregion

                #region Montar la interogante SQL

                SQL.Append(strSet.ToString());
                SQL.Append(strWhere.ToString());
                // As in the accident method, the shared member receives the SQL and then the
                // parameters right before execution.
                fachadaDatos.Sql = SQL.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());

                #endregion

                // The affected-row count comes straight from the data layer, with no check that
                // exactly one row changed.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Same error code as the other methods; only the phrase differs, naming the
                // assistance data so the message shows which table failed.
                throw new DataAccessException("D0022", false, new string[] {ex.Message," los datos Asistenciales del parte"}, ex);
            }
        }

        /// <summary>
        /// Overwrites the DATOSECONOMICOS row for codparte with the given nullable numbers. Nothing
        /// is computed here: subsidiototal, for example, is stored as passed and not derived from
        /// subsidiobasea and subsidiobaseb.
        /// </summary>
        public int ModificarDatosEconomicos(long codparte, double? basemesant, int? diascont, double? baserega, double? baseb1, double? baseb2,
                                            double? totalbaseb, double? promediobaseb, double? subsidiobasea, double? subsidiobaseb, double? subsidiototal, double? subsidio75)
        {

            try
            {
                // There is no string parsing in this method, so the only caught failure path is a
                // FachadaDatosException from the data layer.
                StringBuilder SQL = new StringBuilder("UPDATE DATOSECONOMICOS SET ");
                StringBuilder strSet = new StringBuilder();
                StringBuilder strWhere = new StringBuilder(" WHERE ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                #region Datos Economicos

                strSet.Append(" BASEMESANT = @BASEMESANT, ");
                // Boxing a nullable that has a value yields the plain double, so 1234.5 binds as
                // 1234.5, while null binds DBNull and sets the column to NULL.
                parametros.Add(fachadaDatos.IncluirParametro("@BASEMESANT", ((!basemesant.HasValue) ? DBNull.Value : (Object)(basemesant)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" DIASCOT = @DIASCOT, ");
                // The diascont argument fills the DIASCOT column and is bound as Int16.
                parametros.Add(fachadaDatos.IncluirParametro("@DIASCOT", ((!diascont.HasValue) ? DBNull.Value : (Object)(diascont)), System.Data.DbType.Int16 , ParameterDirection.Input));

                strSet.Append(" BASEREGA = @BASEREGA, ");
                parametros.Add(fachadaDatos.IncluirParametro("@BASEREGA", ((!baserega.HasValue) ? DBNull.Value : (Object)(baserega)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" BASEB1 = @BASEB1, ");
                parametros.Add(fachadaDatos.IncluirParametro("@BASEB1", ((!baseb1.HasValue) ? DBNull.Value : (Object)(baseb1)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" BASEB2 = @BASEB2, ");
                parametros.Add(fachadaDatos.IncluirParametro("@BASEB2", ((!baseb2.HasValue) ? DBNull.Value : (Object)(baseb2)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" TOTALBASEB = @TOTALBASEB, ");
                parametros.Add(fachadaDatos.IncluirParametro("@TOTALBASEB", ((!totalbaseb.HasValue) ? DBNull.Value : (Object)(totalbaseb)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" PROMEDIOBASEB = @PROMEDIOBASEB, ");
                parametros.Add(fachadaDatos.IncluirParametro("@PROMEDIOBASEB", ((!promediobaseb.HasValue) ? DBNull.Value : (Object)(promediobaseb)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" SUBSIDIOBASEA = @SUBSIDIOBASEA, ");
                parametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOBASEA", ((!subsidiobasea.HasValue) ? DBNull.Value : (Object)(subsidiobasea)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" SUBSIDIOBASEB = @SUBSIDIOBASEB, ");
                parametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOBASEB", ((!subsidiobaseb.HasValue) ? DBNull.Value : (Object)(subsidiobaseb)), System.Data.DbType.Double , ParameterDirection.Input));

                strSet.Append(" SUBSIDIOTOTAL = @SUBSIDIOTOTAL, ");
                parametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOTOTAL", ((!subsidiototal.HasValue) ? DBNull.Value : (Object)(subsidiototal)), System.Data.DbType.Double , ParameterDirection.Input));

                // The final assignment, with no trailing comma, ahead of the WHERE clause.
                strSet.Append(" SUBSIDIO75 = @SUBSIDIO75 ");
                parametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIO75", ((!subsidio75.HasValue) ? DBNull.Value : (Object)(subsidio75)), System.Data.DbType.Double , ParameterDirection.Input));

                strWhere.Append(" codparte = @codparte ");
                // Each method adds its own codparte parameter because every call rebuilds the
                // parameter list from scratch.
                parametros.Add(fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                #endregion

                #region Montar la interogante SQL

                SQL.Append(strSet.ToString());
                SQL.Append(strWhere.ToString());
                // Assigning Sql replaces any text left in fachadaDatos by an earlier call; the
                // parameters follow on the next line.
                fachadaDatos.Sql = SQL.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());

                #endregion

                // The return value is the affected-row count; a caller can treat 0 as "no economic
                // row exists for this report".
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // Wraps the data-layer failure with code D0022 and a phrase naming the economic
                // data, preserving the original as the inner exception.
                throw new DataAccessException("D0022", false, new string[] {ex.Message," los datos Económicos del parte"}, ex);
            }
        }
    }
}
