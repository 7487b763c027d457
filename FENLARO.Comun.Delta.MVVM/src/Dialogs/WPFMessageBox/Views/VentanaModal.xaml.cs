namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Views
{
   using System.Windows;
   using Fenlaro.Comun.Delta.MVVM.Utilities;
   using Fenlaro.Comun.Delta.MVVM.ViewModel;

   /// <summary>
   ///  Aplicacion Delta
   ///  Clase VentanaModal
   /// </summary>
   public partial class VentanaModal : Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="VentanaModal"/> class.
      /// </summary>
      /// <param name="viewModelBase">el viewModelBase.</param>
      /// <param name="VisibleCloseButton">el True lo muestra si es false no lo muestra nunca .</param>
      public VentanaModal(ViewModelBase viewModelBase, bool VisibleCloseButton)
      {
         this.InitializeComponent();

         this.DataContext = viewModelBase;
         // Hiding the close button also turns off resizing. When the flag is true, the XAML
         // settings are left as they are.
         if (!VisibleCloseButton)
         {
            ModalCloseBehavior.SetHideCloseButton(this, true);
            this.ResizeMode = ResizeMode.NoResize;
         }

         // The window closes when its view model raises RequestClose.
         viewModelBase.RequestClose += this.VentanaModal_RequestClose;
      }

      #region Metodos

      /// <summary>
      /// Cierra la Ventana
      /// </summary>
      /// <param name="obj">objeto</param>
      private void VentanaModal_RequestClose(ViewModelBase obj)
      {
         this.Close();
      }
      #endregion
   }
}
