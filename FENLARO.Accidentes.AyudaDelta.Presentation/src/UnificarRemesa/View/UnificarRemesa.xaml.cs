using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.UnificarRemesa.View
{
    /// <summary>
    /// Lógica de interacción para UnificarRemesa.xaml
    /// </summary>
    public partial class UnificarRemesa : UserControl
    {
        #region Constructor

        public UnificarRemesa()
        {
            // Loads the markup from UnificarRemesa.xaml; named controls exist only after this
            // call.
            InitializeComponent();
        }

        #endregion
    }
}
