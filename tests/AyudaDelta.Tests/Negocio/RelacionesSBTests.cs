/*
 * Exercises the sin-baja (no-leave) accident relations end to end against a fresh temporary
 * database per test, disposed at the end of each using block. Each test builds relations with
 * DatosNegocio.NuevaRelacion, saves them through RelacionSBBusiness, and checks what Consultar or
 * Obtener reads back. ComunBusiness is used for operations that span report types: deleting
 * reports, writing and re-importing remittance files, and the mail-merge fields behind the PDF
 * printout. The PDF test reaches private members of ComunBusiness by reflection and merges the
 * template itself with Aspose.Words.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AyudaDelta.Tests.Datos;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Xunit;

namespace AyudaDelta.Tests.Negocio
{
    /// <summary>
    /// Trabajos de las relaciones de accidentes sin baja a través de RelacionSBBusiness y
    /// ComunBusiness, sobre una base de datos temporal creada con el esquema que se distribuye.
    /// </summary>
    public class RelacionesSBTests
    {
        #region Grabar, buscar, modificar y borrar

        [Fact]
        public void GrabarNuevo_Consultar_FiltraPorMes()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness negocio = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                negocio.GrabarNuevo(DatosNegocio.NuevaRelacion(3, "PEPE PEREZ"));
                negocio.GrabarNuevo(DatosNegocio.NuevaRelacion(4, "JUAN GIL"));

                // Assert.Single also proves the month filter works: the month 4 relation saved
                // just before is left out.
                RelacionSBSnapshot relacion = Assert.Single(negocio.Consultar(new RelacionSBQuery { Mes = 3 }));

                // The company name is not among the arguments passed, so it comes from the
                // relation that NuevaRelacion builds.
                Assert.Equal("TALLERES ACME SL", relacion.RazonSocial);
                // A newly saved relation starts in the draft state.
                Assert.Equal(EnumMapper.EstadoParteBorradorDes, relacion.Estado);

                // Una relación por NAF (sin CCC) también se lista: su CCC se lee vacío
                RelacionSBDetail porNaf = DatosNegocio.NuevaRelacion(5, "ANA GIL");
                // Clearing the CCC and setting a NAF switches how the workplace is identified
                // before saving.
                porNaf.CccCentro = null;
                porNaf.NaffCentro = new NAFSS { Provincia = 28, Secuencia = 12345678 };
                negocio.GrabarNuevo(porNaf);
                Assert.Null(Assert.Single(negocio.Consultar(new RelacionSBQuery { Mes = 5 })).Ccc);
            }
        }

        /// <summary>
        /// Modificar una relación añade los accidentados nuevos, borra los marcados y, grabada para
        /// remesar, la deja pendiente de remesar (no remesada).
        /// </summary>
        [Fact]
        public void Grabar_AnadeYBorraAccidentados_YQuedaPendienteDeRemesar()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness negocio = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                // GrabarNuevo returns an object whose RelacionSBKey is the handle used to reload
                // and query the stored relation.
                RelacionSBKey clave = negocio.GrabarNuevo(DatosNegocio.NuevaRelacion(3, "PEPE PEREZ")).RelacionSBKey;
                // Edits are made on the reloaded relation, so its accidentados are the persisted
                // ones that Grabar can match and delete.
                RelacionSBDetail relacion = negocio.Obtener(clave);
                TrabajadorSB nuevo = DatosNegocio.NuevaRelacion(3, "JUAN GIL").Accidentados[0];
                nuevo.IPF.ClaveIPF = "11111111H";
                // The first worker is flagged as deleted instead of being removed from the list,
                // so Grabar receives it and deletes it; the check below finds only JUAN GIL left.
                relacion.Accidentados[0].EstadoLogico = EstadoLogico.Borrado;
                relacion.Accidentados.Add(nuevo);
                // Saving with this flag moves the state to pending remittance, which an empty
                // query then reports.
                relacion.GuardarRemesar = true;

                negocio.Grabar(relacion);

                Assert.Equal("JUAN GIL", Assert.Single(negocio.Obtener(clave).Accidentados).NombreCompleto);
                Assert.Equal(EnumMapper.EstadoPartePendienteRemesarDes, Assert.Single(negocio.Consultar(new RelacionSBQuery())).Estado);
            }
        }

        [Fact]
        public void Borrar_EliminaLaRelacion()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness negocio = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                RelacionSBKey clave = negocio.GrabarNuevo(DatosNegocio.NuevaRelacion(3, "PEPE PEREZ")).RelacionSBKey;

                // Borrar takes only the report code, not the whole key.
                negocio.Borrar(clave.CodParteSB);

                Assert.Empty(negocio.Consultar(new RelacionSBQuery()));
            }
        }

        /// <summary>
        /// Eliminar partes por fechas: una relación sin accidentados también se borra y se da por borrada.
        /// </summary>
        [Fact]
        public void BorrarPartes_RelacionSinAccidentados()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness negocio = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                RelacionSBDetail relacion = DatosNegocio.NuevaRelacion(3, "PEPE PEREZ");
                // Clearing the list before the first save stores the relation with no workers at
                // all.
                relacion.Accidentados.Clear();
                RelacionSBKey clave = negocio.GrabarNuevo(relacion).RelacionSBKey;
                // The deletion request names the report type and the code of the single relation
                // to delete.
                EliminarPartesDetail borrado = new EliminarPartesDetail { TipoParteSeleccionado = TipoParte.RelacionSB, CodParte = clave.CodParteSB };

                // BorrarPartes must report a valid response, and the relation must also be gone
                // from the listing.
                Assert.True(new ComunBusiness(bd.Fachada, MensajesUsuario.Current).BorrarPartes(borrado).IsValidResponse);
                Assert.Empty(negocio.Consultar(new RelacionSBQuery()));
            }
        }

        #endregion

        #region Remesa e importación

        /// <summary>
        /// La remesa escribe el fichero .rsb (formato CAT365) con la relación y su accidentado y la
        /// deja remesada con su código. Importado después, el fichero trae la relación con su
        /// accidentado para grabarla, porque solo se fusiona con una relación aún no remesada.
        /// </summary>
        [Fact]
        public void GenerarRemesa_EscribeRsbYMarcaRemesado_ImportarloDevuelveLaRelacion()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness relaciones = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                RelacionSBKey clave = relaciones.GrabarNuevo(DatosNegocio.NuevaRelacion(3, "PEPE PEREZ")).RelacionSBKey;
                // The next remittance code is read before generating, because it serves as the
                // file name and must later match the code stored on the relation.
                string codigoRemesa = relaciones.ObtenerSiguienteCodigoRemesa().CodRemesa;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);

                comun.GenerarRemesa(new FicheroBase
                {
                    TipoParte = TipoParte.RelacionSB,
                    ListaRelaciones = new BindingList<RelacionSBKey> { clave },
                    Ruta = bd.Carpeta,
                    NombreFichero = codigoRemesa,
                    NombreFicheroUsuario = codigoRemesa + ".rsb"
                });

                // El programa une carpeta y nombre con '\': en Linux es un fichero junto a la carpeta
                string fichero = bd.Carpeta + "\\" + codigoRemesa + ".rsb";
                // The bytes are kept in memory so the file can be deleted before any assertion
                // runs, and the same bytes are imported again further down.
                byte[] contenido = File.ReadAllBytes(fichero);
                File.Delete(fichero);
                // RemoveEmptyEntries drops blank entries such as the one after a trailing line
                // break, so exactly five tagged lines are expected.
                string[] lineas = Encoding.Default.GetString(contenido).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
                // Only the tab-separated first field of each line is compared, which fixes both
                // the tags and their order.
                Assert.Equal(new[] { "[AOC]", "[AOC_DATA]", "[CAB]", "[ACC]", "[PIE]" }, lineas.Select(l => l.Split('\t')[0]));
                Assert.StartsWith("[CAB]\t000000000000\t03\t2025\t001M\tTALLERES ACME SL\t", lineas[2]);
                Assert.StartsWith("[ACC]\tPEPE PEREZ\tH\t", lineas[3]);
                // After generation the one stored relation is marked as remitted and carries the
                // code used as the file name.
                RelacionSBSnapshot remesada = Assert.Single(relaciones.Consultar(new RelacionSBQuery()));
                Assert.Equal(EnumMapper.EstadoParteRemesadoDes, remesada.Estado);
                Assert.Equal(codigoRemesa, remesada.CodigoRemesa);

                FicheroResponse importado = comun.ImportacionFicheros(new FicheroBase
                {
                    TipoParte = TipoParte.RelacionSB,
                    Formato = "2",
                    Contract = FileDataContract.FromFile(contenido, codigoRemesa + ".rsb")
                });
                // One report is read and no file is rejected.
                Assert.Equal(1, importado.NumeroPartes);
                Assert.Equal(0, importado.NumeroFicherosErroneos);
                RelacionSBDetail relacion = Assert.Single(importado.ListaRelaciones);
                Assert.Equal(3, relacion.Mes);
                Assert.Equal("PEPE PEREZ", Assert.Single(relacion.Accidentados).NombreCompleto);
                // The original relation is already remitted, so the imported one is stored as a
                // new record and counted as correct.
                Assert.Equal(1, relaciones.GrabarPartesImportados(importado.ListaRelaciones).Correctos);
                // Worked count: the original month 3 relation plus the imported month 3 copy gives
                // 2.
                Assert.Equal(2, relaciones.Consultar(new RelacionSBQuery { Mes = 3 }).Count);
            }
        }

        /// <summary>
        /// Sin formato CAT365 las líneas no llevan etiqueta: la de firma se reconoce por sus 9 campos,
        /// así que el fichero generado se importa y devuelve la relación con su accidentado.
        /// </summary>
        [Fact]
        public void GenerarRemesa_SinCAT365_ImportarloDevuelveLaRelacion()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness relaciones = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                RelacionSBDetail nueva = DatosNegocio.NuevaRelacion(3, "PEPE PEREZ");
                // The relation is saved with format "1", and the file is imported below with the
                // same format value.
                nueva.FormatoRemesa = "1";
                RelacionSBKey clave = relaciones.GrabarNuevo(nueva).RelacionSBKey;
                string codigoRemesa = relaciones.ObtenerSiguienteCodigoRemesa().CodRemesa;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);

                comun.GenerarRemesa(new FicheroBase
                {
                    TipoParte = TipoParte.RelacionSB,
                    ListaRelaciones = new BindingList<RelacionSBKey> { clave },
                    Ruta = bd.Carpeta,
                    NombreFichero = codigoRemesa,
                    NombreFicheroUsuario = codigoRemesa + ".rsb"
                });
                // The path is joined with a backslash, as in the previous test.
                string fichero = bd.Carpeta + "\\" + codigoRemesa + ".rsb";
                byte[] contenido = File.ReadAllBytes(fichero);
                File.Delete(fichero);

                FicheroResponse importado = comun.ImportacionFicheros(new FicheroBase
                {
                    TipoParte = TipoParte.RelacionSB,
                    Formato = "1",
                    Contract = FileDataContract.FromFile(contenido, codigoRemesa + ".rsb")
                });
                // No file may be rejected, even though these lines lack the bracketed tags checked
                // in the CAT365 test.
                Assert.Equal(0, importado.NumeroFicherosErroneos);
                RelacionSBDetail relacion = Assert.Single(importado.ListaRelaciones);
                // The relation's own name differs from its worker's name, so the two checks show
                // that header and worker data both survived the round trip.
                Assert.Equal("LUIS PEREZ", relacion.NombreCompleto);
                Assert.Equal("PEPE PEREZ", Assert.Single(relacion.Accidentados).NombreCompleto);
            }
        }

        #endregion

        #region Impresión en PDF

        /// <summary>
        /// Tras la licencia, GenerarPDF de una relación combina la plantilla SinBaja.docx que se
        /// distribuye con los campos de la relación y repite la fila de la región Accidentados por
        /// cada accidentado.
        /// </summary>
        [Fact]
        public void PlantillaSinBaja_CombinadaConLaRelacion_DaElPDF()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                RelacionSBBusiness relaciones = new RelacionSBBusiness(bd.Fachada, MensajesUsuario.Current);
                RelacionSBDetail nueva = DatosNegocio.NuevaRelacion(3, "PEPE");
                // A second worker is added so the Accidentados region must repeat; both names are
                // checked in the PDF text.
                nueva.Accidentados.Add(DatosNegocio.NuevaRelacion(3, "JUAN").Accidentados[0]);
                RelacionSBKey clave = relaciones.GrabarNuevo(nueva).RelacionSBKey;
                ComunBusiness comun = new ComunBusiness(bd.Fachada, MensajesUsuario.Current);
                // The private field-substitution method fills the given Hashtable with merge
                // values taken from the data that ObtenerDatosRelacionSb returns for the key.
                Hashtable campos = (Hashtable)typeof(ComunBusiness).GetMethod("SustitucionCamposSinBaja", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(comun, new object[] { new Hashtable(), relaciones.ObtenerDatosRelacionSb(null, clave) });
                // The private DataSet field is read only after that call, so it holds whatever the
                // call left on this ComunBusiness instance.
                DataSet accidentados = (DataSet)typeof(ComunBusiness).GetField("Accidentados", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(comun);

                // The template is loaded from the application base directory through the public
                // path constant.
                Aspose.Words.Document documento = new Aspose.Words.Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ComunBusiness.RUTA_FICHERO_RELACION_SIN_BAJA));
                // Names and values are both projected from the same Keys enumeration of an
                // unchanged Hashtable, so each value lines up with its field name.
                documento.MailMerge.Execute(campos.Keys.Cast<string>().ToArray(), campos.Keys.Cast<string>().Select(k => campos[k]).ToArray());
                // ExecuteWithRegions fills each mail-merge region whose name matches a table in
                // the DataSet, one repeat per row.
                documento.MailMerge.ExecuteWithRegions(accidentados);
                MemoryStream pdf = new MemoryStream();
                // Saving from page 0 for PageCount pages renders the whole document into the
                // in-memory stream.
                documento.SaveToPdf(0, documento.PageCount, pdf, new Aspose.Words.Rendering.PdfOptions());

                string texto = TextoPdf.Extraer(pdf.ToArray());
                Assert.Contains("TALLERES", texto);
                Assert.Contains("PEPE", texto);
                Assert.Contains("JUAN", texto);
                // Aspose shows an unfilled merge field between « and », so the absence of that
                // character means every field was filled.
                Assert.DoesNotContain("«", texto);
            }
        }

        #endregion
    }
}
