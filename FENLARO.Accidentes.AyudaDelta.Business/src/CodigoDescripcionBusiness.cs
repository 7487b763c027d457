using System;
using System.ComponentModel;
using System.Data;

using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    /// <summary>
    /// Lógica de negocio de las listas de códigos con su descripción y de la búsqueda de empresas.
    /// El acceso a datos pasa por la fachada recibida en el constructor.
    /// </summary>
    public class CodigoDescripcionBusiness
    {
        #region Atributos

        private ICodigoDescripcionData codigoDescripcionData;
        private FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario;
        private Fenlaro.Comun.Delta.FuenteDatos.Relacional.FachadaDatosRelacionalBase fachadaDatos;

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor por defecto de la clase, creando los distintos objetos asociados a la misma
        /// </summary>
        /// <param name="fachadaDatos">Fachada de acceso a datos relacionales</param>
        /// <param name="mensajesUsuario">Objeto de mensajes al usuario</param>
        public CodigoDescripcionBusiness(Fenlaro.Comun.Delta.FuenteDatos.Relacional.FachadaDatosRelacionalBase fachadaDatos,
            FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario)
        {
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;
            this.codigoDescripcionData = new CodigoDescripcionData(fachadaDatos);
            // La fachada relanza sus errores, para que lleguen a los catch de esta clase.
            fachadaDatos.RERaiseException = true;
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Obtiene la descripción de un código a la fecha de la clave. Devuelve null cuando el
        /// código no existe; los llamantes lo comprueban.
        /// </summary>
        public CodigoDescripcionDetail ObtenerDescripcion(CodigoDescripcionKey key)
        {
            DataRow dr = null;
            try
            {
                dr = codigoDescripcionData.ObtenerDescripcion(key.Tipo, key.Codigo, key.Filtro ?? "", key.FechaModificacion);
                if (dr == null)
                    return null;

                CodigoDescripcionDetail detalle = ContractsMapper.MapFromDataRowToCodigoDescripcionDetail(dr);
                detalle.Codigo = key.Codigo;
                detalle.Tipo = EnumMapper.CodeEnumTiposCodigoDescripcion(key.Tipo);
                return detalle;
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Obtener Descripcion", "CodigoDescripcionBusiness.ObtenerDescripcion" };
                throw new BusinessException("D0001", false, args, e);
            }
        }

        /// <summary>
        /// Consulta una página de códigos de un tipo, con el total de páginas y de registros.
        /// </summary>
        public PageList<BindingList<CodigoDescripcionDetail>> ConsultarCodigoDescripcion(PageQuery<CodigoDescripcionQuery> query)
        {
            DataTable dt = null;
            try
            {
                int totalPaginas;
                int totalRegistros;
                dt = codigoDescripcionData.ConsultarCodigoDescripcionConPaginacion(query.Value.Tipo, query.Value.Descripcion, query.Value.Filtro,
                                                                                   query.Value.FechaValidez, query.Page, query.PageSize,
                                                                                   out totalPaginas, out totalRegistros);
                return new PageList<BindingList<CodigoDescripcionDetail>>
                {
                    Page = query.Page,
                    TotalPages = totalPaginas,
                    TotalRecords = totalRegistros,
                    Value = dt == null ? new BindingList<CodigoDescripcionDetail>() :
                        ContractsMapper.MapFromDataTableToBindingList<CodigoDescripcionDetail>(dt, ContractsMapper.MapFromDataRowToCodigoDescripcionDetail)
                };
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Consultar Codigo Descripcion", "CodigoDescripcionBusiness.ConsultarCodigoDescripcion" };
                throw new BusinessException("D0001", false, args, e);
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
        }

        /// <summary>
        /// Lista las empresas guardadas cuya razón social contiene el texto de la consulta.
        /// </summary>
        public BindingList<EmpresasSnapshot> ConsultarEmpresas(EmpresasQuery query)
        {
            DataTable dt = null;
            try
            {
                dt = codigoDescripcionData.ConsultarEmpresas(query.RazonSocial);
                return dt == null ? new BindingList<EmpresasSnapshot>() :
                    ContractsMapper.MapFromDataTableToBindingList<EmpresasSnapshot>(dt, ContractsMapper.MapFromDataRowToEmpresasSnapshot);
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Consultar Empresas", "CodigoDescripcionBusiness.ConsultarEmpresas" };
                throw new BusinessException("D0001", false, args, e);
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
        }

        /// <summary>
        /// Obtiene la empresa guardada con el CCC de la fila elegida. Sin fila devuelve una
        /// empresa vacía, cuyo Ccc.Secuencia nulo indica que no está guardada.
        /// </summary>
        public EmpresaDetail ObtenerDatosEmpresa(EmpresasSnapshot empresa)
        {
            DataRow dr = null;
            try
            {
                dr = codigoDescripcionData.ObtenerEmpresaGuardada(empresa.Ccc.ToStringSinBarras());
                return dr == null ? new EmpresaDetail() : ContractsMapper.MapFromDataRowToEmpresaDetail(dr);
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Obtener Empresa", "CodigoDescripcionBusiness.ObtenerDatosEmpresa" };
                throw new BusinessException("D0001", false, args, e);
            }
        }

        #endregion
    }
}
