/*
 * Saves the data for a relation without sick leave in three tables: its header in PARTESSB, its
 * injured workers in DATOSTRABAJADORSB and its company in EMPRESAS. Each public method builds a
 * parameterized INSERT or UPDATE, loads the SQL text and a parameter list into the shared
 * fachadaDatos field, and runs it. The insert and the update for a table share one private builder
 * (ParametrosCabecera, ParametrosTrabajador or ParametrosEmpresa), so both write values cleaned up
 * the same way. The header update leaves IMPRESO, REMESA and FECHULTREMESA alone; only the state
 * methods change them. Each method that runs SQL rethrows FachadaDatosException as
 * DataAccessException, with D0021 for inserts and D0022 for updates.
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
        #region Métodos de alta y modificación

        /// <summary>
        /// Da de alta la cabecera de una relación sin baja
        /// </summary>
        /// <returns>Código de la relación creada</returns>
        public int CrearPartesSB(int? mes, int? anio, string entidad, string cif, string razonsocial, string ccnaf, int? plantilla,
                                 int? provincia, int? municipio, string descnae, string cnae, string nombrefirma, string cargo, string lugar, DateTime? fechemision, string estado, string formatoremesa)
        {
            // Only FachadaDatosException is wrapped below. Any other exception, such as a failed
            // number conversion when the new code is read, reaches the caller unchanged.
            try
            {
                // The placeholders {0} and {1} are filled by string.Format with the column list
                // and the parameter-name list. Neither list contains braces, so the format call
                // cannot fail on them.
                StringBuilder sql = new StringBuilder("INSERT INTO PARTESSB ({0}) VALUES ({1}) ");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();

                // Columnas y valores van en el mismo orden, se unen por posición.
                campos.Append(" MES, ANIO, MUTUA, CIF, RAZONSOCIAL, CCCNAF, PLANTILLA, PROVINCIA, MUNICIPIO, DESCNAE, CNAE, NOMBREFIRMA, CARGO, LUGAR, FECHEMISION, ESTADO, FORMATOREMESA ");
                valores.Append(" @MES, @ANIO, @MUTUA, @CIF, @RAZONSOCIAL, @CCCNAF, @PLANTILLA, @PROVINCIA, @MUNICIPIO, @DESCNAE, @CNAE, @NOMBREFIRMA, @CARGO, @LUGAR, @FECHEMISION, @ESTADO, @FORMATOREMESA ");

                // The entidad argument fills the MUTUA column, because it goes into the mutua slot
                // of ParametrosCabecera. The builder names its parameter @CCCNAF, which matches
                // the column list above even though the argument is spelled ccnaf.
                List<IDbDataParameter> parametros = this.ParametrosCabecera(mes, anio, entidad, cif, razonsocial, ccnaf, plantilla, provincia, municipio, descnae, cnae, nombrefirma, cargo, lugar, fechemision, estado, formatoremesa);

                // fachadaDatos is shared by every method in the class. The SQL text and its
                // parameters are set right before each execution, so each command runs with the
                // values meant for it.
                fachadaDatos.Sql = string.Format(sql.ToString(), campos.ToString(), valores.ToString());
                fachadaDatos.IncluirParametros(parametros.ToArray());
                // The row count returned here is not used. The caller gets the new code that is
                // read next instead.
                fachadaDatos.ExecuteNonQuery();

                // El código nuevo es el mayor de la tabla, como en CrearParte.
                fachadaDatos.Sql = "SELECT MAX(CODPARTESB) FROM PARTESSB ";
                // The same facade now runs a plain SELECT with no parameters of its own. Its first
                // cell holds the largest CODPARTESB in the table.
                DataTable dtParte = fachadaDatos.ObtenerDataTable();
                // With no table or no rows the method returns 0. Otherwise the cell is turned into
                // text, trimmed and parsed; for example, a MAX of 57 gives "57" and then 57.
                if (dtParte != null && dtParte.Rows.Count > 0)
                    return Convert.ToInt32(dtParte.Rows[0][0].ToString().Trim());
                else
                    return 0;
            }
            catch (FachadaDatosException ex)
            {
                // The message arguments are the driver's message followed by a fixed text naming
                // what was being saved. D0021 is the code that all three inserts in this class
                // use.
                throw new DataAccessException("D0021", false, new string[] { ex.Message, " los datos de la relación" }, ex);
            }
        }

        /// <summary>
        /// Modifica la cabecera de una relación sin baja. La remesa y la marca de impreso no se tocan.
        /// </summary>
        /// <returns>Filas afectadas</returns>
        public int ModificarDatosPartesSB(long codpartesb, int? mes, int? anio, string mutua, string cif, string razonsocial, string ccnaf,
                                          int? plantilla, int? provincia, int? municipio, string descnae, string cnae, string nombrefirma, string cargo, string lugar, DateTime? fechemision, string estado, string formatoremesa)
        {
            // The rows affected tell whether the relation exists: 0 means no PARTESSB row has that
            // CODPARTESB and nothing changed.
            try
            {
                // The SET list repeats the insert's columns except the keys, so a header edit
                // cannot change the remesa, its date or the printed mark.
                StringBuilder sql = new StringBuilder("UPDATE PARTESSB SET ");
                sql.Append(" MES = @MES, ANIO = @ANIO, MUTUA = @MUTUA, CIF = @CIF, RAZONSOCIAL = @RAZONSOCIAL, CCCNAF = @CCCNAF, PLANTILLA = @PLANTILLA, ");
                sql.Append(" PROVINCIA = @PROVINCIA, MUNICIPIO = @MUNICIPIO, DESCNAE = @DESCNAE, CNAE = @CNAE, NOMBREFIRMA = @NOMBREFIRMA, CARGO = @CARGO, ");
                sql.Append(" LUGAR = @LUGAR, FECHEMISION = @FECHEMISION, ESTADO = @ESTADO, FORMATOREMESA = @FORMATOREMESA ");
                sql.Append(" WHERE CODPARTESB = @CODPARTESB ");

                // Building the parameters with the same helper as CrearPartesSB means an edit
                // cleans values exactly as the first save did. For example, an empty cargo is
                // stored as NULL both times.
                List<IDbDataParameter> parametros = this.ParametrosCabecera(mes, anio, mutua, cif, razonsocial, ccnaf, plantilla, provincia, municipio, descnae, cnae, nombrefirma, cargo, lugar, fechemision, estado, formatoremesa);
                // The key is added after the column parameters because ParametrosCabecera does not
                // produce @CODPARTESB. Without this line the WHERE clause would have no value to
                // bind.
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codpartesb, DbType.Int64, ParameterDirection.Input));

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                // The rows affected go back to the caller as they are; no check turns 0 into an
                // error.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // D0022 is the code the update methods use; the second text tells which data
                // failed to save.
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los datos de la relación" }, ex);
            }
        }

        /// <summary>
        /// Da de alta un trabajador accidentado en una relación
        /// </summary>
        /// <returns>Filas afectadas</returns>
        public int CrearDatosTrabajadorSB(long codpartesb, long codtrabsb, string nombre, string naf,
            string tipoipf, string claveipf, string sexo, string contrato, DateTime? fechacte, string formalesion,
                                          string partecuerpo, string codlesion)
        {
            // The relation code and the worker code both come from the caller. Nothing here
            // generates or checks them, so the pair must not already exist.
            try
            {
                // The column list and the parameter list must stay in the same order, because
                // VALUES binds them by position.
                StringBuilder sql = new StringBuilder("INSERT INTO DATOSTRABAJADORSB ({0}) VALUES ({1}) ");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();

                campos.Append(" CODPARTESB, CODTRABSB, NOMBRE, NAF, TIPOIPF, CLAVEIPF, SEXO, CONTRATO, FECHACTE, FORMALESION, PARTECUERPO, CODLESION ");
                valores.Append(" @CODPARTESB, @CODTRABSB, @NOMBRE, @NAF, @TIPOIPF, @CLAVEIPF, @SEXO, @CONTRATO, @FECHACTE, @FORMALESION, @PARTECUERPO, @CODLESION ");

                // ParametrosTrabajador also supplies @CODPARTESB and @CODTRABSB, which this insert
                // stores as ordinary column values.
                List<IDbDataParameter> parametros = this.ParametrosTrabajador(codpartesb, codtrabsb, nombre, naf, tipoipf, claveipf, sexo, contrato, fechacte, formalesion, partecuerpo, codlesion);

                fachadaDatos.Sql = string.Format(sql.ToString(), campos.ToString(), valores.ToString());
                fachadaDatos.IncluirParametros(parametros.ToArray());
                // A successful insert returns 1. A failure in the data layer leaves through the
                // catch below instead.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0021", false, new string[] { ex.Message, " los datos del trabajador de la relación" }, ex);
            }
        }

        /// <summary>
        /// Modifica un trabajador de una relación, localizado por relación y código de trabajador
        /// </summary>
        /// <returns>Filas afectadas</returns>
        public int ModificarDatosTrabajadorSB(long codpartesb, long codtrabsb, string nombre, string naf,
            string tipoipf, string claveipf, string sexo, string contrato, DateTime? fechacte, string formalesion,
                                              string partecuerpo, string codlesion)
        {
            // The worker is found by the pair of relation code and worker code, so the same worker
            // code can appear in different relations.
            try
            {
                StringBuilder sql = new StringBuilder("UPDATE DATOSTRABAJADORSB SET ");
                sql.Append(" NOMBRE = @NOMBRE, NAF = @NAF, TIPOIPF = @TIPOIPF, CLAVEIPF = @CLAVEIPF, SEXO = @SEXO, CONTRATO = @CONTRATO, ");
                sql.Append(" FECHACTE = @FECHACTE, FORMALESION = @FORMALESION, PARTECUERPO = @PARTECUERPO, CODLESION = @CODLESION ");
                // The two key parameters come from the same builder as the SET values. The keys
                // are never updated; they only pick the row.
                sql.Append(" WHERE CODPARTESB = @CODPARTESB AND CODTRABSB = @CODTRABSB ");

                // This is the same list the insert uses, so NOMBRE, NAF and the other text fields
                // are trimmed, or set to NULL when empty, in the same way in both paths.
                List<IDbDataParameter> parametros = this.ParametrosTrabajador(codpartesb, codtrabsb, nombre, naf, tipoipf, claveipf, sexo, contrato, fechacte, formalesion, partecuerpo, codlesion);

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los datos del trabajador de la relación" }, ex);
            }
        }

        /// <summary>
        /// Modifica los datos de la empresa que se ven en la relación: solo estas ocho columnas, el
        /// resto de la empresa queda como estaba
        /// </summary>
        /// <returns>Filas afectadas, 0 si no hay empresa con ese CCC</returns>
        public int ModificarEmpresas(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae)
        {
            // The company is found by its CCC. If no EMPRESAS row matches, the method returns 0
            // and raises no error.
            try
            {
                StringBuilder sql = new StringBuilder("UPDATE EMPRESAS SET ");
                // PROVINCIA and MUNICIPIO are bound here as Int32, unlike the header table, which
                // receives them as text.
                sql.Append(" NIF = @NIF, RAZONSOCIAL = @RAZONSOCIAL, PLANTILLA = @PLANTILLA, PROVINCIA = @PROVINCIA, MUNICIPIO = @MUNICIPIO, DESCNAE = @DESCNAE, CNAE = @CNAE ");
                sql.Append(" WHERE CCC = @CCC ");

                // The builder also returns @CCC, which is used only in the WHERE clause of this
                // update.
                List<IDbDataParameter> parametros = this.ParametrosEmpresa(ccc, nif, razonsocial, plantilla, provincia, municipio, descnae, cnae);

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                // The caller can use the count to choose between this update and CrearEmpresas.
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " los datos de la empresa de la relación" }, ex);
            }
        }

        /// <summary>
        /// Da de alta una empresa, con las mismas reglas de valores que ParteAccidenteData.ModificarEmpresas
        /// </summary>
        /// <returns>Filas afectadas</returns>
        public int CrearEmpresas(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae, string autoaseg, string codigo, string domicilio, string telefono, int? cp)
        {
            // The first eight values come from ParametrosEmpresa, so a new company is cleaned up
            // exactly as an edited one. Five more columns are added here.
            try
            {
                StringBuilder sql = new StringBuilder("INSERT INTO EMPRESAS ({0}) VALUES ({1}) ");
                StringBuilder campos = new StringBuilder();
                StringBuilder valores = new StringBuilder();

                // CODPOSTAL is the last column, and its parameter is @CODPOSTAL, which the cp
                // argument fills.
                campos.Append(" CCC, NIF, RAZONSOCIAL, PLANTILLA, PROVINCIA, MUNICIPIO, DESCNAE, CNAE, AUTOASEG, CODIGO, DOMICILIO, TELEFONO, CODPOSTAL ");
                valores.Append(" @CCC, @NIF, @RAZONSOCIAL, @PLANTILLA, @PROVINCIA, @MUNICIPIO, @DESCNAE, @CNAE, @AUTOASEG, @CODIGO, @DOMICILIO, @TELEFONO, @CODPOSTAL ");

                List<IDbDataParameter> parametros = this.ParametrosEmpresa(ccc, nif, razonsocial, plantilla, provincia, municipio, descnae, cnae);
                // Empty text becomes DBNull and other text is trimmed. A value made only of
                // spaces, such as "  ", is not empty, so it is stored as an empty string rather
                // than NULL.
                parametros.Add(fachadaDatos.IncluirParametro("@AUTOASEG", string.IsNullOrEmpty(autoaseg) ? (object)DBNull.Value : autoaseg.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@CODIGO", string.IsNullOrEmpty(codigo) ? (object)DBNull.Value : codigo.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@DOMICILIO", string.IsNullOrEmpty(domicilio) ? (object)DBNull.Value : domicilio.Trim(), DbType.String, ParameterDirection.Input));
                parametros.Add(fachadaDatos.IncluirParametro("@TELEFONO", string.IsNullOrEmpty(telefono) ? (object)DBNull.Value : telefono.Trim(), DbType.String, ParameterDirection.Input));
                // The postal code arrives as an int and is stored as text. For example, 28001
                // becomes "28001", and an input of 8001 is stored as "8001" without a leading
                // zero.
                parametros.Add(fachadaDatos.IncluirParametro("@CODPOSTAL", !cp.HasValue ? (object)DBNull.Value : cp.Value.ToString(), DbType.String, ParameterDirection.Input));

                fachadaDatos.Sql = string.Format(sql.ToString(), campos.ToString(), valores.ToString());
                fachadaDatos.IncluirParametros(parametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0021", false, new string[] { ex.Message, " los datos de la empresa" }, ex);
            }
        }

        #endregion Métodos de alta y modificación

        #region Métodos de estado

        /// <summary>
        /// Marca la relación como impresa
        /// </summary>
        public int ModificarParteSBImpreso(long codpartesb)
        {
            // Only the IMPRESO column changes; the state and the remesa stay as they were.
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                // This overload of IncluirParametro takes no direction argument, unlike the
                // builders below.
                parametros.Add(fachadaDatos.IncluirParametro("@IMPRESO", "S", DbType.String));
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codpartesb, DbType.Int64));

                // The row count is 0 when the code does not exist, so a caller can tell when no
                // relation was marked.
                fachadaDatos.Sql = "UPDATE PARTESSB SET IMPRESO = @IMPRESO WHERE CODPARTESB = @CODPARTESB ";
                fachadaDatos.IncluirParametros(parametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0022", false, new string[] { ex.Message, " el estado de la relación" }, ex);
            }
        }

        /// <summary>
        /// Vuelve la relación a pendiente de remesar: cambia el estado y quita la remesa y su fecha
        /// </summary>
        public int ModificarPartePendienteRemesarSinBaja(long codpartesb, string estado)
        {
            // Passing null for both the remesa and the date hands ModificarRemesa those values, so
            // this method changes the same three columns as the remesado path with different
            // values.
            return this.ModificarRemesa(codpartesb, null, estado, null, " el estado de las relaciones pendientes de remesar");
        }

        /// <summary>
        /// Marca la relación como remesada: guarda la remesa, el estado y la fecha de remesa juntos
        /// </summary>
        public int ModificarParteRemesadoSinBaja(long codpartesb, string codigoRemesa, string estado, DateTime fecha)
        {
            // The DateTime is non-nullable here, so a relation marked as sent always gets a date,
            // widened to DateTime? for the shared helper.
            return this.ModificarRemesa(codpartesb, codigoRemesa, estado, fecha, " el estado de las relaciones remesadas");
        }

        #endregion Métodos de estado

        #region Métodos privados

        /// <summary>
        /// Fija la remesa, el estado y la fecha de remesa de una relación
        /// </summary>
        private int ModificarRemesa(long codpartesb, string codigoRemesa, string estado, DateTime? fecha, string objeto)
        {
            // The objeto text is added to the error message, which lets both state methods share
            // this code and still report which change failed.
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                // The remesa code is passed as it is, with no trimming and no conversion of empty
                // text to DBNull, unlike the text fields in the builders.
                parametros.Add(fachadaDatos.IncluirParametro("@REMESA", codigoRemesa, DbType.String));
                // Como en los partes con baja, el estado no puede ser null.
                parametros.Add(fachadaDatos.IncluirParametro("@ESTADO", estado.ToString(), DbType.String));
                // The nullable date is passed straight through. The pending path gives null here
                // and the remesado path gives a value.
                parametros.Add(fachadaDatos.IncluirParametro("@FECHULTREMESA", fecha, DbType.DateTime));
                parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codpartesb, DbType.Int64));

                // All three columns change in one statement, so the remesa, the state and the
                // remesa date cannot be left out of step by this method.
                fachadaDatos.Sql = "UPDATE PARTESSB SET REMESA = @REMESA, ESTADO = @ESTADO, FECHULTREMESA = @FECHULTREMESA WHERE CODPARTESB = @CODPARTESB ";
                fachadaDatos.IncluirParametros(parametros.ToArray());
                return fachadaDatos.ExecuteNonQuery();
            }
            catch (FachadaDatosException ex)
            {
                // The objeto argument replaces the fixed text the other methods use, so the
                // message names the pending or the remesado change.
                throw new DataAccessException("D0022", false, new string[] { ex.Message, objeto }, ex);
            }
        }

        /// <summary>
        /// Parámetros de las columnas de la cabecera, comunes al alta y a la modificación. Los
        /// textos vacíos van como NULL y el resto sin espacios alrededor.
        /// </summary>
        private List<IDbDataParameter> ParametrosCabecera(int? mes, int? anio, string mutua, string cif, string razonsocial, string ccnaf, int? plantilla,
                                                         int? provincia, int? municipio, string descnae, string cnae, string nombrefirma, string cargo, string lugar, DateTime? fechemision, string estado, string formatoremesa)
        {
            // This list holds seventeen parameters, one for each column in the header insert and
            // update. Both SQL texts must use these names, since binding is by name.
            List<IDbDataParameter> parametros = new List<IDbDataParameter>();
            parametros.Add(fachadaDatos.IncluirParametro("@MES", mes, DbType.Int32, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@ANIO", anio, DbType.Int32, ParameterDirection.Input));
            // Each text field follows the same rule: null or "" becomes DBNull, and anything else
            // is trimmed. For example, " Madrid " is stored as "Madrid".
            parametros.Add(fachadaDatos.IncluirParametro("@MUTUA", string.IsNullOrEmpty(mutua) ? (object)DBNull.Value : mutua.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CIF", string.IsNullOrEmpty(cif) ? (object)DBNull.Value : cif.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", string.IsNullOrEmpty(razonsocial) ? (object)DBNull.Value : razonsocial.Trim(), DbType.String, ParameterDirection.Input));
            // La cuenta (11 cifras) o el NAF (12) se guarda tal cual: su longitud dice cuál es.
            parametros.Add(fachadaDatos.IncluirParametro("@CCCNAF", string.IsNullOrEmpty(ccnaf) ? (object)DBNull.Value : ccnaf.Trim(), DbType.String, ParameterDirection.Input));
            // MES, ANIO and PLANTILLA go through as nullable Int32 values.
            parametros.Add(fachadaDatos.IncluirParametro("@PLANTILLA", plantilla, DbType.Int32, ParameterDirection.Input));
            // PROVINCIA and MUNICIPIO are turned into text for this table. For example, 8 is sent
            // as "8", and a missing value is sent as DBNull.
            parametros.Add(fachadaDatos.IncluirParametro("@PROVINCIA", provincia.HasValue ? (object)provincia.Value.ToString() : DBNull.Value, DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@MUNICIPIO", municipio.HasValue ? (object)municipio.Value.ToString() : DBNull.Value, DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@DESCNAE", string.IsNullOrEmpty(descnae) ? (object)DBNull.Value : descnae.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CNAE", string.IsNullOrEmpty(cnae) ? (object)DBNull.Value : cnae.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@NOMBREFIRMA", string.IsNullOrEmpty(nombrefirma) ? (object)DBNull.Value : nombrefirma.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CARGO", string.IsNullOrEmpty(cargo) ? (object)DBNull.Value : cargo.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@LUGAR", string.IsNullOrEmpty(lugar) ? (object)DBNull.Value : lugar.Trim(), DbType.String, ParameterDirection.Input));
            // The emission date is passed through as a nullable DateTime, with no conversion here.
            parametros.Add(fachadaDatos.IncluirParametro("@FECHEMISION", fechemision, DbType.DateTime, ParameterDirection.Input));
            // An empty state is stored as NULL here, whereas ModificarRemesa calls ToString on its
            // state and so needs a non-null value.
            parametros.Add(fachadaDatos.IncluirParametro("@ESTADO", string.IsNullOrEmpty(estado) ? (object)DBNull.Value : estado.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@FORMATOREMESA", string.IsNullOrEmpty(formatoremesa) ? (object)DBNull.Value : formatoremesa.Trim(), DbType.String, ParameterDirection.Input));
            return parametros;
        }

        /// <summary>
        /// Parámetros de las columnas del trabajador, comunes al alta y a la modificación
        /// </summary>
        private List<IDbDataParameter> ParametrosTrabajador(long codpartesb, long codtrabsb, string nombre, string naf,
            string tipoipf, string claveipf, string sexo, string contrato, DateTime? fechacte, string formalesion,
                                                            string partecuerpo, string codlesion)
        {
            // These twelve parameters cover both the insert's column list and the update's SET and
            // WHERE clauses.
            List<IDbDataParameter> parametros = new List<IDbDataParameter>();
            // The two keys are Int64. They are included even for the update, where they only bind
            // the WHERE clause.
            parametros.Add(fachadaDatos.IncluirParametro("@CODPARTESB", codpartesb, DbType.Int64, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CODTRABSB", codtrabsb, DbType.Int64, ParameterDirection.Input));
            // The text fields follow the same rule as the header: empty becomes NULL and other
            // text is trimmed.
            parametros.Add(fachadaDatos.IncluirParametro("@NOMBRE", string.IsNullOrEmpty(nombre) ? (object)DBNull.Value : nombre.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@NAF", string.IsNullOrEmpty(naf) ? (object)DBNull.Value : naf.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@TIPOIPF", string.IsNullOrEmpty(tipoipf) ? (object)DBNull.Value : tipoipf.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CLAVEIPF", string.IsNullOrEmpty(claveipf) ? (object)DBNull.Value : claveipf.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@SEXO", string.IsNullOrEmpty(sexo) ? (object)DBNull.Value : sexo.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CONTRATO", string.IsNullOrEmpty(contrato) ? (object)DBNull.Value : contrato.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@FECHACTE", fechacte, DbType.DateTime, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@FORMALESION", string.IsNullOrEmpty(formalesion) ? (object)DBNull.Value : formalesion.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@PARTECUERPO", string.IsNullOrEmpty(partecuerpo) ? (object)DBNull.Value : partecuerpo.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CODLESION", string.IsNullOrEmpty(codlesion) ? (object)DBNull.Value : codlesion.Trim(), DbType.String, ParameterDirection.Input));
            return parametros;
        }

        /// <summary>
        /// Parámetros de las ocho columnas de empresa que guarda la relación, con las reglas de
        /// ParteAccidenteData.ModificarEmpresas: el NIF tal cual y el resto de textos vacíos como NULL
        /// </summary>
        private List<IDbDataParameter> ParametrosEmpresa(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae)
        {
            // CCC and NIF are bound without trimming or any empty-to-NULL handling, so whatever
            // text the caller gives is what reaches the database.
            List<IDbDataParameter> parametros = new List<IDbDataParameter>();
            parametros.Add(fachadaDatos.IncluirParametro("@CCC", ccc, DbType.String, ParameterDirection.Input));
            // This matches the rule the summary states: the NIF goes as it is, while the remaining
            // text fields go through the empty check.
            parametros.Add(fachadaDatos.IncluirParametro("@NIF", nif, DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", string.IsNullOrEmpty(razonsocial) ? (object)DBNull.Value : razonsocial.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@PLANTILLA", plantilla, DbType.Int32, ParameterDirection.Input));
            // PROVINCIA and MUNICIPIO stay as nullable Int32 values for EMPRESAS, unlike
            // ParametrosCabecera, which turns them into text for PARTESSB.
            parametros.Add(fachadaDatos.IncluirParametro("@PROVINCIA", provincia, DbType.Int32, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@MUNICIPIO", municipio, DbType.Int32, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@DESCNAE", string.IsNullOrEmpty(descnae) ? (object)DBNull.Value : descnae.Trim(), DbType.String, ParameterDirection.Input));
            parametros.Add(fachadaDatos.IncluirParametro("@CNAE", string.IsNullOrEmpty(cnae) ? (object)DBNull.Value : cnae.Trim(), DbType.String, ParameterDirection.Input));
            return parametros;
        }

        #endregion Métodos privados
    }
}
