/*
 * Shows a splash image embedded in this assembly and later closes it, optionally with a fade-out;
 * static fields hold the single splash window and whether it was closed.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Security.Permissions;

namespace Fenlaro.Comun.Delta.MVVM
{
    public class SplashScreen
    {
        private static System.Windows.SplashScreen splash = null;
        private static bool isSplashScreenClosed = false;

        [EnvironmentPermission(SecurityAction.LinkDemand)]
        public static void LaunchSplashScreen()
        {
            splash = new System.Windows.SplashScreen(Assembly.GetAssembly(typeof(SplashScreen)), "splash_screen.png");
            // Passing false disables auto-close, so the image stays until one of the Close methods
            // runs.
            splash.Show(false);
            isSplashScreenClosed = false;
        }

        [EnvironmentPermission(SecurityAction.LinkDemand)]
        public static void CloseSplashScreenWithNoFadeOutEffect()
        {
            CloseSplashScreen(new TimeSpan(0));
        }

        [EnvironmentPermission(SecurityAction.LinkDemand)]
        public static void CloseSplashScreen(TimeSpan fadeOutDuration)
        {
            if ((!isSplashScreenClosed) && (null != splash))
            {
                // Set before closing so repeat calls, or a close before any launch, do nothing; a
                // new launch resets it.
                isSplashScreenClosed = true;
                splash.Close(fadeOutDuration);
                
            }
        }
    }
}
