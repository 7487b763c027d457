using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.WPF.Extensions;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using System.ComponentModel;
using System.Linq;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;

using PATRONES = Fenlaro.Comun.Delta.MVVM.Patrones;
using System.Diagnostics.CodeAnalysis;
using System;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.EliminarPartes.ViewModel
{
    /// <summary>
    /// Clase que representa el ViewModel de la Pantalla de Consultas de Eliminar Partes
    /// </summary>
    public class EliminarPartesViewModel : ConsultaViewModelBase<string, string, string, string, string>
    {
        #region Constantes

        /// <summary>
        /// Constante para el parte
        /// </summary>
        private const string PARTE = "PARTE";

        /// <summary>
        /// Constante para la relación
        /// </summary>
        private const string RELACION = "RELACION";

        #endregion 

        #region Variables Locales

        private bool permitidoVisualizar;
        private EliminarPartesDetail detalle;
        private FachadaDatosRelacionalBase fachadaDatos;
        private ComunBusiness comunBusiness;
        private RelacionSBBusiness relacionSB;
        private RelayCommand aceptarCommand;
        private RelayCommand cancelarCommand;
        private RelayCommandGeneric<string> seleccionTipoDatoCommand;
        /// <summary>
        /// Only DoWork is attached, so no progress or completion events are raised to the view.
        /// Progress is shown through the splash window instead.
        /// </summary>
        private BackgroundWorker _borrarDatosBGWorker;
        /// <summary>
        /// Codes returned by the last date-range query in AceptarExecute. The background deletion
        /// walks this list, so it must be filled before BorrarExecute runs.
        /// </summary>
        private BindingList<long> lstPartes;

        #endregion

        #region Propiedades

        /// <summary>
        /// Propiedad que obtiene o establece si se permite visualizar la búsqueda seleccionada.
        /// </summary>
        public bool PermitidoVisualizar 
        {
            get { return permitidoVisualizar; }
            set 
            {
                // Skips the notification when the value is unchanged, so bindings are not
                // refreshed needlessly. The other setters follow the same rule.
                if (value == permitidoVisualizar)
                    return;
                permitidoVisualizar = value;
                RaisePropertyChanged("PermitidoVisualizar"); 
            }
        }

        /// <summary>
        /// Propiedad que obtiene o establece los detalles para eliminar partes.
        /// </summary>
        public EliminarPartesDetail Detalle 
        { 
            get { return detalle; }
            set 
            { 
                if (value == detalle) 
                    return;
                detalle = value; 
                RaisePropertyChanged("Detalle"); 
            }
        }

        /// <summary>
        /// Gets or sets the fachada datos.
        /// </summary>
        /// <value>The fachada datos.</value>
        [Dependency(PATRONES.ClaveDatos.Relacional)]
        public FachadaDatosRelacionalBase FachadaDatos
        {
            get { return fachadaDatos; }
            set
            {
                if (value == fachadaDatos) 
                    return; 
                fachadaDatos = value;
                RaisePropertyChanged("FachadaDatos");
            }
        }

        /// <summary>
        /// Gets or sets the comun business.
        /// </summary>
        /// <value>The comun business.</value>
        public ComunBusiness ComunBusiness
        {
            get { return comunBusiness; }
            set
            {
                if (value == comunBusiness) 
                    return; 
                comunBusiness = value;
                RaisePropertyChanged("ComunBusiness");
            }
        }

        /// <summary>
        /// Propiedad que obtiene o establece el Business de Sobre Blanco
        /// </summary>
        public RelacionSBBusiness RelacionSB
        {
            get { return relacionSB; }
            set 
            {
                if (value == relacionSB) 
                    return; 
                relacionSB = value; 
                RaisePropertyChanged("RelacionSB"); 
            }
        }

        /// <summary>
        /// Propiedad que obtiene el Comando de selección del tipo de dato (Parte o Relación)
        /// </summary>
        public RelayCommandGeneric<string> SeleccionTipoDatoCommand
        {
            get
            {

                // Created on first read, so every binding gets the same command instance.
                if (seleccionTipoDatoCommand == null)
                    seleccionTipoDatoCommand = new RelayCommandGeneric<string>(SeleccionTipoDatoExecute);

                return seleccionTipoDatoCommand;
            }
        }

        /// <summary>
        /// Propiedad que obtiene el Comando de Aceptar
        /// </summary>
        /// <value>
        /// Comando para aceptar los cambios
        /// </value>
        public RelayCommand AceptarCommand
        {
            // PuedeAceptar is the CanExecute check, so Aceptar stays disabled until both dates are
            // set and the detail is valid.
            get { return aceptarCommand ?? (aceptarCommand = new RelayCommand(AceptarExecute, PuedeAceptar)); }
        }

        /// <summary>
        /// Propiedad que obtiene el Comando para cancelar y cerrar la pantalla
        /// </summary>
        /// <value>
        /// Command para cerrar la ventana.
        /// </value>
        public RelayCommand CancelarCommand
        {
            get { return cancelarCommand ?? (cancelarCommand = new RelayCommand(CancelarExecute)); }
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="EliminarPartesViewModel" />.
        /// </summary>
        /// <param name="dialogService"></param>
        /// <param name="exceptionManager"></param>
        /// <param name="mensajesUsuario"></param>
        /// <param name="fachadaDatos"></param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged.
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public EliminarPartesViewModel(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos) :
            base(dialogService, exceptionManager, mensajesUsuario)
        {
            // Detalle is created here because InitUI, PuedeAceptar and the commands read it
            // without a null check.
            Detalle = new EliminarPartesDetail();
            FachadaDatos = fachadaDatos;
            // A single worker is reused for every deletion. RunWorkerAsync throws
            // InvalidOperationException if it is called while the worker is still busy, and
            // BorrarExecute catches that.
            _borrarDatosBGWorker = new BackgroundWorker();
            _borrarDatosBGWorker.DoWork += BgwBorrarDatos_DoWork;
        }

        #endregion

        #region Métodos de ViewModel

        protected override void RestaurarExecute()
        {
            try
            {
                // A fresh detail drops the previous dates and code. The Parte option is selected
                // again to match the state InitUI sets when the screen opens.
                Detalle = new EliminarPartesDetail();
                Detalle.ParteSeleccionado = true;
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Restaurar", "EliminarPartesViewModel.Restaurar");
            }
        }

        /// <summary>
        /// Método que inicializa la vista
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public override bool InitUI(UIState state)
        {
            DisplayName = Properties.Resources.EliminarPartesViewModel_DisplayName;
            TituloPantalla = Properties.Resources.EliminarPartesViewModel_TituloPantalla;
            DescripcionPantalla = Properties.Resources.EliminarPartesViewModel_DescripcionPantalla;
            // Needs FachadaDatos, which the constructor has already set. The field is assigned
            // directly, so no change notification is raised for ComunBusiness.
            comunBusiness = new ComunBusiness(FachadaDatos, MensajesUsuario);
            UIState = state;

            // Parte is the default selection when the screen opens.
            Detalle.ParteSeleccionado = true;

            UIEnabled = true;
            return true;
        }

        /// <summary>
        /// Método para realizar la operacion de borrar los datos
        /// </summary>
        /// <param name="param"></param>
        protected override void BorrarExecute(string param)
        {
            try
            {
                // Starts the deletion on a worker thread and returns at once. The loop itself runs
                // in BgwBorrarDatos_DoWork, which enables the screen again when it ends.
                _borrarDatosBGWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                UIEnabled = true;
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "BorrarExecute", "EliminarPartesViewModel.BorrarExecute");
            }
        }

        /// <summary>
        /// Deletes each code in lstPartes one at a time, reusing Detalle by overwriting only
        /// CodParte. It stops at the first failed response and leaves the remaining codes in place.
        /// Only after a full pass is the screen reset.
        /// </summary>
        void BgwBorrarDatos_DoWork(object sender, DoWorkEventArgs e)
        {
            var retorno = new ValidationResponse();

            try
            {
                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Borrando información encontrada...", string.Empty, string.Empty, false, true);

                for (int i = 0; i < lstPartes.Count; i++)
                {
                    // Progress text per step. For example, with three relations the second step
                    // shows "Borrando información antigua. [Relación 2 de 3]".
                    string mensaje =
                        string.Format(
                            "Borrando información antigua. [{0} {1} de {2}]",
                            Detalle.TipoParteSeleccionado == TipoParte.ParteConBaja ? "Parte" : "Relación",
                            i + 1,
                            lstPartes.Count);

                    SplashWindowAsync.AddMessage(mensaje);

                    // Dates and type stay as the user set them, and only the code changes per
                    // iteration. If the loop stops early, Detalle keeps the code that failed.
                    Detalle.CodParte = lstPartes[i];

                    retorno = ComunBusiness.BorrarPartes(Detalle);

                    // Codes processed before the failing one stay deleted. The splash window is
                    // closed before the error message is shown.
                    if (!retorno.IsValidResponse)
                    {
                        SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                        // Los diálogos se abren en el hilo de la interfaz, no en el del BackgroundWorker
                        System.Windows.Application.Current.Dispatcher.Invoke(() => ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD162")));
                        UIEnabled = true;
                        return;
                    }
                }

                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                // Clears the date range and selection only after every code was deleted.
                RestaurarExecute();
            }
            catch (Exception ex)
            {
                UIEnabled = true;
                System.Windows.Application.Current.Dispatcher.Invoke(() => HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "ImprimirPDFExecute", "ConsultaParteAccidenteViewModel.ImprimirPDFExecute"));
            }

            UIEnabled = true;
        }

        private void SeleccionTipoDatoExecute(string param)
        {
            // A false ParteSeleccionado always maps to Relacion; there is no third state.
            Detalle.TipoParteSeleccionado = Detalle.ParteSeleccionado ? TipoParte.ParteConBaja : TipoParte.RelacionSB;
        }

        private void CancelarExecute()
        {
            try
            {
                Detalle = new EliminarPartesDetail();
                CloseCommand.Execute(null);
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Cancelar", "CancelarExecute");
            }
        }

        private void AceptarExecute()
        {
            try
            {
                // Disables the screen while the query and the confirmation run.
                UIEnabled = false;
                lstPartes = ComunBusiness.ConsultarPartesFechas(Detalle);

                // Only null is treated as no results. An empty list goes on to the confirmation
                // with a count of 0.
                if(lstPartes == null)
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD161"));
                    UIEnabled = true;
                    return;
                }
                                                
                // Relations use message AD160 and parts use AD170. Both receive the number of
                // codes found as their only argument.
                var resultado = ShowConfirmationMessageBox(Detalle.TipoParteSeleccionado == TipoParte.RelacionSB
                    ? MensajesUsuario.ObtenerMensajeFuncional("AD160",new string[]{lstPartes.Count.ToString()})
                    : MensajesUsuario.ObtenerMensajeFuncional("AD170", new string[] { lstPartes.Count.ToString() }));

                // Any answer other than Yes leaves the data untouched and enables the screen
                // again; the deletion keeps it disabled until it ends.
                if (resultado == System.Windows.MessageBoxResult.Yes)
                {
                    BorrarExecute(string.Empty);
                }
                else
                {
                    UIEnabled = true;
                }
            }
            catch (Exception ex)
            {
                UIEnabled = true;
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Aceptar", "AceptarExecute");
            }
        }

        private bool PuedeAceptar()
        {
            // Both dates must be set, and Detalle.IsValid covers the remaining checks. The order
            // of the two dates is not compared here.
            return Detalle.FechaDesde != null 
                && Detalle.FechaHasta != null
                && Detalle.IsValid;
        }

        /// <summary>
        /// Se lanza una consulta quitando la selección del resultado consultado anteriormente
        /// </summary>
        protected override void BuscarExecute()
        {
            buscarExecute(true);
        }

        /// <summary>
        /// Busca un resultado en función de lo informado por parámetros de búsqueda del usuario
        /// </summary>
        /// <param name="cancelablePorUsuario">if set to <c>true</c> [cancelable por usuario].</param>
        private void buscarExecute(bool cancelablePorUsuario)
        {
            try
            {
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Buscar","EliminarPartesViewModel.BuscarExecute");
                RestaurarExecute();
            }
        }

        /// <summary>
        /// Abre la ventana de ERComunicacion (parte o relación) para insertar un nuevo resultado.
        /// </summary>
        protected override void NuevoExecute()
        {
            try
            {
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Nuevo", "EliminarPartesViewModel.NuevoExecute");
                RestaurarExecute();
            }
        }

        /// <summary>
        /// Abre la ventana de ERComunicacion (parte o relación) seleccionado en el resultado de la búsqueda de la pantalla.
        /// </summary>
        protected override void EditarExecute(string param)
        {
            try
            {
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Editar", "EliminarPartesViewModel.EditarExecute");
                RestaurarExecute();
            }
        }


        /// <summary>
        /// Determina si se puede visualizar o no
        /// </summary>
        /// <returns>True: se puede visualizar</returns>
        protected override bool PuedeVisualizar(string param)
        {
            // Always true, so this screen never disables Visualizar.
            return true;
        }

        /// <summary>
        /// Abre la ventana de ERComunicacion (parte o relación) seleccionado en el resultado de la búsqueda de la pantalla en modo seólo lectura.
        /// </summary>
        protected override void VisualizarExecute(string param)
        {
            try
            {
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Visualizar", "EliminarPartesViewModel.VisualizarExecute");
                RestaurarExecute();
            }
        }

        /// <summary>
        /// Copia el valor del campo indicado por "campo" y lo trae a la pantalla principal.
        /// </summary>
        protected override void ObtenerTraerExecute(string campo)
        {
            try
            {
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "ObtenerTraer", "EliminarPartesViewModel.ObtenerTraerExecute");
                RestaurarExecute();
            }
        }

        /// <summary>
        /// Determina si se puede traer el campo 
        /// </summary>
        protected override bool PuedeObtenerTraer(string param)
        {
            // Always false, so ObtenerTraer is always disabled on this screen.
            return false;
        }


        #endregion
    }
}
