/*
 * Code-behind for the DatosRelacionSB user control, which adds no event handlers or logic of its
 * own beyond loading its XAML.
 */
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel;
using System.Windows.Controls;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.View
{
    /// <summary>
    /// Lógica de interacción para DatosRelacionSB.xaml
    /// </summary>
    public partial class DatosRelacionSB : UserControl
    {
        public DatosRelacionSB()
        {
            // InitializeComponent builds the controls declared in the XAML, so it must run before
            // any code touches them.
            this.InitializeComponent();
        }
    }
}
