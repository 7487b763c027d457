using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{

    /// <summary>
    /// Se usa para hacer la navegacion en ventana principal MainWindow.xaml mediante el command, por eso no hay que pasarle mas cosas.
    /// </summary>
    public class LocatorViewModel
    {
        /// <summary>
        /// A single shared list of open screens for the whole application; the main window shows
        /// the last one added.
        /// </summary>
        private static readonly ObservableCollection<ViewModelBase> workspaces;
        public static ObservableCollection<ViewModelBase> Workspaces
        {
            get { return workspaces; }
        }

        static LocatorViewModel()
        {
            workspaces = new ObservableCollection<ViewModelBase>();
            workspaces.CollectionChanged += workspaces_CollectionChanged;
        }

        /// <summary>
        /// Moving a screen to the end brings it to the front. The handler is detached meanwhile so
        /// the Remove step does not dispose a screen that is added back straight away.
        /// </summary>
        public static void NavigateToWorkspace(ViewModelBase workspace)
        {
            workspaces.CollectionChanged -= workspaces_CollectionChanged;
            Workspaces.Remove(workspace);
            Workspaces.Add(workspace);
            workspaces.CollectionChanged += workspaces_CollectionChanged;
        }

        private static void workspaces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Se llama al dispose tanto en el editar como en la pantalla que llama al editar, y tambien en el grid de busqueda al abrir un hijo
            if (e.OldItems != null && e.OldItems.Count != 0 && e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ViewModelBase viewModel in e.OldItems)
                    viewModel.Dispose();
            }
        }
    }
}
