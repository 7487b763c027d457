// Stand-in (stubs/Infragistics): informe impreso de una rejilla con la impresión de WPF
// (sustituye a Infragistics.Windows.Reporting).
namespace Infragistics.Windows.Reporting
{
    using System.Collections.ObjectModel;
    using System.Windows.Shapes;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public enum HorizontalPaginationMode
    {
        Mosaic
    }

    /// <summary>
    /// Opciones del informe.
    /// </summary>
    public class ReportSettings
    {
        public Thickness Margin { get; set; }

        public HorizontalPaginationMode HorizontalPaginationMode { get; set; }

        /// <summary>
        /// Nombre del trabajo de impresión.
        /// </summary>
        public string FileName { get; set; }
    }

    /// <summary>
    /// Sección del informe.
    /// </summary>
    public abstract class ReportSection
    {
        /// <summary>
        /// Contenido de la cabecera de página (se muestra con PageHeaderTemplate del informe).
        /// </summary>
        public object PageHeader { get; set; }

        internal abstract Visual Visual { get; }
    }

    /// <summary>
    /// Sección que imprime un elemento visual (p. ej. una rejilla).
    /// </summary>
    public class EmbeddedVisualReportSection : ReportSection
    {
        private readonly Visual visual;

        public EmbeddedVisualReportSection(Visual visual)
        {
            this.visual = visual;
        }

        internal override Visual Visual
        {
            get { return visual; }
        }
    }

    /// <summary>
    /// Informe: cada sección se imprime en una página con su cabecera.
    /// </summary>
    public class Report
    {
        private readonly ReportSettings settings = new ReportSettings();
        private readonly Collection<ReportSection> sections = new Collection<ReportSection>();

        public ReportSettings ReportSettings
        {
            get { return settings; }
        }

        public DataTemplate PageHeaderTemplate { get; set; }

        public Collection<ReportSection> Sections
        {
            get { return sections; }
        }

        /// <summary>
        /// Imprime el informe. showPrintDialog: pedir la impresora al usuario; showProgress no se usa.
        /// </summary>
        public void Print(bool showPrintDialog, bool showProgress)
        {
            PrintDialog dialogo = new PrintDialog();
            if (showPrintDialog && dialogo.ShowDialog() != true)
            {
                return;
            }

            foreach (ReportSection seccion in sections)
            {
                double ancho = dialogo.PrintableAreaWidth - settings.Margin.Left - settings.Margin.Right;
                double alto = dialogo.PrintableAreaHeight - settings.Margin.Top - settings.Margin.Bottom;

                StackPanel pagina = new StackPanel { Margin = settings.Margin };
                if (seccion.PageHeader != null)
                {
                    pagina.Children.Add(new ContentPresenter { Content = seccion.PageHeader, ContentTemplate = PageHeaderTemplate });
                }

                Rectangle contenido = new Rectangle { Fill = new VisualBrush(seccion.Visual) { Stretch = Stretch.Uniform, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top } };
                FrameworkElement elemento = seccion.Visual as FrameworkElement;
                double anchoVisual = elemento != null && elemento.ActualWidth > 0 ? elemento.ActualWidth : ancho;
                double altoVisual = elemento != null && elemento.ActualHeight > 0 ? elemento.ActualHeight : alto;
                contenido.Width = anchoVisual;
                contenido.Height = altoVisual;
                pagina.Children.Add(contenido);

                pagina.Measure(new Size(dialogo.PrintableAreaWidth, dialogo.PrintableAreaHeight));
                pagina.Arrange(new Rect(new Point(0, 0), pagina.DesiredSize));
                dialogo.PrintVisual(pagina, settings.FileName ?? string.Empty);
            }
        }
    }
}
