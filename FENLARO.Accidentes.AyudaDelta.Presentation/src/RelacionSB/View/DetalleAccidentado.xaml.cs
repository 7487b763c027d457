/*
 * Code-behind for the DetalleAccidentado user control; its constructor only loads the XAML markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.View
{
    /// <summary>
    /// Lógica de interacción para DetalleAccidentado.xaml
    /// </summary>
    public partial class DetalleAccidentado : UserControl
    {
        #region Constructor

        public DetalleAccidentado()
        {
            InitializeComponent();
        }

        #endregion
    }
}
