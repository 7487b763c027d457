/*
 * Hosts the application's workspaces as panes of an Infragistics XamDockManager, with the window
 * bound to the view model it receives. The active pane's view model is copied into
 * PrincipalViewModel.PaneActivo. The view model must confirm before a pane closes, and closed
 * workspaces, or workspaces that ask to close, are removed from LocatorViewModel.Workspaces.
 * Closing the window also goes through the view model: Window_Closing cancels the attempt and runs
 * CloseCommand, and Principal_RequestClose then either lifts that cancel or closes the window
 * again as confirmed.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using Infragistics.Windows.DockManager;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Fenlaro.Comun.Delta.MVVM.Navigation;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.ViewModel;

namespace FENLARO.Accidentes.AyudaDelta.Presentation
{
    /// <summary>
    /// Lógica de interacción para Principal.xaml
    /// </summary>
    public partial class Principal : Window
    {
        /// <summary>
        /// Keeps the Closing arguments so Principal_RequestClose can undo the cancel while
        /// Window_Closing is still on the stack.
        /// </summary>
        private System.ComponentModel.CancelEventArgs cancelClosingEventArgs;

        /// <summary>
        /// isCloseConfirmed lets a confirmed Close pass through Window_Closing. closeFromClosing is
        /// true only while Window_Closing runs CloseCommand, which tells Principal_RequestClose
        /// that it was raised from inside that handler.
        /// </summary>
        private bool isCloseConfirmed = false, closeFromClosing = false;

        public Principal(ViewModelBase viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // The main view model's RequestClose is what finally closes or releases the window.
            viewModel.RequestClose += new Action<ViewModelBase>(Principal_RequestClose);
            xamDockManager.ActivePaneChanged += new RoutedPropertyChangedEventHandler<ContentPane>(xamDockManager_ActivePaneChanged);
            xamDockManager.AddHandler(ContentPane.ClosingEvent, new EventHandler<PaneClosingEventArgs>(xamDockManager_PaneClosing));
            xamDockManager.AddHandler(ContentPane.ClosedEvent, new EventHandler<PaneClosedEventArgs>(xamDockManager_PaneClosed));
            LocatorViewModel.Workspaces.CollectionChanged += Workspaces_CollectionChanged;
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
                    // The pane's DataContext, which is its workspace view model, becomes the
                    // active pane of the main view model.
                    viewmodel.PaneActivo = view;
                }
            }
        }

        /// <summary>
        /// Antes de cerrar una pestaña se pide confirmación; si se cancela, la pestaña sigue abierta.
        /// </summary>
        void xamDockManager_PaneClosing(object sender, PaneClosingEventArgs e)
        {
            ViewModelBase workspace = ((FrameworkElement)e.OriginalSource).DataContext as ViewModelBase;
            PrincipalViewModel viewmodel = DataContext as PrincipalViewModel;
            if (workspace == null || viewmodel == null) return;

            // ConfirmarCerrarWorkspaceCommand must set CancelClose before it returns, because the
            // flag is read on the very next line to decide whether the pane stays open.
            viewmodel.ConfirmarCerrarWorkspaceCommand.Execute(workspace);
            e.Cancel = viewmodel.CancelClose;
        }

        /// <summary>
        /// La pestaña cerrada se quita de los workspaces abiertos.
        /// </summary>
        void xamDockManager_PaneClosed(object sender, PaneClosedEventArgs e)
        {
            ViewModelBase workspace = ((FrameworkElement)e.OriginalSource).DataContext as ViewModelBase;
            if (workspace != null)
                LocatorViewModel.Workspaces.Remove(workspace);
        }

        /// <summary>
        /// Cada workspace abierto puede pedir su cierre (RequestClose): se atiende mientras está abierto.
        /// </summary>
        void Workspaces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace carries both old and new items, so handlers are detached from outgoing
            // workspaces and attached to incoming ones. This keeps each workspace subscribed only
            // while it is in the collection.
            if (e.OldItems != null)
                foreach (ViewModelBase workspace in e.OldItems)
                    workspace.RequestClose -= Workspace_RequestClose;
            if (e.NewItems != null)
                foreach (ViewModelBase workspace in e.NewItems)
                    workspace.RequestClose += Workspace_RequestClose;
        }

        void Workspace_RequestClose(ViewModelBase workspace)
        {
            LocatorViewModel.Workspaces.Remove(workspace);
        }

        private void MostrarVersionDeAplicacionEnElTitulo()
        {
            System.String usuario = Environment.UserDomainName;
            // The version is shown in the title only when the user's domain name is exactly
            // DESARROLLO.
            if (usuario == "DESARROLLO") this.Title = String.Format("{0} [{1}]", MVVMApplication.GetAppProduct(), MVVMApplication.GetAppVersion());
            else this.Title = MVVMApplication.GetAppProduct();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only an active, unconfirmed window is stopped here. For example, a user close first
            // cancels the event, then runs CloseCommand; if the view model raises RequestClose
            // synchronously, the stored arguments are un-cancelled and the window closes.
            if (!this.isCloseConfirmed && this.IsActive)
            {
                e.Cancel = true;
                this.closeFromClosing = true;
                this.cancelClosingEventArgs = e;

                ((DataContext as ViewModelBase)).CloseCommand.Execute(null);
            }

            // The flag is reset after CloseCommand returns, so a RequestClose raised later takes
            // the other branch and calls Close with isCloseConfirmed already set.
            this.closeFromClosing = false;
        }

        private void Principal_RequestClose(ViewModelBase obj)
        {
            if (!closeFromClosing)
            {
                this.isCloseConfirmed = true;
                // This Close raises Window_Closing again, and isCloseConfirmed lets it through.
                this.Close();
                return;
            }

            this.cancelClosingEventArgs.Cancel = false;
        }
    }
}
