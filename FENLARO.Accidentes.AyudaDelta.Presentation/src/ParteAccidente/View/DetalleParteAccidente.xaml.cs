/*
 * Code-behind for the DetalleParteAccidente user control; its constructor only loads the XAML
 * markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.View
{
    /// <summary>
    /// Lógica de interacción para DetalleParteAccidente.xaml
    /// </summary>
    public partial class DetalleParteAccidente : UserControl
    {
        #region Constructor

        public DetalleParteAccidente()
        {
            InitializeComponent();
        }

        #endregion
    }
}
