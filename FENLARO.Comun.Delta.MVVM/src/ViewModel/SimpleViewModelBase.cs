/*
 * Abstract base for a list or search view model that can work in three modes. In Consulta the grid
 * is read-only, in Edicion it is editable, and in Traer the user picks a record and hands it back
 * to the caller. Commands are created lazily by their getters, each pairing an abstract or virtual
 * Execute method with a Puede predicate. CambiaEstado maps UIState onto TraerVisibility and
 * GridEditable and then refreshes the availability of the commands already created. A pick raises
 * the Traer event with the chosen value and then runs the base CloseCommand.
 */
using System.Windows;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// TTraerCommandParam is the value handed out through the Traer event, and
    /// TObtenerTraerCommandParam is the argument type of ObtenerTraerCommand.
    /// </summary>
    public abstract class SimpleViewModelBase<TTraerCommandParam, TObtenerTraerCommandParam> : ViewModelBase
    {
        #region Propiedades privadas
        private bool exportarImprimirEnabled;
        private bool buscarEnabled;
        private bool gridEditable;
        private string tituloPantalla;
        private string descripcionPantalla;
        private Visibility permisosEditarVisibility;
        private bool permitidoEditar;
        private Visibility traerVisibility;
        #endregion
        #region Delegados
        RelayCommand buscarCommand;
        RelayCommand restaurarCommand;
        RelayCommand editarCommand;
        RelayCommand cancelarCommand;
        RelayCommand grabarCommand;
        RelayCommandGeneric<TTraerCommandParam> traerCommand;
        RelayCommandGeneric<TObtenerTraerCommandParam> obtenerTraerCommand;
        #endregion
        #region Eventos
        /// <summary>
        /// Raised only from TraerExecute. Dispose clears its subscribers.
        /// </summary>
        public event TraerEventHandler<TTraerCommandParam> Traer;
        #endregion
        #region Propiedades públicas
        /// <summary>
        /// Each setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool GridEditable { get => gridEditable; set { if (value != gridEditable) { gridEditable = value; this.RaisePropertyChanged("GridEditable"); } } }
        public string TituloPantalla { get => tituloPantalla; set { if (tituloPantalla != value) { tituloPantalla = value; RaisePropertyChanged("TituloPantalla"); } } }
        public string DescripcionPantalla { get => descripcionPantalla; set { if (descripcionPantalla != value) { descripcionPantalla = value; RaisePropertyChanged("DescripcionPantalla"); } } }
        public bool ExportarImprimirEnabled { get => exportarImprimirEnabled; set { if (value != exportarImprimirEnabled) { exportarImprimirEnabled = value; RaisePropertyChanged("ExportarImprimirEnabled"); } } }
        public bool BuscarEnabled { get => buscarEnabled; set { if (value != buscarEnabled) { buscarEnabled = value; RaisePropertyChanged("BuscarEnabled"); } } }

        /// <summary>
        /// This is one of the three conditions in PuedeEditar, alongside the Consulta state and a
        /// Visible PermisosEditarVisibility.
        /// </summary>
        public bool PermitidoEditar
        {
            get { return permitidoEditar; }
            set
            {
                if (permitidoEditar != value)
                {
                    permitidoEditar = value;
                    RaisePropertyChanged("PermitidoEditar");
                }
            }
        }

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

        public Visibility TraerVisibility
        {
            get
            {
                return traerVisibility;
            }
            set
            {
                if (traerVisibility != value)
                {
                    traerVisibility = value;
                    RaisePropertyChanged("TraerVisibility");
                    // NoTraerVisibility is computed from this field, so its change is announced
                    // here as well.
                    RaisePropertyChanged("NoTraerVisibility");
                }
            }
        }

        public Visibility NoTraerVisibility
        {
            get
            {
                // For example, Visible gives Collapsed, while Collapsed or Hidden gives Visible.
                return (this.traerVisibility == Visibility.Visible)
                        ? Visibility.Collapsed
                        : Visibility.Visible;
            }
        }
        #endregion
        #region Comandos
        public RelayCommand BuscarCommand
        {
            get
            {
                if (this.buscarCommand == null)
                {
                    // Availability follows BuscarEnabled rather than UIState.
                    this.buscarCommand = new RelayCommand(BuscarExecute, PuedeBuscar);
                }
                return this.buscarCommand;
            }
        }
        public RelayCommand RestaurarCommand
        {
            get
            {
                if (this.restaurarCommand == null)
                {
                    // No availability predicate is passed here, unlike the other commands.
                    this.restaurarCommand = new RelayCommand(RestaurarExecute);
                }
                return this.restaurarCommand;
            }
        }

        public RelayCommand EditarCommand
        {
            get
            {
                if (this.editarCommand == null)
                {
                    this.editarCommand = new RelayCommand(EditarExecute, PuedeEditar);
                }
                return this.editarCommand;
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

        public RelayCommandGeneric<TTraerCommandParam> TraerCommand
        {
            get
            {
                if (this.traerCommand == null)
                {
                    // TraerExecute es el método que definimos abajo para ejecutar la llamada al evento Traer
                    this.traerCommand = new RelayCommandGeneric<TTraerCommandParam>(TraerExecute, PuedeTraer);
                }
                return this.traerCommand;
            }
        }

        /// <summary>
        /// parámetro de clase genérica definida en la clase derivada, que nos aporta el detalle en bisagra para obtener registros para el combo
        /// </summary>
        public RelayCommandGeneric<TObtenerTraerCommandParam> ObtenerTraerCommand
        {
            get
            {
                if (this.obtenerTraerCommand == null)
                {
                    this.obtenerTraerCommand = new RelayCommandGeneric<TObtenerTraerCommandParam>(ObtenerTraerExecute, PuedeObtenerTraer);
                }
                return this.obtenerTraerCommand;
            }
        }

        #endregion
        #region Métodos públicos
        /// <summary>
        /// Implemented by the derived class to prepare the screen for the given state, returning a
        /// bool result.
        /// </summary>
        public abstract bool InitUI(UIState state);
        #endregion
        #region Métodos abstractos
        protected abstract void BuscarExecute();
        protected abstract void EditarExecute();
        protected abstract void RestaurarExecute();
        protected abstract void GrabarExecute();
        protected abstract void CancelarExecute();
        protected abstract void ObtenerTraerExecute(TObtenerTraerCommandParam param);
        #endregion
        #region Constructor
        public SimpleViewModelBase(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
        }
        #endregion
        /// <summary>
        /// Called with the current UIState. Any state other than the three handled cases leaves
        /// TraerVisibility and GridEditable as they were.
        /// </summary>
        protected override void CambiaEstado()
        {
            // Gestión de las comandos invocados
            switch (this.UIState)
            {
                case UIState.Traer:
                    // In pick mode the Traer controls are shown and the grid stays read-only.
                    this.TraerVisibility = Visibility.Visible;
                    this.GridEditable = false;
                    break;
                case UIState.Consulta:
                    this.TraerVisibility = Visibility.Collapsed;
                    this.GridEditable = false;
                    break;
                case UIState.Edicion:
                    this.TraerVisibility = Visibility.Collapsed;
                    // Only Edicion makes the grid editable.
                    this.GridEditable = true;
                    break;
            }
            // actualiza los commmand anteriores cuando ha habido un cambio de estado.
            if (this.grabarCommand != null) { this.grabarCommand.RaiseCanExecuteChanged(); }
            if (this.editarCommand != null) { this.editarCommand.RaiseCanExecuteChanged(); }
            if (this.cancelarCommand != null) { this.cancelarCommand.RaiseCanExecuteChanged(); }
            if (this.obtenerTraerCommand != null) { this.obtenerTraerCommand.RaiseCanExecuteChanged(); }
        }

        #region Funciones virtuales
        protected virtual void TraerExecute(TTraerCommandParam param)
        {
            // The null check avoids invoking an event with no subscribers.
            if (this.Traer != null)
            {
                this.Traer(this, new TraerEventArgs<TTraerCommandParam>(param));
            }
            // CloseCommand runs with a null parameter whether or not anyone handled Traer.
            CloseCommand.Execute(null);
        }
        protected virtual bool PuedeTraer(TTraerCommandParam param)
        {
            // The parameter is ignored; only the Traer state enables picking.
            return this.UIState == UIState.Traer;
        }
        protected virtual bool PuedeObtenerTraer(TObtenerTraerCommandParam param)
        {
            // This depends on the base UIEnabled flag rather than on UIState.
            return this.UIEnabled;
        }

        protected virtual bool PuedeEditar()
        {
            // All three conditions must hold. Consulta with Visible permissions and
            // PermitidoEditar true gives true, while switching any one of them, such as Collapsed
            // permissions, gives false.
            return (this.UIState == UIState.Consulta && this.permisosEditarVisibility == Visibility.Visible && permitidoEditar == true);
        }
        protected virtual bool PuedeGrabar()
        {
            // Saving and cancelling are available only while the grid is in Edicion.
            return this.UIState == UIState.Edicion;
        }
        protected virtual bool PuedeCancelar()
        {
            return this.UIState == UIState.Edicion;
        }
        protected virtual bool PuedeBuscar()
        {
            // This reads the field directly, so it tracks the last value set through
            // BuscarEnabled.
            return this.buscarEnabled;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The disposed guard from the base makes repeated calls do nothing, and base.Dispose
            // runs inside the same guard.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Delegados
                    this.buscarCommand = null;
                    this.restaurarCommand = null;
                    this.editarCommand = null;
                    this.cancelarCommand = null;
                    this.grabarCommand = null;
                    this.traerCommand = null;
                    this.obtenerTraerCommand = null;
                    // Properties
                    this.tituloPantalla = null;
                    this.descripcionPantalla = null;
                    // Event
                    this.Traer = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
