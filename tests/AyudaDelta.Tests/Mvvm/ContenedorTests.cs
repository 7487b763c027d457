/*
 * Registers the application services once in the process-wide MVVMContainer and checks how they
 * resolve. The navigator, exception manager and user messages resolve to shared instances, while
 * each save-file dialog is new. Both tests go through ContenedorRegistrado, so whichever runs
 * first does the registration and the other reuses it. The second test resolves the exception
 * manager and handles an exception with the default policy, then finds it in today's log file.
 */
using System;
using System.IO;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.Navigation;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Unity;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using Xunit;

namespace AyudaDelta.Tests.Mvvm
{
    /// <summary>
    /// Contenedor de la aplicación, registrado como lo hace App.InitUnityContainer (la parte sin WPF).
    /// </summary>
    public class ContenedorTests
    {
        #region Campos

        /// <summary>
        /// The lock serializes tests that call in parallel.
        /// </summary>
        private static readonly object bloqueo = new object();
        /// <summary>
        /// The flag keeps registration to the first call into the shared container.
        /// </summary>
        private static bool registrado;

        #endregion

        #region Métodos privados

        private static IUnityContainer ContenedorRegistrado()
        {
            lock (bloqueo)
            {
                if (!registrado)
                {
                    // INavigator is first registered as a type and resolved once, and that
                    // instance is then registered, so later resolves return the same navigator.
                    // The file dialogs stay as type registrations, which Unity resolves to a new
                    // instance each time.
                    MVVMContainer.Current
                        .AddNewExtension<EnterpriseLibraryCoreExtension>()
                        .RegisterInstance<MensajesUsuario>(MensajesUsuario.Current)
                        .RegisterType<INavigator, Navigator>().RegisterInstance<INavigator>(MVVMContainer.Current.Resolve<INavigator>())
                        .RegisterType<IOpenFileDialog, OpenFileDialogViewModel>()
                        .RegisterType<ISaveFileDialog, SaveFileDialogViewModel>();
                    registrado = true;
                }

                return MVVMContainer.Current;
            }
        }

        #endregion

        #region Pruebas

        [Fact]
        public void Contenedor_UnaInstanciaCompartidaPorServicio()
        {
            IUnityContainer contenedor = ContenedorRegistrado();

            Assert.Same(contenedor, MVVMContainer.Current);
            Assert.Same(contenedor.Resolve<INavigator>(), contenedor.Resolve<INavigator>());
            Assert.Same(contenedor.Resolve<ExceptionManager>(), contenedor.Resolve<ExceptionManager>());
            Assert.Same(contenedor.Resolve<MensajesUsuario>(), MensajesUsuario.Current);
            // Cada pantalla recibe su propio diálogo de fichero.
            Assert.NotSame(contenedor.Resolve<ISaveFileDialog>(), contenedor.Resolve<ISaveFileDialog>());
        }

        /// <summary>
        /// La política por defecto de la configuración es la que usan las pantallas; registra el error en el log
        /// del día y no pide relanzarlo (si lo pidiera, cada error tratado cerraría la aplicación).
        /// </summary>
        [Fact]
        public void PoliticaPorDefecto_RegistraYNoRelanza()
        {
            ExceptionManager manager = ContenedorRegistrado().Resolve<ExceptionManager>();
            string politica = MVVMApplication.GetDefaultPolicyName();
            // The name carries today's date, yyyyMMdd, so it is the file the assertion below
            // expects the policy to write to on this day.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("Accidentes.AyudaDelta_{0:yyyyMMdd}.log", DateTime.Now));
            // A fresh GUID makes the check find this exception's entry and not an earlier one in
            // the same day's log.
            string marca = Guid.NewGuid().ToString();

            Assert.Equal("Accidentes.AyudaDelta.Presentation Policy", politica);
            // HandleException returning false means the policy does not ask the caller to rethrow.
            Assert.False(manager.HandleException(new InvalidOperationException(marca), politica));
            Assert.Contains(marca, File.ReadAllText(log));
        }

        #endregion
    }
}
