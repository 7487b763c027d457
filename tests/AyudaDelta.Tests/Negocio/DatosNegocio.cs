/*
 * Builds the partes and relaciones that the business tests save, and pulls plain text out of
 * generated PDFs for the assertions. Each builder sets the current thread's culture to es-ES
 * before filling the entity. That culture stays in force for everything that runs later on the
 * same thread. TextoPdf walks each page's content recursively. It collects string operands in
 * order and starts a new line at each end-of-text operator.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;

namespace AyudaDelta.Tests.Negocio
{
    /// <summary>
    /// Partes y relaciones de prueba, rellenos como los deja la pantalla de detalle, y la cultura
    /// es-ES con la que trabaja el programa.
    /// </summary>
    internal static class DatosNegocio
    {
        #region Partes

        /// <summary>
        /// Parte con baja de un trabajador con NIF, de una empresa con CCC 28/1234567/12
        /// </summary>
        internal static ParteAccidenteDetail NuevoParte(string apellido1, DateTime fechaBaja, bool guardarRemesar)
        {
            // The culture is set on the thread and not restored, so it outlives this call.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
            ParteAccidenteDetail parte = new ParteAccidenteDetail();
            parte.GuardarRemesar = guardarRemesar;
            parte.DatosCabecera.Tipo = EnumMapper.TipoAccidenteAccidente;
            parte.DatosTrabajador.Nombre = "ANA";
            parte.DatosTrabajador.Apellido1 = apellido1;
            parte.DatosTrabajador.Apellido2 = "RUIZ";
            parte.DatosTrabajador.Sexo = EnumMapper.SexoMujer;
            parte.DatosTrabajador.Situacion = "3";
            // 12345678Z is a NIF whose letter matches the computed one, so the worker's IPF is
            // valid.
            parte.DatosTrabajador.IPF = new IPF { TipoIPF = 1, ClaveIPF = "12345678Z" };
            // 40 is the check digit computed for province 28 and sequence 12345678, so the NAF is
            // valid as given.
            parte.DatosTrabajador.Naff = new NAFSS { Provincia = 28, Secuencia = 12345678, DigitoControl = 40 };
            parte.DatosTrabajador.Nacionalidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.PAISES) { Codigo = "724" };
            parte.DatosEmpresa.Ccc = new CCC { Provincia = 28, Secuencia = 1234567, Control = 12 };
            parte.DatosEmpresa.Cif = new CIF { Letra = 'B', Numero = "2812345", DigitoControl = '6' };
            parte.DatosEmpresa.RazonSocial = "TALLERES ACME SL";
            // The accident is dated one day before the given baja date, so the accident date never
            // comes after the baja.
            parte.DatosAccidente.FechaAccidente = fechaBaja.AddDays(-1);
            parte.DatosAccidente.FechaBaja = fechaBaja;
            parte.DatosAccidente.DesAccidente = "CAIDA EN EL ALMACEN";
            parte.DatosFirma.Nombre = "LUIS PEREZ";
            parte.DatosFirma.Entidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS) { Codigo = "001" };
            return parte;
        }

        #endregion

        #region Relaciones

        /// <summary>
        /// Relación sin baja de un mes, en formato de remesa CAT365 ("2"), con un accidentado
        /// </summary>
        internal static RelacionSBDetail NuevaRelacion(int mes, string nombreAccidentado)
        {
            // Same culture side effect as in NuevoParte.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
            RelacionSBDetail relacion = new RelacionSBDetail();
            relacion.Mes = mes;
            relacion.Anio = 2025;
            relacion.FormatoRemesa = "2";
            relacion.RazonSocial = "TALLERES ACME SL";
            relacion.CIFEmpresa = new CIF { Letra = 'B', Numero = "2812345", DigitoControl = '6' };
            relacion.CccCentro = new CCC { Provincia = 28, Secuencia = 1234567, Control = 12 };
            relacion.Plantilla = 10;
            relacion.ProvinciaCentro.Codigo = "28";
            relacion.MunicipioCentro.Codigo = "28079";
            relacion.CodigoCNAE.Codigo = "251";
            relacion.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS) { Codigo = "001" };
            relacion.NombreCompleto = "LUIS PEREZ";
            // Replaces any list with a new one that holds a single worker.
            relacion.Accidentados = new BindingList<TrabajadorSB>
            {
                new TrabajadorSB
                {
                    NombreCompleto = nombreAccidentado,
                    Sexo = EnumMapper.SexoVaron,
                    IPF = new IPF { TipoIPF = 1, ClaveIPF = "87654321X" },
                    Naff = new NAFSS { Provincia = 28, Secuencia = 87654321, DigitoControl = 10 },
                    FechaAccidente = new DateTime(2025, mes, 5),
                    FormaLesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.FRCONTACTO) { Codigo = "11" },
                    ParteCuerpo = new CodigoDescripcionDetail(TiposCodigoDescripcion.PRTCUERPO) { Codigo = "12" },
                    Lesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESCLESION) { Codigo = "011" },
                    Nuevo = true
                }
            };
            return relacion;
        }

        #endregion
    }

    /// <summary>
    /// Texto de un PDF: las cadenas de los operadores de texto de cada página, una línea por bloque.
    /// </summary>
    internal static class TextoPdf
    {
        /// <summary>
        /// Returns all text of every page in page order, with no separator between pages other than
        /// the line breaks from each block.
        /// </summary>
        internal static string Extraer(byte[] pdf)
        {
            StringBuilder texto = new StringBuilder();
            // The bytes are opened read-only from memory; disposing the document ends the read.
            using (PdfDocument documento = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.ReadOnly))
            {
                foreach (PdfPage pagina in documento.Pages)
                    Recorrer(ContentReader.ReadContent(pagina), texto);
            }
            return texto.ToString();
        }

        private static void Recorrer(CObject objeto, StringBuilder texto)
        {
            // Strings are appended with no space between them. For example, (Hola) Tj ( mundo) Tj
            // inside one text block gives "Hola mundo".
            if (objeto is CString)
                texto.Append(((CString)objeto).Value);
            else if (objeto is CSequence)
                foreach (CObject hijo in (CSequence)objeto)
                    Recorrer(hijo, texto);
            else if (objeto is COperator)
            {
                // Operands are walked before the operator is checked, so a block's strings land
                // before its line break.
                foreach (CObject operando in ((COperator)objeto).Operands)
                    Recorrer(operando, texto);
                // ET closes a text block; a newline there puts each BT…ET block on its own line.
                if (((COperator)objeto).OpCode.Name == "ET")
                    texto.AppendLine();
            }
        }
    }
}
