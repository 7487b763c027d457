namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs
{
   using System;
   using System.Windows;
   using System.Windows.Forms;
   using System.Windows.Interop;

   /// <summary>
   /// Envolver las classUI Control
   /// Clase WindowWrapper
   /// </summary>
   internal class WindowWrapper : System.Windows.Forms.IWin32Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="WindowWrapper"/> class.
      /// </summary>
      /// <param name="window">un window</param>
      public WindowWrapper(Window window)
      {
         // The handle is read once here. If the window has no native handle yet, Handle is
         // IntPtr.Zero.
         this.Handle = new WindowInteropHelper(window).Handle;
      }
      
      /// <summary>
      /// Gets Handle in IWin32Window
      /// </summary>
      public IntPtr Handle { get; private set; }
   }
}
