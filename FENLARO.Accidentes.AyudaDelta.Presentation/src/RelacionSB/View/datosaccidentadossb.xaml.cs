using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel;
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.View
{
    /// <summary>
    /// Lógica de interacción para DatosAccidentadosSB.xaml
    /// </summary>
    public partial class DatosAccidentadosSB : UserControl
    {
        public DatosAccidentadosSB()
        {
            this.InitializeComponent();
        }

        private void gridConsulta_FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e)
        {
        }

        /// <summary>
        ///  Realiza la carga de los detalles de Accidentado por doble click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridConsulta_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //Obtenemos el elemento sobre el que se ha realizado el doble click
            System.Windows.DependencyObject origen = e.OriginalSource as System.Windows.DependencyObject;
            //Empezando por ese elemento, subimos en la jerarquía hasta el contenedor del registro
            System.Windows.FrameworkElement clickedElement = Infragistics.Windows.Utilities.GetAncestorFromName(origen, "PART_RecordContentSite") as System.Windows.FrameworkElement;

            // Clicks outside a record find no record container and do nothing.
            if (clickedElement != null)
            {
                // The DataContext must be a DetalleRelacionSBViewModel, not a view model named
                // after this control. As in the batch list, the command receives ActiveDataItem,
                // not the clicked record's item.
                if (this.DataContext != null && clickedElement.DataContext is DataRecord && ((DataRecord)clickedElement.DataContext).DataItem is TrabajadorSB)
                {
                    //Ejecutar doble click
                    ((DetalleRelacionSBViewModel)this.DataContext).VisualizarAccidentadoCommand.Execute((TrabajadorSB)gridConsulta.ActiveDataItem);
                }
            }
        }

        /// <summary>
        ///  Realiza la activación o desactivación de la botonera según el elemento seleccionado en la consulta
        /// </summary>
        private void gridConsulta_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            // With no view model attached the selection is not propagated.
            if (this.DataContext != null)
            {
                // The flag and AccidentadoSeleccionado are always set together. Without a
                // selection the worker is reset to a new empty TrabajadorSB rather than null, so
                // readers of it never see null from this handler.
                if (gridConsulta.ActiveDataItem != null && gridConsulta.ActiveDataItem is EntityBase)
                {
                    ((DetalleRelacionSBViewModel)this.DataContext).ElementoSeleccionado = true;
                    ((DetalleRelacionSBViewModel)this.DataContext).AccidentadoSeleccionado = (TrabajadorSB)gridConsulta.ActiveDataItem;
                }
                else
                {
                    ((DetalleRelacionSBViewModel)this.DataContext).ElementoSeleccionado = false;
                    ((DetalleRelacionSBViewModel)this.DataContext).AccidentadoSeleccionado = new TrabajadorSB();
                }
            }
        }

        private void gridConsulta_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
        }
    }
}
