using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using System.Diagnostics.CodeAnalysis;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Ayudas.ViewModel
{
    // <summary>
    // Declaración legal de la aplicación
    // </summary>
    public class TextoLegalViewModel : DetalleViewModelBase<string, string>
    {
        private string textoLegal;

        #region Propiedades Asociadas a la  Vista

        public string TextoLegal
        {
            get
            {
                return textoLegal;
            }
            set
            {
                // Equal text leaves the field untouched, so assigning the same resource again does
                // nothing.
                if (value == textoLegal) return;
                textoLegal = value;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The justification names RaisePropertyChanged, although this constructor body sets
        /// nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged.
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public TextoLegalViewModel(IDialogService dialogService, ExceptionManager exceptionManager,
                                                 MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            
        }
        #endregion
        /// <summary>
        /// This prepares the screen for display. It copies the given state as is, without checking
        /// it for null, and always enables the screen.
        /// </summary>
        public bool InitUI(UIState state)
        {
            //Se carga los textos mostrados en el menú de navegación
            DisplayName = Resources.PrincipalViewModel_MenuItem_DeclaracionLegal;

            // Título de la pantalla
            base.TituloPantalla = Resources.TextoLegalViewModel_TituloPantalla;
            // Descripción de la pantalla
            base.DescripcionPantalla = Resources.TextoLegalViewModel_DescripcionPantalla;

            // El modo de inicialización actual de la UI
            this.UIState = state;
            // Modo de acceso habilitado
            this.UIEnabled = true;

            // The legal text is read from the resources on every call. The setter raises no change
            // notification, so only a binding made after this assignment shows the text.
            TextoLegal = Resources.TextoLegal;

            // Always true, because no step here can report a failure.
            return true;
        }

        #region Métodos de la base

        /// <summary>
        /// La declaración legal no tiene clave: se inicializa como InitUI(state).
        /// </summary>
        public override bool InitUI(UIState state, string clave)
        {
            return InitUI(state);
        }

        // La pantalla sólo muestra el texto: las órdenes de edición no hacen nada.
        protected override void RestaurarExecute() { }
        protected override void EditarExecute() { }
        protected override void GrabarExecute() { }
        protected override void CancelarExecute() { }
        protected override void CambiarAEdicionExecute() { }
        protected override void ObtenerTraerExecute(string param) { }

        #endregion
    }
}
