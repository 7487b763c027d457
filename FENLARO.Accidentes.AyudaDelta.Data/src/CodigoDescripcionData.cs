using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Lee las listas de códigos de la tabla CODIGODESCRIPCION (una fila por tipo, código y
    /// periodo de validez) y busca empresas en EMPRESAS.
    /// </summary>
    public class CodigoDescripcionData : ICodigoDescripcionData
    {
        #region constantes

        /// <summary>
        /// Columnas que se devuelven de cada código
        /// </summary>
        private const string COLUMNAS = "SELECT TIPO, CODIGO, DESCRIPCION, FILTRO, FECHADESDE, FECHAHASTA, FECHACREACION FROM CODIGODESCRIPCION ";

        #endregion constantes

        #region campos

        /// <summary>
        /// Fachada para el acceso a la fuente de datos
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;

        /// <summary>
        /// Datos de los partes: la empresa por CCC es la misma consulta
        /// </summary>
        private ParteAccidenteData parteAccidenteData;

        #endregion campos

        #region Constructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="fachadaDatos">Fachada para el acceso a la fuente de datos</param>
        public CodigoDescripcionData(FachadaDatosRelacionalBase fachadaDatos)
        {
            this.fachadaDatos = fachadaDatos;
            this.parteAccidenteData = new ParteAccidenteData(fachadaDatos);
        }

        #endregion Constructor

        #region Métodos ICodigoDescripcionData

        /// <summary>
        /// Consulta los códigos de un tipo, ordenados por código
        /// </summary>
        /// <param name="tipo">Tipo de código</param>
        /// <param name="descripcion">Texto contenido en la descripción, vacío para no filtrar</param>
        /// <param name="filtro">Filtro propio del tipo (la provincia de los municipios), vacío para no filtrar</param>
        /// <param name="fechaValidez">Fecha en la que el código debe estar vigente, null para no filtrar</param>
        /// <returns>Tabla con los códigos, null si no hay ninguno</returns>
        public DataTable ConsultarCodigoDescripcion(string tipo, string descripcion, string filtro, DateTime? fechaValidez)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                string where = this.CondicionesCodigo(parametros, tipo, null, descripcion, filtro, fechaValidez);

                fachadaDatos.Sql = COLUMNAS + where + " ORDER BY CODIGO ";
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " la lista de códigos" }, ex);
            }
        }

        /// <summary>
        /// Consulta una página de los códigos de un tipo, con los mismos filtros que ConsultarCodigoDescripcion
        /// </summary>
        /// <param name="pagina">Número de página, la primera es 1</param>
        /// <param name="tamanio">Códigos por página</param>
        /// <param name="totalPaginas">Número de páginas del total de códigos</param>
        /// <param name="totalRegistros">Número total de códigos que cumplen los filtros</param>
        /// <returns>Tabla con los códigos de la página, null si no hay ninguno</returns>
        public DataTable ConsultarCodigoDescripcionConPaginacion(string tipo, string descripcion, string filtro, DateTime? fechaValidez, int pagina, int tamanio, out int totalPaginas, out int totalRegistros)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                string where = this.CondicionesCodigo(parametros, tipo, null, descripcion, filtro, fechaValidez);

                // Primero el total, con los mismos filtros.
                fachadaDatos.Sql = "SELECT COUNT(*) FROM CODIGODESCRIPCION " + where;
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosTotal = fachadaDatos.ObtenerDataTable();
                totalRegistros = datosTotal != null && datosTotal.Rows.Count > 0 ? Convert.ToInt32(datosTotal.Rows[0][0].ToString()) : 0;
                totalPaginas = tamanio > 0 ? (totalRegistros + tamanio - 1) / tamanio : (totalRegistros > 0 ? 1 : 0);

                // Después la página pedida. Los parámetros se vuelven a crear: la fachada los
                // descarta tras cada ejecución.
                parametros = new List<IDbDataParameter>();
                where = this.CondicionesCodigo(parametros, tipo, null, descripcion, filtro, fechaValidez);
                StringBuilder sql = new StringBuilder(COLUMNAS).Append(where).Append(" ORDER BY CODIGO ");
                if (tamanio > 0)
                {
                    sql.Append(" LIMIT @tamanio OFFSET @desplazamiento ");
                    parametros.Add(fachadaDatos.IncluirParametro("@tamanio", tamanio, DbType.Int32));
                    parametros.Add(fachadaDatos.IncluirParametro("@desplazamiento", (Math.Max(pagina, 1) - 1) * tamanio, DbType.Int32));
                }

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " la lista de códigos" }, ex);
            }
        }

        /// <summary>
        /// Obtiene la lista de empresas para la búsqueda y para la ayuda de campos de texto libre
        /// </summary>
        /// <param name="razonSocial">Texto contenido en la razón social, vacío para todas</param>
        /// <returns>Tabla con ccc, nif, razonsocial y domicilio, null si no hay ninguna</returns>
        public DataTable ConsultarEmpresas(string razonSocial)
        {
            try
            {
                StringBuilder sql = new StringBuilder().Append("SELECT CCC, NIF, RAZONSOCIAL, DOMICILIO FROM EMPRESAS ");
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();

                if (!string.IsNullOrEmpty(razonSocial))
                {
                    sql.Append(" WHERE RAZONSOCIAL LIKE @RAZONSOCIAL ");
                    parametros.Add(fachadaDatos.IncluirParametro("@RAZONSOCIAL", "%" + razonSocial.Trim() + "%", DbType.String));
                }
                sql.Append(" ORDER BY RAZONSOCIAL ");

                fachadaDatos.Sql = sql.ToString();
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0003", false, new string[] { ex.Message, " las empresas" }, ex);
            }
        }

        /// <summary>
        /// Obtiene la descripción de un código vigente en la fecha indicada. Si hay más de una, la
        /// del periodo que empieza más tarde.
        /// </summary>
        /// <param name="tipo">Tipo de código</param>
        /// <param name="codigo">Código, con los ceros a la izquierda de su tipo</param>
        /// <param name="filtro">Filtro propio del tipo, vacío para no filtrar</param>
        /// <param name="fechaValidez">Fecha de vigencia, null para no filtrar</param>
        /// <returns>Fila con la columna descripcion, null si no existe</returns>
        public DataRow ObtenerDescripcion(string tipo, string codigo, string filtro, DateTime? fechaValidez)
        {
            try
            {
                List<IDbDataParameter> parametros = new List<IDbDataParameter>();
                // Sin código no hay descripción: un código null se busca como vacío.
                string where = this.CondicionesCodigo(parametros, tipo, codigo ?? string.Empty, null, filtro, fechaValidez);

                fachadaDatos.Sql = COLUMNAS + where + " ORDER BY FECHADESDE DESC ";
                fachadaDatos.IncluirParametros(parametros.ToArray());
                DataTable datosConsulta = fachadaDatos.ObtenerDataTable();
                return datosConsulta != null && datosConsulta.Rows.Count > 0 ? datosConsulta.Rows[0] : null;
            }
            catch (FachadaDatosException ex)
            {
                throw new DataAccessException("D0004", false, new string[] { ex.Message, " la descripción del código" }, ex);
            }
        }

        /// <summary>
        /// Obtiene la empresa dado su código CCC. Es la misma consulta que la de los partes.
        /// </summary>
        /// <param name="ccc">Código CCC de la empresa</param>
        /// <returns>Fila de EMPRESAS, null si no existe</returns>
        public DataRow ObtenerEmpresaGuardada(string ccc)
        {
            return this.parteAccidenteData.ObtenerEmpresa(ccc);
        }

        #endregion Métodos ICodigoDescripcionData

        #region Métodos privados

        /// <summary>
        /// Construye el WHERE de los códigos y añade sus parámetros. El tipo se exige siempre; el
        /// resto solo si trae valor. Un código sin filtro propio (FILTRO NULL) vale para cualquier
        /// filtro. Se compara el día de la fecha: el código vale desde FECHADESDE hasta FECHAHASTA,
        /// ambos incluidos, y sin FECHAHASTA no caduca.
        /// </summary>
        private string CondicionesCodigo(List<IDbDataParameter> parametros, string tipo, string codigo, string descripcion, string filtro, DateTime? fechaValidez)
        {
            StringBuilder where = new StringBuilder(" WHERE TIPO = @TIPO ");
            parametros.Add(fachadaDatos.IncluirParametro("@TIPO", tipo, DbType.String));

            if (codigo != null)
            {
                where.Append(" AND CODIGO = @CODIGO ");
                parametros.Add(fachadaDatos.IncluirParametro("@CODIGO", codigo.Trim(), DbType.String));
            }
            if (!string.IsNullOrEmpty(descripcion))
            {
                where.Append(" AND DESCRIPCION LIKE @DESCRIPCION ");
                parametros.Add(fachadaDatos.IncluirParametro("@DESCRIPCION", "%" + descripcion.Trim() + "%", DbType.String));
            }
            if (!string.IsNullOrEmpty(filtro))
            {
                where.Append(" AND (FILTRO = @FILTRO OR FILTRO IS NULL) ");
                parametros.Add(fachadaDatos.IncluirParametro("@FILTRO", filtro.Trim(), DbType.String));
            }
            if (fechaValidez.HasValue)
            {
                where.Append(" AND FECHADESDE <= @FECHA AND (FECHAHASTA IS NULL OR FECHAHASTA >= @FECHA) ");
                parametros.Add(fachadaDatos.IncluirParametro("@FECHA", fechaValidez.Value.Date, DbType.DateTime));
            }
            return where.ToString();
        }

        #endregion Métodos privados
    }
}
