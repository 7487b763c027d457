// Stand-in (stubs/Infragistics): utilidades de árbol visual (sustituye a Infragistics.Windows.Utilities).
namespace Infragistics.Windows
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using Infragistics.Windows.DataPresenter;

    public static class Utilities
    {
        /// <summary>
        /// Nombre del elemento que contiene el contenido de un registro de la rejilla.
        /// </summary>
        private const string RecordContentSiteName = "PART_RecordContentSite";

        /// <summary>
        /// Primer antecesor (o el propio elemento) con el nombre indicado. En una XamDataGrid, el contenedor del
        /// registro ('PART_RecordContentSite') es la fila, y se devuelve como un elemento cuyo DataContext es su DataRecord.
        /// </summary>
        public static FrameworkElement GetAncestorFromName(DependencyObject descendant, string name)
        {
            for (DependencyObject actual = descendant; actual != null; actual = Padre(actual))
            {
                FrameworkElement elemento = actual as FrameworkElement;
                if (elemento != null && elemento.Name == name)
                {
                    return elemento;
                }

                DataGridRow fila = actual as DataGridRow;
                if (fila != null && name == RecordContentSiteName)
                {
                    DataPresenterBase rejilla = ItemsControl.ItemsControlFromItemContainer(fila) as DataPresenterBase;
                    if (rejilla != null)
                    {
                        return new RecordContentSite(new DataRecord(rejilla, fila.Item), name);
                    }
                }
            }

            return null;
        }

        private static DependencyObject Padre(DependencyObject elemento)
        {
            if (elemento is Visual || elemento is Visual3D)
            {
                return VisualTreeHelper.GetParent(elemento) ?? LogicalTreeHelper.GetParent(elemento);
            }

            return LogicalTreeHelper.GetParent(elemento);
        }
    }

    /// <summary>
    /// Contenedor de un registro: su DataContext es el DataRecord de la fila.
    /// </summary>
    internal class RecordContentSite : FrameworkElement
    {
        internal RecordContentSite(DataRecord registro, string nombre)
        {
            Name = nombre;
            DataContext = registro;
        }
    }
}
