// Stand-in (stubs/Infragistics): formato de libro de la exportación a Excel.
namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat
    {
        Excel2007
    }
}
