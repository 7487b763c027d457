// Stand-in (stubs/Infragistics): argumentos de los eventos de la rejilla (Infragistics.Windows.DataPresenter.Events).
namespace Infragistics.Windows.DataPresenter.Events
{
    using System;
    using System.Collections.Generic;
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

    public class RecordsDeletingEventArgs : EventArgs
    {
        public RecordsDeletingEventArgs(IList<DataRecord> records)
        {
            Records = records;
            DisplayPromptMessage = true;
        }

        public IList<DataRecord> Records { get; private set; }

        /// <summary>
        /// Cancela el borrado.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Pregunta al usuario antes de borrar.
        /// </summary>
        public bool DisplayPromptMessage { get; set; }
    }

    public class EditModeEndedEventArgs : EventArgs
    {
        public EditModeEndedEventArgs(DataRecord record, Field field, bool changesAccepted)
        {
            Record = record;
            Field = field;
            ChangesAccepted = changesAccepted;
        }

        public DataRecord Record { get; private set; }

        public Field Field { get; private set; }

        public bool ChangesAccepted { get; private set; }
    }

    public class CellActivatingEventArgs : EventArgs
    {
        public CellActivatingEventArgs(DataRecord record, Field field)
        {
            Record = record;
            Field = field;
        }

        public DataRecord Record { get; private set; }

        public Field Field { get; private set; }
    }
}
