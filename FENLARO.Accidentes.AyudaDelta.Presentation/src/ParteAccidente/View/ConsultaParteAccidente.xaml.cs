/*
 * Code-behind for a WPF view that hosts an Infragistics data grid named grid, listing accident
 * report snapshots. Its handlers react to grid events and pass results to a
 * ConsultaParteAccidenteViewModel taken from DataContext: a double-click runs the view model's
 * VisualizarCommand, and selection or binding updates set its ElementoSeleccionado flag. Each
 * handler casts DataContext to that view model type. The field chooser is also customised when it
 * opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.View
{
    /// <summary>
    /// Interaction logic for ConsultaParteAccidente.xaml
    /// </summary>
    public partial class ConsultaParteAccidente : UserControl
    {
        public ConsultaParteAccidente()
        {
            InitializeComponent();
        }

        private void grid_FieldChooserOpening(object sender, Infragistics.Windows.DataPresenter.Events.FieldChooserOpeningEventArgs e)
        {
            // Hides the group selector so the user stays in the group chosen below.
            e.FieldChooser.FieldGroupSelectorVisibility = Visibility.Collapsed;

            // Adds the filter only while the chooser has none, so reopening it does not stack
            // duplicate filters.
            if (e.FieldChooser.FieldFilters.Count == 0)
            {
                // Filter
                System.Predicate<Field> myFilter = new System.Predicate<Field>(field => field.Name == "Impreso" || 
                                                                                        field.Name == "Estado" || 
                                                                                        field.Name == "Trabajador" ||
                                                                                        field.Name == "CCC" ||
                                                                                        field.Name == "FechaAccidente" ||
                                                                                        field.Name == "Mutua" ||
                                                                                        field.Name == "Remesa" ||
                                                                                        field.Name == "FechaRemesa" ||
                                                                                        field.Name == "FormatoRemesa"
                                                                                        );
                // The filter shows just the nine field names tested in the predicate above.
                FieldChooserFilter fieldChooserFilter = new FieldChooserFilter("ConsultaParteAccidente", myFilter, "ConsultaParteAccidente");
                e.FieldChooser.FieldFilters.Add(fieldChooserFilter);
                // Selects the second entry of FieldGroups, so at least two groups must exist or
                // indexing throws.
                e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to the record content site; clicks on headers or
            // empty space find none and are ignored.
            var recordPresenter = Infragistics.Windows.Utilities.GetAncestorFromName(e.OriginalSource as DependencyObject, "PART_RecordContentSite") as FrameworkElement;
            if (recordPresenter != null)
            {
                // The clicked record is only type-checked; the command receives
                // grid.ActiveDataItem, cast to ParteAccidenteSnapshot.
                if (this.DataContext != null && recordPresenter.DataContext is DataRecord &&
                    ((DataRecord)recordPresenter.DataContext).DataItem is ParteAccidenteSnapshot)
                {
                    ((ConsultaParteAccidenteViewModel)this.DataContext).VisualizarCommand.Execute(
                    (ParteAccidenteSnapshot)grid.ActiveDataItem);
                }
            }
        }

        private void grid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // The is test is false for null, so the flag is true only when the active item is
                // an EntityBase.
                if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase)
                    ((ConsultaParteAccidenteViewModel)this.DataContext).ElementoSeleccionado = true;
                else
                    ((ConsultaParteAccidenteViewModel)this.DataContext).ElementoSeleccionado = false;
            }
        }

        private void grid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Repeats the selection rule when a grid binding target updates, so the flag follows
            // the active item after new data arrives.
            if (this.DataContext != null)
            {
                if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase)
                {
                    ((ConsultaParteAccidenteViewModel)this.DataContext).ElementoSeleccionado = true;
                }
                else
                {
                    ((ConsultaParteAccidenteViewModel)this.DataContext).ElementoSeleccionado = false;
                }
            }
        }
    }
}
