// Sustituto (stand-in) de Aspose.Words, producto de pago que no se puede obtener. Solo los miembros
// que llama el programa: abre una plantilla .docx (DocumentFormat.OpenXml), combina sus campos
// (MailMerge) y escribe un PDF sencillo con el texto combinado (MigraDocCore / PdfSharpCore):
// párrafos y tablas con negrita y tamaño de letra, sin formas flotantes ni casillas de formulario.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using W = DocumentFormat.OpenXml.Wordprocessing;
using M = MigraDocCore.DocumentObjectModel;

namespace Aspose.Words
{
    /// <summary>
    /// Documento de Word abierto en memoria. El fichero de origen no se modifica.
    /// </summary>
    public class Document
    {
        #region Atributos

        /// <summary>
        /// Letra del PDF, de las que trae el sistema; PdfSharpCore la busca entre las fuentes instaladas.
        /// </summary>
        private static readonly string FUENTE_PDF = OperatingSystem.IsWindows() ? "Arial" : "DejaVu Sans";

        private readonly MemoryStream contenido;
        private readonly WordprocessingDocument documentoWord;

        #endregion

        #region Constructores

        /// <summary>
        /// Abre una copia en memoria del .docx indicado.
        /// </summary>
        public Document(string fileName)
        {
            contenido = new MemoryStream();
            using (FileStream fichero = File.OpenRead(fileName))
                fichero.CopyTo(contenido);
            documentoWord = WordprocessingDocument.Open(contenido, true);
            MailMerge = new Reporting.MailMerge(Cuerpo);
        }

        #endregion

        #region Propiedades

        public Reporting.MailMerge MailMerge { get; private set; }

        /// <summary>
        /// Número de páginas del PDF que se obtiene del documento.
        /// </summary>
        public int PageCount
        {
            get { return Renderizar().PageCount; }
        }

        internal Body Cuerpo
        {
            get { return documentoWord.MainDocumentPart.Document.Body; }
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Escribe en el flujo, como PDF, las páginas desde pageIndex (base 0) en número pageCount.
        /// </summary>
        public void SaveToPdf(int pageIndex, int pageCount, Stream stream, Rendering.PdfOptions options)
        {
            PdfDocument pdf = Renderizar();
            for (int i = pdf.PageCount - 1; i >= 0; i--)
                if (i < pageIndex || i >= pageIndex + pageCount)
                    pdf.Pages.RemoveAt(i);
            pdf.Save(stream, false);
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Pasa el cuerpo del documento (párrafos y tablas) a un documento MigraDoc y lo dibuja.
        /// </summary>
        private PdfDocument Renderizar()
        {
            M.Document documentoPdf = new M.Document();
            documentoPdf.Styles["Normal"].Font.Name = FUENTE_PDF;
            documentoPdf.Styles["Normal"].Font.Size = 9;
            Section seccion = documentoPdf.AddSection();
            seccion.PageSetup.PageFormat = PageFormat.A4;
            seccion.PageSetup.LeftMargin = seccion.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            seccion.PageSetup.TopMargin = seccion.PageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            foreach (OpenXmlElement elemento in Cuerpo.ChildElements)
            {
                if (elemento is W.Paragraph)
                    CopiarParrafo((W.Paragraph)elemento, seccion.AddParagraph());
                else if (elemento is W.Table)
                    CopiarTabla((W.Table)elemento, seccion);
            }

            PdfDocumentRenderer renderizador = new PdfDocumentRenderer(false);
            renderizador.Document = documentoPdf;
            renderizador.RenderDocument();
            return renderizador.PdfDocument;
        }

        private static void CopiarTabla(W.Table tabla, Section seccion)
        {
            M.Tables.Table tablaPdf = seccion.AddTable();
            tablaPdf.Borders.Width = 0.5;
            int columnas = tabla.Elements<TableRow>().Select(f => f.Elements<TableCell>().Count()).DefaultIfEmpty(0).Max();
            if (columnas == 0)
                return;
            // El ancho útil de la página se reparte entre las columnas según la rejilla de la tabla.
            double anchoUtil = Unit.FromCentimeter(18).Point;
            double[] anchos = tabla.Elements<TableGrid>().SelectMany(g => g.Elements<GridColumn>())
                                   .Select(c => c.Width != null ? double.Parse(c.Width.Value) : 0).ToArray();
            double total = anchos.Length == columnas ? anchos.Sum() : 0;
            for (int j = 0; j < columnas; j++)
                tablaPdf.AddColumn(Unit.FromPoint(total > 0 ? anchoUtil * anchos[j] / total : anchoUtil / columnas));

            foreach (TableRow fila in tabla.Elements<TableRow>())
            {
                M.Tables.Row filaPdf = tablaPdf.AddRow();
                int j = 0;
                foreach (TableCell celda in fila.Elements<TableCell>())
                {
                    foreach (W.Paragraph parrafo in celda.Elements<W.Paragraph>())
                        CopiarParrafo(parrafo, filaPdf.Cells[j].AddParagraph());
                    j++;
                }
            }
        }

        private static void CopiarParrafo(W.Paragraph parrafo, M.Paragraph parrafoPdf)
        {
            Justification alineacion = parrafo.ParagraphProperties != null ? parrafo.ParagraphProperties.Justification : null;
            if (alineacion != null && alineacion.Val != null)
            {
                if (alineacion.Val.Value == JustificationValues.Center)
                    parrafoPdf.Format.Alignment = ParagraphAlignment.Center;
                else if (alineacion.Val.Value == JustificationValues.Right)
                    parrafoPdf.Format.Alignment = ParagraphAlignment.Right;
            }

            foreach (W.Run run in parrafo.Descendants<W.Run>())
            {
                RunProperties propiedades = run.RunProperties;
                FormattedText texto = parrafoPdf.AddFormattedText();
                if (propiedades != null && propiedades.Bold != null && (propiedades.Bold.Val == null || propiedades.Bold.Val.Value))
                    texto.Bold = true;
                if (propiedades != null && propiedades.FontSize != null && propiedades.FontSize.Val != null)
                    texto.Size = double.Parse(propiedades.FontSize.Val.Value) / 2;

                foreach (OpenXmlElement hijo in run.ChildElements)
                {
                    if (hijo is W.Text)
                        texto.AddText(((W.Text)hijo).Text);
                    else if (hijo is W.Break)
                        texto.AddLineBreak();
                    else if (hijo is W.TabChar)
                        texto.AddTab();
                }
            }
        }

        #endregion
    }
}

namespace Aspose.Words.Rendering
{
    /// <summary>
    /// Opciones de guardado en PDF. El sustituto no usa ninguna.
    /// </summary>
    public class PdfOptions
    {
    }
}
