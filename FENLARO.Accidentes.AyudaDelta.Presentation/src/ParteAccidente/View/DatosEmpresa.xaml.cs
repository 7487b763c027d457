/*
 * Code-behind for the company-data user control; its only work is to load the XAML layout in the
 * constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.View
{
    /// <summary>
    /// Interaction logic for DatosEmpresa.xaml
    /// </summary>
    public partial class DatosEmpresa : UserControl
    {
        public DatosEmpresa()
        {
            InitializeComponent();
        }
    }
}
