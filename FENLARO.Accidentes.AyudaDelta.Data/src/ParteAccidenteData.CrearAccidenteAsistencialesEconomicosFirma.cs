/*
 * Inserts the parts of one accident report into four tables (DATOSACCIDENTE, DATOSASISTENCIALES,
 * DATOSECONOMICOS and DATOSFIRMA), one row per call, each tied to the report by codparte. Every
 * method follows the same path. It fills a fixed INSERT template with a constant column list and
 * matching placeholder list, and builds one parameter per placeholder through the class-level
 * fachadaDatos. It then sets fachadaDatos.Sql, attaches the parameters and executes. Missing
 * values become DBNull and text values are trimmed. Facade failures are wrapped in
 * DataAccessException with code D0021, while any other exception is rethrown as it is.
 */
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;


namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public partial class ParteAccidenteData: IParteAccidenteData
    {
        /// <summary>
        /// Writes one DATOSACCIDENTE row with 25 columns and returns whatever
        /// fachadaDatos.ExecuteNonQuery returns. Only codparte is always non-null. Every other
        /// argument may be null or empty and is then stored as NULL.
        /// </summary>
        public int CrearDatosAccidente(long codparte, DateTime? fechacte, DateTime? fechbaja, int? horaDia, string horaTrabajo, string habitual, string riesgos, string desAccidente,
            string desTipoLugar, string codTipoLugar, string desTipoTrabajo, string codTipoTrabajo, string desActFisica, string codActFisica, string desDesvia, string codDesvia, string agenteDesv,
           string desFormaLesion, string codFormaLesion, string desCausante, string codCausante, string masTrabajadores, string testigos, string datosTestigos, string agenteMaterialAF)
        {
            try
            {
                // {0} receives the column list and {1} the placeholder list through string.Format.
                // Both lists are constant text, so caller values never enter the SQL string and
                // travel only as parameters.
                StringBuilder sbSql = new StringBuilder("INSERT INTO DATOSACCIDENTE ({0}) VALUES ({1})");
                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbValores = new StringBuilder();

                // Columns are matched to the placeholders in the VALUES list by position, not by
                // name. Adding or moving a column therefore means editing this list, the parameter
                // list and the placeholder list in the same order.
                sbCampos.Append(" CODPARTE, FECHACTE, FECHBAJA, HORADIA, HORATRABAJO, HABITUAL, RIESGOS, DESACTE, DESTIPOLUGAR, CODTIPOLUGAR, DESTIPOTRABAJO, CODTIPOTRABAJO, DESAF, CODAF,   DESDESVIA, CODDESVIA, AGENTEDESV, DESFORMALESION, CODFORMALESION, DESCAUSANTE, CODCAUSANTE, MASTRABAJADORES, TESTIGOS, DATOSTESTIGOS, AGENTEAF ");

                List<IDbDataParameter> lstParametros = new List<IDbDataParameter>();
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODPARTE", codparte, DbType.Int64, ParameterDirection.Input));
                // The cast to object lets both branches of the conditional share one type. A null
                // date is sent as DBNull, so the column is stored as NULL.
                lstParametros.Add(fachadaDatos.IncluirParametro("@FECHACTE", fechacte.HasValue ? fechacte.Value : (System.Object)System.DBNull.Value, DbType.DateTime, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@FECHBAJA", fechbaja.HasValue ? fechbaja.Value : (System.Object)System.DBNull.Value, DbType.DateTime, ParameterDirection.Input));
                // horaDia is declared to the provider as Int16 even though the argument is an int.
                lstParametros.Add(fachadaDatos.IncluirParametro("@HORADIA", horaDia.HasValue ? horaDia.Value : (System.Object)System.DBNull.Value, DbType.Int16, ParameterDirection.Input));
                // horaTrabajo arrives as text and is converted with int.Parse, so "8" or " 8 "
                // both become 8. A value such as "8:30", or one made only of spaces, passes the
                // empty check, throws FormatException before any SQL runs, and leaves through the
                // general catch unwrapped.
                lstParametros.Add(fachadaDatos.IncluirParametro("@HORATRABAJO", !string.IsNullOrEmpty(horaTrabajo) ? int.Parse(horaTrabajo) : (System.Object)System.DBNull.Value, DbType.Int16, ParameterDirection.Input));
                // IsNullOrEmpty is checked before trimming. A value of only spaces, such as "   ",
                // is not empty and is stored as an empty string rather than NULL.
                lstParametros.Add(fachadaDatos.IncluirParametro("@HABITUAL", !string.IsNullOrEmpty(habitual) ? habitual.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@RIESGOS", !string.IsNullOrEmpty(riesgos) ? riesgos.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESACTE", !string.IsNullOrEmpty(desAccidente) ? desAccidente.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESTIPOLUGAR", !string.IsNullOrEmpty(desTipoLugar) ? desTipoLugar.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODTIPOLUGAR", !string.IsNullOrEmpty(codTipoLugar) ? codTipoLugar.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESTIPOTRABAJO", !string.IsNullOrEmpty(desTipoTrabajo) ? desTipoTrabajo.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODTIPOTRABAJO", !string.IsNullOrEmpty(codTipoTrabajo) ? codTipoTrabajo.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESAF", !string.IsNullOrEmpty(desActFisica) ? desActFisica.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODAF", !string.IsNullOrEmpty(codActFisica) ? codActFisica.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESDESVIA", !string.IsNullOrEmpty(desDesvia) ? desDesvia.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODDESVIA", !string.IsNullOrEmpty(codDesvia) ? codDesvia.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@AGENTEDESV", !string.IsNullOrEmpty(agenteDesv) ? agenteDesv.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESFORMALESION", !string.IsNullOrEmpty(desFormaLesion) ? desFormaLesion.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODFORMALESION", !string.IsNullOrEmpty(codFormaLesion) ? codFormaLesion.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DESCAUSANTE", !string.IsNullOrEmpty(desCausante) ? desCausante.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODCAUSANTE", !string.IsNullOrEmpty(codCausante) ? codCausante.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@MASTRABAJADORES", !string.IsNullOrEmpty(masTrabajadores) ? masTrabajadores.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@TESTIGOS", !string.IsNullOrEmpty(testigos) ? testigos.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DATOSTESTIGOS", !string.IsNullOrEmpty(datosTestigos) ? datosTestigos.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                // agenteMaterialAF fills AGENTEAF, the last column. It must stay last to match the
                // final placeholder.
                lstParametros.Add(fachadaDatos.IncluirParametro("@AGENTEAF", !string.IsNullOrEmpty(agenteMaterialAF) ? agenteMaterialAF.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));

                
                // These 25 placeholders must line up one for one with the columns in sbCampos and
                // carry the same names as the parameters added above.
                sbValores.Append(" @CODPARTE, @FECHACTE, @FECHBAJA, @HORADIA, @HORATRABAJO, @HABITUAL, @RIESGOS, @DESACTE, @DESTIPOLUGAR, @CODTIPOLUGAR, @DESTIPOTRABAJO, @CODTIPOTRABAJO, @DESAF, @CODAF,   @DESDESVIA, @CODDESVIA, @AGENTEDESV, @DESFORMALESION, @CODFORMALESION, @DESCAUSANTE, @CODCAUSANTE, @MASTRABAJADORES, @TESTIGOS, @DATOSTESTIGOS, @AGENTEAF ");

                // Sql is set on the shared facade before its parameters are attached and before
                // execution. Each insert in this class replaces the statement held by the same
                // fachadaDatos, so these three steps have to run in this order within one call.
                fachadaDatos.Sql = string.Format(sbSql.ToString(), sbCampos.ToString(), sbValores.ToString());
                fachadaDatos.IncluirParametros(lstParametros.ToArray());

                // The count comes straight from the facade. The method does not check it, so a
                // caller that needs to confirm the insert must compare it itself.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException exe)
            {
                // Builds the error from code D0021 plus two message pieces, the facade's own
                // message and a phrase naming which block of the report failed. The original
                // exception is kept as the inner exception.
                throw new DataAccessException("D0021", false, new String[] { exe.Message, " los datos del accidente del parte " }, exe);
            }
            catch (Exception exGen)
            {
                // Exceptions that are not FachadaDatosException, such as the FormatException from
                // horaTrabajo, pass through without the D0021 wrapping.
                throw exGen;
            }
        }


        /// <summary>
        /// Writes one DATOSASISTENCIALES row with ten columns. codparte is always sent, and every
        /// text argument that is null or empty is stored as NULL.
        /// </summary>
        public int CrearDatosAsistenciales(long codparte, string lesion, string grado, string parteCuerpo, string nombreMedico, string domMedico,
                                           string tlfMedico, string tipoAsist, string hospitalizado, string lugarHostpi)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder("INSERT INTO DATOSASISTENCIALES ({0}) VALUES ({1})");
                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbValores = new StringBuilder();

                // Parameter names differ from column names in places: lesion fills CODLESION,
                // grado fills GRADOLESION, domMedico fills DOMICILIOMEDICO and lugarHostpi fills
                // LUGARHOSPI. The pairing follows the position in this list.
                sbCampos.Append(" CODPARTE, CODLESION, GRADOLESION, PARTECUERPO, NOMBREMEDICO, DOMICILIOMEDICO, TLFMEDICO, TIPOASIST, HOSPITALIZADO, LUGARHOSPI");

                List<IDbDataParameter> lstParametros = new List<IDbDataParameter>();
                // codparte is a non-nullable long, so this column never receives DBNull.
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODPARTE", codparte, DbType.Int64, ParameterDirection.Input));

                lstParametros.Add(fachadaDatos.IncluirParametro("@CODLESION", !string.IsNullOrEmpty(lesion) ? lesion.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@GRADOLESION", !string.IsNullOrEmpty(grado) ? grado.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@PARTECUERPO", !string.IsNullOrEmpty(parteCuerpo) ? parteCuerpo.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@NOMBREMEDICO", !string.IsNullOrEmpty(nombreMedico) ? nombreMedico.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@DOMICILIOMEDICO", !string.IsNullOrEmpty(domMedico) ? domMedico.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@TLFMEDICO", !string.IsNullOrEmpty(tlfMedico) ? tlfMedico.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@TIPOASIST", !string.IsNullOrEmpty(tipoAsist) ? tipoAsist.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@HOSPITALIZADO", !string.IsNullOrEmpty(hospitalizado) ? hospitalizado.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                // Like every text field here, LUGARHOSPI gets the trimmed value or NULL. A value
                // of only spaces is stored as an empty string.
                lstParametros.Add(fachadaDatos.IncluirParametro("@LUGARHOSPI", !string.IsNullOrEmpty(lugarHostpi) ? lugarHostpi.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));

                // These ten placeholders must stay in the same order as the ten columns listed
                // above.
                sbValores.Append(" @CODPARTE, @CODLESION, @GRADOLESION, @PARTECUERPO, @NOMBREMEDICO, @DOMICILIOMEDICO, @TLFMEDICO, @TIPOASIST, @HOSPITALIZADO, @LUGARHOSPI");

                fachadaDatos.Sql = string.Format(sbSql.ToString(), sbCampos.ToString(), sbValores.ToString());
                fachadaDatos.IncluirParametros(lstParametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException exe)
            {
                // Uses the same D0021 code as the other inserts. Only the second message piece
                // tells which block failed.
                throw new DataAccessException("D0021", false, new String[] { exe.Message, " los datos asistenciales del parte " }, exe);
            }
            catch (Exception exGen)
            {
                throw exGen;
            }
        }

        /// <summary>
        /// Writes one DATOSECONOMICOS row with twelve columns. Every amount is optional and is
        /// stored exactly as passed.
        /// </summary>
        public int CrearDatosEconomicos(long codparte, double? basemesant, int? diascont, double? baserega, double? baseb1, double? baseb2, double? totalbaseb, double? promediobaseb, double? subsidiobasea, double? subsidiobaseb, double? subsidiototal,
            double? subsidio75)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder("INSERT INTO DATOSECONOMICOS ({0}) VALUES ({1})");
                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbValores = new StringBuilder();

                // The diascont argument fills the column and placeholder named DIASCOT.
                sbCampos.Append(" CODPARTE, BASEMESANT, DIASCOT, BASEREGA, BASEB1, BASEB2, TOTALBASEB, PROMEDIOBASEB, SUBSIDIOBASEA, SUBSIDIOBASEB, SUBSIDIOTOTAL, SUBSIDIO75");

                List<IDbDataParameter> lstParametros = new List<IDbDataParameter>();
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODPARTE", codparte, DbType.Int64, ParameterDirection.Input));

                // The nullable itself is passed rather than its Value. Boxing a Nullable<double>
                // that holds a value boxes the plain double, so 1234.5 is sent as 1234.5, the same
                // as passing Value.
                lstParametros.Add(fachadaDatos.IncluirParametro("@BASEMESANT", !basemesant.HasValue ? (System.Object)System.DBNull.Value:basemesant, DbType.Double, ParameterDirection.Input));
                // diascont is declared as Int16, like the hour fields of the accident insert.
                lstParametros.Add(fachadaDatos.IncluirParametro("@DIASCOT", !diascont.HasValue ? (System.Object)System.DBNull.Value : diascont, DbType.Int16, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@BASEREGA", !baserega.HasValue ? (System.Object)System.DBNull.Value : baserega, DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@BASEB1", !baseb1.HasValue ? (System.Object)System.DBNull.Value : baseb1 , DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@BASEB2", !baseb2.HasValue ? (System.Object)System.DBNull.Value : baseb2, DbType.Double, ParameterDirection.Input));
                // Nothing is computed here. TOTALBASEB is stored as given even if it does not
                // equal BASEB1 plus BASEB2, so the caller must supply consistent figures.
                lstParametros.Add(fachadaDatos.IncluirParametro("@TOTALBASEB", !totalbaseb.HasValue ? (System.Object)System.DBNull.Value : totalbaseb, DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@PROMEDIOBASEB", !promediobaseb.HasValue ? (System.Object)System.DBNull.Value : promediobaseb, DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOBASEA", !subsidiobasea.HasValue ? (System.Object)System.DBNull.Value : subsidiobasea, DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOBASEB", !subsidiobaseb.HasValue ? (System.Object)System.DBNull.Value : subsidiobaseb, DbType.Double, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIOTOTAL", !subsidiototal.HasValue ? (System.Object)System.DBNull.Value : subsidiototal, DbType.Double, ParameterDirection.Input));
                // SUBSIDIO75 is stored as passed as well; it is not derived from SUBSIDIOTOTAL or
                // any other argument in this method.
                lstParametros.Add(fachadaDatos.IncluirParametro("@SUBSIDIO75", !subsidio75.HasValue ? (System.Object)System.DBNull.Value : subsidio75, DbType.Double, ParameterDirection.Input));


                // These twelve placeholders pair with the twelve columns by position.
                sbValores.Append(" @CODPARTE, @BASEMESANT, @DIASCOT, @BASEREGA, @BASEB1, @BASEB2, @TOTALBASEB, @PROMEDIOBASEB, @SUBSIDIOBASEA, @SUBSIDIOBASEB, @SUBSIDIOTOTAL, @SUBSIDIO75");

                fachadaDatos.Sql = string.Format(sbSql.ToString(), sbCampos.ToString(), sbValores.ToString());
                fachadaDatos.IncluirParametros(lstParametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException exe)
            {
                // Wraps facade errors under D0021 with the phrase for the economic data.
                throw new DataAccessException("D0021", false, new String[] { exe.Message, " los datos económicos del parte " }, exe);
            }
            catch (Exception exGen)
            {
                throw exGen;
            }
        }
        /// <summary>
        /// Writes one DATOSFIRMA row with seven columns: codparte, four trimmed-or-NULL text
        /// fields, one optional date and the file number.
        /// </summary>
        public int CrearDatosFirma (long codparte, string nombre, string calidad, string expide, DateTime? fechExpedicion, string entidad, string numExp)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder("INSERT INTO DATOSFIRMA ({0}) VALUES ({1})");
                StringBuilder sbCampos = new StringBuilder();
                StringBuilder sbValores = new StringBuilder();

                sbCampos.Append(" CODPARTE, NOMBRE, CALIDAD, EXPIDE, FECHEXPEDICION, ENTIDAD, NUMEXP");

                List<IDbDataParameter> lstParametros = new List<IDbDataParameter>();
                lstParametros.Add(fachadaDatos.IncluirParametro("@CODPARTE", codparte, DbType.Int64, ParameterDirection.Input));

                lstParametros.Add(fachadaDatos.IncluirParametro("@NOMBRE", !string.IsNullOrEmpty(nombre) ? nombre.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@CALIDAD", !string.IsNullOrEmpty(calidad) ? calidad.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@EXPIDE", !string.IsNullOrEmpty(expide) ? expide.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                // The test is written in negated form, but the result is the same as for the other
                // dates: no value gives DBNull, and a value is sent as DateTime.
                lstParametros.Add(fachadaDatos.IncluirParametro("@FECHEXPEDICION", !fechExpedicion.HasValue ? (System.Object)System.DBNull.Value : fechExpedicion.Value, DbType.DateTime, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@ENTIDAD", !string.IsNullOrEmpty(entidad) ? entidad.ToString().Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));
                lstParametros.Add(fachadaDatos.IncluirParametro("@NUMEXP", !string.IsNullOrEmpty(numExp) ? numExp.Trim() : (System.Object)System.DBNull.Value, DbType.String, ParameterDirection.Input));


                // The seven placeholders must match the seven columns in order.
                sbValores.Append(" @CODPARTE, @NOMBRE, @CALIDAD, @EXPIDE, @FECHEXPEDICION, @ENTIDAD, @NUMEXP"); 

                fachadaDatos.Sql = string.Format(sbSql.ToString(), sbCampos.ToString(), sbValores.ToString());
                // Parameters are attached after Sql is set, just as in the other three inserts on
                // the shared facade.
                fachadaDatos.IncluirParametros(lstParametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException exe)
            {
                // Wraps facade errors under D0021 with the phrase for the signature data.
                throw new DataAccessException("D0021", false, new String[] { exe.Message, " los datos de la firma del parte " }, exe);
            }
            catch (Exception exGen)
            {
                // Any other failure leaves this method unwrapped, so callers see it with its
                // original type.
                throw exGen;
            }
        }
    }
}
