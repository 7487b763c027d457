using System;



namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile
{
    /// <summary>
    /// Wraps a Windows Forms save dialog around an ISaveFileDialog settings object. Settings are
    /// copied in on construction and the chosen name is copied out after ShowDialog.
    /// </summary>
    public class SaveFileDialog : IDisposable
    {
        #region Fields

        private readonly ISaveFileDialog saveFileDialog;
        private System.Windows.Forms.SaveFileDialog concreteSaveFileDialog;

        #endregion

        #region Constructors

        /// <summary>
        /// Settings are read only here, so later changes to the ISaveFileDialog object never reach
        /// the dialog. A null argument throws NullReferenceException.
        /// </summary>
        public SaveFileDialog(ISaveFileDialog saveFileDialog)
        {
            this.saveFileDialog = saveFileDialog;
            this.concreteSaveFileDialog = new System.Windows.Forms.SaveFileDialog();

            this.concreteSaveFileDialog.AddExtension = saveFileDialog.AddExtension;
            this.concreteSaveFileDialog.CheckFileExists = saveFileDialog.CheckFileExists;
            this.concreteSaveFileDialog.CheckPathExists = saveFileDialog.CheckPathExists;
            this.concreteSaveFileDialog.DefaultExt = saveFileDialog.DefaultExt;
            this.concreteSaveFileDialog.FileName = saveFileDialog.FileName;
            this.concreteSaveFileDialog.Filter = saveFileDialog.Filter;
            this.concreteSaveFileDialog.InitialDirectory = saveFileDialog.InitialDirectory;
            this.concreteSaveFileDialog.Title = saveFileDialog.Title;
        }

        #endregion

        #region Methods

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            System.Windows.Forms.DialogResult result = this.concreteSaveFileDialog.ShowDialog(owner);

            // Only FileName is copied back, and FileNames is left untouched. It is copied whatever
            // the result, so check the returned DialogResult first.
            this.saveFileDialog.FileName = this.concreteSaveFileDialog.FileName;

            return result;
        }

        #endregion
        #region IDisposable

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~SaveFileDialog()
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
            if (disposing && this.concreteSaveFileDialog != null)
            {    // Dispose managed resources.
                this.concreteSaveFileDialog.Dispose();
                // Nulling the field lets the guard above skip repeat calls. ShowDialog called
                // after this fails on the null field.
                this.concreteSaveFileDialog = null;
            }
        }

        #endregion
    }
}
