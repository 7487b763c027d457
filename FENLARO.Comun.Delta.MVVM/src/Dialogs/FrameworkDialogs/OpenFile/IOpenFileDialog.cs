/*
 * Adds Multiselect to the file settings; selected names come back through FileNames.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile
{
    public interface IOpenFileDialog : IFileDialog
    {
        bool Multiselect { get; set; }
    }
}
