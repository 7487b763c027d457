/*
 * Exercises the business layer for partes with baja against a temporary database, one per test,
 * which each test disposes at the end of its using block. Each test builds partes with
 * DatosNegocio.NuevoParte and saves them through ParteAccidenteBusiness. It then checks the
 * outcome either through the same object or through ComunBusiness. Both objects are built on
 * bd.Fachada, so what one writes the other reads in the same test. No data is shared between
 * tests. The PDF and CSV-import cases depend on the Aspose license: without it they must fail with
 * D0001. With the template merged directly, they must produce a readable PDF.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AyudaDelta.Tests.Datos;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using FENLARO.Comun.Exceptions.Business;
using Microsoft.VisualBasic.FileIO;
using Xunit;

namespace AyudaDelta.Tests.Negocio
{
    /// <summary>
    /// Trabajos de los partes con baja a través de ParteAccidenteBusiness y ComunBusiness, sobre
    /// una base de datos temporal creada con el esquema que se distribuye.
    /// </summary>
    public class PartesAccidenteTests
    {
        #region Buscar, grabar, obtener, validar, modificar y borrar

        /// <summary>
        /// Two partes with different first surnames; only one should match the filter.
        /// </summary>
        [Fact]
        public void Consultar_FiltraPorApellido()
        {
            // Disposing BaseDatosPrueba at the end of the using block discards everything saved,
            // so each test starts from an empty database.
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness negocio = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                negocio.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false));
                negocio.GrabarNuevo(DatosNegocio.NuevoParte("LOPEZ", new DateTime(2025, 3, 12), false));

                // The filter is lowercase and only a prefix of GARCIA, so a match shows the search
                // is partial and ignores case on Apellido1.
                BindingList<ParteAccidenteSnapshot> partes = negocio.Consultar(new ParteAccidenteQuery { Apellido1 = "garc" });

                // Assert.Single fails on zero or two rows, so it proves both that LOPEZ was
                // excluded and how the snapshot name is composed.
                Assert.Equal("ANA GARCIA RUIZ", Assert.Single(partes).Nombre);
            }
        }

        /// <summary>
        /// Un parte nuevo se lee con sus secciones y las descripciones de sus códigos (del catálogo); grabado para
        /// remesar queda pendiente de remesar (no remesado), y si no, pendiente de validar.
        /// </summary>
        [Theory]
        [InlineData(true, EnumMapper.EstadoPartePendienteRemesarDes)]
        [InlineData(false, EnumMapper.EstadoParteBorradorDes)]
        public void GrabarNuevo_Obtener_DevuelveSeccionesDescripcionesYEstado(bool guardarRemesar, string estado)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness negocio = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);

                ParteAccidenteResponse respuesta = negocio.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), guardarRemesar));
                // Only CodParte is filled in the key, so Obtener must find the parte by its
                // generated code alone.
                ParteAccidenteDetail parte = negocio.Obtener(new ParteAccidenteKey { CodParte = respuesta.ParteAccidenteKey.CodParte });

                Assert.Equal("GARCIA", parte.DatosTrabajador.Apellido1);
                // The saved parte carries a nationality code; the description asserted here has to
                // be looked up in the catalogue by Obtener.
                Assert.Equal("España", parte.DatosTrabajador.Nacionalidad.Descripcion);
                Assert.Equal("TALLERES ACME SL", parte.DatosEmpresa.RazonSocial);
                // The expected accident date is one day before the date passed to NuevoParte,
                // which acts as the fecha de baja (see how FechaBaja is changed in the duplicate
                // test).
                Assert.Equal(new DateTime(2025, 3, 10), parte.DatosAccidente.FechaAccidente);
                Assert.Equal("MC MUTUAL", parte.DatosFirma.Entidad.Descripcion);
                // The expected state depends only on the guardarRemesar flag given to NuevoParte.
                Assert.Equal(estado, parte.DatosCabecera.EstadoParte);
            }
        }

        /// <summary>
        /// La comprobación de duplicados da por válido (ya existe) un segundo parte con la misma
        /// clave, y no uno con otra fecha de baja.
        /// </summary>
        [Fact]
        public void ValidarParte_SegundoParteIgualYaExiste()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness negocio = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                ParteAccidenteKey clave = negocio.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false)).ParteAccidenteKey;
                ParteAccidenteDetail segundo = DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false);
                // The key copies Ipf, FechaAccidente, FechaBaja and ActeReca from the saved parte
                // but not CodParte, so the duplicate check can match only on those four fields.
                segundo.ClaveAccidente = new ParteAccidenteKey { Ipf = clave.Ipf, FechaAccidente = clave.FechaAccidente, FechaBaja = clave.FechaBaja, ActeReca = clave.ActeReca };

                Assert.True(negocio.ValidarParte(segundo).ValidationResults.IsValidResponse);
                // Changing only the fecha de baja, from 11 to 20 March, is enough for the
                // comparison to stop matching.
                segundo.ClaveAccidente.FechaBaja = new DateTime(2025, 3, 20);
                Assert.False(negocio.ValidarParte(segundo).ValidationResults.IsValidResponse);
            }
        }

        [Fact]
        public void Grabar_ModificaElParte()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness negocio = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                long codParte = negocio.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false)).ParteAccidenteKey.CodParte;
                // The parte is read back before editing so that Grabar receives an object that
                // already carries its stored code and sections.
                ParteAccidenteDetail parte = negocio.Obtener(new ParteAccidenteKey { CodParte = codParte });

                parte.DatosTrabajador.Apellido1 = "MARTIN";
                parte.DatosAccidente.DesAccidente = "GOLPE CON UNA CAJA";
                // Grabar must update the existing row; reading it again checks that both the
                // worker section and the accident section were stored.
                negocio.Grabar(parte);

                ParteAccidenteDetail leido = negocio.Obtener(new ParteAccidenteKey { CodParte = codParte });
                Assert.Equal("MARTIN", leido.DatosTrabajador.Apellido1);
                Assert.Equal("GOLPE CON UNA CAJA", leido.DatosAccidente.DesAccidente);
            }
        }

        [Fact]
        public void Borrar_EliminaElParte()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness negocio = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                long codParte = negocio.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false)).ParteAccidenteKey.CodParte;

                // Deletion is by the numeric code returned from GrabarNuevo.
                negocio.Borrar(codParte);

                // An empty query returns every parte, so an empty result shows nothing is left.
                Assert.Empty(negocio.Consultar(new ParteAccidenteQuery()));
            }
        }

        /// <summary>
        /// Eliminar partes por fechas: se listan los partes con baja en el rango y se borran uno a uno.
        /// </summary>
        [Fact]
        public void BorrarPartes_PorRangoDeFechas()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness partes = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                // Bajas in January, February and March, so a range can include some and leave one
                // out.
                partes.GrabarNuevo(DatosNegocio.NuevoParte("ENERO", new DateTime(2025, 1, 15), false));
                partes.GrabarNuevo(DatosNegocio.NuevoParte("FEBRERO", new DateTime(2025, 2, 15), false));
                partes.GrabarNuevo(DatosNegocio.NuevoParte("MARZO", new DateTime(2025, 3, 15), false));
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);
                // The range from 1 January to 28 February covers the first two bajas but not the
                // one on 15 March.
                EliminarPartesDetail borrado = new EliminarPartesDetail
                {
                    TipoParteSeleccionado = TipoParte.ParteConBaja,
                    FechaDesde = new DateTime(2025, 1, 1),
                    FechaHasta = new DateTime(2025, 2, 28)
                };

                // Only the codes are listed; the deletion happens afterwards, one call per code.
                BindingList<long> codigos = comun.ConsultarPartesFechas(borrado);
                foreach (long codigo in codigos)
                {
                    // The same EliminarPartesDetail is reused, with only CodParte changed on each
                    // pass.
                    borrado.CodParte = codigo;
                    Assert.True(comun.BorrarPartes(borrado).IsValidResponse);
                }

                // Checked after the loop, so an empty list would not pass just because the loop
                // never ran.
                Assert.Equal(2, codigos.Count);
                Assert.Equal("ANA MARZO RUIZ", Assert.Single(partes.Consultar(new ParteAccidenteQuery())).Nombre);
            }
        }

        #endregion

        #region Remesa, importación y CSV

        /// <summary>
        /// La remesa escribe el fichero .pat con el parte y lo deja remesado con su código; el mismo
        /// fichero importado después no trae nada nuevo y cuenta el parte como ignorado.
        /// </summary>
        [Fact]
        public void GenerarRemesa_EscribePatYMarcaRemesado_ImportarloLoIgnora()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness partes = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                // Saved with guardarRemesar true, so it starts out pending remesa and can be sent.
                ParteAccidenteKey clave = partes.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), true)).ParteAccidenteKey;
                string codigoRemesa = partes.ObtenerSiguienteCodigoRemesa().CodRemesa;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);
                FicheroBase remesa = new FicheroBase
                {
                    TipoParte = TipoParte.ParteConBaja,
                    ListaPartes = new BindingList<ParteAccidenteKey> { clave },
                    Ruta = bd.Carpeta,
                    NombreFichero = codigoRemesa,
                    NombreFicheroUsuario = codigoRemesa + ".pat"
                };

                // Writes the .pat file and marks the listed partes as remesados with this code.
                comun.GenerarRemesa(remesa);

                // El programa une carpeta y nombre con '\': en Linux es un fichero junto a la carpeta
                string fichero = bd.Carpeta + "\\" + codigoRemesa + ".pat";
                // The bytes are kept for the import further down; the file is deleted straight
                // away because, as noted above, on Linux it is not inside bd.Carpeta and would
                // outlive the test.
                byte[] contenido = File.ReadAllBytes(fichero);
                File.Delete(fichero);
                // Fields are separated by tabs and decoded with the platform default encoding.
                string[] campos = Encoding.Default.GetString(contenido).Split('\t');
                Assert.Equal("000000000000", campos[0]);
                // Fields 2 to 4 carry the surnames and the given name; field 1 is not checked.
                Assert.Equal(new[] { "GARCIA", "RUIZ", "ANA" }, campos.Skip(2).Take(3));
                ParteAccidenteSnapshot remesado = Assert.Single(partes.Consultar(new ParteAccidenteQuery()));
                // After the remesa, the snapshot shows both the new state and the code used for
                // the file name.
                Assert.Equal(EnumMapper.EstadoParteRemesadoDes, remesado.Estado);
                Assert.Equal(codigoRemesa, remesado.CodigoRemesa);

                // The same bytes are imported from memory, so the parte they describe already
                // exists in the database.
                FicheroResponse importado = comun.ImportacionFicheros(new FicheroBase
                {
                    TipoParte = TipoParte.ParteConBaja,
                    Contract = FileDataContract.FromFile(contenido, codigoRemesa + ".pat")
                });
                // The parte is counted as read but also as ignored, with no errors and nothing new
                // returned.
                Assert.Equal(1, importado.NumeroPartes);
                Assert.Equal(1, importado.NumeroFicherosIgnorados);
                Assert.Equal(0, importado.NumeroFicherosErroneos);
                Assert.Empty(importado.ListaPartes);
            }
        }

        /// <summary>
        /// Una descripción con el separador y un salto de línea sigue siendo una sola columna de la
        /// única fila del parte.
        /// </summary>
        [Fact]
        public void ObtenerCSV_CabeceraYUnaFilaPorParte()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness partes = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                ParteAccidenteDetail parte = DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false);
                // The description holds both the ';' delimiter and a CRLF, the two characters that
                // could break a row.
                parte.DatosAccidente.DesAccidente = "RESBALO; CAYO\r\nAL SUELO";
                ParteAccidenteKey clave = partes.GrabarNuevo(parte).ParteAccidenteKey;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);

                FicheroCSV csv = comun.ObtenerCSV(new FicheroCSV { TipoParte = TipoParte.ParteConBaja, ListaPartes = new BindingList<ParteAccidenteKey> { clave } });

                // By default TextFieldParser reads quoted fields, so a properly quoted value keeps
                // its ';' and line break inside one field.
                using (TextFieldParser lector = new TextFieldParser(new StringReader(csv.Contenido.ToString())) { Delimiters = new[] { ";" } })
                {
                    string[] cabecera = lector.ReadFields();
                    string[] fila = lector.ReadFields();
                    // Exactly two records: the line break in the description did not start an
                    // extra row.
                    Assert.True(lector.EndOfData);
                    Assert.Equal(new[] { "Apellido 1º", "Apellido 2º", "Nombre", "NAF" }, cabecera.Take(4));
                    Assert.Equal(new[] { "GARCIA", "RUIZ", "ANA" }, fila.Take(3));
                    // Same field count as the header: the ';' in the description did not split the
                    // column.
                    Assert.Equal(cabecera.Length, fila.Length);
                    Assert.Contains(fila, c => c.StartsWith("RESBALO; CAYO") && c.EndsWith("AL SUELO"));
                }
            }
        }

        #endregion

        #region Impresión en PDF e importación CSV (licencia de Aspose)

        /// <summary>
        /// Sin licencia de Aspose, imprimir el PDF e importar un CSV terminan en el mensaje D0001, y
        /// el parte no queda marcado como impreso.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImprimirPDF_EImportarCSV_LaLicenciaLosRechaza(bool imprimir)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness partes = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                long codParte = partes.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false)).ParteAccidenteKey.CodParte;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);
                // A CSV holding only a header line is enough; the import fails on the license
                // before the content matters.
                string csv = Path.Combine(bd.Carpeta, "partes.csv");
                File.WriteAllText(csv, "Apellido 1º;Apellido 2º;Nombre;", Encoding.UTF8);

                // Both branches must throw BusinessException, one through printing and the other
                // through importing the CSV file by its path.
                BusinessException error = Assert.Throws<BusinessException>(() => imprimir
                    ? comun.ImprimirPDF(new FicheroBase { TipoParte = TipoParte.ParteConBaja, Codigo = codParte })
                    : comun.ImportacionFicheros(new FicheroBase { TipoParte = TipoParte.PartesCSV, NombreFichero = csv }));

                Assert.Equal("D0001", error.ID);
                // The InvalidOperationException from the license check is wrapped rather than
                // replaced.
                Assert.IsType<InvalidOperationException>(error.InnerException);
                // The failed print must not have set the parte's printed flag.
                Assert.False(Assert.Single(partes.Consultar(new ParteAccidenteQuery())).Impreso);
            }
        }

        /// <summary>
        /// Tras la licencia, GenerarPDF abre la plantilla ConBaja.docx que se distribuye, combina en
        /// ella los campos del parte (SustitucionCamposConBaja) y la guarda como PDF: no queda ningún
        /// campo sin combinar y salen los datos del parte.
        /// </summary>
        [Fact]
        public void PlantillaConBaja_CombinadaConElParte_DaElPDF()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteBusiness partes = new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current);
                long codParte = partes.GrabarNuevo(DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false)).ParteAccidenteKey.CodParte;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);
                // SustitucionCamposConBaja is private, so it is called through reflection; it
                // fills the given Hashtable with merge field names and the parte's values.
                Hashtable campos = (Hashtable)typeof(ComunBusiness).GetMethod("SustitucionCamposConBaja", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(comun, new object[] { new Hashtable(), partes.Obtener(new ParteAccidenteKey { CodParte = codParte }) });

                // The template path is relative to the test's base directory, where the
                // distributed ConBaja.docx is expected to be copied.
                Aspose.Words.Document documento = new Aspose.Words.Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ComunBusiness.RUTA_FICHERO_CON_BAJA));
                // Names and values are built from the same key sequence, so position i in both
                // arrays refers to the same merge field.
                documento.MailMerge.Execute(campos.Keys.Cast<string>().ToArray(), campos.Keys.Cast<string>().Select(k => campos[k]).ToArray());
                MemoryStream pdf = new MemoryStream();
                // Renders every page, from 0 up to PageCount, into the memory stream.
                documento.SaveToPdf(0, documento.PageCount, pdf, new Aspose.Words.Rendering.PdfOptions());

                string texto = TextoPdf.Extraer(pdf.ToArray());
                Assert.Contains("GARCIA", texto);
                Assert.Contains("TALLERES", texto);
                // The date is formatted with the current culture's short date pattern, so the
                // expected text follows the machine's regional settings.
                Assert.Contains(new DateTime(2025, 3, 10).ToShortDateString(), texto);
                // Word shows a merge field that was not filled as «Name», so no « in the text
                // means every field received a value.
                Assert.DoesNotContain("«", texto);
            }
        }

        #endregion
    }
}
