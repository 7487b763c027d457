/*
 * Code-behind for the EliminarPartes user control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.EliminarPartes.View
{
    /// <summary>
    /// Lógica de interacción para EliminarPartes.xaml
    /// </summary>
    public partial class EliminarPartes : UserControl
    {
        #region Constructor

        public EliminarPartes()
        {
            InitializeComponent();
        }

        #endregion
    }
}
