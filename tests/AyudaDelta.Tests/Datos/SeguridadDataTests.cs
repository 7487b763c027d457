using System.Data;
using FENLARO.Accidentes.AyudaDelta.Data;
using Xunit;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Permisos de los usuarios sobre la base de datos con los datos iniciales que se distribuyen
    /// </summary>
    public class SeguridadDataTests
    {
        [Theory]
        [InlineData("anagil", 0)]
        [InlineData("desconocido", 1)]
        public void ConsultarAcceso_UsuarioSinFila_PermisosDeDefault(string usuario, int admu)
        {
            using (BaseDatosPrueba bd = new BaseDatosPrueba())
            {
                SeguridadData datos = new SeguridadData(bd.Fachada);
                // Los permisos se guardan invertidos: true se guarda como 0
                datos.Crear("anagil", "Ana Gil", true, true, true, true);

                DataRow acceso = datos.ConsultarAcceso(usuario, new string[] { "admu", "gest" });

                Assert.Equal(admu, System.Convert.ToInt32(acceso["admu"]));
                Assert.Equal(0, System.Convert.ToInt32(acceso["gest"]));
            }
        }
    }
}
