/*
 * Supplies the common behaviour of a query screen's view model: lazily built commands for search,
 * new, restore, view, edit, pick (Traer), fetch-for-pick and delete. Their enablement comes from
 * permission flags, permission visibilities and whether an item is selected. Derived classes
 * implement the actions and InitUI; the base supplies only TraerExecute, which raises Traer and
 * then closes. Changing the inherited UIState runs CambiaEstado, which shows or hides the pick
 * controls and prompts a re-query. Setters do not re-query commands themselves, so button states
 * refresh when CommandManager raises RequerySuggested.
 */
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
using FENLARO.Arq.Exceptions;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.Windows;
namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// Each type parameter is the command-parameter type of one generic command, so values a view
    /// binds as CommandParameter must cast to it.
    /// </summary>
    public abstract class ConsultaViewModelBase<TEditarCommandParam, TTraerCommandParam, TObtenerTraerCommandParam, TVisualizarCommandParam, TBorrarCommandParam> : ViewModelBase
    {
        #region Fields

        private string tituloPantalla, descripcionPantalla;
        private Visibility traerVisibility;
        /// <summary>
        /// Edit, new and delete are each gated by a logical permission flag and a visibility, and
        /// both must allow the action. The bools start false, so these commands stay disabled until
        /// the flags are set, while the Visibility fields start at the enum default, Visible.
        /// </summary>
        private Visibility permisosEditarVisibility;
        private bool permitidoEditar;
        private Visibility permisosNuevoVisibility;
        private bool permitidoCrearNuevo;
        private Visibility permisosBorrarVisibility;
        private bool permitidoBorrar;
        private bool buscarEnabled;
        /// <summary>
        /// Shared by the view, edit, pick and delete predicates. Being private, it changes only
        /// through the ElementoSeleccionado setter.
        /// </summary>
        private bool elementoSeleccionado;

        #endregion

        #region Commands

        /// <summary>
        /// Each is created on first access by its matching public getter and set back to null in
        /// Dispose.
        /// </summary>
        private RelayCommand buscarCommand, nuevoCommand, restaurarCommand;
        private RelayCommandGeneric<TVisualizarCommandParam> visualizarCommand;
        private RelayCommandGeneric<TEditarCommandParam> editarCommand;
        private RelayCommandGeneric<TTraerCommandParam> traerCommand;
        private RelayCommandGeneric<TObtenerTraerCommandParam> obtenerTraerCommand;
        private RelayCommandGeneric<TBorrarCommandParam> borrarCommand;
        #endregion

        #region Command Implementations

        protected abstract void BuscarExecute();

        protected abstract void NuevoExecute();

        protected abstract void RestaurarExecute();

        protected abstract void VisualizarExecute(TVisualizarCommandParam param);

        protected abstract void EditarExecute(TEditarCommandParam param);

        /// <summary>
        /// Subscribers see the picked parameter first; only then does CloseCommand call Close,
        /// which raises RequestClose. An override that does not call the base neither raises Traer
        /// nor closes.
        /// </summary>
        protected virtual void TraerExecute(TTraerCommandParam param)
        {
            // Without subscribers the event is skipped, but the view model still closes.
            if (Traer != null)
            {
                Traer(this, new Dialogs.WPFMessageBox.Model.TraerEventArgs<TTraerCommandParam>(param));
            }

            CloseCommand.Execute(null);
        }

        protected abstract void ObtenerTraerExecute(TObtenerTraerCommandParam param);

        protected abstract void BorrarExecute(TBorrarCommandParam param);

        #endregion

        #region Can Execute Implementations

        /// <summary>
        /// Picking needs both the Traer UI state and a selected item; the parameter itself is not
        /// inspected.
        /// </summary>
        protected virtual bool PuedeTraer(TTraerCommandParam param)
        {
            return UIState == UIState.Traer && elementoSeleccionado;
        }
        /// <summary>
        /// Fetch-for-pick follows UIEnabled only. CambiaEstado re-queries it after each state
        /// change, and the UIState setter also raises a UIEnabled change.
        /// </summary>
        protected virtual bool PuedeObtenerTraer(TObtenerTraerCommandParam param)
        {
            return UIEnabled;
        }
        /// <summary>
        /// Creating a new item ignores selection. For example, PermitidoCrearNuevo true with
        /// PermisosNuevoVisibility Collapsed gives false, and Hidden gives false too, since only
        /// Visible passes.
        /// </summary>
        protected virtual bool PuedeCrearNuevo()
        {
            return permitidoCrearNuevo && permisosNuevoVisibility == Visibility.Visible;
        }

        /// <summary>
        /// All three conditions must hold. With an item selected and PermitidoEditar true but
        /// PermisosEditarVisibility Collapsed, editing stays disabled.
        /// </summary>
        protected virtual bool PuedeEditar(TEditarCommandParam param)
        {
            return elementoSeleccionado && permitidoEditar && permisosEditarVisibility == Visibility.Visible;
        }

        protected virtual bool PuedeVisualizar(TVisualizarCommandParam param)
        {
            return elementoSeleccionado;
        }

        /// <summary>
        /// Search depends only on BuscarEnabled, not on selection or permissions.
        /// </summary>
        protected virtual bool PuedeBuscar()
        {
            return buscarEnabled;
        }

        /// <summary>
        /// Same three-part rule as editing, using the delete flag and the delete visibility.
        /// </summary>
        protected virtual bool PuedeBorrar(TBorrarCommandParam param)
        {
            return elementoSeleccionado && permitidoBorrar && permisosBorrarVisibility == Visibility.Visible;
        }

        #endregion

        public string TituloPantalla
        {
            get
            {
                return tituloPantalla;
            }
            set
            {
                // Setters return early on an unchanged value, so bindings are not notified for
                // no-op assignments. The string passed to RaisePropertyChanged must name a public
                // property, or the base throws ArgumentException.
                if (tituloPantalla == value)
                {
                    return;
                }

                tituloPantalla = value;
                RaisePropertyChanged("TituloPantalla");
            }
        }


        public string DescripcionPantalla
        {
            get
            {
                return descripcionPantalla;
            }
            set
            {
                if (descripcionPantalla == value)
                {
                    return;
                }

                descripcionPantalla = value;
                RaisePropertyChanged("DescripcionPantalla");
            }
        }

        /// <summary>
        /// The predicates read the backing field, so a change here affects view, edit, pick and
        /// delete at the next command re-query.
        /// </summary>
        public bool ElementoSeleccionado
        {
            get
            {
                return elementoSeleccionado;
            }
            set
            {
                if (elementoSeleccionado == value)
                {
                    return;
                }

                elementoSeleccionado = value;
                RaisePropertyChanged("ElementoSeleccionado");
            }
        }


        /// <summary>
        /// Called by the inherited UIState setter after its change notifications. Only
        /// UIState.Traer shows the pick controls; every other state collapses them.
        /// </summary>
        protected override void CambiaEstado()
        {
            switch (UIState)
            {
                case UIState.Traer:
                    TraerVisibility = Visibility.Visible;
                    break;
                default:
                    TraerVisibility = Visibility.Collapsed;
                    break;
            }

            // The command may not exist yet if nothing has read ObtenerTraerCommand.
            // RaiseCanExecuteChanged invalidates all commands through CommandManager, so every
            // button's state is re-queried, not only this one.
            if (obtenerTraerCommand != null)
            {
                obtenerTraerCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Indica si el botón de crear nuevo debe estar visible
        /// </summary>
        public Visibility PermisosNuevoVisibility
        {
            get
            {
                return permisosNuevoVisibility;
            }
            set
            {
                if (permisosNuevoVisibility == value)
                {
                    return;
                }

                permisosNuevoVisibility = value;
                RaisePropertyChanged("PermisosNuevoVisibility");
            }
        }

        public bool PermitidoCrearNuevo
        {
            get
            {
                return permitidoCrearNuevo;
            }
            set
            {
                if (permitidoCrearNuevo == value)
                {
                    return;
                }

                permitidoCrearNuevo = value;
                RaisePropertyChanged("PermitidoCrearNuevo");
            }
        }

        public Visibility PermisosEditarVisibility
        {
            get
            {
                return permisosEditarVisibility;
            }
            set
            {
                if (permisosEditarVisibility == value)
                {
                    return;
                }

                permisosEditarVisibility = value;
                RaisePropertyChanged("PermisosEditarVisibility");
            }
        }

        public bool PermitidoEditar
        {
            get
            {
                return permitidoEditar;
            }
            set
            {
                if (permitidoEditar == value)
                {
                    return;
                }

                permitidoEditar = value;
                RaisePropertyChanged("PermitidoEditar");
            }
        }

        /// <summary>
        /// Indica visibilidad en pantallas de Traer. Se hace visible cuando se cambia al estado de Traer.
        /// </summary>

        public Visibility TraerVisibility
        {
            get
            {
                return traerVisibility;
            }
            set
            {
                if (traerVisibility == value)
                {
                    return;
                }

                // Both names are raised because NoTraerVisibility is computed from this field and
                // has no setter of its own.
                traerVisibility = value;
                RaisePropertyChanged("TraerVisibility");
                RaisePropertyChanged("NoTraerVisibility");
            }
        }

        /// <summary>
        /// Indica no visibilidad en pantallas de Traer: lo contrario de TraerVisibility.
        /// </summary>

        public Visibility NoTraerVisibility
        {
            get
            {
                // Hidden and Collapsed both count as not visible. For example, TraerVisibility
                // Hidden gives NoTraerVisibility Visible.
                if (traerVisibility == Visibility.Visible)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public bool BuscarEnabled
        {
            get
            {
                return buscarEnabled;
            }
            set
            {
                if (buscarEnabled == value)
                {
                    return;
                }

                buscarEnabled = value;
                RaisePropertyChanged("BuscarEnabled");
            }
        }

        /// <summary>
        /// Indica si el botón de borrar debe estar habilitado logicamente.
        /// </summary>
        public bool PermitidoBorrar
        {
            get
            {
                return permitidoBorrar;
            }
            set
            {
                if (permitidoBorrar == value)
                {
                    return;
                }

                permitidoBorrar = value;
                RaisePropertyChanged("PermitidoBorrar");
            }
        }

        /// <summary>
        /// Indica si el botón de borrar debe estar visible
        /// </summary>
        public Visibility PermisosBorrarVisibility
        {
            get
            {
                return permisosBorrarVisibility;
            }
            set
            {
                if (permisosBorrarVisibility == value)
                {
                    return;
                }

                permisosBorrarVisibility = value;
                RaisePropertyChanged("PermisosBorrarVisibility");
            }
        }

        /// <summary>
        /// Gets the command that pulsa click buscar
        /// </summary>
        public RelayCommand BuscarCommand
        {
            get
            {
                // Created once and then reused, so every binding shares one instance and its
                // CanExecuteChanged subscriptions.
                if (buscarCommand == null)
                {
                    buscarCommand = new RelayCommand(BuscarExecute, PuedeBuscar);
                }

                return buscarCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click nuevo
        /// </summary>
        public RelayCommand NuevoCommand
        {
            get
            {
                if (nuevoCommand == null)
                {
                    nuevoCommand = new RelayCommand(NuevoExecute, this.PuedeCrearNuevo);
                }

                return nuevoCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click restaurar
        /// </summary>
        public RelayCommand RestaurarCommand
        {
            get
            {
                if (restaurarCommand == null)
                {
                    // No predicate is passed, so restore is always enabled and never subscribes to
                    // RequerySuggested.
                    restaurarCommand = new RelayCommand(RestaurarExecute);
                }

                return restaurarCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click visualizar
        /// </summary>
        public RelayCommandGeneric<TVisualizarCommandParam> VisualizarCommand
        {
            get
            {
                if (visualizarCommand == null)
                {
                    visualizarCommand = new RelayCommandGeneric<TVisualizarCommandParam>(VisualizarExecute, PuedeVisualizar);
                }

                return visualizarCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click editar
        /// </summary>
        public RelayCommandGeneric<TEditarCommandParam> EditarCommand
        {
            get
            {
                if (editarCommand == null)
                {
                    editarCommand = new RelayCommandGeneric<TEditarCommandParam>(EditarExecute, PuedeEditar);
                }

                return editarCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click traer
        /// </summary>
        public RelayCommandGeneric<TTraerCommandParam> TraerCommand
        {
            get
            {
                if (traerCommand == null)
                {
                    // TraerExecute is virtual with a base implementation, unlike the other
                    // actions, which derived classes must supply.
                    traerCommand = new RelayCommandGeneric<TTraerCommandParam>(TraerExecute, PuedeTraer);
                }

                return traerCommand;
            }
        }

        public RelayCommandGeneric<TObtenerTraerCommandParam> ObtenerTraerCommand
        {
            get
            {
                // Until this getter has run, CambiaEstado has no command to refresh.
                if (obtenerTraerCommand == null)
                {
                    obtenerTraerCommand = new RelayCommandGeneric<TObtenerTraerCommandParam>(ObtenerTraerExecute, PuedeObtenerTraer);
                }

                return obtenerTraerCommand;
            }
        }

        /// <summary>
        /// Gets the command that pulsa click borrar
        /// </summary>
        public RelayCommandGeneric<TBorrarCommandParam> BorrarCommand
        {
            get
            {
                if (borrarCommand == null)
                {
                    borrarCommand = new RelayCommandGeneric<TBorrarCommandParam>(BorrarExecute, PuedeBorrar);
                }

                return borrarCommand;
            }
        }

        public abstract bool InitUI(UIState state);

        /// <summary>
        /// Raised by TraerExecute with the picked parameter wrapped in TraerEventArgs; cleared in
        /// Dispose.
        /// </summary>
        public event TraerEventHandler<TTraerCommandParam> Traer;

        #region Constructors

        /// <summary>
        /// Passes its services straight to ViewModelBase. No command is created here, only on first
        /// access to its property.
        /// </summary>
        protected ConsultaViewModelBase(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // The inherited disposed flag makes a second call a no-op; base.Dispose is what sets
            // it.
            if (!disposed)
            {
                if (disposing)
                {

                    // Dropping the command and event references lets their delegates and
                    // subscribers be collected. A command getter called after disposal builds a
                    // new instance, because the fields are null again.
                    this.buscarCommand = null;
                    this.editarCommand = null;
                    this.nuevoCommand = null;
                    this.restaurarCommand = null;
                    this.traerCommand = null;
                    this.visualizarCommand = null;
                    this.obtenerTraerCommand = null;
                    this.borrarCommand = null;
                    this.Traer = null;
                    this.tituloPantalla = null;
                    this.descripcionPantalla = null;

                }



                // Also reached with disposing false from the base finalizer, where nothing above
                // is released and the base only sets its flag.
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
