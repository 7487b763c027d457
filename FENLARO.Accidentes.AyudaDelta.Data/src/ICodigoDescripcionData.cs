using System;
using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Contrato de acceso a las listas de códigos con su descripción y a la búsqueda de empresas.
    /// </summary>
    public interface ICodigoDescripcionData
    {
        #region Métodos

        /// <summary>
        /// Consulta los códigos de un tipo según la descripción, el filtro y la fecha de validez
        /// </summary>
        DataTable ConsultarCodigoDescripcion(string tipo, string descripcion, string filtro, DateTime? fechaValidez);

        /// <summary>
        /// Consulta los códigos de un tipo devolviendo solo la página pedida
        /// </summary>
        DataTable ConsultarCodigoDescripcionConPaginacion(string tipo, string descripcion, string filtro, DateTime? fechaValidez, int pagina, int tamanio, out int totalPaginas, out int totalRegistros);

        /// <summary>
        /// Obtiene la lista de empresas cuya razón social contiene el texto indicado
        /// </summary>
        DataTable ConsultarEmpresas(string razonSocial);

        /// <summary>
        /// Obtiene la fila con la descripción del código, o null si no existe
        /// </summary>
        DataRow ObtenerDescripcion(string tipo, string codigo, string filtro, DateTime? fechaValidez);

        /// <summary>
        /// Obtiene la empresa guardada dado su código CCC, o null si no existe
        /// </summary>
        DataRow ObtenerEmpresaGuardada(string ccc);

        #endregion Métodos
    }
}
