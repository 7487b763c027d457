/*
 * Settings shared by open and save dialogs, copied into the Windows Forms dialog before showing;
 * FileName, and for open dialogs FileNames, are written back afterwards.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs
{
    public interface IFileDialog
    {
        bool AddExtension { get; set; }

        bool CheckFileExists { get; set; }

        bool CheckPathExists { get; set; }

        string DefaultExt { get; set; }

        string FileName { get; set; }

        string[] FileNames { get; set; }

        string Filter { get; set; }

        string InitialDirectory { get; set; }

        string Title { get; set; }
    }
}
