/*
 * Offers application-wide commands that print or export any XamDataGrid passed as the command
 * parameter, plus a handler that adds an audit-field filter to a grid's field chooser. The two
 * commands live in static fields, are created on first access and are shared by every view that
 * binds them. Both are enabled only when a grid is supplied and has at least one record. Export
 * asks for a target file through services resolved from MVVMContainer, writes an xlsx workbook and
 * opens it through the shell.
 */
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Infragistics.Documents.Excel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.ExcelExporter;
using Infragistics.Windows.Reporting;
using Unity;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using Point = System.Windows.Point;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// Has only static members; instances carry no state.
    /// </summary>
    public class ViewModelUtilities
    {
        #region Commands

        private static RelayCommandGeneric<XamDataGrid> printCommand;
        public static RelayCommandGeneric<XamDataGrid> PrintCommand
        {
            get
            {
                // Being static, the instance and its RequerySuggested subscriptions last for the
                // application's lifetime.
                if (printCommand == null)
                {
                    printCommand = new RelayCommandGeneric<XamDataGrid>(
                        PrintCommandExecute, CanPrint);
                }
                return printCommand;
            }
        }

        private static RelayCommandGeneric<XamDataGrid> exportExcelCommand;
        public static RelayCommandGeneric<XamDataGrid> ExportExcelCommmand
        {
            get
            {
                if (exportExcelCommand == null)
                {
                    exportExcelCommand = new RelayCommandGeneric<XamDataGrid>(
                        ExportExcelCommandExecute, CanExportExcel);
                }
                return exportExcelCommand;
            }
        }

        /// <summary>
        /// Añade el feature visual del datapresenter de auditoría
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void FieldChooserOpening(object sender, FieldChooserOpeningEventArgs e)
        {
            e.FieldChooser.FieldGroupSelectorVisibility = Visibility.Collapsed;

            // Filters are added only when the chooser has none, so reopening it does not add the
            // Auditoria filter twice.
            if (e.FieldChooser.FieldFilters.Count == 0)
            {
                // Añadido todo campo de auditoría                    
                Predicate<Field> auditoriaCampos = delegate(Field field)
                {
                    // Matches fields by exact name, so only these two audit columns fall into the
                    // filter.
                    return field.Name == "FechaModificacion" || field.Name == "UsuarioModificacion";
                };

                FieldChooserFilter AuditoriaCampoFilter = new FieldChooserFilter("Auditoria", auditoriaCampos, "Auditoria");
                e.FieldChooser.FieldFilters.Add(AuditoriaCampoFilter);
                // Switches the chooser to the group at index 1, so FieldGroups must hold at least
                // two entries by this point.
                e.FieldChooser.CurrentFieldGroup = e.FieldChooser.FieldGroups[1];
            }
        }

        private static bool CanPrint(XamDataGrid param)
        {
            // A missing grid or an empty one disables printing; for example, a grid with 0 records
            // gives false.
            if (param == null || param.Records.Count == 0)
            {
                return false;
            }

            return true;
        }

        private static void PrintCommandExecute(XamDataGrid xamDataGrid)
        {
            try
            {
                // The key must resolve from the grid, its ancestors or the application resources.
                // FindResource throws when the key is absent.
                PrintParameters parameters =
                    (PrintParameters)xamDataGrid.FindResource("PrintParameters");

                Report report = new Report();
                report.ReportSettings.Margin = new Thickness(20, 20, 20, 20);


                // Horizontal pagination.
                report.ReportSettings.HorizontalPaginationMode = HorizontalPaginationMode.Mosaic;

                // Header template.
                report.PageHeaderTemplate = parameters.HeaderTemplate;

                // Report settings.
                report.ReportSettings.FileName = parameters.PageHeader;

                // Add a section that renders the first data presenter.
                EmbeddedVisualReportSection section = new EmbeddedVisualReportSection(xamDataGrid);
                // The same PageHeader value also serves as the report's FileName set above.
                section.PageHeader = parameters.PageHeader;

                report.Sections.Add(section);

                report.Print(true, false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same rule as CanPrint: a non-null grid with at least one record.
        /// </summary>
        private static bool CanExportExcel(XamDataGrid param)
        {
            if (param == null || param.Records.Count == 0)
            {
                return false;
            }

            return true;
        }

        private static void ExportExcelCommandExecute(XamDataGrid xamDataGrid)
        {
            try
            {

                // Both services are resolved from the shared container on every export.
                var dialogService = MVVMContainer.Current.Resolve<Delta.MVVM.Dialogs.IDialogService>();

                ISaveFileDialog dialogExcel = MVVMContainer.Current.Resolve<Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile.ISaveFileDialog>();
                dialogExcel.AddExtension = true;
                dialogExcel.DefaultExt = ".xlsx";
                dialogExcel.CheckFileExists = false;
                dialogExcel.Filter = "Microsoft Excel 2007 (*.xlsx)|*.xlsx";

                // Any result other than OK, such as cancelling, ends the command without writing a
                // file.
                if (dialogService.ShowSaveFileDialog(dialogExcel, null) == DialogResult.OK)
                {
                    string filename = dialogExcel.FileName;
                    DataPresenterExcelExporter dataGridExcelExporter = new DataPresenterExcelExporter();
                    // Written as an Excel 2007 workbook to match the .xlsx default extension and
                    // filter.
                    dataGridExcelExporter.Export(xamDataGrid, filename, WorkbookFormat.Excel2007);

                    // Abrir una vez salvado:                
                    Process process = new Process();
                    process.StartInfo.FileName = dialogExcel.FileName;
                    // UseShellExecute lets the operating system open the .xlsx file with its
                    // associated application.
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
            }
            catch (Exception ex)
            {
                // Failures from resolving, exporting or opening the file reach the user only as an
                // error message box.
                Utilities.ApplicationHelper.ShowTopErrorMessageBox(ex.Message, "Excel");
            }
        }

        #endregion
    }
}
