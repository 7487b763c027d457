using System;

using System.Runtime.InteropServices;


namespace Fenlaro.Comun.Delta.Updater
{
    /// <summary>
    /// Message boxes are shown through user32 with no owner window and with topmost and
    /// system-modal flags, so they stay above every other window.
    /// </summary>
    public class TopMessageBox
    {
        // Atributos de los tipos de mensaje del MessageBox
        private const uint MB_ICON_ERROR = 0x00000010;
        private const uint MB_ICONQUESTION = 0x00000020;
        private const uint MB_ICONEXCLAMATION = 0x00000030;
        private const uint MB_YESNO = 0x00000004;
        internal const string PATTERN_CONFIG_FILE = ".config";

        [DllImport("User32.dll")]
        public static extern int MessageBox(IntPtr hWnd, string lpText, string lpCaption, uint uType);
        [DllImport("user32.Dll")]
        public static extern int MessageBoxEx(IntPtr hWnd, string lpText, string lpCaption, uint uType, ushort wLanguageId);

        /// <summary>
        /// Error and warning boxes only have an OK button, so the result is discarded.
        /// </summary>
        private static void ShowTopMessageBox(string message, string title, uint icon)
        {
            // 0x00001000 indica MB_SYSTEMMODAL, 0x00040000 indica MB_TOPMOST (parámetro uType), el mensaje queda por encima de las demás ventanas
            TopMessageBox.MessageBox(IntPtr.Zero, message, title, icon | 0x00040000u | 0x00001000u);
        }

        /// <summary>
        /// Always adds MB_YESNO and passes language 0 to MessageBoxEx, and returns the id of the
        /// button pressed.
        /// </summary>
        private static int ShowTopMessageBoxEx(string message, string title, uint icon)
        {
            // 0x00001000 indica MB_SYSTEMMODAL, 0x00040000 indica MB_TOPMOST (parámetro uType), el mensaje queda por encima de las demás ventanas
            return TopMessageBox.MessageBoxEx(IntPtr.Zero, message, title, icon | MB_YESNO | 0x00040000u | 0x00001000u, 0);
        }

        internal static void ShowTopErrorMessageBox(string message, string title)
        {
            ShowTopMessageBox(message, title, MB_ICON_ERROR);
        }

        internal static void ShowTopWarningMessageBox(string message, string title)
        {
            ShowTopMessageBox(message, title, MB_ICONEXCLAMATION);            
        }

        /// <summary>
        /// Returns the MessageBoxEx result so the caller can tell Yes from No.
        /// </summary>
        internal static int ShowTopQuestionMessageBox(string message, string title)
        {
            return ShowTopMessageBoxEx(message, title, MB_ICONQUESTION);
        }
    }
}
