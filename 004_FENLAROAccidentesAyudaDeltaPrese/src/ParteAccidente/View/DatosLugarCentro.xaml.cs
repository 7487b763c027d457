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
    }
}
