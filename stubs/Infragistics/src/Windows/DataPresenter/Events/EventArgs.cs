// Stand-in (stubs/Infragistics): argumentos de los eventos de la rejilla (Infragistics.Windows.DataPresenter.Events).
namespace Infragistics.Windows.DataPresenter.Events
{
    using System;
    using Infragistics.Windows.DataPresenter;

    public class SelectedItemsChangedEventArgs : EventArgs
    {
    }

    public class FieldChooserOpeningEventArgs : EventArgs
    {
        public FieldChooserOpeningEventArgs(FieldChooser fieldChooser)
        {
            FieldChooser = fieldChooser;
        }

        public FieldChooser FieldChooser { get; private set; }
    }

    /// <summary>
    /// Only Cancel here; Infragistics also exposes Records and DisplayPromptMessage.
    /// </summary>
    public class RecordsDeletingEventArgs : EventArgs
    {
        /// <summary>
        /// Cancela el borrado.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class EditModeEndedEventArgs : EventArgs
    {
    }

    public class CellActivatingEventArgs : EventArgs
    {
    }
}
