// Stand-in (stubs/Infragistics): gestor de paneles sobre un TabControl de WPF
// (sustituye a Infragistics.Windows.DockManager.XamDockManager y ContentPane).
namespace Infragistics.Windows.DockManager
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Gestor de paneles: cada elemento (o ContentPane) es una pestaña; el panel activo es la pestaña seleccionada.
    /// Un elemento añadido o movido pasa a ser el activo. Con ItemsSource, el DataContext de cada panel es su elemento.
    /// </summary>
    public class XamDockManager : TabControl
    {
        #region Eventos enrutados

        public static readonly RoutedEvent ActivePaneChangedEvent =
            EventManager.RegisterRoutedEvent("ActivePaneChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<ContentPane>), typeof(XamDockManager));

        /// <summary>
        /// Cambia el panel activo.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<ContentPane> ActivePaneChanged
        {
            add { AddHandler(ActivePaneChangedEvent, value); }
            remove { RemoveHandler(ActivePaneChangedEvent, value); }
        }

        #endregion

        #region Campos

        private ContentPane activePane;

        #endregion

        #region Propiedades

        /// <summary>
        /// Panel activo (null si no hay ninguno).
        /// </summary>
        public ContentPane ActivePane
        {
            get { return activePane; }
        }

        #endregion

        #region Métodos protegidos

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContentPane();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ContentPane;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Move) && e.NewItems != null && e.NewItems.Count > 0)
            {
                SelectedItem = e.NewItems[e.NewItems.Count - 1];
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ActualizarPanelActivo(true);
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// El panel activo es el contenedor del elemento seleccionado; si aún no se ha generado (elemento recién añadido),
        /// se vuelve a mirar cuando termina la carga.
        /// </summary>
        private void ActualizarPanelActivo(bool reintentar)
        {
            ContentPane nuevo = SelectedItem == null ? null : (SelectedItem as ContentPane ?? ItemContainerGenerator.ContainerFromItem(SelectedItem) as ContentPane);
            if (nuevo == null && SelectedItem != null && reintentar)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => ActualizarPanelActivo(false)));
                return;
            }

            ContentPane anterior = activePane;
            activePane = nuevo;
            if (anterior != activePane)
            {
                RaiseEvent(new RoutedPropertyChangedEventArgs<ContentPane>(anterior, activePane, ActivePaneChangedEvent));
            }
        }

        #endregion
    }

    /// <summary>
    /// Panel (pestaña) del gestor. El comando ContentPaneCommands.Close, desde el propio panel o su cabecera,
    /// lanza Closing (cancelable) y Closed; un panel añadido directamente a Items se quita, y uno generado
    /// desde ItemsSource lo quita quien atiende Closed quitando su elemento de la colección.
    /// </summary>
    public class ContentPane : TabItem
    {
        #region Eventos enrutados

        public static readonly RoutedEvent ClosingEvent =
            EventManager.RegisterRoutedEvent("Closing", RoutingStrategy.Bubble, typeof(EventHandler<PaneClosingEventArgs>), typeof(ContentPane));

        public static readonly RoutedEvent ClosedEvent =
            EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(EventHandler<PaneClosedEventArgs>), typeof(ContentPane));

        #endregion

        #region Constructores

        public ContentPane()
        {
            CommandBindings.Add(new CommandBinding(ContentPaneCommands.Close, (s, e) => { ExecuteClose(); e.Handled = true; }));
            InputBindings.Add(new KeyBinding(ContentPaneCommands.Close, Key.F4, ModifierKeys.Control));
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Cierra el panel si nadie lo cancela en Closing.
        /// </summary>
        private void ExecuteClose()
        {
            PaneClosingEventArgs cerrando = new PaneClosingEventArgs(ClosingEvent, this);
            RaiseEvent(cerrando);
            if (cerrando.Cancel)
            {
                return;
            }

            // Closed se lanza antes de quitar el panel, para que llegue al gestor.
            XamDockManager gestor = ItemsControl.ItemsControlFromItemContainer(this) as XamDockManager;
            RaiseEvent(new PaneClosedEventArgs(ClosedEvent, this));
            if (gestor != null && gestor.ItemsSource == null)
            {
                gestor.Items.Remove(this);
            }
        }

        #endregion
    }

    /// <summary>
    /// Comandos de los paneles.
    /// </summary>
    public static class ContentPaneCommands
    {
        public static readonly RoutedUICommand Close = new RoutedUICommand(
            Resources.Customizer.GetString("ClosePaneMenuItem", "Cerrar"), "Close", typeof(ContentPaneCommands));
    }

    public class PaneClosingEventArgs : RoutedEventArgs
    {
        internal PaneClosingEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }

    public class PaneClosedEventArgs : RoutedEventArgs
    {
        internal PaneClosedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
