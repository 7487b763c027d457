// Stand-in (stubs/Infragistics): registros de la rejilla (sustituye a Record/DataRecord/RecordCollection).
namespace Infragistics.Windows.DataPresenter
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Data;

    /// <summary>
    /// Registro de una rejilla.
    /// </summary>
    public abstract class Record
    {
        protected Record(DataPresenterBase dataPresenter)
        {
            DataPresenter = dataPresenter;
        }

        /// <summary>
        /// Rejilla a la que pertenece el registro.
        /// </summary>
        public DataPresenterBase DataPresenter { get; private set; }
    }

    /// <summary>
    /// Registro de datos: un elemento del origen de datos.
    /// </summary>
    public class DataRecord : Record
    {
        internal DataRecord(DataPresenterBase dataPresenter, object dataItem)
            : base(dataPresenter)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; private set; }
    }

    /// <summary>
    /// Registros de datos de la rejilla (sin la fila de alta).
    /// </summary>
    public class RecordCollection : IEnumerable<Record>
    {
        private readonly List<Record> registros = new List<Record>();

        internal RecordCollection(DataPresenterBase dataPresenter)
        {
            foreach (object elemento in dataPresenter.Items)
            {
                if (elemento != CollectionView.NewItemPlaceholder)
                {
                    registros.Add(new DataRecord(dataPresenter, elemento));
                }
            }
        }

        public int Count
        {
            get { return registros.Count; }
        }

        public IEnumerator<Record> GetEnumerator()
        {
            return registros.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
