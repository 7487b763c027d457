/*
 * Passes startup to UpdaterRunner.Launch together with a delegate that creates, initialises and
 * runs the WPF App. The App's Exit event stores its exit code, and Environment.Exit ends the
 * process with the final value.
 */
using System;

//--------------------------------------------------------------------------
// Añadidos manualmente
using System.Windows;
using Fenlaro.Comun.Delta.Updater;

//--------------------------------------------------------------------------

namespace FENLARO.Accidentes.AyudaDelta.Presentation
{
    public class Program
    {
        //--------------------------------------------------------------------------
        static int exitCode = 0;
        [STAThread]
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
        public static void Main(String[] args)
        {
            // The value returned by Launch replaces whatever the Exit handler stored in exitCode.
            exitCode = UpdaterRunner.Launch(args, () =>
            {
                var app = new App();
                app.InitializeComponent();
                app.Exit += ((sender, e) =>
                    {
                        exitCode = e.ApplicationExitCode;
                        app.Shutdown(exitCode);
                    });
                app.Run();
            });
            // The process ends with this code, so codes 1 and 2 from App can reach the caller only
            // if Launch returns them.
            Environment.Exit(exitCode);
        }
        //--------------------------------------------------------------------------
    }
}
