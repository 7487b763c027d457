/*
 * Code-behind for the DetalleRelacionSB user control; its constructor only loads the markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.View
{
    /// <summary>
    /// Lógica de interacción para DetalleRelacionSB.xaml
    /// </summary>
    public partial class DetalleRelacionSB : UserControl
    {
        #region Constructor

        public DetalleRelacionSB()
        {
            InitializeComponent();
        }

        #endregion
    }
}
