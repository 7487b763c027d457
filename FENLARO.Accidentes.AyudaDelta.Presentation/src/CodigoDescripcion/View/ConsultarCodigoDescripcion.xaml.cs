/*
 * Code-behind for a WPF view that lists code/description records in an Infragistics data grid and
 * passes the grid's state to its view model. When the selection changes or a binding updates the
 * grid, the view model's ElementoSeleccionado flag is set according to whether the active grid
 * item is an EntityBase. Double-clicking a record row runs the view model's TraerCommand with the
 * active item. The field chooser offers only the Codigo and Descripcion fields. The handlers that
 * use DataContext return early when it is null, and otherwise cast it to
 * ConsultarCodigoDescripcionViewModel.
 */
#region Usings

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.View {
    /// <summary>
    /// Lógica de interacción para ConsultarCodigoDescripcion.xaml
    /// </summary>
    public partial class ConsultarCodigoDescripcion {
        #region Constructors

        public ConsultarCodigoDescripcion() {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void gridConsulta_FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e) {
            e.FieldChooser.FieldGroupSelectorVisibility = Visibility.Collapsed;
            // On later openings the filter list is no longer empty, so neither the filter nor the
            // group selection below is applied again.
            if (e.FieldChooser.FieldFilters.Count != 0) return;
            Predicate<Field> isValidField = field => field.Name == "Codigo" || field.Name == "Descripcion";
            var customFilter = new FieldChooserFilter(
                "ConsultarCodigoDescripcion",
                isValidField,
                "ConsultarCodigoDescripcion");
            e.FieldChooser.FieldFilters.Add(customFilter);
            // Selects the group at index 1, which relies on FieldGroups holding at least two
            // entries once the filter has been added.
            e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
        }

        private void grid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e) {
            if(DataContext==null)return;

            // The flag follows the grid's active item, not the selected items carried by the event
            // args.
            if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase) {
                ((ViewModel.ConsultarCodigoDescripcionViewModel) DataContext).ElementoSeleccionado = true;
            } else {
                ((ViewModel.ConsultarCodigoDescripcionViewModel)DataContext).ElementoSeleccionado = false;
            }
        }

        /// <summary>
        /// Applies the same rule as the selection handler when a binding transfers a value into the
        /// grid, so the flag is refreshed after the data changes.
        /// </summary>
        private void grid_TargetUpdated(object sender, DataTransferEventArgs e) {
            if (DataContext == null) return;
            if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase) {
                ((ViewModel.ConsultarCodigoDescripcionViewModel)DataContext).ElementoSeleccionado = true;
            } else {
                ((ViewModel.ConsultarCodigoDescripcionViewModel)DataContext).ElementoSeleccionado = false;
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Walks up from the clicked element to the ancestor named PART_RecordContentSite, so
            // clicks on headers or outside a record row find nothing and are ignored.
            var el =
                Utilities.GetAncestorFromName
                    (e.OriginalSource as DependencyObject, "PART_RecordContentSite") as FrameworkElement;

            if (el == null) return;
            if (DataContext == null) return;
            // The row's DataContext must be a DataRecord whose DataItem is an EntityBase, but the
            // command receives grid.ActiveDataItem cast to CodigoDescripcionDetail rather than the
            // clicked record's item.
            if ((!(el.DataContext is DataRecord)) ||
                (!(((DataRecord) el.DataContext).DataItem is EntityBase))) return;
            ((ViewModel.ConsultarCodigoDescripcionViewModel) DataContext).TraerCommand.Execute((
                CodigoDescripcionDetail) grid.ActiveDataItem);
        }

        #endregion
    }
}
