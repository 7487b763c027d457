/*
 * Starts the WPF application. OnStartup runs in order: it deletes temporary files and old logs,
 * reads the product title, fills the shared container, processes the startup arguments and runs
 * the framework startup. It then checks that the Windows user has a name, shows the main window
 * and navigates to the default screen. InitUnityContainer must run before ValidationAccess,
 * because ValidationAccess resolves the data facade and the message catalogue from the container;
 * it then registers the SecurityProfile for later consumers. Exceptions from startup, the
 * dispatcher or the app domain all go to handleUnhandledException, which ends the app with code 1.
 * A failed access check ends it with code 2.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Unity;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.ViewModel;
using Fenlaro.Comun.Delta.MVVM.Navigation;
using Fenlaro.Comun.Delta.MVVM.Patrones;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using System.IO;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using System.Security.Principal;
using System.Configuration;
using FENLARO.Comun.WPF.Extensions;

namespace FENLARO.Accidentes.AyudaDelta.Presentation
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Used as the caption of every message box and passed to the exception policy. It is null
        /// until OnStartup reads the product name, so a failure while cleaning temporary files is
        /// reported without a title.
        /// </summary>
        private string appTitle;  // Service name to be used in try/catch events

        protected override void OnStartup(StartupEventArgs e)
        {
            // This handler is attached before the try block, so exceptions on non-UI threads also
            // reach handleUnhandledException during and after startup.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            try
            {
                this.LimpiarDirectoriosTemporales();

                this.appTitle = MVVMApplication.GetAppProduct();
                // Every Resolve further down depends on the registrations made here, so this call
                // must come before ValidationAccess and the message lookup.
                this.InitUnityContainer();
                MVVMApplication.ProcessStartupArguments(e);                

                base.OnStartup(e);
                MVVMApplication.Startup(this);

                SplashWindowAsync.AddMessage("Realizando comprobaciones de acceso ...");
                // A result of 0 grants access. A result of 1 shows message D0027 as an error and
                // any other non-zero value shows it as a warning. Both non-zero cases end with
                // exit code 2.
                int validationResult = this.ValidationAccess();
                if (validationResult != 0)
                {
                    // The splash window is closed first so it does not stay on screen together
                    // with the message box.
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                   
                    MensajesUsuario mensajesUsuario = MVVMContainer.Current.Resolve<MensajesUsuario>();
                    string message = mensajesUsuario.ObtenerMensajeFuncional("D0027");

                    if (validationResult == 1) MVVMApplication.ShowTopErrorMessageBox(message, this.appTitle);
                    else MVVMApplication.ShowTopWarningMessageBox(message, this.appTitle);

                    // Code 2 keeps a denied access apart from the code 1 of the error path.
                    // Because the code is not zero, Application_Exit skips ReleaseResources.
                    this.Shutdown(2);
                    // Shutdown does not stop this method. Without the return, the main window
                    // would still be built and shown.
                    return;
                }

                SplashWindowAsync.AddMessage("Redirigiendo a la ventana de consulta de Partes de Accidente...");
                PrincipalViewModel viewModel = MVVMContainer.Current.Resolve<PrincipalViewModel>();
                Principal main_window = new Principal(viewModel);

                // La ventana principal se muestra antes que la pantalla por defecto: es la dueña de los diálogos que ésta abra
                main_window.Topmost = true;
                main_window.Show();

                // Abrimos la pantalla por defecto
                Dictionary<string, Action> navigationActions = new Dictionary<string, Action>();
                // The dictionary maps a navigation name to the action that opens that screen; only
                // "Default" is offered here.
                navigationActions.Add("Default", viewModel.VerPantallaPorDefecto);
                MVVMApplication.NavigateToStartupWindow(navigationActions);

                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                // Topmost is cleared once the splash window is gone, so the main window stops
                // covering other windows.
                main_window.Topmost = false;
            }
            catch (Exception ex)
            {
                // Startup failures are reported and end the application with code 1.
                this.handleUnhandledException(ex);
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Resources are released only on a normal exit (code 0). The error path calls
            // ReleaseResourcesOnException itself, and a denied access (code 2) releases nothing.
            if (e.ApplicationExitCode == 0)
                MVVMApplication.ReleaseResources();
        }

        /// <summary>
        /// Inicializa la UnityContainer de la aplicación y define sus RegisterType, RegisterInstance y Interceptors.
        /// Se ejecuta en el arranque de la aplicación.
        /// </summary>
        private void InitUnityContainer()
        {
            #region DECLARACION DE VARIABLES DE CONEXION

            // The ConnStringSqlCe setting is a format string whose {0} receives the Data folder
            // under the executable's directory. For example, a base directory of C:\App\ yields
            // C:\App\Data.
            string ConnStringSqlCe = String.Format(ConfigurationManager.AppSettings["ConnStringSqlCe"].ToString(),
                String.Format(AppDomain.CurrentDomain.BaseDirectory + "Data"));
	    #endregion

            // A single SQL Server CE facade is built here and registered twice below, so every
            // consumer shares it.
            FachadaDatosRelacionalBase fachadaDatos = FachadaDatosRelacionalFactory.GetInstance(DatabaseTypes.SqlServerCe, ConnStringSqlCe, true);

            // The chain runs left to right, so each RegisterType call happens before the Resolve
            // in the next RegisterInstance. That resolved object is then stored as an instance, so
            // later lookups get the same Navigator and DialogService. The DialogService instance
            // is keyed by its concrete type, not by IDialogService.
            MVVMContainer.Current
                .RegisterInstance(typeof(Application),this)
                .AddNewExtension<EnterpriseLibraryCoreExtension>()
                .RegisterInstance<TaskScheduler>(TaskSchedulerSynchronizationContext.Current)
                .RegisterInstance<MensajesUsuario>(MensajesUsuario.Current)
                .RegisterType<INavigator,Navigator>().RegisterInstance<INavigator>(MVVMContainer.Current.Resolve<INavigator>())
                .RegisterType<IDialogService, DialogService>().RegisterInstance<DialogService>(MVVMContainer.Current.Resolve<DialogService>())
                .RegisterType<IOpenFileDialog, OpenFileDialogViewModel>()
                .RegisterType<ISaveFileDialog, SaveFileDialogViewModel>()
                .RegisterInstance<FachadaDatosRelacionalBase>(fachadaDatos)
                // La misma fachada, con el nombre que piden las dependencias [Dependency(ClaveDatos.Relacional)]
                .RegisterInstance<FachadaDatosRelacionalBase>(ClaveDatos.Relacional, fachadaDatos);
        }

        /// <summary>
        /// Validar Acceso Controlado a la Aplicación
        /// </summary>
        private int ValidationAccess()
        {
            // Access is granted (0) unless an empty identity is found below.
            int toReturn = 0;

            // Instanciamos accesos a datos generales
            SecurityProfile securityProfile = new SecurityProfile(MVVMContainer.Current.Resolve<FachadaDatosRelacionalBase>(), MVVMContainer.Current.Resolve<MensajesUsuario>());
            string[] partesNombre = WindowsIdentity.GetCurrent().Name.Split('\\');
            // The full name is kept when it has no backslash or nothing follows the backslash. For
            // example, "user" stays "user" and "DOMAIN\" stays "DOMAIN\".
            securityProfile.identidad = partesNombre.Length < 2 || String.IsNullOrEmpty(partesNombre[1]) ? WindowsIdentity.GetCurrent().Name : partesNombre[1];
            // Returning here means no SecurityProfile is registered when the identity is empty.
            if (String.IsNullOrEmpty(securityProfile.identidad)) return 1;

            // Registramos la variable en el Contenedor para que todos puedan acceder a sus datos
            MVVMContainer.Current.RegisterInstance<SecurityProfile>(securityProfile);

            return toReturn;
        }

        /// <summary>
        /// Limpia los directorios de temporales de la apliación (carpeta de temporales y *.log antiguos)
        /// </summary>
        private void LimpiarDirectoriosTemporales()
        {
            DirectoryInfo directoryInfo = null;

            #region Limpiamos Carpeta temporales
            // Only files at the top of this folder are deleted; subfolders stay. A file that
            // cannot be deleted is skipped and the loop goes on.
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\Accidentes.AyudaDelta\"))
            {
                directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Accidentes.AyudaDelta\");
                foreach (FileInfo file in directoryInfo.GetFiles())
                {
                    try { file.Delete(); }
                    catch
                    {
                        // No hacemos nada porque puede estar abierto algún archivo
                    }
                }
            }
            #endregion

            #region Limpiamos carpeta de LOG
            directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            foreach (FileInfo file in directoryInfo.GetFiles("*.log"))
            {
                try
                {
                     // Log names are expected as name.part_yyyyMMdd.log. The date is taken from
                     // the second dot-separated piece, then from its second underscore-separated
                     // piece. A log dated today is kept and any other date is deleted. A name
                     // without that shape throws inside the try, so the file is left alone.
                     if (!file.Name.Split('.')[1].Split('_')[1].Equals(DateTime.Now.ToString("yyyyMMdd"))) file.Delete();
                }
                catch
                {
                    // No hacemos nada porque puede estar abierto algún archivo
                }
            }
            #endregion

        }
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops WPF's default crash dialog;
            // handleUnhandledException then shuts the app down anyway.
            e.Handled = true;
            this.handleUnhandledException(e.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            this.handleUnhandledException((Exception)e.ExceptionObject);
        }

        private void handleUnhandledException(Exception exception)
        {
            // The splash window is closed first so the error message is visible.
            SplashWindowAsync.CloseSplashWindowWithNoFadeout();
            try
            {
                try
                {
                    // The ExceptionManager comes from the EnterpriseLibraryCoreExtension added in
                    // InitUnityContainer. If the failure happened before that registration, or the
                    // policy is missing, this call throws and the inner catch shows the full
                    // exception text instead.
                    MVVMApplication.HandleException(
                            MVVMContainer.Current.Resolve<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(),
                            MVVMContainer.Current.Resolve<MensajesUsuario>(),
                            exception,
                            "Accidentes.AyudaDelta.Presentation Policy",
                            this.appTitle,
                            "D0001",
                            "Error inesperado",
                            exception.Message);

                    MVVMApplication.ReleaseResourcesOnException();
                }
                catch
                {
                    // If the exception policy is not declared or some other error ocurrs logging the exception, we show the complete exception and terminate the application
                    string message = "Ha ocurrido un error inesperado en la aplicación." + Environment.NewLine + exception.ToString();
                    MVVMApplication.ShowTopErrorMessageBox(message, this.appTitle);
                }
            }
            finally
            {
                // The finally block ends the application with code 1 whether the exception was
                // reported through the policy or through the fallback message box.
                this.Shutdown(1);
            }
        }

    }
}
