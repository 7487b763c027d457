using System;



namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile
{
    /// <summary>
    /// Wraps a Windows Forms open dialog around an IOpenFileDialog settings object. Settings are
    /// copied in on construction and results are copied out after ShowDialog.
    /// </summary>
    public class OpenFileDialog : IDisposable
    {
        #region Fields

        private readonly IOpenFileDialog openFileDialog;
        private System.Windows.Forms.OpenFileDialog concreteOpenFileDialog;

        #endregion

        #region Constructors

        /// <summary>
        /// Settings are read only here, so later changes to the IOpenFileDialog object never reach
        /// the dialog. A null argument throws NullReferenceException.
        /// </summary>
        public OpenFileDialog(IOpenFileDialog openFileDialog)
        {
            this.openFileDialog = openFileDialog;
            this.concreteOpenFileDialog = new System.Windows.Forms.OpenFileDialog();

            this.concreteOpenFileDialog.AddExtension = openFileDialog.AddExtension;
            this.concreteOpenFileDialog.CheckFileExists = openFileDialog.CheckFileExists;
            this.concreteOpenFileDialog.CheckPathExists = openFileDialog.CheckPathExists;
            this.concreteOpenFileDialog.DefaultExt = openFileDialog.DefaultExt;
            this.concreteOpenFileDialog.FileName = openFileDialog.FileName;
            this.concreteOpenFileDialog.Filter = openFileDialog.Filter;
            this.concreteOpenFileDialog.InitialDirectory = openFileDialog.InitialDirectory;
            this.concreteOpenFileDialog.Multiselect = openFileDialog.Multiselect;
            this.concreteOpenFileDialog.Title = openFileDialog.Title;
        }

        #endregion

        #region Methods

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            System.Windows.Forms.DialogResult result = this.concreteOpenFileDialog.ShowDialog(owner);

            // These are copied back whatever the result, so callers must check the returned
            // DialogResult before using FileName or FileNames.
            this.openFileDialog.FileName = this.concreteOpenFileDialog.FileName;
            this.openFileDialog.FileNames = this.concreteOpenFileDialog.FileNames;

            return result;
        }

        #endregion
        #region IDisposable

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~OpenFileDialog()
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
            if (disposing && this.concreteOpenFileDialog != null)
            {    // Dispose managed resources.
                this.concreteOpenFileDialog.Dispose();
                // Nulling the field lets the guard above skip repeat calls. ShowDialog called
                // after this fails on the null field.
                this.concreteOpenFileDialog = null;
            }
        }

        #endregion
    }
}
