/*
 * Builds a fixed set of in-memory DataTable objects filled with sample rows, and hands out one
 * lazily created shared instance that holds them. The private constructor creates each populated
 * table in a set order: it declares the columns with their types, then adds rows through NewRow
 * and Rows.Add. The Singleton property runs that constructor once and returns the same object to
 * every caller after that. Rows in the parte detail tables link to the list table through the
 * codparte value. The SB tables link to each other through codpartesb, and DatosEmpresas is keyed
 * by ccc. All tables are public settable properties on one shared object, so any row change or
 * table swap a caller makes is seen by every later caller.
 */
using System;
using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data.Mocks
{
    /// <summary>
    /// The private constructor makes the Singleton property the only way to get an instance. Being
    /// internal, the class can only be reached from inside its own assembly. Being sealed, it
    /// cannot be subclassed, so no derived type can add another route to construction. Implementing
    /// IDisposable lets callers put it in a using block.
    /// </summary>
    internal sealed class MockRepository : IDisposable
    {
        /// <summary>
        /// Holds the one shared instance and stays null until Singleton is first read. volatile
        /// makes sure a thread that reads the field outside the lock sees the reference only after
        /// the constructor has finished. The double-checked test in Singleton depends on that to
        /// avoid handing out a half-built object.
        /// </summary>
        private static volatile MockRepository instance = null;
        /// <summary>
        /// A private object that only Singleton locks on. Outside code cannot take this lock, so it
        /// cannot hold up or deadlock the first-time creation by locking on the type or the
        /// instance.
        /// </summary>
        private static readonly object padlock = new object();

        #region Singleton
        /// <summary>
        /// Runs exactly once, from Singleton, and may do a fair amount of work, since every table
        /// and row is built here. Each table is built the same way: create it, add its columns with
        /// their types, then fill rows. The columns must exist before NewRow is called, because a
        /// row takes the table's schema when it is created. Indexing a row by a name that is not in
        /// that schema throws ArgumentException. A value that cannot be converted to the column's
        /// type throws when it is assigned.
        /// </summary>
        private MockRepository()
        {
            #region Datos Lista

            // Datos is the list table, with one row per parte. Its codparte values (1 and 2) are
            // repeated by the detail tables built below, so a caller can fetch the details of a
            // listed row. No PrimaryKey or DataRelation is defined on any table. Rows.Find
            // therefore throws MissingPrimaryKeyException, and duplicate keys are not rejected.
            // Lookups have to filter, for example Select("codparte = 2").
            Datos = new DataTable();
            Datos.Columns.Add(new DataColumn("tipoipf", typeof(int)));
            Datos.Columns.Add(new DataColumn("claveipf", typeof(string)));
            Datos.Columns.Add(new DataColumn("fechbaja", typeof(DateTime)));
            Datos.Columns.Add(new DataColumn("fechacte", typeof(DateTime)));
            Datos.Columns.Add(new DataColumn("actereca", typeof(string)));
            // codparte is a long column. The int literals assigned to it below are converted by
            // the column when stored, so 1 is kept as 1L and must be read back as long.
            Datos.Columns.Add(new DataColumn("codparte", typeof(long)));
            Datos.Columns.Add(new DataColumn("ccc", typeof(string)));
            Datos.Columns.Add(new DataColumn("trabajador", typeof(string)));
            Datos.Columns.Add(new DataColumn("estado", typeof(string)));
            Datos.Columns.Add(new DataColumn("mutua", typeof(string)));
            Datos.Columns.Add(new DataColumn("fechremesa", typeof(DateTime)));
            Datos.Columns.Add(new DataColumn("codremesa", typeof(string)));
            Datos.Columns.Add(new DataColumn("formatoremesa", typeof(string)));
            // impreso is a char column, so the rows hold the characters 'S' or 'N', not one-letter
            // strings. A reader has to compare against a char or convert first.
            Datos.Columns.Add(new DataColumn("impreso", typeof(char)));

            // NewRow returns a detached row whose columns all start as DBNull. Each assignment is
            // type-checked at once. The row only appears in Datos.Rows once Rows.Add is called.
            DataRow row = Datos.NewRow();
            row["tipoipf"] = 1;
            row["claveipf"] = "14523698";
            row["fechbaja"] = new DateTime(2015, 3, 13);
            row["fechacte"] = new DateTime(2015, 3, 10);
            row["actereca"] = "1";
            row["codparte"] = 1;
            row["ccc"] = "12657458944";
            row["trabajador"] = "PEDRO GARCIA MARTIN";
            row["estado"] = "R";
            row["mutua"] = "061";
            row["fechremesa"] = new DateTime(2015, 3, 29);
            // codremesa and formatoremesa are string columns. The int 1 assigned here is converted
            // by the column and stored as the text "1".
            row["codremesa"] = 1;
            row["formatoremesa"] = 1;
            row["impreso"] = 'S';
            Datos.Rows.Add(row);

            // The row variable is reused for the second parte. The first row is already in the
            // table, so pointing row at a new NewRow result does not remove or change the first
            // row.
            row = Datos.NewRow();
            row["tipoipf"] = 1;
            row["claveipf"] = "12458953";
            row["fechbaja"] = new DateTime(2015, 5, 11);
            row["fechacte"] = new DateTime(2015, 5, 10);
            // actereca is a string column, so this int 0 is stored as "0", the same text form as
            // the "1" given as a string in the first row.
            row["actereca"] = 0;
            row["codparte"] = 2;
            row["ccc"] = "46017458944";
            row["trabajador"] = "CARLOS RUIZ SANCHEZ";
            row["estado"] = "P";
            row["mutua"] = "061";
            row["fechremesa"] = new DateTime(2015, 6, 29);
            row["codremesa"] = 1;
            row["formatoremesa"] = 1;
            row["impreso"] = 'N';
            Datos.Rows.Add(row);

            #endregion

            #region DatosAccidentes Lista

            // DatosAccidente holds the accident details for a parte, one row per codparte. The
            // codparte 1 row is added in this region. The codparte 2 row is added further down,
            // after the first row of every other detail table, so row order follows the key but
            // the code for it is spread out.
            DatosAccidente = new DataTable();
            DatosAccidente.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosAccidente.Columns.Add(new DataColumn("fechacte", typeof(DateTime)));
            DatosAccidente.Columns.Add(new DataColumn("fechbaja", typeof(DateTime)));
            DatosAccidente.Columns.Add(new DataColumn("horadia", typeof(int)));
            DatosAccidente.Columns.Add(new DataColumn("horatrabajo", typeof(int)));
            DatosAccidente.Columns.Add(new DataColumn("habitual", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("riesgos", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("desacte", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("destipolugar", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("codtipolugar", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("destipotrabajo", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("codtipotrabajo", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("desaf", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("codaf", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("agenteaf", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("desdesvia", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("coddesvia", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("agentedesv", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("desformalesion", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("codformalesion", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("descausante", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("codcausante", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("mastrabajadores", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("testigos", typeof(string)));
            DatosAccidente.Columns.Add(new DataColumn("datostestigos", typeof(string)));
            // rowAc is declared here at constructor scope. The second accident row further down
            // reuses it instead of declaring a new variable, so moving this declaration into a
            // narrower block would break that later code.
            DataRow rowAc = DatosAccidente.NewRow();
            // The int 1 goes into a long column and is stored as 1L, which is the value that ties
            // this row to the Datos row with the same codparte.
            rowAc["codparte"] = 1;
            rowAc["fechacte"] = new DateTime(2015, 3, 10);
            rowAc["fechbaja"] = new DateTime(2015, 3, 13);
            rowAc["horadia"] = 12;
            rowAc["horatrabajo"] = 4;
            rowAc["habitual"] = "1";
            rowAc["riesgos"] = "1";
            rowAc["desacte"] = "ESTABA REPARTIENDO BANDEJAS EN LA PLANTA 5 DEL HOSPITAL PARA LOS ENFERMOS Y AL ENTRAR TROPEZÓ CON LA BALDERA DE LA CAMA.";
            rowAc["destipolugar"] = "EN PLANTA 5 DEL HOSPITAL";
            rowAc["codtipolugar"] = "051";
            rowAc["destipotrabajo"] = "REPARTIA LA COMIDA A LOS ENFERMOS";
            rowAc["codtipotrabajo"] = "41";
            rowAc["desaf"] = "ESTABA REPARTIENDO BANDEJAS CUANDO UNA VEZ ENTRADA EN LA HABITACION TROPEZÓ CON LA BALDERA DE LA CAMA";
            rowAc["codaf"] = "41";
            rowAc["agenteaf"] = "01019900";
            rowAc["desdesvia"] = "QUE LA BALDERA ESTABA TAPADA CON LA SABANA Y LA EMPLEADA NO LO VIO";
            rowAc["coddesvia"] = "73";
            rowAc["agentedesv"] = "00020000";
            rowAc["desformalesion"] = "DÁNOSE UN GOLPE EN LA PIERNA DERECHA";
            rowAc["codformalesion"] = "32";
            rowAc["descausante"] = "LA BALDERA DE LA CAMA";
            rowAc["codcausante"] = "00010000";
            rowAc["mastrabajadores"] = "0";
            rowAc["testigos"] = "0";
            // Empty text is stored as "", not as DBNull. A caller that checks for missing data
            // with IsNull or DBNull will treat these fields as present.
            rowAc["datostestigos"] = "";
            DatosAccidente.Rows.Add(rowAc);

            #endregion

            #region DatosAsistenciales Lista

            // DatosAsistenciales holds the medical assistance data for each parte, one row per
            // codparte. Like the other detail tables it only repeats the codparte value. The
            // caller has to match rows by that value, since nothing in the DataTable links them.
            DatosAsistenciales = new DataTable();
            DatosAsistenciales.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosAsistenciales.Columns.Add(new DataColumn("codlesion", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("gradolesion", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("partecuerpo", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("nombremedico", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("domiciliomedico", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("tlfmedico", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("tipoasist", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("hospitalizado", typeof(string)));
            DatosAsistenciales.Columns.Add(new DataColumn("lugarhospi", typeof(string)));
            DataRow rowAs = DatosAsistenciales.NewRow();
            rowAs["codparte"] = 1;
            rowAs["codlesion"] = "039";
            rowAs["gradolesion"] = "1";
            rowAs["partecuerpo"] = "62";
            rowAs["nombremedico"] = "LUCIA PEREZ DIAZ";
            // Doctor address and phone are set to "", so they read as present but empty, not as
            // null.
            rowAs["domiciliomedico"] = "";
            rowAs["tlfmedico"] = "";
            rowAs["tipoasist"] = "2";
            rowAs["hospitalizado"] = "0";
            rowAs["lugarhospi"] = "";
            DatosAsistenciales.Rows.Add(rowAs);

            #endregion

            #region DatosEconomicos Lista

            // DatosEconomicos stores amounts in double columns. Each figure is kept exactly as
            // written. No column here is an Expression column computed from others, so changing
            // one value does not update any of the total or subsidy figures.
            DatosEconomicos = new DataTable();
            DatosEconomicos.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosEconomicos.Columns.Add(new DataColumn("basemesant", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("diascot", typeof(int)));
            DatosEconomicos.Columns.Add(new DataColumn("baserega", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("baseb1", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("baseb2", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("totalbaseb", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("promediobaseb", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("subsidiobasea", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("subsidiobaseb", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("subsidiototal", typeof(double)));
            DatosEconomicos.Columns.Add(new DataColumn("subsidio75", typeof(double)));
            DataRow rowEA = DatosEconomicos.NewRow();
            rowEA["codparte"] = 1;
            rowEA["basemesant"] = 195.39;
            rowEA["diascot"] = 3;
            rowEA["baserega"] = 48.85;
            // The int 0 assigned to these double columns is converted and stored as 0.0. Unboxing
            // the value as int on read would throw InvalidCastException.
            rowEA["baseb1"] = 0;
            rowEA["baseb2"] = 0;
            rowEA["totalbaseb"] = 0;
            rowEA["promediobaseb"] = 0;
            rowEA["subsidiobasea"] = 48.45;
            rowEA["subsidiobaseb"] = 0;
            rowEA["subsidiototal"] = 12;
            rowEA["subsidio75"] = 36.64;
            DatosEconomicos.Rows.Add(rowEA);

            #endregion

            #region DatosEmpresa Lista

            // DatosEmpresa holds the employer data for each parte, keyed by codparte. Its tax
            // identifier is in the nif column, while DatosEmpresas and DatosCabeceraSB use cif, so
            // code that reads several tables must pick the matching column name.
            DatosEmpresa = new DataTable();
            DatosEmpresa.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosEmpresa.Columns.Add(new DataColumn("ccc", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("nif", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("autoaseg", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("codigo", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("razonsocial", typeof(string)));
            // plantilla is an int column here. It is long in DatosCabeceraSB, so the boxed values
            // from the two tables must be unboxed to different types.
            DatosEmpresa.Columns.Add(new DataColumn("plantilla", typeof(int)));
            DatosEmpresa.Columns.Add(new DataColumn("domicilio", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("provincia", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("municipio", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("codpostal", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("telefono", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("subcontrata", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("ett", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventempresa", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventajena", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventmanco", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventpropio", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventdesig", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("preventninguna", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("descnae", typeof(string)));
            DatosEmpresa.Columns.Add(new DataColumn("cnae", typeof(string)));
            DataRow rowEM = DatosEmpresa.NewRow();
            rowEM["codparte"] = 1;
            rowEM["ccc"] = "12657458944";
            rowEM["nif"] = "B30145775 ";
            // autoaseg and the prevent flags are string columns holding "0" or "1". A reader must
            // compare text, not test them as booleans or ints.
            rowEM["autoaseg"] = "0";
            rowEM["razonsocial"] = "SERVICIOS DE COMEDOR EJEMPLO, S. L.";
            rowEM["plantilla"] = 149;
            rowEM["domicilio"] = "CL MAYOR Nº 1";
            rowEM["provincia"] = "36";
            rowEM["municipio"] = "36002";
            rowEM["codpostal"] = "36102";
            rowEM["telefono"] = "900000001";
            rowEM["subcontrata"] = "1";
            rowEM["ett"] = "";
            rowEM["preventempresa"] = "0";
            rowEM["preventpropio"] = "1";
            rowEM["preventdesig"] = "0";
            rowEM["preventninguna"] = "0";
            rowEM["preventempresa"] = "0";
            rowEM["preventajena"] = "1";
            rowEM["descnae"] = "HOSTELERIA RESTAURACIÓN";
            rowEM["cnae"] = "562";
            DatosEmpresa.Rows.Add(rowEM);

            #endregion

            #region DatosFirma Lista

            // DatosFirma holds the signer data for each parte. fechexpedicion is a DateTime
            // column, and new DateTime with year, month and day stores a time part of midnight.
            DatosFirma = new DataTable();
            DatosFirma.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosFirma.Columns.Add(new DataColumn("nombre", typeof(string)));
            DatosFirma.Columns.Add(new DataColumn("calidad", typeof(string)));
            DatosFirma.Columns.Add(new DataColumn("expide", typeof(string)));
            DatosFirma.Columns.Add(new DataColumn("fechexpedicion", typeof(DateTime)));
            DatosFirma.Columns.Add(new DataColumn("entidad", typeof(string)));
            DatosFirma.Columns.Add(new DataColumn("numexp", typeof(string)));
            DataRow rowFM = DatosFirma.NewRow();
            rowFM["codparte"] = 1;
            rowFM["nombre"] = "ELENA TORRES VEGA";
            rowFM["calidad"] = "REPRESENTANTE";
            rowFM["expide"] = "MADRID";
            rowFM["fechexpedicion"] = new DateTime(2010, 7, 1);
            // entidad uses the same text code that appears in the mutua columns of Datos and the
            // SB tables, stored as a string so any leading zero is kept.
            rowFM["entidad"] = "061";
            rowFM["numexp"] = "";
            DatosFirma.Rows.Add(rowFM);

            #endregion

            #region DatosLugarCentro Lista

            // DatosLugarCentro holds the place and work-centre data for each parte. It repeats
            // company fields (ccc, razonsocial, plantilla) for the company that owns the centre.
            // That company's activity code is in codcnae, not the cnae column used by DatosEmpresa
            // and DatosEmpresas.
            DatosLugarCentro = new DataTable();
            DatosLugarCentro.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosLugarCentro.Columns.Add(new DataColumn("lugar", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("trafico", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("paiscentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("provinciacentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("municipiocentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("callecentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("viacentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("otrocentro", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("pertenece", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("coincide", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("otraempresa", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("cifotra", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("ccc", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("razonsocial", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("domicilio", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("provincia", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("municipio", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("codpostal", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("telefono", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("plantilla", typeof(int)));
            DatosLugarCentro.Columns.Add(new DataColumn("descnae", typeof(string)));
            DatosLugarCentro.Columns.Add(new DataColumn("codcnae", typeof(string)));
            DataRow rowLC = DatosLugarCentro.NewRow();
            rowLC["codparte"] = 1;
            rowLC["lugar"] = "2";
            rowLC["trafico"] = "0";
            rowLC["paiscentro"] = "724";
            rowLC["provinciacentro"] = "18";
            rowLC["municipiocentro"] = "18012";
            rowLC["callecentro"] = "CALLE";
            rowLC["viacentro"] = "VIA";
            rowLC["otrocentro"] = "0";
            rowLC["pertenece"] = "1";
            // coincide is set to an empty string, so it reads as "" rather than DBNull, in line
            // with the other blank text fields.
            rowLC["coincide"] = "";
            rowLC["otraempresa"] = "1";
            rowLC["cifotra"] = "Q03600373I";
            rowLC["ccc"] = "36109388839";
            rowLC["razonsocial"] = "COMPLEJO HOSPITALARIO UNIVERSITARIO DE VIRGEN";
            rowLC["domicilio"] = "C/ MEIXOEIRO S/N";
            rowLC["provincia"] = "36";
            rowLC["municipio"] = "36057";
            rowLC["codpostal"] = "36214";
            rowLC["telefono"] = "900000001";
            rowLC["plantilla"] = 96;
            rowLC["descnae"] = "ACTIVIDADES SANITARIAS";
            rowLC["codcnae"] = "861";
            DatosLugarCentro.Rows.Add(rowLC);

            #endregion

            #region DatosTrabajador Lista

            // DatosTrabajador holds the worker data for each parte. Here fechingreso,
            // fechnacimiento, dias and mes are declared as string columns. Values assigned to them
            // are stored in converted text form, and a reader has to parse them back.
            DatosTrabajador = new DataTable();
            DatosTrabajador.Columns.Add(new DataColumn("codparte", typeof(long)));
            DatosTrabajador.Columns.Add(new DataColumn("nombre", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("apellido1", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("apellido2", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("sexo", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("naf", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("fechingreso", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("fechnacimiento", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("nacionalidad", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("desocupa", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("codocupa", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("dias", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("mes", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("contrato", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("regimen", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("situacion", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("convenio", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("cnae", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("ocupacion", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("domicilio", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("tlf", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("provincia", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("municipio", typeof(string)));
            DatosTrabajador.Columns.Add(new DataColumn("cp", typeof(string)));
            DataRow rowTR = DatosTrabajador.NewRow();
            rowTR["codparte"] = 1;
            rowTR["nombre"] = "ROSA ISABEL";
            rowTR["apellido1"] = "MORENO";
            rowTR["apellido2"] = "BLANCO";
            rowTR["sexo"] = "M";
            // naf is kept as a string, so the long digit sequence is not limited by a numeric
            // type's range and keeps its exact digits.
            rowTR["naf"] = "3610079655107";
            rowTR["fechingreso"] = new DateTime(2010, 5, 28);
            rowTR["fechnacimiento"] = new DateTime(1971, 1, 10);
            rowTR["nacionalidad"] = "724";
            rowTR["desocupa"] = "CAMARERA";
            rowTR["codocupa"] = "502";
            // mes is a string column, so the int 1 is converted and stored as "1".
            rowTR["mes"] = 1;
            rowTR["contrato"] = "410";
            rowTR["regimen"] = "01";
            rowTR["situacion"] = "1";
            rowTR["convenio"] = "CONVENIO SERGAS -";
            rowTR["cnae"] = "5629";
            rowTR["ocupacion"] = "f";
            rowTR["domicilio"] = "AV PRINCIPAL, 10";
            rowTR["tlf"] = "600000000";
            rowTR["provincia"] = "36";
            rowTR["municipio"] = "36054";
            rowTR["cp"] = "36200";
            DatosTrabajador.Rows.Add(rowTR);

            #endregion

            #region DatosAccidentesLista

            // Accident row for codparte 2. Every field value repeats the codparte 1 row, so in
            // this table the two partes differ only by key. It is the second row added, so
            // DatosAccidente.Rows[1] holds codparte 2.
            rowAc = DatosAccidente.NewRow();
            rowAc["codparte"] = 2;
            rowAc["fechacte"] = new DateTime(2015, 3, 10);
            rowAc["fechbaja"] = new DateTime(2015, 3, 13);
            rowAc["horadia"] = 12;
            rowAc["horatrabajo"] = 4;
            rowAc["habitual"] = "1";
            rowAc["riesgos"] = "1";
            rowAc["desacte"] = "ESTABA REPARTIENDO BANDEJAS EN LA PLANTA 5 DEL HOSPITAL PARA LOS ENFERMOS Y AL ENTRAR TROPEZÓ CON LA BALDERA DE LA CAMA.";
            rowAc["destipolugar"] = "EN PLANTA 5 DEL HOSPITAL";
            rowAc["codtipolugar"] = "051";
            rowAc["destipotrabajo"] = "REPARTIA LA COMIDA A LOS ENFERMOS";
            rowAc["codtipotrabajo"] = "41";
            rowAc["desaf"] = "ESTABA REPARTIENDO BANDEJAS CUANDO UNA VEZ ENTRADA EN LA HABITACION TROPEZÓ CON LA BALDERA DE LA CAMA";
            rowAc["codaf"] = "41";
            rowAc["agenteaf"] = "01019900";
            rowAc["desdesvia"] = "QUE LA BALDERA ESTABA TAPADA CON LA SABANA Y LA EMPLEADA NO LO VIO";
            rowAc["coddesvia"] = "73";
            rowAc["agentedesv"] = "00020000";
            rowAc["desformalesion"] = "DÁNOSE UN GOLPE EN LA PIERNA DERECHA";
            rowAc["codformalesion"] = "32";
            rowAc["descausante"] = "LA BALDERA DE LA CAMA";
            rowAc["codcausante"] = "00010000";
            rowAc["mastrabajadores"] = "0";
            rowAc["testigos"] = "0";
            rowAc["datostestigos"] = "";
            DatosAccidente.Rows.Add(rowAc);

            #endregion

            #region DatosAsistenciales Lista

            // Assistance row for codparte 2. It is identical to the codparte 1 row apart from the
            // key, which relies on rowAs declared in the first DatosAsistenciales region.
            rowAs = DatosAsistenciales.NewRow();
            rowAs["codparte"] = 2;
            rowAs["codlesion"] = "039";
            rowAs["gradolesion"] = "1";
            rowAs["partecuerpo"] = "62";
            rowAs["nombremedico"] = "LUCIA PEREZ DIAZ";
            rowAs["domiciliomedico"] = "";
            rowAs["tlfmedico"] = "";
            rowAs["tipoasist"] = "2";
            rowAs["hospitalizado"] = "0";
            rowAs["lugarhospi"] = "";
            DatosAsistenciales.Rows.Add(rowAs);

            #endregion

            #region DatosEconomicos Lista

            // Economic row for codparte 2. All amounts match the codparte 1 row, so tests cannot
            // tell the two partes apart from these figures.
            rowEA = DatosEconomicos.NewRow();
            rowEA["codparte"] = 2;
            rowEA["basemesant"] = 195.39;
            rowEA["diascot"] = 3;
            rowEA["baserega"] = 48.85;
            rowEA["baseb1"] = 0;
            rowEA["baseb2"] = 0;
            rowEA["totalbaseb"] = 0;
            rowEA["promediobaseb"] = 0;
            rowEA["subsidiobasea"] = 48.45;
            rowEA["subsidiobaseb"] = 0;
            rowEA["subsidiototal"] = 12;
            rowEA["subsidio75"] = 36.64;
            DatosEconomicos.Rows.Add(rowEA);

            #endregion

            #region DatosEmpresa Lista

            // Employer row for codparte 2. Its values repeat the codparte 1 row field for field,
            // including the assignments made twice to the same column, where the later value wins.
            rowEM = DatosEmpresa.NewRow();
            rowEM["codparte"] = 2;
            rowEM["ccc"] = "12657458944";
            rowEM["nif"] = "B30145775 ";
            rowEM["autoaseg"] = "0";
            rowEM["razonsocial"] = "SERVICIOS DE COMEDOR EJEMPLO, S. L.";
            rowEM["plantilla"] = 149;
            rowEM["domicilio"] = "CL MAYOR Nº 1";
            rowEM["provincia"] = "36";
            rowEM["municipio"] = "36002";
            rowEM["codpostal"] = "36102";
            rowEM["telefono"] = "900000001";
            rowEM["subcontrata"] = "1";
            rowEM["ett"] = "";
            rowEM["preventempresa"] = "0";
            rowEM["preventpropio"] = "1";
            rowEM["preventdesig"] = "0";
            rowEM["preventninguna"] = "0";
            rowEM["preventempresa"] = "0";
            rowEM["preventajena"] = "1";
            rowEM["descnae"] = "HOSTELERIA RESTAURACIÓN";
            rowEM["cnae"] = "562";
            DatosEmpresa.Rows.Add(rowEM);

            #endregion

            #region DatosFirma Lista

            // Signer row for codparte 2, identical to the first apart from the key.
            rowFM = DatosFirma.NewRow();
            rowFM["codparte"] = 2;
            rowFM["nombre"] = "ELENA TORRES VEGA";
            rowFM["calidad"] = "REPRESENTANTE";
            rowFM["expide"] = "MADRID";
            rowFM["fechexpedicion"] = new DateTime(2010, 7, 1);
            rowFM["entidad"] = "061";
            rowFM["numexp"] = "";
            DatosFirma.Rows.Add(rowFM);

            #endregion

            #region DatosLugarCentro Lista

            // Place-and-centre row for codparte 2, identical to the first apart from the key.
            rowLC = DatosLugarCentro.NewRow();
            rowLC["codparte"] = 2;
            rowLC["lugar"] = "2";
            rowLC["trafico"] = "0";
            rowLC["paiscentro"] = "724";
            rowLC["provinciacentro"] = "18";
            rowLC["municipiocentro"] = "18012";
            rowLC["callecentro"] = "CALLE";
            rowLC["viacentro"] = "VIA";
            rowLC["otrocentro"] = "0";
            rowLC["pertenece"] = "1";
            rowLC["coincide"] = "";
            rowLC["otraempresa"] = "1";
            rowLC["cifotra"] = "Q03600373I";
            rowLC["ccc"] = "36109388839";
            rowLC["razonsocial"] = "COMPLEJO HOSPITALARIO UNIVERSITARIO DE VIRGEN";
            rowLC["domicilio"] = "C/ MEIXOEIRO S/N";
            rowLC["provincia"] = "36";
            rowLC["municipio"] = "36057";
            rowLC["codpostal"] = "36214";
            rowLC["telefono"] = "900000001";
            rowLC["plantilla"] = 96;
            rowLC["descnae"] = "ACTIVIDADES SANITARIAS";
            rowLC["codcnae"] = "861";
            DatosLugarCentro.Rows.Add(rowLC);

            #endregion

            #region DatosTrabajador Lista

            // Worker row for codparte 2. Unlike the other second rows, its nombre, apellido1,
            // apellido2, sexo and desocupa differ from the codparte 1 row. The remaining fields,
            // naf among them, are repeated.
            rowTR = DatosTrabajador.NewRow();
            rowTR["codparte"] = 2;
            rowTR["nombre"] = "CARLOS";
            rowTR["apellido1"] = "RUIZ";
            rowTR["apellido2"] = "SANCHEZ";
            rowTR["sexo"] = "H";
            rowTR["naf"] = "3610079655107";
            rowTR["fechingreso"] = new DateTime(2010, 5, 28);
            rowTR["fechnacimiento"] = new DateTime(1971, 1, 10);
            rowTR["nacionalidad"] = "724";
            rowTR["desocupa"] = "CAMARERO";
            rowTR["codocupa"] = "502";
            rowTR["mes"] = 1;
            rowTR["contrato"] = "410";
            rowTR["regimen"] = "01";
            rowTR["situacion"] = "1";
            rowTR["convenio"] = "CONVENIO SERGAS -";
            rowTR["cnae"] = "5629";
            rowTR["ocupacion"] = "f";
            rowTR["domicilio"] = "AV PRINCIPAL, 10";
            rowTR["tlf"] = "600000000";
            rowTR["provincia"] = "36";
            rowTR["municipio"] = "36054";
            rowTR["cp"] = "36200";
            DatosTrabajador.Rows.Add(rowTR);

            #endregion

            #region DatosRelacionSB

            // DatosRelacionSB is the list of SB partes, one row per codpartesb. It has its own key
            // and shares no codparte value with the tables above. Like Datos, it carries the
            // impreso char and the remittance fields that callers can filter on.
            DatosRelacionSB = new DataTable();
            DatosRelacionSB.Columns.Add(new DataColumn("codpartesb", typeof(long)));
            DatosRelacionSB.Columns.Add(new DataColumn("impreso", typeof(char)));
            DatosRelacionSB.Columns.Add(new DataColumn("estado", typeof(string)));
            // mes and anio are int columns here, so they can be compared numerically.
            // DatosTrabajador, by contrast, keeps mes as text.
            DatosRelacionSB.Columns.Add(new DataColumn("mes", typeof(int)));
            DatosRelacionSB.Columns.Add(new DataColumn("anio", typeof(int)));
            DatosRelacionSB.Columns.Add(new DataColumn("razonsocial", typeof(string)));
            DatosRelacionSB.Columns.Add(new DataColumn("ccc", typeof(string)));
            DatosRelacionSB.Columns.Add(new DataColumn("fecharemesa", typeof(DateTime)));
            DatosRelacionSB.Columns.Add(new DataColumn("mutua", typeof(string)));
            DatosRelacionSB.Columns.Add(new DataColumn("codremesa", typeof(string)));
            DatosRelacionSB.Columns.Add(new DataColumn("formatoremesa", typeof(string)));
            DatosRelacionSB.Columns.Add(new DataColumn("fecharelacion", typeof(DateTime)));

            DataRow rowRelSb = DatosRelacionSB.NewRow();
            rowRelSb["codpartesb"] = 1;
            rowRelSb["impreso"] = 'S';
            rowRelSb["estado"] = "P";
            rowRelSb["mes"] = 2;
            rowRelSb["anio"] = 2015;
            rowRelSb["razonsocial"] = "Empresas Asociadas S.A.";
            rowRelSb["ccc"] = "12657458944";
            rowRelSb["fecharemesa"] = new DateTime(2015, 3, 29);
            rowRelSb["mutua"] = "061";
            rowRelSb["codremesa"] = 1;
            rowRelSb["formatoremesa"] = 1;
            // fecharelacion takes the current date with the time cleared at the moment the
            // constructor runs. The instance is built once, so the value stays fixed at the day of
            // first use, even if the process keeps running past midnight.
            rowRelSb["fecharelacion"] = DateTime.Now.Date;
            DatosRelacionSB.Rows.Add(rowRelSb);

            // Second SB list row, with codpartesb 2, mes 3 and its own ccc. It is added after the
            // first row, so Rows[1] holds codpartesb 2.
            rowRelSb = DatosRelacionSB.NewRow();
            rowRelSb["codpartesb"] = 2;
            rowRelSb["impreso"] = 'S';
            rowRelSb["estado"] = "P";
            rowRelSb["mes"] = 3;
            rowRelSb["anio"] = 2045;
            rowRelSb["razonsocial"] = "Empresas No Asociadas S.A.";
            rowRelSb["ccc"] = "22637454955";
            rowRelSb["fecharemesa"] = new DateTime(2015, 3, 29);
            rowRelSb["mutua"] = "061";
            rowRelSb["codremesa"] = 1;
            rowRelSb["formatoremesa"] = 1;
            rowRelSb["fecharelacion"] = DateTime.Now.Date;
            DatosRelacionSB.Rows.Add(rowRelSb);

            #endregion
            #region DatosCabeceraSB

            // DatosCabeceraSB holds the header of each SB parte, keyed by codpartesb. Its second
            // row is added further down, after the accidentados rows for codpartesb 1. That is
            // still the second row in this table, so Rows[1] holds codpartesb 2.
            DatosCabeceraSB = new DataTable();
            DatosCabeceraSB.Columns.Add(new DataColumn("codpartesb", typeof(long)));
            DatosCabeceraSB.Columns.Add(new DataColumn("mes", typeof(int)));
            DatosCabeceraSB.Columns.Add(new DataColumn("anio", typeof(int)));
            DatosCabeceraSB.Columns.Add(new DataColumn("estado", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("fechultremesa", typeof(DateTime)));
            DatosCabeceraSB.Columns.Add(new DataColumn("formatoremesa", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("codremesa", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("cif", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("razonsocial", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("ccc", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("naf", typeof(string)));
            // plantilla is long in this table, so reading it with (int) on the boxed value throws
            // InvalidCastException. Use (long) or Convert.ToInt32.
            DatosCabeceraSB.Columns.Add(new DataColumn("plantilla", typeof(long)));
            DatosCabeceraSB.Columns.Add(new DataColumn("provincia", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("municipio", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("descnae", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("cnae", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("nombrefirma", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("cargo", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("lugar", typeof(string)));
            DatosCabeceraSB.Columns.Add(new DataColumn("fechemision", typeof(DateTime)));
            DatosCabeceraSB.Columns.Add(new DataColumn("mutua", typeof(string)));

            DataRow rowRelSbCab = DatosCabeceraSB.NewRow();
            rowRelSbCab["codpartesb"] = 1;
            rowRelSbCab["estado"] = "P";
            rowRelSbCab["mes"] = 2;
            rowRelSbCab["anio"] = 2015;
            rowRelSbCab["fechultremesa"] = new DateTime(2015, 3, 29);
            // codremesa is assigned a string here, while formatoremesa receives the int 1. Both
            // end up stored as text in their string columns.
            rowRelSbCab["codremesa"] = "12315";
            rowRelSbCab["formatoremesa"] = 1;
            rowRelSbCab["cif"] = "T53220412E";
            rowRelSbCab["razonsocial"] = "ASOCIACION DE EMPRESAS DEL METAL";
            rowRelSbCab["ccc"] = "12657458944";
            rowRelSbCab["naf"] = "281235468996";
            rowRelSbCab["plantilla"] = 12;
            rowRelSbCab["provincia"] = "18";
            rowRelSbCab["municipio"] = "18012";
            rowRelSbCab["descnae"] = "ACTIVIDADES SANITARIAS";
            rowRelSbCab["cnae"] = "562";
            rowRelSbCab["nombrefirma"] = "ELENA TORRES VEGA";
            rowRelSbCab["cargo"] = "REPRESENTANTE";
            rowRelSbCab["lugar"] = "MADRID";
            rowRelSbCab["fechemision"] = new DateTime(2015, 2, 21);
            rowRelSbCab["mutua"] = "061";
            DatosCabeceraSB.Rows.Add(rowRelSbCab);

            #endregion
            #region DatosAccidentadosSB

            // DatosAccidentadosSB lists the injured workers of an SB parte. Several rows share one
            // codpartesb (two each for 1 and 2), so a lookup by key returns a set of rows, not a
            // single one.
            DatosAccidentadosSB = new DataTable();
            DatosAccidentadosSB.Columns.Add(new DataColumn("codpartesb", typeof(long)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("nombre", typeof(string)));
            // tipoipf is a string column and claveipf an int column here, the reverse of the types
            // used in Datos. Matching a worker across these tables needs a conversion on one side.
            DatosAccidentadosSB.Columns.Add(new DataColumn("tipoipf", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("claveipf", typeof(int)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("sexo", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("naf", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("fechacte", typeof(DateTime)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("contrato", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("parteCuerpo", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("formaLesion", typeof(string)));
            DatosAccidentadosSB.Columns.Add(new DataColumn("codlesion", typeof(string)));

            // First of the two accidentados rows for codpartesb 1. Because several rows share the
            // key, callers should select them all rather than take only the first match.
            DataRow rowAccidSb = DatosAccidentadosSB.NewRow();
            rowAccidSb["codpartesb"] = 1;
            rowAccidSb["nombre"] = "JUAN EJEMPLO EJEMPLO";
            rowAccidSb["tipoipf"] = "1";
            rowAccidSb["claveipf"] = 53220412;
            rowAccidSb["sexo"] = "H";
            rowAccidSb["naf"] = "281234567856";
            rowAccidSb["fechacte"] = new DateTime(2014, 2, 23);
            rowAccidSb["contrato"] = "I";
            rowAccidSb["parteCuerpo"] = "11";
            rowAccidSb["formaLesion"] = "11";
            rowAccidSb["codlesion"] = "11";
            DatosAccidentadosSB.Rows.Add(rowAccidSb);

            // Second accidentados row for codpartesb 1. It differs from the first in name,
            // claveipf, naf, accident date and contrato.
            rowAccidSb = DatosAccidentadosSB.NewRow();
            rowAccidSb["codpartesb"] = 1;
            rowAccidSb["nombre"] = "EMILIO PRUEBA SINBAJA";
            rowAccidSb["tipoipf"] = "1";
            rowAccidSb["claveipf"] = 20826003;
            rowAccidSb["sexo"] = "H";
            rowAccidSb["naf"] = "281234563856";
            rowAccidSb["fechacte"] = new DateTime(2014, 2, 24);
            rowAccidSb["contrato"] = "T";
            rowAccidSb["parteCuerpo"] = "11";
            rowAccidSb["formaLesion"] = "11";
            rowAccidSb["codlesion"] = "11";
            DatosAccidentadosSB.Rows.Add(rowAccidSb);

            // Header row for codpartesb 2. rowRelSbCab is reused from the header region above,
            // which works because the first header row was already added and reassigning the
            // variable leaves it in the table.
            rowRelSbCab = DatosCabeceraSB.NewRow();
            rowRelSbCab["codpartesb"] = 2;
            rowRelSbCab["estado"] = "P";
            rowRelSbCab["mes"] = 3;
            rowRelSbCab["anio"] = 2016;
            rowRelSbCab["fechultremesa"] = new DateTime(2015, 3, 29);
            rowRelSbCab["codremesa"] = "12315";
            rowRelSbCab["formatoremesa"] = 1;
            rowRelSbCab["cif"] = "T53210412E";
            rowRelSbCab["razonsocial"] = "ASOCIACION DE EMPRESAS DEL ALUMINIO";
            rowRelSbCab["ccc"] = "12657458944";
            rowRelSbCab["naf"] = "281235468996";
            rowRelSbCab["plantilla"] = 12;
            rowRelSbCab["provincia"] = "18";
            rowRelSbCab["municipio"] = "18012";
            rowRelSbCab["descnae"] = "ACTIVIDADES SANITARIAS";
            rowRelSbCab["cnae"] = "562";
            rowRelSbCab["nombrefirma"] = "ELENA TORRES VEGA";
            rowRelSbCab["cargo"] = "REPRESENTANTE";
            rowRelSbCab["lugar"] = "MADRID";
            rowRelSbCab["fechemision"] = new DateTime(2015, 2, 21);
            rowRelSbCab["mutua"] = "061";
            DatosCabeceraSB.Rows.Add(rowRelSbCab);

            // Accidentados for codpartesb 2 repeat the two workers of codpartesb 1 with only the
            // key changed. After this block each key has exactly two rows, four in total.
            rowAccidSb = DatosAccidentadosSB.NewRow();
            rowAccidSb["codpartesb"] = 2;
            rowAccidSb["nombre"] = "JUAN EJEMPLO EJEMPLO";
            rowAccidSb["tipoipf"] = "1";
            rowAccidSb["claveipf"] = 53220412;
            rowAccidSb["sexo"] = "H";
            rowAccidSb["naf"] = "281234567856";
            rowAccidSb["fechacte"] = new DateTime(2014, 2, 23);
            rowAccidSb["contrato"] = "I";
            rowAccidSb["parteCuerpo"] = "11";
            rowAccidSb["formaLesion"] = "11";
            rowAccidSb["codlesion"] = "11";
            DatosAccidentadosSB.Rows.Add(rowAccidSb);

            rowAccidSb = DatosAccidentadosSB.NewRow();
            rowAccidSb["codpartesb"] = 2;
            rowAccidSb["nombre"] = "EMILIO PRUEBA SINBAJA";
            rowAccidSb["tipoipf"] = "1";
            rowAccidSb["claveipf"] = 20826003;
            rowAccidSb["sexo"] = "H";
            rowAccidSb["naf"] = "281234563856";
            rowAccidSb["fechacte"] = new DateTime(2014, 2, 24);
            rowAccidSb["contrato"] = "T";
            rowAccidSb["parteCuerpo"] = "11";
            rowAccidSb["formaLesion"] = "11";
            rowAccidSb["codlesion"] = "11";
            DatosAccidentadosSB.Rows.Add(rowAccidSb);
            #endregion

            #region DatosEmpresas

            // DatosEmpresas is a catalogue of companies keyed by ccc, not by a parte. Its single
            // row's ccc is the same value used in several parte and SB rows above, so a caller can
            // look up company data from a parte's ccc. It names the tax identifier cif.
            DatosEmpresas = new DataTable();
            DatosEmpresas.Columns.Add(new DataColumn("ccc", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("cif", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("razonsocial", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("domicilio", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("provincia", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("municipio", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("codpostal", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("telefono", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("descnae", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("cnae", typeof(string)));
            DatosEmpresas.Columns.Add(new DataColumn("autoaseg", typeof(string)));

            // Only one company row exists. A lookup by any other ccc, such as the second SB list
            // row's, returns an empty result, not an exception.
            DataRow rowEmp = DatosEmpresas.NewRow();
            rowEmp["ccc"] = "12657458944";
            rowEmp["cif"] = "B30145775 ";
            rowEmp["razonsocial"] = "Empresas Asociadas S.A.";
            rowEmp["domicilio"] = "Calle del Oxigeno 17";
            rowEmp["autoaseg"] = "0";
            rowEmp["provincia"] = "36";
            rowEmp["municipio"] = "36002";
            rowEmp["codpostal"] = "36102";
            rowEmp["telefono"] = "900000001";
            rowEmp["descnae"] = "HOSTELERIA RESTAURACIÓN";
            rowEmp["cnae"] = "562";
            DatosEmpresas.Rows.Add(rowEmp);

            #endregion

        }
        #endregion

        /// <summary>
        /// Returns the shared instance, creating it on first use with double-checked locking. The
        /// outer null test lets every call after creation return without taking the lock. The inner
        /// test, done while holding padlock, stops a thread that was waiting on the lock from
        /// building a second instance.
        /// </summary>
        public static MockRepository Singleton
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        // Trace: threads A and B both find instance null and reach the lock. A
                        // enters, finds null, builds the object and assigns it. B then enters,
                        // sees a non-null reference and skips construction, so both return the
                        // same object. If the constructor throws, instance stays null and the next
                        // call tries again.
                        if (instance == null)
                        {
                            instance = new MockRepository();
                        }
                    }
                }
                return instance;
            }
        }

        #region Lista
        /// <summary>
        /// List table, keyed by codparte. The setter lets a caller swap in another table. Since the
        /// object is shared, every later reader of Singleton.Datos gets the replacement. DataTable
        /// supports concurrent reads only, so callers that add, edit or replace rows while others
        /// read must synchronize themselves.
        /// </summary>
        public DataTable Datos
        {
            get;
            set;
        }
        #endregion
        #region DatosCabecera
        public DataTable DatosCabecera
        {
            get;
            set;
        }
        #endregion
        #region DatosAccidente
        /// <summary>
        /// Accident details, one row per codparte, matched to Datos by value. Filled with rows for
        /// keys 1 and 2.
        /// </summary>
        public DataTable DatosAccidente
        {
            get;
            set;
        }
        #endregion
        #region DatosAsistenciales
        /// <summary>
        /// Assistance details, one row per codparte (1 and 2), matched by value.
        /// </summary>
        public DataTable DatosAsistenciales
        {
            get;
            set;
        }
        #endregion
        #region DatosEconomicos
        /// <summary>
        /// Economic figures, one row per codparte (1 and 2). No values are computed here.
        /// </summary>
        public DataTable DatosEconomicos
        {
            get;
            set;
        }
        #endregion
        #region DatosEmpresa
        /// <summary>
        /// Employer data, one row per codparte (1 and 2). Uses nif for the tax identifier.
        /// </summary>
        public DataTable DatosEmpresa
        {
            get;
            set;
        }
        #endregion
        #region DatosFirma
        /// <summary>
        /// Signer data, one row per codparte (1 and 2).
        /// </summary>
        public DataTable DatosFirma
        {
            get;
            set;
        }
        #endregion
        #region DatosLugarCentro
        /// <summary>
        /// Place and work-centre data, one row per codparte (1 and 2). The centre company's
        /// activity code is in codcnae.
        /// </summary>
        public DataTable DatosLugarCentro
        {
            get;
            set;
        }
        #endregion
        #region DatosTrabajador
        /// <summary>
        /// Worker data, one row per codparte (1 and 2). Several date and number fields are stored
        /// as text.
        /// </summary>
        public DataTable DatosTrabajador
        {
            get;
            set;
        }
        #endregion
        #region DatosRelacionSB
        /// <summary>
        /// SB list, one row per codpartesb (1 and 2). fecharelacion is fixed at the day the
        /// instance was created.
        /// </summary>
        public DataTable DatosRelacionSB
        {
            get;
            set;
        }
        #endregion
        #region DatosCabeceraSB
        /// <summary>
        /// SB headers, one row per codpartesb (1 and 2). plantilla here is a long.
        /// </summary>
        public DataTable DatosCabeceraSB
        {
            get;
            set;
        }
        #endregion
        #region DatosGeneralesSB
        public DataTable DatosGeneralesSB
        {
            get;
            set;
        }
        #endregion
        #region DatosAccidentadosSB
        /// <summary>
        /// SB injured workers, two rows per codpartesb, so reads by key return several rows.
        /// </summary>
        public DataTable DatosAccidentadosSB
        {
            get;
            set;
        }
        #endregion
        #region DatosEmpresas
        /// <summary>
        /// Company catalogue keyed by ccc, with a single row. Lookups by another ccc come back
        /// empty.
        /// </summary>
        public DataTable DatosEmpresas
        {
            get;
            set;
        }
        #endregion

        #region IDisposable members

        public void Dispose()
        {
        }
        #endregion
    }
}
