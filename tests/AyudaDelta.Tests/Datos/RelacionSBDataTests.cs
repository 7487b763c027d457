/*
 * Tests the storage of relations of accidents without sick leave against a temporary database from
 * BaseDatosPrueba. Each test disposes that database through its using block, so no rows carry over
 * between tests. One test saves a full relation with two injured workers through
 * RelacionSBBusiness and reads it back with descriptions filled from the code lists. The others
 * call RelacionSBData directly: the remesa lifecycle of a relation, worker rows found by identity
 * document and date, and a partial update of companies.
 */
using System;
using System.Data;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using Xunit;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Relaciones de accidentes sin baja sobre la base de datos creada con el esquema y las listas de
    /// códigos que se distribuyen
    /// </summary>
    public class RelacionSBDataTests
    {
        #region Pruebas

        [Fact]
        public void Relacion_ConDosTrabajadores_SeLeeConSusDescripciones()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness negocio = new RelacionSBBusiness(bd.Fachada, null);
                RelacionSBDetail detalle = new RelacionSBDetail
                {
                    Mes = 3, Anio = 2024, RazonSocial = "Construcciones Norte S.L.", CccCentro = CCC.StringToCCC("28123456789"),
                    Plantilla = 25, DesCNAE = "Construcción de edificios", NombreCompleto = "Juan Gil", EnCalidad = "Gerente",
                    LugarExpedicion = "Madrid", FechaExpedicion = new DateTime(2024, 4, 2), FormatoRemesa = "1"
                };
                // Only codes are set on the nested code and description objects, so the
                // descriptions asserted below can only come from the read.
                detalle.Mutua.Codigo = "61";
                detalle.ProvinciaCentro.Codigo = "28";
                detalle.MunicipioCentro.Codigo = "28079";
                detalle.CodigoCNAE.Codigo = "412";
                detalle.Accidentados.Add(Trabajador("Ana Ruiz", "11111111H", "53"));
                detalle.Accidentados.Add(Trabajador("Luis Gómez", "22222222J", "64"));

                // GrabarNuevo returns the saved relation with its generated CodParteSB. The read
                // then goes by that key alone, with null as its first argument.
                long cod = negocio.GrabarNuevo(detalle).RelacionSBKey.CodParteSB;
                RelacionSBDetail leido = negocio.ObtenerDatosRelacionSb(null, new RelacionSBKey { CodParteSB = cod });

                Assert.Equal("28123456789", leido.CccCentro.ToStringSinBarras());
                Assert.Equal("FREMAP", leido.Mutua.Descripcion);
                Assert.Equal("Madrid", leido.ProvinciaCentro.Descripcion);
                Assert.Equal("Construcción de edificios", leido.CodigoCNAE.Descripcion);
                Assert.Equal(2, leido.Accidentados.Count);
                // Workers are numbered from 1 within the relation, in the order they were added to
                // Accidentados.
                Assert.Equal(new long[] { 1, 2 }, new[] { leido.Accidentados[0].CodTrabSB, leido.Accidentados[1].CodTrabSB });
                Assert.Equal("Mano", leido.Accidentados[0].ParteCuerpo.Descripcion);
                Assert.Equal("Pie", leido.Accidentados[1].ParteCuerpo.Descripcion);
            }
        }

        [Fact]
        public void Relacion_Remesada_NoSeCompletaYComparteElContadorDeRemesa()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBData datos = new RelacionSBData(bd.Fachada);
                // Creates the header row directly, in state "P" and with no remesa. While it has
                // no remesa, the lookup by CCC, month and year finds it.
                int cod = datos.CrearPartesSB(3, 2024, "061", "B12345678", "Norte", "28123456789", 25, 28, 28079, null, "412",
                                              "Juan Gil", "Gerente", "Madrid", new DateTime(2024, 4, 2), "P", "1");
                Assert.NotNull(datos.ObtenerParteSBNoRemesado("28123456789", 3, 2024));

                // The assertion below splits the remesa code into a six-character prefix and a
                // two-digit counter. For a code ending in 04, the next code for partes with baja
                // must end in 05 with the same prefix.
                string remesa = datos.ObtenerSiguienteCodigoRemesa();
                // Once the relation is marked with state "R" and the remesa, the not-remesada
                // lookup no longer returns it, but the query by remesa code and today's date finds
                // exactly one row.
                datos.ModificarParteRemesadoSinBaja(cod, remesa, "R", DateTime.Now);

                Assert.Null(datos.ObtenerParteSBNoRemesado("28123456789", 3, 2024));
                Assert.Equal(1, datos.ConsultarPartesSB(null, null, null, null, null, null, null, null, null, DateTime.Today, remesa, null).Rows.Count);
                // Los partes con baja siguen la numeración de las relaciones remesadas
                Assert.Equal(remesa.Substring(0, 6) + (int.Parse(remesa.Substring(6, 2)) + 1).ToString("00"),
                             new ParteAccidenteData(bd.Fachada).ObtenerSiguienteCodigoRemesa());

                // Putting the relation back to pending makes the lookup find it again, with both
                // the remesa and the last remesa date columns cleared to DBNull.
                datos.ModificarPartePendienteRemesarSinBaja(cod, "P");
                DataRow fila = datos.ObtenerParteSBNoRemesado("28123456789", 3, 2024);
                Assert.Equal(DBNull.Value, fila["remesa"]);
                Assert.Equal(DBNull.Value, fila["fechultremesa"]);
            }
        }

        [Fact]
        public void TrabajadorSinNaf_SeEncuentraPorSuDocumentoYSeBorraSoloEl()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBData datos = new RelacionSBData(bd.Fachada);
                DateTime fecha = new DateTime(2024, 3, 9);
                // The first worker has an empty NAF and the second has one. Both share relation 7
                // and the accident date, so only the document tells them apart.
                datos.CrearDatosTrabajadorSB(7, 1, "Ana Ruiz", "", "1", "11111111H", "2", "100", fecha, "52", "53", "012");
                datos.CrearDatosTrabajadorSB(7, 2, "Luis Gómez", "281234567890", "1", "22222222J", "1", "100", fecha, "52", "64", "012");

                // The lookup needs an exact accident date: the same worker one day later is not
                // found.
                Assert.NotNull(datos.ObtenerDatosTrabajadorSB(7, "1", "11111111H", fecha));
                Assert.Null(datos.ObtenerDatosTrabajadorSB(7, "1", "11111111H", fecha.AddDays(1)));

                // Deleting with an empty NAF and the first worker's document affects one row only.
                // Worker 2 remains, so the last worker code is still 2 and one row is left.
                Assert.Equal(1, datos.BorrarDatosTrabajadorSB(7, 1, "", "1", "11111111H"));
                Assert.Equal(2, datos.ObtenerUltimoCodTrabajadorSB(7));
                Assert.Single(datos.ConsultaTrabajadorSB(7).Rows);
            }
        }

        [Fact]
        public void ModificarEmpresas_CambiaSusOchoColumnasYNoElResto()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBData datos = new RelacionSBData(bd.Fachada);
                // The first company fills address and postal code. The second is a control row
                // whose optional columns are null.
                datos.CrearEmpresas("28123456789", "B12345678", "Norte S.L.", 25, 28, 28079, "Construcción de edificios", "412",
                                    "0", null, "Calle Mayor 1", "910000000", 28001);
                datos.CrearEmpresas("08123456789", "B87654321", "Sur S.A.", 10, 8, 8019, null, null, "0", null, null, null, null);

                // ModificarEmpresas takes eight values, and address and postal code are not among
                // them. It reports one affected row.
                Assert.Equal(1, datos.ModificarEmpresas("28123456789", "B12345678", "Norte Obras S.L.", 30, 28, 28079, "Construcción de edificios", "412"));

                CodigoDescripcionData codigos = new CodigoDescripcionData(bd.Fachada);
                // The result is read back through CodigoDescripcionData, which shows that the
                // other class sees the update.
                DataRow empresa = codigos.ObtenerEmpresaGuardada("28123456789");
                Assert.Equal("Norte Obras S.L.", empresa["razonsocial"].ToString());
                Assert.Equal("30", empresa["plantilla"].ToString());
                Assert.Equal("Calle Mayor 1", empresa["domicilio"].ToString());
                Assert.Equal("28001", empresa["codpostal"].ToString());
                // The other company keeps its name, which shows that the update is limited to the
                // given CCC.
                Assert.Equal("Sur S.A.", codigos.ObtenerEmpresaGuardada("08123456789")["razonsocial"].ToString());
            }
        }

        #endregion Pruebas

        #region Métodos privados

        /// <summary>
        /// Trabajador accidentado como lo rellena la pantalla de la relación
        /// </summary>
        private static TrabajadorSB Trabajador(string nombre, string nif, string parteCuerpo)
        {
            // Every worker built here gets the same sex, contract, accident date and NAF, so the
            // two workers in the first test differ only by name, document and body-part code.
            TrabajadorSB trabajador = new TrabajadorSB
            {
                NombreCompleto = nombre, Sexo = "1", Contrato = "100", FechaAccidente = new DateTime(2024, 3, 9),
                Naff = new NAFSS { Provincia = 28, Secuencia = 12345678, DigitoControl = 90 }
            };
            // The type is set before the key because the key is normalized according to the
            // current type.
            trabajador.IPF.TipoIPF = 1;
            trabajador.IPF.ClaveIPF = nif;
            trabajador.FormaLesion.Codigo = "52";
            trabajador.ParteCuerpo.Codigo = parteCuerpo;
            trabajador.Lesion.Codigo = "012";
            return trabajador;
        }

        #endregion Métodos privados
    }
}
