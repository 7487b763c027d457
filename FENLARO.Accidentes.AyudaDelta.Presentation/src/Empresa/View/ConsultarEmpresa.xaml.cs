/*
 * Code-behind for a company lookup window built on an Infragistics data grid, with a
 * ConsultarEmpresaViewModel expected as DataContext. On opening, the field chooser hides its group
 * selector and, the first time, gains a filter limited to four company fields. Selection changes
 * and binding updates both set the view model's ElementoSeleccionado flag from the grid's active
 * item. A double-click on a record row runs the view model's TraerCommand with the active item.
 */
#pragma warning disable 1591

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.View
{
    using Infragistics.Windows.DataPresenter.Events;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.ViewModel;
    using System.Windows.Data;
    using Infragistics.Windows.DataPresenter;
    using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
    using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;

    /// <summary>
    /// Lógica de interacción para ConsultarEmpresa.xaml
    /// </summary>
    public partial class ConsultarEmpresa
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConsultarEmpresa()
        {
            InitializeComponent();
        }

        private void gridConsulta_FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e)
        {
            e.FieldChooser.FieldGroupSelectorVisibility = Visibility.Collapsed;
            // The filter is added only while the chooser has none, so reopening the chooser does
            // not stack duplicate filters.
            if (e.FieldChooser.FieldFilters.Count == 0)
            {
                //Si no existe el filtro de grupos lo creamos
                Predicate<Field> predicadoCamposEmpresa = delegate (Field field)
                {
                    return field.Name == "Ccc" || field.Name == "Cif" ||
                        field.Name == "RazonSocial" || field.Name == "Domicilio";
                };
                FieldChooserFilter filtroEmpresas = new FieldChooserFilter("ConsultaEmpresas", predicadoCamposEmpresa, "ConsultaEmpresas");
                e.FieldChooser.FieldFilters.Add(filtroEmpresas);

                // Selects the group at index 1 rather than the first, which relies on FieldGroups
                // holding at least two entries once the filter is added.
                e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
            }
        }

        private void grid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            if (this.DataContext != null)
            {

                // With no active item, or an item that is not an EntityBase, the flag is cleared
                // and accepting the selection stays disabled.
                if (this.grid.ActiveDataItem != null && this.grid.ActiveDataItem is EntityBase)
                    //Si el elemento seleccionado es correcto, habilitamos las opcion de aceptar la selección
                    ((ConsultarEmpresaViewModel)this.DataContext).ElementoSeleccionado = true;
                else
                    ((ConsultarEmpresaViewModel)this.DataContext).ElementoSeleccionado = false;
            }
        }

        /// <summary>
        /// Repeats the selection check after a binding transfers a value into the grid, such as a
        /// new result list, so the flag follows the current active item.
        /// </summary>
        private void grid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (this.DataContext != null)
            {

                if (this.grid.ActiveDataItem != null && this.grid.ActiveDataItem is EntityBase)
                    //Si el elemento seleccionado es correcto, habilitamos las opcion de aceptar la selección
                    ((ConsultarEmpresaViewModel)this.DataContext).ElementoSeleccionado = true;
                else
                    ((ConsultarEmpresaViewModel)this.DataContext).ElementoSeleccionado = false;
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to the record content site, so double-clicks on
            // headers or empty grid space find no row and do nothing.
            FrameworkElement row = Infragistics.Windows.Utilities.GetAncestorFromName(e.OriginalSource as DependencyObject, "PART_RecordContentSite");

            if (row != null)
            {
                // The type check is made on the clicked row's item, while the command receives
                // grid.ActiveDataItem cast to EmpresasSnapshot.
                if (this.DataContext != null && (row.DataContext is DataRecord) && (((DataRecord)row.DataContext).DataItem is EntityBase))
                {
                    //Si el elemento seleccionado es correcto, traemos los datos de la empresa
                    ((ConsultarEmpresaViewModel)this.DataContext).TraerCommand.Execute((EmpresasSnapshot)this.grid.ActiveDataItem);
                }
            }
        }
    }
}
#pragma warning restore 1591
