using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using Infragistics.Windows.DockManager;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Partes;
using Fenlaro.Comun.Delta.MVVM.Navigation;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.ViewModel;

namespace FENLARO.Accidentes.AyudaDelta.Presentation
{
    /// <summary>
    /// Lógica de interacción para Principal.xaml
    /// </summary>
    public partial class Principal : Window
    {
        private System.ComponentModel.CancelEventArgs cancelClosingEventArgs;

        private bool isCloseConfirmed = false, closeFromClosing = false;

        public Principal(ViewModelBase viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestClose += new Action<ViewModelBase>(Principal_RequestClose);
            xamDockManager.ActivePaneChanged += new RoutedPropertyChangedEventHandler<ContentPane>(xamDockManager_ActivePaneChanged);
            MostrarVersionDeAplicacionEnElTitulo();
        }

        void xamDockManager_ActivePaneChanged(object sender, RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            if (xamDockManager.ActivePane != null)
            {
                if (xamDockManager.ActivePane.DataContext != null)
                {
                    object view = xamDockManager.ActivePane.DataContext;
                    PrincipalViewModel viewmodel = DataContext as PrincipalViewModel;
                    viewmodel.PaneActivo = (object)view;
                }
            }
        }

        private void MostrarVersionDeAplicacionEnElTitulo()
        {
            System.String usuario = Environment.UserDomainName;
            if (usuario == "DESARROLLO") this.Title = String.Format("{0} [{1}]", MVVMApplication.GetAppProduct(), MVVMApplication.GetAppVersion());
            else this.Title = MVVMApplication.GetAppProduct();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.isCloseConfirmed && this.IsActive)
            {
                e.Cancel = true;
                this.closeFromClosing = true;
                this.cancelClosingEventArgs = e;

                ((DataContext as ViewModelBase)).CloseCommand.Execute(null);
            }

            this.closeFromClosing = false;
        }

        private void Principal_RequestClose(ViewModelBase obj)
        {
            if (!closeFromClosing)
            {
                this.isCloseConfirmed = true;
                this.Close();
                return;
            }

            this.cancelClosingEventArgs.Cancel = false;
        }
    }
}
