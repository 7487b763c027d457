namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs
{
   /// <summary>
   /// Clase FileDialogViewModel
   /// </summary>
   public abstract class FileDialogViewModel : IFileDialog
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="FileDialogViewModel"/> class.
      /// </summary>
      public FileDialogViewModel()
      {
         this.AddExtension = true;
         // By default the picker only accepts files and folders that already exist, and
         // AddExtension appends DefaultExt when the user omits it.
         this.CheckFileExists = true;
         this.CheckPathExists = true;
         this.DefaultExt = string.Empty;
         this.FileName = string.Empty;
         // FileNames starts as one empty string rather than an empty array, so its length is 1
         // before any selection.
         this.FileNames = new string[] { string.Empty };
         this.Filter = string.Empty;
         this.InitialDirectory = string.Empty;
         this.Title = string.Empty;
      }

      /// <summary>
      /// Gets or sets add Extension
      /// </summary>
      public bool AddExtension { get; set; }

      /// <summary>
      /// Gets or sets check File Exists
      /// </summary>
      public bool CheckFileExists { get; set; }

      /// <summary>
      /// Gets or sets check Path Exists
      /// </summary>
      public bool CheckPathExists { get; set; }

      /// <summary>
      /// Gets or sets default Ext
      /// </summary>
      public string DefaultExt { get; set; }

      /// <summary>
      /// Gets or sets file name
      /// </summary>
      public string FileName { get; set; }

      /// <summary>
      /// Gets or sets file names
      /// </summary>
      public string[] FileNames { get; set; }

      /// <summary>
      /// Gets or sets filter
      /// </summary>
      public string Filter { get; set; }

      /// <summary>
      /// Gets or sets initial directory
      /// </summary>
      public string InitialDirectory { get; set; }

      /// <summary>
      /// Gets or sets title
      /// </summary>
      public string Title { get; set; }
   }
}
