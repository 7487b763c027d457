namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Views
{
   using System.Windows;
   using Fenlaro.Comun.Delta.MVVM.ViewModel;

   /// <summary>
   /// Aplicacion Delta
   /// Clase WPFMessageBox
   /// </summary>
   public partial class WPFMessageBox : Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="WPFMessageBox"/> class.
      /// </summary>
      /// <param name="viewModelBase">el viewModelBase.</param>
      public WPFMessageBox(ViewModelBase viewModelBase)
      {
         this.InitializeComponent();

         this.DataContext = viewModelBase;

         // Closing happens through the view model's RequestClose. The button commands raise it
         // after storing Resultado.
         viewModelBase.RequestClose += this.WPFMessageBox_RequestClose;
      }

      /// <summary>
      /// Cierra la Ventana
      /// </summary>
      /// <param name="obj">objeto</param>
      private void WPFMessageBox_RequestClose(ViewModelBase obj)
      {
         this.Close();
      }
   }
}
