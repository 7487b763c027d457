/*
 * Save-dialog settings object; adds nothing beyond the inherited file properties.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile
{
    public class SaveFileDialogViewModel : FileDialogViewModel, ISaveFileDialog
    {
        #region Properties

        #endregion
    }
}
