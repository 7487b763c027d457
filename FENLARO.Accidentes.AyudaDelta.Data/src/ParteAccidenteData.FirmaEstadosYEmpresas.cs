/*
 * Writes an accident report's signature data, state, printed flag, company data and worker data to
 * the database through the shared fachadaDatos object. Each method builds a parameterised SQL
 * statement from StringBuilder pieces (a SET or column list and a WHERE or VALUES part) and
 * gathers matching parameters in a list. It then sets fachadaDatos.Sql, registers the parameters
 * and calls ExecuteNonQuery, in that order, and returns its integer result. Most optional text
 * inputs are trimmed and become DBNull when null or empty, and nullable numbers and dates become
 * DBNull when they have no value. A FachadaDatosException is wrapped in a DataAccessException that
 * carries a code and a phrase naming what was being written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data {
    public partial class ParteAccidenteData : IParteAccidenteData {

        /// <summary>
        /// metodo que permite modificar los datos de la firma del parte
        /// </summary>
        public int ModificarDatosFirma(long codparte, string nombre, string calidad, string expide, DateTime? fechExpedicion, string entidad, string numExp) {
            // Updates the DATOSFIRMA row keyed by codparte. All six data columns are overwritten
            // on every call, so passing null or an empty string for a field clears that column to
            // NULL instead of leaving it unchanged.
            try {

                StringBuilder sSql = new StringBuilder();
                StringBuilder sSqlCampos = new StringBuilder();
                // The WHERE keyword is seeded here so that only the condition is appended later.
                // The builders are joined as UPDATE prefix, then SET list, then WHERE part.
                StringBuilder sSqlWhere = new StringBuilder(" WHERE ");

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                sSql.Append(@"UPDATE DATOSFIRMA SET ");
                sSqlCampos.Append(@" NOMBRE = @NOMBRE, ");
                // Null or empty input becomes DBNull and other text is trimmed. "  Ana " is stored
                // as "Ana", while "   " passes the IsNullOrEmpty check and is stored as an empty
                // string, not NULL.
                parametros.Add(fachadaDatos.IncluirParametro("@NOMBRE", string.IsNullOrEmpty(nombre) ? (object)DBNull.Value : nombre.ToString().Trim(), DbType.String, ParameterDirection.Input));
                sSqlCampos.Append(@" CALIDAD = @CALIDAD, ");
                parametros.Add(fachadaDatos.IncluirParametro("@CALIDAD", string.IsNullOrEmpty(calidad) ? (object)DBNull.Value : calidad.Trim(), DbType.String, ParameterDirection.Input));
                sSqlCampos.Append(@" EXPIDE = @EXPIDE, ");
                parametros.Add(fachadaDatos.IncluirParametro("@EXPIDE", string.IsNullOrEmpty(expide) ? (object)DBNull.Value : expide.ToString().Trim(), DbType.String, ParameterDirection.Input));
                sSqlCampos.Append(@" FECHEXPEDICION = @FECHEXPEDICION, ");
                // A null date becomes DBNull, and a date that is present is sent unchanged as a
                // DateTime.
                parametros.Add(fachadaDatos.IncluirParametro("@FECHEXPEDICION", fechExpedicion == null ? (object)DBNull.Value : fechExpedicion.Value, DbType.DateTime, ParameterDirection.Input));
                sSqlCampos.Append(@" ENTIDAD = @ENTIDAD, ");
                parametros.Add(fachadaDatos.IncluirParametro("@ENTIDAD", string.IsNullOrEmpty(entidad) ? (object)DBNull.Value : entidad.ToString().Trim(), DbType.String, ParameterDirection.Input));
                // The last SET column has no trailing comma, so the joined text reads "... NUMEXP
                // = @NUMEXP  WHERE  codparte = @codparte " and stays valid SQL. A column added
                // after it needs a comma added here.
                sSqlCampos.Append(@" NUMEXP = @NUMEXP ");
                parametros.Add(fachadaDatos.IncluirParametro("@NUMEXP", string.IsNullOrEmpty(numExp) ? (object)DBNull.Value : numExp.Trim(), DbType.String, ParameterDirection.Input));

                sSqlWhere.Append(" codparte = @codparte ");
                parametros.Add(fachadaDatos.IncluirParametro("@codparte  ", codparte, DbType.Int64, ParameterDirection.Input));

                sSql.Append(sSqlCampos.ToString());
                sSql.Append(sSqlWhere.ToString());
                // Every method in this class sets the statement text first, then registers its
                // parameters, then calls ExecuteNonQuery on the same fachadaDatos instance.
                fachadaDatos.Sql = sSql.ToString();

                fachadaDatos.IncluirParametros(parametros.ToArray());

                // Nothing here checks the returned value, so a codparte that matches no row is not
                // treated as an error by this method.
                return fachadaDatos.ExecuteNonQuery();

            }
            catch (FachadaDatosException e) {
                // Only FachadaDatosException is wrapped; other exceptions propagate as they are.
                // The array holds the original message plus a phrase naming the data being
                // written, and the original exception is kept as the inner exception.
                throw new DataAccessException("D0022", false, new string[] { e.Message, " los datos de la firma del parte" }, e);
            }

        }//fin del metodo  ModificarDatosFirma

        /// <summary>
        /// PArte remesado des
        /// </summary>
        public int ModificarParteRemesadoConBaja(long codParte, string codigoRemesa, string estado, DateTime fecha) {

            // Links one PARTES row to a remittance by setting codremesa, estado and fechremesa
            // from the arguments for the row whose codparte matches.
            try {

                StringBuilder sSql = new StringBuilder();
                StringBuilder sSqlCampos = new StringBuilder();
                StringBuilder sSqlWhere = new StringBuilder();

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                sSql.Append("UPDATE PARTES SET ");
                sSqlWhere.Append(" WHERE ");

                sSqlCampos.Append(" codremesa = @codremesa,");
                // codigoRemesa is passed as received, without the trimming and empty-to-DBNull
                // mapping used in ModificarDatosFirma.
                parametros.Add(fachadaDatos.IncluirParametro("@codremesa", codigoRemesa, DbType.String));

                sSqlCampos.Append(" estado = @estado,");
                // estado is dereferenced here, so a null estado throws NullReferenceException
                // before any SQL runs. That exception is not a FachadaDatosException and is not
                // wrapped.
                parametros.Add(fachadaDatos.IncluirParametro("@estado", estado.ToString(), DbType.String));


                sSqlCampos.Append(" fechremesa = @fechremesa ");
                // fecha is a non-nullable DateTime, so this method always writes a remittance
                // date.
                parametros.Add(fachadaDatos.IncluirParametro("@fechremesa", fecha, DbType.DateTime));

                sSqlWhere.Append(" codparte = @codparte  ");
                parametros.Add(fachadaDatos.IncluirParametro("@codparte", codParte, DbType.String));

                sSql.Append(sSqlCampos.ToString());
                sSql.Append(sSqlWhere.ToString());
                fachadaDatos.Sql = sSql.ToString();

                fachadaDatos.IncluirParametros(parametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();

            }//try
            catch (FachadaDatosException e) {
                // The error code is the same one used by the other updates in this class; only the
                // descriptive phrase differs between them.
                throw new DataAccessException("D0022", false, new string[] { e.Message, " el estado de los partes remesados" }, e);
            }
        }

        public int ModificarPartePendienteRemesarConBaja(long codParte, string estado) {

            // Same SQL shape as ModificarParteRemesadoConBaja, but only estado comes from the
            // arguments. codremesa and fechremesa are written as NULL, detaching the row from any
            // remittance.
            try {

                StringBuilder sSql = new StringBuilder();
                StringBuilder sSqlCampos = new StringBuilder();
                StringBuilder sSqlWhere = new StringBuilder();

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                sSql.Append("UPDATE PARTES SET ");
                sSqlWhere.Append(" WHERE ");

                sSqlCampos.Append(" codremesa = @codremesa,");
                // DBNull is passed directly with no condition, so both remittance columns are
                // cleared on every call whatever their current value.
                parametros.Add(fachadaDatos.IncluirParametro("@codremesa", DBNull.Value, DbType.String));

                sSqlCampos.Append(" estado = @estado,");
                // As in the remittance update, a null estado throws here before the statement is
                // assembled.
                parametros.Add(fachadaDatos.IncluirParametro("@estado", estado.ToString(), DbType.String));


                sSqlCampos.Append(" fechremesa = @fechremesa ");
                parametros.Add(fachadaDatos.IncluirParametro("@fechremesa", DBNull.Value, DbType.DateTime));

                sSqlWhere.Append(" codparte = @codparte  ");
                parametros.Add(fachadaDatos.IncluirParametro("@codparte", codParte, DbType.String));

                sSql.Append(sSqlCampos.ToString());
                sSql.Append(sSqlWhere.ToString());
                fachadaDatos.Sql = sSql.ToString();

                fachadaDatos.IncluirParametros(parametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();

            }//try
            catch (FachadaDatosException e) {
                throw new DataAccessException("D0022", false, new string[] { e.Message, " el estado de los partes pendientes de remesar" }, e);
            }
        }

        /// <summary>
        /// Actualiza el estado de la si es o no impreso
        /// </summary>
        public int ModificarParteImpreso(long codParte) {
            // Sets impreso to the fixed value "S" for the row whose codparte matches. This class
            // never writes any other value to that column, so repeated calls leave the same
            // result.
            try {

                StringBuilder sSql = new StringBuilder();
                StringBuilder sSqlCampos = new StringBuilder();
                StringBuilder sSqlWhere = new StringBuilder();

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                sSql.Append("UPDATE PARTES SET ");
                sSqlWhere.Append(" WHERE ");

                // This is the only SET column, so it has no trailing comma. Adding another column
                // means putting a comma between them.
                sSqlCampos.Append(" impreso = @impreso");
                parametros.Add(fachadaDatos.IncluirParametro("@impreso", "S", DbType.String));


                sSqlWhere.Append(" codparte = @codparte  ");
                parametros.Add(fachadaDatos.IncluirParametro("@codparte", codParte, DbType.String));

                sSql.Append(sSqlCampos.ToString());
                sSql.Append(sSqlWhere.ToString());
                fachadaDatos.Sql = sSql.ToString();

                fachadaDatos.IncluirParametros(parametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }//try
            catch (FachadaDatosException e) {
                throw new DataAccessException("D0022", false, new string[] { e.Message, " el estado de los partes" }, e);
            }
        }



        /// <summary>
        /// Actualiza los datos de la empresa asociada al parte
        /// </summary>
        public int ModificarEmpresas(string ccc, 
                                    string nif, 
                                    string razonsocial,
                                    int? plantilla, 
                                    int? provincia, 
                                    int? municipio, 
                                    string descnae,
                                    string cnae, 
                                    string autoaseg, 
                                    string codigo, 
                                    string domicilio, 
                                    string telefono, 
                                    int? cp) {

            // Rewrites twelve columns of EMPRESAS for rows whose CCC equals the ccc argument. The
            // key is CCC rather than codparte, so the update reaches every EMPRESAS row with that
            // CCC.
            try {

                StringBuilder sSql = new StringBuilder();
                StringBuilder sSqlCampos = new StringBuilder();
                StringBuilder sSqlWhere = new StringBuilder(" WHERE ");

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                sSql.Append(@"UPDATE EMPRESAS SET ");
                
                sSqlCampos.Append(@" NIF  = @NIF,");
                // nif is the one text field written exactly as received, with no trim and no
                // empty-to-DBNull mapping, so an empty string is stored as an empty string.
                parametros.Add(fachadaDatos.IncluirParametro("@NIF", nif, DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" RAZONSOCIAL  = @RAZONSOCIAL, ");
                parametros.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", string.IsNullOrEmpty(razonsocial) ? (object)DBNull.Value : razonsocial.Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" plantilla = @plantilla,");
                // A nullable integer becomes DBNull when it has no value and otherwise its Int32
                // value, so 0 is written as 0, not NULL.
                parametros.Add(fachadaDatos.IncluirParametro("@plantilla", plantilla == null ? (object)DBNull.Value : plantilla.Value, DbType.Int32, ParameterDirection.Input));

                sSqlCampos.Append(@" provincia = @provincia,");
                parametros.Add(fachadaDatos.IncluirParametro("@provincia", provincia == null ? (object)DBNull.Value : provincia.Value, DbType.Int32, ParameterDirection.Input));

                sSqlCampos.Append(@" municipio = @municipio,");
                parametros.Add(fachadaDatos.IncluirParametro("@municipio", municipio == null ? (object)DBNull.Value : municipio.Value, DbType.Int32, ParameterDirection.Input));

                sSqlCampos.Append(@" DESCNAE  = @DESCNAE,");
                parametros.Add(fachadaDatos.IncluirParametro("@DESCNAE", string.IsNullOrEmpty(descnae) ? (object)DBNull.Value : descnae.Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" CNAE  = @CNAE,");
                parametros.Add(fachadaDatos.IncluirParametro("@CNAE", string.IsNullOrEmpty(cnae) ? (object)DBNull.Value : cnae.ToString().Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" AUTOASEG  = @AUTOASEG,");
                parametros.Add(fachadaDatos.IncluirParametro("@AUTOASEG", string.IsNullOrEmpty(autoaseg) ? (object)DBNull.Value : autoaseg.Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" CODIGO  = @CODIGO,");
                parametros.Add(fachadaDatos.IncluirParametro("@CODIGO", string.IsNullOrEmpty(codigo) ? (object)DBNull.Value : codigo.ToString().Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" DOMICILIO  = @DOMICILIO,");
                parametros.Add(fachadaDatos.IncluirParametro("@DOMICILIO", string.IsNullOrEmpty(domicilio) ? (object)DBNull.Value : domicilio.Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" TELEFONO  = @TELEFONO,");
                parametros.Add(fachadaDatos.IncluirParametro("@TELEFONO", string.IsNullOrEmpty(telefono) ? (object)DBNull.Value : telefono.Trim(), DbType.String, ParameterDirection.Input));

                sSqlCampos.Append(@" CODPOSTAL  = @CODPOSTAL");
                // The postal code arrives as an int and is sent as text. cp = 28001 is sent as
                // "28001", and because an int holds no leading zeros, 8001 is sent as "8001".
                parametros.Add(fachadaDatos.IncluirParametro("@CODPOSTAL", !cp.HasValue ? (object)DBNull.Value : cp.Value.ToString(), DbType.String, ParameterDirection.Input));

                // This is the only row selector; ccc is passed unchanged.
                sSqlWhere.Append(" CCC = @CCC ");
                parametros.Add(fachadaDatos.IncluirParametro("@CCC  ", ccc, DbType.String, ParameterDirection.Input));


                sSql.Append(sSqlCampos.ToString());
                sSql.Append(sSqlWhere.ToString());

                fachadaDatos.Sql = sSql.ToString();

                fachadaDatos.IncluirParametros(parametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }//try
            catch (FachadaDatosException e) {
                throw new DataAccessException("D0022", false, new string[] { e.Message, " los datos de la empresa del parte " }, e);
            }
        }//fin del metodo 


        /// <summary>
        /// metodo que permite crear los datos del trabajadorr
        /// </summary>
        public int CrearDatosTrabajador(long codparte, 
                                        string nombre, 
                                        string apellido1, 
                                        string apellido2,
                                        string sexo, 
                                        string naf, 
                                        DateTime? fechingreso,
                                        DateTime? fechnacimiento, 
                                        string nacionalidad, 
                                        string desocupa,
                                        string codocupa, 
                                        int? dias, 
                                        int? mes, 
                                        int? contrato, 
                                        string regimen,
                                        string situacion, 
                                        string convenio, 
                                        string cnae, 
                                        string ocupacion, 
                                        string domicilio,
                                        string telefono, 
                                        int? provincia, 
                                        int? municipio, 
                                        int? cp) {

            // Inserts one new DATOSTRABAJADOR row for codparte with every column listed
            // explicitly, so a missing optional value is inserted as NULL rather than taking any
            // column default.
            try {

                // The template has two string.Format slots: {0} for the column list and {1} for
                // the value placeholders. Any literal brace added to this text or to either list
                // would have to be doubled, or Format throws FormatException.
                StringBuilder sSql = new StringBuilder().Append(@"INSERT INTO DATOSTRABAJADOR ({0}) VALUES ({1})");
                StringBuilder sSqlCampos= new StringBuilder();
                StringBuilder sSqlValores= new StringBuilder();

                // Columns and values are paired by position: this list and the placeholder list
                // below both hold 24 entries in the same order. The telefono argument reaches
                // column TLF through @tlf.
                sSqlCampos.Append(@" CODPARTE, NOMBRE, APELLIDO1, APELLIDO2, SEXO, NAF, FECHINGRESO, FECHNACIMIENTO,  NACIONALIDAD, DESOCUPA, CODOCUPA, DIAS, MES, CONTRATO, REGIMEN, SITUACION, CONVENIO, CNAE, OCUPACION,  DOMICILIO, TLF, PROVINCIA, MUNICIPIO, CP ");

                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                // codparte is the one value always given. Every other argument follows the rule
                // used in the updates: null or empty text and missing numbers or dates become
                // DBNull, and other text is trimmed.
                parametros.Add(fachadaDatos.IncluirParametro("@codparte"    , codparte              , DbType.Int64      , ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@nombre"      , string.IsNullOrEmpty(nombre) ? (object)DBNull.Value : nombre.Trim(),    DbType.String     , ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@apellido1"   , string.IsNullOrEmpty(apellido1) ? (object)DBNull.Value : apellido1.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@apellido2"   , string.IsNullOrEmpty(apellido2) ? (object)DBNull.Value : apellido2.Trim(),  DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@sexo"        , string.IsNullOrEmpty(sexo) ? (object)DBNull.Value : sexo.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@naf"         , string.IsNullOrEmpty(naf) ? (object)DBNull.Value :naf.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@fechingreso" , fechingreso == null ? (object)DBNull.Value : fechingreso.Value, DbType.DateTime, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@fechnacimiento", fechnacimiento == null ? (object)DBNull.Value : fechnacimiento.Value, DbType.DateTime, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@nacionalidad", string.IsNullOrEmpty(nacionalidad) ? (object)DBNull.Value : nacionalidad.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@desocupa", string.IsNullOrEmpty(desocupa) ? (object)DBNull.Value : desocupa.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@codocupa", string.IsNullOrEmpty(codocupa) ? (object)DBNull.Value : codocupa.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@dias"      , dias == null ? (object)DBNull.Value: dias.Value, DbType.Int32, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@mes"       , mes == null ? (object)DBNull.Value : mes.Value, DbType.Int32, ParameterDirection.Input));
                // contrato, provincia, municipio and cp are int? values declared with
                // DbType.String. The boxed integer itself is passed, for example 42 rather than
                // the text "42".
                parametros.Add(fachadaDatos.IncluirParametro("@contrato"  , contrato == null ? (object)DBNull.Value :contrato.Value, DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@regimen"   , string.IsNullOrEmpty(regimen) ? (object)DBNull.Value : regimen.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@situacion" , string.IsNullOrEmpty(situacion) ? (object)DBNull.Value :situacion.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@convenio"  , string.IsNullOrEmpty(convenio) ? (object)DBNull.Value :convenio.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@cnae"      , string.IsNullOrEmpty(cnae) ? (object)DBNull.Value : cnae.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@ocupacion" , string.IsNullOrEmpty(ocupacion) ? (object)DBNull.Value: ocupacion.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@domicilio" , string.IsNullOrEmpty(domicilio) ? (object)DBNull.Value :domicilio.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@tlf"       , string.IsNullOrEmpty(telefono) ? (object)DBNull.Value :telefono.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@provincia" , provincia == null ? (object)DBNull.Value :provincia.Value, DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@municipio" , municipio == null ? (object)DBNull.Value : municipio.Value, DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@cp"        , cp == null ? (object)DBNull.Value : cp.Value, DbType.String, ParameterDirection.Input));

                sSqlValores.Append(@" @codparte, @nombre, @apellido1, @apellido2, @sexo, @naf, @fechingreso, @fechnacimiento, @nacionalidad, @desocupa, @codocupa, @dias, @mes, @contrato, @regimen, @situacion, @convenio, @cnae, @ocupacion, @domicilio, @tlf, @provincia, @municipio, @cp ");

               
                // Format fills both slots, giving "INSERT INTO DATOSTRABAJADOR ( CODPARTE, NOMBRE,
                // ... CP ) VALUES ( @codparte, @nombre, ... @cp )". Only fixed text goes into the
                // statement; caller data travels only through the parameters.
                fachadaDatos.Sql = string.Format(sSql.ToString(), sSqlCampos.ToString(), sSqlValores.ToString());

                fachadaDatos.IncluirParametros(parametros.ToArray());

                return fachadaDatos.ExecuteNonQuery();
            }//try
            catch (FachadaDatosException e) {
                // Insert failures use code D0021, while the update methods in this class use
                // D0022.
                throw new DataAccessException("D0021", false, new string[] { e.Message, " los datos del trabajador del parte " }, e);
            }
            catch (Exception e) {
                // Any exception that is not a FachadaDatosException is rethrown without a
                // DataAccessException wrapper.
                throw e;
            }
        }//fin del metodo 


    }//fin de la clase
}//fin del namespace
