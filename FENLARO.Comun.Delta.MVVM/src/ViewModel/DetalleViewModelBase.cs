/*
 * Abstract base for a detail-screen view model whose commands are enabled by UIState. The commands
 * cover save, cancel, restore, switch to edit and loading combo records. Each command is created
 * lazily by its property getter, which pairs an abstract Execute method implemented by the derived
 * class with a virtual Puede predicate. Derived classes prepare the screen through InitUI with a
 * state and a key. The CambiaEstado override raises CanExecuteChanged on each command created so
 * far, so bound controls re-query them. Dispose drops the commands and the title texts.
 */
using System.Windows;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// TClave is the key handed to InitUI, and TObtenerTraerCommandParam is the argument type of
    /// ObtenerTraerCommand.
    /// </summary>
    public abstract class DetalleViewModelBase<TClave, TObtenerTraerCommandParam> : ViewModelBase
    {
        #region Propiedades privadas
        private bool codigoEditable;
        private string tituloPantalla;
        private string descripcionPantalla;
        #endregion
        #region Delegados
        RelayCommand restaurarCommand;
        RelayCommand grabarCommand;
        RelayCommand cancelarCommand;
        RelayCommand cambiarAEdicionCommand;
        RelayCommandGeneric<TObtenerTraerCommandParam> obtenerTraerCommand;
        #endregion
        #region Propiedades públicas
        /// <summary>
        /// Each setter returns early on an equal value, so PropertyChanged is raised only on a real
        /// change.
        /// </summary>
        public bool CodigoEditable { get => codigoEditable; set { if (codigoEditable == value) return; codigoEditable = value; RaisePropertyChanged("CodigoEditable"); } }
        public string TituloPantalla { get => tituloPantalla; set { if (tituloPantalla != value) { tituloPantalla = value; RaisePropertyChanged("TituloPantalla"); } } }
        public string DescripcionPantalla { get => descripcionPantalla; set { if (descripcionPantalla != value) { descripcionPantalla = value; RaisePropertyChanged("DescripcionPantalla"); } } }
        /// <summary>
        /// PuedeCambiarAEdicion reads this field directly. Its setter raises only PropertyChanged,
        /// so command availability is re-queried only in CambiaEstado.
        /// </summary>
        private Visibility permisosEditarVisibility;

        public Visibility PermisosEditarVisibility
        {
            get { return permisosEditarVisibility; }
            set
            {
                if (permisosEditarVisibility != value)
                {
                    permisosEditarVisibility = value;
                    RaisePropertyChanged("PermisosEditarVisibility");
                }

            }
        }
        #endregion
        #region Comandos
        /// <summary>
        /// parámetro de clase genérica definida en la clase derivada, que nos aporta el detalle en bisagra para obtener registros para el combo
        /// </summary>
        public RelayCommandGeneric<TObtenerTraerCommandParam> ObtenerTraerCommand
        {
            get
            {
                if (this.obtenerTraerCommand == null)
                {
                    // Building the command on first read means every binding gets the same
                    // instance. Until then the field stays null, which CambiaEstado and Dispose
                    // check for.
                    this.obtenerTraerCommand = new RelayCommandGeneric<TObtenerTraerCommandParam>(ObtenerTraerExecute, PuedeObtenerTraer);
                }
                return this.obtenerTraerCommand;
            }
        }
        public RelayCommand RestaurarCommand
        {
            get
            {
                if (this.restaurarCommand == null)
                {
                    this.restaurarCommand = new RelayCommand(RestaurarExecute, PuedeRestaurar);
                }
                return this.restaurarCommand;
            }
        }

        public RelayCommand CambiarAEdicionCommand
        {
            get
            {
                if (this.cambiarAEdicionCommand == null)
                {
                    this.cambiarAEdicionCommand = new RelayCommand(CambiarAEdicionExecute, PuedeCambiarAEdicion);
                }
                return this.cambiarAEdicionCommand;
            }
        }

        public RelayCommand CancelarCommand
        {
            get
            {
                if (this.cancelarCommand == null)
                {
                    this.cancelarCommand = new RelayCommand(CancelarExecute, PuedeCancelar);
                }
                return this.cancelarCommand;
            }
        }

        public RelayCommand GrabarCommand
        {
            get
            {
                if (this.grabarCommand == null)
                {
                    this.grabarCommand = new RelayCommand(GrabarExecute, PuedeGrabar);
                }
                return this.grabarCommand;
            }
        }
        #endregion
        #region Métodos protegidos
        protected abstract void RestaurarExecute();
        protected abstract void EditarExecute();
        protected abstract void GrabarExecute();
        protected abstract void CancelarExecute();
        protected abstract void CambiarAEdicionExecute();
        /// <summary>
        /// Runs with the parameter supplied by the binding. Availability comes from
        /// PuedeObtenerTraer.
        /// </summary>
        protected abstract void ObtenerTraerExecute(TObtenerTraerCommandParam param);
        #endregion
        #region Métodos públicos
        /// <summary>
        /// Implemented by the derived class to prepare the screen for the given state and key,
        /// returning a bool result.
        /// </summary>
        public abstract bool InitUI(UIState state, TClave clave);
        #endregion
        #region Constructor
        public DetalleViewModelBase(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario) : base (dialogService, exceptionManager, mensajesUsuario)
        {

        }

        #endregion

        /// <summary>
        /// Saving, cancelling and restoring share one rule: they are enabled in Nuevo or Edicion
        /// and disabled in any other state.
        /// </summary>
        protected virtual bool PuedeGrabar()
        {
            return this.UIState == UIState.Nuevo || this.UIState == UIState.Edicion;
        }
        protected virtual bool PuedeCambiarAEdicion()
        {
            // Both conditions must hold. For example, Visualizacion with Collapsed edit
            // permissions gives false, and so does Edicion with Visible permissions.
            return UIState == UIState.Visualizacion && permisosEditarVisibility == Visibility.Visible;
        }
        protected virtual bool PuedeCancelar()
        {
            return this.UIState == UIState.Nuevo || this.UIState == UIState.Edicion;
        }
        protected virtual bool PuedeRestaurar()
        {
            return this.UIState == UIState.Nuevo || this.UIState == UIState.Edicion;
        }
        protected virtual bool PuedeObtenerTraer(TObtenerTraerCommandParam param)
        {
            // Stricter than saving: this is enabled in Edicion but not in Nuevo. The parameter is
            // ignored.
            return this.UIState == UIState.Edicion;
        }
        /// <summary>
        /// Commands that were never read are skipped, so this covers only commands already bound.
        /// </summary>
        protected override void CambiaEstado()
        {
            // actualiza los commmand anteriores cuando ha habido un cambio de estado.
            if (this.grabarCommand != null) { this.grabarCommand.RaiseCanExecuteChanged(); }
            if (this.restaurarCommand != null) { this.restaurarCommand.RaiseCanExecuteChanged(); }
            if (this.cancelarCommand != null) { this.cancelarCommand.RaiseCanExecuteChanged(); }
            if (this.cambiarAEdicionCommand != null) { this.cambiarAEdicionCommand.RaiseCanExecuteChanged(); }
            if (this.obtenerTraerCommand != null) { this.obtenerTraerCommand.RaiseCanExecuteChanged(); }

        }
        /// <summary>
        /// The disposed guard comes from the base, so a second call does nothing. base.Dispose sits
        /// inside the same guard.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Delegados
                    this.restaurarCommand = null;
                    this.grabarCommand = null;
                    this.cancelarCommand = null;
                    this.cambiarAEdicionCommand = null;
                    this.obtenerTraerCommand = null;
                    // Properties
                    this.tituloPantalla = null;
                    this.descripcionPantalla = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
