/*
 * Settable property bag for the folder dialog wrapper, which copies these values in and writes the
 * chosen folder back to SelectedPath.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse
{
    public class FolderBrowserDialogViewModel : IFolderBrowserDialog
    {
        #region Properties

        public string Description { get; set; }

        public string SelectedPath { get; set; }

        public bool ShowNewFolderButton { get; set; }

        #endregion
    }
}
