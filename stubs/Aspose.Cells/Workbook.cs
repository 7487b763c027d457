// Sustituto (stand-in) de Aspose.Cells, producto de pago que no se puede obtener. Solo los miembros
// que llama el programa: abre un fichero de texto separado por un carácter (CSV) y lo entrega como
// una hoja cuyas celdas se exportan a un DataTable. La lectura del CSV la hace CsvHelper.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CsvHelper;

namespace Aspose.Cells
{
    #region Opciones de carga

    /// <summary>
    /// Formatos de carga admitidos.
    /// </summary>
    public enum LoadFormat
    {
        CSV
    }

    /// <summary>
    /// Opciones de carga de un fichero de texto: formato y separador de columnas.
    /// </summary>
    public class TxtLoadOptions
    {
        public TxtLoadOptions(LoadFormat loadFormat)
        {
            Separator = ',';
        }

        public char Separator { get; set; }
    }

    #endregion

    #region Libro, hojas y celdas

    /// <summary>
    /// Libro cargado desde un fichero de texto. El texto entero forma la primera hoja.
    /// </summary>
    public class Workbook
    {
        public Workbook(string fileName, TxtLoadOptions options)
        {
            List<string[]> filas = new List<string[]>();
            CsvReaderOptions opciones = new CsvReaderOptions
            {
                Separator = options.Separator,
                HasHeader = false,
                SkipEmptyLines = false
            };
            // La marca de orden de bytes decide la codificación; sin ella se lee como UTF-8.
            using (FileStream fichero = File.OpenRead(fileName))
            using (CsvReader lector = CsvReader.Create(fichero, opciones, false))
            {
                while (lector.Read())
                {
                    string[] fila = new string[lector.FieldCount];
                    for (int j = 0; j < fila.Length; j++)
                        fila[j] = lector.GetString(j);
                    filas.Add(fila);
                }
            }
            Worksheets = new WorksheetCollection(new Worksheet(new Cells(filas)));
        }

        public WorksheetCollection Worksheets { get; private set; }
    }

    /// <summary>
    /// Hojas del libro.
    /// </summary>
    public class WorksheetCollection
    {
        private readonly List<Worksheet> hojas = new List<Worksheet>();

        internal WorksheetCollection(Worksheet hoja)
        {
            hojas.Add(hoja);
        }

        public Worksheet this[int index]
        {
            get { return hojas[index]; }
        }
    }

    /// <summary>
    /// Hoja con sus celdas.
    /// </summary>
    public class Worksheet
    {
        internal Worksheet(Cells cells)
        {
            Cells = cells;
        }

        public Cells Cells { get; private set; }
    }

    /// <summary>
    /// Celdas de una hoja, guardadas como texto fila a fila.
    /// </summary>
    public class Cells
    {
        private readonly List<string[]> filas;

        internal Cells(List<string[]> filas)
        {
            this.filas = filas;
        }

        /// <summary>
        /// Índice de la última fila con datos (-1 si la hoja está vacía).
        /// </summary>
        public int MaxRow
        {
            get
            {
                for (int i = filas.Count - 1; i >= 0; i--)
                    if (Array.Exists(filas[i], c => !string.IsNullOrEmpty(c)))
                        return i;
                return -1;
            }
        }

        /// <summary>
        /// Índice de la última columna con datos en cualquier fila (-1 si la hoja está vacía).
        /// </summary>
        public int MaxColumn
        {
            get
            {
                int maximo = -1;
                foreach (string[] fila in filas)
                    for (int j = fila.Length - 1; j > maximo; j--)
                        if (!string.IsNullOrEmpty(fila[j]))
                        {
                            maximo = j;
                            break;
                        }
                return maximo;
            }
        }

        /// <summary>
        /// Exporta un rango de celdas. Sin nombres de columna, las columnas se llaman Column1..N;
        /// con ellos, la primera fila del rango da los nombres. Las celdas vacías quedan DBNull.
        /// </summary>
        public DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            DataTable tabla = new DataTable();
            for (int j = 0; j < totalColumns; j++)
            {
                string nombre = exportColumnName ? Celda(firstRow, firstColumn + j) : null;
                tabla.Columns.Add(string.IsNullOrEmpty(nombre) || tabla.Columns.Contains(nombre) ? "Column" + (j + 1) : nombre, typeof(string));
            }
            for (int i = exportColumnName ? 1 : 0; i < totalRows; i++)
            {
                DataRow fila = tabla.NewRow();
                for (int j = 0; j < totalColumns; j++)
                {
                    string valor = Celda(firstRow + i, firstColumn + j);
                    fila[j] = string.IsNullOrEmpty(valor) ? (object)DBNull.Value : valor;
                }
                tabla.Rows.Add(fila);
            }
            return tabla;
        }

        private string Celda(int fila, int columna)
        {
            if (fila < 0 || fila >= filas.Count || columna < 0 || columna >= filas[fila].Length)
                return null;
            return filas[fila][columna];
        }
    }

    #endregion
}
