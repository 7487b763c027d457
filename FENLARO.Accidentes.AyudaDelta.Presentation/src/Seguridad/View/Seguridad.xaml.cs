/*
 * Code-behind for a security user grid that keeps its SeguridadViewModel in step with the grid.
 * Selection, cell activation and binding updates set ElementoSeleccionado from the active row's
 * SeguridadSnapshot, and most of these handlers also run CambiaSeguridadGridCommand with it. The
 * code also adds an audit filter to the field chooser, blocks deleting the 'Default' user and
 * stops edits to the Usuario column when the view model's EnableUsuario is false. Every handler
 * that touches the view model first checks that DataContext is not null and then casts it to
 * SeguridadViewModel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using FENLARO.Accidentes.AyudaDelta.Presentation.Seguridad.ViewModel;
using Fenlaro.Comun.Delta.MVVM;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Seguridad.View
{
    /// <summary>
    /// Interaction logic for Seguridad.xaml
    /// </summary>
    public partial class Seguridad : UserControl
    {
        public Seguridad()
        {
            this.InitializeComponent();
        }       

        private void grid_FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e)
        {
            // Hides the field group selector each time the chooser opens.
            e.FieldChooser.FieldGroupSelectorVisibility = Visibility.Hidden;

            // The filter list keeps its entries across openings, so this check adds the Auditoria
            // filter only once; without it each opening would add a duplicate.
            if (e.FieldChooser.FieldFilters.Count == 0)
            {
                Predicate<Field> nameFilter = delegate(Field field)
                {
                    // Matches only the two audit fields, so the Auditoria filter lists
                    // FechaModificacion and UsuarioModificacion.
                    return field.Name == "FechaModificacion" || field.Name == "UsuarioModificacion";
                };

                FieldChooserFilter f = new FieldChooserFilter("Auditoria", nameFilter, "Auditoria");
                e.FieldChooser.FieldFilters.Add(f);
                // Moves the chooser to the field group at index 1 right after the filter is added.
                e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
            }
        }

        //Impide eliminar el usuario 'Default'
        private void grid_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            if (this.DataContext != null)
            {
                //Comprueba que no sea la linea 'Nuevo' para no mostrar la alerta
                if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase)
                {
                    // ToUpper makes the match case-insensitive, so 'default' and 'DEFAULT' are
                    // both refused. Only the grid's active item is checked, not each record in the
                    // deletion.
                    e.Cancel = ((SeguridadSnapshot)grid.ActiveDataItem).Usuario.ToUpper() == "DEFAULT";
                    if (e.Cancel)
                        MVVMApplication.ShowTopErrorMessageBox("El usuario 'Default' no se puede eliminar.", "Error");
                }
            }            
        }

        private void grid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // The EntityBase check tells a real data row apart from the add-new row; only a
                // real row is pushed to the view model directly.
                if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase)
                {
                    ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = (SeguridadSnapshot)grid.ActiveDataItem;
                    ((SeguridadViewModel)this.DataContext).CambiaSeguridadGridCommand.Execute((SeguridadSnapshot)grid.ActiveDataItem);
                }
                else
                {
                    // When the active item is not an entity, the active record's DataItem is used
                    // instead, and if there is no active record the selection is cleared.
                    if (grid.ActiveRecord != null)
                    {
                        if (grid.ActiveRecord.DataPresenter.DataSource != null &&
                            ((BindingList<FENLARO.Accidentes.AyudaDelta.Entities.SeguridadSnapshot>)grid.ActiveRecord.DataPresenter.DataSource).Count >= 0)
                        {
                            ((SeguridadViewModel)this.DataContext).ElementoSeleccionado =
                                (SeguridadSnapshot)((DataRecord)grid.ActiveRecord).DataItem;
                            ((SeguridadViewModel)this.DataContext).CambiaSeguridadGridCommand.Execute((SeguridadSnapshot)((DataRecord)grid.ActiveRecord).DataItem);
                        }
                    }
                    else
                        ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = null;
                }
            }
        }

        /// <summary>
        /// Does the same work as the fallback branch of the selection handler, so activating any
        /// cell of a row selects that row in the view model.
        /// </summary>
        private void grid_CellActivating(object sender, CellActivatingEventArgs e)
        {
            if (this.DataContext != null)
            {

                if (grid.ActiveRecord != null)
                {
                    if (grid.ActiveRecord.DataPresenter.DataSource != null &&
                        ((BindingList<FENLARO.Accidentes.AyudaDelta.Entities.SeguridadSnapshot>)grid.ActiveRecord.DataPresenter.DataSource).Count >= 0)
                    {
                        ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = 
                            (SeguridadSnapshot)((DataRecord)grid.ActiveRecord).DataItem;
                        ((SeguridadViewModel)this.DataContext).CambiaSeguridadGridCommand.Execute((SeguridadSnapshot)((DataRecord)grid.ActiveRecord).DataItem);
                    }
                }
                else
                    ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = null;
            }
        }

        /// <summary>
        /// Runs after a binding pushes a new value into the grid. It only refreshes
        /// ElementoSeleccionado and does not run the command.
        /// </summary>
        private void grid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (grid.ActiveDataItem != null && grid.ActiveDataItem is EntityBase)
                    ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = (SeguridadSnapshot)grid.ActiveDataItem;
                else
                    ((SeguridadViewModel)this.DataContext).ElementoSeleccionado = null;
            }
        }

        private void grid_EditModeEnded(object sender, EditModeEndedEventArgs e)
        {
            
        }

        //El usuario sólo se puede introducir en las filas nuevas (EnableUsuario)
        private void grid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The as-cast gives null for rows that are not a SeguridadSnapshot, and the guard
            // below then skips them.
            SeguridadSnapshot fila = e.Row.Item as SeguridadSnapshot;
            if (this.DataContext != null && fila != null && e.Column.SortMemberPath == "Usuario")
            {
                ((SeguridadViewModel)this.DataContext).CambiaSeguridadGridCommand.Execute(fila);
                // The command runs first so that EnableUsuario matches the row being edited;
                // reading the flag first could give the value from the previous row.
                e.Cancel = !((SeguridadViewModel)this.DataContext).EnableUsuario;
            }
        }
    }
}
