/*
 * Runs a WPF application whose startup shows a splash window through the static SplashWindowAsync
 * helper, using the title, version, start message and tips file path kept from the constructor.
 * CloseSplashWindow and AddMessage forward to that helper, so they act on the splash launched at
 * startup.
 */
using System.Windows;
using FENLARO.Comun.WPF.Extensions;


namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    public partial class App : Application
    {
        private string appTitle;
        private string appVersion;
        private string message;
        private string tipsFilePath;

        public App (string appTitle, string appVersion, string startMessage, string tipsFilePath)
        {
            this.appTitle = appTitle;
            this.appVersion = appVersion;
            this.message = startMessage;
            this.tipsFilePath = tipsFilePath;
        }
        protected override void OnStartup (StartupEventArgs args)
        {
            SplashWindowAsync.LaunchSplashWindow(appTitle, appVersion, message, tipsFilePath, true, true);
        }

        public void CloseSplashWindow (double fadeOutDurationSeconds)
        {
            SplashWindowAsync.CloseSplashWindow(fadeOutDurationSeconds);
        }

        public void AddMessage (string message)
        {
            SplashWindowAsync.AddMessage(message);
        }
    }
}
