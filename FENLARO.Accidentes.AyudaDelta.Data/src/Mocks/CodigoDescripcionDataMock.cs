using System;
using System.Data;
using System.Linq;

namespace FENLARO.Accidentes.AyudaDelta.Data.Mocks
{
    /// <summary>
    /// Test double. Company lookups come from MockRepository.Singleton.DatosEmpresas, and every
    /// other lookup returns null or zero.
    /// </summary>
    public class CodigoDescripcionDataMock : ICodigoDescripcionData
    {
        /// <summary>
        ///  Obtiene de la Base de Datos, según los filtros especificados en los parámetros de entrada.
        ///  El filtro de descripción no debe ser cadena vacía si el tipo es "EMPR", y no hay que
        ///  filtrar por fecha de validez, por lo que fechaValidez no se emplea en este caso
        /// </summary>
        /// <param name="tipo">Cadena con el tipo de código del que recuperar los datos</param>
        /// <param name="descripcion">Cadena que determina el filtro sobre la descripción, si el tipo es "EMPR"</param>
        /// <param name="filtro">Cadena que describe un plus de filtrado. Depende del tipo de código que se solicita</param>
        /// <param name="fechaValidez">Fecha de vigencia del mapeo</param>
        /// <returns>Codigo intermedio</returns>
        public DataTable ConsultarCodigoDescripcion(string tipo, string descripcion, string filtro, DateTime? fechaValidez)
        {
            // Returns no data for any arguments.
            return null;
        }

        /// <summary>
        ///  Obtiene de la Base de Datos, según los filtros especificados en los parámetros de entrada.
        ///  El filtro de descripción no debe ser cadena vacía si el tipo es "EMPR", y no hay que
        ///  filtrar por fecha de validez, por lo que fechaValidez no se emplea en este caso
        /// </summary>
        /// <param name="tipo">Cadena con el tipo de código del que recuperar los datos</param>
        /// <param name="descripcion">Cadena que determina el filtro sobre la descripción, si el tipo es "EMPR"</param>
        /// <param name="filtro">Cadena que describe un plus de filtrado. Depende del tipo de código que se solicita</param>
        /// <param name="fechaValidez">Fecha de vigencia del mapeo</param>
        /// <param name="pagina">campo numero de pagina para la paginacion</param>
        /// <param name="tamanio">El tamanio de registros por pagina</param>
        /// <param name="totalPaginas">Total de paginas</param>
        /// <param name="totalRegistros">Total de registros filtrados</param>
        /// <returns>Codigo intermedio</returns>
        public DataTable ConsultarCodigoDescripcionConPaginacion(string tipo, string descripcion, string filtro, DateTime? fechaValidez, int pagina, int tamanio, out int totalPaginas,out int totalRegistros)
        {
            // Out parameters must be assigned before returning, even when there is no data.
            totalPaginas = 0;
            totalRegistros = 0;
            return null;
        }

        /// <summary>
        /// Obtiene la lista de empresas para la búsqueda y para la ayuda de campos de texto libre
        /// </summary>
        public DataTable ConsultarEmpresas(string razonSocial)
        {
            // razonSocial is not used, so every company in the in-memory data is returned.
            var result = MockRepository.Singleton.DatosEmpresas.AsEnumerable();
            // CopyToDataTable throws when the sequence has no rows, so an empty table is built by
            // hand instead.
            if (result.Count() > 0)
            {
                return result.CopyToDataTable();
            }
            else
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// Obtiene de la Base de Datos, la Descripción del código, según los filtros especificados en los parámetros de entrada.
        /// La que devuelve es la primera que se encuentra, si hubiera más de una, no se indica nada en el devuelto
        /// </summary>
        /// <param name="tipo">Cadena con el tipo de código del que recuperar los datos</param>
        /// <param name="codigo">Cadena que determina el código del que recuperar el mapeo de descripción</param>
        /// <param name="filtro">Cadena que describe un plus de filtrado. Depende del tipo de código que se solicita</param>
        /// <param name="fechaValidez">Fecha de vigencia del mapeo</param>
        /// <returns>Descripción correspondiente al código solicitado</returns>
        public DataRow ObtenerDescripcion(string tipo, string codigo, string filtro, DateTime? fechaValidez)
        {
            return null;
        }

        /// <summary>
        /// Obtiene la empresa dado su código CCC
        /// </summary>
        /// <param name="ccc">Código CCC de la empresa</param>
        public DataRow ObtenerEmpresaGuardada(string ccc)
        {
            // A null or empty code gives null instead of a lookup.
            if (string.IsNullOrEmpty(ccc))
                return null;

            // Single throws when no company has that ccc or when more than one does, so the code
            // must appear exactly once in the data.
            return MockRepository.Singleton.DatosEmpresas.AsEnumerable().Single(fila=>fila.Field<string>("ccc") == ccc);
        }
    }
}
