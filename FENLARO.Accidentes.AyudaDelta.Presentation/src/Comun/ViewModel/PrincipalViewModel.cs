/*
 * Main-window view model: it builds the option, utility and help menus from the user's security
 * profile, opens screens as tabs or modal windows, and asks for confirmation before a tab or the
 * application closes. The constructor registers the operation codes on the security profile. The
 * menus are built lazily, on first access to their properties, from OperacionPermitida checks on
 * that profile. Most screen actions resolve a view model from MVVMContainer and call
 * InitUI(UIState.Consulta); on success the view model is added to LocatorViewModel.Workspaces or
 * shown with ShowVentanaModal. Exceptions in these paths are passed to HandleException with the
 * same policy name and message code "D0001".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Fenlaro.Comun.Delta.MVVM.Commands;

using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using System.Diagnostics.CodeAnalysis;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Presentation.Parametros.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Seguridad.ViewModel;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Comun.ViewModel
{

    public class PrincipalViewModel : ViewModelBase
    {
        Application application = null;
        /// <summary>
        /// Profile that decides which menu entries exist and which screen VerPantallaPorDefecto
        /// opens. The menu builders and VerPantallaPorDefecto read it, so it must be set before any
        /// menu property is read.
        /// </summary>
        SecurityProfile securityProfile = null;
        readonly IOpenFileDialog openFileDialog;

        /// <summary>
        /// Elementos que aparecerán en el menú Opcion.
        /// </summary>
        private static ReadOnlyCollection<MenuViewModel> menuOpciones = null;
        /// <summary>
        /// Static like menuOpciones, so one built list is shared by every instance of this class
        /// for the life of the process.
        /// </summary>
        private static ReadOnlyCollection<MenuViewModel> menuUtilidades = null;
        private static ReadOnlyCollection<MenuViewModel> menuAyudas = null;

        /// <summary>
        /// Permite asociar la acción de ver ayuda a un elemento.
        /// </summary>
        private RelayCommandGeneric<object> mostrarAyudaCommand;

        /// <summary>
        /// Comando invocado para confirmar el cierre de una ventana en pantalla [al pulsar en el botón X de la ventana].
        /// </summary>
        private RelayCommandGeneric<ViewModelBase> confirmarCerrarWorkspaceCommand;


        /// <summary>
        /// Asociación de opciones de menú con ayudas a la aplicación.
        /// </summary>
        private readonly Dictionary<string, string> ayudasViewModel = new Dictionary<string, string>();

        #region Constructor

        /// <summary>
        /// Crea una nueva instancia de la clase <see cref="PrincipalViewModel"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged. 
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public PrincipalViewModel(Application application, IDialogService dialogService,
            IOpenFileDialog openFileDialog, ExceptionManager exceptionManager,
            MensajesUsuario mensajesUsuario, SecurityProfile _securityProfile)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            DisplayName = Properties.Resources.ConsultaParteAccidenteViewModel_DescripcionPantalla;

            // Must not be null: the next statement dereferences it, and so do every menu builder
            // and VerPantallaPorDefecto.
            securityProfile = _securityProfile;

            //Añadimos las operaciones que necesitamos para validar el ROL
            securityProfile.AgregarActualizar(new string[] { "ADMU", "GEST", "CONFP", "BORR" });

            this.application = application;
            this.openFileDialog = openFileDialog;


        }

        #endregion

        #region Menú

        /// <summary>
        /// Crea la colección de elementos de menú.
        /// </summary>
        /// <returns>La colección de elementos.</returns>
        List<MenuViewModel> createMenuOpciones()
        {
            // The counter advances only for entries that are actually added, so the visible
            // numbers stay consecutive when permissions hide entries. The leading underscore makes
            // the digit the WPF access key. With GEST and CONFP the entries are numbered 1 to 4.
            // With CONFP only, Seguridad becomes "_1.- …" and Parametros becomes "_2.- …".
            int i = 1;
            List<MenuViewModel> mnu = new List<MenuViewModel>();

            // GEST controls both query screens together; one cannot appear without the other.
            if (securityProfile.OperacionPermitida("GEST"))
            {
                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_PartesAccidentes),
                    new RelayCommand(VerConsultaParteAccidentes)));

                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_PartesAccidentesSB),
                    new RelayCommand(VerConsultaParteSB)));
            }

            // Added with no operation check, so this menu always holds at least this entry.
            mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_Seguridad),
                   new RelayCommand(VerSeguridad)));

            // CONFP only adds the parameters entry. It also makes ParametrosViewModel the default
            // screen when GEST is absent.
            if (securityProfile.OperacionPermitida("CONFP"))
            {
                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_Parametros),
                    new RelayCommand(VerParametros)));
            }  

            return mnu;
        }

        /// <summary>
        /// Crea la colección de elementos de menú.
        /// </summary>
        /// <returns>La colección de elementos.</returns>
        List<MenuViewModel> createMenuUtilidades()
        {
            // This list can be empty when the profile allows neither BORR nor GEST.
            int i = 1;
            List<MenuViewModel> mnu = new List<MenuViewModel>();
            // Checked first, so when it is allowed the delete entry always takes number 1.
            if (securityProfile.OperacionPermitida("BORR"))
            {
                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_BorrarPartes),
                   new RelayCommand(VerBorrarPartes)));
            }

            // GEST adds four entries. They are numbered 1 to 4 without BORR, or 2 to 5 with it.
            if (securityProfile.OperacionPermitida("GEST"))
            {
                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_UnificarRemesa),
                   new RelayCommand(VerUnificarRemesa)));

                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_ImportarFicherosPAT),
                    new RelayCommand(VerImportarPAT)));

                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_ImportarFicherosRSB),
                    new RelayCommand(VerImportarRSB)));

                mnu.Add(new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_ImportarFicherosCSV),
                    new RelayCommand(VerImportarCSV)));
            }
           
            return mnu;
        }

        /// <summary>
        /// Crea la colección de elementos de menú.
        /// </summary>
        /// <returns>La colección de elementos.</returns>
        List<MenuViewModel> createMenuAyudas()
        {
            // A single fixed entry that does not depend on the profile, always numbered 1.
            int i = 1;
            List<MenuViewModel> mnu = new List<MenuViewModel>()
            {
                new MenuViewModel(string.Format("_{0}.- {1}", i++, Properties.Resources.PrincipalViewModel_MenuItem_DeclaracionLegal),
                     new RelayCommand(VerTextoLegal))
            };
            return mnu;
        }


        /// <summary>
        /// Asocia ficheros de ayuda a opciones de menú.
        /// </summary>
        /// <param name="pane">ViewModel principal que está asociada a la opción de menú.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void mostrarAyudaExecute(object pane)
        {
            try
            {
                // A pane that is not a ViewModelBase throws InvalidCastException, which the catch
                // below handles. A null pane passes the cast and is skipped by the null test.
                ViewModelBase viewModel = (ViewModelBase)pane;
                if (viewModel != null)
                {
                    // The lookup key is the simple runtime type name, not the full name. Two view
                    // models with the same class name in different namespaces would therefore
                    // share one help entry.
                    string viewModelName = viewModel.GetType().Name;
                    // View models without an entry are ignored silently. For a matching one, the
                    // stored string is given to the shell with UseShellExecute, so it opens with
                    // whatever program the system associates with it.
                    if (ayudasViewModel.ContainsKey(viewModelName))
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(ayudasViewModel[viewModelName]) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                // The first element describes the user action and the second names the method.
                // Every handler in this class passes the pair with the same policy name and code
                // "D0001".
                string[] parametros = { "Mostrar ayuda", "PrincipalViewModel.mostrarAyudaExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        #endregion Menú


        #region Cerrar ventana principal | Command + tratamiento

        /// <summary>
        /// Comprueba si existen workspaces abiertos y cierra la aplicación.
        /// </summary>
        /// <exception cref="ValidacionException"/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Close()
        {
            //Mostramos un mensaje de confirmación antes de expirar la sesión del usuario
            try
            {
                // Message "D0544" is the confirmation text. Reading it is inside the try, so a
                // failure to load it is handled like any other error.
                string message = MensajesUsuario.ObtenerMensajeFuncional("D0544");

                // Only a Yes answer reaches base.Close; any other answer leaves the application
                // open.
                if (ShowConfirmationMessageBox(message) == MessageBoxResult.Yes)
                    base.Close();
            }
            catch (Exception ex)
            {
                string[] parametros = { "Cerrar aplicación", "PrincipalViewModel.Close" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }


        /// <summary>
        /// Mostramos un mensaje de confirmación antes de expirar la sesión del usuario
        /// </summary>
        /// <param name="viewModel">Workspace que se quiere cerrar (se previene de detener procesos en segundo plano).</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void confirmarCerrarWorkspaceExecute(ViewModelBase viewModel)
        {
            //Mostramos un mensaje de confirmación antes de expirar la sesión del usuario
            try
            {
                // Only tabs in Edicion or Consulta state ask the user. Tabs in any other state
                // close without a question.
                if (viewModel.UIState == UIState.Edicion || viewModel.UIState == UIState.Consulta)
                {
                    string message = MensajesUsuario.ObtenerMensajeFuncional("D0543");

                    // The answer is returned through the CancelClose property because the command
                    // has no return value. No sets it to true to keep the tab open, and any other
                    // answer sets it to false.
                    if (ShowConfirmationMessageBox(message) == MessageBoxResult.No)
                        CancelClose = true;
                    else
                        CancelClose = false;
                }
                else
                    CancelClose = false;
            }
            catch (Exception ex)
            {
                // If an exception occurs, CancelClose keeps the value it had before this call.
                string[] parametros = { "Cerrar pestaña", "PrincipalViewModel.confirmarCerrarWorkspaceExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        #endregion Cerrar ventana principal


        #region Propiedades

        /// <summary>
        /// Static pass-through to LocatorViewModel.Workspaces, the same collection the screen
        /// actions add to, so a binding here sees every opened tab.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<ViewModelBase> Workspaces
        {
            get
            {
                return LocatorViewModel.Workspaces;
            }
        }


        /// <summary>
        /// Indica si se cancela el cierre de la pestaña.
        /// </summary>
        bool cancelClose = false;
        /// <summary>
        /// The setter raises PropertyChanged even when the value does not change, so each
        /// confirmation produces a notification.
        /// </summary>
        public bool CancelClose
        {
            get
            {
                return cancelClose;
            }
            set
            {
                cancelClose = value;
                RaisePropertyChanged("CancelClose");
            }
        }

        object paneactivo;
        /// <summary>
        /// The pane that currently has focus. VerParametros reads it to decide whether it must move
        /// focus to the open parameters tab.
        /// </summary>
        public object PaneActivo
        {
            get
            {
                return paneactivo;
            }
            set
            {
                // The == here is a reference comparison on object, so assigning the same instance
                // again raises no notification.
                if (value == paneactivo)
                    return;

                paneactivo = value;
                RaisePropertyChanged("PaneActivo");
            }
        }

        #endregion Propiedades


        #region Menú principal

        /// <summary>
        /// Obtiene los elementos del menú principal.
        /// </summary>
        public ReadOnlyCollection<MenuViewModel> MenuOpciones
        {
            get
            {
                // Built on first access only. Because the field is static, later instances or a
                // different profile reuse the first result and never rebuild it.
                if (menuOpciones == null)
                {
                    List<MenuViewModel> itemsOpciones = createMenuOpciones();
                    menuOpciones = new ReadOnlyCollection<MenuViewModel>(itemsOpciones);
                }
                return menuOpciones;
            }
        }

        /// <summary>
        /// Obtiene los elementos del menú principal.
        /// </summary>
        public ReadOnlyCollection<MenuViewModel> MenuUtilidades
        {
            get
            {
                // Same caching as MenuOpciones; an empty list is cached too.
                if (menuUtilidades == null)
                {
                    List<MenuViewModel> itemsUtilidades = createMenuUtilidades();
                    menuUtilidades = new ReadOnlyCollection<MenuViewModel>(itemsUtilidades);
                }
                return menuUtilidades;
            }
        }

        /// <summary>
        /// Obtiene los elementos del menú principal.
        /// </summary>
        public ReadOnlyCollection<MenuViewModel> MenuAyudas
        {
            get
            {
                // Same caching; this menu's content never depends on the profile.
                if (menuAyudas == null)
                {
                    List<MenuViewModel> itemsAyudas = createMenuAyudas();
                    menuAyudas = new ReadOnlyCollection<MenuViewModel>(itemsAyudas);
                }
                return menuAyudas;
            }
        }


        /// <summary>
        /// Abre una ventana por defecto en función de los permisos del perfil del usuario
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerPantallaPorDefecto()
        {
            try
            {
                // Permissions are checked in the order GEST, CONFP, BORR, ADMU, and only the first
                // granted one opens a screen. A profile with CONFP and BORR gets only
                // ParametrosViewModel. A profile with none of the four gets nothing. If InitUI
                // returns false here, nothing is added and no message is shown, unlike the menu
                // actions.
                if (securityProfile.OperacionPermitida("GEST"))
                {
                    var vm = MVVMContainer.Current.Resolve<ConsultaParteAccidenteViewModel>();
                    var res = vm.InitUI(UIState.Consulta);
                    if (res)
                        LocatorViewModel.Workspaces.Add(vm);
                }
                else if (securityProfile.OperacionPermitida("CONFP"))
                {
                    var vm = MVVMContainer.Current.Resolve<ParametrosViewModel>();
                    var res = vm.InitUI(UIState.Consulta);
                    if (res)
                        LocatorViewModel.Workspaces.Add(vm);
                }
                else if (securityProfile.OperacionPermitida("BORR"))
                {
                    // Opened here as a tab, whereas VerBorrarPartes shows the same view model in a
                    // modal window.
                    var vm = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.EliminarPartes.ViewModel.EliminarPartesViewModel>();
                    var res = vm.InitUI(UIState.Consulta);
                    if (res)
                        LocatorViewModel.Workspaces.Add(vm);
                }
                else if (securityProfile.OperacionPermitida("ADMU"))
                {
                    var vm = MVVMContainer.Current.Resolve<SeguridadViewModel>();
                    var res = vm.InitUI(UIState.Consulta);
                    if (res)
                        LocatorViewModel.Workspaces.Add(vm);
                }
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver pantalla por defecto", "PrincipalViewModel.VerPantallaPorDefecto" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Resolves and initialises ConsultaRelacionSBViewModel and adds it as a tab. There is no
        /// check for an open one, so each call can add another tab of the same kind.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerConsultaParteSB()
        {
            try
            {
                var consultaRelacionSBVm = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel.ConsultaRelacionSBViewModel>();
                var res = consultaRelacionSBVm.InitUI(UIState.Consulta);
                // If InitUI returns false, message "D0027" is shown and nothing is added to
                // Workspaces.
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    LocatorViewModel.Workspaces.Add(consultaRelacionSBVm);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Consulta Parte Accidente Sin Baja", "PrincipalViewModel.VerConsultaParteSB" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Muestra la pantalla de Consulta Parte Accidente
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerConsultaParteAccidentes()
        {
            try
            {
                // Same pattern as VerConsultaParteSB. This is the screen VerImportarPAT and
                // VerImportarCSV try to reuse when it is already open.
                var consultaParteAccidenteVm = MVVMContainer.Current.Resolve<ConsultaParteAccidenteViewModel>();
                var res = consultaParteAccidenteVm.InitUI(UIState.Consulta);
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    LocatorViewModel.Workspaces.Add(consultaParteAccidenteVm);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Consulta Parte Accidentes", "PrincipalViewModel.VerConsultaParteAccidentes" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }


        /// <summary>
        /// Muestra la pantalla de Seguridad
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerSeguridad()
        {
            try
            {
                // Reached from the menu entry that is always present, so any user can try to open
                // it. InitUI decides the result.
                var seguridadVm = MVVMContainer.Current.Resolve<SeguridadViewModel>();
                var res = seguridadVm.InitUI(UIState.Consulta);
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    LocatorViewModel.Workspaces.Add(seguridadVm);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Seguridades", "PrincipalViewModel.VerSeguridad" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Muestra la pantalla de mantenimiento de parámetros de la aplicación
        /// </summary>
        public void VerParametros()
        {
            // Comprueba si hay abierto algun Viewmodel de Parametros
            if (LocatorViewModel.Workspaces.Where(vm => vm is ParametrosViewModel).FirstOrDefault() != null)
            {
                // Si no tiene foco, navega a ese Workspace
                if (!(PaneActivo is ParametrosViewModel))
                    LocatorViewModel.NavigateToWorkspace(LocatorViewModel.Workspaces.Where(vm => vm is ParametrosViewModel).First());
            }
            else
            {
                // Reached only when no ParametrosViewModel tab exists, so this method keeps at
                // most one parameters tab. The lookup and navigation above run outside this try
                // block.
                try
                {
                    var parametrosVm = MVVMContainer.Current.Resolve<ParametrosViewModel>();
                    var res = parametrosVm.InitUI(UIState.Consulta);
                    if (res == false)
                        ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                    else
                        LocatorViewModel.Workspaces.Add(parametrosVm);
                }
                catch (Exception ex)
                {
                    string[] parametros = { "Ver Parámetros", "PrincipalViewModel.VerParametros" };
                    HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
                }
            }
        }

        /// <summary>
        /// Muestra la pantalla de Borrar partes
        /// </summary>
        public void VerBorrarPartes()
        {
            try
            {
                // Shown in a modal window instead of a tab, so it never enters Workspaces. The
                // size arguments differ from the other modal screens.
                var borrarPartesViewModel = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.EliminarPartes.ViewModel.EliminarPartesViewModel>();
                var res = borrarPartesViewModel.InitUI(UIState.Consulta);
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    ShowVentanaModal(borrarPartesViewModel, 600, 600, 235, 235, true);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Unificar Remesa", "PrincipalViewModel.VerBorrarPartes" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Muestra la pantalla de Unificar remesas
        /// </summary>
        public void VerUnificarRemesa()
        {
            try
            {
                // Also modal, and never added to Workspaces.
                var unificarremesaViewModel = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.UnificarRemesa.ViewModel.UnificarRemesaViewModel>();
                var res = unificarremesaViewModel.InitUI(UIState.Consulta);
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    ShowVentanaModal(unificarremesaViewModel, 600, 600, 400, 400, true);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Unificar Remesa", "PrincipalViewModel.VerUnificarRemesa" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Lanza la importación de ficheros PAT
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerImportarPAT()
        {

            try
            {
                // Reuses the first open query tab when one exists. Otherwise a new view model is
                // resolved and initialised, but the result of InitUI is ignored and the view model
                // is not added to Workspaces, so the import runs without a tab opening.
                var consultaParteAccidenteViewModel = LocatorViewModel.Workspaces.Where(vm => vm is ConsultaParteAccidenteViewModel).FirstOrDefault() as ConsultaParteAccidenteViewModel;
                if (consultaParteAccidenteViewModel == null)
                {
                    consultaParteAccidenteViewModel = MVVMContainer.Current.Resolve<ConsultaParteAccidenteViewModel>();
                    consultaParteAccidenteViewModel.InitUI(UIState.Consulta);
                }

                // Runs on whichever instance was found or created above.
                consultaParteAccidenteViewModel.ImportarPat();
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Importar PAT", "PrincipalViewModel.VerImportarPAT" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Lanza la importación de ficheros RSB
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerImportarRSB()
        {

            try
            {
                // Same reuse-or-create pattern as VerImportarPAT, applied to
                // ConsultaRelacionSBViewModel.
                var consultaRelacionSBViewModel = LocatorViewModel.Workspaces.Where(vm => vm is FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel.ConsultaRelacionSBViewModel).FirstOrDefault() as FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel.ConsultaRelacionSBViewModel;
                if (consultaRelacionSBViewModel == null)
                {
                    consultaRelacionSBViewModel = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel.ConsultaRelacionSBViewModel>();
                    consultaRelacionSBViewModel.InitUI(UIState.Consulta);
                }

                consultaRelacionSBViewModel.ImportarRSB();
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Importar RSB", "PrincipalViewModel.VerImportarRSB" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        /// <summary>
        /// Lanza la importación de ficheros CSV
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerImportarCSV()
        {

            try
            {
                // Shares the same ConsultaParteAccidenteViewModel lookup as VerImportarPAT; only
                // the import method called differs.
                var consultaParteAccidenteViewModel = LocatorViewModel.Workspaces.Where(vm => vm is ConsultaParteAccidenteViewModel).FirstOrDefault() as ConsultaParteAccidenteViewModel;
                if (consultaParteAccidenteViewModel == null)
                {
                    consultaParteAccidenteViewModel = MVVMContainer.Current.Resolve<ConsultaParteAccidenteViewModel>();
                    consultaParteAccidenteViewModel.InitUI(UIState.Consulta);
                }

                consultaParteAccidenteViewModel.ImportarCSV();
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Importar CSV", "PrincipalViewModel.VerImportarCSV" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }


        /// <summary>
        /// Muestra la pantalla de la declaración legal
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void VerTextoLegal()
        {
            try
            {
                // Shown modally with the same size arguments as the remittance screen.
                var textolegalViewModel = MVVMContainer.Current.Resolve<FENLARO.Accidentes.AyudaDelta.Presentation.Ayudas.ViewModel.TextoLegalViewModel>();
                var res = textolegalViewModel.InitUI(UIState.Consulta);
                if (res == false)
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("D0027"));

                else
                    ShowVentanaModal(textolegalViewModel, 600, 600, 400, 400, true);
            }
            catch (Exception ex)
            {
                string[] parametros = { "Ver Unificar Remesa", "PrincipalViewModel.VerTextoLegal" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parametros);
            }
        }

        #endregion Menú principal


        #region IPrincipal
        /// <summary>
        /// Obtiene la <see cref="ICommand"/> que obtiene la ayuda de un elemento.
        /// </summary>
        public ICommand MostrarAyudaCommand
        {
            get
            {
                // Created on the first get and then reused, so every binding shares one command
                // instance per view model.
                if (mostrarAyudaCommand == null)
                    mostrarAyudaCommand = new RelayCommandGeneric<object>(mostrarAyudaExecute);
                return mostrarAyudaCommand;
            }
        }

        public ICommand ConfirmarCerrarWorkspaceCommand
        {
            get
            {
                // The parameter is typed as ViewModelBase: the view model of the tab being closed
                // must arrive as the command parameter for confirmarCerrarWorkspaceExecute to read
                // its UIState.
                if (confirmarCerrarWorkspaceCommand == null)
                    confirmarCerrarWorkspaceCommand = new RelayCommandGeneric<ViewModelBase>(confirmarCerrarWorkspaceExecute);
                return confirmarCerrarWorkspaceCommand;
            }
        }

        #endregion IPrincipal
    }
}
