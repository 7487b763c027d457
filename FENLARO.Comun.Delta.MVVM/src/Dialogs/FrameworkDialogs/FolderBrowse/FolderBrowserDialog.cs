using System;



namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.FolderBrowse
{
    /// <summary>
    /// Wraps a Windows Forms folder dialog around an IFolderBrowserDialog settings object. Settings
    /// are copied in on construction and the chosen path is copied out after ShowDialog.
    /// </summary>
    public class FolderBrowserDialog : IDisposable
    {
        #region Fields

        private readonly IFolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.FolderBrowserDialog concreteFolderBrowserDialog;

        #endregion

        #region Constructors

        /// <summary>
        /// Settings are read only here, so later changes to the settings object are not seen. A
        /// null argument throws NullReferenceException.
        /// </summary>
        public FolderBrowserDialog(IFolderBrowserDialog folderBrowserDialog)
        {
            this.folderBrowserDialog = folderBrowserDialog;
            this.concreteFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

            this.concreteFolderBrowserDialog.Description = folderBrowserDialog.Description;
            this.concreteFolderBrowserDialog.SelectedPath = folderBrowserDialog.SelectedPath;
            this.concreteFolderBrowserDialog.ShowNewFolderButton = folderBrowserDialog.ShowNewFolderButton; 
        }

        #endregion

        #region Methods

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            System.Windows.Forms.DialogResult result = this.concreteFolderBrowserDialog.ShowDialog(owner);

            // This is copied back even when the user cancels, so check the returned DialogResult
            // before using SelectedPath.
            this.folderBrowserDialog.SelectedPath = this.concreteFolderBrowserDialog.SelectedPath;

            return result;
        }

        #endregion
        #region IDisposable

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~FolderBrowserDialog()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposing && this.concreteFolderBrowserDialog != null)
            {    // Dispose managed resources.
                this.concreteFolderBrowserDialog.Dispose();
                // Nulling the field lets the guard above skip repeat calls. ShowDialog called
                // after this fails on the null field.
                this.concreteFolderBrowserDialog = null;
            }
        }

        #endregion
    }
}
