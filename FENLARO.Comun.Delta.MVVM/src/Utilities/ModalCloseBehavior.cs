/*
 * Attached bool property that removes the WS_SYSMENU bit from a WPF window's Win32 style, which
 * hides the close button and the system menu, and restores the bit when set back to false. A
 * change applies the style at once if the window already has a handle. Otherwise it waits for
 * SourceInitialized, which reads the property's current value again.
 */
namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Comportamiento adjunto que oculta el botón de cerrar (y el menú de sistema) de una ventana.
    /// </summary>
    public static class ModalCloseBehavior
    {
        #region Propiedad adjunta HideCloseButton

        public static readonly DependencyProperty HideCloseButtonProperty =
            DependencyProperty.RegisterAttached("HideCloseButton", typeof(bool), typeof(ModalCloseBehavior),
                new FrameworkPropertyMetadata(false, OnHideCloseButtonChanged));

        public static bool GetHideCloseButton(Window window)
        {
            return (bool)window.GetValue(HideCloseButtonProperty);
        }

        public static void SetHideCloseButton(Window window, bool value)
        {
            window.SetValue(HideCloseButtonProperty, value);
        }

        #endregion

        #region Métodos privados

        private static void OnHideCloseButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Window window = d as Window;
            // Set on anything other than a Window, the value is stored but has no effect.
            if (window == null)
            {
                return;
            }

            // Sin manejador de ventana todavía se espera a SourceInitialized.
            if (new WindowInteropHelper(window).Handle == IntPtr.Zero)
            {
                // Removing before adding keeps one subscription when the value changes several
                // times before the handle exists.
                window.SourceInitialized -= Window_SourceInitialized;
                window.SourceInitialized += Window_SourceInitialized;
            }
            else
            {
                AplicarEstilo(window);
            }
        }

        private static void Window_SourceInitialized(object sender, EventArgs e)
        {
            AplicarEstilo((Window)sender);
        }

        private static void AplicarEstilo(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            int estilo = GetWindowLong(hwnd, GWL_STYLE);
            // Clearing the bit hides the system menu and close button; setting it restores them,
            // so false undoes an earlier true.
            estilo = GetHideCloseButton(window) ? (estilo & ~WS_SYSMENU) : (estilo | WS_SYSMENU);
            SetWindowLong(hwnd, GWL_STYLE, estilo);
        }

        #endregion

        #region user32

        /// <summary>
        /// GWL_STYLE index shared by both user32 calls.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        #endregion
    }
}
