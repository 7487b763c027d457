#region Usings

using System.Windows.Controls;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Ayudas.View {
    /// <summary>
    /// Lógica de interacción para TextoLegal.xaml
    /// </summary>
    public partial class TextoLegal {
        #region Constructor

        /// <summary>
        /// Loads the XAML-defined borders; the control holds no logic of its own.
        /// </summary>
        public TextoLegal() {
            // Required to initialize variables
            InitializeComponent();
        }

        #endregion
    }
}
