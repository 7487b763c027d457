using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

//Agregadas
using System.Windows;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Converters;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;
using Fenlaro.Comun.Delta.MVVM.Model;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;


namespace FENLARO.Accidentes.AyudaDelta.Presentation.Seguridad.ViewModel
{
    /// <summary>
    /// ViewModel para la pantalla de Seguridad
    /// </summary>
    public class SeguridadViewModel : SimpleViewModelBase<string, string>
    {
        #region Declaraciones

        #region Campos

        SecurityProfile securityProfile;

        private SeguridadQuery consultaSeguridad;
        private BindingList<SeguridadSnapshot> listaSeguridad;
        private BindingList<SeguridadSnapshot> listaSeguridadClone;
        private SeguridadSnapshot elementoABorrar;

        private ProviderCombos providerCombo;

        private FachadaDatosRelacionalBase fachadaDatos;
        private SeguridadBusiness seguridadBusiness;
        bool puedeEditarUsuario;
        #endregion

        #region Propiedades

        /// <summary>
        /// Valores del criterio de búsqueda de seguridad
        /// </summary>
        public SeguridadQuery ConsultaSeguridad
        {
            get
            {
                return consultaSeguridad;
            }
            set
            {
                // Handlers are attached to each new query instance, so a query created by
                // RestaurarExecute or InitUI also clears results when it changes.
                if (value == consultaSeguridad) return;
                consultaSeguridad = value;
                consultaSeguridad.PropertyChanged += consultaSeguridad_PropertyChanged;
                consultaSeguridad.ValidarPropertyChanged += consulta_PropertyChanged;

                RaisePropertyChanged("ConsultaSeguridad");
            }
        }

        /// <summary>
        /// Datos de la lista de seguridad en función del filtro de búsqueda
        /// </summary>
        public BindingList<SeguridadSnapshot> ListaSeguridad
        {
            get
            {
                return listaSeguridad;
            }

            set
            {
                if (value == listaSeguridad) return;
                listaSeguridad = value;
                // Each list assigned here gets the ListChanged handler. This covers search results
                // and restored copies, so defaults and validation apply to them too.
                listaSeguridad.ListChanged += listaSeguridad_ListChanged;

                RaisePropertyChanged("ListaSeguridad");

            }
        }

        /// <summary>
        /// Combos de la pantalla
        /// </summary>
        public ProviderCombos ProviderCombo
        {
            get
            {
                return providerCombo;
            }
            set
            {
                if (value == providerCombo) return;
                providerCombo = value;
                RaisePropertyChanged("ProviderCombo");
            }
        }

        /// <summary>
        /// Obtiene o establece la fachada de datos
        /// </summary>
        public FachadaDatosRelacionalBase FachadaDatos
        {
            get
            {
                return fachadaDatos;
            }
            set
            {
                if (value == fachadaDatos) return;

                fachadaDatos = value;
                RaisePropertyChanged("FachadaDatos");
            }
        }

        /// <summary>
        /// Obtiene o establece la capa de negocio (Acceso a datos)
        /// </summary>
        public SeguridadBusiness SeguridadBusiness
        {
            get
            {
                return seguridadBusiness;
            }
            set
            {
                if (value == seguridadBusiness) return;

                seguridadBusiness = value;
                RaisePropertyChanged("SeguridadBusiness");
            }
        }

        /// <summary>
        /// Fila borrada
        /// </summary>
        public SeguridadSnapshot ElementoABorrar
        {
            get
            {
                return elementoABorrar;
            }
            set
            {
                if (value == elementoABorrar) return;

                elementoABorrar = value;
                RaisePropertyChanged("ElementoABorrar");
            }
        }

        public bool PuedeEditarUsuario
        {
            get
            {
                return puedeEditarUsuario;
            }
            set
            {
                if (value == puedeEditarUsuario)
                    return;

                puedeEditarUsuario = value;
                RaisePropertyChanged("PuedeEditarUsuario");
            }
        }

        /// <summary>
        /// Obtiene o establece la fila seleccionada del grid.
        /// </summary>
        public SeguridadSnapshot ElementoSeleccionado
        {
            get
            {
                return elementoSeleccionado;
            }
            set
            {
                if (value == elementoSeleccionado) return;

                elementoSeleccionado = value;
                RaisePropertyChanged("ElementoSeleccionado");
            }
        }
        SeguridadSnapshot elementoSeleccionado;

        /// <summary>
        /// Obtiene o establece si se puede introducir el usuario en la cuadrícula.
        /// </summary>
        public bool EnableUsuario
        {
            get
            {
                return enableUsuario;
            }
            set
            {
                if (value == enableUsuario) return;

                enableUsuario = value;
                RaisePropertyChanged("EnableUsuario");
            }
        }
        bool enableUsuario;



        RelayCommandGeneric<SeguridadSnapshot> cambiaSeguridadGridCommand;
        /// <summary>
        /// Comando de cambio de la fila seleccionada en el grid
        /// </summary>
        public RelayCommandGeneric<SeguridadSnapshot> CambiaSeguridadGridCommand
        {
            get
            {
                if (cambiaSeguridadGridCommand == null)
                    cambiaSeguridadGridCommand = new RelayCommandGeneric<SeguridadSnapshot>(cambiaSeguridadGridExecute);

                return cambiaSeguridadGridCommand;
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Suceso ocurrido al actualizarse la propiedad de filtro de búsqueda de seguridad
        /// </summary>
        /// <param name="source">Quien lanza el evento</param>
        /// <param name="eventArgs">Argumentos del evento</param>
        public void consultaSeguridad_PropertyChanged(object source, PropertyChangedEventArgs eventArgs)
        {
            // Any change to the filter empties the current results and re-enables search, so the
            // grid never shows rows for a filter other than the one on screen.
            if (ListaSeguridad != null && ListaSeguridad.Count > 0)
            {
                ListaSeguridad.Clear();
                ExportarImprimirEnabled = true;
            }

            BuscarEnabled = true;
        }

        /// <summary>
        /// Suceso ocurrido al validarse una propiedad del filtro de búsqueda de seguridad
        /// </summary>
        /// <param name="PropertyName">Nombre de la propiedad</param>
        public void consulta_PropertyChanged(string PropertyName)
        {

            switch (PropertyName)
            {
                case "Usuario":
                    // All space characters are removed from the user filter. Assigning it again is
                    // harmless because a second pass finds no spaces.
                    ConsultaSeguridad.Usuario = !string.IsNullOrEmpty(ConsultaSeguridad.Usuario) ? Regex.Replace(ConsultaSeguridad.Usuario, " ", "") : ConsultaSeguridad.Usuario;
                    break;

            }
        }
        #endregion

        #endregion

        #region Constructores

        /// <summary>
        /// Shared by the Usuario and Administracion branches of listaSeguridad_ListChanged. It must
        /// be true outside those branches, or later validation is skipped.
        /// </summary>
        bool puedeValidar = true;
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="dialogService">Instancia del servicio de dialogo de usuario</param>
        /// <param name="exceptionManager">Instancia del manejador de excepciones</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Se establecen propiedades que implementan INotifyPropertyChanged. \r\n                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public SeguridadViewModel(IDialogService dialogService, ExceptionManager exceptionManager, ProviderCombos providerCombo,
                                        MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos, SecurityProfile securityProfile )
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.securityProfile = securityProfile;
           
            this.fachadaDatos = fachadaDatos;
            
            ProviderCombo = providerCombo;
            
            // One worker is created per view model and reused for every save.
            _grabarBGWorker = new BackgroundWorker();
            _grabarBGWorker.DoWork += BgwGrabar_DoWork;
            _grabarBGWorker.RunWorkerCompleted += BgwGrabar_RunWorkerCompleted;
           
        }

        #endregion

        #region Metodos

        #region Respuesta Comandos
        /// <summary>
        ///  Obtiene los datos de seguridad
        /// </summary>
        protected override void BuscarExecute()
        {
            buscarExecute(true);
        }

        private void buscarExecute(bool cancelablePorUsuario)
        {

            try
            {
                //Deshabilita los controles de la ventana
                UIEnabled = false;

                ListaSeguridad = SeguridadBusiness.Consultar(ConsultaSeguridad);
                
                // Editing is allowed once a search has produced a result list, even if that list
                // is empty.
                PermitidoEditar = true;//si muestra resultados de busqueda , podemos permitir editar

                BuscarEnabled = false;
                //Chequea si hay datos en la lista
                if (ListaSeguridad.Count == 0)
                {
                    ExportarImprimirEnabled = false;
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0502"));//No se encuentran datos para los criterios seleccionados.
                }
                else if (ListaSeguridad.Count > Settings.Default.MaxRowCount)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0537"));//Filtro muy amplio ...

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Error al buscar", "SeguridadViewModel.buscarExecute");
            }
            finally
            {
                UIEnabled = true;
            }
        }

        /// <summary>
        /// Graba los datos que han sido actualizados
        /// </summary>
        protected override void GrabarExecute()
        {
            try
            {
                if (verificarCampos() == false) 
                {
                    string errores = MensajesUsuario.ObtenerMensajeFuncional("D0517");// Compruebe los valores introducidos.
                    ShowErrorMessageBox(errores);
                    return;
                    }

                // Saving is blocked when every row that is not Suprimido lacks Administracion. For
                // example, three rows with one Suprimido and two non-admins give 2 == 2, so
                // nothing is saved. An empty grid gives 0 == 0 and is blocked too.
                if (ListaSeguridad.Where(i => i.Administracion == false && i.EstadoLogico != EstadoLogico.Borrado).ToList().Count == ListaSeguridad.Where(r=>r.EstadoLogico != EstadoLogico.Borrado).ToList().Count)
                {
                    //Debe conceder acceso administrador al menos un usuario!
                    ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD043"));
                    return;
                }

                UIEnabled = false;

                // RunWorkerAsync throws if the worker is still busy. Disabling the UI first keeps
                // a second save from starting while one is running.
                _grabarBGWorker.RunWorkerAsync();

                //Graba datos enviando los datos a la capa de negocio

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Error al grabar", "SeguridadViewModel.GrabarExecute");
            }
        }

        private bool verificarCampos()
        {
           
            // True when no row reports IsValid false. An empty grid passes this check.
            bool OK = !ListaSeguridad.Any(i => i.IsValid == false);//si no hay errores sera true.


           return OK  ;
        }

        private void BgwGrabar_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only rows whose state is not Original are sent, so unchanged rows never reach
            // SeguridadBusiness.Grabar.
            BindingList<SeguridadSnapshot> listaSeguridadGrabar = new BindingList<SeguridadSnapshot>(ListaSeguridad.Where(i => i.EstadoLogico != EstadoLogico.Inalterado).ToList());

           
                //miro si datos en clone están aún en lista, en caso que no. Tenemos la carta del suprimido.
                List<SeguridadSnapshot> listaSeguridadPorSuprimir = listaSeguridadClone.Where(l => !ListaSeguridad.Any(m => m.Usuario == l.Usuario)).ToList();

                // Removed rows are no longer in ListaSeguridad, so their Suprimido state is set on
                // the copy and then appended to the batch.
                listaSeguridadPorSuprimir.ForEach(p=>p.EstadoLogico = EstadoLogico.Borrado);
                foreach(SeguridadSnapshot q in listaSeguridadPorSuprimir) listaSeguridadGrabar.Add(q);
            
            SeguridadResponse respuestaGrabacion = SeguridadBusiness.Grabar(listaSeguridadGrabar);
            // e.Result is set only when the response is invalid. RunWorkerCompleted treats a null
            // result as success.
            if (respuestaGrabacion.ValidationResults.IsValidResponse == false)
            {
                e.Result = respuestaGrabacion;
            }
        }

        [SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer", "FR0034:ViewModelMethodShouldHaveCorrectProxyName", Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]

        private void BgwGrabar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An exception thrown in BgwGrabar_DoWork arrives here as e.Error.
                // RestaurarExecute runs only when HandleException returns true.
                if (e.Error != null)
                {
                    UIEnabled = true;
                    if (HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Grabar", "SeguridadViewModel.Grabar"))
                        RestaurarExecute();
                }
                else if ((e.Result != null) && (!((SeguridadResponse)e.Result).ValidationResults.IsValidResponse))
                {
                    UIEnabled = true;
                    ShowErrorMessageBox(((SeguridadResponse)e.Result).ValidationResults.ErrorMessage);
                }
                else
                {
                    UIEnabled = true;
                    // After a successful save the search runs again, so the grid reloads with the
                    // stored data and leaves edit mode.
                    UIState = Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Consulta;
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD046"));//Datos grabados correctamente
                    BuscarExecute();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Grabar", "SeguridadViewModel.Grabar");
            }
        }



        /// <summary>
        /// Restaura la ventana a estado de busqueda vacia.
        /// </summary>
        protected override void RestaurarExecute()
        {
            try
            {
                ConsultaSeguridad = new SeguridadQuery();
                ListaSeguridad = new BindingList<SeguridadSnapshot>();
               
                ExportarImprimirEnabled = false;
                BuscarEnabled = true;

                UIState = Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Consulta;

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Restaurar", "SeguridadViewModel.RestaurarExecute");
            }
        }

        /// <summary>
        /// Inicia la edición del grid.
        /// </summary>
        protected override void EditarExecute()
        {
            try
            {
                
                // The "ADMU" operation is required before the grid may enter edit mode.
                if (!securityProfile.OperacionPermitida("ADMU"))
                {
                    ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD044"));//Usuario sin permisos para modificar 
                    return;
                }
                
               
                ExportarImprimirEnabled = false;
                BuscarEnabled = false;
                UIState = Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Edicion;

                // This copy is the baseline for two things: CancelarExecute restores it, and
                // BgwGrabar_DoWork compares against it to find removed rows.
                listaSeguridadClone = ModelUtilities.Clone<BindingList<SeguridadSnapshot>>(listaSeguridad);

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Error al preparar lista para edición", "SeguridadViewModel.EditarExecute");
            }
        }

        /// <summary>
        /// Cancela la edición del grid.
        /// </summary>
        protected override void CancelarExecute()
        {
            CancelarExecute(true);
        }

        private void CancelarExecute(bool mostrarMensajeConfirmacion)
        {
            try
            {
                // The confirmation is shown only when mostrarMensajeConfirmacion is set and some
                // row's state is not Original. Answering anything but Yes leaves the grid in edit
                // mode.
                if ((mostrarMensajeConfirmacion) &&  //comprueba los datos que pueden venir sólo cuando está editando!
                    (listaSeguridad.Any(n => n.EstadoLogico != EstadoLogico.Inalterado) // hay cambios
                     && ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0543")) != MessageBoxResult.Yes)) //¿Está seguro de que desea cambiar de opción?
                    return;

                // Button states are decided from the list as edited, before it is replaced by the
                // restored copy.
                if (listaSeguridad != null && listaSeguridad.Count > 0)
                {
                    BuscarEnabled = false;
                    ExportarImprimirEnabled = true;
                }
                else
                {
                    BuscarEnabled = true;
                    ExportarImprimirEnabled = false;
                }


                UIState = Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Consulta;

                // The baseline is copied again rather than assigned, so later edits do not alter
                // it and a later cancel or save still has the original rows.
                ListaSeguridad = ModelUtilities.Clone<BindingList<SeguridadSnapshot>>(listaSeguridadClone);

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Error al cancelar", "SeguridadViewModel.CancelarExecute");
            }

        }


        /// <summary>
        /// Maneja el cambio de valores en la lista al fin de la edición de las celdas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listaSeguridad_ListChanged(object sender, ListChangedEventArgs e)
        {
            // New grid rows start with every permission false, so a row is never added with access
            // already granted.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                SeguridadSnapshot nuevofila = ((BindingList<SeguridadSnapshot>)sender)[e.NewIndex];
                nuevofila.Administracion = false;
                nuevofila.Borrado = false;
                nuevofila.Configuracion = false;
                nuevofila.Gestion = false;
            }

            // ItemAdded events carry no PropertyDescriptor, so the switch below only runs for
            // changes to a single property.
            if (e != null && e.PropertyDescriptor != null)
            {
                switch (e.PropertyDescriptor.Name)
                {
                    case "Usuario":

                        // puedeValidar stops this handler from re-entering itself.
                        // SetPropertyError and the reset of Administracion below raise ListChanged
                        // again, and without the flag the check or the question would repeat.
                        if (puedeValidar)
                        {
                            puedeValidar = false;
                            // The previous error is cleared first, so a corrected user stops
                            // showing the duplicate message.
                            ListaSeguridad[e.NewIndex].SetPropertyError("Usuario", string.Empty);
                            if (UsuarioYaExiste(((BindingList<SeguridadSnapshot>)sender)[e.NewIndex]))
                                ListaSeguridad[e.NewIndex].SetPropertyError("Usuario", "El Usuario introducido ya existe");

                            puedeValidar = true;
                        }
                        break;
                    case "Administracion":
                        //Si se elimina el acceso de Administraciòn en la tabla seguridad...
                        if (puedeValidar)
                        {
                            puedeValidar = false;
                            // The question is asked only when the edited row belongs to the
                            // current identity and Administracion has just become false. Answering
                            // No sets it back to true, and that nested event is ignored while
                            // puedeValidar is false.
                            if (((BindingList<SeguridadSnapshot>)sender)[e.NewIndex].Usuario == securityProfile.identidad) // si se le quitan los permisos a uno mismo, pregunta
                            { if (!((BindingList<SeguridadSnapshot>)sender)[e.NewIndex].Administracion)//si cambia ...
                                    if (ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD045")) == MessageBoxResult.No)
                                        ((BindingList<SeguridadSnapshot>)sender)[e.NewIndex].Administracion = true;
                            }
                            puedeValidar = true;
                        }
                        break;
                    case "Configuracion":

                        break;
                    case "Borrado":

                        break;
                    case "Gestion":

                        break;
                }
            }
        }
        #endregion

        #region UI
        private void cambiaSeguridadGridExecute(SeguridadSnapshot fila)
        {

            ElementoSeleccionado = (fila != null) ? fila : null;

            //Si no hay nada seleccionado se puede introducir el usuario en modo edición.
            if (ElementoSeleccionado == null)
            {
                // With no row selected, the user cell is editable only in Edicion. With a row
                // selected, it is editable only for rows in Añadido state. Existing users
                // therefore keep their key, which the removal check at save time relies on.
                EnableUsuario = (UIState == Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Edicion);
            }
            else  //Si hay fila seleccionada, sólo se puede introducir el usuario si la fila es nueva.
                EnableUsuario = (ElementoSeleccionado.EstadoLogico == EstadoLogico.Nuevo);

        }

        /// <summary>
        /// Valida si la propiedad Usuario ya existe.
        /// </summary>
        private bool UsuarioYaExiste(SeguridadSnapshot nuevafila)
        {
            if (!String.IsNullOrEmpty(nuevafila.Usuario))
            {
                // Duplicates are checked against stored users through SeguridadBusiness, not
                // against other unsaved rows in the grid. A null or empty user never counts as a
                // duplicate.
                SeguridadSnapshot usuarioExistente = SeguridadBusiness.Obtener(new SeguridadQuery { Usuario = nuevafila.Usuario});
                return usuarioExistente != null;
            }
            else return false;
        }


        #endregion
        #region Inicializar UI Inicial.
        /// <summary>
        /// Ajusta la interfaz de usuario en función del parámetro recibido
        /// </summary>
        /// <param name="state">Valor que determina el estado de la interfaz</param>
        /// <returns>verdadero si todo ha ido bien, falso si la pantalla se debe cerrar</returns>
        public override bool InitUI(UIState state)
        {
            // The list and query are assigned through their properties so that their change
            // handlers are attached from the start.
            ListaSeguridad = new BindingList<SeguridadSnapshot>();
            ConsultaSeguridad = new SeguridadQuery();

            DisplayName = Resources.SeguridadViewModel_DisplayName_Consulta;

            PermisosEditarVisibility = System.Windows.Visibility.Visible;
            
            UIEnabled = true;
            BuscarEnabled = true;

            PermitidoEditar = true;

            UIState = state;
            // SeguridadBusiness is created here, so searching, saving and user validation only
            // work after InitUI has run.
            SeguridadBusiness = new SeguridadBusiness(FachadaDatos, MensajesUsuario);
           
            return true;
        }

        /// <summary>
        /// Permite cargar algún recurso diferido. Como por ejemplo, los mensajes que están en base de datos.
        /// </summary>
        protected override void ObtenerTraerExecute(string param)
        {
            try
            {
            }
            catch (Exception ex)
            {
                 HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "ObtenerTraer", "SeguridadViewModel.ObtenerTraerExecute");
                RestaurarExecute();
            }
        }

        #endregion
        #endregion

        #region Miembros

        private BackgroundWorker _grabarBGWorker;

        #endregion

    }

}
