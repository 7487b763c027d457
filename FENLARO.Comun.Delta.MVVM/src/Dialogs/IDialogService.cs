/*
 * Contract a view model uses to show windows, message boxes, framework file and folder dialogs,
 * and a cancel dialog without handling views itself. Most methods take the calling ViewModelBase,
 * and views are registered and unregistered through the first two members. The framework dialog
 * methods take settings interfaces, into which the shown wrappers write the user's choice back.
 */
using System.Windows;
using System.Windows.Forms;

using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model;
using Fenlaro.Comun.Delta.MVVM.ViewModel;


namespace Fenlaro.Comun.Delta.MVVM.Dialogs
{
    public interface IDialogService
    {
        void Register(FrameworkElement view);
        void Unregister(FrameworkElement view);

        bool? ShowDialog<T>(object viewModel) where T : Window;

        MessageBoxResult ShowWPFMessageBox(
            string messageBoxText,
            string innerMessageBoxText,
            string caption,
            WPFMessageBoxButtons button,
            WPFMessageBoxImage imagen,
            ViewModelBase viewModel);

        DialogResult ShowOpenFileDialog(IOpenFileDialog openFileDialog, ViewModelBase viewModel);
        DialogResult ShowSaveFileDialog(ISaveFileDialog saveFileDialog, ViewModelBase viewModel);
        DialogResult ShowFolderBrowserDialog(IFolderBrowserDialog folderBrowserDialog, ViewModelBase viewModel);

        MessageBoxResult ShowErrorMessageBox(string messageBoxText, ViewModelBase viewModel);
        MessageBoxResult ShowConfirmationMessageBox(string messageBoxText, ViewModelBase viewModel);
        MessageBoxResult ShowInfoMessageBox(string messageBoxText, ViewModelBase viewModel);
        bool? ShowTraerDialog(ViewModelBase viewModel);

        /// <summary>
        /// Sizes are plain ints; VisibleCloseButton defaults to true when omitted.
        /// </summary>
        bool? ShowVentanaModal(
            ViewModelBase viewModel,
            int width,
            int minwidth,
            int height,
            int minHeight,
            bool VisibleCloseButton = true);

        /// <summary>
        /// Takes a CancelCallback whose two parameters match the groupId and operationName given
        /// here; CloseCancel is the paired closing call.
        /// </summary>
        void ShowCancel(CancelCallback completed, string groupId, string operationName, ViewModelBase viewModel);
        void CloseCancel();
    }
    public delegate void CancelCallback(string groupId, string operationName);

    /// <summary>
    /// Explicit int base; values count up from zero, Completed 0 through Error 3.
    /// </summary>
    public enum CancelReason : int
    {
        Completed,
        Timeout,
        CancelledByUser,
        Error
    }
}
