/*
 * Exercises ParteAccidenteData against a fresh database for each test, built from the distributed
 * scripts. CrearParteCompleto writes a report with its seven sections the way the business layer
 * does and returns its code. The tests then read, filter, update and delete those sections and
 * check that a rolled-back transaction leaves nothing. They also check that a failing statement or
 * a missing database file surfaces as DataAccessException with a given ID. Further tests cover how
 * the next batch code is built and how the duplicate-key lookup leaves out the report being
 * edited.
 */
using System;
using System.Data;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Comun.Exceptions.Data;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Xunit;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Partes de accidente con baja sobre la base de datos creada con el esquema que se distribuye
    /// </summary>
    public class ParteAccidenteDataTests
    {
        #region Pruebas

        [Fact]
        public void Parte_SeCreaLeeModificaYBorra()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteData datos = new ParteAccidenteData(bd.Fachada);
                // The surname "Pérez" is what the partial search below matches.
                long codparte = CrearParteCompleto(datos, "11111111A", "Pérez", null);

                Assert.Equal("11111111A", datos.ObtenerDatosCabecera(codparte)["claveipf"].ToString());
                Assert.NotNull(datos.ObtenerDatosEmpresa(codparte));
                Assert.NotNull(datos.ObtenerDatosLugarCentro(codparte));
                Assert.NotNull(datos.ObtenerDatosAccidente(codparte));
                Assert.NotNull(datos.ObtenerDatosAsistenciales(codparte));
                Assert.Equal(1234.5, Convert.ToDouble(datos.ObtenerDatosEconomicos(codparte)["basemesant"].ToString()));
                Assert.NotNull(datos.ObtenerDatosFirma(codparte));
                // "pére" in lower case still finds "Pérez", so this search matches part of the
                // text whatever the case; every other filter is null or empty.
                DataTable lista = datos.ConsultarPartes("pére", null, null, "", null, null, null, null, null, null, null, null, null);
                Assert.Equal("Ana", lista.Rows[0]["nombre"].ToString());

                // The seventh argument changes from "V" at creation to "P", which the estado
                // assertion below reads back.
                datos.ModificarParte(codparte, "1", "11111111A", "08123456789", new DateTime(2024, 3, 9), new DateTime(2024, 3, 10), "A", "P", "001", "1", null);
                datos.ModificarDatosTrabajador(codparte, "Eva", "Pérez", null, "2", "281234567890", null, null, "724", null, null, null, null, null,
                                               null, null, null, null, null, null, null, 28, 79, 28001);
                // Sets impreso to "S" without touching the other header fields.
                datos.ModificarParteImpreso(codparte);
                DataRow cabecera = datos.ObtenerDatosCabecera(codparte);
                Assert.Equal("P", cabecera["estado"].ToString());
                Assert.Equal("S", cabecera["impreso"].ToString());
                Assert.Equal("Eva", datos.ObtenerDatosTrabajador(codparte)["nombre"].ToString());

                // The seven sections are removed before the header.
                datos.BorrarDatosTrabajador(codparte);
                datos.BorrarDatosEmpresa(codparte);
                datos.BorrarDatosLugarCentro(codparte);
                datos.BorrarDatosAccidente(codparte);
                datos.BorrarDatosAsistenciales(codparte);
                datos.BorrarDatosEconomicos(codparte);
                datos.BorrarDatosFirma(codparte);
                // BorrarParte reports one row deleted.
                Assert.Equal(1, datos.BorrarParte(codparte));
                Assert.Null(datos.ObtenerDatosCabecera(codparte));
                Assert.Null(datos.ObtenerDatosTrabajador(codparte));
            }
        }

        [Fact]
        public void Transaccion_TerminadaMal_NoDejaNada()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteData datos = new ParteAccidenteData(bd.Fachada);

                // datos was built on the same fachada, so every call until the rollback runs
                // inside this transaction.
                bd.Fachada.Transaccion_Comenzar();
                long codparte = CrearParteCompleto(datos, "11111111A", "Pérez", null);
                // Dentro de la transacción se lee lo que ella misma ha escrito
                Assert.NotNull(datos.ObtenerDatosTrabajador(codparte));
                // Rolls back and closes the transaction, so TransaccionAbierta is false
                // afterwards.
                bd.Fachada.Transaccion_TerminarMal();

                Assert.False(bd.Fachada.TransaccionAbierta);
                // The rollback undid both the header and the sections.
                Assert.Null(datos.ObtenerDatosCabecera(codparte));
                Assert.Null(datos.ObtenerDatosTrabajador(codparte));
            }
        }

        [Fact]
        public void SentenciaErronea_DataAccessExceptionConSuId()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                // Sin usuario la sentencia queda en "... WHERE " y el motor la rechaza
                DataAccessException ex = Assert.Throws<DataAccessException>(() => new SeguridadData(bd.Fachada).Modificar("", "Ana", true, true, true, true));

                // The ID identifies the failing data operation, and the engine error stays in the
                // inner FachadaDatosException.
                Assert.Equal("D0022", ex.ID);
                Assert.IsType<FachadaDatosException>(ex.InnerException);
            }
        }

        [Fact]
        public void SinBaseDeDatos_DataAccessExceptionConSuId()
        {
            // Fichero que no existe
            FachadaDatosRelacionalBase fachada = FachadaDatosRelacionalFactory.GetInstance(DatabaseTypes.SqlServerCe,
                string.Format("Data Source={0}/AyudaDelta.sdf", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"))), true);

            // Opening the connection fails because the file does not exist, and the failure is
            // wrapped with its own ID.
            DataAccessException ex = Assert.Throws<DataAccessException>(() => new ParteAccidenteData(fachada).ObtenerDatosCabecera(1));

            Assert.Equal("D0004", ex.ID);
            // Abrir reports the same failure by returning false instead of throwing.
            Assert.False(fachada.Abrir());
        }

        /// <summary>
        /// Report A has its accident on the given date and is never batched or printed; report B
        /// uses the default date, is batched now and printed. Each case sets one filter and must
        /// find exactly one of them.
        /// </summary>
        [Theory]
        [InlineData("impreso", "B")]
        [InlineData("noImpreso", "A")]
        [InlineData("fechaRemesa", "B")]
        [InlineData("codigoRemesa", "B")]
        [InlineData("fechaAccidente", "A")]
        public void ConsultarPartes_Filtros(string filtro, string esperado)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteData datos = new ParteAccidenteData(bd.Fachada);
                CrearParteCompleto(datos, "A", "Gómez", new DateTime(2024, 2, 1));
                long b = CrearParteCompleto(datos, "B", "Pérez", null);
                // Asked for before B is assigned to it, so it is the first code of the day.
                string remesa = datos.ObtenerSiguienteCodigoRemesa();
                // La fecha de la remesa se guarda con la hora
                datos.ModificarParteRemesadoConBaja(b, remesa, "R", DateTime.Now);
                datos.ModificarParteImpreso(b);

                // Only the filter named by the case gets a value. fechaRemesa passes today at
                // midnight while the batch was saved with the time of day, so the filter has to
                // compare by day.
                DataTable tabla = datos.ConsultarPartes(null, null, null, "", null,
                                                        filtro == "fechaAccidente" ? new DateTime(2024, 2, 1) : (DateTime?)null, null, null, null,
                                                        filtro == "impreso" ? true : filtro == "noImpreso" ? false : (bool?)null,
                                                        filtro == "codigoRemesa" ? remesa : null,
                                                        filtro == "fechaRemesa" ? DateTime.Today : (DateTime?)null, null);

                // The rows must not include the other report.
                Assert.Single(tabla.Rows);
                Assert.Equal(esperado, tabla.Rows[0]["claveipf"].ToString());
            }
        }

        [Fact]
        public void ObtenerSiguienteCodigoRemesa_FechaDeHoyYContadorSiguiente()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteData datos = new ParteAccidenteData(bd.Fachada);
                long codparte = CrearParteCompleto(datos, "A", "Gómez", null);

                string primera = datos.ObtenerSiguienteCodigoRemesa();
                // The yyMMdd digits of today followed by a two-digit counter starting at 01 when
                // there is no batch yet.
                Assert.Equal(DateTime.Now.ToString("yyMMdd") + "01", primera);

                // Una remesa de dos ficheros guarda el contador del último
                datos.ModificarParteRemesadoConBaja(codparte, primera.Substring(0, 6) + "02", "R", DateTime.Now);
                // After a batch saved with counter 02, the next one is 03: the last stored counter
                // plus one, not the number of batches.
                Assert.Equal(DateTime.Now.ToString("yyMMdd") + "03", datos.ObtenerSiguienteCodigoRemesa());
            }
        }

        /// <summary>
        /// With the same key, dates and type, another report matches when esAutonomo is null, or
        /// false with the same CCC; with another CCC it matches only when esAutonomo is true.
        /// </summary>
        [Theory]
        [InlineData(null, "08123456789", true)]
        [InlineData(false, "08123456789", true)]
        [InlineData(false, "08999999999", false)]
        [InlineData(true, "08999999999", true)]
        public void ObtenerDatosCabecera_OtroParteConLaMismaClave(bool? esAutonomo, string ccc, bool existe)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteData datos = new ParteAccidenteData(bd.Fachada);
                long primero = CrearParteCompleto(datos, "11111111A", "Pérez", null);

                // El propio parte no cuenta
                Assert.Null(datos.ObtenerDatosCabecera("1", "11111111A", new DateTime(2024, 3, 9), new DateTime(2024, 3, 10), "A", primero, esAutonomo, ccc, "B12345678"));
                // primero + 1 is a code other than the stored report, so the stored report is now
                // "another report with the same key".
                DataRow otro = datos.ObtenerDatosCabecera("1", "11111111A", new DateTime(2024, 3, 9), new DateTime(2024, 3, 10), "A", primero + 1, esAutonomo, ccc, "B12345678");
                Assert.Equal(existe, otro != null);
            }
        }

        #endregion Pruebas

        #region Métodos privados

        /// <summary>
        /// Crea un parte con sus siete secciones, como lo graba la capa de negocio
        /// </summary>
        private static long CrearParteCompleto(ParteAccidenteData datos, string claveIPF, string apellido, DateTime? fechaAccidente)
        {
            // Reports with no accident date get a fixed default, so several can share the same
            // key.
            DateTime fechacte = fechaAccidente ?? new DateTime(2024, 3, 9);
            // The second date is one day after the accident; the return value is the generated
            // code every section below is tied to.
            long codparte = datos.CrearParte("1", claveIPF, "08123456789", fechacte, fechacte.AddDays(1), "A", "V", "001", "1", "B12345678");
            datos.CrearDatosTrabajador(codparte, "Ana", apellido, "Ruiz", "2", "281234567890", new DateTime(2020, 1, 1), new DateTime(1990, 5, 5), "724",
                                       "Administrativa", "4111", 10, 3, 100, "0111", "1", "Oficinas", "8211", "Administrativa", "Calle Mayor 1",
                                       "910000000", 8, 19, 8001);
            datos.CrearDatosEmpresa(codparte, "08123456789", null, "0", null, "Empresa S.L.", 25, "Calle Real 2", 8, 19, 8002, "930000000",
                                    false, false, true, false, false, false, false, false, "Actividades administrativas", "8211");
            datos.CrearDatosLugarCentro(codparte, "1", "0", 724, 8, 19, "Calle Mayor", "1", null, "1", "1", "0", null, "08123456789", "Empresa S.L.",
                                        "Calle Real 2", 8, 19, 8002, "930000000", 25, "Actividades administrativas", "8211");
            datos.CrearDatosAccidente(codparte, fechacte, fechacte.AddDays(1), 10, "2", "1", "0", "Caída al mismo nivel", "Oficina", "010",
                                      "Tareas administrativas", "11", "Andar", "61", "Resbalón", "52", "Suelo", "Torcedura", "030",
                                      "Suelo mojado", "01020000", "0", "0", null, "Suelo");
            datos.CrearDatosAsistenciales(codparte, "030", "1", "61", "Dr. López", "Calle Sanidad 3", "940000000", "1", "0", null);
            // The first value, 1234.5, is what the tests read back as basemesant.
            datos.CrearDatosEconomicos(codparte, 1234.5, 30, 41.15, 0, 0, 0, 0, 41.15, 0, 41.15, 30.86);
            // Signed two days after the accident.
            datos.CrearDatosFirma(codparte, "Juan Gil", "Gerente", "Barcelona", fechacte.AddDays(2), "001", "EXP-1");
            return codparte;
        }

        #endregion Métodos privados
    }
}
