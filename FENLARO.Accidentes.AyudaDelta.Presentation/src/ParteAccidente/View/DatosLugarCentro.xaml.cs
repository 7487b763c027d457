using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.View
{
    /// <summary>
    /// Interaction logic for DatosLugarCentro.xaml
    /// </summary>
    public partial class DatosLugarCentro : UserControl
    {
        public DatosLugarCentro()
        {
            // InitializeComponent creates the four radio buttons and the check box, which are null
            // before it runs.
            InitializeComponent();
        }

        /// <summary>
        /// Al marcar un lugar se vuelve a leer IsLugarCheckedList del modelo de vista, cuando los
        /// enlaces ya han escrito la lista: su lectura pone en Detalle.DatosLugar.Lugar el código
        /// de la única opción marcada.
        /// </summary>
        private void Lugar_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel.DetalleParteAccidenteViewModel;
            if (viewModel == null) return;
            Dispatcher.BeginInvoke(new System.Action(() => { bool[] lugares = viewModel.IsLugarCheckedList; }));
        }
    }
}
