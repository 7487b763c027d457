namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.ViewModels
{
   using System;
   using System.Windows;
   using System.Windows.Input;
   using System.Windows.Media;
   using System.Windows.Media.Imaging;
   using Fenlaro.Comun.Delta.MVVM.Commands;
   using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
   using Fenlaro.Comun.Delta.MVVM.ViewModel;

   /// <summary>
   /// Clase MessageBoxViewModel
   /// ViewModel para la cajas de mensaje agregables a cualquier ventana
   /// </summary>
   public class MessageBoxViewModel : ViewModelBase
   {
      #region Private fields
      /// <summary>
      /// mensaje a mostrar en el message box
      /// </summary>
      private string message;

      /// <summary>
      /// resultado recibido en el message box
      /// </summary>
      private MessageBoxResult resultado;

      /// <summary>
      /// mensajes adicionales de detalle a mostrar
      /// </summary>
      private string innerMessageDetails;

      /// <summary>
      /// Visibilidad del boton si
      /// </summary>
      private Visibility sinoVisibility;

      /// <summary>
      /// Visibilidad del boton cancelar
      /// </summary>
      private Visibility cancelarVisibility;

      /// <summary>
      /// Visibilidad del boton aceptar
      /// </summary>
      private Visibility aceptarVisibility;

      /// <summary>
      /// Visibilidad del boton cerrar
      /// </summary>
      private Visibility cerrarVisibility;

      /// <summary>
      /// Visivilidad del textBox Detalle
      /// </summary>
      private Visibility showDetails;

      /// <summary>
      /// Comando del boton Si
      /// </summary>
      private ICommand siCommand;

      /// <summary>
      /// Comando del boton No
      /// </summary>
      private ICommand noCommand;

      /// <summary>
      /// Comando del boton Cancelar
      /// </summary>
      private ICommand cancelarCommand;

      /// <summary>
      /// Comando del boton Cerrar
      /// </summary>
      private ICommand cerrarCommand;

      /// <summary>
      /// Comando del boton Aceptar
      /// </summary>
      private ICommand aceptarCommand;

      /// <summary>
      /// Origen de la imagen del MessageBox
      /// </summary>
      private ImageSource image;

      /// <summary>
      /// Origen del icono del MessageBox
      /// </summary>
      private BitmapFrame icon;
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets Message text
      /// </summary>
      public string Message
      {
         // Setters compare before assigning, so no change notification is raised when the value is
         // unchanged.
         get
         {
            return this.message;
         }

         set
         {
            if (this.message != value)
            {
               this.message = value;
               this.RaisePropertyChanged("Message");
            }
         }
      }

      /// <summary>
      /// Gets or sets resultado
      /// </summary>
      public MessageBoxResult Resultado
      {
         get
         {
            return this.resultado;
         }

         // This setter raises no change notification. The button handlers also write the field
         // directly.
         set
         {
            if (this.resultado != value)
            {
               this.resultado = value;
            }
         }
      }

      /// <summary>
      /// Gets or sets el mensaje de los detalles
      /// </summary>
      public string InnerMessageDetails
      {
         get
         {
            return this.innerMessageDetails;
         }

         set
         {
            if (this.innerMessageDetails != value)
            {
               this.innerMessageDetails = value;
               this.RaisePropertyChanged("InnerMessageDetails");
            }
         }
      }

      /// <summary>
      /// Gets or sets las Imagen
      /// </summary>
      public ImageSource Image
      {
         get
         {
            return this.image;
         }

         // Image and Icon raise a change notification on every set, even when the value is the
         // same.
         set
         {
            this.image = value;
            this.RaisePropertyChanged("Image");
         }
      }

      /// <summary>
      /// Gets or sets el Icono
      /// </summary>
      public BitmapFrame Icon
      {
         get
         {
            return this.icon;
         }

         set
         {
            this.icon = value;
            this.RaisePropertyChanged("Icon");
         }
      }

      #region Visibilidad de los Botones
      /// <summary>
      /// Gets or sets la visibilidad de boton SI
      /// </summary>
      public Visibility SiNoVisibility
      {
         get
         {
            return this.sinoVisibility;
         }

         set
         {
            if (this.sinoVisibility != value)
            {
               this.sinoVisibility = value;
               this.RaisePropertyChanged("SiNoVisibility");
            }
         }
      }

      /// <summary>
      /// Gets or sets la visibilidad de boton Cancelar
      /// </summary>
      public Visibility CancelarVisibility
      {
         get
         {
            return this.cancelarVisibility;
         }

         set
         {
            if (this.cancelarVisibility != value)
            {
               this.cancelarVisibility = value;
               this.RaisePropertyChanged("CancelarVisibility");
            }
         }
      }

      /// <summary>
      /// Gets or sets la visibilidad de boton Aceptar
      /// </summary>
      public Visibility AceptarVisibility
      {
         get
         {
            return this.aceptarVisibility;
         }

         set
         {
            if (this.aceptarVisibility != value)
            {
               this.aceptarVisibility = value;
               this.RaisePropertyChanged("AceptarVisibility");
            }
         }
      }

      /// <summary>
      /// Gets or sets la visibilidad de boton Cerrar
      /// </summary>
      public Visibility CerrarVisibility
      {
         get
         {
            return this.cerrarVisibility;
         }

         set
         {
            if (this.cerrarVisibility != value)
            {
               this.cerrarVisibility = value;
               this.RaisePropertyChanged("CerrarVisibility");
            }
         }
      }

      /// <summary>
      /// Gets or sets ShowDetails
      /// </summary>
      public Visibility ShowDetails
      {
         get
         {
            return this.showDetails;
         }

         set
         {
            if (this.showDetails != value)
            {
               this.showDetails = value;
               this.RaisePropertyChanged("ShowDetails");
            }
         }
      }
      #endregion
      #endregion

      #region Commands
      /// <summary>
      /// Gets comando del boton SI
      /// </summary>
      public ICommand SiCommand
      {
         // Each command is created on first read and cached, so every binding gets the same
         // instance.
         get
         {
            if (this.siCommand == null)
            {
               this.siCommand = new RelayCommand(this.siCommandExecute);
            }

            return this.siCommand;
         }
      }

      /// <summary>
      /// Gets comando del boton No
      /// </summary>
      public ICommand NoCommand
      {
         get
         {
            if (this.noCommand == null)
            {
               this.noCommand = new RelayCommand(this.noCommandExecute);
            }

            return this.noCommand;
         }
      }

      /// <summary>
      /// Gets comando del boton Cancelar
      /// </summary>
      public ICommand CancelarCommand
      {
         get
         {
            if (this.cancelarCommand == null)
            {
               this.cancelarCommand = new RelayCommand(this.cancelarCommandExecute);
            }

            return this.cancelarCommand;
         }
      }

      /// <summary>
      /// Gets comando del boton Cerrar
      /// </summary>
      public ICommand CerrarCommand
      {
         get
         {
            if (this.cerrarCommand == null)
            {
               this.cerrarCommand = new RelayCommand(this.cerrarCommandExecute);
            }

            return this.cerrarCommand;
         }
      }

      /// <summary>
      /// Gets comando del boton Aceptar
      /// </summary>
      public ICommand AceptarCommand
      {
         get
         {
            if (this.aceptarCommand == null)
            {
               this.aceptarCommand = new RelayCommand(this.aceptarCommandExecute);
            }

            return this.aceptarCommand;
         }
      }
      #endregion

      /// <summary>
      /// URI de la imagen
      /// </summary>
      private const string uriBase = "pack://application:,,,/FENLARO.Comun.Delta.MVVM;component/Resources/Images";

      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="MessageBoxViewModel"/> class.
      /// Constructor del MessageBoxViewModel
      /// </summary>
      /// <param name="title">Titulo de la caja de mensaje</param>
      /// <param name="message">Mensaje de la caja de mensaje</param>
      /// <param name="innerMessage">Mensajes adicionales para mostrar</param>
      /// <param name="buttonOption">Opciones de los botones</param>
      /// <param name="image">El tipo de icono en el mensaje</param>
      public MessageBoxViewModel(string title, string message, string innerMessage, WPFMessageBoxButtons buttonOption, WPFMessageBoxImage image)
      : base(null, null, null)
      {
         // InnerMessageDetails must be set before setButtonVisibility, because that method reads
         // it to decide ShowDetails.
         this.DisplayName = title;
         this.Message = message;
         this.InnerMessageDetails = innerMessage;
         this.setButtonVisibility(buttonOption);
         this.setImageSource(image);
         this.setIcon();
      }
      #endregion

      #region Metodos
      /// <summary>
      /// Metodo Comando del boton Si
      /// </summary>
      private void siCommandExecute()
      {
         // The result is stored before the close request, so the caller reads it after ShowDialog
         // returns.
         this.resultado = MessageBoxResult.Yes;
         this.CloseCommand.Execute(null);
      }

      /// <summary>
      /// Metodo Comando del boton No
      /// </summary>
      private void noCommandExecute()
      {
         this.resultado = MessageBoxResult.No;
         this.CloseCommand.Execute(null);
      }

      /// <summary>
      /// Metodo Comando del boton Cancelar
      /// </summary>
      private void cancelarCommandExecute()
      {
         this.resultado = MessageBoxResult.Cancel;
         this.CloseCommand.Execute(null);
      }

      /// <summary>
      /// Metodo Comando del boton Cerrar
      /// </summary>
      private void cerrarCommandExecute()
      {
         // Cerrar gives None, the same value as closing the window without pressing any button.
         this.resultado = MessageBoxResult.None;
         this.CloseCommand.Execute(null);
      }

      /// <summary>
      /// Metodo Comando del boton Aceptar
      /// </summary>
      private void aceptarCommandExecute()
      {
         this.resultado = MessageBoxResult.OK;
         this.CloseCommand.Execute(null);
      }

      /// <summary>
      /// Cambio la visibilidad de los botones dependiendo del caso
      /// </summary>
      /// <param name="buttonOption">Opciones de botones a mostrar</param>
      private void setButtonVisibility(WPFMessageBoxButtons buttonOption)
      {
         // Visibility fields start at Visible, the enum default, so each case only collapses the
         // buttons it hides. For example, SiNo collapses three flags and leaves Si and No visible
         // through the single SiNoVisibility flag.
         switch (buttonOption)
         {
            case WPFMessageBoxButtons.SiNo:
               AceptarVisibility = CancelarVisibility = CerrarVisibility = Visibility.Collapsed;
               break;
            case WPFMessageBoxButtons.SiNoCancelar:
               AceptarVisibility = CerrarVisibility = Visibility.Collapsed;
               break;
            case WPFMessageBoxButtons.Cerrar:
               SiNoVisibility = CancelarVisibility = AceptarVisibility = Visibility.Collapsed;
               break;
            case WPFMessageBoxButtons.Aceptar:
               SiNoVisibility = CancelarVisibility = CerrarVisibility = Visibility.Collapsed;
               break;
            case WPFMessageBoxButtons.AceptarCerrar:
               SiNoVisibility = CancelarVisibility = Visibility.Collapsed;
               break;
            // Unlisted options collapse everything except Cerrar, so only the close button
            // remains.
            default:
               AceptarVisibility = CancelarVisibility = SiNoVisibility = Visibility.Collapsed;
               break;
         }

         // Null and empty details both hide the detail box. Any other text, even whitespace, shows
         // it.
         if (string.IsNullOrEmpty(this.InnerMessageDetails))
         {
            this.ShowDetails = Visibility.Collapsed;
         }
         else
         {
            this.ShowDetails = Visibility.Visible;
         }
      }

      /// <summary>
      /// Cambio la imagen del mensaje en los casos pedidos
      /// </summary>
      /// <param name="image">imagen a cargar en el mensaje</param>
      private void setImageSource(WPFMessageBoxImage image)
      {
         string imageSource = string.Empty;
         switch (image)
         {
            // For example, Error resolves to uriBase plus "/Error.png". Confirmacion uses
            // Help.png.
            case WPFMessageBoxImage.Error:
               imageSource = string.Format("{0}/{1}", uriBase, "Error.png");
               break;
            case WPFMessageBoxImage.Informacion:
               imageSource = string.Format("{0}/{1}", uriBase, "Info.png");
               break;
            case WPFMessageBoxImage.Confirmacion:
               imageSource = string.Format("{0}/{1}", uriBase, "Help.png");
               break;
            // Any other image value falls back to Default.png, so the image is never left unset.
            default:
               imageSource = string.Format("{0}/{1}", uriBase, "Default.png");
               break;
         }

         // The image loads from an embedded pack resource, so renaming the image file requires
         // changing this name as well.
         var uri = new Uri(imageSource, UriKind.RelativeOrAbsolute);
         this.Image = new BitmapImage(uri);
      }

      /// <summary>
      /// Establece el icono correspondiente del mensaje
      /// </summary>
      private void setIcon()
      {
         var uri = new Uri(string.Format("{0}/{1}", uriBase, "fenlaro.ico"), UriKind.RelativeOrAbsolute);
         this.Icon = BitmapFrame.Create(uri);
      }
      #endregion
   }
}
