using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Parametros.View
{
    /// <summary>
    /// Lógica de interacción para Parametros.xaml
    /// </summary>
    public partial class Parametros : UserControl
    {
        #region Constructor

        public Parametros()
        {
            InitializeComponent();
        }

        #endregion
    }
}
