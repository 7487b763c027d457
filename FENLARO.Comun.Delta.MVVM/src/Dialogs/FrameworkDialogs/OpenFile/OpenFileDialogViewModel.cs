/*
 * Open-dialog settings object: inherits the common file properties and adds Multiselect.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile
{
    public class OpenFileDialogViewModel : FileDialogViewModel, IOpenFileDialog
    {
        #region Properties

        public bool Multiselect { get; set; }

        #endregion
    }
}
