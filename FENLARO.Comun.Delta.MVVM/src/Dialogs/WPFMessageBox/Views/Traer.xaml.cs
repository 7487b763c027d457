namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Views
{
   using System.Windows;
   using Fenlaro.Comun.Delta.MVVM.ViewModel;

   /// <summary>
   /// Aplicacion Delta
   /// Clase Traer
   /// </summary>
   public partial class Traer : Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="Traer"/> class.
      /// </summary>
      /// <param name="viewModelBase">el viewModelBase.</param>
      public Traer(ViewModelBase viewModelBase)
      {
         this.InitializeComponent();

         this.DataContext = viewModelBase;

         // The view model's RequestClose closes this window, so the view model decides when the
         // dialog ends.
         viewModelBase.RequestClose += this.Traer_RequestClose;
      }

      #region Metodos
      /// <summary>
      /// Cierra la Ventana
      /// </summary>
      /// <param name="obj">objeto</param>
      private void Traer_RequestClose(ViewModelBase obj)
      {
         this.Close();
      }
      #endregion
   }
}
