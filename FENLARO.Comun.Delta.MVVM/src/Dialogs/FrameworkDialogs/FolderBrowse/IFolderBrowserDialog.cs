/*
 * Folder dialog settings; SelectedPath is both the starting folder and, after showing, the chosen
 * one.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse
{
    public interface IFolderBrowserDialog
    {
        string Description { get; set; }

        string SelectedPath { get; set; }

        bool ShowNewFolderButton { get; set; }
    }
}
