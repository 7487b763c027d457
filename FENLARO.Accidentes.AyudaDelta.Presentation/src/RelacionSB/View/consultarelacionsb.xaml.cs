using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel;
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.View
{
    /// <summary>
    /// Lógica de interacción para ConsultaRelacionSB.xaml
    /// </summary>
    public partial class ConsultaRelacionSB : UserControl
    {
        public ConsultaRelacionSB()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///  Filtra las columnas que aparecen en el FieldChooser de un XamDataGrid, cuyos Field.Name coincidan con los proporcionados a la lista
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridConsulta_FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e)
        {
            // Keeps the user on the filtered group chosen below.
            e.FieldChooser.FieldGroupSelectorVisibility = System.Windows.Visibility.Collapsed;

            // The event fires on every opening; adding the filter only while none exist keeps
            // repeated openings from stacking duplicate filters.
            if (e.FieldChooser.FieldFilters.Count == 0)
            {
                // Only fields whose Name equals one of these strings, case-sensitively, appear in
                // the chooser.
                System.Predicate<Field> camposXamDataGridRelacionSB = field =>
                                                                                (field.Name == "Impreso") ||
                                                                                (field.Name == "Estado") ||
                                                                                (field.Name == "Mes") ||
                                                                                (field.Name == "Anio") ||
                                                                                (field.Name == "RazonSocial") ||
                                                                                (field.Name == "CCC") ||
                                                                                (field.Name == "NAF") ||
                                                                                (field.Name == "Mutua") ||
                                                                                (field.Name == "CodigoRemesa") ||
                                                                                (field.Name == "FechaRemesa") ||
                                                                                (field.Name == "FormatoRemesa");

                FieldChooserFilter filtroCampos = new FieldChooserFilter("ConsultaParteAccidente", camposXamDataGridRelacionSB, "ConsultaParteAccidente");
                e.FieldChooser.FieldFilters.Add(filtroCampos);

                // Index 1 requires at least two groups to exist once the filter is added.
                e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
            }
        }

        /// <summary>
        ///  Realiza la carga de los detalles de la relación por doble click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridConsulta_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //Obtenemos el elemento sobre el que se ha realizado el doble click
            System.Windows.DependencyObject origen = e.OriginalSource as System.Windows.DependencyObject;
            //Empezando por ese elemento, subimos en la jerarquía hasta el contenedor del registro
            System.Windows.FrameworkElement clickedElement = Infragistics.Windows.Utilities.GetAncestorFromName(origen, "PART_RecordContentSite") as System.Windows.FrameworkElement;

            // Double clicks outside a record, such as on headers or empty space, are ignored.
            if (clickedElement != null)
            {
                // The type check reads the clicked record, but the command receives
                // ActiveDataItem, so the clicked record is expected to be the active one by then.
                if (this.DataContext != null && clickedElement.DataContext is DataRecord && ((DataRecord)clickedElement.DataContext).DataItem is RelacionSBSnapshot)
                {
                    //Ejecutar doble click
                    ((ConsultaRelacionSBViewModel)this.DataContext).VisualizarCommand.Execute((RelacionSBSnapshot)gridConsulta.ActiveDataItem);
                }
            }
        }

        /// <summary>
        ///  Realiza la activación o desactivación de la botonera según el elemento seleccionado en la consulta
        /// </summary>
        private void gridConsulta_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            // Without a view model attached, the flag is left as is.
            if (this.DataContext != null)
            {
                // Any EntityBase counts as a selection; no active item, or one of another type,
                // disables the buttons.
                if (gridConsulta.ActiveDataItem != null && gridConsulta.ActiveDataItem is EntityBase)
                    ((ConsultaRelacionSBViewModel)this.DataContext).ElementoSeleccionado = true;
                else
                    ((ConsultaRelacionSBViewModel)this.DataContext).ElementoSeleccionado = false;
            }
        }

        /// <summary>
        /// Same rule as the selection handler, reapplied when a binding pushes new data into the
        /// grid and the active item may change. WPF raises this only for bindings with
        /// NotifyOnTargetUpdated set.
        /// </summary>
        private void gridConsulta_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (gridConsulta.ActiveDataItem != null && gridConsulta.ActiveDataItem is EntityBase)
                {
                    ((ConsultaRelacionSBViewModel)this.DataContext).ElementoSeleccionado = true;
                }
                else
                {
                    ((ConsultaRelacionSBViewModel)this.DataContext).ElementoSeleccionado = false;
                }
            }
        }
    }
}
