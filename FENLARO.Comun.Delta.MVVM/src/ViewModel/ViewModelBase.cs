using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
using FENLARO.Arq.Exceptions;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// Base for every screen. It covers change notification checked against real property names,
    /// close requests, UI state, dialog helpers, exception handling and the dispose pattern.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        private RelayCommand closeCommand;
        private UIState uiState;
        private bool uiEnabled;
        private string displayName;
        protected bool disposed;
        #endregion

        #region Constructors

        protected ViewModelBase(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario)
        {
            DialogService = dialogService;
            ExceptionManager = exceptionManager;
            MensajesUsuario = mensajesUsuario;
        }

        #endregion

        #region Commands
        /// <summary>
        /// Gets the command that cierra el ViewModel
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                {
                    // No CanExecute, so Close is always enabled.
                    closeCommand = new RelayCommand(Close);
                }

                return closeCommand;
            }
        }

        #endregion

        #region Close

        public event Action<ViewModelBase> RequestClose;

        /// <summary>
        /// Closes this ViewModel and requests the parent window to close as well
        /// </summary>
        public virtual void Close()
        {
            // With no RequestClose subscriber, Close does nothing. Whoever hosts the view model
            // must subscribe for the window to close.
            if (RequestClose != null)
            {
                RequestClose(this);
            }
        }

        #endregion

        #region UI Status

        /// <summary>
        /// UIState changes also announce this name, so bindings re-read UIEnabled on every state
        /// change even though only this setter changes its value.
        /// </summary>
        public bool UIEnabled
        {
            get
            {
                return uiEnabled;
            }
            set
            {
                if (uiEnabled == value)
                {
                    return;
                }

                uiEnabled = value;
                RaisePropertyChanged("UIEnabled");
            }
        }

        public UIState UIState
        {
            get
            {
                return uiState;
            }
            set
            {
                // Assigning the current state returns early, so CambiaEstado runs only on an
                // actual change. Reassigning the same state does not refresh derived visibility.
                if (value == uiState)
                {
                    return;
                }

                uiState = value;
                RaisePropertyChanged("UIState");
                RaisePropertyChanged("UIEnabled");

                // Runs after the notifications, so overrides see the new state.
                CambiaEstado();
            }
        }

        /// <summary>
        /// Hook for subclasses. It is empty by default.
        /// </summary>
        protected virtual void CambiaEstado()
        {

        }

        #endregion

        #region Dialog Service
        public IDialogService DialogService
        {
            get;
            protected set;
        }

        /// <summary>
        /// Lanzar el diálogo de Mensaje
        /// </summary>
        /// <param name="messageBoxText">Texto del mensaje</param>
        /// <param name="innerMessageBoxText">Texto del mensaje interno (para errores)</param>
        /// <param name="caption">Texto cabecera</param>
        /// <param name="button">Botones del diálogo</param>
        /// <param name="imagen">Icono del diálogo</param>
        /// <returns></returns>        
        protected virtual MessageBoxResult ShowWPFMessageBox(string messageBoxText, string innerMessageBoxText, string caption, WPFMessageBoxButtons button, WPFMessageBoxImage imagen)
        {
            // These helpers pass this view model to the dialog service along with the arguments.
            // ShowTraerDialog, ShowVentanaModal and CloseCancel pass no such extra argument.
            return DialogService.ShowWPFMessageBox(messageBoxText, innerMessageBoxText, caption, button, imagen, this);
        }

        /// <summary>
        /// Ventana de dialogo Abrir fichero
        /// </summary>
        /// <param name="openFileDialog">Dialogo abrir fichero</param>
        /// <returns></returns>
        protected virtual System.Windows.Forms.DialogResult ShowOpenFileDialog(IOpenFileDialog openFileDialog)
        {
            return DialogService.ShowOpenFileDialog(openFileDialog, this);
        }

        /// <summary>
        /// Ventana de dialogo Guardar fichero
        /// </summary>
        /// <param name="saveFileDialog">Dialogo guardar fichero</param>
        /// <returns></returns>
        protected virtual System.Windows.Forms.DialogResult ShowSaveFileDialog(ISaveFileDialog saveFileDialog)
        {
            return DialogService.ShowSaveFileDialog(saveFileDialog, this);
        }

        /// <summary>
        /// Ventana de dialogo navegador de carpeta
        /// </summary>
        /// <param name="folderBrowserDialog">Dialogo navegador de carpeta</param>
        /// <returns></returns>
        protected virtual System.Windows.Forms.DialogResult ShowFolderBrowserDialog(IFolderBrowserDialog folderBrowserDialog)
        {
            return DialogService.ShowFolderBrowserDialog(folderBrowserDialog, this);
        }


        /// <summary>
        /// Ventana de dialogo mensaje de error
        /// </summary>
        /// <param name="messageBoxText">Mensaje de error</param>        
        /// <returns></returns>        
        protected virtual MessageBoxResult ShowErrorMessageBox(string messageBoxText)
        {
            return DialogService.ShowErrorMessageBox(messageBoxText, this);
        }


        /// <summary>
        /// Ventana de dialogo mensaje de Confirmación
        /// </summary>
        /// <param name="messageBoxText">Mensaje de Confirmacion</param>        
        /// <returns></returns>       
        protected virtual MessageBoxResult ShowConfirmationMessageBox(string messageBoxText)
        {
            return DialogService.ShowConfirmationMessageBox(messageBoxText, this);
        }

        /// <summary>
        /// Ventana de dialogo mensaje de Información
        /// </summary>
        /// <param name="messageBoxText">Mensaje de Información</param>        
        /// <returns></returns>       
        protected virtual MessageBoxResult ShowInfoMessageBox(string messageBoxText)
        {
            return DialogService.ShowInfoMessageBox(messageBoxText, this);
        }

        /// <summary>
        ///  Ventana de dialogo modal de Cancelar. Se suele implementar con un Timer
        /// </summary>
        /// <param name="completed">Coincidencia diálogo y operación finalizada</param>
        /// <param name="operationName">Nombre de la operación</param>
        protected virtual void ShowCancel(CancelCallback completed, String groupId, String operationName)
        {
            DialogService.ShowCancel(completed, groupId, operationName, this);
        }


        /// <summary>
        /// Lanzar el diálogo de Traer
        /// </summary>
        /// <param name="viewModel">ViewModel asociado al diálogo</param>
        /// <returns></returns>        
        protected virtual bool? ShowTraerDialog(ViewModelBase viewModel)
        {
            // The argument is the picker's view model, not this one. The nullable result comes
            // straight from the dialog service.
            return DialogService.ShowTraerDialog(viewModel);
        }

        /// <summary>
        /// Lanzar el diálogo de ventana Modal
        /// </summary>
        /// <param name="viewModel">ViewModel asociado a la ventana</param>        
        /// <param name="width">Ancho ventana</param>
        /// <param name="minwidth">Ancho mínimo ventana</param>
        /// <param name="height">Alto ventana</param>
        /// <param name="minHeight">Alto mínimo ventana</param>
        /// <returns></returns>        
        protected virtual bool? ShowVentanaModal(ViewModelBase viewModel, int width, int minwidth, int height, int minHeight, bool VisibleCloseButton = true)
        {
            return DialogService.ShowVentanaModal(viewModel, width, minwidth, height, minHeight, VisibleCloseButton);
        }

        protected virtual void CloseCancel()
        {
            DialogService.CloseCancel();
        }

        public virtual string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                // Unlike the other properties, this setter raises PropertyChanged even when the
                // value is unchanged.
                displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        #endregion

        public MensajesUsuario MensajesUsuario { get; protected set; }

        public ExceptionManager ExceptionManager { get; protected set; }

        /// <summary>
        /// Manage exceptions. Launch dialog message to user
        /// </summary>
        /// <param name="exceptionToHandle">Exception.</param>
        /// <param name="policyName">Nombre De la política de Tratamiento De Errores</param>
        /// <param name="id">Id Del Mensaje De Usuario</param>
        /// <param name="variables">Variables Del Mensaje De Usuario</param>
        /// <returns>True Si Vuelve Reintentar. False En caso Contrario.</returns>
        /// <exception cref="Exception">Throws an exception.</exception>
        protected bool HandleException(Exception exceptionToHandle, string policyName, string id, params string[] variables)
        {
            // Uses ExceptionManager and DialogService, which Dispose sets to null, so this must
            // not be called after disposing.
            return Utilities.ExceptionHandler.HandleException(ExceptionManager, this, this.DialogService, this.MensajesUsuario, exceptionToHandle, policyName, id, variables);
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Every notification is checked first, so a misspelled name throws ArgumentException
            // instead of leaving bindings stale. The lookup uses the runtime type, so names of
            // subclass properties pass.
            VerifyPropertyName(propertyName);

            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (GetType().GetProperty(propertyName) == null)
            {
                throw new ArgumentException("Propiedad no encontrada", propertyName);
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members
        public void Dispose()
        {
            // Disposing suppresses finalization so the finalizer does not run Dispose(false)
            // afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ViewModelBase()
        {
            // The finalizer path releases no managed references and does not raise Disposed.
            // It only sets the flag.
            Dispose(false);
        }

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Raised when ThisDispose() is invoked.
        /// </summary>
        protected virtual void OnDisposed()
        {
            if (Disposed != null)
                Disposed(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The dialog helpers and HandleException read these references, so none of
                    // them may be used after disposing.
                    ExceptionManager = null;
                    RequestClose = null;
                    closeCommand = null;
                    this.DialogService = null;
                    this.displayName = null;
                }
                // Set before OnDisposed, so a handler that calls Dispose again returns at once.
                disposed = true;
                if (disposing)
                    OnDisposed();
            }
        }
        #endregion // IDisposable Members
    }
}
