// Stand-in (stubs/Infragistics): rejilla de datos sobre la DataGrid de WPF (sustituye a DataPresenterBase/XamDataGrid).
namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Infragistics.Windows.DataPresenter.Events;

    /// <summary>
    /// Rejilla: DataSource alimenta la DataGrid; el elemento activo es el seleccionado.
    /// </summary>
    public class DataPresenterBase : DataGrid
    {
        #region Propiedades de dependencia

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(DataPresenterBase),
                new FrameworkPropertyMetadata(null, (d, e) => ((DataPresenterBase)d).ItemsSource = (IEnumerable)e.NewValue));

        #endregion

        #region Campos

        private FieldChooser fieldChooser;

        #endregion

        #region Constructores

        public DataPresenterBase()
        {
            CommandManager.AddPreviewExecutedHandler(this, AntesDeEjecutarComando);

            MenuItem elegirCampos = new MenuItem();
            elegirCampos.Header = Texto("FieldChooser_Title", "Elegir columnas");
            elegirCampos.Click += (s, e) => ShowFieldChooser();
            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(elegirCampos);
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Origen de los datos de la rejilla.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Elemento de datos activo (null si no hay o es la fila de alta).
        /// </summary>
        public object ActiveDataItem
        {
            get { return SelectedItem == CollectionView.NewItemPlaceholder ? null : SelectedItem; }
        }

        /// <summary>
        /// Registro activo (null si no hay o es la fila de alta).
        /// </summary>
        public Record ActiveRecord
        {
            // Each read builds a new DataRecord, so two reads never return the same object, unlike
            // Infragistics, whose records persist.
            get { return ActiveDataItem == null ? null : new DataRecord(this, ActiveDataItem); }
        }

        public RecordCollection Records
        {
            // Likewise, every read takes a fresh snapshot of Items that leaves out the new-row
            // placeholder.
            get { return new RecordCollection(this); }
        }

        #endregion

        #region Eventos

        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        public event EventHandler<FieldChooserOpeningEventArgs> FieldChooserOpening;

        public event EventHandler<RecordsDeletingEventArgs> RecordsDeleting;

        public event EventHandler<EditModeEndedEventArgs> EditModeEnded;

        public event EventHandler<CellActivatingEventArgs> CellActivating;

        #endregion

        #region Métodos protegidos

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItemsChanged != null)
            {
                // The args carry nothing here, whereas in Infragistics they tell which kind of
                // item (records, cells or fields) changed.
                SelectedItemsChanged(this, new SelectedItemsChangedEventArgs());
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            // This is raised after the current cell has already changed and cannot be cancelled,
            // unlike Infragistics, which raises it before activation with a cancelable argument.
            if (CellActivating != null && CurrentCell.IsValid)
            {
                CellActivating(this, new CellActivatingEventArgs());
            }
        }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            // This is raised while the edit is ending, before the value is committed, and with
            // empty args, whereas Infragistics raises it after edit mode ends and reports the cell
            // and whether the changes were accepted.
            if (!e.Cancel && EditModeEnded != null)
            {
                EditModeEnded(this, new EditModeEndedEventArgs());
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Antes de borrar filas avisa con RecordsDeleting (que puede cancelar) y, si no se cancela, pregunta al usuario.
        /// </summary>
        private void AntesDeEjecutarComando(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command != DataGrid.DeleteCommand)
            {
                return;
            }

            int registros = SelectedItems.Cast<object>().Count(i => i != CollectionView.NewItemPlaceholder);
            if (registros == 0)
            {
                return;
            }

            RecordsDeletingEventArgs args = new RecordsDeletingEventArgs();
            if (RecordsDeleting != null)
            {
                RecordsDeleting(this, args);
            }

            if (!args.Cancel)
            {
                string texto = registros == 1
                    ? Texto("DeleteSingleRecordPrompt", "Ha seleccionado 1 fila para su borrado. ¿Desea borrarla?")
                    : string.Format(Texto("DeleteMultipleRecordsPrompt", "Ha seleccionado {0} filas para su borrado. ¿Desea borrarlas?"), registros);
                string titulo = registros == 1
                    ? Texto("DeleteSingleRecordMessageTitle", "Borrar fila")
                    : Texto("DeleteRecordsMessageTitle", "Borrar filas");
                args.Cancel = MessageBox.Show(Window.GetWindow(this), texto, titulo, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes;
            }

            e.Handled = args.Cancel;
        }

        /// <summary>
        /// Abre el selector de campos: avisa con FieldChooserOpening y muestra los campos del grupo actual para ocultarlos o mostrarlos.
        /// </summary>
        private void ShowFieldChooser()
        {
            if (fieldChooser == null)
            {
                fieldChooser = new FieldChooser(this);
            }

            if (FieldChooserOpening != null)
            {
                FieldChooserOpening(this, new FieldChooserOpeningEventArgs(fieldChooser));
            }

            StackPanel lista = new StackPanel { Margin = new Thickness(10) };
            if (fieldChooser.FieldGroupSelectorVisibility == Visibility.Visible && fieldChooser.FieldGroups.Count > 1)
            {
                ComboBox grupos = new ComboBox { ItemsSource = fieldChooser.FieldGroups, SelectedItem = fieldChooser.CurrentFieldGroup };
                lista.Children.Add(grupos);
                grupos.SelectionChanged += (s, e) =>
                {
                    fieldChooser.CurrentFieldGroup = (FieldChooserGroup)grupos.SelectedItem;
                    RellenarCampos(lista, 1);
                };
            }

            RellenarCampos(lista, lista.Children.Count);

            Window ventana = new Window
            {
                Title = Texto("FieldChooser_Title", "Elegir columnas"),
                Content = new ScrollViewer { Content = lista },
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxHeight = 500,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(this)
            };
            ventana.ShowDialog();
        }

        private static string Texto(string clave, string porDefecto)
        {
            return Infragistics.Windows.DataPresenter.Resources.Customizer.GetString(clave, porDefecto);
        }

        private void RellenarCampos(StackPanel lista, int desde)
        {
            lista.Children.RemoveRange(desde, lista.Children.Count - desde);
            foreach (Field campo in fieldChooser.Fields)
            {
                Field actual = campo;
                CheckBox marca = new CheckBox { Content = actual.Label, IsChecked = actual.Visible, Margin = new Thickness(0, 4, 0, 0) };
                marca.Click += (s, e) => actual.Visible = marca.IsChecked == true;
                lista.Children.Add(marca);
            }
        }

        #endregion
    }

    /// <summary>
    /// Rejilla de datos.
    /// </summary>
    public class XamDataGrid : DataPresenterBase
    {
    }
}
