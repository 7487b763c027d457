using System.Windows;




namespace Fenlaro.Comun.Delta.MVVM.Dialogs.Cancel.Views
{
    /// <summary>
    /// Interaction logic for Cancel.xaml
    /// </summary>
    public partial class Cancel : Window
    {

        /// <summary>
        /// No logic here; the button binds CancelCommand from the DataContext.
        /// </summary>
        public Cancel()
        {
            InitializeComponent();
        }
    }
}
