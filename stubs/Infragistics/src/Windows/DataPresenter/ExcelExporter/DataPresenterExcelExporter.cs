// Stand-in (stubs/Infragistics): exportación de la rejilla a Excel, hecha con ClosedXML
// (sustituye a Infragistics.Windows.DataPresenter.ExcelExporter.DataPresenterExcelExporter).
namespace Infragistics.Windows.DataPresenter.ExcelExporter
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using ClosedXML.Excel;
    using Infragistics.Documents.Excel;
    using Infragistics.Windows.DataPresenter;

    /// <summary>
    /// Escribe en un libro .xlsx los campos visibles de la rejilla (cabecera y un renglón por registro).
    /// </summary>
    public class DataPresenterExcelExporter
    {
        /// <summary>
        /// workbookFormat is ignored and ClosedXML always writes .xlsx, whereas Infragistics uses
        /// this argument to choose the file format.
        /// </summary>
        public void Export(DataPresenterBase dataPresenter, string fileName, WorkbookFormat workbookFormat)
        {
            DataGridColumn[] columnas = dataPresenter.Columns
                .Where(c => c.Visibility == Visibility.Visible)
                .OrderBy(c => c.DisplayIndex).ToArray();

            using (XLWorkbook libro = new XLWorkbook())
            {
                IXLWorksheet hoja = libro.AddWorksheet("Hoja1");
                for (int c = 0; c < columnas.Length; c++)
                {
                    hoja.Cell(1, c + 1).Value = new Field(columnas[c]).Label;
                    hoja.Cell(1, c + 1).Style.Font.Bold = true;
                }

                int fila = 2;
                foreach (DataRecord registro in dataPresenter.Records.OfType<DataRecord>())
                {
                    for (int c = 0; c < columnas.Length; c++)
                    {
                        object valor = LeerValor(registro.DataItem, new Field(columnas[c]).Name);
                        if (valor != null)
                        {
                            hoja.Cell(fila, c + 1).Value = AValorCelda(valor);
                        }
                    }

                    fila++;
                }

                hoja.Columns().AdjustToContents();
                libro.SaveAs(fileName);
            }
        }

        #region Métodos privados

        /// <summary>
        /// Valor de la ruta de propiedades ('A.B') en el elemento.
        /// </summary>
        private static object LeerValor(object elemento, string ruta)
        {
            if (string.IsNullOrEmpty(ruta))
            {
                return null;
            }

            object actual = elemento;
            foreach (string nombre in ruta.Split('.'))
            {
                if (actual == null)
                {
                    return null;
                }

                PropertyInfo propiedad = actual.GetType().GetProperty(nombre);
                actual = propiedad == null ? null : propiedad.GetValue(actual, null);
            }

            return actual;
        }

        private static XLCellValue AValorCelda(object valor)
        {
            if (valor is DateTime)
            {
                return (DateTime)valor;
            }

            if (valor is bool)
            {
                return (bool)valor;
            }

            if (valor is sbyte || valor is byte || valor is short || valor is ushort || valor is int || valor is uint ||
                valor is long || valor is ulong || valor is float || valor is double || valor is decimal)
            {
                return Convert.ToDouble(valor);
            }

            return valor.ToString();
        }

        #endregion
    }
}
