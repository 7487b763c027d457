using System;
using System.ComponentModel;
using System.Configuration;
using AyudaDelta.Tests.Datos;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Xunit;

namespace AyudaDelta.Tests.Negocio
{
    /// <summary>
    /// Parámetros, usuarios y permisos, listas de códigos y empresas, a través de sus clases de
    /// negocio sobre una base de datos temporal creada con el esquema y los datos que se distribuyen.
    /// </summary>
    public class ParametrosSeguridadCodigosTests
    {
        #region Parámetros

        /// <summary>
        /// Los parámetros se guardan en la tabla y la actualización automática en la configuración
        /// del programa en marcha (la que lee ConfigurationManager), de donde se vuelven a leer.
        /// </summary>
        [Fact]
        public void Parametros_GrabarYObtener()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParametrosBusiness negocio = new ParametrosBusiness(bd.Fachada, MensajesUsuario.Current);
                ParametrosDetail parametros = negocio.Obtener();
                Assert.Equal(4909.5, parametros.LimiteMensual);
                Assert.True(parametros.Autoactualizacion);

                parametros.LimiteMensual = 5000;
                parametros.Mutua.Codigo = "001";
                parametros.Autoactualizacion = false;
                try
                {
                    negocio.Grabar(parametros);

                    ParametrosDetail leidos = negocio.Obtener();
                    Assert.Equal(5000, leidos.LimiteMensual);
                    Assert.Equal("001", leidos.Mutua.Codigo);
                    Assert.False(leidos.Autoactualizacion);
                }
                finally
                {
                    parametros.Autoactualizacion = true;
                    negocio.Grabar(parametros);
                }
            }
        }

        #endregion

        #region Usuarios y permisos

        /// <summary>
        /// Conceder y quitar permisos a un usuario; sin fila propia (o borrada) rigen los de DEFAULT.
        /// Los permisos se guardan invertidos: 0 es concedido.
        /// </summary>
        [Fact]
        public void Seguridad_ConcederQuitarYBorrar_TieneAccesoA()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                SeguridadBusiness negocio = new SeguridadBusiness(bd.Fachada, MensajesUsuario.Current);
                string[] operaciones = { "admu", "confp", "borr", "gest" };
                SeguridadSnapshot usuario = new SeguridadSnapshot { Usuario = "ana", Nombre = "ANA RUIZ", Administracion = true, Gestion = true, EstadoLogico = EstadoLogico.Nuevo };

                negocio.Grabar(new BindingList<SeguridadSnapshot> { usuario });
                Assert.Equal(new[] { 0, 1, 1, 0 }, negocio.TieneAccesoA("ana", operaciones, null));
                Assert.Equal("ANA RUIZ", Assert.Single(negocio.Consultar(new SeguridadQuery { Usuario = "ana" })).Nombre);

                usuario.Administracion = false;
                usuario.Borrado = true;
                usuario.EstadoLogico = EstadoLogico.Modificado;
                negocio.Grabar(new BindingList<SeguridadSnapshot> { usuario });
                Assert.Equal(new[] { 1, 1, 0, 0 }, negocio.TieneAccesoA("ana", operaciones, null));

                usuario.EstadoLogico = EstadoLogico.Borrado;
                negocio.Grabar(new BindingList<SeguridadSnapshot> { usuario });
                Assert.Null(negocio.Obtener(new SeguridadQuery { Usuario = "ana" }));
                Assert.Equal(new[] { 1, 1, 1, 0 }, negocio.TieneAccesoA("ana", operaciones, null));

                // Una fila borrada sin usuario no borra ninguna: sigue la fila DEFAULT
                negocio.Grabar(new BindingList<SeguridadSnapshot> { new SeguridadSnapshot { Usuario = "", EstadoLogico = EstadoLogico.Borrado } });
                Assert.Equal(new[] { 1, 1, 1, 0 }, negocio.TieneAccesoA("ana", operaciones, null));
            }
        }

        #endregion

        #region Códigos y empresas

        [Fact]
        public void CodigoDescripcion_ObtenerDescripcionYConsultarPorPaginas()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                CodigoDescripcionBusiness negocio = new CodigoDescripcionBusiness(bd.Fachada, MensajesUsuario.Current);
                string provincias = EnumMapper.DecodeEnumTiposCodigoDescripcion(TiposCodigoDescripcion.PROVINCIAS);

                Assert.Equal("Madrid", negocio.ObtenerDescripcion(new CodigoDescripcionKey { Tipo = provincias, Codigo = "28", FechaModificacion = DateTime.Now }).Descripcion);
                Assert.Null(negocio.ObtenerDescripcion(new CodigoDescripcionKey { Tipo = provincias, Codigo = "99", FechaModificacion = DateTime.Now }));

                PageList<BindingList<CodigoDescripcionDetail>> pagina = negocio.ConsultarCodigoDescripcion(new PageQuery<CodigoDescripcionQuery>
                {
                    Page = 3,
                    PageSize = 20,
                    Value = new CodigoDescripcionQuery { Tipo = provincias, FechaValidez = DateTime.Now }
                });
                // Las 52 provincias en páginas de 20: la última trae 12, desde la 41
                Assert.Equal(52, pagina.TotalRecords);
                Assert.Equal(3, pagina.TotalPages);
                Assert.Equal(12, pagina.Value.Count);
                Assert.Equal("41", pagina.Value[0].Codigo);
            }
        }

        /// <summary>
        /// La empresa que se da de alta al grabar un parte se encuentra por su razón social y se lee
        /// por su CCC (desde la lista de empresas y desde el detalle del parte); un CCC sin empresa da una empresa vacía, sin secuencia de CCC.
        /// </summary>
        [Fact]
        public void Empresas_ConsultarYObtenerPorCCC()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                ParteAccidenteDetail parte = DatosNegocio.NuevoParte("GARCIA", new DateTime(2025, 3, 11), false);
                parte.CrearEmpresa = true;
                parte.DatosEmpresa.Provincia.Codigo = "28";
                parte.DatosEmpresa.Municipio.Codigo = "28079";
                parte.DatosEmpresa.CodigoCNAE.Codigo = "251";
                parte.DatosEmpresa.DesCNAE = "CALDERERIA";
                new ParteAccidenteBusiness(bd.Fachada, MensajesUsuario.Current).GrabarNuevo(parte);
                CodigoDescripcionBusiness negocio = new CodigoDescripcionBusiness(bd.Fachada, MensajesUsuario.Current);

                EmpresasSnapshot empresa = Assert.Single(negocio.ConsultarEmpresas(new EmpresasQuery { RazonSocial = "ACME" }));

                Assert.Equal("TALLERES ACME SL", negocio.ObtenerDatosEmpresa(empresa).RazonSocial);
                Assert.Equal("TALLERES ACME SL", new ComunBusiness(bd.Fachada, MensajesUsuario.Current).ObtenerEmpresa(new EmpresasQuery { Ccc = empresa.Ccc }).RazonSocial);
                Assert.Null(negocio.ObtenerDatosEmpresa(new EmpresasSnapshot { Ccc = new CCC { Provincia = 8, Secuencia = 1, Control = 1 } }).Ccc.Secuencia);
            }
        }

        #endregion
    }
}
