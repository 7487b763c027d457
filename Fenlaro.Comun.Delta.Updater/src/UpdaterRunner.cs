using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using Fenlaro.Comun.Delta.MVVM;
using FENLARO.Comun.WPF.Extensions;


namespace Fenlaro.Comun.Delta.Updater
{
    /// <summary>
    /// Arranque de la aplicación: abre el Splash de inicio (la aplicación le añade mensajes y lo cierra), lanza el
    /// UpdaterConsole para crear la base de datos cuando aún no existe y, si existe, ejecuta la aplicación.
    /// </summary>
    public static class UpdaterRunner
    {
        #region Constantes

        private const string MSG_INICIANDO_APLICACION = "Iniciando aplicación ...";
        private const string CONFIG_CONNSTRING = "ConnStringSqlCe";                    // cadena de conexión SQL CE; {0} = carpeta Data
        private const string CARPETA_DATOS = "Data";
        private const string UPDATER_CONSOLE = "Fenlaro.Comun.Delta.UpdaterConsole.exe";

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Arranca la aplicación. Si la base de datos no existe, la crea el UpdaterConsole (-ub:true), que vuelve a
        /// iniciar la aplicación con los mismos argumentos; esta instancia termina sin ejecutarla.
        /// </summary>
        /// <param name="args">Parámetros recibidos al iniciar la aplicación</param>
        /// <param name="runApp">Ejecución de la aplicación</param>
        /// <returns>0 si todo ha ido bien, 1 si se ha producido un error (ya mostrado al usuario)</returns>
        public static int Launch(string[] args, Action runApp)
        {
            string titulo = null;
            try
            {
                titulo = MVVMApplication.GetAppProduct();
                string version = MVVMApplication.GetAppVersion();

                if (StartupArguments.HaveToShowSplash(args))
                {
                    SplashWindowAsync.LaunchSplashWindow(titulo, version, MSG_INICIANDO_APLICACION, null, true, true);
                }

                if (!File.Exists(GetFicheroBaseDatos()))
                {
                    LanzarCreacionBaseDatos(args, titulo, version);
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    return 0;
                }

                runApp();
                return 0;
            }
            catch (Exception ex)
            {
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                TopMessageBox.ShowTopErrorMessageBox(ex.Message, titulo);
                return 1;
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Fichero de base de datos que nombra ConnStringSqlCe, con la carpeta Data de la aplicación (como App).
        /// </summary>
        private static string GetFicheroBaseDatos()
        {
            DbConnectionStringBuilder connString = new DbConnectionStringBuilder();
            connString.ConnectionString = String.Format(ConfigurationManager.AppSettings[CONFIG_CONNSTRING], AppDomain.CurrentDomain.BaseDirectory + CARPETA_DATOS);
            return (string)connString["Data Source"];
        }

        /// <summary>
        /// Lanza el UpdaterConsole, junto a la aplicación, para crear la base de datos y reiniciar la aplicación.
        /// </summary>
        private static void LanzarCreacionBaseDatos(string[] args, string titulo, string version)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UPDATER_CONSOLE));
            startInfo.ArgumentList.Add("-ue:" + Environment.ProcessPath);
            startInfo.ArgumentList.Add("-ut:" + titulo);
            startInfo.ArgumentList.Add("-uv:" + version);
            startInfo.ArgumentList.Add("-uc:" + Assembly.GetEntryAssembly().Location + TopMessageBox.PATTERN_CONFIG_FILE);
            startInfo.ArgumentList.Add("-un:");
            startInfo.ArgumentList.Add("-ub:true");
            foreach (string arg in args)
            {
                startInfo.ArgumentList.Add(arg);
            }
            Process.Start(startInfo).Dispose();
        }

        #endregion
    }
}
