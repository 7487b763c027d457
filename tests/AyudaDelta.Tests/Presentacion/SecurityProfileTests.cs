using AyudaDelta.Tests.Datos;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Xunit;

namespace AyudaDelta.Tests.Presentacion
{
    /// <summary>
    /// Perfil de seguridad del arranque (App.ValidationAccess) sobre la base de datos que se distribuye.
    /// Las operaciones comprobadas se guardan en un diccionario estático: sólo esta prueba usa SecurityProfile.
    /// </summary>
    public class SecurityProfileTests
    {
        [Fact]
        public void OperacionPermitida_UsuarioSinFila_PermisosDeDefault()
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                SecurityProfile perfil = new SecurityProfile(bd.Fachada, MensajesUsuario.Current);
                perfil.identidad = "desconocido";

                // Como las pantallas: se piden las cuatro operaciones y se consultan después
                perfil.AgregarActualizar(new[] { "ADMU", "CONFP", "BORR", "GEST" });

                // La fila DEFAULT concede gestión (0) y deniega el resto (1)
                Assert.True(perfil.OperacionPermitida("GEST"));
                Assert.False(perfil.OperacionPermitida("ADMU"));
                Assert.False(perfil.OperacionPermitida("BORR"));
            }
        }
    }
}
