namespace Fenlaro.Comun.Delta.MVVM.Dialogs
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using System.Windows;
   using System.Windows.Forms;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.Cancel.ViewModels;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.ViewModels;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Views;
   using Fenlaro.Comun.Delta.MVVM.Navigation;
   using Fenlaro.Comun.Delta.MVVM.ViewModel;
   using Unity;

   /// <summary>
   /// Clase DialogService
   /// Maestro de todas las ventanas MVVM
   /// </summary>
   public class DialogService : IDialogService
   {
      /// <summary>
      /// Almacena lista de vistas
      /// </summary>
      private HashSet<FrameworkElement> views;

      /// <summary>
      /// The cancel
      /// </summary>
      private Cancel.Views.Cancel cancel;

      /// <summary>
      /// The completed
      /// </summary>
      private CancelCallback completed;

      /// <summary>
      /// The group identifier
      /// </summary>
      private string groupId;

      /// <summary>
      /// The operation name
      /// </summary>
      private string operationName;

      /// <summary>
      /// The navigator
      /// </summary>
      private INavigator navigator;

      #region IsRegisteredView Attached
      /// <summary>
      /// Registradado IsRegistered como Dependency a la vista
      /// </summary>
      public static readonly DependencyProperty IsRegisteredViewProperty = DependencyProperty.RegisterAttached(
         "IsRegisteredView",
         typeof(bool),
         typeof(DialogService),
         new UIPropertyMetadata(IsRegisteredViewPropertyChanged));

      /// <summary>
      /// Administrar los TAGS del XML
      /// Obtiene los valor del Tag
      /// </summary>
      /// <param name="target">el objeto target.</param>
      /// <returns>
      ///   <br />
      /// </returns>
      public static bool GetIsRegisteredView(FrameworkElement target)
      {
         // Reads the attached flag that XAML sets to register a view with the dialog service.
         return (bool)target.GetValue(IsRegisteredViewProperty);
      }

      /// <summary>
      /// Administrar los TAGS del XML
      /// Establece el valor del TAG
      /// </summary>
      /// <param name="target">el objeto target.</param>
      /// <param name="value">el valor.</param>
      public static void SetIsRegisteredView(FrameworkElement target, bool value)
      {
         target.SetValue(IsRegisteredViewProperty, value);
      }

      /// <summary>
      /// Is Registered View Property Changed
      /// </summary>
      /// <param name="target">the target</param>
      /// <param name="e">the args</param>
      private static void IsRegisteredViewPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
      {
         // In the designer the service is not resolved from the container, so designer previews
         // neither register nor unregister anything.
         if (DesignerProperties.GetIsInDesignMode(target)) return;
         var element = target as FrameworkElement;
         if (element != null)
         {
            // Setting true registers the view and setting false unregisters it. A view not yet
            // inside a Window (the flag set in its own XAML) registers once it is loaded.
            var isRegistered = (bool)e.NewValue;
            if (isRegistered && !(element is Window) && Window.GetWindow(element) == null)
            {
               element.Loaded += RegisterWhenLoaded;
            }
            else if (isRegistered)
            {
               MVVMContainer.Current.Resolve<IDialogService>().Register(element);
            }
            else
            {
               element.Loaded -= RegisterWhenLoaded;
               MVVMContainer.Current.Resolve<IDialogService>().Unregister(element);
            }
         }
      }

      /// <summary>
      /// Registers, once, a view that was not yet inside a Window when its flag was set.
      /// </summary>
      /// <param name="sender">the view</param>
      /// <param name="e">the args</param>
      private static void RegisterWhenLoaded(object sender, RoutedEventArgs e)
      {
         var element = (FrameworkElement)sender;
         element.Loaded -= RegisterWhenLoaded;
         MVVMContainer.Current.Resolve<IDialogService>().Register(element);
      }
      #endregion

      /// <summary>
      /// Initializes a new instance of the <see cref="DialogService"/> class.
      /// </summary>
      /// <param name="navigator">the navigator</param>
      public DialogService(INavigator navigator)
      {
         this.views = new HashSet<FrameworkElement>();
         this.navigator = navigator;
      }

      #region IDialogManager Members
      /// <summary>
      /// Registradas the specified view.
      /// </summary>
      /// <param name="view">el view.</param>
      /// <exception cref="System.InvalidOperationException">La Vista no esta contenida en una Window.</exception>
      public void Register(FrameworkElement view)
      {
         // A Window registers itself; any other element resolves to its containing Window, so it
         // must already be inside one when registered.
         var owner = view as Window ?? Window.GetWindow(view);
         if (owner == null)
         {
            throw new InvalidOperationException("La Vista no esta contenida en una Window.");
         }

         // Each call adds another Closed handler, with no check for one already attached, so
         // registering twice on one window subscribes twice.
         owner.Closed += OwnerClosed;

         // A HashSet ignores a second Add of the same view, so the set holds each view at most
         // once.
         this.views.Add(view);
      }

      /// <summary>
      /// Deregistradas the specified view.
      /// </summary>
      /// <param name="view">el view.</param>
      public void Unregister(FrameworkElement view)
      {
         this.views.Remove(view);
      }

      /// <summary>
      /// Mostrar DialogForm
      /// </summary>
      /// <typeparam name="T">Tipo de vista</typeparam>
      /// <param name="viewModel">el viewModel</param>
      /// <returns>El resultado del dialogo.</returns>
      public bool? ShowDialog<T>(object viewModel) where T : Window
      {
         // T needs a public parameterless constructor, because Activator is called with an empty
         // argument array.
         var dialog = (Window)Activator.CreateInstance(typeof(T), new object[] { });

         // Throws ArgumentException when no view is registered, before the dialog is ever shown.
         dialog.Owner = this.FindOwnerWindow();
         dialog.DataContext = viewModel;

         return dialog.ShowDialog();
      }

      #region Show WPF Message

      /// <summary>
      /// Shows the dialog.
      /// </summary>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>
      /// El resultado del dialogo.
      /// </returns>
      private bool? ShowDialog(ViewModelBase viewModel)
      {
         var result = new WPFMessageBox.Views.WPFMessageBox(viewModel) { Owner = this.FindOwnerWindow() }.ShowDialog();
         return result;
      }

      /// <summary>
      /// Shows the dialog.
      /// </summary>
      /// <param name="viewModel">el viewModel.</param>
      /// <param name="ownerViewModel">el ownerViewModel.</param>
      /// <returns>
      /// El resultado del dialogo.
      /// </returns>
      private bool? ShowDialog(ViewModelBase viewModel, ViewModelBase ownerViewModel)
      {
         var result = new WPFMessageBox.Views.WPFMessageBox(viewModel) { Owner = this.FindOwnerWindow(ownerViewModel) }.ShowDialog();
         return result;
      }

      /// <summary>
      /// Shows the WPF message box.
      /// </summary>
      /// <param name="messageBoxText">el messageBoxText.</param>
      /// <param name="innerMessageBoxText">el innerMessageBoxText.</param>
      /// <param name="caption">la caption.</param>
      /// <param name="button">el button.</param>
      /// <param name="imagen">el imagen.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>
      /// El resultado del WPFMessageBox.
      /// </returns>
      public MessageBoxResult ShowWPFMessageBox(string messageBoxText, string innerMessageBoxText, string caption, WPFMessageBoxButtons button, WPFMessageBoxImage imagen, ViewModelBase viewModel)
      {
         // Resultado is read inside the using block, so the value is returned before the view
         // model is disposed.
         using (var viewModelMessageBox = new MessageBoxViewModel(caption, messageBoxText, innerMessageBoxText, button, imagen))
         {
            // Blocks until the message box closes. If it is closed without a button, Resultado
            // keeps its default of MessageBoxResult.None.
            this.ShowDialog(viewModelMessageBox, viewModel);

            return viewModelMessageBox.Resultado;
         }
      }
      #endregion

      #region Framework Dialogs

      /// <summary>
      /// Shows the open file dialog.
      /// </summary>
      /// <param name="openFileDialog">el openFileDialog.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>
      /// El resultado del DialogResult.
      /// </returns>
      public DialogResult ShowOpenFileDialog(IOpenFileDialog openFileDialog, ViewModelBase viewModel)
      {
         using (var fileDialog = new FrameworkDialogs.OpenFile.OpenFileDialog(openFileDialog))
         {
            // The WPF owner is wrapped as an IWin32Window so the Windows Forms picker can be modal
            // to it.
            var result = fileDialog.ShowDialog(new WindowWrapper(this.FindOwnerWindow(viewModel)));

            return result;
         }
      }

      /// <summary>
      /// Shows the save file dialog.
      /// </summary>
      /// <param name="saveFileDialog">el saveFileDialog.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>El resultado del DialogResult.</returns>
      public DialogResult ShowSaveFileDialog(ISaveFileDialog saveFileDialog, ViewModelBase viewModel)
      {
         using (var fileDialog = new FrameworkDialogs.SaveFile.SaveFileDialog(saveFileDialog))
         {
            var result = fileDialog.ShowDialog(new WindowWrapper(this.FindOwnerWindow(viewModel)));

            return result;
         }
      }

      /// <summary>
      /// Shows the folder browser dialog.
      /// </summary>
      /// <param name="folderBrowserDialog">el folderBrowserDialog.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>El resultado del DialogResult.</returns>
      public DialogResult ShowFolderBrowserDialog(IFolderBrowserDialog folderBrowserDialog, ViewModelBase viewModel)
      {
         using (var fileDialog = new FrameworkDialogs.FolderBrowse.FolderBrowserDialog(folderBrowserDialog))
         {
            var result = fileDialog.ShowDialog(new WindowWrapper(this.FindOwnerWindow(viewModel)));

            return result;
         }
      }
      #endregion

      #region Conviniences
      /// <summary>
      /// Conviniences the specified message box text.
      /// </summary>
      /// <param name="messageBoxText">el messageBoxText.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>El resultado.</returns>
      public MessageBoxResult ShowErrorMessageBox(string messageBoxText, ViewModelBase viewModel)
      {
         using (var viewModelMessageBox = new MessageBoxViewModel("Ventana de error", messageBoxText, string.Empty, WPFMessageBoxButtons.Cerrar, WPFMessageBoxImage.Error))
         {
            this.ShowDialog(viewModelMessageBox, viewModel);

            return viewModelMessageBox.Resultado;
         }
      }

      /// <summary>
      /// Conviniences the specified message box text.
      /// </summary>
      /// <param name="messageBoxText">el messageBoxText.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>El resultado.</returns>
      public MessageBoxResult ShowConfirmationMessageBox(string messageBoxText, ViewModelBase viewModel)
      {
         using (var viewModelMessageBox = new MessageBoxViewModel("Ventana de confirmación", messageBoxText, string.Empty, WPFMessageBoxButtons.SiNo, WPFMessageBoxImage.Confirmacion))
         {
            this.ShowDialog(viewModelMessageBox, viewModel);

            return viewModelMessageBox.Resultado;
         }
      }

      /// <summary>
      /// Conviniences the specified message box text.
      /// </summary>
      /// <param name="messageBoxText">el messageBoxText.</param>
      /// <param name="viewModel">el viewModel.</param>
      /// <returns>El resultado.</returns>
      public MessageBoxResult ShowInfoMessageBox(string messageBoxText, ViewModelBase viewModel)
      {
         using (var viewModelMessageBox = new MessageBoxViewModel("Ventana de información", messageBoxText, string.Empty, WPFMessageBoxButtons.Aceptar, WPFMessageBoxImage.Informacion))
         {
            this.ShowDialog(viewModelMessageBox, viewModel);

            return viewModelMessageBox.Resultado;
         }
      }
      #endregion

      #region SASP

      /// <summary>
      /// Muestra ventana de dialogo que se puede maximizar y mover el tamaño de ella
      /// </summary>
      /// <param name="viewModel">el viewModel</param>
      /// <param name="width">the width</param>
      /// <param name="minwidth">the min width</param>
      /// <param name="height">the height</param>
      /// <param name="minHeight">the min height</param>
      /// <param name="VisibleCloseButton">the visible close button</param>
      /// <returns>Return de dialogo</returns>
      public bool? ShowVentanaModal(ViewModelBase viewModel, int width, int minwidth, int height, int minHeight, bool VisibleCloseButton)
      {
         var viewModalMessageBox = new VentanaModal(viewModel, VisibleCloseButton) { Width = width, MinWidth = minwidth, Height = height, MinHeight = minHeight };
         // The owner is found before the modal window registers itself, so it is never its own
         // owner. Registered, a dialog opened later with this view model is placed over it. It
         // is unregistered by OwnerClosed when it closes.
         viewModalMessageBox.Owner = this.FindOwnerWindow();
         this.Register(viewModalMessageBox);
         return viewModalMessageBox.ShowDialog();
      }

      /// <summary>
      /// Muestra ventana de dialogo que se puede maximizar y mover el tamaño de ella
      /// </summary>
      /// <param name="viewModel">el viewModel</param>
      /// <returns>Return de dialogo</returns>
      public bool? ShowTraerDialog(ViewModelBase viewModel)
      {
         var viewModalMessageBox = new Traer(viewModel);
         // Same pattern as ShowVentanaModal: registering the window lets nested dialogs find it
         // through its view model.
         viewModalMessageBox.Owner = this.FindOwnerWindow();
         this.Register(viewModalMessageBox);
         return viewModalMessageBox.ShowDialog();
      }
      #endregion

      #region BarraProgreso
      /// <summary>
      /// Muestra cancel
      /// </summary>
      /// <param name="completed">el completed</param>
      /// <param name="groupId">la groupId</param>
      /// <param name="operationName">la operationName</param>
      /// <param name="viewModel">viewModel</param>
      public void ShowCancel(CancelCallback completed, string groupId, string operationName, ViewModelBase viewModel)
      {
         // Stored in fields so the cancel handler can pass them on later. Only one progress window
         // is tracked, and a second call overwrites these values.
         this.completed = completed;
         this.groupId = groupId;
         this.operationName = operationName;
         var cancelViewModel = new CancelViewModel();
         cancelViewModel.Cancel += this.cancelViewModel_Cancel;
         this.cancel = new Cancel.Views.Cancel();
         this.cancel.Owner = this.FindOwnerWindow(viewModel);
         this.cancel.DataContext = cancelViewModel;

         // Blocks the calling thread until the window closes, so the work must run elsewhere and
         // end with CloseCancel.
         this.cancel.ShowDialog();
      }

      /// <summary>
      /// Cancel view model complete de evnto cancel
      /// </summary>
      /// <param name="sender">the sender</param>
      /// <param name="e">the e</param>
      private void cancelViewModel_Cancel(object sender, EventArgs e)
      {
         // Does nothing when no callback was given, but the window stays open either way.
         if (this.completed != null)
         {
            this.completed(this.groupId, this.operationName);
         }
      }

      /// <summary>
      /// Cierra Cancel
      /// </summary>
      public void CloseCancel()
      {
         if (this.cancel != null)
         {
            // Marshals Close onto the window's dispatcher, so CloseCancel can be called from a
            // worker thread.
            this.cancel.Dispatcher.Invoke((Action)(() => { this.cancel.Close(); }));
         }
      }

      /// <summary>
      /// Muestras cursor de espera
      /// </summary>
      private void MouseCursorSet()
      {
         System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => { System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; }));
      }

      /// <summary>
      /// Muestras cursor predeterminado
      /// </summary>
      private void MouseCursorReset()
      {
         System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => { System.Windows.Input.Mouse.OverrideCursor = null; }));
      }
      #endregion

      /// <summary>
      /// Búsqueda los sendero superior
      /// </summary>
      /// <param name="viewModel">el viewModel recibido</param>
      /// <returns>
      /// La ventana propitaria.
      /// </returns>
      private Window FindOwnerWindow(object viewModel)
      {
         if (viewModel == null)
         {
            return this.FindOwnerWindow();
         }

         // SingleOrDefault throws if two registered views share the same DataContext. An unknown
         // view model falls back to the default owner.
         var view = this.views.SingleOrDefault(v => v.DataContext == viewModel);
         if (view == null)
         {
            return this.FindOwnerWindow();
         }

         return this.GetOwnerWindow(view);
      }

      /// <summary>
      /// Búsqueda los sendero superior
      /// </summary>
      /// <returns>
      /// La ventana propitaria.
      /// </returns>
      /// <exception cref="System.ArgumentException">No hay ninguna Vista registrada.</exception>
      private Window FindOwnerWindow()
      {
         // HashSet does not define which element comes first, so the default owner is whichever
         // registered view enumerates first.
         var view = this.views.FirstOrDefault();
         if (view == null)
         {
            throw new ArgumentException("No hay ninguna Vista registrada.");
         }

         return this.GetOwnerWindow(view);
      }

      /// <summary>
      /// Retorna el propietario de la ventana
      /// </summary>
      /// <param name="view">el view.</param>
      /// <returns>
      /// wl propietario de la ventana
      /// </returns>
      /// <exception cref="System.InvalidOperationException">La Vista no esta contenida en una Window.</exception>
      private Window GetOwnerWindow(FrameworkElement view)
      {
         var owner = view as Window ?? Window.GetWindow(view);
         if (owner == null)
         {
            throw new InvalidOperationException("La Vista no esta contenida en una Window.");
         }

         return owner;
      }

      /// <summary>
      /// Gets the owner
      /// </summary>
      /// <param name="sender">Sender object</param>
      /// <param name="e">the events arguments</param>
      private void OwnerClosed(object sender, EventArgs e)
      {
         var window = sender as Window;
         if (window != null)
         {
            // ToArray copies the matches first, because Unregister removes from the set being
            // enumerated. For a registered Window, GetWindow returns the window itself, so it is
            // removed here too.
            var ownerViews = this.views.Where(view => Window.GetWindow(view) == window).ToArray();
            foreach (var view in ownerViews)
            {
               this.Unregister(view);
            }
         }
      }
      #endregion
   }
}
