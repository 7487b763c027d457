// Sustituto (stand-in) de la combinación de correspondencia de Aspose.Words, producto de pago que
// no se puede obtener. Combina los campos MERGEFIELD del cuerpo de un .docx con DocumentFormat.OpenXml:
// campos simples (w:fldSimple) y compuestos (w:fldChar begin / instrText / separate / end).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Reporting
{
    /// <summary>
    /// Combinación de campos de un documento.
    /// </summary>
    public class MailMerge
    {
        #region Atributos

        private const string INICIO_REGION = "TableStart:";
        private const string FIN_REGION = "TableEnd:";

        private readonly Body cuerpo;

        #endregion

        #region Constructores

        internal MailMerge(Body cuerpo)
        {
            this.cuerpo = cuerpo;
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Sustituye cada campo cuyo nombre está en fieldNames por el valor del mismo índice. Los
        /// campos de otros nombres se quedan como están.
        /// </summary>
        public void Execute(string[] fieldNames, object[] values)
        {
            Dictionary<string, object> valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < fieldNames.Length; i++)
                valores[fieldNames[i]] = values[i];
            Combinar(cuerpo, valores, false);
        }

        /// <summary>
        /// Para cada tabla del DataSet busca la región TableStart:nombre ... TableEnd:nombre, repite la
        /// fila de tabla que la contiene una vez por DataRow, con sus campos por nombre de columna, y
        /// quita la fila modelo.
        /// </summary>
        public void ExecuteWithRegions(DataSet dataSet)
        {
            foreach (DataTable tabla in dataSet.Tables)
            {
                Campo inicio = Campos(cuerpo).FirstOrDefault(c => string.Equals(c.Nombre, INICIO_REGION + tabla.TableName, StringComparison.OrdinalIgnoreCase));
                if (inicio == null)
                    continue;
                TableRow modelo = inicio.Elementos[0].Ancestors<TableRow>().FirstOrDefault();
                if (modelo == null)
                    continue;

                foreach (DataRow fila in tabla.Rows)
                {
                    TableRow copia = (TableRow)modelo.CloneNode(true);
                    Dictionary<string, object> valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataColumn columna in tabla.Columns)
                        valores[columna.ColumnName] = fila[columna];
                    Combinar(copia, valores, true);
                    modelo.Parent.InsertBefore(copia, modelo);
                }
                modelo.Remove();
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Un campo del documento: sus elementos (el w:fldSimple, o las ejecuciones de begin a end)
        /// y el nombre de su instrucción MERGEFIELD.
        /// </summary>
        private class Campo
        {
            public List<OpenXmlElement> Elementos = new List<OpenXmlElement>();
            public string Nombre;
        }

        private static void Combinar(OpenXmlElement raiz, Dictionary<string, object> valores, bool quitarMarcasRegion)
        {
            foreach (Campo campo in Campos(raiz))
            {
                object valor;
                bool esMarca = campo.Nombre.StartsWith(INICIO_REGION, StringComparison.OrdinalIgnoreCase) ||
                               campo.Nombre.StartsWith(FIN_REGION, StringComparison.OrdinalIgnoreCase);
                if (esMarca && quitarMarcasRegion)
                    Sustituir(campo, null);
                else if (!esMarca && valores.TryGetValue(campo.Nombre, out valor))
                    Sustituir(campo, valor == null || valor == DBNull.Value ? string.Empty : valor.ToString());
            }
        }

        /// <summary>
        /// Pone en lugar del campo una ejecución con el texto (con saltos de línea donde los haya), con
        /// el formato de la primera ejecución del campo; con texto null el campo solo se quita.
        /// </summary>
        private static void Sustituir(Campo campo, string texto)
        {
            OpenXmlElement primero = campo.Elementos[0];
            if (texto != null)
            {
                Run run = new Run();
                RunProperties formato = primero.Descendants<RunProperties>().FirstOrDefault() ?? (primero as Run)?.RunProperties;
                if (formato != null)
                    run.Append(formato.CloneNode(true));
                string[] lineas = texto.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lineas.Length; i++)
                {
                    if (i > 0)
                        run.Append(new Break());
                    run.Append(new Text(lineas[i]) { Space = SpaceProcessingModeValues.Preserve });
                }
                primero.InsertBeforeSelf(run);
            }
            foreach (OpenXmlElement elemento in campo.Elementos)
                elemento.Remove();
        }

        /// <summary>
        /// Campos MERGEFIELD bajo la raíz, en orden del documento.
        /// </summary>
        private static List<Campo> Campos(OpenXmlElement raiz)
        {
            List<Campo> campos = new List<Campo>();
            foreach (SimpleField simple in raiz.Descendants<SimpleField>())
            {
                string nombre = NombreCampo(simple.Instruction != null ? simple.Instruction.Value : null);
                if (nombre != null)
                    campos.Add(new Campo { Nombre = nombre, Elementos = { simple } });
            }

            // Campos compuestos: desde la ejecución con fldChar begin hasta la de fldChar end.
            Campo actual = null;
            string instruccion = null;
            foreach (Run run in raiz.Descendants<Run>().ToList())
            {
                FieldChar marca = run.GetFirstChild<FieldChar>();
                if (marca != null && marca.FieldCharType != null && marca.FieldCharType.Value == FieldCharValues.Begin)
                {
                    actual = new Campo();
                    instruccion = string.Empty;
                }
                if (actual == null)
                    continue;
                actual.Elementos.Add(run);
                foreach (FieldCode codigo in run.Elements<FieldCode>())
                    instruccion += codigo.Text;
                if (marca != null && marca.FieldCharType != null && marca.FieldCharType.Value == FieldCharValues.End)
                {
                    actual.Nombre = NombreCampo(instruccion);
                    if (actual.Nombre != null)
                        campos.Add(actual);
                    actual = null;
                }
            }
            return campos;
        }

        /// <summary>
        /// Nombre de un campo " MERGEFIELD Nombre \* MERGEFORMAT " (con o sin comillas); null si la
        /// instrucción no es MERGEFIELD.
        /// </summary>
        private static string NombreCampo(string instruccion)
        {
            if (string.IsNullOrWhiteSpace(instruccion))
                return null;
            string[] partes = instruccion.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length < 2 || !string.Equals(partes[0], "MERGEFIELD", StringComparison.OrdinalIgnoreCase))
                return null;
            string resto = partes[1].Trim();
            if (resto.StartsWith("\""))
                return resto.Substring(1, Math.Max(resto.IndexOf('"', 1) - 1, 0));
            return resto.Split(' ')[0];
        }

        #endregion
    }
}
